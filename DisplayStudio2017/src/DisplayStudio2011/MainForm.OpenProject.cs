/*
 * Rebuilds the whole project in the form from an INI file, in a fixed order: list counts and names
 * from the Lists section, font entries into flpFonts, then one timeline tab per list filled with
 * display objects from consecutively numbered Object sections, then scheduler entries, then, when
 * SequencerLists names a configuration, the sequencer tabs and their effects. Fonts come first
 * because text objects resolve their font by position among the flpFonts controls. Counters
 * iBrojac, iBrojacListi and brojacFontova are shared across phases and decide control names,
 * target tab pages and section numbers. Progress is reported through PromeniLabelu and
 * PromeniProgresbar on the progress dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.TreeListView;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Imaging;
using Excel = Microsoft.Office.Interop.Excel;
using Gif.Components;
using System.IO;
using System.Drawing.Drawing2D;
using AviFile;
using Expr;


namespace DisplayStudio2011
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Reads everything from iniFile with GetKeys and GetIniFileString and adds controls to the
        /// form as it goes. Any int.Parse of a non-numeric value, an unparsable colour or an
        /// impossible schedule date throws and stops the load partway, leaving whatever was already
        /// added in place.
        /// </summary>
        private void OpenProjectFromIni(string iniFile)
        {
            // Both list counters restart here; iBrojacListi must track the loop's list index
            // because tab pages are later looked up by it.
            iBrojacListi = 0;
            iBrojacSekvencerListi = 0;

            // Default value passed to every GetIniFileString call; the sequencer parameter loop
            // compares against it to tell a missing key from a present one.
            string potencijalnapromenljiva = "???";

            // iBrojac numbers the control names of fonts and display objects and restarts at zero
            // for each load.
            iBrojac = 0;
            int iBrLista = 0;
            int ukupnoobjekata = 0;
            int iBrojFontova = 0;
            int brojacFontova = 0;


            GetCategories(iniFile);

            
            // NumberOfLists is picked out by scanning the section's key names; if the key is
            // absent the count stays 0 and no list is loaded.
            List<string> kljucevi = GetKeys(iniFile, "Lists");
            foreach (string kljuc in kljucevi)
            {
                if (kljuc == "NumberOfLists")
                {
                    iBrLista = int.Parse(GetIniFileString(iniFile, "Lists", kljuc, potencijalnapromenljiva));
                }
            }


            // brobjekata[i] holds how many Object sections belong to list i and imenaLista[i] its
            // tab caption, both indexed 0 to iBrLista - 1.
            int[] brobjekata = new int[iBrLista];
            string[] imenaLista = new string[iBrLista];

            // postavi default imena svih lista
            for (int i = 0; i < iBrLista; i++)
            {
                // Defaults for lists with no NameOfList key: index 0 gives "Main List", index 2
                // gives "List 3".
                if (i != 0)
                {
                    imenaLista[i] = "List " + (i + 1).ToString();
                }
                else
                {
                    imenaLista[i] = "Main List";
                }
            }

            // For every list index the whole key list is rescanned for PanelsOnListN and
            // NameOfListN; a list without a PanelsOnListN key keeps 0 objects.
            for (int i = 0; i < iBrLista; i++)
            {
                foreach (string kljuc in kljucevi)
                {
                    if (kljuc == "PanelsOnList" + i.ToString())
                    {
                        brobjekata[i] = int.Parse(GetIniFileString(iniFile, "Lists", kljuc, potencijalnapromenljiva));
                    }
                    if (kljuc == "NameOfList" + i.ToString())
                    {
                        imenaLista[i] = GetIniFileString(iniFile, "Lists", kljuc, potencijalnapromenljiva);
                    }
                }
            }

            // saberi objekte na svim listama
            for (int i = 0; i < iBrLista; i++)
            {
                ukupnoobjekata += brobjekata[i];
            }

            //postavi najpre fontove pre objekata jer nam trebaju u tekstualnim objektima kao font views
            kljucevi = GetKeys(iniFile, "Fonts");
            // NumberOfFonts is found the same way; without it no fonts are added, and text objects
            // then survive only through HorizontalLine sub-objects or an empty sub-object list.
            foreach (string kljuc in kljucevi)
            {
                if (kljuc == "NumberOfFonts")
                {
                    iBrojFontova = int.Parse(GetIniFileString(iniFile, "Fonts", kljuc, potencijalnapromenljiva));
                }
            }


            // The font phase progress runs one step per declared font, including fonts whose file
            // is not found.
            PromeniLabelu(opensaveprojectprogress.labelStatus, sAddingFontList);
            PromeniProgresbar(opensaveprojectprogress.pbProgress, 0);
            PromeniProgresbarMaximum(opensaveprojectprogress.pbProgress, iBrojFontova);


            // iFontEncodingsFlpFonts is kept parallel to flpFonts.Controls: one encoding is
            // appended for each font control added below.
            iFontEncodingsFlpFonts.Clear();

            for (int n = 0; n < iBrojFontova; n++)
            {
                // Font sections are FontObject0, FontObject1 and so on, addressed by
                // brojacFontova, which advances for every declared font whether or not it is
                // added.
                kljucevi = GetKeys(iniFile, "FontObject" + brojacFontova.ToString());

                DisplejObjekat newitem = new DisplejObjekat();
                string fajl = "";
                foreach (string kljuc in kljucevi)
                {
                    if (kljuc == "Name")
                    {
                        newitem.Ime.Text = GetIniFileString(iniFile, "FontObject" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva);
                    }
                    if (kljuc == "File")
                    {
                        fajl = GetIniFileString(iniFile, "FontObject" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva);
                    }
                }

                bool postojiFont = false;
                // fajloviFontovi and iFontEncodings are used as parallel arrays indexed by j. The
                // stored File value is compared with each name after dropping its first 3 and last
                // 4 characters, so a 12-character name compares on its characters 3 to 7. The loop
                // does not stop at a match, so the last matching entry wins; a name shorter than 7
                // characters makes Substring throw.
                for (int j = 0; j < fajloviFontovi.Length; j++)
                {
                    if (fajl == fajloviFontovi[j].Name.Substring(3, fajloviFontovi[j].Name.Length - 7))
                    {
                        postojiFont = true;
                        newitem.FontFile = fajloviFontovi[j].Name;
                        newitem.FontEncoding = iFontEncodings[j];
                        newitem.FontIndex = j;
                    }
                }

                // A font with no matching file is skipped entirely: no control, no encoding entry,
                // and iBrojac does not advance.
                if (postojiFont == true)
                {
                    // iBrojac is used before it is incremented, so font controls are named
                    // Objekat0, Objekat1 and so on.
                    newitem.Name = "Objekat" + iBrojac;  //pridavanje svakom objektu ime, kako bih mogao da ga adresiram kada me zatreba

                    //pravljenje dogadjaja za novi objekat
                    newitem.AllowDrop = true;

                    // The same click, double-click and move handlers go on the tile and on each of
                    // its child controls, so a click anywhere on the tile reaches these handlers.
                    newitem.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
                    newitem.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
                    newitem.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);

                    newitem.form1 = this;

                    //pridodavanje child controla objekata mouse eventima
                    newitem.Slika.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
                    newitem.Ime.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
                    newitem.Trajanje.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
                    newitem.panelPodloga.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);

                    newitem.Slika.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
                    newitem.Ime.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
                    newitem.Trajanje.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
                    newitem.panelPodloga.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);

                    newitem.Slika.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
                    newitem.Ime.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
                    newitem.Trajanje.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
                    newitem.panelPodloga.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);

                    // Font tiles use cmsFont as their menu, while timeline objects below use
                    // cmsDO.
                    newitem.ContextMenuStrip = cmsFont;
                    newitem.DragEnter += new DragEventHandler(displejobjekat_DragEnter);
                    newitem.DragDrop += new DragEventHandler(displejobjekat_DragDrop);

                    newitem.TipElementa = "Font";


                    // Type icons come from fixed indexes of IListTipMedija: 2 for fonts here, and
                    // below 0 for animations, 1 for images, 4 for plain text and 3 for
                    // transitions.
                    newitem.pbTipMedija.BackgroundImage = newitem.IListTipMedija.Images[2];
                    newitem.Slika.BackgroundImage = ilSlike.Images[0];
                    newitem.Trajanje.Text = "";

                    // The position in flpFonts.Controls becomes the font index that text
                    // sub-objects later store in FontIndex.
                    flpFonts.Controls.Add(newitem);
                    iFontEncodingsFlpFonts.Add(newitem.FontEncoding);


                    iBrojac++;
                }

                brojacFontova++;



                // Progress is set to n + 1, so it reaches the maximum iBrojFontova after the last
                // declared font.
                PromeniProgresbar(opensaveprojectprogress.pbProgress, n + 1);
            }

            // brojacFontova is reused from here as the Object section counter. It is not reset per
            // list, so sections run on across lists: with 3 objects on list 0 and 2 on list 1,
            // list 0 reads Object0 to Object2 and list 1 reads Object3 and Object4.
            brojacFontova = 0;


            for (int brList = 0; brList < iBrLista; brList++)
            {

                // Each list gets its own progress pass, ranged from 0 to its declared object
                // count.
                PromeniLabelu(opensaveprojectprogress.labelStatus, sAddingProjectList + " " + (brList + 1).ToString());
                PromeniProgresbar(opensaveprojectprogress.pbProgress, 0);
                PromeniProgresbarMaximum(opensaveprojectprogress.pbProgress, brobjekata[brList]);




                // Only lists after the first get a new tab page and panel; list 0 reuses the
                // existing first page, whose caption is just renamed.
                if (brList != 0)
                {
                    // iBrojacListi rises in step with brList, so after this it equals brList and
                    // names the new page tbN and its panel flpN.
                    iBrojacListi++;

                    //------------------------------------------------------------------
                    //pravimo novi tab page za svaku listu osim za glavnu
                    TabPage naredbiTab = new TabPage("List");
                    naredbiTab.BackColor = Color.Transparent;
                    naredbiTab.AllowDrop = true;
                    naredbiTab.Location = new Point(4, 22);
                    naredbiTab.Name = "tb" + iBrojacListi;
                    naredbiTab.Padding = new Padding(3);
                    naredbiTab.Size = new Size(973, 157);
                    naredbiTab.TabIndex = 0;
                    naredbiTab.UseVisualStyleBackColor = true;
                    naredbiTab.Text = imenaLista[brList];

                    //------------------------------------------------------------------
                    //pravimo novi flowlayoutpanel za  vremensku liniju za svaki tab page
                    FlowLayoutPanel panelDisplayNaredbe = new FlowLayoutPanel();
                    panelDisplayNaredbe.BackColor = Color.Transparent;
                    panelDisplayNaredbe.AllowDrop = true;
                    panelDisplayNaredbe.AutoScroll = true;
                    panelDisplayNaredbe.AutoSize = false;
                    panelDisplayNaredbe.Dock = DockStyle.Fill;
                    panelDisplayNaredbe.Location = new Point(3, 3);
                    panelDisplayNaredbe.Name = "flp" + iBrojacListi;            //svaki panel ima svoje identifikaciono ime
                    panelDisplayNaredbe.Size = new Size(967, 151);
                    panelDisplayNaredbe.WrapContents = false;
                    // Mouse-down, drag and paint handlers and cmsFLP are attached so the new panel
                    // acts as a timeline drop target like the first one.
                    panelDisplayNaredbe.MouseDown += new MouseEventHandler(panelDestinationSignal_MouseDown);
                    panelDisplayNaredbe.DragDrop += new DragEventHandler(panelDestinationSignal_DragDrop);
                    panelDisplayNaredbe.DragEnter += new DragEventHandler(panelDestinationSignal_DragEnter);
                    panelDisplayNaredbe.Paint += new PaintEventHandler(flp_Paint);
                    panelDisplayNaredbe.ContextMenuStrip = cmsFLP;

                    //------------------------------------------------------------------
                    //ubacujem panel u naredbiTab
                    naredbiTab.Controls.Add(panelDisplayNaredbe);

                    //------------------------------------------------------------------
                    //ubacio sam novu naredbiTab u tab control koji predstavlja Time Line panel
                    tabControlTimeline.TabPages.Add(naredbiTab);

                    //------------------------------------------------------------------
                    //postavljam aktivnim novi naredbiTab
                    tabControlTimeline.SelectedIndex = tabControlTimeline.TabPages.Count - 1;

                }
                else
                {
                    // The first page is expected to exist already and to hold the main list's
                    // panel as its first control.
                    tabControlTimeline.TabPages[0].Text = imenaLista[0];
                }


                // ucitaj display objekte na dotičnoj listi
                // u ovom foru ne ubacujem odmah display objekte na vremensku liniju zbog sortiranja po Order promenljivoj
                List<DisplejObjekat> listaDO = new List<DisplejObjekat>();

                // Objects are collected in listaDO and added to the panel in one AddRange call
                // after this loop.
                for (int n = 0; n < brobjekata[brList]; n++)
                {
                    DisplejObjekat newitem = new DisplejObjekat();
                    string[] mediafajltekst = null;

                    // The section name uses the running counter, not n, so numbering continues
                    // from the previous list.
                    kljucevi = GetKeys(iniFile, "Object" + brojacFontova.ToString());

                    // First pass reads the keys shared by all types. Type must be known before the
                    // second pass, because that pass only honours the keys valid for the object's
                    // TipElementa.
                    foreach (string kljuc in kljucevi)
                    {
                        if (kljuc == "Type")
                        {
                            newitem.TipElementa = GetIniFileString(iniFile, "Object" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva);
                        }
                        if (kljuc == "Name")
                        {
                            newitem.Ime.Text = GetIniFileString(iniFile, "Object" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva);
                        }
                        if (kljuc == "Duration")
                        {
                            newitem.Trajanje.Text = GetIniFileString(iniFile, "Object" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva);
                        }
                        if (kljuc == "NumberofObjects")
                        {
                            int brojtekstobjekata = int.Parse(GetIniFileString(iniFile, "Object" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva));

                            // NumberofObjects creates that many empty sub-objects, later filled by
                            // index from TypeofObjectN, TextN, FontIndexN and similar keys; keys
                            // numbered at or above this count are ignored.
                            newitem.Textobjects = new List<DisplejObjekat.TextObject>();
                            for (int p = 0; p < brojtekstobjekata; p++)
                            {
                                DisplejObjekat.TextObject to = new DisplejObjekat.TextObject();
                                to.Text = "";
                                newitem.Textobjects.Add(to);
                            }

                        }
                    }

                    // Second pass over the same keys, filtered by type: Prelaz reads FrameRate and
                    // EmbeddedWipe, Animacija reads FrameRate, Freeze, Loop and LoopAfterWipe,
                    // Slika reads Freeze and Loop, Tekst reads its text settings, and MediaFile is
                    // read for every type.
                    foreach (string kljuc in kljucevi)
                    {
                        if (newitem.TipElementa == "Prelaz")
                        {
                            if (kljuc == "FrameRate")
                            {
                                newitem.FrameRate = int.Parse(GetIniFileString(iniFile, "Object" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva));
                            }
                            if (kljuc == "EmbeddedWipe")
                            {
                                newitem.IndeksUgradjenogPrelaza = int.Parse(GetIniFileString(iniFile, "Object" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva));
                            }
                        }

                        if (newitem.TipElementa == "Animacija")
                        {
                            if (kljuc == "FrameRate")
                            {
                                newitem.FrameRate = int.Parse(GetIniFileString(iniFile, "Object" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva));
                            }
                            if (kljuc == "Freeze")
                            {
                                newitem.Freeze = int.Parse(GetIniFileString(iniFile, "Object" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva));
                            }
                            if(kljuc == "Loop")
                            {
                                newitem.Loop = int.Parse(GetIniFileString(iniFile, "Object" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva));
                            }
                            if (kljuc == "LoopAfterWipe")
                            {
                                // Yes/No flags here and below: only the exact string "Yes" gives
                                // true; any other value, including "yes", gives false.
                                if (GetIniFileString(iniFile, "Object" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva) == "Yes")
                                {
                                    newitem.LoopAfterWipe = true;
                                }
                                else
                                {
                                    newitem.LoopAfterWipe = false;
                                }
                            }                            
                        }

                        if (newitem.TipElementa == "Slika")
                        {
                            if (kljuc == "Freeze")
                            {
                                newitem.Freeze = int.Parse(GetIniFileString(iniFile, "Object" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva));
                            }
                            if (kljuc == "Loop")
                            {
                                newitem.Loop = int.Parse(GetIniFileString(iniFile, "Object" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva));
                            }
                        }

                        if (newitem.TipElementa == "Tekst")
                        {
                            if (kljuc == "Freeze")
                            {
                                newitem.Freeze = int.Parse(GetIniFileString(iniFile, "Object" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva));
                            }
                            if (kljuc == "Loop")
                            {
                                newitem.Loop = int.Parse(GetIniFileString(iniFile, "Object" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva));
                            }
                            if (kljuc == "LoopAfterWipe")
                            {
                                if (GetIniFileString(iniFile, "Object" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva) == "Yes")
                                {
                                    newitem.LoopAfterWipe = true;
                                }
                                else
                                {
                                    newitem.LoopAfterWipe = false;
                                }
                            }
                            if (kljuc == "TypeofText")
                            {
                                newitem.TipTeksta = GetIniFileString(iniFile, "Object" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva);
                            }
                            if (kljuc == "TextWidth")
                            {
                                newitem.SirinaTeksta = int.Parse(GetIniFileString(iniFile, "Object" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva));
                            }
                            if (kljuc == "RollingText")
                            {
                                if (GetIniFileString(iniFile, "Object" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva) == "Yes")
                                {
                                    newitem.RollingText = true;
                                }
                                else
                                {
                                    newitem.RollingText = false;
                                }
                            }
                            if (kljuc == "RollingSpeed")
                            {
                                newitem.RollingSpeed = int.Parse(GetIniFileString(iniFile, "Object" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva));
                            }
                            if (kljuc == "RollingType")
                            {
                                newitem.RollingType = int.Parse(GetIniFileString(iniFile, "Object" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva));
                            }
                            if (kljuc == "Blinking")
                            {
                                if (GetIniFileString(iniFile, "Object" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva) == "Yes")
                                {
                                    newitem.Blinking = true;
                                }
                                else
                                {
                                    newitem.Blinking = false;
                                }
                            }
                        }

                        if (kljuc == "MediaFile")
                        {
                            newitem.MediaFile = GetIniFileString(iniFile, "Object" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva);
                        }
                    }

                    // Per sub-object pass: for each index ii the whole key list is scanned again
                    // for keys ending in ii. mediafajltekst[ii] keeps the font file name for
                    // matching later; it stays null when no FontFileN key exists, so that
                    // sub-object can match no font.
                    if (newitem.TipElementa == "Tekst")
                    {
                        mediafajltekst = new string[newitem.Textobjects.Count];

                        for (int ii = 0; ii < newitem.Textobjects.Count; ii++)
                        {
                            foreach (string kljuc in kljucevi)
                            {
                                //**************************ovde ne citam subcelije z_x**************************
                                if (kljuc == "TypeofObject" + ii.ToString())
                                {
                                    newitem.Textobjects[ii].Tip = GetIniFileString(iniFile, "Object" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva);
                                }
                                if (kljuc == "FontIndex" + ii.ToString())
                                {
                                    newitem.Textobjects[ii].FontIndex = int.Parse(GetIniFileString(iniFile, "Object" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva));
                                }
                                if (kljuc == "Text" + ii.ToString())
                                {
                                    newitem.Textobjects[ii].Text = GetIniFileString(iniFile, "Object" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva);
                                    // An empty text becomes a single space, so a sub-object never
                                    // keeps a zero-length text after its TextN key is read.
                                    if (newitem.Textobjects[ii].Text.Length == 0)
                                    {
                                        newitem.Textobjects[ii].Text = " ";
                                    }
                                }
                                // Padding is applied to whatever Text holds when this key is met,
                                // so it relies on TextN coming earlier in the key order; "AB" with
                                // BlancoStart 2 becomes "  AB", and BlancoEnd 1 then gives "  AB
                                // ".
                                if (kljuc == "BlancoStart" + ii.ToString())
                                {
                                    int blancostart = int.Parse(GetIniFileString(iniFile, "Object" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva));
                                    newitem.Textobjects[ii].Text = newitem.Textobjects[ii].Text.PadLeft(newitem.Textobjects[ii].Text.Length + blancostart, ' ');
                                }
                                if (kljuc == "BlancoEnd" + ii.ToString())
                                {
                                    int blancoend = int.Parse(GetIniFileString(iniFile, "Object" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva));
                                    newitem.Textobjects[ii].Text = newitem.Textobjects[ii].Text.PadRight(newitem.Textobjects[ii].Text.Length + blancoend, ' ');
                                }
                                if (kljuc == "Zoom" + ii.ToString())
                                {
                                    newitem.Textobjects[ii].Zoom = int.Parse(GetIniFileString(iniFile, "Object" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva));
                                }
                                if (kljuc == "X" + ii.ToString())
                                {
                                    newitem.Textobjects[ii].Xpoz = int.Parse(GetIniFileString(iniFile, "Object" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva));
                                }
                                if (kljuc == "Y" + ii.ToString())
                                {
                                    newitem.Textobjects[ii].Ypoz = int.Parse(GetIniFileString(iniFile, "Object" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva));
                                }
                                if (kljuc == "RollingText" + ii.ToString())
                                {
                                    if (GetIniFileString(iniFile, "Object" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva) == "Yes")
                                    {
                                        newitem.Textobjects[ii].RollingText = true;
                                    }
                                    else
                                    {
                                        newitem.Textobjects[ii].RollingText = false;
                                    }
                                }
                                if (kljuc == "RollingSpeed" + ii.ToString())
                                {
                                    newitem.Textobjects[ii].RollingSpeed = int.Parse(GetIniFileString(iniFile, "Object" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva));
                                }
                                if (kljuc == "RollingType" + ii.ToString())
                                {
                                    newitem.Textobjects[ii].RollingType = int.Parse(GetIniFileString(iniFile, "Object" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva));
                                }
                                if (kljuc == "RollAndStop" + ii.ToString())
                                {
                                    if (GetIniFileString(iniFile, "Object" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva) == "Yes")
                                    {
                                        newitem.Textobjects[ii].RollAndStop = true;
                                    }
                                    else
                                    {
                                        newitem.Textobjects[ii].RollAndStop = false;
                                    }
                                }
                                if (kljuc == "TextWidth" + ii.ToString())
                                {
                                    newitem.Textobjects[ii].SirinaTeksta = int.Parse(GetIniFileString(iniFile, "Object" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva));
                                }
                                if (kljuc == "TextHeight" + ii.ToString())
                                {
                                    newitem.Textobjects[ii].VisinaTeksta = int.Parse(GetIniFileString(iniFile, "Object" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva));
                                }
                                if (kljuc == "Blinking" + ii.ToString())
                                {
                                    if (GetIniFileString(iniFile, "Object" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva) == "Yes")
                                    {
                                        newitem.Textobjects[ii].Blinking = true;
                                    }
                                    else
                                    {
                                        newitem.Textobjects[ii].Blinking = false;
                                    }
                                }

                                if (kljuc == "FontFile" + ii.ToString())
                                {
                                    mediafajltekst[ii] = GetIniFileString(iniFile, "Object" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva);
                                }

                                // Colour depends on the display type: on a black-and-white screen
                                // each sub-object gets full intensity and the pixel colour
                                // BojaPiksela, set on every key pass whatever the key, so any
                                // ColorN value is ignored.
                                if (tipdispleja == TipDispleja.BWscreen)
                                {
                                    newitem.Textobjects[ii].Intenzitet = 255;
                                    newitem.Textobjects[ii].BojaObjekta[0] = BojaPiksela.R;
                                    newitem.Textobjects[ii].BojaObjekta[1] = BojaPiksela.G;
                                    newitem.Textobjects[ii].BojaObjekta[2] = BojaPiksela.B;
                                }
                                else
                                {
                                    if (kljuc == "Color" + ii.ToString())
                                    {
                                        string boja = GetIniFileString(iniFile, "Object" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva);
                                        // Grayscale stores one byte 0 to 255 as intensity and
                                        // scales each BojaPiksela channel by it. The division is
                                        // done in decimal so it does not truncate to 0: intensity
                                        // 128 with R 200 gives 128 / 255 * 200 = 100.39, cast to
                                        // byte 100.
                                        if (tipdispleja == TipDispleja.Grayscale)
                                        {
                                            newitem.Textobjects[ii].Intenzitet = byte.Parse(boja);
                                            newitem.Textobjects[ii].BojaObjekta[0] = (byte)((decimal)(newitem.Textobjects[ii].Intenzitet) / 255 * BojaPiksela.R);
                                            newitem.Textobjects[ii].BojaObjekta[1] = (byte)((decimal)(newitem.Textobjects[ii].Intenzitet) / 255 * BojaPiksela.G);
                                            newitem.Textobjects[ii].BojaObjekta[2] = (byte)((decimal)(newitem.Textobjects[ii].Intenzitet) / 255 * BojaPiksela.B);
                                        }
                                        else if (tipdispleja == TipDispleja.RGB)
                                        {                                            
                                            // RGB expects three comma-separated byte values such
                                            // as "255,0,128"; fewer than three parts throws
                                            // IndexOutOfRangeException, and a part outside 0 to
                                            // 255 makes byte.Parse throw.
                                            char[] odvajac = { ',' };
                                            string[] tmpbojaobjekta = boja.Split(odvajac);
                                            newitem.Textobjects[ii].BojaObjekta[0] = byte.Parse(tmpbojaobjekta[0]);
                                            newitem.Textobjects[ii].BojaObjekta[1] = byte.Parse(tmpbojaobjekta[1]);
                                            newitem.Textobjects[ii].BojaObjekta[2] = byte.Parse(tmpbojaobjekta[2]);                                            
                                        }
                                    }
                                }

                            }
                        }
                    }

                    // postojimedija decides whether the object is kept. Each type sets it through
                    // its own lookup; an unrecognised TipElementa leaves it false and the object
                    // is dropped.
                    bool postojimedija = false;
                    if (newitem.TipElementa == "Prelaz")
                    {
                        // A negative IndeksUgradjenogPrelaza means a file-based transition, looked
                        // up in fajloviPrelazi with the same trimmed-name match; a non-negative
                        // one marks a built-in transition with IndeksMedija set to -1.
                        if (newitem.IndeksUgradjenogPrelaza < 0)
                        {
                            for (int j = 0; j < fajloviPrelazi.Length; j++)
                            {
                                if (newitem.MediaFile == fajloviPrelazi[j].Name.Substring(3, fajloviPrelazi[j].Name.Length - 7))
                                {
                                    postojimedija = true;
                                    newitem.IndeksMedija = j;
                                }
                            }
                        }
                        else
                        {
                            postojimedija = true;
                            newitem.IndeksMedija = -1;
                        }
                    }

                    if (newitem.TipElementa == "Animacija")
                    {
                        // Animation and image lookups match MediaFile against the trimmed names in
                        // their arrays; with no break, the last match sets IndeksMedija.
                        for (int j = 0; j < fajloviAnimacije.Length; j++)
                        {
                            if (newitem.MediaFile == fajloviAnimacije[j].Name.Substring(3, fajloviAnimacije[j].Name.Length - 7))
                            {
                                postojimedija = true;
                                newitem.IndeksMedija = j;
                            }
                        }
                    }

                    if (newitem.TipElementa == "Slika")
                    {
                        for (int j = 0; j < fajloviSlike.Length; j++)
                        {
                            if (newitem.MediaFile == fajloviSlike[j].Name.Substring(3, fajloviSlike[j].Name.Length - 7))
                            {
                                postojimedija = true;
                                newitem.IndeksMedija = j;
                            }
                        }
                    }

                    if (newitem.TipElementa == "Tekst")
                    {
                        // A text object needs a font for every sub-object except HorizontalLine
                        // ones; an object with no sub-objects is accepted as it is.
                        if (newitem.Textobjects.Count > 0)
                        {
                            for (int ii = 0; ii < newitem.Textobjects.Count; ii++)
                            {
                                if (newitem.Textobjects[ii].Tip != "HorizontalLine")
                                {
                                    //********************** nadji font koji postoji medju fontovima na flp **********************
                                    for (int j = 0; j < flpFonts.Controls.Count; j++)
                                    {
                                        DisplejObjekat tmpdo = (DisplejObjekat)flpFonts.Controls[j];
                                        if (mediafajltekst[ii] == tmpdo.FontFile.Substring(3, tmpdo.FontFile.Length - 7))
                                        {
                                            postojimedija = true;
                                            newitem.Textobjects[ii].FontIndex = j;
                                            break;
                                        }
                                    }
                                    // Falls back to the first font when nothing matched and at
                                    // least one font exists. postojimedija is not reset between
                                    // sub-objects, so once an earlier sub-object has matched, a
                                    // later unmatched one keeps the FontIndex read from its
                                    // FontIndexN key.
                                    if (postojimedija == false && flpFonts.Controls.Count > 0)
                                    {
                                        postojimedija = true;
                                        newitem.Textobjects[ii].FontIndex = 0;
                                    }

                                }
                                else
                                {
                                    postojimedija = true;
                                }
                            }
                        }
                        else
                        {
                            postojimedija = true;
                        }

                        // A text object may also carry a background picture: a non-empty MediaFile
                        // must match an entry of fajloviSlike or the object is dropped even when
                        // its fonts were found, while an empty one gives IndeksMedija -1.
                        if (postojimedija == true)
                        {
                            if (newitem.MediaFile.Length > 0)
                            {
                                postojimedija = false;
                                //********************** nadji sliku koja postoji medju slikama na flp **********************
                                for (int j = 0; j < fajloviSlike.Length; j++)
                                {
                                    if (newitem.MediaFile == fajloviSlike[j].Name.Substring(3, fajloviSlike[j].Name.Length - 7))
                                    {
                                        postojimedija = true;
                                        newitem.IndeksMedija = j;
                                    }
                                }
                            }
                            else
                            {
                                newitem.IndeksMedija = -1;
                            }
                        }
                    }

                    // Only objects that passed their media check are wired up and collected;
                    // dropped ones still advance brojacFontova below, so section numbering stays
                    // aligned with the file.
                    if (postojimedija == true)
                    {
                        // ne radim report show progress za brList iznad u okviru ovog foreach importa vremenske linije. zasto? pa to fora da se ubacuju display objekti, a time se trosi vreme!
                        bNovi = false;

                        // Here iBrojac is incremented before naming, unlike the font loop: with
                        // two fonts named Objekat0 and Objekat1, the first display object becomes
                        // Objekat3.
                        iBrojac++;
                        newitem.Name = "Objekat" + iBrojac;  //ponovo postavi ime novom display objektu posle import-a

                        newitem.AllowDrop = true;

                        newitem.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
                        newitem.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
                        newitem.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);

                        newitem.form1 = this;

                        //pridodavanje child controla objekata mouse eventima
                        newitem.Slika.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
                        newitem.Ime.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
                        newitem.Trajanje.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
                        newitem.panelPodloga.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);

                        newitem.Slika.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
                        newitem.Ime.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
                        newitem.Trajanje.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
                        newitem.panelPodloga.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);

                        newitem.Slika.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
                        newitem.Ime.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
                        newitem.Trajanje.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
                        newitem.panelPodloga.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);

                        // Timeline objects use cmsDO rather than the font menu.
                        newitem.ContextMenuStrip = cmsDO;
                        newitem.DragEnter += new DragEventHandler(displejobjekat_DragEnter);
                        newitem.DragDrop += new DragEventHandler(displejobjekat_DragDrop);

                        if (newitem.TipElementa == "Animacija")
                        {
                            newitem.pbTipMedija.BackgroundImage = newitem.IListTipMedija.Images[0];
                            // An animation index at or beyond iBrojAnimacija falls back to
                            // animation 0.
                            if (newitem.IndeksMedija >= iBrojAnimacija)
                            {
                                // ako je korisnjena animacija u medjuvremenu izbrisana - preusmeri poziv na default animaciju
                                newitem.IndeksMedija = 0;
                            }
                        }


                        if (newitem.TipElementa == "Slika")
                        {
                            // When bIzmeniDimenzijeAnimacijePrelazi is set, the thumbnail is
                            // rescaled from ListaSlika[IndeksMedija] to a size derived from the
                            // display, not from the picture.
                            if (bIzmeniDimenzijeAnimacijePrelazi == true)
                            {
                                Bitmap originalnaslika = (Bitmap)ListaSlika[newitem.IndeksMedija];

                                //*************************** izmeni dimenzije slike prema podešavanju **************************
                                if (bUmanji == true)
                                {
                                    // Shrinking divides the display size by
                                    // iDeliteljAnimacijePrelazi + 1: a 128x32 display with divisor
                                    // 1 gives 64x16. Each side is raised to at least 1, since a
                                    // Bitmap needs positive dimensions.
                                    int w = iSirinaDispleja / (iDeliteljAnimacijePrelazi + 1);
                                    int h = iVisinaDispleja / (iDeliteljAnimacijePrelazi + 1);

                                    if (w == 0)
                                    {
                                        w = 1;
                                    }
                                    if (h == 0)
                                    {
                                        h = 1;
                                    }

                                    Bitmap newimg = new Bitmap(w, h);
                                    Graphics g = Graphics.FromImage(newimg);
                                    Rectangle src = new Rectangle(0, 0, originalnaslika.Width, originalnaslika.Height);
                                    Rectangle dst = new Rectangle(0, 0, newimg.Width, newimg.Height);

                                    // Nearest-neighbour interpolation copies whole source pixels,
                                    // keeping hard pixel edges instead of blending neighbours.
                                    g.InterpolationMode = InterpolationMode.NearestNeighbor;
                                    g.DrawImage(originalnaslika, dst, src, GraphicsUnit.Pixel);
                                    originalnaslika = newimg;
                                }
                                else
                                {
                                    // Enlarging multiplies instead: the same 128x32 display with
                                    // divisor 1 gives 256x64.
                                    int w = iSirinaDispleja * (iDeliteljAnimacijePrelazi + 1);
                                    int h = iVisinaDispleja * (iDeliteljAnimacijePrelazi + 1);

                                    if (w == 0)
                                    {
                                        w = 1;
                                    }
                                    if (h == 0)
                                    {
                                        h = 1;
                                    }

                                    Bitmap newimg = new Bitmap(w, h);
                                    Graphics g = Graphics.FromImage(newimg);
                                    Rectangle src = new Rectangle(0, 0, originalnaslika.Width, originalnaslika.Height);
                                    Rectangle dst = new Rectangle(0, 0, newimg.Width, newimg.Height);

                                    g.InterpolationMode = InterpolationMode.NearestNeighbor;
                                    g.DrawImage(originalnaslika, dst, src, GraphicsUnit.Pixel);
                                    originalnaslika = newimg;
                                }

                                newitem.Slika.BackgroundImage = originalnaslika;
                            }
                            else
                            {
                                // Without rescaling, the ListaSlika image is used directly as the
                                // thumbnail.
                                newitem.Slika.BackgroundImage = ListaSlika[newitem.IndeksMedija];

                            }

                            newitem.pbTipMedija.BackgroundImage = newitem.IListTipMedija.Images[1];
                        }

                        if (newitem.TipElementa == "Tekst")
                        {

                            // Time, date and temperature texts get a fixed English caption in
                            // place of the stored Name.
                            if (newitem.TipTeksta == "Vreme")
                            {
                                newitem.Ime.Text = "Time";
                            }
                            if (newitem.TipTeksta == "Datum")
                            {
                                newitem.Ime.Text = "Date";
                            }
                            if (newitem.TipTeksta == "Temperatura")
                            {
                                newitem.Ime.Text = "Temperature";
                            }
                            if (newitem.TipTeksta == "Tekst")
                            {
                                newitem.pbTipMedija.BackgroundImage = newitem.IListTipMedija.Images[4];
                            }

                            // A PropText instance rebuilds the text preview: display geometry and
                            // colours are copied from the form, then its font tables are filled
                            // from flpFonts in control order, so the FontIndex values resolved
                            // above point at the same fonts.
                            PropText wf = new PropText();

                            wf.iSirinaSegmenta = iSirinaSegmenta;
                            wf.iVisinaSegmenta = iVisinaSegmenta;
                            wf.bOblikKrsta = bKrst;
                            wf.bSegmentacijaDispleja = bSegmentacijaDispleja;
                            wf.dOdnosRazmakRazdvajac = dOdnosRazmakRazdvajac;
                            if (bKrst == true)
                            {
                                wf.RbojaPozadine = RbojaPozadine;
                                wf.GbojaPozadine = GbojaPozadine;
                                wf.BbojaPozadine = BbojaPozadine;
                            }
                            wf.PripremiPrikazDispleja();
                            wf.BojaPiksela = BojaPiksela;
                            wf.BojaPikselauBajtNiz();
                            wf.mainform = this;

                            wf.cmbFont.Items.Clear();
                            wf.sFontovi.Clear();
                            wf.bFontovi.Clear();
                            wf.iFontEncodings.Clear();

                            for (int ii = 0; ii < flpFonts.Controls.Count; ii++)
                            {
                                DisplejObjekat tmpdo = (DisplejObjekat)flpFonts.Controls[ii];
                                wf.cmbFont.Items.Add(tmpdo.Ime.Text);
                                wf.sFontovi.Add(tmpdo.FontFile);
                                // Each font file is loaded into a byte array here once for every
                                // text object, so this cost grows with text objects times fonts.
                                wf.bFontovi.Add(wf.UcitajFontuBajtNiz(tmpdo.FontFile));
                                wf.iFontEncodings.Add(tmpdo.FontEncoding);
                            }


                            // The calls below run on newitem through TrenutniDO in this order:
                            // background from IndeksMedija, then the sub-objects, then the
                            // rendered text image, then the duration.
                            wf.TrenutniDO = newitem;
                            wf.indeksPozadine = wf.TrenutniDO.IndeksMedija;
                            wf.UcitajPozadinu();

                            wf.UcitajObjekte();
                            wf.SlikaTeksta();
                            wf.RacunajTrajanje();

                        }

                        if (newitem.TipElementa == "Prelaz")
                        {
                            newitem.pbTipMedija.BackgroundImage = newitem.IListTipMedija.Images[3];

                            // File-based transitions beyond iBrojPrelaza fall back to 0; the
                            // built-in marker -1 passes unchanged, and built-ins get a fixed
                            // thumbnail from ilSlike.
                            if (newitem.IndeksMedija >= iBrojPrelaza)
                            {
                                newitem.IndeksMedija = 0;
                            }

                            if (newitem.IndeksUgradjenogPrelaza >= 0)
                            {
                                newitem.Slika.BackgroundImage = ilSlike.Images[5];
                            }
                        }

                        listaDO.Add(newitem);

                    }

                    // Counts every Object section, kept or dropped.
                    brojacFontova++;

                    PromeniProgresbar(opensaveprojectprogress.pbProgress, n + 1);
                }

                // The target panel is the first control of page iBrojacListi, which equals brList
                // here; this page belongs to the current list only when the timeline tab control
                // held just its first page when loading began.
                FlowLayoutPanel fp = (FlowLayoutPanel)tabControlTimeline.TabPages[iBrojacListi].Controls[0];
                DisplejObjekat[] ArrDO = new DisplejObjekat[listaDO.Count];
                for (int ii = 0; ii < ArrDO.Length; ii++)
                {
                    ArrDO[ii] = listaDO[ii];
                }
                // One AddRange call places all kept objects of the list in file order.
                fp.Controls.AddRange(ArrDO);

                // ovde ubacujem objekte sada na vremensku liniju
                if (brList == 0)
                {
                    // Only the main list's objects are passed to UbaciLabeluNaVremenskuLiniju;
                    // other lists are only placed in their panels.
                    DisplejObjekat[] ddoo = ArrDO;
                    for (int ii = 0; ii < ddoo.Length; ii++)
                    {
                        UbaciLabeluNaVremenskuLiniju(ddoo[ii]);
                    }
                }

            }


            // oznaci prvi display objekat na prvoj listi koja nije prazna
            if (iBrLista > 0)
            {
                // Selects the first object of the first list with a non-zero declared count and a
                // non-empty panel, hands it to OcistiCopyBaferiDodajNoviObjekat, and draws a
                // 3-pixel highlight border through CreateGraphics; drawing made that way is not
                // retained and disappears on the control's next repaint.
                for (int ii = 0; ii < iBrLista; ii++)
                {
                    if (brobjekata[ii] > 0)
                    {
                        FlowLayoutPanel flpacc = (FlowLayoutPanel)tabControlTimeline.TabPages[ii].Controls[0];
                        if (flpacc.Controls.Count > 0)
                        {
                            POTimeline = (DisplejObjekat)flpacc.Controls[0];
                            OcistiCopyBaferiDodajNoviObjekat(POTimeline);
                            Graphics g = POTimeline.CreateGraphics();
                            ControlPaint.DrawBorder(g, POTimeline.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                      SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                      SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                      SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                            break;
                        }
                    }
                }
            }

            //ucitavanje scheduler liste
            kljucevi = GetKeys(iniFile, "Scheduler");

            // Scheduler entries come from sections Schedule0 up to ScheduleN-1, where N is the
            // Number key; without it nothing is loaded, though ListScheduler is still cleared.
            int brojnaredbi = 0;

            foreach (string kljuc in kljucevi)
            {
                if (kljuc == "Number")
                {
                    brojnaredbi = int.Parse(GetIniFileString(iniFile, "Scheduler", kljuc, potencijalnapromenljiva));
                }
            }

            ListScheduler.Clear();

            // The progress dialog is switched to the scheduler phase only when there are entries.
            if (brojnaredbi > 0)
            {
                PromeniLabelu(opensaveprojectprogress.labelStatus, sAddingScheduler);

                PromeniProgresbar(opensaveprojectprogress.pbProgress, 0);
                PromeniProgresbarMaximum(opensaveprojectprogress.pbProgress, brojnaredbi);
            }

            for (int i = 0; i < brojnaredbi; i++)
            {
                kljucevi = GetKeys(iniFile, "Schedule" + i.ToString());

                Scheduler sn = new Scheduler();

                string Sday = "";
                // Defaults for missing keys: day 1, month 1, year 1, at 01:00:00.
                int Day = 1, Month = 1, Year = 1, Hour = 1, Minute = 0, Second = 0;

                foreach (string kljuc in kljucevi)
                {
                    if (kljuc == "List")
                    {
                        sn.List = int.Parse(GetIniFileString(iniFile, "Schedule" + i.ToString(), kljuc, potencijalnapromenljiva));
                    }
                    if (kljuc == "ListName")
                    {
                        sn.Imeliste = (GetIniFileString(iniFile, "Schedule" + i.ToString(), kljuc, potencijalnapromenljiva));
                    }
                    if (kljuc == "Method")
                    {
                        sn.Method = int.Parse(GetIniFileString(iniFile, "Schedule" + i.ToString(), kljuc, potencijalnapromenljiva));
                    }
                    if (kljuc == "Date")
                    {
                        Sday = (GetIniFileString(iniFile, "Schedule" + i.ToString(), kljuc, potencijalnapromenljiva));
                    }
                    if (kljuc == "Day")
                    {
                        Day = int.Parse(GetIniFileString(iniFile, "Schedule" + i.ToString(), kljuc, potencijalnapromenljiva));
                    }
                    if (kljuc == "Month")
                    {
                        Month = int.Parse(GetIniFileString(iniFile, "Schedule" + i.ToString(), kljuc, potencijalnapromenljiva));
                    }
                    if (kljuc == "Year")
                    {
                        Year = int.Parse(GetIniFileString(iniFile, "Schedule" + i.ToString(), kljuc, potencijalnapromenljiva));
                    }
                    if (kljuc == "Hour")
                    {
                        Hour = int.Parse(GetIniFileString(iniFile, "Schedule" + i.ToString(), kljuc, potencijalnapromenljiva));
                    }
                    if (kljuc == "Minute")
                    {
                        Minute = int.Parse(GetIniFileString(iniFile, "Schedule" + i.ToString(), kljuc, potencijalnapromenljiva));
                    }
                    if (kljuc == "Second")
                    {
                        Second = int.Parse(GetIniFileString(iniFile, "Schedule" + i.ToString(), kljuc, potencijalnapromenljiva));
                    }
                }


                // The Date text picks one recurring flag by exact name; any other text, including
                // an empty or missing Date key, is treated as a one-off date built from Year,
                // Month and Day.
                if (Sday == "Every Day")
                {
                    sn.Everyday = true;
                }
                else if (Sday == "Weekends")
                {
                    sn.Weekends = true;
                }
                else if (Sday == "Workdays")
                {
                    sn.Workdays = true;
                }
                else if (Sday == "Mondays")
                {
                    sn.Mondays = true;
                }
                else if (Sday == "Tuesdays")
                {
                    sn.Tuesdays = true;
                }
                else if (Sday == "Wednesdays")
                {
                    sn.Wednesdays = true;
                }
                else if (Sday == "Thursdays")
                {
                    sn.Thursdays = true;
                }
                else if (Sday == "Fridays")
                {
                    sn.Fridays = true;
                }
                else if (Sday == "Saturdays")
                {
                    sn.Saturdays = true;
                }
                else if (Sday == "Sundays")
                {
                    sn.Sundays = true;
                }
                else
                {
                    // An impossible date, such as Month 13 or Day 31 in a 30-day month, makes the
                    // DateTime constructor throw.
                    DateTime Date = new DateTime(Year, Month, Day);
                    sn.Date = Date;
                }

                // Time is built from the same Year, Month and Day, so recurring entries still
                // carry the default or stored date part along with their hour, minute and second.
                DateTime Time = new DateTime(Year, Month, Day, Hour, Minute, Second);
                sn.Time = Time;

                ListScheduler.Add(sn);

                PromeniProgresbar(opensaveprojectprogress.pbProgress, i + 1);
            }


            //učitavanje konfiguracije i naredbi u sekvencer
            bool sekvencerexists = false;
            // The sequencer is detected only by a ConfigurationName key in SequencerLists; its
            // value is the saved configuration name.
            string nesekvencerkonfiguracija = "";
            GetCategories(iniFile);
            kljucevi = GetKeys(iniFile, "SequencerLists");
            foreach (string kljuc in kljucevi)
            {
                if (kljuc == "ConfigurationName")
                {
                    sekvencerexists = true;
                    nesekvencerkonfiguracija = GetIniFileString(iniFile, "SequencerLists", kljuc, potencijalnapromenljiva);
                    break;
                }
            }

            // With a sequencer section, dSekvencerVerzija becomes 2, commands are loaded and, if
            // sequencer mode was off, the sequencer tab is added and the configuration is marked
            // for reload.
            if (sekvencerexists == true)
            {
                // postoji sekcija za sekvencer u ini
                dSekvencerVerzija = 2;

                bool bUpitajZaIzborKonfiguracijeSekvencera = true, bApdejtujKonfiguraciju = false;

                // UcitajSekvencerKomande runs before the mode check, so commands are loaded again
                // even when sequencer mode was already on.
                UcitajSekvencerKomande();

                if (bSekvencerMod == false)
                {
                    // ako sekvencer nije već bio cucnut
                    // sakrij tab Audio i prikazi tab Sequencer
                    UbaciSekvencerNodiTab();
                    PodesiTabTextBoxSekvencer();
                    bApdejtujKonfiguraciju = true;
                }

                //sada provjeri da li se u listi imena konfiguracija nalazi nesekvencerkonfiguracija
                // i ako ne, ispisi poruku greske, ako ima onda je postavi na trenutnu konfiguraciju

                string prethodnaSekvencerKonfiguracija = sSekvencerKonfiguracijaIme;
                // The current configuration name is first set to the first known configuration,
                // then replaced if the saved name is found. The index and reload flag change only
                // when the found name differs from the name current before loading.
                if (listaImenaSekvencerskihKonfiguracija.Count > 0)
                {
                    sSekvencerKonfiguracijaIme = listaImenaSekvencerskihKonfiguracija[0];
                }

                for (int i = 0; i < listaImenaSekvencerskihKonfiguracija.Count; i++)
                {
                    if (nesekvencerkonfiguracija == listaImenaSekvencerskihKonfiguracija[i])
                    {
                        if (nesekvencerkonfiguracija != prethodnaSekvencerKonfiguracija)
                        {
                            bApdejtujKonfiguraciju = true;
                            iSekvencerKonfiguracija = i;
                        }
                        sSekvencerKonfiguracijaIme = nesekvencerkonfiguracija;
                        bUpitajZaIzborKonfiguracijeSekvencera = false;
                        // A new TopMost form is passed as owner so the message box appears above
                        // other windows.
                        System.Windows.Forms.MessageBox.Show(new Form { TopMost = true }, sSequencerConfiguration + ": " + sSekvencerKonfiguracijaIme, sSequencerConfiguration, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        break;
                    }
                }

                // When the saved name was not found, a warning names both the missing
                // configuration and the first-listed one now in use; iSekvencerKonfiguracija is
                // not changed in that case.
                if (bUpitajZaIzborKonfiguracijeSekvencera == true)
                {
                    Form window = new Form();
                    window.TopMost = true;
                    System.Windows.Forms.MessageBox.Show(window, sSequencerConfigurationDontExist + ": " + nesekvencerkonfiguracija + ". " + sUsingSequencerConfiguration + ": " + sSekvencerKonfiguracijaIme, sSequencerConfigurationDontExist, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                // The configuration is reloaded when the tab was newly added or a different saved
                // configuration was found; otherwise the current one stays.
                if (bApdejtujKonfiguraciju == true)
                {
                    UcitajKonfiguracijuSekvencera();
                }

                UbaciSekvencerPodprogrameUListu();
                //****************************************************************
                bSekvencerMod = true;
            }
            else
            {
                // ako sekcija za sekvencer ne postoji u ini
                dSekvencerVerzija = 1;

                // Without a sequencer section, version 1 is set, and if the previous state was
                // sequencer mode the sequencer tab is disposed and its tree node removed.
                if (bSekvencerMod == true)
                {
                    //ukloni tu karticu ako postoji
                    tabSequencer.Dispose();
                    tnSekvence.Remove();
                }

                bSekvencerMod = false;

            }

            // Only the branch above leaves bSekvencerMod true, since the other branch clears it.
            if (bSekvencerMod == true)
            {
                // Second pass over SequencerLists for the list layout, reusing iBrLista,
                // brobjekata and imenaLista with the same default names and key scanning as the
                // timeline lists.
                GetCategories(iniFile);

                //**************************************************
                //uzmi vrednost za broj lista
                kljucevi = GetKeys(iniFile, "SequencerLists");
                foreach (string kljuc in kljucevi)
                {
                    if (kljuc == "NumberOfLists")
                    {
                        iBrLista = int.Parse(GetIniFileString(iniFile, "SequencerLists", kljuc, "???"));
                    }
                }
                //**************************************************

                brobjekata = new int[iBrLista];
                imenaLista = new string[iBrLista];

                //**************************************************
                // postavi default imena svih lista
                for (int i = 0; i < iBrLista; i++)
                {
                    if (i != 0)
                    {
                        imenaLista[i] = "List " + (i + 1).ToString();
                    }
                    else
                    {
                        imenaLista[i] = "Main List";
                    }
                }

                //**************************************************
                // uzmi stvarna imena svih lista
                for (int i = 0; i < iBrLista; i++)
                {
                    foreach (string kljuc in kljucevi)
                    {
                        if (kljuc == "PanelsOnList" + i.ToString())
                        {
                            brobjekata[i] = int.Parse(GetIniFileString(iniFile, "SequencerLists", kljuc, potencijalnapromenljiva));
                        }
                        if (kljuc == "NameOfList" + i.ToString())
                        {
                            imenaLista[i] = GetIniFileString(iniFile, "SequencerLists", kljuc, potencijalnapromenljiva);
                        }
                    }
                }
                //**************************************************

                // saberi objekte na svim listama
                for (int i = 0; i < iBrLista; i++)
                {
                    ukupnoobjekata += brobjekata[i];
                }


                //**************************************************
                // ucitavanje objekata sekvencera
                iBrojacListi = 0;
                // Both counters restart, so sequencer pages are indexed from 0 and SequencerObject
                // sections are numbered consecutively across all sequencer lists, as Object
                // sections were.
                brojacFontova = 0;

                for (int brList = 0; brList < iBrLista; brList++)
                {

                    PromeniLabelu(opensaveprojectprogress.labelStatus, sAddingProjectList + " " + (brList + 1).ToString());
                    PromeniProgresbar(opensaveprojectprogress.pbProgress, 0);
                    PromeniProgresbarMaximum(opensaveprojectprogress.pbProgress, brobjekata[brList]);

                    // Extra sequencer lists get their own page in tabControlSekvencer; unlike
                    // timeline panels these get no Paint handler or panel menu, and the new page
                    // is not selected.
                    if (brList != 0)
                    {
                        iBrojacListi++;

                        //------------------------------------------------------------------
                        //pravimo novi tab page za svaku listu osim za glavnu
                        TabPage naredbiTab = new TabPage("List");
                        naredbiTab.BackColor = Color.Transparent;
                        naredbiTab.AllowDrop = true;
                        naredbiTab.Location = new Point(4, 22);
                        naredbiTab.Name = "tb" + iBrojacListi;
                        naredbiTab.Padding = new Padding(3);
                        naredbiTab.Size = new Size(973, 157);
                        naredbiTab.TabIndex = 0;
                        naredbiTab.UseVisualStyleBackColor = true;
                        naredbiTab.Text = imenaLista[brList];

                        //------------------------------------------------------------------
                        //pravimo novi flowlayoutpanel za  vremensku liniju za svaki tab page
                        FlowLayoutPanel panelDisplayNaredbe = new FlowLayoutPanel();
                        panelDisplayNaredbe.BackColor = Color.Transparent;
                        panelDisplayNaredbe.AllowDrop = true;
                        panelDisplayNaredbe.AutoScroll = true;
                        panelDisplayNaredbe.AutoSize = false;
                        panelDisplayNaredbe.Dock = DockStyle.Fill;
                        panelDisplayNaredbe.Location = new Point(3, 3);
                        panelDisplayNaredbe.Name = "flp" + iBrojacListi;            //svaki panel ima svoje identifikaciono ime
                        panelDisplayNaredbe.Size = new Size(967, 151);
                        panelDisplayNaredbe.WrapContents = false;
                        panelDisplayNaredbe.MouseDown += new MouseEventHandler(panelDestinationSignal_MouseDown);
                        panelDisplayNaredbe.DragDrop += new DragEventHandler(panelDestinationSignal_DragDrop);
                        panelDisplayNaredbe.DragEnter += new DragEventHandler(panelDestinationSignal_DragEnter);

                        //------------------------------------------------------------------
                        //ubacujem panel u naredbiTab
                        naredbiTab.Controls.Add(panelDisplayNaredbe);

                        //------------------------------------------------------------------
                        //ubacio sam novu naredbiTab u tab control sekvencera
                        tabControlSekvencer.TabPages.Add(naredbiTab);

                    }
                    else
                    {
                        // The first sequencer page is expected to exist and hold a panel as its
                        // first control.
                        tabControlSekvencer.TabPages[0].Text = imenaLista[0];
                    }


                    // ucitaj display objekte na dotičnoj listi
                    // u ovom foru ne ubacujem odmah display objekte na vremensku liniju zbog sortiranja po Order promenljivoj
                    List<DisplejObjekat> listaDO = new List<DisplejObjekat>();
                    for (int n = 0; n < brobjekata[brList]; n++)
                    {
                        kljucevi = GetKeys(iniFile, "SequencerObject" + brojacFontova.ToString());

                        DisplejObjekat newitem = new DisplejObjekat();
                        // Every sequencer object has the fixed type SekvencerEfekat; its duration
                        // text is "0 s" when the Duration key is missing.
                        newitem.TipElementa = "SekvencerEfekat";

                        string Sp1 = "";
                        string duration = "0 s";
                        foreach (string kljuc in kljucevi)
                        {
                            if (kljuc == "SubroutineName")
                            {
                                Sp1 = GetIniFileString(iniFile, "SequencerObject" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva);
                            }
                            if (kljuc == "Duration")
                            {
                                duration = GetIniFileString(iniFile, "SequencerObject" + brojacFontova.ToString(), kljuc, potencijalnapromenljiva);
                            }
                        }

                        SekvencerPodprogramParametri sep = new SekvencerPodprogramParametri();
                        // 256 parameter slots start at -1, which stays in any slot that has no Pn
                        // key.
                        sep.Parametri = new int[256];
                        for (int i = 0; i < sep.Parametri.Length; i++)
                        {
                            sep.Parametri[i] = -1;
                        }

                        bool pronadjenpodprogram = false;
                        // The subroutine is found by exact name in listaPodprogrami and the first
                        // match gives its index; an unknown name leaves Podprogram unset and the
                        // object is dropped below.
                        for (int i = 0; i < listaPodprogrami.Count; i++)
                        {
                            if (Sp1 == listaPodprogrami[i].Ime)
                            {
                                sep.Podprogram = i;
                                pronadjenpodprogram = true;
                                break;
                            }
                        }

                        newitem.Sep = sep;

                        // Each of P0 to P255 is probed; a value different from the default marks
                        // the key as present. int.TryParse writes into the slot directly, so a
                        // non-numeric value leaves 0 there rather than -1, and a key whose stored
                        // text equals the default is treated as missing.
                        for (int jj = 0; jj < newitem.Sep.Parametri.Length; jj++)
                        {
                            string Prec = "P" + jj.ToString();
                            if (GetIniFileString(iniFile, "SequencerObject" + brojacFontova.ToString(), Prec, potencijalnapromenljiva) != potencijalnapromenljiva)
                            {
                                int.TryParse(GetIniFileString(iniFile, "SequencerObject" + brojacFontova.ToString(), Prec, potencijalnapromenljiva), out newitem.Sep.Parametri[jj]);
                            }
                        }

                        // Only effects with a known subroutine are wired and added; others still
                        // consume a section number.
                        if (pronadjenpodprogram)
                        {
                            // ne radim report show progress za brList iznad u okviru ovog foreach importa vremenske linije. zasto? pa to fora da se ubacuju display objekti, a time se trosi vreme!
                            bNovi = false;

                            iBrojac++;
                            newitem.Name = "Objekat" + iBrojac;  //ponovo postavi ime novom display objektu posle import-a

                            newitem.AllowDrop = true;

                            newitem.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
                            newitem.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
                            newitem.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);

                            newitem.form1 = this;

                            //pridodavanje child controla objekata mouse eventima
                            newitem.Slika.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
                            newitem.Ime.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
                            newitem.Trajanje.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
                            newitem.panelPodloga.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);

                            newitem.Slika.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
                            newitem.Ime.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
                            newitem.Trajanje.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
                            newitem.panelPodloga.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);

                            newitem.Slika.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
                            newitem.Ime.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
                            newitem.Trajanje.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
                            newitem.panelPodloga.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);


                            // tu ne mogu koristiti cms za FLP jer ovde dodajem. takav cms ne bi mi omogucio vise od jednog sekvencerskog efekta po listi
                            newitem.ContextMenuStrip = cmsDO;

                            newitem.DragEnter += new DragEventHandler(displejobjekat_DragEnter);
                            newitem.DragDrop += new DragEventHandler(displejobjekat_DragDrop);

                            // The caption and duration shown on the tile come from SubroutineName
                            // and Duration, not from a Name key.
                            if (newitem.TipElementa == "SekvencerEfekat")
                            {
                                newitem.Ime.Text = Sp1;
                                newitem.Trajanje.Text = duration;
                                newitem.pbTipMedija.BackgroundImage = newitem.IListTipMedija.Images[0];
                            }


                            listaDO.Add(newitem);

                        }

                        brojacFontova++;

                        PromeniProgresbar(opensaveprojectprogress.pbProgress, n + 1);
                    }

                    // As on the timeline, page iBrojacListi equals brList here and is taken to be
                    // the page just created for this list.
                    FlowLayoutPanel fp = (FlowLayoutPanel)tabControlSekvencer.TabPages[iBrojacListi].Controls[0];
                    DisplejObjekat[] ArrDO = new DisplejObjekat[listaDO.Count];
                    for (int ii = 0; ii < ArrDO.Length; ii++)
                    {
                        ArrDO[ii] = listaDO[ii];
                    }
                    fp.Controls.AddRange(ArrDO);

                    // ovde ubacujem objekte sada na vremensku liniju
                    if (brList == 0)
                    {
                        // The main sequencer list's objects also go to
                        // UbaciLabeluNaVremenskuLiniju, the same call used for the timeline's main
                        // list.
                        DisplejObjekat[] ddoo = ArrDO;
                        for (int ii = 0; ii < ddoo.Length; ii++)
                        {
                            UbaciLabeluNaVremenskuLiniju(ddoo[ii]);
                        }
                    }

                }

                //**************************************************            
            }
        }
    }
}
