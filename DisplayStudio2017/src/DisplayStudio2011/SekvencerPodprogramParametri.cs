/*
 * Class of int get/set properties with no checks; every value starts at 0 except the Parametri
 * array, which stays null until assigned.
 */
namespace DisplayStudio2011
{
    public class SekvencerPodprogramParametri
    {
        int podprogram = 0;
        public int Podprogram
        {
            get { return podprogram; }
            set { podprogram = value; }
        }

        int trajanje = 0;
        public int Trajanje
        {
            get { return trajanje; }
            set { trajanje = value; }
        }

        int sekvencerperioda = 0;
        public int Sekvencerperioda
        {
            get { return sekvencerperioda; }
            set { sekvencerperioda = value; }
        }

        /// <summary>
        /// BrojParametara is stored separately and is not kept in step with Parametri.Length. The
        /// getter returns the array itself, so callers that write elements change this object.
        /// </summary>
        int[] parametri;
        public int[] Parametri
        {
            get{return parametri;}
            set { parametri = value; }
        }

        int brojparametara = 0;
        public int BrojParametara
        {
            get { return brojparametara; }
            set { brojparametara = value; }
        }

        int memorijskalokacija = 0;
        public int Memorijskalokacija
        {
            get { return memorijskalokacija; }
            set { memorijskalokacija = value; }
        }
    }
}
