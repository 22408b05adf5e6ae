/*
 * Holds five animation settings as plain get/set properties with no validation, so any int, string
 * or bool value is stored and returned exactly as assigned.
 */
namespace DisplayStudio2017
{
    class AnimacijaPodesavanja
    {

        /// <summary>
        /// These fields have no initializers, so until set they keep the language defaults: 0 for
        /// the ints, null for the string, false for the bool.
        /// </summary>
        int speed;
        int freeze;
        string startingwipe;
        int wipespeed;
        bool loopafterwipe;


        public int Speed
        {
            get
            {
                return speed;
            }
            set
            {
                speed = value;
            }
        }
        public int Freeze
        {
            get
            {
                return freeze;
            }
            set
            {
                freeze = value;
            }
        }
        /// <summary>
        /// Returns null when no value has been assigned.
        /// </summary>
        public string Startingwipe
        {
            get
            {
                return startingwipe;
            }
            set
            {
                startingwipe = value;
            }
        }
        public int Wipespeed
        {
            get
            {
                return wipespeed;
            }
            set
            {
                wipespeed = value;
            }
        }
        /// <summary>
        /// Reads false until set to true.
        /// </summary>
        public bool Loopafterwipe
        {
            get
            {
                return loopafterwipe;
            }
            set
            {
                loopafterwipe = value;
            }
        }
    }
}
