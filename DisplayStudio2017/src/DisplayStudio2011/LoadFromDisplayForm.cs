using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

namespace DisplayStudio2017
{
    public partial class LoadFromDisplayForm : Form
    {
        public LoadFromDisplayForm()
        {
            InitializeComponent();
            // Translation has to run after InitializeComponent, because it walks this.Controls and
            // overrides the designer texts.
            Prevedi();
        }

        /// <summary>
        /// Sets the label text, also from a thread other than the UI thread
        /// </summary>
        public void PromeniLabelu(Label field, string text)
        {
            if (field.InvokeRequired)
            {
                // Invoke blocks the worker thread until the UI thread has run the same method
                // again, where InvokeRequired is then false.
                field.Invoke(new MethodInvoker(delegate { PromeniLabelu(field, text); }));
                return;
            }
            field.Text = text;
        }

        /// <summary>
        /// Sets the progress bar value, also from a thread other than the UI thread
        /// </summary>
        public void PromeniProgresbar(ProgressBar field, int value)
        {
            if (field.InvokeRequired)
            {
                field.Invoke(new MethodInvoker(delegate { PromeniProgresbar(field, value); }));
                return;
            }
            // The designer leaves the range at 0 to 100, so a value outside it throws
            // ArgumentOutOfRangeException.
            field.Value = value;
        }

        /// <summary>
        /// metoda koja proziva prebacuje instance standard u odgovarajuci jezik
        /// </summary>
        private void Prevedi()
        {
            string defaultValue = "???";
            string curDir = Path.GetDirectoryName(Application.ExecutablePath);
            string filePath = curDir + "\\" + "Settings.ini";

            //step 1. get all categories and keys in categories
            GetCategories(filePath);
            //step2
            List<string> keys = GetKeys(filePath, "Settings");
            // Keys come back in file order, so Language must come before Identifiers in
            // Settings.ini, or Prevod gets a null language.
            foreach (string key in keys)
            {
                if (key == "Language")
                {
                    this.sLanguage = GetIniFileString(filePath, "Settings", key, defaultValue);
                }
                if (key == "Identifiers")
                {
                    if (GetIniFileString(filePath, "Settings", key, defaultValue) == "1")
                    {
                        Prevod p = new Prevod();
                        p.Identifikatori(this.Controls);
                    }
                    else
                    {
                        Prevod p = new Prevod();
                        p.Prevedi(this.sLanguage, this.Controls);
                    }
                }
            }
            // If Settings.ini has no Language key, sLanguage stays null and this path becomes
            // "lng_.ini".
            filePath = curDir + "\\" + "lng_" + this.sLanguage + ".ini";
            GetCategories(filePath);
            //step2
            keys = GetKeys(filePath, "Strings");
            foreach (string key in keys)
            {
                if (key == "sLoadFromDisplayForm")
                {
                    this.Text = GetIniFileString(filePath, "Strings", key, defaultValue);
                }
            }
        }

        #region Ini

        [System.Runtime.InteropServices.DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW",
             ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true,
             CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]

        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, string lpReturnString, int nSize, string lpFilename);
        [System.Runtime.InteropServices.DllImport("KERNEL32.DLL", EntryPoint = "WritePrivateProfileStringW", ExactSpelling = true,
       CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true,
       CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]

        private static extern int WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFilename);

        /// <summary>
        /// Get all categories from ini file
        /// </summary>
        /// <param name="iniFile">path to ini file</param>
        /// <returns>list of catagories</returns>
        private static List<string> GetCategories(string iniFile)
        {
            // The API fills this string in place, so the size passed must equal its length in
            // characters.
            string rString = new string(' ', 65536);
            GetPrivateProfileString(null, null, null, rString, 65536, iniFile);
            // Each name ends with a null and the list ends with one more, so the split leaves an
            // empty entry and then the unused space padding.
            List<string> lst = new List<string>(rString.Split('\0'));
            //remove tow last memebers becasue they are white space
            lst.RemoveRange(lst.Count - 2, 2);
            return lst;
        }

        /// <summary>
        /// Get all keys defined in category
        /// </summary>
        /// <param name="iniFile">path to ini file</param>
        /// <param name="category">category of keys</param>
        /// <returns>all keys in uppon category</returns>
        private static List<string> GetKeys(string iniFile, string category)
        {
            string returnString = new string(' ', 32768);
            GetPrivateProfileString(category, null, null, returnString, 32768, iniFile);
            List<string> lst = new List<string>(returnString.Split('\0'));
            //remove tow last memebers becasue they are white space
            lst.RemoveRange(lst.Count - 2, 2);
            return lst;
        }

        /// <summary>
        /// Get all values for keys defined in category
        /// </summary>
        /// <param name="iniFile">path to ini file</param>
        /// <param name="category">category of key</param>
        /// <param name="key">key in category</param>
        /// <param name="defaultValue">default value if method faild to reed value</param>
        /// <returns>Value for this key or default value if mehod faield</returns>
        private static string GetIniFileString(string iniFile, string category, string key, string defaultValue)
        {
            string rString = new string(' ', 1024);
            GetPrivateProfileString(category, key, defaultValue, rString, 1024, iniFile);
            // Only the text before the first null is the value; the default "???" comes back when
            // the key is absent.
            return rString.Split('\0')[0];
        }

        #endregion
    }
}
