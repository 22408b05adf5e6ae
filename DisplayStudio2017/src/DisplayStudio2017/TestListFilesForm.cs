/*
 * Lists the files of one numeric type stored on the device. A click builds a new
 * LORSATROController for the saved IP address and port 51812, hooks its file-list and error
 * events, then sends the request. Both handlers do their UI work through Invoke on the form's
 * thread, turn the List button back on, and either fill one row per file or show the error.
 * mainForm must be set before a click, since its receive buffer size is read.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LORSATRO;

namespace DisplayStudio2017
{
    /// <summary>
    /// Debug: lists the files of one type stored on the device, over UDP 51812 as MainForm's
    /// other debug helpers do.
    /// </summary>
    public partial class TestListFilesForm : Form
    {
        public MainForm mainForm;

        public TestListFilesForm()
        {
            InitializeComponent();
        }

        private void btnList_Click(object sender, EventArgs e)
        {
            lvFiles.Items.Clear();
            // Stays off until FileListReceived or Error turns it back on.
            btnList.Enabled = false;
            LORSATROController control = new LORSATROController(Properties.Settings.Default.IPAddress, 51812, mainForm.UDP51812RecBuffSize);
            control.FileListReceived += new LORSATROController.FileListProcessed(control_FileListReceived);
            control.Error += new LORSATROController.ErrorOccurred(control_Error);
            control.requestFileList((byte)numType.Value);
        }

        private void control_FileListReceived(List<LORSATROController.ELNENORFileDesc> fileList)
        {
            this.Invoke(new MethodInvoker(delegate
            {
                for (int i = 0; i < fileList.Count; i++)
                {
                    LORSATROController.ELNENORFileDesc f = fileList[i];
                    // The first column counts from 1 (i + 1), and Size joins width and height, so
                    // 128 and 32 show as "128x32".
                    lvFiles.Items.Add(new ListViewItem(new string[] { (i + 1).ToString(), f.name, f.type.ToString(), f.addr.ToString(), f.length.ToString(), f.width + "x" + f.height, f.frames.ToString() }));
                }
                btnList.Enabled = true;
            }));
        }

        private void control_Error(string errorMessage, LORSATROController.ErrorCode errorCode)
        {
            this.Invoke(new MethodInvoker(delegate
            {
                btnList.Enabled = true;
                MessageBox.Show(errorMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }));
        }
    }
}
