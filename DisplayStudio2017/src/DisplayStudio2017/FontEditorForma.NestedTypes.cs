using System.Windows.Forms;
using System.Drawing.Imaging;

namespace DisplayStudio2017
{
  public partial class FontEditorForma : System.Windows.Forms.Form
  { 
    #region Class level declarations  

    /// <summary>
    /// Holds one copied character between a copy and a paste. The byte array is stored as given, so
    /// the caller decides whether it is shared or cloned.
    /// </summary>
    private class KarakterCopy
    {
      /// <summary>
      /// Defaults of zero and false describe an empty copy.
      /// </summary>
      int redniBroj = 0;
      int visina = 0;
      int sirina = 0;
      bool proporcionalan = false;
      /// <summary>
      /// Null until a character has been copied; paste code must check it.
      /// </summary>
      byte[] karakterBajtovi = null;

      public KarakterCopy ()
      {       
      }
      public int Visina
      {
        get { return visina; }
        set { visina = value; }
      }
      public int Sirina
      {
        get { return sirina; }
        set { sirina = value; }
      }
      public bool Proporcionalan
      {
        get { return proporcionalan; }
        set { proporcionalan = value; }
      }
      public int RedniBroj
      {
        get { return redniBroj; }
        set { redniBroj = value; }
      }
      public byte[] KarakterBajtovi
      {
        get { return karakterBajtovi; }
        set { karakterBajtovi = value; }
      }
    }
    #endregion
    #region Inner types
    /// <summary>
    /// Numeric values are fixed so a tool can be stored or compared as an integer.
    /// </summary>
    private enum IzborAlata
		{
			 Olovka	 = 0,
			 Linija  = 1,
			 Popuni		 = 2,
			 Selektuj	 = 3,
			 Pomeri	 = 4,
			 PokupiBoju  = 5 
		}

    /// <summary>
    /// Ternary raster operation codes for bitmap block transfers: the high word selects the boolean
    /// combination of source, pattern and destination, the low word is the encoding the graphics
    /// driver expects. Values must stay exactly as listed.
    /// </summary>
    public enum TernaryRasterOperations : uint
    {
      SRCCOPY        = 0x00CC0020 /* dest = source                   */,
      SRCPAINT       = 0x00EE0086 /* dest = source OR dest           */,
      SRCAND         = 0x008800C6 /* dest = source AND dest          */,
      SRCINVERT      = 0x00660046 /* dest = source XOR dest          */,
      SRCERASE       = 0x00440328 /* dest = source AND (NOT dest )   */,
      NOTSRCCOPY     = 0x00330008 /* dest = (NOT source)             */,
      NOTSRCERASE    = 0x001100A6 /* dest = (NOT src) AND (NOT dest) */,
      MERGECOPY      = 0x00C000CA /* dest = (source AND pattern)     */,
      MERGEPAINT     = 0x00BB0226 /* dest = (NOT source) OR dest     */,
      PATCOPY        = 0x00F00021 /* dest = pattern                  */,
      PATPAINT       = 0x00FB0A09 /* dest = DPSnoo                   */,
      PATINVERT      = 0x005A0049 /* dest = pattern XOR dest         */,
      DSTINVERT      = 0x00550009 /* dest = (NOT dest)               */,
      BLACKNESS      = 0x00000042 /* dest = BLACK                    */,
      WHITENESS      = 0x00FF0062 /* dest = WHITE                    */,
    }
    #endregion
  }
}
