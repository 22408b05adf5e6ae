/*
        POP-UP formular za iscrtavanje teksta uz izbor fonta
*/


using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    public partial class TekstSaIzboromFonta : Form
    {
        /// <summary>
        /// Stays null until the Settings section yields a Language key; keys are handled in file
        /// order, so Language must be listed before Identifiers for Prevod.Prevedi and the lng_
        /// file name to receive a value.
        /// </summary>
        private string sLanguage = null;

        /// <summary>
        /// Must be assigned by whoever opens this form before it gets input, because the text, font
        /// and closing handlers all call into it.
        /// </summary>
        public MediaEditor frameeditor;

        public TekstSaIzboromFonta()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it walks this.Controls and overwrites the
            // window title, which must already exist.
            Prevedi();
        }

        /// <summary>
        /// Funkcija za prevod na jezik
        /// </summary>
        private void Prevedi()
        {
            // Default handed to every lookup; a key that is missing or unreadable comes back as
            // this text.
            string sInicijalizuj = "???";

            string sFolderKonfiguracionogFajla = Utils.DATA_FOLDER;
            string sConfigfile = sFolderKonfiguracionogFajla + "\\Settings.ini";

            List<string> kategorije = GetCategories(sConfigfile);
            List<string> Keys = new List<string>();

            // Only the keys actually present under Settings are visited, so an absent Identifiers
            // key means no control translation happens at all.
            Keys = GetKeys(sConfigfile, "Settings");
            foreach (string Unos in Keys)
            {
                if (Unos == "Language")
                {
                    sLanguage = GetIniFileString(sConfigfile, "Settings", Unos, sInicijalizuj);
                }

                if (Unos == "Identifiers")
                {
                    // A value of exactly "1" shows identifiers on the controls; any other value
                    // translates them into sLanguage.
                    if (GetIniFileString(sConfigfile, "Settings", Unos, sInicijalizuj) == "1")
                    {
                        Prevod prevod = new Prevod();
                        prevod.Identifikatori(this.Controls);
                    }
                    else
                    {
                        Prevod prevod = new Prevod();
                        prevod.Prevedi(sLanguage, this.Controls);
                    }
                }
            }

            //Pristupanje prevodnom fajlu
            sConfigfile = sFolderKonfiguracionogFajla + "\\lng_" + sLanguage + ".ini";
            kategorije = GetCategories(sConfigfile);
            // Keys of the Strings section in lng_<language>.ini; only sDrawText is used here, as
            // the window title.
            Keys = GetKeys(sConfigfile, "Strings");
            foreach (string sKey in Keys)
            {
                if (sKey == "sDrawText")
                {
                    this.Text = GetIniFileString(sConfigfile, "Strings", sKey, sInicijalizuj);
                }
            }
        }
        #region Rutine za čitanje INI fajla

        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern int GetPrivateProfileString(
        string lpAppName,
        string lpKeyName,
        string lpDefault,
        string lpReturnString,
        int nSize,
        string lpFilename);

        [DllImport("KERNEL32.DLL", EntryPoint = "WritePrivateProfileStringW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern int WritePrivateProfileString(
        string lpAppName,
        string lpKeyName,
        string lpString,
        string lpFilename);

        /// <summary>
        /// With null section and key, GetPrivateProfileString writes every section name, each
        /// ending in \0, with an extra \0 after the last, into the space-filled string used as the
        /// buffer. Splitting "A\0B\0\0" plus trailing spaces gives ["A","B","","   …"], and
        /// dropping the last two leaves [A,B].
        /// </summary>
        private static List<string> GetCategories(string iniFile)
        {
            //---- Create buffer.
            string buff = new string(' ', 65536); //---- 2^16

            //---- Get categories.
            GetPrivateProfileString(null, null, null, buff, 65536, iniFile);

            //---- Parse zero-terminated strings into elements of list.
            List<string> categories = new List<string>(buff.Split('\0'));

            //---- Remove the last two empty elements.
            categories.RemoveRange(categories.Count - 2, 2);

            //---- Return with list.
            return categories;
        }

        /// <summary>
        /// Same parsing as GetCategories, but naming the section makes the API list that section's
        /// key names, within 32768 characters.
        /// </summary>
        private static List<string> GetKeys(string iniFile, string category)
        {
            //---- Create buffer.
            string buff = new string(' ', 32768); //---- 2^15

            //---- Get all keys in category.
            GetPrivateProfileString(category, null, null, buff, 32768, iniFile);

            //---- Parse zero-terminated strings into elements of list.
            List<string> keys = new List<string>(buff.Split('\0'));

            //---- Remove the last two empty elements.
            keys.RemoveRange(keys.Count - 2, 2);

            //---- Return with list.
            return keys;
        }

        /// <summary>
        /// Reads one value of up to 1024 characters; the text before the first \0 is the value, and
        /// a missing key yields defaultValue.
        /// </summary>
        private static string GetIniFileString(string iniFile, string category, string key, string defaultValue)
        {
            string str = new string(' ', 1024);

            GetPrivateProfileString(category, key, defaultValue, str, 1024, iniFile);

            return str.Split('\0')[0];
        }
        #endregion

        private void tbText_TextChanged(object sender, EventArgs e)
        {
            // Every edit redraws through the editor with the current text and font.
            frameeditor.CrtajTekst(tbText.Text, tbText.Font);
        }

        private void btnFont_Click(object sender, EventArgs e)
        {
            FontDialog fontDialog1 = new FontDialog();
            // Preloading the current font means Cancel leaves text, font and the read-only boxes
            // unchanged.
            fontDialog1.Font = tbText.Font;
            if (fontDialog1.ShowDialog() == DialogResult.OK)
            {
                tbText.Font = fontDialog1.Font;
                tbName.Text = fontDialog1.Font.Name;
                tbStyle.Text = fontDialog1.Font.Style.ToString();
                tbSize.Text = fontDialog1.Font.Size.ToString();

                // Redraws at once so the new font appears without waiting for a text edit.
                frameeditor.CrtajTekst(tbText.Text, tbText.Font);
            }
        }

        private void numSize_ValueChanged(object sender, EventArgs e)
        {
        }

        private void TekstSaIzboromFonta_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Lets the editor know the dialog is closed, whether it is closed by the user or by
            // code.
            frameeditor.bTextDijalogOtvoren = false;
        }
    }
}
