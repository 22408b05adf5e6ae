namespace DisplayStudio2017
{
    /// <summary>
    /// An RGB pixel colour whose components are plain ints. Nothing here clamps them to 0..255.
    /// </summary>
    public class BojaPiksela
    {
        // Default boja piksela je B/W sa promenljivim intenzitetom
        /// <summary>
        /// Colors that a segment can be made from:
        /// Red/Green/Blue combinations, with BLACK as LED Off.
        /// </summary>
        public enum Colors
        {
            /// <summary>
            /// BLACK is 0 and the later members number on implicitly (RED = 1 ... WHITE = 7), so
            /// inserting a member shifts every value after it.
            /// </summary>
            BLACK = 0,
            RED, GREEN, YELLOW, BLUE, MAGENTA, CYAN, WHITE
        }

        /// <summary>
        /// The initializers and the parameterless constructor both give white (255, 255, 255).
        /// </summary>
        public int R = 255;
        public int G = 255;
        public int B = 255;

        public BojaPiksela()
        {
            R = 255;
            G = 255;
            B = 255;
        }

        public BojaPiksela(int a, int b, int c)
        {
            R = a;
            G = b;
            B = c;
        }

        public void PostaviRGBNivoe(int a, int b, int c)
        {
            R = a;
            G = b;
            B = c;
        }
    }
}
