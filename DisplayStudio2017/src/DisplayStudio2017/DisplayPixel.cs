/*
 * Holds one display pixel's data: a nested Piksel with integer fields glX, glY and duzina, a layer
 * number, a list of per-layer flags and a list of byte arrays, each behind a property.
 */
using System;
using System.Collections.Generic;

namespace DisplayStudio2017
{
    public struct DisplayPixel
    {
        public Piksel pixel;
        int layer;
        List<bool> layers;
        public List<Byte[]> boje;

        public Piksel Pixel { get => pixel; set => pixel = value; }
        public int Layer { get => layer; set => layer = value; }
        public List<byte[]> Boje { get => boje; set => boje = value; }
        public List<bool> Layers { get => layers; set => layers = value; }

        public struct Piksel
        {
            public int glX;
            public int glY;
            public int duzina;
        }
    }
}
