/*
 * Dialog that shows and returns the floating image's width and height as whole numbers, each held
 * by a numeric spin box.
 */
using System;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    /// <summary>
    /// Width and height of the floating image.
    /// </summary>
    public partial class FloatingImageDimensionsForm : Form
    {
        public FloatingImageDimensionsForm()
        {
            InitializeComponent();
        }

        public int FWidth
        {
            get { return (int)numWidth.Value; }
            // Throws ArgumentOutOfRangeException if the value is outside the spin box's
            // Minimum–Maximum range.
            set { numWidth.Value = value; }
        }

        public int FHeight
        {
            get { return (int)numHeight.Value; }
            set { numHeight.Value = value; }
        }
    }
}
