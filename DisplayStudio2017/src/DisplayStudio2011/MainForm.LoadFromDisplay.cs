using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.IO;
using System.Timers;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Threading;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Media;
using NiceDns;
using SpeechLib;
using DisplayStudio2011.Properties;
using AviFile;
using JockerSoft.Media;
using ExcelClass;
using DexterLib;
using System.Data.OleDb;
using ExpEvalTest;

namespace DisplayStudio2011
{
    public partial class MainForm : Form
    {
        #region Download from Display

        /// <summary>
        /// Runs the whole download as one long sequence and returns nothing; the outcome is shown
        /// only through message boxes, the rebuilt controls and the fields it sets. It expects
        /// sCurrentIPAddress to point at the first device, sDeviceIPaddresses to hold at least
        /// iNumofHorizontalDisplays * iNumofVerticalDisplays addresses, and loadfromdisplayform to
        /// be open. Each stage runs only while bNoAnswer is still false. An error inside a tile
        /// breaks out of the vertical loop, and the remaining tiles then fall through to the
        /// no-answer branch because bNoAnswer stays true.
        /// </summary>
        private void LoadFromDisplay()
        { 
            // Starts true and is cleared when the sequencer version is below 2 or any required
            // sequencer parameter is missing. It gates only the sequencer download at the
            // scheduler stage: a false value skips that block and still lets fonts, media and
            // panels load.
            bool bProsao=true;

            // Blocks the calling thread for one second before any device traffic starts; the
            // status label and progress bar are updated only after this pause.
            Thread.Sleep(1000);

            // Shows the parameter-reading status and resets the progress bar to zero; both helpers
            // are given the control on loadfromdisplayform and the new value.
            PromeniLabelu(loadfromdisplayform.labelStatus, sReadingParameters);
            PromeniProgresbar(loadfromdisplayform.pbProgress, 0);


            // Binds one Parametri instance to the current address. The same instance is reused for
            // later tiles after DeviceIPAddress changes through sCurrentIPAddress, so
            // VrednostParametra answers come from the most recent OcitajParametre call.
            Parametri Param = new Parametri();
            Param.DeviceIPAddress = sCurrentIPAddress;
            // OcitajParametre reports success as a bool. On false, the reason is carried by the b*
            // flags on Param, which the branch below turns into separate error boxes.
            bool VrednostRegistra = Param.OcitajParametre();
            if (!VrednostRegistra)
            {
                // The progress form is closed before any error box so that the boxes are not
                // hidden behind it. The flags are checked one after another with independent ifs,
                // so more than one message can appear in turn when several flags are set.
                IskljuciFormu(loadfromdisplayform);
               Thread.Sleep(500);
                if (Param.bNoParameters)
                {
                    // Passing a throwaway Form with TopMost set as the owner keeps the message box
                    // above other windows. The same pattern is used for every message in this
                    // method.
                    MessageBox.Show(new Form() { TopMost = true }, sNoParameters, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                if (Param.bComPortAlreadyUsed)
                {
                    MessageBox.Show(new Form() { TopMost = true }, sComportAlreadyUsed, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                if (Param.bCantOpenPort)
                {
                    // The port name is read from SerijskaKom.comport and appended to the text, so
                    // the user sees which serial port could not be opened.
                    MessageBox.Show(new Form() { TopMost = true }, sCantOpenPort + SerijskaKom.comport.PortName, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                if (Param.bCantOpenSocket)
                {
                    MessageBox.Show(new Form() { TopMost = true }, sCantOpenSocket, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                if (Param.bNoActiveEthernetInterface)
                {
                    MessageBox.Show(new Form() { TopMost = true }, sNoActiveEthernetInterface, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                // Leaves before the download log could have been opened, so the fsOcitavanje
                // cleanup at the end of the method is not needed on this path.
                return;
            }
            else
            {
                // Both width and height must be present, and the non-short-circuit & evaluates
                // both lookups. If either is missing, the else branch at the end closes the form
                // and shows sDownloadError.
                if (Param.VrednostParametra("Display width") != null & Param.VrednostParametra("Display height") != null)
                {
                    // Int32.Parse throws FormatException when the device returns text that is not
                    // a plain integer; nothing here catches that.
                    Int32 sirina = Int32.Parse(Param.VrednostParametra("Display width"));
                    Int32 visina = Int32.Parse(Param.VrednostParametra("Display height"));
                    bool bNastavi=true;
                    bool bDrugaRezolucija=false;                    
                    // Outside split mode, the device size must equal the configured size. In split
                    // mode, each tile must equal the configured size divided by the tile counts.
                    // For example, a 192x64 configuration split into 2 horizontal by 1 vertical
                    // tiles expects 96x64 from the device, and a device reporting 192x64 is then
                    // flagged as a different resolution.
                    if ((displejmod != DisplejMod.Split && ((sirina != iSirinaDispleja) || (visina != iVisinaDispleja)))
                        || ((displejmod == DisplejMod.Split && ((sirina != iSirinaDispleja / iNumofHorizontalDisplays) || (visina != iVisinaDispleja / iNumofVerticalDisplays)))))
                    {
                        bDrugaRezolucija = true;   
                    }
                    if (bDrugaRezolucija)
                    {
                        DialogResult rezultat;
                        // The text pairs the device's own size with the configured overall size
                        // iSirinaDispleja x iVisinaDispleja, not the per-tile size. Only a Yes
                        // answer lets the download continue at the new resolution.
                        rezultat = MessageBox.Show(new Form() { TopMost=true},
                            sDisplayResolutionIs + ": " + sirina.ToString() + "x" + visina.ToString() + " " + sDifferentResolution + ": " + iSirinaDispleja.ToString() + "x" + iVisinaDispleja.ToString() + ". " + sContinue, 
                            sContinue, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (rezultat == DialogResult.Yes)
                        {
                            bNastavi = true;
                        }
                        else
                        {
                            bNastavi = false;
                        }
                    }
                    // A No answer leaves bNastavi false, and the matching else branch closes the
                    // form with sDownloadError. Nothing is read from the device on that path.
                    if(bNastavi)
                    {
                        
                        //PREMA DUBINI BOJE I BROJU OSNOVNIH BOJA ODREDJUJE SE TIP DISPLEJA
                        iDubinaBojeOcitano = 1;
                        // Both values default to 1 when the device omits them, and the pair 1/1
                        // maps to TipDispleja.BW below. A device that reports neither parameter is
                        // therefore treated as black and white whenever the stored settings
                        // differ.
                        iBrojOsnovnihBojaOcitano = 1;
                        if (Param.VrednostParametra("Color depth") != null)
                        {
                            iDubinaBojeOcitano = Int32.Parse(Param.VrednostParametra("Color depth"));
                        }
                        if (Param.VrednostParametra("Basic color number") != null)
                        {
                            iBrojOsnovnihBojaOcitano = Int32.Parse(Param.VrednostParametra("Basic color number"));
                        }
                        bool bDrugiTipDispleja = false;
                        // The display type is re-derived only when the read depth or
                        // primary-colour count differs from the current iDubinaBoje and
                        // iBrojOsnovnihBoja. Matching values leave tipdispleja and the saved
                        // settings untouched.
                        if (iDubinaBojeOcitano != iDubinaBoje || iBrojOsnovnihBojaOcitano != iBrojOsnovnihBoja)
                        {
                            // Four depth/count pairs are recognised: 1/1 is BW, 8/1 is Grayscale,
                            // 24/3 is RGB and 16/2 is RW. Each match is saved to Settings.Default
                            // at once. Any other pair leaves tipdispleja unchanged, yet the depth
                            // and count are still copied and bDrugiTipDispleja is still set below.
                            if (iDubinaBojeOcitano == 1 & iBrojOsnovnihBojaOcitano == 1)
                            {
                                tipdispleja = TipDispleja.BW;
                                Settings.Default.TipDispleja = tipdispleja.ToString();
                                Settings.Default.Save();
                            }
                            if (iDubinaBojeOcitano == 8 & iBrojOsnovnihBojaOcitano == 1)
                            {
                                tipdispleja = TipDispleja.Grayscale;
                                Settings.Default.TipDispleja = tipdispleja.ToString(); ;
                                Settings.Default.Save();
                            }
                            if (iDubinaBojeOcitano == 24 & iBrojOsnovnihBojaOcitano == 3)
                            {
                                tipdispleja = TipDispleja.RGB;
                                Settings.Default.TipDispleja = tipdispleja.ToString(); ;
                                Settings.Default.Save();
                            }
                            if (iDubinaBojeOcitano == 16 & iBrojOsnovnihBojaOcitano == 2)
                            {
                                tipdispleja = TipDispleja.RW;
                                Settings.Default.TipDispleja = tipdispleja.ToString(); ;
                                Settings.Default.Save();
                            }

                            // The read values become the current ones, so the next comparison
                            // against this device finds no difference.
                            iDubinaBoje = iDubinaBojeOcitano;
                            iBrojOsnovnihBoja = iBrojOsnovnihBojaOcitano;
                            bDrugiTipDispleja = true;
                        }


                        // A new resolution or colour type is written to the settings before
                        // OsveziZaNovuRezoluciju and PripremiAktivniPaneliTabelu run, so the
                        // editor is rebuilt for the device's size. In split mode the saved values
                        // are the per-tile width and height as read from the device.
                        if (bDrugaRezolucija || bDrugiTipDispleja)
                        {
                            Settings.Default.SirinaDispleja = sirina;
                            Settings.Default.VisinaDispleja = visina;
                            Settings.Default.Save();
                            OsveziZaNovuRezoluciju();
                            PripremiAktivniPaneliTabelu();
                        }

                        // Each successful tile appends one inner list to every one of these, in
                        // tile visiting order. For any tile, index k in all of its inner lists
                        // describes the same media entry: name, type, packet length, start block,
                        // block count, media length, checksum and bytes.
                        List<List<string>> listaListaNazivaFajlova = new List<List<string>>();
                        List<List<int>> listaListaDuzinaPaketa = new List<List<int>>();
                        List<List<int>> listaListaTipovaMedija = new List<List<int>>();
                        List<List<int>> listaListaMemStartPaketa = new List<List<int>>();
                        List<List<int>> listaListaMemKrajPaketa = new List<List<int>>();
                        List<List<int>> listaListaMemDuzinaMedija = new List<List<int>>();
                        List<List<int>> listaListaMemNizA = new List<List<int>>();
                        List<List<byte[]>> listaListaMemNizB = new List<List<byte[]>>();

                        // Font name, checksum, start block and length lists are filled in step,
                        // one entry per font-table row. bListaFontova receives bytes only for
                        // fonts whose checksum matches, and a mismatching row is removed from the
                        // other four lists so that all five stay aligned.
                        List<string> sListaImenaFontova = new List<string>();
                        List<int> iListaChecksuma = new List<int>();
                        List<int> iListaStartadresa = new List<int>();
                        List<int> iListaDuzina = new List<int>();
                        List<byte[]> bListaFontova = new List<byte[]>();

                        byte[] bNizInterneMemorijeFonts = null;
                        byte[] bNizList_Pointers = null;
                        byte[] bNizList_Panels = null;
                        bListCompiledDownload = null;
                        byte[] bNizSchedulerList = null;
                        // Cleared once per download. From here on it is only ever OR'ed towards
                        // true or set to true, so a failure on any tile stays visible to every
                        // later check.
                        bNoAnswer = false;
                        
                        // Tiles are visited column by column: the vertical index changes fastest.
                        // The address index is horizontal * vertical count + vertical; for
                        // example, in a grid of 2 horizontal by 3 vertical tiles, tile (1, 2) uses
                        // sDeviceIPaddresses[1 * 3 + 2] = [5].
                        for (int iHorizontalDisplayCounter = 0; iHorizontalDisplayCounter < iNumofHorizontalDisplays; iHorizontalDisplayCounter++)
                        {
                            iHorizontalDisplay = iHorizontalDisplayCounter;
                            for (int iVerticalDisplayCounter = 0; iVerticalDisplayCounter < iNumofVerticalDisplays; iVerticalDisplayCounter++)
                            {
                                iVerticalDisplay = iVerticalDisplayCounter;
                                sCurrentIPAddress = sDeviceIPaddresses[iHorizontalDisplayCounter * iNumofVerticalDisplays + iVerticalDisplayCounter];
                                // The address is saved on every tile, so after the loop the
                                // settings hold the address of the last tile visited, or of the
                                // tile where a failure stopped the loop.
                                Settings.Default.IPAddress = sCurrentIPAddress;
                                Settings.Default.Save();
                                if (iHorizontalDisplay != 0 && iVerticalDisplay != 0)
                                {
                                    VrednostRegistra = Param.OcitajParametre();
                                }
                                if (VrednostRegistra)
                                {
                                    // Every address and size below is optional. A missing key
                                    // keeps the field's value from an earlier read or download, so
                                    // these fields are not reset per tile.
                                    if (Param.VrednostParametra("ListPointersAddr") != null)
                                    {
                                        iListPointersAddr = Int32.Parse(Param.VrednostParametra("ListPointersAddr"));
                                    }
                                    if (Param.VrednostParametra("ListPointersCount") != null)
                                    {
                                        iListPointersCount = Int32.Parse(Param.VrednostParametra("ListPointersCount"));
                                    }
                                    if (Param.VrednostParametra("ListPanelsAddr") != null)
                                    {
                                        iListPanelsAddr = Int32.Parse(Param.VrednostParametra("ListPanelsAddr"));
                                    }
                                    if (Param.VrednostParametra("ListPanelsCount") != null)
                                    {
                                        iListPanelsCount = Int32.Parse(Param.VrednostParametra("ListPanelsCount"));
                                    }
                                    if (Param.VrednostParametra("IntFlashAddr") != null)
                                    {
                                        iIntFlashAddr = Int32.Parse(Param.VrednostParametra("IntFlashAddr"));
                                    }
                                    if (Param.VrednostParametra("IntFlashSize") != null)
                                    {
                                        iIntFlashSize = Int32.Parse(Param.VrednostParametra("IntFlashSize"));
                                    }
                                    if (Param.VrednostParametra("ExternalFlashSize") != null)
                                    {
                                        iFlashSize = Int32.Parse(Param.VrednostParametra("ExternalFlashSize"));
                                    }
                                    if (Param.VrednostParametra("FontFlashAddr") != null)
                                    {
                                        iFontFlashAddr = Int32.Parse(Param.VrednostParametra("FontFlashAddr"));
                                    }
                                    if (Param.VrednostParametra("FontTableAddr") != null)
                                    {
                                        iFontTableAddr = Int32.Parse(Param.VrednostParametra("FontTableAddr"));
                                    }
                                    if (Param.VrednostParametra("FontTableCount") != null)
                                    {
                                        iFontTableCount = Int32.Parse(Param.VrednostParametra("FontTableCount"));
                                    }
                                    if (Param.VrednostParametra("FontRAMAddr")!=null)
                                    {
                                        iFontRAMAddr = Int32.Parse(Param.VrednostParametra("FontRAMAddr"));
                                    }
                                    if (Param.VrednostParametra("FontRAMSize")!=null)
                                    {
                                        iFontRAMSize = Int32.Parse(Param.VrednostParametra("FontRAMSize"));
                                    }
                                    if (Param.VrednostParametra("ListTimersAddr") != null)
                                    {
                                        iListTimersAddr = Int32.Parse(Param.VrednostParametra("ListTimersAddr"));
                                    }
                                    if (Param.VrednostParametra("ListTimersCount") != null)
                                    {
                                        iListTimersCount = Int32.Parse(Param.VrednostParametra("ListTimersCount"));
                                    }

                                    // Only in sequencer mode is sequencer memory also read. The
                                    // version check and the required keys below decide through
                                    // bProsao whether that read happens.
                                    if (bSekvencerMod)
                                    { //1 - verzija 1.0 - ne radi loadanje sa dispeja, 2 - verzija 2.0

                                        // The version text is split at the first dot and the
                                        // fraction scaled by its own digit count. For example,
                                        // "2.05" gives 2 + 5 / 10^2 = 2.05, and "2.5" gives 2 + 5
                                        // / 10 = 2.5. Any value below 2, or a missing key, clears
                                        // bProsao.
                                        if (Param.VrednostParametra("SeqVersion") != null)
                                        {
                                            double dSeqVersion = 1.0;
                                            String sOcitanaVerzija = Param.VrednostParametra("SeqVersion");
                                            if (sOcitanaVerzija.Contains("."))
                                            {
                                                string sVeci_1 = sOcitanaVerzija.Substring(0, sOcitanaVerzija.IndexOf("."));
                                                string sManji_1 = sOcitanaVerzija.Substring(sOcitanaVerzija.IndexOf(".") + 1);
                                                dSeqVersion = Double.Parse(sVeci_1) + Double.Parse(sManji_1) / Math.Pow(10, sManji_1.Length);
                                            }
                                            else
                                            {
                                                dSeqVersion = Double.Parse(sOcitanaVerzija);
                                            }
                                            if (dSeqVersion < 2)
                                            {
                                                bProsao = false;
                                            }
                                        }
                                        else
                                        {
                                            bProsao = false;
                                        }
                                        if (bProsao)
                                        {
                                            // All seven sequencer addresses and counts are
                                            // required. Each missing key clears bProsao, while the
                                            // keys that are present are still parsed into their
                                            // fields.
                                            if (Param.VrednostParametra("ScenesAddr") != null)
                                            {
                                                iScenesAddr = Int32.Parse(Param.VrednostParametra("ScenesAddr"));
                                            }
                                            else
                                            {
                                                bProsao = false;
                                            }

                                            if (Param.VrednostParametra("ScenesCnt") != null)
                                            {
                                                iScenesCnt = Int32.Parse(Param.VrednostParametra("ScenesCnt"));
                                            }
                                            else
                                            {
                                                bProsao = false;
                                            }

                                            if (Param.VrednostParametra("SeqMemAddr") != null)
                                            {
                                                iSeqMemAddr = Int32.Parse(Param.VrednostParametra("SeqMemAddr"));
                                            }
                                            else
                                            {
                                                bProsao = false;
                                            }

                                            if (Param.VrednostParametra("SeqMemSize") != null)
                                            {
                                                iSeqMemSize = Int32.Parse(Param.VrednostParametra("SeqMemSize"));
                                            }
                                            else
                                            {
                                                bProsao = false;
                                            }

                                            if (Param.VrednostParametra("SeqListAddr") != null)
                                            {
                                                iSeqListAddr = Int32.Parse(Param.VrednostParametra("SeqListAddr"));
                                            }
                                            else
                                            {
                                                bProsao = false;
                                            }

                                            if (Param.VrednostParametra("SeqListCnt") != null)
                                            {
                                                iSeqListCnt = Int32.Parse(Param.VrednostParametra("SeqListCnt"));
                                            }
                                            else
                                            {
                                                bProsao = false;
                                            }

                                            if (Param.VrednostParametra("SeqListLoaded") != null)
                                            {
                                                iSeqListLoaded = Int32.Parse(Param.VrednostParametra("SeqListLoaded"));
                                            }
                                            else
                                            {
                                                bProsao = false;
                                            }

                                            // The two-argument VrednostParametra lookup supplies
                                            // the configuration name. Embedded NUL characters are
                                            // removed and the text trimmed before it is compared
                                            // exactly with listaImenaSekvencerskihKonfiguracija.
                                            // On a match, iSekvencerKonfiguracija becomes that
                                            // index; otherwise it keeps its previous value.
                                            // UcitajKonfiguracijuSekvencera is then called in both
                                            // cases.
                                            if (Param.VrednostParametra("Device type", "Sequencer") != null)
                                            {
                                                sSekvencerKonfiguracijaIme = Param.VrednostParametra("Device type", "Sequencer");
                                                if (sSekvencerKonfiguracijaIme.Contains("\0"))
                                                {
                                                    sSekvencerKonfiguracijaIme = sSekvencerKonfiguracijaIme.Replace("\0", "");
                                                }
                                                sSekvencerKonfiguracijaIme = sSekvencerKonfiguracijaIme.Trim();
                                                for(int iWhileCounter=0;iWhileCounter<listaImenaSekvencerskihKonfiguracija.Count;iWhileCounter++)
                                                {
                                                    if(sSekvencerKonfiguracijaIme==listaImenaSekvencerskihKonfiguracija[iWhileCounter])
                                                    {
                                                        iSekvencerKonfiguracija=iWhileCounter;
                                                        break;
                                                    }
                                                }
                                               
                                                UcitajKonfiguracijuSekvencera();
                                            }
                                            else
                                            {
                                                bProsao = false;
                                            }
                                        }


                                    }

                                }
                                else
                                {
                                    // Same flag-by-flag reporting as after the first read, but
                                    // without returning. VrednostRegistra is false, so the step
                                    // below sets bNoAnswer and this tile falls into the no-answer
                                    // branch.
                                    if (Param.bNoParameters)
                                    {
                                        MessageBox.Show(new Form() { TopMost = true }, sNoParameters, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                    if (Param.bComPortAlreadyUsed)
                                    {
                                        MessageBox.Show(new Form() { TopMost = true }, sComportAlreadyUsed, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                    if (Param.bCantOpenPort)
                                    {
                                        MessageBox.Show(new Form() { TopMost = true }, sCantOpenPort + SerijskaKom.comport.PortName, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                    if (Param.bCantOpenSocket)
                                    {
                                        MessageBox.Show(new Form() { TopMost = true }, sCantOpenSocket, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                    if (Param.bNoActiveEthernetInterface)
                                    {
                                        MessageBox.Show(new Form() { TopMost = true }, sNoActiveEthernetInterface, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                }
                                if (VrednostRegistra)
                                {
                                    // A true result from OtvoriKomunikaciju counts as no answer.
                                    // The OR keeps an earlier tile's failure even when this tile
                                    // connects.
                                    bNoAnswer= OtvoriKomunikaciju() || bNoAnswer;
                                }
                                else
                                {
                                    bNoAnswer = true;
                                }

                                if (!bNoAnswer)
                                {
                                    PromeniLabelu(loadfromdisplayform.labelStatus, sReadingCode);
                                    PromeniProgresbar(loadfromdisplayform.pbProgress, 0);


                                    int iProgresBarCount = 0;
                                    // The progress maximum matches the number of table reads on
                                    // this tile: five on the first tile (fonts, panels, pointers,
                                    // compiled lists, scheduler) and one on every other tile (font
                                    // table only).
                                    if (iHorizontalDisplay == 0 & iVerticalDisplay == 0)
                                    {
                                        PromeniProgresbarMaximum(loadfromdisplayform.pbProgress, 5);
                                    }
                                    else
                                    {
                                        PromeniProgresbarMaximum(loadfromdisplayform.pbProgress, 1);
                                    }
                                    if(iHorizontalDisplay==0 & iVerticalDisplay==0 && bDownloadLoging)
                                    {
                                        // The log file is created only on the first tile, and
                                        // FileMode.Create truncates any earlier download.txt
                                        // beside the executable. Later tiles append their own
                                        // section headers to the same stream.
                                        fsOcitavanje = new FileStream(Path.GetDirectoryName(Application.ExecutablePath) + "\\download.txt", FileMode.Create);
                                    }

                                    if(bDownloadLoging)
                                    {
                                        byte[] bNizPoruke = Encoding.ASCII.GetBytes("INTERNAL FLASH:" + Environment.NewLine);
                                        fsOcitavanje.Write(bNizPoruke,0,bNizPoruke.Length);
                                    }

                                    // The font table is one count byte followed by 16-byte
                                    // entries, hence the length 1 + iFontTableCount * 16. Like
                                    // every read helper here, an empty result is treated as no
                                    // answer.
                                    bNizInterneMemorijeFonts = OcitavanjeInterneMemorijeDispleja(1 + iFontTableCount * 16, iPacketSize, iFontTableAddr, "Font Table");

                                    if (bNizInterneMemorijeFonts.Length > 0)
                                    {
                                        iProgresBarCount++;
                                        PromeniProgresbar(loadfromdisplayform.pbProgress, iProgresBarCount);
                                        // Only the first tile reads the panel table, pointers,
                                        // compiled lists and scheduler. Other tiles go straight on
                                        // to the font and media stage with just their font table
                                        // read. The panel table is read with iBlockSize as the
                                        // packet size, while the other internal tables use
                                        // iPacketSize.
                                        if (iHorizontalDisplay == 0 & iVerticalDisplay == 0)
                                        {
                                            //INTERNAL FLASH
                                            bNizList_Panels = OcitavanjeInterneMemorijeDispleja(iListPanelsCount * 4, iBlockSize,iListPanelsAddr, "List Panels Table");
                                            if (bNizList_Panels.Length > 0)
                                            {
                                                iProgresBarCount++;
                                                PromeniProgresbar(loadfromdisplayform.pbProgress, iProgresBarCount);
                                                // One byte per pointer, iListPointersCount bytes in
                                                // all. After the tile loop, the bytes are read up to
                                                // the first 255, which ends the list of timeline
                                                // lists.
                                                bNizList_Pointers = OcitavanjeInterneMemorijeDispleja(iListPointersCount, iPacketSize, iListPointersAddr, "List Pointers Table");
                                                if (bNizList_Pointers.Length > 0)
                                                {
                                                    iProgresBarCount++;
                                                    PromeniProgresbar(loadfromdisplayform.pbProgress, iProgresBarCount);
                                                    bListCompiledDownload = OcitavanjeInterneMemorijeDispleja(iIntFlashSize, iPacketSize,iIntFlashAddr, "List Compiled");
                                                    if (bListCompiledDownload.Length > 0)
                                                    {
                                                        iProgresBarCount++;
                                                        PromeniProgresbar(loadfromdisplayform.pbProgress, iProgresBarCount);
                                                        // The scheduler table is one count byte followed by
                                                        // 8 bytes per timer, hence iListTimersCount * 8 + 1.
                                                        bNizSchedulerList = OcitavanjeInterneMemorijeDispleja(iListTimersCount * 8 + 1, iPacketSize,iListTimersAddr, "List Scheduler");
                                                        if (bNizSchedulerList.Length > 0)
                                                        {
                                                            iProgresBarCount++;
                                                            PromeniProgresbar(loadfromdisplayform.pbProgress, iProgresBarCount);

                                                            // TAJMERI: 8 bajtova po tajmeru, vreme u BCD formatu
                                                            ListScheduler.Clear();
                                                            // ListScheduler is rebuilt from scratch. The count
                                                            // comes from byte 0, and timer i starts at byte 1 +
                                                            // i * 8. Bytes 4 to 6 hold hour, minute and second;
                                                            // bytes 0 to 2 hold either repeat flags and a day
                                                            // code or a one-off date; byte 7 holds the list and
                                                            // method.
                                                            int iBrojTajmera = bNizSchedulerList[0];
                                                            for (int iForCounter = 0; iForCounter < iBrojTajmera; iForCounter++)
                                                            {
                                                                int iPocetakTajmera = 1 + iForCounter * 8;
                                                                Scheduler noviTajmer = new Scheduler();
                                                                // Each time byte is two decimal digits packed in one
                                                                // byte: the high nibble times 10 plus the low
                                                                // nibble. For example, 0x23 (35) gives 35 / 16 * 10
                                                                // + 35 % 16 = 20 + 3 = 23.
                                                                int iSat = bNizSchedulerList[iPocetakTajmera + 4] / 16 * 10 + bNizSchedulerList[iPocetakTajmera + 4] % 16;
                                                                int iMinut = bNizSchedulerList[iPocetakTajmera + 5] / 16 * 10 + bNizSchedulerList[iPocetakTajmera + 5] % 16;
                                                                int iSekund = bNizSchedulerList[iPocetakTajmera + 6] / 16 * 10 + bNizSchedulerList[iPocetakTajmera + 6] % 16;
                                                                // Repeating timers keep the placeholder date of 1
                                                                // January 2000, and only their time of day matters.
                                                                // A BCD hour above 23 or a minute above 59 makes
                                                                // this constructor throw.
                                                                DateTime vremeTajmera = new DateTime(2000, 1, 1, iSat, iMinut, iSekund);
                                                                // A timer repeats when bytes 0 and 1 are both 1.
                                                                // Byte 2 then selects the pattern: 0 every day, 255
                                                                // weekends, 254 workdays, and 101 to 107 Monday
                                                                // through Sunday.
                                                                bool bPonavljanje = bNizSchedulerList[iPocetakTajmera] == 1 & bNizSchedulerList[iPocetakTajmera + 1] == 1;
                                                                byte bDanTajmera = bNizSchedulerList[iPocetakTajmera + 2];
                                                                // Exactly one repeat flag is set per timer, chosen
                                                                // in this order. A repeating timer with any other
                                                                // day code falls through to the one-off date branch
                                                                // instead.
                                                                if (bPonavljanje && bDanTajmera == 0)
                                                                {
                                                                    noviTajmer.Everyday = true;
                                                                }
                                                                else if (bPonavljanje && bDanTajmera == 255)
                                                                {
                                                                    noviTajmer.Weekends = true;
                                                                }
                                                                else if (bPonavljanje && bDanTajmera == 254)
                                                                {
                                                                    noviTajmer.Workdays = true;
                                                                }
                                                                else if (bPonavljanje && bDanTajmera == 101)
                                                                {
                                                                    noviTajmer.Mondays = true;
                                                                }
                                                                else if (bPonavljanje && bDanTajmera == 102)
                                                                {
                                                                    noviTajmer.Tuesdays = true;
                                                                }
                                                                else if (bPonavljanje && bDanTajmera == 103)
                                                                {
                                                                    noviTajmer.Wednesdays = true;
                                                                }
                                                                else if (bPonavljanje && bDanTajmera == 104)
                                                                {
                                                                    noviTajmer.Thursdays = true;
                                                                }
                                                                else if (bPonavljanje && bDanTajmera == 105)
                                                                {
                                                                    noviTajmer.Fridays = true;
                                                                }
                                                                else if (bPonavljanje && bDanTajmera == 106)
                                                                {
                                                                    noviTajmer.Saturdays = true;
                                                                }
                                                                else if (bPonavljanje && bDanTajmera == 107)
                                                                {
                                                                    noviTajmer.Sundays = true;
                                                                }
                                                                else
                                                                {
                                                                    // One-off timers read bytes 0 to 2 as BCD day, month
                                                                    // and two-digit year after 2000. For example, 0x15
                                                                    // 0x06 0x24 gives the 15th of month 6 of 2024. A
                                                                    // zero day or month makes the DateTime constructor
                                                                    // throw.
                                                                    int iDan = bNizSchedulerList[iPocetakTajmera] / 16 * 10 + bNizSchedulerList[iPocetakTajmera] % 16;
                                                                    int iMesec = bNizSchedulerList[iPocetakTajmera + 1] / 16 * 10 + bNizSchedulerList[iPocetakTajmera + 1] % 16;
                                                                    int iGodina = bNizSchedulerList[iPocetakTajmera + 2] / 16 * 10 + bNizSchedulerList[iPocetakTajmera + 2] % 16;
                                                                    vremeTajmera = new DateTime(2000 + iGodina, iMesec, iDan, iSat, iMinut, iSekund);
                                                                }
                                                                // Date and Time get the same DateTime; the Scheduler
                                                                // object is left to use the date part of one and the
                                                                // time part of the other.
                                                                noviTajmer.Date = vremeTajmera;
                                                                noviTajmer.Time = vremeTajmera;
                                                                // The high bit of byte 7 selects the method and the
                                                                // low seven bits the list. For example, 0x03 gives
                                                                // Method 1 and List 3, while 0x83 (131) gives Method
                                                                // 0 and List 131 - 128 = 3.
                                                                if (bNizSchedulerList[iPocetakTajmera + 7] < 128)
                                                                {
                                                                    noviTajmer.Method = 1;
                                                                    noviTajmer.List = bNizSchedulerList[iPocetakTajmera + 7];
                                                                }
                                                                else
                                                                {
                                                                    noviTajmer.Method = 0;
                                                                    noviTajmer.List = bNizSchedulerList[iPocetakTajmera + 7] - 128;
                                                                }
                                                                // List 0 takes the caption of tabPage1. Any other
                                                                // list is named sListName followed by its one-based
                                                                // number, so List 2 becomes sListName + "3".
                                                                if (noviTajmer.List == 0)
                                                                {
                                                                    noviTajmer.Imeliste = tabPage1.Text;
                                                                }
                                                                else
                                                                {
                                                                    noviTajmer.Imeliste = sListName + (noviTajmer.List + 1).ToString();
                                                                }
                                                                ListScheduler.Add(noviTajmer);
                                                            }
                                                        
                                                            // Sequencer memory is read only on this first-tile
                                                            // path, after every regular table has been read, and
                                                            // only when the version and parameter checks above
                                                            // left bProsao true.
                                                            if (bSekvencerMod && bProsao)  //samo ako je sve ovo gore uspesno obavljeno, cita se i sekvencer
                                                            {
                                                                byte[] bScenesDownloaded = new byte[0];
                                                                byte[] bSeqMemDownloaded = new byte[0];
                                                                byte[] bSeqListDownloaded = new byte[0];

                                                                // The scene table holds iScenesCnt scenes of
                                                                // iBrojKanalaSekvencera bytes each, one byte per
                                                                // channel. The sequencer list holds two bytes per
                                                                // entry.
                                                                bScenesDownloaded = OcitavanjeInterneMemorijeDispleja(iScenesCnt * iBrojKanalaSekvencera, iPacketSize,iScenesAddr, "ScenesAddr");
                                                                if (bScenesDownloaded.Length > 0)
                                                                {

                                                                    bSeqMemDownloaded = OcitavanjeInterneMemorijeDispleja(iSeqMemSize, iPacketSize,iSeqMemAddr, "SeqMemAddr");
                                                                    if (bSeqMemDownloaded.Length > 0)
                                                                    {
                                                                        bSeqListDownloaded = OcitavanjeInterneMemorijeDispleja(iSeqListCnt * 2, iPacketSize,iSeqListAddr, "SeqListAddr");
                                                                        if (bSeqListDownloaded.Length > 0)
                                                                        {
                                                                            // Writes a plain-text dump of the three sequencer
                                                                            // regions beside the executable, overwriting the
                                                                            // previous one. Each region goes on its own line as
                                                                            // a label followed by comma-separated decimal byte
                                                                            // values.
                                                                            StreamWriter writer = new StreamWriter(Path.GetDirectoryName(Application.ExecutablePath) + "\\SEKVENCER OCITANO.txt");
                                                                            string textZaStampu = "SCENE: ";
                                                                            for (int iWhileCounter = 0; iWhileCounter < bScenesDownloaded.Length; iWhileCounter++)
                                                                            {
                                                                                textZaStampu += bScenesDownloaded[iWhileCounter].ToString();
                                                                                if (iWhileCounter <= bScenesDownloaded.Length - 1)
                                                                                    textZaStampu += ",";
                                                                            }
                                                                            writer.WriteLine(textZaStampu);

                                                                            textZaStampu = "MEMORIJA SEKVENCERA: ";
                                                                            for (int iWhileCounter = 0; iWhileCounter < bSeqMemDownloaded.Length; iWhileCounter++)
                                                                            {
                                                                                textZaStampu += bSeqMemDownloaded[iWhileCounter].ToString();
                                                                                if (iWhileCounter <= bSeqMemDownloaded.Length - 1)
                                                                                    textZaStampu += ",";
                                                                            }
                                                                            writer.WriteLine(textZaStampu);
                                                                            textZaStampu = "SEKVENCERSKE LISTE: ";
                                                                            for (int iWhileCounter = 0; iWhileCounter < bSeqListDownloaded.Length; iWhileCounter++)
                                                                            {
                                                                                textZaStampu += bSeqListDownloaded[iWhileCounter].ToString();
                                                                                if (iWhileCounter <= textZaStampu.Length - 1)
                                                                                    textZaStampu += ",";
                                                                            }
                                                                            writer.WriteLine(textZaStampu);
                                                                            writer.Close();

                                                                            // USPESNO OBAVLJEN DOWNLOAD MEMEORIJE SEKVENCER

                                                                            listaScene.Clear();

                                                                            // Splits the flat scene bytes into one array per
                                                                            // scene. For example, with 3 channels, scene 1 is
                                                                            // bytes 3 to 5 of bScenesDownloaded.
                                                                            for (int iForCounter = 0; iForCounter < iScenesCnt; iForCounter++)
                                                                            {
                                                                                byte[] bNizZaDodavanje=new byte[iBrojKanalaSekvencera];
                                                                                for (int iLocalCounter = 0; iLocalCounter < bNizZaDodavanje.Length; iLocalCounter++)
                                                                                {
                                                                                    bNizZaDodavanje[iLocalCounter] = bScenesDownloaded[iForCounter * iBrojKanalaSekvencera + iLocalCounter];
                                                                                }
                                                                                listaScene.Add(bNizZaDodavanje);
                                                                                
                                                                            }
                                                                            // Each list entry is a big-endian absolute address,
                                                                            // high byte first. For example, the bytes 0x80 0x20
                                                                            // give 32800.
                                                                            int[] iNizZaListuStartAdresaSekvencerskogPrograma = new int[iSeqListCnt];
                                                                            for (int iForCounter = 0; iForCounter < iSeqListCnt; iForCounter++)
                                                                            {
                                                                                iNizZaListuStartAdresaSekvencerskogPrograma[iForCounter] = bSeqListDownloaded[iForCounter * 2] * 256 + bSeqListDownloaded[iForCounter * 2 + 1];
                                                                            }
                                                                            // NAPRAVI LISTU PODPROGRAMA
                                                                            List<List<SekvencerPodprogramParametri>> listaPodprogramaZaParce = new List<List<SekvencerPodprogramParametri>>();  // U OVOJ LISTI SU INFO O TOME KOJA KOMANDA POSTOJI U PODPROGRAMU, N
                                                                            // iMemoryStart ends up as the offset just past the
                                                                            // last list's Goto. The subroutine bodies are taken
                                                                            // to begin at that offset.
                                                                            int iBrojacListe = 0;
                                                                            int iMemoryStart = 0;
                                                                            // Stops at the first zero start address or at the
                                                                            // end of the table, so one list is built for each
                                                                            // leading non-zero entry.
                                                                            while (iBrojacListe < iNizZaListuStartAdresaSekvencerskogPrograma.Length && iNizZaListuStartAdresaSekvencerskogPrograma[iBrojacListe] > 0)
                                                                            {
                                                                                // Converts the absolute address into an offset
                                                                                // within bSeqMemDownloaded. For example, with
                                                                                // iSeqMemAddr 32768, the address 32800 becomes
                                                                                // offset 32.
                                                                                int iMemIndeks = iNizZaListuStartAdresaSekvencerskogPrograma[iBrojacListe] - iSeqMemAddr;
                                                                                List<SekvencerPodprogramParametri> parametriZaPodprogram = new List<SekvencerPodprogramParametri>();
                                                                                List<Byte> listaParametraKojisuMenjaniByte = new List<byte>();
                                                                                List<Byte> listaVrednostiParametraKojisuMenjaniByte = new List<byte>();
                                                                                // Walks one list's byte code until its Goto.
                                                                                // SetParameter and Call take 3 bytes each and
                                                                                // EndOfSequence takes 1.
                                                                                while (bSeqMemDownloaded[iMemIndeks] != bCommandGoto)
                                                                                {
                                                                                    // Parameter number and value pairs are only
                                                                                    // collected here. They are attached to the next
                                                                                    // Call, so a SetParameter after the last Call of a
                                                                                    // list is dropped when the list ends.
                                                                                    if (bSeqMemDownloaded[iMemIndeks] == bCommandSetParameter)
                                                                                    {
                                                                                        listaParametraKojisuMenjaniByte.Add(bSeqMemDownloaded[iMemIndeks + 1]);
                                                                                        listaVrednostiParametraKojisuMenjaniByte.Add(bSeqMemDownloaded[iMemIndeks + 2]);
                                                                                        iMemIndeks += 3;
                                                                                    }
                                                                                    else if (bSeqMemDownloaded[iMemIndeks] == bCommandCall)
                                                                                    {
                                                                                        // Each Call becomes one record. All 256 parameter
                                                                                        // slots start at -1 to mean "not set", and then the
                                                                                        // collected pairs are written in order, so a
                                                                                        // repeated parameter number keeps its last value.
                                                                                        // The target is the big-endian address in the next
                                                                                        // two bytes. For example, SetParameter 2, 10
                                                                                        // followed by Call 0x12 0x34 gives Parametri[2] = 10
                                                                                        // and Memorijskalokacija = 4660.
                                                                                        SekvencerPodprogramParametri podprogram = new SekvencerPodprogramParametri();
                                                                                        podprogram.Parametri = new int[256];
                                                                                        for (int iForCounter = 0; iForCounter < podprogram.Parametri.Length; iForCounter++) podprogram.Parametri[iForCounter] = -1;
                                                                                        //parametri
                                                                                        for (int iForCounter = 0; iForCounter < listaParametraKojisuMenjaniByte.Count; iForCounter++)
                                                                                        {
                                                                                            podprogram.Parametri[listaParametraKojisuMenjaniByte[iForCounter]] = listaVrednostiParametraKojisuMenjaniByte[iForCounter];
                                                                                        }
                                                                                        podprogram.Memorijskalokacija = bSeqMemDownloaded[iMemIndeks + 1] * 256 + bSeqMemDownloaded[iMemIndeks + 2];
                                                                                        parametriZaPodprogram.Add(podprogram);
                                                                                        // Fresh lists make each Call carry only the
                                                                                        // SetParameter commands issued since the previous
                                                                                        // Call.
                                                                                        listaParametraKojisuMenjaniByte = new List<byte>();
                                                                                        listaVrednostiParametraKojisuMenjaniByte = new List<byte>();
                                                                                        iMemIndeks += 3;
                                                                                    }
                                                                                    else if (bSeqMemDownloaded[iMemIndeks] == bCommandEndOfSequence)
                                                                                    {
                                                                                        // EndOfSequence has no operands and is passed over
                                                                                        // inside a list.
                                                                                        iMemIndeks += 1;
                                                                                    }
                                                                                }
                                                                                //cim naidjem goto zavrsio sam jednu listu
                                                                                if (bSeqMemDownloaded[iMemIndeks] == bCommandGoto)
                                                                                {
                                                                                    // A list is complete at its Goto. The Goto's opcode
                                                                                    // and its two address bytes are skipped, so the next
                                                                                    // offset is where the following list or the
                                                                                    // subroutine area starts.
                                                                                    listaPodprogramaZaParce.Add(parametriZaPodprogram);
                                                                                    iMemIndeks += 3;
                                                                                }
                                                                                iBrojacListe++;
                                                                                iMemoryStart = iMemIndeks;
                                                                            }

                                                                            // Searches from the subroutine area for the ASCII
                                                                            // bytes E, N, D. Without that marker, the loop ends
                                                                            // at Length - 2, and all bytes before that position
                                                                            // are taken as program.
                                                                            int iKrajPrograma = iMemoryStart;
                                                                            for (; iKrajPrograma <= bSeqMemDownloaded.Length - 3; iKrajPrograma++)      //PRESKOCI SVE DO "END"
                                                                            {
                                                                                if (bSeqMemDownloaded[iKrajPrograma] == 'E' && bSeqMemDownloaded[iKrajPrograma + 1] == 'N' && bSeqMemDownloaded[iKrajPrograma + 2] == 'D')
                                                                                {
                                                                                    break;
                                                                                }
                                                                            }

                                                                            // Copies the subroutine area without the marker.
                                                                            // Offsets inside bNizCioPrograma are relative to
                                                                            // iMemoryStart, and the address calculations below
                                                                            // add it back.
                                                                            byte[] bNizCioPrograma = new byte[iKrajPrograma - iMemoryStart];
                                                                            for (int iLocalCounter = iMemoryStart; iLocalCounter < iKrajPrograma; iLocalCounter++)
                                                                            {
                                                                                bNizCioPrograma[iLocalCounter - iMemoryStart] = bSeqMemDownloaded[iLocalCounter];
                                                                            }

                                                                            List<int> listaMemorijskihIndeksaPodprograma = new List<int>();  //MORA ONAJ PRVI STAND ALONE GOTO
                                                                            // The first subroutine starts at the beginning of
                                                                            // the area. Each later start is added when a GoBack
                                                                            // command is met, so list index k matches subroutine
                                                                            // k in listaPodprogrami.
                                                                            listaMemorijskihIndeksaPodprograma.Add(iSeqMemAddr + iMemoryStart);

                                                                            //++ PREBROJI KOMANDE NA OSNOVU GORNJE LISTE 
                                                                            for (int iForCounter = 0; iForCounter < bNizCioPrograma.Length; iForCounter++)
                                                                            {
                                                                                // listaVrednostiKomandi holds the command byte
                                                                                // values and listaKomandi the matching names at the
                                                                                // same index. The for loop's own increment consumes
                                                                                // the opcode byte, and each branch adds that
                                                                                // command's operand count. A byte that matches no
                                                                                // command is stepped over one byte at a time.
                                                                                for (int iLocalCounter = 0; iLocalCounter < listaVrednostiKomandi.Count; iLocalCounter++)
                                                                                {
                                                                                    if (bNizCioPrograma[iForCounter] == listaVrednostiKomandi[iLocalCounter])
                                                                                    {
                                                                                        // SetChannel, Goto, Call, SetTimer, SetParameter,
                                                                                        // SetTimer100ms, SetFadeIn and SetFadeOut take 2
                                                                                        // operand bytes each, so together with the opcode
                                                                                        // each occupies 3 bytes.
                                                                                        if (listaKomandi[iLocalCounter] == sCommandSetChannel)
                                                                                        {
                                                                                            iForCounter += 2;
                                                                                            break;
                                                                                        }
                                                                                        else if (listaKomandi[iLocalCounter] == sCommandEndOfSequence)
                                                                                        {
                                                                                            break;
                                                                                        }
                                                                                        else if (listaKomandi[iLocalCounter] == sCommandGoBack)
                                                                                        {
                                                                                            // GoBack ends the current subroutine, and the byte
                                                                                            // after it begins the next one, recorded as an
                                                                                            // absolute address. When GoBack is the last byte of
                                                                                            // the area, no new start is added.
                                                                                            if (iForCounter >= bNizCioPrograma.Length - 1)
                                                                                            {
                                                                                                break;
                                                                                            }
                                                                                            listaMemorijskihIndeksaPodprograma.Add(iSeqMemAddr + iMemoryStart + iForCounter + 1);
                                                                                            break;
                                                                                        }
                                                                                        else if (listaKomandi[iLocalCounter] == sCommandFadeInAll)
                                                                                        {
                                                                                            // FadeInAll and SetSequencerPeriod take a single
                                                                                            // operand byte.
                                                                                            iForCounter += 1;
                                                                                            break;
                                                                                        }
                                                                                        else if (listaKomandi[iLocalCounter] == sCommandGoto)
                                                                                        {
                                                                                            iForCounter += 2;
                                                                                            break;
                                                                                        }
                                                                                        else if (listaKomandi[iLocalCounter] == sCommandIfTimer1Sec)
                                                                                        {
                                                                                            // IfTimer1Sec, RollChannels, SetScene, FadeInRange,
                                                                                            // IfTimer100ms and DecVariableAndJumpIfNotZero take
                                                                                            // 3 operand bytes; FadeScene, FadeInScene and
                                                                                            // FadeOutScene take 4; Shift3Channels and
                                                                                            // CheckChannelValueAndJumpIfNotInRange take 5.
                                                                                            iForCounter += 3;
                                                                                            break;
                                                                                        }
                                                                                        else if (listaKomandi[iLocalCounter] == sCommandCall)
                                                                                        {
                                                                                            iForCounter += 2;
                                                                                            break;
                                                                                        }
                                                                                        else if (listaKomandi[iLocalCounter] == sCommandRollChannels)
                                                                                        {
                                                                                            iForCounter += 3;
                                                                                            break;
                                                                                        }
                                                                                        else if (listaKomandi[iLocalCounter] == sCommandMoveChannels)
                                                                                        {
                                                                                            // MoveChannels has no fixed length. Its operand
                                                                                            // count is taken from the text definition of the
                                                                                            // subroutine currently being scanned, the entry at
                                                                                            // index listaMemorijskihIndeksaPodprograma.Count - 1
                                                                                            // of listaPodprogrami. listaPodprogrami must
                                                                                            // therefore hold at least as many subroutines as
                                                                                            // have been found so far.
                                                                                            int iBrojac = 0;
                                                                                            for (int iWhileCounter = 0; iWhileCounter < listaPodprogrami[listaMemorijskihIndeksaPodprograma.Count - 1].Komande.Count; iWhileCounter++)
                                                                                            {
                                                                                                string sKomandaSekvencera = listaPodprogrami[listaMemorijskihIndeksaPodprograma.Count - 1].Komande[iWhileCounter];
                                                                                                string sTekstKomande = "";
                                                                                                string sParametriMove = "";
                                                                                                // Each definition line is split at its first comma
                                                                                                // into the command text and its parameters. The text
                                                                                                // is compared without surrounding spaces and without
                                                                                                // regard to case.
                                                                                                if (sKomandaSekvencera.Contains(","))
                                                                                                {
                                                                                                    sTekstKomande = sKomandaSekvencera.Substring(0, sKomandaSekvencera.IndexOf(","));
                                                                                                    sParametriMove = sKomandaSekvencera.Substring(sKomandaSekvencera.IndexOf(",") + 1);
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    sTekstKomande = sKomandaSekvencera;
                                                                                                }
                                                                                                char[] ostaleKaraktere = new char[] { ' ' };
                                                                                                sTekstKomande = sTekstKomande.TrimStart(ostaleKaraktere);
                                                                                                sTekstKomande = sTekstKomande.TrimEnd(ostaleKaraktere);
                                                                                                if (sTekstKomande.ToUpper() == sCommandMoveChannels.ToUpper())
                                                                                                {
                                                                                                    int iForCounterFlag = 0;
                                                                                                    // Counts every comma-separated parameter that parses
                                                                                                    // as a byte. For example, the parameters " 1, 2, 3"
                                                                                                    // count 1 and 2 inside the loop and then 3 from the
                                                                                                    // remainder, giving 3. Only the first matching line
                                                                                                    // is used, because of the break at the end of this
                                                                                                    // block.
                                                                                                    while (sParametriMove.Contains(","))
                                                                                                    {
                                                                                                        string sVrednost = sParametriMove.Substring(0, sParametriMove.IndexOf(","));
                                                                                                        sVrednost = sVrednost.TrimStart(ostaleKaraktere);
                                                                                                        sVrednost = sVrednost.TrimEnd(ostaleKaraktere);
                                                                                                        byte bOutNumber = 0;
                                                                                                        bool result = Byte.TryParse(sVrednost, out bOutNumber);
                                                                                                        if (result)
                                                                                                        {
                                                                                                            iBrojac++;
                                                                                                        }
                                                                                                        sParametriMove = sParametriMove.Substring(sParametriMove.IndexOf(",") + 1);
                                                                                                        iForCounterFlag++;

                                                                                                    }
                                                                                                    // An empty remainder after the last comma, or a
                                                                                                    // remainder that is not a byte, ends the search
                                                                                                    // without counting it.
                                                                                                    if (sParametriMove.Length <= 0) break;
                                                                                                    sParametriMove = sParametriMove.TrimStart(ostaleKaraktere);
                                                                                                    sParametriMove = sParametriMove.TrimEnd(ostaleKaraktere);
                                                                                                    byte bOutNumber1 = 0;
                                                                                                    bool result1 = Byte.TryParse(sParametriMove, out bOutNumber1);
                                                                                                    if (!result1) break; //SAV STRING IZA MORA PRAZAN
                                                                                                    else iBrojac++;
                                                                                                    break;

                                                                                                }

                                                                                            }
                                                                                            // Skips the counted number of operand bytes, in
                                                                                            // addition to the opcode byte consumed by the loop.
                                                                                            iForCounter += iBrojac;
                                                                                            break;
                                                                                        }
                                                                                        else if (listaKomandi[iLocalCounter] == sCommandSetScene)
                                                                                        {
                                                                                            iForCounter += 3;
                                                                                            break;
                                                                                        }
                                                                                        else if (listaKomandi[iLocalCounter] == sCommandFadeInRange)
                                                                                        {
                                                                                            iForCounter += 3;
                                                                                            break;
                                                                                        }
                                                                                        else if (listaKomandi[iLocalCounter] == sCommandFadeScene)
                                                                                        {
                                                                                            iForCounter += 4;
                                                                                            break;
                                                                                        }
                                                                                        else if (listaKomandi[iLocalCounter] == sCommandShift3Channels)
                                                                                        {
                                                                                            iForCounter += 5;
                                                                                            break;
                                                                                        }
                                                                                        else if (listaKomandi[iLocalCounter] == sCommandFadeInScene)
                                                                                        {
                                                                                            iForCounter += 4;
                                                                                            break;
                                                                                        }
                                                                                        else if (listaKomandi[iLocalCounter] == sCommandFadeOutScene)
                                                                                        {
                                                                                            iForCounter += 4;
                                                                                            break;
                                                                                        }
                                                                                        else if (listaKomandi[iLocalCounter] == sCommandSetSequencerPeriod)
                                                                                        {
                                                                                            iForCounter += 1;
                                                                                            break;
                                                                                        }
                                                                                        else if (listaKomandi[iLocalCounter] == sCommandSetTimer)
                                                                                        {
                                                                                            iForCounter += 2;
                                                                                            break;
                                                                                        }
                                                                                        else if (listaKomandi[iLocalCounter] == sCommandSetParameter)
                                                                                        {
                                                                                            iForCounter += 2;
                                                                                            break;
                                                                                        }
                                                                                        else if (listaKomandi[iLocalCounter] == sCommandSetTimer100ms)
                                                                                        {
                                                                                            iForCounter += 2;
                                                                                            break;
                                                                                        }
                                                                                        else if (listaKomandi[iLocalCounter] == sCommandIfTimer100ms)
                                                                                        {
                                                                                            iForCounter += 3;
                                                                                            break;
                                                                                        }
                                                                                        else if (listaKomandi[iLocalCounter] == sCommandCheckChannelValueAndJumpIfNotInRange)
                                                                                        {
                                                                                            iForCounter += 5;
                                                                                            break;
                                                                                        }
                                                                                        else if (listaKomandi[iLocalCounter] == sCommandDecVariableAndJumpIfNotZero)
                                                                                        {
                                                                                            iForCounter += 3;
                                                                                            break;
                                                                                        }
                                                                                        else if (listaKomandi[iLocalCounter] == sCommandSetFadeIn)
                                                                                        {
                                                                                            iForCounter += 2;
                                                                                            break;
                                                                                        }
                                                                                        else if (listaKomandi[iLocalCounter] == sCommandSetFadeOut)
                                                                                        {
                                                                                            iForCounter += 2;
                                                                                            break;
                                                                                        }

                                                                                    }
                                                                                }
                                                                            }

                                                                            // RIPUJ LISTE
                                                                            iBrojacListi = 0;
                                                                            // Tab titles are "Main List" for list 0 and "List n"
                                                                            // with a one-based n for the others, so the third
                                                                            // list is titled "List 3".
                                                                            string[] sListeZaUnos=new string[listaPodprogramaZaParce.Count];
                                                                            for (int iForCounter = 0; iForCounter < listaPodprogramaZaParce.Count; iForCounter++)
                                                                            {
                                                                                if (iForCounter != 0)
                                                                                {
                                                                                    sListeZaUnos[iForCounter] = "List " + (iForCounter + 1).ToString();
                                                                                }
                                                                                else
                                                                                {
                                                                                    sListeZaUnos[iForCounter] = "Main List";
                                                                                }
                                                                            }

                                                                            for (int iForCounter = 0; iForCounter < listaPodprogramaZaParce.Count; iForCounter++)
                                                                            {
                                                                                // The first list reuses the sequencer control's
                                                                                // existing first tab, and every further list gets a
                                                                                // new tab built here. Each new tab gets a
                                                                                // FlowLayoutPanel as its only control, because the
                                                                                // code below reads Controls[0] of each tab as that
                                                                                // panel.
                                                                                if (iForCounter != 0)
                                                                                {
                                                                                    iBrojacListi++;
                                                                                    TabPage novataSekvencerskaLista = new TabPage("List");
                                                                                    novataSekvencerskaLista.BackColor = Color.Transparent;
                                                                                    novataSekvencerskaLista.AllowDrop = true;
                                                                                    novataSekvencerskaLista.Location = new Point(4, 22);
                                                                                    novataSekvencerskaLista.Name = "tb" + iBrojacListi.ToString();
                                                                                    novataSekvencerskaLista.Padding = new System.Windows.Forms.Padding(3);
                                                                                    novataSekvencerskaLista.Size = new Size(973, 157);
                                                                                    novataSekvencerskaLista.TabIndex = 0;
                                                                                    novataSekvencerskaLista.Text = "List" + (iBrojacListi + 1).ToString();
                                                                                    novataSekvencerskaLista.UseVisualStyleBackColor = true;
                                                                                    // The tab's caption ends up as the title from
                                                                                    // sListeZaUnos.
                                                                                    novataSekvencerskaLista.Text = sListeZaUnos[iForCounter];

                                                                                    // The flow panel fills the tab and scrolls
                                                                                    // horizontally without wrapping. It accepts drops
                                                                                    // through the same panelDestinationSignal handlers
                                                                                    // as the designer-made panels.
                                                                                    FlowLayoutPanel displaySignalSekvencerskoGovorno = new FlowLayoutPanel();
                                                                                    displaySignalSekvencerskoGovorno.BackColor = Color.Transparent;
                                                                                    displaySignalSekvencerskoGovorno.AllowDrop = true;
                                                                                    displaySignalSekvencerskoGovorno.AutoScroll = true;
                                                                                    displaySignalSekvencerskoGovorno.AutoSize = false;
                                                                                    displaySignalSekvencerskoGovorno.Dock = DockStyle.Fill;
                                                                                    displaySignalSekvencerskoGovorno.Location = new Point(3, 3);
                                                                                    displaySignalSekvencerskoGovorno.Name = "flp" + iBrojacListi.ToString();
                                                                                    displaySignalSekvencerskoGovorno.Size = new Size(967, 151);
                                                                                    displaySignalSekvencerskoGovorno.WrapContents = false;
                                                                                    displaySignalSekvencerskoGovorno.MouseDown += new MouseEventHandler(panelDestinationSignal_MouseDown);
                                                                                    displaySignalSekvencerskoGovorno.DragDrop += new DragEventHandler(panelDestinationSignal_DragDrop);
                                                                                    displaySignalSekvencerskoGovorno.DragEnter += new DragEventHandler(panelDestinationSignal_DragEnter);
                                                                                    novataSekvencerskaLista.Controls.Add(displaySignalSekvencerskoGovorno);

                                                                                    tabControlSekvencer.TabPages.Add(novataSekvencerskaLista);
                                                                                }
                                                                                else
                                                                                {
                                                                                    // The existing first tab is only renamed. Its first
                                                                                    // control must already be a FlowLayoutPanel, because
                                                                                    // it is cast as one below.
                                                                                    tabControlSekvencer.TabPages[0].Text = sListeZaUnos[0];
                                                                                }
                                                                                List<DisplejObjekat> sekvencerskiPodprogramiZaListu = new List<DisplejObjekat>();
                                                                                for (int iLocalCounter = 0; iLocalCounter < listaPodprogramaZaParce[iForCounter].Count; iLocalCounter++)  // IDE PO PODPROGRAMIMA U LISTI
                                                                                {
                                                                                    // Each Call is matched to a subroutine by comparing
                                                                                    // its target address with the recorded start
                                                                                    // addresses. The matching index is stored in
                                                                                    // Podprogram and used to look up the name, parameter
                                                                                    // captions and duration formula in listaPodprogrami.
                                                                                    // A Call whose address matches no recorded start
                                                                                    // produces no object.
                                                                                    for (int iForCounter1 = 0; iForCounter1 < listaMemorijskihIndeksaPodprograma.Count; iForCounter1++)
                                                                                    {
                                                                                        if (listaPodprogramaZaParce[iForCounter][iLocalCounter].Memorijskalokacija == listaMemorijskihIndeksaPodprograma[iForCounter1])
                                                                                        {
                                                                                            listaPodprogramaZaParce[iForCounter][iLocalCounter].Podprogram = iForCounter1;
                                                                                            DisplejObjekat novaSekvencerskaPodloga = new DisplejObjekat();
                                                                                            novaSekvencerskaPodloga.TipElementa = "SekvencerEfekat";



                                                                                            String sNazivPodprograma = "";
                                                                                            String sTrajanjePodprograma = "0 s";
                                                                                            // When a parameter caption of the matched subroutine
                                                                                            // is "Duration", that parameter slot's value is
                                                                                            // shown in seconds. The slot holds -1 when no
                                                                                            // SetParameter set it before the Call.
                                                                                            for (int iForCounter2 = 0; iForCounter1 < listaPodprogrami.Count && iForCounter2 < listaPodprogrami[iForCounter1].ParametarTekstovi.Length; iForCounter2++)
                                                                                            {
                                                                                                if (listaPodprogrami[iForCounter1].ParametarTekstovi[iForCounter2] == "Duration")
                                                                                                {
                                                                                                    sTrajanjePodprograma = listaPodprogramaZaParce[iForCounter][iLocalCounter].Parametri[iForCounter2].ToString() + " s";
                                                                                                }
                                                                                            }
                                                                                            // A duration formula overrides the "Duration" text.
                                                                                            // Parameter placeholders are replaced by their
                                                                                            // values, and the formula is evaluated by
                                                                                            // Matematika.
                                                                                            if (iForCounter1 < listaPodprogrami.Count && listaPodprogrami[iForCounter1].FormulaZaTrajanje != null)  // UKOLIKO POSTOJI FORMULA.. REKURZIVNOM VEZOM PRORACUNAVA TRAJANJE
                                                                                            {
                                                                                                string sZaFormulu = listaPodprogrami[iForCounter1].FormulaZaTrajanje;
                                                                                                // Replacement runs from the highest parameter number
                                                                                                // down, so that, for example, P12 is replaced before
                                                                                                // P1 and the "P1" inside "P12" is never substituted
                                                                                                // first.
                                                                                                for (int iForCounter2 = iMaksimalniBrojParametaraSekvencera - 1; iForCounter2 >= 0; iForCounter2--)
                                                                                                {
                                                                                                    if (sZaFormulu.Contains("P" + iForCounter2.ToString()))
                                                                                                    {
                                                                                                        sZaFormulu = sZaFormulu.Replace("P" + iForCounter2.ToString(), listaPodprogramaZaParce[iForCounter][iLocalCounter].Parametri[iForCounter2].ToString());
                                                                                                    }
                                                                                                }
                                                                                                // The evaluated formula counts sequencer periods,
                                                                                                // and iSequencerPeriod is in milliseconds. For
                                                                                                // example, a result of 100 with a period of 50 ms
                                                                                                // gives 100 * 0.05 = 5 s.
                                                                                                sTrajanjePodprograma = (Matematika(sZaFormulu) * (iSequencerPeriod / 1000.0)).ToString() + " s";

                                                                                            }

                                                                                            bool bPodprogramPostoji = false;
                                                                                            // Only subroutine indices that exist in
                                                                                            // listaPodprogrami produce an object; a recorded
                                                                                            // start beyond that count is left without a visual
                                                                                            // object.
                                                                                            if (iForCounter1 < listaPodprogrami.Count)
                                                                                            {
                                                                                                bPodprogramPostoji = true;
                                                                                                sNazivPodprograma = listaPodprogrami[iForCounter1].Ime;
                                                                                            }
                                                                                            novaSekvencerskaPodloga.Sep = listaPodprogramaZaParce[iForCounter][iLocalCounter];

                                                                                            if (bPodprogramPostoji)
                                                                                            {
                                                                                                bNovi = false;
                                                                                                // iKrajPrograma is no longer needed as an offset
                                                                                                // here, so it serves as a counter that gives each
                                                                                                // new object a distinct name.
                                                                                                iKrajPrograma++;
                                                                                                novaSekvencerskaPodloga.Name = "Objekat" + iKrajPrograma.ToString();
                                                                                                novaSekvencerskaPodloga.AllowDrop = true;
                                                                                                // The same click, double-click and move handlers are
                                                                                                // attached to the object and to each of its inner
                                                                                                // parts, so a click anywhere on the object reaches
                                                                                                // the same handler.
                                                                                                novaSekvencerskaPodloga.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
                                                                                                novaSekvencerskaPodloga.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
                                                                                                novaSekvencerskaPodloga.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
                                                                                                novaSekvencerskaPodloga.form1 = this;
                                                            
                                                                                                novaSekvencerskaPodloga.Slika.MouseClick += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseClick);
                                                                                                novaSekvencerskaPodloga.Ime.MouseClick += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseClick);
                                                                                                novaSekvencerskaPodloga.Trajanje.MouseClick += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseClick);
                                                                                                novaSekvencerskaPodloga.panelPodloga.MouseClick += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseClick);
                                                            
                                                                                                novaSekvencerskaPodloga.Slika.MouseMove += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseMove);
                                                                                                novaSekvencerskaPodloga.Ime.MouseMove += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseMove);
                                                                                                novaSekvencerskaPodloga.Trajanje.MouseMove += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseMove);
                                                                                                novaSekvencerskaPodloga.panelPodloga.MouseMove += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseMove);
                                                            
                                                                                                novaSekvencerskaPodloga.Slika.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseDoubleClick);
                                                                                                novaSekvencerskaPodloga.Ime.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseDoubleClick);
                                                                                                novaSekvencerskaPodloga.Trajanje.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseDoubleClick);
                                                                                                novaSekvencerskaPodloga.panelPodloga.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(displejobjekat_MouseDoubleClick);
                                                            
                                                                                                // The context menu and the drag-drop handlers match
                                                                                                // those of objects created elsewhere in the editor.
                                                                                                novaSekvencerskaPodloga.ContextMenuStrip = cmsDO;
                                                                                                novaSekvencerskaPodloga.DragEnter += new DragEventHandler(displejobjekat_DragEnter);
                                                                                                novaSekvencerskaPodloga.DragDrop += new DragEventHandler(displejobjekat_DragDrop);
                                                            
                                                                                                novaSekvencerskaPodloga.Ime.Text = sNazivPodprograma;
                                                                                                novaSekvencerskaPodloga.Trajanje.Text = sTrajanjePodprograma;

                                                                                                // Sequencer objects always show the first image of
                                                                                                // their IListTipMedija list as the media type icon.
                                                                                                novaSekvencerskaPodloga.pbTipMedija.BackgroundImage = novaSekvencerskaPodloga.IListTipMedija.Images[0];
                                                                                                sekvencerskiPodprogramiZaListu.Add(novaSekvencerskaPodloga);
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                                FlowLayoutPanel pnlZaDodavanjeUListuSekvencerskih;
                                                                                // Reads the tab's first control as the flow panel,
                                                                                // either the one added above or the designer's panel
                                                                                // on tab 0, and adds all objects to it in one
                                                                                // AddRange call, in Call order.
                                                                                pnlZaDodavanjeUListuSekvencerskih = (FlowLayoutPanel)tabControlSekvencer.TabPages[iForCounter].Controls[0];
                                                                                DisplejObjekat[] nizSekvencerskihPodprograma;
                                                                                nizSekvencerskihPodprograma = new DisplejObjekat[sekvencerskiPodprogramiZaListu.Count];
                                                                                for (int iLocalCounter = 0; iLocalCounter < nizSekvencerskihPodprograma.Length; iLocalCounter++)
                                                                                {
                                                                                    nizSekvencerskihPodprograma[iLocalCounter] = sekvencerskiPodprogramiZaListu[iLocalCounter];
                                                                                }
                                                                                pnlZaDodavanjeUListuSekvencerskih.Controls.AddRange(nizSekvencerskihPodprograma);
                                                                                // Only the main list's objects get labels on the
                                                                                // time line.
                                                                                if (iForCounter == 0)
                                                                                {
                                                                                    for (int iLocalCounter = 0; iLocalCounter < nizSekvencerskihPodprograma.Length; iLocalCounter++)
                                                                                    {
                                                                                        UbaciLabeluNaVremenskuLiniju(nizSekvencerskihPodprograma[iLocalCounter]);
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            // ZatvoriKomunikacijuLoadFromDisplay is called
                                                                            // before each error box. The break leaves only the
                                                                            // vertical tile loop; later tiles find bNoAnswer set
                                                                            // and take the no-answer branch.
                                                                            ZatvoriKomunikacijuLoadFromDisplay();
                                                                            bNoAnswer = true;
                                                                            MessageBox.Show(new Form() { TopMost = true }, sNoAnswerFromDisplay, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                                            break;
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        // This is the only failure branch that also closes
                                                                        // the log stream before reporting no answer.
                                                                        ZatvoriKomunikacijuLoadFromDisplay();
                                                                        if (bDownloadLoging)
                                                                        {
                                                                            fsOcitavanje.Close();
                                                                        }
                                                                        bNoAnswer = true;
                                                                        MessageBox.Show(new Form() { TopMost = true }, sNoAnswerFromDisplay, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                                        break;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    ZatvoriKomunikacijuLoadFromDisplay();
                                                                    bNoAnswer = true;
                                                                    MessageBox.Show(new Form() { TopMost = true }, sNoAnswerFromDisplay, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            ZatvoriKomunikacijuLoadFromDisplay();
                                                            bNoAnswer = true;
                                                            MessageBox.Show(new Form() { TopMost = true }, sNoAnswerFromDisplay, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                            break;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        ZatvoriKomunikacijuLoadFromDisplay();
                                                        bNoAnswer = true;
                                                        MessageBox.Show(new Form() { TopMost = true }, sNoAnswerFromDisplay, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                        break;
                                                    }
                                                }
                                                else
                                                {
                                                    ZatvoriKomunikacijuLoadFromDisplay();
                                                    bNoAnswer = true;
                                                    MessageBox.Show(new Form() { TopMost = true }, sNoAnswerFromDisplay, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                    break;
                                                }
                                            }
                                            else
                                            {
                                                ZatvoriKomunikacijuLoadFromDisplay();
                                                bNoAnswer = true;
                                                MessageBox.Show(new Form() { TopMost = true }, sNoAnswerFromDisplay, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                break;
                                            }
                                        }
                                        // Fonts and media are read only when every internal-memory
                                        // read on this tile succeeded.
                                        if (!bNoAnswer)
                                        {
                                            PromeniLabelu(loadfromdisplayform.labelStatus, sReadingFonts);
                                            PromeniProgresbar(loadfromdisplayform.pbProgress, 0);

                                            iProgresBarCount = 0;

                                            // Separates this tile's external-memory entries in
                                            // download.txt from its internal-memory entries.
                                            // fsOcitavanje must already be open, which the first
                                            // tile takes care of.
                                            if(bDownloadLoging)
                                            {
                                                byte[] bNizPoruke=Encoding.ASCII.GetBytes(Environment.NewLine + "EXTERNAL FLASH:" + Environment.NewLine);
                                                fsOcitavanje.Write(bNizPoruke, 0, bNizPoruke.Length);

                                            }

                                            // Only the first tile's font table is parsed, so fonts
                                            // come from one device only. The count in byte 0 sets
                                            // the progress maximum.
                                            if (iHorizontalDisplay == 0 & iVerticalDisplay == 0)
                                            {
                                                int iBrojacFontova = bNizInterneMemorijeFonts[0];
                                                PromeniProgresbarMaximum(loadfromdisplayform.pbProgress, iBrojacFontova);

                                                for (int iForCounter = 0; iForCounter < iBrojacFontova; iForCounter++)  // liste da imaju na istim indeksima sve
                                                {
                                                    // Each 16-byte entry holds the name in bytes 0 to 7,
                                                    // then big-endian pairs for the checksum (10 and
                                                    // 11), start block (12 and 13) and length (14 and
                                                    // 15). For example, length bytes 0x01 0x2C give 300.
                                                    byte[] bNiziz = IskopirajIzNiza(bNizInterneMemorijeFonts, 1 + iForCounter * 16, 16);
                                                    // NUL padding is removed from the 8-byte name, so
                                                    // short names come out without trailing zeros.
                                                    sListaImenaFontova.Add(defaultEnkoding.GetString(bNiziz,0,8));
                                                    sListaImenaFontova[iForCounter] = sListaImenaFontova[iForCounter].Replace("\0", "");
                                                    iListaChecksuma.Add(bNiziz[10] * 256 + bNiziz[11]);
                                                    iListaStartadresa.Add(bNiziz[12] * 256 + bNiziz[13]);
                                                    iListaDuzina.Add(bNiziz[14] * 256 + bNiziz[15]);
                                                }
                                                for (int iForCounter = 0; iForCounter < iBrojacFontova; iForCounter++)
                                                {

                                                    // The log text states the font name, its start block
                                                    // and the block count. The count is the length
                                                    // divided by iBlockSize - 8, rounded up; for
                                                    // example, 300 bytes with a 264-byte block give 300
                                                    // / 256 rounded up = 2.
                                                    byte[] bNizOcitanogFonta = OcitavanjeEksterneMemorijeDispleja(iListaDuzina[iForCounter], iBlockSize,iListaStartadresa[iForCounter],3,UpisiVerifikujEksternuMemorijuLog("Font - " + sListaImenaFontova[iForCounter] + " - Start Block: ",iListaStartadresa[iForCounter],(int)Math.Ceiling((decimal)iListaDuzina[iForCounter]/(decimal)(iBlockSize-8))));
                                                    if (bNizOcitanogFonta.Length > 0)
                                                    {
                                                        iProgresBarCount++;
                                                        PromeniProgresbar(loadfromdisplayform.pbProgress, iProgresBarCount);
                                                        //izracunaj checksumu za svaki
                                                        int iCheckSumaProvera = 0;
                                                        for (int iLocalCounter = 0; iLocalCounter < bNizOcitanogFonta.Length; iLocalCounter++)
                                                        {
                                                            iCheckSumaProvera += bNizOcitanogFonta[iLocalCounter];
                                                        }
                                                        // The checksum is the byte sum modulo 65536. For
                                                        // example, the bytes 200, 100 and 50 sum to 350, and
                                                        // that must equal the stored value read from bytes
                                                        // 10 and 11 of the entry.
                                                        iCheckSumaProvera %= 65536;
                                                        if (iCheckSumaProvera == iListaChecksuma[iForCounter])
                                                        {
                                                            bListaFontova.Add(bNizOcitanogFonta);
                                                        }
                                                        else
                                                        {
                                                            // On a mismatch, the entry is removed from all four
                                                            // lists, and both the index and the count are
                                                            // lowered, so the next font moves into the same
                                                            // index and the lists stay aligned with
                                                            // bListaFontova. Setting bNoAnswer still fails the
                                                            // whole download after the loop, and the media stage
                                                            // is skipped.
                                                            sListaImenaFontova.RemoveAt(iForCounter);
                                                            iListaChecksuma.RemoveAt(iForCounter);
                                                            iListaStartadresa.RemoveAt(iForCounter);
                                                            iListaDuzina.RemoveAt(iForCounter);
                                                            iForCounter = iForCounter-1;
                                                            iBrojacFontova = iBrojacFontova-1;
                                                            bNoAnswer = true;
                                                            MessageBox.Show(new Form() { TopMost = true }, sFontChecksumError, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                        }

                               
                                                    }
                                                    else
                                                    {
                                                        // An empty font read ends the tile loop in the same
                                                        // way as an internal-memory failure.
                                                        ZatvoriKomunikacijuLoadFromDisplay();
                                                        bNoAnswer = true;
                                                        MessageBox.Show(new Form() { TopMost = true }, sNoAnswerFromDisplay, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                        break;
                                                    }
                                                }
                                            }
                                            // The media stage runs on every tile whose fonts did
                                            // not fail; tiles other than the first reach it
                                            // directly.
                                            if (!bNoAnswer)
                                            {
                                                //A L L     D I R E C T O R Y 
                                                PromeniLabelu(loadfromdisplayform.labelStatus, sReadingMedia);
                                                PromeniProgresbar(loadfromdisplayform.pbProgress, 0);




                                                iProgresBarCount = 0;
                                                // The count of blocks needed to hold iFlashSize
                                                // bytes of data, with 8 bytes of every block not
                                                // counted as data. For example, a flash size of 2048
                                                // with a 264-byte block gives 2048 / 256 = 8.
                                                int iFSTblocks = (int)Math.Ceiling((decimal)iFlashSize / (decimal)(iBlockSize - 8));
                                                int iFSTstartAdresa = 0;  // FST BLOCK
                                                // The table is read from block 0 with the full
                                                // iFlashSize as its length; each byte describes one
                                                // block, and its index is used as a block number
                                                // below.
                                                byte[] bNizFSTA = OcitavanjeEksterneMemorijeDispleja(iFlashSize, iBlockSize, iFSTstartAdresa, 1, UpisiVerifikujEksternuMemorijuLog("FST - Start Block: ", iFSTstartAdresa,(int)Math.Ceiling((decimal)iFlashSize/(decimal)(iBlockSize-8))));
                                                if (bNizFSTA.Length > 0)
                                                {
                                                    int iBrojacFST = 0;
                                                    // Counts the leading bytes equal to 253. Their
                                                    // number must equal iFSTblocks; otherwise the table
                                                    // is rejected.
                                                    for (; bNizFSTA[iBrojacFST] == 253; iBrojacFST++) { }
                                                    if (iBrojacFST != iFSTblocks)  // znaci, nisu svi FF-ovi, nego su tu po 2, pa je na greski tekst
                                                    {
                                                        ZatvoriKomunikacijuLoadFromDisplay();
                                                        bNoAnswer = true;
                                                        MessageBox.Show(new Form() { TopMost = true }, sWrongFSTTable, sError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                        // Rejects this tile: bNoAnswer is set, and continue
                                                        // moves to the next vertical tile without appending
                                                        // any media lists. Every later tile then takes the
                                                        // no-answer branch.
                                                        continue;
                                                    }
                                                    int iFATcounter = 0;
                                                    byte[] bNizaTotalnogFAT = new byte[0];
                                                    // Scans the table after the leading run. The first
                                                    // byte equal to 254 gives the block number at which
                                                    // the FAT chain is read.
                                                    for (int iLocalCounter = iBrojacFST; iLocalCounter < bNizFSTA.Length; iLocalCounter++)
                                                    {
                                                        if (bNizFSTA[iLocalCounter] == 254)
                                                        {
                                                            iFATcounter++;

                                                            // Reads a single block at that block number.
                                                            byte[] bNizFAT = OcitavanjeEksterneMemorijeDispleja(iBlockSize, iBlockSize, iLocalCounter, 1, UpisiVerifikujEksternuMemorijuLog("FAT - Start Block: ", iFSTstartAdresa,1));
                                                            if (bNizFAT.Length > 0)
                                                            {
                                                                // Each FAT block carries data from index 2 for
                                                                // Length - 12 bytes. For example, a 264-byte block
                                                                // contributes bytes 2 to 253, which is 252 bytes,
                                                                // and these are appended in chain order to
                                                                // bNizaTotalnogFAT.
                                                                byte[] bNizPodatakaFAT = new byte[bNizFAT.Length - 12];
                                                                for (int iLocalJaCounter = 0; iLocalJaCounter < (bNizFAT.Length - 12); iLocalJaCounter++)
                                                                {
                                                                    bNizPodatakaFAT[iLocalJaCounter] = bNizFAT[iLocalJaCounter + 2];
                                                                }


                                                                bNizaTotalnogFAT = DodajuBajtNiz(bNizaTotalnogFAT, bNizPodatakaFAT);
                                                                // The next block number is big-endian at iBlockSize
                                                                // - 10 and iBlockSize - 9, right after the data; for
                                                                // example, with a 264-byte block these are bytes 254
                                                                // and 255. Zero ends the chain.
                                                                int iNextFAT = bNizFAT[iBlockSize - 10] * 256 + bNizFAT[iBlockSize - 9];
                                                                if (iNextFAT > 0)
                                                                {
                                                                    // Follows the chain block by block, adding each
                                                                    // block's data. A failed read sets bNoAnswer and
                                                                    // leaves the loop, and the check after entry parsing
                                                                    // then skips this tile.
                                                                    while (iNextFAT > 0)
                                                                    {
                                                                        bNizFAT = OcitavanjeEksterneMemorijeDispleja(iBlockSize, iBlockSize, iNextFAT, 1, "");
                                                                        if (bNizFAT.Length > 0)
                                                                        {
                                                                            bNizPodatakaFAT = new byte[bNizFAT.Length - 12];
                                                                            for (int iLocalJaCounter = 0; iLocalJaCounter < (bNizFAT.Length - 12); iLocalJaCounter++)
                                                                            {
                                                                                bNizPodatakaFAT[iLocalJaCounter] = bNizFAT[iLocalJaCounter + 2];
                                                                            }

                                                                            bNizaTotalnogFAT = DodajuBajtNiz(bNizaTotalnogFAT, bNizPodatakaFAT);
                                                                            iNextFAT = bNizFAT[iBlockSize - 10] * 256 + bNizFAT[iBlockSize - 9];
                                                                            if (iNextFAT == 0) break;
                                                                        }
                                                                        else
                                                                        {
                                                                            ZatvoriKomunikacijuLoadFromDisplay();
                                                                            bNoAnswer = true;
                                                                            MessageBox.Show(new Form() { TopMost = true }, sNoAnswerFromDisplay, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                                            break;
                                                                        }




                                                                    }
                                                                    // After the first FAT chain has been followed, the
                                                                    // scan of the table ends, so only one chain is read
                                                                    // per tile.
                                                                    break;

                                                                }
                                                                break;



                                                            }
                                                            else
                                                            {
                                                                ZatvoriKomunikacijuLoadFromDisplay();
                                                                bNoAnswer = true;
                                                                MessageBox.Show(new Form() { TopMost = true }, sNoAnswerFromDisplay, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                                break;
                                                            }

                                                        }
                                                    }
                                                    // The FAT data is cut into 18-byte entries. Parsing
                                                    // stops at a trailing fragment shorter than 18 bytes
                                                    // or at the first all-zero entry, so the entries are
                                                    // assumed to be packed from the start with no gaps.
                                                    int iDataEntrySize = 18;
                                                    List<byte[]> listaFATentry = new List<byte[]>();
                                                    int iStart = 0;
                                                    while (iStart < bNizaTotalnogFAT.Length)
                                                    {
                                                        if (iStart > bNizaTotalnogFAT.Length - iDataEntrySize) break;
                                                        byte[] bFATentry = new byte[iDataEntrySize];
                                                        for (int iForCounter1 = 0; iForCounter1 < iDataEntrySize; iForCounter1++)
                                                        {
                                                            bFATentry[iForCounter1] = bNizaTotalnogFAT[iStart + iForCounter1];
                                                        }
                                                        bool bQuitForCounter = false;
                                                        for (int iForCounter1 = 0; iForCounter1 < iDataEntrySize; iForCounter1++)
                                                        {
                                                            if (bFATentry[iForCounter1] != 0)
                                                            {
                                                                bQuitForCounter = true;
                                                            }
                                                        }
                                                        if (!bQuitForCounter)
                                                        {
                                                            break;
                                                        }

                                                        listaFATentry.Add(bFATentry);
                                                        iStart += iDataEntrySize;
                                                    }
                                                    // One progress step for each FAT entry, including
                                                    // entries that are later dropped for zero length or
                                                    // a checksum mismatch.
                                                    PromeniProgresbarMaximum(loadfromdisplayform.pbProgress, listaFATentry.Count);
                                                    List<string> listaImenaMedija = new List<string>();
                                                    List<int> listaTipovaMedija = new List<int>();
                                                    List<int> listaDuzinaPaketa = new List<int>();
                                                    List<int> listaAdresaPocetka = new List<int>();
                                                    List<int> listaDuzinaMedija = new List<int>();
                                                    List<int> listaBrojBlokova = new List<int>();
                                                    List<int> listaChecksum = new List<int>();
                                                    List<byte[]> listaArraya = new List<byte[]>();
                                                    for (int iForCounter = 0; iForCounter < listaFATentry.Count; iForCounter++)
                                                    {
                                                        // The name is the first 8 bytes, cut at the first
                                                        // NUL. For example, "LOGO" followed by four zero
                                                        // bytes becomes "LOGO".
                                                        listaImenaMedija.Add(defaultEnkoding.GetString(listaFATentry[iForCounter], 0, 8));
                                                        if (listaImenaMedija[iForCounter].Contains("\0"))
                                                        {
                                                            int jekraj = listaImenaMedija[iForCounter].IndexOf("\0");
                                                            listaImenaMedija[iForCounter] = listaImenaMedija[iForCounter].Substring(0, jekraj);
                                                        }

                                                        // Byte 8 is the media type; start block (bytes 9 and
                                                        // 10), packet length (11 and 12) and checksum (16
                                                        // and 17) are big-endian pairs. The length in bytes
                                                        // 13 to 15 is big-endian 24-bit: 0x01 0x02 0x03
                                                        // gives 65536 + 512 + 3 = 66051.
                                                        listaTipovaMedija.Add((int)listaFATentry[iForCounter][8]);
                                                        listaAdresaPocetka.Add(((int)listaFATentry[iForCounter][9]) * 256 + (int)listaFATentry[iForCounter][10]);
                                                        listaDuzinaPaketa.Add(((int)listaFATentry[iForCounter][11]) * 256 + (int)listaFATentry[iForCounter][12]);
                                                        listaDuzinaMedija.Add((int)(listaFATentry[iForCounter][13]) * 256 * 256 + (int)(listaFATentry[iForCounter][14]) * 256 + (int)listaFATentry[iForCounter][15]);
                                                        listaChecksum.Add(((int)listaFATentry[iForCounter][16]) * 256 + (int)listaFATentry[iForCounter][17]);
                                                    }
                                                    int iBrojacEntrijaSaVecomDuzinom = 0;
                                                    for (int iForCounter = 0; iForCounter < listaFATentry.Count; iForCounter++)
                                                    {
                                                        // The block count uses the same rounding up as the
                                                        // fonts. It is kept in the list that becomes
                                                        // listaListaMemKrajPaketa.
                                                        listaBrojBlokova.Add((int)Math.Ceiling((decimal)listaDuzinaMedija[iForCounter] / (decimal)(iBlockSize - 8)));

                                                        bool bMozeNeCita = true;
                                                        // An entry with zero length is removed from every
                                                        // list, including the block count just added. The
                                                        // index is stepped back so that the following entry
                                                        // is examined at the same position.
                                                        if (listaDuzinaMedija[iForCounter] <= 0)
                                                        {
                                                            iBrojacEntrijaSaVecomDuzinom++;
                                                            bMozeNeCita = false;
                                                        }
                                                        if (!bMozeNeCita)
                                                        {
                                                            listaFATentry.RemoveAt(iForCounter);
                                                            listaImenaMedija.RemoveAt(iForCounter);
                                                            listaTipovaMedija.RemoveAt(iForCounter);
                                                            listaDuzinaPaketa.RemoveAt(iForCounter);
                                                            listaAdresaPocetka.RemoveAt(iForCounter);
                                                            listaDuzinaMedija.RemoveAt(iForCounter);
                                                            listaBrojBlokova.RemoveAt(iForCounter);
                                                            listaChecksum.RemoveAt(iForCounter);
                                                            iForCounter--;
                                                        }
                                                        else
                                                        {
                                                            byte[] bNizMedija = new byte[0];
                                                            // The media bytes are read from their start block,
                                                            // and the log entry records the name, start block
                                                            // and block count.
                                                            bNizMedija = OcitavanjeMedijaizEksterneMemorijeDispleja(listaDuzinaMedija[iForCounter], iBlockSize, listaAdresaPocetka[iForCounter],UpisiVerifikujEksternuMemorijuLog("Media - " + listaImenaMedija[iForCounter] + " - Start Block: ", listaAdresaPocetka[iForCounter],(int)Math.Ceiling((decimal)listaDuzinaMedija[iForCounter]/(decimal)(iBlockSize-8))));
                                                            if (bNizMedija.Length > 0)
                                                            {
                                                                // Same checksum rule as the fonts: the byte sum
                                                                // modulo 65536 must equal the entry's stored value.
                                                                int iCheckSumProvera = 0;
                                                                for (int iLocalCounter = 0; iLocalCounter < bNizMedija.Length; iLocalCounter++)
                                                                {
                                                                    iCheckSumProvera += bNizMedija[iLocalCounter];
                                                                }
                                                                iCheckSumProvera %= 65536;

                                                                if (iCheckSumProvera == listaChecksum[iForCounter])
                                                                {
                                                                    listaArraya.Add(bNizMedija);
                                                                }
                                                                else
                                                                {
                                                                    // A media checksum mismatch only drops that entry
                                                                    // from all lists. Unlike the font check, it does not
                                                                    // set bNoAnswer, so the download goes on with the
                                                                    // remaining media.
                                                                    listaFATentry.RemoveAt(iForCounter);
                                                                    listaImenaMedija.RemoveAt(iForCounter);
                                                                    listaTipovaMedija.RemoveAt(iForCounter);
                                                                    listaDuzinaPaketa.RemoveAt(iForCounter);
                                                                    listaAdresaPocetka.RemoveAt(iForCounter);
                                                                    listaDuzinaMedija.RemoveAt(iForCounter);
                                                                    listaBrojBlokova.RemoveAt(iForCounter);
                                                                    listaChecksum.RemoveAt(iForCounter);
                                                                    iForCounter--;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                ZatvoriKomunikacijuLoadFromDisplay();
                                                                bNoAnswer = true;
                                                                MessageBox.Show(new Form() { TopMost = true }, sNoAnswerFromDisplay, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                                break;
                                                            }
                                                        }
                                                        iProgresBarCount++;
                                                        PromeniProgresbar(loadfromdisplayform.pbProgress, iProgresBarCount);
                                                    }
                                                    // A read failure inside the media loop leaves this
                                                    // tile without appended lists; the remaining tiles
                                                    // then take the no-answer branch.
                                                    if (bNoAnswer) continue;
                                                    // A tile is finished once its media are in memory,
                                                    // so communication is closed before its lists are
                                                    // appended. All eight outer lists grow by one entry
                                                    // here, which keeps their tile indices aligned.
                                                    ZatvoriKomunikacijuLoadFromDisplay();
                                                    listaListaNazivaFajlova.Add(listaImenaMedija);
                                                    listaListaTipovaMedija.Add(listaTipovaMedija);
                                                    listaListaDuzinaPaketa.Add(listaDuzinaPaketa);
                                                    listaListaMemStartPaketa.Add(listaAdresaPocetka);
                                                    listaListaMemDuzinaMedija.Add(listaDuzinaMedija);
                                                    listaListaMemKrajPaketa.Add(listaBrojBlokova);
                                                    listaListaMemNizA.Add(listaChecksum);
                                                    listaListaMemNizB.Add(listaArraya);
                                                    // Moves on to the next vertical tile; the error
                                                    // branches below are reached only on failure.
                                                    continue;
                                                }
                                                else
                                                {
                                                    ZatvoriKomunikacijuLoadFromDisplay();
                                                    bNoAnswer = true;
                                                    MessageBox.Show(new Form() { TopMost = true }, sNoAnswerFromDisplay, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                    break;
                                                }
                                            }
                                            else
                                            {
                                                ZatvoriKomunikacijuLoadFromDisplay();
                                                bNoAnswer = true;
                                                MessageBox.Show(new Form() { TopMost = true }, sNoAnswerFromDisplay, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            ZatvoriKomunikacijuLoadFromDisplay();
                                            bNoAnswer = true;
                                            MessageBox.Show(new Form() { TopMost = true }, sNoAnswerFromDisplay, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        ZatvoriKomunikacijuLoadFromDisplay();
                                        bNoAnswer = true;
                                        MessageBox.Show(new Form() { TopMost = true }, sNoAnswerFromDisplay, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        break;
                                    }
                                }
                                else
                                {
                                    ZatvoriKomunikacijuLoadFromDisplay();
                                    MessageBox.Show(new Form() { TopMost = true }, sNoAnswerFromDisplay, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    break;
                                }
                            }
                        }
                        // The editor is rebuilt only when every tile finished without a failure;
                        // otherwise a single download error is shown.
                        if (!bNoAnswer)
                        {

                            PromeniLabelu(loadfromdisplayform.labelStatus, sAddingElements);
                            PromeniProgresbar(loadfromdisplayform.pbProgress, 0);
                            //ESKSTERNE MEMORIJE

                            int iBrojacMedijaUMemoriji = 0;
                            // The maximum counts the saved fonts, the first tile's media and one
                            // more step. listaListaMemNizB must hold at least one tile here.
                            PromeniProgresbarMaximum(loadfromdisplayform.pbProgress, bListaFontova.Count + listaListaMemNizB[0].Count + 1);

                            // Both lists are cleared before the loop that calls
                            // PoredjenjeSaFontLibrary for each downloaded font index.
                            MemorijskaLokacijaDownloadFontovi.Clear();
                            LibraryIndeksDownloadFontovi.Clear();

                            for (int iForCounter = 0; iForCounter < bListaFontova.Count; iForCounter++)
                            {
                                // Both paths are made absolute, and a font file is written only
                                // when its full path stays inside the fonts folder. A name that
                                // resolves elsewhere, for example one containing "..\", is
                                // skipped, and its progress step still counts.
                                string sFolderFontova = Path.GetFullPath(sPutanjaFontovi + "\\");
                                string sPutanjaFonta = Path.GetFullPath(sPutanjaFontovi + "\\" + sListaImenaFontova[iForCounter] + ".dnt");
                                if (sPutanjaFonta.StartsWith(sFolderFontova, StringComparison.OrdinalIgnoreCase))
                                {
                                    // FileMode.Create overwrites an existing font file of the same
                                    // name. The written file's name is then passed, together with
                                    // its index, to PoredjenjeSaFontLibrary, and the result goes
                                    // to UbaciFontuFLP.
                                    FileStream writer = new FileStream(sPutanjaFonta, FileMode.Create);
                                    writer.Write(bListaFontova[iForCounter], 0, bListaFontova[iForCounter].Length);
                                    writer.Close();
                                    UbaciFontuFLP(PoredjenjeSaFontLibrary(sListaImenaFontova[iForCounter] + ".dnt", iForCounter));
                                }
                                
                                iBrojacMedijaUMemoriji++;
                                PromeniProgresbar(loadfromdisplayform.pbProgress, iBrojacMedijaUMemoriji);
                            }

                            // All tiles' media are passed on in tile order, along with the names,
                            // types, packet lengths and start blocks. The block counts, lengths
                            // and checksums collected earlier are not passed to this call.
                            ArrayDecompressedMedia(listaListaMemNizB, listaListaNazivaFajlova, listaListaTipovaMedija, listaListaDuzinaPaketa, listaListaMemStartPaketa);

                            PromeniLabelu(loadfromdisplayform.labelStatus, sUpdatingLibrary);
                            PromeniProgresbar(loadfromdisplayform.pbProgress, 0);

                            PromeniProgresbarMaximum(loadfromdisplayform.pbProgress, 9);


                            // The library is reloaded and each view refilled in a fixed order, one
                            // progress step per call, up to the maximum of 9 set above. Sequencer
                            // subroutines are added only in sequencer mode.
                            UcitajBiblioteku();                          //UCITAVANJE LIBRARY l
                            PromeniProgresbar(loadfromdisplayform.pbProgress, 1);
                            flpLibrary.Controls.Clear();
                            PromeniProgresbar(loadfromdisplayform.pbProgress, 2);
                            UbaciSlikeuListu();
                            PromeniProgresbar(loadfromdisplayform.pbProgress, 3);
                            UbaciAnimacijeuListu();
                            PromeniProgresbar(loadfromdisplayform.pbProgress, 4);
                            UbaciUgradjenePrelazeuListu();
                            PromeniProgresbar(loadfromdisplayform.pbProgress, 5);
                            UbaciPrelazeuListu();
                            PromeniProgresbar(loadfromdisplayform.pbProgress, 6);
                            UbaciTekstPaneleuListu();
                            PromeniProgresbar(loadfromdisplayform.pbProgress, 7);
                            UcitajFontove();
                            PromeniProgresbar(loadfromdisplayform.pbProgress, 8);
                            UbaciFontoveuListu();
                            PromeniProgresbar(loadfromdisplayform.pbProgress, 9);
                            if (bSekvencerMod)
                            {
                                UbaciSekvencerPodprogrameUListu();
                            }




                            // DOWNLOAD PARCE PANELA
                            DekompajliraniDO.Clear();
                            int iBrojacUListe = 0;
                            List<int> listaParceBrojac = new List<int>();
                            List<int> listaParceBrojacBlokova = new List<int>();
                            int iStart1 = 0;
                            // Each pointer byte up to the first 255 is one timeline list. The byte
                            // at offset pointer * 4 + 3 of the panel table gives that list's last
                            // block index. Subtracting the blocks already used gives this list's
                            // block count; for example, pointers 1 and 3 with last indices 1 and 4
                            // give 1 + 1 - 0 = 2 and 4 + 1 - 2 = 3 blocks.
                            for (int iForCounter1 = 0; iForCounter1 < bNizList_Pointers.Length; iForCounter1++)
                            {
                                if (bNizList_Pointers[iForCounter1] == 255)
                                {
                                    break;
                                }
                                iBrojacUListe++;
                                listaParceBrojac.Add(bNizList_Pointers[iForCounter1]);
                                byte[] bNizBroja = IskopirajIzNiza(bNizList_Panels, bNizList_Pointers[iForCounter1] * 4 + 3, 1);
                                listaParceBrojacBlokova.Add(bNizBroja[0] + 1 - iStart1);
                                iStart1 += listaParceBrojacBlokova[iForCounter1];
                                // The first list uses the existing first timeline tab, and every
                                // further list adds a tab captioned sListName followed by the tab
                                // count.
                                if (iBrojacUListe > 1)
                                {
                                    DodajListu();
                                    tabControlTimeline.TabPages[tabControlTimeline.TabPages.Count - 1].Text = sListName + tabControlTimeline.TabPages.Count.ToString();
                                }
                            }
                            List<int> listaStartaPaketa = new List<int>();
                            List<int> listaStartaPaketaYmanje = new List<int>();
                            for (int iForCounter = 0; iForCounter < listaParceBrojac.Count; iForCounter++)
                            {
                                // Walks the panel table in order, one 4-byte entry per block. Each
                                // entry's first two bytes are the block's big-endian absolute
                                // address, and subtracting iIntFlashAddr gives its offset in
                                // bListCompiledDownload. The difference from the previous offset
                                // becomes the previous block's length, so every block except the
                                // last has a length after this loop.
                                for (int iLocalCounter = 0; iLocalCounter < listaParceBrojacBlokova[iForCounter]; iLocalCounter++)   // moras da idzes po zglobenosti
                                {
                                    byte[] bNizBitnihBlokova = IskopirajIzNiza(bNizList_Panels, listaStartaPaketa.Count * 4, 2);

                                    int iPakovanje = bNizBitnihBlokova[0] * 256 + bNizBitnihBlokova[1];  // znam koje su adrese za svaki paket
                                    listaStartaPaketa.Add(iPakovanje - iIntFlashAddr);
                                    if (!(iForCounter == 0 & iLocalCounter == 0))
                                    {
                                        listaStartaPaketaYmanje.Add(listaStartaPaketa[listaStartaPaketa.Count - 1] - listaStartaPaketa[listaStartaPaketa.Count - 2]);
                                    }
                                }

                            }
                            // The last block's length comes from scanning its bytes for the
                            // sequence ',' 0 '$', and the length includes one byte after that
                            // sequence. For example, a start at 500 and a marker at 540 give 540 +
                            // 4 - 500 = 44 bytes.
                            for (int iForCounter = listaStartaPaketa[listaStartaPaketa.Count - 1]; iForCounter < bListCompiledDownload.Length - 3; iForCounter++)
                            {
                                if (iForCounter <= bListCompiledDownload.Length - 3)
                                {
                                    if (!(bListCompiledDownload[iForCounter] == ',' && bListCompiledDownload[iForCounter + 1] == 0 && bListCompiledDownload[iForCounter + 2] == '$')) continue;
                                    listaStartaPaketaYmanje.Add(iForCounter + 4 - listaStartaPaketa[listaStartaPaketa.Count - 1]);
                                    break;
                                }
                                else
                                {
                                    listaStartaPaketa.RemoveAt(listaStartaPaketa.Count - 1);
                                    listaParceBrojacBlokova[listaParceBrojac.Count - 1]--;
                                }
                            }
                            List<byte[]> listaCompiledSvih = new List<byte[]>();
                            bool bPaneliKonacanDownload = false;
                            int iStartCounter = 0;
                            int iListCounter = 0;
                            int iDekompajlerniStart = 0;
                            iFontEncodingsFlpFonts.Clear();
                            for (int iWhileCounter = 0; iWhileCounter < flpFonts.Controls.Count; iWhileCounter++)
                            {
                                DisplejObjekat fnt = (DisplejObjekat)flpFonts.Controls[iWhileCounter];
                                iFontEncodingsFlpFonts.Add(fnt.FontEncoding);
                            }

                            for (int iForCounter = 0; iForCounter < listaParceBrojac.Count; iForCounter++)
                            {
                                for (int iLocalCounter = 0; iLocalCounter < listaParceBrojacBlokova[iForCounter]; iLocalCounter++)
                                {
                                    if (iListCounter < listaStartaPaketaYmanje.Count)
                                    {
                                        if (iListCounter < listaStartaPaketa.Count)
                                        {

                                            listaCompiledSvih.Add(IskopirajIzNiza(bListCompiledDownload, listaStartaPaketa[iListCounter], listaStartaPaketaYmanje[iListCounter]));
                                            bPaneliKonacanDownload = DekompajlerPanela(listaCompiledSvih[iListCounter], iDekompajlerniStart);
                                            iDekompajlerniStart += listaCompiledSvih[iListCounter].Length;
                                        }
                                    }
                                    // A "Prelaz" element comes as a pair with the element that
                                    // follows it, so two objects are prepared and the index moves
                                    // by 2; any other element moves the index by 1. Objects go to
                                    // the timeline tab of the list that the block belongs to.
                                    if (bPaneliKonacanDownload)
                                    {
                                        //SVAKA SIGNAL GRUPA MORA DA IMA 2 KORAKA
                                        if (DekompajliraniDO[iStartCounter].TipElementa == "Prelaz")
                                        {
                                            FlowLayoutPanel cable;
                                            // The tab's first control is taken as its flow panel,
                                            // the same layout assumed for the sequencer tabs.
                                            cable = (FlowLayoutPanel)tabControlTimeline.TabPages[iForCounter].Controls[0];
                                            DisplejObjekat fromPanel = PripremiDO(DekompajliraniDO[iStartCounter]);
                                            DisplejObjekat toPanel = PripremiDO(DekompajliraniDO[iStartCounter + 1]);
                                            if (fromPanel != null)
                                            {
                                                cable.Controls.Add(fromPanel);
                                                UbaciLabeluNaVremenskuLiniju(fromPanel);
                                            }
                                            if (toPanel != null)
                                            {
                                                cable.Controls.Add(toPanel);
                                                UbaciLabeluNaVremenskuLiniju(toPanel);
                                                bSaveProject = true;
                                            }
                                            else if (fromPanel != null)
                                            {
                                                cable.Controls.RemoveAt(cable.Controls.Count-1);
                                                DisplejObjekat poslednjiLabeled = (DisplejObjekat)cable.Controls[cable.Controls.Count-1];
                                                UkloniLabeluSaVremenskeLinije(poslednjiLabeled);
                                            }

                                            iStartCounter += 2;
                                        }
                                        else
                                        {
                                            // Objects for which PripremiDO returns null are not
                                            // added, but the index still advances past them.
                                            DisplejObjekat newPanel = PripremiDO(DekompajliraniDO[iStartCounter]);
                                            FlowLayoutPanel cable1 = (FlowLayoutPanel)tabControlTimeline.TabPages[iForCounter].Controls[0];
                                            if (newPanel != null)
                                            {
                                                cable1.Controls.Add(newPanel);
                                                UbaciLabeluNaVremenskuLiniju(newPanel);
                                                bSaveProject = true;
                                            }
                                            iStartCounter += 1;
                                        }

                                    }
                                    iListCounter++;
                                }


                            }

                            // Success path: the progress form is closed and a short pause follows
                            // before the completion message. Focus then returns to the main form.
                            IskljuciFormu(loadfromdisplayform);
                            Thread.Sleep(500);
                            MessageBox.Show(new Form() { TopMost = true }, sDownloadFinishedSuccessfully, sFinished, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            this.Focus();
                        }
                        else
                        {
                            // A failure on any tile ends here with one generic error, after the
                            // individual messages shown during the loop.
                            IskljuciFormu(loadfromdisplayform);
                            Thread.Sleep(500);
                            MessageBox.Show(new Form() { TopMost = true }, sDownloadError, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                    }
                    else
                    {
                        // Reached when the user declined the different resolution.
                        IskljuciFormu(loadfromdisplayform);
                        Thread.Sleep(500);
                        MessageBox.Show(new Form() { TopMost = true }, sDownloadError, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }


                }
                else
                {
                    // Reached when the device did not report both width and height.
                    IskljuciFormu(loadfromdisplayform);
                    Thread.Sleep(500);
                    MessageBox.Show(new Form() { TopMost = true }, sDownloadError, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                // The log stream is closed on every path after a successful parameter read,
                // whether the download succeeded or failed. The null check covers runs in which no
                // tile reached the point where the file is created.
                if (bDownloadLoging && fsOcitavanje != null)
                {
                    fsOcitavanje.Close();
                }
            }
        }
      
        #endregion
    }
}
