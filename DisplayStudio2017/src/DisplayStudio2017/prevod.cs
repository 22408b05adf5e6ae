/*
 * Translates a Windows Forms control tree using INI files in Utils.DATA_FOLDER, with Win32
 * profile-string calls doing all reading and writing. Identifikatori dumps each control's Name and
 * Text into Identifiers.ini, and Prevedi reads lng_<language>.ini back onto controls matched by
 * Name. Both first flatten the tree with FindAllControls. GetCategories, GetKeys and
 * GetIniFileString wrap GetPrivateProfileString by filling a space-padded buffer and splitting it
 * on nulls. Static helpers also flatten controls or menu items into lists in pre-order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;

namespace DisplayStudio2017
{
    public class Prevod
    {
        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, string lpReturnString, int nSize, string lpFilename);

        [DllImport("KERNEL32.DLL", EntryPoint = "WritePrivateProfileStringW", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFilename);

        /// <summary>
        /// Flattens the tree depth-first: each control comes before its descendants, and siblings
        /// keep their collection order. Any element of ctrls that is not a Control makes the
        /// foreach cast throw.
        /// </summary>
        public static List<Control> GetAllControls(System.Collections.IList ctrls)
        {
            List<Control> controlList = new List<Control>();
            foreach (Control control in ctrls)
            {
                controlList.Add(control);
                var subControls = GetAllControls(control.Controls);
                controlList.AddRange(subControls);
            }

            return controlList;
        }


        /// <summary>
        /// Writes under section Strings, one key per control Name. If two controls share a Name,
        /// the later one's Text replaces the earlier value.
        /// </summary>
        public void Identifikatori(Control.ControlCollection kontrole)
        {
            List<Control> contol_list = new List<Control>();
            FindAllControls(kontrole, contol_list);
           
            for(int i=0;i<contol_list.Count;i++)
            {
                string folder_path = Utils.DATA_FOLDER;

                string path = folder_path + "\\Identifiers.ini";

                WritePrivateProfileString("Strings", contol_list[i].Name, contol_list[i].Text, path);
           
            }
           
        }

        public void IdentifikatoriMeni(Control.ControlCollection kontrole)
        {
           
        }

        /// <summary>
        /// sLanguage is lowercased to build the file name, so "EN" reads lng_en.ini. Only names
        /// listed as keys under Strings get new text, and the other controls keep theirs.
        /// </summary>
        public void Prevedi(string sLanguage, Control.ControlCollection kontrole)
        {
            List<Control> contol_list = new List<Control>();
            FindAllControls(kontrole, contol_list);
           
            // Default passed to the lookup, so a missing or unreadable value shows up as "???" on
            // the control.
            string m_dummy_value = "???";

            string folder_path = Utils.DATA_FOLDER;

            sLanguage = sLanguage.ToLower();
            string path = folder_path + "\\lng_" + sLanguage + ".ini";

            List<string> categoryList = GetCategories(path);
            List<string> keyList = GetKeys(path, "Strings");
            bool isArabic = false;
            // Right-to-left mode is on only when the Strings section has an RTL key whose value is
            // exactly "1".
            if (keyList.Contains("RTL"))
            {
                if (GetIniFileString(path, "Strings", "RTL", m_dummy_value) == "1")
                {
                    isArabic = true;
                }
            }
           
            foreach(string key in keyList)
            {
                // The right-to-left settings are applied inside the key loop, so if Strings has no
                // keys, no control's RightToLeft is changed.
                for (int j = 0; j < contol_list.Count; j++)
                {
                    if (isArabic)
                    {
                        contol_list[j].RightToLeft = RightToLeft.Yes;
                        if (contol_list[j] is TreeView)
                        {
                            TreeView tree = (TreeView)contol_list[j];
                            tree.RightToLeftLayout = true;
                        }
                        if (contol_list[j] is ListView)
                        {
                            ListView list = (ListView)contol_list[j];
                            list.RightToLeftLayout = true;
                        }
                        // TreeListView is cast to ListView so that ListView's RightToLeftLayout
                        // property is the one set.
                        if (contol_list[j] is System.Windows.Forms.TreeListView)
                        {
                            System.Windows.Forms.TreeListView list = (System.Windows.Forms.TreeListView)contol_list[j];
                            ((ListView)list).RightToLeftLayout = true;
                        }
                        if (contol_list[j] is TabControl)
                        {
                            TabControl tree = (TabControl)contol_list[j];
                            tree.RightToLeftLayout = true;
                        }
                        if (contol_list[j] is ProgressBar)
                        {
                            ProgressBar bar = (ProgressBar)contol_list[j];
                            bar.RightToLeftLayout = true;
                        }
                    }
                    else
                    {
                        contol_list[j].RightToLeft = RightToLeft.No;
                    }
                    if (key == contol_list[j].Name)
                    {
                        contol_list[j].Text = GetIniFileString(path, "Strings", key, m_dummy_value);
                        // The search stops at the first control with this Name, so a later control
                        // with the same Name keeps its text.
                        break;
                    }
                }
            }
        }

        // Read all categories from INI file
        static List<string> GetCategories(string iniFile)
        {
            // Pre-allocate a 64k buffer (adjust for INI files > 64k)
            string returnString = new string(' ', 65536);
            // Passing null for the section makes the call return every section name, each ending
            // in a null, with one more null at the end. The rest of the buffer keeps its spaces.
            GetPrivateProfileString(null, null, null ,returnString, 65536, iniFile);
            List<string> categories = new List<string>(returnString.Split('\0'));
            // For "A\0B\0\0" followed by spaces, Split gives A, B, an empty string and the
            // padding. The last two entries are dropped, leaving A and B.
            categories.RemoveRange(categories.Count - 2, 2);
            return categories;
} // end static function GetCategories

// Read all keys in a specific category into a List
        static List<string> GetKeys(string iniFile, string category)
        {
            // Pre-allocate a 32k buffer (adjust for category sections > 32k)
            String returnString = new String(' ', 32768);
            // A null key returns every key name in the section, laid out like the section list
            // above, so the same trimming of two entries applies.
            GetPrivateProfileString(category, null, null, returnString, 32768, iniFile);
            List<string> keys = new List<string>(returnString.Split('\0'));
            keys.RemoveRange(keys.Count - 2, 2);
            return keys;
        } // end static function GetKeys



// Read an individual value from an INI file
        static string GetIniFileString(string iniFile, string category, string key, string defaultValue)
        {
            // Pre-allocate a 1k buffer
            string returnString = new String(' ', 1024);
            GetPrivateProfileString(category, key, defaultValue, returnString, 1024, iniFile);
            string[] tmpArr = returnString.Split('\0');
            // Returns the text before the first null, or defaultValue when the key or section is
            // missing.
            return tmpArr[0];
        } // end static function GetIniFileString




        private void FindAllControls(Control.ControlCollection controls, List<Control> ctrlsWithTextProperty)
        {
            foreach (Control c in controls)
            {
                // Looks up a public Text property on the runtime type by reflection, so the check
                // covers both the type itself and any type it inherits from.
                if (c.GetType().GetProperty("Text") != null)
                {
                    ctrlsWithTextProperty.Add(c);
                }
                if (c.Controls != null)
                {
                    FindAllControls(c.Controls, ctrlsWithTextProperty);
                }
            }

        }
        
        /// <summary>
        /// Does exactly what GetAllControls does: a pre-order list of the controls and all their
        /// descendants.
        /// </summary>
        public static List<Control> BuildControlsList(System.Collections.IList ctrls)
        {
            List<Control> controlList = new List<Control>();
            foreach (Control control in ctrls)
            {
                controlList.Add(control);
                var subControls = BuildControlsList(control.Controls);
                controlList.AddRange(subControls);
            }

            return controlList;
        }

        public static void BuildMenusList(Menu.MenuItemCollection menuItems, IList<Menu> listToPopulate)
        {
            
            foreach (Menu item in menuItems)
            {
                listToPopulate.Add(item);

                 BuildMenusList(item.MenuItems, listToPopulate);

                 // The name is printed after the item's whole submenu has been added to the list.
                 System.Diagnostics.Debug.WriteLine(item.Name);
            }
  
        }


    }
}
