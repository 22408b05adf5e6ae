/*
 * Asks for a new element name and accepts it only if it is non-empty and not already in
 * sPostojeciElementi. An accepted name is written to the font editor or to the media editor,
 * depending on bFontForma. The constructor runs Prevedi, which reads Settings.ini to learn the
 * language and whether controls show identifiers or translated text. It then takes the title and
 * warning texts from the matching lng_ file. The caller sets bFontForma, the matching editor
 * reference and, optionally, the list of existing names before OK is pressed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;

namespace DisplayStudio2017
{
    public partial class SaveAsNewRenameDialog : Form
    {
        string sLanguage;
        /// <summary>
        /// Only the editor that matches bFontForma is used, so the other may stay null.
        /// </summary>
        public FontEditorForma forma;
        public MediaEditor frameeditor;
        /// <summary>
        /// Names the new one must differ from; when null, any non-empty name is accepted.
        /// </summary>
        public List<string> sPostojeciElementi;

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

        /// <summary>
        /// English defaults, kept when the language file lacks sNotAllowed or sElementWithSameName.
        /// </summary>
        string sNotAllowed = "Not Allowed";
        string sElementWithSameName = "There is element with the same name already!";
        /// <summary>
        /// Selects the mode btnOK_Click uses: font names are checked without the file extension and
        /// written to forma, otherwise media names are written to frameeditor.
        /// </summary>
        public bool bFontForma = true;

        public SaveAsNewRenameDialog()
        {
            InitializeComponent();
            Prevedi();
        }

        private void Prevedi()
        {
            string sEmpty = "???";

            string exeDir = Path.GetDirectoryName(Application.ExecutablePath);
            string iniPath = exeDir + "\\Settings.ini";
            GetCategories(iniPath);
            List<string> kljucevi = GetKeys(iniPath, "Settings");
            // Keys are handled in file order and sLanguage is set only when Language is met, so if
            // Identifiers comes first, Prevod.Prevedi receives a null language. Without an
            // Identifiers key, neither Prevod call runs.
            for (int i = 0; i < kljucevi.Count; i++)
            {
                if (kljucevi[i] == "Language") sLanguage = GetIniFileString(iniPath, "Settings", kljucevi[i], sEmpty);
                if (kljucevi[i] == "Identifiers")
                {
                    // The value 1 makes Prevod label the controls by identifier; any other value
                    // translates them into sLanguage.
                    if (GetIniFileString(iniPath, "Settings", kljucevi[i], sEmpty) == "1")
                    {
                        Prevod prev1 = new Prevod();
                        prev1.Identifikatori(this.Controls);
                    }
                    else
                    {
                        Prevod prev2 = new Prevod();
                        prev2.Prevedi(sLanguage, this.Controls);
                    }
                }
            }

            // If no Language key was found, sLanguage is null and the concatenation yields
            // lng_.ini.
            iniPath = exeDir + "\\lng_" + sLanguage + ".ini";
            GetCategories(iniPath);
            kljucevi = GetKeys(iniPath, "Strings");
            // Only keys present in Strings are read, so absent ones keep their defaults and "???"
            // is never stored here.
            for (int i = 0; i < kljucevi.Count; i++)
            {
                if (kljucevi[i] == "sSaveAsNewRenameDialog") this.Text = GetIniFileString(iniPath, "Strings", kljucevi[i], sEmpty);
                if (kljucevi[i] == "sNotAllowed") sNotAllowed = GetIniFileString(iniPath, "Strings", kljucevi[i], sEmpty);
                if (kljucevi[i] == "sElementWithSameName") sElementWithSameName = GetIniFileString(iniPath, "Strings", kljucevi[i], sEmpty);
            }
        }

        private static List<string> GetCategories(string iniFile)
        {
            string cats = new String(' ', 65536);
            GetPrivateProfileString(null, null, null, cats, 65536, iniFile);
            List<string> Categories = new List<string>(cats.Split(new char[1] { '\0' }));
            // The null-separated name list ends with an empty entry and the unused padding;
            // dropping the last two leaves the section names.
            Categories.RemoveRange(Categories.Count - 2, 2);
            return Categories;
        }

        private static List<string> GetKeys(string iniFile, string category)
        {
            string keys = new String(' ', 32768);
            GetPrivateProfileString(category, null, null, keys, 32768, iniFile);
            List<String> Keys = new List<string>(keys.Split(new char[1] { '\0' }));
            // Same trimming for the key names of one section.
            Keys.RemoveRange(Keys.Count - 2, 2);
            return Keys;
        }

        private static string GetIniFileString(string iniFile, string category, string key, string defaultValue)
        {
            string retVal = new String(' ', 1024);
            GetPrivateProfileString(category, key, defaultValue, retVal, 1024, iniFile);
            // Text after the first null is buffer padding; values longer than 1024 characters are
            // cut.
            return retVal.Split(new char[1] { '\0' })[0];
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // An empty name does nothing and leaves the dialog open; a name of only spaces passes
            // this test.
            if (tbImeElementa.Text.Length > 0)
            {
                bool bIsti = false;
                // A null list skips the duplicate check entirely.
                if (this.sPostojeciElementi != null)
                {
                    if (this.bFontForma)
                    {
                        for (int i = 0; i < this.sPostojeciElementi.Count; i++)
                        {
                            // Font entries are library file names, so the entry "Title.t004"
                            // matches the typed "Title". The comparison is case-sensitive.
                            if (tbImeElementa.Text == Path.GetFileNameWithoutExtension(this.sPostojeciElementi[i]))
                            {
                                bIsti = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Media names are compared whole and case-sensitively, with no extension
                        // removed.
                        for (int i = 0; i < this.sPostojeciElementi.Count; i++)
                        {
                            if (tbImeElementa.Text == this.sPostojeciElementi[i])
                            {
                                bIsti = true;
                                break;
                            }
                        }
                    }
                }

                // The mode is tested again to pick which editor receives the name; a duplicate
                // only shows a warning, so another name can be typed.
                if (this.bFontForma)
                {
                    if (!bIsti)
                    {
                        this.DialogResult = DialogResult.OK;
                        // forma must be set in this mode, since the accepted name is stored in its
                        // sNovoImeFonta.
                        forma.sNovoImeFonta = tbImeElementa.Text;
                        this.Close();
                    }
                    else
                    {
                        MessageBox.Show(sElementWithSameName, sNotAllowed, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                else
                {
                    if (!bIsti)
                    {
                        this.DialogResult = DialogResult.OK;
                        // frameeditor must be set in this mode, since the accepted name is stored
                        // in its sNovoImeMedija.
                        frameeditor.sNovoImeMedija = tbImeElementa.Text;
                        this.Close();
                    }
                    else
                    {
                        MessageBox.Show(sElementWithSameName, sNotAllowed, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Cancel writes nothing to either editor.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
