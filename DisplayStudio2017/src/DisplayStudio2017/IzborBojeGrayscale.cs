using System;
using System.Drawing;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    /// <summary>
    /// Grey-level picker for grayscale displays: one swatch for each intensity 0 to 255, each the
    /// board colour bBojaPiksela scaled by intensity / 255. OK gives the chosen level to the media
    /// editor (first or second drawing colour) or to the text properties (text intensity).
    /// The picker is modeless; closing it clears the owner's bIzborBojeOtvoren.
    /// </summary>
    public partial class IzborBojeGrayscale : Form
    {
        public MediaEditor mediaeditor = null;
        public PropText proptext = null;
        // true: prva boja (levi taster) u MediaEditor-u, false: druga boja.
        public bool bOtvorenaZaLeviTaster = true;
        // true: boja teksta u PropText-u.
        public bool bPropertiesText = false;
        public byte[] bBojaPiksela = new byte[3] { 255, 255, 255 };
        // Izabrani intenzitet, 0 - 255.
        public int indeks = 255;

        public IzborBojeGrayscale()
        {
            InitializeComponent();
        }

        private Color BojaNivoa(int nivo)
        {
            return Color.FromArgb((byte)((nivo / 255m) * bBojaPiksela[0]),
                                  (byte)((nivo / 255m) * bBojaPiksela[1]),
                                  (byte)((nivo / 255m) * bBojaPiksela[2]));
        }

        /// <summary>
        /// Fills the swatches from bBojaPiksela; call after setting it.
        /// </summary>
        public void UbaciGrayscaleBoje()
        {
            flpBoje.SuspendLayout();
            flpBoje.Controls.Clear();
            for (int i = 0; i < 256; i++)
            {
                BojaGrayscale bg = new BojaGrayscale();
                bg.BackColor = BojaNivoa(i);
                bg.Tag = i;
                bg.Click += new EventHandler(bojaGrayscale_Click);
                bg.DoubleClick += new EventHandler(bojaGrayscale_DoubleClick);
                flpBoje.Controls.Add(bg);
            }
            flpBoje.ResumeLayout();
            if (bPropertiesText)
                IzaberiNivo(indeks);
        }

        private void IzaberiNivo(int nivo)
        {
            indeks = Math.Max(0, Math.Min(255, nivo));
            panelCurrentColor.BackColor = BojaNivoa(indeks);
            labelIndeks.Text = indeks.ToString();
        }

        private void bojaGrayscale_Click(object sender, EventArgs e)
        {
            IzaberiNivo((int)((Control)sender).Tag);
        }

        private void bojaGrayscale_DoubleClick(object sender, EventArgs e)
        {
            IzaberiNivo((int)((Control)sender).Tag);
            btnOK_Click(sender, e);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Color boja = panelCurrentColor.BackColor;
            if (mediaeditor != null)
            {
                byte[] bBoja = new byte[3] { boja.R, boja.G, boja.B };
                if (bOtvorenaZaLeviTaster)
                {
                    mediaeditor.btnPrvaBoja.BackColor = boja;
                    mediaeditor.BojaPikselaPrva = bBoja;
                }
                else
                {
                    mediaeditor.btnDrugaBoja.BackColor = boja;
                    mediaeditor.BojaPikselaDruga = bBoja;
                }
            }
            if (proptext != null && bPropertiesText)
            {
                // The text colour is rebuilt from the intensity, as when it is typed in.
                proptext.numTextColor.Value = indeks;
                proptext.NumTextColorPromenaVrednosti();
            }
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void IzborBojeGrayscale_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (mediaeditor != null)
                mediaeditor.bIzborBojeOtvoren = false;
            if (proptext != null)
                proptext.bIzborBojeOtvoren = false;
        }
    }
}
