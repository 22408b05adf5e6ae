/*
 * A form for editing a text display object. The constructor reads the display's width and height
 * from settings. It builds a grid of per-cell pixel records and one display object that covers
 * every cell, and it fills a combo box with eight rolling directions. PraznaSlika clears the
 * preview: it recomputes each cell's position on the bitmap, resets each cell's colour and layer
 * stacks to a single entry, zeroes that cell's square in the rgbValues buffer, then copies the
 * buffer into bmpSlika and blits it onto grafika through GDI. PraznaSlika only reads bmpSlika,
 * rect, rgbValues, bytes, grafika and the spacing fields, so they must be set before it runs.
 * PodesiEnkoding maps the encoding setting to a code page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using DisplayStudio2017.Properties;

namespace DisplayStudio2017;

public partial class PropText : Form
{
    private bool bNumLeftEntered;

    private bool bNumTopEntered;

    /// <summary>
    /// Raster operation codes passed to BitBlt. SRCCOPY is the standard GDI code that copies the
    /// source rectangle straight onto the destination.
    /// </summary>
    public enum TernaryRasterOperations
    {
        SRCCOPY = 13369376
    }

    /// <summary>
    /// Tool choices. No member has an explicit value, so each is numbered by its position from
    /// zero, and reordering members changes any integer stored or compared elsewhere.
    /// </summary>
    public enum IzborAlata
    {
        NONE,
        PAINTCELL,
        ERASE,
        FILL,
        DOTS,
        LINE,
        EYEDROPPER,
        ZOOMIN,
        ZOOMOUT,
        WATERDROP,
        SELECTION,
        MOVERECT,
        Olovka,
        Linija,
        Popuni,
        Selektuj,
        Pomeri,
        PokupiBoju
    }

    /// <summary>
    /// Kinds of display object. As with IzborAlata, values follow declaration order, so TEKST is 0
    /// and HorizontalnaLinija is 9.
    /// </summary>
    public enum TipTeksta
    {
        TEKST,
        VREME,
        DATUM,
        TEMPERATURA,
        LINIJA,
        Tekst,
        Vreme,
        Datum,
        Temperatura,
        HorizontalnaLinija
    }

    public const ushort keyDownBit = 128;

    private string sLanguage = null;

    /// <summary>
    /// Default English captions. They are plain fields rather than constants, so they can be
    /// reassigned before they are read.
    /// </summary>
    private string sAddBackground = "Add Background";

    private string sRemoveBackground = "Remove background";

    private string sAddText = "Add Text";

    private string sAddTime = "Add Time";

    private string sAddDate = "Add Date";

    private string sAddTemperature = "Add Temperature";

    private string sAddLine = "Add Line";

    private string sAddHorizontalLine = "Add Line";

    private string sRemoveObject = "Remove Object";

    private string sCenterObject = "Center Object";

    private string sZoomPlus = "Zoom Plus";

    private string sZoomMinus = "Zoom Minus";

    private string sLabelText = "Text:";

    private string sLabelFormat = "Format:";

    private string sObjectText = "Text";

    private string sObjectTime = "Time";

    private string sObjectDate = "Date";

    private string sObjectTemperature = "Temperature";

    private string sObjectHorizontalLine = "Horizontal Line";

    /// <summary>
    /// The constructor adds the eight rolling-direction captions to cmbRollingType in this order,
    /// so selected index 0 means right to left and 7 means the down-left diagonal.
    /// </summary>
    private string sRollingRightToLeft = "Right to left";

    private string sRollingLeftToRight = "Left to right";

    private string sRollingUpToDown = "Up to down";

    private string sRollingDownToUp = "Down to up";

    private string sRollingUpRightDiagonal = "UpRight Diagonal";

    private string sRollingUpLeftDiagonal = "UpLeft Diagonal";

    private string sRollingDownRightDiagonal = "DownRight Diagonal";

    private string sRollingDownLeftDiagonal = "DownLeft Diagonal";

    public bool isBacgroundSelectionShow = false;

    private bool bFormLoad = false;

    public List<string> sFontovi = new();

    public List<byte[]> bFontovi = new();

    public List<DMVFile> backgroundImageList = new();

    public List<bool> bSirokFont = new();

    /// <summary>
    /// Colour chosen for painting. BojaPikselaBajtNiz mirrors it as R, G, B bytes only after
    /// BojaPikselauBajtNiz has been called.
    /// </summary>
    public Color BojaPiksela;

    public byte[] BojaPikselaBajtNiz = new byte[3];

    /// <summary>
    /// Zero-filled three-byte colour array. The constructor hands this same array instance to every
    /// pixel coordinate it creates.
    /// </summary>
    private readonly byte[] CrnaBojaBajtNiz = new byte[3];

    public MainForm mainform;

    public DisplejObjekat TrenutniDO;

    /// <summary>
    /// Display size in cells, starting at 1 until the constructor loads it from settings.
    /// displaypixel and Layer are allocated from these values once, so changing them later does not
    /// resize those grids.
    /// </summary>
    public int iSirinaDispleja = 1;

    public int iVisinaDispleja = 1;

    private int iSirinaFonta;

    private int iVisinaFonta;

    public Bitmap bmpTekstPanel;

    /// <summary>
    /// Starts as code page 1252, the same value PodesiEnkoding picks for setting 0.
    /// </summary>
    private Encoding defaultEnkoding = Encoding.GetEncoding(1252);

    /// <summary>
    /// Assigned only by PodesiEnkoding, and only when the setting is 3 or more.
    /// </summary>
    private Encoding enkoding;

    private int codePage;

    public List<int> iFontEncodings = new();

    private int iRedniBrKar;

    private int iTrenutnaPozKar;

    private int iVisinaTeksta;

    /// <summary>
    /// Side length, in bitmap pixels, of the square drawn for each display cell.
    /// </summary>
    private int iSirK;

    private int iSirR;

    /// <summary>
    /// Distance in bitmap pixels from the start of one cell to the start of the next. The gap
    /// between cells is iRazmak minus iSirK.
    /// </summary>
    private int iRazmak;

    private Graphics grafika = null;

    /// <summary>
    /// Copy of bmpSlika's 24-bit pixel rows that PraznaSlika edits and then copies back into the
    /// bitmap. It must hold at least bytes entries.
    /// </summary>
    private byte[] rgbValues;

    private int iPoz;

    /// <summary>
    /// Indexed [row, column]. Each entry keeps its position and size on the bitmap plus a stack of
    /// colours and layer flags.
    /// </summary>
    public DisplayPixel[,] displaypixel;

    private List<DisplayObject> displayobjects;

    private DisplayObject displayobject;

    private int iLayer;

    private int[,] Layer;

    private IzborAlata alatka;

    private Point koordinata;

    private SolidBrush sbCetka;

    private bool[,] PixelsChecked;

    private SolidBrush FillCetka;

    private int iXGL;

    private int iYGL;

    private int iXDD;

    private int iYDD;

    private Rectangle kSelektovanje;

    private int iXPomeranje;

    private int iYPomeranje;

    private int iXPomeranjeStari;

    private int iYPomeranjeStari;

    private int iXPomeranjeNovi;

    private int iYPomeranjeNovi;

    private int iXTrenutniPiksel;

    private int iYTrenutniPiksel;

    private int iXRazlikaNovi;

    private int iYRazlikaNovi;

    private int iXRazlikaStari;

    private int iYRazlikaStari;

    private SolidBrush sbPomeranje;

    private int iTrenutniLayer;

    private SolidBrush sbStariPiksel;

    private bool bPreskoci;

    private int iLayerPomeranje;

    private DisplayPixel[] Nizpiksela;

    private Color[] Nizbojapiksela;

    private int Sloj;

    private int SlojPred;

    private bool bPromenaSloja = true;

    private bool bPomeranje = true;

    public bool bNewLayer = true;

    private int iWidth;

    private int iHeight;

    private TipTeksta tipteksta;

    private Bitmap bmpSlika;

    private Rectangle rect;

    private System.Drawing.Imaging.BitmapData bmpData;

    private IntPtr ptr;

    /// <summary>
    /// Number of bytes PraznaSlika copies from rgbValues into the locked bitmap.
    /// </summary>
    private int bytes;

    private Bitmap bmpizfajla;

    private int iXpozProba;

    private int iYpozProba;

    public int indeksPozadine = -1;

    private int iNumLeftPredhodno;

    private int iNumTopPredhodno;

    /// <summary>
    /// Where bmpSlika's top-left corner lands on grafika when PraznaSlika blits it.
    /// </summary>
    private int iPocetnaX;

    private int iPocetnaY;

    private bool bNumZoomEntered;

    private bool bNumTextColorEntered;

    /// <summary>
    /// When true, PraznaSlika leaves a gap of iSirinaRazdvajaca pixels after each segment of
    /// iSirinaSegmenta columns or iVisinaSegmenta rows.
    /// </summary>
    public bool bSegmentacijaDispleja = true;

    /// <summary>
    /// When true, PraznaSlika clears only the cells that fall inside a cross shape in the bitmap.
    /// </summary>
    public bool bOblikKrsta;

    /// <summary>
    /// Segment sizes in cells. Zero means no separators along that axis, and PraznaSlika checks for
    /// zero before dividing by these values.
    /// </summary>
    public int iSirinaSegmenta;

    public int iVisinaSegmenta;

    /// <summary>
    /// Segment counts. PraznaSlika uses the width count to add iBrojSegmenataPoSirini separators'
    /// worth of bytes to every scanline.
    /// </summary>
    public int iBrojSegmenataPoSirini;

    public int iBrojSegmenataPoVisini;

    public decimal dOdnosRazmakRazdvajac = 2m;

    private int iSirinaRazdvajaca;

    /// <summary>
    /// Extra bytes at the end of each bitmap scanline beyond its pixel data. It is added every time
    /// an offset steps to the next scanline.
    /// </summary>
    private int iRazlikaStrideFrejm;

    /// <summary>
    /// Background colour components, each starting at 255.
    /// </summary>
    public byte RbojaPozadine = byte.MaxValue;

    public byte GbojaPozadine = byte.MaxValue;

    public byte BbojaPozadine = byte.MaxValue;

    public DisplejObjekat doPrelaz;

    public DMVFile[] DMVFontFiles;

    public bool bIzborBojeOtvoren;

    private BackgroundSelection backgroundselection;

    private string sAppFolder = "";

    private IContainer components = null;

    public NumericUpDown numLoop;

    private Label labelLoop;

    public NumericUpDown numFreeze;

    public CheckBox cbLoopAfterWipe;

    private Label labelLoopAfterWipe;

    private Label labelDuration;

    public CheckBox cbBlinking;

    private Label labelBlinking;

    public NumericUpDown numTop;

    private Label labelTop;

    public NumericUpDown numLeft;

    public NumericUpDown numZoom;

    private Label labelZoom;

    public ComboBox cmbFont;

    private Label labelFont;

    private Button btnOK;

    private Button btnCancel;

    public Panel panelPodloga;

    private Button btnAddBackground;

    public CheckBox cbRolling;

    private Label labelRolling;

    public ComboBox cmbRollingType;

    private Label labelRollingType;

    private Button btnRemoveBackground;

    public ComboBox cmbRollingSpeed;

    private Label labelRollingSpeed;

    private Label labelTenofSecond;

    public ContextMenuStrip contextMenuStrip1;

    private Button btnCrtajTekst;

    private Button btnZoomMinus;

    private Button btnZoomPlus;

    private GroupBox gbPanelObjectProperties;

    private GroupBox gbPanelProperties;

    private Label labelText;

    private GroupBox gbText;

    private Button btnUkloniTekst;

    private GroupBox gbBackground;

    private GroupBox gbZoom;

    public Panel panelPreview;

    private Button btnTemperatura;

    private Button btnDatum;

    private Button btnVreme;

    public ComboBox cmbFormatTemperatura;

    public ComboBox cmbFormatDatum;

    private Button btnLinija;

    public ComboBox cmbObjects;

    public ComboBox cmbFormatVreme;

    private Button btnCenterObject;

    private GroupBox gbCenterObject;

    private ErrorProvider errorProvider1;

    private Label labelTextDisplayObjectName;

    public TextBox tbName;

    private Panel panelPreviewPodloga;

    private FlowLayoutPanel flowLayoutPanel3;

    private FlowLayoutPanel flowLayoutPanel1;

    private FlowLayoutPanel flowLayoutPanel2;

    private FlowLayoutPanel flowLayoutPanel6;

    private FlowLayoutPanel flowLayoutPanel5;

    private FlowLayoutPanel flowLayoutPanel4;

    private FlowLayoutPanel flowLayoutPanel8;

    private FlowLayoutPanel flowLayoutPanel13;

    private FlowLayoutPanel flowLayoutPanel12;

    private FlowLayoutPanel flowLayoutPanel11;

    private FlowLayoutPanel flowLayoutPanel10;

    private FlowLayoutPanel flowLayoutPanel9;

    private FlowLayoutPanel flowLayoutPanel7;

    public CheckBox cbRollAndStop;

    public TextBox tbTextObjekta;

    private FlowLayoutPanel flpTextColor;

    private Label label1;

    public Button btnTextColor;

    public NumericUpDown numTextColor;

    private Label labelLeft;

    [DllImport("user32.dll")]
    public static extern ushort GetKeyState(short nVirtKey);

    /// <summary>
    /// Copies a rectangle of pixels from one device context to another. PraznaSlika calls it with
    /// SRCCOPY.
    /// </summary>
    [DllImport("gdi32.dll")]
    public static extern bool BitBlt(IntPtr hObject, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hObjSource, int nXSrc, int nYSrc, TernaryRasterOperations dwRop);

    /// <summary>
    /// Drawing surface for PraznaSlika. It must be non-null when that method runs, because its
    /// device context is taken without a check.
    /// </summary>
    public Graphics Grafika
    {
        get
        {
            return grafika;
        }
        set
        {
            grafika = value;
        }
    }

    public PropText()
    {
        InitializeComponent();
        // Prevedi runs before the rolling captions are read, so the combo box shows whatever text
        // those fields hold once it returns.
        Prevedi();
        cmbRollingType.Items.Clear();
        cmbRollingType.Items.Add(sRollingRightToLeft);
        cmbRollingType.Items.Add(sRollingLeftToRight);
        cmbRollingType.Items.Add(sRollingUpToDown);
        cmbRollingType.Items.Add(sRollingDownToUp);
        cmbRollingType.Items.Add(sRollingUpRightDiagonal);
        cmbRollingType.Items.Add(sRollingUpLeftDiagonal);
        cmbRollingType.Items.Add(sRollingDownRightDiagonal);
        cmbRollingType.Items.Add(sRollingDownLeftDiagonal);
        iSirinaDispleja = Settings.Default.SirinaDispleja;
        iVisinaDispleja = Settings.Default.VisinaDispleja;
        displayobjects = new List<DisplayObject>();
        displayobject = new DisplayObject();
        displayobject.Pixelcoordinates = new List<KoordinataPiksela>();
        // Both grids are indexed [row, column], so height is the first dimension.
        displaypixel = new DisplayPixel[iVisinaDispleja, iSirinaDispleja];
        Layer = new int[iVisinaDispleja, iSirinaDispleja];
        // The outer loop walks columns and the inner loop walks rows. The coordinate list is
        // therefore ordered column by column: (0,0), (0,1), and so on, then (1,0).
        for (var i = 0; i < iSirinaDispleja; i++)
        {
            for (var j = 0; j < iVisinaDispleja; j++)
            {
                // Each cell gets its own empty lists. PraznaSlika later fills them with a base
                // colour and a base layer flag.
                displaypixel[j, i].Boje = new List<byte[]>();
                displaypixel[j, i].Layers = new List<bool>();
                var pikselKoordinata = default(KoordinataPiksela);
                pikselKoordinata.X = i;
                pikselKoordinata.Y = j;
                pikselKoordinata.Boje = CrnaBojaBajtNiz;
                displayobject.Pixelcoordinates.Add(pikselKoordinata);
            }
        }
        // The single object covering every cell becomes the first entry of displayobjects.
        displayobjects.Add(displayobject);
        // Index 0 makes right to left the initial rolling direction.
        cmbRollingType.SelectedIndex = 0;
        // The trailing backslash lets a font file name be appended directly.
        sAppFolder = $"{Utils.DATA_FOLDER}\\Fonts\\";
    }

    /// <summary>
    /// Copies BojaPiksela's red, green and blue into BojaPikselaBajtNiz in that order. It
    /// overwrites the existing array rather than allocating a new one, so any code holding that
    /// array sees the new colour.
    /// </summary>
    public void BojaPikselauBajtNiz()
    {
        BojaPikselaBajtNiz[0] = BojaPiksela.R;
        BojaPikselaBajtNiz[1] = BojaPiksela.G;
        BojaPikselaBajtNiz[2] = BojaPiksela.B;
    }

    /// <summary>
    /// Maps the Enkoding setting to a code page: 0 gives 1252, 1 gives 1250, 2 gives 1251, and 3 or
    /// more gives 1250 plus the setting, so 4 gives 1254. Only settings of 3 or more also set
    /// enkoding; for 0 to 2 it keeps its previous value.
    /// </summary>
    private void PodesiEnkoding()
    {
        if (Settings.Default.Enkoding == 0)
        {
            defaultEnkoding = Encoding.GetEncoding(1252);
        }
        if (Settings.Default.Enkoding == 1)
        {
            defaultEnkoding = Encoding.GetEncoding(1250);
        }
        if (Settings.Default.Enkoding == 2)
        {
            defaultEnkoding = Encoding.GetEncoding(1251);
        }
        // The conditions do not overlap, so at most one branch applies. A negative setting matches
        // none of them and leaves both encodings unchanged.
        if (Settings.Default.Enkoding >= 3)
        {
            defaultEnkoding = Settings.Default.Enkoding + 1250 == 1259 ? Encoding.GetEncoding("iso-8859-3") : Encoding.GetEncoding(1250 + Settings.Default.Enkoding);
            // Setting 9 sets enkoding and defaultEnkoding to iso-8859-3 rather than a code page
            // number.
            if (Settings.Default.Enkoding + 1250 == 1259)
            {
                enkoding = Encoding.GetEncoding("iso-8859-3");
            }
            else
            {
                enkoding = Encoding.GetEncoding(Settings.Default.Enkoding + 1250);
            }
        }
    }

    /// <summary>
    /// GDI device-context and object calls that PraznaSlika uses to blit the bitmap.
    /// </summary>
    [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
    private static extern IntPtr CreateCompatibleDC([In] IntPtr hdc);

    [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
    private static extern bool DeleteDC([In] IntPtr hdc);

    [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
    private static extern IntPtr SelectObject([In] IntPtr hdc, [In] IntPtr hgdiobj);

    [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
    private static extern bool DeleteObject([In] IntPtr hObject);

    /// <summary>
    /// Win32 INI-file read and write calls, bound to their Unicode entry points.
    /// </summary>
    [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, string lpReturnString, int nSize, string lpFilename);

    [DllImport("KERNEL32.DLL", EntryPoint = "WritePrivateProfileStringW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    private static extern int WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFilename);

    /// <summary>
    /// Clears the preview to an empty display. For each cell it resets geometry and stacks and
    /// zeroes the cell's square of pixels in rgbValues; then it pushes the buffer into bmpSlika and
    /// draws it onto grafika. Four branches cover plain or segmented spacing combined with a full
    /// or cross shape.
    /// </summary>
    public void PraznaSlika()
    {
        // Locks the bitmap as 24-bit pixels, three bytes each; every offset below assumes that
        // size.
        bmpData = bmpSlika.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
        ptr = bmpData.Scan0;
        if (!bSegmentacijaDispleja)
        {
            var BajtNiz = rgbValues;
            var iBrObj = 0;
            // Bytes in one row of cells: one scanline (iSirinaDispleja*iRazmak*3 plus padding)
            // times iRazmak scanlines. With width 2, iRazmak 4 and no padding, that is 24*4 = 96.
            var iVrednostRed = (iSirinaDispleja * iRazmak * 3 + iRazlikaStrideFrejm) * iRazmak;
            // Bytes from one cell's left edge to the next cell's left edge along a scanline.
            var iVrednostStuba = 3 * iRazmak;
            // After a cell's iSirK pixels on one scanline, this skip reaches the same column on
            // the next scanline: the scanline length minus 3*iSirK. With the numbers above and
            // iSirK 3, that is 24 - 9 = 15.
            var iVrednostStubaOstatak = (iSirinaDispleja * iRazmak - iSirK) * 3 + iRazlikaStrideFrejm;
            if (!bOblikKrsta)
            {
                for (var iSirinaPloce = 0; iSirinaPloce < iSirinaDispleja; iSirinaPloce++)
                {
                    for (var iVisinaPloce = 0; iVisinaPloce < iVisinaDispleja; iVisinaPloce++)
                    {
                        // A cell's position in bitmap pixels is its index times iRazmak, and its
                        // drawn size is iSirK.
                        displaypixel[iVisinaPloce, iSirinaPloce].pixel.glX = iSirinaPloce * iRazmak;
                        displaypixel[iVisinaPloce, iSirinaPloce].pixel.glY = iVisinaPloce * iRazmak;
                        displaypixel[iVisinaPloce, iSirinaPloce].pixel.duzina = iSirK;
                        // Each cell restarts at layer 0 with one zero colour and one true layer
                        // flag, so later layers stack on top of this base entry.
                        displaypixel[iVisinaPloce, iSirinaPloce].Layer = 0;
                        displaypixel[iVisinaPloce, iSirinaPloce].Boje.Clear();
                        displaypixel[iVisinaPloce, iSirinaPloce].Boje.Add(new byte[3]);
                        displaypixel[iVisinaPloce, iSirinaPloce].Layers.Clear();
                        displaypixel[iVisinaPloce, iSirinaPloce].Layers.Add(true);
                        // The cell's square starts after the rows of cells above it plus its
                        // column offset. For row 1, column 1 with the numbers above, that is 96 +
                        // 12 = 108. After 9 bytes and the 15-byte skip, the next scanline starts
                        // at 132, which is 108 plus the 24-byte scanline.
                        iBrObj = iVisinaPloce * iVrednostRed + iSirinaPloce * iVrednostStuba;
                        for (var iMatricaVisina = 0; iMatricaVisina < iSirK; iMatricaVisina++)
                        {
                            for (var iMatricaSirina = 0; iMatricaSirina < iSirK; iMatricaSirina++)
                            {
                                BajtNiz[iBrObj + 2] = 0;
                                BajtNiz[iBrObj + 1] = 0;
                                BajtNiz[iBrObj] = 0;
                                iBrObj += 3;
                            }
                            iBrObj += iVrednostStubaOstatak;
                        }
                    }
                }
            }
            else
            {
                for (var iSirinaPloce = 0; iSirinaPloce < iSirinaDispleja; iSirinaPloce++)
                {
                    for (var iVisinaPloce = 0; iVisinaPloce < iVisinaDispleja; iVisinaPloce++)
                    {
                        // Geometry and stacks are reset for every cell, inside the cross or not;
                        // only the bitmap clearing is limited to the cross.
                        displaypixel[iVisinaPloce, iSirinaPloce].pixel.glX = iSirinaPloce * iRazmak;
                        displaypixel[iVisinaPloce, iSirinaPloce].pixel.glY = iVisinaPloce * iRazmak;
                        displaypixel[iVisinaPloce, iSirinaPloce].pixel.duzina = iSirK;
                        displaypixel[iVisinaPloce, iSirinaPloce].Layer = 0;
                        displaypixel[iVisinaPloce, iSirinaPloce].Boje.Clear();
                        displaypixel[iVisinaPloce, iSirinaPloce].Boje.Add(new byte[3]);
                        displaypixel[iVisinaPloce, iSirinaPloce].Layers.Clear();
                        displaypixel[iVisinaPloce, iSirinaPloce].Layers.Add(true);
                        // The cross test uses thirds of iVisinaDispleja on both axes. Columns in
                        // the middle third are cleared in every row, while columns in the first
                        // and last thirds are cleared only in the middle third of rows. With
                        // height 9, columns 3 to 5 are cleared fully, columns 0 to 2 and 6 to 8
                        // only in rows 3 to 5, and columns 9 and up are not cleared.
                        if ((iSirinaPloce < iVisinaDispleja / 3 & (iVisinaPloce >= iVisinaDispleja / 3 & iVisinaPloce < 2 * iVisinaDispleja / 3)) | (iSirinaPloce >= iVisinaDispleja / 3 & iSirinaPloce < 2 * iVisinaDispleja / 3) | (iSirinaPloce >= 2 * iVisinaDispleja / 3 & iSirinaPloce < iVisinaDispleja & (iVisinaPloce >= iVisinaDispleja / 3 & iVisinaPloce < 2 * iVisinaDispleja / 3)))
                        {
                            iBrObj = iVisinaPloce * iVrednostRed + iSirinaPloce * iVrednostStuba;
                            for (var iMatricaVisina = 0; iMatricaVisina < iSirK; iMatricaVisina++)
                            {
                                for (var iMatricaSirina = 0; iMatricaSirina < iSirK; iMatricaSirina++)
                                {
                                    BajtNiz[iBrObj + 2] = 0;
                                    BajtNiz[iBrObj + 1] = 0;
                                    BajtNiz[iBrObj] = 0;
                                    iBrObj += 3;
                                }
                                iBrObj += iVrednostStubaOstatak;
                            }
                        }
                    }
                }
            }
        }
        else
        {
            var BajtNiz = rgbValues;
            var iBrObj = 0;
            var iVrednostRed = (iSirinaDispleja * iRazmak * 3 + iRazlikaStrideFrejm) * iRazmak;
            var iVrednostStuba = 3 * iRazmak;
            // Segmented scanlines are wider by iBrojSegmenataPoSirini separators, and this
            // per-scanline skip includes those bytes.
            var iVrednostStubaOstatak = (iSirinaDispleja * iRazmak - iSirK + iBrojSegmenataPoSirini * iSirinaRazdvajaca) * 3 + iRazlikaStrideFrejm;
            if (!bOblikKrsta)
            {
                for (var iSirinaPloce = 0; iSirinaPloce < iSirinaDispleja; iSirinaPloce++)
                {
                    for (var iVisinaPloce = 0; iVisinaPloce < iVisinaDispleja; iVisinaPloce++)
                    {
                        if (iSirinaSegmenta > 0)
                        {
                            // Adds one separator for each completed segment before this column.
                            // With iRazmak 4, iSirinaSegmenta 8 and a 2-pixel separator, column 9
                            // lands at 36 + 1*2 = 38.
                            displaypixel[iVisinaPloce, iSirinaPloce].pixel.glX = iSirinaPloce * iRazmak + (iSirinaPloce / iSirinaSegmenta * iSirinaRazdvajaca);
                        }
                        else
                        {
                            displaypixel[iVisinaPloce, iSirinaPloce].pixel.glX = iSirinaPloce * iRazmak;
                        }
                        // Rows are offset the same way, using iVisinaSegmenta and the same
                        // separator width.
                        if (iVisinaSegmenta > 0)
                        {
                            displaypixel[iVisinaPloce, iSirinaPloce].pixel.glY = iVisinaPloce * iRazmak + (iVisinaPloce / iVisinaSegmenta * iSirinaRazdvajaca);
                        }
                        else
                        {
                            displaypixel[iVisinaPloce, iSirinaPloce].pixel.glY = iVisinaPloce * iRazmak;
                        }
                        displaypixel[iVisinaPloce, iSirinaPloce].pixel.duzina = iSirK;
                        displaypixel[iVisinaPloce, iSirinaPloce].Layer = 0;
                        displaypixel[iVisinaPloce, iSirinaPloce].Boje.Clear();
                        displaypixel[iVisinaPloce, iSirinaPloce].Boje.Add(new byte[3]);
                        displaypixel[iVisinaPloce, iSirinaPloce].Layers.Clear();
                        displaypixel[iVisinaPloce, iSirinaPloce].Layers.Add(true);
                        // The cell's byte offset is the full rows of cells above it, plus the
                        // separator bands of iSirinaRazdvajaca scanlines above it, plus its column
                        // offset, plus the separator bytes to its left. The branches below drop
                        // the terms for an axis whose segment size is zero, which also keeps the
                        // division by that size from running.
                        if (iSirinaSegmenta > 0 & iVisinaSegmenta > 0)
                        {
                            iBrObj = (iVisinaPloce * ((iSirinaDispleja * iRazmak * 3 + (iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3) + iRazlikaStrideFrejm) * iRazmak)) + ((iVisinaPloce / iVisinaSegmenta) * ((iSirinaDispleja * iRazmak * 3 + (iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3) + iRazlikaStrideFrejm) * iSirinaRazdvajaca)) + (iSirinaPloce * iVrednostStuba) + ((iSirinaPloce / iSirinaSegmenta) * iSirinaRazdvajaca * 3);
                        }
                        if (iSirinaSegmenta > 0 & iVisinaSegmenta == 0)
                        {
                            iBrObj = (iVisinaPloce * ((iSirinaDispleja * iRazmak * 3 + (iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3) + iRazlikaStrideFrejm) * iRazmak)) + (iSirinaPloce * iVrednostStuba) + ((iSirinaPloce / iSirinaSegmenta) * iSirinaRazdvajaca * 3);
                        }
                        if (iSirinaSegmenta == 0 & iVisinaSegmenta > 0)
                        {
                            iBrObj = (iVisinaPloce * ((iSirinaDispleja * iRazmak * 3 + (iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3) + iRazlikaStrideFrejm) * iRazmak)) + ((iVisinaPloce / iVisinaSegmenta) * ((iSirinaDispleja * iRazmak * 3 + (iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3) + iRazlikaStrideFrejm) * iSirinaRazdvajaca)) + (iSirinaPloce * iVrednostStuba);
                        }
                        // Both segment sizes zero: there is no separator term.
                        if (iSirinaSegmenta == 0 & iVisinaSegmenta == 0)
                        {
                            iBrObj = (iVisinaPloce * ((iSirinaDispleja * iRazmak * 3 + (iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3) + iRazlikaStrideFrejm) * iRazmak)) + (iSirinaPloce * iVrednostStuba);
                        }
                        for (var iMatricaVisina = 0; iMatricaVisina < iSirK; iMatricaVisina++)
                        {
                            for (var iMatricaSirina = 0; iMatricaSirina < iSirK; iMatricaSirina++)
                            {
                                BajtNiz[iBrObj + 2] = 0;
                                BajtNiz[iBrObj + 1] = 0;
                                BajtNiz[iBrObj] = 0;
                                iBrObj += 3;
                            }
                            iBrObj += iVrednostStubaOstatak;
                        }
                    }
                }
            }
            else
            {
                for (var iSirinaPloce = 0; iSirinaPloce < iSirinaDispleja; iSirinaPloce++)
                {
                    for (var iVisinaPloce = 0; iVisinaPloce < iVisinaDispleja; iVisinaPloce++)
                    {
                        if (iSirinaSegmenta > 0)
                        {
                            displaypixel[iVisinaPloce, iSirinaPloce].pixel.glX = iSirinaPloce * iRazmak + (iSirinaPloce / iSirinaSegmenta * iSirinaRazdvajaca);
                        }
                        else
                        {
                            displaypixel[iVisinaPloce, iSirinaPloce].pixel.glX = iSirinaPloce * iRazmak;
                        }
                        if (iVisinaSegmenta > 0)
                        {
                            displaypixel[iVisinaPloce, iSirinaPloce].pixel.glY = iVisinaPloce * iRazmak + (iVisinaPloce / iVisinaSegmenta * iSirinaRazdvajaca);
                        }
                        else
                        {
                            displaypixel[iVisinaPloce, iSirinaPloce].pixel.glY = iVisinaPloce * iRazmak;
                        }
                        displaypixel[iVisinaPloce, iSirinaPloce].pixel.duzina = iSirK;
                        displaypixel[iVisinaPloce, iSirinaPloce].Layer = 0;
                        displaypixel[iVisinaPloce, iSirinaPloce].Boje.Clear();
                        displaypixel[iVisinaPloce, iSirinaPloce].Boje.Add(new byte[3]);
                        displaypixel[iVisinaPloce, iSirinaPloce].Layers.Clear();
                        displaypixel[iVisinaPloce, iSirinaPloce].Layers.Add(true);
                        // Same cross test as the unsegmented branch. Only cells inside the cross
                        // have their square cleared, using the segmented offsets.
                        if ((iSirinaPloce < iVisinaDispleja / 3 & (iVisinaPloce >= iVisinaDispleja / 3 & iVisinaPloce < 2 * iVisinaDispleja / 3)) | (iSirinaPloce >= iVisinaDispleja / 3 & iSirinaPloce < 2 * iVisinaDispleja / 3) | (iSirinaPloce >= 2 * iVisinaDispleja / 3 & iSirinaPloce < iVisinaDispleja & (iVisinaPloce >= iVisinaDispleja / 3 & iVisinaPloce < 2 * iVisinaDispleja / 3)))
                        {
                            if (iSirinaSegmenta > 0 & iVisinaSegmenta > 0)
                            {
                                iBrObj = (iVisinaPloce * ((iSirinaDispleja * iRazmak * 3 + (iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3) + iRazlikaStrideFrejm) * iRazmak)) + ((iVisinaPloce / iVisinaSegmenta) * ((iSirinaDispleja * iRazmak * 3 + (iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3) + iRazlikaStrideFrejm) * iSirinaRazdvajaca)) + (iSirinaPloce * iVrednostStuba) + ((iSirinaPloce / iSirinaSegmenta) * iSirinaRazdvajaca * 3);
                            }
                            if (iSirinaSegmenta > 0 & iVisinaSegmenta == 0)
                            {
                                iBrObj = (iVisinaPloce * ((iSirinaDispleja * iRazmak * 3 + (iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3) + iRazlikaStrideFrejm) * iRazmak)) + (iSirinaPloce * iVrednostStuba) + ((iSirinaPloce / iSirinaSegmenta) * iSirinaRazdvajaca * 3);
                            }
                            if (iSirinaSegmenta == 0 & iVisinaSegmenta > 0)
                            {
                                iBrObj = (iVisinaPloce * ((iSirinaDispleja * iRazmak * 3 + (iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3) + iRazlikaStrideFrejm) * iRazmak)) + ((iVisinaPloce / iVisinaSegmenta) * ((iSirinaDispleja * iRazmak * 3 + (iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3) + iRazlikaStrideFrejm) * iSirinaRazdvajaca)) + (iSirinaPloce * iVrednostStuba);
                            }
                            if (iSirinaSegmenta == 0 & iVisinaSegmenta == 0)
                            {
                                iBrObj = (iVisinaPloce * ((iSirinaDispleja * iRazmak * 3 + (iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3) + iRazlikaStrideFrejm) * iRazmak)) + (iSirinaPloce * iVrednostStuba);
                            }
                            for (var iMatricaVisina = 0; iMatricaVisina < iSirK; iMatricaVisina++)
                            {
                                for (var iMatricaSirina = 0; iMatricaSirina < iSirK; iMatricaSirina++)
                                {
                                    BajtNiz[iBrObj + 2] = 0;
                                    BajtNiz[iBrObj + 1] = 0;
                                    BajtNiz[iBrObj] = 0;
                                    iBrObj += 3;
                                }
                                iBrObj += iVrednostStubaOstatak;
                            }
                        }
                    }
                }
            }
        }
        // Writes the whole buffer back to the locked bitmap before unlocking. All of bytes is
        // copied, not just the cleared squares, so the rest of rgbValues must already hold the
        // intended picture.
        Marshal.Copy(rgbValues, 0, ptr, bytes);
        bmpSlika.UnlockBits(bmpData);
        IntPtr hdc;
        // The device context stays held until ReleaseHdc, so grafika must not be used for drawing
        // in between.
        hdc = grafika.GetHdc();
        var hdc2 = CreateCompatibleDC(hdc);
        // GetHbitmap creates a new GDI bitmap from bmpSlika. Selecting it into a memory DC lets
        // BitBlt read from it, and SelectObject returns the bitmap the DC held before.
        var hBitmap = SelectObject(hdc2, bmpSlika.GetHbitmap());
        BitBlt(hdc, iPocetnaX, iPocetnaY, bmpSlika.Width, bmpSlika.Height, hdc2, 0, 0, TernaryRasterOperations.SRCCOPY);
        // Selecting the previous bitmap back detaches the GDI bitmap from the DC and returns its
        // handle, which is then deleted; GDI does not delete an object while it is selected.
        var hObject = SelectObject(hdc2, hBitmap);
        DeleteObject(hObject);
        // The memory DC is deleted and the Graphics DC released last, the reverse of the order in
        // which they were obtained.
        DeleteDC(hdc2);
        grafika.ReleaseHdc(hdc);
    }
}
