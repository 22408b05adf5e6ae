namespace DisplayStudio2017
{
    partial class Animiranje
    {
        private void InitializeComponent()
        {
            this.btnOtvori = new System.Windows.Forms.Button();
            this.pbAnimacija = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbAnimacija)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOtvori
            // 
            this.btnOtvori.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnOtvori.Name = "btnOtvori";
            this.btnOtvori.Size = new System.Drawing.Size(384, 23);
            this.btnOtvori.Text = "Open...";
            this.btnOtvori.UseVisualStyleBackColor = true;
            this.btnOtvori.Click += new System.EventHandler(this.btnOtvori_Click);
            // 
            // pbAnimacija
            // 
            this.pbAnimacija.BackColor = System.Drawing.Color.Black;
            this.pbAnimacija.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbAnimacija.Name = "pbAnimacija";
            this.pbAnimacija.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // Animiranje
            // 
            this.ClientSize = new System.Drawing.Size(384, 261);
            this.Controls.Add(this.pbAnimacija);
            this.Controls.Add(this.btnOtvori);
            this.Name = "Animiranje";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Animation";
            ((System.ComponentModel.ISupportInitialize)(this.pbAnimacija)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button btnOtvori;
        private System.Windows.Forms.PictureBox pbAnimacija;
    }
}
