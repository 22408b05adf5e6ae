/*
 * Converts a picture file into the display's image library folder as a .bmp and exports an
 * animation or transition entry to an AVI file. SlikauBmp loads the picture and resizes it to
 * iSirinaDispleja by iVisinaDispleja when the sizes differ. It reduces the bit depth to match
 * tipdispleja and handles a name clash with an existing library file. It reads fajloviSlike and
 * iBrojSlika and refreshes fajloviPrelazi after a clash. NekompresovaniFormatuAvi writes every
 * frame of one list entry through AviFile.AviManager, temporarily changing that entry's colour and
 * cross-shape fields.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

namespace DisplayStudio2011
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        #region << Tipovi Displeja >>
        /// <summary>
        /// tipdispleja takes one of these values and picks the output depth: Mono goes through
        /// copyToBpp with 1, Grayscale with 8, and RGB is saved as the 24bpp bitmap unchanged.
        /// </summary>
        public enum TipDispleja { Mono = 0, Grayscale = 1, RGB = 2 }; //tipovi displeja
        #endregion << Tipovi Displeja >>

        /// <summary>
        /// Ova procedura je namenjena proveri da li je selektovana slika u .bmp formatu,
        /// ukoliko nije selektovana slika u tom formatu procedura poziva procedure za konvertovanje slike 
        /// iz JPG, GIF i PNG formata.
        /// </summary>
        public bool SlikauBmp(String sFileName)
        {
            bool bUspesnoUcitavanje = true;
            // Bitmap.FromFile decodes any format GDI+ reads, such as BMP, JPG, GIF or PNG, so
            // other formats need no separate branch. GDI+ keeps the source file locked until
            // slika.Dispose near the end.
            Bitmap slika = (Bitmap)(Bitmap.FromFile(sFileName));
            //resize prilikom dodavanja na listu, promena trodimenzionog niza tackica
            bool bCurrentSize = false;
            bool bSameAspectRatio = false;

            // bCurrentSize means the picture does not already match the display and must be
            // scaled. An exact match skips both the ratio check and the resize.
            if (!((slika.Width == iSirinaDispleja) && (slika.Height == iVisinaDispleja)))
            {
                bCurrentSize = true;
            }

            if (bCurrentSize)
            {
                double w = slika.Width;
                double h = slika.Height;
                double wd = iSirinaDispleja;
                double hd = iVisinaDispleja;

                // The ratio test compares two doubles for exact equality. A 256x128 picture for a
                // 128x64 display gives 2.0 == 2.0, so it is scaled without asking. A 300x100
                // picture gives 3.0 against 2.0, so the question below is shown.
                if (w / h == wd / hd)
                {
                    bSameAspectRatio = true;
                }
            }

            if (bCurrentSize && !bSameAspectRatio)
            {
                // The message lists the picture's and the display's resolutions. The new TopMost
                // form is the owner, so the dialog stays above other windows. Answering No leaves
                // bUspesnoUcitavanje false, which skips every save below, and the method returns
                // false with nothing written.
                DialogResult result = MessageBox.Show(new Form() { TopMost = true }, sImageFileResolutionNotProportional + " " + sWidth + ": " + slika.Width + " " + sHeight + ": " + slika.Height + "\n" + sDoYouWantToConvertThisFile + sWidth + ": " + iSirinaDispleja + " " + sHeight + ": " + iVisinaDispleja, sConvertThisFile, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                if (result == DialogResult.Yes)
                {
                    bUspesnoUcitavanje = true;
                }
                else
                {
                    bUspesnoUcitavanje = false;
                }
            }

            {
                #region --Putanja Bmp--
                // All library bitmaps are written into the Images folder under sPutanja.
                String sPutanjaBmp = sPutanja + "\\Images\\";
                #endregion --Putanja Bmp--

                #region --Ime fajla Bmp--
                // Only the base name is kept, so photo.png and photo.jpg both become photo.bmp and
                // collide in the library.
                String sImeBMPFile = Path.GetFileNameWithoutExtension(sFileName) + ".bmp";
                #endregion --Ime fajla Bmp--

                #region -- OVERWRITE slike --
                if (bUspesnoUcitavanje)
                {
                    if (fajloviSlike != null)
                    {
                        for (int ii = 0; ii < fajloviSlike.Length; ii++)
                        {

                            // Library files carry a three-character numeric prefix, for example
                            // 004photo.bmp. Substring(3) strips it so the comparison uses the
                            // plain name. The first matching entry triggers the clash handling,
                            // and each branch ends the loop with break.
                            if (fajloviSlike[ii].Name.Substring(3) == sImeBMPFile)
                            {
                                DialogResult resultImageName = MessageBox.Show(new Form() { TopMost = true }, sOverwriteImageinLibraryText, sOverwriteImageinLibraryCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                                if (resultImageName == DialogResult.Yes)
                                {
                                    // On Yes the old file is deleted and the new picture takes
                                    // over its prefix, which is built from ii, the match's
                                    // position in fajloviSlike.
                                    File.Delete(fajloviSlike[ii].FullName);

                                    // PadLeft gives three digits for values below 1000, so ii = 4
                                    // becomes "004" and ii = 12 becomes "012".
                                    string sBrojBmp = ii.ToString().PadLeft(3, '0');

                                    if (bCurrentSize)
                                    {
                                        // Resize path: a 24bpp canvas of display size is created,
                                        // and the whole source rectangle is drawn into the whole
                                        // canvas. NearestNeighbor copies the nearest source pixel
                                        // instead of blending neighbours. A 256x128 source on a
                                        // 128x64 display takes roughly every second pixel.
                                        Bitmap dst = new Bitmap(iSirinaDispleja, iVisinaDispleja, PixelFormat.Format24bppRgb);
                                        System.Drawing.Graphics gg = System.Drawing.Graphics.FromImage(dst);
                                        Rectangle recExt = new Rectangle(0, 0, slika.Width, slika.Height);
                                        Rectangle recExt2 = new Rectangle(0, 0, dst.Width, dst.Height);
                                        gg.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                                        gg.DrawImage((Image)slika, recExt2, recExt, System.Drawing.GraphicsUnit.Pixel);

                                        ConvertToBpp cbb = new ConvertToBpp();
                                        if (tipdispleja == TipDispleja.Mono)
                                        {
                                            // The resized canvas is reduced to 1 bit for Mono or 8
                                            // bits for Grayscale before saving. For RGB the 24bpp
                                            // canvas is saved directly.
                                            Bitmap monoBmp = cbb.copyToBpp(dst, 1);
                                            monoBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                                        }
                                        else if (tipdispleja == TipDispleja.Grayscale)
                                        {
                                            Bitmap grayBmp = cbb.copyToBpp(dst, 8);
                                            grayBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                                        }
                                        else if (tipdispleja == TipDispleja.RGB)
                                        {
                                            dst.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                                        }

                                    }
                                    else
                                    {
                                        // Without resizing, a source that is not 24bpp is first
                                        // cloned into Format24bppRgb, for example a 32bpp PNG or
                                        // an indexed GIF. This gives copyToBpp and the RGB save
                                        // the same pixel format the resize path produces.
                                        if (slika.PixelFormat != System.Drawing.Imaging.PixelFormat.Format24bppRgb)
                                        {
                                            Bitmap sLibraryBmp = slika.Clone(new Rectangle(0, 0, slika.Width, slika.Height), System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                                            ConvertToBpp cbb = new ConvertToBpp();
                                            if (tipdispleja == TipDispleja.Mono)
                                            {
                                                Bitmap monoBmp = cbb.copyToBpp(sLibraryBmp, 1);
                                                monoBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                                            }
                                            else if (tipdispleja == TipDispleja.Grayscale)
                                            {
                                                Bitmap grayBmp = cbb.copyToBpp(sLibraryBmp, 8);
                                                grayBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                                            }
                                            else if (tipdispleja == TipDispleja.RGB)
                                            {
                                                sLibraryBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                                            }
                                        }
                                        else
                                        {
                                            ConvertToBpp cbb = new ConvertToBpp();
                                            if (tipdispleja == TipDispleja.Mono)
                                            {
                                                Bitmap monoBmp = cbb.copyToBpp(slika, 1);
                                                monoBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                                            }
                                            else if (tipdispleja == TipDispleja.Grayscale)
                                            {
                                                Bitmap grayBmp = cbb.copyToBpp(slika, 8);
                                                grayBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                                            }
                                            else if (tipdispleja == TipDispleja.RGB)
                                            {
                                                slika.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                                            }
                                        }
                                    }

                                    // The picture is first saved under the plain name, then handed
                                    // to FileRename with the reused numeric prefix in front.
                                    FileRename(sPutanjaBmp + sImeBMPFile, sPutanjaBmp + sBrojBmp + sImeBMPFile);


                                    // Clearing the flag skips the final save block after the loop.
                                    // The method therefore returns false even though the picture
                                    // was written here.
                                    bUspesnoUcitavanje = false;

                                    System.IO.DirectoryInfo folder7 = new System.IO.DirectoryInfo(sPutanjaBmp);
                                    // After the write the folder is listed again into
                                    // fajloviPrelazi, and break stops the search because only one
                                    // clash is handled.
                                    this.fajloviPrelazi = folder7.GetFiles("*.bmp");
                                    break;



                                }//if dijalog okvira za čuvanje/neČuvanje iste slike

                                //slika se ne prepisuje, vec se cuva pod novim imenom sa rednim brojem
                                if (bCurrentSize)
                                {
                                    // Reaching this point means the user answered No, because the
                                    // Yes branch always breaks. The same conversion as above runs,
                                    // but the file is kept alongside the existing one under a
                                    // numbered name.
                                    Bitmap dst = new Bitmap(iSirinaDispleja, iVisinaDispleja, PixelFormat.Format24bppRgb);
                                    System.Drawing.Graphics gg = System.Drawing.Graphics.FromImage(dst);
                                    Rectangle recExt = new Rectangle(0, 0, slika.Width, slika.Height);
                                    Rectangle recExt2 = new Rectangle(0, 0, dst.Width, dst.Height);
                                    gg.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                                    gg.DrawImage((Image)slika, recExt2, recExt, System.Drawing.GraphicsUnit.Pixel);

                                    ConvertToBpp cbb = new ConvertToBpp();
                                    if (tipdispleja == TipDispleja.Mono)
                                    {
                                        Bitmap monoBmp = cbb.copyToBpp(dst, 1);
                                        monoBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                                    }
                                    else if (tipdispleja == TipDispleja.Grayscale)
                                    {
                                        Bitmap grayBmp = cbb.copyToBpp(dst, 8);
                                        grayBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                                    }
                                    else if (tipdispleja == TipDispleja.RGB)
                                    {
                                        dst.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                                    }
                                }
                                else
                                {
                                    if (slika.PixelFormat != System.Drawing.Imaging.PixelFormat.Format24bppRgb)
                                    {
                                        Bitmap sLibraryBmp = slika.Clone(new Rectangle(0, 0, slika.Width, slika.Height), System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                                        ConvertToBpp cbb = new ConvertToBpp();
                                        if (tipdispleja == TipDispleja.Mono)
                                        {
                                            Bitmap monoBmp = cbb.copyToBpp(sLibraryBmp, 1);
                                            monoBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                                        }
                                        else if (tipdispleja == TipDispleja.Grayscale)
                                        {
                                            Bitmap grayBmp = cbb.copyToBpp(sLibraryBmp, 8);
                                            grayBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                                        }
                                        else if (tipdispleja == TipDispleja.RGB)
                                        {
                                            sLibraryBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                                        }
                                    }
                                    else
                                    {
                                        ConvertToBpp cbb = new ConvertToBpp();
                                        if (tipdispleja == TipDispleja.Mono)
                                        {
                                            Bitmap monoBmp = cbb.copyToBpp(slika, 1);
                                            monoBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                                        }
                                        else if (tipdispleja == TipDispleja.Grayscale)
                                        {
                                            Bitmap grayBmp = cbb.copyToBpp(slika, 8);
                                            grayBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                                        }
                                        else if (tipdispleja == TipDispleja.RGB)
                                        {
                                            slika.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                                        }
                                    }
                                }

                                int iRedniBroj = 2;
                                // The counter starts at 2 and rises while
                                // ProveraMedijasaDuplimImenom returns true for fajloviSlike, the
                                // name and the current number. The first number it rejects is
                                // used.
                                while (ProveraMedijasaDuplimImenom(fajloviSlike, sImeBMPFile, iRedniBroj))
                                {
                                    iRedniBroj++;
                                }

                                // "(n)" is inserted before the extension, so photo.bmp with n = 2
                                // becomes photo(2).bmp.
                                String sNovoImeBmp = sImeBMPFile.Substring(0, sImeBMPFile.LastIndexOf(".")) + "(" + iRedniBroj.ToString() + ")" + sImeBMPFile.Substring(sImeBMPFile.LastIndexOf("."));

                                // Instead of reusing a position, a new prefix comes from
                                // iBrojSlika after incrementing it. If iBrojSlika was 7 the prefix
                                // is "008", giving 008photo(2).bmp.
                                iBrojSlika++;
                                String sBrojNoveBmp = iBrojSlika.ToString().PadLeft(3, '0');

                                FileRename(sPutanjaBmp + sImeBMPFile, sPutanjaBmp + sBrojNoveBmp + sNovoImeBmp);

                                // As in the overwrite branch, clearing the flag skips the final
                                // save block and makes the method return false.
                                bUspesnoUcitavanje = false;

                                System.IO.DirectoryInfo folder8 = new System.IO.DirectoryInfo(sPutanjaBmp);
                                this.fajloviPrelazi = folder8.GetFiles("*.bmp");
                                break;
                            }//if postojećeg file-a
                        }//for u slučaju da ima postojećih file-ova
                    }
                }
                #endregion OVERWRITE slike
                // Reached with the flag still true only when the user accepted any needed
                // conversion and no library name matched, or fajloviSlike is null. The picture is
                // saved under the plain name with no numeric prefix and no rename here.
                if (bCurrentSize && bUspesnoUcitavanje)
                {
                    Bitmap dst = new Bitmap(iSirinaDispleja, iVisinaDispleja, PixelFormat.Format24bppRgb);
                    System.Drawing.Graphics gg = System.Drawing.Graphics.FromImage(dst);
                    Rectangle recExt = new Rectangle(0, 0, slika.Width, slika.Height);
                    Rectangle recExt2 = new Rectangle(0, 0, dst.Width, dst.Height);
                    gg.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                    gg.DrawImage((Image)slika, recExt2, recExt, System.Drawing.GraphicsUnit.Pixel);

                    ConvertToBpp cbb = new ConvertToBpp();
                    if (tipdispleja == TipDispleja.Mono)
                    {
                        Bitmap monoBmp = cbb.copyToBpp(dst, 1);
                        monoBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                    }
                    else if (tipdispleja == TipDispleja.Grayscale)
                    {
                        Bitmap grayBmp = cbb.copyToBpp(dst, 8);
                        grayBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                    }
                    else if (tipdispleja == TipDispleja.RGB)
                    {
                        dst.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                    }
                }
                else if (bUspesnoUcitavanje)
                {
                    // Same 24bpp normalisation as in the clash branches: non-24bpp sources are
                    // cloned first so the depth reduction always starts from 24bpp.
                    if (slika.PixelFormat != System.Drawing.Imaging.PixelFormat.Format24bppRgb)
                    {
                        Bitmap sLibraryBmp = slika.Clone(new Rectangle(0, 0, slika.Width, slika.Height), System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                        ConvertToBpp cbb = new ConvertToBpp();
                        if (tipdispleja == TipDispleja.Mono)
                        {
                            Bitmap monoBmp = cbb.copyToBpp(sLibraryBmp, 1);
                            monoBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                        }
                        else if (tipdispleja == TipDispleja.Grayscale)
                        {
                            Bitmap grayBmp = cbb.copyToBpp(sLibraryBmp, 8);
                            grayBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                        }
                        else if (tipdispleja == TipDispleja.RGB)
                        {
                            sLibraryBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                        }
                    }
                    else
                    {
                        ConvertToBpp cbb = new ConvertToBpp();
                        if (tipdispleja == TipDispleja.Mono)
                        {
                            Bitmap monoBmp = cbb.copyToBpp(slika, 1);
                            monoBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                        }
                        else if (tipdispleja == TipDispleja.Grayscale)
                        {
                            Bitmap grayBmp = cbb.copyToBpp(slika, 8);
                            grayBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                        }
                        else if (tipdispleja == TipDispleja.RGB)
                        {
                            slika.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                        }
                    }
                }
            }

            // Disposing the loaded picture releases the lock that FromFile holds on the source
            // file.
            slika.Dispose();

            // True means the picture was saved by the final block with no clash. False means the
            // user declined the conversion, or a clash was resolved and the file was written
            // inside the loop.
            return bUspesnoUcitavanje;
        }


        /// <summary>
        /// Writes all frames of one entry to sFileName. iTip 0 reads ListaAnimacijaIF[indeks] and
        /// iTip 1 reads ListaPrelazaIF[indeks]. Any other iTip writes nothing and returns true. Any
        /// exception during the export makes it return false.
        /// </summary>
        private bool NekompresovaniFormatuAvi(String sFileName, int indeks, int iTip)
        {
            bool bUspesnoUcitavanje = true;

            #region Animacije
            if (iTip == 0)
            {
                try
                {
                    // White pixel colour and the cross shape switched off are set before any frame
                    // is extracted, so every IzdvojFrejm call below runs with these values. The
                    // user's BojaPiksela and bKrst are put back only after the AVI is closed.
                    ListaAnimacijaIF[indeks].bRed = (Byte)255;
                    ListaAnimacijaIF[indeks].bGreen = (Byte)255;
                    ListaAnimacijaIF[indeks].bBlue = (Byte)255;
                    ListaAnimacijaIF[indeks].bOblikKrsta = false;

                    // Frame 0 is extracted separately because AddVideoStream takes the first
                    // bitmap when the stream is created.
                    Bitmap bmp = (Bitmap)ListaAnimacijaIF[indeks].IzdvojFrejm(0);

                    // The AVI writer for sFileName is created before the stream is added and must
                    // be closed after the last frame.
                    AviFile.AviManager aviManager = new AviFile.AviManager(sFileName, false);

                    // The value 30 is passed as the stream's timing argument to AddVideoStream.
                    double d = ((double)30);/*vremenski interval za prikazivanje slika*/
                    AviFile.VideoStream aviStream = aviManager.AddVideoStream(true, d, bmp);
                    // The loop starts at 1 because frame 0 already went into AddVideoStream. With
                    // iBrojFrejmova equal to 1 only that first frame is written.
                    for (int i = 1; i < ListaAnimacijaIF[indeks].iBrojFrejmova; i++)
                    {
                        aviStream.AddFrame(ListaAnimacijaIF[indeks].IzdvojFrejm(i));
                    }
                    // Close finishes the AVI file. The restore lines after it run only when no
                    // exception occurred before them.
                    aviManager.Close();

                    ListaAnimacijaIF[indeks].bRed = (Byte)BojaPiksela.R;
                    ListaAnimacijaIF[indeks].bGreen = (Byte)BojaPiksela.G;
                    ListaAnimacijaIF[indeks].bBlue = (Byte)BojaPiksela.B;
                    ListaAnimacijaIF[indeks].bOblikKrsta = bKrst;
                }
                catch
                {
                    // Any failure in extraction, writing or closing lands here. The entry then
                    // keeps white and no cross, since the restore lines were skipped, and the
                    // output file may be left partly written.
                    bUspesnoUcitavanje = false;
                }
            }
            #endregion

            #region Elementarne Tranzicije
            // Transitions follow exactly the same sequence as animations, but on ListaPrelazaIF.
            // iTip selects at most one of the two blocks.
            if (iTip == 1)
            {
                try
                {
                    ListaPrelazaIF[indeks].bRed = (Byte)255;
                    ListaPrelazaIF[indeks].bGreen = (Byte)255;
                    ListaPrelazaIF[indeks].bBlue = (Byte)255;
                    ListaPrelazaIF[indeks].bOblikKrsta = false;


                    // As for animations, frame 0 creates the video stream and the loop adds frames
                    // 1 to iBrojFrejmova - 1.
                    Bitmap bmp = (Bitmap)ListaPrelazaIF[indeks].IzdvojFrejm(0);
                    //snimamo prvu sliku, da bi kreirali AviManager

                    AviFile.AviManager aviManager = new AviFile.AviManager(sFileName, false);

                    double d = ((double)30);/*vremenski interval za prikazivanje slika*/
                    AviFile.VideoStream aviStream = aviManager.AddVideoStream(true, d, bmp);
                    for (int i = 1; i < ListaPrelazaIF[indeks].iBrojFrejmova; i++)
                    {
                        aviStream.AddFrame(ListaPrelazaIF[indeks].IzdvojFrejm(i));
                    }
                    aviManager.Close();

                    // The user's chosen pixel colour and cross setting are restored so later frame
                    // rendering is unaffected by the export.
                    ListaPrelazaIF[indeks].bRed = (Byte)BojaPiksela.R;
                    ListaPrelazaIF[indeks].bGreen = (Byte)BojaPiksela.G;
                    ListaPrelazaIF[indeks].bBlue = (Byte)BojaPiksela.B;
                    ListaPrelazaIF[indeks].bOblikKrsta = bKrst;
                }
                catch
                {

                    bUspesnoUcitavanje = false;
                }
            }
            #endregion

            // Stays true unless one of the try blocks threw.
            return bUspesnoUcitavanje;
        }
    }
}
