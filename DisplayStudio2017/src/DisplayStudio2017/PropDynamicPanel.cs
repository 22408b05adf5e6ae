using System;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    /// <summary>
    /// Index of a dynamic (RAM or CODE) panel; the caller reads dpIndex after OK.
    /// </summary>
    public partial class PropDynamicPanel : Form
    {
        public int dpIndex;

        public PropDynamicPanel(int index)
        {
            InitializeComponent();
            dpIndex = index;
            numIndex.Value = Math.Max(numIndex.Minimum, Math.Min(numIndex.Maximum, index));
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // A typed number is still only in the field's text (Mono), as OK may come before Leave.
            Utils.uzmiUnetuVrednost(numIndex);
            dpIndex = (int)numIndex.Value;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
