/*
 * Turns frames packed in one raw byte array into 24-bit pictures, for three pixel formats: one bit
 * per pixel, one gray byte per pixel, and three bytes per pixel. Each extractor cuts one frame out
 * of bRawData with IskopirajIzNiza and writes blue-green-red pixels into a BMP image held in
 * memory. That BMP is either one it saves from a blank Bitmap or one the caller passes in with its
 * header already filled. It then returns the bytes, or a Bitmap decoded from them. The public
 * fields supply the display size, the foreground tint, the background color and the cross-shaped
 * mask, and every call reads them afresh. The resizing variants scale with GDI+ nearest-neighbour
 * drawing and keep their intermediate streams, bitmaps and graphics object in private fields, so
 * calls on one instance overwrite each other's intermediates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Imaging;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

namespace DisplayStudio2017
{
    /// <summary>
    /// Holds display geometry and colors as public fields that every extractor reads on each call.
    /// The field initialisers give a 1 by 1 display and null data, so callers must assign the size
    /// and bRawData before extracting anything; the 1-bit extractors address rows from the size and
    /// frame numbers from the same size.
    /// </summary>
    public class IzdvajanjeFrejmova
    {
        /// <summary>
        /// Display height in pixels. It sets how many rows each loop walks, the size of one frame
        /// in bRawData (together with the row width), and the thirds used by the cross mask.
        /// IzdvojFrejmiPromeniVelicinuSTARO can raise it as a side effect.
        /// </summary>
        public int iVisinaDispleja = 1;
        /// <summary>
        /// Display width in pixels. Raw rows are this value rounded up: to a multiple of 32 bits
        /// for 1-bit frames, and to a multiple of 4 pixels for gray and three-byte frames.
        /// </summary>
        public int iSirinaDispleja = 1;
        public byte[] bLastFrame = null;
        /// <summary>
        /// All frames back to back, with no header or separator. Frame n starts at n times the
        /// frame size of the format in use, so the same array must not be read with a different
        /// format or size. The field starts null, and any extractor then fails in IskopirajIzNiza.
        /// </summary>
        public byte[] bRawData = null;
        public int iBrojFrejmova = 0;
        /// <summary>
        /// Foreground color. Lit pixels of 1-bit frames take it unchanged; gray frames multiply it
        /// by the pixel level over 256.
        /// </summary>
        public byte bRed = 0;
        public byte bGreen = 0;
        public byte bBlue = 0;
        /// <summary>
        /// When true, only a plus-shaped region inside a square as wide as the display is tall
        /// keeps frame content. Every other pixel gets the background color.
        /// </summary>
        public bool bOblikKrsta = false;
        /// <summary>
        /// Background color painted outside the cross. With the defaults of 0xff in all three
        /// channels it is white; it is not used at all when bOblikKrsta is false.
        /// </summary>
        public byte bRedPozadina = 0xff;
        public byte bGreenPozadina = 0xff;
        public byte bBluePozadina = 0xff;
        
        /// <summary>
        /// Stream that bmpslika was decoded from in the last resize call. It is replaced on every
        /// such call and keeps the stream reachable until then.
        /// </summary>
        private Stream streamNovi = null;
        /// <summary>
        /// The frame as decoded from the caller's header and frame bytes, at its unscaled size and
        /// still upside down, before it is drawn onto bmpZoom.
        /// </summary>
        private Bitmap bmpslika = null;
        /// <summary>
        /// Scaled result of the last resize call, and the Bitmap those methods return. Each call
        /// assigns a new object, so a Bitmap a caller already holds is not redrawn by later calls.
        /// </summary>
        private Bitmap bmpZoom = null;
        /// <summary>
        /// Graphics object that draws onto the current bmpZoom. A new one is created in each resize
        /// call.
        /// </summary>
        private Graphics g = null;
        /// <summary>
        /// Whole-image rectangles passed to DrawImage: the source rectangle covers bmpslika and the
        /// destination covers bmpZoom, so one draw call scales the entire frame.
        /// </summary>
        private Rectangle srcRect = new Rectangle();
        private Rectangle dstRect = new Rectangle();
        /// <summary>
        /// Stream behind the bmpZoom that is rebuilt after the cross mask or the gray tint has been
        /// written into saved BMP bytes.
        /// </summary>
        private Stream streamNoviZoom = null;

        /// <summary>
        /// Decodes frame iBrojFrejma of 1-bit data into a new 24-bit Bitmap: each set bit becomes a
        /// foreground pixel and each clear bit a black one. The BMP bytes come from saving a blank
        /// Bitmap of the display size, so the header and the row padding always match that size.
        /// Bits are read most significant first, so bit 7 of a row's first byte is column 0.
        /// </summary>
        public Bitmap IzdvojFrejm(int iBrojFrejma)
        {
            // Rows of 1-bit frames are padded to a multiple of 32 bits. Width 50 rounds to 64
            // bits, which is 8 bytes per raw row.
            int iBitmapSirina = (int)(Math.Ceiling((double)iSirinaDispleja / (double)32) * 32);

            // A blank picture whose only job is to be saved as BMP, which provides a header and a
            // pixel area of the right size to overwrite.
            Bitmap img = new Bitmap(iSirinaDispleja, iVisinaDispleja, PixelFormat.Format24bppRgb);


            // Frame offset. With height 16 and 8-byte rows one frame is 128 bytes, so frame 2
            // starts at byte 256. A frame number past the end makes IskopirajIzNiza read outside
            // bRawData and throw.
            int iPozicija = iBrojFrejma * ((iVisinaDispleja * iBitmapSirina / 8));
            byte[] buff = IskopirajIzNiza(bRawData, iPozicija, iVisinaDispleja * iBitmapSirina / 8);


            // The memory stream collects the saved file, so the header and pixel bytes can be
            // edited as one array.
            MemoryStream stream = new MemoryStream();
            // A saved 24-bit BMP has a 54-byte header (a 14-byte file header plus a 40-byte info
            // header) before the pixels, and every position below adds 54 to skip it.
            img.Save(stream, ImageFormat.Bmp);
            // buf is the complete BMP file; only its pixel area is overwritten below, and the
            // header is left as saved.
            byte[] buf = stream.ToArray();

            // Loop limits: rows run from 0 to the height and columns from 0 to the width. Both
            // start values stay 0, so subtracting i1h and i2h below changes nothing.
            Int32 i1h = 0;
            Int32 i1v = iVisinaDispleja;
            Int32 i2h = 0;
            Int32 i2v = iSirinaDispleja;
            // This is the offset of the last stored row, which is the top row of the picture,
            // because BMP stores rows bottom-up. Each row is iSirinaDispleja * 3 bytes rounded
            // up to a multiple of 4, as in the saved file.
            Int32 pomocna1 = (i1v - 1) * ((iSirinaDispleja * 3 + 3) / 4 * 4);
            // With width 50 and height 16 this row length is 152, and the top picture row starts
            // 15 * 152 = 2280 bytes into the pixel area.
            Int32 pomocna2 = (iSirinaDispleja * 3 + 3) / 4 * 4;
            // Bytes per raw row, for example 8 for width 50. It equals the rounded bit width
            // divided by 8.
            Int32 red = iBitmapSirina / 8;
            Int32 pozicija = 0;
            byte bajtic = 0;
            Int32 buff1 = 0;

            // trenutniBrojSirokog counts rows and trenutniBrojUskog counts columns in every loop
            // of this class.
            int trenutniBrojSirokog=0;
            int trenutniBrojUskog=0;

            // Plain mode: every pixel of the display comes from the frame, and the background
            // color is never used.
            if (bOblikKrsta == false)
            {
                for (trenutniBrojSirokog = i1h; trenutniBrojSirokog < i1v; trenutniBrojSirokog++)
                {
                    for (trenutniBrojUskog = i2h; trenutniBrojUskog < i2v; trenutniBrojUskog++)
                    {
                        // Row r, column c lands at 54 + (height - 1 - r) * stride + 3c. Row 0
                        // therefore goes to the last stored row, because BMP stores rows
                        // bottom-up.
                        pozicija = 54 + pomocna1 - trenutniBrojSirokog * pomocna2 + trenutniBrojUskog * 3;

                        // Mask for column c within its byte, most significant bit first. For c =
                        // 10 the mask is 0x80 >> 2 = 0x20, tested against byte 1 of the row.
                        bajtic = (byte)(0x80 >> (trenutniBrojUskog % 8));
                        buff1 = buff[(trenutniBrojSirokog - i1h) * red + (trenutniBrojUskog - i2h) / 8] & bajtic;

                        // Any nonzero result means the bit is set; the mask keeps only that one
                        // bit.
                        if (buff1 > 0)
                        {
                            // BMP pixels are stored blue, green, red, so offset 2 is red and
                            // offset 0 is blue.
                            buf[pozicija + 2] = bRed;
                            buf[pozicija + 1] = bGreen;
                            buf[pozicija + 0] = bBlue;
                        }
                        else
                        {
                            // Clear bits draw black, not the background color. The background is
                            // only used outside the cross.
                            buf[pozicija + 2] = 0;
                            buf[pozicija + 1] = 0;
                            buf[pozicija + 0] = 0;
                        }
                    }// end for (Int32 j = i2h; j < i2v; ++j)
                }// end for (Int32 i = i1h; i < i1v; ++i)
            }
            else
            {
                // Cross mode walks the same rows and columns, but only reads the frame inside the
                // cross.
                for (trenutniBrojSirokog = i1h; trenutniBrojSirokog < i1v; trenutniBrojSirokog++)
                {
                    for (trenutniBrojUskog = i2h; trenutniBrojUskog < i2v; trenutniBrojUskog++)
                    {
                        pozicija = 54 + pomocna1 - trenutniBrojSirokog * pomocna2 + trenutniBrojUskog * 3;

                        // Because && binds tighter than ||, this is three cases. The first is the
                        // left arm: columns below h/3 in the middle third of rows. The second is
                        // the middle column band at every row. The third is the right arm: columns
                        // from 2h/3 up to h in the middle rows. With h = 9, columns 3–5 are kept
                        // at all rows, columns 0–2 and 6–8 only in rows 3–5, and columns 9 and up
                        // never. The column thirds use the height, so the cross fills an h by h
                        // square at the left edge.
                        if ((trenutniBrojUskog < iVisinaDispleja / 3) && ((trenutniBrojSirokog >= iVisinaDispleja / 3) && (trenutniBrojSirokog < iVisinaDispleja * 2 / 3)) ||
                            (trenutniBrojUskog >= iVisinaDispleja / 3) && (trenutniBrojUskog < iVisinaDispleja * 2 / 3) ||
                            (trenutniBrojUskog >= iVisinaDispleja * 2 / 3) && (trenutniBrojUskog < iVisinaDispleja) && ((trenutniBrojSirokog >= iVisinaDispleja / 3) && (trenutniBrojSirokog < iVisinaDispleja * 2 / 3)))
                        {
                            bajtic = (byte)(0x80 >> (trenutniBrojUskog % 8));
                            buff1 = buff[(trenutniBrojSirokog - i1h) * red + (trenutniBrojUskog - i2h) / 8] & bajtic;

                            if (buff1 > 0)
                            {
                                buf[pozicija + 2] = bRed;
                                buf[pozicija + 1] = bGreen;
                                buf[pozicija + 0] = bBlue;
                            }
                            else
                            {
                                buf[pozicija + 2] = 0;
                                buf[pozicija + 1] = 0;
                                buf[pozicija + 0] = 0;
                            }

                        }
                        else
                        {
                            // Outside the cross the frame is not read; the pixel takes the
                            // background color.
                            buf[pozicija + 2] = bRedPozadina;
                            buf[pozicija + 1] = bGreenPozadina;
                            buf[pozicija + 0] = bBluePozadina;
                        }

                    }// end for (Int32 j = i2h; j < i2v; ++j)
                }// end for (Int32 i = i1h; i < i1v; ++i)
            }


            // Decodes the edited BMP bytes into the returned Bitmap. The stream is left open for
            // the bitmap's lifetime, which GDI+ needs for bitmaps built from a stream.
            Stream stream1 = new MemoryStream(buf);
            Bitmap img1 = new Bitmap(stream1);
            return img1;
        }

        /// <summary>
        /// Same walk and cross handling as IzdvojFrejm, but each raw byte is a gray level from 0 to
        /// 255 that scales the foreground color. Level 0 gives black, and higher levels approach
        /// bRed, bGreen and bBlue.
        /// </summary>
        public Bitmap IzdvojFrejmGrayscale(int iBrojFrejma)
        {

            // Gray rows hold one byte per pixel, padded to a multiple of 4. Width 50 gives 52
            // bytes per row.
            int iBitmapSirina = (int)(Math.Ceiling((double)iSirinaDispleja / (double)4) * 4);


            Bitmap img = new Bitmap(iSirinaDispleja, iVisinaDispleja, PixelFormat.Format24bppRgb);


            // Frame size is the height times the padded width. Height 16 and width 50 give 832
            // bytes, so frame 3 starts at byte 2496.
            int iPozicija = iBrojFrejma * (iVisinaDispleja * iBitmapSirina);
            byte[] buff = IskopirajIzNiza(bRawData, iPozicija, iVisinaDispleja * iBitmapSirina);


            MemoryStream stream = new MemoryStream();
            img.Save(stream, ImageFormat.Bmp);
            byte[] buf = stream.ToArray();

            Int32 i1h = 0;
            Int32 i1v = iVisinaDispleja;
            Int32 i2h = 0;
            Int32 i2v = iSirinaDispleja;
            Int32 pomocna1 = (i1v - 1) * ((iSirinaDispleja * 3 + 3) / 4 * 4);
            Int32 pomocna2 = (iSirinaDispleja * 3 + 3) / 4 * 4;

            // The raw row stride in bytes equals the padded width, since each pixel is one byte.
            Int32 red = iBitmapSirina;
            Int32 pozicija = 0;
            byte bajtic = 0;
            double greyscale = 0;

            if (bOblikKrsta == false)
            {
                for (Int32 trenutniBrojSirokog = i1h; trenutniBrojSirokog < i1v; trenutniBrojSirokog++)
                {
                    for (Int32 trenutniBrojUskog = i2h; trenutniBrojUskog < i2v; trenutniBrojUskog++)
                    {
                        pozicija = 54 + pomocna1 - trenutniBrojSirokog * pomocna2 + trenutniBrojUskog * 3;

                        // The raw index is row * padded width + column. Row 2, column 5 with
                        // 52-byte rows is byte 109.
                        bajtic = buff[(trenutniBrojSirokog - i1h) * red + (trenutniBrojUskog - i2h)];
                        // Dividing by 256 instead of 255 keeps the factor below 1. Level 255 with
                        // color 255 gives 255 * 255 / 256 = 254.0, which the cast makes 254, so
                        // full color is never reached. Level 128 with color 200 gives 100.
                        greyscale = (double)bajtic / 256f;

                        // The cast truncates rather than rounds. Each channel is scaled
                        // separately, so the tint's hue stays fixed while its brightness follows
                        // the level.
                        buf[pozicija + 2] = (byte)(greyscale * (double)bRed);
                        buf[pozicija + 1] = (byte)(greyscale * (double)bGreen);
                        buf[pozicija + 0] = (byte)(greyscale * (double)bBlue);

                    }// end for (Int32 j = i2h; j < i2v; ++j)
                }// end for (Int32 i = i1h; i < i1v; ++i)
            }
            else
            {
                for (Int32 trenutniBrojSirokog = i1h; trenutniBrojSirokog < i1v; trenutniBrojSirokog++)
                {
                    for (Int32 trenutniBrojUskog = i2h; trenutniBrojUskog < i2v; trenutniBrojUskog++)
                    {
                        pozicija = 54 + pomocna1 - trenutniBrojSirokog * pomocna2 + trenutniBrojUskog * 3;

                        // Same cross test as the 1-bit decode; only pixels inside it read a gray
                        // level from the frame.
                        if ((trenutniBrojUskog < iVisinaDispleja / 3) && ((trenutniBrojSirokog >= iVisinaDispleja / 3) && (trenutniBrojSirokog < iVisinaDispleja * 2 / 3)) ||
                            (trenutniBrojUskog >= iVisinaDispleja / 3) && (trenutniBrojUskog < iVisinaDispleja * 2 / 3) ||
                            (trenutniBrojUskog >= iVisinaDispleja * 2 / 3) && (trenutniBrojUskog < iVisinaDispleja) && ((trenutniBrojSirokog >= iVisinaDispleja / 3) && (trenutniBrojSirokog < iVisinaDispleja * 2 / 3)))
                        {
                            bajtic = buff[(trenutniBrojSirokog - i1h) * red + (trenutniBrojUskog - i2h)];
                            greyscale = (double)bajtic / 256f;

                            buf[pozicija + 2] = (byte)(greyscale * (double)bRed);
                            buf[pozicija + 1] = (byte)(greyscale * (double)bGreen);
                            buf[pozicija + 0] = (byte)(greyscale * (double)bBlue);

                        }
                        else
                        {
                            // Background pixels get the background color at full strength, without
                            // any scaling by level.
                            buf[pozicija + 2] = bRedPozadina;
                            buf[pozicija + 1] = bGreenPozadina;
                            buf[pozicija + 0] = bBluePozadina;
                        }
                    }// end for (Int32 j = i2h; j < i2v; ++j)
                }// end for (Int32 i = i1h; i < i1v; ++i)
            }


            // Returns a Bitmap decoded from the edited bytes. The stream stays open with it.
            Stream stream1 = new MemoryStream(buf);
            Bitmap img1 = new Bitmap(stream1);
            return img1;
        }


        /// <summary>
        /// Copies frame iBrojFrejma of three-byte pixels into a new 24-bit Bitmap. It puts rows
        /// into BMP bottom-up order and applies the cross mask if set, but no tint.
        /// </summary>
        public Bitmap IzdvojFrejmRGB(int iBrojFrejma)
        {

            // The pixel count per raw row is rounded up to a multiple of 4, so a raw row is that
            // count times 3 bytes. Width 50 gives 52 pixels, which is 156 bytes.
            int iBitmapSirina = (int)(Math.Ceiling((double)iSirinaDispleja / (double)4) * 4);


            Bitmap img = new Bitmap(iSirinaDispleja, iVisinaDispleja, PixelFormat.Format24bppRgb);


            // Height 16 with 156-byte rows makes a frame of 2496 bytes, so frame 1 starts at byte
            // 2496.
            int iPozicija = iBrojFrejma * (iVisinaDispleja * iBitmapSirina*3);
            byte[] buff = IskopirajIzNiza(bRawData, iPozicija, iVisinaDispleja * iBitmapSirina * 3);


            MemoryStream stream = new MemoryStream();
            img.Save(stream, ImageFormat.Bmp);
            byte[] buf = stream.ToArray();

            Int32 i1h = 0;
            Int32 i1v = iVisinaDispleja;
            Int32 i2h = 0;
            Int32 i2v = iSirinaDispleja;
            Int32 pomocna1 = (i1v - 1) * ((iSirinaDispleja * 3 + 3) / 4 * 4);
            Int32 pomocna2 = (iSirinaDispleja * 3 + 3) / 4 * 4;

            // Raw row stride in bytes: three bytes for each padded pixel.
            Int32 red = iBitmapSirina*3;
            Int32 pozicija = 0;
            byte bajtic = 0;
            Int32 bajtiU3B = 0;

            if (bOblikKrsta == false)
            {
                for (Int32 trenutniBrojSirokog = i1h; trenutniBrojSirokog < i1v; trenutniBrojSirokog++)
                {
                    for (Int32 trenutniBrojUskog = i2h; trenutniBrojUskog < i2v; trenutniBrojUskog++)
                    {
                        pozicija = 54 + pomocna1 - trenutniBrojSirokog * pomocna2 + trenutniBrojUskog * 3;

                        // Source offset of pixel c in row r is r * stride + 3c. Row 1, column 2
                        // with 156-byte rows is byte 162.
                        bajtiU3B = (trenutniBrojSirokog - i1h) * red + (trenutniBrojUskog - i2h) * 3;
                        // Bytes are copied in the same order they appear, so the raw data must
                        // already hold each pixel as blue, green, red, like BMP.
                        buf[pozicija + 2] = buff[bajtiU3B + 2];
                        buf[pozicija + 1] = buff[bajtiU3B + 1];
                        buf[pozicija + 0] = buff[bajtiU3B];

                    }// end for (Int32 j = i2h; j < i2v; ++j)
                }// end for (Int32 i = i1h; i < i1v; ++i)
            }
            else
            {
                for (Int32 trenutniBrojSirokog = i1h; trenutniBrojSirokog < i1v; trenutniBrojSirokog++)
                {
                    for (Int32 trenutniBrojUskog = i2h; trenutniBrojUskog < i2v; trenutniBrojUskog++)
                    {
                        pozicija = 54 + pomocna1 - trenutniBrojSirokog * pomocna2 + trenutniBrojUskog * 3;

                        // Cross mode copies a source pixel only inside the cross; every other
                        // pixel is painted with the background color.
                        if ((trenutniBrojUskog < iVisinaDispleja / 3) && ((trenutniBrojSirokog >= iVisinaDispleja / 3) && (trenutniBrojSirokog < iVisinaDispleja * 2 / 3)) ||
                            (trenutniBrojUskog >= iVisinaDispleja / 3) && (trenutniBrojUskog < iVisinaDispleja * 2 / 3) ||
                            (trenutniBrojUskog >= iVisinaDispleja * 2 / 3) && (trenutniBrojUskog < iVisinaDispleja) && ((trenutniBrojSirokog >= iVisinaDispleja / 3) && (trenutniBrojSirokog < iVisinaDispleja * 2 / 3)))
                        {

                            bajtiU3B = (trenutniBrojSirokog - i1h) * red + (trenutniBrojUskog - i2h) * 3;
                            buf[pozicija + 2] = buff[bajtiU3B + 2];
                            buf[pozicija + 1] = buff[bajtiU3B + 1];
                            buf[pozicija + 0] = buff[bajtiU3B];


                        }
                        else
                        {
                            buf[pozicija + 2] = bRedPozadina;
                            buf[pozicija + 1] = bGreenPozadina;
                            buf[pozicija + 0] = bBluePozadina;
                        }
                    }// end for (Int32 j = i2h; j < i2v; ++j)
                }// end for (Int32 i = i1h; i < i1v; ++i)
            }


            // Decodes the filled BMP bytes into the Bitmap that is returned.
            Stream stream1 = new MemoryStream(buf);
            Bitmap img1 = new Bitmap(stream1);
            return img1;
        }

        /// <summary>
        /// The same 1-bit decode as IzdvojFrejm, but it returns the whole BMP file as bytes, header
        /// included, instead of a Bitmap.
        /// </summary>
        public byte[] IzdvojFrejmBajtove(int iBrojFrejma)
        {
            // Raw rows are again padded to 32 bits; width 20 becomes 32 bits, which is 4 bytes.
            int iBitmapSirina = (int)(Math.Ceiling((double)iSirinaDispleja / (double)32) * 32);

            // A blank Bitmap again provides the header and pixel area through the save below.
            Bitmap img = new Bitmap(iSirinaDispleja, iVisinaDispleja, PixelFormat.Format24bppRgb);


            // Frame offset uses the same 1-bit frame size as IzdvojFrejm, height times padded bits
            // over 8.
            int iPozicija = iBrojFrejma * ((iVisinaDispleja * iBitmapSirina / 8));
            byte[] buff = IskopirajIzNiza(bRawData, iPozicija, iVisinaDispleja * iBitmapSirina / 8);


            MemoryStream stream = new MemoryStream();
            img.Save(stream, ImageFormat.Bmp);
            byte[] buf = stream.ToArray();

            Int32 i1h = 0;
            Int32 i1v = iVisinaDispleja;
            Int32 i2h = 0;
            Int32 i2v = iSirinaDispleja;
            // Row length here is width * 3 bytes, with no rounding term. Width 32 gives 96 bytes,
            // and the top picture row starts (height - 1) * 96 bytes into the pixel area.
            Int32 pomocna1 = (i1v - 1) * iSirinaDispleja * 3;
            Int32 pomocna2 = iSirinaDispleja * 3;

            Int32 red = iBitmapSirina/8;
            Int32 pozicija = 0;
            byte bajtic = 0;
            Int32 trenutniBrojUskog = 0;
            Int32 trenutniBrojSirokog = 0;
            Int32 buff1 = 0;


            if (bOblikKrsta == false)
            {
                for (trenutniBrojSirokog = i1h; trenutniBrojSirokog < i1v; ++trenutniBrojSirokog)
                {
                    for (trenutniBrojUskog = i2h; trenutniBrojUskog < i2v; ++trenutniBrojUskog)
                    {

                        // Position formula as in IzdvojFrejm, using the row length set just above.
                        pozicija = 54 + pomocna1 - trenutniBrojSirokog * pomocna2 + trenutniBrojUskog * 3;

                        // Bit mask by column within its byte, most significant bit first.
                        bajtic = (byte)(0x80 >> (trenutniBrojUskog % 8));
                        buff1 = buff[(trenutniBrojSirokog - i1h) * red + (trenutniBrojUskog - i2h) / 8] & bajtic;

                        if (buff1 > 0)
                        {
                            buf[pozicija + 2] = bRed;
                            buf[pozicija + 1] = bGreen;
                            buf[pozicija + 0] = bBlue;
                        }
                        else
                        {
                            buf[pozicija + 2] = 0;
                            buf[pozicija + 1] = 0;
                            buf[pozicija + 0] = 0;
                        }


                    }// end for (Int32 j = i2h; j < i2v; ++j)
                }// end for (Int32 i = i1h; i < i1v; ++i)
            }
            else
            {
                for (trenutniBrojSirokog = i1h; trenutniBrojSirokog < i1v; ++trenutniBrojSirokog)
                {
                    for (trenutniBrojUskog = i2h; trenutniBrojUskog < i2v; ++trenutniBrojUskog)
                    {

                        pozicija = 54 + pomocna1 - trenutniBrojSirokog * pomocna2 + trenutniBrojUskog * 3;

                        // Same three-part cross test: left arm, full middle band, and right arm.
                        if ((trenutniBrojUskog < iVisinaDispleja / 3) && ((trenutniBrojSirokog >= iVisinaDispleja / 3) && (trenutniBrojSirokog < iVisinaDispleja * 2 / 3)) ||
                            (trenutniBrojUskog >= iVisinaDispleja / 3) && (trenutniBrojUskog < iVisinaDispleja * 2 / 3) ||
                            (trenutniBrojUskog >= iVisinaDispleja * 2 / 3) && (trenutniBrojUskog < iVisinaDispleja) && ((trenutniBrojSirokog >= iVisinaDispleja / 3) && (trenutniBrojSirokog < iVisinaDispleja * 2 / 3)))
                        {
                            bajtic = (byte)(0x80 >> (trenutniBrojUskog % 8));
                            buff1 = buff[(trenutniBrojSirokog - i1h) * red + (trenutniBrojUskog - i2h) / 8] & bajtic;

                            if (buff1 > 0)
                            {
                                buf[pozicija + 2] = bRed;
                                buf[pozicija + 1] = bGreen;
                                buf[pozicija + 0] = bBlue;
                            }
                            else
                            {
                                buf[pozicija + 2] = 0;
                                buf[pozicija + 1] = 0;
                                buf[pozicija + 0] = 0;
                            }

                        }
                        else
                        {
                            buf[pozicija + 2] = bRedPozadina;
                            buf[pozicija + 1] = bGreenPozadina;
                            buf[pozicija + 0] = bBluePozadina;
                        }


                    }// end for (Int32 j = i2h; j < i2v; ++j)
                }// end for (Int32 i = i1h; i < i1v; ++i)
            }
            // The returned array is the saved BMP file with its pixel area overwritten; byte 0 is
            // the start of the file header.
            return buf;
        }

        /// <summary>
        /// Gray-level counterpart of IzdvojFrejmBajtove. It returns BMP file bytes in which each
        /// pixel is the foreground color scaled by its level, with the cross mask applied when set.
        /// </summary>
        public byte[] IzdvojFrejmBajtoveGrayscale(int iBrojFrejma)
        {
            // Gray raw rows are padded to a multiple of 4 bytes.
            int iBitmapSirina = (int)(Math.Ceiling((double)iSirinaDispleja / (double)4) * 4);


            Bitmap img = new Bitmap(iSirinaDispleja, iVisinaDispleja, PixelFormat.Format24bppRgb);


            int iPozicija = iBrojFrejma * (iVisinaDispleja * iBitmapSirina);
            byte[] buff = IskopirajIzNiza(bRawData, iPozicija, iVisinaDispleja * iBitmapSirina);


            MemoryStream stream = new MemoryStream();
            img.Save(stream, ImageFormat.Bmp);
            byte[] buf = stream.ToArray();

            Int32 i1h = 0;
            Int32 i1v = iVisinaDispleja;
            Int32 i2h = 0;
            Int32 i2v = iSirinaDispleja;
            // Uses the same unpadded row length, width * 3, as IzdvojFrejmBajtove.
            Int32 pomocna1 = (i1v - 1) * iSirinaDispleja * 3;
            Int32 pomocna2 = iSirinaDispleja * 3;

            Int32 red = iBitmapSirina;
            Int32 pozicija = 0;
            byte bajtic = 0;
            Int32 trenutniBrojUskog = 0;
            Int32 trenutniBrojSirokog = 0;
            double greyscale = 0;

            if (bOblikKrsta == false)
            {
                for (trenutniBrojSirokog = i1h; trenutniBrojSirokog < i1v; ++trenutniBrojSirokog)
                {
                    for (trenutniBrojUskog = i2h; trenutniBrojUskog < i2v; ++trenutniBrojUskog)
                    {

                        pozicija = 54 + pomocna1 - trenutniBrojSirokog * pomocna2 + trenutniBrojUskog * 3;
                

                        // One source byte per pixel at row * red + column.
                        bajtic = buff[(trenutniBrojSirokog - i1h) * red + (trenutniBrojUskog - i2h)];
                        // The level over 256 becomes the scale factor, between 0 and 255/256.
                        greyscale = (double)bajtic / 256f;

                        buf[pozicija + 2] = (byte)(greyscale * (double)bRed);
                        buf[pozicija + 1] = (byte)(greyscale * (double)bGreen);
                        buf[pozicija + 0] = (byte)(greyscale * (double)bBlue);

                    }// end for (Int32 j = i2h; j < i2v; ++j)
                }// end for (Int32 i = i1h; i < i1v; ++i)
            }
            else
            {
                for (trenutniBrojSirokog = i1h; trenutniBrojSirokog < i1v; ++trenutniBrojSirokog)
                {
                    for (trenutniBrojUskog = i2h; trenutniBrojUskog < i2v; ++trenutniBrojUskog)
                    {

                        pozicija = 54 + pomocna1 - trenutniBrojSirokog * pomocna2 + trenutniBrojUskog * 3;

                        if ((trenutniBrojUskog < iVisinaDispleja / 3) && ((trenutniBrojSirokog >= iVisinaDispleja / 3) && (trenutniBrojSirokog < iVisinaDispleja * 2 / 3)) ||
                            (trenutniBrojUskog >= iVisinaDispleja / 3) && (trenutniBrojUskog < iVisinaDispleja * 2 / 3) ||
                            (trenutniBrojUskog >= iVisinaDispleja * 2 / 3) && (trenutniBrojUskog < iVisinaDispleja) && ((trenutniBrojSirokog >= iVisinaDispleja / 3) && (trenutniBrojSirokog < iVisinaDispleja * 2 / 3)))
                        {
                            bajtic = buff[(trenutniBrojSirokog - i1h) * red + (trenutniBrojUskog - i2h)];
                            greyscale = (double)bajtic / 256f;

                            buf[pozicija + 2] = (byte)(greyscale * (double)bRed);
                            buf[pozicija + 1] = (byte)(greyscale * (double)bGreen);
                            buf[pozicija + 0] = (byte)(greyscale * (double)bBlue);

                        }
                        else
                        {
                            // Outside the cross, the background color replaces the tinted level.
                            buf[pozicija + 2] = bRedPozadina;
                            buf[pozicija + 1] = bGreenPozadina;
                            buf[pozicija + 0] = bBluePozadina;
                        }

                    }// end for (Int32 j = i2h; j < i2v; ++j)
                }// end for (Int32 i = i1h; i < i1v; ++i)
            }
            // Returns the saved BMP bytes after the edits.
            return buf;
        }


        /// <summary>
        /// Returns BMP file bytes for a three-byte frame, copied row by row into bottom-up order,
        /// with the cross mask when set.
        /// </summary>
        public byte[] IzdvojFrejmBajtoveRGB(int iBrojFrejma)
        {
            int iBitmapSirina = (int)(Math.Ceiling((double)iSirinaDispleja / (double)4) * 4);


            Bitmap img = new Bitmap(iSirinaDispleja, iVisinaDispleja, PixelFormat.Format24bppRgb);


            // Frame size is height times padded pixels times 3, the same as in IzdvojFrejmRGB.
            int iPozicija = iBrojFrejma * (iVisinaDispleja * iBitmapSirina*3);
            byte[] buff = IskopirajIzNiza(bRawData, iPozicija, iVisinaDispleja * iBitmapSirina*3);


            MemoryStream stream = new MemoryStream();
            img.Save(stream, ImageFormat.Bmp);
            byte[] buf = stream.ToArray();

            Int32 i1h = 0;
            Int32 i1v = iVisinaDispleja;
            Int32 i2h = 0;
            Int32 i2v = iSirinaDispleja;
            // Unpadded row length, width * 3, as in the other byte-returning one-argument methods.
            Int32 pomocna1 = (i1v - 1) * iSirinaDispleja * 3;
            Int32 pomocna2 = iSirinaDispleja * 3;

            Int32 red = iBitmapSirina*3;
            Int32 pozicija = 0;
            byte bajtic = 0;
            Int32 trenutniBrojUskog = 0;
            Int32 trenutniBrojSirokog = 0;
            Int32 bajtiU3B = 0;

            if (bOblikKrsta == false)
            {
                for (trenutniBrojSirokog = i1h; trenutniBrojSirokog < i1v; ++trenutniBrojSirokog)
                {
                    for (trenutniBrojUskog = i2h; trenutniBrojUskog < i2v; ++trenutniBrojUskog)
                    {

                        pozicija = 54 + pomocna1 - trenutniBrojSirokog * pomocna2 + trenutniBrojUskog * 3;

                        // Source pixels are 3 bytes apart, and rows are red bytes apart.
                        bajtiU3B = (trenutniBrojSirokog - i1h) * red + (trenutniBrojUskog - i2h)*3;
                        buf[pozicija + 2] = buff[bajtiU3B + 2];
                        buf[pozicija + 1] = buff[bajtiU3B + 1];
                        buf[pozicija + 0] = buff[bajtiU3B];

                    }// end for (Int32 j = i2h; j < i2v; ++j)
                }// end for (Int32 i = i1h; i < i1v; ++i)
            }
            else
            {
                for (trenutniBrojSirokog = i1h; trenutniBrojSirokog < i1v; ++trenutniBrojSirokog)
                {
                    for (trenutniBrojUskog = i2h; trenutniBrojUskog < i2v; ++trenutniBrojUskog)
                    {

                        pozicija = 54 + pomocna1 - trenutniBrojSirokog * pomocna2 + trenutniBrojUskog * 3;

                        if ((trenutniBrojUskog < iVisinaDispleja / 3) && ((trenutniBrojSirokog >= iVisinaDispleja / 3) && (trenutniBrojSirokog < iVisinaDispleja * 2 / 3)) ||
                            (trenutniBrojUskog >= iVisinaDispleja / 3) && (trenutniBrojUskog < iVisinaDispleja * 2 / 3) ||
                            (trenutniBrojUskog >= iVisinaDispleja * 2 / 3) && (trenutniBrojUskog < iVisinaDispleja) && ((trenutniBrojSirokog >= iVisinaDispleja / 3) && (trenutniBrojSirokog < iVisinaDispleja * 2 / 3)))
                        {

                            bajtiU3B = (trenutniBrojSirokog - i1h) * red + (trenutniBrojUskog - i2h) * 3;
                            buf[pozicija + 2] = buff[bajtiU3B + 2];
                            buf[pozicija + 1] = buff[bajtiU3B + 1];
                            buf[pozicija + 0] = buff[bajtiU3B];

                        }
                        else
                        {
                            buf[pozicija + 2] = bRedPozadina;
                            buf[pozicija + 1] = bGreenPozadina;
                            buf[pozicija + 0] = bBluePozadina;
                        }

                    }// end for (Int32 j = i2h; j < i2v; ++j)
                }// end for (Int32 i = i1h; i < i1v; ++i)
            }
            // Returns the edited copy of the saved BMP file.
            return buf;
        }



        

        /// <summary>
        /// Writes frame iBrojFrejma into the caller's buffer buff and then decodes that buffer into
        /// a Bitmap. buff must already be a complete 24-bit BMP of the display size, with its
        /// header at byte 0. Here the caller gives the raw row width in bits and no template Bitmap
        /// is saved, so buff is reused across calls and changed in place.
        /// </summary>
        public Bitmap IzdvojFrejm(int iBrojFrejma, int iBitmapSirina, byte[] buff)
        {
            // In the buffer-taking overloads buf is the frame slice and buff is the output; the
            // names are swapped compared with the one-argument methods.
            int iPozicija = iBrojFrejma * ((iVisinaDispleja * iBitmapSirina / 8));
            // iBitmapSirina counts bits per raw row here. 64 gives 8 bytes per row and, at height
            // 16, 128 bytes per frame.
            byte[] buf = IskopirajIzNiza(bRawData, iPozicija, iVisinaDispleja * iBitmapSirina / 8);

            Int32 i1h = 0;
            Int32 i1v = iVisinaDispleja;
            Int32 i2h = 0;
            Int32 i2v = iSirinaDispleja;
            // Offsets assume buff uses padded BMP rows of (width * 3 + 3) / 4 * 4 bytes after a
            // 54-byte header. A buffer with another header size or dimensions puts pixels in the
            // wrong place or runs past its end.
            Int32 pomocna1 = (i1v - 1) * ((iSirinaDispleja * 3 + 3) / 4 * 4);
            Int32 pomocna2 = (iSirinaDispleja * 3 + 3) / 4 * 4;

            Int32 red = iBitmapSirina / 8;
            Int32 pozicija = 0;
            byte bajtic = 0;
            Int32 buff1 = 0;

            int trenutniBrojSirokog = 0;
            int trenutniBrojUskog = 0;

            if (bOblikKrsta == false)
            {
                for (trenutniBrojSirokog = i1h; trenutniBrojSirokog < i1v; trenutniBrojSirokog++)
                {
                    for (trenutniBrojUskog = i2h; trenutniBrojUskog < i2v; trenutniBrojUskog++)
                    {
                        pozicija = 54 + pomocna1 - trenutniBrojSirokog * pomocna2 + trenutniBrojUskog * 3;

                        // Same most-significant-first bit order as the one-argument decode.
                        bajtic = (byte)(0x80 >> (trenutniBrojUskog % 8));
                        buff1 = buf[(trenutniBrojSirokog - i1h) * red + (trenutniBrojUskog - i2h) / 8] & bajtic;

                        if (buff1 > 0)
                        {
                            // Writes go straight into the caller's array, so buff still holds this
                            // frame after the call.
                            buff[pozicija + 2] = bRed;
                            buff[pozicija + 1] = bGreen;
                            buff[pozicija + 0] = bBlue;
                        }
                        else
                        {
                            buff[pozicija + 2] = 0;
                            buff[pozicija + 1] = 0;
                            buff[pozicija + 0] = 0;
                        }
                    }// end for (Int32 j = i2h; j < i2v; ++j)
                }// end for (Int32 i = i1h; i < i1v; ++i)
            }
            else
            {
                for (trenutniBrojSirokog = i1h; trenutniBrojSirokog < i1v; trenutniBrojSirokog++)
                {
                    for (trenutniBrojUskog = i2h; trenutniBrojUskog < i2v; trenutniBrojUskog++)
                    {
                        pozicija = 54 + pomocna1 - trenutniBrojSirokog * pomocna2 + trenutniBrojUskog * 3;

                        // Same cross test; the thirds come from the display height.
                        if ((trenutniBrojUskog < iVisinaDispleja / 3) && ((trenutniBrojSirokog >= iVisinaDispleja / 3) && (trenutniBrojSirokog < iVisinaDispleja * 2 / 3)) ||
                            (trenutniBrojUskog >= iVisinaDispleja / 3) && (trenutniBrojUskog < iVisinaDispleja * 2 / 3) ||
                            (trenutniBrojUskog >= iVisinaDispleja * 2 / 3) && (trenutniBrojUskog < iVisinaDispleja) && ((trenutniBrojSirokog >= iVisinaDispleja / 3) && (trenutniBrojSirokog < iVisinaDispleja * 2 / 3)))
                        {
                            bajtic = (byte)(0x80 >> (trenutniBrojUskog % 8));
                            buff1 = buf[(trenutniBrojSirokog - i1h) * red + (trenutniBrojUskog - i2h) / 8] & bajtic;

                            if (buff1 > 0)
                            {
                                buff[pozicija + 2] = bRed;
                                buff[pozicija + 1] = bGreen;
                                buff[pozicija + 0] = bBlue;
                            }
                            else
                            {
                                buff[pozicija + 2] = 0;
                                buff[pozicija + 1] = 0;
                                buff[pozicija + 0] = 0;
                            }

                        }
                        else
                        {
                            // Background color for pixels outside the cross, written straight into
                            // the caller's buffer.
                            buff[pozicija + 2] = bRedPozadina;
                            buff[pozicija + 1] = bGreenPozadina;
                            buff[pozicija + 0] = bBluePozadina;
                        }
                    }// end for (Int32 j = i2h; j < i2v; ++j)
                }// end for (Int32 i = i1h; i < i1v; ++i)
            }


            // The Bitmap is decoded from a stream over buff itself, so the caller's array backs
            // it.
            Stream stream1 = new MemoryStream(buff);
            Bitmap img1 = new Bitmap(stream1);
            return img1;
        }

        /// <summary>
        /// Gray-level version of the buffer-reusing extractor. It reads frame iBrojFrejma with
        /// iBitmapSirina bytes per raw row, writes tinted pixels into the caller's BMP buffer and
        /// decodes that buffer.
        /// </summary>
        public Bitmap IzdvojFrejmGrayscale(int iBrojFrejma, int iBitmapSirina, byte[] buff)
        {
            // With iBitmapSirina 52 and height 16 a frame is 832 bytes.
            int iPozicija = iBrojFrejma * (iVisinaDispleja * iBitmapSirina);
            byte[] buf = IskopirajIzNiza(bRawData, iPozicija, iVisinaDispleja * iBitmapSirina);

            Int32 i1h = 0;
            Int32 i1v = iVisinaDispleja;
            Int32 i2h = 0;
            Int32 i2v = iSirinaDispleja;
            // Padded destination row offset, as in the 1-bit buffer overload.
            Int32 pomocna1 = (i1v - 1) * ((iSirinaDispleja * 3 + 3) / 4 * 4);
            Int32 pomocna2 = (iSirinaDispleja * 3 + 3) / 4 * 4;

            Int32 red = iBitmapSirina;
            Int32 pozicija = 0;
            byte bajtic = 0;
            double greyscale = 0;


            if (bOblikKrsta == false)
            {
                for (Int32 trenutniBrojSirokog = i1h; trenutniBrojSirokog < i1v; trenutniBrojSirokog++)
                {
                    for (Int32 trenutniBrojUskog = i2h; trenutniBrojUskog < i2v; trenutniBrojUskog++)
                    {
                        pozicija = 54 + pomocna1 - trenutniBrojSirokog * pomocna2 + trenutniBrojUskog * 3;

                        bajtic = buf[(trenutniBrojSirokog - i1h) * red + (trenutniBrojUskog - i2h)];
                        // Same level-over-256 scaling as the one-argument gray decode.
                        greyscale = (double)bajtic / 256f;

                        buff[pozicija + 2] = (byte)(greyscale * (double)bRed);
                        buff[pozicija + 1] = (byte)(greyscale * (double)bGreen);
                        buff[pozicija + 0] = (byte)(greyscale * (double)bBlue);

                    }// end for (Int32 j = i2h; j < i2v; ++j)
                }// end for (Int32 i = i1h; i < i1v; ++i)
            }
            else
            {
                for (Int32 trenutniBrojSirokog = i1h; trenutniBrojSirokog < i1v; trenutniBrojSirokog++)
                {
                    for (Int32 trenutniBrojUskog = i2h; trenutniBrojUskog < i2v; trenutniBrojUskog++)
                    {
                        pozicija = 54 + pomocna1 - trenutniBrojSirokog * pomocna2 + trenutniBrojUskog * 3;

                        if ((trenutniBrojUskog < iVisinaDispleja / 3) && ((trenutniBrojSirokog >= iVisinaDispleja / 3) && (trenutniBrojSirokog < iVisinaDispleja * 2 / 3)) ||
                            (trenutniBrojUskog >= iVisinaDispleja / 3) && (trenutniBrojUskog < iVisinaDispleja * 2 / 3) ||
                            (trenutniBrojUskog >= iVisinaDispleja * 2 / 3) && (trenutniBrojUskog < iVisinaDispleja) && ((trenutniBrojSirokog >= iVisinaDispleja / 3) && (trenutniBrojSirokog < iVisinaDispleja * 2 / 3)))
                        {
                            bajtic = buf[(trenutniBrojSirokog - i1h) * red + (trenutniBrojUskog - i2h)];
                            greyscale = (double)bajtic / 256f;

                            buff[pozicija + 2] = (byte)(greyscale * (double)bRed);
                            buff[pozicija + 1] = (byte)(greyscale * (double)bGreen);
                            buff[pozicija + 0] = (byte)(greyscale * (double)bBlue);

                        }
                        else
                        {
                            buff[pozicija + 2] = bRedPozadina;
                            buff[pozicija + 1] = bGreenPozadina;
                            buff[pozicija + 0] = bBluePozadina;
                        }


                    }// end for (Int32 j = i2h; j < i2v; ++j)
                }// end for (Int32 i = i1h; i < i1v; ++i)
            }
            


            // Decodes the caller's buffer into the Bitmap that is returned.
            Stream stream1 = new MemoryStream(buff);
            Bitmap img1 = new Bitmap(stream1);
            return img1;
        }

        /// <summary>
        /// Three-byte version. iBitmapSirina counts pixels per raw row, so a raw row is
        /// iBitmapSirina * 3 bytes. Pixels are copied into the caller's BMP buffer unchanged,
        /// except where the cross mask applies.
        /// </summary>
        public Bitmap IzdvojFrejmRGB(int iBrojFrejma, int iBitmapSirina, byte[] buff)
        {
            // 52 pixels per row and height 16 give 2496 bytes per frame.
            int iPozicija = iBrojFrejma * (iVisinaDispleja * iBitmapSirina*3);
            byte[] buf = IskopirajIzNiza(bRawData, iPozicija, iVisinaDispleja * iBitmapSirina*3);

            Int32 i1h = 0;
            Int32 i1v = iVisinaDispleja;
            Int32 i2h = 0;
            Int32 i2v = iSirinaDispleja;
            Int32 pomocna1 = (i1v - 1) * ((iSirinaDispleja * 3 + 3) / 4 * 4);
            Int32 pomocna2 = (iSirinaDispleja * 3 + 3) / 4 * 4;

            Int32 red = iBitmapSirina*3;
            Int32 pozicija = 0;
            byte bajtic = 0;
            Int32 bajtiU3B = 0;

            if (bOblikKrsta == false)
            {
                for (Int32 trenutniBrojSirokog = i1h; trenutniBrojSirokog < i1v; trenutniBrojSirokog++)
                {
                    for (Int32 trenutniBrojUskog = i2h; trenutniBrojUskog < i2v; trenutniBrojUskog++)
                    {
                        pozicija = 54 + pomocna1 - trenutniBrojSirokog * pomocna2 + trenutniBrojUskog * 3;

                        // Source column offsets step by 3 bytes, and red is the raw row length in
                        // bytes.
                        bajtiU3B = (trenutniBrojSirokog - i1h) * red + (trenutniBrojUskog - i2h) * 3;
                        buff[pozicija + 2] = buf[bajtiU3B+2];
                        buff[pozicija + 1] = buf[bajtiU3B+1];
                        buff[pozicija + 0] = buf[bajtiU3B+0];
                        
                    }// end for (Int32 j = i2h; j < i2v; ++j)
                }// end for (Int32 i = i1h; i < i1v; ++i)
            }
            else
            {
                for (Int32 trenutniBrojSirokog = i1h; trenutniBrojSirokog < i1v; trenutniBrojSirokog++)
                {
                    for (Int32 trenutniBrojUskog = i2h; trenutniBrojUskog < i2v; trenutniBrojUskog++)
                    {
                        pozicija = 54 + pomocna1 - trenutniBrojSirokog * pomocna2 + trenutniBrojUskog * 3;

                        if ((trenutniBrojUskog < iVisinaDispleja / 3) && ((trenutniBrojSirokog >= iVisinaDispleja / 3) && (trenutniBrojSirokog < iVisinaDispleja * 2 / 3)) ||
                            (trenutniBrojUskog >= iVisinaDispleja / 3) && (trenutniBrojUskog < iVisinaDispleja * 2 / 3) ||
                            (trenutniBrojUskog >= iVisinaDispleja * 2 / 3) && (trenutniBrojUskog < iVisinaDispleja) && ((trenutniBrojSirokog >= iVisinaDispleja / 3) && (trenutniBrojSirokog < iVisinaDispleja * 2 / 3)))
                        {

                            // Inside the cross the pixel is copied unchanged; outside it gets the
                            // background color.
                            bajtiU3B = (trenutniBrojSirokog - i1h) * red + (trenutniBrojUskog - i2h) * 3;
                            buff[pozicija + 2] = buf[bajtiU3B + 2];
                            buff[pozicija + 1] = buf[bajtiU3B + 1];
                            buff[pozicija + 0] = buf[bajtiU3B];


                        }
                        else
                        {
                            buff[pozicija + 2] = bRedPozadina;
                            buff[pozicija + 1] = bGreenPozadina;
                            buff[pozicija + 0] = bBluePozadina;
                        }


                    }// end for (Int32 j = i2h; j < i2v; ++j)
                }// end for (Int32 i = i1h; i < i1v; ++i)
            }



            // Decodes the filled caller buffer into the Bitmap that is returned.
            Stream stream1 = new MemoryStream(buff);
            Bitmap img1 = new Bitmap(stream1);
            return img1;
        }

        /// <summary>
        /// Like IzdvojFrejm(int, int, byte[]), but it returns buff itself instead of decoding it,
        /// so the returned array and the argument are the same object.
        /// </summary>
        public byte[] IzdvojFrejmBajtove(int iBrojFrejma, int iBitmapSirina, byte[] buff)
        {

            int iPozicija = iBrojFrejma * ((iVisinaDispleja * iBitmapSirina / 8));
            byte[] buf = IskopirajIzNiza(bRawData, iPozicija, iVisinaDispleja * iBitmapSirina / 8);

            Int32 i1h = 0;
            Int32 i1v = iVisinaDispleja;
            Int32 i2h = 0;
            Int32 i2v = iSirinaDispleja;
            // This overload uses the padded BMP row length, which suits a standard 24-bit buffer
            // of the display size.
            Int32 pomocna1 = (i1v - 1) * ((iSirinaDispleja * 3 + 3) / 4 * 4);
            Int32 pomocna2 = (iSirinaDispleja * 3 + 3) / 4 * 4;

            Int32 red = iBitmapSirina / 8;
            Int32 pozicija = 0;
            byte bajtic = 0;
            Int32 buff1 = 0;
            Int32 trenutniBrojUskog = 0;
            Int32 trenutniBrojSirokog = 0;

            if (bOblikKrsta == false)
            {
                for (trenutniBrojSirokog = i1h; trenutniBrojSirokog < i1v; ++trenutniBrojSirokog)
                {
                    for (trenutniBrojUskog = i2h; trenutniBrojUskog < i2v; ++trenutniBrojUskog)
                    {

                        pozicija = 54 + pomocna1 - trenutniBrojSirokog * pomocna2 + trenutniBrojUskog * 3;

                        bajtic = (byte)(0x80 >> (trenutniBrojUskog % 8));
                        // Bit test on the frame slice buf; the result is written into buff.
                        buff1 = buf[(trenutniBrojSirokog - i1h) * red + (trenutniBrojUskog - i2h) / 8] & bajtic;

                        if (buff1 > 0)
                        {
                            buff[pozicija + 2] = bRed;
                            buff[pozicija + 1] = bGreen;
                            buff[pozicija + 0] = bBlue;
                        }
                        else
                        {
                            buff[pozicija + 2] = 0;
                            buff[pozicija + 1] = 0;
                            buff[pozicija + 0] = 0;
                        }


                    }// end for (Int32 j = i2h; j < i2v; ++j)
                }// end for (Int32 i = i1h; i < i1v; ++i)
            }
            else
            {
                for (trenutniBrojSirokog = i1h; trenutniBrojSirokog < i1v; ++trenutniBrojSirokog)
                {
                    for (trenutniBrojUskog = i2h; trenutniBrojUskog < i2v; ++trenutniBrojUskog)
                    {

                        pozicija = 54 + pomocna1 - trenutniBrojSirokog * pomocna2 + trenutniBrojUskog * 3;

                        if ((trenutniBrojUskog < iVisinaDispleja / 3) && ((trenutniBrojSirokog >= iVisinaDispleja / 3) && (trenutniBrojSirokog < iVisinaDispleja * 2 / 3)) ||
                            (trenutniBrojUskog >= iVisinaDispleja / 3) && (trenutniBrojUskog < iVisinaDispleja * 2 / 3) ||
                            (trenutniBrojUskog >= iVisinaDispleja * 2 / 3) && (trenutniBrojUskog < iVisinaDispleja) && ((trenutniBrojSirokog >= iVisinaDispleja / 3) && (trenutniBrojSirokog < iVisinaDispleja * 2 / 3)))
                        {
                            bajtic = (byte)(0x80 >> (trenutniBrojUskog % 8));
                            buff1 = buf[(trenutniBrojSirokog - i1h) * red + (trenutniBrojUskog - i2h) / 8] & bajtic;

                            if (buff1 > 0)
                            {
                                buff[pozicija + 2] = bRed;
                                buff[pozicija + 1] = bGreen;
                                buff[pozicija + 0] = bBlue;
                            }
                            else
                            {
                                buff[pozicija + 2] = 0;
                                buff[pozicija + 1] = 0;
                                buff[pozicija + 0] = 0;
                            }

                        }
                        else
                        {
                            buff[pozicija + 2] = bRedPozadina;
                            buff[pozicija + 1] = bGreenPozadina;
                            buff[pozicija + 0] = bBluePozadina;
                        }


                    }// end for (Int32 j = i2h; j < i2v; ++j)
                }// end for (Int32 i = i1h; i < i1v; ++i)
            }
            // Returns the caller's own array with the frame written in.
            return buff;
        }

        /// <summary>
        /// Gray-level version that returns the caller's buffer with the tinted frame written in.
        /// </summary>
        public byte[] IzdvojFrejmBajtoveGrayscale(int iBrojFrejma, int iBitmapSirina, byte[] buff)
        {
            int iPozicija = iBrojFrejma * (iVisinaDispleja * iBitmapSirina);
            // The frame slice is height times iBitmapSirina bytes, one byte per pixel.
            byte[] buf = IskopirajIzNiza(bRawData, iPozicija, iVisinaDispleja * iBitmapSirina);

            Int32 i1h = 0;
            Int32 i1v = iVisinaDispleja;
            Int32 i2h = 0;
            Int32 i2v = iSirinaDispleja;
            Int32 pomocna1 = (i1v - 1) * ((iSirinaDispleja * 3 + 3) / 4 * 4);
            Int32 pomocna2 = (iSirinaDispleja * 3 + 3) / 4 * 4;

            Int32 red = iBitmapSirina;
            Int32 pozicija = 0;
            byte bajtic = 0;
            Int32 trenutniBrojUskog = 0;
            Int32 trenutniBrojSirokog = 0;
            double greyscale = 0;

            if (bOblikKrsta == false)
            {
                for (trenutniBrojSirokog = i1h; trenutniBrojSirokog < i1v; ++trenutniBrojSirokog)
                {
                    for (trenutniBrojUskog = i2h; trenutniBrojUskog < i2v; ++trenutniBrojUskog)
                    {

                        pozicija = 54 + pomocna1 - trenutniBrojSirokog * pomocna2 + trenutniBrojUskog * 3;

                        bajtic = buf[(trenutniBrojSirokog - i1h) * red + (trenutniBrojUskog - i2h)];
                        // Level over 256 scales the foreground color, as in the other gray
                        // methods.
                        greyscale = (double)bajtic / 256f;

                        buff[pozicija + 2] = (byte)(greyscale * (double)bRed);
                        buff[pozicija + 1] = (byte)(greyscale * (double)bGreen);
                        buff[pozicija + 0] = (byte)(greyscale * (double)bBlue);

                    }// end for (Int32 j = i2h; j < i2v; ++j)
                }// end for (Int32 i = i1h; i < i1v; ++i)
            }
            else
            {
                for (trenutniBrojSirokog = i1h; trenutniBrojSirokog < i1v; ++trenutniBrojSirokog)
                {
                    for (trenutniBrojUskog = i2h; trenutniBrojUskog < i2v; ++trenutniBrojUskog)
                    {

                        pozicija = 54 + pomocna1 - trenutniBrojSirokog * pomocna2 + trenutniBrojUskog * 3;

                        if ((trenutniBrojUskog < iVisinaDispleja / 3) && ((trenutniBrojSirokog >= iVisinaDispleja / 3) && (trenutniBrojSirokog < iVisinaDispleja * 2 / 3)) ||
                            (trenutniBrojUskog >= iVisinaDispleja / 3) && (trenutniBrojUskog < iVisinaDispleja * 2 / 3) ||
                            (trenutniBrojUskog >= iVisinaDispleja * 2 / 3) && (trenutniBrojUskog < iVisinaDispleja) && ((trenutniBrojSirokog >= iVisinaDispleja / 3) && (trenutniBrojSirokog < iVisinaDispleja * 2 / 3)))
                        {
                            bajtic = buf[(trenutniBrojSirokog - i1h) * red + (trenutniBrojUskog - i2h)];
                            greyscale = (double)bajtic / 256f;

                            buff[pozicija + 2] = (byte)(greyscale * (double)bRed);
                            buff[pozicija + 1] = (byte)(greyscale * (double)bGreen);
                            buff[pozicija + 0] = (byte)(greyscale * (double)bBlue);

                        }
                        else
                        {
                            buff[pozicija + 2] = bRedPozadina;
                            buff[pozicija + 1] = bGreenPozadina;
                            buff[pozicija + 0] = bBluePozadina;
                        }


                    }// end for (Int32 j = i2h; j < i2v; ++j)
                }// end for (Int32 i = i1h; i < i1v; ++i)
            }
            
            // Returns the same array the caller passed in.
            return buff;
        }


        /// <summary>
        /// Three-byte version that returns the caller's buffer after copying the frame into it.
        /// </summary>
        public byte[] IzdvojFrejmBajtoveRGB(int iBrojFrejma, int iBitmapSirina, byte[] buff)
        {
            int iPozicija = iBrojFrejma * (iVisinaDispleja * iBitmapSirina*3);
            // The frame slice is height times iBitmapSirina times 3 bytes.
            byte[] buf = IskopirajIzNiza(bRawData, iPozicija, iVisinaDispleja * iBitmapSirina*3);

            Int32 i1h = 0;
            Int32 i1v = iVisinaDispleja;
            Int32 i2h = 0;
            Int32 i2v = iSirinaDispleja;
            Int32 pomocna1 = (i1v - 1) * ((iSirinaDispleja * 3 + 3) / 4 * 4);
            Int32 pomocna2 = (iSirinaDispleja * 3 + 3) / 4 * 4;

            Int32 red = iBitmapSirina*3;
            Int32 pozicija = 0;
            byte bajtic = 0;
            Int32 trenutniBrojUskog = 0;
            Int32 trenutniBrojSirokog = 0;
            Int32 bajtiU3B = 0;

            if (bOblikKrsta == false)
            {
                for (trenutniBrojSirokog = i1h; trenutniBrojSirokog < i1v; ++trenutniBrojSirokog)
                {
                    for (trenutniBrojUskog = i2h; trenutniBrojUskog < i2v; ++trenutniBrojUskog)
                    {

                        pozicija = 54 + pomocna1 - trenutniBrojSirokog * pomocna2 + trenutniBrojUskog * 3;

                        // Source offset of the pixel: the row times red plus 3 bytes per column.
                        bajtiU3B = (trenutniBrojSirokog - i1h) * red + (trenutniBrojUskog - i2h) * 3;

                        buff[pozicija + 2] = buf[bajtiU3B + 2];
                        buff[pozicija + 1] = buf[bajtiU3B + 1];
                        buff[pozicija + 0] = buf[bajtiU3B];
                    

                    }// end for (Int32 j = i2h; j < i2v; ++j)
                }// end for (Int32 i = i1h; i < i1v; ++i)
            }
            else
            {
                for (trenutniBrojSirokog = i1h; trenutniBrojSirokog < i1v; ++trenutniBrojSirokog)
                {
                    for (trenutniBrojUskog = i2h; trenutniBrojUskog < i2v; ++trenutniBrojUskog)
                    {

                        pozicija = 54 + pomocna1 - trenutniBrojSirokog * pomocna2 + trenutniBrojUskog * 3;

                        if ((trenutniBrojUskog < iVisinaDispleja / 3) && ((trenutniBrojSirokog >= iVisinaDispleja / 3) && (trenutniBrojSirokog < iVisinaDispleja * 2 / 3)) ||
                            (trenutniBrojUskog >= iVisinaDispleja / 3) && (trenutniBrojUskog < iVisinaDispleja * 2 / 3) ||
                            (trenutniBrojUskog >= iVisinaDispleja * 2 / 3) && (trenutniBrojUskog < iVisinaDispleja) && ((trenutniBrojSirokog >= iVisinaDispleja / 3) && (trenutniBrojSirokog < iVisinaDispleja * 2 / 3)))
                        {

                            bajtiU3B = (trenutniBrojSirokog - i1h) * red + (trenutniBrojUskog - i2h) * 3;
                            buff[pozicija + 2] = buf[bajtiU3B + 2];
                            buff[pozicija + 1] = buf[bajtiU3B + 1];
                            buff[pozicija + 0] = buf[bajtiU3B];
                        }
                        else
                        {
                            buff[pozicija + 2] = bRedPozadina;
                            buff[pozicija + 1] = bGreenPozadina;
                            buff[pozicija + 0] = bBluePozadina;
                        }


                    }// end for (Int32 j = i2h; j < i2v; ++j)
                }// end for (Int32 i = i1h; i < i1v; ++i)
            }


            // Returns the caller's array, now holding the copied frame.
            return buff;
        }


        /// <summary>
        /// Writes a 1-bit frame into the caller's 24-bit BMP buffer at a changed size, then decodes
        /// the buffer. With bUmanji true it samples the frame down; otherwise it repeats each
        /// source pixel as an (iZoom + 1) by (iZoom + 1) block. buff must already have a header and
        /// a pixel area for the resulting size.
        /// </summary>
        public Bitmap IzdvojFrejmiPromeniVelicinuSTARO(int iBrojFrejma, int iBitmapSirina, byte[] buff, bool bUmanji, int iZoom)
        {
            int iPozicija = iBrojFrejma * ((iVisinaDispleja * iBitmapSirina / 8));
            byte[] buf = IskopirajIzNiza(bRawData, iPozicija, iVisinaDispleja * iBitmapSirina / 8);

            if (bUmanji == true)
            {
                // Raises the public display size to at least iZoom + 1 in each direction. These
                // are the shared fields, so later calls of any extractor see the raised size.
                if (iVisinaDispleja < iZoom + 1)
                {
                    iVisinaDispleja = iZoom + 1;
                }


                if (iSirinaDispleja < iZoom + 1)
                {
                    iSirinaDispleja = iZoom + 1;
                }


                Int32 i1h = 0;
                Int32 i1v = iVisinaDispleja;
                // An odd row count is rounded up to an even one, so the loop may visit one row
                // past the display height; 15 becomes 16.
                if (i1v % 2 == 1)
                {
                    i1v = i1v + 1;
                }
                Int32 i2h = 0;
                Int32 i2v = iSirinaDispleja;


                // For iZoom 1, width 64 and height 32: pomocna1 = (16 - 1) * 32 * 3 = 1440 and
                // pomocna2 = 32 * 3 / 2 = 48. Rows step by 2, so source row r lands at output row
                // r / 2 (r * 48 = r / 2 * 96), and column c at output column c / 2. The result is
                // a half-size image made of every second pixel, with 96-byte output rows and no
                // padding.
                Int32 pomocna1 = ((i1v / (iZoom + 1)) - 1) * (iSirinaDispleja / (iZoom + 1)) * 3;
                Int32 pomocna2 = (iSirinaDispleja / (iZoom + 1)) * 3 / (iZoom + 1);

                // Raw bytes per row; iBitmapSirina is in bits, as in the other 1-bit methods.
                Int32 red = iBitmapSirina / 8;
                Int32 pozicija = 0;
                byte bajtic = 0;
                Int32 buff1 = 0;
                Int32 trenutniBrojSirokog = 0;
                Int32 trenutniBrojUskog = 0;


                if (bOblikKrsta == false)
                {
                    // Rows and columns step by 2 * iZoom, or by 1 when the zoom is 0.
                    for (trenutniBrojSirokog = i1h; trenutniBrojSirokog < i1v; trenutniBrojSirokog += Math.Max((iZoom) * 2, 1))
                    {
                        for (trenutniBrojUskog = i2h; trenutniBrojUskog < i2v; trenutniBrojUskog += Math.Max((iZoom) * 2, 1))
                        {

                            // Column c maps to output column c / (iZoom + 1). With iZoom 1, column
                            // 6 lands at column 3, which is byte 9 of the output row.
                            pozicija = 54 + pomocna1 - trenutniBrojSirokog * pomocna2 + trenutniBrojUskog / (iZoom + 1) * 3;

                            // Bit mask for the sampled column, most significant bit first.
                            bajtic = (byte)(0x80 >> (trenutniBrojUskog % 8));
                            buff1 = buf[(trenutniBrojSirokog - i1h) * red + (trenutniBrojUskog - i2h) / 8] & bajtic;

                            if (buff1 > 0)
                            {
                                buff[pozicija + 2] = bRed;
                                buff[pozicija + 1] = bGreen;
                                buff[pozicija + 0] = bBlue;
                            }
                            else
                            {
                                buff[pozicija + 2] = 0;
                                buff[pozicija + 1] = 0;
                                buff[pozicija + 0] = 0;
                            }

                        }// end for (Int32 j = i2h; j < i2v; ++j)
                    }// end for (Int32 i = i1h; i < i1v; ++i)

                }
                else
                {
                    for (trenutniBrojSirokog = i1h; trenutniBrojSirokog < i1v; trenutniBrojSirokog += Math.Max((iZoom) * 2, 1))
                    {
                        for (trenutniBrojUskog = i2h; trenutniBrojUskog < i2v; trenutniBrojUskog += Math.Max((iZoom) * 2, 1))
                        {

                            pozicija = 54 + pomocna1 - trenutniBrojSirokog * pomocna2 + trenutniBrojUskog / (iZoom + 1) * 3;

                            // The cross is tested against source coordinates and the current
                            // display height, which may have just been raised.
                            if ((trenutniBrojUskog < iVisinaDispleja / 3) && ((trenutniBrojSirokog >= iVisinaDispleja / 3) && (trenutniBrojSirokog < iVisinaDispleja * 2 / 3)) ||
                            (trenutniBrojUskog >= iVisinaDispleja / 3) && (trenutniBrojUskog < iVisinaDispleja * 2 / 3) ||
                            (trenutniBrojUskog >= iVisinaDispleja * 2 / 3) && (trenutniBrojUskog < iVisinaDispleja) && ((trenutniBrojSirokog >= iVisinaDispleja / 3) && (trenutniBrojSirokog < iVisinaDispleja * 2 / 3)))
                            {
                                bajtic = (byte)(0x80 >> (trenutniBrojUskog % 8));
                                buff1 = buf[(trenutniBrojSirokog - i1h) * red + (trenutniBrojUskog - i2h) / 8] & bajtic;

                                if (buff1 > 0)
                                {
                                    buff[pozicija + 2] = bRed;
                                    buff[pozicija + 1] = bGreen;
                                    buff[pozicija + 0] = bBlue;
                                }
                                else
                                {
                                    buff[pozicija + 2] = 0;
                                    buff[pozicija + 1] = 0;
                                    buff[pozicija + 0] = 0;
                                }
                            }
                            else
                            {
                                buff[pozicija + 2] = bRedPozadina;
                                buff[pozicija + 1] = bGreenPozadina;
                                buff[pozicija + 0] = bBluePozadina;
                            }



                        }// end for (Int32 j = i2h; j < i2v; ++j)
                    }// end for (Int32 i = i1h; i < i1v; ++i)
                }
            }
            else
            {
                // The enlarge branch walks every source pixel once and writes a block for each.
                Int32 i1h = 0;
                Int32 i1v = iVisinaDispleja;
                Int32 i2h = 0;
                Int32 i2v = iSirinaDispleja;

                // Each source row becomes iZoom + 1 output rows of width * (iZoom + 1) pixels,
                // with no padding. pomocna2 is the byte count of such a band, and pomocna1 is the
                // start of the last band, which is where source row 0 goes. With width 8, height 4
                // and iZoom 1, an output row is 48 bytes, a band is 96, and pomocna1 = 3 * 96 =
                // 288.
                Int32 pomocna1 = (i1v - 1) * (iZoom + 1) * iSirinaDispleja * (iZoom + 1) * 3;
                Int32 pomocna2 = iSirinaDispleja * (iZoom + 1) * 3 * (iZoom + 1);
                Int32 red = iBitmapSirina / 8;
                // After iZoom + 1 pixels have been written on one block line, adding this lands
                // exactly one output row further on. With width 8 and iZoom 1: 6 bytes written
                // plus 42 is 48, one output row.
                Int32 pomocna3 = (iSirinaDispleja - 1) * (iZoom + 1) * 3;

                Int32 pozicija = 0;
                byte bajtic = 0;
                Int32 buff1 = 0;
                Int32 trenutniBrojSirokog = 0;
                Int32 trenutniBrojUskog = 0;

                if (bOblikKrsta == false)
                {
                    for (trenutniBrojSirokog = i1h; trenutniBrojSirokog < i1v; trenutniBrojSirokog++)
                    {
                        for (trenutniBrojUskog = i2h; trenutniBrojUskog < i2v; trenutniBrojUskog++)
                        {
                            // Start of the block for source pixel (r, c): the band for row r, then
                            // c * (iZoom + 1) pixels in.
                            pozicija = 54 + pomocna1 - trenutniBrojSirokog * pomocna2 + trenutniBrojUskog * (iZoom + 1) * 3;

                            bajtic = (byte)(0x80 >> (trenutniBrojUskog % 8));
                            buff1 = buf[(trenutniBrojSirokog - i1h) * red + (trenutniBrojUskog - i2h) / 8] & bajtic;
                            if (buff1 > 0)
                            {
                                // Block lines fill the band from its first stored line forward.
                                // Because BMP rows run bottom-up, that fills the block from its
                                // bottom line upward.
                                for (Int32 i = 0; i < iZoom + 1; i++)
                                {
                                    for (Int32 j = 0; j < iZoom + 1; j++)
                                    {
                                        buff[pozicija + 2] = bRed;
                                        buff[pozicija + 1] = bGreen;
                                        buff[pozicija + 0] = bBlue;
                                        // Steps to the next pixel of the same block line.
                                        pozicija = pozicija + 3;

                                    }// end for (Int32 j = i2h; j < i2v; ++j)
                                    // Skips the rest of the output row to the same column one line
                                    // up.
                                    pozicija = pozicija + pomocna3;
                                }// end for (Int32 i = i1h; i < i1v; ++i)
                            }
                            else
                            {
                                // A clear bit still fills the whole block, in black.
                                for (Int32 i = 0; i < iZoom + 1; i++)
                                {
                                    for (Int32 j = 0; j < iZoom + 1; j++)
                                    {
                                        buff[pozicija + 2] = 0;
                                        buff[pozicija + 1] = 0;
                                        buff[pozicija + 0] = 0;
                                        pozicija = pozicija + 3;
                                    }// end for (Int32 j = i2h; j < i2v; ++j)
                                    pozicija = pozicija + pomocna3;
                                }// end for (Int32 i = i1h; i < i1v; ++i)

                            }


                        }// end for (Int32 j = i2h; j < i2v; ++j)
                    }// end for (Int32 i = i1h; i < i1v; ++i)
                }
                else
                {
                    for (trenutniBrojSirokog = i1h; trenutniBrojSirokog < i1v; trenutniBrojSirokog++)
                    {
                        for (trenutniBrojUskog = i2h; trenutniBrojUskog < i2v; trenutniBrojUskog++)
                        {
                            pozicija = 54 + pomocna1 - trenutniBrojSirokog * pomocna2 + trenutniBrojUskog * (iZoom + 1) * 3;

                            // In cross mode the test uses source coordinates, so each whole block
                            // is either inside or outside the cross.
                            if ((trenutniBrojUskog < iVisinaDispleja / 3) && ((trenutniBrojSirokog >= iVisinaDispleja / 3) && (trenutniBrojSirokog < iVisinaDispleja * 2 / 3)) ||
                            (trenutniBrojUskog >= iVisinaDispleja / 3) && (trenutniBrojUskog < iVisinaDispleja * 2 / 3) ||
                            (trenutniBrojUskog >= iVisinaDispleja * 2 / 3) && (trenutniBrojUskog < iVisinaDispleja) && ((trenutniBrojSirokog >= iVisinaDispleja / 3) && (trenutniBrojSirokog < iVisinaDispleja * 2 / 3)))
                            {
                                bajtic = (byte)(0x80 >> (trenutniBrojUskog % 8));
                                buff1 = buf[(trenutniBrojSirokog - i1h) * red + (trenutniBrojUskog - i2h) / 8] & bajtic;
                                if (buff1 > 0)
                                {
                                    for (Int32 i = 0; i < iZoom + 1; i++)
                                    {
                                        for (Int32 j = 0; j < iZoom + 1; j++)
                                        {
                                            buff[pozicija + 2] = bRed;
                                            buff[pozicija + 1] = bGreen;
                                            buff[pozicija + 0] = bBlue;
                                            pozicija = pozicija + 3;
                                        }// end for (Int32 j = i2h; j < i2v; ++j)
                                        pozicija = pozicija + pomocna3;
                                    }// end for (Int32 i = i1h; i < i1v; ++i)
                                }
                                else
                                {
                                    for (Int32 i = 0; i < iZoom + 1; i++)
                                    {
                                        for (Int32 j = 0; j < iZoom + 1; j++)
                                        {
                                            buff[pozicija + 2] = 0;
                                            buff[pozicija + 1] = 0;
                                            buff[pozicija + 0] = 0;
                                            pozicija = pozicija + 3;

                                        }// end for (Int32 j = i2h; j < i2v; ++j)
                                        pozicija = pozicija + pomocna3;

                                    }// end for (Int32 i = i1h; i < i1v; ++i)
                                }
                            }
                            else
                            {
                                // Outside the cross the whole block takes the background color.
                                for (Int32 i = 0; i < iZoom + 1; i++)
                                {
                                    for (Int32 j = 0; j < iZoom + 1; j++)
                                    {
                                        buff[pozicija + 2] = bRedPozadina;
                                        buff[pozicija + 1] = bGreenPozadina;
                                        buff[pozicija + 0] = bBluePozadina;
                                        pozicija = pozicija + 3;
                                    }// end for (Int32 j = i2h; j < i2v; ++j)
                                    pozicija = pozicija + pomocna3;
                                }// end for (Int32 i = i1h; i < i1v; ++i)
                            }

                        }// end for (Int32 j = i2h; j < i2v; ++j)
                    }// end for (Int32 i = i1h; i < i1v; ++i)
                }
            }

            // Decodes the filled caller buffer, at the new size, into the Bitmap that is returned.
            Stream stream1 = new MemoryStream(buff);
            Bitmap img1 = new Bitmap(stream1);
            return img1;
        }

        /// <summary>
        /// Builds a 1-bit BMP in the caller's buffer from frame iBrojFrejma, decodes it, and scales
        /// it with GDI+ to 1/(iZoom + 1) or (iZoom + 1) times the display size. The caller's buffer
        /// must hold a 1-bit BMP header whose width and height describe the raw frame. The result
        /// is stored in bmpZoom and, when the cross flag is set, rebuilt from masked 24-bit bytes.
        /// </summary>
        public Bitmap IzdvojFrejmiPromeniVelicinu(int iBrojFrejma, int iBitmapSirina, byte[] bFrameSaZaglavljem, bool bUmanji, int iZoom)
        {
            int iPozicija = iBrojFrejma * ((iVisinaDispleja * iBitmapSirina / 8));
            // One frame's raw bits, with rows already padded to 32 bits.
            byte[] bJedanFrejm = IskopirajIzNiza(bRawData, iPozicija, iVisinaDispleja * iBitmapSirina / 8);


            // Pixel data goes right after the 54-byte header and a two-entry palette of 4 bytes
            // each, so at offset 62. Raw rows padded to 32 bits already meet BMP row alignment.
            bJedanFrejm.CopyTo(bFrameSaZaglavljem, 62);

            //promeni redosled bajtova u boji
            bFrameSaZaglavljem[58] = bBlue;
            // Bytes 58 to 60 are the blue, green and red of palette entry 1, the color of set
            // bits. Entry 0 keeps whatever the caller's header holds.
            bFrameSaZaglavljem[59] = bGreen;
            bFrameSaZaglavljem[60] = bRed;


            streamNovi = new MemoryStream(bFrameSaZaglavljem);
            // Raw frame rows are top row first, but BMP reads the bottom row first, so this bitmap
            // is upside down until it is flipped after scaling.
            bmpslika = new Bitmap(streamNovi);

            int iSirina = 0;
            int iVisina = 0;

            if (bUmanji == true)
            {
                // Shrink sizes use integer division with a floor of 1. Width 50 with iZoom 2 gives
                // 16; width 2 with iZoom 4 would give 0 and becomes 1.
                iSirina = iSirinaDispleja / (iZoom + 1);
                iVisina = iVisinaDispleja / (iZoom + 1);
                if (iSirina < 1)
                {
                    iSirina = 1;
                }

                if (iVisina < 1)
                {
                    iVisina = 1;
                }


                // The target is always 24-bit, whatever the source format, so the cross step below
                // can edit 3-byte pixels.
                bmpZoom = new Bitmap(iSirina, iVisina, PixelFormat.Format24bppRgb);
                g = Graphics.FromImage(bmpZoom);
                srcRect = new Rectangle(0, 0, bmpslika.Width, bmpslika.Height);
                dstRect = new Rectangle(0, 0, bmpZoom.Width, bmpZoom.Height);
                // Nearest-neighbour keeps hard pixel edges instead of blending neighbouring
                // pixels.
                g.InterpolationMode = InterpolationMode.NearestNeighbor;
                // Drawing scales the whole source onto the whole target. After that, a 180° turn
                // plus a horizontal flip, which equals a plain vertical flip, puts the top row
                // back on top.
                g.DrawImage(bmpslika, dstRect, srcRect, GraphicsUnit.Pixel);


               

                // Rotate
                bmpZoom.RotateFlip(RotateFlipType.Rotate180FlipX);


                
            }
            else
            {

                // Enlarged size: width 50 with iZoom 2 gives 150 pixels.
                iSirina = iSirinaDispleja * (iZoom+1);
                iVisina = iVisinaDispleja * (iZoom + 1);




                bmpZoom = new Bitmap(iSirina, iVisina, PixelFormat.Format24bppRgb);
                g = Graphics.FromImage(bmpZoom);
                srcRect = new Rectangle(0, 0, bmpslika.Width, bmpslika.Height);
                dstRect = new Rectangle(0, 0, bmpZoom.Width, bmpZoom.Height);
                g.InterpolationMode = InterpolationMode.NearestNeighbor;
                g.DrawImage(bmpslika, dstRect, srcRect, GraphicsUnit.Pixel);

                // Rotate
                
                bmpZoom.RotateFlip(RotateFlipType.Rotate180FlipX);

            }


            // Cross mask on the scaled image: save it as a 24-bit BMP, paint pixels outside the
            // cross with the background color, then decode again.
            if (bOblikKrsta == true)
            {
                MemoryStream stream = new MemoryStream();
                bmpZoom.Save(stream, ImageFormat.Bmp);
                byte[] buf = stream.ToArray();

                Int32 i1h = 0;
                Int32 i1v = iVisina;
                Int32 i2h = 0;
                Int32 i2v = iSirina;
                // Padded row length: width 50 gives 150 bytes rounded up to 152, so iIskoceno2 is
                // 2 padding bytes.
                Int32 iPomoc = (int)(Math.Ceiling((double)iSirina * 3 / (double)4) * 4);
                
                Int32 iIskoceno2 = iPomoc - iSirina * 3;
                Int32 pomocna1 = (iVisina - 1) * (iSirina * 3 + iIskoceno2);
                Int32 pomocna2 = iSirina * 3 + iIskoceno2;
                Int32 pozicija = 0;

                Int32 trenutniBrojSirokog = 0;
                Int32 trenutniBrojUskog = 0;

                for (trenutniBrojSirokog = i1h; trenutniBrojSirokog < i1v; ++trenutniBrojSirokog)
                {
                    for (trenutniBrojUskog = i2h; trenutniBrojUskog < i2v; ++trenutniBrojUskog)
                    {
                        // Same bottom-up position formula, applied to the scaled size.
                        pozicija = 54 + pomocna1 - trenutniBrojSirokog * pomocna2 + trenutniBrojUskog * 3;

                        // The thirds come from the scaled height, so the cross follows the new
                        // size. Pixels inside the cross are left as drawn.
                        if ((trenutniBrojUskog < iVisina / 3) && ((trenutniBrojSirokog >= iVisina / 3) && (trenutniBrojSirokog < iVisina * 2 / 3)) ||
                            (trenutniBrojUskog >= iVisina / 3) && (trenutniBrojUskog < iVisina * 2 / 3) ||
                            (trenutniBrojUskog >= iVisina * 2 / 3) && (trenutniBrojUskog < iVisina) && ((trenutniBrojSirokog >= iVisina / 3) && (trenutniBrojSirokog < iVisina * 2 / 3)))
                        {
                        }
                        else
                        {
                            buf[pozicija + 2] = bRedPozadina;
                            buf[pozicija + 1] = bGreenPozadina;
                            buf[pozicija + 0] = bBluePozadina;
                        }

                    }// end for (Int32 j = i2h; j < i2v; ++j)
                }// end for (Int32 i = i1h; i < i1v; ++i)

                
                // bmpZoom now refers to the masked image; the earlier scaled bitmap is no longer
                // held.
                streamNoviZoom = new MemoryStream(buf);
                bmpZoom = new Bitmap(streamNoviZoom);

            }
            

            return bmpZoom;
        }


        /// <summary>
        /// Gray-level counterpart. The frame bytes go into an 8-bit BMP in the caller's buffer, and
        /// the decoded picture is scaled and flipped as in IzdvojFrejmiPromeniVelicinu. Every pixel
        /// is then tinted with the foreground color, and masked as well when the cross flag is set.
        /// </summary>
        public Bitmap IzdvojFrejmGrayscaleiPromeniVelicinu(int iBrojFrejma, int iBitmapSirina, byte[] bFrameSaZaglavljem, bool bUmanji, int iZoom)
        {
            int iPozicija = iBrojFrejma * ((iVisinaDispleja * iBitmapSirina));
            byte[] buff = IskopirajIzNiza(bRawData, iPozicija, iVisinaDispleja * iBitmapSirina);




            // Offset 1078 is the 54-byte header plus a 256-entry palette of 4 bytes each. The
            // caller's header supplies that palette, and this method never edits it. Raw rows
            // padded to 4 bytes match BMP row alignment for 8-bit pixels.
            buff.CopyTo(bFrameSaZaglavljem, 1078);


            streamNovi = new MemoryStream(bFrameSaZaglavljem);
            bmpslika = new Bitmap(streamNovi);

            int iSirina = 0;
            int iVisina = 0;

            if (bUmanji == true)
            {
                // Same shrink sizes and floor of 1 as the 1-bit resize.
                iSirina = iSirinaDispleja / (iZoom + 1);
                iVisina = iVisinaDispleja / (iZoom + 1);
                if (iSirina < 1)
                {
                    iSirina = 1;
                }

                if (iVisina < 1)
                {
                    iVisina = 1;
                }

                

                bmpZoom = new Bitmap(iSirina, iVisina, PixelFormat.Format24bppRgb);
                g = Graphics.FromImage(bmpZoom);
                srcRect = new Rectangle(0, 0, bmpslika.Width, bmpslika.Height);
                dstRect = new Rectangle(0, 0, bmpZoom.Width, bmpZoom.Height);
                g.InterpolationMode = InterpolationMode.NearestNeighbor;
                g.DrawImage(bmpslika, dstRect, srcRect, GraphicsUnit.Pixel);

                // Vertical flip, so the first raw row ends up on top.
                bmpZoom.RotateFlip(RotateFlipType.Rotate180FlipX);



            }
            else
            {
                iSirina = iSirinaDispleja * (iZoom+1);
                iVisina = iVisinaDispleja * (iZoom+1);

                bmpZoom = new Bitmap(iSirina, iVisina, PixelFormat.Format24bppRgb);
                g = Graphics.FromImage(bmpZoom);
                srcRect = new Rectangle(0, 0, bmpslika.Width, bmpslika.Height);
                dstRect = new Rectangle(0, 0, bmpZoom.Width, bmpZoom.Height);
                g.InterpolationMode = InterpolationMode.NearestNeighbor;
                g.DrawImage(bmpslika, dstRect, srcRect, GraphicsUnit.Pixel);

                
                bmpZoom.RotateFlip(RotateFlipType.Rotate180FlipX);

            }


            // Both branches re-save the scaled image as 24-bit and rewrite its pixels; the cross
            // branch also paints the background.
            if (bOblikKrsta == true)
            {


                MemoryStream stream = new MemoryStream();
                bmpZoom.Save(stream, ImageFormat.Bmp);
                byte[] buf = stream.ToArray();

                Int32 i1h = 0;
                Int32 i1v = iVisina;
                Int32 i2h = 0;
                Int32 i2v = iSirina;
                Int32 iPomoc = (int)(Math.Ceiling((double)iSirina * 3 / (double)4) * 4);

                Int32 iIskoceno2 = iPomoc - iSirina * 3;
                Int32 pomocna1 = (iVisina - 1) * (iSirina * 3 + iIskoceno2);
                Int32 pomocna2 = iSirina * 3 + iIskoceno2;
                Int32 red = iBitmapSirina;
                Int32 pozicija = 0;
                byte bajtic = 0;
                double greyscale = 0;

                Int32 trenutniBrojSirokog = 0;
                Int32 trenutniBrojUskog = 0;

                for (trenutniBrojSirokog = i1h; trenutniBrojSirokog < i1v; ++trenutniBrojSirokog)
                {
                    for (trenutniBrojUskog = i2h; trenutniBrojUskog < i2v; ++trenutniBrojUskog)
                    {
                        pozicija = 54 + pomocna1 - trenutniBrojSirokog * pomocna2 + trenutniBrojUskog * 3;

                        if ((trenutniBrojUskog < iVisina / 3) && ((trenutniBrojSirokog >= iVisina / 3) && (trenutniBrojSirokog < iVisina * 2 / 3)) ||
                            (trenutniBrojUskog >= iVisina / 3) && (trenutniBrojUskog < iVisina * 2 / 3) ||
                            (trenutniBrojUskog >= iVisina * 2 / 3) && (trenutniBrojUskog < iVisina) && ((trenutniBrojSirokog >= iVisina / 3) && (trenutniBrojSirokog < iVisina * 2 / 3)))
                        {
                            // The blue byte of the drawn pixel is taken as its level. With level
                            // 200 and bRed 255, red becomes 200 / 256 * 255 = 199.
                            bajtic = buf[pozicija];
                            greyscale = (double)bajtic / 256f;

                            buf[pozicija + 2] = (byte)(greyscale * (double)bRed);
                            buf[pozicija + 1] = (byte)(greyscale * (double)bGreen);
                            buf[pozicija + 0] = (byte)(greyscale * (double)bBlue);
                        }
                        else
                        {
                            // Outside the cross the level is ignored and the background color is
                            // written.
                            buf[pozicija + 2] = bRedPozadina;
                            buf[pozicija + 1] = bGreenPozadina;
                            buf[pozicija + 0] = bBluePozadina;
                        }

                    }// end for (Int32 j = i2h; j < i2v; ++j)
                }// end for (Int32 i = i1h; i < i1v; ++i)


                // The rebuilt bitmap, tinted and masked, replaces bmpZoom.
                streamNoviZoom = new MemoryStream(buf);
                bmpZoom = new Bitmap(streamNoviZoom);

            }
            else
            {
                // Without the cross, every pixel is tinted.
                MemoryStream stream = new MemoryStream();
                bmpZoom.Save(stream, ImageFormat.Bmp);
                byte[] buf = stream.ToArray();

                Int32 i1h = 0;
                Int32 i1v = iVisina;
                Int32 i2h = 0;
                Int32 i2v = iSirina;
                Int32 iPomoc = (int)(Math.Ceiling((double)iSirina * 3 / (double)4) * 4);

                Int32 iIskoceno2 = iPomoc - iSirina * 3;
                Int32 pomocna1 = (iVisina - 1) * (iSirina * 3 + iIskoceno2);
                Int32 pomocna2 = iSirina * 3 + iIskoceno2;
                Int32 red = iBitmapSirina;
                Int32 pozicija = 0;
                byte bajtic = 0;
                double greyscale = 0;

                
                

                for (Int32 trenutniBrojSirokog = i1h; trenutniBrojSirokog < i1v; trenutniBrojSirokog++)
                {
                    Int32 trenutniBrojUskog = 0;
                    for (trenutniBrojUskog = i2h; trenutniBrojUskog < i2v; ++trenutniBrojUskog)
                    {
                        pozicija = 54 + pomocna1 - trenutniBrojSirokog * pomocna2 + trenutniBrojUskog * 3;


                        // Reads the blue byte as the level before the same pixel's three bytes are
                        // overwritten.
                        bajtic = buf[pozicija];
                        greyscale = (double)bajtic / 256f;

                        buf[pozicija + 2] = (byte)(greyscale * (double)bRed);
                        buf[pozicija + 1] = (byte)(greyscale * (double)bGreen);
                        buf[pozicija + 0] = (byte)(greyscale * (double)bBlue);

                    }// end for (Int32 j = i2h; j < i2v; ++j)
                }// end for (Int32 i = i1h; i < i1v; ++i)


                // The tinted bitmap replaces bmpZoom and is returned.
                streamNoviZoom = new MemoryStream(buf);
                bmpZoom = new Bitmap(streamNoviZoom);
            }






            return bmpZoom;
        }




        /// <summary>
        /// Three-byte counterpart. The frame bytes go into a 24-bit BMP in the caller's buffer at
        /// offset 54, and the picture is scaled and flipped with the cross mask as in
        /// IzdvojFrejmiPromeniVelicinu. Colors are not tinted.
        /// </summary>
        public Bitmap IzdvojFrejmRGBiPromeniVelicinu(int iBrojFrejma, int iBitmapSirina, byte[] bFrameSaZaglavljem, bool bUmanji, int iZoom)
        {
            int iPozicija = iBrojFrejma * (iVisinaDispleja * iBitmapSirina * 3);
            byte[] bJedanFrejm = IskopirajIzNiza(bRawData, iPozicija, iVisinaDispleja * iBitmapSirina * 3);


            // A 24-bit BMP has no palette, so pixels start right after the 54-byte header. Raw
            // rows of a multiple of 4 pixels times 3 bytes are already 4-byte aligned.
            bJedanFrejm.CopyTo(bFrameSaZaglavljem, 54);

            streamNovi = new MemoryStream(bFrameSaZaglavljem);
            bmpslika = new Bitmap(streamNovi);

            int iSirina = 0;
            int iVisina = 0;

            if (bUmanji == true)
            {
                // Shrink sizes use integer division with a floor of 1, as in the other resize
                // methods.
                iSirina = iSirinaDispleja / (iZoom + 1);
                iVisina = iVisinaDispleja / (iZoom + 1);
                if (iSirina < 1)
                {
                    iSirina = 1;
                }

                if (iVisina < 1)
                {
                    iVisina = 1;
                }

                

                bmpZoom = new Bitmap(iSirina, iVisina, PixelFormat.Format24bppRgb);
                g = Graphics.FromImage(bmpZoom);
                srcRect = new Rectangle(0, 0, bmpslika.Width, bmpslika.Height);
                dstRect = new Rectangle(0, 0, bmpZoom.Width, bmpZoom.Height);
                g.InterpolationMode = InterpolationMode.NearestNeighbor;
                g.DrawImage(bmpslika, dstRect, srcRect, GraphicsUnit.Pixel);

                bmpZoom.RotateFlip(RotateFlipType.Rotate180FlipX);

            }
            else
            {
                iSirina = iSirinaDispleja * (iZoom+1);
                iVisina = iVisinaDispleja * (iZoom+1);

                bmpZoom = new Bitmap(iSirina, iVisina, PixelFormat.Format24bppRgb);
                g = Graphics.FromImage(bmpZoom);
                srcRect = new Rectangle(0, 0, bmpslika.Width, bmpslika.Height);
                dstRect = new Rectangle(0, 0, bmpZoom.Width, bmpZoom.Height);
                g.InterpolationMode = InterpolationMode.NearestNeighbor;
                g.DrawImage(bmpslika, dstRect, srcRect, GraphicsUnit.Pixel);

                
                bmpZoom.RotateFlip(RotateFlipType.Rotate180FlipX);

            }


            if (bOblikKrsta == true)
            {
                MemoryStream stream = new MemoryStream();
                bmpZoom.Save(stream, ImageFormat.Bmp);
                byte[] buf = stream.ToArray();

                Int32 i1h = 0;
                Int32 i1v = iVisina;
                Int32 i2h = 0;
                Int32 i2v = iSirina;
                // Padded row length of the saved 24-bit image, needed to locate each pixel.
                Int32 iPomoc = (int)(Math.Ceiling((double)iSirina * 3 / (double)4) * 4);

                Int32 iIskoceno2 = iPomoc - iSirina * 3;
                Int32 pomocna1 = (iVisina - 1) * (iSirina * 3 + iIskoceno2);
                Int32 pomocna2 = iSirina * 3 + iIskoceno2;
                Int32 pozicija = 0;

                Int32 trenutniBrojSirokog = 0;
                Int32 trenutniBrojUskog = 0;

                for (trenutniBrojSirokog = i1h; trenutniBrojSirokog < i1v; ++trenutniBrojSirokog)
                {
                    for (trenutniBrojUskog = i2h; trenutniBrojUskog < i2v; ++trenutniBrojUskog)
                    {
                        pozicija = 54 + pomocna1 - trenutniBrojSirokog * pomocna2 + trenutniBrojUskog * 3;

                        // Cross test on the scaled size; pixels inside keep their drawn color.
                        if ((trenutniBrojUskog < iVisina / 3) && ((trenutniBrojSirokog >= iVisina / 3) && (trenutniBrojSirokog < iVisina * 2 / 3)) ||
                            (trenutniBrojUskog >= iVisina / 3) && (trenutniBrojUskog < iVisina * 2 / 3) ||
                            (trenutniBrojUskog >= iVisina * 2 / 3) && (trenutniBrojUskog < iVisina) && ((trenutniBrojSirokog >= iVisina / 3) && (trenutniBrojSirokog < iVisina * 2 / 3)))
                        {
                        }
                        else
                        {
                            buf[pozicija + 2] = bRedPozadina;
                            buf[pozicija + 1] = bGreenPozadina;
                            buf[pozicija + 0] = bBluePozadina;
                        }

                    }// end for (Int32 j = i2h; j < i2v; ++j)
                }// end for (Int32 i = i1h; i < i1v; ++i)


                // The masked bitmap replaces bmpZoom.
                streamNoviZoom = new MemoryStream(buf);
                bmpZoom = new Bitmap(streamNoviZoom);

            }


            // Without the cross, the flipped and scaled bitmap is returned directly.
            return bmpZoom;
        }


        
        /// <summary>
        /// Copies brojbajtova bytes from bIzvorni, starting at pocetak, into a new array. A range
        /// past the end of the source throws IndexOutOfRangeException partway through the copy. A
        /// count of zero returns an empty array without reading the source.
        /// </summary>
        private byte[] IskopirajIzNiza(byte[] bIzvorni, int pocetak, int brojbajtova)
        {
            byte[] buf = new byte[brojbajtova];
            for (Int32 b = 0; b < brojbajtova; b++)
            {
                // Index pocetak + b walks the source range in order.
                buf[b] = bIzvorni[pocetak + b];
            }
            return buf;
        }

        /// <summary>
        /// Returns a new array holding bOsnovni followed by bDodati; a 54-byte header and a
        /// 128-byte frame give 182 bytes. Neither input is changed.
        /// </summary>
        private byte[] DodajuBajtNiz(byte[] bOsnovni, byte[] bDodati)
        {
            
            byte[] buffNiz = new byte[bOsnovni.Length + bDodati.Length];
            // The base array goes first at offset 0, and the added array starts right after it.
            bOsnovni.CopyTo(buffNiz, 0);
            bDodati.CopyTo(buffNiz, bOsnovni.Length);
            
            return buffNiz;
        }

        
        
    }
}
