using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Drawing;
using System.Runtime.InteropServices;

using Avi;

namespace DisplayStudio2011
{
    public partial class MediaEditor : Form
    {
        #region Promenljive
        /// <summary>
        /// Mask tested against the GetKeyState result by IsKeyPressed; the key counts as down only
        /// when this bit is set.
        /// </summary>
        public const ushort keyDownBit = 0x80;

        private string sLanguage;
        private string sCurrentFrame = "Frame";
        private string sCurrentLoop = "Loop";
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

        public MainForm mainform;
        private bool bFormaPrikazana = false;

        public string Zadnjifolder = "";
        public string sPutanja = "";
        public string sNovoImeMedija = "";
        public IzdvajanjeFrejmova IzdFr;

        private double dOdnosStranica = 1;
        private int iMinimalnaSirinaFrejmaNaListi = 100;
        private int iMaksimalnaSirinaFrejmaNaListi = 200;

        private FrameKontrola fkPoslednji;

        private List<FrameCopy> frameCopyBuffer = new List<FrameCopy>();
        private List<FrameCopy> framePasteBuffer = new List<FrameCopy>();

        private int iNovaSirina = 1;
        private int iNovaVisina = 1;
        private int iSirinaFrameKontrole;
        private int iVisinaFrameKontrole;

        //promenljive za upravljanje resursima - fajlovima, memorijom, softverom itd.
        public byte[] bBMPZaglavlje;
        public string sImeMedija;
        public string sImeFajlaMedija;
        public List<string> sImenaAnimacija;
        public List<string> sImenaPrelaza;
        public List<string> sImenaSlika;
        //dok se mediji pamte po animacijama, svaka animacija sadrzi niz bajtova animacije
        private byte[] bAnimacijaBajtovi;
        //broj bajtova koji treba u slici, tj.broj bajtova jednog frame-a
        public int iBrojBajtovaFrejma;
        /// <summary>
        /// -1 means no frame of the list is current yet.
        /// </summary>
        public int iRbrFrejma = -1; //koji je trenutni frame u listi frameova, da se zna kako da se sacuva kada se predje na drugi identifikator
        private bool bMedijIzmenjen; //da bi se znalo da li treba sacuvati medij kada se predje na drugi identifikator
        public int iPoslednjiIndeksMediaType; //kada se u tsMediaType combo boksu u mainformu promeni indeks, pamti se indeks u ovoj promenljivoj
        public int iPoslednjiIndeksMediaElement; //kada se u tsMediaElements combo boksu u mainformu promeni indeks, pamti se indeks u ovoj promenljivoj
        //------------------------

        public int iSirinaDispleja;
        public int iVisinaDispleja;

        //promenljive za upravljanje formom
        private bool bFormLoad = false; //da se znaci da li je procitan fajl sa podesavanjima za formu
        private int iWidth, iHeight;
        private int iSirK, iSirR; //sirina kvadratica i crte u pixelima
        private int iRazmak; //razmak izmedju sirine i visine kvadratica
        //koordinate od kojih pocinje crtanje na panelu
        private int iPocetnaX;
        private int iPocetnaY;
        private int Sloj = 0; //u koji sloj se crta
        private int UkupnoPostojecihSlojeva = 0; //ukupan broj postojecih slojeva trenutage informacije za prikaz
        //-------------------------------------------

        //u memoriji displaypixel se cuva boja prikaza od svih pixela
        private DisplayPixel[,] displaypixel;

        private Bitmap bmpSlika;
        private Rectangle rect = new Rectangle();
        private System.Drawing.Imaging.BitmapData bmpData;
        private IntPtr ptr = new IntPtr(); //ovde se nalazi adresa pixel buffer-a bitmape bmp
        private int bytes;
        private byte[] rgbValues; //ovde se cuvaju boje svih pixela
        private Graphics grafika;
        private int[,] Layer;

        private IzborAlata alatka; //nova alatka, se pamti u ovoj promenljivoj kada treba da se primeni

        private Point koordinata;

        //iz MainForm-a prebaceno
        private int iXPomeranje;
        private int iYPomeranje;
        private int iXPomeranjeStari;
        private int iYPomeranjeStari;
        private int iXPomeranjeNovi;
        private int iYPomeranjeNovi;

        public byte[] BojaPikselaPrva = new byte[3];
        public byte[] BojaPikselaDruga = new byte[3];

        private int iXPocetakSelekcija = -1;
        private int iYPocetakSelekcija = -1;
        private int iXDuzinaSelekcija;
        private int iYDuzinaSelekcija;
        private int iXPomerajSelekcije;
        private int iYPomerajSelekcije;
        private int iXPomerajOdPocetkaSelekcije;
        private int iYPomerajOdPocetkaSelekcije;

        private int iXPocetakSelekcijaPasteBuffer = -1;
        private int iYPocetakSelekcijaPasteBuffer = -1;
        private int iXDuzinaSelekcijaPasteBuffer;
        private int iYDuzinaSelekcijaPasteBuffer;

        private DisplayObject displayobject; //objekat koji se cuva za kopiranje itd.
        private DisplayObject displayobjectPasteBuffer; //objekat u paste bufferu koji se prikazuje na ekranu
        private bool bPrvoPomeranje = true;
        private bool bUZoniSelekcije;
        private Font fontTrenutni;//ovde se pamti prethodni font
        public bool bTextDijalogOtvoren;
        private bool bNoviObjekat;
        //---------------------

        //promenljive za upravljanje preview animacijom
        private int iWidthPreview;
        private int iHeightPreview;
        private int iSirKPreview;
        private int iSirRPreview;
        private int iRazmakPreview;
        private int iPocetnaXPreview;
        private int iPocetnaYPreview;

        private Bitmap bmpSlikaPreview;
        private Rectangle rectPreview = new Rectangle();
        private System.Drawing.Imaging.BitmapData bmpDataPreview;
        private IntPtr ptrPreview = new IntPtr(); //ovde se nalazi adresa pixel buffer-a bitmape bmp
        private int bytesPreview;
        private byte[] rgbValuesPreview; //ovde se cuvaju boje svih pixela
        private Graphics grafikaPreview;
        //------------------------


        //promenljive u vezi sa FrameExtract kopirane iz MainForm da bi se koristile za Preview

        private byte[] buffPreview;
        int iBitmapSirinaIzdvajanjeFrejmaPreview;
        Bitmap FrameIzdvajanjeFrejmaPreview;
        System.IO.MemoryStream msIzdvajanjeFrejmaPreview;

        byte[] bPraznaSlikaPreview;
        byte[] bZaglavljePreview;


        //---------
        #region Segmentacija displeja
        public bool bSegmentacijaDispleja = true;
        public bool bOblikKrsta = false;
        public int iSirinaSegmenta = 6;
        public int iVisinaSegmenta = 16;
        public int iBrojSegmenataPoSirini = 0;
        public int iBrojSegmenataPoVisini = 0;
        public decimal dOdnosRazmakRazdvajac = new decimal(2);
        private int iSirinaRazdvajaca = 10;

        /// <summary>
        /// Difference between a bitmap row's stride and its packed pixel bytes, for the preview
        /// frame and for the preview buffer respectively.
        /// </summary>
        private int iRazlikaStrideFrejmPreview = 0;
        private int iRazlikaStrideBuffPreview = 0;
        #endregion
        //----------------

        //promenljive za pustanje animacije
        private long ticks1;
        private long ticks2;
        private long interval;
        private long frekvencija;
        private double periodaFrejma;
        private double FPS;
        private bool bFrameByFrameMode;
        private int iTrenutniFrejm;
        private int iLoop;
        private bool bTimerPlayPauziran;
        private bool bTimerFramePauziran;
        private bool bFLPFrejmoviFocus = true;
        private bool bPanelCrtanjeFocus;
        private TekstSaIzboromFonta tsif;
        private bool bFrejmoviVecIzlistani;
        public bool bBojeGrayscaleLevaOtvoren;
        public bool bBojeGrayscaleDesnaOtvoren;
        public bool bIzborBojeOtvoren;
        #endregion
        #region Kontrole forme
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer splitContainerFrejmLista;
        private System.Windows.Forms.SplitContainer splitContainer2;
        public System.Windows.Forms.FlowLayoutPanel flpFrejmovi;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveMediaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveMediaAsNewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem renameCurrentMediaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteCurrentMediaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem importMediaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportMediaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        public System.Windows.Forms.ToolStripComboBox tsMediaType;
        public System.Windows.Forms.ToolStripComboBox tsMediaElements;
        private System.Windows.Forms.TrackBar Slajder;
        private System.Windows.Forms.Label labelCurrentFrame;
        private System.Windows.Forms.RadioButton rbStop;
        private System.Windows.Forms.RadioButton rbFrame;
        private System.Windows.Forms.RadioButton rbPlay;
        private System.Windows.Forms.Panel panelPreview;
        private System.Windows.Forms.RadioButton rbPopuni;
        private System.Windows.Forms.RadioButton rbObelezi;
        private System.Windows.Forms.RadioButton rbCrtaj;
        private System.Windows.Forms.RadioButton rbPomeri;
        private System.Windows.Forms.Panel panelCrtanje;
        private System.Windows.Forms.ToolStripMenuItem newMediaToolStripMenuItem;
        private System.Windows.Forms.Button btnOduzmiFrejm;
        private System.Windows.Forms.Button btnDodajFrejm;
        private System.Windows.Forms.Button btnRedo;
        private System.Windows.Forms.Button btnUndo;
        private System.Windows.Forms.Button btnText;
        private System.Windows.Forms.Panel panelAlatke;
        private System.Windows.Forms.Timer timerFrame;
        private System.Windows.Forms.Timer timerPlay;
        private System.Windows.Forms.Label labelFrameRate;
        public System.Windows.Forms.ComboBox cmbFrameRate;
        private System.Windows.Forms.Panel panelCrtanjePodloga;
        private System.Windows.Forms.Button btnZoomPlus;
        private System.Windows.Forms.Button btnZoomMinus;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Panel panel1;
        public System.Windows.Forms.RadioButton rbOdaberiBoju;
        public System.Windows.Forms.Button btnDrugaBoja;
        public System.Windows.Forms.Button btnPrvaBoja;
        #endregion
        #region Dll poziv
        /// <summary>
        /// The INI helpers below rely on this import filling the caller's buffer with
        /// null-separated names when the section or key argument is null.
        /// </summary>
        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault,string lpReturnString, int nSize, string lpFilename);

        [DllImport("KERNEL32.DLL", EntryPoint = "WritePrivateProfileStringW", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        static extern int WritePrivateProfileString(string lpAppName,string lpKeyName, string lpString,string lpFilename);

        [DllImport("user32.dll")]
        public static extern ushort GetKeyState(short nVirtKey);

        [DllImport("gdi32.dll")]
        // Performs a bit-block transfer of the color data corresponding to a rectangle of pixels.
        public static extern bool BitBlt(IntPtr hObject, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hObjSource, int nXSrc, int nYSrc, TernaryRasterOperations dwRop);

        [DllImport("gdi32.dll", ExactSpelling = true, PreserveSig = true, SetLastError = true)]
        private static extern IntPtr CreateCompatibleDC(IntPtr hdc);
        [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
        private static extern bool DeleteDC(IntPtr hdc);
        [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
        private static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);
        [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
        private static extern bool DeleteObject(IntPtr hObject);
        #endregion
        #region Poziv pri inicijalizaciji
        //metoda za pravljenje nove forme
        public MediaEditor()
        {
            // Prevedi must run after InitializeComponent, because it writes translated text into
            // the designer-created menu items and controls.
            InitializeComponent();
            // Prevedi must also run before the combo box is filled below, so the translated media
            // type names are the ones added rather than the English defaults.
            Prevedi();
            fontTrenutni = btnPrvaBoja.Font;
            //napune se vrednosti u combo boksove
            tsMediaType.Items.Add(sAnimationsComboBox);
            tsMediaType.Items.Add(sWipesComboBox);
            tsMediaType.Items.Add(sImagesComboBox);

            displayobject = new DisplayObject();
            // A single empty list is made here, so a later selection reuses it rather than adding
            // the same pixels to it again on each pass.
            displayobject.Pixelcoordinates = new List<KoordinataPiksela>(); //da se u pixelcoordinates ne dodaju svaki put pixeli pri selekciji 
            //zone za kopiranje
        }
        #endregion
        #region Metoda Prevedi
        /// <summary>
        /// Reads Settings.ini and then the language file named by its Language key. Texts whose
        /// keys are missing keep their English defaults. A key that is listed but cannot be read
        /// comes back as "???".
        /// </summary>
        private void Prevedi()
        {
            string def = "???";
            // Values are cut at the first null character, so only the text before it is used.
            string karakterSepa = "\0";
            string lokacija = Path.GetDirectoryName(Application.ExecutablePath);
            string fajl = lokacija + "\\Settings.ini";

            GetCategories(fajl);
            List<string> kljuceviSettings = GetKeys(fajl, "Settings");
            // Keys are handled in the order they appear in the file. If Identifiers comes before
            // Language, the translation below runs with sLanguage still unset.
            foreach (string naziv in kljuceviSettings)
            {
                if (naziv == "Language")
                {
                    sLanguage = GetIniFileString(fajl, "Settings", naziv, def).Split(karakterSepa.ToCharArray())[0];
                }
                if (naziv == "Identifiers")
                {
                    // An Identifiers value of "1" shows raw identifiers on the controls. Any other
                    // value translates them into sLanguage.
                    if (GetIniFileString(fajl, "Settings", naziv, def).Split(karakterSepa.ToCharArray())[0] == "1")
                    {
                        //da se ispisu identifikatori umesto stringova
                        Prevod prev1 = new Prevod();
                        prev1.Identifikatori(this.Controls);
                    }
                    else
                    {
                        //da se prevedu stringovi na traženi jezik ukoliko je Identifiers = 0 (po default-u)
                        Prevod prev = new Prevod();
                        prev.Prevedi(sLanguage, this.Controls);
                    }
                }
            }
            // The language file name is built from the Language setting, so for a language "en"
            // the file read is lng_en.ini next to the executable.
            fajl = lokacija + "\\lng_" + sLanguage + ".ini";
            GetCategories(fajl);
            kljuceviSettings = GetKeys(fajl, "Strings");
            // Only keys in the Strings section are looked at, and unknown keys are ignored.
            foreach (string naziv in kljuceviSettings)
            {
                //promena imena forme
                if (naziv == "sMediaEditor")
                {
                    this.Text = GetIniFileString(fajl, "Strings", naziv, def).Split(karakterSepa.ToCharArray())[0];
                }
                if (naziv == "sSaveElementAsNew")
                {
                    sSaveElementAsNew = GetIniFileString(fajl, "Strings", naziv, def).Split(karakterSepa.ToCharArray())[0];
                }
                if (naziv == "sRenameElement")
                {
                    sRenameElement = GetIniFileString(fajl, "Strings", naziv, def).Split(karakterSepa.ToCharArray())[0];
                }

                //dovlacenje pod-medija:
                if (naziv == "sAnimationsComboBox")
                {
                    sAnimationsComboBox = GetIniFileString(fajl, "Strings", naziv, def).Split(karakterSepa.ToCharArray())[0];
                }
                if (naziv == "sWipesComboBox")
                {
                    sWipesComboBox = GetIniFileString(fajl, "Strings", naziv, def).Split(karakterSepa.ToCharArray())[0];
                }
                if (naziv == "sImagesComboBox")
                {
                    sImagesComboBox = GetIniFileString(fajl, "Strings", naziv, def).Split(karakterSepa.ToCharArray())[0];
                }
                if (naziv == "sConvertThisFile")
                {
                    sConvertThisFile = GetIniFileString(fajl, "Strings", naziv, def).Split(karakterSepa.ToCharArray())[0];
                }
                if (naziv == "sDoYouWantToConvertThisFile")
                {
                    sDoYouWantToConvertThisFile = GetIniFileString(fajl, "Strings", naziv, def).Split(karakterSepa.ToCharArray())[0];
                }
                if (naziv == "sHeight")
                {
                    sHeight = GetIniFileString(fajl, "Strings", naziv, def).Split(karakterSepa.ToCharArray())[0];
                }
                if (naziv == "sWidth")
                {
                    sWidth = GetIniFileString(fajl, "Strings", naziv, def).Split(karakterSepa.ToCharArray())[0];
                }
                if (naziv == "sImageFileResolutionNotProportional")
                {
                    sImageFileResolutionNotProportional = GetIniFileString(fajl, "Strings", naziv, def).Split(karakterSepa.ToCharArray())[0];
                }
                if (naziv == "sSaveMediaText")
                {
                    sSaveMediaText = GetIniFileString(fajl, "Strings", naziv, def).Split(karakterSepa.ToCharArray())[0];
                }
                if (naziv == "sSaveMediaCaption")
                {
                    sSaveMediaCaption = GetIniFileString(fajl, "Strings", naziv, def).Split(karakterSepa.ToCharArray())[0];
                }
                if (naziv == "sCurrentFrame")
                {
                    sCurrentFrame = GetIniFileString(fajl, "Strings", naziv, def).Split(karakterSepa.ToCharArray())[0];
                }
                if (naziv == "fileToolStripMenuItem")
                {
                    fileToolStripMenuItem.Text = GetIniFileString(fajl, "Strings", naziv, def).Split(karakterSepa.ToCharArray())[0];
                }
                if (naziv == "exitToolStripMenuItem")
                {
                    exitToolStripMenuItem.Text = GetIniFileString(fajl, "Strings", naziv, def).Split(karakterSepa.ToCharArray())[0];
                }
                if (naziv == "newMediaToolStripMenuItem")
                {
                    newMediaToolStripMenuItem.Text = GetIniFileString(fajl, "Strings", naziv, def).Split(karakterSepa.ToCharArray())[0];
                }
                if (naziv == "saveMediaToolStripMenuItem")
                {
                    saveMediaToolStripMenuItem.Text = GetIniFileString(fajl, "Strings", naziv, def).Split(karakterSepa.ToCharArray())[0];
                }
                if (naziv == "saveMediaAsNewToolStripMenuItem")
                {
                    saveMediaAsNewToolStripMenuItem.Text = GetIniFileString(fajl, "Strings", naziv, def).Split(karakterSepa.ToCharArray())[0];
                }
                if (naziv == "renameCurrentMediaToolStripMenuItem")
                {
                    renameCurrentMediaToolStripMenuItem.Text = GetIniFileString(fajl, "Strings", naziv, def).Split(karakterSepa.ToCharArray())[0];
                }
                if (naziv == "deleteCurrentMediaToolStripMenuItem")
                {
                    deleteCurrentMediaToolStripMenuItem.Text = GetIniFileString(fajl, "Strings", naziv, def).Split(karakterSepa.ToCharArray())[0];
                }
                if (naziv == "importMediaToolStripMenuItem")
                {
                    importMediaToolStripMenuItem.Text = GetIniFileString(fajl, "Strings", naziv, def).Split(karakterSepa.ToCharArray())[0];
                }
                if (naziv == "exportMediaToolStripMenuItem")
                {
                    exportMediaToolStripMenuItem.Text = GetIniFileString(fajl, "Strings", naziv, def).Split(karakterSepa.ToCharArray())[0];
                }
                // The frame menu texts are only stored here. IzlistajFrejmove applies them to each
                // frame control as it creates it, so frames listed before this runs keep their old
                // text.
                if (naziv == "sCutToolStripMenuItem")
                {
                    sCutToolStripMenuItem = GetIniFileString(fajl, "Strings", naziv, def).Split(karakterSepa.ToCharArray())[0];
                }
                if (naziv == "sCopyToolStripMenuItem")
                {
                    sCopyToolStripMenuItem = GetIniFileString(fajl, "Strings", naziv, def).Split(karakterSepa.ToCharArray())[0];
                }
                if (naziv == "sPasteToolStripMenuItem")
                {
                    sPasteToolStripMenuItem = GetIniFileString(fajl, "Strings", naziv, def).Split(karakterSepa.ToCharArray())[0];
                }
                if (naziv == "sDeleteToolStripMenuItem")
                {
                    sDeleteToolStripMenuItem = GetIniFileString(fajl, "Strings", naziv, def).Split(karakterSepa.ToCharArray())[0];
                }
                if (naziv == "sExportFrameAsImageToolStripMenuItem")
                {
                    sExportFrameAsImageToolStripMenuItem = GetIniFileString(fajl, "Strings", naziv, def).Split(karakterSepa.ToCharArray())[0];
                }
                if (naziv == "sImportImageAsFrameToolStripMenuItem")
                {
                    sImportImageAsFrameToolStripMenuItem = GetIniFileString(fajl, "Strings", naziv, def).Split(karakterSepa.ToCharArray())[0];
                }
            }
        }
        #endregion
        #region Citanje i upis iz fajlova
        //funkcije za citanje ini fajla
        private static List<string> GetCategories(string iniFile)
        {
            // The buffer is 65536 characters. Section names past that size are cut off.
            string sectionNames = new string(' ', 65536);
            GetPrivateProfileString(null, null, null, sectionNames, 65536, iniFile);
            List<string> kategorije = new List<string>(sectionNames.Split(new char[] { '\0' }));
            // Splitting on null leaves two extra entries after the real names: the empty piece
            // from the double null terminator, and the untouched rest of the buffer. Both are
            // dropped here, so the list must hold at least two entries.
            kategorije.RemoveRange(kategorije.Count - 2, 2);
            return kategorije;
        }

        private static List<string> GetKeys(string iniFile, string category)
        {
            string keyNames = new string(' ', 32768);
            // Passing a null key makes the call return every key name in the section, each ended
            // by a null.
            GetPrivateProfileString(category, null, null, keyNames, 32768, iniFile);
            List<string> kljucevi = new List<string>(keyNames.Split(new char[] { '\0' }));
            // The two trailing entries are removed for the same reason as in GetCategories.
            kljucevi.RemoveRange(kljucevi.Count - 2, 2);
            return kljucevi;
        }

        private static string GetIniFileString(string iniFile, string category, string key, string defaultValue)
        {
            // Values longer than the 1024-character buffer are cut off. The text up to the first
            // null is returned.
            string retVal = new string(' ', 1024);
            GetPrivateProfileString(category, key, defaultValue, retVal, 1024, iniFile);
            return retVal.Split(new char[] { '\0' })[0];
        }

        #endregion
        #region Provera pritisnutog tastera
        /// <summary>
        /// Reads the key state at the time of the call, not a queued keyboard event.
        /// </summary>
        public static bool IsKeyPressed(Keys key)
        {
            return (GetKeyState((short)key) & keyDownBit) == keyDownBit;
        }
        #endregion
        //------------------------------
        #region Metode za sprovodjenje izdvajanja frejmova i upravljanje frame kontrolama

        //metoda za vracanje frame-a na osnovu rednog broja frame-a u nizu bajtova animacije
        private byte[] FrameBajtovi(int iRedniBroj)  //iRedniBroj nam sluzi za pronalazenje frame-a u animaciji
        {
            // Frames lie one after another in bAnimacijaBajtovi, so frame n starts at n *
            // iBrojBajtovaFrejma. For a 32x16 display that is 1536 bytes per frame, and frame 2
            // starts at byte 3072.
            return IskopirajIzNiza(bAnimacijaBajtovi, iRedniBroj * iBrojBajtovaFrejma, iBrojBajtovaFrejma);
        }

        //metoda za iskopavanje jednog dela niza bajtova
        private byte[] IskopirajIzNiza(byte[] bIzvorni, int pocetak, int brojbajtova)
        {
            // The caller must keep pocetak + brojbajtova within bIzvorni. Otherwise the loop
            // throws IndexOutOfRangeException. A count of zero returns an empty array.
            byte[] bIskopani=new byte[brojbajtova]; //niz bajtova, koji se iskopava, velicina mu je jednaka brojbajtova koji se iskopava
            for(int i=0;i<brojbajtova;i++)
            {
                bIskopani[i] = bIzvorni[pocetak + i]; //i - tekuci bajt, koji se iskopava
            }
            return bIskopani; //vraca se iskopani niz bajtova
        }

        //metoda koja dodaje bDodati nakon bOsnovni
        private byte[] DodajuBajtNiz(byte[] bOsnovni, byte[] bDodati)
        {
            // Neither input array is changed. The result is always a new array, even when one of
            // the inputs is empty.
            byte[] bNoviNiz = new byte[bOsnovni.Length + bDodati.Length]; //kreiranje novog niza velicine kao zbir ostala 2 niza
            bOsnovni.CopyTo(bNoviNiz, 0); //kopiranje izvornog niza u novi
            bDodati.CopyTo(bNoviNiz, bOsnovni.Length); //kopiranje novog niza tacno nakon izvornog

            return bNoviNiz; //vrati se novonastali niz bajtova
        }

        //metoda za izlistavanje frame-ova u splitovanom panelu frameova
        public void IzlistajFrejmove()
        {
            // Without a frame extractor nothing is listed and all state stays as it was.
            if (IzdFr != null)
            {   bFrejmoviVecIzlistani = true;
                iSirinaDispleja = IzdFr.iSirinaDispleja;
                iVisinaDispleja = IzdFr.iVisinaDispleja;
                // Frames are numbered from zero, so the last slider position is the frame count
                // minus one.
                Slajder.Maximum = (IzdFr.iBrojFrejmova - 1); //prilagodjava se Maximum slajdera prema broju frame-ova
                // Three bytes per pixel in every display mode, so mono and grayscale frames take
                // the same room as RGB ones.
                iBrojBajtovaFrejma = IzdFr.iSirinaDispleja * IzdFr.iVisinaDispleja * 3; //za svaki frame - 3B za svaki pixel 
                // Holds only pixel data for all frames. The 54-byte header is kept once in
                // bBMPZaglavlje.
                bAnimacijaBajtovi = new byte[iBrojBajtovaFrejma * IzdFr.iBrojFrejmova]; //niz bajtova se inicijalizuje da bude dug onoliko koliko 

                //postavljanje velicine novih piksela:
                dOdnosStranica = (double)IzdFr.iSirinaDispleja / (double)IzdFr.iVisinaDispleja;
                // (dokle god je odnos stranica manji od 1) dok je sirina manja od iMinimalnaSirinaFrejmaNaListi, siri svaki pixel ispocetka a zatim i visinu pixela 
                // tako da se odnos cuva
                // preveliki frejmovi se smanjuju tako da se pojedini pikseli izostave.
                // piksel je normalne velicine 1, moze da se bira da bude 2, 3 itd.

                iNovaSirina = 1;
                iNovaVisina = 1;
                if (IzdFr.iSirinaDispleja < iMinimalnaSirinaFrejmaNaListi)
                {
                    // This is a ceiling division that picks the smallest whole multiple reaching
                    // the minimum thumbnail width. For a 32-pixel-wide display: 99 / 32 + 1 = 4,
                    // giving a width of 128. With a 2:1 ratio the height is 64.
                    int iPomeraj = (iMinimalnaSirinaFrejmaNaListi - 1) / IzdFr.iSirinaDispleja + 1;
                    iNovaSirina = IzdFr.iSirinaDispleja * iPomeraj;
                    // The height is derived from the aspect ratio so the thumbnail is not
                    // stretched. The cast truncates toward zero.
                    iNovaVisina = (int)((double)iNovaSirina / dOdnosStranica);
                }
                else if (IzdFr.iSirinaDispleja > iMaksimalnaSirinaFrejmaNaListi)
                {
                    // The ceiling division picks the smallest divisor that brings the width under
                    // the maximum. For a 500-pixel-wide display: 499 / 200 + 1 = 3, so the width
                    // is 500 / 3 = 166.
                    int iPomeraj = (IzdFr.iSirinaDispleja - 1) / iMaksimalnaSirinaFrejmaNaListi + 1;
                    iNovaSirina = IzdFr.iSirinaDispleja / iPomeraj;
                    iNovaVisina = (int)((double)iNovaSirina / dOdnosStranica);
                }
                else
                {
                    // Widths from 100 to 200 are shown one to one.
                    iNovaSirina = IzdFr.iSirinaDispleja;
                    iNovaVisina = IzdFr.iVisinaDispleja;
                }
                //postavljanje sirine pixela

                if (iNovaSirina < 16) iNovaSirina = 16;
                if (iNovaVisina < 16) iNovaVisina = 16;

                iSirinaFrameKontrole = 0; //ovde se stavljaju inicijalne vrednosti iSirinaFrameKontrole i iVisinaFrameKontrole, da ne bi bilo poruke
                iVisinaFrameKontrole = 0;
                //da nije inicijalno setovana


                //izlistaju se frame kontrole na osnovu vec napravljenih frame uloga
                for (int i = 0; i < IzdFr.iBrojFrejmova; i++)
                {
                    FrameKontrola fk = new FrameKontrola(); //pravi se instanca novog frame contrala

                    // Every control gets the size computed from the first frame, since all frames
                    // share the same display size.
                    if (i == 0)
                    {
                        iSirinaFrameKontrole = fk.labelRedniBroj.Width + fk.pbFrejm.Margin.Left + iNovaSirina + fk.pbFrejm.Margin.Right + fk.Margin.Left + fk.Margin.Right;
                        iVisinaFrameKontrole = iNovaVisina + 8; //ovo je + jer bi stajala frame-ova kontrola imala iste dimenzije za svaki frame
                        //podesi se sirina splittera u split panelu koji sadrzi izlistane frame-ove
                        splitContainerFrejmLista.SplitterDistance = flpFrejmovi.Margin.Left + iSirinaFrameKontrole + flpFrejmovi.Margin.Right
                            + SystemInformation.VerticalScrollBarWidth + splitContainerFrejmLista.Margin.Left + splitContainerFrejmLista.Margin.Right;
                    }
                    fk.labelRedniBroj.Text = (i + 1).ToString() + ".";
                    fk.Width = iSirinaFrameKontrole;
                    fk.Height = iVisinaFrameKontrole;
                    fk.pbFrejm.Width = iNovaSirina;
                    fk.pbFrejm.Height = iNovaVisina;

                    Bitmap bmp = null;
                    // The display type chooses how the extractor renders the frame. For any other
                    // type bmp stays null.
                    if (mainform.tipdispleja == MainForm.TipDispleja.Mono)
                    {
                        bmp = IzdFr.IzdvojFrejm(i);
                    }
                    else if (mainform.tipdispleja == MainForm.TipDispleja.Grayscale)
                    {
                        bmp = IzdFr.IzdvojFrejmGrayscale(i);
                    }
                    else if (mainform.tipdispleja == MainForm.TipDispleja.RGB)
                    {
                        bmp = IzdFr.IzdvojFrejmRGB(i);
                    }

                    //ukoliko su slike (images), flipuje se za prikaz
                    if (tsMediaType.SelectedIndex == 2)
                    {
                        bmp.RotateFlip(RotateFlipType.Rotate180FlipX);
                    }

                    Bitmap BmpSmanjenaSlika = new Bitmap(iNovaSirina, iNovaVisina); //ovde je velicina smanjene slike
                    Graphics GraficSmanjeneSlike = Graphics.FromImage(BmpSmanjenaSlika); //da se toj smanjenoj slici mogu izvrsavati podesavanja
                    Rectangle recBmpSlika = new Rectangle(0, 0, bmp.Width, bmp.Height);
                    Rectangle recSmanjenaSlika = new Rectangle(0, 0, BmpSmanjenaSlika.Width, BmpSmanjenaSlika.Height);
                    // Nearest-neighbour scaling keeps each display pixel as a block of one colour
                    // instead of blending the colours of neighbouring pixels.
                    GraficSmanjeneSlike.InterpolationMode = InterpolationMode.NearestNeighbor; //podesavanje da mi ne svrdli boje
                    GraficSmanjeneSlike.DrawImage(bmp, recSmanjenaSlika, recBmpSlika, GraphicsUnit.Pixel); //od bmaSlika napravi se smanjena slika i stavi u GraficSmanjeneSlike od recBmpSlika do recSmanjenaSlika
                    // From here on, the thumbnail rather than the full-size frame is shown in the
                    // control.
                    bmp = BmpSmanjenaSlika;

                    fk.pbFrejm.BackgroundImage = bmp;
                    // Clicks on the control and on every child are routed to one handler, so a
                    // click anywhere on the thumbnail selects the frame.
                    fk.Click += new EventHandler(framekontrola_Click);
                    //ovi click-event-handleri sluze da se klikom na frame pozove funkcija framekontrola_Click
                    fk.panelPodloga.Click += new EventHandler(framekontrola_Click);
                    fk.pbFrejm.Click += new EventHandler(framekontrola_Click);
                    fk.labelRedniBroj.Click += new EventHandler(framekontrola_Click);
                    //da bi se context meni prilagodio, ako je u trenutku pritiska desnog mouse tastera selektovan neki frame ili ne
                    fk.cmsFrejm.Opening += new System.ComponentModel.CancelEventHandler(cmsFrejm_Opening);
                    fk.cutToolStripMenuItem.Click += new EventHandler(cutToolStripMenuItem_Click);
                    fk.copyToolStripMenuItem.Click += new EventHandler(copyToolStripMenuItem_Click);
                    fk.pasteToolStripMenuItem.Click += new EventHandler(pasteToolStripMenuItem_Click);
                    fk.deleteToolStripMenuItem.Click += new EventHandler(deleteToolStripMenuItem_Click);
                    fk.exportFrameAsImageToolStripMenuItem.Click += new EventHandler(exportFrameAsImageToolStripMenuItem_Click);
                    fk.importImageAsFrameToolStripMenuItem.Click += new EventHandler(importImageAsFrameToolStripMenuItem_Click);

                    //setovanje na odgovarajuce forme stringove
                    fk.cutToolStripMenuItem.Text = sCutToolStripMenuItem;
                    fk.copyToolStripMenuItem.Text = sCopyToolStripMenuItem;
                    fk.pasteToolStripMenuItem.Text = sPasteToolStripMenuItem;
                    fk.deleteToolStripMenuItem.Text = sDeleteToolStripMenuItem;
                    fk.exportFrameAsImageToolStripMenuItem.Text = sExportFrameAsImageToolStripMenuItem;
                    fk.importImageAsFrameToolStripMenuItem.Text = sImportImageAsFrameToolStripMenuItem;

                    // Controls are added in frame order, and that order is what links a control to
                    // its frame index.
                    flpFrejmovi.Controls.Add(fk); //izlistava se svaki frame-kontrola u flpFrejmovi (flow-panel)

                    byte[] bNov = new byte[0]; //niz bajtova frame-a koji se vadi iz bitmape

                    if (mainform.tipdispleja == MainForm.TipDispleja.Mono)
                    {
                        bNov = IzdFr.IzdvojFrejmBajtove(i);
                    }
                    else if (mainform.tipdispleja == MainForm.TipDispleja.Grayscale)
                    {
                        bNov = IzdFr.IzdvojFrejmBajtoveGrayscale(i);
                    }
                    else if (mainform.tipdispleja == MainForm.TipDispleja.RGB)
                    {
                        bNov = IzdFr.IzdvojFrejmBajtoveRGB(i);
                    }

                    // The first 54 bytes are the standard BMP file and info headers, 14 and 40
                    // bytes. Only frame 0's copy is kept, on the assumption that all frames share
                    // the same header.
                    if (i == 0) bBMPZaglavlje = IskopirajIzNiza(bNov, 0, 54);
                    // Only pixel bytes after the header are kept, so the header can be put back in
                    // front when writing to the controller.
                    bNov = IskopirajIzNiza(bNov, 54, (bNov.Length - 54));
                    //iskopava se niz bajtova animacije, da bi se kasnije pri upisu na kontroler
                    //mogao dodati na zaglavlje
                    bNov.CopyTo(bAnimacijaBajtovi, i * IzdFr.iSirinaDispleja * IzdFr.iVisinaDispleja * 3);
                }
            }
        }
        #endregion
    }
}
