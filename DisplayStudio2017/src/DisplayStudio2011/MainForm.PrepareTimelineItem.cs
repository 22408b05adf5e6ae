/*
 * Prepares DisplejObjekat timeline items for MainForm and runs form closing and control adding on
 * the thread that owns each control. PripremiDO gives an item a counter-based name and wires its
 * mouse, drag and context-menu handlers. It then fills the item's name, duration text, preview
 * image and type icon according to TipElementa ("Animacija", "Slika", "Prelaz" or "Tekst"). For
 * "Tekst" it builds a PropText form, copies display settings and the fonts from flpFonts into it,
 * and runs its loading and rendering calls in order. An empty TipElementa yields null, so callers
 * must check the result before passing it to DodajDisplejObjekat.
 */
namespace DisplayStudio2011
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows;
    using System.Windows.Forms;

    public partial class MainForm : Form
    {
        /// <summary>
        /// When called off the form's owning thread, the method re-calls itself through Invoke, so
        /// the second call takes the Close branch on the owning thread; Invoke blocks the caller
        /// until that close has run.
        /// </summary>
        private void IskljuciFormu(Form form)
        {
            if (form.InvokeRequired)
            {
                form.Invoke(new MethodInvoker(() => { IskljuciFormu(form); }));
            }
            else
            {
                form.Close();
            }
        }

        /// <summary>
        /// Uses the same Invoke pattern as IskljuciFormu, because Controls.Add has to run on the
        /// thread that owns the panel.
        /// </summary>
        private void DodajDisplejObjekat(FlowLayoutPanel FlowLayoutPanel1, DisplejObjekat DO)
        {
            if (FlowLayoutPanel1.InvokeRequired)
            {
                FlowLayoutPanel1.Invoke(new MethodInvoker(() => { DodajDisplejObjekat(FlowLayoutPanel1, DO); }));
            }
            else
            {
                FlowLayoutPanel1.Controls.Add(DO);
            }
        }

        /// <summary>
        /// Changes and returns the same instance it was given, or null when TipElementa is empty.
        /// The shared counter iBrojac rises once per such call, so successive items are named
        /// Objekat1, Objekat2 and so on.
        /// </summary>
        private DisplejObjekat PripremiDO(DisplejObjekat DO)
        {
            if (DO.TipElementa != "")
            {
                iBrojac++;
                DO.Name = "Objekat" + iBrojac;
                DO.AllowDrop = true;
                DO.MouseClick += displejobjekat_MouseClick;
                DO.MouseDoubleClick += displejobjekat_MouseDoubleClick;
                DO.MouseMove += displejobjekat_MouseMove;
                DO.form1 = this;
                // Child controls receive their own mouse events rather than the parent's, so the
                // same handlers are attached to the image, both labels and the background panel.
                // Without this, clicks on those areas would not reach the handlers. Calling
                // PripremiDO twice on one item subscribes every handler twice.
                DO.Slika.MouseClick += displejobjekat_MouseClick;
                DO.Ime.MouseClick += displejobjekat_MouseClick;
                DO.Trajanje.MouseClick += displejobjekat_MouseClick;
                DO.panelPodloga.MouseClick += displejobjekat_MouseClick;
                DO.Slika.MouseMove += displejobjekat_MouseMove;
                DO.Ime.MouseMove += displejobjekat_MouseMove;
                DO.Trajanje.MouseMove += displejobjekat_MouseMove;
                DO.panelPodloga.MouseMove += displejobjekat_MouseMove;
                DO.Slika.MouseDoubleClick += displejobjekat_MouseDoubleClick;
                DO.Ime.MouseDoubleClick += displejobjekat_MouseDoubleClick;
                DO.Trajanje.MouseDoubleClick += displejobjekat_MouseDoubleClick;
                DO.panelPodloga.MouseDoubleClick += displejobjekat_MouseDoubleClick;
                DO.ContextMenuStrip = cmsDO;
                DO.DragEnter += new DragEventHandler(displejobjekat_DragEnter);

                DO.DragDrop += new DragEventHandler(displejobjekat_DragDrop);

                if (DO.TipElementa == "Animacija")
                {
                    // Substring(3, Length - 7) drops the first three and last four characters of
                    // the file name; for example, a 12-character name "abcFILE1.gif" gives
                    // Substring(3, 5) = "FILE1". A name shorter than 7 characters throws
                    // ArgumentOutOfRangeException, and IndeksMedija must index both
                    // fajloviAnimacije and iGifBrFrAnimacija.
                    DO.MediaFile = fajloviAnimacije[DO.IndeksMedija].Name.Substring(3, fajloviAnimacije[DO.IndeksMedija].Name.Length - 7);
                    DO.Ime.Text = DO.MediaFile;
                    DO.Trajanje.Text = TrajanjeAnimPrelaza(DO.Freeze, iGifBrFrAnimacija[DO.IndeksMedija], DO.FrameRate, DO.Loop) + " s";
                    // The type icon comes from IListTipMedija: index 0 for animation, 1 for image,
                    // 3 for transition and 4 for text.
                    DO.pbTipMedija.BackgroundImage = DO.IListTipMedija.Images[0];
                }

                if (DO.TipElementa == "Slika")
                {
                    DO.MediaFile = fajloviSlike[DO.IndeksMedija].Name.Substring(3, fajloviSlike[DO.IndeksMedija].Name.Length - 7);
                    DO.Ime.Text = DO.MediaFile;
                    // When resizing is enabled, the listed image is redrawn at a size derived from
                    // the display dimensions and iDeliteljAnimacijePrelazi; otherwise the list
                    // image is used as it is.
                    if (bIzmeniDimenzijeAnimacijePrelazi == true)
                    {
                        Bitmap loaded_bitmap = (Bitmap)ListaSlika[DO.IndeksMedija];

                        if (bUmanji == true)
                        {
                            // Shrinks the image; for example, a 128x32 display with a divisor of 1
                            // gives 128/2 by 32/2 = 64x16. Each side is clamped to at least 1
                            // because the Bitmap constructor rejects a zero width or height.
                            int iSirinaSlike = iSirinaDispleja / (iDeliteljAnimacijePrelazi + 1);
                            int iVisinaSlike = iVisinaDispleja / (iDeliteljAnimacijePrelazi + 1);
                            if (iSirinaSlike == 0) iSirinaSlike = 1;
                            if (iVisinaSlike == 0) iVisinaSlike = 1;

                            Bitmap override_sized_bmp = new Bitmap(iSirinaSlike, iVisinaSlike);
                            Graphics g = Graphics.FromImage(override_sized_bmp);
                            // Despite their names, srcRect is passed to DrawImage as the
                            // destination and destRect as the source, so the whole loaded image is
                            // stretched onto the whole new bitmap. NearestNeighbor copies pixels
                            // without blending neighbouring ones.
                            Rectangle destRect = new Rectangle(0, 0, loaded_bitmap.Width, loaded_bitmap.Height);
                            Rectangle srcRect = new Rectangle(0, 0, override_sized_bmp.Width, override_sized_bmp.Height);
                            g.InterpolationMode = InterpolationMode.NearestNeighbor;
                            g.DrawImage(loaded_bitmap, srcRect, destRect, GraphicsUnit.Pixel);
                            loaded_bitmap = override_sized_bmp;
                        }
                        else
                        {
                            // Enlarges the image instead; a 128x32 display with a divisor of 1
                            // gives 256x64. Here the clamp applies only when a display dimension
                            // is zero.
                            int iSirinaSlike = iSirinaDispleja * (iDeliteljAnimacijePrelazi + 1);
                            int iVisinaSlike = iVisinaDispleja * (iDeliteljAnimacijePrelazi + 1);
                            if (iSirinaSlike == 0) iSirinaSlike = 1;
                            if (iVisinaSlike == 0) iVisinaSlike = 1;

                            Bitmap override_sized_bmp = new Bitmap(iSirinaSlike, iVisinaSlike);
                            Graphics g = Graphics.FromImage(override_sized_bmp);
                            Rectangle destRect = new Rectangle(0, 0, loaded_bitmap.Width, loaded_bitmap.Height);
                            Rectangle srcRect = new Rectangle(0, 0, override_sized_bmp.Width, override_sized_bmp.Height);
                            g.InterpolationMode = InterpolationMode.NearestNeighbor;
                            g.DrawImage(loaded_bitmap, srcRect, destRect, GraphicsUnit.Pixel);
                            loaded_bitmap = override_sized_bmp;
                        }

                        DO.Slika.BackgroundImage = loaded_bitmap;
                    }
                    else DO.Slika.BackgroundImage = ListaSlika[DO.IndeksMedija];
                    DO.Trajanje.Text = TrajanjeSlike(DO.Freeze, DO.Loop) + " s";
                    DO.pbTipMedija.BackgroundImage = DO.IListTipMedija.Images[1];
                }

                if (DO.TipElementa == "Prelaz")
                {
                    // A negative IndeksMedija marks an embedded transition that has no file. Its
                    // name is built from IndeksUgradjenogPrelaza + 1, so index 0 shows "Embedded
                    // 1". It passes a frame count of 0 and uses ilSlike.Images[5] as the preview.
                    if (DO.IndeksMedija >= 0)
                    {
                        DO.MediaFile = fajloviPrelazi[DO.IndeksMedija].Name.Substring(3, fajloviPrelazi[DO.IndeksMedija].Name.Length - 7);
                        DO.Ime.Text = DO.MediaFile;
                        DO.Trajanje.Text = TrajanjeAnimPrelaza(DO.Freeze, iGifBrFrPrelaza[DO.IndeksMedija], DO.FrameRate, DO.Loop)+ " s";
                    }
                    else
                    {
                        DO.Ime.Text = "Embedded " + (DO.IndeksUgradjenogPrelaza + 1);
                        DO.Trajanje.Text = TrajanjeAnimPrelaza(DO.Freeze, 0d, DO.FrameRate, DO.Loop)+ " s";
                        DO.Slika.BackgroundImage = ilSlike.Images[5];
                    }
                    DO.pbTipMedija.BackgroundImage = DO.IListTipMedija.Images[3];
                }

                if (DO.TipElementa == "Tekst")
                {
                    DO.Ime.Text = "Text";
                    DO.TipTeksta = "Tekst";
                    // This PropText form is never shown here; it is used to render the text item
                    // and compute its duration. Display settings are copied in before
                    // PripremiPrikazDispleja, and the background colour is copied only when bKrst
                    // is set.
                    PropText PropTextForm = new PropText();

                    PropTextForm.iSirinaSegmenta = iSirinaSegmenta;
                    PropTextForm.iVisinaSegmenta = iVisinaSegmenta;
                    PropTextForm.bOblikKrsta = bKrst;
                    PropTextForm.bSegmentacijaDispleja = bSegmentacijaDispleja;

                    PropTextForm.dOdnosRazmakRazdvajac = dOdnosRazmakRazdvajac;
                    if (bKrst == true)
                    {
                        PropTextForm.RbojaPozadine = RbojaPozadine;
                        PropTextForm.GbojaPozadine = GbojaPozadine;
                        PropTextForm.BbojaPozadine = BbojaPozadine;
                    }

                    PropTextForm.PripremiPrikazDispleja();
                    PropTextForm.BojaPiksela = BojaPiksela;
                    PropTextForm.BojaPikselauBajtNiz();
                    PropTextForm.mainform = this;

                    // The four font lists are cleared and refilled together, so index i in each
                    // refers to the same flpFonts entry. The cast assumes every control in
                    // flpFonts is a DisplejObjekat and throws InvalidCastException otherwise.
                    PropTextForm.cmbFont.Items.Clear();
                    PropTextForm.sFontovi.Clear();
                    PropTextForm.bFontovi.Clear();
                    PropTextForm.iFontEncodings.Clear();
                    for (int i = 0; i < flpFonts.Controls.Count; i++)
                    {
                        DisplejObjekat FlowLayoutDO = (DisplejObjekat)flpFonts.Controls[i];
                        PropTextForm.cmbFont.Items.Add(FlowLayoutDO.Ime.Text);
                        PropTextForm.sFontovi.Add(FlowLayoutDO.FontFile);
                        PropTextForm.bFontovi.Add(PropTextForm.UcitajFontuBajtNiz(FlowLayoutDO.FontFile));
                        PropTextForm.iFontEncodings.Add(FlowLayoutDO.FontEncoding);
                    }
                    // TrenutniDO and indeksPozadine are set before the calls that follow, which
                    // run in the order background, objects, text image, duration.
                    PropTextForm.TrenutniDO = DO;
                    PropTextForm.indeksPozadine = PropTextForm.TrenutniDO.IndeksMedija;
                    PropTextForm.UcitajPozadinu();
                    PropTextForm.UcitajObjekte();
                    PropTextForm.SlikaTeksta();
                    PropTextForm.RacunajTrajanje();
                    // TipTeksta is checked again after the PropText calls, which hold DO as
                    // TrenutniDO, and the text icon is set only if it is still "Tekst".
                    if (DO.TipTeksta == "Tekst")
                    {
                        DO.pbTipMedija.BackgroundImage = DO.IListTipMedija.Images[4];
                    }
                }
            }
            else
            {
                // This only clears the local parameter; the caller's reference is unchanged and
                // null is returned.
                DO = null;
            }
            return DO;
        }
    }
}
