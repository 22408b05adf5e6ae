/*
 * Handles the main form's menu and context-menu commands: framed byte commands and a one-shot TCP
 * exchange for the device, the device-parameter and remote-control dialogs, timeline
 * cut/copy/paste/delete, new project and save. Cut and copy first gather the selection into
 * CopyBufferTimeline. KopirajizCopyuPasteBuffer then builds detached copies in
 * PasteBufferTimeline, along with a snapshot of the display size and font list. Cut then deletes
 * the originals through DeleteElementsTimeline, which empties CopyBufferTimeline. Deleting,
 * opening properties, starting a new project and saving stop the main loop with UgasiMainLoop and
 * restart it with UkljuciMainLoop around their work. bSaveProject is set by deletion, cleared by a
 * save or reset, and decides whether a new project first asks to save.
 */
#define DEBUG
#undef DEBUG
#define TRACE
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Text;
using System.Collections.Generic;
using System.Net.Sockets;
using Excel;

namespace DisplayStudio2011
{
    /// <summary>
    /// Description of MainForm.
    /// </summary>
    public partial class MainForm : Form
    {
        #region Controls
        /// <summary>
        /// Holds one tab per timeline list. Code here reads each tab's Controls[0] as the
        /// FlowLayoutPanel holding that list's DisplejObjekat elements, and tab order gives the
        /// list numbers shown in the remote-control dialog.
        /// </summary>
        public TabControlReorder tabControlTimeline  ;
        #endregion

        #region Byte SOH/ENQ Commands
        //function to send SOH commands
        private byte[] SOHbyte(int komanda, int parametar, byte[] ulaz)
        {
            // Frame layout is 7 header bytes, then the payload, then a 2-byte checksum, so a frame
            // is always the payload length plus 9 bytes.
            byte[] izlaz = new byte[ulaz.Length + 9];
            //prepare header
            izlaz[0] = (byte)0xD1;
            izlaz[1] = (byte)0x01;
            izlaz[2] = (byte)komanda;
            // Payload length is stored high byte first, so a 300-byte payload gives 1 and 44.
            // Lengths above 65535 wrap in the high byte cast.
            izlaz[3] = (byte)(ulaz.Length / 256);
            izlaz[4] = (byte)((ulaz.Length) % 256);
            // parametar is split the same way, high byte first; only its low 16 bits survive the
            // byte casts.
            izlaz[5] = (byte)(parametar / 256);
            izlaz[6] = (byte)(parametar % 256);

            //prepare data
            for (int i = 0; i < ulaz.Length; i++)
            {
                // The payload starts at offset 7, directly after the header.
                izlaz[i + 7] = ulaz[i];
            }

            //caclutate Checksum
            int checksum = 0;
            // The sum covers header and payload but not the last two slots, which hold the
            // checksum itself. Example: empty payload, komanda 3, parametar 0 gives D1 01 03 00 00
            // 00 00, which sums to 213, so the checksum bytes are 0 and 213.
            for (int i = 0; i < (izlaz.Length - 2); i++)
                checksum = checksum + izlaz[i];
            // Keeps the sum within 16 bits before it is split into a high and a low byte.
            checksum = checksum % 65536;

            //populate CHecksum
            izlaz[izlaz.Length - 2] = (byte)(checksum / 256);
            izlaz[izlaz.Length - 1] = (byte)(checksum % 256);

            return izlaz;
        }

        // function to send ENQ Commands
        // WITHOT 12 byte at the end with element index
        private byte[] ENQbyte(int komanda, int vrednost)
        {
            // Fixed 7-byte frame: start byte, 0x01, command, one value byte, two zero bytes and a
            // one-byte checksum.
            byte[] izlaz = new byte[7];
            //PARCE HEADER
            izlaz[0] = (byte)0xD5;
            izlaz[1] = (byte)0x01;
            izlaz[2] = (byte)komanda;
            // Only the low 8 bits of vrednost are sent.
            izlaz[3] = (byte)vrednost;
            izlaz[4] = (byte)0;
            izlaz[5] = (byte)0;
            // The byte accumulator wraps at 256, then the mask keeps 7 bits. Example: komanda 5
            // and vrednost 2 sum to 221, which masks to 93.
            byte checksum = 0;
            for (int i = 0; i < 6; i++)
                checksum += izlaz[i];
            checksum &= (byte)0x7f;
            izlaz[6] = checksum;

            return izlaz;
        }
        #endregion

        #region TCP Communication
        /// <summary>
        /// Funkcija za komunikaciju preko TCP protokola
        /// 
        /// </summary>
        private void TCPCom(String server, Int32 port, Byte[] message)
        {
            // Opens a new connection on each call, sends the whole message, reads one batch of the
            // reply and closes. A fresh 512-byte buffer goes into the bOcitaj field and at most
            // 273 bytes are read into it. Callers take the reply from bOcitaj, since the method
            // returns nothing. Only ArgumentNullException and SocketException are caught; other
            // exceptions reach the caller.
            try
            {
                // Create a TcpClient.
                // Note, for this client to work you need to have a TcpServer 
                // connected to the same address as specified by the server, port
                // combination.
                tcpclient = new System.Net.Sockets.TcpClient(server, port);

                // Get a client stream for reading and writing.
                System.Net.Sockets.NetworkStream stream = tcpclient.GetStream();

                // Send the message to the connected TcpServer. 
                stream.Write(message, 0, message.Length);

                // Receive the TcpServer.response.

                // Buffer to store the response bytes.
                bOcitaj = new Byte[512];

                // Read the first batch of the TcpServer response bytes.
                Int32 bytes = stream.Read(bOcitaj, 0, 273);

                // Close everything.
                tcpclient.Close();

            }
            catch (ArgumentNullException e)
            {
                System.Windows.Forms.MessageBox.Show("ArgumentNullException: {0}", e.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (SocketException e)
            {
                // A refused or unreachable connection lands here before bOcitaj is reassigned, so
                // the field still holds the previous reply.
                System.Windows.Forms.MessageBox.Show("SocketException: {0}", e.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion     

        #region tsDeviceParameters_Click
        /// <summary>
        /// For the primary display mode, reads the device parameters through ParametriForma behind
        /// a progress window. In any other mode, it lets the user pick one of the configured device
        /// addresses instead.
        /// </summary>
        void tsDeviceParameters_Click(object sender, EventArgs e)
        {
            // The current cell is selected only when the grid has rows, because CurrentCell is
            // null on an empty grid.
            if (modrada == ModRada.AktivniPaneli)  // Ako je mod rada Aktivni Paneli
            {
                if (aktivnipanelikontrola.dgvAktivniPaneli.Rows.Count > 0)
                {
                    aktivnipanelikontrola.dgvAktivniPaneli.CurrentCell.Selected = true;
                }
            }

            // displejmod is compared as an int; only value 0 takes the read-and-show path.
            if ((int)displejmod == 0)  // da radi primarni dio forme
            {
                UkljuciProgres();
                Thread.Sleep(100);

                // The progress bar has a maximum of 1: it shows 0 before the read and 1 after it.
                PromeniLabelu(opensaveprojectprogress.labelStatus, sReadingParameters);
                PromeniProgresbarMaximum(opensaveprojectprogress.pbProgress, 1);
                PromeniProgresbar(opensaveprojectprogress.pbProgress, 0);

                ParametriForma FormParametri = new ParametriForma();
                // OcitajParametre runs synchronously before any dialog opens; its success flag
                // later decides whether the dialog is shown at all.
                FormParametri.bOcitaoUspesno = FormParametri.OcitajParametre();
                FormParametri.iTCPTimeout = iTCPTimeout;
                PromeniProgresbar(opensaveprojectprogress.pbProgress, 1);
                // The progress window is hidden whether or not the read succeeded, then the UI
                // thread pauses 100 ms.
                UgasiProgres();
                Thread.Sleep(100);
                if (FormParametri.bOcitaoUspesno == true)
                    FormParametri.ShowDialog();
            }
            else // da se ostali dijelovi
            {
                // With no configured addresses nothing is shown. Otherwise every address goes into
                // the combo box and the first is preselected, which is valid because the array is
                // non-empty here.
                if (sDeviceIPaddresses.Length > 0)
                {
                    AdreseUredjajaParametri adrese = new AdreseUredjajaParametri();
                    adrese.mainform = this;
                    for (int i = 0; i < sDeviceIPaddresses.Length; i++)
                    {
                        adrese.cmbAdrese.Items.Add(sDeviceIPaddresses[i]);
                    }
                    adrese.cmbAdrese.SelectedIndex = 0;
                    adrese.ShowDialog();
                }
            }
        }
        #endregion

        #region tsRemoteControl_Click
        /// <summary>
        /// Builds the remote-control dialog's list of timeline lists, then shows the dialog only if
        /// its connection attempt succeeds.
        /// </summary>
        void tsRemoteControl_Click(object sender, EventArgs e)
        {
            if (modrada == ModRada.AktivniPaneli) // Ako je mod rada Aktivni Paneli
            {
                if (aktivnipanelikontrola.dgvAktivniPaneli.Rows.Count > 0)
                    aktivnipanelikontrola.dgvAktivniPaneli.CurrentCell.Selected = true;
            }

            // Dohvatanje broja lista i upisivanje u combo box
            DaljinskiUpravljac daljinski = new DaljinskiUpravljac();
            daljinski.mainform = this;
            int i;
            if (bSekvencerMod == false)
            {
                // Entries are numbered from 1; for example, a second tab named Intro appears as
                // "2. Intro".
                for (i = 0; i < tabControlTimeline.TabCount; i++)
                {
                    daljinski.lbLists.Items.Add((i + 1).ToString() + ". " + tabControlTimeline.TabPages[i].Text);
                }
            }
            else
            {
                // In sequencer mode each entry pairs timeline tab i with sequencer tab i.
                // tabControlSekvencer therefore needs at least as many tabs as tabControlTimeline,
                // or the indexer throws.
                for (i = 0; i < tabControlTimeline.TabCount; i++)
                {
                    daljinski.lbLists.Items.Add((i + 1).ToString() + ". " + tabControlTimeline.TabPages[i].Text + ",   " + (i + 1).ToString() + ". " + tabControlSekvencer.TabPages[i].Text);
                }
            }
            // Selecting index 0 needs at least one entry; on an empty list box this throws
            // ArgumentOutOfRangeException.
            daljinski.lbLists.SelectedIndex = 0;

            // For Ethernet, the dialog receives its own array holding the same addresses, so
            // replacing a slot in either array does not affect the other. If the first address is
            // empty, the dialog is never shown.
            if (Properties.Settings.Default.bEthernet)
            {
                if (sDeviceIPaddresses[0].Length > 0)
                {
                    daljinski.sDeviceIPaddresses = new string[sDeviceIPaddresses.Length];
                    sDeviceIPaddresses.CopyTo(daljinski.sDeviceIPaddresses, 0);

                    // Povezivanje decides whether the dialog opens; a false result simply skips
                    // ShowDialog here.
                    if (daljinski.Povezivanje())
                        daljinski.ShowDialog();
                }
            }
            else // RS-232 Komunikacija je izabrana
            {
                // Serial mode skips the address check and goes straight to the connection attempt.
                if (daljinski.Povezivanje())
                    daljinski.ShowDialog();
            }
        }
        #endregion

        #region tsmDeleteFont_Click
        /// <summary>
        /// tsmDeleteFont_Click, event generisan klikom na opciju Delete Font u kontekstnom meniju
        /// </summary>
        void tsmDeleteFont_Click(object sender, EventArgs e)
        {
            // The clicked item leads to its ContextMenuStrip, whose SourceControl is the element
            // the menu was opened on. The cast throws if that control is not a DisplejObjekat.
            ToolStripMenuItem tododelete = (ToolStripMenuItem)sender;
            ContextMenuStrip tododeletecontextmenu = (ContextMenuStrip)tododelete.GetCurrentParent();
            DisplejObjekat deleteobject = (DisplejObjekat)tododeletecontextmenu.SourceControl;
            // Disposing the control also removes it from its parent's control collection, which is
            // how it leaves its panel.
            deleteobject.Dispose();
            POFonts = null;

        }
        #endregion 

        #region tsmDelete_Click
        void tsmDelete_Click(object sender, EventArgs e)
        {
            // Deletes every element currently gathered in CopyBufferTimeline, not only the one
            // under the menu.
            DeleteElementsTimeline();
        }

        private void DeleteElementsTimeline()
        {
            UgasiMainLoop();

            // i is decremented and incremented on each pass, so it stays 0. Every pass handles the
            // first buffered element and then removes it from the buffer, until the buffer is
            // empty.
            for (int i = 0; i < CopyBufferTimeline.Count; i--, i++)
            {
                FlowLayoutPanel currentflp = (FlowLayoutPanel)CopyBufferTimeline[i].Parent;
                int DeleteObjIndex = currentflp.Controls.GetChildIndex(CopyBufferTimeline[i]);
                // An element at index 0 has no predecessor. A transition just before a deleted
                // element is removed along with it, unless that transition is itself buffered, in
                // which case its own pass deletes it.
                if (DeleteObjIndex > 0)
                {
                    DisplejObjekat prethodni = (DisplejObjekat)currentflp.Controls[DeleteObjIndex - 1];
                    if (!DisplejObjekatPostojiuCopyBaferu(prethodni))
                        if (prethodni.TipElementa == "Prelaz")
                        {
                            UkloniLabeluSaVremenskeLinije(prethodni);
                            prethodni.Dispose();
                        }
                }
                // Deleting a transition clears LoopAfterWipe on the following control, matching
                // the copy rule that keeps this flag only after a transition.
                if (CopyBufferTimeline[i].TipElementa == "Prelaz" && currentflp.Controls.Count > DeleteObjIndex + 1)
                {
                    DisplejObjekat sledeci = (DisplejObjekat)currentflp.Controls[DeleteObjIndex + 1];
                    sledeci.LoopAfterWipe = false;
                }
                // The element type picks the label-removal routine; only SekvencerEfekat uses
                // UkloniLabeluSaSekvencerVremenskeLinije.
                if (CopyBufferTimeline[i].TipElementa != "SekvencerEfekat")
                {
                    UkloniLabeluSaVremenskeLinije(CopyBufferTimeline[i]);
                }
                else
                {
                    UkloniLabeluSaSekvencerVremenskeLinije(CopyBufferTimeline[i]);
                }
                // Removing the control from the panel detaches it without disposing it. Removing
                // it from the buffer is what moves the loop on to the next element.
                currentflp.Controls.Remove(CopyBufferTimeline[i]);
                CopyBufferTimeline.Remove(CopyBufferTimeline[i]);
            }
            // With the buffer empty, POTimeline is cleared and bSaveProject is set, so a later
            // new-project command asks to save.
            CopyBufferTimeline.Clear();
            POTimeline = null;
            bSaveProject = true;
            UkljuciMainLoop();
        }
        #endregion

        #region KopirajIzCopyuPasteBuffer()
        /// <summary>
        /// Builds detached copies of the buffered elements in PasteBufferTimeline. Text elements
        /// are skipped when no font is loaded, and transitions are skipped unless they sit alone
        /// between non-transitions.
        /// </summary>
        private void KopirajizCopyuPasteBuffer()
        {
            // Stores the display width, height and type and resets the changed-resolution flag,
            // alongside the copied elements.
            bPasteBufferPromenjenaRezolucija = false;
            iPasteBufferSirinaDispleja = iSirinaDispleja;
            iPasteBufferVisinaDispleja = iVisinaDispleja;
            sPasteBufferTipDispleja = tipdispleja;
            listaFontovaPasteBuffer = new List<string>();
            listaEnkodingaFontovaPasteBuffer = new List<int>();
            // Font order is kept, so position j in both lists describes the j-th control in
            // flpFonts.
            for (int j = 0; j < flpFonts.Controls.Count; j++)
            {
                DisplejObjekat font = (DisplejObjekat)flpFonts.Controls[j];
                listaFontovaPasteBuffer.Add(font.FontFile);
                listaEnkodingaFontovaPasteBuffer.Add(font.FontEncoding);
            }
            // The previous paste content is dropped, so each copy or cut replaces it.
            PasteBufferTimeline.Clear();
            int l = 0;
            for (int i = 0; i < CopyBufferTimeline.Count; i++)
            {
                // iBrojac rises once per buffered element, including ones later skipped, so names
                // such as Objekat12 stay unique but may leave gaps.
                iBrojac = iBrojac + 1;
                DisplejObjekat newelement = new DisplejObjekat();
                newelement.GotFocus += new System.EventHandler(displejobjekat_GotFocus);
                newelement.KeyPress += new System.Windows.Forms.KeyPressEventHandler(displejobjekat_KeyPress);
                newelement.Name = "Objekat" + iBrojac.ToString();
                newelement.AllowDrop = true;
                // For a non-transition element, loop-after-wipe is kept only when the element
                // copied just before it is a transition. This flag is cleared on the copy only.
                if (CopyBufferTimeline[i].TipElementa != "Prelaz")
                {
                    bool loopafterwipe = CopyBufferTimeline[i].LoopAfterWipe;
                    // Example: for the buffer [Prelaz, Slika, Tekst], Slika keeps its flag but
                    // Tekst loses it; the first buffered element always loses it.
                    if (i > 0)
                    {
                        if (CopyBufferTimeline[i - 1].TipElementa != "Prelaz")
                        {
                            loopafterwipe = false;
                        }
                    }
                    else
                    {
                        loopafterwipe = false;
                    }
                    newelement.Ime.Text = CopyBufferTimeline[i].Ime.Text;
                    newelement.form1 = this;
                    // Each inner part of the element gets the same click, move and double-click
                    // handlers as the element itself, so these events reach the form wherever the
                    // element is hit.
                    newelement.Slika.MouseClick += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseClick);
                    newelement.Ime.MouseClick += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseClick);
                    newelement.Trajanje.MouseClick += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseClick);
                    newelement.panelPodloga.MouseClick += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseClick);
                    newelement.Slika.MouseMove += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseMove);
                    newelement.Ime.MouseMove += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseMove);
                    newelement.Trajanje.MouseMove += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseMove);
                    newelement.panelPodloga.MouseMove += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseMove);
                    newelement.Slika.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseDoubleClick);
                    newelement.Ime.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseDoubleClick);
                    newelement.Trajanje.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseDoubleClick);
                    newelement.panelPodloga.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseDoubleClick);

                    newelement.MouseClick += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseClick);
                    newelement.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseDoubleClick);
                    newelement.MouseMove += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseMove);
                    newelement.DragDrop += new System.Windows.Forms.DragEventHandler(displejobjekat_DragDrop);
                    newelement.DragEnter += new DragEventHandler(displejobjekat_DragEnter);

                    // These settings are copied for every non-transition type; the blocks below
                    // add type-specific fields.
                    newelement.TipElementa = CopyBufferTimeline[i].TipElementa;
                    newelement.Freeze = CopyBufferTimeline[i].Freeze;
                    newelement.FrameRate = CopyBufferTimeline[i].FrameRate;
                    newelement.Loop = CopyBufferTimeline[i].Loop;
                    newelement.LoopAfterWipe = loopafterwipe;
                    // animacija
                    if (newelement.TipElementa == "Animacija")
                    {
                        // primarni dio
                        newelement.ContextMenuStrip = CopyBufferTimeline[i].ContextMenuStrip;
                        newelement.MediaFile = CopyBufferTimeline[i].MediaFile;
                        newelement.IndeksMedija = CopyBufferTimeline[i].IndeksMedija;
                        newelement.Trajanje.Text = CopyBufferTimeline[i].Trajanje.Text;
                        // BackgroundImage and ContextMenuStrip are assigned by reference, so the
                        // copy shares the same Image and menu objects as the source.
                        newelement.pbTipMedija.BackgroundImage = CopyBufferTimeline[i].pbTipMedija.BackgroundImage;
                    }
                    // slika
                    if (newelement.TipElementa == "Slika")
                    {
                        // primarni dio
                        newelement.ContextMenuStrip = CopyBufferTimeline[i].ContextMenuStrip;
                        newelement.MediaFile = CopyBufferTimeline[i].MediaFile;
                        newelement.IndeksMedija = CopyBufferTimeline[i].IndeksMedija;
                        newelement.Slika.BackgroundImage = CopyBufferTimeline[i].Slika.BackgroundImage;
                        newelement.Trajanje.Text = CopyBufferTimeline[i].Trajanje.Text;
                        newelement.pbTipMedija.BackgroundImage = CopyBufferTimeline[i].pbTipMedija.BackgroundImage;
                    }
                    // tekst
                    if (newelement.TipElementa == "Tekst")
                    {
                        // Text copies need at least one loaded font. Without one, an error is
                        // shown and the element is later left out of the paste buffer.
                        if (flpFonts.Controls.Count > 0)
                        {
                            // primarni dio
                            newelement.IndeksMedija = CopyBufferTimeline[i].IndeksMedija;
                            newelement.ContextMenuStrip = CopyBufferTimeline[i].ContextMenuStrip;
                            newelement.Slika.BackgroundImage = CopyBufferTimeline[i].Slika.BackgroundImage;
                            newelement.Trajanje.Text = CopyBufferTimeline[i].Trajanje.Text;
                            newelement.TipTeksta = CopyBufferTimeline[i].TipTeksta;
                            newelement.TipTeksta = CopyBufferTimeline[i].TipTeksta;
                            newelement.pbTipMedija.BackgroundImage = CopyBufferTimeline[i].pbTipMedija.BackgroundImage;
                            newelement.FontIndex = CopyBufferTimeline[i].FontIndex;
                            newelement.Zoom = CopyBufferTimeline[i].Zoom;
                            newelement.RollingText = CopyBufferTimeline[i].RollingText;
                            newelement.Blinking = CopyBufferTimeline[i].Blinking;
                            newelement.RollingType = CopyBufferTimeline[i].RollingType;
                            newelement.RollingSpeed = CopyBufferTimeline[i].RollingSpeed;
                            newelement.Loop = CopyBufferTimeline[i].Loop;
                            // The text-object list itself is new, but its items are added as they
                            // appear in the source list.
                            newelement.Textobjects = new List<DisplejObjekat.TextObject>();
                            for (int j = 0; j < CopyBufferTimeline[i].Textobjects.Count; j++)
                            {
                                newelement.Textobjects.Add(CopyBufferTimeline[i].Textobjects[j]);
                            }
                        }
                        else
                        {
                            // A TopMost form serves as the owner so the message appears above
                            // other windows.
                            Form messageforce = new Form() { TopMost = true };
                            MessageBox.Show(messageforce, sAddFont, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    if (newelement.TipElementa == "SekvencerEfekat")
                    {
                        // primarni dio
                        newelement.ContextMenuStrip = CopyBufferTimeline[i].ContextMenuStrip;
                        newelement.Trajanje.Text = CopyBufferTimeline[i].Trajanje.Text;
                        newelement.pbTipMedija.BackgroundImage = CopyBufferTimeline[i].pbTipMedija.BackgroundImage;
                        // sekvencer efekat
                        SekvencerPodprogramParametri newsep = new SekvencerPodprogramParametri();
                        // The sequencer parameters get a new object and a new int array, so
                        // editing the pasted effect's parameter values does not change the
                        // original's.
                        newsep.BrojParametara = CopyBufferTimeline[i].Sep.BrojParametara;
                        newsep.Memorijskalokacija = CopyBufferTimeline[i].Sep.Memorijskalokacija;
                        newsep.Podprogram = CopyBufferTimeline[i].Sep.Podprogram;
                        newsep.Sekvencerperioda = CopyBufferTimeline[i].Sep.Sekvencerperioda;
                        newsep.Trajanje = CopyBufferTimeline[i].Sep.Trajanje;
                        // Exactly iMaksimalniBrojParametaraSekvencera values are copied, so the
                        // source Parametri array must be at least that long.
                        newsep.Parametri = new int[iMaksimalniBrojParametaraSekvencera];
                        for (int j = 0; j < iMaksimalniBrojParametaraSekvencera; j++)
                        {
                            newsep.Parametri[j] = CopyBufferTimeline[i].Sep.Parametri[j];
                        }
                        newelement.Sep = newsep;
                    }

                    // l counts the elements actually placed in the paste buffer.
                    if (newelement.TipElementa == "Tekst")
                    {
                        if (flpFonts.Controls.Count > 0)
                        {
                            PasteBufferTimeline.Add(newelement);
                            l++;
                        }
                    }
                    else
                    {
                        PasteBufferTimeline.Add(newelement);
                        l++;
                    }
                }
                else
                {
                    // A transition is copied only when it sits alone between non-transitions.
                    // Example: [Slika, Prelaz, Tekst] keeps it; [Slika, Prelaz] drops it because
                    // nothing follows; [Slika, Prelaz, Prelaz, Tekst] drops both because each has
                    // a transition beside it.
                    bool dodajprelaz = false;
                    if (i > 0)
                    {
                        if (CopyBufferTimeline[i - 1].TipElementa != "Prelaz" && i < CopyBufferTimeline.Count - 1)
                        {
                            if (CopyBufferTimeline[i + 1].TipElementa != "Prelaz")
                            {
                                dodajprelaz = true;
                            }
                        }
                    }
                    else
                    {
                        // A leading transition needs only a following non-transition; for example,
                        // [Prelaz, Slika] keeps it.
                        if (i < CopyBufferTimeline.Count - 1)
                        {
                            if (CopyBufferTimeline[i + 1].TipElementa != "Prelaz")
                            {
                                dodajprelaz = true;
                            }
                        }
                    }
                    if (dodajprelaz == true)
                    {
                        // Transitions copy their own set of fields, including frame rate, media
                        // and IndeksUgradjenogPrelaza, but not Freeze, Loop or LoopAfterWipe.
                        newelement.Ime.Text = CopyBufferTimeline[i].Ime.Text;
                        newelement.form1 = this;
                        newelement.Slika.MouseClick += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseClick);
                        newelement.Ime.MouseClick += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseClick);
                        newelement.Trajanje.MouseClick += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseClick);
                        newelement.panelPodloga.MouseClick += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseClick);
                        newelement.Slika.MouseMove += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseMove);
                        newelement.Ime.MouseMove += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseMove);
                        newelement.Trajanje.MouseMove += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseMove);
                        newelement.panelPodloga.MouseMove += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseMove);
                        newelement.Slika.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseDoubleClick);
                        newelement.Ime.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseDoubleClick);
                        newelement.Trajanje.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseDoubleClick);
                        newelement.panelPodloga.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseDoubleClick);
                        newelement.MouseClick += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseClick);
                        newelement.MouseMove += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseMove);
                        newelement.DragDrop += new System.Windows.Forms.DragEventHandler(displejobjekat_DragDrop);
                        newelement.DragEnter += new DragEventHandler(displejobjekat_DragEnter);
                        newelement.TipElementa = CopyBufferTimeline[i].TipElementa;
                        newelement.FrameRate = CopyBufferTimeline[i].FrameRate;
                        newelement.ContextMenuStrip = CopyBufferTimeline[i].ContextMenuStrip;
                        newelement.MediaFile = CopyBufferTimeline[i].MediaFile;
                        newelement.IndeksMedija = CopyBufferTimeline[i].IndeksMedija;
                        newelement.IndeksUgradjenogPrelaza = CopyBufferTimeline[i].IndeksUgradjenogPrelaza;
                        newelement.Trajanje.Text = CopyBufferTimeline[i].Trajanje.Text;
                        newelement.Slika.BackgroundImage = CopyBufferTimeline[i].Slika.BackgroundImage;
                        newelement.pbTipMedija.BackgroundImage = CopyBufferTimeline[i].pbTipMedija.BackgroundImage;
                        PasteBufferTimeline.Add(newelement);
                        l++;
                    }
                }
            }
        }
        #endregion 

        #region tsmCut_Click
        /// <summary>
        /// Order matters: the selection is gathered and copied into the paste buffer before
        /// DeleteElementsTimeline runs, because deletion empties CopyBufferTimeline.
        /// </summary>
        void tsmCut_Click(object sender, EventArgs e)
        {
            DodajDisplejObjekatuCopyBafer(POTimeline);

            KopirajizCopyuPasteBuffer();
            DeleteElementsTimeline();
        }
        #endregion 

        #region tsmCopy_Click
        void tsmCopy_Click(object sender, EventArgs e)
        {
            // The originals stay on the timeline and CopyBufferTimeline keeps its contents after
            // the snapshot.
            DodajDisplejObjekatuCopyBafer(POTimeline);
            KopirajizCopyuPasteBuffer();
        }
        #endregion 

        #region tsmPaste_Click
        void tsmPaste_Click(object sender, EventArgs e)
        {
            // currentflp stays null unless the timeline tab, or the sequencer tab in sequencer
            // mode, is active; in that case paste does nothing.
            FlowLayoutPanel currentflp=null;
            if (tabProject.SelectedTab == tabTimeLine)
            {
               currentflp = (FlowLayoutPanel)tabControlTimeline.TabPages[tabControlTimeline.SelectedIndex].Controls[0];
            }
            else if (bSekvencerMod == true && tabProject.SelectedTab == tabSequencer)
            {
               currentflp = (FlowLayoutPanel)tabControlSekvencer.TabPages[tabControlTimeline.SelectedIndex].Controls[0];
            }
            if (currentflp != null)
            {
                // startindex is POTimeline's position in the panel, or -1 when it is not among the
                // panel's controls, and it is passed on unchanged.
                int startindex = currentflp.Controls.IndexOf(POTimeline);
                UradiPasteDisplejObjekata(startindex);
            }
        }
        #endregion 

        #region tsmProperties_Click
        void tsmProperties_Click(object sender, EventArgs e)
        {
            // Opens properties for the element the context menu was opened on. That element
            // becomes the only buffered element and the current POTimeline.
            UgasiMainLoop();
            FlowLayoutPanel currentflp = (FlowLayoutPanel)tabControlTimeline.TabPages[tabControlTimeline.SelectedIndex].Controls[0];
            ToolStripMenuItem stavka = (ToolStripMenuItem)sender;
            ContextMenuStrip kontekstnimeni = (ContextMenuStrip)stavka.GetCurrentParent();
            DisplejObjekat kontekstniobjekat = (DisplejObjekat)kontekstnimeni.SourceControl;
            // The copy buffer is reset to this one element before the dialog opens.
            OcistiCopyBaferiDodajNoviObjekat(kontekstniobjekat);
            Graphics g = kontekstniobjekat.CreateGraphics();
            // A 3-pixel highlight border is drawn straight onto the control's surface. It is not
            // part of the control's own painting, so a repaint can erase it.
            ControlPaint.DrawBorder(g, kontekstniobjekat.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
            POTimeline = kontekstniobjekat;
            // OtvoriProperties runs while the main loop is stopped; the loop restarts only after
            // it returns.
            OtvoriProperties(kontekstniobjekat);
            UkljuciMainLoop();
        }
        #endregion 

        /// <summary>
        /// Switches the form cursor to an animated cursor loaded from a file in the application's
        /// startup folder.
        /// </summary>
        void toolStripButton7_Click(object sender, EventArgs e)
        {
            Cursor = AdvancedCursors.Create(Path.Combine(System.Windows.Forms.Application.StartupPath, "3dobusy8.ani"));
        }

        /// <summary>
        /// Starts a new project after selecting the grid's current cell. Fonts, the active-panel
        /// table and ListScheduler are reset only when the user did not cancel.
        /// </summary>
        void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (modrada == ModRada.AktivniPaneli) // Ako je mod rada Aktivni Paneli
            {
                if (aktivnipanelikontrola.dgvAktivniPaneli.Rows.Count > 0)
                    aktivnipanelikontrola.dgvAktivniPaneli.CurrentCell.Selected = true;
            }

            // bMainLoopSuspended is set after stopping the loop and is not cleared in this method.
            UgasiMainLoop();
            bMainLoopSuspended = true;
            DialogResult rezultat = NoviProjekat();
            if (rezultat != DialogResult.Cancel)
            {
                // UbaciFontoveuFLP refills flpFonts, which NoviProjekat has just cleared, before
                // the loop restarts.
                UbaciFontoveuFLP();
            }
            UkljuciMainLoop();
            if (rezultat != DialogResult.Cancel)
            {
                // The table and scheduler are reset after the loop is running again.
                PripremiAktivniPaneliTabelu();
                ListScheduler.Clear();
            }
        }

        /// <summary>
        /// Returns the user's answer. Cancel leaves everything as it is, Yes saves through
        /// SaveDialog and then resets, and No resets without saving. With no unsaved changes
        /// nothing is asked: the reset runs and Yes is returned.
        /// </summary>
        private DialogResult NoviProjekat()
        {
            DialogResult result = DialogResult.Yes;
            if (bSaveProject == true)
            {

                result = System.Windows.Forms.MessageBox.Show(sSaveProjectQuestion, sSaveProject, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                if (result == DialogResult.Yes)
                {
                    // The reset below runs after SaveDialog returns.
                    SaveDialog();
                    CopyBufferTimeline.Clear();
                    iBrojacListi = 0;
                    iBrojacSekvencerListi = 0;
                    iBrojac = 0;
                    FlowLayoutPanel flowpanel;
                    // Tabs are disposed from the last down to index 1, because disposing a tab
                    // removes it from the collection; counting down keeps the remaining indexes
                    // valid. The first tab is kept and only emptied.
                    for (int i = tabControlTimeline.TabPages.Count - 1; i > 0; i--)
                    {
                        flowpanel = (FlowLayoutPanel)tabControlTimeline.TabPages[i].Controls[0];
                        flowpanel.Controls.Clear();
                        tabControlTimeline.TabPages[i].Dispose();
                    }
                    flowpanel = (FlowLayoutPanel)tabControlTimeline.TabPages[0].Controls[0];
                    flowpanel.Controls.Clear();
                    flpFonts.Controls.Clear();
                    // Sequencer tabs and the sequencer time line are reset the same way, but only
                    // in sequencer mode.
                    if (bSekvencerMod == true)
                    {
                        for (int i = tabControlSekvencer.TabPages.Count - 1; i > 0; i--)
                        {
                            flowpanel = (FlowLayoutPanel)tabControlSekvencer.TabPages[i].Controls[0];
                            flowpanel.Controls.Clear();
                            tabControlSekvencer.TabPages[i].Dispose();
                        }
                        flowpanel = (FlowLayoutPanel)tabControlSekvencer.TabPages[0].Controls[0];
                        flowpanel.Controls.Clear();
                        flpSekvencerVremenskaLinija.Controls.Clear();
                    }
                    flpDisplejVremenskaLinija.Controls.Clear();
                    // The project counts as clean again and loses its file name, so a later Save
                    // opens SaveDialog.
                    bSaveProject = false;
                    ProjectFileName = "";
                    this.Text = "Display Studio 2011";
                }
                if (result == DialogResult.No)
                {
                    // The No branch performs the same reset without saving.
                    CopyBufferTimeline.Clear();
                    iBrojacListi = 0;
                    iBrojacSekvencerListi = 0;
                    iBrojac = 0;
                    FlowLayoutPanel flowpanel;
                    for (int i = tabControlTimeline.TabPages.Count - 1; i > 0; i--)
                    {
                        flowpanel = (FlowLayoutPanel)tabControlTimeline.TabPages[i].Controls[0];
                        flowpanel.Controls.Clear();
                        tabControlTimeline.TabPages[i].Dispose();
                    }
                    flowpanel = (FlowLayoutPanel)tabControlTimeline.TabPages[0].Controls[0];
                    flowpanel.Controls.Clear();
                    flpFonts.Controls.Clear();
                    if (bSekvencerMod == true)
                    {
                        for (int i = tabControlSekvencer.TabPages.Count - 1; i > 0; i--)
                        {
                            flowpanel = (FlowLayoutPanel)tabControlSekvencer.TabPages[i].Controls[0];
                            flowpanel.Controls.Clear();
                            tabControlSekvencer.TabPages[i].Dispose();
                        }
                        flowpanel = (FlowLayoutPanel)tabControlSekvencer.TabPages[0].Controls[0];
                        flowpanel.Controls.Clear();
                        flpSekvencerVremenskaLinija.Controls.Clear();
                    }
                    flpDisplejVremenskaLinija.Controls.Clear();
                    bSaveProject = false;
                    ProjectFileName = "";
                    this.Text = "Display Studio 2011";
                }
            }
            else
            {
                // bSaveProject is already false here, so it is left unchanged.
                CopyBufferTimeline.Clear();
                iBrojacListi = 0;
                iBrojacSekvencerListi = 0;
                iBrojac = 0;
                FlowLayoutPanel flowpanel;
                for (int i = tabControlTimeline.TabPages.Count - 1; i > 0; i--)
                {
                    flowpanel = (FlowLayoutPanel)tabControlTimeline.TabPages[i].Controls[0];
                    flowpanel.Controls.Clear();
                    tabControlTimeline.TabPages[i].Dispose();
                }
                flowpanel = (FlowLayoutPanel)tabControlTimeline.TabPages[0].Controls[0];
                flowpanel.Controls.Clear();
                flpFonts.Controls.Clear();
                if (bSekvencerMod == true)
                {
                    for (int i = tabControlSekvencer.TabPages.Count - 1; i > 0; i--)
                    {
                        flowpanel = (FlowLayoutPanel)tabControlSekvencer.TabPages[i].Controls[0];
                        flowpanel.Controls.Clear();
                        tabControlSekvencer.TabPages[i].Dispose();
                    }
                    flowpanel = (FlowLayoutPanel)tabControlSekvencer.TabPages[0].Controls[0];
                    flowpanel.Controls.Clear();
                    flpSekvencerVremenskaLinija.Controls.Clear();
                }
                flpDisplejVremenskaLinija.Controls.Clear();
                ProjectFileName = "";
                this.Text = "Display Studio 2011";
            }
            return result;
        }



        #region saveToolStripMenuItem_Click
        /// <summary>
        /// In mode 0 the form is switched to the active-panel mode and straight back before saving.
        /// </summary>
        void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if ((int)modrada == 0)
            {
                prebaciUActivPanelMod();
                prebaciUDisplayStudioMod();
            }
            if (modrada == ModRada.AktivniPaneli) // Ako je mod rada Aktivni Paneli
            {
                if (aktivnipanelikontrola.dgvAktivniPaneli.Rows.Count > 0)
                    aktivnipanelikontrola.dgvAktivniPaneli.CurrentCell.Selected = true;
            }
            // A known file name is written in place only if the file still exists; a missing name
            // or a deleted file falls back to SaveDialog.
            if (ProjectFileName.Length > 0)
            {
                if (File.Exists(ProjectFileName))
                {
                    // Before writing, the first cell of the active-panel grid is selected when the
                    // grid has rows.
                    if (modrada == ModRada.AktivniPaneli) // Ako je mod rada Aktivni Paneli
                    {
                        if (aktivnipanelikontrola.dgvAktivniPaneli.Rows.Count > 0)
                            aktivnipanelikontrola.dgvAktivniPaneli.Rows[0].Cells[0].Selected = true;
                    }
                    UpisiProjekt();
                }
                else
                    SaveDialog();
            }
            else
                SaveDialog();
        }
        /// <summary>
        /// Writes the project to ProjectFileName while the main loop is stopped. Fonts are handled
        /// first, then the file is emptied, then WriteProjectToIniFile and WriteMediaAndFontsToFile
        /// run in that order.
        /// </summary>
        void UpisiProjekt()
        {
            // UcitajFontove and the font reindexing step run before the loop stops and before the
            // file is touched.
            UcitajFontove();
            ReindeksiranjeFontovauTekstObjektimaiIzmenaEnkodingaFontovauFontObjektima();
            UgasiMainLoop();
            UkljuciProgres();
            PromeniFormCaption(opensaveprojectprogress, sSavingProject);
            // Opening a writer with append set to false and closing it at once leaves an empty
            // file before the two writer methods run.
            StreamWriter sw = new StreamWriter(ProjectFileName, false, System.Text.Encoding.Unicode);
            sw.Close();
            WriteProjectToIniFile(ProjectFileName);
            WriteMediaAndFontsToFile(ProjectFileName);
            // bSaveProject is cleared only after both writer methods return.
            bSaveProject = false;
            UgasiProgres();
            // Waits 500 ms on the UI thread after hiding the progress window, before the loop
            // restarts.
            Thread.Sleep(500);
            UkljuciMainLoop();
        }
        #endregion 

        #region saveProjectAsToolStripMenuItem_Click
        /// <summary>
        /// Save As applies the same mode switch as Save, then always asks for a location.
        /// </summary>
        void saveProjectAsToolStripMenuItem_Click(object sender, EventArgs e)        
        {
            if ((int)modrada == 0)
            {
                prebaciUActivPanelMod();
                prebaciUDisplayStudioMod();
            }
            UpamtiProjekat();
        }

        /// <summary>
        /// Unlike Save, this never writes in place: SaveDialog opens whatever ProjectFileName
        /// holds.
        /// </summary>
        void UpamtiProjekat()
        {
            if (modrada == ModRada.AktivniPaneli) // Ako je mod rada Aktivni Paneli
            {
                if (aktivnipanelikontrola.dgvAktivniPaneli.Rows.Count > 0)
                    aktivnipanelikontrola.dgvAktivniPaneli.Rows[0].Cells[0].Selected = true;
            }
            SaveDialog();
        }
        #endregion 
    }
}
