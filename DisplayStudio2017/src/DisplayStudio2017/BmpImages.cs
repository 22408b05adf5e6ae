/*
 * Holds a fixed-size array of bitmaps, one slot per frame; slots start null, and Frame can replace
 * the whole array.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace DisplayStudio2017
{
    public class BmpImages
    {
        private Bitmap[] frame;

        public BmpImages(int brojFrejmova)
        {
            frame = new Bitmap[brojFrejmova];
        }

        public Bitmap[] Frame
        {
            get { return frame; }
            set { frame = value; }
        }    
    }
}
