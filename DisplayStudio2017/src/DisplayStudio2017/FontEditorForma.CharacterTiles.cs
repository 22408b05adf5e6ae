/*
 * Builds and shows the 224 character tiles (codes 32 to 255) of two side-by-side font editor
 * panels, either by rendering a Windows font through GDI+ or by reading glyphs from a stored byte
 * array. Each font in bFontBajtovi is a 2-byte header, 224 glyph blocks and a 2-byte encoding
 * trailer. In the header, byte 0 is a fixed width from 1 to 127, or 0 or 128 plus bytes-per-row
 * minus one for the per-glyph-width layout, and byte 1 is the height. iFontEncodings holds each
 * font's encoding at the same index. Methods without a suffix serve panel 1 through iRbrFonta,
 * grafika and iRazmak; those ending in 2 serve panel 2 through iRbrFonta2, grafika2 and iRazmak2,
 * and both share the same lists.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    public partial class FontEditorForma : System.Windows.Forms.Form
    {
        /// <summary>
        /// Lets the user pick a Windows font and then an encoding, and on confirmation adds it to
        /// panel 2 as a new font. The encoding dialog gets this form as forma and a copy of the
        /// items of cmbFontEncodings2, with the first one preselected. The encoding actually
        /// rendered is whatever iOdabraniFontEnkoding holds when that dialog closes with OK.
        /// ZapamtiFont2 runs on every path, also after either dialog is cancelled.
        /// </summary>
        private void CrtajWindowsFont2(int iVertikala, int iHorizontala)
        {
            fontDialog1.Font = fontTrenutni;
            // The character set cannot be changed in the font dialog; it is chosen in the encoding
            // dialog that follows.
            fontDialog1.AllowScriptChange = false;
            if (fontDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                FontEncodingDialog feDialog= new FontEncodingDialog();
                feDialog.forma = this;
                for (int i = 0; i < cmbFontEncodings2.Items.Count; i++)
                {
                    feDialog.cmbFontEncodings.Items.Add(cmbFontEncodings2.Items[i]);
                }
                if (feDialog.cmbFontEncodings.Items.Count > 0)
                {
                    feDialog.cmbFontEncodings.SelectedIndex = 0;
                }
                if (feDialog.ShowDialog() == DialogResult.OK)
                {
                    // fontTrenutni is replaced only once both dialogs are confirmed, so cancelling
                    // the encoding dialog keeps the previous font even though fontDialog1 already
                    // holds the new one.
                    fontTrenutni = fontDialog1.Font;
                    cmbFont.Items.Add(fontTrenutni.Name);
                    cmbFont2.Items.Add(fontTrenutni.Name);
                    // The file name is the new combo index padded to three digits followed by the
                    // font name, so the fourth entry (index 3) of a font named Name becomes
                    // 003Name.dnt.
                    sFontovi.Add((cmbFont2.Items.Count - 1).ToString().PadLeft(3, '0') + fontTrenutni.Name + ".dnt");
                    // The combo index is later used by the DNT methods as the index into
                    // bFontBajtovi and iFontEncodings, which the next call appends to, so those
                    // lists must hold exactly as many entries as cmbFont2 has items minus this new
                    // one.
                    iRbrFonta2 = cmbFont2.Items.Count - 1;
                    CrtajKaraktereWindowsFont2(iVertikala, iHorizontala, iOdabraniFontEnkoding);
                    cmbFont2.SelectedIndex = iRbrFonta2;
                    // Previews tile 0, code 32, after the whole panel has been rendered.
                    PrikaziKarakterPreview2(flpKarakteri2.Controls[0]);
                }
            }

            ZapamtiFont2();
        }

        /// <summary>
        /// Renders every tile of panel 1 from the Windows font fontTrenutni in the given encoding,
        /// and registers a new byte array for it in bFontBajtovi and iFontEncodings; only the
        /// header and trailer of that array are written here. A first pass measures all glyphs to
        /// size the array. A second pass gives each tile a bitmap scaled by iRazmak and calls
        /// CrtajTekstPanel with the glyph text, false and the two offsets. Before that call it
        /// leaves iSirinaFonta, iVisinaFonta and grafika set for the glyph.
        /// </summary>
        private void CrtajKaraktereWindowsFont(int iVertikala, int iHorizontala, int iEnkoding)
        {
            grafika = null;
            System.Text.Encoding enkoding;
            // Four values are mapped to ISO 8859 encodings by name; any other value is passed to
            // Encoding.GetEncoding as a code page number, which throws if the platform does not
            // know it.
            if (iEnkoding == 1259)
            {
                enkoding = System.Text.Encoding.GetEncoding("iso-8859-3");
            }
            else if (iEnkoding == 1260)
            {
                enkoding = System.Text.Encoding.GetEncoding("iso-8859-2");
            }
            else if (iEnkoding == 1261)
            {
                enkoding = System.Text.Encoding.GetEncoding("iso-8859-1");
            }
            else if (iEnkoding == 1262)
            {
                enkoding = System.Text.Encoding.GetEncoding("iso-8859-5");
            }
            else
            {
                enkoding = System.Text.Encoding.GetEncoding(iEnkoding);
            }
            byte[] niz = new byte[1];
            string sKarakter = null;
            iWindowsVisinaFonta = 0;
            iWindowsSirinaFonta = 0;

            // Single bytes 32 to 255 are decoded one at a time, giving the 224 characters the
            // array reserves blocks for.
            for (int i = 32; i < 256; i++)
            {
                niz[0] = (byte)i;
                sKarakter = enkoding.GetString(niz);

                // A 1×1 bitmap is enough here because MeasureString needs only a Graphics, not a
                // surface the size of the glyph.
                Bitmap pbMerenje = new Bitmap(1, 1);
                grafika = Graphics.FromImage(pbMerenje);
                SizeF velicina = grafika.MeasureString(sKarakter, fontTrenutni);
                // The height and width fields are reset before the loop, so they keep the largest
                // size measured in this call. That maximum across all 224 glyphs sets the cell size
                // of the byte array.
                if ((int)Math.Ceiling(velicina.Height) > iWindowsVisinaFonta)
                {
                    iWindowsVisinaFonta = (int)Math.Ceiling(velicina.Height);
                }
                if ((int)Math.Ceiling(velicina.Width) > iWindowsSirinaFonta)
                {
                    iWindowsSirinaFonta = (int)Math.Ceiling(velicina.Width);
                }
            }

            // Rounds the widest width up to whole bytes: a width of 12 gives (12 - 1) / 8 + 1 = 2
            // bytes per row, and a width of 8 gives 1.
            int iBajtovaPoRedu = (iWindowsSirinaFonta - 1) / 8 + 1;
            // Header, then 224 blocks of bitmap rows plus one width byte, then the encoding
            // trailer; for width 12 and height 16 that is 2 + 224 * 33 + 2 = 7396 bytes.
            byte[] bFont = new byte[2 + 224 * (iBajtovaPoRedu * iWindowsVisinaFonta + 1) + 2];
            // Widths up to 8 leave byte 0 at 0, which the DNT readers treat as the per-glyph-width
            // layout with one byte per row. Wider fonts store 128 plus bytes per row minus one, so
            // 2 bytes per row gives 129. A value from 1 to 127, meaning a fixed-width font, is
            // never written here.
            if (iWindowsSirinaFonta > 8)
            {
                bFont[0] = (byte)(128 + iBajtovaPoRedu - 1);
            }
            bFont[1] = (byte)iWindowsVisinaFonta;
            // upisuje se podatak o codepage-u u poslednja dva bajta earay-ja
            bFont[bFont.Length - 2] = (byte)(iEnkoding / 256);
            // The encoding is split high byte first, so 1259 is stored as 4 followed by 235.
            bFont[bFont.Length - 1] = (byte)(iEnkoding % 256);
            // Appending to both lists together keeps a font's bytes and its encoding at the same
            // index.
            bFontBajtovi.Add(bFont);
            iFontEncodings.Add(iEnkoding);

            for (int iRb = 32; iRb < 256; iRb++)
            {
                // Updated for each glyph, so after the loop it holds 255.
                iRbrKaraktera = iRb;
                niz[0] = (byte)(iRb);
                // Tile for code iRb is at index iRb - 32 because DodajObjekte added the tiles in
                // code order starting at 32.
                FontKarakter fk = (FontKarakter)flpKarakteri.Controls[iRb - 32];
                System.Windows.Forms.PictureBox pb = fk.pbKarakter;
                // The label shows the code in decimal and as two hex digits, for example 65
                // (0x41).
                fk.lRedniBroj.Text = (iRb).ToString() + " (0x" + (iRb).ToString("X2") + ")";
                // This panel-sized bitmap only supplies a Graphics for measuring; it is replaced a
                // few lines below.
                pb.Image = new Bitmap(pb.Width, pb.Height);
                grafika = Graphics.FromImage(pb.Image);

                sKarakter = enkoding.GetString(niz);

                fk.lKarakter.Text = sKarakter;

                SizeF s;
                s = grafika.MeasureString(sKarakter, fontTrenutni);
                // Some characters (the soft hyphen, 173) can measure 0 wide, and a bitmap needs a
                // width of at least 1.
                s.Width = Math.Max(s.Width, 1);
                RectangleF r = new RectangleF(new PointF(0, 0), s);
                // Rectangle.Round rounds the measured size to whole pixels (7.4 becomes 7, 7.6
                // becomes 8), and the bitmap is that size multiplied by iRazmak, the panel 1
                // scale.
                pb.Image = new Bitmap(Rectangle.Round(r).Width * iRazmak, Rectangle.Round(r).Height * iRazmak);

                // Rounded per-glyph size kept in the shared fields; it can be one pixel below the
                // header maxima, which use the ceiling (7.4 gives 7 here but 8 there).
                iSirinaFonta = Rectangle.Round(r).Width;
                iVisinaFonta = Rectangle.Round(r).Height;
                grafika = Graphics.FromImage(pb.Image);
                CrtajTekstPanel(sKarakter,false, iVertikala, iHorizontala);
            }
            // All 224 codes have been drawn, so the last-character control is set to the top code.
            numPoslednjiKarakter.Value = 255;
        }

        /// <summary>
        /// Same two-pass process as CrtajKaraktereWindowsFont, but for panel 2. It writes
        /// iWindowsVisinaFonta2, iWindowsSirinaFonta2, iRbrKaraktera2, iSirinaFonta2, iVisinaFonta2
        /// and grafika2, scales by iRazmak2 and draws through CrtajTekstPanel2 into the tiles of
        /// flpKarakteri2. It appends to the same shared bFontBajtovi and iFontEncodings lists as
        /// panel 1.
        /// </summary>
        private void CrtajKaraktereWindowsFont2(int iVertikala, int iHorizontala, int iEnkoding)
        {
            // grafika2 is replaced for every glyph, so after the method it refers to the last
            // tile's bitmap.
            grafika2 = null;
            System.Text.Encoding enkoding;
            if (iEnkoding == 1259)
            {
                enkoding = System.Text.Encoding.GetEncoding("iso-8859-3");
            }
            else if (iEnkoding == 1260)
            {
                enkoding = System.Text.Encoding.GetEncoding("iso-8859-2");
            }
            else if (iEnkoding == 1261)
            {
                enkoding = System.Text.Encoding.GetEncoding("iso-8859-1");
            }
            else if (iEnkoding == 1262)
            {
                enkoding = System.Text.Encoding.GetEncoding("iso-8859-5");
            }
            else
            {
                enkoding = System.Text.Encoding.GetEncoding(iEnkoding);
            }
            byte[] niz = new byte[1];
            string sKarakter = null;
            iWindowsVisinaFonta2 = 0;
            iWindowsSirinaFonta2 = 0;

            for (int i = 32; i < 256; i++)
            {
                niz[0] = (byte)i;
                sKarakter = enkoding.GetString(niz);

                Bitmap pbMerenje = new Bitmap(1, 1);
                grafika2 = Graphics.FromImage(pbMerenje);
                SizeF velicina = grafika2.MeasureString(sKarakter, fontTrenutni);
                // Same maximum tracking as for panel 1: the largest ceiling-rounded height and
                // width over all 224 glyphs.
                if ((int)Math.Ceiling(velicina.Height) > iWindowsVisinaFonta2)
                {
                    iWindowsVisinaFonta2 = (int)Math.Ceiling(velicina.Height);
                }
                if ((int)Math.Ceiling(velicina.Width) > iWindowsSirinaFonta2)
                {
                    iWindowsSirinaFonta2 = (int)Math.Ceiling(velicina.Width);
                }
            }

            int iBajtovaPoRedu = (iWindowsSirinaFonta2 - 1) / 8 + 1;
            // Same header, block and trailer layout as in CrtajKaraktereWindowsFont, so a width of
            // 8 or less leaves byte 0 at 0.
            byte[] bFont = new byte[2 + 224 * (iBajtovaPoRedu * iWindowsVisinaFonta2 + 1) + 2];
            if (iWindowsSirinaFonta2 > 8)
            {
                bFont[0] = (byte)(128 + iBajtovaPoRedu - 1);
            }
            bFont[1] = (byte)iWindowsVisinaFonta2;
            bFont[bFont.Length - 2] = (byte)(iEnkoding / 256);
            bFont[bFont.Length - 1] = (byte)(iEnkoding % 256);
            bFontBajtovi.Add(bFont);
            iFontEncodings.Add(iEnkoding);

            for (int iRb = 32; iRb < 256; iRb++)
            {
                iRbrKaraktera2 = iRb;
                niz[0] = (byte)(iRb);
                FontKarakter fk = (FontKarakter)flpKarakteri2.Controls[iRb - 32];
                System.Windows.Forms.PictureBox pb = fk.pbKarakter;
                fk.lRedniBroj.Text = (iRb).ToString() + " (0x" + (iRb).ToString("X2") + ")";
                pb.Image = new Bitmap(pb.Width, pb.Height);
                grafika2 = Graphics.FromImage(pb.Image);

                sKarakter = enkoding.GetString(niz);

                fk.lKarakter.Text = sKarakter;

                SizeF s;
                s = grafika2.MeasureString(sKarakter, fontTrenutni);
                // A glyph that measures 0 wide still gets a bitmap at least iRazmak2 pixels wide.
                s.Width = Math.Max(s.Width, 1);
                RectangleF r = new RectangleF(new PointF(0, 0), s);
                pb.Image = new Bitmap(Rectangle.Round(r).Width * iRazmak2, Rectangle.Round(r).Height * iRazmak2);

                iSirinaFonta2 = Rectangle.Round(r).Width;
                iVisinaFonta2 = Rectangle.Round(r).Height;
                grafika2 = Graphics.FromImage(pb.Image);

                CrtajTekstPanel2(sKarakter, false, iVertikala, iHorizontala);
            }
            // All 224 codes of panel 2 have been drawn, so its last-character control is set to
            // 255.
            numPoslednjiKarakter2.Value = 255;
        }

        /// <summary>
        /// Redraws the one tile of panel 1 for a single code from the stored bytes of font
        /// iRbrFonta. The code must be 32 to 255, because it is used both as the tile index (code -
        /// 32) and as the byte decoded for the label.
        /// </summary>
        private void CrtajKarakterDNTFont(int iRedniBrojKaraktera)
        {
            grafika = null;

            System.Text.Encoding enkoding;
            if (iFontEncodings[iRbrFonta] == 1259)
            {
                enkoding = System.Text.Encoding.GetEncoding("iso-8859-3");
            }
            else if (iFontEncodings[iRbrFonta] == 1260)
            {
                enkoding = System.Text.Encoding.GetEncoding("iso-8859-2");
            }
            else if (iFontEncodings[iRbrFonta] == 1261)
            {
                enkoding = System.Text.Encoding.GetEncoding("iso-8859-1");
            }
            else if (iFontEncodings[iRbrFonta] == 1262)
            {
                enkoding = System.Text.Encoding.GetEncoding("iso-8859-5");
            }
            else
            {
                enkoding = System.Text.Encoding.GetEncoding(iFontEncodings[iRbrFonta]);
            }
            byte[] niz = new byte[1];
            string sKarakter = null;
            bool bProporcionalan = true;
            iSirinaFonta = 0;
            // Height comes from header byte 1. Width starts at 0 and is set either from byte 0 for
            // a fixed-width font or from the glyph's own width byte otherwise.
            iVisinaFonta = bFontBajtovi[iRbrFonta][1];
            // ako je font u nekom od windows encoding-a
            if (bFontBajtovi[iRbrFonta][0] > 0 & bFontBajtovi[iRbrFonta][0] < 128)
            {
                // A byte 0 from 1 to 127 is the common width of a fixed-width font; 0 or 128 and
                // above mean each glyph stores its own width.
                bProporcionalan = false;
                iSirinaFonta = bFontBajtovi[iRbrFonta][0];
            }
            niz[0] = (byte)iRedniBrojKaraktera;
            FontKarakter fk = (FontKarakter)flpKarakteri.Controls[iRedniBrojKaraktera - 32];
            System.Windows.Forms.PictureBox pb = fk.pbKarakter;
            // sirina karaktera za proporcionalne fontove, za NELO fontove se 
            // neki maximalni level uzme za sirinu tj. sirina bajta
            if (bProporcionalan)
            {
                // dodata promenljiva koja govori koliko ima bajtova u jednom redu
                int iBajtovaPoRedu = 1;
                if (bFontBajtovi[iRbrFonta][0] >= 128)
                {
                    // A byte 0 of 129 gives 129 - 128 + 1 = 2 bytes per row; a byte 0 of 0 keeps
                    // 1.
                    iBajtovaPoRedu = bFontBajtovi[iRbrFonta][0] - 128 + 1;
                }
                // The width byte is the last byte of the glyph's block. For height 16 and 2 bytes
                // per row each block has 33 bytes, so code 65 has its width at (65 - 32) * 33 + 2
                // + 32 = 1123. If that index lies past the array, the width stays 0.
                if ((iRedniBrojKaraktera - 32) * (iVisinaFonta * iBajtovaPoRedu + 1) + 2 + iVisinaFonta * iBajtovaPoRedu < bFontBajtovi[iRbrFonta].Length)
                {
                    iSirinaFonta = bFontBajtovi[iRbrFonta][(iRedniBrojKaraktera - 32) * (iVisinaFonta * iBajtovaPoRedu + 1) + 2 + iVisinaFonta * iBajtovaPoRedu];
                }
            }

            pb.Image = null;
            // A glyph with zero width or height is left without an image.
            sKarakter = enkoding.GetString(niz);

            fk.lKarakter.Text = sKarakter;

            if (iSirinaFonta > 0 & iVisinaFonta > 0)
            {
                // The bitmap is the glyph size multiplied by iRazmak, the scale set when the whole
                // panel was drawn; CrtajTekstPanel is called with true and zero offsets.
                pb.Image = new Bitmap(iSirinaFonta * iRazmak, iVisinaFonta * iRazmak);
                grafika = Graphics.FromImage(pb.Image);
                CrtajTekstPanel(sKarakter,true,0,0);
            }
        }

        /// <summary>
        /// Returns the pixel width of one code in the active font: bFont1 picks panel 1's
        /// iRbrFonta, otherwise panel 2's iRbrFonta2. It uses the same rules as the DNT draw
        /// methods: the header width for a fixed-width font, the glyph's own width byte otherwise,
        /// and 0 when that byte lies past the array. The locals iSirinaFonta and iVisinaFonta hide
        /// the fields of the same name, so no shared state changes.
        /// </summary>
        private int SirinaKaraktera(int iRedniBrojKaraktera)
        {
            int iIndexFonta = 0;
            if (bFont1)
            {
                iIndexFonta = iRbrFonta;
            }
            else
            {
                iIndexFonta = iRbrFonta2;
            }
            
            bool bProporcionalan = true;
            int iSirinaFonta = 0;
            int iVisinaFonta = bFontBajtovi[iIndexFonta][1];
            // ako je font u nekom od windows encoding-a
            if (bFontBajtovi[iIndexFonta][0] > 0 & bFontBajtovi[iIndexFonta][0] < 128)
            {
                bProporcionalan = false;
                iSirinaFonta = bFontBajtovi[iIndexFonta][0];
            }

            // sirina karaktera za proporcionalne fontove, za NELO fontove se 
            // neki maximalni level uzme za sirinu tj. sirina bajta
            if (bProporcionalan)
            {
                // dodata promenljiva koja govori koliko ima bajtova u jednom redu
                int iBajtovaPoRedu = 1;
                if (bFontBajtovi[iIndexFonta][0] >= 128)
                {
                    iBajtovaPoRedu = bFontBajtovi[iIndexFonta][0] - 128 + 1;
                }
                // Same index as in CrtajKarakterDNTFont: with one byte per row and height 8 each
                // block has 9 bytes, so code 33 has its width at 1 * 9 + 2 + 8 = 19.
                if ((iRedniBrojKaraktera - 32) * (iVisinaFonta * iBajtovaPoRedu + 1) + 2 + iVisinaFonta * iBajtovaPoRedu < bFontBajtovi[iIndexFonta].Length)
                {
                    iSirinaFonta = bFontBajtovi[iIndexFonta][(iRedniBrojKaraktera - 32) * (iVisinaFonta * iBajtovaPoRedu + 1) + 2 + iVisinaFonta * iBajtovaPoRedu];
                }
            }
            return iSirinaFonta;
        }

        /// <summary>
        /// Returns a new array holding one glyph's stored bytes from the active font. It returns
        /// null when the code is above the last defined character of that font, iPoslednjiKarakter
        /// or iPoslednjiKarakter2, which the DNT panel methods set. A fixed-width font gives height
        /// × bytes-per-row bitmap bytes. The other layout gives the same rows plus the glyph's
        /// width as an extra last byte.
        /// </summary>
        private byte[] BajtoviKaraktera(int iRedniBrojKaraktera)
        {
            bool bInicijalizovan = false;
            byte[] niz = null;
            if (bFont1)
            {
                // Only codes up to and including the last defined character return bytes. Any
                // other code returns null.
                if (iRedniBrojKaraktera <= iPoslednjiKarakter)
                {
                    bInicijalizovan = true;
                }
            }
            else
            {
                if (iRedniBrojKaraktera <= iPoslednjiKarakter2)
                {
                    bInicijalizovan = true;
                }
            }

            if (bInicijalizovan)
            {
                int iIndexFonta = 0;
                if (bFont1)
                {
                    iIndexFonta = iRbrFonta;
                }
                else
                {
                    iIndexFonta = iRbrFonta2;
                }
                // Byte 0 is read raw here: 1 to 127 is a fixed width, and any other value is
                // decoded as the per-glyph-width layout below.
                int iSirinaFonta = bFontBajtovi[iIndexFonta][0];
                int iVisinaFonta = bFontBajtovi[iIndexFonta][1];
                // ako je font u nekom od windows encoding-a
                if (iSirinaFonta > 0 & iSirinaFonta < 128)
                {
                    // Rows are rounded up to whole bytes, so width 6 gives 1 and width 12 gives 2.
                    // Fixed-width blocks have no width byte, so a glyph starts at (code - 32) *
                    // height * bytesPerRow + 2. For width 6 and height 8, code 65 starts at 33 * 8
                    // + 2 = 266.
                    int iBajtovaPoRedu = (int)Math.Ceiling((decimal)iSirinaFonta / 8m);
                    niz = new byte[(iVisinaFonta * iBajtovaPoRedu)];
                    for (int iPomeraj = 0; iPomeraj < iVisinaFonta; iPomeraj++)
                    {
                        // Rows that start past the end of the array stay zero in the result.
                        if ((iRedniBrojKaraktera - 32) * iVisinaFonta * iBajtovaPoRedu + 2 + iPomeraj * iBajtovaPoRedu < bFontBajtovi[iIndexFonta].Length)
                        {
                            for (int j = 0; j < iBajtovaPoRedu; j++)
                            {
                                niz[iPomeraj * iBajtovaPoRedu + j] = bFontBajtovi[iIndexFonta][(iRedniBrojKaraktera - 32) * iVisinaFonta * iBajtovaPoRedu + 2 + iPomeraj * iBajtovaPoRedu + j];
                            }
                        }
                    }
                }
                // ako je NELO font
                else
                {
                    int iPom = 1;
                    if (iSirinaFonta >= 128)
                    {
                        iPom = iSirinaFonta - 128 + 1;
                    }
                    // One extra element holds the width byte; for 2 bytes per row and height 16
                    // the result has 33 bytes, the same as one stored block.
                    niz = new byte[1 + (iVisinaFonta * iPom)];
                    // poslednji bajt predstavlja najveu sirinu fonta, pa se zenerise stavljanjem u niz
                    niz[niz.Length - 1] = bFontBajtovi[iIndexFonta][(iRedniBrojKaraktera - 32) * (iVisinaFonta * iPom + 1) + 2 + iVisinaFonta * iPom];
                    for (int iPomeraj = 0; iPomeraj < iVisinaFonta; iPomeraj++)
                    {
                        if ((iRedniBrojKaraktera - 32) * (iVisinaFonta * iPom + 1) + 2 + iPomeraj * iPom < bFontBajtovi[iIndexFonta].Length)
                        {
                            for (int j = 0; j < iPom; j++)
                            {
                                // Rows are copied from the block start (code - 32) * (height *
                                // bytesPerRow + 1) + 2; for code 65 with 33-byte blocks that is 33
                                // * 33 + 2 = 1091.
                                niz[iPomeraj * iPom + j] = bFontBajtovi[iIndexFonta][(iRedniBrojKaraktera - 32) * (iVisinaFonta * iPom + 1) + 2 + iPomeraj * iPom + j];
                            }
                        }
                    }
                }
            }
            
            return niz;
        }

        /// <summary>
        /// Panel 2 version of CrtajKarakterDNTFont: reads font iRbrFonta2, writes iSirinaFonta2,
        /// iVisinaFonta2 and grafika2, and draws into flpKarakteri2 at scale iRazmak2 through
        /// CrtajTekstPanel2.
        /// </summary>
        private void CrtajKarakterDNTFont2(int iRedniBrojKaraktera)
        {
            grafika2 = null;

            System.Text.Encoding enkoding;
            if (iFontEncodings[iRbrFonta2] == 1259)
            {
                enkoding = System.Text.Encoding.GetEncoding("iso-8859-3");
            }
            else if (iFontEncodings[iRbrFonta2] == 1260)
            {
                enkoding = System.Text.Encoding.GetEncoding("iso-8859-2");
            }
            else if (iFontEncodings[iRbrFonta2] == 1261)
            {
                enkoding = System.Text.Encoding.GetEncoding("iso-8859-1");
            }
            else if (iFontEncodings[iRbrFonta2] == 1262)
            {
                enkoding = System.Text.Encoding.GetEncoding("iso-8859-5");
            }
            else
            {
                enkoding = System.Text.Encoding.GetEncoding(iFontEncodings[iRbrFonta2]);
            }
            byte[] niz = new byte[1];
            string sKarakter = null;
            bool bProporcionalan = true;
            iSirinaFonta2 = 0;
            iVisinaFonta2 = bFontBajtovi[iRbrFonta2][1];
            // ako je font u nekom od windows encoding-a
            if (bFontBajtovi[iRbrFonta2][0] > 0 & bFontBajtovi[iRbrFonta2][0] < 128)
            {
                bProporcionalan = false;
                iSirinaFonta2 = bFontBajtovi[iRbrFonta2][0];
            }
            niz[0] = (byte)iRedniBrojKaraktera;
            FontKarakter fk = (FontKarakter)flpKarakteri2.Controls[iRedniBrojKaraktera - 32];
            System.Windows.Forms.PictureBox pb = fk.pbKarakter;
            // sirina karaktera za proporcionalne fontove, za NELO fontove se 
            // neki maximalni level uzme za sirinu tj. sirina bajta
            if (bProporcionalan)
            {
                // dodata promenljiva koja govori koliko ima bajtova u jednom redu
                int iBajtovaPoRedu = 1;
                if (bFontBajtovi[iRbrFonta2][0] >= 128)
                {
                    iBajtovaPoRedu = bFontBajtovi[iRbrFonta2][0] - 128 + 1;
                }
                // Width-byte index as in CrtajKarakterDNTFont; an index past the array leaves the
                // width at 0, so no image is drawn.
                if ((iRedniBrojKaraktera - 32) * (iVisinaFonta2 * iBajtovaPoRedu + 1) + 2 + iVisinaFonta2 * iBajtovaPoRedu < bFontBajtovi[iRbrFonta2].Length)
                {
                    iSirinaFonta2 = bFontBajtovi[iRbrFonta2][(iRedniBrojKaraktera - 32) * (iVisinaFonta2 * iBajtovaPoRedu + 1) + 2 + iVisinaFonta2 * iBajtovaPoRedu];
                }
            }

            pb.Image = null;
            sKarakter = enkoding.GetString(niz);

            fk.lKarakter.Text = sKarakter;

            if (iSirinaFonta2 > 0 & iVisinaFonta2 > 0)
            {
                pb.Image = new Bitmap(iSirinaFonta2 * iRazmak2, iVisinaFonta2 * iRazmak2);
                grafika2 = Graphics.FromImage(pb.Image);
                CrtajTekstPanel2(sKarakter,true,0,0);
            }
        }

        /// <summary>
        /// Redraws every tile of panel 1 from the stored font iRbrFonta and fills in the panel's
        /// font details. A first pass finds the last code whose whole block fits in the array and
        /// the widest glyph, then sets the proportional check box, the widest-character labels and
        /// numPoslednjiKarakter. A second pass takes the scale iRazmak from tile 32. It then draws
        /// each glyph that has a nonzero size through CrtajTekstPanel with the given offsets.
        /// </summary>
        private void CrtajKaraktereDNTFont(int iVertikala, int iHorizontala)
        {
            grafika = null;
            System.Text.Encoding enkoding;
            if (iFontEncodings[iRbrFonta] == 1259)
            {
                enkoding = System.Text.Encoding.GetEncoding("iso-8859-3");
            }
            else if (iFontEncodings[iRbrFonta] == 1260)
            {
                enkoding = System.Text.Encoding.GetEncoding("iso-8859-2");
            }
            else if (iFontEncodings[iRbrFonta] == 1261)
            {
                enkoding = System.Text.Encoding.GetEncoding("iso-8859-1");
            }
            else if (iFontEncodings[iRbrFonta] == 1262)
            {
                enkoding = System.Text.Encoding.GetEncoding("iso-8859-5");
            }
            else
            {
                enkoding = System.Text.Encoding.GetEncoding(iFontEncodings[iRbrFonta]);
            }
            byte[] niz = new byte[1];
            string sKarakter = null;
            bool bProporcionalan = true;
            iSirinaFonta = 0;
            iVisinaFonta = bFontBajtovi[iRbrFonta][1];
            // ako je font u nekom od windows encoding-a
            if (bFontBajtovi[iRbrFonta][0] > 0 & bFontBajtovi[iRbrFonta][0] < 128)
            {
                bProporcionalan = false;
                iSirinaFonta = bFontBajtovi[iRbrFonta][0];
            }
            // The check box only shows the layout read from byte 0; it is set here, not read.
            cbProporcionalan.Checked = bProporcionalan;
            // dodata promenljiva koja govori koliko ima bajtova u jednom redu
            int iBajtovaPoRedu = 1;
            if (bProporcionalan)
            {
                if (bFontBajtovi[iRbrFonta][0] >= 128)
                {
                    iBajtovaPoRedu = bFontBajtovi[iRbrFonta][0] - 128 + 1;
                }
            }
            else
            {
                // A fixed width of 10 gives ceil(10 / 8) = 2 bytes per row.
                iBajtovaPoRedu = (int)Math.Ceiling((decimal)bFontBajtovi[iRbrFonta][0] / 8m);
            }
            // racunanje najveeg karaktera i najvee sirine fonta
            iPoslednjiKarakter = 32;
            iSirinaNajsiregKaraktera = 0;
            iPozicijaNajsiregKaraktera = 0;
            // iPoslednjiKarakter starts at 32, so an array too short for any complete block still
            // reports code 32. Code iRb counts as present when (iRb - 31) whole blocks fit after
            // the 2-byte header, so with 33-byte blocks code 32 needs at least 35 bytes. The
            // trailer bytes are included in the length.
            for (int iRb = 32; iRb < 256; iRb++)
            {
                if (bProporcionalan)
                {
                    if ((iRb - 31) * (iVisinaFonta * iBajtovaPoRedu + 1) + 2 <= bFontBajtovi[iRbrFonta].Length)
                    {
                        iSirinaFonta = bFontBajtovi[iRbrFonta][(iRb - 32) * (iVisinaFonta * iBajtovaPoRedu + 1) + 2 + iVisinaFonta * iBajtovaPoRedu];
                        iPoslednjiKarakter = iRb;
                    }
                }
                else
                {
                    if ((iRb - 31) * iVisinaFonta * iBajtovaPoRedu + 2 <= bFontBajtovi[iRbrFonta].Length)
                    {
                        iPoslednjiKarakter = iRb;
                    }
                }
                // The strict comparison keeps the first of several equally wide glyphs. In a
                // fixed-width font iSirinaFonta keeps the header width, so the widest is that
                // width at code 32.
                if (iSirinaNajsiregKaraktera < iSirinaFonta)
                {
                    iSirinaNajsiregKaraktera = iSirinaFonta;
                    iPozicijaNajsiregKaraktera = iRb;
                }
            }
            // The widest code is decoded with the font's encoding to show the character itself; if
            // no glyph had a width, position 0 is decoded.
            byte[] bNaziv = new byte[] { (byte)(iPozicijaNajsiregKaraktera) };
            lWidestName.Text = enkoding.GetString(bNaziv);
            lWidestWidth.Text = iSirinaNajsiregKaraktera.ToString();
            lWidestPosition.Text = iPozicijaNajsiregKaraktera.ToString();
            numPoslednjiKarakter.Value = iPoslednjiKarakter;

            for (int iRb = 32; iRb < 256; iRb++)
            {
                niz[0] = (byte)(iRb);
                FontKarakter fk = (FontKarakter)flpKarakteri.Controls[iRb - 32];
                System.Windows.Forms.PictureBox pb = fk.pbKarakter;
                if (iRb == 32)
                {
                    // Scale is computed once, from tile 32's picture box, and reused for every
                    // tile; the divisions need a nonzero widest width and height. The fit is cut
                    // to 9/10 plus one for every 9: a fit of 10 gives iSirK 9, m 1 and iRazmak 10,
                    // and a fit of 5 gives iSirK 4, m 0 and iRazmak 4. A fit of 0 or 1 gives
                    // iRazmak 1, since iSirK is raised to 1 after m is taken.
                    int iMaxSirina = pb.Width / iSirinaNajsiregKaraktera;
                    int iMaxVisina = pb.Height / iVisinaFonta;
                    iRazmak = Math.Min(iMaxSirina, iMaxVisina);
                    double iSirKPom = (double)iRazmak * 9d / 10d;
                    iSirK = (int)Math.Floor(iSirKPom);
                    double iSirKPom2 = (double)iSirK / 9d;
                    int m = (int)Math.Floor(iSirKPom2);
                    if (iSirK == 0)
                    {
                        iSirK = 1;
                    }
                    iRazmak = iSirK + m;
                }

                fk.lRedniBroj.Text = (iRb).ToString() + " (0x" + (iRb).ToString("X2") + ")";
                // sirina karaktera za proporcionalne fontove, za NELO fontove se 
                // neki maximalni level uzme za sirinu tj. sirina bajta
                if (bProporcionalan)
                {
                    // Same block test as in the first pass; codes past the last complete block get
                    // width 0 and no image.
                    if ((iRb - 31) * (iVisinaFonta * iBajtovaPoRedu + 1) + 2 <= bFontBajtovi[iRbrFonta].Length)
                    {
                        iSirinaFonta = bFontBajtovi[iRbrFonta][(iRb - 32) * (iVisinaFonta * iBajtovaPoRedu + 1) + 2 + iVisinaFonta * iBajtovaPoRedu];
                    }
                    else
                    {
                        iSirinaFonta = 0;
                    }
                }
                else
                {
                    // A fixed-width glyph keeps the header width unless its block runs past the
                    // array. Once the width is set to 0 here it stays 0 for the following codes,
                    // whose blocks also lie past the end.
                    if ((iRb - 31) * iVisinaFonta * iBajtovaPoRedu + 2 > bFontBajtovi[iRbrFonta].Length)
                    {
                        iSirinaFonta = 0;
                    }
                }
                // Tiles that are not drawn keep their earlier label text, since lKarakter is only
                // set inside the draw branch.
                pb.Image = null;
                if (iSirinaFonta > 0 & iVisinaFonta > 0)
                {
                    pb.Image = new Bitmap(iSirinaFonta * iRazmak, iVisinaFonta * iRazmak);
                    grafika = Graphics.FromImage(pb.Image);
                    sKarakter = enkoding.GetString(niz);

                    fk.lKarakter.Text = sKarakter;
                    CrtajTekstPanel(sKarakter,true, iVertikala, iHorizontala);
                }

            }
        }

        /// <summary>
        /// Panel 2 version of CrtajKaraktereDNTFont. It works on iRbrFonta2 and the controls and
        /// fields ending in 2: the check box, the widest-character labels, numPoslednjiKarakter2,
        /// iRazmak2 and iSirK2. It draws through CrtajTekstPanel2.
        /// </summary>
        private void CrtajKaraktereDNTFont2(int iVertikala, int iHorizontala)
        {
            grafika2 = null;
            System.Text.Encoding enkoding;
            if (iFontEncodings[iRbrFonta2] == 1259)
            {
                enkoding = System.Text.Encoding.GetEncoding("iso-8859-3");
            }
            else if (iFontEncodings[iRbrFonta2] == 1260)
            {
                enkoding = System.Text.Encoding.GetEncoding("iso-8859-2");
            }
            else if (iFontEncodings[iRbrFonta2] == 1261)
            {
                enkoding = System.Text.Encoding.GetEncoding("iso-8859-1");
            }
            else if (iFontEncodings[iRbrFonta2] == 1262)
            {
                enkoding = System.Text.Encoding.GetEncoding("iso-8859-5");
            }
            else
            {
                enkoding = System.Text.Encoding.GetEncoding(iFontEncodings[iRbrFonta2]);
            }
            byte[] niz = new byte[1];
            string sKarakter = null;
            bool bProporcionalan = true;
            iSirinaFonta2 = 0;
            iVisinaFonta2 = bFontBajtovi[iRbrFonta2][1];
            // ako je font u nekom od windows encoding-a
            if (bFontBajtovi[iRbrFonta2][0] > 0 & bFontBajtovi[iRbrFonta2][0] < 128)
            {
                bProporcionalan = false;
                iSirinaFonta2 = bFontBajtovi[iRbrFonta2][0];
            }
            cbProporcionalan2.Checked = bProporcionalan;
            // dodata promenljiva koja govori koliko ima bajtova u jednom redu
            int iBajtovaPoRedu = 1;
            if (bProporcionalan)
            {
                if (bFontBajtovi[iRbrFonta2][0] >= 128)
                {
                    iBajtovaPoRedu = bFontBajtovi[iRbrFonta2][0] - 128 + 1;
                }
            }
            else
            {
                iBajtovaPoRedu = (int)Math.Ceiling((decimal)bFontBajtovi[iRbrFonta2][0] / 8m);
            }
            // racunanje najveeg karaktera i najvee sirine fonta
            iPoslednjiKarakter2 = 32;
            iSirinaNajsiregKaraktera2 = 0;
            iPozicijaNajsiregKaraktera2 = 0;
            for (int iRb = 32; iRb < 256; iRb++)
            {
                if (bProporcionalan)
                {
                    if ((iRb - 31) * (iVisinaFonta2 * iBajtovaPoRedu + 1) + 2 <= bFontBajtovi[iRbrFonta2].Length)
                    {
                        iSirinaFonta2 = bFontBajtovi[iRbrFonta2][(iRb - 32) * (iVisinaFonta2 * iBajtovaPoRedu + 1) + 2 + iVisinaFonta2 * iBajtovaPoRedu];
                        iPoslednjiKarakter2 = iRb;
                    }
                }
                else
                {
                    if ((iRb - 31) * iVisinaFonta2 * iBajtovaPoRedu + 2 <= bFontBajtovi[iRbrFonta2].Length)
                    {
                        iPoslednjiKarakter2 = iRb;
                    }
                }
                if (iSirinaNajsiregKaraktera2 < iSirinaFonta2)
                {
                    iSirinaNajsiregKaraktera2 = iSirinaFonta2;
                    iPozicijaNajsiregKaraktera2 = iRb;
                }
            }
            byte[] bNaziv = new byte[] { (byte)(iPozicijaNajsiregKaraktera2) };
            lWidestName2.Text = enkoding.GetString(bNaziv);
            lWidestWidth2.Text = iSirinaNajsiregKaraktera2.ToString();
            lWidestPosition2.Text = iPozicijaNajsiregKaraktera2.ToString();
            numPoslednjiKarakter2.Value = iPoslednjiKarakter2;

            for (int iRb = 32; iRb < 256; iRb++)
            {
                niz[0] = (byte)(iRb);
                FontKarakter fk = (FontKarakter)flpKarakteri2.Controls[iRb - 32];
                System.Windows.Forms.PictureBox pb = fk.pbKarakter;
                if (iRb == 32)
                {
                    // Same scale rule as panel 1, based on tile 32 of flpKarakteri2.
                    int iMaxSirina = pb.Width / iSirinaNajsiregKaraktera2;
                    int iMaxVisina = pb.Height / iVisinaFonta2;
                    iRazmak2 = Math.Min(iMaxSirina, iMaxVisina);
                    double iSirKPom = (double)iRazmak2 * 9d / 10d;
                    iSirK2 = (int)Math.Floor(iSirKPom);
                    double iSirKPom2 = (double)iSirK2 / 9d;
                    int m = (int)Math.Floor(iSirKPom2);
                    if (iSirK2 == 0)
                    {
                        iSirK2 = 1;
                    }
                    iRazmak2 = iSirK2 + m;
                }

                fk.lRedniBroj.Text = (iRb).ToString() + " (0x" + (iRb).ToString("X2") + ")";
                // sirina karaktera za proporcionalne fontove, za NELO fontove se 
                // neki maximalni level uzme za sirinu tj. sirina bajta
                if (bProporcionalan)
                {
                    if ((iRb - 31) * (iVisinaFonta2 * iBajtovaPoRedu + 1) + 2 <= bFontBajtovi[iRbrFonta2].Length)
                    {
                        iSirinaFonta2 = bFontBajtovi[iRbrFonta2][(iRb - 32) * (iVisinaFonta2 * iBajtovaPoRedu + 1) + 2 + iVisinaFonta2 * iBajtovaPoRedu];
                        // Unlike panel 1, the drawing pass also moves iPoslednjiKarakter2, and it
                        // ends on the same last complete block the first pass found.
                        iPoslednjiKarakter2 = iRb;
                    }
                    else
                    {
                        iSirinaFonta2 = 0;
                    }
                }
                else
                {
                    if ((iRb - 31) * iVisinaFonta2 * iBajtovaPoRedu + 2 > bFontBajtovi[iRbrFonta2].Length)
                    {
                        iSirinaFonta2 = 0;
                    }
                }
                pb.Image = null;
                if (iSirinaFonta2 > 0 & iVisinaFonta2 > 0)
                {
                    pb.Image = new Bitmap(iSirinaFonta2 * iRazmak2, iVisinaFonta2 * iRazmak2);
                    grafika2 = Graphics.FromImage(pb.Image);
                    sKarakter = enkoding.GetString(niz);

                    fk.lKarakter.Text = sKarakter;
                    CrtajTekstPanel2(sKarakter,true, iVertikala, iHorizontala);
                }

            }
        }

        // metoda koja dodaje objekte fk koji predstavljaju karaktere na panelu
        private void DodajObjekte()
        {
            // Creates the 224 tiles for codes 32 to 255 in order, which is what lets the draw
            // methods find code iRb at Controls[iRb - 32]; any control added to flpKarakteri
            // before them would shift that mapping. The picture, both labels, the inner panel and
            // the tile itself all get pb_Click, so a click anywhere on a tile reaches the same
            // handler.
            for (int iRb = 32; iRb < 256; iRb++)
            {
                FontKarakter fk = new FontKarakter();

                fk.Name = "fk" + iRb.ToString();
                fk.pbKarakter.Click += new EventHandler(this.pb_Click);
                fk.lKarakter.Click += new EventHandler(this.pb_Click);
                fk.lRedniBroj.Click += new EventHandler(this.pb_Click);
                fk.flpPodloga.Click += new EventHandler(this.pb_Click);
                fk.Click += new EventHandler(this.pb_Click);

                // Each tile's own context menu gets the panel 1 copy and paste handlers, captioned
                // from sCopyToolStripMenuItem and sPasteToolStripMenuItem.
                fk.cmsCopyPaste.Opening += new CancelEventHandler(this.cmsCopyPaste_Opening);
                fk.copyToolStripMenuItem.Click += new EventHandler(this.copyToolStripMenuItem_Click);
                fk.pasteToolStripMenuItem.Click += new EventHandler(this.pasteToolStripMenuItem_Click);

                // cim se aplicira postavljanje naziva karaktera nematnise prazan string
                // ovo je potrebno da bi se postavio prazan naziv kod dodavanja kontrole
                fk.lKarakter.Text = "";
                fk.lRedniBroj.Text = "";
                fk.copyToolStripMenuItem.Text = sCopyToolStripMenuItem;
                fk.pasteToolStripMenuItem.Text = sPasteToolStripMenuItem;
                flpKarakteri.Controls.Add(fk);
            }
        }

        // metoda koja dodaje objekte fk koji predstavljaju karaktere na panelu
        private void DodajObjekte2()
        {
            // Builds the same 224 tiles for flpKarakteri2, with the same index rule. They are
            // wired to pb2_Click and to the panel 2 menu-opening, copy and paste handlers, so each
            // panel routes to its own handlers.
            for (int iRb = 32; iRb < 256; iRb++)
            {
                FontKarakter fk = new FontKarakter();

                fk.Name = "fk" + iRb.ToString();
                fk.pbKarakter.Click += new EventHandler(this.pb2_Click);
                fk.lKarakter.Click += new EventHandler(this.pb2_Click);
                fk.lRedniBroj.Click += new EventHandler(this.pb2_Click);
                fk.flpPodloga.Click += new EventHandler(this.pb2_Click);
                fk.Click += new EventHandler(this.pb2_Click);

                fk.cmsCopyPaste.Opening += new CancelEventHandler(this.cmsCopyPaste2_Opening);
                fk.copyToolStripMenuItem.Click += new EventHandler(this.copyToolStripMenuItem2_Click);
                fk.pasteToolStripMenuItem.Click += new EventHandler(this.pasteToolStripMenuItem2_Click);

                // cim se aplicira postavljanje naziva karaktera nematnise prazan string
                // ovo je potrebno da bi se postavio prazan naziv kod dodavanja kontrole
                fk.lKarakter.Text = "";
                fk.lRedniBroj.Text = "";
                // The menu captions are the same strings as in panel 1.
                fk.copyToolStripMenuItem.Text = sCopyToolStripMenuItem;
                fk.pasteToolStripMenuItem.Text = sPasteToolStripMenuItem;
                flpKarakteri2.Controls.Add(fk);
            }
        }

    }
}
