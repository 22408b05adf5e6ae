using System;
using System.Windows.Forms;
using System.Drawing;

namespace DisplayStudio2017
{
    partial class CommunicationMultiController
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private GroupBox gbDisplay;
        private Label lDisplayHeight;
        private Label lDisplayWidth;
        private GroupBox gbDisplayMatrix;
        private Label lNumHorizontal;
        private Label lNumVertical;
        private GroupBox gbEffectiveDisplay;
        private Label lNumofDisplaysDescription;
        private Label lNumofDisplays;
        private GroupBox gbEffectiveResolution;
        private Label lEffectiveDisplayHeight;
        private Label lEffectiveDisplayWidth;
        private Button btnOK;
        private Button btnCancel;
        public NumericUpDown numDisplayHeight;
        public NumericUpDown numDisplayWidth;
        public NumericUpDown numHorizontal;
        public NumericUpDown numVertical;
        private Panel panelPreview;
        private GroupBox gbDisplayAddresses;
        private Button btnSearch;
        private Button btnGetFromDisplay;
        public CheckBox cbLoadFromLibrary;
        private Label lLoadFromLibrary;
        public NumericUpDown numFormatActivePanel;
        private Label lFormatActivePanel;
        private Label lPixelColor;
        private Label lDisplayCrossShape;
        public NumericUpDown numHorizontalSegmentsHeight;
        public NumericUpDown numVerticalSegmentsWidth;
        private Label lHorizontalSegmentsHeight;
        private Label lVerticalSegmentsWidth;
        public CheckBox cbOblikKrsta;
        public Button btnPixelColor;
        private FlowLayoutPanel flowLayoutPanel1;
        private FlowLayoutPanel flowLayoutPanel2;
        private FlowLayoutPanel flowLayoutPanel4;
        private FlowLayoutPanel flowLayoutPanel5;
        private FlowLayoutPanel flowLayoutPanel3;
        private FlowLayoutPanel flowLayoutPanel7;
        private FlowLayoutPanel flowLayoutPanel9;
        private FlowLayoutPanel flpPixelColor;
        private FlowLayoutPanel flowLayoutPanel6;
        private FlowLayoutPanel flowLayoutPanel11;
        private FlowLayoutPanel flowLayoutPanel10;
        private FlowLayoutPanel flowLayoutPanel12;
        private FlowLayoutPanel flowLayoutPanel13;
        private Label lColorType;
        public ComboBox cmbColorType;
        private GroupBox groupBox1;
        public ComboBox cmbMasterAddress;
        public TextBox tbEffectiveWidth;
        public TextBox tbEffectiveHeight;
        private GroupBox groupBox2;
        private FlowLayoutPanel flowLayoutPanel8;
        private Label label1;
        public TextBox tbSingleWidth;
        private FlowLayoutPanel flowLayoutPanel14;
        private Label label2;
        public TextBox tbSingleHeight;
        private GroupBox groupBox3;
        public ComboBox cmbHostIp;

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbDisplay = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel13 = new System.Windows.Forms.FlowLayoutPanel();
            this.lColorType = new System.Windows.Forms.Label();
            this.cmbColorType = new System.Windows.Forms.ComboBox();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.lDisplayHeight = new System.Windows.Forms.Label();
            this.numDisplayHeight = new System.Windows.Forms.NumericUpDown();
            this.flowLayoutPanel7 = new System.Windows.Forms.FlowLayoutPanel();
            this.lHorizontalSegmentsHeight = new System.Windows.Forms.Label();
            this.numHorizontalSegmentsHeight = new System.Windows.Forms.NumericUpDown();
            this.flowLayoutPanel9 = new System.Windows.Forms.FlowLayoutPanel();
            this.lDisplayCrossShape = new System.Windows.Forms.Label();
            this.cbOblikKrsta = new System.Windows.Forms.CheckBox();
            this.flpPixelColor = new System.Windows.Forms.FlowLayoutPanel();
            this.lPixelColor = new System.Windows.Forms.Label();
            this.btnPixelColor = new System.Windows.Forms.Button();
            this.flowLayoutPanel6 = new System.Windows.Forms.FlowLayoutPanel();
            this.lVerticalSegmentsWidth = new System.Windows.Forms.Label();
            this.numVerticalSegmentsWidth = new System.Windows.Forms.NumericUpDown();
            this.flowLayoutPanel5 = new System.Windows.Forms.FlowLayoutPanel();
            this.lFormatActivePanel = new System.Windows.Forms.Label();
            this.numFormatActivePanel = new System.Windows.Forms.NumericUpDown();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.lDisplayWidth = new System.Windows.Forms.Label();
            this.numDisplayWidth = new System.Windows.Forms.NumericUpDown();
            this.btnGetFromDisplay = new System.Windows.Forms.Button();
            this.cbLoadFromLibrary = new System.Windows.Forms.CheckBox();
            this.lLoadFromLibrary = new System.Windows.Forms.Label();
            this.gbDisplayMatrix = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.lNumVertical = new System.Windows.Forms.Label();
            this.numVertical = new System.Windows.Forms.NumericUpDown();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.lNumHorizontal = new System.Windows.Forms.Label();
            this.numHorizontal = new System.Windows.Forms.NumericUpDown();
            this.gbEffectiveDisplay = new System.Windows.Forms.GroupBox();
            this.gbEffectiveResolution = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel11 = new System.Windows.Forms.FlowLayoutPanel();
            this.lEffectiveDisplayWidth = new System.Windows.Forms.Label();
            this.tbEffectiveWidth = new System.Windows.Forms.TextBox();
            this.flowLayoutPanel12 = new System.Windows.Forms.FlowLayoutPanel();
            this.lEffectiveDisplayHeight = new System.Windows.Forms.Label();
            this.tbEffectiveHeight = new System.Windows.Forms.TextBox();
            this.flowLayoutPanel10 = new System.Windows.Forms.FlowLayoutPanel();
            this.lNumofDisplaysDescription = new System.Windows.Forms.Label();
            this.lNumofDisplays = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.panelPreview = new System.Windows.Forms.Panel();
            this.gbDisplayAddresses = new System.Windows.Forms.GroupBox();
            this.btnSearch = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cmbMasterAddress = new System.Windows.Forms.ComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel8 = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.tbSingleWidth = new System.Windows.Forms.TextBox();
            this.flowLayoutPanel14 = new System.Windows.Forms.FlowLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.tbSingleHeight = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.cmbHostIp = new System.Windows.Forms.ComboBox();
            this.gbDisplay.SuspendLayout();
            this.flowLayoutPanel13.SuspendLayout();
            this.flowLayoutPanel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDisplayHeight)).BeginInit();
            this.flowLayoutPanel7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numHorizontalSegmentsHeight)).BeginInit();
            this.flowLayoutPanel9.SuspendLayout();
            this.flpPixelColor.SuspendLayout();
            this.flowLayoutPanel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numVerticalSegmentsWidth)).BeginInit();
            this.flowLayoutPanel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numFormatActivePanel)).BeginInit();
            this.flowLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDisplayWidth)).BeginInit();
            this.gbDisplayMatrix.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numVertical)).BeginInit();
            this.flowLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numHorizontal)).BeginInit();
            this.gbEffectiveDisplay.SuspendLayout();
            this.gbEffectiveResolution.SuspendLayout();
            this.flowLayoutPanel11.SuspendLayout();
            this.flowLayoutPanel12.SuspendLayout();
            this.flowLayoutPanel10.SuspendLayout();
            this.gbDisplayAddresses.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.flowLayoutPanel8.SuspendLayout();
            this.flowLayoutPanel14.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbDisplay
            // 
            this.gbDisplay.Controls.Add(this.flowLayoutPanel13);
            this.gbDisplay.Controls.Add(this.flowLayoutPanel4);
            this.gbDisplay.Controls.Add(this.flowLayoutPanel7);
            this.gbDisplay.Controls.Add(this.flowLayoutPanel9);
            this.gbDisplay.Controls.Add(this.flpPixelColor);
            this.gbDisplay.Controls.Add(this.flowLayoutPanel6);
            this.gbDisplay.Controls.Add(this.flowLayoutPanel5);
            this.gbDisplay.Controls.Add(this.flowLayoutPanel3);
            this.gbDisplay.Controls.Add(this.btnGetFromDisplay);
            this.gbDisplay.Location = new System.Drawing.Point(3, 2);
            this.gbDisplay.Name = "gbDisplay";
            this.gbDisplay.Size = new System.Drawing.Size(240, 314);
            this.gbDisplay.TabIndex = 0;
            this.gbDisplay.TabStop = false;
            this.gbDisplay.Text = "Displays Resolution";
            // 
            // flowLayoutPanel13
            // 
            this.flowLayoutPanel13.Controls.Add(this.lColorType);
            this.flowLayoutPanel13.Controls.Add(this.cmbColorType);
            this.flowLayoutPanel13.Location = new System.Drawing.Point(9, 224);
            this.flowLayoutPanel13.Name = "flowLayoutPanel13";
            this.flowLayoutPanel13.Size = new System.Drawing.Size(225, 28);
            this.flowLayoutPanel13.TabIndex = 54;
            // 
            // lColorType
            // 
            this.lColorType.Location = new System.Drawing.Point(3, 3);
            this.lColorType.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lColorType.Name = "lColorType";
            this.lColorType.Size = new System.Drawing.Size(116, 23);
            this.lColorType.TabIndex = 40;
            this.lColorType.Text = "Color Type:";
            // 
            // cmbColorType
            // 
            this.cmbColorType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbColorType.FormattingEnabled = true;
            this.cmbColorType.Items.AddRange(new object[] {
            "BW",
            "Grayscale",
            "RGB"});
            this.cmbColorType.Location = new System.Drawing.Point(125, 3);
            this.cmbColorType.Name = "cmbColorType";
            this.cmbColorType.Size = new System.Drawing.Size(94, 21);
            this.cmbColorType.TabIndex = 41;
            this.cmbColorType.SelectedIndexChanged += new System.EventHandler(this.cmbColorType_SelectedIndexChanged);
            // 
            // flowLayoutPanel4
            // 
            this.flowLayoutPanel4.Controls.Add(this.lDisplayHeight);
            this.flowLayoutPanel4.Controls.Add(this.numDisplayHeight);
            this.flowLayoutPanel4.Location = new System.Drawing.Point(9, 47);
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            this.flowLayoutPanel4.Size = new System.Drawing.Size(225, 28);
            this.flowLayoutPanel4.TabIndex = 45;
            // 
            // lDisplayHeight
            // 
            this.lDisplayHeight.Location = new System.Drawing.Point(3, 3);
            this.lDisplayHeight.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lDisplayHeight.Name = "lDisplayHeight";
            this.lDisplayHeight.Size = new System.Drawing.Size(135, 20);
            this.lDisplayHeight.TabIndex = 5;
            this.lDisplayHeight.Text = "Height (Pixels):";
            // 
            // numDisplayHeight
            // 
            this.numDisplayHeight.Location = new System.Drawing.Point(144, 3);
            this.numDisplayHeight.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numDisplayHeight.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numDisplayHeight.Name = "numDisplayHeight";
            this.numDisplayHeight.Size = new System.Drawing.Size(75, 20);
            this.numDisplayHeight.TabIndex = 7;
            this.numDisplayHeight.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numDisplayHeight.ValueChanged += new System.EventHandler(this.numDisplayHeight_ValueChanged);
            // 
            // flowLayoutPanel7
            // 
            this.flowLayoutPanel7.Controls.Add(this.lHorizontalSegmentsHeight);
            this.flowLayoutPanel7.Controls.Add(this.numHorizontalSegmentsHeight);
            this.flowLayoutPanel7.Location = new System.Drawing.Point(9, 137);
            this.flowLayoutPanel7.Name = "flowLayoutPanel7";
            this.flowLayoutPanel7.Size = new System.Drawing.Size(225, 28);
            this.flowLayoutPanel7.TabIndex = 51;
            // 
            // lHorizontalSegmentsHeight
            // 
            this.lHorizontalSegmentsHeight.Location = new System.Drawing.Point(3, 3);
            this.lHorizontalSegmentsHeight.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lHorizontalSegmentsHeight.Name = "lHorizontalSegmentsHeight";
            this.lHorizontalSegmentsHeight.Size = new System.Drawing.Size(170, 21);
            this.lHorizontalSegmentsHeight.TabIndex = 49;
            this.lHorizontalSegmentsHeight.Text = "Horizontal Segments Height:";
            // 
            // numHorizontalSegmentsHeight
            // 
            this.numHorizontalSegmentsHeight.Location = new System.Drawing.Point(179, 3);
            this.numHorizontalSegmentsHeight.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numHorizontalSegmentsHeight.Name = "numHorizontalSegmentsHeight";
            this.numHorizontalSegmentsHeight.Size = new System.Drawing.Size(39, 20);
            this.numHorizontalSegmentsHeight.TabIndex = 51;
            this.numHorizontalSegmentsHeight.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // flowLayoutPanel9
            // 
            this.flowLayoutPanel9.Controls.Add(this.lDisplayCrossShape);
            this.flowLayoutPanel9.Controls.Add(this.cbOblikKrsta);
            this.flowLayoutPanel9.Location = new System.Drawing.Point(9, 195);
            this.flowLayoutPanel9.Name = "flowLayoutPanel9";
            this.flowLayoutPanel9.Size = new System.Drawing.Size(225, 28);
            this.flowLayoutPanel9.TabIndex = 53;
            // 
            // lDisplayCrossShape
            // 
            this.lDisplayCrossShape.Location = new System.Drawing.Point(3, 3);
            this.lDisplayCrossShape.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lDisplayCrossShape.Name = "lDisplayCrossShape";
            this.lDisplayCrossShape.Size = new System.Drawing.Size(176, 23);
            this.lDisplayCrossShape.TabIndex = 48;
            this.lDisplayCrossShape.Text = "Display Cross Shape:";
            // 
            // cbOblikKrsta
            // 
            this.cbOblikKrsta.AutoSize = true;
            this.cbOblikKrsta.Location = new System.Drawing.Point(185, 3);
            this.cbOblikKrsta.Name = "cbOblikKrsta";
            this.cbOblikKrsta.Size = new System.Drawing.Size(15, 14);
            this.cbOblikKrsta.TabIndex = 46;
            this.cbOblikKrsta.UseVisualStyleBackColor = true;
            // 
            // flpPixelColor
            // 
            this.flpPixelColor.Controls.Add(this.lPixelColor);
            this.flpPixelColor.Controls.Add(this.btnPixelColor);
            this.flpPixelColor.Location = new System.Drawing.Point(9, 166);
            this.flpPixelColor.Name = "flpPixelColor";
            this.flpPixelColor.Size = new System.Drawing.Size(225, 28);
            this.flpPixelColor.TabIndex = 52;
            // 
            // lPixelColor
            // 
            this.lPixelColor.Location = new System.Drawing.Point(3, 3);
            this.lPixelColor.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lPixelColor.Name = "lPixelColor";
            this.lPixelColor.Size = new System.Drawing.Size(170, 23);
            this.lPixelColor.TabIndex = 52;
            this.lPixelColor.Text = "Pixels Color:";
            // 
            // btnPixelColor
            // 
            this.btnPixelColor.Location = new System.Drawing.Point(179, 3);
            this.btnPixelColor.Name = "btnPixelColor";
            this.btnPixelColor.Size = new System.Drawing.Size(37, 23);
            this.btnPixelColor.TabIndex = 45;
            this.btnPixelColor.UseVisualStyleBackColor = true;
            this.btnPixelColor.Click += new System.EventHandler(this.btnPixelColor_Click);
            // 
            // flowLayoutPanel6
            // 
            this.flowLayoutPanel6.Controls.Add(this.lVerticalSegmentsWidth);
            this.flowLayoutPanel6.Controls.Add(this.numVerticalSegmentsWidth);
            this.flowLayoutPanel6.Location = new System.Drawing.Point(9, 107);
            this.flowLayoutPanel6.Name = "flowLayoutPanel6";
            this.flowLayoutPanel6.Size = new System.Drawing.Size(225, 28);
            this.flowLayoutPanel6.TabIndex = 47;
            // 
            // lVerticalSegmentsWidth
            // 
            this.lVerticalSegmentsWidth.Location = new System.Drawing.Point(3, 3);
            this.lVerticalSegmentsWidth.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lVerticalSegmentsWidth.Name = "lVerticalSegmentsWidth";
            this.lVerticalSegmentsWidth.Size = new System.Drawing.Size(170, 20);
            this.lVerticalSegmentsWidth.TabIndex = 47;
            this.lVerticalSegmentsWidth.Text = "Vertical Segments Width:";
            // 
            // numVerticalSegmentsWidth
            // 
            this.numVerticalSegmentsWidth.Location = new System.Drawing.Point(179, 3);
            this.numVerticalSegmentsWidth.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numVerticalSegmentsWidth.Name = "numVerticalSegmentsWidth";
            this.numVerticalSegmentsWidth.Size = new System.Drawing.Size(39, 20);
            this.numVerticalSegmentsWidth.TabIndex = 50;
            this.numVerticalSegmentsWidth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // flowLayoutPanel5
            // 
            this.flowLayoutPanel5.Controls.Add(this.lFormatActivePanel);
            this.flowLayoutPanel5.Controls.Add(this.numFormatActivePanel);
            this.flowLayoutPanel5.Location = new System.Drawing.Point(9, 77);
            this.flowLayoutPanel5.Name = "flowLayoutPanel5";
            this.flowLayoutPanel5.Size = new System.Drawing.Size(225, 28);
            this.flowLayoutPanel5.TabIndex = 46;
            // 
            // lFormatActivePanel
            // 
            this.lFormatActivePanel.Location = new System.Drawing.Point(3, 3);
            this.lFormatActivePanel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lFormatActivePanel.Name = "lFormatActivePanel";
            this.lFormatActivePanel.Size = new System.Drawing.Size(170, 20);
            this.lFormatActivePanel.TabIndex = 38;
            this.lFormatActivePanel.Text = "Active Panel Format:";
            // 
            // numFormatActivePanel
            // 
            this.numFormatActivePanel.Location = new System.Drawing.Point(179, 3);
            this.numFormatActivePanel.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.numFormatActivePanel.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.numFormatActivePanel.Name = "numFormatActivePanel";
            this.numFormatActivePanel.Size = new System.Drawing.Size(39, 20);
            this.numFormatActivePanel.TabIndex = 39;
            this.numFormatActivePanel.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.Controls.Add(this.lDisplayWidth);
            this.flowLayoutPanel3.Controls.Add(this.numDisplayWidth);
            this.flowLayoutPanel3.Location = new System.Drawing.Point(9, 17);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.flowLayoutPanel3.Size = new System.Drawing.Size(225, 28);
            this.flowLayoutPanel3.TabIndex = 44;
            // 
            // lDisplayWidth
            // 
            this.lDisplayWidth.Location = new System.Drawing.Point(3, 3);
            this.lDisplayWidth.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lDisplayWidth.Name = "lDisplayWidth";
            this.lDisplayWidth.Size = new System.Drawing.Size(135, 22);
            this.lDisplayWidth.TabIndex = 4;
            this.lDisplayWidth.Text = "Width (Pixels):";
            // 
            // numDisplayWidth
            // 
            this.numDisplayWidth.Increment = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.numDisplayWidth.Location = new System.Drawing.Point(144, 3);
            this.numDisplayWidth.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numDisplayWidth.Minimum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.numDisplayWidth.Name = "numDisplayWidth";
            this.numDisplayWidth.Size = new System.Drawing.Size(75, 20);
            this.numDisplayWidth.TabIndex = 6;
            this.numDisplayWidth.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.numDisplayWidth.ValueChanged += new System.EventHandler(this.numDisplayWidth_ValueChanged);
            this.numDisplayWidth.Validating += new System.ComponentModel.CancelEventHandler(this.numDisplayWidth_Validating);
            // 
            // btnGetFromDisplay
            // 
            this.btnGetFromDisplay.Location = new System.Drawing.Point(52, 264);
            this.btnGetFromDisplay.Name = "btnGetFromDisplay";
            this.btnGetFromDisplay.Size = new System.Drawing.Size(121, 23);
            this.btnGetFromDisplay.TabIndex = 34;
            this.btnGetFromDisplay.Text = "Get From Displays";
            this.btnGetFromDisplay.UseVisualStyleBackColor = true;
            this.btnGetFromDisplay.Click += new System.EventHandler(this.btnGetFromDisplay_Click);
            // 
            // cbLoadFromLibrary
            // 
            this.cbLoadFromLibrary.AutoSize = true;
            this.cbLoadFromLibrary.Location = new System.Drawing.Point(351, 155);
            this.cbLoadFromLibrary.Name = "cbLoadFromLibrary";
            this.cbLoadFromLibrary.Size = new System.Drawing.Size(15, 14);
            this.cbLoadFromLibrary.TabIndex = 41;
            this.cbLoadFromLibrary.UseVisualStyleBackColor = true;
            // 
            // lLoadFromLibrary
            // 
            this.lLoadFromLibrary.AutoSize = true;
            this.lLoadFromLibrary.Location = new System.Drawing.Point(285, 139);
            this.lLoadFromLibrary.Name = "lLoadFromLibrary";
            this.lLoadFromLibrary.Size = new System.Drawing.Size(140, 13);
            this.lLoadFromLibrary.TabIndex = 40;
            this.lLoadFromLibrary.Text = "Load All Media From Library:";
            // 
            // gbDisplayMatrix
            // 
            this.gbDisplayMatrix.Controls.Add(this.flowLayoutPanel1);
            this.gbDisplayMatrix.Controls.Add(this.flowLayoutPanel2);
            this.gbDisplayMatrix.Location = new System.Drawing.Point(249, 2);
            this.gbDisplayMatrix.Name = "gbDisplayMatrix";
            this.gbDisplayMatrix.Size = new System.Drawing.Size(210, 86);
            this.gbDisplayMatrix.TabIndex = 8;
            this.gbDisplayMatrix.TabStop = false;
            this.gbDisplayMatrix.Text = "Display Matrix";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.lNumVertical);
            this.flowLayoutPanel1.Controls.Add(this.numVertical);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(9, 19);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(195, 28);
            this.flowLayoutPanel1.TabIndex = 42;
            // 
            // lNumVertical
            // 
            this.lNumVertical.Location = new System.Drawing.Point(3, 3);
            this.lNumVertical.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lNumVertical.Name = "lNumVertical";
            this.lNumVertical.Size = new System.Drawing.Size(134, 23);
            this.lNumVertical.TabIndex = 4;
            this.lNumVertical.Text = "Vertical Displays:";
            // 
            // numVertical
            // 
            this.numVertical.Location = new System.Drawing.Point(143, 3);
            this.numVertical.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numVertical.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numVertical.Name = "numVertical";
            this.numVertical.Size = new System.Drawing.Size(41, 20);
            this.numVertical.TabIndex = 6;
            this.numVertical.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numVertical.ValueChanged += new System.EventHandler(this.numVertical_ValueChanged);
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Controls.Add(this.lNumHorizontal);
            this.flowLayoutPanel2.Controls.Add(this.numHorizontal);
            this.flowLayoutPanel2.Location = new System.Drawing.Point(9, 48);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(195, 28);
            this.flowLayoutPanel2.TabIndex = 43;
            // 
            // lNumHorizontal
            // 
            this.lNumHorizontal.Location = new System.Drawing.Point(3, 3);
            this.lNumHorizontal.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lNumHorizontal.Name = "lNumHorizontal";
            this.lNumHorizontal.Size = new System.Drawing.Size(134, 20);
            this.lNumHorizontal.TabIndex = 5;
            this.lNumHorizontal.Text = "Horizontal Displays:";
            // 
            // numHorizontal
            // 
            this.numHorizontal.Location = new System.Drawing.Point(143, 3);
            this.numHorizontal.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numHorizontal.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numHorizontal.Name = "numHorizontal";
            this.numHorizontal.Size = new System.Drawing.Size(41, 20);
            this.numHorizontal.TabIndex = 7;
            this.numHorizontal.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numHorizontal.ValueChanged += new System.EventHandler(this.numHorizontal_ValueChanged);
            // 
            // gbEffectiveDisplay
            // 
            this.gbEffectiveDisplay.Controls.Add(this.groupBox2);
            this.gbEffectiveDisplay.Controls.Add(this.gbEffectiveResolution);
            this.gbEffectiveDisplay.Controls.Add(this.flowLayoutPanel10);
            this.gbEffectiveDisplay.Location = new System.Drawing.Point(6, 322);
            this.gbEffectiveDisplay.Name = "gbEffectiveDisplay";
            this.gbEffectiveDisplay.Size = new System.Drawing.Size(513, 118);
            this.gbEffectiveDisplay.TabIndex = 9;
            this.gbEffectiveDisplay.TabStop = false;
            this.gbEffectiveDisplay.Text = "Effective display";
            // 
            // gbEffectiveResolution
            // 
            this.gbEffectiveResolution.Controls.Add(this.flowLayoutPanel11);
            this.gbEffectiveResolution.Controls.Add(this.flowLayoutPanel12);
            this.gbEffectiveResolution.Location = new System.Drawing.Point(214, 19);
            this.gbEffectiveResolution.Name = "gbEffectiveResolution";
            this.gbEffectiveResolution.Size = new System.Drawing.Size(143, 86);
            this.gbEffectiveResolution.TabIndex = 8;
            this.gbEffectiveResolution.TabStop = false;
            this.gbEffectiveResolution.Text = "Effective Resolution";
            // 
            // flowLayoutPanel11
            // 
            this.flowLayoutPanel11.Controls.Add(this.lEffectiveDisplayWidth);
            this.flowLayoutPanel11.Controls.Add(this.tbEffectiveWidth);
            this.flowLayoutPanel11.Location = new System.Drawing.Point(18, 19);
            this.flowLayoutPanel11.Name = "flowLayoutPanel11";
            this.flowLayoutPanel11.Size = new System.Drawing.Size(119, 28);
            this.flowLayoutPanel11.TabIndex = 55;
            // 
            // lEffectiveDisplayWidth
            // 
            this.lEffectiveDisplayWidth.Location = new System.Drawing.Point(3, 3);
            this.lEffectiveDisplayWidth.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lEffectiveDisplayWidth.Name = "lEffectiveDisplayWidth";
            this.lEffectiveDisplayWidth.Size = new System.Drawing.Size(41, 23);
            this.lEffectiveDisplayWidth.TabIndex = 4;
            this.lEffectiveDisplayWidth.Text = "Width:";
            // 
            // tbEffectiveWidth
            // 
            this.tbEffectiveWidth.Location = new System.Drawing.Point(50, 3);
            this.tbEffectiveWidth.Name = "tbEffectiveWidth";
            this.tbEffectiveWidth.Size = new System.Drawing.Size(56, 20);
            this.tbEffectiveWidth.TabIndex = 5;
            // 
            // flowLayoutPanel12
            // 
            this.flowLayoutPanel12.Controls.Add(this.lEffectiveDisplayHeight);
            this.flowLayoutPanel12.Controls.Add(this.tbEffectiveHeight);
            this.flowLayoutPanel12.Location = new System.Drawing.Point(18, 53);
            this.flowLayoutPanel12.Name = "flowLayoutPanel12";
            this.flowLayoutPanel12.Size = new System.Drawing.Size(119, 28);
            this.flowLayoutPanel12.TabIndex = 56;
            // 
            // lEffectiveDisplayHeight
            // 
            this.lEffectiveDisplayHeight.Location = new System.Drawing.Point(3, 3);
            this.lEffectiveDisplayHeight.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lEffectiveDisplayHeight.Name = "lEffectiveDisplayHeight";
            this.lEffectiveDisplayHeight.Size = new System.Drawing.Size(41, 23);
            this.lEffectiveDisplayHeight.TabIndex = 5;
            this.lEffectiveDisplayHeight.Text = "Height:";
            // 
            // tbEffectiveHeight
            // 
            this.tbEffectiveHeight.Location = new System.Drawing.Point(50, 3);
            this.tbEffectiveHeight.Name = "tbEffectiveHeight";
            this.tbEffectiveHeight.Size = new System.Drawing.Size(56, 20);
            this.tbEffectiveHeight.TabIndex = 6;
            // 
            // flowLayoutPanel10
            // 
            this.flowLayoutPanel10.Controls.Add(this.lNumofDisplaysDescription);
            this.flowLayoutPanel10.Controls.Add(this.lNumofDisplays);
            this.flowLayoutPanel10.Location = new System.Drawing.Point(6, 45);
            this.flowLayoutPanel10.Name = "flowLayoutPanel10";
            this.flowLayoutPanel10.Size = new System.Drawing.Size(195, 33);
            this.flowLayoutPanel10.TabIndex = 54;
            // 
            // lNumofDisplaysDescription
            // 
            this.lNumofDisplaysDescription.Location = new System.Drawing.Point(3, 5);
            this.lNumofDisplaysDescription.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.lNumofDisplaysDescription.Name = "lNumofDisplaysDescription";
            this.lNumofDisplaysDescription.Size = new System.Drawing.Size(130, 23);
            this.lNumofDisplaysDescription.TabIndex = 4;
            this.lNumofDisplaysDescription.Text = "Number of Displays:";
            // 
            // lNumofDisplays
            // 
            this.lNumofDisplays.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lNumofDisplays.Location = new System.Drawing.Point(139, 5);
            this.lNumofDisplays.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.lNumofDisplays.Name = "lNumofDisplays";
            this.lNumofDisplays.Size = new System.Drawing.Size(43, 23);
            this.lNumofDisplays.TabIndex = 9;
            this.lNumofDisplays.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(43, 446);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 11;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(168, 446);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 12;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // panelPreview
            // 
            this.panelPreview.AutoScroll = true;
            this.panelPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelPreview.Location = new System.Drawing.Point(3, 16);
            this.panelPreview.Name = "panelPreview";
            this.panelPreview.Size = new System.Drawing.Size(550, 426);
            this.panelPreview.TabIndex = 13;
            // 
            // gbDisplayAddresses
            // 
            this.gbDisplayAddresses.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbDisplayAddresses.Controls.Add(this.panelPreview);
            this.gbDisplayAddresses.Location = new System.Drawing.Point(522, 2);
            this.gbDisplayAddresses.Name = "gbDisplayAddresses";
            this.gbDisplayAddresses.Size = new System.Drawing.Size(556, 445);
            this.gbDisplayAddresses.TabIndex = 9;
            this.gbDisplayAddresses.TabStop = false;
            this.gbDisplayAddresses.Text = "Display Addresses";
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new System.Drawing.Point(288, 94);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(140, 25);
            this.btnSearch.TabIndex = 21;
            this.btnSearch.Text = "Search Displays";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cmbMasterAddress);
            this.groupBox1.Location = new System.Drawing.Point(259, 256);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(200, 60);
            this.groupBox1.TabIndex = 42;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Controller address";
            // 
            // cmbMasterAddress
            // 
            this.cmbMasterAddress.BackColor = System.Drawing.SystemColors.WindowText;
            this.cmbMasterAddress.ForeColor = System.Drawing.SystemColors.Window;
            this.cmbMasterAddress.FormattingEnabled = true;
            this.cmbMasterAddress.Location = new System.Drawing.Point(11, 19);
            this.cmbMasterAddress.Name = "cmbMasterAddress";
            this.cmbMasterAddress.Size = new System.Drawing.Size(178, 21);
            this.cmbMasterAddress.TabIndex = 0;
            this.cmbMasterAddress.SelectedIndexChanged += new System.EventHandler(this.cmbMasterAddress_SelectedIndexChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.flowLayoutPanel8);
            this.groupBox2.Controls.Add(this.flowLayoutPanel14);
            this.groupBox2.Location = new System.Drawing.Point(363, 19);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(143, 86);
            this.groupBox2.TabIndex = 57;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Single Display Resolution";
            // 
            // flowLayoutPanel8
            // 
            this.flowLayoutPanel8.Controls.Add(this.label1);
            this.flowLayoutPanel8.Controls.Add(this.tbSingleWidth);
            this.flowLayoutPanel8.Location = new System.Drawing.Point(18, 19);
            this.flowLayoutPanel8.Name = "flowLayoutPanel8";
            this.flowLayoutPanel8.Size = new System.Drawing.Size(119, 28);
            this.flowLayoutPanel8.TabIndex = 55;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, 3);
            this.label1.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 23);
            this.label1.TabIndex = 4;
            this.label1.Text = "Width:";
            // 
            // tbSingleWidth
            // 
            this.tbSingleWidth.Location = new System.Drawing.Point(50, 3);
            this.tbSingleWidth.Name = "tbSingleWidth";
            this.tbSingleWidth.Size = new System.Drawing.Size(56, 20);
            this.tbSingleWidth.TabIndex = 5;
            // 
            // flowLayoutPanel14
            // 
            this.flowLayoutPanel14.Controls.Add(this.label2);
            this.flowLayoutPanel14.Controls.Add(this.tbSingleHeight);
            this.flowLayoutPanel14.Location = new System.Drawing.Point(18, 53);
            this.flowLayoutPanel14.Name = "flowLayoutPanel14";
            this.flowLayoutPanel14.Size = new System.Drawing.Size(119, 28);
            this.flowLayoutPanel14.TabIndex = 56;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(3, 3);
            this.label2.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 23);
            this.label2.TabIndex = 5;
            this.label2.Text = "Height:";
            // 
            // tbSingleHeight
            // 
            this.tbSingleHeight.Location = new System.Drawing.Point(50, 3);
            this.tbSingleHeight.Name = "tbSingleHeight";
            this.tbSingleHeight.Size = new System.Drawing.Size(56, 20);
            this.tbSingleHeight.TabIndex = 6;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.cmbHostIp);
            this.groupBox3.Location = new System.Drawing.Point(259, 190);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(200, 60);
            this.groupBox3.TabIndex = 43;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Host IP address";
            // 
            // cmbHostIp
            // 
            this.cmbHostIp.BackColor = System.Drawing.SystemColors.Window;
            this.cmbHostIp.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cmbHostIp.FormattingEnabled = true;
            this.cmbHostIp.Location = new System.Drawing.Point(11, 19);
            this.cmbHostIp.Name = "cmbHostIp";
            this.cmbHostIp.Size = new System.Drawing.Size(178, 21);
            this.cmbHostIp.TabIndex = 0;
            // 
            // CommunicationMultiController
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(1090, 481);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.cbLoadFromLibrary);
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.lLoadFromLibrary);
            this.Controls.Add(this.gbDisplayAddresses);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.gbEffectiveDisplay);
            this.Controls.Add(this.gbDisplayMatrix);
            this.Controls.Add(this.gbDisplay);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.KeyPreview = true;
            this.Name = "CommunicationMultiController";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = " ";
            this.Load += new System.EventHandler(this.CommunicationMultiController_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CommunicationSplit_KeyDown);
            this.gbDisplay.ResumeLayout(false);
            this.flowLayoutPanel13.ResumeLayout(false);
            this.flowLayoutPanel4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numDisplayHeight)).EndInit();
            this.flowLayoutPanel7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numHorizontalSegmentsHeight)).EndInit();
            this.flowLayoutPanel9.ResumeLayout(false);
            this.flowLayoutPanel9.PerformLayout();
            this.flpPixelColor.ResumeLayout(false);
            this.flowLayoutPanel6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numVerticalSegmentsWidth)).EndInit();
            this.flowLayoutPanel5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numFormatActivePanel)).EndInit();
            this.flowLayoutPanel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numDisplayWidth)).EndInit();
            this.gbDisplayMatrix.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numVertical)).EndInit();
            this.flowLayoutPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numHorizontal)).EndInit();
            this.gbEffectiveDisplay.ResumeLayout(false);
            this.gbEffectiveResolution.ResumeLayout(false);
            this.flowLayoutPanel11.ResumeLayout(false);
            this.flowLayoutPanel11.PerformLayout();
            this.flowLayoutPanel12.ResumeLayout(false);
            this.flowLayoutPanel12.PerformLayout();
            this.flowLayoutPanel10.ResumeLayout(false);
            this.gbDisplayAddresses.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.flowLayoutPanel8.ResumeLayout(false);
            this.flowLayoutPanel8.PerformLayout();
            this.flowLayoutPanel14.ResumeLayout(false);
            this.flowLayoutPanel14.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
