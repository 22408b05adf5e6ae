/*
 * Turns one display element into a panel: a run of one-byte commands whose operands are mostly
 * 16-bit, high byte first. Most panels open with 0x00 and close with ENDPANEL (0x2C).
 * KompajlerPanela chooses the path from the element's FileType and TipElementa. Non-legacy types
 * cover LCD graphics and DMA animations. Legacy types cover dynamic panels, animations, pictures
 * and text screens, and text can add a blink frame and slow or fast rolling. A preceding "Prelaz"
 * transition is read from PoslednjiobjekatK and played at the start of the panel, so that field
 * has to hold the previous element when this runs. Loop targets and text addresses are absolute:
 * iIntFlashAddr and iDuzinaLC or iDuzinaUkupno are added to offsets inside the panel, and texts
 * are located in bListCompiled through LokacijaTeksta. With writeToFile set, swSourceCode also
 * gets a readable listing, one line per command.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

using System.Linq;



using System.Text;





namespace DisplayStudio2017
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Returns the bytes of one panel for Displejobjekat. iDuzinaLC plus iIntFlashAddr is added
        /// to each offset inside ar to form loop-back targets, so those targets are right only if
        /// iDuzinaLC is this panel's start relative to iIntFlashAddr. iDuzinaUkupno and
        /// iDuzinaTekstova form text addresses. writeToFile only controls the listing. The element
        /// itself can change: LoopAfterWipe may be cleared, a text element's IndeksMedija is
        /// recomputed, and texts containing "$C" get Xpoz or Ypoz set to 0. An element that no
        /// branch matches yields an empty array.
        /// </summary>
        private byte[] KompajlerPanela(DisplejObjekat Displejobjekat, int iDuzinaLC, int iDuzinaTekstova, int iDuzinaUkupno, bool writeToFile)
        {
            // Finds the first DMVFolder control in flData whose Type is the font type. If there is
            // none, fntf is null and the next line throws NullReferenceException. The files of
            // this folder are the only ones a text's FontIndex is matched against.
            DMVFolder fntf = flData.Controls.OfType<DMVFolder>().Where(tb => tb.Type == DMVFile.FILETYPE_FONT).FirstOrDefault();
            // dmvfiles is searched with Single for every text that is drawn. Each FontIndex the
            // element uses must therefore match exactly one file here; no match or several matches
            // throw InvalidOperationException in the middle of compiling.
            DMVFile[] dmvfiles = getFiles(fntf.Path, fntf.Type);

            // bSourceCode is a field, so it stays true after this call returns. Because it is
            // forced on here, every "bSourceCode && writeToFile" test below depends only on
            // writeToFile, and swSourceCode has to be open whenever writeToFile is true.
            bSourceCode = true;

            // retKod is set only by the dynamic-panel branch, and there it only feeds the listing
            // line; the byte itself is added as a literal 19.
            byte retKod = 0;

            // LoopAfterWipe only has meaning right after a transition element. It is cleared here
            // when the previous element is not "Prelaz", so later branches put the loop start
            // after the begin-block instead of after a wipe. When there is no previous element,
            // the flag is cleared as well.
            if (Displejobjekat.LoopAfterWipe == true)
            {
                if (PoslednjiobjekatK != null)
                {
                    if (PoslednjiobjekatK.TipElementa != "Prelaz")
                    {
                        Displejobjekat.LoopAfterWipe = false;
                    }
                }
                else
                {
                    Displejobjekat.LoopAfterWipe = false;
                }
            }


            // Bytes are collected as boxed values of mixed types (int literals, byte casts and raw
            // property values) and converted at the end. ar.Count at any moment is the offset of
            // the next byte within this panel, which is how the loop-back points are captured.
            ArrayList ar = new ArrayList();

            // Non-legacy file types reach only the LCD (11) and DMA (7) bodies below. Legacy types
            // branch on TipElementa instead. For a non-legacy FileType other than 11 or 7, only
            // the transition bytes of the next block can be added.
            if (DMVFile.isLegacyFileType(Displejobjekat.FileType) == false)
            {
            // A transition element that comes right before this one is played inside this panel,
            // ahead of the panel's own content.
            if (PoslednjiobjekatK != null)
            {
                if (PoslednjiobjekatK.TipElementa == "Prelaz")
                {
                    // This 0x00 is the panel's opening byte. The LCD and DMA bodies test the same
                    // condition and add their own 0x00 only when this block did not run, so the
                    // panel opens with one 0x00 either way.
                    ar.Add(0x00);
                    ar.Add(16);//PANSF
                    // The transition's frame rate is added without a cast. If it holds a value
                    // outside 0–255, the final Convert.ToByte throws OverflowException.
                    ar.Add(PoslednjiobjekatK.FrameRate);
                    

                    if (bSourceCode && writeToFile)
                    {
                        swSourceCode.WriteLine("0x10 ; SET_FR_INT_ANIM: " + PoslednjiobjekatK.FrameRate);
                    }
                    
                    // The wipe command is followed by 0x00 and the transition's media index in two
                    // bytes. Index 300 gives 300 / 256 = 1 and 300 % 256 = 44, so it is written as
                    // 0x01, 0x2C.
                    ar.Add(0x02);//PWIPE_T8_AT_0_0
                    ar.Add(0x00);
                    ar.Add((byte)(PoslednjiobjekatK.IndeksMedija / 256));
                    ar.Add((byte)(PoslednjiobjekatK.IndeksMedija % 256));

                    if (bSourceCode && writeToFile)
                    {
                        swSourceCode.WriteLine("0x32,0x{0},0x{1} ; PWIPE_T8_AT_0_0 : {2}", (Displejobjekat.IndeksMedija / 256).ToString("X2"), (Displejobjekat.IndeksMedija % 256).ToString("X2"), Displejobjekat.IndeksMedija);
                    }

                }
            }


            // LCD graphics body: clear, set position 0,0, draw the media as a full background,
            // hold for Freeze, show, and end the panel. It has no loop and no counter.
            if (Displejobjekat.FileType == 11) //LCD
            {

                // The opening 0x00 is added here only when no transition block wrote it above,
                // whether because there is no previous element or because it is not "Prelaz".
                if (PoslednjiobjekatK == null)
                {
                    ar.Add(0x00);
                }
                else 
                {
                    if (PoslednjiobjekatK.TipElementa != "Prelaz")
                    {
                        ar.Add(0x00);
                    }
                }
                    

                
                // 0x05 (the block command) and CLBUF (13) follow the opening byte; the listing
                // prints all three on one line.
                ar.Add(0x05);
                ar.Add(13);//CLBUF

                if (bSourceCode && writeToFile)
                {
                    swSourceCode.WriteLine("0x00,0x05,0x0C ; BB, CLBUF");
                }      
                // SETNX with 0x00, 0x00 and SETNY with 0x00, 0x00 set X and Y to 0 before the
                // background command.
                ar.Add(0x0A);
                ar.Add(0x00);
                ar.Add(0x00);

                if (bSourceCode && writeToFile)
                {
                    swSourceCode.WriteLine("0x0A,0x00,0x00 ; SETNX : 0");
                }
                ar.Add(0x0B);
                ar.Add(0x00);
                ar.Add(0x00);

                if (bSourceCode && writeToFile)
                {
                    swSourceCode.WriteLine("0x0B,0x00,0x00 ; SETNY : 0");
                }      
                // PFBGR is 37 (0x25). It is followed by 0x00 and the 16-bit IndeksMedija. A text
                // element whose TipBackgrounda is 11 uses the same position-then-PFBGR sequence
                // for its background.
                ar.Add(37);//PFBGR_T11_AT_X_Y
                ar.Add(0x00);

                
                // High byte first: IndeksMedija 513 gives 2 and 1. Indices of 65536 or more lose
                // their upper bits, because the cast keeps only the low eight bits of the
                // quotient.
                ar.Add((byte)(Displejobjekat.IndeksMedija / 256));
                ar.Add((byte)(Displejobjekat.IndeksMedija % 256));

                if (bSourceCode && writeToFile)
                {
                    swSourceCode.WriteLine("0x25,0x00,0x{0},0x{1} ; PFBGR_T11_AT_X_Y : {2}", (Displejobjekat.IndeksMedija / 256).ToString("X2"), (Displejobjekat.IndeksMedija % 256).ToString("X2"), Displejobjekat.IndeksMedija);
                }       
                // FREEZE is 0x03 and 0x00, then Freeze as 16 bits; 1000 gives 0x03, 0xE8. This
                // body writes it even when Freeze is 0.
                ar.Add(03);//Freeze
                ar.Add(0x00);
                ar.Add((byte)(Displejobjekat.Freeze / 256));
                ar.Add((byte)(Displejobjekat.Freeze % 256));

                if (bSourceCode && writeToFile)
                {
                    swSourceCode.WriteLine("0x03 ; FREEZE: 0," + Displejobjekat.Freeze);
                }
                // SHOW comes after the freeze in the stream, and ENDPANEL follows at once, so the
                // panel holds a single frame.
                ar.Add(0x07);//SHOW

                if (bSourceCode && writeToFile)
                {
                    swSourceCode.WriteLine("0x07 ; SHOW");
                }
                ar.Add(0x2C);//ENDPANEL

                if (bSourceCode && writeToFile)
                {
                    swSourceCode.WriteLine("0x2C ; ENDPANEL");
                }

            } //LCD GRAPHICS


            else if (Displejobjekat.FileType == 7)//DMA
            {

                // Same opening-byte rule as the LCD body: the 0x00 is added here only when no
                // transition was written above.
                if (PoslednjiobjekatK == null)
                {
                    ar.Add(0x00);
                }
                else
                {
                    if (PoslednjiobjekatK.TipElementa != "Prelaz")
                    {
                        ar.Add(0x00);
                    }
                }

                
                // The repeat counter, variable 1, is set only when Loop is above 0. Here it takes
                // five bytes: 0x16, 0x01, 0x00, 0x00 and Loop + 1 itself, so Loop 2 writes 3.
                if (Displejobjekat.Loop > 0)
                {
                    ar.Add(0x16);//SETVAR
                    ar.Add(0x01);
                    ar.Add(0x00);
                    ar.Add(0x00);
                    // Loop + 1 is added without a cast. Any value above 255 makes the final
                    // Convert.ToByte throw OverflowException; the legacy branches instead split
                    // the counter into a high and a low byte.
                    ar.Add(Displejobjekat.Loop + 1);

                    if (bSourceCode && writeToFile)
                    {
                        swSourceCode.WriteLine("0x16 ; SETVAR LOOP: " + (Displejobjekat.Loop + 1));
                    }

                }               
                // Absolute loop-back target, as in the legacy branches. It points at
                // PANSF, so each pass resets the frame rate and then replays the animation. It is
                // taken before PANSF is added. As in the legacy branches, iIntFlashAddr is
                // added here.
                int mestoPocetkaLoopa = iIntFlashAddr + iDuzinaLC + ar.Count;

                // PANSF (16) with the element's frame rate comes right after the loop target. The
                // loop therefore re-enters at the frame-rate command on each pass.
                ar.Add(16);//PANSF
                ar.Add(Displejobjekat.FrameRate);

                if (bSourceCode && writeToFile)
                {
                    swSourceCode.WriteLine("0x10 ; SET_FR_INT_ANIM: " + Displejobjekat.FrameRate);
                }
                // PANIM_T7 is 43 (0x2B). It is followed by 0x00 and the 16-bit animation index.
                ar.Add(43);//PANIM_T7_AT_0_0
                ar.Add(0x00);
                ar.Add((byte)(Displejobjekat.IndeksMedija / 256));
                ar.Add((byte)(Displejobjekat.IndeksMedija % 256));

                if (bSourceCode && writeToFile)
                {
                    swSourceCode.WriteLine("0x2B,0x00,0x{0},0x{1} ; PANIM_T7_AT_0_0 : {2}", (Displejobjekat.IndeksMedija / 256).ToString("X2"), (Displejobjekat.IndeksMedija % 256).ToString("X2"), Displejobjekat.IndeksMedija);
                }
                // This body always writes FREEZE after the animation, even when Freeze is 0.
                ar.Add(03);//Freeze
                ar.Add(0x00);
                ar.Add((byte)(Displejobjekat.Freeze / 256));
                ar.Add((byte)(Displejobjekat.Freeze % 256));

                if (bSourceCode && writeToFile)
                {
                    swSourceCode.WriteLine("0x03 ; FREEZE: 0," + Displejobjekat.Freeze);
                }
               
                // LOOP_VAR_X on variable 1 jumps back to mestoPocetkaLoopa while the counter runs.
                // The target is written as 16 bits, high byte first.
                if (Displejobjekat.Loop > 0)
                {
                    ar.Add(17);//LOOP_VAR_X
                    ar.Add(0x01);
                    // With no transition before it, ar holds the opening 0x00 and the five SETVAR
                    // bytes when the target is taken, so the target is iIntFlashAddr + iDuzinaLC +
                    // 6. With 512 and 300 that is 818, written 0x03, 0x32.
                    ar.Add((byte)(mestoPocetkaLoopa / 256));
                    ar.Add((byte)(mestoPocetkaLoopa % 256));

                    if (bSourceCode && writeToFile)
                    {
                        swSourceCode.WriteLine("0x11 ; LOOP2");
                    }

                }
                

                // Every DMA panel ends with ENDPANEL, whether or not it loops.
                ar.Add(0x2C);//ENDPANEL

                if (bSourceCode && writeToFile)
                {
                    swSourceCode.WriteLine("0x2C ; ENDPANEL");
                }

            } //dma
            }
            else
            {
                // Dynamic panel: the opening 0x00, command 19 and one byte holding
                // dynamicPanelIndex modulo 256, so index 260 is written as 4. This branch ignores
                // any preceding transition and adds no further command.
                if (Displejobjekat.TipElementa == "DynamicPanel")
                {
                    ar.Add(0x00);
                    ar.Add(19);//dynamic panel

                    retKod = 19;

                    if (bSourceCode && writeToFile)
                    {
                        swSourceCode.WriteLine("0x{0},0x{1} ; GOTO_DYNAMIC_PANEL: {2}", retKod.ToString("X2"), Displejobjekat.dynamicPanelIndex.ToString("X2"), Displejobjekat.dynamicPanelIndex);
                    }

                    // The index byte is added after the listing line; order does not matter there,
                    // because the listing never affects ar.
                    ar.Add((byte)(Displejobjekat.dynamicPanelIndex % 256));
                }


                // Animation element. The order is: opening 0x00, any preceding transition, the
                // repeat counter, an optional freeze, the frame rate, the animation, the loop-back
                // for the counter, and ENDPANEL. The freeze therefore comes before the animation
                // in the stream.
                if (Displejobjekat.TipElementa == "Animacija")                    {

                    // fLC is the offset inside the panel just after the counter's SETVAR, and the
                    // loop-back jumps there. It stays 0 when Loop is 0, but then no loop-back is
                    // written.
                    int medijindeks = 0;
                    int fLC = 0;

                    ar.Add(0x00);//BB

                    if (PoslednjiobjekatK != null)
                    {
                        
                        if (PoslednjiobjekatK.TipElementa == "Prelaz")
                        {
                            // With LoopAfterWipe, the counter is set before the wipe. fLC then
                            // points at the wipe's PANSF, so each repeat replays the wipe too.
                            // This block and the counter block after the wipe need opposite
                            // LoopAfterWipe values, so at most one SETVAR is written.
                            if (Displejobjekat.LoopAfterWipe && Displejobjekat.Loop > 0) {
                                ar.Add(0x16);
                                ar.Add(0x01); //setvar
                                ar.Add(0x00);
                                // Loop + 1 is split high byte first: Loop 299 gives 300, written
                                // as 0x01, 0x2C. Values above 65535 wrap.
                                ar.Add((byte)((Displejobjekat.Loop+1)/256));
                                ar.Add((byte)((Displejobjekat.Loop+1)%256));
                                if (bSourceCode && writeToFile)
                                {
                                    swSourceCode.WriteLine("0x16,0x01,0x00,0x{0},0x{1} ; SETVAR: 1,0,{2}", ((Displejobjekat.Loop + 1) / 256).ToString("X2"),
                                        ((Displejobjekat.Loop + 1) % 256).ToString("X2"), Displejobjekat.Loop + 1);
                                }
                                // fLC is taken after the SETVAR bytes, so jumping back does not
                                // run SETVAR again and reset the counter the loop is counting on.
                                fLC = ar.Count;
                            }

                            ar.Add(16);//PANSF;
                            // The transition's frame rate is cast to byte here, so a value above
                            // 255 keeps only its low eight bits instead of failing at the end.
                            ar.Add((byte)PoslednjiobjekatK.FrameRate);

                            if (bSourceCode && writeToFile)
                            {
                                swSourceCode.WriteLine("0x10 ; SET_FR_INT_ANIM: " + PoslednjiobjekatK.FrameRate);
                            }

                                                
                            // A media index of 0 or more names a wipe file. It is sent as 0x02,
                            // 0x00 and 16 bits, and medijindeks is reused for the listing.
                            if (PoslednjiobjekatK.IndeksMedija >= 0)
                            {
                                ar.Add(2);//PWIPE_T8
                                ar.Add(0x00);
                                medijindeks = PoslednjiobjekatK.IndeksMedija;
                                ar.Add((byte)(medijindeks/ 256));
                                ar.Add((byte)(medijindeks % 256));

                                if (bSourceCode && writeToFile)
                                {
                                    swSourceCode.WriteLine("0x02,0x00 ; WIPE2: " + medijindeks + "(" + PoslednjiobjekatK.MediaFile + ")");
                                }
                            }
                            else
                            {
                                // A negative media index means a built-in transition, identified
                                // by IndeksUgradjenogPrelaza. Only its low byte is written after
                                // opcode 6 (E-WIPE), as in the picture and text branches.
                                ar.Add(6);//E-WIPE
                                medijindeks = PoslednjiobjekatK.IndeksUgradjenogPrelaza;
                                ar.Add((byte)(medijindeks % 256));

                                if (bSourceCode && writeToFile)
                                {
                                    swSourceCode.WriteLine("0x06; E-WIPE: " + medijindeks);
                                }
                            }


                            
                        }
                    }

                    // The counter without the wipe in the loop. It goes after any transition, so
                    // repeats replay only what follows. Every element whose LoopAfterWipe was
                    // cleared at the top lands here when Loop is above 0.
                    if (Displejobjekat.LoopAfterWipe == false && Displejobjekat.Loop > 0)
                    {
                        ar.Add(0x16);
                        ar.Add(0x01); //setvar
                        ar.Add(0x00);
                        ar.Add((byte)((Displejobjekat.Loop + 1) / 256));
                        ar.Add((byte)((Displejobjekat.Loop + 1) % 256));
                        if (bSourceCode && writeToFile)
                        {
                            swSourceCode.WriteLine("0x16,0x01,0x00,{0},{1} ; SETVAR: 1,0,{2}", ((Displejobjekat.Loop + 1) / 256).ToString("X2"),
                                ((Displejobjekat.Loop + 1) % 256).ToString("X2"), Displejobjekat.Loop + 1);
                        }
                        // With no transition and Loop above 0, fLC is 6 here: the opening byte
                        // plus the five SETVAR bytes.
                        fLC = ar.Count;
                    }

                    // FREEZE is left out when Freeze is 0 here, unlike in the LCD and DMA bodies.
                    if (Displejobjekat.Freeze > 0)
                    {
                        ar.Add(03);//Freeze
                        ar.Add(0x00);
                        ar.Add((byte)(Displejobjekat.Freeze / 256));
                        ar.Add((byte)(Displejobjekat.Freeze % 256));

                        if (bSourceCode && writeToFile)
                        {
                            swSourceCode.WriteLine("0x03 ; FREEZE: 0," + Displejobjekat.Freeze);
                        }

                    }
                    
                    // The element's own frame rate is written after the transition's PANSF, so the
                    // rate set for the wipe does not carry over to the animation.
                    ar.Add(16);//PANSF;
                    ar.Add((byte)Displejobjekat.FrameRate);
                    if (bSourceCode && writeToFile)
                    {

                        swSourceCode.WriteLine("0x10 ; SET_FR_INT_ANIM: " + Displejobjekat.FrameRate);
                    }

                    // PANIM (0x01), then 0x00 and the 16-bit media index of the element's own
                    // animation.
                    ar.Add(0x01);//PANIM
                    medijindeks = Displejobjekat.IndeksMedija;
                    ar.Add(0x00);
                    ar.Add((byte)(medijindeks / 256));
                    ar.Add((byte)(medijindeks % 256));

                    if (bSourceCode && writeToFile)
                    {
                        swSourceCode.WriteLine("0x01,0x00 ; ANIM2: " + medijindeks + "(" + Displejobjekat.MediaFile + ")");
                    }

                    // Loop-back on variable 1 to fLC. With iIntFlashAddr 512, iDuzinaLC 300 and
                    // fLC 6, the target is 818, written 0x03, 0x32.
                    if (Displejobjekat.Loop > 0)
                    {
                        ar.Add(17);//loop
                        ar.Add(0x01);
                        ar.Add((byte)((iIntFlashAddr + iDuzinaLC + fLC) / 256));
                        ar.Add((byte)((iIntFlashAddr + iDuzinaLC + fLC) % 256));

                        if (bSourceCode && writeToFile)
                        {
                            swSourceCode.WriteLine("0x11 ; LOOP_VAR_X: 1," + (iIntFlashAddr + iDuzinaLC + fLC));
                        }
                    }
                    
                    ar.Add(0x2C);//ENDPANEL

                    if (bSourceCode && writeToFile)
                    {
                        swSourceCode.WriteLine("0x2C ; ENDPANEL");
                    }
                }

                // Picture element. The order is: opening 0x00, any transition, the repeat counter,
                // CLBUF and BLOCK, the picture as background, an optional freeze, SHOW, the
                // loop-back and ENDPANEL.
                if (Displejobjekat.TipElementa == "Slika")
                {
                    int medijindeks = 0;

                    int fLC = 0;

                    ar.Add(0x00);//BB
                    

                    if (PoslednjiobjekatK != null)
                    {
                        if (PoslednjiobjekatK.TipElementa == "Prelaz")
                        {
                            // Same placement rule as in the animation branch: with LoopAfterWipe
                            // the counter goes before the wipe and fLC covers it. At most one of
                            // the two SETVAR blocks runs.
                            if (Displejobjekat.LoopAfterWipe && Displejobjekat.Loop > 0)
                            {
                                ar.Add(0x16);
                                ar.Add(0x01); //setvar
                                ar.Add(0x00);
                                ar.Add((byte)((Displejobjekat.Loop + 1) / 256));
                                ar.Add((byte)((Displejobjekat.Loop + 1) % 256));
                                if (bSourceCode && writeToFile)
                                {
                                    swSourceCode.WriteLine("0x16,0x01,0x00,{0},{1} ; SETVAR: 1,0,{2}", ((Displejobjekat.Loop + 1) / 256).ToString("X2"),
                                        ((Displejobjekat.Loop + 1) % 256).ToString("X2"), Displejobjekat.Loop + 1);
                                }
                                fLC = ar.Count;

                            }

                            ar.Add(16);//PANSF;
                            ar.Add((byte)PoslednjiobjekatK.FrameRate);

                            if (bSourceCode && writeToFile)
                            {
                                swSourceCode.WriteLine("0x10 ; SET_FR_INT_ANIM: " + PoslednjiobjekatK.FrameRate);
                            }

                            
                            if (PoslednjiobjekatK.IndeksMedija >= 0)
                            {
                                // Wipe file: PWIPE_T8 (2), 0x00 and the 16-bit index of the
                                // transition's media.
                                ar.Add(2);//PWIPE_T8
                                ar.Add(0x00);
                                medijindeks = PoslednjiobjekatK.IndeksMedija;
                                ar.Add((byte)(medijindeks / 256));
                                ar.Add((byte)(medijindeks % 256));

                                if (bSourceCode && writeToFile)
                                {
                                    swSourceCode.WriteLine("0x02,0x00 ; WIPE2: " + medijindeks + "(" + PoslednjiobjekatK.MediaFile + ")");
                                }
                            }
                            else
                            {
                                // Built-in transition: opcode 6 and the low byte of
                                // IndeksUgradjenogPrelaza only, so numbers above 255 wrap.
                                ar.Add(6);//E-WIPE
                                medijindeks = PoslednjiobjekatK.IndeksUgradjenogPrelaza;
                                ar.Add((byte)(medijindeks % 256));

                                if (bSourceCode && writeToFile)
                                {
                                    swSourceCode.WriteLine("0x06; E-WIPE: " + medijindeks);
                                }
                            
                            }

                        }
                    }
                    
                    if (Displejobjekat.LoopAfterWipe == false && Displejobjekat.Loop > 0)
                    {
                        ar.Add(0x16);
                        ar.Add(0x01); //setvar
                        ar.Add(0x00);
                        ar.Add((byte)((Displejobjekat.Loop + 1) / 256));
                        ar.Add((byte)((Displejobjekat.Loop + 1) % 256));
                        if (bSourceCode && writeToFile)
                        {
                            swSourceCode.WriteLine("0x16,0x01,0x00,{0},{1} ; SETVAR: 1,0,{2}", ((Displejobjekat.Loop + 1) / 256).ToString("X2"),
                                ((Displejobjekat.Loop + 1) % 256).ToString("X2"), Displejobjekat.Loop + 1);
                        }
                        fLC = ar.Count;
                    }

                    // CLBUF and BLOCK come after the loop target, so every repeat starts its frame
                    // from these two commands.
                    ar.Add(13);//CLBUF

                    if (bSourceCode && writeToFile)
                    {
                        swSourceCode.WriteLine("0x0D ; CLBUF");
                    }

                    ar.Add(0x05);//BB

                    if (bSourceCode && writeToFile)
                    {
                        swSourceCode.WriteLine("0x05 ; BLOCK");
                    }

                    // BACKGRD2 (0x12) with 0x00 and a 16-bit index; the index comes from
                    // getBackgroundIndex rather than from IndeksMedija.
                    ar.Add(0x12);//BACKGRD2
                    ar.Add(0x00);                 

                    // Numbered among all pictures, as a text panel's background is, where IndeksMedija
                    // counts only the picture's own folder.
                    medijindeks = getBackgroundIndex(getAllPictureFiles(), Displejobjekat);
                    ar.Add((byte)(medijindeks / 256));
                    ar.Add((byte)(medijindeks % 256));

                    if (bSourceCode && writeToFile)
                    {
                        swSourceCode.WriteLine("0x12,0x00 ; BACKGRD2: " + medijindeks + "(" + Displejobjekat.MediaFile + ")");
                    }

                    // The freeze sits between the background and SHOW, and is left out when Freeze
                    // is 0.
                    if (Displejobjekat.Freeze > 0)
                    {
                        ar.Add(0x03);//Freeze
                        ar.Add(0x00);
                        ar.Add((byte)(Displejobjekat.Freeze / 256));
                        ar.Add((byte)(Displejobjekat.Freeze % 256));

                        if (bSourceCode && writeToFile)
                        {
                            swSourceCode.WriteLine("0x03 ; FREEZE: 0," + Displejobjekat.Freeze);
                        }
                    }


                    ar.Add(07);//SHOW

                    if (bSourceCode && writeToFile)
                    {
                        swSourceCode.WriteLine("0x07 ; SHOW");
                    }
                   

                    // Loop-back on variable 1. With no transition, fLC is 6 (opening byte and
                    // SETVAR), so iIntFlashAddr 512 and iDuzinaLC 300 give 818.
                    if (Displejobjekat.Loop > 0)
                    {
                        ar.Add(17);//LOOP_VAR_X
                        ar.Add(0x01);
                        ar.Add((byte)((iIntFlashAddr + iDuzinaLC + fLC) / 256));
                        ar.Add((byte)((iIntFlashAddr + iDuzinaLC + fLC) % 256));

                        if (bSourceCode && writeToFile)
                        {
                            swSourceCode.WriteLine("0x11 ; LOOP_VAR_X: 1," + (iIntFlashAddr + iDuzinaLC + fLC));
                        }
                    }

                    // The picture panel always ends with ENDPANEL.
                    ar.Add(0x2C);//ENDPANEL

                    if (bSourceCode && writeToFile)
                    {
                        swSourceCode.WriteLine("0x2C ; ENDPANEL");
                    }
                }

                // Text screen. The background, each text object and each horizontal line are drawn
                // into one frame and shown. An optional blink frame can follow, then a rolling
                // phase (slow, with position variables, or fast, with pasted buffers), the outer
                // repeat on variable 1 and ENDPANEL.
                if (Displejobjekat.TipElementa == "Tekst")
                {
                    int medijindeks = 0;
                    // rollLoopStart is the offset inside the panel that variable 2's loop returns
                    // to. In slow rolling it is set after the position setup; in fast rolling it
                    // is the BLOCK that starts each roll step.
                    int rollLoopStart = 0;
                    // The background is found by its MediaFile, as the screens find it: pictures
                    // entering an earlier folder shift the stored IndeksMedija.
                    Displejobjekat.IndeksMedija = getBackgroundIndex(getAllPictureFiles(), Displejobjekat);

                    // Fast rolling is the starting choice unless bFastRollingAlwaysOff is set.
                    // bFastRolling is a field, so it keeps the value chosen for the last text
                    // element compiled.
                    if (bFastRollingAlwaysOff == false)
                    {
                        bFastRolling = true;
                    }
                    else 
                    {
                        bFastRolling = false;
                    }

                    // Any text object with a RollingType above 0 forces slow rolling, so fast
                    // rolling covers only objects whose RollingType is 0 or below. The check runs
                    // only for rolling elements. A non-rolling element therefore keeps
                    // bFastRolling true unless it is always off, and that choice decides which Y
                    // placement branch it takes below.
                    if (Displejobjekat.RollingText)//normal rolling detection
                    {
                        for (int i = 0; i < Displejobjekat.Textobjects.Count; i++)
                        {
                            if (Displejobjekat.Textobjects[i].RollingType > 0)
                            {
                                bFastRolling = false;
                                break;
                            }
                        }
                    }
                   

                    // repeatLoopStart is the loop-back target for the element's repeat counter (variable
                    // 1). It stays 0 if no counter is set.
                    int repeatLoopStart = 0;
                   

                    // The opening 0x00 of the text panel, added before any transition or counter.
                    ar.Add(0x00);//BB

                    if (PoslednjiobjekatK != null)
                    {
                        if (PoslednjiobjekatK.TipElementa == "Prelaz")
                        {
                            // The counter goes before the wipe, as in the animation branch. A
                            // rolling element first gets its roll rate: 0x0F and RollingSpeed cast
                            // to one byte.
                            if (Displejobjekat.LoopAfterWipe && Displejobjekat.Loop > 0)
                            {
                                if (Displejobjekat.RollingText)
                                {
                                    ar.Add(0x0F);
                                    ar.Add((byte)Displejobjekat.RollingSpeed);

                                    if (bSourceCode && writeToFile)
                                    {
                                        swSourceCode.WriteLine("0x0F ; SET_FR_INT_ROLL: " + Displejobjekat.RollingSpeed);
                                    }
                                }

                                ar.Add(0x16);
                                ar.Add(0x01); //setvar
                                ar.Add(0x00);
                                ar.Add((byte)((Displejobjekat.Loop + 1) / 256));
                                ar.Add((byte)((Displejobjekat.Loop + 1) % 256));
                                if (bSourceCode && writeToFile)
                                {
                                    swSourceCode.WriteLine("0x16,0x01,0x00,{0},{1} ; SETVAR: 1,0,{2}", ((Displejobjekat.Loop + 1) / 256).ToString("X2"),
                                        ((Displejobjekat.Loop + 1) % 256).ToString("X2"), Displejobjekat.Loop + 1);
                                }
                                // repeatLoopStart points at the wipe's PANSF, so each outer repeat
                                // replays the wipe and everything after it.
                                repeatLoopStart = ar.Count;
                            }

                            ar.Add(16);//PANSF;
                            ar.Add((byte)PoslednjiobjekatK.FrameRate);

                            if (bSourceCode && writeToFile)
                            {
                                swSourceCode.WriteLine("0x10 ; SET_FR_INT_ANIM: " + PoslednjiobjekatK.FrameRate);
                            }

                            
                           
                            // The wipe file or the built-in transition is encoded as in the
                            // animation and picture branches.
                            if (PoslednjiobjekatK.IndeksMedija >= 0)
                            {
                                ar.Add(2);//PWIPE_T8
                                ar.Add(0x00);
                                ar.Add((byte)(PoslednjiobjekatK.IndeksMedija / 256));
                                ar.Add((byte)(PoslednjiobjekatK.IndeksMedija % 256));
                            }
                            else
                            {
                                ar.Add(6);//E-WIPE
                                medijindeks = PoslednjiobjekatK.IndeksUgradjenogPrelaza;
                                ar.Add((byte)(medijindeks % 256));

                                if (bSourceCode && writeToFile)
                                {
                                    swSourceCode.WriteLine("0x06; E-WIPE: " + medijindeks);
                                }
                            }

                        }
                    }
                      
                    // No wipe inside the loop. The roll rate comes first, then the counter, and
                    // repeatLoopStart lands right after it. The rolling setup that follows is
                    // therefore part of every repeat and re-seeds the roll positions each time.
                    if (Displejobjekat.LoopAfterWipe == false && Displejobjekat.Loop > 0)
                    {
                        if (Displejobjekat.RollingText)
                        {
                            ar.Add(0x0F);
                            ar.Add((byte)Displejobjekat.RollingSpeed);

                            if (bSourceCode && writeToFile)
                            {
                                swSourceCode.WriteLine("0x0F ; SET_FR_INT_ROLL: " + Displejobjekat.RollingSpeed);
                            }
                        }

                        ar.Add(0x16);
                        ar.Add(0x01); //setvar
                        ar.Add(0x00);
                        ar.Add((byte)((Displejobjekat.Loop + 1) / 256));
                        ar.Add((byte)((Displejobjekat.Loop + 1) % 256));
                        if (bSourceCode && writeToFile)
                        {
                            swSourceCode.WriteLine("0x16,0x01,0x00,{0},{1} ; SETVAR: 1,0,{2}", ((Displejobjekat.Loop + 1) / 256).ToString("X2"),
                                ((Displejobjekat.Loop + 1) % 256).ToString("X2"), Displejobjekat.Loop + 1);
                        }
                        repeatLoopStart = ar.Count;
                    }
                    else 
                    {
                        // This branch runs when Loop is 0, or when the counter was already written
                        // before the wipe. A rolling element gets its roll rate here in both
                        // cases. In the second case, 0x0F is then present both before and after
                        // the wipe.
                        if (Displejobjekat.RollingText)
                        {
                            ar.Add(0x0F);
                            ar.Add((byte)Displejobjekat.RollingSpeed);

                            if (bSourceCode && writeToFile)
                            {
                                swSourceCode.WriteLine("0x0F ; SET_FR_INT_ROLL: " + Displejobjekat.RollingSpeed);
                            }

                        }
                    }
                    

                    // fi numbers the position variables. Variable 2 is the shared roll counter,
                    // and 2 + fi is each object's position variable, starting at 3. It is counted
                    // up in three passes (setup, draw, per-step update) that walk Textobjects in
                    // the same order.
                    int fi = 0;
       

                    //--------fast rolling axis calculation-------
                    if (bFastRolling == false && Displejobjekat.RollingText)
                    {
                        // larggestOffset is the longest travel over all rolling objects: the
                        // display size plus the text size along the rolling axis. A 128-pixel-wide
                        // display and a 300-pixel text rolling on X give 428.
                        int larggestOffset = 0;
                        for (int i = 0; i < Displejobjekat.Textobjects.Count; i++)
                        {
                            if (Displejobjekat.Textobjects[i].RollingText)
                            {
                                          
                                // Types 0 and 1 roll on X, 2 and 3 on Y, and every other value
                                // counts as two-axis here; the setup below handles only 4 to 7 of
                                // those.
                                if (Displejobjekat.Textobjects[i].RollingType == 0 || Displejobjekat.Textobjects[i].RollingType == 1)//x axis expanded
                                {
                                    if (iSirinaDispleja + Displejobjekat.Textobjects[i].SirinaTeksta > larggestOffset)
                                    {
                                        larggestOffset = iSirinaDispleja + Displejobjekat.Textobjects[i].SirinaTeksta;
                                    }
                                }
                                else if (Displejobjekat.Textobjects[i].RollingType == 2 || Displejobjekat.Textobjects[i].RollingType == 3)//y axis expanded
                                {
                                    if (iVisinaDispleja + Displejobjekat.Textobjects[i].VisinaTeksta > larggestOffset)
                                    {

                                        larggestOffset = iVisinaDispleja + Displejobjekat.Textobjects[i].VisinaTeksta;
                                    }

                                }
                                else //multiaxis
                                {
                                    // For two-axis types, the shorter display side sets the
                                    // travel. On a 128×32 display, a 16-pixel-high text gives 32 +
                                    // 16 = 48. The per-step code moves the longer axis several
                                    // units per step to make up for this.
                                    if (iSirinaDispleja > iVisinaDispleja)
                                    {
                                        if (iVisinaDispleja + Displejobjekat.Textobjects[i].VisinaTeksta > larggestOffset)
                                        {
                                            larggestOffset = iVisinaDispleja + Displejobjekat.Textobjects[i].VisinaTeksta;
                                        }
                                    }
                                    else
                                    {
                                        if (iSirinaDispleja + Displejobjekat.Textobjects[i].SirinaTeksta > larggestOffset)
                                        {
                                            larggestOffset = iSirinaDispleja + Displejobjekat.Textobjects[i].SirinaTeksta;
                                        }
                                    }

                                }

                            }

                        }


                        // Variable 2 is loaded with larggestOffset and is the variable that the
                        // LOOP_VAR_X 0x02 after the per-step updates works on. 428 is written
                        // 0x01, 0xAC.
                        ar.Add(0x16);
                        ar.Add(0x02); //setvar
                        ar.Add(0x00);
                        ar.Add((byte)(larggestOffset / 256));
                        ar.Add((byte)(larggestOffset % 256));

                        if (bSourceCode && writeToFile)
                        {
                            swSourceCode.WriteLine("0x16,0x02,0x00,{0},{1} ; SETVAR: 2,0,{2}", ((larggestOffset) / 256).ToString("X2"), ((larggestOffset) % 256).ToString("X2"), larggestOffset);
                        }


                        // A second pass over the same objects gives each rolling one the next
                        // variable, and types 4 to 7 a second one, X first and then Y. The draw
                        // pass and the per-step loop rely on this exact order, or X and Y would
                        // read the wrong variables.
                        for (int i = 0; i < Displejobjekat.Textobjects.Count; i++)
                        {
                            if (Displejobjekat.Textobjects[i].RollingText)
                            {
                                fi++;

                                ar.Add(0x16);
                                // 2 + fi is added as an int; above 255 it makes the final
                                // Convert.ToByte throw.
                                ar.Add(2 + fi); //setvar
                                ar.Add(0x00);

                                // Type 0 starts X at the display width; the per-step code
                                // decrements it.
                                if (Displejobjekat.Textobjects[i].RollingType == 0)
                                {
                                    ar.Add((byte)(iSirinaDispleja / 256));
                                    ar.Add((byte)(iSirinaDispleja % 256));

                                    if (bSourceCode && writeToFile)
                                    {
                                        swSourceCode.WriteLine("0x16 ; SETVAR: " + (2 + fi) + ",0," + iSirinaDispleja);
                                    }
                                }
                                else if (Displejobjekat.Textobjects[i].RollingType == 1)
                                {
                                    // Type 1 starts X at minus the text width as a 16-bit value:
                                    // 65536 − 300 = 65236, written 0xFE, 0xD4. The per-step code
                                    // increments it.
                                    ar.Add((byte)((65536 - Displejobjekat.Textobjects[i].SirinaTeksta) / 256));
                                    ar.Add((byte)((65536 - Displejobjekat.Textobjects[i].SirinaTeksta) % 256));

                                    if (bSourceCode && writeToFile)
                                    {
                                        swSourceCode.WriteLine("0x16 ; SETVAR: " + (2 + fi) + ",0," + (65536 - Displejobjekat.Textobjects[i].SirinaTeksta));
                                    }

                                }
                                else if (Displejobjekat.Textobjects[i].RollingType == 2)
                                {
                                    // Type 2 starts Y at minus the text height (65536 − height)
                                    // and increments it each step.
                                    ar.Add((byte)((65536 - Displejobjekat.Textobjects[i].VisinaTeksta) / 256));
                                    ar.Add((byte)((65536 - Displejobjekat.Textobjects[i].VisinaTeksta) % 256));

                                    if (bSourceCode && writeToFile)
                                    {
                                        swSourceCode.WriteLine("0x16 ; SETVAR: " + (2 + fi) + ",0," + (65536 - Displejobjekat.Textobjects[i].VisinaTeksta));
                                    }

                                }
                                else if (Displejobjekat.Textobjects[i].RollingType == 3)
                                {
                                    // Type 3 starts Y at the display height and decrements it each
                                    // step.
                                    ar.Add((byte)(iVisinaDispleja / 256));
                                    ar.Add((byte)(iVisinaDispleja % 256));

                                    if (bSourceCode && writeToFile)
                                    {
                                        swSourceCode.WriteLine("0x16 ; SETVAR: " + (2 + fi) + ",0," + iVisinaDispleja);
                                    }
                                }


                                else if (Displejobjekat.Textobjects[i].RollingType == 4)
                                {

                                    // Type 4 starts X at the display width and then takes a second
                                    // variable for Y, starting at minus the text height. Per step,
                                    // X is decremented and Y incremented.
                                    ar.Add((byte)(iSirinaDispleja / 256));
                                    ar.Add((byte)(iSirinaDispleja % 256));

                                    if (bSourceCode && writeToFile)
                                    {
                                        swSourceCode.WriteLine("0x16 ; SETVAR: " + (2 + fi) + ",0," + iVisinaDispleja);
                                    }

                                    // The second variable of a two-axis object is the next number,
                                    // so an object taking 3 for X takes 4 for Y.
                                    fi++;
                                    ar.Add(0x16);
                                    ar.Add(2 + fi); //setvar
                                    ar.Add(0x00);


                                    ar.Add((byte)((65536 - Displejobjekat.Textobjects[i].VisinaTeksta) / 256));
                                    ar.Add((byte)((65536 - Displejobjekat.Textobjects[i].VisinaTeksta) % 256));

                                    if (bSourceCode && writeToFile)
                                    {
                                        swSourceCode.WriteLine("0x16 ; SETVAR: " + (2 + fi) + ",0," + 0);
                                    }
                                }



                                else if (Displejobjekat.Textobjects[i].RollingType == 5)
                                {

                                    // Type 5 starts X at minus the text width and Y at minus the
                                    // text height; both are incremented per step.
                                    ar.Add((byte)((65536 - Displejobjekat.Textobjects[i].SirinaTeksta) / 256));
                                    ar.Add((byte)((65536 - Displejobjekat.Textobjects[i].SirinaTeksta) % 256));

                                    if (bSourceCode && writeToFile)
                                    {
                                        swSourceCode.WriteLine("0x16 ; SETVAR: " + (2 + fi) + ",0," + (65536 - Displejobjekat.Textobjects[i].SirinaTeksta));
                                    }

                                    fi++;
                                    ar.Add(0x16);
                                    ar.Add(2 + fi); //setvar
                                    ar.Add(0x00);

                                    ar.Add((byte)((65536 - Displejobjekat.Textobjects[i].VisinaTeksta) / 256));
                                    ar.Add((byte)((65536 - Displejobjekat.Textobjects[i].VisinaTeksta) % 256));

                                    if (bSourceCode && writeToFile)
                                    {
                                        swSourceCode.WriteLine("0x16 ; SETVAR: " + (2 + fi) + ",0," + 0);
                                    }

                                }
                                else if (Displejobjekat.Textobjects[i].RollingType == 6)
                                {

                                    // Type 6 starts X at the display width and Y at the display
                                    // height; both are decremented per step.
                                    ar.Add((byte)(iSirinaDispleja / 256));
                                    ar.Add((byte)(iSirinaDispleja % 256));

                                    if (bSourceCode && writeToFile)
                                    {
                                        swSourceCode.WriteLine("0x16 ; SETVAR: " + (2 + fi) + ",0," + iVisinaDispleja);
                                    }


                                    fi++;
                                    ar.Add(0x16);
                                    ar.Add(2 + fi); //setvar
                                    ar.Add(0x00);

                                    ar.Add((byte)(iVisinaDispleja / 256));
                                    ar.Add((byte)(iVisinaDispleja % 256));

                                    if (bSourceCode && writeToFile)
                                    {
                                        swSourceCode.WriteLine("0x16 ; SETVAR: " + (2 + fi) + ",0," + iVisinaDispleja);
                                    }

                                }

                                else if (Displejobjekat.Textobjects[i].RollingType == 7)
                                {

                                    // Type 7 starts X at minus the text width and Y at the display
                                    // height. Per step, X is incremented and Y decremented.
                                    ar.Add((byte)((65536 - Displejobjekat.Textobjects[i].SirinaTeksta) / 256));
                                    ar.Add((byte)((65536 - Displejobjekat.Textobjects[i].SirinaTeksta) % 256));

                                    if (bSourceCode && writeToFile)
                                    {
                                        swSourceCode.WriteLine("0x16 ; SETVAR: " + (2 + fi) + ",0," + (65536 - Displejobjekat.Textobjects[i].SirinaTeksta));
                                    }


                                    fi++;
                                    ar.Add(0x16);
                                    ar.Add(2 + fi); //setvar
                                    ar.Add(0x00);

                                    ar.Add((byte)(iVisinaDispleja / 256));
                                    ar.Add((byte)(iVisinaDispleja % 256));

                                    if (bSourceCode && writeToFile)
                                    {
                                        swSourceCode.WriteLine("0x16 ; SETVAR: " + (2 + fi) + ",0," + iVisinaDispleja);
                                    }

                                }


                            }
                        }

                        // The target is set after every initial value, so variable 2's loop skips
                        // them and the positions keep changing from step to step instead of being
                        // reset.
                        rollLoopStart = ar.Count;
                    }
                    //--------fast rolling axis calculation-------
                    

                    ar.Add(13);//CLBUF

                    if (bSourceCode && writeToFile)
                    {
                        swSourceCode.WriteLine("0x0D ; CLBUF");
                    }

                    // CLBUF and BLOCK start the first frame; in slow rolling this is also the
                    // start of each roll step.
                    ar.Add(0x05);//BB

                    if (bSourceCode && writeToFile)
                    {
                        swSourceCode.WriteLine("0x05 ; BLOCK");
                    }

                    // A negative IndeksMedija draws no background; the frame then holds only the
                    // texts and lines.
                    if (Displejobjekat.IndeksMedija >= 0)
                    {
                        // Background type 11 is drawn as in the LCD body: X 0 with 10, 0, 0, Y 0
                        // with 11, 0, 0, then PFBGR 0x25, 0x00 and the 16-bit index. Other types
                        // use BACKGRD2.
                        if (Displejobjekat.TipBackgrounda == 11)
                        {
                            ar.Add(10);
                            ar.Add(0x00);
                            ar.Add(0x00);
                            ar.Add(11);
                            ar.Add(0x00);
                            ar.Add(0x00);
                            ar.Add(0x25);
                            ar.Add(0x00);
                            ar.Add((byte)(Displejobjekat.IndeksMedija/256));
                            ar.Add((byte)(Displejobjekat.IndeksMedija%256));
                        }
                        else 
                        {
                            ar.Add(0x12);//BACKGRD2
                            ar.Add(0x00);
                            medijindeks = Displejobjekat.IndeksMedija;
                            ar.Add((byte)(medijindeks / 256));
                            ar.Add((byte)(medijindeks % 256));

                            if (bSourceCode && writeToFile)
                            {
                                swSourceCode.WriteLine("0x12,0x00 ; BACKGRD2: " + medijindeks + "(" + Displejobjekat.MediaFile + ")");
                            }

                        }

                    }
                    

                    // fi is reset so that the draw pass hands out the same variable numbers, in
                    // the same order, as the setup pass did.
                    fi = 0;//vracamo vrednost na 0
                    // Draw pass: for each object in turn, position, font, colour, then the text or
                    // line command.
                    for (int i = 0; i < Displejobjekat.Textobjects.Count; i++)
                    {
                        if (Displejobjekat.Textobjects[i].Tip != "HorizontalLine")
                        {
                            // iCalcYpoz and iCalcXpoz are this tile's origin within the whole
                            // display: the tile index times the tile size. A 192-pixel width over
                            // 3 horizontal displays puts tile 1 at 64. A display count of zero
                            // throws DivideByZeroException.
                            int iCalcYpoz = (iVerticalDisplay * (iVisinaDispleja / iNumofVerticalDisplays));
                            int iCalcXpoz = (iHorizontalDisplay * (iSirinaDispleja / iNumofHorizontalDisplays));

                            // Fast rolling starts each rolling text at the right edge of the whole
                            // display in tile coordinates: 192 − 64 = 128 for tile 1. Y still goes
                            // through the fixed-position code below.
                            if (bFastRolling && Displejobjekat.Textobjects[i].RollingText)
                            {
                                ar.Add(0x0A);
                                ar.Add((byte)((iSirinaDispleja - iCalcXpoz) / 256));
                                ar.Add((byte)((iSirinaDispleja - iCalcXpoz) % 256));

                                if (bSourceCode && writeToFile)
                                {
                                    swSourceCode.WriteLine("0x0A ; SETXNEP: " + (iSirinaDispleja - iCalcXpoz));
                                }
                            }
                            else
                            {
                                // In slow rolling, an object that rolls on X (types 0, 1 and 4 to
                                // 7) takes X from its variable: SETX with 0x01, then 0x00 and the
                                // variable number 2 + fi.
                                if ((Displejobjekat.Textobjects[i].RollingText &&
                                (Displejobjekat.Textobjects[i].RollingType == 0 || Displejobjekat.Textobjects[i].RollingType == 1 || Displejobjekat.Textobjects[i].RollingType == 4 ||
                                Displejobjekat.Textobjects[i].RollingType == 5 || Displejobjekat.Textobjects[i].RollingType == 6 || Displejobjekat.Textobjects[i].RollingType == 7)))
                                {
                                    fi++;
                                    ar.Add(0x08);//SETX
                                    ar.Add(0x01);
                                    ar.Add(0x00);
                                    ar.Add((byte)(2 + fi));

                                    if (bSourceCode && writeToFile)
                                    {
                                        swSourceCode.WriteLine("0x08,0x01 ; SETX: 1," + (2 + fi));
                                    }
                                }
                                else
                                {
                                    // A text containing "$C" is placed at X 0 without subtracting
                                    // the tile origin, and its Xpoz is set to 0 on the object
                                    // itself.
                                    if (Displejobjekat.Textobjects[i].Text.Contains("$C"))
                                    {
                                        ar.Add(0x0A); //SETXNEP
                                        Displejobjekat.Textobjects[i].Xpoz = 0;

                                        ar.Add(0x00);
                                        ar.Add(0x00);

                                        if (bSourceCode && writeToFile)
                                        {
                                            swSourceCode.WriteLine("0x0A ; SETXNEP: 0");
                                        }
                                    }
                                    else 
                                    {
                                        // Positions are tile-relative. A result of 0 or more goes
                                        // out with SETXNEP as 16 bits.
                                        if ((Displejobjekat.Textobjects[i].Xpoz - iCalcXpoz) >= 0)
                                        {
                                            ar.Add(0x0A); //SETXNEP
                                            ar.Add((byte)((Displejobjekat.Textobjects[i].Xpoz - iCalcXpoz) / 256));
                                            ar.Add((byte)((Displejobjekat.Textobjects[i].Xpoz - iCalcXpoz) % 256));

                                            if (bSourceCode && writeToFile)
                                            {
                                                swSourceCode.WriteLine("0x0A ; SETXNEP: " + (Displejobjekat.Textobjects[i].Xpoz - iCalcXpoz));
                                            }
                                        }
                                        else
                                        {
                                            // A negative result goes out with SETX and 0x00 as a
                                            // 16-bit two's complement: Xpoz 10 on tile origin 64
                                            // gives −54, sent as 65482 = 0xFF, 0xCA.
                                            ar.Add(0x08); //SETX
                                            ar.Add(0x00);
                                            ar.Add((byte)((65536 + Displejobjekat.Textobjects[i].Xpoz - iCalcXpoz) / 256));
                                            ar.Add((byte)((65536 + Displejobjekat.Textobjects[i].Xpoz - iCalcXpoz) % 256));

                                            if (bSourceCode && writeToFile)
                                            {
                                                swSourceCode.WriteLine("0x08,0x00 ; SETX: 0," + (65536 + Displejobjekat.Textobjects[i].Xpoz - iCalcXpoz));
                                            }
                                        }
                                    }
                                                          
                                }

                            }
                        

                            // In slow rolling, Y can come from a position variable. With
                            // bFastRolling on, Y always takes the fixed-position branch below,
                            // which also handles "$C".
                            if (bFastRolling == false)
                            {
                                // Types 2 to 7 take Y from the next variable. For types 4 to 7
                                // that is the one right after their X variable, matching the order
                                // used in setup.
                                if ((Displejobjekat.Textobjects[i].RollingText && (Displejobjekat.Textobjects[i].RollingType == 2 ||
                            Displejobjekat.Textobjects[i].RollingType == 3 || Displejobjekat.Textobjects[i].RollingType == 4 ||
                                    Displejobjekat.Textobjects[i].RollingType == 5 || Displejobjekat.Textobjects[i].RollingType == 6 ||
                            Displejobjekat.Textobjects[i].RollingType == 7)))
                                {
                                    fi++;
                                    ar.Add(0x09);//SETY
                                    ar.Add(0x01);
                                    ar.Add(0x00);
                                    ar.Add((byte)(2 + fi));

                                    if (bSourceCode && writeToFile)
                                    {
                                        swSourceCode.WriteLine("0x09,0x01 ; SETY: 1," + (2 + fi));
                                    }
                                }
                                else
                                {
                                    // Fixed Y follows the same rule as X: SETYNEP for 0 or more,
                                    // SETY with 0x00 and a two's complement for negative values.
                                    if ((Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz) >= 0)
                                    {
                                        ar.Add(0x0B); //SETYNEP
                                        ar.Add((byte)((Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz) / 256));
                                        ar.Add((byte)((Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz) % 256));

                                        if (bSourceCode && writeToFile)
                                        {
                                            swSourceCode.WriteLine("0x0B ; SETYNEP: " + (Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz));
                                        }
                                    }
                                    else
                                    {
                                        ar.Add(0x09); //SETY
                                        ar.Add(0x00);

                                        ar.Add((byte)((65536 + Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz) / 256));
                                        ar.Add((byte)((65536 + Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz) % 256));

                                        if (bSourceCode && writeToFile)
                                        {
                                            swSourceCode.WriteLine("0x09,0x00 ; SETY: " + (65536 + Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz));
                                        }
                                    }
                               
                                }
                            }
                            else 
                            {
                                // As for X, a "$C" text is placed at Y 0, and its Ypoz on the
                                // object is set to 0.
                                if (Displejobjekat.Textobjects[i].Text.Contains("$C"))
                                {
                                    ar.Add(0x0B); //SETYNEP
                                    Displejobjekat.Textobjects[i].Ypoz = 0;

                                    ar.Add(0x00);
                                    ar.Add(0x00);

                                    if (bSourceCode && writeToFile)
                                    {
                                        swSourceCode.WriteLine("0x0B ; SETYNEP: 0");
                                    }
                                }
                                else 
                                {
                                    if ((Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz) >= 0)
                                    {
                                        ar.Add(0x0B); //SETYNEP
                                        ar.Add((byte)((Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz) / 256));
                                        ar.Add((byte)((Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz) % 256));

                                        if (bSourceCode && writeToFile)
                                        {
                                            swSourceCode.WriteLine("0x0B ; SETYNEP: " + (Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz));
                                        }
                                    }
                                    else
                                    {
                                        ar.Add(0x09); //SETY
                                        ar.Add(0x00);

                                        ar.Add((byte)((65536 + Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz) / 256));
                                        ar.Add((byte)((65536 + Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz) % 256));

                                        if (bSourceCode && writeToFile)
                                        {
                                            swSourceCode.WriteLine("0x09,0x00 ; SETY: " + (65536 + Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz));
                                        }
                                    }
                                }
                                

                            }


                            // FONTN's operand packs Zoom times 32 plus FontIndex: Zoom 1 and font
                            // 3 give 35. It decodes back only while FontIndex is below 32 and the
                            // sum stays below 256.
                            ar.Add(0x0C);//FONTN
                            ar.Add((byte)((Displejobjekat.Textobjects[i].Zoom * 32) + Displejobjekat.Textobjects[i].FontIndex));

                            if (bSourceCode && writeToFile)
                            {
                                swSourceCode.WriteLine("0x0C ; FONT: " + Displejobjekat.Textobjects[i].Zoom + "," + Displejobjekat.Textobjects[i].FontIndex);
                            }


                            // Colour for each object. Grayscale sends bTColor, 0x01 and the
                            // intensity, which is added uncast and so must be 0–255. RGB sends
                            // either one palette code or bTColor with the three channels, each
                            // followed by 0x00. Other display types write no colour command.
                            if (tipdispleja == TipDispleja.Grayscale)
                            {
                                ar.Add(bTColor);
                                ar.Add(0x01);
                                ar.Add(Displejobjekat.Textobjects[i].Intenzitet);

                                if (bSourceCode && writeToFile)
                                {
                                    swSourceCode.WriteLine("0x1E, 0x01 ; TCOLOR ");
                                }
                            }
                            else if (tipdispleja == TipDispleja.RGB)
                            {
                                if (TRSKompresija == true)
                                {
                                    // The RGB configuration is reloaded before every lookup.
                                    // nadjiKodBoje maps the object's three colour bytes to the
                                    // single code written after bTRSColor.
                                    UcitajTRS_RGBKonfiguraciju();

                                    byte[] koloridi = new byte[3];

                                    koloridi[0] = Displejobjekat.Textobjects[i].BojaObjekta[0];
                                    koloridi[1] = Displejobjekat.Textobjects[i].BojaObjekta[1];
                                    koloridi[2] = Displejobjekat.Textobjects[i].BojaObjekta[2];

                                    ar.Add(bTRSColor);
                                    ar.Add(nadjiKodBoje(koloridi));

                                    if (bSourceCode && writeToFile)
                                    {
                                        swSourceCode.WriteLine("0x1C, " + nadjiKodBoje(koloridi) + "; TRSColor ");
                                    }
                                    
                                }
                                else 
                                {
                                    // Uncompressed RGB: bTColor, then the three bytes of
                                    // BojaObjekta, each followed by 0x00 (seven bytes in total).
                                    ar.Add(bTColor);
                                    ar.Add(Displejobjekat.Textobjects[i].BojaObjekta[0]);
                                    ar.Add(0x00);
                                    ar.Add(Displejobjekat.Textobjects[i].BojaObjekta[1]);
                                    ar.Add(0x00);
                                    ar.Add(Displejobjekat.Textobjects[i].BojaObjekta[2]);
                                    ar.Add(0x00);

                                    if (bSourceCode && writeToFile)
                                    {
                                        swSourceCode.WriteLine("0x1E, ... ; TCOLOR ");
                                    }
                                
                                }


                            }

                            // Fast rolling writes each rolling text into a paste buffer with
                            // PPASTE_AT (41) instead of TEXT. The buffer number is fi, counted
                            // from 0, followed by 0x00 and the text address. ROLLEFT later uses
                            // the same buffer numbers in the same order.
                            if (bFastRolling && Displejobjekat.Textobjects[i].RollingText)
                            {
                                ar.Add(41);//PPASTE_AT
                                ar.Add((byte)fi);


                                // fi goes up after its value has been written, so successive
                                // rolling texts get buffers 0, 1, 2 and so on.
                                fi++;

                                ar.Add(0);


                                DMVFile selectedFontFile = dmvfiles.Single(s => s.Index == Displejobjekat.Textobjects[i].FontIndex);

                                Encoding fontEnc;

                                if (selectedFontFile.FontEncoding == 1259)
                                {
                                    fontEnc = Encoding.GetEncoding("iso-8859-3");
                                }
                                else if (selectedFontFile.FontEncoding == 1260)
                                {
                                    fontEnc = Encoding.GetEncoding("iso-8859-2");
                                }
                                else if(selectedFontFile.FontEncoding == 1261)
                                {
                                    fontEnc = Encoding.GetEncoding("iso-8859-1");
                                }
                                else if(selectedFontFile.FontEncoding == 1262)
                                {
                                    fontEnc = Encoding.GetEncoding("iso-8859-5");
                                }
                                else
                                {
                                    fontEnc = Encoding.GetEncoding(selectedFontFile.FontEncoding);
                                }


                                // The text is converted using the font file's encoding number and
                                // the object's Tip, and LokacijaTeksta then looks for those bytes
                                // within bListCompiled, given both lengths.
                                byte[] KonvertovanTekst = KonvertujTekstZaDisplej(Displejobjekat.Textobjects[i].Text, selectedFontFile.FontEncoding, Displejobjekat.Textobjects[i].Tip);

                                // The address is iIntFlashAddr + iDuzinaUkupno + l. A found
                                // position has iDuzinaUkupno subtracted to become an offset, and
                                // −1 uses iDuzinaTekstova instead. With iIntFlashAddr 0 and
                                // iDuzinaUkupno 1000, a hit at 1012 gives 1012 (0x03, 0xF4), and a
                                // miss with iDuzinaTekstova 40 gives 1040 (0x04, 0x10).
                                int l = LokacijaTeksta(bListCompiled, iDuzinaUkupno, iDuzinaTekstova, KonvertovanTekst);
                                if (l == -1)
                                {
                                    l = iDuzinaTekstova;                                  
                               
                                }
                                else
                                {
                                    l = l - iDuzinaUkupno;
                                                                    
                                }
                                ar.Add((byte)((iIntFlashAddr + iDuzinaUkupno + l) / 256));
                                ar.Add((byte)((iIntFlashAddr + iDuzinaUkupno + l) % 256));

                                if (bSourceCode && writeToFile)
                                {
                                    swSourceCode.WriteLine("0x29 ; RTEXT: " + fi + ",0," + (iIntFlashAddr + iDuzinaUkupno + l));
                                }

                            }
                            else
                            {
                                // Ordinary text: TEXT (0x04), 0x00 and the 16-bit address, found
                                // the same way as for the paste buffers.
                                ar.Add(0x04);//TEXT
                                ar.Add(0x00);


                                DMVFile selectedFontFile = dmvfiles.Single(s => s.Index == Displejobjekat.Textobjects[i].FontIndex);

                                Encoding fontEnc;

                                if (selectedFontFile.FontEncoding == 1259)
                                {
                                    fontEnc = Encoding.GetEncoding("iso-8859-3");
                                }
                                else
                                {
                                    try
                                    {
                                        fontEnc = Encoding.GetEncoding(selectedFontFile.FontEncoding);
                                    }
                                    catch
                                    {
                                        fontEnc = Encoding.ASCII;
                                    }
                                }

                                byte[] KonvertovanTekst = KonvertujTekstZaDisplej(Displejobjekat.Textobjects[i].Text, selectedFontFile.FontEncoding, Displejobjekat.Textobjects[i].Tip);

                                // Same address rule as for the paste buffers: a hit becomes an
                                // offset from iDuzinaUkupno, and a miss uses iDuzinaTekstova.
                                int l = LokacijaTeksta(bListCompiled, iDuzinaUkupno, iDuzinaTekstova, KonvertovanTekst);
                                if (l == -1)
                                {
                                    l = iDuzinaTekstova;
                                }
                                else
                                {
                                    l = l - iDuzinaUkupno;
                                }
                                ar.Add((byte)((iIntFlashAddr + iDuzinaUkupno + l) / 256));
                                ar.Add((byte)((iIntFlashAddr + iDuzinaUkupno + l) % 256));

                                if (bSourceCode && writeToFile)
                                {
                                    swSourceCode.WriteLine("0x04,0x00,0x{0},0x{1} ; TEXT2:{2}", ((iIntFlashAddr + iDuzinaUkupno + l) / 256).ToString("X2"),
                                        ((iIntFlashAddr + iDuzinaUkupno + l) % 256).ToString("X2"), (iIntFlashAddr + iDuzinaUkupno + l));
                                }
                            }

                        }
                        else 
                        {
                                   
                           
                            // A horizontal line gets a colour and HLINE with a single Y byte; no X
                            // position is sent for it.
                            if (tipdispleja == TipDispleja.Grayscale)
                            {
                                ar.Add(bTColor);
                                ar.Add(0x01);
                                ar.Add(Displejobjekat.Textobjects[i].Intenzitet);
                            }
                            else if (tipdispleja == TipDispleja.RGB)
                            {
                                if (TRSKompresija == true)
                                {
                                    UcitajTRS_RGBKonfiguraciju();

                                    byte[] koloridi = new byte[3];

                                    koloridi[0] = Displejobjekat.Textobjects[i].BojaObjekta[0];
                                    koloridi[1] = Displejobjekat.Textobjects[i].BojaObjekta[1];
                                    koloridi[2] = Displejobjekat.Textobjects[i].BojaObjekta[2];

                                    ar.Add(bTRSColor);
                                    ar.Add(nadjiKodBoje(koloridi));

                                    if (bSourceCode && writeToFile)
                                    {
                                        swSourceCode.WriteLine("0x1C, " + nadjiKodBoje(koloridi) + "; TRSColor ");
                                    }

                                }
                                else 
                                {
                                    ar.Add(bTColor);
                                    ar.Add(Displejobjekat.Textobjects[i].BojaObjekta[0]);
                                    ar.Add(0x00);
                                    ar.Add(Displejobjekat.Textobjects[i].BojaObjekta[1]);
                                    ar.Add(0x00);
                                    ar.Add(Displejobjekat.Textobjects[i].BojaObjekta[2]);
                                    ar.Add(0x00);
                                
                                }


                            }

                        
                            // Only the vertical tile origin matters here, since the line carries
                            // no X.
                            int iCalcYpoz = (iVerticalDisplay * (iVisinaDispleja / iNumofVerticalDisplays));
                           

                            ar.Add(0x22);//HLINE

                            // The tile-relative Y goes out as one byte when it is between 0 and
                            // 255; any other value goes out as 0xFF.
                            if ((Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz) >= 0 && (Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz) <= 255)
                            {
                                // Added as an int. The range check above keeps it valid for
                                // Convert.ToByte.
                                ar.Add(Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz);

                                if (bSourceCode && writeToFile)
                                {
                                    swSourceCode.WriteLine("0x22 ; HLINE: " + Displejobjekat.Textobjects[i].Ypoz);
                                }
                            }
                            else
                            {
                                ar.Add(0xFF);

                                if (bSourceCode && writeToFile)
                                {
                                    swSourceCode.WriteLine("0x22 ; HLINE: 0");
                                }
                            }




                        }
                    }



                    // Elements without RollingText freeze here. Rolling elements
                    // freeze inside their own branches instead.
                    if (Displejobjekat.RollingText == false && Displejobjekat.Freeze > 0)
                    {
                        ar.Add(03);//Freeze
                        ar.Add(0x00);
                        ar.Add((byte)(Displejobjekat.Freeze / 256));
                        ar.Add((byte)(Displejobjekat.Freeze % 256));

                        if (bSourceCode && writeToFile)
                        {
                            swSourceCode.WriteLine("0x03 ; FREEZE: 0," + Displejobjekat.Freeze);
                        }

                    }

                    // The first frame is shown after the optional freeze.
                    ar.Add(07);//SHOW

                    if (bSourceCode && writeToFile)
                    {
                        swSourceCode.WriteLine("0x07 ; SHOW");
                    }

                    // Blink frame: the same background, every horizontal line but only the texts
                    // whose Blinking is false, then FREEZE and SHOW. Blinking texts are thus drawn
                    // only in the first frame. FREEZE is written here even when Freeze is 0.
                    if (Displejobjekat.Blinking)//za glavni prikaz
                    {
                        ar.Add(13);//CLBUF
                        if (bSourceCode && writeToFile)
                        {
                            swSourceCode.WriteLine("0x0D ; CLBUF");
                        }
                        ar.Add(0x05);//BLOCK
                        if (bSourceCode && writeToFile)
                        {
                            swSourceCode.WriteLine("0x05 ; BLOCK");
                        }
                        // A negative IndeksMedija leaves the blink frame without a background, as
                        // it does the first frame.
                        if (Displejobjekat.IndeksMedija >= 0)
                        {
                            ar.Add(0x12);//BACKGRD2
                            ar.Add(0x00);

                            // The blink frame names the same background as the first frame.
                            medijindeks = Displejobjekat.IndeksMedija;
                            ar.Add((byte)(medijindeks / 256));
                            ar.Add((byte)(medijindeks % 256));

                            if (bSourceCode && writeToFile)
                            {
                                swSourceCode.WriteLine("0x12,0x00 ; BACKGRD2: " + medijindeks + "(" + Displejobjekat.MediaFile + ")");
                            }

                        }


                        for (int i = 0; i < Displejobjekat.Textobjects.Count; i++)
                        {
                            if (Displejobjekat.Textobjects[i].Tip != "HorizontalLine")
                            {
                                // Texts in the blink frame always use fixed, tile-relative
                                // positions; rolling variables and "$C" are not applied here.
                                if (Displejobjekat.Textobjects[i].Blinking == false)
                                {

                                    // The tile origin is computed as in the first frame.
                                    int iCalcYpoz = (iVerticalDisplay * (iVisinaDispleja / iNumofVerticalDisplays));
                                    int iCalcXpoz = (iHorizontalDisplay * (iSirinaDispleja / iNumofHorizontalDisplays));

                                    // SETXNEP for an offset of 0 or more, SETX 0x00 with a 16-bit
                                    // two's complement for a negative one.
                                    if ((Displejobjekat.Textobjects[i].Xpoz - iCalcXpoz) >= 0)
                                    {
                                        ar.Add(0x0A); //SETXNEP
                                        ar.Add((byte)((Displejobjekat.Textobjects[i].Xpoz - iCalcXpoz) / 256));
                                        ar.Add((byte)((Displejobjekat.Textobjects[i].Xpoz - iCalcXpoz) % 256));

                                        if (bSourceCode && writeToFile)
                                        {
                                            swSourceCode.WriteLine("0x0A ; SETXNEP: " + (Displejobjekat.Textobjects[i].Xpoz - iCalcXpoz));
                                        }
                                    }
                                    else
                                    {
                                        ar.Add(0x08); //SETX
                                        ar.Add(0x00);
                                        ar.Add((byte)((65536 + Displejobjekat.Textobjects[i].Xpoz - iCalcXpoz) / 256));
                                        ar.Add((byte)((65536 + Displejobjekat.Textobjects[i].Xpoz - iCalcXpoz) % 256));

                                        if (bSourceCode && writeToFile)
                                        {
                                            swSourceCode.WriteLine("0x08,0x00 ; SETX: " + (65536 + Displejobjekat.Textobjects[i].Xpoz - iCalcXpoz));
                                        }
                                    }

                                    // The same rule applies to Y with SETYNEP and SETY.
                                    if ((Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz) >= 0)
                                    {
                                        ar.Add(0x0B); //SETYNEP
                                        ar.Add((byte)((Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz) / 256));
                                        ar.Add((byte)((Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz) % 256));

                                        if (bSourceCode && writeToFile)
                                        {
                                            swSourceCode.WriteLine("0x0B ; SETYNEP: " + (Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz));
                                        }
                                    }
                                    else
                                    {
                                        ar.Add(0x09); //SETY
                                        ar.Add(0x00);

                                        ar.Add((byte)((65536 + Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz) / 256));
                                        ar.Add((byte)((65536 + Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz) % 256));

                                        if (bSourceCode && writeToFile)
                                        {
                                            swSourceCode.WriteLine("0x09,0x00 ; SETY: " + (65536 + Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz));
                                        }
                                    }


                                    // Same Zoom*32 + FontIndex packing as in the first frame.
                                    ar.Add(0x0C);//FONTN
                                    ar.Add((byte)((Displejobjekat.Textobjects[i].Zoom * 32) + Displejobjekat.Textobjects[i].FontIndex));

                                    if (bSourceCode && writeToFile)
                                    {
                                        swSourceCode.WriteLine("0x0C ; FONT: " + Displejobjekat.Textobjects[i].Zoom + "," + Displejobjekat.Textobjects[i].FontIndex);
                                    }

                                    // The colour commands repeat those of the first frame for each
                                    // object.
                                    if (tipdispleja == TipDispleja.Grayscale)
                                    {
                                        ar.Add(bTColor);
                                        ar.Add(0x01);
                                        ar.Add(Displejobjekat.Textobjects[i].Intenzitet);
                                    }
                                    else if (tipdispleja == TipDispleja.RGB)
                                    {
                                        if (TRSKompresija == true)
                                        {
                                            UcitajTRS_RGBKonfiguraciju();

                                            byte[] koloridi = new byte[3];

                                            koloridi[0] = Displejobjekat.Textobjects[i].BojaObjekta[0];
                                            koloridi[1] = Displejobjekat.Textobjects[i].BojaObjekta[1];
                                            koloridi[2] = Displejobjekat.Textobjects[i].BojaObjekta[2];

                                            ar.Add(bTRSColor);
                                            ar.Add(nadjiKodBoje(koloridi));

                                            if (bSourceCode && writeToFile)
                                            {
                                                swSourceCode.WriteLine("0x1C, " + nadjiKodBoje(koloridi) + "; TRSColor ");
                                            }

                                        }
                                        else 
                                        {
                                            ar.Add(bTColor);
                                            ar.Add(Displejobjekat.Textobjects[i].BojaObjekta[0]);
                                            ar.Add(0x00);
                                            ar.Add(Displejobjekat.Textobjects[i].BojaObjekta[1]);
                                            ar.Add(0x00);
                                            ar.Add(Displejobjekat.Textobjects[i].BojaObjekta[2]);
                                            ar.Add(0x00);
                                        
                                        }


                                    }



                                    // The text address is looked up exactly as in the first frame,
                                    // so a text gets the same address in both frames.
                                    ar.Add(0x04);//TEXT
                                    ar.Add(0x00);

                                    DMVFile selectedFontFile = dmvfiles.Single(s => s.Index == Displejobjekat.Textobjects[i].FontIndex);

                                    Encoding fontEnc;

                                    if (selectedFontFile.FontEncoding == 1259)
                                    {
                                        fontEnc = Encoding.GetEncoding("iso-8859-3");
                                    }
                                    else
                                    {
                                        fontEnc = Encoding.GetEncoding(selectedFontFile.FontEncoding);

                                    }

                                    byte[] KonvertovanTekst = KonvertujTekstZaDisplej(Displejobjekat.Textobjects[i].Text, selectedFontFile.FontEncoding, Displejobjekat.Textobjects[i].Tip);

                                    // −1 means not found and uses iDuzinaTekstova; a hit is made
                                    // relative to iDuzinaUkupno.
                                    int l = LokacijaTeksta(bListCompiled, iDuzinaUkupno, iDuzinaTekstova, KonvertovanTekst);
                                    if (l == -1)
                                    {
                                        l = iDuzinaTekstova;
                                        
                                    }
                                    else
                                    {
                                        l = l - iDuzinaUkupno;
                                    }
                                    ar.Add((byte)((iIntFlashAddr + iDuzinaUkupno + l) / 256));
                                    ar.Add((byte)((iIntFlashAddr + iDuzinaUkupno + l) % 256));

                                    if (bSourceCode && writeToFile)
                                    {
                                        swSourceCode.WriteLine("0x04,0x00,0x{0},0x{1} ; TEXT:{2}", ((iIntFlashAddr + iDuzinaUkupno + l) / 256).ToString("X2"),
                                            ((iIntFlashAddr + iDuzinaUkupno + l) % 256).ToString("X2"), (iIntFlashAddr + iDuzinaUkupno + l));
                                    }

               
                                }

                                }
                                else
                                {
                                // Horizontal lines appear in the blink frame whatever their
                                // Blinking value.
                                if (tipdispleja == TipDispleja.Grayscale)
                                {
                                    ar.Add(bTColor);
                                    ar.Add(0x01);
                                    ar.Add(Displejobjekat.Textobjects[i].Intenzitet);
                                }
                                else if (tipdispleja == TipDispleja.RGB)
                                {
                                    if (TRSKompresija == true)
                                    {
                                        UcitajTRS_RGBKonfiguraciju();

                                        byte[] koloridi = new byte[3];

                                        koloridi[0] = Displejobjekat.Textobjects[i].BojaObjekta[0];
                                        koloridi[1] = Displejobjekat.Textobjects[i].BojaObjekta[1];
                                        koloridi[2] = Displejobjekat.Textobjects[i].BojaObjekta[2];

                                        ar.Add(bTRSColor);
                                        ar.Add(nadjiKodBoje(koloridi));

                                        if (bSourceCode && writeToFile)
                                        {
                                            swSourceCode.WriteLine("0x1C, " + nadjiKodBoje(koloridi) + "; TRSColor ");
                                        }

                                    }
                                    else 
                                    {
                                        ar.Add(bTColor);
                                        ar.Add(Displejobjekat.Textobjects[i].BojaObjekta[0]);
                                        ar.Add(0x00);
                                        ar.Add(Displejobjekat.Textobjects[i].BojaObjekta[1]);
                                        ar.Add(0x00);
                                        ar.Add(Displejobjekat.Textobjects[i].BojaObjekta[2]);
                                        ar.Add(0x00);
                                    
                                    }


                                }
                                int iCalcYpoz = (iVerticalDisplay * (iVisinaDispleja / iNumofVerticalDisplays));


                                // HLINE with a one-byte Y, or 0xFF outside 0–255.
                                ar.Add(0x22);//HLINE

                                if ((Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz) >= 0 && (Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz) <= 255)
                                {
                                    ar.Add(Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz);

                                    if (bSourceCode && writeToFile)
                                    {
                                        swSourceCode.WriteLine("0x22 ; HLINE: " + Displejobjekat.Textobjects[i].Ypoz);
                                    }
                                }
                                else
                                {
                                    ar.Add(0xFF);

                                    if (bSourceCode && writeToFile)
                                    {
                                        swSourceCode.WriteLine("0x22 ; HLINE: 0");
                                    }
                                }



                                }
                            }



                        // The blink frame's hold time is the element's Freeze.
                        ar.Add(03);//Freeze
                        ar.Add(0x00);
                        ar.Add((byte)(Displejobjekat.Freeze / 256));
                        ar.Add((byte)(Displejobjekat.Freeze % 256));

                        if (bSourceCode && writeToFile)
                        {
                            swSourceCode.WriteLine("0x03 ; FREEZE: 0," + Displejobjekat.Freeze);
                        }

                        // Shows the blink frame.
                        ar.Add(07);//SHOW

                        if (bSourceCode && writeToFile)
                        {
                            swSourceCode.WriteLine("0x07 ; SHOW");
                        }
                    }//za blinkanje



                    // The rolling phase runs after the first frame and any blink frame, and before
                    // the outer repeat.
                    if (Displejobjekat.RollingText)
                    {
                        // Fast rolling: show a frame built from the paste buffers, load variable
                        // 2, then loop over a step that rolls every buffer left and redraws the
                        // still texts.
                        if (bFastRolling)
                        {
                            // A new frame is started with CLBUF and BLOCK before the buffers are
                            // pasted.
                            ar.Add(13);//CLBUF
                            if (bSourceCode && writeToFile)
                            {
                                swSourceCode.WriteLine("0x0D ; CLBUF");
                            }
                            ar.Add(0x05);//BLOCK
                            if (bSourceCode && writeToFile)
                            {
                                swSourceCode.WriteLine("0x05 ; BLOCK");
                            }
                            // PASTE (46) takes no operand.
                            ar.Add(46);//PASTE
                            if (bSourceCode && writeToFile)
                            {
                                swSourceCode.WriteLine("0x2E ; PASTE");
                            }
                            // Shows the pasted frame before rolling starts.
                            ar.Add(07);//SHOW

                            if (bSourceCode && writeToFile)
                            {
                                swSourceCode.WriteLine("0x07 ; SHOW");
                            }


                            // 22 is 0x16 (SETVAR), here for variable 2 with 0x00.
                            ar.Add(22); //setvar
                            ar.Add(2);
                            ar.Add(0x00);

                            // The counter value is written only for an element RollingType of 0:
                            // the display width plus the element's SirinaTeksta, so 128 + 300 =
                            // 428 gives 0x01, 0xAC.
                            if (Displejobjekat.RollingType == 0)
                            {

                                ar.Add((byte)((iSirinaDispleja + Displejobjekat.SirinaTeksta) / 256));
                                ar.Add((byte)((iSirinaDispleja + Displejobjekat.SirinaTeksta) % 256));

                                if (bSourceCode && writeToFile)
                                {
                                    swSourceCode.WriteLine("0x16 ; SETVAR: 2,0," + (iSirinaDispleja + Displejobjekat.SirinaTeksta));
                                }

                            }



                            // Each step starts here, after the counter is loaded, so the loop does
                            // not reload it.
                            rollLoopStart = ar.Count;
                            //----main screen text-------
                            fi = 0; //brojac rollleft ide od 0 do x

                            // Each step is BLOCK, a ROLLEFT (0x2A) for every rolling buffer, then
                            // the non-rolling texts, SHOW and the loop-back on variable 2.
                            ar.Add(0x05);//BLOCK
                            if (bSourceCode && writeToFile)
                            {
                                swSourceCode.WriteLine("0x05 ; BLOCK");
                            }
                            for (int i = 0; i < Displejobjekat.Textobjects.Count; i++)
                            {
                                if (Displejobjekat.Textobjects[i].RollingText)
                                {
                                    // ROLLEFT takes the buffer number. fi runs 0, 1, 2… over the
                                    // rolling objects in the same order PPASTE_AT used.
                                    ar.Add(0x2A); //seroll left
                                    ar.Add((byte)fi);
                                    fi++;

                                    if (bSourceCode && writeToFile)
                                    {
                                        swSourceCode.WriteLine("0x2A ; ROLLEFT: " + fi);
                                    }
                                }
                            }



                            // Non-rolling texts are redrawn at fixed positions on every step.
                            // Horizontal lines are not redrawn here.
                            for (int i = 0; i < Displejobjekat.Textobjects.Count; i++)
                            {
                                if (Displejobjekat.Textobjects[i].RollingText == false)
                                {
                                    if (Displejobjekat.Textobjects[i].Tip != "HorizontalLine")
                                    {

                                        int iCalcYpoz = (iVerticalDisplay * (iVisinaDispleja / iNumofVerticalDisplays));
                                        int iCalcXpoz = (iHorizontalDisplay * (iSirinaDispleja / iNumofHorizontalDisplays));

                                        // Same tile-relative X and Y encoding as in the first
                                        // frame.
                                        if ((Displejobjekat.Textobjects[i].Xpoz - iCalcXpoz) >= 0)
                                        {
                                            ar.Add(0x0A); //SETXNEP
                                            ar.Add((byte)((Displejobjekat.Textobjects[i].Xpoz - iCalcXpoz) / 256));
                                            ar.Add((byte)((Displejobjekat.Textobjects[i].Xpoz - iCalcXpoz) % 256));

                                            if (bSourceCode && writeToFile)
                                            {
                                                swSourceCode.WriteLine("0x0A ; SETXNEP: " + (Displejobjekat.Textobjects[i].Xpoz - iCalcXpoz));
                                            }
                                        }
                                        else
                                        {
                                            ar.Add(0x08); //SETX
                                            ar.Add(0x00);
                                            ar.Add((byte)((65536 + Displejobjekat.Textobjects[i].Xpoz - iCalcXpoz) / 256));
                                            ar.Add((byte)((65536 + Displejobjekat.Textobjects[i].Xpoz - iCalcXpoz) % 256));

                                            if (bSourceCode && writeToFile)
                                            {
                                                swSourceCode.WriteLine("0x08,0x00 ; SETX: " + (65536 + Displejobjekat.Textobjects[i].Xpoz - iCalcXpoz));
                                            }
                                        }

                                        if ((Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz) >= 0)
                                        {
                                            ar.Add(0x0B); //SETYNEP
                                            ar.Add((byte)((Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz) / 256));
                                            ar.Add((byte)((Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz) % 256));

                                            if (bSourceCode && writeToFile)
                                            {
                                                swSourceCode.WriteLine("0x0B ; SETYNEP: " + (Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz));
                                            }
                                        }
                                        else
                                        {
                                            ar.Add(0x09); //SETY
                                            ar.Add(0x00);

                                            ar.Add((byte)((65536 + Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz) / 256));
                                            ar.Add((byte)((65536 + Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz) % 256));

                                            if (bSourceCode && writeToFile)
                                            {
                                                swSourceCode.WriteLine("0x09,0x00 ; SETY: " + (65536 + Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz));
                                            }
                                        }

                                        // Font, colour and text address are written as in the
                                        // first frame.
                                        ar.Add(0x0C);//FONTN
                                        ar.Add((byte)((Displejobjekat.Textobjects[i].Zoom * 32) + Displejobjekat.Textobjects[i].FontIndex));

                                        if (bSourceCode && writeToFile)
                                        {
                                            swSourceCode.WriteLine("0x0C ; FONT: " + Displejobjekat.Textobjects[i].Zoom + "," + Displejobjekat.Textobjects[i].FontIndex);
                                        }

                                        if (tipdispleja == TipDispleja.Grayscale)
                                        {
                                            ar.Add(bTColor);
                                            ar.Add(0x01);
                                            ar.Add(Displejobjekat.Textobjects[i].Intenzitet);
                                        }
                                        else if (tipdispleja == TipDispleja.RGB)
                                        {
                                            if (TRSKompresija == true)
                                            {
                                                UcitajTRS_RGBKonfiguraciju();

                                                byte[] koloridi = new byte[3];

                                                koloridi[0] = Displejobjekat.Textobjects[i].BojaObjekta[0];
                                                koloridi[1] = Displejobjekat.Textobjects[i].BojaObjekta[1];
                                                koloridi[2] = Displejobjekat.Textobjects[i].BojaObjekta[2];

                                                ar.Add(bTRSColor);
                                                ar.Add(nadjiKodBoje(koloridi));

                                                if (bSourceCode && writeToFile)
                                                {
                                                    swSourceCode.WriteLine("0x1C, " + nadjiKodBoje(koloridi) + "; TRSColor ");
                                                }

                                            }
                                            else 
                                            {
                                                ar.Add(bTColor);
                                                ar.Add(Displejobjekat.Textobjects[i].BojaObjekta[0]);
                                                ar.Add(0x00);
                                                ar.Add(Displejobjekat.Textobjects[i].BojaObjekta[1]);
                                                ar.Add(0x00);
                                                ar.Add(Displejobjekat.Textobjects[i].BojaObjekta[2]);
                                                ar.Add(0x00);
                                            }
                                            
                                        }



                                        ar.Add(0x04);//TEXT
                                        ar.Add(0x00);

                                        DMVFile selectedFontFile = dmvfiles.Single(s => s.Index == Displejobjekat.Textobjects[i].FontIndex); 

                                        Encoding fontEnc;

                                        if (selectedFontFile.FontEncoding == 1259)
                                        {
                                            fontEnc = Encoding.GetEncoding("iso-8859-3");
                                        }
                                        else
                                        {
                                            fontEnc = Encoding.GetEncoding(selectedFontFile.FontEncoding);
                                        }

                                        byte[] KonvertovanTekst = KonvertujTekstZaDisplej(Displejobjekat.Textobjects[i].Text, selectedFontFile.FontEncoding, Displejobjekat.Textobjects[i].Tip);

                                        // Same text lookup, so the redrawn text points at the same
                                        // address as before.
                                        int l = LokacijaTeksta(bListCompiled, iDuzinaUkupno, iDuzinaTekstova, KonvertovanTekst);
                                        if (l == -1)
                                        {
                                            l = iDuzinaTekstova;
                                        }
                                        else
                                        {
                                            l = l - iDuzinaUkupno;
                                        }
                                        ar.Add((byte)((iIntFlashAddr + iDuzinaUkupno + l) / 256));
                                        ar.Add((byte)((iIntFlashAddr + iDuzinaUkupno + l) % 256));

                                        if (bSourceCode && writeToFile)
                                        {
                                            swSourceCode.WriteLine("0x04,0x00,0x{0},0x{1} ; TEXT:{2}", ((iIntFlashAddr + iDuzinaUkupno + l) / 256).ToString("X2"),
                                                ((iIntFlashAddr + iDuzinaUkupno + l) % 256).ToString("X2"), (iIntFlashAddr + iDuzinaUkupno + l));
                                        }

                                    }
                                }
                            }

                            // Shows one roll step.
                            ar.Add(07);//SHOW

                            if (bSourceCode && writeToFile)
                            {
                                swSourceCode.WriteLine("0x07 ; SHOW");
                            }

                            // LOOP_VAR_X on variable 2 jumps back to the step's BLOCK. With
                            // iIntFlashAddr 512, iDuzinaLC 300 and rollLoopStart 150, the target
                            // is 962, written 0x03, 0xC2.
                            ar.Add(17);//LOOP_VAR_X
                            ar.Add(0x02);
                            ar.Add((byte)((iIntFlashAddr + iDuzinaLC + rollLoopStart) / 256));
                            ar.Add((byte)((iIntFlashAddr + iDuzinaLC + rollLoopStart) % 256));

                            if (bSourceCode && writeToFile)
                            {
                                swSourceCode.WriteLine("0x11 ; LOOP_VAR_X: 2," + (iIntFlashAddr + iDuzinaLC + rollLoopStart));
                            }
                        }
                        else
                        { 
                            // Slow rolling: each step moves every position variable, then the loop
                            // on variable 2 returns to rollLoopStart. The frame from CLBUF onward
                            // is then redrawn with the new positions.
                            fi = 0;
                    
                            for (int i = 0; i < Displejobjekat.Textobjects.Count; i++)
                            {
                                if (Displejobjekat.Textobjects[i].RollingText)
                                {
                                    fi++;

                                    // fi advances in the same order as in setup and drawing, so 2
                                    // + fi names the same variable. Types 0 and 3 are decremented,
                                    // types 1 and 2 incremented.
                                    if (Displejobjekat.Textobjects[i].RollingType == 0 || Displejobjekat.Textobjects[i].RollingType == 3)
                                    {
                                        ar.Add(24);//VARDEC
                                        ar.Add((byte)(2 + fi));

                                        if (bSourceCode && writeToFile)
                                        {
                                            swSourceCode.WriteLine("0x18 ; DECVAR: " + (fi + 2));
                                        }
                                    }
                                    else if (Displejobjekat.Textobjects[i].RollingType == 1 || Displejobjekat.Textobjects[i].RollingType == 2)
                                    {
                                        ar.Add(23);//VARINC
                                        ar.Add((byte)(2 + fi));

                                        if (bSourceCode && writeToFile)
                                        {
                                            swSourceCode.WriteLine("0x17 ; INCVAR: " + (fi + 2));
                                        }
                                    }

                                    else if (Displejobjekat.Textobjects[i].RollingType == 4)
                                    {
                                        // Two-axis types move the longer axis more per step. On a
                                        // 128×32 display iX is 4, so X changes by 4 and Y by 1; on
                                        // 32×128, iY is 4. Integer division drops the remainder,
                                        // so 100×32 gives 3. A zero height on a wider display
                                        // throws DivideByZeroException.
                                        int iX = 1;
                                        int iY = 1;

                                        if (iSirinaDispleja > iVisinaDispleja)
                                        {
                                            iX = iSirinaDispleja / iVisinaDispleja;
                                        }
                                        else if (iVisinaDispleja > iSirinaDispleja)
                                        {
                                            iY = iVisinaDispleja / iSirinaDispleja;
                                        }

                                        // iX VARDECs on the X variable, each two bytes: 24 and the
                                        // variable number.
                                        for (int f = 0; f < iX; f++)
                                        {
                                            ar.Add(24);//VARDEC
                                            ar.Add((byte)(2 + fi));

                                        }

                                        // The Y variable is the one after this object's X
                                        // variable, matching the setup.
                                        fi++;
                                        for (int f = 0; f < iY; f++)
                                        {
                                            ar.Add(23);//VARINC
                                            ar.Add((byte)(2 + fi));
                                        }
                                    }

                                    else if (Displejobjekat.Textobjects[i].RollingType == 5)
                                    {
                                        // Type 5: both variables are incremented, with the same iX
                                        // and iY ratio.
                                        int iX = 1;
                                        int iY = 1;

                                        if (iSirinaDispleja > iVisinaDispleja)
                                        {
                                            iX = iSirinaDispleja / iVisinaDispleja;
                                        }
                                        else if (iVisinaDispleja > iSirinaDispleja)
                                        {
                                            iY = iVisinaDispleja / iSirinaDispleja;
                                        }

                                        for (int f = 0; f < iX; f++)
                                        {
                                            ar.Add(23);//VARINC
                                            ar.Add((byte)(2 + fi));

                                        }

                                        fi++;
                                        for (int f = 0; f < iY; f++)
                                        {
                                            ar.Add(23);//VARINC
                                            ar.Add((byte)(2 + fi));
                                        }
                                    }

                                    else if (Displejobjekat.Textobjects[i].RollingType == 6)
                                    {
                                        // Type 6: both variables are decremented, with the same
                                        // ratio.
                                        int iX = 1;
                                        int iY = 1;

                                        if (iSirinaDispleja > iVisinaDispleja)
                                        {
                                            iX = iSirinaDispleja / iVisinaDispleja;
                                        }
                                        else if (iVisinaDispleja > iSirinaDispleja)
                                        {
                                            iY = iVisinaDispleja / iSirinaDispleja;
                                        }

                                        for (int f = 0; f < iX; f++)
                                        {
                                            ar.Add(24);//VARDEC
                                            ar.Add((byte)(2 + fi));

                                        }

                                        fi++;
                                        for (int f = 0; f < iY; f++)
                                        {
                                            ar.Add(24);//VARDEC
                                            ar.Add((byte)(2 + fi));
                                        }
                                    }

                                    else if (Displejobjekat.Textobjects[i].RollingType == 7)
                                    {
                                        // Type 7: X is incremented and Y decremented, with the
                                        // same ratio.
                                        int iX = 1;
                                        int iY = 1;

                                        if (iSirinaDispleja > iVisinaDispleja)
                                        {
                                            iX = iSirinaDispleja / iVisinaDispleja;
                                        }
                                        else if (iVisinaDispleja > iSirinaDispleja)
                                        {
                                            iY = iVisinaDispleja / iSirinaDispleja;
                                        }

                                        for (int f = 0; f < iX; f++)
                                        {
                                            ar.Add(23);//VARINC
                                            ar.Add((byte)(2 + fi));

                                        }

                                        fi++;
                                        for (int f = 0; f < iY; f++)
                                        {
                                            ar.Add(24);//VARDEC
                                            ar.Add((byte)(2 + fi));
                                        }
                                    }



                                }
                            }
                            // Loop-back target for variable 2 is rollLoopStart, which was set after
                            // the initialisation.
                            ar.Add(17);//loop
                            ar.Add(0x02);
                            // The target is the offset after setup, i.e. the CLBUF of the first
                            // frame. 512 + 300 + 120 = 932 is written 0x03, 0xA4.
                            ar.Add((byte)((iIntFlashAddr + iDuzinaLC + rollLoopStart) / 256));
                            ar.Add((byte)((iIntFlashAddr + iDuzinaLC + rollLoopStart) % 256));

                            if (bSourceCode && writeToFile)
                            {
                                swSourceCode.WriteLine("0x11 ; LOOP_VAR_X: 2," + (iIntFlashAddr + iDuzinaLC + rollLoopStart));
                            }



                            // After rolling ends, a still frame with the background, the
                            // non-rolling texts and the horizontal lines is held for Freeze and
                            // shown. The whole block is skipped when Freeze is 0.
                            if (Displejobjekat.Freeze > 0)
                            {
                                ar.Add(13);//CLBUF
                                if (bSourceCode && writeToFile)
                                {
                                    swSourceCode.WriteLine("0x0D ; CLBUF");
                                }
                                ar.Add(0x05);//BLOCK
                                if (bSourceCode && writeToFile)
                                {
                                    swSourceCode.WriteLine("0x05 ; BLOCK");
                                }
                                // The background is left out when IndeksMedija is negative.
                                if (Displejobjekat.IndeksMedija >= 0)
                                {
                                    ar.Add(0x12);//BACKGRD2
                                    ar.Add(0x00);

                                    // The same background as the first frame.
                                    medijindeks = Displejobjekat.IndeksMedija;
                                    ar.Add((byte)(medijindeks / 256));
                                    ar.Add((byte)(medijindeks % 256));

                                    if (bSourceCode && writeToFile)
                                    {
                                        swSourceCode.WriteLine("0x12,0x00 ; BACKGRD2: " + medijindeks + "(" + Displejobjekat.MediaFile + ")");
                                    }

                                }
                                // Rolling objects are left out, so only the fixed content stays on
                                // screen while the frame is held.
                                for (int i = 0; i < Displejobjekat.Textobjects.Count; i++)
                                {
                                    if (Displejobjekat.Textobjects[i].RollingText == false)
                                    {


                                        if (Displejobjekat.Textobjects[i].Tip != "HorizontalLine")
                                        {

                                            int iCalcYpoz = (iVerticalDisplay * (iVisinaDispleja / iNumofVerticalDisplays));
                                            int iCalcXpoz = (iHorizontalDisplay * (iSirinaDispleja / iNumofHorizontalDisplays));

                                            // Same tile-relative X and Y encoding as in the first
                                            // frame.
                                            if ((Displejobjekat.Textobjects[i].Xpoz - iCalcXpoz) >= 0)
                                            {
                                                ar.Add(0x0A); //SETXNEP
                                                ar.Add((byte)((Displejobjekat.Textobjects[i].Xpoz - iCalcXpoz) / 256));
                                                ar.Add((byte)((Displejobjekat.Textobjects[i].Xpoz - iCalcXpoz) % 256));

                                                if (bSourceCode && writeToFile)
                                                {
                                                    swSourceCode.WriteLine("0x0A ; SETXNEP: " + (Displejobjekat.Textobjects[i].Xpoz - iCalcXpoz));
                                                }
                                            }
                                            else
                                            {
                                                ar.Add(0x08); //SETX
                                                ar.Add(0x00);
                                                ar.Add((byte)((65536 + Displejobjekat.Textobjects[i].Xpoz - iCalcXpoz) / 256));
                                                ar.Add((byte)((65536 + Displejobjekat.Textobjects[i].Xpoz - iCalcXpoz) % 256));

                                                if (bSourceCode && writeToFile)
                                                {
                                                    swSourceCode.WriteLine("0x08,0x00 ; SETX: " + (65536 + Displejobjekat.Textobjects[i].Xpoz - iCalcXpoz));
                                                }
                                            }

                                            if ((Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz) >= 0)
                                            {
                                                ar.Add(0x0B); //SETYNEP
                                                ar.Add((byte)((Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz) / 256));
                                                ar.Add((byte)((Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz) % 256));

                                                if (bSourceCode && writeToFile)
                                                {
                                                    swSourceCode.WriteLine("0x0B ; SETYNEP: " + (Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz));
                                                }
                                            }
                                            else
                                            {
                                                ar.Add(0x09); //SETY
                                                ar.Add(0x00);

                                                ar.Add((byte)((65536 + Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz) / 256));
                                                ar.Add((byte)((65536 + Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz) % 256));

                                                if (bSourceCode && writeToFile)
                                                {
                                                    swSourceCode.WriteLine("0x09,0x00 ; SETY: " + (65536 + Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz));
                                                }
                                            }

                                            ar.Add(0x0C);//FONTN
                                            ar.Add((byte)((Displejobjekat.Textobjects[i].Zoom * 32) + Displejobjekat.Textobjects[i].FontIndex));

                                            if (bSourceCode && writeToFile)
                                            {
                                                swSourceCode.WriteLine("0x0C ; FONT: " + Displejobjekat.Textobjects[i].Zoom + "," + Displejobjekat.Textobjects[i].FontIndex);
                                            }

                                            if (tipdispleja == TipDispleja.Grayscale)
                                            {
                                                ar.Add(bTColor);
                                                ar.Add(0x01);
                                                ar.Add(Displejobjekat.Textobjects[i].Intenzitet);
                                            }
                                            else if (tipdispleja == TipDispleja.RGB)
                                            {
                                                if (TRSKompresija == true)
                                                {
                                                    UcitajTRS_RGBKonfiguraciju();

                                                    byte[] koloridi = new byte[3];

                                                    koloridi[0] = Displejobjekat.Textobjects[i].BojaObjekta[0];
                                                    koloridi[1] = Displejobjekat.Textobjects[i].BojaObjekta[1];
                                                    koloridi[2] = Displejobjekat.Textobjects[i].BojaObjekta[2];

                                                    ar.Add(bTRSColor);
                                                    ar.Add(nadjiKodBoje(koloridi));

                                                    if (bSourceCode && writeToFile)
                                                    {
                                                        swSourceCode.WriteLine("0x1C, " + nadjiKodBoje(koloridi) + "; TRSColor ");
                                                    }

                                                }
                                                else 
                                                {
                                                    ar.Add(bTColor);
                                                    ar.Add(Displejobjekat.Textobjects[i].BojaObjekta[0]);
                                                    ar.Add(0x00);
                                                    ar.Add(Displejobjekat.Textobjects[i].BojaObjekta[1]);
                                                    ar.Add(0x00);
                                                    ar.Add(Displejobjekat.Textobjects[i].BojaObjekta[2]);
                                                    ar.Add(0x00);
                                                
                                                }


                                            }



                                            // The text address is looked up as in the first frame.
                                            ar.Add(0x04);//TEXT
                                            ar.Add(0x00);

                                            DMVFile selectedFontFile = dmvfiles.Single(s => s.Index == Displejobjekat.Textobjects[i].FontIndex);
                                            Encoding fontEnc;

                                            if (selectedFontFile.FontEncoding == 1259)
                                            {
                                                fontEnc = Encoding.GetEncoding("iso-8859-3");
                                            }
                                            else
                                            {
                                                fontEnc = Encoding.GetEncoding(iFontEncodingsFlpFonts[Displejobjekat.Textobjects[i].FontIndex]);
                                            }

                                            byte[] KonvertovanTekst = KonvertujTekstZaDisplej(Displejobjekat.Textobjects[i].Text, selectedFontFile.FontEncoding, Displejobjekat.Textobjects[i].Tip);

                                            // −1 uses iDuzinaTekstova; a hit is made relative to
                                            // iDuzinaUkupno.
                                            int l = LokacijaTeksta(bListCompiled, iDuzinaUkupno, iDuzinaTekstova, KonvertovanTekst);
                                            if (l == -1)
                                            {
                                                l = iDuzinaTekstova;
                                            }
                                            else
                                            {
                                                l = l - iDuzinaUkupno;
                                            }
                                            ar.Add((byte)((iIntFlashAddr + iDuzinaUkupno + l) / 256));
                                            ar.Add((byte)((iIntFlashAddr + iDuzinaUkupno + l) % 256));

                                            if (bSourceCode && writeToFile)
                                            {
                                                swSourceCode.WriteLine("0x04,0x00,0x{0},0x{1} ; TEXT:{2}", ((iIntFlashAddr + iDuzinaUkupno + l) / 256).ToString("X2"),
                                                    ((iIntFlashAddr + iDuzinaUkupno + l) % 256).ToString("X2"), (iIntFlashAddr + iDuzinaUkupno + l));
                                            }

                                        }
                                        else
                                        {
                                            // Horizontal lines get their colour and a one-byte
                                            // HLINE, as in the first frame.
                                            if (tipdispleja == TipDispleja.Grayscale)
                                            {
                                                ar.Add(bTColor);
                                                ar.Add(0x01);
                                                ar.Add(Displejobjekat.Textobjects[i].Intenzitet);
                                            }
                                            else if (tipdispleja == TipDispleja.RGB)
                                            {
                                                if (TRSKompresija == true)
                                                {
                                                    UcitajTRS_RGBKonfiguraciju();

                                                    byte[] koloridi = new byte[3];

                                                    koloridi[0] = Displejobjekat.Textobjects[i].BojaObjekta[0];
                                                    koloridi[1] = Displejobjekat.Textobjects[i].BojaObjekta[1];
                                                    koloridi[2] = Displejobjekat.Textobjects[i].BojaObjekta[2];

                                                    ar.Add(bTRSColor);
                                                    ar.Add(nadjiKodBoje(koloridi));

                                                    if (bSourceCode && writeToFile)
                                                    {
                                                        swSourceCode.WriteLine("0x1C, " + nadjiKodBoje(koloridi) + "; TRSColor ");
                                                    }

                                                }
                                                else
                                                {
                                                    ar.Add(bTColor);
                                                    ar.Add(Displejobjekat.Textobjects[i].BojaObjekta[0]);
                                                    ar.Add(0x00);
                                                    ar.Add(Displejobjekat.Textobjects[i].BojaObjekta[1]);
                                                    ar.Add(0x00);
                                                    ar.Add(Displejobjekat.Textobjects[i].BojaObjekta[2]);
                                                    ar.Add(0x00);
                                                }
                                            }
                                            int iCalcYpoz = (iVerticalDisplay * (iVisinaDispleja / iNumofVerticalDisplays));


                                            // 0xFF replaces any Y outside 0–255.
                                            ar.Add(0x22);//HLINE

                                            if ((Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz) >= 0 && (Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz) <= 255)
                                            {
                                                ar.Add(Displejobjekat.Textobjects[i].Ypoz - iCalcYpoz);

                                                if (bSourceCode && writeToFile)
                                                {
                                                    swSourceCode.WriteLine("0x22 ; HLINE: " + Displejobjekat.Textobjects[i].Ypoz);
                                                }
                                            }
                                            else
                                            {
                                                ar.Add(0xFF);

                                                if (bSourceCode && writeToFile)
                                                {
                                                    swSourceCode.WriteLine("0x22 ; HLINE: 0");
                                                }
                                            }

                                        }
                                    }
                                }



                                // The closing still frame holds for Freeze, which is always above
                                // 0 here.
                                ar.Add(03);//Freeze
                                ar.Add(0x00);
                                ar.Add((byte)(Displejobjekat.Freeze / 256));
                                ar.Add((byte)(Displejobjekat.Freeze % 256));

                                if (bSourceCode && writeToFile)
                                {
                                    swSourceCode.WriteLine("0x03 ; FREEZE: 0," + Displejobjekat.Freeze);
                                }

                                // Shows the still frame.
                                ar.Add(07);//SHOW

                                if (bSourceCode && writeToFile)
                                {
                                    swSourceCode.WriteLine("0x07 ; SHOW");
                                }
                            }
                        }
                        

                        
                    }//za rolovanje



                  
                    // Outer repeat on variable 1. It returns to repeatLoopStart, which is past the counter
                    // setup and, with LoopAfterWipe, includes the wipe.
                    if (Displejobjekat.Loop > 0)
                    {
                        // For a non-rolling text with no transition, the opening byte and the five
                        // SETVAR bytes make repeatLoopStart 6. iIntFlashAddr 512 and iDuzinaLC 300
                        // then give 818, written 0x03, 0x32. If Loop is above 0 but
                        // repeatLoopStart were still 0, the jump would land on the panel's opening
                        // byte.
                        ar.Add(17);//LOOP_VAR_X
                        ar.Add(0x01);
                        ar.Add((byte)((iIntFlashAddr + iDuzinaLC + repeatLoopStart) / 256));
                        ar.Add((byte)((iIntFlashAddr + iDuzinaLC + repeatLoopStart) % 256));

                        if (bSourceCode && writeToFile)
                        {
                            swSourceCode.WriteLine("0x11 ; LOOP_VAR_X: 1," + (iIntFlashAddr + iDuzinaLC + repeatLoopStart));
                        }
                    }

                    // Every text panel ends with ENDPANEL.
                    ar.Add(0x2C);//ENDPANEL

                    if (bSourceCode && writeToFile)
                    {
                        swSourceCode.WriteLine("0x2C ; ENDPANEL");
                    }
                }
                
            } //za legacy file types



            // The array has exactly ar.Count bytes, so the caller can use its length as this
            // panel's size.
            byte[] niz = new byte[ar.Count];

            for (int i = 0; i < niz.Length; i++)
            {
                // Convert.ToByte turns each boxed entry into a byte and throws OverflowException
                // for any integer outside 0–255. Entries cast to byte earlier are already in
                // range, so only uncast values can fail here.
                niz[i] = Convert.ToByte(ar[i]);
            }
            return niz;

        }

    }
}
