/*
 * Draws and manages the two character-grid panels of the font editor, one per loaded font, whose
 * raw bytes sit in bFontBajtovi at indexes iRbrFonta and iRbrFonta2. DodajObjekte and
 * DodajObjekte2 must run first: they add one FontKarakter tile per code 32..255, so a tile's child
 * index plus 32 is its character code. CrtajKaraktereDNTFont and CrtajKaraktereDNTFont2 parse the
 * font header, find the last stored and widest character, pick one pixel scale for the whole panel
 * and draw every tile; CrtajKarakterDNTFont2 redraws a single tile with that stored scale. Opening
 * a tile's context menu writes any pending edit back into the font, updates the copy-buffer
 * selection and loads the clicked glyph into the pixel editor. bFont1 records which font is
 * active, and BajtoviKaraktera and the copy buffer read from that font.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace DisplayStudio2011
{
    public partial class FontEditorForma : Form
    {
        // Vraca bajtove odredjenog karaktera iz fonta ukoliko taj karakter postoji u fontu
        // Ukoliko se unese broj koji prelazi poslednji karakter vraca null
        private byte[] BajtoviKaraktera(int iRedniBrojKaraktera)
        {
            // Byte 0 of a font is the width code and byte 1 the height; glyph data starts at
            // offset 2 with character 32. Returns null when the index is past the last
            // character of the active font.
            bool bPostojiMesto = false;
            byte[] bBajtoviKaraktera = null;

            if (bFont1)
            {
                // The bound is inclusive, matching the scan in CrtajKaraktereDNTFont that counts
                // the character equal to iPoslednjiKarakter as present.
                if (iRedniBrojKaraktera <= iPoslednjiKarakter) bPostojiMesto = true;
            }
            else
            {
                if (iRedniBrojKaraktera <= iPoslednjiKarakter2) bPostojiMesto = true;
            }

            if (bPostojiMesto)
            {
                // number of font which is currently worked on
                // is the current font or second font
                int iRbrFontKojiSeMenja = 0;

                if (bFont1)
                    iRbrFontKojiSeMenja = iRbrFonta;
                else
                    iRbrFontKojiSeMenja = iRbrFonta2;

                // Both header bytes come from the font picked above, so a call made while bFont1
                // is out of step with the last selection reads the other font's geometry.
                int iSirinaFonta = (int)bFontBajtovi[iRbrFontKojiSeMenja][0];
                int iVisinaFonta = (int)bFontBajtovi[iRbrFontKojiSeMenja][1];
                if (iSirinaFonta > 0 && iSirinaFonta < 128) // bajt za sirinu fonta je veci od 0 ali manji od 128 => font je proporcionalan
                {
                    // Rows are padded to whole bytes: a width of 9 gives ceil(9/8) = 2 bytes per
                    // row, so a height of 16 makes 32 bytes per glyph and character 33 starts at 2
                    // + 32 = 34.
                    int iBrojBajtova = (int)Math.Ceiling((decimal)iSirinaFonta / (decimal)8);
                    bBajtoviKaraktera = new byte[iVisinaFonta * iBrojBajtova];

                    for (int i = 0; i < iVisinaFonta; i++)
                    {
                        // Only the start of each row is checked against the array end; rows that
                        // start past it are left as zeros, so a truncated last glyph comes back
                        // partly blank rather than null.
                        if ((iRedniBrojKaraktera - 32) * iVisinaFonta * iBrojBajtova + 2 + i * iBrojBajtova < bFontBajtovi[iRbrFontKojiSeMenja].Length)
                        {
                            for (int j = 0; j < iBrojBajtova; j++)
                            {
                                bBajtoviKaraktera[i * iBrojBajtova + j] = bFontBajtovi[iRbrFontKojiSeMenja][(iRedniBrojKaraktera - 32) * iVisinaFonta * iBrojBajtova + 2 + i * iBrojBajtova + j];
                            }
                        }
                    }
                }
                else // bajt za sirinu fonta je 1 ili veci od 128 => font je mono
                {
                    // Here each glyph is its rows followed by one extra byte holding that
                    // character's own width, e.g. width code 129 gives 2 bytes per row and, at
                    // height 16, 16*2+1 = 33 bytes per glyph.
                    int iSirinaFontaUBajtovima = 1; // MONO 1 BAJT ZA FONT
                    if (iSirinaFonta >= 128)
                    {
                        iSirinaFontaUBajtovima = iSirinaFonta - 128 + 1; // MONO 2BAJTA I VISE ZA FONT
                    }
                    // The returned array keeps the same layout as the font, rows first and the
                    // per-character width byte last, so it can be written back unchanged.
                    bBajtoviKaraktera = new byte[1 + iVisinaFonta * iSirinaFontaUBajtovima];
                    // The width byte sits right after the glyph's rows: for character 65 in the
                    // 33-byte example, the glyph starts at (65-32)*33+2 = 1091 and its width is at
                    // 1091+32 = 1123.
                    bBajtoviKaraktera[bBajtoviKaraktera.Length - 1] = (byte)bFontBajtovi[iRbrFontKojiSeMenja][(iRedniBrojKaraktera - 32) * (iVisinaFonta * iSirinaFontaUBajtovima + 1) + 2 + iVisinaFonta * iSirinaFontaUBajtovima];

                    for (int i = 0; i < iVisinaFonta; i++)
                    {
                        if ((iRedniBrojKaraktera - 32) * (iVisinaFonta * iSirinaFontaUBajtovima + 1) + 2 + i * iSirinaFontaUBajtovima < bFontBajtovi[iRbrFontKojiSeMenja].Length)
                        {
                            for (int j = 0; j < iSirinaFontaUBajtovima; j++)
                            {
                                bBajtoviKaraktera[i * iSirinaFontaUBajtovima + j] = bFontBajtovi[iRbrFontKojiSeMenja][(iRedniBrojKaraktera - 32) * (iVisinaFonta * iSirinaFontaUBajtovima + 1) + 2 + i * iSirinaFontaUBajtovima + j];
                            }
                        }
                    }
                }
            }

            return bBajtoviKaraktera;
        }

        /// <summary>
        /// Redraws the single tile of character iRedniBrojKaraktera on the second panel. The tile
        /// size depends on iRazmak2, so CrtajKaraktereDNTFont2 must have drawn the panel before
        /// this is called.
        /// </summary>
        private void CrtajKarakterDNTFont2(int iRedniBrojKaraktera)
        {
            grafika2 = null;
            // The code page is stored per font in iFontEncodings, so the tile label shows the byte
            // as that font's code page interprets it.
            Encoding encoding = Encoding.GetEncoding(iFontEncodings[iRbrFonta2]);
            byte[] bajta = new byte[] { 0 };
            string s = null;
            bool bMonospace = true;
            iSirinaFonta2 = 0;
            iVisinaFonta2 = (int)bFontBajtovi[iRbrFonta2][1];
            // A header width from 1 to 127 is the fixed pixel width of every glyph; 0 or 128 and
            // above means each glyph carries its own width byte, read below.
            if (bFontBajtovi[iRbrFonta2][0] > 0 & bFontBajtovi[iRbrFonta2][0] < 128)
            {
                bMonospace = false;
                iSirinaFonta2 = (int)bFontBajtovi[iRbrFonta2][0];
            }
            bajta[0] = (byte)iRedniBrojKaraktera;

            // Tiles were added in code order from 32, so code minus 32 is the tile's index in
            // flpKarakteri2.
            FontKarakter fk = (FontKarakter)flpKarakteri2.Controls[iRedniBrojKaraktera - 32];
            PictureBox pb = fk.pbKarakter;

            if (bMonospace)
            {
                int iColWidth = 1; // MONO 1 BAJT ZA FONT
                if (bFontBajtovi[iRbrFonta2][0] >= 128)
                {
                    iColWidth = bFontBajtovi[iRbrFonta2][0] - 128 + 1; // MONO 2BAJTA I VISE ZA FONT
                }
                // The test is that the glyph, including its trailing width byte, ends within the
                // array; otherwise the width stays 0 and the tile gets no image.
                if (((iRedniBrojKaraktera - 32) * (iVisinaFonta2 * iColWidth + 1) + 2 + iVisinaFonta2 * iColWidth + 1) <= bFontBajtovi[iRbrFonta2].Length)
                {
                    iSirinaFonta2 = (int)bFontBajtovi[iRbrFonta2][(iRedniBrojKaraktera - 32) * (iVisinaFonta2 * iColWidth + 1) + 2 + iVisinaFonta2 * iColWidth];
                }
            }

            pb.Image = null;
            // A glyph with zero width or height is left without an image.

            if (iFontEncodings[iRbrFonta2] == 1256 && iRedniBrojKaraktera >= 128)
            {
                // For code page 1256 and codes 128 and above, the code and 0xFE are decoded as
                // little-endian UTF-16, giving the character U+FE00 plus the code (0xC1 gives
                // U+FEC1) instead of going through the code page.
                bajta = new byte[] { (byte)iRedniBrojKaraktera, 0xfe };
                s = Encoding.Unicode.GetString(bajta);
            }
            else
            {
                s = encoding.GetString(bajta);
            }

            fk.lKarakter.Text = s;

            // metod za iscrtavanje selektovanog karaktera - nije potreban na panelu za redosled karaktera
            if (iSirinaFonta2 > 0 & iVisinaFonta2 > 0)
            {
                // The bitmap is the glyph size times the panel scale, so each font pixel gets an
                // iRazmak2-sized cell. Shift offsets of 0 are passed, so this tile is drawn
                // without any pending shift.
                pb.Image = new Bitmap((int)iSirinaFonta2 * iRazmak2, (int)iVisinaFonta2 * iRazmak2);
                grafika2 = Graphics.FromImage(pb.Image);
                CrtajTekstPanel2(s, true, 0, 0);
            }
        }

        /// <summary>
        /// Rebuilds every tile on the first panel. iVertikala and iHorizontala are passed on to
        /// each tile's drawing, so a pending whole-font shift shows on all tiles at once. Along the
        /// way it sets iPoslednjiKarakter and iRazmak, which later code uses as the selection bound
        /// and the tile scale.
        /// </summary>
        private void CrtajKaraktereDNTFont(int iVertikala, int iHorizontala)
        {
            grafika = null;
            Encoding encodingDNT = Encoding.GetEncoding(iFontEncodings[iRbrFonta]);
            byte[] bajta = new byte[] { 0 };
            string s = null;
            bool bMonospace = true;
            iSirinaFonta = 0;
            // iSirinaFonta is shared form state; after this method it holds the width of the last
            // tile processed, not of the selected character.
            iVisinaFonta = (int)bFontBajtovi[iRbrFonta][1];
            if (bFontBajtovi[iRbrFonta][0] > 0 & bFontBajtovi[iRbrFonta][0] < 128)
            {
                bMonospace = false;
                iSirinaFonta = (int)bFontBajtovi[iRbrFonta][0];
            }
            cbProporcionalan.Checked = bMonospace;

            // number of bytes in a vertical column

            int iCols = 1;
            // iCols is the number of bytes per glyph row, with the same rules BajtoviKaraktera
            // uses, so offsets here and there agree.
            if (bMonospace)
            {
                if (bFontBajtovi[iRbrFonta][0] >= 128)
                {
                    iCols = (int)bFontBajtovi[iRbrFonta][0] - 128 + 1;
                }
            }
            else
            {
                iCols = (int)Math.Ceiling((decimal)bFontBajtovi[iRbrFonta][0] / (decimal)8);
            }

            // iPoslednjiKarakter starts at 32, so even a font too short for one glyph reports 32
            // as its last character.
            iPoslednjiKarakter = 32;
            iSirinaNajsiregKaraktera = 0;
            iPozicijaNajsiregKaraktera = 0;
            // trazimo najsiri karakter da bi svi imali istu sirinu - zbog lepseg prikaza
            for (int ii = 32; ii < 256; ii++)
            {
                if (bMonospace)
                {
                    // (ii - 31) * glyphSize + 2 is the offset just past glyph ii, so the test
                    // passes only when the whole glyph, width byte included, is in the array. With
                    // 33-byte glyphs and a 3,170-byte font, 2 + 96*33 = 3,170 fits, so the last
                    // character is 127.
                    if (((ii - 31) * (iVisinaFonta * iCols + 1) + 2) <= bFontBajtovi[iRbrFonta].Length)
                    {
                        iSirinaFonta = (int)bFontBajtovi[iRbrFonta][(ii - 32) * (iVisinaFonta * iCols + 1) + 2 + iVisinaFonta * iCols];
                        iPoslednjiKarakter = ii;
                    }
                }
                else
                {
                    // Proportional glyphs have no width byte, so only presence is tracked and
                    // iSirinaFonta keeps the header width for every character.
                    if (((ii - 31) * iVisinaFonta * iCols + 2) <= bFontBajtovi[iRbrFonta].Length)
                    {
                        iPoslednjiKarakter = ii;
                    }
                }

                // trazimo najsiri karakter u fontu
                if (iSirinaNajsiregKaraktera < iSirinaFonta)
                {
                    // The strict comparison keeps the first of several equally wide characters; in
                    // a proportional font that is always character 32.
                    iSirinaNajsiregKaraktera = iSirinaFonta;
                    iPozicijaNajsiregKaraktera = ii;
                }
            }

            // The widest position is turned back into a single code-page byte so its label shows
            // the glyph itself beside its width and code.
            byte[] bajt = { (byte)iPozicijaNajsiregKaraktera };

            lWidestName.Text = encodingDNT.GetString(bajt);
            lWidestWidth.Text = iSirinaNajsiregKaraktera.ToString();
            lWidestPosition.Text = iPozicijaNajsiregKaraktera.ToString();
            // The numeric control reflects the scan result; cmsCopyPaste_Opening and
            // BajtoviKaraktera compare codes against iPoslednjiKarakter, not this control.
            numPoslednjiKarakter.Value = (decimal)iPoslednjiKarakter;
            // END najsiri karakter

            for (int iRbrKarakteraFonta = 32; iRbrKarakteraFonta < 256; iRbrKarakteraFonta++)
            {
                bajta[0] = (byte)iRbrKarakteraFonta;

                // The tile is found by position, so DodajObjekte must have filled flpKarakteri
                // with exactly 224 tiles in code order beforehand.
                FontKarakter fk = (FontKarakter)flpKarakteri.Controls[iRbrKarakteraFonta - 32];
                PictureBox pb = fk.pbKarakter;

                // prvi EVER karakter za svaki font
                // koristi se da bi se odredilo RAZMAK za sve karaktere
                if (iRbrKarakteraFonta == 32)
                {
                    // CRTANJE FONTA 1 : 1 DIMENZIJE KAO NN3
                    int iSirinaPanela = pb.Width / iSirinaNajsiregKaraktera;
                    // The scale is computed once, on the first tile, from the widest glyph and the
                    // font height, so every tile uses the same pixel size and the widest glyph
                    // fills its tile.
                    int iVisinaPanela = pb.Height / iVisinaFonta;

                    // The smaller of the two fits is taken so the glyph fits both ways, e.g. a
                    // 60x80 tile with widest 12 and height 16 gives min(5, 5) = 5.
                    iRazmak = Math.Min(iSirinaPanela, iVisinaPanela); // udaljenost piksela na PANELU jedate fonta
                    double dBoja = ((double)iRazmak) * 9d / 10d;
                    // iSirK is the drawn size of one font pixel, about 90% of the scale: a scale
                    // of 20 gives floor(18.0) = 18.
                    iSirK = (int)Math.Floor(dBoja); // procentualna sirina PIKSELA - koja se boja ovde dodelj ovde
                    // minimalna debljina piksela je zbog ivica piksela - treba uvek da ostane makar nekoliko pixela izmedju
                    double dRazmak = (double)iSirK / 9d;
                    // The gap between pixel cells is a ninth of the pixel size: 18 / 9 gives 2,
                    // while for a scale of 5, floor(4.5) = 4 and 4 / 9 gives 0.
                    int iMinRazmak = (int)Math.Floor(dRazmak);

                    // Greska pri indeksiranju je izbegnuta tako sto se ne dozvoljava da iSirK bude 0
                    if (iSirK == 0) iSirK = 1;
                    // The final cell pitch is pixel size plus gap: 18 + 2 = 20, or 4 + 0 = 4 in
                    // the small case; a scale of 1 gives 0, forced to 1, plus 0, so cells are
                    // never narrower than one pixel.
                    iRazmak = iSirK + iMinRazmak;
                }

                // Label format is decimal then hex, e.g. code 65 shows as "65 (0x41)".
                fk.lRedniBroj.Text = iRbrKarakteraFonta.ToString() + " (0x" + iRbrKarakteraFonta.ToString("X2") + ")";

                if (bMonospace)
                {
                    // Same whole-glyph test as the scan above; characters past the end get width
                    // 0, which suppresses their image below.
                    if (((iRbrKarakteraFonta - 31) * (iVisinaFonta * iCols + 1) + 2) <= bFontBajtovi[iRbrFonta].Length)
                    {
                        iSirinaFonta = (int)bFontBajtovi[iRbrFonta][(iRbrKarakteraFonta - 32) * (iVisinaFonta * iCols + 1) + 2 + iVisinaFonta * iCols];
                    }
                    else
                    {
                        iSirinaFonta = 0;
                    }
                }
                else
                {
                    // Once one proportional glyph falls past the end, the width stays 0 for every
                    // later code too, since nothing sets it back.
                    if (((iRbrKarakteraFonta - 31) * iVisinaFonta * iCols + 2) > bFontBajtovi[iRbrFonta].Length)
                    {
                        iSirinaFonta = 0;
                    }
                }

                // The old image is dropped first, so tiles for missing or zero-width glyphs end up
                // blank instead of keeping a previous font's drawing.
                pb.Image = null;
                if (iSirinaFonta > 0 & iVisinaFonta > 0)
                {
                    // A glyph of width w and height h becomes a (w*iRazmak) x (h*iRazmak) bitmap,
                    // e.g. 8x16 at scale 4 is 32x64.
                    pb.Image = new Bitmap((int)iSirinaFonta * iRazmak, (int)iVisinaFonta * iRazmak);

                    // grafika is pointed at this tile's bitmap just before CrtajTekstPanel is
                    // called, so the drawing lands on the current tile.
                    grafika = Graphics.FromImage(pb.Image);

                    // Same code page 1256 mapping as in CrtajKarakterDNTFont2: the code and 0xFE
                    // are read as UTF-16 to form U+FE00 plus the code.
                    if (iFontEncodings[iRbrFonta] == 1256 && iRbrKarakteraFonta >= 128)
                    {
                        bajta = new byte[] { (byte)iRbrKarakteraFonta, 0xfe };
                        s = Encoding.Unicode.GetString(bajta);
                    }
                    else
                    {
                        s = encodingDNT.GetString(bajta);
                    }

                    fk.lKarakter.Text = s;

                    // metod za iscrtavanje selektovanog karaktera
                    CrtajTekstPanel(s, true, iVertikala, iHorizontala);
                }

            }
        }

        /// <summary>
        /// Rebuilds every tile on the second panel with the same steps as CrtajKaraktereDNTFont,
        /// but reads iRbrFonta2 and writes the fields and controls that end in 2.
        /// </summary>
        private void CrtajKaraktereDNTFont2(int iVertikala, int iHorizontala)
        {
            grafika2 = null;
            Encoding encoding = Encoding.GetEncoding(iFontEncodings[iRbrFonta2]);
            byte[] bajta = new byte[] { 0 };
            string s = null;
            bool bMonospace = true;
            iSirinaFonta2 = 0;
            iVisinaFonta2 = (int)bFontBajtovi[iRbrFonta2][1];
            if (bFontBajtovi[iRbrFonta2][0] > 0 & bFontBajtovi[iRbrFonta2][0] < 128)
            {
                bMonospace = false;
                iSirinaFonta2 = (int)bFontBajtovi[iRbrFonta2][0];
            }
            cbProporcionalan2.Checked = bMonospace;

            // number of bytes in a vertical column

            int iCols = 1;
            if (bMonospace)
            {
                if (bFontBajtovi[iRbrFonta2][0] >= 128)
                {
                    iCols = (int)bFontBajtovi[iRbrFonta2][0] - 128 + 1;
                }
            }
            else
            {
                iCols = (int)Math.Ceiling((decimal)bFontBajtovi[iRbrFonta2][0] / (decimal)8);
            }

            iPoslednjiKarakter2 = 32;
            iSirinaNajsiregKaraktera2 = 0;
            iPozicijaNajsiregKaraktera2 = 0;
            // trazimo najsiri karakter da bi svi imali istu sirinu - zbog lepseg prikaza
            for (int ii = 32; ii < 256; ii++)
            {
                if (bMonospace)
                {
                    if (((ii - 31) * (iVisinaFonta2 * iCols + 1) + 2) <= bFontBajtovi[iRbrFonta2].Length)
                    {
                        iSirinaFonta2 = (int)bFontBajtovi[iRbrFonta2][(ii - 32) * (iVisinaFonta2 * iCols + 1) + 2 + iVisinaFonta2 * iCols];
                        iPoslednjiKarakter2 = ii;
                    }
                }
                else
                {
                    if (((ii - 31) * iVisinaFonta2 * iCols + 2) <= bFontBajtovi[iRbrFonta2].Length)
                    {
                        iPoslednjiKarakter2 = ii;
                    }
                }

                // trazimo najsiri karakter u fontu
                if (iSirinaNajsiregKaraktera2 < iSirinaFonta2)
                {
                    iSirinaNajsiregKaraktera2 = iSirinaFonta2;
                    iPozicijaNajsiregKaraktera2 = ii;
                }
            }

            byte[] bajt = { (byte)iPozicijaNajsiregKaraktera2 };

            lWidestName2.Text = encoding.GetString(bajt);
            lWidestWidth2.Text = iSirinaNajsiregKaraktera2.ToString();
            lWidestPosition2.Text = iPozicijaNajsiregKaraktera2.ToString();
            numPoslednjiKarakter2.Value = (decimal)iPoslednjiKarakter2;
            // END najsiri karakter

            for (int iRbrKarakteraFonta = 32; iRbrKarakteraFonta < 256; iRbrKarakteraFonta++)
            {
                bajta[0] = (byte)iRbrKarakteraFonta;

                FontKarakter fk = (FontKarakter)flpKarakteri2.Controls[iRbrKarakteraFonta - 32];
                PictureBox pb = fk.pbKarakter;

                // prvi EVER karakter za svaki font
                // koristi se da bi se odredilo RAZMAK za sve karaktere
                if (iRbrKarakteraFonta == 32)
                {
                    // CRTANJE FONTA 2 : 1 DIMENZIJE KAO NN3
                    int iSirinaPanela = pb.Width / iSirinaNajsiregKaraktera2;
                    int iVisinaPanela = pb.Height / iVisinaFonta2;

                    iRazmak2 = Math.Min(iSirinaPanela, iVisinaPanela); // udaljenost piksela na PANELU jedate fonta
                    double dBoja = ((double)iRazmak2) * 9d / 10d;
                    iSirK2 = (int)Math.Floor(dBoja); // procentualna sirina PIKSELA - koja se boja ovde dodelj ovde
                    // minimalna debljina piksela je zbog ivica piksela - treba uvek da ostane makar nekoliko pixela izmedju
                    double dRazmak = (double)iSirK2 / 9d;
                    int iMinRazmak = (int)Math.Floor(dRazmak);

                    // Greska pri indeksiranju je izbegnuta tako sto se ne dozvoljava da iSirK2 bude 0
                    if (iSirK2 == 0) iSirK2 = 1;
                    iRazmak2 = iSirK2 + iMinRazmak;
                }

                fk.lRedniBroj.Text = iRbrKarakteraFonta.ToString() + " (0x" + iRbrKarakteraFonta.ToString("X2") + ")";

                if (bMonospace)
                {
                    if (((iRbrKarakteraFonta - 31) * (iVisinaFonta2 * iCols + 1) + 2) <= bFontBajtovi[iRbrFonta2].Length)
                    {
                        iSirinaFonta2 = (int)bFontBajtovi[iRbrFonta2][(iRbrKarakteraFonta - 32) * (iVisinaFonta2 * iCols + 1) + 2 + iVisinaFonta2 * iCols];
                        // Unlike the first panel's loop, this one also moves iPoslednjiKarakter2
                        // forward as it draws; it lands on the same value the scan found.
                        iPoslednjiKarakter2 = iRbrKarakteraFonta;
                    }
                    else
                    {
                        iSirinaFonta2 = 0;
                    }
                }
                else
                {
                    if (((iRbrKarakteraFonta - 31) * iVisinaFonta2 * iCols + 2) > bFontBajtovi[iRbrFonta2].Length)
                    {
                        iSirinaFonta2 = 0;
                    }
                }

                pb.Image = null;
                if (iSirinaFonta2 > 0 & iVisinaFonta2 > 0)
                {
                    pb.Image = new Bitmap((int)iSirinaFonta2 * iRazmak2, (int)iVisinaFonta2 * iRazmak2);

                    grafika2 = Graphics.FromImage(pb.Image);

                    if (iFontEncodings[iRbrFonta2] == 1256 && iRbrKarakteraFonta >= 128)
                    {
                        bajta = new byte[] { (byte)iRbrKarakteraFonta, 0xfe };
                        s = Encoding.Unicode.GetString(bajta);
                    }
                    else
                    {
                        s = encoding.GetString(bajta);
                    }

                    fk.lKarakter.Text = s;

                    // metod za iscrtavanje selektovanog karaktera
                    CrtajTekstPanel2(s, true, iVertikala, iHorizontala);
                }
            }
        }

        /// <summary>
        /// Fills flpKarakteri with 224 empty tiles for codes 32..255 and wires their events; the
        /// drawing and selection code depends on this order to map a tile index to a code.
        /// </summary>
        private void DodajObjekte()
        {
            for (int ii = 32; ii < 256; ii++)
            {
                FontKarakter fk = new FontKarakter();
                fk.Name = "fk" + ii.ToString();
                // Every inner part and the tile itself get the same handler, so a click anywhere
                // on a tile is handled as a tile click.
                fk.pbKarakter.Click += new EventHandler(pb_Click);
                fk.lKarakter.Click += new EventHandler(pb_Click);
                fk.lRedniBroj.Click += new EventHandler(pb_Click);
                fk.flpPodloga.Click += new EventHandler(pb_Click);
                fk.Click += new EventHandler(pb_Click);

                // The copy/paste menu belongs to each tile; its Opening event also acts as the
                // selection step, handled in cmsCopyPaste_Opening.
                fk.cmsCopyPaste.Opening += new CancelEventHandler(cmsCopyPaste_Opening);
                fk.copyToolStripMenuItem.Click += new EventHandler(copyToolStripMenuItem_Click);
                fk.pasteToolStripMenuItem.Click += new EventHandler(pasteToolStripMenuItem_Click);

                fk.lKarakter.Text = "";
                fk.lRedniBroj.Text = "";
                fk.copyToolStripMenuItem.Text = sCopyToolStripMenuItem;
                fk.pasteToolStripMenuItem.Text = sPasteToolStripMenuItem;

                // Tiles are added in code order, which makes Controls.GetChildIndex(tile) + 32 the
                // character code.
                flpKarakteri.Controls.Add(fk);
            }
        }

        /// <summary>
        /// Same as DodajObjekte for the second panel, with handlers that work on the second font.
        /// </summary>
        private void DodajObjekte2()
        {
            for (int ii = 32; ii < 256; ii++)
            {
                FontKarakter fk = new FontKarakter();
                fk.Name = "fk" + ii.ToString();
                fk.pbKarakter.Click += new EventHandler(pb2_Click);
                fk.lKarakter.Click += new EventHandler(pb2_Click);
                fk.lRedniBroj.Click += new EventHandler(pb2_Click);
                fk.flpPodloga.Click += new EventHandler(pb2_Click);
                fk.Click += new EventHandler(pb2_Click);

                fk.cmsCopyPaste.Opening += new CancelEventHandler(cmsCopyPaste2_Opening);
                fk.copyToolStripMenuItem.Click += new EventHandler(copyToolStripMenuItem2_Click);
                fk.pasteToolStripMenuItem.Click += new EventHandler(pasteToolStripMenuItem2_Click);

                fk.lKarakter.Text = "";
                fk.lRedniBroj.Text = "";
                fk.copyToolStripMenuItem.Text = sCopyToolStripMenuItem;
                fk.pasteToolStripMenuItem.Text = sPasteToolStripMenuItem;

                flpKarakteri2.Controls.Add(fk);
            }
        }

        /// <summary>
        /// Runs when a first-panel tile's context menu opens and acts like selecting that tile.
        /// First it settles any pending whole-font shift, switches the active font to font 1 and
        /// saves the character being edited. Then it updates the copy buffer for a single or
        /// Shift-range selection and loads the clicked glyph into the pixel editor.
        /// </summary>
        private void cmsCopyPaste_Opening(object sender, CancelEventArgs e)
        {
            DialogResult dialogResult;

            // A pending shift of all characters must be either applied to the font or dropped
            // before another character is picked; leaving it pending would keep drawing tiles with
            // offsets the font bytes do not have.
            if (bPomeranjeSvihKarakteraFonta)
            {
                dialogResult = MessageBox.Show(sApplyCharacterShiftingText, sApplyCharacterShiftingCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                if (dialogResult == DialogResult.Yes)
                {
                    // refreshovati sve karaktere odnsono ponovo procitati
                    bPromenaFonta = true;
                    // bPromenaFonta is set before PrihvatiPomeranjeFonta runs, and the offsets are
                    // zeroed only after it, so the shift is applied with the current offsets and
                    // not drawn a second time.
                    PrihvatiPomeranjeFonta();

                    // resetovati pomeranje karaktera na 0
                    iHorizontalaTrenutno = 0;
                    iVertikalaTrenutno = 0;

                    bPomeranjeSvihKarakteraFonta = false;
                }
                else
                {
                    // resctovati sve karaktere na platformi - CRTANJE KARAKTERA SA PODRAZUMEVANIM POZICIJAMA
                    bPomeranjeSvihKarakteraFonta = false;
                    iHorizontalaTrenutno = 0;
                    iVertikalaTrenutno = 0;
                    // Declining redraws the first panel with zero offsets so the tiles show the
                    // font bytes as stored.
                    CrtajDNTFont(iVertikalaTrenutno, iHorizontalaTrenutno);
                }
            }

            // Focus moves to the first panel before the font switch below.
            flpKarakteri.Focus();

            // IZMENA KARAKTERA SA JEDNOG FONTA DOVODI PRVO DO RESETOVANJA STR-a ZA DRUGI FONT
            // POSTO SE POSMATRAJU KAO JEDINSTVEN FONT
            if (bFont1 == false)
            {
                // Switching from font 2 empties the second font's copy buffer first, and bFont1 is
                // set before DodajTrenutniKarakteruCopyBuffer so that the current character is
                // read from font 1.
                OcistiCopyBuffer2();
                bFont1 = true;

                DodajTrenutniKarakteruCopyBuffer();
            }
            else
            {
                bFont1 = true;
            }

            // KARAKTER SA FONTA 1 JE IZMENJEN => IZMENJEN KARAKTER SE UPISUJE U FONT
            if (bDimenzijePromena && iRbrKaraktera >= 32)
            {
                // upis samo ovog karaktera u font
                UpisiKarakteruFont(iRbrKaraktera);
                // bDimenzijePromena means the pixel editor holds a loaded character; it is written
                // into the font and its tile redrawn before the editor is reloaded with the
                // clicked one, or the edit would be lost.
                CrtajKarakterDNTFont(iRbrKaraktera);
            }

            // bool je vracen u FALSE
            bDimenzijePromena = false;

            // SourceControl is the tile part that was right-clicked; the checks below walk up to
            // its FontKarakter.
            ContextMenuStrip mnuItem = (ContextMenuStrip)sender;
            Control SourceCtrl = mnuItem.SourceControl;

            PictureBox pb = new PictureBox();
            FlowLayoutPanel flp = new FlowLayoutPanel();
            FontKarakter fontk = new FontKarakter();
            Label lb = new Label();

            // Types are compared exactly; the new controls above serve only as type samples for
            // these tests. A picture box or label sits in the tile's inner FlowLayoutPanel, whose
            // parent is the tile.
            if (SourceCtrl.GetType() == pb.GetType())
            {
                pb = (PictureBox)SourceCtrl;

                flp = (FlowLayoutPanel)pb.Parent;

                fontk = (FontKarakter)flp.Parent;
            }
            else if (SourceCtrl.GetType() == lb.GetType())
            {
                lb = (Label)SourceCtrl;

                flp = (FlowLayoutPanel)lb.Parent;

                fontk = (FontKarakter)flp.Parent;
            }
            else if (SourceCtrl.GetType() == flp.GetType())
            {
                flp = (FlowLayoutPanel)SourceCtrl;

                fontk = (FontKarakter)flp.Parent;
            }
            else
            {
                // Any other source is taken to be the tile itself; pb is set to its picture box
                // for that case.
                fontk = (FontKarakter)SourceCtrl;
                pb = (PictureBox)fontk.pbKarakter;
            }

            // The tile's position gives the code, e.g. the tile at index 33 is character 65.
            int iRedniBrojNovogKaraktera = flpKarakteri.Controls.GetChildIndex(fontk) + 32;

            // Tiles beyond the last stored character are ignored, so no copy or editor state is
            // built for glyphs the font bytes do not hold.
            if (iRedniBrojNovogKaraktera <= iPoslednjiKarakter)
            {
                // shift nije pritisnut
                // SELECTING/DESELECTING SINGLE ITEMS
                if (IsKeyPressed(Keys.ShiftKey) == false)
                {
                    // ispitati da li ovaj karakter postoji vec u copy listi
                    bool bVecSeNalazi = false;
                    int i;

                    // Right-clicking a character that is already selected keeps the whole current
                    // selection, so a multi-character range survives opening the menu on one of
                    // its members.
                    for (i = 0; i < karakterCopyBuffer.Count; i++)
                    {
                        // CLICK POSTOJECI => POVRATI U PODRAZUMEVANO
                        if (karakterCopyBuffer[i].RedniBroj == iRedniBrojNovogKaraktera)
                        {
                            bVecSeNalazi = true;
                        }
                    }

                    // A character not yet selected replaces the selection: the other tiles lose
                    // their highlight and the buffer is cleared.
                    if (bVecSeNalazi == false)
                    {
                        // DESELECTING PREVIOUS
                        for (i = 0; i < karakterCopyBuffer.Count; i++)
                        {
                            if (karakterCopyBuffer[i].RedniBroj != iRedniBrojNovogKaraktera)
                            {
                                FontKarakter fontb_old = (FontKarakter)flpKarakteri.Controls[karakterCopyBuffer[i].RedniBroj - 32];
                                fontb_old.BorderStyle = BorderStyle.FixedSingle;
                                fontb_old.flpPodloga.BackColor = SystemColors.Control;
                            }
                        }

                        // CLEAR CLIPBOARD
                        karakterCopyBuffer.Clear();

                        // Each buffer entry is a snapshot: width, bytes and proportional flag are
                        // read now, so later edits to the font do not change what will be pasted.
                        KarakterCopy ksa = new KarakterCopy();
                        ksa.RedniBroj = flpKarakteri.Controls.GetChildIndex(fontk) + 32;
                        ksa.Visina = iVisinaFonta;
                        ksa.Sirina = SirinaKaraktera(ksa.RedniBroj);
                        ksa.KarakterBajtovi = BajtoviKaraktera(ksa.RedniBroj);
                        ksa.Proporcionalan = cbProporcionalan.Checked;
                        karakterCopyBuffer.Add(ksa);

                        // The sunken border and grey background mark a tile as selected; resetting
                        // to a single border and Control color removes that mark.
                        fontk.BorderStyle = BorderStyle.Fixed3D;
                        fontk.flpPodloga.BackColor = SystemColors.GrayText;
                    }



                }
                else // shift je pritisnut
                {
                    // DESELECTING PREVIOUS
                    for (int p = 0; p < karakterCopyBuffer.Count; p++)
                    {
                        // With Shift, the anchor is the previously selected character
                        // iRbrKaraktera; every other buffered tile loses its highlight before the
                        // range is rebuilt.
                        if (karakterCopyBuffer[p].RedniBroj != iRbrKaraktera)
                        {
                            FontKarakter fontr_old = (FontKarakter)flpKarakteri.Controls[karakterCopyBuffer[p].RedniBroj - 32];
                            fontr_old.BorderStyle = BorderStyle.FixedSingle;
                            fontr_old.flpPodloga.BackColor = SystemColors.Control;
                        }
                    }

                    // The buffer is rebuilt from scratch as the inclusive range between the anchor
                    // and the clicked code.
                    karakterCopyBuffer.Clear();

                    // SELECTING RANGE - SELECTIM KARAKTERE OD POSLEDNJE IZABRANOG, DO SADA IZABRANOG
                    if (iRedniBrojNovogKaraktera > iRbrKaraktera)
                    {
                        // Math.Max keeps the range start at 32 when the anchor is below the first
                        // tile. With anchor 40 and a click on 43 the buffer gets 40, 41, 42, 43,
                        // and tiles 41 to 43 are highlighted.
                        for (int iRedni = Math.Max(iRbrKaraktera, 32); iRedni <= iRedniBrojNovogKaraktera; iRedni++)
                        {
                            KarakterCopy ksr = new KarakterCopy();
                            ksr.RedniBroj = iRedni;
                            ksr.Visina = iVisinaFonta;
                            ksr.Sirina = SirinaKaraktera(iRedni);
                            ksr.KarakterBajtovi = BajtoviKaraktera(iRedni);
                            ksr.Proporcionalan = cbProporcionalan.Checked;
                            karakterCopyBuffer.Add(ksr);

                            // The anchor's tile is skipped here; its highlight comes from when it
                            // was selected.
                            if (iRedni > iRbrKaraktera)
                            {
                                FontKarakter fontr_new = (FontKarakter)flpKarakteri.Controls[iRedni - 32];
                                fontr_new.BorderStyle = BorderStyle.Fixed3D;
                                fontr_new.flpPodloga.BackColor = SystemColors.GrayText;
                            }
                        }
                    }
                    else
                    {
                        // Clicking below the anchor builds the range upward from the clicked code,
                        // so the buffer stays in ascending code order either way.
                        for (int iRedni = iRedniBrojNovogKaraktera; iRedni <= iRbrKaraktera; iRedni++)
                        {
                            KarakterCopy ksr = new KarakterCopy();
                            ksr.RedniBroj = iRedni;
                            ksr.Visina = iVisinaFonta;
                            ksr.Sirina = SirinaKaraktera(iRedni);
                            ksr.KarakterBajtovi = BajtoviKaraktera(iRedni);
                            ksr.Proporcionalan = cbProporcionalan.Checked;
                            karakterCopyBuffer.Add(ksr);

                            // The anchor is again skipped, so only tiles strictly below it get a
                            // new highlight.
                            if (iRedni < iRbrKaraktera)
                            {
                                FontKarakter fontr_new = (FontKarakter)flpKarakteri.Controls[iRedni - 32];
                                fontr_new.BorderStyle = BorderStyle.Fixed3D;
                                fontr_new.flpPodloga.BackColor = SystemColors.GrayText;
                            }
                        }
                    }

                }


                // selektovan(FIXED/DEEP) item je item koji se poslednji klika
                fkPoslednji = fontk;

                // iRbrKaraktera is replaced by the clicked code only after the buffer is built,
                // because the Shift branch needs the old value as its anchor.
                Encoding encoding = Encoding.GetEncoding(iFontEncodings[iRbrFonta]);
                byte[] bajta = new byte[] { 0 };
                string s = null;
                // From here on iRbrKaraktera is both the character the editor holds and the anchor
                // for the next Shift selection.
                iRbrKaraktera = flpKarakteri.Controls.GetChildIndex(fontk) + 32;
                if (iFontEncodings[iRbrFonta] == 1256 && iRbrKaraktera >= 128)
                {
                    bajta = new byte[] { (byte)iRbrKaraktera, 0xfe };
                    s = Encoding.Unicode.GetString(bajta);
                }
                else
                {
                    bajta[0] = (byte)iRbrKaraktera;
                    s = encoding.GetString(bajta);
                }

                // Width and height are reloaded for the clicked character and pushed to the
                // numeric controls that show the glyph size.
                iSirinaFonta = 0;
                iVisinaFonta = (int)bFontBajtovi[iRbrFonta][1];
                numVisinaFonta.Value = (decimal)iVisinaFonta;
                if (bFontBajtovi[iRbrFonta][0] > 0 & bFontBajtovi[iRbrFonta][0] < 128)
                {
                    iSirinaFonta = (int)bFontBajtovi[iRbrFonta][0];
                    numSirinaFonta.Value = (decimal)iSirinaFonta;

                    flpKarakteri.Select();
                    // FORCING SCROLLABLE PANEL TO SCROLL TO THE SELECTED ITEM
                    // IF THE ITEM IS NOT VISIBLE ON PANEL

                    // deljenje sa 8 ukoliko je sirina fonta veca od 8 => na primer 9. 9/8 = 1.125 => Floor => 1 + 1 = 2 => 2Bajtova
                    int iBajtovaHor = (bFontBajtovi[iRbrFonta][0] - 1) / 8 + 1;
                    // (w - 1) / 8 + 1 is ceil(w / 8) in integer arithmetic. If the glyph would end
                    // past the array, the editor falls back to character 32.
                    if (2 + (iRbrKaraktera - 31) * iVisinaFonta * iBajtovaHor > bFontBajtovi[iRbrFonta].Length)
                    {
                        iRbrKaraktera = 32;
                        bajta[0] = 32;
                        s = encoding.GetString(bajta);
                    }

                }
                else
                {
                    int iSirinaFontaUBajtovima = 1; // MONO 1 BAJT ZA FONT
                    if (bFontBajtovi[iRbrFonta][0] >= 128)
                    {
                        iSirinaFontaUBajtovima = bFontBajtovi[iRbrFonta][0] - 128 + 1; // MONO 2BAJTA I VISE ZA FONT
                    }

                    // The whole glyph, width byte included, must fit; then that character's own
                    // width becomes the editor width.
                    if ((2 + (iRbrKaraktera - 31) * (iVisinaFonta * iSirinaFontaUBajtovima + 1)) <= bFontBajtovi[iRbrFonta].Length)
                    {
                        iSirinaFonta = (int)bFontBajtovi[iRbrFonta][(iRbrKaraktera - 32) * (iVisinaFonta * iSirinaFontaUBajtovima + 1) + 2 + iVisinaFonta * iSirinaFontaUBajtovima];
                        numSirinaFonta.Value = (decimal)iSirinaFonta;

                        flpKarakteri.Select();
                    }
                    else
                    {
                        // In the fallback the width comes from character 32's width byte, right
                        // after its rows at offset 2 + height * bytes per row.
                        iSirinaFonta = (int)bFontBajtovi[iRbrFonta][2 + iVisinaFonta * iSirinaFontaUBajtovima];
                        iRbrKaraktera = 32;
                        bajta[0] = 32;
                        s = encoding.GetString(bajta);
                    }
                }
                // The flag tells the next menu opening that the editor holds a character to write
                // back with UpisiKarakteruFont.
                bDimenzijePromena = true;
                iVisinaDispleja = iVisinaFonta;
                iSirinaDispleja = iSirinaFonta;
                // The pixel grid is resized to the glyph, indexed [row, column]; each cell gets
                // new empty color and layer lists, so nothing carries over from the previous
                // character.
                displaypixel = new DisplayPixel[iVisinaDispleja, iSirinaDispleja];
                for (int iRbrSirina = 0; iRbrSirina < iSirinaDispleja; iRbrSirina++)
                {
                    for (int iRbrVisina = 0; iRbrVisina < iVisinaDispleja; iRbrVisina++)
                    {
                        displaypixel[iRbrVisina, iRbrSirina].Boje = new List<Byte[]>();
                        displaypixel[iRbrVisina, iRbrSirina].Layers = new List<bool>();
                    }
                }
                // The editor image is cleared before the new character is drawn at offset 0, 0.
                PraznaSlika();
                CrtajKarakter(s, 0, 0);
            }
        }


        // copy buffer stuff
        public class KarakterCopy
        {
            /// <summary>
            /// KarakterCopy is one copy-buffer entry: the code, glyph height and width, the bytes
            /// from BajtoviKaraktera (ending in the width byte when the font stores per-character
            /// widths) and the cbProporcionalan state when it was taken.
            /// </summary>
            public int RedniBroj { set; get; }
            public int Visina { set; get; }
            public int Sirina { set; get; }
            public byte[] KarakterBajtovi { set; get; }
            public bool Proporcionalan { set; get; }
        }
    }
}
