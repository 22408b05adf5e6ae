/*
 * Reads the device's parameter list, picks out the table descriptors in it, then reads each
 * table's raw bytes from the device in packets. It uses either a TCP connection or the serial
 * port, depending on the Ethernet setting. Parameters are read first through a Parametri object.
 * Their names give each table's start address, row length, row count and its Tpar columns, which
 * fill parallel per-table lists on the form. A connection is then opened and every table is read
 * packet by packet into one byte array. A success flag is recorded for each table, the connection
 * is closed, and WriteToExcelSheet is called, presumably to consume these lists. Progress and
 * errors go to the dialog's report list box and to message boxes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO.Ports;
using Excel;
using System.IO;
using System.Threading;
using System.Net.Sockets;

namespace DisplayStudio2017
{
    public partial class ParametriForma_v2 : Form
    {
        #region Read_TCP_parameters
        // Read TCP parameters
        private void LoadValues()
        {
            // Brisem listBox
            OcistiListBoxReport(dzc.lbReport);

            // Brisem sve liste
            sTableNames.Clear();
            // The per-table lists are parallel and indexed by table number (tk below), so all of
            // them are cleared together before a new read.
            iStartingAddresses.Clear();
            iRowLengths.Clear();
            iRowNumbers.Clear();
            sTparNamesTables.Clear();
            sTparValuesTables.Clear();
            sTparTypesTables.Clear();
            bDataTables.Clear();
            boolTableReadSuccesses.Clear();

            // Kreiranje objekta parametri
            parametri = new Parametri();
            // Da bi se kontrolna suma za TCP ispravno izracunala mora biti definisan IP adresa displeya
            parametri.DeviceIPAddress = Properties.Settings.Default.IPAddress;

            #region Provera_TCP_konekcije_i_citanja_parametara

            // Informacija
            DodajuListBoxReport(dzc.lbReport, "Reading parameters...");
            // Selecting the last item (Count - 1) scrolls the report box so the newest line stays
            // visible; the same pattern follows every report line.
            SelektujItemuListBoxReport(dzc.lbReport, dzc.lbReport.Items.Count - 1);

            // Ocitavanje parametara
            bool bStatus = parametri.OcitajParametre();

            // When reading fails, none of the lists below are filled and no connection is opened;
            // the else branch at the end shows which of the Parametri error flags were set.
            if (bStatus)
            {
                // Informacija
                DodajuListBoxReport(dzc.lbReport, "Parameters successfully read");
                SelektujItemuListBoxReport(dzc.lbReport, dzc.lbReport.Items.Count - 1);

                #endregion

                #region Odredivanje_max_packet_size

                // Podrazumevani max packet size
                iPacketSize = 254 - 8;

                // Iscitavamo max packet size koji je zadat
                string sPS = parametri.VrednostParametra("Max packet size");
                // A null lookup keeps the default of 246. A value such as "255" gives 246 payload
                // bytes per packet. int.Parse throws on a non-numeric value.
                if (sPS != null)
                {
                    // Max packet size mora biti za 9 bajtova manji od onoga zadatog u parametrima
                    iPacketSize = int.Parse(sPS) - 9;
                }

                #endregion

                #region Punimo_Liste_od_tabela_i_njihovih_parametara

                // Index2 za tabele
                List<int> iIndex2Tabele = new List<int>();

                // Ukupno broj parametara
                int iUkupnoBrParametara = parametri.UkupnoParametara();

                // Punim liste
                for (int i = 0; i < iUkupnoBrParametara; i++)
                {
                    // Ispitujemo ime parametra
                    string sIme = parametri.ImeParametra(i);

                    // A "Table:" parameter starts a table descriptor. The parameter at i + 1 holds
                    // the row length, i + 2 holds the row count, and the consecutive Tpar entries
                    // from i + 3 onward name its columns. Only the index i is stored here; the
                    // rest is read later in the table loop.
                    if (parametri.ImeParametra(i).Contains("Table:"))
                    {
                        // Ime krajnje tabele
                        sTableNames.Add(parametri.ImeParametra(i));

                        // Index2 parametra tabele
                        iIndex2Tabele.Add(i);

                        // Startna adresa
                        int iStartAddr = int.Parse(parametri.VrednostParametra(i), System.Globalization.NumberStyles.HexNumber);
                        // The value is parsed as hexadecimal. Its part above 16 bits later selects
                        // the memory type, and only the lower 16 bits are kept as the address.
                        iStartingAddresses.Add(iStartAddr);

                    }
                }

                #endregion

                #region Paketi_komunikacije_za_citanje_podataka
                //------------------------------------------------

                // Podesavam zastavicu za donji na true na pocetku
                bool bNastavaki = true;

                // Provera validnosti konkete komunikacije
                if (Properties.Settings.Default.bEthernet)
                {
                    // Broj bajtova
                    bytes = 0;
                    // Stream za ethernet
                    stream = null;

                    // Provera TCP konekcije
                    try
                    {
                        // The TcpClient constructor connects immediately, so an unreachable
                        // address or port 51200 throws here. The catch then clears bNastavaki, and
                        // no table is read.
                        tcpclient = new TcpClient(Properties.Settings.Default.IPAddress, 51200);
                        stream = tcpclient.GetStream();
                        // Every stream.Read in the packet loop is bounded by this timeout; a
                        // timeout surfaces there as an IOException.
                        stream.ReadTimeout = iTCPTimeout;

                    }
                    catch
                    {
                        // Zastavica
                        bNastavaki = false;

                        // Prekidam dijalog
                        IskljuciDijalog(dzc);

                        // Obavestenje
                        MessageBox.Show(sCantConnecttoTCPPort + " " +
                            Properties.Settings.Default.IPAddress, 
                            sTCPError, 
                            MessageBoxButtons.OK, 
                            MessageBoxIcon.Error);
                    }
                }

                

                // Provera serijske konekcije
                if (!Properties.Settings.Default.bEthernet)
                {
                    // Provera del (otvaranje) serijskog porta
                    if (!SerijskaKom.comport.IsOpen)
                    {
                        // Konfigurisem com port
                        SerijskaKom.comport.DataBits = 8;
                        // The port is configured as 8 data bits, one stop bit and no parity. The
                        // port name and baud rate come from settings, and settings are applied
                        // only while the port is closed.
                        SerijskaKom.comport.StopBits = (StopBits)Enum.Parse(typeof(StopBits), "One");
                        SerijskaKom.comport.Parity = (Parity)Enum.Parse(typeof(Parity), "None");
                        SerijskaKom.comport.PortName = Properties.Settings.Default.PortName;
                        SerijskaKom.comport.BaudRate = Properties.Settings.Default.BaudRate;

                        // Povezivanje com porta
                        try
                        {
                            // An open failure only shows a message here. The IsOpen check just
                            // below then reports the port in the list box and stops the read.
                            SerijskaKom.comport.Open();
                        }
                        catch
                        {
                            // Obavestenje
                            MessageBox.Show(sComPortAlreadyUsed, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }

                    // Da li com port postoji i da li je otvoren
                    if (!SerijskaKom.comport.IsOpen)
                    {
                        // Informacija
                        DodajuListBoxReport(dzc.lbReport, sCantOpenCOMPort);
                        SelektujItemuListBoxReport(dzc.lbReport, dzc.lbReport.Items.Count - 1);

                        // Zastavica
                        bNastavaki = false;

                        // Prekidam dijalog
                        IskljuciDijalog(dzc);

                        // Obavestenje
                        MessageBox.Show(sCantOpenCOMPort + " " + SerijskaKom.comport.PortName, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

                // Ostali deo proveravam ako je bilo naknadno sa prvom proverom u ifu
                if (bNastavaki)
                    {
                    // Petlja
                    for (int tk = 0; tk < sTableNames.Count; tk++)
                    {
                        // Informacija
                        DodajuListBoxReport(dzc.lbReport, "Reading " + sTableNames[tk]);
                        // Each iteration reads one table's layout from the parameters that follow
                        // its "Table:" entry and then fetches its data.
                        SelektujItemuListBoxReport(dzc.lbReport, dzc.lbReport.Items.Count - 1);

                        // Duzina reda tabele
                        iRowLengths.Add(int.Parse(parametri.VrednostParametra(iIndex2Tabele[tk] + 1)));

                        // Broj redova
                        iRowNumbers.Add(int.Parse(parametri.VrednostParametra(iIndex2Tabele[tk] + 2)));

                        // Imena i vrednosti parametara
                        List<string> sTparNames = new List<string>();
                        // The names, values and types are gathered per table. Each table's three
                        // lists are added at the same index tk of the outer lists.
                        List<string> sTparValues = new List<string>();
                        List<string> sTparTypes = new List<string>();

                        // Index3 parametara tabele
                        int iIndex3 = iIndex2Tabele[tk] + 3;

                        // Ispunjavanje lista
                        // Dok god je ime parametra oblika Tpar: dodaj Tpar u listu
                        for (int index3 = iIndex3; 
                            index3 < iUkupnoBrParametara && parametri.ImeParametra(index3).Contains("Tpar") 
                            && parametri.ImeParametra(index3).Contains(":"); 
                            index3++)
                        {
                            // The loop stops at the first parameter whose name lacks "Tpar" or
                            // ":", or at the end of the parameter list. So the columns must
                            // directly follow the row-count parameter.
                            sTparNames.Add(parametri.ImeParametra(index3));
                            sTparValues.Add(parametri.VrednostParametra(index3));
                            sTparTypes.Add(parametri.parametar[index3].Tip);
                        }
                        // One entry is added for every table, even one with no Tpar parameters,
                        // which keeps these lists aligned with sTableNames.
                        sTparNamesTables.Add(sTparNames);
                        sTparValuesTables.Add(sTparValues);
                        sTparTypesTables.Add(sTparTypes);

                        // Odredi tip tabele
                        bool bEepromTableType = true;
                        int iTableType = -1;

                        // The start address divided by 65536 gives its part above 16 bits. For
                        // example, hex F00100 is 15728896, and 15728896 / 65536 = 240, which
                        // selects the EEPROM type. Any value other than 255, 240 or 1 leaves
                        // iTableType at -1.
                        if ((iStartingAddresses[tk] / 65536) == 255)
                        {
                            iTableType = 0; // Ram tabele
                        }
                        if ((iStartingAddresses[tk] / 65536) == 240)
                        {
                            iTableType = 1; // Eeprom tabele
                        }
                        if ((iStartingAddresses[tk] / 65536) == 1)
                        {
                            iTableType = 2; // Flash tabele
                        }

                        // Sklanjam podrazumevacu adresu
                        if (iStartingAddresses[tk] != -1)
                        {
                            bEepromTableType = true;
                            // Only the lower 16 bits stay as the device address. For hex F00100
                            // this leaves 256 (0x0100); the type code has already been taken from
                            // the upper part.
                            iStartingAddresses[tk] = iStartingAddresses[tk] % 65536;
                        }

                        // Popunjavanje liste parametrima tabela
                        if (bEepromTableType)
                        {
                            // Pravljenje niza bajtova duzine jednake duzini eeprom table
                            byte[] bData = new byte[iRowLengths[tk] * iRowNumbers[tk]];

                            // Broj paketa u koji se data tabela smesta
                            int iBrojPaketa = (int)(Math.Ceiling((decimal)(bData.Length) / (decimal)iPacketSize));

                            // Paket komunikacije
                            int iPacketType = 0;

                            // Odredjivanje tipa paketa za citanje podataka
                            if (iTableType == 0)
                            {
                                // Each memory type maps to its own read packet type: RAM 3, EEPROM
                                // 4, Flash 6. When iTableType is -1, iPacketType stays 0.
                                iPacketType = 3;
                            }
                            if (iTableType == 1)
                            {
                                iPacketType = 4;
                            }
                            if (iTableType == 2)
                            {
                                iPacketType = 6;
                            }

                            // Ne postoji odgovor
                            bNoAnswer = false;

                            // Punjenje niza bajtova Eeprom tabele
                            for (int i = 0; i < iBrojPaketa; i++)
                            {
                                // Broj bajtova koliko treba procitati
                                int iBrPodataka = 0;

                                // Paket za citanje
                                byte[] SOHPaket = null;

                                // Every packet but the last asks for a full iPacketSize bytes. For
                                // example, 40 rows of 16 bytes is 640 bytes, which at 246 per
                                // packet gives ceil(640 / 246) = 3 packets of 246, 246 and 148
                                // bytes.
                                if (i == iBrojPaketa - 1)
                                {
                                    iBrPodataka = bData.Length - i * iPacketSize;

                                    // The requested length is sent as two bytes, high byte first;
                                    // 148 is sent as 0 and 148. Each packet's address is advanced
                                    // by i * iPacketSize from the table's start.
                                    SOHPaket = SOHbyte(iPacketType, iStartingAddresses[tk] + i * iPacketSize,
                                        new byte[] { (byte)(iBrPodataka / 256), (byte)(iBrPodataka % 256) });
                                }
                                else
                                {
                                    iBrPodataka = iPacketSize;

                                    SOHPaket = SOHbyte(iPacketType, iStartingAddresses[tk] + i * iPacketSize,
                                        new byte[] { (byte)(iPacketSize / 256), (byte)(iPacketSize % 256) });
                                }

                                // Provera da li TCP ili serijsa komunikacija
                                if (Properties.Settings.Default.bEthernet)
                                {
                                    // Slanje paketa preko Ethernet-a
                                    stream.Write(SOHPaket, 0, SOHPaket.Length);

                                    // Odgovor
                                    bOcitaj = new byte[iBrPodataka + 9];
                                    // A full reply is the requested byte count plus 9 bytes of
                                    // framing, which matches the 9 bytes subtracted from "Max
                                    // packet size" above.
                                    bytes = 0;
                                    try
                                    {
                                        int iProcitano;
                                        // Read can return fewer bytes than asked, so the loop
                                        // keeps reading until the reply is complete or the stream
                                        // returns 0. A read timeout throws IOException, which is
                                        // caught below and leaves bytes short.
                                        while (bytes < bOcitaj.Length && (iProcitano = stream.Read(bOcitaj, bytes, bOcitaj.Length - bytes)) > 0)
                                        {
                                            bytes += iProcitano;
                                        }
                                    }
                                    catch (IOException)
                                    {
                                    }
                                    // Nepotpun odgovor se ne koristi
                                    if (bytes < bOcitaj.Length)
                                    {
                                        // Replacing a short reply with an empty array makes the
                                        // length check below fail, which marks the table as
                                        // failed.
                                        bOcitaj = new byte[0];
                                    }
                                }
                                else
                                {
                                    // Odgovor prethodnog paketa se ne sme ponovo koristiti
                                    bOcitaj = new byte[0];

                                    // Provera serijske konekcije
                                    if (SerijskaKom.comport.IsOpen)
                                    {
                                        // Slanje paketa
                                        bool bPrethodniNeuspeh = bNoAnswer;
                                        // bPrethodniNeuspeh keeps any earlier failure of this
                                        // table. bNoAnswer is then reused as the retry flag for
                                        // the current packet.
                                        bNoAnswer = true;
                                        int iRetry = 0;
                                        // The packet is sent at most 8 times. Each attempt waits
                                        // up to 10 × 100 ms for the full reply before it counts as
                                        // a retry.
                                        while (bNoAnswer && iRetry < 8)
                                        {
                                            // Slanje paketa
                                            SerijskaKom.comport.Write(SOHPaket, 0, SOHPaket.Length);

                                            // Cekanje da se bafer isprazni
                                            while (SerijskaKom.comport.BytesToWrite > 0) ;

                                            // Cekanje na odgovor, ali ima i timeout
                                            int iChkTmOut = 0;
                                            // The wait ends as soon as the receive buffer holds at
                                            // least the full reply length (payload + 9 bytes).
                                            // Otherwise it ends after about one second.
                                            while ((SerijskaKom.comport.BytesToRead < (iBrPodataka + 9)) & (iChkTmOut < 10))
                                            {
                                                Thread.Sleep(100);
                                                iChkTmOut++;
                                            }

                                            if (iChkTmOut >= 10)
                                            {
                                                iRetry++;
                                            }
                                            else
                                            {
                                                bNoAnswer = false;
                                            }
                                        }

                                        // A packet that succeeded after retries does not clear a
                                        // failure from an earlier packet of the same table, so the
                                        // table succeeds only if every packet did.
                                        bNoAnswer = bNoAnswer || bPrethodniNeuspeh;

                                        // Akumulacija bajtova u bufer
                                        if (SerijskaKom.comport.BytesToRead > 0)
                                        {
                                            // Everything in the receive buffer is taken, even
                                            // after all retries failed. A reply that is shorter or
                                            // longer than payload + 9 bytes then fails the length
                                            // check below.
                                            bOcitaj = new byte[SerijskaKom.comport.BytesToRead];

                                            // Citanje bajtova iz serijskog bufera
                                            SerijskaKom.comport.Read(bOcitaj, 0, bOcitaj.Length);
                                        }

                                    }

                                }

                                // Provera paketa
                                if (bOcitaj.Length == (iBrPodataka + 9) && ValidSOH(bOcitaj))
                                {
                                    // Izdvajanje polja iz string-a odgovora
                                    byte[] bTemp = new byte[iBrPodataka];
                                    // Payload bytes start at offset 7 of the reply, so for a
                                    // 148-byte request bytes 7 to 154 are copied. They land in
                                    // bData at i * iPacketSize, the same offset that was requested
                                    // from the device.
                                    for (int k = 0; k < bTemp.Length; k++)
                                    {
                                        bTemp[k] = bOcitaj[k + 7];
                                    }
                                    // Punjenje glavne liste sa bajtovima
                                    bTemp.CopyTo(bData, i * iPacketSize);

                                }
                                else
                                {
                                    // Postavljam zastavicu
                                    bNoAnswer = true;
                                }
                            }
                            // bNoAnswer is reset to false at the start of each table and only ever
                            // set to true within it. Any failed or malformed packet therefore
                            // fails the whole table. bDataTables gains an entry only on success,
                            // while boolTableReadSuccesses gains one for each table that reaches
                            // the packet loop.
                            if (!bNoAnswer)
                            {
                                // Punjenje liste byte-ovima
                                bDataTables.Add(bData);

                                // Dodaje se uspesno procitana tabela
                                boolTableReadSuccesses.Add(true);
                            }
                            else
                            {
                                // Dodaje se neuspesno procitana tabela
                                boolTableReadSuccesses.Add(false);

                                // Informacija
                                DodajuListBoxReport(dzc.lbReport, "Can't read table: " + sTableNames[tk]);
                                // After a failure the loop still goes on to the next table, so one
                                // unreadable table does not stop the others.
                                SelektujItemuListBoxReport(dzc.lbReport, dzc.lbReport.Items.Count - 1);
                            }
                        }
                        else
                        {
                            // Informacija
                            DodajuListBoxReport(dzc.lbReport, "Can't read table: " + sTableNames[tk]);
                            SelektujItemuListBoxReport(dzc.lbReport, dzc.lbReport.Items.Count - 1);
                        }
                    }

                    //------------------
                    if (Properties.Settings.Default.bEthernet)
                    {
                        // Kidamo TCP konekciju
                        try
                        {
                            // The connection is closed only after all tables have been read. A
                            // failure to close is reported but does not prevent the Excel write
                            // below.
                            tcpclient.Close();
                        }
                        catch
                        {
                            // Obavestenje
                            MessageBox.Show(sCantCloseTCPPort + " " + Properties.Settings.Default.IPAddress, sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    else
                    {
                        // Kidamo serijsku konekciju
                        if (SerijskaKom.comport.IsOpen)
                        {
                            // Zatvaram port
                            SerijskaKom.comport.Close();

                            // Petlja za cekanje dok se ne zavrsi zatvaranje porta
                            while (SerijskaKom.comport.IsOpen) { }
                        }
                    }

                    // Upisivanje u Excel tabelu
                    try
                    {
                        // Any exception from the Excel write, whatever its cause, is reported as
                        // the message about Excel 2003 or newer being required.
                        WriteToExcelSheet();

                    }
                    catch
                    {
                        // Prekidam dijalog
                        IskljuciDijalog(dzc);

                        // Obavestenje
                        MessageBox.Show(sExcel2003OrNewerMustBeInstalled, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    }
                }
                //------------------------------------------------
                #endregion
            }
            else
            {
                // Prekidam dijalog
                IskljuciDijalog(dzc);

                // These flags are checked one by one, not as alternatives, so more than one
                // message box can appear in a row.
                if (parametri.bNoParameters)
                {
                    MessageBox.Show(sNoParameters, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                if (parametri.bComPortAlreadyUsed)
                {
                    MessageBox.Show(sComPortAlreadyUsed, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                if (parametri.bCantOpenPort)
                {
                    // The port name comes from the shared SerijskaKom port, not from the settings
                    // value.
                    MessageBox.Show(sCantOpenPort + SerijskaKom.comport.PortName, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                if (parametri.bCantOpenSocket)
                {
                    MessageBox.Show(sCantOpenSocket, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                if (parametri.bNoActiveEthernetInterface)
                {
                    MessageBox.Show(sNoActiveEthernetInterface, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        #endregion
    }
}
