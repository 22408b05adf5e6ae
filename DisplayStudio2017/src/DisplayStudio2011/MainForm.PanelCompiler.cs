/*
 * Compiles one display element into a byte program: an animation, a still image or a text panel,
 * each opened by a 0 byte and closed by the 0x2C end-of-panel code. The element's TipElementa
 * picks the branch. The element compiled just before it, PoslednjiobjekatK, decides whether a wipe
 * comes first, and form fields supply the media block tables, display size, module position and
 * colour mode. Loops use numbered counters and jump back to absolute addresses built as
 * iIntFlashAddr + iDuzinaLC + an offset within the returned array, so those targets only hold if
 * the array's first byte is placed at that base. When bSourceCode is set, a readable line for each
 * instruction is also written to swSourceCode. The call changes the element's LoopAfterWipe flag
 * and the form's bFastRolling field, and returns an empty array for any other element type.
 */
using System;
using System.Data.SqlTypes;
using System.Text;
using System.Collections;
using System.Windows.Forms.TreeListView;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using Excel;
using Microsoft.Win32;
using JockerSoft.Media;

namespace DisplayStudio2011
{
	public partial class MainForm : Form
	{
		/// <summary>
		/// Returns the compiled panel bytes for Displejobjekat. iPocetniBlokMedija gives each media
		/// entry's start block, read at the index RbrMedija returns. iDuzinaLC is added to
		/// iIntFlashAddr as the base of every jump target, and iDuzinaUkupno and iDuzinaTekstova
		/// place text references. Every 16-bit operand is written high byte first, as value / 256
		/// and then value % 256, so values from 0 to 65535 fit. Negative positions are first
		/// shifted by 65536 into that range.
		/// </summary>
		byte[] KompajlerPanela(DisplejObjekat Displejobjekat, int[] iPocetniBlokMedija, int iDuzinaLC, int iDuzinaTekstova, int iDuzinaUkupno)
		{
			// When there is a previous element and it is not a transition, the loop-after-wipe
			// flag on the object itself is cleared. The set-counter code below then takes the path
			// without a wipe. With no previous element at all, the flag is cleared as well.
			if (Displejobjekat.LoopAfterWipe & (PoslednjiobjekatK == null || PoslednjiobjekatK.TipElementa != "Prelaz"))
			{
				// The change is made on the caller's object and stays after this call returns, so
				// a later compile of the same element sees the cleared flag.
				Displejobjekat.LoopAfterWipe = false;
			}
			
			// Loop after wipe je samo za previous wipe
			// jer pri next wipe-u "else" onda mogu svi elementi biti prekomponovani u tom trenutku
			ArrayList LCompilate = new ArrayList();
			// MediaIndex is a scratch index reused for every media lookup. LGoto and
			// MediaHlpFrTrans hold the offset within LCompilate that the outer loop jumps back to;
			// left at 0, that offset is the panel's first byte.
			int MediaIndex, MediaHlpFrTrans = 0, LGoto = 0;
				
			// The animation panel is emitted in this order: optional wipe from the previous
			// transition, optional loop counter, optional freeze, frame rate, the animation
			// itself, optional loop jump and the end code.
			if (Displejobjekat.TipElementa == "Animacija")
			{
				MediaIndex = 0;
				LGoto = 0;
				// Each of the three branches starts with this 0 byte, and the offsets stored in
				// LGoto or MediaHlpFrTrans count it, so jump targets land on the intended
				// instruction.
				LCompilate.Add(0);
				if (bSourceCode)
				{
					// Only the animation branch writes this heading line to the listing.
					swSourceCode.WriteLine("Panel Start");
				}
				// A wipe is only emitted when the element compiled just before this one is a
				// transition ("Prelaz"), and its rate and media come from that element, not from
				// this one.
				if (PoslednjiobjekatK != null && PoslednjiobjekatK.TipElementa == "Prelaz")
				{
					// With LoopAfterWipe set, counter 1 is initialised before the wipe, so the
					// closing jump goes back to the wipe and it replays on each repeat.
					if (Displejobjekat.LoopAfterWipe & Displejobjekat.Loop > 0)
					{
						LCompilate.Add(0x16);
						LCompilate.Add(0x1);
						LCompilate.Add(0x0);
						// Counter 1 is loaded with Loop + 1 as a 16-bit value. For Loop 299 the
						// operand is 300, written as bytes 1 and 44.
						LCompilate.Add((byte)((Displejobjekat.Loop+1) / 256));
						LCompilate.Add((byte)((Displejobjekat.Loop + 1) % 256));
						if (bSourceCode) swSourceCode.WriteLine("S: 1,0," + (Displejobjekat.Loop + 1));
						// This is recorded right after the five counter bytes, so the repeated
						// part begins with the next instruction. Here it is 6: the leading 0 plus
						// 0x16, 1, 0 and the two value bytes.
						LGoto = LCompilate.Count;

					}
					// 0x10 sets the playback rate (listed as SPAR3) from the transition element's
					// FrameRate. The byte cast keeps only the low 8 bits, so a rate of 300 would
					// be written as 44.
					LCompilate.Add(0x10);
					LCompilate.Add((byte)PoslednjiobjekatK.FrameRate);
					if (bSourceCode) swSourceCode.WriteLine("SPAR3: " + PoslednjiobjekatK.FrameRate);

					// 0x2 starts the wipe and is followed by four operand bytes in both cases
					// below.
					LCompilate.Add(0x2);
					// A non-negative IndeksMedija means the transition is a media file from
					// fajloviPrelazi; a negative one selects a built-in transition.
					if (PoslednjiobjekatK.IndeksMedija >= 0)
					{
						// The file name is looked up with 2 as the last argument (images pass 1
						// and animations pass 3). The returned index is used for both
						// iPocetniBlokMedija and iBrojFrejmovaMedija, so both tables are read at
						// the same position.
						MediaIndex = RbrMedija(sNizMedija, iVrstaMedija, fajloviPrelazi[PoslednjiobjekatK.IndeksMedija].Name, 2);
						LCompilate.Add((byte)(iPocetniBlokMedija[MediaIndex]/256));
						LCompilate.Add((byte)(iPocetniBlokMedija[MediaIndex]%256));
						LCompilate.Add((byte)(iBrojFrejmovaMedija[MediaIndex]/256));
						LCompilate.Add((byte)(iBrojFrejmovaMedija[MediaIndex]%256));
						if (bSourceCode) swSourceCode.WriteLine("WIPE: " + iPocetniBlokMedija[MediaIndex] + "(" + PoslednjiobjekatK.MediaFile + "), " + iBrojFrejmovaMedija[MediaIndex]);
					}
					else
					{
						// For a built-in transition, the first operand carries
						// IndeksUgradjenogPrelaza in place of a start block and the frame count is
						// written as 0. This keeps the instruction five bytes long.
						MediaIndex = PoslednjiobjekatK.IndeksUgradjenogPrelaza;
						LCompilate.Add((byte)(MediaIndex / 256));
						LCompilate.Add((byte)(MediaIndex % 256));
						LCompilate.Add(0);
						LCompilate.Add(0);
						if (bSourceCode) swSourceCode.WriteLine("WIPE: " + MediaIndex + "(Embedded), 0");
					}
				}
				// Without LoopAfterWipe, the counter is set after any wipe, so the wipe plays once
				// and only what follows is repeated. Because the flag was cleared above unless a
				// transition precedes, this path is the one taken whenever Loop > 0 and no
				// transition comes before.
				if (!Displejobjekat.LoopAfterWipe & Displejobjekat.Loop > 0)
				{
					LCompilate.Add(0x16);
					LCompilate.Add(0x1);
					LCompilate.Add(0x0);
					LCompilate.Add((byte)((Displejobjekat.Loop + 1) / 256));
					LCompilate.Add((byte)((Displejobjekat.Loop + 1) % 256));
					if (bSourceCode) swSourceCode.WriteLine("S: 1,0," + (Displejobjekat.Loop + 1));
					// LGoto is 6 here when no wipe was emitted, and 13 after a wipe (the leading
					// 0, seven wipe bytes and five counter bytes).
					LGoto = LCompilate.Count;

				}
				// 0x3 takes a 0 byte and the 16-bit Freeze value. It is emitted before the
				// animation and only for Freeze above 0.
				if (Displejobjekat.Freeze > 0)
				{
					LCompilate.Add(0x3);
					LCompilate.Add(0x0);
					LCompilate.Add((byte)(Displejobjekat.Freeze / 256));
					LCompilate.Add((byte)(Displejobjekat.Freeze % 256));
					if (bSourceCode) swSourceCode.WriteLine("FREEZ: " + "0," + Displejobjekat.Freeze);
				}
				
				// The animation's own FrameRate now replaces the rate that was set for the wipe.
				LCompilate.Add(0x10);
				LCompilate.Add((byte)Displejobjekat.FrameRate);
				if (bSourceCode) swSourceCode.WriteLine("SPAR3: " + Displejobjekat.FrameRate);
				
				// 0x1 plays the animation with its start block and frame count, both read at the
				// index RbrMedija returns for fajloviAnimacije.
				LCompilate.Add(0x1);
				MediaIndex = RbrMedija(sNizMedija, iVrstaMedija, fajloviAnimacije[Displejobjekat.IndeksMedija].Name, 3);
				LCompilate.Add((byte)(iPocetniBlokMedija[MediaIndex]/256));
				LCompilate.Add((byte)(iPocetniBlokMedija[MediaIndex]%256));
				LCompilate.Add((byte)(iBrojFrejmovaMedija[MediaIndex]/256));
				LCompilate.Add((byte)(iBrojFrejmovaMedija[MediaIndex]%256));
				if (bSourceCode) swSourceCode.WriteLine("ANIM: " + iPocetniBlokMedija[MediaIndex] + "(" + Displejobjekat.MediaFile + "), " + iBrojFrejmovaMedija[MediaIndex]);
				
				// 0x1D names counter 1 and an absolute target, and is emitted only when the
				// counter was set above. For a base iIntFlashAddr + iDuzinaLC of 4096 and LGoto 6,
				// the target is 4102, written as 16 and 6.
				if (Displejobjekat.Loop > 0)
				{
					LCompilate.Add(0x1D);
					LCompilate.Add(0x1);
					LCompilate.Add((byte)((iIntFlashAddr + iDuzinaLC + LGoto)/256));
					LCompilate.Add((byte)((iIntFlashAddr + iDuzinaLC + LGoto)%256));
					if (bSourceCode) swSourceCode.WriteLine("LREP: 1," + (iIntFlashAddr + iDuzinaLC + LGoto));
				}
				// 0x2C closes the panel; every branch ends with it.
				LCompilate.Add(0x2C);
				if (bSourceCode) swSourceCode.WriteLine("ENDPANEL");
			}
			// The image panel uses the same wipe and counter scheme as the animation branch, then
			// draws one frame: clear, begin, background image, optional freeze and end.
			if (Displejobjekat.TipElementa == "Slika")
			{
				MediaIndex = 0;
				// MediaHlpFrTrans plays the part LGoto plays in the other branches and is the
				// offset used by this branch's loop jump.
				MediaHlpFrTrans = 0;
				LCompilate.Add(0);
				// The wipe encoding is the same as in the animation branch: 0x10 with the
				// transition's rate, then 0x2 with either start block and frame count, or the
				// built-in index and 0.
				if (PoslednjiobjekatK != null && PoslednjiobjekatK.TipElementa == "Prelaz")
				{
					if (Displejobjekat.LoopAfterWipe & Displejobjekat.Loop > 0)
					{
						LCompilate.Add(0x16);
						LCompilate.Add(0x1);
						LCompilate.Add(0x0);
						LCompilate.Add((byte)((Displejobjekat.Loop + 1) / 256));
						LCompilate.Add((byte)((Displejobjekat.Loop + 1) % 256));
						if (bSourceCode) swSourceCode.WriteLine("S: 1,0," + (Displejobjekat.Loop + 1));
						MediaHlpFrTrans = LCompilate.Count;

					}
					LCompilate.Add(0x10);
					LCompilate.Add((byte)PoslednjiobjekatK.FrameRate);
					if (bSourceCode) swSourceCode.WriteLine("SPAR3: " + PoslednjiobjekatK.FrameRate);

					LCompilate.Add(0x2);
					if (PoslednjiobjekatK.IndeksMedija >= 0)
					{
						MediaIndex = RbrMedija(sNizMedija, iVrstaMedija, fajloviPrelazi[PoslednjiobjekatK.IndeksMedija].Name, 2);
						LCompilate.Add((byte)(iPocetniBlokMedija[MediaIndex]/256));
						LCompilate.Add((byte)(iPocetniBlokMedija[MediaIndex]%256));
						LCompilate.Add((byte)(iBrojFrejmovaMedija[MediaIndex]/256));
						LCompilate.Add((byte)(iBrojFrejmovaMedija[MediaIndex]%256));
						if (bSourceCode) swSourceCode.WriteLine("WIPE: " + iPocetniBlokMedija[MediaIndex] + "(" + PoslednjiobjekatK.MediaFile + "), " + iBrojFrejmovaMedija[MediaIndex]);
					}
					else
					{
						MediaIndex = PoslednjiobjekatK.IndeksUgradjenogPrelaza;
						LCompilate.Add((byte)(MediaIndex / 256));
						LCompilate.Add((byte)(MediaIndex % 256));
						LCompilate.Add(0);
						LCompilate.Add(0);
						if (bSourceCode) swSourceCode.WriteLine("WIPE: " + MediaIndex + "(Embedded), 0");
					}
				}
				// Counter 1 is set after the wipe when LoopAfterWipe is clear, so only the image
				// frame repeats.
				if (!Displejobjekat.LoopAfterWipe & Displejobjekat.Loop > 0)
				{
					LCompilate.Add(0x16);
					LCompilate.Add(0x1);
					LCompilate.Add(0x0);
					LCompilate.Add((byte)((Displejobjekat.Loop + 1) / 256));
					LCompilate.Add((byte)((Displejobjekat.Loop + 1) % 256));
					if (bSourceCode) swSourceCode.WriteLine("S: 1,0," + (Displejobjekat.Loop + 1));
					MediaHlpFrTrans = LCompilate.Count;

				}
				// The frame is built between this CLBUF/BB pair and the 0x07 end code below; the
				// listing names them CLBUF, BB and E.
				LCompilate.Add(0x0D);
				if (bSourceCode) swSourceCode.WriteLine("CLBUF");
				LCompilate.Add(0x05);
				if (bSourceCode) swSourceCode.WriteLine("BB");
				// 0x28 draws a stored background: a 0 byte and the image's start block, with no
				// frame count, unlike the animation and wipe instructions.
				LCompilate.Add(0x28);
				LCompilate.Add(0x0);
				// Still images are looked up from fajloviSlike with 1 as the last argument.
				MediaIndex = RbrMedija(sNizMedija, iVrstaMedija, fajloviSlike[Displejobjekat.IndeksMedija].Name, 1);
				LCompilate.Add((byte)(iPocetniBlokMedija[MediaIndex]/256));
				LCompilate.Add((byte)(iPocetniBlokMedija[MediaIndex]%256));
				if (bSourceCode) swSourceCode.WriteLine("BACKGRD: " + iPocetniBlokMedija[MediaIndex] + "(" + Displejobjekat.MediaFile + ")");
				// The freeze sits inside the frame, after the background and before 0x07, unlike
				// the animation branch, where it comes before playback.
				if (Displejobjekat.Freeze > 0)
				{
					LCompilate.Add(0x3);
					LCompilate.Add(0x0);
					LCompilate.Add((byte)(Displejobjekat.Freeze / 256));
					LCompilate.Add((byte)(Displejobjekat.Freeze % 256));
					if (bSourceCode) swSourceCode.WriteLine("FREEZ: " + "0," + Displejobjekat.Freeze);
				}
				
				LCompilate.Add(0x07);
				if (bSourceCode) swSourceCode.WriteLine("E");
				// The loop jump targets iIntFlashAddr + iDuzinaLC + MediaHlpFrTrans.
				if (Displejobjekat.Loop > 0)
				{
					LCompilate.Add(0x1D);
					LCompilate.Add(0x1);
					LCompilate.Add((byte)((iIntFlashAddr + iDuzinaLC + MediaHlpFrTrans)/256));
					LCompilate.Add((byte)((iIntFlashAddr + iDuzinaLC + MediaHlpFrTrans)%256));
					if (bSourceCode) swSourceCode.WriteLine("LREP: 1," + (iIntFlashAddr + iDuzinaLC + MediaHlpFrTrans));
				}
				LCompilate.Add(0x2C);
				if (bSourceCode) swSourceCode.WriteLine("ENDPANEL");
			}
			// The text panel places each text object and horizontal line, and can roll text in one
			// of two ways. In fast rolling, rolling strings are loaded once and shifted with 0x2A.
			// In counter-driven rolling, each rolling object's coordinates live in counters 3 and
			// up, and the whole frame is redrawn on each step.
			if (Displejobjekat.TipElementa == "Tekst")
			{
				LGoto = 0;
				// bFastRolling is a form field that is reset on every text compile: it is on
				// unless bFastRollingAlwaysOff is set.
				if (!bFastRollingAlwaysOff)
				{
					bFastRolling = true;
				}
				else
				{
					bFastRolling = false;
				}
				// Any text object whose RollingType is above 0 switches fast rolling off for the
				// whole panel, which leaves the fast path to type 0 objects only.
				if (Displejobjekat.RollingText)
				{
					for (int cnt = 0; cnt < Displejobjekat.Textobjects.Count; cnt++)
					{
						if (Displejobjekat.Textobjects[cnt].RollingType > 0)
						{
							// Fast rolling je dozvoljen samo za left to right rolling
							bFastRolling = false;
							break;
						}
					}
				}
				// RollingPosition numbers counters or fast-rolling slots as objects are visited.
				// ForEraseXY is the offset the rolling loop jumps back to.
				int RollingPosition = 0;
				int ForEraseXY = 0;
				
				
				LCompilate.Add(0x0);
				if (PoslednjiobjekatK != null && PoslednjiobjekatK.TipElementa == "Prelaz")
				{
					// Rolling text gets its 0x0F (SPAR2) speed before counter 1 is set, so the
					// speed instruction lies outside the repeated part and runs once.
					if (Displejobjekat.LoopAfterWipe & Displejobjekat.Loop > 0)
					{
						if (Displejobjekat.RollingText)
						{
							LCompilate.Add(0x0F);
							LCompilate.Add((byte)Displejobjekat.RollingSpeed);
							if (bSourceCode) swSourceCode.WriteLine("SPAR2: " + Displejobjekat.RollingSpeed);

						}
						LCompilate.Add(0x16);
						LCompilate.Add(0x1);
						LCompilate.Add(0x0);
						LCompilate.Add((byte)((Displejobjekat.Loop + 1) / 256));
						LCompilate.Add((byte)((Displejobjekat.Loop + 1) % 256));
						if (bSourceCode) swSourceCode.WriteLine("S: 1,0," + (Displejobjekat.Loop + 1));
						// LGoto points just past the counter, so the repeat starts at the wipe's
						// rate instruction.
						LGoto = LCompilate.Count;

					}
					LCompilate.Add(0x10);
					LCompilate.Add((byte)PoslednjiobjekatK.FrameRate);
					if (bSourceCode) swSourceCode.WriteLine("SPAR3: " + PoslednjiobjekatK.FrameRate);

					LCompilate.Add(0x2);
					if (PoslednjiobjekatK.IndeksMedija >= 0)
					{
						MediaIndex = RbrMedija(sNizMedija, iVrstaMedija, fajloviPrelazi[PoslednjiobjekatK.IndeksMedija].Name, 2);
						LCompilate.Add((byte)(iPocetniBlokMedija[MediaIndex]/256));
						LCompilate.Add((byte)(iPocetniBlokMedija[MediaIndex]%256));
						LCompilate.Add((byte)(iBrojFrejmovaMedija[MediaIndex]/256));
						LCompilate.Add((byte)(iBrojFrejmovaMedija[MediaIndex]%256));
						if (bSourceCode) swSourceCode.WriteLine("WIPE: " + iPocetniBlokMedija[MediaIndex] + "(" + PoslednjiobjekatK.MediaFile + "), " + iBrojFrejmovaMedija[MediaIndex]);
					}
					else
					{
						MediaIndex = PoslednjiobjekatK.IndeksUgradjenogPrelaza;
						LCompilate.Add((byte)(MediaIndex / 256));
						LCompilate.Add((byte)(MediaIndex % 256));
						LCompilate.Add(0);
						LCompilate.Add(0);
						if (bSourceCode) swSourceCode.WriteLine("WIPE: " + MediaIndex + "(Embedded), 0");
					}
				}
				// As in the other branches, counter 1 follows any wipe here. SPAR2 again comes
				// first and stays outside the repeated part.
				if (!Displejobjekat.LoopAfterWipe & Displejobjekat.Loop > 0)
				{
					if (Displejobjekat.RollingText)
					{
						LCompilate.Add(0x0F);
						LCompilate.Add((byte)Displejobjekat.RollingSpeed);
						if (bSourceCode) swSourceCode.WriteLine("SPAR2: " + Displejobjekat.RollingSpeed);

					}
					LCompilate.Add(0x16);
					LCompilate.Add(0x1);
					LCompilate.Add(0x0);
					LCompilate.Add((byte)((Displejobjekat.Loop + 1) / 256));
					LCompilate.Add((byte)((Displejobjekat.Loop + 1) % 256));
					if (bSourceCode) swSourceCode.WriteLine("S: 1,0," + (Displejobjekat.Loop + 1));
					LGoto = LCompilate.Count;

				}
				else
				{
					// When the counter is not set here, rolling text still gets its SPAR2 speed
					// instruction.
					if (Displejobjekat.RollingText)
					{
						LCompilate.Add(0x0F);
						LCompilate.Add((byte)Displejobjekat.RollingSpeed);
						if (bSourceCode) swSourceCode.WriteLine("SPAR2: " + Displejobjekat.RollingSpeed);

					}
				}
				// Set-up for counter-driven rolling: counter 2 counts the steps, and counters 3
				// and up hold each rolling object's coordinates. All of them are set before the
				// frame is first drawn.
				if (!bFastRolling && Displejobjekat.RollingText)
				{
					// RollingMax is the largest travel distance among rolling objects: the display
					// size along the motion axis plus the text's size. For a display 192 wide and
					// horizontal texts 500 and 300 wide, it is max(692, 492) = 692.
					int RollingMax = 0;
					for (int cnt = 0; cnt < Displejobjekat.Textobjects.Count; cnt++)
					{
						if (Displejobjekat.Textobjects[cnt].RollingText)
						{
							// Types 0 and 1 move horizontally and types 2 and 3 move vertically.
							if (Displejobjekat.Textobjects[cnt].RollingType == 0 | Displejobjekat.Textobjects[cnt].RollingType == 1)
							{
								if (iSirinaDispleja+Displejobjekat.Textobjects[cnt].SirinaTeksta > RollingMax)
								{
									RollingMax = iSirinaDispleja+Displejobjekat.Textobjects[cnt].SirinaTeksta;
								}
							}
							else if (Displejobjekat.Textobjects[cnt].RollingType == 2 | Displejobjekat.Textobjects[cnt].RollingType == 3)
							{
								if (iVisinaDispleja+Displejobjekat.Textobjects[cnt].VisinaTeksta > RollingMax)
								{
									RollingMax = iVisinaDispleja+Displejobjekat.Textobjects[cnt].VisinaTeksta;
								}
							}
							else if (iSirinaDispleja > iVisinaDispleja)
							{
								// Any other type uses the display's shorter side: height plus text
								// height on a wide display, otherwise width plus text width. The
								// stepping code below covers the longer axis with extra steps per
								// frame.
								if (iVisinaDispleja + Displejobjekat.Textobjects[cnt].VisinaTeksta > RollingMax)
								{
									RollingMax = iVisinaDispleja + Displejobjekat.Textobjects[cnt].VisinaTeksta;
								}
							}
							else
							{
								if (iSirinaDispleja + Displejobjekat.Textobjects[cnt].SirinaTeksta > RollingMax)
								{
									RollingMax = iSirinaDispleja + Displejobjekat.Textobjects[cnt].SirinaTeksta;
								}
							}
						}
					}
					// Counter 2 gets RollingMax as a 16-bit value, for example 692 as bytes 2 and
					// 180.
					LCompilate.Add(0x16);
					LCompilate.Add(0x2);
					LCompilate.Add(0x0);
					LCompilate.Add((byte)(RollingMax / 256));
					LCompilate.Add((byte)(RollingMax % 256));
					if (bSourceCode) swSourceCode.WriteLine("S: 2,0," + (iSirinaDispleja+RollingMax));
					// Counters are numbered 3, 4 and so on in text-object order, and diagonal
					// types take two consecutive counters, X then Y. The placement and stepping
					// loops below increment RollingPosition in the same order, so their counter
					// references only line up while all three loops keep it.
					for (int cnt = 0; cnt < Displejobjekat.Textobjects.Count; cnt++)
					{
						if (Displejobjekat.Textobjects[cnt].RollingText)
						{
							RollingPosition++;
							LCompilate.Add(0x16);
							// 2 + RollingPosition is added as an int without a byte cast, so it
							// has to stay within 0..255 for the Convert.ToByte at the end.
							LCompilate.Add(2 + RollingPosition);
							LCompilate.Add(0x0);
							// Type 0 starts X at the display width, the right edge.
							if (Displejobjekat.Textobjects[cnt].RollingType == 0)
							{
								LCompilate.Add((byte)(iSirinaDispleja/256));
								LCompilate.Add((byte)(iSirinaDispleja%256));
								if (bSourceCode) swSourceCode.WriteLine("S: " + (2 + RollingPosition) + ",0," + iSirinaDispleja);
							}
							else if (Displejobjekat.Textobjects[cnt].RollingType == 1)
							{
								// Type 1 starts X at minus the text width, as a 16-bit
								// two's-complement value: a width of 120 gives 65416, bytes 255
								// and 136.
								LCompilate.Add((byte)((65536 - Displejobjekat.Textobjects[cnt].SirinaTeksta)/256));
								LCompilate.Add((byte)((65536 - Displejobjekat.Textobjects[cnt].SirinaTeksta)%256));
								if (bSourceCode) swSourceCode.WriteLine("S: " + (2 + RollingPosition) + ",0," + (65536 - Displejobjekat.Textobjects[cnt].SirinaTeksta));
							}
							else if (Displejobjekat.Textobjects[cnt].RollingType == 2)
							{
								// Type 2 starts Y at minus the text height.
								LCompilate.Add((byte)((65536 - Displejobjekat.Textobjects[cnt].VisinaTeksta)/256));
								LCompilate.Add((byte)((65536 - Displejobjekat.Textobjects[cnt].VisinaTeksta)%256));
								if (bSourceCode) swSourceCode.WriteLine("S: " + (2 + RollingPosition) + ",0," + (65536 - Displejobjekat.Textobjects[cnt].VisinaTeksta));
							}
							else if (Displejobjekat.Textobjects[cnt].RollingType == 3)
							{
								// Type 3 starts Y at the display height.
								LCompilate.Add((byte)(iVisinaDispleja/256));
								LCompilate.Add((byte)(iVisinaDispleja%256));
								if (bSourceCode) swSourceCode.WriteLine("S: " + (2 + RollingPosition) + ",0," + iVisinaDispleja);
							}
							else if (Displejobjekat.Textobjects[cnt].RollingType == 4)
							{
								// Type 4 starts X at the display width, then takes a second
								// counter with Y at minus the text height.
								LCompilate.Add((byte)(iSirinaDispleja/256));
								LCompilate.Add((byte)(iSirinaDispleja%256));
								if (bSourceCode) swSourceCode.WriteLine("S: " + (2 + RollingPosition) + ",0," + iVisinaDispleja);

								RollingPosition++;
								LCompilate.Add(0x16);
								LCompilate.Add(2 + RollingPosition);
								LCompilate.Add(0x0);
								LCompilate.Add((byte)((65536 - Displejobjekat.Textobjects[cnt].VisinaTeksta)/256));
								LCompilate.Add((byte)((65536 - Displejobjekat.Textobjects[cnt].VisinaTeksta)%256));
								if (bSourceCode) swSourceCode.WriteLine("S: " + (2 + RollingPosition) + ",0," + (0));
							}
							else if (Displejobjekat.Textobjects[cnt].RollingType == 5)
							{
								// Type 5 starts X at minus the text width and Y at minus the text
								// height.
								LCompilate.Add((byte)((65536 - Displejobjekat.Textobjects[cnt].SirinaTeksta)/256));
								LCompilate.Add((byte)((65536 - Displejobjekat.Textobjects[cnt].SirinaTeksta)%256));
								if (bSourceCode) swSourceCode.WriteLine("S: " + (2 + RollingPosition) + ",0," + (65536 - Displejobjekat.Textobjects[cnt].SirinaTeksta));

								RollingPosition++;
								LCompilate.Add(0x16);
								LCompilate.Add(2 + RollingPosition);
								LCompilate.Add(0x0);
								LCompilate.Add((byte)((65536 - Displejobjekat.Textobjects[cnt].VisinaTeksta)/256));
								LCompilate.Add((byte)((65536 - Displejobjekat.Textobjects[cnt].VisinaTeksta)%256));
								if (bSourceCode) swSourceCode.WriteLine("S: " + (2 + RollingPosition) + ",0," + (0));
							}
							else if (Displejobjekat.Textobjects[cnt].RollingType == 6)
							{
								// Type 6 starts X at the display width and Y at the display
								// height.
								LCompilate.Add((byte)(iSirinaDispleja/256));
								LCompilate.Add((byte)(iSirinaDispleja%256));
								if (bSourceCode) swSourceCode.WriteLine("S: " + (2 + RollingPosition) + ",0," + iVisinaDispleja);

								RollingPosition++;
								LCompilate.Add(0x16);
								LCompilate.Add(2 + RollingPosition);
								LCompilate.Add(0x0);
								LCompilate.Add((byte)(iVisinaDispleja/256));
								LCompilate.Add((byte)(iVisinaDispleja%256));
								if (bSourceCode) swSourceCode.WriteLine("S: " + (2 + RollingPosition) + ",0," + iVisinaDispleja);
							}
							else if (Displejobjekat.Textobjects[cnt].RollingType == 7)
							{
								// Type 7 starts X at minus the text width and Y at the display
								// height.
								LCompilate.Add((byte)((65536 - Displejobjekat.Textobjects[cnt].SirinaTeksta)/256));
								LCompilate.Add((byte)((65536 - Displejobjekat.Textobjects[cnt].SirinaTeksta)%256));
								if (bSourceCode) swSourceCode.WriteLine("S: " + (2 + RollingPosition) + ",0," + (65536 - Displejobjekat.Textobjects[cnt].SirinaTeksta));

								RollingPosition++;
								LCompilate.Add(0x16);
								LCompilate.Add(2 + RollingPosition);
								LCompilate.Add(0x0);
								LCompilate.Add((byte)(iVisinaDispleja/256));
								LCompilate.Add((byte)(iVisinaDispleja%256));
								if (bSourceCode) swSourceCode.WriteLine("S: " + (2 + RollingPosition) + ",0," + iVisinaDispleja);
							}
						}
					}
					// ForEraseXY points just past the counter set-up, at the CLBUF below, so each
					// rolling step clears and redraws the whole frame with the current counter
					// values.
					ForEraseXY = LCompilate.Count;
				}
				LCompilate.Add(0x0D);
				if (bSourceCode) swSourceCode.WriteLine("CLBUF");
				LCompilate.Add(0x05);
				if (bSourceCode) swSourceCode.WriteLine("BB");
				// A background image is optional for text panels and is drawn only when
				// IndeksMedija is non-negative.
				if (Displejobjekat.IndeksMedija >= 0)
				{
					LCompilate.Add(0x28);
					LCompilate.Add(0x0);
					MediaIndex = RbrMedija(sNizMedija, iVrstaMedija, fajloviSlike[Displejobjekat.IndeksMedija].Name, 1);
					LCompilate.Add((byte)(iPocetniBlokMedija[MediaIndex]/256));
					LCompilate.Add((byte)(iPocetniBlokMedija[MediaIndex]%256));
					if (bSourceCode) swSourceCode.WriteLine("BACKGRD: " + iPocetniBlokMedija[MediaIndex] + "(" + Displejobjekat.MediaFile + ")");
				}
				// RollingPosition is reset so that counter numbers are handed out again from 3, in
				// the same order as the set-up loop.
				RollingPosition = 0;
				for (int cnt = 0; cnt < Displejobjekat.Textobjects.Count; cnt++)
				{
					// Text objects get position, font, colour and a text reference; horizontal
					// lines are handled in the else branch.
					if (Displejobjekat.Textobjects[cnt].Tip != "HorizontalLine")
					{
						// ysad and xsad are this module's offset inside the full display, so
						// positions become module-relative. For a display 192 wide made of three
						// modules, with iHorizontalDisplay 2, xsad is 2 * 64 = 128.
						int ysad = (iVerticalDisplay) * (iVisinaDispleja / iNumofVerticalDisplays);
						int xsad = (iHorizontalDisplay) * (iSirinaDispleja / iNumofHorizontalDisplays);
						
						// In fast rolling, a rolling string starts at the full display's right
						// edge relative to this module, which is 192 - 128 = 64 in the example
						// above.
						if (bFastRolling && Displejobjekat.Textobjects[cnt].RollingText)
						{
							LCompilate.Add(0x0A);
							LCompilate.Add((byte)((iSirinaDispleja - xsad)/256));
							LCompilate.Add((byte)((iSirinaDispleja - xsad)%256));
							if (bSourceCode) swSourceCode.WriteLine("SETXNEP: " + (iSirinaDispleja - xsad));
						}
						else if ((Displejobjekat.Textobjects[cnt].RollingText && (Displejobjekat.Textobjects[cnt].RollingType == 0 | Displejobjekat.Textobjects[cnt].RollingType == 1 | Displejobjekat.Textobjects[cnt].RollingType == 4 | Displejobjekat.Textobjects[cnt].RollingType == 5 | Displejobjekat.Textobjects[cnt].RollingType == 6 | Displejobjekat.Textobjects[cnt].RollingType == 7)))
						{
							// Horizontal and diagonal counter-driven types take X from their
							// counter: 0x08 with mode 1 and the counter number as the last byte.
							RollingPosition++;
							LCompilate.Add(0x08);
							LCompilate.Add(0x1);
							LCompilate.Add(0x0);
							LCompilate.Add((byte)(2 + RollingPosition));
							if (bSourceCode) swSourceCode.WriteLine("SETX: 1," + (2 + RollingPosition));
						}
						else if (Displejobjekat.Textobjects[cnt].Xpoz - xsad >= 0)
						{
							// 0x0A sets a non-negative X directly.
							LCompilate.Add(0x0A);
							LCompilate.Add((byte)((Displejobjekat.Textobjects[cnt].Xpoz - xsad)/256));
							LCompilate.Add((byte)((Displejobjekat.Textobjects[cnt].Xpoz - xsad)%256));
							if (bSourceCode) swSourceCode.WriteLine("SETXNEP: " + (Displejobjekat.Textobjects[cnt].Xpoz - xsad));
						}
						else
						{
							// A negative X uses 0x08 with mode 0 and the value shifted by 65536.
							// Xpoz 100 with xsad 128 gives -28, written as 65508, bytes 255 and
							// 228.
							LCompilate.Add(0x08);
							LCompilate.Add(0x0);
							LCompilate.Add((byte)((65536 + Displejobjekat.Textobjects[cnt].Xpoz - xsad) / 256));
							LCompilate.Add((byte)((65536 + Displejobjekat.Textobjects[cnt].Xpoz - xsad) % 256));
							if (bSourceCode) swSourceCode.WriteLine("SETX: 0," + (65536 + Displejobjekat.Textobjects[cnt].Xpoz - xsad));
						}
						
						// Y is only taken from a counter in counter-driven rolling; fast rolling
						// moves text along X alone.
						if (!bFastRolling) // i rolling tj. bFastRolling==false
						{
							if (Displejobjekat.Textobjects[cnt].RollingText && (Displejobjekat.Textobjects[cnt].RollingType == 2 | Displejobjekat.Textobjects[cnt].RollingType == 3 | Displejobjekat.Textobjects[cnt].RollingType == 4 | Displejobjekat.Textobjects[cnt].RollingType == 5 | Displejobjekat.Textobjects[cnt].RollingType == 6 | Displejobjekat.Textobjects[cnt].RollingType == 7))
							{
								// Vertical and diagonal types read Y from their counter. For
								// diagonal types, this is the second counter, right after the X
								// one.
								RollingPosition++;
								LCompilate.Add(0x09);
								LCompilate.Add(0x1);
								LCompilate.Add(0x0);
								LCompilate.Add((byte)(2 + RollingPosition));
								if (bSourceCode) swSourceCode.WriteLine("SETY: 1," + (2 + RollingPosition));
							}
							else if (Displejobjekat.Textobjects[cnt].Ypoz - ysad >= 0)
							{
								// 0x0B sets a non-negative Y directly, and 0x09 with mode 0 below
								// takes a negative one shifted by 65536.
								LCompilate.Add(0x0b);
								LCompilate.Add((byte)((Displejobjekat.Textobjects[cnt].Ypoz - ysad) / 256));
								LCompilate.Add((byte)((Displejobjekat.Textobjects[cnt].Ypoz - ysad) % 256));
								if (bSourceCode) swSourceCode.WriteLine("SETYNEP: " + (Displejobjekat.Textobjects[cnt].Ypoz - ysad));
							}
							else
							{
								LCompilate.Add(0x09);
								LCompilate.Add(0x0);
								LCompilate.Add((byte)((65536 + Displejobjekat.Textobjects[cnt].Ypoz - ysad) / 256));
								LCompilate.Add((byte)((65536 + Displejobjekat.Textobjects[cnt].Ypoz - ysad) % 256));
								if (bSourceCode) swSourceCode.WriteLine("SETY: " + (65536 + Displejobjekat.Textobjects[cnt].Ypoz - ysad));
							}
						}
						else if (Displejobjekat.Textobjects[cnt].Ypoz - ysad >= 0)
						{
							// With fast rolling, every object keeps a fixed Y, using the same two
							// encodings.
							LCompilate.Add(0x0b);
							LCompilate.Add((byte)((Displejobjekat.Textobjects[cnt].Ypoz - ysad) / 256));
							LCompilate.Add((byte)((Displejobjekat.Textobjects[cnt].Ypoz - ysad) % 256));
							if (bSourceCode) swSourceCode.WriteLine("SETYNEP: " + (Displejobjekat.Textobjects[cnt].Ypoz - ysad));
						}
						else
						{
							LCompilate.Add(0x09);
							LCompilate.Add(0x0);
							LCompilate.Add((byte)((65536 + Displejobjekat.Textobjects[cnt].Ypoz - ysad) / 256));
							LCompilate.Add((byte)((65536 + Displejobjekat.Textobjects[cnt].Ypoz - ysad) % 256));
							if (bSourceCode) swSourceCode.WriteLine("SETY: " + (65536 + Displejobjekat.Textobjects[cnt].Ypoz - ysad));
						}
						// 0x0C selects the font, with the zoom in the upper bits: Zoom 2 and
						// FontIndex 5 give 69. The two fields only stay apart while FontIndex is
						// below 32.
						LCompilate.Add(0x0C);
						LCompilate.Add((byte)(Displejobjekat.Textobjects[cnt].Zoom * 32 + Displejobjekat.Textobjects[cnt].FontIndex));
						if (bSourceCode) swSourceCode.WriteLine("FONT: " + (Displejobjekat.Textobjects[cnt].Zoom + "," + Displejobjekat.Textobjects[cnt].FontIndex));
						// Colour is emitted as bTColor, a value count and the values: one
						// intensity for grayscale, or three colour bytes for RGB. Any other
						// display type gets no colour instruction.
						if (tipdispleja == TipDispleja.Grayscale)
						{
							LCompilate.Add(bTColor);
							LCompilate.Add(1);
							LCompilate.Add(Displejobjekat.Textobjects[cnt].Intenzitet);
						}
						else if (tipdispleja == TipDispleja.RGB)
						{
							LCompilate.Add(bTColor);
							LCompilate.Add(3);
							LCompilate.Add(Displejobjekat.Textobjects[cnt].BojaObjekta[0]);
							LCompilate.Add(Displejobjekat.Textobjects[cnt].BojaObjekta[1]);
							LCompilate.Add(Displejobjekat.Textobjects[cnt].BojaObjekta[2]);
						}
						// A fast-rolling string is loaded with 0x29 into a slot numbered from 0 in
						// object order, and the 0x2A shifts later use the same numbering.
						if (bFastRolling && Displejobjekat.Textobjects[cnt].RollingText)
						{
							LCompilate.Add(0x29);
							LCompilate.Add((byte)RollingPosition);
							RollingPosition++;
							LCompilate.Add(0);
							Encoding asciiEncoding = Encoding.GetEncoding(iFontEncodingsFlpFonts[Displejobjekat.Textobjects[cnt].FontIndex]);
							// The text is converted with the encoding tied to its font, then
							// passed to LokacijaTeksta together with bListCompiled and the two
							// lengths.
							byte[] longForm = KonvertujTekstZaDisplej(Displejobjekat.Textobjects[cnt].Text, iFontEncodingsFlpFonts[Displejobjekat.Textobjects[cnt].FontIndex], Displejobjekat.Textobjects[cnt].Tip);
							// A result of -1 makes the offset iDuzinaTekstova. Any other result is
							// on the same scale as iDuzinaUkupno, so the final address is
							// iIntFlashAddr plus that result. With iDuzinaUkupno 4000, a result of
							// 5000 gives offset 1000 and address iIntFlashAddr + 5000, while -1
							// with iDuzinaTekstova 250 gives iIntFlashAddr + 4250.
							int TextAdd = LokacijaTeksta(bListCompiled, iDuzinaUkupno, iDuzinaTekstova, longForm);
							if (TextAdd == -1)
							{
								TextAdd = iDuzinaTekstova;
							}
							else
							{
								TextAdd -= iDuzinaUkupno;
							}
							LCompilate.Add((byte)((iIntFlashAddr + iDuzinaUkupno + TextAdd)/256));
							LCompilate.Add((byte)((iIntFlashAddr + iDuzinaUkupno + TextAdd)%256));
							if (bSourceCode) swSourceCode.WriteLine("RTEXT: " + RollingPosition + ",0," + (iIntFlashAddr + iDuzinaUkupno + TextAdd));
						}
						else
						{
							// Static and counter-driven text is drawn with 0x04, a 0 byte and the
							// text's address.
							LCompilate.Add(0x04);
							LCompilate.Add(0x0);
							Encoding asciiEncoding = Encoding.GetEncoding(iFontEncodingsFlpFonts[Displejobjekat.Textobjects[cnt].FontIndex]);
							byte[] longForm = KonvertujTekstZaDisplej(Displejobjekat.Textobjects[cnt].Text, iFontEncodingsFlpFonts[Displejobjekat.Textobjects[cnt].FontIndex], Displejobjekat.Textobjects[cnt].Tip);
							int TextAdd = LokacijaTeksta(bListCompiled, iDuzinaUkupno, iDuzinaTekstova, longForm);
							if (TextAdd == -1)
							{
								TextAdd = iDuzinaTekstova;
							}
							else
							{
								TextAdd -= iDuzinaUkupno;
							}
							LCompilate.Add((byte)((iIntFlashAddr + iDuzinaUkupno + TextAdd)/256));
							LCompilate.Add((byte)((iIntFlashAddr + iDuzinaUkupno + TextAdd)%256));
							if (bSourceCode) swSourceCode.WriteLine("TEXT: 0," + (iIntFlashAddr + iDuzinaUkupno + TextAdd));
						}
					}
					else
					{
						// A horizontal line takes only a colour and a Y; X, font and rolling do
						// not apply to it.
						if (tipdispleja == TipDispleja.Grayscale)
						{
							LCompilate.Add(bTColor);
							LCompilate.Add(1);
							LCompilate.Add(Displejobjekat.Textobjects[cnt].Intenzitet);
						}
						else if (tipdispleja == TipDispleja.RGB)
						{
							LCompilate.Add(bTColor);
							LCompilate.Add(3);
							LCompilate.Add(Displejobjekat.Textobjects[cnt].BojaObjekta[0]);
							LCompilate.Add(Displejobjekat.Textobjects[cnt].BojaObjekta[1]);
							LCompilate.Add(Displejobjekat.Textobjects[cnt].BojaObjekta[2]);
						}
						int ysad = (iVerticalDisplay) * (iVisinaDispleja / iNumofVerticalDisplays);
						LCompilate.Add(0x22);
						// The line's module-relative Y must fit in one byte, and anything below 0
						// or above 255 is written as 255. The listing shows the absolute Ypoz.
						if (Displejobjekat.Textobjects[cnt].Ypoz - ysad >= 0 && Displejobjekat.Textobjects[cnt].Ypoz - ysad <= 255)
						{
							LCompilate.Add((byte)(Displejobjekat.Textobjects[cnt].Ypoz - ysad));
							if (bSourceCode) swSourceCode.WriteLine("HLINE: " + Displejobjekat.Textobjects[cnt].Ypoz);
						}
						else
						{
							LCompilate.Add(255);
							if (bSourceCode) swSourceCode.WriteLine("HLINE: 0");
						}
					}
				}
				
				// 0x2D (COPY) follows once the rolling strings are loaded, and the fast rolling
				// loop below starts with 0x2E (PASTE).
				if (bFastRolling && Displejobjekat.RollingText)
				{
					LCompilate.Add(0x2d);
					if (bSourceCode) swSourceCode.WriteLine("COPY");
				}
				// The freeze is only emitted here for static text, whether or not fast rolling is
				// in effect.
				if (!Displejobjekat.RollingText)
				{
					// Rolling text instead gets its freeze from the final frame of the
					// counter-driven path, and only when Freeze > 0.
					if (Displejobjekat.Freeze > 0)
					{
						LCompilate.Add(0x03);
						LCompilate.Add(0x0);
						LCompilate.Add((byte)(Displejobjekat.Freeze / 256));
						LCompilate.Add((byte)(Displejobjekat.Freeze % 256));
						if (bSourceCode) swSourceCode.WriteLine("FREEZE: 0," + Displejobjekat.Freeze);
					}
				}
				// 0x07 ends the first frame.
				LCompilate.Add(0x07);
				if (bSourceCode) swSourceCode.WriteLine("E");
				
				// Blinking adds a second frame with the same background that differs from the
				// first only by leaving out text objects whose own Blinking flag is set.
				if (Displejobjekat.Blinking)
				{
					LCompilate.Add(0x0D);
					if (bSourceCode) swSourceCode.WriteLine("CLBUF");
					LCompilate.Add(0x05);
					if (bSourceCode) swSourceCode.WriteLine("BB");
					if (Displejobjekat.IndeksMedija >= 0)
					{
						LCompilate.Add(0x28);
						LCompilate.Add(0x0);
						MediaIndex = RbrMedija(sNizMedija, iVrstaMedija, fajloviSlike[Displejobjekat.IndeksMedija].Name, 1);
						LCompilate.Add((byte)(iPocetniBlokMedija[MediaIndex]/256));
						LCompilate.Add((byte)(iPocetniBlokMedija[MediaIndex]%256));
						if (bSourceCode) swSourceCode.WriteLine("BACKGRD: " + iPocetniBlokMedija[MediaIndex] + "(" + Displejobjekat.MediaFile + ")");
					}
					for (int cnt = 0; cnt < Displejobjekat.Textobjects.Count; cnt++)
					{
						if (Displejobjekat.Textobjects[cnt].Tip != "HorizontalLine")
						{
							// Non-blinking objects are redrawn at fixed positions, without
							// counters or fast rolling.
							if (!Displejobjekat.Textobjects[cnt].Blinking)
							{
								
								int ysad = (iVerticalDisplay) * (iVisinaDispleja / iNumofVerticalDisplays);
								int xsad = (iHorizontalDisplay) * (iSirinaDispleja / iNumofHorizontalDisplays);
								
								if (Displejobjekat.Textobjects[cnt].Xpoz - xsad >= 0)
								{
									LCompilate.Add(0x0A);
									LCompilate.Add((byte)((Displejobjekat.Textobjects[cnt].Xpoz - xsad)/256));
									LCompilate.Add((byte)((Displejobjekat.Textobjects[cnt].Xpoz - xsad)%256));
									if (bSourceCode) swSourceCode.WriteLine("SETXNEP: " + (Displejobjekat.Textobjects[cnt].Xpoz - xsad));
								}
								else
								{
									LCompilate.Add(0x08);
									LCompilate.Add(0x0);
									LCompilate.Add((byte)((65536 + Displejobjekat.Textobjects[cnt].Xpoz - xsad)/256));
									LCompilate.Add((byte)((65536 + Displejobjekat.Textobjects[cnt].Xpoz - xsad)%256));
									if (bSourceCode) swSourceCode.WriteLine("SETX: " + (65536 + Displejobjekat.Textobjects[cnt].Xpoz - xsad));
								}
								if (Displejobjekat.Textobjects[cnt].Ypoz - ysad >= 0)
								{
									LCompilate.Add(0x0b);
									LCompilate.Add((byte)((Displejobjekat.Textobjects[cnt].Ypoz - ysad)/256));
									LCompilate.Add((byte)((Displejobjekat.Textobjects[cnt].Ypoz - ysad)%256));
									if (bSourceCode) swSourceCode.WriteLine("SETYNEP: " + (Displejobjekat.Textobjects[cnt].Ypoz - ysad));
								}
								else
								{
									LCompilate.Add(0x09);
									LCompilate.Add(0x0);
									LCompilate.Add((byte)((65536 + Displejobjekat.Textobjects[cnt].Ypoz - ysad)/256));
									LCompilate.Add((byte)((65536 + Displejobjekat.Textobjects[cnt].Ypoz - ysad)%256));
									if (bSourceCode) swSourceCode.WriteLine("SETY: " + (65536 + Displejobjekat.Textobjects[cnt].Ypoz - ysad));
								}
								LCompilate.Add(0x0C);
								LCompilate.Add((byte)(Displejobjekat.Textobjects[cnt].Zoom * 32 + Displejobjekat.Textobjects[cnt].FontIndex));
								if (bSourceCode) swSourceCode.WriteLine("FONT: " + (Displejobjekat.Textobjects[cnt].Zoom + "," + Displejobjekat.Textobjects[cnt].FontIndex));
								if (tipdispleja == TipDispleja.Grayscale)
								{
									LCompilate.Add(bTColor);
									LCompilate.Add(1);
									LCompilate.Add(Displejobjekat.Textobjects[cnt].Intenzitet);
								}
								else if (tipdispleja == TipDispleja.RGB)
								{
									LCompilate.Add(bTColor);
									LCompilate.Add(3);
									LCompilate.Add(Displejobjekat.Textobjects[cnt].BojaObjekta[0]);
									LCompilate.Add(Displejobjekat.Textobjects[cnt].BojaObjekta[1]);
									LCompilate.Add(Displejobjekat.Textobjects[cnt].BojaObjekta[2]);
								}
								LCompilate.Add(0x04);
								LCompilate.Add(0x0);
								Encoding asciiEncoding = Encoding.GetEncoding(iFontEncodingsFlpFonts[Displejobjekat.Textobjects[cnt].FontIndex]);
								byte[] longForm = KonvertujTekstZaDisplej(Displejobjekat.Textobjects[cnt].Text, iFontEncodingsFlpFonts[Displejobjekat.Textobjects[cnt].FontIndex], Displejobjekat.Textobjects[cnt].Tip);
								int TextAdd = LokacijaTeksta(bListCompiled, iDuzinaUkupno, iDuzinaTekstova, longForm);
								if (TextAdd == -1)
								{
									TextAdd = iDuzinaTekstova;
								}
								else
								{
									TextAdd -= iDuzinaUkupno;
								}
								LCompilate.Add((byte)((iIntFlashAddr + iDuzinaUkupno + TextAdd)/256));
								LCompilate.Add((byte)((iIntFlashAddr + iDuzinaUkupno + TextAdd)%256));
								if (bSourceCode) swSourceCode.WriteLine("TEXT: " + (iIntFlashAddr + iDuzinaUkupno + TextAdd));
							}
						}
						else
						{
							if (tipdispleja == TipDispleja.Grayscale)
							{
								LCompilate.Add(bTColor);
								LCompilate.Add(1);
								LCompilate.Add(Displejobjekat.Textobjects[cnt].Intenzitet);
							}
							else if (tipdispleja == TipDispleja.RGB)
							{
								LCompilate.Add(bTColor);
								LCompilate.Add(3);
								LCompilate.Add(Displejobjekat.Textobjects[cnt].BojaObjekta[0]);
								LCompilate.Add(Displejobjekat.Textobjects[cnt].BojaObjekta[1]);
								LCompilate.Add(Displejobjekat.Textobjects[cnt].BojaObjekta[2]);
							}
							// Horizontal lines are redrawn in this frame whatever their Blinking
							// flag.
							int ysad = (iVerticalDisplay) * (iVisinaDispleja / iNumofVerticalDisplays);
							LCompilate.Add(0x22);
							if (Displejobjekat.Textobjects[cnt].Ypoz - ysad >= 0 && Displejobjekat.Textobjects[cnt].Ypoz - ysad <= 255)
							{
								LCompilate.Add((byte)(Displejobjekat.Textobjects[cnt].Ypoz - ysad));
								if (bSourceCode) swSourceCode.WriteLine("HLINE: " + Displejobjekat.Textobjects[cnt].Ypoz);
							}
							else
							{
								LCompilate.Add(255);
								if (bSourceCode) swSourceCode.WriteLine("HLINE: 0");
							}
						}
					}
					// This freeze is written even when Freeze is 0, and then the frame ends with
					// 0x07.
					LCompilate.Add(0x03);
					LCompilate.Add(0x0);
					LCompilate.Add((byte)(Displejobjekat.Freeze / 256));
					LCompilate.Add((byte)(Displejobjekat.Freeze % 256));
					if (bSourceCode) swSourceCode.WriteLine("FREEZ: 0," + Displejobjekat.Freeze);
					LCompilate.Add(0x07);
					if (bSourceCode) swSourceCode.WriteLine("E");
				}
				
				// RollingPosition is reset once more to number slots or counters for the stepping
				// code.
				RollingPosition = 0;
				if (Displejobjekat.RollingText)
				{
					// In fast rolling, the loaded strings are pasted into a new frame, then a loop
					// on counter 2 shifts them and redraws the static objects.
					if (bFastRolling)
					{
						// CLBUF, BB, PASTE and E form one frame that shows the pasted content.
						LCompilate.Add(0x0D);
						if (bSourceCode) swSourceCode.WriteLine("CLBUF");
						LCompilate.Add(0x05);
						if (bSourceCode) swSourceCode.WriteLine("BB");
						LCompilate.Add(0x2E);
						if (bSourceCode) swSourceCode.WriteLine("PASTE");
						LCompilate.Add(0x07);
						if (bSourceCode) swSourceCode.WriteLine("E");

						// Counter 2 holds the number of shift steps.
						LCompilate.Add(0x16);
						LCompilate.Add(0x02);
						LCompilate.Add(0x0);
						// For the element's RollingType 0, the count is the display width plus the
						// element's SirinaTeksta: 192 + 500 = 692, bytes 2 and 180.
						if (Displejobjekat.RollingType == 0)
						{
							LCompilate.Add((byte)((iSirinaDispleja+Displejobjekat.SirinaTeksta)/256));
							LCompilate.Add((byte)((iSirinaDispleja+Displejobjekat.SirinaTeksta)%256));
							if (bSourceCode) swSourceCode.WriteLine("S: 2,0," + (iSirinaDispleja+Displejobjekat.SirinaTeksta));
						}
						// The loop target is the BB below, so each step begins a frame without a
						// CLBUF.
						ForEraseXY = LCompilate.Count;
						RollingPosition = 0;
						LCompilate.Add(0x05);
						if (bSourceCode) swSourceCode.WriteLine("BB");
						for (int cnt = 0; cnt < Displejobjekat.Textobjects.Count; cnt++)
						{
							if (Displejobjekat.Textobjects[cnt].RollingText)
							{
								// 0x2A (ROLLEFT) shifts each slot, numbered 0, 1 and so on in the
								// same order as the 0x29 loads.
								LCompilate.Add(0x2A);
								LCompilate.Add((byte)RollingPosition);
								RollingPosition++;
								if (bSourceCode) swSourceCode.WriteLine("ROLLEFT: " + RollingPosition);
							}
						}
						// Static text objects are redrawn at fixed positions on every step;
						// horizontal lines are not redrawn in this loop.
						for (int cnt = 0; cnt < Displejobjekat.Textobjects.Count; cnt++)
						{
							if (!Displejobjekat.Textobjects[cnt].RollingText)
							{
								if (Displejobjekat.Textobjects[cnt].Tip != "HorizontalLine")
								{
										int ysad = (iVerticalDisplay) * (iVisinaDispleja / iNumofVerticalDisplays);
										int xsad = (iHorizontalDisplay) * (iSirinaDispleja / iNumofHorizontalDisplays);

										if (Displejobjekat.Textobjects[cnt].Xpoz - xsad >= 0)
										{
											LCompilate.Add(0x0A);
											LCompilate.Add((byte)((Displejobjekat.Textobjects[cnt].Xpoz - xsad) / 256));
											LCompilate.Add((byte)((Displejobjekat.Textobjects[cnt].Xpoz - xsad) % 256));
											if (bSourceCode) swSourceCode.WriteLine("SETXNEP: " + (Displejobjekat.Textobjects[cnt].Xpoz - xsad));
										}
										else
										{
											LCompilate.Add(0x08);
											LCompilate.Add(0x0);
											LCompilate.Add((byte)((65536 + Displejobjekat.Textobjects[cnt].Xpoz - xsad) / 256));
											LCompilate.Add((byte)((65536 + Displejobjekat.Textobjects[cnt].Xpoz - xsad) % 256));
											if (bSourceCode) swSourceCode.WriteLine("SETX: " + (65536 + Displejobjekat.Textobjects[cnt].Xpoz - xsad));
										}
										if (Displejobjekat.Textobjects[cnt].Ypoz - ysad >= 0)
										{
											LCompilate.Add(0x0b);
											LCompilate.Add((byte)((Displejobjekat.Textobjects[cnt].Ypoz - ysad) / 256));
											LCompilate.Add((byte)((Displejobjekat.Textobjects[cnt].Ypoz - ysad) % 256));
											if (bSourceCode) swSourceCode.WriteLine("SETYNEP: " + (Displejobjekat.Textobjects[cnt].Ypoz - ysad));
										}
										else
										{
											LCompilate.Add(0x09);
											LCompilate.Add(0x0);
											LCompilate.Add((byte)((65536 + Displejobjekat.Textobjects[cnt].Ypoz - ysad) / 256));
											LCompilate.Add((byte)((65536 + Displejobjekat.Textobjects[cnt].Ypoz - ysad) % 256));
											if (bSourceCode) swSourceCode.WriteLine("SETY: " + (65536 + Displejobjekat.Textobjects[cnt].Ypoz - ysad));
										}
										LCompilate.Add(0x0C);
										LCompilate.Add((byte)(Displejobjekat.Textobjects[cnt].Zoom * 32 + Displejobjekat.Textobjects[cnt].FontIndex));
										if (bSourceCode) swSourceCode.WriteLine("FONT: " + (Displejobjekat.Textobjects[cnt].Zoom + "," + Displejobjekat.Textobjects[cnt].FontIndex));
										if (tipdispleja == TipDispleja.Grayscale)
										{
											LCompilate.Add(bTColor);
											LCompilate.Add(1);
											LCompilate.Add(Displejobjekat.Textobjects[cnt].Intenzitet);
										}
										else if (tipdispleja == TipDispleja.RGB)
										{
											LCompilate.Add(bTColor);
											LCompilate.Add(3);
											LCompilate.Add(Displejobjekat.Textobjects[cnt].BojaObjekta[0]);
											LCompilate.Add(Displejobjekat.Textobjects[cnt].BojaObjekta[1]);
											LCompilate.Add(Displejobjekat.Textobjects[cnt].BojaObjekta[2]);
										}
										LCompilate.Add(0x04);
										LCompilate.Add(0x0);
										Encoding asciiEncoding = Encoding.GetEncoding(iFontEncodingsFlpFonts[Displejobjekat.Textobjects[cnt].FontIndex]);
										byte[] longForm = KonvertujTekstZaDisplej(Displejobjekat.Textobjects[cnt].Text, iFontEncodingsFlpFonts[Displejobjekat.Textobjects[cnt].FontIndex], Displejobjekat.Textobjects[cnt].Tip);
										int TextAdd = LokacijaTeksta(bListCompiled, iDuzinaUkupno, iDuzinaTekstova, longForm);
										if (TextAdd == -1)
										{
											TextAdd = iDuzinaTekstova;
										}
										else
										{
											TextAdd -= iDuzinaUkupno;
										}
										LCompilate.Add((byte)((iIntFlashAddr + iDuzinaUkupno + TextAdd) / 256));
										LCompilate.Add((byte)((iIntFlashAddr + iDuzinaUkupno + TextAdd) % 256));
										if (bSourceCode) swSourceCode.WriteLine("TEXT: 0," + (iIntFlashAddr + iDuzinaUkupno + TextAdd));
								}
							}
						}
						// 0x07 ends the step's frame.
						LCompilate.Add(0x07);
						if (bSourceCode) swSourceCode.WriteLine("E");
						
						// 0x1D on counter 2 jumps back to the BB at ForEraseXY.
						LCompilate.Add(0x1D);
						LCompilate.Add(0x2);
						LCompilate.Add((byte)((iIntFlashAddr + iDuzinaLC + ForEraseXY)/256));
						LCompilate.Add((byte)((iIntFlashAddr + iDuzinaLC + ForEraseXY)%256));
						if (bSourceCode) swSourceCode.WriteLine("LREP: 2," + (iIntFlashAddr + iDuzinaLC + ForEraseXY));
							
							
					}
					else
					{
						// In counter-driven stepping, each rolling object's counters move once per
						// step, 0x18 (DEC) or 0x17 (INC), before 0x1D on counter 2 jumps back to
						// the frame. These step instructions write no listing lines.
						RollingPosition = 0;
						for (int cnt = 0; cnt < Displejobjekat.Textobjects.Count; cnt++)
						{
							if (Displejobjekat.Textobjects[cnt].RollingText)
							{
								RollingPosition++;
								// Type 0 counts X down from the width, and type 3 counts Y down
								// from the height.
								if ((Displejobjekat.Textobjects[cnt].RollingType == 0) | (Displejobjekat.Textobjects[cnt].RollingType == 3))
								{
									LCompilate.Add(0x18);
									LCompilate.Add((byte)(2 + RollingPosition));
									if (bSourceCode) swSourceCode.WriteLine("DEC: " + (RollingPosition + 2));
								}
								else if ((Displejobjekat.Textobjects[cnt].RollingType == 1) | (Displejobjekat.Textobjects[cnt].RollingType == 2))
								{
									// Types 1 and 2 count up from minus the text size.
									LCompilate.Add(0x17);
									LCompilate.Add((byte)(2 + RollingPosition));
									if (bSourceCode) swSourceCode.WriteLine("INC: " + (RollingPosition + 2));
								}
								else if ((Displejobjekat.Textobjects[cnt].RollingType == 4))
								{
									// Diagonal types step the longer axis several times per frame.
									// On a 192x32 display, fastHor is 192 / 32 = 6, so X moves six
									// units for each unit of Y. Integer division drops any
									// remainder.
									int fastHor = 1;
									int fastVer = 1;
									if (iSirinaDispleja > iVisinaDispleja)
									{
										fastHor = (iSirinaDispleja / iVisinaDispleja);
									}
									else if (iVisinaDispleja > iSirinaDispleja)
									{
										fastVer = (iVisinaDispleja / iSirinaDispleja);
									}
									// Type 4 decrements X, then increments its Y counter.
									for (int counter = 0; counter < fastHor; counter++)
									{
										LCompilate.Add(0x18);
										LCompilate.Add((byte)(2 + RollingPosition));
									}
									// The next counter number belongs to this object's Y.
									RollingPosition++;
									for (int counter = 0; counter < fastVer; counter++)
									{
										LCompilate.Add(0x17);
										LCompilate.Add((byte)(2 + RollingPosition));
									}
								}
								else if ((Displejobjekat.Textobjects[cnt].RollingType == 5))
								{
									// Type 5 increments both X and Y.
									int fastHor = 1;
									int fastVer = 1;
									if (iSirinaDispleja > iVisinaDispleja)
									{
										fastHor = (iSirinaDispleja / iVisinaDispleja);
									}
									else if (iVisinaDispleja > iSirinaDispleja)
									{
										fastVer = (iVisinaDispleja / iSirinaDispleja);
									}
									for (int counter = 0; counter < fastHor; counter++)
									{
										LCompilate.Add(0x17);
										LCompilate.Add((byte)(2 + RollingPosition));
									}
									RollingPosition++;
									for (int counter = 0; counter < fastVer; counter++)
									{
										LCompilate.Add(0x17);
										LCompilate.Add((byte)(2 + RollingPosition));
									}
								}
								else if ((Displejobjekat.Textobjects[cnt].RollingType == 6))
								{
									// Type 6 decrements both X and Y.
									int fastHor = 1;
									int fastVer = 1;
									if (iSirinaDispleja > iVisinaDispleja)
									{
										fastHor = (iSirinaDispleja / iVisinaDispleja);
									}
									else if (iVisinaDispleja > iSirinaDispleja)
									{
										fastVer = (iVisinaDispleja / iSirinaDispleja);
									}
									for (int counter = 0; counter < fastHor; counter++)
									{
										LCompilate.Add(0x18);
										LCompilate.Add((byte)(2 + RollingPosition));
									}
									RollingPosition++;
									for (int counter = 0; counter < fastVer; counter++)
									{
										LCompilate.Add(0x18);
										LCompilate.Add((byte)(2 + RollingPosition));
									}
								}
								else if ((Displejobjekat.Textobjects[cnt].RollingType == 7))
								{
									// Type 7 increments X and decrements Y.
									int fastHor = 1;
									int fastVer = 1;
									if (iSirinaDispleja > iVisinaDispleja)
									{
										fastHor = (iSirinaDispleja / iVisinaDispleja);
									}
									else if (iVisinaDispleja > iSirinaDispleja)
									{
										fastVer = (iVisinaDispleja / iSirinaDispleja);
									}
									for (int counter = 0; counter < fastHor; counter++)
									{
										LCompilate.Add(0x17);
										LCompilate.Add((byte)(2 + RollingPosition));
									}
									RollingPosition++;
									for (int counter = 0; counter < fastVer; counter++)
									{
										LCompilate.Add(0x18);
										LCompilate.Add((byte)(2 + RollingPosition));
									}
								}
							}
						}
						
						// The jump on counter 2 targets ForEraseXY from the set-up above, which is
						// the CLBUF, so each step redraws the whole panel with the updated
						// counters.
						LCompilate.Add(0x1D);
						LCompilate.Add(0x2);
						LCompilate.Add((byte)((iIntFlashAddr + iDuzinaLC + ForEraseXY)/256));
						LCompilate.Add((byte)((iIntFlashAddr + iDuzinaLC + ForEraseXY)%256));
						if (bSourceCode) swSourceCode.WriteLine("LREP: 2," + (iIntFlashAddr + iDuzinaLC + ForEraseXY));
						// With Freeze > 0, a last frame is built after the rolling ends. It holds
						// the background, static text and lines but no rolling text, and is held
						// for Freeze.
						if (Displejobjekat.Freeze > 0)
						{
							LCompilate.Add(0x0D);
							if (bSourceCode) swSourceCode.WriteLine("CLBUF");
							LCompilate.Add(0x05);
							if (bSourceCode) swSourceCode.WriteLine("BB");
							if (Displejobjekat.IndeksMedija >= 0)
							{
								LCompilate.Add(0x28);
								LCompilate.Add(0x0);
								MediaIndex = RbrMedija(sNizMedija, iVrstaMedija, fajloviSlike[Displejobjekat.IndeksMedija].Name, 1);
								LCompilate.Add((byte)(iPocetniBlokMedija[MediaIndex]/256));
								LCompilate.Add((byte)(iPocetniBlokMedija[MediaIndex]%256));
								if (bSourceCode) swSourceCode.WriteLine("BACKGRD: " + iPocetniBlokMedija[MediaIndex] + "(" + Displejobjekat.MediaFile + ")");
							}
							for (int cnt = 0; cnt < Displejobjekat.Textobjects.Count; cnt++)
							{
								if (!Displejobjekat.Textobjects[cnt].RollingText)
								{
									if (Displejobjekat.Textobjects[cnt].Tip != "HorizontalLine")
									{
											int ysad = (iVerticalDisplay) * (iVisinaDispleja / iNumofVerticalDisplays);
											int xsad = (iHorizontalDisplay) * (iSirinaDispleja / iNumofHorizontalDisplays);

											if (Displejobjekat.Textobjects[cnt].Xpoz - xsad >= 0)
											{
												LCompilate.Add(0x0A);
												LCompilate.Add((byte)((Displejobjekat.Textobjects[cnt].Xpoz - xsad) / 256));
												LCompilate.Add((byte)((Displejobjekat.Textobjects[cnt].Xpoz - xsad) % 256));
												if (bSourceCode) swSourceCode.WriteLine("SETXNEP: " + (Displejobjekat.Textobjects[cnt].Xpoz - xsad));
											}
											else
											{
												LCompilate.Add(0x08);
												LCompilate.Add(0x0);
												LCompilate.Add((byte)((65536 + Displejobjekat.Textobjects[cnt].Xpoz - xsad) / 256));
												LCompilate.Add((byte)((65536 + Displejobjekat.Textobjects[cnt].Xpoz - xsad) % 256));
												if (bSourceCode) swSourceCode.WriteLine("SETX: " + (65536 + Displejobjekat.Textobjects[cnt].Xpoz - xsad));
											}
											if (Displejobjekat.Textobjects[cnt].Ypoz - ysad >= 0)
											{
												LCompilate.Add(0x0B);
												LCompilate.Add((byte)((Displejobjekat.Textobjects[cnt].Ypoz - ysad) / 256));
												LCompilate.Add((byte)((Displejobjekat.Textobjects[cnt].Ypoz - ysad) % 256));
												if (bSourceCode) swSourceCode.WriteLine("SETYNEP: " + (Displejobjekat.Textobjects[cnt].Ypoz - ysad));
											}
											else
											{
												LCompilate.Add(0x09);
												LCompilate.Add(0x0);
												LCompilate.Add((byte)((65536 + Displejobjekat.Textobjects[cnt].Ypoz - ysad) / 256));
												LCompilate.Add((byte)((65536 + Displejobjekat.Textobjects[cnt].Ypoz - ysad) % 256));
												if (bSourceCode) swSourceCode.WriteLine("SETY: " + (65536 + Displejobjekat.Textobjects[cnt].Ypoz - ysad));
											}
											LCompilate.Add(0x0C);
											LCompilate.Add((byte)(Displejobjekat.Textobjects[cnt].Zoom * 32 + Displejobjekat.Textobjects[cnt].FontIndex));
											if (bSourceCode) swSourceCode.WriteLine("FONT: " + (Displejobjekat.Textobjects[cnt].Zoom + "," + Displejobjekat.Textobjects[cnt].FontIndex));
											if (tipdispleja == TipDispleja.Grayscale)
											{
												LCompilate.Add(bTColor);
												LCompilate.Add(1);
												LCompilate.Add(Displejobjekat.Textobjects[cnt].Intenzitet);
											}
											else if (tipdispleja == TipDispleja.RGB)
											{
												LCompilate.Add(bTColor);
												LCompilate.Add(3);
												LCompilate.Add(Displejobjekat.Textobjects[cnt].BojaObjekta[0]);
												LCompilate.Add(Displejobjekat.Textobjects[cnt].BojaObjekta[1]);
												LCompilate.Add(Displejobjekat.Textobjects[cnt].BojaObjekta[2]);
											}
											LCompilate.Add(0x04);
											LCompilate.Add(0x0);
											Encoding asciiEncoding = Encoding.GetEncoding(iFontEncodingsFlpFonts[Displejobjekat.Textobjects[cnt].FontIndex]);
											byte[] longForm = KonvertujTekstZaDisplej(Displejobjekat.Textobjects[cnt].Text, iFontEncodingsFlpFonts[Displejobjekat.Textobjects[cnt].FontIndex], Displejobjekat.Textobjects[cnt].Tip);
											int TextAdd = LokacijaTeksta(bListCompiled, iDuzinaUkupno, iDuzinaTekstova, longForm);
											if (TextAdd == -1)
											{
												TextAdd = iDuzinaTekstova;
											}
											else
											{
												TextAdd -= iDuzinaUkupno;
											}
											LCompilate.Add((byte)((iIntFlashAddr + iDuzinaUkupno + TextAdd)/256));
											LCompilate.Add((byte)((iIntFlashAddr + iDuzinaUkupno + TextAdd)%256));
											if (bSourceCode) swSourceCode.WriteLine("TEXT: 0," + (iIntFlashAddr + iDuzinaUkupno + TextAdd));
									}
									else
									{
										// Lines are kept in this final frame.
										if (tipdispleja == TipDispleja.Grayscale)
										{
											LCompilate.Add(bTColor);
											LCompilate.Add(1);
											LCompilate.Add(Displejobjekat.Textobjects[cnt].Intenzitet);
										}
										else if (tipdispleja == TipDispleja.RGB)
										{
											LCompilate.Add(bTColor);
											LCompilate.Add(3);
											LCompilate.Add(Displejobjekat.Textobjects[cnt].BojaObjekta[0]);
											LCompilate.Add(Displejobjekat.Textobjects[cnt].BojaObjekta[1]);
											LCompilate.Add(Displejobjekat.Textobjects[cnt].BojaObjekta[2]);
										}
										int ysad = (iVerticalDisplay) * (iVisinaDispleja / iNumofVerticalDisplays);
										LCompilate.Add(0x22);
										if (Displejobjekat.Textobjects[cnt].Ypoz - ysad >= 0 && Displejobjekat.Textobjects[cnt].Ypoz - ysad <= 255)
										{
											LCompilate.Add((byte)(Displejobjekat.Textobjects[cnt].Ypoz - ysad));
											if (bSourceCode) swSourceCode.WriteLine("HLINE: " + Displejobjekat.Textobjects[cnt].Ypoz);
										}
										else
										{
											LCompilate.Add(255);
											if (bSourceCode) swSourceCode.WriteLine("HLINE: 0");
										}
									}
								}
							}
							// The freeze and the end code close the final frame.
							LCompilate.Add(0x03);
							LCompilate.Add(0x0);
							LCompilate.Add((byte)(Displejobjekat.Freeze / 256));
							LCompilate.Add((byte)(Displejobjekat.Freeze % 256));
							if (bSourceCode) swSourceCode.WriteLine("FREEZ: 0," + Displejobjekat.Freeze);
							LCompilate.Add(0x07);
							if (bSourceCode) swSourceCode.WriteLine("E");
						}
					}
				}
				// The outer loop on counter 1 wraps everything after LGoto, including any blink
				// frame and rolling loop.
				if (Displejobjekat.Loop > 0)
				{
					LCompilate.Add(0x1D);
					LCompilate.Add(0x1);
					LCompilate.Add((byte)((iIntFlashAddr + iDuzinaLC + LGoto)/256));
					LCompilate.Add((byte)((iIntFlashAddr + iDuzinaLC + LGoto)%256));
					if (bSourceCode) swSourceCode.WriteLine("LREP: 1," + (iIntFlashAddr + iDuzinaLC + LGoto));
				}
				// 0x2C closes the text panel.
				LCompilate.Add(0x2C);
				if (bSourceCode) swSourceCode.WriteLine("ENDPANEL");
			}
			
			
			
			// The list holds boxed ints and other values, and each one is converted here. An
			// element outside 0..255, such as an uncast counter number above 255, makes
			// Convert.ToByte throw OverflowException. For an element type other than the three
			// handled, the list is empty and a zero-length array is returned.
			byte[] bArrComp = new byte[LCompilate.Count];
			for (int cnt = 0; cnt < bArrComp.Length; cnt++)
			{
				bArrComp[cnt] = System.Convert.ToByte(LCompilate[cnt]);
			}
			return bArrComp;
		}
	}
}
