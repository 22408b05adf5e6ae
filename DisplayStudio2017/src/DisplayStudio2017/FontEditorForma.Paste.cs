using System;
using System.Drawing;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    public partial class FontEditorForma
    {
        /// <summary>
        /// Pastes the buffer into the destination font (bFont1) starting at character
        /// iRbrKarakteraPaste. Buffer entries are reshaped in place and the buffer is refilled from
        /// the backup at the end. An empty buffer does nothing.
        /// </summary>
        private void UradiPasteDisplejObjekata(int iRbrKarakteraPaste)
        {
            ///ulazni parametar pokazuje od kog karaktera ce se paste raditi
            ///
            //karakterPasteBuffer sadrzi kopirani karakter (ili vise njih) sa zeljenim fontom
            //bFont1 sadrzi podatak u koji font da se paste-uje
            //visina fonta se uzima iz numeric up downova
            if (karakterPasteBuffer.Count > 0)
            {
                // Set before the height question, so it stays set even if the user chooses Cancel.
                bPromenaFonta = true;
                //visina svih kopiranih (paste) karaktera je ista, a mogu biti razlicite duzine
                //i proporcionalnost tih karaktera je uvek ista
                bool bProporcionalanPasteKarakter = karakterPasteBuffer[0].Proporcionalan;
                int iVisinaPasteKaraktera = karakterPasteBuffer[0].Visina;
                int iSirinaPasteCelegKaraktera = karakterPasteBuffer[0].Sirina;
                //broj bajtova po liniji paste karaktera se odreduje proporcionalnoscu
                //ako je karakter proporcionalan sirina slova se nalazi u poslednjem bajtu
                int iBrojBajtovaPoLinijiPasteKaraktera = 0;
                if (bProporcionalanPasteKarakter)
                {
                    //duzina karaktera bez poslednjeg bajta podeljena visinom daje broj bajtova po liniji
                    iBrojBajtovaPoLinijiPasteKaraktera = (karakterPasteBuffer[0].KarakterBajtovi.Length - 1) / (karakterPasteBuffer[0].Visina);
                }
                else
                {
                    //kod fiksnih se broj bajtova po liniji dobija deljenjem duzine slova visinom
                    iBrojBajtovaPoLinijiPasteKaraktera = (karakterPasteBuffer[0].KarakterBajtovi.Length) / karakterPasteBuffer[0].Visina;
                }
                //maksimalna sirina kopiranih karaktera
                int iMaxSirinaPasteKaraktera = 0;
                int iMaxBrojBojtovaPoLinijiPasteKaraktera = 0;
                if (bProporcionalanPasteKarakter)
                {
                    //algoritam trazi najsiri karakter
                    for (int i = 0; i < karakterPasteBuffer.Count; i++)
                    {
                        if (karakterPasteBuffer[i].Sirina > iMaxSirinaPasteKaraktera)
                        {
                            iMaxSirinaPasteKaraktera = karakterPasteBuffer[i].Sirina;
                        }
                    }
                }
                else
                {
                    //ako karakter nije proporcionalan svi karakteri su iste sirine
                    iMaxSirinaPasteKaraktera = karakterPasteBuffer[0].Sirina;
                }
                // Rounds the widest width up to whole bytes: width 8 gives 1, width 9 gives 2,
                // width 16 gives 2.
                iMaxBrojBojtovaPoLinijiPasteKaraktera = (iMaxSirinaPasteKaraktera - 1) / 8 + 1;
                //ako je potreban broj bajtova po liniji manji od broja bajtova po liniji kopiranih karaktera,
                //treba smanjiti broj bajtova po liniji kopiranih karaktera
                if (iMaxBrojBojtovaPoLinijiPasteKaraktera < iBrojBajtovaPoLinijiPasteKaraktera)
                {
                    //algoritam odgovarajuce smanjuje broj bajtova po liniji
                    SmanjiBrojBajtovaPoLinijiKarakteraPasteBuffer(iMaxBrojBojtovaPoLinijiPasteKaraktera, iBrojBajtovaPoLinijiPasteKaraktera, bProporcionalanPasteKarakter);
                    // The height changes below must use the trimmed row size, or their offsets
                    // would step through the old layout.
                    iBrojBajtovaPoLinijiPasteKaraktera = iMaxBrojBojtovaPoLinijiPasteKaraktera;
                }
                //sad treba izjednaciti visinu kopiranih karaktera sa visinom fonta
                //moguca rijesenja su:
                //ili se visi skrati
                //ili se kraci produzi praznim poljima
                //prvo vidimo da li je destination font 1 ili 2
                if (bFont1)
                {
                    // The flag stays false only when the height question is answered with Cancel;
                    // then nothing is pasted and only the buffer restore runs.
                    bool bVisineIsteIPlejtovane = false;
                    if (iVisinaPasteKaraktera == iVisinaFonta)
                    {
                        //visine su iste
                        bVisineIsteIPlejtovane = true;
                    }
                    if (iVisinaPasteKaraktera > iVisinaFonta)
                    {
                        DialogResult dlgResultOvorIlSkrati = MessageBox.Show(sChangeHeightOfDestinationFontText, sChangeHeightOfDestinationFontCaption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                        //prvo resenje: visina fonta se izjednacuje sa visinom kopiranog karaktera
                        if (dlgResultOvorIlSkrati == DialogResult.Yes)
                        {
                            bVisineIsteIPlejtovane = true;
                            // Yes leaves the copied characters as they are and raises the
                            // destination height to theirs through numVisinaFonta.
                            numVisinaFonta.Value = iVisinaPasteKaraktera;
                        }
                        //drugo resenje konflikta je da se visina kopiranog karaktera skrati
                        if (dlgResultOvorIlSkrati == DialogResult.No)
                        {
                            bVisineIsteIPlejtovane = true;
                            //skracivanje visine kopiranih karaktera
                            for (int i = 0; i < karakterPasteBuffer.Count; i++)
                            {
                                // Keeps the bottom rows. Visina is updated after the call because
                                // the call needs the old height.
                                karakterPasteBuffer[i].KarakterBajtovi = SkratiVisinuKaraktera(karakterPasteBuffer[i].KarakterBajtovi, karakterPasteBuffer[i].Visina, iVisinaFonta, iBrojBajtovaPoLinijiPasteKaraktera, bProporcionalanPasteKarakter);
                                karakterPasteBuffer[i].Visina = iVisinaFonta;
                            }
                        }
                    }
                    if (iVisinaPasteKaraktera < iVisinaFonta)
                    {
                        bVisineIsteIPlejtovane = true;
                        //produzava se visina kopiranih karaktera do visine fonta
                        for (int i = 0; i < karakterPasteBuffer.Count; i++)
                        {
                            // Shorter characters get empty rows added at the top, so they stay
                            // aligned to the bottom.
                            karakterPasteBuffer[i].KarakterBajtovi = ProduziVisinuKaraktera(karakterPasteBuffer[i].KarakterBajtovi, karakterPasteBuffer[i].Visina, iVisinaFonta, iBrojBajtovaPoLinijiPasteKaraktera, bProporcionalanPasteKarakter);
                            karakterPasteBuffer[i].Visina = iVisinaFonta;
                        }
                    }
                    if (bVisineIsteIPlejtovane)
                    {
                        // Proportional destination: widen the font if needed, pad rows to the
                        // font's row size, then give every pasted character a trailing width byte.
                        if (cbProporcionalan.Checked)
                        {
                            if (iMaxSirinaPasteKaraktera > iSirinaNajsiregKaraktera)
                            {
                                //algoritam koji povecava sirinu celog fonta
                                PromeniSirinuFonta(iBrojBajtovaPoLinijiPasteKaraktera * 8);
                            }
                            if (iMaxSirinaPasteKaraktera < iSirinaNajsiregKaraktera)
                            {
                                PrilagodiBrojBajtovaPoLinijiFonta(iBrojBajtovaPoLinijiPasteKaraktera, bProporcionalanPasteKarakter);
                            }
                            if (!bProporcionalanPasteKarakter)
                            {
                                for (int i = 0; i < karakterPasteBuffer.Count; i++)
                                {
                                    byte[] bKarakter = new byte[karakterPasteBuffer[i].KarakterBajtovi.Length + 1];
                                    // A fixed-width character has no width byte, so its own Sirina
                                    // is appended as the last byte, the place a proportional slot
                                    // keeps it.
                                    bKarakter[bKarakter.Length - 1] = (byte)karakterPasteBuffer[i].Sirina;
                                    karakterPasteBuffer[i].KarakterBajtovi.CopyTo(bKarakter, 0);
                                    karakterPasteBuffer[i].KarakterBajtovi = bKarakter;
                                }
                            }
                            PasteKarakterauFont(iRbrKarakteraPaste);
                        }
                        else //ako destinacioni font nije proporcionalan
                        {
                            // Fixed-width destination: when widths match, only the trailing width
                            // byte needs adjusting.
                            if (iMaxSirinaPasteKaraktera == iSirinaFonta)
                            {
                                //sirine fonta i kopiranih karaktera su jednake, samo se uskladjuje bajt sirine
                                if (!bProporcionalanPasteKarakter && cbProporcionalan.Checked)
                                {
                                    for (int i = 0; i < karakterPasteBuffer.Count; i++)
                                    {
                                        byte[] bKarakter = new byte[karakterPasteBuffer[i].KarakterBajtovi.Length + 1];
                                        bKarakter[bKarakter.Length - 1] = (byte)karakterPasteBuffer[i].Sirina;
                                        karakterPasteBuffer[i].KarakterBajtovi.CopyTo(bKarakter, 0);
                                        karakterPasteBuffer[i].KarakterBajtovi = bKarakter;
                                    }
                                }
                                if (bProporcionalanPasteKarakter && !cbProporcionalan.Checked)
                                {
                                    for (int i = 0; i < karakterPasteBuffer.Count; i++)
                                    {
                                        // Length - 1 drops the trailing width byte, which a
                                        // fixed-width slot has no room for.
                                        byte[] bKarakter = new byte[karakterPasteBuffer[i].KarakterBajtovi.Length - 1];
                                        for (int j = 0; j < bKarakter.Length; j++)
                                        {
                                            bKarakter[j] = karakterPasteBuffer[i].KarakterBajtovi[j];
                                        }
                                        karakterPasteBuffer[i].KarakterBajtovi = bKarakter;
                                    }
                                }
                                PasteKarakterauFont(iRbrKarakteraPaste);
                            }
                            else
                            {
                                // Widths differ, so the destination is made proportional before
                                // any resizing, letting each pasted character keep its own width.
                                cbProporcionalan.Checked = true;
                                //font se prebacuje u proporcionalan
                                IzmeniProporcionalnost();
                                if (iMaxSirinaPasteKaraktera > iSirinaNajsiregKaraktera)
                                {
                                    PromeniSirinuFonta(iBrojBajtovaPoLinijiPasteKaraktera * 8);
                                }
                                if (iMaxSirinaPasteKaraktera < iSirinaNajsiregKaraktera)
                                {
                                    PrilagodiBrojBajtovaPoLinijiFonta(iBrojBajtovaPoLinijiPasteKaraktera, bProporcionalanPasteKarakter);
                                }
                                if (!bProporcionalanPasteKarakter)
                                {
                                    for (int i = 0; i < karakterPasteBuffer.Count; i++)
                                    {
                                        byte[] bKarakter = new byte[karakterPasteBuffer[i].KarakterBajtovi.Length + 1];
                                        bKarakter[bKarakter.Length - 1] = (byte)karakterPasteBuffer[i].Sirina;
                                        karakterPasteBuffer[i].KarakterBajtovi.CopyTo(bKarakter, 0);
                                        karakterPasteBuffer[i].KarakterBajtovi = bKarakter;
                                    }
                                }
                                PasteKarakterauFont(iRbrKarakteraPaste);
                            }
                        }
                    }
                }
                else //destination je Font2
                {
                    ///isto kao za prvi font, samo sa elementima drugog fonta
                    bool bVisineIsteIPlejtovane = false;
                    // Same steps as for font 1, using font 2's height, widths and controls.
                    if (iVisinaPasteKaraktera == iVisinaFonta2)
                    {
                        bVisineIsteIPlejtovane = true;
                    }
                    if (iVisinaPasteKaraktera > iVisinaFonta2)
                    {
                        DialogResult dlgResultOvorIlSkrati = MessageBox.Show(sChangeHeightOfDestinationFontText, sChangeHeightOfDestinationFontCaption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                        if (dlgResultOvorIlSkrati == DialogResult.Yes)
                        {
                            bVisineIsteIPlejtovane = true;
                            numVisinaFonta2.Value = iVisinaPasteKaraktera;
                        }
                        if (dlgResultOvorIlSkrati == DialogResult.No)
                        {
                            bVisineIsteIPlejtovane = true;
                            //konflikt se razresava skracivanjem visine kopiranog karaktera
                            for (int i = 0; i < karakterPasteBuffer.Count; i++)
                            {
                                karakterPasteBuffer[i].KarakterBajtovi = SkratiVisinuKaraktera(karakterPasteBuffer[i].KarakterBajtovi, karakterPasteBuffer[i].Visina, iVisinaFonta2, iBrojBajtovaPoLinijiPasteKaraktera, bProporcionalanPasteKarakter);
                                karakterPasteBuffer[i].Visina = iVisinaFonta2;
                            }
                        }
                    }
                    if (iVisinaPasteKaraktera < iVisinaFonta2)
                    {
                        bVisineIsteIPlejtovane = true;
                        for (int i = 0; i < karakterPasteBuffer.Count; i++)
                        {
                            karakterPasteBuffer[i].KarakterBajtovi = ProduziVisinuKaraktera(karakterPasteBuffer[i].KarakterBajtovi, karakterPasteBuffer[i].Visina, iVisinaFonta2, iBrojBajtovaPoLinijiPasteKaraktera, bProporcionalanPasteKarakter);
                            karakterPasteBuffer[i].Visina = iVisinaFonta2;
                        }
                    }
                    if (bVisineIsteIPlejtovane)
                    {
                        if (cbProporcionalan2.Checked)
                        {
                            if (iMaxSirinaPasteKaraktera > iSirinaNajsiregKaraktera2)
                            {
                                PromeniSirinuFonta2(iBrojBajtovaPoLinijiPasteKaraktera * 8);
                            }
                            if (iMaxSirinaPasteKaraktera < iSirinaNajsiregKaraktera2)
                            {
                                // PrilagodiBrojBajtovaPoLinijiFonta chooses the font from bFont1
                                // itself, so the same call serves both panes.
                                PrilagodiBrojBajtovaPoLinijiFonta(iBrojBajtovaPoLinijiPasteKaraktera, bProporcionalanPasteKarakter);
                            }
                            if (!bProporcionalanPasteKarakter)
                            {
                                for (int i = 0; i < karakterPasteBuffer.Count; i++)
                                {
                                    byte[] bKarakter = new byte[karakterPasteBuffer[i].KarakterBajtovi.Length + 1];
                                    bKarakter[bKarakter.Length - 1] = (byte)karakterPasteBuffer[i].Sirina;
                                    karakterPasteBuffer[i].KarakterBajtovi.CopyTo(bKarakter, 0);
                                    karakterPasteBuffer[i].KarakterBajtovi = bKarakter;
                                }
                            }
                            PasteKarakterauFont(iRbrKarakteraPaste);
                        }
                        else
                        {
                            if (iMaxSirinaPasteKaraktera == iSirinaFonta2)
                            {
                                //sirine su jednake, samo se uskladjuje bajt sirine
                                if (!bProporcionalanPasteKarakter && cbProporcionalan2.Checked)
                                {
                                    for (int i = 0; i < karakterPasteBuffer.Count; i++)
                                    {
                                        byte[] bKarakter = new byte[karakterPasteBuffer[i].KarakterBajtovi.Length + 1];
                                        bKarakter[bKarakter.Length - 1] = (byte)karakterPasteBuffer[i].Sirina;
                                        karakterPasteBuffer[i].KarakterBajtovi.CopyTo(bKarakter, 0);
                                        karakterPasteBuffer[i].KarakterBajtovi = bKarakter;
                                    }
                                }
                                if (bProporcionalanPasteKarakter && !cbProporcionalan2.Checked)
                                {
                                    for (int i = 0; i < karakterPasteBuffer.Count; i++)
                                    {
                                        byte[] bKarakter = new byte[karakterPasteBuffer[i].KarakterBajtovi.Length - 1];
                                        for (int j = 0; j < bKarakter.Length; j++)
                                        {
                                            bKarakter[j] = karakterPasteBuffer[i].KarakterBajtovi[j];
                                        }
                                        karakterPasteBuffer[i].KarakterBajtovi = bKarakter;
                                    }
                                }
                                PasteKarakterauFont(iRbrKarakteraPaste);
                            }
                            else
                            {
                                cbProporcionalan2.Checked = true;
                                IzmeniProporcionalnost2();
                                if (iMaxSirinaPasteKaraktera > iSirinaNajsiregKaraktera2)
                                {
                                    PromeniSirinuFonta2(iBrojBajtovaPoLinijiPasteKaraktera * 8);
                                }
                                if (iMaxSirinaPasteKaraktera < iSirinaNajsiregKaraktera2)
                                {
                                    PrilagodiBrojBajtovaPoLinijiFonta(iBrojBajtovaPoLinijiPasteKaraktera, bProporcionalanPasteKarakter);
                                }
                                if (!bProporcionalanPasteKarakter)
                                {
                                    for (int i = 0; i < karakterPasteBuffer.Count; i++)
                                    {
                                        byte[] bKarakter = new byte[karakterPasteBuffer[i].KarakterBajtovi.Length + 1];
                                        bKarakter[bKarakter.Length - 1] = (byte)karakterPasteBuffer[i].Sirina;
                                        karakterPasteBuffer[i].KarakterBajtovi.CopyTo(bKarakter, 0);
                                        karakterPasteBuffer[i].KarakterBajtovi = bKarakter;
                                    }
                                }
                                PasteKarakterauFont(iRbrKarakteraPaste);
                            }
                        }
                    }
                }
                //karakter paste buffer se brise
                karakterPasteBuffer.Clear();
                //da se paste buffer restaurira na pocetno stanje
                for (int i = 0; i < karakterPasteBufferBekap.Count; i++)
                {
                    karakterPasteBuffer.Add(karakterPasteBufferBekap[i]);
                }
            }
        }

        /// <summary>
        /// Keeps the first iNovi bytes of each row and drops the rest from the right. Example: old
        /// 3, new 2, so row j moves from j*3 to j*2. A proportional character keeps its width byte
        /// last.
        /// </summary>
        private void SmanjiBrojBajtovaPoLinijiKarakteraPasteBuffer(int iNoviBrojBajtovaPoLinijiKaraktera, int iStariBrojBajtovaPoLinijiKaraktera, bool bProporcionalan)
        {
            for (int i = 0; i < karakterPasteBuffer.Count; i++)
            {
                if (bProporcionalan)
                {
                    byte[] bNoviBajt = new byte[(karakterPasteBuffer[i].Visina * iNoviBrojBajtovaPoLinijiKaraktera) + 1]; //duzina destinacija
                    bNoviBajt[bNoviBajt.Length - 1] = karakterPasteBuffer[i].KarakterBajtovi[karakterPasteBuffer[i].KarakterBajtovi.Length - 1];
                    for (int j = 0; j < karakterPasteBuffer[i].Visina; j++)
                    {
                        for (int k = 0; k < iNoviBrojBajtovaPoLinijiKaraktera; k++)
                        {
                            bNoviBajt[j * iNoviBrojBajtovaPoLinijiKaraktera + k] = karakterPasteBuffer[i].KarakterBajtovi[j * iStariBrojBajtovaPoLinijiKaraktera + k];
                        }
                    }
                    karakterPasteBuffer[i].KarakterBajtovi = bNoviBajt;
                }
                else
                {
                    byte[] bNoviBajt = new byte[karakterPasteBuffer[i].Visina * iNoviBrojBajtovaPoLinijiKaraktera]; //duzina destinacija
                    for (int j = 0; j < karakterPasteBuffer[i].Visina; j++)
                    {
                        for (int k = 0; k < iNoviBrojBajtovaPoLinijiKaraktera; k++)
                        {
                            bNoviBajt[j * iNoviBrojBajtovaPoLinijiKaraktera + k] = karakterPasteBuffer[i].KarakterBajtovi[j * iStariBrojBajtovaPoLinijiKaraktera + k];
                        }
                    }
                    karakterPasteBuffer[i].KarakterBajtovi = bNoviBajt;
                }
            }
        }

        /// <summary>
        /// Pads each row of the pasted characters with zero bytes on the right until it matches the
        /// destination font's row size. bProporcionalan describes the buffer layout, meaning
        /// whether it has a trailing width byte.
        /// </summary>
        private void PrilagodiBrojBajtovaPoLinijiFonta(int iBrojBajtovaPoLinijiPasteKaraktera, bool bProporcionalan)
        {
            //sad se odredjuju promenljive sa kojima se radi
            int iSelectedRbrFonta = 0;
            if (bFont1)
            {
                iSelectedRbrFonta = iRbrFonta;
            }
            else
            {
                iSelectedRbrFonta = iRbrFonta2;
            }
            // Byte 0 of a font is its width. Below 128 it is a fixed width in pixels; 128 and
            // above means proportional with (w - 128 + 1) bytes per line, e.g. 130 gives 3; 0
            // gives 1 byte.
            int iSirinaFonta = bFontBajtovi[iSelectedRbrFonta][0];
            //odredjuje se broj bajtova po liniji celog fonta
            int iBrojBajtovaPoLinijiFonta = 0;
            if (iSirinaFonta > 0 && iSirinaFonta < 128)
            {
                // Example: width 12 gives Ceiling(1.5) = 2 bytes per line.
                iBrojBajtovaPoLinijiFonta = (int)Math.Ceiling((decimal)iSirinaFonta / 8);
            }
            else
            {
                iBrojBajtovaPoLinijiFonta = 1;
                //ukoliko je sirina fonta 128 ili veca, font je proporcionalan
                if (iSirinaFonta >= 128)
                {
                    //broj bajtova po liniji je vrednost iznad 128 uvecana za 1
                    iBrojBajtovaPoLinijiFonta = iSirinaFonta - 128 + 1;
                }
            }
            // Rows are only ever widened here, never narrowed; that is done beforehand by
            // SmanjiBrojBajtovaPoLinijiKarakteraPasteBuffer.
            if (iBrojBajtovaPoLinijiPasteKaraktera < iBrojBajtovaPoLinijiFonta)
            {
                //povecava se broj bajtova po liniji kopiranih slova na nivo broja bajtova po liniji celog fonta
                for (int i = 0; i < karakterPasteBuffer.Count; i++)
                {
                    if (bProporcionalan)
                    {
                        byte[] bNoviBajt = new byte[1 + karakterPasteBuffer[i].Visina * iBrojBajtovaPoLinijiFonta];//duzina destinacija
                        bNoviBajt[bNoviBajt.Length - 1] = karakterPasteBuffer[i].KarakterBajtovi[karakterPasteBuffer[i].KarakterBajtovi.Length - 1];
                        for (int j = 0; j < karakterPasteBuffer[i].Visina; j++)
                        {
                            for (int k = 0; k < iBrojBajtovaPoLinijiPasteKaraktera; k++)
                            {
                                bNoviBajt[j * iBrojBajtovaPoLinijiFonta + k] = karakterPasteBuffer[i].KarakterBajtovi[j * iBrojBajtovaPoLinijiPasteKaraktera + k];
                            }
                        }
                        karakterPasteBuffer[i].KarakterBajtovi = bNoviBajt;
                    }
                    else
                    {
                        byte[] bNoviBajt = new byte[karakterPasteBuffer[i].Visina * iBrojBajtovaPoLinijiFonta];//duzina destinacija
                        for (int j = 0; j < karakterPasteBuffer[i].Visina; j++)
                        {
                            for (int k = 0; k < iBrojBajtovaPoLinijiPasteKaraktera; k++)
                            {
                                bNoviBajt[j * iBrojBajtovaPoLinijiFonta + k] = karakterPasteBuffer[i].KarakterBajtovi[j * iBrojBajtovaPoLinijiPasteKaraktera + k];
                            }
                        }
                        karakterPasteBuffer[i].KarakterBajtovi = bNoviBajt;
                    }
                }
            }
        }

        /// <summary>
        /// Buffer entry i goes to character iRbrKarakteraPaste + i; the font is redrawn once, after
        /// all entries are written.
        /// </summary>
        private void PasteKarakterauFont(int iRbrKarakteraPaste)
        {
            //algoritam koji paste-uje i zatim ponovo iscrtava font
            for (int i = 0; i < karakterPasteBuffer.Count; i++)
            {
                ZameniKarakter(karakterPasteBuffer[i].KarakterBajtovi, iRbrKarakteraPaste + i);
            }
            if (bFont1)
            {
                CrtajKaraktereDNTFont(0, 0);
                KarakterPreview(iRbrKaraktera, 0, 0);
            }
            else
            {
                CrtajKaraktereDNTFont2(0, 0);
                KarakterPreview2(iRbrKaraktera2, 0, 0);
            }
        }



        /// <summary>
        /// Keeps the bottom iNovaVisina rows by skipping the top iRazlika rows. Example: 16 to 12
        /// rows at 2 bytes per line starts reading at byte 4*2 = 8. A proportional character's
        /// width byte is carried over.
        /// </summary>
        private byte[] SkratiVisinuKaraktera(byte[] bKarakterPaste, int iStaraVisina, int iNovaVisina, int iBrojBajtovaPoLinijiKaraktera, bool bProporcionalan)
        {
            int iRazlikaVisina = iStaraVisina - iNovaVisina;
            if (bProporcionalan)
            {
                byte[] bPrilagodjeniKarakter = new byte[1 + (iNovaVisina * (iBrojBajtovaPoLinijiKaraktera))];
                bPrilagodjeniKarakter[bPrilagodjeniKarakter.Length - 1] = bKarakterPaste[bKarakterPaste.Length - 1];
                for (int i = 0; i < iNovaVisina; i++)
                {
                    for (int j = 0; j < iBrojBajtovaPoLinijiKaraktera; j++)//broj bajtova po liniji
                    {
                        bPrilagodjeniKarakter[i * iBrojBajtovaPoLinijiKaraktera + j] = bKarakterPaste[iRazlikaVisina * iBrojBajtovaPoLinijiKaraktera + i * iBrojBajtovaPoLinijiKaraktera + j];
                    }
                }
                return bPrilagodjeniKarakter;
            }
            else
            {
                byte[] bPrilagodjeniKarakter = new byte[iNovaVisina * (iBrojBajtovaPoLinijiKaraktera)];
                for (int i = 0; i < iNovaVisina; i++)
                {
                    for (int j = 0; j < iBrojBajtovaPoLinijiKaraktera; j++)//broj bajtova po liniji
                    {
                        bPrilagodjeniKarakter[i * iBrojBajtovaPoLinijiKaraktera + j] = bKarakterPaste[iRazlikaVisina * iBrojBajtovaPoLinijiKaraktera + i * iBrojBajtovaPoLinijiKaraktera + j];
                    }
                }
                return bPrilagodjeniKarakter;
            }
        }

        /// <summary>
        /// Old rows are shifted down by iRazlika and the new top rows stay zero. Example: 12 to 16
        /// rows at 2 bytes per line writes row 0 at byte 8.
        /// </summary>
        private byte[] ProduziVisinuKaraktera(byte[] bKarakterPaste, int iStaraVisina, int iNovaVisina, int iBrojBajtovaPoLinijiKaraktera, bool bProporcionalan)
        {
            int iRazlikaVisina = iNovaVisina - iStaraVisina;
            if (bProporcionalan)
            {
                byte[] bPrilagodjeniKarakter = new byte[1 + (iNovaVisina * (iBrojBajtovaPoLinijiKaraktera))];
                bPrilagodjeniKarakter[bPrilagodjeniKarakter.Length - 1] = bKarakterPaste[bKarakterPaste.Length - 1];
                for (int i = 0; i < iStaraVisina; i++)
                {
                    for (int j = 0; j < iBrojBajtovaPoLinijiKaraktera; j++)//broj bajtova po liniji
                    {
                        bPrilagodjeniKarakter[iRazlikaVisina * iBrojBajtovaPoLinijiKaraktera + i * iBrojBajtovaPoLinijiKaraktera + j] = bKarakterPaste[i * (iBrojBajtovaPoLinijiKaraktera) + j];
                    }
                }
                return bPrilagodjeniKarakter;
            }
            else
            {
                byte[] bPrilagodjeniKarakter = new byte[iNovaVisina * (iBrojBajtovaPoLinijiKaraktera)];
                for (int i = 0; i < iStaraVisina; i++)
                {
                    for (int j = 0; j < iBrojBajtovaPoLinijiKaraktera; j++)//broj bajtova po liniji
                    {
                        bPrilagodjeniKarakter[i * iBrojBajtovaPoLinijiKaraktera + iRazlikaVisina * iBrojBajtovaPoLinijiKaraktera + j] = bKarakterPaste[i * (iBrojBajtovaPoLinijiKaraktera) + j];
                    }
                }
                return bPrilagodjeniKarakter;
            }
        }
        /// <summary>
        /// 30.08.2015 - algoritam koji ima zadatak da promeni odredjen karakter
        /// </summary>
        /// <param name="bSlovo">array bajtova koji ce da predstavlja karakter</param>
        /// <param name="iRedniBrojKaraktera">redni broj karaktera</param>
        /// <returns>vraca se prosledjeni niz bajtova</returns>
        private byte[] ZameniKarakter(byte[] bSlovo, int iRedniBrojKaraktera)
        {
            //30.08.2015 - prva faza: odredjivanje fonta sa kojim se radi
            int iFontRbr = 0;
            if (bFont1)
            {
                iFontRbr = iRbrFonta;
            }
            else
            {
                iFontRbr = iRbrFonta2;
            }

            //30.08.2015 - druga faza: odredjivanje sirine da bi se znalo koliki broj bajtova po liniji ima karakter
            int iSirinaFonta = bFontBajtovi[iFontRbr][0];
            int iVisinaFonta = bFontBajtovi[iFontRbr][1];
            //ukoliko font nije proporcionalan svi karakteri su sirine celog fonta
            if (iSirinaFonta > 0 && iSirinaFonta < 128)
            {
                // Example: width 10 and height 16 give 2 bytes per line, so character 65 starts at
                // 33*16*2 + 2 = 1058.
                int iBrojBajtovaPoLinijiKaraktera = (int)Math.Ceiling((decimal)iSirinaFonta / 8);
                for (int i = 0; i < iVisinaFonta; i++)
                {
                    if (((iRedniBrojKaraktera - 32) * iVisinaFonta * iBrojBajtovaPoLinijiKaraktera) + 2 + (i * iBrojBajtovaPoLinijiKaraktera) < bFontBajtovi[iFontRbr].Length)
                    {
                        for (int j = 0; j < iBrojBajtovaPoLinijiKaraktera; j++)
                        {
                            bFontBajtovi[iFontRbr][((iRedniBrojKaraktera - 32) * iVisinaFonta * iBrojBajtovaPoLinijiKaraktera) + 2 + (i * iBrojBajtovaPoLinijiKaraktera) + j] = bSlovo[i * iBrojBajtovaPoLinijiKaraktera + j];
                        }
                    }
                }
            }
            else
            {
                //kod proporcionalnih fontova broj bajtova po liniji je 1,
                //osim kad je sirina 128 ili veca
                int iBrojBajtovaPoLinijiKaraktera = 1;
                if (iSirinaFonta >= 128)
                {
                    // Example: width 128 and height 16 give a 17-byte slot, so character 65 starts
                    // at 33*17 + 2 = 563 and its width byte is at 563 + 16 = 579.
                    iBrojBajtovaPoLinijiKaraktera = iSirinaFonta - 128 + 1;
                }
                //sirina slova se upisuje u poslednji bajt karaktera
                if (((iRedniBrojKaraktera - 32) * ((iVisinaFonta * iBrojBajtovaPoLinijiKaraktera) + 1)) + 2 + (iVisinaFonta * iBrojBajtovaPoLinijiKaraktera) < bFontBajtovi[iFontRbr].Length)
                {
                    bFontBajtovi[iFontRbr][((iRedniBrojKaraktera - 32) * ((iVisinaFonta * iBrojBajtovaPoLinijiKaraktera) + 1)) + 2 + (iVisinaFonta * iBrojBajtovaPoLinijiKaraktera)] = bSlovo[bSlovo.Length - 1];
                }
                for (int i = 0; i < iVisinaFonta; i++)
                {
                    if (((iRedniBrojKaraktera - 32) * ((iVisinaFonta * iBrojBajtovaPoLinijiKaraktera) + 1)) + 2 + (i * iBrojBajtovaPoLinijiKaraktera) < bFontBajtovi[iFontRbr].Length)
                    {
                        for (int j = 0; j < iBrojBajtovaPoLinijiKaraktera; j++)
                        {
                            bFontBajtovi[iFontRbr][((iRedniBrojKaraktera - 32) * ((iVisinaFonta * iBrojBajtovaPoLinijiKaraktera) + 1)) + 2 + (i * iBrojBajtovaPoLinijiKaraktera) + j] = bSlovo[i * iBrojBajtovaPoLinijiKaraktera + j];
                        }
                    }
                }
            }
            // Returns its input array unchanged.
            return bSlovo;
        }
        /// <summary>
        /// Compare fonts shows the second font's pane beside the first and hides it again. The
        /// first time, the pane's character tiles and drawing list are made and it opens on a font
        /// other than the first pane's, at the space character.
        /// </summary>
        private void CompareFontsToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            // One-time setup on the first check. Font 2 opens on a different entry than font 1, so
            // when font 1 is at index 0 the list needs at least two entries.
            if (CompareFontsToolStripMenuItem.Checked && bPrviPutCompareFontsChecked)
            {
                bPrviPutCompareFontsChecked = false;
                DodajObjekte2();
                displayobjects2 = new System.Collections.Generic.List<DisplayObject>();
                iRbrKaraktera2 = 32;
                cmbFont2.SelectedIndex = cmbFont.SelectedIndex == 0 ? 1 : 0;
            }
            panelFont2.Visible = CompareFontsToolStripMenuItem.Checked;
            // The form grows or shrinks by exactly the pane's width, so the font 1 area keeps its
            // size.
            Width += panelFont2.Visible ? panelFont2.Width : -panelFont2.Width;
        }

        #region scroll
        private void scrollFontsSimultaneouslyToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            if (scrollFontsSimultaneouslyToolStripMenuItem.Checked)
            {
                if (bFont1)
                {
                    Point karakteri1Point = flpKarakteri.AutoScrollPosition;
                    Point karakteri2Point = flpKarakteri2.AutoScrollPosition;

                    if (karakteri1Point != karakteri2Point)
                    {
                        // AutoScrollPosition reads back negative, but it is set with positive
                        // offsets, hence the sign flips.
                        int iY = -karakteri1Point.Y;
                        int iX = -karakteri1Point.X;
                        flpKarakteri2.AutoScrollPosition = new Point(iX, iY);
                    }
                }
                else
                {
                    Point karakteri1Point = flpKarakteri.AutoScrollPosition;
                    Point karakteri2Point = flpKarakteri2.AutoScrollPosition;

                    if (karakteri2Point != karakteri1Point)
                    {
                        int iY = -karakteri2Point.Y;
                        int iX = -karakteri2Point.X;
                        flpKarakteri.AutoScrollPosition = new Point(iX, iY);
                    }
                }
            }
        }
        /// <summary>
        /// ove cetiri metode sluze jednom cilju
        /// kad se panel sa karakterima scroll-uje (flpKarakteri_Scroll, flpKarakteri2_Scroll, flpKarakteri_MouseWheel, flpKarakteri2_MouseWheel)
        /// i ako je ukljucena opcija scrollFontsSimultaneouslyToolStripMenuItem, oba fonta se scroll-uju
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void flpKarakteri_Scroll(object sender, ScrollEventArgs e)
        {
            if (scrollFontsSimultaneouslyToolStripMenuItem.Checked)
            {
                // Only the vertical offset follows the scrolled panel, by the same amount it
                // moved.
                int iHVelta = (Int32)(e.NewValue - e.OldValue);
                Point karakteri2Point = flpKarakteri2.AutoScrollPosition;
                int iY = -karakteri2Point.Y;
                int iX = -karakteri2Point.X;
                iY += iHVelta;
                flpKarakteri2.AutoScrollPosition = new Point(iX, iY);
            }
        }

        private void flpKarakteri2_Scroll(object sender, ScrollEventArgs e)
        {
            if (CompareFontsToolStripMenuItem.Checked && scrollFontsSimultaneouslyToolStripMenuItem.Checked)
            {
                int iHVelta = (Int32)(e.NewValue - e.OldValue);
                Point karakteri1Point = flpKarakteri.AutoScrollPosition;
                int iY = -karakteri1Point.Y;
                int iX = -karakteri1Point.X;
                iY += iHVelta;
                flpKarakteri.AutoScrollPosition = new Point(iX, iY);
            }
        }

        private void flpKarakteri_MouseWheel(object sender, MouseEventArgs e)
        {
            if (scrollFontsSimultaneouslyToolStripMenuItem.Checked)
            {
                // Delta is positive when the wheel turns away from the user, which scrolls up, so
                // it is subtracted from the offset.
                int iHVelta = e.Delta;
                Point karakteri2Point = flpKarakteri2.AutoScrollPosition;
                int iY = -karakteri2Point.Y;
                int iX = -karakteri2Point.X;
                iY -= iHVelta;
                flpKarakteri2.AutoScrollPosition = new Point(iX, iY);
            }
        }

        private void flpKarakteri2_MouseWheel(object sender, MouseEventArgs e)
        {
            if (CompareFontsToolStripMenuItem.Checked && scrollFontsSimultaneouslyToolStripMenuItem.Checked)
            {
                int iHVelta = e.Delta;
                Point karakteri1Point = flpKarakteri.AutoScrollPosition;
                int iY = -karakteri1Point.Y;
                int iX = -karakteri1Point.X;
                iY -= iHVelta;
                flpKarakteri.AutoScrollPosition = new Point(iX, iY);
            }
        }
        #endregion scroll
        /// <summary>
        /// oslobadja resurse koje forma koristi
        /// </summary>
        /// <param name="disposing">true ako se oslobadjaju i upravljani resursi</param>

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
