/*
 * Shows one frame of pixel data as a grid of coloured dots, either round or square, and can save
 * that grid as a BMP or JPEG image. Before showing the form, the caller fills the public fields:
 * the byte buffer, the display width and height, the row padding, the segmentation settings and
 * the pixel colour. CrtajSliku reads that buffer and draws each pixel at a scaled position. It
 * draws either straight onto the preview panel or, during a save, into a new Bitmap that the save
 * handler then writes to disk. The Paint event and the sliders re-run the drawing whenever
 * spacing, dot size, gap or shape changes. The constructor reads the Settings.ini file and a
 * language ini file next to the executable to translate the controls and the window title.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;

namespace DisplayStudio2011
{
    /// <summary>
    /// The form keeps all drawing state in fields, so each redraw is driven only by the current
    /// field values and not by arguments.
    /// </summary>
    public class IzvozFrejmaUSliku : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelPreview;
        private System.Windows.Forms.Button btnSaveExportedFrame;
        private System.Windows.Forms.Label lRaster;
        private System.Windows.Forms.Label lRadius;
        public System.Windows.Forms.TrackBar SlajderRazmak;
        public System.Windows.Forms.TrackBar SlajderSirinaKruga;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox cbCircle;
        public System.Windows.Forms.TrackBar SlajderSirinaSegmentacije;
        private System.Windows.Forms.Button btnClose;
        public System.Windows.Forms.Label lSegmentation;
        /// <summary>
        /// Language code read from Settings.ini; it becomes part of the name of the second ini
        /// file, "lng_" + code + ".ini".
        /// </summary>
        private string sLanguage;
        /// <summary>
        /// Folder of the last successful save, reused as the starting folder of the next save
        /// dialog; when empty, the Personal folder is used instead.
        /// </summary>
        public string Zadnjifolder = "";
        /// <summary>
        /// Pixel source: three bytes per pixel, read in the order +2, +1, +0 as red, green, blue,
        /// with the first 54 bytes skipped and rows read from the end of the buffer backwards.
        /// </summary>
        public byte[] buff;
        /// <summary>
        /// When true, CrtajSliku inserts gaps between blocks of columns and/or rows, sized by the
        /// segment and separator fields below.
        /// </summary>
        public bool bSegmentacijaDispleja;
        /// <summary>
        /// When true, only the pixels inside a cross-shaped region are drawn; the test for that
        /// region is in CrtajSliku.
        /// </summary>
        public bool bOblikKrsta;
        public int iSirinaDispleja;
        public int iVisinaDispleja;
        /// <summary>
        /// Extra bytes added to each row after the width * 3 pixel bytes; the row step used for
        /// indexing is iSirinaDispleja * 3 + this value.
        /// </summary>
        public int iRazlikaStrideBuff;
        /// <summary>
        /// Filled only while bPamtiuFajl is true; the save handler writes it to disk right after
        /// CrtajSliku returns.
        /// </summary>
        private Bitmap bitmap;
        /// <summary>
        /// Drawing surface for the current pass: the export bitmap or the preview panel, depending
        /// on bPamtiuFajl.
        /// </summary>
        private Graphics grafika;
        /// <summary>
        /// bPamtiuFajl is set only around the save-time call to CrtajSliku. bKrug chooses ellipses
        /// (true) or rectangles (false) and starts true, matching the checked Circle box.
        /// </summary>
        private bool bPamtiuFajl, bKrug = true;
        private Pen olovkaBojaDiode, olovkaCrnaBoja;
        /// <summary>
        /// Pixel pitch in screen pixels: each grid cell is iRazmak wide and high, and the panel
        /// size is a multiple of it.
        /// </summary>
        public int iRazmak = 10;
        /// <summary>
        /// Dot size: used both as the pen width and as the width and height of each ellipse or
        /// rectangle, with the dot shifted by iSirK / 2 inside its cell.
        /// </summary>
        public int iSirK = 5;
        private SolidBrush cetkaSivaPozadina;
        /// <summary>
        /// Colour used by PripremiOlovke, in red, green, blue order.
        /// </summary>
        public byte[] BojaPikselaBajtNiz = new byte[3];
        /// <summary>
        /// irazdvajacsirina and irazdvajacvisina are gap sizes counted in cells. The two segment
        /// fields give how many columns or rows make one block; 0 turns off gaps on that axis.
        /// </summary>
        public int irazdvajacsirina = 2, irazdvajacvisina = 2, isirinavertikalnogsegmenta, ivisinahorizontalnogsegmenta;
        /// <summary>
        /// InitializeComponent must run before Prevodilac, because the translation walks
        /// this.Controls and needs the controls to exist.
        /// </summary>
        public IzvozFrejmaUSliku()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            
            Prevodilac();
        }

        /// <summary>
        /// Reads the Settings section of Settings.ini in the executable's folder. For the
        /// Identifiers key, a value of "1" calls Prevod.Identifikatori; any other value calls
        /// Prevod.Prevedi with the language read so far. Keys are handled in file order, so Prevedi
        /// receives sLanguage only if Language comes before Identifiers. Then the Strings section
        /// of lng_&lt;language&gt;.ini supplies the window title from sFrameExporting.
        /// </summary>
        private void Prevodilac()
        {
            // Default text that GetPrivateProfileString returns when a key has no value in the
            // file.
            string emptystr = "???";
            string profileFile = Path.GetDirectoryName(Application.ExecutablePath);
            string s = profileFile + "\\Settings.ini";
            List<string> categories = GetCategories(s);
            List<string> keys = GetKeys(s, "Settings");
            foreach (string key in keys)
            {
                if (key == "Language")
                {
                    sLanguage = GetIniFileString(s, "Settings", key, emptystr);
                }
                if (key == "Identifiers")
                {
                    if (GetIniFileString(s, "Settings", key, emptystr) == "1")
                    {
                        Prevod neki = new Prevod();
                        neki.Identifikatori(this.Controls);
                    }
                    else
                    {
                        Prevod neki = new Prevod();
                        neki.Prevedi(sLanguage, this.Controls);
                    }
                }

            }

            profileFile = Path.GetDirectoryName(Application.ExecutablePath);
            // With no Language key, sLanguage is still null here, and the concatenation produces
            // "lng_.ini".
            s = profileFile + "\\lng_" + sLanguage + ".ini";
            categories = GetCategories(s);
            keys = GetKeys(s, "Strings");
            foreach (string key in keys)
            {
                if (key == "sFrameExporting")
                {
                    this.Text = GetIniFileString(s, "Strings", key, emptystr);
                }
            }
        }
        /// <summary>
        /// Unicode entry point. The native call writes its result into the memory of the string
        /// passed as lpReturnString, so the helpers below pass a string of spaces sized to nSize
        /// and split what comes back on '\0'.
        /// </summary>
        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, string lpReturnString, int nSize, string lpFilename);
        /// <summary>
        /// With null section and key, the API lists every section name, each ending in '\0', with
        /// one more '\0' at the end. Example: sections A and B give "A\0B\0\0" followed by the
        /// unused spaces. Split gives ["A", "B", "", "    ..."], and removing the last two entries
        /// leaves ["A", "B"].
        /// </summary>
        private static List<string> GetCategories(string iniFile)
        {
            string returnString = new string(' ', 65536);
            GetPrivateProfileString(null, null, null, returnString, 65536, iniFile);
            List<string> result = new List<string>(returnString.Split('\0'));
            result.RemoveRange(result.Count - 2, 2);
            return result;
        }
        /// <summary>
        /// Same technique as GetCategories, but for the key names of one section, using a
        /// 32768-character buffer. RemoveRange drops the empty entry and the trailing spaces.
        /// </summary>
        private static List<string> GetKeys(string iniFile, string category)
        {
            string returnString = new string(' ', 32768);
            GetPrivateProfileString(category, null, null, returnString, 32768, iniFile);
            List<string> result = new List<string>(returnString.Split('\0'));
            result.RemoveRange(result.Count - 2, 2);
            return result;
        }
        /// <summary>
        /// Returns the text up to the first '\0'. Values longer than the 1024-character buffer come
        /// back cut off by the API.
        /// </summary>
        private static string GetIniFileString(string iniFile, string category, string key, string defaultValue)
        {
            string returnString = new string(' ', 1024);
            GetPrivateProfileString(category, key, defaultValue, returnString, 1024, iniFile);
            return returnString.Split('\0')[0];
        }
        /// <summary>
        /// Builds the pens and the grey brush from the current colour and iSirK. CrtajSliku fills
        /// the export bitmap with cetkaSivaPozadina, so this must be called before a save.
        /// Otherwise FillRectangle receives a null brush and throws.
        /// </summary>
        public void PripremiOlovke()
        {
            olovkaBojaDiode = new Pen(new SolidBrush(Color.FromArgb((int)BojaPikselaBajtNiz[0], (int)BojaPikselaBajtNiz[1], (int)BojaPikselaBajtNiz[2])), iSirK);
            olovkaCrnaBoja = new Pen(new SolidBrush(Color.FromArgb(0,0,0)), iSirK);
            cetkaSivaPozadina = new SolidBrush(Color.FromArgb(127, 127, 127));
        }
        /// <summary>
        /// Sizes the preview panel to fit the grid, picks the drawing surface, then visits every
        /// column x and row y. It computes the byte index of each pixel and draws one ellipse or
        /// rectangle per cell. A pixel with any non-zero channel uses its own colour; an all-zero
        /// pixel is drawn black. The four top-level paths are: plain or segmented, each either full
        /// grid or cross only.
        /// </summary>
        private void CrtajSliku()
        {
            if (!bSegmentacijaDispleja)
            {
                // Example: a 64 x 16 display with iRazmak 10 gives a 640 x 160 panel. panel1
                // scrolls, so larger grids stay reachable.
                panelPreview.Width = iRazmak * iSirinaDispleja;
                panelPreview.Height = iRazmak * iVisinaDispleja;
            }
            else
            {
                if ((isirinavertikalnogsegmenta > 0) & (ivisinahorizontalnogsegmenta > 0))
                {
                    // Adds irazdvajacsirina cells for each complete block of columns. Example:
                    // width 64, block 16, gap 2: 64 + 2 * (64 / 16) = 72 cells, so 720 pixels at
                    // iRazmak 10. Integer division means a partial last block adds no gap.
                    panelPreview.Width = (iRazmak * (iSirinaDispleja + irazdvajacsirina * (iSirinaDispleja / isirinavertikalnogsegmenta)));
                    panelPreview.Height = (iRazmak * (iVisinaDispleja + irazdvajacvisina * (iVisinaDispleja / ivisinahorizontalnogsegmenta)));
                }
                // If both segment sizes are 0 in segmented mode, none of these three branches run
                // and the panel keeps its previous size.
                if ((isirinavertikalnogsegmenta > 0) & (ivisinahorizontalnogsegmenta == 0))
                {
                    panelPreview.Width = (iRazmak * (iSirinaDispleja + irazdvajacsirina * (iSirinaDispleja / isirinavertikalnogsegmenta)));
                    panelPreview.Height = (iRazmak * iVisinaDispleja);
                }
                if ((isirinavertikalnogsegmenta == 0) & (ivisinahorizontalnogsegmenta > 0))
                {
                    panelPreview.Width = (iRazmak * iSirinaDispleja);
                    panelPreview.Height = (iRazmak * (iVisinaDispleja  + irazdvajacvisina * (iVisinaDispleja / ivisinahorizontalnogsegmenta)));
                }
            }
            if (bPamtiuFajl)
            {
                // The bitmap takes the panel size just computed, and the grey fill gives the saved
                // image the same background as the grey preview panel.
                bitmap = new Bitmap(panelPreview.Width, panelPreview.Height);
                grafika = Graphics.FromImage(bitmap);
                grafika.FillRectangle(cetkaSivaPozadina, 0, 0, panelPreview.Width, panelPreview.Height);
            }
            else
            {
                // Graphics from CreateGraphics is not kept by the panel. Whatever is drawn
                // disappears on the next repaint, which is why the Paint handler calls this method
                // again.
                grafika = panelPreview.CreateGraphics();
            }

            // These locals hide the fields of the same names, so the loops below use pens built
            // from the current iSirK on every call.
            Pen olovkaBojaDiode = new Pen(new SolidBrush(Color.FromArgb((int)BojaPikselaBajtNiz[0], (int)BojaPikselaBajtNiz[1], (int)BojaPikselaBajtNiz[2])), iSirK);
            Pen olovkaCrnaBoja = new Pen(new SolidBrush(Color.FromArgb(0, 0, 0)), iSirK);


            int iBrojac1, iBrojac2, iBrojac3, iPocetak, iRazlikaZaBuff;
            if (!bSegmentacijaDispleja)
            {
                iBrojac1 = 0;
                iBrojac2 = 0;
                iBrojac3 = 0;
                // Offset of the last row of pixel data. Example: width 64, padding 0: the row step
                // is 192 and iPocetak = 15 * 192 = 2880 for height 16. Screen row 0 then reads
                // bytes at 54 + 2880, and screen row 15 reads bytes at 54, so the buffer rows run
                // bottom-up.
                iPocetak = (iVisinaDispleja - 1) * (iSirinaDispleja * 3 + iRazlikaStrideBuff);
                iRazlikaZaBuff = iSirinaDispleja * 3 + iRazlikaStrideBuff;
                if (!bOblikKrsta)
                {
                    for (iBrojac1 = 0; iBrojac1 < iSirinaDispleja; iBrojac1++)
                    {
                        for (iBrojac2 = 0; iBrojac2 < iVisinaDispleja; iBrojac2++)
                        {
                            // Index of the pixel's first byte. Example continuing the above: x =
                            // 3, y = 1 gives 54 + 2880 - 192 + 9 = 2751.
                            iBrojac3 = 54 + iPocetak - (iBrojac2 * iRazlikaZaBuff) + iBrojac1 * 3;

                            if (bKrug)
                            {
                                // A pixel counts as lit if any of its three bytes is non-zero.
                                if (buff[iBrojac3 + 2] > 0 | buff[iBrojac3 + 1] > 0 | buff[iBrojac3] > 0)
                                {
                                    // Each call makes a new Pen from the pixel's bytes (+2 red, +1
                                    // green, +0 blue). Example: iRazmak 10, iSirK 5, column 3
                                    // gives left edge 30 + 2 = 32 and a 5 x 5 box.
                                    grafika.DrawEllipse(new Pen(new SolidBrush(Color.FromArgb((int)buff[iBrojac3 + 2], (int)buff[iBrojac3 + 1], (int)buff[iBrojac3])), iSirK), iBrojac1 * iRazmak + iSirK / 2, iBrojac2 * iRazmak + iSirK / 2, iSirK, iSirK);
                                }
                                else
                                {
                                    grafika.DrawEllipse(olovkaCrnaBoja, iBrojac1 * iRazmak + iSirK / 2, iBrojac2 * iRazmak + iSirK / 2, iSirK, iSirK);
                                }
                            }
                            else
                            {
                                // Same test and colours as the ellipse case, but drawn as squares
                                // when Circle is unchecked.
                                if (buff[iBrojac3 + 2] > 0 | buff[iBrojac3 + 1] > 0 | buff[iBrojac3] > 0)
                                {
                                    grafika.DrawRectangle(new Pen(new SolidBrush(Color.FromArgb((int)buff[iBrojac3 + 2], (int)buff[iBrojac3 + 1], (int)buff[iBrojac3])), iSirK), iBrojac1 * iRazmak + iSirK / 2, iBrojac2 * iRazmak + iSirK / 2, iSirK, iSirK);
                                }
                                else
                                {
                                    grafika.DrawRectangle(olovkaCrnaBoja, iBrojac1 * iRazmak + iSirK / 2, iBrojac2 * iRazmak + iSirK / 2, iSirK, iSirK);
                                }
                            }

                        }
                    }
                }
                else
                {
                    for (iBrojac1 = 0; iBrojac1 < iSirinaDispleja; iBrojac1++)
                    {
                        for (iBrojac2 = 0; iBrojac2 < iVisinaDispleja; iBrojac2++)
                        {
                            // Both axes are split into thirds of iVisinaDispleja, the height.
                            // Example: height 9: columns 0-2 draw rows 3-5, columns 3-5 draw every
                            // row, columns 6-8 draw rows 3-5, and columns 9 and up draw nothing.
                            // The result is a cross in the left 9 x 9 square.
                            if (((iBrojac1 < iVisinaDispleja / 3) & (iBrojac2 >= iVisinaDispleja / 3 & iBrojac2 < 2 * iVisinaDispleja / 3)) |
                                    (iBrojac1 >= iVisinaDispleja / 3 & iBrojac1 < 2 * iVisinaDispleja / 3) |
                                (iBrojac1 >= 2 * iVisinaDispleja / 3 & iBrojac1 < iVisinaDispleja & iBrojac2 >= iVisinaDispleja / 3 & iBrojac2 < 2 * iVisinaDispleja / 3))
                            {

                                iBrojac3 = 54 + iPocetak - (iBrojac2 * iRazlikaZaBuff) + iBrojac1 * 3;

                                if (bKrug)
                                {
                                    if (buff[iBrojac3 + 2] > 0 | buff[iBrojac3 + 1] > 0 | buff[iBrojac3] > 0)
                                    {
                                        grafika.DrawEllipse(new Pen(new SolidBrush(Color.FromArgb((int)buff[iBrojac3 + 2], (int)buff[iBrojac3 + 1], (int)buff[iBrojac3])), iSirK), iBrojac1 * iRazmak + iSirK / 2, iBrojac2 * iRazmak + iSirK / 2, iSirK, iSirK);
                                    }
                                    else
                                    {
                                        grafika.DrawEllipse(olovkaCrnaBoja, iBrojac1 * iRazmak + iSirK / 2, iBrojac2 * iRazmak + iSirK / 2, iSirK, iSirK);
                                    }
                                }
                                else
                                {
                                    if (buff[iBrojac3 + 2] > 0 | buff[iBrojac3 + 1] > 0 | buff[iBrojac3] > 0)
                                    {
                                        grafika.DrawRectangle(new Pen(new SolidBrush(Color.FromArgb((int)buff[iBrojac3 + 2], (int)buff[iBrojac3 + 1], (int)buff[iBrojac3])), iSirK), iBrojac1 * iRazmak + iSirK / 2, iBrojac2 * iRazmak + iSirK / 2, iSirK, iSirK);
                                    }
                                    else
                                    {
                                        grafika.DrawRectangle(olovkaCrnaBoja, iBrojac1 * iRazmak + iSirK / 2, iBrojac2 * iRazmak + iSirK / 2, iSirK, iSirK);
                                    }
                                }

                            }
                        }
                    }
                }
            }
            else
            {
                // Same buffer addressing as the plain branch; only the screen positions differ.
                int iBrojac1S = 0, iBrojac2S = 0, iBrojac3S = 0, iPocetakS, iRazlikaZaBuffS;
                iPocetakS = (iVisinaDispleja - 1) * (iSirinaDispleja * 3 + iRazlikaStrideBuff);
                iRazlikaZaBuffS = iSirinaDispleja * 3 + iRazlikaStrideBuff;
                if (!bOblikKrsta)
                {

                    for (iBrojac1S = 0; iBrojac1S < iSirinaDispleja; iBrojac1S++)
                    {
                        for (iBrojac2S = 0; iBrojac2S < iVisinaDispleja; iBrojac2S++)
                        {
                            iBrojac3S = 54 + iPocetakS - (iBrojac2S * iRazlikaZaBuffS) + iBrojac1S * 3;

                            if (bKrug)
                            {
                                // Gaps on both axes. If both segment sizes are 0, none of the
                                // three cases runs and nothing is drawn.
                                if (isirinavertikalnogsegmenta > 0 & ivisinahorizontalnogsegmenta > 0)
                                {
                                    if (buff[iBrojac3S + 2] > 0 | buff[iBrojac3S + 1] > 0 | buff[iBrojac3S] > 0)
                                    {
                                        // Each finished block of columns shifts later dots right
                                        // by irazdvajacsirina * iRazmak pixels, and likewise for
                                        // rows. Example: x = 20, block 16, gap 2, iRazmak 10,
                                        // iSirK 5: 2 + 200 + (20 / 16) * 20 = 222.
                                        grafika.DrawEllipse(new Pen(new SolidBrush(Color.FromArgb((int)buff[iBrojac3S + 2], (int)buff[iBrojac3S + 1], (int)buff[iBrojac3S])), iSirK), iSirK / 2 + iBrojac1S * iRazmak + ((iBrojac1S / isirinavertikalnogsegmenta) * irazdvajacsirina * iRazmak), iSirK / 2 + iBrojac2S * iRazmak + ((iBrojac2S / ivisinahorizontalnogsegmenta) * irazdvajacvisina * iRazmak), iSirK, iSirK);
                                    }
                                    else
                                    {
                                        grafika.DrawEllipse(olovkaCrnaBoja, iSirK / 2 + iBrojac1S * iRazmak + ((iBrojac1S / isirinavertikalnogsegmenta) * irazdvajacsirina * iRazmak), iSirK / 2 + iBrojac2S * iRazmak + ((iBrojac2S / ivisinahorizontalnogsegmenta) * irazdvajacvisina * iRazmak), iSirK, iSirK);
                                    }
                                }
                                // Only columns are split into blocks; rows use the plain y *
                                // iRazmak position.
                                if (isirinavertikalnogsegmenta > 0 & ivisinahorizontalnogsegmenta == 0)
                                {
                                    if (buff[iBrojac3S + 2] > 0 | buff[iBrojac3S + 1] > 0 | buff[iBrojac3S] > 0)
                                    {
                                        grafika.DrawEllipse(new Pen(new SolidBrush(Color.FromArgb((int)buff[iBrojac3S + 2], (int)buff[iBrojac3S + 1], (int)buff[iBrojac3S])), iSirK), iSirK / 2 + iBrojac1S * iRazmak + ((iBrojac1S / isirinavertikalnogsegmenta) * irazdvajacsirina * iRazmak), iSirK / 2 + iBrojac2S * iRazmak, iSirK, iSirK);
                                    }
                                    else
                                    {
                                        grafika.DrawEllipse(olovkaCrnaBoja, iSirK / 2 + iBrojac1S * iRazmak + ((iBrojac1S / isirinavertikalnogsegmenta) * irazdvajacsirina * iRazmak), iSirK / 2 + iBrojac2S * iRazmak, iSirK, iSirK);
                                    }
                                }
                                // Only rows are split into blocks; columns use the plain x *
                                // iRazmak position.
                                if (isirinavertikalnogsegmenta == 0 & ivisinahorizontalnogsegmenta > 0)
                                {
                                    if (buff[iBrojac3S + 2] > 0 | buff[iBrojac3S + 1] > 0 | buff[iBrojac3S] > 0)
                                    {
                                        grafika.DrawEllipse(new Pen(new SolidBrush(Color.FromArgb((int)buff[iBrojac3S + 2], (int)buff[iBrojac3S + 1], (int)buff[iBrojac3S])), iSirK), iSirK / 2 + iBrojac1S * iRazmak, iSirK / 2 + iBrojac2S * iRazmak + ((iBrojac2S / ivisinahorizontalnogsegmenta) * irazdvajacvisina * iRazmak), iSirK, iSirK);
                                    }
                                    else
                                    {
                                        grafika.DrawEllipse(olovkaCrnaBoja, iSirK / 2 + iBrojac1S * iRazmak, iSirK / 2 + iBrojac2S * iRazmak + ((iBrojac2S / ivisinahorizontalnogsegmenta) * irazdvajacvisina * iRazmak), iSirK, iSirK);
                                    }
                                }
                            }
                            else
                            {
                                // Rectangle version of the three segment cases, with the same
                                // offsets as the ellipse code above.
                                if (isirinavertikalnogsegmenta > 0 & ivisinahorizontalnogsegmenta > 0)
                                {
                                    if (buff[iBrojac3S + 2] > 0 | buff[iBrojac3S + 1] > 0 | buff[iBrojac3S] > 0)
                                    {
                                        grafika.DrawRectangle(new Pen(new SolidBrush(Color.FromArgb((int)buff[iBrojac3S + 2], (int)buff[iBrojac3S + 1], (int)buff[iBrojac3S])), iSirK), iSirK / 2 + iBrojac1S * iRazmak + ((iBrojac1S / isirinavertikalnogsegmenta) * irazdvajacsirina * iRazmak), iSirK / 2 + iBrojac2S * iRazmak + ((iBrojac2S / ivisinahorizontalnogsegmenta) * irazdvajacvisina * iRazmak), iSirK, iSirK);
                                    }
                                    else
                                    {
                                        grafika.DrawRectangle(olovkaCrnaBoja, iSirK / 2 + iBrojac1S * iRazmak + ((iBrojac1S / isirinavertikalnogsegmenta) * irazdvajacsirina * iRazmak), iSirK / 2 + iBrojac2S * iRazmak + ((iBrojac2S / ivisinahorizontalnogsegmenta) * irazdvajacvisina * iRazmak), iSirK, iSirK);
                                    }
                                }
                                // Gaps between column blocks only.
                                if (isirinavertikalnogsegmenta > 0 & ivisinahorizontalnogsegmenta == 0)
                                {
                                    if (buff[iBrojac3S + 2] > 0 | buff[iBrojac3S + 1] > 0 | buff[iBrojac3S] > 0)
                                    {
                                        grafika.DrawRectangle(new Pen(new SolidBrush(Color.FromArgb((int)buff[iBrojac3S + 2], (int)buff[iBrojac3S + 1], (int)buff[iBrojac3S])), iSirK), iSirK / 2 + iBrojac1S * iRazmak + ((iBrojac1S / isirinavertikalnogsegmenta) * irazdvajacsirina * iRazmak), iSirK / 2 + iBrojac2S * iRazmak, iSirK, iSirK);
                                    }
                                    else
                                    {
                                        grafika.DrawRectangle(olovkaCrnaBoja, iSirK / 2 + iBrojac1S * iRazmak + ((iBrojac1S / isirinavertikalnogsegmenta) * irazdvajacsirina * iRazmak), iSirK / 2 + iBrojac2S * iRazmak, iSirK, iSirK);
                                    }
                                }
                                // Gaps between row blocks only.
                                if (isirinavertikalnogsegmenta == 0 & ivisinahorizontalnogsegmenta > 0)
                                {
                                    if (buff[iBrojac3S + 2] > 0 | buff[iBrojac3S + 1] > 0 | buff[iBrojac3S] > 0)
                                    {
                                        grafika.DrawRectangle(new Pen(new SolidBrush(Color.FromArgb((int)buff[iBrojac3S + 2], (int)buff[iBrojac3S + 1], (int)buff[iBrojac3S])), iSirK), iSirK / 2 + iBrojac1S * iRazmak, iSirK / 2 + iBrojac2S * iRazmak + ((iBrojac2S / ivisinahorizontalnogsegmenta) * irazdvajacvisina * iRazmak), iSirK, iSirK);
                                    }
                                    else
                                    {
                                        grafika.DrawRectangle(olovkaCrnaBoja, iSirK / 2 + iBrojac1S * iRazmak, iSirK / 2 + iBrojac2S * iRazmak + ((iBrojac2S / ivisinahorizontalnogsegmenta) * irazdvajacvisina * iRazmak), iSirK, iSirK);
                                    }
                                }
                            }

                        }
                    }
                }
                else
                {
                    // Cross shape combined with segmentation: the same region test as the plain
                    // cross, with segmented positions.
                    for (iBrojac1S = 0; iBrojac1S < iSirinaDispleja; iBrojac1S++)
                    {
                        for (iBrojac2S = 0; iBrojac2S < iVisinaDispleja; iBrojac2S++)
                        {
                            // Same region test as in the plain cross branch. Cells are counted
                            // before gaps, so the cross follows pixel indices, not screen space.
                            if (((iBrojac1S < iVisinaDispleja / 3) & (iBrojac2S >= iVisinaDispleja / 3 & iBrojac2S < 2 * iVisinaDispleja / 3)) |
                                    (iBrojac1S >= iVisinaDispleja / 3 & iBrojac1S < 2 * iVisinaDispleja / 3) |
                                (iBrojac1S >= 2 * iVisinaDispleja / 3 & iBrojac1S < iVisinaDispleja & iBrojac2S >= iVisinaDispleja / 3 & iBrojac2S < 2 * iVisinaDispleja / 3))
                            {

                                iBrojac3S = 54 + iPocetakS - (iBrojac2S * iRazlikaZaBuffS) + iBrojac1S * 3;

                                if (bKrug)
                                {
                                    // Gaps on both axes for cross cells drawn as circles.
                                    if (isirinavertikalnogsegmenta > 0 & ivisinahorizontalnogsegmenta > 0)
                                    {
                                        if (buff[iBrojac3S + 2] > 0 | buff[iBrojac3S + 1] > 0 | buff[iBrojac3S] > 0)
                                        {
                                            grafika.DrawEllipse(new Pen(new SolidBrush(Color.FromArgb((int)buff[iBrojac3S + 2], (int)buff[iBrojac3S + 1], (int)buff[iBrojac3S])), iSirK), iSirK / 2 + iBrojac1S * iRazmak + ((iBrojac1S / isirinavertikalnogsegmenta) * irazdvajacsirina * iRazmak), iSirK / 2 + iBrojac2S * iRazmak + ((iBrojac2S / ivisinahorizontalnogsegmenta) * irazdvajacvisina * iRazmak), iSirK, iSirK);
                                        }
                                        else
                                        {
                                            grafika.DrawEllipse(olovkaCrnaBoja, iSirK / 2 + iBrojac1S * iRazmak + ((iBrojac1S / isirinavertikalnogsegmenta) * irazdvajacsirina * iRazmak), iSirK / 2 + iBrojac2S * iRazmak + ((iBrojac2S / ivisinahorizontalnogsegmenta) * irazdvajacvisina * iRazmak), iSirK, iSirK);
                                        }
                                    }
                                    // Column gaps only.
                                    if (isirinavertikalnogsegmenta > 0 & ivisinahorizontalnogsegmenta == 0)
                                    {
                                        if (buff[iBrojac3S + 2] > 0 | buff[iBrojac3S + 1] > 0 | buff[iBrojac3S] > 0)
                                        {
                                            grafika.DrawEllipse(new Pen(new SolidBrush(Color.FromArgb((int)buff[iBrojac3S + 2], (int)buff[iBrojac3S + 1], (int)buff[iBrojac3S])), iSirK), iSirK / 2 + iBrojac1S * iRazmak + ((iBrojac1S / isirinavertikalnogsegmenta) * irazdvajacsirina * iRazmak), iSirK / 2 + iBrojac2S * iRazmak, iSirK, iSirK);
                                        }
                                        else
                                        {
                                            grafika.DrawEllipse(olovkaCrnaBoja, iSirK / 2 + iBrojac1S * iRazmak + ((iBrojac1S / isirinavertikalnogsegmenta) * irazdvajacsirina * iRazmak), iSirK / 2 + iBrojac2S * iRazmak, iSirK, iSirK);
                                        }
                                    }
                                    // Row gaps only.
                                    if (isirinavertikalnogsegmenta == 0 & ivisinahorizontalnogsegmenta > 0)
                                    {
                                        if (buff[iBrojac3S + 2] > 0 | buff[iBrojac3S + 1] > 0 | buff[iBrojac3S] > 0)
                                        {
                                            grafika.DrawEllipse(new Pen(new SolidBrush(Color.FromArgb((int)buff[iBrojac3S + 2], (int)buff[iBrojac3S + 1], (int)buff[iBrojac3S])), iSirK), iSirK / 2 + iBrojac1S * iRazmak, iSirK / 2 + iBrojac2S * iRazmak + ((iBrojac2S / ivisinahorizontalnogsegmenta) * irazdvajacvisina * iRazmak), iSirK, iSirK);
                                        }
                                        else
                                        {
                                            grafika.DrawEllipse(olovkaCrnaBoja, iSirK / 2 + iBrojac1S * iRazmak, iSirK / 2 + iBrojac2S * iRazmak + ((iBrojac2S / ivisinahorizontalnogsegmenta) * irazdvajacvisina * iRazmak), iSirK, iSirK);
                                        }
                                    }
                                }
                                else
                                {
                                    // Rectangle version for the cross shape, with the same three
                                    // gap cases.
                                    if (isirinavertikalnogsegmenta > 0 & ivisinahorizontalnogsegmenta > 0)
                                    {
                                        if (buff[iBrojac3S + 2] > 0 | buff[iBrojac3S + 1] > 0 | buff[iBrojac3S] > 0)
                                        {
                                            grafika.DrawRectangle(new Pen(new SolidBrush(Color.FromArgb((int)buff[iBrojac3S + 2], (int)buff[iBrojac3S + 1], (int)buff[iBrojac3S])), iSirK), iSirK / 2 + iBrojac1S * iRazmak + ((iBrojac1S / isirinavertikalnogsegmenta) * irazdvajacsirina * iRazmak), iSirK / 2 + iBrojac2S * iRazmak + ((iBrojac2S / ivisinahorizontalnogsegmenta) * irazdvajacvisina * iRazmak), iSirK, iSirK);
                                        }
                                        else
                                        {
                                            grafika.DrawRectangle(olovkaCrnaBoja, iSirK / 2 + iBrojac1S * iRazmak + ((iBrojac1S / isirinavertikalnogsegmenta) * irazdvajacsirina * iRazmak), iSirK / 2 + iBrojac2S * iRazmak + ((iBrojac2S / ivisinahorizontalnogsegmenta) * irazdvajacvisina * iRazmak), iSirK, iSirK);
                                        }
                                    }
                                    // Column gaps only.
                                    if (isirinavertikalnogsegmenta > 0 & ivisinahorizontalnogsegmenta == 0)
                                    {
                                        if (buff[iBrojac3S + 2] > 0 | buff[iBrojac3S + 1] > 0 | buff[iBrojac3S] > 0)
                                        {
                                            grafika.DrawRectangle(new Pen(new SolidBrush(Color.FromArgb((int)buff[iBrojac3S + 2], (int)buff[iBrojac3S + 1], (int)buff[iBrojac3S])), iSirK), iSirK / 2 + iBrojac1S * iRazmak + ((iBrojac1S / isirinavertikalnogsegmenta) * irazdvajacsirina * iRazmak), iSirK / 2 + iBrojac2S * iRazmak, iSirK, iSirK);
                                        }
                                        else
                                        {
                                            grafika.DrawRectangle(olovkaCrnaBoja, iSirK / 2 + iBrojac1S * iRazmak + ((iBrojac1S / isirinavertikalnogsegmenta) * irazdvajacsirina * iRazmak), iSirK / 2 + iBrojac2S * iRazmak, iSirK, iSirK);
                                        }
                                    }
                                    // Row gaps only.
                                    if (isirinavertikalnogsegmenta == 0 & ivisinahorizontalnogsegmenta > 0)
                                    {
                                        if (buff[iBrojac3S + 2] > 0 | buff[iBrojac3S + 1] > 0 | buff[iBrojac3S] > 0)
                                        {
                                            grafika.DrawRectangle(new Pen(new SolidBrush(Color.FromArgb((int)buff[iBrojac3S + 2], (int)buff[iBrojac3S + 1], (int)buff[iBrojac3S])), iSirK), iSirK / 2 + iBrojac1S * iRazmak, iSirK / 2 + iBrojac2S * iRazmak + ((iBrojac2S / ivisinahorizontalnogsegmenta) * irazdvajacvisina * iRazmak), iSirK, iSirK);
                                        }
                                        else
                                        {
                                            grafika.DrawRectangle(olovkaCrnaBoja, iSirK / 2 + iBrojac1S * iRazmak, iSirK / 2 + iBrojac2S * iRazmak + ((iBrojac2S / ivisinahorizontalnogsegmenta) * irazdvajacvisina * iRazmak), iSirK, iSirK);
                                        }
                                    }
                                }

                            }
                        }
                    }


                }
            }
        }
        #region SAVE THE EXPORTED FRAME AS A PICTURE 
        /// <summary>
        /// Asks for a file name, then redraws the grid into an off-screen bitmap and writes it in
        /// the format chosen by the file extension. The iRazmak &gt; 0 check skips a save that
        /// would need a zero-sized bitmap, which the Bitmap constructor rejects.
        /// </summary>
        private void btnSaveExportedFrame_Click(object sender, System.EventArgs e)
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.AddExtension = true;
            saveFileDialog1.CheckFileExists = false;
            saveFileDialog1.CheckPathExists = true;
            saveFileDialog1.DefaultExt = "bmp";
            saveFileDialog1.FileName = "Displayshot";
            // Filter index 1 selects BMP. With AddExtension, a name typed without an extension
            // gets the extension of the selected filter.
            saveFileDialog1.Filter = "Bitmap file (*.bmp)|*.bmp|JPEG file (*.jpg)|*.jpg";
            saveFileDialog1.FilterIndex = 1;
            if (Zadnjifolder.Length > 0)
            {
                saveFileDialog1.InitialDirectory = Zadnjifolder;
            }
            else
            {
                saveFileDialog1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            saveFileDialog1.OverwritePrompt = true;
            saveFileDialog1.ValidateNames = true;
            saveFileDialog1.Title = "Save Image As...";

            DialogResult myDialogResult;
            myDialogResult = saveFileDialog1.ShowDialog(this);
            // Cancelling the dialog leaves Zadnjifolder and the current drawing unchanged.
            if (myDialogResult == DialogResult.OK && iRazmak > 0)
            {
                Cursor c = this.Cursor;
                this.Cursor = Cursors.WaitCursor;
                // The folder is remembered before the image is written.
                Zadnjifolder = Path.GetDirectoryName(saveFileDialog1.FileName);
                // first draw the picture into a bitmap
                bPamtiuFajl = true;
                CrtajSliku();
                bPamtiuFajl = false;
                // then save it based on file name extension 
                switch (Path.GetExtension(saveFileDialog1.FileName).ToLowerInvariant())
                {
                    case ".bmp":
                        bitmap.Save(saveFileDialog1.FileName, System.Drawing.Imaging.ImageFormat.Bmp);
                        break;

                    case ".jpg":
                    case ".jpeg":
                        bitmap.Save(saveFileDialog1.FileName, System.Drawing.Imaging.ImageFormat.Jpeg);
                        break;
                }
                // Restores whatever cursor was shown before the wait cursor.
                this.Cursor = c;
            }
        }
        #endregion

        /// <summary>
        /// The slider's range is 0 to 100. Invalidate queues a repaint that also calls CrtajSliku;
        /// the direct call draws the new layout at once.
        /// </summary>
        private void SlajderRazmak_Scroll(object sender, System.EventArgs e)
        {
            iRazmak = SlajderRazmak.Value;
            panelPreview.Invalidate();
            CrtajSliku();
        }

        /// <summary>
        /// The range is 0 to 50. At 0 the pens have width 0 and each dot has a zero-sized box.
        /// </summary>
        private void SlajderSirinaKruga_Scroll(object sender, System.EventArgs e)
        {
            iSirK = SlajderSirinaKruga.Value;
            panelPreview.Invalidate();
            CrtajSliku();
        }

        /// <summary>
        /// Redraws through CrtajSliku, which gets its own Graphics from the panel rather than using
        /// e.Graphics.
        /// </summary>
        private void panelPreview_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            CrtajSliku();
        }

        /// <summary>
        /// Only invalidates; the resulting Paint event redraws with the new shape.
        /// </summary>
        private void cbCircle_CheckedChanged(object sender, System.EventArgs e)
        {
            bKrug = cbCircle.Checked;
            panelPreview.Invalidate();
        }
        /// <summary>
        /// panelPreview sits inside the auto-scrolling panel1, so when CrtajSliku enlarges
        /// panelPreview, scroll bars appear. The Circle box starts checked, matching bKrug's
        /// initial true.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IzvozFrejmaUSliku));
            this.panelPreview = new System.Windows.Forms.Panel();
            this.btnSaveExportedFrame = new System.Windows.Forms.Button();
            this.SlajderRazmak = new System.Windows.Forms.TrackBar();
            this.SlajderSirinaKruga = new System.Windows.Forms.TrackBar();
            this.lRaster = new System.Windows.Forms.Label();
            this.lRadius = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cbCircle = new System.Windows.Forms.CheckBox();
            this.SlajderSirinaSegmentacije = new System.Windows.Forms.TrackBar();
            this.lSegmentation = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.SlajderRazmak)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SlajderSirinaKruga)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SlajderSirinaSegmentacije)).BeginInit();
            this.SuspendLayout();
            // 
            // panelPreview
            // 
            this.panelPreview.BackColor = System.Drawing.Color.Gray;
            this.panelPreview.Location = new System.Drawing.Point(3, 3);
            this.panelPreview.Name = "panelPreview";
            this.panelPreview.Size = new System.Drawing.Size(763, 272);
            this.panelPreview.TabIndex = 6;
            this.panelPreview.Paint += new System.Windows.Forms.PaintEventHandler(this.panelPreview_Paint);
            // 
            // btnSaveExportedFrame
            // 
            this.btnSaveExportedFrame.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSaveExportedFrame.Location = new System.Drawing.Point(3, 385);
            this.btnSaveExportedFrame.Name = "btnSaveExportedFrame";
            this.btnSaveExportedFrame.Size = new System.Drawing.Size(154, 23);
            this.btnSaveExportedFrame.TabIndex = 7;
            this.btnSaveExportedFrame.Text = "Save Exported Frame";
            this.btnSaveExportedFrame.UseVisualStyleBackColor = true;
            this.btnSaveExportedFrame.Click += new System.EventHandler(this.btnSaveExportedFrame_Click);
            // 
            // SlajderRazmak
            // 
            this.SlajderRazmak.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.SlajderRazmak.Location = new System.Drawing.Point(163, 289);
            this.SlajderRazmak.Maximum = 100;
            this.SlajderRazmak.Name = "SlajderRazmak";
            this.SlajderRazmak.Size = new System.Drawing.Size(271, 45);
            this.SlajderRazmak.TabIndex = 13;
            this.SlajderRazmak.Scroll += new System.EventHandler(this.SlajderRazmak_Scroll);
            // 
            // SlajderSirinaKruga
            // 
            this.SlajderSirinaKruga.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.SlajderSirinaKruga.Location = new System.Drawing.Point(492, 289);
            this.SlajderSirinaKruga.Maximum = 50;
            this.SlajderSirinaKruga.Name = "SlajderSirinaKruga";
            this.SlajderSirinaKruga.Size = new System.Drawing.Size(271, 45);
            this.SlajderSirinaKruga.TabIndex = 14;
            this.SlajderSirinaKruga.Scroll += new System.EventHandler(this.SlajderSirinaKruga_Scroll);
            // 
            // lRaster
            // 
            this.lRaster.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lRaster.AutoSize = true;
            this.lRaster.Location = new System.Drawing.Point(118, 299);
            this.lRaster.Name = "lRaster";
            this.lRaster.Size = new System.Drawing.Size(41, 13);
            this.lRaster.TabIndex = 15;
            this.lRaster.Text = "Raster:";
            // 
            // lRadius
            // 
            this.lRadius.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lRadius.AutoSize = true;
            this.lRadius.Location = new System.Drawing.Point(453, 300);
            this.lRadius.Name = "lRadius";
            this.lRadius.Size = new System.Drawing.Size(40, 13);
            this.lRadius.TabIndex = 16;
            this.lRadius.Text = "Radius";
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.AutoScroll = true;
            this.panel1.Controls.Add(this.panelPreview);
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(771, 276);
            this.panel1.TabIndex = 17;
            // 
            // cbCircle
            // 
            this.cbCircle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbCircle.AutoSize = true;
            this.cbCircle.Checked = true;
            this.cbCircle.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbCircle.Location = new System.Drawing.Point(12, 300);
            this.cbCircle.Name = "cbCircle";
            this.cbCircle.Size = new System.Drawing.Size(52, 17);
            this.cbCircle.TabIndex = 18;
            this.cbCircle.Text = "Circle";
            this.cbCircle.UseVisualStyleBackColor = true;
            this.cbCircle.CheckedChanged += new System.EventHandler(this.cbCircle_CheckedChanged);
            // 
            // SlajderSirinaSegmentacije
            // 
            this.SlajderSirinaSegmentacije.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.SlajderSirinaSegmentacije.Location = new System.Drawing.Point(163, 340);
            this.SlajderSirinaSegmentacije.Maximum = 50;
            this.SlajderSirinaSegmentacije.Name = "SlajderSirinaSegmentacije";
            this.SlajderSirinaSegmentacije.Size = new System.Drawing.Size(271, 45);
            this.SlajderSirinaSegmentacije.TabIndex = 19;
            this.SlajderSirinaSegmentacije.Scroll += new System.EventHandler(this.SlajderSirinaSegmentacije_Scroll);
            // 
            // lSegmentation
            // 
            this.lSegmentation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lSegmentation.AutoSize = true;
            this.lSegmentation.Location = new System.Drawing.Point(84, 348);
            this.lSegmentation.Name = "lSegmentation";
            this.lSegmentation.Size = new System.Drawing.Size(75, 13);
            this.lSegmentation.TabIndex = 20;
            this.lSegmentation.Text = "Segmentation:";
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(699, 385);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 21;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // IzvozFrejmaUSliku
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(781, 413);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lSegmentation);
            this.Controls.Add(this.SlajderSirinaSegmentacije);
            this.Controls.Add(this.cbCircle);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lRadius);
            this.Controls.Add(this.lRaster);
            this.Controls.Add(this.SlajderSirinaKruga);
            this.Controls.Add(this.SlajderRazmak);
            this.Controls.Add(this.btnSaveExportedFrame);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "IzvozFrejmaUSliku";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Frame Exporting";
            ((System.ComponentModel.ISupportInitialize)(this.SlajderRazmak)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SlajderSirinaKruga)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SlajderSirinaSegmentacije)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// One slider sets both the column gap and the row gap to the same number of cells, from 0
        /// to 50.
        /// </summary>
        private void SlajderSirinaSegmentacije_Scroll(object sender, EventArgs e)
        {
            irazdvajacsirina = SlajderSirinaSegmentacije.Value;
            irazdvajacvisina = SlajderSirinaSegmentacije.Value;
            panelPreview.Invalidate();
            CrtajSliku();
        }
        #region Dispose   
        /// <summary>
        /// Disposes the designer container only when called from Dispose(), not from the finalizer,
        /// and then lets the Form base class release its resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Closes the form without saving; an export happens only through the save button.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
