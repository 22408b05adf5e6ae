/*
 * Class of public fields only; no list or array is created here, so each stays null until a caller
 * assigns it, and BrojParametara is not tied to the array lengths.
 */
using System.Collections.Generic;

namespace DisplayStudio2011
{
    public class SekvencerPodprogram
    {
        public string Ime;
        public List<string> Komande;
        public List<string> Labele;
        public int BrojParametara;
        public string[] ParametarTekstovi;
        public int[] ParametarVrednosti;
        public int[] ParametarMinimumi;
        public int[] ParametarMaksimumi;
        public string FormulaZaTrajanje;
        public string Komentar;
    }
}
