using System;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    /// <summary>
    /// Properties of one sequencer effect on the sequencer time line. The channels of the current
    /// sequencer configuration are simulated by the sequencer part of Preview, running only the
    /// effect's subprogram sp with the parameters in bPS. The parameters that the subprogram names
    /// (P&lt;n&gt;.Text) can be changed here; the simulation follows at once, and OK writes them
    /// back to the element.
    /// </summary>
    public partial class SekvencerSimulator : Preview
    {
        public DisplejObjekat TrenutniDO;

        /// <summary>
        /// The element's parameters as edited here. The simulation reloads bPS from it whenever the
        /// subprogram goes back to its start, so edits survive the restart of the effect.
        /// </summary>
        SekvencerPodprogramParametri sepIzmene;

        public SekvencerSimulator()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sequencer mode is switched on only now, so Preview_Shown loads the channels and starts
        /// the simulation, and no resize before it starts the loop without channels.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            bSekvencerMod = true;
            base.OnShown(e);
        }

        private void SekvencerSimulator_Load(object sender, EventArgs e)
        {
            BojaPiksela = mainform.BojaPiksela;
            BojaPikselauBajtNiz();
            bOblikKrsta = mainform.bKrst;

            sepIzmene = new SekvencerPodprogramParametri();
            sepIzmene.Podprogram = TrenutniDO.Sep.Podprogram;
            sepIzmene.BrojParametara = TrenutniDO.Sep.BrojParametara;
            sepIzmene.Parametri = (int[])TrenutniDO.Sep.Parametri.Clone();
            iTrenutniPodprogram = sepIzmene.Podprogram;
            listaSekvencerParametara.Clear();
            listaSekvencerParametara.Add(sepIzmene);

            for (int i = 0; i < sp.ParametarTekstovi.Length && i < sepIzmene.Parametri.Length; i++)
            {
                if (sp.ParametarTekstovi[i] == null)
                    continue;
                Label labela = new Label();
                labela.AutoSize = true;
                labela.Margin = new Padding(3, 6, 3, 0);
                labela.Text = sp.ParametarTekstovi[i];
                NumericUpDown num = new NumericUpDown();
                num.Width = 60;
                num.Minimum = sp.ParametarMinimumi[i];
                num.Maximum = sp.ParametarMaksimumi[i];
                int iVrednost = sepIzmene.Parametri[i] >= 0 ? sepIzmene.Parametri[i] : sp.ParametarVrednosti[i];
                num.Value = Math.Max(num.Minimum, Math.Min(num.Maximum, iVrednost));
                num.Tag = i;
                num.ValueChanged += num_ValueChanged;
                num.Leave += num_Leave;
                num_ValueChanged(num, EventArgs.Empty);
                flpParametri.Controls.Add(labela);
                flpParametri.Controls.Add(num);
            }
        }

        private void num_ValueChanged(object sender, EventArgs e)
        {
            NumericUpDown num = (NumericUpDown)sender;
            int i = (int)num.Tag;
            sepIzmene.Parametri[i] = (int)num.Value;
            bPS[i] = (byte)num.Value;
        }

        /// <summary>A typed value is still only in the field's text (Mono) until it is taken here.</summary>
        private void num_Leave(object sender, EventArgs e)
        {
            Utils.uzmiUnetuVrednost((NumericUpDown)sender);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < sepIzmene.Parametri.Length && i < TrenutniDO.Sep.Parametri.Length; i++)
            {
                if (TrenutniDO.Sep.Parametri[i] != sepIzmene.Parametri[i])
                {
                    TrenutniDO.Sep.Parametri[i] = sepIzmene.Parametri[i];
                    mainform.bSaveProject = true;
                }
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
