/*
 * Asks for a password in a small fixed window and, when the typed text equals the stored Lozinka
 * setting, calls PromeniVrednost on pm and closes. The constructor builds the controls and then
 * runs Prevedi, which reads the language name from Settings.ini. Prevedi then replaces the title
 * and the two message texts with entries from the matching lng_ file. A wrong password only shows
 * a message, so the window stays open for another try.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;

namespace DisplayStudio2017
{
    public partial class Lozinka : Form
    {
        string sLanguage;
        /// <summary>
        /// Must be assigned before the right password is entered, since it is used without a null
        /// check.
        /// </summary>
        public ParametriForma_v2 pm;
        /// <summary>
        /// English defaults, kept for the message box when the language file has no sWrongPassword
        /// or sError key.
        /// </summary>
        string sWrongPassword = "Wrong password";
        string sError = "Error";

        [DllImportAttribute("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern int GetPrivateProfileString(
            string lpAppName,
            string lpKeyName,
            string lpDefault,
            string lpReturnString,
            int nSize,
            string lpFilename);

        [DllImportAttribute("KERNEL32.DLL", EntryPoint = "WritePrivateProfileStringW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern int WritePrivateProfileString(
            string lpAppName,
            string lpKeyName,
            string lpString,
            string lpFilename);

        public Lozinka()
        {
            InitializeComponent();
            Prevedi();
        }

        private void tbLozinka_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyData carries modifier keys too, so Shift+Enter or Ctrl+Enter does not submit.
            if (e.KeyData == Keys.Enter)
            {
                // Plain string equality, so the comparison is case-sensitive.
                if (tbLozinka.Text == Properties.Settings.Default.Lozinka)
                {
                    pm.PromeniVrednost();
                    this.Close();
                }
                else
                {
                    MessageBox.Show(sWrongPassword, sError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        private void Prevedi()
        {
            string sEmpty = "???";

            string exeDir = Path.GetDirectoryName(Application.ExecutablePath);
            // The language is the one Settings.ini beside the program names, as in the other forms.
            sLanguage = GetIniFileString(exeDir + "\\Settings.ini", "Settings", "Language", sEmpty);
            string iniPath = exeDir + "\\lng_" + sLanguage + ".ini";
            GetCategories(iniPath);
            List<string> kljucevi = GetKeys(iniPath, "Strings");
            // Only keys present in the Strings section are read, so the "???" default never
            // reaches the fields here; an absent key keeps the English text.
            for (int i = 0; i < kljucevi.Count; i++)
            {
                if (kljucevi[i] == "sPasswordForm") this.Text = GetIniFileString(iniPath, "Strings", kljucevi[i], sEmpty);
                if (kljucevi[i] == "sWrongPassword") sWrongPassword = GetIniFileString(iniPath, "Strings", kljucevi[i], sEmpty);
                if (kljucevi[i] == "sError") sError = GetIniFileString(iniPath, "Strings", kljucevi[i], sEmpty);
            }
        }

        private static List<string> GetCategories(string iniFile)
        {
            string cats = new String(' ', 65536);
            GetPrivateProfileString(null, null, null, cats, 65536, iniFile);
            // Names come back separated by null characters and closed by a second null, so
            // sections Settings and Strings split into "Settings", "Strings", an empty entry and
            // the leftover padding; dropping the last two leaves the names.
            List<string> Categories = new List<string>(cats.Split(new char[1] { '\0' }));
            Categories.RemoveRange(Categories.Count - 2, 2);
            return Categories;
        }

        private static List<string> GetKeys(string iniFile, string category)
        {
            string keys = new String(' ', 32768);
            // Fills the buffer with one section's key names in the same null-separated layout,
            // trimmed the same way.
            GetPrivateProfileString(category, null, null, keys, 32768, iniFile);
            List<String> Keys = new List<string>(keys.Split(new char[1] { '\0' }));
            Keys.RemoveRange(Keys.Count - 2, 2);
            return Keys;
        }

        private static string GetIniFileString(string iniFile, string category, string key, string defaultValue)
        {
            string retVal = new String(' ', 1024);
            GetPrivateProfileString(category, key, defaultValue, retVal, 1024, iniFile);
            // The value ends at the first null; the rest is unused padding, and longer values are
            // cut to fit the 1024-character buffer.
            return retVal.Split(new char[1] { '\0' })[0];
        }
    }
}
