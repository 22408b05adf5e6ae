/*
 * Frame editing and saving for the media editor: pasting a copied display object onto a new layer,
 * moving copied frames into the paste buffer, inserting or deleting frames, and writing all frames
 * back to disk. Frames live back to back in bAnimacijaBajtovi, each iBrojBajtovaFrejma bytes long,
 * with IzdFr.iBrojFrejmova as their count. The thumbnails in flpFrejmovi follow the same order, so
 * insert and delete change the byte array, the frame count, the slider range and the thumbnails
 * together. Frames reach UradiPaste only through KopirajizCopyuPasteBuffer, which fills
 * framePasteBuffer from frameCopyBuffer. The save handler clears the modified flag, calls
 * SacuvajMedij and then raises Saved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using LORSATRO;

namespace DisplayStudio2017
{
    public partial class MediaEditor : Form
    {

        /// <summary>
        /// Pastes the buffered display object onto the layer above the current one (Sloj). Points
        /// that fall off the display are not drawn, but they are still kept in displayobject.
        /// </summary>
        private void UradiPasteDisplejObjekta()
        {
            if (displayobjectPasteBuffer != null)
            {
                if (displayobjectPasteBuffer.Pixelcoordinates != null)
                {
                    // Runs before Sloj changes, so the marking is removed from the object's
                    // current layer.
                    ObeleziObjekatCrno();
                    bPrvoPomeranje = false;
                    Sloj = Sloj + 1;
                    // Sloj has reached the top layer, so every pixel gets a new entry in its Boje
                    // list, taken from the layer below. For example, with 3 layers and Sloj now 3,
                    // each list grows to 4 entries and the layer count becomes 4.
                    if (Sloj == UkupnoPostojecihSlojeva)
                    {
                        for (int x = 0; x < iSirinaDispleja; x++)
                        {
                            for (int y = 0; y < iVisinaDispleja; y++)
                            {
                                displaypixel[y, x].Boje.Add(displaypixel[y, x].Boje[Sloj - 1]);
                            }
                        }
                        UkupnoPostojecihSlojeva = UkupnoPostojecihSlojeva + 1;
                    }
                    else
                    {
                        // The layer already exists, so it is overwritten with the layer below. The
                        // pasted object then sits on top of the picture as it was.
                        for (int x = 0; x < iSirinaDispleja; x++)
                        {
                            for (int y = 0; y < iVisinaDispleja; y++)
                            {
                                displaypixel[y, x].Boje[Sloj] = displaypixel[y, x].Boje[Sloj - 1];
                            }
                        }

                    }
                    
                    
                    int iXPozicija = 0;
                    int iYPozicija = 0;
                    displayobject.Pixelcoordinates.Clear();
                    rbPomeri.Checked = true;
                    iXPomerajSelekcije = 0; iYPomerajSelekcije = 0;
                    // The selection rectangle is restored from the values saved with the paste
                    // buffer, with no offset, so the object lands where it was copied from.
                    iXPocetakSelekcija = iXPocetakSelekcijaPasteBuffer;
                    iYPocetakSelekcija = iYPocetakSelekcijaPasteBuffer;
                    iXDuzinaSelekcija = iXDuzinaSelekcijaPasteBuffer;
                    iYDuzinaSelekcija = iYDuzinaSelekcijaPasteBuffer;

                    for (int i = 0; i < displayobjectPasteBuffer.Pixelcoordinates.Count; i++)
                    {
                        iXPozicija = displayobjectPasteBuffer.Pixelcoordinates[i].X;
                        iYPozicija = displayobjectPasteBuffer.Pixelcoordinates[i].Y;
                        //ako koordinata nije izvan pixel niza
                        if ((iXPozicija < iSirinaDispleja) & (iYPozicija < iVisinaDispleja) & (iXPozicija >= 0 & iYPozicija >= 0))
                        {
                            displaypixel[iYPozicija, iXPozicija].Boje[Sloj] = displayobjectPasteBuffer.Pixelcoordinates[i].Boje;
                        }
                        // The point is added even when it was skipped above, so displayobject
                        // keeps the pasted shape's full list of points.
                        displayobject.Pixelcoordinates.Add(displayobjectPasteBuffer.Pixelcoordinates[i]);
                    }


                    OsveziSlikuINVOKE();

                    ObeleziObjekat();


                    // Marks the paste as a new object that is still being moved; the rbPomeri mode
                    // checked above lets it be dragged.
                    IzEditovanjauAnimaciju();
                    bNoviObjekat = true;
                }

            }

        }

        /// <summary>
        /// Copies the list entries, so later adding, removing or clearing in frameCopyBuffer (as
        /// ObrisiFrejmove does) does not change what UradiPaste inserts.
        /// </summary>
        private void KopirajizCopyuPasteBuffer()
        {
            framePasteBuffer.Clear();

            for (int i = 0; i < frameCopyBuffer.Count; i++)
            {
                framePasteBuffer.Add(frameCopyBuffer[i]);
            }

        }
        /// <summary>
        /// Inserts the buffered frames after frame iRbrFrejmaPaste. For the media type at index 2
        /// it instead replaces the only frame with the first buffered frame.
        /// </summary>
        private void UradiPaste(int iRbrFrejmaPaste)
        {
            if (framePasteBuffer.Count > 0)
            {
                bMedijIzmenjen = true;

                // The panel stays hidden while thumbnails are added and renumbered, and is shown
                // again at the end.
                flpFrejmovi.Visible = false;


                //// -------------------------   SREDJIVANJE BAJTOVA    ---------------
                if (tsMediaType.SelectedIndex != 2)
                {
                    // levideo is the number of frames kept before the pasted block. For example,
                    // with 5 frames (F bytes each), 2 pasted after index 1: levideo = 2, and the
                    // new array holds 7 frames. Bytes [0, 2F) are copied first, the old frames
                    // 2..4 go to offset 4F, and the pasted frames fill [2F, 4F).
                    int levideo = iRbrFrejmaPaste + 1;

                    int dodajvideo = framePasteBuffer.Count;

                    int starividvideo = IzdFr.iBrojFrejmova;

                    int noviupated = starividvideo + dodajvideo;
                    IzdFr.iBrojFrejmova = noviupated;
                    // The slider is zero-based, so its maximum is the new frame count minus one.
                    Slajder.Maximum = noviupated - 1;
                    byte[] bNovaAnimacijaBajtovi = new byte[noviupated * iBrojBajtovaFrejma];
                    // Copies the bytes of the frames kept before the pasted block (iRbrFrejmaPaste
                    // + 1 frames).
                    byte[] pre_video = IskopirajIzNiza(bAnimacijaBajtovi, 0, levideo * iBrojBajtovaFrejma);
                    pre_video.CopyTo(bNovaAnimacijaBajtovi, 0);
                    byte[] posle_video = IskopirajIzNiza(bAnimacijaBajtovi, (levideo * iBrojBajtovaFrejma), ((starividvideo - levideo) * iBrojBajtovaFrejma));
                    posle_video.CopyTo(bNovaAnimacijaBajtovi, ((levideo + dodajvideo) * iBrojBajtovaFrejma));
                    byte[] umetnuti_video = new byte[dodajvideo * iBrojBajtovaFrejma];

                    // Each buffered frame is expected to be exactly iBrojBajtovaFrejma bytes, laid
                    // end to end in the inserted block.
                    for (int i = 0; i < framePasteBuffer.Count; i++)
                    {
                        framePasteBuffer[i].FrameBajtovi.CopyTo(umetnuti_video, (i * iBrojBajtovaFrejma));
                    }

                    umetnuti_video.CopyTo(bNovaAnimacijaBajtovi, levideo * iBrojBajtovaFrejma);
                    bAnimacijaBajtovi = bNovaAnimacijaBajtovi;

                    for (int i = 0; i < framePasteBuffer.Count; i++)
                    {
                        FrameKontrola frejm = new FrameKontrola();
                        // The label shows a 1-based position: the first pasted frame follows frame
                        // iRbrFrejmaPaste, so it is labelled iRbrFrejmaPaste + 2.
                        frejm.labelRedniBroj.Text = ((iRbrFrejmaPaste + 1) + i + 1).ToString() + ".";
                        frejm.Width = iSirinaFrameKontrole;
                        frejm.Height = iVisinaFrameKontrole;
                        frejm.pbFrejm.Width = iNovaSirina;
                        frejm.pbFrejm.Height = iNovaVisina;
                        // A frame's raw bytes are turned into a decodable bitmap by putting the
                        // shared BMP header in front of them.
                        byte[] bPrikaz = new byte[bBMPZaglavlje.Length + iBrojBajtovaFrejma];
                        bBMPZaglavlje.CopyTo(bPrikaz, 0);


                        framePasteBuffer[i].FrameBajtovi.CopyTo(bPrikaz, bBMPZaglavlje.Length);
                        Stream ms = new MemoryStream(bPrikaz);
                        Bitmap bms = new Bitmap(ms);
                        Bitmap bmNova = new Bitmap(iNovaSirina, iNovaVisina);
                        Graphics g = Graphics.FromImage(bmNova);
                        Rectangle srcRect = new Rectangle(0, 0, bms.Width, bms.Height);
                        Rectangle destRect = new Rectangle(0, 0, bmNova.Width, bmNova.Height);
                        // Nearest-neighbour scaling keeps the display's pixels sharp and square
                        // when enlarged to the thumbnail size.
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                        g.DrawImage(bms, destRect, srcRect, GraphicsUnit.Pixel);
                        
                        frejm.pbFrejm.BackgroundImage = bmNova;

                        // Clicks on the control and on each child element all go to the same
                        // handler, so clicking anywhere on the thumbnail selects the frame.
                        frejm.Click += new EventHandler(framekontrola_Click);
                        frejm.panelPodloga.Click += new EventHandler(framekontrola_Click);
                        frejm.pbFrejm.Click += new EventHandler(framekontrola_Click);
                        frejm.labelRedniBroj.Click += new EventHandler(framekontrola_Click);
                        frejm.cmsFrejm.Opening += new CancelEventHandler(cmsFrejm_Opening);
                        frejm.cutToolStripMenuItem.Click += new EventHandler(cutToolStripMenuItem_Click);
                        frejm.copyToolStripMenuItem.Click += new EventHandler(copyToolStripMenuItem_Click);
                        frejm.pasteToolStripMenuItem.Click += new EventHandler(pasteToolStripMenuItem_Click);
                        frejm.deleteToolStripMenuItem.Click += new EventHandler(deleteToolStripMenuItem_Click);
                        frejm.exportFrameAsImageToolStripMenuItem.Click += new EventHandler(exportFrameAsImageToolStripMenuItem_Click);
                        frejm.importImageAsFrameToolStripMenuItem.Click += new EventHandler(importImageAsFrameToolStripMenuItem_Click);


                        frejm.cutToolStripMenuItem.Text = sCutToolStripMenuItem;
                        frejm.copyToolStripMenuItem.Text = sCopyToolStripMenuItem;
                        frejm.pasteToolStripMenuItem.Text = sPasteToolStripMenuItem;
                        frejm.deleteToolStripMenuItem.Text = sDeleteToolStripMenuItem;
                        frejm.exportFrameAsImageToolStripMenuItem.Text = sExportFrameAsImageToolStripMenuItem;
                        frejm.importImageAsFrameToolStripMenuItem.Text = sImportImageAsFrameToolStripMenuItem;

                        flpFrejmovi.Controls.Add(frejm);
                        // Positions the new control after iRbrFrejma in the panel; controls added
                        // with Add would otherwise go to the end.
                        flpFrejmovi.Controls.SetChildIndex(frejm, (iRbrFrejma + 1) + i);
                    }

                    // Every thumbnail after the pasted block has moved down by dodajvideo places,
                    // so its label is recomputed from its index.
                    for (int i = (levideo + dodajvideo); i < flpFrejmovi.Controls.Count; i++)
                    {
                        FrameKontrola frejm3 = (FrameKontrola)flpFrejmovi.Controls[i];
                        frejm3.labelRedniBroj.Text = (i + 1).ToString() + ".";

                    }
                }
                else
                {
                    // The single-frame type keeps its frame count; only the first buffered frame
                    // is used, and it is written over frame 0.
                    FrameCopy frame = framePasteBuffer[0];
                    frame.FrameBajtovi.CopyTo(bAnimacijaBajtovi, 0);
                    FrameKontrola frejm = (FrameKontrola)flpFrejmovi.Controls[0];
                    byte[] bPrikaz = new byte[bBMPZaglavlje.Length + iBrojBajtovaFrejma];
                    bBMPZaglavlje.CopyTo(bPrikaz, 0);
                    frame.FrameBajtovi.CopyTo(bPrikaz, bBMPZaglavlje.Length);
                    Stream ms = new MemoryStream(bPrikaz);
                    Bitmap bms = new Bitmap(ms);
                    // Rotate180FlipX flips the image upside down. Here the thumbnail is flipped,
                    // unlike the thumbnails built in the branch above.
                    bms.RotateFlip(RotateFlipType.Rotate180FlipX);
                    Bitmap bmNova = new Bitmap(iNovaSirina, iNovaVisina);
                    Graphics g = Graphics.FromImage(bmNova);
                    Rectangle srcRect = new Rectangle(0, 0, bms.Width, bms.Height);
                    Rectangle destRect = new Rectangle(0, 0, bmNova.Width, bmNova.Height);
                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                    g.DrawImage(bms, destRect, srcRect, GraphicsUnit.Pixel);
                    frejm.pbFrejm.BackgroundImage = bmNova;
                }

                // Scrolls to the current frame, assuming all thumbnails have the same height and
                // margins. For example, index 4 with height 100 and margins 3 + 3 gives Y = 424.
                FrameKontrola frejmzaScroll = (FrameKontrola)flpFrejmovi.Controls[iRbrFrejma];
                Point Xi = flpFrejmovi.AutoScrollPosition;
                int Yi = iRbrFrejma * (frejmzaScroll.Height + frejmzaScroll.Margin.Top + frejmzaScroll.Margin.Bottom);
                // The AutoScrollPosition getter returns negative offsets, but the setter expects
                // positive ones, so X is negated to keep the horizontal position.
                int invx = -Xi.X;
                flpFrejmovi.AutoScrollPosition = new Point(invx, Yi);

                flpFrejmovi.Visible = true;

            }
        }



        /// <summary>
        /// Deletes the frames in frameCopyBuffer. It assumes they form one contiguous run that
        /// starts at the RedniBroj of the first entry. Nothing is deleted for the media type at
        /// index 2.
        /// </summary>
        private void ObrisiFrejmove()
        {
            if (tsMediaType.SelectedIndex != 2)
            {
                if (frameCopyBuffer.Count > 0)
                {
                    bMedijIzmenjen = true;
                    flpFrejmovi.Visible = false;



                    int iRedni = frameCopyBuffer[0].RedniBroj;
                    int levideo = frameCopyBuffer.Count;
                    // If every frame is selected, the first one is kept, so at least one frame
                    // always remains. For example, with 3 frames all selected from 0: levideo
                    // becomes 2, iRedni becomes 1, and 1 frame is left.
                    if (levideo == flpFrejmovi.Controls.Count)
                    {
                        levideo--;
                        frameCopyBuffer.RemoveAt(0);
                        iRedni++;
                    }
                    int starividvideo = IzdFr.iBrojFrejmova;
                    int noviupated = starividvideo - levideo;

                    IzdFr.iBrojFrejmova = noviupated;
                    Slajder.Maximum = noviupated - 1;

                    byte[] b = new byte[noviupated * iBrojBajtovaFrejma];

                    byte[] pre_video = IskopirajIzNiza(bAnimacijaBajtovi, 0, iRedni * iBrojBajtovaFrejma);
                    pre_video.CopyTo(b, 0);
                    // The part after the deleted run is (old count - deleted - start) frames long.
                    // It is joined directly after the kept part in front.
                    byte[] posle_video = IskopirajIzNiza(bAnimacijaBajtovi, ((iRedni + levideo) * iBrojBajtovaFrejma), ((starividvideo - levideo - iRedni) * iBrojBajtovaFrejma));
                    posle_video.CopyTo(b, (pre_video.Length));
                    bAnimacijaBajtovi = b;
                    for (int i = 0; i < frameCopyBuffer.Count; i++)
                    {

                        // Each removal shifts the next control down into index iRedni, so removing
                        // at the same index count times deletes the whole run.
                        flpFrejmovi.Controls.RemoveAt(iRedni);

                    }
                    // Only the copy buffer is emptied; framePasteBuffer keeps whatever was moved
                    // into it earlier.
                    frameCopyBuffer.Clear();

                    for (int i = iRedni; i < flpFrejmovi.Controls.Count; i++)
                    {
                        FrameKontrola frejm3 = (FrameKontrola)flpFrejmovi.Controls[i];
                        frejm3.labelRedniBroj.Text = (i + 1).ToString() + ".";
                    }

                    // Shows the frame just before the deleted run, or the first frame when the run
                    // started at 0.
                    if ((iRedni - 1) >= 0)
                    {


                        FrameKontrola frejm = (FrameKontrola)flpFrejmovi.Controls[iRedni - 1];
                        PrikaziFrejmPreview(frejm);



                    }
                    else
                    {
                        FrameKontrola frejm = (FrameKontrola)flpFrejmovi.Controls[0];
                        PrikaziFrejmPreview(frejm);
                    }

                    FrameKontrola frejmzaScroll = (FrameKontrola)flpFrejmovi.Controls[iRbrFrejma];
                    Point Xi = flpFrejmovi.AutoScrollPosition;
                    int Yi = iRbrFrejma * (frejmzaScroll.Height + frejmzaScroll.Margin.Top + frejmzaScroll.Margin.Bottom);
                    int invx = -Xi.X;
                    flpFrejmovi.AutoScrollPosition = new Point(invx, Yi);

                    flpFrejmovi.Visible = true;

                }
            }
        }

        /// <summary>
        /// The modified flag is cleared before saving. Listeners of Saved are notified only after
        /// SacuvajMedij returns.
        /// </summary>
        private void saveMediaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            bMedijIzmenjen = false;
            SacuvajMedij();
            emitSaved();
        }

        /// <summary>
        /// Writes the current frames into the selected element's library file, or with
        /// noviFajl into that new file, of its folder and type.
        /// </summary>
        private void SacuvajMedij(DMVFile noviFajl = null)
        {
            // Black-and-white: any pixel that is not fully black is made white, and each frame is
            // reduced to 1 bit per pixel. Rows are padded to a multiple of 32 pixels; for example,
            // width 100 and height 16 give 128 * 16 / 8 = 256 bytes per frame.
            if (mainform.tipdispleja == MainForm.TipDispleja.BW)
            {
                int paddedWidth = (int)(Math.Ceiling((double)IzdFr.iSirinaDispleja / 32) * 32);

                int iVelicina = ((paddedWidth * (IzdFr.iVisinaDispleja)) / 8);
                byte[] temp = null;
                // For media types 2 and 5 the buffer holds one whole BMP file: a 62-byte header
                // and palette, plus the pixel data. Other types hold only the pixel data of every
                // frame, back to back.
                if ((iPoslednjiIndeksMediaType == 2) || (iPoslednjiIndeksMediaType == 5))
                {
                    temp = new byte[62 + iVelicina];
                }
                else
                {
                    temp = new byte[(IzdFr.iBrojFrejmova * iVelicina)];
                }


                for (int i = 0; i < IzdFr.iBrojFrejmova; i++)
                {
                    byte[] bPrikaz = new byte[bBMPZaglavlje.Length + iBrojBajtovaFrejma];
                    bBMPZaglavlje.CopyTo(bPrikaz, 0);
                    IskopirajIzNiza(bAnimacijaBajtovi, i * iBrojBajtovaFrejma, iBrojBajtovaFrejma).CopyTo(bPrikaz, bBMPZaglavlje.Length);
                    // Steps through 3-byte pixels from offset 54, right after the standard BMP
                    // header. Any non-zero channel makes the whole pixel white.
                    for (int y = 54; y < bPrikaz.Length; y += 3)
                    {
                        if (bPrikaz[y] != 0 | bPrikaz[y + 1] != 0 | bPrikaz[y + 2] != 0)
                        {
                            bPrikaz[y] = 255;
                            bPrikaz[y + 1] = 255;
                            bPrikaz[y + 2] = 255;
                        }
                    }
                    Stream ms = new MemoryStream(bPrikaz);
                    Bitmap bms = new Bitmap(ms);

                    // The bitmap is flipped upside down before conversion and saving.
                    bms.RotateFlip(RotateFlipType.Rotate180FlipX);

                    ConvertToBpp ctb = new ConvertToBpp();
                    System.Drawing.Bitmap converted_24bpp_bitmap = ctb.copyToBpp(bms, 1);

                    System.IO.MemoryStream converted_bmp_stream = new System.IO.MemoryStream();

                    converted_24bpp_bitmap.Save(converted_bmp_stream, System.Drawing.Imaging.ImageFormat.Bmp);

                    byte[] bajtovi = converted_bmp_stream.ToArray();



                    // For frame-sequence types the 62-byte header and palette are removed, leaving
                    // only iVelicina bytes of pixel data for each frame.
                    if (!((iPoslednjiIndeksMediaType == 2) || (iPoslednjiIndeksMediaType == 5)))
                    {
                        bajtovi = IskopirajIzNiza(bajtovi, 62, iVelicina);
                    }
                    bajtovi.CopyTo(temp, i * iVelicina);



                }
                // An explicit target file wins. Otherwise the element at
                // iPoslednjiIndeksMediaElement is taken from the list that matches the media type
                // (0, 1 or 2).
                DMVFile fileToReplace = noviFajl;
                if (noviFajl == null && iPoslednjiIndeksMediaType == 0)
                {
                    fileToReplace = animationFiles[iPoslednjiIndeksMediaElement];
                }
                if (noviFajl == null && iPoslednjiIndeksMediaType == 1)
                {
                    fileToReplace = wipeFiles[iPoslednjiIndeksMediaElement];
                }
                if (noviFajl == null && iPoslednjiIndeksMediaType == 2)
                {
                    fileToReplace = imageFiles[iPoslednjiIndeksMediaElement];
                }
                string sCilj = fileToReplace.Path;
                // The existing target is deleted before the new content is built and written.
                if (System.IO.File.Exists(sCilj))
                {
                    System.IO.File.Delete(sCilj);
                }
                IzdvajanjeFrejmova iznovu = createFrames(temp);

                string tempFilePath = "";

                // Image types are saved as a temporary BMP, and the others as an animated GIF in
                // Utils.DATA_FOLDER. The temporary file is then read back by DMVFile and deleted.
                if (DMVFile.isImage(fileToReplace.FileType))
                {
                    tempFilePath = Path.Combine(Utils.DATA_FOLDER, fileToReplace.FileName + ".bmp");

                    using (Stream ms = new MemoryStream(iznovu.bRawData))
                    {
                        Bitmap bm = new Bitmap(ms);
                        bm.Save(tempFilePath);
                    }
                }
                else
                {
                    tempFilePath = Utils.DATA_FOLDER + "\\" + fileToReplace.FileName + ".gif";
                    // The last argument to Create is the GIF repeat count.
                    using (var gifAN = AnimatedGif.AnimatedGif.Create(tempFilePath, 33 /* Delay between frames */, 0))
                    {
                        for (int i = 0; i < iznovu.iBrojFrejmova; i++)
                        {
                            gifAN.AddFrame(iznovu.IzdvojFrejm(i), quality: AnimatedGif.GifQuality.Default);
                        }
                    }
                }

                LORSATROController.ELNENORFileDesc properused = new LORSATROController.ELNENORFileDesc();
                // The file description is built from the temporary file and the target path. Its
                // prefix and suffix are wrapped around the imported bytes before they are written
                // to the target.
                properused = DMVFile.getFileDesc(tempFilePath, fileToReplace.FileType, sCilj);
                byte[] animationGifBytes = DMVFile.importFile(tempFilePath, fileToReplace.FileType);
                animationGifBytes = DMVFile.addPrefixAndSuffix(animationGifBytes, properused);
                System.IO.File.Delete(tempFilePath);
                System.IO.File.WriteAllBytes(sCilj, animationGifBytes);
                // Export reads IzdFr: it is loaded from what was saved, as selecting the element does.
                IzdFr = mainform.UcitajAnimacijaPrelaz(sCilj);

            }


            else if (mainform.tipdispleja == MainForm.TipDispleja.Grayscale)
            {
                // Grayscale: frames are converted to 8 bits per pixel, so one frame takes
                // paddedWidth * height bytes. For example, width 100 and height 16 give 128 * 16 =
                // 2048 bytes.
                int paddedWidth = (int)(Math.Ceiling((double)IzdFr.iSirinaDispleja / 32) * 32);

                int iVelicina = ((paddedWidth * (IzdFr.iVisinaDispleja)));
                byte[] temp = null;
                // 1078 bytes is the 54-byte BMP header plus a 256-entry, 4-byte-per-entry palette;
                // only type 2 is sized for a whole BMP file.
                if (iPoslednjiIndeksMediaType == 2)
                {
                    temp = new byte[1078 + iVelicina];
                }
                else
                {
                    temp = new byte[(IzdFr.iBrojFrejmova * iVelicina)];
                }


                for (int i = 0; i < IzdFr.iBrojFrejmova; i++)
                {
                    byte[] bPrikaz = new byte[bBMPZaglavlje.Length + iBrojBajtovaFrejma];
                    bBMPZaglavlje.CopyTo(bPrikaz, 0);
                    IskopirajIzNiza(bAnimacijaBajtovi, i * iBrojBajtovaFrejma, iBrojBajtovaFrejma).CopyTo(bPrikaz, bBMPZaglavlje.Length);
                    Stream ms = new MemoryStream(bPrikaz);
                    Bitmap bms = new Bitmap(ms);
                    bms.RotateFlip(RotateFlipType.Rotate180FlipX);

                    ConvertToBpp ctb = new ConvertToBpp();

                    System.Drawing.Bitmap converted_24bpp_bitmap = ctb.copyToBpp(bms, 8);

                    System.IO.MemoryStream converted_bmp_stream = new System.IO.MemoryStream();

                    converted_24bpp_bitmap.Save(converted_bmp_stream, System.Drawing.Imaging.ImageFormat.Bmp);

                    byte[] bajtovi = converted_bmp_stream.ToArray();

                    // Types other than 2 and 5 keep only the pixel data after the 1078-byte header
                    // and palette.
                    if (iPoslednjiIndeksMediaType != 2 && iPoslednjiIndeksMediaType != 5)
                    {
                        bajtovi = IskopirajIzNiza(bajtovi, 1078, iVelicina);
                    }
                    bajtovi.CopyTo(temp, (i * iVelicina));
                }
                // This branch does not use noviFajl. It writes temp directly to the type's
                // subfolder under sPutanja, under sImeFajlaMedija, with no temporary file and no
                // reload of IzdFr.
                string sPutanjaMedija = "";
                if (iPoslednjiIndeksMediaType == 0)
                {
                    sPutanjaMedija = sPutanja + "\\Animations\\" + sImeFajlaMedija;
                }
                if (iPoslednjiIndeksMediaType == 1)
                {
                    sPutanjaMedija = sPutanja + "\\Wipes\\" + sImeFajlaMedija;
                }
                if (iPoslednjiIndeksMediaType == 2)
                {
                    sPutanjaMedija = sPutanja + "\\Images\\" + sImeFajlaMedija;
                }
                if (File.Exists(sPutanjaMedija))
                {
                    File.Delete(sPutanjaMedija);
                }
                var fsMedij = new FileStream(sPutanjaMedija, FileMode.Create, FileAccess.Write);
                fsMedij.Write(temp, 0, temp.Length);
                fsMedij.Close();


            }
            else if (mainform.tipdispleja == MainForm.TipDispleja.RGB)
            {
                // RGB: each frame takes width * height * 3 bytes, with no row padding. For
                // example, 100 x 16 gives 4800 bytes.
                int paddedWidth = (int)(Math.Ceiling((double)IzdFr.iSirinaDispleja / 32) * 32);

                int iVelicina = (IzdFr.iSirinaDispleja * IzdFr.iVisinaDispleja * 3);
                byte[] temp = null;
                if (iPoslednjiIndeksMediaType == 2)
                {
                    temp = new byte[54 + iVelicina];
                }
                else
                {
                    temp = new byte[(IzdFr.iBrojFrejmova * iVelicina)];
                }


                for (int i = 0; i < IzdFr.iBrojFrejmova; i++)
                {
                    byte[] bPrikaz = new byte[bBMPZaglavlje.Length + iBrojBajtovaFrejma];
                    bBMPZaglavlje.CopyTo(bPrikaz, 0);
                    IskopirajIzNiza(bAnimacijaBajtovi, i * iBrojBajtovaFrejma, iBrojBajtovaFrejma).CopyTo(bPrikaz, bBMPZaglavlje.Length);
                    Stream ms = new MemoryStream(bPrikaz);
                    Bitmap bms = new Bitmap(ms);
                    bms.RotateFlip(RotateFlipType.Rotate180FlipX);

                    // The flipped bitmap is saved as BMP without any colour conversion. For types
                    // other than 2, only iVelicina bytes after the 54-byte header are kept.
                    using (var converted_bmp_stream = new MemoryStream())
                    {
                        bms.Save(converted_bmp_stream, System.Drawing.Imaging.ImageFormat.Bmp);

                        byte[] bajtovi = converted_bmp_stream.ToArray();
                        if (!(iPoslednjiIndeksMediaType == 2))
                        {
                            bajtovi = IskopirajIzNiza(bajtovi, 54, iVelicina);
                        }
                        bajtovi.CopyTo(temp, i * iVelicina);
                    }

                }

                // Picks the target file, deletes it, rebuilds it through DMVFile and reloads
                // IzdFr, the same way as the black-and-white branch.
                DMVFile fileToReplace = noviFajl;
                if (noviFajl == null && iPoslednjiIndeksMediaType == 0)
                {
                    fileToReplace = animationFiles[iPoslednjiIndeksMediaElement];
                }
                if (noviFajl == null && iPoslednjiIndeksMediaType == 1)
                {
                    fileToReplace = wipeFiles[iPoslednjiIndeksMediaElement];
                }
                if (noviFajl == null && iPoslednjiIndeksMediaType == 2)
                {
                    fileToReplace = imageFiles[iPoslednjiIndeksMediaElement];
                }
                string sCilj = fileToReplace.Path;
                if (System.IO.File.Exists(sCilj))
                {
                    System.IO.File.Delete(sCilj);
                }
                IzdvajanjeFrejmova iznovu = createFrames(temp);

                string tempFilePath = "";

                if (DMVFile.isImage(fileToReplace.FileType))
                {
                    tempFilePath = Path.Combine(Utils.DATA_FOLDER, fileToReplace.FileName + ".bmp");

                    using (Stream ms = new MemoryStream(iznovu.bRawData))
                    {
                        Bitmap bm = new Bitmap(ms);
                        bm.Save(tempFilePath);
                    }
                }
                else
                {
                    tempFilePath = Utils.DATA_FOLDER + "\\" + fileToReplace.FileName + ".gif";
                    using (var gifAN = AnimatedGif.AnimatedGif.Create(tempFilePath, 33 /* Delay between frames */, 0))
                    {
                        for (int i = 0; i < iznovu.iBrojFrejmova; i++)
                        {
                            gifAN.AddFrame(iznovu.IzdvojFrejm(i), quality: AnimatedGif.GifQuality.Default);
                        }
                    }
                }

                LORSATROController.ELNENORFileDesc properused = new LORSATROController.ELNENORFileDesc();
                properused = DMVFile.getFileDesc(tempFilePath, fileToReplace.FileType, sCilj);
                byte[] animationGifBytes = DMVFile.importFile(tempFilePath, fileToReplace.FileType);
                animationGifBytes = DMVFile.addPrefixAndSuffix(animationGifBytes, properused);
                System.IO.File.Delete(tempFilePath);
                System.IO.File.WriteAllBytes(sCilj, animationGifBytes);
                IzdFr = mainform.UcitajAnimacijaPrelaz(sCilj);

            }
        }


        /// <summary>
        /// Raises Saved only when there are subscribers, so calling it when nothing is listening
        /// does nothing.
        /// </summary>
        private void emitSaved()
        {
            if (Saved != null)
                Saved();
        }



    }




}
