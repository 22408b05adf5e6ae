using System;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    /// <summary>
    /// Range of records to read: firstRec and recNum. Opened modal (XDATA, CODE, DISK), the
    /// caller reads them after OK; opened modeless for the memory dump, OK starts
    /// mainForm.memDump over the blocks firstRec to firstRec + recNum - 1.
    /// </summary>
    public partial class MemDumpForm : Form
    {
        public MainForm mainForm = null;
        public int firstRec = 0;
        public int recNum = 1;

        public MemDumpForm(string title)
        {
            InitializeComponent();
            this.Text = title;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            firstRec = (int)numFirst.Value;
            recNum = (int)numCount.Value;
            if (this.Modal)
            {
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                mainForm.memDump(firstRec, firstRec + recNum - 1);
            }
            this.Close();
        }
    }
}
