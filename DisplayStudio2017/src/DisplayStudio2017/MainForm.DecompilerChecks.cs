/*
 * Parses instruction slices of a compiled program read back from a display into editor objects,
 * and rebuilds the program's media as files. Most Provera methods take one slice bKod, check its
 * leading bytes and return a filled DisplejObjekat or TextObject, some returning null when the
 * bytes don't fit; addresses are big-endian byte pairs, and text and loop addresses are made
 * relative by subtracting iIntFlashAddr. TekstObjekta reads a zero-terminated string from
 * bListCompiledDownload and turns two-byte tags into format letters, which ProveraTeksta then
 * classifies. ArrayDecompressedMedia decompresses every medium across all display parts, writes
 * images and frame dumps under sPutanja and reports each to PoredjenjeSaLibrary.
 * IzmeniImeMedijauDisplejObjektima renames media references across the timeline tabs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Media;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Timers;

namespace DisplayStudio2017
{
    public partial class MainForm : Form
    {
        /**************************** DOWNLOAD FROM DISPLAY ***************************/

        int LoopPocetak(byte[] bKod)
        {
            // Returns -1 unless the slice starts with 0x16, byte 1 is 0x01 or 0x02 and byte 2 is
            // 0x00 or 0x01; then bytes 3 and 4 form a big-endian start, e.g.
            // {0x16,0x01,0x00,0x02,0x10} gives 2*256+16 = 528. The single | evaluates both sides
            // but gives the same result as || here.
            int iPocetak = -1;
            if (bKod[0] == 0x16)
            {
                if (bKod[1] == 0x01 | bKod[1] == 0x02)
                {
                    if (bKod[2] == 0x00 | bKod[2] == 0x01)
                        iPocetak = bKod[3] * 256 + bKod[4];
                }
            }
            return iPocetak;
        }

        /// <summary>
        /// Returns true only when the slice starts with 0x1D or 0x11, byte 1 is 0x01 or 0x02, and
        /// the loop end it encodes equals iRollTextVarLokacija plus iDuzinaLC; every other shape
        /// returns false, so the initial true is always overwritten.
        /// </summary>
        bool ProveraLoopaKraj(byte[] bKod, int iRollTextVarLokacija, int iDuzinaLC)
        {
            bool bLoopEnd = true;
            if (bKod[0] == 0x1D | bKod[0] == 0x11)
            {
                if (bKod[1] == 0x01 | bKod[1] == 0x02)
                {
                    // Bytes 2 and 3 give an absolute address, made relative by subtracting
                    // iIntFlashAddr; e.g. 0x12,0x00 is 4608, and with iIntFlashAddr 4096 the end
                    // is 512, so the loop ends when location plus length is 512.
                    int iKrajLoopa = bKod[2] * 256 + bKod[3] - this.iIntFlashAddr;
                    if (iRollTextVarLokacija + iDuzinaLC == iKrajLoopa)
                        bLoopEnd = true;
                    else
                        bLoopEnd = false;
                }
                else
                    bLoopEnd = false;
            }
            else
                bLoopEnd = false;
            return bLoopEnd;
        }

        /// <summary>
        /// Expects byte 0 to be 0x2E, byte 1 0x07 and byte 2 0x16; when byte 3 is 0x01 or 0x02 and
        /// byte 4 is 0x00 or 0x01, the text width is bytes 5–6 minus iSirinaDispleja, so 0x01,0x40
        /// (320) on a 128-wide display gives 192. Null is returned when byte 0, 1 or 3 fails; a
        /// mismatch at byte 2 or byte 4 still returns an object with SirinaTeksta left at its
        /// default.
        /// </summary>
        DisplejObjekat ProveraRollingTekst(byte[] bKod)
        {
            DisplejObjekat displayObject = new DisplejObjekat();
            if(bKod[0] == 0x2E)
            {
                if(bKod[1] == 0x07)
                {
                    if(bKod[2] == 0x16)
                    {
                        if(bKod[3] == 0x01 | bKod[3] == 0x02)
                        {
                            if(bKod[4] == 0x00 | bKod[4] == 0x01)
                            {
                                displayObject.SirinaTeksta = bKod[5] * 256 + bKod[6] - this.iSirinaDispleja;
                            }
                        }
                        else
                            displayObject = null;
                    }
                }
                else
                    displayObject = null;
            }
            else
                displayObject = null;
            return displayObject;
        }

				/// <summary>
				/// Reads the address of a text's string from the slice and fills Text and Tip. iTip
				/// 0 takes the address from bytes 2–3 after checking byte 1; iTip 1 requires byte 1
				/// to equal iRollingBrojac and takes it from bytes 3–4 after checking byte 2. A
				/// failed check returns null, and any other iTip returns an empty TextObject.
				/// </summary>
				DisplejObjekat.TextObject ProveraTeksta(byte[] bKod, int iTip, int iRollingBrojac, int iEnkoding)
        {
            DisplejObjekat.TextObject tActualText = new DisplejObjekat.TextObject();
            if (iTip == 0)
            {
                if (bKod[1] == 0x00 | bKod[1] == 0x01)
                {
                    // Addresses in the slice are absolute; subtracting iIntFlashAddr turns them
                    // into indexes into bListCompiledDownload.
                    int TextStartAdress = bKod[2] * 256 + bKod[3] - iIntFlashAddr;
                    // The string is read from the field bListCompiledDownload, not from bKod, so
                    // the whole compiled image must already be loaded when this runs.
                    tActualText.Text = this.TekstObjekta(bListCompiledDownload, TextStartAdress, iEnkoding);
                    tActualText.Tip = "Text";
                    // These format strings are what TekstObjekta produces from its tags, so a
                    // stored hour tag, ':' and minute tag come back as "HH:mm" and mark the text
                    // as Time. The three groups don't overlap, so at most one of them overrides
                    // the default "Text".
                    if ((tActualText.Text == "HH:mm:ss") | (tActualText.Text == "HH:mm") | (tActualText.Text == "HH mm") | (tActualText.Text == "hh:mm AM") |
                        (tActualText.Text == "hh mm AM") | (tActualText.Text == "Nh") | (tActualText.Text == "Nm") | (tActualText.Text == "Ns"))
                        tActualText.Tip = "Time";
                    if ((tActualText.Text == "dd.mon") | (tActualText.Text == "dd.MM.") | (tActualText.Text == "dd.MM.yy") | (tActualText.Text == "dd.MM.yyyy") |
                        (tActualText.Text == "dd") | (tActualText.Text == "MM") | (tActualText.Text == "mon") | (tActualText.Text == "yy") | (tActualText.Text == "yyyy")
                        | (tActualText.Text == "ND") | (tActualText.Text == "NM"))
                        tActualText.Tip = "Date";
                    if ((tActualText.Text == "nn\u00B0C") | (tActualText.Text == "nn\u00B0F"))
                        tActualText.Tip = "Temperature";
                }
                else
                    tActualText = null;
            }
            if (iTip == 1)
            {
                if (bKod[1] == iRollingBrojac)
                {
                    if (bKod[2] == 0x00 | bKod[2] == 0x01)
                    {
                        // Same decoding as the iTip 0 branch, shifted one byte to the right
                        // because byte 1 carries the rolling counter.
                        int TextStartAdress = bKod[3] * 256 + bKod[4] - this.iIntFlashAddr;
                        tActualText.Text = this.TekstObjekta(bListCompiledDownload, TextStartAdress, iEnkoding);
                        tActualText.Tip = "Text";
                        if ((tActualText.Text == "HH:mm:ss") | (tActualText.Text == "HH:mm") | (tActualText.Text == "HH mm") | (tActualText.Text == "hh:mm AM") |
                        (tActualText.Text == "hh mm AM") | (tActualText.Text == "Nh") | (tActualText.Text == "Nm") | (tActualText.Text == "Ns"))
                            tActualText.Tip = "Time";
                        if ((tActualText.Text == "dd.mon") | (tActualText.Text == "dd.MM.") | (tActualText.Text == "dd.MM.yy") | (tActualText.Text == "dd.MM.yyyy") |
                            (tActualText.Text == "dd") | (tActualText.Text == "MM") | (tActualText.Text == "mon") | (tActualText.Text == "yy") | (tActualText.Text == "yyyy")
                            | (tActualText.Text == "ND") | (tActualText.Text == "NM"))
                            tActualText.Tip = "Date";
                        if ((tActualText.Text == "nn\u00B0C") | (tActualText.Text == "nn\u00B0F"))
                            tActualText.Tip = "Temperature";
                    }
                    else
                        tActualText = null;
                }
                else
                    tActualText = null;
            }
            return tActualText;
        }

				/// <summary>
				/// Collects bytes from iPozicija up to the first 0x00 or the array end, picks an
				/// Encoding from iEnkoding, replaces tag pairs with format letters and decodes the
				/// result. A position at or past the end of bUlaz yields an empty string.
				/// </summary>
				private string TekstObjekta(byte[] bUlaz, int iPozicija, int iEnkoding)
        {
            string sObjectText = null;
            List<byte> bPrivrememiNiz = new List<byte>(); //ovde se stavljaju sva slova pre nego se zavrsi obrada.
            System.Text.Encoding enc;
            for (int broj = iPozicija; broj < bUlaz.Length; broj++)
            {
                if (bUlaz[broj] != 0x00)
                    bPrivrememiNiz.Add(bUlaz[broj]);
                else
                    break; // 0x00 oznacava kraj teksta
            }

            // Two code page numbers are mapped to named ISO encodings instead of being passed to
            // GetEncoding directly; any other number is tried as a code page, and ASCII is used if
            // GetEncoding throws.
            if (iEnkoding == 1259)
                enc = System.Text.Encoding.GetEncoding("iso-8859-3");
            else if (iEnkoding == 1262)
                enc = System.Text.Encoding.GetEncoding("iso-8859-5");
            else
            {
                try
                {
                    enc = System.Text.Encoding.GetEncoding(iEnkoding);
                }
                catch
                {
                    enc = System.Text.Encoding.ASCII;
                }
            }

            // Prolazi Niz karaktera i trazi tagove za datume i vreme.
            for (int i = 0; i < bPrivrememiNiz.Count - 1; i++)
            {
                // Each tag is 0x01 followed by a code byte, and the pair is overwritten in place
                // by encoded letters, e.g. 0x01 0x01 becomes "HH". The loop stops before the last
                // byte, so a trailing lone 0x01 stays as is, and Count is re-read on every pass so
                // bytes inserted below are covered.
                if (bPrivrememiNiz[i] == 0x01 & bPrivrememiNiz[i + 1] == 0x01)
                {
                    byte[] privremenaSlova = enc.GetBytes("HH");
                    bPrivrememiNiz[i] = privremenaSlova[0];
                    bPrivrememiNiz[i + 1] = privremenaSlova[1];
                }
                if (bPrivrememiNiz[i] == 0x01 & bPrivrememiNiz[i + 1] == 0x02)
                {
                    byte[] privremenaSlova = enc.GetBytes("hh");
                    bPrivrememiNiz[i] = privremenaSlova[0];
                    bPrivrememiNiz[i + 1] = privremenaSlova[1];
                }
                if (bPrivrememiNiz[i] == 0x01 & bPrivrememiNiz[i + 1] == 0x03)
                {
                    byte[] privremenaSlova = enc.GetBytes("AM");
                    bPrivrememiNiz[i] = privremenaSlova[0];
                    bPrivrememiNiz[i + 1] = privremenaSlova[1];
                }
                if (bPrivrememiNiz[i] == 0x01 & bPrivrememiNiz[i + 1] == 0x04)
                {
                    byte[] privremenaSlova = enc.GetBytes("mm");
                    bPrivrememiNiz[i] = privremenaSlova[0];
                    bPrivrememiNiz[i + 1] = privremenaSlova[1];
                }
                if (bPrivrememiNiz[i] == 0x01 & bPrivrememiNiz[i + 1] == 0x05)
                {
                    byte[] privremenaSlova = enc.GetBytes("ss");
                    bPrivrememiNiz[i] = privremenaSlova[0];
                    bPrivrememiNiz[i + 1] = privremenaSlova[1];
                }
                if (bPrivrememiNiz[i] == 0x01 & bPrivrememiNiz[i + 1] == 0x0E)
                {
                    byte[] privremenaSlova = enc.GetBytes("Nh");
                    bPrivrememiNiz[i] = privremenaSlova[0];
                    bPrivrememiNiz[i + 1] = privremenaSlova[1];
                }
                if (bPrivrememiNiz[i] == 0x01 & bPrivrememiNiz[i + 1] == 0x0F)
                {
                    byte[] privremenaSlova = enc.GetBytes("Nm");
                    bPrivrememiNiz[i] = privremenaSlova[0];
                    bPrivrememiNiz[i + 1] = privremenaSlova[1];
                }
                if (bPrivrememiNiz[i] == 0x01 & bPrivrememiNiz[i + 1] == 0x10)
                {
                    byte[] privremenaSlova = enc.GetBytes("Ns");
                    bPrivrememiNiz[i] = privremenaSlova[0];
                    bPrivrememiNiz[i + 1] = privremenaSlova[1];
                }
                if (bPrivrememiNiz[i] == 0x01 & bPrivrememiNiz[i + 1] == 0x06)
                {
                    byte[] privremenaSlova = enc.GetBytes("dd");
                    bPrivrememiNiz[i] = privremenaSlova[0];
                    bPrivrememiNiz[i + 1] = privremenaSlova[1];
                }
                if (bPrivrememiNiz[i] == 0x01 & bPrivrememiNiz[i + 1] == 0x07)
                {
                    byte[] privremenaSlova = enc.GetBytes("MM");
                    bPrivrememiNiz[i] = privremenaSlova[0];
                    bPrivrememiNiz[i + 1] = privremenaSlova[1];
                }
                if (bPrivrememiNiz[i] == 0x01 & bPrivrememiNiz[i + 1] == 0x08)
                {
                    // "mon" needs three bytes, so the third is inserted after the pair and the
                    // list grows by one; later bytes shift right, e.g. {0x01,0x08,'.'} becomes
                    // "mon.".
                    byte[] privremenaSlova = enc.GetBytes("mon");
                    bPrivrememiNiz[i] = privremenaSlova[0];
                    bPrivrememiNiz[i + 1] = privremenaSlova[1];
                    bPrivrememiNiz.Insert(i + 2, privremenaSlova[2]);
                }
                if (bPrivrememiNiz[i] == 0x01 & bPrivrememiNiz[i + 1] == 0x09)
                {
                    // "yyyy" overwrites the pair and inserts two more bytes, so the list grows by
                    // two.
                    byte[] privremenaSlova = enc.GetBytes("yyyy");
                    bPrivrememiNiz[i] = privremenaSlova[0];
                    bPrivrememiNiz[i + 1] = privremenaSlova[1];
                    bPrivrememiNiz.Insert(i + 2, privremenaSlova[2]);
                    bPrivrememiNiz.Insert(i + 3, privremenaSlova[3]);
                }
                if (bPrivrememiNiz[i] == 0x01 & bPrivrememiNiz[i + 1] == 0x0A)
                {
                    byte[] privremenaSlova = enc.GetBytes("yy");
                    bPrivrememiNiz[i] = privremenaSlova[0];
                    bPrivrememiNiz[i + 1] = privremenaSlova[1];
                }
                if (bPrivrememiNiz[i] == 0x01 & bPrivrememiNiz[i + 1] == 0x0C)
                {
                    byte[] privremenaSlova = enc.GetBytes("NM");
                    bPrivrememiNiz[i] = privremenaSlova[0];
                    bPrivrememiNiz[i + 1] = privremenaSlova[1];
                }
                if (bPrivrememiNiz[i] == 0x01 & bPrivrememiNiz[i + 1] == 0x0D)
                {
                    byte[] privremenaSlova = enc.GetBytes("ND");
                    bPrivrememiNiz[i] = privremenaSlova[0];
                    bPrivrememiNiz[i + 1] = privremenaSlova[1];
                }
                if (bPrivrememiNiz[i] == 0x01 & bPrivrememiNiz[i + 1] == 0x0B)
                {
                    byte[] privremenaSlova = enc.GetBytes("nn");
                    bPrivrememiNiz[i] = privremenaSlova[0];
                    bPrivrememiNiz[i + 1] = privremenaSlova[1];
                }
            }
            // Sva tekstualna slova ce se ispravno prenetu u niz bajtova.
            byte[] bObjectText = new byte[bPrivrememiNiz.Count];
            // Copies the edited list into an array of the same length for decoding.
            for (int i = 0; i < bObjectText.Length; i++)
            {
                bObjectText[i] = System.Convert.ToByte(bPrivrememiNiz[i]);
            }
            // For code page 1256 each byte becomes the low byte of a UTF-16 code unit whose high
            // byte is 0xFE, decoded with Encoding.Unicode (little-endian), so byte 0x41 yields
            // U+FE41 instead of going through enc.
            if (iEnkoding == 1256)
            {
                byte[] bObjectArrayArabic = new byte[bObjectText.Length * 2];
                for (int i = 0; i < bObjectArrayArabic.Length; i++)
                {
                    // In little-endian order odd indexes hold the high byte and even index 2n
                    // holds bObjectText[n], so the array is exactly twice as long.
                    if (i % 2 == 1)
                        bObjectArrayArabic[i] = 0xFE;
                    else
                        bObjectArrayArabic[i] = bObjectText[i / 2];
                }
                sObjectText = System.Text.Encoding.Unicode.GetString(bObjectArrayArabic);
            }
            else sObjectText = enc.GetString(bObjectText); //Konvertujemo niz slova u string
            return sObjectText;
        }

        /// <summary>
        /// The attribute byte packs zoom in its upper three bits and font index in its lower five:
        /// 0x45 (69) gives Zoom 2 and FontIndex 5.
        /// </summary>
        DisplejObjekat.TextObject ProveraFontaZooma(byte[] bKod)
        {
            DisplejObjekat.TextObject tActualText = new DisplejObjekat.TextObject();
            tActualText.Zoom = bKod[1] / 32;
            tActualText.FontIndex = bKod[1] % 32;
            return tActualText;
        }

        /// <summary>
        /// Grayscale slices carry intensity in byte 0 and a level in byte 1 that scales each
        /// channel of BojaPiksela; RGB slices carry the color directly in bytes 2–4. For any other
        /// display type neither branch runs and the color stays at its default.
        /// </summary>
        DisplejObjekat.TextObject ProveraBojeObjekta(byte[] bKod)
        {
            DisplejObjekat.TextObject tActualText = new DisplejObjekat.TextObject();
            if (tipdispleja == MainForm.TipDispleja.Grayscale)
            {
                tActualText.Intenzitet = bKod[0];
                // The cast truncates: level 128 with R 255 gives 128, while level 100 with R 200
                // gives 78.43, stored as 78.
                tActualText.BojaObjekta[0] = (byte)((bKod[1] / 255.0) * BojaPiksela.R);
                tActualText.BojaObjekta[1] = (byte)((bKod[1] / 255.0) * BojaPiksela.G);
                tActualText.BojaObjekta[2] = (byte)((bKod[1] / 255.0) * BojaPiksela.B);
            }
            else if (tipdispleja == MainForm.TipDispleja.RGB)
            {
                tActualText.BojaObjekta[0] = bKod[2];
                tActualText.BojaObjekta[1] = bKod[3];
                tActualText.BojaObjekta[2] = bKod[4];
            }
            return tActualText;
        }

        /// <summary>
        /// iOsa 0 writes Xpoz and any other value writes Ypoz. Tip 0 reads a fixed big-endian
        /// position from bytes 1–2; Tip 1 reads byte 1 as a sub-kind, where 0x00 gives a position
        /// from bytes 2–3 minus 65536, 0x01 binds the text to a panel variable, and anything else
        /// returns null.
        /// </summary>
        DisplejObjekat.TextObject ProveraXY(byte[] bKod, int Tip, int iOsa)
        {
            DisplejObjekat.TextObject tActualText = new DisplejObjekat.TextObject();
            if (Tip == 0) // Stalna pozicija
            {
                if (iOsa == 0)
                    tActualText.Xpoz = (bKod[1] * 256 + bKod[2]) ;
                else
                    tActualText.Ypoz = (bKod[1] * 256 + bKod[2]) ;
            }

            if (Tip == 1) // Dinamicka pozicija
            {
                if (bKod[1] == 0x00) // Datum i vreme
                {
                    if (iOsa == 0)
                        tActualText.Xpoz = (bKod[2] * 256 + bKod[3]) - 65536;
                    else
                        tActualText.Ypoz = (bKod[2] * 256 + bKod[3]) - 65536;
                }
                else if (bKod[1] == 0x01) // Rolling
                {
                    // A new SlowRollingText entry is opened only when the text counter has moved
                    // past the text that opened the previous entry, so all rolling coordinates of
                    // one text object share one entry, and iBrojacSvihSlowRollingTekstova then
                    // points at it.
                    if (iBrojacSvihTekstova > iIndeksPredhodnogTeksta)
                    {
                        listaSlowRollingTekstova.Add(new SlowRollingText());
                        iBrojacSvihSlowRollingTekstova = listaSlowRollingTekstova.Count - 1;
                        iIndeksPredhodnogTeksta = iBrojacSvihTekstova;
                    }
                    // iBrojacSvihSlowRollingTekstova is the index of the entry of this text.
                    listaSlowRollingTekstova[iBrojacSvihSlowRollingTekstova].BrojPromenljivihTeksta++; //Na kraju se dobija koliko vremena|rolovanog teksta ima samo u jednom tekstualnom objektu.
                    // Byte 3 names the panel variable, and only the first matching entry of
                    // listaIndeksaPromenljivihPanela is used. If none matches, the position stays
                    // at its default and RollingText is not set, although BrojPromenljivihTeksta
                    // was still incremented.
                    int iTekstIndex =bKod[3];
                    if (iOsa == 0)
                    {
                        for (int j = 0; j < listaIndeksaPromenljivihPanela.Count; j++) //SubLine i rolling uzimaju vrednost panela
                        {
                            if (iTekstIndex == listaIndeksaPromenljivihPanela[j])
                            {
                                tActualText.Xpoz = listaVrednostiPromenljivihPanela[j];
                                // Records that this panel variable drives the X axis (0), then
                                // copies its index, value and axis into the text's entry with a
                                // starting change of 0, keeping those four lists the same length.
                                listaKoordinatnihOsaPromenljivihPanela[j] = 0;
                                tActualText.RollingText = true;
                                listaSlowRollingTekstova[iBrojacSvihSlowRollingTekstova].listaIndeksaPromenljivihTeksta.Add(listaIndeksaPromenljivihPanela[j]);
                                listaSlowRollingTekstova[iBrojacSvihSlowRollingTekstova].listaVrednostiPromenljivihTeksta.Add(listaVrednostiPromenljivihPanela[j]);
                                listaSlowRollingTekstova[iBrojacSvihSlowRollingTekstova].listaKoordinatnihOsaPromenljivihTeksta.Add(listaKoordinatnihOsaPromenljivihPanela[j]);
                                listaSlowRollingTekstova[iBrojacSvihSlowRollingTekstova].listaPromeneVrednostiPromenljivihTeksta.Add(0);
                                break;
                            }
                        }
                    }
                    else
                    {
                        for (int j = 0; j < listaIndeksaPromenljivihPanela.Count; j++) //SubLine i rolling uzimaju vrednost panela
                        {
                            if (iTekstIndex == listaIndeksaPromenljivihPanela[j])
                            {
                                tActualText.Ypoz = listaVrednostiPromenljivihPanela[j];
                                // Same as the X branch, with axis 1 recorded for Y.
                                listaKoordinatnihOsaPromenljivihPanela[j] = 1;
                                tActualText.RollingText = true;
                                listaSlowRollingTekstova[iBrojacSvihSlowRollingTekstova].listaIndeksaPromenljivihTeksta.Add(listaIndeksaPromenljivihPanela[j]);
                                listaSlowRollingTekstova[iBrojacSvihSlowRollingTekstova].listaVrednostiPromenljivihTeksta.Add(listaVrednostiPromenljivihPanela[j]);
                                listaSlowRollingTekstova[iBrojacSvihSlowRollingTekstova].listaKoordinatnihOsaPromenljivihTeksta.Add(listaKoordinatnihOsaPromenljivihPanela[j]);
                                listaSlowRollingTekstova[iBrojacSvihSlowRollingTekstova].listaPromeneVrednostiPromenljivihTeksta.Add(0);
                                break;
                            }
                        }
                    }
                }
                else
                    tActualText = null;
            }
            return tActualText;
        }

        /// <summary>
        /// Bytes 2–3 give the media index when byte 1 is 0x00 or 0x01; any other byte 1 returns
        /// null.
        /// </summary>
        DisplejObjekat ProveraSlike(byte[] bKod)
        {
            DisplejObjekat displayObject = new DisplejObjekat();
            if (bKod[1] == 0x00 | bKod[1] == 0x01)
            {
                int iImageIndex = bKod[2] * 256 + bKod[3];
                int iImageIndexZameniPlaceholder = iImageIndex;
                displayObject.IndeksMedija = iImageIndexZameniPlaceholder; // upisuje indeks medija u displej objekat
                if (iImageIndexZameniPlaceholder == -1)
                    displayObject = null; // ukoliko je indeks medija -1 displej objekat je null
            }
            else
                displayObject = null;
            return displayObject;
        }

        DisplejObjekat ProveraAnimacije(byte[] bKod)
        {
            DisplejObjekat displayObject = new DisplejObjekat();
            displayObject.FrameRate = bKod[1];
            // The upload writes a type-3 animation as 0x01 and a type-7 one as 0x2B
            // (PANIM_T7_AT_0_0), each with its index in its own folder. Any other form yields null,
            // even though FrameRate was already set.
            if (bKod[2] == 0x01 || bKod[2] == 0x2B)
            {
                // The tag byte picks the DMVFile type, and bytes 4–5 carry the big-endian index,
                // e.g. 0x00,0x03 is index 3.
                displayObject.FileType = bKod[2] == 0x01 ? DMVFile.FILETYPE_1C_FIXED_ANIMATION : DMVFile.FILETYPE_1C_ANIMATION;
                displayObject.IndeksMedija = bKod[4] * 256 + bKod[5];
            }
            else
            {
                displayObject = null;
            }
            return displayObject;
        }

        /// <summary>
        /// FrameRate comes from byte 1 and the tag in byte 2 chooses the source; any other tag
        /// returns null even though FrameRate was already set.
        /// </summary>
        DisplejObjekat ProveraPrelaza(byte[] bKod)
        {
            DisplejObjekat displayObject = new DisplejObjekat();
            displayObject.FrameRate = bKod[1];
            if (bKod[2] == 0x02) // efekat iz library ili slika
            {
                displayObject.IndeksMedija = bKod[4] * 256 + bKod[5];
            }
            else if (bKod[2] == 0x06) // ugrađen efekat
            {
                // -1 marks a built-in transition whose number is taken from byte 3;
                // IzmeniImeMedijauDisplejObjektima checks IndeksMedija >= 0, so renaming leaves
                // these objects alone.
                displayObject.IndeksMedija = -1;
                displayObject.IndeksUgradjenogPrelaza = bKod[3];
            }
            else
            {
                displayObject = null;
            }
            return displayObject;
        }

        /// <summary>
        /// Rebuilds every medium listed for the first display: the outer loop walks media i, and
        /// the inner loop walks display parts j and decodes part j's compressed bytes into the
        /// frame bitmaps. All per-display lists are indexed [display][medium] and must hold at
        /// least as many media as list 0. After the last part the frames are flipped, images are
        /// saved as .bmp and wipes and animations as frame dumps, each is reported to
        /// PoredjenjeSaLibrary, and the progress bar advances by one per medium.
        /// </summary>
        private void ArrayDecompressedMedia(List<List<byte[]>> bNizKompresovanihMedijaListaDispleji, List<List<string>> sNizMedijaListaDispleji, List<List<int>> iVrstaMedijaDispleji, List<List<int>> iBrojFrejmovaMedijaDispleji,
            List<List<int>> iPocetnaAdresaMedijaDispleji, List<List<int>> iSirinaMedijaDispleji, List<List<int>> iVisinaMedijaDispleji)
        {
            // These download lists are cleared so that a repeated download starts from empty
            // lists.
            MemorijskaLokacijaDownloadSlike.Clear();
            MemorijskaLokacijaDownloadPrelazi.Clear();
            MemorijskaLokacijaDownloadAnimacije.Clear();
            LibraryIndeksDownloadSlike.Clear();
            LibraryIndeksDownloadPrelazi.Clear();
            LibraryIndeksDownloadAnimacije.Clear();
            BrojFrejmovaDownloadPrelazi.Clear();
            BrojFrejmovaDownloadAnimacije.Clear();
            // Provera Na kraju trebaju da se dobiju svi element o vrsti medija, kao i njihovi pocetci u memoriji
            for (int i = 0; i < bNizKompresovanihMedijaListaDispleji[0].Count; i++) //Petlja upisuje svaki frejm medija
            {

                // One slot per frame of medium i, counted from display 0. Every slot starts as the
                // same blank display-sized 24bpp bitmap, and on each part pass slot k is handed to
                // the frame decoder and replaced by whatever it returns.
                Bitmap[] bDecompressedFrames = new Bitmap[iBrojFrejmovaMedijaDispleji[0][i]];
                Bitmap bLastNewFrame = null;
                bLastNewFrame = new Bitmap(iSirinaDispleja, iVisinaDispleja, PixelFormat.Format24bppRgb);
                for (int j = 0; j < bDecompressedFrames.Length; j++)
                {
                    bDecompressedFrames[j] = bLastNewFrame;
                }
                byte[] bGifArray = null;

                for (int j = 0; j < bNizKompresovanihMedijaListaDispleji.Count; j++) //Petlja spaja sve delove medija
                {
                    // Sets the fields holding part j's position, counted down the vertical
                    // displays first: with iNumofVerticalDisplays 2, part 3 is horizontal 1,
                    // vertical 1.
                    iHorizontalDisplay = j / iNumofVerticalDisplays;
                    iVerticalDisplay = j % iNumofVerticalDisplays;
                    int iMediaWidth = iSirinaDispleja;
                    int iMediaHeight = iVisinaDispleja;
                    // Only external flash version 2 stores a width and height per medium;
                    // otherwise every medium is treated as display-sized.
                    if (verzijaEksternogFlesa == 2)
                    {
                        iMediaWidth = iSirinaMedijaDispleji[j][i];
                        iMediaHeight = iVisinaMedijaDispleji[j][i];
                    }
                    // Decompresses all frames of medium i in part j into one byte array, which is
                    // sliced frame by frame below.
                    byte[] bAllDecompressedNewFrames = DekompresujNizBajtovaDownloadFromDisplay(bNizKompresovanihMedijaListaDispleji[j][i], iBrojFrejmovaMedijaDispleji[j][i], false, iMediaWidth, iMediaHeight);
                    int iIndexDecompresovanogFrejma = 0;
                    // bLastFrame is sized to one raw frame: width*height/8 for BW, width*height
                    // for grayscale, and three times that for RGB. Split mode divides this by the
                    // number of displays, e.g. 128x32 BW over 2 displays gives 512/2 = 256 bytes.
                    // This length is also the slice size read below.
                    if (displejmod != MainForm.DisplejMod.Split)
                    {
                      if (tipdispleja == MainForm.TipDispleja.BW)
                        bLastFrame = new byte[iMediaWidth * iMediaHeight / 8];
                      else if (tipdispleja == MainForm.TipDispleja.Grayscale)
                        bLastFrame = new byte[iMediaWidth * iMediaHeight]; // za grayscale mod
                      else if (tipdispleja == MainForm.TipDispleja.RGB)
                        bLastFrame = new byte[iMediaWidth * iMediaHeight * 3]; // za RGB mod
                    }
                    else // u slucaju da se dekompresuje u split modu
                    {
                      if (tipdispleja == MainForm.TipDispleja.BW)
                        bLastFrame = new byte[iMediaWidth * iMediaHeight / 8 / (iNumofVerticalDisplays * iNumofHorizontalDisplays)];
                      else if (tipdispleja == MainForm.TipDispleja.Grayscale)
                        bLastFrame = new byte[iMediaWidth * iMediaHeight / (iNumofVerticalDisplays * iNumofHorizontalDisplays)]; // za grayscale mod
                      else if (tipdispleja == MainForm.TipDispleja.RGB)
                        bLastFrame = new byte[iMediaWidth * iMediaHeight * 3 / (iNumofVerticalDisplays * iNumofHorizontalDisplays)]; // za RGB mod
                    }

                    //Napravi bGifArray za iVrstaMedijaDispleji samo u poslednjem proslazu.
                    if (j == bNizKompresovanihMedijaListaDispleji.Count - 1)
                        bGifArray = new byte[0];

                    // Frames are taken in order at offsets that advance by the slice length, e.g.
                    // 256-byte frames start at 0, 256 and 512.
                    for (int k = 0; k < iBrojFrejmovaMedijaDispleji[j][i]; k++)
                    {
                        //Trebaju nam posebni bLastFrame pri svakom novom FOR ciklusu.
                        byte[] bNewFrame = IskopirajIzNiza(bAllDecompressedNewFrames, iIndexDecompresovanogFrejma, bLastFrame.Length);
                        // The decoder is chosen by tipdispleja; the BW and RGB decoders also
                        // receive the media size, while the grayscale one does not.
                        if (tipdispleja == MainForm.TipDispleja.BW)
                        {
                            bDecompressedFrames[k] = DecompressedFrameDownloadFromDisplay(bNewFrame, bLastFrame, bDecompressedFrames[k],
                              iMediaWidth, iMediaHeight);
                        }
                        else if (tipdispleja == MainForm.TipDispleja.Grayscale)
                        {
                          bDecompressedFrames[k] = DecompressedFrameDownloadFromDisplayGrayscale(bNewFrame, bLastFrame, bDecompressedFrames[k]);
                        }
                        else if (tipdispleja == MainForm.TipDispleja.RGB)
                        {
                          bDecompressedFrames[k] = DecompressedFrameDownloadFromDisplayRGB(bNewFrame, bLastFrame, bDecompressedFrames[k],
                            iMediaWidth, iMediaHeight);
                        }
                        // Frame k is complete only after the final part pass, so flipping and
                        // serialising happen here once per frame.
                        if (j == bNizKompresovanihMedijaListaDispleji.Count - 1)
                        {
                            //Posto se RPE iz displeja dobiju u W+ konvertujemo sliku naopacke u originalnu orijentaciju
                            bDecompressedFrames[k].RotateFlip(RotateFlipType.Rotate180FlipX);

                            // Image types 1, 5 and 22 are saved later from frame 0 alone; every
                            // other type appends each frame's pixel data to bGifArray.
                            if ((iVrstaMedijaDispleji[0][i] != 1) & (iVrstaMedijaDispleji[0][i] != 5) & (iVrstaMedijaDispleji[0][i] != 22))
                            {
                                if (tipdispleja == MainForm.TipDispleja.BW)
                                {
                                    LORSATRO.ConvertToBpp convertToBpp = new LORSATRO.ConvertToBpp(); //monochrome bmp
                                    Bitmap b = convertToBpp.copyToBpp(bDecompressedFrames[k], 1); //1 bit per pixel (bpp)
                                    MemoryStream savedMS = new MemoryStream();
                                    b.Save(savedMS, ImageFormat.Bmp);
                                    byte[] bPrepareSlika = savedMS.ToArray();
                                    // Saving as a 1bpp BMP and dropping the first 0x3E bytes
                                    // (14-byte file header, 40-byte info header and two-color
                                    // palette) leaves only the pixel rows.
                                    byte[] bGifDodatak = IskopirajIzNiza(bPrepareSlika, 0x3E, bPrepareSlika.Length - 0x3E);
                                    bGifArray = DodajuBajtNiz(bGifArray, bGifDodatak);
                                }
                                else if (tipdispleja == MainForm.TipDispleja.Grayscale)
                                {
                                    LORSATRO.ConvertToBpp convertToBpp = new LORSATRO.ConvertToBpp(); //grayscale bmp
                                    Bitmap b = convertToBpp.copyToBpp(bDecompressedFrames[k], 8); //8 bit per pixel (bpp)
                                    MemoryStream memStream = new MemoryStream ();
                                    b.Save(memStream, ImageFormat.Bmp);
                                    byte[] bPrepareSlika = memStream.ToArray ();
                                    // For 8bpp the skipped 0x436 bytes also cover a 256-entry
                                    // palette (54 + 1024 bytes).
                                    byte[] bGifDodatak = IskopirajIzNiza(bPrepareSlika, 0x436, bPrepareSlika.Length - 0x436);
                                    bGifArray = DodajuBajtNiz(bGifArray, bGifDodatak);
                                }
                                else if (tipdispleja == MainForm.TipDispleja.RGB)
                                {
                                    MemoryStream savedMS = new MemoryStream();
                                    bDecompressedFrames[k].Save(savedMS, ImageFormat.Bmp);
                                    byte[] bPrepareSlika = savedMS.ToArray();
                                    // A 24bpp BMP has no palette, so only the 0x36 (54) header
                                    // bytes are skipped.
                                    byte[] bGifDodatak = IskopirajIzNiza(bPrepareSlika, 0x36, bPrepareSlika.Length - 0x36); // GIF tip nije pravi tip gif, veze se  formatom bmp 24bpp
                                    bGifArray = DodajuBajtNiz(bGifArray, bGifDodatak);
                                }
                            }
                                
                        }
                        iIndexDecompresovanogFrejma += bNewFrame.Length;
                    }
                }
                // Image-type media keep only frame 0. On BW and RGB displays, types 5 and 22 go to
                // FloatingImages, and their name is paired with width and height in
                // floatingWidthsList and floatingHeightsList; type 1, and grayscale media of any
                // of these types, go to Images. Files are named after the medium and replace
                // existing ones.
                if ((iVrstaMedijaDispleji[0][i] == 1) | (iVrstaMedijaDispleji[0][i] == 5) | (iVrstaMedijaDispleji[0][i] == 22)) // ukoliko je slika u pitanju moramo okrenuti da bi bila vertikalno i horizontalno ogledalno okrenuta
                {
                    LORSATRO.ConvertToBpp convertToBpp = new LORSATRO.ConvertToBpp();
                    if (tipdispleja == MainForm.TipDispleja.BW)
                    {
                      Bitmap b = convertToBpp.copyToBpp(bDecompressedFrames[0], 1);
                      if ((iVrstaMedijaDispleji[0][i] == 5) | (iVrstaMedijaDispleji[0][i] == 22))
                      {
                        b.Save(sPutanja + "\\FloatingImages\\" + sNizMedijaListaDispleji[0][i] + ".bmp", ImageFormat.Bmp);
                        floatingWidthsList.Add(new KeyValuePair<string, int> (sNizMedijaListaDispleji[0][i], iSirinaMedijaDispleji[0][i]));
                        floatingHeightsList.Add(new KeyValuePair<string, int> (sNizMedijaListaDispleji[0][i], iVisinaMedijaDispleji[0][i]));
                      }
                      else
                        b.Save(sPutanja + "\\Images\\" + sNizMedijaListaDispleji[0][i] + ".bmp", ImageFormat.Bmp);
                    }
                    else if (tipdispleja == MainForm.TipDispleja.Grayscale)
                    {
                      Bitmap b = convertToBpp.copyToBpp(bDecompressedFrames[0], 8);
                      b.Save(sPutanja + "\\Images\\" + sNizMedijaListaDispleji[0][i] + ".bmp", ImageFormat.Bmp);
                    }
                    else if (tipdispleja == MainForm.TipDispleja.RGB)
                    {
                      if ((iVrstaMedijaDispleji[0][i] == 5) | (iVrstaMedijaDispleji[0][i] == 22))
                      {
                        bDecompressedFrames[0].Save(sPutanja + "\\FloatingImages\\" + sNizMedijaListaDispleji[0][i] + ".bmp", ImageFormat.Bmp);
                        floatingWidthsList.Add(new KeyValuePair<string, int> (sNizMedijaListaDispleji[0][i], iSirinaMedijaDispleji[0][i]));
                        floatingHeightsList.Add(new KeyValuePair<string, int> (sNizMedijaListaDispleji[0][i], iVisinaMedijaDispleji[0][i]));
                      }
                      else
                        bDecompressedFrames[0].Save(sPutanja + "\\Images\\" + sNizMedijaListaDispleji[0][i] + ".bmp", ImageFormat.Bmp);

                    }
                    // Reports the saved image as type 1, with its start address from list 0 and
                    // zero frames.
                    PoredjenjeSaLibrary(1, sNizMedijaListaDispleji[0][i] + ".bmp", iPocetnaAdresaMedijaDispleji[0][i], 0);
                }
                if (iVrstaMedijaDispleji[0][i] == 2)
                {
                    // Wipes (type 2) get the concatenated frames written with a .gif extension,
                    // and FileMode.Create replaces any earlier file; PoredjenjeSaLibrary receives
                    // type 2 and the frame count.
                    FileStream fs = new FileStream(sPutanja + "\\Wipes\\" + sNizMedijaListaDispleji[0][i] + ".gif", FileMode.Create);
                    fs.Write(bGifArray, 0, bGifArray.Length);
                    fs.Close();
                    PoredjenjeSaLibrary(2, sNizMedijaListaDispleji[0][i] + ".gif", iPocetnaAdresaMedijaDispleji[0][i], iBrojFrejmovaMedijaDispleji[0][i]);
                }
                if (iVrstaMedijaDispleji[0][i] == 3)
                {
                    // Animations (type 3) are handled the same way under Animations and reported
                    // as type 3.
                    FileStream fs = new FileStream(sPutanja + "\\Animations\\" + sNizMedijaListaDispleji[0][i] + ".gif", FileMode.Create);
                    fs.Write(bGifArray, 0, bGifArray.Length);
                    fs.Close();
                    PoredjenjeSaLibrary(3, sNizMedijaListaDispleji[0][i] + ".gif", iPocetnaAdresaMedijaDispleji[0][i], iBrojFrejmovaMedijaDispleji[0][i]);
                }
                // Progress is read, incremented and written back once per medium through the
                // helper methods rather than being set directly.
                int iProgresbarPosition = ProgresbarVrednost(loadfromdisplayform.pbProgress);
                iProgresbarPosition++;
                PromeniProgresbar(loadfromdisplayform.pbProgress, iProgresbarPosition);

            }
        }

        /// <summary>
        /// Renames media references on every timeline tab, assuming each tab's first control is a
        /// FlowLayoutPanel holding only DisplejObjekat controls; any other control makes a cast
        /// throw. sTipMedija picks which kinds are touched: "Slika" updates text and image objects,
        /// while "Prelaz" and "Animacija" update objects of the same kind, in each case only where
        /// MediaFile equals sStaroIme.
        /// </summary>
        private void IzmeniImeMedijauDisplejObjektima(string sTipMedija, string sNovoIme, string sStaroIme)
        { //Za svaki tab Control-a izmeni ime slike u određenom displej objektu
            for (int n = 0; n < tabControlTimeline.TabPages.Count; n++)
            {
                FlowLayoutPanel panel = (FlowLayoutPanel)tabControlTimeline.TabPages[n].Controls[0];
                for (int m = 0; m < panel.Controls.Count; m++)
                {
                    DisplejObjekat displayobjekat = (DisplejObjekat)panel.Controls[m];
                    // Text objects change only MediaFile and not their Ime label, and only when
                    // IndeksMedija is not negative.
                    if (displayobjekat.TipElementa == "Tekst")
                    {
                        if (sTipMedija == "Slika")
                        {
                            if (displayobjekat.IndeksMedija >= 0)
                            {
                                if (displayobjekat.MediaFile == sStaroIme)
                                {
                                    displayobjekat.MediaFile = sNovoIme;
                                }
                            }
                        }
                    }
                    if (displayobjekat.TipElementa == "Slika")
                    {
                        if (sTipMedija == "Slika")
                        {
                            if (displayobjekat.MediaFile == sStaroIme)
                            {
                                displayobjekat.MediaFile = sNovoIme;
                                displayobjekat.Ime.Text = sNovoIme;
                            }
                        }
                    }
                    if (displayobjekat.TipElementa == "Prelaz")
                    {
                        if (sTipMedija == "Prelaz")
                        {
                            // Built-in transitions carry IndeksMedija -1 (set in ProveraPrelaza),
                            // so only transitions taken from the library or an image are renamed.
                            if (displayobjekat.IndeksMedija >= 0)
                            {
                                if (displayobjekat.MediaFile == sStaroIme)
                                {
                                    displayobjekat.MediaFile = sNovoIme;
                                    displayobjekat.Ime.Text = sNovoIme;
                                }
                            }
                        }
                    }
                    if (displayobjekat.TipElementa == "Animacija")
                    {
                        if (sTipMedija == "Animacija")
                        {
                            // Animations are matched by name alone, with no index check, and both
                            // MediaFile and the Ime label are updated.
                            if (displayobjekat.MediaFile == sStaroIme)
                            {
                                displayobjekat.MediaFile = sNovoIme;
                                displayobjekat.Ime.Text = sNovoIme;
                            }
                        }
                    }
                }
            }
        }

    }
}
