/*
 * Keeps a string table: header names in one list, rows as lists of cells in another, and column
 * and row counts held apart from both lists.
 */
using System.Collections.Generic;

namespace DisplayStudio2017 {
    public class ParametarTable
    {
        private List<string> kolone = null;
        private List<List<string>> tabela = null;
        
        public List<List<string>> Tabela
        {
            get { return tabela; }
            // Assigning null here makes a later DodajVrstu call throw.
            set { tabela = value; }
        }

        public List<string> HeaderKolone
        {
            get { return kolone; }
            set { kolone = value; }
        }

        private int brojKolona = 0;

        public int BrojVrsta
        {
            get { return brojVrsta; }
            set { brojVrsta = value; }
        }
        
        private int brojVrsta = 0;

        public int BrojKolona
        {
            get { return brojKolona; }
            set { brojKolona = value; }
        }

        /// <summary>
        /// The count is stored as given; neither list is sized from it.
        /// </summary>
        public ParametarTable(int BrKolona)
        {
            kolone = new List<string>();
            tabela = new List<List<string>>();

            brojKolona = BrKolona;
        }

        public ParametarTable()
        {
            kolone = new List<string>();
            tabela = new List<List<string>>();
        }

        public void DodajKolonu(string value)
        {
            kolone.Add(value);
        }

        /// <summary>
        /// The row is added by reference with no length check, and BrojVrsta is left unchanged.
        /// </summary>
        public void DodajVrstu(List<string> vr) {
            tabela.Add(vr);
        }
    }
}
