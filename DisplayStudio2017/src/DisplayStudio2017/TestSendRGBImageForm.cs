using System;
using System.Drawing;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    /// <summary>
    /// Debug: sends an RGB image file to the device through MainForm.sendRGBImage, or a test file
    /// of a given type and length (zero bytes) through MainForm.testSendTRSImage.
    /// </summary>
    public partial class TestSendRGBImageForm : Form
    {
        public MainForm mainForm;
        Bitmap slika;

        public TestSendRGBImageForm()
        {
            InitializeComponent();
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

        private void btnSendImage_Click(object sender, EventArgs e)
        {
            if (slika == null)
            {
                MessageBox.Show("Choose an image first.");
                return;
            }
            // CompressImage disposes the bitmap it is given, and the picture box still shows slika.
            mainForm.sendRGBImage(tbName.Text, new Bitmap(slika));
        }

        private void btnSendTest_Click(object sender, EventArgs e)
        {
            mainForm.testSendTRSImage(tbName.Text, (byte)numType.Value, (int)numLength.Value);
        }
    }
}
