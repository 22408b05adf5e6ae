/*
 * Exposes one shared static SerialPort, created when the type initializes.
 */
namespace DisplayStudio2011
{
    public class SerijskaKom
    {
        public SerijskaKom()
        {
        }
        public static System.IO.Ports.SerialPort comport = new System.IO.Ports.SerialPort();
    }
}
