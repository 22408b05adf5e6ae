namespace DisplayStudio2011
{
    partial class SchedulerForma
    {
		public System.Collections.Generic.List<Scheduler> ListScheduler = new System.Collections.Generic.List<Scheduler>(100);
        private string sSchedulerEveryDay = "Every Day";
        private string sSchedulerWeekends = "Weekends";
        private string sSchedulerWorkdays = "Workdays";
        private string sSchedulerMondays = "Mondays";
        private string sSchedulerTuesdays = "Tuesdays";
        private string sSchedulerWednesdays = "Wednesdays";
        private string sSchedulerThursdays = "Thursdays";
        private string sSchedulerFridays = "Fridays";
        private string sSchedulerSaturdays = "Saturdays";
        private string sSchedulerSundays = "Sundays";
        private string sSchedulerSet = "Set";
        private string sSchedulerInsert = "Insert";
        
		///<summary>
		///Konstruktor t&#345;&#237;dy.
		///</summary>
		public SchedulerForma()
		{
			InitializeComponent();
            Prevedi();
            cmbRepeating.Items.Clear();
            cmbRepeating.Items.Add(sSchedulerEveryDay);
            cmbRepeating.Items.Add(sSchedulerWorkdays);
            cmbRepeating.Items.Add(sSchedulerWeekends);
            cmbRepeating.Items.Add(sSchedulerMondays);
            cmbRepeating.Items.Add(sSchedulerTuesdays);
            cmbRepeating.Items.Add(sSchedulerWednesdays);
            cmbRepeating.Items.Add(sSchedulerThursdays);
            cmbRepeating.Items.Add(sSchedulerFridays);
            cmbRepeating.Items.Add(sSchedulerSaturdays);
            cmbRepeating.Items.Add(sSchedulerSundays);
            cmbRepeating.SelectedIndex = 0;
		}
		
		/// <summary>
		/// Uvol&#328;uje v&#353;echny pou&#382;it&#233; zdroje.
		/// </summary>
		/// <param name="disposing">true, pokud by m&#283;lo doj&#237;t k uvol&#328;ov&#225;n&#237; spravovan&#253;ch zdroj&#367;, jinak false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if ((components != null)) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.datePicker = new System.Windows.Forms.DateTimePicker();
            this.labelDate = new System.Windows.Forms.Label();
            this.labelTime = new System.Windows.Forms.Label();
            this.timePicker = new System.Windows.Forms.DateTimePicker();
            this.gbDateTime = new System.Windows.Forms.GroupBox();
            this.cmbRepeating = new System.Windows.Forms.ComboBox();
            this.gbMethod = new System.Windows.Forms.GroupBox();
            this.rbInsert = new System.Windows.Forms.RadioButton();
            this.rbSet = new System.Windows.Forms.RadioButton();
            this.cmbList = new System.Windows.Forms.ComboBox();
            this.labelMethod = new System.Windows.Forms.Label();
            this.labelList = new System.Windows.Forms.Label();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.lvScheduler = new System.Windows.Forms.ListView();
            this.colList = new System.Windows.Forms.ColumnHeader();
            this.colDate = new System.Windows.Forms.ColumnHeader();
            this.colTime = new System.Windows.Forms.ColumnHeader();
            this.colMethod = new System.Windows.Forms.ColumnHeader();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.cbRepeating = new System.Windows.Forms.CheckBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.gbDateTime.SuspendLayout();
            this.gbMethod.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            this.flowLayoutPanel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // datePicker
            // 
            this.datePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.datePicker.Location = new System.Drawing.Point(48, 3);
            this.datePicker.Name = "datePicker";
            this.datePicker.Size = new System.Drawing.Size(96, 20);
            this.datePicker.TabIndex = 0;
            // 
            // labelDate
            // 
            this.labelDate.Location = new System.Drawing.Point(3, 3);
            this.labelDate.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.labelDate.Name = "labelDate";
            this.labelDate.Size = new System.Drawing.Size(39, 20);
            this.labelDate.TabIndex = 1;
            this.labelDate.Text = "Date:";
            // 
            // labelTime
            // 
            this.labelTime.Location = new System.Drawing.Point(3, 3);
            this.labelTime.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.labelTime.Name = "labelTime";
            this.labelTime.Size = new System.Drawing.Size(40, 20);
            this.labelTime.TabIndex = 2;
            this.labelTime.Text = "Time:";
            // 
            // timePicker
            // 
            this.timePicker.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.timePicker.Location = new System.Drawing.Point(49, 3);
            this.timePicker.Name = "timePicker";
            this.timePicker.ShowUpDown = true;
            this.timePicker.Size = new System.Drawing.Size(96, 20);
            this.timePicker.TabIndex = 3;
            this.timePicker.Value = new System.DateTime(2010, 7, 1, 12, 43, 0, 0);
            // 
            // gbDateTime
            // 
            this.gbDateTime.Controls.Add(this.flowLayoutPanel1);
            this.gbDateTime.Controls.Add(this.cbRepeating);
            this.gbDateTime.Controls.Add(this.flowLayoutPanel4);
            this.gbDateTime.Controls.Add(this.flowLayoutPanel3);
            this.gbDateTime.Controls.Add(this.flowLayoutPanel2);
            this.gbDateTime.Controls.Add(this.cmbRepeating);
            this.gbDateTime.Location = new System.Drawing.Point(12, 12);
            this.gbDateTime.Name = "gbDateTime";
            this.gbDateTime.Size = new System.Drawing.Size(336, 226);
            this.gbDateTime.TabIndex = 4;
            this.gbDateTime.TabStop = false;
            this.gbDateTime.Text = "Schedule entry";
            // 
            // cmbRepeating
            // 
            this.cmbRepeating.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRepeating.Enabled = false;
            this.cmbRepeating.FormattingEnabled = true;
            this.cmbRepeating.Items.AddRange(new object[] {
            "Every Day",
            "Every Workday",
            "Every Weekend",
            "Every Monday",
            "Every Tuesday",
            "Every Wednesday",
            "Every Thursday",
            "Every Friday",
            "Every Saturday",
            "Every Sunday"});
            this.cmbRepeating.Location = new System.Drawing.Point(194, 52);
            this.cmbRepeating.Name = "cmbRepeating";
            this.cmbRepeating.Size = new System.Drawing.Size(121, 21);
            this.cmbRepeating.TabIndex = 12;
            // 
            // gbMethod
            // 
            this.gbMethod.Controls.Add(this.rbInsert);
            this.gbMethod.Controls.Add(this.rbSet);
            this.gbMethod.Location = new System.Drawing.Point(66, 3);
            this.gbMethod.Name = "gbMethod";
            this.gbMethod.Size = new System.Drawing.Size(190, 70);
            this.gbMethod.TabIndex = 8;
            this.gbMethod.TabStop = false;
            // 
            // rbInsert
            // 
            this.rbInsert.AutoSize = true;
            this.rbInsert.Location = new System.Drawing.Point(11, 42);
            this.rbInsert.Name = "rbInsert";
            this.rbInsert.Size = new System.Drawing.Size(109, 17);
            this.rbInsert.TabIndex = 1;
            this.rbInsert.Text = "Insert selected list";
            this.rbInsert.UseVisualStyleBackColor = true;
            // 
            // rbSet
            // 
            this.rbSet.AutoSize = true;
            this.rbSet.Checked = true;
            this.rbSet.Location = new System.Drawing.Point(11, 19);
            this.rbSet.Name = "rbSet";
            this.rbSet.Size = new System.Drawing.Size(102, 17);
            this.rbSet.TabIndex = 0;
            this.rbSet.TabStop = true;
            this.rbSet.Text = "Set list as active";
            this.rbSet.UseVisualStyleBackColor = true;
            // 
            // cmbList
            // 
            this.cmbList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbList.FormattingEnabled = true;
            this.cmbList.Location = new System.Drawing.Point(49, 3);
            this.cmbList.Name = "cmbList";
            this.cmbList.Size = new System.Drawing.Size(96, 21);
            this.cmbList.TabIndex = 7;
            this.cmbList.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbList_KeyPress);
            // 
            // labelMethod
            // 
            this.labelMethod.Location = new System.Drawing.Point(3, 15);
            this.labelMethod.Margin = new System.Windows.Forms.Padding(3, 15, 3, 0);
            this.labelMethod.Name = "labelMethod";
            this.labelMethod.Size = new System.Drawing.Size(57, 47);
            this.labelMethod.TabIndex = 6;
            this.labelMethod.Text = "Method:";
            // 
            // labelList
            // 
            this.labelList.Location = new System.Drawing.Point(3, 3);
            this.labelList.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.labelList.Name = "labelList";
            this.labelList.Size = new System.Drawing.Size(40, 21);
            this.labelList.TabIndex = 5;
            this.labelList.Text = "List:";
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(357, 177);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 9;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(357, 211);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(75, 23);
            this.btnRemove.TabIndex = 10;
            this.btnRemove.Text = "Remove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // lvScheduler
            // 
            this.lvScheduler.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colList,
            this.colDate,
            this.colTime,
            this.colMethod});
            this.lvScheduler.FullRowSelect = true;
            this.lvScheduler.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvScheduler.Location = new System.Drawing.Point(13, 244);
            this.lvScheduler.Name = "lvScheduler";
            this.lvScheduler.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lvScheduler.Size = new System.Drawing.Size(335, 234);
            this.lvScheduler.TabIndex = 11;
            this.lvScheduler.UseCompatibleStateImageBehavior = false;
            this.lvScheduler.View = System.Windows.Forms.View.Details;
            this.lvScheduler.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.lvScheduler_KeyPress);
            // 
            // colList
            // 
            this.colList.Text = "List";
            this.colList.Width = 80;
            // 
            // colDate
            // 
            this.colDate.Text = "Date";
            this.colDate.Width = 80;
            // 
            // colTime
            // 
            this.colTime.Text = "Time";
            this.colTime.Width = 80;
            // 
            // colMethod
            // 
            this.colMethod.Text = "Method";
            this.colMethod.Width = 80;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(94, 484);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 12;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(215, 484);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // cbRepeating
            // 
            this.cbRepeating.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbRepeating.AutoSize = true;
            this.cbRepeating.Location = new System.Drawing.Point(194, 23);
            this.cbRepeating.Name = "cbRepeating";
            this.cbRepeating.Size = new System.Drawing.Size(66, 23);
            this.cbRepeating.TabIndex = 14;
            this.cbRepeating.Text = "Repeating";
            this.cbRepeating.UseVisualStyleBackColor = true;
            this.cbRepeating.CheckedChanged += new System.EventHandler(this.cbRepeating_CheckedChanged);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.labelDate);
            this.flowLayoutPanel1.Controls.Add(this.datePicker);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(18, 23);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(151, 28);
            this.flowLayoutPanel1.TabIndex = 15;
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Controls.Add(this.labelTime);
            this.flowLayoutPanel2.Controls.Add(this.timePicker);
            this.flowLayoutPanel2.Location = new System.Drawing.Point(18, 79);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(151, 28);
            this.flowLayoutPanel2.TabIndex = 16;
            // 
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.Controls.Add(this.labelList);
            this.flowLayoutPanel3.Controls.Add(this.cmbList);
            this.flowLayoutPanel3.Location = new System.Drawing.Point(18, 113);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.flowLayoutPanel3.Size = new System.Drawing.Size(151, 28);
            this.flowLayoutPanel3.TabIndex = 17;
            // 
            // flowLayoutPanel4
            // 
            this.flowLayoutPanel4.Controls.Add(this.labelMethod);
            this.flowLayoutPanel4.Controls.Add(this.gbMethod);
            this.flowLayoutPanel4.Location = new System.Drawing.Point(18, 147);
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            this.flowLayoutPanel4.Size = new System.Drawing.Size(260, 79);
            this.flowLayoutPanel4.TabIndex = 18;
            // 
            // SchedulerForma
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(444, 511);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lvScheduler);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.gbDateTime);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.Name = "SchedulerForma";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Scheduler";
            this.Load += new System.EventHandler(this.SchedulerForma_Load);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SchedulerForma_KeyPress);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SchedulerForma_KeyDown);
            this.gbDateTime.ResumeLayout(false);
            this.gbDateTime.PerformLayout();
            this.gbMethod.ResumeLayout(false);
            this.gbMethod.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel4.ResumeLayout(false);
            this.ResumeLayout(false);

		}

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.DateTimePicker datePicker;
        private System.Windows.Forms.Label labelDate;
        private System.Windows.Forms.Label labelTime;
        private System.Windows.Forms.DateTimePicker timePicker;
        private System.Windows.Forms.GroupBox gbDateTime;
        private System.Windows.Forms.Label labelMethod;
        private System.Windows.Forms.Label labelList;
        private System.Windows.Forms.GroupBox gbMethod;
        private System.Windows.Forms.RadioButton rbInsert;
        private System.Windows.Forms.RadioButton rbSet;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.ColumnHeader colList;
        private System.Windows.Forms.ColumnHeader colDate;
        private System.Windows.Forms.ColumnHeader colTime;
        private System.Windows.Forms.ColumnHeader colMethod;
        public System.Windows.Forms.ComboBox cmbList;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        public System.Windows.Forms.ListView lvScheduler;
        private System.Windows.Forms.ComboBox cmbRepeating;
        private System.Windows.Forms.CheckBox cbRepeating;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel4;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;

        private string sLanguage;   
        public MainForm mainform;  
        [System.Runtime.InteropServices.DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        static extern int GetPrivateProfileString(
        string lpAppName,
        string lpKeyName,
        string lpDefault,
        string lpReturnString,
        int nSize,
        string lpFilename);
        [System.Runtime.InteropServices.DllImport("KERNEL32.DLL", EntryPoint = "WritePrivateProfileStringW", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        static extern int WritePrivateProfileString(
        string lpAppName,
        string lpKeyName,
        string lpString,
        string lpFilename);  
    }
}
