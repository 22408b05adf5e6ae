using System;
using System.Runtime.InteropServices;

using System.Windows.Forms;

namespace DisplayStudio2011
{
    static partial class Program
    {
        [DllImport("User32")]
        private static extern int ShowWindow(int hwnd, int nCmdShow);

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // This call blocks until MainForm closes. The STAThread attribute above is required
            // for Windows Forms.
            Application.Run(new MainForm(new string[0]));
        }

    }
}
