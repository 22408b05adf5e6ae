/*
 * Prepares the main window before it is first shown. The constructor gives a long run of fields
 * their starting values and English texts, then builds the designer controls. Next it creates one
 * folder control and one media button for each numbered subdirectory of the Data folder, starts
 * the multimedia timer and restores the recent-file menu from the registry. It reads saved
 * settings to choose the display color type, then loads configuration, library media, languages,
 * fonts and, only in sequencer mode, the sequencer commands and configuration. It ends by starting
 * an empty project and opening a file named on the command line.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.DataVisualization.Charting;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Media;
using System.Text;
using System.Runtime.ExceptionServices;
using System.Reflection;
using System.Net;
using System.Net.Sockets;
using LORSATRO;
using System.Xml.Serialization;

using System.Runtime.Serialization.Formatters.Binary;
using System.Net.NetworkInformation;
using System.Xml.Linq;





using DisplayStudio2017.Properties;
using System.Runtime.CompilerServices;
using Microsoft.Win32;

using static DisplayStudio2017.Utils;

namespace DisplayStudio2017
{
    /// <summary>
    /// The main form class.
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// Takes the command-line arguments; only args[0] is looked at, and only as the very last
        /// step, so any file it names is opened after the library, fonts, languages and empty
        /// project are ready. The constructor runs in three stages: plain field assignments,
        /// control creation and wiring, then a fixed run of loading and setup calls.
        /// </summary>
        public MainForm(string[] args)
        {
            // All field defaults are assigned before InitializeComponent and the setup calls
            // below, so every later step in this constructor finds a value already in place.
            connected = false;
            isDroppedInTimeline = false;
            isDragging = false;
            isOldFirmewareType = false;
            deviceParameters = new Parametri_v2();
            // The UDP and serial receive buffers both start at the same size of 40.
            UDP51812RecBuffSize = 40;
            SerialRecBuffSize = 40;
            currentDDSFileName = "";
            // These counters and pointers start at -1, not 0, unlike tslPanelMemory just below,
            // which starts at 0.
            iSignCFG = -1;
            bTRS = true;
            bTrueColor16 = false;
            bNewPanels = false;
            TptListPointers = -1;
            TptPanelPointers = -1;
            TptPanelMemory = -1;
            tslPanelMemory = 0;
            bTableFieldSet = false;
            bSeqSemaphore = false;
            bTableReadFinished = false;
            processedTable = null;
            bTableReadError = false;
            dev_suported_types = new List<int>();
            bNeBrisiSekvencerskeListe = false;
            maxNumberOfDynamicPanels = 0;
            // The tick frequency is given to mmtimer as its Period when the timer is started
            // further down, after the Data folder controls have been built.
            TickFrequency = 1;
            mmtimer = new Multimedia.Timer();
            // The main loop is marked as suspended from the start.
            bMainLoopSuspended = true;
            // No language is selected yet. The English texts that follow are assigned before
            // UcitajJezike and Prevedi are called later in this constructor.
            sLanguage = null;
            sSwitchtoDisplayStudiomode = "Switch to Display Studio mode";
            sSwitchtoActivePanelsmode = "Switch to Active Panels mode";
            sError = "Error";
            sAddFont = "First add font";
            sNotEnoughMemory = "Error! Not enough memory";
            sNotEnoughMemoryMedia = "Not enough memory for media! Please remove some media elements";
            sNotEnoughMemoryFonts = "Not enough memory for fonts! Please remove some fonts";
            sNotEnoughMemoryLists = "Not enough memory for fonts! Please remove some lists";
            sRemoveElementsfromList = "Remove some elements from lists";
            sRemoveSchedulerActions = "Remove some actions from scheduler";
            sSaveProjectQuestion = "Do you want to save your project?";
            sSaveProject = "Save project";
            sImageDimensionsNotCompatibile = "Image dimension are not compatibile with display resolution!";
            sAnimationDimensionsNotCompatibile = "Animation dimension are not compatibile with display resolution!";
            sVerifyError = "Verify Error!";
            sVerifySuccessful = "Verify Successful!";
            sReadingParameters = "Reading parameters";
            sErrorInCommunication = "Error in communication";
            sPreparingMedia = "Preparing media";
            sPreparingCode = "Preparing code";
            sLoadingMedia = "Loading media";
            sLoadingCode = "Loading code";
            sResetDisplay = "Reset display";
            sVerifyExternal = "Verifing external memory";
            sVerifyInternal = "Verifing internal memory";
            sVerifyMemoryLocationError = "Verify error in memory location for";
            sReadingCode = "Reading Code";
            sReadingFonts = "Reading Fonts";
            sReadingMedia = "Reading Media";
            sAddingElements = "Adding Elements";
            sReadingActivePanels = "Reading Active Panels";
            sGroupAnimations = "Animations";
            sGroupWipes = "Wipes";
            sGroupImages = "Images";
            sGroupAllmedia = "All Media";
            sSummaryMedia = "Summary of all media";
            sGroupFonts = "Fonts";
            sSummaryFonts = "Summary of all fonts";
            sGroupLists = "Lists";
            sItemTexts = "Texts";
            sSummaryLists = "Summary of all lists";
            sListPanels = "List Panels";
            slabelText = "Text";
            slabelFormat = "Format";
            sFileDontExist = "File don't exist!";
            sFileError = "File error!";
            sHeight = "Height";
            sWidth = "Width";
            sImageFileResolutionNotProportional = "Image file resolution is not proportional to display resolution.";
            sDoYouWantToConvertThisFile = "Do you want to convert this file to display resolution?";
            sConvertThisFile = "Convert this file?";
            sAviFileResolutionNotProportional = "Avi file resolution is not proportional to display resolution.";
            sDDSFileVersion = "DDS File version";
            sIsNewerThan = "is newer than";
            sVersionDDS = "version";
            sCompatibilityConflict = "Compatibility conflict is possible. Open project file?";
            sWarning = "Warning";
            sDDSFileIsFor = "DDS File is for";
            sDisplayPropertiesSet = "and display properties are set to";
            sDoYouWantToAdjustResolution = "Do you want to adjust display resolution to the one in project file and open project file?";
            sAdjustResolution = "Adjust Resolution";
            sCantOpenCOMPort = "Can't open COM port";
            sComportAlreadyUsed = "Comport already used";
            sActivePanelsFirst = "You must add active panels first";
            sNoActivePanels = "No active panels";
            sDisplayResolutionIs = "Display resolution is";
            sDifferentResolution = "It is different from resolution set in project";
            sContinue = "Continue?";
            sWrongFSTTable = "Wrong FST table";
            sNoAnswerFromDisplay = "No answer from display!";
            sDownloadFinishedSuccessfully = "Download finished successfully";
            sFinished = "Finished";
            sDownloadError = "Download error";
            sSuccess = "Success";
            sFailure = "Failure";
            sPanelsWereSuccessfullyRead = "Panels were successfully read";
            sPanelsWereNOTSuccessfullyRead = "Panels were NOT successfully read";
            sFontChecksumError = "Font checksum error. Font not downloaded";
            sDeleteElementsText = "Do you want to delete elements from library?";
            sDeleteElementsCaption = "Delete elements?";
            sNotAllowed = "Not allowed";
            sWideFontsNotSupported = "This project contains wide fonts ( fonts wider than 8 pixels) which are not enabled. First enable wide fonts";
            sWideFontsErasedText = "Wide font(s) erased because wide fonts ( fonts wider than 8 pixels) are not enabled. Enable wide fonts first";
            sWideFontsErasedCaption = "Wide font(s) erased";
            sWideFontsInProjectNotSupportedbyDisplay = "This project contains wide fonts ( fonts wider than 8 pixels) which are not supported by display.";
            sWideFontsInProjectNotSupportedbyDisplayRemoveWideFonts = "This project contains wide fonts which are not supported by connected display. Please remove wide fonts from Fonts line";
            sWideFontsNotSupportedbyDisplay = "This device don't support wide fonts";
            sOpeningProject = "Opening project...";
            sLoadingFonts = "Loading fonts...";
            sLoadingImages = "Loading images...";
            sLoadingWipes = "Loading wipes...";
            sLoadingAnimations = "Loading animations...";
            sCompairingFonts = "Compairing fonts...";
            sAddingFonts = "Adding fonts...";
            sDecompressingImages = "Decompressing images...";
            sCompairingImages = "Compairing images...";
            sAddingImages = "Adding images...";
            sDecompressingWipes = "Decompressing wipes...";
            sCompairingWipes = "Compairing wipes...";
            sAddingWipes = "Adding wipes...";
            sDecompressingAnimations = "Decompressing animations...";
            sCompairingAnimations = "Compairing animations...";
            sAddingAnimations = "Adding animations...";
            sUpdatingLibrary = "Updating library...";
            sAddingFontList = "Adding font list...";
            sAddingProjectList = "Adding project list";
            sAddingScheduler = "Adding scheduler...";
            sSavingProject = "Saving project...";
            sWritingProjectList = "Writing project list";
            sWritingProjectFonts = "Writing project fonts";
            sWritingProjectScheduler = "Writing project scheduler";
            sWritingFonts = "Writing fonts...";
            sCompressingMedia = "Compressing media...";
            sWritingImages = "Writing images...";
            sWritingWipes = "Writing wipes...";
            sWritingAnimations = "Writing animations...";
            sWritingLists = "Writing lists...";
            sWritingProjectActivePanels = "Writing project active panels";
            sNoParameters = "No parameters detected";
            sCantOpenPort = "Can't open port ";
            sCantOpenSocket = "Can't open socket! Socket already used or no active ethernet interface.";
            sNoActiveEthernetInterface = "No active ethernet interface";
            sListName = "List";
            sTextName = "Text";
            sTimeName = "Time";
            sDateName = "Date";
            sTemperatureName = "Temperature";
            sOverwriteImageinLibraryText = "There is the image with same name in library. Do you want to overwrite image in library, otherwise image will be added as new image with different name";
            sOverwriteImageinLibraryCaption = "Overwrite image?";
            sOverwriteAnimationinLibraryText = "There is the animation with same name in library. Do you want to overwrite animation in library, otherwise animation will be added as new animation with different name";
            sOverwriteAnimationinLibraryCaption = "Overwrite animation?";
            sOverwriteWipeinLibraryText = "There is the wipe with same name in library. Do you want to overwrite wipe in library, otherwise wipe will be added as new wipe with different name";
            sOverwriteWipeinLibraryCaption = "Overwrite wipe?";
            sOverwriteFontinLibraryText = "There is the font with same name in library. Do you want to overwrite font in library, otherwise font from project will be added as new font with different name";
            sOverwriteFontinLibraryCaption = "Overwrite font?";
            sImportFontsText = "Please import font to library before editing";
            sImportFontsCaption = "Import font first";
            sErrorinAVIFile = "Error in avi file. Probably codec missing";
            sBaudrate = "Baudrate";
            sTCPError = "TCP Error";
            sCantConnecttoTCPPort = "Could not connect to TCP port on device! IP address:";
            sCantSendDatatoTCPPort = "Could not send data to TCP port on device! IP address:";
            sCantCloseTCPPort = "Could not close TCP port! Device IP address:";
            sWrongResolution = "Wrong resolution";
            sWrongResolutionAdjustDisplayResolution = "Wrong resolution! Please adjust project resolution to display resolution";
            sWrongColorType = "Wrong color type";
            sWrongColorTypeAdjustDisplayColorType = "Wrong color type! Please adjust project color type to display color type";
            sCantExportEmbeddedWipe = "You cannot export embedded wipe";
            sCantRenameEmbeddedWipe = "You cannot rename embedded wipe";
            sCantRemoveEmbeddedWipe = "You cannot remove embedded wipe";
            sCantEditEmbeddedWipe = "You cannot edit embedded wipe";
            sOpeningConnection = "Opening connection";
            sConnectionOpened = "Connection opened";
            sDisplayTurnedOff = "Display turned off";
            sLoadingActivePanels = "Loading active panels";
            sActivePanelsSuccessfullyLoaded = "Active panels successfully loaded";
            sActivePanelsNOTLoaded = "Active panels NOT loaded";
            sEmbeddedWipe = "Embedded";
            // Column captions for the active panels grid, each held in its own field.
            dgvAktivniPaneliPanel = "Panel"; //(21.03)
            dgvAktivniPaneliList = "List"; //(21.03)
            dgvAktivniPaneliShow = "Panel"; //(21.03)
            dgvAktivniPaneliWipe = "Wipe"; //(21.03)
            dgvAktivniPaneliWipeSpeed = "WipeSpeed"; //(21.03)            
            dgvAktivniPaneliEffect = "Effect"; //(21.03)
            dgvAktivniPaneliRollingSpeed = "Rolling Speed"; //(21.03)
            dgvAktivniPaneliFont = "Font";
            dgvAktivniPaneliZoom = "Zoom"; //(23.12)
            dgvAktivniPaneliFreeze = "Freeze (1/10 sec)"; //(23.12)
            dgvAktivniPaneliLoop = "Loop"; //(23.12)
            dgvAktivniPaneliBackground = "Background"; //(23.12)
            dgvAktivniPaneliTextRow = "Text Row"; //(21.03)
            // These captions carry the same texts as the TreeListViewItem groups created further
            // down. The Sequencer Lists group has no caption field here.
            sgrupaProject = "Project"; //(21.03)
            sgrupaExternalMemory = "External Memory"; //(21.03)
            sgrupaExternalMedia = "Media"; //(21.03)
            sgrupaExternalMediaFST = "FST"; //(21.03)
            sgrupaExternalMediaFAT = "FAT"; //(21.03)
            sgrupaExternalMediaAnimations = "Animations"; //(21.03)
            sgrupaExternalMediaWipes = "Wipes"; //(21.03)
            sgrupaExternalMediaImages = "Images"; //(21.03)
            sgrupaExternalFonts = "Fonts"; //(21.03)
            sgrupaInternalMemory = "Internal Memory"; //(21.03)
            sgrupaInternalLists = "Lists";//(21.03)
            sgrupaInternalFonts = "Fonts";//(21.03)            
            sDisplayDoesntSupportAllSchedulerEventTypes = "Display doesn't support all scheduler event types";
            sSequences = "Sequences";
            sRemoveSequencerScenes = "Please remove some sequencer scenes";
            sRemoveSequences = "Please remove some sequences";
            sRemoveLists = "Please remove some lists";
            sWritingProjectSequencerList = "Writing project seguencer lists";
            sDeviceSequencerConfiguration = "Device sequencer type different from current sequencer configuration.";
            sCurrent = "Current";
            sReadFromDevice = "Read From Device";
            sSequencerConfiguration = "Sequencer configuration";
            sSequencerConfigurationDontExist = "Sequencer configuration don't exist";
            sUsingSequencerConfiguration = "Using sequencer configuration";
            sDeviceDoesntSupportSequencerMode = "Device doesn't support sequencer mode. Sequences will not be loaded.";
            // Both font folder paths start empty and get their real values from Utils.DATA_FOLDER
            // near the end of this constructor.
            sPutanjaFontovi = "";            
            sPutanjaFontoviLegacy = "";
            iBrojSchedula = 0;
            // The scheduler list is created with room for 100 entries; this is a starting
            // capacity, not a limit.
            ListScheduler = new List<Scheduler>(100); //(2.11.4)
            bSaveProject = false;
            DOCopy = new DisplejObjekat();
            iBrojFontova = 0;
            fajloviFontovi = null;
            sFontovi = new List<string>();
            iFontEncodings = new List<int>();
            iFontEncodingsFlpFonts = new List<int>();
            // Code page 1252 is the Windows-1252 Western European encoding.
            defaultEnkoding = Encoding.GetEncoding(1252);
            // Six GIF frame arrays, each with a fixed length of 1000 entries.
            iGifBrFrAnimacija = new int[1000];
            iGifTrFrAnimacijaLibrary = new int[1000];
            iGifTrFrAnimacijaTimeline = new int[1000];
            iGifBrFrPrelaza = new int[1000];
            iGifTrFrPrelazaLibrary = new int[1000];
            iGifTrFrPrelazaTimeline = new int[1000];
            listOfPTRMedia = new List<UInt16>();
            Zadnjifolder = "";
            ZadnjiFolder_Atribut = "";
            ProjectFileName = "";
            tempZaFolder = false;
            cursorSlika = null;
            PODMVFile = null;
            POLibrary = null;
            POTimeline = null;
            POFonts = null;
            PoslednjiobjekatK = null;
            loaddisplayform = new LoadDisplayForm();
            loadfromdisplayform = new LoadFromDisplayForm();
            opensaveprojectprogress = new ProjectProgress();
            bVerifikacija = true;
            stream = null;
            bOcitaj = null;
            bmpFeedBack = null;
            // Starting memory layout values. Only the list pointer and list panel address/count,
            // the internal flash size, the block size and the flash size start non-zero.
            iListPointersAddr = 742;
            iListPointersCount = 32;
            iListPanelsAddr = 15774;
            iListPanelsCount = 256;
            iIntFlashAddr = 0;
            iIntFlashSize = 15000;
            iBlockSize = 264;
            iFlashSize = 4096;
            // Disk medium text and offset used as the starting default.
            sDiskMedium = "CPU FLASH";
            iDiskOffset = 0;
            iFontFlashAddr = 0;
            iFontTableAddr = 0;
            iFontTableCount = 0;
            iFontRAMAddr = 0;
            iFontRAMSize = 0;
            iListTimersAddr = 0;
            iListTimersCount = 0;
            iOcitanaSirina = 0;
            iOcitanaVisina = 0;
            iLargeFontSupport = 0;
            bListCompiled = null;
            // Five media arrays of the same fixed length, 10000, created together with the frame
            // counter for the current media.
            sNizMedija = new string[10000];
            iVrstaMedija = new int[10000];
            iSirinaMedija = new int[10000];
            iVisinaMedija = new int[10000];
            iBrojFrejmovaMedija = new int[10000];
            iBrojFrejmovaTrenutnogMedija = 0;
            elementiliste = new List<ElementiListe>();
            ListaSlika = new List<Image>();
            ListaPlivajucihSlika = new List<Image>();
            ListaAnimacija = new List<Image>();
            ListaAnimacijaIF = new List<IzdvajanjeFrejmova>();
            ListaAnimacija2 = new List<Image>();
            ListaPrelaza = new List<Image>();
            ListaPrelazaIF = new List<IzdvajanjeFrejmova>();
            ListaPrelaza2 = new List<Image>();
            iBitmapSirinaIzdvajanjeFrejma = 0;
            FrameIzdvajanjeFrejma = null;
            msIzdvajanjeFrejma = null;
            buffIzdvajanjeFrejma = null;
            buffIzdvajanjeFrejmaSaPromenomVelicine = null;
            iIndeksSlikeAnimTekst = 0;
            iIndeksDO = 0;
            iSirinaDispleja = 0;
            iVisinaDispleja = 0;
            iSirinaJednogDispleja = 0;
            iVisinaJednogDispleja = 0;
            iSirinaDisplejaSplitJedinica = 0;
            iVisinaDisplejaSplitJedinica = 0;
            sPutanja = "";
            fajloviSlike = null;
            fajloviPlivajuceSlike = null;
            fajloviAnimacije = null;
            fajloviPrelazi = null;
            iBrojSlika = 0;
            iBrojPlivajucihSlika = 0;
            iBrojAnimacija = 0;
            iBrojPrelaza = 0;
            iBrojPanela = 0;
            iBrojTekstova = 0;
            // The name arrays start empty rather than null, so their Length is 0 until filled.
            sSlike = new string[0];
            sAnimacije = new string[0];
            bNovi = true;
            bLibrary = true;
            iBrojac = 0; //(5.11)
            iBrojacListi = 0;
            htTimeline = new Hashtable();
            sourceindex = 0;
            // Pixel color and the background RGB components all start at 255, which is white.
            BojaPiksela = Color.FromArgb(255, 255, 255);
            preview = null;
            bLastFrame = null;
            bKrst = false;
            bSegmentacijaDispleja = false;
            iSirinaSegmenta = 0;
            iVisinaSegmenta = 0;
            // Stored as a double with the value 2.
            dOdnosRazmakRazdvajac = 2;
            RbojaPozadine = 255;
            GbojaPozadine = 255;
            BbojaPozadine = 255;
            TimeLineSelectedIndex = 0;
            TimeLineSelectedIndexStari = 0;
            // A single display, one across and one down, at position 0,0. sDeviceIPaddresses gets
            // exactly one slot, which is later filled from Settings.Default.IPAddress.
            iNumOfDisplays = 1;
            iNumofVerticalDisplays = 1;
            iNumofHorizontalDisplays = 1;
            iVerticalDisplay = 0;
            iHorizontalDisplay = 0;
            sDeviceIPaddresses = new String[1];
            sMasterIPAddress = null;
            iNizSirinaDispleja = null;
            iNizVisinaDispleja = null;
            bMasterSlaveFlag = false;
            // The floating width and height lists pair a string key with an int value.
            floatingFileNames = new List<string>();
            floatingWidthsList = new List<KeyValuePair<string, int>>();
            floatingHeightsList = new List<KeyValuePair<string, int>>();
            verzijaEksternogFlesa = 2; //(20.02)
            bOpenFile = false;
            // TRS compression starts switched on, matching bTRS above.
            TRSKompresija = true; //(27.03)
            sDisplayStudioVersion = "Display Studio 2017"; //(5.05)
            iDisplayStudioMajorVersion = 0;
            iDisplayStudioMinorVersion = 0;
            iBrojUgradjenihPrelaza = 4; //(16.02)
            tsMainLoop = null;
            tredMainLoop = null;
            tsLoadFromDisplayProgres = null;
            tredLoadFromDisplayProgres = null;
            tsLoadFromDisplayProgres1 = null;
            tredLoadFromDisplayProgres1 = null;
            tsOpenProjectProgres = null;
            tredOpenProjectProgres = null;
            fsUpisivanje = null;
            fsVerifikacija = null;
            bListCompiledDownload = null;
            fsOcitavanje = null;
            iUkupno = 0;
            MemorijskaLokacijaDownloadSlike = new List<int>();
            LibraryIndeksDownloadSlike = new List<int>();
            // Separate lists for wipes, animations and fonts, each paired with a library index
            // list. Wipes and animations also keep a frame count list.
            MemorijskaLokacijaDownloadPrelazi = new List<int>();
            LibraryIndeksDownloadPrelazi = new List<int>();
            BrojFrejmovaDownloadPrelazi = new List<int>();
            MemorijskaLokacijaDownloadAnimacije = new List<int>();
            LibraryIndeksDownloadAnimacije = new List<int>();
            BrojFrejmovaDownloadAnimacije = new List<int>();
            MemorijskaLokacijaDownloadFontovi = new List<int>();
            LibraryIndeksDownloadFontovi = new List<int>();
            DekompajliraniDO = new List<DisplejObjekat>();
            iXScroll = 0;
            // Copy and paste buffers come in pairs, one pair each for timeline objects, DMV files
            // and library objects. All start empty.
            CopyBufferTimeline = new List<DisplejObjekat>();
            PasteBufferTimeline = new List<DisplejObjekat>();
            CopyBufferDMVFile = new List<DMVFile>();
            PasteBufferDMVFile = new List<DMVFile>();
            CopyBufferLibrary = new List<LibraryObjekat>();
            PasteBufferLibrary = new List<LibraryObjekat>();
            bSourceCode = false;
            bMemoryMap = false;
            // Tree groups for the memory view. Each is created once here with its English caption.
            grupaProject = new TreeListViewItem("Project");
            grupaExternalMemory = new TreeListViewItem("External Memory");
            grupaExternalMedia = new TreeListViewItem("Media");
            grupaExternalMediaFST = new TreeListViewItem("FST");
            grupaExternalMediaFAT = new TreeListViewItem("FAT");
            grupaExternalMediaAnimations = new TreeListViewItem("Animations");
            grupaExternalMediaWipes = new TreeListViewItem("Wipes");
            grupaExternalMediaImages = new TreeListViewItem("Images");
            grupaExternalFonts = new TreeListViewItem("Fonts");
            grupaInternalMemory = new TreeListViewItem("Internal Memory");
            grupaInternalLists = new TreeListViewItem("Lists");
            grupaInternalFonts = new TreeListViewItem("Fonts");
            grupaInternalSequencerLists = new TreeListViewItem("Sequencer Lists");
            memorymapfont = null;
            // Wide fonts start enabled.
            bWideFonts = true; //(10.04)
            bOsveziTimeline = true;
            bOsveziLibrary = true; //(9.09)
            bContinueLoad = true;
            DOPredhodniDragEnter = null;
            LOPredhodniDragEnter = null;
            DMVFilePredhodniDragEnter = null;
            iPomerajX = 0;
            iPomerajY = 0;
            iSirinaSlikaDO = 0;
            iVisinaSlikaDO = 0;
            // Display object width starts at 96 and its margin at 0.
            iSirinaDisplejObjekta = 96;
            iMargineDisplejObjekta = 0;
            iBrojVidljivihDisplejObjekata = 0;
            iPocetniDisplejObjekat = 0;
            iPomerajSkrolBara = 0;
            iSirinaFLPa = 0;
            bIzmeniDimenzijeAnimacijePrelazi = false;
            iDeliteljAnimacijePrelazi = 0;
            bUmanji = false;
            eLO = null;
            // new nint() gives a native-sized integer with the value zero, so all eight pointer
            // fields start at zero.
            pTargetLO = new nint();
            pSourceLO = new nint();
            pOrigLO = new nint();
            pNewLO = new nint();
            eDO = null;
            pTargetDO = new nint();
            pSourceDO = new nint();
            pOrigDO = new nint();
            pNewDO = new nint();
            // The COM receive buffer starts as an empty array rather than null, so its Length can
            // be read before anything is received.
            bReceivedCOM = new byte[0];
            iProcitano = 0;
            bOcitaoCOM = false;
            iBrojacCekanjaCOM = 0;
            iBrojacPonavljanjaCOM = 0;
            bENQReading = true;
            sDDSFile = "";
            tredstartLoadDisplay = null;
            tredLoadDisplay = null;
            bLibraryFocus = true;
            bTimelineFocus = false;
            iEmbeddedWipeType = null;
            sEmbeddedWipeName = null;
            bOneWireCommunication = false;
            // Packet size 64 and one-wire timeout 20 are starting values; one-wire communication
            // itself starts off.
            iPacketSize = 64;
            iLoadStatusRBR = 0;
            iOneWireTimeout = 20;
            // English scheduler texts, set before UcitajJezike and Prevedi are called.
            sSchedulerEveryDay = "Every Day";
            sSchedulerWeekends = "Weekends";
            sSchedulerWorkdays = "Workdays";
            sSchedulerMondays = "Mondays";
            sSchedulerTuesdays = "Tuesdays";
            sSchedulerWednesdays = "Wednesdays";
            sSchedulerThursdays = "Thursdays";
            sSchedulerFridays = "Fridays";
            sSchedulerSaturdays = "Saturdays";
            sSchedulerSundays = "Sundays";
            sSchedulerSet = "Set";
            sSchedulerInsert = "Insert";
            iPoslednjiIndeksJezika = 0;
            dTrajanjeFrejma = 0.016; //(9.02)
            tnZadnjiSelektovaniTimelineNode = null;
            // Sequencer mode starts off. ProveraSekvencerModa, called later, decides the value
            // that the sequencer steps below depend on.
            bSekvencerMod = false; //(20.03)
            iBrojSekvencerEfekata = 0;
            iBrojScena = 0;
            iBrojPodprograma = 0;
            listaSekvencerEfekata = new List<SekvencerPodprogramParametri>();
            tabSequencer = null;
            tnSekvence = null;
            tabControlSekvencer = null;
            flpSequences = null;
            // A TextBox is created here instead of being left null.
            tbxTabCaptionPlaceHolderSekvencer = new TextBox();
            iBrojacSekvencerListi = 0;
            iSekvencerKonfiguracija = 1;
            sSekvencerKonfiguracijaIme = "";
            listaSEK = null;
            listaScene = null;
            listaPodprogrami = null;
            listaKomandi = null;
            listaVrednostiKomandi = null;
            // Both sequencer periods start at a fixed value: 1000 for iSequencerPeriod and 100 for
            // iSequencerPeriod100ms.
            iSequencerPeriod = 1000;
            iSequencerPeriod100ms = 100;
            // Sequencer command names start empty and their byte codes start at 0.
            // UcitajSekvencerKomande, which is called further down only when bSekvencerMod is
            // true, is the only later step that could set them, so outside sequencer mode they
            // keep these values.
            sCommandSetChannel = "";
            sCommandEndOfSequence = "";
            sCommandGoBack = "";
            sCommandFadeInAll = "";
            sCommandGoto = "";
            sCommandIfTimer1Sec = "";
            sCommandCall = "";
            sCommandRollChannels = "";
            sCommandMoveChannels = "";
            sCommandSetScene = "";
            sCommandFadeInRange = "";
            sCommandFadeScene = "";
            sCommandShift3Channels = "";
            sCommandFadeInScene = "";
            sCommandFadeOutScene = "";
            sCommandSetSequencerPeriod = "";
            sCommandSetTimer = "";
            sCommandSetParameter = "";
            sCommandSetTimer100ms = "";
            sCommandIfTimer100ms = "";
            sCommandCheckChannelValueAndJumpIfNotInRange = "";
            sCommandDecVariableAndJumpIfNotZero = "";
            sCommandSetFadeIn = "";
            sCommandSetFadeOut = "";
            bCommandSetChannel = 0;
            bCommandEndOfSequence = 0;
            bCommandGoBack = 0;
            bCommandFadeInAll = 0;
            bCommandGoto = 0;
            bCommandIfTimer1Sec = 0;
            bCommandFadeInScene = 0;
            bCommandFadeOutScene = 0;
            bCommandCall = 0;
            bCommandRollChannels = 0;
            bCommandMoveChannels = 0;
            bCommandSetScene = 0;
            bCommandFadeInRange = 0;
            bCommandFadeScene = 0;
            bCommandShift3Channels = 0;
            bCommandSetSequencerPeriod = 0;
            bCommandSetTimer = 0;
            bCommandSetParameter = 0;
            bCommandSetTimer100ms = 0;
            bCommandIfTimer100ms = 0;
            bCommandCheckChannelValueAndJumpIfNotInRange = 0;
            bCommandDecVariableAndJumpIfNotZero = 0;
            bCommandSetFadeIn = 0;
            bCommandSetFadeOut = 0;
            // Sequencer memory addresses, sizes and counts all start at zero.
            iScenesAddr = 0;
            iScenesCnt = 0;
            iSeqMemAddr = 0;
            iSeqMemSize = 0;
            iSeqListAddr = 0;
            iSeqListCnt = 0;
            iSeqListLoaded = 0;
            bShowDisplayInSequencerMode = true;
            bShowSequencesInSequencerMode = true;
            // Channel and parameter limits for the sequencer both start at 256.
            iBrojKanalaSekvencera = 256;
            iMaksimalniBrojParametaraSekvencera = 256;
            // 1M is a decimal literal, so the sequencer version is held as a decimal, not a
            // double.
            dSekvencerVerzija = 1M;
            listaImenaSekvencerskihKonfiguracija = new List<string>();
            // The default color depth of 1 with 1 base color matches the BW case. The
            // Settings.Default.TipDispleja checks further down raise these to 8/1 for Grayscale or
            // 24/3 for RGB.
            iSirinaJediniceVremenskeLinije = 50;
            iDubinaBoje = 1;
            iBrojOsnovnihBoja = 1;
            iDubinaBojeOcitano = 1;
            iBrojOsnovnihBojaOcitano = 1;
            bFastRolling = false;
            bFastRollingAlwaysOff = false;
            bOcitaniPodaciIzSOH = null;
            listaIndeksaPromenljivihPanela = new List<int>();
            listaVrednostiPromenljivihPanela = new List<int>();
            listaKoordinatnihOsaPromenljivihPanela = new List<int>();
            listaPromeneVrednostiPromenljivihPanela = new List<int>();
            listaSlowRollingTekstova = new List<SlowRollingText>();
            iBrojacSvihTekstova = 0;
            iBrojacSvihSlowRollingTekstova = 0;
            iIndeksPredhodnogTeksta = 0;
            bPasteBufferPromenjenaRezolucija = false;
            iPasteBufferSirinaDispleja = 0;
            iPasteBufferVisinaDispleja = 0;
            // The paste buffer display type starts as BW, with its width and height at 0.
            sPasteBufferTipDispleja = MainForm.TipDispleja.BW;
            listaFontovaPasteBuffer = new List<string>();
            listaEnkodingaFontovaPasteBuffer = new List<int>();
            bTColor = 30;
            bTRSColor = 28; //due to timing issues in RGB computation, needs more processor time.
            // Six lookup tables of 256 entries each, one entry for every byte value 0 to 255, for
            // the red, green and blue channels and their inverse tables. They are allocated here,
            // before RacunajGammaKorekciju is called.
            bRGBKonverzijaRED = new byte[256];
            bRGBKonverzijaGREEN = new byte[256];
            bRGBKonverzijaBLUE = new byte[256];
            bRGBKonverzijaInverzniRED = new byte[256];
            bRGBKonverzijaInverzniGREEN = new byte[256];
            bRGBKonverzijaInverzniBLUE = new byte[256];
            // Frame period starts at 128 with a ratio of 1.
            iFramePeriod = 128;
            iFramePeriodRatio = 1;
            locationPoslednjaLokacija = new Point();
            iMaximumNumberOfLists = 32; //maximum number of lists is 32 because list number is saved in 5 bits in panel desriptor
            index = new List<int>();
            currDSobj = null;
            currPropText = null;
            deviceSerialNumber = "";
            // The IP address starts as an empty string, unlike sMasterIPAddress, which starts
            // null.
            ipAddress = string.Empty;
            com = null;
            panelMemoryPos = 0;
            uncompressedLogIndex = 0;
            firstRun = true;
            testDellType = 0;
            testDelIndex = 0;
            mtError = false;
            testListFileType = 22;
            currFileList = new List<LORSATROController.ELNENORFileDesc>();
            currRDindex = 0;
            neRaskidajKonekciju = false;
            tmpBool = true;
            testPictInd = 0;
            testFlashersOff = false;
            ttttt = 0;
            norwayImageBytes = null;
            norwayCurrOffset = 0;
            norwayCurrLen = 0;
            norwaySendImageClient = null;
            dmvController = null;
            mtResponse = false;
            mtLoadFileList = new List<LORSATROController.ELNENORFileDesc>();
            hasError = false;
            fileSystemDisabled = false;
            pleaseWaitImportExcel = null;
            // A dedicated object for lock statements. It is created once here so that every lock
            // that uses it shares the same instance.
            thisLock = new object();

            // components is reset before InitializeComponent, and deleteLibraryCache runs before
            // any control exists.
            components = null;
            deleteLibraryCache();

            // Stopwatch is created but not started here.
            stopWatch = new Stopwatch();
            InitializeComponent();
            // Called right after InitializeComponent, so the controls it may touch already exist.
            CheckConnectionStatus();
            var folders = new List<DMVFolder>();
            var medias = new List<DMVMediaPanelButton>();
            // The panel editor tab is removed from the main tab control, so the window opens
            // without it.
            mainTabControl.TabPages.Remove(flPanelEditorTabPage);
            // Throws DirectoryNotFoundException if the Data folder under Utils.DATA_FOLDER does
            // not exist.
            var DirInfo = new DirectoryInfo(Path.Combine(Utils.DATA_FOLDER, "Data"));
            var di = DirInfo.GetDirectories();
            foreach (var item2 in di)
            {
                DMVFolder current = new DMVFolder();
                // A trailing backslash is added so file names can be appended directly to Path.
                current.Path = item2.FullName + @"\";
                // Subfolder names have the form "number name". For "4 FONT", IndexOf(' ') is 1, so
                // Name becomes "FONT" and Type becomes 4. A name with no space makes IndexOf
                // return -1, so Name is the whole name and int.Parse throws FormatException unless
                // the whole name is a number.
                current.Name = item2.Name.Substring(item2.Name.IndexOf(' ') + 1);
                current.Type = int.Parse(item2.Name.Split(' ')[0]);
                // Each folder control raises click, upload, download and delete-all events, all
                // handled by the shared f_ handlers on this form.
                current.WasClicked += f_WasClicked;
                current.Upload += f_Upload;
                current.Download += f_Download;
                current.DeleteAll += f_DeleteAll;
                folders.Add(current);

                // Each folder also gets a matching media button with the same path, name and type,
                // so the two control lists stay in step.
                DMVMediaPanelButton aa = new DMVMediaPanelButton();

                aa.Path = current.Path;
                aa.Name = current.Name;
                aa.Type = current.Type;
                aa.WasClicked += B_WasClicked;
                medias.Add(aa);
            }
            // Both lists are sorted by Type in ascending order before AddRange, so the controls
            // appear in numeric folder order, not in the order GetDirectories returned them.
            // List.Sort does not keep the order of two folders that share a Type.
            folders.Sort(new Comparison<DMVFolder>((x, y) => x.Type.CompareTo(y.Type)));
            flData.Controls.AddRange(folders.ToArray());
            medias.Sort(new Comparison<DMVMediaPanelButton>((x, y) => x.Type.CompareTo(y.Type)));
            flMediaButtons.Controls.AddRange(medias.ToArray());
            // Runs after the folder controls exist and before the timer starts.
            demoMemoryMap();
            // The handler is attached before Start, and the period comes from TickFrequency, which
            // was set to 1 above.
            mmtimer.Tick += mmtimer_Tick;
            mmtimer.Period = TickFrequency;
            mmtimer.Start();
            // read mru registry state
            var regKey = Registry.CurrentUser.OpenSubKey(mruRegKey);
            // OpenSubKey returns null when the key does not exist; in that case the checkbox keeps
            // its designer value.
            if (regKey != null)
            {
                // optional clear on exit
                menuClearRegistryOnExit.Checked =
                    (int)regKey.GetValue("delSubkey", 1) != 0;
                regKey.Close();
            }

            // create inline menu and cascaded menu
            mruMenu = new MruStripMenuInline(fileToolStripMenuItem, menuRecentFile,
                new MruStripMenu.ClickedHandler(OnMruFile), mruRegKey + @"\MRU", 16);

            // The form starts in the ModRada.DisplejStudio mode, and PodesiEnkoding runs after the
            // mode is set.
            modrada = ModRada.DisplejStudio;
            PodesiEnkoding();

            // The wheel handler is attached and double buffering is switched on after the controls
            // exist.
            MouseWheel += MainForm_MouseWheel;
            DoubleBuffered = true;

            // Major and minor version numbers come from the running assembly's version. Converting
            // to a string and parsing it back gives the same integer.
            iDisplayStudioMajorVersion = int.Parse(Assembly.GetExecutingAssembly().GetName().Version.Major.ToString());
            iDisplayStudioMinorVersion = int.Parse(Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString());

            PodesiGenerisanjeSourceKoda();
            PodesiFastRolling();

            PodesiDisplayColorType();

            // Three separate ifs, not else-ifs. If the saved setting matches none of them,
            // tipdispleja keeps whatever PodesiDisplayColorType left, and depth and base colors
            // stay at 1 and 1 from the field defaults.
            if (Settings.Default.TipDispleja == "BW")
            {
                tipdispleja = TipDispleja.BW;
                iDubinaBoje = 1;
                iBrojOsnovnihBoja = 1;
            }
            if (Settings.Default.TipDispleja == "Grayscale")
            {
                tipdispleja = TipDispleja.Grayscale;
                iDubinaBoje = 8;
                iBrojOsnovnihBoja = 1;
            }
            if (Settings.Default.TipDispleja == "RGB")
            {
                tipdispleja = TipDispleja.RGB;
                // RGB uses 24 bits over 3 base colors, which is 8 bits per channel, the same depth
                // Grayscale uses for its single channel.
                iDubinaBoje = 24;
                iBrojOsnovnihBoja = 3;
            }
            // The saved IP address becomes both the current address and the only device address
            // slot.
            sCurrentIPAddress = Settings.Default.IPAddress;
            sDeviceIPaddresses[0] = Settings.Default.IPAddress;
            // Display configuration and embedded wipes are read before the library, language and
            // list-filling steps that follow.
            ReadDisplayConfiguration();
            ReadEmbeddedWipes();
            UcitajBiblioteku();
            OdredjivanjeUvelicanjaZaPrikazAnimacijePrelaza();
            PripremiIzdvajanjeFrejmova();
            PripremiIzdvajanjeFrejmovaSaPromenomVelicine();
            // Languages are loaded first and then applied with Prevedi, which runs after all the
            // English default texts above have been assigned.
            UcitajJezike();
            Prevedi();

            // The library lists are filled in a fixed order: images, animations, built-in wipes,
            // then other wipes.
            UbaciSlikeuListu();
            UbaciAnimacijeuListu();
            UbaciUgradjenePrelazeuListu();
            UbaciPrelazeuListu();

            UcitajImenaSekvencerskihKonfiguracija();

            // ProveraSekvencerModa sets the mode that decides whether the sequencer tab is added.
            // Outside sequencer mode the sequencer timeline panel is hidden instead.
            ProveraSekvencerModa();
            if (bSekvencerMod) //(2.10.1)
                UbaciSekvencerNodiTab();
            else
                flpSekvencerVremenskaLinija.Visible = false;

            UbaciTekstPaneleuListu();

            // Fonts are loaded and then shown in their list. In sequencer mode, the sequencer
            // commands are loaded before the configuration and subprograms that follow them.
            UcitajFontove();
            UbaciFontoveuListu();
            if (bSekvencerMod)
            {
                UcitajSekvencerKomande();
                UcitajKonfiguracijuSekvencera();
                UbaciSekvencerPodprogrameUListu();
            }

            // Dynamic panels are added in both modes, after the fonts and any sequencer data.
            UbaciDinamickePaneleUListu(); //(2.10.1)
            

            // The legacy path points at the Fonts folder of the data folder. The current path
            // points at the "4 FONT" subfolder of Data, one of the folders turned into controls
            // above.
            sPutanjaFontoviLegacy = Utils.DATA_FOLDER + (@"\Fonts"); //(9.05)
            sPutanjaFontovi = Utils.DATA_FOLDER + (@"\Data\4 FONT");

            // The last-used folder is restored from settings before the tab text boxes are set up;
            // the sequencer text box is set up only in sequencer mode.
            Zadnjifolder = Settings.Default.Zadnjifolder;
            PodesiTabTextBox();
            if (bSekvencerMod)
                PodesiTabTextBoxSekvencer();

            // The TRS RGB configuration is loaded only for RGB displays, while
            // RacunajGammaKorekciju runs for every color type.
            if (tipdispleja == TipDispleja.RGB)
            {
                UcitajTRS_RGBKonfiguraciju();
            }
            RacunajGammaKorekciju();
            // The window state is forced to Normal before the empty project is created.
            WindowState = FormWindowState.Normal;

            // An empty project is created with argument false, so an optional file opened below
            // starts from this clean state.
            noviProjekat(false);
            
            Konfigurator k = new Konfigurator();
            // The interface is configured after the project state exists.
            konfigurisiInterfejs();

            // Timers are loaded just before any command-line file is handled.
            LoadTimers();

            //ovo je poslednje u konstruktoru
            if (args.Length > 0)
            {
                // A path that does not exist is silently ignored, with no message, and the form
                // opens with the empty project.
                if (File.Exists(args[0]))
                {
                    openDDSx(args[0]);
                }
            }
        }
    }
}
