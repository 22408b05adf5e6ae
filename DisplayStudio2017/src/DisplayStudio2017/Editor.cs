using System;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    /// <summary>
    /// Texts of the sequencer that the sequence editor shows and edits: the editor title, the
    /// sequences, and the sequence play list.
    /// </summary>
    public static class Exchange
    {
        public static string sValritoNaslov = "Editor";
        public static string sValritoSekvenceZaEditor = "";
        public static string sValritoListaSekvenci = "";
    }

    /// <summary>
    /// Text editor for the sequences or for the sequence play list. bPlayListIzmene chooses which
    /// of the two texts in Exchange Save writes back.
    /// </summary>
    public partial class Editor : Form
    {
        public MainForm mainform;
        public bool bPlayListIzmene = false;

        public Editor(MainForm mainform)
        {
            InitializeComponent();
            this.mainform = mainform;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (bPlayListIzmene)
                Exchange.sValritoListaSekvenci = etEditor.Text;
            else
                Exchange.sValritoSekvenceZaEditor = etEditor.Text;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
