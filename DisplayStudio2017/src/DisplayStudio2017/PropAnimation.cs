using System;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    /// <summary>
    /// Frame rate, freeze, loop and loop-after-wipe of an animation on the timeline. OK writes
    /// them into TrenutniDO and refreshes its duration label, as PropWipe does for a wipe.
    /// </summary>
    public partial class PropAnimation : Form
    {
        public MainForm mainform;
        public DisplejObjekat TrenutniDO;
        // Prelaz neposredno pre animacije, ili null.
        public DisplejObjekat doPrelaz;

        // Izdvajanje frejmova i geometrija displeja, kao u PropWipe.
        public IzdvajanjeFrejmova IzdFr = new IzdvajanjeFrejmova();
        public bool bSegmentacijaDispleja = true;
        public bool bOblikKrsta = false;
        public int iSirinaSegmenta = 6;
        public int iVisinaSegmenta = 16;
        public decimal dOdnosRazmakRazdvajac = 2;

        public PropAnimation()
        {
            InitializeComponent();
        }

        private void PropAnimation_Shown(object sender, EventArgs e)
        {
            // Loop after wipe means something only right after a wipe.
            cbLoopAfterWipe.Enabled = doPrelaz != null;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // A typed number is still only in the field's text (Mono), as OK may come before Leave.
            foreach (NumericUpDown num in new[] { numFreeze, numLoop })
                Utils.uzmiUnetuVrednost(num);
            // FrameRate is the list index (0 is 60 fps, 9 is 5 fps), as for wipes.
            TrenutniDO.FrameRate = cmbFrameRate.SelectedIndex;
            TrenutniDO.Freeze = (int)numFreeze.Value;
            TrenutniDO.Loop = (int)numLoop.Value;
            TrenutniDO.LoopAfterWipe = cbLoopAfterWipe.Checked;
            TrenutniDO.lblText.Text = mainform.TrajanjeAnimPrelaza(TrenutniDO.Freeze, TrenutniDO.BrFrejmova, TrenutniDO.FrameRate, TrenutniDO.Loop) + " s";

            mainform.DisplejObjekatPromeniParametre(TrenutniDO);

            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
