/*
 * Holds the state and drawing routines of a two-pane font editor form. Each pane has its own
 * display size, zoom, character tiles and preview panel, while the font data lives in shared lists
 * (bFontBajtovi, iFontEncodings, sFontovi) indexed by the font's position in cmbFont and cmbFont2.
 * Fonts arrive either as files from the Fonts folder through DodajFontove, or by rendering a
 * system font picked in FontDialog: every code from 32 to 255 is measured, a header-plus-records
 * byte buffer is allocated, and each glyph is drawn into its FontKarakter tile. PraznaSlika resets
 * a pane's displaypixel grid to one black layer and paints it, and OsveziSliku later repaints from
 * each pixel's topmost visible layer; both build a 24-bit bitmap in memory and blit it to the
 * panel through GDI. SirinaKaraktera and CrtajKarakterDNTFont read per-character widths back out
 * of the buffer layout.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms.TreeListView;
using Excel = Microsoft.Office.Interop.Excel;
using System.Drawing.Imaging;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Drawing;
using Microsoft.Win32;
using System.IO;
using System.Text;
using Gif.Components;
using AviFile;
using System.Media;
using DisplayStudio2011.Properties;
using JockerSoft.Media;

namespace DisplayStudio2011
{
    public partial class FontEditorForma : System.Windows.Forms.Form
    {
        #region Variables

        /// <summary>
        /// Texts and captions for the form's message prompts, held in fields rather than written
        /// inline at each prompt.
        /// </summary>
        private string sApplyCharacterShiftingText = "Do you want to apply font characters shifting?";
        private string sApplyCharacterShiftingCaption = "Apply shifting?";
        private string sSaveFontsText = "Do you want to save fonts?";
        private string sSaveFontsCaption = "Save fonts?";
        private string sCantCompareSameFont = "You cannot compare same font";
        private string sNotAllowed = "Not allowed";

        private string sChangeHeightOfDestinationFontText = "Do you want to change the height of destination font?";
        private string sChangeHeightOfDestinationFontCaption = "Change height?";

        private string sSaveElementAsNew = "Save As New:";
        private string sRenameElement = "Rename:";

        private string sCopyToolStripMenuItem = "Copy";
        private string sPasteToolStripMenuItem = "Paste";


        /// <summary>
        /// Display size in pixels for the first pane, taken from saved settings; the fields ending
        /// in 2 belong to the second pane, start from the same settings and are tracked separately.
        /// </summary>
        private int iSirinaDispleja = Properties.Settings.Default.SirinaDispleja;
        private int iVisinaDispleja = Properties.Settings.Default.VisinaDispleja;
        private int iSirinaDispleja2 = Properties.Settings.Default.SirinaDispleja;
        private int iVisinaDispleja2 = Properties.Settings.Default.VisinaDispleja;

        /// <summary>
        /// Current drawing colour; BojaPiksela is public, so other code can set it and then call
        /// BojaPikselauBajtNiz to refresh the byte form.
        /// </summary>
        public Color BojaPiksela = Color.Black;
        /// <summary>
        /// The colour as R, G, B bytes, the same order as the entries stored in each display
        /// pixel's Boje list.
        /// </summary>
        private byte[] BojaPikselaBajtNiz = new byte[3];
        private byte[] CrnaBojaBajtNiz = new byte[] { 0, 0, 0 };

        private string sAppFolder = "";

        /// <summary>
        /// File names relative to sAppFolder, one per font; iFontEncodings holds the code page for
        /// the font at the same index.
        /// </summary>
        public List<string> sFontovi = new List<string>();
        public List<int> iFontEncodings = new List<int>();

        /// <summary>
        /// iSirK is added to glX/glY of every display pixel as a fixed offset. iRazmak scales the
        /// character tiles: an 8×16 glyph gets a 48×96 bitmap at 6. iSirKEdit and iRazmakEdit are
        /// the side and pitch of one preview cell, recomputed by PraznaSlika.
        /// </summary>
        private int iSirK = 5;
        private int iSirK2 = 5;
        private int iRazmak = 6;
        private int iSirKEdit = 18;
        private int iRazmak2 = 6;
        private int iSirKEdit2 = 18;
        private int iRazmakEdit = 20;
        private int iRazmakEdit2 = 20;
        private bool bNewLayer = true;
        private bool bNewLayer2 = true;

        /// <summary>
        /// Code page 1252 is the default encoding for each pane.
        /// </summary>
        private System.Text.Encoding defaultEnkoding = System.Text.Encoding.GetEncoding(1252);
        private System.Text.Encoding defaultEnkoding2 = System.Text.Encoding.GetEncoding(1252);

        /// <summary>
        /// -1 until a character is processed; the render loops store the code currently being drawn
        /// here.
        /// </summary>
        public int iRbrKaraktera = -1;
        public int iRbrKaraktera2 = -1;

        /// <summary>
        /// One byte array per font: byte 0 is a width or row-bytes flag, byte 1 the height, then
        /// records for codes 32 to 255; buffers built from system fonts also end with two bytes
        /// holding the code page.
        /// </summary>
        public List<byte[]> bFontBajtovi = new List<byte[]>();

        public string sNovoImeFonta = "";
        public string Zadnjifolder = "";

        /// <summary>
        /// Last character code per pane, starting at 32, the first code the tiles cover.
        /// </summary>
        private int iPoslednjiKarakter = 32;
        private int iPoslednjiKarakter2 = 32;

        /// <summary>
        /// Chooses which pane's font SirinaKaraktera reads: true for the first, false for the
        /// second.
        /// </summary>
        private bool bFont1 = true;

        private bool bPrviPutCompareFontsChecked = true;

        List<KarakterCopy> karakterCopyBuffer = new List<KarakterCopy>();
        List<KarakterCopy> karakterPasteBuffer = new List<KarakterCopy>();
        List<KarakterCopy> karakterPasteBufferBekap = new List<KarakterCopy>();

        bool bCopyBufferFont1 = true;
        bool bPasteBufferFont1 = true;

        #endregion Variables

        public FontEditorForma()
        {
            InitializeComponent();

            Prevedi();
            DodajObjekte();
            // The trailing separator is needed because DodajFontuNiz joins this folder and a bare
            // file name by plain concatenation.
            sAppFolder = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\Fonts\\";

            displayobjects = new List<DisplayObject>(); // kreira se niz koji sadrzi podatke o objektima u displeju

            // Captures the settings panel's size as laid out by InitializeComponent.
            iSirinaFLPKarakteriPodesavanja = flpKarakteriPodesavanja.Width;
            iVisinaFLPKarakteriPodesavanja = flpKarakteriPodesavanja.Height;

            alatka = IzborAlata.Pomeri;

            // Wheel handlers for both character lists are attached here in code.
            flpKarakteri.MouseWheel += new MouseEventHandler(flpKarakteri_MouseWheel);
            flpKarakteri2.MouseWheel += new MouseEventHandler(flpKarakteri2_MouseWheel);

            flpKarakteri.Focus();
            bFont1 = true;
        }

        #region Functions

        /// <summary>
        /// Copies BojaPiksela into the byte array. The array does not follow BojaPiksela on its
        /// own, so call this after every colour change.
        /// </summary>
        public void BojaPikselauBajtNiz()
        {
            BojaPikselaBajtNiz[0] = BojaPiksela.R;
            BojaPikselaBajtNiz[1] = BojaPiksela.G;
            BojaPikselaBajtNiz[2] = BojaPiksela.B;            
        }

        /// <summary>
        /// Loads every listed file in list order, so bFontBajtovi[i] corresponds to sFontovi[i].
        /// Entries are appended, so a second call adds the fonts again.
        /// </summary>
        public void DodajFontove()
        {
            for (int i = 0; i < sFontovi.Count; i++)
            {
                DodajFontuNiz(sFontovi[i]);
            }
        }

        private void DodajFontuNiz(string sFontFajl)
        {            
            // sFontovi holds bare names, and the folder is prefixed here.
            sFontFajl = sAppFolder + sFontFajl;            
            FileStream fs = new FileStream(sFontFajl, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            BinaryReader br = new BinaryReader(fs);
            Int64 FileLength;
            // The length comes from FileInfo and is cast to Int32. ReadBytes returns a new array
            // that replaces the one just allocated.
            FileLength = new System.IO.FileInfo(sFontFajl).Length;
            byte[] bajtovi = new byte[FileLength];
            bajtovi = br.ReadBytes((Int32)FileLength);
            br.Close();
            fs.Dispose();

            // Appended at the end, so the new font's index is the previous count.
            bFontBajtovi.Add(bajtovi);
        }

        /// <summary>
        /// Resets the first pane's pixel model to one visible black layer per pixel, recomputes the
        /// cell size from the panel size, and paints the empty grid.
        /// </summary>
        public void PraznaSlika()
        {
            panelPreview.Invalidate();

            // The cell pitch is the largest whole number of panel pixels per display pixel on both
            // axes. For example, a 640×320 panel with a 64×32 display gives min(10,10)=10, a
            // 9-pixel square (10*9/10 in integer math) and a gap of 9/9=1, so the pitch stays 10.
            // A pitch of 20 gives 18 + 2 = 20.
            int s21 = panelPreview.Width / iSirinaDispleja;
            int s22 = panelPreview.Height / iVisinaDispleja;
            iRazmakEdit = Math.Min(s21, s22);
            double d0 = (double)(iRazmakEdit * 9 / 10);
            iSirKEdit = (int)Math.Floor(d0);
            double d1 = (double)iSirKEdit / 9;
            int i1 = (int)Math.Floor(d1);
            // A pitch below 2 makes the square 0. The gap was already computed from that 0, so the
            // square is forced to 1 and the pitch becomes 1 with no gap.
            if (iSirKEdit == 0)
            {
                iSirKEdit = 1;
            }
            iRazmakEdit = iSirKEdit + i1;


            grafika = panelPreview.CreateGraphics();

            Bitmap slika = new Bitmap(iSirinaDispleja * iRazmakEdit, iVisinaDispleja * iRazmakEdit);
            Color boja;
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, slika.Width, slika.Height);
            BitmapData bmpData = slika.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

            IntPtr i_ptr = bmpData.Scan0;
            int i_bytes = bmpData.Stride * slika.Height;
            rgbValues = new byte[i_bytes];
            System.Runtime.InteropServices.Marshal.Copy(i_ptr, rgbValues, 0, i_bytes);
            // Padding at the end of each scanline, because the stride of a 24bpp bitmap is rounded
            // up to a multiple of 4 bytes.
            int i_remains = bmpData.Stride - iSirinaDispleja * iRazmakEdit * 3;

            // Mid-grey background; only the squares are painted over, so the gaps between cells
            // show as grid lines.
            for (int i_R = 0; i_R < rgbValues.Length; i_R++)
            {
                rgbValues[i_R] = 128;
            }

            for (int i_S = 0; i_S < iSirinaDispleja; i_S++)
            {
                for (int i_V = 0; i_V < iVisinaDispleja; i_V++)
                {
                    // Places each display pixel's on-screen origin and size and resets it to a
                    // single visible black layer, discarding any drawn content.
                    displaypixel[i_V, i_S].pixel.glX = iSirK + i_S * iRazmakEdit;
                    displaypixel[i_V, i_S].pixel.glY = iSirK + i_V * iRazmakEdit;
                    displaypixel[i_V, i_S].pixel.duzina = (uint)(iSirKEdit);
                    displaypixel[i_V, i_S].Layer = 0;
                    displaypixel[i_V, i_S].Boje.Clear();
                    displaypixel[i_V, i_S].Boje.Add(new byte[] { 0, 0, 0 });
                    displaypixel[i_V, i_S].Layers.Clear();
                    displaypixel[i_V, i_S].Layers.Add(true);
                    for (int i_x = 0; i_x < iSirKEdit; i_x++)
                    {
                        for (int i_y = 0; i_y < iSirKEdit; i_y++)
                        {
                            // Byte offset of cell pixel (i_x, i_y): the whole cell rows above take
                            // i_V*stride*pitch bytes, scanline i_x inside the cell adds
                            // i_x*stride, and the cell column and the pixel inside it add 3 bytes
                            // per pixel. With pitch 10, 64 columns and no padding, cell (1,2) at
                            // (0,0) starts at 1*19200*10 + 2*30 = 192060.
                            int i_poz = i_V * (iSirinaDispleja * iRazmakEdit * 3 * iRazmakEdit + i_remains * iRazmakEdit) + (i_x * (iSirinaDispleja * (iRazmakEdit) * 3 + i_remains)) + i_S * 3 * iRazmakEdit + i_y * 3;
                            // Format24bppRgb stores bytes as B, G, R, so +2 is red.
                            rgbValues[i_poz + 2] = 0;
                            rgbValues[i_poz + 1] = 0;
                            rgbValues[i_poz + 0] = 0;

                        }
                    }
                }
            }
            // The buffer must be written back before UnlockBits, or the bitmap keeps its old
            // contents.
            System.Runtime.InteropServices.Marshal.Copy(rgbValues, 0, i_ptr, i_bytes);
            slika.UnlockBits(bmpData);
            // The bitmap is blitted with GDI BitBlt through a memory DC compatible with the
            // panel's DC.
            IntPtr hdc = grafika.GetHdc();
            IntPtr memoryHdc = CreateCompatibleDC(hdc);
            IntPtr oldBitmap = SelectObject(memoryHdc, slika.GetHbitmap());
            BitBlt(hdc, 0, 0, slika.Width, slika.Height, memoryHdc, 0, 0, TernaryRasterOperations.SRCCOPY);
            IntPtr ip = SelectObject(memoryHdc, oldBitmap);
            // Selecting the old bitmap back returns the HBITMAP made by GetHbitmap, and deleting
            // it frees that GDI handle, which is created anew on every paint.
            DeleteObject(ip);
            DeleteDC(memoryHdc);
            grafika.ReleaseHdc(hdc);            
        }

        /// <summary>
        /// Same as PraznaSlika for the second pane and its fields ending in 2. The buffer is not
        /// read from the bitmap first, since every byte is set to 128 anyway.
        /// </summary>
        public void PraznaSlika2()
        {
            panelPreview2.Invalidate();

            int s21 = panelPreview2.Width / iSirinaDispleja2;
            int s22 = panelPreview2.Height / iVisinaDispleja2;
            iRazmakEdit2 = Math.Min(s21, s22);
            double d0 = (double)(iRazmakEdit2 * 9 / 10);
            iSirKEdit2 = (int)Math.Floor(d0);
            double d1 = (double)iSirKEdit2 / 9;
            int i1 = (int)Math.Floor(d1);
            if (iSirKEdit2 == 0)
            {
                iSirKEdit2 = 1;
            }
            iRazmakEdit2 = iSirKEdit2 + i1;


            grafika2 = panelPreview2.CreateGraphics();

            Bitmap slika = new Bitmap(iSirinaDispleja2 * iRazmakEdit2, iVisinaDispleja2 * iRazmakEdit2);
            Color boja;
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, slika.Width, slika.Height);
            BitmapData bmpData = slika.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

            IntPtr i_ptr = bmpData.Scan0;
            int i_bytes = bmpData.Stride * slika.Height;
            rgbValues2 = new byte[i_bytes];            
            int i_remains = bmpData.Stride - iSirinaDispleja2 * iRazmakEdit2 * 3;

            for (int i_R = 0; i_R < rgbValues2.Length; i_R++)
            {
                rgbValues2[i_R] = 128;
            }

            for (int i_S = 0; i_S < iSirinaDispleja2; i_S++)
            {
                for (int i_V = 0; i_V < iVisinaDispleja2; i_V++)
                {
                    displaypixel2[i_V, i_S].pixel.glX = iSirK2 + i_S * iRazmakEdit2;
                    displaypixel2[i_V, i_S].pixel.glY = iSirK2 + i_V * iRazmakEdit2;
                    displaypixel2[i_V, i_S].pixel.duzina = (uint)(iSirKEdit2);
                    displaypixel2[i_V, i_S].Layer = 0;
                    displaypixel2[i_V, i_S].Boje.Clear();
                    displaypixel2[i_V, i_S].Boje.Add(new byte[] { 0, 0, 0 });
                    displaypixel2[i_V, i_S].Layers.Clear();
                    displaypixel2[i_V, i_S].Layers.Add(true);
                    for (int i_x = 0; i_x < iSirKEdit2; i_x++)
                    {
                        for (int i_y = 0; i_y < iSirKEdit2; i_y++)
                        {
                            int i_poz = i_V * (iSirinaDispleja2 * iRazmakEdit2 * 3 * iRazmakEdit2 + i_remains * iRazmakEdit2) + (i_x * (iSirinaDispleja2 * (iRazmakEdit2) * 3 + i_remains)) + i_S * 3 * iRazmakEdit2 + i_y * 3;
                            rgbValues2[i_poz + 2] = 0;
                            rgbValues2[i_poz + 1] = 0;
                            rgbValues2[i_poz + 0] = 0;

                        }
                    }
                }
            }
            System.Runtime.InteropServices.Marshal.Copy(rgbValues2, 0, i_ptr, i_bytes);
            slika.UnlockBits(bmpData);
            IntPtr hdc = grafika2.GetHdc();
            IntPtr memoryHdc = CreateCompatibleDC(hdc);
            IntPtr oldBitmap = SelectObject(memoryHdc, slika.GetHbitmap());
            BitBlt(hdc, 0, 0, slika.Width, slika.Height, memoryHdc, 0, 0, TernaryRasterOperations.SRCCOPY);
            IntPtr ip = SelectObject(memoryHdc, oldBitmap);
            DeleteObject(ip);
            DeleteDC(memoryHdc);
            grafika2.ReleaseHdc(hdc);

        }

        /// <summary>
        /// Repaints the first pane from displaypixel, without resetting it. It uses the iRazmakEdit
        /// and iSirKEdit last computed by PraznaSlika, so that method must have run first.
        /// </summary>
        private void OsveziSliku()
        {
            if (displaypixel != null)
            {
                grafika = panelPreview.CreateGraphics();
                Bitmap slika = new Bitmap(iSirinaDispleja * iRazmakEdit, iVisinaDispleja * iRazmakEdit);
                Color boja;
                System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, slika.Width, slika.Height);
                BitmapData bmpData = slika.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

                IntPtr i_ptr = bmpData.Scan0;
                int i_bytes = bmpData.Stride * slika.Height;
                rgbValues = new byte[i_bytes];
                int i_remains = bmpData.Stride - slika.Width * 3;

                for (int i_R = 0; i_R < rgbValues.Length; i_R++)
                {
                    rgbValues[i_R] = 128;
                }

                int i_poz = 0;

                // Step sizes through the buffer: i_a is one full row of cells (stride × pitch),
                // i_b moves one cell to the right, and i_c jumps from the end of a square's
                // scanline to the start of its next scanline (stride minus 3*iSirKEdit). With 64
                // columns, pitch 10, square 9 and no padding: i_a=19200, i_b=30, i_c=1893.
                int i_a = (iSirinaDispleja * iRazmakEdit * 3 + i_remains) * iRazmakEdit;
                int i_b = 3 * iRazmakEdit; // pomeri se za: 1 - 3; 2 - 6; 3 - 9; 4 - 12;
                int i_c = (iSirinaDispleja * iRazmakEdit - iSirKEdit) * 3 + i_remains;

                int i_layer = 0;
                byte[] boja0 = null;
                byte boja1r = 0;
                byte boja1g = 0;
                byte boja1b = 0;

                for (int i_S = 0; i_S < iSirinaDispleja; i_S++)
                {
                    for (int i_V = 0; i_V < iVisinaDispleja; i_V++)
                    {
                        // Uses the highest-index layer marked visible. If no layer is visible, it
                        // falls back to the last layer.
                        i_layer = displaypixel[i_V, i_S].Layers.Count - 1;
                        for (int i_l = displaypixel[i_V, i_S].Layers.Count - 1; i_l >= 0; i_l--)
                        {
                            if (displaypixel[i_V, i_S].Layers[i_l] == true)
                            {
                                i_layer = i_l;
                                break;
                            }
                        }
                        // Start of the cell's top-left byte; the inner loops then advance i_poz
                        // instead of recomputing it.
                        i_poz = i_V * i_a + i_S * i_b;
                        boja0 = displaypixel[i_V, i_S].Boje[i_layer];
                        boja1r = boja0[0];
                        boja1g = boja0[1];
                        boja1b = boja0[2];
                        for (int i_x = 0; i_x < iSirKEdit; i_x++)
                        {
                            for (int i_y = 0; i_y < iSirKEdit; i_y++)
                            {
                                // Boje entries hold R, G, B, written here in reverse to match the
                                // bitmap's B, G, R byte order.
                                rgbValues[i_poz + 2] = boja1r;
                                rgbValues[i_poz + 1] = boja1g;
                                rgbValues[i_poz + 0] = boja1b;
                                i_poz += 3;
                            }
                            i_poz += i_c;
                        }
                    }
                }
                System.Runtime.InteropServices.Marshal.Copy(rgbValues, 0, i_ptr, i_bytes);
                slika.UnlockBits(bmpData);
                IntPtr hdc = grafika.GetHdc();
                IntPtr memoryHdc = CreateCompatibleDC(hdc);
                IntPtr oldBitmap = SelectObject(memoryHdc, slika.GetHbitmap());
                BitBlt(hdc, 0, 0, slika.Width, slika.Height, memoryHdc, 0, 0, TernaryRasterOperations.SRCCOPY);
                IntPtr ip = SelectObject(memoryHdc, oldBitmap);
                DeleteObject(ip);
                DeleteDC(memoryHdc);
                grafika.ReleaseHdc(hdc);
            }
        }

        /// <summary>
        /// Second-pane copy of OsveziSliku, using displaypixel2, rgbValues2 and the sizes ending in
        /// 2.
        /// </summary>
        private void OsveziSliku2()
        {
            if (displaypixel2 != null)
            {
                grafika2 = panelPreview2.CreateGraphics();
                Bitmap slika = new Bitmap(iSirinaDispleja2 * iRazmakEdit2, iVisinaDispleja2 * iRazmakEdit2);
                Color boja;
                System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, slika.Width, slika.Height);
                BitmapData bmpData = slika.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

                IntPtr i_ptr = bmpData.Scan0;
                int i_bytes = bmpData.Stride * slika.Height;
                rgbValues2 = new byte[i_bytes];
                int i_remains = bmpData.Stride - slika.Width * 3;

                for (int i_R = 0; i_R < rgbValues2.Length; i_R++)
                {
                    rgbValues2[i_R] = 128;
                }

                int i_poz = 0;

                int i_a = (iSirinaDispleja2 * iRazmakEdit2 * 3 + i_remains) * iRazmakEdit2;
                int i_b = 3 * iRazmakEdit2; // pomeri se za: 1 - 3; 2 - 6; 3 - 9; 4 - 12;
                int i_c = (iSirinaDispleja2 * iRazmakEdit2 - iSirKEdit2) * 3 + i_remains;

                int i_layer = 0;
                byte[] boja0 = null;
                byte boja1r = 0;
                byte boja1g = 0;
                byte boja1b = 0;

                for (int i_S = 0; i_S < iSirinaDispleja2; i_S++)
                {
                    for (int i_V = 0; i_V < iVisinaDispleja2; i_V++)
                    {
                        i_layer = displaypixel2[i_V, i_S].Layers.Count - 1;
                        for (int i_l = displaypixel2[i_V, i_S].Layers.Count - 1; i_l >= 0; i_l--)
                        {
                            if (displaypixel2[i_V, i_S].Layers[i_l] == true)
                            {
                                i_layer = i_l;
                                break;
                            }
                        }
                        i_poz = i_V * i_a + i_S * i_b;
                        boja0 = displaypixel2[i_V, i_S].Boje[i_layer];
                        boja1r = boja0[0];
                        boja1g = boja0[1];
                        boja1b = boja0[2];
                        for (int i_x = 0; i_x < iSirKEdit2; i_x++)
                        {
                            for (int i_y = 0; i_y < iSirKEdit2; i_y++)
                            {
                                rgbValues2[i_poz + 2] = boja1r;
                                rgbValues2[i_poz + 1] = boja1g;
                                rgbValues2[i_poz + 0] = boja1b;
                                i_poz += 3;
                            }
                            i_poz += i_c;
                        }
                    }
                }
                System.Runtime.InteropServices.Marshal.Copy(rgbValues2, 0, i_ptr, i_bytes);
                slika.UnlockBits(bmpData);
                IntPtr hdc = grafika2.GetHdc();
                IntPtr memoryHdc = CreateCompatibleDC(hdc);
                IntPtr oldBitmap = SelectObject(memoryHdc, slika.GetHbitmap());
                BitBlt(hdc, 0, 0, slika.Width, slika.Height, memoryHdc, 0, 0, TernaryRasterOperations.SRCCOPY);
                IntPtr ip = SelectObject(memoryHdc, oldBitmap);
                DeleteObject(ip);
                DeleteDC(memoryHdc);
                grafika2.ReleaseHdc(hdc);
            }
        }

        /// <summary>
        /// Offsets of 0,0 render the glyphs with no vertical or horizontal shift.
        /// </summary>
        private void btnCrtajWindowsFont_Click(object sender, EventArgs e)
        {
            CrtajWindowsFont(0, 0);
        }

        private void btnCrtajWindowsFont2_Click(object sender, EventArgs e)
        {
            CrtajWindowsFont2(0, 0);
        }

        /// <summary>
        /// Asks for a system font and then an encoding. If both dialogs are confirmed, it renders
        /// the font into a new buffer, adds it as the last font and shows its first character.
        /// </summary>
        private void CrtajWindowsFont(int iVertikala, int iHorizontala)
        {
            fontDialog1.Font = fontTrenutni;
            // Disables the dialog's script selector; the character set comes from the encoding
            // dialog instead.
            fontDialog1.AllowScriptChange = false;

            if (fontDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The encoding dialog is filled with this form's encoding list and given a
                // reference back to this form.
                FontEncodingDialog fontEncoding = new FontEncodingDialog();
                fontEncoding.forma = this;
                for (int i = 0; i < this.cmbFontEncodings.Items.Count; i++)
                {
                    fontEncoding.cmbFontEncodings.Items.Add(this.cmbFontEncodings.Items[i]);
                                      
                }
                if (fontEncoding.cmbFontEncodings.Items.Count > 0)
                {
                    fontEncoding.cmbFontEncodings.SelectedIndex = 0;
                }

                if (fontEncoding.ShowDialog() == DialogResult.OK)
                {
                    fontTrenutni = fontDialog1.Font;
                    // The name goes into both combos so that combo indexes in both panes stay in
                    // step with the shared font lists.
                    cmbFont.Items.Add(fontTrenutni.Name);
                    cmbFont2.Items.Add(fontTrenutni.Name);

                    // Comparison needs at least two fonts.
                    if (cmbFont.Items.Count > 1)
                    {
                        CompareFontsToolStripMenuItem.Enabled = true;
                    }
                    
                    // The file name is the three-digit index plus the font name, e.g. index 3 and
                    // "Arial" gives "003Arial.dnt".
                    sFontovi.Add((cmbFont.Items.Count - 1).ToString().PadLeft(3, '0') + fontTrenutni.Name + ".dnt");
                    
                    iRbrFonta = cmbFont.Items.Count - 1; //Poslednji element

                    // Runs before the selection change below, so the buffer and tiles exist at
                    // index iRbrFonta when cmbFont is updated.
                    CrtajKaraktereWindowsFont(iVertikala, iHorizontala, iOdabraniFontEnkoding);

                    cmbFont.SelectedIndex = iRbrFonta;

                    // Assumes the tile list has at least one control, the tile for code 32.
                    PrikaziKarakterPreview((FontKarakter)flpKarakteri.Controls[0]);
                }                
            }
            // Runs whether or not the dialogs were confirmed.
            ZapamtiFont();
        }

        /// <summary>
        /// Second-pane version of CrtajWindowsFont. It also adds the name to both combos, but takes
        /// the file index from cmbFont2 and does not touch the compare menu item.
        /// </summary>
        private void CrtajWindowsFont2(int iVertikala, int iHorizontala)
        {
            fontDialog1.Font = fontTrenutni;
            fontDialog1.AllowScriptChange = false;

            if (fontDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                FontEncodingDialog fontEncoding = new FontEncodingDialog();
                fontEncoding.forma = this;
                for (int i = 0; i < this.cmbFontEncodings2.Items.Count; i++)
                {
                    fontEncoding.cmbFontEncodings.Items.Add(this.cmbFontEncodings2.Items[i]);
                }
                if (fontEncoding.cmbFontEncodings.Items.Count > 0)
                {
                    fontEncoding.cmbFontEncodings.SelectedIndex = 0;
                }

                if (fontEncoding.ShowDialog() == DialogResult.OK)
                {
                    fontTrenutni = fontDialog1.Font;
                    cmbFont.Items.Add(fontTrenutni.Name);
                    cmbFont2.Items.Add(fontTrenutni.Name);

                    sFontovi.Add((cmbFont2.Items.Count - 1).ToString().PadLeft(3, '0') + fontTrenutni.Name + ".dnt");

                    iRbrFonta2 = cmbFont2.Items.Count - 1; //Poslednji element

                    CrtajKaraktereWindowsFont2(iVertikala, iHorizontala, iOdabraniFontEnkoding);

                    cmbFont2.SelectedIndex = iRbrFonta2;

                    PrikaziKarakterPreview2((FontKarakter)flpKarakteri2.Controls[0]);
                }
            }
            ZapamtiFont2();
        }

        /// <summary>
        /// Measures every code 32 to 255 in fontTrenutni to find the largest cell, allocates the
        /// font's byte buffer, registers it with its encoding, then draws each glyph into its tile.
        /// </summary>
        private void CrtajKaraktereWindowsFont(int iVertikala, int iHorizontala, int iEnkoding)
        {
            grafika = null;
            // Single-byte codes are turned into text through this code page, except the 1256 case
            // below.
            System.Text.Encoding enc436 = System.Text.Encoding.GetEncoding(iEnkoding);
            iWindowsVisinaFonta = 0;
            iWindowsSirinaFonta = 0;

            byte[] bajt = new Byte[1];
            String s = null;

            for (int i = 32; i < 256; i++)
            {
                bajt[0] = (byte)i;

                // For code page 1256, codes 128 and up are not decoded through the code page. The
                // bytes {i, 0xFE} are read as one UTF-16 little-endian unit, giving the character
                // 0xFE00 + i. The array stays two bytes long for the rest of this loop.
                if ((iEnkoding == 1256) && (i >= 128))
                {
                    bajt = new byte[2];
                    bajt[0] = (byte)i;
                    bajt[1] = 0xfe;
                    s = System.Text.Encoding.Unicode.GetString(bajt);
                }

                else
                {
                    s = enc436.GetString(bajt);
                }

                Bitmap slika = new Bitmap(1, 1);
                grafika = Graphics.FromImage(slika);

                // The maximum height and width are rounded up. A widest glyph of 12.3 pixels gives
                // 13.
                SizeF textRealSize = grafika.MeasureString(s, fontTrenutni);
                if ((int)Math.Ceiling((double)(textRealSize.Height)) > iWindowsVisinaFonta) { iWindowsVisinaFonta = (int)Math.Ceiling((double)(textRealSize.Height)); }
                if ((int)Math.Ceiling((double)(textRealSize.Width)) > iWindowsSirinaFonta) { iWindowsSirinaFonta = (int)Math.Ceiling((double)(textRealSize.Width)); }                
            }

            // Bytes per glyph row, the width divided by 8 and rounded up: 13 gives ((13-1)/8)+1 =
            // 2, and 8 gives 1.
            int iSirinaKaraktera = ((iWindowsSirinaFonta - 1) / 8) + 1;
            // Two header bytes, 224 records of (row bytes × height) glyph bytes plus one width
            // byte, and two trailing encoding bytes. With a width of 13 and a height of 16: 2 +
            // 224*33 + 2 = 7396.
            byte[] buffer = new byte[2 + 224 * (iSirinaKaraktera * iWindowsVisinaFonta + 1) + 2];

            // For widths up to 8, byte 0 stays 0, which readers take as one byte per row. Wider
            // fonts store 128 + rowBytes - 1 (129 for 2 bytes), which SirinaKaraktera turns back
            // into rowBytes.
            if (iWindowsSirinaFonta > 8)
            {
                buffer[0] = (byte)(128 + iSirinaKaraktera - 1);
            }
            buffer[1] = (byte)iWindowsVisinaFonta;
            // The code page is stored high byte first: 1252 gives 4 and 228.
            buffer[buffer.Length - 2] = (byte)(iEnkoding / 256);
            buffer[buffer.Length - 1] = (byte)(iEnkoding % 256); 

            // Buffer and encoding are appended together, so both lists keep the same index for
            // this font.
            bFontBajtovi.Add(buffer);
            iFontEncodings.Add(iEnkoding);

            // Resets to one byte, because the measuring loop may have left a two-byte array.
            bajt = new Byte[1];

            for (int i = 32; i < 256; i++)
            {
                iRbrKaraktera = i;

                bajt[0] = (byte)i;
                // Tile index is the code minus 32, so the list is expected to hold 224 tiles.
                FontKarakter fk = (FontKarakter)flpKarakteri.Controls[i - 32];
                PictureBox pb = fk.pbKarakter;
                // The label shows the code in decimal and hex, e.g. "65 (0x41)".
                fk.lRedniBroj.Text = i.ToString() + " (0x" + i.ToString("X2") + ")";
                pb.Image = new Bitmap(pb.Width, pb.Height);
                grafika = Graphics.FromImage(pb.Image);

                if ((iEnkoding == 1256) && (i >= 128))
                {
                    bajt = new byte[2];
                    bajt[0] = (byte)i;
                    bajt[1] = 0xfe;
                    s = System.Text.Encoding.Unicode.GetString(bajt);
                }

                else
                {
                    s = enc436.GetString(bajt);
                }

                fk.lKarakter.Text = s;
                
                SizeF textSize = grafika.MeasureString(s, fontTrenutni);
                RectangleF textArea = new RectangleF(new PointF(0.0f, 0.0f), textSize);

                // The tile bitmap is the rounded measured size times iRazmak. The unscaled size is
                // left in iSirinaFonta and iVisinaFonta, and grafika is pointed at this bitmap
                // before CrtajTekstPanel is called.
                pb.Image = new Bitmap(Rectangle.Round(textArea).Width * iRazmak, Rectangle.Round(textArea).Height * iRazmak);
                iSirinaFonta = Rectangle.Round(textArea).Width;
                iVisinaFonta = Rectangle.Round(textArea).Height;
                grafika = Graphics.FromImage(pb.Image);
                CrtajTekstPanel(s, false, iVertikala, iHorizontala);
            }
            // Marks all codes up to 255 as present for this font.
            numPoslednjiKarakter.Value = 255;
        }

        /// <summary>
        /// Second-pane copy of CrtajKaraktereWindowsFont, using flpKarakteri2, grafika2, the size
        /// fields ending in 2 and CrtajTekstPanel2. It measures with the same fontTrenutni and the
        /// same iRazmak.
        /// </summary>
        private void CrtajKaraktereWindowsFont2(int iVertikala, int iHorizontala, int iEnkoding)
        {
            grafika2 = null;
            System.Text.Encoding enc436 = System.Text.Encoding.GetEncoding(iEnkoding);
            iWindowsVisinaFonta2 = 0;
            iWindowsSirinaFonta2 = 0;

            byte[] bajt = new Byte[1];
            String s = null;

            for (int i = 32; i < 256; i++)
            {
                bajt[0] = (byte)i;

                if ((iEnkoding == 1256) && (i >= 128))
                {
                    bajt = new byte[2];
                    bajt[0] = (byte)i;
                    bajt[1] = 0xfe;
                    s = System.Text.Encoding.Unicode.GetString(bajt);
                }

                else
                {
                    s = enc436.GetString(bajt);
                }

                Bitmap slika = new Bitmap(1, 1);
                grafika2 = Graphics.FromImage(slika);

                SizeF textRealSize = grafika2.MeasureString(s, fontTrenutni);
                if ((int)Math.Ceiling((double)(textRealSize.Height)) > iWindowsVisinaFonta2) { iWindowsVisinaFonta2 = (int)Math.Ceiling((double)(textRealSize.Height)); }
                if ((int)Math.Ceiling((double)(textRealSize.Width)) > iWindowsSirinaFonta2) { iWindowsSirinaFonta2 = (int)Math.Ceiling((double)(textRealSize.Width)); }
            }

            int iSirinaKaraktera = ((iWindowsSirinaFonta2 - 1) / 8) + 1;
            byte[] buffer = new byte[2 + 224 * (iSirinaKaraktera * iWindowsVisinaFonta2 + 1) + 2];
            if (iWindowsSirinaFonta2 > 8)
            {
                buffer[0] = (byte)(128 + iSirinaKaraktera - 1);
            }
            buffer[1] = (byte)iWindowsVisinaFonta2;
            buffer[buffer.Length - 2] = (byte)(iEnkoding / 256);
            buffer[buffer.Length - 1] = (byte)(iEnkoding % 256); 

            bFontBajtovi.Add(buffer);
            iFontEncodings.Add(iEnkoding);

            bajt = new Byte[1];

            for (int i = 32; i < 256; i++)
            {
                iRbrKaraktera2 = i;

                bajt[0] = (byte)i;
                FontKarakter fk = (FontKarakter)flpKarakteri2.Controls[i - 32];
                PictureBox pb = fk.pbKarakter;
                fk.lRedniBroj.Text = i.ToString() + " (0x" + i.ToString("X2") + ")";
                pb.Image = new Bitmap(pb.Width, pb.Height);
                grafika2 = Graphics.FromImage(pb.Image);

                if ((iEnkoding == 1256) && (i >= 128))
                {
                    bajt = new byte[2];
                    bajt[0] = (byte)i;
                    bajt[1] = 0xfe;
                    s = System.Text.Encoding.Unicode.GetString(bajt);
                }

                else
                {
                    s = enc436.GetString(bajt);
                }

                fk.lKarakter.Text = s;
                
                SizeF textSize = grafika2.MeasureString(s, fontTrenutni);
                RectangleF textArea = new RectangleF(new PointF(0.0f, 0.0f), textSize);

                pb.Image = new Bitmap(Rectangle.Round(textArea).Width * iRazmak, Rectangle.Round(textArea).Height * iRazmak);
                iSirinaFonta2 = Rectangle.Round(textArea).Width;
                iVisinaFonta2 = Rectangle.Round(textArea).Height;
                grafika2 = Graphics.FromImage(pb.Image);
                CrtajTekstPanel2(s, false, iVertikala, iHorizontala);
            }
            numPoslednjiKarakter2.Value = 255;
        }

        /// <summary>
        /// Redraws one tile of the first pane from the stored buffer of font iRbrFonta rather than
        /// from a system font.
        /// </summary>
        private void CrtajKarakterDNTFont(int iRedniBrojKaraktera)
        {
            grafika = null;
            System.Text.Encoding enc436 = System.Text.Encoding.GetEncoding(iFontEncodings[iRbrFonta]);

            byte[] bajt = new Byte[1];
            String s = null;
            bool bFix = true;
            iSirinaFonta = 0;
            
            // Height is header byte 1.
            iVisinaFonta = bFontBajtovi[iRbrFonta][1];
            // A byte 0 between 1 and 127 is taken as one width shared by every character. A value
            // of 0 or 128 and up means each record carries its own width byte.
            if ((bFontBajtovi[iRbrFonta][0] > 0) & (bFontBajtovi[iRbrFonta][0] < 128))
            {
                bFix = false;
                iSirinaFonta = (int)bFontBajtovi[iRbrFonta][0];
            }           

            bajt[0] = (byte)iRedniBrojKaraktera;

            FontKarakter fk = (FontKarakter)flpKarakteri.Controls[iRedniBrojKaraktera - 32];
            PictureBox pb = fk.pbKarakter;

            if (bFix)
            {
                int k = 1;
                // The row-byte count is recovered from the header, e.g. 129 gives 2.
                if (bFontBajtovi[iRbrFonta][0] >= 128) { k = bFontBajtovi[iRbrFonta][0] - 128 + 1; }

                // Reads the width only if the record's last byte lies inside the buffer; otherwise
                // the width stays 0 and no image is made.
                if (((((iRedniBrojKaraktera - 32) * (iVisinaFonta * k + 1)) + 2) + ((iVisinaFonta * k) + 1)) <= (bFontBajtovi[iRbrFonta].Length))
                {
                    // Each record is height*k glyph bytes followed by the width byte. With height
                    // 16 and k=2, code 65 starts at 33*33+2 = 1091, and its width is at 1091+32 =
                    // 1123.
                    iSirinaFonta = bFontBajtovi[iRbrFonta][(iRedniBrojKaraktera - 32) * (iVisinaFonta * k + 1) + 2 + iVisinaFonta * k];
                }
            }

            // Cleared first, so a zero width or height leaves the tile blank.
            pb.Image = null;

            // Same 1256 mapping as the font renderers, so the tile label matches what was drawn.
            if ((iFontEncodings[iRbrFonta] == 1256) && (iRedniBrojKaraktera >= 128))
            {
                bajt = new byte[2];
                bajt[0] = (byte)iRedniBrojKaraktera;
                bajt[1] = 0xfe;
                s = System.Text.Encoding.Unicode.GetString(bajt);
            }

            else
            {
                s = enc436.GetString(bajt);
            }

            fk.lKarakter.Text = s;
            if (iSirinaFonta > 0 & iVisinaFonta > 0)
            {
                pb.Image = new Bitmap(iSirinaFonta * iRazmak, iVisinaFonta * iRazmak);
                grafika = Graphics.FromImage(pb.Image);
                CrtajTekstPanel(s, true, 0, 0);
            }
        }

        /// <summary>
        /// Uses the same header and record rules as CrtajKarakterDNTFont, but picks the font by
        /// bFont1 and only returns the width.
        /// </summary>
        private int SirinaKaraktera(int iRedniBrojKaraktera)            //Vraca sirinu karaktera za zadati redni broj karaktera
        {
            int iTrenutniFont = 0;
            if(bFont1)
            {
                iTrenutniFont = iRbrFonta;
            }
            else
            {
                iTrenutniFont = iRbrFonta2;
            }

            bool bFix = true;
            int iSirina = 0;
            int iVisina = (int)bFontBajtovi[iTrenutniFont][1];
            // A byte 0 between 1 and 127 is the common width and is returned for every code
            // without reading any record.
            if ((bFontBajtovi[iTrenutniFont][0] > 0) & (bFontBajtovi[iTrenutniFont][0] < 128))
            {
                bFix = false;
                iSirina = (int)bFontBajtovi[iTrenutniFont][0];
            }

            if (bFix)
            {
                int k = 1;        
                if(bFontBajtovi[iTrenutniFont][0] >= 128) { k = bFontBajtovi[iTrenutniFont][0] - 128 + 1; }

                // If the record for this code would run past the buffer's end, the width stays 0.
                if (((((iRedniBrojKaraktera - 32) * (iVisina * k + 1)) + 2) + ((iVisina * k) + 1)) <= (bFontBajtovi[iTrenutniFont].Length))
                {
                    iSirina = (int)bFontBajtovi[iTrenutniFont][(iRedniBrojKaraktera - 32) * (iVisina * k + 1) + 2 + iVisina * k];
                }
            }

            // Returns 0 when the code has no record in range.
            return iSirina;
        }    

        #endregion Functions

    }
}
