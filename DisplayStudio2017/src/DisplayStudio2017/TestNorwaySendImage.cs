using System;
using System.Drawing;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    /// <summary>
    /// Debug: compresses an image and sends it to the device without the unlock step, through
    /// MainForm.sendImageWithoutUnlock. Type 22 is an RGB image, type 5 a black and white one.
    /// </summary>
    public partial class TestNorwaySendImage : Form
    {
        public MainForm mainForm;
        Bitmap slika;

        public TestNorwaySendImage()
        {
            InitializeComponent();
            cmbType.SelectedIndex = 0;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Image files (*.bmp;*.png;*.jpg;*.gif)|*.bmp;*.png;*.jpg;*.gif|All files (*.*)|*.*";
            if (ofd.ShowDialog(this) != DialogResult.OK)
                return;
            using (Image img = Image.FromFile(ofd.FileName))
            {
                slika = new Bitmap(img);
            }
            pbSlika.Image = slika;
            if (tbName.Text.Length == 0)
                tbName.Text = System.IO.Path.GetFileNameWithoutExtension(ofd.FileName);
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            if (slika == null)
            {
                MessageBox.Show("Choose an image first.");
                return;
            }
            byte type = cmbType.SelectedIndex == 0 ? (byte)0x16 : (byte)0x05;
            // CompressImage disposes the bitmap it is given, and the picture box still shows slika.
            mainForm.sendImageWithoutUnlock(new Bitmap(slika), tbName.Text, type);
        }
    }
}
