/*
 * Decodes byte records read back from a display's downloaded program into timeline objects, and
 * rebuilds the display's media as files. Each check method reads one instruction's bytes and
 * returns a filled DisplejObjekat or TextObject; if the bytes do not match the expected pattern it
 * returns null, -1 or false. Addresses in the records are big-endian byte pairs. Text addresses
 * are made relative to iIntFlashAddr before they index bListCompiledDownload. The image, animation
 * and wipe checks search per-type lists of memory addresses, library indices and frame counts,
 * which ArrayDecompressedMedia clears before it writes each rebuilt medium and passes it to
 * PoredjenjeSaLibrary.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.IO.Ports;
using System.Reflection.Emit;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using Excel = Microsoft.Office.Interop.Excel;
using DisplayStudio;
using Gif.Components;
using System.Web.Script.Serialization;

namespace DisplayStudio2011 {
    public partial class MainForm : Form {

        /// <summary>
        /// Metoda za proveru da li je objekat na timeline-u prvi Loop objekat.
        /// </summary>
        /// <returns>Lokacija ako objekat predstavlja Loop Start, a u suprotnom nepostojeca lokacija (-1)</returns>
        int LoopPocetak(byte[] bKod)
        {
            int iLoopLokacija = -1;
            // In C# the | operator binds tighter than &&, so this reads as: opcode 22, then byte 1
            // equal to 1 or 2, then byte 2 equal to 0 or 1.
            if (bKod[0] == 22 && bKod[1] == 1 | bKod[1] == 2 && bKod[2] == 0 | bKod[2] == 1)
            {
                // Bytes 3 and 4 form a big-endian location, for example 0x01,0x20 gives 288.
                // Unlike the end check, this value is not reduced by iIntFlashAddr.
                iLoopLokacija = (bKod[3] * 256) + bKod[4];
            }
            return iLoopLokacija;
        }


        /// <summary>
        /// Returns true only when byte 0 is 29, byte 1 is 1 or 2, and the relative end address
        /// equals iRollTextVarLokacija + iDuzinaLC. Any other opcode or sub-code gives false.
        /// </summary>
        bool ProveraLoopaKraj(byte[] bKod, int iRollTextVarLokacija, int iDuzinaLC) {
            bool loopend = true;
            if (bKod[0] == 29) {
                if (bKod[1] == 1 | bKod[1] == 2) {
                    // The big-endian address in bytes 2 and 3 is made relative to flash. For
                    // example, 0x12,0x34 is 4660, and 4660 minus iIntFlashAddr is compared with
                    // the expected end.
                    int iKrajLoopLokacija = ((bKod[2] * 256) + bKod[3]) - iIntFlashAddr;
                    if ((iRollTextVarLokacija + iDuzinaLC) != iKrajLoopLokacija) {
                        loopend = false;
                    }
                }
                else {
                    loopend = false;
                }
            }
            else {
                loopend = false;
            }
            return loopend;
        }

        /// <summary>
        /// Matches the four-byte prefix 0x2e, 0x07, 0x16, then 1 or 2. It returns null when byte 0
        /// differs, byte 1 differs, or byte 3 is neither 1 nor 2.
        /// </summary>
        DisplejObjekat ProveraRollingTekst(byte[] bKod) {
            DisplejObjekat RollingTekst = new DisplejObjekat();
            if (bKod[0] == 0x2e) {
                if (bKod[1] == 0x07) {
                    if (bKod[2] == 0x16) {
                        if (bKod[3] == 0x01 | bKod[3] == 0x02) {
                            if (bKod[4] == 0 | bKod[4] == 1) {
                                // The width is the big-endian value in bytes 5 and 6 minus the
                                // display width. For example, 0x01,0x40 (320) on a 128-pixel
                                // display gives 192.
                                RollingTekst.SirinaTeksta = (bKod[5] * 256 + bKod[6]) - iSirinaDispleja;
                            }
                        }
                        else {
                            RollingTekst = null;
                        }
                    }
                }
                else {
                    RollingTekst = null;
                }
            }
            else {
                RollingTekst = null;
            }
            return RollingTekst;
        }

        // <summary>
        // Proverava da li je odabrani texMessage sa Timeline-a promenljiv tekst sa sata, datuma, temperature...
        // </summary>
        // <param name="bKod">Kodni podaci iz texMessage-a</param>
        // <param name="iTip">0 ako tekst nema promenljivi deo unutar, 1 ako tekst ima promenljivi deo unutar samog texMessage-a</param>
        // <param name="iRollingBrojac">Index promenljivog dela samog teksta</param>
        // <returns>Objekat teksta sa tipom Time, Date, Temperature ili Text; null ako kod nije odgovarajuci</returns>
        DisplejObjekat.TextObject ProveraTeksta(byte[] bKod, int iTip, int iRollingBrojac, int iEnkoding) {
            DisplejObjekat.TextObject TekstObjekat = new DisplejObjekat.TextObject();
            // Type 0 takes its address from bytes 2 and 3. Type 1 shifts everything one byte
            // right, because byte 1 holds the index of the variable part.
            if (iTip == 0) {

                if (bKod[1] == 0x00 | bKod[1] == 0x01) {

                    // The address is converted to an offset into bListCompiledDownload, where
                    // TekstObjekta reads a zero-terminated string.
                    int iTextLokacija = (bKod[2] * 256 + bKod[3]) - iIntFlashAddr;
                    TekstObjekat.Text = TekstObjekta(bListCompiledDownload, iTextLokacija, iEnkoding);
                    TekstObjekat.Tip = "Text";
                    // The type starts as Text and is replaced only on an exact, case-sensitive
                    // match with a placeholder string produced by TekstObjekta. The Time, Date and
                    // Temperature sets share no string, so at most one of them applies.
                    if (TekstObjekat.Text == "HH:mm:ss" | TekstObjekat.Text == "HH:mm" | TekstObjekat.Text == "HH mm" | TekstObjekat.Text == "hh:mm AM" | TekstObjekat.Text == "hh mm AM" | TekstObjekat.Text == "Nh" | TekstObjekat.Text == "Nm" | TekstObjekat.Text == "Ns") {
                        TekstObjekat.Tip = "Time";
                    }
                    // "MM" and "NM" count as Date, while "mm" never appears alone and "Nm" counts
                    // as Time. Case decides the category.
                    if (TekstObjekat.Text == "dd.mon" | TekstObjekat.Text == "dd.MM." | TekstObjekat.Text == "dd.MM.yy" | TekstObjekat.Text == "dd.MM.yyyy" | TekstObjekat.Text == "dd" | TekstObjekat.Text == "MM" | TekstObjekat.Text == "mon" | TekstObjekat.Text == "yy" | TekstObjekat.Text == "yyyy" | TekstObjekat.Text == "ND" | TekstObjekat.Text == "NM") {
                        TekstObjekat.Tip = "Date";
                    }
                    if (TekstObjekat.Text == "nn°C" | TekstObjekat.Text == "nn°F") {
                        TekstObjekat.Tip = "Temperature";
                    }
                }
                else {
                    TekstObjekat = null;
                }
            }
            // For type 1, byte 1 must equal iRollingBrojac. Otherwise the record belongs to
            // another variable part and null is returned.
            if (iTip == 1) {

                if (bKod[1] == iRollingBrojac) {
                    if (bKod[2] == 0x00 | bKod[2] == 0x01) {
                        // This is the same address decoding as type 0, taken from bytes 3 and 4
                        // instead of 2 and 3.
                        int iTextLokacija = (bKod[3] * 256 + bKod[4]) - iIntFlashAddr;
                        TekstObjekat.Text = TekstObjekta(bListCompiledDownload, iTextLokacija, iEnkoding);
                        TekstObjekat.Tip = "Text";
                        if (TekstObjekat.Text == "HH:mm:ss" | TekstObjekat.Text == "HH:mm" | TekstObjekat.Text == "HH mm" | TekstObjekat.Text == "hh:mm AM" | TekstObjekat.Text == "hh mm AM" | TekstObjekat.Text == "Nh" | TekstObjekat.Text == "Nm" | TekstObjekat.Text == "Ns") {
                            TekstObjekat.Tip = "Time";
                        }
                        if (TekstObjekat.Text == "dd.mon" | TekstObjekat.Text == "dd.MM." | TekstObjekat.Text == "dd.MM.yy" | TekstObjekat.Text == "dd.MM.yyyy" | TekstObjekat.Text == "dd" | TekstObjekat.Text == "MM" | TekstObjekat.Text == "mon" | TekstObjekat.Text == "yy" | TekstObjekat.Text == "yyyy" | TekstObjekat.Text == "ND" | TekstObjekat.Text == "NM") {
                            TekstObjekat.Tip = "Date";
                        }
                        if (TekstObjekat.Text == "nn°C" | TekstObjekat.Text == "nn°F") {
                            TekstObjekat.Tip = "Temperature";
                        }
                    }
                    else {
                        TekstObjekat = null;
                    }
                }
                else {
                    TekstObjekat = null;
                }
            }
            return TekstObjekat;
        }

        // <summary>
        // Ukoliko je odabrani teskt sat, datum ili temperatura, formatira string u delove, jedinice vremena itd.
        // </summary>
        // <param name="bUlaz">cijeli niz podataka fajla koji se dekopresuju</param>
        // <param name="iPozicija">Pocetna pozicija teksta koji se oformljuje</param>
        // <returns>String teksta na koje su primenjeni svi obrasci za sat, datum, temperatur</returns>
        string TekstObjekta(byte[] bUlaz, int iPozicija, int iEnkoding) {
            string sIzlaz = null;
            List<byte> bTemp = new List<byte>();

            int j;
            // Copies bytes from iPozicija up to the first zero byte or the end of the buffer. The
            // terminator is not copied, and a start at a zero byte gives an empty list.
            for (j = iPozicija; j < bUlaz.Length; j++) {
                if (bUlaz[j] == 0) {
                    break;
                }
                bTemp.Add(bUlaz[j]);
            }
            // Encoding.GetEncoding throws for a code page number the platform does not support.
            Encoding encoding = Encoding.GetEncoding(iEnkoding);
            // Each two-byte code, 0x01 followed by a selector, is overwritten in place with its
            // placeholder token. For example, bytes 01 01 3A 01 04 become "HH:mm". The bound is
            // re-read on every pass, so bytes inserted by the longer tokens stay inside the scan.
            for (int i = 0; i < bTemp.Count - 1; i++) {

                // The later tests in the same pass see the bytes just written. Because of this,
                // only one replacement is expected to fire at each position.
                if (bTemp[i] == 0x01 & bTemp[i + 1] == 0x01) {
                    byte[] b = encoding.GetBytes("HH");
                    bTemp[i] = b[0];
                    bTemp[i + 1] = b[1];
                }
                if (bTemp[i] == 0x01 & bTemp[i + 1] == 0x02) {
                    byte[] b = encoding.GetBytes("hh");
                    bTemp[i] = b[0];
                    bTemp[i + 1] = b[1];
                }
                if (bTemp[i] == 0x01 & bTemp[i + 1] == 0x03) {
                    byte[] AM = encoding.GetBytes("AM");
                    bTemp[i] = AM[0];
                    bTemp[i + 1] = AM[1];
                }
                if (bTemp[i] == 0x01 & bTemp[i + 1] == 0x04) {
                    byte[] mm = encoding.GetBytes("mm");
                    bTemp[i] = mm[0];
                    bTemp[i + 1] = mm[1];
                }
                if (bTemp[i] == 0x01 & bTemp[i + 1] == 0x05) {
                    byte[] ss = encoding.GetBytes("ss");
                    bTemp[i] = ss[0];
                    bTemp[i + 1] = ss[1];
                }
                if (bTemp[i] == 0x01 & bTemp[i + 1] == 0x0e) {
                    byte[] Nh = encoding.GetBytes("Nh");
                    bTemp[i] = Nh[0];
                    bTemp[i + 1] = Nh[1];
                }
                if (bTemp[i] == 0x01 & bTemp[i + 1] == 0x0f) {
                    byte[] Nm = encoding.GetBytes("Nm");
                    bTemp[i] = Nm[0];
                    bTemp[i + 1] = Nm[1];
                }
                if (bTemp[i] == 0x01 & bTemp[i + 1] == 0x10) {
                    byte[] Ns = encoding.GetBytes("Ns");
                    bTemp[i] = Ns[0];
                    bTemp[i + 1] = Ns[1];
                }
                if (bTemp[i] == 0x01 & bTemp[i + 1] == 0x06) {
                    byte[] dd = encoding.GetBytes("dd");
                    bTemp[i] = dd[0];
                    bTemp[i + 1] = dd[1];
                }
                if (bTemp[i] == 0x01 & bTemp[i + 1] == 0x07) {
                    byte[] MM = encoding.GetBytes("MM");
                    bTemp[i] = MM[0];
                    bTemp[i + 1] = MM[1];
                }
                // "mon" is three bytes, so the third byte is inserted after the pair and the list
                // grows by one.
                if (bTemp[i] == 0x01 & bTemp[i + 1] == 0x08) {
                    byte[] mon = encoding.GetBytes("mon");
                    bTemp[i] = mon[0];
                    bTemp[i + 1] = mon[1];
                    bTemp.Insert(i + 2, mon[2]);
                }
                // "yyyy" overwrites the pair and inserts two more bytes, so the list grows by two.
                if (bTemp[i] == 0x01 & bTemp[i + 1] == 0x09) {
                    byte[] yyyy = encoding.GetBytes("yyyy");
                    bTemp[i] = yyyy[0];
                    bTemp[i + 1] = yyyy[1];
                    bTemp.Insert(i + 2, yyyy[2]);
                    bTemp.Insert(i + 3, yyyy[3]);
                }
                if (bTemp[i] == 0x01 & bTemp[i + 1] == 0x0a) {

                    byte[] yy = encoding.GetBytes("yy");
                    bTemp[i] = yy[0];
                    bTemp[i + 1] = yy[1];
                }
                if (bTemp[i] == 0x01 & bTemp[i + 1] == 0x0c) {

                    byte[] NM = encoding.GetBytes("NM");
                    bTemp[i] = NM[0];
                    bTemp[i + 1] = NM[1];
                }
                if (bTemp[i] == 0x01 & bTemp[i + 1] == 0x0d) {

                    byte[] ND = encoding.GetBytes("ND");
                    bTemp[i] = ND[0];
                    bTemp[i + 1] = ND[1];
                }
                if (bTemp[i] == 0x01 & bTemp[i + 1] == 0x0b) {
                    byte[] nn = encoding.GetBytes("nn");
                    bTemp[i] = nn[0];
                    bTemp[i + 1] = nn[1];
                }

            }
            // Copies the edited list into an array for decoding.
            byte[] b1 = new byte[bTemp.Count];
            for (int i = 0; i < b1.Length; i++) {
                b1[i] = Convert.ToByte(bTemp[i]);
            }
            // For code page 1256, each byte becomes a UTF-16 little-endian code unit with 0xfe as
            // its high byte, and the result is decoded as Unicode. For example, byte 0x41 becomes
            // U+FE41.
            if (iEnkoding == 1256) {
                byte[] bUnicode = new byte[b1.Length * 2];
                for (int i = 0; i < bUnicode.Length; i++) {
                    if (i % 2 == 1) {
                        bUnicode[i] = 0xfe;
                    }
                    else {
                        bUnicode[i] = b1[i / 2];
                    }
                }
                sIzlaz = Encoding.Unicode.GetString(bUnicode);
            }
            else {
                sIzlaz = encoding.GetString(b1);
            }

            return sIzlaz;
        }

        // <summary>
        // Uzima brojcanu vrednost fonta i pretvara u vrednost zoom i index.
        // </summary>
        // <param name="bKod">Brojcana vrednost fonta</param>

        DisplejObjekat.TextObject ProveraFontaZooma(byte[] bKod) {
            DisplejObjekat.TextObject zoomfont = new DisplejObjekat.TextObject();
            // Byte 1 packs zoom in its top three bits and the font index in its low five bits. For
            // example, 0x45 (69) gives zoom 2 and font index 5.
            zoomfont.Zoom = bKod[1] / 32;
            zoomfont.FontIndex = bKod[1] % 32;
            return zoomfont;
        }

        // <summary>
        // Uzima vrednost objekta u boji nevezano od tipa displeja.
        // </summary>
        // <param name="bKod">Brojcana vrednost boje</param>
        // <returns>Objekat sa bojom elementa</returns>
        DisplejObjekat.TextObject ProveraBojeObjekta(byte[] bKod) {

            DisplejObjekat.TextObject BojaElementa = new DisplejObjekat.TextObject();

            // Grayscale reads intensity from byte 0 and scales the pixel colour BojaPiksela by
            // byte 1 / 255. RGB copies bytes 2 to 4 directly. Other display types leave the colour
            // unset.
            if (tipdispleja == TipDispleja.Grayscale) {
                BojaElementa.Intenzitet = bKod[0];
                // The cast truncates. For example, byte 1 = 0x80 with BojaPiksela.R = 200 gives
                // 128/255*200 ≈ 100.4, stored as 100.
                BojaElementa.BojaObjekta[0] = (byte)((Convert.ToDouble(bKod[1]) / 255.0) * BojaPiksela.R);
                BojaElementa.BojaObjekta[1] = (byte)((Convert.ToDouble(bKod[1]) / 255.0) * BojaPiksela.G);
                BojaElementa.BojaObjekta[2] = (byte)((Convert.ToDouble(bKod[1]) / 255.0) * BojaPiksela.B);
            }
            else if (tipdispleja == TipDispleja.RGB) {
                BojaElementa.BojaObjekta[0] = bKod[2];
                BojaElementa.BojaObjekta[1] = bKod[3];
                BojaElementa.BojaObjekta[2] = bKod[4];
            }
            return BojaElementa;
        }

        // <summary>
        // Proverava da li odabrani visak sa timeline-a ima koordinate fiksne ili promenljive sa sata, datuma...
        // </summary>
        // <param name="bKod">Kodni podaci iz viska</param>
        // <param name="Tip">0 ako su koordinate fiksne, 1 ako su promenljive</param>
        // <param name="iOsa">0 ako se ispituje X koordinata, 1 ako se ispituje Y koordinata</param>
        // <returns>null ako vrsta promenljivih koordinata nije poznata</returns>
        DisplejObjekat.TextObject ProveraXY(byte[] bKod, int Tip, int iOsa) {
            DisplejObjekat.TextObject objekat = new DisplejObjekat.TextObject();
            if (Tip == 0) { // Fixed coordinates X or Y objekat.
                if (iOsa == 0) {
                    // An absolute position is the big-endian value in bytes 1 and 2. Only the axis
                    // chosen by iOsa is set.
                    objekat.Xpoz = (bKod[1] * 256) + bKod[2];
                }
                else {
                    objekat.Ypoz = (bKod[1] * 256) + bKod[2];
                }
            }
            if (Tip == 1) { // Relative coordinates X or Y objekat.
                if (bKod[1] == 0) { //RLC.
                    if (iOsa == 0) {
                        // Subtracting 65536 turns the 16-bit value into an offset. For example,
                        // 0xFF,0xF6 (65526) becomes -10.
                        objekat.Xpoz = (bKod[2] * 256) + bKod[3] - 65536;
                    }
                    else {
                        objekat.Ypoz = (bKod[2] * 256) + bKod[3] - 65536;
                    }
                }
                else if (bKod[1] == 1) { // Paneli
                    //preskacemo ukoliko je novi tickMessage sa paralelnim prikazivanjem (zbog paralelnog prikazivanja)
                    if (iBrojacSvihTekstova > iIndeksPredhodnogTeksta) {
                        // A new SlowRollingText entry starts only when the text counter has moved
                        // past the last text recorded. Later variable coordinates of the same text
                        // are added to that entry. At least one entry must exist before the
                        // counted entry is indexed.
                        listaSlowRollingTekstova.Add(new SlowRollingText());
                        iBrojacSvihSlowRollingTekstova = listaSlowRollingTekstova.Count - 1;
                        iIndeksPredhodnogTeksta = iBrojacSvihTekstova;
                    }
                    // A new SlowRollingText entry is added only when a new text has started.
                    // iBrojacSvihSlowRollingTekstova is the index of the entry of this text.
                    listaSlowRollingTekstova[iBrojacSvihSlowRollingTekstova].BrojPromenljivihTeksta++;

                    // The panel code in byte 3 is searched in listaIndeksaPromenljivihPanela. Its
                    // position selects the value in the parallel value and axis lists.
                    int iIndeksPanela = bKod[3]; // Kod koji identifikuje tip panela.
                    if (iOsa == 0) {
                        // Only the first matching panel is used. If none matches, the coordinate
                        // stays unset, but the entry's variable count has still been incremented.
                        for (int i = 0; i < listaIndeksaPromenljivihPanela.Count; i++) {
                            if (iIndeksPanela == listaIndeksaPromenljivihPanela[i]) {
                                objekat.Xpoz = listaVrednostiPromenljivihPanela[i];
                                // Records that this panel drives the X axis (0). The Y branch
                                // stores 1. The same value is copied into the slow-rolling entry
                                // below.
                                listaKoordinatnihOsaPromenljivihPanela[i] = 0;
                                objekat.RollingText = true;
                                // upisi panele za slow rolling text
                                listaSlowRollingTekstova[iBrojacSvihSlowRollingTekstova].listaIndeksaPromenljivihTeksta.Add(listaIndeksaPromenljivihPanela[i]);
                                // The four lists of the entry are kept parallel: panel code,
                                // value, axis, and a change value that starts at 0.
                                listaSlowRollingTekstova[iBrojacSvihSlowRollingTekstova].listaVrednostiPromenljivihTeksta.Add(listaVrednostiPromenljivihPanela[i]);
                                listaSlowRollingTekstova[iBrojacSvihSlowRollingTekstova].listaKoordinatnihOsaPromenljivihTeksta.Add(listaKoordinatnihOsaPromenljivihPanela[i]);
                                listaSlowRollingTekstova[iBrojacSvihSlowRollingTekstova].listaPromeneVrednostiPromenljivihTeksta.Add(0);
                                break;
                            }
                        }
                    }
                    else {
                        for (int i = 0; i < listaIndeksaPromenljivihPanela.Count; i++) {
                            if (iIndeksPanela == listaIndeksaPromenljivihPanela[i]) {
                                objekat.Ypoz = listaVrednostiPromenljivihPanela[i];
                                listaKoordinatnihOsaPromenljivihPanela[i] = 1;
                                objekat.RollingText = true;
                                // upisi panele za slow rolling text
                                listaSlowRollingTekstova[iBrojacSvihSlowRollingTekstova].listaIndeksaPromenljivihTeksta.Add(listaIndeksaPromenljivihPanela[i]);
                                listaSlowRollingTekstova[iBrojacSvihSlowRollingTekstova].listaVrednostiPromenljivihTeksta.Add(listaVrednostiPromenljivihPanela[i]);
                                listaSlowRollingTekstova[iBrojacSvihSlowRollingTekstova].listaKoordinatnihOsaPromenljivihTeksta.Add(listaKoordinatnihOsaPromenljivihPanela[i]);
                                listaSlowRollingTekstova[iBrojacSvihSlowRollingTekstova].listaPromeneVrednostiPromenljivihTeksta.Add(0);
                                break;
                            }
                        }
                    }
                }
                else {
                    // Any relative-coordinate kind other than 0 or 1 is rejected with null.
                    objekat = null;
                }
            }
            return objekat;
        }

        // <summary>
        // Proverava da li odabrani image message ima te medije ugrađene u library, ukoliko ima vraca vrednost indeksa slike u library
        // </summary>
        // <param name="bKod">Kodni podaci iz visak_a</param> 
        // <returns>null ako ne nadje sliku na listi dekompresovanja</returns>
        DisplejObjekat ProveraSlike(byte[] bKod) {
            DisplejObjekat Objekat = new DisplejObjekat();

            // Byte 1 must be 0 or 1. Bytes 2 and 3 hold the medium's memory address, which is
            // matched against the downloaded image addresses.
            if (bKod[1] == 0 | bKod[1] == 1) {
                int iStartinTime = bKod[2] * 256 + bKod[3];
                int iSlikeObjekta = -1;
                // MemorijskaLokacijaDownloadSlike and LibraryIndeksDownloadSlike are read as
                // parallel lists. The first address match supplies the library index.
                for (int i = 0; i < MemorijskaLokacijaDownloadSlike.Count; i++) {
                    if (iStartinTime == MemorijskaLokacijaDownloadSlike[i]) {
                        Objekat.IndeksMedija = LibraryIndeksDownloadSlike[i];
                        iSlikeObjekta = i;
                        break;
                    }
                }
                // An address that was not among the downloaded images makes the record unusable,
                // so null is returned.
                if (iSlikeObjekta == -1) {
                    Objekat = null;
                }
            }
            else {
                Objekat = null;
            }
            return Objekat;
        }

        // <summary>
        // Proverava da li odabrana animacija ima ugraðene slike u library, ukoliko ima vraca vrednost indeksa GIF-a u library
        // </summary>
        // <param name="bKod">Kodni podaci iz visak_a</param>
        // <returns>null ako ne uzme animaciju sa liste dekompresovanja ili ako joj se ne poklapa broj frejmova</returns>
        DisplejObjekat ProveraAnimacije(byte[] bKod) {
            DisplejObjekat Objekat = new DisplejObjekat();
            // Byte 1 is the frame rate. It is set before validation, but is lost if null is
            // returned.
            Objekat.FrameRate = bKod[1];

            // Sub-code 1 marks an animation. Bytes 3 and 4 give its address, and bytes 5 and 6
            // give its frame count.
            if (bKod[2] == 1) {
                int iStartinTime = bKod[3] * 256 + bKod[4];
                int iSlikeObjekta = -1;

                for (int i = 0; i < MemorijskaLokacijaDownloadAnimacije.Count; i++) {
                    if (iStartinTime == MemorijskaLokacijaDownloadAnimacije[i]) {
                        Objekat.IndeksMedija = LibraryIndeksDownloadAnimacije[i];
                        iSlikeObjekta = i;
                        break;
                    }
                }

                if (iSlikeObjekta == -1) {
                    Objekat = null;
                }
                else {
                    // The frame count in the record must equal the count stored at the matched
                    // index, or the animation is rejected.
                    int iBrojFrejmova = bKod[5] * 256 + bKod[6];
                    if (BrojFrejmovaDownloadAnimacije[iSlikeObjekta] != iBrojFrejmova) {
                        Objekat = null;
                    }
                }

            }
            else {
                Objekat = null;
            }
            return Objekat;
        }

        // <summary>
        // Proverava da li odabrani wipe ima ugraðene slike u library, ukoliko ima vraca vrednost indeksa GIF-a u library
        // </summary>
        // <param name="bKod">Kodni podaci iz visak_a</param> 
        // <returns>null ako ne uzme prelaz sa liste dekompresovanja ili ako mu se ne poklapa broj frejmova</returns>
        DisplejObjekat ProveraPrelaza(byte[] bKod) {
            DisplejObjekat Objekat = new DisplejObjekat();
            Objekat.FrameRate = bKod[1];

            // Sub-code 2 marks a wipe, with the same layout as an animation: address in bytes 3
            // and 4, frame count in bytes 5 and 6.
            if (bKod[2] == 2) {
                int iStartinTime = bKod[3] * 256 + bKod[4];
                int iSlikeObjekta = -1;

                for (int i = 0; i < MemorijskaLokacijaDownloadPrelazi.Count; i++) {
                    if (iStartinTime == MemorijskaLokacijaDownloadPrelazi[i]) {
                        Objekat.IndeksMedija = LibraryIndeksDownloadPrelazi[i];
                        iSlikeObjekta = i;
                        break;
                    }
                }
                // When the address is not a downloaded wipe, a value up to iBrojUgradjenihPrelaza
                // is taken as a built-in transition number, and IndeksMedija -1 marks it as not
                // from the library. For example, value 3 with 5 built-in transitions gives
                // built-in transition 3.
                if (iSlikeObjekta == -1) {
                    if (iStartinTime <= iBrojUgradjenihPrelaza) {
                        Objekat.IndeksMedija = -1;
                        Objekat.IndeksUgradjenogPrelaza = iStartinTime;
                    }
                    else {
                        Objekat = null;
                    }
                }
                else {
                    // For a downloaded wipe, -1 marks that no built-in transition is used.
                    Objekat.IndeksUgradjenogPrelaza = -1;
                }

                // A downloaded wipe must match its stored frame count. A built-in one must have a
                // frame count of 0 (bytes 00 00), or null is returned.
                int iBrojFrejmova = bKod[5] * 256 + bKod[6];
                if (iSlikeObjekta != -1) {
                    if (BrojFrejmovaDownloadPrelazi[iSlikeObjekta] != iBrojFrejmova) {
                        Objekat = null;
                    }
                }
                else {
                    if (iBrojFrejmova != 0) {
                        Objekat = null;
                    }

                }
            }
            else {
                Objekat = null;
            }
            return Objekat;
        }

        // <summary>
        // Iz liste dekomkresovanih medija pravi slike bmp, git, ili wipe i smesta ih u neki privremeni folder
        // </summary>
        // <param name="bNizKompresovanihMedijaListaDispleji">Lista svih dekopmrsovanih medija, ali svaki displej ih razdvojeni</param>
        // <param name="sNizMedijaListaDispleji">Lista svih dekopmrsovanih medija, ali svaki displej ih razdvojeni</param>
        // <param name="iVrstaMedijaDispleji">iVrstaMedija; // 1=slika;2=wipe;3=animacija</param>
        // <param name="iBrojFrejmovaMedijaDispleji">Broj frejmova svakog medija po displejevima</param>
        void ArrayDecompressedMedia(List<List<byte[]>> bNizKompresovanihMedijaListaDispleji, List<List<string>> sNizMedijaListaDispleji, List<List<int>> iVrstaMedijaDispleji, List<List<int>> iBrojFrejmovaMedijaDispleji, List<List<int>> iPocetnaAdresaMedijaDispleji) {

            // The eight lookup lists are emptied here, so the image, animation and wipe checks
            // only find media registered after this point.
            MemorijskaLokacijaDownloadSlike.Clear();
            MemorijskaLokacijaDownloadPrelazi.Clear();
            MemorijskaLokacijaDownloadAnimacije.Clear();

            LibraryIndeksDownloadSlike.Clear();
            LibraryIndeksDownloadPrelazi.Clear();
            LibraryIndeksDownloadAnimacije.Clear();

            BrojFrejmovaDownloadPrelazi.Clear();
            BrojFrejmovaDownloadAnimacije.Clear();

            // The media count and per-medium kind, name, address and frame count are taken from
            // the first display's lists. Every display is assumed to hold the same media in the
            // same order.
            for (int i = 0; i < bNizKompresovanihMedijaListaDispleji[0].Count; i++) {
                // There is one Bitmap slot per frame. Every slot starts out referencing the same
                // blank full-display 24-bit bitmap, and each decompress call receives and returns
                // the bitmap for its frame.
                Bitmap[] bOut = new Bitmap[iBrojFrejmovaMedijaDispleji[0][i]];
                Bitmap bTemp = new Bitmap(iSirinaDispleja, iVisinaDispleja, PixelFormat.Format24bppRgb);
                for (int j = 0; j < bOut.Length; j++) {
                    bOut[j] = bTemp;
                }
                byte[] bDest = null;

                for (int j = 0; j < bNizKompresovanihMedijaListaDispleji.Count; j++) {

                    // Displays are numbered column by column. For example, with 2 vertical
                    // displays, j = 3 gives horizontal 1 and vertical 1. These fields are set
                    // before the display's data is decompressed.
                    iHorizontalDisplay = j / iNumofVerticalDisplays;
                    iVerticalDisplay = j % iNumofVerticalDisplays;

                    // The whole medium for display j is decompressed at once. The frames are then
                    // cut from this buffer in sequence.
                    byte[] bTempBuffer = DekompresujNizBajtovaDownloadFromDisplay(bNizKompresovanihMedijaListaDispleji[j][i], iBrojFrejmovaMedijaDispleji[j][i]);
                    int iPocetnaTackaBin = 0;
                    // The frame size in bytes is 1 bit per pixel for BWB, 1 byte per pixel for
                    // grayscale and 3 bytes per pixel for RGB. In Split mode it is divided among
                    // all displays. For example, 128x32 BWB gives 512 bytes, or 128 bytes with 2x2
                    // displays.
                    if (displejmod != DisplejMod.Split) {
                        if (tipdispleja == TipDispleja.BWB) {
                            bLastFrame = new byte[iSirinaDispleja * iVisinaDispleja / 8];
                        }
                        else if (tipdispleja == TipDispleja.Grayscale) {
                            bLastFrame = new byte[iSirinaDispleja * iVisinaDispleja];
                        }
                        else if (tipdispleja == TipDispleja.RGB) {
                            bLastFrame = new byte[iSirinaDispleja * iVisinaDispleja * 3];
                        }
                    }
                    else {
                        if (tipdispleja == TipDispleja.BWB) {
                            bLastFrame = new byte[iSirinaDispleja * iVisinaDispleja / 8 / (iNumofVerticalDisplays * iNumofHorizontalDisplays)];
                        }
                        else if (tipdispleja == TipDispleja.Grayscale) {
                            bLastFrame = new byte[iSirinaDispleja * iVisinaDispleja / (iNumofVerticalDisplays * iNumofHorizontalDisplays)];
                        }
                        else if (tipdispleja == TipDispleja.RGB) {
                            bLastFrame = new byte[iSirinaDispleja * iVisinaDispleja * 3 / (iNumofVerticalDisplays * iNumofHorizontalDisplays)];
                        }
                    }
                    // The output buffer is started only at the last display, because only then is
                    // every frame complete.
                    if (j == bNizKompresovanihMedijaListaDispleji.Count - 1) {
                        bDest = new byte[0];
                    }

                    for (int k = 0; k < iBrojFrejmovaMedijaDispleji[j][i]; k++) {

                        // Cuts one frame of bLastFrame.Length bytes starting at iPocetnaTackaBin.
                        // The offset advances by that length after each frame.
                        byte[] bGotOneFrame = IskopirajIzNiza(bTempBuffer, iPocetnaTackaBin, bLastFrame.Length);
                        if (tipdispleja == TipDispleja.BWB) {
                            bOut[k] = DecompressedFrameDownloadFromDisplay(bGotOneFrame, bLastFrame, bOut[k]);
                        }
                        else if (tipdispleja == TipDispleja.Grayscale) {
                            bOut[k] = DecompressedFrameDownloadFromDisplayGrayscale(bGotOneFrame, bLastFrame, bOut[k]);
                        }
                        else if (tipdispleja == TipDispleja.RGB) {
                            bOut[k] = DecompressedFrameDownloadFromDisplayRGB(bGotOneFrame, bLastFrame, bOut[k]);
                        }
                        // Post-processing runs only after the last display has contributed its
                        // part of frame k.
                        if (j == bNizKompresovanihMedijaListaDispleji.Count - 1) {
                            // Rotate180FlipX is a vertical flip, applied once to each finished
                            // frame.
                            bOut[k].RotateFlip(RotateFlipType.Rotate180FlipX);
                            // For wipes and animations, each frame is saved as a BMP in memory,
                            // its headers are stripped, and the raw pixel rows are appended to
                            // bDest. Images skip this step and are saved whole below.
                            if (iVrstaMedijaDispleji[0][i] != 1) {
                                if (tipdispleja == TipDispleja.BWB) {
                                    ConvertToBpp convToBpp = new ConvertToBpp();
                                    Bitmap bmp = convToBpp.copyToBpp(bOut[k], 1);
                                    MemoryStream b1 = new MemoryStream();
                                    bmp.Save(b1, System.Drawing.Imaging.ImageFormat.Bmp);
                                    byte[] bb1 = b1.ToArray();
                                    // The 1-bpp BMP prefix is 62 bytes: a 14-byte file header, a
                                    // 40-byte info header and 2 palette entries of 4 bytes.
                                    byte[] b2 = IskopirajIzNiza(bb1, 62, bb1.Length - 62);
                                    bDest = DodajuBajtNiz(bDest, b2);
                                }
                                else if (tipdispleja == TipDispleja.Grayscale) {
                                    ConvertToBpp convToBpp = new ConvertToBpp();
                                    Bitmap bmp = convToBpp.copyToBpp(bOut[k], 8);
                                    MemoryStream b1 = new MemoryStream();
                                    bmp.Save(b1, System.Drawing.Imaging.ImageFormat.Bmp);
                                    byte[] bb1 = b1.ToArray();
                                    // The 8-bpp BMP prefix is 1078 bytes: 14 + 40 + 256 palette
                                    // entries × 4.
                                    byte[] b2 = IskopirajIzNiza(bb1, 1078, bb1.Length - 1078);
                                    bDest = DodajuBajtNiz(bDest, b2);
                                }
                                else if (tipdispleja == TipDispleja.RGB) {
                                    MemoryStream b1 = new MemoryStream();
                                    bOut[k].Save(b1, System.Drawing.Imaging.ImageFormat.Bmp);
                                    byte[] bb1 = b1.ToArray();
                                    // The 24-bpp BMP has no palette, so 14 + 40 = 54 header bytes
                                    // are removed.
                                    byte[] b2 = IskopirajIzNiza(bb1, 54, bb1.Length - 54);
                                    bDest = DodajuBajtNiz(bDest, b2);
                                }
                            }
                        }
                        // Advances past the bytes just consumed, so the next frame is read from
                        // the right place in the decompressed buffer.
                        iPocetnaTackaBin += bGotOneFrame.Length;
                    }
                }
                // An image keeps only its first frame. It is saved under Images as a .bmp with the
                // bit depth of the display type and registered with a frame count of 0.
                if (iVrstaMedijaDispleji[0][i] == 1) {
                    ConvertToBpp convToBpp = new ConvertToBpp();
                    if (tipdispleja == TipDispleja.BWB) {
                        Bitmap bmp = convToBpp.copyToBpp(bOut[0], 1);
                        bmp.Save(sPutanja + "\\Images\\" + sNizMedijaListaDispleji[0][i] + ".bmp", System.Drawing.Imaging.ImageFormat.Bmp);
                    }
                    else if (tipdispleja == TipDispleja.Grayscale) {
                        Bitmap bmp = convToBpp.copyToBpp(bOut[0], 8);
                        bmp.Save(sPutanja + "\\Images\\" + sNizMedijaListaDispleji[0][i] + ".bmp", System.Drawing.Imaging.ImageFormat.Bmp);
                    }
                    else if (tipdispleja == TipDispleja.RGB) {
                        bOut[0].Save(sPutanja + "\\Images\\" + sNizMedijaListaDispleji[0][i] + ".bmp", System.Drawing.Imaging.ImageFormat.Bmp);
                    }

                    PoredjenjeSaLibrary(1, sNizMedijaListaDispleji[0][i] + ".bmp", iPocetnaAdresaMedijaDispleji[0][i], 0);
                }

                if (iVrstaMedijaDispleji[0][i] == 2) {
                    // For wipes (kind 2) and animations (kind 3), the concatenated pixel data of
                    // all frames is written to the named .gif file, and the file is then
                    // registered with its start address and frame count. FileMode.Create
                    // overwrites an existing file.
                    FileStream b = new FileStream(sPutanja + "\\Wipes\\" + sNizMedijaListaDispleji[0][i] + ".gif", FileMode.Create);
                    b.Write(bDest, 0, bDest.Length);
                    b.Close();
                    PoredjenjeSaLibrary(2, sNizMedijaListaDispleji[0][i] + ".gif", iPocetnaAdresaMedijaDispleji[0][i], iBrojFrejmovaMedijaDispleji[0][i]);
                }
                if (iVrstaMedijaDispleji[0][i] == 3) {
                    FileStream b = new FileStream(sPutanja + "\\Animations\\" + sNizMedijaListaDispleji[0][i] + ".gif", FileMode.Create);
                    b.Write(bDest, 0, bDest.Length);
                    b.Close();
                    PoredjenjeSaLibrary(3, sNizMedijaListaDispleji[0][i] + ".gif", iPocetnaAdresaMedijaDispleji[0][i], iBrojFrejmovaMedijaDispleji[0][i]);
                }
                // The progress bar advances by one for each medium processed.
                int iVrednost = ProgresbarVrednost(loadfromdisplayform.pbProgress);
                iVrednost++;
                PromeniProgresbar(loadfromdisplayform.pbProgress, iVrednost);
            }
        }

        /// <summary>
        /// Walks every timeline tab and renames references to a medium from sStaroIme to sNovoIme.
        /// Each tab's first control must be a FlowLayoutPanel whose children are all
        /// DisplejObjekat, or the casts throw.
        /// </summary>
        void IzmeniImeMedijauDisplejObjektima(string sTipMedija, string sNovoIme, string sStaroIme) {

            for (int i = 0; i < tabControlTimeline.TabPages.Count; i++) {
                FlowLayoutPanel flP1 = (FlowLayoutPanel)tabControlTimeline.TabPages[i].Controls[0];
                for (int j = 0; j < flP1.Controls.Count; j++) {
                    DisplejObjekat displejObjekat1 = (DisplejObjekat)flP1.Controls[j];
                    // A text object that embeds an image (IndeksMedija ≥ 0) gets the new file
                    // name, but its visible label is left unchanged.
                    if (displejObjekat1.TipElementa == "Tekst" && sTipMedija == "Slika" && displejObjekat1.IndeksMedija >= 0 && displejObjekat1.MediaFile == sStaroIme) {
                        displejObjekat1.MediaFile = sNovoIme;
                    }
                    // Image and animation objects are matched on file name alone. Both the stored
                    // file and the displayed name are updated.
                    if (displejObjekat1.TipElementa == "Slika" && sTipMedija == "Slika" && displejObjekat1.MediaFile == sStaroIme) {
                        displejObjekat1.MediaFile = sNovoIme;
                        displejObjekat1.Ime.Text = sNovoIme;
                    }
                    // Wipes require IndeksMedija ≥ 0, so built-in transitions, which
                    // ProveraPrelaza marks with -1, keep their name.
                    if (displejObjekat1.TipElementa == "Prelaz" && sTipMedija == "Prelaz" && displejObjekat1.IndeksMedija >= 0 && displejObjekat1.MediaFile == sStaroIme) {
                        displejObjekat1.MediaFile = sNovoIme;
                        displejObjekat1.Ime.Text = sNovoIme;
                    }
                    if (displejObjekat1.TipElementa == "Animacija" && sTipMedija == "Animacija" && displejObjekat1.MediaFile == sStaroIme) {
                        displejObjekat1.MediaFile = sNovoIme;
                        displejObjekat1.Ime.Text = sNovoIme;
                    }
                }
            }
        }
    }
}
