using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    /// <summary>
    /// About box: the build's picture, version and information link from Konfigurator.
    /// </summary>
    public partial class About : Form
    {
        public About()
        {
            InitializeComponent();
            pbLogo.Image = Konfigurator.aboutWindowImage;
            labelVersion.Text = Application.ProductName + " " + Konfigurator.version;
            linkInfo.Text = Konfigurator.infoLink;
            linkInfo.Visible = Konfigurator.infoLink.Length > 0;
        }

        private void linkInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(Konfigurator.infoLink);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
