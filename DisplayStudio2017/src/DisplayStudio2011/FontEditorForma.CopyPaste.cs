/*
 * Handles character selection, copy and paste for two font panels, flpKarakteri (font 1) and
 * flpKarakteri2 (font 2), whose FontKarakter tiles sit at child index equal to character code
 * minus 32. A left-click on a tile, or opening the font 2 context menu, first settles any pending
 * whole-font shift. It then rebuilds karakterCopyBuffer from a plain click or a Shift range and
 * highlights the selected tiles. bFont1 records which panel owns the buffer, and moving to the
 * other panel clears the buffer and seeds it with that panel's current character. Each selection
 * then loads the character into the editor: height and width are read from the font's byte array,
 * a DisplayPixel grid is rebuilt and the glyph is drawn.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DisplayStudio2011.Properties;

namespace DisplayStudio2011
{
    public partial class FontEditorForma : Form
    {
        /// <summary>
        /// Runs when the font 2 context menu opens, so the right-clicked tile becomes the selection
        /// before Copy or Paste is chosen. It follows PrikaziKarakterPreview below, but for panel
        /// 2, with two differences: answering the shift prompt does not end the method, and a plain
        /// right-click on a tile already in karakterCopyBuffer keeps the existing multi-character
        /// selection.
        /// </summary>
        private void cmsCopyPaste2_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //pocetak - ovo radimo u slučaju da je bilo pomeranja celog fonta

            if (bPomeranjeSvihKarakteraFonta2)
            {
                // A whole-font shift is still pending, and the user must keep or drop it before
                // the selection changes.
                DialogResult DR = MessageBox.Show(sApplyCharacterShiftingText, sApplyCharacterShiftingCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (DR == DialogResult.Yes)
                {
                    // Yes commits the shift through PrihvatiPomeranjeFonta2 and flags the font as
                    // modified. The pending offsets and flag are then cleared, so later events do
                    // not ask again.
                    bPromenaFonta = true;
                    PrihvatiPomeranjeFonta2();
                    iHorizontalaTrenutno2 = 0;
                    iVertikalaTrenutno2 = 0;
                    bPomeranjeSvihKarakteraFonta2 = false;
                }
                else
                {
                    // No drops the shift: offsets return to 0,0 and font 2 is redrawn without
                    // them. Neither answer returns here, so the selection below still proceeds.
                    bPomeranjeSvihKarakteraFonta2 = false;
                    iHorizontalaTrenutno2 = 0;
                    iVertikalaTrenutno2 = 0;
                    CrtajDNTFont2(iVertikalaTrenutno2, iHorizontalaTrenutno2);
                }
            }
            //kraj

            flpKarakteri2.Focus();

            // bFont1 true means the buffer holds font 1 characters. Switching to font 2 clears it
            // and seeds it with font 2's current character, so the two panels are not mixed in one
            // buffer.
            if (bFont1)
            {
                OcistiCopyBuffer();
                bFont1 = false;
                DodajTrenutniKarakteruCopyBuffer2();
            }
            else
            {
                bFont1 = false;
            }

            // bDimenzijePromena2 is set at the end of each load, so this passes the previously
            // shown character, still in iRbrKaraktera2, to UpisiKarakteruFont2 and
            // CrtajKarakterDNTFont2 before that index is replaced. Codes below 32 have no tile and
            // are skipped. Clearing the flag makes this happen once per load.
            if (bDimenzijePromena2 && iRbrKaraktera2 >= 32)
            {
                UpisiKarakteruFont2(iRbrKaraktera2);
                CrtajKarakterDNTFont2(iRbrKaraktera2);
            }
            bDimenzijePromena2 = false;

            // SourceControl is whatever was right-clicked inside a tile. A PictureBox or Label
            // sits in a FlowLayoutPanel inside the FontKarakter, the FlowLayoutPanel sits directly
            // in it, and any other control is cast as the FontKarakter itself. Each branch climbs
            // Parent to reach the tile; the controls created here serve only for their types.
            ContextMenuStrip cms = (ContextMenuStrip)sender;
            Control ctrSender = cms.SourceControl;
            PictureBox pb = new PictureBox();
            FlowLayoutPanel flp = new FlowLayoutPanel();
            FontKarakter fk = new FontKarakter();
            Label lb = new Label();

            if (ctrSender.GetType() == pb.GetType())
            {
                pb = (PictureBox)ctrSender;
                flp = (FlowLayoutPanel)pb.Parent;
                fk = (FontKarakter)flp.Parent;
            }
            else if (ctrSender.GetType() == lb.GetType())
            {
                lb = (Label)ctrSender;
                flp = (FlowLayoutPanel)lb.Parent;
                fk = (FontKarakter)flp.Parent;
            }
            else if (ctrSender.GetType() == flp.GetType())
            {
                flp = (FlowLayoutPanel)ctrSender;
                fk = (FontKarakter)flp.Parent;
            }
            else
            {
                fk = (FontKarakter)ctrSender;
                pb = fk.pbKarakter;
            }

            // Tiles are in character order starting at code 32, so child index 0 is code 32 and
            // index 33 is code 65.
            int RbrKaraktera = flpKarakteri2.Controls.GetChildIndex(fk) + 32;

            // A tile past iPoslednjiKarakter2 has no character in the font, so selection and
            // editor are left as they are.
            if (RbrKaraktera <= iPoslednjiKarakter2)
            {
                // Shift selects the inclusive range between the anchor iRbrKaraktera2 (the
                // character selected before) and the clicked one.
                if (IsKeyPressed(Keys.ShiftKey))
                {
                    // Every buffered tile except the anchor returns to the normal look. The anchor
                    // stays highlighted because it is part of the new range either way.
                    for (int iii = 0; iii < karakterCopyBuffer.Count; iii++)
                    {
                        if (karakterCopyBuffer[iii].RedniBroj != iRbrKaraktera2)
                        {
                            FontKarakter fk1 = (FontKarakter)flpKarakteri2.Controls[karakterCopyBuffer[iii].RedniBroj - 32];
                            fk1.BorderStyle = BorderStyle.FixedSingle;
                            fk1.flpPodloga.BackColor = Control.DefaultBackColor;
                        }
                    }

                    karakterCopyBuffer.Clear();

                    // Clicked after the anchor: the range runs from anchor to clicked. Math.Max
                    // keeps the start at 32 when the anchor is still below 32. For example, anchor
                    // 65 and click 70 buffer 65 through 70 (six entries) and highlight 66 to 70.
                    if (RbrKaraktera > iRbrKaraktera2)
                    {
                        for (int iii = Math.Max(iRbrKaraktera2, 32); iii <= RbrKaraktera; iii++)
                        {
                            KarakterCopy kc = new KarakterCopy();
                            kc.RedniBroj = iii;
                            kc.Visina = iVisinaFonta2;
                            // Each entry records the code, the current font height, the width and
                            // glyph bytes from SirinaKaraktera and BajtoviKaraktera, and the
                            // proportional checkbox state.
                            kc.Sirina = SirinaKaraktera(iii);
                            kc.KarakterBajtovi = BajtoviKaraktera(iii);
                            kc.Proporcionalan = cbProporcionalan2.Checked;
                            karakterCopyBuffer.Add(kc);

                            // The anchor is skipped because it is already highlighted.
                            if (iii > iRbrKaraktera2)
                            {
                                FontKarakter fk1 = (FontKarakter)flpKarakteri2.Controls[iii - 32];
                                fk1.BorderStyle = BorderStyle.Fixed3D;
                                fk1.flpPodloga.BackColor = SystemColors.GrayText;
                            }
                        }
                    }
                    else
                    {
                        // Clicked at or before the anchor: the range runs from clicked to anchor,
                        // and clicking the anchor itself gives one entry. For example, anchor 70
                        // and click 65 buffer 65 to 70 and highlight 65 to 69.
                        for (int iii = RbrKaraktera; iii <= iRbrKaraktera2; iii++)
                        {
                            KarakterCopy kc = new KarakterCopy();
                            kc.RedniBroj = iii;
                            kc.Visina = iVisinaFonta2;
                            kc.Sirina = SirinaKaraktera(iii);
                            kc.KarakterBajtovi = BajtoviKaraktera(iii);
                            kc.Proporcionalan = cbProporcionalan2.Checked;
                            karakterCopyBuffer.Add(kc);

                            if (iii < iRbrKaraktera2)
                            {
                                FontKarakter fk1 = (FontKarakter)flpKarakteri2.Controls[iii - 32];
                                fk1.BorderStyle = BorderStyle.Fixed3D;
                                fk1.flpPodloga.BackColor = SystemColors.GrayText;
                            }

                        }
                    }
                }
                else
                {
                    // Without Shift, a right-click on a character already in the buffer keeps the
                    // whole selection, so Copy can act on a range chosen earlier. Only a click
                    // outside the selection resets it to one character.
                    bool bVecDodan = false;
                    for (int iii = 0; iii < karakterCopyBuffer.Count; iii++)
                    {
                        if (karakterCopyBuffer[iii].RedniBroj == RbrKaraktera)
                        {
                            bVecDodan = true;
                        }
                    }
                    if (!bVecDodan)
                    {
                        // Un-highlight every tile of the old selection before replacing it with
                        // the clicked character.
                        for (int iii = 0; iii < karakterCopyBuffer.Count; iii++)
                        {
                            if (karakterCopyBuffer[iii].RedniBroj != RbrKaraktera)
                            {
                                FontKarakter fk1 = (FontKarakter)flpKarakteri2.Controls[karakterCopyBuffer[iii].RedniBroj - 32];
                                fk1.BorderStyle = BorderStyle.FixedSingle;
                                fk1.flpPodloga.BackColor = Control.DefaultBackColor;
                            }
                        }
                        karakterCopyBuffer.Clear();

                        KarakterCopy kc = new KarakterCopy();

                        kc.RedniBroj = flpKarakteri2.Controls.GetChildIndex(fk) + 32;
                        kc.Visina = iVisinaFonta2;
                        kc.Sirina = SirinaKaraktera(kc.RedniBroj);
                        kc.KarakterBajtovi = BajtoviKaraktera(kc.RedniBroj);
                        kc.Proporcionalan = cbProporcionalan2.Checked;
                        karakterCopyBuffer.Add(kc);
                        fk.BorderStyle = BorderStyle.Fixed3D;
                        fk.flpPodloga.BackColor = SystemColors.GrayText;
                    }
                }
                // fkPoslednji2 holds the last selected tile. iRbrKaraktera2 becomes the clicked
                // code, which is also the anchor for the next Shift-click.
                fkPoslednji2 = fk;
                // odabrani is the one-character string drawn in the editor. For code page 1256 and
                // codes 128 and up, it is decoded as a UTF-16 little-endian pair with the code as
                // low byte and 254 as high byte. Otherwise the single code byte is decoded with
                // the font's own code page.
                Encoding encoding = Encoding.GetEncoding(iFontEncodings[iRbrFonta2]);
                byte[] colours = new byte[1];
                string odabrani = null;
                iRbrKaraktera2 = flpKarakteri2.Controls.GetChildIndex(fk) + 32;
                if (iFontEncodings[iRbrFonta2] == 1256 && iRbrKaraktera2 >= 128)
                {
                    colours = new byte[2];
                    colours[0] = (byte)(iRbrKaraktera2);
                    colours[1] = 254;
                    odabrani = Encoding.Unicode.GetString(colours);
                }
                else
                {
                    colours[0] = (byte)(iRbrKaraktera2);
                    odabrani = encoding.GetString(colours);
                }
                // Font bytes as read here: byte 0 describes the width, byte 1 is the height in
                // rows, and glyph data starts at offset 2.
                iSirinaFonta2 = 0;
                iVisinaFonta2 = bFontBajtovi[iRbrFonta2][1];
                numVisinaFonta2.Value = iVisinaFonta2;
                // Byte 0 from 1 to 127 means a fixed width of that many pixels. Each glyph then
                // takes height × Trajanje bytes, where Trajanje is the width rounded up to whole
                // bytes; width 10 gives (10-1)/8+1 = 2.
                if (bFontBajtovi[iRbrFonta2][0] > 0 & bFontBajtovi[iRbrFonta2][0] < 128)
                {
                    iSirinaFonta2 = bFontBajtovi[iRbrFonta2][0];
                    numSirinaFonta2.Value = iSirinaFonta2;
                    flpKarakteri2.Select();

                    int Trajanje = (bFontBajtovi[iRbrFonta2][0] - 1) / 8 + 1;
                    // Glyph n ends at 2 + (n-31)·height·Trajanje. If that passes the array end,
                    // the glyph has no data and the editor falls back to code 32. For example,
                    // height 8, Trajanje 2 and code 40 need 2 + 9·16 = 146 bytes.
                    if (2 + ((int)(iRbrKaraktera2) - 31) * iVisinaFonta2 * Trajanje > bFontBajtovi[iRbrFonta2].Length)
                    {
                        iRbrKaraktera2 = 32;
                        colours[0] = (byte)32;
                        odabrani = encoding.GetString(colours);
                    }
                }
                else
                {
                    // Otherwise widths are per character: each record is height × iBajtovaPoKoloni
                    // glyph bytes followed by one width byte. Byte 0 equal to 0 gives one byte per
                    // column, and 128 or more gives byte0 − 128 + 1, so 129 gives 2.
                    int iBajtovaPoKoloni = 1;
                    if (bFontBajtovi[iRbrFonta2][0] >= 128)
                        iBajtovaPoKoloni = bFontBajtovi[iRbrFonta2][0] - 128 + 1;
                    // The record size is height·iBajtovaPoKoloni + 1, so height 8 with 2 bytes per
                    // column gives 17. The check requires the code's whole record to lie in the
                    // array. Code 33's width byte is then at (33-32)·17 + 2 + 16 = 35.
                    if (2 + ((int)(iRbrKaraktera2) - 31) * (iVisinaFonta2 * iBajtovaPoKoloni + 1) <= bFontBajtovi[iRbrFonta2].Length)
                    {
                        iSirinaFonta2 = (int)bFontBajtovi[iRbrFonta2][((int)(iRbrKaraktera2) - 32) * (iVisinaFonta2 * iBajtovaPoKoloni + 1) + 2 + iVisinaFonta2 * iBajtovaPoKoloni];
                        numSirinaFonta2.Value = iSirinaFonta2;
                        flpKarakteri2.Select();
                    }
                    else
                    {
                        // Out of data: take code 32's width byte at offset 2 +
                        // height·iBajtovaPoKoloni and show code 32 instead. numSirinaFonta2 is not
                        // updated on this path.
                        iSirinaFonta2 = (int)bFontBajtovi[iRbrFonta2][2 + iVisinaFonta2 * iBajtovaPoKoloni];
                        iRbrKaraktera2 = 32;
                        colours[0] = (byte)32;
                        odabrani = encoding.GetString(colours);
                    }
                }

                // Marks that a character is now loaded, so the next selection first passes it to
                // UpisiKarakteruFont2 through the check near the top.
                bDimenzijePromena2 = true;
                // The edit grid is sized to the glyph and indexed [row, column], so x runs over
                // the height and y over the width. Every cell gets new color and layer lists
                // before PraznaSlika2 clears the grid and CrtajKarakter2 draws odabrani at offset
                // 0,0.
                iVisinaDispleja2 = iVisinaFonta2;
                iSirinaDispleja2 = iSirinaFonta2;
                displaypixel2 = new DisplayPixel[iVisinaDispleja2, iSirinaDispleja2];
                for (int y = 0; y < iSirinaDispleja2; y++)
                {
                    for (int x = 0; x < iVisinaDispleja2; x++)
                    {
                        displaypixel2[x, y].Boje = new List<byte[]>();
                        displaypixel2[x, y].Layers = new List<bool>();
                    }
                }
                PraznaSlika2();
                CrtajKarakter2(odabrani, 0, 0);
            }
        }

        /// <summary>
        /// Copy menu handler: resolves the tile under the menu in the same way as the opening
        /// handler, then calls KopirajizCopyuPasteBuffer, which takes no arguments.
        /// </summary>
        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The item's Owner is the ContextMenuStrip, and its SourceControl is the right-clicked
            // control.
            ToolStripMenuItem tsm = (ToolStripMenuItem)sender;
            ContextMenuStrip cms = (ContextMenuStrip)tsm.Owner;
            Control ctrSender = cms.SourceControl;
            PictureBox pb = new PictureBox();
            FlowLayoutPanel flp = new FlowLayoutPanel();
            FontKarakter fk = new FontKarakter();
            Label lb = new Label();

            if (ctrSender.GetType() == pb.GetType())
            {
                pb = (PictureBox)ctrSender;
                flp = (FlowLayoutPanel)pb.Parent;
                fk = (FontKarakter)flp.Parent;
            }
            else if (ctrSender.GetType() == lb.GetType())
            {
                lb = (Label)ctrSender;
                flp = (FlowLayoutPanel)lb.Parent;
                fk = (FontKarakter)flp.Parent;
            }
            else if (ctrSender.GetType() == flp.GetType())
            {
                flp = (FlowLayoutPanel)ctrSender;
                fk = (FontKarakter)flp.Parent;
            }
            else
            {
                fk = (FontKarakter)ctrSender;
                pb = fk.pbKarakter;
            }

            KopirajizCopyuPasteBuffer();
        }

        /// <summary>
        /// Second copy handler, with the same steps as copyToolStripMenuItem_Click.
        /// </summary>
        private void copyToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsm = (ToolStripMenuItem)sender;
            ContextMenuStrip cms = (ContextMenuStrip)tsm.Owner;
            Control ctrSender = cms.SourceControl;
            PictureBox pb = new PictureBox();
            FlowLayoutPanel flp = new FlowLayoutPanel();
            FontKarakter fk = new FontKarakter();
            Label lb = new Label();

            if (ctrSender.GetType() == pb.GetType())
            {
                pb = (PictureBox)ctrSender;
                flp = (FlowLayoutPanel)pb.Parent;
                fk = (FontKarakter)flp.Parent;
            }
            else if (ctrSender.GetType() == lb.GetType())
            {
                lb = (Label)ctrSender;
                flp = (FlowLayoutPanel)lb.Parent;
                fk = (FontKarakter)flp.Parent;
            }
            else if (ctrSender.GetType() == flp.GetType())
            {
                flp = (FlowLayoutPanel)ctrSender;
                fk = (FontKarakter)flp.Parent;
            }
            else
            {
                fk = (FontKarakter)ctrSender;
                pb = fk.pbKarakter;
            }

            KopirajizCopyuPasteBuffer();
        }

        /// <summary>
        /// Paste handler that targets iRbrKaraktera, the font 1 code last loaded by
        /// PrikaziKarakterPreview. That code is 32 if the chosen code had no glyph data.
        /// </summary>
        private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsm = (ToolStripMenuItem)sender;
            ContextMenuStrip cms = (ContextMenuStrip)tsm.Owner;
            Control ctrSender = cms.SourceControl;
            PictureBox pb = new PictureBox();
            FlowLayoutPanel flp = new FlowLayoutPanel();
            FontKarakter fk = new FontKarakter();
            Label lb = new Label();

            if (ctrSender.GetType() == pb.GetType())
            {
                pb = (PictureBox)ctrSender;
                flp = (FlowLayoutPanel)pb.Parent;
                fk = (FontKarakter)flp.Parent;
            }
            else if (ctrSender.GetType() == lb.GetType())
            {
                lb = (Label)ctrSender;
                flp = (FlowLayoutPanel)lb.Parent;
                fk = (FontKarakter)flp.Parent;
            }
            else if (ctrSender.GetType() == flp.GetType())
            {
                flp = (FlowLayoutPanel)ctrSender;
                fk = (FontKarakter)flp.Parent;
            }
            else
            {
                fk = (FontKarakter)ctrSender;
                pb = fk.pbKarakter;
            }

            // The target code comes from the stored field, not from the tile resolved above.
            UradiPasteDisplejObjekata(iRbrKaraktera);
        }

        /// <summary>
        /// Paste for font 2, targeting iRbrKaraktera2 as last set by a font 2 selection or by
        /// cmsCopyPaste2_Opening when this menu opened.
        /// </summary>
        private void pasteToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsm = (ToolStripMenuItem)sender;
            ContextMenuStrip cms = (ContextMenuStrip)tsm.Owner;
            Control ctrSender = cms.SourceControl;
            PictureBox pb = new PictureBox();
            FlowLayoutPanel flp = new FlowLayoutPanel();
            FontKarakter fk = new FontKarakter();
            Label lb = new Label();

            if (ctrSender.GetType() == pb.GetType())
            {
                pb = (PictureBox)ctrSender;
                flp = (FlowLayoutPanel)pb.Parent;
                fk = (FontKarakter)flp.Parent;
            }
            else if (ctrSender.GetType() == lb.GetType())
            {
                lb = (Label)ctrSender;
                flp = (FlowLayoutPanel)lb.Parent;
                fk = (FontKarakter)flp.Parent;
            }
            else if (ctrSender.GetType() == flp.GetType())
            {
                flp = (FlowLayoutPanel)ctrSender;
                fk = (FontKarakter)flp.Parent;
            }
            else
            {
                fk = (FontKarakter)ctrSender;
                pb = fk.pbKarakter;
            }

            UradiPasteDisplejObjekata(iRbrKaraktera2);
        }

        /// <summary>
        /// Left-click on a font 1 tile. A pending whole-font shift is settled first, and the click
        /// then ends whichever answer is given, so a second click is needed to select.
        /// </summary>
        private void pb_Click(object sender, EventArgs e)
        {
            //pocetak - ovo radimo u slučaju da je bilo pomeranja celog fonta
            if (bPomeranjeSvihKarakteraFonta)
            {
                DialogResult DR = MessageBox.Show(sApplyCharacterShiftingText, sApplyCharacterShiftingCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (DR == DialogResult.Yes)
                {
                    bPromenaFonta = true;
                    PrihvatiPomeranjeFonta();
                    iHorizontalaTrenutno = 0;
                    iVertikalaTrenutno = 0;
                    bPomeranjeSvihKarakteraFonta = false;
                    return;
                }
                else
                {
                    bPomeranjeSvihKarakteraFonta = false;
                    iHorizontalaTrenutno = 0;
                    iVertikalaTrenutno = 0;
                    CrtajDNTFont(iVertikalaTrenutno, iHorizontalaTrenutno);
                    return;
                }
            }
            //kraj
            flpKarakteri.Focus();

            // bFont1 false means the buffer holds font 2 characters. Switching clears it through
            // OcistiCopyBuffer2, seeds it with font 1's current character and marks font 1 as
            // owner.
            if (!bFont1)
            {
                OcistiCopyBuffer2();
                bFont1 = true;
                DodajTrenutniKarakteruCopyBuffer();
            }
            else
            {
                bFont1 = true;
            }
            // Selection, highlighting and loading into the editor happen in
            // PrikaziKarakterPreview, which receives the clicked control.
            PrikaziKarakterPreview(sender);
        }

        /// <summary>
        /// Font 2 counterpart of pb_Click, using the 2-suffixed fields and calling OcistiCopyBuffer
        /// when it takes the buffer over from font 1.
        /// </summary>
        private void pb2_Click(object sender, EventArgs e)
        {
            //pocetak - ovo radimo u slučaju da je bilo pomeranja celog fonta
            if (bPomeranjeSvihKarakteraFonta2)
            {
                DialogResult DR = MessageBox.Show(sApplyCharacterShiftingText, sApplyCharacterShiftingCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (DR == DialogResult.Yes)
                {
                    bPromenaFonta = true;
                    PrihvatiPomeranjeFonta2();
                    iHorizontalaTrenutno2 = 0;
                    iVertikalaTrenutno2 = 0;
                    bPomeranjeSvihKarakteraFonta2 = false;
                    return;
                }
                else
                {
                    bPomeranjeSvihKarakteraFonta2 = false;
                    iHorizontalaTrenutno2 = 0;
                    iVertikalaTrenutno2 = 0;
                    CrtajDNTFont2(iVertikalaTrenutno2, iHorizontalaTrenutno2);
                    return;
                }
            }
            //kraj

            flpKarakteri2.Focus();
            
            if (bFont1)
            {
                OcistiCopyBuffer();
                bFont1 = false;
                DodajTrenutniKarakteruCopyBuffer2();
            }
            else
            {
                bFont1 = false;
            }
            PrikaziKarakterPreview2(sender);
        }

        /// <summary>
        /// Font 1 selection and load, given the clicked control directly rather than a menu's
        /// SourceControl. It runs the same steps as the font 2 path in cmsCopyPaste2_Opening,
        /// except that a plain click always resets the buffer to the clicked character.
        /// </summary>
        private void PrikaziKarakterPreview(object sender)
        {
            // Passes the previously loaded character to UpisiKarakteruFont and
            // CrtajKarakterDNTFont, once per load, before iRbrKaraktera is replaced.
            if (bDimenzijePromena && iRbrKaraktera >= 32)
            {
                UpisiKarakteruFont(iRbrKaraktera);
                CrtajKarakterDNTFont(iRbrKaraktera);
            }
            bDimenzijePromena = false;

            ContextMenuStrip cms = new ContextMenuStrip();
            PictureBox pb = new PictureBox();
            FlowLayoutPanel flp = new FlowLayoutPanel();
            FontKarakter fk = new FontKarakter();
            Label lb = new Label();

            // sender may be the tile's PictureBox, its Label, its inner FlowLayoutPanel or the
            // FontKarakter itself, and each case climbs Parent to reach the tile.
            if (sender.GetType() == pb.GetType())
            {
                pb = (PictureBox)sender;
                flp = (FlowLayoutPanel)pb.Parent;
                fk = (FontKarakter)flp.Parent;
            }
            else if (sender.GetType() == lb.GetType())
            {
                lb = (Label)sender;
                flp = (FlowLayoutPanel)lb.Parent;
                fk = (FontKarakter)flp.Parent;
            }
            else if (sender.GetType() == flp.GetType())
            {
                flp = (FlowLayoutPanel)sender;
                fk = (FontKarakter)flp.Parent;
            }
            else
            {
                fk = (FontKarakter)sender;
                pb = fk.pbKarakter;
            }

            // Child index plus 32 gives the character code.
            int RbrKaraktera = flpKarakteri.Controls.GetChildIndex(fk) + 32;

            if (RbrKaraktera <= iPoslednjiKarakter)
            {
                // Shift range measured from the anchor iRbrKaraktera. The anchor stays
                // highlighted, and the rest of the old selection is cleared.
                if (IsKeyPressed(Keys.ShiftKey))
                {
                    for (int iii = 0; iii < karakterCopyBuffer.Count; iii++)
                    {
                        if (karakterCopyBuffer[iii].RedniBroj != iRbrKaraktera)
                        {
                            FontKarakter fk1 = (FontKarakter)flpKarakteri.Controls[karakterCopyBuffer[iii].RedniBroj - 32];
                            fk1.BorderStyle = BorderStyle.FixedSingle;
                            fk1.flpPodloga.BackColor = Control.DefaultBackColor;
                        }
                    }

                    karakterCopyBuffer.Clear();

                    // Forward range from anchor to clicked, starting no lower than 32; the anchor
                    // itself is not re-highlighted.
                    if (RbrKaraktera > iRbrKaraktera)
                    {
                        for (int iii = Math.Max(iRbrKaraktera, 32); iii <= RbrKaraktera; iii++)
                        {
                            KarakterCopy kc = new KarakterCopy();
                            kc.RedniBroj = iii;
                            kc.Visina = iVisinaFonta;
                            kc.Sirina = SirinaKaraktera(iii);
                            kc.KarakterBajtovi = BajtoviKaraktera(iii);
                            kc.Proporcionalan = cbProporcionalan.Checked;
                            karakterCopyBuffer.Add(kc);

                            if (iii > iRbrKaraktera)
                            {
                                FontKarakter fk1 = (FontKarakter)flpKarakteri.Controls[iii - 32];
                                fk1.BorderStyle = BorderStyle.Fixed3D;
                                fk1.flpPodloga.BackColor = SystemColors.GrayText;
                            }
                        }
                    }
                    else
                    {
                        // Backward range from clicked to anchor, highlighting all but the anchor.
                        for (int iii = RbrKaraktera; iii <= iRbrKaraktera; iii++)
                        {
                            KarakterCopy kc = new KarakterCopy();
                            kc.RedniBroj = iii;
                            kc.Visina = iVisinaFonta;
                            kc.Sirina = SirinaKaraktera(iii);
                            kc.KarakterBajtovi = BajtoviKaraktera(iii);
                            kc.Proporcionalan = cbProporcionalan.Checked;
                            karakterCopyBuffer.Add(kc);

                            if (iii < iRbrKaraktera)
                            {
                                FontKarakter fk1 = (FontKarakter)flpKarakteri.Controls[iii - 32];
                                fk1.BorderStyle = BorderStyle.Fixed3D;
                                fk1.flpPodloga.BackColor = SystemColors.GrayText;
                            }

                        }
                    }
                }
                else
                {
                    // Plain click: clear every old highlight and buffer only the clicked
                    // character.
                    for (int iii = 0; iii < karakterCopyBuffer.Count; iii++)
                    {
                        if (karakterCopyBuffer[iii].RedniBroj != RbrKaraktera)
                        {
                            FontKarakter fk1 = (FontKarakter)flpKarakteri.Controls[karakterCopyBuffer[iii].RedniBroj - 32];
                            fk1.BorderStyle = BorderStyle.FixedSingle;
                            fk1.flpPodloga.BackColor = Control.DefaultBackColor;
                        }
                    }

                    karakterCopyBuffer.Clear();

                    KarakterCopy kc = new KarakterCopy();

                    kc.RedniBroj = flpKarakteri.Controls.GetChildIndex(fk) + 32;
                    kc.Visina = iVisinaFonta;
                    kc.Sirina = SirinaKaraktera(kc.RedniBroj);
                    kc.KarakterBajtovi = BajtoviKaraktera(kc.RedniBroj);
                    kc.Proporcionalan = cbProporcionalan.Checked;
                    karakterCopyBuffer.Add(kc);
                    fk.BorderStyle = BorderStyle.Fixed3D;
                    fk.flpPodloga.BackColor = SystemColors.GrayText;
                }
                // The clicked code becomes both the loaded character and the anchor for the next
                // Shift-click.
                fkPoslednji = fk;
                Encoding encoding = Encoding.GetEncoding(iFontEncodings[iRbrFonta]);
                byte[] colours = new byte[1];
                string odabrani = null;
                iRbrKaraktera = flpKarakteri.Controls.GetChildIndex(fk) + 32;
                // Same string building as the font 2 path: code page 1256 codes of 128 and up
                // become a two-byte UTF-16 pair, and all others are decoded with the font's code
                // page.
                if (iFontEncodings[iRbrFonta] == 1256 && iRbrKaraktera >= 128)
                {
                    colours = new byte[2];
                    colours[0] = (byte)(iRbrKaraktera);
                    colours[1] = 254;
                    odabrani = Encoding.Unicode.GetString(colours);
                }
                else
                {
                    colours[0] = (byte)(iRbrKaraktera);
                    odabrani = encoding.GetString(colours);
                }
                iSirinaFonta = 0;
                iVisinaFonta = bFontBajtovi[iRbrFonta][1];
                numVisinaFonta.Value = iVisinaFonta;
                // Fixed-width fonts use height × Trajanje bytes per glyph. A code whose glyph
                // would run past the array end falls back to code 32.
                if (bFontBajtovi[iRbrFonta][0] > 0 & bFontBajtovi[iRbrFonta][0] < 128)
                {
                    iSirinaFonta = bFontBajtovi[iRbrFonta][0];
                    numSirinaFonta.Value = iSirinaFonta;
                    flpKarakteri.Select();

                    int Trajanje = (bFontBajtovi[iRbrFonta][0] - 1) / 8 + 1;
                    if (2 + ((int)(iRbrKaraktera) - 31) * iVisinaFonta * Trajanje > bFontBajtovi[iRbrFonta].Length)
                    {
                        iRbrKaraktera = 32;
                        colours[0] = (byte)32;
                        odabrani = encoding.GetString(colours);
                    }
                }
                else
                {
                    // Proportional layout: a record of height × iBajtovaPoKoloni bytes plus one
                    // width byte. If the record is missing, the width of code 32 is used and code
                    // 32 is shown.
                    int iBajtovaPoKoloni = 1;
                    if (bFontBajtovi[iRbrFonta][0] >= 128)
                        iBajtovaPoKoloni = bFontBajtovi[iRbrFonta][0] - 128 + 1;
                    if (2 + ((int)(iRbrKaraktera) - 31) * (iVisinaFonta * iBajtovaPoKoloni + 1) <= bFontBajtovi[iRbrFonta].Length)
                    {
                        iSirinaFonta = (int)bFontBajtovi[iRbrFonta][((int)(iRbrKaraktera) - 32) * (iVisinaFonta * iBajtovaPoKoloni + 1) + 2 + iVisinaFonta * iBajtovaPoKoloni];
                        numSirinaFonta.Value = iSirinaFonta;
                        flpKarakteri.Select();
                    }
                    else
                    {
                        iSirinaFonta = (int)bFontBajtovi[iRbrFonta][2 + iVisinaFonta * iBajtovaPoKoloni];
                        iRbrKaraktera = 32;
                        colours[0] = (byte)32;
                        odabrani = encoding.GetString(colours);
                    }
                }

                // Set so the next selection passes this character to UpisiKarakteruFont first. The
                // grid is rebuilt at [height, width] with new per-cell lists before it is cleared
                // and drawn.
                bDimenzijePromena = true;
                iVisinaDispleja = iVisinaFonta;
                iSirinaDispleja = iSirinaFonta;
                displaypixel = new DisplayPixel[iVisinaDispleja, iSirinaDispleja];
                for (int y = 0; y < iSirinaDispleja; y++)
                {
                    for (int x = 0; x < iVisinaDispleja; x++)
                    {
                        displaypixel[x, y].Boje = new List<byte[]>();
                        displaypixel[x, y].Layers = new List<bool>();
                    }
                }
                PraznaSlika();
                CrtajKarakter(odabrani, 0, 0);
            }
        }
    }
}
