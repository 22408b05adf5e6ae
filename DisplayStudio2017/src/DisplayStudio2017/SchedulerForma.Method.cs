namespace DisplayStudio2017
{
    public partial class SchedulerForma
    {
        /// <summary>
        /// The same values as RB, under the names MainForm uses.
        /// </summary>
        public enum Method
        {
            SET = RB.Set,
            INSERT = RB.Insert
        }
    }
}
