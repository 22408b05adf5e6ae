using System.Windows.Forms;
using System.Windows.Forms.TreeListView;
using System.Drawing.Imaging;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.Win32;
using ESOTester.Multimedia.AviRender;
using JockerSoft.Media;
using ESOTester.Multimedia;
using AviFile;

namespace DisplayStudio2011
{
    public partial class MainForm : Form
    {

    }
}
