/*
 * Runs a side-by-side editor for two dot-matrix fonts, where most editing state exists twice:
 * plain names for the first font and a 2 suffix for the second. Each side keeps a [row, column]
 * grid of DisplayPixel cells with per-layer colors. These are painted into a 24-bit bitmap and
 * blitted onto that side's preview panel through GDI. PraznaSlika sizes the cells from the panel
 * and resets the grid to one black layer, and OsveziSliku repaints from the grid using those
 * sizes, so it must run after PraznaSlika. DodajFontove loads the files in fontFajlovi into byte
 * arrays, and CrtajWindowsFont adds a Windows font picked in two dialogs to both editors' font
 * lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    public partial class FontEditorForma : Form
    {
        public MainForm mainform;

        /// <summary>
        /// Win32 call that returns the state of the given virtual key; keyDownBit below is the mask
        /// named for its pressed flag.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern UInt16 GetKeyState(Int16 nVirtKey);
        public const UInt16 keyDownBit = 128;

        /// <summary>
        /// GDI block transfer that copies the finished cell bitmap from a memory DC onto a preview
        /// panel's DC in one call.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "BitBlt")]
        public static extern bool BitBlt(IntPtr hObject, int nXDest, int nYDest,
                                        int nWidth, int nHeight,
                                        IntPtr hObjSource, int nXSrc, int nYSrc,
                                        TernaryRasterOperations dwRop);

        /// <summary>
        /// Memory DC creation, selection and cleanup used around each BitBlt; a bitmap has to be
        /// selected back out of the DC before DeleteObject can free it.
        /// </summary>
        [DllImport("gdi32.dll", ExactSpelling = true, PreserveSig = true, SetLastError = true)]
        private static extern IntPtr CreateCompatibleDC(IntPtr hdc);
        [DllImport("gdi32.dll", ExactSpelling = true, PreserveSig = true, SetLastError = true)]
        private static extern bool DeleteDC(IntPtr hdc);
        [DllImport("gdi32.dll", ExactSpelling = true, PreserveSig = true, SetLastError = true)]
        private static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);
        [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Default English UI texts; they stay as written unless Prevedi, called from the
        /// constructor, replaces them.
        /// </summary>
        private string sLanguage = null;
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
        /// Last Windows font picked in the font dialog, also used to seed that dialog the next
        /// time; null until the first pick.
        /// </summary>
        private Font fontTrenutni = null;
        private int iRedniBrKar = 0;
        private int iTrenutnaPozKar = 0;
        private int iSirinaFonta = 0;
        private int iVisinaFonta = 0;
        private int iRedniBrKar2 = 0;
        private int iTrenutnaPozKar2 = 0;
        private int iSirinaFonta2 = 0;
        private int iVisinaFonta2 = 0;
        /// <summary>
        /// Both editors start at the display size stored in the application settings but keep
        /// separate copies, so one side's size can change without touching the other.
        /// </summary>
        private int iSirinaDispleja = Properties.Settings.Default.SirinaDispleja;
        private int iVisinaDispleja = Properties.Settings.Default.VisinaDispleja;
        private int iSirinaDispleja2 = Properties.Settings.Default.SirinaDispleja;
        private int iVisinaDispleja2 = Properties.Settings.Default.VisinaDispleja;

        private MemoryStream ms = null;
        private byte[] buff = null;
        private byte[] bData = null;

        private MemoryStream ms2 = null;
        private byte[] buff2 = null;
        private byte[] bData2 = null;

        /// <summary>
        /// Cell grid of the first editor, indexed [row, column]: in the drawing loops the first
        /// index runs to iVisinaDispleja and the second to iSirinaDispleja. Each cell holds
        /// parallel Boje (RGB per layer) and Layers (visibility per layer) lists.
        /// </summary>
        private DisplayPixel[,] displaypixel;
        private List<DisplayObject> displayobjects;
        private DisplayObject displayobject;

        /// <summary>
        /// Same grid for the second editor, sized by iVisinaDispleja2 and iSirinaDispleja2.
        /// </summary>
        private DisplayPixel[,] displaypixel2;
        private List<DisplayObject> displayobjects2;
        private DisplayObject displayobject2;

        public Color BojaPiksela = Color.Black;

        /// <summary>
        /// RGB of BojaPiksela in R, G, B order, filled by BojaPikselauBajtNiz; this is the order
        /// OsveziSliku expects in each Boje entry.
        /// </summary>
        private byte[] BojaPikselaBajtNiz = new byte[3];
        private byte[] CrnaBojaBajtNiz = new byte[3];

        private string sAppFolder = "";

        public List<string> sFontovi = new List<string>();
        public List<int> iFontEncodings = new List<int>();
        private int iRbrFonta = 0;
        private int iRbrFonta2 = 0;
        /// <summary>
        /// iSirK is added as the origin to every cell's glX and glY in PraznaSlika. iSirKEdit and
        /// iRazmakEdit are the cell side and cell pitch in bitmap pixels; they keep these defaults
        /// only until PraznaSlika recomputes them from the panel size.
        /// </summary>
        private int iSirK = 5;
        private int iSirK2 = 5;
        private int iRazmak = 6;
        private int iSirKEdit = 18;
        private int iRazmak2 = 6;
        private int iSirKEdit2 = 18;
        private int iRazmakEdit = 20;
        private int iRazmakEdit2 = 20;
        /// <summary>
        /// BGR byte copy of the last bitmap drawn by each editor, reallocated on every draw to the
        /// bitmap's stride times its height.
        /// </summary>
        private byte[] rgbValues = null;
        private byte[] rgbValues2 = null;
        private System.Windows.Forms.Cursor cursorSlika = null;
        private bool bNewLayer = true;
        private int Sloj = 0;
        private int SlojPred = 0;
        private bool bNewLayer2 = true;
        private int Sloj2 = 0;
        private int SlojPred2 = 0;
        private int iXPomeranje = 0;
        private int iYPomeranje = 0;
        private int iXPomeranjeStari = 0;
        private int iYPomeranjeStari = 0;
        private int iXPomeranjeNovi = 0;
        private int iYPomeranjeNovi = 0;
        private int iXPomeranje2 = 0;
        private int iYPomeranje2 = 0;
        private int iXPomeranjeStari2 = 0;
        private int iYPomeranjeStari2 = 0;
        private int iXPomeranjeNovi2 = 0;
        private int iYPomeranjeNovi2 = 0;

        private Graphics grafika;
        private Graphics grafika2;

        /// <summary>
        /// Active tool of each editor; the constructor sets the first one to Pomeri.
        /// </summary>
        private IzborAlata alatka;
        private Point koordinata;

        private IzborAlata alatka2;
        private Point koordinata2;

        private int codePage = 0;
        /// <summary>
        /// Both editors start with Windows code page 1252.
        /// </summary>
        private Encoding defaultEnkoding = Encoding.GetEncoding(1252);
        private Encoding defaultEnkoding2 = Encoding.GetEncoding(1252);

        private int iVisinaTeksta = 0;
        private int iVisinaTeksta2 = 0;

        public DMVFile[] fontFajlovi;

        /// <summary>
        /// Both start at -1, below any valid index.
        /// </summary>
        public int iRbrKaraktera = -1;
        public int iRbrKaraktera2 = -1;
        private bool bDimenzijePromena = false;
        private bool bDimenzijePromena2 = false;

        public List<byte[]> bFontBajtovi = new List<byte[]>();

        private int iVertikalaTrenutno = 0;
        private int iHorizontalaTrenutno = 0;
        private int iVertikalaTrenutno2 = 0;
        private int iHorizontalaTrenutno2 = 0;
        private int iWindowsVisinaFonta = 0;
        private int iWindowsSirinaFonta = 0;
        private int iWindowsVisinaFonta2 = 0;
        private int iWindowsSirinaFonta2 = 0;
        private int iSirinaFLPKarakteriPodesavanja = 0;
        private int iVisinaFLPKarakteriPodesavanja = 0;
        private int iSirinaFLPKarakteriPodesavanja2 = 0;
        private int iVisinaFLPKarakteriPodesavanja2 = 0;

        public int iOdabraniFontEnkoding = 0;
        public string sNovoImeFonta = "";
        public string Zadnjifolder = "";

        private bool bPomeranjeSvihKarakteraFonta = false;
        private bool bPomeranjeSvihKarakteraFonta2 = false;

        private bool bFontEncodingChanged = false;

        private FontKarakter fkPoslednji = null;
        private FontKarakter fkPoslednji2 = null;

        private int iRbrKarakteraCopy = 0;
        private int iRbrKarakteraCopy2 = 0;

        private int iPoslednjiKarakter = 32;
        private int iPoslednjiKarakter2 = 32;
        private int iSirinaNajsiregKaraktera = 0;
        private int iPozicijaNajsiregKaraktera = 0;
        private int iSirinaNajsiregKaraktera2 = 0;
        private int iPozicijaNajsiregKaraktera2 = 0;

        public bool bPromenaFonta = false;
        private bool bFont1 = true;
        private int iPoslednjiIndeksCmbFont = 0;
        private int iPoslednjiIndeksCmbFont2 = 0;
        private bool bPrviPutCompareFontsChecked = true;

        private List<KarakterCopy> karakterCopyBuffer = new List<KarakterCopy>();
        private List<KarakterCopy> karakterPasteBuffer = new List<KarakterCopy>();
        private List<KarakterCopy> karakterPasteBufferBekap = new List<KarakterCopy>();
        private bool bCopyBufferFont1 = true;
        private bool bPasteBufferFont1 = true;

        #region Initial forma

        /// <summary>
        /// Builds the form, then sets up the first editor's defaults: the fonts folder path with a
        /// trailing separator so file names can be appended directly, the starting size of the
        /// character settings panel, and Pomeri as the tool.
        /// </summary>
        public FontEditorForma()
        {
            InitializeComponent();
            Prevedi();

            DodajObjekte();
            sAppFolder = Path.Combine(Utils.DATA_FOLDER, "Fonts") + Path.DirectorySeparatorChar;
            displayobjects = new List<DisplayObject>();
            iSirinaFLPKarakteriPodesavanja = flpKarakteriPodesavanja.Width;
            iVisinaFLPKarakteriPodesavanja = flpKarakteriPodesavanja.Height;
            alatka = IzborAlata.Pomeri;

            // Wheel scrolling for both character lists is wired here; focus starts on the first
            // list.
            flpKarakteri.MouseWheel += flpKarakteri_MouseWheel;
            flpKarakteri2.MouseWheel += flpKarakteri2_MouseWheel;
            flpKarakteri.Focus();
            bFont1 = true;
        }

        #endregion

        /// <summary>
        /// Splits BojaPiksela into BojaPikselaBajtNiz. BojaPiksela is a plain public field, so this
        /// must be called after each change or the byte array keeps the old color.
        /// </summary>
        public void BojaPikselauBajtNiz()
        {
            BojaPikselaBajtNiz[0] = BojaPiksela.R;
            BojaPikselaBajtNiz[1] = BojaPiksela.G;
            BojaPikselaBajtNiz[2] = BojaPiksela.B;
        }

        /// <summary>
        /// Appends one byte array per entry of fontFajlovi, in order, so bFontBajtovi[i] matches
        /// fontFajlovi[i] only if the list was empty beforehand. A null fontFajlovi, or a file that
        /// can't be read, throws out of the loop and leaves the arrays already added in place.
        /// </summary>
        public void DodajFontove()
        {
            for (int i = 0; i < fontFajlovi.Length; i++)
            {
                DodajFontuNiz(fontFajlovi[i].Path);
            }
        }

        /// <summary>
        /// Reads the whole file and keeps only what DMVFile.removePrefixAndSuffix returns from it.
        /// </summary>
        private void DodajFontuNiz(string sFontFajl)
        {
            byte[] buffTemp = DMVFile.removePrefixAndSuffix(File.ReadAllBytes(sFontFajl));
            bFontBajtovi.Add(buffTemp);
        }

        /// <summary>
        /// Resizes the first editor's cells to fit panelPreview, resets every cell to one visible
        /// black layer and draws that empty grid. Pitch is the smaller of panel width over columns
        /// and panel height over rows. The cell side is 90% of the pitch, and one ninth of the side
        /// is added back as the gap. Example: a 640 x 320 panel with 32 x 16 cells gives pitch 20,
        /// side 18, gap 2, pitch 20. Pitch 5 gives side 4 and gap 0, so the cells touch. A panel
        /// smaller than the grid gives side 0, which is raised to 1.
        /// </summary>
        public void PraznaSlika()
        {
            panelPreview.Invalidate();
            int iSirina = panelPreview.Width / iSirinaDispleja;
            int iVisina = panelPreview.Height / iVisinaDispleja;
            iRazmakEdit = Math.Min(iSirina, iVisina);
            double dbSirK = (iRazmakEdit * 9.0 / 10.0);
            iSirKEdit = (int)Math.Floor(dbSirK);
            dbSirK = iSirKEdit / 9.0;
            int iFaktor = (int)Math.Floor(dbSirK);
            if (iSirKEdit == 0)
            {
                iSirKEdit = 1;
            }
            iRazmakEdit = iSirKEdit + iFaktor;
            grafika = panelPreview.CreateGraphics();
            // The bitmap covers exactly columns x rows cells of one pitch each, so it can be
            // smaller than the panel.
            Bitmap bitmap = new Bitmap(iSirinaDispleja * iRazmakEdit, iVisinaDispleja * iRazmakEdit);
            Color bojaZaBrisanje = Color.Black;
            Rectangle rectSlika = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            BitmapData bitmapdata = bitmap.LockBits(rectSlika, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            IntPtr iptrPocetnaAdresa = bitmapdata.Scan0;
            int iUkBajtovaSlike = bitmapdata.Stride * bitmap.Height;
            rgbValues = new byte[iUkBajtovaSlike];
            System.Runtime.InteropServices.Marshal.Copy(iptrPocetnaAdresa, rgbValues, 0, iUkBajtovaSlike);
            // Padding at the end of each scanline: GDI+ rounds the stride up to a multiple of 4
            // bytes. For example, a 15-pixel-wide bitmap needs 45 bytes per line, gets a stride of
            // 48 and has padding 3.
            int iDodatakStride = bitmapdata.Stride - (iSirinaDispleja * iRazmakEdit * 3);

            // Mid-gray fill; once the cells are painted black, it remains only in the gaps between
            // cells.
            for (int i = 0; i < rgbValues.Length; i++)
                rgbValues[i] = 128;

            int iRedniBroj = 0;
            for (int n = 0; n < iSirinaDispleja; n++)
            {
                for (int m = 0; m < iVisinaDispleja; m++)
                {
                    // Resets the cell model: position and size, then exactly one black layer,
                    // visible, at index 0, so Boje and Layers have matching entries as OsveziSliku
                    // requires.
                    displaypixel[m, n].pixel.glX = iSirK + n * iRazmakEdit;
                    displaypixel[m, n].pixel.glY = iSirK + m * iRazmakEdit;
                    displaypixel[m, n].pixel.duzina = iSirKEdit;
                    displaypixel[m, n].Layer = 0;
                    displaypixel[m, n].Boje.Clear();
                    displaypixel[m, n].Boje.Add(new byte[3]);
                    displaypixel[m, n].Layers.Clear();
                    displaypixel[m, n].Layers.Add(true);
                    iRedniBroj = (iVisinaDispleja - 1 - m) * iSirinaDispleja * 3 + n * 3;
                    for (int y = 0; y < iSirKEdit; y++)
                    {
                        for (int k = 0; k < iSirKEdit; k++)
                        {
                            // Byte offset of pixel (k, y) inside cell (m, n). It adds m full cell
                            // rows of pitch scanlines, y more scanlines, n cells of pitch pixels
                            // and k pixels, at 3 bytes per pixel, plus stride padding on every
                            // scanline.
                            int iPom = (m * (iSirinaDispleja * iRazmakEdit * 3 * iRazmakEdit + iDodatakStride * iRazmakEdit)) + (y * (iSirinaDispleja * iRazmakEdit * 3 + iDodatakStride)) + ((n * 3 * iRazmakEdit) + (k * 3));
                            rgbValues[iPom + 2] = 0;
                            rgbValues[iPom + 1] = 0;
                            rgbValues[iPom + 0] = 0;
                        }
                    }
                }
            }
            // The bitmap holds its own pixel memory, so the buffer is written back before
            // UnlockBits.
            System.Runtime.InteropServices.Marshal.Copy(rgbValues, 0, iptrPocetnaAdresa, iUkBajtovaSlike);
            bitmap.UnlockBits(bitmapdata);
            // GetHbitmap creates a new GDI bitmap. Selecting the old object back into the memory
            // DC makes SelectObject return that new bitmap, which DeleteObject then frees.
            IntPtr hdc = grafika.GetHdc();
            IntPtr hMemDC = CreateCompatibleDC(hdc);
            IntPtr hOld = SelectObject(hMemDC, bitmap.GetHbitmap());
            BitBlt(hdc, 0, 0, bitmap.Width, bitmap.Height, hMemDC, 0, 0, TernaryRasterOperations.SRCCOPY);
            IntPtr hOld2 = SelectObject(hMemDC, hOld);
            DeleteObject(hOld2);
            DeleteDC(hMemDC);
            grafika.ReleaseHdc(hdc);
        }

        /// <summary>
        /// Same sizing, reset and drawing as PraznaSlika, but for the second editor on
        /// panelPreview2, with its own display size and cell sizes; the gray fill overwrites the
        /// whole buffer.
        /// </summary>
        public void PraznaSlika2()
        {
            panelPreview2.Invalidate();
            int iSirina = panelPreview2.Width / iSirinaDispleja2;
            int iVisina = panelPreview2.Height / iVisinaDispleja2;
            iRazmakEdit2 = Math.Min(iSirina, iVisina);
            double dbSirK = (iRazmakEdit2 * 9.0 / 10.0);
            iSirKEdit2 = (int)Math.Floor(dbSirK);
            dbSirK = iSirKEdit2 / 9.0;
            int iFaktor = (int)Math.Floor(dbSirK);
            if (iSirKEdit2 == 0)
            {
                iSirKEdit2 = 1;
            }
            // Example: pitch 10 gives side 9 and gap 1, so the pitch stays 10.
            iRazmakEdit2 = iSirKEdit2 + iFaktor;
            grafika2 = panelPreview2.CreateGraphics();
            Bitmap bitmap = new Bitmap(iSirinaDispleja2 * iRazmakEdit2, iVisinaDispleja2 * iRazmakEdit2);
            Color bojaZaBrisanje = Color.Black;
            Rectangle rectSlika = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            BitmapData bitmapdata = bitmap.LockBits(rectSlika, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            IntPtr iptrPocetnaAdresa = bitmapdata.Scan0;
            int iUkBajtovaSlike = bitmapdata.Stride * bitmap.Height;
            rgbValues2 = new byte[iUkBajtovaSlike];
            int iDodatakStride = bitmapdata.Stride - (iSirinaDispleja2 * iRazmakEdit2 * 3);

            for (int i = 0; i < rgbValues2.Length; i++)
                rgbValues2[i] = 128;

            int iRedniBroj = 0;
            for (int n = 0; n < iSirinaDispleja2; n++)
            {
                for (int m = 0; m < iVisinaDispleja2; m++)
                {
                    displaypixel2[m, n].pixel.glX = iSirK2 + n * iRazmakEdit2;
                    displaypixel2[m, n].pixel.glY = iSirK2 + m * iRazmakEdit2;
                    displaypixel2[m, n].pixel.duzina = iSirKEdit2;
                    displaypixel2[m, n].Layer = 0;
                    displaypixel2[m, n].Boje.Clear();
                    displaypixel2[m, n].Boje.Add(new byte[3]);
                    displaypixel2[m, n].Layers.Clear();
                    displaypixel2[m, n].Layers.Add(true);
                    iRedniBroj = (iVisinaDispleja2 - 1 - m) * iSirinaDispleja2 * 3 + n * 3;
                    for (int y = 0; y < iSirKEdit2; y++)
                    {
                        for (int k = 0; k < iSirKEdit2; k++)
                        {
                            // Same offset formula as in PraznaSlika, using the second editor's
                            // sizes.
                            int iPom = (m * (iSirinaDispleja2 * iRazmakEdit2 * 3 * iRazmakEdit2 + iDodatakStride * iRazmakEdit2)) + (y * (iSirinaDispleja2 * iRazmakEdit2 * 3 + iDodatakStride)) + ((n * 3 * iRazmakEdit2) + (k * 3));
                            rgbValues2[iPom + 2] = 0;
                            rgbValues2[iPom + 1] = 0;
                            rgbValues2[iPom + 0] = 0;
                        }
                    }
                }
            }
            System.Runtime.InteropServices.Marshal.Copy(rgbValues2, 0, iptrPocetnaAdresa, iUkBajtovaSlike);
            bitmap.UnlockBits(bitmapdata);
            IntPtr hdc = grafika2.GetHdc();
            IntPtr hMemDC = CreateCompatibleDC(hdc);
            IntPtr hOld = SelectObject(hMemDC, bitmap.GetHbitmap());
            BitBlt(hdc, 0, 0, bitmap.Width, bitmap.Height, hMemDC, 0, 0, TernaryRasterOperations.SRCCOPY);
            IntPtr hOld2 = SelectObject(hMemDC, hOld);
            DeleteObject(hOld2);
            DeleteDC(hMemDC);
            grafika2.ReleaseHdc(hdc);
        }

        /// <summary>
        /// Repaints panelPreview from the first editor's grid without resetting it. It reuses
        /// iRazmakEdit and iSirKEdit from the last PraznaSlika, so the grid and the sizes must
        /// already be set; while the grid is null it does nothing.
        /// </summary>
        private void OsveziSliku()
        {
            if (displaypixel != null)
            {
                grafika = panelPreview.CreateGraphics();
                Bitmap bitmap = new Bitmap(iSirinaDispleja * iRazmakEdit, iVisinaDispleja * iRazmakEdit);
                Color bojaZaBrisanje = Color.Black;
                Rectangle rectSlika = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
                BitmapData bitmapData = bitmap.LockBits(rectSlika, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                IntPtr iptrPocetnaAdresa = bitmapData.Scan0;
                int iUkBajtovaSlike = bitmapData.Stride * bitmap.Height;
                rgbValues = new byte[iUkBajtovaSlike];
                // Padding per scanline, taken from the bitmap width, which is columns times pitch.
                int iDodatakStride = bitmapData.Stride - (bitmap.Width * 3);
                for (int i = 0; i < rgbValues.Length; i++)
                    rgbValues[i] = 128;
                int n, m;
                int iRedniBroj = 0;
                int iAdresaPocetka = 0;
                int iPomeranjeTekuciRed = 0;
                // Precomputed offsets: one cell row down (pitch scanlines), one cell right (pitch
                // pixels), and the jump from the end of a painted cell line to the start of the
                // same cell on the next scanline. Example: 32 columns at pitch 20, side 18 and no
                // padding give 38400, 60 and (640 - 18) * 3 = 1866. The 18 pixels take 54 bytes,
                // and 54 + 1866 = 1920, one scanline.
                int iPomeranjeZaVisinuKocke = (iSirinaDispleja * iRazmakEdit * 3 + iDodatakStride) * iRazmakEdit;
                int iPomeranjeZaSirinuKocke = 3 * iRazmakEdit;
                int iPomeranjeNaKraj = (iSirinaDispleja * iRazmakEdit - iSirKEdit) * 3 + iDodatakStride;
                byte bR = 0;
                byte bG = 0;
                byte bB = 0;
                byte[] nizBajtova = null;
                int iIndexSloja = 0;
                //[0,0] [0,1] .... [0,iSirinaDispleja]
                //[1,0] [1,1] .... [1,iSirinaDispleja]
                //......
                //[iVisinaDispleja,0] [iVisinaDispleja,1] .... [iVisinaDispleja,iSirinaDispleja]     
                for (n = 0; n < iSirinaDispleja; n++)
                {
                    for (m = 0; m < iVisinaDispleja; m++)
                    {
                        // Picks the highest visible layer, the last index whose Layers flag is
                        // true; flags [true, false, true, false] select index 2. If no flag is
                        // true it falls back to the last layer. An empty Layers list gives index
                        // -1, which fails on Boje.
                        iIndexSloja = displaypixel[m, n].Layers.Count - 1;
                        for (int p = displaypixel[m, n].Layers.Count - 1; p >= 0; p--)
                        {
                            if (displaypixel[m, n].Layers[p])
                            {
                                iIndexSloja = p;
                                break;
                            }
                        }

                        // Top-left byte of cell (m, n).
                        iRedniBroj = m * (iPomeranjeZaVisinuKocke) + n * iPomeranjeZaSirinuKocke;
                        // Boje entries are R, G, B, while the 24-bit bitmap stores each pixel as
                        // B, G, R in memory, so the writes below reverse the order.
                        nizBajtova = displaypixel[m, n].Boje[iIndexSloja];
                        bR = nizBajtova[0];
                        bG = nizBajtova[1];
                        bB = nizBajtova[2];
                        for (int y = 0; y < iSirKEdit; y++)
                        {
                            for (int k = 0; k < iSirKEdit; k++)
                            {
                                rgbValues[iRedniBroj + 2] = bR;
                                rgbValues[iRedniBroj + 1] = bG;
                                rgbValues[iRedniBroj + 0] = bB;
                                iRedniBroj += 3;
                            }
                            // Jump to this cell's start on the next scanline.
                            iRedniBroj += iPomeranjeNaKraj;
                        }
                    }
                }
                // Write the buffer back and blit it the same way as PraznaSlika, freeing the
                // HBITMAP made by GetHbitmap.
                System.Runtime.InteropServices.Marshal.Copy(rgbValues, 0, iptrPocetnaAdresa, iUkBajtovaSlike);
                bitmap.UnlockBits(bitmapData);
                IntPtr hdc = grafika.GetHdc();
                IntPtr hMemDC = CreateCompatibleDC(hdc);
                IntPtr hOld = SelectObject(hMemDC, bitmap.GetHbitmap());
                BitBlt(hdc, 0, 0, bitmap.Width, bitmap.Height, hMemDC, 0, 0, TernaryRasterOperations.SRCCOPY);
                IntPtr hOld2 = SelectObject(hMemDC, hOld);
                DeleteObject(hOld2);
                DeleteDC(hMemDC);
                grafika.ReleaseHdc(hdc);
            }
        }

        /// <summary>
        /// Second-editor version of OsveziSliku, drawing displaypixel2 onto panelPreview2 with
        /// iRazmakEdit2 and iSirKEdit2.
        /// </summary>
        private void OsveziSliku2()
        {
            if (displaypixel2 != null)
            {
                grafika2 = panelPreview2.CreateGraphics();
                Bitmap bitmap = new Bitmap(iSirinaDispleja2 * iRazmakEdit2, iVisinaDispleja2 * iRazmakEdit2);
                Color bojaZaBrisanje = Color.Black;
                Rectangle rectSlika = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
                BitmapData bitmapData = bitmap.LockBits(rectSlika, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                IntPtr iptrPocetnaAdresa = bitmapData.Scan0;
                int iUkBajtovaSlike = bitmapData.Stride * bitmap.Height;
                rgbValues2 = new byte[iUkBajtovaSlike];
                int iDodatakStride = bitmapData.Stride - (bitmap.Width * 3);
                for (int i = 0; i < rgbValues2.Length; i++)
                    rgbValues2[i] = 128;
                int n, m;
                int iRedniBroj = 0;
                int iAdresaPocetka = 0;
                int iPomeranjeTekuciRed = 0;
                int iPomeranjeZaVisinuKocke = (iSirinaDispleja2 * iRazmakEdit2 * 3 + iDodatakStride) * iRazmakEdit2;
                int iPomeranjeZaSirinuKocke = 3 * iRazmakEdit2;
                int iPomeranjeNaKraj = (iSirinaDispleja2 * iRazmakEdit2 - iSirKEdit2) * 3 + iDodatakStride;
                byte bR = 0;
                byte bG = 0;
                byte bB = 0;
                byte[] nizBajtova = null;
                int iIndexSloja = 0;
                //[0,0] [0,1] .... [0,iSirinaDispleja]
                //[1,0] [1,1] .... [1,iSirinaDispleja]
                //......
                //[iVisinaDispleja,0] [iVisinaDispleja,1] .... [iVisinaDispleja,iSirinaDispleja]     
                for (n = 0; n < iSirinaDispleja2; n++)
                {
                    for (m = 0; m < iVisinaDispleja2; m++)
                    {
                        // Same choice of topmost visible layer as for the first editor, with the
                        // same fallback to the last layer.
                        iIndexSloja = displaypixel2[m, n].Layers.Count - 1;
                        for (int p = displaypixel2[m, n].Layers.Count - 1; p >= 0; p--)
                        {
                            if (displaypixel2[m, n].Layers[p])
                            {
                                iIndexSloja = p;
                                break;
                            }
                        }

                        iRedniBroj = m * (iPomeranjeZaVisinuKocke) + n * iPomeranjeZaSirinuKocke;
                        nizBajtova = displaypixel2[m, n].Boje[iIndexSloja];
                        bR = nizBajtova[0];
                        bG = nizBajtova[1];
                        bB = nizBajtova[2];
                        for (int y = 0; y < iSirKEdit2; y++)
                        {
                            for (int k = 0; k < iSirKEdit2; k++)
                            {
                                // Bytes go in B, G, R memory order, as in OsveziSliku.
                                rgbValues2[iRedniBroj + 2] = bR;
                                rgbValues2[iRedniBroj + 1] = bG;
                                rgbValues2[iRedniBroj + 0] = bB;
                                iRedniBroj += 3;
                            }
                            iRedniBroj += iPomeranjeNaKraj;
                        }
                    }
                }
                System.Runtime.InteropServices.Marshal.Copy(rgbValues2, 0, iptrPocetnaAdresa, iUkBajtovaSlike);
                bitmap.UnlockBits(bitmapData);
                IntPtr hdc = grafika2.GetHdc();
                IntPtr hMemDC = CreateCompatibleDC(hdc);
                IntPtr hOld = SelectObject(hMemDC, bitmap.GetHbitmap());
                BitBlt(hdc, 0, 0, bitmap.Width, bitmap.Height, hMemDC, 0, 0, TernaryRasterOperations.SRCCOPY);
                IntPtr hOld2 = SelectObject(hMemDC, hOld);
                DeleteObject(hOld2);
                DeleteDC(hMemDC);
                grafika2.ReleaseHdc(hdc);
            }
        }

        /// <summary>
        /// Asks for a Windows font for the first editor, passing zero as both iVertikala and
        /// iHorizontala.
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
        /// Runs two dialogs in sequence: the font dialog, then FontEncodingDialog filled with the
        /// same entries as cmbFontEncodings, with the first one preselected. Cancelling either
        /// dialog leaves the font lists unchanged, but ZapamtiFont runs at the end in every case.
        /// </summary>
        private void CrtajWindowsFont(int iVertikala, int iHorizontala)
        {
            fontDialog1.Font = fontTrenutni;
            fontDialog1.AllowScriptChange = true;
            if (fontDialog1.ShowDialog() == DialogResult.OK)
            {
                FontEncodingDialog fed = new FontEncodingDialog();
                // The encoding dialog receives this form; iOdabraniFontEnkoding, a public field,
                // is read after it closes.
                fed.forma = this;
                for (int i = 0; i < cmbFontEncodings.Items.Count; i++)
                {
                    fed.cmbFontEncodings.Items.Add(cmbFontEncodings.Items[i]);
                }
                if (fed.cmbFontEncodings.Items.Count > 0)
                {
                    fed.cmbFontEncodings.SelectedIndex = 0;
                }
                if (fed.ShowDialog() == DialogResult.OK)
                {
                    fontTrenutni = fontDialog1.Font;
                    // The new name goes into both editors' font lists, so either side can select
                    // it.
                    cmbFont.Items.Add(fontTrenutni.Name);
                    cmbFont2.Items.Add(fontTrenutni.Name);
                    // Comparing needs at least two entries in cmbFont.
                    if (cmbFont.Items.Count > 1)
                    {
                        CompareFontsToolStripMenuItem.Enabled = true;
                    }
                    // The file name is the new list index, zero-padded to three digits, followed
                    // by the font name. Example: the fourth entry for a font named Mono becomes
                    // 003Mono.dnt.
                    sFontovi.Add((cmbFont.Items.Count - 1).ToString().PadLeft(3, '0') + fontTrenutni.Name + ".dnt");
                    iRbrFonta = cmbFont.Items.Count - 1;
                    // Characters are drawn before the new entry is selected in cmbFont. The
                    // preview then takes flpKarakteri.Controls[0], which throws if drawing left
                    // that panel empty.
                    CrtajKaraktereWindowsFont(iVertikala, iHorizontala, iOdabraniFontEnkoding);
                    cmbFont.SelectedIndex = iRbrFonta;
                    PrikaziKarakterPreview(flpKarakteri.Controls[0]);
                }
            }
            ZapamtiFont();
        }

        /// <summary>
        /// Component container and controls of the form. Names ending in 2 belong to the second
        /// editor and mirror the first editor's panel, preview, settings and menus.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.FontDialog fontDialog1;
        private System.Windows.Forms.FlowLayoutPanel flpKarakteriPodesavanja;
        private System.Windows.Forms.Panel panelKarakteriPodesavanja;
        private System.Windows.Forms.Label lFont;
        private System.Windows.Forms.Label lEncoding;
        public System.Windows.Forms.ComboBox cmbFontEncodings;
        private System.Windows.Forms.Label lLastCharacter;
        public System.Windows.Forms.ComboBox cmbFont;
        private System.Windows.Forms.NumericUpDown numPoslednjiKarakter;
        private System.Windows.Forms.GroupBox gbShiftCharacters;
        private System.Windows.Forms.Button btnPrihvatiPomeranjeFonta;
        private System.Windows.Forms.Button btnPomeriDole;
        private System.Windows.Forms.Button btnPomeriDesno;
        private System.Windows.Forms.Button btnPomeriLevo;
        private System.Windows.Forms.Button btnPomeriGore;
        private System.Windows.Forms.CheckBox cbProporcionalan;
        private System.Windows.Forms.NumericUpDown numSirinaFonta;
        private System.Windows.Forms.Label lCharacterHeight;
        private System.Windows.Forms.NumericUpDown numVisinaFonta;
        private System.Windows.Forms.Label lCharacterWidth;
        private System.Windows.Forms.Panel panelPreview;
        private System.Windows.Forms.FlowLayoutPanel flpKarakteri;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.RadioButton rbCrtaj;
        private System.Windows.Forms.RadioButton rbPomeri;
        private System.Windows.Forms.GroupBox gbWidestCharacter;
        private System.Windows.Forms.Label lWidestCharacterHeight;
        private System.Windows.Forms.Label lWidestCharacterWidth;
        private System.Windows.Forms.Label lWidestWidth;
        private System.Windows.Forms.Label lWidestPosition;
        private System.Windows.Forms.GroupBox gbFont;
        private System.Windows.Forms.GroupBox gbCharacter;
        private System.Windows.Forms.Label lWidestName;
        private System.Windows.Forms.Label lWidestCharacterName;
        private System.Windows.Forms.FlowLayoutPanel flpKarakteriPodesavanja2;
        private System.Windows.Forms.Panel panelKarakteriPodesavanja2;
        private System.Windows.Forms.GroupBox gbFont2;
        private System.Windows.Forms.Label lFont2;
        private System.Windows.Forms.CheckBox cbProporcionalan2;
        private System.Windows.Forms.GroupBox gbWidestCharacter2;
        private System.Windows.Forms.Label lWidestName2;
        private System.Windows.Forms.Label lWidestCharacterName2;
        private System.Windows.Forms.Label lWidestPosition2;
        private System.Windows.Forms.Label lWidestWidth2;
        private System.Windows.Forms.Label lWidestCharacterHeight2;
        private System.Windows.Forms.Label lWidestCharacterWidth2;
        private System.Windows.Forms.NumericUpDown numPoslednjiKarakter2;
        public System.Windows.Forms.ComboBox cmbFont2;
        private System.Windows.Forms.Label lEncoding2;
        private System.Windows.Forms.Label lLastCharacter2;
        public System.Windows.Forms.ComboBox cmbFontEncodings2;
        private System.Windows.Forms.GroupBox gbCharacter2;
        private System.Windows.Forms.GroupBox gbShiftCharacters2;
        private System.Windows.Forms.Button btnPrihvatiPomeranjeFonta2;
        private System.Windows.Forms.Button btnPomeriDole2;
        private System.Windows.Forms.Button btnPomeriDesno2;
        private System.Windows.Forms.Button btnPomeriLevo2;
        private System.Windows.Forms.Button btnPomeriGore2;
        private System.Windows.Forms.RadioButton rbCrtaj2;
        private System.Windows.Forms.RadioButton rbPomeri2;
        private System.Windows.Forms.Label lCharacterWidth2;
        private System.Windows.Forms.NumericUpDown numVisinaFonta2;
        private System.Windows.Forms.Label lCharacterHeight2;
        private System.Windows.Forms.NumericUpDown numSirinaFonta2;
        private System.Windows.Forms.Panel panelPreview2;
        private System.Windows.Forms.FlowLayoutPanel flpKarakteri2;
        private System.Windows.Forms.Panel panelFont;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem FontFiletoolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem CompareFontsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SaveFontToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SaveFontAsNewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem RenameCurrentFontToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem DeleteCurrentFontToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ImportDntFontToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ImportWindowsFontToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ExportDntFontToolStripMenuItem;
        private System.Windows.Forms.Panel panelFont2;
        private System.Windows.Forms.MenuStrip menuStrip2;
        private System.Windows.Forms.ToolStripMenuItem FontFiletoolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem SaveFontToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem SaveFontAsNewToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem RenameCurrentFontToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem DeleteCurrentFontToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem ImportDntFontToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem ImportWindowsFontToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem ExportDntFontToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem scrollFontsSimultaneouslyToolStripMenuItem;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel8;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel7;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel6;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel5;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel4;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel10;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel9;
    }
}
