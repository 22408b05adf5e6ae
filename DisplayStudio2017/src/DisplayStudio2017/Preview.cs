using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Data.OleDb;
using System.Diagnostics;
using System.Threading;
using Timer = System.Windows.Forms.Timer;

namespace DisplayStudio2017
{
    public partial class Preview : Form
    {
        #region Variables
        /// <summary>
        /// Folder of the last file saved through the save dialog; while it is empty the dialog
        /// opens in the user's documents folder instead, and each OK in the dialog replaces it.
        /// </summary>
        public string Zadnjifolder = "";
        /// <summary>
        /// Language name read from the Language key of Settings.ini; it selects the
        /// lng_&lt;name&gt;.ini file read for label texts and is handed to the control translation.
        /// </summary>
        private string sLanguage = null;

        /// <summary>
        /// Prefixes for the frame and loop labels of frame-by-frame mode, shown as e.g. "Frame: 3";
        /// Prevedi replaces them with the language file's sCurrentFrame and sCurrentLoop strings
        /// when those keys exist.
        /// </summary>
        private string sCurrentFrame = "Frame";
        private string sCurrentLoop = "Loop";

                
        /// <summary>
        /// Folder prefix for UcitajFontuBajtNiz, set by the constructor to the Fonts subfolder of
        /// the data folder.
        /// </summary>
        private string sAppFolder = "";
        /// <summary>
        /// Blink phase shared by all blinking elements. SledeciElementListe flips it at the end of
        /// each hold; CrtajTekstPanel leaves Blinking text objects out while it is true, and
        /// CrtajFrejmRollingTeksta draws them only while it is true.
        /// </summary>
        private bool bBlinking = false;

        
        public List<string> sFontovi = new List<string>();
        public List<byte[]> bFontovi = new List<byte[]>();
        public List<int> iFontEncodings = new List<int>();
        /// <summary>
        /// Font table indexed by a text object's FontIndex: its Path is read from disk on every
        /// draw and its FontEncoding selects the code page CrtajFont converts the text with.
        /// </summary>
        public DMVFile[] fontFiles = null;

        Encoding defaultEnkoding = Encoding.GetEncoding(1250);

        /// <summary>
        /// Text cursor, reset by CrtajFont at the start of each string: fixed-width fonts count
        /// characters in iRedniBrKar, fonts with per-glyph widths add up pixel offsets in
        /// iTrenutnaPozKar.
        /// </summary>
        int iRedniBrKar = 0, iTrenutnaPozKar = 0;
        /// <summary>
        /// Glyph cell size read from the first two bytes of the font; for fonts with per-glyph
        /// widths iSirinaFonta is replaced by each glyph's own width while that glyph is drawn.
        /// </summary>
        int iSirinaFonta = 0, iVisinaFonta = 0;

        /// <summary>
        /// Repeats already done for the current element; an element with Loop n is shown n + 1
        /// times before the playlist moves on, and FrameByFrame shows it one lower in its label.
        /// </summary>
        int iLoop = 0;

        
        /// <summary>
        /// Stopwatch timestamps taken around one frame's drawing; their difference is subtracted
        /// from the frame period so the next tick keeps the element's frame rate regardless of how
        /// long drawing took.
        /// </summary>
        long ticks1 = 0, ticks2 = 0, interval = 0, frekvencija = 0;
        /// <summary>
        /// FPS is the current element's Framerate, set by the dispatcher before its frames start;
        /// periodaFrejma is what remains of one frame period, in Stopwatch ticks, once the drawing
        /// time is taken off.
        /// </summary>
        double periodaFrejma = 0, FPS = 0, periodaFrejmaproba = 0;
        int iBrojacFrejmovauSekundi = 0;


        /// <summary>
        /// Panel size in screen pixels as of the last resize.
        /// </summary>
        int iWidth = 0, iHeight = 0;

        // Broj frejmova animacija
        public int[] iGifBrFrAnimacija = new int[1000];        

        // Broj frejmova prelaza
        public int[] iGifBrFrPrelaza = new int[1000];        

        /// <summary>
        /// Copies of the main form's animation and transition extractors, refilled by LoadMedia on
        /// each fresh start; the frame count arrays above are resized to match them.
        /// </summary>
        List<IzdvajanjeFrejmova>
            ListaAnimacijaIF = new List<IzdvajanjeFrejmova>(),
            ListaPrelazaIF = new List<IzdvajanjeFrejmova>();
        /// <summary>
        /// The two pictures a wipe blends, both laid out like buff: the last frame of the element
        /// before the transition and the first frame of the element after it.
        /// </summary>
        byte[] bZadnjiFrejm = null;
        byte[] bPrviFrejm = null;
        

        /// <summary>
        /// Owning main form; it supplies the display type, the frame extractors by path, the
        /// subprogram list and its own main loop, which a fresh Play stops and FormClosing
        /// restarts.
        /// </summary>
        public MainForm mainform;

        /// <summary>
        /// Playlist being previewed; iBrojEL is the count, set from outside, that indices wrap at.
        /// </summary>
        public List<ElementiListe> elementiliste = new List<ElementiListe>();
        public int iBrojEL = 0;
        /// <summary>
        /// Index of the element now playing; the loop-after-wipe steps move it back one so the
        /// transition before it runs again.
        /// </summary>
        int iElTrenutni = 0;
        /// <summary>
        /// Frame count of the running transition or rolling text; animations read BrFrejmova from
        /// their element instead.
        /// </summary>
        int iBrojFrejmova = 0;
        /// <summary>
        /// Next frame to draw of the current animation, transition or rolling text; it returns to 0
        /// when that run ends or playback is stopped or skipped.
        /// </summary>
        int iTrenutniFrejm = 0;
        /// <summary>
        /// Colour of lit pixels set from outside; BojaPikselauBajtNiz copies it into the R, G, B
        /// bytes handed to the frame export dialog.
        /// </summary>
        public Color BojaPiksela = new Color();
        byte[] BojaPikselaBajtNiz = new byte[3];
        /// <summary>
        /// Three zero bytes written under unset font bits, so every glyph cell clears the
        /// background behind it to black.
        /// </summary>
        byte[] CrnaBojaBajtNiz = new byte[3];

        public string[] sAnimacije = new string[100];

        public string[] sPrelazi = new string[100];

        /// <summary>
        /// Dot geometry of the preview in screen pixels: iSirK is the side of one lit dot, iSirR
        /// the gap after it and iRazmak their sum, the pitch from one dot to the next.
        /// </summary>
        int iSirK = 0, iSirR = 0;
        int iRazmak = 0;

        /// <summary>
        /// Graphics of panelPreview, recreated by PripremiPodatkeoSlici; its device context is the
        /// target of every blit.
        /// </summary>
        Graphics grafika;

        // 20191207
        int iSirinaDispleja = Properties.Settings.Default.SirinaDispleja;
        /// <summary>
        /// Display size in pixels from the application settings; the blank frames, the font
        /// clipping and the preview bitmap are all sized from these two values.
        /// </summary>
        int iVisinaDispleja = Properties.Settings.Default.VisinaDispleja;
                

        /// <summary>
        /// Scratch objects for turning an element's picture into 24-bit BMP bytes.
        /// </summary>
        Bitmap bitmap = null;
        MemoryStream ms = null;

        Bitmap nbitmap = null;

        /// <summary>
        /// The frame being shown, as a whole 24-bit BMP file: a 54-byte header, then rows from the
        /// bottom of the image up, 3 bytes a pixel in B, G, R order, each row padded by
        /// iRazlikaStrideBuff bytes. Every draw method writes here before IscrtajFrejmnaEkranu
        /// enlarges it.
        /// </summary>
        byte[] buff = null;
        
        byte[] bPraznaSlika = null;
        /// <summary>
        /// The 54 header bytes of a blank display-size BMP; copied onto a zeroed array of buff's
        /// length they give an all-black frame that the drawing can index like any other.
        /// </summary>
        byte[] bZaglavlje = null;
        byte[] bData = null;
        /// <summary>
        /// Background of the current rolling-text element, copied back into buff at the start of
        /// every rolling frame so the previous frame's text disappears.
        /// </summary>
        byte[] buffPomocni = null;
        bool bPauseAnimation = false;        
        
        /// <summary>
        /// Managed copy of bmpSlika's pixels, top row first, kept between frames so dots that are
        /// not rewritten keep their last colour; PripremiPodatkeoSlici starts it as mid grey.
        /// </summary>
        byte[] rgbValues;

        // Promenljive za izdvajanje frejmova        
        int iBitmapSirinaIzdvajanjeFrejma = 0;
        Bitmap FrameIzdvajanjeFrejma = null;
        MemoryStream msIzdvajanjeFrejma = null;       
        /// <summary>
        /// Enlarged preview bitmap, one iRazmak square per display pixel plus borders or
        /// separators; rect, bmpData, ptr and bytes describe its locked pixel block and are reused
        /// by every draw.
        /// </summary>
        Bitmap bmpSlika = null;        
        Rectangle rect;
        BitmapData bmpData;
        IntPtr ptr;
        int bytes;

        long lTimeStamp = 0;

        /// <summary>
        /// Timers that Pause disabled, so Play can re-enable exactly those; Stop clears them all,
        /// and FrameByFrame sets the one for timerPlay.
        /// </summary>
        bool    bTimerPlayPauziran = false,
                bTimerFramePauziran = false,
                bTimerWipeFramePauziran = false,
                bTimerRollingTextPauziran = false,
                bTimerTextPanelPauziran = false,
                bTimerImagePauziran = false
            ;
        
        /// <summary>
        /// When set, each Play press advances the current element by one step, and the timers that
        /// pace steps are parked at int.MaxValue between steps.
        /// </summary>
        bool bFrameByFrameMode = false;

        /// <summary>
        /// Top-left corner of the preview inside panelPreview, chosen so the bitmap sits centred in
        /// the panel.
        /// </summary>
        int iPocetnaX = 0, iPocetnaY = 0;
        

        #region Pravljenje displeja od segmenata
        /// <summary>
        /// Layout with separators between blocks of iSirinaSegmenta columns and iVisinaSegmenta
        /// rows; a segment size of 0 means no separators in that direction.
        /// </summary>
        public bool bSegmentacijaDispleja = false;

        /// <summary>
        /// Draws only a cross-shaped part of the display, built from thirds of the display height;
        /// the test appears in each pixel loop of the draw methods.
        /// </summary>
        public bool bOblikKrsta = false;

        /// <summary>
        /// Segment size in display pixels and the number of separators across and down, which
        /// panelPreview_Resize and Preview_Shown compute as (size - 1) / segment.
        /// </summary>
        public int iSirinaSegmenta = 0, iVisinaSegmenta = 0,
                    iBrojSegmenataPoSirini = 0, iBrojSegmenataPoVisini = 0;

        /// <summary>
        /// Separator width as a multiple of the dot pitch: with 2 and a pitch of 5 each separator
        /// is 10 screen pixels wide.
        /// </summary>
        public decimal dOdnosRazmakRazdvajac = 2;
        /// <summary>
        /// Separator width in screen pixels, dOdnosRazmakRazdvajac * iRazmak truncated to an
        /// integer.
        /// </summary>
        int iSirinaRazdvajaca = 10;
        #endregion

        #region Sekvencer
        /// <summary>
        /// Row padding in bytes: iRazlikaStrideFrejm for bmpSlika's locked rows and
        /// iRazlikaStrideBuff for buff's BMP rows, each the stride minus width * 3.
        /// </summary>
        int iRazlikaStrideFrejm = 0, iRazlikaStrideBuff = 0;
        /// <summary>
        /// Border, in display pixels, added on each side of the display when the channel bitmaps
        /// are larger than it; the preview grows by twice this each way.
        /// </summary>
        public int iObodHorizontala = 0, iObodVertikala = 0;        
        /// <summary>
        /// Shift, in display pixels, that centres channel bitmaps smaller than the display inside
        /// it.
        /// </summary>
        int iPomerajSekvenceraHorizontala = 0, iPomerajSekvenceraVertikala = 0;        
        /// <summary>
        /// Number of the configuration folder the channel bitmaps are read from, written with two
        /// digits, so 1 gives Configuration01.
        /// </summary>
        public int iSekvencerKonfiguracija = 1;
        /// <summary>
        /// Per channel: its bitmap as BMP bytes, used as a mask of where the channel lights, and
        /// its colour as R, G, B.
        /// </summary>
        byte[][] buffSekvenca = null;
        byte[][] RGBkomponenteKanala = null;
        /// <summary>
        /// Size and row padding of the channel bitmaps, taken from the first one by
        /// PripremiIzdvajanjeFrejmova.
        /// </summary>
        int     iSirinaSaObodom = 0,
                iVisinaSaObodom = 0,
                iRazlikaStrideBuffSekvenca = 0
            ;
        Bitmap[] bmpKanali = null;
        /// <summary>
        /// Channel brightness from 0 to 255: the value the sequencer commands change and
        /// IscrtajSekvencenaEkranu scales each channel's colour by.
        /// </summary>
        byte[] bTrenutnaVrednostKanala = null;
        /// <summary>
        /// Scratch used by KomandaRoll to hold the values that wrap from one end of a range to the
        /// other.
        /// </summary>
        byte[] bPredhodnaVrednostKanala = null;   
        /// <summary>
        /// Fade direction per channel for the fade commands: true while the value climbs, false
        /// while it falls.
        /// </summary>
        bool[] bSmerFejdovanjaKanala = null;

        public bool bSekvencerMod = false;
        /// <summary>
        /// True while no sequencer thread should run; MainLoop exits once it becomes true, and
        /// redraws still queued for the UI thread check it before drawing.
        /// </summary>
        bool bMainLoopSuspended = true;
        /// <summary>
        /// Stopwatch ticks between sequencer steps, Frequency / FPSSekvencer.
        /// </summary>
        double intervalSekvencer;
        ThreadStart tsMainLoop = null;
        Thread tredMainLoop = null;

        int iBrojKanala = 0;
        /// <summary>
        /// Program counter of the command interpreter: the line of the current subprogram to run
        /// next.
        /// </summary>
        int iTrenutnaKomanda = 0;
        /// <summary>
        /// Line of the last Call, so GoBack resumes on the line after it; while it is -1 GoBack
        /// moves on to the next sequence instead.
        /// </summary>
        int iPocetnaKomanda = -1;
        public int iTrenutniPodprogram = 0;
        /// <summary>
        /// Index into listaSekvencerParametara of the sequence now running.
        /// </summary>
        int iTrenutnaSekvenca = 0;
        /// <summary>
        /// Ten countdown timers for the timer commands; PodesiTajmere must create them before any
        /// timer command runs, since the array starts out holding nulls.
        /// </summary>
        Timer[] nizTajmera = new Timer[10];        
        /// <summary>
        /// Remaining counts of those timers; each tick takes one off until the count reaches 0.
        /// </summary>
        int[] nizVrednostiTajmera = new int[10];
        /// <summary>
        /// Parameter registers: command arguments are indices into this array and the byte stored
        /// there is the value used, so "SetChannel, 3, 4" reads its channel from bPS[3] and its
        /// value from bPS[4].
        /// </summary>
        public byte[] bPS = new byte[256];

        /// <summary>
        /// Sequences run one after another, each naming a subprogram and parameters that are copied
        /// into bPS when it starts; sp is the subprogram being interpreted.
        /// </summary>
        public List<SekvencerPodprogramParametri> listaSekvencerParametara = new List<SekvencerPodprogramParametri>();
        public SekvencerPodprogram sp = null;

        /// <summary>
        /// Sequencer steps per second; KomandaSetSeqPer divides the default by a register value to
        /// slow the steps down.
        /// </summary>
        int FPSSekvencer = 60;
        int FPSSekvencerDefault = 60;

        /// <summary>
        /// Tick intervals in milliseconds for the one-second and 100 ms variants of the timer
        /// commands.
        /// </summary>
        public int iIntervalTajmeraZaSimulaciju = 1000;
        public int iIntervalTajmeraZaSimulaciju100ms = 100;

        /// <summary>
        /// Command names matched against each program line without regard to case; they are filled
        /// in from outside, so the spelling of the program language is configurable.
        /// </summary>
        public string sCommandSetChannel = "",
            sCommandEndOfSequence = "",
            sCommandGoBack = "",
            sCommandFadeInAll = "",
            sCommandGoto = "",
            sCommandIfTimer1Sec = "",
            sCommandCall = "",
            sCommandRollChannels = "",
            sCommandMoveChannels = "",
            sCommandSetScene = "",
            sCommandFadeInRange = "",
            sCommandFadeScene = "",
            sCommandShift3Channels = "",
            sCommandFadeInScene = "",
            sCommandFadeOutScene = "",
            sCommandSetSequencerPeriod = "",
            sCommandSetTimer = "",
            sCommandSetParameter = "",
            sCommandSetTimer100ms = "",
            sCommandIfTimer100ms = "",
            sCommandCheckChannelValueAndJumpIfNotInRange = "",
            sCommandDecVariableAndJumpIfNotZero = "",
            sCommandSetFadeIn = "",
            sCommandSetFadeOut = ""
            ;

        public byte bCommandSetChannel = 0,
            bCommandEndOfSequence = 0,
            bCommandGoBack = 0,
            bCommandFadeInAll = 0,
            bCommandGoto = 0,
            bCommandIfTimer1Sec = 0,
            bCommandCall = 0,
            bCommandRollChannels = 0,
            bCommandMoveChannels = 0,
            bCommandSetScene = 0,
            bCommandFadeInRange = 0,
            bCommandFadeScene = 0,
            bCommandShift3Channels = 0,
            bCommandSetSequencerPeriod = 0,
            bCommandSetTimer = 0,
            bCommandSetParameter = 0,
            bCommandSetTimer100ms = 0,
            bCommandIfTimer100ms = 0,
            bCommandCheckChannelValueAndJumpIfNotInRange = 0,
            bCommandDecVariableAndJumpIfNotZero = 0,
            bCommandSetFadeIn = 0,
            bCommandSetFadeOut = 0
            ;

        

        

        /// <summary>
        /// bShowDisplayInSequencerMode gates copying buff into the preview;
        /// bShowSequencesInSequencerMode gates both the channel overlay and the interpreter itself.
        /// </summary>
        public bool bShowDisplayInSequencerMode = true;
        public bool bShowSequencesInSequencerMode = true;

        /// <summary>
        /// Scenes, each a byte per channel: a non-zero entry puts the channel in the scene for the
        /// scene fade commands, and SetScene copies the entries as levels.
        /// </summary>
        public List<byte[]> listaScene = null;
        /// <summary>
        /// Step counter of KomandaShift3Channels: how far its three-value window has moved, set
        /// back to 0 once the window has passed the end of the range.
        /// </summary>
        public byte bShiftChannelsVrednost = 0;
        #endregion

        #endregion

        #region DllImport
        /// <summary>
        /// INI reader from the Windows API: with a null section it returns all section names, with
        /// a null key all keys of a section, each followed by a null character; the result is read
        /// back from the string passed as lpReturnString.
        /// </summary>
        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW",
        SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int GetPrivateProfileString(
        string lpAppName,
        string lpKeyName,
        string lpDefault,
        string lpReturnString,
        int nSize,
        string lpFilename);

        [DllImport("KERNEL32.DLL", EntryPoint = "WritePrivateProfileStringW",
        SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int WritePrivateProfileString(
        string lpAppName,
        string lpKeyName,
        string lpString,
        string lpFilename);

        /// <summary>
        /// Raster operation codes for BitBlt; SRCCOPY is the one this form passes.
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
            WHITENESS = 0x00FF0062,
        }

        /// <summary>
        /// GDI block copy that puts bmpSlika on the panel; CreateCompatibleDC, SelectObject,
        /// DeleteObject and DeleteDC set up and free the memory device context it copies from.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "BitBlt")]
        public static extern bool BitBlt(IntPtr hObject, int nXDest, int nYDest,
            int nWidth, int nHeight, IntPtr hObjSource, int nXSrc, int nYSrc,
            TernaryRasterOperations dwRop);

        [DllImport("gdi32.dll", SetLastError = true)]
        static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport("gdi32.dll", SetLastError = true)]
        static extern bool DeleteDC(IntPtr hdc);

        [DllImport("gdi32.dll", SetLastError = true)]
        static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

        [DllImport("gdi32.dll", SetLastError = true)]
        static extern bool DeleteObject(IntPtr hObject);
        #endregion

        #region Konstruktor Preview

        /// <summary>
        /// InitializeComponent comes first so Prevedi has controls to translate; frekvencija holds
        /// the Stopwatch tick rate used to convert frame periods to milliseconds.
        /// </summary>
        public Preview()
        {
            InitializeComponent();
            Prevedi();

            frekvencija = Stopwatch.Frequency;
            
            sAppFolder = Utils.DATA_FOLDER + "\\Fonts\\";
        }

        #endregion

        /// <summary>
        /// Creates the ten countdown timers, all sharing SekvencerSimulator_Tick, which tells them
        /// apart by reference; each starts at the one-second interval, and the timer commands set
        /// the interval again before starting one.
        /// </summary>
        public void PodesiTajmere()
        {
            for (int i = 0; i < nizTajmera.Length; i++)
            {
                nizTajmera[i] = new Timer();
                nizTajmera[i].Interval = iIntervalTajmeraZaSimulaciju;
                nizTajmera[i].Tick += new EventHandler(SekvencerSimulator_Tick);
            }
        }

        #region Function Prevedi
        /// <summary>
        /// Reads the language and translation mode from Settings.ini, translates the controls, then
        /// loads the frame and loop label prefixes from lng_&lt;language&gt;.ini. Keys are handled
        /// in file order, so Language must come before Identifiers for the chosen language to reach
        /// the translation; a missing key leaves the default text in place.
        /// </summary>
        private void Prevedi()
        {
            // Value returned for a key the file does not contain.
            string sGreska = "greska";
                        
            string folder = Utils.DATA_FOLDER;
            string sIniFile = folder + @"\Settings.ini";

            List<string> sCategorie = GetCategories(sIniFile);
            List<string> sKeys = GetKeys(sIniFile, "Settings");

            foreach (string sKey in sKeys)
            {
                

                if (sKey == "Language")
                {
                    sLanguage = GetIniFileString(sIniFile, "Settings", sKey, sGreska);
                }

                if (sKey == "Identifiers")
                {
                    // With the value 1 Prevod.Identifikatori is applied to the controls instead of
                    // the translation for sLanguage.
                    if (GetIniFileString(sIniFile, "Settings", sKey, sGreska) == "1")
                    {
                        Prevod prevodi = new Prevod();
                        prevodi.Identifikatori(Controls);
                    }
                    else
                    {
                        Prevod prevodi = new Prevod();
                        prevodi.Prevedi(sLanguage, Controls);
                    }
                }
            }


            // The language file's name is built from sLanguage, so it depends on the loop above
            // having met the Language key.
            sIniFile = folder + @"\lng_" + sLanguage + ".ini";

            sCategorie = GetCategories(sIniFile);
            sKeys = GetKeys(sIniFile, "Strings");

            foreach (string sKey in sKeys)
            {
                if (sKey == "sCurrentFrame")
                {
                    sCurrentFrame = GetIniFileString(sIniFile, "Strings", sKey, sGreska);
                }

                if (sKey == "sCurrentLoop")
                {
                    sCurrentLoop = GetIniFileString(sIniFile, "Strings", sKey, sGreska);
                }
            }
        }

        /// <summary>
        /// Fills a 65536-character buffer with the section names separated by null characters,
        /// splits on them and drops the last two pieces: the empty string left by the closing null
        /// and the unused rest of the buffer. For "A\0B\0\0" followed by spaces the split gives A,
        /// B, "", spaces, and A and B remain.
        /// </summary>
        private static List<string> GetCategories(string iniFile)
        {
            string categories = new string(' ', 65536);
            GetPrivateProfileString(null, null, null, categories, 65536, iniFile);
            List<string> categoriesList
                = new List<string>(categories.Split('\0'));
            categoriesList.RemoveRange(categoriesList.Count - 2, 2);
            return categoriesList;
        }

        /// <summary>
        /// Same as GetCategories for the keys of one section, with a 32768-character buffer.
        /// </summary>
        private static List<string> GetKeys(string iniFile, string category)
        {
            string keys = new string(' ', 32768);
            GetPrivateProfileString(category, null, null, keys, 32768, iniFile);
            List<string> keysList
                = new List<string>(keys.Split('\0'));
            keysList.RemoveRange(keysList.Count - 2, 2);
            return keysList;
        }

        /// <summary>
        /// Returns one key's value, or defaultValue when the key is missing, cut at the first null
        /// character the API writes; the 1024-character buffer holds at most 1023 characters of
        /// value, so longer values come back shortened.
        /// </summary>
        private static string GetIniFileString(string iniFile, string category, string key, string defaultValue)
        {
            string value = new string(' ', 1024);

            GetPrivateProfileString(category, key, defaultValue, value, 1024, iniFile);
            return value.Split('\0')[0];
        }
        #endregion        

        /// <summary>
        /// Copies BojaPiksela into BojaPikselaBajtNiz in R, G, B order, the order the export dialog
        /// receives; it has to be called again after BojaPiksela changes.
        /// </summary>
        public void BojaPikselauBajtNiz()
        {
            BojaPikselaBajtNiz[0] = BojaPiksela.R;
            BojaPikselaBajtNiz[1] = BojaPiksela.G;
            BojaPikselaBajtNiz[2] = BojaPiksela.B;
        }

        #region PripremiIzdvajanjeFrejmova
        /// <summary>
        /// Prepares what frame extraction and drawing rely on: the source row width for the display
        /// type, the header of a blank display-size BMP, and the row padding of buff and of the
        /// channel bitmaps. Preview_Shown calls it after PripremiPodatkeoSlici; in sequencer mode
        /// UcitajKanale must have run first so the channel bitmaps exist.
        /// </summary>
        public void PripremiIzdvajanjeFrejmova()
        {
            // Source row width in pixels handed to the extractors: rounded up to a multiple of 32
            // for black-and-white displays and of 4 otherwise. A 100-pixel display gives 128 and
            // 100; a 101-pixel one gives 128 and 104.
            if (mainform.tipdispleja == MainForm.TipDispleja.BW)
            {
                // Multipleks od 32
                iBitmapSirinaIzdvajanjeFrejma = (int)(System.Math.Ceiling((double)iSirinaDispleja / 32) * 32);
            }
            else if (mainform.tipdispleja == MainForm.TipDispleja.Grayscale)
            {
                // Multipleks od 4
                iBitmapSirinaIzdvajanjeFrejma = (int)(System.Math.Ceiling((double)iSirinaDispleja / 4) * 4);
            }
            else if (mainform.tipdispleja == MainForm.TipDispleja.RGB)
            {
                // Multipleks od 4
                iBitmapSirinaIzdvajanjeFrejma = (int)(System.Math.Ceiling((double)iSirinaDispleja / 4) * 4);
            }



            // Saving a blank 24-bit bitmap of the display size yields a BMP of exactly the length
            // buff needs; its first 54 bytes become bZaglavlje and buff takes the whole array.
            FrameIzdvajanjeFrejma = new Bitmap(iSirinaDispleja, iVisinaDispleja, PixelFormat.Format24bppRgb);
            msIzdvajanjeFrejma = new MemoryStream();
            FrameIzdvajanjeFrejma.Save(msIzdvajanjeFrejma, ImageFormat.Bmp);
            buff = msIzdvajanjeFrejma.ToArray();


            bPraznaSlika = new byte[buff.Length - 54];
            bZaglavlje = new byte[54];

            for (int i = 0; i < bZaglavlje.Length; i++)
            {
                bZaglavlje[i] = buff[i];
            }


            Rectangle rectPomocni = new Rectangle(0, 0, FrameIzdvajanjeFrejma.Width, FrameIzdvajanjeFrejma.Height);                                              
            // The locked stride gives the padding of each 3-byte-per-pixel row, and 24-bit BMP
            // rows are padded to 4 bytes the same way, so the value also fits buff. A 30-pixel row
            // is 90 bytes with a stride of 92, so the padding is 2.
            BitmapData data = FrameIzdvajanjeFrejma.LockBits(rectPomocni, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            iRazlikaStrideBuff = data.Stride - FrameIzdvajanjeFrejma.Width * 3;            

            #region Pripremanje razlike Stridea za sekvencer
            // Channel bitmaps can differ in size from the display, so their own width, height and
            // padding are kept for IscrtajSekvencenaEkranu.
            if (bSekvencerMod)
            {
                if (iBrojKanala > 0)
                {
                    if (bmpKanali.Length > 0)
                    {
                        Bitmap pom = bmpKanali[0];
                        iSirinaSaObodom= pom.Width;
                        iVisinaSaObodom= pom.Height;

                        Rectangle rectKanala = new Rectangle(0, 0, pom.Width, pom.Height);                        
                        BitmapData dataKanala = pom.LockBits(rectKanala, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                        iRazlikaStrideBuffSekvenca = dataKanala.Stride - pom.Width * 3;
                    }
                }
            }
            #endregion
        }
        #endregion
        #region CrtajSliku
        /// <summary>
        /// Shows a picture element: starts timerImage for its hold, or in frame-by-frame mode only
        /// updates the labels, then turns the picture into 24-bit BMP bytes in buff and draws them.
        /// The picture is expected at display size, since drawing reads buff with the display's
        /// width and height.
        /// </summary>
        private void CrtajSliku()
        {
            if (!bFrameByFrameMode)
            {
                // Freeze is in tenths of a second; the + 1 keeps the interval at 1 ms or more,
                // because a WinForms Timer refuses an interval of 0. Freeze 15 gives 1501 ms.
                timerImage.Interval = elementiliste[iElTrenutni].Freeze * 100 + 1;
                timerImage.Start();
            }
            else
            {
                labelCurrentFrame.Text = sCurrentFrame + ": " + (iTrenutniFrejm + 1).ToString();
                labelCurrentLoop.Text = sCurrentLoop + ": " + (iLoop).ToString();
            }

            bitmap = ((System.Drawing.Bitmap)elementiliste[iElTrenutni].Slika.Clone());

            // Other pixel formats are converted first, so buff gets 3 bytes a pixel, the layout
            // the drawing reads after a 54-byte header.
            if (bitmap.PixelFormat != System.Drawing.Imaging.PixelFormat.Format24bppRgb)
            {
                nbitmap = bitmap.Clone(new Rectangle(0, 0, bitmap.Width, bitmap.Height), System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                bitmap = (System.Drawing.Bitmap)(nbitmap.Clone());
                nbitmap.Dispose();


                ms = new System.IO.MemoryStream();
                bitmap.Save(ms, ImageFormat.Bmp);
                buff = ms.ToArray();
            }
            else
            {
                ms = new System.IO.MemoryStream();
                bitmap.Save(ms, ImageFormat.Bmp);
                buff = ms.ToArray();
            }

            

            IscrtajFrejmnaEkranuINVOKE();

        }
        #endregion

        #region timerImage_Tick
        /// <summary>
        /// End of a picture's hold: the one-shot timer stops, the dispatcher is started again and
        /// the playlist position advances, so the dispatcher's next tick shows whatever
        /// SledeciElementListe picked, the same picture again while repeats remain.
        /// </summary>
        private void timerImage_Tick(object sender, EventArgs e)
        {
            timerImage.Stop();            
            timerPlay.Start();
            SledeciElementListe();
        }

        #endregion

        #region ucitajFontuBajtNiz
        /// <summary>
        /// Reads a font file and strips DMVFile's framing bytes, returning null when the file is
        /// missing, which makes CrtajFont draw nothing for that object. The file is read again on
        /// every call, so each text object reloads its font on each frame it is drawn.
        /// </summary>
        private byte[] ucitajFontuBajtNiz(string sFontFajl)
        {
            

            if (File.Exists(sFontFajl))
            {
                byte[] allFontBytes = DMVFile.removePrefixAndSuffix(File.ReadAllBytes(sFontFajl));

                return allFontBytes;
            }
            else
            {
                return null;
            }
        }
        #endregion

        #region CrtajTekstPanel
        /// <summary>
        /// Shows a static text element: starts the hold timer, or in frame-by-frame mode updates
        /// the labels, builds the background in buff and writes the text objects and lines onto it
        /// before drawing.
        /// </summary>
        private void CrtajTekstPanel()
        {
            if (!bFrameByFrameMode)
            {
                timerTextPanel.Interval = elementiliste[iElTrenutni].Freeze * 100 + 1;
                timerTextPanel.Start();            
            }
            else
            {
                labelCurrentFrame.Text = sCurrentFrame + ": " + (iTrenutniFrejm + 1).ToString();
                labelCurrentLoop.Text = sCurrentLoop + ": " + (iLoop).ToString();
            }


            int iBrojanjePolja = 0;

            #region Crtamo bitmapu
            // With a media picture the background is that picture; otherwise a zeroed array with
            // the blank header gives black. Its length is that of the current buff, which
            // timerPlay_Tick has just set to a blank display-size BMP.
            if (elementiliste[iElTrenutni].IndeksMedija >= 0)
            {
                bitmap = ((System.Drawing.Bitmap)elementiliste[iElTrenutni].Slika.Clone());

                if (bitmap.PixelFormat != System.Drawing.Imaging.PixelFormat.Format24bppRgb)
                {
                    nbitmap = bitmap.Clone(new Rectangle(0, 0, bitmap.Width, bitmap.Height), System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                    bitmap = (System.Drawing.Bitmap)(nbitmap.Clone());
                    nbitmap.Dispose();


                    ms = new System.IO.MemoryStream();
                    bitmap.Save(ms, ImageFormat.Bmp);
                    buff = ms.ToArray();
                }
                else
                {
                    ms = new System.IO.MemoryStream();
                    bitmap.Save(ms, ImageFormat.Bmp);
                    buff = ms.ToArray();
                }
            }
            else
            {
                buff = new byte[buff.Length];
                bZaglavlje.CopyTo(buff, 0);
            }
            #endregion

            #region Ispis tekstualnih objekata na bitmapi
            // Blinking elements alternate between holds: while bBlinking is true the objects
            // marked Blinking are left out, and while it is false everything is drawn;
            // SledeciElementListe flips bBlinking at the end of each hold.
            if (!elementiliste[iElTrenutni].Blinking)
            {
                for (iBrojanjePolja = 0; iBrojanjePolja < elementiliste[iElTrenutni].Textobjects.Count; iBrojanjePolja++)
                {
                    // A HorizontalLine object uses only its Ypoz and colour; every other object is
                    // drawn as text with its font, encoding, position and zoom.
                    if (elementiliste[iElTrenutni].Textobjects[iBrojanjePolja].Tip != "HorizontalLine")
                    {
                        CrtajFont(
                                    elementiliste[iElTrenutni].Textobjects[iBrojanjePolja].Text, 
                                    ucitajFontuBajtNiz(fontFiles[elementiliste[iElTrenutni].Textobjects[iBrojanjePolja].FontIndex].Path), 
                                    fontFiles[elementiliste[iElTrenutni].Textobjects[iBrojanjePolja].FontIndex].FontEncoding,
                                    elementiliste[iElTrenutni].Textobjects[iBrojanjePolja].Xpoz,
                                    elementiliste[iElTrenutni].Textobjects[iBrojanjePolja].Ypoz,
                                    elementiliste[iElTrenutni].Textobjects[iBrojanjePolja].Zoom,
                                    elementiliste[iElTrenutni].Textobjects[iBrojanjePolja].BojaObjekta
                        );
                    }
                    else
                    {
                        CrtajHorizontalnuLiniju(
                                elementiliste[iElTrenutni].Textobjects[iBrojanjePolja].Ypoz,                                
                                elementiliste[iElTrenutni].Textobjects[iBrojanjePolja].BojaObjekta
                            );
                    }
                }
            }
            else
            {
                if (bBlinking)
                {
                    for (iBrojanjePolja = 0; iBrojanjePolja < elementiliste[iElTrenutni].Textobjects.Count; iBrojanjePolja++)
                    {
                        if (!(elementiliste[iElTrenutni].Textobjects[iBrojanjePolja].Blinking))
                        {
                            if (elementiliste[iElTrenutni].Textobjects[iBrojanjePolja].Tip != "HorizontalLine")
                            {
                                CrtajFont(
                                        elementiliste[iElTrenutni].Textobjects[iBrojanjePolja].Text,
                                        ucitajFontuBajtNiz(fontFiles[elementiliste[iElTrenutni].Textobjects[iBrojanjePolja].FontIndex].Path),
                                        fontFiles[elementiliste[iElTrenutni].Textobjects[iBrojanjePolja].FontIndex].FontEncoding,
                                        elementiliste[iElTrenutni].Textobjects[iBrojanjePolja].Xpoz,
                                        elementiliste[iElTrenutni].Textobjects[iBrojanjePolja].Ypoz,
                                        elementiliste[iElTrenutni].Textobjects[iBrojanjePolja].Zoom,
                                        elementiliste[iElTrenutni].Textobjects[iBrojanjePolja].BojaObjekta
                                );
                            }
                            else
                            {
                                CrtajHorizontalnuLiniju(
                                        elementiliste[iElTrenutni].Textobjects[iBrojanjePolja].Ypoz,
                                        elementiliste[iElTrenutni].Textobjects[iBrojanjePolja].BojaObjekta
                                    );
                            }
                        }

                    }
                }
                else
                {
                    for (iBrojanjePolja = 0; iBrojanjePolja < elementiliste[iElTrenutni].Textobjects.Count; iBrojanjePolja++)
                    {
                        if (elementiliste[iElTrenutni].Textobjects[iBrojanjePolja].Tip != "HorizontalLine")
                        {
                            CrtajFont(
                                    elementiliste[iElTrenutni].Textobjects[iBrojanjePolja].Text,
                                    ucitajFontuBajtNiz(fontFiles[elementiliste[iElTrenutni].Textobjects[iBrojanjePolja].FontIndex].Path),
                                    fontFiles[elementiliste[iElTrenutni].Textobjects[iBrojanjePolja].FontIndex].FontEncoding,
                                    elementiliste[iElTrenutni].Textobjects[iBrojanjePolja].Xpoz,
                                    elementiliste[iElTrenutni].Textobjects[iBrojanjePolja].Ypoz,
                                    elementiliste[iElTrenutni].Textobjects[iBrojanjePolja].Zoom,
                                    elementiliste[iElTrenutni].Textobjects[iBrojanjePolja].BojaObjekta
                            );
                        }
                        else
                        {
                            CrtajHorizontalnuLiniju(
                                    elementiliste[iElTrenutni].Textobjects[iBrojanjePolja].Ypoz,
                                    elementiliste[iElTrenutni].Textobjects[iBrojanjePolja].BojaObjekta
                                );
                        }

                    }
                }
            }
            #endregion


            IscrtajFrejmnaEkranuINVOKE();
        }
        #endregion

        #region timerTextPanel_Tick
        private void timerTextPanel_Tick(object sender, EventArgs e)
        {
            timerTextPanel.Stop();
            timerPlay.Start();
            SledeciElementListe();
        }

        #endregion

        #region IscrtajFrejmnaEkranuINVOKE
        /// <summary>
        /// Callable from the sequencer thread. Invoke runs the drawing on the UI thread and waits
        /// for it to finish. A drawing still queued when UgasiMainLoop stopped the loop is left
        /// out: Mono runs it even after the window is gone, and it would draw on no window.
        /// </summary>
        private void IscrtajFrejmnaEkranuINVOKE()
        {
            if (panelPreview.InvokeRequired)
                panelPreview.Invoke((MethodInvoker)(() => { if (!bMainLoopSuspended) IscrtajFrejmnaEkranuINVOKE(); }));
            else
                IscrtajFrejmnaEkranu();            
        }
        #endregion        

        #region IscrtajSekvencenaEkranu
        /// <summary>
        /// Overlays the sequencer channels on rgbValues: each channel's colour is scaled by its
        /// brightness, and every non-black pixel of its bitmap lights the matching dot. Channels
        /// are painted in index order, so where bitmaps overlap the higher channel wins, and a
        /// channel at brightness 0 paints black over lower ones. Positions are shifted by
        /// iPomerajSekvencera so smaller bitmaps sit centred on the display.
        /// </summary>
        private void IscrtajSekvencenaEkranu()
        {
            if (this.bShowSequencesInSequencerMode)
            {
            int iBrojacRedovaPregled = 0;
            int iBrojacKolonaPregled = 0;
            int iBrojacColora = 0;
            int iBrojacRedova = 0;            
            int iBrojacKolona = 0;

            int iBrojacRedovaBuff = 0;
            int iBrojacKolonaBuff = 0;

            // Bytes from one dot row to the next: iRazmak screen rows of the preview's width. The
            // width in display pixels, channel width plus twice the shift, equals the preview's
            // width when the size difference with the display is even.
            int iStrideRazlika=((iSirinaSaObodom+iPomerajSekvenceraHorizontala*2) * iRazmak * 3
                    + iRazlikaStrideFrejm) * iRazmak;
            int iIstaKolonaRazlika = 3 * iRazmak;

            // After each run of iSirK dot pixels this moves to the same column one screen row
            // down: the rest of the preview row in bytes plus its padding.
            int iLinijaPodloga = ((iSirinaSaObodom+iPomerajSekvenceraHorizontala*2) * iRazmak - iSirK) * 3 + iRazlikaStrideFrejm;

            int iPozicijaBrojacKolonaBuff;
            int iPozicijaBrojacRedovaBuff;

            // Offset of the last BMP row of a channel, which holds the top of its image, since BMP
            // rows run from the bottom up.
            int iVisinaBuff = (iVisinaSaObodom - 1) * (iSirinaSaObodom * 3 + iRazlikaStrideBuffSekvenca);
            int iSirinaBuffPom =  iSirinaSaObodom * 3 + iRazlikaStrideBuffSekvenca;

            byte bBojaKanalaR = 0;
            byte bBojaKanalaG = 0;
            byte bBojaKanalaB = 0;
             
            // Channels without a colour or without bitmap data, such as channel numbers beyond the
            // loaded files, are passed over.
            for (iBrojacColora = 0; iBrojacColora < iBrojKanala; iBrojacColora++)
            {

                if (RGBkomponenteKanala[iBrojacColora] != null)
                {
                    if (buffSekvenca[iBrojacColora] != null)
                    {
                        // Scales the channel colour by brightness / 255 and truncates: brightness
                        // 255 keeps the colour, 0 gives black, and values between give a
                        // proportionally darker shade.
                        bBojaKanalaR = (byte)((double)bTrenutnaVrednostKanala[iBrojacColora]
                            / (double)255
                            * RGBkomponenteKanala[iBrojacColora][0]);

                        bBojaKanalaG = (byte)((double)this.bTrenutnaVrednostKanala[iBrojacColora] 
                            / (double)255 
                            * RGBkomponenteKanala[iBrojacColora][1]);

                        bBojaKanalaB = (byte)((double)bTrenutnaVrednostKanala[iBrojacColora] 
                            / (double)255 
                            * RGBkomponenteKanala[iBrojacColora][2]);

                        // Walks the channel bitmap column by column; the order makes no difference
                        // to the result since each pixel writes only its own dot.
                        for (iBrojacKolonaBuff = 0; iBrojacKolonaBuff < iSirinaSaObodom; iBrojacKolonaBuff++)
                        {
                            for (iBrojacRedovaBuff = 0; iBrojacRedovaBuff < iVisinaSaObodom; iBrojacRedovaBuff++)
                            {
                                // Source byte of channel pixel (column, row) with row 0 at the
                                // top: start from the last BMP row and step back one padded row
                                // per image row.
                                iPozicijaBrojacRedovaBuff = 54 + iVisinaBuff
                                        - iBrojacRedovaBuff * iSirinaBuffPom
                                        + iBrojacKolonaBuff * 3;

                                // Destination of the same pixel's dot in rgbValues, whose rows run
                                // top-down: (row + shift) dot rows down and (column + shift) dots
                                // across.
                                iPozicijaBrojacKolonaBuff =  (iBrojacRedovaBuff + iPomerajSekvenceraVertikala)                                               
                                        * iStrideRazlika
                                        + (iBrojacKolonaBuff + iPomerajSekvenceraHorizontala) 
                                        * iIstaKolonaRazlika;

                                // Any non-zero byte marks the pixel as part of the channel; black
                                // pixels leave whatever the display copy or a lower channel put
                                // there.
                                if (buffSekvenca[iBrojacColora][iPozicijaBrojacRedovaBuff + 2] > 0
                                    || buffSekvenca[iBrojacColora][iPozicijaBrojacRedovaBuff + 1] > 0
                                    || buffSekvenca[iBrojacColora][iPozicijaBrojacRedovaBuff + 0] > 0)
                                {

                                    // Fills the iSirK by iSirK dot square, moving to the next
                                    // screen row after each run of iSirK pixels.
                                    for (iBrojacKolona = 0; iBrojacKolona < iSirK; iBrojacKolona++)
                                    {
                                        for (iBrojacRedova = 0; iBrojacRedova < iSirK; iBrojacRedova++)
                                        {
                                            rgbValues[iPozicijaBrojacKolonaBuff + 2] = bBojaKanalaR;
                                            rgbValues[iPozicijaBrojacKolonaBuff + 1] = bBojaKanalaG;
                                            rgbValues[iPozicijaBrojacKolonaBuff + 0] = bBojaKanalaB;

                                            
                                            iPozicijaBrojacKolonaBuff += 3;
                                        }
                                        iPozicijaBrojacKolonaBuff += iLinijaPodloga;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            }
        }

        #endregion
        #region IscrtajFrejmnaEkranu
        /// <summary>
        /// Turns buff into the preview: each display pixel is copied into an iSirK square of
        /// rgbValues at its dot position, the channel overlay is added in sequencer mode, and the
        /// result goes into bmpSlika and is blitted onto the panel at iPocetnaX, iPocetnaY. Gaps
        /// between dots are never written here, so they keep the grey PripremiPodatkeoSlici filled
        /// in. It must run on the UI thread; other threads go through IscrtajFrejmnaEkranuINVOKE.
        /// </summary>
        private void IscrtajFrejmnaEkranu()
        {
            // Locked for 24-bit access; ptr is where rgbValues is copied back before unlocking.
            bmpData = bmpSlika.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            ptr = bmpData.Scan0;

            #region Crtanje bitmape.
            // Bez segmentacije!
            if (!bSegmentacijaDispleja)
            {
                #region Displej za sliku
                // Copying of the display itself can be switched off, leaving only the channel
                // overlay in the preview.
                if (this.bShowDisplayInSequencerMode)
                {
                    int iBrojacRedovaPregled = 0;
                    int iBrojacKolonaPregled = 0;
                    int iBrojacSegmenta = 0;
                    int iBrojacRedova = 0;
                    int iBrojacKolona = 0;

                    int iBrojacRedovaBuff = 0;
                    int iBrojacKolonaBuff = 0;

                    // One dot row in bytes: iRazmak screen rows, each (display width + 2 borders)
                    // * iRazmak pixels of 3 bytes plus padding. A 96-pixel display, no border,
                    // pitch 5 and no padding give 1440 * 5 = 7200.
                    int iStrideRazlika = ((iSirinaDispleja 
                            + iObodHorizontala * 2) * iRazmak * 3 + iRazlikaStrideFrejm) * iRazmak;
                    int iIstaKolonaRazlika = 3 * iRazmak;

                    // Byte step from the end of one dot line to its start on the next screen row;
                    // with the numbers above and a dot of 4 that is (480 - 4) * 3 = 1428.
                    int iLinijaPodloga = ((iSirinaDispleja 
                        + iObodHorizontala * 2) * iRazmak - iSirK) * 3 + iRazlikaStrideFrejm;

                    int iPozicijaBrojacKolonaBuff;
                    int iPozicijaBrojacRedovaBuff;

                    // Offset of the last BMP row of buff, which is the top display row.
                    int iVisinaBuff = (iVisinaDispleja - 1) * (iSirinaDispleja * 3 + iRazlikaStrideBuff);

                    int iSirinaBuff = iSirinaDispleja;

                    
                    // Length in bytes of one padded row of buff.
                    int iSirinaDispleja3 = iSirinaDispleja * 3 + iRazlikaStrideBuff;                    

                    if (!bOblikKrsta)
                    {
                        // Every display pixel is copied; the border dots around it, if any, keep
                        // their grey.
                        for (iBrojacKolonaPregled = 0; iBrojacKolonaPregled < iSirinaDispleja; iBrojacKolonaPregled++)
                        {
                            for (iBrojacRedovaPregled = 0; iBrojacRedovaPregled < iVisinaDispleja; iBrojacRedovaPregled++)
                            {
                                // buff offset of display pixel (column, row) with row 0 at the
                                // top; the destination below adds the border, so pixel (0, 0)
                                // lands iObodVertikala dot rows down and iObodHorizontala dots
                                // across.
                                iPozicijaBrojacRedovaBuff = 54 + iVisinaBuff
                                            - iBrojacRedovaPregled * iSirinaDispleja3
                                            + iBrojacKolonaPregled * 3;

                                // 28.03.2021
                                iPozicijaBrojacKolonaBuff = (iBrojacRedovaPregled + iObodVertikala) * iStrideRazlika                                        
                                        + (iBrojacKolonaPregled + iObodHorizontala) * iIstaKolonaRazlika;


                                for (iBrojacKolona = 0; iBrojacKolona < iSirK; iBrojacKolona++)
                                {
                                    for (iBrojacRedova = 0; iBrojacRedova < iSirK; iBrojacRedova++)
                                    {
                                        // BMP order is B, G, R and so is the locked 24-bit data,
                                        // so the bytes copy across unchanged.
                                        rgbValues[iPozicijaBrojacKolonaBuff + 2] = buff[iPozicijaBrojacRedovaBuff + 2];
                                        rgbValues[iPozicijaBrojacKolonaBuff + 1] = buff[iPozicijaBrojacRedovaBuff + 1];
                                        rgbValues[iPozicijaBrojacKolonaBuff + 0] = buff[iPozicijaBrojacRedovaBuff + 0];

                                        iPozicijaBrojacKolonaBuff += 3;
                                    }
                                    // Jumps from the end of this dot line to the start of the same
                                    // dot on the next screen row.
                                    iPozicijaBrojacKolonaBuff += iLinijaPodloga;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Cross layout: only pixels inside the cross are copied, using thirds of
                        // the display height h for both axes. With h = 30: columns 0-9 and 20-29
                        // show rows 10-19, columns 10-19 show every row, and columns from 30 on
                        // show nothing.
                        for (iBrojacKolonaPregled = 0; iBrojacKolonaPregled < iSirinaDispleja; iBrojacKolonaPregled++)
                        {
                            for (iBrojacRedovaPregled = 0; iBrojacRedovaPregled < iVisinaDispleja; iBrojacRedovaPregled++)
                            {
                                //0 < iKolona < iVisinaDispleja / 3 && (iVisinaDispleja / 3 <= iRed < 2 * iVisinaDispleja / 3)		// 1. i 2. kolona
                                ///iVisinaDispleja / 3 <= iKolona < 2 * iVisinaDispleja / 3 )	// 2.srednja kolona
                                ///( // 3. kolona
                                ///2 * iVisinaDispleja / 3 <= iKolona < iVisinaDispleja-1 &&	// 3. posmatrana kolona
                                ///iVisinaDispleja / 3 <= iRed < 2 * iVisinaDispleja / 3)		// 2. srednji red;

                                if (
                                    (iBrojacKolonaPregled < iVisinaDispleja / 3 && iVisinaDispleja / 3 <= iBrojacRedovaPregled && iBrojacRedovaPregled < 2 * iVisinaDispleja / 3)
                                    || (iVisinaDispleja / 3 <= iBrojacKolonaPregled && iBrojacKolonaPregled < 2 * iVisinaDispleja / 3)
                                    || (2 * iVisinaDispleja / 3 <= iBrojacKolonaPregled && iBrojacKolonaPregled < iVisinaDispleja &&
                                        iVisinaDispleja / 3 <= iBrojacRedovaPregled && iBrojacRedovaPregled < 2 * iVisinaDispleja / 3)
                                   )
                                {
                                    iPozicijaBrojacRedovaBuff = 54 + iVisinaBuff
                                                - iBrojacRedovaPregled * iSirinaDispleja3
                                                + iBrojacKolonaPregled * 3;

                                    // 28.03.2021
                                    iPozicijaBrojacKolonaBuff = (iBrojacRedovaPregled + iObodVertikala) * iStrideRazlika
                                            + (iBrojacKolonaPregled + iObodHorizontala) * iIstaKolonaRazlika;

                                    for (iBrojacKolona = 0; iBrojacKolona < iSirK; iBrojacKolona++)
                                    {
                                        for (iBrojacRedova = 0; iBrojacRedova < iSirK; iBrojacRedova++)
                                        {
                                            rgbValues[iPozicijaBrojacKolonaBuff + 2] = buff[iPozicijaBrojacRedovaBuff + 2];
                                            rgbValues[iPozicijaBrojacKolonaBuff + 1] = buff[iPozicijaBrojacRedovaBuff + 1];
                                            rgbValues[iPozicijaBrojacKolonaBuff + 0] = buff[iPozicijaBrojacRedovaBuff + 0];

                                            iPozicijaBrojacKolonaBuff += 3;
                                        }
                                        iPozicijaBrojacKolonaBuff += iLinijaPodloga;
                                    }
                                }
                            }
                        }
                    }
                }
                #endregion

                #region Displej za Sekvencer
                // The channel overlay goes on top of the copied display, before the pixels are
                // handed to the bitmap.
                if (this.bSekvencerMod)
                {
                    IscrtajSekvencenaEkranu();
                }
                #endregion
            }
            // Sa segmentacijom
            else
            {
                // With separators the preview has no border: each display pixel's dot moves right
                // by one separator per segment boundary to its left, and down by one separator
                // band per boundary above it.
                int iBrojacRedovaPregled = 0;
                int iBrojacKolonaPregled = 0;
                int iBrojacSegmenta = 0;
                int iBrojacRedova = 0;
                int iBrojacKolona = 0;

                int iBrojacRedovaBuff = 0;
                int iBrojacKolonaBuff = 0;

                int iStrideRazlika = (iSirinaDispleja * iRazmak * 3
                        + iRazlikaStrideFrejm) * iRazmak;
                int iIstaKolonaRazlika = 3 * iRazmak;

                // Step to the next screen row inside a dot: the full row including separators
                // minus the dot, plus padding.
                int iLinijaPodloga = (iSirinaDispleja * iRazmak - iSirK
                    + iBrojSegmenataPoSirini * iSirinaRazdvajaca) * 3 + iRazlikaStrideFrejm;

                int iPozicijaBrojacKolonaBuff = 0;
                int iPozicijaBrojacRedovaBuff;

                int iVisinaBuff = (iVisinaDispleja - 1) * (iSirinaDispleja * 3 + iRazlikaStrideBuff);
                int iSirinaBuff = iSirinaDispleja;

                

                // The three position formulas below each cover one combination of segment sizes,
                // with at least one of them positive.
                if (!bOblikKrsta)
                {
                    for (iBrojacKolonaPregled = 0; iBrojacKolonaPregled < iSirinaDispleja; iBrojacKolonaPregled++)
                    {
                        for (iBrojacRedovaPregled = 0; iBrojacRedovaPregled < iVisinaDispleja; iBrojacRedovaPregled++)
                        {
                            iPozicijaBrojacRedovaBuff = 54 + (iVisinaBuff
                                    - iBrojacRedovaPregled * (iSirinaBuff * 3 + iRazlikaStrideBuff)
                                    + iBrojacKolonaPregled * 3);

                            // Both directions segmented: rows of the full width with separators,
                            // plus a separator band per segment boundary above, plus dots across,
                            // plus a separator per boundary to the left. With segments 16 wide,
                            // pitch 5 and separators 10, column 17 starts at screen pixel 17 * 5 +
                            // 10 = 95.
                            if (iSirinaSegmenta > 0 & iVisinaSegmenta > 0)
                            {
                                iPozicijaBrojacKolonaBuff = (iBrojacRedovaPregled * iRazmak) * (iSirinaBuff * iRazmak * 3
                                    + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) 
                                    + (iBrojacRedovaPregled / iVisinaSegmenta) * ((iSirinaBuff * iRazmak * 3
                                    + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iSirinaRazdvajaca)   
                                    + iBrojacKolonaPregled * iIstaKolonaRazlika
                                    + ((iBrojacKolonaPregled / iSirinaSegmenta) * iSirinaRazdvajaca * 3);
                            }

                            // Columns only: there are no horizontal separator bands, so the
                            // row-band term is dropped.
                            if (iSirinaSegmenta > 0 & iVisinaSegmenta == 0)
                            {
                                iPozicijaBrojacKolonaBuff = (iBrojacRedovaPregled * iRazmak) * (iSirinaBuff * iRazmak * 3
                                    + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm)
                                    + iBrojacKolonaPregled * iIstaKolonaRazlika
                                    + ((iBrojacKolonaPregled / iSirinaSegmenta) * iSirinaRazdvajaca * 3);
                            }

                            // Rows only: there are no vertical separators to add across.
                            if (iSirinaSegmenta == 0 & iVisinaSegmenta > 0)
                            {
                                iPozicijaBrojacKolonaBuff = (iBrojacRedovaPregled * iRazmak) * (iSirinaBuff * iRazmak * 3
                                    + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm)
                                    + (iBrojacRedovaPregled / iVisinaSegmenta) * ((iSirinaBuff * iRazmak * 3
                                    + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iSirinaRazdvajaca)
                                    + iBrojacKolonaPregled * iIstaKolonaRazlika;
                            }


                            
                            // Same dot fill as without segments; iLinijaPodloga already includes
                            // the separator widths of a row.
                            for (iBrojacKolona = 0; iBrojacKolona < iSirK; iBrojacKolona++)
                            {
                                for (iBrojacRedova = 0; iBrojacRedova < iSirK; iBrojacRedova++)
                                {
                                    rgbValues[iPozicijaBrojacKolonaBuff + 2] = buff[iPozicijaBrojacRedovaBuff + 2];
                                    rgbValues[iPozicijaBrojacKolonaBuff + 1] = buff[iPozicijaBrojacRedovaBuff + 1];
                                    rgbValues[iPozicijaBrojacKolonaBuff + 0] = buff[iPozicijaBrojacRedovaBuff + 0];

                                    iPozicijaBrojacKolonaBuff += 3;
                                }
                                iPozicijaBrojacKolonaBuff += iLinijaPodloga;
                            }
                        }
                    }
                }
                else
                {
                    for (iBrojacKolonaPregled = 0; iBrojacKolonaPregled < iSirinaDispleja; iBrojacKolonaPregled++)
                    {
                        for (iBrojacRedovaPregled = 0; iBrojacRedovaPregled < iVisinaDispleja; iBrojacRedovaPregled++)
                        {
                            //0 < iKolona < iVisinaDispleja / 3 && (iVisinaDispleja / 3 <= iRed < 2 * iVisinaDispleja / 3)		// 1. i 2. kolona
                            ///iVisinaDispleja / 3 <= iKolona < 2 * iVisinaDispleja / 3 )	// 2.srednja kolona
                            ///( // 3. kolona
                            ///2 * iVisinaDispleja / 3 <= iKolona < iVisinaDispleja-1 &&	// 3. posmatrana kolona
                            ///iVisinaDispleja / 3 <= iRed < 2 * iVisinaDispleja / 3)		// 2. srednji red;

                            if (
                                (iBrojacKolonaPregled < iVisinaDispleja / 3 && iVisinaDispleja / 3 <= iBrojacRedovaPregled && iBrojacRedovaPregled < 2 * iVisinaDispleja / 3)
                                || (iVisinaDispleja / 3 <= iBrojacKolonaPregled && iBrojacKolonaPregled < 2 * iVisinaDispleja / 3)
                                || (2 * iVisinaDispleja / 3 <= iBrojacKolonaPregled && iBrojacKolonaPregled < iVisinaDispleja &&
                                    iVisinaDispleja / 3 <= iBrojacRedovaPregled && iBrojacRedovaPregled < 2 * iVisinaDispleja / 3)
                               )
                            {
                                iPozicijaBrojacRedovaBuff = 54 + (iVisinaBuff
                                        - iBrojacRedovaPregled * (iSirinaBuff * 3 + iRazlikaStrideBuff)
                                        + iBrojacKolonaPregled * 3);

                                if (iSirinaSegmenta > 0 & iVisinaSegmenta > 0)
                                {
                                    iPozicijaBrojacKolonaBuff = (iBrojacRedovaPregled * iRazmak) * (iSirinaBuff * iRazmak * 3
                                                + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm)
                                                + (iBrojacRedovaPregled / iVisinaSegmenta) * ((iSirinaBuff * iRazmak * 3
                                                + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iSirinaRazdvajaca)
                                                + iBrojacKolonaPregled * iIstaKolonaRazlika
                                                + ((iBrojacKolonaPregled / iSirinaSegmenta) * iSirinaRazdvajaca * 3);
                                }

                                if (iSirinaSegmenta > 0 & iVisinaSegmenta == 0)
                                {
                                    iPozicijaBrojacKolonaBuff = (iBrojacRedovaPregled * iRazmak) * (iSirinaBuff * iRazmak * 3
                                            + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm)
                                            + iBrojacKolonaPregled * iIstaKolonaRazlika
                                            + ((iBrojacKolonaPregled / iSirinaSegmenta) * iSirinaRazdvajaca * 3);
                                }

                                if (iSirinaSegmenta == 0 & iVisinaSegmenta > 0)
                                {
                                    iPozicijaBrojacKolonaBuff = (iBrojacRedovaPregled * iRazmak) * (iSirinaBuff * iRazmak * 3
                                        + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm)
                                        + (iBrojacRedovaPregled / iVisinaSegmenta) * ((iSirinaBuff * iRazmak * 3
                                        + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iSirinaRazdvajaca)
                                        + iBrojacKolonaPregled * iIstaKolonaRazlika;
                                }

                                for (iBrojacKolona = 0; iBrojacKolona < iSirK; iBrojacKolona++)
                                {
                                    for (iBrojacRedova = 0; iBrojacRedova < iSirK; iBrojacRedova++)
                                    {
                                        rgbValues[iPozicijaBrojacKolonaBuff + 2] = buff[iPozicijaBrojacRedovaBuff + 2];
                                        rgbValues[iPozicijaBrojacKolonaBuff + 1] = buff[iPozicijaBrojacRedovaBuff + 1];
                                        rgbValues[iPozicijaBrojacKolonaBuff + 0] = buff[iPozicijaBrojacRedovaBuff + 0];

                                        iPozicijaBrojacKolonaBuff += 3;

                                       
                                    }
                                    iPozicijaBrojacKolonaBuff += iLinijaPodloga;
                                    
                                }
                            }
                        }
                    }
                }
            }
            #endregion

            // Writes the finished pixels into the locked bitmap; unlocking commits them to
            // bmpSlika.
            System.Runtime.InteropServices.Marshal.Copy(rgbValues, 0, ptr, bytes);
            bmpSlika.UnlockBits(bmpData);            

            // Crtamo


            IntPtr newBits = grafika.GetHdc();

            #region Zamena bitova izgleda stare slike
            // Blits through a memory DC holding an HBITMAP made from bmpSlika, then puts the DC's
            // original bitmap back.
            IntPtr memDc = CreateCompatibleDC(newBits);
            IntPtr oldBitmap = SelectObject(memDc, bmpSlika.GetHbitmap());
            #endregion

            #region Crtanje
            BitBlt(
                newBits,
                iPocetnaX,
                iPocetnaY,
                bmpSlika.Width,
                bmpSlika.Height,
                memDc,
                0,
                0,
                TernaryRasterOperations.SRCCOPY
            );
            #endregion

            #region Deo za čišćenje
            // SelectObject returns the bitmap it replaces, which here is the HBITMAP GetHbitmap
            // made for this frame; deleting it frees that GDI object, which would otherwise pile
            // up one per frame. The DC from GetHdc is released last so the Graphics can be used
            // again.
            IntPtr oldMem = SelectObject(memDc, oldBitmap);
            DeleteObject(oldMem);
            DeleteDC(memDc);
            grafika.ReleaseHdc(newBits);
            #endregion
        }
        #endregion
        #region IscrtajFrejmObliciKruga
        /// <summary>
        /// Renders buff into bmpSlika with round dots for saving as a picture: within each square
        /// only the pixels inside the inscribed circle take the pixel's colour and the corners
        /// become grey 127. It adds no channel overlay and ignores bShowDisplayInSequencerMode. In
        /// sequencer mode it only rewrites rgbValues, so bmpSlika keeps what the last regular draw
        /// put there.
        /// </summary>
        private void IscrtajFrejmZaIzlazSaKruznimPikselima()
        {
            if (!bSekvencerMod)
            {
                #region Crtanje bitmape.
                bmpData = bmpSlika.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                ptr = bmpData.Scan0;
                #endregion
            }

            double x;
            double y;
            // Circle centre inside the dot square and its radius squared: for iSirK 4 the centre
            // is (2, 2) and r is 4, so corner pixel (0, 0), at distance squared 8, turns grey,
            // while (2, 0), at exactly 4, is lit in this first branch and grey in the branches
            // below, which test with < instead of <=.
            double x0 = iSirK / 2.0;
            double y0 = iSirK / 2.0;
            double r = iSirK * iSirK / 4.0;

            // Bez segmentacije!
            if (!bSegmentacijaDispleja)
            {
                #region Crtanje displeja
                int iBrojacRedovaPregled = 0;
                int iBrojacKolonaPregled = 0;
                int iBrojacSegmenta = 0;
                int iBrojacRedova = 0;
                int iBrojacKolona = 0;

                int iBrojacRedovaBuff = 0;
                int iBrojacKolonaBuff = 0;

                int iStrideRazlika = ((iSirinaDispleja+ iObodHorizontala * 2) * iRazmak * 3
                        + iRazlikaStrideFrejm) * iRazmak;
                int iIstaKolonaRazlika = 3 * iRazmak;

                int iLinijaPodloga = ((iSirinaDispleja + iObodHorizontala * 2) * iRazmak - iSirK) * 3 + iRazlikaStrideFrejm;

                int iPozicijaBrojacKolonaBuff;
                int iPozicijaBrojacRedovaBuff;

                int iVisinaBuff = (iVisinaDispleja - 1) * (iSirinaDispleja * 3 + iRazlikaStrideBuff);
                int iSirinaBuff = iSirinaDispleja;


                // Positions here match IscrtajFrejmnaEkranu's unsegmented layout, border included.
                if (!bOblikKrsta)
                {
                    for (iBrojacKolonaPregled = 0; iBrojacKolonaPregled < iSirinaDispleja; iBrojacKolonaPregled++)
                    {
                        for (iBrojacRedovaPregled = 0; iBrojacRedovaPregled < iVisinaDispleja; iBrojacRedovaPregled++)
                        {
                            iPozicijaBrojacRedovaBuff = 54 + (iVisinaBuff
                                    - iBrojacRedovaPregled * (iSirinaBuff * 3 + iRazlikaStrideBuff)
                                    + iBrojacKolonaPregled * 3);

                            // 28.03.2021
                            iPozicijaBrojacKolonaBuff = (iBrojacRedovaPregled + iObodVertikala) * iStrideRazlika                                    
                                    + (iBrojacKolonaPregled + iObodHorizontala) * iIstaKolonaRazlika;
                            

                            for (iBrojacKolona = 0; iBrojacKolona < iSirK; iBrojacKolona++)
                            {
                                for (iBrojacRedova = 0; iBrojacRedova < iSirK; iBrojacRedova++)
                                {
                                    x = iBrojacRedova - x0;
                                    y = iBrojacKolona - y0;

                                    // Inside the circle the dot pixel takes the display pixel's
                                    // colour.
                                    if (x * x + y * y <= r)
                                    {
                                        rgbValues[iPozicijaBrojacKolonaBuff + 2] = buff[iPozicijaBrojacRedovaBuff + 2];
                                        rgbValues[iPozicijaBrojacKolonaBuff + 1] = buff[iPozicijaBrojacRedovaBuff + 1];
                                        rgbValues[iPozicijaBrojacKolonaBuff + 0] = buff[iPozicijaBrojacRedovaBuff + 0];

                                        
                                    }
                                    else
                                    {

                                        // Outside the circle a slightly different grey from the
                                        // 128 background is written, so the corners of each dot
                                        // are set explicitly.
                                        rgbValues[iPozicijaBrojacKolonaBuff + 2] = 127;
                                        rgbValues[iPozicijaBrojacKolonaBuff + 1] = 127;
                                        rgbValues[iPozicijaBrojacKolonaBuff + 0] = 127;
                                    }

                                    iPozicijaBrojacKolonaBuff += 3;
                                }
                                iPozicijaBrojacKolonaBuff += iLinijaPodloga;
                            }
                        }
                    }
                }
                else
                {

                    for (iBrojacKolonaPregled = 0; iBrojacKolonaPregled < iSirinaDispleja; iBrojacKolonaPregled++)
                    {
                        for (iBrojacRedovaPregled = 0; iBrojacRedovaPregled < iVisinaDispleja; iBrojacRedovaPregled++)
                        {
                            //0 < iKolona < iVisinaDispleja / 3 && (iVisinaDispleja / 3 <= iRed < 2 * iVisinaDispleja / 3)		// 1. i 2. kolona
                            ///iVisinaDispleja / 3 <= iKolona < 2 * iVisinaDispleja / 3 )	// 2.srednja kolona
                            ///( // 3. kolona
                            ///2 * iVisinaDispleja / 3 <= iKolona < iVisinaDispleja-1 &&	// 3. posmatrana kolona
                            ///iVisinaDispleja / 3 <= iRed < 2 * iVisinaDispleja / 3)		// 2. srednji red;

                            if (
                                (iBrojacKolonaPregled < iVisinaDispleja / 3 && iVisinaDispleja / 3 <= iBrojacRedovaPregled && iBrojacRedovaPregled < 2 * iVisinaDispleja / 3)
                                || (iVisinaDispleja / 3 <= iBrojacKolonaPregled && iBrojacKolonaPregled < 2 * iVisinaDispleja / 3)
                                || (2 * iVisinaDispleja / 3 <= iBrojacKolonaPregled && iBrojacKolonaPregled < iVisinaDispleja &&
                                    iVisinaDispleja / 3 <= iBrojacRedovaPregled && iBrojacRedovaPregled < 2 * iVisinaDispleja / 3)
                               )
                            {
                                iPozicijaBrojacRedovaBuff = 54 + (iVisinaBuff
                                        - iBrojacRedovaPregled * (iSirinaBuff * 3 + iRazlikaStrideBuff)
                                        + iBrojacKolonaPregled * 3);

                                // 28.03.2021
                                iPozicijaBrojacKolonaBuff = (iBrojacRedovaPregled + iObodVertikala) * iStrideRazlika                                        
                                        + (iBrojacKolonaPregled + iObodHorizontala) * iIstaKolonaRazlika;

                                for (iBrojacKolona = 0; iBrojacKolona < iSirK; iBrojacKolona++)
                                {
                                    for (iBrojacRedova = 0; iBrojacRedova < iSirK; iBrojacRedova++)
                                    {
                                        x = iBrojacRedova - x0;
                                        y = iBrojacKolona - y0;

                                        // Same test as above but with <, so pixels exactly on the
                                        // circle stay grey in the cross and segmented layouts.
                                        if (x * x + y * y < r)
                                        {
                                            rgbValues[iPozicijaBrojacKolonaBuff + 2] = buff[iPozicijaBrojacRedovaBuff + 2];
                                            rgbValues[iPozicijaBrojacKolonaBuff + 1] = buff[iPozicijaBrojacRedovaBuff + 1];
                                            rgbValues[iPozicijaBrojacKolonaBuff + 0] = buff[iPozicijaBrojacRedovaBuff + 0];

                                            
                                        }
                                        else
                                        {

                                            rgbValues[iPozicijaBrojacKolonaBuff + 2] = 127;
                                            rgbValues[iPozicijaBrojacKolonaBuff + 1] = 127;
                                            rgbValues[iPozicijaBrojacKolonaBuff + 0] = 127;
                                        }

                                        iPozicijaBrojacKolonaBuff += 3;
                                    }
                                    iPozicijaBrojacKolonaBuff += iLinijaPodloga;
                                }
                            }
                        }
                    }

                }
                #endregion
            }
            else
            {
                #region Crtanje displeja

                int iBrojacRedovaPregled = 0;
                int iBrojacKolonaPregled = 0;
                int iBrojacSegmenta = 0;
                int iBrojacRedova = 0;
                int iBrojacKolona = 0;

                int iBrojacRedovaBuff = 0;
                int iBrojacKolonaBuff = 0;

                int iStrideRazlika = (iSirinaDispleja * iRazmak * 3
                        + iRazlikaStrideFrejm) * iRazmak;
                int iIstaKolonaRazlika = 3 * iRazmak;

                int iLinijaPodloga = (iSirinaDispleja * iRazmak - iSirK
                    + iBrojSegmenataPoSirini * iSirinaRazdvajaca) * 3 + iRazlikaStrideFrejm;

                int iPozicijaBrojacKolonaBuff = 0;
                int iPozicijaBrojacRedovaBuff;

                int iVisinaBuff = (iVisinaDispleja - 1) * (iSirinaDispleja * 3 + iRazlikaStrideBuff);
                int iSirinaBuff = iSirinaDispleja;


                // Segmented positions use the same three formulas as IscrtajFrejmnaEkranu.
                if (!bOblikKrsta)
                {
                    for (iBrojacKolonaPregled = 0; iBrojacKolonaPregled < iSirinaDispleja; iBrojacKolonaPregled++)
                    {
                        for (iBrojacRedovaPregled = 0; iBrojacRedovaPregled < iVisinaDispleja; iBrojacRedovaPregled++)
                        {
                            iPozicijaBrojacRedovaBuff = 54 + (iVisinaBuff
                                    - iBrojacRedovaPregled * (iSirinaBuff * 3 + iRazlikaStrideBuff)
                                    + iBrojacKolonaPregled * 3);

                            if (iSirinaSegmenta > 0 & iVisinaSegmenta > 0)
                            {
                                iPozicijaBrojacKolonaBuff = (iBrojacRedovaPregled * iRazmak) * (iSirinaBuff * iRazmak * 3
                                    + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm)
                                    + (iBrojacRedovaPregled / iVisinaSegmenta) * ((iSirinaBuff * iRazmak * 3
                                        + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iSirinaRazdvajaca)
                                    + iBrojacKolonaPregled * iIstaKolonaRazlika
                                    + (iBrojacKolonaPregled / iSirinaSegmenta) * iSirinaRazdvajaca * 3;
                            }

                            
                            if (iSirinaSegmenta > 0 & iVisinaSegmenta == 0)
                            {
                                iPozicijaBrojacKolonaBuff = (iBrojacRedovaPregled * iRazmak) * (iSirinaBuff * iRazmak * 3
                                    + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm)
                                    + iBrojacKolonaPregled * iIstaKolonaRazlika
                                    + (iBrojacKolonaPregled / iSirinaSegmenta) * iSirinaRazdvajaca * 3;

                            }

                            if (iSirinaSegmenta == 0 & iVisinaSegmenta > 0)
                            {
                                iPozicijaBrojacKolonaBuff = (iBrojacRedovaPregled * iRazmak) * (iSirinaBuff * iRazmak * 3
                                    + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm)
                                    + (iBrojacRedovaPregled / iVisinaSegmenta) * ((iSirinaBuff * iRazmak * 3
                                        + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iSirinaRazdvajaca)
                                    + iBrojacKolonaPregled * iIstaKolonaRazlika;

                            }
                            
                            
                            for (iBrojacKolona = 0; iBrojacKolona < iSirK; iBrojacKolona++)
                            {
                                for (iBrojacRedova = 0; iBrojacRedova < iSirK; iBrojacRedova++)
                                {
                                    x = iBrojacRedova - x0;
                                    y = iBrojacKolona - y0;

                                    

                                    if (x * x + y * y < r)
                                    {
                                        
                                        rgbValues[iPozicijaBrojacKolonaBuff + 2] = buff[iPozicijaBrojacRedovaBuff + 2];
                                        rgbValues[iPozicijaBrojacKolonaBuff + 1] = buff[iPozicijaBrojacRedovaBuff + 1];
                                        rgbValues[iPozicijaBrojacKolonaBuff + 0] = buff[iPozicijaBrojacRedovaBuff + 0];

                                    }
                                    else
                                    {
                                        
                                        rgbValues[iPozicijaBrojacKolonaBuff + 2] = 127;
                                        rgbValues[iPozicijaBrojacKolonaBuff + 1] = 127;
                                        rgbValues[iPozicijaBrojacKolonaBuff + 0] = 127;
                                    }

                                    iPozicijaBrojacKolonaBuff += 3;

                                }
                                iPozicijaBrojacKolonaBuff += iLinijaPodloga;
                            }

                        }
                    }
                }
                else
                {
                    for (iBrojacKolonaPregled = 0; iBrojacKolonaPregled < iSirinaDispleja; iBrojacKolonaPregled++)
                    {
                        for (iBrojacRedovaPregled = 0; iBrojacRedovaPregled < iVisinaDispleja; iBrojacRedovaPregled++)
                        {
                            //0 < iKolona < iVisinaDispleja / 3 && (iVisinaDispleja / 3 <= iRed < 2 * iVisinaDispleja / 3)		// 1. i 2. kolona
                            ///iVisinaDispleja / 3 <= iKolona < 2 * iVisinaDispleja / 3 )	// 2.srednja kolona
                            ///( // 3. kolona
                            ///2 * iVisinaDispleja / 3 <= iKolona < iVisinaDispleja-1 &&	// 3. posmatrana kolona
                            ///iVisinaDispleja / 3 <= iRed < 2 * iVisinaDispleja / 3)		// 2. srednji red;

                            if (
                                (iBrojacKolonaPregled < iVisinaDispleja / 3 && iVisinaDispleja / 3 <= iBrojacRedovaPregled && iBrojacRedovaPregled < 2 * iVisinaDispleja / 3)
                                || (iVisinaDispleja / 3 <= iBrojacKolonaPregled && iBrojacKolonaPregled < 2 * iVisinaDispleja / 3)
                                || (2 * iVisinaDispleja / 3 <= iBrojacKolonaPregled && iBrojacKolonaPregled < iVisinaDispleja &&
                                    iVisinaDispleja / 3 <= iBrojacRedovaPregled && iBrojacRedovaPregled < 2 * iVisinaDispleja / 3)
                               )
                            {
                                iPozicijaBrojacRedovaBuff = 54 + (iVisinaBuff
                                        - iBrojacRedovaPregled * (iSirinaBuff * 3 + iRazlikaStrideBuff)
                                        + iBrojacKolonaPregled * 3);

                                if (iSirinaSegmenta > 0 & iVisinaSegmenta > 0)
                                {
                                    iPozicijaBrojacKolonaBuff = (iBrojacRedovaPregled * iRazmak) * (iSirinaBuff * iRazmak * 3
                                            + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm)
                                            + (iBrojacRedovaPregled / iVisinaSegmenta) * ((iSirinaBuff * iRazmak * 3
                                                + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iSirinaRazdvajaca)
                                            + iBrojacKolonaPregled * iIstaKolonaRazlika
                                            + (iBrojacKolonaPregled / iSirinaSegmenta) * iSirinaRazdvajaca * 3;
                                }


                                if (iSirinaSegmenta > 0 & iVisinaSegmenta == 0)
                                {
                                    iPozicijaBrojacKolonaBuff = (iBrojacRedovaPregled * iRazmak) * (iSirinaBuff * iRazmak * 3
                                            + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm)
                                            + iBrojacKolonaPregled * iIstaKolonaRazlika
                                            + (iBrojacKolonaPregled / iSirinaSegmenta) * iSirinaRazdvajaca * 3;

                                }

                                if (iSirinaSegmenta == 0 & iVisinaSegmenta > 0)
                                {
                                    iPozicijaBrojacKolonaBuff = (iBrojacRedovaPregled * iRazmak) * (iSirinaBuff * iRazmak * 3
                                        + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm)
                                        + (iBrojacRedovaPregled / iVisinaSegmenta) * ((iSirinaBuff * iRazmak * 3
                                            + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iSirinaRazdvajaca)
                                        + iBrojacKolonaPregled * iIstaKolonaRazlika;

                                }

                                for (iBrojacKolona = 0; iBrojacKolona < iSirK; iBrojacKolona++)
                                {
                                    for (iBrojacRedova = 0; iBrojacRedova < iSirK; iBrojacRedova++)
                                    {
                                        x = iBrojacRedova - x0;
                                        y = iBrojacKolona - y0;



                                        if (x * x + y * y < r)
                                        {
                                            rgbValues[iPozicijaBrojacKolonaBuff + 2] = buff[iPozicijaBrojacRedovaBuff + 2];
                                            rgbValues[iPozicijaBrojacKolonaBuff + 1] = buff[iPozicijaBrojacRedovaBuff + 1];
                                            rgbValues[iPozicijaBrojacKolonaBuff + 0] = buff[iPozicijaBrojacRedovaBuff + 0];
                                        }
                                        else
                                        {
                                            rgbValues[iPozicijaBrojacKolonaBuff + 2] = 127;
                                            rgbValues[iPozicijaBrojacKolonaBuff + 1] = 127;
                                            rgbValues[iPozicijaBrojacKolonaBuff + 0] = 127;
                                        }

                                        iPozicijaBrojacKolonaBuff += 3;
                                       
                                    }
                                    iPozicijaBrojacKolonaBuff += iLinijaPodloga;
                                }
                            }
                        }
                    }
                }
                #endregion
            }

            // Outside sequencer mode the bitmap was locked at the top, so it is written and
            // unlocked here.
            if (!bSekvencerMod)
            {
                System.Runtime.InteropServices.Marshal.Copy(rgbValues, 0, ptr, bytes);
                bmpSlika.UnlockBits(bmpData);
            }
        }

        #endregion

        /// <summary>
        /// Draws a one-pixel line across the whole width of buff at display row ykoor, counted from
        /// the top; rows outside the display are ignored. bBojaObjekta is R, G, B and is stored in
        /// BMP's B, G, R order.
        /// </summary>
        public void CrtajHorizontalnuLiniju(int ykoor, byte[] bBojaObjekta)
        {
            if (ykoor >= 0 & ykoor < iVisinaDispleja)
            {
                int iPozicija = 0;

                for (int ix = 0; ix < iSirinaDispleja; ix++)
                {
                    // BMP rows run bottom-up, so display row y is BMP row height - 1 - y.
                    iPozicija = 54 + (iVisinaDispleja - 1 - ykoor) * (iSirinaDispleja * 3 + iRazlikaStrideBuff) + ix * 3;
                    buff[iPozicija + 2] = bBojaObjekta[0];
                    buff[iPozicija + 1] = bBojaObjekta[1];
                    buff[iPozicija] = bBojaObjekta[2];

                }
            }

        }


        #region CrtajFont
        /// <summary>
        /// Writes a string into buff with a bitmap font: a few exact placeholder strings are
        /// replaced by the current time or date, the text becomes one byte per character in the
        /// font's code page, and each byte is drawn by CrtajSlovoizFonta at the advancing cursor. A
        /// null font draws nothing, after the cursor has been reset.
        /// </summary>
        public void CrtajFont(string stekst, byte[] bFont, int ienkoding, int xkoord, int ykoord, int iZoomTeksta, byte[] bBojaObjekta)
        {
            byte[] bajtovi;

            // Ako je stekst "HH:mm"
            if (stekst == "HH:mm")
            {
                // Only an exact match is replaced, so "HH:mm" shows the current time such as 14:05
                // while text that merely contains the pattern is drawn as written.
                string format = "HH:mm";
                stekst = DateTime.Now.ToString(format);
            }

            // Ako je stekst "HH mm"
            if (stekst == "HH mm")
            {
                string format = "HH mm";
                stekst = DateTime.Now.ToString(format);
            }

            // Ako je stekst "HH:mm:ss"
            if (stekst == "HH:mm:ss")
            {
                string format = "HH:mm:ss";
                stekst = DateTime.Now.ToString(format);
            }

            // Ako je stekst "nn°C"
            if (stekst == "nn°C")
            {
                stekst = "20°C";
            }


            // Ako je stekst "dd.mon"
            if (stekst == "dd.mon")
            {
                // MMM gives the month's abbreviated name in the current culture, so the output
                // depends on the system's language settings.
                string format = "dd.MMM";
                stekst = DateTime.Now.ToString(format);
            }

            // Ako je stekst "dd.MM."
            if (stekst == "dd.MM.")
            {
                string format = "dd.MM.";
                stekst = DateTime.Now.ToString(format);
            }

            // Ako je stekst "dd.MM.yy"
            if (stekst == "dd.MM.yy")
            {
                string format = "dd.MM.yy";
                stekst = DateTime.Now.ToString(format);
            }

            // Ako je stekst "dd.MM.yyyy"
            if (stekst == "dd.MM.yyyy")
            {
                string format = "dd.MM.yyyy";
                stekst = DateTime.Now.ToString(format);
            }

            bajtovi = new byte[0];

            // Code page 1256 fonts: Arabization.Arabize reshapes the text and the low byte of each
            // UTF-16 code unit is kept as the font index, so 'A' (U+0041) gives 0x41.
            // Encoding.Unicode is little-endian, so that byte comes first in each pair.
            if (ienkoding == 1256)
            {
                #region unicode arapski
                
                string sArapskiInternalText = Arabization.Arabize(stekst);
                byte[] bNizbajtovaPomocni = System.Text.Encoding.Unicode.GetBytes(sArapskiInternalText);
                bajtovi = new byte[bNizbajtovaPomocni.Length / 2];
                for (int i = 0; i < bajtovi.Length; i++)
                {
                    bajtovi[i] = bNizbajtovaPomocni[i * 2];
                }
                #endregion
            }
            else
            {
                Encoding stringenkoding;

                // 1259 is handled by name as ISO-8859-3; every other number goes to
                // Encoding.GetEncoding as a code page, which throws for a number it does not know.
                if (ienkoding == 1259)
                {
                    stringenkoding = System.Text.Encoding.GetEncoding("iso-8859-3");
                }
                else
                {
                    stringenkoding = System.Text.Encoding.GetEncoding(ienkoding);
                }

                bajtovi = stringenkoding.GetBytes(stekst);
            }

            // Each string starts its cursor at its own xkoord and ykoord.
            iRedniBrKar = 0;
            iTrenutnaPozKar = 0;

            // Ako font ne postoji
            if (bFont == null)
            {
                return;
            }

            foreach (Byte b in bajtovi)
            {
                CrtajSlovoizFonta(b, bFont, xkoord, ykoord, iZoomTeksta, bBojaObjekta);
            }
        }
        #endregion        
        #region CrtajSlovoizFonta
        /// <summary>
        /// Draws one character code b at the cursor and advances the cursor. The font starts with
        /// two bytes, cell width and height, then one record per character from code 32 up. A width
        /// from 1 to 127 marks a fixed-width font; 0 or 128 and above mark a font whose every glyph
        /// record ends with its own width byte.
        /// </summary>
        private void CrtajSlovoizFonta(byte b, byte[] bFont, int xkoor, int ykoor, int iZoom, byte[] bBojaObjekta)
        {            

            bool bgreska = false;
            int iPozicija = 0;

            iSirinaFonta = bFont[0];
            iVisinaFonta = bFont[1];

            // Fontovi bez dodatnog niza za svako slovo
            if (iSirinaFonta > 0 & iSirinaFonta < 128)
            {
                // Each glyph row takes whole bytes, filled from the most significant bit: width 6
                // needs 1 byte a row, width 12 needs 2. A 6 x 8 font has 8-byte records, so 'A'
                // (65) starts at 2 + (65 - 32) * 8 = 266.
                int iBrBajtovaPoSlovuPoRedu = (int)Math.Ceiling((decimal)iSirinaFonta / 8);


                // Za svako slovo od precizne pozicije na kojoj se nalazi jedan red tog slova u bajtovima uzmi toliko bajtova koliko veličina fonta u bajtovima nalaže
                byte[] bNizBajtovaSlova = new byte[iVisinaFonta * iBrBajtovaPoSlovuPoRedu];
                for (int i = 0; i < iVisinaFonta; i++)
                {
                    // A record running past the end of the font sets bgreska; the character is
                    // then neither drawn nor counted, so the next character takes its place.
                    if ((((b - 32) * iVisinaFonta * iBrBajtovaPoSlovuPoRedu) + 2 + i * iBrBajtovaPoSlovuPoRedu) < bFont.Length)
                    {
                        for (int j = 0; j < iBrBajtovaPoSlovuPoRedu; j++)
                        {                            
                            bNizBajtovaSlova[i * iBrBajtovaPoSlovuPoRedu + j] = bFont[((b - 32) * iVisinaFonta * iBrBajtovaPoSlovuPoRedu) + 2 + i * iBrBajtovaPoSlovuPoRedu + j];
                        }
                    }
                    else
                    {
                        bgreska = true;
                    }
                }

                // Ispis fonta u specificiranom regionu!
                if (bgreska == false)
                {
                    BitArray NizBitovaSlova = new BitArray(iBrBajtovaPoSlovuPoRedu * 8);

                    
                    
                    
                    for (int i = 0; i < iVisinaFonta; i++)
                    {
                        for (int j = 0; j < iSirinaFonta; j++)
                        {
                            // Bit j of the row; the most significant bit of each byte is the
                            // leftmost pixel.
                            NizBitovaSlova[j] = (((bNizBajtovaSlova[i * iBrBajtovaPoSlovuPoRedu + j / 8] >> (7 - j % 8)) & 1) == 1 ? true : false);

                            // Ako piksel treba da bude obojen onda ispisati boju
                            if (NizBitovaSlova[j])
                            {
                                // Each font pixel becomes a square of iZoom + 1 screen pixels; its
                                // x is the character's cell plus j, scaled, plus xkoor unscaled.
                                // Parts outside the display are clipped pixel by pixel, so text
                                // can start off-screen.
                                for (int m = 0; m < iZoom + 1; m++)
                                {
                                    for (int mm = 0; mm < iZoom + 1; mm++)
                                    {
                                        //Crta pojedinačni piksel na displeju kao 1, 2 ili 3 piksela (za resoluciju do 160, 320 i 480) zavisno od veličine piksela

                                        if ((((iZoom + 1) * (iRedniBrKar * iSirinaFonta + j)) + xkoor + m) < iSirinaDispleja
                                            && ((iZoom + 1) * i + ykoor + mm) < iVisinaDispleja
                                            && (((iZoom + 1) * (iRedniBrKar * iSirinaFonta + j)) + xkoor + m) >= 0
                                            && ((iZoom + 1) * i + ykoor + mm) >= 0)
                                        {
                                            
                                            iPozicija = 54 + ((iVisinaDispleja - 1 - ((iZoom + 1) * i + ykoor + mm)) * (iSirinaDispleja * 3 + iRazlikaStrideBuff))
                                                + (iZoom + 1) * (iRedniBrKar * iSirinaFonta + j) * 3 + (xkoor + m) * 3;                                            

                                            

                                            buff[iPozicija + 2] = bBojaObjekta[0];
                                            buff[iPozicija + 1] = bBojaObjekta[1];
                                            buff[iPozicija] = bBojaObjekta[2];                                            
                                        }
                                    }
                                }
                            }
                            // Ako piksel ne treba da bude obojen onda ga ostavi crnim
                            else
                            {
                                // Unset bits are written black as well, so the whole cell covers
                                // the background, not just the lit strokes.
                                for (int m = 0; m < iZoom + 1; m++)
                                {
                                    for (int mm = 0; mm < iZoom + 1; mm++)
                                    {
                                        //Crta pojedinačni piksel na displeju kao 1, 2 ili 3 piksela (za resoluciju do 160, 320 i 480) zavisno od veličine piksela

                                        if ((((iZoom + 1) * (iRedniBrKar * iSirinaFonta + j)) + xkoor + m) < iSirinaDispleja
                                            && ((iZoom + 1) * i + ykoor + mm) < iVisinaDispleja
                                            && (((iZoom + 1) * (iRedniBrKar * iSirinaFonta + j)) + xkoor + m) >= 0
                                            && ((iZoom + 1) * i + ykoor + mm) >= 0)
                                        {
                                            
                                            iPozicija = 54 + ((iVisinaDispleja - 1 - ((iZoom + 1) * i + ykoor + mm)) * (iSirinaDispleja * 3 + iRazlikaStrideBuff))
                                                + (iZoom + 1) * (iRedniBrKar * iSirinaFonta + j) * 3 + (xkoor + m) * 3;                                            

                                            

                                            buff[iPozicija + 2] = CrnaBojaBajtNiz[0];
                                            buff[iPozicija + 1] = CrnaBojaBajtNiz[1];
                                            buff[iPozicija] = CrnaBojaBajtNiz[2];                                            
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Moves to the next fixed-width cell.
                    iRedniBrKar++;
                }
            }
            // Fontovi sa dodatnim nizom za svako slovo.
            else
            {
                
                // Per-glyph width fonts: a header width of 0 gives 1 byte a row, and 128 and above
                // give width - 127 bytes, so 130 means 3 bytes, up to 24 pixels. Each record is
                // height * bytes of rows followed by one width byte.
                int iSirinaFontaDodatni = 1;

                // Provera da li je širina fonta veća od 127 definisana u bajtovima
                // Ako je manja, onda nam je iSirinaFonta dodatni 1
                if (!(iSirinaFonta < 128))
                {
                    iSirinaFontaDodatni = iSirinaFonta - 128 + 1;

                    
                }

                int iBrBajtovaPoSlovuPoRedu = iSirinaFontaDodatni;


                // Za svako slovo od precizne pozicije na kojoj se nalazi jedan red tog slova u bajtovima uzmi toliko bajtova koliko veličina fonta u bajtovima nalaže
                byte[] bNizBajtova = new byte[iVisinaFonta * iBrBajtovaPoSlovuPoRedu];
                for (int i = 0; i < iVisinaFonta; i++)
                {
                    if ((((b - 32) * ((iVisinaFonta * iBrBajtovaPoSlovuPoRedu) + 1)) + 2 + i * iBrBajtovaPoSlovuPoRedu) < bFont.Length)
                    {
                        for (int j = 0; j < iBrBajtovaPoSlovuPoRedu; j++)
                        {
                            bNizBajtova[i * iBrBajtovaPoSlovuPoRedu + j] = bFont[((b - 32) * ((iVisinaFonta * iBrBajtovaPoSlovuPoRedu) + 1)) + 2 + i * iBrBajtovaPoSlovuPoRedu + j];
                        }
                    }
                    else
                    {
                        bgreska = true;
                    }
                }

                // Ispis fonta u specificiranom regionu!
                if (bgreska == false)
                {
                    // Izdvoji širinu slova iz dodatnog niza
                    iSirinaFonta = bFont[((b - 32) * ((iVisinaFonta * iBrBajtovaPoSlovuPoRedu) + 1)) + 2 + iVisinaFonta * iBrBajtovaPoSlovuPoRedu];

                    // The glyph's own width, read just above from the byte after its rows,
                    // replaces iSirinaFonta for this glyph; the next call reads the header width
                    // again.
                    BitArray NizBitova = new BitArray(iBrBajtovaPoSlovuPoRedu * 8);

                    
                    for (int i = 0; i < iVisinaFonta; i++)
                    {
                        for (int j = 0; j < iSirinaFonta; j++)
                        {
                            NizBitova[j] = (((bNizBajtova[i * iBrBajtovaPoSlovuPoRedu + j / 8] >> (7 - j % 8)) & 1) == 1 ? true : false);

                            // Ako piksel treba da bude obojen onda ispisati boju
                            if (NizBitova[j])
                            {
                                for (int m = 0; m < iZoom + 1; m++)
                                {
                                    for (int mm = 0; mm < iZoom + 1; mm++)
                                    {
                                        //Crta pojedinačni piksel na displeju kao 1, 2 ili 3 piksela (za resoluciju do 160, 320 i 480) zavisno od veličine piksela

                                        if (((iZoom + 1) * j + iTrenutnaPozKar) + xkoor + m < iSirinaDispleja
                                            && ((iZoom + 1) * i + ykoor + mm) < iVisinaDispleja
                                            && (((iZoom + 1) * j + iTrenutnaPozKar) + xkoor + m) >= 0
                                            && ((iZoom + 1) * i + ykoor + mm) >= 0)
                                        {
                                            
                                            iPozicija = 54 + ((iVisinaDispleja - 1 - ((iZoom + 1) * i + ykoor + mm)) * (iSirinaDispleja * 3 + iRazlikaStrideBuff)) + (iZoom + 1) * j * 3
                                                                    + iTrenutnaPozKar * 3 + (xkoor + m) * 3;
                                            


                                            buff[iPozicija + 2] = bBojaObjekta[0];
                                            buff[iPozicija + 1] = bBojaObjekta[1];
                                            buff[iPozicija] = bBojaObjekta[2];                                            
                                        }
                                    }
                                }

                            }
                            // Ako piksel ne treba da bude obojen onda ga ostavi crnim
                            else
                            {
                                for (int m = 0; m < iZoom + 1; m++)
                                {
                                    for (int mm = 0; mm < iZoom + 1; mm++)
                                    {
                                        //Crta pojedinačni piksel na displeju kao 1, 2 ili 3 piksela (za resoluciju do 160, 320 i 480) zavisno od veličine piksela

                                        if ((((iZoom + 1) * j + iTrenutnaPozKar) + xkoor + m) < iSirinaDispleja
                                            && ((iZoom + 1) * i + ykoor + mm) < iVisinaDispleja
                                            && (((iZoom + 1) * j + iTrenutnaPozKar) + xkoor + m) >= 0
                                            && ((iZoom + 1) * i + ykoor + mm) >= 0)
                                        {
                                            
                                            iPozicija = 54 + ((iVisinaDispleja - 1 - ((iZoom + 1) * i + ykoor + mm)) * (iSirinaDispleja * 3 + iRazlikaStrideBuff)) + (iZoom + 1) * j * 3
                                                                    + iTrenutnaPozKar * 3 + (xkoor + m) * 3;
                                            

                                            
                                            buff[iPozicija + 2] = CrnaBojaBajtNiz[0];
                                            buff[iPozicija + 1] = CrnaBojaBajtNiz[1];
                                            buff[iPozicija] = CrnaBojaBajtNiz[2];                                            
                                        }
                                    }
                                }
                            }
                        }
                    }


                    // The cursor moves by the scaled glyph width, so narrow glyphs take less room.
                    iTrenutnaPozKar += iSirinaFonta * (iZoom + 1);
                }
            }
        }
        #endregion

        #region timerFrame_Tick
        /// <summary>
        /// Paces an animation: draws one frame, then sets the next interval to the frame period
        /// minus the drawing time. In frame-by-frame mode the interval becomes int.MaxValue, so
        /// nothing more happens until Play sets it back to 1.
        /// </summary>
        private void timerFrame_Tick(object sender, EventArgs e)
        {
            if (timerFrame.Enabled)
            {
                ticks1 = Stopwatch.GetTimestamp();

                if (bFrameByFrameMode)
                {
                    labelCurrentFrame.Text = sCurrentFrame + ": " + (iTrenutniFrejm + 1).ToString();
                    labelCurrentLoop.Text = sCurrentLoop + ": " + (iLoop).ToString();
                }

                // Iscrtaj frejm na ekranu!
                CrtajFrejm();

                // The second timestamp is taken after drawing, so the measured interval is the
                // cost of CrtajFrejm including the blit.
                ticks2 = Stopwatch.GetTimestamp();

                if (!bFrameByFrameMode)
                {
                    interval = ticks2 - ticks1;
                    frekvencija = Stopwatch.Frequency;
                    // Ticks left in the frame period after drawing, turned into milliseconds below
                    // with a floor of 1. At 25 fps and a 10 MHz Stopwatch the period is 400,000
                    // ticks; a draw of 100,000 ticks leaves 300,000, an interval of 30 ms.
                    periodaFrejma = frekvencija / FPS - interval;


                    
                    // A draw that took the whole period or longer gives zero or less, and the next
                    // frame then follows after 1 ms.
                    if (periodaFrejma / frekvencija * 1000 <= 1)
                    {
                        timerFrame.Interval = 1;
                    }
                    else
                    {
                        timerFrame.Interval = (int)(periodaFrejma / frekvencija * 1000);
                    }
                }
                else
                {
                    timerFrame.Interval = int.MaxValue;
                }
            }
        }
        #endregion
        #region CrtajFrejm
        /// <summary>
        /// Draws frame iTrenutniFrejm of the current animation and advances. After the last frame
        /// it sets the hold, then either repeats the element, first stepping back to the transition
        /// before it when Loopafterwipe is on, or moves on, and restarts timerPlay to dispatch
        /// whatever is now current.
        /// </summary>
        private void CrtajFrejm()
        {
            // The extractor writes into the given buffer in the layout matching the display type,
            // reading source rows iBitmapSirinaIzdvajanjeFrejma pixels wide; the result becomes
            // buff.
            IzdvajanjeFrejmova Izdvajac = mainform.UcitajAnimacijaPrelaz(elementiliste[iElTrenutni].Path); 

            if (mainform.tipdispleja == MainForm.TipDispleja.BW)
            {
                buff = Izdvajac.IzdvojFrejmBajtove(iTrenutniFrejm, iBitmapSirinaIzdvajanjeFrejma, buff);
            }
            else if (mainform.tipdispleja == MainForm.TipDispleja.Grayscale)
            {
                buff = Izdvajac.IzdvojFrejmBajtoveGrayscale(iTrenutniFrejm, iBitmapSirinaIzdvajanjeFrejma, buff);
            }
            else if (mainform.tipdispleja == MainForm.TipDispleja.RGB)
            {
                buff = Izdvajac.IzdvojFrejmBajtoveRGB(iTrenutniFrejm, iBitmapSirinaIzdvajanjeFrejma, buff);
            }

            this.IscrtajFrejmnaEkranuINVOKE();

            iTrenutniFrejm++;
            if (iTrenutniFrejm == elementiliste[iElTrenutni].BrFrejmova)
            {
                // The frame timer stops here; timerPlay is started at the end instead, so the next
                // element is set up by the dispatcher.
                timerFrame.Stop();
                iTrenutniFrejm = 0;

                if (!bFrameByFrameMode)
                {
                    // The last frame is held for its frame period as the others are, and then
                    // for Freeze, in tenths of a second: at 5 fps Freeze 15 holds it for 200 +
                    // 1500 ms before timerPlay's next tick. The dispatcher sets the interval back
                    // to 1 on that tick, so the hold applies once.
                    timerPlay.Interval = (int)(1000 / FPS) + elementiliste[iElTrenutni].Freeze * 100;
                }

                // With Loop 2 the animation plays three times: iLoop goes from 0 to 1 and from 1
                // to 2 at the first two ends, and at the third 2 is no longer below 2.
                if (iLoop < elementiliste[iElTrenutni].Loop)
                {
                    // Dodato za loop after wipe funkcionalnost
                    if (elementiliste[iElTrenutni].Loopafterwipe == true)
                    {
                        if (iElTrenutni > 0)
                        {
                            if (elementiliste[iElTrenutni - 1].Tipelementa == "Prelaz")
                            {
                                iElTrenutni--;
                            }
                        }
                        else
                        {
                            if (elementiliste[elementiliste.Count - 1].Tipelementa == "Prelaz")
                            {
                                iElTrenutni = elementiliste.Count - 1;
                            }
                        }
                    }
                    // Dodato za loop after wipe funkcionalnost
                    iLoop++;

                }
                else
                {
                    iLoop = 0;
                    // Repeats are done: the counter is cleared for the next element before moving
                    // on.
                    SledeciElementListe();
                }


                timerPlay.Start();
            }
        }
        #endregion

        /// <summary>
        /// Builds the last picture of element iElement for the wipe's outgoing side: an animation's
        /// last frame, a picture's bitmap as BMP bytes, or a text element's background with its
        /// static objects. Text objects that blink or roll are left out. For text the work is done
        /// in buff, which is returned itself; other types return a zeroed array of buff's length.
        /// </summary>
        private byte[] IzdvojZadnjiFrejm(int iElement)
        {
            byte[] bZadnjiFrejm = new byte[buff.Length];


            if (elementiliste[iElement].Tipelementa == "Animacija")
            {
                IzdvajanjeFrejmova Izdvajac = mainform.UcitajAnimacijaPrelaz(elementiliste[iElement].Path);


                // The last frame is BrFrejmova - 1, since frames are numbered from 0.
                int iTrenutniFrejmPom = elementiliste[iElement].BrFrejmova - 1;

                if (mainform.tipdispleja == MainForm.TipDispleja.BW)
                {
                    bZadnjiFrejm = Izdvajac.IzdvojFrejmBajtove(iTrenutniFrejmPom, iBitmapSirinaIzdvajanjeFrejma, bZadnjiFrejm);
                }
                else if (mainform.tipdispleja == MainForm.TipDispleja.Grayscale)
                {
                    bZadnjiFrejm = Izdvajac.IzdvojFrejmBajtoveGrayscale(iTrenutniFrejmPom, iBitmapSirinaIzdvajanjeFrejma, bZadnjiFrejm);
                }
                else if (mainform.tipdispleja == MainForm.TipDispleja.RGB)
                {
                    bZadnjiFrejm = Izdvajac.IzdvojFrejmBajtoveRGB(iTrenutniFrejmPom, iBitmapSirinaIzdvajanjeFrejma, bZadnjiFrejm);
                }
       
            }

            if (elementiliste[iElement].Tipelementa == "Slika")
            {

                bitmap = ((Bitmap)elementiliste[iElement].Slika.Clone());

                if (bitmap.PixelFormat != System.Drawing.Imaging.PixelFormat.Format24bppRgb)
                {
                    nbitmap = bitmap.Clone(new Rectangle(0, 0, bitmap.Width, bitmap.Height), System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                    bitmap = (Bitmap)(nbitmap.Clone());
                    nbitmap.Dispose();


                    ms = new MemoryStream();
                    bitmap.Save(ms, ImageFormat.Bmp);
                    bZadnjiFrejm = ms.ToArray();
                }
                else
                {
                    ms = new MemoryStream();
                    bitmap.Save(ms, ImageFormat.Bmp);
                    bZadnjiFrejm = ms.ToArray();
                }
 
            }

            // Text is rebuilt from its background and objects because there is no stored picture
            // of it.
            if (elementiliste[iElement].Tipelementa == "Tekst")
            {
                if (elementiliste[iElement].IndeksMedija >= 0)
                {
                    bitmap = ((Bitmap)elementiliste[iElement].Slika.Clone());

                    if (bitmap.PixelFormat != System.Drawing.Imaging.PixelFormat.Format24bppRgb)
                    {
                        nbitmap = bitmap.Clone(new Rectangle(0, 0, bitmap.Width, bitmap.Height), System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                        bitmap = (Bitmap)(nbitmap.Clone());
                        nbitmap.Dispose();


                        ms = new MemoryStream();
                        bitmap.Save(ms, ImageFormat.Bmp);
                        buff = ms.ToArray();
                    }
                    else
                    {
                        ms = new MemoryStream();
                        bitmap.Save(ms, ImageFormat.Bmp);
                        buff = ms.ToArray();
                    }

                    
                }
                else
                {
                    buff = new byte[buff.Length];
                    bZaglavlje.CopyTo(buff, 0);
                }


                for (int i = 0; i < elementiliste[iElement].Textobjects.Count; i++)
                {
                    // Blinking and rolling objects are left out, so the wipe starts from the
                    // text's steady content.
                    if (!elementiliste[iElement].Textobjects[i].Blinking && !elementiliste[iElement].Textobjects[i].RollingText)
                    {
                        if (elementiliste[iElement].Textobjects[i].Tip != "HorizontalLine")
                        {
                            CrtajFont(
                                        elementiliste[iElement].Textobjects[i].Text, 
                                        ucitajFontuBajtNiz(fontFiles[elementiliste[iElement].Textobjects[i].FontIndex].Path),
                                        fontFiles[elementiliste[iElement].Textobjects[i].FontIndex].FontEncoding,
                                        elementiliste[iElement].Textobjects[i].Xpoz,
                                        elementiliste[iElement].Textobjects[i].Ypoz,
                                        elementiliste[iElement].Textobjects[i].Zoom,
                                        elementiliste[iElement].Textobjects[i].BojaObjekta

                            );
                        }
                        else
                        {
                            CrtajHorizontalnuLiniju(
                                        elementiliste[iElement].Textobjects[i].Ypoz,
                                        elementiliste[iElement].Textobjects[i].BojaObjekta
                            );
                        }
                    }

                }

                // The returned array is buff itself; CrtajPrelaz gives buff a new array before the
                // wipe writes into it.
                bZadnjiFrejm = buff; 
            }

            return bZadnjiFrejm;
        }

        /// <summary>
        /// Same as IzdvojZadnjiFrejm for the incoming side: frame 0 of an animation, or a text
        /// element with every object except rolling ones, blinking ones included.
        /// </summary>
        private byte[] IzdvojPrviFrejm(int iElement)
        {
            byte[] bPrviFrejm = new byte[buff.Length];

            if (elementiliste[iElement].Tipelementa == "Animacija")
            {
                IzdvajanjeFrejmova Izdvajac = mainform.UcitajAnimacijaPrelaz(elementiliste[iElement].Path);

                if (mainform.tipdispleja == MainForm.TipDispleja.BW)
                {
                    bPrviFrejm = Izdvajac.IzdvojFrejmBajtove(0, iBitmapSirinaIzdvajanjeFrejma, bPrviFrejm);
                }
                else if (mainform.tipdispleja == MainForm.TipDispleja.Grayscale)
                {
                    bPrviFrejm = Izdvajac.IzdvojFrejmBajtoveGrayscale(0, iBitmapSirinaIzdvajanjeFrejma, bPrviFrejm);
                }
                else if (mainform.tipdispleja == MainForm.TipDispleja.RGB)
                {
                    bPrviFrejm = Izdvajac.IzdvojFrejmBajtoveRGB(0, iBitmapSirinaIzdvajanjeFrejma, bPrviFrejm);
                }
            
            }

            if (elementiliste[iElement].Tipelementa == "Slika")
            {

                bitmap = ((Bitmap)elementiliste[iElement].Slika.Clone());

                if (bitmap.PixelFormat != System.Drawing.Imaging.PixelFormat.Format24bppRgb)
                {
                    nbitmap = bitmap.Clone(new Rectangle(0, 0, bitmap.Width, bitmap.Height), System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                    bitmap = (Bitmap)(nbitmap.Clone());
                    nbitmap.Dispose();


                    ms = new MemoryStream();
                    bitmap.Save(ms, ImageFormat.Bmp);
                    bPrviFrejm = ms.ToArray();
                }
                else
                {
                    ms = new MemoryStream();
                    bitmap.Save(ms, ImageFormat.Bmp);
                    bPrviFrejm = ms.ToArray();
                }

            }

            if (elementiliste[iElement].Tipelementa == "Tekst")
            {
                if (elementiliste[iElement].IndeksMedija >= 0)
                {
                    bitmap = ((Bitmap)elementiliste[iElement].Slika.Clone());

                    if (bitmap.PixelFormat != System.Drawing.Imaging.PixelFormat.Format24bppRgb)
                    {
                        nbitmap = bitmap.Clone(new Rectangle(0, 0, bitmap.Width, bitmap.Height), System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                        bitmap = (Bitmap)(nbitmap.Clone());
                        nbitmap.Dispose();


                        ms = new MemoryStream();
                        bitmap.Save(ms, ImageFormat.Bmp);
                        buff = ms.ToArray();
                    }
                    else
                    {
                        ms = new MemoryStream();
                        bitmap.Save(ms, ImageFormat.Bmp);
                        buff = ms.ToArray();
                    }
                }
                else
                {
                    buff = new byte[buff.Length];
                    bZaglavlje.CopyTo(buff, 0);
                }


                for (int i = 0; i < elementiliste[iElement].Textobjects.Count; i++)
                {
                    // Unlike the outgoing side, blinking objects are included, so the wipe ends on
                    // the text as first shown with them visible.
                    if (!elementiliste[iElement].Textobjects[i].RollingText)
                    {
                        if (elementiliste[iElement].Textobjects[i].Tip != "HorizontalLine")
                        {
                            CrtajFont(
                                        elementiliste[iElement].Textobjects[i].Text, 
                                        ucitajFontuBajtNiz(fontFiles[elementiliste[iElement].Textobjects[i].FontIndex].Path),
                                        fontFiles[elementiliste[iElement].Textobjects[i].FontIndex].FontEncoding,
                                        elementiliste[iElement].Textobjects[i].Xpoz,
                                        elementiliste[iElement].Textobjects[i].Ypoz,
                                        elementiliste[iElement].Textobjects[i].Zoom,
                                        elementiliste[iElement].Textobjects[i].BojaObjekta
                            );
                        }
                        else
                        {
                            CrtajHorizontalnuLiniju(
                                        elementiliste[iElement].Textobjects[i].Ypoz,
                                        elementiliste[iElement].Textobjects[i].BojaObjekta
                            );
                        }
                    }

                }

                bPrviFrejm = buff;
            }

            return bPrviFrejm;
        }

        #region CrtajPrelaz
        /// <summary>
        /// Starts a wipe from element iPocetni to element iKrajnji: takes the two pictures, makes
        /// the element just before iKrajnji current, since its frame count sets the wipe's length,
        /// gives buff a fresh zeroed array with the blank header, and starts timerWipeFrame.
        /// </summary>
        private void CrtajPrelaz(int iPocetni, int iKrajnji)
        {

            

            bZadnjiFrejm = IzdvojZadnjiFrejm(iPocetni);
            bPrviFrejm = IzdvojPrviFrejm(iKrajnji);

            #region Na standardan način napravi prelaz
            // Pošto se iElTrenutni do sada nije povečavao ovde dobijamo vrednost
            // trenutnog elementa liste kada on još nije prešao na idući (gde je trenutni podešen na prelaz)
            // i zato precizno određujemo sledeći elemem liste jer nam on definiše koliko frejmova treba da ima prelaz
            // Uz to prosledimo i prethodni element liste u slučaju da se koristi loop after wipe funkcionalnost
            // kada god je sledeći element za loop after wipe funkcionalnost animacija.

            iElTrenutni = (iKrajnji + iBrojEL - 1) % iBrojEL;

            // (iKrajnji + iBrojEL - 1) % iBrojEL is the element before iKrajnji with wrap-around:
            // with 5 elements iKrajnji 3 gives 2 and iKrajnji 0 gives 4. In both calls from
            // timerPlay_Tick that is the transition itself.
            iBrojFrejmova = elementiliste[iElTrenutni].BrFrejmova;


            // A fresh array is needed because the text branches of the two calls above may have
            // left bZadnjiFrejm or bPrviFrejm sharing the old buff, and the wipe writes into buff.
            buff = new byte[buff.Length];
            bZaglavlje.CopyTo(buff, 0);

            // Interval 1 makes the first wipe frame follow at once; each tick then sets the paced
            // interval.
            timerWipeFrame.Interval = 1;
            timerWipeFrame.Start();
            #endregion
        }
        #endregion

        #region timerWipeFrame_Tick
        /// <summary>
        /// Paces the wipe the same way timerFrame_Tick paces an animation, with FPS taken from the
        /// transition element by the dispatcher.
        /// </summary>
        private void timerWipeFrame_Tick(object sender, EventArgs e)
        {
            if (timerWipeFrame.Enabled)
            {
                ticks1 = Stopwatch.GetTimestamp();

                if (bFrameByFrameMode)
                {
                    labelCurrentFrame.Text = sCurrentFrame + ": " + (iTrenutniFrejm + 1).ToString();
                    labelCurrentLoop.Text = sCurrentLoop + ": " + (iLoop).ToString();
                }

                // Iscrtaj frejm na ekranu!
                CrtajFrejmPrelazaINVOKE();

                ticks2 = Stopwatch.GetTimestamp();

                if (!bFrameByFrameMode)
                {
                    interval = ticks2 - ticks1;
                    frekvencija = Stopwatch.Frequency;
                    periodaFrejma = frekvencija / FPS - interval;
                    if (periodaFrejma / frekvencija * 1000 <= 1)
                    {
                        timerWipeFrame.Interval = 1;
                    }
                    else
                    {
                        timerWipeFrame.Interval = (int)(periodaFrejma / frekvencija * 1000);
                    }
                }
                else
                {
                    timerWipeFrame.Interval = int.MaxValue;
                }
            }
        }
        #endregion

        #region CrtajFrejmPrelazaINVOKE
        /// <summary>
        /// Runs the wipe frame on the UI thread when called from another thread, waiting for it to
        /// finish.
        /// </summary>
        private void CrtajFrejmPrelazaINVOKE()
        {
            if (panelPreview.InvokeRequired)
                panelPreview.Invoke((MethodInvoker)(() => CrtajFrejmPrelazaINVOKE()));
            else
                CrtajFrejmPrelaza();
        }
        #endregion

        #region CrtajFrejmPrelaza
        /// <summary>
        /// Draws one wipe frame: the transition's frame is a mask, and each colour byte of the
        /// result is (last &amp; mask) | (first &amp; ~mask), so a mask byte of 0xFF shows the
        /// outgoing picture, 0x00 the incoming one, and other values mix the two bit by bit. The
        /// result replaces the mask in buff and is enlarged and blitted as in IscrtajFrejmnaEkranu,
        /// without the channel overlay. After the last frame it advances the playlist and restarts
        /// timerPlay.
        /// </summary>
        private void CrtajFrejmPrelaza()
        {
            #region Na standardan način izdvojeno

            
            // The mask frame is extracted into buff, overwriting the previous frame's result.
            IzdvajanjeFrejmova Izdvajac = mainform.UcitajAnimacijaPrelaz(elementiliste[iElTrenutni].Path);

            if (mainform.tipdispleja == MainForm.TipDispleja.BW)
            {
                buff = Izdvajac.IzdvojFrejmBajtove(iTrenutniFrejm, iBitmapSirinaIzdvajanjeFrejma, buff);
            }
            else if (mainform.tipdispleja == MainForm.TipDispleja.Grayscale)
            {
                buff = Izdvajac.IzdvojFrejmBajtoveGrayscale(iTrenutniFrejm, iBitmapSirinaIzdvajanjeFrejma, buff);
            }
            else if (mainform.tipdispleja == MainForm.TipDispleja.RGB)
            {
                buff = Izdvajac.IzdvojFrejmBajtoveRGB(iTrenutniFrejm, iBitmapSirinaIzdvajanjeFrejma, buff);
            }

            bmpData = bmpSlika.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            ptr = bmpData.Scan0;

            #region Crtanje bitmape.

            // Bez segmentacije!
            if (!bSegmentacijaDispleja)
            {
                #region Displej za prelaz
                // With the display copy switched off the mask is not mixed either, and the preview
                // keeps its previous dots.
                if (this.bShowDisplayInSequencerMode)
                {
                    int iBrojacRedovaPregled = 0;
                    int iBrojacKolonaPregled = 0;
                    int iBrojacSegmenta = 0;
                    int iBrojacRedova = 0;
                    int iBrojacKolona = 0;

                    int iBrojacRedovaBuff = 0;
                    int iBrojacKolonaBuff = 0;

                    int iStrideRazlika = ((iSirinaDispleja
                            + iObodHorizontala * 2) * iRazmak * 3
                            + iRazlikaStrideFrejm) * iRazmak;
                    int iIstaKolonaRazlika = 3 * iRazmak;

                    int iLinijaPodloga = ((iSirinaDispleja
                        + iObodHorizontala * 2) * iRazmak - iSirK) * 3 + iRazlikaStrideFrejm;

                    int iPozicijaBrojacKolonaBuff;
                    int iPozicijaBrojacRedovaBuff;

                    int iVisinaBuff = (iVisinaDispleja - 1) * (iSirinaDispleja * 3 + iRazlikaStrideBuff);
                    int iSirinaBuff = iSirinaDispleja;




                    if (!bOblikKrsta)
                    {
                        for (iBrojacKolonaPregled = 0; iBrojacKolonaPregled < iSirinaDispleja; iBrojacKolonaPregled++)
                        {
                            for (iBrojacRedovaPregled = 0; iBrojacRedovaPregled < iVisinaDispleja; iBrojacRedovaPregled++)
                            {
                                iPozicijaBrojacRedovaBuff = 54
                                        + iVisinaBuff
                                        - iBrojacRedovaPregled * (iSirinaBuff * 3 + iRazlikaStrideBuff)
                                        + iBrojacKolonaPregled * 3;


                                {
                                    // Each mask byte is read before its own position is written,
                                    // so buff can hold both the mask and the result.
                                    buff[iPozicijaBrojacRedovaBuff + 2] = (byte)((bZadnjiFrejm[iPozicijaBrojacRedovaBuff + 2] & buff[iPozicijaBrojacRedovaBuff + 2]) | (bPrviFrejm[iPozicijaBrojacRedovaBuff + 2] & (~buff[iPozicijaBrojacRedovaBuff + 2])));
                                    buff[iPozicijaBrojacRedovaBuff + 1] = (byte)((bZadnjiFrejm[iPozicijaBrojacRedovaBuff + 1] & buff[iPozicijaBrojacRedovaBuff + 1]) | (bPrviFrejm[iPozicijaBrojacRedovaBuff + 1] & (~buff[iPozicijaBrojacRedovaBuff + 1])));
                                    buff[iPozicijaBrojacRedovaBuff + 0] = (byte)((bZadnjiFrejm[iPozicijaBrojacRedovaBuff + 0] & buff[iPozicijaBrojacRedovaBuff + 0]) | (bPrviFrejm[iPozicijaBrojacRedovaBuff + 0] & (~buff[iPozicijaBrojacRedovaBuff + 0])));


                                    // The mixed pixel is then placed in its dot exactly as
                                    // IscrtajFrejmnaEkranu places a display pixel.
                                    iPozicijaBrojacKolonaBuff = (iBrojacRedovaPregled + iObodVertikala) * iStrideRazlika
                                        + (iBrojacKolonaPregled + iObodHorizontala) * iIstaKolonaRazlika;

                                    for (iBrojacKolona = 0; iBrojacKolona < iSirK; iBrojacKolona++)
                                    {
                                        for (iBrojacRedova = 0; iBrojacRedova < iSirK; iBrojacRedova++)
                                        {
                                            rgbValues[iPozicijaBrojacKolonaBuff + 2] = buff[iPozicijaBrojacRedovaBuff + 2];
                                            rgbValues[iPozicijaBrojacKolonaBuff + 1] = buff[iPozicijaBrojacRedovaBuff + 1];
                                            rgbValues[iPozicijaBrojacKolonaBuff + 0] = buff[iPozicijaBrojacRedovaBuff + 0];

                                            iPozicijaBrojacKolonaBuff += 3;
                                        }
                                        iPozicijaBrojacKolonaBuff += iLinijaPodloga;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {

                        // In the cross layout only pixels inside the cross are mixed and drawn;
                        // the rest of buff keeps the raw mask.
                        for (iBrojacKolonaPregled = 0; iBrojacKolonaPregled < iSirinaDispleja; iBrojacKolonaPregled++)
                        {
                            for (iBrojacRedovaPregled = 0; iBrojacRedovaPregled < iVisinaDispleja; iBrojacRedovaPregled++)
                            {
                                //0 < iKolona < iVisinaDispleja / 3 && (iVisinaDispleja / 3 <= iRed < 2 * iVisinaDispleja / 3)		// 1. i 2. kolona
                                ///iVisinaDispleja / 3 <= iKolona < 2 * iVisinaDispleja / 3 )	// 2.srednja kolona
                                ///( // 3. kolona
                                ///2 * iVisinaDispleja / 3 <= iKolona < iVisinaDispleja-1 &&	// 3. posmatrana kolona
                                ///iVisinaDispleja / 3 <= iRed < 2 * iVisinaDispleja / 3)		// 2. srednji red;

                                if (
                                    (iBrojacKolonaPregled < iVisinaDispleja / 3 && iVisinaDispleja / 3 <= iBrojacRedovaPregled && iBrojacRedovaPregled < 2 * iVisinaDispleja / 3)
                                    || (iVisinaDispleja / 3 <= iBrojacKolonaPregled && iBrojacKolonaPregled < 2 * iVisinaDispleja / 3)
                                    || (2 * iVisinaDispleja / 3 <= iBrojacKolonaPregled && iBrojacKolonaPregled < iVisinaDispleja &&
                                        iVisinaDispleja / 3 <= iBrojacRedovaPregled && iBrojacRedovaPregled < 2 * iVisinaDispleja / 3)
                                   )
                                {
                                    iPozicijaBrojacRedovaBuff = 54
                                            + iVisinaBuff
                                            - iBrojacRedovaPregled * (iSirinaBuff * 3 + iRazlikaStrideBuff)
                                            + iBrojacKolonaPregled * 3;


                                    {
                                        buff[iPozicijaBrojacRedovaBuff + 2] = (byte)((bZadnjiFrejm[iPozicijaBrojacRedovaBuff + 2] & buff[iPozicijaBrojacRedovaBuff + 2]) | (bPrviFrejm[iPozicijaBrojacRedovaBuff + 2] & (~buff[iPozicijaBrojacRedovaBuff + 2])));
                                        buff[iPozicijaBrojacRedovaBuff + 1] = (byte)((bZadnjiFrejm[iPozicijaBrojacRedovaBuff + 1] & buff[iPozicijaBrojacRedovaBuff + 1]) | (bPrviFrejm[iPozicijaBrojacRedovaBuff + 1] & (~buff[iPozicijaBrojacRedovaBuff + 1])));
                                        buff[iPozicijaBrojacRedovaBuff + 0] = (byte)((bZadnjiFrejm[iPozicijaBrojacRedovaBuff + 0] & buff[iPozicijaBrojacRedovaBuff + 0]) | (bPrviFrejm[iPozicijaBrojacRedovaBuff + 0] & (~buff[iPozicijaBrojacRedovaBuff + 0])));


                                        iPozicijaBrojacKolonaBuff = (iBrojacRedovaPregled + iObodVertikala) * iStrideRazlika
                                                + (iBrojacKolonaPregled + iObodHorizontala) * iIstaKolonaRazlika;

                                        for (iBrojacKolona = 0; iBrojacKolona < iSirK; iBrojacKolona++)
                                        {
                                            for (iBrojacRedova = 0; iBrojacRedova < iSirK; iBrojacRedova++)
                                            {
                                                rgbValues[iPozicijaBrojacKolonaBuff + 2] = buff[iPozicijaBrojacRedovaBuff + 2];
                                                rgbValues[iPozicijaBrojacKolonaBuff + 1] = buff[iPozicijaBrojacRedovaBuff + 1];
                                                rgbValues[iPozicijaBrojacKolonaBuff + 0] = buff[iPozicijaBrojacRedovaBuff + 0];

                                                iPozicijaBrojacKolonaBuff += 3;
                                            }
                                            iPozicijaBrojacKolonaBuff += iLinijaPodloga;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                #endregion
            }
            // Sa segmentacijom
            else
            {
                // The segmented branch mixes and places pixels the same way and does not check
                // bShowDisplayInSequencerMode.
                int iBrojacRedovaPregled = 0;
                int iBrojacKolonaPregled = 0;
                int iBrojacSegmenta = 0;
                int iBrojacRedova = 0;
                int iBrojacKolona = 0;

                int iBrojacRedovaBuff = 0;
                int iBrojacKolonaBuff = 0;

                int iStrideRazlika = (iSirinaDispleja * iRazmak * 3
                        + iRazlikaStrideFrejm) * iRazmak;
                int iIstaKolonaRazlika = 3 * iRazmak;

                int iLinijaPodloga = (iSirinaDispleja * iRazmak - iSirK
                    + iBrojSegmenataPoSirini * iSirinaRazdvajaca) * 3 + iRazlikaStrideFrejm;

                int iPozicijaBrojacKolonaBuff = 0;
                int iPozicijaBrojacRedovaBuff;

                int iVisinaBuff = (iVisinaDispleja - 1) * (iSirinaDispleja * 3 + iRazlikaStrideBuff);
                int iSirinaBuff = iSirinaDispleja;



                if (!bOblikKrsta)
                {
                    for (iBrojacKolonaPregled = 0; iBrojacKolonaPregled < iSirinaDispleja; iBrojacKolonaPregled++)
                    {
                        for (iBrojacRedovaPregled = 0; iBrojacRedovaPregled < iVisinaDispleja; iBrojacRedovaPregled++)
                        {
                            iPozicijaBrojacRedovaBuff = 54 + (iVisinaBuff
                                    - iBrojacRedovaPregled * (iSirinaBuff * 3 + iRazlikaStrideBuff)
                                    + iBrojacKolonaPregled * 3);



                            {
                                buff[iPozicijaBrojacRedovaBuff + 2] = (byte)((bZadnjiFrejm[iPozicijaBrojacRedovaBuff + 2] & buff[iPozicijaBrojacRedovaBuff + 2]) | (bPrviFrejm[iPozicijaBrojacRedovaBuff + 2] & (~buff[iPozicijaBrojacRedovaBuff + 2])));
                                buff[iPozicijaBrojacRedovaBuff + 1] = (byte)((bZadnjiFrejm[iPozicijaBrojacRedovaBuff + 1] & buff[iPozicijaBrojacRedovaBuff + 1]) | (bPrviFrejm[iPozicijaBrojacRedovaBuff + 1] & (~buff[iPozicijaBrojacRedovaBuff + 1])));
                                buff[iPozicijaBrojacRedovaBuff + 0] = (byte)((bZadnjiFrejm[iPozicijaBrojacRedovaBuff + 0] & buff[iPozicijaBrojacRedovaBuff + 0]) | (bPrviFrejm[iPozicijaBrojacRedovaBuff + 0] & (~buff[iPozicijaBrojacRedovaBuff + 0])));


                                if (iSirinaSegmenta > 0 & iVisinaSegmenta > 0)
                                {
                                    iPozicijaBrojacKolonaBuff = (iBrojacRedovaPregled * iRazmak) * (iSirinaBuff * iRazmak * 3
                                    + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm)
                                        + (iBrojacRedovaPregled / iVisinaSegmenta) * ((iSirinaBuff * iRazmak * 3
                                        + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iSirinaRazdvajaca)
                                        + iBrojacKolonaPregled * iIstaKolonaRazlika
                                        + (iBrojacKolonaPregled / iSirinaSegmenta) * iSirinaRazdvajaca * 3;
                                }

                                if (iSirinaSegmenta > 0 & iVisinaSegmenta == 0)
                                {
                                    iPozicijaBrojacKolonaBuff = (iBrojacRedovaPregled * iRazmak) * (iSirinaBuff * iRazmak * 3
                                        + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm)
                                        + iBrojacKolonaPregled * iIstaKolonaRazlika
                                        + (iBrojacKolonaPregled / iSirinaSegmenta) * iSirinaRazdvajaca * 3;
                                }

                                if (iSirinaSegmenta == 0 & iVisinaSegmenta > 0)
                                {
                                    iPozicijaBrojacKolonaBuff = (iBrojacRedovaPregled * iRazmak) * (iSirinaBuff * iRazmak * 3
                                        + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm)
                                        + (iBrojacRedovaPregled / iVisinaSegmenta) * ((iSirinaBuff * iRazmak * 3
                                      + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iSirinaRazdvajaca)
                                        + iBrojacKolonaPregled * iIstaKolonaRazlika;
                                }


                                for (iBrojacKolona = 0; iBrojacKolona < iSirK; iBrojacKolona++)
                                {
                                    for (iBrojacRedova = 0; iBrojacRedova < iSirK; iBrojacRedova++)
                                    {
                                        rgbValues[iPozicijaBrojacKolonaBuff + 2] = buff[iPozicijaBrojacRedovaBuff + 2];
                                        rgbValues[iPozicijaBrojacKolonaBuff + 1] = buff[iPozicijaBrojacRedovaBuff + 1];
                                        rgbValues[iPozicijaBrojacKolonaBuff + 0] = buff[iPozicijaBrojacRedovaBuff + 0];

                                        iPozicijaBrojacKolonaBuff += 3;
                                    }
                                    iPozicijaBrojacKolonaBuff += iLinijaPodloga;
                                }
                            }
                        }
                    }
                }
                else
                {
                    for (iBrojacKolonaPregled = 0; iBrojacKolonaPregled < iSirinaDispleja; iBrojacKolonaPregled++)
                    {
                        for (iBrojacRedovaPregled = 0; iBrojacRedovaPregled < iVisinaDispleja; iBrojacRedovaPregled++)
                        {
                            //0 < iKolona < iVisinaDispleja / 3 && (iVisinaDispleja / 3 <= iRed < 2 * iVisinaDispleja / 3)		// 1. i 2. kolona
                            ///iVisinaDispleja / 3 <= iKolona < 2 * iVisinaDispleja / 3 )	// 2.srednja kolona
                            ///( // 3. kolona
                            ///2 * iVisinaDispleja / 3 <= iKolona < iVisinaDispleja-1 &&	// 3. posmatrana kolona
                            ///iVisinaDispleja / 3 <= iRed < 2 * iVisinaDispleja / 3)		// 2. srednji red;

                            if (
                                (iBrojacKolonaPregled < iVisinaDispleja / 3 && iVisinaDispleja / 3 <= iBrojacRedovaPregled && iBrojacRedovaPregled < 2 * iVisinaDispleja / 3)
                                || (iVisinaDispleja / 3 <= iBrojacKolonaPregled && iBrojacKolonaPregled < 2 * iVisinaDispleja / 3)
                                || (2 * iVisinaDispleja / 3 <= iBrojacKolonaPregled && iBrojacKolonaPregled < iVisinaDispleja &&
                                    iVisinaDispleja / 3 <= iBrojacRedovaPregled && iBrojacRedovaPregled < 2 * iVisinaDispleja / 3)
                               )
                            {

                                iPozicijaBrojacRedovaBuff = 54 + (iVisinaBuff
                                        - iBrojacRedovaPregled * (iSirinaBuff * 3 + iRazlikaStrideBuff)
                                        + iBrojacKolonaPregled * 3);


                                {
                                    buff[iPozicijaBrojacRedovaBuff + 2] = (byte)((bZadnjiFrejm[iPozicijaBrojacRedovaBuff + 2] & buff[iPozicijaBrojacRedovaBuff + 2]) | (bPrviFrejm[iPozicijaBrojacRedovaBuff + 2] & (~buff[iPozicijaBrojacRedovaBuff + 2])));
                                    buff[iPozicijaBrojacRedovaBuff + 1] = (byte)((bZadnjiFrejm[iPozicijaBrojacRedovaBuff + 1] & buff[iPozicijaBrojacRedovaBuff + 1]) | (bPrviFrejm[iPozicijaBrojacRedovaBuff + 1] & (~buff[iPozicijaBrojacRedovaBuff + 1])));
                                    buff[iPozicijaBrojacRedovaBuff + 0] = (byte)((bZadnjiFrejm[iPozicijaBrojacRedovaBuff + 0] & buff[iPozicijaBrojacRedovaBuff + 0]) | (bPrviFrejm[iPozicijaBrojacRedovaBuff + 0] & (~buff[iPozicijaBrojacRedovaBuff + 0])));

                                    if (iSirinaSegmenta > 0 & iVisinaSegmenta > 0)
                                    {
                                        iPozicijaBrojacKolonaBuff = (iBrojacRedovaPregled * iRazmak) * (iSirinaBuff * iRazmak * 3
                                                + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm)
                                                + (iBrojacRedovaPregled / iVisinaSegmenta) * ((iSirinaBuff * iRazmak * 3
                                                + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iSirinaRazdvajaca)
                                                + iBrojacKolonaPregled * iIstaKolonaRazlika
                                                + (iBrojacKolonaPregled / iSirinaSegmenta) * iSirinaRazdvajaca * 3;
                                    }


                                    if (iSirinaSegmenta > 0 & iVisinaSegmenta == 0)
                                    {
                                        iPozicijaBrojacKolonaBuff = (iBrojacRedovaPregled * iRazmak) * (iSirinaBuff * iRazmak * 3
                                                + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm)
                                                + iBrojacKolonaPregled * iIstaKolonaRazlika
                                                + (iBrojacKolonaPregled / iSirinaSegmenta) * iSirinaRazdvajaca * 3;
                                    }

                                    if (iSirinaSegmenta == 0 & iVisinaSegmenta > 0)
                                    {
                                        iPozicijaBrojacKolonaBuff = (iBrojacRedovaPregled * iRazmak) * (iSirinaBuff * iRazmak * 3
                                            + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm)
                                            + (iBrojacRedovaPregled / iVisinaSegmenta) * ((iSirinaBuff * iRazmak * 3
                                            + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iSirinaRazdvajaca)
                                            + iBrojacKolonaPregled * iIstaKolonaRazlika;
                                    }

                                    for (iBrojacKolona = 0; iBrojacKolona < iSirK; iBrojacKolona++)
                                    {
                                        for (iBrojacRedova = 0; iBrojacRedova < iSirK; iBrojacRedova++)
                                        {
                                            rgbValues[iPozicijaBrojacKolonaBuff + 2] = buff[iPozicijaBrojacRedovaBuff + 2];
                                            rgbValues[iPozicijaBrojacKolonaBuff + 1] = buff[iPozicijaBrojacRedovaBuff + 1];
                                            rgbValues[iPozicijaBrojacKolonaBuff + 0] = buff[iPozicijaBrojacRedovaBuff + 0];

                                            iPozicijaBrojacKolonaBuff += 3;


                                        }
                                        iPozicijaBrojacKolonaBuff += iLinijaPodloga;

                                    }
                                }
                            }
                        }
                    }
                }
            }
            #endregion

            // From here the blit and GDI cleanup are the same as in IscrtajFrejmnaEkranu,
            // including deleting the per-frame HBITMAP.
            System.Runtime.InteropServices.Marshal.Copy(rgbValues, 0, ptr, bytes);
            bmpSlika.UnlockBits(bmpData);



            // Crtamo

            IntPtr newBits = grafika.GetHdc();

            #region Zamena bitova izgleda stare slike
            IntPtr memDc = CreateCompatibleDC(newBits);
            IntPtr oldBitmap = SelectObject(memDc, bmpSlika.GetHbitmap());
            #endregion

            #region Crtanje
            BitBlt(
                newBits,
                iPocetnaX,
                iPocetnaY,
                bmpSlika.Width,
                bmpSlika.Height,
                memDc,
                0,
                0,
                TernaryRasterOperations.SRCCOPY
            );
            #endregion

            #region Deo za čišćenje
            IntPtr oldMem = SelectObject(memDc, oldBitmap);
            DeleteObject(oldMem);
            DeleteDC(memDc);
            grafika.ReleaseHdc(newBits);
            #endregion
            #endregion


            // Once iBrojFrejmova frames have been shown the wipe ends and the element after the
            // transition is chosen.
            iTrenutniFrejm++;
            if (iTrenutniFrejm == iBrojFrejmova)
            {
                timerWipeFrame.Stop();
                iTrenutniFrejm = 0;

                SledeciElementListe();
                timerPlay.Start();
            }
        }
        #endregion
        
        #region panelPreview_Paint
        /// <summary>
        /// Repaints from buff and the retained rgbValues whenever the panel is uncovered or
        /// invalidated.
        /// </summary>
        private void panelPreview_Paint(object sender, PaintEventArgs e)
        {            
            IscrtajFrejmnaEkranuINVOKE();
        }
        #endregion

        #region Metode za osnovne funkcije
        #region btnPlay_Click
        private void btnPlay_Click(object sender, EventArgs e)
        {            
            Play();
        }
        #endregion
        /// <summary>
        /// Play button logic. In frame-by-frame mode it fires the current element's timer once, so
        /// one frame or one hold passes. Otherwise it resumes the timers Pause stopped, does
        /// nothing while any timer is already running, and when everything is idle starts afresh
        /// from the first element after stopping the main form's loop, refreshing its list and
        /// reloading the media lists.
        /// </summary>
        private void Play()
        {
            if (bFrameByFrameMode)
            {
                // Interval 1 makes the step happen at once; the tick handler then parks the timer
                // at int.MaxValue again, or for pictures and static texts ends the hold and lets
                // the dispatcher draw the next element.
                if (elementiliste[iElTrenutni].Tipelementa == "Animacija")
                {
                    timerFrame.Interval = 1;
                    timerFrame.Start();
                }
                if (elementiliste[iElTrenutni].Tipelementa == "Prelaz")
                {
                    timerWipeFrame.Interval = 1;
                    timerWipeFrame.Start();                    
                }
                if (elementiliste[iElTrenutni].Tipelementa == "Tekst")
                {
                    if (elementiliste[iElTrenutni].RollingText)
                    {
                        timerRollingText.Interval = 1;
                        timerRollingText.Start();
                    }
                    else
                    {
                        timerTextPanel.Interval = 1;
                        timerTextPanel.Start();
                    }
                }
                if (elementiliste[iElTrenutni].Tipelementa == "Slika")
                {
                    timerImage.Interval = 1;
                    timerImage.Start();
                }
            }
            else
            {
                if (bTimerPlayPauziran | bTimerFramePauziran | bTimerWipeFramePauziran | bTimerRollingTextPauziran | bTimerTextPanelPauziran | bTimerImagePauziran)
                {
                    // A resumed timer fires after 1 ms, so a paused hold ends right away instead
                    // of running out its remaining time.
                    if (bTimerPlayPauziran)
                    {
                        timerPlay.Interval = 1;
                        timerPlay.Enabled = true;
                        bTimerPlayPauziran = false;
                    }
                    if (bTimerFramePauziran)
                    {
                        timerFrame.Interval = 1;
                        timerFrame.Enabled = true;
                        bTimerFramePauziran = false;
                    }
                    if (bTimerWipeFramePauziran)
                    {
                        timerWipeFrame.Interval = 1;
                        timerWipeFrame.Enabled = true;
                        bTimerWipeFramePauziran = false;
                    }
                    if (bTimerRollingTextPauziran)
                    {
                        timerRollingText.Interval = 1;
                        timerRollingText.Enabled = true;
                        bTimerRollingTextPauziran = false;
                    }
                    if (bTimerTextPanelPauziran)
                    {
                        timerTextPanel.Interval = 1;
                        timerTextPanel.Enabled = true;
                        bTimerTextPanelPauziran = false;
                    }
                    if (bTimerImagePauziran)
                    {
                        timerImage.Interval = 1;
                        timerImage.Enabled = true;
                        bTimerImagePauziran = false;
                    }
                }
                else
                {
                    // Playback already running: a second Play press changes nothing.
                    if (timerPlay.Enabled || timerFrame.Enabled || timerWipeFrame.Enabled || timerRollingText.Enabled || timerTextPanel.Enabled || timerImage.Enabled)
                    {

                    }
                    else
                    {


                        // Every timer is stopped before the fresh start so no stale tick acts on
                        // the reset indices.
                        timerFrame.Stop();
                        timerFrame.Enabled = false;
                        timerWipeFrame.Stop();
                        timerWipeFrame.Enabled = false;
                        timerRollingText.Stop();
                        timerRollingText.Enabled = false;
                        timerTextPanel.Stop();
                        timerTextPanel.Enabled = false;
                        timerImage.Stop();
                        timerImage.Enabled = false;
                        timerPlay.Stop();
                        timerPlay.Enabled = false;

                        // The main form's own loop is stopped while the preview plays, and its
                        // list is refreshed before LoadMedia copies the extractor lists.
                        mainform.UgasiMainLoop();
                        mainform.OsveziListu();


                        LoadMedia();
                        iElTrenutni = 0;
                        iTrenutniFrejm = 0;
                        iLoop = 0;



                        // The buttons are enabled only when there is something to play; with an
                        // empty playlist the dispatcher is not started.
                        if (elementiliste.Count > 0)
                        {
                            rbPlay.Enabled = true;
                            rbFrame.Enabled = true;
                            rbSkip.Enabled = true;
                            rbPause.Enabled = true;
                            rbStop.Enabled = true;

                            timerPlay.Interval = 1;
                            timerPlay.Start();
                        }
                        else
                        {
                            rbPlay.Enabled = false;
                            rbFrame.Enabled = false;
                            rbSkip.Enabled = false;
                            rbPause.Enabled = false;
                            rbStop.Enabled = false;
                        }
                    }
                }
            }
        }

        #region PripremiPraznuSliku
        private void PripremiPraznuSliku()
        {
            bitmap = new Bitmap(iSirinaDispleja, iVisinaDispleja, PixelFormat.Format24bppRgb);

            ms = new MemoryStream();
            buff = ms.ToArray();
        }


        #endregion

        #region btnStop_Click
        private void btnStop_Click(object sender, EventArgs e)
        {
            Stop();
        }
        #endregion
        /// <summary>
        /// Returns to the first element, stops every timer, forgets paused timers and shows a black
        /// display: a zeroed buffer of the same length carrying the blank header.
        /// </summary>
        private void Stop()
        {
            iElTrenutni = 0;
            iTrenutniFrejm = 0;
            iLoop = 0;


            timerFrame.Stop();
            timerFrame.Enabled = false;
            timerWipeFrame.Stop();
            timerWipeFrame.Enabled = false;
            timerRollingText.Stop();
            timerRollingText.Enabled = false;
            timerTextPanel.Stop();
            timerTextPanel.Enabled = false;
            timerImage.Stop();
            timerImage.Enabled = false;
            timerPlay.Stop();
            timerPlay.Enabled = false;

            bTimerPlayPauziran = false;
            bTimerFramePauziran = false;
            bTimerWipeFramePauziran = false;
            bTimerRollingTextPauziran = false;
            bTimerTextPanelPauziran = false;
            bTimerImagePauziran = false;

            // Keeping buff's length and header means the drawing can index it as a normal frame.
            buff = new byte[buff.Length];
            bZaglavlje.CopyTo(buff, 0);


            IscrtajFrejmnaEkranuINVOKE();
        }

        #region timerPlay_Tick
        /// <summary>
        /// Dispatcher, started at interval 1 after each element ends: it stops itself, sets FPS
        /// where the element has a frame rate, and hands the current element to its drawing method
        /// or timer. It must be started only after SledeciElementListe has chosen the element to
        /// show.
        /// </summary>
        private void timerPlay_Tick(object sender, EventArgs e)
        {
            if (timerPlay.Enabled)
            {
                if (elementiliste[iElTrenutni].Tipelementa == "Tekst")
                {
                    if (!elementiliste[iElTrenutni].RollingText)
                    {
                        #region KreirajPrazanFrejm

                        // A blank display-size BMP as buff, so CrtajTekstPanel has a frame of the
                        // right length to build its background on.
                        bitmap = new Bitmap(iSirinaDispleja, iVisinaDispleja, PixelFormat.Format24bppRgb);

                        ms = new MemoryStream();
                        bitmap.Save(ms, ImageFormat.Bmp);
                        buff = ms.ToArray();
                        ms.Dispose();
                        #endregion

                        timerPlay.Interval = 1;
                        timerPlay.Stop();
                        CrtajTekstPanel();
                    }
                    else
                    {
                        // Rolling text is paced by timerRollingText at the element's own frame
                        // rate.
                        FPS = elementiliste[iElTrenutni].Framerate;
                        timerPlay.Interval = 1;
                        timerPlay.Stop();
                        CrtajRollingTekst();
                    }
                }

                else if (elementiliste[iElTrenutni].Tipelementa == "Slika")
                {
                    timerPlay.Interval = 1;
                    timerPlay.Stop();
                    CrtajSliku();
                }
                
                else if (elementiliste[iElTrenutni].Tipelementa == "Animacija")
                {
                    // Animations are drawn by timerFrame; the dispatcher only starts it.
                    FPS = elementiliste[iElTrenutni].Framerate;
                    timerPlay.Interval = 1;
                    timerPlay.Stop();
                    timerFrame.Interval = 1;
                    timerFrame.Start();
                }

                else if (elementiliste[iElTrenutni].Tipelementa == "Prelaz")
                {
                    timerPlay.Interval = 1;
                    timerPlay.Stop();
                    FPS = elementiliste[iElTrenutni].Framerate;

                    #region Prelaz za loop after wipe
                    // Loop after wipe. When the next element is being repeated (iLoop > 0), the
                    // wipe runs from that element's last frame to its own first frame. Otherwise
                    // it runs from the previous element, wrapping to the last element when the
                    // transition is first in the list. The next element of a transition that is
                    // last in the list is the first one.
                    int iSledeci = (iElTrenutni + 1) % iBrojEL;
                    if (elementiliste[iSledeci].Loop > 0 && elementiliste[iSledeci].Loopafterwipe && iLoop > 0)
                    {
                        CrtajPrelaz(iSledeci, iSledeci);
                    }
                    else
                    {
                        if (iElTrenutni == 0)
                        {
                            CrtajPrelaz(iBrojEL - 1, iSledeci);
                        }
                        else
                        {
                            CrtajPrelaz(iElTrenutni - 1, iSledeci);
                        }
                    }
                    #endregion
                }
            }
        }
        #endregion
        #endregion

        #region SledeciElementListe
        /// <summary>
        /// Moves to the next playlist element, or keeps the current one while it still has repeats.
        /// Pictures and texts count repeats against Loop; for blinking elements bBlinking flips on
        /// each call and a repeat is counted only on calls where it was true, so one repeat is one
        /// pair of holds. Other types move on at once. The index wraps to 0 past iBrojEL.
        /// </summary>
        private void SledeciElementListe()
        {
            if (elementiliste[iElTrenutni].Tipelementa == "Slika" || elementiliste[iElTrenutni].Tipelementa == "Tekst")
            {
                if (elementiliste[iElTrenutni].Tipelementa == "Slika")
                {
                    // Blinking with Loop 1 and bBlinking false on entry, the calls go: no count,
                    // count (iLoop 1), no move, move; four holds in all.
                    if (iLoop < elementiliste[iElTrenutni].Loop)
                    {
                        // Loop funkcionalnost radi i u slučaju blinkanja
                        if (elementiliste[iElTrenutni].Blinking)
                        {
                            if (bBlinking)
                            {
                                iLoop++;
                            }
                            bBlinking = !bBlinking;
                        }
                        
                        else
                        {
                            iLoop++;
                        }
                    }
                    else
                    {
                        if (elementiliste[iElTrenutni].Blinking)
                        {
                            if (bBlinking)
                            {
                                iLoop = 0;
                                iElTrenutni++;
                            }
                            bBlinking = !bBlinking;
                        }
                        else
                        {
                            iLoop = 0;
                            iElTrenutni++;
                        }
                    }
                }
                else
                {
                    if (iLoop < elementiliste[iElTrenutni].Loop)
                    {
                        // Loop funkcionalnost radi i u slučaju blinkanja
                        if (elementiliste[iElTrenutni].Blinking)
                        {
                            if (bBlinking)
                            {
                                iLoop++;
                            }
                            bBlinking = !bBlinking;
                        }
                        else
                        {
                            iLoop++;
                        }

                        // Loop after wipe for text repeats, on calls that leave bBlinking false:
                        // stepping back to a preceding transition makes its wipe replay before the
                        // text is shown again.
                        if (!bBlinking)
                        {
                            // Dodato za loop after wipe funkcionalnost.
                            if (elementiliste[iElTrenutni].Loopafterwipe == true)
                            {
                                if (iElTrenutni > 0)
                                {
                                    if (elementiliste[iElTrenutni - 1].Tipelementa == "Prelaz")
                                    {
                                        iElTrenutni--;
                                    }
                                }
                                else
                                {
                                    if (elementiliste[elementiliste.Count - 1].Tipelementa == "Prelaz")
                                    {
                                        iElTrenutni = elementiliste.Count - 1;
                                    }
                                }
                            }
                            // Dodato za loop after wipe funkcionalnost
                        }
                    }
                    else
                    {
                        if (elementiliste[iElTrenutni].Blinking)
                        {
                            if (bBlinking)
                            {
                                iLoop = 0;
                                iElTrenutni++;
                            }
                            bBlinking = !bBlinking;
                        }
                        else
                        {
                            iLoop = 0;
                            iElTrenutni++;
                        }
                    }
                }
            }
            else
            {
                iElTrenutni++;
            }
            // Wraps past the end of the playlist, so playback runs in a circle.
            if (iElTrenutni >= iBrojEL)
            {
                iElTrenutni = 0;
            }
        }
        #endregion
        #region LoadMedia

        /// <summary>
        /// Copies the main form's extractor lists and their frame counts, resizing the count arrays
        /// to the list lengths.
        /// </summary>
        private void LoadMedia()
        {
            iGifBrFrAnimacija = new int[mainform.ListaAnimacijaIF.Count];
            iGifBrFrPrelaza = new int[mainform.ListaPrelazaIF.Count];

            // Punjenje liste animacija i njihovih brojeva frejmova
            ListaAnimacijaIF.Clear();
            for (int i = 0; i < mainform.ListaAnimacijaIF.Count; i++)
            {
                ListaAnimacijaIF.Add(mainform.ListaAnimacijaIF[i]);
                iGifBrFrAnimacija[i] = ListaAnimacijaIF[i].iBrojFrejmova;
            }

            // Punjenje liste prelaza i njihovih brojeva frejmova
            ListaPrelazaIF.Clear();
            for (int i = 0; i < mainform.ListaPrelazaIF.Count; i++)
            {
                ListaPrelazaIF.Add(mainform.ListaPrelazaIF[i]);
                iGifBrFrPrelaza[i] = ListaPrelazaIF[i].iBrojFrejmova;
            }
        }
        #endregion

        #region Preview_FormClosing
        /// <summary>
        /// Stops every playback timer and this form's sequencer thread, then restarts the main
        /// form's loop, which a fresh Play stopped for the preview.
        /// </summary>
        private void Preview_FormClosing(object sender, FormClosingEventArgs e)
        {
            
            timerPlay.Stop();
            timerFrame.Stop();
            timerWipeFrame.Stop();
            timerRollingText.Stop();
            timerTextPanel.Stop();
            timerImage.Stop();

            
            if (this.bSekvencerMod)
            {
                this.UgasiMainLoop();
            }
            mainform.UkljuciMainLoop();
            
        }
        #endregion

        #region panelPreview_Resize
        /// <summary>
        /// Recomputes the dot layout for the new panel size and rebuilds the preview bitmap. The
        /// sequencer thread is stopped first and restarted at the end, since it draws with the
        /// values being changed.
        /// </summary>
        private void panelPreview_Resize(object sender, EventArgs e)
        {
            if (bSekvencerMod)
            {
                this.UgasiMainLoop();
            }

            // Invalidate queues a repaint, which redraws the frame once the new layout is in
            // place.
            panelPreview.Invalidate();
            iWidth = panelPreview.Width;
            iHeight = panelPreview.Height;

            // Deo koji se odnosi na displej bez segmenata
            #region Podesavanje za displej bez segmenata
            if (!bSegmentacijaDispleja)
            {
                

                // Largest whole pitch that fits both ways, then split into a dot of 4/5 of it
                // rounded down and a gap of a quarter of the dot rounded up. A 576 x 266 panel and
                // a 96 x 32 display give min(6, 8) = 6, dot 4, gap 1, pitch 5, and offsets (576 -
                // 480) / 2 = 48 and (266 - 160) / 2 = 53.
                int x1 = panelPreview.Width / (iSirinaDispleja + iObodHorizontala * 2);
                int y1 = panelPreview.Height / (iVisinaDispleja + iObodVertikala * 2);

                iRazmak = Math.Min(x1, y1);

                double d2;
                double d3;

                d2 = (double)iRazmak * 4d / 5d;
                iSirK = (int)Math.Floor(d2);
                d3 = (double)iSirK / 4d;
                iSirR = (int)Math.Ceiling(d3);

                // A pitch of 1 gives a dot of 0 and a gap of 0; the dot is then raised to 1 so
                // every pixel still shows, for a pitch of 1.
                if (iSirK == 0)
                {
                    iSirK = 1;
                }

                // The pitch is rebuilt from its parts, so it can end up below the fitted value, as
                // 6 became 5 above.
                iRazmak = iSirK + iSirR;


                iPocetnaX = (panelPreview.Width - (iSirinaDispleja + iObodHorizontala * 2) * iRazmak) / 2;
                iPocetnaY = (panelPreview.Height - (iVisinaDispleja + iObodVertikala * 2) * iRazmak) / 2;
            }
            #endregion

            // Deo koji se odnosi na displej sa segmentima
            #region Podesavanje za displej sa segmentima
            else
            {
                if (iSirinaSegmenta > 0)
                {
                    // (size - 1) / segment counts the boundaries between segments: 96 pixels in
                    // 16-wide segments give 5 separators between 6 segments.
                    iBrojSegmenataPoSirini = (iSirinaDispleja - 1) / iSirinaSegmenta + 1 - 1;
                }
                else
                {
                    iBrojSegmenataPoSirini = 0;
                }

                if (iVisinaSegmenta > 0)
                {
                    iBrojSegmenataPoVisini = (iVisinaDispleja - 1) / iVisinaSegmenta + 1 - 1;
                }
                else
                {
                    iBrojSegmenataPoVisini = 0;
                }

                // Each separator counts as dOdnosRazmakRazdvajac pitches when fitting: with 5
                // separators and ratio 2 the width to fit is 96 + 10 = 106 pitches.
                int x1 = panelPreview.Width / (iSirinaDispleja + (int)(dOdnosRazmakRazdvajac * iBrojSegmenataPoSirini));
                int y1 = panelPreview.Height / (iVisinaDispleja + (int)(dOdnosRazmakRazdvajac * iBrojSegmenataPoVisini));

                iRazmak = Math.Min(x1, y1);

                double d2;
                double d3;

                d2 = (double)iRazmak * 4d / 5d;
                iSirK = (int)Math.Floor(d2);
                d3 = (double)iSirK / 4d;
                iSirR = (int)Math.Ceiling(d3);

                if (iSirK == 0)
                {
                    iSirK = 1;
                }

                iRazmak = iSirK + iSirR;


                // The separator width follows the final pitch, keeping the chosen ratio between
                // them.
                iSirinaRazdvajaca = (int)(dOdnosRazmakRazdvajac * iRazmak);

                iPocetnaX = (panelPreview.Width - (iSirinaDispleja * iRazmak + iBrojSegmenataPoSirini * iSirinaRazdvajaca)) / 2;
                iPocetnaY = (panelPreview.Height - (iVisinaDispleja * iRazmak + iBrojSegmenataPoVisini * iSirinaRazdvajaca)) / 2;
            }
            #endregion

            // The preview bitmap depends on iRazmak and the separator size, so it is rebuilt after
            // them.
            PripremiPodatkeoSlici();

            if (bSekvencerMod)
            {
                this.UkljuciMainLoop();
            }
        }
        #endregion

        #region CrtajRollingTekst
        /// <summary>
        /// Starts a rolling-text element: sets iBrojFrejmova to the longest travel any rolling
        /// object needs, prepares the background, keeps a copy of it in buffPomocni, resets the
        /// current positions and starts timerRollingText.
        /// </summary>
        private void CrtajRollingTekst()
        {
            iBrojFrejmova = 0;
            
            for (int brojac = 0; brojac < elementiliste[iElTrenutni].Textobjects.Count; brojac++)
            {
                if (elementiliste[iElTrenutni].Textobjects[brojac].RollingText)
                {
                    // Types 0 and 1 scroll across and need display width plus text width frames; 2
                    // and 3 scroll down or up and need height plus text height. Other types move
                    // diagonally and are sized by the shorter display side. A 96-wide display and
                    // a 40-wide text give 136.
                    if (elementiliste[iElTrenutni].Textobjects[brojac].RollingType == 0
                        || elementiliste[iElTrenutni].Textobjects[brojac].RollingType == 1)
                    {
                        if (iSirinaDispleja + elementiliste[iElTrenutni].Textobjects[brojac].SirinaTeksta > iBrojFrejmova)
                        {
                            iBrojFrejmova = iSirinaDispleja + elementiliste[iElTrenutni].Textobjects[brojac].SirinaTeksta;
                        }
                    }
                    else if (elementiliste[iElTrenutni].Textobjects[brojac].RollingType == 2
                            || elementiliste[iElTrenutni].Textobjects[brojac].RollingType == 3)
                    {
                        if (iVisinaDispleja + elementiliste[iElTrenutni].Textobjects[brojac].VisinaTeksta > iBrojFrejmova)
                        {
                            iBrojFrejmova = iVisinaDispleja + elementiliste[iElTrenutni].Textobjects[brojac].VisinaTeksta;
                        }
                    }
                    else
                    {
                        if (iSirinaDispleja > iVisinaDispleja)
                        {
                            if (iVisinaDispleja + elementiliste[iElTrenutni].Textobjects[brojac].VisinaTeksta > iBrojFrejmova)
                            {
                                iBrojFrejmova = iVisinaDispleja + elementiliste[iElTrenutni].Textobjects[brojac].VisinaTeksta;
                            }
                        }
                        else
                        {
                            if (iSirinaDispleja + elementiliste[iElTrenutni].Textobjects[brojac].SirinaTeksta > iBrojFrejmova)
                            {
                                iBrojFrejmova = iSirinaDispleja + elementiliste[iElTrenutni].Textobjects[brojac].SirinaTeksta;
                            }
                        }
                    }
                }
            }

            #region Crtamo bitmapu
            // Same background rule as CrtajTekstPanel: the media picture if there is one,
            // otherwise black with the blank header.
            if (elementiliste[iElTrenutni].IndeksMedija >= 0)
            {
                bitmap = ((Bitmap)elementiliste[iElTrenutni].Slika.Clone());

                if (bitmap.PixelFormat != System.Drawing.Imaging.PixelFormat.Format24bppRgb)
                {
                    nbitmap = bitmap.Clone(new Rectangle(0, 0, bitmap.Width, bitmap.Height), System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                    bitmap = (Bitmap)(nbitmap.Clone());
                    nbitmap.Dispose();


                    ms = new MemoryStream();
                    bitmap.Save(ms, ImageFormat.Bmp);
                    buff = ms.ToArray();
                }
                else
                {
                    ms = new MemoryStream();
                    bitmap.Save(ms, ImageFormat.Bmp);
                    buff = ms.ToArray();
                }
            }
            else
            {
                buff = new byte[buff.Length];
                bZaglavlje.CopyTo(buff, 0);
            }
            #endregion


            // Every frame starts from this copy, so the text drawn in the previous frame is wiped.
            buffPomocni = new byte[buff.Length];
            buff.CopyTo(buffPomocni, 0);

            // Current positions start at the fixed ones; CrtajFrejmRollingTeksta overwrites them
            // on every frame from the frame number.
            for (int brojac = 0; brojac < elementiliste[iElTrenutni].Textobjects.Count; brojac++)
            {
                elementiliste[iElTrenutni].Textobjects[brojac].XpozTrenutni = elementiliste[iElTrenutni].Textobjects[brojac].Xpoz;
                elementiliste[iElTrenutni].Textobjects[brojac].YpozTrenutni = elementiliste[iElTrenutni].Textobjects[brojac].Ypoz;
            }

            timerRollingText.Interval = 1;

            timerRollingText.Start();

        }
        #endregion

        #region timerRollingText_Tick
        /// <summary>
        /// Paces rolling text like timerFrame_Tick paces an animation, at the element's Framerate.
        /// </summary>
        private void timerRollingText_Tick(object sender, EventArgs e)
        {
            if (timerRollingText.Enabled)
            {
                ticks1 = Stopwatch.GetTimestamp();

                if (bFrameByFrameMode)
                {
                    labelCurrentFrame.Text = sCurrentFrame + ": " + (iTrenutniFrejm + 1).ToString();
                    labelCurrentLoop.Text = sCurrentLoop + ": " + iLoop.ToString();
                }

                // Iscrtaj frejm rolling teksta na ekranu!
                CrtajFrejmRollingTeksta();

                ticks2 = Stopwatch.GetTimestamp();

                if (!bFrameByFrameMode)
                {
                    interval = ticks2 - ticks1;
                    frekvencija = Stopwatch.Frequency;
                    periodaFrejma = frekvencija / FPS - interval;


                    if (periodaFrejma / frekvencija * 1000 <= 1)
                    {
                        timerRollingText.Interval = 1;
                    }
                    else
                    {
                        timerRollingText.Interval = (int)(periodaFrejma / frekvencija * 1000);
                    }
                }
                else
                {
                    timerRollingText.Interval = int.MaxValue;
                }
            }
        }
        #endregion
        #region CrtajFrejmRollingTeksta
        /// <summary>
        /// Draws one rolling frame: restores the background, sets each object's current position
        /// from the frame number and its RollingType, draws rolling objects there and static ones
        /// at their fixed places, and after the last frame ends the element.
        /// </summary>
        private void CrtajFrejmRollingTeksta()
        {
            Color BojaObjekta = new Color();
            int iBrojac = 0;
            int iBrojacRedovaPregled = 0;

            buffPomocni.CopyTo(buff, 0);

            #region Update pozicija svih tekstualnih objekata

            for (iBrojac = 0; iBrojac < elementiliste[iElTrenutni].Textobjects.Count; iBrojac++)
            {
                // Type 0 enters at the right edge and moves left one pixel a frame: x = width -
                // frame. At frame 136 on a 96-wide display x is -40, so a 40-wide text has just
                // left.
                if (elementiliste[iElTrenutni].Textobjects[iBrojac].RollingType == 0)
                {
                    elementiliste[iElTrenutni].Textobjects[iBrojac].XpozTrenutni = iSirinaDispleja - iTrenutniFrejm;
                }
                else if (elementiliste[iElTrenutni].Textobjects[iBrojac].RollingType == 1)
                {
                    // Type 1 enters from the left: x = frame - the element's SirinaTeksta,
                    // starting wholly off the left edge and moving right.
                    elementiliste[iElTrenutni].Textobjects[iBrojac].XpozTrenutni = iTrenutniFrejm - elementiliste[iElTrenutni].SirinaTeksta;
                }
                else if (elementiliste[iElTrenutni].Textobjects[iBrojac].RollingType == 2)
                {
                    // Type 2 moves down from the top edge, and type 3 below moves up from the
                    // bottom edge.
                    elementiliste[iElTrenutni].Textobjects[iBrojac].YpozTrenutni = iTrenutniFrejm;
                }
                else if (elementiliste[iElTrenutni].Textobjects[iBrojac].RollingType == 3)
                {
                    elementiliste[iElTrenutni].Textobjects[iBrojac].YpozTrenutni = iVisinaDispleja - iTrenutniFrejm;
                }
                else if (elementiliste[iElTrenutni].Textobjects[iBrojac].RollingType == 4)
                {
                    // Diagonal types step the longer axis by the whole ratio of the sides, so both
                    // edges are crossed in about the same number of frames: on 96 x 32 the ratio
                    // is 3, and type 4 moves x left from 96 by 3 and y down by 1 per frame. Types
                    // 5, 6 and 7 use the other three corner directions.
                    int iSrazmeraX = 1;
                    int iSrazmeraY = 1;

                    if (iSirinaDispleja > iVisinaDispleja)
                    {
                        iSrazmeraX = iSirinaDispleja / iVisinaDispleja;
                    }
                    else if (iVisinaDispleja > iSirinaDispleja)
                    {
                        iSrazmeraY = iVisinaDispleja / iSirinaDispleja;
                    }

                    elementiliste[iElTrenutni].Textobjects[iBrojac].XpozTrenutni = iSirinaDispleja - (iTrenutniFrejm * iSrazmeraX);
                    elementiliste[iElTrenutni].Textobjects[iBrojac].YpozTrenutni = iTrenutniFrejm * iSrazmeraY;
                }
                else if (elementiliste[iElTrenutni].Textobjects[iBrojac].RollingType == 5)
                {
                    int iSrazmeraX = 1;
                    int iSrazmeraY = 1;

                    if (iSirinaDispleja > iVisinaDispleja)
                    {
                        iSrazmeraX = iSirinaDispleja / iVisinaDispleja;
                    }
                    else if (iVisinaDispleja > iSirinaDispleja)
                    {
                        iSrazmeraY = iVisinaDispleja / iSirinaDispleja;
                    }

                    elementiliste[iElTrenutni].Textobjects[iBrojac].XpozTrenutni = iTrenutniFrejm * iSrazmeraX;
                    elementiliste[iElTrenutni].Textobjects[iBrojac].YpozTrenutni = iTrenutniFrejm * iSrazmeraY;
                }
                else if (elementiliste[iElTrenutni].Textobjects[iBrojac].RollingType == 6)
                {
                    int iSrazmeraX = 1;
                    int iSrazmeraY = 1;

                    if (iSirinaDispleja > iVisinaDispleja)
                    {
                        iSrazmeraX = iSirinaDispleja / iVisinaDispleja;
                    }
                    else if (iVisinaDispleja > iSirinaDispleja)
                    {
                        iSrazmeraY = iVisinaDispleja / iSirinaDispleja;
                    }

                    elementiliste[iElTrenutni].Textobjects[iBrojac].XpozTrenutni = iSirinaDispleja - (iTrenutniFrejm * iSrazmeraX);
                    elementiliste[iElTrenutni].Textobjects[iBrojac].YpozTrenutni = iVisinaDispleja - (iTrenutniFrejm * iSrazmeraY);
                }
                else if (elementiliste[iElTrenutni].Textobjects[iBrojac].RollingType == 7)
                {
                    int iSrazmeraX = 1;
                    int iSrazmeraY = 1;

                    if (iSirinaDispleja > iVisinaDispleja)
                    {
                        iSrazmeraX = iSirinaDispleja / iVisinaDispleja;
                    }
                    else if (iVisinaDispleja > iSirinaDispleja)
                    {
                        iSrazmeraY = iVisinaDispleja / iSirinaDispleja;
                    }

                    elementiliste[iElTrenutni].Textobjects[iBrojac].XpozTrenutni = iTrenutniFrejm * iSrazmeraX;
                    elementiliste[iElTrenutni].Textobjects[iBrojac].YpozTrenutni = iVisinaDispleja - (iTrenutniFrejm * iSrazmeraY);
                }
            }
            #endregion

            #region Iscrtavanje svih Rolling tekstova i tekstova koji nisu rolling
            for (iBrojac = 0; iBrojac < elementiliste[iElTrenutni].Textobjects.Count; iBrojac++)
            {
                // Za Rolling tekst i blinking
                if (elementiliste[iElTrenutni].Textobjects[iBrojac].RollingText)
                {
                    // Rolling objects marked Blinking are drawn only while bBlinking is true; the
                    // phase changes only between passes, in SledeciElementListe, so a blinking
                    // roll shows on every other pass.
                    if (!elementiliste[iElTrenutni].Textobjects[iBrojac].Blinking)
                    {
                        CrtajFont(
                                    elementiliste[iElTrenutni].Textobjects[iBrojac].Text,
                                    ucitajFontuBajtNiz(fontFiles[elementiliste[iElTrenutni].Textobjects[iBrojac].FontIndex].Path),
                                    fontFiles[elementiliste[iElTrenutni].Textobjects[iBrojac].FontIndex].FontEncoding,
                                    elementiliste[iElTrenutni].Textobjects[iBrojac].XpozTrenutni,
                                    elementiliste[iElTrenutni].Textobjects[iBrojac].YpozTrenutni,
                                    elementiliste[iElTrenutni].Textobjects[iBrojac].Zoom,
                                    elementiliste[iElTrenutni].Textobjects[iBrojac].BojaObjekta
                        );
                    }
                    else
                    {
                        if (bBlinking)
                        {
                            CrtajFont(
                                elementiliste[iElTrenutni].Textobjects[iBrojac].Text,
                                ucitajFontuBajtNiz(fontFiles[elementiliste[iElTrenutni].Textobjects[iBrojac].FontIndex].Path),
                                fontFiles[elementiliste[iElTrenutni].Textobjects[iBrojac].FontIndex].FontEncoding,
                                elementiliste[iElTrenutni].Textobjects[iBrojac].XpozTrenutni,
                                elementiliste[iElTrenutni].Textobjects[iBrojac].YpozTrenutni,
                                elementiliste[iElTrenutni].Textobjects[iBrojac].Zoom,
                                elementiliste[iElTrenutni].Textobjects[iBrojac].BojaObjekta
                            );
                        }
                    }
                }
                // Za Tekstove sa panela ali i za blinking
                else
                {
                        // Static objects marked Blinking are drawn only while bBlinking is true;
                        // other static objects are drawn every frame at Xpoz and Ypoz.
                        if (elementiliste[iElTrenutni].Textobjects[iBrojac].Blinking)
                        {
                            if (bBlinking)
                            {
                            CrtajFont(
                                    elementiliste[iElTrenutni].Textobjects[iBrojac].Text,
                                    ucitajFontuBajtNiz(fontFiles[elementiliste[iElTrenutni].Textobjects[iBrojac].FontIndex].Path),
                                    fontFiles[elementiliste[iElTrenutni].Textobjects[iBrojac].FontIndex].FontEncoding,
                                    elementiliste[iElTrenutni].Textobjects[iBrojac].Xpoz,
                                    elementiliste[iElTrenutni].Textobjects[iBrojac].Ypoz,
                                    elementiliste[iElTrenutni].Textobjects[iBrojac].Zoom,
                                    elementiliste[iElTrenutni].Textobjects[iBrojac].BojaObjekta
                                );
                            }
                        }
                        else
                        {
                            if (elementiliste[iElTrenutni].Textobjects[iBrojac].Tip != "HorizontalLine")
                            {
                            CrtajFont(
                                    elementiliste[iElTrenutni].Textobjects[iBrojac].Text,
                                    ucitajFontuBajtNiz(fontFiles[elementiliste[iElTrenutni].Textobjects[iBrojac].FontIndex].Path),
                                    fontFiles[elementiliste[iElTrenutni].Textobjects[iBrojac].FontIndex].FontEncoding,
                                    elementiliste[iElTrenutni].Textobjects[iBrojac].Xpoz,
                                    elementiliste[iElTrenutni].Textobjects[iBrojac].Ypoz,
                                    elementiliste[iElTrenutni].Textobjects[iBrojac].Zoom,
                                    elementiliste[iElTrenutni].Textobjects[iBrojac].BojaObjekta
                                );
                            }
                            else
                            {
                                CrtajHorizontalnuLiniju(
                                    elementiliste[iElTrenutni].Textobjects[iBrojac].Ypoz,
                                    elementiliste[iElTrenutni].Textobjects[iBrojac].BojaObjekta
                                );
                            }
                    }
                }

            }
            #endregion

            IscrtajFrejmnaEkranuINVOKE();

            #region Kod iscrtavanja frejmova za rolling text
            iTrenutniFrejm++;
            // Frames run from 0 to iBrojFrejmova inclusive, one more than the count, so the last
            // position is wholly off the display.
            if (iTrenutniFrejm == iBrojFrejmova + 1)
            {
                timerRollingText.Stop();
                iTrenutniFrejm = 0;

                if (!bFrameByFrameMode)
                {
                    // With Freeze 0 the dispatcher keeps the interval of 1 it set, so the next
                    // element follows at once.
                    if (elementiliste[iElTrenutni].Freeze > 0)
                    {
                        timerPlay.Interval = elementiliste[iElTrenutni].Freeze * 100;
                    }
                }

                SledeciElementListe();
                timerPlay.Start();
            }
            #endregion
        }

        #endregion

        #region Preview_KeyDown
        /// <summary>
        /// KeyPreview is on, so Esc closes the window whichever control has focus; FormClosing then
        /// stops the timers and loops.
        /// </summary>
        private void Preview_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == System.Windows.Forms.Keys.Escape)
            {                
                this.Close();
            }
        }
        #endregion

        #region PripremiPodatkeoSlici
        /// <summary>
        /// Creates the enlarged preview bitmap for the current layout, records its locked size and
        /// row padding, and fills it with grey 128, so gaps and borders show grey. rgbValues must
        /// have this size before any draw method runs, which is why Preview_Shown and
        /// panelPreview_Resize call this after computing the layout.
        /// </summary>
        public void PripremiPodatkeoSlici()
        {
            
            // A new Graphics is taken each time, so the blits follow the panel's current handle
            // and size.
            grafika = panelPreview.CreateGraphics();
            if (!bSegmentacijaDispleja)
            {
                // An odd display height gets one extra row of dots at the bottom of the bitmap.
                if (iVisinaDispleja % 2 == 0)
                {
                    // 20200111.
                    bmpSlika = new Bitmap(
                            (iSirinaDispleja + iObodHorizontala * 2) * iRazmak,
                            (iVisinaDispleja + iObodVertikala * 2) * iRazmak
                            );
                }
                else
                {
                    // 20200111.
                    bmpSlika = new Bitmap(
                            (iSirinaDispleja + iObodHorizontala * 2) * iRazmak,
                            (iVisinaDispleja + 1 + iObodVertikala * 2) * iRazmak
                            );
                }
            }
            else
            {
                bmpSlika = new Bitmap(
                        iSirinaDispleja * iRazmak + iSirinaRazdvajaca * iBrojSegmenataPoSirini,
                        iVisinaDispleja * iRazmak + iSirinaRazdvajaca * iBrojSegmenataPoVisini
                        );
            }

            rect = new Rectangle(0, 0, bmpSlika.Width, bmpSlika.Height);
            // Bitmap(width, height) creates a 32-bit ARGB bitmap; locking it as 24-bit gives a
            // converted 3-byte-per-pixel view, and unlocking writes the changes back.
            bmpData = bmpSlika.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            ptr = bmpData.Scan0;
            bytes = bmpData.Stride * bmpSlika.Height;
            rgbValues = new byte[bytes];

            // A 481-pixel-wide bitmap has rows of 1443 bytes padded to a stride of 1444, so the
            // padding is 1.
            iRazlikaStrideFrejm = bmpData.Stride - bmpSlika.Width * 3;

            for (int i = 0; i < rgbValues.Length; i++)
            {
                rgbValues[i] = 128;
            }
            System.Runtime.InteropServices.Marshal.Copy(rgbValues, 0, ptr, bytes);
            bmpSlika.UnlockBits(bmpData);            
        }
        #endregion

        #region UcitajFontuBajtNiz
        /// <summary>
        /// Reads a font file whole from the Fonts folder, without the framing removal
        /// ucitajFontuBajtNiz does; a missing file throws instead of returning null.
        /// </summary>
        public byte[] UcitajFontuBajtNiz(string sFontFajl)
        {
            FileStream fs = new FileStream(sAppFolder + sFontFajl, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(fs);
            Int64 bytes = fs.Length;
            Byte[] bajtovi = new Byte[(int)bytes];
            bajtovi = br.ReadBytes((int)bytes);
            br.Close();
            fs.Dispose();

            return bajtovi;
        }
        #endregion

        #region btnPause_Click
        private void btnPause_Click(object sender, EventArgs e)
        {
            Pause();
        }
        #endregion
        /// <summary>
        /// Disables each running playback timer and records it, so Play can resume exactly those;
        /// in frame-by-frame mode it does nothing, since the timers are already parked there.
        /// </summary>
        private void Pause()
        {
            if (!bFrameByFrameMode)
            {
                if (timerPlay.Enabled)
                {
                    timerPlay.Enabled = false;
                    bTimerPlayPauziran = true;
                }
                if (timerWipeFrame.Enabled)
                {
                    timerWipeFrame.Enabled = false;
                    bTimerWipeFramePauziran = true;
                }
                if (timerFrame.Enabled)
                {
                    timerFrame.Enabled = false;
                    bTimerFramePauziran = true;
                }
                if (timerRollingText.Enabled)
                {
                    timerRollingText.Enabled = false;
                    bTimerRollingTextPauziran = true;
                }
                if (timerTextPanel.Enabled)
                {
                    timerTextPanel.Enabled = false;
                    bTimerTextPanelPauziran = true;
                }
                if (timerImage.Enabled)
                {
                    timerImage.Enabled = false;
                    bTimerImagePauziran = true;
                }
            }
        }
        #region btnSkip_Click
        private void btnSkip_Click(object sender, EventArgs e)
        {            
            Skip();
        }
        #endregion
        /// <summary>
        /// Abandons the current element: stops every timer, clears the frame and repeat counts,
        /// moves to the next element with wrap-around and starts the dispatcher on it.
        /// </summary>
        private void Skip()
        {
            iTrenutniFrejm = 0;
            iLoop = 0;
            timerPlay.Stop();
            timerPlay.Enabled = false;
            timerFrame.Stop();
            timerFrame.Enabled = false;
            timerWipeFrame.Stop();
            timerWipeFrame.Enabled = false;
            timerRollingText.Stop();
            timerRollingText.Enabled = false;
            timerTextPanel.Stop();
            timerTextPanel.Enabled = false;
            timerImage.Stop();
            timerImage.Enabled = false;
            iElTrenutni++;
            if (iElTrenutni >= iBrojEL)
            {
                iElTrenutni = 0;
            }

            timerPlay.Interval = 1;
            timerPlay.Enabled = true;
            timerPlay.Start();
        }
        #region btnFrame_Click
        private void btnFrame_Click(object sender, EventArgs e)
        {
            bFrameByFrameMode = !bFrameByFrameMode;
            FrameByFrame();
        }
        #endregion
        /// <summary>
        /// On entering frame-by-frame mode: sets the labels, stops the element timers and marks
        /// timerPlay as paused, so a later Play in normal mode resumes through the dispatcher and
        /// an animation carries on from its current frame. Leaving the mode needs nothing here; the
        /// next Play does the rest.
        /// </summary>
        private void FrameByFrame()
        {
            if (bFrameByFrameMode)
            {
                #region Prethodna labelica
                // The frame label shows the number of the frame last drawn, counting from 1, or 1
                // when fewer than two have been drawn; the loop label shows one less than iLoop, 0
                // at the least.
                if (iTrenutniFrejm - 1 > 0)
                {
                    labelCurrentFrame.Text = sCurrentFrame + ": " + (iTrenutniFrejm).ToString();
                }
                else
                {
                    labelCurrentFrame.Text = sCurrentFrame + ": 1";
                }
                #endregion

                #region Sledeća labelica
                if (iLoop - 1 > 0)
                {
                    labelCurrentLoop.Text = sCurrentLoop + ": " + (iLoop - 1).ToString();
                }
                else
                {
                    labelCurrentLoop.Text = sCurrentLoop + ": 0";
                }
                #endregion

                timerFrame.Stop();
                timerFrame.Enabled = false;
                timerWipeFrame.Stop();
                timerWipeFrame.Enabled = false;
                timerRollingText.Stop();
                timerRollingText.Enabled = false;
                timerTextPanel.Stop();
                timerTextPanel.Enabled = false;
                timerImage.Stop();
                timerImage.Enabled = false;

                // A running dispatcher is left enabled but set to fire at once, so the element it
                // was about to start still starts.
                if (timerPlay.Enabled)
                {
                    timerPlay.Interval = 1;
                }

                bTimerPlayPauziran = true;
            }
        }

        /// <summary>
        /// Play, Pause and Stop clear the other buttons' checked state before acting, keeping one
        /// button shown as active.
        /// </summary>
        private void rbPlay_Click(object sender, EventArgs e)
        {
            rbPause.Checked = false;
            rbStop.Checked = false;
            Play();
        }

        /// <summary>
        /// The Frame button does not check itself, so its checked state is set from the mode here;
        /// the frame and loop labels are visible only in that mode.
        /// </summary>
        private void rbFrame_Click(object sender, EventArgs e)
        {
            bFrameByFrameMode = !bFrameByFrameMode;

            rbFrame.Checked = bFrameByFrameMode;
            labelCurrentFrame.Visible = bFrameByFrameMode;
            labelCurrentLoop.Visible = bFrameByFrameMode;

            rbPlay.Checked = false;
            FrameByFrame();
        }

        private void rbPause_Click(object sender, EventArgs e)
        {
            rbPlay.Checked = false;
            Pause();
        }

        private void rbStop_Click(object sender, EventArgs e)
        {
            rbPlay.Checked = false;
            Stop();
        }

        private void rbSkip_Click(object sender, EventArgs e)
        {
            Skip();
        }

        #region Metode za sekvencer
        /// <summary>
        /// Loads the channel bitmaps of the current configuration folder, keeps each as BMP bytes
        /// with its colour, sizes the channel state arrays from the main form's channel count and
        /// works out how the bitmaps sit against the display. Files beyond the channel count are
        /// not loaded.
        /// </summary>
        private void UcitajKanale()
        {
            DirectoryInfo ParametarsInfo = new DirectoryInfo(Utils.DATA_FOLDER + @"\BW Sequences\Configuration" + this.iSekvencerKonfiguracija.ToString().PadLeft(2, '0') + @"\");
            FileInfo[] ListaParametara = ParametarsInfo.GetFiles("*.bmp");
            // Channel i is the i-th file by name, the order Windows lists them in.
            Array.Sort(ListaParametara, (a, b) => StringComparer.OrdinalIgnoreCase.Compare(a.Name, b.Name));
            bmpKanali = new Bitmap[ListaParametara.Length];
            // The channel count comes from the main form, not from the number of files, so
            // channels without a file keep null data and are skipped when drawing.
            iBrojKanala = mainform.iBrojKanalaSekvencera;

            bTrenutnaVrednostKanala = new byte[iBrojKanala];
            bPredhodnaVrednostKanala = new byte[iBrojKanala];
            bSmerFejdovanjaKanala = new bool[iBrojKanala];

            buffSekvenca = new byte[iBrojKanala][];
            RGBkomponenteKanala = new byte[iBrojKanala][];

            for (int i = 0; i < bmpKanali.Length; i++)
            {
                if (i < iBrojKanala)
                {
                    // Drawn into a 24-bit bitmap, so the BMP data read below has 3 bytes a pixel
                    // whatever depth the file was saved in.
                    using (Image slika = Image.FromFile(ListaParametara[i].FullName))
                    {
                        bmpKanali[i] = new Bitmap(slika.Width, slika.Height, PixelFormat.Format24bppRgb);
                        using (Graphics g = Graphics.FromImage(bmpKanali[i]))
                        {
                            g.DrawImage(slika, 0, 0, slika.Width, slika.Height);
                        }
                    }

                    System.IO.MemoryStream ms = new MemoryStream();
                    bmpKanali[i].Save(ms, ImageFormat.Bmp);
                    buffSekvenca[i] = ms.ToArray();
                    RGBkomponenteKanala[i] = new byte[3];

                    // A channel's colour is the first non-black pixel found scanning its BMP data
                    // from the start, so each channel bitmap is expected to use a single colour.
                    // Each row of the data is padded to a multiple of 4 bytes, which the scan steps over.
                    int iRedKanala = (bmpKanali[i].Width * 3 + 3) / 4 * 4;
                    // A 30-pixel row is 90 bytes padded to 92. The data's first row is the
                    // bitmap's bottom row, so the colour found is the first lit pixel counting
                    // from the bottom-left.
                    for (int k = 0; k < bmpKanali[i].Width * bmpKanali[i].Height; k++)
                    {
                        int j = 54 + k / bmpKanali[i].Width * iRedKanala + k % bmpKanali[i].Width * 3;
                        if (buffSekvenca[i][j + 2] > 0 || buffSekvenca[i][j  + 1] > 0 || buffSekvenca[i][j + 0] > 0)
                        {
                            RGBkomponenteKanala[i][0] = buffSekvenca[i][j + 2];
                            RGBkomponenteKanala[i][1] = buffSekvenca[i][j + 1];
                            RGBkomponenteKanala[i][2] = buffSekvenca[i][j + 0];
                            break;
                        }
                    }
                }
                else
                {
                    break;
                }
            }

            // Only the first bitmap's size counts. Wider than the display: half the excess becomes
            // a border of display pixels on each side, so 100 against 96 gives 2. Narrower: half
            // the shortfall centres it, so 90 gives 3. Heights work the same way.
            if (bmpKanali.Length > 0)
            {
                if (bmpKanali[0].Width > iSirinaDispleja)
                {
                    iObodHorizontala = (bmpKanali[0].Width - iSirinaDispleja) / 2;

                }
                else
                {
                    iPomerajSekvenceraHorizontala = (iSirinaDispleja - bmpKanali[0].Width) / 2;
                }

                if (bmpKanali[0].Height > iVisinaDispleja)
                {
                    iObodVertikala = (bmpKanali[0].Height - iVisinaDispleja) / 2;
                }
                else
                {
                    iPomerajSekvenceraVertikala = (iVisinaDispleja - bmpKanali[0].Height) / 2;
                }
            }
        }
        #endregion

        #region Preview_Shown
        /// <summary>
        /// First layout once the window is visible. Channels load first because their size sets the
        /// borders the pitch is fitted to; the dot layout follows the same rules as
        /// panelPreview_Resize; then come the preview bitmap, the extraction buffers and, in
        /// sequencer mode, the drawing thread.
        /// </summary>
        private void Preview_Shown(object sender, EventArgs e)
        {


            
            // Deo koji se odnosi na displej bez segmenata
            #region Podesavanje za displej bez segmenata
            if (!bSegmentacijaDispleja)
            {
                #region Vucenje informacija o sekvencera
                if (this.bSekvencerMod)
                {
                    this.UcitajKanale();
                }
                #endregion

                int x1 = panelPreview.Width / (iSirinaDispleja + iObodHorizontala * 2);
                int y1 = panelPreview.Height / (iVisinaDispleja + iObodVertikala * 2);

                iRazmak = Math.Min(x1, y1);

                double d2;
                double d3;

                d2 = (double)iRazmak * 4d / 5d;
                iSirK = (int)Math.Floor(d2);
                d3 = (double)iSirK / 4d;
                iSirR = (int)Math.Ceiling(d3);

                if (iSirK == 0)
                {
                    iSirK = 1;
                }

                iRazmak = iSirK + iSirR;
                
                
                iPocetnaX = (panelPreview.Width - (iSirinaDispleja + iObodHorizontala * 2) * iRazmak) / 2;
                iPocetnaY = (panelPreview.Height - (iVisinaDispleja + iObodVertikala * 2) * iRazmak) / 2;
            }
            #endregion

            // Deo koji se odnosi na displej sa segmentima
            #region Podesavanje za displej sa segmentima
            else
            {
                if (iSirinaSegmenta > 0)
                {
                    iBrojSegmenataPoSirini = (iSirinaDispleja - 1) / iSirinaSegmenta + 1 - 1;
                }
                else
                {
                    iBrojSegmenataPoSirini = 0;
                }

                if (iVisinaSegmenta > 0)
                {
                    iBrojSegmenataPoVisini = (iVisinaDispleja - 1) / iVisinaSegmenta + 1 - 1;
                }
                else
                {
                    iBrojSegmenataPoVisini = 0;
                }

                int x1 = panelPreview.Width / (iSirinaDispleja + (int)(dOdnosRazmakRazdvajac * iBrojSegmenataPoSirini));
                int y1 = panelPreview.Height / (iVisinaDispleja + (int)(dOdnosRazmakRazdvajac * iBrojSegmenataPoVisini));

                iRazmak = Math.Min(x1, y1);

                double d2;
                double d3;

                d2 = (double)iRazmak * 4d / 5d;
                iSirK = (int)Math.Floor(d2);
                d3 = (double)iSirK / 4d;
                iSirR = (int)Math.Ceiling(d3);

                if (iSirK == 0)
                {
                    iSirK = 1;
                }

                iRazmak = iSirK + iSirR;


                iSirinaRazdvajaca = (int)(dOdnosRazmakRazdvajac * iRazmak);

                iPocetnaX = (panelPreview.Width - (iSirinaDispleja * iRazmak + iBrojSegmenataPoSirini * iSirinaRazdvajaca)) / 2;
                iPocetnaY = (panelPreview.Height - (iVisinaDispleja * iRazmak + iBrojSegmenataPoVisini * iSirinaRazdvajaca)) / 2;
            }
            #endregion

            PripremiPodatkeoSlici();
            // Runs after PripremiPodatkeoSlici and after UcitajKanale, since it reads the channel
            // bitmaps' size.
            this.PripremiIzdvajanjeFrejmova();

            if (bSekvencerMod)
            {
                this.UkljuciMainLoop();
            }
        }
        #endregion
        #region UkljuciMainLoop
        /// <summary>
        /// Starts MainLoop on a new thread unless one is already meant to run. The flag is cleared
        /// before the start so the loop's condition holds from its first test, and the method waits
        /// until the thread is alive.
        /// </summary>
        public void UkljuciMainLoop()
        {
            if (bMainLoopSuspended)
            {
                bMainLoopSuspended = false;

                tsMainLoop = new ThreadStart(MainLoop);
                tredMainLoop = new Thread(new ThreadStart(MainLoop));
                tredMainLoop.Start();

                while (!tredMainLoop.IsAlive)
                {
                }
            }            
        }
        #endregion
        #region UgasiMainLoop
        /// <summary>
        /// Stops the sequencer thread: sets bMainLoopSuspended so the loop and any redraw still
        /// queued for the UI thread stop, aborts the thread and waits for it, and tries again while
        /// it is still alive.
        /// </summary>
        public void UgasiMainLoop()
        {
            if (tredMainLoop != null)
            {
                if (tredMainLoop.IsAlive)
                {
                    bMainLoopSuspended = true;
                    tredMainLoop.Abort();
                    tredMainLoop.Join();
                }

                if (tredMainLoop.IsAlive)
                {
                    UgasiMainLoop();
                }
            }
        }
        #endregion
        #region MainLoop
        /// <summary>
        /// Sequencer thread body: every intervalSekvencer ticks it redraws and runs one interpreter
        /// step, both on the UI thread, and otherwise sleeps 1 ms. At 60 steps a second and a 10
        /// MHz Stopwatch the interval is about 166,667 ticks. lStar starts at 0, so the first step
        /// runs at once.
        /// </summary>
        public void MainLoop()
        {
            long lStar = 0;
            long lTren = 0;

            intervalSekvencer = (double)Stopwatch.Frequency / FPSSekvencer;

            while(!bMainLoopSuspended)
            {
                lTren = Stopwatch.GetTimestamp();

                if (lTren >= lStar + intervalSekvencer)
                {
                    // The period is measured from the start of a step, so drawing time is part of
                    // it rather than added to it.
                    lStar = Stopwatch.GetTimestamp();

                    // icrtavamo stvari iz bafera
                    IscrtajFrejmnaEkranuINVOKE();

                    // proverimo  podprograme
                    IzvrsavanjePodprogramaINVOKE();
                }

                // Sleeping 1 ms between checks keeps the thread from spinning on the timestamp
                // test.
                System.Threading.Thread.Sleep(1);
            }
        }
        #endregion

        #region IzvrsavanjePodprogramaINVOKE
        /// <summary>
        /// Interpreter steps run on the UI thread because they start and stop WinForms timers and
        /// change values the drawing reads.
        /// </summary>
        private void IzvrsavanjePodprogramaINVOKE()
        {
            if (panelPreview.InvokeRequired)
                panelPreview.Invoke((MethodInvoker)(() => IzvrsavanjePodprogramaINVOKE()));
            else
                IzvrsavanjePodprograma();


        }
        #endregion
        #region IzvrsavanjePodprograma
        /// <summary>
        /// One interpreter step: runs lines of the current subprogram from iTrenutnaKomanda until
        /// an end-of-sequence line or the last line, then leaves iTrenutnaKomanda on the line after
        /// where it stopped. An end-of-sequence line thus ends one step's work, and the next step
        /// continues after it.
        /// </summary>
        private void IzvrsavanjePodprograma()
        {
            if (bShowSequencesInSequencerMode)
            {
            if (sp != null)
            {
                // Jumps set iPomTrenutnaKomanda to the target minus 1 so the loop increment lands
                // on the target; iTrenutnaKomanda is copied from it at the top of each pass.
                for (int  iPomTrenutnaKomanda = iTrenutnaKomanda; 
                        iPomTrenutnaKomanda < mainform.listaPodprogrami[iTrenutniPodprogram].Komande.Count; 
                        iPomTrenutnaKomanda++)
                {
                    iTrenutnaKomanda = iPomTrenutnaKomanda;

                    // Lines come from sp while the loop bound comes from the main form's entry for
                    // iTrenutniPodprogram; GoBack sets both from the same index.
                    string sProcitanaLinija = sp.Komande[iPomTrenutnaKomanda];
                    string sKomanda = "";
                    string sParametri = "";
                    

                    // odvajanje komande od parametara
                    if (sProcitanaLinija.Contains(","))
                    {
                        sKomanda = sProcitanaLinija.Substring(0, sProcitanaLinija.IndexOf(","));
                        sParametri = sProcitanaLinija.Substring(sProcitanaLinija.IndexOf(",") + 1);
                    }
                    else
                    {
                        sKomanda = sProcitanaLinija;
                    }
                    sKomanda = sKomanda.TrimStart(' ');
                    sKomanda = sKomanda.TrimEnd(' ');

                    // ulazni parametri
                    List<string> sParametriKomande = new List<string>();

                    int iBrojac = 0;

                    while (sParametri.Contains(","))
                    {
                        string sPom = sParametri.Substring(0, sParametri.IndexOf(","));

                        sPom = sPom.TrimStart(' ');
                        sPom = sPom.TrimEnd(' ');

                        sParametriKomande.Add(sPom);

                        sParametri = sParametri.Substring(sParametri.IndexOf(",") + 1);

                        iBrojac++;
                    }

                    if (sParametri.Length > 0)
                    {

                        sParametri = sParametri.TrimStart(' ');
                        sParametri = sParametri.TrimEnd(' ');

                        sParametriKomande.Add(sParametri);
                    }


                    // obrada komande
                    
                    // SetChannel
                    if (sKomanda.ToUpper() == this.sCommandSetChannel.ToUpper())
                    {
                        // Every handler is tried in turn rather than in an else chain, so a line
                        // runs each handler whose configured name it matches.
                        KomandaKanal(sParametriKomande);
                    }

                    // EndOfSequence
                    if (sKomanda.ToUpper() == this.sCommandEndOfSequence.ToUpper())
                    {
                        // The loop stops here, and the increment after it moves past this line, so
                        // the next step starts on the following line.
                        break;
                    }

                    // GoBack
                    if (sKomanda.ToUpper() == this.sCommandGoBack.ToUpper())
                    {                        
                        iTrenutnaKomanda = this.iPocetnaKomanda + 1;
                        iPomTrenutnaKomanda = iTrenutnaKomanda - 1;

                        if (iPocetnaKomanda == -1)
                        {
                            iTrenutnaSekvenca++;
                            iTrenutnaSekvenca = iTrenutnaSekvenca % this.listaSekvencerParametara.Count;

                            iTrenutniPodprogram = this.listaSekvencerParametara[iTrenutnaSekvenca].Podprogram;
                            sp = mainform.listaPodprogrami[iTrenutniPodprogram];

                            for (int iPom = 0; iPom < this.listaSekvencerParametara[iTrenutnaSekvenca].Parametri.Length; iPom++)
                            {
                                // Negative parameters leave their register as it was, so a
                                // sequence can keep values from the one before.
                                if (this.listaSekvencerParametara[iTrenutnaSekvenca].Parametri[iPom] >= 0)
                                {
                                    this.bPS[iPom] = (byte)this.listaSekvencerParametara[iTrenutnaSekvenca].Parametri[iPom];
                                }
                            }
                        }
                    }

                    // FadeAllIn
                    if (sKomanda.ToUpper() == this.sCommandFadeInAll.ToUpper())
                    {
                        KomandaFadeInAll(sParametriKomande);
                    }

                    // Goto
                    if (sKomanda.ToUpper() == this.sCommandGoto.ToUpper())
                    {
                        // Jump handlers return the target line; subtracting 1 lets the loop
                        // increment reach it.
                        iPomTrenutnaKomanda = KomandaGoto(sParametriKomande) - 1;
                    }

                    // IfTimer1Sec
                    if (sKomanda.ToUpper() == this.sCommandIfTimer1Sec.ToUpper())
                    {
                        iPomTrenutnaKomanda = KomandaIfTimer1Sec(sParametriKomande) - 1;
                    }

                    // Call
                    if (sKomanda.ToUpper() == this.sCommandCall.ToUpper())
                    {
                        iPomTrenutnaKomanda = KomandaCall(sParametriKomande) - 1;
                    }

                    // Roll
                    if (sKomanda.ToUpper() == this.sCommandRollChannels.ToUpper())
                    {
                        KomandaRoll(sParametriKomande);
                    }

                    // MoveChannels
                    if (sKomanda.ToUpper() == this.sCommandMoveChannels.ToUpper())
                    {
                        KomandaMoveChannels(sParametriKomande);
                    }

                    // SetScene
                    if (sKomanda.ToUpper() == this.sCommandSetScene.ToUpper())
                    {
                        KomandaSetScene(sParametriKomande);
                    }

                    // FadeAllInRange
                    if (sKomanda.ToUpper() == this.sCommandFadeInRange.ToUpper())
                    {
                        KomandaFadeInRange(sParametriKomande);
                    }

                    // FadeScene
                    if (sKomanda.ToUpper() == this.sCommandFadeScene.ToUpper())
                    {
                        KomandaFadeScene(sParametriKomande);
                    }

                    // KomandaShift3
                    if (sKomanda.ToUpper() == this.sCommandShift3Channels.ToUpper())
                    {
                        KomandaShift3Channels(sParametriKomande);
                    }

                    // KomandaFadeInScene
                    if (sKomanda.ToUpper() == this.sCommandFadeInScene.ToUpper())
                    {
                        KomandaFadeInScene(sParametriKomande);
                    }

                    // KomandaFadeOutScene
                    if (sKomanda.ToUpper() == this.sCommandFadeOutScene.ToUpper())
                    {
                        KomandaFadeOutScene(sParametriKomande);
                    }

                    // SetSequencerPeriod
                    if (sKomanda.ToUpper() == this.sCommandSetSequencerPeriod.ToUpper())
                    {
                        KomandaSetSeqPer(sParametriKomande);
                    }

                    // SetTimer
                    if (sKomanda.ToUpper() == this.sCommandSetTimer.ToUpper())
                    {
                        KomandaSetTimer(sParametriKomande);
                    }

                    // SetTimer100ms
                    if (sKomanda.ToUpper() == this.sCommandSetTimer100ms.ToUpper())
                    {
                        KomandaSetTimer100ms(sParametriKomande);
                    }

                    // IfTimer100ms
                    if (sKomanda.ToUpper() == this.sCommandIfTimer100ms.ToUpper())
                    {
                        iPomTrenutnaKomanda = KomandaIfTimer100ms(sParametriKomande) - 1;
                    }

                    // KomandaCheckChannelValueAndJumpIfNotInRange
                    if (sKomanda.ToUpper() == this.sCommandCheckChannelValueAndJumpIfNotInRange.ToUpper())
                    {
                        iPomTrenutnaKomanda = KomandaCheckChannelValueAndJumpIfNotInRange(sParametriKomande) - 1;
                    }

                    // KomandaDecVariableAndJumpIfNotZero
                    if (sKomanda.ToUpper() == this.sCommandDecVariableAndJumpIfNotZero.ToUpper())
                    {
                        iPomTrenutnaKomanda = KomandaDecVariableAndJumpIfNotZero(sParametriKomande) - 1;
                    }

                    // SetFadeIn
                    if (sKomanda.ToUpper() == this.sCommandSetFadeIn.ToUpper())
                    {
                        this.KomandaSetFadeIn(sParametriKomande);
                    }

                    // SetFadeOut
                    if (sKomanda.ToUpper() == this.sCommandSetFadeOut.ToUpper())
                    {
                        KomandaSetFadeOut(sParametriKomande);
                    }



                    // labele
                    for (int iPom = 0; iPom < sp.Labele.Count; iPom++)
                    {
                        // A line made of just a label name jumps to the line whose text after its
                        // first two characters, trimmed, is that name. Only the line is
                        // upper-cased before this first comparison, so it matches labels stored in
                        // upper case.
                        if (sKomanda.ToUpper() == sp.Labele[iPom])
                        {
                            for (int i = 0; i < sp.Komande.Count; i++)
                            {
                                string sIstaLabela = sp.Komande[i].Substring(2);
                                sIstaLabela = sIstaLabela.TrimStart(' ');
                                sIstaLabela = sIstaLabela.TrimEnd(' ');
                                if (sIstaLabela.ToUpper() == sp.Labele[iPom].ToUpper())
                                {
                                    iTrenutnaKomanda = i;
                                    iPomTrenutnaKomanda = i - 1;
                                    break;
                                }
                            }
                            break;
                        }                        
                    }


                }

                // Leaves the counter on the line after the one the loop stopped on.
                iTrenutnaKomanda++;
            }
            }
        }
        #endregion

        /// <summary>
        /// Sets fade direction up for a channel range read from the registers named by parameters 1
        /// and 2, each taken modulo the channel count; parameter 0 is not read. For 2 and 5 the
        /// range is 2 to 4, end excluded; for 5 and 2 it is 2 to 5, both ends included.
        /// </summary>
        private void KomandaSetFadeIn(List<string> sParametri)
        {
            byte[] bPom = new byte[2];

            bPom[0] = (byte)((int)(this.bPS[int.Parse(sParametri[1])]) % this.iBrojKanala);
            bPom[1] = (byte)((int)(this.bPS[int.Parse(sParametri[2])]) % this.iBrojKanala);

            if (bPom[0] < bPom[1])
            {
                for (int iPom = bPom[0]; iPom < bPom[1]; iPom++)
                {
                    this.bSmerFejdovanjaKanala[iPom] = true;
                }
            }
            else
            {
                for (int iPom = bPom[1]; iPom <= bPom[0]; iPom++)
                {
                    this.bSmerFejdovanjaKanala[iPom] = true;
                }
            }
        }

        /// <summary>
        /// Same as KomandaSetFadeIn, setting the direction down.
        /// </summary>
        private void KomandaSetFadeOut(List<string> sParametri)
        {
            byte[] bPom = new byte[2];

            bPom[0] = (byte)((int)(this.bPS[int.Parse(sParametri[1])]) % this.iBrojKanala);
            bPom[1] = (byte)((int)(this.bPS[int.Parse(sParametri[2])]) % this.iBrojKanala);

            if (bPom[0] < bPom[1])
            {
                for (int iPom = bPom[0]; iPom < bPom[1]; iPom++)
                {
                    this.bSmerFejdovanjaKanala[iPom] = false;
                }
            }
            else
            {
                for (int iPom = bPom[1]; iPom <= bPom[0]; iPom++)
                {
                    this.bSmerFejdovanjaKanala[iPom] = false;
                }
            }
        }

        /// <summary>
        /// Jumps to the label in parameter 3 when the channel in register p0 is not strictly
        /// between the values in registers p1 and p2; otherwise the next line runs. With bounds 50
        /// and 150 a value of 100 falls through, while 50 or 150 jumps.
        /// </summary>
        private int KomandaCheckChannelValueAndJumpIfNotInRange(List<string> sParametri)
        {
            byte[] bPom = new byte[3];
            bPom[0] = this.bPS[int.Parse(sParametri[0])];
            bPom[1] = this.bPS[int.Parse(sParametri[1])];
            bPom[2] = this.bPS[int.Parse(sParametri[2])];

            if (bTrenutnaVrednostKanala[bPom[0]] <= bPom[1]
                || bTrenutnaVrednostKanala[bPom[0]] >= bPom[2])
            {
                if (sParametri.Count >= 4)
                {
                    // Overwritten when a label line carries the label; otherwise the next line runs.
                    iTrenutnaKomanda++;
                    // Same label search as KomandaGoto: the parameter is matched against
                    // sp.Labele, then the line starting "L:" that carries it becomes the target.
                    for (int i = 0; i < sp.Labele.Count; i++)
                    {
                        if (sParametri[3].ToUpper() == sp.Labele[i].ToUpper())
                        {
                            for (int j = 0; j < sp.Komande.Count; j++)
                            {
                                if (sp.Komande[j].Substring(0, 2) == "L:")
                                {
                                    string sLabela = sp.Komande[j].Substring(2);
                                    sLabela = sLabela.TrimStart(' ');
                                    sLabela = sLabela.TrimEnd(' ');
                                    if (sLabela.ToUpper() == sp.Labele[i].ToUpper())
                                    {

                                        iTrenutnaKomanda = j;

                                        break;
                                    }
                                }
                            }
                            break;
                        }
                    }
                }
                else
                {
                        iTrenutnaKomanda++;
                }
            }
            else
            {
                iTrenutnaKomanda++;
            }

            return iTrenutnaKomanda++;
        }

        /// <summary>
        /// Counts a register down and jumps to the label in parameter 1 while it stays above 0. A
        /// counter of 3 sends execution back twice and falls through on the third pass, so a loop
        /// body before it runs three times. A register at 0 wraps to 255.
        /// </summary>
        private int KomandaDecVariableAndJumpIfNotZero(List<string> sParametri)
        {
            bPS[int.Parse(sParametri[0])]--;

            if (bPS[int.Parse(sParametri[0])] > 0)
            {
                if (sParametri.Count >= 2)
                {
                    // Overwritten when a label line carries the label; otherwise the next line runs.
                    iTrenutnaKomanda++;
                    for (int i = 0; i < sp.Labele.Count; i++)
                    {
                        if (sParametri[1].ToUpper() == sp.Labele[i].ToUpper())
                        {
                            for (int j = 0; j < sp.Komande.Count; j++)
                            {
                                if (sp.Komande[j].Substring(0, 2) == "L:")
                                {
                                    string sLabela = sp.Komande[j].Substring(2);
                                    sLabela = sLabela.TrimStart(' ');
                                    sLabela = sLabela.TrimEnd(' ');
                                    if (sLabela.ToUpper() == sp.Labele[i].ToUpper())
                                    {

                                        iTrenutnaKomanda = j;

                                        break;
                                    }
                                }
                            }
                            break;
                        }
                    }
                }
                else
                {
                    iTrenutnaKomanda++;
                }
            }
            else
            {
                iTrenutnaKomanda++;
            }

            return iTrenutnaKomanda++;
        }

        /// <summary>
        /// Raises channels of a scene within a range by a step: register p0 names the scene, p1 and
        /// p2 the range, modulo the channel count with both ends included, and p3 the step. A
        /// channel that would pass 255 is set to 255 whether or not it is in the scene; with step
        /// 10, 250 becomes 255.
        /// </summary>
        private void KomandaFadeInScene(List<string> sParametri)
        {
            int iBrojScene = (int)bPS[int.Parse(sParametri[0])];
            byte[] bPom = new byte[3];
            bPom[1] = (byte)((int)(bPS[int.Parse(sParametri[1])]) % iBrojKanala);
            bPom[2] = (byte)((int)(bPS[int.Parse(sParametri[2])]) % iBrojKanala);
            bPom[0] = bPS[int.Parse(sParametri[3])];

            for (int iPom = bPom[1]; iPom <= bPom[2]; iPom++)
            {
                if (bTrenutnaVrednostKanala[iPom] <= 255 - bPom[0])
                {
                    if (listaScene[iBrojScene][iPom] > 0)
                    {
                        bTrenutnaVrednostKanala[iPom] = (byte)((int)bTrenutnaVrednostKanala[iPom] + bPom[0]);
                    }
                }
                else
                {
                    bTrenutnaVrednostKanala[iPom] = (byte)255;
                }
            }
        }

        /// <summary>
        /// Mirror of KomandaFadeInScene: scene channels drop by the step, and any channel in the
        /// range below the step is set to 0.
        /// </summary>
        private void KomandaFadeOutScene(List<string> sParametri)
        {
            int iBrojScene = (int)bPS[int.Parse(sParametri[0])];
            byte[] bPom = new byte[3];
            bPom[1] = (byte)((int)(bPS[int.Parse(sParametri[1])]) % iBrojKanala);
            bPom[2] = (byte)((int)(bPS[int.Parse(sParametri[2])]) % iBrojKanala);
            bPom[0] = bPS[int.Parse(sParametri[3])];

            for (int iPom = bPom[1]; iPom <= bPom[2]; iPom++)
            {
                if (bTrenutnaVrednostKanala[iPom] >= bPom[0])
                {
                    if (listaScene[iBrojScene][iPom] > 0)
                    {
                        bTrenutnaVrednostKanala[iPom] = (byte)((int)bTrenutnaVrednostKanala[iPom] - bPom[0]);
                    }
                }
                else
                {
                    bTrenutnaVrednostKanala[iPom] = (byte)0;
                }
            }
        }
        

        /// <summary>
        /// Moves a three-value window one channel along a range on each call: at step s channel
        /// start + s gets the third value, the one behind it the second and the one behind that the
        /// first, and channels already passed keep the first value. With range 0 to 3 the window
        /// runs for steps 0 to 5, and step 6 resets the counter without writing. All fade
        /// directions end up down.
        /// </summary>
        private void KomandaShift3Channels(List<string> sParametri)
        {
            byte bPocetniPodsistem = (byte)((int)(this.bPS[int.Parse(sParametri[0])]) % this.iBrojKanala);
            byte bKrajnjiPodsistem = (byte)((int)(this.bPS[int.Parse(sParametri[1])]) % this.iBrojKanala);
            byte bVrednost1 = (byte)((int)(this.bPS[int.Parse(sParametri[2])]));
            byte bVrednost2 = (byte)((int)(this.bPS[int.Parse(sParametri[3])]));
            byte bVrednost3 = (byte)((int)(this.bPS[int.Parse(sParametri[4])]));

            if ((int)bShiftChannelsVrednost + bPocetniPodsistem <= (int)bKrajnjiPodsistem + 2)
            {
                // The trailing channels are written only once the window has moved far enough for
                // them to exist, and the leading ones only while they are inside the range.
                if (bShiftChannelsVrednost > 1)
                {
                    bTrenutnaVrednostKanala[(int)bShiftChannelsVrednost + (int)bPocetniPodsistem - 2] = bVrednost1;
                }
                if (bShiftChannelsVrednost > 0 && (int)bShiftChannelsVrednost + (int)bPocetniPodsistem <= (int)bKrajnjiPodsistem + 1)
                {
                    bTrenutnaVrednostKanala[(int)bShiftChannelsVrednost + (int)bPocetniPodsistem - 1] = bVrednost2;
                }
                if ((int)bShiftChannelsVrednost + (int)bPocetniPodsistem <= (int)bKrajnjiPodsistem)
                {
                    bTrenutnaVrednostKanala[(int)bShiftChannelsVrednost + (int)bPocetniPodsistem] = bVrednost3;
                }

                bShiftChannelsVrednost++;
            }
            else
            {
                bShiftChannelsVrednost = 0;
            }

            for (int iPom = 0; iPom < this.iBrojKanala; iPom++)
            {
                this.bSmerFejdovanjaKanala[iPom] = false;
            }
        }

        /// <summary>
        /// Fades a range back and forth: a rising channel turns when another step would pass 255, a
        /// falling one turns when below the step, and a turning call leaves the value alone.
        /// Channels in the scene move by the step, the others are set to 0. With step 50 a rising
        /// 220 turns to falling.
        /// </summary>
        private void KomandaFadeScene(List<string> sParametri)
        {
            int iBrojScene = (int)bPS[int.Parse(sParametri[0])];
            byte bPocetniPodsistem = (byte)((int)(bPS[int.Parse(sParametri[1])]) % iBrojKanala);
            byte bKrajnjiPodsistem = (byte)((int)(bPS[int.Parse(sParametri[2])]) % iBrojKanala);
            byte bVrednost = bPS[int.Parse(sParametri[3])];

            for (int iPom = bPocetniPodsistem; iPom <= bKrajnjiPodsistem; iPom++)
            {
                if (bSmerFejdovanjaKanala[iPom])
                {
                    if (bTrenutnaVrednostKanala[iPom] > 255 - bVrednost)
                    {
                        bSmerFejdovanjaKanala[iPom] = false;
                    }
                    else
                    {
                        if (listaScene[iBrojScene][iPom] > 0)
                        {
                            bTrenutnaVrednostKanala[iPom] += bVrednost;
                        }
                        else
                        {
                            bTrenutnaVrednostKanala[iPom] = 0;
                        }

                    }
                }
                else
                {
                    if (bTrenutnaVrednostKanala[iPom] < bVrednost)
                    {
                        bSmerFejdovanjaKanala[iPom] = true;
                    }
                    else
                    {
                        if (listaScene[iBrojScene][iPom] > 0)
                        {
                            bTrenutnaVrednostKanala[iPom] -= bVrednost;
                        }
                        else
                        {
                            bTrenutnaVrednostKanala[iPom] = 0;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Like KomandaFadeScene over a range of channels, without a scene, so every channel in the
        /// range moves.
        /// </summary>
        private void KomandaFadeInRange(List<string> sParametri)
        {
            byte bPocetniPodsistem = (byte)((int)(bPS[int.Parse(sParametri[0])]) % iBrojKanala);
            byte bKrajnjiPodsistem = (byte)((int)(bPS[int.Parse(sParametri[1])]) % iBrojKanala);
            byte bVrednost = bPS[int.Parse(sParametri[2])];

            for (int i = bPocetniPodsistem; i <= bKrajnjiPodsistem; i++)
            {
                if (bSmerFejdovanjaKanala[i])
                {
                    if (bTrenutnaVrednostKanala[i] > 255 - bVrednost)
                    {
                        bSmerFejdovanjaKanala[i] = false;
                    }
                    else
                    {
                        bTrenutnaVrednostKanala[i] += bVrednost;

                    }
                }
                else
                {
                    if (bTrenutnaVrednostKanala[i] < bVrednost)
                    {
                        bSmerFejdovanjaKanala[i] = true;
                    }
                    else
                    {
                        bTrenutnaVrednostKanala[i] -= bVrednost;

                    }
                }
            }
        }

        /// <summary>
        /// Copies a scene's levels into channels p1 to p2, whose register values are used directly
        /// as channel numbers, and sets all fade directions down. The scene number is taken modulo
        /// the scene count.
        /// </summary>
        private void KomandaSetScene(List<string> sParametri)
        {
            int iBrojScene = (byte)((int)bPS[int.Parse(sParametri[0])] % listaScene.Count);
            byte bousPocetni = bPS[int.Parse(sParametri[1])];
            byte bousKrajnji = bPS[int.Parse(sParametri[2])];

            for (int iPom = bousPocetni; iPom <= bousKrajnji; iPom++)
            {
                bTrenutnaVrednostKanala[iPom] = listaScene[iBrojScene][iPom];
            }

            for (int iPom = 0; iPom < this.iBrojKanala; iPom++)
            {
                this.bSmerFejdovanjaKanala[iPom] = false;
            }
        }

        /// <summary>
        /// Shifts channels between register p0 (start) and p1 (destination) by p2 places and fills
        /// the freed places with the register values of the next p2 parameters. Moving up with
        /// start 0, destination 5, count 2 and values a, b: channels 5 to 2 take the values two
        /// below, channel 1 gets a and channel 0 gets b. Moving down with destination 0 and start
        /// 5: channels 0 to 3 take the values two above, channel 4 gets a and 5 gets b.
        /// </summary>
        private void KomandaMoveChannels(List<string> sParametri)
        {
            byte bOPocetni = bPS[int.Parse(sParametri[0])];
            byte bONovi = bPS[int.Parse(sParametri[1])];
            byte bPreostaleVrednosti = bPS[int.Parse(sParametri[2])];
            byte[] bousPom = new byte[256];
            // The extra values are stored from index 3 on, matching their positions in the
            // parameter list.
            for (int iPom = 0; iPom < bPreostaleVrednosti; iPom++)
            {
                bousPom[iPom + 3] = bPS[int.Parse(sParametri[iPom + 3])];
            }

            if (bOPocetni < bONovi)
            {
                // Walking down from the destination reads each source before it is overwritten,
                // since sources lie below.
                for (int i = bONovi; i >= bOPocetni; i--)
                {
                    if (i == 255)
                    {
                        break;
                    }

                    if (i >= bOPocetni + bPreostaleVrednosti)
                    {
                        bTrenutnaVrednostKanala[i] = bTrenutnaVrednostKanala[i - bPreostaleVrednosti];
                    }
                    else
                    {
                        bTrenutnaVrednostKanala[i] = bousPom[3 + bOPocetni + bPreostaleVrednosti - i - 1];
                    }
                }
            }
            else
            {
                // Walking up reads each source, which lies above, before it is overwritten.
                for (int i = bONovi; i <= bOPocetni; i++)
                {
                    if (i + bPreostaleVrednosti <= bOPocetni)
                    {
                        bTrenutnaVrednostKanala[i] = bTrenutnaVrednostKanala[i + bPreostaleVrednosti];
                    }
                    else
                    {
                        bTrenutnaVrednostKanala[i] = bousPom[3 + i - (bOPocetni - bPreostaleVrednosti + 1)];
                    }
                }
            }
        }

        /// <summary>
        /// Rotates channels in a range by register p2 steps, values pushed off one end coming back
        /// at the other. Upward, range 0 to 4, step 1: channel 4 is saved, channels 4 to 1 take the
        /// one below and channel 0 gets the saved value. Downward, first register not below the
        /// second: channel 0 is saved, channels 0 to 3 take the one above and channel 4 gets it.
        /// Saved values sit in bPredhodnaVrednostKanala at their own indices.
        /// </summary>
        private void KomandaRoll(List<string> sParametri)
        {
            byte bBrojacPredhodnihVrednosti = 0;
            byte bousPocetni = (byte)((int)(bPS[int.Parse(sParametri[0])]) % iBrojKanala);
            byte bousKrajnji = (byte)((int)(bPS[int.Parse(sParametri[1])]) % iBrojKanala);
            byte bKoraciPomraja = bPS[int.Parse(sParametri[2])];

            if (bousPocetni < bousKrajnji)
            {
                for (int iPom = (int)bousKrajnji; iPom >= (int)bousPocetni; iPom--)
                {
                    if (iPom == 255)
                    {
                        break;
                    }

                    if (bBrojacPredhodnihVrednosti < bKoraciPomraja)
                    {
                        bPredhodnaVrednostKanala[iPom] = bTrenutnaVrednostKanala[iPom];
                        bBrojacPredhodnihVrednosti++;
                    }

                    if (iPom >= bousPocetni + bKoraciPomraja)
                    {
                        bTrenutnaVrednostKanala[iPom] = bTrenutnaVrednostKanala[iPom - bKoraciPomraja];
                    }
                    else
                    {
                        bTrenutnaVrednostKanala[iPom] = bPredhodnaVrednostKanala[bousKrajnji - bousPocetni + 1 + (iPom - bKoraciPomraja)];
                    }
                }
            }
            else
            {
                for (int iPom = bousKrajnji; iPom <= bousPocetni; iPom++)
                {
                    if (bBrojacPredhodnihVrednosti < bKoraciPomraja)
                    {
                        bPredhodnaVrednostKanala[iPom] = bTrenutnaVrednostKanala[iPom];
                        bBrojacPredhodnihVrednosti++;
                    }

                    bTrenutnaVrednostKanala[iPom] = (iPom + bKoraciPomraja <= bousPocetni) ?
                        bTrenutnaVrednostKanala[iPom + bKoraciPomraja]
                        : bPredhodnaVrednostKanala[bousKrajnji + iPom + bKoraciPomraja - bousPocetni - 1];
                }
            }
        }

        /// <summary>
        /// Records the current line for GoBack and jumps to the label in parameter 0, using the
        /// same label search as KomandaGoto.
        /// </summary>
        private int KomandaCall(List<string> sParametri)
        {
            if (sParametri.Count >= 1) {
                this.iPocetnaKomanda = this.iTrenutnaKomanda;

                // Overwritten when a label line carries the label; otherwise the next line runs.
                iTrenutnaKomanda++;
                for (int i = 0; i < sp.Labele.Count; i++)
                {
                    if (sParametri[0].ToUpper() == sp.Labele[i].ToUpper())
                    {
                        for (int j = 0; j < sp.Komande.Count; j++)
                        {
                            if (sp.Komande[j].Substring(0, 2) == "L:")
                            {
                                string sLabela = sp.Komande[j].Substring(2);
                                sLabela = sLabela.TrimStart(' ');
                                sLabela = sLabela.TrimEnd(' ');
                                if (sLabela.ToUpper() == sp.Labele[i].ToUpper())
                                {

                                    iTrenutnaKomanda = j;

                                    break;
                                }
                            }
                        }
                        break;
                    }
                }
            }
            else
            {
                iTrenutnaKomanda++;
            }

            return iTrenutnaKomanda++;
        }

        /// <summary>
        /// Jumps to the line marked "L:" with the named label and returns its index, so execution
        /// continues on the label line itself. The parameter is compared with sp.Labele, and the
        /// name after "L:" trimmed, without regard to case. With no parameter, or a label that no
        /// "L:" line carries, the next line runs.
        /// </summary>
        private int KomandaGoto(List<string> sParametri)
        {
            if (sParametri.Count >= 1)
            {
                // Overwritten when a label line carries the label; otherwise the next line runs.
                iTrenutnaKomanda++;
                for (int i = 0; i < sp.Labele.Count; i++)
                {
                    if (sParametri[0].ToUpper() == sp.Labele[i].ToUpper())
                    {
                        for (int j = 0; j < sp.Komande.Count; j++)
                        {
                            if (sp.Komande[j].Substring(0, 2) == "L:")
                            {
                                string sLabela = sp.Komande[j].Substring(2);
                                sLabela = sLabela.TrimStart(' ');
                                sLabela = sLabela.TrimEnd(' ');
                                if (sLabela.ToUpper() == sp.Labele[i].ToUpper())
                                {

                                    iTrenutnaKomanda = j;
                                    
                                    break;
                                }
                            }
                        }
                        break;
                    }
                }
            }
            else
            {
                iTrenutnaKomanda++;
            }

            // Returns the target itself, the line carrying the label or the next line.
            return iTrenutnaKomanda;
        }
        /// <summary>
        /// Divides the default 60 steps a second by a register value with integer division: 3 gives
        /// 20 and 7 gives 8. A value of 0 leaves the rate unchanged.
        /// </summary>
        private void KomandaSetSeqPer(List<string> sParametri)
        {
            if (sParametri.Count >= 1)
            {
                if (this.bPS[int.Parse(sParametri[0])] > 0)
                {
                    this.FPSSekvencer = FPSSekvencerDefault / this.bPS[int.Parse(sParametri[0])];
                    this.intervalSekvencer = (double)Stopwatch.Frequency / FPSSekvencer;
                }
                
            }
        }



        /// <summary>
        /// Starts countdown timer register p0 (0 to 9) from register p1, taking one off each
        /// second; the 100 ms variant below ticks ten times as often. Restarting a running timer
        /// starts its interval anew.
        /// </summary>
        private void KomandaSetTimer(List<string> sParametri)
        {
            if (sParametri.Count >= 2)
            {
                this.nizTajmera[this.bPS[int.Parse(sParametri[0])]].Stop();
                this.nizTajmera[this.bPS[int.Parse(sParametri[0])]].Interval = this.iIntervalTajmeraZaSimulaciju;
                this.nizVrednostiTajmera[this.bPS[int.Parse(sParametri[0])]] = this.bPS[int.Parse(sParametri[1])];
                this.nizTajmera[this.bPS[int.Parse(sParametri[0])]].Start();
            }
        }

        private void KomandaSetTimer100ms(List<string> sParametri)
        {
            if (sParametri.Count >= 2)
            {
                this.nizTajmera[this.bPS[int.Parse(sParametri[0])]].Stop();
                this.nizTajmera[this.bPS[int.Parse(sParametri[0])]].Interval = this.iIntervalTajmeraZaSimulaciju100ms;
                this.nizVrednostiTajmera[this.bPS[int.Parse(sParametri[0])]] = this.bPS[int.Parse(sParametri[1])];
                this.nizTajmera[this.bPS[int.Parse(sParametri[0])]].Start();
            }
        }

        /// <summary>
        /// Jumps to the label in parameter 1 while the timer named by register p0 still has counts
        /// left, so a wait loop can branch back until the timer runs out; at 0 the next line runs.
        /// </summary>
        private int KomandaIfTimer1Sec(List<string> sParametri)
        {
            if (sParametri.Count >= 1)
            {
                if (this.nizVrednostiTajmera[this.bPS[int.Parse(sParametri[0])]] > 0)
                {
                    if (sParametri.Count >= 2)
                    {
                        // Overwritten when a label line carries the label; otherwise the next line runs.
                        iTrenutnaKomanda++;
                        for (int i = 0; i < this.sp.Labele.Count; i++)
                        {
                            if (sParametri[1].ToUpper() == this.sp.Labele[i].ToUpper())
                            {
                                for (int j = 0; j < this.sp.Komande.Count; j++)
                                {
                                    if (this.sp.Komande[j].Substring(0, 2) == "L:")
                                    {
                                        string sLabela = this.sp.Komande[j].Substring(2);
                                        sLabela = sLabela.TrimStart(' ');
                                        sLabela = sLabela.TrimEnd(' ');
                                        if (sLabela.ToUpper() == this.sp.Labele[i].ToUpper())
                                        {

                                            iTrenutnaKomanda = j;

                                            break;
                                        }
                                    }
                                }
                                break;
                            }
                        }
                    }
                    else
                    {
                        iTrenutnaKomanda++;
                    }
                }
                else
                {
                    iTrenutnaKomanda++;
                }
            }

            return iTrenutnaKomanda;
        }

        /// <summary>
        /// Same as KomandaIfTimer1Sec; the two differ only in the interval their timers were
        /// started with.
        /// </summary>
        private int KomandaIfTimer100ms(List<string> sParametri)
        {
            if (sParametri.Count >= 1)
            {
                if (this.nizVrednostiTajmera[this.bPS[int.Parse(sParametri[0])]] > 0)
                {
                    if (sParametri.Count >= 2)
                    {
                        // Overwritten when a label line carries the label; otherwise the next line runs.
                        iTrenutnaKomanda++;
                        for (int i = 0; i < this.sp.Labele.Count; i++)
                        {
                            if (sParametri[1].ToUpper() == this.sp.Labele[i].ToUpper())
                            {
                                for (int j = 0; j < this.sp.Komande.Count; j++)
                                {
                                    if (this.sp.Komande[j].Substring(0, 2) == "L:")
                                    {
                                        string sLabela = this.sp.Komande[j].Substring(2);
                                        sLabela = sLabela.TrimStart(' ');
                                        sLabela = sLabela.TrimEnd(' ');
                                        if (sLabela.ToUpper() == this.sp.Labele[i].ToUpper())
                                        {

                                            iTrenutnaKomanda = j;

                                            break;
                                        }
                                    }
                                }
                                break;
                            }
                        }
                    }
                    else
                    {
                        iTrenutnaKomanda++;
                    }
                }
                else
                {
                    iTrenutnaKomanda++;
                }
            }

            return iTrenutnaKomanda;
        }

        /// <summary>
        /// Finds which countdown timer ticked by reference and takes one off its count, stopping it
        /// at 0. A timer set to 5 with the one-second interval reaches 0 after about five seconds.
        /// </summary>
        private void SekvencerSimulator_Tick(object sender, EventArgs e)
        {
            Timer tajmer = (Timer)sender;

            for (int i = 0; i < this.nizTajmera.Length; i++)
            {
                if (tajmer == this.nizTajmera[i])
                {
                    if (this.nizVrednostiTajmera[i] > 0)
                    {
                        this.nizVrednostiTajmera[i]--;
                    }

                    if (this.nizVrednostiTajmera[i] == 0)
                    {
                        this.nizTajmera[i].Stop();
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Sets the channel numbered in register p0 to the value in register p1: with bPS[3] = 7
        /// and bPS[4] = 200, "SetChannel, 3, 4" sets channel 7 to 200. With fewer than two
        /// parameters nothing changes.
        /// </summary>
        private void KomandaKanal(List<string> sParametri)
        {
            if (sParametri.Count >= 2)
            {
                bTrenutnaVrednostKanala[this.bPS[int.Parse(sParametri[0])]] = this.bPS[int.Parse(sParametri[1])];
            }
        }

        /// <summary>
        /// Fades every channel back and forth by the step in register p0, turning at the ends like
        /// KomandaFadeInRange.
        /// </summary>
        private void KomandaFadeInAll(List<string> sParametri)
        {
            if (sParametri.Count >= 1)
            {
                int iNadjen = int.Parse(sParametri[0]);

                for (int i = 0; i < iBrojKanala; i++)
                {


                    if (bSmerFejdovanjaKanala[i])
                    {
                        if (this.bTrenutnaVrednostKanala[i] > 255 - bPS[iNadjen])
                        {
                            bSmerFejdovanjaKanala[i] = false;
                        }
                        else
                        {
                            this.bTrenutnaVrednostKanala[i] += bPS[iNadjen];
                        }
                    }
                    else
                    {
                        if (this.bTrenutnaVrednostKanala[i] < bPS[iNadjen])
                        {
                            bSmerFejdovanjaKanala[i] = true;
                        }
                        else
                        {
                            this.bTrenutnaVrednostKanala[i] -= bPS[iNadjen];
                        }
                    }
                }
            }
        }

        #region Funkcije vezane za izvlačenje sledećeg frejma
        /// <summary>
        /// Saves the preview as a picture with round dots: stops the sequencer thread and pauses
        /// playback so the frame holds, renders it, then asks for a file name. The chosen extension
        /// picks BMP or JPEG, and any other extension saves nothing. The remembered folder is
        /// updated on OK, and the sequencer restarts afterwards.
        /// </summary>
        private void saveFrameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (bSekvencerMod)
            {
                UgasiMainLoop();
            }

            Pause();
            
            IscrtajFrejmZaIzlazSaKruznimPikselima();

            // A copy is saved, so later drawing into bmpSlika does not alter it while the dialog
            // is open.
            Bitmap bmpSave = (System.Drawing.Bitmap)bmpSlika.Clone();
            SaveFileDialog ofd = new SaveFileDialog();
            ofd.AddExtension = true;
            ofd.CheckFileExists = false;
            ofd.CheckPathExists = true;
            ofd.DefaultExt = "bmp";
            ofd.FileName = "Displayshot";
            ofd.Filter = "Bitmap file (*.bmp)|*.bmp|JPEG file (*.jpg)|*.jpg";
            ofd.FilterIndex = 1;
            if (Zadnjifolder.Length > 0)
            {
                ofd.InitialDirectory = Zadnjifolder;
            }
            else
            {
                ofd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            ofd.OverwritePrompt = true;
            ofd.ValidateNames = true;
            ofd.Title = "Save Image As...";
            DialogResult dr1 = ofd.ShowDialog(this);
            if (dr1 == DialogResult.OK)
            {
                Cursor oldcursor = this.Cursor;
                this.Cursor = Cursors.WaitCursor;
                Zadnjifolder = Path.GetDirectoryName(ofd.FileName);

                // The extension is compared exactly, so ".BMP" in capitals falls to the default
                // case and nothing is written.
                switch (Path.GetExtension(ofd.FileName))
                {
                    case ".bmp":
                        bmpSave.Save(ofd.FileName, ImageFormat.Bmp);
                        break;
                    case ".jpg":
                        bmpSave.Save(ofd.FileName, ImageFormat.Jpeg);
                        break;
                    default:
                        break;
                }
                this.Cursor = oldcursor;
            }

            if (bSekvencerMod)
            {
                UkljuciMainLoop();
            }
        }


        /// <summary>
        /// Opens the frame export dialog on the current frame: it receives buff itself, not a copy,
        /// along with the display size, row padding, segment settings and dot geometry, and its
        /// sliders start at the current pitch and dot size.
        /// </summary>
        private void frameExportingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            IzvozFrejmaUSliku izvoz = new IzvozFrejmaUSliku();
            izvoz.buff = this.buff;
            #region Segmentation
            izvoz.bSegmentacijaDispleja = this.bSegmentacijaDispleja;
            izvoz.bOblikKrsta = this.bOblikKrsta;
            izvoz.isirinavertikalnogsegmenta = this.iSirinaSegmenta;
            izvoz.ivisinahorizontalnogsegmenta = this.iVisinaSegmenta;
            
            izvoz.iSirinaDispleja = this.iSirinaDispleja;
            izvoz.iVisinaDispleja = this.iVisinaDispleja;
            izvoz.iRazlikaStrideBuff = this.iRazlikaStrideBuff;

            izvoz.iRazmak = this.iRazmak;
            izvoz.iSirK = this.iSirK;

            izvoz.SlajderRazmak.Value = this.iRazmak;
            izvoz.SlajderSirinaKruga.Value = this.iSirK;
            
            // The colour array is handed over by reference, so later calls to BojaPikselauBajtNiz
            // change what the dialog holds.
            izvoz.BojaPikselaBajtNiz = this.BojaPikselaBajtNiz;
            #endregion

            // Called after every field is set, since the dialog's pens are built from those
            // values.
            izvoz.PripremiOlovke();

            izvoz.ShowDialog();
        }      

        #endregion

        private void panelPodloga_Paint(object sender, PaintEventArgs e)
        {

        }

        private void labelCurrentLoop_Click(object sender, EventArgs e)
        {

        }

        private void labelCurrentFrame_Click(object sender, EventArgs e)
        {

        }

        private void rbStop_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void rbPause_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void rbSkip_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void rbFrame_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void cmsIzdvojFrejmUSliku_Opening(object sender, CancelEventArgs e)
        {

        }

        private void rbPlay_CheckedChanged(object sender, EventArgs e)
        {

        }
    }
}
