/*
 * Holds one static SerialPort object that the rest of the program shares.
 */
using System.Windows.Forms;
using System.IO.Ports;

namespace DisplayStudio2017
{
        public class SerijskaKom
        {
        public static SerialPort comport = new SerialPort();
     

    }
}
