/*
 * Builds the main window's menus, toolbar, element tree, library and timeline tabs, and hooks
 * their events to the form's handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Xml.Serialization;

using Microsoft.Win32;
using FullscreenForm;
using ApplicationInformation;
using ReadWriteSettings;
using PreciseForm;
using SettingsForm;
using MessageBoxForm;

namespace DisplayStudio2011
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Layout stays suspended while properties are set, then resumes once at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Animations", 0, 0);
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("Images", 1, 1);
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("Texts", 2, 2);
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("Wipes", 3, 3);
            System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode("Media", 5, 5, new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2,
            treeNode3,
            treeNode4});
            System.Windows.Forms.TreeNode treeNode6 = new System.Windows.Forms.TreeNode("Fonts", 4, 4);
            this.msMenu = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveProjectAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuClearRegistryOnExit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRecentFile = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.projectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addNewListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.previewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.schedulerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.memoryMapToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fontEditorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mediaEditorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addTestListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addElementToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportElementToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeElementToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renameElementToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sequencerChannelsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sortToolStripMenuItem = new MruStripMenu.MruMenuItem();
            this.ascendingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.descendingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.displayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.connectToDisplayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.displayParametersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadDisplayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadFromDisplaysToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.remoteControlToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.writeExcelTableToDisplayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.languageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.seriToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMenu = new System.Windows.Forms.ToolStrip();
            this.tsDisplayMode = new System.Windows.Forms.ToolStripDropDownButton();
            this.tlmiSingleDisplay = new System.Windows.Forms.ToolStripMenuItem();
            this.tlmiSplitDisplay = new System.Windows.Forms.ToolStripMenuItem();
            this.tlmiMultiDisplay = new System.Windows.Forms.ToolStripMenuItem();
            this.tsConnectToDisplay = new System.Windows.Forms.ToolStripButton();
            this.tsDeviceParameters = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.tsNew = new System.Windows.Forms.ToolStripButton();
            this.tsOpen = new System.Windows.Forms.ToolStripButton();
            this.tsSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tsAddNewList = new System.Windows.Forms.ToolStripButton();
            this.tsRemoveList = new System.Windows.Forms.ToolStripButton();
            this.tsPreview = new System.Windows.Forms.ToolStripButton();
            this.tsScheduler = new System.Windows.Forms.ToolStripButton();
            this.tsMemoryMap = new System.Windows.Forms.ToolStripButton();
            this.tsDollarCommands = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.tsLoadDisplay = new System.Windows.Forms.ToolStripButton();
            this.tsLoadFromDisplay = new System.Windows.Forms.ToolStripButton();
            this.tsRemoteControl = new System.Windows.Forms.ToolStripButton();
            this.tsDisplayStudioAktivniPaneliModRada = new System.Windows.Forms.ToolStripButton();
            this.tsTextRowsLabel = new System.Windows.Forms.ToolStripLabel();
            this.tsTextRows = new System.Windows.Forms.ToolStripComboBox();
            this.tsAktivniPaneliTime = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsmiHHmmss = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiHHmm = new System.Windows.Forms.ToolStripMenuItem();
            this.hHMmToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmihhmmAM = new System.Windows.Forms.ToolStripMenuItem();
            this.hhMmAMToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsAktivniPaneliDate = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsmiddmon = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiddMMyy = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiddMMyyyy = new System.Windows.Forms.ToolStripMenuItem();
            this.tsAktivniPaneliTemperature = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsminnC = new System.Windows.Forms.ToolStripMenuItem();
            this.tsminnF = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.panelElementiPodloga = new System.Windows.Forms.Panel();
            this.panelElementi = new System.Windows.Forms.Panel();
            this.tvElements = new System.Windows.Forms.TreeView();
            this.ilIkone = new System.Windows.Forms.ImageList(this.components);
            this.labelElementi = new System.Windows.Forms.Label();
            this.panelLibraryPodloga = new System.Windows.Forms.Panel();
            this.panelLibrary = new System.Windows.Forms.Panel();
            this.flpLibrary = new System.Windows.Forms.FlowLayoutPanel();
            this.cmsLibrary = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmAddElement = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmExportElement = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmRemoveElement = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmRenameElement = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmEditFont = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmEditMedia = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmSort = new MruStripMenu.MruMenuItem();
            this.tsmAscending = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmDescending = new System.Windows.Forms.ToolStripMenuItem();
            this.labelLibrary = new System.Windows.Forms.Label();
            this.panelTimelinePodloga = new System.Windows.Forms.Panel();
            this.tabProject = new System.Windows.Forms.TabControl();
            this.tabTimeLine = new System.Windows.Forms.TabPage();
            this.tbxTabCaptionPlaceHolder = new System.Windows.Forms.TextBox();
            this.tabControlTimeline = new DisplayStudio2011.TabControlReorder();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.flpMainList = new System.Windows.Forms.FlowLayoutPanel();
            this.cmsFLP = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmPasteFLP = new System.Windows.Forms.ToolStripMenuItem();
            this.tabFontsLine = new System.Windows.Forms.TabPage();
            this.flpFonts = new System.Windows.Forms.FlowLayoutPanel();
            this.cmsTabovi = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmAddList = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmRemoveList = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmRenameList = new System.Windows.Forms.ToolStripMenuItem();
            this.ilSlike = new System.Windows.Forms.ImageList(this.components);
            this.cmsDO = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmCut = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmProperties = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsFont = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmDeleteFont = new System.Windows.Forms.ToolStripMenuItem();
            this.ilDisplayModes = new System.Windows.Forms.ImageList(this.components);
            this.panelPodlogaDisplayStudio = new System.Windows.Forms.Panel();
            this.flpElement_i_Library = new System.Windows.Forms.FlowLayoutPanel();
            this.flpTimelineSekvencerPodloga = new System.Windows.Forms.FlowLayoutPanel();
            this.flpDisplejVremenskaLinija = new System.Windows.Forms.FlowLayoutPanel();
            this.flpSekvencerVremenskaLinija = new System.Windows.Forms.FlowLayoutPanel();
            this.panelGlavnaPodloga = new System.Windows.Forms.Panel();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.textBox3 = new System.Windows.Forms.TextBox();
            this.tabControlReorder1 = new DisplayStudio2011.TabControlReorder();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.tabControlReorder2 = new DisplayStudio2011.TabControlReorder();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.tabControlReorder3 = new DisplayStudio2011.TabControlReorder();
            this.tabPage6 = new System.Windows.Forms.TabPage();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.msMenu.SuspendLayout();
            this.tsMenu.SuspendLayout();
            this.panelElementiPodloga.SuspendLayout();
            this.panelElementi.SuspendLayout();
            this.panelLibraryPodloga.SuspendLayout();
            this.panelLibrary.SuspendLayout();
            this.cmsLibrary.SuspendLayout();
            this.panelTimelinePodloga.SuspendLayout();
            this.tabProject.SuspendLayout();
            this.tabTimeLine.SuspendLayout();
            this.tabControlTimeline.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.cmsFLP.SuspendLayout();
            this.tabFontsLine.SuspendLayout();
            this.cmsTabovi.SuspendLayout();
            this.cmsDO.SuspendLayout();
            this.cmsFont.SuspendLayout();
            this.panelPodlogaDisplayStudio.SuspendLayout();
            this.flpElement_i_Library.SuspendLayout();
            this.flpTimelineSekvencerPodloga.SuspendLayout();
            this.panelGlavnaPodloga.SuspendLayout();
            this.tabControlReorder1.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.tabControlReorder2.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.tabControlReorder3.SuspendLayout();
            this.tabPage6.SuspendLayout();
            this.SuspendLayout();
            // 
            // msMenu
            // 
            this.msMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.projectToolStripMenuItem,
            this.displayToolStripMenuItem,
            this.aboutToolStripMenuItem,
            this.languageToolStripMenuItem,
            this.seriToolStripMenuItem});
            this.msMenu.Location = new System.Drawing.Point(0, 0);
            this.msMenu.Name = "msMenu";
            this.msMenu.Size = new System.Drawing.Size(992, 24);
            this.msMenu.TabIndex = 0;
            this.msMenu.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.openToolStripMenuItem,
            this.saveToolStripMenuItem,
            this.saveProjectAsToolStripMenuItem,
            this.toolStripSeparator2,
            this.menuClearRegistryOnExit,
            this.menuRecentFile,
            this.toolStripSeparator9,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("newToolStripMenuItem.Image")));
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
            this.newToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.newToolStripMenuItem.Text = "New Project";
            this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("openToolStripMenuItem.Image")));
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.openToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.openToolStripMenuItem.Text = "Open Project";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("saveToolStripMenuItem.Image")));
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.saveToolStripMenuItem.Text = "Save Project";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // saveProjectAsToolStripMenuItem
            // 
            this.saveProjectAsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("saveProjectAsToolStripMenuItem.Image")));
            this.saveProjectAsToolStripMenuItem.Name = "saveProjectAsToolStripMenuItem";
            this.saveProjectAsToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.saveProjectAsToolStripMenuItem.Text = "Save Project As...";
            this.saveProjectAsToolStripMenuItem.Click += new System.EventHandler(this.saveProjectAsToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(177, 6);
            // 
            // menuClearRegistryOnExit
            // 
            this.menuClearRegistryOnExit.Name = "menuClearRegistryOnExit";
            this.menuClearRegistryOnExit.Size = new System.Drawing.Size(180, 22);
            this.menuClearRegistryOnExit.Text = "Clear Registry On Exit";
            this.menuClearRegistryOnExit.Visible = false;
            this.menuClearRegistryOnExit.Click += new System.EventHandler(this.menuClearRegistryOnExit_Click);
            // 
            // menuRecentFile
            // 
            this.menuRecentFile.Name = "menuRecentFile";
            this.menuRecentFile.Size = new System.Drawing.Size(180, 22);
            this.menuRecentFile.Text = "Recent Projects";
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(177, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("exitToolStripMenuItem.Image")));
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.tsExit_Click);
            // 
            // projectToolStripMenuItem
            // 
            this.projectToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addNewListToolStripMenuItem,
            this.removeListToolStripMenuItem,
            this.previewToolStripMenuItem,
            this.schedulerToolStripMenuItem,
            this.memoryMapToolStripMenuItem,
            this.fontEditorToolStripMenuItem,
            this.mediaEditorToolStripMenuItem,
            this.addTestListToolStripMenuItem,
            this.addElementToolStripMenuItem,
            this.exportElementToolStripMenuItem,
            this.removeElementToolStripMenuItem,
            this.renameElementToolStripMenuItem,
            this.sequencerChannelsToolStripMenuItem,
            this.sortToolStripMenuItem});
            this.projectToolStripMenuItem.Name = "projectToolStripMenuItem";
            this.projectToolStripMenuItem.Size = new System.Drawing.Size(53, 20);
            this.projectToolStripMenuItem.Text = "Project";
            this.projectToolStripMenuItem.DropDownOpening += new System.EventHandler(this.projectToolStripMenuItem_DropDownOpening);
            // 
            // addNewListToolStripMenuItem
            // 
            this.addNewListToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("addNewListToolStripMenuItem.Image")));
            this.addNewListToolStripMenuItem.Name = "addNewListToolStripMenuItem";
            this.addNewListToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.addNewListToolStripMenuItem.Text = "Add New List";
            this.addNewListToolStripMenuItem.Click += new System.EventHandler(this.tsAddNewList_Click);
            // 
            // removeListToolStripMenuItem
            // 
            this.removeListToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("removeListToolStripMenuItem.Image")));
            this.removeListToolStripMenuItem.Name = "removeListToolStripMenuItem";
            this.removeListToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.removeListToolStripMenuItem.Text = "Remove List";
            this.removeListToolStripMenuItem.Click += new System.EventHandler(this.tsRemoveList_Click);
            // 
            // previewToolStripMenuItem
            // 
            this.previewToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("previewToolStripMenuItem.Image")));
            this.previewToolStripMenuItem.Name = "previewToolStripMenuItem";
            this.previewToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.previewToolStripMenuItem.Text = "Preview";
            this.previewToolStripMenuItem.Click += new System.EventHandler(this.previewToolStripMenuItem1_Click);
            // 
            // schedulerToolStripMenuItem
            // 
            this.schedulerToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("schedulerToolStripMenuItem.Image")));
            this.schedulerToolStripMenuItem.Name = "schedulerToolStripMenuItem";
            this.schedulerToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.schedulerToolStripMenuItem.Text = "Scheduler";
            this.schedulerToolStripMenuItem.Click += new System.EventHandler(this.tsScheduler_Click);
            // 
            // memoryMapToolStripMenuItem
            // 
            this.memoryMapToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("memoryMapToolStripMenuItem.Image")));
            this.memoryMapToolStripMenuItem.Name = "memoryMapToolStripMenuItem";
            this.memoryMapToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.memoryMapToolStripMenuItem.Text = "Memory Map";
            this.memoryMapToolStripMenuItem.Click += new System.EventHandler(this.tsMemoryMap_Click);
            // 
            // fontEditorToolStripMenuItem
            // 
            this.fontEditorToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("fontEditorToolStripMenuItem.Image")));
            this.fontEditorToolStripMenuItem.Name = "fontEditorToolStripMenuItem";
            this.fontEditorToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.fontEditorToolStripMenuItem.Text = "Font Editor";
            this.fontEditorToolStripMenuItem.Click += new System.EventHandler(this.fontEditorToolStripMenuItem_Click);
            // 
            // mediaEditorToolStripMenuItem
            // 
            this.mediaEditorToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("mediaEditorToolStripMenuItem.Image")));
            this.mediaEditorToolStripMenuItem.Name = "mediaEditorToolStripMenuItem";
            this.mediaEditorToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.mediaEditorToolStripMenuItem.Text = "Media Editor";
            this.mediaEditorToolStripMenuItem.Click += new System.EventHandler(this.mediaEditorToolStripMenuItem_Click);
            // 
            // addTestListToolStripMenuItem
            // 
            this.addTestListToolStripMenuItem.Name = "addTestListToolStripMenuItem";
            this.addTestListToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.addTestListToolStripMenuItem.Text = "Add Test List";
            this.addTestListToolStripMenuItem.Click += new System.EventHandler(this.addTestListToolStripMenuItem_Click);
            // 
            // addElementToolStripMenuItem
            // 
            this.addElementToolStripMenuItem.Name = "addElementToolStripMenuItem";
            this.addElementToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.addElementToolStripMenuItem.Text = "Add Element";
            this.addElementToolStripMenuItem.Click += new System.EventHandler(this.tsmAddElement_Click);
            // 
            // exportElementToolStripMenuItem
            // 
            this.exportElementToolStripMenuItem.Name = "exportElementToolStripMenuItem";
            this.exportElementToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.exportElementToolStripMenuItem.Text = "Export Element";
            this.exportElementToolStripMenuItem.Click += new System.EventHandler(this.tsmExportElement_Click);
            // 
            // removeElementToolStripMenuItem
            // 
            this.removeElementToolStripMenuItem.Name = "removeElementToolStripMenuItem";
            this.removeElementToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.removeElementToolStripMenuItem.Text = "Remove Element";
            this.removeElementToolStripMenuItem.Click += new System.EventHandler(this.tsmRemoveElement_Click);
            // 
            // renameElementToolStripMenuItem
            // 
            this.renameElementToolStripMenuItem.Name = "renameElementToolStripMenuItem";
            this.renameElementToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.renameElementToolStripMenuItem.Text = "Rename Element";
            this.renameElementToolStripMenuItem.Click += new System.EventHandler(this.tsmRenameElement_Click);
            // 
            // sequencerChannelsToolStripMenuItem
            // 
            this.sequencerChannelsToolStripMenuItem.Name = "sequencerChannelsToolStripMenuItem";
            this.sequencerChannelsToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.sequencerChannelsToolStripMenuItem.Text = "Sequencer Channels";
            this.sequencerChannelsToolStripMenuItem.Visible = false;
            this.sequencerChannelsToolStripMenuItem.Click += new System.EventHandler(this.sequencerChannelsToolStripMenuItem_Click);
            // 
            // sortToolStripMenuItem
            // 
            this.sortToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ascendingToolStripMenuItem,
            this.descendingToolStripMenuItem});
            this.sortToolStripMenuItem.Filename = "";
            this.sortToolStripMenuItem.Name = "sortToolStripMenuItem";
            this.sortToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.sortToolStripMenuItem.Tag = "";
            this.sortToolStripMenuItem.Text = "Sort";
            // 
            // ascendingToolStripMenuItem
            // 
            this.ascendingToolStripMenuItem.Name = "ascendingToolStripMenuItem";
            this.ascendingToolStripMenuItem.Size = new System.Drawing.Size(129, 22);
            this.ascendingToolStripMenuItem.Text = "Ascending";
            this.ascendingToolStripMenuItem.Click += new System.EventHandler(this.ascendingToolStripMenuItem_Click);
            // 
            // descendingToolStripMenuItem
            // 
            this.descendingToolStripMenuItem.Name = "descendingToolStripMenuItem";
            this.descendingToolStripMenuItem.Size = new System.Drawing.Size(129, 22);
            this.descendingToolStripMenuItem.Text = "Descending";
            this.descendingToolStripMenuItem.Click += new System.EventHandler(this.descendingToolStripMenuItem_Click);
            // 
            // displayToolStripMenuItem
            // 
            this.displayToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.connectToDisplayToolStripMenuItem,
            this.displayParametersToolStripMenuItem,
            this.loadDisplayToolStripMenuItem,
            this.loadFromDisplaysToolStripMenuItem,
            this.remoteControlToolStripMenuItem,
            this.writeExcelTableToDisplayToolStripMenuItem});
            this.displayToolStripMenuItem.Name = "displayToolStripMenuItem";
            this.displayToolStripMenuItem.Size = new System.Drawing.Size(53, 20);
            this.displayToolStripMenuItem.Text = "Display";
            // 
            // connectToDisplayToolStripMenuItem
            // 
            this.connectToDisplayToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("connectToDisplayToolStripMenuItem.Image")));
            this.connectToDisplayToolStripMenuItem.Name = "connectToDisplayToolStripMenuItem";
            this.connectToDisplayToolStripMenuItem.Size = new System.Drawing.Size(207, 22);
            this.connectToDisplayToolStripMenuItem.Text = "Connect to Display";
            this.connectToDisplayToolStripMenuItem.Click += new System.EventHandler(this.optionsToolStripMenuItem_Click);
            // 
            // displayParametersToolStripMenuItem
            // 
            this.displayParametersToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("displayParametersToolStripMenuItem.Image")));
            this.displayParametersToolStripMenuItem.Name = "displayParametersToolStripMenuItem";
            this.displayParametersToolStripMenuItem.Size = new System.Drawing.Size(207, 22);
            this.displayParametersToolStripMenuItem.Text = "Display Parameters";
            this.displayParametersToolStripMenuItem.Click += new System.EventHandler(this.displayParametersToolStripMenuItem_Click);
            // 
            // loadDisplayToolStripMenuItem
            // 
            this.loadDisplayToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("loadDisplayToolStripMenuItem.Image")));
            this.loadDisplayToolStripMenuItem.Name = "loadDisplayToolStripMenuItem";
            this.loadDisplayToolStripMenuItem.Size = new System.Drawing.Size(207, 22);
            this.loadDisplayToolStripMenuItem.Text = "Write to Display(s)";
            this.loadDisplayToolStripMenuItem.Click += new System.EventHandler(this.loadDisplayToolStripMenuItem1_Click);
            // 
            // loadFromDisplaysToolStripMenuItem
            // 
            this.loadFromDisplaysToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("loadFromDisplaysToolStripMenuItem.Image")));
            this.loadFromDisplaysToolStripMenuItem.Name = "loadFromDisplaysToolStripMenuItem";
            this.loadFromDisplaysToolStripMenuItem.Size = new System.Drawing.Size(207, 22);
            this.loadFromDisplaysToolStripMenuItem.Text = "Read from Display(s)";
            this.loadFromDisplaysToolStripMenuItem.Click += new System.EventHandler(this.tsLoadFromDisplay_Click);
            // 
            // remoteControlToolStripMenuItem
            // 
            this.remoteControlToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("remoteControlToolStripMenuItem.Image")));
            this.remoteControlToolStripMenuItem.Name = "remoteControlToolStripMenuItem";
            this.remoteControlToolStripMenuItem.Size = new System.Drawing.Size(207, 22);
            this.remoteControlToolStripMenuItem.Text = "Remote Control";
            this.remoteControlToolStripMenuItem.Click += new System.EventHandler(this.tsRemoteControl_Click);
            // 
            // writeExcelTableToDisplayToolStripMenuItem
            // 
            this.writeExcelTableToDisplayToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("writeExcelTableToDisplayToolStripMenuItem.Image")));
            this.writeExcelTableToDisplayToolStripMenuItem.Name = "writeExcelTableToDisplayToolStripMenuItem";
            this.writeExcelTableToDisplayToolStripMenuItem.Size = new System.Drawing.Size(207, 22);
            this.writeExcelTableToDisplayToolStripMenuItem.Text = "Write Excel Table to Display";
            this.writeExcelTableToDisplayToolStripMenuItem.Click += new System.EventHandler(this.writeExcelTableToDisplayToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // languageToolStripMenuItem
            // 
            this.languageToolStripMenuItem.Name = "languageToolStripMenuItem";
            this.languageToolStripMenuItem.Size = new System.Drawing.Size(66, 20);
            this.languageToolStripMenuItem.Text = "Language";
            // 
            // seriToolStripMenuItem
            // 
            this.seriToolStripMenuItem.Name = "seriToolStripMenuItem";
            this.seriToolStripMenuItem.Size = new System.Drawing.Size(81, 20);
            this.seriToolStripMenuItem.Text = "IsSerializable";
            this.seriToolStripMenuItem.Visible = false;
            this.seriToolStripMenuItem.Click += new System.EventHandler(this.seriToolStripMenuItem_Click);
            // 
            // tsMenu
            // 
            this.tsMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsDisplayMode,
            this.tsConnectToDisplay,
            this.tsDeviceParameters,
            this.toolStripSeparator6,
            this.tsNew,
            this.tsOpen,
            this.tsSave,
            this.toolStripSeparator5,
            this.tsAddNewList,
            this.tsRemoveList,
            this.tsPreview,
            this.tsScheduler,
            this.tsMemoryMap,
            this.tsDollarCommands,
            this.toolStripSeparator8,
            this.tsLoadDisplay,
            this.tsLoadFromDisplay,
            this.tsRemoteControl,
            this.tsDisplayStudioAktivniPaneliModRada,
            this.tsTextRowsLabel,
            this.tsTextRows,
            this.tsAktivniPaneliTime,
            this.tsAktivniPaneliDate,
            this.tsAktivniPaneliTemperature,
            this.toolStripSeparator7});
            this.tsMenu.Location = new System.Drawing.Point(0, 24);
            this.tsMenu.Name = "tsMenu";
            this.tsMenu.Size = new System.Drawing.Size(992, 67);
            this.tsMenu.TabIndex = 1;
            this.tsMenu.Text = "toolStrip1";
            // 
            // tsDisplayMode
            // 
            this.tsDisplayMode.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsDisplayMode.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlmiSingleDisplay,
            this.tlmiSplitDisplay,
            this.tlmiMultiDisplay});
            this.tsDisplayMode.Image = ((System.Drawing.Image)(resources.GetObject("tsDisplayMode.Image")));
            this.tsDisplayMode.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsDisplayMode.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsDisplayMode.Name = "tsDisplayMode";
            this.tsDisplayMode.Size = new System.Drawing.Size(61, 64);
            this.tsDisplayMode.Text = "Display mode";
            this.tsDisplayMode.Click += new System.EventHandler(this.tsDisplayMode_Click);
            // 
            // tlmiSingleDisplay
            // 
            this.tlmiSingleDisplay.BackColor = System.Drawing.Color.Transparent;
            this.tlmiSingleDisplay.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.tlmiSingleDisplay.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tlmiSingleDisplay.Image = ((System.Drawing.Image)(resources.GetObject("tlmiSingleDisplay.Image")));
            this.tlmiSingleDisplay.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlmiSingleDisplay.Name = "tlmiSingleDisplay";
            this.tlmiSingleDisplay.Size = new System.Drawing.Size(171, 54);
            this.tlmiSingleDisplay.Text = "Single Display";
            this.tlmiSingleDisplay.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
            this.tlmiSingleDisplay.Click += new System.EventHandler(this.tlmiSingleDisplay_Click);
            // 
            // tlmiSplitDisplay
            // 
            this.tlmiSplitDisplay.BackColor = System.Drawing.Color.Transparent;
            this.tlmiSplitDisplay.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.tlmiSplitDisplay.Image = ((System.Drawing.Image)(resources.GetObject("tlmiSplitDisplay.Image")));
            this.tlmiSplitDisplay.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tlmiSplitDisplay.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlmiSplitDisplay.Name = "tlmiSplitDisplay";
            this.tlmiSplitDisplay.Size = new System.Drawing.Size(171, 54);
            this.tlmiSplitDisplay.Text = "Split Display";
            this.tlmiSplitDisplay.Click += new System.EventHandler(this.tlmiSplitDisplay_Click);
            // 
            // tlmiMultiDisplay
            // 
            this.tlmiMultiDisplay.BackColor = System.Drawing.Color.Transparent;
            this.tlmiMultiDisplay.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.tlmiMultiDisplay.Image = ((System.Drawing.Image)(resources.GetObject("tlmiMultiDisplay.Image")));
            this.tlmiMultiDisplay.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tlmiMultiDisplay.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlmiMultiDisplay.Name = "tlmiMultiDisplay";
            this.tlmiMultiDisplay.Size = new System.Drawing.Size(171, 54);
            this.tlmiMultiDisplay.Text = "Multi Display";
            this.tlmiMultiDisplay.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
            this.tlmiMultiDisplay.Click += new System.EventHandler(this.tlmiMultiDisplay_Click);
            // 
            // tsConnectToDisplay
            // 
            this.tsConnectToDisplay.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsConnectToDisplay.Image = ((System.Drawing.Image)(resources.GetObject("tsConnectToDisplay.Image")));
            this.tsConnectToDisplay.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsConnectToDisplay.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsConnectToDisplay.Name = "tsConnectToDisplay";
            this.tsConnectToDisplay.Size = new System.Drawing.Size(56, 64);
            this.tsConnectToDisplay.Text = "Connect to Display";
            this.tsConnectToDisplay.Click += new System.EventHandler(this.optionsToolStripMenuItem_Click);
            // 
            // tsDeviceParameters
            // 
            this.tsDeviceParameters.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsDeviceParameters.Image = ((System.Drawing.Image)(resources.GetObject("tsDeviceParameters.Image")));
            this.tsDeviceParameters.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsDeviceParameters.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsDeviceParameters.Name = "tsDeviceParameters";
            this.tsDeviceParameters.Size = new System.Drawing.Size(56, 64);
            this.tsDeviceParameters.Text = "Device Parameters";
            this.tsDeviceParameters.Click += new System.EventHandler(this.tsDeviceParameters_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 67);
            // 
            // tsNew
            // 
            this.tsNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsNew.Image = ((System.Drawing.Image)(resources.GetObject("tsNew.Image")));
            this.tsNew.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsNew.Name = "tsNew";
            this.tsNew.Size = new System.Drawing.Size(52, 64);
            this.tsNew.Text = "New Project";
            this.tsNew.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // 
            // tsOpen
            // 
            this.tsOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsOpen.Image = ((System.Drawing.Image)(resources.GetObject("tsOpen.Image")));
            this.tsOpen.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsOpen.Name = "tsOpen";
            this.tsOpen.Size = new System.Drawing.Size(52, 64);
            this.tsOpen.Text = "Open Project";
            this.tsOpen.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // tsSave
            // 
            this.tsSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsSave.Image = ((System.Drawing.Image)(resources.GetObject("tsSave.Image")));
            this.tsSave.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsSave.Name = "tsSave";
            this.tsSave.Size = new System.Drawing.Size(52, 64);
            this.tsSave.Text = "Save Project";
            this.tsSave.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 67);
            // 
            // tsAddNewList
            // 
            this.tsAddNewList.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsAddNewList.Image = ((System.Drawing.Image)(resources.GetObject("tsAddNewList.Image")));
            this.tsAddNewList.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsAddNewList.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsAddNewList.Name = "tsAddNewList";
            this.tsAddNewList.Size = new System.Drawing.Size(52, 64);
            this.tsAddNewList.Text = "Add New List";
            this.tsAddNewList.Click += new System.EventHandler(this.tsAddNewList_Click);
            // 
            // tsRemoveList
            // 
            this.tsRemoveList.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsRemoveList.Image = ((System.Drawing.Image)(resources.GetObject("tsRemoveList.Image")));
            this.tsRemoveList.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsRemoveList.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsRemoveList.Name = "tsRemoveList";
            this.tsRemoveList.Size = new System.Drawing.Size(52, 64);
            this.tsRemoveList.Text = "Remove List";
            this.tsRemoveList.Click += new System.EventHandler(this.tsRemoveList_Click);
            // 
            // tsPreview
            // 
            this.tsPreview.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsPreview.Image = ((System.Drawing.Image)(resources.GetObject("tsPreview.Image")));
            this.tsPreview.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsPreview.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsPreview.Name = "tsPreview";
            this.tsPreview.Size = new System.Drawing.Size(52, 64);
            this.tsPreview.Text = "Preview";
            this.tsPreview.Click += new System.EventHandler(this.previewToolStripMenuItem1_Click);
            // 
            // tsScheduler
            // 
            this.tsScheduler.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsScheduler.Image = ((System.Drawing.Image)(resources.GetObject("tsScheduler.Image")));
            this.tsScheduler.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsScheduler.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsScheduler.Name = "tsScheduler";
            this.tsScheduler.Size = new System.Drawing.Size(52, 64);
            this.tsScheduler.Text = "Scheduler";
            this.tsScheduler.Click += new System.EventHandler(this.tsScheduler_Click);
            // 
            // tsMemoryMap
            // 
            this.tsMemoryMap.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsMemoryMap.Image = ((System.Drawing.Image)(resources.GetObject("tsMemoryMap.Image")));
            this.tsMemoryMap.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsMemoryMap.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsMemoryMap.Name = "tsMemoryMap";
            this.tsMemoryMap.Size = new System.Drawing.Size(60, 64);
            this.tsMemoryMap.Text = "Memory Map";
            this.tsMemoryMap.Click += new System.EventHandler(this.tsMemoryMap_Click);
            // 
            // tsDollarCommands
            // 
            this.tsDollarCommands.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsDollarCommands.Image = ((System.Drawing.Image)(resources.GetObject("tsDollarCommands.Image")));
            this.tsDollarCommands.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsDollarCommands.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsDollarCommands.Name = "tsDollarCommands";
            this.tsDollarCommands.Size = new System.Drawing.Size(52, 64);
            this.tsDollarCommands.Text = "Dollar Commands";
            this.tsDollarCommands.Visible = false;
            this.tsDollarCommands.Click += new System.EventHandler(this.tsDollarCommands_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(6, 67);
            // 
            // tsLoadDisplay
            // 
            this.tsLoadDisplay.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsLoadDisplay.Image = ((System.Drawing.Image)(resources.GetObject("tsLoadDisplay.Image")));
            this.tsLoadDisplay.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsLoadDisplay.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsLoadDisplay.Name = "tsLoadDisplay";
            this.tsLoadDisplay.Size = new System.Drawing.Size(52, 64);
            this.tsLoadDisplay.Text = "Write to Display(s)";
            this.tsLoadDisplay.Click += new System.EventHandler(this.tsLoadDisplay_Click);
            // 
            // tsLoadFromDisplay
            // 
            this.tsLoadFromDisplay.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsLoadFromDisplay.Image = ((System.Drawing.Image)(resources.GetObject("tsLoadFromDisplay.Image")));
            this.tsLoadFromDisplay.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsLoadFromDisplay.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsLoadFromDisplay.Name = "tsLoadFromDisplay";
            this.tsLoadFromDisplay.Size = new System.Drawing.Size(52, 64);
            this.tsLoadFromDisplay.Text = "Read from Display(s)";
            this.tsLoadFromDisplay.Click += new System.EventHandler(this.tsLoadFromDisplay_Click);
            // 
            // tsRemoteControl
            // 
            this.tsRemoteControl.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsRemoteControl.Image = ((System.Drawing.Image)(resources.GetObject("tsRemoteControl.Image")));
            this.tsRemoteControl.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsRemoteControl.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsRemoteControl.Name = "tsRemoteControl";
            this.tsRemoteControl.Size = new System.Drawing.Size(52, 64);
            this.tsRemoteControl.Text = "Remote Control";
            this.tsRemoteControl.Click += new System.EventHandler(this.tsRemoteControl_Click);
            // 
            // tsDisplayStudioAktivniPaneliModRada
            // 
            this.tsDisplayStudioAktivniPaneliModRada.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsDisplayStudioAktivniPaneliModRada.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tsDisplayStudioAktivniPaneliModRada.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsDisplayStudioAktivniPaneliModRada.Image = ((System.Drawing.Image)(resources.GetObject("tsDisplayStudioAktivniPaneliModRada.Image")));
            this.tsDisplayStudioAktivniPaneliModRada.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsDisplayStudioAktivniPaneliModRada.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsDisplayStudioAktivniPaneliModRada.Name = "tsDisplayStudioAktivniPaneliModRada";
            this.tsDisplayStudioAktivniPaneliModRada.Size = new System.Drawing.Size(64, 64);
            this.tsDisplayStudioAktivniPaneliModRada.Text = "Switch to Active Panels mode";
            this.tsDisplayStudioAktivniPaneliModRada.Click += new System.EventHandler(this.DisplayStudioAktivniPaneliModRada_Click);
            // 
            // tsTextRowsLabel
            // 
            this.tsTextRowsLabel.Name = "tsTextRowsLabel";
            this.tsTextRowsLabel.Size = new System.Drawing.Size(62, 64);
            this.tsTextRowsLabel.Text = "Text Rows:";
            this.tsTextRowsLabel.Visible = false;
            this.tsTextRowsLabel.Click += new System.EventHandler(this.tsTextRowsLabel_Click);
            // 
            // tsTextRows
            // 
            this.tsTextRows.AutoSize = false;
            this.tsTextRows.Name = "tsTextRows";
            this.tsTextRows.Size = new System.Drawing.Size(40, 21);
            this.tsTextRows.Visible = false;
            this.tsTextRows.SelectedIndexChanged += new System.EventHandler(this.tsTextRows_SelectedIndexChanged);
            this.tsTextRows.Click += new System.EventHandler(this.tsTextRows_Click);
            // 
            // tsAktivniPaneliTime
            // 
            this.tsAktivniPaneliTime.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsAktivniPaneliTime.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiHHmmss,
            this.tsmiHHmm,
            this.hHMmToolStripMenuItem,
            this.tsmihhmmAM,
            this.hhMmAMToolStripMenuItem});
            this.tsAktivniPaneliTime.Image = ((System.Drawing.Image)(resources.GetObject("tsAktivniPaneliTime.Image")));
            this.tsAktivniPaneliTime.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsAktivniPaneliTime.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsAktivniPaneliTime.Name = "tsAktivniPaneliTime";
            this.tsAktivniPaneliTime.Size = new System.Drawing.Size(61, 64);
            this.tsAktivniPaneliTime.Text = "Add Time";
            this.tsAktivniPaneliTime.Visible = false;
            this.tsAktivniPaneliTime.Click += new System.EventHandler(this.tsAktivniPaneliTime_Click);
            // 
            // tsmiHHmmss
            // 
            this.tsmiHHmmss.Name = "tsmiHHmmss";
            this.tsmiHHmmss.Size = new System.Drawing.Size(124, 22);
            this.tsmiHHmmss.Text = "HH:mm:ss";
            this.tsmiHHmmss.Click += new System.EventHandler(this.TimeDateTemperatureToolStripMenuItem_Click);
            // 
            // tsmiHHmm
            // 
            this.tsmiHHmm.Name = "tsmiHHmm";
            this.tsmiHHmm.Size = new System.Drawing.Size(124, 22);
            this.tsmiHHmm.Text = "HH:mm";
            this.tsmiHHmm.Click += new System.EventHandler(this.TimeDateTemperatureToolStripMenuItem_Click);
            // 
            // hHMmToolStripMenuItem
            // 
            this.hHMmToolStripMenuItem.Name = "hHMmToolStripMenuItem";
            this.hHMmToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.hHMmToolStripMenuItem.Text = "HH mm";
            // 
            // tsmihhmmAM
            // 
            this.tsmihhmmAM.Name = "tsmihhmmAM";
            this.tsmihhmmAM.Size = new System.Drawing.Size(124, 22);
            this.tsmihhmmAM.Text = "hh:mm AM";
            this.tsmihhmmAM.Click += new System.EventHandler(this.TimeDateTemperatureToolStripMenuItem_Click);
            // 
            // hhMmAMToolStripMenuItem
            // 
            this.hhMmAMToolStripMenuItem.Name = "hhMmAMToolStripMenuItem";
            this.hhMmAMToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.hhMmAMToolStripMenuItem.Text = "hh mm AM";
            // 
            // tsAktivniPaneliDate
            // 
            this.tsAktivniPaneliDate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsAktivniPaneliDate.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiddmon,
            this.tsmiddMMyy,
            this.tsmiddMMyyyy});
            this.tsAktivniPaneliDate.Image = ((System.Drawing.Image)(resources.GetObject("tsAktivniPaneliDate.Image")));
            this.tsAktivniPaneliDate.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsAktivniPaneliDate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsAktivniPaneliDate.Name = "tsAktivniPaneliDate";
            this.tsAktivniPaneliDate.Size = new System.Drawing.Size(61, 64);
            this.tsAktivniPaneliDate.Text = "Add Date";
            this.tsAktivniPaneliDate.Visible = false;
            this.tsAktivniPaneliDate.Click += new System.EventHandler(this.tsAktivniPaneliDate_Click);
            // 
            // tsmiddmon
            // 
            this.tsmiddmon.Name = "tsmiddmon";
            this.tsmiddmon.Size = new System.Drawing.Size(134, 22);
            this.tsmiddmon.Text = "dd.mon";
            this.tsmiddmon.Click += new System.EventHandler(this.TimeDateTemperatureToolStripMenuItem_Click);
            // 
            // tsmiddMMyy
            // 
            this.tsmiddMMyy.Name = "tsmiddMMyy";
            this.tsmiddMMyy.Size = new System.Drawing.Size(134, 22);
            this.tsmiddMMyy.Text = "dd.MM.yy";
            this.tsmiddMMyy.Click += new System.EventHandler(this.TimeDateTemperatureToolStripMenuItem_Click);
            // 
            // tsmiddMMyyyy
            // 
            this.tsmiddMMyyyy.Name = "tsmiddMMyyyy";
            this.tsmiddMMyyyy.Size = new System.Drawing.Size(134, 22);
            this.tsmiddMMyyyy.Text = "dd.MM.yyyy";
            this.tsmiddMMyyyy.Click += new System.EventHandler(this.TimeDateTemperatureToolStripMenuItem_Click);
            // 
            // tsAktivniPaneliTemperature
            // 
            this.tsAktivniPaneliTemperature.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsAktivniPaneliTemperature.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsminnC,
            this.tsminnF});
            this.tsAktivniPaneliTemperature.Image = ((System.Drawing.Image)(resources.GetObject("tsAktivniPaneliTemperature.Image")));
            this.tsAktivniPaneliTemperature.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsAktivniPaneliTemperature.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsAktivniPaneliTemperature.Name = "tsAktivniPaneliTemperature";
            this.tsAktivniPaneliTemperature.Size = new System.Drawing.Size(61, 64);
            this.tsAktivniPaneliTemperature.Text = "Add Temperature";
            this.tsAktivniPaneliTemperature.Visible = false;
            this.tsAktivniPaneliTemperature.Click += new System.EventHandler(this.tsAktivniPaneliTemperature_Click);
            // 
            // tsminnC
            // 
            this.tsminnC.Name = "tsminnC";
            this.tsminnC.Size = new System.Drawing.Size(98, 22);
            this.tsminnC.Text = "nn°C";
            this.tsminnC.Click += new System.EventHandler(this.TimeDateTemperatureToolStripMenuItem_Click);
            // 
            // tsminnF
            // 
            this.tsminnF.Name = "tsminnF";
            this.tsminnF.Size = new System.Drawing.Size(98, 22);
            this.tsminnF.Text = "nn°F";
            this.tsminnF.Click += new System.EventHandler(this.TimeDateTemperatureToolStripMenuItem_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 67);
            // 
            // panelElementiPodloga
            // 
            this.panelElementiPodloga.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.panelElementiPodloga.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelElementiPodloga.Controls.Add(this.panelElementi);
            this.panelElementiPodloga.Controls.Add(this.labelElementi);
            this.panelElementiPodloga.Location = new System.Drawing.Point(3, 3);
            this.panelElementiPodloga.Name = "panelElementiPodloga";
            this.panelElementiPodloga.Size = new System.Drawing.Size(216, 325);
            this.panelElementiPodloga.TabIndex = 2;
            // 
            // panelElementi
            // 
            this.panelElementi.BackColor = System.Drawing.Color.White;
            this.panelElementi.Controls.Add(this.tvElements);
            this.panelElementi.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelElementi.Location = new System.Drawing.Point(0, 22);
            this.panelElementi.Name = "panelElementi";
            this.panelElementi.Size = new System.Drawing.Size(214, 301);
            this.panelElementi.TabIndex = 5;
            // 
            // tvElements
            // 
            this.tvElements.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvElements.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tvElements.HideSelection = false;
            this.tvElements.ImageIndex = 0;
            this.tvElements.ImageList = this.ilIkone;
            this.tvElements.Location = new System.Drawing.Point(0, 0);
            this.tvElements.Name = "tvElements";
            treeNode1.ImageIndex = 0;
            treeNode1.Name = "NodeAnimations";
            treeNode1.SelectedImageIndex = 0;
            treeNode1.Text = "Animations";
            treeNode2.ImageIndex = 1;
            treeNode2.Name = "NodeImages";
            treeNode2.SelectedImageIndex = 1;
            treeNode2.Text = "Images";
            treeNode3.ImageIndex = 2;
            treeNode3.Name = "NodeTexts";
            treeNode3.SelectedImageIndex = 2;
            treeNode3.Text = "Texts";
            treeNode4.ImageIndex = 3;
            treeNode4.Name = "NodeWipes";
            treeNode4.SelectedImageIndex = 3;
            treeNode4.Text = "Wipes";
            treeNode5.Checked = true;
            treeNode5.ImageIndex = 5;
            treeNode5.Name = "NodeMedia";
            treeNode5.SelectedImageIndex = 5;
            treeNode5.Text = "Media";
            treeNode6.ImageIndex = 4;
            treeNode6.Name = "NodeFonts";
            treeNode6.SelectedImageIndex = 4;
            treeNode6.Text = "Fonts";
            this.tvElements.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode5,
            treeNode6});
            this.tvElements.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.tvElements.SelectedImageIndex = 0;
            this.tvElements.Size = new System.Drawing.Size(214, 301);
            this.tvElements.TabIndex = 0;
            this.tvElements.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvElements_AfterSelect);
            // 
            // ilIkone
            // 
            this.ilIkone.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilIkone.ImageStream")));
            this.ilIkone.TransparentColor = System.Drawing.Color.Empty;
            this.ilIkone.Images.SetKeyName(0, "Files 142.png");
            this.ilIkone.Images.SetKeyName(1, "IP Library Icon.png");
            this.ilIkone.Images.SetKeyName(2, "Files 116.png");
            this.ilIkone.Images.SetKeyName(3, "Start Menu 499.png");
            this.ilIkone.Images.SetKeyName(4, "Files 133.png");
            this.ilIkone.Images.SetKeyName(5, "Files 155.png");
            // 
            // labelElementi
            // 
            this.labelElementi.BackColor = System.Drawing.SystemColors.InactiveCaption;
            this.labelElementi.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelElementi.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelElementi.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.labelElementi.Location = new System.Drawing.Point(0, 0);
            this.labelElementi.Name = "labelElementi";
            this.labelElementi.Size = new System.Drawing.Size(214, 22);
            this.labelElementi.TabIndex = 4;
            this.labelElementi.Text = "Elements";
            this.labelElementi.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panelLibraryPodloga
            // 
            this.panelLibraryPodloga.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.panelLibraryPodloga.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelLibraryPodloga.Controls.Add(this.panelLibrary);
            this.panelLibraryPodloga.Controls.Add(this.labelLibrary);
            this.panelLibraryPodloga.Location = new System.Drawing.Point(225, 3);
            this.panelLibraryPodloga.Name = "panelLibraryPodloga";
            this.panelLibraryPodloga.Size = new System.Drawing.Size(754, 325);
            this.panelLibraryPodloga.TabIndex = 3;
            // 
            // panelLibrary
            // 
            this.panelLibrary.BackColor = System.Drawing.Color.White;
            this.panelLibrary.Controls.Add(this.flpLibrary);
            this.panelLibrary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelLibrary.Location = new System.Drawing.Point(0, 22);
            this.panelLibrary.Name = "panelLibrary";
            this.panelLibrary.Size = new System.Drawing.Size(752, 301);
            this.panelLibrary.TabIndex = 5;
            // 
            // flpLibrary
            // 
            this.flpLibrary.AllowDrop = true;
            this.flpLibrary.AutoScroll = true;
            this.flpLibrary.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.flpLibrary.ContextMenuStrip = this.cmsLibrary;
            this.flpLibrary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpLibrary.Location = new System.Drawing.Point(0, 0);
            this.flpLibrary.Name = "flpLibrary";
            this.flpLibrary.Size = new System.Drawing.Size(752, 301);
            this.flpLibrary.TabIndex = 0;
            this.flpLibrary.Paint += new System.Windows.Forms.PaintEventHandler(this.flpLibrary_Paint);
            this.flpLibrary.DragDrop += new System.Windows.Forms.DragEventHandler(this.flpLibrary_DragDrop);
            this.flpLibrary.MouseDown += new System.Windows.Forms.MouseEventHandler(this.flpLibrary_MouseDown);
            this.flpLibrary.DragEnter += new System.Windows.Forms.DragEventHandler(this.flpLibrary_DragEnter);
            // 
            // cmsLibrary
            // 
            this.cmsLibrary.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmAddElement,
            this.tsmExportElement,
            this.toolStripSeparator3,
            this.tsmRemoveElement,
            this.tsmRenameElement,
            this.tsmEditFont,
            this.tsmEditMedia,
            this.tsmSort});
            this.cmsLibrary.Name = "contextMenuStrip1";
            this.cmsLibrary.Size = new System.Drawing.Size(155, 186);
            this.cmsLibrary.Opening += new System.ComponentModel.CancelEventHandler(this.cmsLibrary_Opening);
            // 
            // tsmAddElement
            // 
            this.tsmAddElement.Image = ((System.Drawing.Image)(resources.GetObject("tsmAddElement.Image")));
            this.tsmAddElement.Name = "tsmAddElement";
            this.tsmAddElement.Size = new System.Drawing.Size(154, 22);
            this.tsmAddElement.Text = "Add Element";
            this.tsmAddElement.Click += new System.EventHandler(this.tsmAddElement_Click);
            // 
            // tsmExportElement
            // 
            this.tsmExportElement.Name = "tsmExportElement";
            this.tsmExportElement.Size = new System.Drawing.Size(154, 22);
            this.tsmExportElement.Text = "Export Element";
            this.tsmExportElement.Click += new System.EventHandler(this.tsmExportElement_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(151, 6);
            // 
            // tsmRemoveElement
            // 
            this.tsmRemoveElement.Image = ((System.Drawing.Image)(resources.GetObject("tsmRemoveElement.Image")));
            this.tsmRemoveElement.Name = "tsmRemoveElement";
            this.tsmRemoveElement.Size = new System.Drawing.Size(154, 22);
            this.tsmRemoveElement.Text = "Remove Element";
            this.tsmRemoveElement.Click += new System.EventHandler(this.tsmRemoveElement_Click);
            // 
            // tsmRenameElement
            // 
            this.tsmRenameElement.Name = "tsmRenameElement";
            this.tsmRenameElement.Size = new System.Drawing.Size(154, 22);
            this.tsmRenameElement.Text = "Rename Element";
            this.tsmRenameElement.Click += new System.EventHandler(this.tsmRenameElement_Click);
            // 
            // tsmEditFont
            // 
            this.tsmEditFont.Image = ((System.Drawing.Image)(resources.GetObject("tsmEditFont.Image")));
            this.tsmEditFont.Name = "tsmEditFont";
            this.tsmEditFont.Size = new System.Drawing.Size(154, 22);
            this.tsmEditFont.Text = "Edit Font";
            this.tsmEditFont.Click += new System.EventHandler(this.tsmEditFont_Click);
            // 
            // tsmEditMedia
            // 
            this.tsmEditMedia.Image = ((System.Drawing.Image)(resources.GetObject("tsmEditMedia.Image")));
            this.tsmEditMedia.Name = "tsmEditMedia";
            this.tsmEditMedia.Size = new System.Drawing.Size(154, 22);
            this.tsmEditMedia.Text = "Edit Media";
            this.tsmEditMedia.Click += new System.EventHandler(this.tsmEditMedia_Click);
            // 
            // tsmSort
            // 
            this.tsmSort.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmAscending,
            this.tsmDescending});
            this.tsmSort.Filename = "";
            this.tsmSort.Name = "tsmSort";
            this.tsmSort.Size = new System.Drawing.Size(154, 22);
            this.tsmSort.Tag = "";
            this.tsmSort.Text = "Sort";
            // 
            // tsmAscending
            // 
            this.tsmAscending.Name = "tsmAscending";
            this.tsmAscending.Size = new System.Drawing.Size(152, 22);
            this.tsmAscending.Text = "Ascending";
            this.tsmAscending.Click += new System.EventHandler(this.ascendingToolStripMenuItem_Click);
            // 
            // tsmDescending
            // 
            this.tsmDescending.Name = "tsmDescending";
            this.tsmDescending.Size = new System.Drawing.Size(152, 22);
            this.tsmDescending.Text = "Descending";
            this.tsmDescending.Click += new System.EventHandler(this.descendingToolStripMenuItem_Click);
            // 
            // labelLibrary
            // 
            this.labelLibrary.BackColor = System.Drawing.SystemColors.InactiveCaption;
            this.labelLibrary.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelLibrary.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelLibrary.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.labelLibrary.Location = new System.Drawing.Point(0, 0);
            this.labelLibrary.Name = "labelLibrary";
            this.labelLibrary.Size = new System.Drawing.Size(752, 22);
            this.labelLibrary.TabIndex = 4;
            this.labelLibrary.Text = "Library";
            this.labelLibrary.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panelTimelinePodloga
            // 
            this.panelTimelinePodloga.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.panelTimelinePodloga.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelTimelinePodloga.Controls.Add(this.tabProject);
            this.panelTimelinePodloga.Location = new System.Drawing.Point(3, 330);
            this.panelTimelinePodloga.Name = "panelTimelinePodloga";
            this.panelTimelinePodloga.Size = new System.Drawing.Size(983, 210);
            this.panelTimelinePodloga.TabIndex = 6;
            // 
            // tabProject
            // 
            this.tabProject.Controls.Add(this.tabTimeLine);
            this.tabProject.Controls.Add(this.tabFontsLine);
            this.tabProject.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabProject.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabProject.Location = new System.Drawing.Point(0, 0);
            this.tabProject.Name = "tabProject";
            this.tabProject.SelectedIndex = 0;
            this.tabProject.Size = new System.Drawing.Size(981, 208);
            this.tabProject.TabIndex = 1;
            this.tabProject.SelectedIndexChanged += new System.EventHandler(this.tabProject_SelectedIndexChanged);
            // 
            // tabTimeLine
            // 
            this.tabTimeLine.Controls.Add(this.tbxTabCaptionPlaceHolder);
            this.tabTimeLine.Controls.Add(this.tabControlTimeline);
            this.tabTimeLine.Location = new System.Drawing.Point(4, 22);
            this.tabTimeLine.Name = "tabTimeLine";
            this.tabTimeLine.Padding = new System.Windows.Forms.Padding(3);
            this.tabTimeLine.Size = new System.Drawing.Size(973, 182);
            this.tabTimeLine.TabIndex = 0;
            this.tabTimeLine.Text = "Timeline";
            this.tabTimeLine.UseVisualStyleBackColor = true;
            // 
            // tbxTabCaptionPlaceHolder
            // 
            this.tbxTabCaptionPlaceHolder.Location = new System.Drawing.Point(8, 8);
            this.tbxTabCaptionPlaceHolder.Name = "tbxTabCaptionPlaceHolder";
            this.tbxTabCaptionPlaceHolder.Size = new System.Drawing.Size(47, 21);
            this.tbxTabCaptionPlaceHolder.TabIndex = 2;
            // 
            // tabControlTimeline
            // 
            this.tabControlTimeline.Controls.Add(this.tabPage1);
            this.tabControlTimeline.Cursor = System.Windows.Forms.Cursors.Default;
            this.tabControlTimeline.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlTimeline.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabControlTimeline.Location = new System.Drawing.Point(3, 3);
            this.tabControlTimeline.Name = "tabControlTimeline";
            this.tabControlTimeline.SelectedIndex = 0;
            this.tabControlTimeline.Size = new System.Drawing.Size(967, 176);
            this.tabControlTimeline.TabIndex = 1;
            this.tabControlTimeline.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.tabControlTimeline_MouseDoubleClick);
            this.tabControlTimeline.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tabControlTimeline_MouseClick);
            this.tabControlTimeline.SelectedIndexChanged += new System.EventHandler(this.tabControlTimeline_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.flpMainList);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(959, 150);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Main List";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // flpMainList
            // 
            this.flpMainList.AllowDrop = true;
            this.flpMainList.AutoScroll = true;
            this.flpMainList.ContextMenuStrip = this.cmsFLP;
            this.flpMainList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpMainList.Location = new System.Drawing.Point(3, 3);
            this.flpMainList.Name = "flpMainList";
            this.flpMainList.Size = new System.Drawing.Size(953, 144);
            this.flpMainList.TabIndex = 0;
            this.flpMainList.WrapContents = false;
            this.flpMainList.Paint += new System.Windows.Forms.PaintEventHandler(this.flp_Paint);
            this.flpMainList.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.flpMainList_PreviewKeyDown);
            this.flpMainList.DragDrop += new System.Windows.Forms.DragEventHandler(this.panelDestinationSignal_DragDrop);
            this.flpMainList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelDestinationSignal_MouseDown);
            this.flpMainList.DragEnter += new System.Windows.Forms.DragEventHandler(this.panelDestinationSignal_DragEnter);
            // 
            // cmsFLP
            // 
            this.cmsFLP.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmPasteFLP});
            this.cmsFLP.Name = "cmsFLP";
            this.cmsFLP.Size = new System.Drawing.Size(102, 26);
            // 
            // tsmPasteFLP
            // 
            this.tsmPasteFLP.Name = "tsmPasteFLP";
            this.tsmPasteFLP.Size = new System.Drawing.Size(101, 22);
            this.tsmPasteFLP.Text = "Paste";
            this.tsmPasteFLP.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
            // 
            // tabFontsLine
            // 
            this.tabFontsLine.Controls.Add(this.flpFonts);
            this.tabFontsLine.Location = new System.Drawing.Point(4, 22);
            this.tabFontsLine.Name = "tabFontsLine";
            this.tabFontsLine.Padding = new System.Windows.Forms.Padding(3);
            this.tabFontsLine.Size = new System.Drawing.Size(973, 182);
            this.tabFontsLine.TabIndex = 1;
            this.tabFontsLine.Text = "Fonts";
            this.tabFontsLine.UseVisualStyleBackColor = true;
            // 
            // flpFonts
            // 
            this.flpFonts.AllowDrop = true;
            this.flpFonts.AutoScroll = true;
            this.flpFonts.AutoSize = true;
            this.flpFonts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpFonts.Location = new System.Drawing.Point(3, 3);
            this.flpFonts.Name = "flpFonts";
            this.flpFonts.Size = new System.Drawing.Size(967, 176);
            this.flpFonts.TabIndex = 1;
            this.flpFonts.WrapContents = false;
            this.flpFonts.Paint += new System.Windows.Forms.PaintEventHandler(this.flpFonts_Paint);
            this.flpFonts.DragDrop += new System.Windows.Forms.DragEventHandler(this.panelDestinationSignal_DragDrop);
            this.flpFonts.DragEnter += new System.Windows.Forms.DragEventHandler(this.panelDestinationSignal_DragEnter);
            // 
            // cmsTabovi
            // 
            this.cmsTabovi.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmAddList,
            this.tsmRemoveList,
            this.tsmRenameList});
            this.cmsTabovi.Name = "cmsTabovi";
            this.cmsTabovi.Size = new System.Drawing.Size(133, 70);
            // 
            // tsmAddList
            // 
            this.tsmAddList.Name = "tsmAddList";
            this.tsmAddList.Size = new System.Drawing.Size(132, 22);
            this.tsmAddList.Text = "Add List";
            this.tsmAddList.Click += new System.EventHandler(this.tsAddNewList_Click);
            // 
            // tsmRemoveList
            // 
            this.tsmRemoveList.Name = "tsmRemoveList";
            this.tsmRemoveList.Size = new System.Drawing.Size(132, 22);
            this.tsmRemoveList.Text = "Remove List";
            this.tsmRemoveList.Click += new System.EventHandler(this.tsRemoveList_Click);
            // 
            // tsmRenameList
            // 
            this.tsmRenameList.Name = "tsmRenameList";
            this.tsmRenameList.Size = new System.Drawing.Size(132, 22);
            this.tsmRenameList.Text = "Rename List";
            this.tsmRenameList.Click += new System.EventHandler(this.renameListToolStripMenuItem_Click);
            // 
            // ilSlike
            // 
            this.ilSlike.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilSlike.ImageStream")));
            this.ilSlike.TransparentColor = System.Drawing.Color.Empty;
            this.ilSlike.Images.SetKeyName(0, "Files 133.png");
            this.ilSlike.Images.SetKeyName(1, "Files 116.png");
            this.ilSlike.Images.SetKeyName(2, "clock_48.png");
            this.ilSlike.Images.SetKeyName(3, "iCal.png");
            this.ilSlike.Images.SetKeyName(4, "Control Panel 52.png");
            this.ilSlike.Images.SetKeyName(5, "Start Menu 499.png");
            this.ilSlike.Images.SetKeyName(6, "Files 142.png");
            // 
            // cmsDO
            // 
            this.cmsDO.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmDelete,
            this.tsmCut,
            this.tsmCopy,
            this.tsmPaste,
            this.toolStripSeparator1,
            this.tsmProperties});
            this.cmsDO.Name = "contextMenuStrip1";
            this.cmsDO.Size = new System.Drawing.Size(124, 120);
            this.cmsDO.Opening += new System.ComponentModel.CancelEventHandler(this.cmsDO_Opening);
            // 
            // tsmDelete
            // 
            this.tsmDelete.Image = ((System.Drawing.Image)(resources.GetObject("tsmDelete.Image")));
            this.tsmDelete.Name = "tsmDelete";
            this.tsmDelete.Size = new System.Drawing.Size(123, 22);
            this.tsmDelete.Text = "Delete";
            this.tsmDelete.Click += new System.EventHandler(this.tsmDelete_Click);
            // 
            // tsmCut
            // 
            this.tsmCut.Name = "tsmCut";
            this.tsmCut.Size = new System.Drawing.Size(123, 22);
            this.tsmCut.Text = "Cut";
            this.tsmCut.Click += new System.EventHandler(this.tsmCut_Click);
            // 
            // tsmCopy
            // 
            this.tsmCopy.Name = "tsmCopy";
            this.tsmCopy.Size = new System.Drawing.Size(123, 22);
            this.tsmCopy.Text = "Copy";
            this.tsmCopy.Click += new System.EventHandler(this.tsmCopy_Click);
            // 
            // tsmPaste
            // 
            this.tsmPaste.Name = "tsmPaste";
            this.tsmPaste.Size = new System.Drawing.Size(123, 22);
            this.tsmPaste.Text = "Paste";
            this.tsmPaste.Click += new System.EventHandler(this.tsmPaste_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(120, 6);
            // 
            // tsmProperties
            // 
            this.tsmProperties.Image = ((System.Drawing.Image)(resources.GetObject("tsmProperties.Image")));
            this.tsmProperties.Name = "tsmProperties";
            this.tsmProperties.Size = new System.Drawing.Size(123, 22);
            this.tsmProperties.Text = "Properties";
            this.tsmProperties.Click += new System.EventHandler(this.tsmProperties_Click);
            // 
            // cmsFont
            // 
            this.cmsFont.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmDeleteFont});
            this.cmsFont.Name = "contextMenuStrip1";
            this.cmsFont.Size = new System.Drawing.Size(106, 26);
            // 
            // tsmDeleteFont
            // 
            this.tsmDeleteFont.Image = ((System.Drawing.Image)(resources.GetObject("tsmDeleteFont.Image")));
            this.tsmDeleteFont.Name = "tsmDeleteFont";
            this.tsmDeleteFont.Size = new System.Drawing.Size(105, 22);
            this.tsmDeleteFont.Text = "Delete";
            this.tsmDeleteFont.Click += new System.EventHandler(this.tsmDeleteFont_Click);
            // 
            // ilDisplayModes
            // 
            this.ilDisplayModes.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilDisplayModes.ImageStream")));
            this.ilDisplayModes.TransparentColor = System.Drawing.Color.Empty;
            this.ilDisplayModes.Images.SetKeyName(0, "Single.png");
            this.ilDisplayModes.Images.SetKeyName(1, "Split.png");
            this.ilDisplayModes.Images.SetKeyName(2, "Multi.png");
            // 
            // panelPodlogaDisplayStudio
            // 
            this.panelPodlogaDisplayStudio.Controls.Add(this.flpElement_i_Library);
            this.panelPodlogaDisplayStudio.Controls.Add(this.flpTimelineSekvencerPodloga);
            this.panelPodlogaDisplayStudio.Controls.Add(this.panelTimelinePodloga);
            this.panelPodlogaDisplayStudio.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelPodlogaDisplayStudio.Location = new System.Drawing.Point(0, 0);
            this.panelPodlogaDisplayStudio.Name = "panelPodlogaDisplayStudio";
            this.panelPodlogaDisplayStudio.Size = new System.Drawing.Size(992, 605);
            this.panelPodlogaDisplayStudio.TabIndex = 7;
            // 
            // flpElement_i_Library
            // 
            this.flpElement_i_Library.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flpElement_i_Library.Controls.Add(this.panelElementiPodloga);
            this.flpElement_i_Library.Controls.Add(this.panelLibraryPodloga);
            this.flpElement_i_Library.Location = new System.Drawing.Point(3, 4);
            this.flpElement_i_Library.Name = "flpElement_i_Library";
            this.flpElement_i_Library.Size = new System.Drawing.Size(983, 320);
            this.flpElement_i_Library.TabIndex = 0;
            this.flpElement_i_Library.Resize += new System.EventHandler(this.flpElement_i_Library_Resize);
            // 
            // flpTimelineSekvencerPodloga
            // 
            this.flpTimelineSekvencerPodloga.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flpTimelineSekvencerPodloga.AutoScroll = true;
            this.flpTimelineSekvencerPodloga.Controls.Add(this.flpDisplejVremenskaLinija);
            this.flpTimelineSekvencerPodloga.Controls.Add(this.flpSekvencerVremenskaLinija);
            this.flpTimelineSekvencerPodloga.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpTimelineSekvencerPodloga.Location = new System.Drawing.Point(1, 546);
            this.flpTimelineSekvencerPodloga.Name = "flpTimelineSekvencerPodloga";
            this.flpTimelineSekvencerPodloga.Size = new System.Drawing.Size(985, 56);
            this.flpTimelineSekvencerPodloga.TabIndex = 7;
            this.flpTimelineSekvencerPodloga.WrapContents = false;
            // 
            // flpDisplejVremenskaLinija
            // 
            this.flpDisplejVremenskaLinija.AutoSize = true;
            this.flpDisplejVremenskaLinija.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.flpDisplejVremenskaLinija.Cursor = System.Windows.Forms.Cursors.VSplit;
            this.flpDisplejVremenskaLinija.Location = new System.Drawing.Point(1, 1);
            this.flpDisplejVremenskaLinija.Margin = new System.Windows.Forms.Padding(1);
            this.flpDisplejVremenskaLinija.Name = "flpDisplejVremenskaLinija";
            this.flpDisplejVremenskaLinija.Size = new System.Drawing.Size(2, 2);
            this.flpDisplejVremenskaLinija.TabIndex = 1;
            this.flpDisplejVremenskaLinija.WrapContents = false;
            // 
            // flpSekvencerVremenskaLinija
            // 
            this.flpSekvencerVremenskaLinija.AutoSize = true;
            this.flpSekvencerVremenskaLinija.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.flpSekvencerVremenskaLinija.Cursor = System.Windows.Forms.Cursors.VSplit;
            this.flpSekvencerVremenskaLinija.Location = new System.Drawing.Point(1, 5);
            this.flpSekvencerVremenskaLinija.Margin = new System.Windows.Forms.Padding(1);
            this.flpSekvencerVremenskaLinija.Name = "flpSekvencerVremenskaLinija";
            this.flpSekvencerVremenskaLinija.Size = new System.Drawing.Size(2, 2);
            this.flpSekvencerVremenskaLinija.TabIndex = 0;
            this.flpSekvencerVremenskaLinija.WrapContents = false;
            // 
            // panelGlavnaPodloga
            // 
            this.panelGlavnaPodloga.Controls.Add(this.panelPodlogaDisplayStudio);
            this.panelGlavnaPodloga.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelGlavnaPodloga.Location = new System.Drawing.Point(0, 91);
            this.panelGlavnaPodloga.Name = "panelGlavnaPodloga";
            this.panelGlavnaPodloga.Size = new System.Drawing.Size(992, 605);
            this.panelGlavnaPodloga.TabIndex = 8;
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(8, 8);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(47, 20);
            this.textBox1.TabIndex = 2;
            // 
            // textBox2
            // 
            this.textBox2.Location = new System.Drawing.Point(8, 8);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new System.Drawing.Size(47, 20);
            this.textBox2.TabIndex = 2;
            // 
            // textBox3
            // 
            this.textBox3.Location = new System.Drawing.Point(8, 8);
            this.textBox3.Name = "textBox3";
            this.textBox3.Size = new System.Drawing.Size(47, 20);
            this.textBox3.TabIndex = 2;
            // 
            // tabControlReorder1
            // 
            this.tabControlReorder1.ContextMenuStrip = this.cmsTabovi;
            this.tabControlReorder1.Controls.Add(this.tabPage4);
            this.tabControlReorder1.Cursor = System.Windows.Forms.Cursors.Default;
            this.tabControlReorder1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlReorder1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabControlReorder1.Location = new System.Drawing.Point(3, 3);
            this.tabControlReorder1.Name = "tabControlReorder1";
            this.tabControlReorder1.SelectedIndex = 0;
            this.tabControlReorder1.Size = new System.Drawing.Size(967, 176);
            this.tabControlReorder1.TabIndex = 1;
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.flowLayoutPanel1);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(959, 150);
            this.tabPage4.TabIndex = 0;
            this.tabPage4.Text = "Main List";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AllowDrop = true;
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.ContextMenuStrip = this.cmsFLP;
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 3);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(953, 144);
            this.flowLayoutPanel1.TabIndex = 0;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // tabControlReorder2
            // 
            this.tabControlReorder2.ContextMenuStrip = this.cmsTabovi;
            this.tabControlReorder2.Controls.Add(this.tabPage5);
            this.tabControlReorder2.Cursor = System.Windows.Forms.Cursors.Default;
            this.tabControlReorder2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlReorder2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabControlReorder2.Location = new System.Drawing.Point(3, 3);
            this.tabControlReorder2.Name = "tabControlReorder2";
            this.tabControlReorder2.SelectedIndex = 0;
            this.tabControlReorder2.Size = new System.Drawing.Size(967, 176);
            this.tabControlReorder2.TabIndex = 1;
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.flowLayoutPanel2);
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage5.Size = new System.Drawing.Size(959, 150);
            this.tabPage5.TabIndex = 0;
            this.tabPage5.Text = "Main List";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.AllowDrop = true;
            this.flowLayoutPanel2.AutoScroll = true;
            this.flowLayoutPanel2.ContextMenuStrip = this.cmsFLP;
            this.flowLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(3, 3);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(953, 144);
            this.flowLayoutPanel2.TabIndex = 0;
            this.flowLayoutPanel2.WrapContents = false;
            // 
            // tabControlReorder3
            // 
            this.tabControlReorder3.ContextMenuStrip = this.cmsTabovi;
            this.tabControlReorder3.Controls.Add(this.tabPage6);
            this.tabControlReorder3.Cursor = System.Windows.Forms.Cursors.Default;
            this.tabControlReorder3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlReorder3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabControlReorder3.Location = new System.Drawing.Point(3, 3);
            this.tabControlReorder3.Name = "tabControlReorder3";
            this.tabControlReorder3.SelectedIndex = 0;
            this.tabControlReorder3.Size = new System.Drawing.Size(967, 176);
            this.tabControlReorder3.TabIndex = 1;
            // 
            // tabPage6
            // 
            this.tabPage6.Controls.Add(this.flowLayoutPanel3);
            this.tabPage6.Location = new System.Drawing.Point(4, 22);
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage6.Size = new System.Drawing.Size(959, 150);
            this.tabPage6.TabIndex = 0;
            this.tabPage6.Text = "Main List";
            this.tabPage6.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.AllowDrop = true;
            this.flowLayoutPanel3.AutoScroll = true;
            this.flowLayoutPanel3.ContextMenuStrip = this.cmsFLP;
            this.flowLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel3.Location = new System.Drawing.Point(3, 3);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.flowLayoutPanel3.Size = new System.Drawing.Size(953, 144);
            this.flowLayoutPanel3.TabIndex = 0;
            this.flowLayoutPanel3.WrapContents = false;
            // 
            // MainForm
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.ClientSize = new System.Drawing.Size(992, 696);
            this.Controls.Add(this.panelGlavnaPodloga);
            this.Controls.Add(this.tsMenu);
            this.Controls.Add(this.msMenu);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MainMenuStrip = this.msMenu;
            this.MinimumSize = new System.Drawing.Size(1000, 730);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Display Studio 2011";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.Activated += new System.EventHandler(this.MainForm_Activated);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MainForm_DragDrop);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.MainForm_KeyPress);
            this.GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler(this.Form1_GiveFeedback);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
            this.msMenu.ResumeLayout(false);
            this.msMenu.PerformLayout();
            this.tsMenu.ResumeLayout(false);
            this.tsMenu.PerformLayout();
            this.panelElementiPodloga.ResumeLayout(false);
            this.panelElementi.ResumeLayout(false);
            this.panelLibraryPodloga.ResumeLayout(false);
            this.panelLibrary.ResumeLayout(false);
            this.cmsLibrary.ResumeLayout(false);
            this.panelTimelinePodloga.ResumeLayout(false);
            this.tabProject.ResumeLayout(false);
            this.tabTimeLine.ResumeLayout(false);
            this.tabTimeLine.PerformLayout();
            this.tabControlTimeline.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.cmsFLP.ResumeLayout(false);
            this.tabFontsLine.ResumeLayout(false);
            this.tabFontsLine.PerformLayout();
            this.cmsTabovi.ResumeLayout(false);
            this.cmsDO.ResumeLayout(false);
            this.cmsFont.ResumeLayout(false);
            this.panelPodlogaDisplayStudio.ResumeLayout(false);
            this.flpElement_i_Library.ResumeLayout(false);
            this.flpTimelineSekvencerPodloga.ResumeLayout(false);
            this.flpTimelineSekvencerPodloga.PerformLayout();
            this.panelGlavnaPodloga.ResumeLayout(false);
            this.tabControlReorder1.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            this.tabControlReorder2.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.tabControlReorder3.ResumeLayout(false);
            this.tabPage6.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
