/*
 * Gives a small tool window where the user types text and picks a font, and sends each change to
 * the editor held in frameeditor through CrtajTekst. On construction, Prevedi reads Settings.ini
 * beside the executable through the Win32 profile-string API to pick a language and localize the
 * controls. It then takes the window title from a per-language ini file. The three read-only boxes
 * mirror the chosen font's name, style and size. Closing the window clears the editor's
 * bTextDijalogOtvoren flag.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using IO = System.IO;

namespace DisplayStudio2011
{
    public partial class TekstSaIzboromFonta : Form
    {
        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, string lpReturnString, int nSize, string lpFilename);

        [DllImport("KERNEL32.DLL", EntryPoint = "WritePrivateProfileStringW", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFilename);

        private string sLanguage;
        /// <summary>
        /// Must be assigned before the text box changes or the font button is used, because those
        /// handlers call it without a null check.
        /// </summary>
        public MediaEditor frameeditor;

        public TekstSaIzboromFonta()
        {
            InitializeComponent();
            // Must follow InitializeComponent, since Prevedi walks Controls, which stays empty
            // until the designer code adds the controls.
            Prevedi();
        }

        private void Prevedi()
        {
            const string sDefault = "???";
            string iniPath = IO.Path.GetDirectoryName(Application.ExecutablePath);
            string iniFile = iniPath + @"\Settings.ini";

            GetCategories(iniFile);
            List<string> keys = GetKeys(iniFile, "Settings");
            foreach (string key in keys)
            {
                // sLanguage is set only when this key is reached, and the Identifiers branch
                // passes it on, so Language must come before Identifiers in the section or a null
                // language is used.
                if (key == "Language")
                {
                    sLanguage = GetIniFileString(iniFile, "Settings", key, sDefault);
                }
                if (key == "Identifiers")
                {
                    if (GetIniFileString(iniFile, "Settings", key, sDefault) == "1")
                    {
                        Prevod prevod = new Prevod();
                        prevod.Identifikatori(Controls);
                    }
                    else
                    {
                        Prevod prevod = new Prevod();
                        prevod.Prevedi(sLanguage, Controls);
                    }
                }
            }

            // Prevedi naziv dijaloga
            iniFile = iniPath + @"\lng_" + sLanguage + ".ini";

            // The language file is named from sLanguage; for example, Language=en gives lng_en.ini
            // in the executable's folder.
            GetCategories(iniFile);
            keys = GetKeys(iniFile, "Strings");
            foreach (string key in keys)
            {
                if (key == "sDrawText")
                {
                    // If sDrawText is absent, the designer title "Draw Text" stays.
                    Text = GetIniFileString(iniFile, "Strings", key, sDefault);
                }
            }
        }

        private static List<string> GetCategories(string iniFile)
        {
            string s = new string(' ', 65536);
            // With a null section and key the API writes every section name, each followed by a
            // null, plus one extra null at the end; the rest of the buffer keeps its spaces.
            GetPrivateProfileString(null, null, null, s, s.Length, iniFile);
            string t = s;
            List<string> Sections = new List<string>(t.Split('\0'));
            // Example: "A\0B\0\0" plus space padding splits into A, B, an empty entry and the
            // padding, so dropping the last two leaves A and B.
            Sections.RemoveRange(Sections.Count - 2, 2);
            return Sections;
        }

        private static List<string> GetKeys(string iniFile, string category)
        {
            string s = new string(' ', 32768);
            // A section with a null key makes the API list that section's keys in the same
            // double-null format, so the same trimming applies.
            GetPrivateProfileString(category, null, null, s, s.Length, iniFile);
            string t = s;
            List<string> Keys = new List<string>(t.Split('\0'));
            Keys.RemoveRange(Keys.Count - 2, 2);
            return Keys;
        }

        private static string GetIniFileString(string iniFile, string category, string key, string defaultValue)
        {
            string s = new string(' ', 1024);
            // The API writes the value, or defaultValue when the key is absent, followed by a
            // null, and a longer value is cut to fit the buffer; splitting at the null drops the
            // padding.
            GetPrivateProfileString(category, key, defaultValue, s, s.Length, iniFile);
            string t = s;
            string[] Temp = t.Split('\0');
            string Content = Temp[0];
            return Content;
        }

        private void tbText_TextChanged(object sender, EventArgs e)
        {
            frameeditor.CrtajTekst(tbText.Text, tbText.Font);
        }

        private void btnFont_Click(object sender, EventArgs e)
        {
            using (FontDialog fontDialog = new FontDialog())
            {
                fontDialog.Font = tbText.Font;

                if (fontDialog.ShowDialog() == DialogResult.OK)
                {
                    tbText.Font = fontDialog.Font;
                    tbName.Text = fontDialog.Font.Name;
                    tbStyle.Text = Convert.ToString(fontDialog.Font.Style);
                    tbSize.Text = fontDialog.Font.Size.ToString();
                    // Changing Font does not raise TextChanged, so the editor is redrawn here to
                    // pick up the new font at once.
                    frameeditor.CrtajTekst(tbText.Text, tbText.Font);
                }
            }
        }

        private void numSize_ValueChanged(object sender, EventArgs e)
        {
        }

        private void TekstSaIzboromFonta_FormClosing(object sender, FormClosingEventArgs e)
        {
            frameeditor.bTextDijalogOtvoren = false;
        }
    }
}
