namespace DisplayStudio2017
{
    partial class CommunicationMulti
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.gbDisplay = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel10 = new System.Windows.Forms.FlowLayoutPanel();
            this.lColorType = new System.Windows.Forms.Label();
            this.cmbColorType = new System.Windows.Forms.ComboBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.lDisplayWidth = new System.Windows.Forms.Label();
            this.numDisplayWidth = new System.Windows.Forms.NumericUpDown();
            this.flowLayoutPanel5 = new System.Windows.Forms.FlowLayoutPanel();
            this.lHorizontalSegmentsHeight = new System.Windows.Forms.Label();
            this.numHorizontalSegmentsHeight = new System.Windows.Forms.NumericUpDown();
            this.flpPixelColor = new System.Windows.Forms.FlowLayoutPanel();
            this.lPixelColor = new System.Windows.Forms.Label();
            this.btnPixelColor = new System.Windows.Forms.Button();
            this.flowLayoutPanel7 = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.flowLayoutPanel8 = new System.Windows.Forms.FlowLayoutPanel();
            this.lDisplayCrossShape = new System.Windows.Forms.Label();
            this.cbOblikKrsta = new System.Windows.Forms.CheckBox();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.lVerticalSegmentsWidth = new System.Windows.Forms.Label();
            this.numVerticalSegmentsWidth = new System.Windows.Forms.NumericUpDown();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.lFormatActivePanel = new System.Windows.Forms.Label();
            this.numFormatActivePanel = new System.Windows.Forms.NumericUpDown();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.lDisplayHeight = new System.Windows.Forms.Label();
            this.numDisplayHeight = new System.Windows.Forms.NumericUpDown();
            this.btnGetFromDisplay = new System.Windows.Forms.Button();
            this.cbLoadFromLibrary = new System.Windows.Forms.CheckBox();
            this.lLoadFromLibrary = new System.Windows.Forms.Label();
            this.gbDisplayMatrix = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel9 = new System.Windows.Forms.FlowLayoutPanel();
            this.lNumDisplays = new System.Windows.Forms.Label();
            this.numDisplays = new System.Windows.Forms.NumericUpDown();
            this.pDisplayAddresses = new System.Windows.Forms.Panel();
            this.dgvDisplayAddresses = new System.Windows.Forms.DataGridView();
            this.DisplaysAddresses = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.btnSearch = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cmbHostIp = new System.Windows.Forms.ComboBox();
            this.gbDisplay.SuspendLayout();
            this.flowLayoutPanel10.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDisplayWidth)).BeginInit();
            this.flowLayoutPanel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numHorizontalSegmentsHeight)).BeginInit();
            this.flpPixelColor.SuspendLayout();
            this.flowLayoutPanel7.SuspendLayout();
            this.flowLayoutPanel8.SuspendLayout();
            this.flowLayoutPanel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numVerticalSegmentsWidth)).BeginInit();
            this.flowLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numFormatActivePanel)).BeginInit();
            this.flowLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDisplayHeight)).BeginInit();
            this.gbDisplayMatrix.SuspendLayout();
            this.flowLayoutPanel9.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDisplays)).BeginInit();
            this.pDisplayAddresses.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDisplayAddresses)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(262, 419);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 14;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(51, 419);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 13;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // gbDisplay
            // 
            this.gbDisplay.Controls.Add(this.flowLayoutPanel10);
            this.gbDisplay.Controls.Add(this.flowLayoutPanel1);
            this.gbDisplay.Controls.Add(this.flowLayoutPanel5);
            this.gbDisplay.Controls.Add(this.flpPixelColor);
            this.gbDisplay.Controls.Add(this.flowLayoutPanel8);
            this.gbDisplay.Controls.Add(this.flowLayoutPanel4);
            this.gbDisplay.Controls.Add(this.flowLayoutPanel3);
            this.gbDisplay.Controls.Add(this.flowLayoutPanel2);
            this.gbDisplay.Controls.Add(this.btnGetFromDisplay);
            this.gbDisplay.Location = new System.Drawing.Point(12, 76);
            this.gbDisplay.Name = "gbDisplay";
            this.gbDisplay.Size = new System.Drawing.Size(231, 295);
            this.gbDisplay.TabIndex = 15;
            this.gbDisplay.TabStop = false;
            this.gbDisplay.Text = "Displays Resolution";
            // 
            // flowLayoutPanel10
            // 
            this.flowLayoutPanel10.Controls.Add(this.lColorType);
            this.flowLayoutPanel10.Controls.Add(this.cmbColorType);
            this.flowLayoutPanel10.Location = new System.Drawing.Point(6, 222);
            this.flowLayoutPanel10.Name = "flowLayoutPanel10";
            this.flowLayoutPanel10.Size = new System.Drawing.Size(219, 31);
            this.flowLayoutPanel10.TabIndex = 55;
            // 
            // lColorType
            // 
            this.lColorType.Location = new System.Drawing.Point(3, 3);
            this.lColorType.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lColorType.Name = "lColorType";
            this.lColorType.Size = new System.Drawing.Size(111, 26);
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
            this.cmbColorType.Location = new System.Drawing.Point(120, 3);
            this.cmbColorType.Name = "cmbColorType";
            this.cmbColorType.Size = new System.Drawing.Size(94, 21);
            this.cmbColorType.TabIndex = 41;
            this.cmbColorType.SelectedIndexChanged += new System.EventHandler(this.cmbColorType_SelectedIndexChanged);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.lDisplayWidth);
            this.flowLayoutPanel1.Controls.Add(this.numDisplayWidth);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(6, 19);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(219, 28);
            this.flowLayoutPanel1.TabIndex = 46;
            // 
            // lDisplayWidth
            // 
            this.lDisplayWidth.Location = new System.Drawing.Point(3, 3);
            this.lDisplayWidth.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lDisplayWidth.Name = "lDisplayWidth";
            this.lDisplayWidth.Size = new System.Drawing.Size(130, 20);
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
            this.numDisplayWidth.Location = new System.Drawing.Point(139, 3);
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
            this.numDisplayWidth.Validating += new System.ComponentModel.CancelEventHandler(this.numDisplayWidth_Validating);
            // 
            // flowLayoutPanel5
            // 
            this.flowLayoutPanel5.Controls.Add(this.lHorizontalSegmentsHeight);
            this.flowLayoutPanel5.Controls.Add(this.numHorizontalSegmentsHeight);
            this.flowLayoutPanel5.Location = new System.Drawing.Point(6, 135);
            this.flowLayoutPanel5.Name = "flowLayoutPanel5";
            this.flowLayoutPanel5.Size = new System.Drawing.Size(219, 28);
            this.flowLayoutPanel5.TabIndex = 51;
            // 
            // lHorizontalSegmentsHeight
            // 
            this.lHorizontalSegmentsHeight.Location = new System.Drawing.Point(3, 3);
            this.lHorizontalSegmentsHeight.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lHorizontalSegmentsHeight.Name = "lHorizontalSegmentsHeight";
            this.lHorizontalSegmentsHeight.Size = new System.Drawing.Size(166, 23);
            this.lHorizontalSegmentsHeight.TabIndex = 49;
            this.lHorizontalSegmentsHeight.Text = "Horizontal Segments Height:";
            // 
            // numHorizontalSegmentsHeight
            // 
            this.numHorizontalSegmentsHeight.Location = new System.Drawing.Point(175, 3);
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
            // flpPixelColor
            // 
            this.flpPixelColor.Controls.Add(this.lPixelColor);
            this.flpPixelColor.Controls.Add(this.btnPixelColor);
            this.flpPixelColor.Controls.Add(this.flowLayoutPanel7);
            this.flpPixelColor.Location = new System.Drawing.Point(6, 164);
            this.flpPixelColor.Name = "flpPixelColor";
            this.flpPixelColor.Size = new System.Drawing.Size(219, 28);
            this.flpPixelColor.TabIndex = 52;
            // 
            // lPixelColor
            // 
            this.lPixelColor.Location = new System.Drawing.Point(3, 3);
            this.lPixelColor.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lPixelColor.Name = "lPixelColor";
            this.lPixelColor.Size = new System.Drawing.Size(166, 23);
            this.lPixelColor.TabIndex = 52;
            this.lPixelColor.Text = "Pixels Color:";
            // 
            // btnPixelColor
            // 
            this.btnPixelColor.Location = new System.Drawing.Point(175, 3);
            this.btnPixelColor.Name = "btnPixelColor";
            this.btnPixelColor.Size = new System.Drawing.Size(37, 23);
            this.btnPixelColor.TabIndex = 45;
            this.btnPixelColor.UseVisualStyleBackColor = true;
            this.btnPixelColor.Click += new System.EventHandler(this.btnPixelColor_Click);
            // 
            // flowLayoutPanel7
            // 
            this.flowLayoutPanel7.Controls.Add(this.label1);
            this.flowLayoutPanel7.Controls.Add(this.button1);
            this.flowLayoutPanel7.Location = new System.Drawing.Point(3, 32);
            this.flowLayoutPanel7.Name = "flowLayoutPanel7";
            this.flowLayoutPanel7.Size = new System.Drawing.Size(197, 28);
            this.flowLayoutPanel7.TabIndex = 53;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, 3);
            this.label1.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(141, 23);
            this.label1.TabIndex = 52;
            this.label1.Text = "Pixels Color:";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(150, 3);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(37, 23);
            this.button1.TabIndex = 45;
            this.button1.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanel8
            // 
            this.flowLayoutPanel8.Controls.Add(this.lDisplayCrossShape);
            this.flowLayoutPanel8.Controls.Add(this.cbOblikKrsta);
            this.flowLayoutPanel8.Location = new System.Drawing.Point(6, 193);
            this.flowLayoutPanel8.Name = "flowLayoutPanel8";
            this.flowLayoutPanel8.Size = new System.Drawing.Size(219, 28);
            this.flowLayoutPanel8.TabIndex = 54;
            // 
            // lDisplayCrossShape
            // 
            this.lDisplayCrossShape.Location = new System.Drawing.Point(3, 3);
            this.lDisplayCrossShape.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lDisplayCrossShape.Name = "lDisplayCrossShape";
            this.lDisplayCrossShape.Size = new System.Drawing.Size(178, 17);
            this.lDisplayCrossShape.TabIndex = 48;
            this.lDisplayCrossShape.Text = "Display Cross Shape:";
            // 
            // cbOblikKrsta
            // 
            this.cbOblikKrsta.AutoSize = true;
            this.cbOblikKrsta.Location = new System.Drawing.Point(187, 3);
            this.cbOblikKrsta.Name = "cbOblikKrsta";
            this.cbOblikKrsta.Size = new System.Drawing.Size(15, 14);
            this.cbOblikKrsta.TabIndex = 46;
            this.cbOblikKrsta.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanel4
            // 
            this.flowLayoutPanel4.Controls.Add(this.lVerticalSegmentsWidth);
            this.flowLayoutPanel4.Controls.Add(this.numVerticalSegmentsWidth);
            this.flowLayoutPanel4.Location = new System.Drawing.Point(6, 106);
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            this.flowLayoutPanel4.Size = new System.Drawing.Size(219, 28);
            this.flowLayoutPanel4.TabIndex = 49;
            // 
            // lVerticalSegmentsWidth
            // 
            this.lVerticalSegmentsWidth.Location = new System.Drawing.Point(3, 3);
            this.lVerticalSegmentsWidth.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lVerticalSegmentsWidth.Name = "lVerticalSegmentsWidth";
            this.lVerticalSegmentsWidth.Size = new System.Drawing.Size(166, 23);
            this.lVerticalSegmentsWidth.TabIndex = 47;
            this.lVerticalSegmentsWidth.Text = "Vertical Segments Width:";
            // 
            // numVerticalSegmentsWidth
            // 
            this.numVerticalSegmentsWidth.Location = new System.Drawing.Point(175, 3);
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
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.Controls.Add(this.lFormatActivePanel);
            this.flowLayoutPanel3.Controls.Add(this.numFormatActivePanel);
            this.flowLayoutPanel3.Location = new System.Drawing.Point(6, 77);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.flowLayoutPanel3.Size = new System.Drawing.Size(219, 28);
            this.flowLayoutPanel3.TabIndex = 48;
            // 
            // lFormatActivePanel
            // 
            this.lFormatActivePanel.Location = new System.Drawing.Point(3, 3);
            this.lFormatActivePanel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lFormatActivePanel.Name = "lFormatActivePanel";
            this.lFormatActivePanel.Size = new System.Drawing.Size(130, 20);
            this.lFormatActivePanel.TabIndex = 42;
            this.lFormatActivePanel.Text = "Active Panel Format:";
            // 
            // numFormatActivePanel
            // 
            this.numFormatActivePanel.Location = new System.Drawing.Point(139, 3);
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
            this.numFormatActivePanel.Size = new System.Drawing.Size(75, 20);
            this.numFormatActivePanel.TabIndex = 43;
            this.numFormatActivePanel.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Controls.Add(this.lDisplayHeight);
            this.flowLayoutPanel2.Controls.Add(this.numDisplayHeight);
            this.flowLayoutPanel2.Location = new System.Drawing.Point(6, 48);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(219, 28);
            this.flowLayoutPanel2.TabIndex = 47;
            // 
            // lDisplayHeight
            // 
            this.lDisplayHeight.Location = new System.Drawing.Point(3, 3);
            this.lDisplayHeight.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lDisplayHeight.Name = "lDisplayHeight";
            this.lDisplayHeight.Size = new System.Drawing.Size(130, 20);
            this.lDisplayHeight.TabIndex = 5;
            this.lDisplayHeight.Text = "Height (Pixels):";
            // 
            // numDisplayHeight
            // 
            this.numDisplayHeight.Location = new System.Drawing.Point(139, 3);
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
            // 
            // btnGetFromDisplay
            // 
            this.btnGetFromDisplay.Location = new System.Drawing.Point(54, 259);
            this.btnGetFromDisplay.Name = "btnGetFromDisplay";
            this.btnGetFromDisplay.Size = new System.Drawing.Size(121, 23);
            this.btnGetFromDisplay.TabIndex = 33;
            this.btnGetFromDisplay.Text = "Get From Displays";
            this.btnGetFromDisplay.UseVisualStyleBackColor = true;
            this.btnGetFromDisplay.Click += new System.EventHandler(this.btnGetFromDisplay_Click);
            // 
            // cbLoadFromLibrary
            // 
            this.cbLoadFromLibrary.AutoSize = true;
            this.cbLoadFromLibrary.Location = new System.Drawing.Point(114, 390);
            this.cbLoadFromLibrary.Name = "cbLoadFromLibrary";
            this.cbLoadFromLibrary.Size = new System.Drawing.Size(15, 14);
            this.cbLoadFromLibrary.TabIndex = 45;
            this.cbLoadFromLibrary.UseVisualStyleBackColor = true;
            // 
            // lLoadFromLibrary
            // 
            this.lLoadFromLibrary.AutoSize = true;
            this.lLoadFromLibrary.Location = new System.Drawing.Point(51, 374);
            this.lLoadFromLibrary.Name = "lLoadFromLibrary";
            this.lLoadFromLibrary.Size = new System.Drawing.Size(140, 13);
            this.lLoadFromLibrary.TabIndex = 44;
            this.lLoadFromLibrary.Text = "Load All Media From Library:";
            // 
            // gbDisplayMatrix
            // 
            this.gbDisplayMatrix.Controls.Add(this.flowLayoutPanel9);
            this.gbDisplayMatrix.Location = new System.Drawing.Point(12, 12);
            this.gbDisplayMatrix.Name = "gbDisplayMatrix";
            this.gbDisplayMatrix.Size = new System.Drawing.Size(231, 45);
            this.gbDisplayMatrix.TabIndex = 16;
            this.gbDisplayMatrix.TabStop = false;
            // 
            // flowLayoutPanel9
            // 
            this.flowLayoutPanel9.Controls.Add(this.lNumDisplays);
            this.flowLayoutPanel9.Controls.Add(this.numDisplays);
            this.flowLayoutPanel9.Location = new System.Drawing.Point(6, 10);
            this.flowLayoutPanel9.Name = "flowLayoutPanel9";
            this.flowLayoutPanel9.Size = new System.Drawing.Size(219, 28);
            this.flowLayoutPanel9.TabIndex = 55;
            // 
            // lNumDisplays
            // 
            this.lNumDisplays.Location = new System.Drawing.Point(3, 3);
            this.lNumDisplays.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lNumDisplays.Name = "lNumDisplays";
            this.lNumDisplays.Size = new System.Drawing.Size(157, 20);
            this.lNumDisplays.TabIndex = 4;
            this.lNumDisplays.Text = "Number of Displays:";
            // 
            // numDisplays
            // 
            this.numDisplays.Location = new System.Drawing.Point(166, 3);
            this.numDisplays.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numDisplays.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numDisplays.Name = "numDisplays";
            this.numDisplays.Size = new System.Drawing.Size(41, 20);
            this.numDisplays.TabIndex = 6;
            this.numDisplays.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numDisplays.ValueChanged += new System.EventHandler(this.numDisplays_ValueChanged);
            // 
            // pDisplayAddresses
            // 
            this.pDisplayAddresses.Controls.Add(this.dgvDisplayAddresses);
            this.pDisplayAddresses.Location = new System.Drawing.Point(262, 95);
            this.pDisplayAddresses.Name = "pDisplayAddresses";
            this.pDisplayAddresses.Size = new System.Drawing.Size(206, 276);
            this.pDisplayAddresses.TabIndex = 17;
            // 
            // dgvDisplayAddresses
            // 
            this.dgvDisplayAddresses.AllowUserToAddRows = false;
            this.dgvDisplayAddresses.AllowUserToDeleteRows = false;
            this.dgvDisplayAddresses.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvDisplayAddresses.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DisplaysAddresses});
            this.dgvDisplayAddresses.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvDisplayAddresses.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgvDisplayAddresses.Location = new System.Drawing.Point(0, 0);
            this.dgvDisplayAddresses.MultiSelect = false;
            this.dgvDisplayAddresses.Name = "dgvDisplayAddresses";
            this.dgvDisplayAddresses.RowHeadersWidth = 60;
            this.dgvDisplayAddresses.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvDisplayAddresses.Size = new System.Drawing.Size(206, 276);
            this.dgvDisplayAddresses.TabIndex = 0;
            this.dgvDisplayAddresses.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvDisplayAddresses_DataError);
            // 
            // DisplaysAddresses
            // 
            this.DisplaysAddresses.HeaderText = "Display Addresses";
            this.DisplaysAddresses.Name = "DisplaysAddresses";
            this.DisplaysAddresses.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.DisplaysAddresses.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.DisplaysAddresses.Width = 125;
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new System.Drawing.Point(296, 63);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(140, 25);
            this.btnSearch.TabIndex = 20;
            this.btnSearch.Text = "Search Displays";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cmbHostIp);
            this.groupBox1.Location = new System.Drawing.Point(249, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(231, 45);
            this.groupBox1.TabIndex = 56;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Host IP address";
            // 
            // cmbHostIp
            // 
            this.cmbHostIp.FormattingEnabled = true;
            this.cmbHostIp.Location = new System.Drawing.Point(13, 16);
            this.cmbHostIp.Name = "cmbHostIp";
            this.cmbHostIp.Size = new System.Drawing.Size(205, 21);
            this.cmbHostIp.TabIndex = 0;
            // 
            // CommunicationMulti
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(479, 454);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.cbLoadFromLibrary);
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.lLoadFromLibrary);
            this.Controls.Add(this.pDisplayAddresses);
            this.Controls.Add(this.gbDisplayMatrix);
            this.Controls.Add(this.gbDisplay);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.Name = "CommunicationMulti";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Multi Display Configuration";
            this.Shown += new System.EventHandler(this.CommunicationMulti_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CommunicationMulti_KeyDown);
            this.gbDisplay.ResumeLayout(false);
            this.flowLayoutPanel10.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numDisplayWidth)).EndInit();
            this.flowLayoutPanel5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numHorizontalSegmentsHeight)).EndInit();
            this.flpPixelColor.ResumeLayout(false);
            this.flowLayoutPanel7.ResumeLayout(false);
            this.flowLayoutPanel8.ResumeLayout(false);
            this.flowLayoutPanel8.PerformLayout();
            this.flowLayoutPanel4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numVerticalSegmentsWidth)).EndInit();
            this.flowLayoutPanel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numFormatActivePanel)).EndInit();
            this.flowLayoutPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numDisplayHeight)).EndInit();
            this.gbDisplayMatrix.ResumeLayout(false);
            this.flowLayoutPanel9.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numDisplays)).EndInit();
            this.pDisplayAddresses.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvDisplayAddresses)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox gbDisplay;
        public System.Windows.Forms.NumericUpDown numDisplayHeight;
        public System.Windows.Forms.NumericUpDown numDisplayWidth;
        private System.Windows.Forms.Label lDisplayHeight;
        private System.Windows.Forms.Label lDisplayWidth;
        private System.Windows.Forms.GroupBox gbDisplayMatrix;
        public System.Windows.Forms.NumericUpDown numDisplays;
        private System.Windows.Forms.Label lNumDisplays;
        private System.Windows.Forms.Button btnGetFromDisplay;
        private System.Windows.Forms.Panel pDisplayAddresses;
        private System.Windows.Forms.DataGridView dgvDisplayAddresses;
        private System.Windows.Forms.Button btnSearch;
        private System.Windows.Forms.DataGridViewComboBoxColumn DisplaysAddresses;
        public System.Windows.Forms.CheckBox cbLoadFromLibrary;
        private System.Windows.Forms.Label lLoadFromLibrary;
        public System.Windows.Forms.NumericUpDown numFormatActivePanel;
        private System.Windows.Forms.Label lFormatActivePanel;
        private System.Windows.Forms.Label lPixelColor;
        private System.Windows.Forms.Label lDisplayCrossShape;
        public System.Windows.Forms.NumericUpDown numHorizontalSegmentsHeight;
        public System.Windows.Forms.NumericUpDown numVerticalSegmentsWidth;
        private System.Windows.Forms.Label lHorizontalSegmentsHeight;
        private System.Windows.Forms.Label lVerticalSegmentsWidth;
        public System.Windows.Forms.CheckBox cbOblikKrsta;
        public System.Windows.Forms.Button btnPixelColor;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel4;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel5;
        private System.Windows.Forms.FlowLayoutPanel flpPixelColor;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel7;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.Button button1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel8;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel9;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel10;
        private System.Windows.Forms.Label lColorType;
        public System.Windows.Forms.ComboBox cmbColorType;
        private System.Windows.Forms.GroupBox groupBox1;
        public System.Windows.Forms.ComboBox cmbHostIp;
    }
}
