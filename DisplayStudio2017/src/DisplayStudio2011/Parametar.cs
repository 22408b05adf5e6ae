/*
 * Struct of six get/set properties with no checks. An instance read from a List<Parametar> is a
 * copy, so setting its properties changes only that copy. The string fields start null and
 * Promenljiv starts false.
 */
namespace DisplayStudio2011
{
    struct Parametar
    {
        int redniBroj;
        public int RedniBroj
        {
            get { return redniBroj; }
            set { redniBroj = value; }
        }

        string grupa;
        public string Grupa
        {
            get { return grupa; }
            set { grupa = value; }
        }

        string ime;
        public string Ime
        {
            get { return ime; }
            set { ime = value; }
        }

        string vrednost;
        public string Vrednost
        {
            get { return vrednost; }
            set { vrednost = value; }
        }

        bool promenljiv;
        public bool Promenljiv
        {
            get { return promenljiv; }
            set { promenljiv = value; }
        }

        string tip;
        public string Tip
        {
            get { return tip; }
            set { tip = value; }
        }
    }
}
