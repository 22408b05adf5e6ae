/*
 * Builds the gamma lookup tables and the TRS colour palettes that the rest of MainForm reads
 * through shared fields, and sends small framed UDP commands to the device at the configured IP
 * address on port 51812. UcitajTRS_RGBKonfiguraciju sets bTRS and iSignCFG from Settings.ini and
 * fills TRS_Boje.boje and TRS_Boje.bojeTRS, falling back to a per-sign .cfg file when one exists.
 * RacunajGammaKorekciju reads bTRS, so the tables it builds depend on whether the loader ran
 * first. The command builders share one layout: nine zero bytes, a type byte, a big-endian length,
 * a payload, and a big-endian 16-bit byte sum. The delete handlers chain requests, and each reply
 * triggers the next one. Menu handlers edit POLibrary floating settings or run an in-memory flash
 * file system test that writes a text report.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using System.Drawing.Drawing2D;
using System.IO;
using System.Media;


using LORSATRO;
namespace DisplayStudio2017
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Fills six 256-entry tables. The forward RED, GREEN and BLUE tables map an 8-bit input to
        /// a gamma-decoded 8-bit output. The Inverzni tables map each output back to an input. All
        /// three channels use the same curve, so the three forward tables match and the three
        /// inverse tables match.
        /// </summary>
        public void RacunajGammaKorekciju()
        {
            bRGBKonverzijaRED = new byte[256];
            bRGBKonverzijaGREEN = new byte[256];
            bRGBKonverzijaBLUE = new byte[256];
            bRGBKonverzijaInverzniRED = new byte[256];
            bRGBKonverzijaInverzniGREEN = new byte[256];
            bRGBKonverzijaInverzniBLUE = new byte[256];

            double tmpV = 0;

            // Applies the sRGB decoding curve: a linear segment up to 0.04045, then
            // ((v+0.055)/1.055)^2.4, scaled back to 0..255 and rounded. Example: i=128 gives
            // v≈0.502, ((0.502+0.055)/1.055)^2.4≈0.216, and 0.216×255≈55. Each i is computed on
            // its own, so the downward loop order has no effect on the result.
            for (int i = 255; i >= 0; i--)
            {
                tmpV = (double)i / 255;
                if (tmpV <= 0.04045)
                {
                    bRGBKonverzijaRED[i] = (byte)System.Math.Round((tmpV / 12.92) * 255);
                }
                else
                {
                    bRGBKonverzijaRED[i] = (byte)System.Math.Round(System.Math.Pow(((tmpV + 0.055) / 1.055), 2.4) * 255);
                }

                // Green and blue are copies of red, so any per-channel change must be made after
                // these two lines.
                bRGBKonverzijaGREEN[i] = bRGBKonverzijaRED[i];
                bRGBKonverzijaBLUE[i] = bRGBKonverzijaRED[i];

                // Inputs 0 through 6 round to 0 on the linear segment (6/12.92≈0.46). When TRS is
                // off, those entries are raised to 1, so no forward entry is 0. When TRS is on,
                // they stay 0.
                if (bTRS == false)
                {
                    if (bRGBKonverzijaRED[i] == 0)
                    {
                        bRGBKonverzijaRED[i] = 1;
                        bRGBKonverzijaGREEN[i] = 1;
                        bRGBKonverzijaBLUE[i] = 1;
                    }
                }
            }

            // The inverse tables start all zero again. A zero left after the search below marks an
            // output value that no input produces.
            bRGBKonverzijaInverzniRED = new byte[256];
            bRGBKonverzijaInverzniGREEN = new byte[256];
            bRGBKonverzijaInverzniBLUE = new byte[256];

            // For each output value i, the search runs from input 255 downward, so the inverse
            // takes the largest input that maps to i. Example: with TRS on, inputs 0 to 6 all map
            // to 0, so inverse[0] becomes 6. With TRS off, no input maps to 0, so inverse[0] stays
            // 0; the fill loop below starts at 1 and never changes it.
            for (int i = 0; i < 256; i++)
            {
                for (int j = 255; j >= 0; j--)
                {
                    if (bRGBKonverzijaRED[j] == i)
                    {
                        bRGBKonverzijaInverzniRED[i] = (byte)j;
                        break;
                    }
                }
                for (int j = 255; j >= 0; j--)
                {
                    if (bRGBKonverzijaGREEN[j] == i)
                    {
                        bRGBKonverzijaInverzniGREEN[i] = (byte)j;
                        break;
                    }
                }
                for (int j = 255; j >= 0; j--)
                {
                    if (bRGBKonverzijaBLUE[j] == i)
                    {
                        bRGBKonverzijaInverzniBLUE[i] = (byte)j;
                        break;
                    }
                }

            }

            // The curve skips some outputs near the top, and those gaps take the inverse of the
            // next higher output that has one. Example: forward[254] rounds to 253 and
            // forward[255] is 255, so no input gives 254. The scan from 255 then sets inverse[254]
            // to inverse[255], which is 255.
            for (int i = 1; i < 256; i++)
            {
                if (bRGBKonverzijaInverzniRED[i] == 0)
                {
                    for (int j = i + 1; j < 256; j++)
                    {
                        if (bRGBKonverzijaInverzniRED[j] > 0)
                        {
                            bRGBKonverzijaInverzniRED[i] = bRGBKonverzijaInverzniRED[j];
                            break;
                        }
                    }

                    // At i=255 there is no higher entry to copy from, so the search falls back to
                    // the nearest nonzero entry below.
                    if (i == 255)
                    {
                        for (int j = 254; j >= 0; j--)
                        {
                            if (bRGBKonverzijaInverzniRED[j] > 0)
                            {
                                bRGBKonverzijaInverzniRED[i] = bRGBKonverzijaInverzniRED[j];
                                break;
                            }
                        }
                    }
                }

                if (bRGBKonverzijaInverzniGREEN[i] == 0)
                {
                    for (int j = i + 1; j < 256; j++)
                    {
                        if (bRGBKonverzijaInverzniGREEN[j] > 0)
                        {
                            bRGBKonverzijaInverzniGREEN[i] = bRGBKonverzijaInverzniGREEN[j];
                            break;
                        }
                    }

                    if (i == 255)
                    {
                        for (int j = 254; j >= 0; j--)
                        {
                            if (bRGBKonverzijaInverzniGREEN[j] > 0)
                            {
                                bRGBKonverzijaInverzniGREEN[i] = bRGBKonverzijaInverzniGREEN[j];
                                break;
                            }
                        }
                    }
                }

                if (bRGBKonverzijaInverzniBLUE[i] == 0)
                {
                    for (int j = i + 1; j < 256; j++)
                    {
                        if (bRGBKonverzijaInverzniBLUE[j] > 0)
                        {
                            bRGBKonverzijaInverzniBLUE[i] = bRGBKonverzijaInverzniBLUE[j];
                            break;
                        }
                    }

                    if (i == 255)
                    {
                        for (int j = 254; j >= 0; j--)
                        {
                            if (bRGBKonverzijaInverzniBLUE[j] > 0)
                            {
                                bRGBKonverzijaInverzniBLUE[i] = bRGBKonverzijaInverzniBLUE[j];
                                break;
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Reads the TRS flag and the sign configuration number from Settings.ini, then sets both
        /// palettes to six default colours. When the per-sign .cfg file exists, the palettes are
        /// overwritten from it; otherwise TRS mode is turned off. Index order is fixed: 0 black, 1
        /// white, 2 red, 3 green, 4 blue, 5 yellow, and 6 orange when present.
        /// </summary>
        public void UcitajTRS_RGBKonfiguraciju()
        {
            string defaultVal, iniFilePath, iniSectionName;
            List<string> keys;

            defaultVal = "???";
            iniFilePath = DisplayStudio2017.Utils.DATA_FOLDER;
            iniFilePath = iniFilePath + "\\Settings.ini";
            iniSectionName = "Displays";
            keys = DisplayStudio2017.Utils.GetKeys(iniFilePath, iniSectionName);//dohvatanje svih ključeva iz sekcije

            // Only the exact string "1" enables TRS. A missing key returns the default "???",
            // which leaves TRS off.
            if (DisplayStudio2017.Utils.GetIniFileString(iniFilePath, iniSectionName, "TRS", defaultVal) == "1")
            {
                bTRS = true;
            }
            else
            {
                bTRS = false;
            }

            // When the Sign CFG value is missing or not an integer, the parse throws and the
            // exception is swallowed. iSignCFG then keeps whatever value it already had and is
            // still used to build the .cfg path below.
            try
            {
                iSignCFG = Int32.Parse(DisplayStudio2017.Utils.GetIniFileString(iniFilePath, iniSectionName, "Sign CFG", defaultVal));
            }
            catch
            {

            }


            // Both arrays are replaced with fresh six-entry arrays, so colours from an earlier
            // call are discarded before the defaults are written.
            TRS_Boje.boje = new TRS_Boje.Boja[6];

            TRS_Boje.bojeTRS = new TRS_Boje.Boja[6];

            TRS_Boje.boje[0].R = 0;
            TRS_Boje.boje[0].G = 0;
            TRS_Boje.boje[0].B = 0;
            TRS_Boje.bojeTRS[0].R = 0;
            TRS_Boje.bojeTRS[0].G = 0;
            TRS_Boje.bojeTRS[0].B = 0;

            TRS_Boje.boje[1].R = 255;
            TRS_Boje.boje[1].G = 255;
            TRS_Boje.boje[1].B = 255;
            TRS_Boje.bojeTRS[1].R = 255;
            TRS_Boje.bojeTRS[1].G = 255;
            TRS_Boje.bojeTRS[1].B = 255;

            TRS_Boje.boje[2].R = 255;
            TRS_Boje.boje[2].G = 0;
            TRS_Boje.boje[2].B = 0;
            TRS_Boje.bojeTRS[2].R = 255;
            TRS_Boje.bojeTRS[2].G = 0;
            TRS_Boje.bojeTRS[2].B = 0;

            TRS_Boje.boje[3].R = 0;
            TRS_Boje.boje[3].G = 255;
            TRS_Boje.boje[3].B = 0;
            TRS_Boje.bojeTRS[3].R = 0;
            TRS_Boje.bojeTRS[3].G = 255;
            TRS_Boje.bojeTRS[3].B = 0;

            TRS_Boje.boje[4].R = 0;
            TRS_Boje.boje[4].G = 0;
            TRS_Boje.boje[4].B = 255;
            TRS_Boje.bojeTRS[4].R = 0;
            TRS_Boje.bojeTRS[4].G = 0;
            TRS_Boje.bojeTRS[4].B = 255;

            TRS_Boje.boje[5].R = 255;
            TRS_Boje.boje[5].G = 255;
            TRS_Boje.boje[5].B = 0;
            TRS_Boje.bojeTRS[5].R = 255;
            TRS_Boje.bojeTRS[5].G = 255;
            TRS_Boje.bojeTRS[5].B = 0;

            //ucitavanje konfigurracije za ekran iz foldera TRS RGB Configurations na osnovu iSignCFG
            iniFilePath = DisplayStudio2017.Utils.DATA_FOLDER;
            // The file name is the configuration number plus ".cfg". For example, iSignCFG 3 gives
            // DATA_FOLDER\TRS RGB Configurations\3.cfg.
            iniFilePath = iniFilePath + "\\TRS RGB Configurations\\" + iSignCFG.ToString() + ".cfg";

            if (File.Exists(iniFilePath) == true)
            {
                iniSectionName = "TRS";
                keys = DisplayStudio2017.Utils.GetKeys(iniFilePath, iniSectionName);//dohvatanje svih ključeva iz sekcije

                // Both palettes are reallocated to NumberOfColors entries. The display palette
                // keeps the defaults set above; a TRS entry stays all zero unless its key appears in the file.
                // Fewer than six colours makes the fixed indexes 0 to 5 below throw, and a missing
                // or non-numeric count throws from Parse.
                int brBoja = Int32.Parse(DisplayStudio2017.Utils.GetIniFileString(iniFilePath, iniSectionName, "NumberOfColors", defaultVal));
                TRS_Boje.Boja[] tmpBoje = TRS_Boje.boje;
                TRS_Boje.boje = new TRS_Boje.Boja[brBoja];
                Array.Copy(tmpBoje, TRS_Boje.boje, Math.Min(tmpBoje.Length, brBoja));

                TRS_Boje.bojeTRS = new TRS_Boje.Boja[brBoja];

                // Keys are matched by exact, case-sensitive comparison against the seven colour
                // names. Any other key in the section is ignored.
                foreach (var key in keys)
                {
                    // Each value is "R,G,B" with every part from 0 to 255. Fewer than three parts,
                    // or a part that is not a byte, throws. The display palette is only
                    // overwritten when TRSKompresija is set, otherwise it keeps the default
                    // colours.
                    if (key == "Black")
                    {
                        string tmpBoja = DisplayStudio2017.Utils.GetIniFileString(iniFilePath, iniSectionName, key, defaultVal);
                        var tmpNiz = tmpBoja.Split(',');

                        TRS_Boje.bojeTRS[0].R = Byte.Parse(tmpNiz[0]);
                        TRS_Boje.bojeTRS[0].G = Byte.Parse(tmpNiz[1]);
                        TRS_Boje.bojeTRS[0].B = Byte.Parse(tmpNiz[2]);

                        if (TRSKompresija == true)
                        {
                            TRS_Boje.boje[0].R = Byte.Parse(tmpNiz[0]);
                            TRS_Boje.boje[0].G = Byte.Parse(tmpNiz[1]);
                            TRS_Boje.boje[0].B = Byte.Parse(tmpNiz[2]);
                        }
                    }
                    else if (key == "White")
                    {
                        string tmpBoja = DisplayStudio2017.Utils.GetIniFileString(iniFilePath, iniSectionName, key, defaultVal);
                        var tmpNiz = tmpBoja.Split(',');

                        TRS_Boje.bojeTRS[1].R = Byte.Parse(tmpNiz[0]);
                        TRS_Boje.bojeTRS[1].G = Byte.Parse(tmpNiz[1]);
                        TRS_Boje.bojeTRS[1].B = Byte.Parse(tmpNiz[2]);

                        if (TRSKompresija == true)
                        {
                            TRS_Boje.boje[1].R = Byte.Parse(tmpNiz[0]);
                            TRS_Boje.boje[1].G = Byte.Parse(tmpNiz[1]);
                            TRS_Boje.boje[1].B = Byte.Parse(tmpNiz[2]);
                        }
                    }
                    else if (key == "Red")
                    {
                        string tmpBoja = DisplayStudio2017.Utils.GetIniFileString(iniFilePath, iniSectionName, key, defaultVal);
                        var tmpNiz = tmpBoja.Split(',');

                        TRS_Boje.bojeTRS[2].R = Byte.Parse(tmpNiz[0]);
                        TRS_Boje.bojeTRS[2].G = Byte.Parse(tmpNiz[1]);
                        TRS_Boje.bojeTRS[2].B = Byte.Parse(tmpNiz[2]);

                        if (TRSKompresija == true)
                        {
                            TRS_Boje.boje[2].R = Byte.Parse(tmpNiz[0]);
                            TRS_Boje.boje[2].G = Byte.Parse(tmpNiz[1]);
                            TRS_Boje.boje[2].B = Byte.Parse(tmpNiz[2]);
                        }
                    }
                    else if (key == "Green")
                    {
                        string tmpBoja = DisplayStudio2017.Utils.GetIniFileString(iniFilePath, iniSectionName, key, defaultVal);
                        var tmpNiz = tmpBoja.Split(',');

                        TRS_Boje.bojeTRS[3].R = Byte.Parse(tmpNiz[0]);
                        TRS_Boje.bojeTRS[3].G = Byte.Parse(tmpNiz[1]);
                        TRS_Boje.bojeTRS[3].B = Byte.Parse(tmpNiz[2]);

                        if (TRSKompresija == true)
                        {
                            TRS_Boje.boje[3].R = Byte.Parse(tmpNiz[0]);
                            TRS_Boje.boje[3].G = Byte.Parse(tmpNiz[1]);
                            TRS_Boje.boje[3].B = Byte.Parse(tmpNiz[2]);
                        }
                    }
                    else if (key == "Blue")
                    {
                        string tmpBoja = DisplayStudio2017.Utils.GetIniFileString(iniFilePath, iniSectionName, key, defaultVal);
                        var tmpNiz = tmpBoja.Split(',');

                        TRS_Boje.bojeTRS[4].R = Byte.Parse(tmpNiz[0]);
                        TRS_Boje.bojeTRS[4].G = Byte.Parse(tmpNiz[1]);
                        TRS_Boje.bojeTRS[4].B = Byte.Parse(tmpNiz[2]);

                        if (TRSKompresija == true)
                        {
                            TRS_Boje.boje[4].R = Byte.Parse(tmpNiz[0]);
                            TRS_Boje.boje[4].G = Byte.Parse(tmpNiz[1]);
                            TRS_Boje.boje[4].B = Byte.Parse(tmpNiz[2]);
                        }
                    }
                    else if (key == "Yellow")
                    {
                        string tmpBoja = DisplayStudio2017.Utils.GetIniFileString(iniFilePath, iniSectionName, key, defaultVal);
                        var tmpNiz = tmpBoja.Split(',');

                        TRS_Boje.bojeTRS[5].R = Byte.Parse(tmpNiz[0]);
                        TRS_Boje.bojeTRS[5].G = Byte.Parse(tmpNiz[1]);
                        TRS_Boje.bojeTRS[5].B = Byte.Parse(tmpNiz[2]);

                        if (TRSKompresija == true)
                        {
                            TRS_Boje.boje[5].R = Byte.Parse(tmpNiz[0]);
                            TRS_Boje.boje[5].G = Byte.Parse(tmpNiz[1]);
                            TRS_Boje.boje[5].B = Byte.Parse(tmpNiz[2]);
                        }
                    }
                    else if (key == "Orange")
                    {
                        // Orange goes to index 6 only when NumberOfColors is exactly 7. With any
                        // other count, the key is skipped.
                        if (brBoja == 7)
                        {
                            string tmpBoja = DisplayStudio2017.Utils.GetIniFileString(iniFilePath, iniSectionName, key, defaultVal);
                            var tmpNiz = tmpBoja.Split(',');

                            TRS_Boje.bojeTRS[6].R = Byte.Parse(tmpNiz[0]);
                            TRS_Boje.bojeTRS[6].G = Byte.Parse(tmpNiz[1]);
                            TRS_Boje.bojeTRS[6].B = Byte.Parse(tmpNiz[2]);

                            if (TRSKompresija == true)
                            {
                                TRS_Boje.boje[6].R = Byte.Parse(tmpNiz[0]);
                                TRS_Boje.boje[6].G = Byte.Parse(tmpNiz[1]);
                                TRS_Boje.boje[6].B = Byte.Parse(tmpNiz[2]);
                            }
                        }
                    }
                }
            }
            else
            {
                // Without a per-sign file, TRS mode is turned off even if Settings.ini enabled it.
                // The palettes keep the six defaults.
                bTRS = false;
            }

        }

        #region KOD ZA ZVEZDICU

        /// <summary>
        /// Evaluates the expression text with a new mcCalc instance on each call and returns its
        /// numeric result.
        /// </summary>
        private double Matematika(string ulaz)
        {
            ExpEvalTest.mcCalc matematika = new ExpEvalTest.mcCalc();
            double Vrati = matematika.evaluate(ulaz);
            return Vrati;
        }

        private void masterSlaveDisplayToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Example: 2001-02-03 04:05:06 gives ((((1×12+1)×31+2)×24+4)×60+5)×60+6 = 35006706. The
        /// arithmetic is done in int and stays within range for years 2000 through 2066.
        /// </summary>
        private byte[] DMVVreme(DateTime time)
        {
            byte[] value = new byte[4];
            uint val;
            // Packs the date and time into one big-endian 32-bit count of seconds in 31-day
            // months and 12-month years from 2000, as Utils.parseDMVTime reads it back.
            val = (uint)((((((time.Year - 2000) * 12 + (time.Month - 1)) * 31 + (time.Day - 1)) * 24 + time.Hour) * 60 + time.Minute) * 60 + time.Second);

            // BitConverter returns the host's byte order. The reversal assumes little-endian, as
            // on x86 and x64, and writes the most significant byte first.
            byte[] vals = BitConverter.GetBytes(val);
            value[0] = vals[3];
            value[1] = vals[2];
            value[2] = vals[1];
            value[3] = vals[0];

            return value;
        }

        private void fileToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }
        #region POMOCNE FUNKCIJE
        /// <summary>
        /// Flips the menu check and copies the new state to POLibrary.TRS. When POLibrary is null,
        /// the check stays as it was.
        /// </summary>
        private void tRSToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (POLibrary != null)
            {
                tRSToolStripMenuItem.Checked = !tRSToolStripMenuItem.Checked;
                POLibrary.TRS = tRSToolStripMenuItem.Checked;
            }
        }

        /// <summary>
        /// Drops the low nibble of a 16-bit value and returns the rest as two big-endian bytes,
        /// which amounts to x16 &gt;&gt; 4. Example: 0xABCD splits into high byte 0xAB and low byte
        /// 0xCD, giving {0x0A, 0xBC}. Convert.ToUInt16 throws for values outside 0 to 65535.
        /// </summary>
        private byte[] trueColor12bFrom16b(int x16)
        {
            byte[] rgb;
            byte[] x2 = BitConverter.GetBytes(Convert.ToUInt16(x16));
            byte a1 = x2[1];
            byte a2 = x2[0];
            byte a3 = a1;
            byte xG = (byte)(a3 << 4 & 0xF0);
            a1 >>= 4;
            a1 &= 0xF;
            a2 >>= 4;
            a2 &= 0xF;
            a2 |= xG;

            rgb = new byte[2];
            rgb[0] = a1;
            rgb[1] = a2;

            return rgb;
        }

        /// <summary>
        /// Reverse of trueColor12bFrom16b: returns (x12 &lt;&lt; 4) truncated to 16 bits as two
        /// big-endian bytes, with a zero low nibble. Example: 0x0ABC gives {0xAB, 0xC0}. Bits 12 to
        /// 15 of the input are lost, so 0xABCD becomes {0xBC, 0xD0}.
        /// </summary>
        private byte[] trueColor16bFrom12b(int x12)
        {
            byte[] rgb;
            byte[] x2 = BitConverter.GetBytes(Convert.ToUInt16(x12));
            byte a1 = x2[1];
            byte a2 = x2[0];
            byte a3 = a2;
            a3 &= 0xF0;
            a3 >>= 4;
            a3 &= 0xF;


            a1 <<= 4;
            a1 &= 0xF0;
            a1 |= a3;

            a2 <<= 4;
            a2 &= 0xF0;


            rgb = new byte[2];
            rgb[0] = a1;
            rgb[1] = a2;

            return rgb;
        }
        private void onToolStripMenuItemBackground_Click(object sender, EventArgs e)
        {

        }

        private void offToolStripMenuItemBackground_Click(object sender, EventArgs e)
        {
        }

        private void tsBackgroundBtn_Click(object sender, EventArgs e)
        {
        }

        #endregion

        private void cmsTabovi_Opening(object sender, CancelEventArgs e)
        {
        }

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
        }

        private void tsMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

        }

        /// <summary>
        /// Opens the position dialog filled with the current FloatingX and FloatingY, and writes
        /// the values back only when the dialog returns OK. Nothing happens when POLibrary is null.
        /// </summary>
        private void floatingPositionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (POLibrary != null)
            {
                FloatingPositionForm pos = new FloatingPositionForm();
                pos.X = POLibrary.FloatingX;
                pos.Y = POLibrary.FloatingY;
                if (pos.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    POLibrary.FloatingX = pos.X;
                    POLibrary.FloatingY = pos.Y;
                }
            }
        }

        /// <summary>
        /// Toggles floatingToolStripMenuItem and copies its check state to POLibrary.IsFloating.
        /// </summary>
        private void writeFlatingImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (POLibrary != null)
            {
                floatingToolStripMenuItem.Checked = !floatingToolStripMenuItem.Checked;
                POLibrary.IsFloating = floatingToolStripMenuItem.Checked;
            }
        }

        /// <summary>
        /// Same pattern as the position dialog: the current width and height are shown, and they
        /// change only on OK.
        /// </summary>
        private void floatingDimensionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (POLibrary != null)
            {
                FloatingImageDimensionsForm fm = new FloatingImageDimensionsForm();
                fm.FWidth = POLibrary.FloatingWidth;
                fm.FHeight = POLibrary.FloatingHeight;

                if (fm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    POLibrary.FloatingWidth = fm.FWidth;
                    POLibrary.FloatingHeight = fm.FHeight;
                }
            }
        }

        /// <summary>
        /// Exercises FlashFileSystem on a 1 MiB in-memory data source. It formats the source,
        /// writes nine files, deletes one, and writes a report to a fixed text file path. When
        /// format returns false, nothing is written. Any failed write replaces the report with the
        /// single line ERROR and stops.
        /// </summary>
        private void testFlashMemoryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            List<string> file_lines = new List<string>();
            FFSDataSource ds = new FFSDataSourceMem(1024 * 1024);
            FlashFileSystem x = new FlashFileSystem(ds);
            if (x.format(17))
            {

                // Five type-1 files, Pict_1 to Pict_5, filled with 'P' and sized 250, 240, 230,
                // 220 and 210 bytes, each with its CRC16.
                for (int i = 0; i < 5; i++)
                {
                    byte[] sadrzaj = new byte[250 - i * 10];
                    for (int j = 0; j < sadrzaj.Length; j++) sadrzaj[j] = (byte)'P';
                    ushort CRC = Utils.CRC16(sadrzaj, (uint)sadrzaj.Length);
                    string naziv = "Pict_" + (i + 1).ToString();
                    byte[] encodedName = System.Text.Encoding.UTF8.GetBytes(naziv);
                    if (x.writeFile(1, encodedName, sadrzaj, CRC, 1, 0, 0) <= 0)
                    {
                        file_lines.Clear();
                        file_lines.Add("ERROR");
                        System.IO.File.WriteAllLines("C:\\Users\\test.user\\Desktop\\flashmemtest.txt", file_lines.ToArray());
                        return;
                    }
                }

                // Three type-2 files, Wipe_0 to Wipe_2, filled with 'W' and sized 1000, 950 and
                // 900 bytes.
                for (int i = 0; i < 3; i++)
                {
                    byte[] sadrzaj = new byte[1000 - i * 50]; ;
                    for (int j = 0; j < sadrzaj.Length; j++) sadrzaj[j] = (byte)'W';
                    ushort CRC = Utils.CRC16(sadrzaj, (uint)sadrzaj.Length);
                    string naziv = "Wipe_" + i.ToString();
                    byte[] encodedName = System.Text.Encoding.UTF8.GetBytes(naziv);
                    if (x.writeFile(2, encodedName, sadrzaj, CRC, 1, 0, 0) <= 0)
                    {
                        file_lines.Clear();
                        file_lines.Add("ERROR");
                        System.IO.File.WriteAllLines("C:\\Users\\test.user\\Desktop\\flashmemtest.txt", file_lines.ToArray());
                        return;
                    }
                }

                // A 512 KiB type-2 file with a long name, which takes half of the 1 MiB source.
                byte[] sadrzaj1 = new byte[512 * 1024];
                for (int j = 0; j < sadrzaj1.Length; j++) sadrzaj1[j] = (byte)'A';
                ushort CRC1 = Utils.CRC16(sadrzaj1, (uint)sadrzaj1.Length);
                string naziv1 = "Anim_1_with_very_long_filename";
                byte[] encodedName1 = System.Text.Encoding.UTF8.GetBytes(naziv1);
                if (x.writeFile(2, encodedName1, sadrzaj1, CRC1, 1, 0, 0) <= 0)
                {
                    file_lines.Clear();
                    file_lines.Add("ERROR");
                    System.IO.File.WriteAllLines("C:\\Users\\test.user\\Desktop\\flashmemtest.txt", file_lines.ToArray());
                    return;

                }

                // Deletes whichever file the first listing returns first, identified by its first
                // block index, then lists again. Each report line holds name, type, first block,
                // frame count, size and checksum, separated by spaces.
                file_lines.Add("//FILES");
                List<FlashFileInfo> fileList = x.fileList();
                ushort ind = fileList[0].firstBlockIndex;

                x.deleteFile(ind);

                fileList = x.fileList();
                foreach (var item in fileList)
                {
                    file_lines.Add(System.Text.Encoding.UTF8.GetString(item.name) + " " + item.type.ToString() + " " + item.firstBlockIndex.ToString() + " " + item.numberOfFrames.ToString() + " " + item.sizeInBytes.ToString() + " "
                         + item.checksum.ToString());
                }

                // Reads back the last listed file using its stored size and decodes it as UTF-8
                // text.
                if (fileList.Count > 0)
                {
                    file_lines.Add("//CONTENTS OF THE LAST FILE");
                    file_lines.Add(System.Text.Encoding.UTF8.GetString(x.readFile(fileList[fileList.Count - 1].firstBlockIndex, fileList[fileList.Count - 1].sizeInBytes)));
                }

                // Dumps the raw memory one block per line: the block number as four hex digits,
                // then the block's bytes in hex.
                file_lines.Add("//MEMORY BYTES");
                ds = x.DataSource;
                byte[] cont = ds.Memory;
                int bs = ds.BlockSize;
                for (int i = 0; i < ds.Blocks; i++)
                {
                    string line = i.ToString("X4") + ": ";
                    byte[] block = new byte[bs];
                    Buffer.BlockCopy(cont, i * bs, block, 0, bs);
                    line += Utils.byteArrayToHexStringWithSpaces(block);
                    file_lines.Add(line);


                }


                System.IO.File.WriteAllLines("C:\\Users\\test.user\\Desktop\\flashmemtest.txt", file_lines.ToArray());
            }

        }

        /// <summary>
        /// Encodes the address, the width in bytes and the height in pixels as three ASCII table
        /// cells, then sends them into table tpt at byte offset index×4. For example, index 3
        /// writes at offset 12.
        /// </summary>
        public void writeFloatingMediaToTable(int tpt, int index, UInt16 addr, int widthInBytes, int heightInPixels)
        {
            UDP client46 = new UDP(DisplayStudio2017.Properties.Settings.Default.IPAddress, 51812);
            List<byte> l = new List<byte>();
            l.AddRange(DeviceTable.tableCellToBytes(addr.ToString(), 1, 1, 0, "ASCII"));
            l.AddRange(DeviceTable.tableCellToBytes(widthInBytes.ToString(), 0, 1, 0, "ASCII"));
            l.AddRange(DeviceTable.tableCellToBytes(heightInPixels.ToString(), 0, 1, 0, "ASCII"));
            sendSetTableCommand(client46, tpt, l.ToArray(), index * 4, l.Count);
        }

        /// <summary>
        /// Builds the same three-cell record as writeFloatingMediaToTable but returns it for the
        /// caller to place, instead of sending it.
        /// </summary>
        public byte[] generateFloatingMediaTableRecord(int addr, int widthInBytes, int heightInPixels)
        {
            List<byte> l = new List<byte>();
            l.AddRange(DeviceTable.tableCellToBytes(addr.ToString(), 1, 1, 0, "ASCII"));
            l.AddRange(DeviceTable.tableCellToBytes(widthInBytes.ToString(), 0, 1, 0, "ASCII"));
            l.AddRange(DeviceTable.tableCellToBytes(heightInPixels.ToString(), 0, 1, 0, "ASCII"));
            return l.ToArray();
        }

        /// <summary>
        /// Sends the whole buffer to table tpt starting at offset 0.
        /// </summary>
        public void writeTable(int tpt, byte[] data)
        {
            UDP client46 = new UDP(DisplayStudio2017.Properties.Settings.Default.IPAddress, 51812);
            sendSetTableCommand(client46, tpt, data, 0, data.Length);
        }

        /// <summary>
        /// Frame layout: nine zero bytes, type 7, a two-byte big-endian length, then 254, the table
        /// index, 3, the start offset (2 bytes), the data length (2 bytes), the data, a 255
        /// terminator, and a big-endian checksum. The offset and length fields each hold values
        /// only up to 65535.
        /// </summary>
        public void sendSetTableCommand(UDP client, int index, byte[] data, int startByte, int len)
        {
            List<byte> setTableCom = new List<byte>();
            for (int i = 0; i < 9; i++)
                setTableCom.Add(0);
            setTableCom.Add(7);
            // The length counts every byte from the 254 through the 255 terminator: seven header
            // bytes, the data, and one terminator, which is data.Length + 8. For example, 3 data
            // bytes give 11, sent as 0x00, 0x0B.
            int com_length = data.Length + 3 + 5;
            setTableCom.Add((byte)(com_length / 256));
            setTableCom.Add((byte)(com_length % 256));
            setTableCom.Add(254);
            // Convert.ToByte throws for a table index outside 0 to 255.
            setTableCom.Add(Convert.ToByte(index));
            setTableCom.Add(3);
            setTableCom.Add((byte)((startByte) / 256));
            setTableCom.Add((byte)((startByte) % 256));
            setTableCom.Add((byte)(len / 256));
            setTableCom.Add((byte)(len % 256));
            setTableCom.AddRange(data);
            setTableCom.Add((255));
            // The checksum sums every byte before it, including the nine leading zeros, and sends
            // the low 16 bits of that sum high byte first.
            uint suma = 0;
            foreach (byte b in setTableCom)
                suma += b;

            setTableCom.Add((byte)((suma / 256) % 256));
            setTableCom.Add((byte)(suma % 256));
            client.sendRequest(setTableCom.ToArray(), -1);
        }

        private void sTOPToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void pROTECTEDToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void uPDATEToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void uPDATEFLYToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void wORKToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Sends a type-11 frame with a two-byte payload of 1 and 17. The 17 matches the value
        /// passed to format in the in-memory test. The length counts only the payload bytes,
        /// followed by the same 16-bit byte sum used elsewhere.
        /// </summary>
        private void formatToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UDP client = new UDP(DisplayStudio2017.Properties.Settings.Default.IPAddress, 51812);
            List<byte> format = new List<byte>();
            for (int i = 0; i < 9; i++) format.Add(0);
            format.Add((byte)(11));
            int sadrzaj = 2;
            format.Add((byte)(sadrzaj / 256));
            format.Add((byte)(sadrzaj % 256));
            format.Add((byte)(1));
            format.Add((byte)(17));
            uint suma = 0;
            foreach (var item in format) suma += item;
            format.Add((byte)(suma / 256 % 256));
            format.Add((byte)(suma % 256));
            client.sendRequest(format.ToArray(), -1);
        }

        private void listFilesToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void bWPICTURESToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void fCPICTURESToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void oPENBWPICTURESToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void oPENToolStripMenuItem1_Click(object sender, EventArgs e)
        {

        }

        private void oPENFCPICTURESToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void mediaToolToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the test form without blocking and gives it this form through mainForm.
            TestSendRGBImageForm test = new TestSendRGBImageForm();
            test.mainForm = this;
            test.Show();
        }

        /// <summary>
        /// Each call builds its own controller and sends a buffer of len zero bytes under the given
        /// name and type. Completion and errors are reported through mt_MediaSent and mt_Error.
        /// </summary>
        public void testSendTRSImage(string name, byte type, int len)
        {
            LORSATRO.LORSATROController cont = new LORSATRO.LORSATROController(DisplayStudio2017.Properties.Settings.Default.IPAddress, 51812, UDP51812RecBuffSize);
            cont.FileSent += new LORSATRO.LORSATROController.SendFileResponse(mt_MediaSent);
            cont.Error += new LORSATRO.LORSATROController.ErrorOccurred(mt_Error);
            cont.sendFile(name, type, new byte[len], 48, 48, 0);
        }

        public void sendRGBImage(string name, Bitmap bitmap)
        {
            LORSATRO.LORSATROController cont = new LORSATRO.LORSATROController(DisplayStudio2017.Properties.Settings.Default.IPAddress, 51812, UDP51812RecBuffSize);
            cont.FileSent += new LORSATRO.LORSATROController.SendFileResponse(mt_MediaSent);
            cont.Error += new LORSATRO.LORSATROController.ErrorOccurred(mt_Error);
            cont.sendRGBImage(name, bitmap);
        }

        /// <summary>
        /// showMessage chooses which pair of result handlers the new controller reports to:
        /// mt_MediaSent and mt_Error, or their DebugMode counterparts. The file is sent with the
        /// three trailing arguments set to 0.
        /// </summary>
        public void sendFile(string name, byte type, byte[] fileBytes, bool showMessage)
        {
            LORSATRO.LORSATROController cont = new LORSATRO.LORSATROController(DisplayStudio2017.Properties.Settings.Default.IPAddress, 51812, UDP51812RecBuffSize);
            if (showMessage)
            {
                cont.FileSent += new LORSATRO.LORSATROController.SendFileResponse(mt_MediaSent);
                cont.Error += new LORSATRO.LORSATROController.ErrorOccurred(mt_Error);
            }
            else
            {
                cont.FileSent += new LORSATRO.LORSATROController.SendFileResponse(mt_MediaSentDebugMode);
                cont.Error += new LORSATRO.LORSATROController.ErrorOccurred(mt_ErrorDebugMode);
            }
            cont.sendFile(name, type, fileBytes, 0, 0, 0);
        }
        /// <summary>
        /// First step of a four-request chain. Each step opens a new UDP client, subscribes the
        /// next step to its Received event, and sends one command, so the next command goes out
        /// only after the device answers. This step sends generateCWMcommand(0).
        /// </summary>
        private void dellALLlockClient_Received(byte[] data)
        {
            UDP client = new UDP(DisplayStudio2017.Properties.Settings.Default.IPAddress, 51812);
            client.Received += new DMVCommunicator.BytesReceived(dellAllStopModeClient_Received);
            client.sendRequest(LORSATROController.generateCWMcommand(0), -1);
        }
        /// <summary>
        /// Second step: sends a delete for the file chosen by testDellType and testDelIndex, and
        /// hands the reply to dellAllClient_Received.
        /// </summary>
        private void dellAllStopModeClient_Received(byte[] data, int sourceAddr)
        {
            UDP client = new UDP(DisplayStudio2017.Properties.Settings.Default.IPAddress, 51812);
            client.Received += new DMVCommunicator.BytesReceived(dellAllClient_Received);
            client.sendRequest(generateDELCommand((byte)testDellType, testDelIndex), -1);

        }
        /// <summary>
        /// Builds a type-11 frame with subcommand 4, the file type, and a big-endian two-byte
        /// index. The payload length is 4. Example: type 2 and index 300 give payload 4, 2, 1, 44;
        /// the byte sum 11+4+4+2+1+44 = 66 becomes the checksum 0x00, 0x42.
        /// </summary>
        private byte[] generateDELCommand(byte fileType, int index)
        {
            List<byte> com = new List<byte>();
            for (int i = 0; i < 9; i++) com.Add(0);
            com.Add(11);//TYPE
            int len = 4;
            com.Add((byte)(len / 256));
            com.Add((byte)(len % 256));
            com.Add(4);//DELETE
            com.Add(fileType);
            com.Add((byte)(index / 256));
            com.Add((byte)(index % 256));
            uint suma = 0;
            foreach (byte n in com)
                suma += n;
            com.Add((byte)((suma / 256) % 256));
            com.Add((byte)(suma % 256));
            return com.ToArray();
        }
        /// <summary>
        /// Third step: sends generateCWMcommand(255) and passes the reply on to the last step.
        /// </summary>
        private void dellAllClient_Received(byte[] data, int sourceAddr)
        {
            UDP client = new UDP(DisplayStudio2017.Properties.Settings.Default.IPAddress, 51812);
            client.Received += new DMVCommunicator.BytesReceived(dellAllWorkModeClient_Received);
            client.sendRequest(LORSATROController.generateCWMcommand(255), -1);

        }
        /// <summary>
        /// Last step: sends generateLockCommand(false) without subscribing to any reply, so the
        /// chain ends here.
        /// </summary>
        private void dellAllWorkModeClient_Received(byte[] data, int sourceAddr)
        {
            UDP client = new UDP(DisplayStudio2017.Properties.Settings.Default.IPAddress, 51812);
            client.sendRequest(LORSATROController.generateLockCommand(false), -1);

        }
        #endregion
    }

}
