/*
 * Loads display, serial and one-wire settings from Settings.ini next to the executable into form
 * fields and application settings, writes some of them back, and rebuilds the media library and
 * timeline panels for the current display size and colour type. The INI helpers GetCategories,
 * GetKeys and GetIniFileString wrap the Windows profile API and are shared by every reader here.
 * OsveziZaNovuRezoluciju is the central refresh: it copies the saved width and height into fields,
 * recomputes preview scaling and BMP templates, reloads media folders, clears the timelines and
 * refills the library panel in a fixed order. The library tiles all share one set of mouse and
 * drag handlers on the form, and fonts are kept in lists aligned by index.
 */
using AviFile;
using DisplayStudio2011.Properties;
using ExpEvalTest;
using JockerSoft.Media;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.IO.Ports;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;

namespace DisplayStudio2011
{
	public partial class MainForm : Form
	{
		/// <summary>
		/// Reads ColorType from the Displays section. The saved setting is forced to "BW" and saved
		/// first, so it stays "BW" when the key is missing or holds any other value, while the
		/// tipdispleja field is changed only for the three recognised values.
		/// </summary>
		private void PodesiDisplayColorType()
		{
			Settings.Default.TipDispleja = "BW";
			Settings.Default.Save();
			string empty = "???";
			string directoryName = Path.GetDirectoryName(Application.ExecutablePath);
			string text = directoryName + "\\Settings.ini";
			// The display mode is reset to Single every time this runs, whatever the INI contains.
			this.displejmod = MainForm.DisplejMod.Single;
			List<string> categories = MainForm.GetCategories(text);
			string category = "Displays";
			List<string> keys = MainForm.GetKeys(text, category);
			foreach (string key in keys)
			{
				if (key == "ColorType")
				{
					string iniFileString = MainForm.GetIniFileString(text, category, key, empty);
					// This test is separate from the Grayscale/RGB chain below, so for "BW" the
					// chain is still evaluated but matches nothing.
					if (iniFileString == "BW")
					{
						this.tipdispleja = MainForm.TipDispleja.BW;
						Settings.Default.TipDispleja = "BW";
					}
					if (iniFileString == "Grayscale")
					{
						this.tipdispleja = MainForm.TipDispleja.Grayscale;
						Settings.Default.TipDispleja = "Grayscale";
					}
					else if (iniFileString == "RGB")
					{
						this.tipdispleja = MainForm.TipDispleja.RGB;
						Settings.Default.TipDispleja = "RGB";
					}
					// Saved inside the loop, once per matching key.
					Settings.Default.Save();
				}
			}
		}
		public void UpisiDisplayColorType()
		{
			string lpFileName = Path.GetDirectoryName(Application.ExecutablePath) + "\\Settings.ini";
			MainForm.WritePrivateProfileString("Displays", "ColorType", Settings.Default.TipDispleja, lpFileName);
		}
		/// <summary>
		/// With TRS on, both the flag and the current sign configuration number are written. With
		/// TRS off only "0" is written and any earlier "Sign CFG" entry stays in the file.
		/// </summary>
		public void UpisiTRSRGB()
		{
			string lpFileName = Path.GetDirectoryName(Application.ExecutablePath) + "\\Settings.ini";
			if (this.bTRS)
			{
				MainForm.WritePrivateProfileString("Displays", "TRS", "1", lpFileName);
				MainForm.WritePrivateProfileString("Displays", "Sign CFG", this.iSignCFG.ToString(), lpFileName);
				return;
			}
			MainForm.WritePrivateProfileString("Displays", "TRS", "0", lpFileName);
		}
		/// <summary>
		/// Loads SerialBaudRate into the settings. int.Parse throws on a present but non-numeric
		/// value, and when the key is absent the rate falls back to 19200.
		/// </summary>
		private void PodesiBrzinuSerijskeKomunikacije()
		{
			string empty = "???";
			string directoryName = Path.GetDirectoryName(Application.ExecutablePath);
			string iniFile = directoryName + "\\Settings.ini";
			List<string> categories = MainForm.GetCategories(iniFile);
			string category = "CommunicationParameters";
			List<string> keys = MainForm.GetKeys(iniFile, category);
			foreach (string key in keys)
			{
				if (key == "SerialBaudRate")
				{
					int iniFileString = int.Parse(MainForm.GetIniFileString(iniFile, category, key, empty));
					Settings.Default.BaudRate = iniFileString;
				}
			}
			if (!keys.Contains("SerialBaudRate"))
			{
				Settings.Default.BaudRate = 19200;
			}
			Settings.Default.Save();
		}
		/// <summary>
		/// Reads the one-wire memory layout only when OneWireMode is "1". The flag is only ever set
		/// to true here, so an earlier true value is not cleared by a file that says otherwise.
		/// </summary>
		private void PodesiOneWireCommunication()
		{
			string empty = "???";
			string directoryName = Path.GetDirectoryName(Application.ExecutablePath);
			string iniFile = directoryName + "\\Settings.ini";
			List<string> categories = MainForm.GetCategories(iniFile);
			string category = "OneWireCommunication";
			List<string> keys = MainForm.GetKeys(iniFile, category);
			// The scan stops at the first OneWireMode key whatever its value, because both paths
			// break.
			foreach (string key in keys)
			{
				if (key == "OneWireMode")
				{
					string iniFileString = MainForm.GetIniFileString(iniFile, category, key, empty);
					if (iniFileString == "1")
					{
						this.bOneWireCommunication = true;
						break;
					}
					break;
				}
			}
			if (this.bOneWireCommunication)
			{
				string text = "";
				// For each known key the field is reset and then parsed. int.TryParse writes 0 on
				// failure, so an unparsable OneWireTimeout ends as 0, not 20, and keys missing
				// from the file leave their fields untouched.
				foreach (string key2 in keys)
				{
					if (key2 == "OneWireTimeout")
					{
						text = MainForm.GetIniFileString(iniFile, category, key2, empty);
						this.iOneWireTimeout = 20;
						int.TryParse(text, out this.iOneWireTimeout);
					}
					if (key2 == "ListPointersAddr")
					{
						text = MainForm.GetIniFileString(iniFile, category, key2, empty);
						this.iListPointersAddr = 0;
						int.TryParse(text, out this.iListPointersAddr);
					}
					if (key2 == "ListPointersCount")
					{
						text = MainForm.GetIniFileString(iniFile, category, key2, empty);
						this.iListPointersCount = 0;
						int.TryParse(text, out this.iListPointersCount);
					}
					if (key2 == "ListPanelsAddr")
					{
						text = MainForm.GetIniFileString(iniFile, category, key2, empty);
						this.iListPanelsAddr = 0;
						int.TryParse(text, out this.iListPanelsAddr);
					}
					if (key2 == "ListPanelsCount")
					{
						text = MainForm.GetIniFileString(iniFile, category, key2, empty);
						this.iListPanelsCount = 0;
						int.TryParse(text, out this.iListPanelsCount);
					}
					if (key2 == "IntFlashAddr")
					{
						text = MainForm.GetIniFileString(iniFile, category, key2, empty);
						this.iIntFlashAddr = 0;
						int.TryParse(text, out this.iIntFlashAddr);
					}
					if (key2 == "IntFlashSize")
					{
						text = MainForm.GetIniFileString(iniFile, category, key2, empty);
						this.iIntFlashSize = 0;
						int.TryParse(text, out this.iIntFlashSize);
					}
					if (key2 == "FlashSize")
					{
						text = MainForm.GetIniFileString(iniFile, category, key2, empty);
						this.iFlashSize = 0;
						int.TryParse(text, out this.iFlashSize);
					}
					if (key2 == "FontFlashAddr")
					{
						text = MainForm.GetIniFileString(iniFile, category, key2, empty);
						this.iFontFlashAddr = 0;
						int.TryParse(text, out this.iFontFlashAddr);
					}
					if (key2 == "FontTableAddr")
					{
						text = MainForm.GetIniFileString(iniFile, category, key2, empty);
						this.iFontTableAddr = 0;
						int.TryParse(text, out this.iFontTableAddr);
					}
					if (key2 == "FontTableCount")
					{
						text = MainForm.GetIniFileString(iniFile, category, key2, empty);
						this.iFontTableCount = 0;
						int.TryParse(text, out this.iFontTableCount);
					}
					if (key2 == "FontRAMAddr")
					{
						text = MainForm.GetIniFileString(iniFile, category, key2, empty);
						this.iFontRAMAddr = 0;
						int.TryParse(text, out this.iFontRAMAddr);
					}
					if (key2 == "ListTimersAddr")
					{
						text = MainForm.GetIniFileString(iniFile, category, key2, empty);
						this.iListTimersAddr = 0;
						int.TryParse(text, out this.iListTimersAddr);
					}
					if (key2 == "ListTimersCount")
					{
						text = MainForm.GetIniFileString(iniFile, category, key2, empty);
						this.iListTimersCount = 0;
						int.TryParse(text, out this.iListTimersCount);
					}
					if (key2 == "MaxPacketSize")
					{
						text = MainForm.GetIniFileString(iniFile, category, key2, empty);
						this.iPacketSize = 0;
						int.TryParse(text, out this.iPacketSize);
					}
					if (key2 == "LoadStatusRBR")
					{
						text = MainForm.GetIniFileString(iniFile, category, key2, empty);
						this.iLoadStatusRBR = 0;
						int.TryParse(text, out this.iLoadStatusRBR);
					}
				}
				// The saved display width and height are copied into these fields only in one-wire
				// mode.
				this.iOcitanaSirina = Settings.Default.SirinaDispleja;
				this.iOcitanaVisina = Settings.Default.VisinaDispleja;
			}
		}
		private void PodesiEnkoding()
		{
			// Code page 1252 is also the fallback that OdrediEnkodingFonta returns when a font
			// file carries no encoding.
			this.defaultEnkoding = Encoding.GetEncoding(1252);
		}
		/// <summary>
		/// Scrolls the selected timeline tab horizontally in 50-pixel steps. The position is
		/// tracked in iXScroll rather than read back from the panel. Scrolling left stops once the
		/// position is below 50, and scrolling right continues while the position is at most the
		/// panel width, so it can reach width + 50.
		/// </summary>
		private void MainForm_MouseWheel(object sender, MouseEventArgs e)
		{
			// Assumes the first control of every timeline tab is a FlowLayoutPanel; any other
			// control makes this cast throw.
			FlowLayoutPanel flowLayoutPanel = (FlowLayoutPanel)this.tabControlTimeline.TabPages[this.tabControlTimeline.SelectedIndex].Controls[0];
			if (e.Delta < 0)
			{
				if (this.iXScroll >= 50)
				{
					this.iXScroll -= 50;
					flowLayoutPanel.AutoScrollPosition = new Point(this.iXScroll, 0);
					return;
				}
			}
			else if (this.iXScroll <= flowLayoutPanel.Width)
			{
				this.iXScroll += 50;
				flowLayoutPanel.AutoScrollPosition = new Point(this.iXScroll, 0);
			}
		}
		/// <summary>
		/// Works out how a display-sized frame fits into the picture area of a DisplejObjekat. A
		/// new instance is created only to read its default picture size, width and margins. The
		/// results are a divisor or magnification, centring offsets and two flags.
		/// </summary>
		private void OdredjivanjeUvelicanjaZaPrikazAnimacijePrelaza()
		{
			DisplejObjekat displejObjekat = new DisplejObjekat();
			this.iSirinaSlikaDO = displejObjekat.Slika.Width;
			this.iVisinaSlikaDO = displejObjekat.Slika.Height;
			this.iSirinaDisplejObjekta = displejObjekat.Width;
			this.iMargineDisplejObjekta = displejObjekat.Margin.Left + displejObjekat.Margin.Right;
			// If either display dimension exceeds the picture, the frame is divided. For example,
			// a 128x32 display and a 64x48 picture give 128/64 = 2 and 0 for height, so the
			// divisor is 2. The frame becomes 128/3 = 42 by 32/3 = 10, centred at X = (64-42)/2 =
			// 11 and Y = (48-10)/2 = 19.
			if (this.iSirinaDispleja > this.iSirinaSlikaDO || this.iVisinaDispleja > this.iVisinaSlikaDO)
			{
				int num = 0;
				int num2 = 0;
				if (this.iSirinaDispleja > this.iSirinaSlikaDO)
				{
					num = this.iSirinaDispleja / this.iSirinaSlikaDO;
				}
				if (this.iVisinaDispleja > this.iVisinaSlikaDO)
				{
					num2 = this.iVisinaDispleja / this.iVisinaSlikaDO;
				}
				this.iDeliteljAnimacijePrelazi = Math.Max(num, num2);
				this.iPomerajX = (this.iSirinaSlikaDO - this.iSirinaDispleja / (this.iDeliteljAnimacijePrelazi + 1)) / 2;
				this.iPomerajY = (this.iVisinaSlikaDO - this.iVisinaDispleja / (this.iDeliteljAnimacijePrelazi + 1)) / 2;
				this.bIzmeniDimenzijeAnimacijePrelazi = true;
				this.bUmanji = true;
				return;
			}
			// Here both dimensions fit and at least one is smaller. For example, a 16x8 display in
			// a 64x48 picture gives 64/16-1 = 3 and 48/8-1 = 5, and the minimum is 3. The frame is
			// then scaled by 4 to 64x32, with offsets X = 0 and Y = (48-32)/2 = 8. If only one
			// dimension is smaller, the other stays 0, so the minimum is 0 and the frame is not
			// resized.
			if (this.iSirinaDispleja < this.iSirinaSlikaDO || this.iVisinaDispleja < this.iVisinaSlikaDO)
			{
				int num3 = 0;
				int num4 = 0;
				if (this.iSirinaDispleja < this.iSirinaSlikaDO)
				{
					num3 = this.iSirinaSlikaDO / this.iSirinaDispleja - 1;
				}
				if (this.iVisinaDispleja < this.iVisinaSlikaDO)
				{
					num4 = this.iVisinaSlikaDO / this.iVisinaDispleja - 1;
				}
				this.iDeliteljAnimacijePrelazi = Math.Min(num3, num4);
				this.iPomerajX = (this.iSirinaSlikaDO - this.iSirinaDispleja * (this.iDeliteljAnimacijePrelazi + 1)) / 2;
				this.iPomerajY = (this.iVisinaSlikaDO - this.iVisinaDispleja * (this.iDeliteljAnimacijePrelazi + 1)) / 2;
				if (this.iDeliteljAnimacijePrelazi > 0)
				{
					this.bIzmeniDimenzijeAnimacijePrelazi = true;
				}
				else
				{
					this.bIzmeniDimenzijeAnimacijePrelazi = false;
				}
				this.bUmanji = false;
				return;
			}
			// Reached only when the display exactly matches the picture size, so no scaling or
			// offset is applied.
			this.iPomerajX = 0;
			this.iPomerajY = 0;
			this.iDeliteljAnimacijePrelazi = 0;
			this.bIzmeniDimenzijeAnimacijePrelazi = false;
			this.bUmanji = false;
		}
		/// <summary>
		/// Sets the row width used for frame extraction and builds a BMP byte template for a 24-bit
		/// bitmap of the real display size. The memory stream is kept in a field together with its
		/// bytes.
		/// </summary>
		private void PripremiIzdvajanjeFrejmova()
		{
			if (this.tipdispleja == MainForm.TipDispleja.BW)
			{
				// BW rows are rounded up to a multiple of 32 pixels and the other types to a
				// multiple of 4, for example 100 becomes 128 for BW and stays 100 for Grayscale.
				// Any other type keeps the previous value.
				this.iBitmapSirinaIzdvajanjeFrejma = (int)(Math.Ceiling((double)this.iSirinaDispleja / 32.0) * 32.0);
			}
			else if (this.tipdispleja == MainForm.TipDispleja.Grayscale)
			{
				this.iBitmapSirinaIzdvajanjeFrejma = (int)(Math.Ceiling((double)this.iSirinaDispleja / 4.0) * 4.0);
			}
			else if (this.tipdispleja == MainForm.TipDispleja.RGB)
			{
				this.iBitmapSirinaIzdvajanjeFrejma = (int)(Math.Ceiling((double)this.iSirinaDispleja / 4.0) * 4.0);
			}
			this.FrameIzdvajanjeFrejma = new Bitmap(this.iSirinaDispleja, this.iVisinaDispleja, PixelFormat.Format24bppRgb);
			this.msIzdvajanjeFrejma = new MemoryStream();
			this.FrameIzdvajanjeFrejma.Save(this.msIzdvajanjeFrejma, ImageFormat.Bmp);
			this.buffIzdvajanjeFrejma = this.msIzdvajanjeFrejma.ToArray();
		}
		/// <summary>
		/// Builds a blank BMP file image in the bit depth matching the colour type: 1-bit for BW,
		/// 8-bit indexed for Grayscale and 24-bit for RGB. The stored bytes include headers and,
		/// for indexed formats, the palette.
		/// </summary>
		private void PripremiIzdvajanjeFrejmovaSaPromenomVelicine()
		{
			if (this.tipdispleja == MainForm.TipDispleja.BW)
			{
				Bitmap bitmap = new Bitmap(this.iSirinaDispleja, this.iVisinaDispleja, PixelFormat.Format1bppIndexed);
				MemoryStream memoryStream = new MemoryStream();
				bitmap.Save(memoryStream, ImageFormat.Bmp);
				this.buffIzdvajanjeFrejmaSaPromenomVelicine = memoryStream.ToArray();
				memoryStream.Dispose();
				return;
			}
			if (this.tipdispleja == MainForm.TipDispleja.Grayscale)
			{
				Bitmap bitmap2 = new Bitmap(this.iSirinaDispleja, this.iVisinaDispleja, PixelFormat.Format8bppIndexed);
				MemoryStream memoryStream2 = new MemoryStream();
				bitmap2.Save(memoryStream2, ImageFormat.Bmp);
				this.buffIzdvajanjeFrejmaSaPromenomVelicine = memoryStream2.ToArray();
				// The 8-bit palette starts at byte 54, after the 14-byte file header and the
				// 40-byte info header, and has 256 four-byte entries. Each entry gets blue = green
				// = red = i, a linear gray ramp, and the fourth reserved byte is left as saved.
				for (int i = 0; i < 256; i++)
				{
					this.buffIzdvajanjeFrejmaSaPromenomVelicine[54 + 4 * i] = (byte)i;
					this.buffIzdvajanjeFrejmaSaPromenomVelicine[54 + 4 * i + 1] = (byte)i;
					this.buffIzdvajanjeFrejmaSaPromenomVelicine[54 + 4 * i + 2] = (byte)i;
				}
				memoryStream2.Dispose();
				return;
			}
			if (this.tipdispleja == MainForm.TipDispleja.RGB)
			{
				Bitmap bitmap3 = new Bitmap(this.iSirinaDispleja, this.iVisinaDispleja, PixelFormat.Format24bppRgb);
				MemoryStream memoryStream3 = new MemoryStream();
				bitmap3.Save(memoryStream3, ImageFormat.Bmp);
				this.buffIzdvajanjeFrejmaSaPromenomVelicine = memoryStream3.ToArray();
				memoryStream3.Dispose();
			}
		}
		/// <summary>
		/// Refreshes everything that depends on resolution, in order: dimensions, preview scaling,
		/// BMP templates, media folders, the timeline and sequencer lists, the library contents,
		/// and finally the clipboard and both timeline panels.
		/// </summary>
		public void OsveziZaNovuRezoluciju()
		{
			this.iVisinaDispleja = Settings.Default.VisinaDispleja;
			this.iSirinaDispleja = Settings.Default.SirinaDispleja;
			this.iVisinaDisplejaSplitJedinica = Settings.Default.VisinaDisplejaSplitJedinica;
			this.iSirinaDisplejaSplitJedinica = Settings.Default.SirinaDisplejaSplitJedinica;
			this.OdredjivanjeUvelicanjaZaPrikazAnimacijePrelaza();
			this.PripremiIzdvajanjeFrejmova();
			this.PripremiIzdvajanjeFrejmovaSaPromenomVelicine();
			this.UcitajBiblioteku();
			this.flpLibrary.Controls.Clear();
			// Tabs are walked from the last one down to index 1, so RemoveAt never shifts a tab
			// that is still to be visited. Tab 0 is kept and only cleared below, and iBrojacListi
			// is decremented once per tab above 0.
			for (int i = this.tabControlTimeline.TabPages.Count - 1; i >= 1; i--)
			{
				FlowLayoutPanel flowLayoutPanel = (FlowLayoutPanel)this.tabControlTimeline.TabPages[i].Controls[0];
				flowLayoutPanel.Controls.Clear();
				if (!this.bSekvencerMod)
				{
					this.tabControlTimeline.TabPages.RemoveAt(i);
				}
				else if (!this.bNeBrisiSekvencerskeListe)
				{
					// In sequencer mode the timeline tabs are kept. A matching sequencer tab is
					// cleared when both tab controls have the same count, otherwise a sequencer
					// list is added.
					if (this.tabControlSekvencer.TabPages.Count == this.tabControlTimeline.TabPages.Count)
					{
						FlowLayoutPanel flowLayoutPanel2 = (FlowLayoutPanel)this.tabControlSekvencer.TabPages[i].Controls[0];
						flowLayoutPanel2.Controls.Clear();
					}
					else
					{
						this.DodajSekvencerListu();
					}
				}
				this.iBrojacListi--;
			}
			FlowLayoutPanel flowLayoutPanel3 = (FlowLayoutPanel)this.tabControlTimeline.TabPages[0].Controls[0];
			flowLayoutPanel3.Controls.Clear();
			if (this.bSekvencerMod && !this.bNeBrisiSekvencerskeListe)
			{
				FlowLayoutPanel flowLayoutPanel4 = (FlowLayoutPanel)this.tabControlSekvencer.TabPages[0].Controls[0];
				flowLayoutPanel4.Controls.Clear();
			}
			// The library is refilled in a fixed order, and fonts are loaded before their tiles
			// are built because UbaciFontoveuListu reads the lists that UcitajFontove fills.
			this.UbaciSlikeuListu();
			this.UbaciAnimacijeuListu();
			this.UbaciUgradjenePrelazeuListu();
			this.UbaciPrelazeuListu();
			this.UbaciTekstPaneleuListu();
			this.UcitajFontove();
			this.UbaciFontoveuListu();
			// Subprograms go last because IzbaciSekvencerPodprogrameIzListe removes them by taking
			// controls off the end of the panel.
			if (this.bSekvencerMod)
			{
				this.UbaciSekvencerPodprogrameUListu();
			}
			// Copied timeline items are dropped and the paste buffer is flagged, after the
			// resolution change.
			this.bPasteBufferPromenjenaRezolucija = true;
			this.CopyBufferTimeline.Clear();
			this.flpDisplejVremenskaLinija.Controls.Clear();
			this.flpSekvencerVremenskaLinija.Controls.Clear();
		}
		/// <summary>
		/// Returns the section names of the INI file. The buffer is pre-filled with spaces and
		/// split on the null character, which is what new char[1] holds. A name list ending in a
		/// double null, such as "A\0B\0\0" followed by padding, splits into A, B, an empty item and
		/// the padding, and RemoveRange drops those last two items.
		/// </summary>
		private static List<string> GetCategories(string iniFile)
		{
			string text = new string(' ', 65536);
			MainForm.GetPrivateProfileString(null, null, null, text, 65536, iniFile);
			List<string> list = new List<string>(text.Split(new char[1]));
			list.RemoveRange(list.Count - 2, 2);
			return list;
		}
		/// <summary>
		/// Same technique as GetCategories, but lists the key names of one section, with a 32 KB
		/// buffer.
		/// </summary>
		private static List<string> GetKeys(string iniFile, string category)
		{
			string text = new string(' ', 32768);
			MainForm.GetPrivateProfileString(category, null, null, text, 32768, iniFile);
			List<string> list = new List<string>(text.Split(new char[1]));
			list.RemoveRange(list.Count - 2, 2);
			return list;
		}
		/// <summary>
		/// Returns the text before the first null character. When the key is absent, the profile
		/// API supplies defaultValue, which the callers pass as "???".
		/// </summary>
		private static string GetIniFileString(string iniFile, string category, string key, string defaultValue)
		{
			string text = new string(' ', 1024);
			MainForm.GetPrivateProfileString(category, key, defaultValue, text, 1024, iniFile);
			char[] array = new char[1];
			return text.Split(array)[0];
		}
		/// <summary>
		/// Builds the media path as the executable folder, then the colour type, then WIDTHxHEIGHT,
		/// for example ...\BW\128x32. It loads the .bmp images and the .gif animations and wipes
		/// from its Images, Animations and Wipes subfolders, then runs the conversion steps.
		/// </summary>
		public void UcitajBiblioteku()
		{
			this.iVisinaDispleja = Settings.Default.VisinaDispleja;
			this.iSirinaDispleja = Settings.Default.SirinaDispleja;
			this.iVisinaDisplejaSplitJedinica = Settings.Default.VisinaDisplejaSplitJedinica;
			this.iSirinaDisplejaSplitJedinica = Settings.Default.SirinaDisplejaSplitJedinica;
			string tipDispleja = Settings.Default.TipDispleja;
			this.sPutanja = Path.GetDirectoryName(Application.ExecutablePath) + "\\" + tipDispleja + "\\" + this.iSirinaDispleja.ToString() + "x" + this.iVisinaDispleja.ToString();
			if (Directory.Exists(this.sPutanja))
			{
				string text = this.sPutanja + "\\Images\\";
				string text2 = this.sPutanja + "\\Animations\\";
				string text3 = this.sPutanja + "\\Wipes\\";
				this.iBrojSlika = 0;
				this.iBrojAnimacija = 0;
				this.iBrojPrelaza = 0;
				if (Directory.Exists(text))
				{
					DirectoryInfo directoryInfo = new DirectoryInfo(text);
					this.fajloviSlike = directoryInfo.GetFiles("*.bmp");
					// ProveriFajlove deletes badly named files and reports it, so the folder is
					// listed again before the counts are taken.
					if (this.ProveriFajlove(this.fajloviSlike))
					{
						this.fajloviSlike = directoryInfo.GetFiles("*.bmp");
					}
					this.iBrojSlika = this.fajloviSlike.Length;
				}
				else
				{
					// A missing subfolder is created, and its file array is set to null with the
					// count left at 0 for the conversion steps that follow.
					Directory.CreateDirectory(text);
					this.fajloviSlike = null;
				}
				if (Directory.Exists(text2))
				{
					DirectoryInfo directoryInfo2 = new DirectoryInfo(text2);
					this.fajloviAnimacije = directoryInfo2.GetFiles("*.gif");
					if (this.ProveriFajlove(this.fajloviAnimacije))
					{
						this.fajloviAnimacije = directoryInfo2.GetFiles("*.gif");
					}
					this.iBrojAnimacija = this.fajloviAnimacije.Length;
				}
				else
				{
					Directory.CreateDirectory(text2);
					this.fajloviAnimacije = null;
				}
				if (Directory.Exists(text3))
				{
					DirectoryInfo directoryInfo3 = new DirectoryInfo(text3);
					this.fajloviPrelazi = directoryInfo3.GetFiles("*.gif");
					if (this.ProveriFajlove(this.fajloviPrelazi))
					{
						this.fajloviPrelazi = directoryInfo3.GetFiles("*.gif");
					}
					this.iBrojPrelaza = this.fajloviPrelazi.Length;
				}
				else
				{
					Directory.CreateDirectory(text3);
					this.fajloviPrelazi = null;
				}
				this.KonvertujSlike();
				this.KonvertujAnimacije();
				this.KonvertujPrelaze();
			}
			else
			{
				// When the resolution folder itself is missing, the whole folder tree is created
				// empty, and the conversion steps still run with null arrays and zero counts.
				Directory.CreateDirectory(this.sPutanja);
				string path = this.sPutanja + "\\Images";
				string path2 = this.sPutanja + "\\Animations";
				string path3 = this.sPutanja + "\\Wipes";
				Directory.CreateDirectory(path);
				Directory.CreateDirectory(path2);
				Directory.CreateDirectory(path3);
				this.fajloviSlike = null;
				this.fajloviAnimacije = null;
				this.fajloviPrelazi = null;
				this.iBrojSlika = 0;
				this.iBrojAnimacija = 0;
				this.iBrojPrelaza = 0;
				this.KonvertujSlike();
				this.KonvertujAnimacije();
				this.KonvertujPrelaze();
			}
			this.PromeniBojuPikselaiOblikAnimacijePrelazi();
		}
		/// <summary>
		/// Deletes any file whose name is shorter than 8 characters or does not start with three
		/// characters that int.TryParse accepts. It returns true if anything was deleted. For
		/// example, "001sun.bmp" is kept, while "001.bmp" (7 characters) and "abcd.gif" are
		/// deleted.
		/// </summary>
		private bool ProveriFajlove(FileInfo[] fajlovi)
		{
			bool result = false;
			for (int i = 0; i < fajlovi.Length; i++)
			{
				if (fajlovi[i].Name.Length < 8)
				{
					File.Delete(fajlovi[i].FullName);
					result = true;
				}
				else
				{
					int num = 0;
					bool flag = int.TryParse(fajlovi[i].Name.Substring(0, 3), out num);
					if (!flag)
					{
						File.Delete(fajlovi[i].FullName);
						result = true;
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Adds the single text tile, using image 1 of ilSlike and the name in sTextName. The same
		/// handlers are attached to the tile and to its Slika and Labela children, so clicking,
		/// dragging or dropping anywhere on the tile reaches the same code.
		/// </summary>
		public void UbaciTekstPaneleuListu()
		{
			this.iBrojTekstova = 1;
			LibraryObjekat libraryObjekat = new LibraryObjekat();
			libraryObjekat.Name = "Tekst";
			libraryObjekat.Slika.BackgroundImage = this.ilSlike.Images[1];
			libraryObjekat.Labela.Text = this.sTextName;
			libraryObjekat.form1 = this;
			libraryObjekat.BackColor = Color.White;
			libraryObjekat.MouseClick += new MouseEventHandler(this.sil_MouseClick);
			libraryObjekat.Slika.MouseClick += new MouseEventHandler(this.sil_MouseClick);
			libraryObjekat.Labela.MouseClick += new MouseEventHandler(this.sil_MouseClick);
			libraryObjekat.MouseMove += new MouseEventHandler(this.sil_MouseMove);
			libraryObjekat.Slika.MouseMove += new MouseEventHandler(this.sil_MouseMove);
			libraryObjekat.Labela.MouseMove += new MouseEventHandler(this.sil_MouseMove);
			libraryObjekat.MouseDoubleClick += new MouseEventHandler(this.sil_MouseDoubleClick);
			libraryObjekat.Slika.MouseDoubleClick += new MouseEventHandler(this.sil_MouseDoubleClick);
			libraryObjekat.Labela.MouseDoubleClick += new MouseEventHandler(this.sil_MouseDoubleClick);
			libraryObjekat.AllowDrop = true;
			libraryObjekat.DragEnter += new DragEventHandler(this.sil_DragEnter);
			libraryObjekat.Slika.DragEnter += new DragEventHandler(this.sil_DragEnter);
			libraryObjekat.Labela.DragEnter += new DragEventHandler(this.sil_DragEnter);
			libraryObjekat.DragDrop += new DragEventHandler(this.sil_DragDrop);
			libraryObjekat.Slika.DragDrop += new DragEventHandler(this.sil_DragDrop);
			libraryObjekat.Labela.DragDrop += new DragEventHandler(this.sil_DragDrop);
			libraryObjekat.ContextMenuStrip = this.cmsLibrary;
			libraryObjekat.TipElementa = "Tekst";
			libraryObjekat.TipTeksta = "Tekst";
			this.flpLibrary.Controls.Add(libraryObjekat);
		}
		/// <summary>
		/// Removes iBrojPodprograma controls from the end of the library panel. This assumes the
		/// subprogram tiles were the last ones added and that iBrojPodprograma has not changed
		/// since.
		/// </summary>
		public void IzbaciSekvencerPodprogrameIzListe()
		{
			for (int i = 0; i < this.iBrojPodprograma; i++)
			{
				this.flpLibrary.Controls.RemoveAt(this.flpLibrary.Controls.Count - 1);
			}
		}
		/// <summary>
		/// Adds one tile per sequencer subprogram, using image 6, with IndeksMedija and Podprogram
		/// both set to the list index.
		/// </summary>
		public void UbaciSekvencerPodprogrameUListu()
		{
			for (int i = 0; i < this.iBrojPodprograma; i++)
			{
				LibraryObjekat libraryObjekat = new LibraryObjekat();
				libraryObjekat.Name = this.listaPodprogrami[i].Ime;
				libraryObjekat.Slika.BackgroundImage = this.ilSlike.Images[6];
				libraryObjekat.Labela.Text = this.listaPodprogrami[i].Ime;
				libraryObjekat.form1 = this;
				libraryObjekat.BackColor = Color.White;
				libraryObjekat.MouseClick += new MouseEventHandler(this.sil_MouseClick);
				libraryObjekat.Slika.MouseClick += new MouseEventHandler(this.sil_MouseClick);
				libraryObjekat.Labela.MouseClick += new MouseEventHandler(this.sil_MouseClick);
				libraryObjekat.MouseMove += new MouseEventHandler(this.sil_MouseMove);
				libraryObjekat.Slika.MouseMove += new MouseEventHandler(this.sil_MouseMove);
				libraryObjekat.Labela.MouseMove += new MouseEventHandler(this.sil_MouseMove);
				libraryObjekat.MouseDoubleClick += new MouseEventHandler(this.sil_MouseDoubleClick);
				libraryObjekat.Slika.MouseDoubleClick += new MouseEventHandler(this.sil_MouseDoubleClick);
				libraryObjekat.Labela.MouseDoubleClick += new MouseEventHandler(this.sil_MouseDoubleClick);
				libraryObjekat.AllowDrop = true;
				libraryObjekat.DragEnter += new DragEventHandler(this.sil_DragEnter);
				libraryObjekat.Slika.DragEnter += new DragEventHandler(this.sil_DragEnter);
				libraryObjekat.Labela.DragEnter += new DragEventHandler(this.sil_DragEnter);
				libraryObjekat.DragDrop += new DragEventHandler(this.sil_DragDrop);
				libraryObjekat.Slika.DragDrop += new DragEventHandler(this.sil_DragDrop);
				libraryObjekat.Labela.DragDrop += new DragEventHandler(this.sil_DragDrop);
				libraryObjekat.ContextMenuStrip = this.cmsLibrary;
				libraryObjekat.TipElementa = "SekvencerEfekat";
				libraryObjekat.IndeksMedija = i;
				SekvencerPodprogramParametri sekvencerPodprogramParametri = new SekvencerPodprogramParametri();
				sekvencerPodprogramParametri.BrojParametara = this.listaPodprogrami[i].BrojParametara;
				sekvencerPodprogramParametri.Podprogram = i;
				sekvencerPodprogramParametri.Parametri = new int[this.iMaksimalniBrojParametaraSekvencera];
				// Copies exactly iMaksimalniBrojParametaraSekvencera values, so each
				// ParametarVrednosti array must be at least that long. Any negative value is
				// stored as -1.
				for (int j = 0; j < this.iMaksimalniBrojParametaraSekvencera; j++)
				{
					if (this.listaPodprogrami[i].ParametarVrednosti[j] >= 0)
					{
						sekvencerPodprogramParametri.Parametri[j] = this.listaPodprogrami[i].ParametarVrednosti[j];
					}
					else
					{
						sekvencerPodprogramParametri.Parametri[j] = -1;
					}
				}
				libraryObjekat.Sep = sekvencerPodprogramParametri;
				this.flpLibrary.Controls.Add(libraryObjekat);
			}
		}
		/// <summary>
		/// Lists the *.dnt files in the Fonts folder and fills sFontovi and iFontEncodings so that
		/// entry i of each matches fajloviFontovi[i]. GetFiles throws if the folder does not exist.
		/// </summary>
		public void UcitajFontove()
		{
			this.sFontovi.Clear();
			this.iFontEncodings.Clear();
			this.sPutanjaFontovi = Path.GetDirectoryName(Application.ExecutablePath) + "\\Fonts\\";
			DirectoryInfo directoryInfo = new DirectoryInfo(this.sPutanjaFontovi);
			this.fajloviFontovi = directoryInfo.GetFiles("*.dnt");
			this.iBrojFontova = this.fajloviFontovi.Length;
			for (int i = 0; i < this.iBrojFontova; i++)
			{
				this.sFontovi.Add(this.fajloviFontovi[i].Name);
				this.iFontEncodings.Add(this.OdrediEnkodingFonta(this.fajloviFontovi[i].FullName));
			}
		}
		/// <summary>
		/// Reads the whole file and returns its first byte; a zero-length file makes the index
		/// throw.
		/// </summary>
		public int OdrediSirinuFonta(string sFile)
		{
			int result = 0;
			FileStream fileStream = new FileStream(sFile, FileMode.Open, FileAccess.Read);
			byte[] array = new byte[fileStream.Length];
			fileStream.Read(array, 0, array.Length);
			result = (int)array[0];
			fileStream.Close();
			return result;
		}
		/// <summary>
		/// Returns true if any tile in flpFonts has a font whose first byte is above 8 and not 128.
		/// Each check opens and reads the whole font file again.
		/// </summary>
		public bool PostojiSirokiFont()
		{
			bool result = false;
			for (int i = 0; i < this.flpFonts.Controls.Count; i++)
			{
				DisplejObjekat displejObjekat = (DisplejObjekat)this.flpFonts.Controls[i];
				int num = this.OdrediSirinuFonta(this.sPutanjaFontovi + displejObjekat.FontFile);
				if (num > 8 && num != 128)
				{
					result = true;
				}
			}
			return result;
		}
		/// <summary>
		/// Reads the first two header bytes, computes a bytes-per-row value and compares the file
		/// length with the size that layout predicts. Only on an exact match are the last two bytes
		/// read as a big-endian code page; otherwise 1252 is returned. Files shorter than two bytes
		/// make the index throw.
		/// </summary>
		public int OdrediEnkodingFonta(string sFile)
		{
			int result = 1252;
			FileStream fileStream = new FileStream(sFile, FileMode.Open, FileAccess.Read);
			byte[] array = new byte[fileStream.Length];
			fileStream.Read(array, 0, array.Length);
			int num = (int)array[0];
			int num2 = (int)array[1];
			int num3 = 1;
			// For a first byte of 1 to 127, bytes per row is (num-1)/8+1, for example 8 gives 1
			// and 12 gives 2. With num2 = 16 and one byte per row the expected length is 2 +
			// 224*16 + 2 = 3588. If the last bytes are 4 and 227, the result is 4*256 + 227 =
			// 1251.
			if (num > 0 && num < 128)
			{
				num3 = (num - 1) / 8 + 1;
				if (array.Length == 2 + 224 * num2 * num3 + 2)
				{
					result = (int)(array[array.Length - 2] * 256 + array[array.Length - 1]);
				}
			}
			else
			{
				// A first byte of 128 or more gives num - 127 bytes per row, for example 130 gives
				// 3. A first byte of 0 keeps 1. This layout expects one more 224-byte block than
				// the one above.
				if (num >= 128)
				{
					num3 = num - 128 + 1;
				}
				if (array.Length == 2 + 224 * (num2 * num3 + 1) + 2)
				{
					result = (int)(array[array.Length - 2] * 256 + array[array.Length - 1]);
				}
			}
			fileStream.Close();
			return result;
		}
		/// <summary>
		/// Builds one tile per loaded font, so UcitajFontove must run first. The label drops the
		/// first three and last four characters of the file name, so "012Arial.dnt" shows as
		/// "Arial", and names shorter than 7 characters make Substring throw.
		/// </summary>
		public void UbaciFontoveuListu()
		{
			for (int i = 0; i < this.iBrojFontova; i++)
			{
				LibraryObjekat libraryObjekat = new LibraryObjekat();
				libraryObjekat.Name = "Font" + i.ToString();
				libraryObjekat.Slika.Image = this.ilSlike.Images[0];
				libraryObjekat.Labela.Text = this.fajloviFontovi[i].Name.Substring(3, this.fajloviFontovi[i].Name.Length - 7);
				libraryObjekat.FontFile = this.fajloviFontovi[i].Name;
				libraryObjekat.FontEncoding = this.iFontEncodings[i];
				libraryObjekat.form1 = this;
				libraryObjekat.BackColor = Color.White;
				libraryObjekat.MouseClick += new MouseEventHandler(this.sil_MouseClick);
				libraryObjekat.Slika.MouseClick += new MouseEventHandler(this.sil_MouseClick);
				libraryObjekat.Labela.MouseClick += new MouseEventHandler(this.sil_MouseClick);
				libraryObjekat.MouseMove += new MouseEventHandler(this.sil_MouseMove);
				libraryObjekat.Slika.MouseMove += new MouseEventHandler(this.sil_MouseMove);
				libraryObjekat.Labela.MouseMove += new MouseEventHandler(this.sil_MouseMove);
				libraryObjekat.MouseDoubleClick += new MouseEventHandler(this.sil_MouseDoubleClick);
				libraryObjekat.Slika.MouseDoubleClick += new MouseEventHandler(this.sil_MouseDoubleClick);
				libraryObjekat.Labela.MouseDoubleClick += new MouseEventHandler(this.sil_MouseDoubleClick);
				libraryObjekat.AllowDrop = true;
				libraryObjekat.DragEnter += new DragEventHandler(this.sil_DragEnter);
				libraryObjekat.Slika.DragEnter += new DragEventHandler(this.sil_DragEnter);
				libraryObjekat.Labela.DragEnter += new DragEventHandler(this.sil_DragEnter);
				libraryObjekat.DragDrop += new DragEventHandler(this.sil_DragDrop);
				libraryObjekat.Slika.DragDrop += new DragEventHandler(this.sil_DragDrop);
				libraryObjekat.Labela.DragDrop += new DragEventHandler(this.sil_DragDrop);
				libraryObjekat.ContextMenuStrip = this.cmsLibrary;
				libraryObjekat.TipElementa = "Font";
				this.flpLibrary.Controls.Add(libraryObjekat);
			}
		}
	}
}
