namespace DisplayStudio2011
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (pnlDisplay.BackgroundImage != null)
                {
                    pnlDisplay.BackgroundImage.Dispose();
                }
                if (flpOverflowArea.BackgroundImage != null)
                {
                    flpOverflowArea.BackgroundImage.Dispose();
                }
                if (backgroundImage != null)
                {
                    backgroundImage.Dispose();
                }
                if (cplFrame != null)
                {
                    cplFrame.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.toolStripDisplej = new System.Windows.Forms.ToolStrip();
            this.tsbNew = new System.Windows.Forms.ToolStripButton();
            this.tsbOpen = new System.Windows.Forms.ToolStripButton();
            this.tsbSave = new System.Windows.Forms.ToolStripButton();
            this.tsbSaveAs = new System.Windows.Forms.ToolStripButton();
            this.tsbUndo = new System.Windows.Forms.ToolStripButton();
            this.tsbRedo = new System.Windows.Forms.ToolStripButton();
            this.tsbCopy = new System.Windows.Forms.ToolStripButton();
            this.tsbCut = new System.Windows.Forms.ToolStripButton();
            this.tsbPaste = new System.Windows.Forms.ToolStripButton();
            this.tsbDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbPreview = new System.Windows.Forms.ToolStripButton();
            this.tsbToBoard = new System.Windows.Forms.ToolStripButton();
            this.tsbFromBoard = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbHelp = new System.Windows.Forms.ToolStripButton();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.toolStripMenuItemFile = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemNew = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemSave = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.saveTemplateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.projectPropertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printPreviewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemExit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemUndo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemRedo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemCut = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
            this.sortAscendingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sortDescendingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemRefresh = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemList = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemNewList = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemListProps = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemNext = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemPrev = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemGoto = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemProperties = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemPage = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemMedia = new System.Windows.Forms.ToolStripMenuItem();
            this.addToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addToolStripMenuItemMedia = new System.Windows.Forms.ToolStripMenuItem();
            this.importFromFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportCurrentMediaToFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectAllMediaOfCurrentTypeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.duplicateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemFont = new System.Windows.Forms.ToolStripMenuItem();
            this.sortFontsAscendingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sortFontsDescendingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemAddFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemAddSystemCalendarFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemAddSystemCalendarFilter2 = new System.Windows.Forms.ToolStripMenuItem();
            this.setTabCaptionFilterMaskToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemProject = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemGenerateMmiProject = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemDownloadDisplay = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemUploadDisplay = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCommunication = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCommunicationReset = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemUploadingInProgress = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbShowGrid = new System.Windows.Forms.ToolStripButton();
            this.tsbShowRuler = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator24 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbMultipleSelection = new System.Windows.Forms.ToolStripButton();
            this.tsbLockOrUnlockAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator25 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbAlwaysOnTop = new System.Windows.Forms.ToolStripButton();
            this.tsbDownload = new System.Windows.Forms.ToolStripButton();
            this.tsbUpload = new System.Windows.Forms.ToolStripButton();
            this.toolStripDisplej.SuspendLayout();
            this.menuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripDisplej
            // 
            this.toolStripDisplej.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStripDisplej.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbNew,
            this.tsbOpen,
            this.tsbSave,
            this.tsbSaveAs,
            this.tsbUndo,
            this.tsbRedo,
            this.tsbCopy,
            this.tsbCut,
            this.tsbPaste,
            this.tsbDelete,
            this.toolStripSeparator6,
            this.tsbPreview,
            this.tsbToBoard,
            this.tsbFromBoard,
            this.toolStripSeparator7,
            this.tsbHelp});
            resources.ApplyResources(this.toolStripDisplej, "toolStripDisplej");
            this.toolStripDisplej.Name = "toolStripDisplej";
            // 
            // tsbNew
            // 
            this.tsbNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbNew, "tsbNew");
            this.tsbNew.Name = "tsbNew";
            this.tsbNew.Click += new System.EventHandler(this.NewProject_Click);
            // 
            // tsbOpen
            // 
            this.tsbOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbOpen, "tsbOpen");
            this.tsbOpen.Name = "tsbOpen";
            this.tsbOpen.Click += new System.EventHandler(this.OpenProject_Click);
            // 
            // tsbSave
            // 
            this.tsbSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbSave, "tsbSave");
            this.tsbSave.Name = "tsbSave";
            this.tsbSave.Click += new System.EventHandler(this.SaveProject_Click);
            // 
            // tsbSaveAs
            // 
            this.tsbSaveAs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbSaveAs, "tsbSaveAs");
            this.tsbSaveAs.Name = "tsbSaveAs";
            this.tsbSaveAs.Click += new System.EventHandler(this.SaveAsProject_Click);
            // 
            // tsbUndo
            // 
            this.tsbUndo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbUndo, "tsbUndo");
            this.tsbUndo.Name = "tsbUndo";
            this.tsbUndo.Click += new System.EventHandler(this.toolStripMenuItemUndo_Click);
            // 
            // tsbRedo
            // 
            this.tsbRedo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbRedo, "tsbRedo");
            this.tsbRedo.Name = "tsbRedo";
            this.tsbRedo.Click += new System.EventHandler(this.toolStripMenuItemRedo_Click);
            // 
            // tsbCopy
            // 
            this.tsbCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbCopy, "tsbCopy");
            this.tsbCopy.Name = "tsbCopy";
            this.tsbCopy.Click += new System.EventHandler(this.toolStripMenuItemCopy_Click);
            // 
            // tsbCut
            // 
            this.tsbCut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbCut, "tsbCut");
            this.tsbCut.Name = "tsbCut";
            this.tsbCut.Click += new System.EventHandler(this.toolStripMenuItemCut_Click);
            // 
            // tsbPaste
            // 
            this.tsbPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbPaste, "tsbPaste");
            this.tsbPaste.Name = "tsbPaste";
            this.tsbPaste.Click += new System.EventHandler(this.toolStripMenuItemPaste_Click);
            // 
            // tsbDelete
            // 
            this.tsbDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbDelete, "tsbDelete");
            this.tsbDelete.Name = "tsbDelete";
            this.tsbDelete.Click += new System.EventHandler(this.Delete_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // tsbPreview
            // 
            this.tsbPreview.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbPreview, "tsbPreview");
            this.tsbPreview.Name = "tsbPreview";
            this.tsbPreview.Click += new System.EventHandler(this.PreviewPage_Click);
            // 
            // tsbToBoard
            // 
            this.tsbToBoard.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbToBoard, "tsbToBoard");
            this.tsbToBoard.Name = "tsbToBoard";
            this.tsbToBoard.Click += new System.EventHandler(this.toolStripMenuItemUploadDisplay_Click);
            // 
            // tsbFromBoard
            // 
            this.tsbFromBoard.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbFromBoard, "tsbFromBoard");
            this.tsbFromBoard.Name = "tsbFromBoard";
            this.tsbFromBoard.Click += new System.EventHandler(this.toolStripMenuItemDownloadDisplay_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // tsbHelp
            // 
            this.tsbHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbHelp, "tsbHelp");
            this.tsbHelp.Name = "tsbHelp";
            this.tsbHelp.Click += new System.EventHandler(this.Help_Click);
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemFile,
            this.toolStripMenuItemEdit,
            this.toolStripMenuItemList,
            this.toolStripMenuItemPage,
            this.toolStripMenuItemMedia,
            this.toolStripMenuItemFont,
            this.toolStripMenuItemProject,
            this.toolStripMenuItemCommunication,
            this.toolStripMenuItemHelp});
            resources.ApplyResources(this.menuStrip, "menuStrip");
            this.menuStrip.Name = "menuStrip";
            // 
            // toolStripMenuItemFile
            // 
            this.toolStripMenuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemNew,
            this.toolStripMenuItemOpen,
            this.toolStripSeparator8,
            this.toolStripMenuItemSave,
            this.toolStripMenuItemSaveAs,
            this.saveTemplateToolStripMenuItem,
            this.toolStripSeparator10,
            this.projectPropertiesToolStripMenuItem,
            this.toolStripSeparator11,
            this.printToolStripMenuItem,
            this.printPreviewToolStripMenuItem,
            this.toolStripSeparator12,
            this.toolStripMenuItemExit});
            this.toolStripMenuItemFile.Name = "toolStripMenuItemFile";
            resources.ApplyResources(this.toolStripMenuItemFile, "toolStripMenuItemFile");
            // 
            // toolStripMenuItemNew
            // 
            this.toolStripMenuItemNew.Image = global::DisplayStudio2011.Properties.Resources.New;
            resources.ApplyResources(this.toolStripMenuItemNew, "toolStripMenuItemNew");
            this.toolStripMenuItemNew.Name = "toolStripMenuItemNew";
            this.toolStripMenuItemNew.Click += new System.EventHandler(this.NewProject_Click);
            // 
            // toolStripMenuItemOpen
            // 
            this.toolStripMenuItemOpen.Image = global::DisplayStudio2011.Properties.Resources.Open;
            resources.ApplyResources(this.toolStripMenuItemOpen, "toolStripMenuItemOpen");
            this.toolStripMenuItemOpen.Name = "toolStripMenuItemOpen";
            this.toolStripMenuItemOpen.Click += new System.EventHandler(this.OpenProject_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            // 
            // toolStripMenuItemSave
            // 
            this.toolStripMenuItemSave.Image = global::DisplayStudio2011.Properties.Resources.Save;
            resources.ApplyResources(this.toolStripMenuItemSave, "toolStripMenuItemSave");
            this.toolStripMenuItemSave.Name = "toolStripMenuItemSave";
            this.toolStripMenuItemSave.Click += new System.EventHandler(this.SaveProject_Click);
            // 
            // toolStripMenuItemSaveAs
            // 
            this.toolStripMenuItemSaveAs.Image = global::DisplayStudio2011.Properties.Resources.SaveAs;
            resources.ApplyResources(this.toolStripMenuItemSaveAs, "toolStripMenuItemSaveAs");
            this.toolStripMenuItemSaveAs.Name = "toolStripMenuItemSaveAs";
            this.toolStripMenuItemSaveAs.Click += new System.EventHandler(this.SaveAsProject_Click);
            // 
            // saveTemplateToolStripMenuItem
            // 
            this.saveTemplateToolStripMenuItem.Name = "saveTemplateToolStripMenuItem";
            resources.ApplyResources(this.saveTemplateToolStripMenuItem, "saveTemplateToolStripMenuItem");
            this.saveTemplateToolStripMenuItem.Click += new System.EventHandler(this.saveTemplateToolStripMenuItem_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            resources.ApplyResources(this.toolStripSeparator10, "toolStripSeparator10");
            // 
            // projectPropertiesToolStripMenuItem
            // 
            this.projectPropertiesToolStripMenuItem.Image = global::DisplayStudio2011.Properties.Resources.Properties;
            resources.ApplyResources(this.projectPropertiesToolStripMenuItem, "projectPropertiesToolStripMenuItem");
            this.projectPropertiesToolStripMenuItem.Name = "projectPropertiesToolStripMenuItem";
            this.projectPropertiesToolStripMenuItem.Click += new System.EventHandler(this.ProjectProperties_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            resources.ApplyResources(this.toolStripSeparator11, "toolStripSeparator11");
            // 
            // printToolStripMenuItem
            // 
            this.printToolStripMenuItem.Image = global::DisplayStudio2011.Properties.Resources.Print;
            resources.ApplyResources(this.printToolStripMenuItem, "printToolStripMenuItem");
            this.printToolStripMenuItem.Name = "printToolStripMenuItem";
            this.printToolStripMenuItem.Click += new System.EventHandler(this.printToolStripMenuItem_Click);
            // 
            // printPreviewToolStripMenuItem
            // 
            this.printPreviewToolStripMenuItem.Image = global::DisplayStudio2011.Properties.Resources.PrintPreview;
            resources.ApplyResources(this.printPreviewToolStripMenuItem, "printPreviewToolStripMenuItem");
            this.printPreviewToolStripMenuItem.Name = "printPreviewToolStripMenuItem";
            this.printPreviewToolStripMenuItem.Click += new System.EventHandler(this.PreviewPage_Click);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            resources.ApplyResources(this.toolStripSeparator12, "toolStripSeparator12");
            // 
            // toolStripMenuItemExit
            // 
            this.toolStripMenuItemExit.Image = global::DisplayStudio2011.Properties.Resources.Exit;
            resources.ApplyResources(this.toolStripMenuItemExit, "toolStripMenuItemExit");
            this.toolStripMenuItemExit.Name = "toolStripMenuItemExit";
            this.toolStripMenuItemExit.Click += new System.EventHandler(this.toolStripMenuItemExit_Click);
            // 
            // toolStripMenuItemEdit
            // 
            this.toolStripMenuItemEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemUndo,
            this.toolStripMenuItemRedo,
            this.toolStripSeparator13,
            this.toolStripMenuItemCut,
            this.toolStripMenuItemPaste,
            this.toolStripMenuItemCopy,
            this.toolStripMenuItemDelete,
            this.toolStripSeparator14,
            this.sortAscendingToolStripMenuItem,
            this.sortDescendingToolStripMenuItem,
            this.toolStripSeparator1,
            this.toolStripMenuItemSelect,
            this.toolStripMenuItemRefresh});
            this.toolStripMenuItemEdit.Name = "toolStripMenuItemEdit";
            resources.ApplyResources(this.toolStripMenuItemEdit, "toolStripMenuItemEdit");
            // 
            // toolStripMenuItemUndo
            // 
            this.toolStripMenuItemUndo.Image = global::DisplayStudio2011.Properties.Resources.Undo;
            resources.ApplyResources(this.toolStripMenuItemUndo, "toolStripMenuItemUndo");
            this.toolStripMenuItemUndo.Name = "toolStripMenuItemUndo";
            this.toolStripMenuItemUndo.Click += new System.EventHandler(this.toolStripMenuItemUndo_Click);
            // 
            // toolStripMenuItemRedo
            // 
            this.toolStripMenuItemRedo.Image = global::DisplayStudio2011.Properties.Resources.Redo;
            resources.ApplyResources(this.toolStripMenuItemRedo, "toolStripMenuItemRedo");
            this.toolStripMenuItemRedo.Name = "toolStripMenuItemRedo";
            this.toolStripMenuItemRedo.Click += new System.EventHandler(this.toolStripMenuItemRedo_Click);
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            resources.ApplyResources(this.toolStripSeparator13, "toolStripSeparator13");
            // 
            // toolStripMenuItemCut
            // 
            this.toolStripMenuItemCut.Image = global::DisplayStudio2011.Properties.Resources.Cut;
            resources.ApplyResources(this.toolStripMenuItemCut, "toolStripMenuItemCut");
            this.toolStripMenuItemCut.Name = "toolStripMenuItemCut";
            this.toolStripMenuItemCut.Click += new System.EventHandler(this.toolStripMenuItemCut_Click);
            // 
            // toolStripMenuItemPaste
            // 
            this.toolStripMenuItemPaste.Image = global::DisplayStudio2011.Properties.Resources.Paste;
            resources.ApplyResources(this.toolStripMenuItemPaste, "toolStripMenuItemPaste");
            this.toolStripMenuItemPaste.Name = "toolStripMenuItemPaste";
            this.toolStripMenuItemPaste.Click += new System.EventHandler(this.toolStripMenuItemPaste_Click);
            // 
            // toolStripMenuItemCopy
            // 
            this.toolStripMenuItemCopy.Image = global::DisplayStudio2011.Properties.Resources.Copy;
            resources.ApplyResources(this.toolStripMenuItemCopy, "toolStripMenuItemCopy");
            this.toolStripMenuItemCopy.Name = "toolStripMenuItemCopy";
            this.toolStripMenuItemCopy.Click += new System.EventHandler(this.toolStripMenuItemCopy_Click);
            // 
            // toolStripMenuItemDelete
            // 
            this.toolStripMenuItemDelete.Image = global::DisplayStudio2011.Properties.Resources.Delete;
            resources.ApplyResources(this.toolStripMenuItemDelete, "toolStripMenuItemDelete");
            this.toolStripMenuItemDelete.Name = "toolStripMenuItemDelete";
            this.toolStripMenuItemDelete.Click += new System.EventHandler(this.Delete_Click);
            // 
            // toolStripSeparator14
            // 
            this.toolStripSeparator14.Name = "toolStripSeparator14";
            resources.ApplyResources(this.toolStripSeparator14, "toolStripSeparator14");
            // 
            // sortAscendingToolStripMenuItem
            // 
            resources.ApplyResources(this.sortAscendingToolStripMenuItem, "sortAscendingToolStripMenuItem");
            this.sortAscendingToolStripMenuItem.Name = "sortAscendingToolStripMenuItem";
            this.sortAscendingToolStripMenuItem.Click += new System.EventHandler(this.ascendingToolStripMenuItem_Click);
            // 
            // sortDescendingToolStripMenuItem
            // 
            resources.ApplyResources(this.sortDescendingToolStripMenuItem, "sortDescendingToolStripMenuItem");
            this.sortDescendingToolStripMenuItem.Name = "sortDescendingToolStripMenuItem";
            this.sortDescendingToolStripMenuItem.Click += new System.EventHandler(this.descendingToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripMenuItemSelect
            // 
            resources.ApplyResources(this.toolStripMenuItemSelect, "toolStripMenuItemSelect");
            this.toolStripMenuItemSelect.Name = "toolStripMenuItemSelect";
            this.toolStripMenuItemSelect.Click += new System.EventHandler(this.toolStripMenuItemSelect_Click);
            // 
            // toolStripMenuItemRefresh
            // 
            resources.ApplyResources(this.toolStripMenuItemRefresh, "toolStripMenuItemRefresh");
            this.toolStripMenuItemRefresh.Name = "toolStripMenuItemRefresh";
            this.toolStripMenuItemRefresh.Click += new System.EventHandler(this.toolStripMenuItemRefresh_Click);
            // 
            // toolStripMenuItemList
            // 
            this.toolStripMenuItemList.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemNewList,
            this.toolStripMenuItemListProps,
            this.toolStripMenuItemNext,
            this.toolStripMenuItemPrev,
            this.toolStripMenuItemGoto});
            this.toolStripMenuItemList.Name = "toolStripMenuItemList";
            resources.ApplyResources(this.toolStripMenuItemList, "toolStripMenuItemList");
            // 
            // toolStripMenuItemNewList
            // 
            resources.ApplyResources(this.toolStripMenuItemNewList, "toolStripMenuItemNewList");
            this.toolStripMenuItemNewList.Name = "toolStripMenuItemNewList";
            this.toolStripMenuItemNewList.Click += new System.EventHandler(this.toolStripMenuItemNewList_Click);
            // 
            // toolStripMenuItemListProps
            // 
            resources.ApplyResources(this.toolStripMenuItemListProps, "toolStripMenuItemListProps");
            this.toolStripMenuItemListProps.Name = "toolStripMenuItemListProps";
            this.toolStripMenuItemListProps.Click += new System.EventHandler(this.ListProperties_Click);
            // 
            // toolStripMenuItemNext
            // 
            resources.ApplyResources(this.toolStripMenuItemNext, "toolStripMenuItemNext");
            this.toolStripMenuItemNext.Name = "toolStripMenuItemNext";
            this.toolStripMenuItemNext.Click += new System.EventHandler(this.NextPage_Click);
            // 
            // toolStripMenuItemPrev
            // 
            resources.ApplyResources(this.toolStripMenuItemPrev, "toolStripMenuItemPrev");
            this.toolStripMenuItemPrev.Name = "toolStripMenuItemPrev";
            this.toolStripMenuItemPrev.Click += new System.EventHandler(this.PreviousPage_Click);
            // 
            // toolStripMenuItemGoto
            // 
            resources.ApplyResources(this.toolStripMenuItemGoto, "toolStripMenuItemGoto");
            this.toolStripMenuItemGoto.Name = "toolStripMenuItemGoto";
            this.toolStripMenuItemGoto.Click += new System.EventHandler(this.GotoPage_Click);
            // 
            // toolStripMenuItemProperties
            // 
            resources.ApplyResources(this.toolStripMenuItemProperties, "toolStripMenuItemProperties");
            this.toolStripMenuItemProperties.Name = "toolStripMenuItemProperties";
            this.toolStripMenuItemProperties.Click += new System.EventHandler(this.PageProperties_Click);
            // 
            // toolStripMenuItemPage
            // 
            this.toolStripMenuItemPage.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemProperties});
            this.toolStripMenuItemPage.Name = "toolStripMenuItemPage";
            resources.ApplyResources(this.toolStripMenuItemPage, "toolStripMenuItemPage");
            // 
            // toolStripMenuItemMedia
            // 
            this.toolStripMenuItemMedia.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addToolStripMenuItem,
            this.importFromFileToolStripMenuItem,
            this.exportCurrentMediaToFileToolStripMenuItem,
            this.deleteToolStripMenuItem,
            this.selectAllMediaOfCurrentTypeToolStripMenuItem,
            this.duplicateToolStripMenuItem});
            this.toolStripMenuItemMedia.Name = "toolStripMenuItemMedia";
            resources.ApplyResources(this.toolStripMenuItemMedia, "toolStripMenuItemMedia");
            // 
            // addToolStripMenuItem
            // 
            this.addToolStripMenuItem.Image = global::DisplayStudio2011.Properties.Resources.mediaAdd;
            resources.ApplyResources(this.addToolStripMenuItem, "addToolStripMenuItem");
            this.addToolStripMenuItem.Name = "addToolStripMenuItem";
            this.addToolStripMenuItem.Click += new System.EventHandler(this.addToolStripMenuItemMedia_Click);
            // 
            // importFromFileToolStripMenuItem
            // 
            this.importFromFileToolStripMenuItem.Image = global::DisplayStudio2011.Properties.Resources.mediaImport;
            resources.ApplyResources(this.importFromFileToolStripMenuItem, "importFromFileToolStripMenuItem");
            this.importFromFileToolStripMenuItem.Name = "importFromFileToolStripMenuItem";
            this.importFromFileToolStripMenuItem.Click += new System.EventHandler(this.importFromFileToolStripMenuItem_Click);
            // 
            // exportCurrentMediaToFileToolStripMenuItem
            // 
            this.exportCurrentMediaToFileToolStripMenuItem.Image = global::DisplayStudio2011.Properties.Resources.MediaExport;
            resources.ApplyResources(this.exportCurrentMediaToFileToolStripMenuItem, "exportCurrentMediaToFileToolStripMenuItem");
            this.exportCurrentMediaToFileToolStripMenuItem.Name = "exportCurrentMediaToFileToolStripMenuItem";
            this.exportCurrentMediaToFileToolStripMenuItem.Click += new System.EventHandler(this.exportCurrentMediaToFileToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Image = global::DisplayStudio2011.Properties.Resources.MediaRemove;
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteMediaToolStripMenuItem_Click);
            // 
            // selectAllMediaOfCurrentTypeToolStripMenuItem
            // 
            this.selectAllMediaOfCurrentTypeToolStripMenuItem.Image = global::DisplayStudio2011.Properties.Resources.selectAll;
            resources.ApplyResources(this.selectAllMediaOfCurrentTypeToolStripMenuItem, "selectAllMediaOfCurrentTypeToolStripMenuItem");
            this.selectAllMediaOfCurrentTypeToolStripMenuItem.Name = "selectAllMediaOfCurrentTypeToolStripMenuItem";
            this.selectAllMediaOfCurrentTypeToolStripMenuItem.Click += new System.EventHandler(this.selectAllMediaOfCurrentTypeToolStripMenuItem_Click);
            // 
            // duplicateToolStripMenuItem
            // 
            this.duplicateToolStripMenuItem.Image = global::DisplayStudio2011.Properties.Resources.DuplicateMedia;
            resources.ApplyResources(this.duplicateToolStripMenuItem, "duplicateToolStripMenuItem");
            this.duplicateToolStripMenuItem.Name = "duplicateToolStripMenuItem";
            this.duplicateToolStripMenuItem.Click += new System.EventHandler(this.duplicateMediaToolStripMenuItem_Click);
            // 
            // toolStripMenuItemFont
            // 
            this.toolStripMenuItemFont.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sortFontsAscendingToolStripMenuItem,
            this.sortFontsDescendingToolStripMenuItem});
            this.toolStripMenuItemFont.Enabled = false;
            this.toolStripMenuItemFont.Name = "toolStripMenuItemFont";
            resources.ApplyResources(this.toolStripMenuItemFont, "toolStripMenuItemFont");
            // 
            // sortFontsAscendingToolStripMenuItem
            // 
            resources.ApplyResources(this.sortFontsAscendingToolStripMenuItem, "sortFontsAscendingToolStripMenuItem");
            this.sortFontsAscendingToolStripMenuItem.Name = "sortFontsAscendingToolStripMenuItem";
            // 
            // sortFontsDescendingToolStripMenuItem
            // 
            resources.ApplyResources(this.sortFontsDescendingToolStripMenuItem, "sortFontsDescendingToolStripMenuItem");
            this.sortFontsDescendingToolStripMenuItem.Name = "sortFontsDescendingToolStripMenuItem";
            // 
            // toolStripMenuItemAddFilter
            // 
            this.toolStripMenuItemAddFilter.Name = "toolStripMenuItemAddFilter";
            resources.ApplyResources(this.toolStripMenuItemAddFilter, "toolStripMenuItemAddFilter");
            // 
            // toolStripMenuItemAddSystemCalendarFilter
            // 
            this.toolStripMenuItemAddSystemCalendarFilter.Name = "toolStripMenuItemAddSystemCalendarFilter";
            resources.ApplyResources(this.toolStripMenuItemAddSystemCalendarFilter, "toolStripMenuItemAddSystemCalendarFilter");
            // 
            // toolStripMenuItemAddSystemCalendarFilter2
            // 
            this.toolStripMenuItemAddSystemCalendarFilter2.Name = "toolStripMenuItemAddSystemCalendarFilter2";
            resources.ApplyResources(this.toolStripMenuItemAddSystemCalendarFilter2, "toolStripMenuItemAddSystemCalendarFilter2");
            // 
            // setTabCaptionFilterMaskToolStripMenuItem
            // 
            this.setTabCaptionFilterMaskToolStripMenuItem.Name = "setTabCaptionFilterMaskToolStripMenuItem";
            resources.ApplyResources(this.setTabCaptionFilterMaskToolStripMenuItem, "setTabCaptionFilterMaskToolStripMenuItem");
            // 
            // toolStripMenuItemProject
            // 
            this.toolStripMenuItemProject.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemGenerateMmiProject,
            this.toolStripMenuItemDownloadDisplay,
            this.toolStripMenuItemUploadDisplay});
            this.toolStripMenuItemProject.Name = "toolStripMenuItemProject";
            resources.ApplyResources(this.toolStripMenuItemProject, "toolStripMenuItemProject");
            // 
            // toolStripMenuItemGenerateMmiProject
            // 
            this.toolStripMenuItemGenerateMmiProject.Image = global::DisplayStudio2011.Properties.Resources.BuilderMMIpro;
            resources.ApplyResources(this.toolStripMenuItemGenerateMmiProject, "toolStripMenuItemGenerateMmiProject");
            this.toolStripMenuItemGenerateMmiProject.Name = "toolStripMenuItemGenerateMmiProject";
            this.toolStripMenuItemGenerateMmiProject.Click += new System.EventHandler(this.generateMMIProjectToolStripMenuItem_Click);
            // 
            // toolStripMenuItemDownloadDisplay
            // 
            this.toolStripMenuItemDownloadDisplay.Image = global::DisplayStudio2011.Properties.Resources.DownloadFromFlash;
            resources.ApplyResources(this.toolStripMenuItemDownloadDisplay, "toolStripMenuItemDownloadDisplay");
            this.toolStripMenuItemDownloadDisplay.Name = "toolStripMenuItemDownloadDisplay";
            this.toolStripMenuItemDownloadDisplay.Click += new System.EventHandler(this.toolStripMenuItemDownloadDisplay_Click);
            // 
            // toolStripMenuItemUploadDisplay
            // 
            this.toolStripMenuItemUploadDisplay.Image = global::DisplayStudio2011.Properties.Resources.UploadToFlash;
            resources.ApplyResources(this.toolStripMenuItemUploadDisplay, "toolStripMenuItemUploadDisplay");
            this.toolStripMenuItemUploadDisplay.Name = "toolStripMenuItemUploadDisplay";
            this.toolStripMenuItemUploadDisplay.Click += new System.EventHandler(this.toolStripMenuItemUploadDisplay_Click);
            // 
            // toolStripMenuItemCommunication
            // 
            this.toolStripMenuItemCommunication.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemCommunicationReset,
            this.toolStripMenuItemUploadingInProgress});
            this.toolStripMenuItemCommunication.Name = "toolStripMenuItemCommunication";
            resources.ApplyResources(this.toolStripMenuItemCommunication, "toolStripMenuItemCommunication");
            this.toolStripMenuItemCommunication.Click += new System.EventHandler(this.toolStripMenuItemCommunication_Click);
            // 
            // toolStripMenuItemCommunicationReset
            // 
            this.toolStripMenuItemCommunicationReset.Image = global::DisplayStudio2011.Properties.Resources.ResetComm;
            resources.ApplyResources(this.toolStripMenuItemCommunicationReset, "toolStripMenuItemCommunicationReset");
            this.toolStripMenuItemCommunicationReset.Name = "toolStripMenuItemCommunicationReset";
            this.toolStripMenuItemCommunicationReset.Click += new System.EventHandler(this.toolStripMenuItemCommunicationReset_Click);
            // 
            // toolStripMenuItemUploadingInProgress
            // 
            this.toolStripMenuItemUploadingInProgress.Image = global::DisplayStudio2011.Properties.Resources.red;
            resources.ApplyResources(this.toolStripMenuItemUploadingInProgress, "toolStripMenuItemUploadingInProgress");
            this.toolStripMenuItemUploadingInProgress.Name = "toolStripMenuItemUploadingInProgress";
            this.toolStripMenuItemUploadingInProgress.Click += new System.EventHandler(this.toolStripMenuItemUploadingInProgress_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // toolStripMenuItemHelp
            // 
            this.toolStripMenuItemHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemAbout});
            this.toolStripMenuItemHelp.Name = "toolStripMenuItemHelp";
            resources.ApplyResources(this.toolStripMenuItemHelp, "toolStripMenuItemHelp");
            // 
            // toolStripMenuItemAbout
            // 
            this.toolStripMenuItemAbout.Image = global::DisplayStudio2011.Properties.Resources.About;
            resources.ApplyResources(this.toolStripMenuItemAbout, "toolStripMenuItemAbout");
            this.toolStripMenuItemAbout.Name = "toolStripMenuItemAbout";
            this.toolStripMenuItemAbout.Click += new System.EventHandler(this.toolStripMenuItemAbout_Click);
            // 
            // tsbShowGrid
            // 
            this.tsbShowGrid.Checked = true;
            this.tsbShowGrid.CheckOnClick = true;
            this.tsbShowGrid.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.tsbShowGrid, "tsbShowGrid");
            this.tsbShowGrid.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            this.tsbShowGrid.Image = global::DisplayStudio2011.Properties.Resources.Grid;
            this.tsbShowGrid.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbShowGrid.Name = "tsbShowGrid";
            this.tsbShowGrid.Click += new System.EventHandler(this.tsbShowGrid_Click);
            // 
            // tsbShowRuler
            // 
            this.tsbShowRuler.Checked = true;
            this.tsbShowRuler.CheckOnClick = true;
            this.tsbShowRuler.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.tsbShowRuler, "tsbShowRuler");
            this.tsbShowRuler.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            this.tsbShowRuler.Image = global::DisplayStudio2011.Properties.Resources.Ruler;
            this.tsbShowRuler.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbShowRuler.Name = "tsbShowRuler";
            this.tsbShowRuler.Click += new System.EventHandler(this.tsbShowRuler_Click);
            // 
            // toolStripSeparator24
            // 
            this.toolStripSeparator24.Name = "toolStripSeparator24";
            resources.ApplyResources(this.toolStripSeparator24, "toolStripSeparator24");
            // 
            // tsbMultipleSelection
            // 
            this.tsbMultipleSelection.CheckOnClick = true;
            this.tsbMultipleSelection.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbMultipleSelection, "tsbMultipleSelection");
            this.tsbMultipleSelection.Image = global::DisplayStudio2011.Properties.Resources.MultipleSelection;
            this.tsbMultipleSelection.Name = "tsbMultipleSelection";
            this.tsbMultipleSelection.Click += new System.EventHandler(this.tsbMultipleSelection_Click);
            // 
            // tsbLockOrUnlockAll
            // 
            this.tsbLockOrUnlockAll.Checked = true;
            this.tsbLockOrUnlockAll.CheckOnClick = true;
            this.tsbLockOrUnlockAll.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsbLockOrUnlockAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbLockOrUnlockAll, "tsbLockOrUnlockAll");
            this.tsbLockOrUnlockAll.Image = global::DisplayStudio2011.Properties.Resources.Unlocked;
            this.tsbLockOrUnlockAll.Name = "tsbLockOrUnlockAll";
            this.tsbLockOrUnlockAll.Click += new System.EventHandler(this.tsbLockOrUnlockAll_Click);
            // 
            // toolStripSeparator25
            // 
            this.toolStripSeparator25.Name = "toolStripSeparator25";
            resources.ApplyResources(this.toolStripSeparator25, "toolStripSeparator25");
            // 
            // tsbAlwaysOnTop
            // 
            this.tsbAlwaysOnTop.Checked = true;
            this.tsbAlwaysOnTop.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsbAlwaysOnTop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            this.tsbAlwaysOnTop.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            resources.ApplyResources(this.tsbAlwaysOnTop, "tsbAlwaysOnTop");
            this.tsbAlwaysOnTop.Name = "tsbAlwaysOnTop";
            this.tsbAlwaysOnTop.Click += new System.EventHandler(this.tsbAlwaysOnTop_Click);
            // 
            // tsbDownload
            // 
            this.tsbDownload.Image = global::DisplayStudio2011.Properties.Resources.DownloadFromFlash;
            resources.ApplyResources(this.tsbDownload, "tsbDownload");
            this.tsbDownload.Name = "tsbDownload";
            this.tsbDownload.Click += new System.EventHandler(this.toolStripMenuItemDownloadDisplay_Click);
            // 
            // tsbUpload
            // 
            this.tsbUpload.Image = global::DisplayStudio2011.Properties.Resources.UploadToFlash;
            resources.ApplyResources(this.tsbUpload, "tsbUpload");
            this.tsbUpload.Name = "tsbUpload";
            this.tsbUpload.Click += new System.EventHandler(this.toolStripMenuItemUploadDisplay_Click);
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.toolStripDisplej);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.Name = "MainForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Resize += new System.EventHandler(this.MainForm_Resize);
            this.toolStripDisplej.ResumeLayout(false);
            this.toolStripDisplej.PerformLayout();
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStripDisplej;
        private System.Windows.Forms.ToolStripButton tsbNew;
        private System.Windows.Forms.ToolStripButton tsbOpen;
        private System.Windows.Forms.ToolStripButton tsbSave;
        private System.Windows.Forms.ToolStripButton tsbSaveAs;
        private System.Windows.Forms.ToolStripButton tsbUndo;
        private System.Windows.Forms.ToolStripButton tsbRedo;
        private System.Windows.Forms.ToolStripButton tsbCopy;
        private System.Windows.Forms.ToolStripButton tsbCut;
        private System.Windows.Forms.ToolStripButton tsbPaste;
        private System.Windows.Forms.ToolStripButton tsbDelete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripButton tsbPreview;
        private System.Windows.Forms.ToolStripButton tsbToBoard;
        private System.Windows.Forms.ToolStripButton tsbFromBoard;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripButton tsbHelp;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemFile;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemNew;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemOpen;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSave;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSaveAs;
        private System.Windows.Forms.ToolStripMenuItem saveTemplateToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripMenuItem projectPropertiesToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripMenuItem printToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printPreviewToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemExit;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemEdit;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemUndo;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRedo;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCut;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemPaste;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCopy;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDelete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator14;
        private System.Windows.Forms.ToolStripMenuItem sortAscendingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sortDescendingToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSelect;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRefresh;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemList;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemNewList;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemListProps;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemNext;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemPrev;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemGoto;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemProperties;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemPage;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemMedia;
        private System.Windows.Forms.ToolStripMenuItem addToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem importFromFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportCurrentMediaToFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selectAllMediaOfCurrentTypeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem duplicateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemFont;
        private System.Windows.Forms.ToolStripMenuItem sortFontsAscendingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sortFontsDescendingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAddFilter;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAddSystemCalendarFilter;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAddSystemCalendarFilter2;
        private System.Windows.Forms.ToolStripMenuItem setTabCaptionFilterMaskToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemProject;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemGenerateMmiProject;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDownloadDisplay;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemUploadDisplay;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCommunication;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCommunicationReset;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemUploadingInProgress;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemHelp;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAbout;
        private System.Windows.Forms.ToolStripButton tsbShowGrid;
        private System.Windows.Forms.ToolStripButton tsbShowRuler;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator24;
        private System.Windows.Forms.ToolStripButton tsbMultipleSelection;
        private System.Windows.Forms.ToolStripButton tsbLockOrUnlockAll;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator25;
        private System.Windows.Forms.ToolStripButton tsbAlwaysOnTop;
        private System.Windows.Forms.ToolStripButton tsbDownload;
        private System.Windows.Forms.ToolStripButton tsbUpload;
    }
}
