/*
 * Holds the settings of one test item, a type string, a parity flag and three integer values, as
 * plain properties with no checks, so each keeps whatever a caller assigns and defaults to null,
 * false or zero.
 */
using System;

namespace DisplayStudio2011
{
    class TestObjekat
    {
        private String tip;
        
        private Boolean parnost;
        private Int32 trajanje;
        private Int32 ponavljanje;
        private Int32 visina;

        public String Tip
        {
            get { return tip; }
            set { tip = value; }
        }
        public Boolean Parnost
        {
            get { return parnost; }
            set { parnost = value; }
        }

        public Int32 Trajanje
        {
            get { return trajanje; }
            set { trajanje = value; }
        }
        public Int32 Ponavljanje
        {
            get { return ponavljanje; }
            set { ponavljanje = value; }
        }

        public Int32 Visina
        {
            get { return visina; }
            set { visina = value; }
        }
        
    }
}
