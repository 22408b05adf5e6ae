/*
 * Selects characters in a grid of character cells, reads their sizes from the raw font bytes and
 * previews them, and draws single characters into an enlarged pixel-grid image on a panel. Font
 * data lives in bFontBajtovi. Byte 0 holds either a fixed width (1–127) or a row-byte code for
 * proportional fonts. Byte 1 holds the height, and one record per character follows, starting at
 * code 32. PrikaziKarakterPreview2 writes back pending edits, updates the copy selection in
 * karakterCopyBuffer, then rebuilds the pixel grid and hands the decoded character to
 * CrtajKarakter2. The CrtajTekstPanel methods rasterise through a 24-bit BMP in memory and blit
 * the enlarged result through GDI.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using JockerSoft.Media;


namespace DisplayStudio2011
{
    public partial class FontEditorForma : Form
    {
        /// <summary>
        /// Takes the sender from any part of a character cell in flpKarakteri2, makes that cell the
        /// current character and the copy selection, loads its size into the numeric controls and
        /// redraws the second pixel grid.
        /// </summary>
        private void PrikaziKarakterPreview2(object sender)
        {
            // Saves the previous character before switching. bDimenzijePromena2 is set true only
            // after a character has been loaded further down, so any edits are written back to
            // iRbrKaraktera2 and redrawn before the selection moves.
            if (bDimenzijePromena2 && iRbrKaraktera2 >= 32)
            {
                UpisiKarakteruFont2(iRbrKaraktera2);
                CrtajKarakterDNTFont2(iRbrKaraktera2);
            }
            bDimenzijePromena2 = false;

            // These instances serve only as type samples for the GetType comparisons and as
            // defaults. Exact type equality is used, so a subclass of PictureBox, Label or
            // FlowLayoutPanel falls through to the final cast to FontKarakter.
            PictureBox pb = new PictureBox();
            FlowLayoutPanel flp = new FlowLayoutPanel();
            FontKarakter fkKarakter = new FontKarakter();
            Label lb = new Label();

            // A PictureBox or Label sits inside a FlowLayoutPanel inside the FontKarakter, so two
            // Parent hops reach the cell.
            if (sender.GetType() == pb.GetType())
            {
                pb = (PictureBox)(sender);
                flp = (FlowLayoutPanel)(pb.Parent);
                fkKarakter = (FontKarakter)(flp.Parent);
            }

            else if (sender.GetType() == lb.GetType())
            {
                lb = (Label)(sender);
                flp = (FlowLayoutPanel)(lb.Parent);
                fkKarakter = (FontKarakter)(flp.Parent);
            }

            else if (sender.GetType() == flp.GetType())
            {
                flp = (FlowLayoutPanel)(sender);
                fkKarakter = (FontKarakter)(flp.Parent);
            }

            else
            {
                // Any other sender must be the FontKarakter itself, or this cast throws
                // InvalidCastException.
                fkKarakter = (FontKarakter)(sender);
                pb = fkKarakter.pbKarakter;
            }

            // Cells are laid out in code order from 32, so the child index plus 32 is the
            // character code. For example, the cell at index 9 is code 41.
            int redniBroj = flpKarakteri2.Controls.GetChildIndex(fkKarakter) + 32;

            // Cells past iPoslednjiKarakter2 are ignored entirely, which leaves the selection and
            // preview unchanged.
            if (redniBroj <= iPoslednjiKarakter2)
            {
                // Shift selects a contiguous range between the current character iRbrKaraktera2,
                // acting as the anchor, and the clicked one.
                if (IsKeyPressed(Keys.ShiftKey))
                {
                    // Clears highlighting from the previous selection except the anchor, which
                    // stays marked because it belongs to the new range too.
                    for (int i = 0; i < karakterCopyBuffer.Count; i++)
                    {
                        if (karakterCopyBuffer[i].RedniBroj != iRbrKaraktera2)
                        {
                            FontKarakter fontKarakter = (FontKarakter)flpKarakteri2.Controls[karakterCopyBuffer[i].RedniBroj - 32];
                            fontKarakter.BorderStyle = BorderStyle.FixedSingle;
                            fontKarakter.flpPodloga.BackColor = SystemColors.Control;
                        }
                    }

                    karakterCopyBuffer.Clear();
                    // A forward range includes both ends; the anchor is already highlighted, so
                    // only the codes after it get the 3D border. For example, anchor 40 and click
                    // 43 buffer codes 40–43 and highlight 41, 42 and 43.
                    if (redniBroj > iRbrKaraktera2)
                    {
                        // Math.Max starts the range at the first cell, code 32, when the anchor is
                        // below it, so Controls[i - 32] never gets a negative index.
                        for (int i = Math.Max(iRbrKaraktera2, 32); i <= redniBroj; i++)
                        {
                            // Each entry stores the code, the current height, the width and bytes
                            // from SirinaKaraktera and BajtoviKaraktera, and the proportional
                            // checkbox state at selection time.
                            KarakterCopy kcKarakter = new KarakterCopy();
                            kcKarakter.RedniBroj = i;
                            kcKarakter.Visina = iVisinaFonta2;
                            kcKarakter.Sirina = SirinaKaraktera(i);
                            kcKarakter.KarakterBajtovi = BajtoviKaraktera(i);
                            kcKarakter.Proporcionalan = cbProporcionalan2.Checked;

                            karakterCopyBuffer.Add(kcKarakter);
                            if (i > iRbrKaraktera2)
                            {
                                FontKarakter fontKarakter = (FontKarakter)flpKarakteri2.Controls[i - 32];

                                fontKarakter.BorderStyle = BorderStyle.Fixed3D;
                                fontKarakter.flpPodloga.BackColor = SystemColors.GrayText;
                            }
                        }
                    }
                    else
                    {
                        // A backward range, for example anchor 40 and click 37, buffers codes
                        // 37–40 and highlights 37, 38 and 39. A Shift-click on the anchor itself
                        // also lands here and buffers only that code.
                        for (int i = redniBroj; i <= iRbrKaraktera2; i++)
                        {
                            KarakterCopy kcKarakter = new KarakterCopy();
                            kcKarakter.RedniBroj = i;
                            kcKarakter.Visina = iVisinaFonta2;
                            kcKarakter.Sirina = SirinaKaraktera(i);
                            kcKarakter.KarakterBajtovi = BajtoviKaraktera(i);
                            kcKarakter.Proporcionalan = cbProporcionalan2.Checked;

                            karakterCopyBuffer.Add(kcKarakter);
                            if (i < iRbrKaraktera2)
                            {
                                FontKarakter fontKarakter = (FontKarakter)flpKarakteri2.Controls[i - 32];

                                fontKarakter.BorderStyle = BorderStyle.Fixed3D;
                                fontKarakter.flpPodloga.BackColor = SystemColors.GrayText;
                            }
                        }
                    }
                }
                else
                {
                    // For a plain selection, highlighting is cleared from every buffered code
                    // except the clicked one, and then only the clicked character is buffered and
                    // highlighted.
                    for (int i = 0; i < karakterCopyBuffer.Count; i++)
                    {
                        if (karakterCopyBuffer[i].RedniBroj != redniBroj)
                        {
                            FontKarakter fontKarakter = (FontKarakter)flpKarakteri2.Controls[karakterCopyBuffer[i].RedniBroj - 32];
                            fontKarakter.BorderStyle = BorderStyle.FixedSingle;
                            fontKarakter.flpPodloga.BackColor = SystemColors.Control;
                        }
                    }

                    karakterCopyBuffer.Clear();
                    KarakterCopy kcKarakter = new KarakterCopy();
                    kcKarakter.RedniBroj = flpKarakteri2.Controls.GetChildIndex(fkKarakter) + 32;
                    kcKarakter.Visina = iVisinaFonta2;
                    kcKarakter.Sirina = SirinaKaraktera(kcKarakter.RedniBroj);
                    kcKarakter.KarakterBajtovi = BajtoviKaraktera(kcKarakter.RedniBroj);
                    kcKarakter.Proporcionalan = cbProporcionalan2.Checked;

                    karakterCopyBuffer.Add(kcKarakter);

                    fkKarakter.BorderStyle = BorderStyle.Fixed3D;
                    fkKarakter.flpPodloga.BackColor = SystemColors.GrayText;
                }

                // fkPoslednji2 keeps the cell just selected.
                fkPoslednji2 = fkKarakter;

                Encoding encFontEncoding = Encoding.GetEncoding(iFontEncodings[iRbrFonta2]);

                byte[] bRedniBrojKaraktera = new byte[1];
                string sKarakter = null;

                // The clicked code becomes the current character and thus the anchor for the next
                // Shift selection, unless the range checks below fall back to 32.
                iRbrKaraktera2 = flpKarakteri2.Controls.GetChildIndex(fkKarakter) + 32;

                // Under code page 1256, codes from 128 up are not decoded through the code page.
                // The bytes [code, 0xFE] read as little-endian UTF-16 form the single character
                // 0xFE00 + code, so 0x8D becomes U+FE8D. CrtajFont reverses this by keeping only
                // the low byte.
                if (iFontEncodings[iRbrFonta2] == 1256 && iRbrKaraktera2 >= 128)
                {
                    bRedniBrojKaraktera = new byte[2];
                    bRedniBrojKaraktera[0] = (byte)iRbrKaraktera2;
                    bRedniBrojKaraktera[1] = 0xFE;

                    sKarakter = Encoding.Unicode.GetString(bRedniBrojKaraktera);
                }
                else
                {
                    bRedniBrojKaraktera[0] = (byte)iRbrKaraktera2;
                    sKarakter = encFontEncoding.GetString(bRedniBrojKaraktera);
                }

                iSirinaFonta2 = 0;
                // Byte 1 of the font data is the character height, shared by all records.
                iVisinaFonta2 = bFontBajtovi[iRbrFonta2][1];

                numVisinaFonta2.Value = iVisinaFonta2;

                // A byte 0 value from 1 to 127 means a fixed-width font of that many pixels; its
                // records carry no width byte.
                if (bFontBajtovi[iRbrFonta2][0] > 0 & bFontBajtovi[iRbrFonta2][0] < 128)
                {
                    iSirinaFonta2 = bFontBajtovi[iRbrFonta2][0];
                    numSirinaFonta2.Value = iSirinaFonta2;

                    flpKarakteri2.Select();

                    // Bytes per row round the width up to whole bytes, so width 12 gives 11/8 + 1
                    // = 2.
                    int iBajta = (bFontBajtovi[iRbrFonta2][0] - 1) / 8 + 1;

                    // Falls back to code 32 if this code's record would end past the data. For
                    // example, height 8 with 1 byte per row needs 2 + 96*8 = 770 bytes for code
                    // 127.
                    if ((2 + (iRbrKaraktera2 - 31) * iVisinaFonta2 * iBajta) > bFontBajtovi[iRbrFonta2].Length)
                    {
                        iRbrKaraktera2 = 32;
                        bRedniBrojKaraktera[0] = 32;
                        sKarakter = encFontEncoding.GetString(bRedniBrojKaraktera);
                    }
                }
                else
                {
                    // Otherwise the font is proportional. A byte 0 of 0 means one byte per row,
                    // and 128 or more means byte0 - 128 + 1 bytes per row, so 130 gives 3. Each
                    // record is height*rowBytes bitmap bytes plus one trailing width byte.
                    int iBajtPoRedu = 1;

                    if (bFontBajtovi[iRbrFonta2][0] >= 128)
                    {
                        iBajtPoRedu = bFontBajtovi[iRbrFonta2][0] - 128 + 1;
                    }
                    // The whole record for this code must fit in the data, and the width is its
                    // last byte. For example, at height 16 with 3 bytes per row, records are 49
                    // bytes long; code 65 starts at 2 + 33*49 = 1619, and its width sits at 1619 +
                    // 48 = 1667.
                    if ((2 + ((iRbrKaraktera2 - 31) * (iVisinaFonta2 * iBajtPoRedu + 1))) <= bFontBajtovi[iRbrFonta2].Length)
                    {
                        iSirinaFonta2 = bFontBajtovi[iRbrFonta2][(iRbrKaraktera2 - 32) * (iVisinaFonta2 * iBajtPoRedu + 1) + 2 + iVisinaFonta2 * iBajtPoRedu];
                        numSirinaFonta2.Value = iSirinaFonta2;
                        flpKarakteri2.Select();
                    }
                    else
                    {
                        // When the code is out of range, the width of code 32 (the first record's
                        // last byte) is used and code 32 is shown instead.
                        iSirinaFonta2 = bFontBajtovi[iRbrFonta2][2 + iVisinaFonta2 * iBajtPoRedu];
                        iRbrKaraktera2 = 32;
                        bRedniBrojKaraktera[0] = 32;
                        sKarakter = encFontEncoding.GetString(bRedniBrojKaraktera);
                    }
                }

                // Marks the loaded character as editable so the next selection writes it back
                // first.
                bDimenzijePromena2 = true;

                iVisinaDispleja2 = iVisinaFonta2;
                iSirinaDispleja2 = iSirinaFonta2;

                // The pixel grid is rebuilt at height by width, and every cell gets fresh, empty
                // Boje and Layers lists before PraznaSlika2 and CrtajKarakter2 use it.
                displaypixel2 = new DisplayPixel[iVisinaDispleja2, iSirinaDispleja2];
                for (int iVerS = 0; iVerS < iSirinaDispleja2; iVerS++)
                {
                    for (int iHorZ = 0; iHorZ < iVisinaDispleja2; iHorZ++)
                    {
                        displaypixel2[iHorZ, iVerS].Boje = new List<byte[]>();
                        displaypixel2[iHorZ, iVerS].Layers = new List<bool>();
                    }
                }

                PraznaSlika2();
                CrtajKarakter2(sKarakter, 0, 0);
            }
        }
        /// <summary>
        /// Loads the size of code iRedniBrojKaraktera from the font iRbrFonta and draws it at
        /// xkoor, ykoor in the first pixel grid. Negative codes do nothing. Unlike
        /// PrikaziKarakterPreview2, this method does no range check, so a proportional font's width
        /// is indexed directly and the code must be 32 or more with its record present in
        /// bFontBajtovi.
        /// </summary>
        private void KarakterPreview(int iRedniBrojKaraktera, int xkoor, int ykoor)
        {
            if (iRedniBrojKaraktera >= 0)
            {
                Encoding encFontEncoding = Encoding.GetEncoding(iFontEncodings[iRbrFonta]);

                byte[] bRedniBrojKaraktera = new byte[1];
                string sKarakter = null;

                // Uses the same 0xFE00 + code form for code page 1256 codes from 128 up as the
                // selection handler.
                if (iFontEncodings[iRbrFonta] == 1256 && iRedniBrojKaraktera >= 128)
                {
                    bRedniBrojKaraktera = new byte[2];
                    bRedniBrojKaraktera[0] = (byte)iRedniBrojKaraktera;
                    bRedniBrojKaraktera[1] = 0xFE;

                    sKarakter = Encoding.Unicode.GetString(bRedniBrojKaraktera);
                }
                else
                {
                    bRedniBrojKaraktera[0] = (byte)iRedniBrojKaraktera;
                    sKarakter = encFontEncoding.GetString(bRedniBrojKaraktera);
                }

                iSirinaFonta = 0;
                iVisinaFonta = bFontBajtovi[iRbrFonta][1];

                if (bFontBajtovi[iRbrFonta][0] > 0 & bFontBajtovi[iRbrFonta][0] < 128)
                {
                    iSirinaFonta = bFontBajtovi[iRbrFonta][0];
                }
                else
                {
                    int iBajtPoRedu = 1;

                    if (bFontBajtovi[iRbrFonta][0] >= 128)
                    {
                        iBajtPoRedu = bFontBajtovi[iRbrFonta][0] - 128 + 1;
                    }

                    // The width is the last byte of the code's record: 2 + (code - 32) *
                    // (height*rowBytes + 1) + height*rowBytes.
                    iSirinaFonta = bFontBajtovi[iRbrFonta][(iRedniBrojKaraktera - 32) * (iVisinaFonta * iBajtPoRedu + 1) + 2 + iVisinaFonta * iBajtPoRedu];
                }

                iVisinaDispleja = iVisinaFonta;
                iSirinaDispleja = iSirinaFonta;

                displaypixel = new DisplayPixel[iVisinaDispleja, iSirinaDispleja];
                for (int iVerS = 0; iVerS < iSirinaDispleja; iVerS++)
                {
                    for (int iHorZ = 0; iHorZ < iVisinaDispleja; iHorZ++)
                    {
                        displaypixel[iHorZ, iVerS].Boje = new List<byte[]>();
                        displaypixel[iHorZ, iVerS].Layers = new List<bool>();
                    }
                }

                PraznaSlika();
                CrtajKarakter(sKarakter, xkoor, ykoor);
            }
        }
        /// <summary>
        /// Does the same as KarakterPreview against the second set of fields (iRbrFonta2,
        /// iSirinaFonta2, iVisinaFonta2, displaypixel2) and draws with CrtajKarakter2. It leaves
        /// the numeric controls and the copy selection untouched.
        /// </summary>
        private void KarakterPreview2(int iRedniBrojKaraktera, int xkoor, int ykoor)
        {
            if (iRedniBrojKaraktera >= 0)
            {
                Encoding encFontEncoding = Encoding.GetEncoding(iFontEncodings[iRbrFonta2]);

                byte[] bRedniBrojKaraktera = new byte[1];
                string sKarakter = null;

                if (iFontEncodings[iRbrFonta2] == 1256 && iRedniBrojKaraktera >= 128)
                {
                    bRedniBrojKaraktera = new byte[2];
                    bRedniBrojKaraktera[0] = (byte)iRedniBrojKaraktera;
                    bRedniBrojKaraktera[1] = 0xFE;

                    sKarakter = Encoding.Unicode.GetString(bRedniBrojKaraktera);
                }
                else
                {
                    bRedniBrojKaraktera[0] = (byte)iRedniBrojKaraktera;
                    sKarakter = encFontEncoding.GetString(bRedniBrojKaraktera);
                }

                iSirinaFonta2 = 0;
                iVisinaFonta2 = bFontBajtovi[iRbrFonta2][1];

                if (bFontBajtovi[iRbrFonta2][0] > 0 & bFontBajtovi[iRbrFonta2][0] < 128)
                {
                    iSirinaFonta2 = bFontBajtovi[iRbrFonta2][0];
                }
                else
                {
                    int iBajtPoRedu = 1;

                    if (bFontBajtovi[iRbrFonta2][0] >= 128)
                    {
                        iBajtPoRedu = bFontBajtovi[iRbrFonta2][0] - 128 + 1;
                    }

                    iSirinaFonta2 = bFontBajtovi[iRbrFonta2][(iRedniBrojKaraktera - 32) * (iVisinaFonta2 * iBajtPoRedu + 1) + 2 + iVisinaFonta2 * iBajtPoRedu];
                }

                iVisinaDispleja2 = iVisinaFonta2;
                iSirinaDispleja2 = iSirinaFonta2;

                displaypixel2 = new DisplayPixel[iVisinaDispleja2, iSirinaDispleja2];
                for (int iVerS = 0; iVerS < iSirinaDispleja2; iVerS++)
                {
                    for (int iHorZ = 0; iHorZ < iVisinaDispleja2; iHorZ++)
                    {
                        displaypixel2[iHorZ, iVerS].Boje = new List<byte[]>();
                        displaypixel2[iHorZ, iVerS].Layers = new List<bool>();
                    }
                }

                PraznaSlika2();
                CrtajKarakter2(sKarakter, xkoor, ykoor);
            }
        }
        /// <summary>
        /// Renders the hovered PictureBox into a bitmap of the same size and builds a cursor from
        /// that bitmap's icon handle, kept in cursorSlika.
        /// </summary>
        private void pb_MouseHover(object sender, EventArgs e)
        {
            PictureBox pb = (PictureBox)(sender);
            Bitmap imageSlike = new Bitmap(pb.Width, pb.Height);
            pb.DrawToBitmap(imageSlike, new Rectangle(0, 0, pb.Width, pb.Height));

            cursorSlika = new Cursor(imageSlike.GetHicon());
        }
        /// <summary>
        /// Renders sKarakter at font size, enlarges each pixel into an iRazmak-sized cell and blits
        /// the result onto grafika. With bDNTFont the glyph comes from the stored font bytes
        /// through CrtajFont, shifted by PomeriFont. Otherwise it is drawn in white with
        /// fontTrenutni, and its lit pixels are also packed into a font record.
        /// </summary>
        private void CrtajTekstPanel(string sKarakter, bool bDNTFont, int iVertikala, int iHorizontala)
        {
            Bitmap bmpSlikaTeksta = null;

            // Overwrites the shared display size with the current font size, so other code that
            // reads iSirinaDispleja sees these values.
            iSirinaDispleja = iSirinaFonta;
            iVisinaDispleja = iVisinaFonta;

            bmpSlikaTeksta = new Bitmap(iSirinaDispleja, iVisinaDispleja);
            if (bDNTFont)
            {
                bmpSlikaTeksta = CrtajFont(sKarakter, sFontovi[iRbrFonta], iFontEncodings[iRbrFonta], bmpSlikaTeksta, 0, 0, 0);
                bmpSlikaTeksta = PomeriFont(bmpSlikaTeksta, iHorizontala, iVertikala);
            }
            else
            {
                Graphics gSlika = Graphics.FromImage(bmpSlikaTeksta);
                gSlika.DrawString(sKarakter, fontTrenutni, new SolidBrush(Color.White), 0, 0);
            }

            // Cloning to 24 bits per pixel fixes the layout at three bytes per pixel in blue,
            // green, red order, which the index arithmetic below relies on.
            Bitmap bitmapa = bmpSlikaTeksta.Clone(new Rectangle(0, 0, bmpSlikaTeksta.Width, bmpSlikaTeksta.Height), PixelFormat.Format24bppRgb);

            // Saving as BMP yields a 54-byte header followed by bottom-up pixel rows, each padded
            // to a multiple of four bytes.
            MemoryStream ms = new MemoryStream();
            bitmapa.Save(ms, ImageFormat.Bmp);
            buff = ms.ToArray();
            ms.Dispose();

            bData = null;

            Rectangle rect = new Rectangle(0, 0, bitmapa.Width, bitmapa.Height);
            System.Drawing.Imaging.BitmapData bmpData = bitmapa.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            // Row padding comes from the locked stride. For example, width 5 uses 15 bytes of
            // pixels in a stride of 16, which leaves padding 1.
            int iDodatnaRedova = bmpData.Stride - (bitmapa.Width * 3);
            bitmapa.UnlockBits(bmpData);

            // bData is filled only when the stream length equals the header plus the padded rows;
            // width 5 and height 8 give 54 + 120 + 8 = 182. The loops below read bData, so the
            // render must match this layout.
            if ((long)buff.Length == ((iSirinaDispleja * iVisinaDispleja * 3) + 54 + iDodatnaRedova * iVisinaDispleja))
            {
                bData = new byte[buff.Length - 54];

                for (int i = 0; i < buff.Length - 54; i++)
                {
                    bData[i] = buff[54 + i];
                }
            }

            // Each font pixel becomes an iRazmak by iRazmak cell in the enlarged image.
            Bitmap slika = new Bitmap(iSirinaDispleja * iRazmak, iVisinaDispleja * iRazmak);

            Rectangle rct = new Rectangle(0, 0, slika.Width, slika.Height);
            System.Drawing.Imaging.BitmapData podaci = slika.LockBits(rct, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            IntPtr adresaU = podaci.Scan0;
            int iVelicinaU = podaci.Stride * slika.Height;
            byte[] rgbValues = new byte[iVelicinaU];
            Marshal.Copy(adresaU, rgbValues, 0, iVelicinaU);

            int iDodatnaRedova1 = podaci.Stride - (iSirinaDispleja * iRazmak * 3);

            // Fills everything with gray 128 first. Cells cover only iSirK pixels each way from
            // their corner, so any remaining iRazmak - iSirK rows and columns stay gray as grid
            // lines.
            for (int i = 0; i < rgbValues.Length; i++)
            {
                rgbValues[i] = 128;
            }

            int iDopuna = 0;
            for (int iHor = 0; iHor < iSirinaDispleja; iHor++)
            {
                for (int iVert = 0; iVert < iVisinaDispleja; iVert++)
                {
                    // BMP rows are stored bottom-up, so screen row iVert is file row
                    // iVisinaDispleja - 1 - iVert.
                    iDopuna = (iVisinaDispleja - 1 - iVert) * (iSirinaDispleja * 3 + iDodatnaRedova) + iHor * 3;
                    for (int iHor1 = 0; iHor1 < iSirK; iHor1++)
                    {
                        for (int iVert1 = 0; iVert1 < iSirK; iVert1++)
                        {
                            // The offset into the enlarged image is built from a row and a column.
                            // iVert*iRazmak + iHor1 picks the pixel row, one stride each, and
                            // iHor*iRazmak + iVert1 picks the column, so inside a cell iHor1 runs
                            // down and iVert1 runs across. For example, with iRazmak 10, cell iHor
                            // 2, iVert 1 at inner (0,0) starts at row 10, column 20.
                            int brojac = iVert * (iSirinaDispleja * iRazmak * 3 * iRazmak + iDodatnaRedova1 * iRazmak) + iHor1 * (iSirinaDispleja * iRazmak * 3 + iDodatnaRedova1) + iHor * 3 * iRazmak + iVert1 * 3;

                            // A pixel counts as lit if any channel exceeds 127. Lit cells take
                            // BojaPiksela, written in blue, green, red order, and unlit cells are
                            // black.
                            if (bData[iDopuna + 2] > 127 | bData[iDopuna + 1] > 127 | bData[iDopuna] > 127)
                            {
                                rgbValues[brojac + 2] = BojaPiksela.R;
                                rgbValues[brojac + 1] = BojaPiksela.G;
                                rgbValues[brojac + 0] = BojaPiksela.B;
                            }
                            else
                            {
                                rgbValues[brojac + 2] = 0;
                                rgbValues[brojac + 1] = 0;
                                rgbValues[brojac + 0] = 0;
                            }
                        }
                    }
                }
            }

            // For a glyph drawn with fontTrenutni, the lit pixels are packed into a record laid
            // out by iWindowsSirinaFonta and iWindowsVisinaFonta.
            if (!bDNTFont)
            {
                int iBajtaPoRedu = (iWindowsSirinaFonta - 1) / 8 + 1;

                // Starts from a copy of the current record for iRbrKaraktera in font iRbrFonta.
                // Each record is rowBytes*height + 1 bytes long and begins at offset 2 + (code -
                // 32) times that length.
                byte[] bekiNiz = IskopirajIzNiza(bFontBajtovi[iRbrFonta], 2 + (iRbrKaraktera - 32) * (iBajtaPoRedu * iWindowsVisinaFonta + 1), iBajtaPoRedu * iWindowsVisinaFonta + 1);

                for (int i = 0; i < iVisinaDispleja; i++)
                {
                    for (int j = 0; j < iSirinaDispleja; j++)
                    {
                        iDopuna = (iVisinaDispleja - 1 - i) * (iSirinaDispleja * 3 + iDodatnaRedova) + j * 3;
                        if (bData[iDopuna + 2] > 127 | bData[iDopuna + 1] > 127 | bData[iDopuna] > 127)
                        {
                            // Bits go most significant first: column j of row i lands in byte j/8
                            // of that row with mask 2^(7 - j%8), so j = 10 sets 0x20 in the second
                            // byte. Bits are only ORed in, so any bits already set in the copied
                            // record stay set.
                            bekiNiz[i * iBajtaPoRedu + j / 8] = (byte)(bekiNiz[i * iBajtaPoRedu + j / 8] | (int)(Math.Pow(2, 7 - j % 8)));
                        }
                    }
                }

                // The trailing byte takes the rendered width.
                bekiNiz[bekiNiz.Length - 1] = (byte)iSirinaDispleja;

                // Writes the record into the last font in bFontBajtovi at the same offset it was
                // read from.
                bekiNiz.CopyTo(bFontBajtovi[bFontBajtovi.Count - 1], 2 + (iRbrKaraktera - 32) * (iBajtaPoRedu * iWindowsVisinaFonta + 1));

            }

            // Copies the enlarged pixels back into the locked memory before unlocking so the
            // bitmap holds them.
            Marshal.Copy(rgbValues, 0, adresaU, iVelicinaU);
            slika.UnlockBits(podaci);


            // Performs the GDI blit. The HBITMAP from GetHbitmap is selected into a compatible
            // memory DC and copied onto grafika's DC with SRCCOPY. Selecting the old object back
            // returns that HBITMAP, which DeleteObject then releases; the memory DC is deleted and
            // the borrowed HDC returned last.
            IntPtr mojDC = grafika.GetHdc();
            IntPtr dc = CreateCompatibleDC(mojDC);
            IntPtr hBmp = SelectObject(dc, slika.GetHbitmap());
            BitBlt(mojDC, 0, 0, slika.Width, slika.Height, dc, 0, 0, TernaryRasterOperations.SRCCOPY);
            IntPtr hBmp2 = SelectObject(dc, hBmp);
            DeleteObject(hBmp2);
            DeleteDC(dc);
            grafika.ReleaseHdc(mojDC);
        }
        /// <summary>
        /// Runs the same pipeline as CrtajTekstPanel on the second set of fields: iSirinaFonta2,
        /// iRazmak2, iSirK2, CrtajFont2 and PomeriFont2, grafika2 and iRbrKaraktera2. The stream,
        /// BMP bytes, pixel data and enlarged pixels are kept in the fields ms2, buff2, bData2 and
        /// rgbValues2.
        /// </summary>
        private void CrtajTekstPanel2(string sKarakter, bool bDNTFont, int iVertikala, int iHorizontala)
        {
            Bitmap bmpSlikaTeksta = null;

            iSirinaDispleja2 = iSirinaFonta2;
            iVisinaDispleja2 = iVisinaFonta2;

            bmpSlikaTeksta = new Bitmap(iSirinaDispleja2, iVisinaDispleja2);
            if (bDNTFont)
            {
                bmpSlikaTeksta = CrtajFont2(sKarakter, sFontovi[iRbrFonta2], iFontEncodings[iRbrFonta2], bmpSlikaTeksta, 0, 0, 0);
                bmpSlikaTeksta = PomeriFont2(bmpSlikaTeksta, iHorizontala, iVertikala);
            }
            else
            {
                Graphics gSlika = Graphics.FromImage(bmpSlikaTeksta);
                gSlika.DrawString(sKarakter, fontTrenutni, new SolidBrush(Color.White), 0, 0);
            }

            Bitmap bitmapa = bmpSlikaTeksta.Clone(new Rectangle(0, 0, bmpSlikaTeksta.Width, bmpSlikaTeksta.Height), PixelFormat.Format24bppRgb);

            ms2 = new MemoryStream();
            bitmapa.Save(ms2, ImageFormat.Bmp);
            buff2 = ms2.ToArray();
            ms2.Dispose();

            bData2 = null;

            Rectangle rect = new Rectangle(0, 0, bitmapa.Width, bitmapa.Height);
            System.Drawing.Imaging.BitmapData bmpData = bitmapa.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            int iDodatnaRedova = bmpData.Stride - (bitmapa.Width * 3);
            bitmapa.UnlockBits(bmpData);

            if ((long)buff2.Length == ((iSirinaDispleja2 * iVisinaDispleja2 * 3) + 54 + iDodatnaRedova * iVisinaDispleja2))
            {
                bData2 = new byte[buff2.Length - 54];

                for (int i = 0; i < buff2.Length - 54; i++)
                {
                    bData2[i] = buff2[54 + i];
                }
            }

            Bitmap slika = new Bitmap(iSirinaDispleja2 * iRazmak2, iVisinaDispleja2 * iRazmak2);

            Rectangle rct = new Rectangle(0, 0, slika.Width, slika.Height);
            System.Drawing.Imaging.BitmapData podaci = slika.LockBits(rct, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            IntPtr adresaU = podaci.Scan0;
            int iVelicinaU = podaci.Stride * slika.Height;
            // This array is never read from the locked memory, because the gray fill below sets
            // every byte before it is copied back.
            rgbValues2 = new byte[iVelicinaU];

            int iDodatnaRedova1 = podaci.Stride - (iSirinaDispleja2 * iRazmak2 * 3);

            for (int i = 0; i < rgbValues2.Length; i++)
            {
                rgbValues2[i] = 128;
            }

            int iDopuna = 0;
            for (int iHor = 0; iHor < iSirinaDispleja2; iHor++)
            {
                for (int iVert = 0; iVert < iVisinaDispleja2; iVert++)
                {
                    iDopuna = (iVisinaDispleja2 - 1 - iVert) * (iSirinaDispleja2 * 3 + iDodatnaRedova) + iHor * 3;
                    for (int iHor1 = 0; iHor1 < iSirK2; iHor1++)
                    {
                        for (int iVert1 = 0; iVert1 < iSirK2; iVert1++)
                        {
                            int brojac = iVert * (iSirinaDispleja2 * iRazmak2 * 3 * iRazmak2 + iDodatnaRedova1 * iRazmak2) + iHor1 * (iSirinaDispleja2 * iRazmak2 * 3 + iDodatnaRedova1) + iHor * 3 * iRazmak2 + iVert1 * 3;

                            if (bData2[iDopuna + 2] > 127 | bData2[iDopuna + 1] > 127 | bData2[iDopuna] > 127)
                            {
                                rgbValues2[brojac + 2] = BojaPiksela.R;
                                rgbValues2[brojac + 1] = BojaPiksela.G;
                                rgbValues2[brojac + 0] = BojaPiksela.B;
                            }
                            else
                            {
                                rgbValues2[brojac + 2] = 0;
                                rgbValues2[brojac + 1] = 0;
                                rgbValues2[brojac + 0] = 0;
                            }
                        }
                    }
                }
            }

            // Packs lit pixels into the record for iRbrKaraktera2, using the iWindowsSirinaFonta2
            // and iWindowsVisinaFonta2 layout, and stores it in the last font.
            if (!bDNTFont)
            {
                int iBajtaPoRedu = (iWindowsSirinaFonta2 - 1) / 8 + 1;
                byte[] bekiNiz = IskopirajIzNiza(bFontBajtovi[iRbrFonta2], 2 + (iRbrKaraktera2 - 32) * (iBajtaPoRedu * iWindowsVisinaFonta2 + 1), iBajtaPoRedu * iWindowsVisinaFonta2 + 1);

                for (int i = 0; i < iVisinaDispleja2; i++)
                {
                    for (int j = 0; j < iSirinaDispleja2; j++)
                    {
                        iDopuna = (iVisinaDispleja2 - 1 - i) * (iSirinaDispleja2 * 3 + iDodatnaRedova) + j * 3;
                        if (bData2[iDopuna + 2] > 127 | bData2[iDopuna + 1] > 127 | bData2[iDopuna] > 127)
                        {
                            bekiNiz[i * iBajtaPoRedu + j / 8] = (byte)(bekiNiz[i * iBajtaPoRedu + j / 8] | (int)(Math.Pow(2, 7 - j % 8)));
                        }
                    }
                }

                bekiNiz[bekiNiz.Length - 1] = (byte)iSirinaDispleja2;

                bekiNiz.CopyTo(bFontBajtovi[bFontBajtovi.Count - 1], 2 + (iRbrKaraktera2 - 32) * (iBajtaPoRedu * iWindowsVisinaFonta2 + 1));
            }

            Marshal.Copy(rgbValues2, 0, adresaU, iVelicinaU);
            slika.UnlockBits(podaci);

            IntPtr mojDC = grafika2.GetHdc();
            IntPtr dc = CreateCompatibleDC(mojDC);
            IntPtr hBmp = SelectObject(dc, slika.GetHbitmap());
            BitBlt(mojDC, 0, 0, slika.Width, slika.Height, dc, 0, 0, TernaryRasterOperations.SRCCOPY);
            IntPtr hBmp2 = SelectObject(dc, hBmp);
            DeleteObject(hBmp2);
            DeleteDC(dc);
            grafika2.ReleaseHdc(mojDC);
        }

        /// <summary>
        /// Draws a string from the stored font by turning it into single-byte codes and calling
        /// CrtajSlovoizFonta once per byte in order, passing the returned bitmap on each time.
        /// iRedniBrKar and iTrenutnaPozKar are zeroed first, so each string starts from fresh
        /// counters. The sfont parameter is not read here.
        /// </summary>
        public Bitmap CrtajFont(string stekst, string sfont, int ienkoding, Bitmap bmpUlaz, int xkoord, int ykoord, int iZoomTeksta)
        {
            // For code page 1256, each UTF-16 character keeps only its low byte, which undoes the
            // preview's 0xFE00 + code form. For example, U+FE8D gives 0x8D and 'A' (U+0041) gives
            // 0x41.
            if (ienkoding == 1256)
            { // 1256
                byte[] ascii = Encoding.Unicode.GetBytes(stekst);
                byte[] arapski = new byte[ascii.Length / 2];
                for (int i = 0; i < arapski.Length; i++)
                {
                    arapski[i] = ascii[i * 2];
                }
                iRedniBrKar = 0;
                iTrenutnaPozKar = 0;
                foreach (byte karakter in arapski)
                {
                    bmpUlaz = CrtajSlovoizFonta(karakter, xkoord, ykoord, bmpUlaz, iZoomTeksta);
                }
            }
            else
            {
                // Other code pages encode the string directly, and each resulting byte is one font
                // code.
                Encoding encFontEncoding = Encoding.GetEncoding(ienkoding);
                byte[] bSlovo = encFontEncoding.GetBytes(stekst);

                iRedniBrKar = 0;
                iTrenutnaPozKar = 0;
                foreach (byte karakter in bSlovo)
                {
                    bmpUlaz = CrtajSlovoizFonta(karakter, xkoord, ykoord, bmpUlaz, iZoomTeksta);
                }
            }
            return bmpUlaz;
        }
        /// <summary>
        /// Does the same as CrtajFont for the second font, using iRedniBrKar2, iTrenutnaPozKar2 and
        /// CrtajSlovoizFonta2.
        /// </summary>
        public Bitmap CrtajFont2(string stekst, string sfont, int ienkoding, Bitmap bmpUlaz, int xkoord, int ykoord, int iZoomTeksta)
        {
            if (ienkoding == 1256)
            { // 1256
                byte[] ascii = Encoding.Unicode.GetBytes(stekst);
                byte[] arapski = new byte[ascii.Length / 2];
                for (int i = 0; i < arapski.Length; i++)
                {
                    arapski[i] = ascii[i * 2];
                }
                iRedniBrKar2 = 0;
                iTrenutnaPozKar2 = 0;
                foreach (byte karakter in arapski)
                {
                    bmpUlaz = CrtajSlovoizFonta2(karakter, xkoord, ykoord, bmpUlaz, iZoomTeksta);
                }
            }
            else
            {
                Encoding encFontEncoding = Encoding.GetEncoding(ienkoding);
                byte[] bSlovo = encFontEncoding.GetBytes(stekst);

                iRedniBrKar2 = 0;
                iTrenutnaPozKar2 = 0;
                foreach (byte karakter in bSlovo)
                {
                    bmpUlaz = CrtajSlovoizFonta2(karakter, xkoord, ykoord, bmpUlaz, iZoomTeksta);
                }
            }
            return bmpUlaz;
        }

        /// <summary>
        /// Holds one character in karakterCopyBuffer: its code RedniBroj (from 32) plus the height,
        /// width, byte data and proportional flag read when it was selected.
        /// </summary>
        public class KarakterCopy
        {
            public int RedniBroj { get; set; }
            public int Visina { get; set; }
            public int Sirina { get; set; }
            public byte[] KarakterBajtovi { get; set; }
            public bool Proporcionalan { get; set; }
        }
    }
}
