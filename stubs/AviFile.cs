// Stand-in for AviFile, the avifil32 wrapper (AviManager, VideoStream) that LORSATRO and the
// program use to read animation frames from AVI files and to export animations to AVI. This one
// reads and writes uncompressed RIFF AVI files itself: one video stream of uncompressed DIB frames
// (24-bit when written; 24- or 32-bit when read). Compressed video is not supported.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace AviFile
{
    public class AviManager
    {
        private readonly string fileName;
        private readonly bool open;
        private VideoStream stream;

        /// <summary>
        /// open true reads an existing file; false makes a new one, written by Close.
        /// </summary>
        public AviManager(string fileName, bool open)
        {
            this.fileName = fileName;
            this.open = open;
            if (open)
                stream = VideoStream.FromAvi(File.ReadAllBytes(fileName));
        }

        public VideoStream GetVideoStream()
        {
            return stream;
        }

        /// <summary>
        /// Frames are always stored uncompressed, so compress is not used.
        /// </summary>
        public VideoStream AddVideoStream(bool compress, double frameRate, Bitmap firstFrame)
        {
            stream = new VideoStream(firstFrame.Width, firstFrame.Height, 24, frameRate);
            stream.AddFrame(firstFrame);
            return stream;
        }

        public void Close()
        {
            if (!open && stream != null)
                File.WriteAllBytes(fileName, stream.ToAvi());
        }
    }

    public class VideoStream
    {
        private readonly int width, height, bitCount;
        private readonly bool topDown;
        private readonly double frameRate;
        /// <summary>
        /// Each frame as stored in the file: DIB rows padded to 4 bytes, bottom row first unless
        /// topDown.
        /// </summary>
        private readonly List<byte[]> frames = new List<byte[]>();

        internal VideoStream(int width, int height, int bitCount, double frameRate, bool topDown = false)
        {
            this.width = width;
            this.height = height;
            this.bitCount = bitCount;
            this.frameRate = frameRate;
            this.topDown = topDown;
        }

        public int Width { get { return width; } }
        public int Height { get { return height; } }
        public int CountFrames { get { return frames.Count; } }
        public int CountBitsPerPixel { get { return bitCount; } }

        private int Stride { get { return (width * bitCount / 8 + 3) & ~3; } }

        /// <summary>
        /// The frames are already uncompressed, so there is no decoder to open or close.
        /// </summary>
        public void GetFrameOpen() { }
        public void GetFrameClose() { }

        public Bitmap GetBitmap(int position)
        {
            byte[] dib = frames[position];
            int bytesPerPixel = bitCount / 8;
            Bitmap bmp = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            BitmapData data = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
            byte[] row = new byte[data.Stride];
            for (int y = 0; y < height; y++)
            {
                int src = (topDown ? y : height - 1 - y) * Stride;
                for (int x = 0; x < width; x++)
                {
                    row[x * 3] = dib[src + x * bytesPerPixel];
                    row[x * 3 + 1] = dib[src + x * bytesPerPixel + 1];
                    row[x * 3 + 2] = dib[src + x * bytesPerPixel + 2];
                }
                System.Runtime.InteropServices.Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, data.Stride);
            }
            bmp.UnlockBits(data);
            return bmp;
        }

        /// <summary>
        /// Writes this stream's frames to a new uncompressed AVI file.
        /// </summary>
        public void ExportStreamNekompresovan(string fileName)
        {
            File.WriteAllBytes(fileName, ToAvi());
        }

        /// <summary>
        /// A bitmap of another size is scaled to the stream's size.
        /// </summary>
        public void AddFrame(Bitmap bitmap)
        {
            byte[] dib = new byte[Stride * height];
            using (Bitmap b24 = new Bitmap(width, height, PixelFormat.Format24bppRgb))
            {
                using (Graphics g = Graphics.FromImage(b24))
                    g.DrawImage(bitmap, new Rectangle(0, 0, width, height));
                BitmapData data = b24.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                for (int y = 0; y < height; y++)
                    System.Runtime.InteropServices.Marshal.Copy(data.Scan0 + y * data.Stride, dib, (height - 1 - y) * Stride, width * 3);
                b24.UnlockBits(data);
            }
            frames.Add(dib);
        }

        /// <summary>
        /// RIFF 'AVI ' with hdrl (avih, one strl of strh 'vids' and a BITMAPINFOHEADER strf), movi
        /// with one '00db' chunk a frame, and idx1.
        /// </summary>
        internal byte[] ToAvi()
        {
            int frameSize = Stride * height;
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            long riff = begin(w, "RIFF", "AVI ");
            long hdrl = begin(w, "LIST", "hdrl");
            long avih = begin(w, "avih");
            w.Write((int)(1000000 / frameRate)); w.Write((int)(frameSize * frameRate)); w.Write(0);
            w.Write(0x10); w.Write(frames.Count); w.Write(0); w.Write(1); w.Write(frameSize);
            w.Write(width); w.Write(height); w.Write(0); w.Write(0); w.Write(0); w.Write(0);
            end(w, avih);
            long strl = begin(w, "LIST", "strl");
            long strh = begin(w, "strh");
            w.Write(Encoding.ASCII.GetBytes("vidsDIB ")); w.Write(0); w.Write((short)0); w.Write((short)0);
            w.Write(0); w.Write(1000); w.Write((int)(frameRate * 1000)); w.Write(0); w.Write(frames.Count);
            w.Write(frameSize); w.Write(-1); w.Write(frameSize);
            w.Write((short)0); w.Write((short)0); w.Write((short)width); w.Write((short)height);
            end(w, strh);
            long strf = begin(w, "strf");
            w.Write(40); w.Write(width); w.Write(topDown ? -height : height); w.Write((short)1); w.Write((short)bitCount);
            w.Write(0); w.Write(frameSize); w.Write(0); w.Write(0); w.Write(0); w.Write(0);
            end(w, strf);
            end(w, strl);
            end(w, hdrl);
            long movi = begin(w, "LIST", "movi");
            foreach (byte[] frame in frames)
            {
                long chunk = begin(w, "00db");
                w.Write(frame);
                end(w, chunk);
            }
            end(w, movi);
            long idx1 = begin(w, "idx1");
            // Offsets count from the 'movi' type code.
            int offset = 4;
            foreach (byte[] frame in frames)
            {
                w.Write(Encoding.ASCII.GetBytes("00db")); w.Write(0x10); w.Write(offset); w.Write(frame.Length);
                offset += 8 + frame.Length + (frame.Length & 1);
            }
            end(w, idx1);
            end(w, riff);
            return ms.ToArray();
        }

        private static long begin(BinaryWriter w, string id, string type = null)
        {
            w.Write(Encoding.ASCII.GetBytes(id));
            w.Write(0);
            long start = w.BaseStream.Position;
            if (type != null) w.Write(Encoding.ASCII.GetBytes(type));
            return start;
        }

        private static void end(BinaryWriter w, long start)
        {
            long pos = w.BaseStream.Position;
            w.BaseStream.Position = start - 4;
            w.Write((int)(pos - start));
            w.BaseStream.Position = pos;
            if (((pos - start) & 1) != 0) w.Write((byte)0);
        }

        /// <summary>
        /// Walks the RIFF chunks: the first 'vids' stream gives the size and format, and its
        /// 'NNdb'/'NNdc' chunks in movi are the frames. An empty chunk repeats the previous frame.
        /// </summary>
        internal static VideoStream FromAvi(byte[] d)
        {
            if (d.Length < 12 || Encoding.ASCII.GetString(d, 0, 4) != "RIFF" || Encoding.ASCII.GetString(d, 8, 4) != "AVI ")
                throw new InvalidDataException("Not an AVI file.");
            AviReader r = new AviReader();
            r.walk(d, 12, Math.Min(d.Length, 8 + BitConverter.ToInt32(d, 4)));
            if (r.stream == null)
                throw new InvalidDataException("No uncompressed video stream.");
            return r.stream;
        }

        private class AviReader
        {
            public VideoStream stream;
            private int streamNo = -1, videoStreamNo = -1;
            private string lastType;
            private double rate = 25;

            public void walk(byte[] d, int pos, int end)
            {
                while (pos + 8 <= end)
                {
                    string id = Encoding.ASCII.GetString(d, pos, 4);
                    int size = BitConverter.ToInt32(d, pos + 4);
                    int body = pos + 8;
                    if (size < 0 || body + size > d.Length) break;
                    if (id == "LIST")
                    {
                        if (Encoding.ASCII.GetString(d, body, 4) == "strl") streamNo++;
                        walk(d, body + 4, body + size);
                    }
                    else if (id == "strh")
                    {
                        lastType = Encoding.ASCII.GetString(d, body, 4);
                        int scale = BitConverter.ToInt32(d, body + 20), rateNum = BitConverter.ToInt32(d, body + 24);
                        if (lastType == "vids" && videoStreamNo < 0 && scale > 0 && rateNum > 0) rate = (double)rateNum / scale;
                    }
                    else if (id == "strf" && lastType == "vids" && videoStreamNo < 0)
                    {
                        videoStreamNo = streamNo;
                        int w = BitConverter.ToInt32(d, body + 4), h = BitConverter.ToInt32(d, body + 8);
                        int bits = BitConverter.ToInt16(d, body + 14), compression = BitConverter.ToInt32(d, body + 16);
                        if (compression == 0 && (bits == 24 || bits == 32))
                            stream = new VideoStream(w, Math.Abs(h), bits, rate, h < 0);
                    }
                    else if (stream != null && (id == videoStreamNo.ToString("00") + "db" || id == videoStreamNo.ToString("00") + "dc"))
                    {
                        if (size >= stream.Stride * stream.height)
                        {
                            byte[] frame = new byte[stream.Stride * stream.height];
                            Buffer.BlockCopy(d, body, frame, 0, frame.Length);
                            stream.frames.Add(frame);
                        }
                        else if (size == 0 && stream.frames.Count > 0)
                            stream.frames.Add(stream.frames[stream.frames.Count - 1]);
                    }
                    pos = body + size + (size & 1);
                }
            }
        }
    }
}
