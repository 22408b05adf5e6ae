/*
 * Builds the editor window's controls, menus and timers, and wires their event handlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DisplayStudio2011
{

    public partial class MediaEditor : Form
    {
        /// <summary>
        /// Layout stays suspended until every control is configured, then resumes once.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MediaEditor));
            this.flpFrejmovi = new FlowLayoutPanel();
            this.splitContainerFrejmLista = new SplitContainer();
            this.btnOduzmiFrejm = new Button();
            this.btnDodajFrejm = new Button();
            this.splitContainer2 = new SplitContainer();
            this.panelCrtanjePodloga = new Panel();
            this.panelCrtanje = new Panel();
            this.panelAlatke = new Panel();
            this.panel1 = new Panel();
            this.rbOdaberiBoju = new RadioButton();
            this.btnDrugaBoja = new Button();
            this.btnPrvaBoja = new Button();
            this.btnSave = new Button();
            this.btnZoomPlus = new Button();
            this.btnZoomMinus = new Button();
            this.btnText = new Button();
            this.rbCrtaj = new RadioButton();
            this.btnRedo = new Button();
            this.rbPomeri = new RadioButton();
            this.btnUndo = new Button();
            this.rbObelezi = new RadioButton();
            this.rbPopuni = new RadioButton();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.labelFrameRate = new Label();
            this.cmbFrameRate = new ComboBox();
            this.panelPreview = new Panel();
            this.Slajder = new TrackBar();
            this.labelCurrentFrame = new Label();
            this.rbStop = new RadioButton();
            this.rbFrame = new RadioButton();
            this.rbPlay = new RadioButton();
            this.menuStrip1 = new MenuStrip();
            this.fileToolStripMenuItem = new ToolStripMenuItem();
            this.newMediaToolStripMenuItem = new ToolStripMenuItem();
            this.saveMediaToolStripMenuItem = new ToolStripMenuItem();
            this.saveMediaAsNewToolStripMenuItem = new ToolStripMenuItem();
            this.renameCurrentMediaToolStripMenuItem = new ToolStripMenuItem();
            this.deleteCurrentMediaToolStripMenuItem = new ToolStripMenuItem();
            this.importMediaToolStripMenuItem = new ToolStripMenuItem();
            this.exportMediaToolStripMenuItem = new ToolStripMenuItem();
            this.exitToolStripMenuItem = new ToolStripMenuItem();
            this.tsMediaType = new ToolStripComboBox();
            this.tsMediaElements = new ToolStripComboBox();
            this.timerFrame = new Timer(this.components);
            this.timerPlay = new Timer(this.components);
            this.splitContainerFrejmLista.Panel1.SuspendLayout();
            this.splitContainerFrejmLista.Panel2.SuspendLayout();
            this.splitContainerFrejmLista.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.panelCrtanjePodloga.SuspendLayout();
            this.panelAlatke.SuspendLayout();
            this.panel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)this.Slajder).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flpFrejmovi
            // 
            this.flpFrejmovi.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.flpFrejmovi.AutoScroll = true;
            this.flpFrejmovi.FlowDirection = FlowDirection.TopDown;
            this.flpFrejmovi.Location = new Point(0, 49);
            this.flpFrejmovi.Name = "flpFrejmovi";
            this.flpFrejmovi.Size = new Size(224, 456);
            this.flpFrejmovi.TabIndex = 6;
            this.flpFrejmovi.WrapContents = false;
            // 
            // splitContainerFrejmLista
            // 
            this.splitContainerFrejmLista.BorderStyle = BorderStyle.Fixed3D;
            this.splitContainerFrejmLista.Dock = DockStyle.Fill;
            this.splitContainerFrejmLista.FixedPanel = FixedPanel.Panel1;
            this.splitContainerFrejmLista.Location = new Point(0, 25);
            this.splitContainerFrejmLista.Name = "splitContainerFrejmLista";
            this.splitContainerFrejmLista.Panel1.Controls.Add(this.btnOduzmiFrejm);
            this.splitContainerFrejmLista.Panel1.Controls.Add(this.flpFrejmovi);
            this.splitContainerFrejmLista.Panel1.Controls.Add(this.btnDodajFrejm);
            this.splitContainerFrejmLista.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainerFrejmLista.Size = new Size(915, 509);
            this.splitContainerFrejmLista.SplitterDistance = 228;
            this.splitContainerFrejmLista.SplitterWidth = 5;
            this.splitContainerFrejmLista.TabIndex = 7;
            this.splitContainerFrejmLista.SplitterMoved += new SplitterEventHandler(this.splitContainerFrejmLista_SplitterMoved);
            // 
            // btnOduzmiFrejm
            // 
            this.btnOduzmiFrejm.BackColor = Color.White;
            this.btnOduzmiFrejm.BackgroundImage = (Image)resources.GetObject("btnOduzmiFrejm.BackgroundImage");
            this.btnOduzmiFrejm.BackgroundImageLayout = ImageLayout.Zoom;
            this.btnOduzmiFrejm.Location = new Point(49, 3);
            this.btnOduzmiFrejm.Name = "btnOduzmiFrejm";
            this.btnOduzmiFrejm.Size = new Size(40, 40);
            this.btnOduzmiFrejm.TabIndex = 24;
            this.btnOduzmiFrejm.UseVisualStyleBackColor = false;
            this.btnOduzmiFrejm.Click += new EventHandler(this.btnOduzmiFrejm_Click);
            // 
            // btnDodajFrejm
            // 
            this.btnDodajFrejm.BackColor = Color.White;
            this.btnDodajFrejm.BackgroundImage = (Image)resources.GetObject("btnDodajFrejm.BackgroundImage");
            this.btnDodajFrejm.BackgroundImageLayout = ImageLayout.Zoom;
            this.btnDodajFrejm.Location = new Point(3, 3);
            this.btnDodajFrejm.Name = "btnDodajFrejm";
            this.btnDodajFrejm.Size = new Size(40, 40);
            this.btnDodajFrejm.TabIndex = 23;
            this.btnDodajFrejm.UseVisualStyleBackColor = false;
            this.btnDodajFrejm.Click += new EventHandler(this.btnDodajFrejm_Click);
            // 
            // splitContainer2
            // 
            this.splitContainer2.BorderStyle = BorderStyle.Fixed3D;
            this.splitContainer2.Dock = DockStyle.Fill;
            this.splitContainer2.Location = new Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = Orientation.Horizontal;
            this.splitContainer2.Panel1.Controls.Add(this.panelCrtanjePodloga);
            this.splitContainer2.Panel1.Controls.Add(this.panelAlatke);
            this.splitContainer2.Panel2.Controls.Add(this.flowLayoutPanel1);
            this.splitContainer2.Panel2.Controls.Add(this.panelPreview);
            this.splitContainer2.Panel2.Controls.Add(this.Slajder);
            this.splitContainer2.Panel2.Controls.Add(this.labelCurrentFrame);
            this.splitContainer2.Panel2.Controls.Add(this.rbStop);
            this.splitContainer2.Panel2.Controls.Add(this.rbFrame);
            this.splitContainer2.Panel2.Controls.Add(this.rbPlay);
            this.splitContainer2.Size = new Size(682, 509);
            this.splitContainer2.SplitterDistance = 222;
            this.splitContainer2.TabIndex = 0;
            // 
            // panelCrtanjePodloga
            // 
            this.panelCrtanjePodloga.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panelCrtanjePodloga.AutoScroll = true;
            this.panelCrtanjePodloga.BorderStyle = BorderStyle.FixedSingle;
            this.panelCrtanjePodloga.Controls.Add(this.panelCrtanje);
            this.panelCrtanjePodloga.Location = new Point(4, 52);
            this.panelCrtanjePodloga.Name = "panelCrtanjePodloga";
            this.panelCrtanjePodloga.Size = new Size(676, 166);
            this.panelCrtanjePodloga.TabIndex = 23;
            this.panelCrtanjePodloga.Scroll += new ScrollEventHandler(this.panelCrtanjePodloga_Scroll);
            this.panelCrtanjePodloga.MouseDown += new MouseEventHandler(this.panelCrtanjePodloga_MouseDown);
            this.panelCrtanjePodloga.Resize += new EventHandler(this.panelCrtanjePodloga_Resize);
            // 
            // panelCrtanje
            // 
            this.panelCrtanje.Location = new Point(3, 2);
            this.panelCrtanje.Name = "panelCrtanje";
            this.panelCrtanje.Size = new Size(658, 144);
            this.panelCrtanje.TabIndex = 22;
            this.panelCrtanje.Paint += new PaintEventHandler(this.panelCrtanje_Paint);
            this.panelCrtanje.MouseMove += new MouseEventHandler(this.panelCrtanje_MouseMove);
            this.panelCrtanje.MouseDown += new MouseEventHandler(this.panelCrtanje_MouseDown);
            this.panelCrtanje.Resize += new EventHandler(this.panelCrtanje_Resize);
            // 
            // panelAlatke
            // 
            this.panelAlatke.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.panelAlatke.Controls.Add(this.panel1);
            this.panelAlatke.Controls.Add(this.btnSave);
            this.panelAlatke.Controls.Add(this.btnZoomPlus);
            this.panelAlatke.Controls.Add(this.btnZoomMinus);
            this.panelAlatke.Controls.Add(this.btnText);
            this.panelAlatke.Controls.Add(this.rbCrtaj);
            this.panelAlatke.Controls.Add(this.btnRedo);
            this.panelAlatke.Controls.Add(this.rbPomeri);
            this.panelAlatke.Controls.Add(this.btnUndo);
            this.panelAlatke.Controls.Add(this.rbObelezi);
            this.panelAlatke.Controls.Add(this.rbPopuni);
            this.panelAlatke.Location = new Point(1, 3);
            this.panelAlatke.Name = "panelAlatke";
            this.panelAlatke.Size = new Size(676, 45);
            this.panelAlatke.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rbOdaberiBoju);
            this.panel1.Controls.Add(this.btnDrugaBoja);
            this.panel1.Controls.Add(this.btnPrvaBoja);
            this.panel1.Location = new Point(469, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(141, 43);
            this.panel1.TabIndex = 41;
            // 
            // rbOdaberiBoju
            // 
            this.rbOdaberiBoju.Appearance = Appearance.Button;
            this.rbOdaberiBoju.BackgroundImage = (Image)resources.GetObject("rbOdaberiBoju.BackgroundImage");
            this.rbOdaberiBoju.BackgroundImageLayout = ImageLayout.Zoom;
            this.rbOdaberiBoju.Location = new Point(11, 0);
            this.rbOdaberiBoju.Name = "rbOdaberiBoju";
            this.rbOdaberiBoju.Size = new Size(40, 40);
            this.rbOdaberiBoju.TabIndex = 39;
            this.rbOdaberiBoju.TextImageRelation = TextImageRelation.ImageAboveText;
            this.rbOdaberiBoju.UseVisualStyleBackColor = true;
            this.rbOdaberiBoju.CheckedChanged += new EventHandler(this.rbOdaberiBoju_CheckedChanged);
            // 
            // btnDrugaBoja
            // 
            this.btnDrugaBoja.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnDrugaBoja.BackColor = Color.Black;
            this.btnDrugaBoja.Location = new Point(97, 0);
            this.btnDrugaBoja.Name = "btnDrugaBoja";
            this.btnDrugaBoja.Size = new Size(40, 40);
            this.btnDrugaBoja.TabIndex = 21;
            this.btnDrugaBoja.UseVisualStyleBackColor = false;
            this.btnDrugaBoja.Click += new EventHandler(this.btnDrugaBoja_Click);
            // 
            // btnPrvaBoja
            // 
            this.btnPrvaBoja.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnPrvaBoja.BackColor = Color.White;
            this.btnPrvaBoja.Location = new Point(55, 0);
            this.btnPrvaBoja.Name = "btnPrvaBoja";
            this.btnPrvaBoja.Size = new Size(40, 40);
            this.btnPrvaBoja.TabIndex = 20;
            this.btnPrvaBoja.UseVisualStyleBackColor = false;
            this.btnPrvaBoja.Click += new EventHandler(this.btnPrvaBoja_Click);
            // 
            // btnSave
            // 
            this.btnSave.Image = (Image)resources.GetObject("btnSave.Image");
            this.btnSave.Location = new Point(3, 3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(41, 40);
            this.btnSave.TabIndex = 40;
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // btnZoomPlus
            // 
            this.btnZoomPlus.BackgroundImage = (Image)resources.GetObject("btnZoomPlus.BackgroundImage");
            this.btnZoomPlus.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnZoomPlus.Location = new Point(383, 3);
            this.btnZoomPlus.Name = "btnZoomPlus";
            this.btnZoomPlus.Size = new Size(40, 40);
            this.btnZoomPlus.TabIndex = 38;
            this.btnZoomPlus.UseVisualStyleBackColor = true;
            this.btnZoomPlus.Click += new EventHandler(this.btnZoomPlus_Click);
            // 
            // btnZoomMinus
            // 
            this.btnZoomMinus.BackgroundImage = (Image)resources.GetObject("btnZoomMinus.BackgroundImage");
            this.btnZoomMinus.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnZoomMinus.Location = new Point(426, 3);
            this.btnZoomMinus.Name = "btnZoomMinus";
            this.btnZoomMinus.Size = new Size(40, 40);
            this.btnZoomMinus.TabIndex = 37;
            this.btnZoomMinus.UseVisualStyleBackColor = true;
            this.btnZoomMinus.Click += new EventHandler(this.btnZoomMinus_Click);
            // 
            // btnText
            // 
            this.btnText.BackColor = Color.White;
            this.btnText.BackgroundImage = (Image)resources.GetObject("btnText.BackgroundImage");
            this.btnText.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnText.Location = new Point(229, 3);
            this.btnText.Name = "btnText";
            this.btnText.Size = new Size(40, 40);
            this.btnText.TabIndex = 26;
            this.btnText.UseVisualStyleBackColor = false;
            this.btnText.Click += new EventHandler(this.btnText_Click);
            // 
            // rbCrtaj
            // 
            this.rbCrtaj.Appearance = Appearance.Button;
            this.rbCrtaj.BackgroundImage = (Image)resources.GetObject("rbCrtaj.BackgroundImage");
            this.rbCrtaj.BackgroundImageLayout = ImageLayout.Zoom;
            this.rbCrtaj.Checked = true;
            this.rbCrtaj.Location = new Point(50, 3);
            this.rbCrtaj.Name = "rbCrtaj";
            this.rbCrtaj.Size = new Size(40, 40);
            this.rbCrtaj.TabIndex = 17;
            this.rbCrtaj.TabStop = true;
            this.rbCrtaj.TextImageRelation = TextImageRelation.ImageAboveText;
            this.rbCrtaj.UseVisualStyleBackColor = true;
            this.rbCrtaj.CheckedChanged += new EventHandler(this.rbCrtaj_CheckedChanged);
            // 
            // btnRedo
            // 
            this.btnRedo.BackColor = Color.White;
            this.btnRedo.BackgroundImage = (Image)resources.GetObject("btnRedo.BackgroundImage");
            this.btnRedo.BackgroundImageLayout = ImageLayout.Zoom;
            this.btnRedo.Location = new Point(329, 3);
            this.btnRedo.Name = "btnRedo";
            this.btnRedo.Size = new Size(40, 40);
            this.btnRedo.TabIndex = 24;
            this.btnRedo.UseVisualStyleBackColor = false;
            this.btnRedo.Click += new EventHandler(this.btnRedo_Click);
            // 
            // rbPomeri
            // 
            this.rbPomeri.Appearance = Appearance.Button;
            this.rbPomeri.BackgroundImage = (Image)resources.GetObject("rbPomeri.BackgroundImage");
            this.rbPomeri.BackgroundImageLayout = ImageLayout.Zoom;
            this.rbPomeri.Location = new Point(184, 3);
            this.rbPomeri.Name = "rbPomeri";
            this.rbPomeri.Size = new Size(40, 40);
            this.rbPomeri.TabIndex = 16;
            this.rbPomeri.TextImageRelation = TextImageRelation.ImageAboveText;
            this.rbPomeri.UseVisualStyleBackColor = true;
            this.rbPomeri.CheckedChanged += new EventHandler(this.rbPomeri_CheckedChanged);
            // 
            // btnUndo
            // 
            this.btnUndo.BackColor = Color.White;
            this.btnUndo.BackgroundImage = (Image)resources.GetObject("btnUndo.BackgroundImage");
            this.btnUndo.BackgroundImageLayout = ImageLayout.Zoom;
            this.btnUndo.Location = new Point(284, 3);
            this.btnUndo.Name = "btnUndo";
            this.btnUndo.Size = new Size(40, 40);
            this.btnUndo.TabIndex = 23;
            this.btnUndo.UseVisualStyleBackColor = false;
            this.btnUndo.Click += new EventHandler(this.btnUndo_Click);
            // 
            // rbObelezi
            // 
            this.rbObelezi.Appearance = Appearance.Button;
            this.rbObelezi.BackgroundImage = (Image)resources.GetObject("rbObelezi.BackgroundImage");
            this.rbObelezi.BackgroundImageLayout = ImageLayout.Zoom;
            this.rbObelezi.Location = new Point(140, 3);
            this.rbObelezi.Name = "rbObelezi";
            this.rbObelezi.Size = new Size(40, 40);
            this.rbObelezi.TabIndex = 18;
            this.rbObelezi.TextImageRelation = TextImageRelation.ImageAboveText;
            this.rbObelezi.UseVisualStyleBackColor = true;
            this.rbObelezi.CheckedChanged += new EventHandler(this.rbObelezi_CheckedChanged);
            // 
            // rbPopuni
            // 
            this.rbPopuni.Appearance = Appearance.Button;
            this.rbPopuni.BackgroundImage = (Image)resources.GetObject("rbPopuni.BackgroundImage");
            this.rbPopuni.BackgroundImageLayout = ImageLayout.Zoom;
            this.rbPopuni.Location = new Point(95, 3);
            this.rbPopuni.Name = "rbPopuni";
            this.rbPopuni.Size = new Size(40, 40);
            this.rbPopuni.TabIndex = 19;
            this.rbPopuni.TextImageRelation = TextImageRelation.ImageAboveText;
            this.rbPopuni.UseVisualStyleBackColor = true;
            this.rbPopuni.CheckedChanged += new EventHandler(this.rbPopuni_CheckedChanged);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.flowLayoutPanel1.Controls.Add(this.labelFrameRate);
            this.flowLayoutPanel1.Controls.Add(this.cmbFrameRate);
            this.flowLayoutPanel1.Location = new Point(475, 240);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(200, 36);
            this.flowLayoutPanel1.TabIndex = 17;
            // 
            // labelFrameRate
            // 
            this.labelFrameRate.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.labelFrameRate.Location = new Point(3, 5);
            this.labelFrameRate.Margin = new Padding(3, 5, 3, 0);
            this.labelFrameRate.Name = "labelFrameRate";
            this.labelFrameRate.Size = new Size(88, 24);
            this.labelFrameRate.TabIndex = 15;
            this.labelFrameRate.Text = "Frame Rate (fps):";
            // 
            // cmbFrameRate
            // 
            this.cmbFrameRate.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cmbFrameRate.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbFrameRate.FormattingEnabled = true;
            this.cmbFrameRate.Items.AddRange(new object[] { "60", "30", "20", "15", "12", "10", "8", "7", "6" });
            this.cmbFrameRate.Location = new Point(97, 5);
            this.cmbFrameRate.Margin = new Padding(3, 5, 3, 3);
            this.cmbFrameRate.Name = "cmbFrameRate";
            this.cmbFrameRate.Size = new Size(86, 21);
            this.cmbFrameRate.TabIndex = 16;
            this.cmbFrameRate.SelectedIndexChanged += new EventHandler(this.cmbFrameRate_SelectedIndexChanged);
            // 
            // panelPreview
            // 
            this.panelPreview.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panelPreview.BorderStyle = BorderStyle.FixedSingle;
            this.panelPreview.Location = new Point(1, 3);
            this.panelPreview.Name = "panelPreview";
            this.panelPreview.Size = new Size(676, 189);
            this.panelPreview.TabIndex = 13;
            this.panelPreview.Paint += new PaintEventHandler(this.panelPreview_Paint);
            this.panelPreview.Resize += new EventHandler(this.panelPreview_Resize);
            // 
            // Slajder
            // 
            this.Slajder.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.Slajder.Location = new Point(1, 198);
            this.Slajder.Name = "Slajder";
            this.Slajder.Size = new Size(665, 45);
            this.Slajder.TabIndex = 12;
            this.Slajder.Scroll += new EventHandler(this.Slajder_Scroll);
            // 
            // labelCurrentFrame
            // 
            this.labelCurrentFrame.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.labelCurrentFrame.AutoSize = true;
            this.labelCurrentFrame.Location = new Point(129, 256);
            this.labelCurrentFrame.Name = "labelCurrentFrame";
            this.labelCurrentFrame.Size = new Size(39, 13);
            this.labelCurrentFrame.TabIndex = 11;
            this.labelCurrentFrame.Text = "Frame:";
            // 
            // rbStop
            // 
            this.rbStop.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.rbStop.Appearance = Appearance.Button;
            this.rbStop.AutoSize = true;
            this.rbStop.Image = (Image)resources.GetObject("rbStop.Image");
            this.rbStop.Location = new Point(87, 249);
            this.rbStop.Name = "rbStop";
            this.rbStop.Size = new Size(36, 27);
            this.rbStop.TabIndex = 10;
            this.rbStop.TabStop = true;
            this.rbStop.UseVisualStyleBackColor = true;
            this.rbStop.Click += new EventHandler(this.rbStop_Click);
            // 
            // rbFrame
            // 
            this.rbFrame.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.rbFrame.Appearance = Appearance.Button;
            this.rbFrame.AutoCheck = false;
            this.rbFrame.AutoSize = true;
            this.rbFrame.Image = (Image)resources.GetObject("rbFrame.Image");
            this.rbFrame.Location = new Point(45, 249);
            this.rbFrame.Name = "rbFrame";
            this.rbFrame.Size = new Size(36, 27);
            this.rbFrame.TabIndex = 8;
            this.rbFrame.TabStop = true;
            this.rbFrame.UseVisualStyleBackColor = true;
            this.rbFrame.Click += new EventHandler(this.rbFrame_Click);
            // 
            // rbPlay
            // 
            this.rbPlay.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.rbPlay.Appearance = Appearance.Button;
            this.rbPlay.AutoCheck = false;
            this.rbPlay.AutoSize = true;
            this.rbPlay.Image = (Image)resources.GetObject("rbPlay.Image");
            this.rbPlay.Location = new Point(3, 249);
            this.rbPlay.Name = "rbPlay";
            this.rbPlay.Size = new Size(36, 27);
            this.rbPlay.TabIndex = 7;
            this.rbPlay.TabStop = true;
            this.rbPlay.UseVisualStyleBackColor = true;
            this.rbPlay.Click += new EventHandler(this.rbPlay_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new ToolStripItem[] { this.fileToolStripMenuItem, this.tsMediaType, this.tsMediaElements });
            this.menuStrip1.Location = new Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new Size(915, 25);
            this.menuStrip1.TabIndex = 8;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.newMediaToolStripMenuItem,
                this.saveMediaToolStripMenuItem,
                this.saveMediaAsNewToolStripMenuItem,
                this.renameCurrentMediaToolStripMenuItem,
                this.deleteCurrentMediaToolStripMenuItem,
                this.importMediaToolStripMenuItem,
                this.exportMediaToolStripMenuItem,
                this.exitToolStripMenuItem });
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new Size(35, 21);
            this.fileToolStripMenuItem.Text = "File";
            this.fileToolStripMenuItem.Click += new EventHandler(this.fileToolStripMenuItem_Click);
            // 
            // newMediaToolStripMenuItem
            // 
            this.newMediaToolStripMenuItem.Name = "newMediaToolStripMenuItem";
            this.newMediaToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.N;
            this.newMediaToolStripMenuItem.Size = new Size(184, 22);
            this.newMediaToolStripMenuItem.Text = "New Media";
            this.newMediaToolStripMenuItem.Click += new EventHandler(this.newMediaToolStripMenuItem_Click);
            // 
            // saveMediaToolStripMenuItem
            // 
            this.saveMediaToolStripMenuItem.Name = "saveMediaToolStripMenuItem";
            this.saveMediaToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.S;
            this.saveMediaToolStripMenuItem.Size = new Size(184, 22);
            this.saveMediaToolStripMenuItem.Text = "Save Media";
            this.saveMediaToolStripMenuItem.Click += new EventHandler(this.saveMediaToolStripMenuItem_Click);
            // 
            // saveMediaAsNewToolStripMenuItem
            // 
            this.saveMediaAsNewToolStripMenuItem.Name = "saveMediaAsNewToolStripMenuItem";
            this.saveMediaAsNewToolStripMenuItem.Size = new Size(184, 22);
            this.saveMediaAsNewToolStripMenuItem.Text = "Save Media As New";
            this.saveMediaAsNewToolStripMenuItem.Click += new EventHandler(this.saveMediaAsNewToolStripMenuItem_Click);
            // 
            // renameCurrentMediaToolStripMenuItem
            // 
            this.renameCurrentMediaToolStripMenuItem.Name = "renameCurrentMediaToolStripMenuItem";
            this.renameCurrentMediaToolStripMenuItem.Size = new Size(184, 22);
            this.renameCurrentMediaToolStripMenuItem.Text = "Rename Current Media";
            this.renameCurrentMediaToolStripMenuItem.Click += new EventHandler(this.renameCurrentMediaToolStripMenuItem_Click);
            // 
            // deleteCurrentMediaToolStripMenuItem
            // 
            this.deleteCurrentMediaToolStripMenuItem.Name = "deleteCurrentMediaToolStripMenuItem";
            this.deleteCurrentMediaToolStripMenuItem.Size = new Size(184, 22);
            this.deleteCurrentMediaToolStripMenuItem.Text = "Delete Current Media";
            this.deleteCurrentMediaToolStripMenuItem.Click += new EventHandler(this.deleteCurrentMediaToolStripMenuItem_Click);
            // 
            // importMediaToolStripMenuItem
            // 
            this.importMediaToolStripMenuItem.Name = "importMediaToolStripMenuItem";
            this.importMediaToolStripMenuItem.Size = new Size(184, 22);
            this.importMediaToolStripMenuItem.Text = "Import Media";
            this.importMediaToolStripMenuItem.Click += new EventHandler(this.importMediaToolStripMenuItem_Click);
            // 
            // exportMediaToolStripMenuItem
            // 
            this.exportMediaToolStripMenuItem.Name = "exportMediaToolStripMenuItem";
            this.exportMediaToolStripMenuItem.Size = new Size(184, 22);
            this.exportMediaToolStripMenuItem.Text = "Export Media";
            this.exportMediaToolStripMenuItem.Click += new EventHandler(this.exportMediaToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new Size(184, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // tsMediaType
            // 
            this.tsMediaType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.tsMediaType.Name = "tsMediaType";
            this.tsMediaType.Size = new Size(121, 21);
            this.tsMediaType.ToolTipText = "Kategorija";
            this.tsMediaType.SelectedIndexChanged += new EventHandler(this.tsMediaType_SelectedIndexChanged);
            // 
            // tsMediaElements
            // 
            this.tsMediaElements.DropDownStyle = ComboBoxStyle.DropDownList;
            this.tsMediaElements.Name = "tsMediaElements";
            this.tsMediaElements.Size = new Size(121, 21);
            this.tsMediaElements.ToolTipText = "Ime fajla";
            this.tsMediaElements.SelectedIndexChanged += new EventHandler(this.tsMediaElements_SelectedIndexChanged);
            this.tsMediaElements.Click += new EventHandler(this.tsMediaElements_Click);
            // 
            // timerFrame
            // 
            this.timerFrame.Interval = 1;
            this.timerFrame.Tick += new EventHandler(this.timerFrame_Tick);
            // 
            // timerPlay
            // 
            this.timerPlay.Interval = 1;
            this.timerPlay.Tick += new EventHandler(this.timerPlay_Tick);
            // 
            // MediaEditor
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(915, 534);
            this.Controls.Add(this.splitContainerFrejmLista);
            this.Controls.Add(this.menuStrip1);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MediaEditor";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Media Editor";
            this.Load += new EventHandler(this.FrameEditor_Load);
            this.Shown += new EventHandler(this.FrameEditor_Shown);
            this.KeyPress += new KeyPressEventHandler(this.FrameEditor_KeyPress);
            this.FormClosing += new FormClosingEventHandler(this.FrameEditor_FormClosing);
            this.KeyDown += new KeyEventHandler(this.FrameEditor_KeyDown);
            this.splitContainerFrejmLista.Panel1.ResumeLayout(false);
            this.splitContainerFrejmLista.Panel2.ResumeLayout(false);
            this.splitContainerFrejmLista.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.Panel2.PerformLayout();
            this.splitContainer2.ResumeLayout(false);
            this.panelCrtanjePodloga.ResumeLayout(false);
            this.panelAlatke.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            ((ISupportInitialize)this.Slajder).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
