using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    partial class SchedulerForma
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
            if (disposing && (components != null))
            {
                components.Dispose();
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
            System.Windows.Forms.ListViewGroup listViewGroup1 = new System.Windows.Forms.ListViewGroup("ListViewGroup", System.Windows.Forms.HorizontalAlignment.Left);
            this.datePicker = new System.Windows.Forms.DateTimePicker();
            this.lblDate = new System.Windows.Forms.Label();
            this.lblTime = new System.Windows.Forms.Label();
            this.timePicker = new System.Windows.Forms.DateTimePicker();
            this.gbDateTime = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.cbRepeating = new System.Windows.Forms.CheckBox();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblMethod = new System.Windows.Forms.Label();
            this.gbMethod = new System.Windows.Forms.GroupBox();
            this.rbInsert = new System.Windows.Forms.RadioButton();
            this.rbSet = new System.Windows.Forms.RadioButton();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblList = new System.Windows.Forms.Label();
            this.cmbList = new System.Windows.Forms.ComboBox();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.cmbRepeating = new System.Windows.Forms.ComboBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.lvScheduler = new System.Windows.Forms.ListView();
            this.colList = new System.Windows.Forms.ColumnHeader();
            this.colDate = new System.Windows.Forms.ColumnHeader();
            this.colTime = new System.Windows.Forms.ColumnHeader();
            this.colMethod = new System.Windows.Forms.ColumnHeader();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gbDateTime.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel4.SuspendLayout();
            this.gbMethod.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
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
            // lblDate
            // 
            this.lblDate.Location = new System.Drawing.Point(3, 3);
            this.lblDate.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(39, 20);
            this.lblDate.TabIndex = 1;
            this.lblDate.Text = "Date:";
            // 
            // lblTime
            // 
            this.lblTime.Location = new System.Drawing.Point(3, 3);
            this.lblTime.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(40, 20);
            this.lblTime.TabIndex = 2;
            this.lblTime.Text = "Time:";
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
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.lblDate);
            this.flowLayoutPanel1.Controls.Add(this.datePicker);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(18, 23);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(151, 28);
            this.flowLayoutPanel1.TabIndex = 15;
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
            // flowLayoutPanel4
            // 
            this.flowLayoutPanel4.Controls.Add(this.lblMethod);
            this.flowLayoutPanel4.Controls.Add(this.gbMethod);
            this.flowLayoutPanel4.Location = new System.Drawing.Point(18, 147);
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            this.flowLayoutPanel4.Size = new System.Drawing.Size(260, 79);
            this.flowLayoutPanel4.TabIndex = 18;
            // 
            // lblMethod
            // 
            this.lblMethod.Location = new System.Drawing.Point(3, 15);
            this.lblMethod.Margin = new System.Windows.Forms.Padding(3, 15, 3, 0);
            this.lblMethod.Name = "lblMethod";
            this.lblMethod.Size = new System.Drawing.Size(57, 47);
            this.lblMethod.TabIndex = 6;
            this.lblMethod.Text = "Method:";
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
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.Controls.Add(this.lblList);
            this.flowLayoutPanel3.Controls.Add(this.cmbList);
            this.flowLayoutPanel3.Location = new System.Drawing.Point(18, 113);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.flowLayoutPanel3.Size = new System.Drawing.Size(151, 28);
            this.flowLayoutPanel3.TabIndex = 17;
            // 
            // lblList
            // 
            this.lblList.Location = new System.Drawing.Point(3, 3);
            this.lblList.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lblList.Name = "lblList";
            this.lblList.Size = new System.Drawing.Size(40, 21);
            this.lblList.TabIndex = 5;
            this.lblList.Text = "List:";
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
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Controls.Add(this.lblTime);
            this.flowLayoutPanel2.Controls.Add(this.timePicker);
            this.flowLayoutPanel2.Location = new System.Drawing.Point(18, 79);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(151, 28);
            this.flowLayoutPanel2.TabIndex = 16;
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
            listViewGroup1.Header = "ListViewGroup";
            listViewGroup1.Name = "listViewGroup1";
            this.lvScheduler.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            listViewGroup1});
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
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SchedulerForma_KeyDown);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SchedulerForma_KeyPress);
            this.gbDateTime.ResumeLayout(false);
            this.gbDateTime.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel4.ResumeLayout(false);
            this.gbMethod.ResumeLayout(false);
            this.gbMethod.PerformLayout();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        public System.Windows.Forms.ComboBox cmbList;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        public System.Windows.Forms.ListView lvScheduler;
        public System.Collections.Generic.List<Scheduler> ListScheduler = new List<Scheduler>(100);
        private System.Windows.Forms.ComboBox cmbRepeating;
        private System.Windows.Forms.CheckBox cbRepeating;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel4;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;

        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, string lpReturnString, int nSize, string lpFilename);
        [DllImport("KERNEL32.DLL", EntryPoint = "WritePrivateProfileStringW", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        static extern int WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFilename);
        private String sLanguage = null;
        private DateTimePicker datePicker;
        private Label lblDate;
        private Label lblTime;
        private DateTimePicker timePicker;
        private GroupBox gbDateTime;
        private Label lblMethod;
        private Label lblList;
        private GroupBox gbMethod;
        private RadioButton rbInsert;
        private Button btnAdd;
        private Button btnRemove;

        private String sSchedulerEveryDay = "Every Day";
        private String sSchedulerWeekends = "Weekends";
        private String sSchedulerWorkdays = "Workdays";
        private String sSchedulerMondays = "Mondays";
        private String sSchedulerTuesdays = "Tuesdays";
        private String sSchedulerWednesdays = "Wednesdays";
        private String sSchedulerThursdays = "Thursdays";
        private String sSchedulerFridays = "Fridays";
        private String sSchedulerSaturdays = "Saturdays";
        private String sSchedulerSundays = "Sundays";
        private ColumnHeader colList;
        private ColumnHeader colDate;
        private ColumnHeader colTime;
        private ColumnHeader colMethod;
        public MainForm mainform;
        private RadioButton rbSet;

        private String sSchedulerSet = "Set";
        private String sSchedulerInsert = "Insert";
        


    }
}
