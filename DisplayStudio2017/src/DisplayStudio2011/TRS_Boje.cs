/*
 * Maps pixel colors between two seven-entry palettes, boje and bojeTRS, whose entries are paired
 * by index. KorigujBoju finds the boje entry nearest to a pixel and writes the bojeTRS entry at
 * that index over it, and KorigujBojuIzDispleja does the reverse. Both arrays start with every
 * entry zero, so they need to be filled before either method is called.
 */
using System;

namespace DisplayStudio2011
{
   static class TRS_Boje
    {

        /// <summary>
        /// This class never reads the flag; both methods run whatever its value is.
        /// </summary>
        public static bool ColorCorrection = false;

       public struct Boja
        {
            public Byte R;
            public Byte G;
            public Byte B;
        }


       public static Boja[] boje = new Boja[7];

       public static Boja[] bojeTRS = new Boja[7];

       /// <summary>
       /// Reads the pixel at indeks as blue, green, red in that byte order, so indeks + 2 must lie
       /// inside bUlaz; nearness is the sum of the three absolute differences, e.g. R 200, G 10, B
       /// 10 against (255, 0, 0) scores 55 + 10 + 10 = 75.
       /// </summary>
       public static void KorigujBoju(Byte[] bUlaz, Int32 indeks)
       {
           Int32 indeksMin = 0;
           Int32[] onoliko = new Int32[boje.Length];

           Byte bojaR = bUlaz[indeks + 2];
           Byte bojaG = bUlaz[indeks + 1];
           Byte bojaB = bUlaz[indeks + 0];

           for(Int32 i =0;i<boje.Length;i++)
           {
               onoliko[i] = Math.Abs(bojaR-boje[i].R);
               onoliko[i] += Math.Abs(bojaG-boje[i].G);
               onoliko[i] += Math.Abs(bojaB-boje[i].B);
           }

           Int32 Min = onoliko[0];
           for(Int32 i = 1;i<boje.Length;i++)
           {
               // Strict less-than keeps the first of equally near entries, so a tie goes to the
               // lower index.
               if (onoliko[i] < Min)
               {
                   Min = onoliko[i];
                   indeksMin = i;
               }
           }

           //promeni boju
           bUlaz[indeks + 2] = bojeTRS[indeksMin].R;
           bUlaz[indeks + 1] = bojeTRS[indeksMin].G;
           bUlaz[indeks + 0] = bojeTRS[indeksMin].B;
       }

       /// <summary>
       /// Same search with the roles swapped: the pixel is matched against bojeTRS and replaced by
       /// the boje entry at that index.
       /// </summary>
       public static void KorigujBojuIzDispleja(Byte[] bUlaz, Int32 indeks)
       {
           Int32 indeksMin = 0;
           Int32[] onoliko = new Int32[bojeTRS.Length];

           Byte bojaR = bUlaz[indeks + 2];
           Byte bojaG = bUlaz[indeks + 1];
           Byte bojaB = bUlaz[indeks + 0];

           for (Int32 i = 0; i < bojeTRS.Length; i++)
           {
               onoliko[i] = Math.Abs(bojaR - bojeTRS[i].R);
               onoliko[i] += Math.Abs(bojaG - bojeTRS[i].G);
               onoliko[i] += Math.Abs(bojaB - bojeTRS[i].B);
           }

           Int32 Min = onoliko[0];
           for (Int32 i = 1; i < boje.Length; i++)
           {
               if (onoliko[i] < Min)
               {
                   Min = onoliko[i];
                   indeksMin = i;
               }
           }

           //promeni boju
           bUlaz[indeks + 2] = boje[indeksMin].R;
           bUlaz[indeks + 1] = boje[indeksMin].G;
           bUlaz[indeks + 0] = boje[indeksMin].B;

       }


    }
}
