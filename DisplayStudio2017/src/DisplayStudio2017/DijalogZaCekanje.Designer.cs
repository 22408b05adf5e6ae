namespace DisplayStudio2017
{
    partial class DijalogZaCekanje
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
            this.labelPleaseWait = new System.Windows.Forms.Label();
            this.lbReport = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // labelPleaseWait
            // 
            this.labelPleaseWait.AutoSize = true;
            this.labelPleaseWait.Location = new System.Drawing.Point(12, 9);
            this.labelPleaseWait.Name = "labelPleaseWait";
            this.labelPleaseWait.Text = "Please wait...";
            // 
            // lbReport
            // 
            this.lbReport.FormattingEnabled = true;
            this.lbReport.Location = new System.Drawing.Point(12, 28);
            this.lbReport.Name = "lbReport";
            this.lbReport.Size = new System.Drawing.Size(300, 160);
            this.lbReport.TabIndex = 0;
            // 
            // DijalogZaCekanje
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(324, 200);
            this.ControlBox = false;
            this.Controls.Add(this.labelPleaseWait);
            this.Controls.Add(this.lbReport);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "DijalogZaCekanje";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Please wait";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelPleaseWait;
        public System.Windows.Forms.ListBox lbReport;
    }
}
