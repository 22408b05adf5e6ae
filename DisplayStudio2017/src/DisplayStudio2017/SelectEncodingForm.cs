using System;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    /// <summary>
    /// Choice of the text encoding for tables and fonts. index is the position in the list,
    /// Encoding the name System.Text.Encoding.GetEncoding takes, EncodingFullName the shown name.
    /// </summary>
    public partial class SelectEncodingForm : Form
    {
        private static readonly string[] encodingFullNames = {
            "ASCII",
            "Latin 1 (WIN)",
            "Central European (WIN)",
            "Cyrillic (WIN)",
            "Greek (WIN)",
            "Turkish (WIN)",
            "Hebrew (WIN)",
            "Arabic (WIN)",
            "Baltic (WIN)",
            "Vietnamese (WIN)",
            "Latin 1 (ISO)",
            "Latin 2 (ISO)",
            "Latin 3 (ISO)",
            "Cyrillic (ISO)"
        };

        private static readonly string[] encodingNames = {
            "us-ascii",
            "windows-1252",
            "windows-1250",
            "windows-1251",
            "windows-1253",
            "windows-1254",
            "windows-1255",
            "windows-1256",
            "windows-1257",
            "windows-1258",
            "iso-8859-1",
            "iso-8859-2",
            "iso-8859-3",
            "iso-8859-5"
        };

        public int index = 0;

        public string Encoding
        {
            get { return encodingNames[index]; }
        }

        public string EncodingFullName
        {
            get { return encodingFullNames[index]; }
        }

        /// <summary>
        /// Position of a shown name in the list, or -1 when it is not there.
        /// </summary>
        public static int getEncodingIndex(string fullName)
        {
            return Array.IndexOf(encodingFullNames, fullName);
        }

        /// <summary>
        /// Encoding name for a shown name, or null when it is not in the list.
        /// </summary>
        public static string getEncoding(string fullName)
        {
            int i = getEncodingIndex(fullName);
            return i >= 0 ? encodingNames[i] : null;
        }

        public SelectEncodingForm()
        {
            InitializeComponent();
            cmbEncoding.Items.AddRange(encodingFullNames);
        }

        private void SelectEncodingForm_Load(object sender, EventArgs e)
        {
            if (index < 0 || index >= encodingNames.Length)
                index = 0;
            cmbEncoding.SelectedIndex = index;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (cmbEncoding.SelectedIndex >= 0)
                index = cmbEncoding.SelectedIndex;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
