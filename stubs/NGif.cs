// Stand-in for NGif (namespace Gif.Components): AnimatedGifEncoder writes an animated GIF89a
// frame by frame (LZW compressed, one local colour table per frame); GifDecoder reads the
// frames of a GIF through System.Drawing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace Gif.Components
{
    public class AnimatedGifEncoder
    {
        private Stream output;
        private bool closeStream;
        private int width, height;
        private bool sizeSet, headerWritten;
        private int delay;      // hundredths of a second
        private int repeat = -1; // -1: play once, 0: loop for ever, n: n repeats

        /// <summary>Frame delay in milliseconds.</summary>
        public void SetDelay(int ms)
        {
            delay = (int)Math.Round(ms / 10.0f);
        }

        public void SetFrameRate(float fps)
        {
            if (fps != 0f) delay = (int)Math.Round(100f / fps);
        }

        /// <summary>0 loops for ever; -1 (the default) plays once.</summary>
        public void SetRepeat(int iter)
        {
            if (iter >= 0) repeat = iter;
        }

        /// <summary>Size of every frame; without it the first frame's size is used.</summary>
        public void SetSize(int w, int h)
        {
            if (headerWritten) return;
            width = w < 1 ? 320 : w;
            height = h < 1 ? 240 : h;
            sizeSet = true;
        }

        public bool Start(Stream os)
        {
            if (os == null) return false;
            output = os;
            closeStream = false;
            headerWritten = false;
            return true;
        }

        public bool Start(string file)
        {
            try
            {
                bool ok = Start(new FileStream(file, FileMode.Create, FileAccess.Write, FileShare.None));
                closeStream = true;
                return ok;
            }
            catch (IOException)
            {
                return false;
            }
        }

        public bool AddFrame(Image im)
        {
            if (im == null || output == null) return false;
            if (!sizeSet) SetSize(im.Width, im.Height);
            if (!headerWritten)
            {
                // The GIF89a signature and screen descriptor are written only when the first frame
                // arrives, whereas NGif's Start writes the signature as soon as the stream is
                // opened.
                WriteHeader();
                headerWritten = true;
            }
            byte[] palette;
            // Palettes here are exact colours for frames of at most 256 colours, otherwise a fixed
            // 3-3-2 palette, unlike NGif, which reduces every frame's colours with its NeuQuant
            // quantizer.
            byte[] indexed = Quantize(im, out palette);
            // Graphic control extension: no transparency, the frame's delay.
            output.Write(new byte[] { 0x21, 0xF9, 4, 0, (byte)delay, (byte)(delay >> 8), 0, 0 }, 0, 8);
            // Image descriptor at 0,0 with a 256-entry local colour table.
            output.WriteByte(0x2C);
            WriteShort(0); WriteShort(0); WriteShort(width); WriteShort(height);
            // Every frame gets its own local colour table in this stub, while NGif stores the
            // first frame's palette as the global colour table and gives only later frames local
            // ones.
            output.WriteByte(0x80 | 7);
            output.Write(palette, 0, palette.Length);
            LzwEncode(indexed, output);
            return true;
        }

        public bool Finish()
        {
            if (output == null) return false;
            output.WriteByte(0x3B);
            output.Flush();
            if (closeStream) output.Close();
            output = null;
            headerWritten = false;
            return true;
        }

        private void WriteHeader()
        {
            foreach (char c in "GIF89a") output.WriteByte((byte)c);
            WriteShort(width);
            WriteShort(height);
            output.WriteByte(0x70); // no global colour table, 8 bits of colour resolution
            output.WriteByte(0);
            output.WriteByte(0);
            if (repeat >= 0)
            {
                output.Write(new byte[] { 0x21, 0xFF, 11 }, 0, 3);
                foreach (char c in "NETSCAPE2.0") output.WriteByte((byte)c);
                output.Write(new byte[] { 3, 1, (byte)repeat, (byte)(repeat >> 8), 0 }, 0, 5);
            }
        }

        private void WriteShort(int v)
        {
            output.WriteByte((byte)v);
            output.WriteByte((byte)(v >> 8));
        }

        /// <summary>The frame drawn at the GIF's size as palette indexes. Up to 256 colours keep their
        /// exact values; more are mapped to a fixed 3-3-2 bit palette.</summary>
        private byte[] Quantize(Image im, out byte[] palette)
        {
            int[] argb = new int[width * height];
            using (var bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb))
            {
                using (var g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.Black);
                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                    g.DrawImage(im, new Rectangle(0, 0, width, height), 0, 0, im.Width, im.Height, GraphicsUnit.Pixel);
                }
                var data = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                for (int y = 0; y < height; y++)
                    Marshal.Copy(data.Scan0 + y * data.Stride, argb, y * width, width);
                bmp.UnlockBits(data);
            }
            palette = new byte[256 * 3];
            var indexed = new byte[argb.Length];
            var map = new Dictionary<int, byte>();
            for (int i = 0; i < argb.Length && map.Count <= 256; i++)
            {
                int rgb = argb[i] & 0xFFFFFF;
                if (!map.ContainsKey(rgb) && map.Count < 256) map[rgb] = (byte)map.Count;
                else if (!map.ContainsKey(rgb)) { map.Clear(); break; }
            }
            if (map.Count > 0)
            {
                foreach (var kv in map)
                {
                    palette[kv.Value * 3] = (byte)(kv.Key >> 16);
                    palette[kv.Value * 3 + 1] = (byte)(kv.Key >> 8);
                    palette[kv.Value * 3 + 2] = (byte)kv.Key;
                }
                for (int i = 0; i < argb.Length; i++) indexed[i] = map[argb[i] & 0xFFFFFF];
            }
            else
            {
                for (int i = 0; i < 256; i++)
                {
                    palette[i * 3] = (byte)((i >> 5) * 255 / 7);
                    palette[i * 3 + 1] = (byte)(((i >> 2) & 7) * 255 / 7);
                    palette[i * 3 + 2] = (byte)((i & 3) * 255 / 3);
                }
                for (int i = 0; i < argb.Length; i++)
                {
                    int r = (argb[i] >> 16) & 0xFF, g = (argb[i] >> 8) & 0xFF, b = argb[i] & 0xFF;
                    indexed[i] = (byte)((((r * 7 + 127) / 255) << 5) | (((g * 7 + 127) / 255) << 2) | ((b * 3 + 127) / 255));
                }
            }
            return indexed;
        }

        /// <summary>GIF LZW with 8-bit pixels: codes from 9 to 12 bits, packed low bit first into
        /// sub-blocks of at most 255 bytes.</summary>
        private static void LzwEncode(byte[] pixels, Stream os)
        {
            const int minCodeSize = 8, clear = 1 << minCodeSize, eoi = clear + 1;
            os.WriteByte(minCodeSize);
            var block = new byte[256];
            int blockLen = 0, acc = 0, accBits = 0;
            Action<int, int> write = (code, bits) =>
            {
                acc |= code << accBits;
                accBits += bits;
                while (accBits >= 8)
                {
                    block[1 + blockLen++] = (byte)acc;
                    acc >>= 8;
                    accBits -= 8;
                    if (blockLen == 255)
                    {
                        block[0] = 255;
                        os.Write(block, 0, 256);
                        blockLen = 0;
                    }
                }
            };
            var dict = new Dictionary<int, int>();
            int next = eoi + 1, size = minCodeSize + 1;
            write(clear, size);
            if (pixels.Length > 0)
            {
                int prefix = pixels[0];
                for (int i = 1; i < pixels.Length; i++)
                {
                    int k = pixels[i], key = (prefix << 8) | k, code;
                    if (dict.TryGetValue(key, out code)) { prefix = code; continue; }
                    write(prefix, size);
                    if (size < 12 && next > (1 << size) - 1) size++;
                    if (next < 4096) dict[key] = next++;
                    else
                    {
                        write(clear, size);
                        dict.Clear();
                        next = eoi + 1;
                        size = minCodeSize + 1;
                    }
                    prefix = k;
                }
                write(prefix, size);
                if (size < 12 && next > (1 << size) - 1) size++;
            }
            write(eoi, size);
            if (accBits > 0) write(0, 8 - accBits);
            if (blockLen > 0)
            {
                block[0] = (byte)blockLen;
                os.Write(block, 0, blockLen + 1);
            }
            os.WriteByte(0);
        }
    }

    public class GifDecoder
    {
        public const int STATUS_OK = 0;
        public const int STATUS_FORMAT_ERROR = 1;
        public const int STATUS_OPEN_ERROR = 2;

        private readonly List<Bitmap> frames = new List<Bitmap>();

        /// <summary>Reads every frame of the GIF in the stream.</summary>
        public int Read(Stream inStream)
        {
            frames.Clear();
            if (inStream == null) return STATUS_OPEN_ERROR;
            try
            {
                var ms = new MemoryStream();
                inStream.CopyTo(ms);
                ms.Position = 0;
                using (var img = Image.FromStream(ms))
                {
                    int n = img.FrameDimensionsList.Length > 0 ? img.GetFrameCount(FrameDimension.Time) : 1;
                    for (int i = 0; i < n; i++)
                    {
                        if (n > 1) img.SelectActiveFrame(FrameDimension.Time, i);
                        frames.Add(new Bitmap(img));
                    }
                }
                return STATUS_OK;
            }
            catch (ArgumentException)
            {
                return STATUS_FORMAT_ERROR;
            }
        }

        public int GetFrameCount()
        {
            return frames.Count;
        }

        public Image GetFrame(int n)
        {
            return n >= 0 && n < frames.Count ? frames[n] : null;
        }
    }
}
