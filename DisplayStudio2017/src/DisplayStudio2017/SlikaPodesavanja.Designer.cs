using System.Windows.Forms;

namespace DisplayStudio2017
{
    class SlikaPodesavanja
    {

        int freeze;

        string startingwipe;

        int wipespeed;

        int loop;

        bool loopafterwipe;

        public int Freeze
        {
            get { return freeze; }
            set { freeze = value; }
        }
        public string Startingwipe
        {
            get { return startingwipe; }
            set { startingwipe = value; }
        }
        public int Wipespeed
        {
            get { return wipespeed; }
            set { wipespeed = value; }
        }
        public int Loop
        {
            get { return loop; }
            set { loop = value; }
        }
        public bool Loopafterwipe
        {
            get { return loopafterwipe; }
            set { loopafterwipe = value; }
        }

    }
}
