/*
 * Dialog that edits a floating image position through two spin boxes limited to -65535..65535; OK
 * and Cancel close it.
 */
using System;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    /// <summary>
    /// Position of the floating image.
    /// </summary>
    public partial class FloatingPositionForm : Form
    {
        public FloatingPositionForm()
        {
            InitializeComponent();
        }

        public int X
        {
            get { return (int)numX.Value; }
            // Values beyond ±65535 throw ArgumentOutOfRangeException.
            set { numX.Value = value; }
        }

        public int Y
        {
            get { return (int)numY.Value; }
            set { numY.Value = value; }
        }
    }
}
