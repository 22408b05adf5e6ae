/*
 * Prepares the section values of a DDS v2 media description, gathers the project's distinct
 * library media, and drives the link to a display. The link is a serial port or a TCP connection,
 * chosen by Properties.Settings.Default.bEthernet. OtvoriKomunikaciju opens the link before the
 * send helpers run: it either opens SerijskaKom.comport and hooks comport_DataReceived, or
 * connects tcpclient and sets stream. ZatvoriKomunikaciju later unhooks the handler and closes
 * whichever is open. In serial mode sendSOH and comport_DataReceived share bOcitaj, bOcitaoCOM,
 * bENQReading and the wait and retry counters: the sender resets them, and the handler appends
 * incoming bytes and sets bOcitaoCOM when a reply validates. The remaining members keep the
 * timeline and sequencer tabs in step, convert text between code pages, widen GDI bitmaps, record
 * LORSATRO table-read results in flags and marshal form updates onto their UI threads.
 */
using LORSATRO;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    public partial class MainForm : Form
    {
        #region Version 2 - DDS - logika

        /// <summary>
        /// Works through the sections in order: display size header, fonts, images, wipes,
        /// animations and objects. For each entry it computes length bytes, big-endian size bytes
        /// and a 16-bit additive checksum in bPom and Checksum. Media come from sNizMedija and
        /// iVrstaMedija, so MedijiuProjektu has to fill them first. The data arrays from
        /// ArrayCompressedMedia are read with the same index k as sNizMedija.
        /// </summary>
        void prepareMediaAndFontsForDDSv2()
        {
            Byte[] bPom;

            #region header info
            bPom = new byte[4];
            // Width and height are each split into a high and a low byte. For example, width 192
            // gives 0 and 192, and height 300 gives 1 and 44.
            bPom[0] = (byte)(iSirinaDispleja / 256);
            bPom[1] = (byte)(iSirinaDispleja % 256);
            bPom[2] = (byte)(iVisinaDispleja / 256);
            bPom[3] = (byte)(iVisinaDispleja % 256);
            #endregion

            #region fonts
            //  --------------  fonts -------------

            string[] fonts_ = FontoviuProjektu();

            bPom = new byte[2];

            // Counts in every section use the same two-byte high/low split, so at most 65535
            // entries can be represented.
            bPom[0] = (byte)(fonts_.Length / 256);
            bPom[1] = (byte)(fonts_.Length % 256);

            for (int k = 0; k < fonts_.Length; k++)
            {
                bPom = new byte[1];
                // Stores the font name length reduced by 3, so a 10-character name gives 7. Under
                // unchecked conversion, a name shorter than 3 characters wraps to a large byte
                // value such as 255.
                bPom[0] = (byte)(fonts_[k].Length - 3);

                bPom = defaultEnkoding.GetBytes(fonts_[k]);

                // The path is sPutanjaFontovi joined directly to the file name, so sPutanjaFontovi
                // must end with a directory separator.
                FileStream fsPom = new FileStream(sPutanjaFontovi + fonts_[k],
                     FileMode.Open,
                     FileAccess.Read);

                long lFileLength = fsPom.Length;

                bPom = new byte[4];

                // Four-byte big-endian length. For example, 70000 bytes gives 0, 1, 17, 112, since
                // 65536 + 17*256 + 112 = 70000.
                bPom[0] = (byte)(lFileLength / (256 * 256 * 256));
                bPom[1] = (byte)(lFileLength % (256 * 256 * 256) / (256 * 256));
                bPom[2] = (byte)(lFileLength % (256 * 256) / 256);
                bPom[3] = (byte)(lFileLength % 256);

                bPom = new byte[lFileLength];

                fsPom.Read(bPom, 0, bPom.Length);

                fsPom.Close();
                // The checksum is the plain sum of all file bytes, reduced modulo 65536 and split
                // high/low. For example, bytes 0xFF, 0xFF, 0x02 sum to 512, giving 0x02 and 0x00.
                // The int sum can overflow only after roughly 8.4 million bytes of 0xFF.
                int iIntPom = 0;
                for (int fp = 0; fp < lFileLength; fp++)
                {
                    iIntPom += bPom[fp];
                }
                iIntPom = iIntPom % 65536;
                Byte[] Checksum;
                Checksum = new byte[2];
                Checksum[0] = (byte)(iIntPom / 256);
                Checksum[1] = (byte)(iIntPom % 256);
            }
            #endregion

            #region images
            // --------------  images --------------

            Byte[][] OsamljeniMediji = ArrayCompressedMedia(false, false);

            List<string> slike = new List<string>();
            List<bool> slikeIzMedija = new List<bool>();
            List<int> sirineSlika = new List<int>();
            List<int> visineSlika = new List<int>();
            List<Byte[]> podaciSlika = new List<byte[]>();

            // Type 1 entries take the display width and height and are flagged false in
            // slikeIzMedija. Types 5 and 22 take their own size from iSirinaMedija and
            // iVisinaMedija and are flagged true. Every other type is left out of the image
            // section.
            for (int k = 0; k < sNizMedija.Length; k++)
            {
                if (iVrstaMedija[k] == 1)
                {
                    slike.Add(sNizMedija[k]);
                    podaciSlika.Add(OsamljeniMediji[k]);
                    slikeIzMedija.Add(false);
                    sirineSlika.Add(iSirinaDispleja);
                    visineSlika.Add(iVisinaDispleja);
                }
                else if (iVrstaMedija[k] == 5 || iVrstaMedija[k] == 22)
                {
                    slike.Add(sNizMedija[k]);
                    podaciSlika.Add(OsamljeniMediji[k]);
                    slikeIzMedija.Add(true);
                    sirineSlika.Add(iSirinaMedija[k]);
                    visineSlika.Add(iVisinaMedija[k]);
                }
            }

            // Each section starts with a marker string encoded with defaultEnkoding, followed by
            // the two-byte entry count.
            bPom = defaultEnkoding.GetBytes("IMAGES");

            bPom = new byte[2];
            bPom[0] = (byte)(slike.Count / 256);
            bPom[1] = (byte)(slike.Count % 256);

            for (int i = 0; i < slike.Count; i++)
            {
                bPom = new byte[1];
                bPom[0] = (byte)slike[i].Length;

                bPom = defaultEnkoding.GetBytes(slike[i]);

                bPom = new byte[4];
                // Width is stored in units of 8 pixels, so 128 pixels gives 16. Height is stored
                // as one byte, so a height above 255 keeps only its low byte (300 becomes 44).
                // Bytes 0 and 3 remain zero.
                bPom[1] = (byte)(sirineSlika[i] / 8);
                bPom[2] = (byte)(visineSlika[i]);

                int iIntPom = 0;

                for (int it = 0; it < 0; it++)
                {
                    iIntPom += podaciSlika[i][it];
                }
                iIntPom = iIntPom % 65536;
                Byte[] Checksum;
                Checksum = new byte[2];
                Checksum[0] = (byte)(iIntPom / 256);
                Checksum[1] = (byte)(iIntPom % 256);
            }
            #endregion

            #region wipes
            // ----------------- wipes ------------------

            List<string> prelazi = new List<string>();
            List<Byte[]> podaciPrelaza = new List<byte[]>();
            List<int> frejmoviPrelaza = new List<int>();

            // Wipes are the type 2 entries, each paired with its frame count from
            // iBrojFrejmovaMedija.
            for (int k = 0; k < sNizMedija.Length; k++)
            {
                if (iVrstaMedija[k] == 2)
                {
                    prelazi.Add(sNizMedija[k]);
                    podaciPrelaza.Add(OsamljeniMediji[k]);
                    frejmoviPrelaza.Add(iBrojFrejmovaMedija[k]);
                }
            }

            bPom = defaultEnkoding.GetBytes("WIPES");

            bPom = new byte[2];
            bPom[0] = (byte)(prelazi.Count / 256);
            bPom[1] = (byte)(prelazi.Count % 256);

            for (int j = 0; j < prelazi.Count; j++)
            {
                bPom = new byte[1];
                // As with fonts, the wipe name length is stored reduced by 3.
                bPom[0] = (byte)(prelazi[j].Length - 3);

                bPom = defaultEnkoding.GetBytes(prelazi[j]);

                bPom = new byte[2];
                // The frame count takes two bytes; for example, 300 frames gives 1 and 44.
                bPom[0] = (byte)(frejmoviPrelaza[j] / 256);
                bPom[1] = (byte)(frejmoviPrelaza[j] % 256);

                // The wipe's length comes from its in-memory media array rather than a file, and
                // then gets the same four-byte split and additive checksum as fonts.
                long lFileLength = podaciPrelaza[j].Length;

                bPom = new byte[4];

                bPom[0] = (byte)(lFileLength / (256 * 256 * 256));
                bPom[1] = (byte)(lFileLength % (256 * 256 * 256) / (256 * 256));
                bPom[2] = (byte)(lFileLength % (256 * 256) / 256);
                bPom[3] = (byte)(lFileLength % 256);

                int iIntPom = 0;
                for (int it = 0; it < lFileLength; it++)
                {
                    iIntPom += podaciPrelaza[j][it];
                }
                iIntPom = iIntPom % 65536;
                Byte[] Checksum;
                Checksum = new byte[2];
                Checksum[0] = (byte)(iIntPom / 256);
                Checksum[1] = (byte)(iIntPom % 256);
            }
            #endregion

            #region animations
            // ----------------- animations ------------------

            List<string> animacije = new List<string>();
            List<Byte[]> podaciAnimacija = new List<byte[]>();
            List<int> frejmoviAnimacija = new List<int>();

            for (int k = 0; k < sNizMedija.Length; k++)
            {
                // Animations are the type 3 entries, again paired with frame counts from
                // iBrojFrejmovaMedija.
                if (iVrstaMedija[k] == 3)
                {
                    animacije.Add(sNizMedija[k]);
                    podaciAnimacija.Add(OsamljeniMediji[k]);
                    frejmoviAnimacija.Add(iBrojFrejmovaMedija[k]);
                }
            }

            bPom = defaultEnkoding.GetBytes("ANIMATIONS");

            bPom = new byte[2];
            bPom[0] = (byte)(animacije.Count / 256);
            bPom[1] = (byte)(animacije.Count % 256);

            // These calls take controls of opensaveprojectprogress, so that dialog has to exist
            // before this section runs. The bar is reset to 0 with the animation count as its
            // maximum.
            PromeniLabelu(opensaveprojectprogress.labelStatus, sWritingAnimations);
            PromeniProgresbar(opensaveprojectprogress.pbProgress, 0);
            PromeniProgresbarMaximum(opensaveprojectprogress.pbProgress, animacije.Count);

            for (int j = 0; j < animacije.Count; j++)
            {
                bPom = new byte[1];
                // Unlike fonts and wipes, the animation name length is stored without subtracting
                // 3.
                bPom[0] = (byte)animacije[j].Length;

                bPom = defaultEnkoding.GetBytes(animacije[j]);

                bPom = new byte[2];
                bPom[0] = (byte)(frejmoviAnimacija[j] / 256);
                bPom[1] = (byte)(frejmoviAnimacija[j] % 256);

                long lFileLength = podaciAnimacija[j].Length;

                bPom = new byte[4];

                bPom[0] = (byte)(lFileLength / (256 * 256 * 256));
                bPom[1] = (byte)(lFileLength % (256 * 256 * 256) / (256 * 256));
                bPom[2] = (byte)(lFileLength % (256 * 256) / 256);
                bPom[3] = (byte)(lFileLength % 256);

                int iIntPom = 0;
                for (int it = 0; it < lFileLength; it++)
                {
                    iIntPom += podaciAnimacija[j][it];
                }
                iIntPom = iIntPom % 65536;
                Byte[] Checksum;
                Checksum = new byte[2];
                Checksum[0] = (byte)(iIntPom / 256);
                Checksum[1] = (byte)(iIntPom % 256);
            }
            #endregion


            #region objects
            bPom = defaultEnkoding.GetBytes("OBJECTS");
            #endregion
        }
        #endregion

        #region metode
        /// <summary>
        /// Fills sNizMedija with distinct media names from flpLibrary and iVrstaMedija with their
        /// type codes: 3 for Animacija, 2 for Prelaz and 1 for Slika. Every control in flpLibrary
        /// has to be a LibraryObjekat, or the cast throws. The first pass only counts entries j
        /// into 10000-slot scratch arrays, and the second fills arrays of exactly that size.
        /// </summary>
        private void MedijiuProjektu()
        {
            #region duplikati medija se izbacuju
            sNizMedija = new string[10000];
            iVrstaMedija = new int[10000];
            Byte[][] OsamljeniMediji = new Byte[1000][];
            int j = 0;
            for (int i = 0; i < flpLibrary.Controls.Count; i++)
            {
                LibraryObjekat libobj =
                    (LibraryObjekat)(flpLibrary.Controls[i]);
                if (libobj.TipElementa == "Animacija")
                {
                    if (!MedijDuplikat(sNizMedija, iVrstaMedija,
                        fajloviAnimacije[libobj.IndeksMedija].Name, 3))
                    {
                        sNizMedija[j] =
                            fajloviAnimacije[libobj.IndeksMedija].Name;
                        j++;
                    }
                }
                if (libobj.TipElementa == "Prelaz")
                {
                    // A Prelaz entry with a negative IndeksMedija has no wipe file behind it and
                    // is skipped in both passes.
                    if (libobj.IndeksMedija >= 0)
                    {
                        if (!MedijDuplikat(
                            sNizMedija, iVrstaMedija,
                            fajloviPrelazi[libobj.IndeksMedija].Name, 2))
                        {
                            sNizMedija[j] =
                                fajloviPrelazi[libobj.IndeksMedija].Name;
                            j++;
                        }
                    }
                }
                if (libobj.TipElementa == "Slika")
                {
                    if (!MedijDuplikat(sNizMedija, iVrstaMedija,
                        fajloviSlike[libobj.IndeksMedija].Name, 1))
                    {
                        sNizMedija[j] =
                            fajloviSlike[libobj.IndeksMedija].Name;
                        j++;
                    }
                }
            }

            // Reallocating to exactly j slots lets later code use sNizMedija.Length as the media
            // count. The second pass also writes the type code that MedijDuplikat receives.
            sNizMedija = new string[j];
            iVrstaMedija = new int[j];
            j = 0;
            for (int i = 0; i < flpLibrary.Controls.Count; i++)
            {
                LibraryObjekat libobj =
                    (LibraryObjekat)(flpLibrary.Controls[i]);
                if (libobj.TipElementa == "Animacija")
                {
                    if (!MedijDuplikat(sNizMedija, iVrstaMedija,
                        fajloviAnimacije[libobj.IndeksMedija].Name, 3))
                    {
                        sNizMedija[j] =
                            fajloviAnimacije[libobj.IndeksMedija].Name;
                        iVrstaMedija[j] = 3;
                        j++;
                    }
                }
                if (libobj.TipElementa == "Prelaz")
                {
                    if (libobj.IndeksMedija >= 0)
                    {
                        if (!MedijDuplikat(sNizMedija, iVrstaMedija,
                            fajloviPrelazi[libobj.IndeksMedija].Name, 2))
                        {
                            sNizMedija[j] =
                                fajloviPrelazi[libobj.IndeksMedija].Name;
                            iVrstaMedija[j] = 2;
                            j++;
                        }
                    }
                }
                if (libobj.TipElementa == "Slika")
                {
                    if (!MedijDuplikat(sNizMedija, iVrstaMedija,
                        fajloviSlike[libobj.IndeksMedija].Name, 1))
                    {
                        sNizMedija[j] =
                            fajloviSlike[libobj.IndeksMedija].Name;
                        iVrstaMedija[j] = 1;
                        j++;
                    }
                }
            }
            #endregion
        }

        private string[] FontoviuProjektu()
        {
            string[] sNiz = null;
            return sNiz;
        }
        #endregion
        #region Events
        /// <summary>
        /// Saves the previous tab index before updating the current one, then refreshes the labels
        /// of the newly shown panel. Each tab page must hold a FlowLayoutPanel as its first
        /// control.
        /// </summary>
        private void tabControlTimeline_SelectedIndexChanged(object sender, EventArgs e)
        {
            TimeLineSelectedIndexStari = TimeLineSelectedIndex;
            TimeLineSelectedIndex = tabControlTimeline.SelectedIndex;
            TabPage thisPage = tabControlTimeline.SelectedTab;
            FlowLayoutPanel flp = (FlowLayoutPanel)thisPage.Controls[0];
            
            DodajLabeleNaVremenskuLiniju(flp);

            if (bSekvencerMod)
            {
                // In sequencer mode the sequencer tab follows the timeline tab.
                tabControlSekvencer.SelectedIndex = tabControlTimeline.SelectedIndex;
            }
        }

        /// <summary>
        /// Setting tabControlTimeline.SelectedIndex raises the timeline handler only when the index
        /// actually changes. That handler sets this tab control back to the index it already has,
        /// so the two handlers do not keep calling each other.
        /// </summary>
        private void tabControlSekvencer_SelectedIndexChanged(object sender, EventArgs e)
        {
            TabPage thisPage = tabControlSekvencer.SelectedTab;
            FlowLayoutPanel flp = (FlowLayoutPanel)thisPage.Controls[0];

            DodajLabeleNaSekvencerVremenskuLiniju(flp);
            tabControlTimeline.SelectedIndex = tabControlSekvencer.SelectedIndex;
        }

        /// <summary>
        /// Reports the port as taken when any active TCP connection on this machine has that remote
        /// port. Local ports and listeners are not examined.
        /// </summary>
        public static bool CheckIsPortAvailable(int port)
        {
            bool isPortAvailable = true;
            System.Net.NetworkInformation.IPGlobalProperties ipGlobalProperties = System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties();
            System.Net.NetworkInformation.TcpConnectionInformation[] tcpConnInfoArray = ipGlobalProperties.GetActiveTcpConnections();

            foreach (System.Net.NetworkInformation.TcpConnectionInformation tcpi in tcpConnInfoArray)
            {
                if (tcpi.RemoteEndPoint.Port == port)
                {
                    isPortAvailable = false;
                    break;
                }
            }

            return isPortAvailable;
        }

        /// <summary>
        /// otvara serijsku ili tcp/ip komunikaciju
        /// </summary>
        private bool OtvoriKomunikaciju()
        {
            // The flag is inverted: the method returns true when the link could not be opened, so
            // callers test it for failure.
            bool bKomunikacijaNijeOtvorena = false;
            if (!Properties.Settings.Default.bEthernet)
            {
                // The serial settings are 8 data bits, one stop bit and no parity, with port name
                // and baud rate from user settings. They are applied only while the port is
                // closed.
                if (!SerijskaKom.comport.IsOpen)
                {
                    SerijskaKom.comport.DataBits = 8;
                    SerijskaKom.comport.StopBits =
                        (StopBits)Enum.Parse(typeof(StopBits), "One");
                    SerijskaKom.comport.Parity =
                        (Parity)Enum.Parse(typeof(Parity), "None");
                    SerijskaKom.comport.PortName =
                        Properties.Settings.Default.PortName;
                    SerijskaKom.comport.BaudRate =
                        Properties.Settings.Default.BaudRate;

                    // bOcitaj is emptied before the handler is attached, so comport_DataReceived
                    // appends to an empty buffer.
                    bOcitaj = new byte[0];

                    SerijskaKom.comport.DataReceived +=
                        new SerialDataReceivedEventHandler(comport_DataReceived);
                    try
                    {
                        SerijskaKom.comport.Open();
                    }
                    catch
                    {
                        MessageBox.Show(new Form { TopMost = true }, sComportAlreadyUsed, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                // IsOpen is tested again after the attempt, so a failed Open, already reported by
                // the catch, also sets the failure result.
                if (!SerijskaKom.comport.IsOpen)
                {
                    bKomunikacijaNijeOtvorena = true;
                    MessageBox.Show(new Form { TopMost = true }, sError, sCantOpenCOMPort + " " + SerijskaKom.comport.PortName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                try
                {
                    // If some active connection already uses remote port 51200, any existing
                    // tcpclient is closed before a new client is created.
                    if (!CheckIsPortAvailable(51200))
                    {
                        if (tcpclient != null)
                        {
                            tcpclient.Close();
                        }
                    }
                    // iTCPTimeout is in milliseconds; for example, 3000 becomes a 3.0 second
                    // connect wait. The same value is later used as the stream read timeout.
                    double timeout = iTCPTimeout / 1000.0;
                    tcpclient = new TcpClient();
                    var result = tcpclient.BeginConnect(sCurrentIPAddress, 51200, null, null);
                    var success = result.AsyncWaitHandle;
                    try
                    {
                        // BeginConnect with a bounded wait gives the connect a timeout. When the
                        // wait expires the client is closed and TimeoutException falls to the
                        // outer catch, which shows the error and makes the method return true.
                        if (!result.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(timeout), false))
                        {
                            tcpclient.Close();
                            throw new TimeoutException();
                        }
                        // stream is the shared NetworkStream that UgasiDisplej and sendSOH write
                        // to and read from.
                        stream = tcpclient.GetStream();
                        stream.ReadTimeout = iTCPTimeout;
                        bKomunikacijaNijeOtvorena = false;
                    }
                    finally
                    {
                    }
                }
                catch (Exception)
                {
                    bKomunikacijaNijeOtvorena = true;
                    MessageBox.Show(new Form { TopMost = true }, sCantConnecttoTCPPort + " " + sCurrentIPAddress, sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return bKomunikacijaNijeOtvorena;
        }

        /// <summary>
        /// zatvara serijsku ili tcp/ip komunikaciju
        /// </summary>
        public void ZatvoriKomunikaciju()
        {
            #region zatvaranje TCP/IP
            if (Properties.Settings.Default.bEthernet)
            {
                try
                {
                    // TCP objects are closed only when displejmod is not DisplejMod.None. A close
                    // error shows a message and does not stop the serial cleanup below.
                    if (displejmod != DisplejMod.None)
                    {
                        stream.Close();
                        tcpclient.Close();
                    }
                }
                catch
                {
                    MessageBox.Show(new Form { TopMost = true }, sCantCloseTCPPort + " " + sCurrentIPAddress, sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            #endregion

            #region zatvaranje serijske
            // This step runs in both modes, so a serial port left open is closed even when
            // bEthernet is set. The same handler instance is removed that OtvoriKomunikaciju
            // added.
            if (SerijskaKom.comport.IsOpen)
            {
                SerijskaKom.comport.DataReceived -=
                    new SerialDataReceivedEventHandler(comport_DataReceived);

                SerijskaKom.comport.Close();
            }
            #endregion
        }

        /// <summary>
        /// zatvara serijsku ili tcp/ip komunikaciju nakon loadovanja projekta sa displeja
        /// </summary>
        private void ZatvoriKomunikacijuLoadFromDisplay()
        {
            #region zatvaranje TCP/IP
            // Unlike ZatvoriKomunikaciju, the TCP objects here are closed without checking
            // displejmod.
            if (Properties.Settings.Default.bEthernet)
            {
                try
                {
                    stream.Close();
                    tcpclient.Close();
                }
                catch
                {
                    MessageBox.Show(new Form { TopMost = true }, sCantCloseTCPPort + " " + sCurrentIPAddress, sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            #endregion

            #region zatvaranje serijske
            if (SerijskaKom.comport.IsOpen)
            {
                SerijskaKom.comport.DataReceived -=
                    new SerialDataReceivedEventHandler(comport_DataReceived);

                SerijskaKom.comport.Close();
            }
            #endregion
        }
        /// <summary>
        /// resetovanje displeja
        /// </summary>
        private void UgasiDisplej()
        {
            // Sends ENQbyte(8, 1). Over TCP it reads up to 7 reply bytes into a fresh 512-byte
            // bOcitaj, blocking for up to stream.ReadTimeout; a send or read error is shown in a
            // message box.
            if (Properties.Settings.Default.bEthernet)
            {
                try
                {
                    byte[] bSlanje = ENQbyte(8, 1);

                    stream.Write(bSlanje, 0, bSlanje.Length);

                    bOcitaj = new byte[512];

                    int bytes = stream.Read(bOcitaj, 0, 7);
                }
                catch
                {
                    MessageBox.Show(new Form { TopMost = true }, sCantSendDatatoTCPPort + " " + sCurrentIPAddress, sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                byte[] bSlanje = ENQbyte(8, 1);
                SerijskaKom.comport.Write(bSlanje, 0, bSlanje.Length);
                // On serial, the reply is taken after a fixed 50 ms pause, and only the bytes that
                // have arrived by then are read.
                Thread.Sleep(50);
                if (SerijskaKom.comport.BytesToRead > 0)
                {
                    bOcitaj = new byte[SerijskaKom.comport.BytesToRead];
                    SerijskaKom.comport.Read(bOcitaj, 0, bOcitaj.Length);
                }
            }
        }
        /// <summary>
        /// ciscenje ulaznog i izlaznog serijskog bafera
        /// </summary>
        private void OcistiSerijskeBafere()
        {
            // Serial mode only. Pending bytes are read out and both driver buffers are discarded,
            // so the next reply is not mixed with old data.
            if (!Properties.Settings.Default.bEthernet)
            {
                int bajtoviucitanog;
                bajtoviucitanog = SerijskaKom.comport.BytesToRead;
                if (bajtoviucitanog > 0)
                {
                    byte[] trash = new byte[bajtoviucitanog];
                    SerijskaKom.comport.Read(trash, 0, bajtoviucitanog);
                }
                SerijskaKom.comport.DiscardInBuffer();
                SerijskaKom.comport.DiscardOutBuffer();
            }
        }
        /// <summary>
        /// setovanje prve liste
        /// </summary>
        private void SetujPrvuListu()
        {
            // Sends ENQbyte(8, 13). If the port is closed, it is configured and opened as in
            // OtvoriKomunikaciju but without attaching comport_DataReceived, and the reply is read
            // directly after 50 ms. In Ethernet mode nothing is sent.
            if (!Properties.Settings.Default.bEthernet)
            {
                byte[] bSlanje = ENQbyte(8, 13);
                if (SerijskaKom.comport.IsOpen)
                {
                    SerijskaKom.comport.Write(bSlanje, 0, bSlanje.Length);
                    Thread.Sleep(50);
                    if (SerijskaKom.comport.BytesToRead > 0)
                    {
                        bOcitaj = new byte[SerijskaKom.comport.BytesToRead];
                        SerijskaKom.comport.Read(bOcitaj, 0, bOcitaj.Length);
                    }
                }
                else
                {
                    SerijskaKom.comport.DataBits = 8;
                    SerijskaKom.comport.StopBits =
                        (StopBits)Enum.Parse(typeof(StopBits), "One");
                    SerijskaKom.comport.Parity =
                        (Parity)Enum.Parse(typeof(Parity), "None");
                    SerijskaKom.comport.PortName =
                        Properties.Settings.Default.PortName;
                    SerijskaKom.comport.BaudRate =
                        Properties.Settings.Default.BaudRate;
                    try
                    {
                        SerijskaKom.comport.Open();
                    }
                    catch
                    {
                        MessageBox.Show(new Form { TopMost = true }, sComportAlreadyUsed, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    if (SerijskaKom.comport.IsOpen)
                    {
                        SerijskaKom.comport.Write(bSlanje, 0, bSlanje.Length);
                        Thread.Sleep(50);
                        if (SerijskaKom.comport.BytesToRead > 0)
                        {
                            bOcitaj = new byte[SerijskaKom.comport.BytesToRead];
                            SerijskaKom.comport.Read(bOcitaj, 0, bOcitaj.Length);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// hardware resetovanje displeja
        /// </summary>
        private void ResetujDisplej()
        {
            // Same flow as SetujPrvuListu, but with command ENQbyte(8, 19); nothing is sent in
            // Ethernet mode.
            if (!Properties.Settings.Default.bEthernet)
            {
                byte[] bSlanje = ENQbyte(8, 19);
                if (SerijskaKom.comport.IsOpen)
                {
                    SerijskaKom.comport.Write(bSlanje, 0, bSlanje.Length);
                    Thread.Sleep(50);
                    if (SerijskaKom.comport.BytesToRead > 0)
                    {
                        bOcitaj = new byte[SerijskaKom.comport.BytesToRead];
                        SerijskaKom.comport.Read(bOcitaj, 0, bOcitaj.Length);
                    }
                }
                else
                {
                    SerijskaKom.comport.DataBits = 8;
                    SerijskaKom.comport.StopBits =
                        (StopBits)Enum.Parse(typeof(StopBits), "One");
                    SerijskaKom.comport.Parity =
                        (Parity)Enum.Parse(typeof(Parity), "None");
                    SerijskaKom.comport.PortName =
                        Properties.Settings.Default.PortName;
                    SerijskaKom.comport.BaudRate =
                        Properties.Settings.Default.BaudRate;
                    try
                    {
                        SerijskaKom.comport.Open();
                    }
                    catch
                    {
                        MessageBox.Show(new Form { TopMost = true }, sComportAlreadyUsed, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    if (SerijskaKom.comport.IsOpen)
                    {
                        SerijskaKom.comport.Write(bSlanje, 0, bSlanje.Length);
                        Thread.Sleep(50);
                        if (SerijskaKom.comport.BytesToRead > 0)
                        {
                            bOcitaj = new byte[SerijskaKom.comport.BytesToRead];
                            SerijskaKom.comport.Read(bOcitaj, 0, bOcitaj.Length);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// cekanje
        /// </summary>
        private void Cekaj(double iMilisekunde)
        {
            // Blocks the calling thread until the high-resolution Stopwatch has advanced by the
            // requested time, sleeping 1 ms between checks. The delay is therefore at least the
            // request and usually slightly longer. With a Frequency of 10,000,000 ticks per
            // second, 10 ms is 100,000 ticks.
            long tmStart = 0;
            long rezultat = 0;

            double dCekanje;
            dCekanje = (Stopwatch.Frequency / 1000.0) * iMilisekunde;

            tmStart = Stopwatch.GetTimestamp();

            while (true)
            {
                rezultat = Stopwatch.GetTimestamp();
                if (rezultat >= tmStart + dCekanje)
                {
                    tmStart = Stopwatch.GetTimestamp();
                    return;
                }
                Thread.Sleep(1);
            }
        }

        /// <summary>
        /// SerialPort raises this on a secondary thread. Each chunk is appended to bOcitaj, so a
        /// reply split across several events is validated as a whole. With bENQReading set, only a
        /// valid ENQ is needed; otherwise a valid SOH also has its payload copied to
        /// bOcitaniPodaciIzSOH. Resetting iBrojacCekanjaCOM on every chunk restarts sendSOH's
        /// 100-step wait while bytes keep arriving.
        /// </summary>
        void comport_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            bReceivedCOM = new byte[SerijskaKom.comport.BytesToRead];
            iProcitano = SerijskaKom.comport.Read(bReceivedCOM, 0, bReceivedCOM.Length);
            bOcitaj = DodajuBajtNiz(bOcitaj, bReceivedCOM);
            if (bENQReading)
            {
                iBrojacCekanjaCOM = 0;
                if (ValidENQ(bOcitaj))
                {
                    iBrojacPonavljanjaCOM = 0;
                    bOcitaoCOM = true;
                }
            }
            else
            {
                iBrojacCekanjaCOM = 0;
                if (ValidSOH(bOcitaj))
                {
                    bOcitaniPodaciIzSOH = ExtractSOHData(bOcitaj);
                    iBrojacPonavljanjaCOM = 0;
                    bOcitaoCOM = true;
                }
            }
        }

        /// <summary>
        /// izdvaja podatke iz SOH poruke
        /// </summary>
        private byte[] ExtractSOHData(byte[] bSOH)
        {
            // Drops a 7-byte prefix and a 2-byte suffix; for example, a 12-byte message yields its
            // bytes 7 to 9. A message of 9 bytes or fewer gives an empty array.
            byte[] output = new byte[0];
            if (bSOH.Length > 9)
            {
                output = new byte[bSOH.Length - 9];
                for (int i = 0; i < output.Length; i++)
                {
                    output[i] = bSOH[i + 7];
                }
            }
            return output;
        }
        /// <summary>
        /// salje SOH i vraca true ako je DMV primio
        /// </summary>
        private bool sendSOH(byte[] bSlanje)
        {
            // On TCP the packet is written and up to 7 reply bytes are read; the method returns
            // false only when the write or read throws.
            if (Properties.Settings.Default.bEthernet)
            {
                #region TCP/IP
                try
                {
                    stream.Write(bSlanje, 0, bSlanje.Length);

                    bOcitaj = new byte[512];

                    int bytes = stream.Read(bOcitaj, 0, 7);

                    if (!ValidENQ(IskopirajIzNiza(bOcitaj, 0, 7)))
                    {
                    }
                }
                catch
                {
                    MessageBox.Show(new Form { TopMost = true }, sCantSendDatatoTCPPort + " " + sCurrentIPAddress, sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                #endregion
            }
            else
            {
                #region Serial
                if (SerijskaKom.comport.IsOpen)
                {
                    SerijskaKom.comport.Write(bSlanje, 0, bSlanje.Length);

                    // When replies are expected, it waits in 10 ms steps for comport_DataReceived
                    // to set bOcitaoCOM. After 100 steps, about one second, it clears bOcitaj and
                    // resends. The packet is sent 3 times at most before the method returns false.
                    if (!bOneWireCommunication)
                    {
                        #region cekanje ENQ-a:
                        iBrojacCekanjaCOM = 0;
                        iBrojacPonavljanjaCOM = 0;
                        bOcitaoCOM = false;

                        // This makes comport_DataReceived test the buffer with ValidENQ rather
                        // than ValidSOH.
                        bENQReading = true;

                        bOcitaj = new byte[0];

                        while ((!bOcitaoCOM) & (iBrojacCekanjaCOM < 100) &
                            (iBrojacPonavljanjaCOM < 3))
                        {
                            Cekaj(10);
                            iBrojacCekanjaCOM++;
                            if (iBrojacCekanjaCOM == 100)
                            {
                                iBrojacCekanjaCOM = 0;

                                iBrojacPonavljanjaCOM++;
                                bOcitaj = new byte[0];
                                if (iBrojacPonavljanjaCOM < 3)
                                {
                                    SerijskaKom.comport.Write(bSlanje, 0, bSlanje.Length);
                                }
                            }
                        }
                        if (!bOcitaoCOM)
                        {
                            return false;
                        }
                        #endregion
                    }
                    else
                    {
                        // One-wire mode has no acknowledgment, so success is assumed after a fixed
                        // delay once the output buffer drains. The delay is the transmit time of
                        // bSlanje at 8 bits per byte plus iOneWireTimeout. For example, 100 bytes
                        // at 9600 baud gives 800000/9600 = 83 ms by integer division.
                        while (SerijskaKom.comport.BytesToWrite > 0) //ceka dok se ne posalje sve
                        {
                            Thread.Sleep(1);
                        }
                        //ceka dok se ne izvrsi setovanje
                        Cekaj(bSlanje.Length * 8000 / Properties.Settings.Default.BaudRate + iOneWireTimeout);
                    }
                }
                else
                {
                    // When the serial port is closed, the method fails at once without writing.
                    return false;
                }
                #endregion
            }
            return true;
        }
        private void tlmiSingleDisplay_Click(object sender, EventArgs e)
        {

        }

        private void tlmiSplitDisplay_Click(object sender, EventArgs e)
        {

        }

        private void tlmiMultiDisplay_Click(object sender, EventArgs e)
        {

        }

        private void MainForm_DragDrop(object sender, DragEventArgs e)
        {

        }
        /// <summary>
        /// Replaces the GDI bitmap handle with a new newWidth by newHeight bitmap in the source's
        /// format and copies the old image to its top-left corner. The area outside the copied
        /// image is not drawn here. Image.FromHbitmap is used only for the source width and height.
        /// The old handle is deleted, so callers must not use its previous value afterwards.
        /// </summary>
        public static void ExtendBitmap32Height(ref IntPtr image, int newWidth, int newHeight)
        {
            Image imageSource = Image.FromHbitmap(image);
            IntPtr hdc = CreateCompatibleDC(IntPtr.Zero);
            IntPtr hdc_ = CreateCompatibleDC(IntPtr.Zero);
            IntPtr oldImgBitmap = SelectObject(hdc_, image);
            IntPtr imgPastedOnBitmap = CreateCompatibleBitmap(hdc_, newWidth, newHeight);
            IntPtr oldBitmap = SelectObject(hdc, imgPastedOnBitmap);

            //draw the image
            BitBlt(hdc, 0, 0, imageSource.Width, imageSource.Height,
                hdc_, 0, 0, TernaryRasterOperations.SRCCOPY);


            // The original bitmaps are selected back into both DCs before the DCs are deleted, and
            // the source handle is freed only after it is no longer selected.
            SelectObject(hdc_, oldImgBitmap);
            SelectObject(hdc, oldBitmap);
            DeleteDC(hdc_);
            DeleteDC(hdc);

            imageSource.Dispose();
            imageSource = null;
            DeleteObject(image);
            image = imgPastedOnBitmap;
        }
        /// <summary>
        /// Encodes the text with the project code page and reinterprets the resulting bytes as
        /// defaultEnkoding characters, so the string carries the target page's bytes. Code page 0
        /// means UTF-8, and 1259 is mapped to ISO-8859-3.
        /// </summary>
        private string TekstuDefaultEnkoding(string sTekstObjekta, int iCodePage)
        {
            System.Text.Encoding Enkoding;
            if (iCodePage.Equals(0))
            {
                Enkoding = System.Text.Encoding.UTF8;
            }
            else
            {
                if (iCodePage == 1259)
                {
                    Enkoding = System.Text.Encoding.GetEncoding("iso-8859-3");
                }
                else
                {
                    Enkoding = System.Text.Encoding.GetEncoding(iCodePage);
                }
            }
            byte[] bPom = Enkoding.GetBytes(sTekstObjekta);
            string sPom = defaultEnkoding.GetString(bPom);
            return sPom;
        }
        /// <summary>
        /// Does the opposite conversion: it takes the string's bytes under defaultEnkoding and
        /// decodes them with the project code page, using the same mapping for 0 and 1259.
        /// </summary>
        private string TekstizDefaultEnkodinga(string sTekstObjekta, int iCodePage)
        {
            byte[] bPom = defaultEnkoding.GetBytes(sTekstObjekta);
            System.Text.Encoding Enkoding;
            if (iCodePage.Equals(0))
            {
                Enkoding = System.Text.Encoding.UTF8;
            }
            else
            {
                if (iCodePage == 1259)
                {
                    Enkoding = System.Text.Encoding.GetEncoding("iso-8859-3");
                }
                else
                {
                    Enkoding = System.Text.Encoding.GetEncoding(iCodePage);
                }
            }
            string sPom = Enkoding.GetString(bPom);
            return sPom;
        }
        #endregion

        private void tsLoadFromDisplay_Click(object sender, EventArgs e)
        {
            downloadCall();
        }

        private void LoadFromDisplayProgres()
        {
            loadfromdisplayform = new LoadFromDisplayForm();
            loadfromdisplayform.labelStatus.Text = sReadingParameters;
            loadfromdisplayform.ShowDialog();
        }

        /// <summary>
        /// Each call creates a new dialog and stores it in opensaveprojectprogress, whose label and
        /// progress bar prepareMediaAndFontsForDDSv2 updates.
        /// </summary>
        private void OpenProjectProgres()
        {
            opensaveprojectprogress = new ProjectProgress();
            opensaveprojectprogress.ShowDialog();
        }

        /// <summary>
        /// The form reference and sDDSFile are given to the dialog before it is shown modally.
        /// </summary>
        private void OpenProjectProgresZaLoadDDSFile()
        {
            opensaveprojectprogress = new ProjectProgress();
            opensaveprojectprogress.mainform = this;
            opensaveprojectprogress.sFile = sDDSFile;
            opensaveprojectprogress.ShowDialog();
        }

        /// <summary>
        /// The progress dialog gets its own thread and modal message loop, while LoadFromDisplay_v2
        /// runs on the calling thread.
        /// </summary>
        public void LoadFromDisplayStart_v2()
        {
            tsLoadFromDisplayProgres = new ThreadStart(LoadFromDisplayProgres);
            tredLoadFromDisplayProgres = new Thread(tsLoadFromDisplayProgres);
            tredLoadFromDisplayProgres.Start();
            LoadFromDisplay_v2();
        }

        /// <summary>
        /// LORSATRO error callback. It clears processedTable and sets both flags, so code that
        /// polls bTableReadFinished can tell a failure from a success.
        /// </summary>
        void mtPanelRead_Error(string errorMessage, LORSATROController.ErrorCode er)
        {
            MessageBox.Show("Panel could not be read.",
                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            processedTable = null;
            bTableReadError = true;
            bTableReadFinished = true;
        }

        /// <summary>
        /// Success callback: stores the processed table and marks the read as finished without
        /// error.
        /// </summary>
        void mt_TableProcessed(FormatedTable processedTable)
        {
            this.processedTable = processedTable;
            bTableReadFinished = true;
            bTableReadError = false;
        }

        /// <summary>
        /// Closes a form from any thread. Off the form's UI thread it calls itself again through
        /// Invoke, which waits for completion. A null form is ignored, and exceptions from Close
        /// are swallowed.
        /// </summary>
        void IskljuciFormu(Form field)
        {
            if (field == null) return;
            if (field.InvokeRequired)
                field.Invoke(new MethodInvoker(() => IskljuciFormu(field)));
            else
            {
                try
                {
                    if (field != null)
                        field.Close();
                }
                catch { }
            }
        }

        /// <summary>
        /// Adds the DisplejObjekat on the panel's UI thread, calling itself again through Invoke
        /// when it is called from another thread.
        /// </summary>
        void DodajDisplejObjekat(FlowLayoutPanel field, DisplejObjekat displejobjekat)
        {
            if (field.InvokeRequired)
                field.Invoke(new MethodInvoker(() => DodajDisplejObjekat(field, displejobjekat)));
            else
                field.Controls.Add(displejobjekat);
        }
    }
}
