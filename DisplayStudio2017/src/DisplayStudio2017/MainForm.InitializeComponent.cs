/*
 * Builds the main window of a display-editing tool. It assembles a menu bar, a text-only toolbar,
 * a bottom status strip, a four-page work area (Files, Library, Components, Panel Editor) and a
 * bottom "Lists" area holding the reorderable timeline tabs. Every control is created first.
 * Numeric boxes and the preview then enter BeginInit and containers suspend layout. Properties and
 * event wiring are set next, and the init and layout calls are closed in reverse order before one
 * final PerformLayout. Menu items, toolbar buttons and context menus route clicks to handler
 * methods of this class, and several entries share one handler.
 */
using System.Windows.Forms;

namespace DisplayStudio2017
{
    public partial class MainForm
    {
        /// <summary>
        /// Owns the two image lists and the five context menus, because they are constructed with
        /// it; disposing it disposes them.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Registered as MainMenuStrip and added to the form last, so WinForms docks it first, at
        /// the very top.
        /// </summary>
        private MenuStrip msMenu;
        private ToolStrip tsMenu;
        /// <summary>
        /// Docked to the bottom and holding lblConnection, which starts red with "No connection
        /// with display!", and lblProtocol, which starts empty.
        /// </summary>
        private Panel panelStatus;
        private Label lblConnection;
        private Label lblProtocol;
        /// <summary>
        /// Docks Fill and is added to the form first. WinForms docks in reverse order of Controls,
        /// so it only gets the space left after the menu, toolbar, status panel and tabProject take
        /// their edges.
        /// </summary>
        private TabControl mainTabControl;
        private TabPage flFilesTabPage;
        private TabPage flLibraryTabPage;
        private TabPage flComponentsTabPage;
        private TabPage flPanelEditorTabPage;
        /// <summary>
        /// Left-docked, top-down column without wrapping, 220 wide, sitting beside flFiles on the
        /// Files page.
        /// </summary>
        internal FlowLayoutPanel flData;
        /// <summary>
        /// Accepts drag-drop, and its right-click menu is contextMenuStrip1.
        /// </summary>
        private FlowLayoutPanel flFiles;
        /// <summary>
        /// Public so other classes can reach it; cmsLibrary is its right-click menu.
        /// </summary>
        public FlowLayoutPanel flpLibrary;
        private Label lblDynamicPanel;
        private Label lblIndex;
        /// <summary>
        /// Range 0 to 255; inside BeginInit the control holds off range checks until EndInit.
        /// </summary>
        private NumericUpDown numPanel;
        private Button btnAdd1;
        private Label lblStaticText;
        private Button btnAdd2;
        private Label lblEmbeddedWipe;
        private Button btnWipe1;
        private Button btnWipe2;
        private Button btnWipe3;
        private Button btnWipe4;
        private Label lblMemory;
        /// <summary>
        /// Details view with three columns (Memory 150, Used 100, Max 100) and full-row selection.
        /// </summary>
        private ListView lvMemory;
        private ColumnHeader memoryName;
        private ColumnHeader memoryUsed;
        private ColumnHeader memoryMax;
        private Panel panel10;
        private Label lblDynamicPanel1;
        private Label lblIndex1;
        private Button btnOpen;
        private Panel panel12;
        private Label lblStaticPanel;
        private Button btnOpen1;
        private Button btnNewPanel;
        /// <summary>
        /// Hidden at start, like btnAddTextPanel, btnAddPanelToList, lblAddFonts, both property
        /// group boxes and panel17; only the two open panels and the New Panel button show at
        /// first.
        /// </summary>
        private PictureBox panelPreview;
        private Button btnAddTextPanel;
        private Button btnAddPanelToList;
        private GroupBox gbPanelProperties;
        private Label lblElementName;
        private TextBox tbName;
        private Label lblDuration;
        /// <summary>
        /// Labelled "Duration" and ranged 0 to 65535.
        /// </summary>
        private NumericUpDown numFreeze;
        private Label lblLoop;
        private NumericUpDown numLoop;
        private Label lblLoopAfterWipe;
        private CheckBox cbLoopAfterWipe;
        private GroupBox gbPanelObjectProperties;
        private Label lblTxt;
        private TextBox tbObjTxt;
        private Label lblFont;
        private ComboBox cmbFont;
        private Label lblZoom;
        /// <summary>
        /// Set to Maximum 16, Minimum 1 and Value 1. Because the box is inside BeginInit, the order
        /// of these three assignments does not trip range checks.
        /// </summary>
        private NumericUpDown numZoom;
        private Label lblLeft;
        private NumericUpDown numLeft;
        private Label lblTop;
        /// <summary>
        /// Only numTop of the position pair raises ValueChanged; numLeft has no handler.
        /// </summary>
        private NumericUpDown numTop;
        private Label lblBlinking;
        private CheckBox cbBlinking;
        /// <summary>
        /// Its CheckedChanged handler is the only hook near the two rolling combo boxes, and both
        /// of those start disabled.
        /// </summary>
        private CheckBox cbRolling;
        /// <summary>
        /// The speed entries are strings, so SelectedItem yields a string such as "60", not a
        /// number.
        /// </summary>
        private ComboBox cmbRollingSpeed;
        /// <summary>
        /// The eight direction captions fix the index order: 0 is right to left and 7 is down-left
        /// diagonal.
        /// </summary>
        private ComboBox cmbRollingType;
        /// <summary>
        /// Range 0 to 255, starting at 255, placed on the Top row without a label of its own.
        /// </summary>
        private NumericUpDown numTextColor;
        private Label lblAddFonts;
        private Panel panel17;
        private Label lblMedia;
        private FlowLayoutPanel flMediaButtons;
        private TabControl tabProject;
        private TabPage tabTimeLine;
        private TextBox tbxTabCaptionPlaceHolder;
        /// <summary>
        /// Public TabControlReorder that fills the Lists tab and starts with the single page "Main
        /// List".
        /// </summary>
        public TabControlReorder tabControlTimeline;
        private TabPage tabPageMainList;
        /// <summary>
        /// Public, with cmsFLP as its menu; it shares the panelDestinationSignal drag handlers with
        /// flpFonts.
        /// </summary>
        public FlowLayoutPanel flpMainList;
        private FlowLayoutPanel flpDisplejVremenskaLinija;
        private FlowLayoutPanel flpSekvencerVremenskaLinija;
        /// <summary>
        /// Uses the same DragDrop and DragEnter handlers as flpMainList, so a change to those
        /// handlers affects both panels.
        /// </summary>
        public FlowLayoutPanel flpFonts;
        public TreeView tvElements;
        /// <summary>
        /// Filled with seven blank 48×48 bitmaps, so valid indices are 0–6; ilIkone gets six blank
        /// 16×16 ones, indices 0–5.
        /// </summary>
        private ImageList ilSlike;
        private ImageList ilIkone;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem newToolStripMenuItem;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripMenuItem saveToolStripMenuItem;
        private ToolStripMenuItem saveProjectAsToolStripMenuItem;
        private ToolStripMenuItem opendds2ProjectToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem menuClearRegistryOnExit;
        private ToolStripMenuItem menuRecentFile;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem projectToolStripMenuItem;
        private ToolStripMenuItem addNewListToolStripMenuItem;
        private ToolStripMenuItem removeListToolStripMenuItem;
        /// <summary>
        /// Shares toolStripButton15_Click_1 with previewToolStripButton, so the menu entry and the
        /// toolbar button behave the same.
        /// </summary>
        private ToolStripMenuItem previewToolStripMenuItem;
        private ToolStripMenuItem schedulerToolStripMenuItem;
        private ToolStripMenuItem fontEditorToolStripMenuItem;
        private ToolStripMenuItem mediaEditorToolStripMenuItem;
        private ToolStripMenuItem addTestListToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator3;
        /// <summary>
        /// Add, Export, Remove and Rename here use the same handlers as the matching cmsLibrary
        /// items.
        /// </summary>
        private ToolStripMenuItem addElementToolStripMenuItem;
        private ToolStripMenuItem exportElementToolStripMenuItem;
        private ToolStripMenuItem removeElementToolStripMenuItem;
        private ToolStripMenuItem renameElementToolStripMenuItem;
        private ToolStripMenuItem sequencerChannelsToolStripMenuItem;
        private ToolStripMenuItem sortToolStripMenuItem;
        /// <summary>
        /// Ascending and Descending share handlers with tsmAscending and tsmDescending;
        /// contextMenuStrip1 uses its own pair.
        /// </summary>
        private ToolStripMenuItem ascendingToolStripMenuItem;
        private ToolStripMenuItem descendingToolStripMenuItem;
        private ToolStripMenuItem displayToolStripMenuItem;
        /// <summary>
        /// Clicking runs optionsToolStripMenuItem_Click.
        /// </summary>
        private ToolStripMenuItem connectToDisplayToolStripMenuItem;
        private ToolStripMenuItem displayParametersToolStripMenuItem;
        private ToolStripMenuItem loadDisplayToolStripMenuItem;
        private ToolStripMenuItem loadFromDisplaysToolStripMenuItem;
        private ToolStripMenuItem remoteControlToolStripMenuItem;
        private ToolStripMenuItem writeExcelTableToDisplayToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem writeBIBsFromExcelToolStripMenuItem;
        private ToolStripMenuItem clearBIBsToolStripMenuItem;
        private ToolStripMenuItem showBIBsToolStripMenuItem;
        private ToolStripMenuItem languageToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private ToolStripMenuItem protocolToolStripMenuItem;
        private ToolStripMenuItem timerSettingsToolStripMenuItem;
        /// <summary>
        /// Toggles its check on click and reacts through CheckedChanged instead of Click.
        /// </summary>
        private ToolStripMenuItem oneTimeRepeatToolStripMenuItem;
        private ToolStripMenuItem debugToolStripMenuItem;
        private ToolStripMenuItem testFlashMemoryToolStripMenuItem;
        private ToolStripMenuItem openConsoleToolStripMenuItem;
        private ToolStripMenuItem closeConsoleToolStripMenuItem;
        private ToolStripMenuItem addToolStripMenuItem;
        private ToolStripMenuItem enabledToolStripMenuItem;
        /// <summary>
        /// Has a Click handler of its own as well as the DATA, XDATA, CODE and DISK sub-items.
        /// </summary>
        private ToolStripMenuItem memoryDumpToolStripMenuItem;
        private ToolStripMenuItem dATAToolStripMenuItem1;
        private ToolStripMenuItem xDATAToolStripMenuItem1;
        private ToolStripMenuItem cODEToolStripMenuItem1;
        private ToolStripMenuItem dISKToolStripMenuItem1;
        private ToolStripMenuItem dScriptToolStripMenuItem1;
        private ToolStripMenuItem developerModeToolStripMenuItem;
        private ToolStripMenuItem openDataFolderToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem communicatorToolStripMenuItem;
        private ToolStripMenuItem mediaToolToolStripMenuItem;
        private ToolStripMenuItem sendRGBImageToolStripMenuItem;
        private ToolStripMenuItem deleteTRSImageToolStripMenuItem;
        private ToolStripMenuItem listFilesToolStripMenuItem;
        private ToolStripMenuItem formatToolStripMenuItem;
        private ToolStripMenuItem gCCollectToolStripMenuItem;
        private ToolStripMenuItem deviceToolStripMenuItem;
        private ToolStripMenuItem setupIPAddressToolStripMenuItem;
        private ToolStripMenuItem serialNumberToolStripMenuItem;
        private ToolStripMenuItem brightnessToolStripMenuItem;
        private ContextMenuStrip cmsDO;
        private ToolStripMenuItem tsmDelete;
        private ToolStripMenuItem tsmCut;
        private ToolStripMenuItem tsmCopy;
        private ToolStripMenuItem tsmPaste;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem tsmProperties;
        /// <summary>
        /// Right-click menu of flpLibrary; its Opening handler runs before it shows.
        /// </summary>
        private ContextMenuStrip cmsLibrary;
        private ToolStripMenuItem tsmAddElement;
        private ToolStripMenuItem tsmExportElement;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem tsmRemoveElement;
        private ToolStripMenuItem tsmRenameElement;
        private ToolStripMenuItem tsmEditFont;
        private ToolStripMenuItem tsmEditMedia;
        private ToolStripMenuItem tsmSort;
        private ToolStripMenuItem tsmAscending;
        private ToolStripMenuItem tsmDescending;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripMenuItem tRSToolStripMenuItem;
        private ToolStripMenuItem floatingToolStripMenuItem;
        private ToolStripMenuItem floatingDimensionsToolStripMenuItem;
        private ToolStripMenuItem floatingPositionToolStripMenuItem;
        private ContextMenuStrip cmsFont;
        private ToolStripMenuItem tsmDeleteFont;
        private ContextMenuStrip cmsFLP;
        private ToolStripMenuItem tsmPasteFLP;
        private ContextMenuStrip cmsTabovi;
        private ToolStripMenuItem tsmAddList;
        private ToolStripMenuItem tsmRemoveList;
        private ToolStripMenuItem tsmRenameList;
        /// <summary>
        /// Right-click menu of flFiles, offering Add Element and a Sort submenu.
        /// </summary>
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem tsmiAddElement;
        private ToolStripMenuItem sortToolStripMenuItem1;
        private ToolStripMenuItem ascToolStripMenuItem;
        private ToolStripMenuItem descendingToolStripMenuItem1;
        /// <summary>
        /// Every toolbar button uses DisplayStyle Text, with tooltips equal to their captions.
        /// </summary>
        private ToolStripButton connectToolStripButton;
        private ToolStripButton settingsToolStripButton;
        private ToolStripButton downloadToolStripButton;
        private ToolStripButton uploadToolStripButton;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripButton newToolStripButton;
        private ToolStripButton saveToolStripButton;
        private ToolStripButton openToolStripButton;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripButton toolStripButton6;
        private ToolStripButton toolStripButton7;
        private ToolStripButton previewToolStripButton;
        private ToolStripButton remoteControlToolStripButton;
        private ToolStripButton schedulerToolStripButton;
        private ToolStripButton tsDollarCommands;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripButton debugConsoleToolStripButton;
        private ToolStripButton dScriptToolStripButton;
        /// <summary>
        /// Shares developerModeToolStripMenuItem_Click with the Debug menu entry.
        /// </summary>
        private ToolStripButton developerModeToolStripButton;

        /// <summary>
        /// Builds the controls of the main window. Captions here are English defaults; Prevedi
        /// replaces them from the chosen language file.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.msMenu = new System.Windows.Forms.MenuStrip();
            this.tsMenu = new System.Windows.Forms.ToolStrip();
            this.panelStatus = new System.Windows.Forms.Panel();
            this.lblConnection = new System.Windows.Forms.Label();
            this.lblProtocol = new System.Windows.Forms.Label();
            this.mainTabControl = new System.Windows.Forms.TabControl();
            this.flFilesTabPage = new System.Windows.Forms.TabPage();
            this.flLibraryTabPage = new System.Windows.Forms.TabPage();
            this.flComponentsTabPage = new System.Windows.Forms.TabPage();
            this.flPanelEditorTabPage = new System.Windows.Forms.TabPage();
            this.flData = new System.Windows.Forms.FlowLayoutPanel();
            this.flFiles = new System.Windows.Forms.FlowLayoutPanel();
            this.flpLibrary = new System.Windows.Forms.FlowLayoutPanel();
            this.lblDynamicPanel = new System.Windows.Forms.Label();
            this.lblIndex = new System.Windows.Forms.Label();
            this.numPanel = new System.Windows.Forms.NumericUpDown();
            this.btnAdd1 = new System.Windows.Forms.Button();
            this.lblStaticText = new System.Windows.Forms.Label();
            this.btnAdd2 = new System.Windows.Forms.Button();
            this.lblEmbeddedWipe = new System.Windows.Forms.Label();
            this.btnWipe1 = new System.Windows.Forms.Button();
            this.btnWipe2 = new System.Windows.Forms.Button();
            this.btnWipe3 = new System.Windows.Forms.Button();
            this.btnWipe4 = new System.Windows.Forms.Button();
            this.lblMemory = new System.Windows.Forms.Label();
            this.lvMemory = new System.Windows.Forms.ListView();
            this.memoryName = new System.Windows.Forms.ColumnHeader();
            this.memoryUsed = new System.Windows.Forms.ColumnHeader();
            this.memoryMax = new System.Windows.Forms.ColumnHeader();
            this.panel10 = new System.Windows.Forms.Panel();
            this.lblDynamicPanel1 = new System.Windows.Forms.Label();
            this.lblIndex1 = new System.Windows.Forms.Label();
            this.btnOpen = new System.Windows.Forms.Button();
            this.panel12 = new System.Windows.Forms.Panel();
            this.lblStaticPanel = new System.Windows.Forms.Label();
            this.btnOpen1 = new System.Windows.Forms.Button();
            this.btnNewPanel = new System.Windows.Forms.Button();
            this.panelPreview = new System.Windows.Forms.PictureBox();
            this.btnAddTextPanel = new System.Windows.Forms.Button();
            this.btnAddPanelToList = new System.Windows.Forms.Button();
            this.gbPanelProperties = new System.Windows.Forms.GroupBox();
            this.lblElementName = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.lblDuration = new System.Windows.Forms.Label();
            this.numFreeze = new System.Windows.Forms.NumericUpDown();
            this.lblLoop = new System.Windows.Forms.Label();
            this.numLoop = new System.Windows.Forms.NumericUpDown();
            this.lblLoopAfterWipe = new System.Windows.Forms.Label();
            this.cbLoopAfterWipe = new System.Windows.Forms.CheckBox();
            this.gbPanelObjectProperties = new System.Windows.Forms.GroupBox();
            this.lblTxt = new System.Windows.Forms.Label();
            this.tbObjTxt = new System.Windows.Forms.TextBox();
            this.lblFont = new System.Windows.Forms.Label();
            this.cmbFont = new System.Windows.Forms.ComboBox();
            this.lblZoom = new System.Windows.Forms.Label();
            this.numZoom = new System.Windows.Forms.NumericUpDown();
            this.lblLeft = new System.Windows.Forms.Label();
            this.numLeft = new System.Windows.Forms.NumericUpDown();
            this.lblTop = new System.Windows.Forms.Label();
            this.numTop = new System.Windows.Forms.NumericUpDown();
            this.lblBlinking = new System.Windows.Forms.Label();
            this.cbBlinking = new System.Windows.Forms.CheckBox();
            this.cbRolling = new System.Windows.Forms.CheckBox();
            this.cmbRollingSpeed = new System.Windows.Forms.ComboBox();
            this.cmbRollingType = new System.Windows.Forms.ComboBox();
            this.numTextColor = new System.Windows.Forms.NumericUpDown();
            this.lblAddFonts = new System.Windows.Forms.Label();
            this.panel17 = new System.Windows.Forms.Panel();
            this.lblMedia = new System.Windows.Forms.Label();
            this.flMediaButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.tabProject = new System.Windows.Forms.TabControl();
            this.tabTimeLine = new System.Windows.Forms.TabPage();
            this.tbxTabCaptionPlaceHolder = new System.Windows.Forms.TextBox();
            this.tabControlTimeline = new TabControlReorder();
            this.tabPageMainList = new System.Windows.Forms.TabPage();
            this.flpMainList = new System.Windows.Forms.FlowLayoutPanel();
            this.flpDisplejVremenskaLinija = new System.Windows.Forms.FlowLayoutPanel();
            this.flpSekvencerVremenskaLinija = new System.Windows.Forms.FlowLayoutPanel();
            this.flpFonts = new System.Windows.Forms.FlowLayoutPanel();
            this.tvElements = new System.Windows.Forms.TreeView();
            this.ilSlike = new System.Windows.Forms.ImageList(this.components);
            this.ilIkone = new System.Windows.Forms.ImageList(this.components);
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveProjectAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.opendds2ProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuClearRegistryOnExit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRecentFile = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.projectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addNewListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.previewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.schedulerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fontEditorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mediaEditorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addTestListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.addElementToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportElementToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeElementToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renameElementToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sequencerChannelsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sortToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ascendingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.descendingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.displayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.connectToDisplayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.displayParametersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadDisplayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadFromDisplaysToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.remoteControlToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.writeExcelTableToDisplayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.writeBIBsFromExcelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearBIBsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showBIBsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.languageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.protocolToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timerSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.oneTimeRepeatToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.debugToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.testFlashMemoryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openConsoleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeConsoleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.enabledToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.memoryDumpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dATAToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.xDATAToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.cODEToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.dISKToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.dScriptToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.developerModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openDataFolderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.communicatorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mediaToolToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sendRGBImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteTRSImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.listFilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.formatToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gCCollectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setupIPAddressToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.serialNumberToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.brightnessToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.connectToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.settingsToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.downloadToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.uploadToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.newToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.saveToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.openToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton6 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton7 = new System.Windows.Forms.ToolStripButton();
            this.previewToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.remoteControlToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.schedulerToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.tsDollarCommands = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.debugConsoleToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.dScriptToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.developerModeToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.cmsDO = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmCut = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmProperties = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsLibrary = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmAddElement = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmExportElement = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmRemoveElement = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmRenameElement = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmEditFont = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmEditMedia = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmSort = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmAscending = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmDescending = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.tRSToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.floatingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.floatingDimensionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.floatingPositionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsFont = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmDeleteFont = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsFLP = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmPasteFLP = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsTabovi = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmAddList = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmRemoveList = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmRenameList = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiAddElement = new System.Windows.Forms.ToolStripMenuItem();
            this.sortToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.ascToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.descendingToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.numPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFreeze)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLoop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numZoom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTextColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelPreview)).BeginInit();
            this.msMenu.SuspendLayout();
            this.tsMenu.SuspendLayout();
            this.panelStatus.SuspendLayout();
            this.mainTabControl.SuspendLayout();
            this.flFilesTabPage.SuspendLayout();
            this.flLibraryTabPage.SuspendLayout();
            this.flComponentsTabPage.SuspendLayout();
            this.flPanelEditorTabPage.SuspendLayout();
            this.panel10.SuspendLayout();
            this.panel12.SuspendLayout();
            this.gbPanelProperties.SuspendLayout();
            this.gbPanelObjectProperties.SuspendLayout();
            this.panel17.SuspendLayout();
            this.tabProject.SuspendLayout();
            this.tabTimeLine.SuspendLayout();
            this.tabControlTimeline.SuspendLayout();
            this.tabPageMainList.SuspendLayout();
            this.SuspendLayout();
            //
            // msMenu
            //
            this.msMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.projectToolStripMenuItem,
            this.displayToolStripMenuItem,
            this.languageToolStripMenuItem,
            this.aboutToolStripMenuItem,
            this.protocolToolStripMenuItem,
            this.debugToolStripMenuItem,
            this.deviceToolStripMenuItem});
            this.msMenu.Name = "msMenu";
            this.msMenu.Text = "msMenu";
            // newToolStripMenuItem
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Text = "New";
            this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // openToolStripMenuItem
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Text = "Open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // saveToolStripMenuItem
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Text = "Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // saveProjectAsToolStripMenuItem
            this.saveProjectAsToolStripMenuItem.Name = "saveProjectAsToolStripMenuItem";
            this.saveProjectAsToolStripMenuItem.Text = "Save Project As...";
            this.saveProjectAsToolStripMenuItem.Click += new System.EventHandler(this.saveProjectAsToolStripMenuItem_Click);
            // opendds2ProjectToolStripMenuItem
            this.opendds2ProjectToolStripMenuItem.Name = "opendds2ProjectToolStripMenuItem";
            this.opendds2ProjectToolStripMenuItem.Text = "Open dds2 Project...";
            this.opendds2ProjectToolStripMenuItem.Click += new System.EventHandler(this.opendds2ProjectToolStripMenuItem_Click);
            // menuClearRegistryOnExit
            this.menuClearRegistryOnExit.Name = "menuClearRegistryOnExit";
            this.menuClearRegistryOnExit.Text = "Clear Recent Files on Exit";
            this.menuClearRegistryOnExit.Click += new System.EventHandler(this.menuClearRegistryOnExit_Click);
            // menuRecentFile
            this.menuRecentFile.Name = "menuRecentFile";
            this.menuRecentFile.Text = "Recent Files";
            // exitToolStripMenuItem
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.tsExit_Click);
            // fileToolStripMenuItem
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.openToolStripMenuItem,
            this.saveToolStripMenuItem,
            this.saveProjectAsToolStripMenuItem,
            this.opendds2ProjectToolStripMenuItem,
            this.toolStripSeparator1,
            this.menuClearRegistryOnExit,
            this.menuRecentFile,
            this.toolStripSeparator2,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Text = "File";
            // addNewListToolStripMenuItem
            this.addNewListToolStripMenuItem.Name = "addNewListToolStripMenuItem";
            this.addNewListToolStripMenuItem.Text = "Add New List";
            this.addNewListToolStripMenuItem.Click += new System.EventHandler(this.tsAddNewList_Click);
            // removeListToolStripMenuItem
            this.removeListToolStripMenuItem.Name = "removeListToolStripMenuItem";
            this.removeListToolStripMenuItem.Text = "Remove List";
            this.removeListToolStripMenuItem.Click += new System.EventHandler(this.tsRemoveList_Click);
            // previewToolStripMenuItem
            this.previewToolStripMenuItem.Name = "previewToolStripMenuItem";
            this.previewToolStripMenuItem.Text = "Preview";
            this.previewToolStripMenuItem.Click += new System.EventHandler(this.toolStripButton15_Click_1);
            // schedulerToolStripMenuItem
            this.schedulerToolStripMenuItem.Name = "schedulerToolStripMenuItem";
            this.schedulerToolStripMenuItem.Text = "Scheduler";
            this.schedulerToolStripMenuItem.Click += new System.EventHandler(this.tsScheduler_Click);
            // fontEditorToolStripMenuItem
            this.fontEditorToolStripMenuItem.Name = "fontEditorToolStripMenuItem";
            this.fontEditorToolStripMenuItem.Text = "Font Editor";
            this.fontEditorToolStripMenuItem.Click += new System.EventHandler(this.fontEditorToolStripMenuItem_Click);
            // mediaEditorToolStripMenuItem
            this.mediaEditorToolStripMenuItem.Name = "mediaEditorToolStripMenuItem";
            this.mediaEditorToolStripMenuItem.Text = "Media Editor";
            this.mediaEditorToolStripMenuItem.Click += new System.EventHandler(this.mediaEditorToolStripMenuItem_Click);
            // addTestListToolStripMenuItem
            this.addTestListToolStripMenuItem.Name = "addTestListToolStripMenuItem";
            this.addTestListToolStripMenuItem.Text = "Add Test List";
            this.addTestListToolStripMenuItem.Click += new System.EventHandler(this.addTestListToolStripMenuItem_Click);
            // addElementToolStripMenuItem
            this.addElementToolStripMenuItem.Name = "addElementToolStripMenuItem";
            this.addElementToolStripMenuItem.Text = "Add Element";
            this.addElementToolStripMenuItem.Click += new System.EventHandler(this.tsmAddElement_Click);
            // exportElementToolStripMenuItem
            this.exportElementToolStripMenuItem.Name = "exportElementToolStripMenuItem";
            this.exportElementToolStripMenuItem.Text = "Export Element";
            this.exportElementToolStripMenuItem.Click += new System.EventHandler(this.tsmExportElement_Click);
            // removeElementToolStripMenuItem
            this.removeElementToolStripMenuItem.Name = "removeElementToolStripMenuItem";
            this.removeElementToolStripMenuItem.Text = "Remove Element";
            this.removeElementToolStripMenuItem.Click += new System.EventHandler(this.tsmRemoveElement_Click);
            // renameElementToolStripMenuItem
            this.renameElementToolStripMenuItem.Name = "renameElementToolStripMenuItem";
            this.renameElementToolStripMenuItem.Text = "Rename Element";
            this.renameElementToolStripMenuItem.Click += new System.EventHandler(this.tsmRenameElement_Click);
            // sequencerChannelsToolStripMenuItem
            this.sequencerChannelsToolStripMenuItem.Name = "sequencerChannelsToolStripMenuItem";
            this.sequencerChannelsToolStripMenuItem.Text = "Sequencer Channels";
            this.sequencerChannelsToolStripMenuItem.Click += new System.EventHandler(this.sequencerChannelsToolStripMenuItem_Click);
            // ascendingToolStripMenuItem
            this.ascendingToolStripMenuItem.Name = "ascendingToolStripMenuItem";
            this.ascendingToolStripMenuItem.Text = "Ascending";
            this.ascendingToolStripMenuItem.Click += new System.EventHandler(this.ascendingToolStripMenuItem_Click);
            // descendingToolStripMenuItem
            this.descendingToolStripMenuItem.Name = "descendingToolStripMenuItem";
            this.descendingToolStripMenuItem.Text = "Descending";
            this.descendingToolStripMenuItem.Click += new System.EventHandler(this.descendingToolStripMenuItem_Click);
            // sortToolStripMenuItem
            this.sortToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ascendingToolStripMenuItem,
            this.descendingToolStripMenuItem});
            this.sortToolStripMenuItem.Name = "sortToolStripMenuItem";
            this.sortToolStripMenuItem.Text = "Sort";
            // projectToolStripMenuItem
            this.projectToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addNewListToolStripMenuItem,
            this.removeListToolStripMenuItem,
            this.previewToolStripMenuItem,
            this.schedulerToolStripMenuItem,
            this.fontEditorToolStripMenuItem,
            this.mediaEditorToolStripMenuItem,
            this.addTestListToolStripMenuItem,
            this.toolStripSeparator3,
            this.addElementToolStripMenuItem,
            this.exportElementToolStripMenuItem,
            this.removeElementToolStripMenuItem,
            this.renameElementToolStripMenuItem,
            this.sequencerChannelsToolStripMenuItem,
            this.sortToolStripMenuItem});
            this.projectToolStripMenuItem.Name = "projectToolStripMenuItem";
            this.projectToolStripMenuItem.Text = "Project";
            // connectToDisplayToolStripMenuItem
            this.connectToDisplayToolStripMenuItem.Name = "connectToDisplayToolStripMenuItem";
            this.connectToDisplayToolStripMenuItem.Text = "Connect to Display";
            this.connectToDisplayToolStripMenuItem.Click += new System.EventHandler(this.optionsToolStripMenuItem_Click);
            // displayParametersToolStripMenuItem
            this.displayParametersToolStripMenuItem.Name = "displayParametersToolStripMenuItem";
            this.displayParametersToolStripMenuItem.Text = "Display Parameters";
            this.displayParametersToolStripMenuItem.Click += new System.EventHandler(this.displayParametersToolStripMenuItem_Click);
            // loadDisplayToolStripMenuItem
            this.loadDisplayToolStripMenuItem.Name = "loadDisplayToolStripMenuItem";
            this.loadDisplayToolStripMenuItem.Text = "Load Display";
            this.loadDisplayToolStripMenuItem.Click += new System.EventHandler(this.tsLoadDisplay_Click);
            // loadFromDisplaysToolStripMenuItem
            this.loadFromDisplaysToolStripMenuItem.Name = "loadFromDisplaysToolStripMenuItem";
            this.loadFromDisplaysToolStripMenuItem.Text = "Load from Display";
            this.loadFromDisplaysToolStripMenuItem.Click += new System.EventHandler(this.tsLoadFromDisplay_Click);
            // remoteControlToolStripMenuItem
            this.remoteControlToolStripMenuItem.Name = "remoteControlToolStripMenuItem";
            this.remoteControlToolStripMenuItem.Text = "Remote Control";
            this.remoteControlToolStripMenuItem.Click += new System.EventHandler(this.tsRemoteControl_Click);
            // writeExcelTableToDisplayToolStripMenuItem
            this.writeExcelTableToDisplayToolStripMenuItem.Name = "writeExcelTableToDisplayToolStripMenuItem";
            this.writeExcelTableToDisplayToolStripMenuItem.Text = "Write Excel Table to Display";
            this.writeExcelTableToDisplayToolStripMenuItem.Click += new System.EventHandler(this.writeExcelTableToDisplayToolStripMenuItem_Click);
            // writeBIBsFromExcelToolStripMenuItem
            this.writeBIBsFromExcelToolStripMenuItem.Name = "writeBIBsFromExcelToolStripMenuItem";
            this.writeBIBsFromExcelToolStripMenuItem.Text = "Write BIBs from Excel";
            this.writeBIBsFromExcelToolStripMenuItem.Click += new System.EventHandler(this.writeBIBsFromExcelToolStripMenuItem_Click);
            // clearBIBsToolStripMenuItem
            this.clearBIBsToolStripMenuItem.Name = "clearBIBsToolStripMenuItem";
            this.clearBIBsToolStripMenuItem.Text = "Clear BIBs";
            this.clearBIBsToolStripMenuItem.Click += new System.EventHandler(this.clearBIBsToolStripMenuItem_Click);
            // showBIBsToolStripMenuItem
            this.showBIBsToolStripMenuItem.Name = "showBIBsToolStripMenuItem";
            this.showBIBsToolStripMenuItem.Text = "Show BIBs";
            this.showBIBsToolStripMenuItem.Click += new System.EventHandler(this.showBIBsToolStripMenuItem_Click);
            // displayToolStripMenuItem
            this.displayToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.connectToDisplayToolStripMenuItem,
            this.displayParametersToolStripMenuItem,
            this.loadDisplayToolStripMenuItem,
            this.loadFromDisplaysToolStripMenuItem,
            this.remoteControlToolStripMenuItem,
            this.writeExcelTableToDisplayToolStripMenuItem,
            this.toolStripSeparator4,
            this.writeBIBsFromExcelToolStripMenuItem,
            this.clearBIBsToolStripMenuItem,
            this.showBIBsToolStripMenuItem});
            this.displayToolStripMenuItem.Name = "displayToolStripMenuItem";
            this.displayToolStripMenuItem.Text = "Display";
            // languageToolStripMenuItem
            this.languageToolStripMenuItem.Name = "languageToolStripMenuItem";
            this.languageToolStripMenuItem.Text = "Language";
            this.languageToolStripMenuItem.Click += new System.EventHandler(this.languageToolStripMenuItem_Click);
            // aboutToolStripMenuItem
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // timerSettingsToolStripMenuItem
            this.timerSettingsToolStripMenuItem.Name = "timerSettingsToolStripMenuItem";
            this.timerSettingsToolStripMenuItem.Text = "Timer Settings";
            this.timerSettingsToolStripMenuItem.Click += new System.EventHandler(this.timerSettingsToolStripMenuItem_Click);
            // oneTimeRepeatToolStripMenuItem
            this.oneTimeRepeatToolStripMenuItem.Name = "oneTimeRepeatToolStripMenuItem";
            this.oneTimeRepeatToolStripMenuItem.Text = "One Time Repeat";
            this.oneTimeRepeatToolStripMenuItem.CheckOnClick = true;
            this.oneTimeRepeatToolStripMenuItem.CheckedChanged += new System.EventHandler(this.oneTimeRepeatToolStripMenuItem_CheckedChanged);
            // protocolToolStripMenuItem
            this.protocolToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.timerSettingsToolStripMenuItem,
            this.oneTimeRepeatToolStripMenuItem});
            this.protocolToolStripMenuItem.Name = "protocolToolStripMenuItem";
            this.protocolToolStripMenuItem.Text = "Protocol";
            // testFlashMemoryToolStripMenuItem
            this.testFlashMemoryToolStripMenuItem.Name = "testFlashMemoryToolStripMenuItem";
            this.testFlashMemoryToolStripMenuItem.Text = "Test Flash Memory";
            this.testFlashMemoryToolStripMenuItem.Click += new System.EventHandler(this.testFlashMemoryToolStripMenuItem_Click);
            // openConsoleToolStripMenuItem
            this.openConsoleToolStripMenuItem.Name = "openConsoleToolStripMenuItem";
            this.openConsoleToolStripMenuItem.Text = "Open Console";
            this.openConsoleToolStripMenuItem.Click += new System.EventHandler(this.openConsoleToolStripMenuItem_Click_1);
            // closeConsoleToolStripMenuItem
            this.closeConsoleToolStripMenuItem.Name = "closeConsoleToolStripMenuItem";
            this.closeConsoleToolStripMenuItem.Text = "Close Console";
            this.closeConsoleToolStripMenuItem.Click += new System.EventHandler(this.closeConsoleToolStripMenuItem_Click_1);
            // addToolStripMenuItem
            this.addToolStripMenuItem.Name = "addToolStripMenuItem";
            this.addToolStripMenuItem.Text = "Add";
            // enabledToolStripMenuItem
            this.enabledToolStripMenuItem.Name = "enabledToolStripMenuItem";
            this.enabledToolStripMenuItem.Text = "Enabled";
            // dATAToolStripMenuItem1
            this.dATAToolStripMenuItem1.Name = "dATAToolStripMenuItem1";
            this.dATAToolStripMenuItem1.Text = "DATA";
            this.dATAToolStripMenuItem1.Click += new System.EventHandler(this.dATAToolStripMenuItem_Click);
            // xDATAToolStripMenuItem1
            this.xDATAToolStripMenuItem1.Name = "xDATAToolStripMenuItem1";
            this.xDATAToolStripMenuItem1.Text = "XDATA";
            this.xDATAToolStripMenuItem1.Click += new System.EventHandler(this.xDATAToolStripMenuItem_Click);
            // cODEToolStripMenuItem1
            this.cODEToolStripMenuItem1.Name = "cODEToolStripMenuItem1";
            this.cODEToolStripMenuItem1.Text = "CODE";
            this.cODEToolStripMenuItem1.Click += new System.EventHandler(this.cODEToolStripMenuItem_Click);
            // dISKToolStripMenuItem1
            this.dISKToolStripMenuItem1.Name = "dISKToolStripMenuItem1";
            this.dISKToolStripMenuItem1.Text = "DISK";
            this.dISKToolStripMenuItem1.Click += new System.EventHandler(this.dISKToolStripMenuItem_Click);
            // memoryDumpToolStripMenuItem
            this.memoryDumpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dATAToolStripMenuItem1,
            this.xDATAToolStripMenuItem1,
            this.cODEToolStripMenuItem1,
            this.dISKToolStripMenuItem1});
            this.memoryDumpToolStripMenuItem.Name = "memoryDumpToolStripMenuItem";
            this.memoryDumpToolStripMenuItem.Text = "Memory Dump";
            this.memoryDumpToolStripMenuItem.Click += new System.EventHandler(this.memoryDumpToolStripMenuItem_Click);
            // dScriptToolStripMenuItem1
            this.dScriptToolStripMenuItem1.Name = "dScriptToolStripMenuItem1";
            this.dScriptToolStripMenuItem1.Text = "DScript";
            this.dScriptToolStripMenuItem1.Click += new System.EventHandler(this.dScriptToolStripMenuItem_Click);
            // developerModeToolStripMenuItem
            this.developerModeToolStripMenuItem.Name = "developerModeToolStripMenuItem";
            this.developerModeToolStripMenuItem.Text = "Developer Mode";
            this.developerModeToolStripMenuItem.Click += new System.EventHandler(this.developerModeToolStripMenuItem_Click);
            // openDataFolderToolStripMenuItem
            this.openDataFolderToolStripMenuItem.Name = "openDataFolderToolStripMenuItem";
            this.openDataFolderToolStripMenuItem.Text = "Open Data Folder";
            // communicatorToolStripMenuItem
            this.communicatorToolStripMenuItem.Name = "communicatorToolStripMenuItem";
            this.communicatorToolStripMenuItem.Text = "Communicator";
            this.communicatorToolStripMenuItem.Click += new System.EventHandler(this.communicatorToolStripMenuItem_Click);
            // mediaToolToolStripMenuItem
            this.mediaToolToolStripMenuItem.Name = "mediaToolToolStripMenuItem";
            this.mediaToolToolStripMenuItem.Text = "Media Tool";
            this.mediaToolToolStripMenuItem.Click += new System.EventHandler(this.mediaToolToolStripMenuItem_Click);
            // sendRGBImageToolStripMenuItem
            this.sendRGBImageToolStripMenuItem.Name = "sendRGBImageToolStripMenuItem";
            this.sendRGBImageToolStripMenuItem.Text = "Send RGB Image";
            this.sendRGBImageToolStripMenuItem.Click += new System.EventHandler(this.sendRGBImageToolStripMenuItem_Click);
            // deleteTRSImageToolStripMenuItem
            this.deleteTRSImageToolStripMenuItem.Name = "deleteTRSImageToolStripMenuItem";
            this.deleteTRSImageToolStripMenuItem.Text = "Delete TRS Image";
            this.deleteTRSImageToolStripMenuItem.Click += new System.EventHandler(this.deleteTRSImageToolStripMenuItem_Click);
            // listFilesToolStripMenuItem
            this.listFilesToolStripMenuItem.Name = "listFilesToolStripMenuItem";
            this.listFilesToolStripMenuItem.Text = "List Files";
            this.listFilesToolStripMenuItem.Click += new System.EventHandler(this.listFilesToolStripMenuItem_Click_1);
            // formatToolStripMenuItem
            this.formatToolStripMenuItem.Name = "formatToolStripMenuItem";
            this.formatToolStripMenuItem.Text = "Format";
            this.formatToolStripMenuItem.Click += new System.EventHandler(this.formatToolStripMenuItem_Click);
            // gCCollectToolStripMenuItem
            this.gCCollectToolStripMenuItem.Name = "gCCollectToolStripMenuItem";
            this.gCCollectToolStripMenuItem.Text = "GC Collect";
            this.gCCollectToolStripMenuItem.Click += new System.EventHandler(this.gCCollectToolStripMenuItem_Click);
            // debugToolStripMenuItem
            this.debugToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.testFlashMemoryToolStripMenuItem,
            this.openConsoleToolStripMenuItem,
            this.closeConsoleToolStripMenuItem,
            this.addToolStripMenuItem,
            this.enabledToolStripMenuItem,
            this.memoryDumpToolStripMenuItem,
            this.dScriptToolStripMenuItem1,
            this.developerModeToolStripMenuItem,
            this.openDataFolderToolStripMenuItem,
            this.toolStripSeparator5,
            this.communicatorToolStripMenuItem,
            this.mediaToolToolStripMenuItem,
            this.sendRGBImageToolStripMenuItem,
            this.deleteTRSImageToolStripMenuItem,
            this.listFilesToolStripMenuItem,
            this.formatToolStripMenuItem,
            this.gCCollectToolStripMenuItem});
            this.debugToolStripMenuItem.Name = "debugToolStripMenuItem";
            this.debugToolStripMenuItem.Text = "Debug";
            // setupIPAddressToolStripMenuItem
            this.setupIPAddressToolStripMenuItem.Name = "setupIPAddressToolStripMenuItem";
            this.setupIPAddressToolStripMenuItem.Text = "Setup IP Address";
            this.setupIPAddressToolStripMenuItem.Click += new System.EventHandler(this.setupIPAddressToolStripMenuItem_Click);
            // serialNumberToolStripMenuItem
            this.serialNumberToolStripMenuItem.Name = "serialNumberToolStripMenuItem";
            this.serialNumberToolStripMenuItem.Text = "Serial Number";
            // brightnessToolStripMenuItem
            this.brightnessToolStripMenuItem.Name = "brightnessToolStripMenuItem";
            this.brightnessToolStripMenuItem.Text = "Brightness";
            this.brightnessToolStripMenuItem.Click += new System.EventHandler(this.brightnessToolStripMenuItem_Click);
            // deviceToolStripMenuItem
            this.deviceToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.setupIPAddressToolStripMenuItem,
            this.serialNumberToolStripMenuItem,
            this.brightnessToolStripMenuItem});
            this.deviceToolStripMenuItem.Name = "deviceToolStripMenuItem";
            this.deviceToolStripMenuItem.Text = "Device";
            //
            // tsMenu
            //
            this.tsMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.connectToolStripButton,
            this.settingsToolStripButton,
            this.downloadToolStripButton,
            this.uploadToolStripButton,
            this.toolStripSeparator9,
            this.newToolStripButton,
            this.saveToolStripButton,
            this.openToolStripButton,
            this.toolStripSeparator10,
            this.toolStripButton6,
            this.toolStripButton7,
            this.previewToolStripButton,
            this.remoteControlToolStripButton,
            this.schedulerToolStripButton,
            this.tsDollarCommands,
            this.toolStripSeparator11,
            this.debugConsoleToolStripButton,
            this.dScriptToolStripButton,
            this.developerModeToolStripButton});
            this.tsMenu.Name = "tsMenu";
            this.tsMenu.Text = "tsMenu";
            // connectToolStripButton
            this.connectToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.connectToolStripButton.Name = "connectToolStripButton";
            this.connectToolStripButton.Text = "Connect";
            this.connectToolStripButton.ToolTipText = "Connect";
            this.connectToolStripButton.Click += new System.EventHandler(this.connectToolStripButton_Click);
            // settingsToolStripButton
            this.settingsToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.settingsToolStripButton.Name = "settingsToolStripButton";
            this.settingsToolStripButton.Text = "Settings";
            this.settingsToolStripButton.ToolTipText = "Settings";
            this.settingsToolStripButton.Click += new System.EventHandler(this.toolStripButton2_Click_1);
            // downloadToolStripButton
            this.downloadToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.downloadToolStripButton.Name = "downloadToolStripButton";
            this.downloadToolStripButton.Text = "Download";
            this.downloadToolStripButton.ToolTipText = "Download";
            this.downloadToolStripButton.Click += new System.EventHandler(this.downloadToolStripButton_Click);
            // uploadToolStripButton
            this.uploadToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.uploadToolStripButton.Name = "uploadToolStripButton";
            this.uploadToolStripButton.Text = "Upload";
            this.uploadToolStripButton.ToolTipText = "Upload";
            this.uploadToolStripButton.Click += new System.EventHandler(this.uploadToolStripButton_Click);
            // newToolStripButton
            this.newToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.newToolStripButton.Name = "newToolStripButton";
            this.newToolStripButton.Text = "New";
            this.newToolStripButton.ToolTipText = "New";
            this.newToolStripButton.Click += new System.EventHandler(this.toolStripButton3_Click_1);
            // saveToolStripButton
            this.saveToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.saveToolStripButton.Name = "saveToolStripButton";
            this.saveToolStripButton.Text = "Save";
            this.saveToolStripButton.ToolTipText = "Save";
            this.saveToolStripButton.Click += new System.EventHandler(this.toolStripButton5_Click_1);
            // openToolStripButton
            this.openToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.openToolStripButton.Name = "openToolStripButton";
            this.openToolStripButton.Text = "Open";
            this.openToolStripButton.ToolTipText = "Open";
            this.openToolStripButton.Click += new System.EventHandler(this.toolStripButton4_Click_1);
            // toolStripButton6
            this.toolStripButton6.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton6.Name = "toolStripButton6";
            this.toolStripButton6.Text = "Add List";
            this.toolStripButton6.ToolTipText = "Add List";
            this.toolStripButton6.Click += new System.EventHandler(this.toolStripButton6_Click_1);
            // toolStripButton7
            this.toolStripButton7.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton7.Name = "toolStripButton7";
            this.toolStripButton7.Text = "Remove List";
            this.toolStripButton7.ToolTipText = "Remove List";
            this.toolStripButton7.Click += new System.EventHandler(this.toolStripButton7_Click_2);
            // previewToolStripButton
            this.previewToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.previewToolStripButton.Name = "previewToolStripButton";
            this.previewToolStripButton.Text = "Preview";
            this.previewToolStripButton.ToolTipText = "Preview";
            this.previewToolStripButton.Click += new System.EventHandler(this.toolStripButton15_Click_1);
            // remoteControlToolStripButton
            this.remoteControlToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.remoteControlToolStripButton.Name = "remoteControlToolStripButton";
            this.remoteControlToolStripButton.Text = "Remote Control";
            this.remoteControlToolStripButton.ToolTipText = "Remote Control";
            this.remoteControlToolStripButton.Click += new System.EventHandler(this.toolStripButton10_Click_1);
            // schedulerToolStripButton
            this.schedulerToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.schedulerToolStripButton.Name = "schedulerToolStripButton";
            this.schedulerToolStripButton.Text = "Scheduler";
            this.schedulerToolStripButton.ToolTipText = "Scheduler";
            this.schedulerToolStripButton.Click += new System.EventHandler(this.toolStripButton13_Click_1);
            // tsDollarCommands
            this.tsDollarCommands.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsDollarCommands.Name = "tsDollarCommands";
            this.tsDollarCommands.Text = "$ Commands";
            this.tsDollarCommands.ToolTipText = "$ Commands";
            this.tsDollarCommands.Click += new System.EventHandler(this.tsDollarCommands_Click);
            // debugConsoleToolStripButton
            this.debugConsoleToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.debugConsoleToolStripButton.Name = "debugConsoleToolStripButton";
            this.debugConsoleToolStripButton.Text = "Debug Console";
            this.debugConsoleToolStripButton.ToolTipText = "Debug Console";
            this.debugConsoleToolStripButton.Click += new System.EventHandler(this.toolStripButton11_Click_1);
            // dScriptToolStripButton
            this.dScriptToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.dScriptToolStripButton.Name = "dScriptToolStripButton";
            this.dScriptToolStripButton.Text = "DScript";
            this.dScriptToolStripButton.ToolTipText = "DScript";
            this.dScriptToolStripButton.Click += new System.EventHandler(this.toolStripButton12_Click_1);
            // developerModeToolStripButton
            this.developerModeToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.developerModeToolStripButton.Name = "developerModeToolStripButton";
            this.developerModeToolStripButton.Text = "Developer Mode";
            this.developerModeToolStripButton.ToolTipText = "Developer Mode";
            this.developerModeToolStripButton.Click += new System.EventHandler(this.developerModeToolStripMenuItem_Click);
            // tsmDelete
            this.tsmDelete.Name = "tsmDelete";
            this.tsmDelete.Text = "Delete";
            this.tsmDelete.Click += new System.EventHandler(this.tsmDelete_Click);
            // tsmCut
            this.tsmCut.Name = "tsmCut";
            this.tsmCut.Text = "Cut";
            this.tsmCut.Click += new System.EventHandler(this.tsmCut_Click);
            // tsmCopy
            this.tsmCopy.Name = "tsmCopy";
            this.tsmCopy.Text = "Copy";
            this.tsmCopy.Click += new System.EventHandler(this.tsmCopy_Click);
            // tsmPaste
            this.tsmPaste.Name = "tsmPaste";
            this.tsmPaste.Text = "Paste";
            this.tsmPaste.Click += new System.EventHandler(this.tsmPaste_Click);
            // tsmProperties
            this.tsmProperties.Name = "tsmProperties";
            this.tsmProperties.Text = "Properties";
            this.tsmProperties.Click += new System.EventHandler(this.tsmProperties_Click);
            // cmsDO
            this.cmsDO.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmDelete,
            this.tsmCut,
            this.tsmCopy,
            this.tsmPaste,
            this.toolStripSeparator6,
            this.tsmProperties});
            this.cmsDO.Name = "cmsDO";
            this.cmsDO.Opening += new System.ComponentModel.CancelEventHandler(this.cmsDO_Opening);
            // tsmAddElement
            this.tsmAddElement.Name = "tsmAddElement";
            this.tsmAddElement.Text = "Add Element";
            this.tsmAddElement.Click += new System.EventHandler(this.tsmAddElement_Click);
            // tsmExportElement
            this.tsmExportElement.Name = "tsmExportElement";
            this.tsmExportElement.Text = "Export Element";
            this.tsmExportElement.Click += new System.EventHandler(this.tsmExportElement_Click);
            // tsmRemoveElement
            this.tsmRemoveElement.Name = "tsmRemoveElement";
            this.tsmRemoveElement.Text = "Remove Element";
            this.tsmRemoveElement.Click += new System.EventHandler(this.tsmRemoveElement_Click);
            // tsmRenameElement
            this.tsmRenameElement.Name = "tsmRenameElement";
            this.tsmRenameElement.Text = "Rename Element";
            this.tsmRenameElement.Click += new System.EventHandler(this.tsmRenameElement_Click);
            // tsmEditFont
            this.tsmEditFont.Name = "tsmEditFont";
            this.tsmEditFont.Text = "Edit Font";
            this.tsmEditFont.Click += new System.EventHandler(this.tsmEditFont_Click);
            // tsmEditMedia
            this.tsmEditMedia.Name = "tsmEditMedia";
            this.tsmEditMedia.Text = "Edit Media";
            this.tsmEditMedia.Click += new System.EventHandler(this.tsmEditMedia_Click);
            // tsmAscending
            this.tsmAscending.Name = "tsmAscending";
            this.tsmAscending.Text = "Ascending";
            this.tsmAscending.Click += new System.EventHandler(this.ascendingToolStripMenuItem_Click);
            // tsmDescending
            this.tsmDescending.Name = "tsmDescending";
            this.tsmDescending.Text = "Descending";
            this.tsmDescending.Click += new System.EventHandler(this.descendingToolStripMenuItem_Click);
            // tsmSort
            this.tsmSort.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmAscending,
            this.tsmDescending});
            this.tsmSort.Name = "tsmSort";
            this.tsmSort.Text = "Sort";
            // tRSToolStripMenuItem
            this.tRSToolStripMenuItem.Name = "tRSToolStripMenuItem";
            this.tRSToolStripMenuItem.Text = "TRS";
            this.tRSToolStripMenuItem.Click += new System.EventHandler(this.tRSToolStripMenuItem_Click);
            // floatingToolStripMenuItem
            this.floatingToolStripMenuItem.Name = "floatingToolStripMenuItem";
            this.floatingToolStripMenuItem.Text = "Floating";
            this.floatingToolStripMenuItem.Click += new System.EventHandler(this.writeFlatingImageToolStripMenuItem_Click);
            // floatingDimensionsToolStripMenuItem
            this.floatingDimensionsToolStripMenuItem.Name = "floatingDimensionsToolStripMenuItem";
            this.floatingDimensionsToolStripMenuItem.Text = "Floating Dimensions";
            this.floatingDimensionsToolStripMenuItem.Click += new System.EventHandler(this.floatingDimensionsToolStripMenuItem_Click);
            // floatingPositionToolStripMenuItem
            this.floatingPositionToolStripMenuItem.Name = "floatingPositionToolStripMenuItem";
            this.floatingPositionToolStripMenuItem.Text = "Floating Position";
            this.floatingPositionToolStripMenuItem.Click += new System.EventHandler(this.floatingPositionToolStripMenuItem_Click);
            // cmsLibrary
            this.cmsLibrary.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmAddElement,
            this.tsmExportElement,
            this.toolStripSeparator7,
            this.tsmRemoveElement,
            this.tsmRenameElement,
            this.tsmEditFont,
            this.tsmEditMedia,
            this.tsmSort,
            this.toolStripSeparator8,
            this.tRSToolStripMenuItem,
            this.floatingToolStripMenuItem,
            this.floatingDimensionsToolStripMenuItem,
            this.floatingPositionToolStripMenuItem});
            this.cmsLibrary.Name = "cmsLibrary";
            this.cmsLibrary.Opening += new System.ComponentModel.CancelEventHandler(this.cmsLibrary_Opening);
            // tsmDeleteFont
            this.tsmDeleteFont.Name = "tsmDeleteFont";
            this.tsmDeleteFont.Text = "Delete";
            this.tsmDeleteFont.Click += new System.EventHandler(this.tsmDeleteFont_Click);
            // cmsFont
            this.cmsFont.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmDeleteFont});
            this.cmsFont.Name = "cmsFont";
            // tsmPasteFLP
            this.tsmPasteFLP.Name = "tsmPasteFLP";
            this.tsmPasteFLP.Text = "Paste";
            this.tsmPasteFLP.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
            // cmsFLP
            this.cmsFLP.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmPasteFLP});
            this.cmsFLP.Name = "cmsFLP";
            // tsmAddList
            this.tsmAddList.Name = "tsmAddList";
            this.tsmAddList.Text = "Add List";
            this.tsmAddList.Click += new System.EventHandler(this.tsAddNewList_Click);
            // tsmRemoveList
            this.tsmRemoveList.Name = "tsmRemoveList";
            this.tsmRemoveList.Text = "Remove List";
            this.tsmRemoveList.Click += new System.EventHandler(this.tsRemoveList_Click);
            // tsmRenameList
            this.tsmRenameList.Name = "tsmRenameList";
            this.tsmRenameList.Text = "Rename List";
            this.tsmRenameList.Click += new System.EventHandler(this.renameListToolStripMenuItem_Click);
            // cmsTabovi
            this.cmsTabovi.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmAddList,
            this.tsmRemoveList,
            this.tsmRenameList});
            this.cmsTabovi.Name = "cmsTabovi";
            this.cmsTabovi.Opening += new System.ComponentModel.CancelEventHandler(this.cmsTabovi_Opening);
            // tsmiAddElement
            this.tsmiAddElement.Name = "tsmiAddElement";
            this.tsmiAddElement.Text = "Add Element";
            this.tsmiAddElement.Click += new System.EventHandler(this.toolStripMenuItem1_Click_1);
            // ascToolStripMenuItem
            this.ascToolStripMenuItem.Name = "ascToolStripMenuItem";
            this.ascToolStripMenuItem.Text = "Ascending";
            this.ascToolStripMenuItem.Click += new System.EventHandler(this.ascToolStripMenuItem_Click);
            // descendingToolStripMenuItem1
            this.descendingToolStripMenuItem1.Name = "descendingToolStripMenuItem1";
            this.descendingToolStripMenuItem1.Text = "Descending";
            this.descendingToolStripMenuItem1.Click += new System.EventHandler(this.descendingToolStripMenuItem1_Click);
            // sortToolStripMenuItem1
            this.sortToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ascToolStripMenuItem,
            this.descendingToolStripMenuItem1});
            this.sortToolStripMenuItem1.Name = "sortToolStripMenuItem1";
            this.sortToolStripMenuItem1.Text = "Sort";
            // contextMenuStrip1
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiAddElement,
            this.sortToolStripMenuItem1});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            //
            // panelStatus
            //
            this.panelStatus.Controls.Add(this.lblProtocol);
            this.panelStatus.Controls.Add(this.lblConnection);
            this.panelStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelStatus.Name = "panelStatus";
            this.panelStatus.Size = new System.Drawing.Size(1184, 24);
            //
            // lblConnection
            //
            this.lblConnection.AutoSize = true;
            this.lblConnection.ForeColor = System.Drawing.Color.Red;
            this.lblConnection.Location = new System.Drawing.Point(4, 5);
            this.lblConnection.Name = "lblConnection";
            this.lblConnection.Text = "No connection with display!";
            this.lblConnection.Click += new System.EventHandler(this.lblConnection_Click);
            //
            // lblProtocol
            //
            this.lblProtocol.AutoSize = true;
            this.lblProtocol.Location = new System.Drawing.Point(600, 5);
            this.lblProtocol.Name = "lblProtocol";
            this.lblProtocol.Text = "";
            //
            // ilSlike
            //
            this.ilSlike.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.ilSlike.ImageSize = new System.Drawing.Size(48, 48);
            for (int i = 0; i < 7; i++)
                this.ilSlike.Images.Add(new System.Drawing.Bitmap(48, 48));
            //
            // ilIkone
            //
            this.ilIkone.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.ilIkone.ImageSize = new System.Drawing.Size(16, 16);
            for (int i = 0; i < 6; i++)
                this.ilIkone.Images.Add(new System.Drawing.Bitmap(16, 16));
            //
            // mainTabControl
            //
            this.mainTabControl.Controls.Add(this.flFilesTabPage);
            this.mainTabControl.Controls.Add(this.flLibraryTabPage);
            this.mainTabControl.Controls.Add(this.flComponentsTabPage);
            this.mainTabControl.Controls.Add(this.flPanelEditorTabPage);
            this.mainTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainTabControl.Name = "mainTabControl";
            this.mainTabControl.SelectedIndex = 0;
            //
            // flFilesTabPage
            //
            this.flFilesTabPage.Controls.Add(this.flFiles);
            this.flFilesTabPage.Controls.Add(this.flData);
            this.flFilesTabPage.Name = "flFilesTabPage";
            this.flFilesTabPage.Text = "Files";
            this.flFilesTabPage.UseVisualStyleBackColor = true;
            //
            // flData
            //
            this.flData.AutoScroll = true;
            this.flData.Dock = System.Windows.Forms.DockStyle.Left;
            this.flData.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flData.Name = "flData";
            this.flData.Size = new System.Drawing.Size(220, 300);
            this.flData.WrapContents = false;
            this.flData.Paint += new System.Windows.Forms.PaintEventHandler(this.flData_Paint);
            //
            // flFiles
            //
            this.flFiles.AllowDrop = true;
            this.flFiles.AutoScroll = true;
            this.flFiles.ContextMenuStrip = this.contextMenuStrip1;
            this.flFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flFiles.Name = "flFiles";
            this.flFiles.DragDrop += new System.Windows.Forms.DragEventHandler(this.flFiles_DragDrop);
            this.flFiles.DragEnter += new System.Windows.Forms.DragEventHandler(this.flFiles_DragEnter);
            this.flFiles.GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler(this.flFiles_GiveFeedback);
            this.flFiles.MouseDown += new System.Windows.Forms.MouseEventHandler(this.flFiles_MouseDown);
            this.flFiles.Paint += new System.Windows.Forms.PaintEventHandler(this.flFiles_Paint);
            //
            // flLibraryTabPage
            //
            this.flLibraryTabPage.Controls.Add(this.flpLibrary);
            this.flLibraryTabPage.Name = "flLibraryTabPage";
            this.flLibraryTabPage.Text = "Library";
            this.flLibraryTabPage.UseVisualStyleBackColor = true;
            //
            // flpLibrary
            //
            this.flpLibrary.AllowDrop = true;
            this.flpLibrary.AutoScroll = true;
            this.flpLibrary.ContextMenuStrip = this.cmsLibrary;
            this.flpLibrary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpLibrary.Name = "flpLibrary";
            this.flpLibrary.DragDrop += new System.Windows.Forms.DragEventHandler(this.flpLibrary_DragDrop);
            this.flpLibrary.DragEnter += new System.Windows.Forms.DragEventHandler(this.flpLibrary_DragEnter);
            this.flpLibrary.MouseDown += new System.Windows.Forms.MouseEventHandler(this.flpLibrary_MouseDown);
            //
            // flComponentsTabPage
            //
            this.flComponentsTabPage.Controls.Add(this.lblDynamicPanel);
            this.flComponentsTabPage.Controls.Add(this.lblIndex);
            this.flComponentsTabPage.Controls.Add(this.numPanel);
            this.flComponentsTabPage.Controls.Add(this.btnAdd1);
            this.flComponentsTabPage.Controls.Add(this.lblStaticText);
            this.flComponentsTabPage.Controls.Add(this.btnAdd2);
            this.flComponentsTabPage.Controls.Add(this.lblEmbeddedWipe);
            this.flComponentsTabPage.Controls.Add(this.btnWipe1);
            this.flComponentsTabPage.Controls.Add(this.btnWipe2);
            this.flComponentsTabPage.Controls.Add(this.btnWipe3);
            this.flComponentsTabPage.Controls.Add(this.btnWipe4);
            this.flComponentsTabPage.Controls.Add(this.lblMemory);
            this.flComponentsTabPage.Controls.Add(this.lvMemory);
            this.flComponentsTabPage.Name = "flComponentsTabPage";
            this.flComponentsTabPage.Text = "Components";
            this.flComponentsTabPage.UseVisualStyleBackColor = true;
            this.lblDynamicPanel.Location = new System.Drawing.Point(8, 10);
            this.lblDynamicPanel.Name = "lblDynamicPanel";
            this.lblDynamicPanel.Size = new System.Drawing.Size(110, 20);
            this.lblDynamicPanel.Text = "Dynamic Panel";
            this.lblIndex.Location = new System.Drawing.Point(120, 10);
            this.lblIndex.Name = "lblIndex";
            this.lblIndex.Size = new System.Drawing.Size(50, 20);
            this.lblIndex.Text = "Index:";
            this.numPanel.Location = new System.Drawing.Point(170, 8);
            this.numPanel.Name = "numPanel";
            this.numPanel.Size = new System.Drawing.Size(70, 23);
            this.numPanel.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.btnAdd1.Location = new System.Drawing.Point(250, 6);
            this.btnAdd1.Name = "btnAdd1";
            this.btnAdd1.Size = new System.Drawing.Size(80, 23);
            this.btnAdd1.Text = "Add";
            this.btnAdd1.Click += new System.EventHandler(this.button2_Click);
            this.lblStaticText.Location = new System.Drawing.Point(8, 40);
            this.lblStaticText.Name = "lblStaticText";
            this.lblStaticText.Size = new System.Drawing.Size(110, 20);
            this.lblStaticText.Text = "Static Text";
            this.btnAdd2.Location = new System.Drawing.Point(250, 36);
            this.btnAdd2.Name = "btnAdd2";
            this.btnAdd2.Size = new System.Drawing.Size(80, 23);
            this.btnAdd2.Text = "Add";
            this.btnAdd2.Click += new System.EventHandler(this.button1_Click_2);
            this.lblEmbeddedWipe.Location = new System.Drawing.Point(8, 70);
            this.lblEmbeddedWipe.Name = "lblEmbeddedWipe";
            this.lblEmbeddedWipe.Size = new System.Drawing.Size(110, 20);
            this.lblEmbeddedWipe.Text = "Embedded Wipe";
            this.btnWipe1.Location = new System.Drawing.Point(120, 66);
            this.btnWipe1.Name = "btnWipe1";
            this.btnWipe1.Size = new System.Drawing.Size(60, 23);
            this.btnWipe1.Text = "1";
            this.btnWipe1.Click += new System.EventHandler(this.btnWipe1_Click);
            this.btnWipe2.Location = new System.Drawing.Point(185, 66);
            this.btnWipe2.Name = "btnWipe2";
            this.btnWipe2.Size = new System.Drawing.Size(60, 23);
            this.btnWipe2.Text = "2";
            this.btnWipe2.Click += new System.EventHandler(this.btnWipe2_Click);
            this.btnWipe3.Location = new System.Drawing.Point(250, 66);
            this.btnWipe3.Name = "btnWipe3";
            this.btnWipe3.Size = new System.Drawing.Size(60, 23);
            this.btnWipe3.Text = "3";
            this.btnWipe3.Click += new System.EventHandler(this.btnWipe3_Click);
            this.btnWipe4.Location = new System.Drawing.Point(315, 66);
            this.btnWipe4.Name = "btnWipe4";
            this.btnWipe4.Size = new System.Drawing.Size(60, 23);
            this.btnWipe4.Text = "4";
            this.btnWipe4.Click += new System.EventHandler(this.btnWipe4_Click);
            this.lblMemory.Location = new System.Drawing.Point(8, 100);
            this.lblMemory.Name = "lblMemory";
            this.lblMemory.Size = new System.Drawing.Size(110, 20);
            this.lblMemory.Text = "Memory";
            //
            // lvMemory
            //
            this.lvMemory.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.memoryName,
            this.memoryUsed,
            this.memoryMax});
            this.lvMemory.FullRowSelect = true;
            this.lvMemory.Location = new System.Drawing.Point(8, 122);
            this.lvMemory.Name = "lvMemory";
            this.lvMemory.Size = new System.Drawing.Size(370, 130);
            this.lvMemory.View = System.Windows.Forms.View.Details;
            this.memoryName.Text = "Memory";
            this.memoryName.Width = 150;
            this.memoryUsed.Text = "Used";
            this.memoryUsed.Width = 100;
            this.memoryMax.Text = "Max";
            this.memoryMax.Width = 100;
            //
            // flPanelEditorTabPage
            //
            this.flPanelEditorTabPage.Controls.Add(this.panel10);
            this.flPanelEditorTabPage.Controls.Add(this.panel12);
            this.flPanelEditorTabPage.Controls.Add(this.btnNewPanel);
            this.flPanelEditorTabPage.Controls.Add(this.panelPreview);
            this.flPanelEditorTabPage.Controls.Add(this.btnAddTextPanel);
            this.flPanelEditorTabPage.Controls.Add(this.btnAddPanelToList);
            this.flPanelEditorTabPage.Controls.Add(this.lblAddFonts);
            this.flPanelEditorTabPage.Controls.Add(this.gbPanelProperties);
            this.flPanelEditorTabPage.Controls.Add(this.gbPanelObjectProperties);
            this.flPanelEditorTabPage.Controls.Add(this.panel17);
            this.flPanelEditorTabPage.Name = "flPanelEditorTabPage";
            this.flPanelEditorTabPage.Text = "Panel Editor";
            this.flPanelEditorTabPage.UseVisualStyleBackColor = true;
            //
            // panel10
            //
            this.panel10.Controls.Add(this.lblDynamicPanel1);
            this.panel10.Controls.Add(this.lblIndex1);
            this.panel10.Controls.Add(this.btnOpen);
            this.panel10.Location = new System.Drawing.Point(8, 8);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(300, 32);
            this.lblDynamicPanel1.Location = new System.Drawing.Point(0, 6);
            this.lblDynamicPanel1.Name = "lblDynamicPanel1";
            this.lblDynamicPanel1.Size = new System.Drawing.Size(110, 20);
            this.lblDynamicPanel1.Text = "Dynamic Panel";
            this.lblIndex1.Location = new System.Drawing.Point(112, 6);
            this.lblIndex1.Name = "lblIndex1";
            this.lblIndex1.Size = new System.Drawing.Size(60, 20);
            this.lblIndex1.Text = "Index:";
            this.btnOpen.Location = new System.Drawing.Point(200, 3);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(80, 23);
            this.btnOpen.Text = "Open";
            this.btnOpen.Click += new System.EventHandler(this.button7_Click);
            //
            // panel12
            //
            this.panel12.Controls.Add(this.lblStaticPanel);
            this.panel12.Controls.Add(this.btnOpen1);
            this.panel12.Location = new System.Drawing.Point(8, 44);
            this.panel12.Name = "panel12";
            this.panel12.Size = new System.Drawing.Size(300, 32);
            this.lblStaticPanel.Location = new System.Drawing.Point(0, 6);
            this.lblStaticPanel.Name = "lblStaticPanel";
            this.lblStaticPanel.Size = new System.Drawing.Size(110, 20);
            this.lblStaticPanel.Text = "Static Panel";
            this.btnOpen1.Location = new System.Drawing.Point(200, 3);
            this.btnOpen1.Name = "btnOpen1";
            this.btnOpen1.Size = new System.Drawing.Size(80, 23);
            this.btnOpen1.Text = "Open";
            this.btnOpen1.Click += new System.EventHandler(this.button8_Click);
            this.btnNewPanel.Location = new System.Drawing.Point(320, 8);
            this.btnNewPanel.Name = "btnNewPanel";
            this.btnNewPanel.Size = new System.Drawing.Size(100, 23);
            this.btnNewPanel.Text = "New Panel";
            this.btnNewPanel.Click += new System.EventHandler(this.btnPanEdNew_Click);
            //
            // panelPreview
            //
            this.panelPreview.BackColor = System.Drawing.Color.Black;
            this.panelPreview.Location = new System.Drawing.Point(8, 84);
            this.panelPreview.Name = "panelPreview";
            this.panelPreview.Size = new System.Drawing.Size(300, 100);
            this.panelPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.panelPreview.Visible = false;
            this.btnAddTextPanel.Location = new System.Drawing.Point(320, 40);
            this.btnAddTextPanel.Name = "btnAddTextPanel";
            this.btnAddTextPanel.Size = new System.Drawing.Size(100, 23);
            this.btnAddTextPanel.Text = "Add Text";
            this.btnAddTextPanel.Click += new System.EventHandler(this.btnAddTextPanel_Click);
            this.btnAddTextPanel.Visible = false;
            this.btnAddPanelToList.Location = new System.Drawing.Point(320, 72);
            this.btnAddPanelToList.Name = "btnAddPanelToList";
            this.btnAddPanelToList.Size = new System.Drawing.Size(100, 23);
            this.btnAddPanelToList.Text = "Add to List";
            this.btnAddPanelToList.Click += new System.EventHandler(this.btnAddPanelToList_Click);
            this.btnAddPanelToList.Visible = false;
            this.lblAddFonts.Location = new System.Drawing.Point(320, 104);
            this.lblAddFonts.Name = "lblAddFonts";
            this.lblAddFonts.Size = new System.Drawing.Size(200, 20);
            this.lblAddFonts.Text = "First add fonts";
            this.lblAddFonts.Visible = false;
            //
            // gbPanelProperties
            //
            this.gbPanelProperties.Controls.Add(this.lblElementName);
            this.gbPanelProperties.Controls.Add(this.tbName);
            this.gbPanelProperties.Controls.Add(this.lblDuration);
            this.gbPanelProperties.Controls.Add(this.numFreeze);
            this.gbPanelProperties.Controls.Add(this.lblLoop);
            this.gbPanelProperties.Controls.Add(this.numLoop);
            this.gbPanelProperties.Controls.Add(this.lblLoopAfterWipe);
            this.gbPanelProperties.Controls.Add(this.cbLoopAfterWipe);
            this.gbPanelProperties.Location = new System.Drawing.Point(540, 8);
            this.gbPanelProperties.Name = "gbPanelProperties";
            this.gbPanelProperties.Size = new System.Drawing.Size(240, 140);
            this.gbPanelProperties.Text = "Panel Properties";
            this.gbPanelProperties.Visible = false;
            this.lblElementName.Location = new System.Drawing.Point(8, 22);
            this.lblElementName.Name = "lblElementName";
            this.lblElementName.Size = new System.Drawing.Size(80, 20);
            this.lblElementName.Text = "Name";
            this.tbName.Location = new System.Drawing.Point(100, 20);
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(130, 23);
            this.lblDuration.Location = new System.Drawing.Point(8, 52);
            this.lblDuration.Name = "lblDuration";
            this.lblDuration.Size = new System.Drawing.Size(80, 20);
            this.lblDuration.Text = "Duration";
            this.numFreeze.Location = new System.Drawing.Point(100, 50);
            this.numFreeze.Name = "numFreeze";
            this.numFreeze.Size = new System.Drawing.Size(70, 23);
            this.numFreeze.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.lblLoop.Location = new System.Drawing.Point(8, 82);
            this.lblLoop.Name = "lblLoop";
            this.lblLoop.Size = new System.Drawing.Size(80, 20);
            this.lblLoop.Text = "Loop";
            this.numLoop.Location = new System.Drawing.Point(100, 80);
            this.numLoop.Name = "numLoop";
            this.numLoop.Size = new System.Drawing.Size(70, 23);
            this.numLoop.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.lblLoopAfterWipe.Location = new System.Drawing.Point(8, 112);
            this.lblLoopAfterWipe.Name = "lblLoopAfterWipe";
            this.lblLoopAfterWipe.Size = new System.Drawing.Size(90, 20);
            this.lblLoopAfterWipe.Text = "Loop after wipe";
            this.cbLoopAfterWipe.Location = new System.Drawing.Point(100, 110);
            this.cbLoopAfterWipe.Name = "cbLoopAfterWipe";
            this.cbLoopAfterWipe.Size = new System.Drawing.Size(20, 20);
            //
            // gbPanelObjectProperties
            //
            this.gbPanelObjectProperties.Controls.Add(this.lblTxt);
            this.gbPanelObjectProperties.Controls.Add(this.tbObjTxt);
            this.gbPanelObjectProperties.Controls.Add(this.lblFont);
            this.gbPanelObjectProperties.Controls.Add(this.cmbFont);
            this.gbPanelObjectProperties.Controls.Add(this.lblZoom);
            this.gbPanelObjectProperties.Controls.Add(this.numZoom);
            this.gbPanelObjectProperties.Controls.Add(this.lblLeft);
            this.gbPanelObjectProperties.Controls.Add(this.numLeft);
            this.gbPanelObjectProperties.Controls.Add(this.lblTop);
            this.gbPanelObjectProperties.Controls.Add(this.numTop);
            this.gbPanelObjectProperties.Controls.Add(this.lblBlinking);
            this.gbPanelObjectProperties.Controls.Add(this.cbBlinking);
            this.gbPanelObjectProperties.Controls.Add(this.cbRolling);
            this.gbPanelObjectProperties.Controls.Add(this.cmbRollingSpeed);
            this.gbPanelObjectProperties.Controls.Add(this.cmbRollingType);
            this.gbPanelObjectProperties.Controls.Add(this.numTextColor);
            this.gbPanelObjectProperties.Location = new System.Drawing.Point(790, 8);
            this.gbPanelObjectProperties.Name = "gbPanelObjectProperties";
            this.gbPanelObjectProperties.Size = new System.Drawing.Size(370, 250);
            this.gbPanelObjectProperties.Text = "Object Properties";
            this.gbPanelObjectProperties.Visible = false;
            this.lblTxt.Location = new System.Drawing.Point(8, 22);
            this.lblTxt.Name = "lblTxt";
            this.lblTxt.Size = new System.Drawing.Size(80, 20);
            this.lblTxt.Text = "Text";
            this.tbObjTxt.Location = new System.Drawing.Point(100, 20);
            this.tbObjTxt.Name = "tbObjTxt";
            this.tbObjTxt.Size = new System.Drawing.Size(250, 23);
            this.lblFont.Location = new System.Drawing.Point(8, 52);
            this.lblFont.Name = "lblFont";
            this.lblFont.Size = new System.Drawing.Size(80, 20);
            this.lblFont.Text = "Font";
            this.cmbFont.Location = new System.Drawing.Point(100, 50);
            this.cmbFont.Name = "cmbFont";
            this.cmbFont.Size = new System.Drawing.Size(250, 23);
            this.cmbFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.lblZoom.Location = new System.Drawing.Point(8, 82);
            this.lblZoom.Name = "lblZoom";
            this.lblZoom.Size = new System.Drawing.Size(80, 20);
            this.lblZoom.Text = "Zoom";
            this.numZoom.Location = new System.Drawing.Point(100, 80);
            this.numZoom.Name = "numZoom";
            this.numZoom.Size = new System.Drawing.Size(70, 23);
            this.numZoom.Maximum = new decimal(new int[] { 16, 0, 0, 0 });
            this.numZoom.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numZoom.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.lblLeft.Location = new System.Drawing.Point(8, 112);
            this.lblLeft.Name = "lblLeft";
            this.lblLeft.Size = new System.Drawing.Size(80, 20);
            this.lblLeft.Text = "Left";
            this.numLeft.Location = new System.Drawing.Point(100, 110);
            this.numLeft.Name = "numLeft";
            this.numLeft.Size = new System.Drawing.Size(70, 23);
            this.numLeft.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.lblTop.Location = new System.Drawing.Point(8, 142);
            this.lblTop.Name = "lblTop";
            this.lblTop.Size = new System.Drawing.Size(80, 20);
            this.lblTop.Text = "Top";
            this.numTop.Location = new System.Drawing.Point(100, 140);
            this.numTop.Name = "numTop";
            this.numTop.Size = new System.Drawing.Size(70, 23);
            this.numTop.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numTop.ValueChanged += new System.EventHandler(this.numTop_ValueChanged);
            this.lblBlinking.Location = new System.Drawing.Point(8, 172);
            this.lblBlinking.Name = "lblBlinking";
            this.lblBlinking.Size = new System.Drawing.Size(80, 20);
            this.lblBlinking.Text = "Blinking";
            this.cbBlinking.Location = new System.Drawing.Point(100, 170);
            this.cbBlinking.Name = "cbBlinking";
            this.cbBlinking.Size = new System.Drawing.Size(20, 20);
            this.cbRolling.Location = new System.Drawing.Point(8, 200);
            this.cbRolling.Name = "cbRolling";
            this.cbRolling.Size = new System.Drawing.Size(90, 20);
            this.cbRolling.Text = "Rolling";
            this.cbRolling.CheckedChanged += new System.EventHandler(this.cbRolling_CheckedChanged);
            this.cmbRollingSpeed.Location = new System.Drawing.Point(100, 198);
            this.cmbRollingSpeed.Name = "cmbRollingSpeed";
            this.cmbRollingSpeed.Size = new System.Drawing.Size(80, 23);
            this.cmbRollingSpeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRollingSpeed.Enabled = false;
            this.cmbRollingSpeed.Items.AddRange(new object[] {
            "60",
            "30",
            "20",
            "15",
            "12",
            "10",
            "8",
            "7",
            "6"});
            this.cmbRollingType.Location = new System.Drawing.Point(190, 198);
            this.cmbRollingType.Name = "cmbRollingType";
            this.cmbRollingType.Size = new System.Drawing.Size(160, 23);
            this.cmbRollingType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRollingType.Enabled = false;
            this.cmbRollingType.Items.AddRange(new object[] {
            "Right to left",
            "Left to right",
            "Up to down",
            "Down to up",
            "UpRight Diagonal",
            "UpLeft Diagonal",
            "DownRight Diagonal",
            "DownLeft Diagonal"});
            this.numTextColor.Location = new System.Drawing.Point(280, 140);
            this.numTextColor.Name = "numTextColor";
            this.numTextColor.Size = new System.Drawing.Size(70, 23);
            this.numTextColor.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numTextColor.Value = new decimal(new int[] { 255, 0, 0, 0 });
            //
            // panel17
            //
            this.panel17.Controls.Add(this.flMediaButtons);
            this.panel17.Controls.Add(this.lblMedia);
            this.panel17.Location = new System.Drawing.Point(8, 190);
            this.panel17.Name = "panel17";
            this.panel17.Size = new System.Drawing.Size(520, 70);
            this.panel17.Visible = false;
            this.lblMedia.Location = new System.Drawing.Point(0, 0);
            this.lblMedia.Name = "lblMedia";
            this.lblMedia.Size = new System.Drawing.Size(100, 20);
            this.lblMedia.Text = "Media";
            //
            // flMediaButtons
            //
            this.flMediaButtons.AutoScroll = true;
            this.flMediaButtons.Location = new System.Drawing.Point(0, 22);
            this.flMediaButtons.Name = "flMediaButtons";
            this.flMediaButtons.Size = new System.Drawing.Size(520, 48);
            //
            // tabProject
            //
            this.tabProject.Controls.Add(this.tabTimeLine);
            this.tabProject.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tabProject.Name = "tabProject";
            this.tabProject.SelectedIndex = 0;
            this.tabProject.Size = new System.Drawing.Size(1184, 280);
            this.tabProject.SelectedIndexChanged += new System.EventHandler(this.tabProject_SelectedIndexChanged);
            //
            // tabTimeLine
            //
            this.tabTimeLine.Controls.Add(this.tbxTabCaptionPlaceHolder);
            this.tabTimeLine.Controls.Add(this.tabControlTimeline);
            this.tabTimeLine.Controls.Add(this.flpSekvencerVremenskaLinija);
            this.tabTimeLine.Controls.Add(this.flpDisplejVremenskaLinija);
            this.tabTimeLine.Controls.Add(this.flpFonts);
            this.tabTimeLine.Controls.Add(this.tvElements);
            this.tabTimeLine.Name = "tabTimeLine";
            this.tabTimeLine.Text = "Lists";
            this.tabTimeLine.UseVisualStyleBackColor = true;
            //
            // tbxTabCaptionPlaceHolder
            //
            this.tbxTabCaptionPlaceHolder.Location = new System.Drawing.Point(0, 0);
            this.tbxTabCaptionPlaceHolder.Name = "tbxTabCaptionPlaceHolder";
            this.tbxTabCaptionPlaceHolder.Size = new System.Drawing.Size(100, 20);
            this.tbxTabCaptionPlaceHolder.Visible = false;
            //
            // tabControlTimeline
            //
            this.tabControlTimeline.AllowDrop = true;
            this.tabControlTimeline.Controls.Add(this.tabPageMainList);
            this.tabControlTimeline.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlTimeline.Name = "tabControlTimeline";
            this.tabControlTimeline.SelectedIndex = 0;
            this.tabControlTimeline.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tabControlTimeline_MouseClick);
            this.tabControlTimeline.SelectedIndexChanged += new System.EventHandler(this.tabControlTimeline_SelectedIndexChanged);
            //
            // tabPageMainList
            //
            this.tabPageMainList.AllowDrop = true;
            this.tabPageMainList.Controls.Add(this.flpMainList);
            this.tabPageMainList.Name = "tabPageMainList";
            this.tabPageMainList.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageMainList.Text = "Main List";
            this.tabPageMainList.UseVisualStyleBackColor = true;
            //
            // flpMainList
            //
            this.flpMainList.AllowDrop = true;
            this.flpMainList.AutoScroll = true;
            this.flpMainList.ContextMenuStrip = this.cmsFLP;
            this.flpMainList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpMainList.Name = "flpMainList";
            this.flpMainList.WrapContents = false;
            this.flpMainList.DragDrop += new System.Windows.Forms.DragEventHandler(this.panelDestinationSignal_DragDrop);
            this.flpMainList.DragEnter += new System.Windows.Forms.DragEventHandler(this.panelDestinationSignal_DragEnter);
            this.flpMainList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelDestinationSignal_MouseDown);
            this.flpMainList.MouseEnter += new System.EventHandler(this.flpMainList_MouseEnter);
            this.flpMainList.MouseMove += new System.Windows.Forms.MouseEventHandler(this.flpMainList_MouseMove);
            this.flpMainList.MouseUp += new System.Windows.Forms.MouseEventHandler(this.flpMainList_MouseUp);
            this.flpMainList.Paint += new System.Windows.Forms.PaintEventHandler(this.flp_Paint);
            this.flpMainList.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.flpMainList_PreviewKeyDown);
            //
            // flpDisplejVremenskaLinija
            //
            this.flpDisplejVremenskaLinija.AutoScroll = true;
            this.flpDisplejVremenskaLinija.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.flpDisplejVremenskaLinija.Name = "flpDisplejVremenskaLinija";
            this.flpDisplejVremenskaLinija.Size = new System.Drawing.Size(1176, 30);
            this.flpDisplejVremenskaLinija.WrapContents = false;
            //
            // flpSekvencerVremenskaLinija
            //
            this.flpSekvencerVremenskaLinija.AutoScroll = true;
            this.flpSekvencerVremenskaLinija.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.flpSekvencerVremenskaLinija.Name = "flpSekvencerVremenskaLinija";
            this.flpSekvencerVremenskaLinija.Size = new System.Drawing.Size(1176, 30);
            this.flpSekvencerVremenskaLinija.WrapContents = false;
            //
            // flpFonts
            //
            this.flpFonts.AllowDrop = true;
            this.flpFonts.AutoScroll = true;
            this.flpFonts.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.flpFonts.Name = "flpFonts";
            this.flpFonts.Size = new System.Drawing.Size(1176, 60);
            this.flpFonts.WrapContents = false;
            this.flpFonts.DragDrop += new System.Windows.Forms.DragEventHandler(this.panelDestinationSignal_DragDrop);
            this.flpFonts.DragEnter += new System.Windows.Forms.DragEventHandler(this.panelDestinationSignal_DragEnter);
            //
            // tvElements
            //
            this.tvElements.Name = "tvElements";
            this.tvElements.Visible = false;
            //
            // MainForm
            //
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1184, 761);
            this.Controls.Add(this.mainTabControl);
            this.Controls.Add(this.tabProject);
            this.Controls.Add(this.panelStatus);
            this.Controls.Add(this.tsMenu);
            this.Controls.Add(this.msMenu);
            this.MainMenuStrip = this.msMenu;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Display Studio 2017";
            this.Activated += new System.EventHandler(this.MainForm_Activated);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MainForm_DragDrop);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.numPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFreeze)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLoop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numZoom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTextColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelPreview)).EndInit();
            this.tabPageMainList.ResumeLayout(false);
            this.tabControlTimeline.ResumeLayout(false);
            this.tabTimeLine.ResumeLayout(false);
            this.tabProject.ResumeLayout(false);
            this.panel17.ResumeLayout(false);
            this.gbPanelObjectProperties.ResumeLayout(false);
            this.gbPanelProperties.ResumeLayout(false);
            this.panel12.ResumeLayout(false);
            this.panel10.ResumeLayout(false);
            this.flPanelEditorTabPage.ResumeLayout(false);
            this.flComponentsTabPage.ResumeLayout(false);
            this.flLibraryTabPage.ResumeLayout(false);
            this.flFilesTabPage.ResumeLayout(false);
            this.mainTabControl.ResumeLayout(false);
            this.panelStatus.ResumeLayout(false);
            this.tsMenu.ResumeLayout(false);
            this.msMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Opens the brightness window; it sends the value over the link the settings select.
        /// </summary>
        private void brightnessToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Each click builds a new window; Show is modeless, so several can be open at once.
            BrightnessForm brightnessForm = new BrightnessForm();
            // Set before Show, so the window can reach back to this form as soon as it loads.
            brightnessForm.mainform = this;
            brightnessForm.Show();
        }
    }
}
