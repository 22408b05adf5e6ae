/*
 * Partial Windows Forms editor form for display media. The shown part sets up the form's state,
 * translates its user-interface texts from INI files, and slices or joins raw frame byte arrays.
 * The constructor runs InitializeComponent, then Prevedi, then fills the media-type combo box.
 * That order matters because Prevedi overwrites the default English strings and menu texts, and
 * the combo box must receive the translated names. Prevedi reads Settings.ini through the static
 * INI helpers, which wrap the kernel32 profile-string functions. It then reads the lng_ file for
 * the chosen language. FrameBajtovi and IskopirajIzNiza treat bAnimacijaBajtovi as frames of equal
 * size stored back to back.
 */
#region Using
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
#endregion

namespace DisplayStudio2017
{
    public partial class MediaEditor : Form
    {
        /// <summary>
        /// Null until Prevedi reads the Language key from Settings.ini. It is then used to build
        /// the file name lng_&lt;language&gt;.ini. If the key is absent it stays null, string
        /// concatenation turns it into nothing, and the name becomes lng_.ini.
        /// </summary>
        private string sLanguage = null;
        /// <summary>
        /// The string fields from here down hold default English texts. Each one is replaced only
        /// when the language file's Strings section has a key with the matching name, checked in
        /// Prevedi. sCurrentLoop has no such branch, so it keeps its default.
        /// </summary>
        private string sCurrentFrame = "Frame";
        private string sCurrentLoop = "Loop";
        /// <summary>
        /// These three names are added to tsMediaType in the constructor after Prevedi has run, so
        /// the combo box shows the translated versions.
        /// </summary>
        private string sAnimationsComboBox = "Animations";
        private string sWipesComboBox = "Wipes";
        private string sImagesComboBox = "Images";
        private string sConvertThisFile = "Convert this file?";
        private string sDoYouWantToConvertThisFile = "Do you want to convert this file to display resolution?";
        private string sHeight = "Height";
        private string sWidth = "Width";
        private string sImageFileResolutionNotProportional = "Image file resolution is not proportional to display resolution.";
        private string sSaveMediaText = "Do you want to save media?";
        private string sSaveMediaCaption = "Save media?";
        private string sSaveElementAsNew = "Save As New:";
        private string sRenameElement = "Rename:";
        private string sCutToolStripMenuItem = "Cut";
        private string sCopyToolStripMenuItem = "Copy";
        private string sPasteToolStripMenuItem = "Paste";
        private string sDeleteToolStripMenuItem = "Delete";
        private string sExportFrameAsImageToolStripMenuItem = "Export Frame as Image";
        private string sImportImageAsFrameToolStripMenuItem = "Import Frame As Image";

        /// <summary>
        /// Mask that IsKeyPressed tests against the value returned by GetKeyState. The key counts
        /// as pressed only when this bit (value 128) is set.
        /// </summary>
        public const ushort keyDownBit = 128;

        public MainForm mainform;
        private bool bFormaPrikazana = false;
        public string Zadnjifolder = "";
        public string sPutanja = "";
        public string sNovoImeMedija = "";
        public IzdvajanjeFrejmova IzdFr = null;
        private double dOdnosStranica = 1d;
        private int iMinimalnaSirinaFrejmaNaListi = 100;
        private int iMaksimalnaSirinaFrejmaNaListi = 200;
        private FrameKontrola fkPoslednji = null;
        private List<FrameCopy> frameCopyBuffer = new List<FrameCopy>();
        private List<FrameCopy> framePasteBuffer = new List<FrameCopy>();
        private int iNovaSirina = 1;
        private int iNovaVisina = 1;
        private int iSirinaFrameKontrole = 0;
        private int iVisinaFrameKontrole = 0;
        public byte[] bBMPZaglavlje = null;
        public string sImeMedija = null;
        public string sImeFajlaMedija = null;
        public List<string> sImenaAnimacija = null;
        public List<string> sImenaPrelaza = null;
        public List<string> sImenaSlika = null;
        /// <summary>
        /// Frames stored one after another with no gap, each iBrojBajtovaFrejma bytes long.
        /// FrameBajtovi cuts frame n out of it at offset n times that size.
        /// </summary>
        private byte[] bAnimacijaBajtovi = null;
        /// <summary>
        /// Size in bytes of one frame inside bAnimacijaBajtovi. FrameBajtovi multiplies the frame
        /// index by it to find the frame's offset.
        /// </summary>
        public int iBrojBajtovaFrejma = 0;
        public int iRbrFrejma = -1;
        public int tipDispleja;
        private bool bMedijIzmenjen = false;
        public int iPoslednjiIndeksMediaType = 0;
        public int iPoslednjiIndeksMediaElement = 0;
        public int iSirinaDispleja = 0;
        public int iVisinaDispleja = 0;
        private bool bFormLoad = false;
        private int iWidth = 0;
        private int iHeight = 0;
        private int iSirK = 0;
        private int iSirR = 0;
        private int iRazmak = 0;
        private int iPocetnaX = 0;
        private int iPocetnaY = 0;
        private int Sloj = 0;
        private int UkupnoPostojecihSlojeva = 0;
        private DisplayPixel[,] displaypixel;
        private Bitmap bmpSlika = null;
        private Rectangle rect = default(Rectangle);
        private BitmapData bmpData = null;
        private IntPtr ptr = IntPtr.Zero;
        private int bytes = 0;
        private byte[] rgbValues = null;
        private Graphics grafika;
        private int[,] Layer;
        private IzborAlata alatka;
        private Point koordinata;
        private int iXPomeranje = 0;
        private int iYPomeranje = 0;
        private int iXPomeranjeStari = 0;
        private int iYPomeranjeStari = 0;
        private int iXPomeranjeNovi = 0;
        private int iYPomeranjeNovi = 0;
        public byte[] BojaPikselaPrva = new byte[3];
        public byte[] BojaPikselaDruga = new byte[3];
        private int iXPocetakSelekcija = -1;
        private int iYPocetakSelekcija = -1;
        private int iXDuzinaSelekcija = 0;
        private int iYDuzinaSelekcija = 0;
        private int iXPomerajSelekcije = 0;
        private int iYPomerajSelekcije = 0;
        private int iXPomerajOdPocetkaSelekcije = 0;
        private int iYPomerajOdPocetkaSelekcije = 0;
        private int iXPocetakSelekcijaPasteBuffer = -1;
        private int iYPocetakSelekcijaPasteBuffer = -1;
        private int iXDuzinaSelekcijaPasteBuffer = 0;
        private int iYDuzinaSelekcijaPasteBuffer = 0;
        private DisplayObject displayobject = null;
        private DisplayObject displayobjectPasteBuffer = null;
        private bool bPrvoPomeranje = true;
        private bool bUZoniSelekcije = false;
        private Font fontTrenutni = null;
        public bool bTextDijalogOtvoren = false;
        private bool bNoviObjekat = false;
        private int iWidthPreview = 0;
        private int iHeightPreview = 0;
        private int iSirKPreview = 0;
        private int iSirRPreview = 0;
        private int iRazmakPreview = 0;
        private int iPocetnaXPreview = 0;
        private int iPocetnaYPreview = 0;
        private Bitmap bmpSlikaPreview = null;
        private Rectangle rectPreview = default(Rectangle);
        private BitmapData bmpDataPreview = null;
        private IntPtr ptrPreview = IntPtr.Zero;
        private int bytesPreview = 0;
        private byte[] rgbValuesPreview = null;
        private Graphics grafikaPreview;
        private byte[] buffPreview = null;
        private int iBitmapSirinaIzdvajanjeFrejmaPreview = 0;
        private Bitmap FrameIzdvajanjeFrejmaPreview = null;
        private MemoryStream msIzdvajanjeFrejmaPreview = null;
        private byte[] bPraznaSlikaPreview = null;
        private byte[] bZaglavljePreview = null;
        public bool bSegmentacijaDispleja = true;
        public bool bOblikKrsta = false;
        public int iSirinaSegmenta = 6;
        public int iVisinaSegmenta = 16;
        public int iBrojSegmenataPoSirini = 0;
        public int iBrojSegmenataPoVisini = 0;
        public decimal dOdnosRazmakRazdvajac = new decimal(2);
        private int iSirinaRazdvajaca = 10;
        private int iRazlikaStrideFrejmPreview = 0;
        private int iRazlikaStrideBuffPreview = 0;
        private long ticks1 = 0L;
        private long ticks2 = 0L;
        private long interval = 0L;
        private long frekvencija = 0L;
        private double periodaFrejma = 0d;
        private double FPS = 0d;
        private bool bFrameByFrameMode = false;
        private int iTrenutniFrejm = 0;
        private int iLoop = 0;
        private bool bTimerPlayPauziran = false;
        private bool bTimerFramePauziran = false;
        private bool bFLPFrejmoviFocus = true;
        private bool bPanelCrtanjeFocus = false;
        private TekstSaIzboromFonta tsif = null;
        private bool bFrejmoviVecIzlistani = false;
        public bool bBojeGrayscaleLevaOtvoren = false;
        public bool bBojeGrayscaleDesnaOtvoren = false;
        public bool bIzborBojeOtvoren = false;
        public List<DMVFile> imageFiles;
        public List<DMVFile> wipeFiles;
        public List<DMVFile> animationFiles;

        private System.ComponentModel.IContainer components = null;
        private SplitContainer splitContainerFrejmLista;
        private SplitContainer splitContainer2;
        public FlowLayoutPanel flpFrejmovi;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem saveMediaToolStripMenuItem;
        private ToolStripMenuItem saveMediaAsNewToolStripMenuItem;
        private ToolStripMenuItem renameCurrentMediaToolStripMenuItem;
        private ToolStripMenuItem deleteCurrentMediaToolStripMenuItem;
        private ToolStripMenuItem importMediaToolStripMenuItem;
        private ToolStripMenuItem exportMediaToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;
        public ToolStripComboBox tsMediaType;
        public ToolStripComboBox tsMediaElements;
        private TrackBar Slajder;
        private Label labelCurrentFrame;
        private RadioButton rbStop;
        private RadioButton rbFrame;
        private RadioButton rbPlay;
        private Panel panelPreview;
        private RadioButton rbPopuni;
        private RadioButton rbObelezi;
        private RadioButton rbCrtaj;
        private RadioButton rbPomeri;
        private Panel panelCrtanje;
        private ToolStripMenuItem newMediaToolStripMenuItem;
        private Button btnOduzmiFrejm;
        private Button btnDodajFrejm;
        private Button btnRedo;
        private Button btnUndo;
        private Button btnText;
        private Panel panelAlatke;
        private Timer timerFrame;
        private Timer timerPlay;
        private Label labelFrameRate;
        public ComboBox cmbFrameRate;
        private Panel panelCrtanjePodloga;
        private Button btnZoomPlus;
        private Button btnZoomMinus;
        private FlowLayoutPanel flowLayoutPanel1;
        private Button btnSave;
        private Panel panel1;
        public RadioButton rbOdaberiBoju;
        public Button btnDrugaBoja;
        public Button btnPrvaBoja;

        public event OnSaveMedia Saved;

        /// <summary>
        /// Builds the controls, translates them, creates the empty image, wipe and animation lists,
        /// and prepares a display object with an empty pixel list. The steps depend on their order,
        /// as explained below.
        /// </summary>
        public MediaEditor()
        {
            // Must come first: Prevedi writes the Text of menu items and passes this.Controls to
            // Prevod. Both would still be null before the designer code has created them.
            InitializeComponent();
            // Runs before the combo box items are added at the end of the constructor. That way
            // sAnimationsComboBox, sWipesComboBox and sImagesComboBox already hold the language
            // file's values when they are shown.
            Prevedi();
            imageFiles = new List<DMVFile>();
            wipeFiles = new List<DMVFile>();
            animationFiles = new List<DMVFile>();
            // The current font starts as the font of the first-colour button, so fontTrenutni is
            // never null after construction.
            fontTrenutni = btnPrvaBoja.Font;
            // The editor shows and plays 30 fps, the rate a medium put on a list starts with
            // (FrameRate 1), until another is chosen.
            cmbFrameRate.SelectedIndex = 1;
            // The items are added in the fixed order animations, wipes, images. Index 0, 1 and 2
            // of tsMediaType therefore always mean these three in that order.
            tsMediaType.Items.Add(sAnimationsComboBox);
            tsMediaType.Items.Add(sWipesComboBox);
            tsMediaType.Items.Add(sImagesComboBox);
            
            // Created with a non-null, empty Pixelcoordinates list, so coordinates can be added to
            // it without first creating the list.
            displayobject = new DisplayObject();
            displayobject.Pixelcoordinates = new List<KoordinataPiksela>();
        }

       

        #region Metode vezane za prevodjenje programa

        /// <summary>
        /// Translation runs in two passes. The first pass reads the Settings section of
        /// Settings.ini: it takes the language name and decides whether Prevod shows identifiers or
        /// the language's texts for all controls. The second pass reads the Strings section of
        /// lng_&lt;language&gt;.ini and overwrites the form title, menu texts and string fields
        /// whose keys match.
        /// </summary>
        private void Prevedi()
        {
            // Inicijalizacija potrebnih varijabli
            string sNotExistText = "???";
            // "???" is the default passed to every lookup. A key that is listed but returns no
            // value therefore shows up on screen as ??? instead of an empty text.
            string sNotExist = sNotExistText;
            Prevod Prevod;

            // Both INI files are looked up in the Languages subfolder of Utils.DATA_FOLDER.
            string sUtilsPath = Utils.DATA_FOLDER + @"\Languages";
            string sLanguagesFile = sUtilsPath + @"\Settings.ini";

            // Ucitavanje kategorija u listu
            List<string> categories = GetCategories(sLanguagesFile);

            // Ucitavanje kljuceva iz kategorije
            List<string> keys = GetKeys(sLanguagesFile, "Settings");

            // Keys are handled in the order they appear in the Settings section. If Identifiers
            // comes before Language, Prevod.Prevedi is called while sLanguage is still null,
            // although the second pass later still uses the language that was read.
            foreach (string item in keys)
            {
                // Ucitavanje postojeceg jezika
                if (item == "Language")
                {
                    // The read value is kept even when it is the ??? default. In that case the
                    // second pass looks for lng_???.ini.
                    sLanguage = GetIniFileString(sLanguagesFile, "Settings", item, sNotExist);
                }

                // Prevodjenje identifikatora na verziju sa identifikatorima, ako je ukljucena ta opcija. U suprotnom
                // se program prevodi na jezik postavljen u INI fajlu.
                if (item == "Identifiers")
                {
                    // Only the exact text "1" turns identifier mode on. Any other value, including
                    // the ??? default, translates the controls into sLanguage instead.
                    if (GetIniFileString(sLanguagesFile, "Settings", item, sNotExist) == "1")
                    {
                        Prevod = new Prevod();
                        Prevod.Identifikatori(this.Controls);
                    }
                    else
                    {
                        Prevod = new Prevod();
                        Prevod.Prevedi(sLanguage, this.Controls);
                    }
                }
            }

            // Ucitavanje kategorija u listu
            sLanguagesFile = sUtilsPath + @"\lng_" + sLanguage + ".ini";
            categories = GetCategories(sLanguagesFile);

            // Ucitavanje kljuceva iz kategorije
            keys = GetKeys(sLanguagesFile, "Strings");

            // Keys without a matching branch are ignored. If a key appears more than once, the
            // lookup returns the same value each time, so the result does not change.
            foreach (string item in keys)
            {
                if (item == "sMediaEditor")
                {
                    // The lookup value becomes the form's caption, the title bar text.
                    this.Text = GetIniFileString(sLanguagesFile, "Strings", item, sNotExist);
                }
                else if (item == "sSaveElementAsNew")
                {
                    sSaveElementAsNew = GetIniFileString(sLanguagesFile, "Strings", item, sNotExist);
                }
                else if (item == "sRenameElement")
                {
                    sRenameElement = GetIniFileString(sLanguagesFile, "Strings", item, sNotExist);
                }
                else if (item == "sAnimationsComboBox")
                {
                    sAnimationsComboBox = GetIniFileString(sLanguagesFile, "Strings", item, sNotExist);
                }
                else if (item == "sWipesComboBox")
                {
                    sWipesComboBox = GetIniFileString(sLanguagesFile, "Strings", item, sNotExist);
                }
                else if (item == "sImagesComboBox")
                {
                    sImagesComboBox = GetIniFileString(sLanguagesFile, "Strings", item, sNotExist);
                }
                else if (item == "sConvertThisFile")
                {
                    sConvertThisFile = GetIniFileString(sLanguagesFile, "Strings", item, sNotExist);
                }
                else if (item == "sDoYouWantToConvertThisFile")
                {
                    sDoYouWantToConvertThisFile = GetIniFileString(sLanguagesFile, "Strings", item, sNotExist);
                }
                else if (item == "sHeight")
                {
                    sHeight = GetIniFileString(sLanguagesFile, "Strings", item, sNotExist);
                }
                else if (item == "sWidth")
                {
                    sWidth = GetIniFileString(sLanguagesFile, "Strings", item, sNotExist);
                }
                else if (item == "sImageFileResolutionNotProportional")
                {
                    sImageFileResolutionNotProportional = GetIniFileString(sLanguagesFile, "Strings", item, sNotExist);
                }
                else if (item == "sSaveMediaText")
                {
                    sSaveMediaText = GetIniFileString(sLanguagesFile, "Strings", item, sNotExist);
                }
                else if (item == "sSaveMediaCaption")
                {
                    sSaveMediaCaption = GetIniFileString(sLanguagesFile, "Strings", item, sNotExist);
                }
                else if (item == "sCurrentFrame")
                {
                    sCurrentFrame = GetIniFileString(sLanguagesFile, "Strings", item, sNotExist);
                }
                else if (item == "fileToolStripMenuItem")
                {
                    // Menu items are translated by setting their Text directly. The Cut, Copy,
                    // Paste, Delete, Export and Import texts below are only stored in fields, to
                    // be used wherever those items are built.
                    fileToolStripMenuItem.Text = GetIniFileString(sLanguagesFile, "Strings", item, sNotExist);
                }
                else if (item == "exitToolStripMenuItem")
                {
                    exitToolStripMenuItem.Text = GetIniFileString(sLanguagesFile, "Strings", item, sNotExist);
                }
                else if (item == "newMediaToolStripMenuItem")
                {
                    newMediaToolStripMenuItem.Text = GetIniFileString(sLanguagesFile, "Strings", item, sNotExist);
                }
                else if (item == "saveMediaToolStripMenuItem")
                {
                    saveMediaToolStripMenuItem.Text = GetIniFileString(sLanguagesFile, "Strings", item, sNotExist);
                }
                else if (item == "saveMediaAsNewToolStripMenuItem")
                {
                    saveMediaAsNewToolStripMenuItem.Text = GetIniFileString(sLanguagesFile, "Strings", item, sNotExist);
                }
                else if (item == "renameCurrentMediaToolStripMenuItem")
                {
                    renameCurrentMediaToolStripMenuItem.Text = GetIniFileString(sLanguagesFile, "Strings", item, sNotExist);
                }
                else if (item == "deleteCurrentMediaToolStripMenuItem")
                {
                    deleteCurrentMediaToolStripMenuItem.Text = GetIniFileString(sLanguagesFile, "Strings", item, sNotExist);
                }
                else if (item == "importMediaToolStripMenuItem")
                {
                    importMediaToolStripMenuItem.Text = GetIniFileString(sLanguagesFile, "Strings", item, sNotExist);
                }
                else if (item == "exportMediaToolStripMenuItem")
                {
                    exportMediaToolStripMenuItem.Text = GetIniFileString(sLanguagesFile, "Strings", item, sNotExist);
                }
                else if (item == "sCutToolStripMenuItem")
                {
                    sCutToolStripMenuItem = GetIniFileString(sLanguagesFile, "Strings", item, sNotExist);
                }
                else if (item == "sCopyToolStripMenuItem")
                {
                    sCopyToolStripMenuItem = GetIniFileString(sLanguagesFile, "Strings", item, sNotExist);
                }
                else if (item == "sPasteToolStripMenuItem")
                {
                    sPasteToolStripMenuItem = GetIniFileString(sLanguagesFile, "Strings", item, sNotExist);
                }
                else if (item == "sDeleteToolStripMenuItem")
                {
                    sDeleteToolStripMenuItem = GetIniFileString(sLanguagesFile, "Strings", item, sNotExist);
                }
                else if (item == "sExportFrameAsImageToolStripMenuItem")
                {
                    sExportFrameAsImageToolStripMenuItem = GetIniFileString(sLanguagesFile, "Strings", item, sNotExist);
                }
                else if (item == "sImportImageAsFrameToolStripMenuItem")
                {
                    sImportImageAsFrameToolStripMenuItem = GetIniFileString(sLanguagesFile, "Strings", item, sNotExist);
                }
            }
        }

        #endregion

        #region Metode vezane za obradu .INI fajla

        /// <summary>
        /// Binds the wide-character (W) export explicitly. With CharSet.Unicode and ExactSpelling,
        /// the marshaller passes UTF-16 strings and does not search for an A or W suffix.
        /// </summary>
        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", CallingConvention = CallingConvention.StdCall, 
               CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true)]
        static extern int GetPrivateProfileString(string lpAppName, string lpKeyName,
                                                  string lpDefault, string lpReturnString, int nSize, string lpFilename);
        [DllImport("KERNEL32.DLL", EntryPoint = "WritePrivateProfileStringW", CallingConvention = CallingConvention.StdCall,
               CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true)]
        static extern int WritePrivateProfileString(string lpAppName, string lpKeyName,
                                                    string lpString, string lpFilename);

        /// <summary>
        /// Returns the key's state as a 16-bit value. IsKeyPressed reads one bit of it.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern ushort GetKeyState(short nVirtKey);

        [DllImport("gdi32.dll")]
        public static extern bool BitBlt(IntPtr hObject, int nXDest, int nYDest, int nWidth, int nHeight,
                                         IntPtr hObjSource, int nXSrc, int nYSrc, TernaryRasterOperations dwRop);

        [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
        static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
        static extern bool DeleteDC(IntPtr hdc);

        [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
        static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

        [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
        static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Metoda za ucitavanja kategorija iz INI fajla.
        /// </summary>
        /// <param name="iniFile">Putanja do INI fajla.</param>
        /// <returns>Lista kategorija iz INI fajla.</returns>
        private static List<string> GetCategories(string iniFile)
        {
            // The buffer is made of 65536 spaces. With a null section and key, the API writes
            // every section name, each ending in a null character, with an extra null after the
            // last one. Example: sections Settings and Strings give "Settings\0Strings\0\0"
            // followed by the remaining spaces. Split('\0') produces Settings, Strings, an empty
            // piece and the run of spaces.
            string returnString = new string(' ', 65536);
            GetPrivateProfileString(null, null, null, returnString, 65536, iniFile);
            List<string> result = new List<string>(returnString.Split('\0'));
            // Drops the two trailing pieces from the split, the empty string between the final
            // nulls and the leftover spaces, so only real section names remain. In the two-section
            // example, four pieces become two.
            result.RemoveRange(result.Count - 2, 2);
            return result;
        }

        /// <summary>
        /// Metoda za ucitavanja ID-tekst parova iz izabrane kategorije INI fajla.
        /// </summary>
        /// <param name="iniFile">Putanja do INI fajla.</param>
        /// <param name="category">Izabrana kategorija.</param>
        /// <returns>Lista ID-text parova iz izabrane kategorije.</returns>
        private static List<string> GetKeys(string iniFile, string category)
        {
            // Works the same way as GetCategories, but names one section. The API therefore lists
            // that section's key names, separated by nulls, into a 32768-character buffer.
            string returnString = new string(' ', 32768);
            GetPrivateProfileString(category, null, null, returnString, 32768, iniFile);
            List<string> result = new List<string>(returnString.Split('\0'));
            // As in GetCategories, the last two pieces are the empty string from the double null
            // and the unused spaces, so removing them leaves only the key names.
            result.RemoveRange(result.Count - 2, 2);
            return result;
        }

        /// <summary>
        /// Metoda za citanje iz INI fajla.
        /// </summary>
        /// <param name="iniFile">Putanja i ime fajla.</param>
        /// <param name="category">Ime sekcije ciji podaci se citaju (npr. [Header]).</param>
        /// <param name="key">Tip podatak koji se cita (npr. Images, Periods ...).</param>
        /// <param name="defaultValue">Podrazumevano vrednost ukoliko se tip podatak ne pojavi</param>
        private static string GetIniFileString(string iniFile, string category, string key, string defaultValue)
        {
            // The value is written into a 1024-character buffer. The API truncates longer values
            // to fit, so at most 1023 characters come back.
            string returnString = new string(' ', 1024);
            GetPrivateProfileString(category, key, defaultValue, returnString, 1024, iniFile);
            // Keeps only the text before the first null, which is either the value or defaultValue
            // when the key is missing. The unused spaces after it are thrown away.
            return returnString.Split('\0')[0];
        }

        /// <summary>
        /// Casts the Keys value to a virtual-key code for GetKeyState and reports true only when
        /// the keyDownBit bit of the returned state is set.
        /// </summary>
        public static bool IsKeyPressed(Keys key)
        {
            return (GetKeyState((short)key) & keyDownBit) == keyDownBit;
        }

        #endregion

        #region Metode za rad sa nizovima bajtova

        /// <summary>
        /// Frame iRedniBroj starts at iRedniBroj times iBrojBajtovaFrejma. For example, with
        /// 1000-byte frames, frame 2 is bytes 2000 to 2999. The result is a new array, so changing
        /// it does not change bAnimacijaBajtovi.
        /// </summary>
        private byte[] FrameBajtovi(int iRedniBroj)
        {
            return IskopirajIzNiza(bAnimacijaBajtovi, iRedniBroj * iBrojBajtovaFrejma, iBrojBajtovaFrejma);
        }

        /// <summary>
        /// Copies brojbajtova bytes starting at pocetak into a new array, one byte at a time. If
        /// pocetak plus brojbajtova runs past the end of bIzvorni, the loop throws
        /// IndexOutOfRangeException. A count of zero returns an empty array.
        /// </summary>
        private byte[] IskopirajIzNiza(byte[] bIzvorni, int pocetak, int brojbajtova)
        {
            byte[] bRezultat = new byte[brojbajtova];
            for (int i = 0; i < brojbajtova; i++)
            {
                bRezultat[i] = bIzvorni[pocetak + i];
            }
            return bRezultat;
        }

        /// <summary>
        /// Joins two arrays into a new one of their combined length, with the base array first. For
        /// example, 3 base bytes and 2 added bytes give a 5-byte array: the base fills indexes 0 to
        /// 2 and the added bytes fill 3 and 4. Neither input is changed.
        /// </summary>
        private byte[] DodajuBajtNiz(byte[] bOsnovni, byte[] bDodati)
        {
            byte[] bRezultat = new byte[bOsnovni.Length + bDodati.Length];
            bOsnovni.CopyTo(bRezultat, 0);
            bDodati.CopyTo(bRezultat, bOsnovni.Length);
            return bRezultat;
        }

        #endregion
    }
}
