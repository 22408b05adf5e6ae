using System;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    /// <summary>
    /// Waiting window; the parameters form writes its progress lines into lbReport.
    /// </summary>
    public partial class DijalogZaCekanje : Form
    {
        // Forma koja je otvorila dijalog.
        public Form pf = null;

        public DijalogZaCekanje()
        {
            InitializeComponent();
        }
    }
}
