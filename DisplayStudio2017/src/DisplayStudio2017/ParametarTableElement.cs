/*
 * Holds one table cell as plain data: the column name, the row's ordinal and the cell's string
 * value, set in the constructor or through the properties.
 */
namespace DisplayStudio2017 {
    internal class ParametarTableElement {
        private string kolona;
        private int rbr_vrste;
        private string vrednost_vrste;

        public string Kolona {
            get { return kolona; }
            set { kolona = value; }
        }

        public int Rbr_vrste {
            get { return rbr_vrste; }
            set { rbr_vrste = value; }
        }

        public string Vrednost_vrste {
            get { return vrednost_vrste; }
            set { vrednost_vrste = value; }
        }

        /// <summary>
        /// Values are stored as passed, with no checks.
        /// </summary>
        public ParametarTableElement(string kol, int br_vr, string vrednost_vr) {
            kolona = kol;
            rbr_vrste = br_vr;
            vrednost_vrste = vrednost_vr;
        }
    }
}
