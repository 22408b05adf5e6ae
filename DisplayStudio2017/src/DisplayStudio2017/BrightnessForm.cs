/*
 * Dialog that sends an EXCNT brightness value from its numeric box to the device through
 * LORSATROController. Clicking Set reads the box and picks a link from the saved settings,
 * checking Ethernet, then WiFi, then Bluetooth, and falling back to serial. It then subscribes to
 * the controller's events and sends the value. A success reply hands the value to mainform and
 * shows a message. Failure replies and errors only show messages. mainform must be set before Set
 * is clicked, because it supplies the receive buffer sizes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LORSATRO;

namespace DisplayStudio2017
{
    public class BrightnessForm : Form
    {
        int excntBrightness;
        private Button btnSetBrightnessSettings;
        private Label lblBrightness;
        private NumericUpDown numFixBrightness;
        /// <summary>
        /// Value last sent or set from outside; the setter also shows the value in the numeric box.
        /// </summary>
        public int ExcntBrightness
        {
            get
            {
                return excntBrightness;
            }

            set
            {
                excntBrightness = value;

                // Any value is stored, but only 0 to 100 reaches the box, which keeps
                // NumericUpDown's default range. 150 is kept in the field while the box shows its
                // old value.
                if (excntBrightness < 0 || excntBrightness > 100)
                    return;

                numFixBrightness.Value = (decimal)excntBrightness;
            }
        }
        public MainForm mainform = null;
        private LORSATROController mt = null;
        private string sLanguage = null;
        private IContainer components = null;

        public BrightnessForm()
        {
            InitializeComponent();
        }

        private void btnSetBrightnessSettings_Click(object sender, EventArgs e)
        {
            // Stored so the success callback reports the exact value that was sent.
            excntBrightness = (int)numFixBrightness.Value;

            // Ethernet sends to UDP port 51812 at the saved IP address. Serial uses the saved baud
            // rate and port name.
            if (Properties.Settings.Default.bEthernet)
                mt = new LORSATROController(Properties.Settings.Default.IPAddress, 51812, mainform.UDP51812RecBuffSize);
            else if (Properties.Settings.Default.bWiFi)
                mt = new LORSATROController(mainform.SerialRecBuffSize);
            else if (Properties.Settings.Default.bBluetooth)
                mt = new LORSATROController(Properties.Settings.Default.Bluetooth_Address);
            else
                mt = new LORSATROController(Properties.Settings.Default.BaudRate, Properties.Settings.Default.PortName, mainform.SerialRecBuffSize);			
			
            // Handlers are attached before the request goes out, so they are in place when the
            // reply arrives.
            mt.ExcntBrightnessSet += new LORSATROController.FixBrightnessSetResponseReceived(mt_FixBrightnessSet);
            mt.Error += new LORSATROController.ErrorOccurred(mt_Error);

            // The box cannot go below 0, so the cast to uint keeps the value.
            mt.setExcntBrightness((uint)excntBrightness);
        }

        private void mt_FixBrightnessSet(bool success)
        {
            // mainform is updated only after the device confirms, so its value does not change on
            // a failed set.
            if (success)
            {
                // Update the brightness parameter in the main window.
                mainform.updateCurrBrightnessParam(excntBrightness);
                MessageBox.Show("EXCNT brightness set.", "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
                MessageBox.Show("Setting EXCNT brightness failed.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Only the message is shown; the error code is not used.
        /// </summary>
        private void mt_Error(string errorMessage, LORSATROController.ErrorCode errorCode = default(LORSATROController.ErrorCode))
        {
            MessageBox.Show(errorMessage, "Unexpected error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        
        private void Prevedi()
        {
            // "???" is the fallback text for any key that has no value in the INI files.
            string neprevedeno = "???";
            string iniTranslationPath = Utils.DATA_FOLDER + "\\Languages";
            string file1 = iniTranslationPath + "\\Settings.ini";
            var categoriesList1 = Utils.GetCategories(file1);
            foreach (var keys1 in Utils.GetKeys(file1, "Settings"))
            {
                if (keys1 == "Language")
                {
                    sLanguage = Utils.GetIniFileString(file1, "Settings", keys1, neprevedeno);
                }
                if (keys1 == "Identifiers")
                {
                    // "1" gives identifier mode; any other value translates the controls into
                    // sLanguage as read up to this key.
                    if (Utils.GetIniFileString(file1, "Settings", keys1, neprevedeno) == "1")
                    {
                        Prevod pr = new Prevod();
                        pr.Identifikatori(this.Controls);
                    }
                    else
                    {
                        Prevod pr = new Prevod();
                        pr.Prevedi(sLanguage, this.Controls);
                    }
                }
            }

            // The language file is named after the Language setting, for example lng_en.ini for
            // "en". The window title, label and button take their text from its Strings section.
            file1 = iniTranslationPath + "\\lng_" + sLanguage + ".ini";
            categoriesList1 = Utils.GetCategories(file1);
            foreach (var keys1 in Utils.GetKeys(file1, "Strings"))
            {
                if (keys1 == "sBrightness")
                {
                    this.Text = Utils.GetIniFileString(file1, "Strings", keys1, neprevedeno);
                }
                
                if (keys1 == "lblBrightness")
                {
                    lblBrightness.Text = Utils.GetIniFileString(file1, "Strings", keys1, neprevedeno);
                }

                if (keys1 == "btnSetBrightnessSettings")
                {
                    btnSetBrightnessSettings.Text = Utils.GetIniFileString(file1, "Strings", keys1, neprevedeno);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnSetBrightnessSettings = new Button();
            this.lblBrightness = new Label();
            this.numFixBrightness = new NumericUpDown();
            ((ISupportInitialize)(this.numFixBrightness)).BeginInit();
            this.SuspendLayout();
            // 
            // btnSetBrightnessSettings
            // 
            this.btnSetBrightnessSettings.Location = new Point(66, 73);
            this.btnSetBrightnessSettings.Name = "btnSetBrightnessSettings";
            this.btnSetBrightnessSettings.Size = new Size(75, 23);
            this.btnSetBrightnessSettings.TabIndex = 0;
            this.btnSetBrightnessSettings.Text = "Set";
            this.btnSetBrightnessSettings.UseVisualStyleBackColor = true;
            this.btnSetBrightnessSettings.Click += new EventHandler(this.btnSetBrightnessSettings_Click);
            // 
            // lblBrightness
            // 
            this.lblBrightness.AutoSize = true;
            this.lblBrightness.Location = new Point(12, 34);
            this.lblBrightness.Name = "lblBrightness";
            this.lblBrightness.Size = new Size(98, 13);
            this.lblBrightness.TabIndex = 1;
            this.lblBrightness.Text = "EXCNT Brightness:";
            // 
            // numFixBrightness
            // 
            this.numFixBrightness.Location = new Point(116, 32);
            this.numFixBrightness.Name = "numFixBrightness";
            this.numFixBrightness.Size = new Size(60, 20);
            this.numFixBrightness.TabIndex = 2;
            // 
            // BrightnessForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(220, 117);
            this.Controls.Add(this.numFixBrightness);
            this.Controls.Add(this.lblBrightness);
            this.Controls.Add(this.btnSetBrightnessSettings);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "BrightnessForm";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Brightness";
            ((ISupportInitialize)(this.numFixBrightness)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
