using System;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    /// <summary>
    /// Modeless log window for file uploads and downloads; each addStatus call is one line.
    /// </summary>
    public partial class Status : Form
    {
        public Status()
        {
            InitializeComponent();
        }

        public void addStatus(string status)
        {
            if (tbStatus.InvokeRequired)
            {
                tbStatus.Invoke(new MethodInvoker(delegate { addStatus(status); }));
                return;
            }
            tbStatus.AppendText(status + Environment.NewLine);
        }
    }
}
