/*
 * Declares the enums nested in MediaEditor: a tool choice numbered 0 to 6, a media type whose
 * values follow the item order of tsMediaType, and a set of raster operation codes stored as uint.
 */
namespace DisplayStudio2017
{
    public partial class MediaEditor
    {
        public enum IzborAlata
        {
            Olovka = 0,
            Linija = 1,
            Popuni = 2,
            Selektuj = 3,
            Pomeri = 4,
            PokupiBoju = 5,
            Tekst = 6
        }

        /// <summary>
        /// The order of the items in tsMediaType.
        /// </summary>
        public enum TipMedija
        {
            Animation = 0,
            Wipe = 1,
            Image = 2
        }

        /// <summary>
        /// The members carry the Win32 GDI ternary raster-operation codes, and the uint base lets a
        /// member be cast straight to a raster-operation argument.
        /// </summary>
        public enum TernaryRasterOperations : uint
        {
            SRCCOPY = 0xCC0020,
            SRCPAINT = 0xEE0086,
            SRCAND = 0x8800C6,
            SRCINVERT = 0x660046,
            SRCERASE = 0x440328,
            NOTSRCCOPY = 0x330008,
            NOTSRCERASE = 0x1100A6,
            MERGECOPY = 0xC000CA,
            MERGEPAINT = 0xBB0226,
            PATCOPY = 0xF00021,
            PATPAINT = 0xFB0A09,
            PATINVERT = 0x5A0049,
            DSTINVERT = 0x550009,
            BLACKNESS = 0x000042,
            WHITENESS = 0xFF0062
        }
    }
}
