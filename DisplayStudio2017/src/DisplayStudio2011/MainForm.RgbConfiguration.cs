/*
 * Builds per-channel gamma lookup tables for RGB output, loads TRS colour settings from INI files
 * beside the executable, and evaluates expression strings. RacunajGammaKorekciju fills forward
 * tables from the sRGB decoding curve, then derives inverse tables by searching the forward ones
 * and filling their gaps. It reads bTRS, so its black-point handling depends on whether
 * UcitajTRS_RGBKonfiguraciju has already run. UcitajTRS_RGBKonfiguraciju reads the TRS flag and
 * sign configuration number from Settings.ini. It then fills the TRS_Boje arrays with built-in
 * colours and overrides bojeTRS from the matching .cfg file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using AviFile;
using System.IO.Ports;
using System.Windows.Forms.VisualStyles;

namespace DisplayStudio2011
{
	/// <summary>
	/// Main form class of DisplayStudio application.
	/// </summary>
	public partial class MainForm : System.Windows.Forms.Form
    {
        #region Class Variables

        /// <summary>
        /// Auto-reset event that starts unsignaled; each Set releases a single waiting thread and
        /// then resets.
        /// </summary>
        private static EventWaitHandle _waitHandle = new AutoResetEvent(false);

        #region REGISTRY PATHS
        private static string mruRegKey = @"SOFTWARE\ELNENOR\Display Studio 2011";
        #endregion

        /// <summary>
        /// Comparer that swaps its arguments before a case-insensitive comparison, so sorting with
        /// it gives descending, case-insensitive order, e.g. "b" before "A".
        /// </summary>
        private class ReverserClass : System.Collections.IComparer
        {
            int System.Collections.IComparer.Compare(object x, object y)
            {
                return new System.Collections.CaseInsensitiveComparer().Compare(y, x);
            }
        }

        #region ENUMERACIJE
        /// <summary>
        /// Enumeracija DisplejMod.
        /// </summary>
        private enum DisplejMod
        {
            Single,Split,Multi
        }

        /// <summary>
        /// Enumeracija ModRada.
        /// </summary>
        enum ModRada
        {
            DisplejStudio, AktivniPaneli
        }

        /// <summary>
        /// Values are the Win32 GDI ternary raster-operation codes used as the raster-operation
        /// argument of BitBlt-style calls.
        /// </summary>
        public enum TernaryRasterOperations : uint
        {
            /// <summary>dest = source</summary>
            SRCCOPY = 0x00CC0020,
            /// <summary>dest = source OR dest</summary>
            SRCPAINT = 0x00EE0086,
            /// <summary>dest = source AND dest</summary>
            SRCAND = 0x008800C6,
            /// <summary>dest = source XOR dest</summary>
            SRCINVERT = 0x00660046,
            /// <summary>dest = source AND (NOT dest)</summary>
            SRCERASE = 0x00440328,
            /// <summary>dest = (NOT source)</summary>
            NOTSRCCOPY = 0x00330008,
            /// <summary>dest = (NOT src) AND (NOT dest)</summary>
            NOTSRCERASE = 0x001100A6,
            /// <summary>dest = (source AND pattern)</summary>
            MERGECOPY = 0x00C000CA,
            /// <summary>dest = (NOT source) OR dest</summary>
            MERGEPAINT = 0x00BB0226,
            /// <summary>dest = pattern</summary>
            PATCOPY = 0x00F00021,
            /// <summary>dest = DPSnoo</summary>
            PATPAINT = 0x00FB0A09,
            /// <summary>dest = pattern XOR dest</summary>
            PATINVERT = 0x005A0049,
            /// <summary>dest = (NOT dest)</summary>
            DSTINVERT = 0x00550009,
            /// <summary>dest = BLACK</summary>
            BLACKNESS = 0x00000042,
            /// <summary>dest = WHITE</summary>
            WHITENESS = 0x00FF0062
        }

        public enum TipDispleja
        {
            BW,
            Grayscale,
            RGB,
            RW
        }

        #endregion
        #endregion

        #region RGBKonfiguracija
        /// <summary>
        /// Rebuilds all six lookup tables from scratch on every call; the three channels always end
        /// up identical because only the red curve is computed.
        /// </summary>
        public void RacunajGammaKorekciju()
        {
            bRGBKonverzijaRED = new byte[256];
            bRGBKonverzijaGREEN = new byte[256];
            bRGBKonverzijaBLUE = new byte[256];
            bRGBKonverzijaInverzniRED = new byte[256];
            bRGBKonverzijaInverzniGREEN = new byte[256];
            bRGBKonverzijaInverzniBLUE = new byte[256];

            double temp = 0;
            for (int i = 255; i >= 0; i--)
            {
                // Maps the byte to 0..1 and applies the sRGB-to-linear curve: linear below
                // 0.04045, power 2.4 above. For example, i=128 gives 0.502, then
                // ((0.502+0.055)/1.055)^2.4 ≈ 0.216, times 255 rounds to 55.
                temp = (double)i / 255.0d;
                if (temp <= 0.04045)
                {
                    // Small inputs land here, e.g. i=10 gives 0.0392/12.92*255 ≈ 0.77, which
                    // rounds to 1, while i=5 gives ≈0.39, which rounds to 0.
                    bRGBKonverzijaRED[i] = (byte)Math.Round((temp / 12.92d) * 255);
                }
                else
                {
                    bRGBKonverzijaRED[i] = (byte)Math.Round(Math.Pow((temp + 0.055d) / 1.055d, 2.4d) * 255);
                }

                // Green and blue copy red, so any later per-channel difference would have to be
                // written after this point.
                bRGBKonverzijaGREEN[i] = bRGBKonverzijaRED[i];
                bRGBKonverzijaBLUE[i] = bRGBKonverzijaRED[i];

                //Ovo je jednostavan zelzahvat, da ne bude crnih tacaka
                if (bTRS == false)
                {
                    // Without TRS, every output of 0 is lifted to 1, including i=0, so no input
                    // ever maps to 0.
                    if (bRGBKonverzijaRED[i] == 0)
                    {
                        bRGBKonverzijaRED[i] = 1;
                        bRGBKonverzijaGREEN[i] = 1;
                        bRGBKonverzijaBLUE[i] = 1;
                    }
                }
            }

            bRGBKonverzijaInverzniRED = new byte[256];
            bRGBKonverzijaInverzniGREEN = new byte[256];
            bRGBKonverzijaInverzniBLUE = new byte[256];
            // For each output value i, scans inputs from 255 down and keeps the highest input
            // whose forward value equals i. Outputs that no input produces stay 0 here; for
            // example, inverse[0] stays 0 when bTRS is false, because nothing maps to 0.
            for (int i = 0; i < 256; i++ )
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

            // Fills gaps from index 1 upward: a zero entry takes the nearest nonzero entry above
            // it. Index 0 is never filled, so it keeps whatever the search above gave it.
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

                    // At 255 no higher entry exists, so the nearest nonzero entry below is used
                    // instead.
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
                // Same gap filling as red, applied to the green inverse table.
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
                // Same gap filling as red, applied to the blue inverse table.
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
        #endregion

        #region TRS_RGBKonfiguracija
        /// <summary>
        /// Sets bTRS and, when the configuration file exists, replaces both TRS_Boje arrays. bTRS
        /// ends up true only if Settings.ini enables TRS and the matching .cfg file is present.
        /// </summary>
        public void UcitajTRS_RGBKonfiguraciju()
        {
            // Passed as the default value to every GetIniFileString call, so a missing key yields
            // this marker instead of a number.
            string spTemp = "???";

            string path = Path.GetDirectoryName(Application.ExecutablePath);

            string INIFileName = path + "\\Settings.ini";
            string section = "Displays";
            List<string> lstKeys = GetKeys(INIFileName, section);

            // TRS is on only when the value is exactly "1"; any other text, including the default
            // marker, turns it off.
            if (GetIniFileString(INIFileName, section, "TRS", spTemp) == "1")
            {
                bTRS = true;
            }
            else
            {
                bTRS = false;
            }

            // A missing or non-numeric value is swallowed, leaving iSignCFG at its previous value.
            try { iSignCFG = int.Parse(GetIniFileString(INIFileName, section, "Sign CFG", spTemp)); }
            catch { }
            
            // The sign configuration number selects the file, e.g. 3 gives "TRS RGB
            // Configurations\3.cfg" next to the executable.
            INIFileName = path + "\\TRS RGB Configurations\\" + iSignCFG.ToString() + ".cfg";
            if (System.IO.File.Exists(INIFileName))
            {
                section = "TRS";
                lstKeys = GetKeys(INIFileName, section);

                // Unlike Sign CFG, this parse is unguarded, so a missing or non-numeric
                // NumberOfColors throws. Arrays get NumberOfColors+1 slots, and slots 0 to 5 are
                // written unconditionally, so the value must be at least 5.
                int iTemp = int.Parse(GetIniFileString(INIFileName, section, "NumberOfColors", spTemp));
                TRS_Boje.boje = new TRS_Boje.Boja[iTemp+1];
                TRS_Boje.bojeTRS = new TRS_Boje.Boja[iTemp+1];

                // Both arrays start with the same built-in colours; only bojeTRS is overridden
                // from the file below, so boje keeps the defaults.
                TRS_Boje.boje[0].R = 0; TRS_Boje.boje[0].G = 0; TRS_Boje.boje[0].B = 0;
                TRS_Boje.bojeTRS[0].R = 0; TRS_Boje.bojeTRS[0].G = 0; TRS_Boje.bojeTRS[0].B = 0;

                TRS_Boje.boje[1].R = 255; TRS_Boje.boje[1].G = 255; TRS_Boje.boje[1].B = 255;
                TRS_Boje.bojeTRS[1].R = 255; TRS_Boje.bojeTRS[1].G = 255; TRS_Boje.bojeTRS[1].B = 255;

                TRS_Boje.boje[2].R = 255; TRS_Boje.boje[2].G = 0; TRS_Boje.boje[2].B = 0;
                TRS_Boje.bojeTRS[2].R = 255; TRS_Boje.bojeTRS[2].G = 0; TRS_Boje.bojeTRS[2].B = 0;

                TRS_Boje.boje[3].R = 0; TRS_Boje.boje[3].G = 255; TRS_Boje.boje[3].B = 0;
                TRS_Boje.bojeTRS[3].R = 0; TRS_Boje.bojeTRS[3].G = 255; TRS_Boje.bojeTRS[3].B = 0;

                TRS_Boje.boje[4].R = 0; TRS_Boje.boje[4].G = 0; TRS_Boje.boje[4].B = 255;
                TRS_Boje.bojeTRS[4].R = 0; TRS_Boje.bojeTRS[4].G = 0; TRS_Boje.bojeTRS[4].B = 255;

                TRS_Boje.boje[5].R = 255; TRS_Boje.boje[5].G = 255; TRS_Boje.boje[5].B = 0;
                TRS_Boje.bojeTRS[5].R = 255; TRS_Boje.bojeTRS[5].G = 255; TRS_Boje.bojeTRS[5].B = 0;

                // The orange default is written only when NumberOfColors is exactly 6, giving
                // arrays of length 7.
                if (iTemp ==6)
                {
                    TRS_Boje.boje[6].R = 255; TRS_Boje.boje[6].G = 128; TRS_Boje.boje[6].B = 0;
                    TRS_Boje.bojeTRS[6].R = 255; TRS_Boje.bojeTRS[6].G = 128; TRS_Boje.bojeTRS[6].B = 0;
                }



                // Each key is matched by exact, case-sensitive name and its value is split as
                // "R,G,B". For example, Red=200,10,0 sets bojeTRS[2] to (200,10,0). Unknown keys
                // are ignored. A value with fewer than three parts, or a part outside 0 to 255,
                // throws.
                foreach (string Key in lstKeys)
                {
                    if (Key == "Black")
                    {
                        string sTemp = GetIniFileString(INIFileName, section, Key, spTemp);
                        string[] spBrojevi = sTemp.Split(new char[] { ',' });
                        TRS_Boje.bojeTRS[0].R = byte.Parse(spBrojevi[0]);
                        TRS_Boje.bojeTRS[0].G = byte.Parse(spBrojevi[1]);
                        TRS_Boje.bojeTRS[0].B = byte.Parse(spBrojevi[2]);
                    }
                    else if (Key == "White")
                    {
                        string sTemp = GetIniFileString(INIFileName, section, Key, spTemp);
                        string[] spBrojevi = sTemp.Split(new char[] { ',' });
                        TRS_Boje.bojeTRS[1].R = byte.Parse(spBrojevi[0]);
                        TRS_Boje.bojeTRS[1].G = byte.Parse(spBrojevi[1]);
                        TRS_Boje.bojeTRS[1].B = byte.Parse(spBrojevi[2]);
                    }
                    else if (Key == "Red")
                    {
                        string sTemp = GetIniFileString(INIFileName, section, Key, spTemp);
                        string[] spBrojevi = sTemp.Split(new char[] { ',' });
                        TRS_Boje.bojeTRS[2].R = byte.Parse(spBrojevi[0]);
                        TRS_Boje.bojeTRS[2].G = byte.Parse(spBrojevi[1]);
                        TRS_Boje.bojeTRS[2].B = byte.Parse(spBrojevi[2]);
                    }
                    else if (Key == "Green")
                    {
                        string sTemp = GetIniFileString(INIFileName, section, Key, spTemp);
                        string[] spBrojevi = sTemp.Split(new char[] { ',' });
                        TRS_Boje.bojeTRS[3].R = byte.Parse(spBrojevi[0]);
                        TRS_Boje.bojeTRS[3].G = byte.Parse(spBrojevi[1]);
                        TRS_Boje.bojeTRS[3].B = byte.Parse(spBrojevi[2]);
                    }
                    else if (Key == "Blue")
                    {
                        string sTemp = GetIniFileString(INIFileName, section, Key, spTemp);
                        string[] spBrojevi = sTemp.Split(new char[] { ',' });
                        TRS_Boje.bojeTRS[4].R = byte.Parse(spBrojevi[0]);
                        TRS_Boje.bojeTRS[4].G = byte.Parse(spBrojevi[1]);
                        TRS_Boje.bojeTRS[4].B = byte.Parse(spBrojevi[2]);
                    }
                    else if (Key == "Yellow")
                    {
                        string sTemp = GetIniFileString(INIFileName, section, Key, spTemp);
                        string[] spBrojevi = sTemp.Split(new char[] { ',' });
                        TRS_Boje.bojeTRS[5].R = byte.Parse(spBrojevi[0]);
                        TRS_Boje.bojeTRS[5].G = byte.Parse(spBrojevi[1]);
                        TRS_Boje.bojeTRS[5].B = byte.Parse(spBrojevi[2]);
                    }
                    else if (Key == "Orange" && TRS_Boje.bojeTRS.Length == 7)
                    {
                        string sTemp = GetIniFileString(INIFileName, section, Key, spTemp);
                        string[] spBrojevi = sTemp.Split(new char[] { ',' });
                        TRS_Boje.bojeTRS[6].R = byte.Parse(spBrojevi[0]);
                        TRS_Boje.bojeTRS[6].G = byte.Parse(spBrojevi[1]);
                        TRS_Boje.bojeTRS[6].B = byte.Parse(spBrojevi[2]);
                    }
                } //end of foreach Key
            }
            else
            {
                // A missing configuration file forces TRS off even if Settings.ini enabled it.
                bTRS = false;
            }
        }
        #endregion

        /// <summary>
        /// Creates a new calculator for each call and returns its evaluate result unchanged.
        /// </summary>
        private double Matematika(string ulaz)
        {
            ExpEvalTest.mcCalc calc = new ExpEvalTest.mcCalc();
            double outp = calc.evaluate(ulaz);
            return outp;
        }
    }
}
