/*
 * Converts frame images between Bitmap objects and the flat 24-bit BGR byte layout used for the
 * animation, and recolours them for black-and-white or grayscale displays. It also handles
 * clicking and right-clicking frame thumbnails in flpFrejmovi and the keyboard shortcuts for cut,
 * copy, paste and delete. Both click paths share iRbrFrejma, the last selected frame, which serves
 * as the anchor for Shift range selection. They also fill frameCopyBuffer with the selected
 * frames' bytes and set their highlight borders. PrikaziFrejmPreview loads one frame's bytes from
 * bAnimacijaBajtovi into the displaypixel layer stack. IzEditovanjauAnimaciju writes the current
 * layer back into the same slice and refreshes the thumbnail, so the two must use the same row
 * order for each media type.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    partial class MediaEditor : System.Windows.Forms.Form
    {

        /// <summary>
        /// Gives every non-black pixel of bmpUlaz the first display colour and leaves black pixels
        /// black. It works on bmpUlaz in place and returns that same instance. The pixels come from
        /// a BMP-encoded copy of the image, written straight into the locked buffer.
        /// </summary>
        private System.Drawing.Bitmap PromeniBojuSlike(System.Drawing.Bitmap bmpUlaz)
        {
            //Pravimo novu bitmap verziju slike
            MemoryStream ms = new MemoryStream();
            // The BMP encoding supplies the pixel bytes. The header is skipped below, and the BMP
            // rows are stored bottom-up.
            bmpUlaz.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
            byte[] bajtovi = ms.ToArray();
            ms.Close();


            Rectangle rect = new Rectangle(0, 0, bmpUlaz.Width, bmpUlaz.Height);
            // The image is locked as 24bpp, so each pixel is three bytes in B, G, R order, and
            // each row is Stride bytes long.
            BitmapData bmpData = bmpUlaz.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            IntPtr ptr = bmpData.Scan0;
            int bytes = bmpData.Stride * bmpUlaz.Height;
            byte[] rgbValues = new byte[bytes];

            // iOffset is the padding at the end of each row. For example, a width of 10 gives 30
            // bytes of pixels; Stride rounds this up to 32, so iOffset is 2.
            int iOffset = bmpData.Stride - bmpUlaz.Width * 3;
            int iDodatak = 0;
            int i = 0, j = 0, ipocetno = 0;
            int iPixel = 0;


            // Skips the 54-byte header of a 24-bit BMP file, which is a 14-byte file header plus a
            // 40-byte info header. BMP rows are also padded to four bytes, so the file rows line
            // up with Stride, but they arrive bottom-up in a buffer that LockBits addresses
            // top-down.
            for (iDodatak = 0; iDodatak < bytes; iDodatak++)
            {
                rgbValues[iDodatak] = bajtovi[54 + iDodatak];
            }

            int brojac_piksela = 0;
            int utal = 0;
            int smena_linije = 0;
            int indeks = 0;
            // Row length in bytes, derived from the display width. It equals Stride only when the
            // bitmap is exactly iSirinaDispleja pixels wide.
            int iSirinaPlusOffset = iSirinaDispleja * 3 + iOffset;
            int iPikselX3 = 3;
            int iSirinaMinusPixelX3PlusOffset = (iSirinaDispleja - 1) * 3 + iOffset;
         

            for (i = 0; i < iSirinaDispleja; i++)
            {
                for (j = 0; j < iVisinaDispleja; j++)
                {
                    // Byte offset of pixel column i in row j. For example, with a display 10 wide
                    // and 2 bytes of padding, pixel (i=3, j=2) is at 2*32+9 = 73.
                    indeks = j * iSirinaPlusOffset + i * iPikselX3;

                    // A pixel counts as lit if any of its channels is above zero; only fully black
                    // pixels stay unchanged.
                    if ((rgbValues[indeks + 2] > 0) | (rgbValues[indeks + 1] > 0) | (rgbValues[indeks] > 0))
                    {
                        // BojaPikselaPrva is held as R, G, B, while the buffer is B, G, R, so
                        // element 0 goes to offset +2.
                        rgbValues[indeks + 2] = BojaPikselaPrva[0];
                        rgbValues[indeks + 1] = BojaPikselaPrva[1];
                        rgbValues[indeks] = BojaPikselaPrva[2];
                    }
                }
                
            }

            // Writes the recoloured bytes back into the bitmap. UnlockBits must follow so the
            // changes take effect and the bitmap can be used again.
            System.Runtime.InteropServices.Marshal.Copy(rgbValues, 0, ptr, bytes);
            bmpUlaz.UnlockBits(bmpData);
            //(Mirror) Vertikala invertovana po y, a horizontala ista po x:
            bmpUlaz.RotateFlip(RotateFlipType.Rotate180FlipX);       //((MirrorX + Rotate 180) iz Mediana = Rotate 180 + FlipX)

            // The image is still upside down because of the bottom-up copy; RotateFlip undoes
            // this, since Rotate180FlipX equals a vertical flip.
            return bmpUlaz;
        }


        /// <summary>
        /// Tints each pixel with the first display colour in proportion to the pixel's blue byte,
        /// producing shades from black up to nearly the full colour. The steps and the final flip
        /// match PromeniBojuSlike.
        /// </summary>
        private System.Drawing.Bitmap PromeniBojuSlikeGrayscale(System.Drawing.Bitmap bmpUlaz)
        {
      
            //Pravimo novu bitmap verziju slike
            MemoryStream ms = new MemoryStream();
            bmpUlaz.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
            byte[] bajtovi = ms.ToArray();
            ms.Close();

            // Lock the bitmap's bits.
            Rectangle rect = new Rectangle(0, 0, bmpUlaz.Width, bmpUlaz.Height);
            BitmapData bmpData = bmpUlaz.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);


            // Get the address of the first line.
            IntPtr ptr = bmpData.Scan0;

            // Declare an array to hold the bytes of the bitmap.
            int bytes = bmpData.Stride * bmpUlaz.Height;
            byte[] rgbValues = new byte[bytes];

            int iOffset = bmpData.Stride - bmpUlaz.Width * 3;
            int iDodatak = 0;
            int i = 0, j = 0, ipocetno = 0;

            int iPixel = 0;

            // As in PromeniBojuSlike, the 54-byte BMP header is skipped and the bottom-up file
            // rows are copied into the top-down locked buffer.
            for (iDodatak = 0; iDodatak < bytes; iDodatak++)
            {
                rgbValues[iDodatak] = bajtovi[54 + iDodatak];
            }

            int brojac_piksela = 0;
            int utal = 0;
            int smena_linije = 0;
            int indeks = 0;
            int iSirinaPlusOffset = iSirinaDispleja * 3 + iOffset;
            int iPikselX3 = 3;
            int iSirinaMinusPixelX3PlusOffset = (iSirinaDispleja - 1) * 3 + iOffset;
            // Dividing by 256 rather than 255 keeps the factor below 1. A blue byte of 255 gives
            // 0.996, so a colour channel of 255 becomes 254.
            double dDelitelj = 256D;

            for (i = 0; i < iSirinaDispleja; i++)
            {
                for (j = 0; j < iVisinaDispleja; j++)
                {
                    indeks = j * iSirinaPlusOffset + i * iPikselX3;

                    // Only the blue byte sets the brightness, which suits gray input where all
                    // three channels are equal.
                    double inputdouble = (((double)rgbValues[indeks]) / dDelitelj);

                    // Worked example: blue 128 gives 0.5, so the colour (200, 100, 50) becomes
                    // R=100, G=50, B=25. The cast to byte drops the fraction.
                    rgbValues[indeks + 2] = (byte)(inputdouble * ((double)BojaPikselaPrva[0]));

                    rgbValues[indeks + 1] = (byte)(inputdouble * ((double)BojaPikselaPrva[1]));

                    rgbValues[indeks] = (byte)(inputdouble * ((double)BojaPikselaPrva[2]));
                }
            }

            // Copy the RGB values back to the bitmap
            System.Runtime.InteropServices.Marshal.Copy(rgbValues, 0, ptr, bytes);

            // Unlock the bits.
            bmpUlaz.UnlockBits(bmpData);
            //((MirrorX + Rotate 180) iz Mediana
            bmpUlaz.RotateFlip(RotateFlipType.Rotate180FlipX);


            return bmpUlaz;
        }


        /// <summary>
        /// Scales any image to the display size and thresholds it. Pixels with any channel above
        /// 127 take the first display colour, and the rest become black. The result is a new Bitmap
        /// decoded from the edited BMP bytes.
        /// </summary>
        private System.Drawing.Bitmap KonvertujuCrnoBelo(System.Drawing.Bitmap bitmap)
        {


            MemoryStream ms = new MemoryStream();

            // The target size comes from IzdFr's display dimensions rather than this form's own
            // iSirinaDispleja/iVisinaDispleja fields.
            System.Drawing.Bitmap smalliconversionbitmap = new System.Drawing.Bitmap(IzdFr.iSirinaDispleja, IzdFr.iVisinaDispleja, PixelFormat.Format24bppRgb);

            System.Drawing.Graphics thegraphics = System.Drawing.Graphics.FromImage(smalliconversionbitmap);

            Rectangle imagerectangle = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            Rectangle smallrectangle = new Rectangle(0, 0, smalliconversionbitmap.Width, smalliconversionbitmap.Height);

            // Nearest-neighbour sampling copies source pixels without blending, so the
            // thresholding below sees real pixel colours rather than averaged edge values.
            thegraphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
            thegraphics.DrawImage(bitmap, smallrectangle, imagerectangle, GraphicsUnit.Pixel);

            smalliconversionbitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);

            byte[] bajtovi = ms.ToArray();

            // Pixel data only, without the 54-byte BMP header. It is copied back into the same
            // header at offset 54 once edited.
            byte[] bajtovisadokumenta = new byte[bajtovi.Length - 54];

            for(int z = 0; z <(bajtovi.Length - 54); z++) { bajtovisadokumenta[z] = bajtovi[54 + z];  }

            for (int i = IzdFr.iVisinaDispleja - 1; i >= 0; i--)
            {
                for (int j = 0; j < IzdFr.iSirinaDispleja; j++)
                {
                    // Rows are addressed as exactly width*3 bytes, with no padding term. Because i
                    // counts down from the last row, the rows are visited in file order: i=H-1
                    // gives offset 0, and i=0 gives the last row.
                    int ind = (IzdFr.iVisinaDispleja - 1 - i) * IzdFr.iSirinaDispleja * 3 + j * 3;
                    // Any channel above 127 counts as lit. For example, (0, 0, 200) becomes the
                    // first colour, while (127, 127, 127) becomes black.
                    if ((bajtovisadokumenta[ind + 2] > 127) | (bajtovisadokumenta[ind + 1] > 127) | (bajtovisadokumenta[ind] > 127))
                    {
                        bajtovisadokumenta[ind + 2] = BojaPikselaPrva[0];
                        bajtovisadokumenta[ind + 1] = BojaPikselaPrva[1];
                        bajtovisadokumenta[ind] = BojaPikselaPrva[2];
                    }
                    else
                    {
                        bajtovisadokumenta[ind + 2] = 0;
                        bajtovisadokumenta[ind + 1] = 0;
                        bajtovisadokumenta[ind] = 0;
                    }
                }
            }


            // Puts the edited pixels back after the original header, so the size and format fields
            // still describe them.
            bajtovisadokumenta.CopyTo(bajtovi, 54);


            MemoryStream ms1 = new MemoryStream(bajtovi);

            // ms1 is never closed here. A Bitmap decoded from a stream depends on that stream for
            // as long as the bitmap is used.
            System.Drawing.Bitmap bajtovidokumenta = new System.Drawing.Bitmap(ms1);

            return bajtovidokumenta;
        }

        /// <summary>
        /// Runs when a frame's context menu opens. It finds the right-clicked FrameKontrola and
        /// updates the frame selection before Cut, Copy, Paste or Delete act on frameCopyBuffer.
        /// </summary>
        private void cmsFrejm_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            #region FocusTogglesForTwoScenarios
            // Marks the frame strip as focused, so the Delete and Ctrl shortcuts in the key
            // handlers act on frames rather than on the drawing panel.
            flpFrejmovi.Focus();
            bPanelCrtanjeFocus = false;
            bFLPFrejmoviFocus = true;
            #endregion

            // The menu may open over any child of a frame thumbnail. The new controls below serve
            // only as type samples for exact GetType comparisons.
            var senderControl = (System.Windows.Forms.ContextMenuStrip)sender;
            var sourceControl = senderControl.SourceControl;
            PictureBox pictureframe = new PictureBox();
            System.Windows.Forms.Panel panelframe = new System.Windows.Forms.Panel();
            System.Windows.Forms.FlowLayoutPanel flowlayoutframe = new System.Windows.Forms.FlowLayoutPanel();
            FrameKontrola frame = new FrameKontrola();
            System.Windows.Forms.Label labelframe = new System.Windows.Forms.Label();


            // The nesting is PictureBox or Label inside a FlowLayoutPanel, inside a Panel, inside
            // the FrameKontrola, so each branch walks up the right number of Parent links.
            if (sourceControl.GetType() == pictureframe.GetType())
            {
                pictureframe = (PictureBox)sourceControl;
                flowlayoutframe = (System.Windows.Forms.FlowLayoutPanel)pictureframe.Parent;
                panelframe = (System.Windows.Forms.Panel)flowlayoutframe.Parent;
                frame = (FrameKontrola)panelframe.Parent;
            }
            else if (sourceControl.GetType() == labelframe.GetType())
            {
                labelframe = (System.Windows.Forms.Label)sourceControl;
                flowlayoutframe = (System.Windows.Forms.FlowLayoutPanel)labelframe.Parent;
                panelframe = (System.Windows.Forms.Panel)flowlayoutframe.Parent;
                frame = (FrameKontrola)panelframe.Parent;
            }
            else if (sourceControl.GetType() == flowlayoutframe.GetType())
            {
                flowlayoutframe = (System.Windows.Forms.FlowLayoutPanel)sourceControl;
                panelframe = (System.Windows.Forms.Panel)flowlayoutframe.Parent;
                frame = (FrameKontrola)panelframe.Parent;
            }
            else if (sourceControl.GetType() == panelframe.GetType())
            {
                panelframe = (System.Windows.Forms.Panel)sourceControl;
                frame = (FrameKontrola)panelframe.Parent;
            }
            else
            {
                // Any other source control is assumed to be the FrameKontrola itself; a control of
                // another type would fail this cast.
                frame = (FrameKontrola)sourceControl;
            }


            // Shift selects the whole range between the previous anchor iRbrFrejma and the clicked
            // frame, inclusive.
            if (IsKeyPressed(Keys.ShiftKey))
            {
                //Osveži border
                for (int z = 0; z < frameCopyBuffer.Count; z++)
                {
                    // The anchor keeps its highlight, and indexes past the current frame count are
                    // skipped so that stale buffer entries are not looked up.
                    if(frameCopyBuffer[z].RedniBroj != iRbrFrejma && frameCopyBuffer[z].RedniBroj < flpFrejmovi.Controls.Count)
                    {
                        FrameKontrola fk1 = (FrameKontrola)flpFrejmovi.Controls[frameCopyBuffer[z].RedniBroj];

                        fk1.panelPodloga.BorderStyle = BorderStyle.FixedSingle;
                        fk1.panelPodloga.BackColor = System.Drawing.SystemColors.Control;
                    }
                }

                // The buffer is rebuilt from scratch, so it only ever holds the current selection.
                frameCopyBuffer.Clear();

                // For example, with the anchor at 2 and a click on frame 5, the loop below buffers
                // frames 2, 3, 4 and 5, and highlights frames 3 to 5.
                int x = flpFrejmovi.Controls.GetChildIndex(frame);

                if(x > iRbrFrejma)
                {
                    for(int i = iRbrFrejma; i <= x; i++)
                    {
                        #region Formatiran border...
                        FrameCopy fc = new FrameCopy();
                        fc.RedniBroj = i;
                        fc.FrameBajtovi = FrameBajtovi(i);
                        frameCopyBuffer.Add(fc);
                        // The anchor is already highlighted, so only the other frames in the range
                        // get the 3D border.
                        if (i > iRbrFrejma)
                        {
                            FrameKontrola fk1 = (FrameKontrola)flpFrejmovi.Controls[i];
                            fk1.panelPodloga.BorderStyle = BorderStyle.Fixed3D;
                            fk1.panelPodloga.BackColor = System.Drawing.SystemColors.GrayText;
                        }
                        #endregion
                    }
                }
                else
                {
                    // Clicking before the anchor walks from the clicked frame up to the anchor, so
                    // the buffer always stays in ascending frame order.
                    for (int i = x; i <= iRbrFrejma; i++)
                    {
                        #region Formatiran border...
                        FrameCopy fc = new FrameCopy();
                        fc.RedniBroj = i;
                        fc.FrameBajtovi = FrameBajtovi(i);
                        frameCopyBuffer.Add(fc);
                        if (i < iRbrFrejma)
                        {
                            FrameKontrola fk1 = (FrameKontrola)flpFrejmovi.Controls[i];
                            fk1.panelPodloga.BorderStyle = BorderStyle.Fixed3D;
                            fk1.panelPodloga.BackColor = System.Drawing.SystemColors.GrayText;
                        }
                        #endregion
                    }
                }
            }
            else
            {

                // Without Shift, right-clicking a frame that is already selected keeps the whole
                // selection, so a multi-frame selection can be copied or deleted from its menu.
                int redniboj = flpFrejmovi.Controls.IndexOf(frame);
                bool nadjen = false;

                for (int i = 0; i < frameCopyBuffer.Count; i++)
                {
                    if (frameCopyBuffer[i].RedniBroj == redniboj) { nadjen = true; }
                }

                // Only a click outside the current selection replaces it with this single frame.
                if (!nadjen)
                {

                    //Osveži border
                    for (int z = 0; z < frameCopyBuffer.Count; z++)
                    {
                        if (frameCopyBuffer[z].RedniBroj != redniboj && frameCopyBuffer[z].RedniBroj < flpFrejmovi.Controls.Count)
                        {
                            FrameKontrola fk1 = (FrameKontrola)flpFrejmovi.Controls[frameCopyBuffer[z].RedniBroj];

                            fk1.panelPodloga.BorderStyle = BorderStyle.FixedSingle;
                            fk1.panelPodloga.BackColor = System.Drawing.SystemColors.Control;
                        }
                    }


                    frameCopyBuffer.Clear();
                    FrameCopy fc = new FrameCopy();
                    // GetChildIndex and IndexOf both give the frame's position in flpFrejmovi,
                    // which is also its frame number in the animation bytes.
                    fc.RedniBroj = flpFrejmovi.Controls.GetChildIndex(frame);
                    fc.FrameBajtovi = FrameBajtovi(fc.RedniBroj);
                    frameCopyBuffer.Add(fc);

                    #region Formatiran border...
                    frame.panelPodloga.BorderStyle = BorderStyle.Fixed3D;
                    frame.panelPodloga.BackColor = System.Drawing.SystemColors.GrayText;
                    #endregion
                }
            }

            // The clicked frame becomes the new anchor, so the next Shift-click extends from here.
            fkPoslednji = frame;
            iRbrFrejma = flpFrejmovi.Controls.GetChildIndex(frame);
        }

        /// <summary>
        /// Left-clicking any part of a frame thumbnail selects it and loads it into the editor.
        /// </summary>
        private void framekontrola_Click(object sender, EventArgs e)
        {
            PrikaziFrejmPreview(sender);
        }

        /// <summary>
        /// Selects the clicked frame, or a Shift range, in the same way as the context-menu
        /// handler. Unlike that handler, a plain click always resets the selection to this one
        /// frame. It then rebuilds the editor's layer stack from that frame's bytes, redraws the
        /// frame, and, while the text dialog is open, starts a fresh layer.
        /// </summary>
        public void PrikaziFrejmPreview(object sender)
        {
            #region FocusTogglesForTwoScenarios
            flpFrejmovi.Focus();
            bPanelCrtanjeFocus = false;
            bFLPFrejmoviFocus = true;
            #endregion

            PictureBox pictureframe = new PictureBox();
            System.Windows.Forms.Panel panelframe = new System.Windows.Forms.Panel();
            System.Windows.Forms.FlowLayoutPanel flowlayoutframe = new System.Windows.Forms.FlowLayoutPanel();
            FrameKontrola frame = new FrameKontrola();
            System.Windows.Forms.Label labelframe = new System.Windows.Forms.Label();

            if (sender.GetType() == pictureframe.GetType())
            {
                pictureframe = (PictureBox)sender;
                flowlayoutframe = (System.Windows.Forms.FlowLayoutPanel)pictureframe.Parent;
                panelframe = (System.Windows.Forms.Panel)flowlayoutframe.Parent;
                frame = (FrameKontrola)panelframe.Parent;
            }
            else if (sender.GetType() == labelframe.GetType())
            {
                labelframe = (System.Windows.Forms.Label)sender;
                flowlayoutframe = (System.Windows.Forms.FlowLayoutPanel)labelframe.Parent;
                panelframe = (System.Windows.Forms.Panel)flowlayoutframe.Parent;
                frame = (FrameKontrola)panelframe.Parent;
            }
            else if (sender.GetType() == flowlayoutframe.GetType())
            {
                flowlayoutframe = (System.Windows.Forms.FlowLayoutPanel)sender;
                panelframe = (System.Windows.Forms.Panel)flowlayoutframe.Parent;
                frame = (FrameKontrola)panelframe.Parent;
            }
            else if (sender.GetType() == panelframe.GetType())
            {
                panelframe = (System.Windows.Forms.Panel)sender;
                frame = (FrameKontrola)panelframe.Parent;
            }
            else
            {
                frame = (FrameKontrola)sender;
            }


            if (IsKeyPressed(Keys.ShiftKey))
            {
                //Osveži border
                for (int z = 0; z < frameCopyBuffer.Count; z++)
                {
                    if (frameCopyBuffer[z].RedniBroj != iRbrFrejma)
                    {
                        if (frameCopyBuffer[z].RedniBroj < flpFrejmovi.Controls.Count)
                        {
                            FrameKontrola fk1 = (FrameKontrola)flpFrejmovi.Controls[frameCopyBuffer[z].RedniBroj];

                            fk1.panelPodloga.BorderStyle = BorderStyle.FixedSingle;
                            fk1.panelPodloga.BackColor = System.Drawing.SystemColors.Control;
                        }
                    }
                }

                frameCopyBuffer.Clear();

                int x = flpFrejmovi.Controls.GetChildIndex(frame);

                if (x > iRbrFrejma)
                {
                    for (int i = iRbrFrejma; i <= x; i++)
                    {
                        #region Formatiran border...
                        FrameCopy fc = new FrameCopy();
                        fc.RedniBroj = i;
                        fc.FrameBajtovi = FrameBajtovi(i);
                        frameCopyBuffer.Add(fc);
                        if (i > iRbrFrejma)
                        {
                            FrameKontrola fk1 = (FrameKontrola)flpFrejmovi.Controls[i];
                            fk1.panelPodloga.BorderStyle = BorderStyle.Fixed3D;
                            fk1.panelPodloga.BackColor = System.Drawing.SystemColors.GrayText;
                        }
                        #endregion
                    }
                }
                else
                {
                    for (int i = x; i <= iRbrFrejma; i++)
                    {
                        #region Formatiran border...
                        FrameCopy fc = new FrameCopy();
                        fc.RedniBroj = i;
                        fc.FrameBajtovi = FrameBajtovi(i);
                        frameCopyBuffer.Add(fc);
                        if (i < iRbrFrejma)
                        {
                            FrameKontrola fk1 = (FrameKontrola)flpFrejmovi.Controls[i];
                            fk1.panelPodloga.BorderStyle = BorderStyle.Fixed3D;
                            fk1.panelPodloga.BackColor = System.Drawing.SystemColors.GrayText;
                        }
                        #endregion
                    }
                }
            }
            else
            {

                // The plain-click path has no check for an existing selection, unlike
                // cmsFrejm_Opening, so the buffer is always reset to the clicked frame.
                int redniboj = flpFrejmovi.Controls.IndexOf(frame);

                //Osveži border
                for (int z = 0; z < frameCopyBuffer.Count; z++)
                {
                    if (frameCopyBuffer[z].RedniBroj != redniboj)
                    {
                        if (frameCopyBuffer[z].RedniBroj < flpFrejmovi.Controls.Count)
                        {
                            FrameKontrola fk1 = (FrameKontrola)flpFrejmovi.Controls[frameCopyBuffer[z].RedniBroj];

                            fk1.panelPodloga.BorderStyle = BorderStyle.FixedSingle;
                            fk1.panelPodloga.BackColor = System.Drawing.SystemColors.Control;
                        }
                    }
                }


                frameCopyBuffer.Clear();
                FrameCopy fc = new FrameCopy();
                fc.RedniBroj = flpFrejmovi.Controls.GetChildIndex(frame);
                fc.FrameBajtovi = FrameBajtovi(fc.RedniBroj);
                frameCopyBuffer.Add(fc);


                #region Formatiran border...
                frame.panelPodloga.BorderStyle = BorderStyle.Fixed3D;
                frame.panelPodloga.BackColor = System.Drawing.SystemColors.GrayText;
                #endregion

            }

            fkPoslednji = frame;
            // The anchor and the frame being edited are now the same. IzEditovanjauAnimaciju later
            // writes back to this index.
            iRbrFrejma = flpFrejmovi.Controls.IndexOf(frame);


            #region Then PrikazFrejmaBitmap
            // Loading a frame discards all undo layers and leaves a single layer 0 for the loaded
            // image.
            Sloj = 0;
            UkupnoPostojecihSlojeva = 1;
            // The arrays are indexed [row, column], while the loops below run over columns i and
            // then rows j.
            displaypixel = new DisplayPixel[iVisinaDispleja, iSirinaDispleja];
            Layer = new int[iVisinaDispleja, iSirinaDispleja];

            for (int i = 0; i < iSirinaDispleja; i++)
            {
                for (int j = 0; j < iVisinaDispleja; j++)
                {
                    displaypixel[j, i].Boje = new System.Collections.Generic.List<byte[]>();
                    displaypixel[j, i].pixel.glX = i * iRazmak; //for 3d usage
                    displaypixel[j, i].pixel.glY = j * iRazmak; //for 3d usage
                }
            }


            // Each frame holds iBrojBajtovaFrejma bytes in bAnimacijaBajtovi. For example, frame 3
            // with 960-byte frames starts at byte 2880.
            byte[] frejm = IskopirajIzNiza(bAnimacijaBajtovi, iRbrFrejma * iBrojBajtovaFrejma, iBrojBajtovaFrejma);

            int iRedniBrojBajta = 0;
            // The display type setting decides how bytes become layer colours: a two-colour
            // threshold for "BW", or the raw colour for "Grayscale" and "RGB".
            if (Properties.Settings.Default.TipDispleja == "BW")
            {
                // Media type 2 stores rows top-down; every other type stores them bottom-up. This
                // matches the order IzEditovanjauAnimaciju uses when writing.
                if (tsMediaType.SelectedIndex != 2)
                {
                    for (int i = 0; i < iSirinaDispleja; i++)
                    {
                        for (int j = 0; j < iVisinaDispleja; j++)
                        {
                            // Bottom-up addressing: with a height of 16, display row j=0 reads
                            // stored row 15, at offset 15*width*3.
                            iRedniBrojBajta = ((iVisinaDispleja - 1 - j) * iSirinaDispleja * 3) + (i * 3);

                            if ((frejm[iRedniBrojBajta + 2] > 0) | (frejm[iRedniBrojBajta + 1] > 0) | (frejm[iRedniBrojBajta] > 0))
                            {
                                // Lit pixels all point to the same BojaPikselaPrva array, and
                                // unlit pixels to BojaPikselaDruga, so changing either array's
                                // contents would affect every such pixel.
                                displaypixel[j, i].Boje.Add(BojaPikselaPrva);
                            }
                            else
                            {
                                displaypixel[j, i].Boje.Add(BojaPikselaDruga);
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < iSirinaDispleja; i++)
                    {
                        for (int j = 0; j < iVisinaDispleja; j++)
                        {
                            // Top-down addressing for media type 2: display row j reads stored row
                            // j.
                            iRedniBrojBajta = (j * iSirinaDispleja * 3) + (i * 3);

                            if ((frejm[iRedniBrojBajta + 2] > 0) | (frejm[iRedniBrojBajta + 1] > 0) | (frejm[iRedniBrojBajta] > 0))
                            {
                                displaypixel[j, i].Boje.Add(BojaPikselaPrva);
                            }
                            else
                            {
                                displaypixel[j, i].Boje.Add(BojaPikselaDruga);
                            }
                        }
                    }
                }
            }
            else if (Properties.Settings.Default.TipDispleja == "Grayscale")
            {
                if (tsMediaType.SelectedIndex != 2)
                {
                    for (int i = 0; i < iSirinaDispleja; i++)
                    {
                        for (int j = 0; j < iVisinaDispleja; j++)
                        {
                            iRedniBrojBajta = (iVisinaDispleja - 1 - j) * iSirinaDispleja * 3 + i * 3;
                            // The stored bytes are B, G, R; the layer colour is built as R, G, B.
                            byte[] bteni = new byte[] { frejm[iRedniBrojBajta + 2], frejm[iRedniBrojBajta + 1], frejm[iRedniBrojBajta + 0] };
                            displaypixel[j, i].Boje.Add(bteni);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < iSirinaDispleja; i++)
                    {
                        for (int j = 0; j < iVisinaDispleja; j++)
                        {
                            iRedniBrojBajta = j * iSirinaDispleja * 3 + i * 3;
                            byte[] bteni = new byte[] { frejm[iRedniBrojBajta + 2], frejm[iRedniBrojBajta + 1], frejm[iRedniBrojBajta] };
                            displaypixel[j, i].Boje.Add(bteni);
                        }
                    }
                }
            }
            else if (Properties.Settings.Default.TipDispleja == "RGB")
            {
                if (tsMediaType.SelectedIndex != 2)
                {
                    for (int i = 0; i < iSirinaDispleja; i++)
                    {
                        for (int j = 0; j < iVisinaDispleja; j++)
                        {
                            // Same bottom-up read as the grayscale branch; the two display types
                            // differ only in how the bytes were produced.
                            iRedniBrojBajta = (iVisinaDispleja - 1 - j) * iSirinaDispleja * 3 + i * 3;
                            byte[] bteni = new byte[] { frejm[iRedniBrojBajta + 2], frejm[iRedniBrojBajta + 1], frejm[iRedniBrojBajta + 0] };
                            displaypixel[j, i].Boje.Add(bteni);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < iSirinaDispleja; i++)
                    {
                        for (int j = 0; j < iVisinaDispleja; j++)
                        {
                            // Top-down read for media type 2.
                            iRedniBrojBajta = j * iSirinaDispleja * 3 + i * 3;
                            byte[] bteni = new byte[] { frejm[iRedniBrojBajta + 2], frejm[iRedniBrojBajta + 1], frejm[iRedniBrojBajta + 0] };
                            displaypixel[j, i].Boje.Add(bteni);
                        }
                    }
                }
            }

            // The two calls that follow mark the selected object and repaint the drawing panel
            // from layer 0.
            ObeleziObjekatCrno();
            OsveziSlikuINVOKE();

            #endregion


            // With the text dialog closed, a start of -1 means that nothing is selected.
            if (!bTextDijalogOtvoren)
            {
                iXPocetakSelekcija = -1; iYPocetakSelekcija = -1; //Vratimo selekciju na stanje kakvo treba da bude
            }
            else
            {
                #region Prepisivanje sa sloja 0 na sloj 1
                // While the text dialog is open, the selection is reset to the origin and a copy
                // of layer 0 is pushed as layer 1, so the text is drawn on a new layer above the
                // loaded frame.
                displayobject.Pixelcoordinates.Clear();
                iXPocetakSelekcija = 0;
                iYPocetakSelekcija = 0; //Vratimo selekciju na stanje kakvo treba da bude

                iXPomerajSelekcije = 0; iYPomerajSelekcije = 0; iXDuzinaSelekcija = 0; iYDuzinaSelekcija = 0; bPrvoPomeranje = false;
                bNoviObjekat = true;

                // The layer stack was just reset to one layer, so Sloj becomes 1, which equals
                // UkupnoPostojecihSlojeva, and the append branch is taken.
                Sloj++;

                #region Prepisuj za dati sloj
                // When Sloj reaches the layer count, a new layer is appended. Otherwise, after an
                // undo, the existing layer at Sloj is overwritten, and that discards the redo
                // step.
                if (Sloj == UkupnoPostojecihSlojeva)
                {
                    for (int i = 0; i < iSirinaDispleja; i++)
                    {
                        for (int j = 0; j < iVisinaDispleja; j++)
                        {
                            // The new layer holds references to the previous layer's colour
                            // arrays, not copies of them.
                            displaypixel[j, i].Boje.Add(displaypixel[j, i].Boje[Sloj - 1]);
                        }
                    }
                    UkupnoPostojecihSlojeva++;
                }
                else
                {
                    for (int i = 0; i < iSirinaDispleja; i++)
                    {
                        for (int j = 0; j < iVisinaDispleja; j++)
                        {
                            // Overwrites the layer left by an undo with the previous layer's
                            // colours, again by reference.
                            displaypixel[j, i].Boje[Sloj] = displaypixel[j, i].Boje[Sloj - 1];
                        }
                    }

                }
                #endregion
                #endregion
            }


        }

        /// <summary>
        /// Renders the current layer Sloj into a 24-bit buffer and draws a scaled thumbnail of it
        /// on the selected frame. It then writes the buffer back into the frame's slice of
        /// bAnimacijaBajtovi, so edits become part of the animation.
        /// </summary>
        private void IzEditovanjauAnimaciju()
        {
            bMedijIzmenjen = true;

            //Pravimo novu bitmap verziju slike
            System.Drawing.Bitmap iMageBitmap = new System.Drawing.Bitmap(iSirinaDispleja, iVisinaDispleja);

            // Row padding below comes from the form's bmpData field and bmpSlika width, not from
            // this local bitmap's Stride.
            Rectangle rectangeleditframe = new Rectangle(0, 0, iMageBitmap.Width, iMageBitmap.Height);
            BitmapData bmpData = iMageBitmap.LockBits(rectangeleditframe, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            IntPtr ptr = bmpData.Scan0;
            int bytes = bmpData.Stride * iMageBitmap.Height;
            byte[] rgbValues = new byte[bytes];

            int iOffset = this.bmpData.Stride - bmpSlika.Width * 3;
            int iDodatak = 0, iPixel = 0;

            int iSirinaPlusOffset = iSirinaDispleja * 3 + iOffset;
            int iPikselX3 = 3;
            int iSirinaMinusPixelX3PlusOffset = iSirinaDispleja * 3 + iOffset;

            byte bCrvena = 0x00, bZelena = 0x00, bPlava = 0x00;
            byte[] displayboje = null;
            int iSloj = 0;

            // The row order mirrors PrikaziFrejmPreview's reads: bottom-up for every media type
            // except 2, and top-down for type 2.
            if (tsMediaType.SelectedIndex != 2)
            {
                for (int i = 0; i < iSirinaDispleja; i++)
                {
                    for (int j = iVisinaDispleja - 1; j >= 0; j--)
                    {
                        iSloj = Sloj;

                        // For example, with a height of 16, display row j=15 goes to buffer row 0,
                        // so the buffer holds the image upside down relative to the locked bitmap.
                        iDodatak = (iVisinaDispleja - 1 - j) * iSirinaPlusOffset + i * iPikselX3;
                        displayboje = displaypixel[j, i].Boje[iSloj];

                        bCrvena = displayboje[0];
                        bZelena = displayboje[1];
                        bPlava = displayboje[2];
                        // Layer colours are R, G, B and the buffer is B, G, R, so red goes to
                        // offset +2.
                        rgbValues[iDodatak + 2] = bCrvena;
                        rgbValues[iDodatak + 1] = bZelena;
                        rgbValues[iDodatak] = bPlava;
                    }
                }
            }
            else
            {
                for (int i = 0; i < iSirinaDispleja; i++)
                {
                    for (int j = iVisinaDispleja - 1; j >= 0; j--)
                    {
                        iSloj = Sloj;

                        iDodatak = j * iSirinaPlusOffset + i * iPikselX3;
                        displayboje = displaypixel[j, i].Boje[iSloj];

                        bCrvena = displayboje[0];
                        bZelena = displayboje[1];
                        bPlava = displayboje[2];
                        rgbValues[iDodatak + 2] = bCrvena;
                        rgbValues[iDodatak + 1] = bZelena;
                        rgbValues[iDodatak] = bPlava;
                    }
                }
            }

            // The buffer fills the bitmap first. After unlocking, only the bitmap is flipped for
            // display; rgbValues keeps the stored row order.
            System.Runtime.InteropServices.Marshal.Copy(rgbValues, 0, ptr, bytes);

            // Unlock the bits.
            iMageBitmap.UnlockBits(bmpData);
            //(Ovde je sa MirrorX + Rotate 180 iz Mediana) 
            if (tsMediaType.SelectedIndex != 2)
            {
                // The bottom-up buffer shows upside down in the bitmap. The vertical flip corrects
                // the thumbnail for every media type except 2, which was already written top-down.
                iMageBitmap.RotateFlip(RotateFlipType.Rotate180FlipX);
            }

            // The thumbnail size comes from iNovaSirina and iNovaVisina, and nearest-neighbour
            // scaling keeps each display pixel a solid block.
            System.Drawing.Bitmap rezultor = new System.Drawing.Bitmap(iNovaSirina, iNovaVisina);

            System.Drawing.Graphics thegraphics = System.Drawing.Graphics.FromImage(rezultor);

            Rectangle imagerectangle = new Rectangle(0, 0, iMageBitmap.Width, iMageBitmap.Height);
            Rectangle smallrectangle = new Rectangle(0, 0, rezultor.Width, rezultor.Height);

            thegraphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
            thegraphics.DrawImage(iMageBitmap, smallrectangle, imagerectangle, GraphicsUnit.Pixel);

            // iRbrFrejma is the frame loaded by PrikaziFrejmPreview, so the thumbnail and the
            // bytes go to the frame being edited.
            FrameKontrola frame = (FrameKontrola)flpFrejmovi.Controls[iRbrFrejma];
            frame.pbFrejm.BackgroundImage = rezultor;
            // The unflipped buffer is written back at frame offset iRbrFrejma*width*height*3. For
            // example, frame 2 of a 10×8 display starts at 480, in the same row order the loader
            // reads.
            rgbValues.CopyTo(bAnimacijaBajtovi, iRbrFrejma * iSirinaDispleja * iVisinaDispleja * 3);
        }

        /// <summary>
        /// Cut copies the selected frames into the paste buffer before stopping playback and
        /// deleting them, so that their bytes are captured first.
        /// </summary>
        private void cutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            KopirajizCopyuPasteBuffer();

            Stop();
            ObrisiFrejmove();
        }

        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            KopirajizCopyuPasteBuffer();
        }

        private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UradiPaste(iRbrFrejma);
        }

        /// <summary>
        /// Playback is stopped before frames are deleted.
        /// </summary>
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Stop();
            ObrisiFrejmove();
        }

        /// <summary>
        /// Delete removes frames or the selected drawing object, depending on which area last took
        /// focus through the click handlers.
        /// </summary>
        private void FrameEditor_KeyDown(object sender, KeyEventArgs e)
        {
            // The check reads the live key state through IsKeyPressed instead of e.KeyCode.
            if (IsKeyPressed(Keys.Delete))
            {
                if (bFLPFrejmoviFocus)
                {
                    Stop();
                    ObrisiFrejmove();
                }
                if (bPanelCrtanjeFocus)
                {
                    ObrisiObjekat();
                }

            }
        }

        /// <summary>
        /// Erases the selected drawing object by painting its pixels with the second display colour
        /// on a new layer. That keeps the previous layer for undo; it then repaints and saves the
        /// frame back into the animation.
        /// </summary>
        private void ObrisiObjekat()
        {

            #region ObrisiDisplejObjekat
            // Does nothing when there is no object or it has no pixels.
            if (displayobject != null && displayobject.Pixelcoordinates != null)
            {
                if (displayobject.Pixelcoordinates.Count > 0)
                {
                    #region Prepisivanje sa sloja 0 na sloj 1

                    // Pushes a layer in the same way as PrikaziFrejmPreview: it appends at the top
                    // of the stack, or overwrites the layer above after an undo.
                    Sloj++;

                    #region Ako mu je dodat niz na sloj 1
                    if (Sloj == UkupnoPostojecihSlojeva)
                    {
                        for (int i = 0; i < iSirinaDispleja; i++)
                        {
                            for (int j = 0; j < iVisinaDispleja; j++)
                            {
                                displaypixel[j, i].Boje.Add(displaypixel[j, i].Boje[Sloj - 1]);
                            }
                        }
                        UkupnoPostojecihSlojeva++;
                    }
                    else
                    {
                        for (int i = 0; i < iSirinaDispleja; i++)
                        {
                            for (int j = 0; j < iVisinaDispleja; j++)
                            {
                                displaypixel[j, i].Boje[Sloj] = displaypixel[j, i].Boje[Sloj - 1];
                            }
                        }
                    }
                    #endregion
                    #endregion

                    int ix = 0;
                    int iy = 0;
                    int k = 0;

                    for (k = 0; k < displayobject.Pixelcoordinates.Count; k++)
                    {
                        // Stored coordinates are relative to the object's position before it was
                        // moved. For example, pixel (3, 4) with an offset of (2, -1) erases (5,
                        // 3).
                        ix = displayobject.Pixelcoordinates[k].X + iXPomerajSelekcije;
                        iy = displayobject.Pixelcoordinates[k].Y + iYPomerajSelekcije;

                        // Pixels moved outside the display are skipped rather than indexed out of
                        // range.
                        if (ix < iSirinaDispleja & iy < iVisinaDispleja & ix >= 0 & iy >= 0)
                        {
                            displaypixel[iy, ix].Boje[Sloj] = BojaPikselaDruga;
                        }

                    }
                    // The order matters: repaint the panel first, then write the edited layer into
                    // the animation bytes and the thumbnail.
                    OsveziSlikuINVOKE();
                    IzEditovanjauAnimaciju();
                }
            }
            #endregion

        }

        /// <summary>
        /// Handles Ctrl+X, Ctrl+C and Ctrl+V for frames or for the drawing object, depending on the
        /// focus flags. Each check is separate, so more than one can run on a single key press.
        /// </summary>
        private void FrameEditor_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Ctrl+Shift+V shows an about message. The Ctrl+V check below still runs afterwards,
            // so a paste happens as well.
            if (IsKeyPressed(Keys.ShiftKey))
            {
                if (IsKeyPressed(Keys.ControlKey) & IsKeyPressed(Keys.V))
                {
                    System.Windows.Forms.MessageBox.Show("This software was made by Marko Petrovic from Serbia\nОвај програм је створио Марко Петровић из Србије",
        "About author - О ствараоцу",
        MessageBoxButtons.OK,
        MessageBoxIcon.Asterisk);
                }
            }

            // Cutting copies first and then deletes, for frames and for the drawing object alike.
            if (IsKeyPressed(Keys.ControlKey) & IsKeyPressed(Keys.X))
            {
                if (bFLPFrejmoviFocus)
                {
                    KopirajizCopyuPasteBuffer();

                    Stop();
                    ObrisiFrejmove();
                }
                if (bPanelCrtanjeFocus)
                {
                    KopirajDisplejObjekatuPasteBuffer();
                    ObrisiObjekat();
                }

            }
            if (IsKeyPressed(Keys.ControlKey) & IsKeyPressed(Keys.C))
            {
                if (bFLPFrejmoviFocus)
                {
                    KopirajizCopyuPasteBuffer();
                }
                if (bPanelCrtanjeFocus)
                {
                    KopirajDisplejObjekatuPasteBuffer();
                }

            }
            if (IsKeyPressed(Keys.ControlKey) & IsKeyPressed(Keys.V))
            {
                if (bFLPFrejmoviFocus)
                {
                    UradiPaste(iRbrFrejma);
                }
                if (bPanelCrtanjeFocus)
                {
                    UradiPasteDisplejObjekta();
                }
            }
        }

        /// <summary>
        /// Copies the selected drawing object into the paste buffer at its current moved position.
        /// The origin and every pixel coordinate have the move offset applied, so the buffer holds
        /// absolute display coordinates.
        /// </summary>
        private void KopirajDisplejObjekatuPasteBuffer()
        {
            #region Zavrsni kod
            // For example, a selection starting at (2, 3) that has been moved by (4, 0) is stored
            // starting at (6, 3).
            iXPocetakSelekcijaPasteBuffer = iXPocetakSelekcija + iXPomerajSelekcije;
            iYPocetakSelekcijaPasteBuffer = iYPocetakSelekcija + iYPomerajSelekcije;
            iXDuzinaSelekcijaPasteBuffer = iXDuzinaSelekcija;
            iYDuzinaSelekcijaPasteBuffer = iYDuzinaSelekcija;

            displayobjectPasteBuffer = new DisplayObject();

            displayobjectPasteBuffer.Pixelcoordinates = new System.Collections.Generic.List<KoordinataPiksela>();
            KoordinataPiksela kp_paste_buffer_temp;
            kp_paste_buffer_temp = new KoordinataPiksela();

            // Each pixel's colour array is shared with the original object rather than duplicated.
            for (int i = 0; i < displayobject.Pixelcoordinates.Count; i++)
            {
                kp_paste_buffer_temp.X = displayobject.Pixelcoordinates[i].X + iXPomerajSelekcije;
                kp_paste_buffer_temp.Y = displayobject.Pixelcoordinates[i].Y + iYPomerajSelekcije;
                kp_paste_buffer_temp.Boje = displayobject.Pixelcoordinates[i].Boje;
                displayobjectPasteBuffer.Pixelcoordinates.Add(kp_paste_buffer_temp);
            }
            #endregion
        }
    }
}
