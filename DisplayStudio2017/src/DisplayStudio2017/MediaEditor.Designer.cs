using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
namespace DisplayStudio2017

{
	public partial class MediaEditor:Form
	{
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MediaEditor));
			this.flpFrejmovi = new System.Windows.Forms.FlowLayoutPanel();
			this.splitContainerFrejmLista = new System.Windows.Forms.SplitContainer();
			this.btnOduzmiFrejm = new System.Windows.Forms.Button();
			this.btnDodajFrejm = new System.Windows.Forms.Button();
			this.splitContainer2 = new System.Windows.Forms.SplitContainer();
			this.panelCrtanjePodloga = new System.Windows.Forms.Panel();
			this.panelCrtanje = new System.Windows.Forms.Panel();
			this.panelAlatke = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.rbOdaberiBoju = new System.Windows.Forms.RadioButton();
			this.btnDrugaBoja = new System.Windows.Forms.Button();
			this.btnPrvaBoja = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnZoomPlus = new System.Windows.Forms.Button();
			this.btnZoomMinus = new System.Windows.Forms.Button();
			this.btnText = new System.Windows.Forms.Button();
			this.rbCrtaj = new System.Windows.Forms.RadioButton();
			this.btnRedo = new System.Windows.Forms.Button();
			this.rbPomeri = new System.Windows.Forms.RadioButton();
			this.btnUndo = new System.Windows.Forms.Button();
			this.rbObelezi = new System.Windows.Forms.RadioButton();
			this.rbPopuni = new System.Windows.Forms.RadioButton();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.labelFrameRate = new System.Windows.Forms.Label();
			this.cmbFrameRate = new System.Windows.Forms.ComboBox();
			this.panelPreview = new System.Windows.Forms.Panel();
			this.Slajder = new System.Windows.Forms.TrackBar();
			this.labelCurrentFrame = new System.Windows.Forms.Label();
			this.rbStop = new System.Windows.Forms.RadioButton();
			this.rbFrame = new System.Windows.Forms.RadioButton();
			this.rbPlay = new System.Windows.Forms.RadioButton();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.newMediaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveMediaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveMediaAsNewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.renameCurrentMediaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.deleteCurrentMediaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.importMediaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.exportMediaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.tsMediaType = new System.Windows.Forms.ToolStripComboBox();
			this.tsMediaElements = new System.Windows.Forms.ToolStripComboBox();
			this.timerFrame = new System.Windows.Forms.Timer(this.components);
			this.timerPlay = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.splitContainerFrejmLista)).BeginInit();
			this.splitContainerFrejmLista.Panel1.SuspendLayout();
			this.splitContainerFrejmLista.Panel2.SuspendLayout();
			this.splitContainerFrejmLista.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
			this.splitContainer2.Panel1.SuspendLayout();
			this.splitContainer2.Panel2.SuspendLayout();
			this.splitContainer2.SuspendLayout();
			this.panelCrtanjePodloga.SuspendLayout();
			this.panelAlatke.SuspendLayout();
			this.panel1.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.Slajder)).BeginInit();
			this.menuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// flpFrejmovi
			// 
			this.flpFrejmovi.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.flpFrejmovi.AutoScroll = true;
			this.flpFrejmovi.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.flpFrejmovi.Location = new System.Drawing.Point(0, 49);
			this.flpFrejmovi.Name = "flpFrejmovi";
			this.flpFrejmovi.Size = new System.Drawing.Size(224, 454);
			this.flpFrejmovi.TabIndex = 6;
			this.flpFrejmovi.WrapContents = false;
			// 
			// splitContainerFrejmLista
			// 
			this.splitContainerFrejmLista.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.splitContainerFrejmLista.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainerFrejmLista.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainerFrejmLista.Location = new System.Drawing.Point(0, 27);
			this.splitContainerFrejmLista.Name = "splitContainerFrejmLista";
			// 
			// splitContainerFrejmLista.Panel1
			// 
			this.splitContainerFrejmLista.Panel1.Controls.Add(this.btnOduzmiFrejm);
			this.splitContainerFrejmLista.Panel1.Controls.Add(this.flpFrejmovi);
			this.splitContainerFrejmLista.Panel1.Controls.Add(this.btnDodajFrejm);
			// 
			// splitContainerFrejmLista.Panel2
			// 
			this.splitContainerFrejmLista.Panel2.Controls.Add(this.splitContainer2);
			this.splitContainerFrejmLista.Size = new System.Drawing.Size(915, 507);
			this.splitContainerFrejmLista.SplitterDistance = 228;
			this.splitContainerFrejmLista.SplitterWidth = 5;
			this.splitContainerFrejmLista.TabIndex = 7;
			this.splitContainerFrejmLista.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainerFrejmLista_SplitterMoved);
			// 
			// btnOduzmiFrejm
			// 
			this.btnOduzmiFrejm.BackColor = System.Drawing.Color.White;
			this.btnOduzmiFrejm.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnOduzmiFrejm.BackgroundImage")));
			this.btnOduzmiFrejm.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.btnOduzmiFrejm.Location = new System.Drawing.Point(49, 3);
			this.btnOduzmiFrejm.Name = "btnOduzmiFrejm";
			this.btnOduzmiFrejm.Size = new System.Drawing.Size(40, 40);
			this.btnOduzmiFrejm.TabIndex = 24;
			this.btnOduzmiFrejm.UseVisualStyleBackColor = false;
			this.btnOduzmiFrejm.Click += new System.EventHandler(this.btnOduzmiFrejm_Click);
			// 
			// btnDodajFrejm
			// 
			this.btnDodajFrejm.BackColor = System.Drawing.Color.White;
			this.btnDodajFrejm.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnDodajFrejm.BackgroundImage")));
			this.btnDodajFrejm.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.btnDodajFrejm.Location = new System.Drawing.Point(3, 3);
			this.btnDodajFrejm.Name = "btnDodajFrejm";
			this.btnDodajFrejm.Size = new System.Drawing.Size(40, 40);
			this.btnDodajFrejm.TabIndex = 23;
			this.btnDodajFrejm.UseVisualStyleBackColor = false;
			this.btnDodajFrejm.Click += new System.EventHandler(this.btnDodajFrejm_Click);
			// 
			// splitContainer2
			// 
			this.splitContainer2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer2.Location = new System.Drawing.Point(0, 0);
			this.splitContainer2.Name = "splitContainer2";
			this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer2.Panel1
			// 
			this.splitContainer2.Panel1.Controls.Add(this.panelCrtanjePodloga);
			this.splitContainer2.Panel1.Controls.Add(this.panelAlatke);
			// 
			// splitContainer2.Panel2
			// 
			this.splitContainer2.Panel2.Controls.Add(this.flowLayoutPanel1);
			this.splitContainer2.Panel2.Controls.Add(this.panelPreview);
			this.splitContainer2.Panel2.Controls.Add(this.Slajder);
			this.splitContainer2.Panel2.Controls.Add(this.labelCurrentFrame);
			this.splitContainer2.Panel2.Controls.Add(this.rbStop);
			this.splitContainer2.Panel2.Controls.Add(this.rbFrame);
			this.splitContainer2.Panel2.Controls.Add(this.rbPlay);
			this.splitContainer2.Size = new System.Drawing.Size(682, 507);
			this.splitContainer2.SplitterDistance = 221;
			this.splitContainer2.TabIndex = 0;
			// 
			// panelCrtanjePodloga
			// 
			this.panelCrtanjePodloga.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.panelCrtanjePodloga.AutoScroll = true;
			this.panelCrtanjePodloga.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelCrtanjePodloga.Controls.Add(this.panelCrtanje);
			this.panelCrtanjePodloga.Location = new System.Drawing.Point(4, 52);
			this.panelCrtanjePodloga.Name = "panelCrtanjePodloga";
			this.panelCrtanjePodloga.Size = new System.Drawing.Size(676, 165);
			this.panelCrtanjePodloga.TabIndex = 23;
			this.panelCrtanjePodloga.Scroll += new System.Windows.Forms.ScrollEventHandler(this.panelCrtanjePodloga_Scroll);
			this.panelCrtanjePodloga.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelCrtanjePodloga_MouseDown);
			this.panelCrtanjePodloga.Resize += new System.EventHandler(this.panelCrtanjePodloga_Resize);
			// 
			// panelCrtanje
			// 
			this.panelCrtanje.Location = new System.Drawing.Point(3, 2);
			this.panelCrtanje.Name = "panelCrtanje";
			this.panelCrtanje.Size = new System.Drawing.Size(658, 144);
			this.panelCrtanje.TabIndex = 22;
			this.panelCrtanje.Paint += new System.Windows.Forms.PaintEventHandler(this.panelCrtanje_Paint);
			this.panelCrtanje.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelCrtanje_MouseDown);
			this.panelCrtanje.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelCrtanje_MouseMove);
			this.panelCrtanje.Resize += new System.EventHandler(this.panelCrtanje_Resize);
			// 
			// panelAlatke
			// 
			this.panelAlatke.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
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
			this.panelAlatke.Location = new System.Drawing.Point(1, 3);
			this.panelAlatke.Name = "panelAlatke";
			this.panelAlatke.Size = new System.Drawing.Size(676, 45);
			this.panelAlatke.TabIndex = 0;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.rbOdaberiBoju);
			this.panel1.Controls.Add(this.btnDrugaBoja);
			this.panel1.Controls.Add(this.btnPrvaBoja);
			this.panel1.Location = new System.Drawing.Point(469, 3);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(141, 43);
			this.panel1.TabIndex = 41;
			// 
			// rbOdaberiBoju
			// 
			this.rbOdaberiBoju.Appearance = System.Windows.Forms.Appearance.Button;
			this.rbOdaberiBoju.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rbOdaberiBoju.BackgroundImage")));
			this.rbOdaberiBoju.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.rbOdaberiBoju.Location = new System.Drawing.Point(11, 0);
			this.rbOdaberiBoju.Name = "rbOdaberiBoju";
			this.rbOdaberiBoju.Size = new System.Drawing.Size(40, 40);
			this.rbOdaberiBoju.TabIndex = 39;
			this.rbOdaberiBoju.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.rbOdaberiBoju.UseVisualStyleBackColor = true;
			this.rbOdaberiBoju.CheckedChanged += new System.EventHandler(this.rbOdaberiBoju_CheckedChanged);
			// 
			// btnDrugaBoja
			// 
			this.btnDrugaBoja.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnDrugaBoja.BackColor = System.Drawing.Color.Black;
			this.btnDrugaBoja.Location = new System.Drawing.Point(97, 0);
			this.btnDrugaBoja.Name = "btnDrugaBoja";
			this.btnDrugaBoja.Size = new System.Drawing.Size(40, 40);
			this.btnDrugaBoja.TabIndex = 21;
			this.btnDrugaBoja.UseVisualStyleBackColor = false;
			this.btnDrugaBoja.Click += new System.EventHandler(this.btnDrugaBoja_Click);
			// 
			// btnPrvaBoja
			// 
			this.btnPrvaBoja.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnPrvaBoja.BackColor = System.Drawing.Color.White;
			this.btnPrvaBoja.Location = new System.Drawing.Point(55, 0);
			this.btnPrvaBoja.Name = "btnPrvaBoja";
			this.btnPrvaBoja.Size = new System.Drawing.Size(40, 40);
			this.btnPrvaBoja.TabIndex = 20;
			this.btnPrvaBoja.UseVisualStyleBackColor = false;
			this.btnPrvaBoja.Click += new System.EventHandler(this.btnPrvaBoja_Click);
			// 
			// btnSave
			// 
			this.btnSave.Image = ((System.Drawing.Image)(resources.GetObject("btnSave.Image")));
			this.btnSave.Location = new System.Drawing.Point(3, 3);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(41, 40);
			this.btnSave.TabIndex = 40;
			this.btnSave.UseVisualStyleBackColor = true;
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnZoomPlus
			// 
			this.btnZoomPlus.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnZoomPlus.BackgroundImage")));
			this.btnZoomPlus.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.btnZoomPlus.Location = new System.Drawing.Point(383, 3);
			this.btnZoomPlus.Name = "btnZoomPlus";
			this.btnZoomPlus.Size = new System.Drawing.Size(40, 40);
			this.btnZoomPlus.TabIndex = 38;
			this.btnZoomPlus.UseVisualStyleBackColor = true;
			this.btnZoomPlus.Click += new System.EventHandler(this.btnZoomPlus_Click);
			// 
			// btnZoomMinus
			// 
			this.btnZoomMinus.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnZoomMinus.BackgroundImage")));
			this.btnZoomMinus.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.btnZoomMinus.Location = new System.Drawing.Point(426, 3);
			this.btnZoomMinus.Name = "btnZoomMinus";
			this.btnZoomMinus.Size = new System.Drawing.Size(40, 40);
			this.btnZoomMinus.TabIndex = 37;
			this.btnZoomMinus.UseVisualStyleBackColor = true;
			this.btnZoomMinus.Click += new System.EventHandler(this.btnZoomMinus_Click);
			// 
			// btnText
			// 
			this.btnText.BackColor = System.Drawing.Color.White;
			this.btnText.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnText.BackgroundImage")));
			this.btnText.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.btnText.Location = new System.Drawing.Point(229, 3);
			this.btnText.Name = "btnText";
			this.btnText.Size = new System.Drawing.Size(40, 40);
			this.btnText.TabIndex = 26;
			this.btnText.UseVisualStyleBackColor = false;
			this.btnText.Click += new System.EventHandler(this.btnText_Click);
			// 
			// rbCrtaj
			// 
			this.rbCrtaj.Appearance = System.Windows.Forms.Appearance.Button;
			this.rbCrtaj.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rbCrtaj.BackgroundImage")));
			this.rbCrtaj.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.rbCrtaj.Checked = true;
			this.rbCrtaj.Location = new System.Drawing.Point(50, 3);
			this.rbCrtaj.Name = "rbCrtaj";
			this.rbCrtaj.Size = new System.Drawing.Size(40, 40);
			this.rbCrtaj.TabIndex = 17;
			this.rbCrtaj.TabStop = true;
			this.rbCrtaj.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.rbCrtaj.UseVisualStyleBackColor = true;
			this.rbCrtaj.CheckedChanged += new System.EventHandler(this.rbCrtaj_CheckedChanged);
			// 
			// btnRedo
			// 
			this.btnRedo.BackColor = System.Drawing.Color.White;
			this.btnRedo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnRedo.BackgroundImage")));
			this.btnRedo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.btnRedo.Location = new System.Drawing.Point(329, 3);
			this.btnRedo.Name = "btnRedo";
			this.btnRedo.Size = new System.Drawing.Size(40, 40);
			this.btnRedo.TabIndex = 24;
			this.btnRedo.UseVisualStyleBackColor = false;
			this.btnRedo.Click += new System.EventHandler(this.btnRedo_Click);
			// 
			// rbPomeri
			// 
			this.rbPomeri.Appearance = System.Windows.Forms.Appearance.Button;
			this.rbPomeri.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rbPomeri.BackgroundImage")));
			this.rbPomeri.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.rbPomeri.Location = new System.Drawing.Point(184, 3);
			this.rbPomeri.Name = "rbPomeri";
			this.rbPomeri.Size = new System.Drawing.Size(40, 40);
			this.rbPomeri.TabIndex = 16;
			this.rbPomeri.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.rbPomeri.UseVisualStyleBackColor = true;
			this.rbPomeri.CheckedChanged += new System.EventHandler(this.rbPomeri_CheckedChanged);
			// 
			// btnUndo
			// 
			this.btnUndo.BackColor = System.Drawing.Color.White;
			this.btnUndo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnUndo.BackgroundImage")));
			this.btnUndo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.btnUndo.Location = new System.Drawing.Point(284, 3);
			this.btnUndo.Name = "btnUndo";
			this.btnUndo.Size = new System.Drawing.Size(40, 40);
			this.btnUndo.TabIndex = 23;
			this.btnUndo.UseVisualStyleBackColor = false;
			this.btnUndo.Click += new System.EventHandler(this.btnUndo_Click);
			// 
			// rbObelezi
			// 
			this.rbObelezi.Appearance = System.Windows.Forms.Appearance.Button;
			this.rbObelezi.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rbObelezi.BackgroundImage")));
			this.rbObelezi.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.rbObelezi.Location = new System.Drawing.Point(140, 3);
			this.rbObelezi.Name = "rbObelezi";
			this.rbObelezi.Size = new System.Drawing.Size(40, 40);
			this.rbObelezi.TabIndex = 18;
			this.rbObelezi.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.rbObelezi.UseVisualStyleBackColor = true;
			this.rbObelezi.CheckedChanged += new System.EventHandler(this.rbObelezi_CheckedChanged);
			// 
			// rbPopuni
			// 
			this.rbPopuni.Appearance = System.Windows.Forms.Appearance.Button;
			this.rbPopuni.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rbPopuni.BackgroundImage")));
			this.rbPopuni.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.rbPopuni.Location = new System.Drawing.Point(95, 3);
			this.rbPopuni.Name = "rbPopuni";
			this.rbPopuni.Size = new System.Drawing.Size(40, 40);
			this.rbPopuni.TabIndex = 19;
			this.rbPopuni.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.rbPopuni.UseVisualStyleBackColor = true;
			this.rbPopuni.CheckedChanged += new System.EventHandler(this.rbPopuni_CheckedChanged);
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.flowLayoutPanel1.Controls.Add(this.labelFrameRate);
			this.flowLayoutPanel1.Controls.Add(this.cmbFrameRate);
			this.flowLayoutPanel1.Location = new System.Drawing.Point(475, 239);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(200, 36);
			this.flowLayoutPanel1.TabIndex = 17;
			// 
			// labelFrameRate
			// 
			this.labelFrameRate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.labelFrameRate.Location = new System.Drawing.Point(3, 5);
			this.labelFrameRate.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
			this.labelFrameRate.Name = "labelFrameRate";
			this.labelFrameRate.Size = new System.Drawing.Size(88, 24);
			this.labelFrameRate.TabIndex = 15;
			this.labelFrameRate.Text = "Frame Rate (fps):";
			// 
			// cmbFrameRate
			// 
			this.cmbFrameRate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmbFrameRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbFrameRate.FormattingEnabled = true;
			this.cmbFrameRate.Items.AddRange(new object[] {
			"60",
			"30",
			"20",
			"15",
			"12",
			"10",
			"8",
			"7",
			"6",
			"5"});
			this.cmbFrameRate.Location = new System.Drawing.Point(97, 5);
			this.cmbFrameRate.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
			this.cmbFrameRate.Name = "cmbFrameRate";
			this.cmbFrameRate.Size = new System.Drawing.Size(86, 21);
			this.cmbFrameRate.TabIndex = 16;
			this.cmbFrameRate.SelectedIndexChanged += new System.EventHandler(this.cmbFrameRate_SelectedIndexChanged);
			// 
			// panelPreview
			// 
			this.panelPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.panelPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelPreview.Location = new System.Drawing.Point(1, 3);
			this.panelPreview.Name = "panelPreview";
			this.panelPreview.Size = new System.Drawing.Size(676, 188);
			this.panelPreview.TabIndex = 13;
			this.panelPreview.Paint += new System.Windows.Forms.PaintEventHandler(this.panelPreview_Paint);
			this.panelPreview.Resize += new System.EventHandler(this.panelPreview_Resize);
			// 
			// Slajder
			// 
			this.Slajder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.Slajder.Location = new System.Drawing.Point(1, 197);
			this.Slajder.Name = "Slajder";
			this.Slajder.Size = new System.Drawing.Size(665, 45);
			this.Slajder.TabIndex = 12;
			this.Slajder.Scroll += new System.EventHandler(this.Slajder_Scroll);
			// 
			// labelCurrentFrame
			// 
			this.labelCurrentFrame.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelCurrentFrame.AutoSize = true;
			this.labelCurrentFrame.Location = new System.Drawing.Point(129, 255);
			this.labelCurrentFrame.Name = "labelCurrentFrame";
			this.labelCurrentFrame.Size = new System.Drawing.Size(39, 13);
			this.labelCurrentFrame.TabIndex = 11;
			this.labelCurrentFrame.Text = "Frame:";
			// 
			// rbStop
			// 
			this.rbStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.rbStop.Appearance = System.Windows.Forms.Appearance.Button;
			this.rbStop.AutoSize = true;
			this.rbStop.Image = ((System.Drawing.Image)(resources.GetObject("rbStop.Image")));
			this.rbStop.Location = new System.Drawing.Point(87, 248);
			this.rbStop.Name = "rbStop";
			this.rbStop.Size = new System.Drawing.Size(36, 27);
			this.rbStop.TabIndex = 10;
			this.rbStop.TabStop = true;
			this.rbStop.UseVisualStyleBackColor = true;
			this.rbStop.Click += new System.EventHandler(this.rbStop_Click);
			// 
			// rbFrame
			// 
			this.rbFrame.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.rbFrame.Appearance = System.Windows.Forms.Appearance.Button;
			this.rbFrame.AutoCheck = false;
			this.rbFrame.AutoSize = true;
			this.rbFrame.Image = ((System.Drawing.Image)(resources.GetObject("rbFrame.Image")));
			this.rbFrame.Location = new System.Drawing.Point(45, 248);
			this.rbFrame.Name = "rbFrame";
			this.rbFrame.Size = new System.Drawing.Size(36, 27);
			this.rbFrame.TabIndex = 8;
			this.rbFrame.TabStop = true;
			this.rbFrame.UseVisualStyleBackColor = true;
			this.rbFrame.Click += new System.EventHandler(this.rbFrame_Click);
			// 
			// rbPlay
			// 
			this.rbPlay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.rbPlay.Appearance = System.Windows.Forms.Appearance.Button;
			this.rbPlay.AutoCheck = false;
			this.rbPlay.AutoSize = true;
			this.rbPlay.Image = ((System.Drawing.Image)(resources.GetObject("rbPlay.Image")));
			this.rbPlay.Location = new System.Drawing.Point(3, 248);
			this.rbPlay.Name = "rbPlay";
			this.rbPlay.Size = new System.Drawing.Size(36, 27);
			this.rbPlay.TabIndex = 7;
			this.rbPlay.TabStop = true;
			this.rbPlay.UseVisualStyleBackColor = true;
			this.rbPlay.Click += new System.EventHandler(this.rbPlay_Click);
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.fileToolStripMenuItem,
			this.tsMediaType,
			this.tsMediaElements});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(915, 27);
			this.menuStrip1.TabIndex = 8;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.newMediaToolStripMenuItem,
			this.saveMediaToolStripMenuItem,
			this.saveMediaAsNewToolStripMenuItem,
			this.renameCurrentMediaToolStripMenuItem,
			this.deleteCurrentMediaToolStripMenuItem,
			this.importMediaToolStripMenuItem,
			this.exportMediaToolStripMenuItem,
			this.exitToolStripMenuItem});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 23);
			this.fileToolStripMenuItem.Text = "File";
			this.fileToolStripMenuItem.Click += new System.EventHandler(this.fileToolStripMenuItem_Click);
			// 
			// newMediaToolStripMenuItem
			// 
			this.newMediaToolStripMenuItem.Name = "newMediaToolStripMenuItem";
			this.newMediaToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
			this.newMediaToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
			this.newMediaToolStripMenuItem.Text = "New Media";
			this.newMediaToolStripMenuItem.Click += new System.EventHandler(this.newMediaToolStripMenuItem_Click);
			// 
			// saveMediaToolStripMenuItem
			// 
			this.saveMediaToolStripMenuItem.Name = "saveMediaToolStripMenuItem";
			this.saveMediaToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
			this.saveMediaToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
			this.saveMediaToolStripMenuItem.Text = "Save Media";
			this.saveMediaToolStripMenuItem.Click += new System.EventHandler(this.saveMediaToolStripMenuItem_Click);
			// 
			// saveMediaAsNewToolStripMenuItem
			// 
			this.saveMediaAsNewToolStripMenuItem.Name = "saveMediaAsNewToolStripMenuItem";
			this.saveMediaAsNewToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
			this.saveMediaAsNewToolStripMenuItem.Text = "Save Media As New";
			this.saveMediaAsNewToolStripMenuItem.Click += new System.EventHandler(this.saveMediaAsNewToolStripMenuItem_Click);
			// 
			// renameCurrentMediaToolStripMenuItem
			// 
			this.renameCurrentMediaToolStripMenuItem.Name = "renameCurrentMediaToolStripMenuItem";
			this.renameCurrentMediaToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
			this.renameCurrentMediaToolStripMenuItem.Text = "Rename Current Media";
			this.renameCurrentMediaToolStripMenuItem.Click += new System.EventHandler(this.renameCurrentMediaToolStripMenuItem_Click);
			// 
			// deleteCurrentMediaToolStripMenuItem
			// 
			this.deleteCurrentMediaToolStripMenuItem.Name = "deleteCurrentMediaToolStripMenuItem";
			this.deleteCurrentMediaToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
			this.deleteCurrentMediaToolStripMenuItem.Text = "Delete Current Media";
			this.deleteCurrentMediaToolStripMenuItem.Click += new System.EventHandler(this.deleteCurrentMediaToolStripMenuItem_Click);
			// 
			// importMediaToolStripMenuItem
			// 
			this.importMediaToolStripMenuItem.Name = "importMediaToolStripMenuItem";
			this.importMediaToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
			this.importMediaToolStripMenuItem.Text = "Import Media";
			this.importMediaToolStripMenuItem.Click += new System.EventHandler(this.importMediaToolStripMenuItem_Click);
			// 
			// exportMediaToolStripMenuItem
			// 
			this.exportMediaToolStripMenuItem.Name = "exportMediaToolStripMenuItem";
			this.exportMediaToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
			this.exportMediaToolStripMenuItem.Text = "Export Media";
			this.exportMediaToolStripMenuItem.Click += new System.EventHandler(this.exportMediaToolStripMenuItem_Click);
			// 
			// exitToolStripMenuItem
			// 
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			this.exitToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
			this.exitToolStripMenuItem.Text = "Exit";
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
			// 
			// tsMediaType
			// 
			this.tsMediaType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.tsMediaType.Name = "tsMediaType";
			this.tsMediaType.Size = new System.Drawing.Size(121, 23);
			this.tsMediaType.ToolTipText = "Kategorija";
			this.tsMediaType.SelectedIndexChanged += new System.EventHandler(this.tsMediaType_SelectedIndexChanged);
			// 
			// tsMediaElements
			// 
			this.tsMediaElements.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.tsMediaElements.Name = "tsMediaElements";
			this.tsMediaElements.Size = new System.Drawing.Size(121, 23);
			this.tsMediaElements.ToolTipText = "Ime fajla";
			this.tsMediaElements.SelectedIndexChanged += new System.EventHandler(this.tsMediaElements_SelectedIndexChanged);
			this.tsMediaElements.Click += new System.EventHandler(this.tsMediaElements_Click);
			// 
			// timerFrame
			// 
			this.timerFrame.Interval = 1;
			this.timerFrame.Tick += new System.EventHandler(this.timerFrame_Tick);
			// 
			// timerPlay
			// 
			this.timerPlay.Interval = 1;
			this.timerPlay.Tick += new System.EventHandler(this.timerPlay_Tick);
			// 
			// MediaEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(915, 534);
			this.Controls.Add(this.splitContainerFrejmLista);
			this.Controls.Add(this.menuStrip1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "MediaEditor";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Media Editor";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrameEditor_FormClosing);
			this.Load += new System.EventHandler(this.FrameEditor_Load);
			this.Shown += new System.EventHandler(this.FrameEditor_Shown);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrameEditor_KeyDown);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrameEditor_KeyPress);
			this.splitContainerFrejmLista.Panel1.ResumeLayout(false);
			this.splitContainerFrejmLista.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainerFrejmLista)).EndInit();
			this.splitContainerFrejmLista.ResumeLayout(false);
			this.splitContainer2.Panel1.ResumeLayout(false);
			this.splitContainer2.Panel2.ResumeLayout(false);
			this.splitContainer2.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
			this.splitContainer2.ResumeLayout(false);
			this.panelCrtanjePodloga.ResumeLayout(false);
			this.panelAlatke.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.flowLayoutPanel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.Slajder)).EndInit();
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
