/*
 * Plain struct grouping a Piksel position record, a layer number and two lists; both lists start
 * null, and copies of the struct share the same list objects.
 */
using System;
using System.Collections.Generic;

namespace DisplayStudio2011
{
    struct DisplayPixel
    {
        public struct Piksel
        {
            public Int32 glX;
            public Int32 glY;
            public Int32 duzina;
        }

        /// <summary>
        /// Pixel returns a copy of this struct field, so setting one member through the property,
        /// as in Pixel.glX = 1, does not compile; write to pixel.glX or assign a whole Piksel.
        /// </summary>
        public Piksel pixel;
        public Piksel Pixel
        {
            get { return pixel; }
            set { pixel = value; }
        }

        int layer;
        public int Layer
        {
            get { return layer; }
            set { layer = value; }
        }

        public List<byte[]> boje;
        public List<byte[]> Boje
        {
            get { return boje; }
            set { boje = value; }
        }

        List<bool> layers;
        public List<bool> Layers
        {
            get { return layers; }
            set { layers = value; }
        }
    }
}
