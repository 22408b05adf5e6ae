// Stand-in for the AnimatedGif package (namespace AnimatedGif): AnimatedGif.Create opens a GIF
// file and AnimatedGifCreator adds frames to it; the file is finished on Dispose. The GIF is
// written by the NGif stand-in's encoder (Gif.Components.AnimatedGifEncoder).
using System;
using System.Drawing;
using Gif.Components;

namespace AnimatedGif
{
    public enum GifQuality { Default }

    public static class AnimatedGif
    {
        /// <summary>delay: milliseconds a frame; repeat: 0 loops for ever, -1 plays once.</summary>
        public static AnimatedGifCreator Create(string filePath, int delay, int repeat = 0)
        {
            return new AnimatedGifCreator(filePath, delay, repeat);
        }
    }

    public class AnimatedGifCreator : IDisposable
    {
        private readonly AnimatedGifEncoder encoder = new AnimatedGifEncoder();
        private readonly int delay;

        public AnimatedGifCreator(string filePath, int delay, int repeat = 0)
        {
            this.delay = delay;
            if (!encoder.Start(filePath)) throw new System.IO.IOException("Cannot create " + filePath);
            encoder.SetRepeat(repeat);
        }

        /// <summary>delay -1 takes the delay given to Create.</summary>
        public void AddFrame(Image img, int delay = -1, GifQuality quality = GifQuality.Default)
        {
            encoder.SetDelay(delay == -1 ? this.delay : delay);
            encoder.AddFrame(img);
        }

        public void Dispose()
        {
            encoder.Finish();
        }
    }
}
