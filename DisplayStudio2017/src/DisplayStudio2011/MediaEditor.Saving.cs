using System.Windows.Forms;
using System.Collections.Generic;
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using ExpEvalTest;

namespace DisplayStudio2011
{
   partial class MediaEditor
   {
        private void UradiPaste(int iRbrFrejmaPaste)
        {
           if (framePasteBuffer.Count > 0)
           {
              bMedijIzmenjen = true;

              flpFrejmovi.Visible = false;

              if (this.tsMediaType.SelectedIndex != 2)
              {
                 int iRbr = iRbrFrejmaPaste + 1;
                 int iBrojFrejmovaZaPaste = framePasteBuffer.Count;

                 int iStariBrojFrejmova = IzdFr.iBrojFrejmova;
                 int iNoviBrojFrejmova = iStariBrojFrejmova + iBrojFrejmovaZaPaste;

                 IzdFr.iBrojFrejmova = iNoviBrojFrejmova;

                 Slajder.Maximum = iNoviBrojFrejmova - 1;

                 byte[] bNoviBajtovi = new byte[iNoviBrojFrejmova * iBrojBajtovaFrejma];

                 byte[] bPrvi = IskopirajIzNiza(bAnimacijaBajtovi, 0, iRbr * iBrojBajtovaFrejma);
                 bPrvi.CopyTo(bNoviBajtovi, 0);

                 byte[] bDrugi = IskopirajIzNiza(bAnimacijaBajtovi, iRbr * iBrojBajtovaFrejma, (iStariBrojFrejmova - iRbr) * iBrojBajtovaFrejma);
                 bDrugi.CopyTo(bNoviBajtovi, (iRbr + iBrojFrejmovaZaPaste) * iBrojBajtovaFrejma);

                 byte[] trBajtovi = new byte[iBrojFrejmovaZaPaste * iBrojBajtovaFrejma];

                 for (int a = 0; a < framePasteBuffer.Count; a++)
                 {
                    framePasteBuffer[a].FrameBajtovi.CopyTo(trBajtovi, a * iBrojBajtovaFrejma);
                 }

                 trBajtovi.CopyTo(bNoviBajtovi, iRbr * iBrojBajtovaFrejma);

                 bAnimacijaBajtovi = bNoviBajtovi;

                 for (int i = 0; i < framePasteBuffer.Count; i++)
                 {
                    FrameKontrola fk_paste = new FrameKontrola();
                    fk_paste.labelRedniBroj.Text = (iRbrFrejmaPaste + 1 + i + 1).ToString() + ".";

                    fk_paste.Width = iSirinaFrameKontrole;
                    fk_paste.Height = iVisinaFrameKontrole;

                    fk_paste.pbFrejm.Width = iNovaSirina;
                    fk_paste.pbFrejm.Height = iNovaVisina;

                    byte[] framePom = new byte[bBMPZaglavlje.Length + iBrojBajtovaFrejma];
                    bBMPZaglavlje.CopyTo(framePom, 0);
                    framePasteBuffer[i].FrameBajtovi.CopyTo(framePom, bBMPZaglavlje.Length);

                    Stream streamFrejm = new MemoryStream(framePom);
                    Bitmap slikaBitmap = new Bitmap(streamFrejm);

                    Bitmap noviBitmap = new Bitmap(iNovaSirina, iNovaVisina);
                    Graphics g = Graphics.FromImage(noviBitmap);

                    Rectangle s = new Rectangle(0, 0, slikaBitmap.Width, slikaBitmap.Height);
                    Rectangle d = new Rectangle(0, 0, noviBitmap.Width, noviBitmap.Height);

                    g.InterpolationMode = InterpolationMode.NearestNeighbor;
                    g.DrawImage(slikaBitmap, d, s, GraphicsUnit.Pixel);

                    fk_paste.pbFrejm.BackgroundImage = noviBitmap;

                    fk_paste.Click += new EventHandler(framekontrola_Click);
                    fk_paste.panelPodloga.Click += new EventHandler(framekontrola_Click);
                    fk_paste.pbFrejm.Click += new EventHandler(framekontrola_Click);
                    fk_paste.labelRedniBroj.Click += new EventHandler(framekontrola_Click);
                    fk_paste.cmsFrejm.Opening += new System.ComponentModel.CancelEventHandler(this.cmsFrejm_Opening);
                    fk_paste.cutToolStripMenuItem.Click += new System.EventHandler(this.cutToolStripMenuItem_Click);
                    fk_paste.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
                    fk_paste.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
                    fk_paste.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
                    fk_paste.exportFrameAsImageToolStripMenuItem.Click += new System.EventHandler(this.exportFrameAsImageToolStripMenuItem_Click);
                    fk_paste.importImageAsFrameToolStripMenuItem.Click += new System.EventHandler(this.importImageAsFrameToolStripMenuItem_Click);

                    fk_paste.cutToolStripMenuItem.Text = sCutToolStripMenuItem;
                    fk_paste.copyToolStripMenuItem.Text = sCopyToolStripMenuItem;
                    fk_paste.pasteToolStripMenuItem.Text = sPasteToolStripMenuItem;
                    fk_paste.deleteToolStripMenuItem.Text = sDeleteToolStripMenuItem;
                    fk_paste.exportFrameAsImageToolStripMenuItem.Text = sExportFrameAsImageToolStripMenuItem;
                    fk_paste.importImageAsFrameToolStripMenuItem.Text = sImportImageAsFrameToolStripMenuItem;

                    flpFrejmovi.Controls.Add(fk_paste);
                    flpFrejmovi.Controls.SetChildIndex(fk_paste, iRbrFrejma + 1 + i);
                 }

                 for (int i = iRbr + iBrojFrejmovaZaPaste; i < flpFrejmovi.Controls.Count; i++)
                 {
                    FrameKontrola fk_paste = (FrameKontrola)flpFrejmovi.Controls[i];
                    fk_paste.labelRedniBroj.Text = (i + 1).ToString() + ".";
                 }
              }
              else
              {
                 FrameCopy fr = framePasteBuffer[0];
                 fr.FrameBajtovi.CopyTo(bAnimacijaBajtovi, 0);

                 FrameKontrola fk_paste = (FrameKontrola)this.flpFrejmovi.Controls[0];

                 byte[] frejmBajtovi = new byte[this.bBMPZaglavlje.Length + this.iBrojBajtovaFrejma];
                 this.bBMPZaglavlje.CopyTo(frejmBajtovi, 0);
                 fr.FrameBajtovi.CopyTo(frejmBajtovi, this.bBMPZaglavlje.Length);

                 Stream framestream = new MemoryStream(frejmBajtovi);
                 Bitmap framebitmap = new Bitmap(framestream);

                 framebitmap.RotateFlip(RotateFlipType.Rotate180FlipX);

                 Bitmap noviBitmap = new Bitmap(this.iNovaSirina, this.iNovaVisina);
                 Graphics g = Graphics.FromImage(noviBitmap);

                 Rectangle s = new Rectangle(0, 0, framebitmap.Width, framebitmap.Height);
                 Rectangle d = new Rectangle(0, 0, noviBitmap.Width, noviBitmap.Height);

                 g.InterpolationMode = InterpolationMode.NearestNeighbor;
                 g.DrawImage(framebitmap, d, s, GraphicsUnit.Pixel);

                 fk_paste.pbFrejm.BackgroundImage = noviBitmap;
              }

              FrameKontrola fa = (FrameKontrola)flpFrejmovi.Controls[iRbrFrejma];
              Point trpoint = flpFrejmovi.AutoScrollPosition;
              int iSirinaFrameAktivne = fa.Height + fa.Margin.Top + fa.Margin.Bottom;
              int x = iRbrFrejma * iSirinaFrameAktivne;
              int y = -trpoint.X;
              
              this.flpFrejmovi.AutoScrollPosition = new Point(y, x);

              flpFrejmovi.Visible = true;
           }
        }

        private void ObrisiFrejmove()
        {
           if (this.tsMediaType.SelectedIndex != 2 && frameCopyBuffer.Count > 0)
           {
              bMedijIzmenjen = true;

              flpFrejmovi.Visible = false;

              int iPocetniRbrFrejma = frameCopyBuffer[0].RedniBroj;
              int iBrojFrejmovaZaBrisanje = frameCopyBuffer.Count;

              if (iBrojFrejmovaZaBrisanje == this.flpFrejmovi.Controls.Count)
              {
                 iBrojFrejmovaZaBrisanje--;

                 frameCopyBuffer.RemoveAt(0);

                 iPocetniRbrFrejma++;
              }

              int iStariBrojFrejmova = IzdFr.iBrojFrejmova;
              int iNoviBrojFrejmova = iStariBrojFrejmova - iBrojFrejmovaZaBrisanje;

              IzdFr.iBrojFrejmova = iNoviBrojFrejmova;

              Slajder.Maximum = iNoviBrojFrejmova - 1;

              // za brisanje bajtova frejma

              byte[] bNoviBajtovi = new byte[iNoviBrojFrejmova * iBrojBajtovaFrejma];

              byte[] bPrvi = IskopirajIzNiza(bAnimacijaBajtovi, 0, iPocetniRbrFrejma * iBrojBajtovaFrejma);
              bPrvi.CopyTo(bNoviBajtovi, 0);

              byte[] bDrugi = IskopirajIzNiza(bAnimacijaBajtovi, (iPocetniRbrFrejma + iBrojFrejmovaZaBrisanje) * iBrojBajtovaFrejma,
                 (iStariBrojFrejmova - iBrojFrejmovaZaBrisanje - iPocetniRbrFrejma) * iBrojBajtovaFrejma);

              bDrugi.CopyTo(bNoviBajtovi, bPrvi.Length);

              bAnimacijaBajtovi = bNoviBajtovi;

              // za brisanje kontrola

              for (int i = 0; i < frameCopyBuffer.Count; i++)
              {
                 this.flpFrejmovi.Controls.RemoveAt(iPocetniRbrFrejma);
              }

              frameCopyBuffer.Clear();

              for (int i = iPocetniRbrFrejma; i < this.flpFrejmovi.Controls.Count; i++)
              {
                 FrameKontrola fk = (FrameKontrola)this.flpFrejmovi.Controls[i];
                 fk.labelRedniBroj.Text = (i + 1).ToString() + ".";
              }

              if ((iPocetniRbrFrejma - 1) >= 0)
              {
                 FrameKontrola fk = (FrameKontrola)this.flpFrejmovi.Controls[iPocetniRbrFrejma - 1];
                 this.PrikaziFrejmPreview(fk);
              }
              else
              {
                 FrameKontrola fk = (FrameKontrola)this.flpFrejmovi.Controls[0];
                 this.PrikaziFrejmPreview(fk);
              }

              FrameKontrola fa = (FrameKontrola)flpFrejmovi.Controls[iRbrFrejma];
              Point trpoint = flpFrejmovi.AutoScrollPosition;
              int iSirinaFrameAktivne = fa.Height + fa.Margin.Top + fa.Margin.Bottom;
              int x = iRbrFrejma * iSirinaFrameAktivne;
              int y = -trpoint.X;
              this.flpFrejmovi.AutoScrollPosition = new Point(y, x);

              flpFrejmovi.Visible = true;
           }
        }

        private void saveMediaToolStripMenuItem_Click(object sender, EventArgs e)
        {
           bMedijIzmenjen = false;

           SacuvajMedij();
        }

        private void SacuvajMedij()
        {
           if (mainform.tipdispleja == MainForm.TipDispleja.Legacy)
           {
              int sirinaRedaBajtova = (int)Math.Ceiling((double)((double)IzdFr.iSirinaDispleja / 32)) * 32;

              int iVelicinaFrejma = (sirinaRedaBajtova * IzdFr.iVisinaDispleja) / 8;

              byte[] b = null;

              if (this.iPoslednjiIndeksMediaType != 2)
                 b = new byte[IzdFr.iBrojFrejmova * iVelicinaFrejma];
              else b = new byte[62 + iVelicinaFrejma];

              for (int i = 0; i < IzdFr.iBrojFrejmova; i++)
              {
                 byte[] frejmBajtovi = new byte[bBMPZaglavlje.Length + iBrojBajtovaFrejma];

                 bBMPZaglavlje.CopyTo(frejmBajtovi, 0);
                 IskopirajIzNiza(bAnimacijaBajtovi, i * iBrojBajtovaFrejma, iBrojBajtovaFrejma).CopyTo(frejmBajtovi, bBMPZaglavlje.Length);

                 for (int k = 54; k < frejmBajtovi.Length; k += 3)
                 {
                    if (frejmBajtovi[k] != 0 || frejmBajtovi[k + 1] != 0 || frejmBajtovi[k + 2] != 0)
                    {
                       frejmBajtovi[k] = 255;
                       frejmBajtovi[k + 1] = 255;
                       frejmBajtovi[k + 2] = 255;
                    }
                 }

                 Stream st = new MemoryStream(frejmBajtovi);
                 Bitmap bt = new Bitmap(st);

                 bt.RotateFlip(RotateFlipType.Rotate180FlipX);

                 ConvertToBpp cnv = new ConvertToBpp();
                 Bitmap bp = cnv.copyToBpp(bt, 1);

                 MemoryStream ms1 = new MemoryStream();
                 bp.Save(ms1, System.Drawing.Imaging.ImageFormat.Bmp);
                 Byte[] ba = ms1.ToArray();

                 //ispred pisanja u bmp 1bpp skida 62 bajtova zaglavlja
                 if (this.iPoslednjiIndeksMediaType != 2)
                    ba = this.IskopirajIzNiza(ba, 62, iVelicinaFrejma);
                 //pisanje 1bpp bmp u dvojni niz
                 ba.CopyTo(b, i * iVelicinaFrejma);
              }

              string sPutanjaMedija = "";
              if (this.iPoslednjiIndeksMediaType == 0)//Animacija
                 sPutanjaMedija = this.sPutanja + "\\Animations\\" + this.sImeFajlaMedija;
              if (this.iPoslednjiIndeksMediaType == 1)//Prelaz
                 sPutanjaMedija = this.sPutanja + "\\Wipes\\" + this.sImeFajlaMedija;
              if (this.iPoslednjiIndeksMediaType == 2)//Image
                 sPutanjaMedija = this.sPutanja + "\\Images\\" + this.sImeFajlaMedija;

              if (File.Exists(sPutanjaMedija))
                 File.Delete(sPutanjaMedija);

              FileStream fs = new FileStream(sPutanjaMedija, FileMode.Create, FileAccess.Write);

              fs.Write(b, 0, b.Length);

              fs.Close();
           }
           else if (mainform.tipdispleja == MainForm.TipDispleja.Grayscale)
           {
              int sirinaRedaBajtova = (int)Math.Ceiling((double)((double)IzdFr.iSirinaDispleja / 32)) * 32;

              int iVelicinaFrejma = sirinaRedaBajtova * IzdFr.iVisinaDispleja;

              byte[] b = null;

              if (this.iPoslednjiIndeksMediaType != 2)
                 b = new byte[IzdFr.iBrojFrejmova * iVelicinaFrejma];
              else b = new byte[1078 + iVelicinaFrejma];

              for (int i = 0; i < IzdFr.iBrojFrejmova; i++)
              {
                 byte[] frejmBajtovi = new byte[bBMPZaglavlje.Length + iBrojBajtovaFrejma];

                 bBMPZaglavlje.CopyTo(frejmBajtovi, 0);
                 IskopirajIzNiza(bAnimacijaBajtovi, i * iBrojBajtovaFrejma, iBrojBajtovaFrejma).CopyTo(frejmBajtovi, bBMPZaglavlje.Length);

                 Stream st = new MemoryStream(frejmBajtovi);
                 Bitmap bt = new Bitmap(st);

                 bt.RotateFlip(RotateFlipType.Rotate180FlipX);

                 ConvertToBpp cnv = new ConvertToBpp();
                 Bitmap bp = cnv.copyToBpp(bt, 8);

                 MemoryStream ms1 = new MemoryStream();
                 bp.Save(ms1, System.Drawing.Imaging.ImageFormat.Bmp);
                 Byte[] ba = ms1.ToArray();

                 //ispred pisanja u bmp 8bpp skida 1078 bajtova zaglavlja
                 if (this.iPoslednjiIndeksMediaType != 2)
                    ba = this.IskopirajIzNiza(ba, 1078, iVelicinaFrejma);

                 //pisanje 8bpp bmp u dvojni niz
                 ba.CopyTo(b, i * iVelicinaFrejma);
              }

              string sPutanjaMedija = "";
              if (this.iPoslednjiIndeksMediaType == 0)//Animacija
                 sPutanjaMedija = this.sPutanja + "\\Animations\\" + this.sImeFajlaMedija;
              if (this.iPoslednjiIndeksMediaType == 1)//Prelaz
                 sPutanjaMedija = this.sPutanja + "\\Wipes\\" + this.sImeFajlaMedija;
              if (this.iPoslednjiIndeksMediaType == 2)//Image
                 sPutanjaMedija = this.sPutanja + "\\Images\\" + this.sImeFajlaMedija;

              if (File.Exists(sPutanjaMedija))
                 File.Delete(sPutanjaMedija);

              FileStream fs = new FileStream(sPutanjaMedija, FileMode.Create, FileAccess.Write);

              fs.Write(b, 0, b.Length);

              fs.Close();
           }
           else if (mainform.tipdispleja == MainForm.TipDispleja.RGB)
           {
              int sirinaRedaBajtova = (int)Math.Ceiling((double)((double)IzdFr.iSirinaDispleja / 32)) * 32;

              int iVelicinaFrejma = sirinaRedaBajtova * IzdFr.iVisinaDispleja * 3;

              byte[] b = null;

              if (this.iPoslednjiIndeksMediaType != 2)
                 b = new byte[IzdFr.iBrojFrejmova * iVelicinaFrejma];
              else b = new byte[54 + iVelicinaFrejma];

              for (int i = 0; i < IzdFr.iBrojFrejmova; i++)
              {
                 byte[] frejmBajtovi = new byte[bBMPZaglavlje.Length + iBrojBajtovaFrejma];

                 bBMPZaglavlje.CopyTo(frejmBajtovi, 0);
                 IskopirajIzNiza(bAnimacijaBajtovi, i * iBrojBajtovaFrejma, iBrojBajtovaFrejma).CopyTo(frejmBajtovi, bBMPZaglavlje.Length);

                 Stream st = new MemoryStream(frejmBajtovi);
                 Bitmap bt = new Bitmap(st);

                 bt.RotateFlip(RotateFlipType.Rotate180FlipX);

                 MemoryStream ms1 = new MemoryStream();
                 bt.Save(ms1, System.Drawing.Imaging.ImageFormat.Bmp);
                 Byte[] ba = ms1.ToArray();

                 //ispred pisanja u bmp RGB skida 54 bajtova zaglavlja
                 if (this.iPoslednjiIndeksMediaType != 2)
                    ba = this.IskopirajIzNiza(ba, 54, iVelicinaFrejma);

                 //pisanje RGB bmp u dvojni niz
                 ba.CopyTo(b, i * iVelicinaFrejma);
              }

              string sPutanjaMedija = "";
              if (this.iPoslednjiIndeksMediaType == 0)//Animacija
                 sPutanjaMedija = this.sPutanja + "\\Animations\\" + this.sImeFajlaMedija;
              if (this.iPoslednjiIndeksMediaType == 1)//Prelaz
                 sPutanjaMedija = this.sPutanja + "\\Wipes\\" + this.sImeFajlaMedija;
              if (this.iPoslednjiIndeksMediaType == 2)//Image
                 sPutanjaMedija = this.sPutanja + "\\Images\\" + this.sImeFajlaMedija;

              if (File.Exists(sPutanjaMedija))
                 File.Delete(sPutanjaMedija);

              FileStream fs = new FileStream(sPutanjaMedija, FileMode.Create, FileAccess.Write);

              fs.Write(b, 0, b.Length);

              fs.Close();
           }

           mainform.UcitajBiblioteku();
           mainform.flpLibrary.Controls.Clear();
           mainform.UbaciSlikeuListu();
           mainform.UbaciAnimacijeuListu();
           mainform.UbaciUgradjenePrelazeuListu();
           mainform.UbaciPrelazeuListu();
           mainform.UbaciTekstPaneleuListu();
           mainform.UcitajFontove();
           mainform.UbaciFontoveuListu();

           if (mainform.bSekvencerMod)
              mainform.UbaciSekvencerPodprogrameUListu();

           if (this.iPoslednjiIndeksMediaType == 0)//Animation
              mainform.PrikaziAnimacije();
           if (this.iPoslednjiIndeksMediaType == 1)//Wipe
              mainform.PrikaziPrelaze();
           if (this.iPoslednjiIndeksMediaType == 2)//Image
              mainform.PrikaziSlike();
        }
    }
}
