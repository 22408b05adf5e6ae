/*
 * Edits the protocol's retry counts, timeouts and delays: the constructor copies the saved values
 * into the dialog's fields, and OK copies the fields back, saves them, and pushes them into
 * LORSATRO.Utils as ushorts. Cancel only closes the dialog, so neither the settings nor Utils
 * change.
 */
using System;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    /// <summary>
    /// Retries, timeouts and delays of the communication protocol. OK saves them to the settings
    /// and puts them into LORSATRO.Utils at once, the same way MainForm.LoadTimers does at start.
    /// A saved value below a field's minimum (0, saved before the minimums) opens as the minimum.
    /// </summary>
    public partial class ProtocolSettings : Form
    {
        public ProtocolSettings()
        {
            // Runs first so the fields exist and carry their designer minimums before the saved
            // values are clamped against them.
            InitializeComponent();

            Properties.Settings s = Properties.Settings.Default;
            numU_RetNum.Value = Math.Max(numU_RetNum.Minimum, s.U_RetNum);
            numU_RetTimer.Value = Math.Max(numU_RetTimer.Minimum, s.U_RetTimer);
            numT_RetNum.Value = Math.Max(numT_RetNum.Minimum, s.T_RetNum);
            numT_RetTimer.Value = Math.Max(numT_RetTimer.Minimum, s.T_RetTimer);
            // S_RetNum and the three delays keep NumericUpDown's default minimum of 0, so they are
            // assigned without Math.Max.
            numS_RetNum.Value = s.S_RetNum;
            numS_RetTimer.Value = Math.Max(numS_RetTimer.Minimum, s.S_RetTimer);
            numS_ShortTimer.Value = Math.Max(numS_ShortTimer.Minimum, s.S_ShortTimer);
            numWrite_File_Delay.Value = s.Write_File_Delay;
            numWrite_table_Delay.Value = s.Write_table_Delay;
            numTCP_Delay.Value = s.TCP_Delay;
            cbWrite_Delay_On.Checked = s.Write_Delay_On;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Properties.Settings s = Properties.Settings.Default;
            // Every field's Maximum is 65535, so each int stored here also fits the ushort casts
            // below; for example, 65535 ms stays 65535.
            s.U_RetNum = (int)numU_RetNum.Value;
            s.U_RetTimer = (int)numU_RetTimer.Value;
            s.T_RetNum = (int)numT_RetNum.Value;
            s.T_RetTimer = (int)numT_RetTimer.Value;
            s.S_RetNum = (int)numS_RetNum.Value;
            s.S_RetTimer = (int)numS_RetTimer.Value;
            s.S_ShortTimer = (int)numS_ShortTimer.Value;
            s.Write_File_Delay = (int)numWrite_File_Delay.Value;
            s.Write_table_Delay = (int)numWrite_table_Delay.Value;
            s.TCP_Delay = (int)numTCP_Delay.Value;
            s.Write_Delay_On = cbWrite_Delay_On.Checked;
            // Persists the values so the next start reads back what was just applied to Utils.
            s.Save();

            LORSATRO.Utils.UDP_resend_num = (ushort)s.U_RetNum;
            LORSATRO.Utils.UDP_timeout = (ushort)s.U_RetTimer;
            LORSATRO.Utils.TCP_resend_num = (ushort)s.T_RetNum;
            LORSATRO.Utils.TCP_timeout = (ushort)s.T_RetTimer;
            LORSATRO.Utils.Serial_resend_num = (ushort)s.S_RetNum;
            LORSATRO.Utils.Serial_timeout = (ushort)s.S_RetTimer;
            LORSATRO.Utils.Shorter_serial_timeout = (ushort)s.S_ShortTimer;
            LORSATRO.Utils.WRITE_FILE_DELAY = (ushort)s.Write_File_Delay;
            LORSATRO.Utils.WRITE_TABLE_DELAY = (ushort)s.Write_table_Delay;
            LORSATRO.Utils.TCP_DELAY = (ushort)s.TCP_Delay;
            LORSATRO.Utils.WRITE_DELAY_ON = s.Write_Delay_On;

            // Lets the caller's ShowDialog return OK; Cancel never reaches this handler.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
