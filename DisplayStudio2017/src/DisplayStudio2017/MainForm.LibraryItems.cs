/*
 * Fills the flpLibrary flow panel with library entries and decodes the font and picture files
 * behind them. The entries cover dynamic panels, a text item, sequencer subprograms, fonts and
 * images. Every entry is a LibraryObjekat wired to the same sil_* mouse and drag handlers and the
 * cmsLibrary menu, and tagged through TipElementa. Fonts take two steps: UcitajFontove reads the
 * order.txt list, strips each file with DMVFile.removeFAT, writes a .dnt copy and records its code
 * page, then UbaciFontoveuListu turns those lists into entries. Images likewise need
 * KonvertujSlike to fill ListaSlika before UbaciSlikeuListu reads it. The decoders copy each
 * picture into a 24-bit bitmap and, depending on display type, bKrst and BojaPiksela, recolour lit
 * pixels and mask a cross shape.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using LORSATRO;
using System.Linq;
using System.Drawing.Imaging;

namespace DisplayStudio2017
{
	public partial class MainForm : Form
	{
		/// <summary>
		/// Builds entries for the RAM and Code dynamic panels. Both carry Name and TipElementa
		/// "DynamicPanel", so only the label text tells them apart.
		/// </summary>
		public void UbaciDinamickePaneleUListu()
		{
			iBrojPanela = 2;
            LibraryObjekat panel1 = new LibraryObjekat();
            panel1.Name = "DynamicPanel";
            panel1.Slika.BackgroundImage = ilSlike.Images[1];
            panel1.Labela.Text = "RAM panel";
            panel1.form1 = this;
            panel1.BackColor = System.Drawing.Color.White;
            // Each handler is attached to the entry, its Slika and its Labela alike, because a
            // WinForms mouse event goes to the child control under the pointer. Without the child
            // subscriptions, a click on the picture or caption would not reach sil_MouseClick.
            panel1.MouseClick += new MouseEventHandler(sil_MouseClick);
            panel1.Slika.MouseClick += new MouseEventHandler(sil_MouseClick);
            panel1.Labela.MouseClick += new MouseEventHandler(sil_MouseClick);
            panel1.MouseMove += new MouseEventHandler(sil_MouseMove);
            panel1.Slika.MouseMove += new MouseEventHandler(sil_MouseMove);
            panel1.Labela.MouseMove += new MouseEventHandler(sil_MouseMove);
            panel1.MouseDoubleClick += new MouseEventHandler(sil_MouseDoubleClick);
            panel1.Slika.MouseDoubleClick += new MouseEventHandler(sil_MouseDoubleClick);
            panel1.Labela.MouseDoubleClick += new MouseEventHandler(sil_MouseDoubleClick);
            // AllowDrop lets the entry raise DragEnter and DragDrop, which sil_DragEnter and
            // sil_DragDrop handle.
            panel1.AllowDrop = true;
            panel1.DragEnter += new DragEventHandler(sil_DragEnter);
            panel1.Slika.DragEnter += new DragEventHandler(sil_DragEnter);
            panel1.Labela.DragEnter += new DragEventHandler(sil_DragEnter);
            panel1.DragDrop += new DragEventHandler(sil_DragDrop);
            panel1.Slika.DragDrop += new DragEventHandler(sil_DragDrop);
            panel1.Labela.DragDrop += new DragEventHandler(sil_DragDrop);
            panel1.ContextMenuStrip = cmsLibrary;

            // TipElementa is the tag other code reads to tell entry kinds apart;
            // UbaciFontoveuListu, for one, finds its earlier entries by the value "Font".
            panel1.TipElementa = "DynamicPanel";




            LibraryObjekat panel2 = new LibraryObjekat();
            panel2.Name = "DynamicPanel";
            panel2.Slika.BackgroundImage = ilSlike.Images[1];
            panel2.Labela.Text = "Code panel";
            panel2.form1 = this;
            panel2.BackColor = System.Drawing.Color.White;
            panel2.MouseClick += new MouseEventHandler(sil_MouseClick);
            panel2.Slika.MouseClick += new MouseEventHandler(sil_MouseClick);
            panel2.Labela.MouseClick += new MouseEventHandler(sil_MouseClick);
            panel2.MouseMove += new MouseEventHandler(sil_MouseMove);
            panel2.Slika.MouseMove += new MouseEventHandler(sil_MouseMove);
            panel2.Labela.MouseMove += new MouseEventHandler(sil_MouseMove);
            panel2.MouseDoubleClick += new MouseEventHandler(sil_MouseDoubleClick);
            panel2.Slika.MouseDoubleClick += new MouseEventHandler(sil_MouseDoubleClick);
            panel2.Labela.MouseDoubleClick += new MouseEventHandler(sil_MouseDoubleClick);
            panel2.AllowDrop = true;
            panel2.DragEnter += new DragEventHandler(sil_DragEnter);
            panel2.Slika.DragEnter += new DragEventHandler(sil_DragEnter);
            panel2.Labela.DragEnter += new DragEventHandler(sil_DragEnter);
            panel2.DragDrop += new DragEventHandler(sil_DragDrop);
            panel2.Slika.DragDrop += new DragEventHandler(sil_DragDrop);
            panel2.Labela.DragDrop += new DragEventHandler(sil_DragDrop);
            panel2.ContextMenuStrip = cmsLibrary;

            panel2.TipElementa = "DynamicPanel";

            // A FlowLayoutPanel lays its controls out in the order they are added, so the order in
            // which the Ubaci methods are called sets the library's layout.
            flpLibrary.Controls.Add(panel2);
		}

		/// <summary>
		/// Adds the single text entry, marked "Tekst" both as element kind and as text kind.
		/// </summary>
		public void UbaciTekstPaneleuListu()
		{
			iBrojTekstova = 1;

			LibraryObjekat tekst = new LibraryObjekat();
			tekst.Name = "Tekst";
			tekst.Slika.BackgroundImage = ilSlike.Images[1];
			// The caption is the value of sTextName at the time of the call; a later change to
			// sTextName does not relabel this entry.
			tekst.Labela.Text = sTextName;
			tekst.form1 = this;
            tekst.BackColor = System.Drawing.Color.White;
            tekst.MouseClick += new MouseEventHandler(sil_MouseClick);
			tekst.Slika.MouseClick += new MouseEventHandler(sil_MouseClick);
			tekst.Labela.MouseClick += new MouseEventHandler(sil_MouseClick);
			tekst.MouseMove += new MouseEventHandler(sil_MouseMove);
			tekst.Slika.MouseMove += new MouseEventHandler(sil_MouseMove);
			tekst.Labela.MouseMove += new MouseEventHandler(sil_MouseMove);
			tekst.MouseDoubleClick += new MouseEventHandler(sil_MouseDoubleClick);
			tekst.Slika.MouseDoubleClick += new MouseEventHandler(sil_MouseDoubleClick);
			tekst.Labela.MouseDoubleClick += new MouseEventHandler(sil_MouseDoubleClick);
			tekst.AllowDrop = true;
			tekst.DragEnter += new DragEventHandler(sil_DragEnter);
			tekst.Slika.DragEnter += new DragEventHandler(sil_DragEnter);
			tekst.Labela.DragEnter += new DragEventHandler(sil_DragEnter);
			tekst.DragDrop += new DragEventHandler(sil_DragDrop);
			tekst.Slika.DragDrop += new DragEventHandler(sil_DragDrop);
			tekst.Labela.DragDrop += new DragEventHandler(sil_DragDrop);
            tekst.ContextMenuStrip = cmsLibrary;

			tekst.TipElementa = "Tekst";
			tekst.TipTeksta = "Tekst"; 

			flpLibrary.Controls.Add(tekst);
		}

        /// <summary>
        /// Removes iBrojPodprograma controls from the end of flpLibrary. This relies on the
        /// subprogram entries being the last controls and on iBrojPodprograma still holding the
        /// count they were added with; if other entries were added after them, those would be
        /// removed instead.
        /// </summary>
        public void IzbaciSekvencerPodprogrameIzListe()
        {
            for (int i = 0; i < iBrojPodprograma; i++)
            {
                // Each pass removes the current last index, so with iBrojPodprograma 3 and 10
                // controls it removes indices 9, 8 and 7.
                flpLibrary.Controls.RemoveAt(flpLibrary.Controls.Count-1);
            }
        }
        /// <summary>
        /// Appends one entry per subprogram in listaPodprogrami, using image 6 of ilSlike. Each
        /// entry gets a SekvencerPodprogramParametri holding the subprogram's index and a copy of
        /// its parameter values. listaPodprogrami must hold at least iBrojPodprograma items.
        /// </summary>
        public void UbaciSekvencerPodprogrameUListu()
        {
			for (int i = 0; i < iBrojPodprograma; i++)
			{
				LibraryObjekat efekat = new LibraryObjekat();
				efekat.Name = listaPodprogrami[i].Ime;
				efekat.Slika.BackgroundImage = ilSlike.Images[6];
				efekat.Labela.Text = listaPodprogrami[i].Ime;
				efekat.form1 = this;
                efekat.BackColor = System.Drawing.Color.White;
                efekat.MouseClick += new MouseEventHandler(sil_MouseClick);
				efekat.Slika.MouseClick += new MouseEventHandler(sil_MouseClick);
				efekat.Labela.MouseClick += new MouseEventHandler(sil_MouseClick);
				efekat.MouseMove += new MouseEventHandler(sil_MouseMove);
				efekat.Slika.MouseMove += new MouseEventHandler(sil_MouseMove);
				efekat.Labela.MouseMove += new MouseEventHandler(sil_MouseMove);
				efekat.MouseDoubleClick += new MouseEventHandler(sil_MouseDoubleClick);
				efekat.Slika.MouseDoubleClick += new MouseEventHandler(sil_MouseDoubleClick);
				efekat.Labela.MouseDoubleClick += new MouseEventHandler(sil_MouseDoubleClick);
				efekat.AllowDrop = true;
				efekat.DragEnter += new DragEventHandler(sil_DragEnter);
				efekat.Slika.DragEnter += new DragEventHandler(sil_DragEnter);
				efekat.Labela.DragEnter += new DragEventHandler(sil_DragEnter);
				efekat.DragDrop += new DragEventHandler(sil_DragDrop);
				efekat.Slika.DragDrop += new DragEventHandler(sil_DragDrop);
				efekat.Labela.DragDrop += new DragEventHandler(sil_DragDrop);
                efekat.ContextMenuStrip = cmsLibrary;

				efekat.TipElementa = "SekvencerEfekat";
				// IndeksMedija here and Podprogram below both store the position i in
				// listaPodprogrami, so reordering that list after this call leaves entries
				// pointing at other subprograms.
				efekat.IndeksMedija = i;

                SekvencerPodprogramParametri s = new SekvencerPodprogramParametri();
                s.BrojParametara = listaPodprogrami[i].BrojParametara;
                s.Podprogram = i;
                // Parametri always has iMaksimalniBrojParametaraSekvencera slots, whatever
                // BrojParametara says. Each subprogram's ParametarVrednosti needs at least that
                // many items, or the indexing below throws.
                s.Parametri = new int[iMaksimalniBrojParametaraSekvencera];
                for (int j = 0; j < iMaksimalniBrojParametaraSekvencera; j++)
                {
                    // Any negative value is stored as -1, so values {5, -3, 0} become {5, -1, 0};
                    // zero and positive values are copied unchanged.
                    if (listaPodprogrami[i].ParametarVrednosti[j] >= 0)
                    {
                        s.Parametri[j] = listaPodprogrami[i].ParametarVrednosti[j];
                    }
                    else
                    {
                        s.Parametri[j] = -1;
                    }
                }
                
                // Parametri is a new array, so editing it through the entry does not change
                // ParametarVrednosti in listaPodprogrami.
                efekat.Sep = s;
				flpLibrary.Controls.Add(efekat);
			}
		}

        /// <summary>
        /// Rebuilds the font lists from order.txt in the 4 FONT folder. Each line names a font file
        /// in that folder, and the line order sets the index shared by fajloviFontovi, sFontovi,
        /// iFontEncodings and iFontEncodingsFlpFonts.
        /// </summary>
        public void UcitajFontove()
        {
            // The lists are cleared first so that a reload does not append after the previous
            // fonts and shift every index.
            sFontovi.Clear();
            iFontEncodings.Clear();
            iFontEncodingsFlpFonts.Clear();

            sPutanjaFontoviLegacy = Utils.DATA_FOLDER + "\\Fonts";
            sPutanjaFontovi = Utils.DATA_FOLDER + "\\Data\\4 FONT";
            // Both folders are created if they are missing, so the legacy writes below have a
            // target folder.
            if (!Directory.Exists(sPutanjaFontovi)) Directory.CreateDirectory(sPutanjaFontovi);
            if (!Directory.Exists(sPutanjaFontoviLegacy)) Directory.CreateDirectory(sPutanjaFontoviLegacy);

            string[] sOrder = null;
            if (File.Exists(sPutanjaFontovi + "\\order.txt"))
            {
                sOrder = File.ReadAllLines(sPutanjaFontovi + "\\order.txt");
                var tmpFonts = new List<FileInfo>();
                foreach (string line in sOrder)
                {
                    // Path.Combine joins each line to the folder, so order.txt holds bare file
                    // names. A rooted path in a line would replace the folder, as Path.Combine
                    // does with rooted second arguments.
                    tmpFonts.Add(new FileInfo(Path.Combine(sPutanjaFontovi, line)));
                }
                fajloviFontovi = tmpFonts.ToArray();
                iBrojFontova = fajloviFontovi.Length;
            }
            else
            {
                // Without order.txt no fonts are read. fajloviFontovi keeps its old value, but the
                // loops here and in UbaciFontoveuListu stop at an iBrojFontova of 0.
                iBrojFontova = 0;
            }

            for (int i = 0; i < iBrojFontova; i++)
            {
                // The legacy copy keeps the listed file's base name with a .dnt extension. It is
                // written again each time, so it follows the font as the editor saves it.
                var sFontFileName = Path.GetFileNameWithoutExtension(fajloviFontovi[i].FullName) + ".dnt";
                var sFontFileNameLegacy = Path.Combine(sPutanjaFontoviLegacy, sFontFileName);
                var scriptCode = new byte[0];
                // removeFAT returns the font bytes without their FAT part and puts script bytes
                // into scriptCode, which this loop does not use. A listed file that does not exist
                // makes File.ReadAllBytes throw, which ends the load.
                var fontCode = DMVFile.removeFAT(File.ReadAllBytes(fajloviFontovi[i].FullName), out scriptCode);
                File.WriteAllBytes(sFontFileNameLegacy, fontCode);
                // sFontovi holds the .dnt name, not the listed one; UbaciFontoveuListu relies on
                // both names sharing the part before the first dot.
                sFontovi.Add(sFontFileName);
                // OdrediEnkodingFonta reads the written .dnt copy, so its exact-length checks see
                // the bytes without the FAT part. Both encoding lists receive the same value.
                iFontEncodings.Add(OdrediEnkodingFonta(sFontFileNameLegacy));
                iFontEncodingsFlpFonts.Add(OdrediEnkodingFonta(sFontFileNameLegacy));
            }

        }
        /// <summary>
        /// Returns the first byte of the file as the width, reading the whole file to get it. An
        /// empty file makes bajti[0] throw IndexOutOfRangeException.
        /// </summary>
        public int OdrediSirinuFonta(string sFile)
        {
            int sirina = 0;
            var br = new FileStream(sFile, FileMode.Open, FileAccess.Read);
            var bajti = new byte[br.Length];
            br.Read(bajti, 0, bajti.Length);
            sirina= bajti[0];
            br.Close();
            return sirina;
		}
        /// <summary>
        /// Reads the same first byte, but from the data left after DMVFile.removePrefixAndSuffix
        /// strips the file.
        /// </summary>
        public int OdrediSirinuFontaNoviTip(string sFile)
        {
            int sirina = 0;
			var bajti = DMVFile.removePrefixAndSuffix(File.ReadAllBytes(sFile));
            sirina = bajti[0];
            return sirina;
		}
		/// <summary>
		/// Finds a font's code page from the two bytes just past its glyph data. It returns 1252
		/// when the file length does not match the layout described by header bytes 0 (width) and 1
		/// (height). It is static and reads only the file it is given.
		/// </summary>
		public static int OdrediEnkodingFonta(string sFile)
		{
			int iEncoding = 1252;
			var br = new FileStream(sFile, FileMode.Open, FileAccess.Read);
			var bajti = new byte[br.Length];
			br.Read(bajti, 0, bajti.Length);
			int sirina = bajti[0];
            int visina = bajti[1];

            int i = 1;
			// A width from 1 to 127 selects the fixed-width layout; 0 and any value from 128 up
			// take the other branch.
			if (sirina > 0 & sirina < 128)
			{
				//simetricni font
				i = (sirina - 1) / 8 + 1;
				// A fixed-width font has a 2-byte header, 224 glyphs of visina rows each i bytes
				// wide, and a 2-byte big-endian code-page trailer, which the library's import
				// follows with a 2-byte size. For width 10 and height 16, i is 2 and the length is
				// 2+224*16*2+2 = 7172, or 7174 with the size. Any other length keeps the default
				// 1252.
				int iKraj = 2 + 224 * visina * i;
				if (bajti.Length == iKraj + 2 || bajti.Length == iKraj + 4)
				{
					// The two bytes after the glyphs hold the encoding high byte first, so 0x04
					// 0xE4 gives 1252.
					iEncoding = bajti[iKraj] * 256 + bajti[iKraj + 1];
				}
			}
			else
			{
                // A width of 128 or more gives i = width - 127 bytes per row, so 128 gives 1 and
                // 130 gives 3. A width of 0 keeps i at 1.
                if (!(sirina < 128))
                {
					i = sirina - 128 + 1;
				}
				// This layout has one byte per glyph more than visina rows of i bytes. For width
				// 129 and height 16, i is 2 and iKraj is 2+224*(16*2+1) = 7394, so only file
				// lengths of 7396 or 7398 yield a stored encoding.
				int iKraj = 2 + 224 * (visina * i + 1);
				if (bajti.Length == iKraj + 2 || bajti.Length == iKraj + 4)
				{
					// As in the fixed-width case, the high byte comes first.
					iEncoding = bajti[iKraj] * 256 + bajti[iKraj + 1];
				}

			}
			br.Close();
			return iEncoding;

		}

		/// <summary>
		/// Turns the lists filled by UcitajFontove into library entries, so it must run after that
		/// method. It reads the first iBrojFontova items of sFontovi, fajloviFontovi and
		/// iFontEncodings at the same index.
		/// </summary>
		public void UbaciFontoveuListu()
		{
            // Fonts listed before give way to the ones just read, so a reload lists each font once.
            foreach (LibraryObjekat stari in flpLibrary.Controls.OfType<LibraryObjekat>().Where(lo => lo.TipElementa == "Font").ToList())
                flpLibrary.Controls.Remove(stari);
            for (int i = 0; i < iBrojFontova; i++)
            {
                LibraryObjekat font = new LibraryObjekat();
                font.Name = "Font" + i.ToString();
                font.Slika.Image = ilSlike.Images[0];
                // The caption cuts the .dnt name at the first dot of the listed file name:
                // "big.fnt" gives index 3 and caption "big". For "a.b.fnt" the copy is "a.b.dnt"
                // and the caption is "a". A listed name without a dot gives -1, and Substring
                // throws.
                font.Labela.Text = sFontovi[i].Substring(0, fajloviFontovi[i].Name.IndexOf("."));
                // FontFile keeps the listed file's own name, not the .dnt copy's, while
                // FontEncoding comes from the copy.
                font.FontFile = fajloviFontovi[i].Name;
                font.FontEncoding = iFontEncodings[i];
                font.form1 = this;
                font.BackColor = System.Drawing.Color.White;
                font.MouseClick += new MouseEventHandler(sil_MouseClick);
                font.Slika.MouseClick += new MouseEventHandler(sil_MouseClick);
                font.Labela.MouseClick += new MouseEventHandler(sil_MouseClick);
                font.MouseMove += new MouseEventHandler(sil_MouseMove);
                font.Slika.MouseMove += new MouseEventHandler(sil_MouseMove);
                font.Labela.MouseMove += new MouseEventHandler(sil_MouseMove);
                font.MouseDoubleClick += new MouseEventHandler(sil_MouseDoubleClick);
                font.Slika.MouseDoubleClick += new MouseEventHandler(sil_MouseDoubleClick);
                font.Labela.MouseDoubleClick += new MouseEventHandler(sil_MouseDoubleClick);
                font.AllowDrop = true;
                font.DragEnter += new DragEventHandler(sil_DragEnter);
                font.Slika.DragEnter += new DragEventHandler(sil_DragEnter);
                font.Labela.DragEnter += new DragEventHandler(sil_DragEnter);
                font.DragDrop += new DragEventHandler(sil_DragDrop);
                font.Slika.DragDrop += new DragEventHandler(sil_DragDrop);
                font.Labela.DragDrop += new DragEventHandler(sil_DragDrop);
                font.ContextMenuStrip = cmsLibrary;
                font.TipElementa = "Font";
                flpLibrary.Controls.Add(font);
            }
		}

        /// <summary>
        /// Decodes every image file and floating image file through SlikaKon into ListaSlika and
        /// ListaPlivajucihSlika, which UbaciSlikeuListu reads afterwards.
        /// </summary>
        private void KonvertujSlike()
        {
            ListaSlika.Clear();
            for (int i = 0; i < iBrojSlika; i++)
            {
                // Counts beyond the file arrays are skipped, so a list can end up shorter than
                // iBrojSlika. A file that fails to decode still adds an item: the null that
                // SlikaKon returns.
                if (i < fajloviSlike.Length)
                    ListaSlika.Add(SlikaKon(fajloviSlike[i].FullName));
            }
            ListaPlivajucihSlika.Clear();
            for (int i = 0; i < iBrojPlivajucihSlika; i++)
            {
                if (i < fajloviPlivajuceSlike.Length)
                    ListaPlivajucihSlika.Add(SlikaKon(fajloviPlivajuceSlike[i].FullName));
            }
        }

		/// <summary>
		/// Adds one entry per image, taking its picture from ListaSlika at the same index.
		/// KonvertujSlike therefore has to have run with the same iBrojSlika and fajloviSlike.
		/// </summary>
		public void UbaciSlikeuListu()
		{
            for (int i = 0; i < iBrojSlika; i++)
            {
                LibraryObjekat slika = new LibraryObjekat();
                slika.Name = "Slika" + i.ToString();
                slika.Slika.Image = ListaSlika[i];
                int indShort = 0;
                 slika.Labela.Text = fajloviSlike[i].Name.Substring(0, fajloviSlike[i].Name.IndexOf("."));

                bool bFloating = false;
                // An image counts as floating when its full path also appears in
                // fajloviPlivajuceSlike; the comparison is an exact, case-sensitive string match.
                foreach (FileInfo fajlovi in fajloviPlivajuceSlike)
                {
                    if (fajlovi.FullName == fajloviSlike[i].FullName)
                    {
                        bFloating = true;
                        break;
                    }
                }
                slika.IsFloating = bFloating;

                if (bFloating)
                {
                    // The floating sizes are read at the image's own index i, not at its position
                    // among the floating files, so floatingWidthsList and floatingHeightsList run
                    // parallel to fajloviSlike.
                    slika.FloatingWidth = floatingWidthsList[i].Value;
                    slika.FloatingHeight = floatingHeightsList[i].Value;
                }
                slika.form1 = this;
                slika.BackColor = System.Drawing.Color.White;

                slika.MouseClick += new MouseEventHandler(sil_MouseClick);
                slika.Slika.MouseClick += new MouseEventHandler(sil_MouseClick);
                slika.Labela.MouseClick += new MouseEventHandler(sil_MouseClick);
                slika.MouseMove += new MouseEventHandler(sil_MouseMove);
                slika.Slika.MouseMove += new MouseEventHandler(sil_MouseMove);
                slika.Labela.MouseMove += new MouseEventHandler(sil_MouseMove);
                slika.MouseDoubleClick += new MouseEventHandler(sil_MouseDoubleClick);
                slika.Slika.MouseDoubleClick += new MouseEventHandler(sil_MouseDoubleClick);
                slika.Labela.MouseDoubleClick += new MouseEventHandler(sil_MouseDoubleClick);
                slika.AllowDrop = true;
                slika.DragEnter += new DragEventHandler(sil_DragEnter);
                slika.Slika.DragEnter += new DragEventHandler(sil_DragEnter);
                slika.Labela.DragEnter += new DragEventHandler(sil_DragEnter);
                slika.DragDrop += new DragEventHandler(sil_DragDrop);
                slika.Slika.DragDrop += new DragEventHandler(sil_DragDrop);
                slika.Labela.DragDrop += new DragEventHandler(sil_DragDrop);
                slika.ContextMenuStrip = cmsLibrary;

                slika.TipElementa = "Slika";
                // IndeksMedija ties the entry to index i of fajloviSlike and ListaSlika, and
                // MediaFile stores the bare file name without its folder.
                slika.IndeksMedija = i;
                slika.MediaFile = fajloviSlike[i].Name;

                //ovde dodajem deo za podesavanje velicine
                slika.PodesiDimenzije();

                flpLibrary.Controls.Add(slika);

            }

		}

        #region STARO
        /// <summary>
        /// Loads an image file, copies it into a 24-bit bitmap and, only when bKrst is set, passes
        /// it to the converter for the current display type. Unlike SlikaKon, it does no
        /// decompression and leaves BW and grayscale colours unchanged when bKrst is off.
        /// </summary>
        private System.Drawing.Image SlikaKonPasteBufferDrugaRezolucija(string sFileName)
        {
            // The loaded image is disposed at the end of the using block; the returned bitmap is
            // the separate copy, so it stays valid.
            using (Image image = Image.FromFile(sFileName))
            {
                Bitmap b = new Bitmap(image.Width, image.Height, PixelFormat.Format24bppRgb);
                using (Graphics gr = Graphics.FromImage(b))
                {
                    gr.DrawImageUnscaled(image, 0, 0);
                }
                if (tipdispleja == TipDispleja.BW)
                {
                    if (bKrst)
                    {
                        b = PretvoriUKrstPrikazIPromeniBojuPasteBufferDrugaRezolucija(b);
                    }
                }
                else if (tipdispleja == TipDispleja.Grayscale)
                {
                    if (bKrst)
                    {
                        b = PretvoriUKrstPrikazIPromeniBojuGrayscalePasteBufferDrugaRezolucija(b);
                    }
                }
                else if (tipdispleja == TipDispleja.RGB)
                {
                    if (bKrst)
                    {
                        b = PretvoriUKrstRGB(b);
                    }
                }
                return b;
            }
        }
        #endregion
        /// <summary>
        /// Decodes one stored picture file into a 24-bit bitmap and applies the display-type
        /// conversion. On any error it shows the exception text in a message box and returns null.
        /// </summary>
        public Image SlikaKon(string sFileName)
        {
            try
            {

                var slikaBinarnaFAT = File.ReadAllBytes(sFileName);
                var scriptCode = new byte[0];
                var slikaBinarna = DMVFile.removeFAT(slikaBinarnaFAT, out scriptCode);

                // The first 32 bytes of the file are skipped before decompression. The image type,
                // width and height come from the script bytes that removeFAT returns; a 1C PICTURE
                // stores its width in bytes of 8 pixels (as DMVFile.addPrefixAndSuffix writes it).
                byte[] needChange = new byte[slikaBinarnaFAT.Length - 32];
                Array.Copy(slikaBinarnaFAT, 32, needChange, 0, needChange.Length);
                var slikaType = scriptCode[0];
                int width = slikaType == DMVFile.FILETYPE_1C_PICTURE ? scriptCode[1] * 8 : scriptCode[1];
                int height = scriptCode[2];

                // DecompressImage gets the bytes after the 32-byte skip, along with the type,
                // width and height taken from scriptCode. The decoded bitmap is disposed once it
                // has been copied.
                using (Bitmap image = LORSATROController.DecompressImage(needChange, slikaType, width, height))
                {
                    // The copy gives the converters the 24-bit, 3-bytes-per-pixel layout they
                    // index, whatever pixel format DecompressImage returned.
                    Bitmap b = new Bitmap(image.Width, image.Height, PixelFormat.Format24bppRgb);
                    using (Graphics gr = Graphics.FromImage(b))
                    {
                        gr.DrawImageUnscaled(image, 0, 0);
                    }
                    if (tipdispleja == TipDispleja.BW)
                    {
                        // BW and grayscale pictures are converted when bKrst is set or BojaPiksela
                        // differs from white in R, G or B; alpha is not compared. With white as
                        // the pixel colour and bKrst off, the plain copy is returned.
                        if (bKrst || BojaPiksela.R != Color.White.R || BojaPiksela.G != Color.White.G || BojaPiksela.B != Color.White.B)
                        {
                            b = PretvoriUKrstPrikazIPromeniBoju(b);
                        }
                    }
                    else if (tipdispleja == TipDispleja.Grayscale)
                    {
                        if (bKrst || BojaPiksela.R != Color.White.R || BojaPiksela.G != Color.White.G || BojaPiksela.B != Color.White.B)
                        {
                            b = PretvoriUKrstPrikazIPromeniBojuGrayscale(b);
                        }
                    }
                    else if (tipdispleja == TipDispleja.RGB)
                    {
                        // RGB pictures keep their colours and are converted only when bKrst is
                        // set.
                        if (bKrst)
                        {
                            b = PretvoriUKrstRGB(b);
                        }
                    }
                    return b;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Decodes a picture whose type the caller supplies. Pixel data comes from
        /// removePrefixAndSuffix, and only the width and height bytes come from the scriptCode of
        /// removeFAT. For a BW type a stored width of 16 becomes 128 pixels; for a 2C type a stored
        /// height of 32 becomes 64. Read and decompression errors are not caught here.
        /// </summary>
        public System.Drawing.Image SlikaKon_v2(string path, int type)
        {
            Image ret = null;
            var slikaBinarnaFAT = File.ReadAllBytes(path);
            var slikaBinarna = DMVFile.removePrefixAndSuffix(slikaBinarnaFAT);

            var scriptCode = new byte[0];
            var slikaBinarnaRaw = DMVFile.removeFAT(slikaBinarnaFAT, out scriptCode);

            var slikaType = type;
            int width = scriptCode[1];
            int height = scriptCode[2];
            if (DMVFile.is2CImage(slikaType))
                height *= 2;
            if (DMVFile.isBWImage(slikaType))
                width *= 8;
            using (Image image = LORSATROController.DecompressImage(slikaBinarna, slikaType, width, height))
            {
                // The decoded image is disposed after SlikaKonFromImage copies it, so the returned
                // image does not depend on it.
                ret = SlikaKonFromImage(image);
            }
            return ret;
        }

        /// <summary>
        /// Copies any image into a 24-bit bitmap and applies the same display-type conversion as
        /// SlikaKon, returning null on any error without showing a message.
        /// </summary>
        private System.Drawing.Image SlikaKonFromImage(System.Drawing.Image sourceImage)
        {
            try
            {
                Bitmap b = new Bitmap(sourceImage.Width, sourceImage.Height, PixelFormat.Format24bppRgb);
                using (Graphics gr = Graphics.FromImage(b))
                {
                    gr.DrawImageUnscaled(sourceImage, 0, 0);
                }
                if (tipdispleja == TipDispleja.BW)
                {
                    if (bKrst || BojaPiksela.R != Color.White.R || BojaPiksela.G != Color.White.G || BojaPiksela.B != Color.White.B)
                    {
                        b = PretvoriUKrstPrikazIPromeniBoju(b);
                    }
                }
                else if (tipdispleja == TipDispleja.Grayscale)
                {
                    if (bKrst || BojaPiksela.R != Color.White.R || BojaPiksela.G != Color.White.G || BojaPiksela.B != Color.White.B)
                    {
                        b = PretvoriUKrstPrikazIPromeniBojuGrayscale(b);
                    }
                }
                else if (tipdispleja == TipDispleja.RGB)
                {
                    if (bKrst)
                    {
                        b = PretvoriUKrstRGB(b);
                    }
                }
                return b;
            }
            catch
            {
                return null;
            }
        }

		/// <summary>
		/// Recolours a 24-bit bitmap in place for the display and returns the same object. Lit
		/// pixels become white, and with bKrst everything outside a cross shape is painted with the
		/// background colour. It walks iSirinaDispleja by iVisinaDispleja pixels, so the bitmap
		/// should be at least that large, with rows as wide as the display.
		/// </summary>
		private Bitmap PretvoriUKrstPrikazIPromeniBojuPasteBufferDrugaRezolucija(Bitmap bmpUlaz)
		{
			System.IO.MemoryStream ms = new System.IO.MemoryStream();
			// The bitmap is saved as a BMP so its pixel rows can be copied from after the 54-byte
			// header (a 14-byte file header plus a 40-byte info header). BMP rows run bottom-up
			// and are padded to 4 bytes, the same stride LockBits gives.
			bmpUlaz.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
			byte[] bmpBajti = ms.ToArray();
			ms.Dispose();

			System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, bmpUlaz.Width, bmpUlaz.Height);
			System.Drawing.Imaging.BitmapData bmpData = bmpUlaz.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			IntPtr piksColor = bmpData.Scan0;
			int piksBajti = bmpData.Stride * bmpUlaz.Height;
			byte[] pikseli = new byte[piksBajti];

			// padding is the number of bytes that fill each row out to the stride: width 10 gives
			// 30 bytes of pixels, a stride of 32 and padding 2.
			int padding = bmpData.Stride - (bmpUlaz.Width * 3);

			int sir, vis, i = 0, j = 0, d = 0;

			for (i = 0; i < piksBajti; i++)
			{
				pikseli[i] = bmpBajti[54 + i];
			}

			i = 0;
            int gore = 0;
            int dole = 0;
            int leva = 0;
			// d1 steps one row and d2 one pixel, so leva is the blue byte of pixel (sir, vis),
			// with green and red at +1 and +2. Because the rows came bottom-up from the BMP, vis
			// counts from the bottom row.
			int d1 = iSirinaDispleja * 3 + padding;
			int d2 = 3;
			int d3 = (iSirinaDispleja - 1) * 3 + padding;
			if (!bKrst)
			{
				for (sir = 0; sir < iSirinaDispleja; sir++)
				{
					for (vis = 0; vis < iVisinaDispleja; vis++)
					{
						leva = vis * d1 + sir * d2;
                        // A pixel counts as lit if any channel is above zero; it is then set to
                        // full white, and dark pixels stay as they are.
                        if(pikseli[leva + 2] > 0 | pikseli[leva + 1] > 0 | pikseli[leva] > 0)
                        {
                            pikseli[leva + 2] = 255;
                            pikseli[leva + 1] = 255;
                            pikseli[leva] = 255;
                        }
					}

				}
			}
			else
			{
				for (sir = 0; sir < iSirinaDispleja; sir++)
				{
					for (vis = 0; vis < iVisinaDispleja; vis++)
					{
						leva = vis * d1 + sir * d2;
						// The kept area is a cross built from thirds of iVisinaDispleja, for
						// columns as well as rows. With height 48, columns 0-15 and 32-47 keep
						// rows 16-31, columns 16-31 keep every row, and columns from 48 on are all
						// background.
						if (((sir < (iVisinaDispleja / 3)) && (vis >= (iVisinaDispleja / 3) && vis < ((2 * iVisinaDispleja) / 3))) || ((sir >= (iVisinaDispleja / 3)) && sir < (2 * iVisinaDispleja) / 3) || ((sir >= (2 * iVisinaDispleja) / 3) && sir < iVisinaDispleja && (vis >= (iVisinaDispleja / 3) && vis < ((2 * iVisinaDispleja) / 3))))
						{
                            if (pikseli[leva + 2] > 0 | pikseli[leva + 1] > 0 | pikseli[leva] > 0)
                            {
                                pikseli[leva + 2] = 255;
                                pikseli[leva + 1] = 255;
                                pikseli[leva] = 255;
                            }
							else
							{
							}
						}
						else
						{
							// Outside the cross every pixel, lit or not, takes the background
							// colour, stored in blue-green-red order like the rest.
							pikseli[leva + 2] = RbojaPozadine;
							pikseli[leva + 1] = GbojaPozadine;
							pikseli[leva + 0] = BbojaPozadine;
						}
					}

				}
			}

			// The edited rows are written back into the locked bitmap, whose row 0 is the top, so
			// the image is upside down until the flip below.
			System.Runtime.InteropServices.Marshal.Copy(pikseli, 0, piksColor, piksBajti);
			bmpUlaz.UnlockBits(bmpData);

			// Rotate180FlipX equals a vertical flip, which restores the orientation lost by
			// copying bottom-up BMP rows into top-down locked memory.
			bmpUlaz.RotateFlip(RotateFlipType.Rotate180FlipX);
			return bmpUlaz;
		}


        /// <summary>
        /// Performs the same walk and cross mask as
        /// PretvoriUKrstPrikazIPromeniBojuPasteBufferDrugaRezolucija, but lit pixels take
        /// BojaPiksela instead of white; SlikaKon and SlikaKonFromImage use it for BW pictures. The
        /// input bitmap is changed in place and returned.
        /// </summary>
        private Bitmap PretvoriUKrstPrikazIPromeniBoju(Bitmap bmpUlaz)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            bmpUlaz.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
            byte[] bmpBajti = ms.ToArray();
            ms.Dispose();

            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, bmpUlaz.Width, bmpUlaz.Height);
            System.Drawing.Imaging.BitmapData bmpData = bmpUlaz.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            IntPtr piksColor = bmpData.Scan0;
            int piksBajti = bmpData.Stride * bmpUlaz.Height;
            byte[] pikseli = new byte[piksBajti];

            int padding = bmpData.Stride - (bmpUlaz.Width * 3);

            int sir, vis, i = 0, j = 0, d = 0;

            for (i = 0; i < piksBajti; i++)
            {
                pikseli[i] = bmpBajti[54 + i];
            }

            i = 0;
            int gore = 0;
            int dole = 0;
            int leva = 0;
            int d1 = iSirinaDispleja * 3 + padding;
            int d2 = 3;
            int d3 = (iSirinaDispleja - 1) * 3 + padding;
            if (!bKrst)
            {
                for (sir = 0; sir < iSirinaDispleja; sir++)
                {
                    for (vis = 0; vis < iVisinaDispleja; vis++)
                    {
                        leva = vis * d1 + sir * d2;
                        // Lit pixels of any brightness become exactly BojaPiksela, so differences
                        // in brightness are lost.
                        if (pikseli[leva + 2] > 0 | pikseli[leva + 1] > 0 | pikseli[leva] > 0)
                        {
                           pikseli[leva + 2] = BojaPiksela.R;
                           pikseli[leva + 1] = BojaPiksela.G;
                           pikseli[leva] = BojaPiksela.B;
                        }
                    }

                }
            }
            else
            {
                for (sir = 0; sir < iSirinaDispleja; sir++)
                {
                    for (vis = 0; vis < iVisinaDispleja; vis++)
                    {
                        leva = vis * d1 + sir * d2;
                        if (((sir < (iVisinaDispleja / 3)) && (vis >= (iVisinaDispleja / 3) && vis < ((2 * iVisinaDispleja) / 3))) || ((sir >= (iVisinaDispleja / 3)) && sir < (2 * iVisinaDispleja) / 3) || ((sir >= (2 * iVisinaDispleja) / 3) && sir < iVisinaDispleja && (vis >= (iVisinaDispleja / 3) && vis < ((2 * iVisinaDispleja) / 3))))
                        {
                            if (pikseli[leva + 2] > 0 | pikseli[leva + 1] > 0 | pikseli[leva] > 0)
                            {
                                pikseli[leva + 2] = BojaPiksela.R;
                                pikseli[leva + 1] = BojaPiksela.G;
                                pikseli[leva] = BojaPiksela.B;
                            }
                            else
                            {
                            }
                        }
                        else
                        {
                            pikseli[leva + 2] = RbojaPozadine;
                            pikseli[leva + 1] = GbojaPozadine;
                            pikseli[leva + 0] = BbojaPozadine;
                        }
                    }

                }
            }

            System.Runtime.InteropServices.Marshal.Copy(pikseli, 0, piksColor, piksBajti);
            bmpUlaz.UnlockBits(bmpData);

            // The vertical flip restores orientation as in the paste-buffer variant; callers get
            // back the same bitmap they passed in.
            bmpUlaz.RotateFlip(RotateFlipType.Rotate180FlipX);
            return bmpUlaz;
        }

    }
}
