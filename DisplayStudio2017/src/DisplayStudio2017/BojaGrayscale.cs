/*
 * A fixed 15 by 15 user control with a single-line border and a 1-pixel margin. It has no logic;
 * its look comes only from the designer settings.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    public class BojaGrayscale : UserControl
    {
        private IContainer components = null;

        public BojaGrayscale()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BojaGrayscale
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Margin = new Padding(1);
            this.Name = "BojaGrayscale";
            this.Size = new Size(15, 15);
            this.ResumeLayout(false);
        }
    }
}
