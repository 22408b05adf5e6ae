/*
 * LoadDisplay reads the device's parameter set and checks it against the project: wide fonts,
 * required parameters, resolution, color type and, in sequencer mode, the sequencer version. If
 * the checks pass, it builds every memory image in memory. The external flash gets an FST, a FAT,
 * the compressed media and the fonts. The internal memory gets a font table, the compiled lists
 * with their strings, a list panels table, a list pointers table, a scheduler table and, in
 * sequencer mode, scenes, sequencer code and sequencer list pointers. With bMemoryMap set, the
 * same computation fills a tree of start, size and percent rows, and most capacity failures only
 * turn the percent red. Otherwise it opens communication, writes external then internal memory,
 * optionally runs verification, marks the device loaded and resets it; bNoAnswer gates every
 * transfer step and bContinueLoad is cleared on every early return.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Media;
using System.Drawing.Drawing2D;
using System.IO.Ports;
using System.IO;
using Gif.Components;

namespace DisplayStudio2011
{
    public partial class MainForm : Form
    {
        //Loading the display and animation playing except for AcceptButton which is beyound MainForm class
        public void LoadDisplay()
        {
            // bContinue stays true unless the sequencer version check below fails. It then gates
            // reading the sequencer parameters and building, checking and writing the scenes,
            // sequencer memory and sequencer list pointers.
            bool bContinue = true;
            // bContinueLoad and bVerifGreska are shared fields, reset on entry. bContinueLoad is
            // cleared on every early return and capacity failure. bVerifGreska is read at the end
            // of a successful verification to choose between sVerifyError and sVerifySuccessful.
            bContinueLoad = true;
            bVerifGreska = false;
            string currentverstr = "";
            // The IP address label is only updated for Ethernet connections; serial and one-wire
            // loads leave it as it is.
            if (Properties.Settings.Default.bEthernet)
            {
                PromeniLabelu(loaddisplayform.labelAddress, sCurrentIPAddress);
            }
            //Reading parameters from display
            PromeniLabelu(loaddisplayform.labelStatus, sReadingParameters);
            PromeniProgresbar(loaddisplayform.pbProgress, 0);
            // In memory map mode a second progress form, opensaveprojectprogress, gets a one-step
            // bar: 0 before the parameter read and 1 after it. The same two-step pattern is reused
            // for media compression further down.
            if (bMemoryMap)
            {
                PromeniLabelu(opensaveprojectprogress.labelStatus, sReadingParameters);
                PromeniProgresbarMaximum(opensaveprojectprogress.pbProgress,1);
                PromeniProgresbar(opensaveprojectprogress.pbProgress, 0);
            }
            // The Parametri object carries the connection kind and device address. Its
            // VrednostParametra lookups supply every address and size used later. In one-wire mode
            // it gets a single "Uchar" parameter slot instead of a read from the device.
            Parametri parametriEkrana = new Parametri();
            parametriEkrana.bOneWireCommunication = bOneWireCommunication;
            if (bOneWireCommunication)
            {
                parametriEkrana.parametar = new Parametar[1];
                parametriEkrana.parametar[0].Tip = "Uchar";
            }
            parametriEkrana.DeviceIPAddress = sCurrentIPAddress;
            bool vratio = false;
            // Only non-one-wire connections actually read the parameter set. One-wire mode forces
            // vratio to true, so it always goes to the comparison branch with no values read from
            // the device.
            if (!bOneWireCommunication)
            {
                vratio = parametriEkrana.OcitajParametre();
            }
            else
            {
                vratio = true;
            }

            if (bMemoryMap)
            {
                PromeniProgresbar(opensaveprojectprogress.pbProgress, 1);
            }

            // On a failed read every raised flag gets its own message box, so several boxes can
            // appear one after another. The method ends after this branch in every case, because
            // nothing follows the if/else.
            if (vratio == false)//There were some errors in communication
            {
                PromeniButtonEnabled(loaddisplayform.btnClose, true);
                bContinueLoad = false;
                PromeniLabelu(loaddisplayform.labelStatus, sErrorInCommunication);
                if (parametriEkrana.bNoParameters)
                {
                    // A new form with TopMost set is passed as the owner so this box is kept in
                    // front of other windows. The other error boxes in this branch are shown
                    // without an owner.
                    MessageBox.Show(new Form() { TopMost = true }, sNoParameters, sError,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                if (parametriEkrana.bComPortAlreadyUsed)
                {
                    MessageBox.Show(sComportAlreadyUsed, sError,
                   MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                if (parametriEkrana.bCantOpenPort)
                {
                    // The failing port name comes from SerijskaKom.comport, so it reflects
                    // whatever port that shared object holds at this moment.
                    MessageBox.Show(sCantOpenPort + " " + SerijskaKom.comport.PortName, sError,
                  MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                if (parametriEkrana.bCantOpenSocket)
                {
                    MessageBox.Show(sCantOpenSocket, sError,
                  MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                if (parametriEkrana.bNoActiveEthernetInterface)
                {
                    MessageBox.Show(sNoActiveEthernetInterface, sError,
                  MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            else//Everything is fine - comparing the reading parameters with the project 
            {
                // The required parameters are read as a chain: each lookup runs only while nothing
                // is missing yet. The first absent name stops the remaining required lookups, and
                // their fields keep whatever values they held before. A null from
                // VrednostParametra means absent. Int32.Parse throws on text that is not an
                // integer, and nothing here catches it.
                bool bParametarMissing = false;
                if (!bOneWireCommunication)
                {
                    string s = null;

                    // ListPointersAddr and ListPointersCount give the address and capacity of the
                    // list pointers table. The capacity is later compared with the number of
                    // timeline tabs, one list per tab.
                    s = parametriEkrana.VrednostParametra("ListPointersAddr");
                    if (s == null)
                    {
                        bParametarMissing = true;
                    }
                    else
                    {
                        iListPointersAddr = Int32.Parse(s);
                    }

                    if (bParametarMissing == false)
                    {
                        // The count is the number of one-byte slots in the list pointers table.
                        // The table written to the device is never shorter than this value.
                        s = parametriEkrana.VrednostParametra("ListPointersCount");
                        if (s == null)
                        {
                            bParametarMissing = true;
                        }
                        else
                        {
                            iListPointersCount = Int32.Parse(s);
                        }
                    }
                    if (bParametarMissing == false)
                    {
                        // ListPanelsAddr and ListPanelsCount locate the list panels table, which
                        // has 4 bytes per panel. The count bounds iTTPanelsCount, the number of
                        // non-wipe panels over all lists.
                        s = parametriEkrana.VrednostParametra("ListPanelsAddr");
                        if (s == null)
                        {
                            bParametarMissing = true;
                        }
                        else
                        {
                            iListPanelsAddr = Int32.Parse(s);
                        }
                    }

                    if (bParametarMissing == false)
                    {
                        s = parametriEkrana.VrednostParametra("ListPanelsCount");
                        if (s == null)
                        {
                            bParametarMissing = true;
                        }
                        else
                        {
                            iListPanelsCount = Int32.Parse(s);
                        }
                    }

                    if (bParametarMissing == false)
                    {
                        // IntFlashAddr is the internal address where the compiled list code
                        // starts. The strings follow it directly, and the addresses stored in the
                        // list panels table are offsets from this base.
                        s = parametriEkrana.VrednostParametra("IntFlashAddr");
                        if (s == null)
                        {
                            bParametarMissing = true;
                        }
                        else
                        {
                            iIntFlashAddr = Int32.Parse(s);
                        }
                    }


                    if (bParametarMissing == false)
                    {
                        // IntFlashSize is the limit for the compiled lists plus their strings,
                        // checked after the second compilation pass.
                        s = parametriEkrana.VrednostParametra("IntFlashSize");
                        if (s == null)
                        {
                            bParametarMissing = true;
                        }
                        else
                        {
                            iIntFlashSize = Int32.Parse(s);
                        }
                    }

                    if (bParametarMissing == false)
                    {
                        // ExternalFlashSize lands in iFlashSize and is used as a block count.
                        // byFST holds one byte per block, and the font area is iFlashSize -
                        // iFontFlashAddr blocks.
                        s = parametriEkrana.VrednostParametra("ExternalFlashSize");
                        if (s == null)
                        {
                            bParametarMissing = true;
                        }
                        else
                        {
                            iFlashSize = Int32.Parse(s);
                        }
                    }

                    if (bParametarMissing == false)
                    {
                        // FontFlashAddr is a block number. Media, FST and FAT must all end below
                        // it, and fonts are written to external flash starting at this block.
                        s = parametriEkrana.VrednostParametra("FontFlashAddr");
                        if (s == null)
                        {
                            bParametarMissing = true;
                        }
                        else
                        {
                            iFontFlashAddr = Int32.Parse(s);
                        }
                    }

                    if (bParametarMissing == false)
                    {
                        // FontTableAddr is where the font table is written. FontTableCount is the
                        // most fonts the device accepts, checked against the number of compressed
                        // fonts.
                        s = parametriEkrana.VrednostParametra("FontTableAddr");
                        if (s == null)
                        {
                            bParametarMissing = true;
                        }
                        else
                        {
                            iFontTableAddr = Int32.Parse(s);
                        }
                    }

                    if (bParametarMissing == false)
                    {
                        s = parametriEkrana.VrednostParametra("FontTableCount");
                        if (s == null)
                        {
                            bParametarMissing = true;
                        }
                        else
                        {
                            iFontTableCount = Int32.Parse(s);
                        }
                    }

                    if (bParametarMissing == false)
                    {
                        // FontRAMAddr is the first RAM address handed out to fonts in the font
                        // table. Each font takes its compressed length, and the total must stay
                        // within FontRAMSize.
                        s = parametriEkrana.VrednostParametra("FontRAMAddr");
                        if (s == null)
                        {
                            bParametarMissing = true;
                        }
                        else
                        {
                            iFontRAMAddr = Int32.Parse(s);
                        }
                    }

                    if (bParametarMissing == false)
                    {
                        s = parametriEkrana.VrednostParametra("FontRAMSize");
                        if (s == null)
                        {
                            bParametarMissing = true;
                        }
                        else
                        {
                            iFontRAMSize = Int32.Parse(s);
                        }
                    }

                    if (bParametarMissing == false)
                    {
                        // ListTimersAddr and ListTimersCount locate the scheduler table and bound
                        // its number of 8-byte entries.
                        s = parametriEkrana.VrednostParametra("ListTimersAddr");
                        if (s == null)
                        {
                            bParametarMissing = true;
                        }
                        else
                        {
                            iListTimersAddr = Int32.Parse(s);
                        }
                    }

                    if (bParametarMissing == false)
                    {
                        s = parametriEkrana.VrednostParametra("ListTimersCount");
                        if (s == null)
                        {
                            bParametarMissing = true;
                        }
                        else
                        {
                            iListTimersCount = Int32.Parse(s);
                        }
                    }

                    // Both dimensions are cleared before the read. If either one is missing, the
                    // missing-parameter branch below is chosen before the resolution comparison is
                    // reached.
                    iOcitanaSirina = 0;
                    iOcitanaVisina = 0;

                    if (bParametarMissing == false)
                    {
                        s = parametriEkrana.VrednostParametra("Display width");
                        if (s == null)
                        {
                            bParametarMissing = true;
                        }
                        else
                        {
                            iOcitanaSirina = Int32.Parse(s);
                        }
                    }

                    if (bParametarMissing == false)
                    {
                        s = parametriEkrana.VrednostParametra("Display height");
                        if (s == null)
                        {
                            bParametarMissing = true;
                        }
                        else
                        {
                            iOcitanaVisina = Int32.Parse(s);
                        }
                    }

                    //NOT MANDATORY PARAMETERS:
                    if (bParametarMissing == false)
                    {
                        // Color depth and basic color number are optional. When absent,
                        // iDubinaBojeOcitano and iBrojOsnovnihBojaOcitano keep whatever value they
                        // already held, and that value is still compared with the project's color
                        // settings below.
                        s = parametriEkrana.VrednostParametra("Color depth");
                        if (s != null)
                        {
                            iDubinaBojeOcitano = Int32.Parse(s);
                        }

                        s = parametriEkrana.VrednostParametra("Basic color number");
                        if (s != null)
                        {
                            iBrojOsnovnihBojaOcitano = Int32.Parse(s);
                        }
                    }

                    // Large font support defaults to 0 when the device does not report it. This
                    // makes the wide-font scan below run and can block the load.
                    iLargeFontSupport = 0;
                    if (bParametarMissing == false)
                    {
                        s = parametriEkrana.VrednostParametra("Large font support");
                        if (s != null)
                        {
                            iLargeFontSupport = Int32.Parse(s);
                        }
                    }
                    //NOT MANDATORY PARAMETERS:


                    if (bSekvencerMod && bParametarMissing == false)
                    {
                        // SeqVersion is required in sequencer mode. If it is missing,
                        // currentverstr stays empty, currentver keeps its default of 1, and the
                        // version warning appears before the missing-parameter error.
                        s = parametriEkrana.VrednostParametra("SeqVersion");
                        if (s == null)
                        {
                            bParametarMissing = true;
                        }
                        else
                        {
                            currentverstr = s;
                        }
                        // The default of 1 applies when the string is empty, so a device without a
                        // version is treated as too old for sequencer mode.
                        double currentver = 1;
                        if (currentverstr.Contains("."))
                        {
                            string first = currentverstr.Substring(0, currentverstr.IndexOf("."));
                            string second = currentverstr.Substring(currentverstr.IndexOf(".") + 1);
                            // The version is split at the dot and the part after it is divided by
                            // 10 per digit. "2.3" gives 2.3 and "2.10" gives 2.1.
                            currentver = double.Parse(first) + double.Parse(second) / Math.Pow(10, second.Length);
                        }
                        else if (currentverstr.Length > 0)
                        {
                            // Without a dot the whole string is parsed as a double. Both parses
                            // use the current culture and throw on text that is not a number.
                            currentver = double.Parse(currentverstr);
                        }

                        // A version below 2 warns and clears bContinue. The load still goes on,
                        // but no sequencer parameters are read and no scenes, sequencer memory or
                        // sequencer lists are built or written. bContinueLoad is not cleared by
                        // this case.
                        if (currentver < 2)
                        {
                            bContinue = false;
                            MessageBox.Show(sDeviceDoesntSupportSequencerMode, sWarning,
                             MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        if (bContinue)
                        {
                            // Unlike the chain above, each sequencer parameter is looked up even
                            // when an earlier one was missing. Any absent name sets
                            // bParametarMissing, which stops the load in the check further down.
                            s = parametriEkrana.VrednostParametra("ScenesAddr");
                            if (s == null)
                            {
                                bParametarMissing = true;
                            }
                            else
                            {
                                iScenesAddr = Int32.Parse(s);
                            }

                            // ScenesCnt is the number of scene rows in the scenes image. Each row
                            // is iBrojKanalaSekvencera bytes, so the written size is ScenesCnt
                            // times the channel count.
                            s = parametriEkrana.VrednostParametra("ScenesCnt");
                            if (s == null)
                            {
                                bParametarMissing = true;
                            }
                            else
                            {
                                iScenesCnt = Int32.Parse(s);
                            }

                            // SeqMemAddr is the base of the sequencer code. Every sequencer
                            // address written into that code, including list starts, subprogram
                            // calls, labels and gotos, is SeqMemAddr plus an offset.
                            s = parametriEkrana.VrednostParametra("SeqMemAddr");
                            if (s == null)
                            {
                                bParametarMissing = true;
                            }
                            else
                            {
                                iSeqMemAddr = Int32.Parse(s);
                            }

                            s = parametriEkrana.VrednostParametra("SeqMemSize");
                            if (s == null)
                            {
                                bParametarMissing = true;
                            }
                            else
                            {
                                iSeqMemSize = Int32.Parse(s);
                            }

                            s = parametriEkrana.VrednostParametra("SeqListAddr");
                            if (s == null)
                            {
                                bParametarMissing = true;
                            }
                            else
                            {
                                iSeqListAddr = Int32.Parse(s);
                            }

                            // SeqListCnt bounds the number of sequencer lists. The list pointer
                            // image has two bytes per list.
                            s = parametriEkrana.VrednostParametra("SeqListCnt");
                            if (s == null)
                            {
                                bParametarMissing = true;
                            }
                            else
                            {
                                iSeqListCnt = Int32.Parse(s);
                            }

                            s = parametriEkrana.VrednostParametra("SeqListLoaded");
                            if (s == null)
                            {
                                bParametarMissing = true;
                            }
                            else
                            {
                                iSeqListLoaded = Int32.Parse(s);
                            }

                            //NOT MANDATORY PARAMETERS:
                            s = parametriEkrana.VrednostParametra("NumberOfChannels");
                            if (s != null)
                            {
                                // NumberOfChannels is optional. When present but not an integer,
                                // TryParse sets iBrojKanalaSekvencera to 0, which makes every
                                // scene row empty. When absent, the previous channel count is
                                // kept.
                                Int32.TryParse(parametriEkrana.VrednostParametra("NumberOfChannels"), out iBrojKanalaSekvencera);
                            }
                            // The device type from the "Sequencer" section is trimmed and compared
                            // with the project's sequencer configuration name. A mismatch only
                            // warns and does not stop the load.
                            if (parametriEkrana.VrednostParametra("Device type", "Sequencer") != null)
                            {
                                string deviceType = parametriEkrana.VrednostParametra("Device type", "Sequencer");
                                deviceType = deviceType.Trim();
                                if (sSekvencerKonfiguracijaIme != deviceType)
                                {
                                    MessageBox.Show(sDeviceSequencerConfiguration + " Current: " + sSekvencerKonfiguracijaIme + ", Read from device: " + deviceType, sWarning,
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // One-wire mode reads nothing from the device, so large font support follows
                    // the project's bWideFonts. The resolution and color comparisons below use
                    // whatever values the read fields already hold.
                    bParametarMissing = false;
                    if (bWideFonts)
                    {
                        iLargeFontSupport = 1;
                    }
                    else
                    {
                        iLargeFontSupport = 0;
                    }
                }

                // The scan runs only when the device lacks large font support. OdrediSirinuFonta
                // loads each project font from sPutanjaFontovi. A width above 8 marks the project
                // as wide unless it is exactly 128: width 8 passes, 16 is wide and 128 passes.
                bool bWideFontSize = false;
                if (iLargeFontSupport == 0)
                {
                    for (int f = 0; f < flpFonts.Controls.Count; f++)
                    {
                        DisplejObjekat do1 = (DisplejObjekat)flpFonts.Controls[f];
                        int iSirina = OdrediSirinuFonta(sPutanjaFontovi + do1.FontFile);//load font
                        if (iSirina > 8 && iSirina != 128)
                        {
                            bWideFontSize = true;
                        }
                    }
                }

                // The checks run in a fixed order: wide fonts, missing parameters, resolution,
                // then color type. Only the first failing check is reported, and each one clears
                // bContinueLoad and returns.
                if ((iLargeFontSupport == 0) &&
                   (bWideFontSize == true))
                {
                    bContinueLoad = false;
                    if (bWideFontSize == true)
                    {
                        MessageBox.Show(new Form() { TopMost = true }, sWideFontsInProjectNotSupportedbyDisplay, sError,
                          MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return;
                }
                else if (bParametarMissing == true)
                {
                    bContinueLoad = false;
                    PromeniLabelu(loaddisplayform.labelStatus, sParametersMissing);
                    MessageBox.Show(sParametersMissing, sError,
                          MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                else if ((((displejmod != DisplejMod.Split) && (iOcitanaSirina != iSirinaDispleja)) ||
                        ((displejmod != DisplejMod.Split) && (iOcitanaVisina != iVisinaDispleja))) ||
                    ((displejmod == DisplejMod.Split) && (iOcitanaSirina != iSirinaDispleja / iNumofHorizontalDisplays)) ||
                       ((displejmod == DisplejMod.Split) && (iOcitanaVisina != iVisinaDispleja / iNumofVerticalDisplays)))
                {
                    bContinueLoad = false;
                    PromeniLabelu(loaddisplayform.labelStatus, sWrongResolution);
                    MessageBox.Show(sWrongResolutionAdjustDisplayResolution, sError,
                          MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                else if ((iDubinaBojeOcitano != iDubinaBoje) || (iBrojOsnovnihBojaOcitano != iBrojOsnovnihBoja))
                {
                    bContinueLoad = false;
                    PromeniLabelu(loaddisplayform.labelStatus, sWrongColorType);
                    MessageBox.Show(sWrongColorTypeAdjustDisplayColorType, sError,
                          MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                else
                {

                    // The packet size defaults to 64 and otherwise is the device's maximum minus
                    // 9, so 128 gives 119. In one-wire mode iPacketSize keeps its previous value.
                    // It sets the chunk size for every internal memory write and verify.
                    string temps;
                    if (!bOneWireCommunication)
                    {
                        temps = parametriEkrana.VrednostParametra("Max packet size");
                        iPacketSize = 64;
                        if (temps != null)
                        {
                            iPacketSize = Int32.Parse(temps) - 9;//Because of the command overhead
                        }
                    }


                    // A real load first marks the device as not loaded, and the marks are set back
                    // to 255 only after every write succeeds. Normal connections do this only in
                    // Project display mode, through LoadStatus and, in sequencer mode,
                    // SeqListLoaded. One-wire connections always do it through parameter number
                    // iLoadStatusRBR.
                    if (!bMemoryMap)
                    {
                        if (!bOneWireCommunication)
                        {
                            if (displejmod == DisplejMod.Project)
                            {
                                parametriEkrana.IzmeniVrednost("LoadStatus, 255=Loaded", "0");
                                if (bSekvencerMod)
                                {
                                    parametriEkrana.IzmeniVrednost("SeqListLoaded", "0");
                                }
                            }
                        }
                        else
                        {
                            parametriEkrana.IzmeniVrednost(iLoadStatusRBR, "0");
                        }
                    }
                    PromeniLabelu(loaddisplayform.labelStatus, sPreparingMedia);
                    PromeniProgresbar(loaddisplayform.pbProgress, 0);

                    // Memory map tree: grupaProject holds External and Internal memory. External
                    // memory holds Media, with FST, FAT, Animations, Wipes and Images under it,
                    // and Fonts. Internal memory holds Lists and Fonts. The sequencer lists group
                    // is attached only later in sequencer mode. Group rows get the columns used,
                    // capacity and percent, and column 4 turns red above 100 %.
                    if (bMemoryMap)
                    {
                        grupaProject = new TreeListViewItem(sgrupaProject);
                        grupaExternalMemory = new TreeListViewItem(sgrupaExternalMemory);
                        grupaExternalMedia = new TreeListViewItem(sgrupaExternalMedia);
                        grupaExternalMediaFST = new TreeListViewItem(sgrupaExternalMediaFST);
                        grupaExternalMediaFAT = new TreeListViewItem(sgrupaExternalMediaFAT);
                        grupaExternalMediaAnimations = new TreeListViewItem(sgrupaExternalMediaAnimations);
                        grupaExternalMediaWipes = new TreeListViewItem(sgrupaExternalMediaWipes);
                        grupaExternalMediaImages = new TreeListViewItem(sgrupaExternalMediaImages);
                        grupaExternalFonts = new TreeListViewItem(sgrupaExternalFonts);
                        grupaInternalMemory = new TreeListViewItem(sgrupaInternalMemory);
                        grupaInternalLists = new TreeListViewItem(sgrupaInternalLists);
                        grupaInternalFonts = new TreeListViewItem(sgrupaInternalFonts);
                        grupaInternalSequencerLists = new TreeListViewItem(sgrupaInternalSequencerLists);
                        memorymapfont = new Font("Microsoft Sans Serif", 8.25F,
                            FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
                        grupaExternalMediaAnimations.Font = memorymapfont;
                        grupaExternalMediaAnimations.Items.Sortable = false;
                        grupaExternalMediaWipes.Font = memorymapfont;
                        grupaExternalMediaWipes.Items.Sortable = false;
                        grupaExternalMediaImages.Font = memorymapfont;
                        grupaExternalMediaImages.Items.Sortable = false;
                        grupaExternalMedia.Font = memorymapfont;
                        grupaExternalMedia.Items.Sortable = false;
                        grupaExternalFonts.Font = memorymapfont;
                        grupaExternalFonts.Items.Sortable = false;
                        grupaInternalLists.Font = memorymapfont;
                        grupaInternalLists.Items.Sortable = false;
                        grupaInternalFonts.Font = memorymapfont;
                        grupaInternalFonts.Items.Sortable = false;
                        grupaInternalSequencerLists.Font = memorymapfont;
                        grupaInternalSequencerLists.Items.Sortable = false;
                        grupaExternalMemory.Font = memorymapfont;
                        grupaExternalMemory.Items.Sortable = false;
                        grupaInternalMemory.Font = memorymapfont;
                        grupaInternalMemory.Items.Sortable = false;
                        grupaProject.Font = memorymapfont;
                        memorymap.tlvMemorijskaMapa.Items.Add(grupaProject);
                        grupaExternalMedia.Items.Add(grupaExternalMediaFST);
                        grupaExternalMedia.Items.Add(grupaExternalMediaFAT);
                        grupaExternalMedia.Items.Add(grupaExternalMediaAnimations);
                        grupaExternalMedia.Items.Add(grupaExternalMediaWipes);
                        grupaExternalMedia.Items.Add(grupaExternalMediaImages);
                        grupaExternalMemory.Items.Add(grupaExternalMedia);
                        grupaExternalMemory.Items.Add(grupaExternalFonts);
                        grupaInternalMemory.Items.Add(grupaInternalLists);
                        grupaInternalMemory.Items.Add(grupaInternalFonts);
                        grupaProject.Items.Add(grupaExternalMemory);
                        grupaProject.Items.Add(grupaInternalMemory);
                    }


                    if (bMemoryMap)
                    {
                        PromeniLabelu(opensaveprojectprogress.labelStatus, sCompressingMedia);
                        PromeniProgresbar(opensaveprojectprogress.pbProgress, 0);
                    }
                    
                    // ArrayCompressedMedia returns one compressed array per media item. The FAT
                    // loop indexes sNizMedija, iVrstaMedija and iBrojFrejmovaMedija with the same
                    // index, so those arrays must line up with this one.
                    byte[][] byKompresovano = ArrayCompressedMedia(true);
                    if (bMemoryMap)
                    {
                        PromeniProgresbar(opensaveprojectprogress.pbProgress, 1);
                    }
                    // Compression is done, so the load form's bar jumps to its maximum before the
                    // FAT and FST are built.
                    int iProgressVrednost = ProgresbarMaximum(loaddisplayform.pbProgress);
                    PromeniProgresbar(loaddisplayform.pbProgress, iProgressVrednost);
                    // iBlokovi holds each media item's block count and iStartBlokovi its first
                    // block. Both are filled in the FAT loop; iStartBlokovi is also passed to
                    // KompajlerPanela when the lists are compiled.
                    int[] iBlokovi = new int[byKompresovano.Length];//Flsae memory for media


                    int[] iStartBlokovi = new int[byKompresovano.Length];

                    int iBlockNumber = 0;

                    //-------------PREPARING FST---------------------------------------------
                    byte[] byFST = new byte[iFlashSize];
                    int i;
                    for (i = 0; i < iFlashSize; i++)//Clear external Flash
                    {
                        byFST[i] = 0xFF;
                    }

                    // The FST needs one byte per block of flash, stored in blocks that carry
                    // iBlockSize - 8 data bytes. For example, with iFlashSize 4096 and iBlockSize
                    // 264, ceil(4096 / 256) gives 16 FST blocks.
                    int iFSTNumOfBlocks = (int)Math.Ceiling((decimal)iFlashSize / (decimal)(iBlockSize - 8));
                    //--------------------------------------------FST END
                    //-------------PREPARING FAT---------------------------------------------
                    int iFATNumOfBlocks = 0;
                    if (byKompresovano.Length > 0)
                    {
                        // Each FAT entry is 18 bytes. Each FAT block gives up 2 header bytes, 2
                        // next-block bytes and 8 more bytes from the block size, leaving
                        // iBlockSize - 12, which holds (iBlockSize - 12) / 18 whole entries. With
                        // iBlockSize 264, 30 media need ceil(30 / 14) = 3
                        // blocks. With no media the FAT takes no blocks at all.
                        iFATNumOfBlocks = (int)Math.Ceiling((decimal)byKompresovano.Length / (decimal)((iBlockSize - 2-2 - 8) / 18));
                    }
                    // byFAT is made of whole blocks of iBlockSize - 8 bytes. With no media it is
                    // an empty array, and the FAT write then covers zero blocks.
                    byte[] byFAT = new byte[(iFATNumOfBlocks) * (iBlockSize - 8)];
                    //--------------------------------------------FAT END

                    if (bMemoryMap)
                    {
                        // The FST starts at block 0 and the FAT at block iFSTNumOfBlocks, right
                        // after it. These are the same start blocks used when writing and
                        // verifying.
                        grupaExternalMediaFST.SubItems.Add("0");
                        grupaExternalMediaFST.SubItems.Add(iFSTNumOfBlocks.ToString());
                        grupaExternalMediaFAT.SubItems.Add(iFSTNumOfBlocks.ToString());
                        grupaExternalMediaFAT.SubItems.Add(iFATNumOfBlocks.ToString());

                    }
                    // Media blocks start right after the FST and FAT. iBlockNumber then walks
                    // forward by each item's block count, so the items sit back to back in FAT
                    // order.
                    iBlockNumber = iFSTNumOfBlocks + iFATNumOfBlocks;
                    // This is the same entries-per-block value used for iFATNumOfBlocks. With
                    // iBlockSize 264 it gives 252 / 18 = 14 entries, filling bytes 2 to 253 and
                    // leaving the last two bytes of the 256-byte block for the next-block number.
                    int numoffilesinblock = (iBlockSize - 2-2 - 8)/18;
                    for (int block = 0; block < iFATNumOfBlocks; block++)
                    {
                        byte[] byBlock = new byte[iBlockSize - 8];
                        // Only the first FAT block gets the two header bytes 0x10 0x01. Later
                        // blocks leave bytes 0 and 1 as zero.
                        if (block == 0)
                        {
                            byBlock[0] = (byte)0x10;
                            byBlock[1] = (byte)0x01;
                        }
                        // Each full block takes numoffilesinblock entries and the last block takes
                        // the rest. With 30 media and 14 per block, the blocks cover items 0-13,
                        // 14-27 and 28-29.
                        int beginindex = block * numoffilesinblock;
                        int endindex = 0;
                        if (block == iFATNumOfBlocks - 1)
                        {
                            endindex = byKompresovano.Length;
                        }
                        else
                        { 
                            endindex = (block+1)* numoffilesinblock;
                        }
                        for (int ind = beginindex; ind < endindex; ind++)
                        {
                            // Each entry starts at 2 + slot * 18. Its layout is: bytes 0-7 name, 8
                            // media type, 9-10 start block, 11-12 frame count, 13-15 compressed
                            // length, 16-17 checksum. All multi-byte values are big-endian.
                            int Index = 2 + (ind-block*numoffilesinblock) * 18;
                            byte[] byTemp = null;
                            string sTemp = ImeMedijaizImenaFajla(sNizMedija[ind]);
                            // Names longer than 8 characters are cut to the first 8. Shorter names
                            // leave the rest of the name field as zero.
                            if (sTemp.Length > 8)
                            {
                                byTemp = defaultEnkoding.GetBytes(sTemp.Substring(0, 8));//Only 8 bytes from name is supported
                            }
                            else
                            {
                                byTemp = defaultEnkoding.GetBytes(sTemp);
                            }
                            byTemp.CopyTo(byBlock, Index);
                            byBlock[Index + 8] = (byte)iVrstaMedija[ind];
                            byBlock[Index + 9] = (byte)(iBlockNumber / 256);
                            byBlock[Index + 10] = (byte)(iBlockNumber % 256);

                            // The block count is the compressed length over the iBlockSize - 8
                            // data bytes per block, rounded up. For example, 1000 bytes with
                            // iBlockSize 264 gives ceil(1000 / 256) = 4 blocks.
                            iBlokovi[ind] = (int)Math.Ceiling((decimal)byKompresovano[ind].Length / (decimal)(iBlockSize-8));//Flash memory size
                            iStartBlokovi[ind] = iBlockNumber;
                            //NUMBER OF FRAMES
                            iBlockNumber += iBlokovi[ind];
                            // The frame count keeps only its low 16 bits, split high byte then low
                            // byte.
                            byBlock[Index + 11] = (byte)(iBrojFrejmovaMedija[ind] / 256);
                            byBlock[Index + 12] = (byte)(iBrojFrejmovaMedija[ind] % 256);

                            // The compressed length is stored in three big-endian bytes. For
                            // example, 70000 gives 1, 17, 112, because 70000 = 1 * 65536 + 17 *
                            // 256 + 112.
                            byBlock[Index + 13] = (byte)(byKompresovano[ind].Length / (256*256));
                            byBlock[Index + 14] = (byte)((byKompresovano[ind].Length % (256*256))/256);
                            byBlock[Index + 15] = (byte)(byKompresovano[ind].Length %256);

                            // The checksum is the plain sum of all compressed bytes, kept mod
                            // 65536 and stored big-endian. For example, bytes 200 and 100 sum to
                            // 300, stored as 1, 44.
                            int iCRC = 0;
                            for (int s = 0; s < byKompresovano[ind].Length; s++)
                            {
                                iCRC += byKompresovano[ind][s];
                            }
                            iCRC = iCRC % (256 * 256);
                            byBlock[Index + 16] = (byte)((iCRC) / 256);
                            byBlock[Index + 17] = (byte)((iCRC) % 256);

                            // Memory map rows are grouped by media type: 1 goes to images, 2 to
                            // wipes and 3 to animations. Any other type gets no row of its own.
                            if (bMemoryMap)
                            {
                                TreeListViewItem treemediafile = new TreeListViewItem(sTemp);
                                treemediafile.SubItems.Add(iStartBlokovi[ind].ToString());
                                treemediafile.SubItems.Add(iBlokovi[ind].ToString());
                                if(iVrstaMedija[ind] == 1)
                                { 
                                    grupaExternalMediaImages.Items.Add(treemediafile);
                                }
                                if (iVrstaMedija[ind] == 2)
                                {
                                    grupaExternalMediaWipes.Items.Add(treemediafile);
                                }
                                if (iVrstaMedija[ind] == 3)
                                {
                                    grupaExternalMediaAnimations.Items.Add(treemediafile);
                                }
                            }

                        }
                        //Write the next block number in FAT
                        if (block < iFATNumOfBlocks-1)
                        {
                            // Every FAT block except the last ends with the absolute number of the
                            // block that follows it, iFSTNumOfBlocks + block + 1, since the FAT
                            // blocks sit right after the FST.
                            byBlock[byBlock.Length - 2] = (byte)((iFSTNumOfBlocks + block + 1) / (iBlockSize - 8));
                            byBlock[byBlock.Length - 1] = (byte)((iFSTNumOfBlocks + block + 1) % (iBlockSize - 8));
                        }
                        // Each finished block is placed at block * (iBlockSize - 8) in byFAT,
                        // matching the block size used for the FAT upload.
                        byBlock.CopyTo(byFAT, block * (iBlockSize - 8));//Copying every block one by one
                    }
                    if (bMemoryMap)
                    {
                        // At this point iBlockNumber counts FST, FAT and all media blocks. It is
                        // compared with iFontFlashAddr because the media area ends where the fonts
                        // begin. For example, 300 blocks against 600 shows 50.00 %.
                        grupaExternalMedia.SubItems.Add("");
                        grupaExternalMedia.SubItems.Add(iBlockNumber.ToString());
                        grupaExternalMedia.SubItems.Add(iFontFlashAddr.ToString());
                        double percent = (double)iBlockNumber / (double)(iFontFlashAddr)*100;
                        grupaExternalMedia.SubItems.Add(percent.ToString("0.00") + " %");
                        if (percent > 100)
                        {
                            grupaExternalMedia.SubItems[4].ForeColor = System.Drawing.Color.Red;
                        }
                    }

                    // The FST gets one byte per block: 0xFD for each FST block, 0xFE for each FAT
                    // block, and the media index for each media block. Every other block keeps
                    // 0xFF. For example, with 16 FST and 3 FAT blocks, bytes 0-15 are 0xFD, 16-18
                    // are 0xFE, and a first media item of 4 blocks fills bytes 19-22 with 0.
                    iBlockNumber = iFSTNumOfBlocks;
                    for (int ind = 0; ind < iBlockNumber; ind++)//FS for FST
                    {
                        byFST[ind] = 0xFD;
                    }
                    iBlockNumber += iFATNumOfBlocks;
                    for (int ind = iFSTNumOfBlocks; ind < iBlockNumber; ind++)//FS for FAT
                    {
                        byFST[ind] = 0xFE;
                    }

                    for (int ind = 0; ind < byKompresovano.Length; ind++)//FS for media
                    {
                        for (int block = 0; block < iBlokovi[ind]; block++)
                        {
                            byFST[iBlockNumber + block] = (byte)(ind);//Max index: 253
                        }
                        iBlockNumber += iBlokovi[ind];
                    }

                    //Check if everything can fit in flash memory      
                    int iTotalFileNumOfBlocks = iFSTNumOfBlocks + iFATNumOfBlocks;
                    for (int ind = 0; ind < byKompresovano.Length; ind++)
                    {
                        iTotalFileNumOfBlocks += iBlokovi[ind];
                    }

                    // Exceeding the font start block stops a real load. In memory map mode it only
                    // shows as a red percentage.
                    if (iTotalFileNumOfBlocks > iFontFlashAddr)
                    {
                        if (!bMemoryMap)
                        {
                            bContinueLoad = false;
                            PromeniLabelu(loaddisplayform.labelStatus, sNotEnoughMemory);
                            MessageBox.Show(sNotEnoughMemoryMedia, sError,
                           MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }

                    //------Preparing fonts-----------------------------------------------------

                    byte[][] byKompresovanoFontovi = PripremiFontove();

                    // Each font's compressed length is divided by the full iBlockSize and rounded
                    // up. For example, 1000 bytes with iBlockSize 264 takes 4 blocks. These counts
                    // give each font's start block and the size of its upload.
                    int[] iFontoviBlokovi = new int[byKompresovanoFontovi.Length];

                    for (int ind = 0; ind < byKompresovanoFontovi.Length; ind++)
                    {
                        iFontoviBlokovi[ind] = (int)Math.Ceiling((decimal)byKompresovanoFontovi[ind].Length / (decimal)(iBlockSize));
                    }

                    // Fonts follow each other from iFontFlashAddr: each font's start block is
                    // iFontFlashAddr plus the blocks of all fonts before it. The font table and
                    // the upload use the same running sum.
                    int iNumberOfBlocks = 0;
                    for (int ind = 0; ind < byKompresovanoFontovi.Length; ind++)
                    {
                        if (bMemoryMap)
                        {
                            TreeListViewItem treefontfile = new TreeListViewItem(ImeMedijaizImenaFajla(sFontovi[ind]));
                            treefontfile.SubItems.Add((iFontFlashAddr + iNumberOfBlocks).ToString());
                            treefontfile.SubItems.Add(iFontoviBlokovi[ind].ToString());
                            grupaExternalFonts.Items.Add(treefontfile);
                        }
                        iNumberOfBlocks += iFontoviBlokovi[ind];
                    }
                    if (bMemoryMap)
                    {
                        grupaExternalFonts.SubItems.Add("");
                        grupaExternalFonts.SubItems.Add((iNumberOfBlocks).ToString());
                        grupaExternalFonts.SubItems.Add((iFlashSize-iFontFlashAddr).ToString());
                        double percent = (double)iNumberOfBlocks / (double)(iFlashSize-iFontFlashAddr) * 100;
                        grupaExternalFonts.SubItems.Add(percent.ToString("0.00") + " %");
                        if (percent > 100)
                        {
                            grupaExternalFonts.SubItems[4].ForeColor = System.Drawing.Color.Red;
                        }
                    }

                    // Fonts must fit in the blocks between iFontFlashAddr and the end of flash,
                    // and their number must not exceed the device's font table capacity.
                    if (((iNumberOfBlocks) > (iFlashSize - iFontFlashAddr)) || byKompresovanoFontovi.Length > iFontTableCount)
                    {
                        if (!bMemoryMap)
                        {
                            bContinueLoad = false;
                            PromeniLabelu(loaddisplayform.labelStatus, sNotEnoughMemory);
                            MessageBox.Show(sNotEnoughMemoryFonts, sError,
                           MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }

                    //-------End of Preparing fonts--------------------------------------------

                    //------Preparing List----------------------------------------------------
                    PromeniLabelu(loaddisplayform.labelStatus, sPreparingCode);


                    // iLicnaListaBrBajtova is the write offset into bListCompiled, a fixed buffer
                    // of 1,000,000 bytes. byListPanelsTable reserves 4 bytes for every panel slot
                    // the device has.
                    int iLicnaListaBrBajtova = 0;
                    bListCompiled = new byte[1000000];//1 Mbyte - very enough
                    byte[] byListPanelsTable
                        = new byte[iListPanelsCount * 4];

                    // Each timeline tab is one list needing one pointer slot, so the used value is
                    // the tab count against the device's ListPointersCount.
                    if (bMemoryMap)
                    {
                        TreeListViewItem treelistpanel = new TreeListViewItem("List Pointers Table");
                        treelistpanel.SubItems.Add(iListPointersAddr.ToString());
                        treelistpanel.SubItems.Add(tabControlTimeline.TabPages.Count.ToString());
                        treelistpanel.SubItems.Add(iListPointersCount.ToString());
                        double percentmem = (double)tabControlTimeline.TabPages.Count / (double)iListPointersCount * 100;
                        treelistpanel.SubItems.Add(percentmem.ToString("0.00") + " %");
                        if (percentmem > 100)
                        {
                            treelistpanel.SubItems[4].ForeColor = System.Drawing.Color.Red;
                        }
                        grupaInternalMemory.Items.Add(treelistpanel);
                    }

                    // Too many lists stops a real load. In memory map mode the table is still
                    // built, since it is sized to at least the tab count.
                    if (tabControlTimeline.TabPages.Count > iListPointersCount)
                    {
                        if(!bMemoryMap)
                        {
                            bContinueLoad = false;
                            PromeniLabelu(loaddisplayform.labelStatus, sNotEnoughMemory);
                            MessageBox.Show(sNotEnoughMemoryLists, sError,
                           MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;                        
                        }
                    }


                    //fill with 0xff for undefined Lists
                    byte[] byListPointersTable = new byte[Math.Max(iListPointersCount, tabControlTimeline.TabPages.Count)];
                    int ind2;
                    // Every device slot is set to 0xFF first. The loop below then overwrites one
                    // slot per tab with the index of that list's first panel, so slots without a
                    // list keep 0xFF.
                    for (ind2 = 0; ind2 < iListPointersCount; ind2++)
                    {
                        byListPointersTable[ind2] = 0xFF;
                    }

                    // First walk over the tabs. It records each list's first panel index, counts
                    // the panels that are not wipes ("Prelaz"), inserts a text object into empty
                    // lists and tidies LoopAfterWipe. For example, tab 0 holding text, wipe, image
                    // counts 2 panels, so tab 1's pointer is 2.
                    int iTTPanelsCount = 0;
                    int iPanelIndex = 0;
                    for (ind2 = 0; ind2 < tabControlTimeline.TabPages.Count; ind2++)
                    {
                        byListPointersTable[ind2] = (byte)iPanelIndex;
                        FlowLayoutPanel panelList = (FlowLayoutPanel)tabControlTimeline.TabPages[ind2].Controls[0];
                        // An empty list gets a generated text object so every list has at least
                        // one panel. It is wired with the same mouse, drag and context-menu
                        // handlers as other display objects and is added to the project's list
                        // through DodajDisplejObjekat.
                        if (panelList.Controls.Count == 0)
                        {
                            DisplejObjekat dispobj2 = new DisplejObjekat();//Instead of the animation need to close and exit the loop
                            iBrojac++;
                            dispobj2.Name = "Objekat" + iBrojac;
                            dispobj2.AllowDrop = true;
                            dispobj2.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
                            dispobj2.MouseDoubleClick +=
                                new MouseEventHandler(this.displejobjekat_MouseDoubleClick);
                            dispobj2.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);

                            dispobj2.form1 = this;
                            dispobj2.Slika.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
                            dispobj2.Ime.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
                            dispobj2.Trajanje.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
                            dispobj2.panelPodloga.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);

                            dispobj2.Slika.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
                            dispobj2.Ime.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
                            dispobj2.Trajanje.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
                            dispobj2.panelPodloga.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);

                            dispobj2.Slika.MouseDoubleClick +=
                                new MouseEventHandler(this.displejobjekat_MouseDoubleClick);
                            dispobj2.Ime.MouseDoubleClick +=
                                new MouseEventHandler(this.displejobjekat_MouseDoubleClick);
                            dispobj2.Trajanje.MouseDoubleClick +=
                                new MouseEventHandler(this.displejobjekat_MouseDoubleClick);
                            dispobj2.panelPodloga.MouseDoubleClick +=
                                new MouseEventHandler(this.displejobjekat_MouseDoubleClick);

                            dispobj2.ContextMenuStrip = this.cmsDO;
                            dispobj2.DragEnter += new DragEventHandler(displejobjekat_DragEnter);
                            dispobj2.DragDrop += new DragEventHandler(displejobjekat_DragDrop);
                            dispobj2.TipElementa = "Tekst";
                            dispobj2.TipTeksta = "Tekst";

                            dispobj2.pbTipMedija.BackgroundImage = dispobj2.IListTipMedija.Images[4];
                            // A PropText instance is set up with the display's segment, shape,
                            // background and pixel color settings and the project fonts. It is
                            // only used to render the new object's text and compute its duration.
                            PropText frmPropText = new PropText();


                            frmPropText.iSirinaSegmenta = iSirinaSegmenta;
                            frmPropText.iVisinaSegmenta = iVisinaSegmenta;
                            frmPropText.bOblikKrsta = bKrst;
                            frmPropText.bSegmentacijaDispleja = bSegmentacijaDispleja;
                            frmPropText.dOdnosRazmakRazdvajac = dOdnosRazmakRazdvajac;
                            if (bKrst)
                            {
                                frmPropText.RbojaPozadine = RbojaPozadine;
                                frmPropText.GbojaPozadine = GbojaPozadine;
                                frmPropText.BbojaPozadine = BbojaPozadine;
                            }
                            frmPropText.PripremiPrikazDispleja();
                            frmPropText.BojaPiksela = BojaPiksela;

                            //Convert the data to byte arrays
                            frmPropText.BojaPikselauBajtNiz();
                            frmPropText.mainform = this;

                            frmPropText.cmbFont.Items.Clear();
                            frmPropText.sFontovi.Clear();
                            frmPropText.bFontovi.Clear();
                            frmPropText.iFontEncodings.Clear();


                            // PropText receives the font name, file, loaded bytes and encoding of
                            // every project font, in flpFonts order.
                            for (int ind = 0; ind < flpFonts.Controls.Count; ind++)
                            {
                                DisplejObjekat fontDispObj =
                                    (DisplejObjekat)flpFonts.Controls[ind];
                                frmPropText.cmbFont.Items.Add(fontDispObj.Ime.Text);
                                frmPropText.sFontovi.Add(fontDispObj.FontFile);
                                frmPropText.bFontovi.Add(frmPropText.UcitajFontuBajtNiz(fontDispObj.FontFile));
                                frmPropText.iFontEncodings.Add(fontDispObj.FontEncoding);
                            }

                            // IndeksMedija -1 marks the generated object as having no media item.
                            // Its name text comes from sTextName.
                            dispobj2.IndeksMedija = -1;

                            dispobj2.Ime.Text = sTextName;
                            frmPropText.TrenutniDO = dispobj2;
                            frmPropText.indeksPozadine = -1;
                            frmPropText.UcitajPozadinu();
                            frmPropText.UcitajObjekte();
                            frmPropText.SlikaTeksta();
                            frmPropText.RacunajTrajanje();
                            this.DodajDisplejObjekat(panelList, dispobj2);
                        }

                        // LoopAfterWipe is kept only on an object directly after a wipe. It is
                        // cleared on the first object of a list and on an object after a non-wipe.
                        // This changes the project's objects, not just the data being sent.
                        for (int ind = 0; ind < panelList.Controls.Count; ind++)
                        {
                            DisplejObjekat trenutniobjekat = (DisplejObjekat)(panelList.Controls[ind]);
                            if (trenutniobjekat.TipElementa != "Prelaz")
                            {
                                iPanelIndex++;
                                iTTPanelsCount++;
                            }
                            if (trenutniobjekat.LoopAfterWipe == true)
                            {
                                if (ind == 0)
                                {
                                    trenutniobjekat.LoopAfterWipe = false;
                                }
                                else
                                {
                                    DisplejObjekat previousdispobj = (DisplejObjekat)panelList.Controls[ind - 1];
                                    if (previousdispobj.TipElementa != "Prelaz")
                                    {
                                        trenutniobjekat.LoopAfterWipe = false;
                                    }
                                }
                            }
                        }
                    }

                    // The non-wipe panel count must stay strictly below the device's
                    // ListPanelsCount. Unlike the memory checks, this one returns in memory map
                    // mode too.
                    if (iTTPanelsCount >= iListPanelsCount)
                    {
                        bContinueLoad = false;
                        MessageBox.Show(sRemoveElementsfromList, sError,
                       MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    // The first compilation pass only measures: KompajlerPanela gets 0 for the
                    // string values, and the resulting list length becomes iStringsIndex, where
                    // the strings start. The panel table entries written here are all rewritten in
                    // the second pass with the same values.
                    bool bdodajlakipodatak = true;
                    iPanelIndex = 0;
                    for (ind2 = 0; ind2 < tabControlTimeline.TabPages.Count; ind2++)
                    {
                        FlowLayoutPanel panelList = (FlowLayoutPanel)tabControlTimeline.TabPages[ind2].Controls[0];
                        for (int ind3 = 0; ind3 < panelList.Controls.Count; ind3++)
                        {
                            DisplejObjekat dispobj = (DisplejObjekat)panelList.Controls[ind3];

                            if (dispobj.TipElementa == "Prelaz")
                            {
                                // A panel table entry is 4 bytes: the panel's code address
                                // (iIntFlashAddr plus offset, big-endian), then the next panel
                                // index, then the previous panel index. Each list is a ring: a
                                // list with panels 5, 6, 7 gives 5 next 6 prev 7, then 6 next 7
                                // prev 5, then 7 next 5 prev 6.
                                byListPanelsTable[iPanelIndex * 4] = (byte)((iIntFlashAddr + iLicnaListaBrBajtova) / 256);
                                byListPanelsTable[iPanelIndex * 4 + 1] = (byte)((iIntFlashAddr + iLicnaListaBrBajtova) % 256);
                                if (ind3 == panelList.Controls.Count - 2)//-1-Prelaz je poslednji
                                {
                                    byListPanelsTable[iPanelIndex * 4 + 2] = byListPointersTable[ind2];
                                    if ((panelList.Controls.Count - 1) > 1)//If there are some more panels after wipe                   
                                    {
                                        byListPanelsTable[iPanelIndex * 4 + 3] = (byte)(iPanelIndex - 1);
                                    }
                                    else
                                    {
                                        byListPanelsTable[iPanelIndex * 4 + 3] = byListPointersTable[ind2];
                                    }
                                }
                                else if (ind3 == 0)//Prelaz
                                {
                                    // The first entry's previous index is the list's last panel.
                                    // That is one less than the next list's first-panel pointer,
                                    // or iTTPanelsCount - 1 for the last list.
                                    byListPanelsTable[iPanelIndex * 4 + 2] = (byte)(iPanelIndex + 1);
                                    if (ind2 == tabControlTimeline.TabPages.Count - 1)
                                    {
                                        byListPanelsTable[iPanelIndex * 4 + 3] = (byte)(iTTPanelsCount - 1);
                                    }
                                    else
                                    {
                                        byListPanelsTable[iPanelIndex * 4 + 3] = (byte)(byListPointersTable[ind2 + 1] - 1);
                                    }
                                }
                                else
                                {
                                    byListPanelsTable[iPanelIndex * 4 + 2] = (byte)(iPanelIndex + 1);
                                    byListPanelsTable[iPanelIndex * 4 + 3] = (byte)(iPanelIndex - 1);
                                }
                                iPanelIndex++;
                                PoslednjiobjekatK = dispobj;
                            }
                            else
                            {
                                // PoslednjiobjekatK is a field and is not reset between lists or
                                // passes. The first panel of a list is therefore judged against
                                // the last object handled before it. A panel right after a wipe
                                // adds no entry of its own: the wipe's entry already points at the
                                // offset where this panel's code starts.
                                if (PoslednjiobjekatK != null)
                                {
                                    if (PoslednjiobjekatK.TipElementa != "Prelaz")
                                    {
                                        bdodajlakipodatak = true;
                                    }
                                    else
                                    {
                                        bdodajlakipodatak = false;
                                    }
                                }

                                if (bdodajlakipodatak == true)
                                {
                                    byListPanelsTable[iPanelIndex * 4] = (byte)((iIntFlashAddr + iLicnaListaBrBajtova) / 256);
                                    byListPanelsTable[iPanelIndex * 4 + 1] = (byte)((iIntFlashAddr + iLicnaListaBrBajtova) % 256);
                                    if (ind3 == panelList.Controls.Count - 1)
                                    {
                                        // A single-panel list points to itself both ways: next and
                                        // previous are both the list's own first index.
                                        byListPanelsTable[iPanelIndex * 4 + 2] = byListPointersTable[ind2];
                                        if (panelList.Controls.Count > 1)//If there are some more panels in playlist                   
                                        {
                                            byListPanelsTable[iPanelIndex * 4 + 3] = (byte)(iPanelIndex - 1);
                                        }
                                        else
                                        {
                                            byListPanelsTable[iPanelIndex * 4 + 3] = byListPointersTable[ind2];
                                        }
                                    }
                                    else if (ind3 == 0)
                                    {
                                        byListPanelsTable[iPanelIndex * 4 + 2] = (byte)(iPanelIndex + 1);
                                        if (ind2 == tabControlTimeline.TabPages.Count - 1)
                                        {
                                            byListPanelsTable[iPanelIndex * 4 + 3] = (byte)(iTTPanelsCount - 1);
                                        }
                                        else
                                        {
                                            byListPanelsTable[iPanelIndex * 4 + 3] = (byte)(byListPointersTable[ind2 + 1] - 1);
                                        }
                                    }
                                    else
                                    {
                                        byListPanelsTable[iPanelIndex * 4 + 2] = (byte)(iPanelIndex + 1);
                                        byListPanelsTable[iPanelIndex * 4 + 3] = (byte)(iPanelIndex - 1);
                                    }
                                    iPanelIndex++;
                                }
                                // KompajlerPanela gets the media start blocks and the current list
                                // offset and returns the panel's bytes. These are appended at the
                                // offset, which then advances by their length.
                                byte[] bytesListPanel = KompajlerPanela(dispobj, iStartBlokovi,
                                    iLicnaListaBrBajtova, 0, 0);

                                PoslednjiobjekatK = dispobj;

                                bytesListPanel.CopyTo(bListCompiled, iLicnaListaBrBajtova);
                                iLicnaListaBrBajtova += bytesListPanel.Length;
                            }
                        }
                        // Each list ends with a 2-byte gap: 0x24 goes into its second byte, the
                        // byte before it is not written here, and the offset moves past both.
                        bListCompiled[iLicnaListaBrBajtova+1] = 0x24;
                        iLicnaListaBrBajtova += 2;


                    }// -------------------------------------------------

                    //Write strings after list
                    int iStringsIndex = iLicnaListaBrBajtova;
                    int iStringsCharacters = 0;
                    iLicnaListaBrBajtova = 0;
//----------------------------------------------------------------------------
                    bdodajlakipodatak = true;
                    iPanelIndex = 0;
                    for (ind2 = 0; ind2 < tabControlTimeline.TabPages.Count; ind2++)
                    {
                        // iListIndex and iStringsLenghtOldLIst mark where this list's code and
                        // strings begin, for the memory map rows written after the list.
                        int iListIndex = iLicnaListaBrBajtova;
                        int iStringsLenghtOldLIst = iStringsCharacters;
                        FlowLayoutPanel panelList = (FlowLayoutPanel)tabControlTimeline.TabPages[ind2].Controls[0];
                        for (int ind3 = 0; ind3 < panelList.Controls.Count; ind3++)
                        {
                            DisplejObjekat dispobj = (DisplejObjekat)panelList.Controls[ind3];

                            if (dispobj.TipElementa == "Prelaz")
                            {
                                byListPanelsTable[iPanelIndex * 4] = (byte)((iIntFlashAddr + iLicnaListaBrBajtova) / 256);
                                byListPanelsTable[iPanelIndex * 4 + 1] = (byte)((iIntFlashAddr + iLicnaListaBrBajtova) % 256);
                                if (ind3 == panelList.Controls.Count - 2)//-1-Wipe is last
                                {
                                    byListPanelsTable[iPanelIndex * 4 + 2] = byListPointersTable[ind2];
                                    if ((panelList.Controls.Count - 1) > 1)//If there are some more panels after wipe                 
                                    {
                                        byListPanelsTable[iPanelIndex * 4 + 3] = (byte)(iPanelIndex - 1);
                                    }
                                    else
                                    {
                                        byListPanelsTable[iPanelIndex * 4 + 3] = byListPointersTable[ind2];
                                    }
                                }
                                else if (ind3 == 0)//Wipe
                                {
                                    byListPanelsTable[iPanelIndex * 4 + 2] = (byte)(iPanelIndex + 1);
                                    if (ind2 == tabControlTimeline.TabPages.Count - 1)
                                    {
                                        byListPanelsTable[iPanelIndex * 4 + 3] = (byte)(iTTPanelsCount - 1);
                                    }
                                    else
                                    {
                                        byListPanelsTable[iPanelIndex * 4 + 3] = (byte)(byListPointersTable[ind2 + 1] - 1);
                                    }
                                }
                                else
                                {
                                    byListPanelsTable[iPanelIndex * 4 + 2] = (byte)(iPanelIndex + 1);
                                    byListPanelsTable[iPanelIndex * 4 + 3] = (byte)(iPanelIndex - 1);
                                }
                                iPanelIndex++;
                                PoslednjiobjekatK = dispobj;
                            }
                            else
                            {
                                if (PoslednjiobjekatK != null)
                                {
                                    if (PoslednjiobjekatK.TipElementa != "Prelaz")
                                    {
                                        bdodajlakipodatak = true;
                                    }
                                    else
                                    {
                                        bdodajlakipodatak = false;
                                    }
                                }

                                if (bdodajlakipodatak == true)
                                {
                                    byListPanelsTable[iPanelIndex * 4] = (byte)((iIntFlashAddr + iLicnaListaBrBajtova) / 256);
                                    byListPanelsTable[iPanelIndex * 4 + 1] = (byte)((iIntFlashAddr + iLicnaListaBrBajtova) % 256);
                                    if (ind3 == panelList.Controls.Count - 1)
                                    {
                                        byListPanelsTable[iPanelIndex * 4 + 2] = byListPointersTable[ind2];
                                        if (panelList.Controls.Count > 1)//If there are some more panels in list                 
                                        {
                                            byListPanelsTable[iPanelIndex * 4 + 3] = (byte)(iPanelIndex - 1);
                                        }
                                        else
                                        {
                                            byListPanelsTable[iPanelIndex * 4 + 3] = byListPointersTable[ind2];
                                        }
                                    }
                                    else if (ind3 == 0)
                                    {
                                        byListPanelsTable[iPanelIndex * 4 + 2] = (byte)(iPanelIndex + 1);
                                        if (ind2 == tabControlTimeline.TabPages.Count - 1)
                                        {
                                            byListPanelsTable[iPanelIndex * 4 + 3] = (byte)(iTTPanelsCount - 1);
                                        }
                                        else
                                        {
                                            byListPanelsTable[iPanelIndex * 4 + 3] = (byte)(byListPointersTable[ind2 + 1] - 1);
                                        }
                                    }
                                    else
                                    {
                                        byListPanelsTable[iPanelIndex * 4 + 2] = (byte)(iPanelIndex + 1);
                                        byListPanelsTable[iPanelIndex * 4 + 3] = (byte)(iPanelIndex - 1);
                                    }
                                    iPanelIndex++;
                                }
                                // Only objects with TipElementa "Tekst" and TipTeksta "Tekst"
                                // contribute strings, and horizontal lines are skipped. Each text
                                // is converted with its font's encoding. LokacijaTeksta returns -1
                                // when the bytes are not yet in the string area, so a repeated
                                // text is stored once.
                                if (dispobj.TipElementa == "Tekst")
                                {
                                    if (dispobj.TipTeksta == "Tekst")
                                    {
                                        for (int t = 0; t < dispobj.Textobjects.Count; t++)
                                        {
                                            if (dispobj.Textobjects[t].Tip != "HorizontalLine")
                                            {
                                                byte[] bytetext = KonvertujTekstZaDisplej(dispobj.Textobjects[t].Text,
                                                                iFontEncodingsFlpFonts[dispobj.Textobjects[t].FontIndex], dispobj.Textobjects[t].Tip);
                                                if (LokacijaTeksta(bListCompiled, iStringsIndex, iStringsCharacters, bytetext) == -1)
                                                {
                                                    bytetext.CopyTo(bListCompiled, iStringsIndex+iStringsCharacters);
                                                    iStringsCharacters += dispobj.Textobjects[t].Text.Length + 1;//One bigger because of delimiter - End of string
                                                }
                                            }
                                        }
                                    }
                                }
                                // The second pass gives KompajlerPanela the current string count
                                // and the string area start. The string area was placed using the
                                // first pass's total length, so each panel must compile to the
                                // same length in both passes or code would run into the strings.
                                byte[] bytesListPanel = KompajlerPanela(dispobj, iStartBlokovi,
                                    iLicnaListaBrBajtova, iStringsCharacters, iStringsIndex);

                                PoslednjiobjekatK = dispobj;

                                bytesListPanel.CopyTo(bListCompiled, iLicnaListaBrBajtova);
                                iLicnaListaBrBajtova += bytesListPanel.Length;
                            }
                        }
                        bListCompiled[iLicnaListaBrBajtova + 1] = 0x24;
                        iLicnaListaBrBajtova += 2;
                        // Each list gets two memory map rows: its code (start and length,
                        // including the 2-byte end gap) and its own strings (start and length).
                        if (bMemoryMap)
                        {
                            TreeListViewItem treelist = new TreeListViewItem(tabControlTimeline.TabPages[ind2].Text);
                            treelist.SubItems.Add((iIntFlashAddr + iListIndex).ToString());
                            treelist.SubItems.Add((iLicnaListaBrBajtova - iListIndex).ToString());
                            grupaInternalLists.Items.Add(treelist);
                            TreeListViewItem treeliststrings = new TreeListViewItem(tabControlTimeline.TabPages[ind2].Text + " (Strings)");
                            treeliststrings.SubItems.Add((iIntFlashAddr + iStringsIndex + iStringsLenghtOldLIst).ToString());
                            treeliststrings.SubItems.Add((iStringsCharacters - iStringsLenghtOldLIst).ToString());
                            grupaInternalLists.Items.Add(treeliststrings);
                        }
                    }// -------------------------------------------------
                    // bTemp is the exact image written to iIntFlashAddr: all list code followed by
                    // all strings, cut from the oversized compile buffer.
                    byte[] bTemp = new byte[iStringsIndex + iStringsCharacters];
                    for (int n = 0; n < iStringsIndex + iStringsCharacters; n++)
                    {
                        bTemp[n] = bListCompiled[n];
                    }
                    if (bMemoryMap)
                    {
                        grupaInternalLists.SubItems.Add("");
                        grupaInternalLists.SubItems.Add((iStringsIndex + iStringsCharacters).ToString());
                        grupaInternalLists.SubItems.Add((iIntFlashSize).ToString());
                        double percent = (double)(iStringsIndex + iStringsCharacters) / (double)(iIntFlashSize)*100;
                        grupaInternalLists.SubItems.Add(percent.ToString("0.00") + " %");
                        if (percent > 100)
                        {
                            grupaInternalLists.SubItems[4].ForeColor = System.Drawing.Color.Red;
                        }
                    }
                    // Code plus strings must fit in IntFlashSize. Otherwise a real load stops,
                    // while a memory map only turns the percent red.
                    if ((iStringsIndex + iStringsCharacters) > iIntFlashSize)
                    {
                        if(!bMemoryMap)
                        {
                            bContinueLoad = false;
                            PromeniLabelu(loaddisplayform.labelStatus, sNotEnoughMemory);
                            MessageBox.Show(sRemoveElementsfromList, sError,
                           MessageBoxButtons.OK, MessageBoxIcon.Error);
                             return;                        
                        }
                    }

                    // Only the iTTPanelsCount used entries of the panel table are sent.
                    byte[] bListPanelsTable1 = new byte[iTTPanelsCount * 4];
                    for (int n = 0; n < iTTPanelsCount * 4; n++)
                    {
                        bListPanelsTable1[n] = byListPanelsTable[n];
                    }
                    if (bMemoryMap)
                    {
                        TreeListViewItem treelistpanel = new TreeListViewItem("List Panels Table");
                        treelistpanel.SubItems.Add(iListPanelsAddr.ToString());
                        treelistpanel.SubItems.Add((bListPanelsTable1.Length / 4).ToString());
                        treelistpanel.SubItems.Add(iListPanelsCount.ToString());
                        double percentmem = (double)(bListPanelsTable1.Length / 4) / (double)iListPanelsCount * 100;
                        treelistpanel.SubItems.Add(percentmem.ToString("0.00") + " %");
                        if (percentmem > 100)
                        {
                            treelistpanel.SubItems[4].ForeColor = System.Drawing.Color.Red;
                        }
                        grupaInternalMemory.Items.Add(treelistpanel);
                    }
                    if (bListPanelsTable1.Length > iListPanelsCount * 4)
                    {
                        if(!bMemoryMap)
                        {
                            bContinueLoad = false;
                            PromeniLabelu(loaddisplayform.labelStatus, sNotEnoughMemory);
                            MessageBox.Show(sRemoveElementsfromList, sError,
                           MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                    //region STARTED-adding FontTable at the begining 
                    byte[] byFontList = new byte[byKompresovanoFontovi.Length * 16 + 1];//First byte is for number of Fonts or FontTable
                    // The font table starts with a count byte, followed by 16 bytes per font: 0-7
                    // name, 8-9 RAM address, 10-11 checksum, 12-13 start block in external flash,
                    // 14-15 compressed length. All values are big-endian.
                    byFontList[0] = (byte)byKompresovanoFontovi.Length;

                    iBlockNumber = iFontFlashAddr;
                    // RAM addresses are handed out in order. For example, fonts of 3000 and 1500
                    // bytes starting at iFontRAMAddr 1024 get 1024 and 4024, and the total used is
                    // 4500.
                    int iRAMFont = iFontRAMAddr;
                    // This loop walks flpFonts.Controls and indexes byKompresovanoFontovi and
                    // iFontoviBlokovi with the same i, so PripremiFontove must return the fonts in
                    // that order and number.
                    for (i = 0; i < flpFonts.Controls.Count; i++)
                    {
                        DisplejObjekat fontobj = (DisplejObjekat)flpFonts.Controls[i];
                        if (bMemoryMap)
                        {
                            TreeListViewItem treefontfile = new TreeListViewItem(ImeMedijaizImenaFajla(fontobj.FontFile));
                            treefontfile.SubItems.Add(iRAMFont.ToString());
                            treefontfile.SubItems.Add(byKompresovanoFontovi[i].Length.ToString());
                            grupaInternalFonts.Items.Add(treefontfile);
                        }
                        int iIndex = 1 + i * 16;//16 bytes for every font
                        byte[] byTemp = null;
                        // Font names longer than 8 characters are cut to 8, as with media names.
                        // Shorter names leave zeros.
                        if (fontobj.Ime.Text.Length > 8)
                        {
                            byTemp = defaultEnkoding.GetBytes(fontobj.Ime.Text.Substring(0, 8));
                        }
                        else
                        {
                            byTemp = defaultEnkoding.GetBytes(fontobj.Ime.Text);
                        }
                        byTemp.CopyTo(byFontList, iIndex);
                        byFontList[iIndex + 8] = (byte)(iRAMFont / 256);
                        byFontList[iIndex + 9] = (byte)(iRAMFont % 256);

                        iRAMFont += byKompresovanoFontovi[i].Length;
                        //Calculating CRC for Fonts
                        int iCRC = 0;
                        for (int s = 0; s < byKompresovanoFontovi[i].Length; s++)
                        {
                            iCRC += byKompresovanoFontovi[i][s];
                        }
                        iCRC = iCRC % (256 * 256);
                        byFontList[iIndex + 10] = (byte)((iCRC) / 256);
                        byFontList[iIndex + 11] = (byte)((iCRC) % 256);

                        byFontList[iIndex + 12] = (byte)(iBlockNumber / 256);
                        byFontList[iIndex + 13] = (byte)(iBlockNumber % 256);
                        byFontList[iIndex + 14] = (byte)(byKompresovanoFontovi[i].Length / 256);
                        byFontList[iIndex + 15] = (byte)(byKompresovanoFontovi[i].Length % 256);
                        iBlockNumber += iFontoviBlokovi[i];
                    }
                    if (bMemoryMap)
                    {
                        grupaInternalFonts.SubItems.Add("");
                        grupaInternalFonts.SubItems.Add((iRAMFont-iFontRAMAddr).ToString());
                        grupaInternalFonts.SubItems.Add(iFontRAMSize.ToString());
                        double percent = (double)(iRAMFont - iFontRAMAddr) / (double)(iFontRAMSize) * 100;
                        grupaInternalFonts.SubItems.Add(percent.ToString("0.00") + " %");
                        if (percent > 100)
                        {
                            grupaInternalFonts.SubItems[4].ForeColor = System.Drawing.Color.Red;
                        }
                    }
                    // The summed compressed font sizes must fit in the device's font RAM.
                    // Otherwise a real load stops.
                    if (iRAMFont - iFontRAMAddr > iFontRAMSize)
                    {
                        if(!bMemoryMap)
                        {
                            bContinueLoad = false;
                            PromeniLabelu(loaddisplayform.labelStatus, sNotEnoughMemory);
                            MessageBox.Show(sNotEnoughMemoryFonts, sError,
                           MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;                        
                        }
                    }
                    //region ENDED-adding FontTable at the begining 
                    //Removing scheduler actions that are reffering to non existing lists
                    for (int ind = ListScheduler.Count - 1; ind >= 0; ind--)
                    {
                        // Entries whose list index points past the last timeline tab are removed
                        // from ListScheduler itself. The loop runs backwards so RemoveAt does not
                        // shift entries not yet visited.
                        Scheduler rasp = ListScheduler[ind];
                        if (rasp.List >= tabControlTimeline.TabPages.Count)
                        {
                            ListScheduler.RemoveAt(ind);
                        }
                    }
                    // ScheduleDateSupport means some entry uses workdays or weekends.
                    // ScheduleDaySupport means some entry uses a single weekday. The device's
                    // "Scheduler Type" must be at least 1 for the first and at least 2 for the
                    // second. A missing type warns whenever either is used. These are warnings
                    // only, and the load continues.
                    bool ScheduleDateSupport = false;
                    bool ScheduleDaySupport = false;
                    for (int ind = 0; ind < ListScheduler.Count; ind++)
                    {
                        Scheduler sh = ListScheduler[ind];
                        if (sh.Workdays || sh.Weekends)
                        {
                            ScheduleDateSupport = true;
                            break;
                        }
                    }

                    for (int ind = 0; ind < ListScheduler.Count; ind++)
                    {
                        Scheduler sh = ListScheduler[ind];
                        if (sh.Mondays || sh.Tuesdays ||
                            sh.Wednesdays || sh.Thursdays ||
                            sh.Fridays || sh.Saturdays ||
                            sh.Sundays)
                        {
                            ScheduleDaySupport = true;
                            break;
                        }
                    }

                    if (ScheduleDateSupport || ScheduleDaySupport)
                    {
                        if (parametriEkrana.VrednostParametra("Scheduler Type") != null)
                        {
                            if (ScheduleDateSupport && !ScheduleDaySupport &&
                                (Int32.Parse(parametriEkrana.VrednostParametra("Scheduler Type")) < 1))
                            {
                                MessageBox.Show(sDisplayDoesntSupportAllSchedulerEventTypes, sWarning,
                                   MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            if (ScheduleDaySupport && 
                                (Int32.Parse(parametriEkrana.VrednostParametra("Scheduler Type")) < 2))
                            {
                                MessageBox.Show(sDisplayDoesntSupportAllSchedulerEventTypes, sWarning,
                                       MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }                            
                        }
                        else
                        {
                            MessageBox.Show(sDisplayDoesntSupportAllSchedulerEventTypes, sWarning,
                               MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                    //Create the Scheduler list
                    byte[] byListSchedule = new byte[ListScheduler.Count * 8 + 1];
                    byListSchedule[0] = (byte)ListScheduler.Count;

                    if (bMemoryMap)
                    {
                        TreeListViewItem treelistscheduler = new TreeListViewItem("List Scheduler");
                        treelistscheduler.SubItems.Add(iListTimersAddr.ToString());
                        treelistscheduler.SubItems.Add(ListScheduler.Count.ToString());
                        treelistscheduler.SubItems.Add(iListTimersCount.ToString());
                        double percentmem = (double)ListScheduler.Count / (double)iListTimersCount * 100;
                        treelistscheduler.SubItems.Add(percentmem.ToString("0.00") + " %");
                        if (percentmem > 100)
                        {
                            treelistscheduler.SubItems[4].ForeColor = System.Drawing.Color.Red;
                        }
                        grupaInternalMemory.Items.Add(treelistscheduler);
                    }
                    if (byListSchedule.Length > iListTimersCount * 8 + 1)
                    {
                        if(!bMemoryMap)
                        {
                            bContinueLoad = false;
                            PromeniLabelu(loaddisplayform.labelStatus, sNotEnoughMemory);
                            MessageBox.Show(sRemoveSchedulerActions, sError,
                           MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                    // The first true flag wins, in the order Everyday, Weekends, Workdays, Monday
                    // to Sunday. Those cases write 0x01, 0x01 and a selector byte. When no flag is
                    // set, bytes 0-2 hold the date in BCD as day, month and two-digit year, so a
                    // year ending in 07 gives 0x07.
                    for (int i1 = 0; i1 < ListScheduler.Count; i1++)
                    {
                        Scheduler schtemp = ListScheduler[i1];
                        int currentindex = 1 + i1 * 8;

                        if (schtemp.Everyday == true)
                        {
                            byListSchedule[currentindex] = 0x01;
                            byListSchedule[currentindex + 1] = 0x01;
                            byListSchedule[currentindex + 2] = 0x00;
                        }
                        else if (schtemp.Weekends == true)
                        {
                            byListSchedule[currentindex] = 0x01;
                            byListSchedule[currentindex + 1] = 0x01;
                            byListSchedule[currentindex + 2] = 0xff;
                        }
                        else if (schtemp.Workdays == true)
                        {
                            byListSchedule[currentindex] = 0x01;
                            byListSchedule[currentindex + 1] = 0x01;
                            byListSchedule[currentindex + 2] = 0xfe;
                        }
                        else if (schtemp.Mondays == true)
                        {
                            byListSchedule[currentindex] = 0x01;
                            byListSchedule[currentindex + 1] = 0x01;
                            byListSchedule[currentindex + 2] = 0x65;
                        }
                        else if (schtemp.Tuesdays == true)
                        {
                            byListSchedule[currentindex] = 0x01;
                            byListSchedule[currentindex + 1] = 0x01;
                            byListSchedule[currentindex + 2] = 0x66;
                        }
                        else if (schtemp.Wednesdays == true)
                        {
                            byListSchedule[currentindex] = 0x01;
                            byListSchedule[currentindex + 1] = 0x01;
                            byListSchedule[currentindex + 2] = 0x67;
                        }
                        else if (schtemp.Thursdays == true)
                        {
                            byListSchedule[currentindex] = 0x01;
                            byListSchedule[currentindex + 1] = 0x01;
                            byListSchedule[currentindex + 2] = 0x68;
                        }
                        else if (schtemp.Fridays == true)
                        {
                            byListSchedule[currentindex] = 0x01;
                            byListSchedule[currentindex + 1] = 0x01;
                            byListSchedule[currentindex + 2] = 0x69;
                        }
                        else if (schtemp.Saturdays == true)
                        {
                            byListSchedule[currentindex] = 0x01;
                            byListSchedule[currentindex + 1] = 0x01;
                            byListSchedule[currentindex + 2] = 0x6a;
                        }
                        else if (schtemp.Sundays == true)
                        {
                            byListSchedule[currentindex] = 0x01;
                            byListSchedule[currentindex + 1] = 0x01;
                            byListSchedule[currentindex + 2] = 0x6b;
                        }
                        else
                        {
                            int iDanBCD = schtemp.Date.Day / 10 * 16 + schtemp.Date.Day % 10;
                            int iMesecBCD = schtemp.Date.Month / 10 * 16 + schtemp.Date.Month % 10;
                            int iGodinaBCD = (schtemp.Date.Year % 100) / 10 * 16 + (schtemp.Date.Year % 100) % 10;
                            byListSchedule[currentindex] = (byte)iDanBCD;
                            byListSchedule[currentindex + 1] = (byte)iMesecBCD;
                            byListSchedule[currentindex + 2] = (byte)iGodinaBCD;
                        }

                        // Byte 3 is always 0x53. Bytes 4-6 hold the time in BCD, so 13:59:05 gives
                        // 0x13, 0x59, 0x05.
                        byListSchedule[currentindex + 3] = 0x53;

                        int iSatBCD = schtemp.Time.Hour / 10 * 16 + schtemp.Time.Hour % 10;
                        int iMinutBCD = schtemp.Time.Minute / 10 * 16 + schtemp.Time.Minute % 10;
                        int iSekundBCD = schtemp.Time.Second / 10 * 16 + schtemp.Time.Second % 10;

                        byListSchedule[currentindex + 4] = (byte)iSatBCD;
                        byListSchedule[currentindex + 5] = (byte)iMinutBCD;
                        byListSchedule[currentindex + 6] = (byte)iSekundBCD;
                        // The last byte is the list index, with 128 added when Method is 0. For
                        // example, list 3 gives 131 with Method 0 and 3 otherwise.
                        if (schtemp.Method == 0)
                        {
                            byListSchedule[currentindex + 7] = (byte)(128 + schtemp.List);
                        }
                        else
                        {
                            byListSchedule[currentindex + 7] = (byte)(schtemp.List);
                        }
                    }

                    // The sequencer images start empty and are only filled, checked and written
                    // when sequencer mode is on and the version check passed.
                    byte[] byScenes = new byte[0];
                    byte[] byMemSekv = new byte[0];
                    byte[] byListPointers = new byte[0];
                    if (bSekvencerMod)
                    {
                        if (bContinue)
                        {
                            if (bMemoryMap)
                            {
                                grupaInternalMemory.Items.Add(grupaInternalSequencerLists);
                            }

                            // Scenes become iScenesCnt rows of iBrojKanalaSekvencera bytes. Longer
                            // scenes are cut and shorter or missing ones are zero-padded, so with
                            // 4 channels the scene {10, 20} becomes 10, 20, 0, 0. Scenes beyond
                            // iScenesCnt are dropped here and reported by the check further down.
                            byScenes = new byte[iScenesCnt * iBrojKanalaSekvencera];
                            for (i = 0; i < iScenesCnt; i++)
                            {
                                if (listaScene.Count > i)
                                {
                                    for (int j = 0; j < iBrojKanalaSekvencera; j++)
                                    {
                                        if (j < listaScene[i].Length)
                                        {
                                            byScenes[i * iBrojKanalaSekvencera + j] = listaScene[i][j];
                                        }
                                    }
                                }
                            }

                            if (bMemoryMap)
                            {
                                TreeListViewItem treesequencerscenes = new TreeListViewItem("Scenes Memory");
                                treesequencerscenes.SubItems.Add(iScenesAddr.ToString());
                                treesequencerscenes.SubItems.Add((listaScene.Count * iBrojKanalaSekvencera).ToString());
                                treesequencerscenes.SubItems.Add(byScenes.Length.ToString());
                                double percentmem = (double)(listaScene.Count * iBrojKanalaSekvencera) / (double)byScenes.Length * 100;
                                treesequencerscenes.SubItems.Add(percentmem.ToString("0.00") + " %");
                                if (percentmem > 100)
                                {
                                    treesequencerscenes.SubItems[4].ForeColor = System.Drawing.Color.Red;
                                }
                                grupaInternalMemory.Items.Add(treesequencerscenes);
                            }
                            // The sequencer code is built in two stages. First the list code goes
                            // into bytesekv with zero call addresses, so the subprograms that
                            // follow it get their real start addresses. Then the list code is
                            // rebuilt with those addresses and copied over its own first bytes.
                            // This works because both builds emit the same number of bytes.
                            List<byte> bytesekv = new List<byte>();

                            // Each sequencer list pointer is the list's start address in two
                            // big-endian bytes. Slots beyond the tab count stay zero.
                            byListPointers = new byte[Math.Max(iSeqListCnt, tabControlSekvencer.TabPages.Count) * 2];
                            if (bMemoryMap)
                            {
                                TreeListViewItem treesequencerlists = new TreeListViewItem("List Pointers");
                                treesequencerlists.SubItems.Add(iSeqListAddr.ToString());
                                treesequencerlists.SubItems.Add((tabControlSekvencer.TabPages.Count * 2).ToString());
                                treesequencerlists.SubItems.Add((iSeqListCnt * 2).ToString());
                                double percentmem = (double)(tabControlSekvencer.TabPages.Count * 2) / (double)(iSeqListCnt * 2) * 100;
                                treesequencerlists.SubItems.Add(percentmem.ToString("0.00") + " %");
                                if (percentmem > 100)
                                {
                                    treesequencerlists.SubItems[4].ForeColor = System.Drawing.Color.Red;
                                }
                                grupaInternalMemory.Items.Add(treesequencerlists);
                            }
                            // For each object, every parameter with a value of 0 or more becomes a
                            // set-parameter triple, and then a call triple follows. For example,
                            // parameters 5 and -1 give set(0, 5) plus the call, 6 bytes. An empty
                            // list gets an end-of-sequence byte, and every list ends with a goto
                            // to its own start.
                            for (i = 0; i < tabControlSekvencer.TabPages.Count; i++)
                            {
                                int iIndex = iSeqMemAddr + bytesekv.Count;
                                byListPointers[i * 2] = (byte)(iIndex / 256);
                                byListPointers[i * 2 + 1] = (byte)(iIndex % 256);
                                FlowLayoutPanel panelList = (FlowLayoutPanel)tabControlSekvencer.TabPages[i].Controls[0];
                                iPanelIndex = 0;
                                for (int j = 0; j < panelList.Controls.Count; j++)
                                {
                                    DisplejObjekat dispobj = (DisplejObjekat)panelList.Controls[j];
                                    for (int k = 0; k < listaPodprogrami[dispobj.Sep.Podprogram].BrojParametara; k++)
                                    {
                                        if (dispobj.Sep.Parametri[k] >= 0)
                                        {
                                            bytesekv.Add(bCommandSetParameter);
                                            bytesekv.Add((byte)k);
                                            bytesekv.Add((byte)dispobj.Sep.Parametri[k]);
                                        }
                                    }
                                    bytesekv.Add(bCommandCall);
                                    bytesekv.Add((byte)0);
                                    bytesekv.Add((byte)0);
                                    iPanelIndex++;
                                }
                                if (iPanelIndex == 0)
                                {
                                    bytesekv.Add(bCommandEndOfSequence);
                                }
                                bytesekv.Add(bCommandGoto);
                                bytesekv.Add((byte)(iIndex / 256));
                                bytesekv.Add((byte)(iIndex % 256));
                            }

                            //=========================================================================
                            List<string> sekvencerupisano = new List<string>();

                            // iPointeri holds each subprogram's start address. It is filled in the
                            // loop below and used by the second list build for the call targets.
                            int[] iPointeri = new int[listaPodprogrami.Count];

                            for (int k = 0; k < listaPodprogrami.Count; k++)
                            {
                                iPointeri[k] = iSeqMemAddr + bytesekv.Count;

                                // iPoslednjauGrupi[i1] is the address of command line i1. A label
                                // at index i2 of Labele resolves to the address of line i2.
                                int[] iPoslednjauGrupi = new int[listaPodprogrami[k].Komande.Count];

                                // The subprogram is emitted twice; the first pass records every
                                // line address, so labels later in the subprogram resolve in the second.
                                int iPocetakBajtova = bytesekv.Count;
                                int iPocetakUpisano = sekvencerupisano.Count;
                                for (int prolaz = 0; prolaz < 2; prolaz++)
                                {
                                // Each pass first removes the bytes and text the previous pass
                                // emitted for this subprogram. In the first pass, labels on later
                                // lines still read 0, but each reference always emits two bytes,
                                // so no address moves between passes.
                                bytesekv.RemoveRange(iPocetakBajtova, bytesekv.Count - iPocetakBajtova);
                                sekvencerupisano.RemoveRange(iPocetakUpisano, sekvencerupisano.Count - iPocetakUpisano);
                                for (int i1 = 0; i1 < listaPodprogrami[k].Komande.Count; i1++)
                                {
                                    iPoslednjauGrupi[i1] = iSeqMemAddr + bytesekv.Count;
                                    string sInstrukcija = listaPodprogrami[k].Komande[i1];
                                    string sRC = "";
                                    string sImcom = "";
                                    // A command line is split at its first comma: the part before
                                    // it is the mnemonic or label, and the rest holds the
                                    // parameters. Only spaces are trimmed.
                                    if (sInstrukcija.Contains(","))
                                    {
                                        sRC = sInstrukcija.Substring(0, sInstrukcija.IndexOf(","));
                                        sImcom = sInstrukcija.Substring(sInstrukcija.IndexOf(",") + 1);
                                    }
                                    else
                                    {
                                        sRC = sInstrukcija;
                                    }
                                    char[] cRazmak = new char[] { ' ' };
                                    sRC = sRC.TrimStart(cRazmak);
                                    sRC = sRC.TrimEnd(cRazmak);
                                    // Mnemonics are matched case-insensitively against
                                    // listaKomandi, and the byte at the same index of
                                    // listaVrednostiKomandi is emitted. An unknown mnemonic emits
                                    // nothing.
                                    for (int i2 = 0; i2 < listaKomandi.Count; i2++)
                                    {
                                        if (sRC.ToUpper() == listaKomandi[i2].ToUpper())
                                        {
                                            bytesekv.Add(listaVrednostiKomandi[i2]);
                                            sekvencerupisano.Add(sRC);
                                        }
                                    }
                                    // A mnemonic position that names a label emits that label's
                                    // two-byte address.
                                    for (int i2 = 0; i2 < listaPodprogrami[k].Labele.Count; i2++)
                                    {
                                        if (sRC.ToUpper() == listaPodprogrami[k].Labele[i2].ToUpper())
                                        {
                                            bytesekv.Add((byte)(iPoslednjauGrupi[i2] / 256));
                                            bytesekv.Add((byte)(iPoslednjauGrupi[i2] % 256));
                                            sekvencerupisano.Add((iPoslednjauGrupi[i2] / 256).ToString());
                                            sekvencerupisano.Add((iPoslednjauGrupi[i2] % 256).ToString());
                                        }
                                    }
                                    int iZarezBrojac = 0;

                                    // Each parameter that parses as a byte, 0 to 255, emits one
                                    // byte. Otherwise a matching label emits two address bytes,
                                    // and anything else emits nothing. For example, " 7 , 300"
                                    // emits 7 only, because 300 is not a byte and matches no
                                    // label.
                                    while (sImcom.Contains(","))
                                    {
                                        string parametar = sImcom.Substring(0, sImcom.IndexOf(","));
                                        parametar = parametar.TrimStart(cRazmak);
                                        parametar = parametar.TrimEnd(cRazmak);
                                        byte iparametar = 0;
                                        bool bTekst = Byte.TryParse(parametar, out iparametar);
                                        if (bTekst)
                                        {
                                            bytesekv.Add(iparametar);
                                            sekvencerupisano.Add(iparametar.ToString());
                                        }
                                        else
                                        {
                                            for (int i2 = 0; i2 < listaPodprogrami[k].Labele.Count; i2++)
                                            {
                                                if (parametar.ToUpper() == listaPodprogrami[k].Labele[i2].ToUpper())
                                                {
                                                    bytesekv.Add((byte)(iPoslednjauGrupi[i2] / 256));
                                                    bytesekv.Add((byte)(iPoslednjauGrupi[i2] % 256));
                                                    sekvencerupisano.Add((iPoslednjauGrupi[i2] / 256).ToString());
                                                    sekvencerupisano.Add((iPoslednjauGrupi[i2] % 256).ToString());
                                                }
                                            }
                                        }
                                        sImcom = sImcom.Substring(sImcom.IndexOf(",") + 1);
                                        iZarezBrojac++;
                                    }

                                    if (sImcom.Length > 0)
                                    {
                                        sImcom = sImcom.TrimStart(cRazmak);
                                        sImcom = sImcom.TrimEnd(cRazmak);
                                        byte iparametar = 0;
                                        bool bTekst = byte.TryParse(sImcom, out iparametar);
                                        if (bTekst)
                                        {
                                            bytesekv.Add(iparametar);
                                            sekvencerupisano.Add(iparametar.ToString());
                                        }
                                        else
                                        {
                                            for (int i2 = 0; i2 < listaPodprogrami[k].Labele.Count; i2++)
                                            {
                                                if (sImcom.ToUpper() == listaPodprogrami[k].Labele[i2].ToUpper())
                                                {
                                                    bytesekv.Add((byte)(iPoslednjauGrupi[i2] / 256));
                                                    bytesekv.Add((byte)(iPoslednjauGrupi[i2] % 256));
                                                    sekvencerupisano.Add((iPoslednjauGrupi[i2] / 256).ToString());
                                                    sekvencerupisano.Add((iPoslednjauGrupi[i2] % 256).ToString());
                                                }
                                            }
                                        }
                                    }
                                    // The text log starts a new line after each command except
                                    // lines whose first two characters are "L:".
                                    if (sRC.Substring(0, 2).ToUpper() != "L:")
                                    {
                                        sekvencerupisano.Add(Environment.NewLine);
                                    }
                                }
                                }
                                sekvencerupisano.Add(Environment.NewLine);
                            }
                            // The bytes 'E', 'N', 'D' close the sequencer memory after the last
                            // subprogram.
                            bytesekv.Add((byte)'E');
                            bytesekv.Add((byte)'N');
                            bytesekv.Add((byte)'D');
                            //=================================================================================
                            List<byte> bytesekv1 = new List<byte>();
                            List<string> sekvencerupisano1 = new List<string>();

                            for (i = 0; i < tabControlSekvencer.TabPages.Count; i++)
                            {
                                int iIndex = iSeqMemAddr + bytesekv1.Count;
                                byListPointers[i * 2] = (byte)(iIndex / 256);
                                byListPointers[i * 2 + 1] = (byte)(iIndex % 256);
                                FlowLayoutPanel panelList = (FlowLayoutPanel)tabControlSekvencer.TabPages[i].Controls[0];
                                iPanelIndex = 0;
                                for (int j = 0; j < panelList.Controls.Count; j++)
                                {
                                    DisplejObjekat dispobj = (DisplejObjekat)panelList.Controls[j];
                                    sekvencerupisano1.Add(Environment.NewLine);
                                    for (int k = 0; k < listaPodprogrami[dispobj.Sep.Podprogram].BrojParametara; k++)
                                    {
                                        if (dispobj.Sep.Parametri[k] >= 0)
                                        {
                                            bytesekv1.Add(bCommandSetParameter);
                                            bytesekv1.Add((byte)k);
                                            bytesekv1.Add((byte)dispobj.Sep.Parametri[k]);

                                            sekvencerupisano1.Add(sCommandSetParameter);
                                            sekvencerupisano1.Add(k.ToString());
                                            sekvencerupisano1.Add(dispobj.Sep.Parametri[k].ToString());
                                            sekvencerupisano1.Add(Environment.NewLine);
                                        }
                                    }
                                    bytesekv1.Add(bCommandCall);
                                    bytesekv1.Add((byte)(iPointeri[dispobj.Sep.Podprogram] / 256));
                                    bytesekv1.Add((byte)(iPointeri[dispobj.Sep.Podprogram] % 256));

                                    sekvencerupisano1.Add(sCommandCall);
                                    sekvencerupisano1.Add((iPointeri[dispobj.Sep.Podprogram] / 256).ToString());
                                    sekvencerupisano1.Add((iPointeri[dispobj.Sep.Podprogram] % 256).ToString());
                                    sekvencerupisano1.Add(Environment.NewLine);
                                    iPanelIndex++;
                                }
                                if (iPanelIndex == 0)
                                {
                                    bytesekv1.Add(bCommandEndOfSequence);
                                    sekvencerupisano1.Add(sCommandEndOfSequence);
                                }
                                bytesekv1.Add(bCommandGoto);
                                bytesekv1.Add((byte)(iIndex / 256));
                                bytesekv1.Add((byte)(iIndex % 256));

                                sekvencerupisano1.Add(Environment.NewLine);
                                sekvencerupisano1.Add(sCommandGoto);
                                sekvencerupisano1.Add((iIndex / 256).ToString());
                                sekvencerupisano1.Add((iIndex % 256).ToString());
                                sekvencerupisano1.Add(Environment.NewLine);
                                if (bMemoryMap)
                                {
                                    TreeListViewItem treelist = new TreeListViewItem(tabControlSekvencer.TabPages[i].Text);
                                    treelist.SubItems.Add((iIndex).ToString());
                                    treelist.SubItems.Add((bytesekv1.Count - (iIndex - iSeqMemAddr)).ToString());
                                    treelist.SubItems.Add("");
                                    treelist.SubItems.Add("");
                                    grupaInternalSequencerLists.Items.Add(treelist);
                                }
                            }
                            sekvencerupisano1.Add(Environment.NewLine);
                            // bytesekv1 has the same length as the list part of bytesekv, so this
                            // overwrites exactly the zero-address list code and leaves the
                            // subprograms and END in place.
                            for (i = 0; i < bytesekv1.Count; i++)
                            {
                                bytesekv[i] = bytesekv1[i];
                            }
                            byMemSekv = new byte[bytesekv.Count];
                            for (i = 0; i < byMemSekv.Length; i++)
                            {
                                byMemSekv[i] = bytesekv[i];
                            }
                            if (bMemoryMap)
                            {
                                grupaInternalSequencerLists.SubItems.Add("");
                                grupaInternalSequencerLists.SubItems.Add((bytesekv1.Count).ToString());
                                grupaInternalSequencerLists.SubItems.Add((iSeqMemSize).ToString());
                                double percent = (double)bytesekv1.Count / (double)iSeqMemSize * 100;
                                grupaInternalSequencerLists.SubItems.Add(percent.ToString("0.00") + " %");
                                if (percent > 100)
                                {
                                    grupaInternalSequencerLists.SubItems[4].ForeColor = System.Drawing.Color.Red;
                                }
                            }
                            // A text dump of the scenes, the sequencer memory bytes, the command
                            // text and the list pointers is written next to the executable. This
                            // also happens in memory map mode.
                            StreamWriter sw = new StreamWriter(Path.GetDirectoryName(Application.ExecutablePath)
                                + "\\SEKVENCER UPISANO.txt");
                            string sekvent = "SCENE: \n";
                            for (i = 0; i < listaScene.Count; i++)
                            {
                                sekvent += "Scena" + i + "\n";
                                for (int j = 0; j < listaScene[i].Length; j++)
                                {
                                    sekvent += listaScene[i][j];
                                    if (i < byScenes.Length - 1)
                                    {
                                        sekvent += ",";
                                    }
                                }
                                sekvent += "\n";
                            }
                            sw.WriteLine(sekvent);

                            sekvent = "MEMORIJA SEKVENCERA: ";
                            for (i = 0; i < byMemSekv.Length; i++)
                            {
                                sekvent += byMemSekv[i];
                                if (i < byMemSekv.Length - 1)
                                {
                                    sekvent += ",";
                                }
                            }

                            sw.WriteLine(sekvent);

                            sekvent = "MEMORIJA SEKVENCERA (KOMANDE): " + Environment.NewLine;
                            for (i = 0; i < sekvencerupisano1.Count; i++)
                            {
                                sekvent += sekvencerupisano1[i];
                                if (sekvencerupisano1[i] != Environment.NewLine)
                                {
                                    sekvent += ",";
                                }
                            }
                            for (i = 0; i < sekvencerupisano.Count; i++)
                            {
                                sekvent += sekvencerupisano[i];
                                if (i < sekvencerupisano.Count - 1 && sekvencerupisano[i] != Environment.NewLine)
                                {
                                    sekvent += ",";
                                }
                            }
                            sw.Write(sekvent);

                            sw.WriteLine();
                            sekvent = "SEKVENCERSKE LISTE: ";
                            for (i = 0; i < byListPointers.Length; i++)
                            {
                                sekvent += byListPointers[i];
                                if (i < sekvent.Length - 1)
                                {
                                    sekvent += ",";
                                }
                            }

                            sw.WriteLine(sekvent);
                            sw.Close();
                        }
                        /*******************Writing The Sequencer Memory Into the file*******************/
                    }

                    // These sequencer checks clear bdozvoli and bContinueLoad but do not return,
                    // so all three errors can show, in memory map mode too. A false bdozvoli skips
                    // the whole upload.
                    bool bdozvoli = true;
                    if (bSekvencerMod)
                    {
                        if (bContinue)
                        {
                            if (listaScene.Count > iScenesCnt)
                            {
                                bdozvoli = false;
                                bContinueLoad = false;
                                PromeniLabelu(loaddisplayform.labelStatus, sNotEnoughMemory);
                                MessageBox.Show(sRemoveSequencerScenes, sError,
                               MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            if (byMemSekv.Length > iSeqMemSize)
                            {
                                bdozvoli = false;
                                bContinueLoad = false;
                                PromeniLabelu(loaddisplayform.labelStatus, sNotEnoughMemory);
                                MessageBox.Show(sRemoveSequences, sError,
                               MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            if (byListPointers.Length > iSeqListCnt * 2)
                            {
                                bdozvoli = false;
                                bContinueLoad = false;
                                PromeniLabelu(loaddisplayform.labelStatus, sNotEnoughMemory);
                                MessageBox.Show(sRemoveLists, sError,
                               MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                    }

                    //UPIS U DISPLEJ********************
                    //Write the external memory for images and animations--------------------------------------------------------------
                    if (bdozvoli && !bMemoryMap)
                    {
                        // The upload runs only for a real load that passed the sequencer checks.
                        // bNoAnswer takes the result of OtvoriKomunikaciju, and a true value skips
                        // every later transfer step. The display is turned off only in Project
                        // mode.
                        bNoAnswer = false;
                        PromeniLabelu(loaddisplayform.labelStatus, sOpeningConnection);
                        bNoAnswer = OtvoriKomunikaciju();
                        if (!bNoAnswer)
                        {
                            PromeniLabelu(loaddisplayform.labelStatus, sConnectionOpened);
                            if (this.displejmod == DisplejMod.Project)
                            {
                                UgasiDisplej();
                            }
                            PromeniLabelu(loaddisplayform.labelStatus, sDisplayTurnedOff);
                        }

                        if (!bNoAnswer)
                        {
                            //Upis medija
                            PromeniLabelu(loaddisplayform.labelStatus, sLoadingMedia);
                            // The bar counts the media items, the fonts and two more steps for the
                            // external phase.
                            PromeniProgresbarMaximum(loaddisplayform.pbProgress, byKompresovano.Length + byKompresovanoFontovi.Length + 2);
                            PromeniProgresbar(loaddisplayform.pbProgress, 0);
                            iBlockNumber = 0;
                            int iprogress = 0;
                            // With logging on, upload.txt and verification.txt are created fresh
                            // next to the executable and start with an external flash header.
                            if (bUpisLoging)
                            {
                                fsUpisivanje = new FileStream(Path.GetDirectoryName(Application.ExecutablePath)
                                                        + "\\upload.txt", FileMode.Create);
                                byte[] byinfo = Encoding.ASCII.GetBytes("EXTERNAL FLASH:" + Environment.NewLine);

                                fsUpisivanje.Write(byinfo, 0, byinfo.Length);
                            }
                            if (bVerifyLoging)
                            {
                                fsVerifikacija = new FileStream(Path.GetDirectoryName(Application.ExecutablePath)
                                                        + "\\verification.txt", FileMode.Create);
                                byte[] byinfo = Encoding.ASCII.GetBytes("EXTERNAL FLASH:" + Environment.NewLine);

                                fsVerifikacija.Write(byinfo, 0, byinfo.Length);
                            }
                            if (!bNoAnswer)
                            {
                                // External memory is written in the order FST at block 0, FAT
                                // after it, media back to back, and fonts from iFontFlashAddr.
                                // These are the same start blocks used for the FAT entries and the
                                // font table. The fifth argument is 1 for FST and FAT, 2 for media
                                // and 3 for fonts.
                                UpisiUMemorijuDispleja(byFST, iBlockSize, iBlockNumber, iFSTNumOfBlocks, 1,
                                    UpisiVerifikujEksternuMemorijuLog("FST - Start Block: ", iBlockNumber, iFSTNumOfBlocks));

                                iprogress = ProgresbarVrednost(loaddisplayform.pbProgress);
                                iprogress++;
                                PromeniProgresbar(loaddisplayform.pbProgress, iprogress);
                            }
                            if (!bNoAnswer)
                            {
                                iBlockNumber = iFSTNumOfBlocks;
                                UpisiUMemorijuDispleja(byFAT, iBlockSize, iBlockNumber, iFATNumOfBlocks, 1,
                                    UpisiVerifikujEksternuMemorijuLog("FAT - Start Block: ", iBlockNumber, iFATNumOfBlocks));
                            }
                            if (!bNoAnswer)
                            {

                                iBlockNumber = iFSTNumOfBlocks + iFATNumOfBlocks;
                                for (int ind = 0; ind < byKompresovano.Length; ind++)
                                {
                                    UpisiUMemorijuDispleja(byKompresovano[ind], iBlockSize, iBlockNumber, iBlokovi[ind], 2,
                                        UpisiVerifikujEksternuMemorijuLog("Media - " + ImeMedijaizImenaFajla(sNizMedija[ind]) + " - Start Block: ", iBlockNumber, iBlokovi[ind]));
                                    // The media and font loops stop at the first failed write,
                                    // since bNoAnswer is then set.
                                    iBlockNumber += iBlokovi[ind];
                                    if (bNoAnswer)
                                    { 
                                        break;
                                    }
                                    iprogress = ProgresbarVrednost(loaddisplayform.pbProgress);
                                    iprogress++;
                                    PromeniProgresbar(loaddisplayform.pbProgress, iprogress);
                                }
                            }

                            //upis fontova
                            if (!bNoAnswer)
                            {
                                iBlockNumber = iFontFlashAddr;
                                string[] fontnames = FontoviuProjektu();
                                for (int ind = 0; ind < byKompresovanoFontovi.Length; ind++)
                                {
                                    UpisiUMemorijuDispleja(byKompresovanoFontovi[ind], iBlockSize, iBlockNumber,
                                        iFontoviBlokovi[ind], 3, UpisiVerifikujEksternuMemorijuLog("Font - " + ImeMedijaizImenaFajla(fontnames[ind]) + " - Start Block: ", 
                                        iBlockNumber, iFontoviBlokovi[ind]));
                                    iBlockNumber += iFontoviBlokovi[ind];
                                    if (bNoAnswer)
                                    {
                                        break;
                                    }
                                    iprogress = ProgresbarVrednost(loaddisplayform.pbProgress);
                                    iprogress++;
                                    PromeniProgresbar(loaddisplayform.pbProgress, iprogress);
                                }
                            }
                            //UPIS INTERNAL MEMORIJE 
                            if (!bSekvencerMod)
                            {
                                // The internal phase has 5 steps, or 8 in sequencer mode: font
                                // table, panels table, list pointers table, compiled lists and
                                // scheduler, then scenes, sequencer memory and sequencer list
                                // pointers.
                                PromeniProgresbarMaximum(loaddisplayform.pbProgress, 5);
                            }
                            else
                            {
                                PromeniProgresbarMaximum(loaddisplayform.pbProgress, 8);
                            }
                            iprogress = 0;
                            PromeniProgresbar(loaddisplayform.pbProgress, iprogress);
                            PromeniLabelu(loaddisplayform.labelStatus, sLoadingCode);
                            if (bUpisLoging)
                            {
                                byte[] byinfo = Encoding.ASCII.GetBytes(Environment.NewLine + "INTERNAL FLASH:" + Environment.NewLine);

                                fsUpisivanje.Write(byinfo, 0, byinfo.Length);
                            }
                            if (!bNoAnswer)
                            {
                                // Each internal image is written at its device address in chunks
                                // of iPacketSize, with a log line naming the table, its start and
                                // its length.
                                UpisiUInternuMemorijuDispleja(byFontList, iPacketSize, iFontTableAddr, UpisiVerifikujInternuMemorijuLog("Font Table - Start Address: ",
                                    iFontTableAddr, byFontList.Length));
                                iprogress++;
                                PromeniProgresbar(loaddisplayform.pbProgress, iprogress);
                            }
                            if (!bNoAnswer)
                            {
                                UpisiUInternuMemorijuDispleja(bListPanelsTable1, iPacketSize, iListPanelsAddr, UpisiVerifikujInternuMemorijuLog("List Panels Table - Start Address: ",
                                    iListPanelsAddr, bListPanelsTable1.Length));
                                iprogress++;
                                PromeniProgresbar(loaddisplayform.pbProgress, iprogress);
                            }
                            if (!bNoAnswer)
                            {
                                UpisiUInternuMemorijuDispleja(byListPointersTable, iPacketSize, iListPointersAddr, UpisiVerifikujInternuMemorijuLog("List Pointers Table - Start Address: ",
                                    iListPointersAddr, byListPointersTable.Length));
                                iprogress++;
                                PromeniProgresbar(loaddisplayform.pbProgress, iprogress);
                            }



                            if (!bNoAnswer)
                            {
                                //Upis padajuih listi
                                UpisiUInternuMemorijuDispleja(bTemp, iPacketSize, iIntFlashAddr, UpisiVerifikujInternuMemorijuLog("List Compiled - Start Address: ",
                                    iIntFlashAddr, bTemp.Length));
                                iprogress++;
                                PromeniProgresbar(loaddisplayform.pbProgress, iprogress);
                            }

                            if (!bNoAnswer)
                            {
                                UpisiUInternuMemorijuDispleja(byListSchedule, iPacketSize, iListTimersAddr, UpisiVerifikujInternuMemorijuLog("List Scheduler - Start Address: ",
                                    iListTimersAddr, byListSchedule.Length));
                                iprogress++;
                                PromeniProgresbar(loaddisplayform.pbProgress, iprogress);
                            }


                            if (bSekvencerMod)
                            {
                                if (bContinue)
                                {
                                    if (!bNoAnswer)
                                    {
                                        UpisiUInternuMemorijuDispleja(byScenes, iPacketSize, iScenesAddr, UpisiVerifikujInternuMemorijuLog("Sequencer Scenes - Start Address: ",
                                            iScenesAddr, byScenes.Length));
                                        iprogress++;
                                        PromeniProgresbar(loaddisplayform.pbProgress, iprogress);
                                    }
                                    if (!bNoAnswer)
                                    {
                                        UpisiUInternuMemorijuDispleja(byMemSekv, iPacketSize, iSeqMemAddr, UpisiVerifikujInternuMemorijuLog("Sequencer Memory - Start Address: ",
                                            iSeqMemAddr, byMemSekv.Length));
                                        iprogress++;
                                        PromeniProgresbar(loaddisplayform.pbProgress, iprogress);
                                    }
                                    if (!bNoAnswer)
                                    {
                                        UpisiUInternuMemorijuDispleja(byListPointers, iPacketSize, iSeqListAddr, UpisiVerifikujInternuMemorijuLog("Sequencer Lists - Start Address: ",
                                            iSeqListAddr, byListPointers.Length));
                                        iprogress++;
                                        PromeniProgresbar(loaddisplayform.pbProgress, iprogress);
                                    }
                                }
                            }


                            // The upload log is closed before the optional verification, which
                            // writes only to the verification log.
                            if (bUpisLoging)
                            {
                                fsUpisivanje.Close();
                            }

                            // Without verification, a successful write marks the device loaded.
                            // Serial and one-wire connections close the connection, set the load
                            // status to 255 and reopen it, in any display mode. Ethernet sets it
                            // only in Project mode. The first list is then set, the display reset
                            // and the connection closed.
                            if (bVerifikacija == false)
                            {
                                if (!bNoAnswer)
                                {
                                    if (!Properties.Settings.Default.bEthernet)
                                    {
                                        ZatvoriKomunikaciju();
                                        if (!bOneWireCommunication)
                                        {
                                            parametriEkrana.IzmeniVrednost("LoadStatus, 255=Loaded", "255");
                                            if (bSekvencerMod)
                                            {
                                                parametriEkrana.IzmeniVrednost("SeqListLoaded", "255");
                                            }
                                        }
                                        else
                                        {
                                            parametriEkrana.IzmeniVrednost(iLoadStatusRBR, "255");
                                        }
                                        OtvoriKomunikaciju();
                                    }
                                    else
                                    {
                                        if (this.displejmod == DisplejMod.Project)
                                        {
                                            parametriEkrana.IzmeniVrednost("LoadStatus, 255=Loaded", "255");
                                            if (bSekvencerMod)
                                            {
                                                parametriEkrana.IzmeniVrednost("SeqListLoaded", "255");
                                            }
                                        }
                                    }

                                    PromeniLabelu(loaddisplayform.labelStatus, sResetDisplay);
                                    SetujPrvuListu();
                                    ResetujDisplej();
                                    ZatvoriKomunikaciju();
                                }
                                else
                                {
                                    ZatvoriKomunikaciju();
                                }
                                if (bVerifyLoging)
                                {
                                    fsVerifikacija.Close();
                                }
                            }

                            // Verification repeats every write step in the same order, with the
                            // same data, addresses and log lines. The device is marked loaded and
                            // reset only after every step passes, and any failure closes the
                            // connection and ends the chain.
                            if (bVerifikacija == true)
                            {
                                if (!bNoAnswer)
                                {

                                    PromeniProgresbarMaximum(loaddisplayform.pbProgress, ( byKompresovano.Length)   
                                        + ( byKompresovanoFontovi.Length)+ 2);
                                    PromeniProgresbar(loaddisplayform.pbProgress, 0);
                                    PromeniLabelu(loaddisplayform.labelStatus, sVerifyExternal);
                                    iprogress = 0;
                                    // OcistiSerijskeBafere runs before the first verification
                                    // read.
                                    OcistiSerijskeBafere();

                                    iBlockNumber = 0;

                                    VerifikacijaMemorijeDispleja(byFST, iBlockSize, iBlockNumber, iFSTNumOfBlocks, 1,
                                                                UpisiVerifikujEksternuMemorijuLog("FST - Start Block: ", iBlockNumber, iFSTNumOfBlocks));
                                    if (!bNoAnswer)
                                    {
                                        iprogress = ProgresbarVrednost(loaddisplayform.pbProgress);
                                        iprogress++;
                                        PromeniProgresbar(loaddisplayform.pbProgress, iprogress);

                                        iBlockNumber = iFSTNumOfBlocks;
                                        VerifikacijaMemorijeDispleja(byFAT, iBlockSize, iBlockNumber, iFATNumOfBlocks, 1,
                                                                    UpisiVerifikujEksternuMemorijuLog("FAT - Start Block: ", iBlockNumber, iFATNumOfBlocks));
                                        if (!bNoAnswer)
                                        {
                                            iprogress = ProgresbarVrednost(loaddisplayform.pbProgress);
                                            iprogress++;
                                            PromeniProgresbar(loaddisplayform.pbProgress, iprogress);
                                            iBlockNumber = iFSTNumOfBlocks + iFATNumOfBlocks;
                                            for (int ind = 0; ind < byKompresovano.Length; ind++)
                                            {
                                                VerifikacijaMemorijeDispleja(byKompresovano[ind], iBlockSize, iBlockNumber, iBlokovi[ind], 2,
                                                                    UpisiVerifikujEksternuMemorijuLog("Media - " + ImeMedijaizImenaFajla(sNizMedija[ind]) + " - Start Block: ", iBlockNumber, iBlokovi[ind]));
                                                if (!bNoAnswer)
                                                { 
                                                    // The block number and progress advance only after a
                                                    // successful check. A failure closes the connection
                                                    // and leaves the loop.
                                                    iBlockNumber += iBlokovi[ind];
                                                    iprogress = ProgresbarVrednost(loaddisplayform.pbProgress);
                                                    iprogress++;
                                                    PromeniProgresbar(loaddisplayform.pbProgress, iprogress);
                                                }
                                                else
                                                { 
                                                    ZatvoriKomunikaciju();
                                                    break;
                                                }
                                            }
                                            if (!bNoAnswer)
                                            {
                                                iBlockNumber = iFontFlashAddr;
                                                string[] fontnames = FontoviuProjektu();
                                                for (int ind = 0; ind < byKompresovanoFontovi.Length; ind++)
                                                {
                                                    VerifikacijaMemorijeDispleja(byKompresovanoFontovi[ind], iBlockSize, iBlockNumber,
                                                                            iFontoviBlokovi[ind], 3, UpisiVerifikujEksternuMemorijuLog
                                                        ("Font - " + ImeMedijaizImenaFajla(fontnames[ind]) + " - Start Block: ", iBlockNumber, iFontoviBlokovi[ind]));
                                                    if (!bNoAnswer)
                                                    {
                                                        iBlockNumber += iFontoviBlokovi[ind];
                                                        iprogress = ProgresbarVrednost(loaddisplayform.pbProgress);
                                                        iprogress++;
                                                        PromeniProgresbar(loaddisplayform.pbProgress, iprogress);
                                                    }
                                                    else
                                                    {
                                                        ZatvoriKomunikaciju();
                                                        break;
                                                    }
                                                }
                                                if (!bNoAnswer)
                                                {
                                                    if (!bSekvencerMod)
                                                    {
                                                        PromeniProgresbarMaximum(loaddisplayform.pbProgress, 5);
                                                    }
                                                    else
                                                    {
                                                        PromeniProgresbarMaximum(loaddisplayform.pbProgress, 8);
                                                    }
                                                    PromeniProgresbar(loaddisplayform.pbProgress, 0);
                                                    iprogress = 0;
                                                    PromeniLabelu(loaddisplayform.labelStatus, sVerifyInternal);
                                                    if (bVerifyLoging)
                                                    {
                                                        byte[] byinfo = Encoding.ASCII.GetBytes(Environment.NewLine + "INTERNAL FLASH:" + Environment.NewLine);

                                                        fsVerifikacija.Write(byinfo, 0, byinfo.Length);
                                                    }
                                                    VerifikacijaInterneMemorijeDispleja(byFontList, iPacketSize, iFontTableAddr, UpisiVerifikujInternuMemorijuLog("Font Table - Start Address: ", iFontTableAddr, byFontList.Length));
                                                    if (!bNoAnswer)
                                                    {
                                                        iprogress++;
                                                        PromeniProgresbar(loaddisplayform.pbProgress, iprogress);
                                                        VerifikacijaInterneMemorijeDispleja(bListPanelsTable1, iPacketSize, iListPanelsAddr,
                                                            UpisiVerifikujInternuMemorijuLog("List Panels Table - Start Address: ", iListPanelsAddr, bListPanelsTable1.Length));
                                                        if (!bNoAnswer)
                                                        {
                                                            iprogress++;
                                                            PromeniProgresbar(loaddisplayform.pbProgress, iprogress);
                                                            VerifikacijaInterneMemorijeDispleja(byListPointersTable, iPacketSize, iListPointersAddr,
                                                                UpisiVerifikujInternuMemorijuLog("List Pointers Table - Start Address: ", iListPointersAddr, byListPointersTable.Length));
                                                            if (!bNoAnswer)
                                                            {
                                                                iprogress++;
                                                                PromeniProgresbar(loaddisplayform.pbProgress, iprogress);


                                                                VerifikacijaInterneMemorijeDispleja(bTemp, iPacketSize, iIntFlashAddr,
                                                                    UpisiVerifikujInternuMemorijuLog("List Compiled - Start Address: ", iIntFlashAddr, bTemp.Length));
                                                                if (!bNoAnswer)
                                                                {
                                                                    iprogress++;
                                                                    PromeniProgresbar(loaddisplayform.pbProgress, iprogress);
                                                                    VerifikacijaInterneMemorijeDispleja(byListSchedule, iPacketSize, iListTimersAddr,
                                                                                        UpisiVerifikujInternuMemorijuLog("List Scheduler - Start Address: ", iListTimersAddr, byListSchedule.Length));
                                                                    if (!bNoAnswer)
                                                                    {
                                                                        iprogress++;
                                                                        PromeniProgresbar(loaddisplayform.pbProgress, iprogress);
                                                                        if (bSekvencerMod)
                                                                        {
                                                                            if (bContinue)
                                                                            {
                                                                                VerifikacijaInterneMemorijeDispleja(byScenes, iPacketSize, iScenesAddr,
                                                                                        UpisiVerifikujInternuMemorijuLog("Sequencer Scenes - Start Address: ", iScenesAddr, byScenes.Length));
                                                                                if (!bNoAnswer)
                                                                                {
                                                                                    iprogress++;
                                                                                    PromeniProgresbar(loaddisplayform.pbProgress, iprogress);
                                                                                    VerifikacijaInterneMemorijeDispleja(byMemSekv, iPacketSize, iSeqMemAddr,
                                                                                                        UpisiVerifikujInternuMemorijuLog("Sequencer Memory - Start Address: ", iSeqMemAddr, byMemSekv.Length));
                                                                                    if (!bNoAnswer)
                                                                                    {
                                                                                        iprogress++;
                                                                                        PromeniProgresbar(loaddisplayform.pbProgress, iprogress);
                                                                                        VerifikacijaInterneMemorijeDispleja(byListPointers, iPacketSize, iSeqListAddr,
                                                                                            UpisiVerifikujInternuMemorijuLog("Sequencer Lists - Start Address: ", iSeqListAddr, byListPointers.Length));
                                                                                        if (!bNoAnswer)
                                                                                        {
                                                                                            iprogress++;
                                                                                            PromeniProgresbar(loaddisplayform.pbProgress, iprogress);
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            ZatvoriKomunikaciju();
                                                                                        }
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        ZatvoriKomunikaciju();
                                                                                    }
                                                                                }
                                                                                else
                                                                                {
                                                                                    ZatvoriKomunikaciju();
                                                                                }
                                                                            }
                                                                        }
                                                                        if (!bNoAnswer)
                                                                        {
                                                                            if (!Properties.Settings.Default.bEthernet)
                                                                            {
                                                                                ZatvoriKomunikaciju();
                                                                                if (!bOneWireCommunication)
                                                                                {
                                                                                    parametriEkrana.IzmeniVrednost("LoadStatus, 255=Loaded", "255");
                                                                                    if (bSekvencerMod)
                                                                                    {
                                                                                        parametriEkrana.IzmeniVrednost("SeqListLoaded", "255");
                                                                                    }
                                                                                }
                                                                                else
                                                                                {
                                                                                    parametriEkrana.IzmeniVrednost(iLoadStatusRBR, "255");
                                                                                }
                                                                                OtvoriKomunikaciju();
                                                                            }
                                                                            else
                                                                            {
                                                                                if (this.displejmod == DisplejMod.Project)
                                                                                {
                                                                                    parametriEkrana.IzmeniVrednost("LoadStatus, 255=Loaded", "255");
                                                                                    if (bSekvencerMod)
                                                                                    {
                                                                                        parametriEkrana.IzmeniVrednost("SeqListLoaded", "255");
                                                                                    }
                                                                                }
                                                                            }

                                                                            PromeniLabelu(loaddisplayform.labelStatus, sResetDisplay);
                                                                            SetujPrvuListu();
                                                                            ResetujDisplej();
                                                                            ZatvoriKomunikaciju();
                                                                            // After a full pass the status shows sVerifyError or
                                                                            // sVerifySuccessful, depending on bVerifGreska as
                                                                            // left by the verification calls.
                                                                            if (bVerifGreska == true)
                                                                            {
                                                                                PromeniLabelu(loaddisplayform.labelStatus, sVerifyError);
                                                                            }
                                                                            else
                                                                            {
                                                                                PromeniLabelu(loaddisplayform.labelStatus, sVerifySuccessful);
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            ZatvoriKomunikaciju();
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        ZatvoriKomunikaciju();
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    ZatvoriKomunikaciju();
                                                                }
                                                            }
                                                            else
                                                            {
                                                                ZatvoriKomunikaciju();
                                                            }
                                                        }
                                                        else
                                                        {
                                                            ZatvoriKomunikaciju();
                                                        }
                                                    }
                                                    else
                                                    {
                                                        ZatvoriKomunikaciju();
                                                    }
                                                }
                                                else
                                                {
                                                    ZatvoriKomunikaciju();
                                                }
                                            }
                                            else
                                            {
                                                ZatvoriKomunikaciju();
                                            }
                                        }
                                        else
                                        {
                                            ZatvoriKomunikaciju();
                                        }
                                    }
                                    else
                                    {
                                        ZatvoriKomunikaciju();
                                    }
                                }
                                else
                                {
                                    ZatvoriKomunikaciju();
                                }

                                // The verification log is closed once the verification path ends,
                                // whether it passed or failed.
                                if (bVerifyLoging)
                                {
                                    fsVerifikacija.Close();
                                }
                            }
                        }

                    }
                }
            }
        }
    }
}
