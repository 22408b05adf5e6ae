/*
 * Builds the text-properties dialog: a scrollable preview above grouped editing controls, with
 * their events wired to handlers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace DisplayStudio2017
{
    public partial class PropText : Form
    {
        /// <summary>
        /// BeginInit/EndInit bracket the numeric boxes, so values are checked against Minimum and
        /// Maximum only once setup ends.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropText));
            this.panelPodloga = new System.Windows.Forms.Panel();
            this.cbRollAndStop = new System.Windows.Forms.CheckBox();
            this.gbCenterObject = new System.Windows.Forms.GroupBox();
            this.btnCenterObject = new System.Windows.Forms.Button();
            this.gbZoom = new System.Windows.Forms.GroupBox();
            this.btnZoomPlus = new System.Windows.Forms.Button();
            this.btnZoomMinus = new System.Windows.Forms.Button();
            this.gbText = new System.Windows.Forms.GroupBox();
            this.btnLinija = new System.Windows.Forms.Button();
            this.btnTemperatura = new System.Windows.Forms.Button();
            this.flowLayoutPanel13 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnUkloniTekst = new System.Windows.Forms.Button();
            this.cmbObjects = new System.Windows.Forms.ComboBox();
            this.btnDatum = new System.Windows.Forms.Button();
            this.btnVreme = new System.Windows.Forms.Button();
            this.btnCrtajTekst = new System.Windows.Forms.Button();
            this.gbBackground = new System.Windows.Forms.GroupBox();
            this.btnAddBackground = new System.Windows.Forms.Button();
            this.btnRemoveBackground = new System.Windows.Forms.Button();
            this.gbPanelObjectProperties = new System.Windows.Forms.GroupBox();
            this.flpTextColor = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.btnTextColor = new System.Windows.Forms.Button();
            this.numTextColor = new System.Windows.Forms.NumericUpDown();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tbTextObjekta = new System.Windows.Forms.TextBox();
            this.labelText = new System.Windows.Forms.Label();
            this.flowLayoutPanel12 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelRollingType = new System.Windows.Forms.Label();
            this.cmbRollingType = new System.Windows.Forms.ComboBox();
            this.cmbFormatDatum = new System.Windows.Forms.ComboBox();
            this.cmbFormatTemperatura = new System.Windows.Forms.ComboBox();
            this.flowLayoutPanel11 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelRollingSpeed = new System.Windows.Forms.Label();
            this.cmbRollingSpeed = new System.Windows.Forms.ComboBox();
            this.cmbFormatVreme = new System.Windows.Forms.ComboBox();
            this.flowLayoutPanel5 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelFont = new System.Windows.Forms.Label();
            this.cmbFont = new System.Windows.Forms.ComboBox();
            this.flowLayoutPanel7 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelLeft = new System.Windows.Forms.Label();
            this.numLeft = new System.Windows.Forms.NumericUpDown();
            this.flowLayoutPanel8 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelTop = new System.Windows.Forms.Label();
            this.numTop = new System.Windows.Forms.NumericUpDown();
            this.flowLayoutPanel9 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelBlinking = new System.Windows.Forms.Label();
            this.cbBlinking = new System.Windows.Forms.CheckBox();
            this.flowLayoutPanel6 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelZoom = new System.Windows.Forms.Label();
            this.numZoom = new System.Windows.Forms.NumericUpDown();
            this.flowLayoutPanel10 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelRolling = new System.Windows.Forms.Label();
            this.cbRolling = new System.Windows.Forms.CheckBox();
            this.gbPanelProperties = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelLoop = new System.Windows.Forms.Label();
            this.numLoop = new System.Windows.Forms.NumericUpDown();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelTextDisplayObjectName = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelLoopAfterWipe = new System.Windows.Forms.Label();
            this.cbLoopAfterWipe = new System.Windows.Forms.CheckBox();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelDuration = new System.Windows.Forms.Label();
            this.numFreeze = new System.Windows.Forms.NumericUpDown();
            this.labelTenofSecond = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.panelPreview = new System.Windows.Forms.Panel();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.panelPreviewPodloga = new System.Windows.Forms.Panel();
            this.panelPodloga.SuspendLayout();
            this.gbCenterObject.SuspendLayout();
            this.gbZoom.SuspendLayout();
            this.gbText.SuspendLayout();
            this.flowLayoutPanel13.SuspendLayout();
            this.gbBackground.SuspendLayout();
            this.gbPanelObjectProperties.SuspendLayout();
            this.flpTextColor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numTextColor)).BeginInit();
            this.flowLayoutPanel12.SuspendLayout();
            this.flowLayoutPanel11.SuspendLayout();
            this.flowLayoutPanel5.SuspendLayout();
            this.flowLayoutPanel7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numLeft)).BeginInit();
            this.flowLayoutPanel8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numTop)).BeginInit();
            this.flowLayoutPanel9.SuspendLayout();
            this.flowLayoutPanel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numZoom)).BeginInit();
            this.flowLayoutPanel10.SuspendLayout();
            this.gbPanelProperties.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numLoop)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel4.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numFreeze)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.panelPreviewPodloga.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelPodloga
            // 
            this.panelPodloga.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelPodloga.BackColor = System.Drawing.Color.Transparent;
            this.panelPodloga.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelPodloga.Controls.Add(this.cbRollAndStop);
            this.panelPodloga.Controls.Add(this.cbLoopAfterWipe);
            this.panelPodloga.Controls.Add(this.gbCenterObject);
            this.panelPodloga.Controls.Add(this.gbZoom);
            this.panelPodloga.Controls.Add(this.gbText);
            this.panelPodloga.Controls.Add(this.gbBackground);
            this.panelPodloga.Controls.Add(this.gbPanelObjectProperties);
            this.panelPodloga.Controls.Add(this.gbPanelProperties);
            this.panelPodloga.Location = new System.Drawing.Point(1, 208);
            this.panelPodloga.Name = "panelPodloga";
            this.panelPodloga.Size = new System.Drawing.Size(572, 434);
            this.panelPodloga.TabIndex = 5;
            // 
            // cbRollAndStop
            // 
            this.cbRollAndStop.AutoSize = true;
            this.cbRollAndStop.Location = new System.Drawing.Point(268, 223);
            this.cbRollAndStop.Name = "cbRollAndStop";
            this.cbRollAndStop.Size = new System.Drawing.Size(88, 17);
            this.cbRollAndStop.TabIndex = 47;
            this.cbRollAndStop.Text = "Roll and stop";
            this.cbRollAndStop.UseVisualStyleBackColor = true;
            this.cbRollAndStop.Visible = false;
            this.cbRollAndStop.CheckedChanged += new System.EventHandler(this.cbRollAndStop_CheckedChanged);
            // 
            // gbCenterObject
            // 
            this.gbCenterObject.Controls.Add(this.btnCenterObject);
            this.gbCenterObject.Location = new System.Drawing.Point(359, 3);
            this.gbCenterObject.Name = "gbCenterObject";
            this.gbCenterObject.Size = new System.Drawing.Size(101, 67);
            this.gbCenterObject.TabIndex = 38;
            this.gbCenterObject.TabStop = false;
            this.gbCenterObject.Text = "Center Object";
            // 
            // btnCenterObject
            // 
            this.btnCenterObject.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnCenterObject.BackgroundImage")));
            this.btnCenterObject.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnCenterObject.Location = new System.Drawing.Point(32, 19);
            this.btnCenterObject.Name = "btnCenterObject";
            this.btnCenterObject.Size = new System.Drawing.Size(40, 40);
            this.btnCenterObject.TabIndex = 44;
            this.btnCenterObject.UseVisualStyleBackColor = true;
            this.btnCenterObject.Click += new System.EventHandler(this.btnCenterObject_Click);
            // 
            // gbZoom
            // 
            this.gbZoom.Controls.Add(this.btnZoomPlus);
            this.gbZoom.Controls.Add(this.btnZoomMinus);
            this.gbZoom.Location = new System.Drawing.Point(466, 3);
            this.gbZoom.Name = "gbZoom";
            this.gbZoom.Size = new System.Drawing.Size(102, 67);
            this.gbZoom.TabIndex = 38;
            this.gbZoom.TabStop = false;
            this.gbZoom.Text = "Zoom";
            // 
            // btnZoomPlus
            // 
            this.btnZoomPlus.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnZoomPlus.BackgroundImage")));
            this.btnZoomPlus.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnZoomPlus.Location = new System.Drawing.Point(10, 19);
            this.btnZoomPlus.Name = "btnZoomPlus";
            this.btnZoomPlus.Size = new System.Drawing.Size(40, 40);
            this.btnZoomPlus.TabIndex = 36;
            this.btnZoomPlus.UseVisualStyleBackColor = true;
            this.btnZoomPlus.Click += new System.EventHandler(this.btnZoomPlus_Click);
            // 
            // btnZoomMinus
            // 
            this.btnZoomMinus.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnZoomMinus.BackgroundImage")));
            this.btnZoomMinus.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnZoomMinus.Location = new System.Drawing.Point(56, 19);
            this.btnZoomMinus.Name = "btnZoomMinus";
            this.btnZoomMinus.Size = new System.Drawing.Size(40, 40);
            this.btnZoomMinus.TabIndex = 35;
            this.btnZoomMinus.UseVisualStyleBackColor = true;
            this.btnZoomMinus.Click += new System.EventHandler(this.btnZoomMinus_Click);
            // 
            // gbText
            // 
            this.gbText.Controls.Add(this.btnLinija);
            this.gbText.Controls.Add(this.btnTemperatura);
            this.gbText.Controls.Add(this.flowLayoutPanel13);
            this.gbText.Controls.Add(this.btnDatum);
            this.gbText.Controls.Add(this.btnVreme);
            this.gbText.Controls.Add(this.btnCrtajTekst);
            this.gbText.Location = new System.Drawing.Point(251, 76);
            this.gbText.Name = "gbText";
            this.gbText.Size = new System.Drawing.Size(248, 134);
            this.gbText.TabIndex = 38;
            this.gbText.TabStop = false;
            this.gbText.Text = "Add/Remove Object";
            // 
            // btnLinija
            // 
            this.btnLinija.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnLinija.BackgroundImage")));
            this.btnLinija.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnLinija.Location = new System.Drawing.Point(202, 80);
            this.btnLinija.Name = "btnLinija";
            this.btnLinija.Size = new System.Drawing.Size(40, 40);
            this.btnLinija.TabIndex = 43;
            this.btnLinija.UseVisualStyleBackColor = true;
            this.btnLinija.Click += new System.EventHandler(this.btnLinija_Click);
            // 
            // btnTemperatura
            // 
            this.btnTemperatura.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnTemperatura.BackgroundImage")));
            this.btnTemperatura.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnTemperatura.Location = new System.Drawing.Point(157, 80);
            this.btnTemperatura.Name = "btnTemperatura";
            this.btnTemperatura.Size = new System.Drawing.Size(40, 40);
            this.btnTemperatura.TabIndex = 42;
            this.btnTemperatura.UseVisualStyleBackColor = true;
            this.btnTemperatura.Click += new System.EventHandler(this.btnTemperatura_Click);
            // 
            // flowLayoutPanel13
            // 
            this.flowLayoutPanel13.Controls.Add(this.btnUkloniTekst);
            this.flowLayoutPanel13.Controls.Add(this.cmbObjects);
            this.flowLayoutPanel13.Location = new System.Drawing.Point(36, 19);
            this.flowLayoutPanel13.Name = "flowLayoutPanel13";
            this.flowLayoutPanel13.Size = new System.Drawing.Size(206, 52);
            this.flowLayoutPanel13.TabIndex = 51;
            // 
            // btnUkloniTekst
            // 
            this.btnUkloniTekst.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnUkloniTekst.BackgroundImage")));
            this.btnUkloniTekst.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnUkloniTekst.Location = new System.Drawing.Point(3, 3);
            this.btnUkloniTekst.Name = "btnUkloniTekst";
            this.btnUkloniTekst.Size = new System.Drawing.Size(40, 40);
            this.btnUkloniTekst.TabIndex = 38;
            this.btnUkloniTekst.UseVisualStyleBackColor = true;
            this.btnUkloniTekst.Click += new System.EventHandler(this.btnUkloniTekst_Click);
            // 
            // cmbObjects
            // 
            this.cmbObjects.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbObjects.DropDownWidth = 200;
            this.cmbObjects.FormattingEnabled = true;
            this.cmbObjects.Location = new System.Drawing.Point(49, 3);
            this.cmbObjects.Name = "cmbObjects";
            this.cmbObjects.Size = new System.Drawing.Size(142, 21);
            this.cmbObjects.TabIndex = 39;
            this.cmbObjects.SelectedIndexChanged += new System.EventHandler(this.cmbObjects_SelectedIndexChanged);
            // 
            // btnDatum
            // 
            this.btnDatum.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnDatum.BackgroundImage")));
            this.btnDatum.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnDatum.Location = new System.Drawing.Point(111, 80);
            this.btnDatum.Name = "btnDatum";
            this.btnDatum.Size = new System.Drawing.Size(40, 40);
            this.btnDatum.TabIndex = 41;
            this.btnDatum.UseVisualStyleBackColor = true;
            this.btnDatum.Click += new System.EventHandler(this.btnDatum_Click);
            // 
            // btnVreme
            // 
            this.btnVreme.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnVreme.BackgroundImage")));
            this.btnVreme.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnVreme.Location = new System.Drawing.Point(65, 80);
            this.btnVreme.Name = "btnVreme";
            this.btnVreme.Size = new System.Drawing.Size(40, 40);
            this.btnVreme.TabIndex = 40;
            this.btnVreme.UseVisualStyleBackColor = true;
            this.btnVreme.Click += new System.EventHandler(this.btnVreme_Click);
            // 
            // btnCrtajTekst
            // 
            this.btnCrtajTekst.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnCrtajTekst.BackgroundImage")));
            this.btnCrtajTekst.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnCrtajTekst.Location = new System.Drawing.Point(19, 80);
            this.btnCrtajTekst.Name = "btnCrtajTekst";
            this.btnCrtajTekst.Size = new System.Drawing.Size(40, 40);
            this.btnCrtajTekst.TabIndex = 34;
            this.btnCrtajTekst.UseVisualStyleBackColor = true;
            this.btnCrtajTekst.Click += new System.EventHandler(this.btnCrtajTekst_Click);
            // 
            // gbBackground
            // 
            this.gbBackground.Controls.Add(this.btnAddBackground);
            this.gbBackground.Controls.Add(this.btnRemoveBackground);
            this.gbBackground.Location = new System.Drawing.Point(251, 3);
            this.gbBackground.Name = "gbBackground";
            this.gbBackground.Size = new System.Drawing.Size(102, 67);
            this.gbBackground.TabIndex = 37;
            this.gbBackground.TabStop = false;
            this.gbBackground.Text = "Background";
            // 
            // btnAddBackground
            // 
            this.btnAddBackground.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnAddBackground.BackgroundImage")));
            this.btnAddBackground.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnAddBackground.Location = new System.Drawing.Point(6, 19);
            this.btnAddBackground.Name = "btnAddBackground";
            this.btnAddBackground.Size = new System.Drawing.Size(40, 40);
            this.btnAddBackground.TabIndex = 26;
            this.btnAddBackground.UseVisualStyleBackColor = true;
            this.btnAddBackground.Click += new System.EventHandler(this.btnAddBackground_Click);
            // 
            // btnRemoveBackground
            // 
            this.btnRemoveBackground.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnRemoveBackground.BackgroundImage")));
            this.btnRemoveBackground.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnRemoveBackground.Location = new System.Drawing.Point(52, 20);
            this.btnRemoveBackground.Name = "btnRemoveBackground";
            this.btnRemoveBackground.Size = new System.Drawing.Size(40, 40);
            this.btnRemoveBackground.TabIndex = 27;
            this.btnRemoveBackground.UseVisualStyleBackColor = true;
            this.btnRemoveBackground.Click += new System.EventHandler(this.btnRemoveBackground_Click);
            // 
            // gbPanelObjectProperties
            // 
            this.gbPanelObjectProperties.Controls.Add(this.flpTextColor);
            this.gbPanelObjectProperties.Controls.Add(this.tbTextObjekta);
            this.gbPanelObjectProperties.Controls.Add(this.labelText);
            this.gbPanelObjectProperties.Controls.Add(this.flowLayoutPanel12);
            this.gbPanelObjectProperties.Controls.Add(this.cmbFormatDatum);
            this.gbPanelObjectProperties.Controls.Add(this.cmbFormatTemperatura);
            this.gbPanelObjectProperties.Controls.Add(this.flowLayoutPanel11);
            this.gbPanelObjectProperties.Controls.Add(this.cmbFormatVreme);
            this.gbPanelObjectProperties.Controls.Add(this.flowLayoutPanel5);
            this.gbPanelObjectProperties.Controls.Add(this.flowLayoutPanel7);
            this.gbPanelObjectProperties.Controls.Add(this.flowLayoutPanel8);
            this.gbPanelObjectProperties.Controls.Add(this.flowLayoutPanel9);
            this.gbPanelObjectProperties.Controls.Add(this.flowLayoutPanel6);
            this.gbPanelObjectProperties.Controls.Add(this.flowLayoutPanel10);
            this.gbPanelObjectProperties.Location = new System.Drawing.Point(3, 136);
            this.gbPanelObjectProperties.Name = "gbPanelObjectProperties";
            this.gbPanelObjectProperties.Size = new System.Drawing.Size(242, 291);
            this.gbPanelObjectProperties.TabIndex = 35;
            this.gbPanelObjectProperties.TabStop = false;
            this.gbPanelObjectProperties.Text = "Object Properties";
            this.gbPanelObjectProperties.Visible = false;
            // 
            // flpTextColor
            // 
            this.flpTextColor.Controls.Add(this.label1);
            this.flpTextColor.Controls.Add(this.btnTextColor);
            this.flpTextColor.Controls.Add(this.numTextColor);
            this.flpTextColor.Location = new System.Drawing.Point(0, 250);
            this.flpTextColor.Name = "flpTextColor";
            this.flpTextColor.Size = new System.Drawing.Size(237, 26);
            this.flpTextColor.TabIndex = 52;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, 5);
            this.label1.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(93, 17);
            this.label1.TabIndex = 29;
            this.label1.Text = "Text Color:";
            // 
            // btnTextColor
            // 
            this.btnTextColor.Location = new System.Drawing.Point(102, 3);
            this.btnTextColor.Name = "btnTextColor";
            this.btnTextColor.Size = new System.Drawing.Size(37, 23);
            this.btnTextColor.TabIndex = 31;
            this.btnTextColor.UseVisualStyleBackColor = true;
            this.btnTextColor.Click += new System.EventHandler(this.btnTextColor_Click);
            // 
            // numTextColor
            // 
            this.numTextColor.ContextMenuStrip = this.contextMenuStrip1;
            this.numTextColor.Location = new System.Drawing.Point(145, 3);
            this.numTextColor.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numTextColor.Name = "numTextColor";
            this.numTextColor.Size = new System.Drawing.Size(40, 20);
            this.numTextColor.TabIndex = 30;
            this.numTextColor.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numTextColor.Value = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numTextColor.Visible = false;
            this.numTextColor.ValueChanged += new System.EventHandler(this.numTextColor_ValueChanged);
            this.numTextColor.Enter += new System.EventHandler(this.numTextColor_Enter);
            this.numTextColor.Leave += new System.EventHandler(this.numTextColor_Leave);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // tbTextObjekta
            // 
            this.tbTextObjekta.Location = new System.Drawing.Point(65, 16);
            this.tbTextObjekta.Multiline = true;
            this.tbTextObjekta.Name = "tbTextObjekta";
            this.tbTextObjekta.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbTextObjekta.Size = new System.Drawing.Size(161, 23);
            this.tbTextObjekta.TabIndex = 36;
            this.tbTextObjekta.Text = "Text";
            this.tbTextObjekta.Visible = false;
            this.tbTextObjekta.TextChanged += new System.EventHandler(this.tbTextObjekta_TextChanged);
            this.tbTextObjekta.Enter += new System.EventHandler(this.tbTextObjekta_Enter);
            this.tbTextObjekta.Leave += new System.EventHandler(this.tbTextObjekta_Leave);
            this.tbTextObjekta.Validating += new System.ComponentModel.CancelEventHandler(this.tbTextObjekta_Validating);
            // 
            // labelText
            // 
            this.labelText.Location = new System.Drawing.Point(3, 20);
            this.labelText.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.labelText.Name = "labelText";
            this.labelText.Size = new System.Drawing.Size(56, 19);
            this.labelText.TabIndex = 37;
            this.labelText.Text = "Text:";
            this.labelText.Visible = false;
            // 
            // flowLayoutPanel12
            // 
            this.flowLayoutPanel12.Controls.Add(this.labelRollingType);
            this.flowLayoutPanel12.Controls.Add(this.cmbRollingType);
            this.flowLayoutPanel12.Location = new System.Drawing.Point(0, 224);
            this.flowLayoutPanel12.Name = "flowLayoutPanel12";
            this.flowLayoutPanel12.Size = new System.Drawing.Size(237, 26);
            this.flowLayoutPanel12.TabIndex = 50;
            // 
            // labelRollingType
            // 
            this.labelRollingType.Location = new System.Drawing.Point(3, 5);
            this.labelRollingType.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.labelRollingType.Name = "labelRollingType";
            this.labelRollingType.Size = new System.Drawing.Size(93, 17);
            this.labelRollingType.TabIndex = 29;
            this.labelRollingType.Text = "Rolling Type:";
            // 
            // cmbRollingType
            // 
            this.cmbRollingType.ContextMenuStrip = this.contextMenuStrip1;
            this.cmbRollingType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRollingType.DropDownWidth = 200;
            this.cmbRollingType.FormattingEnabled = true;
            this.cmbRollingType.Items.AddRange(new object[] {
            "Right to left",
            "Left to right",
            "Up to down",
            "Down to up",
            "UpRight Diagonal",
            "UpLeft Diagonal",
            "DownRight Diagonal",
            "DownLeft Diagonal"});
            this.cmbRollingType.Location = new System.Drawing.Point(102, 3);
            this.cmbRollingType.Name = "cmbRollingType";
            this.cmbRollingType.Size = new System.Drawing.Size(121, 21);
            this.cmbRollingType.TabIndex = 30;
            this.cmbRollingType.SelectedIndexChanged += new System.EventHandler(this.cmbRollingType_SelectedIndexChanged);
            // 
            // cmbFormatDatum
            // 
            this.cmbFormatDatum.ContextMenuStrip = this.contextMenuStrip1;
            this.cmbFormatDatum.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFormatDatum.FormattingEnabled = true;
            this.cmbFormatDatum.Items.AddRange(new object[] {
            "dd.mon",
            "dd.MM.",
            "dd.MM.yy",
            "dd.MM.yyyy",
            "dd",
            "MM",
            "mon",
            "yy",
            "yyyy",
            "ND",
            "NM"});
            this.cmbFormatDatum.Location = new System.Drawing.Point(65, 16);
            this.cmbFormatDatum.Name = "cmbFormatDatum";
            this.cmbFormatDatum.Size = new System.Drawing.Size(160, 21);
            this.cmbFormatDatum.TabIndex = 39;
            this.cmbFormatDatum.Visible = false;
            this.cmbFormatDatum.SelectedIndexChanged += new System.EventHandler(this.cmbFormatDatum_SelectedIndexChanged);
            // 
            // cmbFormatTemperatura
            // 
            this.cmbFormatTemperatura.ContextMenuStrip = this.contextMenuStrip1;
            this.cmbFormatTemperatura.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFormatTemperatura.FormattingEnabled = true;
            this.cmbFormatTemperatura.Items.AddRange(new object[] {
            "nn°C",
            "nn°F"});
            this.cmbFormatTemperatura.Location = new System.Drawing.Point(65, 16);
            this.cmbFormatTemperatura.Name = "cmbFormatTemperatura";
            this.cmbFormatTemperatura.Size = new System.Drawing.Size(160, 21);
            this.cmbFormatTemperatura.TabIndex = 40;
            this.cmbFormatTemperatura.Visible = false;
            this.cmbFormatTemperatura.SelectedIndexChanged += new System.EventHandler(this.cmbFormatTemperatura_SelectedIndexChanged);
            // 
            // flowLayoutPanel11
            // 
            this.flowLayoutPanel11.Controls.Add(this.labelRollingSpeed);
            this.flowLayoutPanel11.Controls.Add(this.cmbRollingSpeed);
            this.flowLayoutPanel11.Location = new System.Drawing.Point(0, 198);
            this.flowLayoutPanel11.Name = "flowLayoutPanel11";
            this.flowLayoutPanel11.Size = new System.Drawing.Size(237, 26);
            this.flowLayoutPanel11.TabIndex = 49;
            // 
            // labelRollingSpeed
            // 
            this.labelRollingSpeed.Location = new System.Drawing.Point(3, 5);
            this.labelRollingSpeed.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.labelRollingSpeed.Name = "labelRollingSpeed";
            this.labelRollingSpeed.Size = new System.Drawing.Size(93, 18);
            this.labelRollingSpeed.TabIndex = 31;
            this.labelRollingSpeed.Text = "Rolling Speed:";
            // 
            // cmbRollingSpeed
            // 
            this.cmbRollingSpeed.ContextMenuStrip = this.contextMenuStrip1;
            this.cmbRollingSpeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRollingSpeed.FormattingEnabled = true;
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
            this.cmbRollingSpeed.Location = new System.Drawing.Point(102, 3);
            this.cmbRollingSpeed.Name = "cmbRollingSpeed";
            this.cmbRollingSpeed.Size = new System.Drawing.Size(121, 21);
            this.cmbRollingSpeed.TabIndex = 32;
            this.cmbRollingSpeed.SelectedIndexChanged += new System.EventHandler(this.cmbRollingSpeed_SelectedIndexChanged);
            // 
            // cmbFormatVreme
            // 
            this.cmbFormatVreme.ContextMenuStrip = this.contextMenuStrip1;
            this.cmbFormatVreme.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFormatVreme.FormattingEnabled = true;
            this.cmbFormatVreme.Items.AddRange(new object[] {
            "HH:mm:ss",
            "HH:mm",
            "HH mm",
            "hh:mm AM",
            "hh mm AM",
            "Nh",
            "Nm",
            "Ns"});
            this.cmbFormatVreme.Location = new System.Drawing.Point(65, 16);
            this.cmbFormatVreme.Name = "cmbFormatVreme";
            this.cmbFormatVreme.Size = new System.Drawing.Size(161, 21);
            this.cmbFormatVreme.TabIndex = 41;
            this.cmbFormatVreme.Visible = false;
            this.cmbFormatVreme.SelectedIndexChanged += new System.EventHandler(this.cmbFormatVreme_SelectedIndexChanged);
            // 
            // flowLayoutPanel5
            // 
            this.flowLayoutPanel5.Controls.Add(this.labelFont);
            this.flowLayoutPanel5.Controls.Add(this.cmbFont);
            this.flowLayoutPanel5.Location = new System.Drawing.Point(0, 42);
            this.flowLayoutPanel5.Name = "flowLayoutPanel5";
            this.flowLayoutPanel5.Size = new System.Drawing.Size(237, 26);
            this.flowLayoutPanel5.TabIndex = 43;
            // 
            // labelFont
            // 
            this.labelFont.Location = new System.Drawing.Point(3, 5);
            this.labelFont.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.labelFont.Name = "labelFont";
            this.labelFont.Size = new System.Drawing.Size(56, 17);
            this.labelFont.TabIndex = 24;
            this.labelFont.Text = "Font:";
            // 
            // cmbFont
            // 
            this.cmbFont.ContextMenuStrip = this.contextMenuStrip1;
            this.cmbFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFont.DropDownWidth = 250;
            this.cmbFont.FormattingEnabled = true;
            this.cmbFont.Location = new System.Drawing.Point(65, 3);
            this.cmbFont.Name = "cmbFont";
            this.cmbFont.Size = new System.Drawing.Size(160, 21);
            this.cmbFont.TabIndex = 25;
            this.cmbFont.SelectedIndexChanged += new System.EventHandler(this.cmbFont_SelectedIndexChanged);
            // 
            // flowLayoutPanel7
            // 
            this.flowLayoutPanel7.Controls.Add(this.labelLeft);
            this.flowLayoutPanel7.Controls.Add(this.numLeft);
            this.flowLayoutPanel7.Location = new System.Drawing.Point(0, 94);
            this.flowLayoutPanel7.Name = "flowLayoutPanel7";
            this.flowLayoutPanel7.Size = new System.Drawing.Size(237, 26);
            this.flowLayoutPanel7.TabIndex = 45;
            // 
            // labelLeft
            // 
            this.labelLeft.Location = new System.Drawing.Point(3, 5);
            this.labelLeft.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.labelLeft.Name = "labelLeft";
            this.labelLeft.Size = new System.Drawing.Size(138, 17);
            this.labelLeft.TabIndex = 18;
            this.labelLeft.Text = "Left:";
            // 
            // numLeft
            // 
            this.numLeft.ContextMenuStrip = this.contextMenuStrip1;
            this.numLeft.Location = new System.Drawing.Point(147, 3);
            this.numLeft.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numLeft.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            -2147483648});
            this.numLeft.Name = "numLeft";
            this.numLeft.Size = new System.Drawing.Size(49, 20);
            this.numLeft.TabIndex = 19;
            this.numLeft.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numLeft.ValueChanged += new System.EventHandler(this.numLeft_ValueChanged);
            this.numLeft.Enter += new System.EventHandler(this.numLeft_Enter);
            this.numLeft.Leave += new System.EventHandler(this.numLeft_Leave);
            this.numLeft.Validating += new System.ComponentModel.CancelEventHandler(this.numLeft_Validating);
            // 
            // flowLayoutPanel8
            // 
            this.flowLayoutPanel8.Controls.Add(this.labelTop);
            this.flowLayoutPanel8.Controls.Add(this.numTop);
            this.flowLayoutPanel8.Location = new System.Drawing.Point(0, 120);
            this.flowLayoutPanel8.Name = "flowLayoutPanel8";
            this.flowLayoutPanel8.Size = new System.Drawing.Size(237, 26);
            this.flowLayoutPanel8.TabIndex = 46;
            // 
            // labelTop
            // 
            this.labelTop.Location = new System.Drawing.Point(3, 5);
            this.labelTop.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.labelTop.Name = "labelTop";
            this.labelTop.Size = new System.Drawing.Size(138, 17);
            this.labelTop.TabIndex = 20;
            this.labelTop.Text = "Top:";
            // 
            // numTop
            // 
            this.numTop.ContextMenuStrip = this.contextMenuStrip1;
            this.numTop.Location = new System.Drawing.Point(147, 3);
            this.numTop.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numTop.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            -2147483648});
            this.numTop.Name = "numTop";
            this.numTop.Size = new System.Drawing.Size(49, 20);
            this.numTop.TabIndex = 21;
            this.numTop.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numTop.ValueChanged += new System.EventHandler(this.numTop_ValueChanged);
            this.numTop.Enter += new System.EventHandler(this.numTop_Enter);
            this.numTop.Leave += new System.EventHandler(this.numTop_Leave);
            this.numTop.Validating += new System.ComponentModel.CancelEventHandler(this.numTop_Validating);
            // 
            // flowLayoutPanel9
            // 
            this.flowLayoutPanel9.Controls.Add(this.labelBlinking);
            this.flowLayoutPanel9.Controls.Add(this.cbBlinking);
            this.flowLayoutPanel9.Location = new System.Drawing.Point(0, 146);
            this.flowLayoutPanel9.Name = "flowLayoutPanel9";
            this.flowLayoutPanel9.Size = new System.Drawing.Size(237, 26);
            this.flowLayoutPanel9.TabIndex = 47;
            // 
            // labelBlinking
            // 
            this.labelBlinking.Location = new System.Drawing.Point(3, 5);
            this.labelBlinking.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.labelBlinking.Name = "labelBlinking";
            this.labelBlinking.Size = new System.Drawing.Size(152, 17);
            this.labelBlinking.TabIndex = 22;
            this.labelBlinking.Text = "Blinking:";
            // 
            // cbBlinking
            // 
            this.cbBlinking.AutoSize = true;
            this.cbBlinking.Location = new System.Drawing.Point(161, 3);
            this.cbBlinking.Name = "cbBlinking";
            this.cbBlinking.Size = new System.Drawing.Size(15, 14);
            this.cbBlinking.TabIndex = 23;
            this.cbBlinking.UseVisualStyleBackColor = true;
            this.cbBlinking.CheckedChanged += new System.EventHandler(this.cbBlinking_CheckedChanged);
            // 
            // flowLayoutPanel6
            // 
            this.flowLayoutPanel6.Controls.Add(this.labelZoom);
            this.flowLayoutPanel6.Controls.Add(this.numZoom);
            this.flowLayoutPanel6.Location = new System.Drawing.Point(0, 68);
            this.flowLayoutPanel6.Name = "flowLayoutPanel6";
            this.flowLayoutPanel6.Size = new System.Drawing.Size(237, 26);
            this.flowLayoutPanel6.TabIndex = 44;
            // 
            // labelZoom
            // 
            this.labelZoom.Location = new System.Drawing.Point(3, 5);
            this.labelZoom.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.labelZoom.Name = "labelZoom";
            this.labelZoom.Size = new System.Drawing.Size(138, 17);
            this.labelZoom.TabIndex = 16;
            this.labelZoom.Text = "Zoom:";
            // 
            // numZoom
            // 
            this.numZoom.ContextMenuStrip = this.contextMenuStrip1;
            this.numZoom.Location = new System.Drawing.Point(147, 3);
            this.numZoom.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.numZoom.Name = "numZoom";
            this.numZoom.Size = new System.Drawing.Size(49, 20);
            this.numZoom.TabIndex = 17;
            this.numZoom.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numZoom.ValueChanged += new System.EventHandler(this.numZoom_ValueChanged);
            this.numZoom.Enter += new System.EventHandler(this.numZoom_Enter);
            this.numZoom.Leave += new System.EventHandler(this.numZoom_Leave);
            // 
            // flowLayoutPanel10
            // 
            this.flowLayoutPanel10.Controls.Add(this.labelRolling);
            this.flowLayoutPanel10.Controls.Add(this.cbRolling);
            this.flowLayoutPanel10.Location = new System.Drawing.Point(0, 172);
            this.flowLayoutPanel10.Name = "flowLayoutPanel10";
            this.flowLayoutPanel10.Size = new System.Drawing.Size(237, 26);
            this.flowLayoutPanel10.TabIndex = 48;
            // 
            // labelRolling
            // 
            this.labelRolling.Location = new System.Drawing.Point(3, 5);
            this.labelRolling.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.labelRolling.Name = "labelRolling";
            this.labelRolling.Size = new System.Drawing.Size(152, 17);
            this.labelRolling.TabIndex = 27;
            this.labelRolling.Text = "Rolling text:";
            // 
            // cbRolling
            // 
            this.cbRolling.AutoSize = true;
            this.cbRolling.Location = new System.Drawing.Point(161, 3);
            this.cbRolling.Name = "cbRolling";
            this.cbRolling.Size = new System.Drawing.Size(15, 14);
            this.cbRolling.TabIndex = 28;
            this.cbRolling.UseVisualStyleBackColor = true;
            this.cbRolling.CheckedChanged += new System.EventHandler(this.cbRolling_CheckedChanged);
            // 
            // gbPanelProperties
            // 
            this.gbPanelProperties.Controls.Add(this.flowLayoutPanel3);
            this.gbPanelProperties.Controls.Add(this.flowLayoutPanel1);
            this.gbPanelProperties.Controls.Add(this.flowLayoutPanel4);
            this.gbPanelProperties.Controls.Add(this.flowLayoutPanel2);
            this.gbPanelProperties.Location = new System.Drawing.Point(3, 3);
            this.gbPanelProperties.Name = "gbPanelProperties";
            this.gbPanelProperties.Size = new System.Drawing.Size(242, 127);
            this.gbPanelProperties.TabIndex = 34;
            this.gbPanelProperties.TabStop = false;
            this.gbPanelProperties.Text = "Element Properties";
            // 
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.Controls.Add(this.labelLoop);
            this.flowLayoutPanel3.Controls.Add(this.numLoop);
            this.flowLayoutPanel3.Location = new System.Drawing.Point(12, 67);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.flowLayoutPanel3.Size = new System.Drawing.Size(224, 24);
            this.flowLayoutPanel3.TabIndex = 41;
            // 
            // labelLoop
            // 
            this.labelLoop.Location = new System.Drawing.Point(3, 5);
            this.labelLoop.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.labelLoop.Name = "labelLoop";
            this.labelLoop.Size = new System.Drawing.Size(104, 13);
            this.labelLoop.TabIndex = 12;
            this.labelLoop.Text = "Loop:";
            // 
            // numLoop
            // 
            this.numLoop.ContextMenuStrip = this.contextMenuStrip1;
            this.numLoop.Location = new System.Drawing.Point(113, 3);
            this.numLoop.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numLoop.Name = "numLoop";
            this.numLoop.Size = new System.Drawing.Size(49, 20);
            this.numLoop.TabIndex = 13;
            this.numLoop.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.labelTextDisplayObjectName);
            this.flowLayoutPanel1.Controls.Add(this.tbName);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(12, 19);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(224, 24);
            this.flowLayoutPanel1.TabIndex = 39;
            // 
            // labelTextDisplayObjectName
            // 
            this.labelTextDisplayObjectName.Location = new System.Drawing.Point(3, 3);
            this.labelTextDisplayObjectName.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.labelTextDisplayObjectName.Name = "labelTextDisplayObjectName";
            this.labelTextDisplayObjectName.Size = new System.Drawing.Size(81, 20);
            this.labelTextDisplayObjectName.TabIndex = 34;
            this.labelTextDisplayObjectName.Text = "Name:";
            // 
            // tbName
            // 
            this.tbName.Location = new System.Drawing.Point(90, 3);
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(120, 20);
            this.tbName.TabIndex = 35;
            this.tbName.Text = "Text";
            // 
            // flowLayoutPanel4
            // 
            this.flowLayoutPanel4.Controls.Add(this.labelLoopAfterWipe);
            this.flowLayoutPanel4.Location = new System.Drawing.Point(12, 91);
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            this.flowLayoutPanel4.Size = new System.Drawing.Size(224, 36);
            this.flowLayoutPanel4.TabIndex = 42;
            // 
            // labelLoopAfterWipe
            // 
            this.labelLoopAfterWipe.Location = new System.Drawing.Point(3, 5);
            this.labelLoopAfterWipe.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.labelLoopAfterWipe.Name = "labelLoopAfterWipe";
            this.labelLoopAfterWipe.Size = new System.Drawing.Size(119, 28);
            this.labelLoopAfterWipe.TabIndex = 9;
            this.labelLoopAfterWipe.Text = "Loop After Wipe:";
            // 
            // cbLoopAfterWipe
            // 
            this.cbLoopAfterWipe.AutoSize = true;
            this.cbLoopAfterWipe.Location = new System.Drawing.Point(143, 113);
            this.cbLoopAfterWipe.Name = "cbLoopAfterWipe";
            this.cbLoopAfterWipe.Size = new System.Drawing.Size(15, 14);
            this.cbLoopAfterWipe.TabIndex = 10;
            this.cbLoopAfterWipe.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Controls.Add(this.labelDuration);
            this.flowLayoutPanel2.Controls.Add(this.numFreeze);
            this.flowLayoutPanel2.Controls.Add(this.labelTenofSecond);
            this.flowLayoutPanel2.Location = new System.Drawing.Point(12, 43);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(224, 24);
            this.flowLayoutPanel2.TabIndex = 40;
            // 
            // labelDuration
            // 
            this.labelDuration.Location = new System.Drawing.Point(3, 5);
            this.labelDuration.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.labelDuration.Name = "labelDuration";
            this.labelDuration.Size = new System.Drawing.Size(104, 13);
            this.labelDuration.TabIndex = 8;
            this.labelDuration.Text = "Duration:";
            // 
            // numFreeze
            // 
            this.numFreeze.ContextMenuStrip = this.contextMenuStrip1;
            this.numFreeze.Location = new System.Drawing.Point(113, 3);
            this.numFreeze.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numFreeze.Name = "numFreeze";
            this.numFreeze.Size = new System.Drawing.Size(49, 20);
            this.numFreeze.TabIndex = 11;
            this.numFreeze.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numFreeze.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelTenofSecond
            // 
            this.labelTenofSecond.Location = new System.Drawing.Point(168, 5);
            this.labelTenofSecond.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.labelTenofSecond.Name = "labelTenofSecond";
            this.labelTenofSecond.Size = new System.Drawing.Size(38, 13);
            this.labelTenofSecond.TabIndex = 33;
            this.labelTenofSecond.Text = "1/10 s";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOK.Location = new System.Drawing.Point(12, 648);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 7;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(93, 648);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // panelPreview
            // 
            this.panelPreview.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.panelPreview.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelPreview.Location = new System.Drawing.Point(0, 0);
            this.panelPreview.Margin = new System.Windows.Forms.Padding(0);
            this.panelPreview.Name = "panelPreview";
            this.panelPreview.Size = new System.Drawing.Size(570, 200);
            this.panelPreview.TabIndex = 8;
            this.panelPreview.Paint += new System.Windows.Forms.PaintEventHandler(this.panelPreview_Paint);
            this.panelPreview.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelPreview_MouseDown);
            this.panelPreview.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelPreview_MouseMove);
            this.panelPreview.Resize += new System.EventHandler(this.panelPreview_Resize);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // panelPreviewPodloga
            // 
            this.panelPreviewPodloga.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelPreviewPodloga.AutoScroll = true;
            this.panelPreviewPodloga.Controls.Add(this.panelPreview);
            this.panelPreviewPodloga.Location = new System.Drawing.Point(1, 2);
            this.panelPreviewPodloga.Name = "panelPreviewPodloga";
            this.panelPreviewPodloga.Size = new System.Drawing.Size(572, 200);
            this.panelPreviewPodloga.TabIndex = 9;
            this.panelPreviewPodloga.Scroll += new System.Windows.Forms.ScrollEventHandler(this.panelPreviewPodloga_Scroll);
            this.panelPreviewPodloga.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelPreviewPodloga_MouseDown);
            this.panelPreviewPodloga.Resize += new System.EventHandler(this.panelPreviewPodloga_Resize);
            // 
            // PropText
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(576, 674);
            this.Controls.Add(this.panelPreviewPodloga);
            this.Controls.Add(this.panelPodloga);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.KeyPreview = true;
            this.Name = "PropText";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Text Properties";
            this.Load += new System.EventHandler(this.PropText_Load);
            this.Shown += new System.EventHandler(this.PropText_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PropText_KeyDown);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.PropText_KeyPress);
            this.panelPodloga.ResumeLayout(false);
            this.panelPodloga.PerformLayout();
            this.gbCenterObject.ResumeLayout(false);
            this.gbZoom.ResumeLayout(false);
            this.gbText.ResumeLayout(false);
            this.flowLayoutPanel13.ResumeLayout(false);
            this.gbBackground.ResumeLayout(false);
            this.gbPanelObjectProperties.ResumeLayout(false);
            this.gbPanelObjectProperties.PerformLayout();
            this.flpTextColor.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numTextColor)).EndInit();
            this.flowLayoutPanel12.ResumeLayout(false);
            this.flowLayoutPanel11.ResumeLayout(false);
            this.flowLayoutPanel5.ResumeLayout(false);
            this.flowLayoutPanel7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numLeft)).EndInit();
            this.flowLayoutPanel8.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numTop)).EndInit();
            this.flowLayoutPanel9.ResumeLayout(false);
            this.flowLayoutPanel9.PerformLayout();
            this.flowLayoutPanel6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numZoom)).EndInit();
            this.flowLayoutPanel10.ResumeLayout(false);
            this.flowLayoutPanel10.PerformLayout();
            this.gbPanelProperties.ResumeLayout(false);
            this.flowLayoutPanel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numLoop)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.flowLayoutPanel4.ResumeLayout(false);
            this.flowLayoutPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numFreeze)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.panelPreviewPodloga.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
