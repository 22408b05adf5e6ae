/*
 * A small fixed progress window whose status label and progress bar are public for other code to
 * update. On construction it reads Settings.ini beside the executable to pick a language and hands
 * its controls to a Prevod helper. It then takes its title from the matching lng_ file. Public
 * flags record when the form has loaded and closed, and one method forwards a DDS-file load call
 * to the assigned main form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DisplayStudio2011
{
    public class ProjectProgress : Form
    {
        /// <summary>
        /// Set only when the Settings section has a Language key; stays null otherwise.
        /// </summary>
        private String sLanguage;

        public MainForm mainform;
        public String sFile;

        /// <summary>
        /// Set once by the Load and FormClosed handlers and never reset.
        /// </summary>
        public Boolean bFormShown  = false;
        public Boolean bFormClosed = false;

        private System.ComponentModel.IContainer components;

        #region FOR_INI
        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int GetPrivateProfileString(String lpAppName, String lpKeyName, String lpDefault, String lpReturnString, Int32 nSize, String lpFilename);
        [DllImport("KERNEL32.DLL", EntryPoint = "WritePrivateProfileStringW", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern Int32 WritePrivateProfileString(String lpAppName, String lpKeyName, String lpString, String lpFilename);

        #endregion

        public ProjectProgress()
        {
            InitializeComponent();
      
	        // Runs after InitializeComponent so the controls and default title exist before they
	        // are replaced.
	        Prevedi();
        }

        private void Prevedi()
        {
            String defVal = "???";
            String currentDir = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
            String iniFile = currentDir + "\\" + "Settings.ini";

            #region SETTINGS

            GetCategories(iniFile);

            List<String> settingsKeys = GetKeys(iniFile, "Settings");

            // Keys are handled in file order, so the Prevod call under Identifiers uses whatever
            // language has been read by then; if Identifiers comes first, sLanguage is still null.
            foreach (String entry in settingsKeys)
            {
                if (entry == "Language")
                {
                    sLanguage = GetIniFileString(iniFile, "Settings", entry, defVal);	
                }
                if (entry == "Identifiers")
                {
                    // Only "1" takes the Identifikatori path; any other value, including the "???"
                    // default, takes the language path.
                    if (GetIniFileString(iniFile, "Settings", entry, defVal) == "1")
                    {
                        Prevod p = new Prevod();
                        p.Identifikatori(this.Controls);
                    }
                    else
                    {
                        Prevod p = new Prevod();
                        p.Prevedi(sLanguage, this.Controls);
                    }
                }
            }

            #endregion //SETTINGS

            // For example, Language=en gives lng_en.ini in the executable's folder.
            iniFile = currentDir + "\\" + "lng_" + sLanguage + ".ini";

            #region STRINGS
            GetCategories(iniFile);
               
            List<String> stringsKeys = GetKeys(iniFile, "Strings");

            foreach (String entry in stringsKeys)
            {
                if (entry == "sProjectProgressForm")
                {
                    // Without this key the designer title "Open Project Progress" stays.
                    this.Text = GetIniFileString(iniFile, "Strings", entry, defVal);
                }
            }
            #endregion //STRINGS
        }

        private static List<String> GetCategories(String iniFile)
        {
            // The API writes the names into this space-filled buffer as name\0name\0\0, leaving
            // the remaining spaces after them.
            String returnString = new String(' ', 65536);
            GetPrivateProfileString(null, null, null, returnString, 65536, iniFile);
            List<String> categories = new List<String>(returnString.Split('\0'));
            categories.RemoveRange(categories.Count - 2, 2);
            return categories;
        }

        private static List<String> GetKeys(String iniFile, String category)
        {
            String returnString = new String(' ', 32768);
            GetPrivateProfileString(category, null, null, returnString, 32768, iniFile);
            List<String> entries = new List<String>(returnString.Split('\0'));
            // Splitting yields the names, an empty entry, then the leftover spaces; for keys
            // Language and Identifiers the list is Language, Identifiers, "", "   …", and dropping
            // the last two leaves the keys.
            entries.RemoveRange(entries.Count - 2, 2);
            return entries;
        }

        private static String GetIniFileString(String iniFile, String category, String key, String defaultValue)
        {
            String value = new String(' ', 1024);
            GetPrivateProfileString(category, key, defaultValue, value, 1024, iniFile);
            // Keeps only the text before the first terminator, dropping the padding; values longer
            // than 1023 characters come back cut.
            return value.Split('\0')[0];
        }
         
        /// <summary>
        /// mainform must be assigned before this is called.
        /// </summary>
        public void PokreniLoadDDSFile()
        {
            mainform.TredLoadDDSFile(); 
        }

        private void ProjectProgress_Load(object sender, EventArgs e)
        {
            bFormShown = true;            
        }

        private void ProjectProgress_FormClosed(object sender, FormClosedEventArgs e)
        {
            bFormClosed = true;
        }

        /// <summary>
        /// components is disposed only on an explicit Dispose, not from the finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The progress bar runs from 0 to 255; the status label starts empty and auto-sizes to its
        /// text.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelStatus = new System.Windows.Forms.Label();
            this.labelStatusName = new System.Windows.Forms.Label();
            this.pbProgress = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // labelStatus
            // 
            this.labelStatus.AutoSize = true;
            this.labelStatus.Location = new System.Drawing.Point(71, 9);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(0, 13);
            this.labelStatus.TabIndex = 5;
            // 
            // labelStatusName
            // 
            this.labelStatusName.AutoSize = true;
            this.labelStatusName.Location = new System.Drawing.Point(12, 9);
            this.labelStatusName.Name = "labelStatusName";
            this.labelStatusName.Size = new System.Drawing.Size(40, 13);
            this.labelStatusName.TabIndex = 4;
            this.labelStatusName.Text = "Status:";
            // 
            // pbProgress
            // 
            this.pbProgress.Location = new System.Drawing.Point(12, 36);
            this.pbProgress.Maximum = 255;
            this.pbProgress.Name = "pbProgress";
            this.pbProgress.Size = new System.Drawing.Size(267, 23);
            this.pbProgress.TabIndex = 3;
            // 
            // ProjectProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 75);
            this.ControlBox = false;
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.labelStatusName);
            this.Controls.Add(this.pbProgress);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ProjectProgress";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Open Project Progress";
            this.Load += new System.EventHandler(this.ProjectProgress_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ProjectProgress_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public Label labelStatus;
        private Label labelStatusName;
        public ProgressBar pbProgress;

    }
}
