using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace DisplayStudio2017
{
    public class ProjectProgress: Form
    {
        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern int GetPrivateProfileString(
            string lpAppName,
            string lpKeyName,
            string lpDefault,
            string lpReturnString,
            int nSize,
            string lpFilename);

        [DllImport("KERNEL32.DLL", EntryPoint = "WritePrivateProfileStringW", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern int WritePrivateProfileString(
            string lpAppName,
            string lpKeyName,
            string lpString,
            string lpFilename);

            public MainForm mainform;

            String sLanguage = null;
            public bool bFormShown = false;
            public bool bFormClosed = false;

            public string sFile;
            public Label labelStatus;
            private Label labelStatusName;
            public ProgressBar pbProgress;
            private System.ComponentModel.IContainer components = null;

            public ProjectProgress()
            {
                InitializeComponent();
                Prevedi();
            }

            private void Prevedi()
            {
                // Citanje konfiguracionog settings.ini fajla i prevodjenje forme na izabrani jezik:
                string sNoKey = "???";
                string sFilePath = Utils.DATA_FOLDER;
                string fileName = sFilePath + "\\Settings.ini";
                List<string> categories = GetCategories(fileName);
                List<string> keys;

                keys = GetKeys(fileName, "Settings");

                foreach (String key in keys)
                {
                    if (key == "Language")
                    {
                        sLanguage = GetIniFileString(fileName, "Settings", key, sNoKey);
                    }
                    if (key == "Identifiers")
                    {
                        if (GetIniFileString(fileName, "Settings", key, sNoKey) == "1")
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

                // Prevodjenje Strings imena:
                fileName = sFilePath + "\\lng_" + sLanguage + ".ini";
                categories = GetCategories(fileName);

                keys = GetKeys(fileName, "Strings");

                foreach (String key in keys)
                {
                    if (key == "sProjectProgressForm")
                    {
                        this.Text = GetIniFileString(fileName, "Strings", key, sNoKey);
                    }
                }
            }

            static List<string> GetCategories(string iniFile)
            {
                // Vraca Sections (odeljke) u INI fajlu:
                string all_categories = new string(' ', 65536);
                GetPrivateProfileString(null, null, null, all_categories, 65536, iniFile);
                List<string> catList = new List<string>(all_categories.Split('\0'));
                catList.RemoveRange(catList.Count - 2, 2);
                return catList;
            }

            static List<string> GetKeys(string iniFile, string category)
            {
                // Vraca Keys date Sections-a u INI fajlu:
                string all_keys = new string(' ', 32768);
                GetPrivateProfileString(category, null, null, all_keys, 32768, iniFile);
                List<string> keyList = new List<string>(all_keys.Split('\0'));
                // Remove the last two blank elements as the GetPrivateProfileString API uses "\0\0" as an ending delimiter
                keyList.RemoveRange(keyList.Count - 2, 2);
                return keyList;
            }

            static string GetIniFileString(string iniFile, string category, string key, string defaultValue)
            {
                // Vraca vrednost Key-a u INI fajlu:
                string returnString = new string(' ', 1024);
                GetPrivateProfileString(category, key, defaultValue, returnString, 1024, iniFile);
                return returnString.Split('\0')[0];
            }

            public void PokreniLoadDDSFile()
            {
                // Poziv iz backgroundWorker1_DoWork(...) funkcije.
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
            
            protected override void Dispose(bool disposing)
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }

            void InitializeComponent()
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
        }
    }
