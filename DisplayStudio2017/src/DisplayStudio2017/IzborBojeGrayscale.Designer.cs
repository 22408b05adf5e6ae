namespace DisplayStudio2017
{
    partial class IzborBojeGrayscale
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
            this.flpBoje = new System.Windows.Forms.FlowLayoutPanel();
            this.labelCurrentColor = new System.Windows.Forms.Label();
            this.panelCurrentColor = new System.Windows.Forms.Panel();
            this.labelIndeks = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // flpBoje
            // 
            this.flpBoje.Location = new System.Drawing.Point(12, 12);
            this.flpBoje.Name = "flpBoje";
            this.flpBoje.Size = new System.Drawing.Size(274, 274);
            this.flpBoje.TabIndex = 0;
            // 
            // labelCurrentColor
            // 
            this.labelCurrentColor.AutoSize = true;
            this.labelCurrentColor.Location = new System.Drawing.Point(12, 300);
            this.labelCurrentColor.Name = "labelCurrentColor";
            this.labelCurrentColor.Text = "Color:";
            // 
            // panelCurrentColor
            // 
            this.panelCurrentColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelCurrentColor.Location = new System.Drawing.Point(56, 294);
            this.panelCurrentColor.Name = "panelCurrentColor";
            this.panelCurrentColor.Size = new System.Drawing.Size(40, 25);
            this.panelCurrentColor.TabIndex = 1;
            // 
            // labelIndeks
            // 
            this.labelIndeks.AutoSize = true;
            this.labelIndeks.Location = new System.Drawing.Point(102, 300);
            this.labelIndeks.Name = "labelIndeks";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(130, 295);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(211, 295);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // IzborBojeGrayscale
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(298, 330);
            this.Controls.Add(this.flpBoje);
            this.Controls.Add(this.labelCurrentColor);
            this.Controls.Add(this.panelCurrentColor);
            this.Controls.Add(this.labelIndeks);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "IzborBojeGrayscale";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Grayscale Color";
            this.TopMost = true;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.IzborBojeGrayscale_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.FlowLayoutPanel flpBoje;
        private System.Windows.Forms.Label labelCurrentColor;
        public System.Windows.Forms.Panel panelCurrentColor;
        private System.Windows.Forms.Label labelIndeks;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
