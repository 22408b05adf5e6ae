namespace DisplayStudio2017
{
    /// <summary>
    /// One animation frame held between a copy and a paste in the media editor: the frame's
    /// position and its bytes. The byte array is stored as given.
    /// </summary>
    public class FrameCopy
    {
        public int RedniBroj { get; set; }
        public byte[] FrameBajtovi { get; set; }
    }
}
