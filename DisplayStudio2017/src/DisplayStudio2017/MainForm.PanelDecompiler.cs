/*
 * Rebuilds editor objects from the byte stream of one compiled display panel. A single cursor
 * walks bPanel and matches command bytes in a fixed order: the opening 0, optional flags,
 * dynamic-panel, loop, freeze and transition or animation commands, then a header with an image
 * and text items, then a second section for slow-rolling, rolling or blinking text, and finally an
 * end marker. Helper checks receive copied slices and either reject a command or return its
 * values. Panel-wide state lives in form fields, which are reset per call, and the rebuilt objects
 * reach DekompajliraniDO only when every check passed.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using LORSATRO;

#endregion

namespace DisplayStudio2017
{

    public partial class MainForm : Form
    {

        /// <summary>
        /// Returns true and appends the rebuilt objects when the bytes match a layout it
        /// recognises; otherwise it returns false and appends nothing. bPanel must start at the
        /// panel's first command. iDuzinaLC is only passed on to ProveraLoopaKraj together with the
        /// loop start position. Every read is bPanel[ixx] or a fixed offset from it, and each
        /// accepted command moves ixx past its own length. The order of the checks below is
        /// therefore the order in which the commands must appear.
        /// </summary>
        private bool DekompajlerPanela(byte[] bPanel, int iDuzinaLC)
        {
            // Finds the font library folder among the DMVFolder controls on flData. Its files are
            // needed later for two things: choosing the text encoding for each font index, and
            // reading a font's height when a rolling text has to sit on the bottom row.
            DMVFolder Fonts = flData.Controls.OfType<DMVFolder>().Where(tb => tb.Type == DMVFile.FILETYPE_FONT).FirstOrDefault();
            // Later code queries Fontovi with Single on the font Index. Each font index used by a
            // text item must therefore match exactly one file here, or Single throws.
            DMVFile[] Fontovi = getFiles(Fonts.Path, Fonts.Type);

            DisplejObjekat DisplayObject = new DisplejObjekat();                // display objekat koji se dodaje u niz dekompajliranih objekata kao tekst, animacija ili slika
            DisplejObjekat Poseduje = null;                                     // objekat prelaza koji se dodaje ispred objekta DisplayObject
            DisplejObjekat PrelazObject = new DisplejObjekat();               // pomocni objekat za proveru animacije
            DisplejObjekat SlikaObject = new DisplejObjekat();                // display objekat koji se dodaje u niz dekompajliranih objekata kao slika
            DisplejObjekat.TextObject PomObjekat = new DisplejObjekat.TextObject();    // pomocni objekat za odredjivanje parametara Xpoz, Ypoz, Zoom ... i izgleda teksta objekta DisplayObjekat
            DisplejObjekat.TextObject PomObjekat2 = new DisplejObjekat.TextObject();    // pomocni objekat za rezultate provera delova niza bPanel

            // The four panel-variable lists run in parallel. Each 0x16 entry of a slow-rolling
            // panel adds one element to every list, so the same position in each list describes
            // the same variable. The lists are rebuilt on every call so that variables from an
            // earlier panel are not carried over.
            listaIndeksaPromenljivihPanela = new List<int>();
            listaVrednostiPromenljivihPanela = new List<int>();
            listaKoordinatnihOsaPromenljivihPanela = new List<int>();
            listaPromeneVrednostiPromenljivihPanela = new List<int>();
            // Marks the cursor just past the most recent loop start, or past the variable entries
            // of a slow-rolling panel. ProveraLoopaKraj receives it to check the loop end against
            // the start. Each later loop start overwrites it, so the last one read is the one
            // used.
            int iIndeksPocetkaLoopa = 0;



            //***SMANJIVANJE KORACA ROLL-A PRI UKLJUCENOJ BRZOJ KOMPRESIJI***
            if (!bFastRollingAlwaysOff)
            {
                // Fast rolling is on unless it is switched off for good. Only the slow-rolling
                // form of the rolling command clears it below (a loop start followed by variable
                // entries). The slow-rolling section further down runs only while it is false, so
                // with fast rolling always off, every rolling panel goes through that section.
                bFastRolling = true;//uslov za kompresiju niza
            }
            else
            {
                bFastRolling = false;
            }

            //******************************************************************


            //*******Podesavanje promenljivih za dekompajliranje panela*****
            bool bProveraDekompajlera = true;                                   // funkcija za proveravanje da li je dekompajler za panel uspesan
            // A check that doesn't match the current byte leaves ixx where it is. An optional
            // command that is absent therefore costs nothing, and the next check looks at the same
            // byte.
            int ixx = 0;                                                         // brojac bajta za citanje panela 
            int iPOCcount = 0;                                                  // pomocni brojac
            // Set once an animation reference is accepted. The whole image, text and rolling part
            // below is then skipped, so an animation panel ends after its loop, freeze and
            // transition commands.
            bool bProveraAnimacije = false;                                     // uslov za proveru dekompajliranja panela da li je animacija 
            //****************************************************************

            DisplayObject.IndeksMedija = -1; // – ako se tokom kompajliranja dogodi bilo koja greška, indeks je postavljen na -1
            // A panel whose first byte isn't 0 is rejected at once by the matching else at the
            // end, and nothing else is read.
            if (bPanel[ixx] == 0) // 0 – opcija SEND NEXT
            {
                ixx++;
                // An antedated event in first position fails the panel. ixx stays on the 44, so
                // none of the later command checks match, and false is returned.
                if (bPanel[ixx] == 44)//44 – Antedated Event
                {
                    bProveraDekompajlera = false;
                }
                // Only the 33 byte itself is skipped, so the check for 19 that follows reads the
                // byte right after it.
                if (bPanel[ixx] == 33) // 33 – Set panel flags
                {
                    ixx++;
                }
                // A dynamic panel is recognised from this command alone. ixx stays on the 19, so
                // none of the later checks match. With no earlier failure, the panel is accepted
                // with only its type, name, index and kind set.
                if (bPanel[ixx] == 19)//19 – Postavljanje izgleda celog displeja na: <code_panel> <display_number>
                {
                    DisplayObject.TipElementa = "DynamicPanel";
                    // The byte after 19 selects the kind, and it is also kept as the index. Below
                    // 100 gives a RAM panel; 100 and up gives a code panel. For example, 19 05
                    // gives RAM panel index 5 with type 0, and 19 120 gives a code panel with
                    // index 120 and type 1.
                    if (bPanel[ixx + 1] < 100)
                    {
                        DisplayObject.Ime.Text = "RAM panel" ;
                        DisplayObject.dynamicPanelIndex = bPanel[ixx + 1];
                        DisplayObject.dynamicPanelType = 0;
                    }
                    else
                    {
                        DisplayObject.Ime.Text = "Code panel";
                        DisplayObject.dynamicPanelIndex = bPanel[ixx + 1];
                        DisplayObject.dynamicPanelType = 1;
                    }
                }
                if (bPanel[ixx] == 22)//  22 – Loop brojac
                {
                    // LoopPocetak checks the five-byte loop start and returns -1 when it rejects
                    // it. A rejected loop start is not a failure: ixx stays on the 22, and the
                    // following checks read that same byte.
                    int iLCstart = LoopPocetak(IskopirajIzNiza(bPanel, ixx, 5));
                    if (iLCstart > -1)
                    {
                        // Loop is stored one less than LoopPocetak's value. A value of 3 becomes
                        // Loop 2, while a value of 1 becomes 0, which every later Loop > 0 test
                        // treats as no active loop.
                        DisplayObject.Loop = iLCstart - 1;
                        ixx = ixx + 5;
                        iIndeksPocetkaLoopa = ixx;
                    }
                }
                if (bPanel[ixx] == 3)//3 - Freeze
                {
                    // A freeze is accepted only when its flag byte is 0 or 1. The time is taken
                    // from the next two bytes, high byte first. Any other flag value fails the
                    // panel.
                    if (bPanel[ixx + 1] == 0x00 || bPanel[ixx + 1] == 0x01)
                    {
                        // For example, 03 00 01 2C gives 1 × 256 + 44 = 300. A time of 00 00 is
                        // stored as 1, so Freeze is nonzero whenever an accepted freeze was read
                        // here.
                        DisplayObject.Freeze = bPanel[ixx + 2] * 256 + bPanel[ixx + 3];
                        if (DisplayObject.Freeze == 0)
                        {
                            DisplayObject.Freeze = 1;
                        }
                        ixx = ixx + 4;
                    }
                    else
                    {
                        bProveraDekompajlera = false;
                    }
                }
                if (bPanel[ixx] == 16)// 16 – Asinhroni link - prozor
                {
                    // At least seven bytes must remain from ixx, because both the transition check
                    // and the animation check take a seven-byte slice. With fewer bytes the panel
                    // fails.
                    if (bPanel.Length > ixx + 6)
                    {
                        // The same slice is tried first as a transition and only after a rejection
                        // as an animation reference. A single 16 command therefore becomes one or
                        // the other, never both.
                        Poseduje = ProveraPrelaza(IskopirajIzNiza(bPanel, ixx, 7));

                        if (Poseduje == null)
                        {
                            // The animation supplies its frame rate, media index and file type to
                            // DisplayObject. Accepting it sets bProveraAnimacije, which turns off
                            // the text and image parsing below.
                            PrelazObject = ProveraAnimacije(IskopirajIzNiza(bPanel, ixx, 7)); //referenca na animaciju
                            if (PrelazObject != null)
                            {
                                DisplayObject.FrameRate = PrelazObject.FrameRate;
                                DisplayObject.IndeksMedija = PrelazObject.IndeksMedija;
                                DisplayObject.FileType = PrelazObject.FileType;
                                DisplayObject.TipElementa = "Animacija";
                                // An animation reference advances 6 bytes. A type-7 animation's
                                // freeze, which the upload always writes, follows it. With an
                                // active loop and no failure so far, the 4 bytes of the loop end
                                // are then skipped.
                                ixx = ixx + 6;
                                bProveraAnimacije = true;
                                // Unlike the other freeze reads, this one doesn't test the flag
                                // byte, and a zero time stays zero.
                                if (bPanel[ixx] == 3)//3 - Freeze (type 7)
                                {
                                    DisplayObject.Freeze = bPanel[ixx + 2] * 256 + bPanel[ixx + 3];
                                    ixx = ixx + 4;
                                }
                                if (DisplayObject.Loop > 0)
                                {
                                    if (bProveraDekompajlera)
                                    {
                                        ixx = ixx + 4;
                                    }
                                }
                            }
                            else
                            {
                                // A 16 command that is neither a transition nor an animation fails
                                // the panel.
                                bProveraDekompajlera = false;
                            }
                        }
                        else
                        {
                            // The transition becomes a separate object with its own fields from
                            // ProveraPrelaza. It is only kept if the whole panel is accepted.
                            Poseduje.TipElementa = "Prelaz";
                            if(DisplayObject.Loop>0)
                            {
                                // A loop counter read before the transition sets LoopAfterWipe. A
                                // loop counter found after it, below, clears the flag again, so
                                // the flag ends up showing which of the two came first.
                                DisplayObject.LoopAfterWipe = true;
                            }
                            // A transition without media (IndeksMedija -1) takes four bytes, and
                            // one with media takes six. For example, a media transition at ixx 10
                            // moves the cursor to 16.
                            if (Poseduje.IndeksMedija == -1)
                            {
                                ixx = ixx + 4;

                            }
                            else
                            {
                                ixx = ixx + 6;

                            }
                        }

                        // After the transition or animation, three optional commands may follow in
                        // this order: a loop start, a freeze, then a further 16.
                        if (bPanel[ixx] == 22)//  22 – Loop brojac
                        {
                            int iLCstart = LoopPocetak(IskopirajIzNiza(bPanel, ixx, 5));
                            if (iLCstart > -1)
                            {
                                DisplayObject.Loop = iLCstart - 1;
                                ixx = ixx + 5;
                                iIndeksPocetkaLoopa = ixx;
                                // This loop start comes after the transition, so LoopAfterWipe,
                                // set above when the loop preceded it, is switched off again.
                                if(DisplayObject.Loop>0 & Poseduje!=null)
                                {
                                    DisplayObject.LoopAfterWipe = false;
                                }
                            }
                        }
                        if (bPanel[ixx] == 3)//3 - Freeze
                        {
                            // Same rule as the earlier freeze: the flag byte must be 0 or 1, the
                            // time is big-endian, and a zero time is stored as 1.
                            if (bPanel[ixx + 1] == 0x00 || bPanel[ixx + 1] == 0x01)
                            {
                                DisplayObject.Freeze = bPanel[ixx + 2] * 256 + bPanel[ixx + 3];
                                if (DisplayObject.Freeze == 0)
                                {
                                    DisplayObject.Freeze = 1;
                                }
                                ixx = ixx + 4;
                            }
                            else
                            {
                                bProveraDekompajlera = false;
                            }
                        }
                        if (bPanel[ixx] == 16)// 16 – Asinhroni link - prozor
                        {
                            if (bPanel.Length > ixx + 6)
                            {
                                // Here a 16 is tried only as an animation, not as a second
                                // transition. A transition followed by an animation therefore
                                // produces both objects, and bProveraAnimacije again skips the
                                // text part.
                                PrelazObject = ProveraAnimacije(IskopirajIzNiza(bPanel, ixx, 7)); //referenca na animaciju
                                if (PrelazObject != null)
                                {
                                    DisplayObject.FrameRate = PrelazObject.FrameRate;
                                    DisplayObject.IndeksMedija = PrelazObject.IndeksMedija;
                                    DisplayObject.FileType = PrelazObject.FileType;
                                    DisplayObject.TipElementa = "Animacija";
                                    ixx = ixx + 6;
                                    bProveraAnimacije = true;
                                    if (bPanel[ixx] == 3)//3 - Freeze (type 7)
                                    {
                                        DisplayObject.Freeze = bPanel[ixx + 2] * 256 + bPanel[ixx + 3];
                                        ixx = ixx + 4;
                                    }
                                    if (DisplayObject.Loop > 0)
                                    {
                                        if (bProveraDekompajlera)
                                        {
                                            ixx = ixx + 4;
                                        }
                                    }
                                }
                                else
                                {
                                    bProveraDekompajlera = false;
                                }
                            }
                            else
                            {
                                bProveraDekompajlera = false;
                            }

                        }

                    }
                    else
                    {
                        bProveraDekompajlera = false;
                    }


                }

                // Everything from here to the end handles text, image and rolling panels, and it
                // runs only when no animation reference was accepted above.
                if (!bProveraAnimacije)
                {
                    if (bPanel[ixx] == 15)//15 – Teci tekst - naredba koja se ubacuje ispred objekta za “falling text-a”
                    {
                        // The rolling speed is the byte after 15, capped at 8. A byte of 12 gives
                        // speed 8, and a byte of 3 stays 3. The command is two bytes long.
                        DisplayObject.RollingSpeed = bPanel[ixx + 1];
                        if (DisplayObject.RollingSpeed > 8)
                        {
                            DisplayObject.RollingSpeed = 8;
                        }
                        ixx = ixx + 2;
                        // A loop start may follow the rolling command. Because 0x16 equals 22, a
                        // second 22 right after the five-byte loop start means variable entries
                        // follow, which is the slow-rolling form. Any other byte there means an
                        // ordinary loop.
                        if (bPanel[ixx] == 22)//  22 – Loop brojac
                        {
                            if (bPanel.Length > ixx + 5 & bPanel[ixx + 5] == 22)
                            {
                                DisplayObject.RollingText = true;
                                bFastRolling = false;
                                // In the slow-rolling form the loop start is checked, but its
                                // value goes to iPOCcount rather than to Loop. Loop keeps whatever
                                // an earlier loop start set.
                                iPOCcount = LoopPocetak(IskopirajIzNiza(bPanel, ixx, 5));
                                ixx = ixx + 5;

                                // Each variable entry is five bytes: 0x16, the variable index, one
                                // byte not read here, then a two-byte big-endian value. Entries
                                // are read until a byte other than 0x16 appears.
                                while (bPanel[ixx] == 0x16) //0x16 - dokle god promenljiva pocinje sa 0x16
                                {
                                    // The variable index is the byte right after 0x16. The 0x17
                                    // and 0x18 commands of the slow-rolling section refer back to
                                    // this number.
                                    listaIndeksaPromenljivihPanela.Add((int)bPanel[ixx + 1]);
                                    int PomVrednost = bPanel[ixx + 3] * 256 + bPanel[ixx + 4]; //sastavljanje ciljne vrednosti iz niza od 2byte u int
                                    // The value is read as a signed 16-bit number. 00 0A gives 10.
                                    // FF F6 gives 65526, which is at or above 32768, so 65526 -
                                    // 65536 = -10 is stored.
                                    if (PomVrednost < 32768)
                                    {
                                        listaVrednostiPromenljivihPanela.Add(PomVrednost);
                                    }
                                    else
                                    {
                                        listaVrednostiPromenljivihPanela.Add(PomVrednost - 65536);
                                    }
                                    // Axis and change both start at 0 for every variable. The
                                    // change slot is later counted up or down by the 0x17 and 0x18
                                    // commands of the slow-rolling section.
                                    listaKoordinatnihOsaPromenljivihPanela.Add(0);
                                    listaPromeneVrednostiPromenljivihPanela.Add(0);
                                    ixx = ixx + 5;

                                }

                                // For slow rolling, the loop body is taken to start after the last
                                // variable entry. This position is the start that ProveraLoopaKraj
                                // later checks the loop end against.
                                iIndeksPocetkaLoopa = ixx;
                            }

                            else
                            {
                                // Ordinary loop start after the rolling command, handled the same
                                // way as the loop starts read earlier.
                                int iLCstart = LoopPocetak(IskopirajIzNiza(bPanel, ixx, 5));
                                if (iLCstart > -1)
                                {
                                    DisplayObject.Loop = iLCstart - 1;
                                    ixx = ixx + 5;
                                    iIndeksPocetkaLoopa = ixx;
                                }
                            }

                        }
                        // With an active loop and a transition read earlier, LoopAfterWipe is
                        // cleared here. The optional transition below may set it again.
                        if (DisplayObject.Loop > 0 & Poseduje != null)
                        {
                            DisplayObject.LoopAfterWipe = false;
                        }
                        // A transition after the rolling command advances 4 or 6 bytes, matching
                        // the earlier transition reads.
                        if (bPanel[ixx] == 16)// 16 – Asinhroni link - prozor
                        {
                            // Here a 16 must be a transition, with no animation fallback, and a
                            // rejection fails the panel. An accepted one replaces any transition
                            // read before the rolling command, and it advances four or six bytes
                            // by the same media rule as before.
                            Poseduje = ProveraPrelaza(IskopirajIzNiza(bPanel, ixx, 7));
                            if (Poseduje != null)
                            {
                                Poseduje.TipElementa = "Prelaz";
                                if (DisplayObject.Loop > 0)
                                {
                                    DisplayObject.LoopAfterWipe = true; ;
                                }
                                if (Poseduje.IndeksMedija == -1)
                                {
                                    ixx = ixx + 4;
                                }
                                else
                                {
                                    ixx = ixx + 6;
                                }
                            }
                            else
                            {
                                bProveraDekompajlera = false;
                            }
                        }
                    }

                    // The header is 13 followed by 5, and a 13 without the 5 fails the panel. If
                    // no 13 is found here at all, the panel is accepted with whatever was read so
                    // far.
                    if (bPanel[ixx] == 13)//13 – Begin headers - svi parametri za pojavljivanje objekta i one koji se prikazuju kad je objekat prikazan
                    {
                        ixx++;
                        if (bPanel[ixx] == 5)
                        {
                            ixx++;
                            //PROVERA DA LI JE SLIKA U PITANJU
                            if (bPanel[ixx] == 40 || bPanel[ixx] == 18)
                            {
                                // A 40 or 18 right after the header is tried as a four-byte image
                                // reference. If ProveraSlike rejects it, nothing is consumed and
                                // no failure is recorded.
                                SlikaObject = ProveraSlike(IskopirajIzNiza(bPanel, ixx, 4));
                                if (SlikaObject != null)
                                {
                                    DisplayObject.IndeksMedija = SlikaObject.IndeksMedija;
                                    DisplayObject.TipElementa = "Slika";
                                    ixx = ixx + 4;
                                }
                            }

                            //PROVERA DA LI JE TEKST U PITANJU
                            int iBrojacPomTextol = 0;//brojac pomtekstol-ova (10XX YY YY) tj objekata koji pripadaju rolujucem tekstu XX je brojac
                            // iBrojacPomTextol counts accepted 41 texts. It serves as the ordinal
                            // passed to ProveraTeksta and as the number of 0x2A/0x30 entries a
                            // rolling panel needs later. iBrojacPomTextohs counts accepted 4
                            // texts, and the end-state section of a rolling panel must contain the
                            // same number.
                            int iBrojacPomTextohs = 0; //brojac totalnih objekata u jenom tekst odeljku

                            // These form fields are reset for each panel. The 0x17/0x18 handling
                            // and the rolling-type resolution below index listaSlowRollingTekstova
                            // by rolling-text order, so by then it must hold one entry for each
                            // text with RollingText set.
                            listaSlowRollingTekstova = new List<SlowRollingText>();
                            iBrojacSvihTekstova = 0;
                            iBrojacSvihSlowRollingTekstova = 0;
                            iIndeksPredhodnogTeksta = -1; //inicijalno je predhodni indeks -1 za svaki novi panel
                            // Each pass reads one item. A text item starts with an X position (8
                            // or 10). A horizontal line starts with 34, possibly preceded by a
                            // color. The loop stops at the first byte that can start neither, or
                            // on a break after a rejected X position.
                            while (bPanel[ixx] == 8 | bPanel[ixx] == 10 | bPanel[ixx] == 34 | bPanel[ixx] == bTColor | bPanel[ixx] == bTRSColor)
                            {
                                // Every item starts with full intensity and the default pixel
                                // color, which a color command may replace.
                                PomObjekat = new DisplejObjekat.TextObject();
                                PomObjekat.Intenzitet = 255;
                                PomObjekat.BojaObjekta[0] = BojaPiksela.R;
                                PomObjekat.BojaObjekta[1] = BojaPiksela.G;
                                PomObjekat.BojaObjekta[2] = BojaPiksela.B;

                                PomObjekat2 = null;
                                if (bPanel[ixx] == 8)
                                {
                                    // ProveraXY takes the slice, whether it is a four-byte form,
                                    // and the axis (0 for X, 1 for Y). 8 is the four-byte X form
                                    // and 10 the three-byte form. Only the four-byte forms pass
                                    // RollingText back.
                                    PomObjekat2 = ProveraXY(IskopirajIzNiza(bPanel, ixx, 4), 1, 0);
                                    if (PomObjekat2 != null)
                                    {
                                        PomObjekat.Xpoz = PomObjekat2.Xpoz;
                                        PomObjekat.RollingText = PomObjekat2.RollingText;
                                        ixx = ixx + 4;
                                    }
                                    else
                                    {
                                        bProveraDekompajlera = false;
                                        break;
                                    }

                                }

                                // A 10 is also checked after an accepted 8 in the same pass, in
                                // which case its X replaces the first one.
                                if (bPanel[ixx] == 10)
                                {
                                    PomObjekat2 = ProveraXY(IskopirajIzNiza(bPanel, ixx, 3), 0, 0);
                                    if (PomObjekat2 != null)
                                    {
                                        PomObjekat.Xpoz = PomObjekat2.Xpoz;
                                        ixx = ixx + 3;
                                    }
                                    else
                                    {
                                        bProveraDekompajlera = false;
                                        break;
                                    }
                                }

                                // PomObjekat2 holds the running result of the item. It stays
                                // non-null only while every part read so far was accepted, and
                                // each later part is read only in that case. If the item had no X
                                // position at all, it goes to the line handling further down.
                                if (PomObjekat2 != null)
                                {
                                    // Y comes in the same two forms: 9 takes four bytes and can
                                    // set RollingText, and 11 takes three. A rejected Y fails the
                                    // panel but doesn't end the loop.
                                    if (bPanel[ixx] == 9)
                                    {
                                        PomObjekat2 = ProveraXY(IskopirajIzNiza(bPanel, ixx, 4), 1, 1);
                                        if (PomObjekat2 != null)
                                        {
                                            PomObjekat.Ypoz = PomObjekat2.Ypoz;
                                            PomObjekat.RollingText = PomObjekat2.RollingText;
                                            ixx = ixx + 4;
                                        }
                                        else
                                        {
                                            bProveraDekompajlera = false;
                                        }

                                    }

                                    // Both Y forms are optional, so an item with only an X
                                    // position goes straight to the font check.
                                    if (bPanel[ixx] == 11)
                                    {
                                        PomObjekat2 = ProveraXY(IskopirajIzNiza(bPanel, ixx, 3), 0, 1);
                                        if (PomObjekat2 != null)
                                        {
                                            PomObjekat.Ypoz = PomObjekat2.Ypoz;
                                            ixx = ixx + 3;

                                        }
                                        else
                                        {
                                            bProveraDekompajlera = false;
                                        }
                                    }

                                    if (PomObjekat2 != null)
                                    {
                                        // A text item must have the 12 font and zoom command after
                                        // its position. ProveraFontaZooma fills FontIndex and Zoom
                                        // from the two bytes. A missing 12 fails the panel.
                                        if (bPanel[ixx] == 12)
                                        {
                                            PomObjekat2 = ProveraFontaZooma(IskopirajIzNiza(bPanel, ixx, 2));
                                            PomObjekat.FontIndex = PomObjekat2.FontIndex;

                                            PomObjekat.Zoom = PomObjekat2.Zoom;
                                            ixx = ixx + 2;
                                        }
                                        else
                                        {
                                            PomObjekat2 = null;
                                            bProveraDekompajlera = false;
                                        }

                                        if (PomObjekat2 != null)
                                        {
                                            // The color is optional, and its size depends on the
                                            // display. Grayscale uses two bytes, giving intensity
                                            // and color. RGB uses five bytes. TRS-compressed RGB
                                            // uses two bytes, and the second one is turned into R,
                                            // G and B by nadjiBoju.
                                            if (bPanel[ixx] == bTColor | bPanel[ixx] == bTRSColor)
                                            {
                                                if (tipdispleja == TipDispleja.Grayscale)
                                                {
                                                    PomObjekat2 = ProveraBojeObjekta(IskopirajIzNiza(bPanel, ixx, 2));
                                                    PomObjekat.Intenzitet = PomObjekat2.Intenzitet;
                                                    PomObjekat.BojaObjekta = PomObjekat2.BojaObjekta;
                                                    ixx = ixx + 2;
                                                }
                                                else if (tipdispleja == TipDispleja.RGB & !TRSKompresija)
                                                {
                                                    PomObjekat2 = ProveraBojeObjekta(IskopirajIzNiza(bPanel, ixx, 5));
                                                    PomObjekat.Intenzitet = PomObjekat2.Intenzitet;
                                                    PomObjekat.BojaObjekta = PomObjekat2.BojaObjekta;
                                                    ixx = ixx + 5;
                                                }
                                                else if (tipdispleja == TipDispleja.RGB & TRSKompresija)// za TRS2 kompresovane panele 
                                                {
                                                    // The TRS configuration is loaded before nadjiBoju
                                                    // maps the byte. Only the color bytes are replaced
                                                    // here: intensity stays 255, and PomObjekat2 keeps
                                                    // the font result, so the text read continues.
                                                    UcitajTRS_RGBKonfiguraciju();
                                                    byte[] BojeTRSkompresije = new byte[ 3];
                                                    boja Saturacija = new boja();
                                                    Saturacija = nadjiBoju(bPanel[ixx + 1]);
                                                    BojeTRSkompresije[0] = Saturacija.R;
                                                    BojeTRSkompresije[1] = Saturacija.G;
                                                    BojeTRSkompresije[2] = Saturacija.B;
                                                    PomObjekat.BojaObjekta = BojeTRSkompresije;
                                                    ixx = ixx + 2;
                                                }
                                            }

                                            if (PomObjekat2 != null)
                                            {
                                                //OBICAN TEKST
                                                if (bPanel[ixx] == 4 | bPanel[ixx] == 41)
                                                {
                                                    if (bPanel[ixx] == 4)
                                                    {
                                                        // A 4 is a plain text of four bytes. The font index
                                                        // must be below the count of known font encodings,
                                                        // and the font file with that index supplies the
                                                        // encoding passed to ProveraTeksta. An index outside
                                                        // that range fails the panel.
                                                        if (PomObjekat.FontIndex < iFontEncodingsFlpFonts.Count)
                                                        {
                                                            DMVFile PomFont = Fontovi.Single(s => s.Index == PomObjekat.FontIndex);
                                                            PomObjekat2 = ProveraTeksta(IskopirajIzNiza(bPanel, ixx, 4), 0, 0, PomFont.FontEncoding);
                                                        }

                                                        else
                                                        {
                                                            PomObjekat2 = null;
                                                        }


                                                        if (PomObjekat2 != null)
                                                        {
                                                            // A plain text doesn't set RollingText itself. It
                                                            // can still roll if one of its coordinates used a
                                                            // four-byte form. Only plain texts are counted in
                                                            // iBrojacPomTextohs.
                                                            PomObjekat.Text = PomObjekat2.Text;
                                                            PomObjekat.Tip = PomObjekat2.Tip;
                                                            iBrojacPomTextohs++;
                                                            ixx = ixx + 4;
                                                        }
                                                        else
                                                        {
                                                            bProveraDekompajlera = false;
                                                        }
                                                    }
                                                    // POMTEKSTOL
                                                    if (bPanel[ixx] == 41)
                                                    {
                                                        if (PomObjekat.FontIndex < iFontEncodingsFlpFonts.Count)
                                                        {
                                                            DMVFile PomFont = Fontovi.Single(s => s.Index == PomObjekat.FontIndex);
                                                            // A 41 is five bytes long and belongs to a rolling
                                                            // text. ProveraTeksta gets mode 1 and the number of
                                                            // 41 texts accepted so far, so the first one gets 0
                                                            // and the second 1.
                                                            PomObjekat2 = ProveraTeksta(IskopirajIzNiza(bPanel, ixx, 5), 1, iBrojacPomTextol, PomFont.FontEncoding);
                                                        }

                                                        else
                                                        {
                                                            PomObjekat2 = null;
                                                        }


                                                        if (PomObjekat2 != null)
                                                        {
                                                            PomObjekat.Text = PomObjekat2.Text;
                                                            PomObjekat.Tip = PomObjekat2.Tip;
                                                            // A 41 text always rolls: type 0, X reset to 0, and
                                                            // the panel's rolling speed. The slow-rolling
                                                            // resolution may change the type later.
                                                            PomObjekat.RollingText = true;
                                                            PomObjekat.RollingType = 0;
                                                            PomObjekat.Xpoz = 0;
                                                            PomObjekat.RollingSpeed = DisplayObject.RollingSpeed;
                                                            iBrojacPomTextol++;
                                                            ixx = ixx + 5;
                                                        }
                                                        else
                                                        {
                                                            bProveraDekompajlera = false;
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // A complete position, font and color with no text
                                                    // command after them leaves PomObjekat2 null.
                                                    // Nothing is added for this item, and no failure is
                                                    // recorded.
                                                    PomObjekat2 = null;
                                                }

                                            }
                                        }
                                    }
                                }

                                if (PomObjekat2 != null)
                                {
                                    // An accepted text is appended in reading order. RollingText
                                    // can come from a 41 or from a four-byte coordinate form, and
                                    // either one makes the whole panel a rolling panel and gives
                                    // the text the panel speed.
                                    if (PomObjekat.RollingText)
                                    {
                                        DisplayObject.RollingText = true;
                                        PomObjekat.RollingSpeed = DisplayObject.RollingSpeed;//postavljanje brzine teksta
                                    }

                                    DisplayObject.Textobjects.Add(PomObjekat);

                                }
                                else
                                {
                                    // Reached when the item had no accepted text. An optional
                                    // color is read with the same size rules as above and kept on
                                    // PomObjekat, so a line that follows carries it.
                                    if (bPanel[ixx] == bTColor | bPanel[ixx] == bTRSColor)
                                    {
                                        if (tipdispleja == TipDispleja.Grayscale)
                                        {
                                            PomObjekat2 = ProveraBojeObjekta(IskopirajIzNiza(bPanel, ixx, 2));
                                            PomObjekat.Intenzitet = PomObjekat2.Intenzitet;
                                            PomObjekat.BojaObjekta = PomObjekat2.BojaObjekta;
                                            ixx = ixx + 2;
                                        }
                                        else if (tipdispleja == TipDispleja.RGB & !TRSKompresija)
                                        {
                                            PomObjekat2 = ProveraBojeObjekta(IskopirajIzNiza(bPanel, ixx, 5));
                                            PomObjekat.Intenzitet = PomObjekat2.Intenzitet;
                                            PomObjekat.BojaObjekta = PomObjekat2.BojaObjekta;
                                            ixx = ixx + 5;
                                        }
                                        else if (tipdispleja == TipDispleja.RGB & TRSKompresija)// za TRS2 kompresovane panele 
                                        {
                                            UcitajTRS_RGBKonfiguraciju();
                                            byte[] BojeTRSkompresije = new byte[ 3];
                                            boja Saturacija = new boja();
                                            Saturacija = nadjiBoju(bPanel[ixx + 1]);
                                            BojeTRSkompresije[0] = Saturacija.R;
                                            BojeTRSkompresije[1] = Saturacija.G;
                                            BojeTRSkompresije[2] = Saturacija.B;
                                            PomObjekat.BojaObjekta = BojeTRSkompresije;
                                            ixx = ixx + 2;
                                        }
                                    }

                                    //Begin Footer
                                    if (bPanel[ixx] == 34)
                                    {
                                        // A line is two bytes, 34 and its row. It is stored as a
                                        // HorizontalLine text object with that Ypoz and the
                                        // current color, at its place among the texts.
                                        PomObjekat.Ypoz = bPanel[ixx + 1];
                                        ixx = ixx + 2;
                                        PomObjekat.Tip = "HorizontalLine";
                                        DisplayObject.Textobjects.Add(PomObjekat);
                                    }
                                }
                                // Both counters advance once per item, lines included, and only
                                // break skips them. After the third item, iIndeksPredhodnogTeksta
                                // is 2 and iBrojacSvihTekstova is 3. While that third item is
                                // being read they are 1 and 2.
                                iIndeksPredhodnogTeksta = iBrojacSvihTekstova; //uvek se postavlja na korak prethodnog teksta
                                iBrojacSvihTekstova++;  //brojac svih tekstova u panelu
                            }


                            // Any text or line turns the panel into a text panel, even when an
                            // image reference was accepted before it.
                            if (DisplayObject.Textobjects.Count > 0)
                            {
                                DisplayObject.TipElementa = "Tekst";
                            }

                            if (bPanel[ixx] == 3)//3 - Freeze - prikaz pre postavljanja loop-a
                            {
                                if (bPanel[ixx + 1] == 0x00 || bPanel[ixx + 1] == 0x01)
                                {
                                    DisplayObject.Freeze = bPanel[ixx + 2] * 256 + bPanel[ixx + 3];
                                    if (DisplayObject.Freeze == 0)
                                    {
                                        DisplayObject.Freeze = 1;
                                    }
                                    ixx = ixx + 4;
                                }
                                else
                                {
                                    bProveraDekompajlera = false;
                                }
                            }

                            // 7 closes the header. After it may come a transition, the loop end,
                            // and then one of three things: the panel end 44, the slow-rolling
                            // commands, or a second header. Without a 7 nothing more is read, and
                            // the panel is accepted as parsed so far.
                            if (bPanel[ixx] == 7)
                            {
                                ixx++;
                                if (bPanel[ixx] == 16)// 16 – Asinhroni link - prozor
                                {
                                    // A transition here always advances six bytes, whatever its
                                    // IndeksMedija, and with an active loop it sets LoopAfterWipe.
                                    Poseduje = ProveraPrelaza(IskopirajIzNiza(bPanel, ixx, 7));
                                    if (Poseduje != null)
                                    {
                                        Poseduje.TipElementa = "Prelaz";
                                        if(DisplayObject.Loop>0)
                                        {
                                            DisplayObject.LoopAfterWipe = true;
                                        }
                                        ixx = ixx + 6;
                                    }
                                    else
                                    {
                                        bProveraDekompajlera = false;
                                    }
                                }

                                if (DisplayObject.Loop > 0)
                                {
                                    if (bPanel[ixx] == 29)//29 – Loop brojac kraj
                                    {
                                        // The loop end is checked only when a loop is active and a
                                        // 29 is present. ProveraLoopaKraj's result replaces the
                                        // flag, and ixx moves past the four bytes only on success.
                                        bProveraDekompajlera = ProveraLoopaKraj(IskopirajIzNiza(bPanel, ixx, 4), iIndeksPocetkaLoopa, iDuzinaLC);
                                        if (bProveraDekompajlera)
                                        {
                                            ixx = ixx + 4;
                                        }
                                    }
                                }

                                if (bPanel[ixx]== 44)//44 – Antedated Event - kraj panela
                                {
                                    // A panel that ends here keeps Slika only when no text or line
                                    // was read. Anything else, including a panel with no items at
                                    // all, becomes Tekst.
                                    if (DisplayObject.TipElementa != "Slika")
                                    {
                                        DisplayObject.TipElementa = "Tekst";
                                    }
                                }
                                else //rolling tekst
                                {
                                    // The slow-rolling section runs when the panel rolls and fast
                                    // rolling is off. Otherwise a second header may describe the
                                    // rolling or blinking layout. If neither applies, the panel is
                                    // accepted as parsed.
                                    if (DisplayObject.RollingText && !bFastRolling)
                                    {
                                        // Each 0x17 or 0x18 entry is two bytes: the command and a
                                        // variable index. The index minus 3 addresses the panel
                                        // lists, so index 3 means the first variable entry read
                                        // after the rolling command and 4 the second.
                                        while (bPanel[ixx] == 0x17 | bPanel[ixx] == 0x18)
                                        {
                                            if (bPanel[ixx] == 0x17) //naredba za inkrement za rolling text
                                            {
                                                // The same change is applied to every slow-rolling
                                                // text that uses this variable. A text's change
                                                // count is thus positive when its variable is raised
                                                // more often than lowered.
                                                listaPromeneVrednostiPromenljivihPanela[bPanel[ixx + 1] - 3]++;
                                                for (int i = 0; i < listaSlowRollingTekstova.Count; i++)
                                                {
                                                    for (int j = 0; j < listaSlowRollingTekstova[i].BrojPromenljivihTeksta; j++)
                                                    {
                                                        if (listaSlowRollingTekstova[i].listaIndeksaPromenljivihTeksta[j] == bPanel[ixx + 1])
                                                        {
                                                            listaSlowRollingTekstova[i].listaPromeneVrednostiPromenljivihTeksta[j]++;
                                                        }
                                                    }
                                                }
                                            }
                                            else //naredba za dekrement za rolling text
                                            {
                                                // Same as the 0x17 case, with a decrement to the
                                                // panel list and to each slow-rolling text that uses
                                                // the variable.
                                                listaPromeneVrednostiPromenljivihPanela[bPanel[ixx + 1] - 3]--;
                                                for (int i = 0; i < listaSlowRollingTekstova.Count; i++)
                                                {
                                                    for (int j = 0; j < listaSlowRollingTekstova[i].BrojPromenljivihTeksta; j++)
                                                    {
                                                        if (listaSlowRollingTekstova[i].listaIndeksaPromenljivihTeksta[j] == bPanel[ixx + 1])
                                                        {
                                                            listaSlowRollingTekstova[i].listaPromeneVrednostiPromenljivihTeksta[j]--;
                                                        }
                                                    }
                                                }
                                            }

                                            ixx = ixx + 2;
                                        }

                                        // Rolling texts are paired with listaSlowRollingTekstova
                                        // by order: the nth text with RollingText uses entry n.
                                        int iIndexSlowRolling = 0;
                                        for (int i = 0; i < DisplayObject.Textobjects.Count; i++)
                                        {
                                            if (DisplayObject.Textobjects[i].RollingText)
                                            {
                                                PomObjekat = DisplayObject.Textobjects[i];
                                                // The rolling type comes from where a text starts
                                                // and how its variables move. This branch handles
                                                // texts that start at or beyond iSirinaDispleja,
                                                // with the other branches following the same
                                                // pattern.
                                                if (PomObjekat.Xpoz >= iSirinaDispleja)//ako tekst pocinje desno od desne ivice displeja
                                                {
                                                    // One variable means the text moves along a single
                                                    // axis. Its axis and the sign of its accumulated
                                                    // change decide the type.
                                                    if (listaSlowRollingTekstova[iIndexSlowRolling].BrojPromenljivihTeksta == 1)// ako ima jedna promenljiva u tekstu
                                                    {
                                                        // A single X variable for a text starting on the
                                                        // right gives type 0, with X reset to 0. For
                                                        // example, with iSirinaDispleja 128, a text at X 130
                                                        // moving by X becomes type 0 at X 0.
                                                        if (listaSlowRollingTekstova[iIndexSlowRolling].listaKoordinatnihOsaPromenljivihTeksta[0] == 0)//ako je promenljiva X
                                                        {
                                                            PomObjekat.RollingType = 0;
                                                            PomObjekat.Xpoz = 0; //zavrsava tipom 0, levi rolling - od desno
                                                        }
                                                        else
                                                        {
                                                            // A single Y variable gives type 2 when its change
                                                            // is positive and 3 otherwise, with Y reset to 0. A
                                                            // change of zero also gives 3.
                                                            if (listaSlowRollingTekstova[iIndexSlowRolling].listaPromeneVrednostiPromenljivihTeksta[0] > 0)
                                                            {
                                                                PomObjekat.RollingType = 2;
                                                                PomObjekat.Ypoz = 0;
                                                            }
                                                            else
                                                            {
                                                                PomObjekat.RollingType = 3;
                                                                PomObjekat.Ypoz = 0;
                                                            }

                                                        }

                                                    }
                                                    else
                                                    {
                                                        // With no variable or more than one, the start row
                                                        // decides. Above the display gives type 4 at 0,0. At
                                                        // or below the bottom gives type 6 with the text
                                                        // placed on the bottom edge. A text starting inside
                                                        // the rows keeps its type.
                                                        if (PomObjekat.Ypoz < 0)
                                                        {
                                                            PomObjekat.RollingType = 4;
                                                            PomObjekat.Xpoz = 0;
                                                            PomObjekat.Ypoz = 0;
                                                        }
                                                        else if (PomObjekat.Ypoz >= iVisinaDispleja)
                                                        {
                                                            PomObjekat.RollingType = 6;
                                                            PomObjekat.Xpoz = 0;

                                                            // The bottom placement needs the height of the
                                                            // text's font, which is read from the font file with
                                                            // that index.
                                                            DMVFile PomDO = Fontovi.Single(s => s.Index == PomObjekat.FontIndex);
                                                            FileStream FontSt = new FileStream(PomDO.Path, FileMode.Open, FileAccess.Read);
                                                            BinaryReader FontRead = new BinaryReader(FontSt);
                                                            byte[] FontBytes = new byte[ 2];
                                                            // The library file holds the font after its file header; the
                                                            // font's second byte is its height.
                                                            FontBytes = DMVFile.removePrefixAndSuffix(FontRead.ReadBytes((int)FontSt.Length));
                                                            FontRead.Close();
                                                            FontSt.Dispose();
                                                            int Visina = FontBytes[1];

                                                            // For example, with iVisinaDispleja 16 and a font 7
                                                            // rows high, Ypoz becomes 16 - 7 = 9.
                                                            PomObjekat.Ypoz = iVisinaDispleja - Visina;
                                                        }
                                                    }

                                                }
                                                else if (PomObjekat.Xpoz < 0) //ako tekst pocinje levo od leve ivice displeja 
                                                {
                                                    // A text starting left of the display mirrors the
                                                    // case above. A single X variable gives type 1, and
                                                    // a single Y variable gives type 2 or 3 by the sign
                                                    // of its change.
                                                    if (listaSlowRollingTekstova[iIndexSlowRolling].BrojPromenljivihTeksta == 1)// ako ima jedna promenljiva u tekstu
                                                    {
                                                        if (listaSlowRollingTekstova[iIndexSlowRolling].listaKoordinatnihOsaPromenljivihTeksta[0] == 0)//ako je promenljiva X
                                                        {
                                                            PomObjekat.RollingType = 1;
                                                            PomObjekat.Xpoz = 0;
                                                        }
                                                        else
                                                        {
                                                            if (listaSlowRollingTekstova[iIndexSlowRolling].listaPromeneVrednostiPromenljivihTeksta[0] > 0)
                                                            {
                                                                PomObjekat.RollingType = 2;
                                                                PomObjekat.Ypoz = 0;
                                                            }
                                                            else
                                                            {
                                                                PomObjekat.RollingType = 3;
                                                                PomObjekat.Ypoz = 0;
                                                            }

                                                        }

                                                    }
                                                    else
                                                    {
                                                        // With no variable or more than one, above the
                                                        // display gives type 5 at 0,0, and at or below the
                                                        // bottom gives type 7.
                                                        if (PomObjekat.Ypoz < 0)
                                                        {
                                                            PomObjekat.RollingType = 5;
                                                            PomObjekat.Xpoz = 0;
                                                            PomObjekat.Ypoz = 0;
                                                        }
                                                        else if (PomObjekat.Ypoz >= iVisinaDispleja)
                                                        {
                                                            PomObjekat.RollingType = 7;
                                                            PomObjekat.Xpoz = 0;
                                                            DMVFile PomDO = Fontovi.Single(s => s.Index == PomObjekat.FontIndex);
                                                            FileStream FontSt = new FileStream(PomDO.Path, FileMode.Open, FileAccess.Read);
                                                            BinaryReader FontRead = new BinaryReader(FontSt);
                                                            byte[] FontBytes = new byte[ 2];
                                                            // The library file holds the font after its file header; the
                                                            // font's second byte is its height.
                                                            FontBytes = DMVFile.removePrefixAndSuffix(FontRead.ReadBytes((int)FontSt.Length));
                                                            FontRead.Close();
                                                            FontSt.Dispose();
                                                            int Visina = FontBytes[1];

                                                            // Same bottom placement as type 6. For example, a
                                                            // 7-row font on a 16-row display starting at X -5, Y
                                                            // 20 becomes type 7 at X 0, Y 9.
                                                            PomObjekat.Ypoz = iVisinaDispleja - Visina;
                                                        }
                                                    }

                                                }
                                                else
                                                {
                                                    // A text starting within the width only gets a
                                                    // vertical type. Above the top gives type 2 and at
                                                    // or below the bottom gives type 3, both with Y
                                                    // reset to 0, matching the single-Y-variable cases.
                                                    // One inside the display keeps its type.
                                                    if (PomObjekat.Ypoz < 0)
                                                    {
                                                        PomObjekat.RollingType = 2;
                                                        PomObjekat.Ypoz = 0;
                                                    }
                                                    else if (PomObjekat.Ypoz >= iVisinaDispleja)
                                                    {
                                                        PomObjekat.RollingType = 3;
                                                        PomObjekat.Ypoz = 0;
                                                    }
                                                }
                                                // This index advances only for rolling texts, which
                                                // keeps the pairing with listaSlowRollingTekstova.
                                                iIndexSlowRolling++;
                                            }
                                        }


                                        //SLOW ROLLING
                                        bProveraDekompajlera = ProveraLoopaKraj(IskopirajIzNiza(bPanel, ixx, 4), iIndeksPocetkaLoopa, iDuzinaLC);

                                        // The slow-rolling section must close with an accepted
                                        // four-byte loop end followed directly by 44. Anything
                                        // else fails the panel.
                                        if (bProveraDekompajlera)
                                        {
                                            ixx = ixx + 4;
                                            if (bPanel[ixx] == 44)//44 - Antedated Event - kraj panela
                                            {
                                                bProveraDekompajlera = true;
                                            }
                                            else
                                            {
                                                bProveraDekompajlera = false;
                                            }
                                        }
                                    }
                                    else if (bPanel[ixx] == 13)//13 – Begin headers - svi parametri za pojavljivanje objekta i one koji se prikazuju kad je objekat prikazan
                                    {
                                        // The second header again needs 13 and then 5, and
                                        // anything else fails the panel.
                                        ixx++;
                                        if (bPanel[ixx] == 5)
                                        {
                                            ixx++;
                                            //PERMANENTNO ili ROLLING TEKST
                                            if (DisplayObject.RollingText)
                                            {
                                                DisplejObjekat PomRolling = new DisplejObjekat();
                                                // A rolling panel's second header starts with a
                                                // seven-byte rolling command. ProveraRollingTekst
                                                // supplies the text width, and a rejection fails the
                                                // panel.
                                                PomRolling = ProveraRollingTekst(IskopirajIzNiza(bPanel, ixx, 7));
                                                if (PomRolling != null)
                                                {
                                                    DisplayObject.SirinaTeksta = PomRolling.SirinaTeksta;
                                                    ixx = ixx + 7;

                                                    // Another 5 must follow the rolling command. After
                                                    // it comes one two-byte entry per 41 text read in
                                                    // the first header.
                                                    if (bPanel[ixx] == 0x05)
                                                    {
                                                        ixx++;
                                                        //niz sa indeksima rolujucih tekstova
                                                        int[] iNizIndeksaKrajnjihEfekata = new int[ iBrojacPomTextol];
                                                        int iBrojacRolluEfekata = 0;
                                                        int iBrojacKrajnjihEfekata1 = 0;
                                                        int iBrojacKrajnjihEfekata2 = 0;

                                                        for (int i = 0; i < DisplayObject.Textobjects.Count; i++)
                                                        {
                                                            if (DisplayObject.Textobjects[i].RollingText)
                                                            {
                                                                iNizIndeksaKrajnjihEfekata[iBrojacRolluEfekata] = i;
                                                                iBrojacRolluEfekata++;
                                                            }
                                                        }

                                                        iBrojacRolluEfekata = 0;
                                                        //provera LF da li pripadaju rolujucim tekstovima
                                                        for (int i = 0; i < iBrojacPomTextol; i++)
                                                        {
                                                            // The entries must be numbered in order, with either
                                                            // code accepted for each. With two 41 texts, 2A 00
                                                            // 30 01 passes. A wrong number fails the panel. A
                                                            // byte that is neither code is passed over without
                                                            // moving ixx.
                                                            if (bPanel[ixx] == 0x2A)
                                                            {
                                                                if (bPanel[ixx + 1] == i)
                                                                {
                                                                    iBrojacRolluEfekata++;
                                                                    ixx = ixx + 2;
                                                                }
                                                                else
                                                                {
                                                                    bProveraDekompajlera = false;
                                                                    break;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                if (bPanel[ixx] == 0x30)
                                                                {
                                                                    if (bPanel[ixx + 1] == i)
                                                                    {
                                                                        iBrojacRolluEfekata++;
                                                                        ixx = ixx + 2;
                                                                    }
                                                                    else
                                                                    {
                                                                        bProveraDekompajlera = false;
                                                                        break;
                                                                    }
                                                                }
                                                            }
                                                        }

                                                        iBrojacKrajnjihEfekata1 = 0;
                                                        // The end-state items are compared with
                                                        // DisplayObject's texts starting at entry
                                                        // iBrojacPomTextol, right after as many entries as
                                                        // the header had 41 texts. iBrojacKrajnjihEfekata1
                                                        // counts the plain 4 texts found here.
                                                        iBrojacKrajnjihEfekata2 = iBrojacPomTextol;
                                                        //PROVERA KRAJNJIH EFEKATA
                                                        while (bPanel[ixx] == 0x08 | bPanel[ixx] == 0x0A)
                                                        {
                                                            // Items are read in the header layout: position, the
                                                            // 12 font and zoom, optional color, then text. Each
                                                            // part is also compared with the paired header text,
                                                            // and a difference fails the panel.
                                                            PomObjekat = new DisplejObjekat.TextObject();
                                                            PomObjekat.Intenzitet = 255;
                                                            PomObjekat.BojaObjekta[0] = BojaPiksela.R;
                                                            PomObjekat.BojaObjekta[1] = BojaPiksela.G;
                                                            PomObjekat.BojaObjekta[2] = BojaPiksela.B;

                                                            PomObjekat2 = null;
                                                            if (bPanel[ixx] == 0x08)
                                                            {

                                                                PomObjekat2 = ProveraXY(IskopirajIzNiza(bPanel, ixx, 4), 1, 0);
                                                                if (PomObjekat2 != null)
                                                                {
                                                                    PomObjekat.Xpoz = PomObjekat2.Xpoz;
                                                                    PomObjekat.RollingText = PomObjekat2.RollingText;
                                                                    ixx = ixx + 4;
                                                                    // The X here must equal the paired header text's X.
                                                                    // A difference fails the panel, but reading
                                                                    // continues so the cursor still moves past the item.
                                                                    if (DisplayObject.Textobjects[iBrojacKrajnjihEfekata2].Xpoz != PomObjekat.Xpoz)//OVDE PROVERA KOORDINATA
                                                                    {
                                                                        bProveraDekompajlera = false;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    bProveraDekompajlera = false;
                                                                    break;
                                                                }

                                                            }

                                                            if (bPanel[ixx] == 0x0A)
                                                            {
                                                                PomObjekat2 = ProveraXY(IskopirajIzNiza(bPanel, ixx, 3), 0, 0);
                                                                if (PomObjekat2 != null)
                                                                {
                                                                    PomObjekat.Xpoz = PomObjekat2.Xpoz;
                                                                    ixx = ixx + 3;
                                                                }
                                                                else
                                                                {
                                                                    bProveraDekompajlera = false;
                                                                    break;
                                                                }

                                                            }

                                                            if (PomObjekat2 != null)
                                                            {
                                                                if (bPanel[ixx] == 0x09)
                                                                {
                                                                    PomObjekat2 = ProveraXY(IskopirajIzNiza(bPanel, ixx, 4), 1, 1);
                                                                    if (PomObjekat2 != null)
                                                                    {
                                                                        PomObjekat.Ypoz = PomObjekat2.Ypoz;
                                                                        PomObjekat.RollingText = PomObjekat2.RollingText;
                                                                        ixx = ixx + 4;
                                                                        // Y is compared the same way, and only for the
                                                                        // four-byte form.
                                                                        if (DisplayObject.Textobjects[iBrojacKrajnjihEfekata2].Ypoz != PomObjekat.Ypoz)//OVDE PROVERA KOORDINATA
                                                                        {
                                                                            bProveraDekompajlera = false;
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        bProveraDekompajlera = false;
                                                                    }
                                                                }

                                                                if (bPanel[ixx] == 0x0B)
                                                                {
                                                                    PomObjekat2 = ProveraXY(IskopirajIzNiza(bPanel, ixx, 3), 0, 1);
                                                                    if (PomObjekat2 != null)
                                                                    {
                                                                        PomObjekat.Ypoz = PomObjekat2.Ypoz;
                                                                        ixx = ixx + 3;
                                                                    }
                                                                    else
                                                                    {
                                                                        bProveraDekompajlera = false;
                                                                    }

                                                                }

                                                                if (PomObjekat2 != null)
                                                                {
                                                                    if (bPanel[ixx] == 0x0C)
                                                                    {
                                                                        PomObjekat2 = ProveraFontaZooma(IskopirajIzNiza(bPanel, ixx, 2));
                                                                        PomObjekat.FontIndex = PomObjekat2.FontIndex;
                                                                        PomObjekat.Zoom = PomObjekat2.Zoom;
                                                                        ixx = ixx + 2;
                                                                        // Font and zoom must both match the paired header
                                                                        // text. Otherwise the item stops here and the panel
                                                                        // fails.
                                                                        if (DisplayObject.Textobjects[iBrojacKrajnjihEfekata2].FontIndex != PomObjekat.FontIndex | DisplayObject.Textobjects[iBrojacKrajnjihEfekata2].Zoom != PomObjekat.Zoom)//provera fonta i zooma
                                                                        {
                                                                            PomObjekat2 = null;
                                                                            bProveraDekompajlera = false;
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        PomObjekat2 = null;
                                                                        bProveraDekompajlera = false;
                                                                    }

                                                                    if (PomObjekat2 != null)
                                                                    {
                                                                        // Only bTColor is accepted here, not bTRSColor. In
                                                                        // grayscale, intensity and all three color bytes
                                                                        // must match. In RGB only the three color bytes are
                                                                        // compared.
                                                                        if (bPanel[ixx] == bTColor)
                                                                        {
                                                                            if (tipdispleja == TipDispleja.Grayscale)
                                                                            {
                                                                                PomObjekat2 = ProveraBojeObjekta(IskopirajIzNiza(bPanel, ixx, 2));
                                                                                PomObjekat.Intenzitet = PomObjekat2.Intenzitet;
                                                                                PomObjekat.BojaObjekta = PomObjekat2.BojaObjekta;
                                                                                ixx = ixx + 2;
                                                                                if (DisplayObject.Textobjects[iBrojacKrajnjihEfekata2].Intenzitet != PomObjekat.Intenzitet | DisplayObject.Textobjects[iBrojacKrajnjihEfekata2].BojaObjekta[0] != PomObjekat.BojaObjekta[0] | DisplayObject.Textobjects[iBrojacKrajnjihEfekata2].BojaObjekta[1] != PomObjekat.BojaObjekta[1] | DisplayObject.Textobjects[iBrojacKrajnjihEfekata2].BojaObjekta[2] != PomObjekat.BojaObjekta[2])//provera boje
                                                                                {
                                                                                    PomObjekat2 = null;
                                                                                    bProveraDekompajlera = false;
                                                                                }

                                                                            }
                                                                            else if (tipdispleja == TipDispleja.RGB)
                                                                            {
                                                                                PomObjekat2 = ProveraBojeObjekta(IskopirajIzNiza(bPanel, ixx, 5));
                                                                                PomObjekat.Intenzitet = PomObjekat2.Intenzitet;
                                                                                PomObjekat.BojaObjekta = PomObjekat2.BojaObjekta;
                                                                                ixx = ixx + 5;
                                                                                if (DisplayObject.Textobjects[iBrojacKrajnjihEfekata2].BojaObjekta[0] != PomObjekat.BojaObjekta[0] | DisplayObject.Textobjects[iBrojacKrajnjihEfekata2].BojaObjekta[1] != PomObjekat.BojaObjekta[1] | DisplayObject.Textobjects[iBrojacKrajnjihEfekata2].BojaObjekta[2] != PomObjekat.BojaObjekta[2])//provera boje
                                                                                {
                                                                                    PomObjekat2 = null;
                                                                                    bProveraDekompajlera = false;
                                                                                }

                                                                            }
                                                                        }


                                                                        if (PomObjekat2 != null)
                                                                        {
                                                                            //PomTEKSTOL
                                                                            if (bPanel[ixx] == 0x04 | bPanel[ixx] == 0x29)
                                                                            {
                                                                                if (bPanel[ixx] == 0x04)
                                                                                {
                                                                                    if (PomObjekat.FontIndex < iFontEncodingsFlpFonts.Count)
                                                                                    {
                                                                                        DMVFile PomFont = Fontovi.Single(s => s.Index == PomObjekat.FontIndex);
                                                                                        PomObjekat2 = ProveraTeksta(IskopirajIzNiza(bPanel, ixx, 4), 0, 0, PomFont.FontEncoding);
                                                                                    }

                                                                                    else
                                                                                    {
                                                                                        PomObjekat2 = null;
                                                                                    }

                                                                                    if (PomObjekat2 != null)
                                                                                    {
                                                                                        PomObjekat.Text = PomObjekat2.Text;
                                                                                        PomObjekat.Tip = PomObjekat2.Tip;
                                                                                        // Each matching plain text is counted for the
                                                                                        // comparison with iBrojacPomTextohs after the loop.
                                                                                        iBrojacKrajnjihEfekata1++;
                                                                                        ixx = ixx + 4;
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        bProveraDekompajlera = false;
                                                                                    }

                                                                                }

                                                                                if (bPanel[ixx] == 0x29)
                                                                                {
                                                                                    if (PomObjekat.FontIndex < iFontEncodingsFlpFonts.Count)
                                                                                    {
                                                                                        DMVFile PomFont = Fontovi.Single(s => s.Index == PomObjekat.FontIndex);
                                                                                        PomObjekat2 = ProveraTeksta(IskopirajIzNiza(bPanel, ixx, 5), 1, iBrojacPomTextol, PomFont.FontEncoding);
                                                                                    }

                                                                                    else
                                                                                    {
                                                                                        PomObjekat2 = null;
                                                                                    }

                                                                                    if (PomObjekat2 != null)
                                                                                    {
                                                                                        PomObjekat.Text = PomObjekat2.Text;
                                                                                        PomObjekat.Tip = PomObjekat2.Tip;
                                                                                        PomObjekat.RollingText = true;
                                                                                        PomObjekat.RollingType = 0;
                                                                                        PomObjekat.Xpoz = 0;
                                                                                        PomObjekat.RollingSpeed = DisplayObject.RollingSpeed;
                                                                                        iBrojacPomTextol++;
                                                                                        ixx = ixx + 5;
                                                                                        bProveraDekompajlera = false;
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        bProveraDekompajlera = false;
                                                                                    }
                                                                                }
                                                                            }
                                                                            else
                                                                            {
                                                                                PomObjekat2 = null;
                                                                            }

                                                                        }
                                                                    }

                                                                }
                                                            }
                                                            //preskakanje horizontalnih linija pri poredjenju
                                                            iBrojacKrajnjihEfekata2++;
                                                            // After each item the comparison index moves on. One
                                                            // following HorizontalLine is skipped so that a line
                                                            // between header texts doesn't shift the pairing.
                                                            // Two lines in a row are not both skipped.
                                                            if (DisplayObject.Textobjects.Count > iBrojacKrajnjihEfekata2)
                                                            {
                                                                if (DisplayObject.Textobjects[iBrojacKrajnjihEfekata2].Tip == "HorizontalLine")
                                                                {
                                                                    iBrojacKrajnjihEfekata2++;
                                                                }
                                                            }
                                                        }

                                                        // The number of plain texts here must equal the
                                                        // number in the header. For example, a header with
                                                        // two 41 texts and one 4 text needs exactly one 4
                                                        // text here.
                                                        if (iBrojacKrajnjihEfekata1 == iBrojacPomTextohs)
                                                        {
                                                            // 7 is required next. It may be followed by a
                                                            // transition, which here advances seven bytes and
                                                            // sets LoopAfterWipe when a loop is active.
                                                            if (bPanel[ixx] == 0x07)
                                                            {
                                                                ixx++;
                                                                if (bPanel[ixx] == 0x10)// 16 – Asinhroni link - prozor
                                                                {
                                                                    Poseduje = ProveraPrelaza(IskopirajIzNiza(bPanel, ixx, 7));
                                                                    if (Poseduje != null)
                                                                    {
                                                                        Poseduje.TipElementa = "Prelaz";
                                                                        if (DisplayObject.Loop > 0)
                                                                        {
                                                                            DisplayObject.LoopAfterWipe = true;
                                                                        }
                                                                        ixx = ixx + 7;
                                                                    }
                                                                    else
                                                                    {
                                                                        bProveraDekompajlera = false;
                                                                    }
                                                                }
                                                                // After the 7 section four more bytes are skipped.
                                                                // Then, with an active loop, the loop end is checked
                                                                // and must be followed by 0x2C (44). Without a loop,
                                                                // 0x2C must come right away.
                                                                if (bProveraDekompajlera)
                                                                {
                                                                    ixx = ixx + 4;
                                                                    if (DisplayObject.Loop > 0)
                                                                    {
                                                                        bProveraDekompajlera = ProveraLoopaKraj(IskopirajIzNiza(bPanel, ixx, 5), iIndeksPocetkaLoopa, iDuzinaLC);
                                                                        if (bProveraDekompajlera)
                                                                        {
                                                                            ixx = ixx + 4;
                                                                            if (bPanel[ixx] != 0x2C)
                                                                            {
                                                                                bProveraDekompajlera = false;
                                                                            }
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        if (bPanel[ixx] != 0x2C)
                                                                        {
                                                                            bProveraDekompajlera = false;
                                                                        }
                                                                    }
                                                                }

                                                            }
                                                            else
                                                            {
                                                                bProveraDekompajlera = false;
                                                            }

                                                        }
                                                        else
                                                        {
                                                            bProveraDekompajlera = false;
                                                        }


                                                    }
                                                    else
                                                    {
                                                        bProveraDekompajlera = false;
                                                    }
                                                }
                                                else
                                                {
                                                    bProveraDekompajlera = false;
                                                }

                                            }
                                            else//PERMANENT
                                            {
                                                // A non-rolling panel with a second header is a
                                                // blinking panel. The second header lists what stays
                                                // visible, and each first-header item not found
                                                // there blinks.
                                                DisplayObject.Blinking = true;
                                            }
                                            // Only the non-rolling path sets Blinking, so this
                                            // block is skipped after a rolling second header.
                                            if (DisplayObject.Blinking)
                                            {
                                                if (DisplayObject.IndeksMedija >= 0)
                                                {
                                                    // When the panel has an image, the second header may
                                                    // repeat a four-byte image reference 0x28 (40). It
                                                    // is only validated and consumed, because the image
                                                    // was already taken from the first header.
                                                    if (bPanel[ixx] == 0x28)
                                                    {
                                                        SlikaObject = ProveraSlike(IskopirajIzNiza(bPanel, ixx, 4));
                                                        if (SlikaObject != null)
                                                        {
                                                            ixx = ixx + 4;
                                                        }
                                                        else
                                                        {
                                                            bProveraDekompajlera = false;
                                                        }
                                                    }
                                                }

                                                // WPozadinskiTekst only collects the second header's
                                                // items for comparison and is never added to
                                                // DekompajliraniDO.
                                                DisplejObjekat WPozadinskiTekst = new DisplejObjekat();
                                                // Items use the header layout again: 0x08/0x0A
                                                // positions, 0x09/0x0B rows, the 0x0C font, the
                                                // color, then 0x04 or 0x29 text, or a 0x22 (34)
                                                // line.
                                                while (bPanel[ixx] == 0x08 | bPanel[ixx] == 0x0A | bPanel[ixx] == 0x22)
                                                {
                                                    PomObjekat = new DisplejObjekat.TextObject();
                                                    PomObjekat.Intenzitet = 255;
                                                    PomObjekat.BojaObjekta[0] = BojaPiksela.R;
                                                    PomObjekat.BojaObjekta[1] = BojaPiksela.G;
                                                    PomObjekat.BojaObjekta[2] = BojaPiksela.B;

                                                    PomObjekat2 = null;
                                                    if (bPanel[ixx] == 0x08)
                                                    {
                                                        PomObjekat2 = ProveraXY(IskopirajIzNiza(bPanel, ixx, 4), 1, 0);
                                                        if (PomObjekat2 != null)
                                                        {
                                                            PomObjekat.Xpoz = PomObjekat2.Xpoz;
                                                            PomObjekat.RollingText = PomObjekat2.RollingText;
                                                            ixx = ixx + 4;
                                                        }
                                                        else
                                                        {
                                                            bProveraDekompajlera = false;
                                                            break;
                                                        }


                                                    }

                                                    if (bPanel[ixx] == 0x0A)
                                                    {
                                                        PomObjekat2 = ProveraXY(IskopirajIzNiza(bPanel, ixx, 3), 0, 0);
                                                        if (PomObjekat2 != null)
                                                        {
                                                            PomObjekat.Xpoz = PomObjekat2.Xpoz;
                                                            ixx = ixx + 3;
                                                        }
                                                        else
                                                        {
                                                            bProveraDekompajlera = false;
                                                            break;
                                                        }

                                                    }

                                                    if (PomObjekat2 != null)
                                                    {
                                                        if (bPanel[ixx] == 0x09)
                                                        {
                                                            PomObjekat2 = ProveraXY(IskopirajIzNiza(bPanel, ixx, 4), 1, 1);
                                                            if (PomObjekat2 != null)
                                                            {
                                                                PomObjekat.Ypoz = PomObjekat2.Ypoz;
                                                                PomObjekat.RollingText = PomObjekat2.RollingText;
                                                                ixx = ixx + 4;
                                                            }
                                                            else
                                                            {
                                                                bProveraDekompajlera = false;
                                                            }

                                                        }

                                                        if (bPanel[ixx] == 0x0B)
                                                        {
                                                            PomObjekat2 = ProveraXY(IskopirajIzNiza(bPanel, ixx, 3), 0, 1);
                                                            if (PomObjekat2 != null)
                                                            {
                                                                PomObjekat.Ypoz = PomObjekat2.Ypoz;
                                                                ixx = ixx + 3;

                                                            }
                                                            else
                                                            {
                                                                bProveraDekompajlera = false;
                                                            }

                                                        }

                                                        if (PomObjekat2 != null)
                                                        {
                                                            if (bPanel[ixx] == 0x0C)
                                                            {
                                                                PomObjekat2 = ProveraFontaZooma(IskopirajIzNiza(bPanel, ixx, 2));
                                                                PomObjekat.FontIndex = PomObjekat2.FontIndex;
                                                                PomObjekat.Zoom = PomObjekat2.Zoom;
                                                                ixx = ixx + 2;
                                                            }
                                                            else
                                                            {
                                                                PomObjekat2 = null;
                                                                bProveraDekompajlera = false;
                                                            }

                                                            if (PomObjekat2 != null)
                                                            {
                                                                if (bPanel[ixx] == bTColor)
                                                                {
                                                                    if (tipdispleja == TipDispleja.Grayscale)
                                                                    {
                                                                        PomObjekat2 = ProveraBojeObjekta(IskopirajIzNiza(bPanel, ixx, 2));
                                                                        PomObjekat.Intenzitet = PomObjekat2.Intenzitet;
                                                                        PomObjekat.BojaObjekta = PomObjekat2.BojaObjekta;
                                                                        ixx = ixx + 2;
                                                                        if (DisplayObject.Textobjects[iBrojac].Intenzitet != PomObjekat.Intenzitet | DisplayObject.Textobjects[iBrojac].BojaObjekta[0] != PomObjekat.BojaObjekta[0] | DisplayObject.Textobjects[iBrojac].BojaObjekta[1] != PomObjekat.BojaObjekta[1] | DisplayObject.Textobjects[iBrojac].BojaObjekta[2] != PomObjekat.BojaObjekta[2])//provera boje
                                                                        {
                                                                            PomObjekat2 = null;
                                                                            bProveraDekompajlera = false;
                                                                        }
                                                                    }
                                                                    else if (tipdispleja == TipDispleja.RGB)
                                                                    {
                                                                        PomObjekat2 = ProveraBojeObjekta(IskopirajIzNiza(bPanel, ixx, 5));
                                                                        PomObjekat.Intenzitet = PomObjekat2.Intenzitet;
                                                                        PomObjekat.BojaObjekta = PomObjekat2.BojaObjekta;
                                                                        ixx = ixx + 5;
                                                                        if (DisplayObject.Textobjects[iBrojac].BojaObjekta[0] != PomObjekat.BojaObjekta[0] | DisplayObject.Textobjects[iBrojac].BojaObjekta[1] != PomObjekat.BojaObjekta[1] | DisplayObject.Textobjects[iBrojac].BojaObjekta[2] != PomObjekat.BojaObjekta[2])//provera boje
                                                                        {
                                                                            PomObjekat2 = null;
                                                                            bProveraDekompajlera = false;
                                                                        }

                                                                    }
                                                                }

                                                                if (PomObjekat2 != null)
                                                                {
                                                                    //OBICAN TEKST
                                                                    if (bPanel[ixx] == 0x04 | bPanel[ixx] == 0x29)
                                                                    {
                                                                        if (bPanel[ixx] == 0x04)
                                                                        {
                                                                            if (PomObjekat.FontIndex < iFontEncodingsFlpFonts.Count)
                                                                            {
                                                                                DMVFile PomFont = Fontovi.Single(s => s.Index == PomObjekat.FontIndex);
                                                                                PomObjekat2 = ProveraTeksta(IskopirajIzNiza(bPanel, ixx, 4), 0, 0, PomFont.FontEncoding);
                                                                            }
                                                                            else
                                                                            {
                                                                                PomObjekat2 = null;
                                                                            }

                                                                            if (PomObjekat2 != null)
                                                                            {
                                                                                PomObjekat.Text = PomObjekat2.Text;
                                                                                PomObjekat.Tip = PomObjekat2.Tip;
                                                                                ixx = ixx + 4;
                                                                            }
                                                                            else
                                                                            {
                                                                                bProveraDekompajlera = false;
                                                                            }

                                                                        }
                                                                        // POMTEKSTOL
                                                                        if (bPanel[ixx] == 0x29)
                                                                        {
                                                                            if (PomObjekat.FontIndex < iFontEncodingsFlpFonts.Count)
                                                                            {
                                                                                DMVFile PomFont = Fontovi.Single(s => s.Index == PomObjekat.FontIndex);
                                                                                PomObjekat2 = ProveraTeksta(IskopirajIzNiza(bPanel, ixx, 5), 1, iBrojacPomTextol, PomFont.FontEncoding);
                                                                            }
                                                                            else
                                                                            {
                                                                                PomObjekat2 = null;
                                                                            }

                                                                            if (PomObjekat2 != null)
                                                                            {
                                                                                PomObjekat.Text = PomObjekat2.Text;
                                                                                PomObjekat.Tip = PomObjekat2.Tip;
                                                                                PomObjekat.RollingText = true;
                                                                                PomObjekat.RollingType = 0;
                                                                                PomObjekat.Xpoz = 0;
                                                                                PomObjekat.RollingSpeed = DisplayObject.RollingSpeed;
                                                                                iBrojacPomTextol++;
                                                                                ixx = ixx + 5;
                                                                                bProveraDekompajlera = false;
                                                                                PomObjekat2 = null;
                                                                            }
                                                                            else
                                                                            {
                                                                                bProveraDekompajlera = false;
                                                                            }

                                                                        }

                                                                    }
                                                                    else
                                                                    {
                                                                        PomObjekat2 = null;
                                                                    }



                                                                }
                                                            }
                                                        }
                                                    }
                                                    if (PomObjekat2 != null)
                                                    {
                                                        WPozadinskiTekst.Textobjects.Add(PomObjekat);
                                                    }
                                                    //Begin Footer
                                                    if (bPanel[ixx] == 0x22)
                                                    {
                                                        // A line here is two bytes, 0x22 and its row, and is
                                                        // kept as a HorizontalLine for the comparison.
                                                        PomObjekat.Ypoz = bPanel[ixx + 1];
                                                        ixx = ixx + 2;
                                                        PomObjekat.Tip = "HorizontalLine";
                                                        WPozadinskiTekst.Textobjects.Add(PomObjekat);
                                                    }
                                                }
                                                if (WPozadinskiTekst.Textobjects.Count > 0)
                                                {
                                                    //trepce samo ono sto se ne pojavljuje i u pozadinskom tekstu
                                                    for (int i = 0; i < DisplayObject.Textobjects.Count; i++)
                                                    {
                                                        // A header text stops blinking when the second
                                                        // header holds a text with the same text, X, Y, font
                                                        // and zoom; color isn't compared. A header line
                                                        // stops blinking when any item there, text or line,
                                                        // has its row.
                                                        DisplejObjekat.TextObject PrednjiTekst = DisplayObject.Textobjects[i];
                                                        bool bTrepce = true;
                                                        for (int j = 0; j < WPozadinskiTekst.Textobjects.Count; j++)
                                                        {
                                                            DisplejObjekat.TextObject PozadinskiTekst = WPozadinskiTekst.Textobjects[j];
                                                            if (PrednjiTekst.Tip == "Text")
                                                            {
                                                                if (PrednjiTekst.Text == PozadinskiTekst.Text && PrednjiTekst.Xpoz == PozadinskiTekst.Xpoz && PrednjiTekst.Ypoz == PozadinskiTekst.Ypoz && PrednjiTekst.FontIndex == PozadinskiTekst.FontIndex && PrednjiTekst.Zoom == PozadinskiTekst.Zoom)
                                                                {
                                                                    bTrepce = false;
                                                                }
                                                            }
                                                            if (PrednjiTekst.Tip == "HorizontalLine")
                                                            {
                                                                if (PrednjiTekst.Ypoz == PozadinskiTekst.Ypoz)
                                                                {
                                                                    bTrepce = false;
                                                                }
                                                            }
                                                        }
                                                        // For example, with header texts A and B and a
                                                        // second header holding only A, A stays steady and B
                                                        // blinks.
                                                        DisplayObject.Textobjects[i].Blinking = bTrepce;
                                                    }
                                                }
                                                else
                                                {
                                                    // If the second header lists nothing, every header
                                                    // item blinks, lines included.
                                                    for (int i = 0; i < DisplayObject.Textobjects.Count; i++)
                                                    {
                                                        DisplayObject.Textobjects[i].Blinking = true;
                                                    }
                                                }

                                                if (bPanel[ixx] == 3)//3 - Freeze - prikaz nakon defnisanja loop-a
                                                {
                                                    if (bPanel[ixx + 1] == 0x00 || bPanel[ixx + 1] == 0x01)
                                                    {
                                                        DisplayObject.Freeze = bPanel[ixx + 2] * 256 + bPanel[ixx + 3];
                                                        if (DisplayObject.Freeze == 0)
                                                        {
                                                            DisplayObject.Freeze = 1;
                                                        }
                                                        ixx = ixx + 4;
                                                    }
                                                    else
                                                    {
                                                        bProveraDekompajlera = false;
                                                    }
                                                }
                                                // The blinking layout must be followed by 0x07, then
                                                // an optional seven-byte transition, the loop part
                                                // and 0x2C (44). A missing 0x07 fails the panel.
                                                if (bPanel[ixx] == 0x07)
                                                {
                                                    ixx++;
                                                    if (bPanel[ixx] == 0x10)// 16 – Asinhroni link - prozor
                                                    {
                                                        Poseduje = ProveraPrelaza(IskopirajIzNiza(bPanel, ixx, 7));
                                                        if (Poseduje != null)
                                                        {
                                                            Poseduje.TipElementa = "Prelaz";
                                                            if (DisplayObject.Loop > 0)
                                                            {
                                                                DisplayObject.LoopAfterWipe = true;
                                                            }
                                                            
                                                            ixx = ixx + 7;

                                                        }
                                                        else
                                                        {
                                                            bProveraDekompajlera = false;
                                                        }
                                                    }

                                                    if (DisplayObject.Loop > 0)
                                                    {
                                                        if (bPanel[ixx] == 0x18)
                                                        {
                                                            // With an active loop, an optional two-byte 0x18
                                                            // entry is accepted when its second byte is 1 or 2,
                                                            // and any other value fails the panel. Four more
                                                            // bytes are then skipped before the final check.
                                                            if (bPanel[ixx + 1] == 0x01 | bPanel[ixx + 1] == 0x02)
                                                            {
                                                                ixx = ixx + 2;
                                                            }
                                                            else
                                                            {
                                                                bProveraDekompajlera = false;
                                                            }

                                                        }

                                                        if (bProveraDekompajlera)
                                                        {
                                                            ixx = ixx + 4;

                                                        }
                                                    }

                                                    // The panel must end on 0x2C (44) here. Nothing
                                                    // after it is read.
                                                    if (bPanel[ixx] == 0x2C)
                                                    {
                                                    }
                                                    else
                                                    {
                                                        bProveraDekompajlera = false;
                                                    }
                                                }
                                                else
                                                {
                                                    bProveraDekompajlera = false;
                                                }
                                            }


                                        }
                                        else
                                        {
                                            bProveraDekompajlera = false;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            bProveraDekompajlera = false;
                        }
                    }
                }
            }
            else
            {
                bProveraDekompajlera = false;
            }

            if (bProveraDekompajlera)
            {
                
                // Only a fully accepted panel changes DekompajliraniDO, and the transition goes in
                // before the object. If several transitions were read, only the last is kept,
                // since each one replaced Poseduje.
                if (Poseduje != null )
                {
                    DekompajliraniDO.Add(Poseduje);       // Dodavanje objekta prelaza
                }
                DekompajliraniDO.Add(DisplayObject);    // Dodavanje objekata
            }

            // On false, DekompajliraniDO is unchanged. The panel-variable lists and the
            // slow-rolling fields may still have been reset or filled by this call.
            return bProveraDekompajlera;

        }




    }

}
