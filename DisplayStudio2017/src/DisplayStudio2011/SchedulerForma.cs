/*
 * Lets the user edit a list of schedule entries in a dialog and hand them back to the main form.
 * Each entry is kept twice, as a row in lvScheduler for display and as a Scheduler object in
 * ListScheduler, and every add or remove changes both at the same index so row i always matches
 * ListScheduler[i]. On OK the local entries are copied into mainform.ListScheduler, replacing its
 * previous contents. Prevedi runs in the constructor before the repeat combo is filled, so the
 * translated day labels are what appear in both the combo and the rows.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using Microsoft.Win32;


namespace DisplayStudio2011
{
	public partial class SchedulerForma : System.Windows.Forms.Form
	{
		
        /// <summary>
        /// Builds a display row and a Scheduler from the current inputs. The second column holds
        /// either the repeat label or the short date, so a row such as "List1 | Mondays | 12:43:00
        /// | Set" replaces the date with the repeat label.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
		{
            ListViewItem item1 = new ListViewItem();
            Scheduler scheduler = new Scheduler();
            item1.Text = cmbList.Text;
            scheduler.Imeliste = cmbList.Text;
            scheduler.List = cmbList.SelectedIndex;
            if (cbRepeating.Checked)
            {
                // The index tests follow the order the constructor fills cmbRepeating in: 0 every
                // day, 1 workdays, 2 weekends, then 3 to 9 Monday through Sunday.
                if (cmbRepeating.SelectedIndex == 0)
                {
                    item1.SubItems.Add(sSchedulerEveryDay);
                    scheduler.Everyday = true;
                }
                if (cmbRepeating.SelectedIndex == 1)
                {
                	item1.SubItems.Add(sSchedulerWorkdays);
                    scheduler.Workdays = true;
                }
                if (cmbRepeating.SelectedIndex == 2)
                {
                    item1.SubItems.Add(sSchedulerWeekends);
                    scheduler.Weekends = true;
                }
                if (cmbRepeating.SelectedIndex == 3)
                {
                	item1.SubItems.Add(sSchedulerMondays);
                    scheduler.Mondays = true;
                }
                if (cmbRepeating.SelectedIndex == 4)
                {
                    item1.SubItems.Add(sSchedulerTuesdays);
                    scheduler.Tuesdays = true;
                }
                if (cmbRepeating.SelectedIndex == 5)
                {
                    item1.SubItems.Add(sSchedulerWednesdays);
                    scheduler.Wednesdays = true;
                }
                if (cmbRepeating.SelectedIndex == 6)
                {
                	item1.SubItems.Add(sSchedulerThursdays);
                    scheduler.Thursdays = true;
                }
                if (cmbRepeating.SelectedIndex == 7)
                {
                	item1.SubItems.Add(sSchedulerFridays);
                    scheduler.Fridays = true;
                }
                if (cmbRepeating.SelectedIndex == 8)
                {
                    item1.SubItems.Add(sSchedulerSaturdays);
                    scheduler.Saturdays = true;
                }
                if (cmbRepeating.SelectedIndex == 9)
                {
                    item1.SubItems.Add(sSchedulerSundays);
                    scheduler.Sundays = true;
                }
            }
            else
            {
                item1.SubItems.Add(datePicker.Value.ToShortDateString());
                scheduler.Date = datePicker.Value;
                scheduler.Everyday = false;
            }
            item1.SubItems.Add(timePicker.Value.ToLongTimeString());
            scheduler.Time = timePicker.Value;
            // Method is stored as 0 for set-as-active and 1 for insert; btnOK_Click keeps the same
            // encoding.
            if (rbSet.Checked)
            {
                item1.SubItems.Add(sSchedulerSet);
                scheduler.Method = 0;
            }
            else
            {
                item1.SubItems.Add(sSchedulerInsert);
                scheduler.Method = 1;
            }
            // Both collections are appended together so their indices stay aligned.
            lvScheduler.Items.Add(item1);
            ListScheduler.Add(scheduler);

		}
		
        /// <summary>
        /// Deletes every selected row with its matching Scheduler.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            ListView.SelectedIndexCollection one = lvScheduler.SelectedIndices;
            int i = 0;
            while (i < one.Count)
            {
                // The Scheduler is removed before the row because one[i] is read from the
                // selection, which changes once the row is gone.
                ListScheduler.RemoveAt(one[i]);
                lvScheduler.Items.RemoveAt(one[i]);
                one = lvScheduler.SelectedIndices;
                // The decrement and increment cancel out, so i stays 0 and each pass removes the
                // first index of the freshly re-read selection. For example, with rows 1 and 3
                // selected, row 1 goes first, the old row 3 shifts to index 2 and goes next, and
                // the loop ends when the selection is empty.
                i--;
                i++;
            }
        }

		private void cmbList_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Marking every key press handled stops typed characters from changing the selected
			// list.
			e.Handled=true;
		}
		
        /// <summary>
        /// Rebuilds mainform.ListScheduler by index, assuming ListScheduler has at least as many
        /// entries as the view has rows.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            mainform.ListScheduler.Clear();
            for (int i = 0; i < lvScheduler.Items.Count; i++)
            {
                Scheduler scheduler = new Scheduler();
                mainform.ListScheduler.Add(scheduler);
                mainform.ListScheduler[i].Imeliste = ListScheduler[i].Imeliste;
                mainform.ListScheduler[i].List = ListScheduler[i].List;
                // Only the first set repeat flag is copied, checked in this fixed order. When no
                // flag is set, the entry is one-off and its Date is copied instead.
                if (ListScheduler[i].Everyday)
                {
                    mainform.ListScheduler[i].Everyday = true;
                }
                else if (ListScheduler[i].Weekends)
                {
                    mainform.ListScheduler[i].Weekends = true;
                }
                else if (ListScheduler[i].Workdays)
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
                // Any Method other than 0 is carried over as 1.
                if (ListScheduler[i].Method == 0)
                {
                    mainform.ListScheduler[i].Method = 0;
                }
                else
                {
                    mainform.ListScheduler[i].Method = 1;
                }
            }
            this.Close();
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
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
            // Overrides the fixed time set by the designer so both pickers start at the current
            // moment.
            datePicker.Value = System.DateTime.Now;
            timePicker.Value = System.DateTime.Now;
        }
        #region Translation
        /// <summary>
        /// Reads Settings.ini from the executable's folder, applies control translation, then loads
        /// label strings from lng_&lt;Language&gt;.ini.
        /// </summary>
        private void Prevedi()
        {
            string sDefault = "???";
            string sMyDir = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            String iniFile = sMyDir + @"\" + @"Settings.ini";
            List<string> categories = GetCategories(iniFile);
            List<string> keys = GetKeys(iniFile, "Settings");
            // Keys are handled in the order GetKeys returns them, so sLanguage is set before
            // Identifiers only if the Language key comes first in the section.
            foreach (string key in keys)
            {
                if (key == "Language") sLanguage = GetIniFileString(iniFile, "Settings", key, sDefault);
                if (key == "Identifiers")
                {
                    // A value of "1" calls Identifikatori on the controls; any other value
                    // translates them with the language read so far.
                    if (GetIniFileString(iniFile, "Settings", key, sDefault) == "1")
                    {
                        Prevod prevodSet = new Prevod();
                        prevodSet.Identifikatori(this.Controls);
                    }
                    else
                    {
                        Prevod prevodSet = new Prevod();
                        prevodSet.Prevedi(sLanguage, this.Controls);
                    }
                }
            }
            // If no Language key was found, sLanguage is still null and the concatenation yields
            // "lng_.ini".
            iniFile = sMyDir + @"\" + @"lng_" + sLanguage + ".ini";
            categories = GetCategories(iniFile);
            keys = GetKeys(iniFile, "Strings");
            foreach (string key in keys)
            {
                // Only keys present in the Strings section change a label; any other label keeps
                // its English default.
                if (key == "sSchedulerForm") this.Text = GetIniFileString(iniFile, "Strings", key, sDefault);

                if (key == "colList") lvScheduler.Columns[0].Text = GetIniFileString(iniFile, "Strings", key, sDefault);
                if (key == "colDate") lvScheduler.Columns[1].Text = GetIniFileString(iniFile, "Strings", key, sDefault);
                if (key == "colTime") lvScheduler.Columns[2].Text = GetIniFileString(iniFile, "Strings", key, sDefault);
                if (key == "colMethod") lvScheduler.Columns[3].Text = GetIniFileString(iniFile, "Strings", key, sDefault);
                if (key == "sSchedulerEveryDay") sSchedulerEveryDay = GetIniFileString(iniFile, "Strings", key, sDefault);
                if (key == "sSchedulerWeekends") sSchedulerWeekends = GetIniFileString(iniFile, "Strings", key, sDefault);
                if (key == "sSchedulerWorkdays") sSchedulerWorkdays = GetIniFileString(iniFile, "Strings", key, sDefault);
                if (key == "sSchedulerMondays") sSchedulerMondays = GetIniFileString(iniFile, "Strings", key, sDefault);
                if (key == "sSchedulerTuesdays") sSchedulerTuesdays = GetIniFileString(iniFile, "Strings", key, sDefault);
                if (key == "sSchedulerWednesdays") sSchedulerWednesdays = GetIniFileString(iniFile, "Strings", key, sDefault);
                if (key == "sSchedulerThursdays") sSchedulerThursdays = GetIniFileString(iniFile, "Strings", key, sDefault);
                if (key == "sSchedulerFridays") sSchedulerFridays = GetIniFileString(iniFile, "Strings", key, sDefault);
                if (key == "sSchedulerSaturdays") sSchedulerSaturdays= GetIniFileString(iniFile, "Strings", key, sDefault);
                if (key == "sSchedulerSundays") sSchedulerSundays = GetIniFileString(iniFile, "Strings", key, sDefault);
                if (key == "sSchedulerSet") sSchedulerSet = GetIniFileString(iniFile, "Strings", key, sDefault);
                if (key == "sSchedulerInsert") sSchedulerInsert = GetIniFileString(iniFile, "Strings", key, sDefault);
            }
        }
        #endregion
        #region Private INI methods
        /// <summary>
        /// Same as INI "Sections"
        /// </summary>
        private static List<string> GetCategories(string iniFile)
        {
            // The buffer is pre-filled with spaces and passed to the API, which is called with a
            // null section to list all section names.
            string returnString = new string(' ', 65536);
            GetPrivateProfileString(null, null, null, returnString, 65536, iniFile);
            // The API returns the names separated by '\0' and ends them with a second '\0'. A
            // buffer "A\0B\0\0   ..." splits into "A", "B", "" and the trailing spaces, and the
            // last two pieces are dropped.
            List<string> result = new List<string>(returnString.Split('\0'));
            result.RemoveRange(result.Count - 2, 2);
            return result;
        }

        /// <summary>
        /// Same as INI "Keys
        /// </summary>
        private static List<string> GetKeys(string iniFile, string category)
        {
            // Called with a section and a null key, the API returns that section's key names in
            // the same '\0'-separated form, trimmed the same way as in GetCategories.
            string returnString = new string(' ', 32768);
            GetPrivateProfileString(category, null, null, returnString, 32768, iniFile);

            List<string> result = new List<string>(returnString.Split('\0'));
            result.RemoveRange(result.Count - 2, 2);
            return result;
        }

        /// <summary>
        /// Gets ini file value
        /// </summary>
        private static string GetIniFileString(string iniFile, string category, string key, string defaultValue)
        {
            // The value is the text before the first '\0'. If the key is absent, defaultValue is
            // returned, and values longer than the buffer are cut off.
            string returnString = new string(' ', 1024);
            GetPrivateProfileString(category, key, defaultValue, returnString, 1024, iniFile);
            return returnString.Split('\0')[0];
        }
      #endregion 

        private void SchedulerForma_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so the form sees Escape before the focused control does.
            if (e.KeyData == Keys.Escape)
            {
                (sender as Form).Close();
            }
        }

        private void lvScheduler_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character code 127 is the ASCII DEL character. It removes the selected entries the
            // same way btnRemove_Click does.
            if (e.KeyChar == 127)
            {
                ListView.SelectedIndexCollection one = lvScheduler.SelectedIndices;
                int i = 0;
                while (i < one.Count)
                {
                    ListScheduler.RemoveAt(one[i]);
                    lvScheduler.Items.RemoveAt(one[i]);
                    one = lvScheduler.SelectedIndices;
                    i--;
                    i++;
                }
            }
        }
        /// <summary>
        /// With KeyPreview on, this form-level handler runs before lvScheduler_KeyPress for the
        /// same key. The list view handler then finds the selection already empty.
        /// </summary>
        private void SchedulerForma_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 127)
            {
                ListView.SelectedIndexCollection one = lvScheduler.SelectedIndices;
                int i = 0;
                while (i < one.Count)
                {
                    ListScheduler.RemoveAt(one[i]);
                    lvScheduler.Items.RemoveAt(one[i]);
                    one = lvScheduler.SelectedIndices;
                    i--;
                    i++;
                }
            }
        }

        /// <summary>
        /// Repeating and a fixed date exclude each other, so checking the toggle enables the repeat
        /// choice and disables the date picker, which btnAdd_Click's branch mirrors.
        /// </summary>
        private void cbRepeating_CheckedChanged(object sender, EventArgs e)
        {
            cmbRepeating.Enabled = cbRepeating.Checked;
            datePicker.Enabled = !cbRepeating.Checked;
        }

    }
}
