using System;
using System.Text;

namespace DisplayStudio2011
{
    /// <summary>
    /// Turns Arabic letters into their presentation forms and puts the text in display order. Only
    /// static members; the private constructor blocks creating instances.
    /// </summary>
    public sealed class Arabization
    {
        /// <summary>
        /// A list of all characters which are flagged arabic.
        /// </summary>
        readonly static int[] arabicArray;
        /// <summary>
        /// Sorting places the many zero cells of lookupArray first, so searches of arabicArray
        /// begin after them.
        /// </summary>
        readonly static int arabicSearchStart; //The start of the index for the contiguous arabic block

        /// <summary>
        /// index of each character in a lam-alef set.  These characters have to be substituted.
        /// </summary>
        readonly static int[,] lamalefarray = new int[,]{
           {0x0622, 0xFEF6, 0xFEF5, 0xFEF6, 0xFEF5},
           {0x0623, 0xFEF8, 0xFEF7, 0xFEF8, 0xFEF7},
           {0x0625, 0xFEFA, 0xFEF9, 0xFEFA, 0xFEF9},
           {0x0627, 0xFEFC, 0xFEFB, 0xFEFC, 0xFEFB}
         };

        /// <summary>
        /// Column indexes into lookupArray and lamalefarray; column 0 holds the base character.
        /// </summary>
        const int endIdx = 1; //mixed case index
        const int iniIdx = 2; //initial index
        const int midIdx = 3; //medial index
        const int isoIdx = 4; //isolated index
        const int lamUnicode = 0x0644;

        /// <summary>
        /// One row per code point from 0x0621 upward in steps of one, so the row number is ch -
        /// 0x0621. Rows must stay in order with no gaps. A zero form means the character is dropped
        /// from the output.
        /// </summary>
        readonly static int[,] lookupArray = new int[,]{
         {0x0621, 0xFE80, 0xFE80, 0xFE80, 0xFE80}, //arabic hamza
         {0x0622, 0xFE82, 0xFE81, 0xFE82, 0xFE81}, //alef with madda above
         {0x0623, 0xFE84, 0xFE83, 0xFE84, 0xFE83}, //alef with hamza above
         {0x0624, 0xFE86, 0xFE85, 0xFE86, 0xFE85}, //waw with hamza above
         {0x0625, 0xFE88, 0xFE87, 0xFE88, 0xFE87}, //alef with hamza below
         {0x0626, 0xFE8A, 0xFE8B, 0xFE8C, 0xFE89}, //yeh with hamza above
         {0x0627, 0xFE8E, 0xFE8D, 0xFE8E, 0xFE8D}, //arabic alef
         {0x0628, 0xFE90, 0xFE91, 0xFE92, 0xFE8F}, //arabic ba
         {0x0629, 0xFE94, 0xFE93, 0xFE93, 0xFE93}, //arabic ta marboota
         {0x062A, 0xFE96, 0xFE97, 0xFE98, 0xFE95}, //arabic ta
         {0x062B, 0xFE9A, 0xFE9B, 0xFE9C, 0xFE99}, //arabic tha
         {0x062C, 0xFE9E, 0xFE9F, 0xFEA0, 0xFE9D}, //arabic jeem
         {0x062D, 0xFEA2, 0xFEA3, 0xFEA4, 0xFEA1}, //arabic ha
         {0x062E, 0xFEA6, 0xFEA7, 0xFEA8, 0xFEA5}, //arabic kha
         {0x062F, 0xFEAA, 0xFEA9, 0xFEAA, 0xFEA9}, //arabic dal
         {0x0630, 0xFEAC, 0xFEAB, 0xFEAC, 0xFEAB}, //arabic thal
         {0x0631, 0xFEAE, 0xFEAD, 0xFEAE, 0xFEAD}, //arabic raa
         {0x0632, 0xFEB0, 0xFEAF, 0xFEB0, 0xFEAF}, //arabic zay
         {0x0633, 0xFEB2, 0xFEB3, 0xFEB4, 0xFEB1}, //arabic sin
         {0x0634, 0xFEB6, 0xFEB7, 0xFEB8, 0xFEB5}, //arabic shen
         {0x0635, 0xFEBA, 0xFEBB, 0xFEBC, 0xFEB9}, //arabic sad
         {0x0636, 0xFEBE, 0xFEBF, 0xFEC0, 0xFEBD}, //arabic dad
         {0x0637, 0xFEC2, 0xFEC3, 0xFEC4, 0xFEC1}, //arabic taa
         {0x0638, 0xFEC6, 0xFEC7, 0xFEC8, 0xFEC5}, //arabic thaa
         {0x0639, 0xFECA, 0xFECB, 0xFECC, 0xFEC9}, //arabic ain
         {0x063A, 0xFECE, 0xFECF, 0xFED0, 0xFECD}, //arabic ghain
         {0x063B, 0, 0, 0, 0}, 
         {0x063C, 0, 0, 0, 0}, 
         {0x063D, 0, 0, 0, 0}, 
         {0x063E, 0, 0, 0, 0}, 
         {0x063F, 0, 0, 0, 0}, 
         {0x0640, 0x0640, 0x0640, 0x0640, 0x0640}, //tatween
         {0x0641, 0xFED2, 0xFED3, 0xFED4, 0xFED1}, //arabic fa
         {0x0642, 0xFED6, 0xFED7, 0xFED8, 0xFED5}, //arabic qaf
         {0x0643, 0xFEDA, 0xFEDB, 0xFEDC, 0xFED9}, //arabic kaf
         {lamUnicode, 0xFEDE, 0xFEDF, 0xFEE0, 0xFEDD}, //arabic lam
         {0x0645, 0xFEE2, 0xFEE3, 0xFEE4, 0xFEE1}, //arabic meem
         {0x0646, 0xFEE6, 0xFEE7, 0xFEE8, 0xFEE5}, //arabic noon
         {0x0647, 0xFEEA, 0xFEEB, 0xFEEC, 0xFEE9}, //arabic heh
         {0x0648, 0xFEEE, 0xFEED, 0xFEEE, 0xFEED}, //arabic waw
         {0x0649, 0xFEF0, 0xFEEF, 0xFEF0, 0xFEEF}, //arabic alef maksura
         {0x064A, 0xFEF2, 0xFEF3, 0xFEF4, 0xFEF1}, //arabic yeh
         {0x064B, 0, 0, 0, 0}, //arabic fathatan
         {0x064C, 0, 0, 0, 0}, //arabic dammatan
         {0x064D, 0, 0, 0, 0}, //arabic kasratan
         {0x064E, 0, 0, 0, 0}, //arabic fatha
         {0x064F, 0, 0, 0, 0}, //arabic damma
         {0x0650, 0, 0, 0, 0}, //arabic kasra
         {0x0651, 0, 0, 0, 0}, //arabic shadda
         {0x0652, 0, 0, 0, 0}  //arabic sukun
        };

        /// <summary>
        /// Letters that join to the next letter. BinarySearch needs this array in ascending order.
        /// </summary>
        readonly static int[] set1 = new int[]{
         0x0626, 0x0628, 0x062A, 0x062B, 0x062C, 0x062D, 0x062E, 0x0633, 0x0634, 0x0635, 0x0636, 0x0637,
         0x0638, 0x0639, 0x063A, 0x0640, 0x0641, 0x0642, 0x0643, lamUnicode, 0x0645, 0x0646, 0x0647, 0x064A
        };
        /// <summary>
        /// Letters that join only to the previous letter, also kept in ascending order.
        /// </summary>
        readonly static int[] set2 = new int[]{
         0x0622, 0x0623, 0x0624, 0x0625, 0x0627, 0x0629, 0x062F, 0x0630, 0x0631, 0x0632, 0x0648, 0x0649
        };

        /// <summary>
        /// Flattens every cell of lookupArray, base and form columns alike, into one sorted array
        /// so IsArabic can recognise both unshaped and shaped characters.
        /// </summary>
        static Arabization()
        {
            //Populate the array list & search start
            arabicArray = new int[lookupArray.Length];

            for(int i = 0; i < lookupArray.GetLength(0); i++)
                for (int j = 0; j < lookupArray.GetLength(1); j++)
                    arabicArray[(i * lookupArray.GetLength(1)) + j] = lookupArray[i, j];

            QuickSort(arabicArray, 0, arabicArray.Length - 1);
            arabicSearchStart = 0;
            // Ends only because lookupArray holds nonzero values; an all-zero table would run past
            // the end of the array.
            while (arabicArray[arabicSearchStart] == 0)
                arabicSearchStart++;
        }

        private Arabization(){}

        /// <summary>
        /// Recurses into the smaller part and loops on the larger one, which keeps stack depth
        /// logarithmic.
        /// </summary>
        static void QuickSort(int[] array, int left, int right)
        {
            do
            {
                int i = left;
                int j = right;
                int x = array[(i + j) >> 1];
                do
                {
                    while (array[i] < x) i++;
                    while (x < array[j]) j--;
                    if (i > j) break;
                    if (i < j)
                    {
                        int temp = array[i];
                        array[i] = array[j];
                        array[j] = temp;
                    };
                    i++;
                    j--;
                }
                while (i <= j);

                if (j - left <= right - i)
                {
                    if (left < j)
                    {
                        QuickSort(array, left, j);
                    }
                    left = i;
                }
                else
                {
                    if (i < right)
                    {
                        QuickSort(array, i, right);
                    }
                    right = j;
                }
            }
            while (left < right);
        }

        /// <summary>
        /// Returns the index of a match, or the bitwise complement of the insertion point, which is
        /// always negative.
        /// </summary>
        static int BinarySearch(int[] array, int val)
        {
            Int32 left = 0, right = array.Length - 1;
            // Compares the reference, not the contents, so only arabicArray itself skips its
            // leading zeros.
            if (array == arabicArray)
                left = arabicSearchStart;
            while (left <= right)
            {
                Int32 Mid = (left + right) >> 1;
                Int32 Key = array[Mid];
                if (Key == val)
                {
                    return Mid;
                }
                else if (Key < val)
                {
                    left = Mid + 1;
                }
                else
                {
                    right = Mid - 1;
                }
            }
            return ~left;
        }

        static bool IsArabic(char ch)
        {
            Int32 val = (Int32)ch;

            // Quick reject: only characters in the 0x06xx or 0xFExx blocks go on to the search.
            if ((val & 0xFF00 ^ 0x0600) != 0 && (val & 0xFF00 ^ 0xFE00) != 0)
                return false;

            return BinarySearch(arabicArray, val) >= 0;
        }

        static bool IsGenericArabic(char ch)
        {
            Int32 val = (Int32)ch;

            return val >= 0x0621 && val <= 0x064A;
        }

        static bool IsDiacritic(char ch)
        {
            return ch >= 0x064B && ch <= 0x0652;
        }

        static bool IsInSet1(char ch)
        {
            return BinarySearch(set1, ch) >= 0;
        }

        static bool IsInSet2(char ch)
        {
            return BinarySearch(set2, ch) >= 0;
        }

        /// <summary>
        /// Reverses length characters in place, starting at index; a length of 0 or 1 leaves the
        /// text unchanged.
        /// </summary>
        static void StringReverse(StringBuilder input, int index, int length)
        {
            for (int i = 0; i < length; i++)
            {
                int j = length - i - 1;
                if (j <= i)
                    return; //if we're in the middle, we've got the whole string.

                char tmp = input[index + j];
                input[index + j] = input[i + index];
                input[i + index] = tmp;
            }
        }

        static void StringReverse(StringBuilder input)
        {
            StringReverse(input, 0, input.Length);
        }

        /// <summary>
        /// Reversing everything puts Arabic in right-to-left order. Each run of non-Arabic
        /// characters is then reversed again so it reads left to right. Example: "AB سلام" becomes
        /// "مالس BA", and then the run " BA" becomes "AB ".
        /// </summary>
        static void ArabicReverse(StringBuilder input)
        {
            StringReverse(input);

            //Reverse each section of Arabic text.  These are the words in-between CRs, SPACEs,
            //punctuation, and latin text, anything not arabic.
            for (int arabicStart = 0; arabicStart < input.Length; arabicStart++) 
                if (!IsArabic(input[arabicStart])) //this character isn't Arabic
                {
                    //calculate length of text to next Arabic Character
                    int length = 0;
                    while ((arabicStart + length) < input.Length && !IsArabic(input[arabicStart + length]))
                        length++;

                    //reverse this section of latin text
                    StringReverse(input, arabicStart, length);

                    //avoid double reversing by adjusting the start.
                    arabicStart += (length - 1);
                }
        }
        
        /// <summary>
        /// i walks the input and j walks builder. j falls behind i whenever a character is removed,
        /// so builder is written at j only.
        /// </summary>
        public static string Arabize(string input)
        {
            bool prevIsConnector, nextIsConnector;
            StringBuilder builder = new StringBuilder(input);

            for(int i = 0, j = 0; i < input.Length; i++, j++)
            {
                char ch = input[i];
                // Example: 0x0628 gives index 7. Characters below 0x0621 give a negative index and
                // skip shaping.
                int index = ch - lookupArray[0, 0];
                if(index >= 0 && index < lookupArray.GetLength(0))
                {
                    //Determine if next and previous characters are Arabic and set booleans.
                    int next = i + 1;
                    while (next < input.Length && IsDiacritic(input[next]))
                        next++;
                    if (next >= input.Length)
                        nextIsConnector = false;
                    else
                        nextIsConnector = IsInSet1(input[next]) || IsInSet2(input[next]);
                    // Only set1 letters join forward, so only they make the current letter connect
                    // to the one before.
                    int prev = i - 1;
                    while (prev >= 0 && IsDiacritic(input[prev]))
                        prev--;
                    if (prev < 0)
                        prevIsConnector = false;
                    else
                        prevIsConnector = IsInSet1(input[prev]);

                    /*Stage 2: Lam-Alef.*/
                    if (nextIsConnector && ch == lamUnicode)
                    {
                        char nextChar = input[next];
                        int k = 0;
                        for (; k < lamalefarray.GetLength(0); k++)
                        {
                            if(nextChar == lamalefarray[k,0])
                            {
                                // The lam and alef merge into one ligature. Its form depends only
                                // on the letter before, because the alef never joins the letter
                                // after.
                                builder[j] = (char)lamalefarray[k,prevIsConnector?midIdx:iniIdx];
                                builder.Remove(j + 1, next - i);
                                // Moving i to the alef pairs with the removal; j still moves one
                                // place, which is right since builder lost those characters.
                                i = next; //skip next char, since we've already dealt with it
                                break;
                            }
                        }
                        if (k < lamalefarray.GetLength(0))
                            continue; //a Lam was found followed by an Alef, so skip further processing for this character.
                    }

                    //Determune substitution
                    if (nextIsConnector && prevIsConnector) //middle
                        builder[j] = (char)lookupArray[index, midIdx];
                    else if (prevIsConnector && !nextIsConnector) //end
                        builder[j] = (char)lookupArray[index, endIdx];
                    else if (!prevIsConnector && nextIsConnector) //start
                        builder[j] = (char)lookupArray[index, iniIdx];
                    else /*!prevIsConnector && !nextIsConnector*/ //isolated
                        builder[j] = (char)lookupArray[index, isoIdx];

                    //Deal with zero-length results.  Generally diacritics.
                    if (builder[j] == '\0')
                    {
                        // Diacritics map to 0 and are dropped. j-- cancels the loop's j++ so the
                        // next character lands in this slot.
                        builder.Remove(j, 1);
                        j--;
                    }
                }
                else if (IsArabic(ch))  //if we've encountered an Arabic character we don't understand, return input as-is.
                {
                    // Stops at the first character that has no row in lookupArray but appears in
                    // arabicArray, for example one that is already in presentation form. All
                    // shaping done so far is discarded.
                    return input;
                }
            }

            //Stage 4: Reverse strings
            ArabicReverse(builder);

            return builder.ToString();
        }
    }
}
