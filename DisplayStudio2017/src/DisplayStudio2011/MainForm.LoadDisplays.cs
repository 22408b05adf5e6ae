/*
 * Sends the prepared display content to one or more display controllers, then gives control back
 * to the load dialog. LoadDisplays stops the main loop with UgasiMainLoop and, if bSourceCode is
 * set, opens SourceCode.txt next to the executable. It then branches on modrada: Liste mode loads
 * each target with LoadDisplay, and every other mode runs PripremiAPBufferZaUpis once and then
 * loads each target with LoadDisplayAktivniPaneli. With Ethernet on, each target's address is
 * written to the IPAddress setting before its load call, and Liste mode in Split or Multi also
 * sends TCP commands to port 51200 and writes status values through Parametri around the load
 * pass. Two helpers at the end read a ProgressBar's Value and Maximum.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace DisplayStudio2011
{
    public partial class MainForm : Form
     {
        /// <summary>
        /// The main loop stays stopped from the first call until UkljuciMainLoop at the end. Both
        /// loaddisplayform buttons are re-enabled whichever mode branch runs. Socket errors are
        /// caught separately for each device and shown in a topmost message box, so one unreachable
        /// controller does not stop the others from being served.
        /// </summary>
        public void LoadDisplays()
        {
            UgasiMainLoop();
            // Any writer that is already open is closed before a new one is made, so
            // SourceCode.txt is overwritten on each load and not appended. The Liste branch closes
            // the writer again once its load pass ends.
            if (bSourceCode)
            {
                if (swSourceCode != null)
                {
                    swSourceCode.Close();
                    swSourceCode = new StreamWriter(Path.GetDirectoryName(Application.ExecutablePath) + "\\SourceCode.txt");
                }
                else
                {
                    swSourceCode = new StreamWriter(Path.GetDirectoryName(Application.ExecutablePath) + "\\SourceCode.txt");
                }
            }
            if (modrada == ModRada.Liste)
            {
                if (Properties.Settings.Default.bEthernet)
                {
                    if (displejmod == DisplejMod.Single)
                    {
                        // Single mode always targets the first configured address at grid position
                        // 0,0. As in every Ethernet branch below, the address is stored in the
                        // IPAddress setting and saved before the load call.
                        iVerticalDisplay = 0;
                        iHorizontalDisplay = 0;
                        sCurrentIPAddress = sDeviceIPaddresses[0];
                        Properties.Settings.Default.IPAddress = sCurrentIPAddress;
                        Properties.Settings.Default.Save();
                        LoadDisplay();
                    }
                    if (displejmod == DisplejMod.Split || displejmod == DisplejMod.Multi)
                    {
                        // This first phase runs once for each configured address. Where a device's
                        // parameters can be read, LoadStatus is set to 0 if that parameter exists,
                        // and SeqListLoaded is set to 0 too in sequencer mode. The key text itself
                        // marks 255 as the loaded state.
                        Parametri[] par = new Parametri[sDeviceIPaddresses.Length];
                        for (int i = 0; i < sDeviceIPaddresses.Length; i++)
                        {
                            par[i] = new Parametri();
                            par[i].DeviceIPAddress = sDeviceIPaddresses[i];
                            if(par[i].OcitajParametre())
                            {
                                if(par[i].VrednostParametra("LoadStatus, 255=Loaded") != null)
                                par[i].IzmeniVrednost("LoadStatus, 255=Loaded", "0");
                                if(bSekvencerMod == true && par[i].VrednostParametra("SeqListLoaded") != null)
                                par[i].IzmeniVrednost("SeqListLoaded", "0");
                            }
                        }
                        // This phase opens one connection per device on port 51200. bPC records
                        // which connects succeeded, so the send and close loops below skip devices
                        // whose client and stream were never set.
                        TcpClient[] TCPklijent = new TcpClient[iNumOfDisplays];
                        NetworkStream[] MreznaMemorija = new NetworkStream[iNumOfDisplays];
                        bool[] bPC = new bool[iNumOfDisplays];
                        for (int i = 0; i < sDeviceIPaddresses.Length; i++)
                        {
                            bPC[i] = true;
                            try
                            {
                                TCPklijent[i] = new TcpClient(sDeviceIPaddresses[i], 51200);
                                MreznaMemorija[i] = TCPklijent[i].GetStream();
                            }
                            catch
                            {
                                bPC[i] = false;
                                MessageBox.Show(new Form { TopMost = true }, sCantConnecttoTCPPort + " " + sDeviceIPaddresses[i],
                                                  sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                        for (int i = 0; i < sDeviceIPaddresses.Length; i++)
                        {
                            if (bPC[i])
                            {
                                try
                                {
                                    // Each connected device gets ENQbyte(8, 0x01), and a reply of
                                    // up to 7 bytes is read into the shared bOcitaj buffer. The
                                    // reply is not inspected in this method.
                                    byte[] dat = ENQbyte(8, 0x01); //Load Playlist
                                    MreznaMemorija[i].Write(dat, 0, dat.Length);
                                    bOcitaj = new byte[512];
                                    //Citam samo prvih 7 bajtova
                                    MreznaMemorija[i].Read(bOcitaj, 0, 7);
                                }
                                catch
                                {
                                    MessageBox.Show(new Form { TopMost = true }, sCantSendDatatoTCPPort + " " + sDeviceIPaddresses[i],
                                                      sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                        }
                        // All of these connections are closed before any LoadDisplay call starts.
                        for (int i = 0; i < sDeviceIPaddresses.Length; i++)
                        {
                            if (bPC[i])
                            {
                                try
                                {
                                    MreznaMemorija[i].Close();
                                    TCPklijent[i].Close();
                                }
                                catch
                                {
                                    MessageBox.Show(new Form { TopMost = true }, sCantCloseTCPPort + " " + sDeviceIPaddresses[i],
                                                      sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                        }
                        if (displejmod == DisplejMod.Split)
                        {
                            // Split mode walks the grid column by column, with the vertical index
                            // changing fastest, so the address index is j * iNumofVerticalDisplays
                            // + i. For example, with 2 horizontal and 3 vertical displays, j=1 and
                            // i=2 pick sDeviceIPaddresses[5], the sixth and last address.
                            // iHorizontalDisplay and iVerticalDisplay are set to the grid position
                            // before each call.
                            for (int j = 0; j < iNumofHorizontalDisplays; j++)
                            {
                                iHorizontalDisplay = j;
                                for (int i = 0; i < iNumofVerticalDisplays; i++)
                                {
                                    iVerticalDisplay = i;
                                    sCurrentIPAddress = sDeviceIPaddresses[j * iNumofVerticalDisplays + i];
                                    Properties.Settings.Default.IPAddress = sCurrentIPAddress;
                                    Properties.Settings.Default.Save();
                                    LoadDisplay();
                                }
                            }
                        }
                        else //multiscreen
                        {
                            // Multi mode loads every address in list order, each at position 0,0.
                            iVerticalDisplay = 0;
                            iHorizontalDisplay = 0;
                            for (int i = 0; i < sDeviceIPaddresses.Length; i++)
                            {
                                sCurrentIPAddress = sDeviceIPaddresses[i];
                                Properties.Settings.Default.IPAddress = sCurrentIPAddress;
                                Properties.Settings.Default.Save();
                                LoadDisplay();
                            }
                        }
                        // After every device has been loaded, LoadStatus is written as 255 for
                        // each address, and SeqListLoaded is also written as 255 in sequencer
                        // mode. These writes use the same Parametri objects that were created in
                        // the reset loop.
                        for (int i = 0; i < sDeviceIPaddresses.Length; i++)
                        {
                            par[i].IzmeniVrednost("LoadStatus, 255=Loaded", "255");
                            if (bSekvencerMod == true)
                            par[i].IzmeniVrednost("SeqListLoaded", "255");
                        }
                    }
                }
                else
                {
                    // Without Ethernet there is one target, loaded at position 0,0. The IPAddress
                    // setting is not changed on this path.
                    iVerticalDisplay = 0;
                    iHorizontalDisplay = 0;
                    LoadDisplay();
                }
                // The source-code writer is closed and set to null once the Liste load finishes,
                // before any playback commands are sent.
                if (bSourceCode && swSourceCode != null)
                {
                    swSourceCode.Close();
                    swSourceCode = null;
                }
                // When bContinueLoad is set, a follow-up round goes to the devices. It sends
                // ENQbyte(8, 0x0D), reads a reply of up to 7 bytes, and then sends ENQbyte(8,
                // 0x13) without reading a reply. Split and Multi open fresh connections, then send
                // and close them, using the same three loops as the first round.
                if (bContinueLoad && Properties.Settings.Default.bEthernet)
                {
                    if (displejmod == DisplejMod.Split || displejmod == DisplejMod.Multi)
                    {
                        TcpClient[] TCPklijent = new TcpClient[iNumOfDisplays];
                        NetworkStream[] MreznaMemorija = new NetworkStream[iNumOfDisplays];
                        bool[] bPC = new bool[iNumOfDisplays];
                        for (int i = 0; i < sDeviceIPaddresses.Length; i++)
                        {
                            bPC[i] = true;
                            try
                            {
                                TCPklijent[i] = new TcpClient(sDeviceIPaddresses[i], 51200);
                                MreznaMemorija[i] = TCPklijent[i].GetStream();
                            }
                            catch
                            {
                                bPC[i] = false;
                                MessageBox.Show(new Form { TopMost = true }, sCantConnecttoTCPPort + " " + sDeviceIPaddresses[i],
                                                  sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                        for (int i = 0; i < sDeviceIPaddresses.Length; i++)
                        {
                            if (bPC[i])
                            {
                                try
                                {
                                    // The reply buffer is a new local array here, not bOcitaj.
                                    byte[] bNapraviNiz = ENQbyte(8, 0x0D); //Load Playlist
                                    MreznaMemorija[i].Write(bNapraviNiz, 0, bNapraviNiz.Length);
                                    byte[] bOdgovor = new byte[512];
                                    MreznaMemorija[i].Read(bOdgovor, 0, 7);
                                    bNapraviNiz = ENQbyte(8, 0x13); //Play playlist
                                    MreznaMemorija[i].Write(bNapraviNiz, 0, bNapraviNiz.Length);
                                }
                                catch
                                {
                                    MessageBox.Show(new Form { TopMost = true }, sCantSendDatatoTCPPort + " " + sDeviceIPaddresses[i],
                                                      sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                        }
                        for (int i = 0; i < sDeviceIPaddresses.Length; i++)
                        {
                            if (bPC[i])
                            {
                                try
                                {
                                    MreznaMemorija[i].Close();
                                    TCPklijent[i].Close();
                                }
                                catch
                                {
                                    MessageBox.Show(new Form { TopMost = true }, sCantCloseTCPPort + " " + sDeviceIPaddresses[i],
                                                      sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Single mode does not open a connection here. It writes to the existing
                        // stream field and then closes stream and tcpclient, so both fields must
                        // already hold an open connection when this point is reached. Error
                        // messages show sCurrentIPAddress.
                        try
                        {
                            byte[] bNapraviNiz = ENQbyte(8, 0x0D); //Load Playlist
                            stream.Write(bNapraviNiz, 0, bNapraviNiz.Length);
                            byte[] bOdgovor = new byte[512];
                            stream.Read(bOdgovor, 0, 7);
                            bNapraviNiz = ENQbyte(8, 0x13); //Play playlist
                            stream.Write(bNapraviNiz, 0, bNapraviNiz.Length);
                        }
                        catch
                        {
                            MessageBox.Show(new Form { TopMost = true }, sCantSendDatatoTCPPort + " " + sCurrentIPAddress,
                                              sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        // Closing sits in its own try block, so the close is still attempted after
                        // a failed send.
                        try
                        {
                            stream.Close();
                            tcpclient.Close();
                        }
                        catch
                        {
                            MessageBox.Show(new Form { TopMost = true }, sCantCloseTCPPort + " " + sCurrentIPAddress,
                                              sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                    }
                }
            }
            else //ako nije 2.2 liste
            {
                // In every mode other than Liste, PripremiAPBufferZaUpis runs once before any
                // device is loaded. The same Single, Split and Multi address selection as above
                // then drives LoadDisplayAktivniPaneli. This path sends no Parametri status writes
                // and no TCP command rounds.
                PripremiAPBufferZaUpis();
                if (Properties.Settings.Default.bEthernet)
                {
                    if (displejmod == DisplejMod.Single)
                    {
                        iVerticalDisplay = 0;
                        iHorizontalDisplay = 0;
                        sCurrentIPAddress = sDeviceIPaddresses[0];
                        Properties.Settings.Default.IPAddress = sCurrentIPAddress;
                        Properties.Settings.Default.Save();
                        LoadDisplayAktivniPaneli();
                    }
                    if (displejmod == DisplejMod.Split || displejmod == DisplejMod.Multi)
                    {
                        if (displejmod == DisplejMod.Split)
                        {
                            for (int j = 0; j < iNumofHorizontalDisplays; j++)
                            {
                                iHorizontalDisplay = j;
                                for (int i = 0; i < iNumofVerticalDisplays; i++)
                                {
                                    iVerticalDisplay = i;
                                    // This uses the same column-major index as the Liste path:
                                    // with 3 vertical displays, j=1 and i=0 select
                                    // sDeviceIPaddresses[3].
                                    sCurrentIPAddress = sDeviceIPaddresses[j * iNumofVerticalDisplays + i];
                                    Properties.Settings.Default.IPAddress = sCurrentIPAddress;
                                    Properties.Settings.Default.Save();
                                    LoadDisplayAktivniPaneli();
                                }
                            }
                        }
                        else //multiscreen
                        {
                            iVerticalDisplay = 0;
                            iHorizontalDisplay = 0;
                            for (int i = 0; i < sDeviceIPaddresses.Length; i++)
                            {
                                sCurrentIPAddress = sDeviceIPaddresses[i];
                                Properties.Settings.Default.IPAddress = sCurrentIPAddress;
                                Properties.Settings.Default.Save();
                                LoadDisplayAktivniPaneli();
                            }
                        }
                    }
                }
                else
                {
                    iVerticalDisplay = 0;
                    iHorizontalDisplay = 0;
                    LoadDisplayAktivniPaneli();
                }
            }
            // Re-enables the dialog's load and close buttons through PromeniButtonEnabled.
            // UkljuciMainLoop then restarts the loop that was stopped at the top of the method.
            PromeniButtonEnabled(loaddisplayform.btnLoadDisplay, true);
            PromeniButtonEnabled(loaddisplayform.btnClose, true);
            UkljuciMainLoop();
        }
        //MainLoop
        private int ProgresbarVrednost(ProgressBar field)
        {
            // The returned number is the Value read at the first assignment, on the calling
            // thread. When InvokeRequired is true, Invoke blocks while this method runs again on
            // the control's thread, but the value from that inner call is not returned here.
            int iProgVrednost;
            //proveri da li je kontrolni element kreiran na nekoj drugoj niti (a ne
            //na current niti)
            iProgVrednost = field.Value;
            if (field.InvokeRequired)
            {
                //osvezi kontrolu na u okviru nasled. u konstr. proslednog delegata sa Invoke metodom 
                field.Invoke(new MethodInvoker(() => ProgresbarVrednost(field)));
            }
            else
            {
                //osvezi kontrolu na current niti
                iProgVrednost = field.Value;
            }
            return iProgVrednost;
        }
        /// <summary>
        /// Reads Maximum with the same pattern as ProgresbarVrednost. The value read before the
        /// InvokeRequired check is the one returned, and a marshalled inner call, if made, does not
        /// change it.
        /// </summary>
        private int ProgresbarMaximum(ProgressBar field)
        {
            int iProgresMax;
            iProgresMax = field.Maximum;
            if (field.InvokeRequired)
            {
                field.Invoke(new MethodInvoker(() => ProgresbarMaximum(field)));
            }
            else
            {
                iProgresMax = field.Maximum;
            }
            return iProgresMax;
        }
    }
}
