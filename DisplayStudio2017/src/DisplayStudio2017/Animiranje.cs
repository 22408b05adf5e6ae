using System;
using System.Drawing;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    /// <summary>
    /// Debug: plays an animation file (animated GIF) frame by frame as the picture box animates
    /// it.
    /// </summary>
    public partial class Animiranje : Form
    {
        public Animiranje()
        {
            InitializeComponent();
        }

        private void btnOtvori_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Animation (*.gif)|*.gif|All files (*.*)|*.*";
            if (ofd.ShowDialog(this) != DialogResult.OK)
                return;
            if (pbAnimacija.Image != null)
                pbAnimacija.Image.Dispose();
            pbAnimacija.Image = Image.FromFile(ofd.FileName);
        }
    }
}
