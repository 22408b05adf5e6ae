using System;
using System.Threading;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    /// <summary>
    /// Upload of the project to the display. The load button starts MainForm's upload thread,
    /// which reports back through labelStatus, pbProgress, addStatus and enables btnClose when
    /// it ends.
    /// </summary>
    public partial class LoadDisplayForm : Form
    {
        public MainForm mainform = null;
        public bool baktivnipanelimod = false;

        public LoadDisplayForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Appends one line to the log, also from the upload thread.
        /// </summary>
        public void addStatus(string status)
        {
            if (tbStatus.InvokeRequired)
            {
                tbStatus.Invoke(new MethodInvoker(delegate { addStatus(status); }));
                return;
            }
            tbStatus.AppendText(status + Environment.NewLine);
        }

        private void btnLoadDisplay_Click(object sender, EventArgs e)
        {
            btnLoadDisplay.Enabled = false;
            btnClose.Enabled = false;
            tbStatus.Clear();
            mainform.bVerifikacija = cbVerify.Checked;

            Thread prethodni = mainform.tredLoadDisplay;
            mainform.tredLoadDisplay_v2();
            // No new thread means the upload did not start (no connection), so the buttons are
            // given back at once.
            if (mainform.tredLoadDisplay == prethodni)
            {
                btnLoadDisplay.Enabled = true;
                btnClose.Enabled = true;
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
