/*
 * Edits the raw font byte arrays in bFontBajtovi for the editor's two side-by-side panels: it
 * converts a font between the fixed-width and proportional layouts, changes how many characters
 * from code 32 up it holds, and sets its code page. Every array starts with a two-byte header.
 * Byte 1 is the height; byte 0 is either a width from 1 to 127 (fixed) or 0 or 128 and up
 * (proportional), and in the proportional layout each glyph carries one extra width byte. Each
 * panel-1 handler has a twin ending in 2 that uses that panel's index, last-character and shift
 * fields, while bPromenaFonta is shared by both. Before any reshaping, a pending shift of all
 * characters is applied or dropped after a Yes/No prompt, and rebuilt arrays pass through
 * SaKodnomStranom to get their code-page trailer. The file also handles font import with a rebuild
 * of the main window's library, tool choice, panel layout, and keeping the last used folder.
 */
using DisplayStudio2017.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    public partial class FontEditorForma : Form
    {
        /// <summary>
        /// Rebuilds the first panel's font in the layout cbProporcionalan now shows. Checked turns
        /// a fixed font into a proportional one; unchecked turns a proportional font into a fixed
        /// one. The source is read in the opposite layout from the checkbox, so the stored header
        /// must still describe the old layout when this runs.
        /// </summary>
        private void IzmeniProporcionalnost()
        {
            // A pending shift of all characters is settled first, so the conversion works on the
            // glyphs the user keeps. Yes applies it through PrihvatiPomeranjeFonta; No drops it by
            // redrawing at offset 0, 0. Either way the offsets return to 0 and bDimenzijePromena
            // is set, which the last-character and code-page handlers check before they act.
            if (bPomeranjeSvihKarakteraFonta)
            {
                DialogResult dialogResult = MessageBox.Show(sApplyCharacterShiftingText, sApplyCharacterShiftingCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dialogResult == DialogResult.Yes)
                {
                   bPromenaFonta = true;
                    PrihvatiPomeranjeFonta();
                    iHorizontalaTrenutno = 0; iVertikalaTrenutno = 0;
                    bPomeranjeSvihKarakteraFonta = false;
                }
                else
                {
                    bPomeranjeSvihKarakteraFonta = false;
                    iHorizontalaTrenutno = 0;
                    iVertikalaTrenutno = 0;
                    CrtajDNTFont(iVertikalaTrenutno, iHorizontalaTrenutno);
                }
                bDimenzijePromena = true;
            }

            bPromenaFonta = true;
            byte[] bFont = bFontBajtovi[iRbrFonta];
            // Starts at 1 because the proportional header value 0 encodes no byte count of its
            // own.
            int iBajtovaPoPixelLinije = 1;
            int iSirinaKaraktera = bFont[0];
            int iVisinaKaraktera = bFont[1];

            if (cbProporcionalan.Checked)
            {
                // Fixed source: each pixel row rounds the width up to whole bytes, so width 12
                // gives 11 / 8 + 1 = 2 and width 8 gives 1.
                iBajtovaPoPixelLinije = (bFont[0] - 1) / 8 + 1;
                byte[] zaSnimanje = null;
                if (iPoslednjiKarakter == 255)
                {
                    // A full set covers codes 32 to 255, which is 224 glyphs, each one byte longer
                    // for its width, plus two code-page bytes at the end. SaKodnomStranom later
                    // cuts these two bytes as a remainder shorter than a glyph and writes its own
                    // four-byte trailer instead.
                    zaSnimanje = new byte[2 + ((224 * (iBajtovaPoPixelLinije * iVisinaKaraktera + 1)) + 2)];
                    zaSnimanje[zaSnimanje.Length - 2] = (byte)(iFontEncodings[iRbrFonta] / 256);
                    zaSnimanje[zaSnimanje.Length - 1] = (byte)(iFontEncodings[iRbrFonta] % 256);
                }
                else
                {
                    // Without a full set the array gets no code-page bytes here. Only characters 32
                    // through the last character are stored, and SaKodnomStranom adds the trailer.
                    zaSnimanje = new byte[2 + (iPoslednjiKarakter + 1 - 32) * (iBajtovaPoPixelLinije * iVisinaKaraktera + 1)];
                }
                if (iBajtovaPoPixelLinije > 1)
                {
                    // Proportional header: 0 means one byte per row; otherwise the value is 128
                    // plus the bytes per row minus one, so 2 bytes per row gives 129. The readers
                    // below invert this with bFont[0] - 128 + 1.
                    zaSnimanje[0] = (byte)(128 + iBajtovaPoPixelLinije - 1);
                }
                else
                {
                    zaSnimanje[0] = 0;
                }
                zaSnimanje[1] = bFont[1];
                // Each glyph is read at its packed fixed offset 2 + (i − 32)·bpl·h and written at
                // the proportional offset, which has one extra byte per earlier glyph. With 2
                // bytes per row and height 16, code 33 is read at 34, written at 35, and its width
                // byte lands at 67. That width byte is set to the old fixed width, so every
                // character starts as wide as the font was.
                for (int i = 32; i < iPoslednjiKarakter + 1; i++)
                {
                    byte[] pomoc1 = IskopirajIzNiza(bFont, ((2) + ((i - 32) * iBajtovaPoPixelLinije * iVisinaKaraktera)), iBajtovaPoPixelLinije * iVisinaKaraktera);
                    pomoc1.CopyTo(zaSnimanje, ((2) + ((i - 32) * (iBajtovaPoPixelLinije * iVisinaKaraktera + 1))));
                    zaSnimanje[((2) + ((i - 32) * (iBajtovaPoPixelLinije * iVisinaKaraktera + 1))) + (iBajtovaPoPixelLinije * iVisinaKaraktera)] = (byte)(iSirinaKaraktera);
                }
                // The rebuilt array replaces the stored one, so every later read of bFontBajtovi
                // sees the proportional header.
                bFontBajtovi[iRbrFonta] = SaKodnomStranom(zaSnimanje, iRbrFonta);
            }
            else
            {
                // Proportional source: 0 in byte 0 keeps one byte per row, and 128 and up encodes
                // the count, so 129 gives 2.
                if (iSirinaKaraktera >= 128)
                {
                    iBajtovaPoPixelLinije = iSirinaKaraktera - 128 + 1;
                }
                // The fixed width becomes the largest width byte found right after each
                // proportional bitmap. For example, widths 5, 7 and 6 give 7. Only codes 32 to
                // iPoslednjiKarakter are scanned.
                int MaxVellicinaFonta = 0;
                int pom = 0;
                for (int i = 32; i < iPoslednjiKarakter + 1; i++)
                {
                    pom = bFont[2 + (i - 32) * (iBajtovaPoPixelLinije * iVisinaKaraktera + 1) + iBajtovaPoPixelLinije * iVisinaKaraktera];
                    if (pom > MaxVellicinaFonta)
                    {
                        MaxVellicinaFonta = pom;
                    }
                }
                byte[] zaSnimanje = null;
                if (iPoslednjiKarakter == 255)
                {
                    // Fixed glyphs carry no width byte, so a full set is 2 + 224·bpl·h bytes plus
                    // the two code-page bytes.
                    zaSnimanje = new byte[2 + ((224 * (iBajtovaPoPixelLinije * iVisinaKaraktera)) + 2)];
                    zaSnimanje[zaSnimanje.Length - 2] = (byte)(iFontEncodings[iRbrFonta] / 256);
                    zaSnimanje[zaSnimanje.Length - 1] = (byte)(iFontEncodings[iRbrFonta] % 256);
                }
                else
                {
                    zaSnimanje = new byte[2 + (iPoslednjiKarakter + 1 - 32) * (iBajtovaPoPixelLinije * iVisinaKaraktera)];
                }
                // Byte 0 now holds the widest width, which the other handlers use to choose
                // between the fixed and proportional layouts.
                zaSnimanje[0] = (byte)(MaxVellicinaFonta);
                zaSnimanje[1] = bFont[1];
                for (int i = 32; i < iPoslednjiKarakter + 1; i++)
                {
                    // The read offset steps over each glyph's width byte while the write offset
                    // packs the bitmaps back to back. The bytes per row taken from the
                    // proportional header are kept unchanged.
                    byte[] pomoc1 = IskopirajIzNiza(bFont, ((2) + ((i - 32) * (iBajtovaPoPixelLinije * iVisinaKaraktera + 1))), iBajtovaPoPixelLinije * iVisinaKaraktera);
                    pomoc1.CopyTo(zaSnimanje, ((2) + ((i - 32) * (iBajtovaPoPixelLinije * iVisinaKaraktera))));
                }
                bFontBajtovi[iRbrFonta] = SaKodnomStranom(zaSnimanje, iRbrFonta);

                // The character grid and the preview of the selected character are redrawn from
                // the rebuilt array.
                CrtajKaraktereDNTFont(0, 0);
                KarakterPreview(iRbrKaraktera, 0, 0);
            }
        }

        /// <summary>
        /// Clicking the second panel's checkbox runs the conversion for that panel at once.
        /// </summary>
        private void cbProporcionalan2_Click(object sender, EventArgs e)
        {
            IzmeniProporcionalnost2();
        }

        /// <summary>
        /// Same conversion as IzmeniProporcionalnost for the second panel. It uses iRbrFonta2,
        /// iPoslednjiKarakter2, cbProporcionalan2 and the second panel's shift offsets and flags.
        /// It still sets the shared bPromenaFonta, so an edit in either panel marks the same flag.
        /// </summary>
        private void IzmeniProporcionalnost2()
        {
            if (bPomeranjeSvihKarakteraFonta2)
            {
                DialogResult dialogResult = MessageBox.Show(sApplyCharacterShiftingText, sApplyCharacterShiftingCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dialogResult == DialogResult.Yes)
                {
                    bPromenaFonta = true;
                    PrihvatiPomeranjeFonta2();
                    iHorizontalaTrenutno2 = 0; iVertikalaTrenutno2 = 0;
                    bPomeranjeSvihKarakteraFonta2 = false;
                }
                else
                {
                    bPomeranjeSvihKarakteraFonta2 = false;
                    iHorizontalaTrenutno2 = 0;
                    iVertikalaTrenutno2 = 0;
                    CrtajDNTFont2(iVertikalaTrenutno2, iHorizontalaTrenutno2);
                }
                bDimenzijePromena2 = true;
            }

            bPromenaFonta = true;
            byte[] bFont = bFontBajtovi[iRbrFonta2];
            int iBajtovaPoPixelLinije = 1;
            int iSirinaKaraktera = bFont[0];
            int iVisinaKaraktera = bFont[1];

            if (cbProporcionalan2.Checked)
            {
                // The fixed width rounds up to whole bytes per row, as in the first panel.
                iBajtovaPoPixelLinije = (bFont[0] - 1) / 8 + 1;
                byte[] zaSnimanje = null;
                if (iPoslednjiKarakter2 == 255)
                {
                    zaSnimanje = new byte[2 + ((224 * (iBajtovaPoPixelLinije * iVisinaKaraktera + 1)) + 2)];
                    zaSnimanje[zaSnimanje.Length - 2] = (byte)(iFontEncodings[iRbrFonta2] / 256);
                    zaSnimanje[zaSnimanje.Length - 1] = (byte)(iFontEncodings[iRbrFonta2] % 256);
                }
                else
                {
                    zaSnimanje = new byte[2 + (iPoslednjiKarakter2 + 1 - 32) * (iBajtovaPoPixelLinije * iVisinaKaraktera + 1)];
                }
                if (iBajtovaPoPixelLinije > 1)
                {
                    zaSnimanje[0] = (byte)(128 + iBajtovaPoPixelLinije - 1);
                }
                else
                {
                    zaSnimanje[0] = 0;
                }
                zaSnimanje[1] = bFont[1];
                for (int i = 32; i < iPoslednjiKarakter2 + 1; i++)
                {
                    byte[] pomoc1 = IskopirajIzNiza(bFont, ((2) + ((i - 32) * iBajtovaPoPixelLinije * iVisinaKaraktera)), iBajtovaPoPixelLinije * iVisinaKaraktera);
                    pomoc1.CopyTo(zaSnimanje, ((2) + ((i - 32) * (iBajtovaPoPixelLinije * iVisinaKaraktera + 1))));
                    zaSnimanje[((2) + ((i - 32) * (iBajtovaPoPixelLinije * iVisinaKaraktera + 1))) + (iBajtovaPoPixelLinije * iVisinaKaraktera)] = (byte)(iSirinaKaraktera);
                }
                bFontBajtovi[iRbrFonta2] = SaKodnomStranom(zaSnimanje, iRbrFonta2);
            }
            else
            {
                // The proportional header 129 gives 2 bytes per row; 0 keeps 1.
                if (iSirinaKaraktera >= 128)
                {
                    iBajtovaPoPixelLinije = iSirinaKaraktera - 128 + 1;
                }
                int MaxVellicinaFonta = 0;
                int pom = 0;
                for (int i = 32; i < iPoslednjiKarakter2 + 1; i++)
                {
                    pom = bFont[2 + (i - 32) * (iBajtovaPoPixelLinije * iVisinaKaraktera + 1) + iBajtovaPoPixelLinije * iVisinaKaraktera];
                    if (pom > MaxVellicinaFonta)
                    {
                        MaxVellicinaFonta = pom;
                    }
                }
                byte[] zaSnimanje = null;
                if (iPoslednjiKarakter2 == 255)
                {
                    zaSnimanje = new byte[2 + ((224 * (iBajtovaPoPixelLinije * iVisinaKaraktera)) + 2)];
                    zaSnimanje[zaSnimanje.Length - 2] = (byte)(iFontEncodings[iRbrFonta2] / 256);
                    zaSnimanje[zaSnimanje.Length - 1] = (byte)(iFontEncodings[iRbrFonta2] % 256);
                }
                else
                {
                    zaSnimanje = new byte[2 + (iPoslednjiKarakter2 + 1 - 32) * (iBajtovaPoPixelLinije * iVisinaKaraktera)];
                }
                zaSnimanje[0] = (byte)MaxVellicinaFonta;
                zaSnimanje[1] = bFont[1];
                for (int i = 32; i < iPoslednjiKarakter2 + 1; i++)
                {
                    byte[] pomoc1 = IskopirajIzNiza(bFont, ((2) + ((i - 32) * (iBajtovaPoPixelLinije * iVisinaKaraktera + 1))), iBajtovaPoPixelLinije * iVisinaKaraktera);
                    pomoc1.CopyTo(zaSnimanje, ((2) + ((i - 32) * (iBajtovaPoPixelLinije * iVisinaKaraktera))));
                }
                bFontBajtovi[iRbrFonta2] = SaKodnomStranom(zaSnimanje, iRbrFonta2);

                // As in the first panel, the fixed result is redrawn here and the selected
                // character of the second panel is previewed again.
                CrtajKaraktereDNTFont2(0, 0);
                KarakterPreview2(iRbrKaraktera2, 0, 0);
            }
        }


        /// <summary>
        /// A font is held here as read from the library: its glyphs, its code page high byte
        /// first and the two size bytes 0 and 2, the trailer Save keeps all but the size bytes
        /// of. A rebuilt font gets this trailer in place of whatever followed its last whole glyph.
        /// </summary>
        private byte[] SaKodnomStranom(byte[] bFont, int iRbr)
        {
            // Glyph size follows the header. A value from 1 to 127 is fixed, with ((w − 1) / 8 +
            // 1)·h bytes, so width 10 and height 16 give 32. A value of 0 or 128 and up is
            // proportional, with bpl·h + 1 bytes.
            int iBajtovaPoKarakteru = ((bFont[0] > 0) && (bFont[0] < 128)) ? ((bFont[0] - 1) / 8 + 1) * bFont[1] : (bFont[0] >= 128 ? bFont[0] - 128 + 1 : 1) * bFont[1] + 1;
            // The remainder after the header and the whole glyphs is dropped and four bytes are
            // added. For example, 95 glyphs of 32 bytes give length 3042, remainder 0 and result
            // 3046. Run again on 3046, the remainder is 4 and the result is still 3046, so
            // repeated calls keep the size.
            byte[] bPomoc = new byte[bFont.Length - (bFont.Length - 2) % iBajtovaPoKarakteru + 4];
            Array.Copy(bFont, bPomoc, bPomoc.Length - 4);
            // The code page is written high byte first, so 1250 is stored as 4 then 226. The byte
            // at length − 2 stays 0 from allocation, and the last byte is set to 2.
            bPomoc[bPomoc.Length - 4] = (byte)(iFontEncodings[iRbr] / 256);
            bPomoc[bPomoc.Length - 3] = (byte)(iFontEncodings[iRbr] % 256);
            bPomoc[bPomoc.Length - 1] = 2;
            return bPomoc;
        }

        /// <summary>
        /// Resizes the first panel's font to hold codes 32 up to the new numPoslednjiKarakter
        /// value, keeping the glyphs the old and new sizes share.
        /// </summary>
        private void numPoslednjiKarakter_ValueChanged(object sender, EventArgs e)
        {

            // A pending shift of all characters is settled with the same prompt as in the layout
            // conversion before the glyph count changes.
            if (bPomeranjeSvihKarakteraFonta)
            {
                DialogResult dialogResult = MessageBox.Show(sApplyCharacterShiftingText, sApplyCharacterShiftingCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dialogResult == DialogResult.Yes)
                {
                    bPromenaFonta = true;
                    PrihvatiPomeranjeFonta();
                    iHorizontalaTrenutno = 0; iVertikalaTrenutno = 0;
                    bPomeranjeSvihKarakteraFonta = false;
                }
                else
                {
                    bPomeranjeSvihKarakteraFonta = false;
                    iHorizontalaTrenutno = 0;
                    iVertikalaTrenutno = 0;
                    CrtajDNTFont(iVertikalaTrenutno, iHorizontalaTrenutno);
                }
                bDimenzijePromena = true;
            }

            // Nothing is resized unless bDimenzijePromena is set; settling a pending shift above
            // sets it.
            if (bDimenzijePromena)
            {
                bPromenaFonta = true;
                byte[] bFont = bFontBajtovi[iRbrFonta];
                int iBajtovaPoPixelLinije = 1;
                int iVisinaKaraktera = bFont[1];
                byte[] zaSnimanje = null;

                if ((bFont[0] > 0) && (bFont[0] < 128))
                {
                    iBajtovaPoPixelLinije = (bFont[0] - 1) / 8 + 1;
                    // The previous last character is recovered from the array length. For example,
                    // 3 + 31 = 34 glyphs of 32 bytes follow the header. The four trailer bytes
                    // are dropped by the integer division when a glyph is longer than four bytes.
                    int iBrojUproslomPoslednjem = (bFont.Length - 2) / (iVisinaKaraktera * iBajtovaPoPixelLinije) + 31;
                    int iBrojSadaPoslednji = (int)numPoslednjiKarakter.Value;
                    // A full set gets room for two code-page bytes at the end. When a glyph is
                    // longer than two bytes, SaKodnomStranom drops them as a remainder and writes
                    // its own trailer.
                    if (iBrojSadaPoslednji == 255)
                    {
                        zaSnimanje = new byte[2 + ((iBrojSadaPoslednji + 1 - 32) * iVisinaKaraktera * iBajtovaPoPixelLinije) + 2];
                        zaSnimanje[zaSnimanje.Length - 2] = (byte)(iFontEncodings[iRbrFonta] / 256);
                        zaSnimanje[zaSnimanje.Length - 1] = (byte)(iFontEncodings[iRbrFonta] % 256);
                    }
                    else
                    {
                        zaSnimanje = new byte[2 + (iBrojSadaPoslednji + 1 - 32) * iVisinaKaraktera * iBajtovaPoPixelLinije];
                    }
                    zaSnimanje[0] = bFont[0];
                    zaSnimanje[1] = bFont[1];
                    if (iBrojSadaPoslednji > iBrojUproslomPoslednjem)
                    {
                        // When the font grows, the old glyphs are copied to the front. New glyphs
                        // stay all zero, which means blank.
                        Array.Copy(bFont, zaSnimanje, 2 + (iBrojUproslomPoslednjem - 31) * iVisinaKaraktera * iBajtovaPoPixelLinije);
                    }
                    else
                    {
                        // Shrinking, or keeping the same count, copies the first bytes of the old
                        // array, which cuts off the trailing glyphs. With 255 the two spare bytes
                        // take whatever followed the old glyphs, and SaKodnomStranom trims them.
                        zaSnimanje = IskopirajIzNiza(bFont, 0, zaSnimanje.Length);
                    }
                    bFontBajtovi[iRbrFonta] = SaKodnomStranom(zaSnimanje, iRbrFonta);
                }
                else
                {
                    if (bFont[0] >= 128)
                    {
                        iBajtovaPoPixelLinije = bFont[0] - 128 + 1;
                    }
                    // Proportional glyphs are one width byte longer, so the old count divides by
                    // bpl·h + 1. The four trailer bytes drop out of the quotient when a glyph is
                    // longer than four bytes.
                    int iBrojUproslomPoslednjem = (bFont.Length - 2) / (iVisinaKaraktera * iBajtovaPoPixelLinije + 1) + 31;
                    int iBrojSadaPoslednji = (int)numPoslednjiKarakter.Value;
                    if (iBrojSadaPoslednji == 255)
                    {
                        zaSnimanje = new byte[2 + ((iBrojSadaPoslednji + 1 - 32) * (iVisinaKaraktera * iBajtovaPoPixelLinije + 1)) + 2];
                        zaSnimanje[zaSnimanje.Length - 2] = (byte)(iFontEncodings[iRbrFonta] / 256);
                        zaSnimanje[zaSnimanje.Length - 1] = (byte)(iFontEncodings[iRbrFonta] % 256);
                    }
                    else
                    {
                        zaSnimanje = new byte[2 + (iBrojSadaPoslednji + 1 - 32) * (iVisinaKaraktera * iBajtovaPoPixelLinije + 1)];
                    }
                    zaSnimanje[0] = bFont[0];
                    zaSnimanje[1] = bFont[1];
                    if (iBrojSadaPoslednji > iBrojUproslomPoslednjem)
                    {
                        Array.Copy(bFont, zaSnimanje, 2 + (iBrojUproslomPoslednjem - 31) * (iVisinaKaraktera * iBajtovaPoPixelLinije + 1));
                        // Each added glyph has a zero bitmap and a width byte of bpl·8, the full
                        // cell: 2 bytes per row gives 16.
                        for (int i = 0; i < iBrojSadaPoslednji - iBrojUproslomPoslednjem; i++)
                        {
                            zaSnimanje[2 + (iBrojUproslomPoslednjem - 31 + i) * (iVisinaKaraktera * iBajtovaPoPixelLinije + 1) + iVisinaKaraktera * iBajtovaPoPixelLinije] = (byte)(iBajtovaPoPixelLinije * 8);
                        }
                    }
                    else
                    {
                        zaSnimanje = IskopirajIzNiza(bFont, 0, zaSnimanje.Length);
                    }
                    bFontBajtovi[iRbrFonta] = SaKodnomStranom(zaSnimanje, iRbrFonta);
                }
                // Both layouts end with a redraw of the grid and of the selected character's
                // preview.
                CrtajKaraktereDNTFont(0, 0);
                KarakterPreview(iRbrKaraktera, 0, 0);
            }
        }

        /// <summary>
        /// Twin of numPoslednjiKarakter_ValueChanged for the second panel. It reads
        /// numPoslednjiKarakter2, is gated by bDimenzijePromena2 and writes to
        /// bFontBajtovi[iRbrFonta2].
        /// </summary>
        private void numPoslednjiKarakter2_ValueChanged(object sender, EventArgs e)
        {
            if (bPomeranjeSvihKarakteraFonta2)
            {
                DialogResult dialogResult = MessageBox.Show(sApplyCharacterShiftingText, sApplyCharacterShiftingCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dialogResult == DialogResult.Yes)
                {
                    bPromenaFonta = true;
                    PrihvatiPomeranjeFonta2();
                    iHorizontalaTrenutno2 = 0; iVertikalaTrenutno2 = 0;
                    bPomeranjeSvihKarakteraFonta2 = false;
                }
                else
                {
                    bPomeranjeSvihKarakteraFonta2 = false;
                    iHorizontalaTrenutno2 = 0;
                    iVertikalaTrenutno2 = 0;
                    CrtajDNTFont2(iVertikalaTrenutno2, iHorizontalaTrenutno2);
                }
                bDimenzijePromena2 = true;
            }

            if (bDimenzijePromena2)
            {
                bPromenaFonta = true;
                byte[] bFont = bFontBajtovi[iRbrFonta2];
                int iBajtovaPoPixelLinije = 1;
                int iVisinaKaraktera = bFont[1];
                byte[] zaSnimanje = null;

                if ((bFont[0] > 0) && (bFont[0] < 128))
                {
                    iBajtovaPoPixelLinije = (bFont[0] - 1) / 8 + 1;
                    // For example, with height 8 and 1 byte per row a length of 2 + 95·8 + 4 = 766
                    // gives 764 / 8 = 95, so the last character was 95 + 31 = 126.
                    int iBrojUproslomPoslednjem = (bFont.Length - 2) / (iVisinaKaraktera * iBajtovaPoPixelLinije) + 31;
                    int iBrojSadaPoslednji = (int)numPoslednjiKarakter2.Value;
                    if (iBrojSadaPoslednji == 255)
                    {
                        zaSnimanje = new byte[2 + ((iBrojSadaPoslednji + 1 - 32) * iVisinaKaraktera * iBajtovaPoPixelLinije) + 2];
                        zaSnimanje[zaSnimanje.Length - 2] = (byte)(iFontEncodings[iRbrFonta2] / 256);
                        zaSnimanje[zaSnimanje.Length - 1] = (byte)(iFontEncodings[iRbrFonta2] % 256);
                    }
                    else
                    {
                        zaSnimanje = new byte[2 + (iBrojSadaPoslednji + 1 - 32) * iVisinaKaraktera * iBajtovaPoPixelLinije];
                    }
                    zaSnimanje[0] = bFont[0];
                    zaSnimanje[1] = bFont[1];
                    if (iBrojSadaPoslednji > iBrojUproslomPoslednjem)
                    {
                        Array.Copy(bFont, zaSnimanje, 2 + (iBrojUproslomPoslednjem - 31) * iVisinaKaraktera * iBajtovaPoPixelLinije);
                    }
                    else
                    {
                        zaSnimanje = IskopirajIzNiza(bFont, 0, zaSnimanje.Length);
                    }
                    bFontBajtovi[iRbrFonta2] = SaKodnomStranom(zaSnimanje, iRbrFonta2);
                }
                else
                {
                    if (bFont[0] >= 128)
                    {
                        iBajtovaPoPixelLinije = bFont[0] - 128 + 1;
                    }
                    // The same count for proportional glyphs: height 8 and 1 byte per row make
                    // 9-byte glyphs, so 2 + 95·9 + 4 = 861 gives 859 / 9 = 95 and again 126.
                    int iBrojUproslomPoslednjem = (bFont.Length - 2) / (iVisinaKaraktera * iBajtovaPoPixelLinije + 1) + 31;
                    int iBrojSadaPoslednji = (int)numPoslednjiKarakter2.Value;
                    if (iBrojSadaPoslednji == 255)
                    {
                        zaSnimanje = new byte[2 + ((iBrojSadaPoslednji + 1 - 32) * (iVisinaKaraktera * iBajtovaPoPixelLinije + 1)) + 2];
                        zaSnimanje[zaSnimanje.Length - 2] = (byte)(iFontEncodings[iRbrFonta2] / 256);
                        zaSnimanje[zaSnimanje.Length - 1] = (byte)(iFontEncodings[iRbrFonta2] % 256);
                    }
                    else
                    {
                        zaSnimanje = new byte[2 + (iBrojSadaPoslednji + 1 - 32) * (iVisinaKaraktera * iBajtovaPoPixelLinije + 1)];
                    }
                    zaSnimanje[0] = bFont[0];
                    zaSnimanje[1] = bFont[1];
                    if (iBrojSadaPoslednji > iBrojUproslomPoslednjem)
                    {
                        Array.Copy(bFont, zaSnimanje, 2 + (iBrojUproslomPoslednjem - 31) * (iVisinaKaraktera * iBajtovaPoPixelLinije + 1));
                        for (int i = 0; i < iBrojSadaPoslednji - iBrojUproslomPoslednjem; i++)
                        {
                            // New glyphs of the second panel also get the full cell width bpl·8 as
                            // their width byte.
                            zaSnimanje[2 + (iBrojUproslomPoslednjem - 31 + i) * (iVisinaKaraktera * iBajtovaPoPixelLinije + 1) + iVisinaKaraktera * iBajtovaPoPixelLinije] = (byte)(iBajtovaPoPixelLinije * 8);
                        }
                    }
                    else
                    {
                        zaSnimanje = IskopirajIzNiza(bFont, 0, zaSnimanje.Length);
                    }
                    bFontBajtovi[iRbrFonta2] = SaKodnomStranom(zaSnimanje, iRbrFonta2);
                }
                CrtajKaraktereDNTFont2(0, 0);
                KarakterPreview2(iRbrKaraktera2, 0, 0);
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Keeps the character list 10 px below the settings panel and changes its height by the
        /// opposite of the settings panel's change. If the settings panel grows from 100 to 140,
        /// the list loses 40.
        /// </summary>
        private void flpKarakteriPodesavanja_SizeChanged(object sender, EventArgs e)
        {
            flpKarakteri.Location = new Point(flpKarakteriPodesavanja.Location.X, flpKarakteriPodesavanja.Location.Y + flpKarakteriPodesavanja.Height + 10);
            flpKarakteri.Height = flpKarakteri.Height - (flpKarakteriPodesavanja.Height - iVisinaFLPKarakteriPodesavanja);
            // Storing the new height makes the next resize relative to this one.
            iVisinaFLPKarakteriPodesavanja = flpKarakteriPodesavanja.Height;
            // The width field only grows, so it holds the widest size seen.
            if (flpKarakteriPodesavanja.Width > iSirinaFLPKarakteriPodesavanja)
            {
                iSirinaFLPKarakteriPodesavanja = flpKarakteriPodesavanja.Width;
            }
        }

        /// <summary>
        /// The folder last used in a file dialog is passed to the main window and saved in the user
        /// settings, so the next session starts there.
        /// </summary>
        private void FontEditorForma_FormClosing(object sender, FormClosingEventArgs e)
        {
            mainform.Zadnjifolder = this.Zadnjifolder;
            Settings.Default.Zadnjifolder = this.Zadnjifolder;
            Settings.Default.Save();
        }

        /// <summary>
        /// Imports a font file into the library's font folder, registers it in every list and
        /// selects it in the first panel. The main window's library is then rebuilt.
        /// </summary>
        private void importDntFontToolStripMenuItem_Click(object sender, EventArgs e)
        {

            DialogResult dlgRezultat;
            OpenFileDialog oPDF = new OpenFileDialog();

            oPDF.CheckFileExists = true;
            oPDF.CheckPathExists = true;
            oPDF.DefaultExt = "dnt";
            oPDF.FileName = "Untitled";
            oPDF.Filter = "DNT Font file (*.dnt)|*.dnt";
            oPDF.FilterIndex = 1;

            // An empty last folder falls back to the user's documents folder.
            if (Zadnjifolder.Length > 0)
            {
                oPDF.InitialDirectory = Zadnjifolder;
            }
            else
            {
                oPDF.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            oPDF.ValidateNames = true;
            oPDF.Title = "Import Font File...";
            dlgRezultat = oPDF.ShowDialog(this);
            if (dlgRezultat == (DialogResult.OK))
            {
                Cursor temp = this.Cursor;
                this.Cursor = Cursors.WaitCursor;

                // The folder of the chosen file becomes the start folder for the next dialog and
                // is saved on close.
                Zadnjifolder = Path.GetDirectoryName(oPDF.FileName);

                // The font joins the library's font folder and becomes the last entry of every
                // list here, so index Count − 1 is the new font everywhere.
                DodajFontuBiblioteku(sFontovi.Count, oPDF.FileName);

                // Font comparison is enabled once the list holds more than one font.
                if (cmbFont.Items.Count > 1)
                {
                    CompareFontsToolStripMenuItem.Enabled = true;
                }

                // Selecting the last entry of cmbFont makes the imported font the first panel's
                // current font.
                iRbrFonta = (cmbFont.Items.Count - 1);
                cmbFont.SelectedIndex = iRbrFonta;

                // The main window's rebuild runs between UgasiMainLoop and UkljuciMainLoop. The
                // library is reloaded first; then its panel is cleared and each kind of item is
                // added back, with the fonts reloaded before they are listed and shown.
                mainform.UgasiMainLoop();
                mainform.UcitajBiblioteku();
                mainform.flpLibrary.Controls.Clear();
                mainform.UbaciSlikeuListu();
                mainform.UbaciAnimacijeuListu();
                mainform.UbaciUgradjenePrelazeuListu();
                mainform.UbaciPrelazeuListu();
                mainform.UbaciTekstPaneleuListu();
                mainform.UcitajFontove();
                mainform.UbaciFontoveuListu();
                mainform.UkloniDisplejObjekteIzFLPFontsAkoSuIzbrisani();
                mainform.ReindeksiranjeFontovauTekstObjektimaiIzmenaEnkodingaFontovauFontObjektima();
                // Sequencer subprograms are listed only while the main window is in sequencer
                // mode.
                if (mainform.bSekvencerMod)
                {
                    mainform.UbaciSekvencerPodprogrameUListu();
                }
                mainform.UbaciDinamickePaneleUListu();
                mainform.PrikaziFontove();
                mainform.UkljuciMainLoop();
                // The cursor saved before the wait cursor is put back.
                this.Cursor = temp;
            }

        }

        /// <summary>
        /// Same import for the second panel. It uses the same dialog settings and main window
        /// rebuild, selects the new entry in cmbFont2, and leaves CompareFontsToolStripMenuItem as
        /// it is.
        /// </summary>
        private void importDntFontToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            DialogResult dlgRezultat;
            OpenFileDialog oPDF = new OpenFileDialog();

            oPDF.CheckFileExists = true;
            oPDF.CheckPathExists = true;
            oPDF.DefaultExt = "dnt";
            oPDF.FileName = "Untitled";
            oPDF.Filter = "DNT Font file (*.dnt)|*.dnt";
            oPDF.FilterIndex = 1;

            if (Zadnjifolder.Length > 0)
            {
                oPDF.InitialDirectory = Zadnjifolder;
            }
            else
            {
                oPDF.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            oPDF.ValidateNames = true;
            oPDF.Title = "Import Font File...";
            dlgRezultat = oPDF.ShowDialog(this);
            if (dlgRezultat == (DialogResult.OK))
            {
                Cursor temp = this.Cursor;
                this.Cursor = Cursors.WaitCursor;

                Zadnjifolder = Path.GetDirectoryName(oPDF.FileName);
                DodajFontuBiblioteku(sFontovi.Count, oPDF.FileName);
                // The last entry of cmbFont2 is taken as the imported font and selected in the
                // second panel.
                iRbrFonta2 = (cmbFont2.Items.Count - 1);
                cmbFont2.SelectedIndex = iRbrFonta2;

                mainform.UgasiMainLoop();
                mainform.UcitajBiblioteku();
                mainform.flpLibrary.Controls.Clear();
                mainform.UbaciSlikeuListu();
                mainform.UbaciAnimacijeuListu();
                mainform.UbaciUgradjenePrelazeuListu();
                mainform.UbaciPrelazeuListu();
                mainform.UbaciTekstPaneleuListu();
                mainform.UcitajFontove();
                mainform.UbaciFontoveuListu();
                mainform.UkloniDisplejObjekteIzFLPFontsAkoSuIzbrisani();
                mainform.ReindeksiranjeFontovauTekstObjektimaiIzmenaEnkodingaFontovauFontObjektima();
                if (mainform.bSekvencerMod)
                {
                    mainform.UbaciSekvencerPodprogrameUListu();
                }
                mainform.UbaciDinamickePaneleUListu();
                mainform.PrikaziFontove();
                mainform.UkljuciMainLoop();
                this.Cursor = temp;
            }
        }

        /// <summary>
        /// CheckedChanged also fires on the button that loses its check, so only the button that
        /// becomes checked sets the first panel's tool.
        /// </summary>
        private void rbPomeri_CheckedChanged(object sender, EventArgs e)
        {
            if (rbPomeri.Checked)
            {
                alatka = IzborAlata.Pomeri;
            }
        }

        /// <summary>
        /// Move tool for the second panel, set only by the newly checked button.
        /// </summary>
        private void rbPomeri2_CheckedChanged(object sender, EventArgs e)
        {
            if (rbPomeri2.Checked)
            {
                alatka2 = IzborAlata.Pomeri;
            }
        }

        /// <summary>
        /// Pencil tool for the first panel, with the same check test that ignores the unchecking
        /// event.
        /// </summary>
        private void rbCrtaj_CheckedChanged(object sender, EventArgs e)
        {
            if (rbCrtaj.Checked)
            {
                alatka = IzborAlata.Olovka;
            }
        }

        /// <summary>
        /// Pencil tool for the second panel.
        /// </summary>
        private void rbCrtaj2_CheckedChanged(object sender, EventArgs e)
        {
            if (rbCrtaj2.Checked)
            {
                alatka2 = IzborAlata.Olovka;
            }
        }

        /// <summary>
        /// Stores the chosen code page, SelectedIndex + 1250, in the first panel's font.
        /// bFontEncodingChanged is set before any check, so it records the change even when the
        /// array matches neither case below and its bytes stay as they were.
        /// </summary>
        private void cmbFontEncodings_SelectedIndexChanged(object sender, EventArgs e)
        {
            bFontEncodingChanged = true;
            // A pending shift of all characters is settled first, with the same prompt and flag
            // reset as in the other handlers.
            if (bPomeranjeSvihKarakteraFonta)
            {
                DialogResult dialogResult = MessageBox.Show(sApplyCharacterShiftingText, sApplyCharacterShiftingCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dialogResult == DialogResult.Yes)
                {
                    bPromenaFonta = true;
                    PrihvatiPomeranjeFonta();
                    iHorizontalaTrenutno = 0; iVertikalaTrenutno = 0;
                    bPomeranjeSvihKarakteraFonta = false;
                }
                else
                {
                    bPomeranjeSvihKarakteraFonta = false;
                    iHorizontalaTrenutno = 0;
                    iVertikalaTrenutno = 0;
                    CrtajDNTFont(iVertikalaTrenutno, iHorizontalaTrenutno);
                }
                bDimenzijePromena = true;
            }

            // The code page is written only when bDimenzijePromena is set, which happens after a
            // shift is settled above.
            if (bDimenzijePromena)
            {
                bPromenaFonta = true;
                byte[] bFont = bFontBajtovi[iRbrFonta];
                int iVisinaKaraktera = bFont[1];
                int iBajtovaPoPixelLinije = 1;

                if ((bFont[0] > 0) && (bFont[0] < 128))
                {

                    iBajtovaPoPixelLinije = (bFont[0] - 1) / 8 + 1;

                    // Fixed font with a trailer: the remainder over whole glyphs is 4. For
                    // example, height 8, 1 byte per row and 95 glyphs give (766 − 2) % 8 = 4, so
                    // bytes 762 and 763 get the code page. The write goes directly into the array
                    // that bFontBajtovi already holds.
                    if ((bFont.Length - 2) % (iVisinaKaraktera * iBajtovaPoPixelLinije) == 4)
                    {
                        bFont[bFont.Length - 4] = (byte)((cmbFontEncodings.SelectedIndex + 1250) / 256);
                        bFont[bFont.Length - 3] = (byte)((cmbFontEncodings.SelectedIndex + 1250) % 256);
                        iFontEncodings[iRbrFonta] = (cmbFontEncodings.SelectedIndex + 1250);
                        IzmeniEnkodingKaraktere();
                    }
                    else if (bFont.Length == 2 + (224 * iVisinaKaraktera * iBajtovaPoPixelLinije))
                    {
                        // A full 224-glyph set with no trailer, for example 2 + 224·8 = 1794
                        // bytes, is copied into an array two bytes longer that ends with the code
                        // page. No size bytes are added in this case.
                        byte[] bPomoc = new byte[bFont.Length + 2];
                        bFont.CopyTo(bPomoc, 0);
                        bPomoc[bPomoc.Length - 2] = (byte)((cmbFontEncodings.SelectedIndex + 1250) / 256);
                        bPomoc[bPomoc.Length - 1] = (byte)((cmbFontEncodings.SelectedIndex + 1250) % 256);
                        bFont = bPomoc;
                        iFontEncodings[iRbrFonta] = (cmbFontEncodings.SelectedIndex + 1250);
                        IzmeniEnkodingKaraktere();
                    }

                }
                else
                {
                    // Proportional fonts are tested against the same two cases, with glyphs one
                    // width byte longer.
                    if (bFont[0] >= 128)
                    {
                        iBajtovaPoPixelLinije = bFont[0] - 128 + 1;
                    }

                    if ((bFont.Length - 2) % (iVisinaKaraktera * iBajtovaPoPixelLinije + 1) == 4)
                    {
                        bFont[bFont.Length - 4] = (byte)((cmbFontEncodings.SelectedIndex + 1250) / 256);
                        bFont[bFont.Length - 3] = (byte)((cmbFontEncodings.SelectedIndex + 1250) % 256);
                        iFontEncodings[iRbrFonta] = (cmbFontEncodings.SelectedIndex + 1250);
                        IzmeniEnkodingKaraktere();
                    }
                    else if (bFont.Length == 2 + (224 * (iVisinaKaraktera * iBajtovaPoPixelLinije + 1)))
                    {
                        byte[] bPomoc = new byte[bFont.Length + 2];
                        bFont.CopyTo(bPomoc, 0);
                        bPomoc[bPomoc.Length - 2] = (byte)((cmbFontEncodings.SelectedIndex + 1250) / 256);
                        bPomoc[bPomoc.Length - 1] = (byte)((cmbFontEncodings.SelectedIndex + 1250) % 256);
                        bFont = bPomoc;
                        iFontEncodings[iRbrFonta] = (cmbFontEncodings.SelectedIndex + 1250);
                        IzmeniEnkodingKaraktere();
                    }
                }
                // Storing back matters for the grown array; in the in-place case it is the same
                // array object.
                bFontBajtovi[iRbrFonta] = bFont;
            }
        }

        /// <summary>
        /// Code-page change for the second font panel, with the same checks as the first panel.
        /// </summary>
        private void cmbFontEncodings2_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A pending shift of the second panel is settled first, which also sets
            // bDimenzijePromena2.
            if (bPomeranjeSvihKarakteraFonta2)
            {
                DialogResult dialogResult = MessageBox.Show(sApplyCharacterShiftingText, sApplyCharacterShiftingCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dialogResult == DialogResult.Yes)
                {
                    bPromenaFonta = true;
                    PrihvatiPomeranjeFonta2();
                    iHorizontalaTrenutno2 = 0; iVertikalaTrenutno2 = 0;
                    bPomeranjeSvihKarakteraFonta2 = false;
                }
                else
                {
                    bPomeranjeSvihKarakteraFonta2 = false;
                    iHorizontalaTrenutno2 = 0;
                    iVertikalaTrenutno2 = 0;
                    CrtajDNTFont2(iVertikalaTrenutno2, iHorizontalaTrenutno2);
                }
                bDimenzijePromena2 = true;
            }

            if (bDimenzijePromena2)
            {
                bPromenaFonta = true;
                byte[] bFont = bFontBajtovi[iRbrFonta2];
                int iVisinaKaraktera = bFont[1];
                int iBajtovaPoPixelLinije = 1;

                if ((bFont[0] > 0) && (bFont[0] < 128))
                {
                    iBajtovaPoPixelLinije = (bFont[0] - 1) / 8 + 1;

                    // A font read from the library ends with its code page and the two size bytes,
                    // so 4 bytes are left over the whole glyphs and the code page is the first two.
                    if ((bFont.Length - 2) % (iVisinaKaraktera * iBajtovaPoPixelLinije) == 4)
                    {
                        bFont[bFont.Length - 4] = (byte)((cmbFontEncodings2.SelectedIndex + 1250) / 256);
                        bFont[bFont.Length - 3] = (byte)((cmbFontEncodings2.SelectedIndex + 1250) % 256);
                        iFontEncodings[iRbrFonta2] = (cmbFontEncodings2.SelectedIndex + 1250);
                        IzmeniEnkodingKaraktere2();
                    }
                    else if (bFont.Length == 2 + (224 * iVisinaKaraktera * iBajtovaPoPixelLinije))
                    {
                        // A full second-panel set with no trailer gains two bytes holding only the
                        // code page, as in the first panel.
                        byte[] bPomoc = new byte[bFont.Length + 2];
                        bFont.CopyTo(bPomoc, 0);
                        bPomoc[bPomoc.Length - 2] = (byte)((cmbFontEncodings2.SelectedIndex + 1250) / 256);
                        bPomoc[bPomoc.Length - 1] = (byte)((cmbFontEncodings2.SelectedIndex + 1250) % 256);
                        bFont = bPomoc;
                        iFontEncodings[iRbrFonta2] = (cmbFontEncodings2.SelectedIndex + 1250);
                        IzmeniEnkodingKaraktere2();
                    }
                }
                else
                {
                    if (bFont[0] >= 128)
                    {
                        iBajtovaPoPixelLinije = bFont[0] - 128 + 1;
                    }

                    // Proportional glyphs of the second panel include the width byte in the
                    // remainder test.
                    if ((bFont.Length - 2) % (iVisinaKaraktera * iBajtovaPoPixelLinije + 1) == 4)
                    {
                        bFont[bFont.Length - 4] = (byte)((cmbFontEncodings2.SelectedIndex + 1250) / 256);
                        bFont[bFont.Length - 3] = (byte)((cmbFontEncodings2.SelectedIndex + 1250) % 256);
                        iFontEncodings[iRbrFonta2] = (cmbFontEncodings2.SelectedIndex + 1250);
                        IzmeniEnkodingKaraktere2();
                    }
                    else if (bFont.Length == 2 + (224 * (iVisinaKaraktera * iBajtovaPoPixelLinije + 1)))
                    {
                        byte[] bPomoc = new byte[bFont.Length + 2];
                        bFont.CopyTo(bPomoc, 0);
                        bPomoc[bPomoc.Length - 2] = (byte)((cmbFontEncodings2.SelectedIndex + 1250) / 256);
                        bPomoc[bPomoc.Length - 1] = (byte)((cmbFontEncodings2.SelectedIndex + 1250) % 256);
                        bFont = bPomoc;
                        iFontEncodings[iRbrFonta2] = (cmbFontEncodings2.SelectedIndex + 1250);
                        IzmeniEnkodingKaraktere2();
                    }
                }
                // The possibly grown array replaces the second panel's stored font.
                bFontBajtovi[iRbrFonta2] = bFont;
            }
        }
    }
}
