/*
 * Empty class with only a parameterless constructor; it holds no state or behaviour.
 */
using System.Windows.Forms;

namespace DisplayStudio2017
{
    class SekvencerScena
    {
        public SekvencerScena()
        {

        }




    }
}
