using System;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    /// <summary>
    /// Adds $ command panels to the current timeline list through MainForm.DodajDolarKomande.
    /// </summary>
    public partial class DollarCommands : Form
    {
        public MainForm mainform = null;

        public DollarCommands()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // A typed number is still only in the field's text (Mono), as OK may come before Leave.
            foreach (NumericUpDown num in new[] { numStart, numNumber, numStep, numFormat })
                Utils.uzmiUnetuVrednost(num);
            mainform.DodajDolarKomande(tbKomanda.Text, (int)numStart.Value, (int)numNumber.Value, (int)numStep.Value, (int)numFormat.Value);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
