/*
 * Declares the instance state of the program's main window: references to its menus, toolbars,
 * panels and tab pages, dozens of interface message strings, Win32 imports for key state, GDI
 * bitmap copying, timer resolution and INI file access, and fields that hold display memory
 * layout, network and file handles, threads, copy and paste buffers and sequencer command tables.
 * No methods are declared here, so these declarations only fix types and starting values. Apart
 * from the constant and the static imports, every field is per-instance state that all parts of
 * this partial class read and write. Fields without an initializer start at the language default:
 * null, 0, false, IntPtr.Zero or an enum's first member.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Threading;
using System.Net.Sockets;
using MruStripMenu;
using System.IO;
using System.Diagnostics;
using System.Text;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using Multimedia;
using AviFile;
using JockerSoft.Media;
using ExpEvalTest;

namespace DisplayStudio2011
{
    public partial class MainForm : Form
    {
        #region Members

        /// <summary>
        /// Public compile-time constant, so its value of 128 is copied into every assembly that
        /// reads it when that assembly is compiled; changing it here has no effect on those callers
        /// until they are rebuilt as well.
        /// </summary>
        public const ushort keyDownBit = 128;

        #region Controls
        /// <summary>
        /// Holds components that need disposing together; disposing a
        /// System.ComponentModel.Container disposes every component that was added to it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private MenuStrip msMenu;
        private ToolStrip tsMenu;
        private ToolStripButton tsAddNewList;
        private Panel panelElementiPodloga;
        private Panel panelElementi;
        private Label labelElementi;
        /// <summary>
        /// ImageList stores each added image at its ImageSize, which is 16 by 16 pixels unless set
        /// otherwise, so larger pictures placed in this or the other image lists are scaled down
        /// when they are added.
        /// </summary>
        private ImageList ilIkone;
        private Panel panelLibraryPodloga;
        private Panel panelLibrary;
        private Label labelLibrary;
        private ToolStripMenuItem projectToolStripMenuItem;
        private ImageList ilSlike;
        /// <summary>
        /// Public, unlike most controls in this region, so classes outside the form can reach this
        /// panel and its child controls directly.
        /// </summary>
        public FlowLayoutPanel flpLibrary;
        private ToolStripButton tsLoadDisplay;
        private ToolStripButton tsDeviceParameters;
        private ContextMenuStrip cmsDO;
        private ToolStripMenuItem tsmDelete;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem tsmProperties;
        private ToolStripButton tsMemoryMap;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem newToolStripMenuItem;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripMenuItem saveToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem displayToolStripMenuItem;
        private ToolStripMenuItem connectToDisplayToolStripMenuItem;
        private ToolStripMenuItem displayParametersToolStripMenuItem;
        private ToolStripMenuItem loadDisplayToolStripMenuItem;
        private ToolStripMenuItem remoteControlToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton tsRemoteControl;
        private ToolStripMenuItem previewToolStripMenuItem;
        private ToolStripMenuItem memoryMapToolStripMenuItem;
        private ToolStripButton tsPreview;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton tsNew;
        private ToolStripButton tsOpen;
        private ToolStripButton tsSave;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripButton tsConnectToDisplay;
        private ToolStripButton tsRemoveList;
        private ToolStripMenuItem removeListToolStripMenuItem;
        public Panel panelTimelinePodloga;
        private ContextMenuStrip cmsLibrary;
        private ToolStripMenuItem tsmAddElement;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem tsmRemoveElement;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private TabControl tabProject;
        private TabPage tabTimeLine;
        /// <summary>
        /// Typed as TabControlReorder rather than TabControl, so any tab behaviour beyond the
        /// standard control comes from that class.
        /// </summary>
        public TabControlReorder tabControlTimeline;
        private TabPage tabPage1;
        public FlowLayoutPanel flpMainList;
        private TabPage tabFontsLine;
        public FlowLayoutPanel flpFonts;
        private ContextMenuStrip cmsFont;
        private ToolStripMenuItem tsmDeleteFont;
        private ToolStripMenuItem tsmCopy;
        private ToolStripMenuItem tsmCut;
        private ToolStripMenuItem tsmPaste;
        private ToolStripButton tsScheduler;
        private ToolStripMenuItem schedulerToolStripMenuItem;
        private ToolStripMenuItem languageToolStripMenuItem;
        private ToolStripDropDownButton tsDisplayMode;
        private ToolStripMenuItem tlmiSingleDisplay;
        private ToolStripMenuItem tlmiSplitDisplay;
        private ToolStripMenuItem tlmiMultiDisplay;
        private ImageList ilDisplayModes;
        private ToolStripButton tsDisplayStudioAktivniPaneliModRada;
        private ToolStripButton tsLoadFromDisplay;
        private ToolStripMenuItem loadFromDisplaysToolStripMenuItem;
        private Panel panelPodlogaDisplayStudio;
        private Panel panelGlavnaPodloga;
        private ToolStripComboBox tsTextRows;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripLabel tsTextRowsLabel;
        private ToolStripMenuItem addTestListToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator8;
        private ContextMenuStrip cmsFLP;
        private ToolStripMenuItem tsmPasteFLP;
        private TextBox tbxTabCaptionPlaceHolder;
        private ToolStripDropDownButton tsAktivniPaneliTime;
        private ToolStripMenuItem tsmiHHmm;
        private ToolStripMenuItem tsmihhmmAM;
        private ToolStripMenuItem tsmiHHmmss;
        private ToolStripDropDownButton tsAktivniPaneliDate;
        private ToolStripDropDownButton tsAktivniPaneliTemperature;
        private ToolStripMenuItem tsmiddmon;
        private ToolStripMenuItem tsmiddMMyy;
        private ToolStripMenuItem tsmiddMMyyyy;
        private ToolStripMenuItem tsminnC;
        private ToolStripMenuItem tsminnF;
        private ContextMenuStrip cmsTabovi;
        private ToolStripMenuItem tsmAddList;
        private ToolStripMenuItem tsmRemoveList;
        private ToolStripMenuItem tsmRenameList;
        private ToolStripButton tsDollarCommands;
        private ToolStripMenuItem saveProjectAsToolStripMenuItem;
        private ToolStripMenuItem menuClearRegistryOnExit;
        private ToolStripMenuItem menuRecentFile;
        private ToolStripMenuItem tsmEditFont;
        private ToolStripMenuItem fontEditorToolStripMenuItem;
        public TreeView tvElements;
        private ToolStripMenuItem tsmRenameElement;
        private ToolStripMenuItem tsmExportElement;
        private ToolStripMenuItem addElementToolStripMenuItem;
        private ToolStripMenuItem exportElementToolStripMenuItem;
        private ToolStripMenuItem removeElementToolStripMenuItem;
        private ToolStripMenuItem renameElementToolStripMenuItem;
        private ToolStripMenuItem seriToolStripMenuItem;
        private ToolStripMenuItem tsmEditMedia;
        private ToolStripMenuItem mediaEditorToolStripMenuItem;
        private ToolStripMenuItem writeExcelTableToDisplayToolStripMenuItem;
        private FlowLayoutPanel flpTimelineSekvencerPodloga;
        private FlowLayoutPanel flpDisplejVremenskaLinija;
        private FlowLayoutPanel flpSekvencerVremenskaLinija;
        private ToolStripSeparator toolStripSeparator9;
        private TextBox textBox1;
        public TabControlReorder tabControlReorder1;
        private TabPage tabPage4;
        public FlowLayoutPanel flowLayoutPanel1;
        private TextBox textBox2;
        public TabControlReorder tabControlReorder2;
        private TabPage tabPage5;
        public FlowLayoutPanel flowLayoutPanel2;
        private TextBox textBox3;
        public TabControlReorder tabControlReorder3;
        private TabPage tabPage6;
        public FlowLayoutPanel flowLayoutPanel3;
        private ToolStripMenuItem addNewListToolStripMenuItem;
        private ToolStripMenuItem sequencerChannelsToolStripMenuItem;
        private FlowLayoutPanel flpElement_i_Library;
        /// <summary>
        /// Typed as MruStripMenu.MruMenuItem instead of ToolStripMenuItem, as is
        /// sortToolStripMenuItem below, so these sort entries carry that library's menu item
        /// behaviour.
        /// </summary>
        private MruStripMenu.MruMenuItem tsmSort;
        private ToolStripMenuItem tsmAscending;
        private ToolStripMenuItem tsmDescending;
        private MruStripMenu.MruMenuItem sortToolStripMenuItem;
        private ToolStripMenuItem ascendingToolStripMenuItem;
        private ToolStripMenuItem descendingToolStripMenuItem;
        private ToolStripMenuItem hHMmToolStripMenuItem;
        private ToolStripMenuItem hhMmAMToolStripMenuItem;
        #endregion Controls

        #region Resize variables
        /// <summary>
        /// Starts at 1, while the two flags that follow start false.
        /// </summary>
        public int iSignCFG = 1;

        public bool bTRS = false;

        public bool bNeBrisiSekvencerskeListe = false;
        #endregion Resize variables

        #region Thread variables
        // thread members
        [DllImport("winmm.dll", EntryPoint = "timeBeginPeriod", SetLastError = true)]
        static extern UInt32 TimeBeginPeriod(UInt32 uMilliseconds);

        /// <summary>
        /// The winmm pair raises and releases the system timer resolution, and Windows requires
        /// every timeBeginPeriod call to be matched by a timeEndPeriod call with the same
        /// millisecond value. An unmatched begin keeps the higher resolution in force for the
        /// process, which costs power across the whole system.
        /// </summary>
        [DllImport("winmm.dll", EntryPoint = "timeEndPeriod", SetLastError = true)]
        static extern UInt32 TimeEndPeriod(UInt32 uMilliseconds);

        /// <summary>
        /// At 125 ms per tick the timer fires 8 times a second (1000 / 125 = 8); halving the value
        /// to 62 would give about 16 ticks a second.
        /// </summary>
        int TickFrequency = 125; // Timer tick interval in milliseconds

        private Multimedia.Timer mmtimer;                  // Multimedia Timer object

        /// <summary>
        /// Public and false at start.
        /// </summary>
        public bool bMainLoopSuspended = false;
        #endregion Thread variables

        #region Native methods
        /// <summary>
        /// Win32 sets the high-order bit of the result when the key is down and the low-order bit
        /// when a toggle key such as Caps Lock is on. Because the return type is declared ushort, a
        /// pressed key reads as a large positive number instead of a negative short, so tests must
        /// mask bits rather than check for a value below zero.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetKeyState")]
        public static extern ushort GetKeyState(short nVirtKey);

        /// <summary>
        /// Copies a rectangle of pixels from the source device context to the destination one,
        /// combining them by the raster operation in dwRop. It returns false when the copy fails.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "BitBlt")]
        public static extern bool BitBlt(IntPtr hObject, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hObjSource, int nXSrc, int nYSrc, TernaryRasterOperations dwRop);

        /// <summary>
        /// Creates an in-memory device context matching the given one, or matching the screen when
        /// IntPtr.Zero is passed. A context made this way must be freed with DeleteDC, not
        /// ReleaseDC.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "CreateCompatibleDC", ExactSpelling = true, SetLastError = true)]
        static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        /// <summary>
        /// Frees a memory device context. Any object selected into it should first be swapped back
        /// out with SelectObject.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "DeleteDC", ExactSpelling = true, SetLastError = true)]
        static extern bool DeleteDC(IntPtr hdc);

        /// <summary>
        /// Selects a bitmap, pen, brush or font into a device context and returns the object it
        /// replaces, or IntPtr.Zero on failure. That returned handle should be selected back in
        /// before the context is deleted.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "SelectObject", ExactSpelling = true, SetLastError = true)]
        static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

        /// <summary>
        /// Frees a GDI object's handle. Deleting an object that is still selected into a device
        /// context fails, so restore the context's previous object first.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "DeleteObject", ExactSpelling = true, SetLastError = true)]
        static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// The new bitmap takes the color format of the context passed in. A fresh memory context
        /// holds a 1 by 1 monochrome bitmap, so passing one yields a monochrome result; passing the
        /// screen context gives screen-format color. The handle must be released with DeleteObject.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "CreateCompatibleBitmap", ExactSpelling = true, SetLastError = true)]
        public static extern IntPtr CreateCompatibleBitmap(IntPtr hObject, int width, int height);

        /// <summary>
        /// Unicode INI reader. It copies the named key's value, or lpDefault when the key is
        /// absent, into lpReturnString up to nSize characters, and returns the number of characters
        /// copied, not counting the terminating null. Because of ExactSpelling, the runtime binds
        /// only to the literal W entry point.
        /// </summary>
        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, string lpReturnString, int nSize, string lpFilename);

        /// <summary>
        /// Writes a key's value into an INI file. A null key name deletes the whole section and a
        /// null value deletes the key. A zero return means failure, and because SetLastError is
        /// set, Marshal.GetLastWin32Error then gives the cause.
        /// </summary>
        [DllImport("KERNEL32.DLL", EntryPoint = "WritePrivateProfileStringW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern int WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFilename);
        #endregion Native methods

        #region Device communication variables
        /// <summary>
        /// The four communication flags in this region all start false.
        /// </summary>
        private bool bNoAnswer               = false;
        private bool bUpisLoging             = false;
        private bool bVerifyLoging           = false;
        private bool bDownloadLoging         = false;
        #endregion Device communication variables

        #region Language variables
        /// <summary>
        /// Every message string in this region starts as an empty string, not null, so text built
        /// from one before it is assigned shows nothing and does not throw.
        /// </summary>
        private string sLanguage                                  = "";
        private string sSwitchtoDisplayStudiomode                   = "";
        private string sSwitchtoActivePanelsmode                    = "";
        private string sError                                       = "";
        private string sAddFont                                   = "";
        private string sNotEnoughMemory                           = "";
        private string sNotEnoughMemoryMedia                      = "";
        private string sNotEnoughMemoryFonts                      = "";
        private string sNotEnoughMemoryLists                      = "";
        private string sRemoveElementsfromList                    = "";
        private string sRemoveSchedulerActions                    = "";
        private string sSaveProjectQuestion                       = "";
        private string sSaveProject                               = "";
        private string sImageDimensionsNotCompatibile             = "";
        private string sAnimationDimensionsNotCompatibile         = "";
        private string sVerifyError                               = "";
        private string sVerifySuccessful                          = "";
        private string sReadingParameters                         = "";
        private string sErrorInCommunication                      = "";
        private string sPreparingMedia                            = "";
        private string sPreparingCode                             = "";
        private string sLoadingMedia                              = "";
        private string sLoadingCode                               = "";
        private string sResetDisplay                              = "";
        private string sVerifyExternal                            = "";
        private string sVerifyInternal                            = "";
        private string sVerifyMemoryLocationError                 = "";
        private string sReadingCode                               = "";
        private string sReadingFonts                              = "";
        private string sReadingMedia                              = "";
        private string sAddingElements                            = "";
        private string sReadingActivePanels                       = "";
        private string sGroupAnimations                           = "";
        private string sGroupWipes                                = "";
        private string sGroupImages                               = "";
        private string sGroupAllmedia                             = "";
        private string sSummaryMedia                              = "";
        private string sGroupFonts                                = "";
        private string sSummaryFonts                              = "";
        private string sGroupLists                                = "";
        private string sItemTexts                                = "";
        private string sSummaryLists                              = "";
        private string sListPanels                                = "";
        private string slabelText                                   = "";
        private string slabelFormat                                 = "";
        private string sFileDontExist                             = "";
        private string sFileError                                 = "";
        private string sHeight                                    = "";
        private string sWidth                                     = "";
        private string sImageFileResolutionNotProportional        = "";
        private string sDoYouWantToConvertThisFile                = "";
        private string sConvertThisFile                           = "";
        private string sAviFileResolutionNotProportional          = "";
        private string sDDSFileVersion                            = "";
        private string sIsNewerThan                               = "";
        private string sVersionDDS                                = "";
        private string sCompatibilityConflict                     = "";
        private string sWarning                                   = "";
        private string sDDSFileIsFor                              = "";
        private string sDisplayPropertiesSet                      = "";
        private string sDoYouWantToAdjustResolution               = "";
        private string sAdjustResolution                          = "";
        private string sCantOpenCOMPort                           = "";
        private string sComportAlreadyUsed                        = "";
        private string sActivePanelsFirst                         = "";
        private string sNoActivePanels                            = "";
        private string sDisplayResolutionIs                       = "";
        private string sDifferentResolution                       = "";
        private string sContinue                                  = "";
        private string sWrongFSTTable                             = "";
        private string sNoAnswerFromDisplay                       = "";
        private string sDownloadFinishedSuccessfully              = "";
        private string sFinished                                  = "";
        private string sDownloadError                             = "";
        private string sSuccess                                   = "";
        private string sFailure                                   = "";
        private string sPanelsWereSuccessfullyRead                = "";
        private string sPanelsWereNOTSuccessfullyRead             = "";
        private string sFontChecksumError                         = "";
        private string sDeleteElementsText                        = "";
        private string sDeleteElementsCaption                     = "";
        private string sNotAllowed                                = "";
        private string sWideFontsNotSupported                     = "";
        private string sWideFontsErasedText                       = "";
        private string sWideFontsErasedCaption                    = "";
        private string sWideFontsInProjectNotSupportedbyDisplay   = "";
        private string sWideFontsInProjectNotSupportedbyDisplayRemoveWideFonts = "";
        private string sWideFontsNotSupportedbyDisplay            = "";
        private string sOpeningProject                            = "";
        private string sLoadingFonts                              = "";
        private string sLoadingImages                             = "";
        private string sLoadingWipes                              = "";
        private string sLoadingAnimations                         = "";
        private string sCompairingFonts                           = "";
        private string sAddingFonts                               = "";
        private string sDecompressingImages                       = "";
        private string sCompairingImages                          = "";
        private string sAddingImages                              = "";
        private string sDecompressingWipes                        = "";
        private string sCompairingWipes                           = "";
        private string sAddingWipes                               = "";
        private string sDecompressingAnimations                   = "";
        private string sCompairingAnimations                      = "";
        private string sAddingAnimations                          = "";
        private string sUpdatingLibrary                           = "";
        private string sAddingFontList                            = "";
        private string sAddingProjectList                         = "";
        private string sAddingScheduler                           = "";
        private string sSavingProject                             = "";
        private string sWritingProjectList                        = "";
        private string sWritingProjectFonts                       = "";
        private string sWritingProjectScheduler                   = "";
        private string sWritingFonts                              = "";
        private string sCompressingMedia                          = "";
        private string sWritingImages                             = "";
        private string sWritingWipes                              = "";
        private string sWritingAnimations                         = "";
        private string sWritingLists                              = "";
        private string sWritingProjectActivePanels                = "";
        private string sNoParameters                              = "";
        private string sParametersMissing                         = "";
        private string sCantOpenPort                              = "";
        private string sCantOpenSocket                            = "";
        private string sNoActiveEthernetInterface                 = "";
        private string sListName                                  = "";
        private string sTextName                                  = "";
        private string sTimeName                                  = "";
        private string sDateName                                  = "";
        private string sTemperatureName                           = "";
        private string sSequenceEffectName                        = "";
        private string sOverwriteImageinLibraryText               = "";
        private string sOverwriteImageinLibraryCaption            = "";
        private string sOverwriteAnimationinLibraryText           = "";
        private string sOverwriteAnimationinLibraryCaption        = "";
        private string sOverwriteWipeinLibraryText                = "";
        private string sOverwriteWipeinLibraryCaption             = "";
        private string sOverwriteFontinLibraryText                = "";
        private string sOverwriteFontinLibraryCaption             = "";
        private string sImportFontsText                           = "";
        private string sImportFontsCaption                        = "";
        private string sErrorinAVIFile                            = "";
        private string sBaudrate                                  = "";
        private string sTCPError                                  = "";
        private string sCantConnecttoTCPPort                      = "";
        private string sCantSendDatatoTCPPort                     = "";
        private string sCantCloseTCPPort                          = "";
        private string sWrongResolution                           = "";
        private string sWrongResolutionAdjustDisplayResolution    = "";
        private string sWrongColorType                            = "";
        private string sWrongColorTypeAdjustDisplayColorType      = "";
        private string sCantExportEmbeddedWipe                    = "";
        private string sCantRenameEmbeddedWipe                    = "";
        private string sCantRemoveEmbeddedWipe                    = "";
        private string sCantEditEmbeddedWipe                      = "";
        private string sOpeningConnection                         = "";
        private string sConnectionOpened                          = "";
        private string sDisplayTurnedOff                          = "";
        private string sLoadingActivePanels                       = "";
        private string sActivePanelsSuccessfullyLoaded            = "";
        private string sActivePanelsNOTLoaded                     = "";
        private string sEmbeddedWipe                              = "";
        /// <summary>
        /// Despite the dgv prefix, these are plain strings, not grid controls or columns.
        /// </summary>
        private string dgvAktivniPaneliPanel                      = "";
        private string dgvAktivniPaneliList                       = "";
        private string dgvAktivniPaneliShow                       = "";
        private string dgvAktivniPaneliWipe                       = "";
        private string dgvAktivniPaneliWipeSpeed                  = "";
        private string dgvAktivniPaneliEffect                     = "";
        private string dgvAktivniPaneliRollingSpeed               = "";
        private string dgvAktivniPaneliFont                       = "";
        private string dgvAktivniPaneliZoom                       = "";
        private string dgvAktivniPaneliFreeze                     = "";
        private string dgvAktivniPaneliLoop                       = "";
        private string dgvAktivniPaneliTextRow                    = "";
        /// <summary>
        /// Each of the thirteen sgrupa strings here has a TreeListViewItem field with the same
        /// suffix among the grupa fields further down, such as sgrupaInternalFonts and
        /// grupaInternalFonts.
        /// </summary>
        private string sgrupaProject                              = "";
        private string sgrupaExternalMemory                       = "";
        private string sgrupaExternalMedia                        = "";
        private string sgrupaExternalMediaFST                     = "";
        private string sgrupaExternalMediaFAT                     = "";
        private string sgrupaExternalMediaAnimations              = "";
        private string sgrupaExternalMediaWipes                   = "";
        private string sgrupaExternalMediaImages                  = "";
        private string sgrupaExternalFonts                        = "";
        private string sgrupaInternalMemory                       = "";
        private string sgrupaInternalLists                        = "";
        private string sgrupaInternalFonts                        = "";
        private string sgrupaInternalSequencerLists               = "";
        private string sDisplayDoesntSupportAllSchedulerEventTypes = "";
        /// <summary>
        /// The only string in this region with a non-empty default, so it shows English text even
        /// when it is never assigned.
        /// </summary>
        private string sSequences                                 = "Sequences";
        private string sRemoveSequencerScenes                     = "";
        private string sRemoveSequences                           = "";
        private string sRemoveLists                               = "";
        private string sWritingProjectSequencerList               = "";
        private string sDeviceSequencerConfiguration              = "";
        private string sCurrent                                   = "";
        private string sReadFromDevice                            = "";
        private string sSequencerConfiguration                    = "";
        private string sSequencerConfigurationDontExist           = "";
        private string sUsingSequencerConfiguration               = "";
        private string sDeviceDoesntSupportSequencerMode          = "";
        #endregion Language variables

        #region Library variables
        /// <summary>
        /// Has no initializer, so it is null until assigned, unlike the empty-string message fields
        /// above.
        /// </summary>
        private string sPutanjaFontovi;
        /// <summary>
        /// The scheduler count starts at 0, and the list is created at construction, so items can
        /// be added to it without a null check.
        /// </summary>
        public int iBrojSchedula = 0;
        public List<Scheduler> ListScheduler = new List<Scheduler>();
        /// <summary>
        /// The save flag starts false and the copied display object starts null.
        /// </summary>
        private bool bSaveProject = false;
        private DisplejObjekat DOCopy = null;
        #endregion Library variables

        #region Array members for Fonts, FontParameters, Images, Animations, Wipes
        private int iBrojFontova;
        public FileInfo[] fajloviFontovi;
        /// <summary>
        /// Both lists are created empty at construction, so Add and Count work on them before
        /// anything else runs.
        /// </summary>
        public List<string> sFontovi = new List<string>();
        public List<int> iFontEncodings = new List<int>();
        // promenljiva koja prikazuje da li je u hashtable ucitana lista spram koje je potrebno adekvatno
        // popuniti FLP sa fontovima
        // koristi se prilikom opciju Edit Font u FontOptionsu
        private List<int> iFontEncodingsFlpFonts = new List<int>();
        /// <summary>
        /// Holds a System.Text.Encoding instance and is null until assigned.
        /// </summary>
        public Encoding defaultEnkoding;
        /// <summary>
        /// The six int arrays here have no initializer, so they are null until allocated; three of
        /// them are private and the other three public.
        /// </summary>
        public int[] iGifBrFrAnimacija;
        private int[] iGifTrFrAnimacijaLibrary;
        private int[] iGifTrFrAnimacijaTimeline;
        public int[] iGifBrFrPrelaza;
        private int[] iGifTrFrPrelazaLibrary;
        private int[] iGifTrFrPrelazaTimeline;
        #endregion Array members for Fonts, FontParameters, Images, Animations, Wipes
        /// <summary>
        /// Public and null until assigned.
        /// </summary>
        public string Zadnjifolder;
        private string ProjectFileName;
        // kursor za Drag&Drop
        Cursor cursorSlika;
        // library object
        private LibraryObjekat POLibrary;
        // timeline object
        private DisplejObjekat POTimeline;
        // Objekat za Fonts 
        private DisplejObjekat POFonts;
        // Privremeno se koristi da se preko njega registrovano sve promene te informacij o fontovima prosledi na aktivniPaneli
        // a nakon ponovnog povratka u aktivni panele reload njegov sadrzaj
        // kasnije se ovaj objekat nigde ne koristi ni na jednom od kontrola
        private DisplejObjekat PoslednjiobjekatK;
        // Load Display menu
        // Dialog za load Displaya (attribute imena)
        private LoadDisplayForm loaddisplayform;
        // Dialog za load for Display (attribute imena)
        private LoadFromDisplayForm loadfromdisplayform;
        // Progres bar forma za save i load
        public ProjectProgress opensaveprojectprogress;

        #region Verification variables

        /// <summary>
        /// The public verification flag and the private error flag both start false.
        /// </summary>
        public bool bVerifikacija;
        private bool bVerifGreska;
        /// <summary>
        /// The network stream and TCP client start null. Closing a TcpClient closes its socket, so
        /// a stream obtained from that client stops working afterwards.
        /// </summary>
        NetworkStream stream;
        TcpClient tcpclient;
        /// <summary>
        /// Byte buffer, null until allocated.
        /// </summary>
        private byte[] bOcitaj;
        /// <summary>
        /// A Bitmap holds a GDI+ handle. Replacing this field without calling Dispose on the old
        /// bitmap keeps that memory until the finalizer runs.
        /// </summary>
        Bitmap bmpFeedBack;
        Bitmap bmpFeedBackImage;

        #endregion Verification variables

        #region Device memory parameters
        // Byte pointers to list, list panels and fonts
        public int iListPointersAddr;
        /// <summary>
        /// Each memory field here is a public int that starts at 0; most come in pairs of an
        /// address with a count or a size, such as iListPanelsAddr with iListPanelsCount.
        /// </summary>
        public int iListPointersCount;
        public int iListPanelsAddr;
        public int iListPanelsCount;
        public int iIntFlashAddr;
        public int iIntFlashSize;
        public int iBlockSize;
        public int iFlashSize;
        public int iFontFlashAddr;
        public int iFontTableAddr;
        public int iFontTableCount;
        public int iFontRAMAddr;
        public int iFontRAMSize;
        public int iListTimersAddr;
        public int iListTimersCount;

        // device resolution
        public int iOcitanaSirina;
        /// <summary>
        /// Both resolution fields are 0 until set.
        /// </summary>
        public int iOcitanaVisina;

        // display object can consist of standard or wide fonts
        public int iLargeFontSupport;

        // device sequencer memory parameters
        private int iScenesAddr;
        /// <summary>
        /// The private sequencer memory fields follow the same address-and-count or
        /// address-and-size pattern and also start at 0.
        /// </summary>
        private int iScenesCnt;
        private int iSeqMemAddr;
        private int iSeqMemSize;
        private int iSeqListAddr;
        private int iSeqListCnt;
        #endregion Device memory parameters

        #region Compiling variables
        // byte array of code
        private byte[] bListCompiled;
        #endregion Compiling variables

        // niz u kojem se cuvaju informacije u vezi sa medijama -> imena, tip i broj frejmova za timeline
        private string[] sNizMedija;
        /// <summary>
        /// The two int arrays are null until allocated, and the int after them starts at 0.
        /// </summary>
        private int[] iVrstaMedija;
        private int[] iBrojFrejmovaMedija;
        private int iBrojFrejmovaTrenutnogMedija;
        /// <summary>
        /// Public and null until assigned.
        /// </summary>
        public DisplejObjekat TrenutniDO;
        // lista u kojoj se cuvaju header i code element za svaki element
        private List<ElementiListe> elementiliste;
        // promenljive za Images, Animations i Wipes
        public List<Image> ListaSlika;
        /// <summary>
        /// Lists of Image start null. Image is disposable, and removing an entry from a list does
        /// not release its resources.
        /// </summary>
        public List<Image> ListaAnimacija;
        public List<IzdvajanjeFrejmova> ListaAnimacijaIF;
        public List<Image> ListaAnimacija2;
        public List<Image> ListaPrelaza;
        public List<IzdvajanjeFrejmova> ListaPrelazaIF;
        public List<Image> ListaPrelaza2;

        // torke za izdvajanje frejma sa velicinom kao u dat displeju i sa promenom velicine
        int iBitmapSirinaIzdvajanjeFrejma = 0;
        /// <summary>
        /// A Bitmap built from a stream needs that stream kept open for the bitmap's whole life, so
        /// this bitmap and the stream beside it should be disposed together. MemoryStream.ToArray
        /// returns exactly Length bytes, while GetBuffer may return a longer array with unused
        /// bytes at the end.
        /// </summary>
        Bitmap FrameIzdvajanjeFrejma;
        MemoryStream msIzdvajanjeFrejma;
        byte[] buffIzdvajanjeFrejma;
        /// <summary>
        /// Same Bitmap, MemoryStream and byte-array trio as the fields above, with the same rule
        /// about keeping the stream open.
        /// </summary>
        Bitmap FrameIzdvajanjeFrejmaSaPromenomVelicine;
        MemoryStream msIzdvajanjeFrejmaSaPromenomVelicine;
        byte[] buffIzdvajanjeFrejmaSaPromenomVelicine;

        // za slanje medija enkapsuliranih u animacije u text polja
        int iIndeksSlikeAnimTekst = 0;

        #region Display (physical) parameters
        // indeks za pregled tekući DO (timeline ili library)
        private int iIndeksDO;
        // sadrže rezoluciju fizičkog displeja
        public Image FeedbackSlika;
        /// <summary>
        /// The display width and height, and the split width and height after them, are private
        /// ints that start at 0.
        /// </summary>
        private int iSirinaDispleja;
        private int iVisinaDispleja;

        private int iSirinaDisplejaSplitJedinica;
        private int iVisinaDisplejaSplitJedinica;
        #endregion Display (physical) parameters

        #region Variables related to media (images, animation)
        /// <summary>
        /// Null until assigned.
        /// </summary>
        private string sPutanja;

        /// <summary>
        /// The three FileInfo arrays are null until filled, and the three counts after them start
        /// at 0.
        /// </summary>
        public FileInfo[] fajloviSlike;
        public FileInfo[] fajloviAnimacije;
        public FileInfo[] fajloviPrelazi;
        public int iBrojSlika;
        public int iBrojAnimacija;
        public int iBrojPrelaza;

        /// <summary>
        /// The count starts at 0, and the two string arrays after it are null.
        /// </summary>
        private int iBrojTekstova;
        private string[] sSlike;
        private string[] sAnimacije;
        #endregion Variables related to media (images, animation)

        #region Class variables
        /// <summary>
        /// Both start at their defaults: false and 0.
        /// </summary>
        private bool bNovi;
        // flag koji zeli da treba vezati scroll library za timeline
        private bool bLibrary;
        private int iBrojac;

        // brojac dodavanja listi
        private int iBrojacListi;
        #endregion

        /// <summary>
        /// Non-generic Hashtable, so keys and values are object and need casting. Reading a key
        /// that is absent returns null rather than throwing, so callers must check for null.
        /// </summary>
        private Hashtable htTimeline = new Hashtable();
        /// <summary>
        /// Defaults to 0, not -1.
        /// </summary>
        private int sourceindex;

        // picxelboja koja se ocitava pri svakom iscrtavanju u timeline
        public Color BojaPiksela;
        // samo na iscrtavanje - ne na tajmeru
        // flag - na true se iscrtava odmah
        private bool bChangeColor;

        // gif animacije za preview
        private Preview preview;

        // slika poslednjeg frejma animacije - da se ne bi uzimala sa timer modula
        private byte[] bLastFrame;

        // promenljive potrebne za pregled poruka Debug.WriteLine u novoj formi
        public bool bKrst;
        // indikator da li je DisplayStudio u segmentaciji ili ne
        public bool bSegmentacijaDispleja;
        // velicina segmenta
        public int iSirinaSegmenta;
        /// <summary>
        /// Public like the width above, and 0 until set.
        /// </summary>
        public int iVisinaSegmenta;
        // razmak izmedju segmenata
        public decimal dOdnosRazmakRazdvajac;
        // boja pozadine segmenata
        public byte RbojaPozadine;
        /// <summary>
        /// The three background channel bytes each range from 0 to 255 and all start at 0.
        /// </summary>
        public byte GbojaPozadine;
        public byte BbojaPozadine;

        /// <summary>
        /// Both selection indexes start at -1, a value no list position can have; the field after
        /// holds the earlier selection for comparison with the current one.
        /// </summary>
        int TimeLineSelectedIndex = -1;
        int TimeLineSelectedIndexStari = -1;

        /// <summary>
        /// The display counts are public ints starting at 0, while the two row and column positions
        /// after them are private.
        /// </summary>
        public int iNumOfDisplays;
        public int iNumofVerticalDisplays;
        public int iNumofHorizontalDisplays;
        int iVerticalDisplay;
        int iHorizontalDisplay;
        /// <summary>
        /// No address is represented as an empty string here but as a null array on the next line,
        /// so the two need different checks.
        /// </summary>
        public string sCurrentIPAddress = "";
        public string[] sDeviceIPaddresses = null;

        // aktivni paneli
        private AktivniPaneli aktivnipanelikontrola;
        /// <summary>
        /// Both panel buffers are null until created, and the two fields after them start false and
        /// 0.
        /// </summary>
        private List<AktivniPanel> aktivnipaneliBuffer;
        private List<AktivniPanel> aktivnipaneliBufferZaUpis;
        private bool bPrvoPokretanje;
        public int iFormatAktivnihPanela;
        // handling columns
        private bool bPanelColumnActive;
        /// <summary>
        /// Each column has a bool flag, and most also have an int value that starts at 0; the list
        /// and show columns differ, with only a flag or a bool value.
        /// </summary>
        private bool bListColumnActive;
        private bool bShowColumnActive;
        private bool bShowValue;
        private bool bWipeColumnActive;
        private int iWipeValue;
        private bool bWipespeedColumnActive;
        private int iWipespeedValue;
        private bool bEffectColumnActive;
        private int iEffectValue;
        private bool bRollingspeedColumnActive;
        private int iRollingSpeedValue;
        private bool bFontColumnActive;
        private int iFontValue;
        private bool bZoomColumnActive;
        private int iZoomValue;
        private bool bFreezeColumnActive;
        private int iFreezeValue;
        private bool bLoopColumnActive;
        private int iLoopValue;
        /// <summary>
        /// Created empty at construction, so text-row values can be added straight away.
        /// </summary>
        private List<string> sTextRowValue = new List<string>();
        /// <summary>
        /// Starts at 2, not the language default of 0.
        /// </summary>
        private int iBrojRedovaTekstaAP = 2;
        // ocitavanje aktivnih panela
        private UdpClient udpAP = null;
        /// <summary>
        /// The three timeouts are public and start at 0. Passed as-is to Socket.ReceiveTimeout, a 0
        /// means wait forever.
        /// </summary>
        public int iUDPTimeout;
        public int iTCPTimeout;
        public int iSerialTimeout;

        /// <summary>
        /// Timeline is 0 and Sequencer is 1.
        /// </summary>
        public enum ModRada
        {
            Timeline,
            Sequencer
        }

        /// <summary>
        /// Single is 0 and Split is 1.
        /// </summary>
        public enum DisplejMod
        {
            Single,
            Split
        }

        /// <summary>
        /// Values run from PanelMonochrome at 0 to SectionDisplayEthernetColor at 14, so LCDsingle
        /// is 5. Inserting a member in the middle renumbers everything after it, which changes any
        /// value that was stored as an integer.
        /// </summary>
        public enum TipDispleja
        {
            PanelMonochrome,
            PanelFullColor,
            PanelMonochromeEthernet,
            PanelMonochrome16grayscale,
            PanelEthernetMonochrome16grayscale,
            LCDsingle,
            LCDsingleColor,
            LCDsingleEthernet,
            LCDsingleEthernetColor,
            LEDsingle,
            LEDsingleColor,
            LEDsingleEthernet,
            SectionDisplayIO,
            SectionDisplayEthernet,
            SectionDisplayEthernetColor
        };

        /// <summary>
        /// An enum field with no initializer takes value 0, so this reads Timeline until assigned.
        /// </summary>
        private MainForm.ModRada modrada;

        /// <summary>
        /// Reads Single until assigned.
        /// </summary>
        private MainForm.DisplejMod displejmod;

        /// <summary>
        /// Public, and PanelMonochrome until assigned.
        /// </summary>
        public MainForm.TipDispleja tipdispleja;
        /// <summary>
        /// The open-file flag starts false, and the embedded wipe count starts at an explicit 0.
        /// </summary>
        private bool bOpenFile = false;
        private string sDisplayStudioVersion;
        private int iDisplayStudioMajorVersion;
        private int iDisplayStudioMinorVersion;
        private int iBrojUgradjenihPrelaza = 0;
        /// <summary>
        /// A Thread object can be started only once; calling Start on it again throws
        /// ThreadStateException. Running the same work twice therefore needs a new Thread each
        /// time, built from its ThreadStart.
        /// </summary>
        public ThreadStart tsMainLoop;
        public Thread tredMainLoop;
        /// <summary>
        /// Private ThreadStart and Thread pairs, null until created.
        /// </summary>
        private ThreadStart tsLoadFromDisplayProgres;
        private Thread tredLoadFromDisplayProgres;
        private ThreadStart tsOpenProjectProgres;
        private Thread tredOpenProjectProgres;
        /// <summary>
        /// A FileStream holds an operating-system file handle. Until it is disposed the file can
        /// stay locked against other opens, depending on the FileShare mode used.
        /// </summary>
        private FileStream fsUpisivanje;
        private FileStream fsVerifikacija;
        private byte[] bListCompiledDownload;
        private FileStream fsOcitavanje;
        /// <summary>
        /// Starts at 0.
        /// </summary>
        private int iUkupno;
        /// <summary>
        /// The ten download lists are null until created. Images, wipes, animations and fonts each
        /// get a memory-location list and a library-index list, and only wipes and animations also
        /// get a frame-count list.
        /// </summary>
        private List<int> MemorijskaLokacijaDownloadSlike;
        private List<int> LibraryIndeksDownloadSlike;
        private List<int> MemorijskaLokacijaDownloadPrelazi;
        private List<int> LibraryIndeksDownloadPrelazi;
        private List<int> BrojFrejmovaDownloadPrelazi;
        private List<int> MemorijskaLokacijaDownloadAnimacije;
        private List<int> LibraryIndeksDownloadAnimacije;
        private List<int> BrojFrejmovaDownloadAnimacije;
        private List<int> MemorijskaLokacijaDownloadFontovi;
        private List<int> LibraryIndeksDownloadFontovi;
        // torka dekompajliranih displej objekata za UpisatiExcelTabeluNaDispleju f-ju
        private List<DisplejObjekat> DekompajliraniDO = null;

        // indikator da se prikazuje ono sto se ocitava (oznacava primljenu poruku) umesto crtice -
        private int iXScroll = -1;
        /// <summary>
        /// The timeline buffers hold DisplejObjekat items and the library buffers hold
        /// LibraryObjekat items. PasteBufferTimeline is the only public one, and all four start
        /// null.
        /// </summary>
        private List<DisplejObjekat> CopyBufferTimeline;
        public List<DisplejObjekat> PasteBufferTimeline;
        private List<LibraryObjekat> CopyBufferLibrary;
        private List<LibraryObjekat> PasteBufferLibrary;
        /// <summary>
        /// StreamWriter buffers its output, so text reaches the file only on Flush or Dispose. If
        /// the process ends without either, the last writes can be lost.
        /// </summary>
        private StreamWriter swSourceCode;
        private bool bSourceCode;
        /// <summary>
        /// The public flag starts false, and the memory map object starts null.
        /// </summary>
        public bool bMemoryMap;
        private MemoryMap memorymap = null;
        /// <summary>
        /// Tree items that share suffixes with the sgrupa strings in the language region; null
        /// until created.
        /// </summary>
        private TreeListViewItem grupaProject;
        private TreeListViewItem grupaExternalMemory;
        private TreeListViewItem grupaExternalMedia;
        private TreeListViewItem grupaExternalMediaFST;
        private TreeListViewItem grupaExternalMediaFAT;
        private TreeListViewItem grupaExternalMediaAnimations;
        private TreeListViewItem grupaExternalMediaWipes;
        private TreeListViewItem grupaExternalMediaImages;
        private TreeListViewItem grupaExternalFonts;
        private TreeListViewItem grupaInternalMemory;
        private TreeListViewItem grupaInternalLists;
        private TreeListViewItem grupaInternalFonts;
        private TreeListViewItem grupaInternalSequencerLists;
        /// <summary>
        /// A Font holds a GDI handle and should be disposed when it is replaced.
        /// </summary>
        Font memorymapfont;
        /// <summary>
        /// Protected, unlike most fields here, so classes derived from the form can reach the
        /// recent-file menu and the current file name.
        /// </summary>
        protected MruStripMenu mruMenu; // za poslednje istrazene fileove
        protected string curFileName;
        // flag za Wide Fontove
        public bool bWideFonts;
        // ucitani TIMELINE lista i korespondentan panel
        private bool bOsveziTimeline = false;
        // ucitani LIBRARY lista i korespondentan panel
        private bool bOsveziLibrary = false;
        // indiktor potreban za kada pukne load prekida se dalja prosledba
        private bool bContinueLoad;
        /// <summary>
        /// Explicitly null until a logger is assigned.
        /// </summary>
        Debugger DebugLogger = null;

        // poslednje cuvani stavljan objekat u bilo koju listu pri DragEnter-u
        // koristi se za SearchList poziciju
        private DisplejObjekat DOPredhodniDragEnter;
        /// <summary>
        /// Null until assigned, like the timeline counterpart above it.
        /// </summary>
        private LibraryObjekat LOPredhodniDragEnter;

        // Skalacija preko FlowLayoutPanela
        int iPomerajX = 0;
        /// <summary>
        /// The offsets start at 0, and the size and count fields after them have no initializer, so
        /// they start at 0 too.
        /// </summary>
        int iPomerajY = 0;
        int iSirinaSlikaDO;
        int iVisinaSlikaDO;
        public int iSirinaDisplejObjekta;
        int iMargineDisplejObjekta;
        int iBrojVidljivihDisplejObjekata;
        // pomeraj da bi se skrolovalo i upisivala nova slika umesto -
        // kada vrednost dostigne 3 onda se na samom nultom indexu upisuje
        int iPocetniDisplejObjekat = 0;
        // za scroll
        int iPomerajSkrolBara;
        // pomeraja FLPa
        int iSirinaFLPa;
        // torka za skaliranje slika/animacija/prelaza (umanjenje ili uvecavanje)
        public bool bIzmeniDimenzijeAnimacijePrelazi;
        /// <summary>
        /// Starts at 1, unlike the int fields around it, so integer division by it is defined
        /// before it is ever set.
        /// </summary>
        public int iDeliteljAnimacijePrelazi = 1;
        /// <summary>
        /// Public and false at start.
        /// </summary>
        public bool bUmanji;

        // potrebno za skaliranje preko GetDibBits, SetDIBits fja
        Graphics eLO;
        /// <summary>
        /// These IntPtr handles start as IntPtr.Zero. A device context taken from a Graphics
        /// through GetHdc must be handed back with ReleaseHdc before that Graphics draws again.
        /// </summary>
        IntPtr pTargetLO;
        IntPtr pSourceLO;
        IntPtr pOrigLO;
        IntPtr pNewLO;
        /// <summary>
        /// Same set of Graphics and handle fields as the group above, kept separately for the
        /// second kind of object.
        /// </summary>
        Graphics eDO;
        IntPtr pTargetDO;
        IntPtr pSourceDO;
        IntPtr pOrigDO;
        IntPtr pNewDO;

        // promenljive za COM deo komunikacije - radi sa sekvencerom
        byte[] bReceivedCOM = null;
        /// <summary>
        /// The read count starts at -1, the two counters at 0, and both flags false; the receive
        /// buffer above them starts null.
        /// </summary>
        int iProcitano = -1;
        bool bOcitaoCOM = false;
        int iBrojacCekanjaCOM = 0;
        int iBrojacPonavljanjaCOM = 0;
        bool bENQReading = false;

        // fajl u kojem se nalazi tekuca DDS slika
        string sDDSFile;

        // potreban za preview
        public bool bLoadFromLibrary;
        // tredovi za load display -> buduci da smo imali sporadicne pucanja prilikom npr odjednom otkucanih
        // load displeja i open projecta (akcenat na load displej) ovi tredovi se kreiraju sa novom prom, koja se zove iBrojacUcitavanja
        // pa se svaki novi zapocet load broji a po zavrsetku se iBrojacUcitavanja smanjuje za 1 da bi se stiglo dotle da se progress bar zatvori
        // tada kada je iBrojacUcitavanja jednak nuli onda se tek tada zatvara progress bar - tj svi ostali zavrseni loadovi vise nisu aktivni
        public ThreadStart tredstartLoadDisplay;
        /// <summary>
        /// Public, paired with the public ThreadStart above it, and null until created.
        /// </summary>
        public Thread tredLoadDisplay;

        // variable for first alignment after opening application
        private bool firstRun = true;

        #region Status Strip variables

        // flags used for save actions
        private bool bLibraryFocus = false;
        /// <summary>
        /// Both focus flags start false.
        /// </summary>
        private bool bTimelineFocus = false;

        #endregion Status Strip variables

        #region One wire varaibles;
        /// <summary>
        /// The public int array and the private string array after it are null until allocated.
        /// </summary>
        public int[] iEmbeddedWipeType;
        private string[] sEmbeddedWipeName;

        /// <summary>
        /// Communication starts off, with packet size and timeout at 0. The load status starts at
        /// -1, the only negative starting value in this region.
        /// </summary>
        public bool bOneWireCommunication = false;
        public int iPacketSize = 0;
        public int iLoadStatusRBR = -1;
        public int iOneWireTimeout = 0;
        #endregion One wire varaibles;

        /// <summary>
        /// These scheduler strings have no initializer, so they are null, not empty like the
        /// language strings. Concatenation treats null as empty, but calling a method on one
        /// throws.
        /// </summary>
        string sSchedulerEveryDay;
        string sSchedulerWeekends;
        string sSchedulerWorkdays;
        string sSchedulerMondays;
        string sSchedulerTuesdays;
        string sSchedulerWednesdays;
        string sSchedulerThursdays;
        string sSchedulerFridays;
        string sSchedulerSaturdays;
        string sSchedulerSundays;
        string sSchedulerSet;
        string sSchedulerInsert;

        /// <summary>
        /// Starts at 0.
        /// </summary>
        private int iPoslednjiIndeksJezika;

        // Trajanje frejma kod animacija za prikaz u scheduler grupi tabDisplaysEvents
        private double dTrajanjeFrejma;

        /// <summary>
        /// Explicitly null until a node is stored.
        /// </summary>
        private TreeNode tnZadnjiSelektovaniTimelineNode = null;

        #region Sequencer objection
        /// <summary>
        /// Public and false at start, so sequencer mode is off until set.
        /// </summary>
        public bool bSekvencerMod;
        private int iBrojSekvencerEfekata;
        private int iBrojScena;
        private int iBrojPodprograma;
        /// <summary>
        /// The sequencer lists from here down are null until created, while the int counters start
        /// at 0.
        /// </summary>
        private List<SekvencerPodprogramParametri> listaSekvencerEfekata;
        public TabPage tabSequencer;
        public TreeNode tnSekvence;
        public TabControlReorder tabControlSekvencer;
        public FlowLayoutPanel flpSequences;
        private TextBox tbxTabCaptionPlaceHolderSekvencer;
        private int iBrojacSekvencerListi;
        /// <summary>
        /// Public; the configuration number starts at 0 and the name after it at null.
        /// </summary>
        public int iSekvencerKonfiguracija;
        public string sSekvencerKonfiguracijaIme;
        private List<SekvencerPodprogramParametri> listaSEK;
        private List<byte[]> listaScene;
        public List<SekvencerPodprogram> listaPodprogrami;
        private List<string> listaKomandi;
        private List<byte> listaVrednostiKomandi;
        /// <summary>
        /// The two period values are private ints starting at 0.
        /// </summary>
        private int iSequencerPeriod;
        private int iSequencerPeriod100ms;
        /// <summary>
        /// There are twenty-four sCommand strings, and each has a bCommand byte with the same
        /// suffix below, though the two groups are declared in a different order.
        /// </summary>
        private string sCommandSetChannel;
        private string sCommandEndOfSequence;
        private string sCommandGoBack;
        private string sCommandFadeInAll;
        private string sCommandGoto;
        private string sCommandIfTimer1Sec;
        private string sCommandCall;
        private string sCommandRollChannels;
        private string sCommandMoveChannels;
        private string sCommandSetScene;
        private string sCommandFadeInRange;
        private string sCommandFadeScene;
        private string sCommandShift3Channels;
        private string sCommandFadeInScene;
        private string sCommandFadeOutScene;
        private string sCommandSetSequencerPeriod;
        private string sCommandSetTimer;
        private string sCommandSetParameter;
        private string sCommandSetTimer100ms;
        private string sCommandIfTimer100ms;
        private string sCommandCheckChannelValueAndJumpIfNotInRange;
        private string sCommandDecVariableAndJumpIfNotZero;
        private string sCommandSetFadeIn;
        private string sCommandSetFadeOut;
        /// <summary>
        /// Every command byte starts at 0, so all twenty-four are equal until assigned and cannot
        /// be told apart.
        /// </summary>
        private byte bCommandSetChannel;
        private byte bCommandEndOfSequence;
        private byte bCommandGoBack;
        private byte bCommandFadeInAll;
        private byte bCommandGoto;
        private byte bCommandIfTimer1Sec;
        private byte bCommandFadeInScene;
        private byte bCommandFadeOutScene;
        private byte bCommandCall;
        private byte bCommandRollChannels;
        private byte bCommandMoveChannels;
        private byte bCommandSetScene;
        private byte bCommandFadeInRange;
        private byte bCommandFadeScene;
        private byte bCommandShift3Channels;
        private byte bCommandSetSequencerPeriod;
        private byte bCommandSetTimer;
        private byte bCommandSetParameter;
        private byte bCommandSetTimer100ms;
        private byte bCommandIfTimer100ms;
        private byte bCommandCheckChannelValueAndJumpIfNotInRange;
        private byte bCommandDecVariableAndJumpIfNotZero;
        private byte bCommandSetFadeIn;
        private byte bCommandSetFadeOut;

        /// <summary>
        /// The loaded-list count starts at 0, and both show flags start false.
        /// </summary>
        private int iSeqListLoaded;
        private bool bShowDisplayInSequencerMode;
        private bool bShowSequencesInSequencerMode;
        /// <summary>
        /// Public sequencer limits that start at 0. The version is a decimal, which stores base-10
        /// values exactly, so 1.1m equals 1.10m.
        /// </summary>
        public int iBrojKanalaSekvencera;
        public int iMaksimalniBrojParametaraSekvencera;
        public decimal dSekvencerVerzija;

        /// <summary>
        /// Public list of configuration names, null until created.
        /// </summary>
        public List<string> listaImenaSekvencerskihKonfiguracija;
        #endregion  Sequencer objection

        #region Display Timeline control variables

        // sirina jedinice
        int iSirinaJediniceVremenskeLinije;

        // Variables used for bitrepresentation (GIF supports up to 256 colors, but similar overflow exists when using grayscale)
        public int iDubinaBoje;
        /// <summary>
        /// The public color fields start at 0; the two with the Ocitano suffix are kept beside the
        /// unsuffixed pair.
        /// </summary>
        public int iBrojOsnovnihBoja;
        public int iDubinaBojeOcitano;
        public int iBrojOsnovnihBojaOcitano;

        // variable that disables FastRolling for LCD display when there is no active animation
        bool bFastRolling;
        /// <summary>
        /// Both start false.
        /// </summary>
        bool bFastRollingAlwaysOff;
        #endregion Display Timeline control variables

        #region Active panels control variables

        // data read from LCD panel - number of ("no answer") errors read, last error code, flash memory and SOH
        byte[] bOcitaniPodaciIzSOH;

        // pomocne promenljive za indikaciju da je vrednost sa polja promenjena (drugacija od posle poslednjeg upisa u brod)
        List<int> listaIndeksaPromenljivihPanela = new List<int>();
        /// <summary>
        /// These lists are created empty at construction, like the first one above them.
        /// </summary>
        List<int> listaVrednostiPromenljivihPanela = new List<int>();
        List<int> listaKoordinatnihOsaPromenljivihPanela = new List<int>();
        List<int> listaPromeneVrednostiPromenljivihPanela = new List<int>();

        /// <summary>
        /// Created empty at construction; the two counters around it start at 0.
        /// </summary>
        List<SlowRollingText> listaSlowRollingTekstova = new List<SlowRollingText>();
        int iBrojacSvihTekstova;

        int iBrojacSvihSlowRollingTekstova;
        // za upis pocetnog Active Padanela stanja
        int iIndeksPredhodnogTeksta = 0;

        #endregion Active panels control variables

        #region Paste buffer variables

        // Buffer Timeline/Library paste information - potreban kako je moguce da korisnik radi sa vise  displeja istovremeno
        // pa mozda nece zeleti da se paste info cisti na smenu rezolucije/Tipa displeja
        bool bPasteBufferPromenjenaRezolucija;
        /// <summary>
        /// The paste-buffer size ints start at 0, and the display type starts as PanelMonochrome,
        /// the enum's first member.
        /// </summary>
        int iPasteBufferSirinaDispleja;
        int iPasteBufferVisinaDispleja;
        MainForm.TipDispleja sPasteBufferTipDispleja;
        /// <summary>
        /// Both paste-buffer lists are created empty at construction.
        /// </summary>
        List<string> listaFontovaPasteBuffer = new List<string>();
        List<int> listaEnkodingaFontovaPasteBuffer = new List<int>();

        #endregion Paste buffer variables

        #region Image Color Wise Conversion variables

        /// <summary>
        /// Explicitly 0; the six conversion arrays after it are null until allocated.
        /// </summary>
        byte bTColor = 0;
        byte[] bRGBKonverzijaRED;
        byte[] bRGBKonverzijaGREEN;
        byte[] bRGBKonverzijaBLUE;
        byte[] bRGBKonverzijaInverzniRED;
        byte[] bRGBKonverzijaInverzniGREEN;
        byte[] bRGBKonverzijaInverzniBLUE;

        #endregion Image Color Wise Conversion variables

        // Varijable u vezi deinterlacovanih animacija
        public int iFramePeriod;
        /// <summary>
        /// Public, like the frame period above it, and 0 until set.
        /// </summary>
        public int iFramePeriodRatio;

        /// <summary>
        /// Point is a struct, so this starts at (0, 0) rather than null.
        /// </summary>
        Point locationPoslednjaLokacija;

        // Variables which defines maximum number of lists in memory. For Uone it is 256 but for other types it is 128.
        private int iMaximumNumberOfLists;
        #endregion Members
    }
}
