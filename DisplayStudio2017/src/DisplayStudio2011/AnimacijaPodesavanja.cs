/*
 * Holds five animation settings as plain get/set properties with no checks. No field has an
 * initializer, so the ints start at 0, the bool at false and Startingwipe at null, and the wipe
 * setting is a string here rather than an int.
 */
namespace DisplayStudio2011
{
    class AnimacijaPodesavanja
    {
        int speed;
        public int Speed
        {
            get { return speed; }
            set { speed = value; }
        }

        int freeze;
        public int Freeze
        {
            get { return freeze; }
            set { freeze = value; }
        }

        string startingwipe;
        public string Startingwipe
        {
            get { return startingwipe; }
            set { startingwipe = value; }
        }

        int wipespeed;
        public int Wipespeed
        {
            get { return wipespeed; }
            set { wipespeed = value; }
        }

        bool loopafterwipe;
        public bool Loopafterwipe
        {
            get { return loopafterwipe; }
            set { loopafterwipe = value; }
        }
    }

}
