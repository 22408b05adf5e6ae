/*
 * Renders characters from fonts held as byte tables in bFontBajtovi into bitmaps and paints the
 * result straight onto two drawing surfaces, grafika and grafika2; each routine has a twin whose
 * fields and counters end in 2. CrtajFont turns a string into single-byte codes through a code
 * page and feeds each byte to CrtajSlovoizFonta, which looks up that byte's glyph record, writes
 * its pixels into both the BMP file bytes and the locked bitmap bits, rebuilds and returns the
 * bitmap, and blits it to the surface. The pen counters must be reset before each string, which
 * CrtajFont does, because each glyph draw advances them. CrtajTekstPanel2 renders one character,
 * either from the byte font or from a GDI+ font, and shows it enlarged as a grid of cells. For a
 * GDI+ font it also writes the rendered bits back into a byte-font record, in the same layout the
 * proportional read path decodes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    public partial class FontEditorForma : Form
    {
        /// <summary>
        /// Builds a glyph-sized image of sKarakter, thresholds it, and paints each pixel as a cell
        /// of an enlarged grid on grafika2. With bDNTFont false it also stores the glyph's bits in
        /// the byte font list. iVertikala and iHorizontala shift only the byte-font rendering.
        /// </summary>
        private void CrtajTekstPanel2(string sKarakter, bool bDNTFont, int iVertikala, int iHorizontala)
        {
            Bitmap bmpZaTMA = null;

            // The image size comes from iSirinaFonta2 and iVisinaFonta2. These were last set by a
            // CrtajSlovoizFonta2 call, which for a proportional font leaves the last glyph's own
            // width there. Because iSirinaDispleja2 and iVisinaDispleja2 also bound the clipping
            // in CrtajSlovoizFonta2, the CrtajFont2 call below draws into exactly this area.
            iSirinaDispleja2 = this.iSirinaFonta2;
            iVisinaDispleja2 = this.iVisinaFonta2;

            bmpZaTMA = new Bitmap(iSirinaDispleja2, iVisinaDispleja2); // Pravi novu bitmapu

            if(bDNTFont)
            {
                // The glyph is drawn at 0,0 with zoom 0, one bitmap pixel per font pixel, and only
                // then moved by PomeriFont2, so anything shifted past the edge is cut off.
                bmpZaTMA = CrtajFont2(sKarakter, sFontovi[iRbrFonta2], iFontEncodings[iRbrFonta2], bmpZaTMA, 0, 0, 0);
                bmpZaTMA = PomeriFont2(bmpZaTMA, iHorizontala, iVertikala);
            }
            else
            {
                // DrawString may leave partly lit edge pixels; they become on or off by the 127
                // threshold further down, not by their exact shade.
                Graphics g = Graphics.FromImage(bmpZaTMA);

                g.DrawString(sKarakter, fontTrenutni, new SolidBrush(Color.White), 0, 0); // Rastojanje piksela od gornjeg ruba. Horizontalno se pomera u fje
            }
                        
            // A 24bpp copy fixes the layout at 3 bytes per pixel, in B, G, R order. Every offset
            // below depends on that. Mono's Clone keeps 32 bits a pixel whatever format is asked,
            // so the copy is drawn, as in CrtajTekstPanel.
            Bitmap bmpPlatno = new Bitmap(bmpZaTMA.Width, bmpZaTMA.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            using (Graphics gPlatno = Graphics.FromImage(bmpPlatno)) gPlatno.DrawImageUnscaled(bmpZaTMA, 0, 0);

            // ms2, buff2 and bData2 are fields that CrtajFont2 above has just filled for its own
            // work; these assignments replace them with this image's bytes.
            ms2 = new MemoryStream();
            bmpPlatno.Save(ms2, System.Drawing.Imaging.ImageFormat.Bmp);

            buff2 = ms2.ToArray(); // Prekopira Bitmapu u niz bajtova
            ms2.Dispose();

            bData2 = null;
            Rectangle rect = new Rectangle(0, 0, bmpPlatno.Width, bmpPlatno.Height);
            System.Drawing.Imaging.BitmapData bmpData = bmpPlatno.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            // Example: a 10 pixel wide image has 30 bytes of colour per row, padded to 32, so
            // iStrudla is 2.
            int iStrudla = bmpData.Stride - bmpPlatno.Width * 3; // Stride ukljucuje 4-bajtnu strudlu, tako da je iStrudla razlika izmedju strudle i broja bajtova po redu

            bmpPlatno.UnlockBits(bmpData);

            // The pixels are taken only when the saved file is exactly a 54 byte header plus the
            // padded 24-bit rows. For 10 by 16 that is 480 + 54 + 32 = 566 bytes. With any other
            // length, bData2 stays null.
            if (buff2.Length == iSirinaDispleja2 * iVisinaDispleja2 * 3 + 54 + iStrudla * iVisinaDispleja2)
            {
                // 54 bytes is the BMP file header plus the info header, so bData2 starts at the
                // bottom pixel row, as BMP stores rows bottom up.
                bData2 = new byte[buff2.Length - 54];
                for (int i = 0; i < buff2.Length - 54; i++)
                {
                    bData2[i] = buff2[54 + i];
                }
            }

            // Each source pixel gets an iRazmak2 by iRazmak2 cell in this enlarged image.
            Bitmap bmp2 = new Bitmap(iSirinaDispleja2 * iRazmak2, iVisinaDispleja2 * iRazmak2);

            Color clrHex = Color.Black;
            Rectangle rect2 = new Rectangle(0, 0, bmp2.Width, bmp2.Height);
            System.Drawing.Imaging.BitmapData bmpData2 = bmp2.LockBits(rect2, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            IntPtr u2 = bmpData2.Scan0;
            int iBr2 = bmpData2.Stride * bmp2.Height;
            rgbValues2 = new byte[iBr2];

            // iStrudla2 is the row padding of the enlarged image. It enters the iPointer
            // arithmetic so that each row step equals the stride.
            int iStrudla2 = bmpData2.Stride - iSirinaDispleja2 * iRazmak2 * 3;

            // Every byte starts at 128 (mid grey). Parts of a cell not covered by its iSirK2 block
            // keep that grey and show as grid lines. With iRazmak2 8 and iSirK2 7, pixel (2,3)
            // fills x 16 to 22 and y 24 to 30, leaving x 23 and y 31 grey.
            for (int i = 0; i < rgbValues2.Length; i++)
            {
                rgbValues2[i] = 128;
            }

            int pozicija = 0;
            for (int i = 0; i < iSirinaDispleja2; i++) //Sirina displeja
            {
                for (int j = 0; j < iVisinaDispleja2; j++) //Visina displeja
                {
                    // The BMP row is flipped because the file stores the bottom row first.
                    // Example, width 10 (row of 32 bytes) and height 16: pixel i=3, j=0 sits at
                    // 15*32 + 9 = 489.
                    pozicija = (iVisinaDispleja2 - 1 - j) * (iSirinaDispleja2 * 3 + iStrudla) + i * 3;

                    // k walks the rows and l the columns of the iSirK2 by iSirK2 block drawn at
                    // the start of the cell.
                    for (int k = 0; k < iSirK2; k++)
                    {
                        for (int l = 0; l < iSirK2; l++)
                        {
                            // The locked bits are top down. The j term is iRazmak2 whole strides,
                            // k one stride, and i and l are columns. With iRazmak2 8 and width 10
                            // (stride 240), i=3, j=2, k=1, l=4 gives 3840 + 240 + 72 + 12 = 4164,
                            // which is row 17, column 28.
                            int iPointer = j * (iSirinaDispleja2 * iRazmak2 * 3 * iRazmak2 + iStrudla2 * iRazmak2) + k * (iSirinaDispleja2 * iRazmak2 * 3 + iStrudla2) + i * 3 * iRazmak2 + l * 3;
                            // A pixel counts as lit when any one channel is above 127. So (200,
                            // 50, 50) is lit in BojaPiksela and (100, 100, 100) is drawn black.
                            if (bData2[pozicija + 2] > 127 | bData2[pozicija + 1] > 127 | bData2[pozicija + 0] > 127)
                            {
                                rgbValues2[iPointer + 2] = BojaPiksela.R;
                                rgbValues2[iPointer + 1] = BojaPiksela.G;
                                rgbValues2[iPointer + 0] = BojaPiksela.B;
                            }
                            else
                            {
                                rgbValues2[iPointer + 2] = 0;
                                rgbValues2[iPointer + 1] = 0;
                                rgbValues2[iPointer + 0] = 0;
                            }
                        }
                    }
                }
            }

            // For a GDI+ font the thresholded pixels are packed into a glyph record of
            // iWindowsVisinaFonta2 rows, each (iWindowsSirinaFonta2 - 1) / 8 + 1 bytes long,
            // followed by one width byte.
            if (!bDNTFont)
            {
                // Example: iWindowsSirinaFonta2 10 gives 2 bytes per row. With height 16 that is
                // 32 bytes of bits, and each record takes 33 bytes.
                int iCeoBrbajtova = ((iWindowsSirinaFonta2 - 1) / 8 + 1) * iWindowsVisinaFonta2;

                // Records follow the 2 header bytes and are indexed by iRbrKaraktera2 - 32. For
                // code 65 with 33 byte records, the record starts at 2 + 33*33 = 1091. The copy
                // includes the width byte.
                byte[] bWinBajtovi = IskopirajIzNiza(bFontBajtovi[iRbrFonta2], 2 + (iRbrKaraktera2 - 32) * (iCeoBrbajtova + 1), iCeoBrbajtova + 1);
                int iSirBajtova = (iWindowsSirinaFonta2 - 1) / 8 + 1;
                for (int j = 0; j < iVisinaDispleja2; j++) //Visina displeja
                {
                    for (int i = 0; i < iSirinaDispleja2; i++) //Sirina displeja
                    {
                        pozicija = (iVisinaDispleja2 - 1 - j) * (iSirinaDispleja2 * 3 + iStrudla) + i * 3;
                        if (bData2[pozicija + 2] > 127 | bData2[pozicija + 1] > 127 | bData2[pozicija + 0] > 127)
                        {
                            // Bits are packed most significant first. Column 9 of row j sets value
                            // 64 (2 to the power 7 - 1) in byte j*iSirBajtova + 1. Bits are only
                            // ORed in, so bits already present in the copied record remain set.
                            bWinBajtovi[j*iSirBajtova+i/8] |= (byte)(System.Math.Pow(2, (7 - (i % 8))));
                        }
                    }
                }
                // The final byte of the record holds the glyph's pixel width, which is the byte
                // CrtajSlovoizFonta reads for proportional fonts.
                bWinBajtovi[bWinBajtovi.Length-1] = (byte)iSirinaDispleja2;
                // The record is read from font iRbrFonta2 but written into the last font in
                // bFontBajtovi, at the same offset.
                bWinBajtovi.CopyTo(bFontBajtovi[bFontBajtovi.Count - 1], 2 + (iRbrKaraktera2 - 32) * (iCeoBrbajtova + 1));
            }
            
            // The cell colours go into bmp2 before UnlockBits, which is when the locked 24-bit
            // data is written back to the bitmap.
            Marshal.Copy(rgbValues2, 0, u2, iBr2);
            bmp2.UnlockBits(bmpData2);

            // GetHbitmap makes a GDI bitmap handle. It is selected into a memory DC and copied
            // onto the surface at 0,0 with SRCCOPY, then the surface's device context is released.
            IntPtr hdc = grafika2.GetHdc(); //handle to a device context
            var memDc = CreateCompatibleDC(hdc);
            var hBitmap = SelectObject(memDc, bmp2.GetHbitmap());
            BitBlt(hdc, 0, 0, bmp2.Width, bmp2.Height, memDc, 0, 0, TernaryRasterOperations.SRCCOPY);
            // Selecting the saved object back returns the handle made by GetHbitmap; that handle
            // is the one deleted, and the memory DC is deleted after it.
            var hOld2 = SelectObject(memDc, hBitmap);
            DeleteObject(hOld2);
            DeleteDC(memDc);
            grafika2.ReleaseHdc(hdc);
        }

        /// <summary>
        /// Draws stekst into bmpUlaz one byte-coded character at a time, starting at xkoord,
        /// ykoord. Each pixel is scaled to an (iZoomTeksta + 1) square, and the bitmap returned by
        /// the last character draw is returned.
        /// </summary>
        public Bitmap CrtajFont(string stekst, string sfont, int ienkoding, Bitmap bmpUlaz, int xkoord, int ykoord, int iZoomTeksta)
        {
            Encoding enc;
            // The four values 1259 to 1262 select ISO-8859-3, -2, -1 and -5 by name. Any other
            // value is passed to GetEncoding as a code page number.
            if (ienkoding == 1259)
            {
                enc = Encoding.GetEncoding("iso-8859-3");
            }
            else if (ienkoding == 1260)
            {
                enc = Encoding.GetEncoding("iso-8859-2");
            }
            else if (ienkoding == 1261)
            {
                enc = Encoding.GetEncoding("iso-8859-1");
            }
            else if (ienkoding == 1262)
            {
                enc = Encoding.GetEncoding("iso-8859-5");
            }
            else
            {
                enc = Encoding.GetEncoding(ienkoding);
            }
            // One byte per character is what the glyph tables are indexed by (code - 32).
            // Characters the code page lacks become the encoding's fallback byte.
            byte[] b = enc.GetBytes(stekst);
            // The character count and pen position start from zero for each string. Without this
            // reset a second call would continue where the previous text ended.
            iRedniBrKar = 0;
            iTrenutnaPozKar = 0;
            // Each call takes the previous call's output, so characters accumulate on one bitmap.
            foreach (byte karakter in b)
                bmpUlaz = CrtajSlovoizFonta(karakter, xkoord, ykoord, bmpUlaz, iZoomTeksta);
            return bmpUlaz;
        }

        /// <summary>
        /// Same as CrtajFont but for the second surface. It resets iRedniBrKar2 and
        /// iTrenutnaPozKar2 and draws with CrtajSlovoizFonta2.
        /// </summary>
        public Bitmap CrtajFont2(string stekst, string sfont, int ienkoding, Bitmap bmpUlaz, int xkoord, int ykoord, int iZoomTeksta)
        {
            Encoding enc;
            if (ienkoding == 1259)
            {
                enc = Encoding.GetEncoding("iso-8859-3");
            }
            else if (ienkoding == 1260)
            {
                enc = Encoding.GetEncoding("iso-8859-2");
            }
            else if (ienkoding == 1261)
            {
                enc = Encoding.GetEncoding("iso-8859-1");
            }
            else if (ienkoding == 1262)
            {
                enc = Encoding.GetEncoding("iso-8859-5");
            }
            else
            {
                enc = Encoding.GetEncoding(ienkoding);
            }
            byte[] b = enc.GetBytes(stekst);
            // These counters are the ones CrtajSlovoizFonta2 advances per glyph, so they must be
            // zero before the first byte.
            iRedniBrKar2 = 0;
            iTrenutnaPozKar2 = 0;

            foreach (byte karakter in b)
                bmpUlaz = CrtajSlovoizFonta2(karakter, xkoord, ykoord, bmpUlaz, iZoomTeksta);
            return bmpUlaz;
        }

        /// <summary>
        /// Draws one glyph, code b, from font iRbrFonta onto a copy of bmp at the current pen
        /// position. Lit pixels take BojaPiksela and unlit ones are set black. It returns the
        /// updated bitmap and paints it on grafika at 0,0. Offsets assume bmp is iSirinaDispleja by
        /// iVisinaDispleja.
        /// </summary>
        private Bitmap CrtajSlovoizFonta(byte b, int xkoor, int ykoor, Bitmap bmp, int iZoom)
        {
            // The pixels are kept twice: as BMP file bytes (bData inside buff) to rebuild the
            // returned bitmap, and as locked bits (rgbValues) to blit to the screen. Every write
            // goes to both. Mono's Clone keeps 32 bits a pixel whatever format is asked, so the
            // 24bpp copy is drawn, as in CrtajTekstPanel.
            Bitmap bmpPlatno = new Bitmap(bmp.Width, bmp.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            using (Graphics gPlatno = Graphics.FromImage(bmpPlatno)) gPlatno.DrawImageUnscaled(bmp, 0, 0);

            // ms is a field and is replaced on every call.
            ms = new MemoryStream();
            bmpPlatno.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);

            Rectangle rect = new Rectangle(0, 0, bmpPlatno.Width, bmpPlatno.Height);
            System.Drawing.Imaging.BitmapData bmpData = bmpPlatno.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            
            IntPtr u = bmpData.Scan0; // Get the address of the first line 

            // The buffer covers whole strides, padding included, so it can be copied back to the
            // locked bits unchanged.
            int iBr = bmpData.Stride * bmpPlatno.Height; // Declare an array to hold the bytes of the bitmap.

            byte[] rgbValues = new byte[iBr];

            // The current pixels are read first, so any pixel the glyph does not touch keeps its
            // colour when the array is written back.
            Marshal.Copy(u, rgbValues, 0, iBr);

            // This is the same row padding as the BMP pixel rows, so one pozicija, with its row
            // order reversed for the locked bits, indexes both buffers.
            int iStrudla = bmpData.Stride - bmpPlatno.Width * 3; // Stride ukljucuje 4-bajtnu strudlu, tako da je iStrudla razlika izmedju strudle i broja bajtova po redu

            

            buff = ms.ToArray(); // Prekopira Bitmapu u niz bajtova
            ms.Dispose();

            // bData holds the BMP pixel rows without the 54 byte header. Drawing edits bData in
            // place, and it is copied back into buff afterwards.
            bData = new byte[buff.Length - 54];
            for (int i = 0; i < buff.Length - 54; i++)
            {
                bData[i] = buff[54 + i];
            }

            bool bLoadError = false;

            // Byte 0 of a font table is a width and byte 1 the glyph height. Glyph records start
            // at offset 2.
            byte[] bTmp = bFontBajtovi[iRbrFonta]; // Font je izvucen iz fajla u bajtovima
            iSirinaFonta = bTmp[0];
            iVisinaFonta = bTmp[1];
            int pozicija = 0;

            // A header width of 1 to 127 means a fixed-width table: every record has the same size
            // and no width byte. A value of 0 or 128 and above takes the proportional layout in
            // the else branch.
            if (iSirinaFonta > 0 & iSirinaFonta < 128)
            {
                // Rows are rounded up to whole bytes. Width 12 gives Ceiling(1.5) = 2 bytes per
                // row.
                int iWinfontSirinaBajt = (int)Math.Ceiling((decimal)iSirinaFonta / 8); // Winfont ima latinicu kao fixed-d fonc. Svako slovo je istog raspona piksela (koliko je sirok karakter sa najsirim nogama). 
                byte[] bWinFontBajt = new byte[iVisinaFonta * iWinfontSirinaBajt];

                for (int i = 0; i < iVisinaFonta; i++)
                {

                    // Record size is height times row bytes. With width 12 and height 16, code 65
                    // has row i at 33*32 + 2 + 2i = 1058 + 2i. Codes below 32 have no record.
                    if (b >= 32 && (((b - 32) * iVisinaFonta * iWinfontSirinaBajt) + 2 + (i * iWinfontSirinaBajt)) < bTmp.Length)
                    {
                        for (int j = 0; j < iWinfontSirinaBajt; j++)
                        {
                            bWinFontBajt[i * iWinfontSirinaBajt + j] = bTmp[((b - 32) * iVisinaFonta * iWinfontSirinaBajt) + 2 + (i * iWinfontSirinaBajt) + j];
                        }
                    }
                    else
                    {
                        // Any missing row marks the whole glyph as failed. Then nothing is drawn
                        // and the character counter does not advance.
                        bLoadError = true;
                    }
                }

                if (!bLoadError)
                {
                    // Only the first iSirinaFonta entries are used; each is set just before it is
                    // tested.
                    BitArray tmpArray = new BitArray(iWinfontSirinaBajt * 8); // Bitarray je tipa bool - true je true
                    for (int v = 0; v < iVisinaFonta; v++)
                    {
                        for (int i = 0; i < iSirinaFonta; i++)
                        {
                            // Bit 7 of a byte is the leftmost pixel. A row byte of 160 (binary
                            // 10100000) lights columns 0 and 2.
                            tmpArray[i] = ((bWinFontBajt[v * iWinfontSirinaBajt + i / 8] >> (7 - i % 8) & 1) == 1) ? true : false;
                            if (tmpArray[i])
                            {
                                // Each font pixel becomes an (iZoom + 1) square block. j runs
                                // across and k down.
                                for (int j = 0; j < iZoom + 1; j++)
                                {
                                    for (int k = 0; k < iZoom + 1; k++)
                                    {
                                        // Parts of a glyph outside the display area are skipped
                                        // pixel by pixel, so text can start at negative
                                        // coordinates or run past the right edge.
                                        if (((iZoom + 1) * (iRedniBrKar * iSirinaFonta + i) + xkoor + j) < iSirinaDispleja &
                                            ((iZoom + 1) * v + ykoor + k) < iVisinaDispleja &
                                            ((iZoom + 1) * (iRedniBrKar * iSirinaFonta + i) + xkoor + j) >= 0 &
                                            ((iZoom + 1) * v + ykoor + k) >= 0)
                                        {
                                            // In the fixed layout, x is (iZoom + 1) times
                                            // (character count * width + column), plus xkoor + j.
                                            // Example, display 64 by 32 (row 192 bytes, no
                                            // padding), zoom 0, second 8 pixel character, i=2,
                                            // v=5: x is 10, y is 5, giving (31 - 5)*192 + 30 =
                                            // 5022.
                                            pozicija = (iVisinaDispleja - 1 - ((iZoom + 1) * v + ykoor + k)) * (iSirinaDispleja * 3 + iStrudla) + (iZoom + 1) * (iRedniBrKar * iSirinaFonta + i) * 3 + (xkoor + j) * 3;
                                            bData[pozicija + 2] = BojaPiksela.R;
                                            bData[pozicija + 1] = BojaPiksela.G;
                                            bData[pozicija + 0] = BojaPiksela.B;
                                            // The same pixel is written to the top-down locked
                                            // bits, which PozicijaOdozgo finds from the bottom-up
                                            // BMP offset.
                                            rgbValues[PozicijaOdozgo(pozicija, iVisinaDispleja, bmpData.Stride) + 2] = BojaPiksela.R;
                                            rgbValues[PozicijaOdozgo(pozicija, iVisinaDispleja, bmpData.Stride) + 1] = BojaPiksela.G;
                                            rgbValues[PozicijaOdozgo(pozicija, iVisinaDispleja, bmpData.Stride) + 0] = BojaPiksela.B;
                                        }
                                    }
                                }
                            } //Nacrtaj crno polje ako je pod nogom u prethodnom karakteru
                            else
                            {
                                // Unlit font pixels are written black rather than skipped. This
                                // clears whatever an earlier glyph left in this glyph's box.
                                for (int j = 0; j < iZoom + 1; j++)
                                {
                                    for (int k = 0; k < iZoom + 1; k++)
                                    {
                                        if (((iZoom + 1) * (iRedniBrKar * iSirinaFonta + i) + xkoor + j) < iSirinaDispleja &
                                            ((iZoom + 1) * v + ykoor + k) < iVisinaDispleja &
                                            ((iZoom + 1) * (iRedniBrKar * iSirinaFonta + i) + xkoor + j) >= 0 &
                                            ((iZoom + 1) * v + ykoor + k) >= 0)
                                        {
                                            pozicija = (iVisinaDispleja - 1 - ((iZoom + 1) * v + ykoor + k)) * (iSirinaDispleja * 3 + iStrudla) + (iZoom + 1) * (iRedniBrKar * iSirinaFonta + i) * 3 + (xkoor + j) * 3;
                                            bData[pozicija + 2] = 0;
                                            bData[pozicija + 1] = 0;
                                            bData[pozicija + 0] = 0;
                                            rgbValues[PozicijaOdozgo(pozicija, iVisinaDispleja, bmpData.Stride) + 2] = 0;
                                            rgbValues[PozicijaOdozgo(pozicija, iVisinaDispleja, bmpData.Stride) + 1] = 0;
                                            rgbValues[PozicijaOdozgo(pozicija, iVisinaDispleja, bmpData.Stride) + 0] = 0;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The character counter advances only for a glyph that loaded; it multiplies
                    // the fixed width for the next glyph's x.
                    iRedniBrKar += 1;
                }
            }
            else
            {
                // In the proportional layout, header width 128 means 1 byte per row, 129 means 2
                // bytes, and so on. Header 0 also uses 1 byte.
                int iWinfontSirinaBajt = 1;
                if (!(iSirinaFonta < 128))
                {
                    iWinfontSirinaBajt = iSirinaFonta - 128 + 1; // Winfont ima latinicu kao fixed-d fonc. Svako slovo je istog raspona piksela (koliko je sirok karakter sa najsirim nogama). 
                }
                byte[] bWinFontBajt = new byte[iVisinaFonta * iWinfontSirinaBajt];

                for (int i = 0; i < iVisinaFonta; i++)
                {

                    // Each record is height times row bytes plus one width byte. With header 129
                    // and height 16, code 65 has row i at 33*33 + 2 + 2i = 1091 + 2i, and its
                    // width byte is at 1123.
                    if (b >= 32 && (((b - 32) * (iVisinaFonta * iWinfontSirinaBajt + 1)) + 2 + i * iWinfontSirinaBajt) < bTmp.Length)
                    {
                        for (int j = 0; j < iWinfontSirinaBajt; j++)
                        {
                            bWinFontBajt[i * iWinfontSirinaBajt + j] = bTmp[((b - 32) * (iVisinaFonta * iWinfontSirinaBajt + 1)) + 2 + i * iWinfontSirinaBajt + j];
                        }
                    }
                    else
                    {
                        // On failure the width is zeroed, so the pen does not move for this
                        // character.
                        iSirinaFonta = 0;
                        bLoadError = true;
                    }

                }


                if (!bLoadError)
                {
                    // The header value is replaced by this glyph's own width from its last byte.
                    // It limits the columns drawn and the pen step, and it stays in iSirinaFonta
                    // after the call.
                    iSirinaFonta = bTmp[(b - 32) * (iVisinaFonta * iWinfontSirinaBajt + 1) + 2 + iVisinaFonta * iWinfontSirinaBajt];

                    BitArray tmpArray = new BitArray(iWinfontSirinaBajt * 8); // Bitarray je tipa bool - true je true
                    for (int v = 0; v < iVisinaFonta; v++)
                    {
                        for (int i = 0; i < iSirinaFonta; i++)
                        {
                            tmpArray[i] = ((bWinFontBajt[v * iWinfontSirinaBajt + i / 8] >> (7 - i % 8) & 1) == 1) ? true : false;
                            if (tmpArray[i])
                            {
                                for (int j = 0; j < iZoom + 1; j++)
                                {
                                    for (int k = 0; k < iZoom + 1; k++)
                                    {
                                        // Here x comes from the running pen position
                                        // iTrenutnaPozKar, which is already in zoomed pixels, plus
                                        // the scaled column.
                                        if (((iZoom + 1) * i + iTrenutnaPozKar + xkoor + j) < iSirinaDispleja & ((iZoom + 1) * v + ykoor + k) < iVisinaDispleja 
                                            & (((iZoom + 1) * i + iTrenutnaPozKar + xkoor + j) >= 0) & (((iZoom + 1) * v + ykoor + k) >= 0))
                                        {
                                            pozicija = (iVisinaDispleja - 1 - ((iZoom + 1) * v + ykoor + k)) * (iSirinaDispleja * 3 + iStrudla) + (iZoom + 1) * i * 3 + iTrenutnaPozKar * 3 + (xkoor + j) * 3;
                                            bData[pozicija + 2] = BojaPiksela.R;
                                            bData[pozicija + 1] = BojaPiksela.G;
                                            bData[pozicija + 0] = BojaPiksela.B;
                                            rgbValues[PozicijaOdozgo(pozicija, iVisinaDispleja, bmpData.Stride) + 2] = BojaPiksela.R;
                                            rgbValues[PozicijaOdozgo(pozicija, iVisinaDispleja, bmpData.Stride) + 1] = BojaPiksela.G;
                                            rgbValues[PozicijaOdozgo(pozicija, iVisinaDispleja, bmpData.Stride) + 0] = BojaPiksela.B;
                                        }
                                    }
                                }
                            } //Nacrtaj crno polje ako je pod nogom u prethodnom karakteru
                            else
                            {
                                for (int j = 0; j < iZoom + 1; j++)
                                {
                                    for (int k = 0; k < iZoom + 1; k++)
                                    {
                                        if (((iZoom + 1) * i + iTrenutnaPozKar + xkoor + j) < iSirinaDispleja & ((iZoom + 1) * v + ykoor + k) < iVisinaDispleja 
                                            & (((iZoom + 1) * i + iTrenutnaPozKar + xkoor + j) >= 0) & (((iZoom + 1) * v + ykoor + k) >= 0))
                                        {
                                            pozicija = (iVisinaDispleja - 1 - ((iZoom + 1) * v + ykoor + k)) * (iSirinaDispleja * 3 + iStrudla) + (iZoom + 1) * i * 3 + iTrenutnaPozKar * 3 + (xkoor + j) * 3;
                                            bData[pozicija + 2] = 0;
                                            bData[pozicija + 1] = 0;
                                            bData[pozicija + 0] = 0;
                                            rgbValues[PozicijaOdozgo(pozicija, iVisinaDispleja, bmpData.Stride) + 2] = 0;
                                            rgbValues[PozicijaOdozgo(pozicija, iVisinaDispleja, bmpData.Stride) + 1] = 0;
                                            rgbValues[PozicijaOdozgo(pozicija, iVisinaDispleja, bmpData.Stride) + 0] = 0;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The pen moves by this glyph's width times the zoom. A 7 pixel glyph at iZoom
                    // 1 moves it 14 pixels.
                    iTrenutnaPozKar += iSirinaFonta * (iZoom + 1);
                }
            }

            // The edited pixels go back behind the original header. Decoding that byte array gives
            // the bitmap this method returns.
            bData.CopyTo(buff, 54);
            // The stream is not disposed here; GDI+ needs a stream to stay open while a bitmap
            // loaded from it is in use.
            Stream myStream = new MemoryStream(buff);
            bmp = (Bitmap)Bitmap.FromStream(myStream);
            // The second copy of the edits goes into bmpPlatno, which is the bitmap shown on
            // screen.
            Marshal.Copy(rgbValues, 0, u, iBr);
            bmpPlatno.UnlockBits(bmpData);

            // bmpPlatno is blitted to grafika the same way as in CrtajTekstPanel2, restoring the
            // DC's previous object and deleting the GetHbitmap handle.
            IntPtr hdc = grafika.GetHdc(); //handle to a device context
            var memDc = CreateCompatibleDC(hdc);
            var hBitmap = SelectObject(memDc, bmpPlatno.GetHbitmap());
            BitBlt(hdc, 0, 0, bmpPlatno.Width, bmpPlatno.Height, memDc, 0, 0, TernaryRasterOperations.SRCCOPY);
            var hOld2 = SelectObject(memDc, hBitmap);
            DeleteObject(hOld2);
            DeleteDC(memDc);
            grafika.ReleaseHdc(hdc);

            return bmp;
        }

        /// <summary>
        /// Converts an offset in bottom-up rows of iRedBajtova bytes into the offset of the same
        /// byte in top-down rows, keeping the column.
        /// </summary>
        private static int PozicijaOdozgo(int pozicija, int iVisina, int iRedBajtova)
        {
            // Example: stride 192, height 32, offset 5022 is row 26, column byte 30. It maps to
            // (31 - 26)*192 + 30 = 990, which is row 5 from the top.
            return (iVisina - 1 - pozicija / iRedBajtova) * iRedBajtova + pozicija % iRedBajtova;
        }

        /// <summary>
        /// Twin of CrtajSlovoizFonta for the second surface. It reads font iRbrFonta2, advances
        /// iRedniBrKar2 and iTrenutnaPozKar2, clips to iSirinaDispleja2 by iVisinaDispleja2, and
        /// blits to grafika2.
        /// </summary>
        private Bitmap CrtajSlovoizFonta2(byte b, int xkoor, int ykoor, Bitmap bmp, int iZoom)
        {
            Bitmap bmpPlatno = new Bitmap(bmp.Width, bmp.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            using (Graphics gPlatno = Graphics.FromImage(bmpPlatno)) gPlatno.DrawImageUnscaled(bmp, 0, 0);

            ms2 = new MemoryStream();
            bmpPlatno.Save(ms2, System.Drawing.Imaging.ImageFormat.Bmp);

            Rectangle rect = new Rectangle(0, 0, bmpPlatno.Width, bmpPlatno.Height);
            System.Drawing.Imaging.BitmapData bmpData = bmpPlatno.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            IntPtr u = bmpData.Scan0; // Get the address of the first line 

            int iBr = bmpData.Stride * bmpPlatno.Height; // Declare an array to hold the bytes of the bitmap.

            // Unlike the first twin, the locked copy lives in the field rgbValues2, which
            // CrtajTekstPanel2 also reuses for its enlarged image.
            rgbValues2 = new byte[iBr];

            Marshal.Copy(u, rgbValues2, 0, iBr);

            int iStrudla = bmpData.Stride - bmpPlatno.Width * 3; // Stride ukljucuje 4-bajtnu strudlu, tako da je iStrudla razlika izmedju strudle i broja bajtova po redu



            // buff2 and bData2 are fields as well; CrtajTekstPanel2 replaces them after this
            // returns.
            buff2 = ms2.ToArray(); // Prekopira Bitmapu u niz bajtova
            ms2.Dispose();

            bData2 = new byte[buff2.Length - 54];
            for (int i = 0; i < buff2.Length - 54; i++)
            {
                bData2[i] = buff2[54 + i];
            }

            bool bLoadError = false;

            // The font header updates iSirinaFonta2 and iVisinaFonta2, which CrtajTekstPanel2
            // reads to size its next image.
            byte[] bTmp = bFontBajtovi[iRbrFonta2]; // Font je izvucen iz fajla u bajtovima
            iSirinaFonta2 = bTmp[0];
            iVisinaFonta2 = bTmp[1];
            int pozicija = 0;

            // The same layout choice as in CrtajSlovoizFonta: 1 to 127 means fixed width, and
            // anything else means proportional records with a trailing width byte.
            if (iSirinaFonta2 > 0 & iSirinaFonta2 < 128)
            {
                int iWinfontSirinaBajt = (int)Math.Ceiling((decimal)iSirinaFonta2 / 8); // Winfont ima latinicu kao fixed-d fonc. Svako slovo je istog raspona piksela (koliko je sirok karakter sa najsirim nogama). 
                byte[] bWinFontBajt = new byte[iVisinaFonta2 * iWinfontSirinaBajt];

                for (int i = 0; i < iVisinaFonta2; i++)
                {

                    if (b >= 32 && (((b - 32) * iVisinaFonta2 * iWinfontSirinaBajt) + 2 + (i * iWinfontSirinaBajt)) < bTmp.Length)
                    {
                        for (int j = 0; j < iWinfontSirinaBajt; j++)
                        {
                            bWinFontBajt[i * iWinfontSirinaBajt + j] = bTmp[((b - 32) * iVisinaFonta2 * iWinfontSirinaBajt) + 2 + (i * iWinfontSirinaBajt) + j];
                        }
                    }
                    else
                    {
                        bLoadError = true;
                    }
                }

                if (!bLoadError)
                {
                    BitArray tmpArray = new BitArray(iWinfontSirinaBajt * 8); // Bitarray je tipa bool - true je true
                    for (int v = 0; v < iVisinaFonta2; v++)
                    {
                        for (int i = 0; i < iSirinaFonta2; i++)
                        {
                            tmpArray[i] = ((bWinFontBajt[v * iWinfontSirinaBajt + i / 8] >> (7 - i % 8) & 1) == 1) ? true : false;
                            if (tmpArray[i])
                            {
                                for (int j = 0; j < iZoom + 1; j++)
                                {
                                    for (int k = 0; k < iZoom + 1; k++)
                                    {
                                        if (((iZoom + 1) * (iRedniBrKar2 * iSirinaFonta2 + i) + xkoor + j) < iSirinaDispleja2 &
                                            ((iZoom + 1) * v + ykoor + k) < iVisinaDispleja2 &
                                            ((iZoom + 1) * (iRedniBrKar2 * iSirinaFonta2 + i) + xkoor + j) >= 0 &
                                            ((iZoom + 1) * v + ykoor + k) >= 0)
                                        {
                                            pozicija = (iVisinaDispleja2 - 1 - ((iZoom + 1) * v + ykoor + k)) * (iSirinaDispleja2 * 3 + iStrudla) + (iZoom + 1) * (iRedniBrKar2 * iSirinaFonta2 + i) * 3 + (xkoor + j) * 3;
                                            bData2[pozicija + 2] = BojaPiksela.R;
                                            bData2[pozicija + 1] = BojaPiksela.G;
                                            bData2[pozicija + 0] = BojaPiksela.B;
                                            rgbValues2[PozicijaOdozgo(pozicija, iVisinaDispleja2, bmpData.Stride) + 2] = BojaPiksela.R;
                                            rgbValues2[PozicijaOdozgo(pozicija, iVisinaDispleja2, bmpData.Stride) + 1] = BojaPiksela.G;
                                            rgbValues2[PozicijaOdozgo(pozicija, iVisinaDispleja2, bmpData.Stride) + 0] = BojaPiksela.B;
                                        }
                                    }
                                }
                            } //Nacrtaj crno polje ako je pod nogom u prethodnom karakteru
                            else
                            {
                                for (int j = 0; j < iZoom + 1; j++)
                                {
                                    for (int k = 0; k < iZoom + 1; k++)
                                    {
                                        if (((iZoom + 1) * (iRedniBrKar2 * iSirinaFonta2 + i) + xkoor + j) < iSirinaDispleja2 &
                                            ((iZoom + 1) * v + ykoor + k) < iVisinaDispleja2 &
                                            ((iZoom + 1) * (iRedniBrKar2 * iSirinaFonta2 + i) + xkoor + j) >= 0 &
                                            ((iZoom + 1) * v + ykoor + k) >= 0)
                                        {
                                            pozicija = (iVisinaDispleja2 - 1 - ((iZoom + 1) * v + ykoor + k)) * (iSirinaDispleja2 * 3 + iStrudla) + (iZoom + 1) * (iRedniBrKar2 * iSirinaFonta2 + i) * 3 + (xkoor + j) * 3;
                                            bData2[pozicija + 2] = 0;
                                            bData2[pozicija + 1] = 0;
                                            bData2[pozicija + 0] = 0;
                                            rgbValues2[PozicijaOdozgo(pozicija, iVisinaDispleja2, bmpData.Stride) + 2] = 0;
                                            rgbValues2[PozicijaOdozgo(pozicija, iVisinaDispleja2, bmpData.Stride) + 1] = 0;
                                            rgbValues2[PozicijaOdozgo(pozicija, iVisinaDispleja2, bmpData.Stride) + 0] = 0;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The fixed-width character counter for the second surface.
                    iRedniBrKar2 += 1;
                }
            }
            else
            {
                int iWinfontSirinaBajt = 1;
                if (!(iSirinaFonta2 < 128))
                {
                    iWinfontSirinaBajt = iSirinaFonta2 - 128 + 1; // Winfont ima latinicu kao fixed-d fonc. Svako slovo je istog raspona piksela (koliko je sirok karakter sa najsirim nogama). 
                }
                byte[] bWinFontBajt = new byte[iVisinaFonta2 * iWinfontSirinaBajt];

                for (int i = 0; i < iVisinaFonta2; i++)
                {

                    if (b >= 32 && (((b - 32) * (iVisinaFonta2 * iWinfontSirinaBajt + 1)) + 2 + i * iWinfontSirinaBajt) < bTmp.Length)
                    {
                        for (int j = 0; j < iWinfontSirinaBajt; j++)
                        {
                            bWinFontBajt[i * iWinfontSirinaBajt + j] = bTmp[((b - 32) * (iVisinaFonta2 * iWinfontSirinaBajt + 1)) + 2 + i * iWinfontSirinaBajt + j];
                        }
                    }
                    else
                    {
                        iSirinaFonta2 = 0;
                        bLoadError = true;
                    }

                }


                if (!bLoadError)
                {
                    // The glyph's own width replaces the header value in iSirinaFonta2. After the
                    // last glyph, that width is what CrtajTekstPanel2 uses as the image width on
                    // its next call.
                    iSirinaFonta2 = bTmp[(b - 32) * (iVisinaFonta2 * iWinfontSirinaBajt + 1) + 2 + iVisinaFonta2 * iWinfontSirinaBajt];
                    
                    BitArray tmpArray = new BitArray(iWinfontSirinaBajt * 8); // Bitarray je tipa bool - true je true
                    for (int v = 0; v < iVisinaFonta2; v++)
                    {
                        for (int i = 0; i < iSirinaFonta2; i++)
                        {
                            tmpArray[i] = ((bWinFontBajt[v * iWinfontSirinaBajt + i / 8] >> (7 - i % 8) & 1) == 1) ? true : false;
                            if (tmpArray[i])
                            {
                                for (int j = 0; j < iZoom + 1; j++)
                                {
                                    for (int k = 0; k < iZoom + 1; k++)
                                    {
                                        if (((iZoom + 1) * i + iTrenutnaPozKar2 + xkoor + j) < iSirinaDispleja2 & ((iZoom + 1) * v + ykoor + k) < iVisinaDispleja2 
                                            & (((iZoom + 1) * i + iTrenutnaPozKar2 + xkoor + j) >= 0) & (((iZoom + 1) * v + ykoor + k) >= 0))
                                        {
                                            pozicija = (iVisinaDispleja2 - 1 - ((iZoom + 1) * v + ykoor + k)) * (iSirinaDispleja2 * 3 + iStrudla) + (iZoom + 1) * i * 3 + iTrenutnaPozKar2 * 3 + (xkoor + j) * 3;
                                            bData2[pozicija + 2] = BojaPiksela.R;
                                            bData2[pozicija + 1] = BojaPiksela.G;
                                            bData2[pozicija + 0] = BojaPiksela.B;
                                            rgbValues2[PozicijaOdozgo(pozicija, iVisinaDispleja2, bmpData.Stride) + 2] = BojaPiksela.R;
                                            rgbValues2[PozicijaOdozgo(pozicija, iVisinaDispleja2, bmpData.Stride) + 1] = BojaPiksela.G;
                                            rgbValues2[PozicijaOdozgo(pozicija, iVisinaDispleja2, bmpData.Stride) + 0] = BojaPiksela.B;
                                        }
                                    }
                                }
                            } //Nacrtaj crno polje ako je pod nogom u prethodnom karakteru
                            else
                            {
                                for (int j = 0; j < iZoom + 1; j++)
                                {
                                    for (int k = 0; k < iZoom + 1; k++)
                                    {
                                        if (((iZoom + 1) * i + iTrenutnaPozKar2 + xkoor + j) < iSirinaDispleja2 & ((iZoom + 1) * v + ykoor + k) < iVisinaDispleja2
                                            & (((iZoom + 1) * i + iTrenutnaPozKar2 + xkoor + j) >= 0) & (((iZoom + 1) * v + ykoor + k) >= 0))
                                        {
                                            pozicija = (iVisinaDispleja2 - 1 - ((iZoom + 1) * v + ykoor + k)) * (iSirinaDispleja2 * 3 + iStrudla) + (iZoom + 1) * i * 3 + iTrenutnaPozKar2 * 3 + (xkoor + j) * 3;
                                            bData2[pozicija + 2] = 0;
                                            bData2[pozicija + 1] = 0;
                                            bData2[pozicija + 0] = 0;
                                            rgbValues2[PozicijaOdozgo(pozicija, iVisinaDispleja2, bmpData.Stride) + 2] = 0;
                                            rgbValues2[PozicijaOdozgo(pozicija, iVisinaDispleja2, bmpData.Stride) + 1] = 0;
                                            rgbValues2[PozicijaOdozgo(pozicija, iVisinaDispleja2, bmpData.Stride) + 0] = 0;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The pen for the second surface advances by the glyph width times (iZoom +
                    // 1).
                    iTrenutnaPozKar2 += iSirinaFonta2 * (iZoom + 1);
                }
            }

            bData2.CopyTo(buff2, 54);
            Stream myStream = new MemoryStream(buff2);
            // The returned bitmap is decoded from buff2, whose stream stays open.
            bmp = (Bitmap)Bitmap.FromStream(myStream);
            Marshal.Copy(rgbValues2, 0, u, iBr);
            bmpPlatno.UnlockBits(bmpData);


            // Shows the glyph area on grafika2 at 0,0.
            IntPtr hdc = grafika2.GetHdc(); //handle to a device context
            var memDc = CreateCompatibleDC(hdc);
            var hBitmap = SelectObject(memDc, bmpPlatno.GetHbitmap());
            BitBlt(hdc, 0, 0, bmpPlatno.Width, bmpPlatno.Height, memDc, 0, 0, TernaryRasterOperations.SRCCOPY);
            var hOld2 = SelectObject(memDc, hBitmap);
            DeleteObject(hOld2);
            DeleteDC(memDc);
            grafika2.ReleaseHdc(hdc);

            return bmp;
        }
        
        /// <summary>
        /// Returns a new bitmap of the same size with bmp drawn at the given offset. Pixels moved
        /// past an edge are lost, and the uncovered strip is left empty.
        /// </summary>
        private Bitmap PomeriFont(Bitmap bmp, 
            int iHorizontala, int iVertikala)
        {
            Bitmap bmp2 = new Bitmap(bmp.Width, bmp.Height);
            Graphics g2 = Graphics.FromImage(bmp2);
            // Negative offsets move the image left or up.
            g2.DrawImage(bmp, iHorizontala, iVertikala);
            return bmp2;
        }

        /// <summary>
        /// Same as PomeriFont; CrtajTekstPanel2 uses it to place the byte-font glyph.
        /// </summary>
        private Bitmap PomeriFont2(Bitmap bmp, 
            int iHorizontala, int iVertikala)
        {
            Bitmap bmp2 = new Bitmap(bmp.Width, bmp.Height);
            Graphics g2 = Graphics.FromImage(bmp2);
            g2.DrawImage(bmp, iHorizontala,  iVertikala);
            return bmp2;
        }

        /// <summary>
        /// Starts a fresh layer with only this character. The display object list is emptied before
        /// CrtajTekst draws it.
        /// </summary>
        private void CrtajKarakter(
            string sKarakter, int xkoor, int ykoor)
        {        
            bNewLayer = true;
            displayobjects.Clear();
            // After Clear the count is zero, so the new text becomes layer 0.
            Sloj = displayobjects.Count;
            CrtajTekst(sKarakter, xkoor, ykoor); // Stavlja defaultni tekst
        }

        /// <summary>
        /// Twin of CrtajKarakter for the second list: it sets bNewLayer2, empties displayobjects2,
        /// sets Sloj2 to 0, and calls CrtajTekst2.
        /// </summary>
        private void CrtajKarakter2(
            string sKarakter, int xkoor, int ykoor)
        {
            bNewLayer2 = true;
            displayobjects2.Clear();
            Sloj2 = displayobjects2.Count;
            CrtajTekst2(sKarakter, xkoor, ykoor); // Stavlja defaultni tekst
        }

    }
}
