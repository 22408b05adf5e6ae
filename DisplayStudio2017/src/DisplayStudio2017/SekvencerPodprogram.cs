/*
 * Plain record of public fields with no behaviour; it does no filling, validation or copying of
 * its own.
 */
using System.Collections.Generic;
using System.Windows.Forms;


namespace DisplayStudio2017
{
   public class SekvencerPodprogram
    {
        public string Ime;
        public List<string> Komande;
        public List<string> Labele;

        /// <summary>
        /// The four Parametar arrays are not sized or checked against this count here.
        /// </summary>
        public int BrojParametara;
        public string[] ParametarTekstovi;
        public int[] ParametarVrednosti;
        public int[] ParametarMinimumi;
        public int[] ParametarMaksimumi;

        public string FormulaZaTrajanje;
        public string Komentar;


    }
}
