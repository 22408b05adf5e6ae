/*
 * Holds five display settings as plain get/set properties without validation, so any value is
 * stored and returned unchanged, including negatives or null.
 */
using System.Windows.Forms;
using System.Media;

namespace DisplayStudio2011
{
     class SlikaPodesavanja
        {
            /// <summary>
            /// Defaults to 0 until the Freeze setter runs.
            /// </summary>
            private int freeze;

            public int Freeze
            {
                get { return freeze; }
                set { freeze = value; }
            }
            /// <summary>
            /// Stays null until assigned, so readers must handle null before using it.
            /// </summary>
            private string startingwipe;

            public string Startingwipe
            {
                get { return startingwipe; }
                set { startingwipe = value; }
            }
            private int wipespeed;

            public int Wipespeed
            {
                get { return wipespeed; }
                set { wipespeed = value; }
            }
            private int loop;

            public int Loop
            {
                get { return loop; }
                set { loop = value; }
            }
            private bool loopafterwipe;

            public bool Loopafterwipe
            {
                get { return loopafterwipe; }
                set { loopafterwipe = value; }
            }
            /// <summary>
            /// Sets nothing, leaving the int fields at 0, the string at null and the bool at false.
            /// </summary>
            public SlikaPodesavanja()
            {

            }
        }
}
