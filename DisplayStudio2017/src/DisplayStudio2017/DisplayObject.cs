/*
 * Holds the settings of one display item as a plain mutable record: start and end coordinates,
 * position, text, zoom, rolling and blinking flags, a three-byte array and a pixel list, each
 * exposed through a get/set property that stores the value as given with no checking.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace DisplayStudio2017
{
   /// <summary>
   /// Has no constructor of its own, so a new instance starts with every field at its initializer
   /// or its type's default value.
   /// </summary>
   class DisplayObject
   {
        /// <summary>
        /// Each start/end pair is stored independently, and nothing here keeps a start value at or
        /// below its end value.
        /// </summary>
        private int xstart;
        private int ystart;
        private int xend;
        private int yend;
        /// <summary>
        /// Stays null until a list is assigned through Pixelcoordinates.
        /// </summary>
        private List<KoordinataPiksela> pixelcoordinates;
        private string tip;
        private string text;
        private int encoding;
        private int xpoz;
        private int ypoz;
        private int zoom;
        private bool rollingText;
        private int rollingSpeed;
        private int rollingType;
        private bool blinking;
        private int sirinaTeksta;
        private int visinaTeksta;
        private bool rollAndStop;
        /// <summary>
        /// Starts at 1252 rather than 0, and is kept apart from encoding, which starts at 0.
        /// </summary>
        private int fontIndex = 1252;
        /// <summary>
        /// Each instance begins with its own three-element array of zeros, so two objects share an
        /// array only if the setter is given the same one.
        /// </summary>
        private byte[] bBojaObjekta = new byte[3];
        private byte bIntenzitet = 0;

        public string Tip
        {
            get { return tip; }
            set { tip = value; }
        }



        public string Text
        {
            get { return text; }
            set { text = value; }
        }
        
        public int Encoding
        {
               get { return encoding; }
            set { encoding = value; }
        }

        public int Xpoz
        {
            get { return xpoz; }
            set { xpoz = value; }
        }

        public int Ypoz
        {
            get { return ypoz; }
            set { ypoz = value; }
        }

        public int Zoom
        {
            get { return zoom; }
            set { zoom = value; }
        }
        
        public bool RollingText
        {
            get { return rollingText; }
            set { rollingText = value; }
        }

        public int RollingSpeed
        {
            get { return rollingSpeed; }
            set { rollingSpeed = value; }
        }

        public int RollingType
        {
            get { return rollingType; }
            set { rollingType = value; }
        }

        public bool Blinking
        {
            get { return blinking; }
            set { blinking = value; }
        }

        public int SirinaTeksta
        {
            get { return sirinaTeksta; }
            set { sirinaTeksta = value; }
        }

        public int VisinaTeksta
        {
            get { return visinaTeksta; }
            set { visinaTeksta = value; }
        }

        public int Xstart
        {
            get { return xstart; }
            set { xstart = value; }
        }

        public int Ystart
        {
            get { return ystart; }
            set { ystart = value; }
        }

        public int Xend
        {
            get { return xend; }
            set { xend = value; }
        }

        public int Yend
        {
            get { return yend; }
            set { yend = value; }
        }

        public int FontIndex
        {
            get { return fontIndex; }
            set { fontIndex = value; }
        }

        /// <summary>
        /// Returns the stored list itself, so adding or removing items through the result changes
        /// this object's pixels.
        /// </summary>
        public List<KoordinataPiksela> Pixelcoordinates
        {
            get { return pixelcoordinates; }
            set { pixelcoordinates = value; }
        }
        
        public bool RollAndStop
        {
            get { return rollAndStop; }
            set { rollAndStop = value; }
        }
        /// <summary>
        /// The getter hands out the stored array, so writing one element changes this object; the
        /// setter accepts an array of any length, or null.
        /// </summary>
        public byte[]BojaObjekta
        {
            get { return bBojaObjekta; }
            set { bBojaObjekta = value; }
        }
        /// <summary>
        /// Starts at 0 from its field initializer.
        /// </summary>
        public byte Intenzitet
        {
            get { return bIntenzitet; }
            set { bIntenzitet = value; }
        }
    }
}
