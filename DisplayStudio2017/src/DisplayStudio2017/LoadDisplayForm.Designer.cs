namespace DisplayStudio2017
{
    partial class LoadDisplayForm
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
            this.labelAddressName = new System.Windows.Forms.Label();
            this.labelAddress = new System.Windows.Forms.Label();
            this.labelStatusName = new System.Windows.Forms.Label();
            this.labelStatus = new System.Windows.Forms.Label();
            this.pbProgress = new System.Windows.Forms.ProgressBar();
            this.tbStatus = new System.Windows.Forms.TextBox();
            this.cbVerify = new System.Windows.Forms.CheckBox();
            this.btnLoadDisplay = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelAddressName
            // 
            this.labelAddressName.AutoSize = true;
            this.labelAddressName.Location = new System.Drawing.Point(12, 9);
            this.labelAddressName.Name = "labelAddressName";
            this.labelAddressName.Text = "Address:";
            // 
            // labelAddress
            // 
            this.labelAddress.AutoSize = true;
            this.labelAddress.Location = new System.Drawing.Point(71, 9);
            this.labelAddress.Name = "labelAddress";
            // 
            // labelStatusName
            // 
            this.labelStatusName.AutoSize = true;
            this.labelStatusName.Location = new System.Drawing.Point(12, 31);
            this.labelStatusName.Name = "labelStatusName";
            this.labelStatusName.Text = "Status:";
            // 
            // labelStatus
            // 
            this.labelStatus.AutoSize = true;
            this.labelStatus.Location = new System.Drawing.Point(71, 31);
            this.labelStatus.Name = "labelStatus";
            // 
            // pbProgress
            // 
            this.pbProgress.Location = new System.Drawing.Point(12, 53);
            this.pbProgress.Name = "pbProgress";
            this.pbProgress.Size = new System.Drawing.Size(360, 23);
            this.pbProgress.TabIndex = 0;
            // 
            // tbStatus
            // 
            this.tbStatus.Location = new System.Drawing.Point(12, 84);
            this.tbStatus.Multiline = true;
            this.tbStatus.Name = "tbStatus";
            this.tbStatus.ReadOnly = true;
            this.tbStatus.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbStatus.Size = new System.Drawing.Size(360, 120);
            this.tbStatus.TabIndex = 1;
            // 
            // cbVerify
            // 
            this.cbVerify.AutoSize = true;
            this.cbVerify.Checked = true;
            this.cbVerify.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbVerify.Location = new System.Drawing.Point(12, 216);
            this.cbVerify.Name = "cbVerify";
            this.cbVerify.TabIndex = 2;
            this.cbVerify.Text = "Verify";
            this.cbVerify.UseVisualStyleBackColor = true;
            // 
            // btnLoadDisplay
            // 
            this.btnLoadDisplay.Location = new System.Drawing.Point(216, 212);
            this.btnLoadDisplay.Name = "btnLoadDisplay";
            this.btnLoadDisplay.Size = new System.Drawing.Size(75, 23);
            this.btnLoadDisplay.TabIndex = 3;
            this.btnLoadDisplay.Text = "Load";
            this.btnLoadDisplay.UseVisualStyleBackColor = true;
            this.btnLoadDisplay.Click += new System.EventHandler(this.btnLoadDisplay_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(297, 212);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // LoadDisplayForm
            // 
            this.AcceptButton = this.btnLoadDisplay;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 247);
            this.ControlBox = false;
            this.Controls.Add(this.labelAddressName);
            this.Controls.Add(this.labelAddress);
            this.Controls.Add(this.labelStatusName);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.pbProgress);
            this.Controls.Add(this.tbStatus);
            this.Controls.Add(this.cbVerify);
            this.Controls.Add(this.btnLoadDisplay);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoadDisplayForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Load Display";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelAddressName;
        public System.Windows.Forms.Label labelAddress;
        private System.Windows.Forms.Label labelStatusName;
        public System.Windows.Forms.Label labelStatus;
        public System.Windows.Forms.ProgressBar pbProgress;
        private System.Windows.Forms.TextBox tbStatus;
        public System.Windows.Forms.CheckBox cbVerify;
        public System.Windows.Forms.Button btnLoadDisplay;
        public System.Windows.Forms.Button btnClose;
    }
}
