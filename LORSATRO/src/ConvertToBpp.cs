using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace LORSATRO
{
    /// <summary>
    /// Converts a bitmap to an indexed one for the sign's formats: 1 bpp with the palette black,
    /// white, or 8 bpp with 256 grays where the index is the gray level. Saved as BMP, the pixels
    /// follow 62 (1 bpp) or 1078 (8 bpp) bytes of header and palette.
    /// </summary>
    public class ConvertToBpp
    {
        /// <summary>
        /// Each pixel takes the nearest palette colour: at 1 bpp white when R+G+B is above 382,
        /// at 8 bpp the gray (R+G+B)/3 rounded.
        /// </summary>
        public Bitmap copyToBpp(Bitmap source, int bpp)
        {
            if (bpp != 1 && bpp != 8) throw new ArgumentException("bpp must be 1 or 8.", nameof(bpp));
            int width = source.Width, height = source.Height;
            Bitmap result = new Bitmap(width, height, bpp == 1 ? PixelFormat.Format1bppIndexed : PixelFormat.Format8bppIndexed);
            ColorPalette palette = result.Palette;
            for (int i = 0; i < palette.Entries.Length; i++)
                palette.Entries[i] = bpp == 1 ? (i == 0 ? Color.Black : Color.White) : Color.FromArgb(i, i, i);
            result.Palette = palette;

            byte[] rgb;
            int rgbStride;
            using (Bitmap b24 = new Bitmap(width, height, PixelFormat.Format24bppRgb))
            {
                using (Graphics g = Graphics.FromImage(b24))
                    g.DrawImage(source, new Rectangle(0, 0, width, height));
                BitmapData src = b24.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                rgbStride = src.Stride;
                rgb = new byte[rgbStride * height];
                Marshal.Copy(src.Scan0, rgb, 0, rgb.Length);
                b24.UnlockBits(src);
            }

            BitmapData dst = result.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, result.PixelFormat);
            byte[] indexed = new byte[dst.Stride * height];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int p = y * rgbStride + x * 3;
                    int sum = rgb[p] + rgb[p + 1] + rgb[p + 2];
                    if (bpp == 8)
                        indexed[y * dst.Stride + x] = (byte)((sum + 1) / 3);
                    else if (sum > 382)
                        indexed[y * dst.Stride + x / 8] |= (byte)(0x80 >> (x % 8));
                }
            }
            Marshal.Copy(indexed, 0, dst.Scan0, indexed.Length);
            result.UnlockBits(dst);
            return result;
        }
    }
}
