/*
 * Translates the font editor form and helps with its glyph tiles. Prevedi reads the language and
 * translation mode from Languages\Settings.ini and passes the form's controls to Prevod. It then
 * applies the language file's Strings section to the title, the message fields and the menu items
 * it matches by name. EnkodingFonta turns a stored encoding code into an Encoding, which the
 * IzmeniEnkodingKaraktere overloads use to relabel font 1 or font 2 tiles.
 * KopirajizCopyuPasteBuffer fills the paste buffer and its backup with independent copies made by
 * KopijaKaraktera.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    public partial class FontEditorForma
    {
        /// <summary>
        /// Prevodi formu: kontrole preko Prevod, a poruke i meniji iz Strings sekcije jezicke datoteke.
        /// </summary>
        private void Prevedi()
        {
            string sDefault = "???";
            string sStorege = Utils.DATA_FOLDER + @"\Languages";
            string sLanguageSettingFile = sStorege + @"\Settings.ini";

            // sLanguage is a field that the Identifiers branch reads, so Language has to come
            // before Identifiers in the order GetKeys returns. Otherwise the controls are
            // translated with whatever sLanguage held before.
            foreach (string s in Utils.GetKeys(sLanguageSettingFile, "Settings"))
            {
                if (s == "Language")
                {
                    sLanguage = Utils.GetIniFileString(sLanguageSettingFile, "Settings", s, sDefault);
                }
                if (s == "Identifiers")
                {
                    Prevod prev = new Prevod();
                    if (Utils.GetIniFileString(sLanguageSettingFile, "Settings", s, sDefault) == "1")
                    {
                        prev.Identifikatori(this.Controls);
                    }
                    else
                    {
                        prev.Prevedi(sLanguage, this.Controls);
                    }
                }
            }

            // This is built after the loop, so it uses the last Language value read; a Language of
            // X gives Languages\lng_X.ini under Utils.DATA_FOLDER.
            string sLanguageFile = sStorege + @"\lng_" + sLanguage + ".ini";

            // Stavke menija nisu kontrole, pa ih Prevod ne vidi; prevode se po imenu.
            List<ToolStripItem> meni = new List<ToolStripItem>();
            foreach (ToolStripItem tsi in menuStrip1.Items) { meni.Add(tsi); }
            foreach (ToolStripItem tsi in menuStrip2.Items) { meni.Add(tsi); }
            // The loop re-reads Count on each pass instead of using foreach, because it appends
            // drop-down items to the list it walks. Those items are visited too, so submenus of
            // any depth are flattened into meni.
            for (int i = 0; i < meni.Count; i++)
            {
                if (meni[i] is ToolStripMenuItem tsmi)
                {
                    foreach (ToolStripItem tsi in tsmi.DropDownItems) { meni.Add(tsi); }
                }
            }

            foreach (string s in Utils.GetKeys(sLanguageFile, "Strings"))
            {
                string sTekst = Utils.GetIniFileString(sLanguageFile, "Strings", s, sDefault);
                // Known keys fill the title and the message fields; any other key is taken as a
                // menu item name. A key that matches no item changes nothing, and items that share
                // a name all get the text.
                switch (s)
                {
                    case "sFontEditorForma": this.Text = sTekst; break;
                    case "sApplyCharacterShiftingText": sApplyCharacterShiftingText = sTekst; break;
                    case "sApplyCharacterShiftingCaption": sApplyCharacterShiftingCaption = sTekst; break;
                    case "sSaveFontsText": sSaveFontsText = sTekst; break;
                    case "sSaveFontsCaption": sSaveFontsCaption = sTekst; break;
                    case "sCantCompareSameFont": sCantCompareSameFont = sTekst; break;
                    case "sNotAllowed": sNotAllowed = sTekst; break;
                    case "sChangeHeightOfDestinationFontText": sChangeHeightOfDestinationFontText = sTekst; break;
                    case "sChangeHeightOfDestinationFontCaption": sChangeHeightOfDestinationFontCaption = sTekst; break;
                    case "sSaveElementAsNew": sSaveElementAsNew = sTekst; break;
                    case "sRenameElement": sRenameElement = sTekst; break;
                    case "sCopyToolStripMenuItem": sCopyToolStripMenuItem = sTekst; break;
                    case "sPasteToolStripMenuItem": sPasteToolStripMenuItem = sTekst; break;
                    default:
                        foreach (ToolStripItem tsi in meni)
                        {
                            if (tsi.Name == s) { tsi.Text = sTekst; }
                        }
                        break;
                }
            }
        }

        public static bool IsKeyPressed(Keys key)
        {
            // True only when every bit of keyDownBit is set in the value GetKeyState returns for
            // this key.
            return (GetKeyState((short)key) & keyDownBit) == keyDownBit;
        }

        /// <summary>
        /// Kodovi 1259-1262 su ISO-8859 enkodinzi programa, ostalo je Windows code page.
        /// </summary>
        private static Encoding EnkodingFonta(int iEnkoding)
        {
            if (iEnkoding == 1259) return Encoding.GetEncoding("iso-8859-3");
            if (iEnkoding == 1260) return Encoding.GetEncoding("iso-8859-2");
            if (iEnkoding == 1261) return Encoding.GetEncoding("iso-8859-1");
            if (iEnkoding == 1262) return Encoding.GetEncoding("iso-8859-5");
            // Any other code goes to Encoding.GetEncoding as a code page number, which throws if
            // the runtime does not support it; for example, 1250 gives Windows-1250.
            return Encoding.GetEncoding(iEnkoding);
        }

        /// <summary>
        /// Posle promene enkodinga fonta 1 ponovo ispisuje nazive karaktera (bajtovi slova ostaju isti).
        /// </summary>
        private void IzmeniEnkodingKaraktere()
        {
            // iRbrFonta picks font 1's entry in iFontEncodings; the method below does the same for
            // font 2 with its own panel, label and position.
            IzmeniEnkodingKaraktere(flpKarakteri, lWidestName, EnkodingFonta(iFontEncodings[iRbrFonta]), iPozicijaNajsiregKaraktera);
        }

        private void IzmeniEnkodingKaraktere2()
        {
            IzmeniEnkodingKaraktere(flpKarakteri2, lWidestName2, EnkodingFonta(iFontEncodings[iRbrFonta2]), iPozicijaNajsiregKaraktera2);
        }

        private static void IzmeniEnkodingKaraktere(FlowLayoutPanel flp, Label lNajsiri, Encoding enkoding, int iPozicijaNajsireg)
        {
            // Plocica na indeksu i je karakter i + 32; prazni nazivi (karakteri kojih nema) ostaju prazni.
            for (int i = 0; i < flp.Controls.Count; i++)
            {
                FontKarakter fk = (FontKarakter)flp.Controls[i];
                if (fk.lKarakter.Text != "")
                {
                    // Tile 33 holds byte 65, which every encoding above decodes as "A"; from tile
                    // 96 on (byte 128 and up) the text depends on the code page.
                    fk.lKarakter.Text = enkoding.GetString(new byte[] { (byte)(i + 32) });
                }
            }
            // Unlike the tiles, iPozicijaNajsireg is used as the byte itself with no 32 offset, so
            // it is a character code and not a tile index.
            lNajsiri.Text = enkoding.GetString(new byte[] { (byte)iPozicijaNajsireg });
        }

        /// <summary>
        /// Kopirani karakteri prelaze u paste buffer i u njegovu rezervu; paste menja karaktere u
        /// bufferu, pa svaki spisak dobija svoje kopije.
        /// </summary>
        private void KopirajizCopyuPasteBuffer()
        {
            // Both lists are emptied first, so afterwards each holds one copy of every
            // karakterCopyBuffer entry, in the same order; an empty copy buffer leaves both empty.
            karakterPasteBuffer.Clear();
            karakterPasteBufferBekap.Clear();
            foreach (KarakterCopy kc in karakterCopyBuffer)
            {
                karakterPasteBuffer.Add(KopijaKaraktera(kc));
                karakterPasteBufferBekap.Add(KopijaKaraktera(kc));
            }
        }

        private static KarakterCopy KopijaKaraktera(KarakterCopy kc)
        {
            KarakterCopy kopija = new KarakterCopy();
            kopija.RedniBroj = kc.RedniBroj;
            kopija.Visina = kc.Visina;
            kopija.Sirina = kc.Sirina;
            kopija.Proporcionalan = kc.Proporcionalan;
            // Cloning the bytes keeps later edits to one list's array out of the other list and
            // out of the copy buffer; a null array stays null.
            kopija.KarakterBajtovi = kc.KarakterBajtovi == null ? null : (byte[])kc.KarakterBajtovi.Clone();
            return kopija;
        }

        /// <summary>
        /// Obelezava plocicu prvog karaktera (32) fonta 1, kao sto klik na nju radi.
        /// </summary>
        public void ObeleziPrviFontKarakter()
        {
            // Throws if flpKarakteri has no tiles yet, so this must be called only after font 1's
            // tiles are added; fkPoslednji records this tile as the one last marked.
            FontKarakter fk = (FontKarakter)flpKarakteri.Controls[0];
            fk.BorderStyle = BorderStyle.Fixed3D;
            fk.flpPodloga.BackColor = SystemColors.GrayText;
            fkPoslednji = fk;
        }
    }
}
