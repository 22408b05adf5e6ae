/*
 * Opens one of four communication dialogs chosen by the display mode, copies the form's current
 * settings and device addresses into it, and shows it modally. getMyIPs supplies each dialog's
 * list of local IPv4 addresses. The remaining helpers let code on any thread change or read
 * controls: each checks InvokeRequired and, when it is set, re-enters itself through Invoke so the
 * change runs on the control's own thread. Two small functions at the end turn text or bytes into
 * uppercase hex strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using System.Net.Sockets;

namespace DisplayStudio2017
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// The four mode checks are separate ifs, not else-if, and each reads displejmod afresh
        /// after the previous dialog has closed. If the mode changed while one dialog was open, a
        /// later matching block would open its dialog as well.
        /// </summary>
        private void optionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (displejmod == DisplejMod.Single)
            {
                CommunicationSingle communicationsingle = new CommunicationSingle();
                communicationsingle.mainform = this;
                // Only the Single dialog is wired to suported_types_rcv, so only this mode reports
                // supported types back to the form through that event.
                communicationsingle.SuportedTypesSend += suported_types_rcv;
                // The argument is the inverse of connected: false is passed while connected and
                // true otherwise.
                if (connected)
                    communicationsingle.setConnectButtonText(false);
                else
                    communicationsingle.setConnectButtonText(true);

                // Single mode replaces the form's shared sDeviceIPaddresses with a one-element
                // array holding sCurrentIPAddress. The copy below, and anything that later reads
                // the field, sees only that address.
                sDeviceIPaddresses = new string[1];
                sDeviceIPaddresses[0] = sCurrentIPAddress;

                // The dialog gets its own array. Replacing an entry there leaves the form's array
                // unchanged.
                communicationsingle.sDeviceIPaddresses = new string[sDeviceIPaddresses.Length];
                sDeviceIPaddresses.CopyTo(communicationsingle.sDeviceIPaddresses, 0);

                communicationsingle.BojaPiksela = BojaPiksela;
                communicationsingle.btnPixelColor.BackColor = BojaPiksela;

                communicationsingle.cbOblikKrsta.Checked = bKrst;
                // NumericUpDown.Value throws ArgumentOutOfRangeException when the value lies
                // outside the control's Minimum..Maximum range, so the form's segment sizes must
                // fit the dialog's ranges.
                communicationsingle.numVerticalSegmentsWidth.Value = iSirinaSegmenta;
                communicationsingle.numHorizontalSegmentsHeight.Value = iVisinaSegmenta;

                communicationsingle.cbOneWireCommunication.Checked = bOneWireCommunication;

                // Address and count values are passed through unchanged for the dialog to use.
                communicationsingle.iListPointersAddr = iListPointersAddr;
                communicationsingle.iListPointersCount = iListPointersCount;
                communicationsingle.iListPanelsAddr = iListPanelsAddr;
                communicationsingle.iListPanelsCount = iListPanelsCount;
                communicationsingle.iIntFlashAddr = iIntFlashAddr;
                communicationsingle.iIntFlashSize = iIntFlashSize;
                communicationsingle.iFlashSize = iFlashSize;
                communicationsingle.iFontFlashAddr = iFontFlashAddr;
                communicationsingle.iFontTableAddr = iFontTableAddr;
                communicationsingle.iFontTableCount = iFontTableCount;
                communicationsingle.iFontRAMAddr = iFontRAMAddr;
                communicationsingle.iFontRAMSize = iFontRAMSize;
                communicationsingle.iListTimersAddr = iListTimersAddr;
                communicationsingle.iListTimersCount = iListTimersCount;
                // The form's iPacketSize is passed to the dialog's field named iMaxPacketSize.
                communicationsingle.iMaxPacketSize = iPacketSize;

                communicationsingle.bWideFonts = bWideFonts;

                communicationsingle.iOneWireTimeout = iOneWireTimeout;

                // The label joins sBaudrate, ": " and the saved BaudRate setting. With a saved
                // rate of 115200 it reads sBaudrate followed by ": 115200".
                communicationsingle.lblBaudRate.Text = sBaudrate + ": " + Properties.Settings.Default.BaudRate.ToString();

                communicationsingle.sSekvencerKonfiguracijaIme = sSekvencerKonfiguracijaIme;
                communicationsingle.dSekvencerVerzija = dSekvencerVerzija;

                communicationsingle.cmbColorType.Text = Properties.Settings.Default.TipDispleja;

                communicationsingle.iFramePeriod = iFramePeriod;
                communicationsingle.iFramePeriodRatio = iFramePeriodRatio;

                communicationsingle.bTRS = bTRS;
                communicationsingle.iSignCFG = iSignCFG;

                // The host list is cleared, refilled with the local IPv4 addresses, and its first
                // entry selected. When no address is found the combo is left empty with no
                // selection.
                communicationsingle.cmbHostIp.Items.Clear();
                communicationsingle.cmbHostIp.Items.AddRange(getMyIPs().ToArray());
                if (communicationsingle.cmbHostIp.Items.Count > 0) communicationsingle.cmbHostIp.SelectedIndex = 0;


                // ShowDialog blocks this handler until the dialog closes.
                communicationsingle.ShowDialog();
            }

            // Unlike Single mode, this block uses sDeviceIPaddresses as it already stands; it must
            // be non-null here because its Length is read.
            if (displejmod == DisplejMod.Split)
            {
                CommunicationSplit communicationsplit = new CommunicationSplit();
                communicationsplit.mainform = this;

                communicationsplit.sDeviceIPaddresses = new string[sDeviceIPaddresses.Length];
                sDeviceIPaddresses.CopyTo(communicationsplit.sDeviceIPaddresses, 0);

                // The numeric boxes take the per-unit size, while the effective whole-display size
                // is only shown as label text.
                communicationsplit.numDisplayWidth.Value = iSirinaDisplejaSplitJedinica;
                communicationsplit.numDisplayHeight.Value = iVisinaDisplejaSplitJedinica;
                communicationsplit.labEffectiveDisplayWidth.Text = iSirinaDispleja.ToString();
                communicationsplit.labEffectiveDisplayHeight.Text = iVisinaDispleja.ToString();
                communicationsplit.numVertical.Value = iNumofVerticalDisplays;
                communicationsplit.numHorizontal.Value = iNumofHorizontalDisplays;
                // IscrtajDispleje runs after the size and count controls above already hold the
                // form's values.
                communicationsplit.IscrtajDispleje();
                communicationsplit.BojaPiksela = BojaPiksela;
                communicationsplit.btnPixelColor.BackColor = BojaPiksela;
                communicationsplit.cbOblikKrsta.Checked = bKrst;
                communicationsplit.numVerticalSegmentsWidth.Value = iSirinaSegmenta;
                communicationsplit.numHorizontalSegmentsHeight.Value = iVisinaSegmenta;
                communicationsplit.sSekvencerKonfiguracijaIme = sSekvencerKonfiguracijaIme;
                communicationsplit.dSekvencerVerzija = dSekvencerVerzija;

                communicationsplit.cmbColorType.Text = Properties.Settings.Default.TipDispleja;

                communicationsplit.iFramePeriod = iFramePeriod;
                communicationsplit.iFramePeriodRatio = iFramePeriodRatio;

                communicationsplit.bTRS = bTRS;
                communicationsplit.iSignCFG = iSignCFG;

                communicationsplit.cmbHostIp.Items.Clear();
                communicationsplit.cmbHostIp.Items.AddRange(getMyIPs().ToArray());
                if (communicationsplit.cmbHostIp.Items.Count > 0) communicationsplit.cmbHostIp.SelectedIndex = 0;


                communicationsplit.ShowDialog();
            }

            if (displejmod == DisplejMod.MultiWithController)
            {
                CommunicationMultiController communicationmultiController=new CommunicationMultiController();
                communicationmultiController.mainform = this;

                communicationmultiController.sDeviceIPaddresses = new string[sDeviceIPaddresses.Length];
                sDeviceIPaddresses.CopyTo(communicationmultiController.sDeviceIPaddresses, 0);

                communicationmultiController.numDisplayWidth.Value = iSirinaDisplejaSplitJedinica;
                communicationmultiController.numDisplayHeight.Value = iVisinaDisplejaSplitJedinica;
                // Both the effective and the single text boxes are filled from the same
                // iSirinaDispleja and iVisinaDispleja values.
                communicationmultiController.tbEffectiveWidth.Text = iSirinaDispleja.ToString();
                communicationmultiController.tbEffectiveHeight.Text = iVisinaDispleja.ToString();
                communicationmultiController.tbSingleWidth.Text = iSirinaDispleja.ToString();
                communicationmultiController.tbSingleHeight.Text = iVisinaDispleja.ToString();
                communicationmultiController.numVertical.Value = iNumofVerticalDisplays;
                communicationmultiController.numHorizontal.Value = iNumofHorizontalDisplays;
                communicationmultiController.IscrtajDispleje();
                communicationmultiController.BojaPiksela = BojaPiksela;
                communicationmultiController.btnPixelColor.BackColor = BojaPiksela;
                communicationmultiController.cbOblikKrsta.Checked = bKrst;
                communicationmultiController.numVerticalSegmentsWidth.Value = iSirinaSegmenta;
                communicationmultiController.numHorizontalSegmentsHeight.Value = iVisinaSegmenta;
                communicationmultiController.sSekvencerKonfiguracijaIme = sSekvencerKonfiguracijaIme;
                communicationmultiController.dSekvencerVerzija = dSekvencerVerzija;
                communicationmultiController.cmbColorType.Text = Properties.Settings.Default.TipDispleja;
                // The master address comes from the saved IPAddressController setting, not from a
                // field of this form.
                communicationmultiController.cmbMasterAddress.Text = Properties.Settings.Default.IPAddressController;


                communicationmultiController.iFramePeriod = iFramePeriod;
                communicationmultiController.iFramePeriodRatio = iFramePeriodRatio;

                communicationmultiController.bTRS = bTRS;
                communicationmultiController.iSignCFG = iSignCFG;

                // Unlike the other three dialogs, the host list is not cleared before the local
                // addresses are added.
                communicationmultiController.cmbHostIp.Items.AddRange(getMyIPs().ToArray());
                if (communicationmultiController.cmbHostIp.Items.Count > 0) communicationmultiController.cmbHostIp.SelectedIndex = 0;

                communicationmultiController.ShowDialog();
            }

            if (displejmod == DisplejMod.Multi)
            {
                CommunicationMulti communicationMulti = new CommunicationMulti();
                communicationMulti.mainform = this;

                communicationMulti.sDeviceIPaddresses = new string[sDeviceIPaddresses.Length];
                sDeviceIPaddresses.CopyTo(communicationMulti.sDeviceIPaddresses, 0);
                // Multi mode fills its width and height boxes with the full display size, not the
                // split-unit values used by the Split and MultiWithController dialogs.
                communicationMulti.numDisplays.Value = iNumOfDisplays;
                communicationMulti.numDisplayWidth.Value = iSirinaDispleja;
                communicationMulti.numDisplayHeight.Value = iVisinaDispleja;
                communicationMulti.BojaPiksela = BojaPiksela;
                communicationMulti.btnPixelColor.BackColor = BojaPiksela;
                communicationMulti.cbOblikKrsta.Checked = bKrst;
                communicationMulti.numVerticalSegmentsWidth.Value = iSirinaSegmenta;
                communicationMulti.numHorizontalSegmentsHeight.Value = iVisinaSegmenta;
                communicationMulti.sSekvencerKonfiguracijaIme = sSekvencerKonfiguracijaIme;
                communicationMulti.dSekvencerVerzija = dSekvencerVerzija;

                communicationMulti.cmbColorType.Text = Properties.Settings.Default.TipDispleja;

                communicationMulti.iFramePeriod = iFramePeriod;
                communicationMulti.iFramePeriodRatio = iFramePeriodRatio;

                communicationMulti.bTRS = bTRS;
                communicationMulti.iSignCFG = iSignCFG;
                communicationMulti.cmbHostIp.Items.Clear();
                communicationMulti.cmbHostIp.Items.AddRange(getMyIPs().ToArray());
                if (communicationMulti.cmbHostIp.Items.Count > 0) communicationMulti.cmbHostIp.SelectedIndex = 0;

                communicationMulti.ShowDialog();
            }
        }

        /// <summary>
        /// Resolves this machine's own host name through DNS and keeps only InterNetwork (IPv4)
        /// addresses, as dotted strings in the order DNS returns them. The result is an empty list
        /// if there are none. A failed lookup raises its exception to the caller.
        /// </summary>
        public List<String> getMyIPs()
        {            
            System.Net.IPHostEntry host;
            List<string> ips = new List<string>();

            host = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());                                    
            foreach (System.Net.IPAddress ip in host.AddressList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    ips.Add(ip.ToString());
                }
            }
            return ips;
        }

        private void displayParametersToolStripMenuItem_Click(object sender, EventArgs e)
        {
              parametersCall();
        }

        private void ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // A new LoadDisplayForm is created on each click and stored in the loaddisplayform
            // field rather than a local.
            loaddisplayform = new LoadDisplayForm();
            loaddisplayform.mainform = this;

            // Progress and status are reset before the form is shown, because ShowDialog blocks
            // until it closes.
            loaddisplayform.pbProgress.Value = 0;
            loaddisplayform.labelStatus.Text = "";

            loaddisplayform.ShowDialog();  
        }   

        private void tsLoadDisplay_Click(object sender, EventArgs e)
        {
            uploadCall();         
        }

        /// <summary>
        /// Pattern shared by the helpers below: from a foreign thread, Invoke runs the same call on
        /// the control's thread and waits for it to finish. There, InvokeRequired is false, so the
        /// recursive call takes the else branch and sets the property.
        /// </summary>
        private void PanelVisible(Panel field, bool visible)
        {
            if (field.InvokeRequired)
            {
                field.Invoke(new MethodInvoker(delegate
                {
                    PanelVisible(field, visible);
                }));
            }
            else
            {
                field.Visible = visible;
            }
        }

        private void TabControlReorderVisible(TabControlReorder field, bool visible)
        {
            if (field.InvokeRequired)
            {
                field.Invoke(new MethodInvoker(delegate
                {
                    TabControlReorderVisible(field, visible);
                }));
            }
            else
            {
                field.Visible = visible;
            }
        }

        /// <summary>
        /// tn is captured by the delegate, so the node read on the UI thread is returned once the
        /// synchronous Invoke completes. The result is null when no node is selected.
        /// </summary>
        private TreeNode IzdvojTreeNode(TreeView field)
        {
            TreeNode tn = null;
            if (field.InvokeRequired)
            {
                field.Invoke(new MethodInvoker(delegate
                {
                    tn = IzdvojTreeNode(field);
                }));
            }
            else
            {
                tn = field.SelectedNode;
            }
            return tn;
        }

        private void PromeniButtonEnabled(Button field, bool enabled)
        {
            if (field.InvokeRequired)
            {
                field.Invoke(new MethodInvoker(delegate
                {
                    PromeniButtonEnabled(field, enabled);
                }));
            }
            else
            {
                field.Enabled = enabled;
            }
        }

        /// <summary>
        /// Takes any Form, so it can set the caption of this or another window from any thread.
        /// </summary>
        private void PromeniFormCaption(System.Windows.Forms.Form field, string text)
        {
            if (field.InvokeRequired)
            {
                field.Invoke(new MethodInvoker(delegate
                {
                    PromeniFormCaption(field, text);
                }));
            }
            else
            {
                field.Text = text;
            }
        }

        /// <summary>
        /// Any exception is swallowed, including one from Invoke or from setting Text. The update
        /// is then silently dropped and the caller carries on.
        /// </summary>
        public void PromeniLabelu(Label field, string text)
        {           
            try
            {
                if (field.InvokeRequired)
                {
                    field.Invoke(new MethodInvoker(delegate
                    {
                        PromeniLabelu(field, text);
                    }));
                }
                else
                {
                    field.Text = text;
                }
            }
            catch
            {
                
            } 
        }

        public void PromeniProgresbar(ProgressBar field, int value)
        {
            // Invoked only while the bar has a window, as InvokeRequired means on Windows: Mono
            // answers true for a bar made on another thread even once its form is closed (the
            // progress form that Add Test List shows and closes), and Invoke then throws.
            if (field.InvokeRequired && field.IsHandleCreated)
            {
                field.Invoke(new MethodInvoker(delegate
                {
                    PromeniProgresbar(field, value);
                }));
            }
            else
            {
                // Maximum is raised first so the assignment below stays in range. With Maximum 100
                // and value 150, Maximum becomes 150 and Value 150. A value below Minimum still
                // makes ProgressBar.Value throw.
                if (value > field.Maximum)
                {
                    field.Maximum = value;
                }

                field.Value = value;
            }
        }
        public void PromeniProgresbarMaximum(ProgressBar field, int maximum)
        {
            // As in PromeniProgresbar.
            if (field.InvokeRequired && field.IsHandleCreated)
            {
                field.Invoke(new MethodInvoker(delegate
                {
                    PromeniProgresbarMaximum(field, maximum);
                }));
            }
            else
            {
                // Sets only the upper bound; callers pair this with PromeniProgresbar to move the
                // bar.
                field.Maximum = maximum;
            }
        }

        private int ProgresbarVrednost(ProgressBar field)
        {
            int value=field.Value;
            if (field.InvokeRequired)
            {
                field.Invoke(new MethodInvoker(delegate
                {
                    ProgresbarVrednost(field);
                }));
            }
            else
            {
                value=field.Value;                                
            }
            return value;
        }

        private int ProgresbarMaximum(ProgressBar field)
        {
            int maximum = field.Maximum;
            if (field.InvokeRequired)
            {
                field.Invoke(new MethodInvoker(delegate
                {
                    ProgresbarMaximum(field);
                }));
            }
            else
            {
                maximum = field.Maximum;
            }
            return maximum;
        }

        /// <summary>
        /// ASCII encoding turns each character outside 0–127 into '?' (0x3F) before hex conversion.
        /// For example, "AB" gives bytes 0x41 0x42, which becomes "4142".
        /// </summary>
        string stringToAsciiHexString(string inStr)
        {
            byte[] ba = System.Text.Encoding.ASCII.GetBytes(inStr);
            return byteArrayToHexString(ba);
        }

        string byteArrayToHexString(byte[] ba)
        {
            // BitConverter.ToString gives uppercase pairs joined by dashes, such as "41-42".
            // Removing the dashes leaves "4142", and an empty array gives an empty string.
            string hex = BitConverter.ToString(ba).Replace("-", "");
            return hex;
        }
    }
}
