using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    /// <summary>
    /// Drawing of one sequencer channel: the pixels a channel lights, in its colour, on black.
    /// The simulation reads each channel as such a 24-bit BMP from the configuration folder under
    /// BW Sequences and takes the channel colour from its first non-black pixel. The left mouse
    /// button lights a pixel, the right one clears it. Pixels are drawn round, or as crosses when
    /// bOblikKrsta is set.
    /// </summary>
    public partial class CrtanjeKanalaSekvencera : Form
    {
        public bool bOblikKrsta = false;

        Bitmap bmpKanal;
        Color bojaKanala = Color.White;

        public CrtanjeKanalaSekvencera()
        {
            InitializeComponent();
            numSirina.Value = Math.Max(numSirina.Minimum, Math.Min(numSirina.Maximum, Properties.Settings.Default.SirinaDispleja));
            numVisina.Value = Math.Max(numVisina.Minimum, Math.Min(numVisina.Maximum, Properties.Settings.Default.VisinaDispleja));
            btnBoja.BackColor = bojaKanala;
            NoviKanal();
        }

        private void NoviKanal()
        {
            bmpKanal = new Bitmap((int)numSirina.Value, (int)numVisina.Value, PixelFormat.Format24bppRgb);
            using (Graphics g = Graphics.FromImage(bmpKanal))
            {
                g.Clear(Color.Black);
            }
            pbKanal.Invalidate();
        }

        private void btnNovi_Click(object sender, EventArgs e)
        {
            NoviKanal();
        }

        private void btnOtvori_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Bitmap file (*.bmp)|*.bmp";
            ofd.InitialDirectory = PutanjaSekvenci();
            if (ofd.ShowDialog(this) != DialogResult.OK)
                return;
            // The file is copied into a new bitmap, so it is not kept locked while drawing.
            using (Image slika = Image.FromFile(ofd.FileName))
            {
                bmpKanal = new Bitmap(slika.Width, slika.Height, PixelFormat.Format24bppRgb);
                using (Graphics g = Graphics.FromImage(bmpKanal))
                {
                    g.DrawImage(slika, 0, 0, slika.Width, slika.Height);
                }
            }
            numSirina.Value = Math.Max(numSirina.Minimum, Math.Min(numSirina.Maximum, bmpKanal.Width));
            numVisina.Value = Math.Max(numVisina.Minimum, Math.Min(numVisina.Maximum, bmpKanal.Height));
            for (int y = 0; y < bmpKanal.Height; y++)
            {
                for (int x = 0; x < bmpKanal.Width; x++)
                {
                    Color c = bmpKanal.GetPixel(x, y);
                    if (c.R > 0 || c.G > 0 || c.B > 0)
                    {
                        bojaKanala = c;
                        btnBoja.BackColor = c;
                        y = bmpKanal.Height;
                        break;
                    }
                }
            }
            pbKanal.Invalidate();
        }

        private void btnSacuvaj_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "Bitmap file (*.bmp)|*.bmp";
            sfd.DefaultExt = "bmp";
            sfd.InitialDirectory = PutanjaSekvenci();
            if (sfd.ShowDialog(this) == DialogResult.OK)
            {
                bmpKanal.Save(sfd.FileName, ImageFormat.Bmp);
            }
        }

        /// <summary>
        /// Black would make the channel's pixels unlit, so the colour picked must not be black.
        /// The pixels already drawn take the new colour.
        /// </summary>
        private void btnBoja_Click(object sender, EventArgs e)
        {
            ColorDialog cd = new ColorDialog();
            cd.Color = bojaKanala;
            if (cd.ShowDialog(this) != DialogResult.OK || (cd.Color.R == 0 && cd.Color.G == 0 && cd.Color.B == 0))
                return;
            bojaKanala = cd.Color;
            btnBoja.BackColor = bojaKanala;
            for (int y = 0; y < bmpKanal.Height; y++)
            {
                for (int x = 0; x < bmpKanal.Width; x++)
                {
                    Color c = bmpKanal.GetPixel(x, y);
                    if (c.R > 0 || c.G > 0 || c.B > 0)
                        bmpKanal.SetPixel(x, y, bojaKanala);
                }
            }
            pbKanal.Invalidate();
        }

        private string PutanjaSekvenci()
        {
            string sPutanja = Utils.DATA_FOLDER + @"\BW Sequences";
            if (!Directory.Exists(sPutanja)) Directory.CreateDirectory(sPutanja);
            return sPutanja;
        }

        /// <summary>
        /// Size of one pixel cell on screen and the offset that centres the drawing.
        /// </summary>
        private int Celija(out int iPocetnaX, out int iPocetnaY)
        {
            int iCelija = Math.Max(1, Math.Min(pbKanal.Width / bmpKanal.Width, pbKanal.Height / bmpKanal.Height));
            iPocetnaX = (pbKanal.Width - bmpKanal.Width * iCelija) / 2;
            iPocetnaY = (pbKanal.Height - bmpKanal.Height * iCelija) / 2;
            return iCelija;
        }

        private void pbKanal_Paint(object sender, PaintEventArgs e)
        {
            int iPocetnaX, iPocetnaY;
            int iCelija = Celija(out iPocetnaX, out iPocetnaY);
            e.Graphics.Clear(Color.Black);
            int iPiksel = Math.Max(1, iCelija * 4 / 5);
            int iKrak = Math.Max(1, iPiksel / 3);
            for (int y = 0; y < bmpKanal.Height; y++)
            {
                for (int x = 0; x < bmpKanal.Width; x++)
                {
                    Color c = bmpKanal.GetPixel(x, y);
                    if (c.R == 0 && c.G == 0 && c.B == 0)
                        c = Color.FromArgb(40, 40, 40);
                    using (SolidBrush brush = new SolidBrush(c))
                    {
                        int px = iPocetnaX + x * iCelija;
                        int py = iPocetnaY + y * iCelija;
                        if (bOblikKrsta)
                        {
                            e.Graphics.FillRectangle(brush, px, py + (iPiksel - iKrak) / 2, iPiksel, iKrak);
                            e.Graphics.FillRectangle(brush, px + (iPiksel - iKrak) / 2, py, iKrak, iPiksel);
                        }
                        else
                        {
                            e.Graphics.FillEllipse(brush, px, py, iPiksel, iPiksel);
                        }
                    }
                }
            }
        }

        private void pbKanal_Mouse(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left && e.Button != MouseButtons.Right)
                return;
            int iPocetnaX, iPocetnaY;
            int iCelija = Celija(out iPocetnaX, out iPocetnaY);
            int x = (e.X - iPocetnaX) / iCelija;
            int y = (e.Y - iPocetnaY) / iCelija;
            if (e.X < iPocetnaX || e.Y < iPocetnaY || x >= bmpKanal.Width || y >= bmpKanal.Height)
                return;
            bmpKanal.SetPixel(x, y, e.Button == MouseButtons.Left ? bojaKanala : Color.Black);
            pbKanal.Invalidate(new Rectangle(iPocetnaX + x * iCelija, iPocetnaY + y * iCelija, iCelija, iCelija));
        }

        private void pbKanal_Resize(object sender, EventArgs e)
        {
            pbKanal.Invalidate();
        }
    }
}
