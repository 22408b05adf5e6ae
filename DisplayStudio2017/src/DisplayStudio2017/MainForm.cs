/*
 * Holds the working state of the main window of a display editor as fields. This includes
 * connection settings and the device memory layout, default English UI texts, and media and font
 * collections for the library and timeline views. It also holds copy and paste buffers, worker
 * thread handles and the sequencer command tables. Field initializers create the lists, arrays,
 * forms and tree group nodes first; the constructor then creates the device parameter object and
 * builds the controls. SetText writes the connection status line and can be called from a worker
 * thread, because it runs itself again on the UI thread before touching the label. Most fields are
 * public, so any code holding the form can read and change them directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Ports;
using System.Net;
using System.Net.Sockets;
using System.Security.Permissions;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Media;
using System.Linq;
using LORSATRO;


namespace DisplayStudio2017
{
    public partial class MainForm : Form
    {
        #region Promenljive

        #region Sekvencer

        #endregion

        bool connected;
        public bool isDroppedInTimeline, isDragging;

        #region Menadzer Displeja

        /// <summary>
        /// Has no initializer, so it is null until a connection object is assigned; any call made
        /// through it before then throws NullReferenceException.
        /// </summary>
        public CommunicationSingle com;

        /// <summary>
        /// Being a ushort, it can only hold 0 to 65535, and in C#'s default unchecked context
        /// adding past 65535 wraps around to a small number instead of growing.
        /// </summary>
        public ushort panelMemoryPos = 0;

        public bool isOldFirmewareType;

        #endregion


        #region Load from disply
        /// <summary>
        /// No initializer, so this list is null until it is created; Add, Count or an index read on
        /// it before that throws NullReferenceException.
        /// </summary>
        List<byte> uncompressedLog;
        /// <summary>
        /// Starts at 0, the first valid index of uncompressedLog once that list holds at least one
        /// byte.
        /// </summary>
        int uncompressedLogIndex;
        /// <summary>
        /// Unsigned 32-bit, so a running sum larger than 4294967295 wraps around in unchecked
        /// arithmetic rather than throwing or going negative.
        /// </summary>
        uint blockChecksum;
        /// <summary>
        /// Unlike the other flags in this group, it starts true instead of the bool default false.
        /// </summary>
        bool firstRun = true;
        int testDellType;
        int testDelIndex;
        bool mtError;
        int testListFileType = 22;
        /// <summary>
        /// Created empty rather than left null, so Count, Clear and foreach work on it before any
        /// file description has been added.
        /// </summary>
        List<LORSATROController.ELNENORFileDesc> currFileList = new List<LORSATROController.ELNENORFileDesc>();
        int currRDindex;
        string testString;
        public bool neRaskidajKonekciju;
        bool tmpBool = true;

        int testPictInd;

        // Depracated
        bool testFlashersOff;
        int ttttt;
        byte[] norwayImageBytes = null;
        int norwayCurrOffset = 0;
        int norwayCurrLen = 0;
        UDP norwaySendImageClient = null;

      

        LORSATROController dmvController = null;
        /// <summary>
        /// Declared volatile so that a write made on one thread is seen by reads on another thread
        /// instead of a cached value; it does not make a read followed by a write a single atomic
        /// step.
        /// </summary>
        volatile bool mtResponse;
        /// <summary>
        /// Same element type as currFileList but a separate list instance, so adding to or clearing
        /// one leaves the other unchanged.
        /// </summary>
        List<LORSATROController.ELNENORFileDesc> mtLoadFileList = new List<LORSATROController.ELNENORFileDesc>();
        bool hasError;        

        /// <summary>
        /// Set to false explicitly, which is also the default a bool field would get without an
        /// initializer.
        /// </summary>
        bool fileSystemDisabled = false;


        #endregion

        #endregion

        /// <summary>
        /// By the time this body starts, every field initializer above has already run, so all
        /// lists, arrays, load forms, the timer object and the tree group nodes exist; the body
        /// adds only the device parameter object and then builds the controls.
        /// </summary>
        public MainForm()
        {
            // Assigned before InitializeComponent, so deviceParameters is already non-null while
            // the controls are being created.
            deviceParameters = new Parametri_v2();

            InitializeComponent();
        }

        /// <summary>
        /// Builds the connection status line from connectionStatus1, the device serial number and
        /// the current connection settings, then shows it in lblConnection in green. Example: with
        /// bWiFi and bEthernet both false and PortName COM3, the label reads connectionStatus1,
        /// then ": (SN: ", the serial number, then ", COM Port: COM3)".
        /// </summary>
        private void SetText(string text)
        {
            // Windows Forms controls may only be changed on the thread that created them, so a
            // call from another thread is handed over instead of writing the label directly.
            if (lblConnection.InvokeRequired)
            {
                // Wraps this same method in a SetTextCallback delegate, so the handed over call
                // runs the whole method again, this time on the UI thread where InvokeRequired is
                // false.
                SetTextCallback callback = new SetTextCallback(SetText);
                // Control.Invoke blocks the calling thread until the UI thread has run the
                // delegate, so when SetText returns to a worker thread the label already shows the
                // new text.
                this.Invoke(callback, new object[] { text });
                // Without this return the worker thread would go on and touch lblConnection itself
                // after the UI thread had already updated it.
                return;
            }

            string connectionInfo;
            // The COM port is shown only when WiFi and Ethernet are both off; if either one is on,
            // or both are, the IP address is shown instead.
            if (!Properties.Settings.Default.bWiFi && !Properties.Settings.Default.bEthernet)
                connectionInfo = ", COM Port: " + Properties.Settings.Default.PortName;
            else
                connectionInfo = ", IP: " + Properties.Settings.Default.IPAddress;

            // C# string concatenation turns a null operand into an empty string, so if
            // deviceSerialNumber is null the text after "SN: " is simply empty instead of
            // throwing.
            lblConnection.Text = connectionStatus1 + ": (SN: " + deviceSerialNumber + connectionInfo + ")";
            // The colour is set to green on every call, so this method never leaves the label in
            // any other colour.
            lblConnection.ForeColor = Color.Green;
        }

        #region  VezivanjeEventova

       

#endregion  VezivanjeEventova

        #region Konstante

        //Radio buffer size fpr UDP51812 protocol
        public int UDP51812RecBuffSize = 40;

        //Radio buffer size fpr Serial protocol
        public int SerialRecBuffSize = 40;

        #endregion Konstante

        #region Promenljive

        string currentDDSFileName = "";
        /// <summary>
        /// Starts at -1 instead of the default 0, a value that no array or list index can take.
        /// </summary>
        public int iSignCFG = -1;

        //Promenljive za detekciju formata kursora
        public bool bTRS = true;
        bool bTrueColor16;
        bool bNewPanels;
        /// <summary>
        /// One declaration with four initializers: the first three start at -1 and tslPanelMemory
        /// starts at 0, each with its own value rather than a shared one.
        /// </summary>
        int TptListPointers = -1, TptPanelPointers = -1, TptPanelMemory = -1, tslPanelMemory = 0;

        //Promenljiva za ostale verzije Firmware-a koje nemaju komandu za dohvatanje
        //informacije o polje tipu, pa se citanjem fonova dohvata informacija;
        bool bTableFieldSet;
        public bool bSeqSemaphore;
        public bool bTableReadFinished;
        /// <summary>
        /// Has no initializer, so it stays null until a table is assigned; its members cannot be
        /// read before then.
        /// </summary>
        public FormatedTable processedTable;
        public bool bTableReadError;

        /// <summary>
        /// Starts empty, so a Contains check on it returns false for every type until values are
        /// added.
        /// </summary>
        List<int> dev_suported_types = new List<int>();

        public bool bNeBrisiSekvencerskeListe;

        /// <summary>
        /// Starts at 0, so until it is set no dynamic panel count is available from this field.
        /// </summary>
        int maxNumberOfDynamicPanels = 0;

        #region Parametri ekrana

        //Tickfrequency of Timer
        public int TickFrequency = 1;

        /// <summary>
        /// Created by the field initializer, so the timer object already exists when the
        /// constructor body runs; only construction happens here.
        /// </summary>
        Multimedia.Timer mmtimer = new Multimedia.Timer();

        /// <summary>
        /// Starts true, unlike most flags of the form, which are left at the bool default false.
        /// </summary>
        public bool bMainLoopSuspended = true;
        #endregion

        #region Testni tajmeri

        #endregion

        #region Fajlovi i objekti za callback rutine

        #endregion



        #region parametri kojima se dohvata encoding za trenutnu verziju (default 1252) ili predhodnu verziju (Encoders_1250)

        #endregion

        #region Parametri za dohvatanje informacija o jezicima iz database-a

        /// <summary>
        /// Unlike the text fields that follow, this one has no initializer and is null until a
        /// language name is assigned.
        /// </summary>
        public string sLanguage;
        #endregion

        #region Parametri I tekstovi koji se prikazuju u GUI-ju u zavisnosti od vrednosti iz DMV_TEXT_DATA.xmf

        /// <summary>
        /// English default texts for messages and captions. They are public and not readonly, so
        /// they can be replaced at run time, and whatever value a field holds when it is shown is
        /// what the user sees.
        /// </summary>
        public string sSwitchtoDisplayStudiomode = "Switch to Display Studio mode";
        public string sSwitchtoActivePanelsmode = "Switch to Active Panels mode";
        public string sError = "Error";
        public string sAddFont = "First add font";
        public string sNotEnoughMemory = "Error! Not enough memory";
        public string sNotEnoughMemoryMedia = "Not enough memory for media! Please remove some media elements";
        public string sNotEnoughMemoryFonts = "Not enough memory for fonts! Please remove some fonts";
        public string sNotEnoughMemoryLists = "Not enough memory for fonts! Please remove some lists";
        public string sRemoveElementsfromList = "Remove some elements from lists";
        public string sRemoveSchedulerActions = "Remove some actions from scheduler";
        public string sSaveProjectQuestion = "Do you want to save your project?";
        public string sSaveProject = "Save project";
        public string sImageDimensionsNotCompatibile = "Image dimension are not compatibile with display resolution!";
        public string sAnimationDimensionsNotCompatibile = "Animation dimension are not compatibile with display resolution!";
        public string sVerifyError = "Verify Error!";
        public string sVerifySuccessful = "Verify Successful!";
        public string sReadingParameters = "Reading parameters";
        public string sErrorInCommunication = "Error in communication";
        public string sPreparingMedia = "Preparing media";
        public string sPreparingCode = "Preparing code";
        public string sLoadingMedia = "Loading media";
        public string sLoadingCode = "Loading code";
        public string sResetDisplay = "Reset display";
        public string sVerifyExternal = "Verifing external memory";
        public string sVerifyInternal = "Verifing internal memory";
        public string sVerifyMemoryLocationError = "Verify error in memory location for";
        public string sReadingCode = "Reading Code";
        public string sReadingFonts = "Reading Fonts";
        public string sReadingMedia = "Reading Media";
        public string sAddingElements = "Adding Elements";
        public string sReadingActivePanels = "Reading Active Panels";
        public string sGroupAnimations = "Animations";
        public string sGroupWipes = "Wipes";
        public string sGroupImages = "Images";
        public string sGroupAllmedia = "All Media";
        public string sSummaryMedia = "Summary of all media";
        public string sGroupFonts = "Fonts";
        public string sSummaryFonts = "Summary of all fonts";
        public string sGroupLists = "Lists";
        public string sItemTexts = "Texts";
        public string sSummaryLists = "Summary of all lists";
        public string sListPanels = "List Panels";
        public string slabelText = "Text";
        public string slabelFormat = "Format";
        public string sFileDontExist = "File don't exist!";
        public string sFileError = "File error!";
        public string sHeight = "Height";
        public string sWidth = "Width";
        public string sImageFileResolutionNotProportional = "Image file resolution is not proportional to display resolution.";
        public string sDoYouWantToConvertThisFile = "Do you want to convert this file to display resolution?";
        public string sConvertThisFile = "Convert this file?";
        public string sAviFileResolutionNotProportional = "Avi file resolution is not proportional to display resolution.";
        public string sDDSFileVersion = "DDS File version";
        public string sIsNewerThan = "is newer than";
        public string sVersionDDS = "version";
        public string sCompatibilityConflict = "Compatibility conflict is possible. Open project file?";
        public string sWarning = "Warning";
        public string sDDSFileIsFor = "DDS File is for";
        public string sDisplayPropertiesSet = "and display properties are set to";
        public string sDoYouWantToAdjustResolution = "Do you want to adjust display resolution to the one in project file and open project file?";
        public string sAdjustResolution = "Adjust Resolution";
        public string sCantOpenCOMPort = "Can't open COM port";
        public string sComportAlreadyUsed = "Comport already used";
        public string sActivePanelsFirst = "You must add active panels first";
        public string sNoActivePanels = "No active panels";
        public string sDisplayResolutionIs = "Display resolution is";
        public string sDifferentResolution = "It is different from resolution set in project";
        public string sContinue = "Continue?";
        public string sWrongFSTTable = "Wrong FST table";
        public string sNoAnswerFromDisplay = "No answer from display!";
        public string sDownloadFinishedSuccessfully = "Download finished successfully";
        public string sFinished = "Finished";
        public string sDownloadError = "Download error";
        public string sSuccess = "Success";
        public string sFailure = "Failure";
        public string sPanelsWereSuccessfullyRead = "Panels were successfully read";
        public string sPanelsWereNOTSuccessfullyRead = "Panels were NOT successfully read";
        public string sFontChecksumError = "Font checksum error. Font not downloaded";
        public string sDeleteElementsText = "Do you want to delete elements from library?";
        public string sDeleteElementsCaption = "Delete elements?";
        public string sNotAllowed = "Not allowed";
        public string sWideFontsNotSupported = "This project contains wide fonts ( fonts wider than 8 pixels) which are not enabled. First enable wide fonts";
        public string sWideFontsErasedText = "Wide font(s) erased because wide fonts ( fonts wider than 8 pixels) are not enabled. Enable wide fonts first";
        public string sWideFontsErasedCaption = "Wide font(s) erased";
        public string sWideFontsInProjectNotSupportedbyDisplay = "This project contains wide fonts ( fonts wider than 8 pixels) which are not supported by display.";
        public string sWideFontsInProjectNotSupportedbyDisplayRemoveWideFonts = "This project contains wide fonts which are not supported by connected display. Please remove wide fonts from Fonts line";
        public string sWideFontsNotSupportedbyDisplay = "This device don't support wide fonts";
        public string sOpeningProject = "Opening project...";
        public string sLoadingFonts = "Loading fonts...";
        public string sLoadingImages = "Loading images...";
        public string sLoadingWipes = "Loading wipes...";
        public string sLoadingAnimations = "Loading animations...";
        public string sCompairingFonts = "Compairing fonts...";
        public string sAddingFonts = "Adding fonts...";
        public string sDecompressingImages = "Decompressing images...";
        public string sCompairingImages = "Compairing images...";
        public string sAddingImages = "Adding images...";
        public string sDecompressingWipes = "Decompressing wipes...";
        public string sCompairingWipes = "Compairing wipes...";
        public string sAddingWipes = "Adding wipes...";
        public string sDecompressingAnimations = "Decompressing animations...";
        public string sCompairingAnimations = "Compairing animations...";
        public string sAddingAnimations = "Adding animations...";
        public string sUpdatingLibrary = "Updating library...";
        public string sAddingFontList = "Adding font list...";
        public string sAddingProjectList = "Adding project list";
        public string sAddingScheduler = "Adding scheduler...";
        public string sSavingProject = "Saving project...";
        public string sWritingProjectList = "Writing project list";
        public string sWritingProjectFonts = "Writing project fonts";
        public string sWritingProjectScheduler = "Writing project scheduler";
        public string sWritingFonts = "Writing fonts...";
        public string sCompressingMedia = "Compressing media...";
        public string sWritingImages = "Writing images...";
        public string sWritingWipes = "Writing wipes...";
        public string sWritingAnimations = "Writing animations...";
        public string sWritingLists = "Writing lists...";
        public string sWritingProjectActivePanels = "Writing project active panels";
        public string sNoParameters = "No parameters detected";
        /// <summary>
        /// Ends with a space, so a port name appended directly after it is separated from the
        /// message text.
        /// </summary>
        public string sCantOpenPort = "Can't open port ";
        public string sCantOpenSocket = "Can't open socket! Socket already used or no active ethernet interface.";
        public string sNoActiveEthernetInterface = "No active ethernet interface";
        public string sListName = "List";
        public string sTextName = "Text";
        public string sTimeName = "Time";
        public string sDateName = "Date";
        public string sTemperatureName = "Temperature";
        public string sOverwriteImageinLibraryText = "There is the image with same name in library. Do you want to overwrite image in library, otherwise image will be added as new image with different name";
        public string sOverwriteImageinLibraryCaption = "Overwrite image?";
        public string sOverwriteAnimationinLibraryText = "There is the animation with same name in library. Do you want to overwrite animation in library, otherwise animation will be added as new animation with different name";
        public string sOverwriteAnimationinLibraryCaption = "Overwrite animation?";
        public string sOverwriteWipeinLibraryText = "There is the wipe with same name in library. Do you want to overwrite wipe in library, otherwise wipe will be added as new wipe with different name";
        public string sOverwriteWipeinLibraryCaption = "Overwrite wipe?";
        public string sOverwriteFontinLibraryText = "There is the font with same name in library. Do you want to overwrite font in library, otherwise font from project will be added as new font with different name";
        public string sOverwriteFontinLibraryCaption = "Overwrite font?";
        public string sImportFontsText = "Please import font to library before editing";
        public string sImportFontsCaption = "Import font first";
        public string sErrorinAVIFile = "Error in avi file. Probably codec missing";
        public string sBaudrate = "Baudrate";
        public string sTCPError = "TCP Error";
        public string sCantConnecttoTCPPort = "Could not connect to TCP port on device! IP address:";
        public string sCantSendDatatoTCPPort = "Could not send data to TCP port on device! IP address:";
        public string sCantCloseTCPPort = "Could not close TCP port! Device IP address:";
        public string sWrongResolution = "Wrong resolution";
        public string sWrongResolutionAdjustDisplayResolution = "Wrong resolution! Please adjust project resolution to display resolution";
        public string sWrongColorType = "Wrong color type";
        public string sWrongColorTypeAdjustDisplayColorType = "Wrong color type! Please adjust project color type to display color type";
        public string sCantExportEmbeddedWipe = "You cannot export embedded wipe";
        public string sCantRenameEmbeddedWipe = "You cannot rename embedded wipe";
        public string sCantRemoveEmbeddedWipe = "You cannot remove embedded wipe";
        public string sCantEditEmbeddedWipe = "You cannot edit embedded wipe";
        public string sOpeningConnection = "Opening connection";
        public string sConnectionOpened = "Connection opened";
        public string sDisplayTurnedOff = "Display turned off";
        public string sLoadingActivePanels = "Loading active panels";
        public string sActivePanelsSuccessfullyLoaded = "Active panels successfully loaded";
        public string sActivePanelsNOTLoaded = "Active panels NOT loaded";
        public string sEmbeddedWipe = "Embedded";

        public string dgvAktivniPaneliPanel = "Panel";
        public string dgvAktivniPaneliList = "List";
        public string dgvAktivniPaneliShow = "Panel";
        public string dgvAktivniPaneliWipe = "Wipe";
        public string dgvAktivniPaneliWipeSpeed = "WipeSpeed";
        public string dgvAktivniPaneliEffect = "Effect";
        public string dgvAktivniPaneliRollingSpeed = "Rolling Speed";
        public string dgvAktivniPaneliFont = "Font";
        public string dgvAktivniPaneliZoom = "Zoom";
        public string dgvAktivniPaneliFreeze = "Freeze (1/10 sec)";
        public string dgvAktivniPaneliLoop = "Loop";
        public string dgvAktivniPaneliBackground = "Background";
        public string dgvAktivniPaneliTextRow = "Text Row";

        /// <summary>
        /// These defaults equal the captions given to the tree group nodes created further down;
        /// nothing here ties a string to its node, so changing a string does not rename a node that
        /// already exists.
        /// </summary>
        public string sgrupaProject = "Project";
        public string sgrupaExternalMemory = "External Memory";
        public string sgrupaExternalMedia = "Media";
        public string sgrupaExternalMediaFST = "FST";
        public string sgrupaExternalMediaFAT = "FAT";
        public string sgrupaExternalMediaAnimations = "Animations";
        public string sgrupaExternalMediaWipes = "Wipes";
        public string sgrupaExternalMediaImages = "Images";
        public string sgrupaExternalFonts = "Fonts";
        public string sgrupaInternalMemory = "Internal Memory";
        public string sgrupaInternalLists = "Lists";
        public string sgrupaInternalFonts = "Fonts";

        public string sDisplayDoesntSupportAllSchedulerEventTypes = "Display doesn't support all scheduler event types";

        public string sSequences = "Sequences";
        public string sRemoveSequencerScenes = "Please remove some sequencer scenes";
        public string sRemoveSequences = "Please remove some sequences";
        public string sRemoveLists = "Please remove some lists";
        public string sWritingProjectSequencerList = "Writing project seguencer lists";
        public string sDeviceSequencerConfiguration = "Device sequencer type different from current sequencer configuration.";
        public string sCurrent = "Current";
        public string sReadFromDevice = "Read From Device";
        public string sSequencerConfiguration = "Sequencer configuration";
        public string sSequencerConfigurationDontExist = "Sequencer configuration don't exist";
        public string sUsingSequencerConfiguration = "Using sequencer configuration";
        public string sDeviceDoesntSupportSequencerMode = "Device doesn't support sequencer mode. Sequences will not be loaded.";

        #endregion Parametri I tekstovi koji se prikazuju u GUI-ju u zavisnosti od vrednosti iz DMV_TEXT_DATA.xmf

        #region Parametri za font rendering

        public string sPutanjaFontovi = "";
        public string sPutanjaFontoviLegacy = "";
        #endregion Parametri za font rendering

        #region Glavne promenljive za projekat

        #region Glavne promenljive za Scheduler

        /// <summary>
        /// A separate counter from ListScheduler.Count; nothing here keeps the two equal, so code
        /// that adds or removes schedules has to update both.
        /// </summary>
        public int iBrojSchedula = 0;

        /// <summary>
        /// The argument 100 is only the initial capacity: the list still starts empty and grows
        /// past 100 entries on its own, so it is no limit on the number of schedules.
        /// </summary>
        public List<Scheduler> ListScheduler = new List<Scheduler>(100);

        //Flag used to open save project form
        public bool bSaveProject = false;
        #endregion

        #region Parametri za dogadjaje u timeline-u

        //Props for keeping the referent to Display objekat
        DisplejObjekat DOCopy = new DisplejObjekat();

        #endregion

        #region Parametri za Verifikaciju

        #endregion Glavne promenljive za projekat

        #region Parametri za spremanje projekta

        #endregion Glavne promenljive za projekat

        #region Glavne promenljive za Fontove

        /// <summary>
        /// A plain counter kept apart from sFontovi; nothing here keeps it equal to that list's
        /// Count.
        /// </summary>
        public int iBrojFontova = 0;

        
        /// <summary>
        /// No initializer, so this array is null until a set of font files is assigned.
        /// </summary>
        public FileInfo[] fajloviFontovi;
        public List<string> sFontovi = new List<string>();

        // dodat je i sufix Fonts da ne bi doslo do konflikta, kada se dodaju fontovi preko lempodtinte. 

        public List<int> iFontEncodings = new List<int>();
        /// <summary>
        /// A separate list from iFontEncodings, so encodings stored for one list never show up in
        /// the other.
        /// </summary>
        public List<int> iFontEncodingsFlpFonts = new List<int>();
        
        /// <summary>
        /// Code page 1252 is the single-byte Windows Western European encoding, so each character
        /// it can represent maps to exactly one byte.
        /// </summary>
        public Encoding defaultEnkoding = Encoding.GetEncoding(1252);
        #endregion Glavne promenljive za Fontove

        #region Glavne promenljive za Animacije

        /// <summary>
        /// Fixed at 1000 entries: an index of 1000 or more throws IndexOutOfRangeException, and
        /// every slot starts at 0 until written.
        /// </summary>
        public int[] iGifBrFrAnimacija = new int[1000];     // Ukupan broj frejmova u svakoj animaciji
        /// <summary>
        /// Library and timeline each have their own current-frame array, so advancing the frame for
        /// one view leaves the frame stored for the other view where it was.
        /// </summary>
        public int[] iGifTrFrAnimacijaLibrary = new int[1000];  // Trenutni frejm u svakoj animaciji - za pozadinski deo
        public int[] iGifTrFrAnimacijaTimeline = new int[1000]; // Trenutni frejm u svakoj animaciji - za prefgradni deo

        #endregion Glavne promenljive za Animacije

        #region Glavne promenljive za Prelaze

        /// <summary>
        /// Same 1000-entry layout as the three animation arrays but separate arrays, so an entry
        /// here and an animation with the same index share no counters.
        /// </summary>
        public int[] iGifBrFrPrelaza = new int[1000];       // Ukupan broj frejmova u svakom prelazu
        public int[] iGifTrFrPrelazaLibrary = new int[1000]; // Trenutni frejm u svakom prelazu - za pozadinski deo
        public int[] iGifTrFrPrelazaTimeline = new int[1000]; // Trenutni frejm u svakom prelazu - za prefgradni deo

        #endregion Glavne promenljive za Prelaze

        #region Glavne promenljive za Liste

        /// <summary>
        /// Holds ushort values, so each entry is limited to 0 through 65535.
        /// </summary>
        public List<ushort> listOfPTRMedia = new List<ushort>();
      
        #endregion Glavne promenljive za Liste
        #endregion Glavne promenljive za projekat

        #region Promenljive za verifikaciju

        #region Promenljive za dialog za cuvanje projekta
        #endregion Glavni dijalog za cuvanje projekta

        #region Promenljive za load file dialog od displeja

        #endregion Promenljive za load file dialog od displeja

        #region Parametri za kursore - izbor polja i linija

        #region Promenljive za rad sa diskom

        //Folder za privremene slike iz avi fajlova
        public string Zadnjifolder = "";

        //Privremeni folder
        public string ZadnjiFolder_Atribut = "";


        //Ime projekata (otvorenog/snimljenog/se snima).
        public string ProjectFileName = "";

        //Trenutni folder pomocnog projekta
        bool tempZaFolder = false;
        #endregion Promenljive za rad sa diskom

        #region Promenljive za rad sa multimedijalnim fajlovima

        #endregion Promenljive za rad sa multimedijalnim fajlovima

        #region Promenljive samo za testiranje kursora

        //Loaded cursor picture
        public Cursor cursorSlika = null;

        /// <summary>
        /// This and the next four references start null; each object is present only after
        /// something is assigned to it.
        /// </summary>
        public DMVFile PODMVFile = null;

        public LibraryObjekat POLibrary = null;

        public DisplejObjekat POTimeline = null;

        public DisplejObjekat POFonts = null;

        public DisplejObjekat PoslednjiobjekatK = null;

        /// <summary>
        /// Both load forms are constructed once, together with MainForm, rather than each time one
        /// is needed.
        /// </summary>
        public LoadDisplayForm loaddisplayform = new LoadDisplayForm();
        public LoadFromDisplayForm loadfromdisplayform = new LoadFromDisplayForm();

        //Form for progress bar while downloading data to device
        public ProjectProgress opensaveprojectprogress = new ProjectProgress();

        #endregion
        #endregion Parametri za kursore - izbor polja i linija

        #region Promenljive za Load from display

        /// <summary>
        /// Starts true, one of the few flags in this form that does not default to false.
        /// </summary>
        public bool bVerifikacija = true;

        #region Promenljive za kompresiju projekta

        #endregion Promenljive za kompresiju projekta

        //Parameters for connection in win2000/XP
        public NetworkStream stream = null;
        /// <summary>
        /// Null until a byte array is assigned; it is not an empty array.
        /// </summary>
        public byte[] bOcitaj = null;
        /// <summary>
        /// Null until a bitmap is assigned.
        /// </summary>
        public Bitmap bmpFeedBack;

        #region Promenljive za load from display

        #region Promenljive za kompresiju projekta

        #endregion Promenljive za kompresiju projekta

        #endregion Promenljive za load from display

        #region Promenljive za Device Parameters

        // Pomeraj sekcija u FAT okviru Memorijske mape (na odredjenoj adresi)
        public int iListPointersAddr = 0X02E6;		// Adresa pointera do listi panela        
        /// <summary>
        /// Defaults to 32, the same number as iMaximumNumberOfLists, but the two are independent
        /// fields and changing one does not change the other.
        /// </summary>
        public int iListPointersCount = 32;     // Broj pointera do listi panela
        public int iListPanelsAddr = 0x3D9E;		// Adresa listi panela (Active Panel lists)
        /// <summary>
        /// Defaults to 256 entries, eight times iListPointersCount's default of 32.
        /// </summary>
        public int iListPanelsCount = 256;		// Broj listi panela (Active Panel lists)

        // Parametri Interne fleš memorije (CPU Flash Memory)
        public int iIntFlashAddr = 0X0000;		// Adresa interne fleš memorije
        public int iIntFlashSize = 15000;		// Velicina interne fleš memorije

        // Parametri eksterne fleš memorije (External Flash Memory)
        public int iBlockSize = 264;            // Velicina memorijskog bloka za eksternu fleš memoriju Memorijska mapa apr3
        public int iFlashSize = 4096;           // Broj memorijskih blokova

        /// <summary>
        /// Default medium name; being a plain public string it can be replaced with another medium
        /// name at run time.
        /// </summary>
        public string sDiskMedium = "CPU FLASH";  // (Drajv) Radni medijum (CPU FLASH, FLASH, ... )
        public int iDiskOffset = 0;             // Pomeraj bloka od pocetka (u slucaju CPU FLASH ovo je pomeraj na nultu adresu)

        /// <summary>
        /// This and the four font memory fields after it start at 0, so until they are set they
        /// give address 0 and a size of 0.
        /// </summary>
        public int iFontFlashAddr = 0;              // Adresa fontova (font Table posle nje) u eksternoj fleš memoriji
        public int iFontTableAddr = 0;              // Adresa tabele u kojoj su uredjeni sledeci podaci o fontu
        public int iFontTableCount = 0;

        public int iFontRAMAddr = 0;                // Adresa izdvojene RAM memorije
        public int iFontRAMSize = 0;                // Memorijska velicina izdvojene RAM memorije

        #endregion

        #region Tajmeri

        /// <summary>
        /// Both timer list values start at 0 until assigned.
        /// </summary>
        public int iListTimersAddr = 0;
        public int iListTimersCount = 0;

        #endregion

        #region Promenljive za ocitavanje DDS2017 fajla

        public int iOcitanaSirina = 0;
        public int iOcitanaVisina = 0;
        public int iLargeFontSupport = 0;

        /// <summary>
        /// Null until a compiled list is assigned; it is not an empty array.
        /// </summary>
        public byte[] bListCompiled;

        //Nizevi za sadrzaj
        public string[] sNizMedija = new string[10000];   //Naziv
        /// <summary>
        /// Parallel to sNizMedija: all five media arrays have 10000 slots, so one index reaches the
        /// name, kind, width, height and frame count of the same entry, and an index of 10000 or
        /// more throws IndexOutOfRangeException.
        /// </summary>
        public int[] iVrstaMedija = new int[10000];             //Slika, Animacija, Wipe
        public int[] iSirinaMedija = new int[10000];            //Sirina
        public int[] iVisinaMedija = new int[10000];            //Visina
        public int[] iBrojFrejmovaMedija = new int[10000];      //Broj frejmova
        /// <summary>
        /// A single value, not an array, so it holds the frame count for only one medium at a time.
        /// </summary>
        public int iBrojFrejmovaTrenutnogMedija = 0;

        //Dodato zbog kopiranja parametara pri preuzimanju projekta sa displeja
        public List<ElementiListe> elementiliste = new List<ElementiListe>();
        #endregion

        #region Promenljive za slike i animacije u elementima liste

        //Nizovi za slike, animacije i slike animacija
        public List<Image> ListaSlika = new List<Image>();
        /// <summary>
        /// Each image list here is its own instance, created empty, so adding to one never changes
        /// another.
        /// </summary>
        public List<Image> ListaPlivajucihSlika = new List<Image>();
        public List<Image> ListaAnimacija = new List<Image>();
        public List<IzdvajanjeFrejmova> ListaAnimacijaIF = new List<IzdvajanjeFrejmova>();
        public List<Image> ListaAnimacija2 = new List<Image>();
        public List<Image> ListaPrelaza = new List<Image>();
        public List<IzdvajanjeFrejmova> ListaPrelazaIF = new List<IzdvajanjeFrejmova>();
        public List<Image> ListaPrelaza2 = new List<Image>();


        //Parametri za izdvajanje frejmova
        public int iBitmapSirinaIzdvajanjeFrejma = 0;
        /// <summary>
        /// These buffers and the bitmap start null and are not allocated here.
        /// </summary>
        public Bitmap FrameIzdvajanjeFrejma = null;
        public MemoryStream msIzdvajanjeFrejma = null;
        public byte[] buffIzdvajanjeFrejma = null;
        public byte[] buffIzdvajanjeFrejmaSaPromenomVelicine = null;

        public int iIndeksSlikeAnimTekst = 0;
        public int iIndeksDO = 0;
        #endregion

        #region Parametri za TimeLine

        #region Parametri za Segmentaciju

        /// <summary>
        /// No initializer, so both start at the int default 0, the same as the explicitly zeroed
        /// fields that follow.
        /// </summary>
        public int iSirinaDispleja;
        public int iVisinaDispleja;
        public int iSirinaJednogDispleja = 0;
        public int iVisinaJednogDispleja = 0;
        public int iSirinaDisplejaSplitJedinica;
        public int iVisinaDisplejaSplitJedinica;
        #endregion

        #region Promenljive za dohvatanje listova i fontova

        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        public string sPutanja = "";

        /// <summary>
        /// The four FileInfo arrays start null; the counts below are separate ints that nothing
        /// here ties to the arrays' lengths.
        /// </summary>
        public FileInfo[] fajloviSlike;
        public FileInfo[] fajloviPlivajuceSlike;
        public FileInfo[] fajloviAnimacije;
        public FileInfo[] fajloviPrelazi;
        public int iBrojSlika = 0;
        public int iBrojPlivajucihSlika = 0;
        public int iBrojAnimacija = 0;
        public int iBrojPrelaza = 0;
        public int iBrojPanela = 0;
        public int iBrojTekstova = 0;

        /// <summary>
        /// Created as zero-length arrays rather than null, so Length reads 0 and a foreach runs
        /// zero times without a null check.
        /// </summary>
        public string[] sSlike = new string[0];
        public string[] sAnimacije = new string[0];

        /// <summary>
        /// Both flags start true.
        /// </summary>
        public bool bNovi = true;
        public bool bLibrary = true;
        public int iBrojac = 0;
        public int iBrojacListi = 0;
        #endregion

        #region Promenljive za istoriju - za undo i redo funkciju


        /// <summary>
        /// A non-generic Hashtable stores keys and values as object, so values read from it need a
        /// cast back to their real type.
        /// </summary>
        public Hashtable htTimeline = new Hashtable();
        #endregion

        #region Parametri za Preview

        //Property for keeping index of current pixel data.
        public int sourceindex = 0;
        //Property for keeping the color of currently selected pixel
        public Color BojaPiksela = Color.FromArgb(255,255,255);

        // Image that it used to simulate display
        public Preview preview;

        // Used in MainDisplayPanel_Paint and UpdateImage
        public byte[] bLastFrame = null;
#endregion

        #region Promenljive za Kriterijum - Draw grid

        /// <summary>
        /// Starts false.
        /// </summary>
        public bool bKrst = false;
        #endregion

        #region Segmentacija velikih displeja 
       /// <summary>
       /// Segmentation starts off, with both segment sizes 0.
       /// </summary>
       public bool bSegmentacijaDispleja = false;
       public int iSirinaSegmenta = 0;
       public int iVisinaSegmenta = 0;
        #endregion

        #region Razdvajanje dvostrukih displeja

        /// <summary>
        /// Stored as decimal, so a fractional value such as 2.5 is kept exactly; mixing it with a
        /// double needs an explicit cast, since C# has no implicit conversion between decimal and
        /// double.
        /// </summary>
        public decimal dOdnosRazmakRazdvajac = 2;

        #endregion

        #region RGB boja pozadinske temne slike

        /// <summary>
        /// All three channels at 255, which as an RGB colour is white.
        /// </summary>
        public byte RbojaPozadine = 255, GbojaPozadine = 255, BbojaPozadine = 255;

        #endregion
        #endregion Parametri za TimeLine

        //Poslednja selektovana slika u TimeLine-u
        public int TimeLineSelectedIndex = 0, TimeLineSelectedIndexStari = 0;

        /// <summary>
        /// The defaults agree with each other: one display, a layout of 1 vertical by 1 horizontal,
        /// and one slot in sDeviceIPaddresses.
        /// </summary>
        public int iNumOfDisplays = 1;
        public int iNumofVerticalDisplays = 1;
        public int iNumofHorizontalDisplays = 1;
        public int iVerticalDisplay = 0;
        public int iHorizontalDisplay = 0;
        /// <summary>
        /// One slot, which holds null until an address is stored in it.
        /// </summary>
        public string[] sDeviceIPaddresses = new string[1];
        /// <summary>
        /// Null until assigned, unlike ipAddress further down, which starts as an empty string.
        /// </summary>
        public string sMasterIPAddress = null;
        /// <summary>
        /// Both size arrays start null; their length is fixed only when they are created.
        /// </summary>
        public int[] iNizSirinaDispleja = null;
        public int[] iNizVisinaDispleja = null;
        public int floatingFileIndex = 0;
        public bool bMasterSlaveFlag = false;
        public List<string> floatingFileNames = new List<string>();
        /// <summary>
        /// A list of pairs rather than a dictionary, so the same name may appear more than once and
        /// a lookup by name has to scan the list.
        /// </summary>
        public List<KeyValuePair<string, int>> floatingWidthsList = new List<KeyValuePair<string, int>>();
        public List<KeyValuePair<string, int>> floatingHeightsList = new List<KeyValuePair<string, int>>();

        //verzija fleksa za info o eksternom flesu
        public int verzijaEksternogFlesa = 2;

        //Flag used for checking when data transfer is finished.
        public bool bOpenFile = false;

        #region Parametri za kompresiju fajla DMV FILE

        //Parametar koji govori da li je kompresija koriscena pri snimanju ili nije.
        public bool TRSKompresija = true;
        #endregion

        #region Promenljiva koja se koristi za prikaz verzije displej studija

        //Verzija prikazana u naslovu programa
        public string sDisplayStudioVersion = "Display Studio 2017";

        //Verzija prikazana u About formi
        public int iDisplayStudioMajorVersion = 0;
        /// <summary>
        /// Starts at 0, like the major version.
        /// </summary>
        public int iDisplayStudioMinorVersion = 0;

        //Promenljiva koja oznacava broj ugradjenih prelaza u nov template i u nov display objekat
        public int iBrojUgradjenihPrelaza = 4;
        #endregion

        #region Formu u kojoj je Load displaya se zove u LoadFromDisplay proceduri u Thread-u, pa su potrebne promenljive
        //Promenljive za startovanje tajmera u thread-ovima
        ThreadStart tsMainLoop;
        /// <summary>
        /// Every ThreadStart and Thread pair in this group starts null; a thread exists only after
        /// one is created and assigned here.
        /// </summary>
        Thread tredMainLoop;

        ThreadStart tsLoadFromDisplayProgres;
        Thread tredLoadFromDisplayProgres;

        ThreadStart tsLoadFromDisplayProgres1;
        Thread tredLoadFromDisplayProgres1;

        ThreadStart tsOpenProjectProgres;
        Thread tredOpenProjectProgres;

        //Upload and verifyprojectsettings
        public FileStream fsUpisivanje;
        /// <summary>
        /// A FileStream keeps its file open until it is closed or disposed, so a stream left in
        /// this field holds the file until that happens.
        /// </summary>
        public FileStream fsVerifikacija;


        //Object for ocitavanje DDS file via FileStream
        public byte[] bListCompiledDownload = null;
        /// <summary>
        /// Null until a stream is opened and assigned.
        /// </summary>
        public FileStream fsOcitavanje = null;

        /// <summary>
        /// Starts at 0.
        /// </summary>
        public int iUkupno = 0;

        /// <summary>
        /// Download lists start empty; nothing in their declarations keeps their lengths equal to
        /// each other.
        /// </summary>
        public List<int> MemorijskaLokacijaDownloadSlike = new List<int>();
        public List<int> LibraryIndeksDownloadSlike = new List<int>();

        //Parametri za dodavanje prelaza i animacija pri dohvatanju od displeja
        public List<int> MemorijskaLokacijaDownloadPrelazi = new List<int>();
        public List<int> LibraryIndeksDownloadPrelazi = new List<int>();
        public List<int> BrojFrejmovaDownloadPrelazi = new List<int>();

        public List<int> MemorijskaLokacijaDownloadAnimacije = new List<int>();
        public List<int> LibraryIndeksDownloadAnimacije = new List<int>();
        public List<int> BrojFrejmovaDownloadAnimacije = new List<int>();

        public List<int> MemorijskaLokacijaDownloadFontovi = new List<int>();
        public List<int> LibraryIndeksDownloadFontovi = new List<int>();

        //DODATO ZBOG CALLBACK-a unutar Thread-a za Load from display procedure
        //Da bi se sortirao ListaDODPosition
        public List<DisplejObjekat> DekompajliraniDO = new List<DisplejObjekat>();
        //DODATO ZBOG CALLBACK-a unutar Thread-a za Load from display procedure

        #region Scroll Horizontal
        //Dodato zbog myScrollBar-a u TimeLine-u
        public int iXScroll = 0;
        #endregion
        #endregion


        #region PasteBuffer data
        //Paste buffer za jedan display objekat
        public DisplejObjekat DOPasteBuffer;
        //Paste buffer za jedan display objekat

        //Paste buffer za jedan ili vise selektovanih display objekata
        public List<DisplejObjekat> CopyBufferTimeline = new List<DisplejObjekat>();
        /// <summary>
        /// Copy and paste buffers are separate list instances, so clearing one leaves the items in
        /// the other in place.
        /// </summary>
        public List<DisplejObjekat> PasteBufferTimeline = new List<DisplejObjekat>();

        /// <summary>
        /// Separate from the timeline buffers above, so DMV file entries and display objects are
        /// never mixed in one list.
        /// </summary>
        public List<DMVFile> CopyBufferDMVFile = new List<DMVFile>();
        public List<DMVFile> PasteBufferDMVFile = new List<DMVFile>();

        /// <summary>
        /// Library buffers, again two separate empty lists.
        /// </summary>
        public List<LibraryObjekat> CopyBufferLibrary = new List<LibraryObjekat>();
        public List<LibraryObjekat> PasteBufferLibrary = new List<LibraryObjekat>();
        #endregion

        #region Parametri za Source Code Libemp

        /// <summary>
        /// Both start false.
        /// </summary>
        public bool bSourceCode = false;
        public bool bMemoryMap = false;
        /// <summary>
        /// Each group node is built once, when the form is created, with its fixed English caption.
        /// </summary>
        System.Windows.Forms.TreeListViewItem grupaProject = new System.Windows.Forms.TreeListViewItem("Project");
        System.Windows.Forms.TreeListViewItem grupaExternalMemory = new System.Windows.Forms.TreeListViewItem("External Memory");
        System.Windows.Forms.TreeListViewItem grupaExternalMedia = new System.Windows.Forms.TreeListViewItem("Media");
        System.Windows.Forms.TreeListViewItem grupaExternalMediaFST = new System.Windows.Forms.TreeListViewItem("FST");
        System.Windows.Forms.TreeListViewItem grupaExternalMediaFAT = new System.Windows.Forms.TreeListViewItem("FAT");
        System.Windows.Forms.TreeListViewItem grupaExternalMediaAnimations = new System.Windows.Forms.TreeListViewItem("Animations");
        System.Windows.Forms.TreeListViewItem grupaExternalMediaWipes = new System.Windows.Forms.TreeListViewItem("Wipes");
        System.Windows.Forms.TreeListViewItem grupaExternalMediaImages = new System.Windows.Forms.TreeListViewItem("Images");
        System.Windows.Forms.TreeListViewItem grupaExternalFonts = new System.Windows.Forms.TreeListViewItem("Fonts");
        System.Windows.Forms.TreeListViewItem grupaInternalMemory = new System.Windows.Forms.TreeListViewItem("Internal Memory");
        System.Windows.Forms.TreeListViewItem grupaInternalLists = new System.Windows.Forms.TreeListViewItem("Lists");
        System.Windows.Forms.TreeListViewItem grupaInternalFonts = new System.Windows.Forms.TreeListViewItem("Fonts");
        /// <summary>
        /// The only group node without a matching sgrupa text field; its caption appears only here.
        /// </summary>
        System.Windows.Forms.TreeListViewItem grupaInternalSequencerLists = new System.Windows.Forms.TreeListViewItem("Sequencer Lists");
        #endregion


        /// <summary>
        /// Null until a bitmap is assigned.
        /// </summary>
        Bitmap memorymapfont;

        //Used to display wide fonts in display studio
        public bool bWideFonts = true;
        /// <summary>
        /// Both refresh flags start true.
        /// </summary>
        bool bOsveziTimeline = true;
        bool bOsveziLibrary = true;

        /// <summary>
        /// Starts true.
        /// </summary>
        bool bContinueLoad = true;
        #endregion

        #endregion

        #endregion

                
             

        #region Parametri za DragDrop

        //Indikatori kod Drag-Drop-a 
        public DisplejObjekat DOPredhodniDragEnter = null;
        /// <summary>
        /// All three drag-enter references start null.
        /// </summary>
        public LibraryObjekat LOPredhodniDragEnter = null;
        public DMVFile DMVFilePredhodniDragEnter = null;

        // Indikator za drugi sekvencijalni MouseMove event
        public bool bTimelineStart = false;

        /// <summary>
        /// Both offsets start at 0.
        /// </summary>
        public int iPomerajX = 0;   //za izracunavanje prevlacenja u libraru
        public int iPomerajY = 0;

        public int iSirinaSlikaDO = 0;
        public int iVisinaSlikaDO = 0;
        #endregion

        #region Displej objekti u Timeline-u

        //Promenljive za TimeLine
        public int iSirinaDisplejObjekta = 96;      //I 96 i 100 su dobri 
        /// <summary>
        /// Margin, visible count and start index all start at 0.
        /// </summary>
        public int iMargineDisplejObjekta = 0;
        public int iBrojVidljivihDisplejObjekata = 0;
        public int iPocetniDisplejObjekat = 0;
        #endregion Displej objekti u Timeline-u

        #region ScrollBar i TimeLine FLP

        // MyScrollBar
        public int iPomerajSkrolBara = 0;
        /// <summary>
        /// Starts at 0.
        /// </summary>
        public int iSirinaFLPa = 0;

        #endregion

        #region IzmenaDimenzijeAnimacijeiPrelaza

        /// <summary>
        /// Resizing starts off, with a divisor of 0 and bUmanji false.
        /// </summary>
        public bool bIzmeniDimenzijeAnimacijePrelazi = false;
        public int iDeliteljAnimacijePrelazi = 0;
        public bool bUmanji = false;

        /// <summary>
        /// Null until a Graphics object is assigned.
        /// </summary>
        Graphics eLO = null;
        /// <summary>
        /// IntPtr is a value type, so these fields start as IntPtr.Zero, not null.
        /// </summary>
        IntPtr pTargetLO;
        IntPtr pSourceLO;
        IntPtr pOrigLO;
        IntPtr pNewLO;

        /// <summary>
        /// A second set with the same shape as the LO fields, so values held in one set are not
        /// overwritten by work on the other.
        /// </summary>
        Graphics eDO = null;
        IntPtr pTargetDO;
        IntPtr pSourceDO;
        IntPtr pOrigDO;
        IntPtr pNewDO;
        #endregion

        #region COM parametri

        //Flag used for checking whether we read complete data from COM port
        public byte[] bReceivedCOM = new byte[0];
        /// <summary>
        /// Starts at 0.
        /// </summary>
        public int iProcitano = 0;
        /// <summary>
        /// Starts false.
        /// </summary>
        public bool bOcitaoCOM = false;

        /// <summary>
        /// Both counters start at 0.
        /// </summary>
        public int iBrojacCekanjaCOM = 0;
        public int iBrojacPonavljanjaCOM = 0;
        /// <summary>
        /// Starts true.
        /// </summary>
        public bool bENQReading = true;

        #endregion COM parametri

        #region Punjenje Timeline-a

        //U punjenju time line-a mora ovo da se zna
        public string sDDSFile = "";
        #endregion Punjenje Timeline-a

        #region startLoadDisplayStuff
        /// <summary>
        /// Both start null; no thread exists here until one is created.
        /// </summary>
        ThreadStart tredstartLoadDisplay = null;
        public Thread tredLoadDisplay = null;
        #endregion startLoadDisplayStuff

        #region Parametri za copy, nisu ti kursori
        /// <summary>
        /// The defaults give focus to the library and not to the timeline; nothing here keeps the
        /// two flags opposite.
        /// </summary>
        public bool bLibraryFocus = true;
        public bool bTimelineFocus = false;
        #endregion

        #region Embedded Wipe

        /// <summary>
        /// Both embedded wipe arrays start null, so their length is set only when they are created.
        /// </summary>
        public int[] iEmbeddedWipeType = null;
        public string[] sEmbeddedWipeName = null;

        #endregion

        #region One Wire parameters

        //Update parameter checks if the incoming packet has one wire header.
        public bool bOneWireCommunication = false;

        /// <summary>
        /// Defaults to 64.
        /// </summary>
        public int iPacketSize = 64;

        /// <summary>
        /// Starts at 0.
        /// </summary>
        public int iLoadStatusRBR = 0;

        //It appears to work even with timeout = 1 but I left twenty for sufety.
        public int iOneWireTimeout = 20;
        #endregion

        #region TestniParametri
        /// <summary>
        /// Static, so these three values are shared by every MainForm instance and keep their
        /// values for the whole process, even across forms.
        /// </summary>
        public static bool BufferSizeTestCompleted = false;
        public static int Read256Count = 0;
        public static int BundleBytes = 0;
        #endregion

        #region Promenljive za Scheduler


        /// <summary>
        /// English defaults for scheduler texts; being public and not readonly, they can be
        /// replaced at run time.
        /// </summary>
        public string sSchedulerEveryDay = "Every Day";
        public string sSchedulerWeekends = "Weekends";
        public string sSchedulerWorkdays = "Workdays";
        public string sSchedulerMondays = "Mondays";
        public string sSchedulerTuesdays = "Tuesdays";
        public string sSchedulerWednesdays = "Wednesdays";
        public string sSchedulerThursdays = "Thursdays";
        public string sSchedulerFridays = "Fridays";
        public string sSchedulerSaturdays = "Saturdays";
        public string sSchedulerSundays = "Sundays";
        public string sSchedulerSet = "Set";
        public string sSchedulerInsert = "Insert";
        #endregion

        #region Promenljive za indeks poslednjeg jezika

        //Straga za zadnji jezik da bi se sigurno slozili tabovi u svakom jeziku 
        public int iPoslednjiIndeksJezika = 0;
        #endregion






        #region Promenljive za DMNet Monitor u DisplayStudio3.0

        /// <summary>
        /// 16e-3 is the double 0.016.
        /// </summary>
        public double dTrajanjeFrejma = 16e-3;
        #endregion






        #region Promenljive za Scheduler

        /// <summary>
        /// Null until a node is assigned.
        /// </summary>
        public TreeListViewItem tnZadnjiSelektovaniTimelineNode = null;
        #endregion



        #region Sequencer

        /// <summary>
        /// Starts false.
        /// </summary>
        public bool bSekvencerMod = false;

        /// <summary>
        /// The three counters start at 0.
        /// </summary>
        public int iBrojSekvencerEfekata = 0;
        public int iBrojScena = 0;
        public int iBrojPodprograma = 0;
        /// <summary>
        /// Created empty rather than null.
        /// </summary>
        public List<SekvencerPodprogramParametri> listaSekvencerEfekata = new List<SekvencerPodprogramParametri>();

        //Sekvencer
        public TabPageCaptionDisplay tabSequencer;
        /// <summary>
        /// These three references start null; nothing here creates them.
        /// </summary>
        public TreeListViewItem tnSekvence;
        public TabControlSequencer tabControlSekvencer;
        public FlowLayoutPanelSequencer flpSequences;
        /// <summary>
        /// Created with the form, but nothing here adds it to any Controls collection.
        /// </summary>
        TextBox tbxTabCaptionPlaceHolderSekvencer = new TextBox();

        /// <summary>
        /// Starts at 0.
        /// </summary>
        public int iBrojacSekvencerListi = 0;
        /// <summary>
        /// Starts at 1, not 0.
        /// </summary>
        public int iSekvencerKonfiguracija = 1;
        /// <summary>
        /// Starts as an empty string.
        /// </summary>
        public string sSekvencerKonfiguracijaIme = "";
        /// <summary>
        /// All five sequencer lists start null, not empty, so each has to be created before Add,
        /// Count or foreach is used on it.
        /// </summary>
        List<SekvencerPodprogramParametri> listaSEK = null;
        List<byte[]> listaScene = null;
        public List<SekvencerPodprogram> listaPodprogrami = null;
        public List<string> listaKomandi = null;
        public List<byte> listaVrednostiKomandi = null;

        /// <summary>
        /// The two defaults differ by a factor of ten: 1000 here and 100 in the next field.
        /// </summary>
        public int iSequencerPeriod = 1000;
        public int iSequencerPeriod100ms = 100;
        //Promenljive za komande sekvencera
        //X Source Code,  X Display Studio,  X Displej simulacija
        //X nova
        public string sCommandSetChannel = "";
        /// <summary>
        /// Every command text in this group starts as an empty string.
        /// </summary>
        public string sCommandEndOfSequence = "";
        public string sCommandGoBack = "";
        public string sCommandFadeInAll = "";
        public string sCommandGoto = "";
        public string sCommandIfTimer1Sec = "";
        public string sCommandCall = "";
        public string sCommandRollChannels = "";
        public string sCommandMoveChannels = "";
        public string sCommandSetScene = "";
        public string sCommandFadeInRange = "";
        public string sCommandFadeScene = "";
        public string sCommandShift3Channels = "";
        public string sCommandFadeInScene = "";
        public string sCommandFadeOutScene = "";
        public string sCommandSetSequencerPeriod = "";
        public string sCommandSetTimer = "";
        public string sCommandSetParameter = "";
        public string sCommandSetTimer100ms = "";
        public string sCommandIfTimer100ms = "";
        public string sCommandCheckChannelValueAndJumpIfNotInRange = "";
        public string sCommandDecVariableAndJumpIfNotZero = "";
        public string sCommandSetFadeIn = "";
        public string sCommandSetFadeOut = "";

        /// <summary>
        /// Each of these 24 byte codes has a string field of the same name above, though not in the
        /// same order. All start at 0, so until they are set every command has the same code.
        /// </summary>
        public byte bCommandSetChannel = 0;
        public byte bCommandEndOfSequence = 0;
        public byte bCommandGoBack = 0;
        public byte bCommandFadeInAll = 0;
        public byte bCommandGoto = 0;
        public byte bCommandIfTimer1Sec = 0;
        public byte bCommandFadeInScene = 0;
        public byte bCommandFadeOutScene = 0;
        public byte bCommandCall = 0;
        public byte bCommandRollChannels = 0;
        public byte bCommandMoveChannels = 0;
        public byte bCommandSetScene = 0;
        public byte bCommandFadeInRange = 0;
        public byte bCommandFadeScene = 0;
        public byte bCommandShift3Channels = 0;
        public byte bCommandSetSequencerPeriod = 0;
        public byte bCommandSetTimer = 0;
        public byte bCommandSetParameter = 0;
        public byte bCommandSetTimer100ms = 0;
        public byte bCommandIfTimer100ms = 0;
        public byte bCommandCheckChannelValueAndJumpIfNotInRange = 0;
        public byte bCommandDecVariableAndJumpIfNotZero = 0;
        public byte bCommandSetFadeIn = 0;
        public byte bCommandSetFadeOut = 0;

        /// <summary>
        /// All sequencer memory addresses and counts start at 0.
        /// </summary>
        public int iScenesAddr = 0;
        public int iScenesCnt = 0;
        public int iSeqMemAddr = 0;
        public int iSeqMemSize = 0;
        public int iSeqListAddr = 0;
        public int iSeqListCnt = 0;
        public int iSeqListLoaded = 0;
        /// <summary>
        /// Both display flags start true.
        /// </summary>
        public bool bShowDisplayInSequencerMode = true;
        public bool bShowSequencesInSequencerMode = true;
        /// <summary>
        /// 256 channels means channel numbers 0 through 255, which fit in a single byte; the
        /// parameter limit has the same default of 256.
        /// </summary>
        public int iBrojKanalaSekvencera = 256;
        public int iMaksimalniBrojParametaraSekvencera = 256;
        /// <summary>
        /// Stored as decimal, so a version such as 1.1 is kept exactly.
        /// </summary>
        public decimal dSekvencerVerzija = 1;
        /// <summary>
        /// Created empty rather than null.
        /// </summary>
        public List<string> listaImenaSekvencerskihKonfiguracija = new List<string>();
        /*
        * Enumeracija listi za Sekvencer
        */
        public enum SequencerEnumeracijaListi
        {
           /// <summary>
           /// The values run SEK = 0 through VREDNOSTIKOMANDI = 4, in the same order as the fields
           /// listaSEK, listaScene, listaPodprogrami, listaKomandi and listaVrednostiKomandi
           /// declared above.
           /// </summary>
           SEK = 0, SCENE, PODPROGRAMI, KOMANDE, VREDNOSTIKOMANDI
        }

        #endregion

        #region Promenljive za Timeline

        /// <summary>
        /// An int, so it can only hold whole units.
        /// </summary>
        public int iSirinaJediniceVremenskeLinije = 50;	    // 1sec

        #endregion




        #region Promenljive za bit depth
        /// <summary>
        /// Colour depth and base colour count start at 1; the Ocitano pair below is separate and
        /// also starts at 1.
        /// </summary>
        public int iDubinaBoje = 1;
        public int iBrojOsnovnihBoja = 1;
        public int iDubinaBojeOcitano = 1;
        public int iBrojOsnovnihBojaOcitano = 1;
        #endregion

        #region Fast Rolling

        /// <summary>
        /// Both flags start false.
        /// </summary>
        public bool bFastRolling = false;
        public bool bFastRollingAlwaysOff = false;
        #endregion

        #region Extended flash memory

        /// <summary>
        /// Null until assigned; it is not an empty array.
        /// </summary>
        public byte[] bOcitaniPodaciIzSOH = null;

        #endregion

        #region Parametri za dohvatanje promenljivih panela u kompajler

        #region Parametri za Ograniceni displej

        /// <summary>
        /// These four lists start empty; nothing in their declarations keeps their lengths equal.
        /// </summary>
        public List<Int32> listaIndeksaPromenljivihPanela = new List<Int32>();
        public List<Int32> listaVrednostiPromenljivihPanela = new List<Int32>();
        public List<Int32> listaKoordinatnihOsaPromenljivihPanela = new List<Int32>();
        public List<Int32> listaPromeneVrednostiPromenljivihPanela = new List<Int32>();
        /// <summary>
        /// Created empty.
        /// </summary>
        public List<SlowRollingText> listaSlowRollingTekstova = new List<SlowRollingText>();

        /// <summary>
        /// All three counters start at 0.
        /// </summary>
        public int iBrojacSvihTekstova = 0;
        public int iBrojacSvihSlowRollingTekstova = 0;
        public int iIndeksPredhodnogTeksta = 0;
        #region Paste Buffer parametri
        /// <summary>
        /// The resolution-changed flag starts false with both sizes 0, and the type starts at BW.
        /// </summary>
        public bool bPasteBufferPromenjenaRezolucija = false;
        public MainForm.TipDispleja sPasteBufferTipDispleja = MainForm.TipDispleja.BW;
        public int iPasteBufferSirinaDispleja = 0;
        public int iPasteBufferVisinaDispleja = 0;
        /// <summary>
        /// Two separate lists, so fonts and encodings are stored apart and nothing here keeps their
        /// lengths equal.
        /// </summary>
        public List<string> listaFontovaPasteBuffer = new List<string>();
        public List<int> listaEnkodingaFontovaPasteBuffer = new List<int>();

        #region Parameri za Original Color
        public byte bTColor = 30;
        public byte bTRSColor = 28;
        /// <summary>
        /// Each table has 256 entries, one for every possible byte value 0 through 255, so any byte
        /// can be used as an index. All entries are 0 until filled.
        /// </summary>
        public byte[] bRGBKonverzijaRED = new byte[256];
        public byte[] bRGBKonverzijaGREEN = new byte[256];
        public byte[] bRGBKonverzijaBLUE = new byte[256];
        /// <summary>
        /// The three inverse tables have the same 256-entry size, so they can also be indexed
        /// directly by any byte value.
        /// </summary>
        public byte[] bRGBKonverzijaInverzniRED = new byte[256];
        public byte[] bRGBKonverzijaInverzniGREEN = new byte[256];
        public byte[] bRGBKonverzijaInverzniBLUE = new byte[256];

        #endregion Parameri za Original Color

        #endregion Paste Buffer parametri

        #endregion Parametri za ograniceni displej


        #region Promenljive za podesavanjem podesaka desnck na Timeline meniju
        /// <summary>
        /// Defaults to 128, with a ratio of 1.
        /// </summary>
        public int iFramePeriod = 128;
        public int iFramePeriodRatio = 1;

        #endregion Podesavanje DisplaObjekta preko desnog klika na Timeline-u

        #endregion Parametri za dohvatanje promenljivih panela u kompajler
        #region Promenljive za keep last window location

        //Za prikaz poslednje pozicije TraceTools forme
        public Point locationPoslednjaLokacija;   //Za prikaz poslednje pozicije TimeLine 3 forme
        #endregion

        #region Promenljive za maksimalni mogući broj lista.

        /// <summary>
        /// Defaults to 32, the same as iListPointersCount but held separately.
        /// </summary>
        public int iMaximumNumberOfLists = 32;

        #endregion

        #region Promenljive za search at timeline
        /// <summary>
        /// Created empty.
        /// </summary>
        public List<int> index = new List<int>();

        #endregion

        #region Promenljive za snimanje projekta. 

        // Objekat sa svim parametrima koji se snimaju u .dmv fajl
        public DisplejObjekat currDSobj;  // Global Display Studio object
        /// <summary>
        /// Null until a text property object is assigned.
        /// </summary>
        public PropText currPropText;	// Current prop text
        #endregion




        #region Promenljive za Sekvencer
        public Excel.Application sql;
        #endregion

        #region disable tresh

        /// <summary>
        /// Of the same type as dmvController but a separate field; both start null.
        /// </summary>
        public LORSATROController ddsController;

        /// <summary>
        /// Starts as string.Empty rather than null, unlike sMasterIPAddress.
        /// </summary>
        public string ipAddress = string.Empty;

    #endregion
        /// <summary>
        /// All three Excel references start null, and nothing here creates them.
        /// </summary>
        public Excel.Application excelApp;
        public Excel.Workbook workBook;
        public Excel.Worksheet workSheet;
    }
}
