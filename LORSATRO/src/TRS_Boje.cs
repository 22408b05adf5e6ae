/*
 * Snaps a colour stored in a byte buffer to the nearest entry of one seven-entry palette and
 * replaces it with the entry at the same position in the other palette. KorigujBoju maps from boje
 * to bojeTRS and KorigujBojuIzDispleja maps back. Both palettes are public static arrays shared by
 * every caller, so changing an entry affects all later corrections.
 */
using System;

namespace LORSATRO
{
    /// <summary>
    /// Mapa TRS boja
    /// </summary>
    public static class TRS_Boje
    {
        public struct Boja
        {
            public byte R;
            public byte G;
            public byte B;
        }
        public static bool ColorCorrection = false;

        /// <summary>
        /// Default color settings or first 7 colors
        /// Upon reception of colorting set message colors should be changed
        /// </summary>
        public static TRS_Boje.Boja[] boje = new TRS_Boje.Boja[7];

        /// <summary>
        /// first 7 colors displayed on phone
        /// </summary>
        public static TRS_Boje.Boja[] bojeTRS = new TRS_Boje.Boja[7];

        /// <summary>
        /// funkcija koja korigujee boju
        /// </summary>
        /// <param name="bUlaz"></param>
        /// <param name="indeks"></param>
        public static void KorigujBoju(byte[] bUlaz, int indeks)
        {
            // Distance is the sum of absolute differences over the three channels, e.g. a pixel
            // (250, 10, 5) against (255, 0, 0) scores 5 + 10 + 5 = 20.
            int[] poklapanje = new int[TRS_Boje.boje.Length];
            int minRazlika;
            int boja;
            // The buffer stores the colour as B, G, R from indeks upward, so indeks + 2 must lie
            // inside the array.
            byte R = bUlaz[indeks + 2];
            byte G = bUlaz[indeks + 1];
            byte B = bUlaz[indeks];
            for (int i = 0; i < TRS_Boje.boje.Length; i++)
            {
                poklapanje[i] = Math.Abs(R - TRS_Boje.boje[i].R);
                poklapanje[i] += Math.Abs(G - TRS_Boje.boje[i].G);
                poklapanje[i] += Math.Abs(B - TRS_Boje.boje[i].B);
            }
            minRazlika = poklapanje[0];
            boja = 0;
            // Strict less-than keeps the lowest index on a tie.
            for (int i = 1; i < TRS_Boje.boje.Length; i++)
            {
                if (poklapanje[i] < minRazlika)
                {
                    minRazlika = poklapanje[i];
                    boja = i;
                }
            }
            // The pixel is overwritten in place with the matched colour from the other palette.
            bUlaz[indeks + 2] = TRS_Boje.bojeTRS[boja].R;
            bUlaz[indeks + 1] = TRS_Boje.bojeTRS[boja].G;
            bUlaz[indeks] = TRS_Boje.bojeTRS[boja].B;
        }

        /// <summary>
        /// za dekodiranje boje iz displeja
        /// </summary>
        /// <param name="bUlaz"></param>
        /// <param name="indeks"></param>
        public static void KorigujBojuIzDispleja(byte[] bUlaz, int indeks)
        {
            // Same nearest-colour search with the palettes' roles swapped: matching against
            // bojeTRS, writing from boje.
            int[] poklapanje = new int[TRS_Boje.bojeTRS.Length];
            int minRazlika;
            int boja;
            byte R = bUlaz[indeks + 2];
            byte G = bUlaz[indeks + 1];
            byte B = bUlaz[indeks];
            for (int i = 0; i < TRS_Boje.bojeTRS.Length; i++)
            {
                poklapanje[i] = Math.Abs(R - TRS_Boje.bojeTRS[i].R);
                poklapanje[i] += Math.Abs(G - TRS_Boje.bojeTRS[i].G);
                poklapanje[i] += Math.Abs(B - TRS_Boje.bojeTRS[i].B);
            }
            minRazlika = poklapanje[0];
            boja = 0;
            for (int i = 1; i < TRS_Boje.boje.Length; i++)
            {
                if (poklapanje[i] < minRazlika)
                {
                    minRazlika = poklapanje[i];
                    boja = i;
                }
            }
            bUlaz[indeks + 2] = TRS_Boje.boje[boja].R;
            bUlaz[indeks + 1] = TRS_Boje.boje[boja].G;
            bUlaz[indeks] = TRS_Boje.boje[boja].B;

        }
    }
}
