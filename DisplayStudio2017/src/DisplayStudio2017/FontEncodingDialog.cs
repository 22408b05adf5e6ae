using System;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    /// <summary>
    /// Encoding choice for a font drawn from a system font. The list is the font editor's, whose
    /// index 0 is code page 1250, so OK hands back SelectedIndex + 1250 in iOdabraniFontEnkoding.
    /// </summary>
    public partial class FontEncodingDialog : Form
    {
        public FontEditorForma forma = null;

        public FontEncodingDialog()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (cmbFontEncodings.SelectedIndex >= 0)
                forma.iOdabraniFontEnkoding = cmbFontEncodings.SelectedIndex + 1250;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
