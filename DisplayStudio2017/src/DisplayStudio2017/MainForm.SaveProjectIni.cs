/*
 * Reads and writes the program's INI data through the Utils profile helpers. Settings.ini in
 * Utils.DATA_FOLDER holds the machine-wide choices: the sequencer mode, the display layout,
 * one-wire memory addresses and a few flags that the Podesi, Read and Provera methods copy into
 * MainForm fields. WriteProjectToIniFile saves a whole project to a file the caller names. It
 * writes the timeline lists and their panels, then the schedule, the multidisplay layout and, in
 * sequencer mode, the sequencer lists. UkljuciProgres starts a thread running OpenProjectProgres,
 * and UgasiProgres closes the opensaveprojectprogress form, whose label and bar
 * WriteProjectToIniFile updates as it writes, so that form must exist before a save.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Ports;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace DisplayStudio2017
{
	public partial class MainForm : Form
	{
		public void UkljuciProgres()
		{
			// A progress thread that is still alive is shut down first, so only one progress
			// window runs at a time.
			if (tredOpenProjectProgres != null && tredOpenProjectProgres.IsAlive)
			{
				UgasiProgres();
			}
			tsOpenProjectProgres = OpenProjectProgres;
			tredOpenProjectProgres = new Thread(tsOpenProjectProgres);
			tredOpenProjectProgres.Start();
			// Busy-waits until the new thread reports Running, so the method does not return
			// before the progress thread has begun.
			while (tredOpenProjectProgres.ThreadState != System.Threading.ThreadState.Running)
			{
			}
		}

		public void UgasiProgres()
		{
			// Any exception from closing the form is swallowed, so this can be called whether or
			// not the progress form is still open.
			try
			{
				IskljuciFormu(opensaveprojectprogress);
			}
			catch
			{
			}
		}

		public void TredLoadDDSFile()
		{
			ThreadStart threadStart = null;
			Thread thread = new Thread(threadStart);
			thread.Start();
		}

		private void WriteSequencerConfiguration()
		{
			string str = Utils.DATA_FOLDER + "\\Settings.ini";
			// The two Sequencer keys are the ones ProveraSekvencerModa reads back at start-up.
			if (bSekvencerMod)
			{
				Utils.WritePrivateProfileString("Sequencer", "SequencerOn", "1", str);
				Utils.WritePrivateProfileString("Sequencer", "ConfigurationName", sSekvencerKonfiguracijaIme, str);
			}
			else
			{
				// A null value is passed rather than "0"; if Utils forwards this to the Win32
				// profile call of that name, a null value removes the key instead of storing it.
				Utils.WritePrivateProfileString("Sequencer", "SequencerOn", null, str);
				Utils.WritePrivateProfileString("Sequencer", "ConfigurationName", null, str);
			}
		}

		public void WriteDisplaysConfiguration()
		{
			string str = Utils.DATA_FOLDER + "\\Settings.ini";
			Utils.WritePrivateProfileString("Displays", "Number", iNumOfDisplays.ToString(), str);
			Utils.WritePrivateProfileString("Displays", "NumberVertical", iNumofVerticalDisplays.ToString(), str);
			Utils.WritePrivateProfileString("Displays", "NumberHorizontal", iNumofHorizontalDisplays.ToString(), str);
			// One key per address, IPAddress0 up to IPAddress(n-1); for three displays that gives
			// IPAddress0, IPAddress1 and IPAddress2.
			for (int i = 0; i < sDeviceIPaddresses.Length; i++)
			{
				Utils.WritePrivateProfileString("Displays", "IPAddress" + i, sDeviceIPaddresses[i], str);
			}
			// The width and height come from the application's saved settings, not from MainForm
			// fields.
			Utils.WritePrivateProfileString("Displays", "DisplayWidth", DisplayStudio2017.Properties.Settings.Default.SirinaDispleja.ToString(), str);
			Utils.WritePrivateProfileString("Displays", "DisplayHeight", DisplayStudio2017.Properties.Settings.Default.VisinaDispleja.ToString(), str);
			Utils.WritePrivateProfileString("Displays", "DisplayType", displejmod.ToString(), str);
			if (bKrst)
			{
				Utils.WritePrivateProfileString("Displays", "CrossShape", "1", str);
			}
			else
			{
				Utils.WritePrivateProfileString("Displays", "CrossShape", "0", str);
			}
			Utils.WritePrivateProfileString("Displays", "VerticalSegmentsWidth", iSirinaSegmenta.ToString(), str);
			Utils.WritePrivateProfileString("Displays", "HorizontalSegmentsHeight", iVisinaSegmenta.ToString(), str);
			// The pixel colour is split into three decimal keys of 0 to 255, one per channel.
			Utils.WritePrivateProfileString("Displays", "PixelColorRed", BojaPiksela.R.ToString(), str);
			Utils.WritePrivateProfileString("Displays", "PixelColorGreen", BojaPiksela.G.ToString(), str);
			Utils.WritePrivateProfileString("Displays", "PixelColorBlue", BojaPiksela.B.ToString(), str);
			Utils.WritePrivateProfileString("Displays", "FramePeriod", iFramePeriod.ToString(), str);
			Utils.WritePrivateProfileString("Displays", "FramePeriodRatio", iFramePeriodRatio.ToString(), str);
		}

		public void UpisiOneWireCommunication()
		{
			string str = Utils.DATA_FOLDER + "\\Settings.ini";
			if (bOneWireCommunication)
			{
				Utils.WritePrivateProfileString("OneWireCommunication", "OneWireMode", "1", str);
			}
			else
			{
				Utils.WritePrivateProfileString("OneWireCommunication", "OneWireMode", "0", str);
			}
			// When one-wire mode is off, only OneWireMode is rewritten, as "0", and the address
			// and size keys already in the file are left as they were.
			if (bOneWireCommunication)
			{
				Utils.WritePrivateProfileString("OneWireCommunication", "OneWireTimeout", iOneWireTimeout.ToString(), str);
				Utils.WritePrivateProfileString("OneWireCommunication", "ListPointersAddr", iListPointersAddr.ToString(), str);
				Utils.WritePrivateProfileString("OneWireCommunication", "ListPointersCount", iListPointersCount.ToString(), str);
				Utils.WritePrivateProfileString("OneWireCommunication", "ListPanelsAddr", iListPanelsAddr.ToString(), str);
				Utils.WritePrivateProfileString("OneWireCommunication", "ListPanelsCount", iListPanelsCount.ToString(), str);
				Utils.WritePrivateProfileString("OneWireCommunication", "IntFlashAddr", iIntFlashAddr.ToString(), str);
				Utils.WritePrivateProfileString("OneWireCommunication", "IntFlashSize", iIntFlashSize.ToString(), str);
				Utils.WritePrivateProfileString("OneWireCommunication", "FlashSize", iFlashSize.ToString(), str);
				Utils.WritePrivateProfileString("OneWireCommunication", "FontFlashAddr", iFontFlashAddr.ToString(), str);
				Utils.WritePrivateProfileString("OneWireCommunication", "FontTableAddr", iFontTableAddr.ToString(), str);
				Utils.WritePrivateProfileString("OneWireCommunication", "FontTableCount", iFontTableCount.ToString(), str);
				Utils.WritePrivateProfileString("OneWireCommunication", "FontRAMAddr", iFontRAMAddr.ToString(), str);
				Utils.WritePrivateProfileString("OneWireCommunication", "ListTimersAddr", iListTimersAddr.ToString(), str);
				Utils.WritePrivateProfileString("OneWireCommunication", "ListTimersCount", iListTimersCount.ToString(), str);
				Utils.WritePrivateProfileString("OneWireCommunication", "MaxPacketSize", iPacketSize.ToString(), str);
				Utils.WritePrivateProfileString("OneWireCommunication", "LoadStatusRBR", iLoadStatusRBR.ToString(), str);
			}
		}

		private void PodesiFastRolling()
		{
			string empty = "???";
			string str = Utils.DATA_FOLDER + "\\Settings.ini";
			List<string> keys = Utils.GetKeys(str, "Settings");
			// Each key in the Settings section is scanned so the value is read only if the key
			// exists. The flag is only ever set to true here, so a true left from before stays
			// true when the key is missing or not 1.
			foreach (string item in keys)
			{
				if (!(item == "FastRollingOff"))
				{
					continue;
				}
				string iniFileString = Utils.GetIniFileString(str, "Settings", item, empty);
				int result = 0;
				// If the value is "???" or any other non-number, TryParse leaves result at 0 and
				// the flag is not touched.
				int.TryParse(iniFileString, out result);
				if (result == 1)
				{
					bFastRollingAlwaysOff = true;
				}
			}
		}

		private void PodesiGenerisanjeSourceKoda()
		{
			string empty = "???";
			string str = Utils.DATA_FOLDER + "\\Settings.ini";
			List<string> keys = Utils.GetKeys(str, "Settings");
			// Works like PodesiFastRolling: bSourceCode is turned on only by a Source key whose
			// value parses to 1, and it is never turned off here.
			foreach (string item in keys)
			{
				if (!(item == "Source"))
				{
					continue;
				}
				string iniFileString = Utils.GetIniFileString(str, "Settings", item, empty);
				int result = 0;
				int.TryParse(iniFileString, out result);
				if (result == 1)
				{
					bSourceCode = true;
				}
			}
		}

		private void ReadEmbeddedWipes()
		{
			string empty = "???";
			string str = Utils.DATA_FOLDER + "\\Settings.ini";
			string section = "EmbeddedWipes";
			List<string> keys = Utils.GetKeys(str, section);
			int result = 0;
			// The Number key sets the size of both wipe arrays. If it is missing or not a number,
			// result stays 0 and both arrays are empty. A negative number makes the array
			// allocation throw.
			foreach (string item in keys)
			{
				if (item == "Number")
				{
					string iniFileString = Utils.GetIniFileString(str, section, item, empty);
					int.TryParse(iniFileString, out result);
				}
			}
			iEmbeddedWipeType = new int[result];
			sEmbeddedWipeName = new string[result];
			for (int i = 0; i < result; i++)
			{
				sEmbeddedWipeName[i] = "";
			}
			for (int j = 0; j < result; j++)
			{
				string key = "Wipe" + j + "Name";
				string iniFileString2 = Utils.GetIniFileString(str, section, key, empty);
				key = "Wipe" + j + "Type";
				iniFileString2 = Utils.GetIniFileString(str, section, key, empty);
				iEmbeddedWipeType[j] = 0;
				// A Wipe<j>Type value that does not parse leaves that entry at 0, because TryParse
				// writes 0 to its out argument when it fails.
				int.TryParse(iniFileString2, out iEmbeddedWipeType[j]);
			}
		}

		private void ProveraSekvencerModa()
		{
			// The mode is cleared first, so it is on after this method only if SequencerOn parses
			// to exactly 1 in the current file.
			bSekvencerMod = false;
			string empty = "???";
			string str = Utils.DATA_FOLDER + "\\Settings.ini";
			string section = "Sequencer";
			List<string> keys = Utils.GetKeys(str, section);
			foreach (string item in keys)
			{
				if (item == "SequencerOn")
				{
					string iniFileString = Utils.GetIniFileString(str, "Sequencer", item, empty);
					int num = 0;
					int.TryParse(iniFileString, out num);
					if (num == 1)
					{
						bSekvencerMod = true;
						dSekvencerVerzija = new decimal(2);
					}
				}
				// ConfigurationName is read whether or not SequencerOn is 1. If the key is
				// missing, sSekvencerKonfiguracijaIme keeps the value it already had.
				if (item == "ConfigurationName")
				{
					sSekvencerKonfiguracijaIme = Utils.GetIniFileString(str, "Sequencer", item, empty);
				}
			}
			// The index falls back to 0, the first configuration in the list, when the stored name
			// matches none of the names in listaImenaSekvencerskihKonfiguracija.
			iSekvencerKonfiguracija = 0;
			for (int i = 0; i < listaImenaSekvencerskihKonfiguracija.Count; i++)
			{
				if (sSekvencerKonfiguracijaIme == listaImenaSekvencerskihKonfiguracija[i])
				{
					iSekvencerKonfiguracija = i;
					break;
				}
			}
		}

		private void ReadDisplayConfiguration()
		{
		}

		private void WriteProjectToIniFile(string iniFile)
		{
			// Opening and closing the writer with append creates the file if it is missing and
			// keeps any existing content. A new file gets the UTF-16 byte-order mark, and the
			// Win32 profile functions then write the keys to it as Unicode.
			StreamWriter streamWriter = new StreamWriter(iniFile, append: true, Encoding.Unicode);
			streamWriter.Close();
			// num numbers the Object sections across all lists, not per list. For example, a first
			// list of three panels gives Object0 to Object2, and the second list starts at
			// Object3. A reader must use the PanelsOnList counts to split them up again.
			int num = 0;
			Utils.WritePrivateProfileString("Lists", "NumberOfLists", tabControlTimeline.TabPages.Count.ToString(), iniFile);
			for (int i = 0; i < tabControlTimeline.TabPages.Count; i++)
			{
				// Each timeline tab is expected to hold a FlowLayoutPanel as its first control,
				// with a DisplejObjekat for every panel in it.
				FlowLayoutPanel flowLayoutPanel = (FlowLayoutPanel)tabControlTimeline.TabPages[i].Controls[0];
				Utils.WritePrivateProfileString("Lists", "PanelsOnList" + i, flowLayoutPanel.Controls.Count.ToString(), iniFile);
				Utils.WritePrivateProfileString("Lists", "NameOfList" + i, tabControlTimeline.TabPages[i].Text, iniFile);
				PromeniLabelu(opensaveprojectprogress.labelStatus, sWritingProjectList + " " + (i + 1));
				PromeniProgresbar(opensaveprojectprogress.pbProgress, 0);
				PromeniProgresbarMaximum(opensaveprojectprogress.pbProgress, flowLayoutPanel.Controls.Count);
				// Holds the panel written just before, reset for each list, so the LoopAfterWipe
				// check below only looks at neighbours in the same list.
				DisplejObjekat displejObjekat = null;
				for (int j = 0; j < flowLayoutPanel.Controls.Count; j++)
				{
					DisplejObjekat displejObjekat2 = (DisplejObjekat)flowLayoutPanel.Controls[j];
					// LoopAfterWipe is kept only on a panel that directly follows a "Prelaz"
					// panel. It is cleared on the first panel of a list and after any other type.
					// The change is made on the live control, so the editor shows it after saving
					// too.
					if (displejObjekat2.LoopAfterWipe)
					{
						if (j == 0)
						{
							displejObjekat2.LoopAfterWipe = false;
						}
						if (displejObjekat != null && displejObjekat.TipElementa != "Prelaz")
						{
							displejObjekat2.LoopAfterWipe = false;
						}
					}
					Utils.WritePrivateProfileString("Object" + num, "Type", displejObjekat2.TipElementa, iniFile);
					Utils.WritePrivateProfileString("Object" + num, "Name", displejObjekat2.Ime.Text, iniFile);
					Utils.WritePrivateProfileString("Object" + num, "Duration", displejObjekat2.lblText.Text, iniFile);
					Utils.WritePrivateProfileString("Object" + num, "FileType", displejObjekat2.FileType.ToString(), iniFile);
					Utils.WritePrivateProfileString("Object" + num, "IndeksMedija", displejObjekat2.IndeksMedija.ToString(), iniFile);
					Utils.WritePrivateProfileString("Object" + num, "TipBackgrounda", displejObjekat2.TipBackgrounda.ToString(), iniFile);
					// After the keys that every panel shares, extra keys are added by element
					// type: Prelaz, DynamicPanel, Animacija, Slika and Tekst each write their own
					// set, and any other type writes none.
					if (displejObjekat2.TipElementa == "Prelaz")
					{
						Utils.WritePrivateProfileString("Object" + num, "FrameRate", displejObjekat2.FrameRate.ToString(), iniFile);
						Utils.WritePrivateProfileString("Object" + num, "BrFrejmova", displejObjekat2.BrFrejmova.ToString(), iniFile);
						Utils.WritePrivateProfileString("Object" + num, "EmbeddedWipe", displejObjekat2.IndeksUgradjenogPrelaza.ToString(), iniFile);
					}
					if (displejObjekat2.TipElementa == "DynamicPanel")
					{
						Utils.WritePrivateProfileString("Object" + num, "dynamicPanelType", displejObjekat2.dynamicPanelType.ToString(), iniFile);
						Utils.WritePrivateProfileString("Object" + num, "dynamicPanelIndex", displejObjekat2.dynamicPanelIndex.ToString(), iniFile);
					}
					if (displejObjekat2.TipElementa == "Animacija")
					{
						Utils.WritePrivateProfileString("Object" + num, "FrameRate", displejObjekat2.FrameRate.ToString(), iniFile);
						Utils.WritePrivateProfileString("Object" + num, "Freeze", displejObjekat2.Freeze.ToString(), iniFile);
						Utils.WritePrivateProfileString("Object" + num, "Loop", displejObjekat2.Loop.ToString(), iniFile);
						Utils.WritePrivateProfileString("Object" + num, "BrFrejmova", displejObjekat2.BrFrejmova.ToString(), iniFile);
						if (displejObjekat2.LoopAfterWipe)
						{
							Utils.WritePrivateProfileString("Object" + num, "LoopAfterWipe", "Yes", iniFile);
						}
						else
						{
							Utils.WritePrivateProfileString("Object" + num, "LoopAfterWipe", "No", iniFile);
						}
					}
					if (displejObjekat2.TipElementa == "Slika")
					{
						Utils.WritePrivateProfileString("Object" + num, "Freeze", displejObjekat2.Freeze.ToString(), iniFile);
						Utils.WritePrivateProfileString("Object" + num, "Loop", displejObjekat2.Loop.ToString(), iniFile);
					}
					if (displejObjekat2.TipElementa == "Tekst")
					{
						Utils.WritePrivateProfileString("Object" + num, "Freeze", displejObjekat2.Freeze.ToString(), iniFile);
						Utils.WritePrivateProfileString("Object" + num, "Loop", displejObjekat2.Loop.ToString(), iniFile);
						if (displejObjekat2.LoopAfterWipe)
						{
							Utils.WritePrivateProfileString("Object" + num, "LoopAfterWipe", "Yes", iniFile);
						}
						else
						{
							Utils.WritePrivateProfileString("Object" + num, "LoopAfterWipe", "No", iniFile);
						}
						Utils.WritePrivateProfileString("Object" + num, "TypeofText", "Tekst", iniFile);
						Utils.WritePrivateProfileString("Object" + num, "NumberofObjects", displejObjekat2.Textobjects.Count.ToString(), iniFile);
						// Each text object k gets keys suffixed with k, after the NumberofObjects
						// count. For example, TypeofObject0, Y0 and Color0 are written for the
						// first object.
						for (int k = 0; k < displejObjekat2.Textobjects.Count; k++)
						{
							Utils.WritePrivateProfileString("Object" + num, "TypeofObject" + k, displejObjekat2.Textobjects[k].Tip, iniFile);
							Utils.WritePrivateProfileString("Object" + num, "Y" + k, displejObjekat2.Textobjects[k].Ypoz.ToString(), iniFile);
							// Grayscale displays store one intensity. RGB displays store "r,g,b",
							// for example "255,0,128". Any other display type writes no Color key.
							if (tipdispleja == TipDispleja.Grayscale)
							{
								Utils.WritePrivateProfileString("Object" + num, "Color" + k, displejObjekat2.Textobjects[k].Intenzitet.ToString(), iniFile);
							}
							else if (tipdispleja == TipDispleja.RGB)
							{
								Utils.WritePrivateProfileString("Object" + num, "Color" + k, displejObjekat2.Textobjects[k].BojaObjekta[0] + "," + displejObjekat2.Textobjects[k].BojaObjekta[1] + "," + displejObjekat2.Textobjects[k].BojaObjekta[2], iniFile);
							}
							// A HorizontalLine object stores only its type, Y and colour. It has
							// no font, text, size or effect keys.
							if (displejObjekat2.Textobjects[k].Tip != "HorizontalLine")
							{
								Utils.WritePrivateProfileString("Object" + num, "FontIndex" + k, displejObjekat2.Textobjects[k].FontIndex.ToString(), iniFile);
								string text = displejObjekat2.Textobjects[k].Text;
								// The leading and trailing space counts are saved separately
								// because the Win32 profile reader trims spaces around a value.
								// For example, "  AB " gives BlancoStart=2, then "AB " gives
								// BlancoEnd=1.
								if (text.StartsWith(" "))
								{
									int length = text.Length;
									text = text.TrimStart(' ');
									length -= text.Length;
									Utils.WritePrivateProfileString("Object" + num, "BlancoStart" + k, length.ToString(), iniFile);
								}
								if (text.EndsWith(" "))
								{
									int length2 = text.Length;
									text = text.TrimEnd(' ');
									length2 -= text.Length;
									Utils.WritePrivateProfileString("Object" + num, "BlancoEnd" + k, length2.ToString(), iniFile);
								}
								Utils.WritePrivateProfileString("Object" + num, "Text" + k, displejObjekat2.Textobjects[k].Text, iniFile);
								Utils.WritePrivateProfileString("Object" + num, "Zoom" + k, displejObjekat2.Textobjects[k].Zoom.ToString(), iniFile);
								Utils.WritePrivateProfileString("Object" + num, "X" + k, displejObjekat2.Textobjects[k].Xpoz.ToString(), iniFile);
								Utils.WritePrivateProfileString("Object" + num, "TextWidth" + k, displejObjekat2.Textobjects[k].SirinaTeksta.ToString(), iniFile);
								Utils.WritePrivateProfileString("Object" + num, "TextHeight" + k, displejObjekat2.Textobjects[k].VisinaTeksta.ToString(), iniFile);
								if (displejObjekat2.Textobjects[k].RollingText)
								{
									Utils.WritePrivateProfileString("Object" + num, "RollingText" + k, "Yes", iniFile);
									Utils.WritePrivateProfileString("Object" + num, "RollingSpeed" + k, displejObjekat2.Textobjects[k].RollingSpeed.ToString(), iniFile);
									Utils.WritePrivateProfileString("Object" + num, "RollingType" + k, displejObjekat2.Textobjects[k].RollingType.ToString(), iniFile);
									if (displejObjekat2.Textobjects[k].RollAndStop)
									{
										Utils.WritePrivateProfileString("Object" + num, "RollAndStop" + k, "Yes", iniFile);
									}
									else
									{
										Utils.WritePrivateProfileString("Object" + num, "RollAndStop" + k, "No", iniFile);
									}
								}
								else
								{
									Utils.WritePrivateProfileString("Object" + num, "RollingText" + k, "No", iniFile);
								}
								if (displejObjekat2.Textobjects[k].Blinking)
								{
									Utils.WritePrivateProfileString("Object" + num, "Blinking" + k, "Yes", iniFile);
								}
								else
								{
									Utils.WritePrivateProfileString("Object" + num, "Blinking" + k, "No", iniFile);
								}
								// The font file name is looked up by FontIndex, so the index must
								// lie within sFontovi or this line throws.
								string value = sFontovi[displejObjekat2.Textobjects[k].FontIndex];
								Utils.WritePrivateProfileString("Object" + num, "FontFile" + k, value, iniFile);
							}
						}
						// These keys carry no k suffix. They hold the panel's own rolling,
						// blinking and width settings, apart from the per-object settings above.
						if (displejObjekat2.RollingText)
						{
							Utils.WritePrivateProfileString("Object" + num, "RollingText", "Yes", iniFile);
							Utils.WritePrivateProfileString("Object" + num, "RollingSpeed", displejObjekat2.RollingSpeed.ToString(), iniFile);
							Utils.WritePrivateProfileString("Object" + num, "RollingType", displejObjekat2.RollingType.ToString(), iniFile);
						}
						else
						{
							Utils.WritePrivateProfileString("Object" + num, "RollingText", "No", iniFile);
						}
						if (displejObjekat2.Blinking)
						{
							Utils.WritePrivateProfileString("Object" + num, "Blinking", "Yes", iniFile);
						}
						else
						{
							Utils.WritePrivateProfileString("Object" + num, "Blinking", "No", iniFile);
						}
						Utils.WritePrivateProfileString("Object" + num, "TextWidth", displejObjekat2.SirinaTeksta.ToString(), iniFile);
					}
					// Only the part of the media path from "\Data\" onward is stored, so the
					// project does not depend on the install location; a path without "\Data\" is
					// stored as an empty string. A "/" of the path (Mono) is stored as "\".
					string value2 = "";
					string mediaFile = displejObjekat2.MediaFile.Replace('/', '\\');
					if (mediaFile.IndexOf("\\Data\\") >= 0)
					{
						// Cuts at the first occurrence of "\Data\". For example,
						// "X:\Any\Data\img.bmp" is stored as "\Data\img.bmp".
						value2 = mediaFile.Substring(mediaFile.IndexOf("\\Data\\"));
					}
					Utils.WritePrivateProfileString("Object" + num, "MediaFile", value2, iniFile);
					num++;
					// Remembered as the previous panel for the LoopAfterWipe check on the next
					// panel in this list.
					displejObjekat = displejObjekat2;
					PromeniProgresbar(opensaveprojectprogress.pbProgress, j + 1);
				}
			}
			num = 0;
			PromeniLabelu(opensaveprojectprogress.labelStatus, sWritingProjectFonts);
			PromeniProgresbar(opensaveprojectprogress.pbProgress, 0);
			// The count is written before the entries, and the entries are named Schedule0 to
			// Schedule(n-1).
			Utils.WritePrivateProfileString("Scheduler", "Number", ListScheduler.Count.ToString(), iniFile);
			PromeniLabelu(opensaveprojectprogress.labelStatus, sWritingProjectScheduler);
			PromeniProgresbar(opensaveprojectprogress.pbProgress, 0);
			PromeniProgresbarMaximum(opensaveprojectprogress.pbProgress, ListScheduler.Count);
			for (int l = 0; l < ListScheduler.Count; l++)
			{
				Utils.WritePrivateProfileString("Schedule" + l, "List", ListScheduler[l].List.ToString(), iniFile);
				Utils.WritePrivateProfileString("Schedule" + l, "ListName", ListScheduler[l].Imeliste, iniFile);
				// The first flag that is set wins, in the order Everyday, Weekends, Workdays, then
				// Monday to Sunday. An entry with both Weekends and Mondays set is saved as
				// "Weekends".
				if (ListScheduler[l].Everyday)
				{
					Utils.WritePrivateProfileString("Schedule" + l, "Date", "Every Day", iniFile);
				}
				else if (ListScheduler[l].Weekends)
				{
					Utils.WritePrivateProfileString("Schedule" + l, "Date", "Weekends", iniFile);
				}
				else if (ListScheduler[l].Workdays)
				{
					Utils.WritePrivateProfileString("Schedule" + l, "Date", "Workdays", iniFile);
				}
				else if (ListScheduler[l].Mondays)
				{
					Utils.WritePrivateProfileString("Schedule" + l, "Date", "Mondays", iniFile);
				}
				else if (ListScheduler[l].Tuesdays)
				{
					Utils.WritePrivateProfileString("Schedule" + l, "Date", "Tuesdays", iniFile);
				}
				else if (ListScheduler[l].Wednesdays)
				{
					Utils.WritePrivateProfileString("Schedule" + l, "Date", "Wednesdays", iniFile);
				}
				else if (ListScheduler[l].Thursdays)
				{
					Utils.WritePrivateProfileString("Schedule" + l, "Date", "Thursdays", iniFile);
				}
				else if (ListScheduler[l].Fridays)
				{
					Utils.WritePrivateProfileString("Schedule" + l, "Date", "Fridays", iniFile);
				}
				else if (ListScheduler[l].Saturdays)
				{
					Utils.WritePrivateProfileString("Schedule" + l, "Date", "Saturdays", iniFile);
				}
				else if (ListScheduler[l].Sundays)
				{
					Utils.WritePrivateProfileString("Schedule" + l, "Date", "Sundays", iniFile);
				}
				else
				{
					// Only when no repeat flag is set is a single date stored, as separate Day,
					// Month and Year keys, and no Date key is written.
					Utils.WritePrivateProfileString("Schedule" + l, "Day", ListScheduler[l].Date.Day.ToString(), iniFile);
					Utils.WritePrivateProfileString("Schedule" + l, "Month", ListScheduler[l].Date.Month.ToString(), iniFile);
					Utils.WritePrivateProfileString("Schedule" + l, "Year", ListScheduler[l].Date.Year.ToString(), iniFile);
				}
				// The time of day is always written, whichever date form was chosen above.
				Utils.WritePrivateProfileString("Schedule" + l, "Hour", ListScheduler[l].Time.Hour.ToString(), iniFile);
				Utils.WritePrivateProfileString("Schedule" + l, "Minute", ListScheduler[l].Time.Minute.ToString(), iniFile);
				Utils.WritePrivateProfileString("Schedule" + l, "Second", ListScheduler[l].Time.Second.ToString(), iniFile);
				Utils.WritePrivateProfileString("Schedule" + l, "Method", ListScheduler[l].Method.ToString(), iniFile);
				PromeniProgresbar(opensaveprojectprogress.pbProgress, l + 1);
			}
			// The Multidisplay section is written only when there is more than one device address,
			// so a single-display project has none.
			if (sDeviceIPaddresses.Length > 1)
			{
				Utils.WritePrivateProfileString("Multidisplay", "Number", sDeviceIPaddresses.Length.ToString(), iniFile);
				Utils.WritePrivateProfileString("Multidisplay", "NumberVertical", iNumofVerticalDisplays.ToString(), iniFile);
				Utils.WritePrivateProfileString("Multidisplay", "NumberHorizontal", iNumofHorizontalDisplays.ToString(), iniFile);
				for (int m = 0; m < sDeviceIPaddresses.Length; m++)
				{
					Utils.WritePrivateProfileString("Multidisplay", "IPAddress" + m, sDeviceIPaddresses[m], iniFile);
				}
			}
			if (bSekvencerMod)
			{
				// The counter restarts at 0, so sequencer panels are numbered SequencerObject0
				// onward across all sequencer lists, separately from the Object sections.
				num = 0;
				Utils.WritePrivateProfileString("SequencerLists", "ConfigurationName", sSekvencerKonfiguracijaIme, iniFile);
				Utils.WritePrivateProfileString("SequencerLists", "NumberOfLists", tabControlSekvencer.TabPages.Count.ToString(), iniFile);
				for (int n = 0; n < tabControlSekvencer.TabPages.Count; n++)
				{
					FlowLayoutPanel flowLayoutPanel2 = (FlowLayoutPanel)tabControlSekvencer.TabPages[n].Controls[0];
					Utils.WritePrivateProfileString("SequencerLists", "PanelsOnList" + n, flowLayoutPanel2.Controls.Count.ToString(), iniFile);
					Utils.WritePrivateProfileString("SequencerLists", "NameOfList" + n, tabControlSekvencer.TabPages[n].Text, iniFile);
					PromeniLabelu(opensaveprojectprogress.labelStatus, sWritingProjectSequencerList + " " + (n + 1));
					PromeniProgresbar(opensaveprojectprogress.pbProgress, 0);
					PromeniProgresbarMaximum(opensaveprojectprogress.pbProgress, flowLayoutPanel2.Controls.Count);
					for (int num2 = 0; num2 < flowLayoutPanel2.Controls.Count; num2++)
					{
						DisplejObjekat displejObjekat5 = (DisplejObjekat)flowLayoutPanel2.Controls[num2];
						// The subroutine is saved by name, looked up through Sep.Podprogram, so
						// that index must be valid in listaPodprogrami.
						Utils.WritePrivateProfileString("SequencerObject" + num, "SubroutineName", listaPodprogrami[displejObjekat5.Sep.Podprogram].Ime, iniFile);
						Utils.WritePrivateProfileString("SequencerObject" + num, "Duration", displejObjekat5.lblText.Text, iniFile);
						for (int num3 = 0; num3 < displejObjekat5.Sep.Parametri.Length; num3++)
						{
							// Negative parameters are skipped, so the P keys can have gaps. For
							// example, Parametri {5, -1, 2} gives P0=5 and P2=2, with no P1.
							if (displejObjekat5.Sep.Parametri[num3] >= 0)
							{
								Utils.WritePrivateProfileString("SequencerObject" + num, "P" + num3, displejObjekat5.Sep.Parametri[num3].ToString(), iniFile);
							}
						}
						num++;
						PromeniProgresbar(opensaveprojectprogress.pbProgress, num2 + 1);
					}
				}
			}
		}
	}
}
