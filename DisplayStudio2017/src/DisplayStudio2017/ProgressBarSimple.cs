using System;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    /// <summary>
    /// Modeless window with one progress bar, driven in percent.
    /// </summary>
    public partial class ProgressBarSimple : Form
    {
        public ProgressBarSimple()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Values outside 0 to 100 are clamped, since the bar throws outside its range.
        /// </summary>
        public void setPercent(int percent)
        {
            if (percent < 0) percent = 0;
            if (percent > 100) percent = 100;
            pbProgress.Value = percent;
            labelPercent.Text = percent.ToString() + " %";
        }
    }
}
