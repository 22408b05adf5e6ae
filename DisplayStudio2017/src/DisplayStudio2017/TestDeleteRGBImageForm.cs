using System;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    /// <summary>
    /// Debug: deletes one file of a type on the device through MainForm.testDeleteImage. The index
    /// counts from 1 within the type.
    /// </summary>
    public partial class TestDeleteRGBImageForm : Form
    {
        public MainForm mainForm;

        public TestDeleteRGBImageForm()
        {
            InitializeComponent();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            mainForm.testDeleteImage((int)numType.Value, (int)numIndex.Value, true);
        }
    }
}
