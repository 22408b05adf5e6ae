using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Condition used to know if the device is connected or not.
        /// </summary>
        public bool Connected
        {
            get { return connected; }
            // Every assignment rereads Settings.ini and the current language file, and reapplies
            // translation to the form's controls before the connection label changes. Setting this
            // property always costs file reads.
            set
            {
                connected = value;

                string path = Utils.DATA_FOLDER + "\\Languages";
                // Passed as the default to every lookup, so a missing key shows up as "???" in the
                // label.
                string def = @"???";

                string ULfileSet = path + "\\Settings.ini";
                /*Prikaz vseh sekcij v datoteki.*/
                List<string> catego = Utils.GetCategories(ULfileSet);
                /*Prikaz vseh kljucev znotraj izbrane sekcije.*/
                List<string> Keys = Utils.GetKeys(ULfileSet, "Settings");
                // Keys are handled in the order GetKeys returns them. When Identifiers comes
                // before Language, Prevedi runs with the sLanguage value from before this pass.
                foreach (string key in Keys)
                {
                    if (key == "Language")
                    {
                        /*Branje vsebine enega kljuca, nastavi se jezik.*/
                        sLanguage = Utils.GetIniFileString(ULfileSet, "Settings", key, def);
                    }
                    if (key == "Identifiers")
                    {
                        if (Utils.GetIniFileString(ULfileSet, "Settings", key, def) == "1")
                        {
                            /*Prikaz identifikatorjev.*/
                            Prevod pr = new Prevod();
                            pr.Identifikatori(this.Controls);
                        }
                        else
                        {
                            /*Prevod na izbran jezik.*/
                            Prevod pr = new Prevod();
                            pr.Prevedi(sLanguage, this.Controls);
                        }
                    }
                }

                // When no Language key was read, sLanguage keeps its earlier value. At start it is
                // null, which concatenates as empty and gives "lng_.ini".
                ULfileSet = path + "\\lng_" + sLanguage + ".ini";
                /*Prikaz vseh sekcij v datoteki.*/
                catego = Utils.GetCategories(ULfileSet);
                /*Prikaz vseh kljucev znotraj izbrane sekcije.*/
                Keys = Utils.GetKeys(ULfileSet, "Strings");
                
                if (connected)
                {
                    connectionStatus1 = Utils.GetIniFileString(ULfileSet, "Strings", "connected1", def);
                    // deviceSerialNumber starts as "", so before a number is known the text ends
                    // with "(SN: )".
                    SetText(connectionStatus1 + ": "+ "(SN: " + deviceSerialNumber.ToString() + ")");
                }
                else
                {
                    connectionStatus2 = Utils.GetIniFileString(ULfileSet, "Strings", "connected2", def);
                    // The setter can be called from a thread other than the UI thread, so the
                    // label is then updated through Invoke. Invoke blocks the caller until the UI
                    // thread has run the delegate.
                    if (lblConnection.InvokeRequired)
                    {
                        lblConnection.Invoke((MethodInvoker)delegate ()
                        {
                            lblConnection.Text = connectionStatus2;
                            lblConnection.ForeColor = Color.Red;
                            lblProtocol.Text = "";
                        });
                    }
                    else
                    {
                        lblConnection.Text = connectionStatus2;
                        lblConnection.ForeColor = Color.Red;
                        lblProtocol.Text = "";
                    }
                }
            }
        }
        /// <summary>
        /// Razmeji Stanje povezave z napravo. 
        /// Ne potrebujemo invoke ker je na tem mestu izvedba enteljne namestitve programa DisplayStudio.
        /// </summary>
        public void CheckConnectionStatus()
        {
            string path = Utils.DATA_FOLDER + "\\Languages";
            string def = @"???";

            string ULfileSet = path + "\\Settings.ini";
            /*Prikaz vseh sekcij v datoteki.*/
            List<string> catego = Utils.GetCategories(ULfileSet);
            /*Prikaz vseh kljucev znotraj izbrane sekcije.*/
            List<string> Keys = Utils.GetKeys(ULfileSet, "Settings");
            foreach (string key in Keys)
            {
                if (key == "Language")
                {
                    /*Branje vsebine enega kljuca, nastavi se jezik.*/
                    sLanguage = Utils.GetIniFileString(ULfileSet, "Settings", key, def);
                }
                if (key == "Identifiers")
                {
                    if (Utils.GetIniFileString(ULfileSet, "Settings", key, def) == "1")
                    {
                        /*Prikaz identifikatorjev.*/
                        Prevod pr = new Prevod();
                        pr.Identifikatori(this.Controls);
                    }
                    else
                    {
                        /*Prevod na izbran jezik.*/
                        Prevod pr = new Prevod();
                        pr.Prevedi(sLanguage, this.Controls);
                    }
                }
            }

            ULfileSet = path + "\\lng_" + sLanguage + ".ini";
            /*Prikaz vseh sekcij v datoteki.*/
            catego = Utils.GetCategories(ULfileSet);
            /*Prikaz vseh kljucev znotraj izbrane sekcije.*/
            Keys = Utils.GetKeys(ULfileSet, "Strings");

            if (connected)
            {
                connectionStatus1 = Utils.GetIniFileString(ULfileSet, "Strings", "connected1", def);
                // Labels are set directly without Invoke, so this method has to run on the UI
                // thread.
                lblConnection.Text = connectionStatus1 + ": " + "(SN: " + deviceSerialNumber.ToString() + ")";
                lblConnection.ForeColor = Color.Green;
            }
            else
            {
                connectionStatus2 = Utils.GetIniFileString(ULfileSet, "Strings", "connected2", def);
                lblConnection.Text = connectionStatus2;
                lblConnection.ForeColor = Color.Red;
            }
        }

        /// <summary>
        /// Variabla, parametri naprave, ki so prebrani ob povezavi s programom.
        /// </summary>
        public LORSATRO.Parametri_v2 DeviceParameters
        {
            get { return deviceParameters; }
            set
            {
                // The new object is stored before parsing. A null value therefore throws in
                // VrednostParametra after the field already holds null.
                deviceParameters = value;

                int.TryParse(deviceParameters.VrednostParametra("UDP51812RecBuffSize"), out UDP51812RecBuffSize);
                // A missing or non-numeric value makes TryParse write 0, and 0 or any negative
                // value falls back to 50.
                if (UDP51812RecBuffSize <= 0) UDP51812RecBuffSize = 50;

                int.TryParse(deviceParameters.VrednostParametra("SerialRecBuffSize"), out SerialRecBuffSize);
                if (SerialRecBuffSize <= 0) SerialRecBuffSize = 50;

                // Only the serial size loses 9; the UDP size is kept as read. A reported 64
                // becomes 55, and the fallback 50 becomes 41.
                SerialRecBuffSize -= 9;
            }
        }

        // --------------------- Logger --------------------------

        /// <summary>
        /// Delegat.
        /// </summary>
        public event OnEmptyLogQueue EmptyLogQueue;

        /// <summary>
        /// Testni prikaz pomnilnikov.
        /// </summary>
        private void demoMemoryMap()
        {
            // Five fixed rows with zero values are appended; calling this a second time adds them
            // again.
            ListViewItem item = new ListViewItem(new string[] { "PANEL_M", "0", "0", "0" });
            lvMemory.Items.Add(item);
            item = new ListViewItem(new string[] { "PANEL_P", "0", "0", "0" });
            lvMemory.Items.Add(item);
            item = new ListViewItem(new string[] { "PANEL_L", "0", "0", "0" });
            lvMemory.Items.Add(item);
            item = new ListViewItem(new string[] { "DISK", "0", "0", "0" });
            lvMemory.Items.Add(item);
            item = new ListViewItem(new string[] { "FONTS (RAM)", "0", "0", "0" });
            lvMemory.Items.Add(item);
        }
    }
}
