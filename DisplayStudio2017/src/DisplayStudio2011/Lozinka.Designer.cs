namespace DisplayStudio2017
{
    partial class Lozinka
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TextBox tbLozinka;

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
                this.tbLozinka = new System.Windows.Forms.TextBox();
                this.SuspendLayout();
                // 
                // tbLozinka
                // 
                this.tbLozinka.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                this.tbLozinka.Location = new System.Drawing.Point(32, 12);
                this.tbLozinka.Name = "tbLozinka";
                this.tbLozinka.PasswordChar = '*';
                this.tbLozinka.Size = new System.Drawing.Size(165, 38);
                this.tbLozinka.TabIndex = 0;
                this.tbLozinka.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
                this.tbLozinka.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbLozinka_KeyDown);
                // 
                // Lozinka
                // 
                this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.ClientSize = new System.Drawing.Size(223, 63);
                this.Controls.Add(this.tbLozinka);
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
                this.Name = "Lozinka";
                this.ShowInTaskbar = false;
                this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                this.Text = "Password";
                this.ResumeLayout(false);
                this.PerformLayout();

        }
    }
}
