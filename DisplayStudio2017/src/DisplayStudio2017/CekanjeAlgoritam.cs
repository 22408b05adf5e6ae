/*
 * Blocks the calling thread for a given number of milliseconds by polling the Stopwatch clock and
 * sleeping 1 ms between checks.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace DisplayStudio2017
{
    internal static class CekanjeAlgoritam
    {
        public static void Cekaj(double dMilisekunde)
        {
            // Waits one millisecond less than the rounded-up request: 2.3 gives 2 ms, and any
            // request up to 1 returns at once. The deadline is counted in Stopwatch ticks, at
            // Frequency / 1000 ticks per millisecond.
            int iMilisek = (int)Math.Ceiling(dMilisekunde) - 1;
            if (iMilisek > 0)
            {
                long CEKAJ_POCETAK = 0;
                long CEKAJ_TRENUTNO = 0;
                double sekundi = Stopwatch.Frequency / 1000d * iMilisek;
                CEKAJ_POCETAK = Stopwatch.GetTimestamp();
                while (true)
                {
                    CEKAJ_TRENUTNO = Stopwatch.GetTimestamp();
                    if (CEKAJ_TRENUTNO >= CEKAJ_POCETAK + sekundi)
                    {
                        CEKAJ_POCETAK = Stopwatch.GetTimestamp();
                        break;
                    }
                    Thread.Sleep(1);
                }
            }
        }
    }
}
