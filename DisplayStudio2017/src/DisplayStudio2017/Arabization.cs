/*
 * Turns a string of basic Arabic letters into display order, with each letter replaced by the form
 * it takes beside its neighbours. Arabize walks the input and uses set1 and set2 to tell whether
 * the letters on either side join to the current one. It then picks a column of lookupArray, or of
 * lamalefarray for a lam followed by one of four letters, and drops characters whose chosen form
 * is 0. ArabicReverse then flips the whole result and turns each non-Arabic run back to its
 * reading order. The static constructor builds the sorted arabicArray that IsArabic searches; the
 * language runs it before any static member is used.
 */
using System.Text;

namespace DisplayStudio2017
{
    /// <summary>
    /// Only static members are used; the private constructor keeps instances from being created.
    /// </summary>
    public sealed class Arabization
    {
        /// <summary>
        /// Column indices shared by lookupArray and lamalefarray rows; column 0 holds the base code
        /// that identifies the row.
        /// </summary>
        private const int endIdx = 1;
        private const int iniIdx = 2;
        private const int midIdx = 3;
        private const int isoIdx = 4;
        /// <summary>
        /// Every value of lookupArray, flattened and sorted ascending, with its 0 entries gathered
        /// at the front; IsArabic searches it.
        /// </summary>
        private static readonly int[] arabicArray;
        /// <summary>
        /// Index of the first nonzero entry of arabicArray, so BinarySearch never matches the 0
        /// placeholders.
        /// </summary>
        private static readonly int arabicSearchStart;

        /// <summary>
        /// Each row holds the letter that may follow lam, then ligature codes in the same column
        /// order as lookupArray; Arabize reads only the iniIdx and midIdx columns.
        /// </summary>
        private static readonly int[,] lamalefarray = { { 1570, 65270, 65269, 65270, 65269 }, 
                                                    { 1571, 65272, 65271, 65272, 65271 }, 
                                                    { 1573, 65274, 65273, 65274, 65273 }, 
                                                    { 1575, 65276, 65275, 65276, 65275 }
                                                  };

        /// <summary>
        /// One row per code from 1569 to 1618 in order, so row n belongs to code 1569 + n and
        /// Arabize indexes it directly instead of searching. A 0 marks a code with no form, and
        /// Arabize deletes such characters from the output.
        /// </summary>
        private static readonly int[,] lookupArray = { { 1569,  65152,  65152,  65152,  65152  },
                                                    { 1570,  65154,  65153,  65154,  65153  },
                                                    { 1571,  65156,  65155,  65156,  65155  },
                                                    { 1572,  65158,  65157,  65158,  65157  },
                                                    { 1573,  65160,  65159,  65160,  65159  },
                                                    { 1574,  65162,  65163,  65164,  65161  },
                                                    { 1575,  65166,  65165,  65166,  65165  },
                                                    { 1576,  65168,  65169,  65170,  65167  },
                                                    { 1577,  65172,  65171,  65171,  65171  },
                                                    { 1578,  65174,  65175,  65176,  65173  },
                                                    { 1579,  65178,  65179,  65180,  65177  },
                                                    { 1580,  65182,  65183,  65184,  65181  },
                                                    { 1581,  65186,  65187,  65188,  65185  },
                                                    { 1582,  65190,  65191,  65192,  65189  },
                                                    { 1583,  65194,  65193,  65194,  65193  },
                                                    { 1584,  65196,  65195,  65196,  65195  },
                                                    { 1585,  65198,  65197,  65198,  65197  },
                                                    { 1586,  65200,  65199,  65200,  65199  },
                                                    { 1587,  65202,  65203,  65204,  65201  },
                                                    { 1588,  65206,  65207,  65208,  65205  },
                                                    { 1589,  65210,  65211,  65212,  65209  },
                                                    { 1590,  65214,  65215,  65216,  65213  },
                                                    { 1591,  65218,  65219,  65220,  65217  },
                                                    { 1592,  65222,  65223,  65224,  65221  },
                                                    { 1593,  65226,  65227,  65228,  65225  },
                                                    { 1594,  65230,  65231,  65232,  65229  },
                                                    { 1595,  0,      0,      0,      0      },
                                                    { 1596,  0,      0,      0,      0      },
                                                    { 1597,  0,      0,      0,      0      },
                                                    { 1598,  0,      0,      0,      0      },
                                                    { 1599,  0,      0,      0,      0      },
                                                    { 1600,  1600,   1600,   1600,   1600   },
                                                    { 1601,  65234,  65235,  65236,  65233  },
                                                    { 1602,  65238,  65239,  65240,  65237  },
                                                    { 1603,  65242,  65243,  65244,  65241  },
                                                    { lamUnicode,  65246,  65247,  65248,  65245  },
                                                    { 1605,  65250,  65251,  65252,  65249  },
                                                    { 1606,  65254,  65255,  65256,  65253  },
                                                    { 1607,  65258,  65259,  65260,  65257  },
                                                    { 1608,  65262,  65261,  65262,  65261  },
                                                    { 1609,  65264,  65263,  65264,  65263  },
                                                    { 1610,  65266,  65267,  65268,  65265  },
                                                    { 1611,  0,      0,      0,      0      },
                                                    { 1612,  0,      0,      0,      0      },
                                                    { 1613,  0,      0,      0,      0      },
                                                    { 1614,  0,      0,      0,      0      },
                                                    { 1615,  0,      0,      0,      0      },
                                                    { 1616,  0,      0,      0,      0      },
                                                    { 1617,  0,      0,      0,      0      },
                                                    { 1618,  0,      0,      0,      0      },
                                                  };
        /// <summary>
        /// Being a const, it can be used in the array initializers above even though it is declared
        /// after them.
        /// </summary>
        private const int lamUnicode = 1604;
        /// <summary>
        /// Letters that join to the letter after them: pW is true only when the preceding letter is
        /// in this set. Must stay sorted ascending for BinarySearch.
        /// </summary>
        private static readonly int[] set1 = { 1574, 1576, 1578, 1579, 1580, 1581, 1582,
                                          1587, 1588, 1589, 1590, 1591, 1592, 1593, 1594,
                                          1600, 1601, 1602, 1603, lamUnicode, 1605, 1606,
                                          1607, 1610 };
        /// <summary>
        /// Letters that join only to the letter before them; together with set1 they decide nW.
        /// Also kept sorted for BinarySearch.
        /// </summary>
        private static readonly int[] set2 = { 1570, 1571, 1572, 1573, 1575, 1577,
                                          1583, 1584, 1585, 1586, 1608, 1609 };

        /// <summary>
        /// Flattens the 50-row, 5-column table row by row into arabicArray and sorts it, then skips
        /// the leading zeros. The table holds nonzero values, so the skip loop stops inside the
        /// array.
        /// </summary>
        static Arabization()
        {
            arabicArray = new int[lookupArray.Length];
            for (int i = 0; i < lookupArray.GetLength(0); i++)
            {
                for (int j = 0; j < lookupArray.GetLength(1); j++)
                {
                    arabicArray[i * lookupArray.GetLength(1) + j] = lookupArray[i, j];
                }
            }
            QuickSort(arabicArray, 0, arabicArray.Length - 1);

            arabicSearchStart = 0;
            // Duplicates such as the four 65152 entries remain; callers only ask whether a value
            // is present.
            while (arabicArray[arabicSearchStart] == 0)
                arabicSearchStart++;
        }

        private Arabization()
        {
        }

        /// <summary>
        /// Sorts array[left..right] ascending in place by partitioning around the middle element.
        /// It recurses on the smaller part and loops on the larger one, so recursion depth stays
        /// logarithmic.
        /// </summary>
        private static void QuickSort(int[] array, int left, int right)
        {
            do
            {
                int i = left;
                int j = right;
                // Shift binds after +, so this is the midpoint (i + j) / 2 for nonnegative
                // indices.
                int pivot = array[i + j >> 1];

                do
                {
                    while (array[i] < pivot) i++;
                    while (pivot < array[j]) j--;
                    // The scans have crossed, so the partition is complete.
                    if (i > j)
                    {
                        break;
                    }
                    // When i == j there is nothing to swap, but both indices still step past that
                    // element.
                    if (i < j)
                    {
                        int tmp = array[i];
                        array[i] = array[j];
                        array[j] = tmp;
                    }

                    i++;
                    j--;
                } while (i <= j);

                // Recurse into the shorter side and let the outer loop continue on the longer
                // side.
                if (j - left <= right - i)
                {
                    if (left < j) QuickSort(array, left, j);
                    left = i;
                }
                else
                {
                    if (i < right) QuickSort(array, i, right);
                    right = j;
                }
            } while (left < right);
        }

        /// <summary>
        /// Searches an ascending array and returns the index of a match, or the bitwise complement
        /// of the insertion point, which is negative; callers only test for &gt;= 0. For
        /// arabicArray the search starts past the zero entries.
        /// </summary>
        private static int BinarySearch(int[] array, int val)
        {
            int left = (array == arabicArray) ? arabicSearchStart : 0;
            int right = array.Length - 1;

            while (left <= right)
            {
                int i = (left + right) >> 1;
                int x = array[i];
                if (x == val)
                {
                    return i;
                }
                if (x < val)
                {
                    left = i + 1;
                }
                else
                {
                    right = i - 1;
                }
            }
            return ~left;
        }

        /// <summary>
        /// Cheap filter first: only codes whose high byte is 0x06 (1536) or 0xFE (65024) can be in
        /// the table, so 'A' (65) fails at once. The rest are looked up among base and shaped codes
        /// alike.
        /// </summary>
        private static bool IsArabic(char ch)
        {
            int xch = (int)ch;
            if (((xch & 0xff00) != 1536) && ((xch & 0xff00) != 65024))
                return false;
            else
                return BinarySearch(arabicArray, (int)ch) >= 0;
        }

        /// <summary>
        /// True for codes 1569 through 1610, which are the lookupArray rows before the diacritic
        /// rows.
        /// </summary>
        private static bool IsGenericArabic(char ch)
        {
            int xch = (int)ch;
            return (xch >= 1569 && xch <= 1610);
        }

        /// <summary>
        /// These are the codes 1611 to 1618, whose lookupArray rows are all 0; Arabize skips over
        /// them when looking for neighbouring letters.
        /// </summary>
        private static bool IsDiacritic(char ch)
        {
            return ch >= 1611 && ch <= 1618;
        }

        private static bool IsInSet1(char ch)
        {
            return BinarySearch(set1, (int)ch) >= 0;
        }

        private static bool IsInSet2(char ch)
        {
            return BinarySearch(set2, (int)ch) >= 0;

        }

        /// <summary>
        /// Reverses input[index .. index+length-1] in place by swapping from both ends toward the
        /// middle, so the middle character of an odd span stays put. A length of 0 or 1 changes
        /// nothing.
        /// </summary>
        private static void StringReverse(StringBuilder input, int index, int length)
        {
            for (int i = 0; i < length; i++)
            {
                int j = length - i - 1;
                if (j <= i)
                    break;

                char ch = input[index + j];
                input[index + j] = input[i + index];
                input[i + index] = ch;
            }
        }

        private static void StringReverse(StringBuilder input)
        {
            StringReverse(input, 0, input.Length);
        }

        /// <summary>
        /// Converts logical order to display order: the full flip puts the Arabic letters right to
        /// left, then each run of non-Arabic characters is flipped again so it reads as before.
        /// Example: X Y a b, with X and Y Arabic, becomes b a Y X and then a b Y X.
        /// </summary>
        private static void ArabicReverse(StringBuilder input)
        {
            StringReverse(input);
            for (int i = 0; i < input.Length; i++)
            {
                if (!IsArabic(input[i]))
                {
                    int j = 0;
                    while (i + j < input.Length && !IsArabic(input[i + j]))
                    {
                        j++;
                    }
                    StringReverse(input, i, j);
                    // Moves i to the last character of the run, so the loop's i++ lands on the
                    // Arabic character after it.
                    i += j - 1;
                }
            }
        }

        /// <summary>
        /// i walks input and j walks res. They start equal, and j falls behind whenever res loses
        /// characters, so res is always written at j. Input containing an Arabic code outside
        /// lookupArray's range, such as an already shaped letter, is returned unchanged and
        /// unreversed.
        /// </summary>
        public static string Arabize(string input)
        {
            StringBuilder res = new StringBuilder(input);
            int i=0, j = 0;

            while (i < input.Length)
            {
                char c = input[i];
                // The row index is the offset from the first row, so code 1576 gives n = 7; a
                // negative or too large n means the character is not covered by the table.
                int n = (int)c - (int)lookupArray[0, 0];
                bool pW;
                bool nW;

                if (n >= 0 && n < lookupArray.GetLength(0))
                {
                    // Looks past diacritics for the next letter; nW is true when that letter joins
                    // back to the current one, meaning it is in set1 or set2.
                    int nx = i + 1;
                    while (nx < input.Length && IsDiacritic(input[nx]))
                        nx++;
                    if (nx >= input.Length)
                        nW = false;
                    else
                        nW = (IsInSet1(input[nx]) || IsInSet2(input[nx]));
                    // Looks back the same way, reading input rather than res; pW is true when the
                    // previous letter joins forward, meaning it is in set1.
                    int pv = i - 1;
                    while (pv >= 0 && IsDiacritic(input[pv]))
                        pv--;
                    if (pv < 0)
                        pW = false;
                    else
                        pW = IsInSet1(input[pv]);

                    // A lam before one of the four lamalefarray letters becomes a single ligature,
                    // taken from the midIdx column if the previous letter joins and from the
                    // iniIdx column otherwise.
                    if (nW && (int)c == lamUnicode)
                    {
                        char cL = input[nx];
                        int k;

                        for (k = 0; k < lamalefarray.GetLength(0); k++)
                        {
                            if (cL == lamalefarray[k, 0])
                            {
                                res[j] = (char)lamalefarray[k, pW ? midIdx : iniIdx];
                                // The ligature stands for both letters, so the second one and any
                                // marks between them are removed from res and skipped in input.
                                res.Remove(j + 1, nx - i);
                                // Example: with lam at 3, a diacritic at 4 and alef at 5, two
                                // characters leave res, i becomes 5, and the increments below
                                // resume at input 6 and the slot after the ligature.
                                i = nx;
                                break;
                            }
                        }
                        // If no row matched, k equals the row count and the lam falls through to
                        // be shaped like any other letter.
                        if (k < lamalefarray.GetLength(0))
                        {
                            i++;
                            j++;
                            continue;
                        }
                    }

                    // Each of the four pW/nW combinations picks one column: both joined gives
                    // middle, only previous gives end, only next gives initial, and neither gives
                    // isolated.
                    if (nW & pW)
                        res[j] = (char)lookupArray[n, midIdx];
                    else
                        if (pW && !nW)
                        res[j] = (char)lookupArray[n, endIdx];
                    else
                        if (!pW & nW)
                        res[j] = (char)lookupArray[n, iniIdx];
                    else
                        if (!pW && !nW)
                        res[j] = (char)lookupArray[n, isoIdx];

                    // A 0 form, as for codes 1595 to 1599 and the diacritics, deletes the
                    // character. The j-- cancels the j++ below so that j stays on the slot the
                    // next character now occupies.
                    if (res[j] == 0)
                    {
                        res.Remove(j, 1);
                        j--;
                    }
                }
                else
                    if (IsArabic(c))
                    return input;

                // Characters outside the table keep the value copied from input; only the indices
                // advance.
                i++;
                j++;
            }
            // Shaping is done in logical order, so the reversal for display comes last.
            ArabicReverse(res);

            return res.ToString();
        }

    }
}
