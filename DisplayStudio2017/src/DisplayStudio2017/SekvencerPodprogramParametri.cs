/*
 * Carries one set of settings for a sequencer subprogram through six get/set properties, each
 * passing straight through to its private field with no validation or side effects. Parametri
 * keeps the array reference as given, so a caller that later changes that array also changes what
 * this object returns.
 */
using System.Windows.Forms;


namespace DisplayStudio2017
{
    public class SekvencerPodprogramParametri
    {
        private int podprogram;
        public  int Podprogram
        {
            get { return podprogram; }
            set { podprogram = value; }
        }

        private int trajanje;
        public int Trajanje
        {
            get { return trajanje; }
            set { trajanje = value; }
        }

        private int sekvencerperioda;
        public int Sekvencerperioda
        {
            get { return sekvencerperioda; }
            set { sekvencerperioda = value; }
        }

        private int[] parametri;
        public int[] Parametri
        {
            get { return parametri; }
            set { parametri = value; }
        }

        /// <summary>
        /// Kept apart from Parametri; setting either one does not update the other.
        /// </summary>
        private int brojparametara;
        public int BrojParametara
        {
            get { return brojparametara; }
            set { brojparametara = value; }
        }

        private int memorijskalokacija;
        public int Memorijskalokacija
        {
            get { return memorijskalokacija; }
            set { memorijskalokacija = value; }
        }


    }
}
