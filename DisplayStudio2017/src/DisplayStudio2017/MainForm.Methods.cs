/*
 * Reconciles media and font files already written into the program's folders with the cached
 * library listings, and turns expanded frame data into bitmaps. For images (.bmp), wipes and
 * animations (.gif) and fonts, a file is matched by exact name against the cached FileInfo arrays.
 * A match with equal content reuses that library index; otherwise the file is added as a new entry
 * and the listing is refreshed. In each case the memory location and the chosen index are appended
 * together to parallel download lists. The frame methods expand run-length data, XOR each frame
 * with the previous one kept in the shared bLastFrame buffer, and paint the result into the pixel
 * area of a BMP copy of a template bitmap, for black-and-white, grayscale and RGB displays. The
 * DownloadFromDisplay variants handle one tile of a grid of iNumofHorizontalDisplays by
 * iNumofVerticalDisplays displays, chosen by iHorizontalDisplay and iVerticalDisplay.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net.Sockets;
using LORSATRO;
using System.Linq;


namespace DisplayStudio2017
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Type code 1 handles images under \Images\ listed as *.bmp, 2 handles wipes under \Wipes\
        /// and 3 handles animations under \Animations\, the last two listed as *.gif. Each code is
        /// tested with its own if, so any other value does nothing. The file must already be at
        /// sPutanja plus that folder plus sImeMedija. After validation, each path appends one entry
        /// to every Download list of its type, so position n of those lists forms one record.
        /// </summary>
        private void PoredjenjeSaLibrary(int iVrstaMedija, string sImeMedija, int iMemorijskaLokacija, int iBrojFrejmova)
        {
            // Rejects a name that is empty, contains a character invalid in file names or is . or
            // .. before it is joined into any path; nothing is recorded then.
            if (!JeIspravnoImeFajla(sImeMedija))
                return;
            // PostojiFajl true means no library entry can be reused, so the file is added as a new
            // one. False means an existing index was recorded and the file at the incoming path is
            // deleted at the end.
            bool PostojiFajl = true;
            if (iVrstaMedija == 1)
            {
                PostojiFajl = true;
                // fajloviSlike can be null before the folder has been listed; the loop is then
                // skipped and the image is treated as new.
                if (fajloviSlike != null)
                {
                    for (int i = 0; i < fajloviSlike.Length; i++)
                    {
                        int nastavaktacke = fajloviSlike[i].Name.LastIndexOf(".");
                        string imeSaNastavkom8 = fajloviSlike[i].Name;
                        string imeSaNastavkom16 = sImeMedija;
                        // Names are compared with ordinal, case-sensitive string equality, so
                        // Logo.bmp and logo.bmp do not match here even though Windows treats them
                        // as one file name.
                        if (imeSaNastavkom8 == imeSaNastavkom16)
                        {
                            // FileCompare returns true at once when both path strings are
                            // identical, and otherwise compares lengths and then bytes. Equal
                            // content records library index i and stops the search.
                            if (FileCompare(fajloviSlike[i].FullName, sPutanja + "\\Images\\" + sImeMedija))
                            {
                                PostojiFajl = false;
                                MemorijskaLokacijaDownloadSlike.Add(iMemorijskaLokacija);
                                LibraryIndeksDownloadSlike.Add(i);
                                break;
                            }
                            else
                            {
                                // dr is set to Yes, so a same-named file with different content
                                // takes the branch below: the library file is deleted and position
                                // i is recorded for the incoming file.
                                DialogResult dr = DialogResult.Yes;
                                if (dr == DialogResult.Yes)
                                {
                                    PostojiFajl = false;
                                    System.IO.File.Delete(fajloviSlike[i].FullName);
                                    FileRename(sPutanja + "\\Images\\" + sImeMedija, sPutanja + "\\Images\\" + sImeMedija);
                                    MemorijskaLokacijaDownloadSlike.Add(iMemorijskaLokacija);
                                    LibraryIndeksDownloadSlike.Add(i);
                                    break;
                                }
                                else
                                {
                                    int indeks = 2;
                                    while (ProveraMedijasaDuplimImenom(fajloviSlike, sImeMedija, indeks))
                                    {
                                        indeks++;
                                    }
                                    string sImeNovogFajla = sImeMedija.Substring(0, sImeMedija.LastIndexOf(".")) + "(" + indeks.ToString() + ")" + sImeMedija.Substring(sImeMedija.LastIndexOf("."));
                                    FileRename(sPutanja + "\\Images\\" + sImeMedija, sPutanja + "\\Images\\" + sImeNovogFajla);
                                    sImeMedija = sImeNovogFajla;
                                    PostojiFajl = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                // For a new entry the count is raised first, and x, the new count minus 1, is the
                // recorded index; with iBrojSlika at 4 the image becomes index 4 and the count
                // becomes 5. The folder is then listed again, so fajloviSlike includes the file
                // for later calls.
                if (PostojiFajl)
                {
                    string sImeNovogFajla = sImeMedija;
                    string sImeTrenutnogFajla = sPutanja + "\\Images\\" + sImeMedija;
                    string sLokacijaFajla = sImeTrenutnogFajla;
                    iBrojSlika += 1;
                    int x = iBrojSlika - 1;
                    FileRename(sLokacijaFajla, sPutanja + "\\Images\\" + sImeMedija);
                    sLokacijaFajla = sPutanja + "\\Images\\" + sImeMedija;
                    DirectoryInfo dir2 = new DirectoryInfo(sPutanja + "\\Images\\");
                    this.fajloviSlike = dir2.GetFiles("*.bmp");
                    Image slika = SlikaKon(sLokacijaFajla);
                    // Only a non-null result from SlikaKon is added to ListaSlika.
                    if (slika != null) ListaSlika.Add(slika);
                    MemorijskaLokacijaDownloadSlike.Add(iMemorijskaLokacija);
                    LibraryIndeksDownloadSlike.Add(x);
                }
                else
                {
                    // An existing index was recorded, so the file at the incoming path under
                    // \Images\ is removed.
                    System.IO.File.Delete(sPutanja + "\\Images\\" + sImeMedija);
                }
            }
            // Same flow for wipes, with a third list, BrojFrejmovaDownloadPrelazi, that holds the
            // caller's iBrojFrejmova next to the location and the index.
            if (iVrstaMedija == 2)
            {
                PostojiFajl = true;
                if (fajloviPrelazi != null)
                {
                    for (int i = 0; i < fajloviPrelazi.Length; i++)
                    {
                        int nastavaktacke = fajloviPrelazi[i].Name.LastIndexOf(".");
                        string imeSaNastavkom8 = fajloviPrelazi[i].Name;
                        nastavaktacke = sImeMedija.LastIndexOf(".");
                        string imeSaNastavkom16 = sImeMedija;
                        if (imeSaNastavkom8 == imeSaNastavkom16)
                        {
                            if (FileCompare(fajloviPrelazi[i].FullName, sPutanja + "\\Wipes\\" + sImeMedija))
                            {
                                PostojiFajl = false;
                                MemorijskaLokacijaDownloadPrelazi.Add(iMemorijskaLokacija);
                                LibraryIndeksDownloadPrelazi.Add(i);
                                BrojFrejmovaDownloadPrelazi.Add(iBrojFrejmova);
                                break;
                            }
                            else
                            {
                                DialogResult dr = DialogResult.Yes;
                                if (dr == DialogResult.Yes)
                                {
                                    PostojiFajl = false;
                                    System.IO.File.Delete(fajloviPrelazi[i].FullName);
                                    FileRename(sPutanja + "\\Wipes\\" + sImeMedija, sPutanja + "\\Wipes\\" + sImeMedija);
                                    MemorijskaLokacijaDownloadPrelazi.Add(iMemorijskaLokacija);
                                    LibraryIndeksDownloadPrelazi.Add(i);
                                    BrojFrejmovaDownloadPrelazi.Add(iBrojFrejmova);
                                    break;
                                }
                                else
                                {
                                    int indeks = 2;
                                    while (ProveraMedijasaDuplimImenom(fajloviPrelazi, sImeMedija, indeks))
                                    {
                                        indeks++;
                                    }
                                    string sImeNovogFajla = sImeMedija.Substring(0, sImeMedija.LastIndexOf(".")) + "(" + indeks.ToString() + ")" + sImeMedija.Substring(sImeMedija.LastIndexOf("."));
                                    FileRename(sPutanja + "\\Wipes\\" + sImeMedija, sPutanja + "\\Wipes\\" + sImeNovogFajla);
                                    sImeMedija = sImeNovogFajla;
                                    PostojiFajl = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                if (PostojiFajl)
                {
                    string sPutanjaDoIzvorisnihGifova = sPutanja + "\\Wipes\\";
                    string sImeMediaZaDok = sImeMedija;
                    string sLokacijaFajla = sPutanjaDoIzvorisnihGifova + sImeMedija;
                    iBrojPrelaza += 1;
                    // x is the new last index. The fixed-size arrays iGifBrFrPrelaza,
                    // iGifTrFrPrelazaLibrary and iGifTrFrPrelazaTimeline must already be long
                    // enough for it, or the assignments below throw IndexOutOfRangeException.
                    int x = iBrojPrelaza - 1;
                    FileRename(sLokacijaFajla, sPutanjaDoIzvorisnihGifova + sImeMediaZaDok);
                    DirectoryInfo dir2 = new DirectoryInfo(sPutanja + "\\Wipes\\");
                    // Listing *.gif again puts the new file into fajloviPrelazi, so later calls
                    // can match it by name.
                    this.fajloviPrelazi = dir2.GetFiles("*.gif");
                    sLokacijaFajla = sPutanjaDoIzvorisnihGifova + sImeMediaZaDok;
                    ListaPrelazaIF.Add(UcitajAnimacijaPrelaz(sLokacijaFajla));
                    // The frame count kept for the library comes from the GIF just loaded, the
                    // last element of ListaPrelazaIF, not from iBrojFrejmova. Both current-frame
                    // counters restart at 0.
                    iGifBrFrPrelaza[x] = ListaPrelazaIF[ListaPrelazaIF.Count - 1].iBrojFrejmova;
                    iGifTrFrPrelazaLibrary[x] = 0; iGifTrFrPrelazaTimeline[x] = 0;
                    MemorijskaLokacijaDownloadPrelazi.Add(iMemorijskaLokacija);
                    LibraryIndeksDownloadPrelazi.Add(x);
                    BrojFrejmovaDownloadPrelazi.Add(iBrojFrejmova);
                }
                else
                {
                    System.IO.File.Delete(sPutanja + "\\Wipes\\" + sImeMedija);
                }
            }
            // Same flow for animations, with three parallel Download lists and the
            // iGif...Animacija arrays indexed by the new position.
            if (iVrstaMedija == 3)
            {
                PostojiFajl = true;
                if (fajloviAnimacije != null)
                {
                    for (int i = 0; i < fajloviAnimacije.Length; i++)
                    {
                        int nastavaktacke = fajloviAnimacije[i].Name.LastIndexOf(".");
                        string imeSaNastavkom8 = fajloviAnimacije[i].Name;
                        nastavaktacke = sImeMedija.LastIndexOf(".");
                        string imeSaNastavkom16 = sImeMedija;
                        if (imeSaNastavkom8 == imeSaNastavkom16)
                        {
                            if (FileCompare(fajloviAnimacije[i].FullName, sPutanja + "\\Animations\\" + sImeMedija))
                            {
                                PostojiFajl = false;
                                MemorijskaLokacijaDownloadAnimacije.Add(iMemorijskaLokacija);
                                LibraryIndeksDownloadAnimacije.Add(i);
                                BrojFrejmovaDownloadAnimacije.Add(iBrojFrejmova);
                                break;
                            }
                            else
                            {
                                DialogResult dr = DialogResult.Yes;
                                if (dr == DialogResult.Yes)
                                {
                                    PostojiFajl = false;
                                    System.IO.File.Delete(fajloviAnimacije[i].FullName);
                                    MemorijskaLokacijaDownloadAnimacije.Add(iMemorijskaLokacija);
                                    LibraryIndeksDownloadAnimacije.Add(i);
                                    BrojFrejmovaDownloadAnimacije.Add(iBrojFrejmova);
                                    break;
                                }
                                else
                                {
                                    int indeks = 2;
                                    while (ProveraMedijasaDuplimImenom(fajloviAnimacije, sImeMedija, indeks))
                                    {
                                        indeks++;
                                    }
                                    string sImeNovogFajla = sImeMedija.Substring(0, sImeMedija.LastIndexOf(".")) + "(" + indeks.ToString() + ")" + sImeMedija.Substring(sImeMedija.LastIndexOf("."));
                                    sImeMedija = sImeNovogFajla;
                                    PostojiFajl = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                if (PostojiFajl)
                {
                    string sPutanjaDoIzvorisnihGifova = sPutanja + "\\Animations\\";
                    string sImeMediaZaDok = sImeMedija;
                    string sLokacijaFajla = sPutanjaDoIzvorisnihGifova + sImeMedija;
                    iBrojAnimacija += 1;
                    // As with wipes, x must fit inside iGifBrFrAnimacija, iGifTrFrAnimacijaLibrary
                    // and iGifTrFrAnimacijaTimeline.
                    int x = iBrojAnimacija - 1;
                    FileRename(sLokacijaFajla, sPutanjaDoIzvorisnihGifova + sImeMediaZaDok);
                    DirectoryInfo dir2 = new DirectoryInfo(sPutanja + "\\Animations\\");
                    this.fajloviAnimacije = dir2.GetFiles("*.gif");
                    sLokacijaFajla = sPutanjaDoIzvorisnihGifova + sImeMediaZaDok;
                    ListaAnimacijaIF.Add(UcitajAnimacijaPrelaz(sLokacijaFajla));
                    // The frame count is read from the animation just added to ListaAnimacijaIF,
                    // and both current-frame counters restart at 0.
                    iGifBrFrAnimacija[x] = ListaAnimacijaIF[ListaAnimacijaIF.Count - 1].iBrojFrejmova;
                    iGifTrFrAnimacijaLibrary[x] = 0; iGifTrFrAnimacijaTimeline[x] = 0;
                    MemorijskaLokacijaDownloadAnimacije.Add(iMemorijskaLokacija);
                    LibraryIndeksDownloadAnimacije.Add(x);
                    BrojFrejmovaDownloadAnimacije.Add(iBrojFrejmova);
                }
                else
                {
                    // An existing index was recorded, so the file at the incoming path under
                    // \Animations\ is removed.
                    System.IO.File.Delete(sPutanja + "\\Animations\\" + sImeMedija);
                }
            }

        }
        /// <summary>
        /// Returns the library index used for the font: position i when a same-named file is
        /// matched, or the new index when the font is added. For an invalid name it returns 0 and
        /// records nothing. fajloviFontovi is read without a null check, so it must already be
        /// listed. The incoming file is expected at sPutanjaFontovi + sImeMedija, so
        /// sPutanjaFontovi must end with a separator.
        /// </summary>
        private int PoredjenjeSaFontLibrary(string sImeMedija, int iMemorijskaLokacija)
        {
            bool PostojiFajl = true;
            int indeksZaVraćanje = 0;
            if (!JeIspravnoImeFajla(sImeMedija))
                return indeksZaVraćanje;
            for (int i = 0; i < fajloviFontovi.Length; i++)
            {
                int nastavaktacke = fajloviFontovi[i].Name.LastIndexOf(".");
                string imeSaNastavkom8 = fajloviFontovi[i].Name;
                nastavaktacke = sImeMedija.LastIndexOf(".");
                string imeSaNastavkom16 = sImeMedija;
                if (imeSaNastavkom8 == imeSaNastavkom16)
                {
                    // If no file exists at the incoming path, the name match alone sets
                    // PostojiFajl to false without a break. Nothing is recorded, nothing is
                    // deleted and the method returns 0.
                    if (System.IO.File.Exists(sPutanjaFontovi + sImeMedija))
                    {
                        if (FileCompare(fajloviFontovi[i].FullName, sPutanjaFontovi + sImeMedija))
                        {
                            PostojiFajl = false;
                            MemorijskaLokacijaDownloadFontovi.Add(iMemorijskaLokacija);
                            LibraryIndeksDownloadFontovi.Add(i);
                            indeksZaVraćanje = i;
                            break;
                        }

                        else
                        {
                            // dr is set to Yes: the differing library font is deleted, index i is
                            // reused and returned, and UcitajFontove runs before the loop ends.
                            DialogResult dr = DialogResult.Yes;
                            if (dr == DialogResult.Yes)
                            {
                                PostojiFajl = false;
                                System.IO.File.Delete(fajloviFontovi[i].FullName);
                                FileRename(sPutanjaFontovi + sImeMedija, sPutanjaFontovi + sImeMedija);
                                indeksZaVraćanje = i;
                                MemorijskaLokacijaDownloadFontovi.Add(iMemorijskaLokacija);
                                LibraryIndeksDownloadFontovi.Add(i);
                                UcitajFontove();
                                break;
                            }
                            else
                            {
                                int indeks = 2;
                                while (ProveraMedijasaDuplimImenom(fajloviFontovi, sImeMedija, indeks))
                                {
                                    indeks++;
                                }
                                string sImeNovogFajla = sImeMedija.Substring(0, sImeMedija.LastIndexOf(".")) + "(" + indeks.ToString() + ")" + sImeMedija.Substring(sImeMedija.LastIndexOf("."));
                                FileRename(sPutanjaFontovi + sImeMedija, sPutanjaFontovi + sImeNovogFajla);
                                sImeMedija = sImeNovogFajla;
                                PostojiFajl = true;
                                break;
                            }
                        }
                    }
                    else PostojiFajl = false;
                }
            }
            if (PostojiFajl)
            {
                string sImeNovogFajla = sImeMedija;
                string sLokacijaFajla = sPutanjaFontovi + sImeMedija;
                // For a new font with iBrojFontova at 3, the font gets index 3, the count becomes
                // 4 and 3 is returned. fajloviFontovi is not listed again in this method;
                // UcitajFontove runs after the lists are updated.
                iBrojFontova += 1;
                int x = iBrojFontova - 1;
                FileRename(sLokacijaFajla, sPutanjaFontovi + sImeNovogFajla);
                indeksZaVraćanje = x;
                MemorijskaLokacijaDownloadFontovi.Add(iMemorijskaLokacija);
                LibraryIndeksDownloadFontovi.Add(x);
                UcitajFontove();
            }
            else
            {
                // An existing index was recorded. The file at the incoming path is deleted only if
                // it is still there, so a missing file is not an error.
                if (System.IO.File.Exists(sPutanjaFontovi + sImeMedija))
                {
                    System.IO.File.Delete(sPutanjaFontovi + sImeMedija);
                }
            }
            return indeksZaVraćanje;
        }
        /// <summary>
        /// Path.GetInvalidFileNameChars includes the directory separators, so a name that passes
        /// cannot point into another folder. . and .. are checked separately because they contain
        /// no invalid character.
        /// </summary>
        private static bool JeIspravnoImeFajla(string sIme)
        {
            return !string.IsNullOrEmpty(sIme)
                && sIme.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                && sIme != "." && sIme != "..";
        }
        /// <summary>
        /// Compares two files byte for byte. It returns false when either path is missing, and true
        /// without opening anything when the two path strings are identical; only otherwise are
        /// both files opened.
        /// </summary>
        private bool FileCompare(string file1, string file2)
        {
            if (!System.IO.File.Exists(file1) || !System.IO.File.Exists(file2))
                return false;
            if (file1 == file2)
            {
                return true;
            }

            int file1byte;
            int file2byte;
            FileStream fs1;
            FileStream fs2;

            // Open the two files.
            fs1 = new FileStream(file1, FileMode.Open);
            fs2 = new FileStream(file2, FileMode.Open);

            // Check the file sizes. If they are not the same, the files
            // are not the same.
            if (fs1.Length != fs2.Length)
            {
                // Close the file
                fs1.Close();
                fs2.Close();

                // Return false to indicate files are different
                return false;
            }

            // Read and compare a byte from each file until either a
            // non-matching set of bytes is found or until the end of
            // file1 is reached.
            do
            {
                // Read one byte from each file.
                file1byte = fs1.ReadByte();
                file2byte = fs2.ReadByte();
            }
            while ((file1byte == file2byte) && (file1byte != -1));

            // Close the files.
            fs1.Close();
            // For identical files both reads have returned -1, because equal lengths end both
            // streams together. Two empty files also end here, after a single read of each.
            fs2.Close();

            // Return the success of the comparison. "file1byte" is 
            // equal to "file2byte" at this point only if the files are 
            // the same.
            return ((file1byte - file2byte) == 0);
        }
        //Nize za prosledjivanje u sub programe:
        #region NIZOVI
        public static byte[] IskopirajIzNiza(byte[] bIzvorni, int pocetak, int brojbajtova)
        {
            //Ova metoda vraca isecak iz jednog niza bajtova.
            byte[] bIzlaz = new byte[brojbajtova];
            // Copies brojbajtova bytes starting at pocetak; with pocetak 4 and brojbajtova 3 the
            // result holds source bytes 4, 5 and 6. The range must lie inside bIzvorni or indexing
            // throws, and a brojbajtova of 0 gives an empty array.
            for (int i = 0; i < brojbajtova; i++)
            {
                bIzlaz[i] = bIzvorni[pocetak + i];
            }
            return bIzlaz;
        }
        /// <summary>
        /// Writes the XOR of each expanded frame row with the previous frame directly into the
        /// field bLastFrame and returns nothing. Expanded rows are packed at iEkvivalentnaSirina
        /// bytes, while bLast and bLastFrame use a row stride of iEkvivalentnaSirinaiDopuna. With 5
        /// and 8, byte 2 of row 1 reads bUncompressed[7] and bLast[10] and writes bLastFrame[10].
        /// Bytes past iEkvivalentnaSirina in each padded row are left unchanged.
        /// </summary>
        private void DecompressedFrame(byte[] bUncompressed, byte[] bLast, int iEkvivalentnaSirina, int iEkvivalentnaSirinaiDopuna)
        {
            //Ova metoda iz kompresovanog frejma i frejma iz serije koja je prethodila inicijalnom- racuna koji je pravi treutni frejm.
            for (int k = 0; k < iVisinaDispleja; k++)
            {
                for (int i = 0; i < iEkvivalentnaSirina; i++)
                {
                    bLastFrame[k * iEkvivalentnaSirinaiDopuna + i] = (byte)(bUncompressed[k * iEkvivalentnaSirina + i] ^ bLast[k * iEkvivalentnaSirinaiDopuna + i]);
                }
            }
        }
        /// <summary>
        /// Black-and-white frame at one bit per pixel, so h*w/8 bytes. The XOR result is copied
        /// into bLastFrame, which must be at least that long. It is then painted into a BMP copy of
        /// Frame and returned as a new Bitmap; Frame itself is only saved to a stream, not changed.
        /// </summary>
        private Bitmap DecompressedFrame(byte[] bUncompressed, byte[] bLast, Bitmap Frame)
        {
            //Ova metoda vraca izracunat trenutni frejm kao Bitmap. Za razliku od prethodne ova metoda je izvedena na dizajnerskom modulu:
            int brojac = iVisinaDispleja * iSirinaDispleja / 8;
            byte[] bTest = new byte[brojac];
            for (int i = 0; i < bTest.Length; i++)
            {
                bTest[i] = (byte)(bUncompressed[i] ^ bLast[i]);
            }

            bTest.CopyTo(bLastFrame, 0);

            MemoryStream ms = new MemoryStream();
            Frame.Save(ms, ImageFormat.Bmp);
            byte[] bArray = ms.ToArray();
            // The first 54 bytes are the 14-byte BMP file header plus the 40-byte BITMAPINFOHEADER
            // that Bitmap.Save writes; the pixel data follows.
            byte[] bArrayBezHeadera = new byte[bArray.Length - 54];
            for (int i = 0; i < bArray.Length - 54; i++)
            {
                bArrayBezHeadera[i] = bArray[54 + i];
            }

            int ispravanY, ispravanYPrethodni, j, i2;
            ispravanYPrethodni = 0;
            ispravanY = iVisinaDispleja;
            j = 0;	//Prvo pitanje je sta zelim dase prikaze na displeju?
            i2 = iSirinaDispleja;
            for (int k = ispravanYPrethodni; k < ispravanY; k++)				//U redu za displej, rekurzivno, od visine do visine
            {
                for (int i = j; i < i2; i++)		/////prolazim kroz svaku kolonu za jedan red displeja
                {
                    int lok, i8;
                    // BMP pixel rows are stored bottom-up, so display row k goes to stored row
                    // h-1-k. The row length of width*3 assumes Frame saves at 24 bits per pixel
                    // with rows that need no padding to 4 bytes, which holds when the width is a
                    // multiple of 4.
                    int index = (ispravanY - 1 - k + ispravanYPrethodni) * iSirinaDispleja * 3 + i * 3;	//Index 8bitne slike na lokaciju bajta
                    // Pixels are packed most significant bit first: pixel i = 10 of row k tests
                    // mask 2^(7-2) = 32 in byte k*w/8 + 1. A set bit paints white and a clear bit
                    // black.
                    byte suma = (byte)Math.Pow(2, 7 - (i % 8));	//stepen broja 2
                    lok = (k - ispravanYPrethodni) * iSirinaDispleja / 8 + (i - j) / 8;									//Lokacija bajta od 8 bita su podeljeni za pojedinacna polja na displeju svako po jedan bajt
                    i8 = bTest[lok] & suma;
                    //Rekao sam prethodno da se svakom pikselu pristupa preko tri podindeksa koji definisu njegovu boju.
                    if (i8 > 0)				//i8 je 1 ili 0 sta je piksela na displeju.
                    {
                        bArrayBezHeadera[index + 2] = 255;
                        bArrayBezHeadera[index + 1] = 255;
                        bArrayBezHeadera[index + 0] = 255;
                    }
                    else
                    {
                        bArrayBezHeadera[index + 2] = 0;
                        bArrayBezHeadera[index + 1] = 0;
                        bArrayBezHeadera[index + 0] = 0;
                    }
                }
            }
            bArrayBezHeadera.CopyTo(bArray, 54);
            // The stream is left open because GDI+ needs the source stream for as long as a Bitmap
            // built from it is in use.
            Stream strm = new MemoryStream(bArray);
            Bitmap frame = new Bitmap(strm);
            return frame;
        }
        /// <summary>
        /// Black-and-white conversion for a single display tile. bUncompressed holds only that
        /// tile, visina*sirina/8 divided by the number of tiles. The result is painted into the
        /// tile's area of a sirina by visina clone of Frame, and pixels outside that area keep
        /// Frame's content.
        /// </summary>
        private Bitmap DecompressedFrameDownloadFromDisplay(byte[] bUncompressed, byte[] bLast, Bitmap Frame, int sirina, int visina)
        {
            //Ova metoda vraca izracunat trenutni frejm kao Bitmap. Za razliku od prethodne ova metoda je izvedena na dizajnerskom modulu:
            int brojac = visina * sirina / 8 / (iNumofVerticalDisplays * iNumofHorizontalDisplays);
            byte[] bTest = new byte[brojac];
            for (int i = 0; i < bTest.Length; i++)
            {
                bTest[i] = (byte)(bUncompressed[i] ^ bLast[i]);
            }

            bTest.CopyTo(bLastFrame, 0);

            MemoryStream ms = new MemoryStream();
            // Frame must be at least sirina by visina, or Clone throws.
            Bitmap emptyBitmapToCopyExact = Frame.Clone(new Rectangle(0, 0, sirina, visina), Frame.PixelFormat);
            emptyBitmapToCopyExact.Save(ms, ImageFormat.Bmp);
            byte[] bArray = ms.ToArray();
            byte[] bArrayBezHeadera = new byte[bArray.Length - 54];
            for (int i = 0; i < bArray.Length - 54; i++)
            {
                bArrayBezHeadera[i] = bArray[54 + i];
            }

            int ispravanY, ispravanYPrethodni, j, i2;
            // Tile bounds: with visina 32 and two rows of displays, iVerticalDisplay 0 gives k
            // from 16 to 31. The flip below maps k = 16 to stored row 31, the top image row, so
            // display 0 is the top band. Columns run from j up to i2, for example 64 to 127 for
            // the second of two tiles across 128 pixels.
            ispravanYPrethodni = (iNumofVerticalDisplays - iVerticalDisplay - 1) * (visina / iNumofVerticalDisplays);
            ispravanY = (iNumofVerticalDisplays - iVerticalDisplay) * (visina / iNumofVerticalDisplays);
            j = iHorizontalDisplay * (sirina / iNumofHorizontalDisplays);	//Prvo pitanje je sta zelim dase prikaze na displeju?
            i2 = (iHorizontalDisplay + 1) * (sirina / iNumofHorizontalDisplays);
            for (int k = ispravanYPrethodni; k < ispravanY; k++)				//U redu za displej, rekurzivno, od visine do visine
            {
                for (int i = j; i < i2; i++)		/////prolazim kroz svaku kolonu za jedan red displeja
                {
                    int lok, i8;
                    int index = (ispravanY - 1 - k + ispravanYPrethodni) * sirina * 3 + i * 3;	//Index 8bitne slike na lokaciju bajta
                    byte suma = (byte)Math.Pow(2, 7 - (i % 8));	//stepen broja 2
                    // The byte offset is relative to the tile, at
                    // sirina/iNumofHorizontalDisplays/8 bytes per tile row. The mask uses i % 8,
                    // which equals the tile-relative bit when j is a multiple of 8.
                    lok = (k - ispravanYPrethodni) * (sirina / iNumofHorizontalDisplays / 8) + (i - j) / 8;									//Lokacija bajta od 8 bita su podeljeni za pojedinacna polja na displeju svako po jedan bajt
                    i8 = bTest[lok] & suma;
                    //Rekao sam prethodno da se svakom pikselu pristupa preko tri podindeksa koji definisu njegovu boju.
                    if (i8 > 0)				//i8 je 1 ili 0 sta je piksela na displeju.
                    {
                        bArrayBezHeadera[index + 2] = 255;
                        bArrayBezHeadera[index + 1] = 255;
                        bArrayBezHeadera[index + 0] = 255;

                    }
                    else
                    {
                        bArrayBezHeadera[index + 2] = 0;
                        bArrayBezHeadera[index + 1] = 0;
                        bArrayBezHeadera[index + 0] = 0;
                    }
                }
            }
            bArrayBezHeadera.CopyTo(bArray, 54);
            Stream strm = new MemoryStream(bArray);
            Bitmap tmpFrame = new Bitmap(strm);
            // The tile image is drawn at the origin onto a black bitmap of the full display size.
            // It is cropped, or given a black margin, when sirina and visina differ from
            // iSirinaDispleja and iVisinaDispleja.
            Bitmap emptyBitmap = new Bitmap(iSirinaDispleja, iVisinaDispleja);
            using (var gr = Graphics.FromImage(emptyBitmap))
            {
                gr.FillRectangle(Brushes.Black, 0, 0, emptyBitmap.Width, emptyBitmap.Height);
                gr.DrawImage(tmpFrame, new Point(0, 0));
            }

            return emptyBitmap;
        }
        /// <summary>
        /// Grayscale frame at one byte per pixel, h*w bytes. Each value is XORed with bLast, stored
        /// in bLastFrame and copied to all three BMP channels, so it shows as a shade of gray.
        /// </summary>
        private Bitmap DecompressedFrameGrayscale(byte[] bUncompressed, byte[] bLast, Bitmap Frame)
        {
            int brojac = iVisinaDispleja * iSirinaDispleja;
            byte[] bTest = new byte[brojac];
            for (int i = 0; i < bTest.Length; i++)
            {
                bTest[i] = (byte)(bUncompressed[i] ^ bLast[i]);
            }

            bTest.CopyTo(bLastFrame, 0);

            MemoryStream ms = new MemoryStream();
            Frame.Save(ms, ImageFormat.Bmp);
            byte[] bArray = ms.ToArray();
            byte[] bArrayBezHeadera = new byte[bArray.Length - 54];
            for (int i = 0; i < bArray.Length - 54; i++)
            {
                bArrayBezHeadera[i] = bArray[54 + i];
            }

            int ispravanY, ispravanYPrethodni, j, i2;
            ispravanYPrethodni = 0;
            ispravanY = iVisinaDispleja;
            j = 0;	//Prvo pitanje je sta zelim dase prikaze na displeju?
            i2 = iSirinaDispleja;
            for (int k = ispravanYPrethodni; k < ispravanY; k++)				//U redu za displej, rekurzivno, od visine do visine
            {
                for (int i = j; i < i2; i++)		/////prolazim kroz svaku kolonu za jedan red displeja
                {
                    int index = (ispravanY - 1 - k + ispravanYPrethodni) * iSirinaDispleja * 3 + i * 3;	//Index 8bitne slike na lokaciju bajta

                    // The index is relative to the tile; here j and ispravanYPrethodni are 0, so
                    // it reduces to k*w + i.
                    byte color = bTest[(k - ispravanYPrethodni) * (iSirinaDispleja) + i - j];

                    //Rekao sam prethodno da se svakom pikselu pristupa preko tri podindeksa koji definisu njegovu boju.
                    bArrayBezHeadera[index + 2] = color;
                    bArrayBezHeadera[index + 1] = color;
                    bArrayBezHeadera[index + 0] = color;
                }
            }
            bArrayBezHeadera.CopyTo(bArray, 54);
            Stream strm = new MemoryStream(bArray);
            Bitmap outputFrame = new Bitmap(strm);
            return outputFrame;
        }
        /// <summary>
        /// Grayscale tile variant. It takes both sizes from iSirinaDispleja and iVisinaDispleja,
        /// saves all of Frame without cloning, and returns the result without drawing it onto a
        /// black canvas.
        /// </summary>
        private Bitmap DecompressedFrameDownloadFromDisplayGrayscale(byte[] bUncompressed, byte[] bLast, Bitmap Frame)
        {
            int brojac = iVisinaDispleja * iSirinaDispleja / (iNumofVerticalDisplays * iNumofHorizontalDisplays);
            byte[] bTest = new byte[brojac];
            for (int i = 0; i < bTest.Length; i++)
            {
                bTest[i] = (byte)(bUncompressed[i] ^ bLast[i]);
            }

            bTest.CopyTo(bLastFrame, 0);

            MemoryStream ms = new MemoryStream();
            Frame.Save(ms, ImageFormat.Bmp);
            byte[] bArray = ms.ToArray();
            byte[] bArrayBezHeadera = new byte[bArray.Length - 54];
            for (int i = 0; i < bArray.Length - 54; i++)
            {
                bArrayBezHeadera[i] = bArray[54 + i];
            }

            int ispravanY, ispravanYPrethodni, j, i2;
            ispravanYPrethodni = (iNumofVerticalDisplays - iVerticalDisplay - 1) * (iVisinaDispleja / iNumofVerticalDisplays);
            ispravanY = (iNumofVerticalDisplays - iVerticalDisplay) * (iVisinaDispleja / iNumofVerticalDisplays);
            j = iHorizontalDisplay * (iSirinaDispleja / iNumofHorizontalDisplays);	//Prvo pitanje je sta zelim dase prikaze na displeju?
            i2 = (iHorizontalDisplay + 1) * (iSirinaDispleja / iNumofHorizontalDisplays);
            for (int k = ispravanYPrethodni; k < ispravanY; k++)				//U redu za displej, rekurzivno, od visine do visine
            {
                for (int i = j; i < i2; i++)		/////prolazim kroz svaku kolonu za jedan red displeja
                {
                    int index = (ispravanY - 1 - k + ispravanYPrethodni) * iSirinaDispleja * 3 + i * 3;	//Index 8bitne slike na lokaciju bajta
                    // Each stored value is mapped through the table bRGBKonverzijaInverzniRED
                    // before it is copied to all three channels; the table needs an entry for
                    // every byte value that occurs.
                    byte color = bRGBKonverzijaInverzniRED[bTest[(k - ispravanYPrethodni) * (iSirinaDispleja / iNumofHorizontalDisplays) + i - j]];

                    //Rekao sam prethodno da se svakom pikselu pristupa preko tri podindeksa koji definisu njegovu boju.
                    bArrayBezHeadera[index + 2] = color;
                    bArrayBezHeadera[index + 1] = color;
                    bArrayBezHeadera[index + 0] = color;
                }
            }
            bArrayBezHeadera.CopyTo(bArray, 54);
            Stream strm = new MemoryStream(bArray);
            Bitmap outputFrame = new Bitmap(strm);
            return outputFrame;
        }

        /// <summary>
        /// RGB frame at three bytes per pixel in red, green, blue order, h*w*3 bytes. After the XOR
        /// and the copy into bLastFrame, the bytes are written in reverse because BMP pixel data is
        /// stored blue, green, red.
        /// </summary>
        private Bitmap DecompressedFrameRGB(byte[] bUncompressed, byte[] bLast, Bitmap Frame)
        {
            int brojac = iVisinaDispleja * iSirinaDispleja * 3;
            byte[] bTest = new byte[brojac];
            for (int i = 0; i < bTest.Length; i++)
            {
                bTest[i] = (byte)(bUncompressed[i] ^ bLast[i]);
            }

            bTest.CopyTo(bLastFrame, 0);

            MemoryStream ms = new MemoryStream();
            Frame.Save(ms, ImageFormat.Bmp);
            byte[] bArray = ms.ToArray();
            byte[] bArrayBezHeadera = new byte[bArray.Length - 54];
            for (int i = 0; i < bArray.Length - 54; i++)
            {
                bArrayBezHeadera[i] = bArray[54 + i];
            }

            int ispravanY, ispravanYPrethodni, j, i2;
            ispravanYPrethodni = 0;
            ispravanY = iVisinaDispleja;
            j = 0;	//Prvo pitanje je sta zelim dase prikaze na displeju?
            i2 = iSirinaDispleja;
            for (int k = ispravanYPrethodni; k < ispravanY; k++)				//U redu za displej, rekurzivno, od visine do visine
            {
                for (int i = j; i < i2; i++)		/////prolazim kroz svaku kolonu za jedan red displeja
                {
                    int index = (ispravanY - 1 - k + ispravanYPrethodni) * iSirinaDispleja * 3 + i * 3;	//Index 8bitne slike na lokaciju bajta

                    bArrayBezHeadera[index] = bTest[(k - ispravanYPrethodni) * (iSirinaDispleja) * 3 + (i - j) * 3 + 2];
                    bArrayBezHeadera[index + 1] = bTest[(k - ispravanYPrethodni) * (iSirinaDispleja) * 3 + (i - j) * 3 + 1];
                    bArrayBezHeadera[index + 2] = bTest[(k - ispravanYPrethodni) * (iSirinaDispleja) * 3 + (i - j) * 3];

                }
            }
            bArrayBezHeadera.CopyTo(bArray, 54);
            Stream strm = new MemoryStream(bArray);
            Bitmap outputFrame = new Bitmap(strm);
            return outputFrame;
        }
        /// <summary>
        /// RGB tile variant with two input formats. With bTrueColor16 set, bUncompressed is used as
        /// is, at six bytes per pixel, with no XOR and no update of bLastFrame. Otherwise three
        /// bytes per pixel are XORed with bLast and stored in bLastFrame.
        /// </summary>
        private Bitmap DecompressedFrameDownloadFromDisplayRGB(byte[] bUncompressed, byte[] bLast, Bitmap Frame, int sirina, int visina)
        {
            int brojac = visina * sirina * 3 / (iNumofVerticalDisplays * iNumofHorizontalDisplays);
            byte[] bTest = new byte[brojac];
            if (bTrueColor16)
            {
                brojac *= 2;
                bTest = bUncompressed;
            }
            else
            {
                for (int i = 0; i < bTest.Length; i++)
                {
                    bTest[i] = (byte)(bUncompressed[i] ^ bLast[i]);
                }
                bTest.CopyTo(bLastFrame, 0);
            }

            MemoryStream ms = new MemoryStream();
            Bitmap emptyBitmapToCopyExact = Frame.Clone(new Rectangle(0, 0, sirina, visina), Frame.PixelFormat);
            emptyBitmapToCopyExact.Save(ms, ImageFormat.Bmp);
            byte[] bArray = ms.ToArray();
            byte[] bArrayBezHeadera = new byte[bArray.Length - 54];
            for (int i = 0; i < bArray.Length - 54; i++)
            {
                bArrayBezHeadera[i] = bArray[54 + i];
            }

            int ispravanY, ispravanYPrethodni, j, i2;
            ispravanYPrethodni = (iNumofVerticalDisplays - iVerticalDisplay - 1) * (visina / iNumofVerticalDisplays);
            ispravanY = (iNumofVerticalDisplays - iVerticalDisplay) * (visina / iNumofVerticalDisplays);
            j = iHorizontalDisplay * (sirina / iNumofHorizontalDisplays);	//Prvo pitanje je sta zelim dase prikaze na displeju?
            i2 = (iHorizontalDisplay + 1) * (sirina / iNumofHorizontalDisplays);
            for (int k = ispravanYPrethodni; k < ispravanY; k++)				//U redu za displej, rekurzivno, od visine do visine
            {
                for (int i = j; i < i2; i++)		/////prolazim kroz svaku kolonu za jedan red displeja
                {
                    int index = (ispravanY - 1 - k + ispravanYPrethodni) * sirina * 3 + i * 3;	//Index 8bitne slike na lokaciju bajta
                    if (bTrueColor16)
                    {
                        byte[] bTemp = new byte[2];
                        // Each channel is a little-endian 16-bit value. Bytes 4-5 land in the
                        // first BMP slot (blue), bytes 2-3 in green and bytes 0-1 in the third
                        // slot (red). Each value passes through Utils.inverznaGammaKorekcija16 and
                        // is cast to byte, which keeps its low 8 bits.
                        bTemp[0] = bTest[(k - ispravanYPrethodni) * (sirina / iNumofHorizontalDisplays) * 6 + (i - j) * 6 + 4];
                        bTemp[1] = bTest[(k - ispravanYPrethodni) * (sirina / iNumofHorizontalDisplays) * 6 + (i - j) * 6 + 5];
                        int izlazR = Utils.inverznaGammaKorekcija16(BitConverter.ToUInt16(bTemp, 0));
                        bTemp[0] = bTest[(k - ispravanYPrethodni) * (sirina / iNumofHorizontalDisplays) * 6 + (i - j) * 6 + 2];
                        bTemp[1] = bTest[(k - ispravanYPrethodni) * (sirina / iNumofHorizontalDisplays) * 6 + (i - j) * 6 + 3];
                        int izlazG = Utils.inverznaGammaKorekcija16(BitConverter.ToUInt16(bTemp, 0));
                        bTemp[0] = bTest[(k - ispravanYPrethodni) * (sirina / iNumofHorizontalDisplays) * 6 + (i - j) * 6];
                        bTemp[1] = bTest[(k - ispravanYPrethodni) * (sirina / iNumofHorizontalDisplays) * 6 + (i - j) * 6 + 1];
                        int izlazB = Utils.inverznaGammaKorekcija16(BitConverter.ToUInt16(bTemp, 0));
                        bArrayBezHeadera[index] = (byte)izlazR;
                        bArrayBezHeadera[index + 1] = (byte)izlazG;
                        bArrayBezHeadera[index + 2] = (byte)izlazB;
                    }
                    else
                    {

                        // In the 8-bit path, source byte +2 goes through the BLUE table into the
                        // blue slot, +1 through GREEN, and +0 through RED into the red slot. With
                        // bTRS set, LORSATRO.TRS_Boje.KorigujBojuIzDispleja then receives the
                        // buffer and this pixel's index.
                        bArrayBezHeadera[index] = bRGBKonverzijaInverzniBLUE[bTest[(k - ispravanYPrethodni) * (sirina / iNumofHorizontalDisplays) * 3 + (i - j) * 3 + 2]];
                        bArrayBezHeadera[index + 1] = bRGBKonverzijaInverzniGREEN[bTest[(k - ispravanYPrethodni) * (sirina / iNumofHorizontalDisplays) * 3 + (i - j) * 3 + 1]];
                        bArrayBezHeadera[index + 2] = bRGBKonverzijaInverzniRED[bTest[(k - ispravanYPrethodni) * (sirina / iNumofHorizontalDisplays) * 3 + (i - j) * 3]];

                        if (bTRS)
                        {
                            LORSATRO.TRS_Boje.KorigujBojuIzDispleja(bArrayBezHeadera, index);
                        }
                    }
                }
            }
            bArrayBezHeadera.CopyTo(bArray, 54);
            Stream strm = new MemoryStream(bArray);
            Bitmap tmpFrame = new Bitmap(strm);
            // The tile result is drawn onto a black bitmap of the full display size, as in the
            // black-and-white tile method.
            Bitmap emptyBitmap = new Bitmap(iSirinaDispleja, iVisinaDispleja);
            using (var gr = Graphics.FromImage(emptyBitmap))
            {
                gr.FillRectangle(Brushes.Black, 0, 0, emptyBitmap.Width, emptyBitmap.Height);
                gr.DrawImage(tmpFrame, new Point(0, 0));
            }

            return emptyBitmap;
        }
        /// <summary>
        /// Expands the frame run-length format: 0 or 255 followed by a count n stands for n copies
        /// of that byte, and any other byte is copied unchanged. For example, 7, 0, 3, 255, 2, 9
        /// expands to 7, 0, 0, 0, 255, 255, 9. The output holds one frame for the current
        /// tipdispleja times iBrojFrejmova; bytes past the decoded data stay 0, and decoded data
        /// longer than that throws.
        /// </summary>
        private byte[] DekompresujNizBajtova(byte[] bUlaz, int iBrojFrejmova)
        {
            int brojac = 0;
            // Frame size in bytes is h*w/8 for BW, h*w for grayscale and h*w*3 for RGB. Any other
            // tipdispleja leaves it at 0, giving an empty output.
            if (tipdispleja == TipDispleja.BW) { brojac = iVisinaDispleja * iSirinaDispleja / 8; }
            else if (tipdispleja == TipDispleja.Grayscale) { brojac = iVisinaDispleja * iSirinaDispleja; }
            else if (tipdispleja == TipDispleja.RGB) { brojac = iVisinaDispleja * iSirinaDispleja * 3; }
            byte[] bIzlaz = new byte[brojac * iBrojFrejmova];
            int brojacUlaz = 0;
            for (int j = 0; j < bUlaz.Length; j++)
            {
                if ((bUlaz[j] != 0) & (bUlaz[j] != 255))
                {
                    bIzlaz[brojacUlaz] = bUlaz[j];
                    brojacUlaz++;
                }
                else
                {
                    // A 0 in the last position has no count byte and is skipped, and a count of 0
                    // adds nothing.
                    if (bUlaz[j] == 0 && j < bUlaz.Length - 1)
                    {
                        int lenPonavljajuceNule = bUlaz[j + 1];
                        //Evo niza po potrebi velicine koliko ima ponavljajucih nula:
                        byte[] bNula = new byte[lenPonavljajuceNule];
                        //Kopiranje niza sa nulama u povratni, dekompresovani niz zapoceti  od poziciji indeksa velicine brojac za onoliko mesta koliko iznosi velicina niza nula:
                        bNula.CopyTo(bIzlaz, brojacUlaz);
                        j++;
                        brojacUlaz += lenPonavljajuceNule;
                    }
                    else
                    {
                        if (bUlaz[j] == 255)
                        {
                            int lenPonavljajuce255 = bUlaz[j + 1];
                            byte[] b255 = new byte[lenPonavljajuce255];
                            for (int i = 0; i < lenPonavljajuce255; i++)
                            {
                                b255[i] = 255;
                            }
                            b255.CopyTo(bIzlaz, brojacUlaz);
                            j++;
                            brojacUlaz += lenPonavljajuce255;
                        }
                    }
                }
            }
            return bIzlaz;
        }
        /// <summary>
        /// Tile variant of the expansion for data read back from a display. The size per frame is
        /// the full size divided by the number of tiles. The 16-bit path is chosen by bTrueColor16,
        /// and the TRS path by an RGB display with bUlaz[0] equal to 1.
        /// </summary>
        private byte[] DekompresujNizBajtovaDownloadFromDisplay(byte[] bUlaz, int iBrojFrejmova, bool trsCompressed, int sirina, int visina)
        {
            int brojac = 0;
            if (tipdispleja == TipDispleja.BW) { brojac = visina * sirina / 8 / (iNumofVerticalDisplays * iNumofHorizontalDisplays); }
            else if (tipdispleja == TipDispleja.Grayscale) { brojac = visina * sirina / (iNumofVerticalDisplays * iNumofHorizontalDisplays); }
            else if (tipdispleja == TipDispleja.RGB) { brojac = visina * sirina * 3 / (iNumofVerticalDisplays * iNumofHorizontalDisplays); }
            byte[] bIzlaz = new byte[brojac * iBrojFrejmova];
            int brojacUlaz = 0;
            if (bTrueColor16)
            {
                // For output byte i, bUlaz[i] is the high byte and bUlaz[i + 1] the low byte of
                // the value passed to Utils.inverznaGammaKorekcija16, and the low 8 bits of the
                // result are stored. bUlaz therefore needs at least one byte more than the output.
                for (int i = 0; i < bIzlaz.Length; i++)
                {
                    byte[] bTemp = new byte[2];
                    bTemp[1] = bUlaz[i];
                    bTemp[0] = bUlaz[i + 1];
                    int izlaz = BitConverter.ToUInt16(bTemp, 0);
                    bIzlaz[i] = (byte)(Utils.inverznaGammaKorekcija16(izlaz));
                }
            }
            else if (tipdispleja == TipDispleja.RGB && bUlaz[0] == 1)
            {
                // TRS run format: after the flag byte, each byte holds a color code in its top 3
                // bits, looked up with nadjiBoju, and a run length in its low 5 bits. 0x45 is code
                // 2 for 5 pixels, which gives 15 output bytes. A length of 0 means the next byte
                // holds the length, so 0x40, 0x64 is code 2 for 100 pixels.
                UcitajTRS_RGBKonfiguraciju();
                for (int i = 1; i < bUlaz.Length; i++)
                {
                    byte izBitova = bUlaz[i];
                    izBitova = (byte)(izBitova >> 5);
                    boja nadjenaBoja = nadjiBoju(izBitova);
                    izBitova = bUlaz[i];
                    izBitova = (byte)(izBitova & 0x1F);
                    if (izBitova == 0)
                    {
                        i++;
                        // A zero length in the last byte, with no length byte after it, ends the
                        // expansion.
                        if (i < bUlaz.Length)
                        {
                            izBitova = bUlaz[i];
                        }
                        else
                            break;
                    }
                    for (int j = 0; j < izBitova; j++)
                    {
                        bIzlaz[brojacUlaz++] = nadjenaBoja.R;
                        bIzlaz[brojacUlaz++] = nadjenaBoja.G;
                        bIzlaz[brojacUlaz++] = nadjenaBoja.B;
                    }
                }
            }
            else
            {
                // Same run-length format as DekompresujNizBajtova, except that a 0 or 255 in the
                // last position is copied as a literal byte instead of starting a run.
                for (int j = 0; j < bUlaz.Length; j++)
                {
                    if ((bUlaz[j] != 0) & (bUlaz[j] != 255))
                    {
                        bIzlaz[brojacUlaz] = bUlaz[j];
                        brojacUlaz++;
                    }
                    else
                    {
                        if (bUlaz[j] == 0)
                        {
                            if (j + 1 < bUlaz.Length)
                            {
                                int lenPonavljajuceNule = bUlaz[j + 1];
                                //Evo niza po potrebi velicine koliko ima ponavljajucih nula:
                                byte[] bNula = new byte[lenPonavljajuceNule];
                                //Kopiranje niza sa nulama u povratni, dekompresovani niz zapoceti  od poziciji indeksa velicine brojac za onoliko mesta koliko iznosi velicina niza nula:
                                bNula.CopyTo(bIzlaz, brojacUlaz);
                                j++;
                                brojacUlaz += lenPonavljajuceNule;
                            }
                            else
                            {
                                bIzlaz[brojacUlaz] = bUlaz[j];
                                brojacUlaz++;
                            }
                        }
                        else
                        {
                            if (bUlaz[j] == 255)
                            {
                                if (j + 1 < bUlaz.Length)
                                {
                                    int lenPonavljajuce255 = bUlaz[j + 1];
                                    byte[] b255 = new byte[lenPonavljajuce255];
                                    for (int i = 0; i < lenPonavljajuce255; i++)
                                    {
                                        b255[i] = 255;
                                    }
                                    b255.CopyTo(bIzlaz, brojacUlaz);
                                    j++;
                                    brojacUlaz += lenPonavljajuce255;
                                }
                                else
                                {
                                    bIzlaz[brojacUlaz] = bUlaz[j];
                                    brojacUlaz++;
                                }
                            }
                        }
                    }
                }
            }
            return bIzlaz;
        }
        /// <summary>
        /// Joins bOsnovni then bDodati into a new array; lengths 3 and 2 give 5 bytes, with bDodati
        /// starting at index 3. Neither input is changed.
        /// </summary>
        private byte[] DodajuBajtNiz(byte[] bOsnovni, byte[] bDodati)
        {
            byte[] bIzlaz = new byte[bOsnovni.Length + bDodati.Length];
            bOsnovni.CopyTo(bIzlaz, 0);
            bDodati.CopyTo(bIzlaz, bOsnovni.Length);
            return bIzlaz;
        }
        #endregion
    }
}
