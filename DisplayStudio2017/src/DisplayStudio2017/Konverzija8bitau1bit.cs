using System;
using System.ComponentModel ;
using System.Drawing ;
using System.Windows.Forms ;
using System.IO;

// Description: This example illustrate the Browse button click event and the use of the OpenFileDialog class. It also demonstrates setting 
// the initial directory based on the last visited access.
namespace DisplayStudio2017
{
    public class Konverzija8bitau1bit : System.Windows.Forms.Form
    {
		// Hold a variable for the last folder visited.
		private string Zadnjifolder = "";
        private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.TextBox tbFile;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public Konverzija8bitau1bit()
		{
			InitializeComponent();
		}

        #region File Requesters - Browse - OpenFileDialog
		// This example uses a normal OpenFileDialog

		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			DialogResult earesult;

			OpenFileDialog dlgfiles = new OpenFileDialog() ;

			// Setup the OpenFileDialog and use its various properties to control file selection
			dlgfiles.CheckFileExists = true;
			dlgfiles.CheckPathExists = true;
			dlgfiles.DefaultExt      = "bmp";
			dlgfiles.FileName        = "Untitled";
			dlgfiles.Filter          = "8 bit Bitmap file (*.bmp)|*.bmp";
			dlgfiles.FilterIndex     = 1;
			dlgfiles.Multiselect     = true;

			// Set Initial Path Filter via check.
			if ( Zadnjifolder.Length > 0 )
				dlgfiles.InitialDirectory = Zadnjifolder ;
			else // Use the Personal Special 
			{
				dlgfiles.InitialDirectory = Environment.GetFolderPath( Environment.SpecialFolder.Personal ) ;
			}

			dlgfiles.ValidateNames = true ;
			dlgfiles.Title = "Open File...";

			// If the result - Open the file.
			earesult = dlgfiles.ShowDialog( this ) ; // This time the ShowDialog we send the IWin32Window interface
			if ( earesult == DialogResult.OK )
            {
				Cursor staraKursor = this.Cursor;
				this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
				// Hold the last folder visited in the Zadnjifolder variable
				Zadnjifolder = Path.GetDirectoryName(dlgfiles.FileNames[0]);
				PrevediIz8bitau1Bit(dlgfiles.FileNames);
				this.Cursor = staraKursor;
			}
		}

        private void PrevediIz8bitau1Bit(string[] sFiles)
        {
            
            tbFile.Text = Path.GetDirectoryName(sFiles[0]);
            for (int i = 0; i < sFiles.Length; i++)
            {
                FileStream fStream = new FileStream(sFiles[i], FileMode.Open, FileAccess.Read);
                // The 1024-byte source palette is dropped and an 8-byte two-colour one added, so a
                // 1078+N byte file gives 62+N bytes. A file under 1016 bytes makes the size
                // negative and the allocation throws.
                byte[] slikaBajtovi = new byte[(fStream.Length - 1024) + 8];

                // Zapis BMP zaglavlja, 54 bajta za 8 bitni ristro

                fStream.Read(slikaBajtovi, 0, 54);

                // Azuriranje duzine slike
                slikaBajtovi[2] = (byte)(slikaBajtovi.Length % 256);
                // File size, low two bytes little-endian, e.g. 1086 gives 62 and 4.
                slikaBajtovi[3] = (byte)(slikaBajtovi.Length / 256);

                // Azuriranje pocetka slike
                slikaBajtovi[10] = 62;
                // Pixel data now starts after the 54-byte header and the 8-byte palette.
                slikaBajtovi[11] = 0;

                // Azuriranje 1 bitnine slike
                slikaBajtovi[18] = 0;
                // Bytes 18 and 19 are the low half of the width; this writes 256 (0 + 1*256).
                slikaBajtovi[19] = 1;
                // Bits per pixel.
                slikaBajtovi[28] = 1;

                // Kopiranje  Paleta Boje
                slikaBajtovi[54] = 0;
                slikaBajtovi[55] = 0;
                slikaBajtovi[56] = 0;
                slikaBajtovi[57] = 0;

                // Index 0 above is black, this entry white; each entry is blue, green, red,
                // reserved.
                slikaBajtovi[58] = 255;
                slikaBajtovi[59] = 255;
                slikaBajtovi[60] = 255;
                slikaBajtovi[61] = 0;
                byte[] PaletaBoje = new byte[1024];
                
                // Skips the source palette so the next read starts at the pixel data, assuming it
                // directly follows the header.
                fStream.Read(PaletaBoje, 0, 1024);

                fStream.Read(slikaBajtovi, 62, slikaBajtovi.Length - 62);
                fStream.Close();
                // Replaces a four-character extension, e.g. slika.bmp becomes slika1bit.bmp; an
                // existing file is overwritten.
                string sNoviFileName = sFiles[i].Substring(0, sFiles[i].Length - 4) + "1bit.bmp";
                FileStream outStream = new FileStream(sNoviFileName, FileMode.Create);
                outStream.Write(slikaBajtovi, 0, slikaBajtovi.Length);
                outStream.Close();
            }
            MessageBox.Show("Prekonvertovano");
        }
		#endregion 

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.btnBrowse = new System.Windows.Forms.Button();
            this.tbFile = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(12, 38);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(75, 23);
            this.btnBrowse.TabIndex = 0;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // tbFile
            // 
            this.tbFile.Location = new System.Drawing.Point(12, 12);
            this.tbFile.Name = "tbFile";
            this.tbFile.Size = new System.Drawing.Size(515, 20);
            this.tbFile.TabIndex = 1;
            // 
            // Konverzija8bitau1bit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(551, 266);
            this.Controls.Add(this.tbFile);
            this.Controls.Add(this.btnBrowse);
            this.Name = "Konverzija8bitau1bit";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Konverzija8bitau1bit";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
