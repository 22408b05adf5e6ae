/*
 * Renders text from bitmap fonts into two parallel display previews, each with its own set of
 * fields; the second set carries a 2 suffix. CrtajKarakter starts a fresh object list, and
 * CrtajTekst fills a DisplayObject for the layer. CrtajTekst then turns the text into code-page
 * bytes and passes them one at a time to CitajSlovoizFonta before refreshing. CrtajSlovoizFonta
 * draws one glyph from bFontBajtovi into a clone of a bitmap, blits the clone to grafika and
 * returns a bitmap decoded from edited BMP bytes. Successive glyphs are placed through shared
 * counters: iRedniBrKar for fixed-width fonts and iTrenutnaPozKar for per-glyph widths. CrtajTekst
 * resets both before each string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using System.Runtime.InteropServices;
using System.IO;

namespace DisplayStudio2011
{
    public partial class FontEditorForma : Form
    {
        /// <summary>
        /// Draws the glyph for byte b at (xkoor, ykoor), scaled by iZoom + 1, so iZoom 0 gives one
        /// display pixel per font pixel. Set font bits take BojaPiksela and clear bits are written
        /// black, so the whole glyph cell overwrites what was under it. Pixels outside
        /// iSirinaDispleja by iVisinaDispleja are skipped. A byte below 32, or one whose rows run
        /// past the font table, draws nothing and leaves the position counters unchanged, but a
        /// bitmap is still rebuilt and returned.
        /// </summary>
        private Bitmap CrtajSlovoizFonta(Byte b, Int32 xkoor, Int32 ykoor, Bitmap bmp, int iZoom)
        {
            // Works on a 24-bit copy, so the caller's bitmap object is not written and every pixel
            // is three bytes in blue, green, red order.
            Bitmap bmp2 =bmp.Clone(new Rectangle(0, 0, bmp.Width, bmp.Height), System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            // The copy is saved as a BMP file into the ms field; after editing, those file bytes
            // are decoded into the bitmap this method returns.
            ms = new MemoryStream();
            bmp2.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);

            Rectangle r = new Rectangle(0, 0, bmp2.Width, bmp2.Height);
            // ImgBytes receives the locked pixels top-down with bd.Stride bytes per row, while the
            // BMP file data read below stores rows bottom-up, so every pixel must be written at
            // two different offsets.
            System.Drawing.Imaging.BitmapData bd = bmp2.LockBits(r, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            IntPtr ptr = bd.Scan0;
            int byteCount = bd.Stride * bmp2.Height;
            byte[] ImgBytes = new byte[byteCount];
            System.Runtime.InteropServices.Marshal.Copy(ptr, ImgBytes, 0, byteCount);
            // Bytes that fill each row past width * 3. For example, a 10 pixel wide image has 30
            // pixel bytes and a stride of 32, so padding is 2.
            int padding = bd.Stride - bmp2.Width * 3;
            #region Read Font from Picture
           
            // The first 54 bytes are treated as the header (a 14-byte file header plus a 40-byte
            // info header), and everything after them as pixel rows.
            this.buff = ms.ToArray();
            ms.Dispose();

            // bData holds only the pixel rows, so offset 0 is the first byte of the bottom row of
            // the image.
            bData = new byte[this.buff.Length - 54];
            for (int i = 0; i < this.buff.Length - 54; i++)
            {
                bData[i] = this.buff[54 + i];
            }
            // Set when b has no complete glyph in the table. The glyph is then not drawn and the
            // position counters do not advance.
            bool bBreakfromFontPixel = false;
            // Each font array starts with a width byte and a height byte. Glyph data begins at
            // index 2 with code 32 and runs in code order.
            byte[] bFont = bFontBajtovi[iRbrFonta];
            iSirinaFonta = bFont[0];
            iVisinaFonta = bFont[1];
            int r1 = 0;
            // A header width from 1 to 127 means every glyph has that width and no width byte of
            // its own. A width of 0, or 128 and above, selects the else branch, where each glyph
            // stores its own width.
            if (iSirinaFonta > 0 & iSirinaFonta < 128)
            {
                // Bytes per font row, rounded up. A width of 12 gives ib = 2, and only the top 4
                // bits of the second byte are used.
                int ib = (int)Math.Ceiling(((decimal)iSirinaFonta / 8));
                
                Byte[] b1 = new Byte[iVisinaFonta * ib];
                for (int i = 0; i < iVisinaFonta; i++)
                {
                    // Glyph records are height * ib bytes with no gaps between them. For a 12 by
                    // 16 font, b = 65 starts at (65 - 32) * 16 * 2 + 2 = 1058, and row i starts at
                    // 1058 + 2i.
                    if (b >= 32 && (b - 32) * iVisinaFonta * ib + 2 + i * ib < bFont.Length)
                    {
                        for (int j = 0; j < ib; j++)
                        {
                            b1[i * ib + j] = bFont[(b - 32) * iVisinaFonta * ib + 2 + i * ib + j];
                        }
                    }
                    else
                    {
                        bBreakfromFontPixel = true;
                    }
                }
                if (!bBreakfromFontPixel)
                {
                    // bits1 is scratch space for one row. Index j is rewritten for every row, so
                    // it only ever holds the current row's bits.
                    BitArray bits1 = new BitArray(ib * 8);
                    for (int i = 0; i < iVisinaFonta; i++)
                    {
                        for (int j = 0; j < iSirinaFonta; j++)
                        {
                            // Bits are read most significant first: column j is bit 7 - j % 8 of
                            // byte j / 8 in the row. For example, column 9 is bit 6 of the row's
                            // second byte.
                            bits1[j] = ((b1[i * ib + j / 8] >> (7 - (j % 8)) & 0x01) == 1);
                            if(bits1[j])
                            {
                                // Each font pixel becomes a square of (iZoom + 1) by (iZoom + 1)
                                // display pixels.
                                for (int x = 0; x < iZoom + 1; x++)
                                {
                                    for (int y = 0; y < iZoom + 1; y++)
                                    {
                                        // Screen column is (iZoom + 1) * (iRedniBrKar *
                                        // iSirinaFonta + j) + xkoor + x, so glyphs sit in equal
                                        // cells. With iZoom 1, iRedniBrKar 3, width 8, j 5, x 1
                                        // and xkoor 0, this gives 2 * 29 + 1 = 59. Both
                                        // coordinates are tested against all four edges, so
                                        // off-display parts are dropped instead of spilling into a
                                        // neighbouring row.
                                        if ((iZoom + 1)*(iRedniBrKar * iSirinaFonta + j) + xkoor + x < iSirinaDispleja &
                                            (iZoom + 1) * i + ykoor + y < iVisinaDispleja & (iZoom + 1) * (iRedniBrKar * iSirinaFonta + j) + xkoor + x >= 0 & (iZoom + 1) * i + ykoor + y >= 0)
                                        {
                                            // Offset in the bottom-up BMP pixel data: row
                                            // (iVisinaDispleja - 1 - screen y) times the padded
                                            // row length, plus three bytes per screen column.
                                            // Screen row 0 is therefore the last row in bData.
                                            r1 = (iVisinaDispleja - 1 - ((iZoom + 1) * i + ykoor + y)) * (iSirinaDispleja * 3 + padding) +
                                               (iZoom + 1) * (iRedniBrKar * iSirinaFonta + j) * 3 + (xkoor + x) * 3;
                                            // Pixels are stored blue, green, red, so red goes at
                                            // +2 and blue at +0.
                                            bData[r1 + 2] = BojaPiksela.R;
                                            bData[r1 + 1] = BojaPiksela.G;
                                            bData[r1] = BojaPiksela.B;

                                            // PozicijaOdozgo converts the bottom-up offset into
                                            // the matching offset in the top-down locked buffer,
                                            // so both images receive the same pixel.
                                            ImgBytes[PozicijaOdozgo(r1, iVisinaDispleja, bd.Stride) + 2] = BojaPiksela.R;
                                            ImgBytes[PozicijaOdozgo(r1, iVisinaDispleja, bd.Stride) + 1] = BojaPiksela.G;
                                            ImgBytes[PozicijaOdozgo(r1, iVisinaDispleja, bd.Stride)] = BojaPiksela.B;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Clear bits are written black over the same zoomed square,
                                // erasing whatever was under the glyph cell.
                                for (int x = 0; x < iZoom + 1; x++)
                                {
                                    for (int y = 0; y < iZoom + 1; y++)
                                    {
                                        if ((iZoom + 1)*(iRedniBrKar * iSirinaFonta + j) + xkoor + x < iSirinaDispleja &
                                            (iZoom + 1) * i + ykoor + y < iVisinaDispleja & (iZoom + 1) * (iRedniBrKar * iSirinaFonta + j) + xkoor + x >= 0 & (iZoom + 1) * i + ykoor + y >= 0)
                                        {
                                            r1 = (iVisinaDispleja - 1 - ((iZoom + 1) * i + ykoor + y)) * (iSirinaDispleja * 3 + padding) +
                                               (iZoom + 1) * (iRedniBrKar * iSirinaFonta + j) * 3 + (xkoor + x) * 3;
                                            bData[r1 + 2] = 0;
                                            bData[r1 + 1] = 0;
                                            bData[r1] = 0;

                                            ImgBytes[PozicijaOdozgo(r1, iVisinaDispleja, bd.Stride) + 2] = 0;
                                            ImgBytes[PozicijaOdozgo(r1, iVisinaDispleja, bd.Stride) + 1] = 0;
                                            ImgBytes[PozicijaOdozgo(r1, iVisinaDispleja, bd.Stride)] = 0;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The cell index advances only after a glyph is actually drawn.
                    iRedniBrKar++;
                }
            }
            else
            {
                // Per-glyph width layout. ib is 1 for a header width of 0, and header width - 127
                // otherwise, so 128 means 1 byte per row and 130 means 3.
                int ib = 1;
                if (iSirinaFonta >= 128) { ib= iSirinaFonta - (128) + 1; }
                Byte[] b1 = new Byte[iVisinaFonta * ib];
                for (int i = 0; i < iVisinaFonta; i++)
                {
                    // Each record is height * ib bitmap bytes plus one trailing width byte. With
                    // height 16 and ib 2, records are 33 bytes long, so b = 65 starts at 33 * 33 +
                    // 2 = 1091.
                    if (b >= 32 && (b - 32) * (iVisinaFonta * ib + 1) + 2 + i * ib < bFont.Length)
                    {
                        for (int j = 0; j < ib; j++)
                        {
                            b1[i * ib + j] = bFont[(b - 32) * (iVisinaFonta * ib + 1) + 2 + i * ib + j];
                        }
                    }
                    else
                    {
                        // Leaves iSirinaFonta at 0 when the byte has no glyph in the table.
                        iSirinaFonta=0;
                        bBreakfromFontPixel = true;
                    }
                }
                if (!bBreakfromFontPixel)
                {

                    // Replaces the header value with this glyph's own width, read from the byte
                    // after its bitmap (1091 + 32 = 1123 in the example above). The loops and the
                    // advance below use this width, and the next call reads the header width
                    // again.
                    iSirinaFonta = bFont[(b - 32) * (iVisinaFonta * ib + 1) + 2 + iVisinaFonta * ib];
                    BitArray bits1 = new BitArray(ib * 8);
                    for (int i = 0; i < iVisinaFonta; i++)
                    {
                        for (int j = 0; j < iSirinaFonta; j++)
                        {
                            // Same most-significant-first bit order as the fixed-width case.
                            bits1[j] = ((b1[i * ib + j / 8] >> (7 - (j % 8)) & 0x01) == 1);
                            if (bits1[j])
                            {
                                for (int x = 0; x < iZoom + 1; x++)
                                {
                                    for (int y = 0; y < iZoom + 1; y++)
                                    {
                                        // Columns start at iTrenutnaPozKar, the sum of the zoomed
                                        // widths of the glyphs already drawn, so narrow glyphs
                                        // take up less room than wide ones.
                                        if (iTrenutnaPozKar + (iZoom + 1) * (j) + xkoor + x < iSirinaDispleja &
                                        (iZoom + 1) * i + ykoor + y < iVisinaDispleja & iTrenutnaPozKar + (iZoom + 1) * (j) + xkoor + x >= 0 & (iZoom + 1) * i + ykoor + y >= 0)
                                        {
                                            // Same bottom-up offset as in the fixed-width case,
                                            // but with the running x offset in place of the cell
                                            // index.
                                            r1 = (iVisinaDispleja - 1 - ((iZoom + 1) * i + ykoor + y)) * (iSirinaDispleja * 3 + padding) +
                                               (iZoom + 1) * j * 3 + iTrenutnaPozKar * 3 + (xkoor + x) * 3;
                                            bData[r1 + 2] = BojaPiksela.R;
                                            bData[r1 + 1] = BojaPiksela.G;
                                            bData[r1] = BojaPiksela.B;

                                            ImgBytes[PozicijaOdozgo(r1, iVisinaDispleja, bd.Stride) + 2] = BojaPiksela.R;
                                            ImgBytes[PozicijaOdozgo(r1, iVisinaDispleja, bd.Stride) + 1] = BojaPiksela.G;
                                            ImgBytes[PozicijaOdozgo(r1, iVisinaDispleja, bd.Stride)] = BojaPiksela.B;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Clear bits are written black over the zoomed square here too.
                                for (int x = 0; x < iZoom + 1; x++)
                                {
                                    for (int y = 0; y < iZoom + 1; y++)
                                    {
                                        if (iTrenutnaPozKar + (iZoom + 1) * (j) + xkoor + x < iSirinaDispleja &
                                       (iZoom + 1) * i + ykoor + y < iVisinaDispleja & iTrenutnaPozKar + (iZoom + 1) * (j) + xkoor + x >= 0 & (iZoom + 1) * i + ykoor + y >= 0)
                                        {
                                            r1 = (iVisinaDispleja - 1 - ((iZoom + 1) * i + ykoor + y)) * (iSirinaDispleja * 3 + padding) +
                                               (iZoom + 1) * j * 3 + iTrenutnaPozKar * 3 + (xkoor + x) * 3;
                                            bData[r1 + 2] = 0;
                                            bData[r1 + 1] = 0;
                                            bData[r1] = 0;

                                            ImgBytes[PozicijaOdozgo(r1, iVisinaDispleja, bd.Stride) + 2] = 0;
                                            ImgBytes[PozicijaOdozgo(r1, iVisinaDispleja, bd.Stride) + 1] = 0;
                                            ImgBytes[PozicijaOdozgo(r1, iVisinaDispleja, bd.Stride)] = 0;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Moves the running x offset by the glyph's zoomed width; a 5 pixel glyph at
                    // iZoom 1 moves it by 10.
                    iTrenutnaPozKar = iTrenutnaPozKar + iSirinaFonta * (iZoom + 1);
                }
            }

            // Puts the edited pixel rows back after the unchanged 54-byte header.
            bData.CopyTo(this.buff, 54);
            Stream stream = new MemoryStream(this.buff);
            // The MemoryStream is left open because a Bitmap loaded with Image.FromStream may read
            // from its stream later.
            bmp = (Bitmap)Image.FromStream(stream);

            // Copies the edited top-down buffer into bmp2 while it is still locked. This must come
            // before UnlockBits, because ptr is only valid while the lock is held.
            System.Runtime.InteropServices.Marshal.Copy(ImgBytes, 0, ptr, byteCount); 

            #endregion Read Font from Picture

            bmp2.UnlockBits(bd);
 
            // Shows bmp2 on grafika through GDI: its HBITMAP is selected into a memory DC and
            // copied to (0, 0) with SRCCOPY.
            IntPtr hdc = grafika.GetHdc();
            IntPtr hdc2 = CreateCompatibleDC(hdc);
            IntPtr hOld = SelectObject(hdc2, bmp2.GetHbitmap());
            BitBlt(hdc, 0, 0, bmp2.Width, bmp2.Height, hdc2, 0, 0, TernaryRasterOperations.SRCCOPY);
            // Reselecting the old object takes the HBITMAP out of the DC, and SelectObject returns
            // it so it can be deleted. The memory DC is deleted and the borrowed hdc released
            // after that.
            IntPtr NewBitmap = SelectObject(hdc2, hOld);
            DeleteObject(NewBitmap);
            DeleteDC(hdc2);
            grafika.ReleaseHdc(hdc);
            return bmp;
        }

        /// <summary>
        /// Maps a byte offset in a bottom-up image to the same pixel in a top-down one by mirroring
        /// the row and keeping the byte position within the row. For example, with iVisina 10 and
        /// iRedBajtova 300, offset 305 is row 1, byte 5, and maps to 8 * 300 + 5 = 2405.
        /// </summary>
        private static int PozicijaOdozgo(int pozicija, int iVisina, int iRedBajtova)
        {
            return (iVisina - 1 - pozicija / iRedBajtova) * iRedBajtova + pozicija % iRedBajtova;
        }

        /// <summary>
        /// Same drawing as CrtajSlovoizFonta, but for the second display. It reads iRbrFonta2,
        /// clips to iSirinaDispleja2 by iVisinaDispleja2 and advances iRedniBrKar2 and
        /// iTrenutnaPozKar2. It keeps its buffers in ms2, buff2, bData2 and rgbValues2 and blits to
        /// grafika2. BojaPiksela and bFontBajtovi are shared with the first display.
        /// </summary>
        private Bitmap CrtajSlovoizFonta2(Byte b, Int32 xkoor, Int32 ykoor, Bitmap bmp, int iZoom)
        {
            Bitmap bmp2 = bmp.Clone(new Rectangle(0, 0, bmp.Width, bmp.Height), System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            ms2 = new MemoryStream();
            bmp2.Save(ms2, System.Drawing.Imaging.ImageFormat.Bmp);

            Rectangle r = new Rectangle(0, 0, bmp2.Width, bmp2.Height);
            System.Drawing.Imaging.BitmapData bd = bmp2.LockBits(r, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            IntPtr ptr = bd.Scan0;
            int byteCount = bd.Stride * bmp2.Height;
            // rgbValues2 is a field, so after the call it still holds the last top-down pixel
            // bytes of the second display.
            rgbValues2 = new byte[byteCount];
            System.Runtime.InteropServices.Marshal.Copy(ptr, rgbValues2, 0, byteCount);
            int padding = bd.Stride - bmp2.Width * 3;

            #region Read Font from Picture

            this.buff2 = ms2.ToArray();
            ms2.Dispose();

            bData2 = new byte[this.buff2.Length - 54];
            for (int i = 0; i < this.buff2.Length - 54; i++)
            {
                bData2[i] = this.buff2[54 + i];
            }
            bool bBreakfromFontPixel = false;

            byte[] bFont = bFontBajtovi[iRbrFonta2];
            iSirinaFonta2 = bFont[0];
            iVisinaFonta2 = bFont[1];
            int r1 = 0;
            // Header widths 1 to 127 give equal-width cells; any other value uses per-glyph widths
            // stored in each record.
            if (iSirinaFonta2 > 0 & iSirinaFonta2 < 128)
            {
                int ib = (int)Math.Ceiling(((decimal)iSirinaFonta2 / 8));

                Byte[] b1 = new Byte[iVisinaFonta2 * ib];
                for (int i = 0; i < iVisinaFonta2; i++)
                {
                    // Record start for b is (b - 32) * iVisinaFonta2 * ib + 2, the same layout as
                    // in the first display.
                    if (b >= 32 && (b - 32) * iVisinaFonta2 * ib + 2 + i * ib < bFont.Length)
                    {
                        for (int j = 0; j < ib; j++)
                        {
                            b1[i * ib + j] = bFont[(b - 32) * iVisinaFonta2 * ib + 2 + i * ib + j];
                        }
                    }
                    else
                    {
                        bBreakfromFontPixel = true;
                    }
                }
                if (!bBreakfromFontPixel)
                {
                    BitArray bits1 = new BitArray(ib * 8);
                    for (int i = 0; i < iVisinaFonta2; i++)
                    {
                        for (int j = 0; j < iSirinaFonta2; j++)
                        {
                            bits1[j] = ((b1[i * ib + j / 8] >> (7 - (j % 8)) & 0x01) == 1);
                            if (bits1[j])
                            {
                                for (int x = 0; x < iZoom + 1; x++)
                                {
                                    for (int y = 0; y < iZoom + 1; y++)
                                    {
                                        if ((iZoom + 1)*(iRedniBrKar2 * iSirinaFonta2 + j) + xkoor + x < iSirinaDispleja2 &
                                            (iZoom + 1) * i + ykoor + y < iVisinaDispleja2 & (iZoom + 1) * (iRedniBrKar2 * iSirinaFonta2 + j) + xkoor + x >= 0 & (iZoom + 1) * i + ykoor + y >= 0)
                                        {
                                            r1 = (iVisinaDispleja2 - 1 - ((iZoom + 1) * i + ykoor + y)) * (iSirinaDispleja2 * 3 + padding) +
                                               (iZoom + 1) * (iRedniBrKar2 * iSirinaFonta2 + j) * 3 + (xkoor + x) * 3;
                                            bData2[r1 + 2] = BojaPiksela.R;
                                            bData2[r1 + 1] = BojaPiksela.G;
                                            bData2[r1] = BojaPiksela.B;

                                            rgbValues2[PozicijaOdozgo(r1, iVisinaDispleja2, bd.Stride) + 2] = BojaPiksela.R;
                                            rgbValues2[PozicijaOdozgo(r1, iVisinaDispleja2, bd.Stride) + 1] = BojaPiksela.G;
                                            rgbValues2[PozicijaOdozgo(r1, iVisinaDispleja2, bd.Stride)] = BojaPiksela.B;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                for (int x = 0; x < iZoom + 1; x++)
                                {
                                    for (int y = 0; y < iZoom + 1; y++)
                                    {
                                        if ((iZoom + 1)*(iRedniBrKar2 * iSirinaFonta2 + j) + xkoor + x < iSirinaDispleja2 &
                                            (iZoom + 1) * i + ykoor + y < iVisinaDispleja2 & (iZoom + 1) * (iRedniBrKar2 * iSirinaFonta2 + j) + xkoor + x >= 0 & (iZoom + 1) * i + ykoor + y >= 0)
                                        {
                                            r1 = (iVisinaDispleja2 - 1 - ((iZoom + 1) * i + ykoor + y)) * (iSirinaDispleja2 * 3 + padding) +
                                               (iZoom + 1) * (iRedniBrKar2 * iSirinaFonta2 + j) * 3 + (xkoor + x) * 3;
                                            bData2[r1 + 2] = 0;
                                            bData2[r1 + 1] = 0;
                                            bData2[r1] = 0;

                                            rgbValues2[PozicijaOdozgo(r1, iVisinaDispleja2, bd.Stride) + 2] = 0;
                                            rgbValues2[PozicijaOdozgo(r1, iVisinaDispleja2, bd.Stride) + 1] = 0;
                                            rgbValues2[PozicijaOdozgo(r1, iVisinaDispleja2, bd.Stride)] = 0;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // iRedniBrKar2 advances only when the glyph was drawn.
                    iRedniBrKar2++;
                }
            }
            else
            {
                int ib = 1;
                // Row length in bytes is header width - 127 for widths of 128 and above, and 1
                // otherwise.
                if (iSirinaFonta2 >= 128) { ib = iSirinaFonta2 - (128) + 1; }
                Byte[] b1 = new Byte[iVisinaFonta2 * ib];
                for (int i = 0; i < iVisinaFonta2; i++)
                {
                    // Records here are iVisinaFonta2 * ib + 1 bytes long because of the trailing
                    // width byte.
                    if (b >= 32 && (b - 32) * (iVisinaFonta2 * ib + 1) + 2 + i * ib < bFont.Length)
                    {
                        for (int j = 0; j < ib; j++)
                        {
                            b1[i * ib + j] = bFont[(b - 32) * (iVisinaFonta2 * ib + 1) + 2 + i * ib + j];
                        }
                    }
                    else
                    {
                        iSirinaFonta2 = 0;
                        bBreakfromFontPixel = true;
                    }
                }
                if (!bBreakfromFontPixel)
                {

                    // The glyph's own width replaces the header width for the loops and for the
                    // advance at the end.
                    iSirinaFonta2 = bFont[(b - 32) * (iVisinaFonta2 * ib + 1) + 2 + iVisinaFonta2 * ib];
                    BitArray bits1 = new BitArray(ib * 8);
                    for (int i = 0; i < iVisinaFonta2; i++)
                    {
                        for (int j = 0; j < iSirinaFonta2; j++)
                        {
                            bits1[j] = ((b1[i * ib + j / 8] >> (7 - (j % 8)) & 0x01) == 1);
                            if (bits1[j])
                            {
                                for (int x = 0; x < iZoom + 1; x++)
                                {
                                    for (int y = 0; y < iZoom + 1; y++)
                                    {
                                        if (iTrenutnaPozKar2 + (iZoom + 1) * (j) + xkoor + x < iSirinaDispleja2 &
                                           (iZoom + 1) * i + ykoor + y < iVisinaDispleja2 & iTrenutnaPozKar2 + (iZoom + 1) * (j) + xkoor + x >= 0 & (iZoom + 1) * i + ykoor + y >= 0)
                                        {
                                            r1 = (iVisinaDispleja2 - 1 - ((iZoom + 1) * i + ykoor + y)) * (iSirinaDispleja2 * 3 + padding) +
                                               (iZoom + 1) * j * 3 + iTrenutnaPozKar2 * 3 + (xkoor + x) * 3;
                                            bData2[r1 + 2] = BojaPiksela.R;
                                            bData2[r1 + 1] = BojaPiksela.G;
                                            bData2[r1] = BojaPiksela.B;

                                            rgbValues2[PozicijaOdozgo(r1, iVisinaDispleja2, bd.Stride) + 2] = BojaPiksela.R;
                                            rgbValues2[PozicijaOdozgo(r1, iVisinaDispleja2, bd.Stride) + 1] = BojaPiksela.G;
                                            rgbValues2[PozicijaOdozgo(r1, iVisinaDispleja2, bd.Stride)] = BojaPiksela.B;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                for (int x = 0; x < iZoom + 1; x++)
                                {
                                    for (int y = 0; y < iZoom + 1; y++)
                                    {
                                        if (iTrenutnaPozKar2 + (iZoom + 1) * (j) + xkoor + x < iSirinaDispleja2 &
                                               (iZoom + 1) * i + ykoor + y < iVisinaDispleja2 & iTrenutnaPozKar2 + (iZoom + 1) * (j) + xkoor + x >= 0 & (iZoom + 1) * i + ykoor + y >= 0)
                                        {
                                            r1 = (iVisinaDispleja2 - 1 - ((iZoom + 1) * i + ykoor + y)) * (iSirinaDispleja2 * 3 + padding) +
                                               (iZoom + 1) * j * 3 + iTrenutnaPozKar2 * 3 + (xkoor + x) * 3;
                                            bData2[r1 + 2] = 0;
                                            bData2[r1 + 1] = 0;
                                            bData2[r1] = 0;

                                            rgbValues2[PozicijaOdozgo(r1, iVisinaDispleja2, bd.Stride) + 2] = 0;
                                            rgbValues2[PozicijaOdozgo(r1, iVisinaDispleja2, bd.Stride) + 1] = 0;
                                            rgbValues2[PozicijaOdozgo(r1, iVisinaDispleja2, bd.Stride)] = 0;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Advances the second display's running x offset by the zoomed glyph width.
                    iTrenutnaPozKar2 = iTrenutnaPozKar2 + iSirinaFonta2 * (iZoom + 1);
                }
            }

            bData2.CopyTo(this.buff2, 54);
            Stream stream = new MemoryStream(this.buff2);
            bmp = (Bitmap)Image.FromStream(stream);

            System.Runtime.InteropServices.Marshal.Copy(rgbValues2, 0, ptr, byteCount);

            #endregion Read Font from Picture

            bmp2.UnlockBits(bd);


            IntPtr hdc = grafika2.GetHdc();
            IntPtr hdc2 = CreateCompatibleDC(hdc);
            IntPtr hOld = SelectObject(hdc2, bmp2.GetHbitmap());
            BitBlt(hdc, 0, 0, bmp2.Width, bmp2.Height, hdc2, 0, 0, TernaryRasterOperations.SRCCOPY);
            IntPtr NewBitmap = SelectObject(hdc2, hOld);
            DeleteObject(NewBitmap);
            DeleteDC(hdc2);
            grafika2.ReleaseHdc(hdc);
            return bmp;
        }

        /// <summary>
        /// Returns a same-size copy of bmp drawn shifted by iHorizontala and iVertikala pixels;
        /// negative values move it left or up. Parts moved past an edge are cut off, and the
        /// uncovered strip stays transparent because a new Bitmap starts with all pixels zero.
        /// </summary>
        private Bitmap PomeriFont(Bitmap bmp, int iHorizontala, int iVertikala)
        {
            Bitmap bmp2 = new Bitmap(bmp.Width, bmp.Height);
            Graphics g = Graphics.FromImage(bmp2);

            g.DrawImage(bmp, iHorizontala, iVertikala);

            return bmp2;
        }

        /// <summary>
        /// Same shift as PomeriFont, applied to a bitmap passed in by the caller.
        /// </summary>
        private Bitmap PomeriFont2(Bitmap bmp, int iHorizontala, int iVertikala)
        {
            Bitmap bmp2 = new Bitmap(bmp.Width, bmp.Height);
            Graphics g = Graphics.FromImage(bmp2);

            g.DrawImage(bmp, iHorizontala, iVertikala);

            return bmp2;
        }

        /// <summary>
        /// Starts a fresh text for the first display. Clearing displayobjects and setting Sloj to
        /// the resulting count of 0 makes index 0 the layer that CrtajTekst appends, which its
        /// add-then-index step requires.
        /// </summary>
        private void CrtajKarakter(string sKarakter, int xkoor, int ykoor)
        {
            bNewLayer = true;
            displayobjects.Clear();
            Sloj = displayobjects.Count;
            CrtajTekst(sKarakter, xkoor, ykoor);
        }

        /// <summary>
        /// Second-display version of CrtajKarakter: it clears displayobjects2 so that Sloj2 is 0
        /// before CrtajTekst2 appends the new layer.
        /// </summary>
        private void CrtajKarakter2(string sKarakter, int xkoor, int ykoor)
        {
            bNewLayer2 = true;
            displayobjects2.Clear();
            Sloj2 = displayobjects2.Count;
            CrtajTekst2(sKarakter, xkoor, ykoor);
        }

        /// <summary>
        /// Builds or rebuilds the text layer Sloj. With bNewLayer set, a new DisplayObject is
        /// appended, and it must land at index Sloj, so Sloj has to equal the list count
        /// beforehand. Otherwise the layer's pixels and coordinate list are cleared so it is
        /// redrawn from scratch. Only a new layer takes sKarakter as its Text; an existing layer is
        /// encoded from its stored Text.
        /// </summary>
        private void CrtajTekst(string sKarakter, int xkoor, int ykoor)
        {
            if (!bNewLayer)
            {
                // displaypixel is indexed [row, column]. Each pixel's colour for this layer is
                // reset to CrnaBojaBajtNiz, and its layer flag is cleared.
                for (int i = 0; i < iSirinaDispleja; i++)
                {
                    for (int j = 0; j < iVisinaDispleja; j++)
                    {
                        displaypixel[j, i].Boje[Sloj] = CrnaBojaBajtNiz;
                        displaypixel[j, i].Layers[Sloj] = false;
                    }
                }
            }
            if (bNewLayer)
            {
                displayobject = new DisplayObject();
                displayobjects.Add(displayobject);
                displayobjects[Sloj].Pixelcoordinates = new List<KoordinataPiksela>();
                displayobjects[Sloj].Pixelcoordinates.Clear();
                displayobjects[Sloj].Tip = "Text";
                displayobjects[Sloj].Text = sKarakter;
                displayobjects[Sloj].Blinking = false;
                displayobjects[Sloj].RollingText = false;
                displayobjects[Sloj].RollingSpeed = 0;
                displayobjects[Sloj].RollingType = 0;
                displayobjects[Sloj].Zoom = 0;
                displayobjects[Sloj].FontIndex = 0;
                // Set from codePage here, then replaced below by the selected font's code page.
                displayobjects[Sloj].Encoding = codePage;
            }
            else
            {
                displayobjects[Sloj].Pixelcoordinates.Clear();
            }

            if (bNewLayer)
            {
                displayobjects[Sloj].Xstart = 0;
                displayobjects[Sloj].Ystart = 0;
                displayobjects[Sloj].Xend = 0;
                displayobjects[Sloj].Yend = 0;
            }
            else
            {
                // An existing layer keeps its origin but has its end pulled back to it, so the
                // text size is measured afresh.
                displayobjects[Sloj].Xend = displayobjects[Sloj].Xstart;
                displayobjects[Sloj].Yend = displayobjects[Sloj].Ystart;
            }
   
            // Text is encoded with the code page listed for the selected font, so each resulting
            // byte is a code looked up in that font's glyph table.
            defaultEnkoding = Encoding.GetEncoding(iFontEncodings[iRbrFonta]);
            displayobjects[Sloj].Encoding = iFontEncodings[iRbrFonta];

            byte[] g = new byte[0];
            // For code page 1256, the text first goes through Arabization.Arabize, and the bytes
            // are the low byte of each UTF-16 code unit. For example, 'A' is 41 00 in
            // Encoding.Unicode and keeps 0x41. The high byte is dropped, so any code unit above
            // 0xFF keeps only its lower half.
            if (iFontEncodings[iRbrFonta] == 1256)
            {
                string arabtext = Arabization.Arabize(displayobjects[Sloj].Text);
                g = Encoding.Unicode.GetBytes(arabtext);
                byte[] g1 = new byte[g.Length / 2];
                for (int i = 0; i < g1.Length; i++)
                {
                    g1[i] = g[i * 2];
                }
                // g is replaced by a copy of g1 with the same length.
                g = new byte[g1.Length];
                for (int i = 0; i < g.Length; i++)
                {
                    g[i] = g1[i];
                }
            }
            else
            {
                g = defaultEnkoding.GetBytes(displayobjects[Sloj].Text);
            }

            // Resets the counters that the glyph routines in this file use to place successive
            // characters, so the text starts at its origin.
            iRedniBrKar = 0;
            iTrenutnaPozKar = 0;
            // Each byte is passed to CitajSlovoizFonta with zoom 0, in text order; an empty
            // encoding result passes none.
            foreach (byte b in g)
            {
                CitajSlovoizFonta(b, xkoor, ykoor, 0);
            }
            // Size is taken from the extent recorded after the loop. With no bytes it is 0 by 0,
            // because Xend and Yend were set equal to the start above.
            displayobjects[Sloj].SirinaTeksta = displayobjects[Sloj].Xend - displayobjects[Sloj].Xstart;
            displayobjects[Sloj].VisinaTeksta = displayobjects[Sloj].Yend - displayobjects[Sloj].Ystart;
            // The picture is refreshed once after the whole string, not once per byte.
            OsveziSliku();
        }

        /// <summary>
        /// Second-display counterpart of CrtajTekst, using displaypixel2, displayobjects2, Sloj2,
        /// bNewLayer2 and iRbrFonta2 with the shared iFontEncodings table. The same index rule
        /// applies: with bNewLayer2 set, Sloj2 must equal the list count before the append.
        /// </summary>
        private void CrtajTekst2(string sKarakter, int xkoor, int ykoor)
        {
            if (!bNewLayer2)
            {
                for (int i = 0; i < iSirinaDispleja2; i++)
                {
                    for (int j = 0; j < iVisinaDispleja2; j++)
                    {
                        displaypixel2[j, i].Boje[Sloj2] = CrnaBojaBajtNiz;
                        displaypixel2[j, i].Layers[Sloj2] = false;
                    }
                }
            }
            if (bNewLayer2)
            {
                displayobject2 = new DisplayObject();
                displayobjects2.Add(displayobject2);
                displayobjects2[Sloj2].Pixelcoordinates = new List<KoordinataPiksela>();
                displayobjects2[Sloj2].Pixelcoordinates.Clear();
                displayobjects2[Sloj2].Tip = "Text";
                displayobjects2[Sloj2].Text = sKarakter;
                displayobjects2[Sloj2].Blinking = false;
                displayobjects2[Sloj2].RollingText = false;
                displayobjects2[Sloj2].RollingSpeed = 0;
                displayobjects2[Sloj2].RollingType = 0;
                displayobjects2[Sloj2].Zoom = 0;
                displayobjects2[Sloj2].FontIndex = 0;
                displayobjects2[Sloj2].Encoding = codePage;
            }
            else
            {
                displayobjects2[Sloj2].Pixelcoordinates.Clear();
            }

            if (bNewLayer2)
            {
                displayobjects2[Sloj2].Xstart = 0;
                displayobjects2[Sloj2].Ystart = 0;
                displayobjects2[Sloj2].Xend = 0;
                displayobjects2[Sloj2].Yend = 0;
            }
            else
            {
                displayobjects2[Sloj2].Xend = displayobjects2[Sloj2].Xstart;
                displayobjects2[Sloj2].Yend = displayobjects2[Sloj2].Ystart;
            }

            defaultEnkoding2 = Encoding.GetEncoding(iFontEncodings[iRbrFonta2]);
            displayobjects2[Sloj2].Encoding = iFontEncodings[iRbrFonta2];

            byte[] g = new byte[0];
            // Code page 1256 text is passed through Arabization.Arabize, and only the low byte of
            // each UTF-16 code unit is kept, as in CrtajTekst.
            if (iFontEncodings[iRbrFonta2] == 1256)
            {
                string arabtext = Arabization.Arabize(displayobjects2[Sloj2].Text);
                g = Encoding.Unicode.GetBytes(arabtext);
                byte[] g1 = new byte[g.Length / 2];
                for (int i = 0; i < g1.Length; i++)
                {
                    g1[i] = g[i * 2];
                }
                g = new byte[g1.Length];
                for (int i = 0; i < g.Length; i++)
                {
                    g[i] = g1[i];
                }
            }
            else
            {
                g = defaultEnkoding2.GetBytes(displayobjects2[Sloj2].Text);
            }

            // Starts the second display's glyph placement at its origin for this string.
            iRedniBrKar2 = 0;
            iTrenutnaPozKar2 = 0;
 

            foreach (byte b in g)
            {
                CitajSlovoizFonta2(b, xkoor, ykoor, 0);
            }
            // With no bytes, both sizes are 0, since Xend2 and Yend2 were reset to the start
            // above.
            displayobjects2[Sloj2].SirinaTeksta = displayobjects2[Sloj2].Xend - displayobjects2[Sloj2].Xstart;
            displayobjects2[Sloj2].VisinaTeksta = displayobjects2[Sloj2].Yend - displayobjects2[Sloj2].Ystart;

            OsveziSliku2();
        }
    }
}
