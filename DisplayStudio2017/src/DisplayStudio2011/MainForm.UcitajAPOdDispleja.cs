/*
 * Reads the settings and text lines of each active panel from the display and writes them into the
 * active-panels grid. For each grid row, a query goes out over UDP or over the serial port and the
 * reply is checked. The reply's text is decoded with a code page that the reply itself selects,
 * and device time, date and temperature byte sequences are turned back into their text patterns.
 * The fields are then split into the row's cells. Serial traffic uses a frame with a length and a
 * 16-bit checksum, which SOHstring builds and ValidSOH checks. OcitajAktivnePanele opens the UDP
 * client or serial port before any call to OcitajAPString and closes it after the last row.
 */
namespace DisplayStudio2011
{
    using System.Windows.Forms;

    public partial class MainForm : Form
    {
        /// <summary>
        /// Rewrites time, date and temperature placeholders between their text form and device byte
        /// sequences. With bUpload, text patterns encoded in code page iEnkoding are replaced by
        /// the byte sequences; otherwise the reverse happens. Patterns run in a fixed order, each
        /// on the array the previous pass left. Longer patterns of a family come first ("HH:mm:ss"
        /// before "HH:mm", "dd.MM.yyyy" before "dd.MM.yy" before "dd.MM."), so a shorter pattern
        /// cannot take the start of a longer match. When nothing matches, the input array comes
        /// back unchanged.
        /// </summary>
        private byte[] ZameniTimeDateTemperature(byte[] bUlaz, int iEnkoding, bool bUpload)
        {
            System.Text.Encoding iTo = System.Text.Encoding.GetEncoding(iEnkoding);
            byte[] kursor;
            byte[] zamena;
            // kursor is what gets searched for and zamena is what is written in its place; the two
            // swap roles between the upload and download directions.
            if (bUpload) 
            {
                // The search text is encoded in the caller's code page, so it only matches text
                // stored in that same encoding.
                kursor = iTo.GetBytes("HH:mm:ss");
                zamena = new byte [] { 1,1,(byte)':',1,4,(byte)':',1,5 };
            }
            else
            {
                zamena = iTo.GetBytes("HH:mm:ss");
                kursor = new byte[] { 1, 1, (byte)':', 1, 4, (byte)':', 1, 5 };
            }
            // All match positions are found once, before any replacement. In a single-byte code
            // page the pattern and the replacement are both 8 bytes here, so replacing front to
            // back leaves the later positions valid.
            System.Collections.Generic.List<int> indeksi = TraziBajtNizUBajtNizu(kursor, bUlaz);
            for (int i = 0; i < indeksi.Count; i++)
            {
                bUlaz = ZameniBajtNizuBajtNizu(kursor, zamena, bUlaz, indeksi[i]);
            }

            if (bUpload)
            {
                kursor = iTo.GetBytes("HH:mm");
                zamena = new byte[] { 1, 1, (byte)':', 1, 4 };
            }
            else
            {
                zamena = iTo.GetBytes("HH:mm");
                kursor = new byte[] { 1, 1, (byte)':', 1, 4 };
            }
            // This runs after the "HH:mm:ss" pass, so only five-unit forms that were not part of a
            // longer match are still present.
            indeksi = TraziBajtNizUBajtNizu(kursor, bUlaz);
            for (int i = 0; i < indeksi.Count; i++)
            {
                bUlaz = ZameniBajtNizuBajtNizu(kursor, zamena, bUlaz, indeksi[i]);
            }

            if (bUpload)
            {
                kursor = iTo.GetBytes("HH mm");
                zamena = new byte[] { 1, 1, (byte)' ', 1, 4 };
            }
            else
            {
                zamena = iTo.GetBytes("HH mm");
                kursor = new byte[] { 1, 1, (byte)' ', 1, 4 };
            }
            indeksi = TraziBajtNizUBajtNizu(kursor, bUlaz);
            for (int i = 0; i < indeksi.Count; i++)
            {
                bUlaz = ZameniBajtNizuBajtNizu(kursor, zamena, bUlaz, indeksi[i]);
            }

            // Both sides are 8 bytes in a single-byte code page, so the forward loop keeps every
            // found index valid.
            if (bUpload)
            {
                kursor = iTo.GetBytes("hh:mm AM");
                zamena = new byte[] { 1, 2, (byte)':', 1, 4, (byte)' ', 1, 3 };
            }
            else
            {
                zamena = iTo.GetBytes("hh:mm AM");
                kursor = new byte[] { 1, 2, (byte)':', 1, 4, (byte)' ', 1, 3 };
            }
            indeksi = TraziBajtNizUBajtNizu(kursor, bUlaz);
            for (int i = 0; i < indeksi.Count; i++)
            {
                bUlaz = ZameniBajtNizuBajtNizu(kursor, zamena, bUlaz, indeksi[i]);
            }

            if (bUpload)
            {
                kursor = iTo.GetBytes("hh mm AM");
                zamena = new byte[] { 1, 2, (byte)' ', 1, 4, (byte)' ', 1, 3 };
            }
            else
            {
                zamena = iTo.GetBytes("hh mm AM");
                kursor = new byte[] { 1, 2, (byte)' ', 1, 4, (byte)' ', 1, 3 };
            }
            indeksi = TraziBajtNizUBajtNizu(kursor, bUlaz);
            for (int i = 0; i < indeksi.Count; i++)
            {
                bUlaz = ZameniBajtNizuBajtNizu(kursor, zamena, bUlaz, indeksi[i]);
            }

            if (bUpload)
            {
                // The code sequence is 5 bytes and the text 6, so matches are replaced from the
                // last one back and earlier indices stay correct.
                kursor = iTo.GetBytes("dd.mon");
                zamena = new byte[] { 1, 6, (byte)'.', 1, 8 };
            }
            else
            {
                zamena = iTo.GetBytes("dd.mon");
                kursor = new byte[] { 1, 6, (byte)'.', 1, 8 };
            }
            indeksi = TraziBajtNizUBajtNizu(kursor, bUlaz);
            for (int i = indeksi.Count - 1; i >= 0; i--)
            {
                bUlaz = ZameniBajtNizuBajtNizu(kursor, zamena, bUlaz, indeksi[i]);
            }

            if (bUpload)
            {
                kursor = iTo.GetBytes("dd.MM.yyyy");
                zamena = new byte[] { 1, 6, (byte)'.', 1, 7, (byte)'.', 1, 9 };
            }
            else
            {
                zamena = iTo.GetBytes("dd.MM.yyyy");
                kursor = new byte[] { 1, 6, (byte)'.', 1, 7, (byte)'.', 1, 9 };
            }
            // "dd.MM.yyyy" is 10 bytes against an 8-byte sequence, so this pass also replaces from
            // the last match back. On upload with matches at 0 and 20, replacing at 20 first
            // leaves index 0 correct, whereas replacing at 0 first would move the second match to
            // 18.
            indeksi = TraziBajtNizUBajtNizu(kursor, bUlaz);
            for (int i = indeksi.Count - 1; i >= 0; i--)
            {
                bUlaz = ZameniBajtNizuBajtNizu(kursor, zamena, bUlaz, indeksi[i]);
            }

            if (bUpload)
            {
                kursor = iTo.GetBytes("dd.MM.yy");
                zamena = new byte[] { 1, 6, (byte)'.', 1, 7, (byte)'.', 1, 10 };
            }
            else
            {
                zamena = iTo.GetBytes("dd.MM.yy");
                kursor = new byte[] { 1, 6, (byte)'.', 1, 7, (byte)'.', 1, 10 };
            }
            // "dd.MM.yy" and its sequence are both 8 bytes, so the forward order works here.
            indeksi = TraziBajtNizUBajtNizu(kursor, bUlaz);
            for (int i = 0; i < indeksi.Count; i++)
            {
                bUlaz = ZameniBajtNizuBajtNizu(kursor, zamena, bUlaz, indeksi[i]);
            }

            if (bUpload)
            {
                kursor = iTo.GetBytes("dd.MM.");
                zamena = new byte[] { 1, 6, (byte)'.', 1, 7, (byte)'.' };
            }
            else
            {
                zamena = iTo.GetBytes("dd.MM.");
                kursor = new byte[] { 1, 6, (byte)'.', 1, 7, (byte)'.' };
            }
            // This comes after both year forms have been replaced, so only bare day-month patterns
            // remain to match.
            indeksi = TraziBajtNizUBajtNizu(kursor, bUlaz);
            for (int i = 0; i < indeksi.Count; i++)
            {
                bUlaz = ZameniBajtNizuBajtNizu(kursor, zamena, bUlaz, indeksi[i]);
            }

            if (bUpload)
            {
                // In a single-byte code page, where the degree sign takes one byte, the text is 4
                // bytes like the sequence, which keeps the forward loop valid.
                kursor = iTo.GetBytes("nn°C");
                zamena = new byte[] { 1, 11, 176, (byte)'C' };
            }
            else
            {
                zamena = iTo.GetBytes("nn°C");
                kursor = new byte[] { 1, 11, 176, (byte)'C' };
            }
            indeksi = TraziBajtNizUBajtNizu(kursor, bUlaz);
            for (int i = 0; i < indeksi.Count; i++)
            {
                bUlaz = ZameniBajtNizuBajtNizu(kursor, zamena, bUlaz, indeksi[i]);
            }

            if (bUpload)
            {
                kursor = iTo.GetBytes("nn°F");
                zamena = new byte[] { 1, 11, 176, (byte)'F' };
            }
            else
            {
                zamena = iTo.GetBytes("nn°F");
                kursor = new byte[] { 1, 11, 176, (byte)'F' };
            }
            indeksi = TraziBajtNizUBajtNizu(kursor, bUlaz);
            for (int i = 0; i < indeksi.Count; i++)
            {
                bUlaz = ZameniBajtNizuBajtNizu(kursor, zamena, bUlaz, indeksi[i]);
            }

            return bUlaz;
        }
        /// <summary>
        /// Returns a new array in which bPoredjenje at indeks is replaced by bZamena. The prefix is
        /// copied unchanged, bZamena is written at indeks, and the bytes after the old match move
        /// by the length difference. The caller must pass an index where bPoredjenje really starts,
        /// because the match is not rechecked. Example: a 12-byte input, a 10-byte pattern at 1 and
        /// an 8-byte replacement give a 10-byte result whose last byte is input byte 11.
        /// </summary>
        private byte[] ZameniBajtNizuBajtNizu(byte[] bPoredjenje, byte[] bZamena, byte[] bUlaz, int indeks)
        {
            byte[] bIzlaz = new byte[bZamena.Length - bPoredjenje.Length + bUlaz.Length];
            for (int i = 0; i < indeks; i++)
            {
                bIzlaz[i] = bUlaz[i];
            }
            for (int i = indeks; i < indeks + bZamena.Length; i++)
            {
                bIzlaz[i] = bZamena[i - indeks];
            }
            // When the match ends exactly at the end of the input, there is no tail to copy and
            // the output ends with the replacement.
            if (indeks + bPoredjenje.Length < bUlaz.Length)
            {
                for (int i = indeks + bZamena.Length; i < bIzlaz.Length; i++)
                {
                    bIzlaz[i] = bUlaz[i - bZamena.Length + bPoredjenje.Length];
                }
            }
            return bIzlaz;
        }
        /// <summary>
        /// Returns every start index where bPoredjenje occurs in bUlaz, in ascending order and
        /// including overlapping ones. Null or empty arrays, or a pattern longer than the input,
        /// give an empty list. Each window is compared in full even after a mismatch.
        /// </summary>
        private System.Collections.Generic.List<int> TraziBajtNizUBajtNizu(byte[] bPoredjenje, byte[] bUlaz)
        {
            System.Collections.Generic.List<int> Indeksi = new System.Collections.Generic.List<int>();
            if (bPoredjenje != null && bPoredjenje.Length > 0 && bUlaz != null && bUlaz.Length > 0 && bPoredjenje.Length <= bUlaz.Length)
            {
                for (int i = 0; i <= bUlaz.Length - bPoredjenje.Length; i++)
                {
                    bool Isti = true;
                    for (int j = 0; j < bPoredjenje.Length; j++)
                    {
                        if (bPoredjenje[j] != bUlaz[i + j])
                        {
                            Isti = false;
                        }
                    }
                    if (Isti)
                    {
                        Indeksi.Add(i);
                    }
                }
            }
            return Indeksi;
        }

        /// <summary>
        /// Accepts only a 7-byte message that starts with 0xD5 and whose last byte equals the low 7
        /// bits of the sum of the first six bytes. For example, a sum of 300 needs a last byte of
        /// 44 (300 &amp; 0x7F).
        /// </summary>
        private bool ValidENQ(byte[] ulaz)
        {
            bool Validan = true;
            if (ulaz.Length == 7 && ulaz[0] == 0xD5)
            {
                int iCheckSum = 0;
                for (int i = 0; i < ulaz.Length - 1; i++)
                {
                    iCheckSum += ulaz[i];
                }
                iCheckSum = iCheckSum & 0x7F;
                int iRecieved = ulaz[ulaz.Length - 1];
                if (iCheckSum != iRecieved)
                {
                    Validan = false;
                }
            }
            else
            {
                Validan = false;
            }
            return Validan;
        }
        /// <summary>
        /// Checks a frame in the layout that SOHstring builds. The frame must be at least 9 bytes,
        /// start with 0xD1, and carry in bytes 3–4 a big-endian data length equal to the frame
        /// length minus 9. Its last two bytes must hold a big-endian sum, modulo 65536, of every
        /// byte before them. The checksum slots 5 and 6 fall inside that summed range.
        /// </summary>
        private bool ValidSOH(byte[] ulaz)
        {
            bool Validan = true;
            if (ulaz.Length >= 9 && ulaz[0] == 0xD1)
            {
                int iLength = ulaz[3] * 0x100 + ulaz[4];
                if (iLength == ulaz.Length - 9)
                {
                    int iCheckSum = 0;
                    for (int i = 0; i < ulaz.Length - 2; i++)
                    {
                        iCheckSum += ulaz[i];
                    }
                    int iRecieved = ulaz[ulaz.Length - 2] * 0x100 + ulaz[ulaz.Length - 1];
                    iCheckSum = iCheckSum % 0x10000;
                    if (iCheckSum != iRecieved)
                    {
                        Validan = false;
                    }
                }
                else
                {
                    Validan = false;
                }
            }
            else
            {
                Validan = false;
            }
            return Validan;
        }
        /// <summary>
        /// Queries each row of the active-panels grid in order, using the panel number in column 0,
        /// and fills the row from the reply. The first row without a valid reply stops the loop and
        /// the run is reported as failed. The bEthernet setting picks the connection, which is
        /// opened here, kept for all rows and closed afterwards, because OcitajAPString works on
        /// udpAP or SerijskaKom.comport directly.
        /// </summary>
        private void OcitajAktivnePanele()
        {
            int iBrojAktivnih = aktivnipanelikontrola.dgvAktivniPaneli.Rows.Count;
            this.PromeniLabelu(loadfromdisplayform.labelStatus, sReadingActivePanels);
            this.PromeniProgresbar(loadfromdisplayform.pbProgress, 0);
            this.PromeniProgresbarMaximum(loadfromdisplayform.pbProgress, iBrojAktivnih);
            bool Success = true;
            if (DisplayStudio2011.Properties.Settings.Default.bEthernet)
            {
                bool SocketOpen = true;
                try
                {
                    // Connects the UDP client to the configured address on port 51801;
                    // OcitajAPString sends and receives on the shared udpAP field.
                    udpAP = new System.Net.Sockets.UdpClient(DisplayStudio2011.Properties.Settings.Default.IPAddress, 51801);
                }
                catch 
                {
                    SocketOpen = false;
                    MessageBox.Show(new Form() { TopMost = true }, sCantOpenSocket, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                if (SocketOpen)
                {
                    for (int iAP = 0; iAP < iBrojAktivnih; iAP++)
                    {
                        string sAPBroj = aktivnipanelikontrola.dgvAktivniPaneli.Rows[iAP].Cells[0].Value.ToString();
                        System.Windows.Forms.DataGridViewComboBoxColumn APTipCmbx = (System.Windows.Forms.DataGridViewComboBoxColumn)this.aktivnipanelikontrola.dgvAktivniPaneli.Columns[7];

                        // The query is "?" followed by the panel number, e.g. "?3"; null means the
                        // reply was missing or invalid.
                        string sOdgovor = OcitajAPString("?" + sAPBroj);
                        if (sOdgovor == null)
                        {
                            Success = false;
                            break;
                        }
                        ObradiAPOdgovor(sOdgovor, iAP);
                        // Progress is set to the zero-based row index, so after the last row it
                        // stands one below the maximum.
                        this.PromeniProgresbar(loadfromdisplayform.pbProgress, iAP);
                    }
                    udpAP.Close();
                }
            }
            else
            {
                // The port is configured from settings only when it is not already open; either
                // way, it is closed after the loop.
                if (!SerijskaKom.comport.IsOpen)
                {
                    SerijskaKom.comport.BaudRate = DisplayStudio2011.Properties.Settings.Default.BaudRate;
                    SerijskaKom.comport.DataBits = 8;
                    SerijskaKom.comport.StopBits = System.IO.Ports.StopBits.One;
                    SerijskaKom.comport.Parity = System.IO.Ports.Parity.None;
                    SerijskaKom.comport.PortName = DisplayStudio2011.Properties.Settings.Default.PortName;
                    try
                    {
                        SerijskaKom.comport.Open();
                    }
                    catch
                    {
                        MessageBox.Show(new Form() { TopMost = true }, sComportAlreadyUsed, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                // If Open failed, the loop is skipped and the grid keeps its earlier values.
                if (SerijskaKom.comport.IsOpen)
                {
                    for (int iAP = 0; iAP < iBrojAktivnih; iAP++)
                    {
                        string sAPBroj = aktivnipanelikontrola.dgvAktivniPaneli.Rows[iAP].Cells[0].Value.ToString();
                        System.Windows.Forms.DataGridViewComboBoxColumn APTipCmbx = (System.Windows.Forms.DataGridViewComboBoxColumn)this.aktivnipanelikontrola.dgvAktivniPaneli.Columns[7];

                        string sOdgovor = OcitajAPString("?" + sAPBroj);
                        if (sOdgovor == null)
                        {
                            Success = false;
                            break;
                        }
                        ObradiAPOdgovor(sOdgovor, iAP);
                        this.PromeniProgresbar(loadfromdisplayform.pbProgress, iAP);
                    }
                    SerijskaKom.comport.Close();
                }
            }
            // The progress form is closed before the grid is buffered and the result message is
            // shown.
            IskljuciFormu(loadfromdisplayform);
            System.Threading.Thread.Sleep(500);
            this.UpamtiTabeluuBafer();
            if (Success)
            {
                MessageBox.Show(new Form() { TopMost = true }, sPanelsWereSuccessfullyRead, sSuccess, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show(new Form() { TopMost = true }, sPanelsWereNOTSuccessfullyRead, sFailure, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Fills grid row i from a reply of at least 13 characters that starts with '&lt;' followed
        /// by '0' or '1'; any other reply leaves the row untouched. Characters 1–7 set columns 2–8,
        /// characters 8–9 the alias in column 9, and characters 10–12 the version in column 10.
        /// Everything after position 13 becomes text lines from column 11 on. Any combo index
        /// outside its column's item list falls back to item 0.
        /// </summary>
        private void ObradiAPOdgovor(string sOdgovor, int i)
        {
            if (sOdgovor.Length >= 13 && (sOdgovor[0] == '<'  && (sOdgovor[1] == '0' | sOdgovor[1] == '1')))
                {
                    if (sOdgovor[1] == '1')
                    {
                        aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[2].Value = true;
                    }
                    if (sOdgovor[1] == '0')
                    {
                        aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[2].Value = false;
                    }
                    System.Windows.Forms.DataGridViewComboBoxColumn APTipCmbx = (System.Windows.Forms.DataGridViewComboBoxColumn)this.aktivnipanelikontrola.dgvAktivniPaneli.Columns[3];
                    int LEDindeks = 0;
                    // A digit gives the index directly; any other character is taken as its code
                    // minus '<'. So '<' is 0, '=' is 1 and '>' is 2, while characters below '<'
                    // come out negative and fall back to item 0.
                    bool success = int.TryParse(sOdgovor.Substring(2, 1), out LEDindeks);
                    if (!success)
                    {
                        byte[] bLED = System.Text.Encoding.ASCII.GetBytes(sOdgovor.Substring(2, 1));
                        LEDindeks = bLED[0] - '<';
                    }
                    if (LEDindeks >= 0 && APTipCmbx.Items.Count > LEDindeks)
                    {
                        aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[3].Value = APTipCmbx.Items[LEDindeks];
                    }
                    else
                    {
                        aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[3].Value = APTipCmbx.Items[0];
                    }
                    APTipCmbx = (System.Windows.Forms.DataGridViewComboBoxColumn)this.aktivnipanelikontrola.dgvAktivniPaneli.Columns[4];
                    int iDotDadaFontaSa = 0;
                    // Only a single digit is accepted here; anything else selects item 0.
                    if (int.TryParse(sOdgovor.Substring(3, 1), out iDotDadaFontaSa) && iDotDadaFontaSa >= 0 && APTipCmbx.Items.Count > iDotDadaFontaSa)
                    {
                        aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[4].Value = APTipCmbx.Items[iDotDadaFontaSa];
                    }
                    else
                    {
                        aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[4].Value = APTipCmbx.Items[0];
                    }
                    APTipCmbx = (System.Windows.Forms.DataGridViewComboBoxColumn)this.aktivnipanelikontrola.dgvAktivniPaneli.Columns[5];
                    int iDotDadaFontaBr = 0;
                    // This uses the same digit-or-offset-from-'<' rule as the LED column.
                    success = int.TryParse(sOdgovor.Substring(4, 1), out iDotDadaFontaBr);
                    if (!success)
                    {
                        byte[] bFont = System.Text.Encoding.ASCII.GetBytes(sOdgovor.Substring(4, 1));
                        iDotDadaFontaBr = bFont[0] - '<';
                    }
                    if (iDotDadaFontaBr >= 0 && APTipCmbx.Items.Count > iDotDadaFontaBr)
                    {
                        aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[5].Value = APTipCmbx.Items[iDotDadaFontaBr];
                    }
                    else
                    {
                        aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[5].Value = APTipCmbx.Items[0];
                    }
                    APTipCmbx = (System.Windows.Forms.DataGridViewComboBoxColumn)this.aktivnipanelikontrola.dgvAktivniPaneli.Columns[6];
                    int iDotDadaDisplejSa = 0;
                    if (int.TryParse(sOdgovor.Substring(5, 1), out iDotDadaDisplejSa) && iDotDadaDisplejSa >= 0 && APTipCmbx.Items.Count > iDotDadaDisplejSa)
                    {
                        aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[6].Value = APTipCmbx.Items[iDotDadaDisplejSa];
                    }
                    else
                    {
                        aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[6].Value = APTipCmbx.Items[0];
                    }
                    APTipCmbx = (System.Windows.Forms.DataGridViewComboBoxColumn)this.aktivnipanelikontrola.dgvAktivniPaneli.Columns[7];
                    int iDotDadaTipPanela = 0;
                    if (int.TryParse(sOdgovor.Substring(6, 1), out iDotDadaTipPanela) && iDotDadaTipPanela >= 0 && APTipCmbx.Items.Count > iDotDadaTipPanela)
                    {
                        aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[7].Value = APTipCmbx.Items[iDotDadaTipPanela];
                    }
                    else
                    {
                        aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[7].Value = APTipCmbx.Items[0];
                    }
                    APTipCmbx = (System.Windows.Forms.DataGridViewComboBoxColumn)this.aktivnipanelikontrola.dgvAktivniPaneli.Columns[8];
                    int iDotDadaFontTermometra = 0;
                    if (int.TryParse(sOdgovor.Substring(7, 1), out iDotDadaFontTermometra) && iDotDadaFontTermometra >= 0 && APTipCmbx.Items.Count > iDotDadaFontTermometra)
                    {
                        aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[8].Value = APTipCmbx.Items[iDotDadaFontTermometra];
                    }
                    else
                    {
                        aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[8].Value = APTipCmbx.Items[0];
                    }
                    // These are fixed-width fields, copied as text without any check.
                    string sDotDadaAliasAP = sOdgovor.Substring(8, 2);
                    aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[9].Value = sDotDadaAliasAP;
                    string sDotDadaVerzijaAP = sOdgovor.Substring(10, 3);
                    aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[10].Value = sDotDadaVerzijaAP;
                    // Text lines are separated by '\0', and each fills the next cell from column
                    // 11, up to iBrojRedovaTekstaAP lines. When no separator is left, the
                    // remainder goes into the current cell and the loop ends. For "A\0B" with four
                    // lines, column 11 gets "A", column 12 gets "B", and columns 13 and 14 keep
                    // their previous values.
                    if (sOdgovor.Length > 13)
                    {
                        sOdgovor = sOdgovor.Substring(13);
                        for (int k = 0; k < iBrojRedovaTekstaAP; k++)
                        {
                            if (sOdgovor.Length > 0 && sOdgovor.Contains("\0"))
                            {
                                int iPrviEnd = sOdgovor.IndexOf("\0");
                                aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[11 + k].Value = sOdgovor.Substring(0, iPrviEnd);
                                sOdgovor = sOdgovor.Substring(iPrviEnd + 1);
                            }
                            else
                            {
                                aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[11 + k].Value = sOdgovor;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // A reply with no text part clears every text cell in the row.
                        for (int k = 0; k < iBrojRedovaTekstaAP; k++)
                        {
                            aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[11 + k].Value = "";
                        }
                    }
                }
        }

        /// <summary>
        /// Sends one query and returns the decoded reply, or null when nothing valid came back.
        /// Over UDP, the query bytes get one trailing zero byte and are sent once. Up to three
        /// waits of iUDPTimeout ms, polled every 10 ms, then take the first datagram that arrives.
        /// Over serial, the query plus "\0" is framed by SOHstring and resent after each timed-out
        /// wait, and the bytes read must pass ValidSOH.
        /// </summary>
        private string OcitajAPString(string APUpit)
        {
            string sOdgovor = null;
            bool Success = false;
            byte[] b01 = new byte[0];
            if (DisplayStudio2011.Properties.Settings.Default.bEthernet)
            {
                byte[] bUDP = defaultEnkoding.GetBytes(APUpit);
                // The extra array slot keeps its default value of zero and is sent as the final
                // byte of the query.
                byte[] bUDPEOT = new byte[bUDP.Length + 1];
                bUDP.CopyTo(bUDPEOT, 0);
                udpAP.Send(bUDPEOT, bUDPEOT.Length);
                for (int i = 0; i < 3; i++)
                {
                    int delay = 0;
                    int step = 10;
                    while (delay < iUDPTimeout)
                    {
                        System.Threading.Thread.Sleep(step);
                        delay = delay + step;
                        if (udpAP.Available > 0)
                        {
                            break;
                        }
                    }

                    System.Net.IPEndPoint remEP = null;
                    if (udpAP.Available > 0)
                    {
                        // Receive takes one whole datagram as the reply.
                        b01 = udpAP.Receive(ref remEP);
                        Success = true;
                        break;
                    }
                }
            }
            else
            {
                // The frame is encoded with the code page of defaultEnkoding, the same one the UDP
                // query uses.
                byte[] bDataToSend = this.SOHstring(APUpit + "\0", defaultEnkoding.WindowsCodePage);
                SerijskaKom.comport.Write(bDataToSend, 0, bDataToSend.Length);

                bNoAnswer = true;
                int repeat = 0;
                int step = 100;
                int delay = 0;
                // Waits in 100 ms steps, up to iSerialTimeout / 100 steps per attempt (e.g. 10
                // steps for 1000 ms). Each timed-out wait increments repeat and writes the frame
                // again. The loop ends at the first byte seen or once repeat passes iSerialRepeat.
                while ( bNoAnswer && repeat <= CommunicationTimeout.iSerialRepeat)
                {
                    while (SerijskaKom.comport.BytesToRead == 0 & delay < CommunicationTimeout.iSerialTimeout / step)
                    {
                        CekanjeAlgoritam.Cekaj(step);
                        delay++;
                    }
                    if (delay >= CommunicationTimeout.iSerialTimeout / step)
                    {
                        repeat++;
                        delay = 0;
                        SerijskaKom.comport.Write(bDataToSend, 0, bDataToSend.Length);
                    }
                    else
                    {
                        bNoAnswer = false;
                    }
                }
                if (SerijskaKom.comport.BytesToRead > 0)
                {
                    // Whatever bytes are buffered at this point are read as one frame, and bOcitaj
                    // keeps them after the call.
                    bOcitaj = new byte[SerijskaKom.comport.BytesToRead];
                    SerijskaKom.comport.Read(bOcitaj, 0, bOcitaj.Length);
                    b01 = bOcitaj;
                    if (ValidSOH(b01))
                    {
                        Success = true;
                    }
                }
                else
                {
                    Success = false;
                }
            }
            if (Success)
            {

                // Code page 1252 is used unless the reply picks another. The character at payload
                // position 6, minus '0', indexes iFontEncodingsFlpFonts; a missing or out-of-range
                // value falls back to the list's first entry when the list has one. This is the
                // same character that ObradiAPOdgovor puts into column 7.
                int iWindowsEncoding = 1252;
                System.Text.Encoding iTo = System.Text.Encoding.GetEncoding(iWindowsEncoding);
                if (DisplayStudio2011.Properties.Settings.Default.bEthernet)
                {
                    // The UDP datagram is decoded whole, with no frame to strip, so position 6 is
                    // read straight from it.
                    if (b01.Length > 3 + 3 && b01[3 + 3] - '0' >= 0 && b01[3 + 3] - '0' < iFontEncodingsFlpFonts.Count)
                    {
                        iWindowsEncoding = iFontEncodingsFlpFonts[b01[3 + 3] - '0'];
                        iTo = System.Text.Encoding.GetEncoding(iWindowsEncoding);
                    }
                    else
                    {
                        if (iFontEncodingsFlpFonts.Count > 0)
                        {
                            iWindowsEncoding = iFontEncodingsFlpFonts[0];
                            iTo = System.Text.Encoding.GetEncoding(iWindowsEncoding);
                        }
                    }
                    // Device byte sequences are turned back into their text patterns in the chosen
                    // code page before the bytes become a string.
                    b01 = this.ZameniTimeDateTemperature(b01, iWindowsEncoding, false);
                    sOdgovor = iTo.GetString(b01);
                }
                else
                {
                    // Strips the 7 header bytes and the 2 checksum bytes, leaving the data. A
                    // 12-byte frame gives a 3-byte payload, and ValidSOH has already ensured at
                    // least 9 bytes.
                    byte[] bPom = new byte[b01.Length - 9];
                    for (int k = 0; k < bPom.Length; k++)
                    {
                        bPom[k] = b01[k + 7];
                    }
                    if (bPom.Length > 3 + 3 && bPom[3 + 3] - '0' >= 0 && bPom[3 + 3] - '0' < iFontEncodingsFlpFonts.Count)
                    {
                        iWindowsEncoding = iFontEncodingsFlpFonts[bPom[3 + 3] - '0'];
                        iTo = System.Text.Encoding.GetEncoding(iWindowsEncoding);
                    }
                    else
                    {
                        if (iFontEncodingsFlpFonts.Count > 0)
                        {
                            iWindowsEncoding = iFontEncodingsFlpFonts[0];
                            iTo = System.Text.Encoding.GetEncoding(iWindowsEncoding);
                        }
                    }
                    bPom = this.ZameniTimeDateTemperature(bPom, iWindowsEncoding, false);
                    sOdgovor = iTo.GetString(bPom);
                }
            }
            return sOdgovor;
        }
        /// <summary>
        /// Builds a serial frame from 7 header bytes, the data encoded in code page iEnkoding, and
        /// a big-endian 16-bit sum of all preceding bytes, with checksum slots 5 and 6 counted as
        /// zero. For "?1\0", the data is 3 bytes, the frame 12 bytes, and the sum
        /// 209+1+9+0+3+63+49+0 = 334, stored as 0x01, 0x4E.
        /// </summary>
        private byte[] SOHstring(string data, int iEnkoding)
        {
            System.Text.Encoding iTo = System.Text.Encoding.GetEncoding(iEnkoding);
            byte[] bData = iTo.GetBytes(data);
            byte[] bOut = new byte[bData.Length + 9];
            bOut[0] = 0xD1; // SOH
            bOut[1] = 1; // TO
            bOut[2] = 9; // FROM
            bOut[3] = (byte)(bData.Length / 0x100); // LengthH
            bOut[4] = (byte)(bData.Length % 0x100); // LengthL
            bOut[5] = 0; // CheckSum
            bOut[6] = 0; // CheckSum
            int i;
            for (i = 0; i < bData.Length; i++)
            {
                bOut[i + 7] = bData[i]; // Data
            }
            int iCheckSum = 0;
            for (i = 0; i < bOut.Length - 2; i++)
            {
                iCheckSum += bOut[i];
            }
            iCheckSum = iCheckSum % 0x10000;
            bOut[bOut.Length - 2] = (byte)(iCheckSum / 0x100); // CheckSum
            bOut[bOut.Length - 1] = (byte)(iCheckSum % 0x100); // CheckSum
            return bOut;
        }
    }
}
