/*
 * Reads, decodes, edits and re-reads a device's parameter table over either UDP or a serial port,
 * chosen by the bEthernet setting on each call. OcitajParametre opens the chosen transport and
 * fills bParametri with one raw byte record per parameter index. UcitajParametre then decodes each
 * record into the parametar array (group, name, value text, type, changeability); loadFromV2 fills
 * the same array from an already-read list instead. Lookups by name, group or index read that
 * array, while IzmeniVrednost encodes a text value according to the entry's Tip, sends it, and on
 * success reads the index back through OcitajParametar. Serial reads run as a state machine inside
 * comport_DataReceived, which shares fields with a polling loop that counts timeouts and retries,
 * and public flags plus messages loaded by Prevedi from INI files report failures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO.Ports;

namespace DisplayStudio2017
{
    /// <summary>
    /// Keeps one device's parameter list together with the transport state used to read and write
    /// it. Serial reads split the work between a polling loop and the comport_DataReceived handler,
    /// which share bResponseCOM, the wait and retry counters and bOcitaoCOM, so only one read or
    /// write should run on an instance at a time. The public bool flags describe failures;
    /// OcitajParametre clears them at its start, but IzmeniVrednost and OcitajParametar do not.
    /// </summary>
    class Parametri
    {
        /// <summary>
        /// When true, each UDP socket is bound to HostIPAddress with local port 0, so the operating
        /// system picks the port while traffic leaves through that interface; when false an unbound
        /// UdpClient is used. HostIPAddress must then parse as an address, because the
        /// IPAddress.Parse call sits outside the try block and throws otherwise.
        /// </summary>
        public bool ViseMreznihInterfejsa;
        /// <summary>
        /// udpParameters serves only the full read in OcitajParametreEthernet and is closed at its
        /// end; udpWritePar is created anew by each ethernet write and by each ethernet single read
        /// in OcitajParametar.
        /// </summary>
        private UdpClient udpParameters;
        private UdpClient udpWritePar;
        /// <summary>
        /// Every UDP request goes to this address on port 51800. The full read checks it with
        /// IsValidIP first and fails without sending when it does not match; writes and single
        /// reads send to it without that check.
        /// </summary>
        public String DeviceIPAddress;
        public String HostIPAddress;

        //A network endpoint as an IP address and a port number.
        public IPEndPoint iphost;

        private IPEndPoint RemoteIpEndPoint = new IPEndPoint(IPAddress.Broadcast, 1898);
        private IPEndPoint RemoteIpEndPoint2 = new IPEndPoint(IPAddress.Any, 1898);

        /**********************************
         * Public metode - Citanje parametara
         * *********************************/

        public Parametar[] parametar = new Parametar[0];

        //Preuzima parametre koje je ocitao LORSATRO (Parametri_v2).
        public void loadFromV2(LORSATRO.Parametri_v2 par)
        {
            // A null argument is handled as an empty list: both arrays become empty, the count
            // becomes 0 and bNoParameters is set at the end.
            List<LORSATRO.Parametar_v2> lista = par == null ? new List<LORSATRO.Parametar_v2>() : par.ParamList;
            parametar = new Parametar[lista.Count];
            // bParametri gets the same length but holds only null entries, so the length check in
            // UcitajParametre passes; calling UcitajParametre after this method would reset every
            // entry to an empty name and value, because null records are skipped after the reset.
            bParametri = new byte[lista.Count][];
            iUkupnoParametara = lista.Count;
            for (int i = 0; i < lista.Count; i++)
            {
                // Fields are copied straight from the list; only this path sets Pomoc, Konstantan
                // and Duzina, which the byte decoder in UcitajParametre leaves untouched.
                parametar[i].RedniBroj = i;
                parametar[i].Grupa = lista[i].Group;
                parametar[i].Ime = lista[i].Name;
                parametar[i].Pomoc = lista[i].Help;
                parametar[i].Vrednost = lista[i].ParamValue;
                parametar[i].Promenljiv = lista[i].Changeable;
                parametar[i].Konstantan = lista[i].Constant;
                parametar[i].Tip = lista[i].Type;
                parametar[i].Duzina = lista[i].Length;
            }
            // Unlike the device reads, this path sets bNoParameters without clearing the other
            // error flags.
            bNoParameters = lista.Count == 0;
        }
        
        //Vraca true ako su svi parametri ocitani, inace false.
        public bool OcitajParametre()
        {
            // Every error flag is cleared first so the flags seen after the call describe only
            // this attempt; bValidResponse starts false, so a serial path that never reaches
            // OcitajParametreSerial reports failure.
            bNoParameters = false;
            bParameterCouldNotBeChanged = false;
            bAnswerNotValid = false;
            bComPortAlreadyUsed = false;
            bCantOpenPort = false;
            bCantOpenSocket = false;
            bNoActiveEthernetInterface = false;
            bool bValidResponse = false;
            
            if (Properties.Settings.Default.bEthernet)
            {
                bValidResponse = OcitajParametreEthernet();
            }
            else
            {
                // The port is configured as 8 data bits, one stop bit and no parity, with name and
                // baud rate from settings, only when it is not already open; an open port is used
                // with whatever settings it already has.
                if (!SerijskaKom.comport.IsOpen)
                {
                    SerijskaKom.comport.DataBits = 8;
                    SerijskaKom.comport.StopBits = (StopBits)Enum.Parse(typeof(StopBits), "One");
                    SerijskaKom.comport.Parity = (Parity)Enum.Parse(typeof(Parity), "None");
                    SerijskaKom.comport.PortName = Properties.Settings.Default.PortName;
                    SerijskaKom.comport.BaudRate = Properties.Settings.Default.BaudRate;
                    try
                    {
                        SerijskaKom.comport.Open();
                    }
                    catch
                    {
                        // A failed Open sets this flag, and the IsOpen test right after then also
                        // sets bCantOpenPort, so both flags end up true for the same failure.
                        bComPortAlreadyUsed = true;
                    }
                }
                if (!(SerijskaKom.comport.IsOpen))
                {
                    bCantOpenPort = true;
                }
                else
                {
                    bValidResponse = OcitajParametreSerial();
                }
            }

            return bValidResponse;
        }

        //Ocitavanje parametara - ethernet
        //Vraca true ako su svi parametri ocitani, inace false.

        public bool OcitajParametreEthernet()
        {
            // The ethernet path runs only if the local host name resolves to at least one address
            // and none of them prints the same as IPAddress.Loopback; otherwise it sets
            // bNoActiveEthernetInterface and returns false without creating a socket. The
            // comparison is textual and uses the IPv4 loopback only, so an IPv6 loopback entry in
            // the list does not count.
            string hostName = Dns.GetHostName();
            IPAddress[] addr = Dns.GetHostAddresses(hostName);
            bool bValidResponse = true;
            bool bHostAddressIsLoopback = false;

            for (int i = 0; i < addr.Length; i++)
            {
                if (addr[i].ToString() == IPAddress.Loopback.ToString())
                {
                    bHostAddressIsLoopback = true;
                    break;
                }
            }

            // Both operands are plain bools, so the non-short-circuit & gives the same result as
            // && here.
            if (addr.Length > 0 & (!bHostAddressIsLoopback))
                {
            
                    if (IsValidIP(DeviceIPAddress))
                    {
                        // iphost is rebuilt from HostIPAddress on every full read when binding is
                        // on; OcitajParametar reuses whatever iphost the last read or write left
                        // behind.
                        if (ViseMreznihInterfejsa)
                        {
                            //the IP Port of the host
                            iphost = new IPEndPoint(IPAddress.Parse(HostIPAddress), 0);
                        }
                        bool bCreatingSocketOK = true;
                        try
                        {
                            if (ViseMreznihInterfejsa)
                            {
                                udpParameters = new UdpClient(iphost);
                            }
                            else
                            {
                                udpParameters = new UdpClient();
                            }
                        }
                        catch
                        {
                            // A socket that cannot be created or bound sets bCantOpenSocket, and
                            // the read fails without sending any request.
                            bCreatingSocketOK = false;
                            bCantOpenSocket = true;
                        }

                        if (bCreatingSocketOK)
                        {
                            // The first request is an empty datagram; the first byte of the
                            // device's answer is taken as the number of parameters to fetch next.
                            byte[] bSend = new byte[0];
                            udpParameters.Send(bSend, 0, DeviceIPAddress, 51800);

                            int i = 0;
                            int iAttemptToReceive = 0;
                            bool bDataPresentAsyncBroadcast = false;

                            // Each poll checks Available and then calls
                            // CekanjeAlgoritam.Cekaj(10); after iEthernetTimeout/10 polls with no
                            // data the request is resent and one attempt is counted. Example: with
                            // iEthernetTimeout 500 and iEthernetRepeat 2 each window is 50 polls,
                            // and the loop allows three windows, the first send plus two resends,
                            // before giving up. A timeout below 10 makes the integer quotient 0,
                            // so the loop does not run and the read fails at once.
                            int iTimeOut = 10;
                            while (i < CommunicationTimeout.iEthernetTimeout / iTimeOut && iAttemptToReceive <= CommunicationTimeout.iEthernetRepeat)
                            {
                                if (udpParameters.Available > 0)
                                {
                                    bDataPresentAsyncBroadcast = true;
                                    break;
                                }
                                CekanjeAlgoritam.Cekaj(iTimeOut);
                                i++;
                                if (i >= CommunicationTimeout.iEthernetTimeout / iTimeOut)
                                {
                                    i = 0;
                                    iAttemptToReceive++;
                                    if (iAttemptToReceive > CommunicationTimeout.iEthernetRepeat)
                                    {
                                        break;
                                    }
                                    udpParameters.Send(bSend, 0, DeviceIPAddress, 51800);
                                }
                            }
                            
                            
                            IPEndPoint endpointParameters = null;
                            byte[] bReceiveP = new byte[0];
                            if (bDataPresentAsyncBroadcast)
                            {
                                try
                                {
                                    // Exceptions from Receive are swallowed; bReceiveP then stays
                                    // empty and the length test below fails the read.
                                    bReceiveP = udpParameters.Receive(ref endpointParameters);
                                }
                                catch
                                {
                                }
                                if (bReceiveP.Length > 0)
                                {
                                    // The count is one byte, so at most 255 parameters; a count of
                                    // 0 yields empty arrays and still counts as a valid read.
                                    iUkupnoParametara = bReceiveP[0];
                                    bParametri = new byte[iUkupnoParametara][];
                                    parametar = new Parametar[iUkupnoParametara];
                                    // Each index is requested with a two-byte datagram, a fixed
                                    // first byte followed by the index cast to byte, and is
                                    // awaited with the same timeout and resend scheme as the count
                                    // request.
                                    bSend = new byte[2];
                                    bSend[0] = 0x52;
                                    for (int iCnt = 0; iCnt < iUkupnoParametara; iCnt++)
                                    {
                                        bSend[1] = (byte)iCnt;
                                        udpParameters.Send(bSend, 2, DeviceIPAddress, 51800);
                                        i = 0;
                                        iAttemptToReceive = 0;
                                        // Resetting bReceiveP for each index means an index that
                                        // never answers stores an empty record instead of the
                                        // previous index's reply.
                                        bReceiveP = new byte[0];
                                        bDataPresentAsyncBroadcast = false;

                                        iTimeOut = 10;
                                        while (i < CommunicationTimeout.iEthernetTimeout / iTimeOut && iAttemptToReceive <= CommunicationTimeout.iEthernetRepeat)
                                        {
                                            if (udpParameters.Available > 0)
                                            {
                                                bDataPresentAsyncBroadcast = true;
                                                break;
                                            }
                                            CekanjeAlgoritam.Cekaj(iTimeOut);
                                            i++;
                                            if (i >= CommunicationTimeout.iEthernetTimeout / iTimeOut)
                                            {
                                                i = 0;
                                                iAttemptToReceive++;
                                                if (iAttemptToReceive > CommunicationTimeout.iEthernetRepeat)
                                                {
                                                    break;
                                                }
                                                udpParameters.Send(bSend, 2, DeviceIPAddress, 51800);
                                            }
                                        }
                                        
                                        
                                        if (bDataPresentAsyncBroadcast)
                                        {
                                            try
                                            {
                                                bReceiveP = udpParameters.Receive(ref endpointParameters);
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        // The record is stored even when it is empty;
                                        // UcitajParametre then leaves that entry blank while
                                        // bValidResponse stays true, so a missing individual
                                        // parameter does not fail the whole read.
                                        bParametri[iCnt] = bReceiveP;
                                    }//for (int iCnt = 0; iCnt < iUkupnoParametara; iCnt++)
                                }//if (bReceiveP.Length > 0)
                                else
                                {
                                    bValidResponse = false;
                                }
                            }//if (bDataPresentAsyncBroadcast)
                            else
                            {
                                bValidResponse = false;
                            }
                        }//if (bCreatingSocketOK)
                        else
                        {
                            bValidResponse = false;
                        }
                    }//if (IsValidIP(DeviceIPAddress))
                    else
                    {
                        bValidResponse = false;
                    }

                    // The socket is closed once all requests have been answered or have timed out,
                    // before any decoding.
                    if (udpParameters != null)
                    {
                        udpParameters.Close();
                    }

                    // Only a fully successful exchange is decoded; a failure sets bNoParameters,
                    // and parametar keeps the array from before this call because every failure
                    // path here ends before the arrays are reallocated.
                    if (bValidResponse)
                    {
                        UcitajParametre();
                    }
                    else
                    {
                        bNoParameters = true;
                    }
            }//if (addr.Length > 0 & (!bHostAddressIsLoopback))
            else
            {
                bValidResponse = false;
                bNoActiveEthernetInterface = true;
            }
            return bValidResponse;
        }//public bool OcitajParametreEthernet()

        /// <summary>
        /// Returns a new array of brojbajtova bytes starting at pocetak; the caller must keep
        /// pocetak + brojbajtova within the source, or the loop throws IndexOutOfRangeException.
        /// The handler uses it to drop bytes received before a frame's start byte.
        /// </summary>
        private byte[] IskopirajIzNiza(byte[] bIzvorni, int pocetak, int brojbajtova)
        {
            byte[] bRezultujuci = new byte[brojbajtova];
            for (int i = 0; i < brojbajtova; i++)
            {
                bRezultujuci[i] = bIzvorni[pocetak + i];
            }
            return bRezultujuci;
        }

        /// <summary>
        /// Holds the chunk read by a single DataReceived event; its content is appended to
        /// bResponseCOM straight away.
        /// </summary>
        private byte[] bReceivedCOM = new byte[0];
        /// <summary>
        /// True while a full serial read still waits for the 0xd5 reply that carries the parameter
        /// count; OcitajParametreSerial sets it, and the handler clears it once the count arrives.
        /// </summary>
        private bool bENQReading = true;

        /// <summary>
        /// Accumulates chunks across DataReceived events until they form one valid frame; it is
        /// cleared after each accepted frame and on each resend so stale bytes do not mix with the
        /// next reply.
        /// </summary>
        byte[] bResponseCOM = new byte[0];
        /// <summary>
        /// Runs on the thread SerialPort uses for DataReceived, alongside the polling loop in
        /// OcitajParametreSerial or OcitajParametar. It has two modes chosen by
        /// bOcitavanjeSvihParametaraSerial: the full read waits for the 0xd5 reply and then walks
        /// indexes 0 to count-1 with 0xd1 frames, while the single read waits for one 0xd1 frame.
        /// Each valid frame resets the wait and retry counters, so the polling loop's timeout
        /// applies per frame, not to the whole read.
        /// </summary>
        private void comport_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            if (bOcitavanjeSvihParametaraSerial)
            {
                // All bytes available now are read and appended, so a frame split across several
                // events is rebuilt before it is checked; iProcitano only records how many bytes
                // the last Read returned.
                bReceivedCOM = new byte[SerijskaKom.comport.BytesToRead];
                iProcitano = SerijskaKom.comport.Read(bReceivedCOM, 0, bReceivedCOM.Length);
                bResponseCOM = DodajuBajtNiz(bResponseCOM, bReceivedCOM);
                if (bENQReading)
                {
                    // Bytes before the first 0xd5 are discarded; if no 0xd5 is present the buffer
                    // keeps growing until the polling loop clears it on a resend.
                    int iStart = -1;
                    for (int i = 0; i < bResponseCOM.Length; i++)
                    {
                        if (bResponseCOM[i] == 0xd5)
                        {
                            iStart = i;
                            break;
                        }
                    }
                    if (iStart > 0)
                    {
                        bResponseCOM = IskopirajIzNiza(bResponseCOM, iStart, bResponseCOM.Length - iStart);
                    }

                    // ValidENQ accepts exactly seven bytes, so a partial reply fails now and
                    // passes on a later event, while a buffer holding extra bytes after the frame
                    // keeps failing until a resend clears it.
                    if (iStart >= 0 && ValidENQ(bResponseCOM))
                    {
                        iBrojacCekanjaCOM = 0;
                        iBrojacPonavljanjaCOM = 0;
                        bENQReading = false;
                        // Byte 3 of the reply is the parameter count. A count of 0 leaves the
                        // handler in the per-parameter stage with nothing requested, so the
                        // polling loop uses up its retries and the read reports failure.
                        iUkupnoParametara = bResponseCOM[3];

                        if (iUkupnoParametara > 0)
                        {
                            // The arrays are reallocated as soon as the count is known, so a read
                            // that fails later still leaves parametar and bParametri resized with
                            // undecoded entries and iUkupnoParametara at the new count.
                            bParametri = new byte[iUkupnoParametara][];
                            bResponseCOM = new byte[0];
                            parametar = new Parametar[iUkupnoParametara];
                            iBrojParametraCOM = 0;
                            byte[] ulaz = new byte[0];
                            // Index 0 is requested with a 0x07 frame carrying no data; each
                            // following index is requested only after the previous reply has been
                            // accepted.
                            byte[] bSOH = SOHbyte(0x07, iBrojParametraCOM, ulaz);
                            SerijskaKom.comport.Write(bSOH, 0, bSOH.Length);

                        }                       
                    }
                } //if (bENQReading)
                else
                {
                    int iStart = -1;
                    for (int i = 0; i < bResponseCOM.Length; i++)
                    {
                        if (bResponseCOM[i] == 0xd1)
                        {
                            iStart = i;
                            break;
                        }
                    }

                    if (iStart > 0)
                    {
                        bResponseCOM = IskopirajIzNiza(bResponseCOM, iStart, bResponseCOM.Length - iStart);
                    }


                    // The count test keeps a stray 0xd1 frame from indexing bParametri before the
                    // count is known.
                    if (iStart >= 0 && ValidSOH(bResponseCOM) && iUkupnoParametara > 0)
                    {
                        iBrojacCekanjaCOM = 0;
                        iBrojacPonavljanjaCOM = 0;
                        // The payload is stored at the index that was requested; the handler does
                        // not compare it with the record's own index byte, which UcitajParametre
                        // checks later against the position.
                        byte[] bIzdvojenaVrednost = ExtractSOHData(bResponseCOM);
                        bParametri[iBrojParametraCOM] = bIzdvojenaVrednost;
                        bResponseCOM = new byte[0];


                        iBrojParametraCOM++;
                        if (iBrojParametraCOM < iUkupnoParametara)
                        {
                            byte[] ulaz = new byte[0];
                            byte[] bSOH = SOHbyte(0x07, iBrojParametraCOM, ulaz);
                            SerijskaKom.comport.Write(bSOH, 0, bSOH.Length);
                        }
                        else
                        {
                            // Setting bOcitaoCOM after the last index ends the polling loop, which
                            // then detaches the handler, closes the port and decodes.
                            bOcitaoCOM = true;

                        }
                    } //if (iStart >= 0 && ValidSOH(bResponseCOM))
                }//if(bENQReading) else ..
            } //if (bOcitavanjeSvihParametaraSerial)
            else
            {//Ocitavanje parametra koji je u bVrednostSerial
                // Single-read mode uses the same 0xd1 search and validation, stores the payload in
                // bVrednostSerial and sets bOcitaoCOM; any valid frame is accepted without
                // checking which index it answers.
                bReceivedCOM = new byte[SerijskaKom.comport.BytesToRead];
                iProcitano = SerijskaKom.comport.Read(bReceivedCOM, 0, bReceivedCOM.Length);
                bResponseCOM = DodajuBajtNiz(bResponseCOM, bReceivedCOM);

                int iStart = -1;
                for (int i = 0; i < bResponseCOM.Length; i++)
                {
                    if (bResponseCOM[i] == 0xd1)
                    {
                        iStart = i;
                        break;
                    }
                }
                if (iStart > 0)
                {
                    bResponseCOM = IskopirajIzNiza(bResponseCOM, iStart, bResponseCOM.Length - iStart);
                }
                if (iStart >= 0 && ValidSOH(bResponseCOM))
                {
                    iBrojacCekanjaCOM = 0;
                    iBrojacPonavljanjaCOM = 0;
                    bVrednostSerial = ExtractSOHData(bResponseCOM);
                    bResponseCOM = new byte[0];
                    bOcitaoCOM = true;
                }
            }
        }
        /// <summary>
        /// Payload of the last frame accepted in single-read mode, decoded afterwards by
        /// OcitajParametar.
        /// </summary>
        byte[] bVrednostSerial;
        /// <summary>
        /// Index requested in the full read's per-parameter stage, and the index the polling loop
        /// resends on a timeout.
        /// </summary>
        private int iBrojParametraCOM = 0;
        //Ocitava parametre serijskom komunikacijom.
        //Vraca true ako su svi parametri ocitani, inace false.
        private bool bOcitavanjeSvihParametaraSerial = false;
        /// <summary>
        /// Counts polls of the current window; advanced by the polling loop and reset both by the
        /// loop at the end of each window and by the handler after each valid frame.
        /// </summary>
        private int iBrojacCekanjaCOM = 0;
        /// <summary>
        /// Counts resends for the current frame; the handler resets it to 0 after each valid frame,
        /// so the retry budget is per frame.
        /// </summary>
        private int iBrojacPonavljanjaCOM = 0;
        
        /// <summary>
        /// Completion flag set by the handler and read by the polling loop to stop waiting.
        /// </summary>
        private bool bOcitaoCOM = false;


        /// <summary>
        /// Expects an open port, which OcitajParametre ensures. The handler is attached here and
        /// detached before the port is closed; detaching with a new delegate works because
        /// delegates with the same target and method compare equal. The port is closed whatever the
        /// outcome, and true is returned only when the last index arrived.
        /// </summary>
        public bool OcitajParametreSerial()
        {
            bOcitavanjeSvihParametaraSerial = true;
            bENQReading = true;

            iBrojParametraCOM = 0;
            iBrojacCekanjaCOM = 0;
            iBrojacPonavljanjaCOM = 0;
            bOcitaoCOM = false;
            bResponseCOM = new byte[0];
            SerijskaKom.comport.DataReceived += new SerialDataReceivedEventHandler(comport_DataReceived);
            // The request is a seven-byte 0xd5 frame with command 0x16, sent once here and resent
            // on each timeout while the count is still unknown.
            byte[] bENQ = ENQbyte(0x16);
            SerijskaKom.comport.Write(bENQ, 0, bENQ.Length);

            int iTimeOut = 10;
                // Each window is iSerialTimeout/10 polls; after a window with no valid frame the
                // buffer is cleared and the current stage is resent, the 0xd5 request before the
                // count is known and the 0x07 frame for the current index after it. Example: with
                // iSerialRepeat 3 a stalled frame gets four windows, the first send plus three
                // resends, and because the handler resets both counters this budget restarts for
                // every frame.
                while ((!bOcitaoCOM) && (iBrojacCekanjaCOM < CommunicationTimeout.iSerialTimeout / iTimeOut) && (iBrojacPonavljanjaCOM <= CommunicationTimeout.iSerialRepeat))
                {
                    CekanjeAlgoritam.Cekaj(iTimeOut);
                    iBrojacCekanjaCOM++;
                    if (iBrojacCekanjaCOM >= CommunicationTimeout.iSerialTimeout / iTimeOut)
                    {
                        iBrojacCekanjaCOM = 0;
                        iBrojacPonavljanjaCOM++;
                        bResponseCOM = new byte[0];
                        if (iBrojacPonavljanjaCOM > CommunicationTimeout.iSerialRepeat)
                        {
                            break;
                        }
                        else
                        {
                            if (bENQReading)
                            {
                                SerijskaKom.comport.Write(bENQ, 0, bENQ.Length);
                            }
                            else
                            {
                                byte[] ulaz = new byte[0];
                                byte[] bSOH = SOHbyte(0x07, iBrojParametraCOM, ulaz);
                                SerijskaKom.comport.Write(bSOH, 0, bSOH.Length);
                            }
                        }
                    }
                }
            
            // The handler is detached before Close, so data arriving afterwards no longer reaches
            // the shared fields.
            SerijskaKom.comport.DataReceived -= new SerialDataReceivedEventHandler(comport_DataReceived);
            SerijskaKom.comport.Close();
            if (bOcitaoCOM)
            {
                // Decoding runs only when every index was received; otherwise bNoParameters is set
                // and parametar holds whatever the handler allocated.
                UcitajParametre();
            }
            else
            {
                bNoParameters = true;
            }
            bOcitavanjeSvihParametaraSerial = false;
            return bOcitaoCOM;
        }

        /// <summary>
        /// Decodes each raw record in bParametri into parametar and does nothing when the two
        /// arrays differ in length. A record is [index, type code, name in ASCII, value bytes]: the
        /// value sits at the end, its size follows from the type code, and the name is whatever
        /// lies between. In the type code bit 0x80 marks a changeable parameter, and the low nibble
        /// is 0 for unsigned or 1 for signed numbers, or the byte count for Char[] and String. Each
        /// entry is reset first, so a record that fails the checks below stays blank with Tip "".
        /// </summary>
        public void UcitajParametre()
        {
            if (parametar.Length == bParametri.Length)
            {
                // sGrupa carries the last group name forward: a name of the form "[G]N" sets the
                // group to G and the name to N, and every later record without brackets inherits G
                // until the next bracketed name. Example: "[Net]Mask" followed by "Gate" puts both
                // Mask and Gate in group Net.
                string sGrupa = null;
                for (int i = 0; i < bParametri.Length; i++)
                {
                    byte[] bIzdvojenaVrednost = bParametri[i];

                    parametar[i].RedniBroj = i;
                    parametar[i].Grupa = sGrupa;
                    parametar[i].Ime = "";
                    parametar[i].Vrednost = "";
                    parametar[i].Promenljiv = false;
                    parametar[i].Tip = "";

                    // A record needs more than two bytes and must carry its own position as byte
                    // 0; with the index held in one byte, this match can only hold for the first
                    // 256 entries.
                    if (bIzdvojenaVrednost != null && bIzdvojenaVrednost.Length > 2 && i == bIzdvojenaVrednost[0])
                    {
                        if ((bIzdvojenaVrednost[1] == 0x00 || bIzdvojenaVrednost[1] == 0x01 || bIzdvojenaVrednost[1] == 0x80 || bIzdvojenaVrednost[1] == 0x81) && bIzdvojenaVrednost.Length >= 3)
                        {
                            // Codes 0x00/0x80 (Uchar) and 0x01/0x81 (Schar) hold one value byte,
                            // so the name runs from byte 2 to Length-2. Example: record [5, 0x81,
                            // 'A', 'b', 0x80] at position 5 gives name "Ab", value -128, Tip Schar
                            // and Promenljiv true.
                            string sImeGrupa = System.Text.Encoding.ASCII.GetString(bIzdvojenaVrednost, 2, bIzdvojenaVrednost.Length - 3);
                            if (JeGrupa(sImeGrupa))
                            {//Grupa
                                int iEndGroup = sImeGrupa.IndexOf("]");
                                // Substring(1, iEndGroup - 1) takes what lies between the
                                // brackets; "[]X" yields an empty group name and the name "X",
                                // since JeGrupa only needs ']' after position 0.
                                sGrupa = sImeGrupa.Substring(1, iEndGroup - 1);
                                parametar[i].Grupa = sGrupa;                                
                                string imeParametra = sImeGrupa.Substring(iEndGroup + 1, sImeGrupa.Length - iEndGroup - 1);
                                parametar[i].Ime = imeParametra;
                                if ((bIzdvojenaVrednost[1] % 0x10) == 0x00)
                                {
                                    parametar[i].Vrednost = bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 1].ToString();
                                }
                                else
                                {
                                    int iSignedInt = bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 1];
                                    if (iSignedInt >= 0x80)
                                    {
                                        // Bytes 0x80 to 0xFF map to -128 to -1 by subtracting 256,
                                        // e.g. 0xFE becomes -(256 - 254) = -2.
                                        iSignedInt = -(0x100 - iSignedInt);
                                        parametar[i].Vrednost = iSignedInt.ToString();
                                    }
                                    else
                                    {
                                        parametar[i].Vrednost = iSignedInt.ToString();
                                    }
                                }
                                // Dividing the type code by 0x80 gives 1 exactly when bit 7 is
                                // set, which marks the parameter as changeable.
                                if ((bIzdvojenaVrednost[1] / 0x80) == 0x00)
                                {
                                    parametar[i].Promenljiv = false;
                                }
                                else
                                {
                                    parametar[i].Promenljiv = true;
                                }
                                if ((bIzdvojenaVrednost[1] % 0x10) == 0x00)
                                {
                                    parametar[i].Tip = "Uchar";
                                }
                                else
                                {
                                    parametar[i].Tip = "Schar";
                                }
                            }
                            else
                            {//Nije grupa - ime grupe nije u porukjai perremetra
                                parametar[i].Grupa = sGrupa;                                
                                parametar[i].Ime = sImeGrupa;
                                if ((bIzdvojenaVrednost[1] % 0x10) == 0x00)
                                {
                                    parametar[i].Vrednost = bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 1].ToString();
                                }
                                else
                                {
                                    int iSignedInt = bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 1];
                                    if (iSignedInt >= 0x80)
                                    {
                                        iSignedInt = -(0x100 - iSignedInt);
                                        parametar[i].Vrednost = iSignedInt.ToString();
                                    }
                                    else
                                    {
                                        parametar[i].Vrednost = iSignedInt.ToString();
                                    }
                                }
                                if ((bIzdvojenaVrednost[1] / 0x80) == 0x00)
                                {
                                    parametar[i].Promenljiv = false;
                                }
                                else
                                {
                                    parametar[i].Promenljiv = true;
                                }
                                if ((bIzdvojenaVrednost[1] % 0x10) == 0x00)
                                {
                                    parametar[i].Tip = "Uchar";
                                }
                                else
                                {
                                    parametar[i].Tip = "Schar";
                                }
                            }
                        }
                        // Code 0x04/0x84 is an IP address with four value bytes, so the name ends
                        // six bytes before the end of the record, and the octets are printed
                        // starting from the last byte: value bytes a, b, c, d print as "d.c.b.a".
                        if ((bIzdvojenaVrednost[1] == 0x04 || bIzdvojenaVrednost[1] == 0x84) && bIzdvojenaVrednost.Length >= 6)
                        {
                            string sImeGrupa = System.Text.Encoding.ASCII.GetString(bIzdvojenaVrednost, 2, bIzdvojenaVrednost.Length - 6);
                            if (JeGrupa(sImeGrupa))
                            {
                                int iEndGroup = sImeGrupa.IndexOf("]");
                                sGrupa = sImeGrupa.Substring(1, iEndGroup - 1);
                                parametar[i].Grupa = sGrupa;                                
                                string sImeParametra = sImeGrupa.Substring(iEndGroup + 1, sImeGrupa.Length - iEndGroup - 1);
                                parametar[i].Ime = sImeParametra;

                                // Printing from the last byte first matches IzmeniVrednost, which
                                // sends the octets of "a.b.c.d" in the order d, c, b, a.
                                string s = bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 1].ToString() + "." + bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 2].ToString() + "." + bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 3].ToString() + "." + bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 4].ToString();
                                parametar[i].Vrednost = s;
                                if ((bIzdvojenaVrednost[1] / 0x80) == 0x00)
                                {
                                    parametar[i].Promenljiv = false;
                                }
                                else
                                {
                                    parametar[i].Promenljiv = true;
                                }
                                parametar[i].Tip = "IPAddress";
                            }
                            else
                            {
                                parametar[i].Grupa = sGrupa;                                
                                parametar[i].Ime = sImeGrupa;

                                string s = bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 1].ToString() + "." + bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 2].ToString() + "." + bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 3].ToString() + "." + bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 4].ToString();
                                parametar[i].Vrednost = s;
                                if ((bIzdvojenaVrednost[1] / 0x80) == 0x00)
                                {
                                    parametar[i].Promenljiv = false;
                                }
                                else
                                {
                                    parametar[i].Promenljiv = true;
                                }
                                parametar[i].Tip = "IPAddress";
                            }
                        }
                        // Codes 0x02 to 0x0F and 0x82 to 0x8F, other than the IP code, are Char[]
                        // values whose byte count is the low nibble, shown as uppercase hex.
                        // Example: code 0x83 with value bytes 0x0A 0x1B 0xFF gives "0A1BFF" and a
                        // changeable entry.
                        if (((bIzdvojenaVrednost[1] >= 0x02 && bIzdvojenaVrednost[1] <= 0x0f) || (bIzdvojenaVrednost[1] >= 0x82 && bIzdvojenaVrednost[1] <= 0x8f)) && !(bIzdvojenaVrednost[1] == 0x04) && !(bIzdvojenaVrednost[1] == 0x84))
                        {
                            // A record shorter than the value length plus the two header bytes is
                            // skipped, leaving the entry blank.
                            int iLen = bIzdvojenaVrednost[1] % 0x10;
                            if (bIzdvojenaVrednost.Length >= iLen + 2)
                            {
                                string sImeGrupa = System.Text.Encoding.ASCII.GetString(bIzdvojenaVrednost, 2, bIzdvojenaVrednost.Length - iLen - 2);
                                if (JeGrupa(sImeGrupa))
                                {
                                    int iEndGroup = sImeGrupa.IndexOf("]");
                                    sGrupa = sImeGrupa.Substring(1, iEndGroup - 1);
                                    parametar[i].Grupa = sGrupa;                                    
                                    string imeParametra = sImeGrupa.Substring(iEndGroup + 1, sImeGrupa.Length - iEndGroup - 1);
                                    parametar[i].Ime = imeParametra;

                                    string s = "";
                                    for (int iCnt = 0; iCnt < iLen; iCnt++)
                                    {
                                        s += bIzdvojenaVrednost[bIzdvojenaVrednost.Length - iLen + iCnt].ToString("X2");
                                    }
                                    parametar[i].Vrednost = s;
                                    if ((bIzdvojenaVrednost[1] / 0x80) == 0x00)
                                    {
                                        parametar[i].Promenljiv = false;
                                    }
                                    else
                                    {
                                        parametar[i].Promenljiv = true;
                                    }
                                    parametar[i].Tip = "Char[]";
                                }
                                else
                                {
                                    parametar[i].Grupa = sGrupa;                                    
                                    parametar[i].Ime = sImeGrupa;

                                    string s = "";
                                    for (int iCnt = 0; iCnt < iLen; iCnt++)
                                    {
                                        s += bIzdvojenaVrednost[bIzdvojenaVrednost.Length - iLen + iCnt].ToString("X2");
                                    }
                                    parametar[i].Vrednost = s;
                                    if ((bIzdvojenaVrednost[1] / 0x80) == 0x00)
                                    {
                                        parametar[i].Promenljiv = false;
                                    }
                                    else
                                    {
                                        parametar[i].Promenljiv = true;
                                    }
                                    parametar[i].Tip = "Char[]";
                                }
                            }
                        }
                        // Codes 0x10/0x90 (Uint) and 0x11/0x91 (Sint) hold two value bytes, high
                        // byte first. Example: 0x01 0x2C reads as 300 for Uint; for Sint the top
                        // bit of the high byte is the sign, so the same pair reads "+300" and 0x81
                        // 0x2C reads "-300". Sint text carries a leading sign even when positive,
                        // while Uint text has none.
                        if ((bIzdvojenaVrednost[1] == 0x10 || bIzdvojenaVrednost[1] == 0x11 || bIzdvojenaVrednost[1] == 0x90 || bIzdvojenaVrednost[1] == 0x91) && bIzdvojenaVrednost.Length >= 4)
                        {
                            string sImeGrupa = System.Text.Encoding.ASCII.GetString(bIzdvojenaVrednost, 2, bIzdvojenaVrednost.Length - 4);
                            if (JeGrupa(sImeGrupa))
                            {
                                int iEndGroup = sImeGrupa.IndexOf("]");
                                sGrupa = sImeGrupa.Substring(1, iEndGroup - 1);
                                parametar[i].Grupa = sGrupa;                                
                                string imeParametra = sImeGrupa.Substring(iEndGroup + 1, sImeGrupa.Length - iEndGroup - 1);
                                parametar[i].Ime = imeParametra;
                                if ((bIzdvojenaVrednost[1] % 0x10) == 0x00)
                                {
                                    int uUintValue = (bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 2] * 0x100 + bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 1]);
                                    parametar[i].Vrednost = uUintValue.ToString();
                                }
                                else
                                {
                                    // This branch reads sign and magnitude: 0x80 0x05 gives "-5"
                                    // and 0x00 0x05 gives "+5".
                                    int iSignedInt = (bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 2] & 0x7F) * 0x100 + bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 1];
                                    if (bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 2] >= 0x80)
                                    {
                                        parametar[i].Vrednost = "-" + iSignedInt.ToString();
                                    }
                                    else
                                    {
                                        parametar[i].Vrednost = "+" + iSignedInt.ToString();
                                    }
                                }
                                if ((bIzdvojenaVrednost[1] / 0x80) == 0x00)
                                {
                                    parametar[i].Promenljiv = false;
                                }
                                else
                                {
                                    parametar[i].Promenljiv = true;
                                }
                                if ((bIzdvojenaVrednost[1] % 0x10) == 0x00)
                                {
                                    parametar[i].Tip = "Uint";
                                }
                                else
                                {
                                    parametar[i].Tip = "Sint";
                                }
                            }
                            else
                            {//Nije grupa - ime grupe nije u porukjai perremetra
                                parametar[i].Grupa = sGrupa;                                
                                parametar[i].Ime = sImeGrupa;
                                if ((bIzdvojenaVrednost[1] % 0x10) == 0x00)
                                {
                                    int uUintValue = (bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 2] * 0x100 + bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 1]);
                                    parametar[i].Vrednost = uUintValue.ToString();
                                }
                                else
                                {
                                    // 0128 is the decimal literal 128 in C#, the same value as
                                    // 0x80, so iSiFlag is either 0 or 0x80.
                                    byte MSBmaska = 127;
                                    byte MSB = 0128;
                                    int iSignedInt = (bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 2] & MSBmaska) * 0x100 + bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 1];
                                    int iSiFlag = (bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 2] & MSB);
                                    string sVrednost = null;
                                    if (iSiFlag == 0x80)
                                    {
                                        sVrednost = "-" + iSignedInt.ToString();
                                    }
                                    else
                                    {
                                        sVrednost = "+" + iSignedInt.ToString();
                                    }
                                    parametar[i].Vrednost = sVrednost;
                                }
                                if ((bIzdvojenaVrednost[1] / 0x80) == 0x00)
                                {
                                    parametar[i].Promenljiv = false;
                                }
                                else
                                {
                                    parametar[i].Promenljiv = true;
                                }
                                if ((bIzdvojenaVrednost[1] % 0x10) == 0x00)
                                {
                                    parametar[i].Tip = "Uint";
                                }
                                else
                                {
                                    parametar[i].Tip = "Sint";
                                }
                            }
                        }
                        // Codes 0x20/0xA0 (Ulong) and 0x21/0xA1 (Slong) hold four value bytes,
                        // high byte first, summed as a long so the top byte cannot overflow.
                        // Example: 0x00 0x01 0x00 0x00 gives 65536; for Slong, 0xFF 0xFF 0xFF 0xFE
                        // gives 4294967294, which is at least 0x80000000 and so becomes -2.
                        if ((bIzdvojenaVrednost[1] == 0x20 || bIzdvojenaVrednost[1] == 0x21 || bIzdvojenaVrednost[1] == 0xA0 || bIzdvojenaVrednost[1] == 0xA1) && bIzdvojenaVrednost.Length >= 6)
                        {
                            string sImeGrupa = System.Text.Encoding.ASCII.GetString(bIzdvojenaVrednost, 2, bIzdvojenaVrednost.Length - 6);
                            if (JeGrupa(sImeGrupa))
                            {
                                int iEndGroup = sImeGrupa.IndexOf("]");
                                sGrupa = sImeGrupa.Substring(1, iEndGroup - 1);
                                parametar[i].Grupa = sGrupa;                                
                                string sImeParametra = sImeGrupa.Substring(iEndGroup + 1, sImeGrupa.Length - iEndGroup - 1);
                                parametar[i].Ime = sImeParametra;
                                if ((bIzdvojenaVrednost[1] % 0x10) == 0x00)
                                {
                                    long uUintValue = ((long)bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 4] * 0x1000000 + bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 3] * 0x10000 + bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 2] * 0x100 + bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 1]);
                                    parametar[i].Vrednost = uUintValue.ToString();
                                }
                                else
                                {
                                    long iSignedInt = ((long)bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 4] * 0x1000000 + bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 3] * 0x10000 + bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 2] * 0x100 + bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 1]);
                                    if (iSignedInt >= 0x80000000)
                                    {
                                        iSignedInt = -(0x100000000 - iSignedInt);
                                        parametar[i].Vrednost = iSignedInt.ToString();
                                    }
                                    else
                                    {
                                        parametar[i].Vrednost = iSignedInt.ToString();
                                    }
                                }
                                if ((bIzdvojenaVrednost[1] / 0x80) == 0x00)
                                {
                                    parametar[i].Promenljiv = false;
                                }
                                else
                                {
                                    parametar[i].Promenljiv = true;
                                }
                                if ((bIzdvojenaVrednost[1] % 0x10) == 0x00)
                                {
                                    parametar[i].Tip = "Ulong";
                                }
                                else
                                {
                                    parametar[i].Tip = "Slong";
                                }
                            }
                            else
                            {//Nije grupa - ime grupe nije u porukjai perremetra
                                parametar[i].Grupa = sGrupa;                                
                                parametar[i].Ime = sImeGrupa;
                                if ((bIzdvojenaVrednost[1] % 0x10) == 0x00)
                                {
                                    long uUintValue = ((long)bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 4] * 0x1000000 + bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 3] * 0x10000 + bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 2] * 0x100 + bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 1]);
                                    parametar[i].Vrednost = uUintValue.ToString();
                                }
                                else
                                {
                                    long iSignedInt = ((long)bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 4] * 0x1000000 + bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 3] * 0x10000 + bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 2] * 0x100 + bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 1]);
                                    if (iSignedInt >= 0x80000000)
                                    {
                                        iSignedInt = -(0x100000000 - iSignedInt);
                                        parametar[i].Vrednost = iSignedInt.ToString();
                                    }
                                    else
                                    {
                                        parametar[i].Vrednost = iSignedInt.ToString();
                                    }
                                }
                                if ((bIzdvojenaVrednost[1] / 0x80) == 0x00)
                                {
                                    parametar[i].Promenljiv = false;
                                }
                                else
                                {
                                    parametar[i].Promenljiv = true;
                                }
                                if ((bIzdvojenaVrednost[1] % 0x10) == 0x00)
                                {
                                    parametar[i].Tip = "Ulong";
                                }
                                else
                                {
                                    parametar[i].Tip = "Slong";
                                }
                            }
                        }
                        // Codes 0x31 to 0x3F and 0xB1 to 0xBF are ASCII strings whose length is
                        // the code minus 0x30 or 0xB0, taken from the end of the record. Example:
                        // code 0xB3 with trailing bytes 'a', 'b', 'c' gives "abc" and a changeable
                        // entry. Codes 0x30 and 0xB0 match no branch and leave the entry blank.
                        if (((bIzdvojenaVrednost[1] > 0x30 && bIzdvojenaVrednost[1] < 0x40) || (bIzdvojenaVrednost[1] > 0xB0) && (bIzdvojenaVrednost[1] < 0xC0)))
                        {
                            int iLen = 0;
                            if (bIzdvojenaVrednost[1] < 0x40)
                            {
                                iLen = bIzdvojenaVrednost[1] - 0x30;
                            }
                            else
                            {
                                iLen = bIzdvojenaVrednost[1] - 0xB0;
                            }
                            if (bIzdvojenaVrednost.Length >= iLen + 2)
                            {
                                string sImeGrupa = System.Text.Encoding.ASCII.GetString(bIzdvojenaVrednost, 2, bIzdvojenaVrednost.Length - 2 - iLen);
                                if (JeGrupa(sImeGrupa))
                                {
                                    int iEndGroup = sImeGrupa.IndexOf("]");
                                    sGrupa = sImeGrupa.Substring(1, iEndGroup - 1);
                                    parametar[i].Grupa = sGrupa;                                    
                                    string imeParametra = sImeGrupa.Substring(iEndGroup + 1, sImeGrupa.Length - iEndGroup - 1);
                                    parametar[i].Ime = imeParametra;
                                    string strVrednost = System.Text.Encoding.ASCII.GetString(bIzdvojenaVrednost, bIzdvojenaVrednost.Length - iLen, iLen);
                                    parametar[i].Vrednost = strVrednost;
                                    if ((bIzdvojenaVrednost[1] / 0x80) == 0x00)
                                    {
                                        parametar[i].Promenljiv = false;
                                    }
                                    else
                                    {
                                        parametar[i].Promenljiv = true;
                                    }
                                    parametar[i].Tip = "String";
                                }
                                else
                                {
                                    parametar[i].Grupa = sGrupa;                                    
                                    parametar[i].Ime = sImeGrupa;
                                    string strVrednost = System.Text.Encoding.ASCII.GetString(bIzdvojenaVrednost, bIzdvojenaVrednost.Length - iLen, iLen);
                                    parametar[i].Vrednost = strVrednost;
                                    if ((bIzdvojenaVrednost[1] / 0x80) == 0x00)
                                    {
                                        parametar[i].Promenljiv = false;
                                    }
                                    else
                                    {
                                        parametar[i].Promenljiv = true;
                                    }
                                    parametar[i].Tip = "String";
                                }
                            }
                        }
                        // Codes 0x40/0xC0 hold six BCD bytes for year, month, day, hour, minute
                        // and second, each printed as its two nibbles. Example: byte 0x59 prints
                        // "59", and the text has the form "YY.MM.DD  HH:MM:SS" with two spaces
                        // between date and time. A nibble above 9 prints as two digits, so 0x3A
                        // gives "310".
                        if ((bIzdvojenaVrednost[1] == 0x40 || bIzdvojenaVrednost[1] == 0xC0) && bIzdvojenaVrednost.Length >= 8)
                        {
                            string sImeGrupa = System.Text.Encoding.ASCII.GetString(bIzdvojenaVrednost, 2, bIzdvojenaVrednost.Length - 8);
                            if (JeGrupa(sImeGrupa))
                            {
                                int iEndGroup = sImeGrupa.IndexOf("]");
                                sGrupa = sImeGrupa.Substring(1, iEndGroup - 1);
                                parametar[i].Grupa = sGrupa;                                
                                string sImeParametra = sImeGrupa.Substring(iEndGroup + 1, sImeGrupa.Length - iEndGroup - 1);
                                parametar[i].Ime = sImeParametra;

                                string YY = (bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 6] / 0x10).ToString() + (bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 6] % 0x10).ToString();
                                string MM = (bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 5] / 0x10).ToString() + (bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 5] % 0x10).ToString();
                                string DD = (bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 4] / 0x10).ToString() + (bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 4] % 0x10).ToString();
                                string HH = (bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 3] / 0x10).ToString() + (bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 3] % 0x10).ToString();
                                string Minutes = (bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 2] / 0x10).ToString() + (bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 2] % 0x10).ToString();
                                string Seconds = (bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 1] / 0x10).ToString() + (bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 1] % 0x10).ToString();

                                string s = YY + "." + MM + "." + DD + "  " + HH + ":" + Minutes + ":" + Seconds;
                                parametar[i].Vrednost = s;
                                if ((bIzdvojenaVrednost[1] / 0x80) == 0x00)
                                {
                                    parametar[i].Promenljiv = false;
                                }
                                else
                                {
                                    parametar[i].Promenljiv = true;
                                }
                                parametar[i].Tip = "Time";
                            }
                            else
                            {
                                parametar[i].Grupa = sGrupa;                                
                                parametar[i].Ime = sImeGrupa;

                                string YY = (bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 6] / 0x10).ToString() + (bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 6] % 0x10).ToString();
                                string MM = (bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 5] / 0x10).ToString() + (bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 5] % 0x10).ToString();
                                string DD = (bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 4] / 0x10).ToString() + (bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 4] % 0x10).ToString();
                                string HH = (bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 3] / 0x10).ToString() + (bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 3] % 0x10).ToString();
                                string Minutes = (bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 2] / 0x10).ToString() + (bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 2] % 0x10).ToString();
                                string Seconds = (bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 1] / 0x10).ToString() + (bIzdvojenaVrednost[bIzdvojenaVrednost.Length - 1] % 0x10).ToString();

                                string s = YY + "." + MM + "." + DD + "  " + HH + ":" + Minutes + ":" + Seconds;
                                parametar[i].Vrednost = s;
                                if ((bIzdvojenaVrednost[1] / 0x80) == 0x00)
                                {
                                    parametar[i].Promenljiv = false;
                                }
                                else
                                {
                                    parametar[i].Promenljiv = true;
                                }
                                parametar[i].Tip = "Time";
                            }
                        }
                    }
                }
            }
        }

        //Pravi ENQ bajt niz. Kao ulaz komanda ocitavanja - upisivanja
        private byte[] ENQbyte(int komanda)
        {
            // Builds a seven-byte request: 0xd5, 0x01, the command, three zero bytes, and a check
            // byte equal to the low seven bits of the sum of the first six. Example: for command
            // 0x16 the sum is 0xd5 + 0x01 + 0x16 = 0xEC, and 0xEC & 0x7F = 0x6C.
            byte[] b = new byte[7];
            b[0] = 0xd5;
            b[1] = 0x01;
            b[2] = (byte)komanda;
            b[3] = 0x00;
            b[4] = 0x00;
            b[5] = 0x00;

            byte s = 0;
            for (int i = 0; i < 6; i++)
            {
                s += b[i];
            }
            // The byte accumulator wraps modulo 256 before masking, which leaves the same seven
            // bits as the int sum masked in ValidENQ.
            s = (byte)(s & (0xff >> 1));
            b[6] = s;
            return b;

        }

        //Proverava da li je bajt niz ENQ.  Vraca true ako jeste.  Vraca false ako nije.
        private bool ValidENQ(byte[] ulaz)
        {
            bool bValid = true;
            // The reply must be exactly seven bytes starting with 0xd5, and its last byte must
            // equal the low seven bits of the sum of the other six; anything else, including a
            // longer buffer that contains a valid frame, is rejected.
            if (ulaz.Length == 7 && ulaz[0] == 0xd5)
            {
                int iSum = 0;
                for (int i = 0; i < ulaz.Length - 1; i++)
                {
                    iSum += ulaz[i];
                }
                iSum = (byte)(iSum & (0xff >> 1));
                int iControl = ulaz[ulaz.Length - 1];
                if (iSum != iControl)
                {
                    bValid = false;
                }
            }
            else
            {
                bValid = false;
            }

            return bValid;

        }


        //Pravi SOH bajt niz. Kao ulaz komanda ocitavanja - upisivanja, broj parametra i podaci
        private byte[] SOHbyte(int komanda, int brojparametra, byte[] ulaz)
        {
            // Frame layout: 0xd1, 0x01, command, data length as two bytes high first, parameter
            // index as two bytes high first, the data, then a 16-bit sum of all earlier bytes,
            // high byte first; the total length is the data length plus 9. Example: reading index
            // 3 gives d1 01 07 00 00 00 03 followed by 00 DC, since 209 + 1 + 7 + 3 = 220.
            byte[] b = new byte[ulaz.Length + 9];
            b[0] = 0xd1;
            b[1] = 0x01;
            b[2] = (byte)komanda;
            b[3] = (byte)(ulaz.Length / 256);
            b[4] = (byte)(ulaz.Length % 256);
            b[5] = (byte)(brojparametra / 256);
            b[6] = (byte)(brojparametra % 256);
            for (int i = 0; i < ulaz.Length; i++)
            {
                b[i + 7] = ulaz[i];
            }
            int Sum = 0;
            for (int i = 0; i < b.Length - 2; i++)
            {
                Sum += b[i];
            }
            // The sum is reduced modulo 65536 so it fits the two check bytes, the same reduction
            // ValidSOH applies.
            Sum = Sum % 65536;
            b[b.Length - 2] = (byte)(Sum / 256);
            b[b.Length - 1] = (byte)(Sum % 256);
            return b;
        }

        //Proverava da li je SOH komanda.  Vraca true ako jeste.  Vraca false 
        //ako nije.
        private bool ValidSOH(byte[] ulaz)
        {
            bool bValid = true;
            // A frame is accepted only when it has at least nine bytes, starts with 0xd1, declares
            // a data length equal to Length - 9 and has a matching 16-bit check; surplus trailing
            // bytes break the length test.
            if (ulaz.Length >= 9 && ulaz[0] == 0xd1)
            {
                int iLen = ulaz[3] * 0x100 + ulaz[4];
                if (iLen == ulaz.Length - 9)
                {
                    int iSum = 0;
                    for (int i = 0; i < ulaz.Length - 2; i++)
                    {
                        iSum += ulaz[i];
                    }
                    int iControl = ulaz[ulaz.Length - 2] * 0x100 + ulaz[ulaz.Length - 1];
                    iSum = iSum % 65536;
                    if (iSum != iControl)
                    {
                        bValid = false;
                    }
                }
                else
                {
                    bValid = false;
                }
            }
            else
            {
                bValid = false;
            }

            return bValid;
        }

        //Izdvaja podatke iz SOH komande.
        private byte[] ExtractSOHData(byte[] ulaz)
        {
            // Returns the data bytes between the seven-byte header and the two check bytes; it
            // assumes the frame already passed ValidSOH, since fewer than nine bytes would make
            // the array size negative and throw.
            byte[] mem = new byte[ulaz.Length - 9];
            for (int i = 0; i < mem.Length; i++)
            {
                mem[i] = ulaz[i + 7];
            }

            return mem;
        }

        /**********************************
         * Parametri interface serijske i ethernet komunikacije
         * ********************************/

        //Metode varijable i konstante

        public bool bNoParameters = false;
        /// <summary>
        /// Set only by an ethernet write whose acknowledgement is not the single byte 0; the serial
        /// write path does not set it.
        /// </summary>
        public bool bParameterCouldNotBeChanged = false;
        public bool bAnswerNotValid = false;
        public bool bComPortAlreadyUsed = false;
        public bool bCantOpenPort = false;
        /// <summary>
        /// Set by the full ethernet read and by the ethernet write when a UdpClient cannot be
        /// created or bound.
        /// </summary>
        public bool bCantOpenSocket = false;
        /// <summary>
        /// Set only by OcitajParametreEthernet when no usable local address was found.
        /// </summary>
        public bool bNoActiveEthernetInterface = false;
        /// <summary>
        /// When true, a serial write skips the read-back through OcitajParametar, so the stored
        /// value stays as it was decoded before the write.
        /// </summary>
        public bool bOneWireCommunication;


        /**********************************
        * Metode za rad sa parametrima
        * ********************************/
        //Vraca vrednost parametra ciji je ime dato kao ulazni parametar
        public String VrednostParametra(String sIme)
        {
            // Returns the value of the first entry whose name matches exactly (ordinal,
            // case-sensitive), or null when none does; a name repeated in several groups yields
            // the first group's value.
            String sVrednost = null;
            for (int iCnt = 0; iCnt < parametar.Length; iCnt++)
            {
                if (parametar[iCnt].Ime == sIme)
                {
                    sVrednost = parametar[iCnt].Vrednost;
                    break;
                }
            }
            return sVrednost;
        }

        /// <summary>
        /// Requires both name and group to match; records decoded before any bracketed name have a
        /// null group, so they match only when sGrupa is null.
        /// </summary>
        public String VrednostParametra(String sIme, String sGrupa)
        {
            String sVrednost = null;
            for (int iCnt = 0; iCnt < parametar.Length; iCnt++)
            {
                if (parametar[iCnt].Ime == sIme && parametar[iCnt].Grupa == sGrupa)
                {
                    sVrednost = parametar[iCnt].Vrednost;
                    break;
                }
            }
            return sVrednost;
        }

        /// <summary>
        /// Starts the search at iStartIndex, which lets callers step past earlier entries with the
        /// same name; a negative start throws IndexOutOfRangeException, unlike RedniBrojParametra,
        /// which clamps it to 0.
        /// </summary>
        public String VrednostParametra(String sIme, int iStartIndex)
        {
            String sVrednost = null;
            for (int iCnt = iStartIndex; iCnt < parametar.Length; iCnt++)
            {
                if (parametar[iCnt].Ime == sIme)
                {
                    sVrednost = parametar[iCnt].Vrednost;
                    break;
                }
            }
            return sVrednost;
        }

        /// <summary>
        /// Scans the whole array without stopping, so it returns the last entry with that
        /// RedniBroj; since both loaders set RedniBroj to the position, this is the entry at index
        /// iRbr, or null when iRbr is out of range.
        /// </summary>
        public String VrednostParametra(int iRbr)
        {
            String sVrednost = null;
            for (int iCnt = 0; iCnt < parametar.Length; iCnt++)
            {
                if (parametar[iCnt].RedniBroj == iRbr)
                {
                    sVrednost = parametar[iCnt].Vrednost;
                }
            }
            return sVrednost;
        }

        /// <summary>
        /// Returns the name of the first entry with that RedniBroj, or null when none has it.
        /// </summary>
        public String ImeParametra(int iRbr)
        {
            String sIme = null;
            for (int iCnt = 0; iCnt < parametar.Length; iCnt++)
            {
                if (parametar[iCnt].RedniBroj == iRbr)
                {
                    sIme = parametar[iCnt].Ime;
                    break;
                }
            }
            return sIme;
        }

        //Vraca redni broj parametra ciji je ime dato kao ulazni parametar
        public int RedniBrojParametra(String sIme)
        {
            // Returns the array position of the first exact name match, or -1; IzmeniVrednost
            // treats -1 as nothing to write.
            int iRedniBroj = -1;
            for (int iCnt = 0; iCnt < parametar.Length; iCnt++)
            {
                if (parametar[iCnt].Ime == sIme)
                {
                    iRedniBroj = iCnt;
                    break;
                }
            }
            return iRedniBroj;
        }

        /// <summary>
        /// Same search, but the group must match as well; the three-argument IzmeniVrednost
        /// resolves its index through this overload.
        /// </summary>
        public int RedniBrojParametra(String sIme, String sGrupa)
        {
            int iRedniBroj = -1;
            for (int iCnt = 0; iCnt < parametar.Length; iCnt++)
            {
                if (parametar[iCnt].Ime == sIme && parametar[iCnt].Grupa == sGrupa)
                {
                    iRedniBroj = iCnt;
                    break;
                }
            }
            return iRedniBroj;
        }

        public int RedniBrojParametra(String sIme, int iStartIndex)
        {
            int iRedniBroj = -1;
            // Math.Max clamps a negative start to 0.
            for (int iCnt = Math.Max(0, iStartIndex); iCnt < parametar.Length; iCnt++)
            {
                if (parametar[iCnt].Ime == sIme)
                {
                    iRedniBroj = iCnt;
                    break;
                }
            }
            return iRedniBroj;
        }

        //Vraca ukupan broj parametara koliko ih je ocitano
        public int UkupnoParametara()
        {
            // Returns the count from the last device reply or from loadFromV2; a read that failed
            // before any count arrived leaves the previous value.
            return iUkupnoParametara;
        }

        private int iUkupnoParametara = 0;
        /// <summary>
        /// One raw record per index, as returned by the device without frame headers; an entry is
        /// empty or null when its index got no answer.
        /// </summary>
        private byte[][] bParametri = new byte[0][];
        private int iProcitano = 0;

        //Vraca niz od 4 bajta iz stringa "iii.iii.iii.iii".
        private byte[] AdressToByteArray(string s)
        {
            // Returns four zero bytes when the text is not a valid address; otherwise it parses
            // the text before each of the first three dots and the rest after them, so "a.b.c.d"
            // becomes [a, b, c, d].
            byte[] bArray = new byte[4];
            if (IsValidIP(s))
            {
                int i = 0;
                int j = 0;
                for (int octet = 0; octet < 3; octet++)
                {
                    string line = s.Substring(i);
                    j = line.IndexOf(".");
                    // s.Substring(i, j) is correct because j was measured in line, which starts at
                    // position i of s.
                    string s3 = s.Substring(i, j);
                    bArray[octet] = byte.Parse(s3);
                    i += j + 1;
                }
                string line2 = s.Substring(i);
                bArray[3] = byte.Parse(line2);
            }
            return bArray;
        }

        //Checks whether a String is a valid IP address or not
        public bool IsValidIP(string addr)
        {
            // The first octet must be 1 to 255 and the other three 0 to 255; a first octet of 0,
            // or any octet written with a leading zero, fails the match.
            string rxIP = @"^([1-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])"
                + @"(\.([0-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])){3}$";
            System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(rxIP);

            bool isOk = false;
            // The empty string is rejected before matching; a null argument reaches Regex.IsMatch,
            // which throws ArgumentNullException.
            if (addr == "")
            {
                isOk = false;
            }
            else
            {
                isOk = r.IsMatch(addr, 0);
            }
            return isOk;
        }




        /********************
         * Izmena parametara
         ********************/

        public bool IzmeniVrednost(String sIme, String sVrednost)
        {
            // Resolves the first entry with this name; an unknown name returns false without
            // sending anything.
            int iRbr = RedniBrojParametra(sIme);
            bool bVrednostIzmenjena = false;
            if (iRbr >= 0)
            {
                bVrednostIzmenjena = IzmeniVrednost(iRbr, sVrednost);
            }
            return bVrednostIzmenjena;
        }

        public bool IzmeniVrednost(String sIme, String sGrupa, String sVrednost)
        {
            int iRbr = RedniBrojParametra(sIme, sGrupa);
            bool bVrednostIzmenjena = false;
            if (iRbr >= 0)
            {
                bVrednostIzmenjena = IzmeniVrednost(iRbr, sVrednost);
            }
            return bVrednostIzmenjena;
        }

        //-bVrednostIzmenjena-  true ako je uspela izmena vrednosti, false ako nije
        public bool IzmeniVrednost(int iBrParametra, String sVrednost)
        {
            // The result is overwritten by the parse outcome below, so it starts from whether the
            // value could be encoded for its Tip. An entry with any other Tip, such as "" from a
            // record that failed decoding, leaves b null and returns false.
            bool bVrednostIzmenjena = true;
            bool bSuccesseParse = false;
            Byte[] b = null;

            // Uchar accepts 0 to 255 and Schar -128 to 127, each encoded as one byte; a negative
            // Schar is cast in the default unchecked context, so -2 becomes 0xFE.
            if (parametar[iBrParametra].Tip == "Uchar" | parametar[iBrParametra].Tip == "Schar")
            {
                int iConvTemp = 0;
                bSuccesseParse = Int32.TryParse(sVrednost, out iConvTemp);
                if (parametar[iBrParametra].Tip == "Uchar" && ((iConvTemp > 0xFF) | (iConvTemp < 0x00)))
                {
                    bSuccesseParse = false;
                }
                if (parametar[iBrParametra].Tip == "Schar" && ((iConvTemp > 127) | (iConvTemp < -128)))
                {
                    bSuccesseParse = false;
                }
                if (bSuccesseParse)
                {
                    b = new Byte[1];
                    b[0] = (byte)iConvTemp;
                }

            }
            // Uint accepts 0 to 65535 and Sint -32768 to 32767, sent as two bytes high first.
            // Non-negative values are split plainly, e.g. 300 as 0x01 0x2C; negative Sint values
            // use sign and magnitude, so -300 becomes 0x81 0x2C, matching the decoder.
            if (parametar[iBrParametra].Tip == "Uint" | parametar[iBrParametra].Tip == "Sint")
            {
                int iConvTemp = 0;
                bool bPositiv = true; ;
                bSuccesseParse = Int32.TryParse(sVrednost, out iConvTemp);
                if (parametar[iBrParametra].Tip == "Uint" && ((iConvTemp > 0xFFFF) | (iConvTemp < 0x0000)))
                {
                    bSuccesseParse = false;
                }
                if (parametar[iBrParametra].Tip == "Sint")
                {
                    if ((iConvTemp > 32767) | (iConvTemp < -32768))
                    {
                        bSuccesseParse = false;
                    }
                    if (iConvTemp < 0)
                    {
                        bPositiv = false;
                    }
                }

                if (bSuccesseParse && bPositiv != false)
                {
                    b = new Byte[2];
                    b[0] = (byte)(Int32.Parse(sVrednost) / 0x100);
                    b[1] = (byte)(Int32.Parse(sVrednost) % 0x100);

                }
                else if (bSuccesseParse)
                {
                    byte MSB = 0x80;
                    b = new Byte[2];
                    int iConvInt = Int32.Parse(sVrednost);
                    iConvInt = Math.Abs(iConvInt);
                    byte MSBvr = (byte)(iConvInt / 0x100);
                    b[1] = (byte)(iConvInt % 0x100);

                    b[0] = (byte)(MSBvr | MSB);
                }

            }
            // Both Ulong and Slong are parsed as Int32, so Ulong accepts only 0 to 2147483647; the
            // value goes out as four bytes, high first, in two's complement, e.g. 65536 as 00 01
            // 00 00 and -2 as FF FF FF FE.
            if (parametar[iBrParametra].Tip == "Ulong" | parametar[iBrParametra].Tip == "Slong")
            {
                int iConvTemp = 0;
                bSuccesseParse = Int32.TryParse(sVrednost, out iConvTemp);
                if (parametar[iBrParametra].Tip == "Ulong" && iConvTemp < 0x00)
                {
                    bSuccesseParse = false;
                }
                if (parametar[iBrParametra].Tip == "Slong" && ((iConvTemp > Int32.MaxValue) | (iConvTemp < Int32.MinValue)))
                {
                    bSuccesseParse = false;
                }

                if (bSuccesseParse)
                {
                    b = new Byte[4];
                    b[0] = (byte)(Int32.Parse(sVrednost) >> 24);
                    b[1] = (byte)(Int32.Parse(sVrednost) >> 16);
                    b[2] = (byte)(Int32.Parse(sVrednost) >> 8);
                    b[3] = (byte)Int32.Parse(sVrednost);
                }

            }
            // An empty string is not sent. The text is encoded as ASCII, where .NET replaces
            // characters outside ASCII with '?', and a terminating 0 byte is appended unless the
            // text already ends with one.
            if (parametar[iBrParametra].Tip == "String" && sVrednost.Length > 0)
            {
                b = System.Text.Encoding.ASCII.GetBytes(sVrednost);
                if (b[b.Length - 1] != Convert.ToByte('\0'))
                {
                    byte[] bOstalo = System.Text.Encoding.ASCII.GetBytes(sVrednost);
                    byte[] bTemp = new byte[bOstalo.Length + 1];
                    bOstalo.CopyTo(bTemp, 0);
                    bTemp[bTemp.Length - 1] = Convert.ToByte('\0');
                    b = bTemp;
                    bSuccesseParse = true;
                }

                bSuccesseParse = true;

            }
            // The text is read at fixed positions, two characters each: year at 0, month at 3, day
            // at 6, hour at 11, minutes at 14 and seconds at 17, so a string shorter than 19
            // characters throws ArgumentOutOfRangeException. Each pair is packed as BCD, e.g. 59
            // becomes 0x59, and the first failed parse stops the chain so nothing is sent.
            if (parametar[iBrParametra].Tip == "Time")
            {
                string sYY = sVrednost.Substring(0, 2);
                string sMM = sVrednost.Substring(3, 2);
                string sDD = sVrednost.Substring(6, 2);

                string sHH = sVrednost.Substring(11, 2);
                string sMinutes = sVrednost.Substring(14, 2);
                string sSeconds = sVrednost.Substring(17, 2);

                b = new Byte[6];
                byte iConvTemp = 0;
                bSuccesseParse = byte.TryParse(sYY, out iConvTemp);
                if (bSuccesseParse)
                {
                    b[0] = (byte)(iConvTemp / 10 * 0x10 + iConvTemp % 10);
                    bSuccesseParse = byte.TryParse(sMM, out iConvTemp);
                    if (bSuccesseParse)
                    {
                        b[1] = (byte)(iConvTemp / 10 * 0x10 + iConvTemp % 10);
                        bSuccesseParse = byte.TryParse(sDD, out iConvTemp);
                        if (bSuccesseParse)
                        {
                            b[2] = (byte)(iConvTemp / 10 * 0x10 + iConvTemp % 10);
                            bSuccesseParse = byte.TryParse(sHH, out iConvTemp);
                            if (bSuccesseParse)
                            {
                                b[3] = (byte)(iConvTemp / 10 * 0x10 + iConvTemp % 10);
                                bSuccesseParse = byte.TryParse(sMinutes, out iConvTemp);
                                if (bSuccesseParse)
                                {
                                    b[4] = (byte)(iConvTemp / 10 * 0x10 + iConvTemp % 10);
                                    bSuccesseParse = byte.TryParse(sSeconds, out iConvTemp);
                                    if (bSuccesseParse)
                                    {
                                        b[5] = (byte)(iConvTemp / 10 * 0x10 + iConvTemp % 10);
                                        bSuccesseParse = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The text must be an even number of hex digits, spaces ignored; e.g. "0A 1B" becomes
            // 0x0A 0x1B.
            if (parametar[iBrParametra].Tip == "Char[]")
            {
                b = HexStringToByteArray(sVrednost);
                if (b != null)
                {
                    bSuccesseParse = true;
                }

            }
            // An address that fails IsValidIP leaves b null and nothing is sent; a valid one is
            // reversed, so "a.b.c.d" goes out as d, c, b, a.
            if (parametar[iBrParametra].Tip == "IPAddress" && IsValidIP(sVrednost))
            {
                byte[] bAdressByteArray;

                bAdressByteArray = AdressToByteArray(sVrednost);
                b = new Byte[bAdressByteArray.Length];

                for (int iCnt = 0; iCnt < b.Length; iCnt++)
                {
                    b[iCnt] = bAdressByteArray[b.Length - 1 - iCnt];
                }

                if (b != null)
                {
                    bSuccesseParse = true;
                }

            }
            // Only an encoded value is sent; from here on the result can only change from true to
            // false.
            bVrednostIzmenjena = bSuccesseParse;
            if (bSuccesseParse)
            {
                if (Properties.Settings.Default.bEthernet)
                {
                    // Ethernet write datagram: the ASCII letter W, the index as one byte, then the
                    // encoded value, sent to port 51800.
                    Byte[] bSend = new byte[b.Length + 2];
                    bSend[0] = (byte)('W');
                    bSend[1] = (byte)iBrParametra;

                    b.CopyTo(bSend, 2);
                    if (ViseMreznihInterfejsa)
                    {
                        //the IP Port of the host
                        iphost = new IPEndPoint(IPAddress.Parse(HostIPAddress), 0);
                    }

                    // A socket that cannot be created or bound sets bCantOpenSocket and the write
                    // returns false without sending.
                    bool bCreatingSocketOK = true;
                    try
                    {
                        if (ViseMreznihInterfejsa)
                        {
                            udpWritePar = new UdpClient(iphost);
                        }
                        else
                        {
                            udpWritePar = new UdpClient();
                        }
                    }
                    catch
                    {
                        bCreatingSocketOK = false;
                        bCantOpenSocket = true;
                    }

                    if (bCreatingSocketOK)
                    {
                        udpWritePar.Send(bSend, bSend.Length, DeviceIPAddress, 51800);

                        // One fixed wait and then one check for a reply: 30 plus 50 for each byte
                        // sent, so a Uint write of four bytes waits 30 + 50 × 4 = 230 units of
                        // CekanjeAlgoritam.Cekaj. There is no resend, so an acknowledgement
                        // arriving later counts as failure and sets no flag.
                        CekanjeAlgoritam.Cekaj(iPocetnoCekanjeNakonIzmeneVrednostiParametra + iCekanjeNakonIzmeneVrednostiParametraPoBajtu * bSend.Length);
                        IPEndPoint endpointWritePar = null;
                        if (udpWritePar.Available > 0)
                        {
                            byte[] bReceiveWritePar = udpWritePar.Receive(ref endpointWritePar);
                            // Only a reply of exactly one zero byte counts as accepted; the value
                            // is then read back with OcitajParametar so parametar shows what the
                            // device stored, but the read-back does not change the return value.
                            if (bReceiveWritePar.Length == 1 && bReceiveWritePar[0] == 0)
                            {
                                OcitajParametar(iBrParametra);
                            }
                            else
                            {
                                bVrednostIzmenjena = false;
                                bParameterCouldNotBeChanged = true;                                
                            }
                        } //if (udpWritePar.Available > 0)
                        else
                        {
                            bVrednostIzmenjena = false;
                        }
                    }
                    else
                    {
                        bVrednostIzmenjena = false;
                    }
                }
                else //if (Properties.Settings.Default.bEthernet)
                {
                    // Same port set-up as OcitajParametre; a port that cannot be opened sets
                    // bComPortAlreadyUsed and the write returns false.
                    if (!SerijskaKom.comport.IsOpen)
                    {
                        SerijskaKom.comport.DataBits = 8;
                        SerijskaKom.comport.StopBits = (StopBits)Enum.Parse(typeof(StopBits), "One");
                        SerijskaKom.comport.Parity = (Parity)Enum.Parse(typeof(Parity), "None");
                        SerijskaKom.comport.PortName = Properties.Settings.Default.PortName;
                        SerijskaKom.comport.BaudRate = Properties.Settings.Default.BaudRate;
                        try
                        {
                            SerijskaKom.comport.Open();
                        }
                        catch
                        {
                            bComPortAlreadyUsed = true;
                        }
                    }
                    if (SerijskaKom.comport.IsOpen)
                    {
                        byte[] ulaz;
                        ulaz = b;
                        // The value travels in a 0x08 frame for this index; for a Uint write the
                        // frame is 2 + 9 = 11 bytes, so the fixed wait after sending is 30 + 50 ×
                        // 11 = 580 units. No acknowledgement is read on this path.
                        byte[] bSOH = SOHbyte(0x08, iBrParametra, ulaz);

                        SerijskaKom.comport.Write(bSOH, 0, bSOH.Length);
                        // Spins until SerialPort reports no bytes left to write, so the fixed wait
                        // that follows starts after the frame has left the output buffer.
                        do
                        { }
                        while (SerijskaKom.comport.BytesToWrite > 0);

                        //Ovo mora da ostane
                        CekanjeAlgoritam.Cekaj(iPocetnoCekanjeNakonIzmeneVrednostiParametra + iCekanjeNakonIzmeneVrednostiParametraPoBajtu * bSOH.Length);

                        // The read-back reuses the open port and updates parametar; its outcome
                        // does not change the result, which is already true once the frame was
                        // sent.
                        if (!bOneWireCommunication)
                        {
                            OcitajParametar(iBrParametra);
                        }
                        // The port is closed after every serial write that opened or used it, and
                        // the loop spins until IsOpen turns false.
                        SerijskaKom.comport.Close();
                        do
                        { }
                        while (SerijskaKom.comport.IsOpen);
                    }
                    else
                    {
                        bVrednostIzmenjena = false;
                    }

                }
            }
            return bVrednostIzmenjena;
        }

        /// <summary>
        /// Timing for both write paths: a fixed wait of 30 plus 50 per byte sent before the answer
        /// is looked for.
        /// </summary>
        private int iCekanjeNakonIzmeneVrednostiParametraPoBajtu = 50;
        private int iPocetnoCekanjeNakonIzmeneVrednostiParametra = 30;
        /// <summary>
        /// Reads back from the device the first entry with this name; returns null when the name is
        /// unknown or no answer is accepted.
        /// </summary>
        public String OcitajParametar(String sIme)
        {
            //Citava parametar po redosledu
            String sVrednost = null;
            for (int iCnt = 0; iCnt < parametar.Length; iCnt++)
            {
                if (parametar[iCnt].Ime == sIme)
                {
                    sVrednost = OcitajParametar(iCnt);
                    break;
                }
            }
            return sVrednost;
        }

        
        /// <summary>
        /// Same as the overload above but starts at iStartIndex; a negative start throws
        /// IndexOutOfRangeException.
        /// </summary>
        public String OcitajParametar(String sIme, int iStartIndex)
        {
            String sVrednost = null;
            for (int iCnt = iStartIndex; iCnt < parametar.Length; iCnt++)
            {
                if (parametar[iCnt].Ime == sIme)
                {
                    sVrednost = OcitajParametar(iCnt);
                    break;
                }
            }
            return sVrednost;
        }

        /// <summary>
        /// Reads one parameter from the device and decodes it with the stored Tip through
        /// IzdvojVrednost, which also updates parametar. Returns the decoded text, the previous
        /// stored value when the answer is too short for the type, or null when no answer is
        /// accepted, so parametar must already hold this index. Over serial the port is left open;
        /// IzmeniVrednost closes it afterwards.
        /// </summary>
        public String OcitajParametar(int iBrParametra)
        {
            String sVrednost = null;
            if (Properties.Settings.Default.bEthernet)
            {
                // iphost is not rebuilt here, so binding depends on an earlier read or write
                // having set it; with no iphost the UdpClient constructor throws
                // ArgumentNullException.
                if (ViseMreznihInterfejsa)
                {
                    udpWritePar = new UdpClient(iphost);
                }
                else
                {
                    udpWritePar = new UdpClient();
                }

                byte[] bSend = new byte[2];
                bSend[0] = (byte)('R');
                bSend[1] = (byte)iBrParametra;
                udpWritePar.Send(bSend, bSend.Length, DeviceIPAddress, 51800);

                IPEndPoint endpointWritePar = null;
                bool bDataPresentAsync = false;
                int i = 0;
                int iAttemptToReceive = 0;
                byte[] bVerify = null;
                int iTimeOut = 10;
                // Each window is iEthernetTimeout/10 polls, the number of windows equals
                // iEthernetRepeat, and resends happen only on the first two expiries. Example:
                // with iEthernetRepeat 2 there are two windows and the second resend goes out just
                // as the loop ends; with 0 the loop does not run and null is returned.
                while (!bDataPresentAsync && i < CommunicationTimeout.iEthernetTimeout / iTimeOut && iAttemptToReceive < CommunicationTimeout.iEthernetRepeat)
                {
                    if (udpWritePar.Available > 0)
                    {
                        bVerify = udpWritePar.Receive(ref endpointWritePar);
                        bDataPresentAsync = true;
                        break;
                    }
                    CekanjeAlgoritam.Cekaj(iTimeOut);
                    i++;
                    if (i >= CommunicationTimeout.iEthernetTimeout / iTimeOut)
                    {
                        i = 0;
                        iAttemptToReceive++;
                        bResponseCOM = new byte[0];
                        if (iAttemptToReceive < 3)
                        {
                            udpWritePar.Send(bSend, bSend.Length, DeviceIPAddress, 51800);                                        
                        }
                    }
                }
                // The reply is used only when its first byte equals the requested index.
                if (bDataPresentAsync && bVerify != null && bVerify.Length > 0 && bVerify[0] == (byte)iBrParametra)
                {
                    sVrednost = IzdvojVrednost(bVerify, iBrParametra);
                }
            }
            else
            {
                if (!SerijskaKom.comport.IsOpen)
                {
                    SerijskaKom.comport.DataBits = 8;
                    SerijskaKom.comport.StopBits = (StopBits)Enum.Parse(typeof(StopBits), "One");
                    SerijskaKom.comport.Parity = (Parity)Enum.Parse(typeof(Parity), "None");
                    SerijskaKom.comport.PortName = Properties.Settings.Default.PortName;
                    SerijskaKom.comport.BaudRate = Properties.Settings.Default.BaudRate;
                    try
                    {
                        SerijskaKom.comport.Open();
                    }
                    catch
                    {
                        bComPortAlreadyUsed = true;
                    }
                }
                // Single-read mode: the handler looks for one 0xd1 frame and stores its payload in
                // bVrednostSerial.
                if (SerijskaKom.comport.IsOpen)
                {
                    bOcitavanjeSvihParametaraSerial = false;
                    iBrojParametraCOM = 0;
                    iBrojacCekanjaCOM = 0;
                    iBrojacPonavljanjaCOM = 0;
                    bOcitaoCOM = false;
                    bResponseCOM = new byte[0];
                    SerijskaKom.comport.DataReceived += new SerialDataReceivedEventHandler(comport_DataReceived);


                    byte[] ulaz = new byte[0];
                    byte[] bSOH = SOHbyte(0x07, iBrParametra, ulaz);
                    SerijskaKom.comport.Write(bSOH, 0, bSOH.Length);

                    int iTimeOut = 10;
                    // Unlike the full read, retries are counted with a strict comparison, so
                    // iSerialRepeat 3 gives three windows and two resends, and 0 gives no wait at
                    // all.
                    while ((!bOcitaoCOM) && (iBrojacCekanjaCOM < CommunicationTimeout.iSerialTimeout / iTimeOut) && (iBrojacPonavljanjaCOM < CommunicationTimeout.iSerialRepeat))
                    {
                        CekanjeAlgoritam.Cekaj(iTimeOut);
                        iBrojacCekanjaCOM++;
                        if (iBrojacCekanjaCOM >= CommunicationTimeout.iSerialTimeout / iTimeOut)
                        {
                            iBrojacCekanjaCOM = 0;
                            iBrojacPonavljanjaCOM++;
                            bResponseCOM = new byte[0];
                            if (iBrojacPonavljanjaCOM < CommunicationTimeout.iSerialRepeat)
                            {
                            ulaz = new byte[0];
                            bSOH = SOHbyte(0x07, iBrParametra, ulaz);
                            SerijskaKom.comport.Write(bSOH, 0, bSOH.Length);
                            do
                            { }
                            while (SerijskaKom.comport.BytesToWrite > 0);

                            }
                        }
                    }


                    SerijskaKom.comport.DataReceived -= new SerialDataReceivedEventHandler(comport_DataReceived);
                    if (bOcitaoCOM)
                    {
                        // The payload is decoded the same way as an ethernet reply, with the value
                        // taken from its end according to the stored Tip.
                        sVrednost = IzdvojVrednost(bVrednostSerial, iBrParametra);
                    }



                }//if (SerijskaKom.comport.IsOpen)
            }

            return sVrednost;
        }

        //Izdvaja vrednost parametra iz odgovora, upisuje je u parametar i vraca je.
        private String IzdvojVrednost(byte[] bVerify, int iBrParametra)
        {
            // Decoding follows the stored Tip rather than the reply's type code, taking the value
            // from the end of the reply. A reply too short for the type returns the previous value
            // unchanged, and an unknown Tip passes the length check and returns the stored value
            // as it is.
            String sVrednost = null;
            if (!DuzinaOdgovoraIspravna(bVerify, parametar[iBrParametra].Tip))
            {
                return parametar[iBrParametra].Vrednost;
            }
            if (parametar[iBrParametra].Tip == "Uchar")
            {
                int iUcharValue = bVerify[bVerify.Length - 1];
                parametar[iBrParametra].Vrednost = iUcharValue.ToString();
            }
            if (parametar[iBrParametra].Tip == "Schar")
            {
                int iSignedInt = bVerify[bVerify.Length - 1];
                if (iSignedInt >= 0x80)
                {
                    iSignedInt = -(0x100 - iSignedInt);
                }
                parametar[iBrParametra].Vrednost = iSignedInt.ToString();
            }
            if (parametar[iBrParametra].Tip == "Uint")
            {
                int uUintValue = (bVerify[bVerify.Length - 2] * 0x100 + bVerify[bVerify.Length - 1]);
                parametar[iBrParametra].Vrednost = uUintValue.ToString();
            }
            if (parametar[iBrParametra].Tip == "Sint")
            {
                byte MSBmaska = 127;
                byte MSB = 0128;
                int iSignedInt = (bVerify[bVerify.Length - 2] & MSBmaska) * 0x100 + bVerify[bVerify.Length - 1];
                int iSiFlag = (bVerify[bVerify.Length - 2] & MSB);
                string sVrednost2 = null;
                if (iSiFlag == 0x80)
                {
                    sVrednost2 = "-" + iSignedInt.ToString();
                }
                else
                {
                    sVrednost2 = "+" + iSignedInt.ToString();
                }
                parametar[iBrParametra].Vrednost = sVrednost2;
            }
            if (parametar[iBrParametra].Tip == "Ulong")
            {
                long uUintValue = ((long)bVerify[bVerify.Length - 4] * 0x1000000 + bVerify[bVerify.Length - 3] * 0x10000 + bVerify[bVerify.Length - 2] * 0x100 + bVerify[bVerify.Length - 1]);
                parametar[iBrParametra].Vrednost = uUintValue.ToString();
            }
            if (parametar[iBrParametra].Tip == "Slong")
            {
                long iSignedInt = ((long)bVerify[bVerify.Length - 4] * 0x1000000 + bVerify[bVerify.Length - 3] * 0x10000 + bVerify[bVerify.Length - 2] * 0x100 + bVerify[bVerify.Length - 1]);
                if (iSignedInt >= 0x80000000)
                {
                    iSignedInt = -(0x100000000 - iSignedInt);
                }
                parametar[iBrParametra].Vrednost = iSignedInt.ToString();
            }
            if (parametar[iBrParametra].Tip == "String")
            {
                // For String the length is the low nibble of byte 1, as in the type codes 0x31 to
                // 0x3F; e.g. a reply whose byte 1 is 0x35 yields its last five bytes as text.
                int iLen = bVerify[1] % 0x10;

                string strVrednost = System.Text.Encoding.ASCII.GetString(bVerify, bVerify.Length - iLen, iLen);
                parametar[iBrParametra].Vrednost = strVrednost;

            }
            if (parametar[iBrParametra].Tip == "Time")
            {
                string YY = (bVerify[bVerify.Length - 6] / 0x10).ToString() + (bVerify[bVerify.Length - 6] % 0x10).ToString();
                string MM = (bVerify[bVerify.Length - 5] / 0x10).ToString() + (bVerify[bVerify.Length - 5] % 0x10).ToString();
                string DD = (bVerify[bVerify.Length - 4] / 0x10).ToString() + (bVerify[bVerify.Length - 4] % 0x10).ToString();
                string HH = (bVerify[bVerify.Length - 3] / 0x10).ToString() + (bVerify[bVerify.Length - 3] % 0x10).ToString();
                string Minutes = (bVerify[bVerify.Length - 2] / 0x10).ToString() + (bVerify[bVerify.Length - 2] % 0x10).ToString();
                string Seconds = (bVerify[bVerify.Length - 1] / 0x10).ToString() + (bVerify[bVerify.Length - 1] % 0x10).ToString();
                string s = YY + "." + MM + "." + DD + "  " + HH + ":" + Minutes + ":" + Seconds;
                parametar[iBrParametra].Vrednost = s;
            }
            if (parametar[iBrParametra].Tip == "Char[]")
            {
                int iLen = bVerify[1] % 0x10;
                if (bVerify.Length >= iLen + 2)
                {

                    string s = "";
                    for (int iCnt = 0; iCnt < iLen; iCnt++)
                    {
                        s += bVerify[bVerify.Length - iLen + iCnt].ToString("X2");
                    }
                    parametar[iBrParametra].Vrednost = s;
                }
            }
            if (parametar[iBrParametra].Tip == "IPAddress")
            {
                // The octet count is the low nibble of byte 1, which is 4 for codes 0x04 and 0x84,
                // and the octets are printed from the last byte backwards, the same order
                // UcitajParametre uses.
                int iLen = bVerify[1] % 0x10;
                if (bVerify.Length >= iLen + 2)
                {
                    string s = "";
                    for (int iCnt = 0; iCnt < iLen; iCnt++)
                    {
                        s += bVerify[bVerify.Length - 1 - iCnt].ToString();
                        if (iCnt < iLen - 1)
                        {
                            s += ".";
                        }
                    }

                    parametar[iBrParametra].Vrednost = s;
                }


            }
            sVrednost = parametar[iBrParametra].Vrednost;
            return sVrednost;
        }

        //Slicna prethodnoj, ali bez povratne vrednosti.
        private void ProveriVrednost(byte[] bVerify, int iBrParametra, String sVrednost)
        {
            // Applies the same per-type decoding as IzdvojVrednost to parametar but returns
            // nothing and has no IPAddress branch, so an IPAddress entry is left unchanged.
            if (!DuzinaOdgovoraIspravna(bVerify, parametar[iBrParametra].Tip))
            {
                return;
            }

            if (parametar[iBrParametra].Tip == "Uchar")
            {
                int iUcharValue = bVerify[bVerify.Length - 1];
                parametar[iBrParametra].Vrednost = iUcharValue.ToString();
            }
            if (parametar[iBrParametra].Tip == "Schar")
            {
                int iSignedInt = bVerify[bVerify.Length - 1];
                if (iSignedInt >= 0x80)
                {
                    iSignedInt = -(0x100 - iSignedInt);
                }
                parametar[iBrParametra].Vrednost = iSignedInt.ToString();
            }
            if (parametar[iBrParametra].Tip == "Uint")
            {
                int uUintValue = (bVerify[bVerify.Length - 2] * 0x100 + bVerify[bVerify.Length - 1]);
                parametar[iBrParametra].Vrednost = uUintValue.ToString();
            }
            if (parametar[iBrParametra].Tip == "Sint")
            {
                byte MSBmaska = 127;
                byte MSB = 0128;
                int iSignedInt = (bVerify[bVerify.Length - 2] & MSBmaska) * 0x100 + bVerify[bVerify.Length - 1];
                int iSiFlag = (bVerify[bVerify.Length - 2] & MSB);
                string sVrednost2 = null;
                if (iSiFlag == 0x80)
                {
                    sVrednost2 = "-" + iSignedInt.ToString();
                }
                else
                {
                    sVrednost2 = "+" + iSignedInt.ToString();
                }
                parametar[iBrParametra].Vrednost = sVrednost2;
            }
            if (parametar[iBrParametra].Tip == "Ulong")
            {
                long uUintValue = ((long)bVerify[bVerify.Length - 4] * 0x1000000 + bVerify[bVerify.Length - 3] * 0x10000 + bVerify[bVerify.Length - 2] * 0x100 + bVerify[bVerify.Length - 1]);
                parametar[iBrParametra].Vrednost = uUintValue.ToString();
            }
            if (parametar[iBrParametra].Tip == "Slong")
            {
                long iSignedInt = ((long)bVerify[bVerify.Length - 4] * 0x1000000 + bVerify[bVerify.Length - 3] * 0x10000 + bVerify[bVerify.Length - 2] * 0x100 + bVerify[bVerify.Length - 1]);
                if (iSignedInt >= 0x80000000)
                {
                    iSignedInt = -(0x100000000 - iSignedInt);
                }
                parametar[iBrParametra].Vrednost = iSignedInt.ToString();
            }
            if (parametar[iBrParametra].Tip == "String")
            {
                int iLen = bVerify[1] % 0x10;

                string strVrednost = System.Text.Encoding.ASCII.GetString(bVerify, bVerify.Length - iLen, iLen);
                parametar[iBrParametra].Vrednost = strVrednost;

            }
            if (parametar[iBrParametra].Tip == "Time")
            {
                string YY = (bVerify[bVerify.Length - 6] / 0x10).ToString() + (bVerify[bVerify.Length - 6] % 0x10).ToString();
                string MM = (bVerify[bVerify.Length - 5] / 0x10).ToString() + (bVerify[bVerify.Length - 5] % 0x10).ToString();
                string DD = (bVerify[bVerify.Length - 4] / 0x10).ToString() + (bVerify[bVerify.Length - 4] % 0x10).ToString();
                string HH = (bVerify[bVerify.Length - 3] / 0x10).ToString() + (bVerify[bVerify.Length - 3] % 0x10).ToString();
                string Minutes = (bVerify[bVerify.Length - 2] / 0x10).ToString() + (bVerify[bVerify.Length - 2] % 0x10).ToString();
                string Seconds = (bVerify[bVerify.Length - 1] / 0x10).ToString() + (bVerify[bVerify.Length - 1] % 0x10).ToString();
                string s = YY + "." + MM + "." + DD + "  " + HH + ":" + Minutes + ":" + Seconds;
                parametar[iBrParametra].Vrednost = s;
            }
            if (parametar[iBrParametra].Tip == "Char[]")
            {
                int iLen = bVerify[1] % 0x10;
                if (bVerify.Length >= iLen + 2)
                {

                    string s = "";
                    for (int iCnt = 0; iCnt < iLen; iCnt++)
                    {
                        s += bVerify[bVerify.Length - iLen + iCnt].ToString("X2");
                    }
                    parametar[iBrParametra].Vrednost = s;
                }
            }

        }


        //Uzima bOsnovni i na kraj doda nove bDodati i formira bZajednicki
        private byte[] DodajuBajtNiz(byte[] bOsnovni, byte[] bDodati)
        {
            // Returns a new array holding bOsnovni followed by bDodati; neither input is changed,
            // so the handler reassigns bResponseCOM to the result.
            byte[] bZajednicki = new byte[bOsnovni.Length + bDodati.Length];
            bOsnovni.CopyTo(bZajednicki, 0);
            bDodati.CopyTo(bZajednicki, bOsnovni.Length);
            return bZajednicki;
        }

        //Proverava da li ime pocinje grupom oblika "[grupa]".
        private static bool JeGrupa(string sImeGrupa)
        {
            // True when the text starts with '[' and contains ']' somewhere after it; the callers
            // take the group from between '[' and the first ']'.
            return sImeGrupa.Length > 0 && sImeGrupa[0] == '[' && sImeGrupa.IndexOf("]") > 0;
        }

        //Proverava da li odgovor ima dovoljno bajtova za dati tip parametra.
        private static bool DuzinaOdgovoraIspravna(byte[] bVerify, string sTip)
        {
            // Minimum reply lengths per Tip protect the fixed offsets from the end of the reply in
            // IzdvojVrednost and ProveriVrednost; a null reply returns false, so the callers keep
            // the stored value.
            if (bVerify == null)
            {
                return false;
            }
            switch (sTip)
            {
                case "Uchar":
                case "Schar":
                    return bVerify.Length >= 1;
                case "Uint":
                case "Sint":
                    return bVerify.Length >= 2;
                case "Ulong":
                case "Slong":
                    return bVerify.Length >= 4;
                case "Time":
                    return bVerify.Length >= 6;
                case "String":
                    return bVerify.Length >= 2 && bVerify.Length >= bVerify[1] % 0x10;
                case "Char[]":
                case "IPAddress":
                    return bVerify.Length >= 2;
                default:
                    // Any other Tip, including "" for undecoded entries, passes here and then
                    // matches no decoding branch.
                    return true;
            }
        }

        private byte[] HexStringToByteArray(string s)
        {
            // Spaces are stripped first; an empty string, an odd length or a non-hex character
            // then returns null, and otherwise each pair of digits becomes one byte, e.g. "FF00"
            // gives 0xFF 0x00.
            s = s.Replace(" ", "");
            byte[] buffer = new byte[s.Length / 2];
            if (s == "" | !(s.Length % 2 == 0))
            {
                buffer = null;
            }
            else
            {
                string strRgx = @"^[A-Fa-f0-9]*$";
                System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(strRgx);
                if (r.IsMatch(s, 0))
                {
                    for (int i = 0; i < s.Length; i += 2)
                    {
                        buffer[i / 2] = Convert.ToByte(s.Substring(i, 2), 16);
                    }
                }
                else
                {
                    buffer = null;
                }
            }
            return buffer;
        }

        /// <summary>
        /// Default English texts for the error flags; Prevedi replaces each one whose key it finds
        /// in the selected language file.
        /// </summary>
        public string sError = "Error";
        public string sNoParameters = "No device detected";
        public string sParameterCouldNotBeChanged = "Parameter could not be changed!";
        public string sAnswerNotValid = "Answer NOT valid";
        public string sParametarValueNotChanged = "Parameter value NOT changed to desired value!";
        public string sComPortAlreadyUsed = "COM Port already used";
        public string sCantOpenPort = "Can't open port ";
        public string sCantOpenSocket = "Can't open socket! Socket probably already used.";
        public string sNoActiveEthernetInterface = "No active ethernet interface";

        /// <summary>
        /// Loads translated messages. The language code comes from key Language in section
        /// [Settings] of Settings.ini beside the executable, and the file lng_&lt;code&gt;.ini in
        /// the same folder supplies section [Strings], whose keys named like the fields overwrite
        /// them. Keys that are absent keep their current text; if Language is absent the file name
        /// becomes "lng_.ini".
        /// </summary>
        public void Prevedi()
        {
            // Fallback text GetPrivateProfileString returns for a key it cannot read.
            string sKod = "???";

            string executableFile = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            string iniFileSettings = executableFile + "\\Settings.ini";


            string sSelectedLanguage = null;

            List<string> categories = GetCategories(iniFileSettings);

            List<string> keys = GetKeys(iniFileSettings, "Settings");

            foreach (string key in keys)
            {
                if (key == "Language")
                {
                    sSelectedLanguage = GetIniFileString(iniFileSettings, "Settings", key, sKod);
                }
            }

            string iniFileLanguage = executableFile + "\\lng_" + sSelectedLanguage + ".ini";
            categories = GetCategories(iniFileLanguage);
            
            keys = GetKeys(iniFileLanguage, "Strings");
            foreach (string key in keys)
            {
                if (key == "sError")
                {
                    sError = GetIniFileString(iniFileLanguage, "Strings", key, sKod);
                }
                if (key == "sNoParameters")
                {
                    sNoParameters = GetIniFileString(iniFileLanguage, "Strings", key, sKod);
                }
                if (key == "sParameterCouldNotBeChanged")
                {
                    sParameterCouldNotBeChanged = GetIniFileString(iniFileLanguage, "Strings", key, sKod);
                }
                if (key == "sAnswerNotValid")
                {
                    sAnswerNotValid = GetIniFileString(iniFileLanguage, "Strings", key, sKod);
                }
                if (key == "sParametarValueNotChanged")
                {
                    sParametarValueNotChanged = GetIniFileString(iniFileLanguage, "Strings", key, sKod);
                }
                if (key == "sComPortAlreadyUsed")
                {
                    sComPortAlreadyUsed = GetIniFileString(iniFileLanguage, "Strings", key, sKod);
                }
                if (key == "sCantOpenPort")
                {
                    sCantOpenPort = GetIniFileString(iniFileLanguage, "Strings", key, sKod);
                }
                if (key == "sCantOpenSocket")
                {
                    sCantOpenSocket = GetIniFileString(iniFileLanguage, "Strings", key, sKod);
                }
                if (key == "sNoActiveEthernetInterface")
                {
                    sNoActiveEthernetInterface = GetIniFileString(iniFileLanguage, "Strings", key, sKod);
                }
            }
        }

        /// <summary>
        /// Binds the Unicode variant of the Win32 INI reader; its return value, the number of
        /// characters copied, is not used by the helpers below.
        /// </summary>
        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW",
          SetLastError = true,
          CharSet = CharSet.Unicode, ExactSpelling = true,
          CallingConvention = CallingConvention.StdCall)]
        static extern int GetPrivateProfileString(
         string lpAppName,
         string lpKeyName,
         string lpDefault,
         string lpReturnString,
         int nSize,
         string lpFilename);


        /// <summary>
        /// With section and key both null the API lists every section name, each ended by '\0' and
        /// the list by an extra '\0'. Splitting the padded buffer on '\0' leaves an empty piece and
        /// the space-filled unused tail at the end, which RemoveRange drops.
        /// </summary>
        private static List<string> GetCategories(
        string iniFile)
        {
            string returnString = new string(' ', 65536);
            GetPrivateProfileString(null, null, null,
              returnString, 65536, iniFile);
            List<string> result = new List<string>(returnString.Split('\0'));
            result.RemoveRange(result.Count - 2, 2);
            return result;
        }

        /// <summary>
        /// Same scheme with a section name and a null key, which makes the API list the key names
        /// of that section.
        /// </summary>
        private static List<string> GetKeys(
        string iniFile, string category)
        {
            string returnString = new string(' ', 32768);
            GetPrivateProfileString(category, null, null,
              returnString, 32768, iniFile);
            List<string> result = new List<string>(returnString.Split('\0'));
            result.RemoveRange(result.Count - 2, 2);
            return result;
        }

        private static string GetIniFileString(
        string iniFile, string category, string key, string defaultValue)
        {
            string returnString = new string(' ', 1024);
            GetPrivateProfileString(category, key, defaultValue,
              returnString, 1024, iniFile);
            // The value ends at the first '\0'; taking the first piece discards the space padding
            // after it.
            return returnString.Split('\0')[0];
        }
    }
}
