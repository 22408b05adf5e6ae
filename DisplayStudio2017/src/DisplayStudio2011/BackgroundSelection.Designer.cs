using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Drawing;

namespace DisplayStudio2011
{
    public partial class BackgroundSelection : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public int iZoomSlike;
        public int iVisinaDispleja;
        public int iSirinaDispleja;
        public List<Image> ListaSlika = new List<Image>(1000);
        private FlowLayoutPanel flpBackgrounds;

        public PropText propText;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.flpBackgrounds = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // flpBackgrounds
            // 
            this.flpBackgrounds.AutoScroll = true;
            this.flpBackgrounds.BackColor = System.Drawing.Color.White;
            this.flpBackgrounds.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpBackgrounds.Location = new System.Drawing.Point(0, 0);
            this.flpBackgrounds.Name = "flpBackgrounds";
            this.flpBackgrounds.Size = new System.Drawing.Size(288, 262);
            this.flpBackgrounds.TabIndex = 0;
            // 
            // BackgroundSelection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(288, 262);
            this.Controls.Add(this.flpBackgrounds);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.KeyPreview = true;
            this.Name = "BackgroundSelection";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Background Selection (Double click)";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.BackgroundSelection_Load);
            this.Leave += new System.EventHandler(this.BackgroundSelection_Leave);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BackgroundSelection_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.BackgroundSelection_KeyDown);
            this.ResumeLayout(false);

        }

        #endregion
        private string sLanguage;

        public BackgroundSelection()
        {
            InitializeComponent();
            Prevedi();
            flpBackgrounds.Focus();
        }

       

        private void UbaciPozadine()
        {


            flpBackgrounds.Controls.Clear();
            for (int index = 0; index < ListaSlika.Count; ++index)
            {
                PictureBox pbNewBackground = new PictureBox();

                pbNewBackground.BackgroundImage = ListaSlika[index];


                pbNewBackground.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom)
                            | AnchorStyles.Left | AnchorStyles.Right);


                pbNewBackground.BackgroundImageLayout = ImageLayout.Stretch;
                pbNewBackground.Name = "Background" + index.ToString();
                pbNewBackground.Size = new System.Drawing.Size(pbNewBackground.BackgroundImage.Width, pbNewBackground.BackgroundImage.Height);
                pbNewBackground.SizeMode = PictureBoxSizeMode.AutoSize;
                pbNewBackground.TabIndex = index;
                pbNewBackground.TabStop = false;
                pbNewBackground.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pb_MouseDown);
                flpBackgrounds.Controls.Add(pbNewBackground);

            }
        }

        /// <summary>
        /// Mouse button down lisener
        /// </summary>
        /// <param name="sender">the clicked picture box</param>
        /// <param name="e">mouse event data</param>
        private void pb_MouseDown(object sender, MouseEventArgs e)
        {
            flpBackgrounds.Focus();
            if (e.Clicks == 2)
            {
                PictureBox O = (PictureBox)sender;
                propText.indeksPozadine = flpBackgrounds.Controls.GetChildIndex(O);
                propText.UcitajPozadinu();
                propText.OsveziSliku();
            }
 
        }

        private void BackgroundSelection_Load(object sender, EventArgs e)
        {
            UbaciPozadine();
            propText.isBacgroundSelectionShow = true;
        }

        /// <summary>
        /// metoda koja proziva prebacuje instance standard u odgovarajuci jezik
        /// Izdvojena je u metodu zbog prosljeniavanja, da se nebi svaku formu pisalo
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
            filePath = curDir + "\\" + "lng_" + this.sLanguage + ".ini";
            GetCategories(filePath);
            //step2
            keys = GetKeys(filePath, "Strings");
            foreach (string key in keys)
            {
                if (key == "sBackgroundSelection")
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
            string rString = new string(' ', 65536);
            GetPrivateProfileString(null, null, null, rString, 65536, iniFile);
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
            return rString.Split('\0')[0];
        }



        #endregion


       


        private void BackgroundSelection_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Escape)
            {
                this.Close();
            }
        }

        private void BackgroundSelection_Leave(object sender, EventArgs e)
        {
   
        }

        private void BackgroundSelection_FormClosing(object sender, FormClosingEventArgs e)
        {
            propText.isBacgroundSelectionShow = false;
        }

    }
}
