/*
 * Transfers data to a display's memory and reads it back for checking, either as numbered blocks
 * or as packets at consecutive addresses, and logs every frame in hex. It also holds display-mode
 * menu handlers, a GDI bitmap-resizing helper, code-page text conversions and the
 * load-from-display flow. Each of the four transfer methods cuts its input into chunks and wraps
 * each chunk with SOHbyte. It sends the chunk over the TCP stream when the saved Ethernet setting
 * is on, or over the serial port otherwise, and then waits for a reply. The methods pass results
 * through form fields rather than return values: bOcitaj and bOcitaniPodaciIzSOH hold the reply,
 * bOcitaoCOM and the COM counters drive the serial wait, and bNoAnswer and bVerifGreska record
 * failure. The write loops stop at the first unanswered chunk, while the verify loops carry on and
 * flag each failing chunk.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;

using IPPINETCommunication;
using DisplayStudio2011.Properties;


namespace DisplayStudio2011
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        // Equals "TernaryRasterOperations" from http://msdn.microsoft.com/en-us/library/aa932106.aspx
        public enum TernaryRasterOperations : uint
        {
            /// <summary>dest = source</summary>
            SRCCOPY     = 0x00CC0020,
            /// <summary>dest = source OR dest</summary>
            SRCPAINT    = 0x00EE0086,
            /// <summary>dest = source AND dest</summary>
            SRCAND      = 0x008800C6,
            /// <summary>dest = source XOR dest</summary>
            SRCINVERT   = 0x00660046,
            /// <summary>dest = source AND (NOT dest)</summary>
            SRCERASE    = 0x00440328,
            /// <summary>dest = (NOT source)</summary>
            NOTSRCCOPY  = 0x00330008,
            /// <summary>dest = (NOT src) AND (NOT dest)</summary>
            NOTSRCERASE = 0x001100A6,
            /// <summary>dest = (source AND pattern)</summary>
            MERGECOPY   = 0x00C000CA,
            /// <summary>dest = (NOT source) OR dest</summary>
            MERGEPAINT  = 0x00BB0226,
            /// <summary>dest = pattern</summary>
            PATCOPY     = 0x00F00021,
            /// <summary>dest = DPSnoo</summary>
            PATPAINT    = 0x00FB0A09,
            /// <summary>dest = pattern XOR dest</summary>
            PATINVERT   = 0x005A0049,
            /// <summary>dest = (NOT dest)</summary>
            DSTINVERT   = 0x00550009,
            /// <summary>dest = BLACK</summary>
            BLACKNESS   = 0x00000042,
            /// <summary>dest = WHITE</summary>
            WHITENESS   = 0x00FF0062,
            /// <summary>
            /// Capture window as seen on screen.  This includes layered windows 
            /// such as WPF windows with AllowsTransparency="true"
            /// </summary>
            CAPTUREBLT = 0x40000000
        }

        /// <summary>
        /// Sends bPodaci as iBrojBlokova numbered frames built by SOHbyte with command value 1,
        /// numbering them from the incoming iBlok. Because iBlok is passed by value, the caller
        /// does not see the advanced count. For media other than type 3, each block carries
        /// iBlockSize - 8 data bytes and keeps its last 8 bytes free, while type 3 fills the whole
        /// block. A missing ENQ over TCP or a failed serial wait sets bNoAnswer and ends the
        /// transfer; this method only ever sets bNoAnswer, never clears it.
        /// </summary>
        private void UpisiUMemorijuDispleja(Byte[] bPodaci, int iBlockSize, int iBlok, int iBrojBlokova, int iTipMedija, string sImeMedija)
        {
            // Command value handed to SOHbyte for every block this method writes.
            int i = 1;
            // The log gets one header line with the media name, followed by the per-block hex
            // lines written at the end of each pass.
            if (bUpisLoging) //upis u log fajl u memoriju
            {
                byte[] bWR = defaultEnkoding.GetBytes(sImeMedija + System.Environment.NewLine);
                fsUpisivanje.Write(bWR, 0, bWR.Length);
            }
            

            for (int ij = 0; ij < iBrojBlokova; ij++)
            {
                // A fresh zeroed block each pass, so bytes past a short last chunk go out as zero
                // and every frame carries iBlockSize data bytes.
                Byte[] bPodatak = new Byte[iBlockSize];
                Byte[] bSOH = null;
                // The last block takes whatever remains. Example, non-text, iBlockSize 256, 600
                // bytes, 3 blocks: blocks 0 and 1 copy 248 bytes each from offsets 0 and 248. The
                // last block copies 600 - 2*248 = 104 bytes from offset 496.
                if (ij == iBrojBlokova - 1)//poslednji blok
                {
                    int iBrojBajtova = 0;
                    if (iTipMedija != 3)//ostali nego tekst
                    {
                        iBrojBajtova = bPodaci.Length - ij * (iBlockSize - 8);
                    }
                    else
                    {
                        iBrojBajtova = bPodaci.Length - ij * iBlockSize;
                    }
                    if (iTipMedija != 3)//ostali nego tekst
                    {
                        for (int ix = 0; ix < iBrojBajtova; ix++)
                        {
                            bPodatak[ix] = bPodaci[ij * (iBlockSize - 8) + ix];
                        }
                    }
                    else
                    {
                        for (int ix = 0; ix < iBrojBajtova; ix++)
                        {
                            bPodatak[ix] = bPodaci[ij * iBlockSize + ix];
                        }
                    }
                    // iBlok is advanced before SOHbyte is called with iBlok - 1, so the frame
                    // carries this block's own number while iBlok already names the next one.
                    iBlok+=1;
                    // On the last type 2 block only the flag byte at iBlockSize - 4 is set; the
                    // two next-block bytes are not written.
                    if (iTipMedija == 2)//muzika
                    {
                        bPodatak[iBlockSize - 4] = 1; //poslednji blok MUZ
                    }
                    bSOH=SOHbyte(i, iBlok - 1, bPodatak);
                }
                else
                {
                    if (iTipMedija != 3)//ostali nego tekst
                    {
                        for (int ix = 0; ix < iBlockSize - 8; ix++)
                        {
                            bPodatak[ix] = bPodaci[ij * (iBlockSize - 8) + ix];
                        }
                    }
                    else
                    {
                        for (int ix = 0; ix < iBlockSize; ix++)
                        {
                            bPodatak[ix] = bPodaci[ij * iBlockSize + ix];
                        }
                    }
                    iBlok+=1;
                    // Each non-last type 2 block stores the next block's number high byte first at
                    // iBlockSize - 8 and - 7, and sets iBlockSize - 4 to 1. Example: starting at
                    // iBlok 10, the first frame is numbered 10 and its trailer holds 0x00, 0x0B.
                    if (iTipMedija == 2)//muzika
                    {
                        bPodatak[iBlockSize - 8] = (byte)(iBlok / 256); 
                        bPodatak[iBlockSize - 7] = (byte)(iBlok % 256);
                        bPodatak[iBlockSize - 4] = 1; 
                    }
                    bSOH=SOHbyte(i, iBlok - 1, bPodatak);

                }
                // The channel is chosen per block from the saved Ethernet setting.
                if (DisplayStudio2011.Properties.Settings.Default.bEthernet)//slanje preko TCP protokol
                {
                    try
                    {
                        // Over TCP, each frame is written and a 7-byte reply is checked by
                        // ValidENQ. Any other reply leaves the loop, so later blocks are not sent
                        // and this block is not logged.
                        stream.Write(bSOH, 0, bSOH.Length);
                        bOcitaj = new Byte[512];
                        stream.Read(bOcitaj, 0, 7);
                        if (!ValidENQ(IskopirajIzNiza(bOcitaj, 0, 7)))
                        {
                            bNoAnswer = true;
                            MessageBox.Show(new Form() { TopMost = true }, sErrorInCommunication);
                            break;
                        }
                    }
                    catch
                    {
                        // Any exception from the write, the read or the check lands here and ends
                        // the transfer the same way as a bad reply.
                        bNoAnswer = true;
                        MessageBox.Show(new Form() { TopMost = true }, sCantSendDatatoTCPPort + " " + sCurrentIPAddress, sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                    }
                }
                else //slanje preko COM port-a
                {
                    // With the serial port closed, the frame is skipped without any message and
                    // the loop goes on, still logging it.
                    if (SerijskaKom.comport.IsOpen)
                    {
                        SerijskaKom.comport.Write(bSOH, 0, bSOH.Length);
                        // In one-wire mode no reply is read. The code waits until the port's
                        // output buffer is empty, then for the frame's transmit time plus
                        // iOneWireTimeout.
                        if (bOneWireCommunication)
                        {
                            while (SerijskaKom.comport.BytesToWrite > 0)//zavrseno slanje podataka, npr 255 bajota mem podatak, da li se sve poslalo
                            {
                                Thread.Sleep(1);
                            }
                            // Transmit time in ms is bytes * 8 bits * 1000 / baud, in integer
                            // arithmetic. Example: a 264-byte frame at 9600 baud gives 264 * 8000
                            // / 9600 = 220 ms before iOneWireTimeout is added.
                            Cekaj(bSOH.Length * 8000 / DisplayStudio2011.Properties.Settings.Default.BaudRate + iOneWireTimeout);
                        }
                        else
                        {
                            // Resets the shared wait state. bENQReading is set true here and false
                            // in the verify methods. bOcitaoCOM has to turn true through Cekaj or
                            // code outside these statements, since the loop itself never sets it.
                            iBrojacCekanjaCOM = 0;
                            iBrojacPonavljanjaCOM = 0;
                            bOcitaoCOM = false;
                            bENQReading = true;
                            bOcitaj = new Byte[0];
                            // Polls every 10 ms. Reaching 100 polls ends an attempt and resends;
                            // the third expiry ends the wait without sending. A silent device
                            // therefore gets three sends over about three seconds.
                            while (bOcitaoCOM == false & iBrojacCekanjaCOM < 100 & iBrojacPonavljanjaCOM < 3)
                            {
                                Cekaj(10);

                                iBrojacCekanjaCOM += 1;
                                if (iBrojacCekanjaCOM == 100)
                                {
                                    iBrojacCekanjaCOM = 0;
                                    iBrojacPonavljanjaCOM += 1;
                                    bOcitaj = new Byte[0];
                                    if (iBrojacPonavljanjaCOM < 3)
                                    {
                                        SerijskaKom.comport.Write(bSOH, 0, bSOH.Length);
                                    }
                                }
                            }
                            // After three unanswered attempts the method returns at once, skipping
                            // this block's log line and all later blocks.
                            if (!bOcitaoCOM)
                            {
                                bNoAnswer = true;
                                MessageBox.Show(new Form() { TopMost = true }, sErrorInCommunication);
                                return;
                            }
                        }
                    }
                }
                // Each log line is the block number as four decimal and four hex digits, then the
                // frame bytes from index 7 up to but not including the last two. Each byte is
                // written as two hex digits right-aligned in three characters. Example: block 26
                // starts "0026(0x001A):".
                if (bUpisLoging)
                {
                    string sWR = null;
                    sWR += (iBlok - 1).ToString().PadLeft(4, '0') + "(0x" + (iBlok - 1).ToString("X4") + "):";
                    for (int ix = 7; ix < bSOH.Length - 2; ix++)
                    {
                        sWR += bSOH[ix].ToString("X2").PadLeft(2, '0').PadLeft(3, ' ');
                    }
                    sWR += System.Environment.NewLine;
                    byte[] bWR = defaultEnkoding.GetBytes(sWR);
                    fsUpisivanje.Write(bWR, 0, bWR.Length);
                }
            }
        }

        /// <summary>
        /// Reads back iBrojBlokova blocks starting at block iBlok and compares each with the block
        /// UpisiUMemorijuDispleja would have built from bPodaci, type 2 trailer included. Requests
        /// use SOHbyte with command value 4. A failed block does not stop the loop; each failure
        /// sets bVerifGreska and shows a message. bNoAnswer is never cleared here, so it must be
        /// false on entry. Once one block gets no valid answer, every later block is reported as a
        /// mismatch too.
        /// </summary>
        private void VerifikacijaMemorijeDispleja(Byte[] bPodaci, int iBlockSize, int iBlok, int iBrojBlokova, int iTipMedija, string DeoMemorije)
        {
            int i = 4;
            byte[] bWR;
            Byte[] bSOH = null;
            if (bVerifyLoging)//upis u log fajl u memoriju
            {
                bWR = defaultEnkoding.GetBytes(DeoMemorije + System.Environment.NewLine);
                fsVerifikacija.Write(bWR, 0, bWR.Length);
            }

            for (int ij = 0; ij < iBrojBlokova; ij++)
            {
                Byte[] bPodatak = new Byte[iBlockSize];
                // Empty payload: the read request carries only the block number, and bPodatak is
                // kept locally as the expected data.
                Byte[] bPodatakPrazan = new Byte[0];
                // Expected data for the last block is built exactly as in the write path,
                // zero-padded to iBlockSize.
                if (ij == iBrojBlokova - 1)//poslednji blok
                {
                    int iBrojBajtova = 0;
                    if (iTipMedija != 3)//ostali nego tekst
                    {
                        iBrojBajtova = bPodaci.Length - ij * (iBlockSize - 8);
                    }
                    else
                    {
                        iBrojBajtova = bPodaci.Length - ij * iBlockSize;
                    }
                    if (iTipMedija != 3)//ostali nego tekst
                    {
                        for (int ix = 0; ix < iBrojBajtova; ix++)
                        {
                            bPodatak[ix] = bPodaci[ij * (iBlockSize - 8) + ix];
                        }
                    }
                    else
                    {
                        for (int ix = 0; ix < iBrojBajtova; ix++)
                        {
                            bPodatak[ix] = bPodaci[ij * iBlockSize + ix];
                        }
                    }
                    iBlok+=1;                        
                    // The request is built before the type 2 flag is set. This does not matter,
                    // because only the local expected block carries the flag.
                    bSOH = SOHbyte(i, iBlok - 1, bPodatakPrazan);
                    if (iTipMedija == 2)//muzika
                    {
                        bPodatak[iBlockSize - 4] = 1; //poslednji blok MUZ
                    }
                }
                else
                {
                    if (iTipMedija != 3)//ostali nego tekst
                    {
                        for (int ix = 0; ix < iBlockSize - 8; ix++)
                        {
                            bPodatak[ix] = bPodaci[ij * (iBlockSize - 8) + ix];
                        }
                    }
                    else
                    {
                        for (int ix = 0; ix < iBlockSize; ix++)
                        {
                            bPodatak[ix] = bPodaci[ij * iBlockSize + ix];
                        }
                    }
                    iBlok+=1;
                    // Same trailer as the write path, so the comparison also covers these bytes.
                    if (iTipMedija == 2)//muzika
                    {
                        bPodatak[iBlockSize - 8] = (byte)(iBlok / 256);
                        bPodatak[iBlockSize - 7] = (byte)(iBlok % 256);
                        bPodatak[iBlockSize - 4] = 1;
                    }
                    bSOH = SOHbyte(i, iBlok - 1, bPodatakPrazan);
                }


                if (DisplayStudio2011.Properties.Settings.Default.bEthernet)//slanje preko TCP protokola
                {
                    try
                    {
                        stream.Write(bSOH, 0, bSOH.Length);
                        bOcitaj = new Byte[512];
                        int iProcitano = 0;
                        // Reads until iBlockSize + 9 bytes have arrived or the stream reports end.
                        // With the fixed 512-byte buffer, iBlockSize above 503 makes Read throw,
                        // and the catch then reports a TCP error.
                        while (iProcitano < iBlockSize + 9)
                        {
                            int iN = stream.Read(bOcitaj, iProcitano, iBlockSize + 9 - iProcitano);
                            if (iN <= 0) break;
                            iProcitano += iN;
                        }
                        bOcitaniPodaciIzSOH = new Byte[0];
                        // The buffer is cut to the expected frame length before ValidSOH checks
                        // it. Only on success does ExtractSOHData fill bOcitaniPodaciIzSOH;
                        // otherwise it stays empty.
                        bOcitaj = IskopirajIzNiza(bOcitaj, 0, iBlockSize + 9);
                        if (!ValidSOH(bOcitaj))
                        {
                            bNoAnswer = true;
                            MessageBox.Show(new Form() { TopMost = true }, sErrorInCommunication);
                        }
                        else
                        {
                            bOcitaniPodaciIzSOH = ExtractSOHData(bOcitaj);
                        }
                    }
                    catch
                    {
                        bNoAnswer = true;
                        MessageBox.Show(new Form() { TopMost = true }, sCantSendDatatoTCPPort + " " + sCurrentIPAddress, sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else //slanje preko COM port-a
                {
                    if (SerijskaKom.comport.IsOpen)
                    {
                        SerijskaKom.comport.Write(bSOH, 0, bSOH.Length);
                        iBrojacCekanjaCOM = 0;
                        iBrojacPonavljanjaCOM = 0;
                        bOcitaoCOM = false;
                        // This path only empties bOcitaniPodaciIzSOH, yet the comparison below
                        // reads it. So for a match it has to be filled outside these statements
                        // while the loop waits for bOcitaoCOM.
                        bENQReading = false;
                        bOcitaj = new Byte[0];
                        bOcitaniPodaciIzSOH = new Byte[0];
                        // Same three-attempt, 10 ms poll as the write path. Both buffers are
                        // emptied before each resend, so data gathered during an expired attempt
                        // is dropped.
                        while (bOcitaoCOM == false & iBrojacCekanjaCOM < 100 & iBrojacPonavljanjaCOM < 3)
                        {
                            Cekaj(10);

                            iBrojacCekanjaCOM += 1;
                            if (iBrojacCekanjaCOM == 100)
                            {
                                iBrojacCekanjaCOM = 0;
                                iBrojacPonavljanjaCOM += 1;
                                bOcitaj = new Byte[0];
                                bOcitaniPodaciIzSOH = new Byte[0];
                                if (iBrojacPonavljanjaCOM < 3)
                                {
                                    SerijskaKom.comport.Write(bSOH, 0, bSOH.Length);
                                }
                            }
                        }
                        // A serial failure only flags bNoAnswer; the loop continues with the next
                        // block.
                        if (!bOcitaoCOM)
                        {
                            bNoAnswer = true;
                            MessageBox.Show(new Form() { TopMost = true }, sErrorInCommunication);
                        }
                    }
                }
                // The comparison covers all iBlockSize expected bytes. A reply shorter than that
                // counts as a mismatch, and a longer one is compared only over the expected
                // length.
                if (!bNoAnswer)
                {
                    if (bPodatak.Length <= bOcitaniPodaciIzSOH.Length)
                    {
                        for (int ix = 0; ix < bPodatak.Length; ix++)
                        {
                            if (bPodatak[ix] != bOcitaniPodaciIzSOH[ix])
                            {
                                bVerifGreska = true;
                                MessageBox.Show(sVerifyMemoryLocationError + ": " + DeoMemorije, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                break;//ne rade provere za ostali deo paketa nego samo za pocetnih 250 bajtova
                            }
                        }
                    }
                    else
                    {
                        bVerifGreska = true;
                        MessageBox.Show(sVerifyMemoryLocationError + ": " + DeoMemorije, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    
                }
                else
                {
                    // No valid answer is also reported as a verification error, after the
                    // communication message already shown.
                    bVerifGreska = true;
                    MessageBox.Show(sVerifyMemoryLocationError + ": " + DeoMemorije, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                // The verify log holds the received data bytes rather than the raw frame, so a
                // line with nothing after the colon marks a block with no valid reply.
                if (bVerifyLoging)
                {
                    string sWR = null;
                    sWR += (iBlok - 1).ToString().PadLeft(4, '0') + "(0x" + (iBlok - 1).ToString("X4") + "):";
                    for (int ix = 0; ix < bOcitaniPodaciIzSOH.Length; ix++)
                    {
                        sWR += bOcitaniPodaciIzSOH[ix].ToString("X2").PadLeft(2, '0').PadLeft(3, ' ');
                    }
                    sWR += System.Environment.NewLine;
                    bWR = defaultEnkoding.GetBytes(sWR);
                    fsVerifikacija.Write(bWR, 0, bWR.Length);
                }
            }
        }


        /// <summary>
        /// Writes bData in packets of iPacketSize bytes to consecutive addresses starting at
        /// iAddress, through SOHbyte with command value 2. Unlike the block writer, no trailer
        /// bytes are reserved and the last packet is not padded. Sending, waiting and failure
        /// handling match UpisiUMemorijuDispleja.
        /// </summary>
        private void UpisiUInternuMemorijuDispleja(Byte[] bData, int iPacketSize, int iAddress, string sMemorija)
        {
            // Packet count is the ceiling of length / size, computed in decimal. Example: 1000
            // bytes with iPacketSize 256 gives 4 packets at iAddress, +256, +512 and +768, the
            // last holding 232 bytes. Empty bData gives 0 packets, so only the header line is
            // logged; iPacketSize 0 throws DivideByZeroException.
            int iNum = (int)Math.Ceiling(Convert.ToDecimal(bData.Length) / Convert.ToDecimal(iPacketSize));
            byte[] bWR;
            Byte[] bSOH = null;

            if (bUpisLoging)//upis u log fajl u memoriju
            {
                bWR = defaultEnkoding.GetBytes(sMemorija + System.Environment.NewLine);
                fsUpisivanje.Write(bWR, 0, bWR.Length);
            }

            for (int ij = 0; ij < iNum; ij++)
            {
                bSOH = null;
                if (ij == iNum - 1)//poslednji blok, koji nije paket velicine iPacketSize
                {
                    int iBrojBajtova = bData.Length - ij * iPacketSize;
                    Byte[] bPodatak = new Byte[iBrojBajtova];
                    for (int ix = 0; ix < iBrojBajtova; ix++)
                    {
                        bPodatak[ix] = bData[ij * iPacketSize + ix];
                    }
                    bSOH = SOHbyte(2, iAddress + ij * iPacketSize, bPodatak);
                }
                else//ostali blokovi koji su velicine iPacketSize
                {
                    Byte[] bPodatak = new Byte[iPacketSize];
                    for (int ix = 0; ix < iPacketSize; ix++)
                    {
                        bPodatak[ix] = bData[ij * iPacketSize + ix];
                    }
                    bSOH = SOHbyte(2, iAddress + ij * iPacketSize, bPodatak);
                }
                if (DisplayStudio2011.Properties.Settings.Default.bEthernet)//slanje preko TCP protokol
                {
                    try
                    {
                        stream.Write(bSOH, 0, bSOH.Length);
                        bOcitaj = new Byte[512];
                        stream.Read(bOcitaj, 0, 7);
                        if (!ValidENQ(IskopirajIzNiza(bOcitaj, 0, 7)))
                        {
                            bNoAnswer = true;
                            MessageBox.Show(new Form() { TopMost = true }, sErrorInCommunication);
                            break;
                        }
                    }
                    catch
                    {
                        bNoAnswer = true;
                        MessageBox.Show(new Form() { TopMost = true }, sCantSendDatatoTCPPort + " " + sCurrentIPAddress, sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                    }
                }
                else //slanje preko COM port-a
                {
                    if (SerijskaKom.comport.IsOpen)
                    {
                        SerijskaKom.comport.Write(bSOH, 0, bSOH.Length);
                        if (bOneWireCommunication)
                        {
                            while (SerijskaKom.comport.BytesToWrite > 0)//zavrseno slanje podataka, npr 255 bajota mem podatak, da li se sve poslalo
                            {
                                Thread.Sleep(1);
                            }
                            Cekaj(bSOH.Length * 8000 / DisplayStudio2011.Properties.Settings.Default.BaudRate + iOneWireTimeout);
                        }
                        else
                        {
                            iBrojacCekanjaCOM = 0;
                            iBrojacPonavljanjaCOM = 0;
                            bOcitaoCOM = false;
                            bENQReading = true;
                            bOcitaj = new Byte[0];
                            while (bOcitaoCOM == false & iBrojacCekanjaCOM < 100 & iBrojacPonavljanjaCOM < 3)
                            {
                                Cekaj(10);

                                iBrojacCekanjaCOM += 1;
                                if (iBrojacCekanjaCOM == 100)
                                {
                                    iBrojacCekanjaCOM = 0;
                                    iBrojacPonavljanjaCOM += 1;
                                    bOcitaj = new Byte[0];
                                    if (iBrojacPonavljanjaCOM < 3)
                                    {
                                        SerijskaKom.comport.Write(bSOH, 0, bSOH.Length);
                                    }
                                }
                            }
                            if (!bOcitaoCOM)
                            {
                                bNoAnswer = true;
                                MessageBox.Show(new Form() { TopMost = true }, sErrorInCommunication);
                                return;
                            }
                        }
                    }
                }
                if (bUpisLoging)
                {
                    string sWR = null;
                    // Log lines are keyed by packet address instead of block number, in the same
                    // decimal-and-hex layout.
                    sWR += (iAddress + ij * iPacketSize).ToString().PadLeft(4, '0') + "(0x" + (iAddress + ij * iPacketSize).ToString("X4") + "):";
                    for (int ix = 7; ix < bSOH.Length - 2; ix++)
                    {
                        sWR += bSOH[ix].ToString("X2").PadLeft(2, '0').PadLeft(3, ' ');
                    }
                    sWR += System.Environment.NewLine;
                    bWR = defaultEnkoding.GetBytes(sWR);
                    fsUpisivanje.Write(bWR, 0, bWR.Length);
                }
            }
        }

        /// <summary>
        /// Reads back bData from the same addresses and packet sizes UpisiUInternuMemorijuDispleja
        /// uses and compares each packet with the source bytes. Requests use SOHbyte with command
        /// value 3 and a two-byte length as payload. Failure handling, the bNoAnswer precondition
        /// and logging follow VerifikacijaMemorijeDispleja.
        /// </summary>
        private void VerifikacijaInterneMemorijeDispleja(Byte[] bData, int iPacketSize, int iAddress, string DeoMemorije)
        {
            int iNum = (int)Math.Ceiling(Convert.ToDecimal(bData.Length) / Convert.ToDecimal(iPacketSize));
            Byte[] bPodatak = new Byte[0];
            Byte[] bSOH = null;
            byte[] bWR;
            if (bVerifyLoging)//upis u log fajl u memoriju
            {
                bWR = defaultEnkoding.GetBytes(DeoMemorije + System.Environment.NewLine);
                fsVerifikacija.Write(bWR, 0, bWR.Length);
            }

            for (int ij = 0; ij<iNum; ij++)
            {
                bSOH = null;
                if (ij == iNum - 1)//poslednji blok, koji nije paket velicine iPacketSize
                {
                    int iBrojBajtova = bData.Length - ij * iPacketSize;
                    bPodatak = new Byte[iBrojBajtova];
                    for (int ix = 0; ix < iBrojBajtova; ix++)
                    {
                        bPodatak[ix] = bData[ij * iPacketSize + ix];
                    }
                    // Requested length, high byte first. Example: a 232-byte last packet sends
                    // 0x00, 0xE8.
                    Byte[] bIPParametri = new Byte[2];
                    bIPParametri[0] = (byte)(iBrojBajtova / 256);
                    bIPParametri[1] = (byte)(iBrojBajtova % 256);
                    bSOH = SOHbyte(3, iAddress + ij * iPacketSize, bIPParametri);
                }
                else//ostali blokovi koji su velicine iPacketSize
                {
                    bPodatak = new Byte[iPacketSize];
                    for (int ix = 0; ix < iPacketSize; ix++)
                    {
                        bPodatak[ix] = bData[ij * iPacketSize + ix];
                    }
                    Byte[] bIPParametri = new Byte[2];
                    bIPParametri[0] = (byte)(iPacketSize / 256);
                    bIPParametri[1] = (byte)(iPacketSize % 256);
                    bSOH = SOHbyte(3, iAddress + ij * iPacketSize, bIPParametri);
                }
                if (DisplayStudio2011.Properties.Settings.Default.bEthernet)//slanje preko TCP protokol
                {
                    try
                    {
                        stream.Write(bSOH, 0, bSOH.Length);
                        bOcitaj = new Byte[512];
                        int iProcitano = 0;
                        // The expected reply is the packet length plus 9 bytes, so with the
                        // 512-byte buffer a packet may be at most 503 bytes.
                        while (iProcitano < bPodatak.Length + 9)
                        {
                            int iN = stream.Read(bOcitaj, iProcitano, bPodatak.Length + 9 - iProcitano);
                            if (iN <= 0) break;
                            iProcitano += iN;
                        }
                        bOcitaniPodaciIzSOH = new Byte[0];
                        bOcitaj = IskopirajIzNiza(bOcitaj, 0, bPodatak.Length + 9);
                        if (!ValidSOH(bOcitaj))
                        {
                            bNoAnswer = true;
                            MessageBox.Show(new Form() { TopMost = true }, sErrorInCommunication);
                        }
                        else
                        {
                            bOcitaniPodaciIzSOH = ExtractSOHData(bOcitaj);
                        }
                    }
                    catch
                    {
                        bNoAnswer = true;
                        MessageBox.Show(new Form() { TopMost = true }, sCantSendDatatoTCPPort + " " + sCurrentIPAddress, sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else //slanje preko COM port-a
                {
                    if (SerijskaKom.comport.IsOpen)
                    {
                        SerijskaKom.comport.Write(bSOH, 0, bSOH.Length);
                        iBrojacCekanjaCOM = 0;
                        iBrojacPonavljanjaCOM = 0;
                        bOcitaoCOM = false;
                        bENQReading = false;
                        bOcitaj = new Byte[0];
                        bOcitaniPodaciIzSOH = new Byte[0];
                        while (bOcitaoCOM == false & iBrojacCekanjaCOM < 100 & iBrojacPonavljanjaCOM < 3)
                        {
                            Cekaj(10);

                            iBrojacCekanjaCOM += 1;
                            if (iBrojacCekanjaCOM == 100)
                            {
                                iBrojacCekanjaCOM = 0;
                                iBrojacPonavljanjaCOM += 1;
                                bOcitaj = new Byte[0];
                                bOcitaniPodaciIzSOH = new Byte[0];
                                if (iBrojacPonavljanjaCOM < 3)
                                {
                                    SerijskaKom.comport.Write(bSOH, 0, bSOH.Length);
                                }
                            }
                        }
                        if (!bOcitaoCOM)
                        {
                            bNoAnswer = true;
                            MessageBox.Show(new Form() { TopMost = true }, sErrorInCommunication);
                        }
                    }
                }
                if (!bNoAnswer)
                {
                    // Compared over the packet's own length, which is shorter for the last packet.
                    if (bPodatak.Length <= bOcitaniPodaciIzSOH.Length)
                    {
                        for (int ix = 0; ix < bPodatak.Length; ix++)
                        {
                            if (bPodatak[ix] != bOcitaniPodaciIzSOH[ix])
                            {
                                bVerifGreska = true;
                                MessageBox.Show(sVerifyMemoryLocationError + ": " + DeoMemorije, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                break;//ne rade provere za ostali deo paketa nego samo za pocetnih 250 bajtova
                            }
                        }
                    }
                    else
                    {
                        bVerifGreska = true;
                        MessageBox.Show(sVerifyMemoryLocationError + ": " + DeoMemorije, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    bVerifGreska = true;
                    MessageBox.Show(sVerifyMemoryLocationError + ": " + DeoMemorije, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                if (bVerifyLoging)
                {
                    string sWR = null;
                    sWR += (iAddress + ij * iPacketSize).ToString().PadLeft(4, '0') + "(0x" + (iAddress + ij * iPacketSize).ToString("X4") + "):";
                    for (int ix = 0; ix < bOcitaniPodaciIzSOH.Length; ix++)
                    {
                        sWR += bOcitaniPodaciIzSOH[ix].ToString("X2").PadLeft(2, '0').PadLeft(3, ' ');
                    }
                    sWR += System.Environment.NewLine;
                    bWR = defaultEnkoding.GetBytes(sWR);
                    fsVerifikacija.Write(bWR, 0, bWR.Length);
                }
            }
        }



        /// <summary>
        /// Single mode resets the display grid to one display in each direction; the connection
        /// setting is left as it is.
        /// </summary>
        private void tlmiSingleDisplay_Click(object sender, System.EventArgs e)
        {
            displejmod = DisplejMod.Single;
            tsDisplayMode.Image = ilDisplayModes.Images[0];
            DisplayStudio2011.Properties.Settings.Default["DisplejMod"] = "Single";
            DisplayStudio2011.Properties.Settings.Default.Save();
            iNumOfDisplays = 1;
            iNumofHorizontalDisplays = 1;
            iNumofVerticalDisplays = 1;
        }

        /// <summary>
        /// Split mode forces the Ethernet setting on and saves it, so the transfer methods above
        /// take the TCP branch until the setting changes again.
        /// </summary>
        private void tlmiSplitDisplay_Click(object sender, System.EventArgs e)
        {
            displejmod = DisplejMod.Split;
            tsDisplayMode.Image = ilDisplayModes.Images[1];
            DisplayStudio2011.Properties.Settings.Default["DisplejMod"] = "Split";
            DisplayStudio2011.Properties.Settings.Default.bEthernet = true;
            DisplayStudio2011.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Like Split, this forces Ethernet on. It resets the grid to 1 x 1 but, unlike Single,
        /// leaves iNumOfDisplays unchanged.
        /// </summary>
        private void tlmiMultiDisplay_Click(object sender, System.EventArgs e)
        {
            displejmod = DisplejMod.Multi;
            tsDisplayMode.Image = ilDisplayModes.Images[2];
            DisplayStudio2011.Properties.Settings.Default["DisplejMod"] = "Multi"; 
            DisplayStudio2011.Properties.Settings.Default.bEthernet = true;
            DisplayStudio2011.Properties.Settings.Default.Save();
            iNumofHorizontalDisplays = 1;
            iNumofVerticalDisplays = 1;
        }


        private void MainForm_DragDrop(object sender, DragEventArgs e)
        {
        }



        /// <summary>
        /// Replaces the GDI bitmap behind image with a new newWidth x newHeight bitmap whose
        /// top-left area holds a copy of the old one; the rest of the new bitmap is never drawn to.
        /// The old handle is deleted, so the caller must own it and must not use it afterwards. A
        /// size smaller than the old bitmap clips the copy.
        /// </summary>
        public static void ExtendBitmap32Height(ref IntPtr image, int newWidth, int newHeight)
        {
            // The managed Image is used only to learn the source width and height, and is disposed
            // below.
            Image img = Image.FromHbitmap(image);
        
            // get device contexts
            IntPtr dcTarget = CreateCompatibleDC(IntPtr.Zero);
            // Two memory DCs compatible with the screen: one holds the source bitmap and the other
            // the target.
            IntPtr dcSource = CreateCompatibleDC(IntPtr.Zero);

            // select current bitmap into source device context
            IntPtr hOldSource = SelectObject(dcSource, image);

            // create target bitmap
            IntPtr hBitmap = CreateCompatibleBitmap(dcSource, newWidth, newHeight);
            // The target bitmap was created from the source DC after the source bitmap was
            // selected into it, so it takes that bitmap's format. Created from the empty target
            // DC, it would have been monochrome.
            IntPtr hOldTarget = SelectObject(dcTarget, hBitmap);

            // copy source rectangle into target rectangle
            BitBlt(dcTarget, 0, 0, img.Width, img.Height, dcSource, 0, 0, TernaryRasterOperations.SRCCOPY);

            // resources
            SelectObject(dcSource, hOldSource);
            // The original objects go back into both DCs before they are deleted. The source
            // bitmap must be out of its DC before DeleteObject can free it.
            SelectObject(dcTarget, hOldTarget);
            DeleteDC(dcSource);
            DeleteDC(dcTarget);
            img.Dispose();
            img = null;

            // delete source image
            DeleteObject(image);

            // return target image
            image = hBitmap;
        }






        /// <summary>
        /// Returns a string whose characters, under defaultEnkoding, are the bytes of the text in
        /// code page iCodePage, with 0 meaning UTF-8. TekstizDefaultEnkodinga reverses it. The pair
        /// round-trips only where defaultEnkoding maps every byte value to a character and back
        /// unchanged.
        /// </summary>
        private string TekstuDefaultEnkoding(string sTekstObjekta, Int32 iCodePage)
        {
            Encoding IzvorniEnkoding = iCodePage.Equals(0) ? Encoding.UTF8 : Encoding.GetEncoding(iCodePage);
            Byte[] bBajtoviIzvorniEnkoding = IzvorniEnkoding.GetBytes(sTekstObjekta);
            string sDefaultEnkoding = defaultEnkoding.GetString(bBajtoviIzvorniEnkoding);
            return sDefaultEnkoding;
        }

        /// <summary>
        /// Takes the defaultEnkoding bytes of the string and reads them in code page iCodePage, or
        /// UTF-8 for 0. Example: with UTF-8, a two-character string whose defaultEnkoding bytes are
        /// 0xC3 0xA9 comes back as the single character é.
        /// </summary>
        private string TekstizDefaultEnkodinga(string sTekstObjekta, Int32 iCodePage)
        {
            Byte[] bBajtoviIzDefaultEnkodinga = defaultEnkoding.GetBytes(sTekstObjekta);
            Encoding CiljniEnkoding = iCodePage.Equals(0) ? Encoding.UTF8 : Encoding.GetEncoding(iCodePage);
            string sTekstObjektaIzCiljnogEnkodinga = CiljniEnkoding.GetString(bBajtoviIzDefaultEnkodinga);
            return sTekstObjektaIzCiljnogEnkodinga;

        }

        /// <summary>
        /// Drops the extension after the last dot, then the first three characters. Example:
        /// "01_song.mp3" gives "01_song", then "song". A name with no dot, or with fewer than three
        /// characters before it, makes Substring throw ArgumentOutOfRangeException.
        /// </summary>
        private string ImeMedijaizImenaFajla(string sUlaz)
        {
            string sIzlaz = null;
            int iTackaIndex = sUlaz.LastIndexOf(@".");
            sIzlaz = sUlaz.Substring(0, iTackaIndex);
            sIzlaz = sIzlaz.Substring(3);
            return sIzlaz;
        }

        /// <summary>
        /// In Activate mode NoviProjekat runs first, and a Cancel result stops here. Otherwise the
        /// active panels are read back with the main loop stopped, while the progress dialog runs
        /// on its own thread.
        /// </summary>
        private void tsLoadFromDisplay_Click(object sender, EventArgs e)
        {
            if (modrada == ModRada.Activate)
            {
                DialogResult dialoresult = NoviProjekat();
                if (dialoresult != DialogResult.Cancel)
                {
                    LoadFromDisplayStart();
                }
            }
            else //deactivate
            {
                if (aktivnipanelikontrola.dgvAktivniPaneli.Rows.Count > 0)
                {
                    aktivnipanelikontrola.dgvAktivniPaneli.CurrentCell = aktivnipanelikontrola.dgvAktivniPaneli.Rows[0].Cells[0];
                }

                // UgasiMainLoop and UkljuciMainLoop bracket the read, so the main loop is off
                // while OcitajAktivnePanele runs.
                UgasiMainLoop();

                tsLoadFromDisplayProgres = new ThreadStart(LoadFromDisplayProgres);
                tredLoadFromDisplayProgres = new Thread(tsLoadFromDisplayProgres);
                tredLoadFromDisplayProgres.Start();

                // The progress thread has already started even when the grid has no rows. In that
                // case the user is told to activate panels first, and OcitajAktivnePanele is still
                // called.
                if (aktivnipanelikontrola.dgvAktivniPaneli.Rows.Count > 0)
                {
                    aktivnipanelikontrola.dgvAktivniPaneli.CurrentCell.Selected = true;
                }
                else
                {
                    MessageBox.Show(sActivePanelsFirst, sNoActivePanels, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                OcitajAktivnePanele();

                UkljuciMainLoop();
            }
        }

        /// <summary>
        /// Runs on its own thread. The dialog is created and shown modally there, so its message
        /// loop belongs to that thread, and other code reaching it through loadfromdisplayform has
        /// to marshal calls onto that thread.
        /// </summary>
        private void LoadFromDisplayProgres()
        {
            loadfromdisplayform = new LoadFromDisplayForm();
            loadfromdisplayform.labelStatus.Text = sReadingParameters;
            loadfromdisplayform.ShowDialog();
        }

        /// <summary>
        /// Shows a new ProjectProgress modally, blocking the calling thread until the dialog
        /// closes, and keeps it in opensaveprojectprogress.
        /// </summary>
        private void OpenProjectProgres()
        {
            opensaveprojectprogress = new ProjectProgress();
            opensaveprojectprogress.ShowDialog();
        }

        /// <summary>
        /// Same as OpenProjectProgres, but hands the dialog this form and the current sDDSFile
        /// before it opens.
        /// </summary>
        private void OpenProjectProgresZaLoadDDSFile()
        {
            opensaveprojectprogress = new ProjectProgress();
            opensaveprojectprogress.mainform = this;
            opensaveprojectprogress.sFile = sDDSFile;
            opensaveprojectprogress.ShowDialog();
        }

        /// <summary>
        /// Runs LoadFromDisplay on the calling thread with the main loop stopped and the timeline
        /// and library hidden, while the progress dialog runs on a second thread. The copy buffer
        /// is emptied first, and the tree selection is captured before the load and restored after
        /// it.
        /// </summary>
        public void LoadFromDisplayStart()
        {
            UgasiMainLoop();


            CopyBufferTimeline.Clear();
            tabControlTimeline.Visible = false;
            panelLibrary.Visible = false;


            TreeNode selected;
            selected = tvElements.SelectedNode;


            tsLoadFromDisplayProgres = new ThreadStart(LoadFromDisplayProgres);
            tredLoadFromDisplayProgres = new Thread(tsLoadFromDisplayProgres);
            tredLoadFromDisplayProgres.Start();



            LoadFromDisplay();



            tabControlTimeline.Visible = true;
            panelLibrary.Visible = true;
            UkljuciMainLoop();

            // Clearing the selection first makes restoring the same node a real change for the
            // TreeView.
            tvElements.SelectedNode = null;
            tvElements.SelectedNode = selected;
        }
     
    }
}
