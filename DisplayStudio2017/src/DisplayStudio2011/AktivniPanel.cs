/*
 * A plain, mutable settings holder: each field sits behind a get/set property with no checks, so
 * any int, including a negative one, is stored as given. Numeric fields start at 0 except
 * Enkoding, and both string lists start empty, so a fresh instance returns no nulls. It lives in
 * namespace DisplayStudio2017, not DisplayStudio2011.
 */
using System.Collections.Generic;

namespace DisplayStudio2017
{
    class AktivniPanel
    {
        int tip = 0;
        public int Tip
        {
            get { return tip; }
            set { tip = value; }
        }

        int redniBroj;
        public int RedniBroj
        {
            get { return redniBroj; }
            set { redniBroj = value; }
        }

        bool aktivan;
        public bool Aktivan
        {
            get { return aktivan; }
            set { aktivan = value; }
        }

        int wipe = 0;
        public int Wipe
        {
            get { return wipe; }
            set { wipe = value; }
        }

        int wipeSpeed = 0;
        public int WipeSpeed
        {
            get { return wipeSpeed; }
            set { wipeSpeed = value; }
        }

        int effect = 0;
        public int Effect
        {
            get { return effect; }
            set { effect = value; }
        }

        int rollingSpeed = 0;
        public int RollingSpeed
        {
            get { return rollingSpeed; }
            set { rollingSpeed = value; }
        }

        int font = 0;
        public int Font
        {
            get { return font; }
            set { font = value; }
        }

        int zoom = 0;
        public int Zoom
        {
            get { return zoom; }
            set { zoom = value; }
        }

        int freeze = 0;
        public int Freeze
        {
            get { return freeze; }
            set { freeze = value; }
        }

        int loop = 0;
        public int Loop
        {
            get { return loop; }
            set { loop = value; }
        }

        /// <summary>
        /// The getter hands out the live list, so callers that add lines change this object
        /// directly. The setter swaps the reference, and assigning null makes later reads return
        /// null.
        /// </summary>
        private List<string> redoviTeksta = new List<string>();
        public List<string> RedoviTeksta
        {
            get { return redoviTeksta; }
            set { redoviTeksta = value; }
        }

        /// <summary>
        /// Starts at 1252 rather than 0, unlike the other numeric settings; nothing here checks the
        /// value.
        /// </summary>
        private int enkoding = 1252;
        public int Enkoding
        {
            get { return enkoding; }
            set { enkoding = value; }
        }

        /// <summary>
        /// Behaves like RedoviTeksta: the list is returned by reference and can be replaced
        /// wholesale.
        /// </summary>
        private List<string> liste = new List<string>();
        public List<string> Liste
        {
            get { return liste; }
            set { liste = value; }
        }
    }
}
