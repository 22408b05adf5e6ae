/*
 * Lets only one copy run: if another process of the same name exists it shows an error and exits,
 * otherwise it opens the main form with the command-line arguments.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace DisplayStudio2011
{
    static partial class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(String[] args)
        {
            // The list includes this process, so more than one means another copy is running.
            if (Process.GetProcessesByName("DisplayStudio").Length > 1)
            {
                MessageBox.Show("Another instance of Display Studio 2011 is already started. Close it first!", "Another instance", MessageBoxButtons.OK, MessageBoxIcon.Error);                
                return;
            }           
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm(args));
            
        }
    }
}
