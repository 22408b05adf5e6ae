namespace DisplayStudio2017
{
    partial class SekvencerSimulator
    {
        private void InitializeComponent()
        {
            this.panelParametri = new System.Windows.Forms.Panel();
            this.flpParametri = new System.Windows.Forms.FlowLayoutPanel();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.panelParametri.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelParametri
            // 
            this.panelParametri.Controls.Add(this.flpParametri);
            this.panelParametri.Controls.Add(this.btnOK);
            this.panelParametri.Controls.Add(this.btnCancel);
            this.panelParametri.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelParametri.Name = "panelParametri";
            this.panelParametri.Size = new System.Drawing.Size(582, 64);
            // 
            // flpParametri
            // 
            this.flpParametri.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flpParametri.AutoScroll = true;
            this.flpParametri.Location = new System.Drawing.Point(3, 3);
            this.flpParametri.Name = "flpParametri";
            this.flpParametri.Size = new System.Drawing.Size(414, 58);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(423, 19);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(504, 19);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // SekvencerSimulator
            // 
            this.ClientSize = new System.Drawing.Size(582, 369);
            this.Controls.Add(this.panelParametri);
            this.Name = "SekvencerSimulator";
            this.Text = "Sequencer";
            this.Load += new System.EventHandler(this.SekvencerSimulator_Load);
            this.panelParametri.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panelParametri;
        private System.Windows.Forms.FlowLayoutPanel flpParametri;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
