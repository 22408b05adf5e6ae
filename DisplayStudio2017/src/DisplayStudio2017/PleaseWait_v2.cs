using System;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    /// <summary>
    /// Modeless "please wait" window shown around long work on the UI thread.
    /// </summary>
    public partial class PleaseWait_v2 : Form
    {
        public PleaseWait_v2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The caller keeps the UI thread busy right after Show, so the window paints itself at
        /// once instead of waiting for the message loop.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
                Refresh();
        }
    }
}
