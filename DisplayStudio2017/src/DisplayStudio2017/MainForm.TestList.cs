/*
 * Part of the main form that keeps the copy buffers for timeline, library and data-file objects,
 * and pastes buffered display objects into the visible timeline or sequencer list. It also
 * provides byte-array insert, search and replace helpers, and builds and checks SOH and ENQ serial
 * packets. The test-list menu handler reads numbered sections from TestList.ini and passes each
 * one to DodajElement. DodajElement creates a text display object (and, for vertical lines, a
 * picture file) and runs it through a PropText form without calling Show. The handler then
 * rebuilds the library panel. Edits run between UgasiMainLoop and UkljuciMainLoop, and
 * double-clicking a timeline or sequencer tab opens a text box over its header for renaming.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;
using Form = System.Windows.Forms.Form;

namespace DisplayStudio2017
{
    // <summary>
    // Glavna forma za Display Studio2017
    // </summary>
    public partial class MainForm : Form
    {

        //#region    UmetniBajtNiz

        private byte[] UmetniuBajtNiz(byte[] bOsnovni, int iPozicija, byte[] bDodati)
        {
            // Insertion is done in place: bDodati overwrites bOsnovni from iPozicija on, so the
            // caller's array changes and the same reference comes back. If the bytes would run
            // past the end, the result is null instead. For example, 3 bytes into a 10-byte base
            // fit at position 7 (7 + 3 = 10), but at position 8 they do not (11 > 10) and null is
            // returned.
            if (!(iPozicija + bDodati.Length > bOsnovni.Length))
                bDodati.CopyTo(bOsnovni, iPozicija);
            else
                bOsnovni = null;
            return bOsnovni;
        }

        //#endregion
        //#region    EkranskiMonitoring

        private DisplejObjekat PodesiVelicinuDO(DisplejObjekat displejobjekat)
        {
            // Resizes the given object and returns it rather than a copy. The frame is 14 pixels
            // wider and 70 taller than the display, while the picture inside is exactly display
            // size and sits 2 pixels from the left; a 96x16 display gives a 110x86 frame.
            displejobjekat.Width = iSirinaDispleja + 14;
            displejobjekat.Height = iVisinaDispleja + 70;
            displejobjekat.Slika.Width = iSirinaDispleja;
            displejobjekat.Slika.Height = iVisinaDispleja;
            displejobjekat.Slika.Left = 2;
            return displejobjekat;
        }

        //#endregion
        //#region    prstenMetode

        private void OcistiCopyBaferiDodajNoviObjekat(DisplejObjekat displejobjekat)
        {
            // Each object leaving the buffer is invalidated so it repaints before the list is
            // emptied; afterwards the buffer holds only the given object.
            for (int i = 0; i < CopyBufferTimeline.Count; i++)
                CopyBufferTimeline[i].Invalidate();
            CopyBufferTimeline.Clear();
            DodajDisplejObjekatuCopyBafer(displejobjekat);
        }
        private bool DodajDisplejObjekatuCopyBafer(DisplejObjekat displejobjekat)
        {
            // Adds the object only if no entry equals it by ==. The return value reports the
            // earlier state: true means it was already buffered and nothing was added, false means
            // it has just been appended.
            bool PostojiObjekatubaferu = false;
            for (int i = 0; i < CopyBufferTimeline.Count; i++)
                if (displejobjekat == CopyBufferTimeline[i])
                {
                    PostojiObjekatubaferu = true;
                    break;
                }
            if (!PostojiObjekatubaferu)
                CopyBufferTimeline.Add(displejobjekat);
            return PostojiObjekatubaferu;
        }

        /// <summary>
        /// Same rule as the timeline overload, applied to CopyBufferLibrary: true when already
        /// present, false after appending.
        /// </summary>
        private bool DodajDisplejObjekatuCopyBafer(LibraryObjekat libraryobjekat)
        {
            bool PostojiObjekatubaferu = false;
            for (int i = 0; i < CopyBufferLibrary.Count; i++)
                if (libraryobjekat == CopyBufferLibrary[i])
                {
                    PostojiObjekatubaferu = true;
                    break;
                }
            if (!PostojiObjekatubaferu)
                CopyBufferLibrary.Add(libraryobjekat);
            return PostojiObjekatubaferu;
        }

        /// <summary>
        /// Same rule for data files in CopyBufferDMVFile: a duplicate is never added, and the
        /// result is true only for a duplicate.
        /// </summary>
        private bool DodajDisplejObjekatuCopyBafer(DMVFile libraryobjekat)
        {
            bool PostojiObjekatubaferu = false;
            for (int i = 0; i < CopyBufferDMVFile.Count; i++)
                if (libraryobjekat == CopyBufferDMVFile[i])
                {
                    PostojiObjekatubaferu = true;
                    break;
                }
            if (!PostojiObjekatubaferu)
                CopyBufferDMVFile.Add(libraryobjekat);
            return PostojiObjekatubaferu;
        }

        /// <summary>
        /// A membership test only; the buffer is not changed, and an empty buffer gives false.
        /// </summary>
        private bool DisplejObjekatPostojiuCopyBaferu(DisplejObjekat displejobjekat)
        {
            bool PostojiObjekatubaferu = false;
            for (int i = 0; i < CopyBufferTimeline.Count; i++)
                if (displejobjekat == CopyBufferTimeline[i])
                {
                    PostojiObjekatubaferu = true;
                    break;
                }
            return PostojiObjekatubaferu;
        }

        /// <summary>
        /// Library-object variant of the membership test on CopyBufferLibrary.
        /// </summary>
        private bool DisplejObjekatPostojiuCopyBaferu(LibraryObjekat libraryobjekat)
        {
            bool PostojiObjekatubaferu = false;
            for (int i = 0; i < CopyBufferLibrary.Count; i++)
                if (libraryobjekat == CopyBufferLibrary[i])
                {
                    PostojiObjekatubaferu = true;
                    break;
                }
            return PostojiObjekatubaferu;
        }

        /// <summary>
        /// Data-file variant of the membership test on CopyBufferDMVFile.
        /// </summary>
        private bool DisplejObjekatPostojiuCopyBaferu(DMVFile libraryobjekat)
        {
            bool PostojiObjekatubaferu = false;
            for (int i = 0; i < CopyBufferDMVFile.Count; i++)
                if (libraryobjekat == CopyBufferDMVFile[i])
                {
                    PostojiObjekatubaferu = true;
                    break;
                }
            return PostojiObjekatubaferu;
        }

        private void UkloniDisplejObjekatizCopyBafera(DisplejObjekat displejobjekat)
        {
            // The loop only confirms presence; List.Remove then takes out the first equal entry.
            // An object that is not buffered leaves the list unchanged.
            for (int i = 0; i < CopyBufferTimeline.Count; i++)
                if (displejobjekat == CopyBufferTimeline[i])
                {
                    CopyBufferTimeline.Remove(displejobjekat);
                    break;
                }
        }

        /// <summary>
        /// Same removal for CopyBufferLibrary; at most one entry is removed per call.
        /// </summary>
        private void UkloniDisplejObjekatizCopyBafera(LibraryObjekat libraryobjekat)
        {
            for (int i = 0; i < CopyBufferLibrary.Count; i++)
                if (libraryobjekat == CopyBufferLibrary[i])
                {
                    CopyBufferLibrary.Remove(libraryobjekat);
                    break;
                }
        }

        /// <summary>
        /// Same removal for CopyBufferDMVFile; at most one entry is removed per call.
        /// </summary>
        private void UkloniDisplejObjekatizCopyBafera(DMVFile libraryobjekat)
        {
            for (int i = 0; i < CopyBufferDMVFile.Count; i++)
                if (libraryobjekat == CopyBufferDMVFile[i])
                {
                    CopyBufferDMVFile.Remove(libraryobjekat);
                    break;
                }
        }
        //#endregion


        private static bool IsSerializable(object obj)
        {
            // Test-serializes obj with BinaryFormatter into a throwaway memory stream. Any
            // exception is shown to the user in a message box with its full text and gives false;
            // success gives true, and the bytes are discarded.
            MemoryStream memstream = new MemoryStream();
            BinaryFormatter formatter = new BinaryFormatter();
            try
            {
                formatter.Serialize(memstream, obj);
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Your object cannot be serialized. The reason is: " + ex.ToString());
                return false;
            }
        }



        /// <summary>
        /// Puts the objects of the paste buffer onto the open list after the object at indeks (-1:
        /// at the start, the object count: at the end), each with its timeline label. As with an
        /// added object, the pasted ones become the selection; the buffer is filled again with
        /// copies of them, so the next paste adds new objects.
        /// </summary>
        private void UradiPasteDisplejObjekata(int indeks)
        {
            // Only the visible list of the Timeline tab, or of the Sequencer tab when sequencer
            // mode is on, can receive a paste; any other tab leaves flp null.
            FlowLayoutPanel flp = null;
            if (tabProject.SelectedTab == tabTimeLine)
                flp = (FlowLayoutPanel)tabControlTimeline.TabPages[tabControlTimeline.SelectedIndex].Controls[0];
            else if (bSekvencerMod && tabProject.SelectedTab == tabSequencer)
                flp = (FlowLayoutPanel)tabControlSekvencer.TabPages[tabControlSekvencer.SelectedIndex].Controls[0];
            // With no target list or an empty paste buffer, the method returns before the main
            // loop is stopped.
            if (flp == null || PasteBufferTimeline.Count == 0)
                return;
            UgasiMainLoop();
            // Clamps the insert position to the list end. The paste menu passes the object count,
            // so with 5 objects an indeks of 5 gives min(6, 5) = 5, the end, and an indeks of -1
            // gives 0, the start.
            int pozicija = Math.Min(indeks + 1, flp.Controls.Count);
            // The previous selection is invalidated and cleared, so only the pasted objects are
            // selected afterwards.
            for (int i = 0; i < CopyBufferTimeline.Count; i++)
                CopyBufferTimeline[i].Invalidate();
            CopyBufferTimeline.Clear();
            foreach (DisplejObjekat displejobjekat in PasteBufferTimeline)
            {
                // Add appends at the end first. SetChildIndex below then moves the object to
                // pozicija, and the post-increment places the pasted objects one after another in
                // buffer order.
                flp.Controls.Add(displejobjekat);
                UbaciLabeluNaVremenskuLiniju(displejobjekat);
                // Sequencer effects get their label on the sequencer time line and every other
                // type on the normal one, both at the position the object takes in the list.
                if (displejobjekat.TipElementa == "SekvencerEfekat")
                    IzmeniPozicijuLabeleNaSekvencerVremenskojLiniji(displejobjekat, pozicija);
                else
                    IzmeniPozicijuLabeleNaVremenskojLiniji(displejobjekat, pozicija);
                flp.Controls.SetChildIndex(displejobjekat, pozicija++);
                DodajDisplejObjekatuCopyBafer(displejobjekat);
                // After the loop, POTimeline refers to the last pasted object.
                POTimeline = displejobjekat;
            }
            KopirajizCopyuPasteBuffer();
            // Sets bSaveProject and restarts the main loop stopped above.
            bSaveProject = true;
            UkljuciMainLoop();
        }

        //#region   prebaciUDisplayStudioMod

        private void prebaciUDisplayStudioMod()
        {
        }

        private void tsTextRows_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        //#endregion

        private byte[] ZameniBajtNizuBajtNizu(byte[] bPoredjenje, byte[] bZamena, byte[] bUlaz, int indeks)
        {
            // Replaces the bPoredjenje-long span at indeks in bUlaz with bZamena, returning a new
            // array whose size changes by the length difference. The span must lie inside bUlaz,
            // as the offsets from TraziBajtNizUBajtNizu do. For example, 10 input bytes with a
            // 2-byte match at 4 and a 3-byte replacement give 11 bytes: bytes 0-3 are copied, the
            // replacement goes to 4-6, and bytes 6-9 move to 7-10.
            byte[] bIzlaz = new byte[bZamena.Length - bPoredjenje.Length + bUlaz.Length];
            //Kopiraj ProsliDeo
            for (int i = 0; i < indeks; i++)
            {
                bIzlaz[i] = bUlaz[i];
            }
            //Kopiraj Zamenu
            for (int i = indeks; i < indeks + bZamena.Length; i++)
            {
                bIzlaz[i] = bZamena[i - indeks];
            }
            //Kopiraj Ostatak
            if (indeks + bPoredjenje.Length < bUlaz.Length)
            {
                for (int i = indeks + bPoredjenje.Length; i < bUlaz.Length; i++)
                {
                    bIzlaz[i + bZamena.Length - bPoredjenje.Length] = bUlaz[i];
                }
            }
            return bIzlaz;
        }

        private List<int> TraziBajtNizUBajtNizu(byte[] bPoredjenje, byte[] bUlaz)
        {
            // Returns every start offset where bPoredjenje occurs in bUlaz by checking each
            // position, overlapping matches included: pattern {1,1} in {1,1,1} gives [0, 1]. A
            // null or empty argument, or a pattern longer than the input, gives an empty list.
            List<int> bIzlaz = new List<int>();
            if (bPoredjenje != null)
                if (bPoredjenje.Length != 0)
                    if (bUlaz != null)
                        if (bUlaz.Length != 0)
                            if (!(bPoredjenje.Length > bUlaz.Length))
                                for (int j = 0; j <= bUlaz.Length - bPoredjenje.Length; j++)
                                {
                                    // Compares the whole pattern at position j without stopping
                                    // early; any differing byte marks the position as no match.
                                    bool bKorishShablon = true;
                                    for (int i = 0; i < bPoredjenje.Length; i++)
                                        if (!(bPoredjenje[i] == bUlaz[j + i]))
                                            bKorishShablon = false;
                                    if (bKorishShablon)
                                        bIzlaz.Add(j);
                                }
            return bIzlaz;
        }


        //#region    SerijskaKomunikacija


        //Validacija ENQ Paketa
        public static bool ValidENQ(byte[] ulaz)
        {
            // An ENQ packet is valid only if it is exactly 7 bytes long and starts with 0xD5. The
            // first 6 bytes are summed and only the low 7 bits are kept, and these must equal the
            // last byte: a sum of 0x1A5 masked with 0x7F gives 0x25.
            bool povratna_vrednost = true;

            if ((ulaz.Length == 7) && (ulaz[0] == 0xD5))
            {
                int kontrolna_suma = 0;
                //Generisi kontrolnu sumu
                for (int i = 0; i < ulaz.Length - 1; i++)
                {
                    kontrolna_suma += ulaz[i];
                }
                kontrolna_suma &= 0x7F;

                int received_check_sum = ulaz[ulaz.Length - 1];
                // Kontrolna suma nije tacna
                if (kontrolna_suma != received_check_sum)
                {
                    povratna_vrednost = false;
                }
            }
            else
            {
                povratna_vrednost = false;
            }
            return povratna_vrednost;
        }

        //Validacija SOH Paketa
        public static bool ValidSOH(byte[] ulaz)
        {
            // An SOH packet is a 7-byte header starting with 0xD1, then the data, then a 2-byte
            // checksum. Bytes 3 and 4 hold the data length, high byte first, which must equal the
            // total length minus 9, so a 12-byte packet must declare 3.
            bool povratna_vrednost = true;

            if ((ulaz.Length >= 9) && (ulaz[0] == 0xD1))
            {
                // Duzina podataka
                int duzina = ulaz[3] * 256 + ulaz[4];
                if (duzina == ulaz.Length - 9)
                {
                    // The checksum is the sum of every byte except the last two, taken modulo
                    // 65536 and stored high byte first in those two bytes.
                    int kontrolna_suma = 0;
                    //Generisi kontrolnu sumu
                    for (int i = 0; i < ulaz.Length - 2; i++)
                    {
                        kontrolna_suma += ulaz[i];
                    }
                    kontrolna_suma %= 65536;

                    int received_check_sum = ulaz[ulaz.Length - 2] * 256 + ulaz[ulaz.Length - 1];
                    // Kontrolna suma nije tacna
                    if (kontrolna_suma != received_check_sum)
                    {
                        povratna_vrednost = false;
                    }
                }
                else
                {
                    povratna_vrednost = false;
                }
            }
            else
            {
                povratna_vrednost = false;
            }
            return povratna_vrednost;
        }
        /// <summary>
        /// Builds a packet in the layout ValidSOH checks: 209 (0xD1) at byte 0, fixed values in
        /// bytes 1 and 2, the data length in bytes 3-4, zeros in 5-6, then the encoded data and the
        /// checksum.
        /// </summary>
        private byte[] SOHstring(string data, int iEnkoding)
        {
            Encoding utf8;
            // Code 1259 selects the iso-8859-3 encoding by name; any other value is passed to
            // Encoding.GetEncoding as a code page number.
            if (iEnkoding == 1259)
                utf8 = Encoding.GetEncoding("iso-8859-3");
            else
                utf8 = Encoding.GetEncoding(iEnkoding);
            byte[] utfBytes = utf8.GetBytes(data);
            byte[] soh = new byte[utfBytes.Length + 9];
            soh[0] = 209;
            soh[1] = 1;
            soh[2] = 9;
            // The length counts encoded bytes, not characters: "ABC" in a single-byte encoding
            // gives 3, stored as 0 and 3.
            soh[3] = (byte)(utfBytes.Length / 256);
            soh[4] = (byte)(utfBytes.Length % 256);
            soh[5] = 0;
            soh[6] = 0;
            for (int i = 0; i < utfBytes.Length; i++)
                soh[i + 7] = utfBytes[i];
            // The sum covers the header and data, everything before the two checksum bytes, which
            // is what ValidSOH recomputes.
            int checkSum = 0;
            for (int i = 0; i < soh.Length - 2; i++)
                checkSum += soh[i];
            checkSum = checkSum % 65536;
            soh[soh.Length - 2] = (byte)(checkSum / 256);
            soh[soh.Length - 1] = (byte)(checkSum % 256);
            return soh;
        }

        //#endregion
#region    TestLista
        private void addTestListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The main loop stays stopped and the progress window open for the whole operation;
            // both are undone at the end.
            UgasiMainLoop();
            UkljuciProgres();

            // The lists are added before any element; DodajElement then fills whichever timeline
            // tab is selected.
            DodajListu();
            if (bSekvencerMod)
            {
                DodajSekvencerListu();
            }
            // Default passed for each key read below. As a Type it matches no test type, and for
            // numeric keys it fails int.TryParse, so the field keeps its value.
            string sDefault = "???";

            List<TestObjekat> listatestova = new List<TestObjekat>();
            // Sections are read as Object1, Object2, and so on, and reading stops at the first
            // section with no keys. A gap therefore ends the list: with Object1, Object2 and
            // Object4, only the first two are used.
            string sPutanja = Utils.DATA_FOLDER + "\\TestList.ini";
            string sSekcija = "Object1";
            List<string> keys = Utils.GetKeys(sPutanja, sSekcija);
            int iSekcija = 1;
            while (keys.Count > 0)
            {
                // Per-entry defaults are Parnost false (set true only by the exact text "Even"),
                // an empty type and height 8. Trajanje and Ponavljanje keep the values TestObjekat
                // starts with when their keys are absent or not integers.
                TestObjekat testobjekat = new TestObjekat();
                testobjekat.Parnost = false;
                testobjekat.Tip = "";
                testobjekat.Visina = 8;
                int iVrednost;
                foreach (string kljuc in keys)
                {
                    if (kljuc == "Type")
                        testobjekat.Tip = Utils.GetIniFileString(sPutanja, sSekcija, kljuc, sDefault);
                    if (kljuc == "Parity")
                    {
                        string sParnost = Utils.GetIniFileString(sPutanja, sSekcija, kljuc, sDefault);
                        if (sParnost == "Even") testobjekat.Parnost = true; else testobjekat.Parnost = false;
                    }
                    if (kljuc == "Duration" && int.TryParse(Utils.GetIniFileString(sPutanja, sSekcija, kljuc, sDefault), out iVrednost))
                        testobjekat.Trajanje = iVrednost;
                    if (kljuc == "Loop" && int.TryParse(Utils.GetIniFileString(sPutanja, sSekcija, kljuc, sDefault), out iVrednost))
                        testobjekat.Ponavljanje = iVrednost;
                    if (kljuc == "Height" && int.TryParse(Utils.GetIniFileString(sPutanja, sSekcija, kljuc, sDefault), out iVrednost))
                        testobjekat.Visina = iVrednost;
                }
                listatestova.Add(testobjekat);
                iSekcija++;
                sSekcija = "Object" + iSekcija.ToString();
                keys = Utils.GetKeys(sPutanja, sSekcija);
            }
            // Progress runs from 0 to the number of entries, one step per entry whether or not its
            // type is recognised.
            PromeniProgresbar(opensaveprojectprogress.pbProgress, 0);
            PromeniProgresbarMaximum(opensaveprojectprogress.pbProgress, listatestova.Count);
            // The panels take the first library font, so the fonts added since the start are read first.
            UcitajFontove();

            // Each Type becomes one DodajElement call with (tip, parnost, trajanje, visina,
            // ponavljanje). HLines is tip 1 with parity 1 for Even and 0 otherwise, FullDisplay is
            // tip 1 with parity 2, VLines is tip 2, Time is tip 3 with the loop count and zero
            // duration, Date is 4, Temperature is 5, and RollText is 6 with its height. Matching
            // is case-sensitive, and an unknown type adds nothing.
            for (int i = 0; i < listatestova.Count; i++)
            {
                if (listatestova[i].Tip == "HLines")
                    if (listatestova[i].Parnost) DodajElement(1, 1, listatestova[i].Trajanje, 0, 0); else DodajElement(1, 0, listatestova[i].Trajanje, 0, 0);
                if (listatestova[i].Tip == "FullDisplay")
                {
                    DodajElement(1, 2, listatestova[i].Trajanje, 0, 0);
                }
                if (listatestova[i].Tip == "VLines")
                {
                    if (listatestova[i].Parnost) DodajElement(2, 1, listatestova[i].Trajanje, 0, 0); else DodajElement(2, 0, listatestova[i].Trajanje, 0, 0);
                }
                if (listatestova[i].Tip == "Time")
                {
                    DodajElement(3, 0, 0, 0, listatestova[i].Ponavljanje);
                }
                if (listatestova[i].Tip == "Date")
                {
                    DodajElement(4, 0, listatestova[i].Trajanje, 0, 0);
                }
                if (listatestova[i].Tip == "Temperature")
                {
                    DodajElement(5, 0, listatestova[i].Trajanje, 0, 0);
                }
                if (listatestova[i].Tip == "RollText")
                {
                    DodajElement(6, 0, listatestova[i].Trajanje, listatestova[i].Visina, 0);
                }
                
                PromeniProgresbar(opensaveprojectprogress.pbProgress, i+1);
            }

            // The library is rebuilt next; the bar is reset to a maximum of 9 and advanced after
            // each of the nine steps.
            PromeniLabelu(opensaveprojectprogress.labelStatus, sUpdatingLibrary);
            PromeniProgresbar(opensaveprojectprogress.pbProgress, 0);
            PromeniProgresbarMaximum(opensaveprojectprogress.pbProgress, 9);
            UcitajBiblioteku();
            PromeniProgresbar(opensaveprojectprogress.pbProgress, 1);
            // The library panel is emptied here and refilled by the calls that follow.
            flpLibrary.Controls.Clear();
            PromeniProgresbar(opensaveprojectprogress.pbProgress, 2);
            UbaciSlikeuListu();
            PromeniProgresbar(opensaveprojectprogress.pbProgress, 3);
            UbaciAnimacijeuListu();
            PromeniProgresbar(opensaveprojectprogress.pbProgress, 4);
            UbaciUgradjenePrelazeuListu();
            PromeniProgresbar(opensaveprojectprogress.pbProgress, 5);
            UbaciPrelazeuListu();
            PromeniProgresbar(opensaveprojectprogress.pbProgress, 6);
            UbaciTekstPaneleuListu();
            PromeniProgresbar(opensaveprojectprogress.pbProgress, 7);
            UcitajFontove();
            PromeniProgresbar(opensaveprojectprogress.pbProgress, 8);
            UbaciFontoveuListu();
            PromeniProgresbar(opensaveprojectprogress.pbProgress, 9);
            // Sequencer subprograms are listed only in sequencer mode; dynamic panels are listed
            // in both modes.
            if (bSekvencerMod)
            {
                UbaciSekvencerPodprogrameUListu();
            }
            UbaciDinamickePaneleUListu();
            UgasiProgres();
            // Thread.Sleep blocks the calling thread for half a second after the progress window
            // closes and before the main loop restarts.
            System.Threading.Thread.Sleep(500);
            UkljuciMainLoop();
        }
#endregion

#region    E-test
  
        /// <summary>
        /// Builds one text display object for a test element and appends it to the list on the
        /// selected timeline tab; for tip 3 a transition object is appended before it. parnost
        /// selects the line pattern, trajanje becomes Freeze, and ponavljanje becomes the loop
        /// count of the time element.
        /// </summary>
        private void DodajElement(int tip, int parnost, int trajanje, int visina, int ponavljanje)
        {
            // 1 - HLines / Full display, 2 - VLines, 3 - Time, 4 - Date, 5 - Temperature, 6 - RollText
            FlowLayoutPanel fLPlocaElemenata = (FlowLayoutPanel)tabControlTimeline.TabPages[tabControlTimeline.SelectedIndex].Controls[0];
            // This first instance is replaced by a new one before use on every path below.
            DisplejObjekat displejobjekat = new DisplejObjekat();
            if (tip == 3)
            {
                // iBrojac is raised for each created object so each gets a new number in its
                // Objekat name; the time element uses two numbers, one for the transition and one
                // for the text.
                iBrojac++;
                displejobjekat = new DisplejObjekat();
                displejobjekat.Name = "Objekat" + iBrojac.ToString();
                displejobjekat.AllowDrop = true;
                displejobjekat.MouseClick += displejobjekat_MouseClick;
                displejobjekat.MouseDoubleClick += displejobjekat_MouseDoubleClick;
                displejobjekat.MouseMove += displejobjekat_MouseMove;
                displejobjekat.form1 = this;
                displejobjekat.Slika.MouseClick += displejobjekat_MouseClick;
                displejobjekat.Ime.MouseClick += displejobjekat_MouseClick;
                displejobjekat.lblText.MouseClick += displejobjekat_MouseClick;
                displejobjekat.panelPodloga.MouseClick += displejobjekat_MouseClick;
                displejobjekat.Slika.MouseMove += displejobjekat_MouseMove;
                displejobjekat.Ime.MouseMove += displejobjekat_MouseMove;
                displejobjekat.lblText.MouseMove += displejobjekat_MouseMove;
                displejobjekat.panelPodloga.MouseMove += displejobjekat_MouseMove;
                displejobjekat.Slika.MouseDoubleClick += displejobjekat_MouseDoubleClick;
                displejobjekat.Ime.MouseDoubleClick += displejobjekat_MouseDoubleClick;
                displejobjekat.lblText.MouseDoubleClick += displejobjekat_MouseDoubleClick;
                displejobjekat.panelPodloga.MouseDoubleClick += displejobjekat_MouseDoubleClick;
                // The transition is named from the second entry of sEmbeddedWipeName when the
                // array has at least two entries; otherwise sEmbeddedWipe followed by " 2" is
                // used.
                if (sEmbeddedWipeName.Length >= 2)
                {
                    displejobjekat.Ime.Text = sEmbeddedWipeName[1];
                }
                else
                {
                    displejobjekat.Ime.Text = sEmbeddedWipe + " 2";
                }
                displejobjekat.DragEnter += displejobjekat_DragEnter;
                displejobjekat.DragDrop += displejobjekat_DragDrop;
                displejobjekat.TipElementa = "Prelaz";
                displejobjekat.ContextMenuStrip = cmsDO;

                if (displejobjekat.TipElementa == "Prelaz")
                {
                    // The transition has no media file (IndeksMedija -1), uses built-in transition
                    // 1 with frame rate 0, and its duration label is computed from zeros.
                    displejobjekat.MediaFile = "";
                    displejobjekat.IndeksMedija = -1;
                    displejobjekat.IndeksUgradjenogPrelaza = 1;
                    displejobjekat.FrameRate = 0;
                    displejobjekat.lblText.Text = TrajanjeAnimPrelaza(0.0, 0.0, displejobjekat.FrameRate, 0.0) + " s";

                    displejobjekat.Slika.BackgroundImage = ilSlike.Images[5];
                    displejobjekat.pbTipMedija.BackgroundImage = displejobjekat.IListTipMedija.Images[3];
                    fLPlocaElemenata.Controls.Add(displejobjekat);
                    UbaciLabeluNaVremenskuLiniju(displejobjekat);
                }
            }

            // The text object is created for every tip with the same wiring as the transition.
            // Each child control forwards click, move and double-click to the same handlers, so
            // clicks anywhere on the object reach one handler.
            iBrojac++;
            displejobjekat = new DisplejObjekat();
            displejobjekat.Name = "Objekat" + iBrojac.ToString();
            displejobjekat.AllowDrop = true;
            displejobjekat.MouseClick += displejobjekat_MouseClick;
            displejobjekat.MouseDoubleClick += displejobjekat_MouseDoubleClick;
            displejobjekat.MouseMove += displejobjekat_MouseMove;
            displejobjekat.form1 = this;
            displejobjekat.Slika.MouseClick += displejobjekat_MouseClick;
            displejobjekat.Ime.MouseClick += displejobjekat_MouseClick;
            displejobjekat.lblText.MouseClick += displejobjekat_MouseClick;
            displejobjekat.panelPodloga.MouseClick += displejobjekat_MouseClick;
            displejobjekat.Slika.MouseMove += displejobjekat_MouseMove;
            displejobjekat.Ime.MouseMove += displejobjekat_MouseMove;
            displejobjekat.lblText.MouseMove += displejobjekat_MouseMove;
            displejobjekat.panelPodloga.MouseMove += displejobjekat_MouseMove;
            displejobjekat.Slika.MouseDoubleClick += displejobjekat_MouseDoubleClick;
            displejobjekat.Ime.MouseDoubleClick += displejobjekat_MouseDoubleClick;
            displejobjekat.lblText.MouseDoubleClick += displejobjekat_MouseDoubleClick;
            displejobjekat.panelPodloga.MouseDoubleClick += displejobjekat_MouseDoubleClick;
            displejobjekat.Ime.Text = sTextName;
            displejobjekat.DragEnter += displejobjekat_DragEnter;
            displejobjekat.DragDrop += displejobjekat_DragDrop;
            displejobjekat.TipElementa = "Tekst";
            displejobjekat.ContextMenuStrip = cmsDO;

            displejobjekat.IndeksMedija = -1;
            // The test duration becomes Freeze; for Time the caller passes 0.
            displejobjekat.Freeze = trajanje;
            displejobjekat.TipTeksta = "Tekst";

            if (displejobjekat.TipTeksta == "Tekst" || displejobjekat.TipTeksta == "Text")
            {
                // Every test object uses the first font: index 0, the first entry of
                // fajloviFontovi with its extension changed to .dnt, and its encoding. At least
                // one font must therefore be loaded before this runs.
                displejobjekat.FontIndex = 0;
                displejobjekat.FontFile = Path.ChangeExtension(fajloviFontovi[0].Name, ".dnt");
                displejobjekat.FontEncoding = iFontEncodings[0];
                displejobjekat.pbTipMedija.BackgroundImage = displejobjekat.IListTipMedija.Images[4];
            }

            displejobjekat.Textobjects = new List<DisplejObjekat.TextObject>();
            PropText frmText;
            // tip 1 draws full-width HorizontalLine text objects at intensity 255 in the pixel
            // color. Parity 0 uses rows 0, 2, 4 and so on, parity 1 rows 1, 3, 5 and so on, and
            // parity 2 every row. On a 5-row display these give 0,2,4 / 1,3 / 0-4; parity 1 drops
            // row 5 because it lies outside the display.
            if (tip == 1)
            {
                for (int i = 0; i < iVisinaDispleja; i++)
                {
                    if ((parnost == 0 | parnost == 1) & (i % 2 == 0))
                    {
                        DisplejObjekat.TextObject textobjekat = new DisplejObjekat.TextObject();
                        textobjekat.Intenzitet = 255;
                        textobjekat.BojaObjekta[0] = BojaPiksela.R;
                        textobjekat.BojaObjekta[1] = BojaPiksela.G;
                        textobjekat.BojaObjekta[2] = BojaPiksela.B;
                        textobjekat.Tip = "HorizontalLine";
                        if (parnost == 0)
                            if (i < iVisinaDispleja)
                            {
                                textobjekat.Ypoz = i;
                                displejobjekat.Textobjects.Add(textobjekat);
                            }
                        if (parnost == 1)
                            if (i + 1 < iVisinaDispleja)
                            {
                                textobjekat.Ypoz = i + 1;
                                displejobjekat.Textobjects.Add(textobjekat);
                            }
                    }
                    if ((parnost == 2))
                    {
                        DisplejObjekat.TextObject textobjekat = new DisplejObjekat.TextObject();
                        textobjekat.Intenzitet = 255;
                        textobjekat.BojaObjekta[0] = BojaPiksela.R;
                        textobjekat.BojaObjekta[1] = BojaPiksela.G;
                        textobjekat.BojaObjekta[2] = BojaPiksela.B;
                        textobjekat.Tip = "HorizontalLine";
                        textobjekat.Ypoz = i;
                        displejobjekat.Textobjects.Add(textobjekat);

                    }
                }

            }
            else if (tip == 2)
            {
                // tip 2 draws vertical lines as a picture instead. A 24-bit bitmap of display size
                // is written as a BMP into memory, and its pixel bytes are edited directly; the
                // first 54 bytes are the BMP file and info headers and are skipped.
                Bitmap bmp = new Bitmap(iSirinaDispleja, iVisinaDispleja, PixelFormat.Format24bppRgb);
                MemoryStream memstream = new MemoryStream();
                bmp.Save(memstream, ImageFormat.Bmp);
                byte[] slika = memstream.ToArray();
                byte[] slikapix = new byte[slika.Length - 54];
                for (int i = 0; i < slika.Length - 54; i++)
                    slikapix[i] = slika[54 + i];
                int yBegin = 0;
                int yEnd = iVisinaDispleja;
                int xBegin = 0;
                int xEnd = iSirinaDispleja;
                // BMP rows are padded to a multiple of 4 bytes: a 10-pixel row of 30 bytes takes
                // (30 + 3) / 4 * 4 = 32.
                int iDuzinaReda = (iSirinaDispleja * 3 + 3) / 4 * 4;
                for (int y = yBegin; y < yEnd; y++)
                {
                    for (int x = xBegin; x < xEnd; x++)
                    {
                        // Parity 0 lights even columns 0, 2, 4 and so on; any other parity lights
                        // odd columns.
                        if (parnost == 0)
                        {
                            if (x % 2 == 0)
                            {
                                // BMP stores rows bottom-up, so screen row y is stored row
                                // height-1-y. All three color bytes of the pixel are set to 0xff,
                                // which makes it white.
                                int iPixelStart = (yEnd - 1 - y + yBegin) * iDuzinaReda + x * 3;
                                slikapix[iPixelStart + 2] = 0xff;
                                slikapix[iPixelStart + 1] = 0xff;
                                slikapix[iPixelStart + 0] = 0xff;
                            }
                        }
                        else
                        {
                            if (x % 2 != 0)
                            {
                                int iPixelStart = (yEnd - 1 - y + yBegin) * iDuzinaReda + x * 3;
                                slikapix[iPixelStart + 2] = 0xff;
                                slikapix[iPixelStart + 1] = 0xff;
                                slikapix[iPixelStart + 0] = 0xff;
                            }
                        }
                    }
                }
                // The edited pixels are copied back behind the header, and the array is reloaded
                // as a Bitmap so it can be saved as a file.
                slikapix.CopyTo(slika, 54);
                Stream stream = new MemoryStream(slika);
                System.Drawing.Image image;
                image = new Bitmap(stream);
                // Parity 1 is saved as Even.bmp and parity 0 as Odd.bmp in sPutanja, imported into
                // the fixed-picture folder with addFiles, and the temporary file is deleted. The
                // object then takes the last fixed-picture entry of getAllPictureFiles as its
                // background, by index and path. Any other parity saves nothing and leaves
                // IndeksMedija at -1.
                if (parnost == 1)
                {
                    image.Save(sPutanja + "\\Even.bmp", ImageFormat.Bmp);
                    addFiles(new[] { sPutanja + "\\Even.bmp" }, getFolderOfType(DMVFile.FILETYPE_1C_FIXED_PICTURE));
                    System.IO.File.Delete(sPutanja + "\\Even.bmp");
                    displejobjekat.IndeksMedija = getAllPictureFiles().FindLastIndex(f => f.FileType == DMVFile.FILETYPE_1C_FIXED_PICTURE);
                    displejobjekat.MediaFile = getAllPictureFiles()[displejobjekat.IndeksMedija].Path;

                }
                else if (parnost == 0)
                {
                    image.Save(sPutanja + "\\Odd.bmp", ImageFormat.Bmp);
                    addFiles(new[] { sPutanja + "\\Odd.bmp" }, getFolderOfType(DMVFile.FILETYPE_1C_FIXED_PICTURE));
                    System.IO.File.Delete(sPutanja + "\\Odd.bmp");
                    displejobjekat.IndeksMedija = getAllPictureFiles().FindLastIndex(f => f.FileType == DMVFile.FILETYPE_1C_FIXED_PICTURE);
                    displejobjekat.MediaFile = getAllPictureFiles()[displejobjekat.IndeksMedija].Path;
                }
                UcitajBiblioteku();
            }
            else if (tip == 3)
            {
                DisplejObjekat.TextObject textobjekat = new DisplejObjekat.TextObject();
                textobjekat.Intenzitet = 255;
                textobjekat.BojaObjekta[0] = BojaPiksela.R;
                textobjekat.BojaObjekta[1] = BojaPiksela.G;
                textobjekat.BojaObjekta[2] = BojaPiksela.B;
                // The time element is a single Time text object with format HH:mm:ss at 0,0. Loop
                // takes the count from the test list, and LoopAfterWipe is set.
                textobjekat.Tip = "Time";
                textobjekat.Text = "HH:mm:ss";
                textobjekat.Ypoz = 0;
                textobjekat.Xpoz = 0;
                displejobjekat.Loop = ponavljanje;
                displejobjekat.LoopAfterWipe = true;
                displejobjekat.Textobjects.Add(textobjekat);
            }
            else if (tip == 4)
            {
                // Date and Temperature follow the same pattern, with format texts dd.mon and nn°C;
                // both are centered further down.
                DisplejObjekat.TextObject textobjekat = new DisplejObjekat.TextObject();
                textobjekat.Intenzitet = 255;
                textobjekat.BojaObjekta[0] = BojaPiksela.R;
                textobjekat.BojaObjekta[1] = BojaPiksela.G;
                textobjekat.BojaObjekta[2] = BojaPiksela.B;
                textobjekat.Tip = "Date";
                textobjekat.Text = "dd.mon";
                textobjekat.Ypoz = 0;
                textobjekat.Xpoz = 0;
                displejobjekat.Textobjects.Add(textobjekat);
            }
            else if (tip == 5)
            {
                DisplejObjekat.TextObject textobjekat = new DisplejObjekat.TextObject();
                textobjekat.Intenzitet = 255;
                textobjekat.BojaObjekta[0] = BojaPiksela.R;
                textobjekat.BojaObjekta[1] = BojaPiksela.G;
                textobjekat.BojaObjekta[2] = BojaPiksela.B;
                textobjekat.Tip = "Temperature";
                textobjekat.Text = "nn°C";
                textobjekat.Ypoz = 0;
                textobjekat.Xpoz = 0;
                displejobjekat.Textobjects.Add(textobjekat);
            }
            else if (tip == 6)
            {
                // RollText makes the object a rolling text of type 0 at speed 8, holding one Text
                // object that has its own rolling flag set with speed 0.
                displejobjekat.RollingText = true;
                displejobjekat.RollingType = 0;
                displejobjekat.RollingSpeed = 8;
                DisplejObjekat.TextObject textobjekat = new DisplejObjekat.TextObject();
                textobjekat.Intenzitet = 255;
                textobjekat.BojaObjekta[0] = BojaPiksela.R;
                textobjekat.BojaObjekta[1] = BojaPiksela.G;
                textobjekat.BojaObjekta[2] = BojaPiksela.B;
                textobjekat.Tip = "Text";
                textobjekat.RollingText = true;
                textobjekat.RollingSpeed = 0;
                textobjekat.Ypoz = 0;
                textobjekat.Text = "Text";
                displejobjekat.Textobjects.Add(textobjekat);
            }
            // PropText is given the segment geometry, display shape, pixel color and all font
            // files, plus the background color only when bKrst is set. The code here never calls
            // Show on it; it loads the new object, centers some texts, and then SlikaTeksta and
            // RacunajTrajanje are called before the object is added.
            frmText = new PropText();
            frmText.backgroundImageList = getAllPictureFiles();
            frmText.iSirinaSegmenta = iSirinaSegmenta;
            frmText.iVisinaSegmenta = iVisinaSegmenta;
            frmText.bOblikKrsta = bKrst;
            frmText.bSegmentacijaDispleja = bSegmentacijaDispleja;
            frmText.dOdnosRazmakRazdvajac = dOdnosRazmakRazdvajac;
            if (bKrst)
            {
                frmText.RbojaPozadine = RbojaPozadine;
                frmText.GbojaPozadine = GbojaPozadine;
                frmText.BbojaPozadine = BbojaPozadine;
            }
            frmText.PripremiPrikazDispleja();
            frmText.BojaPiksela = BojaPiksela;
            frmText.BojaPikselauBajtNiz();
            frmText.mainform = this;
            frmText.cmbFont.Items.Clear();
            frmText.sFontovi.Clear();
            frmText.bFontovi.Clear();
            frmText.iFontEncodings.Clear();
            // A DMVFolder of font type must be present in flData; the files in its path fill the
            // PropText font lists.
            DMVFolder fld = flData.Controls.OfType<DMVFolder>().Where(tb => tb.Type == DMVFile.FILETYPE_FONT).FirstOrDefault();
            DMVFile[] Fonts = getFiles(fld.Path, fld.Type);
            frmText.DMVFontFiles = Fonts;
            // The lists are filled together, so one index refers to the same font's name, loaded
            // bytes and encoding in each list.
            foreach (DMVFile b in Fonts)
            {
                frmText.cmbFont.Items.Add(b.FileName);
                frmText.sFontovi.Add(b.FileName);
                frmText.bFontovi.Add(frmText.UcitajFontuBajtNizNoviTip(b.Path));
                frmText.iFontEncodings.Add(b.FontEncoding);
            }
            frmText.TrenutniDO = displejobjekat;
            frmText.indeksPozadine = frmText.TrenutniDO.IndeksMedija;
            frmText.UcitajPozadinu();
            frmText.UcitajObjekte();
            // Only the time, date and temperature texts are centered; the line patterns and the
            // rolling text keep the positions set above.
            if (tip == 3)
            {
                frmText.CentrirajObjekat();
            }
            if (tip == 4)
            {
                frmText.CentrirajObjekat();
            }
            if (tip == 5)
            {
                frmText.CentrirajObjekat();
            }
            frmText.SlikaTeksta();
            frmText.RacunajTrajanje();
            // The object is added to the end of the selected timeline list, with its time-line
            // label, after the PropText calls.
            fLPlocaElemenata.Controls.Add(displejobjekat);
            UbaciLabeluNaVremenskuLiniju(displejobjekat);

        }
#endregion
        private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FlowLayoutPanel fLPlocaElemenata = null;
            if (tabProject.SelectedTab == tabTimeLine)
            {
                fLPlocaElemenata = (FlowLayoutPanel)tabControlTimeline.TabPages[tabControlTimeline.SelectedIndex].Controls[0];
            }
            else if (bSekvencerMod && (tabProject.SelectedTab == tabSequencer))
            {
                fLPlocaElemenata = (FlowLayoutPanel)tabControlSekvencer.TabPages[tabControlSekvencer.SelectedIndex].Controls[0];
            }
            if (fLPlocaElemenata != null)
            {
                // Passing the object count pastes at the end, because UradiPasteDisplejObjekata
                // clamps count + 1 back to the count.
                int iBrojObjekata = fLPlocaElemenata.Controls.Count;
                UradiPasteDisplejObjekata(iBrojObjekata);
            }
        }

        //#region    PermeniLabeluTaba

        private void tabControlTimeline_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            PrikazitbxTabCaptionPlaceHolder();
        }

        private void tabControlSekvencer_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            PrikazitbxTabCaptionPlaceHolderSekvencer();
        }

        private void PrikazitbxTabCaptionPlaceHolder()
        {
            //Tekst box MORA da ima Pozadinu, inace mu je oblik nesređen(illogičan, buni se grafički deo prozora)
            Rectangle R = tabControlTimeline.GetTabRect(tabControlTimeline.SelectedIndex);
            // GetTabRect is relative to the tab control, so the control's own location is added to
            // it. The box sits 2 pixels inside the tab header, shows the current caption, and
            // takes focus with all text selected, so typing replaces the name.
            tbxTabCaptionPlaceHolder.Location = new Point(tabControlTimeline.Location.X + R.X + 2, tabControlTimeline.Location.Y + R.Y + 2);
            tbxTabCaptionPlaceHolder.Size = new Size(R.Size.Width - 2, R.Height + 2);
            tbxTabCaptionPlaceHolder.Text = tabControlTimeline.TabPages[tabControlTimeline.SelectedIndex].Text;
            tbxTabCaptionPlaceHolder.Show();
            tbxTabCaptionPlaceHolder.BringToFront();
            tbxTabCaptionPlaceHolder.Focus();
            tbxTabCaptionPlaceHolder.SelectAll();
        }

        private void PrikazitbxTabCaptionPlaceHolderSekvencer()
        {
            //Tekst box MORA da ima Pozadinu, inace mu je oblik nesređen(illogičan, buni se grafički deo prozora)
            Rectangle R = tabControlSekvencer.GetTabRect(tabControlSekvencer.SelectedIndex);
            // Same placement as for the timeline, using the sequencer tab control and its own text
            // box.
            tbxTabCaptionPlaceHolderSekvencer.Location = new Point(tabControlSekvencer.Location.X + R.X + 2, tabControlSekvencer.Location.Y + R.Y + 2);
            tbxTabCaptionPlaceHolderSekvencer.Size = new Size(R.Size.Width - 2, R.Height + 2);
            tbxTabCaptionPlaceHolderSekvencer.Text = tabControlSekvencer.TabPages[tabControlSekvencer.SelectedIndex].Text;
            tbxTabCaptionPlaceHolderSekvencer.Show();
            tbxTabCaptionPlaceHolderSekvencer.BringToFront();
            tbxTabCaptionPlaceHolderSekvencer.Focus();
            tbxTabCaptionPlaceHolderSekvencer.SelectAll();
        }

        private void tbxTabCaptionPlaceHolder_Leave(object sender, EventArgs e)
        {
            // Leaving the box writes its text to the selected timeline tab and hides it; with no
            // tab selected, the box stays visible.
            if (tabControlTimeline.SelectedIndex >= 0)
            {
                tabControlTimeline.TabPages[tabControlTimeline.SelectedIndex].Text = tbxTabCaptionPlaceHolder.Text;
                tbxTabCaptionPlaceHolder.Hide();
            }
        }

        private void tbxTabCaptionPlaceHolder_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter, as reported by IsKeyPressed rather than by e.KeyChar, commits the caption in
            // the same way; other keys only edit the text.
            if ((tabControlTimeline.SelectedIndex >= 0) && (IsKeyPressed(Keys.Enter)))
            {
                tabControlTimeline.TabPages[tabControlTimeline.SelectedIndex].Text = tbxTabCaptionPlaceHolder.Text;
                tbxTabCaptionPlaceHolder.Hide();
            }
        }
        //#endregion


    }
}
