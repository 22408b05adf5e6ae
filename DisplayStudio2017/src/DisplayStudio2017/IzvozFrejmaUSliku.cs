/*
 * Shows a preview of a display frame as a grid of round or square diodes and saves that grid as a
 * BMP or JPEG image. The caller fills the public fields first: the pixel buffer, the display size,
 * the row padding, and the segment and cross-shape options. CrtajSliku reads each pixel from the
 * buffer, sizes the preview panel and draws every diode either onto the panel or into a new
 * bitmap. The Paint handler and the sliders redraw the preview. The save button turns on
 * bPamtiuFajl for one draw, so that draw goes into the bitmap, which is then written to disk. The
 * window title and control texts come from INI files that are read through the Win32 profile API.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    public class IzvozFrejmaUSliku : Form
    {
        private Panel panelPreview;
        private Button btnSaveExportedFrame;
        private Label lRaster;
        private Label lRadius;
        public TrackBar SlajderRazmak;
        public TrackBar SlajderSirinaKruga;
        private Panel panel1;
        private CheckBox cbCircle;
        public TrackBar SlajderSirinaSegmentacije;
        private Button btnClose;
        public Label lSegmentation;

        /// <summary>
        /// Unicode entry point. The result is read back from the string passed as lpReturnString,
        /// so every caller first builds a space-filled string of the same length as nSize.
        /// </summary>
        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", CallingConvention = CallingConvention.StdCall, SetLastError = true, ExactSpelling = true, CharSet = CharSet.Unicode)]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, string lpReturnString, int nSize, string lpFilename);
        /// <summary>
        /// Set from the Language key in Settings.ini. It stays null when that key is missing, and
        /// the language file name then becomes "lng_.ini".
        /// </summary>
        private string sLanguage = null;

        /// <summary>
        /// The folder of the last saved image. It opens the next save dialog and stays empty until
        /// the first successful save.
        /// </summary>
        public string Zadnjifolder = "";
        /// <summary>
        /// Pixel data with three bytes per pixel in blue, green, red order. Rows are stored
        /// bottom-up and pixels start at byte 54. CrtajSliku indexes into it without bounds checks.
        /// </summary>
        public byte[] buff = null;
        public bool bSegmentacijaDispleja = false;
        public bool bOblikKrsta = false;
        public int iSirinaDispleja = 0;
        public int iVisinaDispleja = 0;
        /// <summary>
        /// Padding bytes added after each row of width*3 bytes. The row stride is iSirinaDispleja*3
        /// plus this value.
        /// </summary>
        public int iRazlikaStrideBuff = 0;
        bool bKrug = true;
        /// <summary>
        /// Pitch in pixels between diode cells, set by SlajderRazmak. Panel size is a multiple of
        /// it, so 0 gives a zero-sized preview.
        /// </summary>
        public int iRazmak = 10;
        /// <summary>
        /// Both the pen width and the width and height of each drawn diode shape.
        /// </summary>
        public int iSirK = 5;
        /// <summary>
        /// Holds the image from the last export draw and is replaced on every save.
        /// </summary>
        Bitmap bitmap = null;
        Graphics grafika = null;
        /// <summary>
        /// When true, CrtajSliku draws into a new bitmap with a grey background instead of onto the
        /// panel. It is set only around the draw done for a save.
        /// </summary>
        bool bPamtiuFajl = false;
        /// <summary>
        /// Red, green and blue in that order, unlike buff. Only PripremiOlovke reads it.
        /// </summary>
        public byte[] BojaPikselaBajtNiz = new byte[3];
        Pen olovkaBojaDiode = null;
        Pen olovkaCrnaBoja = null;
        /// <summary>
        /// Created only in PripremiOlovke. An export draw fills with it, so that method must run
        /// before any save.
        /// </summary>
        SolidBrush cetkaSivaPozadina = null;
        /// <summary>
        /// Pixels per segment across (vertical) and down (horizontal). After every this many pixels
        /// a gap is inserted. 0 means no gap on that axis.
        /// </summary>
        public int isirinavertikalnogsegmenta = 0;
        public int ivisinahorizontalnogsegmenta = 0;
        /// <summary>
        /// Gap width in cells, set together with irazdvajacvisina by SlajderSirinaSegmentacije.
        /// </summary>
        public int irazdvajacsirina = 2;
        public int irazdvajacvisina = 2;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// InitializeComponent must run first. Prevedi walks the controls it creates and sets Text,
        /// which the designer code would otherwise overwrite.
        /// </summary>
        public IzvozFrejmaUSliku()
        {
            InitializeComponent();
            Prevedi();
        }
        /// <summary>
        /// Reads the Settings section of Settings.ini to choose between identifier texts and a
        /// translation, then takes the window title from the Strings section of
        /// lng_&lt;language&gt;.ini.
        /// </summary>
        private void Prevedi()
        {
            string lang = "???";
            string iniFile = Utils.DATA_FOLDER;
            string sFile = iniFile + "\\Settings.ini";

            List<string> categories = GetCategories(sFile);

            List<string> keyList = GetKeys(sFile, "Settings");
            // Keys are handled in file order. Language has to come before Identifiers, or
            // Prevod.Prevedi gets a null language.
            foreach (string key in keyList)
            {
                if (key == "Language")
                {
                    sLanguage = GetIniFileString(sFile, "Settings", key, lang);
                }
                if (key == "Identifiers")
                {                    
                    // "1" selects Identifikatori. Any other value translates the controls into
                    // sLanguage.
                    if (GetIniFileString(sFile, "Settings", key, lang) == "1")
                    {
                        Prevod prevod = new Prevod();
                        prevod.Identifikatori(Controls);
                    }
                    else
                    {
                        Prevod prevod = new Prevod();
                        prevod.Prevedi(sLanguage, Controls);
                    }
                }
            }

            // sLanguage is concatenated as it stands, so the file name depends on the earlier key
            // loop having set it.
            sFile = iniFile + "\\lng_" + sLanguage + ".ini";
            categories = GetCategories(sFile);

            keyList = GetKeys(sFile, "Strings");
            foreach (string key in keyList)
            {
                // Only sFrameExporting is used from the Strings section, and it replaces the
                // designer title "Frame Exporting".
                if (key == "sFrameExporting") { this.Text = GetIniFileString(sFile, "Strings", key, lang); }
            }
        }
        /// <summary>
        /// Passing a null section returns all section names, each ending in '\0', with an extra
        /// '\0' after the last one. The rest of the 65536-character buffer is still spaces.
        /// </summary>
        private static List<string> GetCategories(string iniFile)
        {
            string s = new string(' ', 65536);
            GetPrivateProfileString(null, null, null, s, 65536, iniFile);
            List<string> list = new List<string>(s.Split('\0'));
            // For "A\0B\0\0" followed by spaces, Split gives "A", "B", "" and the trailing spaces.
            // Removing the last two leaves "A" and "B".
            list.RemoveRange(list.Count - 2, 2);

            return list;
        }
        /// <summary>
        /// Same scheme as GetCategories, with a null key listing every key of the section and a
        /// buffer half as large.
        /// </summary>
        private static List<string> GetKeys(string iniFile, string category)
        {
            String s = new string(' ', 32768);
            GetPrivateProfileString(category, null, null, s, 32768, iniFile);
            List<string> list = new List<string>(s.Split('\0'));
            list.RemoveRange(list.Count - 2, 2);

            return list;
        }
        /// <summary>
        /// Values longer than the 1024-character buffer are cut short. Text after the first '\0' is
        /// the unused part of the buffer and is dropped.
        /// </summary>
        private static string GetIniFileString(string iniFile, string category, string key, string defaultValue)
        {
            String sRet = new string(' ', 1024);
            GetPrivateProfileString(category, key, defaultValue, sRet, 1024, iniFile);
            return sRet.Split('\0')[0];
        }
        /// <summary>
        /// Builds the diode-colour pen, a black pen with the current iSirK width and the grey
        /// background brush. The background brush is required by CrtajSliku when bPamtiuFajl is
        /// set.
        /// </summary>
        public void PripremiOlovke()
        {
            olovkaBojaDiode = new Pen(new SolidBrush(Color.FromArgb(BojaPikselaBajtNiz[0], BojaPikselaBajtNiz[1], BojaPikselaBajtNiz[2])), iSirK);
            olovkaCrnaBoja = new Pen(new SolidBrush(Color.FromArgb(0, 0, 0)), iSirK);
            cetkaSivaPozadina = new SolidBrush(Color.FromArgb(127, 127, 127));
        }
        /// <summary>
        /// Sizes panelPreview to fit the grid, picks the drawing target and draws one diode per
        /// pixel. There are four branches: plain or segmented, and full rectangle or cross shape.
        /// Each branch draws a circle or a square, depending on bKrug.
        /// </summary>
        private void CrtajSliku()
        {
            // Without segmentation the panel is exactly iRazmak cells per pixel on each axis.
            if (!bSegmentacijaDispleja)
            {
                this.panelPreview.Width = iRazmak * iSirinaDispleja;
                this.panelPreview.Height = iRazmak * iVisinaDispleja;
            }
            else
            {
                // Each full segment adds irazdvajacsirina extra cells. For example, width 32,
                // segment 8, gap 2 and iRazmak 10 give 10*(32+2*4) = 400 pixels. If both segment
                // sizes are 0, none of the three cases applies and the panel keeps its previous
                // size.
                if (isirinavertikalnogsegmenta > 0 & ivisinahorizontalnogsegmenta > 0)
                {
                    this.panelPreview.Width = iRazmak * (iSirinaDispleja + irazdvajacsirina * (iSirinaDispleja / isirinavertikalnogsegmenta));
                    this.panelPreview.Height = iRazmak * (iVisinaDispleja + irazdvajacvisina * (iVisinaDispleja / ivisinahorizontalnogsegmenta));
                }
                if (isirinavertikalnogsegmenta > 0 & ivisinahorizontalnogsegmenta == 0)
                {
                    this.panelPreview.Width = iRazmak * (iSirinaDispleja + irazdvajacsirina * (iSirinaDispleja / isirinavertikalnogsegmenta));
                    this.panelPreview.Height = iRazmak * (iVisinaDispleja);
                }
                if (isirinavertikalnogsegmenta == 0 & ivisinahorizontalnogsegmenta > 0)
                {
                    this.panelPreview.Width = iRazmak * (iSirinaDispleja);
                    this.panelPreview.Height = iRazmak * (iVisinaDispleja + irazdvajacvisina * (iVisinaDispleja / ivisinahorizontalnogsegmenta));
                }
            }
            // The bitmap takes the panel size that was just computed, so the saved image has the
            // same layout as the preview.
            if (this.bPamtiuFajl)
            {
                bitmap = new Bitmap(panelPreview.Width, panelPreview.Height);
                grafika = Graphics.FromImage(bitmap);
                grafika.FillRectangle(cetkaSivaPozadina, 0, 0, panelPreview.Width, panelPreview.Height);
            }
            else
            {
                // Draws straight onto the panel surface. Nothing is kept, so the next Paint
                // redraws from the buffer.
                grafika = panelPreview.CreateGraphics();
            }
            //Pripremi olovke
            Pen aolovkaBojaDiode = new Pen(new SolidBrush(Color.FromArgb(BojaPikselaBajtNiz[0], BojaPikselaBajtNiz[1], BojaPikselaBajtNiz[2])), this.iSirK);
            // Rebuilt on every call so its width follows the current iSirK. The field pens keep
            // the width they had when PripremiOlovke ran.
            Pen aolovkaCrnaBoja = new Pen(new SolidBrush(Color.FromArgb(0, 0, 0)), this.iSirK);

            //********************************************** ZA NESEGMENTIRANI DISPLAY ***************************************************
            if (!bSegmentacijaDispleja)
            {
                int i = 0, j = 0, indeks = 0, k = 0, iBuffIndeks = 0;
                // Byte offset of the last stored row, which is the top row on screen. For width 4,
                // height 2 and padding 0 the stride is 12 and this is 12, so pixel i=1, j=0 lands
                // at 12+3=15 and pixel i=1, j=1 at 3.
                int pminus1oddolje = (iVisinaDispleja - 1) * (iSirinaDispleja * 3 + iRazlikaStrideBuff);//P oznacava p-ti stupac(sirina), a iznimka je pminus1oddolje ili (p-1) red od dolje
                int poddolje = iSirinaDispleja * 3 + iRazlikaStrideBuff;
                
                if (!bOblikKrsta)
                {
                    for (i = 0; i < iSirinaDispleja; i++)
                    {
                        for (j = 0; j < iVisinaDispleja; j++)
                        {
                            iBuffIndeks = pminus1oddolje - j * poddolje + i * 3;
                            // Pixel data starts 54 bytes into buff, so for width 4, height 2 and
                            // padding 0, pixel i=1, j=0 is read at byte 69.
                            indeks = 54 + iBuffIndeks;

                            // bKrug follows the Circle checkbox, which is checked by default.
                            if (bKrug)
                            {
                                // A pixel counts as lit if any channel is non-zero. It is then
                                // drawn in its own colour, created from red, green and blue bytes,
                                // and otherwise outlined with the black pen.
                                if (buff[indeks + 2] > 0 || buff[indeks + 1] > 0 || buff[indeks] > 0)
                                {
                                    // The shape is shifted by iSirK/2 because a pen stroke is
                                    // centred on the outline. This puts the stroke's outer edge
                                    // near the cell's top-left corner. With iSirK 5 the shift is
                                    // 2.
                                    grafika.DrawEllipse(new Pen(new SolidBrush(Color.FromArgb(buff[indeks + 2], buff[indeks + 1], buff[indeks])), this.iSirK), i * this.iRazmak + this.iSirK / 2, j * this.iRazmak + this.iSirK / 2, this.iSirK, this.iSirK);
                                }
                                else
                                {
                                    grafika.DrawEllipse(aolovkaCrnaBoja, i * this.iRazmak + this.iSirK / 2, j * this.iRazmak + this.iSirK / 2, this.iSirK, this.iSirK);
                                }
                            }
                            else
                            {
                                if (buff[indeks + 2] > 0 || buff[indeks + 1] > 0 || buff[indeks] > 0)
                                {
                                    grafika.DrawRectangle(new Pen(new SolidBrush(Color.FromArgb(buff[indeks + 2], buff[indeks + 1], buff[indeks])), this.iSirK), i * this.iRazmak + this.iSirK / 2, j * this.iRazmak + this.iSirK / 2, this.iSirK, this.iSirK);
                                }
                                else
                                {
                                    grafika.DrawRectangle(aolovkaCrnaBoja, i * this.iRazmak + this.iSirK / 2, j * this.iRazmak + this.iSirK / 2, this.iSirK, this.iSirK);
                                }
                            }
                        }
                    }
                }
                else
                {
                    for (i = 0; i < iSirinaDispleja; i++)
                    {
                        for (j = 0; j < iVisinaDispleja; j++)
                        {
                            // Keeps a plus shape whose thirds are all measured against the height.
                            // With height 9, columns 0-2 and 6-8 draw only rows 3-5, and columns
                            // 3-5 draw every row. Columns at 9 or beyond are never drawn.
                            if ((i < iVisinaDispleja / 3 & (j >= iVisinaDispleja / 3 & j < iVisinaDispleja * 2 / 3))
                            | (i >= iVisinaDispleja / 3 & i < iVisinaDispleja * 2 / 3)
                            | (i >= iVisinaDispleja * 2 / 3 & i < iVisinaDispleja & (j >= iVisinaDispleja / 3 & j < iVisinaDispleja * 2 / 3)))
                            {
                                iBuffIndeks = pminus1oddolje - j * poddolje + i * 3;
                                indeks = 54 + iBuffIndeks;
                                if (bKrug)
                                {
                                    if (buff[indeks + 2] > 0 || buff[indeks + 1] > 0 || buff[indeks] > 0)
                                    {
                                        grafika.DrawEllipse(new Pen(new SolidBrush(Color.FromArgb(buff[indeks + 2], buff[indeks + 1], buff[indeks])), this.iSirK), i * this.iRazmak + this.iSirK / 2, j * this.iRazmak + this.iSirK / 2, this.iSirK, this.iSirK);
                                    }
                                    else
                                    {
                                        grafika.DrawEllipse(aolovkaCrnaBoja, i * this.iRazmak + this.iSirK / 2, j * this.iRazmak + this.iSirK / 2, this.iSirK, this.iSirK);
                                    }
                                }
                                else
                                {
                                    if (buff[indeks + 2] > 0 || buff[indeks + 1] > 0 || buff[indeks] > 0)
                                    {
                                        grafika.DrawRectangle(new Pen(new SolidBrush(Color.FromArgb(buff[indeks + 2], buff[indeks + 1], buff[indeks])), this.iSirK), i * this.iRazmak + this.iSirK / 2, j * this.iRazmak + this.iSirK / 2, this.iSirK, this.iSirK);
                                    }
                                    else
                                    {
                                        grafika.DrawRectangle(aolovkaCrnaBoja, i * this.iRazmak + this.iSirK / 2, j * this.iRazmak + this.iSirK / 2, this.iSirK, this.iSirK);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            //********************************************** ZA SEGMENTIRANI DISPLAY ***************************************************
            else
            {
                // Same bottom-up addressing as the plain display. Only the drawing positions gain
                // gap offsets.
                int i = 0, j = 0, indeks = 0, k = 0, iBuffIndeks = 0;
				int pminus1oddolje = (iVisinaDispleja - 1) * (iSirinaDispleja * 3 + iRazlikaStrideBuff); //P oznacava p-ti stupac(sirina), a iznimka je pminus1oddolje ili (p-1) red od dolje
				int poddolje = iSirinaDispleja * 3 + iRazlikaStrideBuff;
                
                if (!bOblikKrsta)
                {
                    for (i = 0; i < iSirinaDispleja; i++)
                    {
                        for (j = 0; j < iVisinaDispleja; j++)
                        {
                            iBuffIndeks = pminus1oddolje - j * poddolje + i * 3;
                            indeks = 54 + iBuffIndeks;
                            if (bKrug)
                            {
                                // The integer division i / isirinavertikalnogsegmenta counts whole
                                // segments already passed. With iSirK 5, iRazmak 10, segment 8 and
                                // gap 2, column 8 is drawn at x = 2 + 80 + 1*2*10 = 102.
                                if (isirinavertikalnogsegmenta > 0 & ivisinahorizontalnogsegmenta > 0)
                                {
                                    if (buff[indeks + 2] > 0 || buff[indeks + 1] > 0 || buff[indeks] > 0)
                                    {
                                        grafika.DrawEllipse(new Pen(new SolidBrush(Color.FromArgb(buff[indeks + 2], buff[indeks + 1], buff[indeks])), this.iSirK), this.iSirK / 2 + i * this.iRazmak + i / isirinavertikalnogsegmenta * irazdvajacsirina * this.iRazmak, this.iSirK / 2 + j * this.iRazmak + j / ivisinahorizontalnogsegmenta * irazdvajacvisina * this.iRazmak, this.iSirK, this.iSirK);
                                    }
                                    else
                                    {
                                        grafika.DrawEllipse(aolovkaCrnaBoja, this.iSirK / 2 + i * this.iRazmak + i / isirinavertikalnogsegmenta * irazdvajacsirina * this.iRazmak, this.iSirK / 2 + j * this.iRazmak + j / ivisinahorizontalnogsegmenta * irazdvajacvisina * this.iRazmak, this.iSirK, this.iSirK);
                                    }
                                }
                                // Gaps are added only between columns. Rows use the plain iRazmak
                                // pitch.
                                if (isirinavertikalnogsegmenta > 0 & ivisinahorizontalnogsegmenta == 0)
                                {
                                    if (buff[indeks + 2] > 0 || buff[indeks + 1] > 0 || buff[indeks] > 0)
                                    {
                                        grafika.DrawEllipse(new Pen(new SolidBrush(Color.FromArgb(buff[indeks + 2], buff[indeks + 1], buff[indeks])), this.iSirK), this.iSirK / 2 + i * this.iRazmak + i / isirinavertikalnogsegmenta * irazdvajacsirina * this.iRazmak, this.iSirK / 2 + j * this.iRazmak, this.iSirK, this.iSirK);
                                    }
                                    else
                                    {
                                        grafika.DrawEllipse(aolovkaCrnaBoja, this.iSirK / 2 + i * this.iRazmak + i / isirinavertikalnogsegmenta * irazdvajacsirina * this.iRazmak, this.iSirK / 2 + j * this.iRazmak, this.iSirK, this.iSirK);
                                    }
                                }
                                // Gaps are added only between rows. Columns use the plain iRazmak
                                // pitch.
                                if (isirinavertikalnogsegmenta == 0 & ivisinahorizontalnogsegmenta > 0)
                                {
                                    if (buff[indeks + 2] > 0 || buff[indeks + 1] > 0 || buff[indeks] > 0)
                                    {
                                        grafika.DrawEllipse(new Pen(new SolidBrush(Color.FromArgb(buff[indeks + 2], buff[indeks + 1], buff[indeks])), this.iSirK), this.iSirK / 2 + i * this.iRazmak, this.iSirK / 2 + j * this.iRazmak + j / ivisinahorizontalnogsegmenta * irazdvajacvisina * this.iRazmak, this.iSirK, this.iSirK);
                                    }
                                    else
                                    {
                                        grafika.DrawEllipse(aolovkaCrnaBoja, this.iSirK / 2 + i * this.iRazmak, this.iSirK / 2 + j * this.iRazmak + j / ivisinahorizontalnogsegmenta * irazdvajacvisina * this.iRazmak, this.iSirK, this.iSirK);
                                    }
                                }
                            }
                            else
                            {
                                //#############################################CRTANJE PRAVOKUTNIH DIODA
                                if (isirinavertikalnogsegmenta > 0 & ivisinahorizontalnogsegmenta > 0)//Segmentacija dijela displeja
                                {
                                    if (buff[indeks + 2] > 0 || buff[indeks + 1] > 0 || buff[indeks] > 0)//Ako nije crna dioda crtaj 
                                    {
                                        grafika.DrawRectangle(new Pen(new SolidBrush(Color.FromArgb(buff[indeks + 2], buff[indeks + 1], buff[indeks])), this.iSirK), this.iSirK / 2 + i * this.iRazmak + i / isirinavertikalnogsegmenta * irazdvajacsirina * this.iRazmak, this.iSirK / 2 + j * this.iRazmak + j / ivisinahorizontalnogsegmenta * irazdvajacvisina * this.iRazmak, this.iSirK, this.iSirK);
                                    }
                                    else//Inače nacrtaj crnom
                                    {
                                        grafika.DrawRectangle(aolovkaCrnaBoja, this.iSirK / 2 + i * this.iRazmak + i / isirinavertikalnogsegmenta * irazdvajacsirina * this.iRazmak, this.iSirK / 2 + j * this.iRazmak + j / ivisinahorizontalnogsegmenta * irazdvajacvisina * this.iRazmak, this.iSirK, this.iSirK);
                                    }
                                }
                                if (isirinavertikalnogsegmenta > 0 & ivisinahorizontalnogsegmenta == 0)
                                {
                                    if (buff[indeks + 2] > 0 || buff[indeks + 1] > 0 || buff[indeks] > 0)//Ako nije crna dioda crtaj 
                                    {
                                        grafika.DrawRectangle(new Pen(new SolidBrush(Color.FromArgb(buff[indeks + 2], buff[indeks + 1], buff[indeks])), this.iSirK), this.iSirK / 2 + i * this.iRazmak + i / isirinavertikalnogsegmenta * irazdvajacsirina * this.iRazmak, this.iSirK / 2 + j * this.iRazmak, this.iSirK, this.iSirK);
                                    }
                                    else//Inače nacrtaj crnom
                                    {
                                        grafika.DrawRectangle(aolovkaCrnaBoja, this.iSirK / 2 + i * this.iRazmak + i / isirinavertikalnogsegmenta * irazdvajacsirina * this.iRazmak, this.iSirK / 2 + j * this.iRazmak, this.iSirK, this.iSirK);
                                    }
                                }
                                if (isirinavertikalnogsegmenta == 0 & ivisinahorizontalnogsegmenta > 0)
                                {
                                    if (buff[indeks + 2] > 0 || buff[indeks + 1] > 0 || buff[indeks] > 0)//Ako nije crna dioda crtaj 
                                    {
                                        grafika.DrawRectangle(new Pen(new SolidBrush(Color.FromArgb(buff[indeks + 2], buff[indeks + 1], buff[indeks])), this.iSirK), this.iSirK / 2 + i * this.iRazmak, this.iSirK / 2 + j * this.iRazmak + j / ivisinahorizontalnogsegmenta * irazdvajacvisina * this.iRazmak, this.iSirK, this.iSirK);
                                    }
                                    else//Inače nacrtaj crnom
                                    {
                                        grafika.DrawRectangle(aolovkaCrnaBoja, this.iSirK / 2 + i * this.iRazmak, this.iSirK / 2 + j * this.iRazmak + j / ivisinahorizontalnogsegmenta * irazdvajacvisina * this.iRazmak, this.iSirK, this.iSirK);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    for (i = 0; i < iSirinaDispleja; i++)
                    {
                        for (j = 0; j < iVisinaDispleja; j++)
                        {
                            // Same cross test as the plain display, combined with the segmented
                            // positions.
                            if ((i < iVisinaDispleja / 3 & (j >= iVisinaDispleja / 3 & j < iVisinaDispleja * 2 / 3))
                            | (i >= iVisinaDispleja / 3 & i < iVisinaDispleja * 2 / 3)
                            | (i >= iVisinaDispleja * 2 / 3 & i < iVisinaDispleja & (j >= iVisinaDispleja / 3 & j < iVisinaDispleja * 2 / 3)))
                            {
                                iBuffIndeks = pminus1oddolje - j * poddolje + i * 3;
                                indeks = 54 + iBuffIndeks;
                                if (bKrug)
                                {
                                    if (isirinavertikalnogsegmenta > 0 & ivisinahorizontalnogsegmenta > 0)
                                    {
                                        if (buff[indeks + 2] > 0 || buff[indeks + 1] > 0 || buff[indeks] > 0)
                                        {
                                            grafika.DrawEllipse(new Pen(new SolidBrush(Color.FromArgb(buff[indeks + 2], buff[indeks + 1], buff[indeks])), this.iSirK), this.iSirK / 2 + i * this.iRazmak + i / isirinavertikalnogsegmenta * irazdvajacsirina * this.iRazmak, this.iSirK / 2 + j * this.iRazmak + j / ivisinahorizontalnogsegmenta * irazdvajacvisina * this.iRazmak, this.iSirK, this.iSirK);
                                        }
                                        else
                                        {
                                            grafika.DrawEllipse(aolovkaCrnaBoja, this.iSirK / 2 + i * this.iRazmak + i / isirinavertikalnogsegmenta * irazdvajacsirina * this.iRazmak, this.iSirK / 2 + j * this.iRazmak + j / ivisinahorizontalnogsegmenta * irazdvajacvisina * this.iRazmak, this.iSirK, this.iSirK);
                                        }
                                    }
                                    if (isirinavertikalnogsegmenta > 0 & ivisinahorizontalnogsegmenta == 0)
                                    {
                                        if (buff[indeks + 2] > 0 || buff[indeks + 1] > 0 || buff[indeks] > 0)
                                        {
                                            grafika.DrawEllipse(new Pen(new SolidBrush(Color.FromArgb(buff[indeks + 2], buff[indeks + 1], buff[indeks])), this.iSirK), this.iSirK / 2 + i * this.iRazmak + i / isirinavertikalnogsegmenta * irazdvajacsirina * this.iRazmak, this.iSirK / 2 + j * this.iRazmak, this.iSirK, this.iSirK);
                                        }
                                        else
                                        {
                                            grafika.DrawEllipse(aolovkaCrnaBoja, this.iSirK / 2 + i * this.iRazmak + i / isirinavertikalnogsegmenta * irazdvajacsirina * this.iRazmak, this.iSirK / 2 + j * this.iRazmak, this.iSirK, this.iSirK);
                                        }
                                    }
                                    if (isirinavertikalnogsegmenta == 0 & ivisinahorizontalnogsegmenta > 0)
                                    {
                                        if (buff[indeks + 2] > 0 || buff[indeks + 1] > 0 || buff[indeks] > 0)
                                        {
                                            grafika.DrawEllipse(new Pen(new SolidBrush(Color.FromArgb(buff[indeks + 2], buff[indeks + 1], buff[indeks])), this.iSirK), this.iSirK / 2 + i * this.iRazmak, this.iSirK / 2 + j * this.iRazmak + j / ivisinahorizontalnogsegmenta * irazdvajacvisina * this.iRazmak, this.iSirK, this.iSirK);
                                        }
                                        else
                                        {
                                            grafika.DrawEllipse(aolovkaCrnaBoja, this.iSirK / 2 + i * this.iRazmak, this.iSirK / 2 + j * this.iRazmak + j / ivisinahorizontalnogsegmenta * irazdvajacvisina * this.iRazmak, this.iSirK, this.iSirK);
                                        }
                                    }
                                }
                                else
                                {
                                    if (isirinavertikalnogsegmenta > 0 & ivisinahorizontalnogsegmenta > 0)
                                    {
                                        if (buff[indeks + 2] > 0 || buff[indeks + 1] > 0 || buff[indeks] > 0)
                                        {
                                            grafika.DrawRectangle(new Pen(new SolidBrush(Color.FromArgb(buff[indeks + 2], buff[indeks + 1], buff[indeks])), this.iSirK), this.iSirK / 2 + i * this.iRazmak + i / isirinavertikalnogsegmenta * irazdvajacsirina * this.iRazmak, this.iSirK / 2 + j * this.iRazmak + j / ivisinahorizontalnogsegmenta * irazdvajacvisina * this.iRazmak, this.iSirK, this.iSirK);
                                        }
                                        else
                                        {
                                            grafika.DrawRectangle(aolovkaCrnaBoja, this.iSirK / 2 + i * this.iRazmak + i / isirinavertikalnogsegmenta * irazdvajacsirina * this.iRazmak, this.iSirK / 2 + j * this.iRazmak + j / ivisinahorizontalnogsegmenta * irazdvajacvisina * this.iRazmak, this.iSirK, this.iSirK);
                                        }
                                    }
                                    if (isirinavertikalnogsegmenta > 0 & ivisinahorizontalnogsegmenta == 0)
                                    {
                                        if (buff[indeks + 2] > 0 || buff[indeks + 1] > 0 || buff[indeks] > 0)
                                        {
                                            grafika.DrawRectangle(new Pen(new SolidBrush(Color.FromArgb(buff[indeks + 2], buff[indeks + 1], buff[indeks])), this.iSirK), this.iSirK / 2 + i * this.iRazmak + i / isirinavertikalnogsegmenta * irazdvajacsirina * this.iRazmak, this.iSirK / 2 + j * this.iRazmak, this.iSirK, this.iSirK);
                                        }
                                        else
                                        {
                                            grafika.DrawRectangle(aolovkaCrnaBoja, this.iSirK / 2 + i * this.iRazmak + i / isirinavertikalnogsegmenta * irazdvajacsirina * this.iRazmak, this.iSirK / 2 + j * this.iRazmak, this.iSirK, this.iSirK);
                                        }
                                    }
                                    if (isirinavertikalnogsegmenta == 0 & ivisinahorizontalnogsegmenta > 0)
                                    {
                                        if (buff[indeks + 2] > 0 || buff[indeks + 1] > 0 || buff[indeks] > 0)
                                        {
                                            grafika.DrawRectangle(new Pen(new SolidBrush(Color.FromArgb(buff[indeks + 2], buff[indeks + 1], buff[indeks])), this.iSirK), this.iSirK / 2 + i * this.iRazmak, this.iSirK / 2 + j * this.iRazmak + j / ivisinahorizontalnogsegmenta * irazdvajacvisina * this.iRazmak, this.iSirK, this.iSirK);
                                        }
                                        else
                                        {
                                            grafika.DrawRectangle(aolovkaCrnaBoja, this.iSirK / 2 + i * this.iRazmak, this.iSirK / 2 + j * this.iRazmak + j / ivisinahorizontalnogsegmenta * irazdvajacvisina * this.iRazmak, this.iSirK, this.iSirK);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Asks for a file name, draws the grid into a bitmap and writes it in the format that
        /// matches the extension.
        /// </summary>
        private void btnSaveExportedFrame_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();

            saveFileDialog1.AddExtension = true;
            saveFileDialog1.CheckFileExists = false;
            saveFileDialog1.CheckPathExists = true;
            saveFileDialog1.DefaultExt = "bmp";
            saveFileDialog1.FileName = "Displayshot";
            saveFileDialog1.Filter = "Bitmap file (*.bmp)|*.bmp|JPEG file (*.jpg)|*.jpg";
            saveFileDialog1.FilterIndex = 1;
            // Falls back to the user's Personal folder until a first save has set Zadnjifolder.
            if (Zadnjifolder.Length > 0) { saveFileDialog1.InitialDirectory = Zadnjifolder; }
            else { saveFileDialog1.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal); }

            saveFileDialog1.OverwritePrompt = true;
            saveFileDialog1.ValidateNames = true;
            saveFileDialog1.Title = "Save Image As...";

            DialogResult result = saveFileDialog1.ShowDialog(this);

            // A zero pitch would make the bitmap zero-sized, and Bitmap rejects that with an
            // ArgumentException, so the export is skipped.
            if (result == DialogResult.OK && this.iRazmak > 0)
            {
                Cursor oldCursor = this.Cursor;
                this.Cursor = Cursors.WaitCursor;

                Zadnjifolder = System.IO.Path.GetDirectoryName(saveFileDialog1.FileName);
                // The flag is switched on only for this one draw. The Paint handler then draws
                // onto the panel again.
                this.bPamtiuFajl = true;
                this.CrtajSliku();
                this.bPamtiuFajl = false;
                // The match ignores case. Only ".bmp" and ".jpg" or ".jpeg" are written, and
                // any other extension produces no file.
                switch (System.IO.Path.GetExtension(saveFileDialog1.FileName).ToLowerInvariant())
                {
                    case ".bmp":
                        bitmap.Save(saveFileDialog1.FileName, ImageFormat.Bmp);
                        break;
                    case ".jpg":
                    case ".jpeg":
                        bitmap.Save(saveFileDialog1.FileName, ImageFormat.Jpeg);
                        break;
                }
                this.Cursor = oldCursor;
            }
        }
        /// <summary>
        /// Redraws at once as well as invalidating, so the panel's size and content follow the
        /// slider while it is dragged.
        /// </summary>
        private void SlajderRazmak_Scroll(object sender, EventArgs e)
        {
            this.iRazmak = this.SlajderRazmak.Value;
            this.panelPreview.Invalidate();
            this.CrtajSliku();
        }
        private void SlajderSirinaKruga_Scroll(object sender, EventArgs e)
        {
            this.iSirK = this.SlajderSirinaKruga.Value;
            this.panelPreview.Invalidate();
            this.CrtajSliku();
        }
        /// <summary>
        /// Every repaint draws the whole grid again from buff, because the panel keeps no image of
        /// its own.
        /// </summary>
        private void panelPreview_Paint(object sender, PaintEventArgs e)
        {
            this.CrtajSliku();
        }
        /// <summary>
        /// Only invalidates. The redraw with the new shape happens in the Paint handler.
        /// </summary>
        private void cbCircle_CheckedChanged(object sender, EventArgs e)
        {
            bKrug = cbCircle.Checked;
            panelPreview.Invalidate();
        }
        /// <summary>
        /// One slider drives both gaps, so gaps across and down are always equal.
        /// </summary>
        private void SlajderSirinaSegmentacije_Scroll(object sender, EventArgs e)
        {
            this.irazdvajacsirina = this.SlajderSirinaSegmentacije.Value;
            this.irazdvajacvisina = this.SlajderSirinaSegmentacije.Value;
            this.panelPreview.Invalidate();
            this.CrtajSliku();
        }
        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Only the designer container is disposed here. The pens, brush, bitmap and graphics held
        /// in fields are not released by this method.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// panelPreview sits inside the auto-scrolling panel1, so a grid larger than the window can
        /// be scrolled. The pitch slider goes up to 100, and the size and gap sliders go up to 50.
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
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right))));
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
    }
}
