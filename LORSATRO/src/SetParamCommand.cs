using System.Collections.Generic;

namespace LORSATRO
{
    /// <summary>
    /// Sadrzi informacije o T/R/S parametru koji treba postaviti
    /// </summary>
    public class SetParamCommand
    {
        public Parametar_v2 param;
        public List<Parametar_v2> multipleParams;
        public byte[] value;
        public bool sendMultiple = false;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="param"></param>
        /// <param name="value"></param>
        public SetParamCommand(Parametar_v2 param, byte[] value)
        {
            this.param = param;
            this.value = value;
        }
        /// <summary>
        /// The list is kept as passed in, not copied, so changes the caller makes afterwards are
        /// seen here.
        /// </summary>
        public SetParamCommand(List<Parametar_v2> paramList)
        {
            multipleParams = paramList;
            sendMultiple = true;
        }
    }
}
