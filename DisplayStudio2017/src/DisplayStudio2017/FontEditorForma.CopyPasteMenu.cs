/*
 * Handles the right-click copy and paste menus and the left clicks on the character tiles of two
 * font editor panels, where a tile's index plus 32 is its character code. Opening a menu first
 * settles any pending shift of the whole font, hands the shared karakterCopyBuffer to the clicked
 * panel through bFont1, and writes the previously edited character back if its size changed. It
 * then updates the selection (one tile, or a Shift range) and reloads the editor grid for the
 * clicked character from bFontBajtovi. The Copy and Paste items act on that selection and on the
 * current character code, so they depend on the Opening handler having run just before them. Each
 * handler exists twice, once per panel, and the second copy works on the 2-suffixed state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace DisplayStudio2017
{
    public partial class FontEditorForma : Form
    {
        /// <summary>
        /// Runs before the first panel's menu is shown. It prepares the selection that Copy and
        /// Paste will use and also loads the right-clicked character into the editor, so a
        /// right-click selects the tile as well.
        /// </summary>
        private void cmsCopyPaste_Opening(object sender, CancelEventArgs e)
        {
            ContextMenuStrip sd = (ContextMenuStrip)sender;
            Control ctrl = sd.SourceControl;
            PictureBox pictb = new PictureBox();
            FlowLayoutPanel flw = new FlowLayoutPanel();
            FontKarakter fnk = new FontKarakter();
            Label lbl = new Label();
            int rbr;

            // A pending shift of all characters must be applied or dropped before anything reads
            // the font bytes. Yes applies it and marks the font as changed. No drops it by zeroing
            // the offsets and then redrawing the DNT font with those zero offsets, so the reset
            // has to come before the redraw. Closing the box any other way leaves the shift
            // pending.
            if (bPomeranjeSvihKarakteraFonta)
            {
                DialogResult dialogResult = MessageBox.Show(sApplyCharacterShiftingText, sApplyCharacterShiftingCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dialogResult == DialogResult.Yes)
                {
                    bPromenaFonta = true;
                    PrihvatiPomeranjeFonta();
                    iHorizontalaTrenutno = 0;
                    iVertikalaTrenutno = 0;
                    bPomeranjeSvihKarakteraFonta = false;
                }
                else if (dialogResult == DialogResult.No)
                {
                    bPomeranjeSvihKarakteraFonta = false;
                    iHorizontalaTrenutno = 0;
                    iVertikalaTrenutno = 0;
                    CrtajDNTFont(iVertikalaTrenutno, iHorizontalaTrenutno);
                }
            }

            // Focus goes to this panel's tile container first, so the later Select calls and key
            // handling act on the first font.
            flpKarakteri.Focus();

            // karakterCopyBuffer is shared by both panels, and bFont1 records which panel owns it.
            // When the previous owner was the second panel, OcistiCopyBuffer2 runs and the current
            // character is put into the buffer, so the new selection starts from it. Otherwise the
            // flag is only reasserted.
            if (!bFont1)
            {
                OcistiCopyBuffer2();
                bFont1 = true;
                DodajTrenutniKarakteruCopyBuffer();
            }
            else
                bFont1 = true;

            // If the character being edited had its size changed, it is written back into the font
            // and its tile is redrawn before another character is loaded. Codes below 32 have no
            // tile and are skipped. The flag is cleared whether or not the write happened.
            if (bDimenzijePromena)
            {
                if (iRbrKaraktera >= 32)
                {
                    UpisiKarakteruFont(iRbrKaraktera);
                    CrtajKarakterDNTFont(iRbrKaraktera);
                }
            }

            bDimenzijePromena = false;

            // The menu can open over a tile's picture, its label, its inner FlowLayoutPanel or the
            // FontKarakter itself. The first three walk up their parents to reach the
            // FontKarakter. The comparison uses the exact type, so a subclass of any of these
            // falls through to the last cast.
            if (ctrl.GetType() == pictb.GetType())
            {
                pictb = (PictureBox)ctrl;
                flw = (FlowLayoutPanel)pictb.Parent;
                fnk = (FontKarakter)flw.Parent;
            }
            else if (ctrl.GetType() == lbl.GetType())
            {
                lbl = (Label)ctrl;
                flw = (FlowLayoutPanel)lbl.Parent;
                fnk = (FontKarakter)flw.Parent;
            }
            else if (ctrl.GetType() == flw.GetType())
            {
                flw = (FlowLayoutPanel)ctrl;
                fnk = (FontKarakter)flw.Parent;
            }
            else
            {
                fnk = (FontKarakter)ctrl;
                pictb = fnk.pbKarakter;
            }

            // Tile index N in flpKarakteri holds code N + 32; for example, index 9 is code 41. A
            // click on a tile past iPoslednjiKarakter changes nothing further: the selection, the
            // current character and the editor grid all stay as they were.
            rbr = flpKarakteri.Controls.GetChildIndex(fnk) + 32;
            if (rbr <= iPoslednjiKarakter)
            {
                // Shift with a right-click selects the inclusive range between the current
                // character iRbrKaraktera, which acts as the anchor, and the clicked code. The old
                // selection is unhighlighted first, mapping each buffered code back to its tile by
                // subtracting 32. The anchor's tile is left as it is.
                if (IsKeyPressed(Keys.ShiftKey))
                {
                    for (int i = 0; i < karakterCopyBuffer.Count; i++)
                    {
                        if (karakterCopyBuffer[i].RedniBroj != iRbrKaraktera)
                        {
                            FontKarakter fk;
                            fk = (FontKarakter)flpKarakteri.Controls[karakterCopyBuffer[i].RedniBroj - 32];
                            fk.BorderStyle = BorderStyle.FixedSingle;
                            fk.flpPodloga.BackColor = System.Drawing.SystemColors.Control;
                        }
                    }
                    karakterCopyBuffer.Clear();

                    //Kod copy-pasta preko Shift-a, desni karakter je pocetni, i svi od njega do klikcutog
                    if (rbr > iRbrKaraktera)
                    {
                        // Math.Max keeps the range from starting below 32 when there is no valid
                        // current character. For example, anchor 40 and a click on 45 put codes 40
                        // to 45 in the buffer (six entries) and highlight tiles 41 to 45.
                        for (int i = Math.Max(iRbrKaraktera, 32); i <= rbr; i++)
                        {
                            KarakterCopy kc = new KarakterCopy();
                            kc.RedniBroj = i;
                            kc.Visina = iVisinaFonta;
                            kc.Sirina = SirinaKaraktera(i);
                            kc.KarakterBajtovi = BajtoviKaraktera(i);
                            kc.Proporcionalan = cbProporcionalan.Checked;
                            karakterCopyBuffer.Add(kc);

                            if (i > iRbrKaraktera)
                            {
                                FontKarakter fk;
                                fk = (FontKarakter)flpKarakteri.Controls[i - 32];
                                fk.BorderStyle = BorderStyle.Fixed3D;
                                fk.flpPodloga.BackColor = System.Drawing.SystemColors.GrayText;
                            }
                        }
                    }
                    else
                    {
                        // Here the clicked code is at or below the anchor, so the range runs
                        // upward from the click. For example, anchor 50 and a click on 47 buffer
                        // codes 47 to 50 and highlight 47 to 49. Both branches add entries in
                        // ascending code order.
                        for (int i = rbr; i <= iRbrKaraktera; i++)
                        {
                            KarakterCopy kc = new KarakterCopy();
                            kc.RedniBroj = i;
                            kc.Visina = iVisinaFonta;
                            kc.Sirina = SirinaKaraktera(i);
                            kc.KarakterBajtovi = BajtoviKaraktera(i);
                            kc.Proporcionalan = cbProporcionalan.Checked;
                            karakterCopyBuffer.Add(kc);

                            if (i < iRbrKaraktera)
                            {
                                FontKarakter fk;
                                fk = (FontKarakter)flpKarakteri.Controls[i - 32];
                                fk.BorderStyle = BorderStyle.Fixed3D;
                                fk.flpPodloga.BackColor = System.Drawing.SystemColors.GrayText;
                            }
                        }
                    }
                }
                else
                {
                    // Without Shift, right-clicking a tile that is already buffered keeps the
                    // whole selection, so a multi-character range can be copied from any of its
                    // tiles. Any other tile replaces the selection with that tile alone.
                    bool postoji = false;
                    for (int i = 0; i < karakterCopyBuffer.Count; i++)
                    {
                        if (karakterCopyBuffer[i].RedniBroj == rbr)
                        {
                            postoji = true;
                        }
                    }
                    if (!postoji)
                    {
                        for (int i = 0; i < karakterCopyBuffer.Count; i++)
                        {
                            if (karakterCopyBuffer[i].RedniBroj != rbr)
                            {
                                FontKarakter fk;
                                fk = (FontKarakter)flpKarakteri.Controls[karakterCopyBuffer[i].RedniBroj - 32];
                                fk.BorderStyle = BorderStyle.FixedSingle;
                                fk.flpPodloga.BackColor = System.Drawing.SystemColors.Control;
                            }
                        }
                        karakterCopyBuffer.Clear();

                        KarakterCopy kc = new KarakterCopy();
                        kc.RedniBroj = flpKarakteri.Controls.GetChildIndex(fnk) + 32;
                        kc.Visina = iVisinaFonta;
                        kc.Sirina = SirinaKaraktera(kc.RedniBroj);
                        kc.KarakterBajtovi = BajtoviKaraktera(kc.RedniBroj);
                        kc.Proporcionalan = cbProporcionalan.Checked;
                        karakterCopyBuffer.Add(kc);

                        // A selected tile is shown with a 3D border and a GrayText background.
                        // Tiles leaving the selection return to FixedSingle and the Control
                        // colour.
                        fnk.BorderStyle = BorderStyle.Fixed3D;
                        fnk.flpPodloga.BackColor = System.Drawing.SystemColors.GrayText;
                    }
                }

                fkPoslednji = fnk;

                // Values 1259 to 1262 in iFontEncodings map to named ISO-8859 encodings. Any other
                // value is passed to Encoding.GetEncoding as a code page number, which throws if
                // the platform does not provide that code page.
                Encoding enc;
                if (iFontEncodings[iRbrFonta] == 1259)
                {
                    enc = Encoding.GetEncoding("ISO-8859-3");
                }
                else if (iFontEncodings[iRbrFonta] == 1260)
                {
                    enc = Encoding.GetEncoding("ISO-8859-2");
                }
                else if (iFontEncodings[iRbrFonta] == 1261)
                {
                    enc = Encoding.GetEncoding("ISO-8859-1");
                }
                else if (iFontEncodings[iRbrFonta] == 1262)
                {
                    enc = Encoding.GetEncoding("ISO-8859-5");
                }
                else
                {
                    enc = Encoding.GetEncoding(iFontEncodings[iRbrFonta]);
                }
                byte[] bt;
                string s = null;
                // The code is decoded as a single byte in the font's encoding to get the string
                // drawn in the editor. iRbrKaraktera becomes the clicked code, and the Paste item
                // later uses it as its target.
                bt = new byte[1];
                iRbrKaraktera = flpKarakteri.Controls.GetChildIndex(fnk) + 32;
                bt[0] = (byte)iRbrKaraktera;
                s = enc.GetString(bt);
                iSirinaFonta = 0;
                // Byte 1 of the font data is the height in rows. Byte 0 selects the layout: 1 to
                // 127 is a fixed width in pixels, while 0 or 128 and above means each character
                // stores its own width.
                iVisinaFonta = bFontBajtovi[iRbrFonta][1];
                numVisinaFonta.Value = iVisinaFonta;
                if ((bFontBajtovi[iRbrFonta][0] > 0) & (bFontBajtovi[iRbrFonta][0] < 128))
                {
                    iSirinaFonta = bFontBajtovi[iRbrFonta][0];
                    numSirinaFonta.Value = iSirinaFonta;
                    flpKarakteri.Select();

                    int iSirinaFontaX8;

                    // In the fixed layout each row takes the width rounded up to whole bytes, and
                    // characters follow the 2-byte header starting at code 32. For example, width
                    // 10 and height 16 give 2 bytes per row, so code 65 ends at 2 + 34*16*2 =
                    // 1090. A shorter array makes the editor fall back to code 32.
                    iSirinaFontaX8 = ((bFontBajtovi[iRbrFonta][0] - 1) / 8) + 1;
                    if ((2 + (iRbrKaraktera - 31) * iVisinaFonta * iSirinaFontaX8) > (bFontBajtovi[iRbrFonta].Length))
                    {
                        iRbrKaraktera = 32;
                        bt[0] = 32;
                        s = enc.GetString(bt);
                    }
                }
                else
                {
                    // In the per-character layout, a byte 0 of 128 or more gives byte0 - 127
                    // layers (128 gives 1, 129 gives 2), and a byte 0 of 0 gives one layer. Each
                    // character record holds height*layers bitmap bytes followed by one width
                    // byte.
                    int iBrojSlojeva;
                    iBrojSlojeva = 1;
                    if (bFontBajtovi[iRbrFonta][0] >= 128)
                    {
                        iBrojSlojeva = bFontBajtovi[iRbrFonta][0] - 128 + 1;
                    }

                    // The record for code c ends at 2 + (c-31)*(h*L+1), and its width is the last
                    // byte of that record. For example, with h 8 and L 1, code 33 has a 9-byte
                    // record with its width at 2 + 9 + 8 = 19, so the array needs at least 20
                    // bytes.
                    if ((2 + (iRbrKaraktera - 31) * (iVisinaFonta * iBrojSlojeva + 1)) <= (bFontBajtovi[iRbrFonta].Length))
                    {
                        iSirinaFonta = bFontBajtovi[iRbrFonta][2 + (iRbrKaraktera - 32) * (iVisinaFonta * iBrojSlojeva + 1) + (iVisinaFonta * iBrojSlojeva)];
                        numSirinaFonta.Value = iSirinaFonta;
                        flpKarakteri.Select();
                    }
                    else
                    {
                        // When the clicked code lies beyond the data, the width comes from code
                        // 32's record at 2 + h*L, and code 32 is shown instead.
                        iSirinaFonta = bFontBajtovi[iRbrFonta][2 + (iVisinaFonta * iBrojSlojeva)];
                        iRbrKaraktera = 32;
                        bt[0] = 32;
                        s = enc.GetString(bt);
                    }
                }

                // With this flag set, the next pass through this handler writes the loaded
                // character back into the font before it loads another one.
                bDimenzijePromena = true;

                iVisinaDispleja = iVisinaFonta;
                iSirinaDispleja = iSirinaFonta;

                // The editor grid is rebuilt at the character's size, indexed as [row, column].
                // Each cell gets new colour and layer lists before the image is cleared and the
                // decoded string is drawn at 0,0. A width of 0 leaves the grid empty.
                displaypixel = new DisplayPixel[iVisinaDispleja, iSirinaDispleja];
                for (int xx = 0; xx < iSirinaDispleja; xx++)
                {
                    for (int yy = 0; yy < iVisinaDispleja; yy++)
                    {
                        displaypixel[yy, xx].Boje = new List<byte[]>();
                        displaypixel[yy, xx].Layers = new List<bool>();
                    }
                }
                PraznaSlika();
                CrtajKarakter(s, 0, 0);
            }
        }

        /// <summary>
        /// Does the same for the second panel: it follows the same steps on flpKarakteri2 and the
        /// 2-suffixed fields, and it takes the shared copy buffer by setting bFont1 to false.
        /// </summary>
        private void cmsCopyPaste2_Opening(object sender, CancelEventArgs e)
        {
            ContextMenuStrip sd = (ContextMenuStrip)sender;
            Control ctrl = sd.SourceControl;
            PictureBox pictb = new PictureBox();
            FlowLayoutPanel flw = new FlowLayoutPanel();
            FontKarakter fnk = new FontKarakter();
            Label lbl = new Label();
            int rbr;

            // Settles a pending whole-font shift on the second font with the same Yes and No
            // handling; the offsets are zeroed before CrtajDNTFont2 redraws.
            if (bPomeranjeSvihKarakteraFonta2)
            {
                DialogResult dialogResult = MessageBox.Show(sApplyCharacterShiftingText, sApplyCharacterShiftingCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dialogResult == DialogResult.Yes)
                {
                    bPromenaFonta = true;
                    PrihvatiPomeranjeFonta2();
                    iHorizontalaTrenutno2 = 0;
                    iVertikalaTrenutno2 = 0;
                    bPomeranjeSvihKarakteraFonta2 = false;
                }
                else if (dialogResult == DialogResult.No)
                {
                    bPomeranjeSvihKarakteraFonta2 = false;
                    iHorizontalaTrenutno2 = 0;
                    iVertikalaTrenutno2 = 0;
                    CrtajDNTFont2(iVertikalaTrenutno2, iHorizontalaTrenutno2);
                }
            }

            flpKarakteri2.Focus();

            // If the buffer belonged to the first panel, OcistiCopyBuffer runs and the current
            // second-panel character is added to start the new selection.
            if (bFont1)
            {
                OcistiCopyBuffer();
                bFont1 = false;
                DodajTrenutniKarakteruCopyBuffer2();
            }
            else
                bFont1 = false;

            // Writes back the second font's edited character if its size changed, skipping codes
            // below 32, and then always clears the flag.
            if (bDimenzijePromena2)
            {
                if (iRbrKaraktera2 >= 32)
                {
                    UpisiKarakteruFont2(iRbrKaraktera2);
                    CrtajKarakterDNTFont2(iRbrKaraktera2);
                }
            }
            bDimenzijePromena2 = false;

            // Resolves the FontKarakter under the cursor in the same way as for the first panel.
            if (ctrl.GetType() == pictb.GetType())
            {
                pictb = (PictureBox)ctrl;
                flw = (FlowLayoutPanel)pictb.Parent;
                fnk = (FontKarakter)flw.Parent;
            }
            else if (ctrl.GetType() == lbl.GetType())
            {
                lbl = (Label)ctrl;
                flw = (FlowLayoutPanel)lbl.Parent;
                fnk = (FontKarakter)flw.Parent;
            }
            else if (ctrl.GetType() == flw.GetType())
            {
                flw = (FlowLayoutPanel)ctrl;
                fnk = (FontKarakter)flw.Parent;
            }
            else
            {
                fnk = (FontKarakter)ctrl;
                pictb = fnk.pbKarakter;
            }

            // Tiles past iPoslednjiKarakter2 are ignored; the index plus 32 gives the code as
            // before.
            rbr = flpKarakteri2.Controls.GetChildIndex(fnk) + 32;
            if (rbr <= iPoslednjiKarakter2)
            {
                // The Shift range uses iRbrKaraktera2 as the anchor, and cbProporcionalan2 sets
                // each entry's proportional flag. Otherwise the rules are the same as for the
                // first panel.
                if (IsKeyPressed(Keys.ShiftKey))
                {
                    for (int i = 0; i < karakterCopyBuffer.Count; i++)
                    {
                        if (karakterCopyBuffer[i].RedniBroj != iRbrKaraktera2)
                        {
                            FontKarakter fk;
                            fk = (FontKarakter)flpKarakteri2.Controls[karakterCopyBuffer[i].RedniBroj - 32];
                            fk.BorderStyle = BorderStyle.FixedSingle;
                            fk.flpPodloga.BackColor = System.Drawing.SystemColors.Control;
                        }
                    }
                    karakterCopyBuffer.Clear();

                    if (rbr > iRbrKaraktera2)
                    {
                        for (int i = Math.Max(iRbrKaraktera2, 32); i <= rbr; i++)
                        {
                            KarakterCopy kc = new KarakterCopy();
                            kc.RedniBroj = i;
                            kc.Visina = iVisinaFonta2;
                            kc.Sirina = SirinaKaraktera(i);
                            kc.KarakterBajtovi = BajtoviKaraktera(i);
                            kc.Proporcionalan = cbProporcionalan2.Checked;
                            karakterCopyBuffer.Add(kc);

                            if (i > iRbrKaraktera2)
                            {
                                FontKarakter fk;
                                fk = (FontKarakter)flpKarakteri2.Controls[i - 32];
                                fk.BorderStyle = BorderStyle.Fixed3D;
                                fk.flpPodloga.BackColor = System.Drawing.SystemColors.GrayText;
                            }
                        }
                    }
                    else
                    {
                        for (int i = rbr; i <= iRbrKaraktera2; i++)
                        {
                            KarakterCopy kc = new KarakterCopy();
                            kc.RedniBroj = i;
                            kc.Visina = iVisinaFonta2;
                            kc.Sirina = SirinaKaraktera(i);
                            kc.KarakterBajtovi = BajtoviKaraktera(i);
                            kc.Proporcionalan = cbProporcionalan2.Checked;
                            karakterCopyBuffer.Add(kc);

                            if (i < iRbrKaraktera2)
                            {
                                FontKarakter fk;
                                fk = (FontKarakter)flpKarakteri2.Controls[i - 32];
                                fk.BorderStyle = BorderStyle.Fixed3D;
                                fk.flpPodloga.BackColor = System.Drawing.SystemColors.GrayText;
                            }
                        }
                    }
                }
                else
                {
                    // A plain right-click inside the current selection keeps it; elsewhere it
                    // replaces the selection with the clicked tile alone.
                    bool postoji = false;
                    for (int i = 0; i < karakterCopyBuffer.Count; i++)
                    {
                        if (karakterCopyBuffer[i].RedniBroj == rbr)
                        {
                            postoji = true;
                        }
                    }
                    if (!postoji)
                    {
                        for (int i = 0; i < karakterCopyBuffer.Count; i++)
                        {
                            if (karakterCopyBuffer[i].RedniBroj != rbr)
                            {
                                FontKarakter fk;
                                fk = (FontKarakter)flpKarakteri2.Controls[karakterCopyBuffer[i].RedniBroj - 32];
                                fk.BorderStyle = BorderStyle.FixedSingle;
                                fk.flpPodloga.BackColor = System.Drawing.SystemColors.Control;
                            }
                        }

                        karakterCopyBuffer.Clear();

                        KarakterCopy kc = new KarakterCopy();
                        kc.RedniBroj = flpKarakteri2.Controls.GetChildIndex(fnk) + 32;
                        kc.Visina = iVisinaFonta2;
                        kc.Sirina = SirinaKaraktera(kc.RedniBroj);
                        kc.KarakterBajtovi = BajtoviKaraktera(kc.RedniBroj);
                        kc.Proporcionalan = cbProporcionalan2.Checked;
                        karakterCopyBuffer.Add(kc);
                        fnk.BorderStyle = BorderStyle.Fixed3D;
                        fnk.flpPodloga.BackColor = System.Drawing.SystemColors.GrayText;
                    }
                }

                fkPoslednji2 = fnk;

                // Uses the same encoding mapping as the first panel, keyed by iRbrFonta2.
                Encoding enc;
                if (iFontEncodings[iRbrFonta2] == 1259)
                {
                    enc = Encoding.GetEncoding("ISO-8859-3");
                }
                else if (iFontEncodings[iRbrFonta2] == 1260)
                {
                    enc = Encoding.GetEncoding("ISO-8859-2");
                }
                else if (iFontEncodings[iRbrFonta2] == 1261)
                {
                    enc = Encoding.GetEncoding("ISO-8859-1");
                }
                else if (iFontEncodings[iRbrFonta2] == 1262)
                {
                    enc = Encoding.GetEncoding("ISO-8859-5");
                }
                else
                {
                    enc = Encoding.GetEncoding(iFontEncodings[iRbrFonta2]);
                }
                byte[] bt;
                string s = null;
                bt = new byte[1];
                iRbrKaraktera2 = flpKarakteri2.Controls.GetChildIndex(fnk) + 32;
                bt[0] = (byte)iRbrKaraktera2;
                s = enc.GetString(bt);
                iSirinaFonta2 = 0;
                iVisinaFonta2 = bFontBajtovi[iRbrFonta2][1];
                numVisinaFonta2.Value = iVisinaFonta2;
                // Fixed-width bounds check as for the first font. For example, width 8 and height
                // 7 take 1 byte per row, so code 40 needs 2 + 9*7 = 65 bytes.
                if ((bFontBajtovi[iRbrFonta2][0] > 0) & (bFontBajtovi[iRbrFonta2][0] < 128))
                {
                    iSirinaFonta2 = bFontBajtovi[iRbrFonta2][0];
                    numSirinaFonta2.Value = iSirinaFonta2;
                    flpKarakteri2.Select();

                    int iSirinaFonta2X8;
                    iSirinaFonta2X8 = ((bFontBajtovi[iRbrFonta2][0] - 1) / 8) + 1;
                    if ((2 + (iRbrKaraktera2 - 31) * iVisinaFonta2 * iSirinaFonta2X8) > (bFontBajtovi[iRbrFonta2].Length))
                    {
                        iRbrKaraktera2 = 32;
                        bt[0] = 32;
                        s = enc.GetString(bt);
                    }
                }
                else
                {
                    // Per-character layout on the second font. For example, height 12 with byte 0
                    // equal to 129 gives two layers and 25-byte records, so code 32's width sits
                    // at 2 + 24 = 26.
                    int iBrojSlojeva2 = 1;
                    if (bFontBajtovi[iRbrFonta2][0] >= 128)
                    {
                        iBrojSlojeva2 = bFontBajtovi[iRbrFonta2][0] - 128 + 1;
                    }

                    if ((2 + (iRbrKaraktera2 - 31) * (iVisinaFonta2 * iBrojSlojeva2 + 1)) <= (bFontBajtovi[iRbrFonta2].Length))
                    {
                        iSirinaFonta2 = bFontBajtovi[iRbrFonta2][2 + (iRbrKaraktera2 - 32) * (iVisinaFonta2 * iBrojSlojeva2 + 1) + (iVisinaFonta2 * iBrojSlojeva2)];
                        numSirinaFonta2.Value = iSirinaFonta2;
                        flpKarakteri2.Select();
                    }
                    else
                    {
                        iSirinaFonta2 = bFontBajtovi[iRbrFonta2][2 + (iVisinaFonta2 * iBrojSlojeva2)];
                        iRbrKaraktera2 = 32;
                        bt[0] = 32;
                        s = enc.GetString(bt);
                    }
                }

                bDimenzijePromena2 = true;

                iVisinaDispleja2 = iVisinaFonta2;
                iSirinaDispleja2 = iSirinaFonta2;

                // Rebuilds the second editor grid at the loaded size, then clears the image and
                // draws the character at 0,0.
                displaypixel2 = new DisplayPixel[iVisinaDispleja2, iSirinaDispleja2];
                for (int xx = 0; xx < iSirinaDispleja2; xx++)
                {
                    for (int yy = 0; yy < iVisinaDispleja2; yy++)
                    {
                        displaypixel2[yy, xx].Boje = new List<byte[]>();
                        displaypixel2[yy, xx].Layers = new List<bool>();
                    }
                }
                PraznaSlika2();
                CrtajKarakter2(s, 0, 0);
            }
        }

        /// <summary>
        /// Copy acts on karakterCopyBuffer as the Opening handler left it. The clicked tile is
        /// resolved as before, but the copy call takes no argument.
        /// </summary>
        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tm = (ToolStripMenuItem)sender;
            ContextMenuStrip cm = (ContextMenuStrip)tm.Owner;
            Control ctrl = cm.SourceControl;
            PictureBox pictb = new PictureBox();
            FlowLayoutPanel flw = new FlowLayoutPanel();
            FontKarakter fnk = new FontKarakter();
            Label lbl = new Label();

            if (ctrl.GetType() == pictb.GetType())
            {
                pictb = (PictureBox)ctrl;
                flw = (FlowLayoutPanel)pictb.Parent;
                fnk = (FontKarakter)flw.Parent;
            }
            else if (ctrl.GetType() == lbl.GetType())
            {
                lbl = (Label)ctrl;
                flw = (FlowLayoutPanel)lbl.Parent;
                fnk = (FontKarakter)flw.Parent;
            }
            else if (ctrl.GetType() == flw.GetType())
            {
                flw = (FlowLayoutPanel)ctrl;
                fnk = (FontKarakter)flw.Parent;
            }
            else
            {
                fnk = (FontKarakter)ctrl;
                pictb = fnk.pbKarakter;
            }

            KopirajizCopyuPasteBuffer();
        }

        /// <summary>
        /// Copy from the second panel makes the same shared call. Which font's characters it copies
        /// depends on what the Opening handler put in the buffer.
        /// </summary>
        private void copyToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tm = (ToolStripMenuItem)sender;
            ContextMenuStrip cm = (ContextMenuStrip)tm.Owner;
            Control ctrl = cm.SourceControl;
            PictureBox pictb = new PictureBox();
            FlowLayoutPanel flw = new FlowLayoutPanel();
            FontKarakter fnk = new FontKarakter();
            Label lbl = new Label();

            if (ctrl.GetType() == pictb.GetType())
            {
                pictb = (PictureBox)ctrl;
                flw = (FlowLayoutPanel)pictb.Parent;
                fnk = (FontKarakter)flw.Parent;
            }
            else if (ctrl.GetType() == lbl.GetType())
            {
                lbl = (Label)ctrl;
                flw = (FlowLayoutPanel)lbl.Parent;
                fnk = (FontKarakter)flw.Parent;
            }
            else if (ctrl.GetType() == flw.GetType())
            {
                flw = (FlowLayoutPanel)ctrl;
                fnk = (FontKarakter)flw.Parent;
            }
            else
            {
                fnk = (FontKarakter)ctrl;
                pictb = fnk.pbKarakter;
            }

            KopirajizCopyuPasteBuffer();
        }

        /// <summary>
        /// Paste targets iRbrKaraktera, which the Opening handler has just set to the right-clicked
        /// code, or to 32 when that code lies beyond the font data.
        /// </summary>
        private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tm = (ToolStripMenuItem)sender;
            ContextMenuStrip cm = (ContextMenuStrip)tm.Owner;
            Control ctrl = cm.SourceControl;
            PictureBox pictb = new PictureBox();
            FlowLayoutPanel flw = new FlowLayoutPanel();
            FontKarakter fnk = new FontKarakter();
            Label lbl = new Label();

            if (ctrl.GetType() == pictb.GetType())
            {
                pictb = (PictureBox)ctrl;
                flw = (FlowLayoutPanel)pictb.Parent;
                fnk = (FontKarakter)flw.Parent;
            }
            else if (ctrl.GetType() == lbl.GetType())
            {
                lbl = (Label)ctrl;
                flw = (FlowLayoutPanel)lbl.Parent;
                fnk = (FontKarakter)flw.Parent;
            }
            else if (ctrl.GetType() == flw.GetType())
            {
                flw = (FlowLayoutPanel)ctrl;
                fnk = (FontKarakter)flw.Parent;
            }
            else
            {
                fnk = (FontKarakter)ctrl;
                pictb = fnk.pbKarakter;
            }

            UradiPasteDisplejObjekata(iRbrKaraktera);
        }

        /// <summary>
        /// Paste into the second font targets iRbrKaraktera2, set the same way by the second
        /// Opening handler.
        /// </summary>
        private void pasteToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tm = (ToolStripMenuItem)sender;
            ContextMenuStrip cm = (ContextMenuStrip)tm.Owner;
            Control ctrl = cm.SourceControl;
            PictureBox pictb = new PictureBox();
            FlowLayoutPanel flw = new FlowLayoutPanel();
            FontKarakter fnk = new FontKarakter();
            Label lbl = new Label();

            if (ctrl.GetType() == pictb.GetType())
            {
                pictb = (PictureBox)ctrl;
                flw = (FlowLayoutPanel)pictb.Parent;
                fnk = (FontKarakter)flw.Parent;
            }
            else if (ctrl.GetType() == lbl.GetType())
            {
                lbl = (Label)ctrl;
                flw = (FlowLayoutPanel)lbl.Parent;
                fnk = (FontKarakter)flw.Parent;
            }
            else if (ctrl.GetType() == flw.GetType())
            {
                flw = (FlowLayoutPanel)ctrl;
                fnk = (FontKarakter)flw.Parent;
            }
            else
            {
                fnk = (FontKarakter)ctrl;
                pictb = fnk.pbKarakter;
            }

            UradiPasteDisplejObjekata(iRbrKaraktera2);
        }

        /// <summary>
        /// Handles a left click on a first-panel tile. While a whole-font shift is pending, the
        /// click only resolves it and shows no preview. Otherwise it takes the shared buffer for
        /// this panel and previews the clicked tile through PrikaziKarakterPreview.
        /// </summary>
        private void pb_Click(object sender, EventArgs e)
        {
            if (bPomeranjeSvihKarakteraFonta)
            {
                DialogResult dialogResult = MessageBox.Show(sApplyCharacterShiftingText, sApplyCharacterShiftingCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dialogResult == DialogResult.Yes)
                {
                    // Marks the font as changed and applies the shift before the offsets are
                    // zeroed.
                    bPromenaFonta = true;
                    PrihvatiPomeranjeFonta();
                    iHorizontalaTrenutno = 0;
                    iVertikalaTrenutno = 0;
                    bPomeranjeSvihKarakteraFonta = false;
                }
                else if (dialogResult == DialogResult.No)
                {
                    // Drops the shift and redraws the font with the zeroed offsets.
                    bPomeranjeSvihKarakteraFonta = false;
                    iHorizontalaTrenutno = 0;
                    iVertikalaTrenutno = 0;
                    CrtajDNTFont(iVertikalaTrenutno, iHorizontalaTrenutno);
                }

            }
            else
            {
                flpKarakteri.Focus();

                // Changing the buffer's owner from the second panel runs OcistiCopyBuffer2 and
                // seeds the buffer with the current character.
                if (!bFont1)
                {
                    OcistiCopyBuffer2();
                    bFont1 = true;
                    DodajTrenutniKarakteruCopyBuffer();
                }
                else
                    bFont1 = true;

                PrikaziKarakterPreview(sender);
            }
        }

        /// <summary>
        /// Handles a left click on a second-panel tile. A pending shift on the second font is
        /// resolved first and blocks the preview for this click. Otherwise the panel takes the
        /// shared buffer and previews the clicked tile.
        /// </summary>
        private void pb2_Click(object sender, EventArgs e)
        {
            if (bPomeranjeSvihKarakteraFonta2)
            {
                DialogResult dialogResult = MessageBox.Show(sApplyCharacterShiftingText, sApplyCharacterShiftingCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dialogResult == DialogResult.Yes)
                {
                    bPromenaFonta = true;
                    PrihvatiPomeranjeFonta2();
                    iHorizontalaTrenutno2 = 0;
                    iVertikalaTrenutno2 = 0;
                    bPomeranjeSvihKarakteraFonta2 = false;
                }
                else if (dialogResult == DialogResult.No)
                {
                    bPomeranjeSvihKarakteraFonta2 = false;
                    iHorizontalaTrenutno2 = 0;
                    iVertikalaTrenutno2 = 0;
                    CrtajDNTFont2(iVertikalaTrenutno2, iHorizontalaTrenutno2);
                }

            }
            else
            {
                flpKarakteri2.Focus();

                // Taking ownership from the first panel runs OcistiCopyBuffer and adds the current
                // second-panel character.
                if (bFont1)
                {
                    OcistiCopyBuffer();
                    bFont1 = false;
                    DodajTrenutniKarakteruCopyBuffer2();
                }
                else
                    bFont1 = false;

                PrikaziKarakterPreview2(sender);
            }
        }
    }
}
