/*
 * A small fixed tool window for picking a device address from a combo box and then opening the
 * parameter form for it. At construction it reads Settings.ini beside the executable to get the
 * language and to decide whether controls show identifiers or translated text, then reads
 * lng_<language>.ini for the window title. Pressing OK stores the chosen address in the
 * application settings, drives the main form's progress display, has a new parameter form request
 * the device parameters, and shows that form modally. The mainform field has to be set before OK
 * is clicked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;
using System.Collections.Generic;
using System.IO;

namespace DisplayStudio2017
{
    #region AdreseUredjajaParametri
    public class AdreseUredjajaParametri : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        public System.Windows.Forms.ComboBox cmbAdrese;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        /// <summary>
        /// Dereferenced in btnOK_Click, together with its opensaveprojectprogress, without a null
        /// check.
        /// </summary>
        public MainForm mainform;

        /// <summary>
        /// Taken from the Language key of Settings.ini; it also names the lng_ file read for the
        /// title, which becomes lng_.ini if the key is absent.
        /// </summary>
        private string sLanguage;

        public AdreseUredjajaParametri()
        {
            InitializeComponent();
            Prevedi();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        [DllImport("KERNEL32.DLL", CharSet = CharSet.Unicode)]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, string lpReturnString, int nSize, string lpFilename);

        [DllImport("KERNEL32.DLL", CharSet = CharSet.Unicode)]
        private static extern int WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFilename);

        /// <summary>
        /// Keys are handled in the order the file lists them, so Language has to come before
        /// Identifiers in the Settings section for the translation to receive the language.
        /// </summary>
        private void Prevedi()
        {
            string ValueNotfound = @"???";

            string path = Path.GetDirectoryName(Application.ExecutablePath);
            string FileINI = path + @"\Settings.ini";

            GetCategories(FileINI);
            List<string> Keys = GetKeys(FileINI, "Settings");
            foreach (string Key in Keys)
            {
                if (Key == "Language")
                {
                    this.sLanguage = GetIniFileString(FileINI, "Settings", Key, ValueNotfound);
                }
                if (Key == "Identifiers")
                {
                    if (GetIniFileString(FileINI, "Settings", Key, ValueNotfound) == "1")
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

            FileINI = path + @"\lng_" + this.sLanguage + ".ini";
            GetCategories(FileINI);
            Keys = GetKeys(FileINI, "Strings");
            foreach (string Key in Keys)
            {
                if (Key == "sDeviceAdressParameters")
                {
                    this.Text = GetIniFileString(FileINI, "Strings", Key, ValueNotfound);
                }
            }
        }

        private static List<string> GetCategories(string iniFile)
        {
            var sections = new string(' ', 65536);
            GetPrivateProfileString(null, null, null, sections, 65536, iniFile);
            var s = sections;
            var categories = new List<string>(s.Split('\0'));
            // With a null section the call writes each section name followed by a null character,
            // plus one more at the end, over the space padding. For sections Settings and Strings
            // the split gives "Settings", "Strings", "" and the space tail, and the last two are
            // removed here.
            categories.RemoveRange(categories.Count - 2, 2); // Get rid of trailing ""
            return categories;

        }

        private static List<string> GetKeys(string iniFile, string category)
        {
            var keys = new string(' ', 32768);
            GetPrivateProfileString(category, null, null, keys, 32768, iniFile);
            var p = keys;
            var entries = new List<string>(p.Split('\0'));
            // Same layout as in GetCategories, but the list holds the key names of one section.
            entries.RemoveRange(entries.Count - 2, 2); // Get rid of trailing ""
            return entries;
        }

        private static string GetIniFileString(string iniFile, string category, string key, string defaultValue)
        {
            var stringBuilder = new string(' ', 1024);
            GetPrivateProfileString(category, key, defaultValue, stringBuilder, 1024, iniFile);
            var value = stringBuilder;
            // Keeping only the text before the first null character drops the terminator and the
            // space padding; a missing key yields defaultValue, which is "???" in Prevedi.
            return value.Split('\0')[0];
        }

        /// <summary>
        /// Status text shown on the main form's progress label while the parameters are requested.
        /// </summary>
        private string sReadingParameters = "Reading parameters";

        private void btnOK_Click(object sender, EventArgs e)
        {
            // With no address selected, the click does nothing.
            if (cmbAdrese.SelectedItem != null)
            {
                mainform.UkljuciProgres();
                mainform.PromeniLabelu(mainform.opensaveprojectprogress.labelStatus, sReadingParameters);
                // A maximum of 1 with the bar reset to 0 gives an empty bar while the request is
                // made.
                mainform.PromeniProgresbarMaximum(mainform.opensaveprojectprogress.pbProgress, 1);
                mainform.PromeniProgresbar(mainform.opensaveprojectprogress.pbProgress, 0);

                // The address is saved in the application settings before the parameter form is
                // created.
                Properties.Settings.Default.IPAddress = cmbAdrese.SelectedItem.ToString();
                ParametriForma_v2 pf = new ParametriForma_v2();
                // The form reads the parameters of the selected address in the background and
                // fills its tree when they arrive.
                pf.requestDeviceParameters(false);

                mainform.PromeniProgresbar(mainform.opensaveprojectprogress.pbProgress, 0);
                mainform.UgasiProgres();
                Thread.Sleep(100);
                pf.ShowDialog();
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cmbAdrese = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.SuspendLayout();
            // 
            // cmbAdrese
            // 
            this.cmbAdrese.ContextMenuStrip = this.contextMenuStrip1;
            this.cmbAdrese.FormattingEnabled = true;
            this.cmbAdrese.Location = new System.Drawing.Point(40, 12);
            this.cmbAdrese.MaxDropDownItems = 20;
            this.cmbAdrese.Name = "cmbAdrese";
            this.cmbAdrese.Size = new System.Drawing.Size(121, 21);
            this.cmbAdrese.TabIndex = 0;
            this.cmbAdrese.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbAdrese_KeyPress);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(57, 39);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // AdreseUredjajaParametri
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(194, 70);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.cmbAdrese);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "AdreseUredjajaParametri";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Choose address:";
            this.ResumeLayout(false);

        }
        #endregion

        private void cmbAdrese_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Marking every key press as handled blocks typing in the combo box, so an address can
            // only be chosen from the list.
            e.Handled = true;
        }
    }
    #endregion
}
