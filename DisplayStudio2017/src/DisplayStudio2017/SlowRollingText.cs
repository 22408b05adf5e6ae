using System.Collections.Generic;

namespace DisplayStudio2017
{
    /// <summary>
    /// The variable (slow-rolling) fields of one text object. Entry j of each list describes the
    /// same field: its panel index, its value, its axis (0 = X) and its current change.
    /// </summary>
    public class SlowRollingText
    {
        public int BrojPromenljivihTeksta = 0;
        public List<int> listaIndeksaPromenljivihTeksta = new List<int>();
        public List<int> listaVrednostiPromenljivihTeksta = new List<int>();
        public List<int> listaKoordinatnihOsaPromenljivihTeksta = new List<int>();
        public List<int> listaPromeneVrednostiPromenljivihTeksta = new List<int>();
    }
}
