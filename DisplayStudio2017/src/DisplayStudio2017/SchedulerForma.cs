/*
 * Dialog where the user builds a list of scheduled list activations. Each entry is either a
 * one-off date or a weekly repeat pattern, plus a time and a Set or Insert method. The constructor
 * first loads translated captions through Prevedi, then fills the repeat combo from those captions
 * in a fixed order that btnAdd_Click relies on. Each Add appends a ListViewItem to lvScheduler and
 * a matching Scheduler to ListScheduler at the same position, and the remove handlers delete from
 * both at the same index, so row i describes ListScheduler[i]. OK replaces the contents of
 * mainform.ListScheduler with copies of every entry and closes; Cancel and Escape close without
 * copying.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    public partial class SchedulerForma : Form
    {

        public SchedulerForma()
        {
            InitializeComponent();

            // Prevedi must run before the combo is filled, because it overwrites the sScheduler
            // caption fields that the next lines add as items.
            this.Prevedi();

            // Clearing drops the designer's fixed English items, so the combo holds only the
            // translated captions.
            cmbRepeating.Items.Clear();
            cmbRepeating.Items.Add(this.sSchedulerEveryDay);
            cmbRepeating.Items.Add(this.sSchedulerWorkdays);
            cmbRepeating.Items.Add(this.sSchedulerWeekends);
            cmbRepeating.Items.Add(this.sSchedulerMondays);
            cmbRepeating.Items.Add(this.sSchedulerTuesdays);
            cmbRepeating.Items.Add(this.sSchedulerWednesdays);
            cmbRepeating.Items.Add(this.sSchedulerThursdays);
            cmbRepeating.Items.Add(this.sSchedulerFridays);
            cmbRepeating.Items.Add(this.sSchedulerSaturdays);
            cmbRepeating.Items.Add(this.sSchedulerSundays);
            // Selecting index 0 makes "every day" the default pattern whenever the repeat toggle
            // is switched on.
            cmbRepeating.SelectedIndex = 0;
        }

        /// <summary>
        /// Builds one display row and one Scheduler from the current inputs and appends both,
        /// keeping lvScheduler and ListScheduler the same length and in the same order.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            ListViewItem item = new ListViewItem();
            Scheduler scheduler = new Scheduler();


            item.Text = cmbList.Text;
            scheduler.Imeliste = cmbList.Text;
            // The list is stored twice, as its displayed name and as its position in cmbList; with
            // nothing selected the index is -1 and the name is empty.
            scheduler.List = cmbList.SelectedIndex;

            // With repeating on, exactly one day flag is set and Date is left unset; with it off,
            // only the date from datePicker is recorded.
            if (cbRepeating.Checked)
            {
                // These index checks mirror the order of the constructor's Add calls: 0 every day,
                // 1 workdays, 2 weekends, then 3 to 9 for Monday through Sunday. Reordering either
                // list breaks the mapping.
                if (cmbRepeating.SelectedIndex == 0)
                {
                    item.SubItems.Add(this.sSchedulerEveryDay);
                    scheduler.Everyday = true;
                }
                if (cmbRepeating.SelectedIndex == 1)
                {
                    item.SubItems.Add(this.sSchedulerWorkdays);
                    scheduler.Workdays = true;
                }
                if (cmbRepeating.SelectedIndex == 2)
                {
                    item.SubItems.Add(this.sSchedulerWeekends);
                    scheduler.Weekends = true;
                }
                if (cmbRepeating.SelectedIndex == 3)
                {
                    item.SubItems.Add(this.sSchedulerMondays);
                    scheduler.Mondays = true;
                }
                if (cmbRepeating.SelectedIndex == 4)
                {
                    item.SubItems.Add(this.sSchedulerTuesdays);
                    scheduler.Tuesdays = true;
                }
                if (cmbRepeating.SelectedIndex == 5)
                {
                    item.SubItems.Add(this.sSchedulerWednesdays);
                    scheduler.Wednesdays = true;
                }
                if (cmbRepeating.SelectedIndex == 6)
                {
                    item.SubItems.Add(this.sSchedulerThursdays);
                    scheduler.Thursdays = true;
                }
                if (cmbRepeating.SelectedIndex == 7)
                {
                    item.SubItems.Add(this.sSchedulerFridays);
                    scheduler.Fridays = true;
                }
                if (cmbRepeating.SelectedIndex == 8)
                {
                    item.SubItems.Add(this.sSchedulerSaturdays);
                    scheduler.Saturdays = true;
                }
                if (cmbRepeating.SelectedIndex == 9)
                {
                    item.SubItems.Add(this.sSchedulerSundays);
                    scheduler.Sundays = true;
                }
            }
            else
            {
                // The second column shows the date in the current culture's short format, while
                // the Scheduler keeps the full DateTime.
                item.SubItems.Add(datePicker.Value.ToShortDateString());
                scheduler.Date = datePicker.Value;
                scheduler.Everyday = false;
            }
            // Time is taken from its own picker, so for a one-off entry the date part comes from
            // datePicker and the clock part from timePicker.
            item.SubItems.Add(timePicker.Value.ToLongTimeString());
            scheduler.Time = timePicker.Value;
           
            if(rbSet.Checked)
            {
                item.SubItems.Add(this.sSchedulerSet);
                scheduler.Method = (int)RB.Set;
            }
            else
            {
                item.SubItems.Add(this.sSchedulerInsert);
                scheduler.Method = (int)RB.Insert;
            }

           
            this.lvScheduler.Items.Add(item);
            ListScheduler.Add(scheduler);
        }

        /// <summary>
        /// Deletes every selected row. After each removal the selection is read again and i is
        /// stepped back, so the loop always removes the current first selected index. It stops once
        /// nothing is selected. Removing from ListScheduler at the same index keeps the two
        /// collections aligned.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            ListView.SelectedIndexCollection indici = this.lvScheduler.SelectedIndices;

            for (int i = 0; i < indici.Count; i++)
            {
                ListScheduler.RemoveAt(indici[i]);
                this.lvScheduler.Items.RemoveAt(indici[i]);
                indici = this.lvScheduler.SelectedIndices;
                i--;
            }


        }

        /// <summary>
        /// Marking every key press as handled stops typed characters from changing the list
        /// selection, so a list can only be picked with the mouse.
        /// </summary>
        private void cmbList_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Replaces mainform.ListScheduler with fresh Scheduler objects copied from this form's
        /// list. mainform must be assigned by the caller before OK is clicked. The loop counts
        /// lvScheduler rows but reads ListScheduler, which relies on the two staying the same
        /// length.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            mainform.ListScheduler.Clear();
            

            for (int i = 0; i < this.lvScheduler.Items.Count; i++)
            {
        
                Scheduler scheduler = new Scheduler();
                
                mainform.ListScheduler.Add(scheduler);

                mainform.ListScheduler[i].Imeliste = ListScheduler[i].Imeliste;
                mainform.ListScheduler[i].List = ListScheduler[i].List;
                
                // Only the first true flag in this chain is copied. btnAdd_Click sets at most one,
                // so each repeating entry keeps its single pattern. An entry with no flag set
                // falls through to the date branch.
                if(ListScheduler[i].Everyday)
                {
                    mainform.ListScheduler[i].Everyday = true;
                }
                else if(ListScheduler[i].Weekends)
                {
                    mainform.ListScheduler[i].Weekends = true;
                }
                else if(ListScheduler[i].Workdays)
                {
                    mainform.ListScheduler[i].Workdays = true;
                }
                else if (ListScheduler[i].Mondays)
                {
                    mainform.ListScheduler[i].Mondays = true;
                }     
                else if (ListScheduler[i].Tuesdays)
                {
                    mainform.ListScheduler[i].Tuesdays = true;
                }
                else if (ListScheduler[i].Wednesdays)
                {
                    mainform.ListScheduler[i].Wednesdays = true;
                }
                else if (ListScheduler[i].Thursdays)
                {
                    mainform.ListScheduler[i].Thursdays = true;
                }
                else if (ListScheduler[i].Fridays)
                {
                    mainform.ListScheduler[i].Fridays = true;
                }
                else if (ListScheduler[i].Saturdays)
                {
                    mainform.ListScheduler[i].Saturdays = true;
                }
                else if (ListScheduler[i].Sundays)
                {
                    mainform.ListScheduler[i].Sundays = true;
                }
                else
                {
                    mainform.ListScheduler[i].Date = ListScheduler[i].Date;
                    mainform.ListScheduler[i].Everyday = false;
                }

                mainform.ListScheduler[i].Time = ListScheduler[i].Time;

                // A stored Method of 0 becomes RB.Set; any other value becomes RB.Insert.
                if(ListScheduler[i].Method == 0)
                {
                    mainform.ListScheduler[i].Method = (int)RB.Set;
                }
                else
                {
                    mainform.ListScheduler[i].Method = (int)RB.Insert;
                }
                
            }

            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
             Close();
        }

        private void rbEveryDay_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void rbEveryDay_Click(object sender, EventArgs e)
        {

        }

        private void rbWorkDays_Click(object sender, EventArgs e)
        {

        }

        private void rbWeekends_Click(object sender, EventArgs e)
        {

        }

        private void SchedulerForma_Load(object sender, EventArgs e)
        {
            // Both pickers start at the current moment, replacing the fixed time set in the
            // designer.
            datePicker.Value = System.DateTime.Now;
            timePicker.Value = System.DateTime.Now;
        }

        /// <summary>
        /// Applies the UI language in two passes. First it reads the Settings section of
        /// Languages\Settings.ini under Utils.DATA_FOLDER to get the language name and decide how
        /// Prevod relabels the controls. Then it reads the Strings section of that language's file
        /// to set this form's own captions and the repeat and method strings used by btnAdd_Click.
        /// </summary>
        private void Prevedi()
        {
            // Passed as the fallback to each GetIniFileString call.
            string neprevedeno = "???";
            
            String sLanguagesFolder = Utils.DATA_FOLDER + "\\Languages";
            String sLngFile = sLanguagesFolder + "\\" + "Settings.ini";
            List<string> listKat = Utils.GetCategories(sLngFile);
            List<string> listKljuc = Utils.GetKeys(sLngFile, "Settings");
            // Keys are handled in the order Utils.GetKeys returns them. Prevod.Prevedi receives
            // sLanguage, so the Language key must come before Identifiers for that call to see the
            // language name rather than null.
            foreach (string value in listKljuc)
            {
                //uzmi koji je jezik za ovu formu
                if (value == "Language")
                {
                    sLanguage = Utils.GetIniFileString(sLngFile, "Settings", value, neprevedeno);
                }
                //uzmi ima li prevoda
                if (value == "Identifiers")
                {
                    String t = Utils.GetIniFileString(sLngFile, "Settings", value, neprevedeno);
                    // An Identifiers value of "1" sends the controls to Prevod.Identifikatori; any
                    // other value translates them with Prevod.Prevedi for the chosen language.
                    if (t == "1")
                    {
                        Prevod pr1 = new Prevod();
                        pr1.Identifikatori(this.Controls);
                    }
                    else
                    {

                        Prevod pr = new Prevod();
                        pr.Prevedi(sLanguage, this.Controls);
                    }



                }
            }

            //ucitaj jezik za formu
            sLngFile = sLanguagesFolder + "\\" + "lng_" + sLanguage + ".ini";
            // The language file name is built from sLanguage. For example, a language value of
            // "en" reads Languages\lng_en.ini.
            listKat = Utils.GetCategories(sLngFile);
            listKljuc = Utils.GetKeys(sLngFile, "Strings");
           
            // Each key found in Strings is matched by name. A key missing from the file leaves the
            // designer text or the field's initial value unchanged.
            foreach (string value in listKljuc)
            {
                //uzmi vrijednost za kljuc
                if (value == "gbDateTime")
                {
                    this.gbDateTime.Text = Utils.GetIniFileString(sLngFile, "Strings", value, neprevedeno);
                }
                if (value == "lblDate")
                {
                    this.lblDate.Text = Utils.GetIniFileString(sLngFile, "Strings", value, neprevedeno);
                }
                if (value == "lblTime")
                {
                    this.lblTime.Text = Utils.GetIniFileString(sLngFile, "Strings", value, neprevedeno);
                }
                if (value == "lblList")
                {
                    this.lblList.Text = Utils.GetIniFileString(sLngFile, "Strings", value, neprevedeno);
                }
                if (value == "lblMethod")
                {
                    this.lblMethod.Text = Utils.GetIniFileString(sLngFile, "Strings", value, neprevedeno);
                }
                if (value == "cbRepeating")
                {
                    this.cbRepeating.Text = Utils.GetIniFileString(sLngFile, "Strings", value, neprevedeno);
                }
                if (value == "rbSet")
                {
                    this.rbSet.Text = Utils.GetIniFileString(sLngFile, "Strings", value, neprevedeno);
                }
                if (value == "rbInsert")
                {
                    this.rbInsert.Text = Utils.GetIniFileString(sLngFile, "Strings", value, neprevedeno);
                }
                if (value == "btnAdd")
                {
                    this.btnAdd.Text = Utils.GetIniFileString(sLngFile, "Strings", value, neprevedeno);
                }
                if (value == "btnRemove")
                {
                    this.btnRemove.Text = Utils.GetIniFileString(sLngFile, "Strings", value, neprevedeno);
                }
                if (value == "SchedulerForm")
                {
                    this.Text = Utils.GetIniFileString(sLngFile, "Strings", value, neprevedeno);
                }   
                if (value == "colList")
                {
                    // Columns are addressed by position 0 to 3 (list, date, time, method),
                    // matching the order in which btnAdd_Click adds sub-items.
                    this.lvScheduler.Columns[0].Text = Utils.GetIniFileString(sLngFile, "Strings", value, neprevedeno);
                }
                if (value == "colDate")
                {
                    this.lvScheduler.Columns[1].Text = Utils.GetIniFileString(sLngFile, "Strings", value, neprevedeno);
                }
                if (value == "colTime")
                {
                    this.lvScheduler.Columns[2].Text = Utils.GetIniFileString(sLngFile, "Strings", value, neprevedeno);
                }
                if (value == "colMethod")
                {
                    this.lvScheduler.Columns[3].Text = Utils.GetIniFileString(sLngFile, "Strings", value, neprevedeno);
                }  
                if (value == "btnCancel")
                {
                    this.btnCancel.Text = Utils.GetIniFileString(sLngFile, "Strings", value, neprevedeno);
                }
                if (value == "btnOK")
                {
                    this.btnOK.Text = Utils.GetIniFileString(sLngFile, "Strings", value, neprevedeno);
                }        
                if (value == "sSchedulerEveryDay")
                {
                    // These strings are read before the constructor fills cmbRepeating, so the
                    // translated values become the combo items and the row captions.
                    this.sSchedulerEveryDay = Utils.GetIniFileString(sLngFile, "Strings", value, neprevedeno);
                }
                if (value == "sSchedulerWeekends")
                {
                    this.sSchedulerWeekends = Utils.GetIniFileString(sLngFile, "Strings", value, neprevedeno);
                }
                if (value == "sSchedulerWorkdays")
                {
                    this.sSchedulerWorkdays = Utils.GetIniFileString(sLngFile, "Strings", value, neprevedeno);
                }
                if (value == "sSchedulerMondays")
                {
                    this.sSchedulerMondays = Utils.GetIniFileString(sLngFile, "Strings", value, neprevedeno);
                }
                if (value == "sSchedulerTuesdays")
                {
                    this.sSchedulerTuesdays = Utils.GetIniFileString(sLngFile, "Strings", value, neprevedeno);
                }
                if (value == "sSchedulerWednesdays")
                {
                    this.sSchedulerWednesdays = Utils.GetIniFileString(sLngFile, "Strings", value, neprevedeno);
                }
                if (value == "sSchedulerThursdays")
                {
                    this.sSchedulerThursdays = Utils.GetIniFileString(sLngFile, "Strings", value, neprevedeno);
                }
                if (value == "sSchedulerFridays")
                {
                    this.sSchedulerFridays = Utils.GetIniFileString(sLngFile, "Strings", value, neprevedeno);
                }
                if (value == "sSchedulerSaturdays")
                {
                    this.sSchedulerSaturdays = Utils.GetIniFileString(sLngFile, "Strings", value, neprevedeno);
                }
                if (value == "sSchedulerSundays")
                {
                    this.sSchedulerSundays = Utils.GetIniFileString(sLngFile, "Strings", value, neprevedeno);
                }             
               
            }
        }

        /// <summary>
        /// The form's KeyPreview setting lets Escape close the dialog whichever control has focus,
        /// with the same effect as Cancel.
        /// </summary>
        private void SchedulerForma_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Escape)
            {
                this.Close();
            }
        }

        private void lvScheduler_KeyPress(object sender, KeyPressEventArgs e)
        {
            // KeyChar 127 is the ASCII delete character. The selected rows are removed with the
            // same re-read-and-restart loop as btnRemove_Click.
            if (e.KeyChar == 127)
            {
                ListView.SelectedIndexCollection indici = this.lvScheduler.SelectedIndices;
                
                for (int i = 0; i < indici.Count; i++)
                {
                    ListScheduler.RemoveAt(indici[i]);
                    this.lvScheduler.Items.RemoveAt(indici[i]);
                    indici = this.lvScheduler.SelectedIndices;
                    i--;
                }
            }
             
            
        }

        /// <summary>
        /// With KeyPreview on, the form sees this character before the list view's own handler. The
        /// removal is repeated here so it also works when another control has focus.
        /// </summary>
        private void SchedulerForma_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 127)
            {
                ListView.SelectedIndexCollection indici = this.lvScheduler.SelectedIndices;

                for (int i = 0; i < indici.Count; i++)
                {
                    ListScheduler.RemoveAt(indici[i]);
                    this.lvScheduler.Items.RemoveAt(indici[i]);
                    indici = this.lvScheduler.SelectedIndices;
                    i--;
                }
            }
        }

        /// <summary>
        /// Switching repeating on enables the pattern combo and disables the date, and switching it
        /// off reverses both. This matches the designer's starting state, where the combo is
        /// disabled while the toggle is unchecked.
        /// </summary>
        private void cbRepeating_CheckedChanged(object sender, EventArgs e)
        {
            this.cmbRepeating.Enabled = this.cbRepeating.Checked;
            this.datePicker.Enabled = !this.cbRepeating.Checked;
        }
    }
}
