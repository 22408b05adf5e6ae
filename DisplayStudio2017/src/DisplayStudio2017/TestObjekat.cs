/*
 * Plain data holder with five private fields, each behind a get/set property that stores and
 * returns the value without checks, so any string (null included) and any int are accepted.
 */
namespace DisplayStudio2017
{
    class TestObjekat
    {
        /// <summary>
        /// Leaves every field at its default: Tip null, Parnost false, the three ints 0.
        /// </summary>
        public TestObjekat()
        {

        }

        #region Polja
        private string tip;
        private bool parnost;
        private int trajanje;
        private int ponavljanje;
        private int visina;
        #endregion
        #region Accessors
        public string Tip
        {
            get { return tip; }
            set { tip = value; }
        }
        public bool Parnost
        {
            get { return parnost; }
            set { parnost = value; }
        }

        public int Trajanje
        {
            get { return trajanje; }
            set { trajanje = value; }
        }

        public int Ponavljanje
        {
            get { return ponavljanje; }
            set { ponavljanje = value; }
        }

        public int Visina
        {
            get { return visina; }
            set { visina = value; }
        }
        #endregion
    }

}
