/*
 * Saves the whole project to an INI file, one key per WritePrivateProfileString call. It walks the
 * timeline tabs and writes each object's settings under numbered Object sections. It then writes
 * the font panel, the scheduler entries, a Multidisplay section when more than one device address
 * is set, and the sequencer lists when sequencer mode is on. It ends with the table written by
 * UpamtiAPTabeluuINIFajl. The progress form's label and bar are reset at the start of each phase
 * and advanced once per item. Saving also changes state: LoopAfterWipe is cleared on any object
 * that does not directly follow a Prelaz.
 */
using Gif.Components;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using Timer = System.Windows.Forms.Timer;
using Microsoft.Office.Interop.Excel;


namespace DisplayStudio2011
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Every value goes straight to iniFile through the Win32 profile API, so a section and key
        /// written twice keeps only the last value. Sections come in a fixed order: Lists and
        /// Object, Fonts and FontObject, Scheduler and Schedule, Multidisplay, SequencerLists and
        /// SequencerObject, then whatever UpamtiAPTabeluuINIFajl adds.
        /// </summary>
        private void WriteProjectToIniFile(string iniFile)
        {
            int i, j;
            // Running section number shared by all lists, so Object sections are numbered
            // continuously across tabs. For example, tabs holding 3 and 2 objects give
            // Object0–Object2 and then Object3–Object4, and only the PanelsOnList counts tell
            // which list each one belongs to.
            int iDodatak = 0;
            // The object written just before the current one in the same list, used to check
            // whether a LoopAfterWipe flag is allowed.
            DisplejObjekat prethodni = null;

            // Each tab page is one list, and its count and names go into the Lists section ahead
            // of any Object section.
            WritePrivateProfileString("Lists", "NumberOfLists", tabControlTimeline.TabPages.Count.ToString(), iniFile);
            for (i = 0; i < tabControlTimeline.TabPages.Count; i++)
            {
                // The first control of every tab page is assumed to be the FlowLayoutPanel holding
                // the list's objects. Any other control type there makes the cast throw.
                FlowLayoutPanel flpList = (FlowLayoutPanel)tabControlTimeline.TabPages[i].Controls[0];
                WritePrivateProfileString("Lists", "PanelsOnList" + i.ToString(), flpList.Controls.Count.ToString(), iniFile);
                WritePrivateProfileString("Lists", "NameOfList" + i.ToString(), tabControlTimeline.TabPages[i].Text, iniFile);

                // For each list, the label shows the 1-based list number, and the bar restarts at
                // 0 with its maximum set to that list's object count.
                PromeniLabelu(opensaveprojectprogress.labelStatus, sWritingProjectList + " " + (i + 1).ToString());
                PromeniProgresbar(opensaveprojectprogress.pbProgress, 0);
                PromeniProgresbarMaximum(opensaveprojectprogress.pbProgress, flpList.Controls.Count);

                // Reset per list, so the first object of a list is never compared with the last
                // object of the previous list.
                prethodni = null;
                for (j = 0; j < flpList.Controls.Count; j++)
                {
                    DisplejObjekat dOb = (DisplejObjekat)flpList.Controls[j];

                    // LoopAfterWipe survives only on an object placed directly after a Prelaz
                    // object in the same list. The flag is cleared on the object itself, not just
                    // in the file. Example: in [Prelaz, Animacija(true), Tekst(true)] the
                    // Animacija keeps true, while the Tekst is cleared because its predecessor is
                    // an Animacija.
                    if (dOb.LoopAfterWipe)
                    {
                        if (j == 0)
                        {
                            dOb.LoopAfterWipe = false;
                        }
                        if (prethodni != null)
                            if (prethodni.TipElementa != "Prelaz")
                            {
                                dOb.LoopAfterWipe = false;
                            }
                    }

                    // Type, Name and Duration are written for every object. The branches below add
                    // keys by type, and an unmatched type gets only these and MediaFile.
                    WritePrivateProfileString("Object" + iDodatak.ToString(), "Type", dOb.TipElementa, iniFile);
                    WritePrivateProfileString("Object" + iDodatak.ToString(), "Name", dOb.Ime.Text, iniFile);
                    WritePrivateProfileString("Object" + iDodatak.ToString(), "Duration", dOb.Trajanje.Text, iniFile);
                    // Prelaz objects also store their frame rate and the index of the built-in
                    // wipe.
                    if (dOb.TipElementa == "Prelaz")
                    {
                        WritePrivateProfileString("Object" + iDodatak.ToString(), "FrameRate", dOb.FrameRate.ToString(), iniFile);
                        WritePrivateProfileString("Object" + iDodatak.ToString(), "EmbeddedWipe", dOb.IndeksUgradjenogPrelaza.ToString(), iniFile);
                    }
                    // Animacija stores FrameRate, Freeze and Loop. LoopAfterWipe is written as Yes
                    // or No after the clearing step above has run.
                    if (dOb.TipElementa == "Animacija")
                    {
                        WritePrivateProfileString("Object" + iDodatak.ToString(), "FrameRate", dOb.FrameRate.ToString(), iniFile);
                        WritePrivateProfileString("Object" + iDodatak.ToString(), "Freeze", dOb.Freeze.ToString(), iniFile);
                        WritePrivateProfileString("Object" + iDodatak.ToString(), "Loop", dOb.Loop.ToString(), iniFile);
                        if (dOb.LoopAfterWipe)
                            WritePrivateProfileString("Object" + iDodatak.ToString(), "LoopAfterWipe", "Yes", iniFile);
                        else
                            WritePrivateProfileString("Object" + iDodatak.ToString(), "LoopAfterWipe", "No", iniFile);
                    }
                    // Slika stores only Freeze and Loop, with no LoopAfterWipe key.
                    if (dOb.TipElementa == "Slika")
                    {
                        WritePrivateProfileString("Object" + iDodatak.ToString(), "Freeze", dOb.Freeze.ToString(), iniFile);
                        WritePrivateProfileString("Object" + iDodatak.ToString(), "Loop", dOb.Loop.ToString(), iniFile);
                    }
                    if (dOb.TipElementa == "Tekst")
                    {
                        WritePrivateProfileString("Object" + iDodatak.ToString(), "Freeze", dOb.Freeze.ToString(), iniFile);
                        WritePrivateProfileString("Object" + iDodatak.ToString(), "Loop", dOb.Loop.ToString(), iniFile);
                        if (dOb.LoopAfterWipe)
                            WritePrivateProfileString("Object" + iDodatak.ToString(), "LoopAfterWipe", "Yes", iniFile);
                        else
                            WritePrivateProfileString("Object" + iDodatak.ToString(), "LoopAfterWipe", "No", iniFile);
                        // For a Tekst object, each entry in Textobjects gets its own keys,
                        // suffixed with its index k (TypeofObject0, Y0, Color0, …).
                        // NumberofObjects records how many suffixes exist.
                        WritePrivateProfileString("Object" + iDodatak.ToString(), "TypeofText", "Tekst", iniFile);
                        WritePrivateProfileString("Object" + iDodatak.ToString(), "NumberofObjects", dOb.Textobjects.Count.ToString(), iniFile);
                        for (int k = 0; k < dOb.Textobjects.Count; k++)
                        {
                            WritePrivateProfileString("Object" + iDodatak.ToString(), "TypeofObject" + k.ToString(), dOb.Textobjects[k].Tip, iniFile);
                            WritePrivateProfileString("Object" + iDodatak.ToString(), "Y" + k.ToString(), dOb.Textobjects[k].Ypoz.ToString(), iniFile);
                            // The Color key depends on the display type. Grayscale stores one
                            // intensity, RGB stores three components joined by commas as "r,g,b",
                            // and any other display type writes no Color key.
                            if (tipdispleja == TipDispleja.Grayscale)
                                WritePrivateProfileString("Object" + iDodatak.ToString(), "Color" + k.ToString(), dOb.Textobjects[k].Intenzitet.ToString(), iniFile);
                            else if (tipdispleja == TipDispleja.RGB)
                                WritePrivateProfileString("Object" + iDodatak.ToString(), "Color" + k.ToString(), dOb.Textobjects[k].BojaObjekta[0].ToString() + "," + dOb.Textobjects[k].BojaObjekta[1].ToString() + "," + dOb.Textobjects[k].BojaObjekta[2].ToString(), iniFile);
                            // A HorizontalLine entry gets only its type, Y and colour. Every other
                            // entry also gets font, text, position, size, rolling and blinking
                            // keys.
                            if (dOb.Textobjects[k].Tip != "HorizontalLine")
                            {
                                WritePrivateProfileString("Object" + iDodatak.ToString(), "FontIndex" + k.ToString(), dOb.Textobjects[k].FontIndex.ToString(), iniFile);

                                // Leading and trailing spaces are counted on a trimmed copy, and a
                                // key is written only when there is at least one. Example: " AB  "
                                // has length 5. TrimStart leaves "AB  " (length 4), so BlancoStart
                                // is 1. TrimEnd then leaves "AB" (length 2), so BlancoEnd is 2.
                                string sTmp = dOb.Textobjects[k].Text;
                                if (sTmp.StartsWith(" "))
                                {
                                    int iLen = sTmp.Length;
                                    char[] cBlanko = new char[1];
                                    cBlanko[0] = ' ';
                                    sTmp = sTmp.TrimStart(cBlanko);
                                    iLen -= sTmp.Length;
                                    WritePrivateProfileString("Object" + iDodatak.ToString(), "BlancoStart" + k.ToString(), iLen.ToString(), iniFile);
                                }
                                // This check runs on the copy already stripped at the start. A
                                // string made only of spaces is therefore emptied by TrimStart and
                                // gets a BlancoStart count but no BlancoEnd key.
                                if (sTmp.EndsWith(" "))
                                {
                                    int iLen = sTmp.Length;
                                    char[] cBlanko = new char[1];
                                    cBlanko[0] = ' ';
                                    sTmp = sTmp.TrimEnd(cBlanko);
                                    iLen -= sTmp.Length;
                                    WritePrivateProfileString("Object" + iDodatak.ToString(), "BlancoEnd" + k.ToString(), iLen.ToString(), iniFile);
                                }

                                // The Text key takes the entry's Text property, not the trimmed
                                // sTmp copy.
                                WritePrivateProfileString("Object" + iDodatak.ToString(), "Text" + k.ToString(), dOb.Textobjects[k].Text, iniFile);
                                WritePrivateProfileString("Object" + iDodatak.ToString(), "Zoom" + k.ToString(), dOb.Textobjects[k].Zoom.ToString(), iniFile);
                                WritePrivateProfileString("Object" + iDodatak.ToString(), "X" + k.ToString(), dOb.Textobjects[k].Xpoz.ToString(), iniFile);
                                WritePrivateProfileString("Object" + iDodatak.ToString(), "TextWidth" + k.ToString(), dOb.Textobjects[k].SirinaTeksta.ToString(), iniFile);
                                WritePrivateProfileString("Object" + iDodatak.ToString(), "TextHeight" + k.ToString(), dOb.Textobjects[k].VisinaTeksta.ToString(), iniFile);

                                // RollingSpeed, RollingType and RollAndStop are written only when
                                // RollingText is Yes. A No leaves just that one key for this
                                // entry.
                                if (dOb.Textobjects[k].RollingText)
                                {
                                    WritePrivateProfileString("Object" + iDodatak.ToString(), "RollingText" + k.ToString(), "Yes", iniFile);
                                    WritePrivateProfileString("Object" + iDodatak.ToString(), "RollingSpeed" + k.ToString(), dOb.Textobjects[k].RollingSpeed.ToString(), iniFile);
                                    WritePrivateProfileString("Object" + iDodatak.ToString(), "RollingType" + k.ToString(), dOb.Textobjects[k].RollingType.ToString(), iniFile);
                                    if (dOb.Textobjects[k].RollAndStop)
                                        WritePrivateProfileString("Object" + iDodatak.ToString(), "RollAndStop" + k.ToString(), "Yes", iniFile);
                                    else
                                        WritePrivateProfileString("Object" + iDodatak.ToString(), "RollAndStop" + k.ToString(), "No", iniFile);

                                }
                                else
                                {
                                    WritePrivateProfileString("Object" + iDodatak.ToString(), "RollingText" + k.ToString(), "No", iniFile);
                                }

                                if (dOb.Textobjects[k].Blinking)
                                {
                                    WritePrivateProfileString("Object" + iDodatak.ToString(), "Blinking" + k.ToString(), "Yes", iniFile);
                                }
                                else
                                {
                                    WritePrivateProfileString("Object" + iDodatak.ToString(), "Blinking" + k.ToString(), "No", iniFile);
                                }




                                // FontIndex is used as a position in flpFonts.Controls, so it must
                                // be a valid index into the font panel at save time, or this
                                // lookup throws.
                                DisplejObjekat dOt = (DisplejObjekat)flpFonts.Controls[dOb.Textobjects[k].FontIndex];
                                //ostavljen samo font file bez foldera radi zemlje uvoznice, odnosno nazad prvo vracala folder u koji je spremila projekt da bi mogla uzeti fontove, sada ostaje
                                // vrati samo ime fonta bez foldera, pa se prilikom ucitavanja projekta samo dodatno spoji njihov trenutan odabran folder sa imenom fonta
                                string sFontFile = dOt.FontFile.Substring(3, dOt.FontFile.Length - 7);

                                // The substring drops the first three and last four characters of
                                // FontFile. For a 14-character value it keeps characters 3 to 9.
                                // FontFile must be at least 7 characters long, or Substring
                                // throws.
                                WritePrivateProfileString("Object" + iDodatak.ToString(), "FontFile" + k.ToString(), sFontFile, iniFile);
                            }
                        }
                        // Besides the per-entry settings, the Tekst object has its own unsuffixed
                        // RollingText, Blinking and TextWidth keys. RollingSpeed and RollingType
                        // are written only when RollingText is Yes.
                        if (dOb.RollingText)
                        {
                            WritePrivateProfileString("Object" + iDodatak.ToString(), "RollingText", "Yes", iniFile);
                            WritePrivateProfileString("Object" + iDodatak.ToString(), "RollingSpeed", dOb.RollingSpeed.ToString(), iniFile);
                            WritePrivateProfileString("Object" + iDodatak.ToString(), "RollingType", dOb.RollingType.ToString(), iniFile);
                        }
                        else
                        {
                            WritePrivateProfileString("Object" + iDodatak.ToString(), "RollingText", "No", iniFile);
                        }
                        if (dOb.Blinking)
                        {
                            WritePrivateProfileString("Object" + iDodatak.ToString(), "Blinking", "Yes", iniFile);
                        }
                        else
                        {
                            WritePrivateProfileString("Object" + iDodatak.ToString(), "Blinking", "No", iniFile);
                        }
                        WritePrivateProfileString("Object" + iDodatak.ToString(), "TextWidth", dOb.SirinaTeksta.ToString(), iniFile);
                    }
                    // MediaFile is written for every object type. Bumping iDodatak afterwards
                    // gives the next object, including one on the next list, a fresh section.
                    WritePrivateProfileString("Object" + iDodatak.ToString(), "MediaFile", dOb.MediaFile, iniFile);
                    iDodatak++;
                    // Remembered for the LoopAfterWipe check on the next object, after any
                    // clearing applied to this one.
                    prethodni = dOb;
                    PromeniProgresbar(opensaveprojectprogress.pbProgress, j + 1);
                }
            }

            // The font phase restarts section numbering at FontObject0 and follows the panel's
            // control order. That is the order FontIndex values refer to.
            WritePrivateProfileString("Fonts", "NumberOfFonts", flpFonts.Controls.Count.ToString(), iniFile);
            iDodatak = 0;

            PromeniLabelu(opensaveprojectprogress.labelStatus, sWritingProjectFonts);
            PromeniProgresbar(opensaveprojectprogress.pbProgress, 0);
            PromeniProgresbarMaximum(opensaveprojectprogress.pbProgress, flpFonts.Controls.Count);

            for (i = 0; i < flpFonts.Controls.Count; i++)
            {
                DisplejObjekat dOf = (DisplejObjekat)flpFonts.Controls[i];

                WritePrivateProfileString("FontObject" + iDodatak.ToString(), "Name", dOf.Ime.Text, iniFile);
                //ostavljen samo font file bez foldera radi zemlje uvoznice, odnosno nazad prvo vracala folder u koji je spremila projekt da bi mogla uzeti fontove, sada ostaje
                // vrati samo ime fonta bez foldera, pa se prilikom ucitavanja projekta samo dodatno spoji njihov trenutan odabran folder sa imenom fonta
                string sFontFile = dOf.FontFile.Substring(3, dOf.FontFile.Length - 7);
                // The same three-leading, four-trailing character cut as for the per-entry
                // FontFile keys, with the same minimum length of 7.
                WritePrivateProfileString("FontObject" + iDodatak.ToString(), "File", sFontFile, iniFile);
                iDodatak++;

                PromeniProgresbar(opensaveprojectprogress.pbProgress, i + 1);
            }

            // One Schedule section per scheduler entry, indexed directly by its position in
            // ListScheduler.
            WritePrivateProfileString("Scheduler", "Number", ListScheduler.Count.ToString(), iniFile);
            PromeniLabelu(opensaveprojectprogress.labelStatus, sWritingProjectScheduler);
            PromeniProgresbar(opensaveprojectprogress.pbProgress, 0);
            PromeniProgresbarMaximum(opensaveprojectprogress.pbProgress, ListScheduler.Count);

            for (i = 0; i < ListScheduler.Count; i++)
            {
                WritePrivateProfileString("Schedule" + i.ToString(), "List", ListScheduler[i].List.ToString(), iniFile);
                WritePrivateProfileString("Schedule" + i.ToString(), "ListName", ListScheduler[i].Imeliste, iniFile);
                // Only the first true flag in this chain is saved. An entry with both Weekends and
                // Mondays set is stored as "Weekends". When no flag is set, the entry is treated
                // as a one-off date and gets separate Day, Month and Year keys instead of Date.
                if (ListScheduler[i].Everyday == true)
                    WritePrivateProfileString("Schedule" + i.ToString(), "Date", "Every Day", iniFile);
                else if (ListScheduler[i].Weekends == true)
                    WritePrivateProfileString("Schedule" + i.ToString(), "Date", "Weekends", iniFile);
                else if (ListScheduler[i].Workdays == true)
                    WritePrivateProfileString("Schedule" + i.ToString(), "Date", "Workdays", iniFile);
                else if (ListScheduler[i].Mondays == true)
                    WritePrivateProfileString("Schedule" + i.ToString(), "Date", "Mondays", iniFile);
                else if (ListScheduler[i].Tuesdays == true)
                    WritePrivateProfileString("Schedule" + i.ToString(), "Date", "Tuesdays", iniFile);
                else if (ListScheduler[i].Wednesdays == true)
                    WritePrivateProfileString("Schedule" + i.ToString(), "Date", "Wednesdays", iniFile);
                else if (ListScheduler[i].Thursdays == true)
                    WritePrivateProfileString("Schedule" + i.ToString(), "Date", "Thursdays", iniFile);
                else if (ListScheduler[i].Fridays == true)
                    WritePrivateProfileString("Schedule" + i.ToString(), "Date", "Fridays", iniFile);
                else if (ListScheduler[i].Saturdays == true)
                    WritePrivateProfileString("Schedule" + i.ToString(), "Date", "Saturdays", iniFile);
                else if (ListScheduler[i].Sundays == true)
                    WritePrivateProfileString("Schedule" + i.ToString(), "Date", "Sundays", iniFile);
                else
                {
                    WritePrivateProfileString("Schedule" + i.ToString(), "Day", ListScheduler[i].Date.Day.ToString(), iniFile);
                    WritePrivateProfileString("Schedule" + i.ToString(), "Month", ListScheduler[i].Date.Month.ToString(), iniFile);
                    WritePrivateProfileString("Schedule" + i.ToString(), "Year", ListScheduler[i].Date.Year.ToString(), iniFile);
                }

                // Time of day and Method are written for every schedule entry, whether it recurs
                // or falls on a single date.
                WritePrivateProfileString("Schedule" + i.ToString(), "Hour", ListScheduler[i].Time.Hour.ToString(), iniFile);
                WritePrivateProfileString("Schedule" + i.ToString(), "Minute", ListScheduler[i].Time.Minute.ToString(), iniFile);
                WritePrivateProfileString("Schedule" + i.ToString(), "Second", ListScheduler[i].Time.Second.ToString(), iniFile);
                WritePrivateProfileString("Schedule" + i.ToString(), "Method", ListScheduler[i].Method.ToString(), iniFile);

                PromeniProgresbar(opensaveprojectprogress.pbProgress, i + 1);
            }

            // A single device address writes no Multidisplay section at all. With two or more, the
            // count, grid dimensions and each address go in as IPAddress0, IPAddress1, and so on.
            if (sDeviceIPaddresses.Length > 1)
            {
                WritePrivateProfileString("Multidisplay", "Number", sDeviceIPaddresses.Length.ToString(), iniFile);
                WritePrivateProfileString("Multidisplay", "NumberVertical", iNumofVerticalDisplays.ToString(), iniFile);
                WritePrivateProfileString("Multidisplay", "NumberHorizontal", iNumofHorizontalDisplays.ToString(), iniFile);
                for (i = 0; i < sDeviceIPaddresses.Length; i++)
                {
                    WritePrivateProfileString("Multidisplay", "IPAddress" + i.ToString(), sDeviceIPaddresses[i], iniFile);
                }
            }
            // Sequencer lists are saved only in sequencer mode. They mirror the Lists layout under
            // SequencerLists, with their own SequencerObject numbering that restarts at 0 and runs
            // across all sequencer tabs.
            if (bSekvencerMod == true)
            {
                iDodatak = 0;
                WritePrivateProfileString("SequencerLists", "ConfigurationName", sSekvencerKonfiguracijaIme, iniFile);
                WritePrivateProfileString("SequencerLists", "NumberOfLists", tabControlSekvencer.TabPages.Count.ToString(), iniFile);
                for (i = 0; i < tabControlSekvencer.TabPages.Count; i++)
                {
                    FlowLayoutPanel flpList = (FlowLayoutPanel)tabControlSekvencer.TabPages[i].Controls[0];
                    WritePrivateProfileString("SequencerLists", "PanelsOnList" + i.ToString(), flpList.Controls.Count.ToString(), iniFile);
                    WritePrivateProfileString("SequencerLists", "NameOfList" + i.ToString(), tabControlSekvencer.TabPages[i].Text, iniFile);

                    PromeniLabelu(opensaveprojectprogress.labelStatus, sWritingProjectSequencerList + " " + (i + 1).ToString());
                    PromeniProgresbar(opensaveprojectprogress.pbProgress, 0);
                    PromeniProgresbarMaximum(opensaveprojectprogress.pbProgress, flpList.Controls.Count);
                    for (j = 0; j < flpList.Controls.Count; j++)
                    {
                        DisplejObjekat dOb = (DisplejObjekat)flpList.Controls[j];

                        // Sep.Podprogram is used as an index into listaPodprogrami, and its name,
                        // not the index, is stored, so it must be in range when saving.
                        WritePrivateProfileString("SequencerObject" + iDodatak.ToString(), "SubroutineName", listaPodprogrami[dOb.Sep.Podprogram].Ime, iniFile);
                        WritePrivateProfileString("SequencerObject" + iDodatak.ToString(), "Duration", dOb.Trajanje.Text, iniFile);
                        for (int k = 0; k < dOb.Sep.Parametri.Length; k++)
                        {
                            // Negative parameter values are skipped, so the P keys can have gaps.
                            // Example: parameters {5, -1, 7} write only P0=5 and P2=7.
                            if (dOb.Sep.Parametri[k] >= 0)
                                WritePrivateProfileString("SequencerObject" + iDodatak.ToString(), "P" + k.ToString(), dOb.Sep.Parametri[k].ToString(), iniFile);
                        }
                        iDodatak++;
                        PromeniProgresbar(opensaveprojectprogress.pbProgress, j + 1);
                    }
                }
            }



            // PripremiAktivniPaneliTabelu runs only when bPrvoPokretanje is set, before the table
            // is written.
            if (bPrvoPokretanje)
            {
                PripremiAktivniPaneliTabelu();
            }

            // Called on every save, after all other sections, and writes to the same iniFile.
            UpamtiAPTabeluuINIFajl(iniFile);

        }
    }
}
