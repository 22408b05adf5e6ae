/*
 * Holds the settings of one entry in a display list: the element kind, animation and transition
 * names, an image or media index, timing values such as freeze, loop and frame rate, the values
 * for a single text, and a list of nested text objects that each carry their own position,
 * rolling, blinking, size, font, intensity and color. Every member is a plain field-backed
 * property with no checks or logic, so any range or consistency rule must be kept by the code that
 * fills or reads these values. ElementiListe is a struct, so assigning it copies its fields, but
 * the image, the text object list and each text object's color array are references that the
 * copies share.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    /// <summary>
    /// As a struct, a copy made by assignment or by passing it to a method gets its own value
    /// fields, so setting a property on the copy leaves the original unchanged; a default or new
    /// instance has null strings, image and list, and zero numbers.
    /// </summary>
    public struct ElementiListe
    {

        private String tipelementa;
        private String animacija;
        private String prelaz;
        private Image slika;
        private Int32 indeksMedija;
        private Int32 freeze;
        private Int32 loop;
        private Boolean loopafterwipe;
        private Double framerate;


        /// <summary>
        /// These single-text fields overlap members of TextObject, and nothing here keeps the two
        /// sets in step, so a caller that changes one must change the other itself.
        /// </summary>
        private Int32 fontIndex;
        private String text;
        private Int32 zoom;
        private Int32 xpoz;
        private Int32 ypoz;

        private Boolean blinking;
        private Boolean rollingText;
        private Int32 rollingType;
        private Int32 rollingSpeed;

        private Int32 sirinaTeksta;
        private String path;
        private Int32 brFrejmova;
        /// <summary>
        /// A class rather than a struct, so a TextObject taken from the list is shared by
        /// reference, and changes made to it are seen by every holder of that list.
        /// </summary>
        public class TextObject
        {


            private String tip;
            private String text;
            private Int32 encoding;

            private Int32 xpoz;
            /// <summary>
            /// Kept apart from Xpoz, and nothing in this class derives one from the other, so
            /// callers set each of them themselves; the same holds for YpozTrenutni and Ypoz.
            /// </summary>
            private Int32 xpozTrenutni;
            private Int32 ypoz;
            private Int32 ypozTrenutni;
            private Int32 zoom;

            private Boolean rollingText;
            private Int32 rollingSpeed;
            private Int32 rollingType;
            private Boolean blinking;
            private Int32 sirinaTeksta;//posebno sirina,posebno visina
            private Int32 visinaTeksta;
            private Int32 fontIndex;
            /// <summary>
            /// As a Byte it ranges from 0 to 255.
            /// </summary>
            private Byte intenzitet;
            /// <summary>
            /// Each new TextObject gets its own three-byte array, all zero until set, so two
            /// objects never share a color array unless the setter assigns one.
            /// </summary>
            private Byte[] bojaObjekta = new Byte[3];//rgb redosled od R=0 prvi do B od B=2 treci


            public String Tip
            {
                get { return tip; }
                set { tip = value; }
            }
            public String Text
            {
                get { return text; }
                set { text = value; }
            }
            public Int32 Encoding
            {
                get { return encoding; }
                set { encoding = value; }
            }
            public Int32 Xpoz
            {
                get { return xpoz; }
                set { xpoz = value; }
            }
            public Int32 XpozTrenutni
            {
                get { return xpozTrenutni; }
                set { xpozTrenutni = value; }
            }
            public Int32 Ypoz
            {
                get { return ypoz; }
                set { ypoz = value; }
            }
            public Int32 YpozTrenutni
            {
                get { return ypozTrenutni; }
                set { ypozTrenutni = value; }
            }
            public Int32 Zoom
            {
                get { return zoom; }
                set { zoom = value; }
            }
            public Boolean RollingText
            {
                get { return rollingText; }
                set { rollingText = value; }
            }
            public Int32 RollingSpeed
            {
                get { return rollingSpeed; }
                set { rollingSpeed = value; }
            }
            public Int32 RollingType
            {
                get { return rollingType; }
                set { rollingType = value; }
            }
            public Boolean Blinking
            {
                get { return blinking; }
                set { blinking = value; }
            }
            public Int32 SirinaTeksta
            {
                get { return sirinaTeksta; }
                set { sirinaTeksta = value; }
            }
            public Int32 VisinaTeksta
            {
                get { return visinaTeksta; }
                set { visinaTeksta = value; }
            }
            public Int32 FontIndex
            {
                get { return fontIndex; }
                set { fontIndex = value; }
            }
            public Byte Intenzitet
            {
                get { return intenzitet; }
                set { intenzitet = value; }
            }
            /// <summary>
            /// Returns the array itself, so writing BojaObjekta[0] = 255 changes this object's red
            /// in place; the setter takes an array of any length, or null, with no check that it
            /// holds three bytes.
            /// </summary>
            public Byte[] BojaObjekta
            {
                get { return bojaObjekta; }
                set { bojaObjekta = value; }
            }


        }
        /// <summary>
        /// Null in a default or new ElementiListe, so a list must be assigned before text objects
        /// can be added; copies of the struct then share that one list.
        /// </summary>
        private List<TextObject> textobjects;

        public Double Framerate
        {
            get { return framerate; }
            set { framerate = value; }
        }

        public Int32 Freeze
        {
            get { return freeze; }
            set { freeze = value; }
        }

        public Int32 Loop
        {
            get { return loop; }
            set { loop = value; }
        }

        public Boolean Loopafterwipe
        {
            get { return loopafterwipe; }
            set { loopafterwipe = value; }
        }

        public String Tipelementa
        {
            get { return tipelementa; }
            set { tipelementa = value; }
        }
        public String Animacija
        {
            get { return animacija; }
            set { animacija = value; }
        }
        public String Prelaz
        {
            get { return prelaz; }
            set { prelaz = value; }
        }


        /// <summary>
        /// Only the reference is stored: the struct neither copies nor disposes the image, so every
        /// copy of an ElementiListe points to the same Image.
        /// </summary>
        public Image Slika
        {
            get { return slika; }
            set { slika = value; }
        }

        public Int32 IndeksMedija
        {
            get { return indeksMedija; }
            set { indeksMedija = value; }
        }


        public String Text
        {
            get { return text; }
            set { text = value; }
        }
        public Int32 FontIndex
        {
            get { return fontIndex; }
            set { fontIndex = value; }
        }

        public Int32 Zoom
        {
            get { return zoom; }
            set { zoom = value; }
        }
        public Int32 Xpoz
        {
            get { return xpoz; }
            set { xpoz = value; }
        }
        public Int32 Ypoz
        {
            get { return ypoz; }
            set { ypoz = value; }
        }

        public Boolean Blinking
        {
            get { return blinking; }
            set { blinking = value; }
        }
        public Boolean RollingText
        {
            get { return rollingText; }
            set { rollingText = value; }
        }
        public Int32 RollingType
        {
            get { return rollingType; }
            set { rollingType = value; }
        }
        public Int32 RollingSpeed
        {
            get { return rollingSpeed; }
            set { rollingSpeed = value; }
        }
        public Int32 SirinaTeksta
        {
            get { return sirinaTeksta; }
            set { sirinaTeksta = value; }
        }
        public String Path
        {
            get { return path; }
            set { path = value; }
        }
        public Int32 BrFrejmova
        {
            get { return brFrejmova; }
            set { brFrejmova = value; }
        }

        /// <summary>
        /// Returns the list itself, not a copy, so adding or removing through this getter changes
        /// the list that every copy of the struct shares.
        /// </summary>
        public List<TextObject> Textobjects
        {
            get { return textobjects; }
            set { textobjects = value; }
        }


    }
}
