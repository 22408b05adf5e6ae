/*
 * Struct holding x, y and a byte array; copies share the same array, which stays null until
 * assigned.
 */
namespace DisplayStudio2017
{
    struct KoordinataPiksela
    {
        int x;
        int y;
        public byte[] boje;

        public int X
        {
            get { return x; }
            set { x = value; }
        }

        public int Y
        {
            get { return y; }
            set { y = value; }
        }

        public byte[] Boje
        {
            get { return boje; }
            set { boje = value; }
        }
    }
}
