/*
 * Merges media read back from the display into the local library and rebuilds display frames from
 * compressed data. PoredjenjeSaLibrary and PoredjenjeSaFontLibrary take a file already placed in
 * the Images, Wipes, Animations or Fonts folder and match it by name against the library's
 * index-prefixed files. They then reuse an identical entry, overwrite a differing one after asking
 * the user, or rename the file and append it, recording its display memory location and library
 * index in parallel lists. The run-length decoders expand an escaped byte stream into whole frames
 * sized for a monochrome, grayscale or RGB panel, or for one tile of a multi-panel display. The
 * DecompressedFrame variants XOR such a buffer with the previous frame, keep the result in
 * bLastFrame, and paint it into the pixel data of a 24-bit BMP copy of the given bitmap.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.IO.Ports;
using System.Drawing;

namespace DisplayStudio2011
{
    public partial class MainForm : Form
    {
        #region Clasa MainForm

        #region ***** Globalne promenljive *****
        /// <summary>
        /// When true, DecompressedFrameDownloadFromDisplayRGB passes every pixel it writes to
        /// TRS_Boje.KorigujBojuIzDispleja after the inverse lookup tables have been applied.
        /// </summary>
        public bool
            bTRS                        = false; // Boja definisana pomocu TRS moda

        /// <summary>
        /// Text and caption pairs for the Yes/No prompts shown when a downloaded image, animation,
        /// wipe or font matches a library name but differs in content. sPutanjaFontovi ends with a
        /// backslash, so file names are appended to it directly.
        /// </summary>
        private string
            sOverwriteImageinLibraryText,
            sOverwriteImageinLibraryCaption,
            sOverwriteAnimationinLibraryText,
            sOverwriteAnimationinLibraryCaption,
            sOverwriteWipeinLibraryText,
            sOverwriteWipeinLibraryCaption,
            sOverwriteFontinLibraryText,
            sOverwriteFontinLibraryCaption,
            sPutanjaFontovi              = AP + "\\Fonts\\"; // Putanja za fontove

        /// <summary>
        /// Number of fonts in the library. PoredjenjeSaFontLibrary increments it and uses the old
        /// count as the three-digit prefix of a newly added font; for example, 4 fonts give the
        /// prefix 004.
        /// </summary>
        private int iBrojFontova         = 0; // Brojac fontova

        /// <summary>
        /// Font files in the Fonts folder. PoredjenjeSaFontLibrary reads its Length directly, so it
        /// must be assigned before that method runs.
        /// </summary>
        public FileInfo[]
            fajloviFontovi;
        /// <summary>Broj frejmova animacija u matrici slajdova</summary>
        public int[] iGifBrFrAnimacija   = new int[256];
        /// <summary>Broj frejmova animacija u Library-ju</summary>
        private int[] iGifTrFrAnimacijaLibrary
                                         = new int[256];
        /// <summary>Broj frejmova animacija u Timeline-u</summary>
        private int[] iGifTrFrAnimacijaTimeline
                                         = new int[256];
        /// <summary>Broj frejmova prelaza u matrici slajdova</summary>
        public int[] iGifBrFrPrelaza     = new int[15];
        /// <summary>Broj frejmova prelaza u Library-ju</summary>
        private int[] iGifTrFrPrelazaLibrary
                                         = new int[15];
        /// <summary>Broj frejmova prelaza u Timeline-u</summary>
        private int[] iGifTrFrPrelazaTimeline
                                         = new int[15];

        /// <summary>
        /// Inside PoredjenjeSaLibrary, the int parameter of the same name hides this array.
        /// </summary>
        private int[] iVrstaMedija       = new int[3];

        /// <summary>
        /// Loaded images in library order: ListaSlika[k] belongs to the file with prefix k.
        /// PoredjenjeSaLibrary replaces entry i on overwrite and appends on add, which keeps
        /// positions aligned only while Count equals iBrojSlika before the increment.
        /// </summary>
        public List<Image>
            ListaSlika                   = new List<Image>();
        /// <summary>
        /// Decoded animations from the Animations folder, indexed by library prefix like
        /// ListaSlika. Each entry's iBrojFrejmova is copied into iGifBrFrAnimacija at the same
        /// index.
        /// </summary>
        public List<IzdvajanjeFrejmova>
            ListaAnimacijaIF             = new List<IzdvajanjeFrejmova>();
        /// <summary>
        /// Decoded wipes from the Wipes folder, indexed by library prefix. The per-wipe frame
        /// arrays have 15 slots, so a wipe index of 15 or more cannot be stored there.
        /// </summary>
        public List<IzdvajanjeFrejmova>
            ListaPrelazaIF               = new List<IzdvajanjeFrejmova>();

        /// <summary>
        /// Full display size in pixels across all panels; every frame size here is derived from
        /// them. For example, 128 wide by 32 high in monochrome gives 128*32/8 = 512 bytes per
        /// frame.
        /// </summary>
        private int
            iSirinaDispleja,
            iVisinaDispleja;
        /// <summary>
        /// Base folder of the library; media are expected under its Images, Wipes and Animations
        /// subfolders, reached by appending the folder name with backslashes.
        /// </summary>
        private string sPutanja;

        /// <summary>Lokacja svih slika iz Library-ja</summary>
        public FileInfo[]
            fajloviSlike;
        /// <summary>Lokacja svih animacija iz Library-ja</summary>
        public FileInfo[]
            fajloviAnimacije;
        /// <summary>Lokacja svih prelaza iz Library-ja</summary>
        public FileInfo[]
            fajloviPrelazi;

        /// <summary>Broj slika u Library-ju</summary>
        public int
            iBrojSlika,
            /// <summary>Broj animacija u Library-ju</summary>
            iBrojAnimacija,
            /// <summary>Broj prelaza u Library-ju</summary>
            iBrojPrelaza;

        /// <summary>
        /// Receives each reconstructed frame from the DecompressedFrame methods, written from
        /// offset 0. It must be at least one frame long for the current display type.
        /// </summary>
        private byte[] bLastFrame;
        /// <summary>Broj vertikalnih displeja</summary>
        public int iNumofVerticalDisplays;
        /// <summary>Broj horizontalnih displeja</summary>
        public int iNumofHorizontalDisplays;

        /// <summary>
        /// Zero-based index of the panel whose data the DownloadFromDisplay methods paint.
        /// iVerticalDisplay 0 lands in the top band of the bitmap and iHorizontalDisplay 0 in the
        /// leftmost band.
        /// </summary>
        private int iVerticalDisplay;
        /// <summary>
        /// Must stay below iNumofHorizontalDisplays, or the painted column band falls outside the
        /// bitmap's pixel data.
        /// </summary>
        private int iHorizontalDisplay;

        /// <summary>0 za monochrome, 1 grayscale, 3 RGB</summary>
        public TipDispleja
            tipdispleja;

        /// <summary>
        /// Parallel lists filled as media are matched. For each kind, the display memory location,
        /// the library index and, for wipes and animations, the frame count are appended together,
        /// so one position across the lists describes one downloaded item. They have no
        /// initializers, so each must be assigned before the comparison methods add to them.
        /// </summary>
        private List<int>
            /// <summary>Memorijske lokacije gde se dowloadovanju slike u displeju za preview-ovanje</summary>
            MemorijskaLokacijaDownloadSlike,
            /// <summary>Indeksi slika u Library-ju koji su dowloadovane</summary>
            LibraryIndeksDownloadSlike,
            /// <summary>Memorijske lokacije gde se dowloadovanju prelazi u displeju za preview-ovanje</summary>
            MemorijskaLokacijaDownloadPrelazi,
            /// <summary>Indeksi prelaza u Library-ju koji su dowloadovane</summary>
            LibraryIndeksDownloadPrelazi,
            /// <summary>Broj frajmova u svakom prelazu koji je dowloadovan</summary>
            BrojFrejmovaDownloadPrelazi,
            /// <summary>Memorijske lokacije gde se dowloadovanju animacije u displeju za preview-ovanje</summary>
            MemorijskaLokacijaDownloadAnimacije,
            /// <summary>Indeksi animacija u Library-ju koje su dowloadovane</summary>
            LibraryIndeksDownloadAnimacije,
            /// <summary>Broj frajmova u svakoj animaciji koja je dowloadovana</summary>
            BrojFrejmovaDownloadAnimacije,
            /// <summary>Memorijske lokacije gde se dowloadovanju font u displeju za preview-ovanje</summary>
            MemorijskaLokacijaDownloadFontovi,
            /// <summary>Indeksi fontova u Library-ju koje su dowloadovane</summary>
            LibraryIndeksDownloadFontovi;

        /// <summary>
        /// Inverse lookup tables, one per colour channel, indexed by the byte the display sent. The
        /// grayscale download path uses only the RED table for its single value.
        /// </summary>
        private byte[]
            bRGBKonverzijaInverzniRED       = new byte[256],
            bRGBKonverzijaInverzniGREEN     = new byte[256],
            bRGBKonverzijaInverzniBLUE      = new byte[256];

        /// <summary>
        /// Files one downloaded medium into the library. iVrstaMedija 1 is a .bmp image in Images,
        /// 2 a .gif wipe in Wipes, 3 a .gif animation in Animations; any other value does nothing.
        /// The file must already sit in that folder under sImeMedija, and its name must contain a
        /// dot. On each path the memory location is recorded once, with the library index that now
        /// holds the content, and the file at the unprefixed name is either deleted or renamed.
        /// </summary>
        private void PoredjenjeSaLibrary(int iVrstaMedija, string sImeMedija, int iMemorijskaLokacija,
            int iBrojFrejmova)
        {
            // Starts true so that a medium with no name match in the library falls through to the
            // add block.
            bool bMedijaANemaUlibrary = true;
            if (iVrstaMedija == 1)
            {
                bMedijaANemaUlibrary = true;

                // A null array means no image files were listed, which also leads straight to the
                // add block.
                if (fajloviSlike != null)
                {
                    #region ### Slike ###
                    // Stops at the first library file whose short name matches; every branch
                    // inside the match ends with break.
                    for (int i = 0; i < fajloviSlike.Length; i++)
                    {
                        // Library names carry a three-digit index prefix, so the characters from
                        // position 3 up to the last dot form the stored name. A file name without
                        // a dot after position 3 makes Substring throw.
                        int iTackaInd = fajloviSlike[i].Name.LastIndexOf(".");
                        string sTempImeSlikeSabezIndeksa = fajloviSlike[i].Name.Substring(3,
                            iTackaInd - 3);
                        // Only the first eight characters of the stored name take part; for
                        // example, 004sunset_long.bmp gives sunset_l, which matches a download
                        // named sunset_l.bmp.
                        if (sTempImeSlikeSabezIndeksa.Length > 8)
                        {
                            sTempImeSlikeSabezIndeksa = sTempImeSlikeSabezIndeksa.Substring(0, 8);
                        }

                        // The downloaded name is compared without its extension and is not
                        // truncated.
                        iTackaInd = sImeMedija.LastIndexOf(".");
                        string sTempImeSlikeDownload = sImeMedija.Substring(0, iTackaInd);

                        if (sTempImeSlikeSabezIndeksa == sTempImeSlikeDownload)
                        {
                            #region Iste su slike koje se nalaze u Library-ju i koje se zele dowloadovati
                            // Same name and identical bytes: the library copy wins, index i is
                            // recorded, and the downloaded file is deleted after the loop.
                            if (FileCompare(fajloviSlike[i].FullName, sPutanja + "\\Images\\" + sImeMedija))
                            {
                                #region Ne kopiraj novu sliku jer je identicna onoj u Library-ju - Library ima prioritet
                                bMedijaANemaUlibrary = false;
                                // The memory location and library index go in as a pair, so both
                                // lists stay the same length.
                                MemorijskaLokacijaDownloadSlike.Add(iMemorijskaLokacija);
                                LibraryIndeksDownloadSlike.Add(i);
                                break;
                                #endregion
                            }
                            #region Postavi pitanje korisniku
                            #region Forma koja je u top-unu
                            // A throwaway topmost form owns the message box so the prompt stays in
                            // front of other windows.
                            System.Windows.Forms.Form f = new System.Windows.Forms.Form();
                            f.TopMost = true;
                            #endregion
                            DialogResult rezultat = MessageBox.Show(f,
                                sOverwriteImageinLibraryText,
                                sOverwriteImageinLibraryCaption,
                                MessageBoxButtons.YesNo,
                                MessageBoxIcon.Question);

                            // Yes replaces the library content in place. The old file is deleted
                            // and the download takes over the same prefix, so index i and every
                            // list slot for it stay valid.
                            if (rezultat == DialogResult.Yes)
                            {
                                #region Obrisi staru sliku u Library-ju i dodaj novu sliku sa istim imenom iz flasha
                                bMedijaANemaUlibrary = false;
                                File.Delete(fajloviSlike[i].FullName);
                                string sTempindeks = i.ToString().PadLeft(3, '0');
                                // After this rename the unprefixed path no longer exists, so the
                                // File.Delete after the loop finds nothing to remove.
                                FileRename(sPutanja + "\\Images\\" + sImeMedija, sPutanja + "\\Images\\" +
                                    sTempindeks + sImeMedija);
                                // The folder is listed again so fajloviSlike includes the renamed
                                // file.
                                fajloviSlike = new DirectoryInfo(sPutanja + "\\Images\\").GetFiles("*.bmp");
                                // Only slot i is reloaded; the other loaded images are kept.
                                ListaSlika[i] = SlikaKon(sPutanja + "\\Images\\" + sTempindeks + sImeMedija);
                                MemorijskaLokacijaDownloadSlike.Add(iMemorijskaLokacija);
                                LibraryIndeksDownloadSlike.Add(i);
                                #endregion
                                break;
                            }
                            #region Dodaj novu sliku i promeni joj ime
                            // No keeps both files. Starting at 2, p is raised until
                            // ProveraMedijasaDuplimImenom returns false, and the download is
                            // renamed with that suffix before being added as a new entry.
                            int p = 2;
                            while (ProveraMedijasaDuplimImenom(fajloviSlike, sImeMedija, p))
                            {
                                p++;
                            }

                            // The suffix goes before the last dot; for example, logo.bmp with p =
                            // 2 becomes logo(2).bmp.
                            string sTempImeSlike = sImeMedija.Substring(0, sImeMedija.LastIndexOf(".")) + "("
                                + p.ToString() + ")" + sImeMedija.Substring(sImeMedija.LastIndexOf("."));
                            FileRename(sPutanja + "\\Images\\" + sImeMedija, sPutanja
                                + "\\Images\\" + sTempImeSlike);
                            // sImeMedija now names the renamed file, so the add block below picks
                            // that file up.
                            sImeMedija = sTempImeSlike;

                            bMedijaANemaUlibrary = true;
                            break;
                            #endregion
                        #endregion Postavi pitanje korisniku
                        #endregion Iste su slike koje se nalaze u Library-ju i koje se zele dowloadovati
                        }
                    }
                    #endregion
                }

                // Adds the medium as a new last entry. The count is raised and the old count
                // becomes the prefix; for example, with 7 images, logo.bmp becomes 007logo.bmp at
                // index 7.
                if (bMedijaANemaUlibrary)
                {
                    string
                        sImeSlike               = sImeMedija,
                        sPutanjaObradjivanje    = sPutanja + "\\Images\\",
                        sPutStariImeSlike       = string.Concat(sPutanjaObradjivanje, sImeMedija),
                        sTempPutStariImeSlike   = sPutStariImeSlike;

                    iBrojSlika++;
                    int iTempIndexLIbrary       = iBrojSlika - 1;
                    string sTempindexslike      = iTempIndexLIbrary.ToString();
                    sTempindexslike             = sTempindexslike.PadLeft(3, '0');
                    // The rename must come before the folder listing so the new file appears with
                    // its prefix in fajloviSlike.
                    FileRename(sTempPutStariImeSlike, sPutanjaObradjivanje +
                        sTempindexslike + sImeSlike);
                    sTempPutStariImeSlike       = sPutanjaObradjivanje +
                        sTempindexslike + sImeSlike;

                    DirectoryInfo di            = new DirectoryInfo(sPutanjaObradjivanje);
                    fajloviSlike                = di.GetFiles("*.bmp");

                    // SlikaKon loads from the prefixed path, and the image is appended at the end
                    // of ListaSlika.
                    ListaSlika.Add(SlikaKon(sTempPutStariImeSlike));

                    MemorijskaLokacijaDownloadSlike.Add(iMemorijskaLokacija);
                    LibraryIndeksDownloadSlike.Add(iTempIndexLIbrary);
                }
                else
                    File.Delete(sPutanja + "\\Images\\" + sImeMedija);
            }

            // Wipes follow the same steps as images, using .gif files in the Wipes folder, and
            // also keep frame counts. The caller's iBrojFrejmova goes into
            // BrojFrejmovaDownloadPrelazi, while the count read from the gif goes into
            // iGifBrFrPrelaza.
            if (iVrstaMedija == 2)
            {
                bMedijaANemaUlibrary = true;

                // A null array sends the wipe directly to the add block.
                if (fajloviPrelazi != null)
                {
                    #region ### Wipes ###
                    for (int i = 0; i < fajloviPrelazi.Length; i++)
                    {
                        int iTackaInd = fajloviPrelazi[i].Name.LastIndexOf(".");
                        // Same name rule as for images: skip the three-character prefix, compare
                        // at most eight characters.
                        string sTempImePrelazaSaIndeksom = fajloviPrelazi[i].Name.Substring(3,
                            iTackaInd - 3);
                        if (sTempImePrelazaSaIndeksom.Length > 8)
                        {
                            sTempImePrelazaSaIndeksom = sTempImePrelazaSaIndeksom.Substring(0, 8);
                        }

                        iTackaInd = sImeMedija.LastIndexOf(".");
                        string sTempImePrelazaDownload = sImeMedija.Substring(0, iTackaInd);

                        if (sTempImePrelazaSaIndeksom == sTempImePrelazaDownload)
                        {
                            #region Isti su prelazi koji se nalaze u Library-ju i koji se zele dowloadovati
                            // An identical wipe records the caller's frame count, not the one
                            // stored in iGifBrFrPrelaza[i].
                            if (FileCompare(fajloviPrelazi[i].FullName, sPutanja + "\\Wipes\\" + sImeMedija))
                            {
                                #region Ne kopiraj novi prelaz jer je identican onom u Library-ju - Library ima prioritet
                                bMedijaANemaUlibrary = false;
                                MemorijskaLokacijaDownloadPrelazi.Add(iMemorijskaLokacija);
                                LibraryIndeksDownloadPrelazi.Add(i);
                                BrojFrejmovaDownloadPrelazi.Add(iBrojFrejmova);
                                break;
                                #endregion
                            }
                            #region Postavi pitanje korisniku
                            #region Forma koja je u top-unu
                            System.Windows.Forms.Form f = new System.Windows.Forms.Form();
                            f.TopMost = true;
                            #endregion
                            DialogResult rezultat = MessageBox.Show(f,
                                sOverwriteWipeinLibraryText,
                                sOverwriteWipeinLibraryCaption,
                                MessageBoxButtons.YesNo,
                                MessageBoxIcon.Question);

                            if (rezultat == DialogResult.Yes)
                            {
                                #region Obrisi stari prelaz u Library-ju i dodaj novi prelazi sa istim imenom iz flasha
                                bMedijaANemaUlibrary = false;
                                File.Delete(fajloviPrelazi[i].FullName);
                                string sTempindeks = i.ToString().PadLeft(3, '0');
                                FileRename(sPutanja + "\\Wipes\\" + sImeMedija, sPutanja + "\\Wipes\\" +
                                    sTempindeks + sImeMedija);
                                fajloviPrelazi = new DirectoryInfo(sPutanja + "\\Wipes\\").GetFiles("*.gif");
                                // The replaced wipe is decoded again and its frame count
                                // refreshed, and the Library and Timeline counters for that slot
                                // are set to 0.
                                ListaPrelazaIF[i] = UcitajAnimacijaPrelaz(sPutanja + "\\Wipes\\" + sTempindeks + sImeMedija);
                                iGifBrFrPrelaza[i] = ListaPrelazaIF[i].iBrojFrejmova;
                                iGifTrFrPrelazaLibrary[i] = 0;
                                iGifTrFrPrelazaTimeline[i] = 0;
                                MemorijskaLokacijaDownloadPrelazi.Add(iMemorijskaLokacija);
                                LibraryIndeksDownloadPrelazi.Add(i);
                                BrojFrejmovaDownloadPrelazi.Add(iBrojFrejmova);
                                #endregion
                                break;
                            }
                            #region Dodaj novi prelaz u Library-ju i promeni ime prelaza
                            // The wipe is renamed with the first suffix p from 2 upward for which
                            // ProveraMedijasaDuplimImenom returns false, then added as new.
                            int p = 2;
                            while (ProveraMedijasaDuplimImenom(fajloviPrelazi, sImeMedija, p))
                            {
                                p++;
                            }

                            string sTempImeSlike = sImeMedija.Substring(0, sImeMedija.LastIndexOf(".")) + "("
                                + p.ToString() + ")" + sImeMedija.Substring(sImeMedija.LastIndexOf("."));
                            FileRename(sPutanja + "\\Wipes\\" + sImeMedija, sPutanja +
                                "\\Wipes\\" + sTempImeSlike);
                            sImeMedija = sTempImeSlike;

                            bMedijaANemaUlibrary = true;
                            break;
                            #endregion
                        #endregion Postavi pitanje korisniku
                        #endregion Isti su prelazi koji se nalaze u Library-ju i koji se zele dowloadovati
                        }
                    }
                    #endregion
                }

                // A new wipe gets the next prefix from iBrojPrelaza. That index also addresses the
                // 15-slot frame arrays, so it must stay below 15.
                if (bMedijaANemaUlibrary)
                {
                    string
                        sPutanjaObradjivanje    = sPutanja + "\\Wipes\\";
                    string
                        sImePrelaza             = sImeMedija;

                    string
                        sPutStariImePrelaza     = sPutanjaObradjivanje + sImeMedija;

                    iBrojPrelaza++;
                    int iTempIndexLIbrary       = iBrojPrelaza - 1;
                    string sTempindexPrelaza    = iTempIndexLIbrary.ToString();
                    sTempindexPrelaza           = sTempindexPrelaza.PadLeft(3, '0');
                    FileRename(sPutStariImePrelaza, sPutanjaObradjivanje + sTempindexPrelaza + sImePrelaza);

                    DirectoryInfo di            = new DirectoryInfo(sPutanjaObradjivanje);
                    // Listed again after the rename so fajloviPrelazi includes the prefixed file.
                    fajloviPrelazi              = di.GetFiles("*.gif");

                    sPutStariImePrelaza         = sPutanjaObradjivanje + sTempindexPrelaza + sImePrelaza;
                    ListaPrelazaIF.Add(UcitajAnimacijaPrelaz(sPutStariImePrelaza));
                    // The frame count is read from the entry just appended, which sits at
                    // iTempIndexLIbrary only while the list was aligned with the prefixes.
                    iGifBrFrPrelaza[iTempIndexLIbrary] = ListaPrelazaIF[ListaPrelazaIF.Count - 1].iBrojFrejmova;
                    iGifTrFrPrelazaLibrary[iTempIndexLIbrary] = 0;
                    iGifTrFrPrelazaTimeline[iTempIndexLIbrary] = 0;
                    MemorijskaLokacijaDownloadPrelazi.Add(iMemorijskaLokacija);
                    LibraryIndeksDownloadPrelazi.Add(iTempIndexLIbrary);
                    BrojFrejmovaDownloadPrelazi.Add(iBrojFrejmova);
                }
                else
                    File.Delete(sPutanja + "\\Wipes\\" + sImeMedija);
            }

            // Animations repeat the wipe logic in the Animations folder, using the animation lists
            // and the 256-slot frame arrays.
            if (iVrstaMedija == 3)
            {
                bMedijaANemaUlibrary = true;

                if (fajloviAnimacije != null)
                {
                    #region ### Animations ###
                    // Same name test as for images and wipes: prefix skipped, eight characters
                    // compared, download extension dropped.
                    for (int i = 0; i < fajloviAnimacije.Length; i++)
                    {
                        int iTackaInd = fajloviAnimacije[i].Name.LastIndexOf(".");
                        string sTempImeAnimacijeSaIndeksom = fajloviAnimacije[i].Name.Substring(3,
                            iTackaInd - 3);
                        if (sTempImeAnimacijeSaIndeksom.Length > 8)
                        {
                            sTempImeAnimacijeSaIndeksom = sTempImeAnimacijeSaIndeksom.Substring(0, 8);
                        }

                        iTackaInd = sImeMedija.LastIndexOf(".");
                        string sTempImeAnimacijeDownload = sImeMedija.Substring(0, iTackaInd);

                        if (sTempImeAnimacijeSaIndeksom == sTempImeAnimacijeDownload)
                        {
                            #region Iste su animacije koje se nalaze u Library-ju i koje se zele dowloadovati
                            if (FileCompare(fajloviAnimacije[i].FullName, sPutanja + "\\Animations\\" + sImeMedija))
                            {
                                #region Ne kopiraj novu animaciju jer je identicna onoj u Library-ju - Library ima prioritet
                                bMedijaANemaUlibrary = false;
                                MemorijskaLokacijaDownloadAnimacije.Add(iMemorijskaLokacija);
                                LibraryIndeksDownloadAnimacije.Add(i);
                                BrojFrejmovaDownloadAnimacije.Add(iBrojFrejmova);
                                break;
                                #endregion
                            }
                            #region Postavi pitanje korisniku
                            #region Forma koja je u top-unu
                            System.Windows.Forms.Form f = new System.Windows.Forms.Form();
                            f.TopMost = true;
                            #endregion
                            DialogResult rezultat = MessageBox.Show(f,
                                sOverwriteAnimationinLibraryText,
                                sOverwriteAnimationinLibraryCaption,
                                MessageBoxButtons.YesNo,
                                MessageBoxIcon.Question);

                            if (rezultat == DialogResult.Yes)
                            {
                                #region Obrisi staru animaciju u Library-ju i dodaj novu animaciju sa istim imenom iz flasha
                                bMedijaANemaUlibrary = false;
                                File.Delete(fajloviAnimacije[i].FullName);
                                string sTempindeks = i.ToString().PadLeft(3, '0');
                                FileRename(sPutanja + "\\Animations\\" + sImeMedija, sPutanja +
                                    "\\Animations\\" + sTempindeks + sImeMedija);
                                fajloviAnimacije = new DirectoryInfo(sPutanja + "\\Animations\\").GetFiles("*.gif");
                                // Reloading slot i keeps ListaAnimacijaIF and iGifBrFrAnimacija in
                                // step with the replaced file; its Library and Timeline counters
                                // restart at 0.
                                ListaAnimacijaIF[i] = UcitajAnimacijaPrelaz(sPutanja + "\\Animations\\" + sTempindeks + sImeMedija);
                                iGifBrFrAnimacija[i] = ListaAnimacijaIF[i].iBrojFrejmova;
                                iGifTrFrAnimacijaLibrary[i] = 0;
                                iGifTrFrAnimacijaTimeline[i] = 0;

                                MemorijskaLokacijaDownloadAnimacije.Add(iMemorijskaLokacija);
                                LibraryIndeksDownloadAnimacije.Add(i);
                                BrojFrejmovaDownloadAnimacije.Add(iBrojFrejmova);
                                #endregion
                                break;
                            }
                            #region Dodaj novu animaciju i promeni joj ime
                            int p = 2;
                            while (ProveraMedijasaDuplimImenom(fajloviAnimacije, sImeMedija, p))
                            {
                                p++;
                            }

                            string sTempImeSlike = sImeMedija.Substring(0, sImeMedija.LastIndexOf(".")) + "("
                                + p.ToString() + ")" + sImeMedija.Substring(sImeMedija.LastIndexOf("."));
                            FileRename(sPutanja + "\\Animations\\" + sImeMedija, sPutanja +
                                "\\Animations\\" + sTempImeSlike);
                            sImeMedija = sTempImeSlike;

                            bMedijaANemaUlibrary = true;
                            break;
                            #endregion
                        #endregion Postavi pitanje korisniku
                        #endregion Iste su animacije koje se nalaze u Library-ju i koje se zele dowloadovati
                        }
                    }
                    #endregion
                }

                if (bMedijaANemaUlibrary)
                {
                    string
                        sPutanjaObradjivanje    = sPutanja + "\\Animations\\";
                    string
                        sImeGifa                = sImeMedija;

                    string
                        sPutStariImeGif         = sPutanjaObradjivanje + sImeMedija;

                    // The new animation index is the old count; for example, 12 animations give
                    // prefix 012 and index 12. It must stay below 256 for the frame arrays.
                    iBrojAnimacija++;

                    int iTempIndexLibrary       = iBrojAnimacija - 1;
                    string sTempindexotherMedia = iTempIndexLibrary.ToString();
                    sTempindexotherMedia        = sTempindexotherMedia.PadLeft(3, '0');
                    FileRename(sPutStariImeGif, sPutanjaObradjivanje + sTempindexotherMedia + sImeGifa);

                    sPutStariImeGif             = sPutanjaObradjivanje + sTempindexotherMedia + sImeGifa;

                    DirectoryInfo di            = new DirectoryInfo(sPutanjaObradjivanje);
                    fajloviAnimacije            = di.GetFiles("*.gif");

                    ListaAnimacijaIF.Add(UcitajAnimacijaPrelaz(sPutStariImeGif));
                    iGifBrFrAnimacija[iTempIndexLibrary] = ListaAnimacijaIF[ListaAnimacijaIF.Count - 1].iBrojFrejmova;
                    iGifTrFrAnimacijaLibrary[iTempIndexLibrary] = 0;
                    iGifTrFrAnimacijaTimeline[iTempIndexLibrary] = 0;

                    MemorijskaLokacijaDownloadAnimacije.Add(iMemorijskaLokacija);
                    LibraryIndeksDownloadAnimacije.Add(iTempIndexLibrary);
                    BrojFrejmovaDownloadAnimacije.Add(iBrojFrejmova);
                }
                else
                    File.Delete(sPutanja + "\\Animations\\" + sImeMedija);
            }
        }

        /// <summary>
        /// Font version of the matching logic, working in sPutanjaFontovi. It returns the library
        /// index that ends up holding the font and calls UcitajFontove whenever a font is replaced
        /// or added. It returns 0 when nothing is recorded.
        /// </summary>
        private int PoredjenjeSaFontLibrary(string sImeMedija, int iMemorijskaLokacija)
        {
            bool bMedijaANemaUlibrary = true;
            // Stays 0 unless a branch records the font, so 0 is also what a caller gets when the
            // downloaded file is absent.
            int iLibraryIndex = 0;
                    #region ### Fontovi ###
                    // Unlike the media loops, a name match whose downloaded file is absent does
                    // not break, so later library fonts are still compared.
                    for (int i = 0; i < fajloviFontovi.Length; i++)
                    {
                        int iTackaInd = fajloviFontovi[i].Name.LastIndexOf(".");
                        string sTempImeFontaSaIndeksom = fajloviFontovi[i].Name.Substring(3,
                            iTackaInd - 3);
                        if (sTempImeFontaSaIndeksom.Length > 8)
                        {
                            sTempImeFontaSaIndeksom = sTempImeFontaSaIndeksom.Substring(0, 8);
                        }

                        iTackaInd = sImeMedija.LastIndexOf(".");
                        string sTempImeFontDownload = sImeMedija.Substring(0, iTackaInd);

                        if (sTempImeFontaSaIndeksom == sTempImeFontDownload)
                        {
                            #region popravi bug da ne nalazi font u Library-ju koji je prethodno bio obrisan iz Library-ja
                            // The downloaded font must still exist at its unprefixed path. If it
                            // does not, the flag is cleared and nothing is added or recorded for
                            // this match.
                            if (File.Exists(sPutanjaFontovi + sImeMedija))
                            {
                                #region Isti su fontovi koji se nalaze u Library-ju i koji se zele dowloadovati
                                // Identical content reuses library index i, which is also the
                                // return value.
                                if (FileCompare(fajloviFontovi[i].FullName, (sPutanjaFontovi + sImeMedija)))
                                {
                                    #region Ne kopiraj novi font jer je identican onom u Library-ju - Library ima prioritet
                                    bMedijaANemaUlibrary = false;
                                    MemorijskaLokacijaDownloadFontovi.Add(iMemorijskaLokacija);
                                    LibraryIndeksDownloadFontovi.Add(i);
                                    iLibraryIndex = i;
                                    break;
                                    #endregion
                                }
                                #region Postavi pitanje korisniku
                                #region Forma koja je u top-unu
                                System.Windows.Forms.Form f = new System.Windows.Forms.Form();
                                f.TopMost = true;
                                #endregion
                                DialogResult rezultat = MessageBox.Show(f,
                                    sOverwriteFontinLibraryText,
                                    sOverwriteFontinLibraryCaption,
                                    MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Question);

                                if (rezultat == DialogResult.Yes)
                                {
                                    #region Obrisi stari font u Library-ju i dodaj novi font sa istim imenom iz flasha
                                    bMedijaANemaUlibrary = false;
                                    File.Delete(fajloviFontovi[i].FullName);
                                    string sTempindeks = i.ToString().PadLeft(3, '0');
                                    // The download takes index i's prefix in place of the deleted
                                    // font. UcitajFontove runs only after the list entries are
                                    // added.
                                    FileRename(sPutanjaFontovi + sImeMedija, sPutanjaFontovi + sTempindeks
                                            + sImeMedija);
                                    iLibraryIndex = i;
                                    MemorijskaLokacijaDownloadFontovi.Add(iMemorijskaLokacija);
                                    LibraryIndeksDownloadFontovi.Add(i);
                                    UcitajFontove();
                                    #endregion
                                    break;
                                }
                                #region Dodaj novi font u Library-ju i promeni ime fonta
                                // No keeps both fonts. The download gets the first suffix p from 2
                                // upward for which ProveraMedijasaDuplimImenom returns false, then
                                // is added below.
                                int p = 2;
                                while (ProveraMedijasaDuplimImenom(fajloviFontovi, sImeMedija, p))
                                {
                                    p++;
                                }

                                string sTempImeSlike = sImeMedija.Substring(0, sImeMedija.LastIndexOf(".")) + "("
                                    + p.ToString() + ")" + sImeMedija.Substring(sImeMedija.LastIndexOf("."));
                                // The suffix sits before the extension; for example, big with p =
                                // 3 becomes big(3) followed by the original extension.
                                FileRename(sPutanjaFontovi + sImeMedija, sPutanjaFontovi + sTempImeSlike);
                                sImeMedija = sTempImeSlike;
                                bMedijaANemaUlibrary = true;
                                break;
                                #endregion
                            #endregion Postavi pitanje korisniku
                            #endregion Isti su fontovi koji se nalaze u Library-ju i koji se zele dowloadovati
                            }
                            else
                            {
                                bMedijaANemaUlibrary = false;
                            }
                            #endregion
                        }
                    }
                    #endregion

            // A new font takes the old iBrojFontova as both prefix and index, and that index is
            // returned.
            if (bMedijaANemaUlibrary)
            {
                string
                    sImeFonta = sImeMedija;

                string
                    sPutStariImeFonta = sPutanjaFontovi + sImeMedija;

                iBrojFontova++;

                int iTempIndexLibrary = iBrojFontova - 1;
                string sTempindeksFonta = iTempIndexLibrary.ToString();
                sTempindeksFonta = sTempindeksFonta.PadLeft(3, '0');
                FileRename(sPutStariImeFonta, sPutanjaFontovi + sTempindeksFonta + sImeFonta);

                iLibraryIndex = iTempIndexLibrary;

                MemorijskaLokacijaDownloadFontovi.Add(iMemorijskaLokacija);
                LibraryIndeksDownloadFontovi.Add(iTempIndexLibrary);
                // Called after the rename, so the prefixed file is already in the Fonts folder.
                UcitajFontove();
            }
            else
            {
                // The download is deleted only if present, because the absent-file case also
                // reaches this branch.
                if (File.Exists(sPutanjaFontovi + sImeMedija))
                {
                    File.Delete(sPutanjaFontovi + sImeMedija);
                }
            }
            return iLibraryIndex;
        }

        /// <summary>
        /// Poredi dva fajla
        /// </summary>
        /// <param name="file1">Prvi fajl</param>
        /// <param name="file2">Drugi fajl</param>
        /// <returns>True ako su fajlovi isti, False ako nisu isti</returns>
        private bool FileCompare(string file1, string file2)
        {
            // Identical path strings count as equal without opening either file.
            if (file1 == file2) { return true; }
            int file1byte;
            int file2byte;

            // Both files are opened with FileMode.Open, so a nonexistent file throws
            // FileNotFoundException.
            FileStream
                fs1     = new FileStream(file1, FileMode.Open);
            FileStream
                fs2     = new FileStream(file2, FileMode.Open);

            // Different lengths settle the result immediately.
            if (fs1.Length != fs2.Length)
            {
                fs1.Close();
                fs2.Close();
                return false;
            }

            // Reads both files in step until a byte differs or both end; equal lengths make both
            // reach -1 together. For example, 1,2,3 against 1,2,4 stops at 3 and 4 and gives
            // false.
            do
            {
                file1byte = fs1.ReadByte();
                file2byte = fs2.ReadByte();
            } while (file1byte == file2byte && file1byte != -1);
            fs1.Close();
            fs2.Close();

            // True only if the loop ended on equal values, which for equal-length files means both
            // reached end of file.
            return ((file1byte - file2byte) == 0);
        }

        /// <summary>
        /// Returns a new array of brojbajtova bytes taken from bIzvorni starting at pocetak. For
        /// example, pocetak 4 and brojbajtova 3 copy indexes 4, 5 and 6; a range past the end
        /// throws IndexOutOfRangeException.
        /// </summary>
        private byte[] IskopirajIzNiza(byte[] bIzvorni, int pocetak, int brojbajtova)
        {
            byte[] bTemp = new byte[brojbajtova];
            for (int i = 0; i < brojbajtova; i++)
            {
                bTemp[i] = bIzvorni[pocetak + i];
            }
            return bTemp;
        }

        /// <summary>
        /// XORs a delta with the previous frame into bLastFrame row by row. Delta rows are
        /// iEkvivalentnaSirina bytes; bLast and bLastFrame rows are iEkvivalentnaSirinaiDopuna
        /// bytes. For example, with widths 10 and 12, row 2 column 3 reads bUncompressed[23] and
        /// bLast[27] and writes bLastFrame[27]; bytes 10 and 11 of each padded row are left
        /// untouched.
        /// </summary>
        private void DecompressedFrame(byte[] bUncompressed, byte[] bLast,
            int iEkvivalentnaSirina, int iEkvivalentnaSirinaiDopuna)
        {
            for (int row = 0; row < iVisinaDispleja; row++)
            {
                for (int col = 0; col < iEkvivalentnaSirina; col++)
                {
                    bLastFrame[row * iEkvivalentnaSirinaiDopuna + col] 
                        = (byte)(bUncompressed[row * iEkvivalentnaSirina + col] 
                        ^ bLast[row * iEkvivalentnaSirinaiDopuna + col]);
                }
            }
        }

        /// <summary>
        /// Rebuilds a monochrome frame: one bit per pixel, rows of iSirinaDispleja/8 bytes, most
        /// significant bit leftmost. The result replaces bLastFrame from offset 0 and is drawn in
        /// black and white over a copy of Frame; Frame itself is only read.
        /// </summary>
        private System.Drawing.Bitmap DecompressedFrame(byte[] bUncompressed, byte[] bLast, System.Drawing.Bitmap Frame)
        {
            // Integer division; the row offsets below assume a width divisible by 8. For example,
            // 128×32 gives 512 bytes.
            int iVelicinaFrejma = (iVisinaDispleja * iSirinaDispleja) / 8; // izracunavanje broja bajtova u frejmu display-a
            byte[] bFrame = new byte[iVelicinaFrejma];

            // Sa XOR operacijom i compressed framea resenim pomocu RLE algoritma i last framea
            // dobija se frame
            for (int i = 0; i < bFrame.Length; i++)
            {
                // A zero delta bit keeps the previous pixel; for example, previous 10100000 with
                // delta 00100001 gives 10000001.
                bFrame[i] = (byte)(bUncompressed[i] ^ bLast[i]);
            }

            // Kopiranje Frame u LastFrame
            bFrame.CopyTo(bLastFrame, 0); // bLastFrame se dosledno poziva u toku prikazivanja jedne animacije

            // Generisanje objekta System.Bitmap, koji ce biti vracen iz ove funkcije
            // kao Frame
            MemoryStream mem = new MemoryStream();
            // The bitmap is re-encoded as BMP and its first 54 bytes, the 14-byte file header plus
            // the 40-byte info header, are skipped. The offsets below assume Frame saves at 24
            // bits per pixel with rows of exactly iSirinaDispleja*3 bytes, that is, a width whose
            // triple is a multiple of 4.
            Frame.Save(mem, System.Drawing.Imaging.ImageFormat.Bmp);
            byte[] a = mem.ToArray();
            byte[] b = new byte[a.Length - 54];
            for (int i = 0; i < (a.Length - 54); i++)
            {
                b[i] = a[54 + i];
            }

            // Konvertovanje frame-a u bitmap
            for (int m = 0, row = iVisinaDispleja, n = 0, col = iSirinaDispleja;
                m < row; m++)
            {
                for (int i = n; i < col; i++)
                {
                    // BMP rows are stored bottom-up, so frame row m is written to buffer row
                    // row-1-m, three bytes per pixel.
                    int pocetak = ((row - 1 - m + 0) * iSirinaDispleja * 3) + (i * 3);
                    // Selects bit 7 - i%8; for example, pixel 10 uses mask 2^5 = 32.
                    byte processByte = (byte)Math.Pow(2, 7 - (i % 8));
                    // Frame rows are W/8 bytes, so pixel i of row m sits in byte m*W/8 + i/8.
                    int byteINT = bFrame[(m - 0) * iSirinaDispleja / 8 + (i - n) / 8] & processByte;
                    // A set bit paints the pixel white in all three channels, a clear bit black.
                    if (byteINT > 0)
                    {
                        b[pocetak + 2] = 255;
                        b[pocetak + 1] = 255;
                        b[pocetak + 0] = 255;
                    }

                    else
                    {
                        b[pocetak + 2] = 0;
                        b[pocetak + 1] = 0;
                        b[pocetak + 0] = 0;
                    }
                }
            }
            // The edited pixels are put back behind the original header and decoded as a new
            // Bitmap. The MemoryStream is left open, since a Bitmap created from a stream needs it
            // while the bitmap is in use.
            b.CopyTo(a, 54);
            System.IO.Stream s = new System.IO.MemoryStream(a);
            System.Drawing.Bitmap btm = new System.Drawing.Bitmap(s);
            return btm;
        }

        /// <summary>
        /// Same as the monochrome overload but for one panel in a grid of iNumofVerticalDisplays by
        /// iNumofHorizontalDisplays. The frame covers only that panel and is painted into its band
        /// of the bitmap, so the other panels' pixels stay as Frame had them.
        /// </summary>
        private System.Drawing.Bitmap DecompressedFrameDownloadFromDisplay(byte[] bUncompressed, byte[] bLast,
            System.Drawing.Bitmap Frame)
        {
            // One panel's share of the frame; for example, 128×32 split into 2×2 panels gives
            // 512/4 = 128 bytes.
            int iVelicinaFrejma = (iVisinaDispleja * iSirinaDispleja) / 8 // izracunavanje broja bajtova u frejmu display-a
                                / (iNumofVerticalDisplays * iNumofHorizontalDisplays);
            byte[] bFrame = new byte[iVelicinaFrejma];

            // Sa XOR operacijom i compressed framea resenim pomocu RLE algoritma i last framea
            // dobija se frame
            for (int i = 0; i < bFrame.Length; i++)
            {
                bFrame[i] = (byte)(bUncompressed[i] ^ bLast[i]);
            }

            // Kopiranje Frame u LastFrame
            bFrame.CopyTo(bLastFrame, 0); // bLastFrame se dosledno poziva u toku prikazivanja jedne animacije

            // Generisanje objekta System.Bitmap, koji ce biti vracen iz ove funkcije
            // kao Frame
            MemoryStream mem = new MemoryStream();
            Frame.Save(mem, System.Drawing.Imaging.ImageFormat.Bmp);
            byte[] a = mem.ToArray();
            byte[] b = new byte[a.Length - 54];
            for (int i = 0; i < (a.Length - 54); i++)
            {
                b[i] = a[54 + i];
            }

            // Row and column band of the selected panel. With 2 vertical panels of 16 rows and
            // iVerticalDisplay 0, ic = 16 and row = 32, and panel row 0 (m = 16) goes to buffer
            // row 31, the top image row. iVerticalDisplay 1 fills image rows 16 to 31.
            int
                ic  = (iNumofVerticalDisplays - iVerticalDisplay - 1) * (iVisinaDispleja / iNumofVerticalDisplays),
                row = (iNumofVerticalDisplays - iVerticalDisplay) * (iVisinaDispleja / iNumofVerticalDisplays),
                n   = iHorizontalDisplay * (iSirinaDispleja / iNumofHorizontalDisplays),
                col = (iHorizontalDisplay + 1) * (iSirinaDispleja / iNumofHorizontalDisplays);

            // Konvertovanje frame-a u bitmap
            for (int m = ic;
                m < row; m++)
            {
                for (int i = n; i < col; i++)
                {
                    int pocetak = ((row - 1 - m + ic) * iSirinaDispleja * 3) + (i * 3);
                    // The mask uses the absolute column i, which matches the panel-relative bit
                    // only while the panel width is a multiple of 8.
                    byte processByte = (byte)Math.Pow(2, 7 - (i % 8));

                    // Panel rows are panel-width/8 bytes, and bits are read at panel-relative row
                    // m - ic and column i - n.
                    int byteINT = bFrame[(m - ic) * (iSirinaDispleja / iNumofHorizontalDisplays / 8) + 
                        ((i - n) / 8)] & processByte;
                    if (byteINT > 0)
                    {
                        b[pocetak + 2] = 255;
                        b[pocetak + 1] = 255;
                        b[pocetak + 0] = 255;
                    }

                    else
                    {
                        b[pocetak + 2] = 0;
                        b[pocetak + 1] = 0;
                        b[pocetak + 0] = 0;
                    }
                }
            }
            b.CopyTo(a, 54);
            System.IO.Stream s = new System.IO.MemoryStream(a);
            System.Drawing.Bitmap btm = new System.Drawing.Bitmap(s);
            return btm;
        }

        /// <summary>
        /// Grayscale version: one byte per pixel in row-major order, copied unchanged into all
        /// three channels to give gray levels 0 to 255.
        /// </summary>
        private System.Drawing.Bitmap DecompressedFrameGrayscale(byte[] bUncompressed, byte[] bLast,
            System.Drawing.Bitmap Frame)
        {
            // No division by 8 here: H*W bytes, so 128×32 gives 4096.
            int iVelicinaFrejma = (iVisinaDispleja * iSirinaDispleja); // izracunavanje broja bajtova u frejmu display-a
            byte[] bFrame = new byte[iVelicinaFrejma];

            // Sa XOR operacijom i compressed framea resenim pomocu RLE algoritma i last framea
            // dobija se frame
            for (int i = 0; i < bFrame.Length; i++)
            {
                bFrame[i] = (byte)(bUncompressed[i] ^ bLast[i]);
            }

            // Kopiranje Frame u LastFrame
            bFrame.CopyTo(bLastFrame, 0); // bLastFrame se dosledno poziva u toku prikazivanja jedne animacije

            // Generisanje objekta System.Bitmap, koji ce biti vracen iz ove funkcije
            // kao Frame
            MemoryStream mem = new MemoryStream();
            Frame.Save(mem, System.Drawing.Imaging.ImageFormat.Bmp);
            byte[] a = mem.ToArray();
            byte[] b = new byte[a.Length - 54];
            for (int i = 0; i < (a.Length - 54); i++)
            {
                b[i] = a[54 + i];
            }

            // Konvertovanje frame-a u bitmap
            for (int m = 0, row = iVisinaDispleja, n = 0, col = iSirinaDispleja;
                m < row; m++)
            {
                for (int i = n; i < col; i++)
                {
                    int pocetak = ((row - 1 - m + 0) * iSirinaDispleja * 3) + (i * 3);
                    // n is 0, so the index reduces to m*W + i.
                    int byteINT = (bFrame[(m - 0) * iSirinaDispleja + (i - n * 0)]);
                        b[pocetak + 2] = (byte)byteINT;
                        b[pocetak + 1] = (byte)byteINT;
                        b[pocetak + 0] = (byte)byteINT;
                }
            }
            b.CopyTo(a, 54);
            System.IO.Stream s = new System.IO.MemoryStream(a);
            System.Drawing.Bitmap btm = new System.Drawing.Bitmap(s);
            return btm;
        }

        /// <summary>
        /// Grayscale for one panel. Each value is passed through bRGBKonverzijaInverzniRED before
        /// being written to all three channels; pixels outside the panel keep Frame's values.
        /// </summary>
        private System.Drawing.Bitmap DecompressedFrameDownloadFromDisplayGrayscale(byte[] bUncompressed, byte[] bLast,
            System.Drawing.Bitmap Frame)
        {
            // For example, 4096 bytes over 2×2 panels gives 1024 bytes per panel.
            int iVelicinaFrejma = (iVisinaDispleja * iSirinaDispleja) // izracunavanje broja bajtova u frejmu display-a
                                / (iNumofVerticalDisplays * iNumofHorizontalDisplays);
            byte[] bFrame = new byte[iVelicinaFrejma];

            // Sa XOR operacijom i compressed framea resenim pomocu RLE algoritma i last framea
            // dobija se frame
            for (int i = 0; i < bFrame.Length; i++)
            {
                bFrame[i] = (byte)(bUncompressed[i] ^ bLast[i]);
            }

            // Kopiranje Frame u LastFrame
            bFrame.CopyTo(bLastFrame, 0); // bLastFrame se dosledno poziva u toku prikazivanja jedne animacije

            // Generisanje objekta System.Bitmap, koji ce biti vracen iz ove funkcije
            // kao Frame
            MemoryStream mem = new MemoryStream();
            Frame.Save(mem, System.Drawing.Imaging.ImageFormat.Bmp);
            byte[] a = mem.ToArray();
            byte[] b = new byte[a.Length - 54];
            for (int i = 0; i < (a.Length - 54); i++)
            {
                b[i] = a[54 + i];
            }

            int
                ic  = (iNumofVerticalDisplays - iVerticalDisplay - 1) * (iVisinaDispleja / iNumofVerticalDisplays),
                row = (iNumofVerticalDisplays - iVerticalDisplay) * (iVisinaDispleja / iNumofVerticalDisplays),
                n   = iHorizontalDisplay * (iSirinaDispleja / iNumofHorizontalDisplays),
                col = (iHorizontalDisplay + 1) * (iSirinaDispleja / iNumofHorizontalDisplays);

            // Konvertovanje frame-a u bitmap
            for (int m = ic;
                m < row; m++)
            {
                for (int i = n; i < col; i++)
                {
                    int pocetak = ((row - 1 - m + ic) * iSirinaDispleja * 3) + (i * 3);
                    // Panel rows are one panel-width of bytes long, and the table maps the byte
                    // from the display to the gray level shown.
                    int byteINT = bRGBKonverzijaInverzniRED[bFrame[(m - ic) * ((iSirinaDispleja /
                        iNumofHorizontalDisplays)) + (i - n)]];
                    b[pocetak + 2] = (byte)byteINT;
                    b[pocetak + 1] = (byte)byteINT;
                    b[pocetak + 0] = (byte)byteINT;
                }
            }
            b.CopyTo(a, 54);
            System.IO.Stream s = new System.IO.MemoryStream(a);
            System.Drawing.Bitmap btm = new System.Drawing.Bitmap(s);
            return btm;
        }

        /// <summary>
        /// RGB version: three bytes per pixel stored red, green, blue, copied into BMP order blue,
        /// green, red.
        /// </summary>
        private System.Drawing.Bitmap DecompressedFrameRGB(byte[] bUncompressed, byte[] bLast, 
            System.Drawing.Bitmap Frame)
        {
            int iVelicinaFrejma = (iVisinaDispleja * iSirinaDispleja) * 3; // izracunavanje broja bajtova u frejmu display-a
            byte[] bFrame = new byte[iVelicinaFrejma];

            // Sa XOR operacijom i compressed framea resenim pomocu RLE algoritma i last framea
            // dobija se frame
            for (int i = 0; i < bFrame.Length; i++)
            {
                bFrame[i] = (byte)(bUncompressed[i] ^ bLast[i]);
            }

            // Kopiranje Frame u LastFrame
            bFrame.CopyTo(bLastFrame, 0); // bLastFrame se dosledno poziva u toku prikazivanja jedne animacije

            // Generisanje objekta System.Bitmap, koji ce biti vracen iz ove funkcije
            // kao Frame
            MemoryStream mem = new MemoryStream();
            Frame.Save(mem, System.Drawing.Imaging.ImageFormat.Bmp);
            byte[] a = mem.ToArray();
            byte[] b = new byte[a.Length - 54];
            for (int i = 0; i < (a.Length - 54); i++)
            {
                b[i] = a[54 + i];
            }

            // Konvertovanje frame-a u bitmap
            for (int m = 0, row = iVisinaDispleja, n = 0, col = iSirinaDispleja;
                m < row; m++)
            {
                for (int i = n; i < col; i++)
                {
                    int pocetak = ((row - 1 - m + 0) * iSirinaDispleja * 3) + (i * 3);
                    // For example, source bytes R=10, G=20, B=30 are stored as 30, 20, 10, which
                    // the BMP reads back as the same colour.
                    b[pocetak] = bFrame[(((m - 0) * iSirinaDispleja + (i - n * 0)) * 3) + 2];
                    b[pocetak + 1] = bFrame[(((m - 0) * iSirinaDispleja + (i - n * 0)) * 3) + 1];
                    b[pocetak + 2] = bFrame[(((m - 0) * iSirinaDispleja + (i - n * 0)) * 3) + 0];
                }
            }
            b.CopyTo(a, 54);
            System.IO.Stream s = new System.IO.MemoryStream(a);
            System.Drawing.Bitmap btm = new System.Drawing.Bitmap(s);
            return btm;
        }

        /// <summary>
        /// RGB for one panel. Each channel is mapped through its own inverse table, and when bTRS
        /// is set TRS_Boje.KorigujBojuIzDispleja is then called for the pixel.
        /// </summary>
        private System.Drawing.Bitmap DecompressedFrameDownloadFromDisplayRGB(byte[] bUncompressed, byte[] bLast,
            System.Drawing.Bitmap Frame)
        {
            // Panel size in bytes is H*W*3 over the panel count; for example, 128×32 over 2×2
            // gives 3072.
            int iVelicinaFrejma = ((iVisinaDispleja * iSirinaDispleja) * 3) // izracunavanje broja bajtova u frejmu display-a
                                 / (iNumofVerticalDisplays * iNumofHorizontalDisplays);
            byte[] bFrame = new byte[iVelicinaFrejma];

            // Sa XOR operacijom i compressed framea resenim pomocu RLE algoritma i last framea
            // dobija se frame
            for (int i = 0; i < bFrame.Length; i++)
            {
                bFrame[i] = (byte)(bUncompressed[i] ^ bLast[i]);
            }

            // Kopiranje Frame u LastFrame
            bFrame.CopyTo(bLastFrame, 0); // bLastFrame se dosledno poziva u toku prikazivanja jedne animacije

            // Generisanje objekta System.Bitmap, koji ce biti vracen iz ove funkcije
            // kao Frame
            MemoryStream mem = new MemoryStream();
            Frame.Save(mem, System.Drawing.Imaging.ImageFormat.Bmp);
            byte[] a = mem.ToArray();
            byte[] b = new byte[a.Length - 54];
            for (int i = 0; i < (a.Length - 54); i++)
            {
                b[i] = a[54 + i];
            }

            int
                ic  = (iNumofVerticalDisplays - iVerticalDisplay - 1) * (iVisinaDispleja / iNumofVerticalDisplays),
                row = (iNumofVerticalDisplays - iVerticalDisplay) * (iVisinaDispleja / iNumofVerticalDisplays),
                n   = iHorizontalDisplay * (iSirinaDispleja / iNumofHorizontalDisplays),
                col = (iHorizontalDisplay + 1) * (iSirinaDispleja / iNumofHorizontalDisplays);

            // Konvertovanje frame-a u bitmap
            for (int m = ic;
                m < row; m++)
            {
                for (int i = n; i < col; i++)
                {
                    int pocetak = ((row - 1 - m + ic) * iSirinaDispleja * 3) + (i * 3);

                       // Source rows are panel-width*3 bytes. Byte +2 goes through the BLUE table
                       // into BMP offset 0, +1 through GREEN, and +0 through RED into offset 2.
                       b[pocetak + 0] = bRGBKonverzijaInverzniBLUE[bFrame[(((m - ic) * ((iSirinaDispleja /
                            iNumofHorizontalDisplays) * 3)) + (i - n) * 3) + 2]];
                        b[pocetak + 1] = bRGBKonverzijaInverzniGREEN[bFrame[(((m - ic) * ((iSirinaDispleja /
                            iNumofHorizontalDisplays) * 3)) + (i - n) * 3) + 1]];
                        b[pocetak + 2] = bRGBKonverzijaInverzniRED[bFrame[(((m - ic) * ((iSirinaDispleja /
                            iNumofHorizontalDisplays) * 3)) + (i - n) * 3) + 0]];

                        // Runs after the table lookups, so the call sees the mapped values at
                        // b[pocetak] through b[pocetak + 2].
                        if (bTRS)
                            TRS_Boje.KorigujBojuIzDispleja(b, pocetak);
                }
            }
            b.CopyTo(a, 54);
            System.IO.Stream s = new System.IO.MemoryStream(a);
            System.Drawing.Bitmap btm = new System.Drawing.Bitmap(s);
            return btm;
        }

        /// <summary>
        /// Expands the run-length stream into iBrojFrejmova whole frames, with frame size set by
        /// tipdispleja. Bytes other than 0 and 0xFF are literals; 0 followed by a count emits that
        /// many zeros; 0xFF followed by a count emits that many 0xFF bytes. For example, 5, 0, 3,
        /// 9, 255, 2 decodes to 5, 0, 0, 0, 9, 255, 255.
        /// </summary>
        private byte[] DekompresujNizBajtova(byte[] bUlaz, int iBrojFrejmova)
        {
            int BrojBajtovaUFrejmu = 0;
            if (tipdispleja == TipDispleja.monochrome)
            {
                BrojBajtovaUFrejmu = iVisinaDispleja * iSirinaDispleja / 8;
            }
            else if (tipdispleja == TipDispleja.Grayscale)
            {
                BrojBajtovaUFrejmu = iVisinaDispleja * iSirinaDispleja;
            }
            else if (tipdispleja == TipDispleja.RGB)
            {
                BrojBajtovaUFrejmu = iVisinaDispleja * iSirinaDispleja * 3;
            }

            // Sized for all frames up front; shorter output leaves the rest zero, and output past
            // the end throws. If tipdispleja matches none of the three types the size is 0, and
            // any literal or non-empty run throws.
            byte[] bTemp = new byte[BrojBajtovaUFrejmu * iBrojFrejmova];
            int CounterTemp = 0;
            for (int j = 0; j < bUlaz.Length; j++)
            {
                // A literal byte is copied as is.
                if (!(bUlaz[j] == 0) & !(bUlaz[j] == 0xFF))
                {
                    #region Copy One Bit
                    bTemp[CounterTemp] = bUlaz[j];
                    CounterTemp++;
                    #endregion
                }
                else if (bUlaz[j] == 0)
                {
                    #region Copy Block

                    // The count byte follows the escape, so a 0 as the last input byte throws when
                    // j + 1 is read. The count byte itself is skipped by j = j + 1, and counts
                    // range from 0 to 255.
                    int iCountCopy = bUlaz[j + 1];
                    byte[] bTemp1 = new byte[iCountCopy];
                    // bTemp1 is freshly zeroed, so this writes iCountCopy zeros and throws if the
                    // run does not fit in bTemp.
                    bTemp1.CopyTo(bTemp, CounterTemp);

                    j = j + 1;
                    CounterTemp = CounterTemp + iCountCopy;
                    #endregion
                }
                else if (bUlaz[j] == 255)
                {
                    #region Repeat One Bit
                    // The same layout for a run of 0xFF, which is the only way a 0xFF byte can
                    // appear in the output.
                    int iCountRepeat = bUlaz[j + 1];
                    byte[] bTemp1 = new byte[iCountRepeat];
                    for (int n = 0; n < iCountRepeat; n++)
                        bTemp1[n] = 255;
                    bTemp1.CopyTo(bTemp, CounterTemp);
                    j = j + 1;
                    CounterTemp = CounterTemp + iCountRepeat;
                    #endregion
                }
            }
            return bTemp;
        }

        /// <summary>
        /// The same decoder, with frames sized for one panel: the per-type size divided by the
        /// panel count. This matches the byte counts the DownloadFromDisplay frame methods read.
        /// </summary>
        private byte[] DekompresujNizBajtovaDownloadFromDisplay(byte[] bUlaz, int iBrojFrejmova)
        {
            int BrojBajtovaUFrejmu = 0;
            if (tipdispleja == TipDispleja.monochrome)
            {
                // For example, 128×32 monochrome over 2×2 panels gives 128 bytes per frame.
                BrojBajtovaUFrejmu = iVisinaDispleja * iSirinaDispleja / 8 
                            / (iNumofVerticalDisplays * iNumofHorizontalDisplays);
            }
            else if (tipdispleja == TipDispleja.Grayscale)
            {
                BrojBajtovaUFrejmu = iVisinaDispleja * iSirinaDispleja 
                            / (iNumofVerticalDisplays * iNumofHorizontalDisplays);
            }
            else if (tipdispleja == TipDispleja.RGB)
            {
                BrojBajtovaUFrejmu = iVisinaDispleja * iSirinaDispleja * 3
                            / (iNumofVerticalDisplays * iNumofHorizontalDisplays);
            }

            byte[] bTemp = new byte[BrojBajtovaUFrejmu * iBrojFrejmova];
            int CounterTemp = 0;
            // The decoding loop matches DekompresujNizBajtova, so the same escape, count and
            // overflow rules apply; only the output size differs.
            for (int j = 0; j < bUlaz.Length; j++)
            {
                if (!(bUlaz[j] == 0) & !(bUlaz[j] == 0xFF))
                {
                    #region Copy One Bit
                    bTemp[CounterTemp] = bUlaz[j];
                    CounterTemp++;
                    #endregion
                }
                else if (bUlaz[j] == 0)
                {
                    #region Copy Block

                    int iCountCopy = bUlaz[j + 1];
                    byte[] bTemp1 = new byte[iCountCopy];
                    bTemp1.CopyTo(bTemp, CounterTemp);

                    j = j + 1;
                    CounterTemp = CounterTemp + iCountCopy;
                    #endregion
                }
                else if (bUlaz[j] == 255)
                {
                    #region Repeat One Bit
                    int iCountRepeat = bUlaz[j + 1];
                    byte[] bTemp1 = new byte[iCountRepeat];
                    for (int n = 0; n < iCountRepeat; n++)
                        bTemp1[n] = 255;
                    bTemp1.CopyTo(bTemp, CounterTemp);
                    j = j + 1;
                    CounterTemp = CounterTemp + iCountRepeat;
                    #endregion
                }
            }
            return bTemp;
        }
        #endregion Metode za komunikaciju displej-a

        #endregion Klasa MainForm
    }
}
