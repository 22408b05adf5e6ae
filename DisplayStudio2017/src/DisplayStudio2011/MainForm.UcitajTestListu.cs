/*
 * Builds a test list from TestList.ini beside the executable, adding one element per recognised
 * entry, and then rebuilds the library panel. The main loop is stopped and the progress display
 * shown for the whole run, and the tree's selected node is restored at the end.
 */
namespace DisplayStudio2011 {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;

    public partial class MainForm {
        void addTestListToolStripMenuItem_Click(object sender, EventArgs e) {
            this.UgasiMainLoop();

            // The selected node is saved before anything changes so that it can be selected again
            // at the end.
            TreeNode trenutnoOznacen = this.tvElements.SelectedNode;

            this.panelLibrary.Visible = false;

            this.UkljuciProgres();

            this.DodajListu();
            if (this.bSekvencerMod) this.DodajSekvencerListu();

            string DEFAULT = "???";
            List<TestObjekat> Lista1 = new List<TestObjekat>();
            // Sections are read as Object1, Object2 and so on, and reading stops at the first
            // section with no keys. A gap in the numbering therefore hides every later section.
            string sTestList = Path.GetDirectoryName(Application.ExecutablePath) + @"\TestList.ini";
            string Object = "Object1";
            List<string> Keys = GetKeys(sTestList, Object);
            int i = 1;
            while (Keys.Count > 0)
            {
                // Defaults apply before the keys are read: parity off, an empty type (which adds
                // no element) and height 8. Trajanje and Ponavljanje keep whatever a new
                // TestObjekat holds.
                TestObjekat nov = new TestObjekat();
                nov.Parnost = false;
                nov.Tip = "";
                nov.Visina = 8;
                int iVrednost;
                foreach (string k in Keys)
                {
                    if (k == "Type")
                    {
                        nov.Tip = GetIniFileString(sTestList, Object, k, DEFAULT);
                    }
                    if (k == "Parity")
                    {
                        string sa = GetIniFileString(sTestList, Object, k, DEFAULT);
                        // Only the exact value "Even" turns parity on; any other value turns it
                        // off.
                        if (sa == "Even")
                        {
                            nov.Parnost = true;
                        }
                        else
                        {
                            nov.Parnost = false;
                        }
                    }
                    if (k == "Duration")
                    {
                        // A key with an empty or non-numeric value is ignored and the default
                        // is kept.
                        if (int.TryParse(GetIniFileString(sTestList, Object, k, DEFAULT), out iVrednost)) nov.Trajanje = iVrednost;
                    }
                    if (k == "Loop")
                    {
                        if (int.TryParse(GetIniFileString(sTestList, Object, k, DEFAULT), out iVrednost)) nov.Ponavljanje = iVrednost;
                    }
                    if (k == "Height")
                    {
                        if (int.TryParse(GetIniFileString(sTestList, Object, k, DEFAULT), out iVrednost)) nov.Visina = iVrednost;
                    }
                }
                Lista1.Add(nov);
                i++;
                Object = "Object" + i.ToString();
                Keys = GetKeys(sTestList, Object);
            }
            this.PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 0);
            this.PromeniProgresbarMaximum(this.opensaveprojectprogress.pbProgress, Lista1.Count);
            // Each recognised type maps to one DodajElement call. HLines and VLines take their
            // second argument from parity (1 for Even, 0 otherwise). Time passes the loop count in
            // the last argument instead of a duration, and RollText also passes the height.
            // Unlisted types add nothing but still advance the progress bar.
            for (int iTest = 0; iTest < Lista1.Count; iTest++)
            {
                if (Lista1[iTest].Tip == "HLines")
                {
                    if (Lista1[iTest].Parnost)
                    {
                        this.DodajElement(1, 1, Lista1[iTest].Trajanje, 0, 0);
                    }
                    else
                    {
                        this.DodajElement(1, 0, Lista1[iTest].Trajanje, 0, 0);
                    }
                }
                if (Lista1[iTest].Tip == "FullDisplay")
                {
                    this.DodajElement(1, 2, Lista1[iTest].Trajanje, 0, 0);
                }
                if (Lista1[iTest].Tip == "VLines")
                {
                    if (Lista1[iTest].Parnost)
                    {
                        this.DodajElement(2, 1, Lista1[iTest].Trajanje, 0, 0);
                    }
                    else
                    {
                        this.DodajElement(2, 0, Lista1[iTest].Trajanje, 0, 0);
                    }
                }
                if (Lista1[iTest].Tip == "Time")
                {
                    this.DodajElement(3, 0, 0, 0, Lista1[iTest].Ponavljanje);
                }
                if (Lista1[iTest].Tip == "Date")
                {
                    this.DodajElement(4, 0, Lista1[iTest].Trajanje, 0, 0);
                }
                if (Lista1[iTest].Tip == "Temperature")
                {
                    this.DodajElement(5, 0, Lista1[iTest].Trajanje, 0, 0);
                }
                if (Lista1[iTest].Tip == "RollText")
                {
                    this.DodajElement(6, 0, Lista1[iTest].Trajanje, Lista1[iTest].Visina, 0);
                }
                this.PromeniProgresbar(this.opensaveprojectprogress.pbProgress, iTest + 1);
            }
            this.PromeniLabelu(this.opensaveprojectprogress.labelStatus, this.sUpdatingLibrary);
            this.PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 0);
            // The library is rebuilt in nine steps with the bar advanced after each one, so its
            // maximum is fixed at 9.
            this.PromeniProgresbarMaximum(this.opensaveprojectprogress.pbProgress, 9);
            this.UcitajBiblioteku();
            this.PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 1);
            flpLibrary.Controls.Clear();
            this.PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 2);
            this.UbaciSlikeuListu();
            this.PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 3);
            this.UbaciAnimacijeuListu();
            this.PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 4);
            this.UbaciUgradjenePrelazeuListu();
            this.PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 5);
            this.UbaciPrelazeuListu();
            this.PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 6);
            this.UbaciTekstPaneleuListu();
            this.PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 7);
            this.UcitajFontove();
            this.PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 8);
            this.UbaciFontoveuListu();
            this.PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 9);

            if (this.bSekvencerMod) this.UbaciSekvencerPodprogrameUListu();
            this.panelLibrary.Visible = true;

            this.UgasiProgres();
            System.Threading.Thread.Sleep(500);
            this.UkljuciMainLoop();
            // Clearing the selection first makes the reassignment a real change even when it is
            // the same node, so selection handling runs again.
            this.tvElements.SelectedNode = null;
            this.tvElements.SelectedNode = trenutnoOznacen;
        }
    }
}
