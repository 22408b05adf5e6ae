namespace DisplayStudio2017
{
    partial class SaveAsNewRenameDialog
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        public System.Windows.Forms.TextBox tbImeElementa;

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
                this.tbImeElementa = new System.Windows.Forms.TextBox();
                this.SuspendLayout();
                // 
                // btnCancel
                // 
                this.btnCancel.Location = new System.Drawing.Point(92, 40);
                this.btnCancel.Name = "btnCancel";
                this.btnCancel.Size = new System.Drawing.Size(75, 23);
                this.btnCancel.TabIndex = 2;
                this.btnCancel.Text = "Cancel";
                this.btnCancel.UseVisualStyleBackColor = true;
                this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
                // 
                // btnOK
                // 
                this.btnOK.Location = new System.Drawing.Point(11, 40);
                this.btnOK.Name = "btnOK";
                this.btnOK.Size = new System.Drawing.Size(75, 23);
                this.btnOK.TabIndex = 1;
                this.btnOK.Text = "OK";
                this.btnOK.UseVisualStyleBackColor = true;
                this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
                // 
                // tbImeElementa
                // 
                this.tbImeElementa.Location = new System.Drawing.Point(12, 12);
                this.tbImeElementa.Name = "tbImeElementa";
                this.tbImeElementa.Size = new System.Drawing.Size(150, 20);
                this.tbImeElementa.TabIndex = 0;
                // 
                // SaveAsNewRenameDialog
                // 
                this.AcceptButton = this.btnOK;
                this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.ClientSize = new System.Drawing.Size(174, 71);
                this.Controls.Add(this.tbImeElementa);
                this.Controls.Add(this.btnCancel);
                this.Controls.Add(this.btnOK);
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
                this.Name = "SaveAsNewRenameDialog";
                this.ShowInTaskbar = false;
                this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                this.ResumeLayout(false);
                this.PerformLayout();

        }
    }
}
