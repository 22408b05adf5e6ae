using System;

namespace DisplayStudio2017
{
    /// <summary>
    /// How a scheduled list is applied: set as the active list (0) or inserted (1). The values
    /// are what conf.ini stores under Method.
    /// </summary>
    public enum RB
    {
        Set = 0,
        Insert = 1
    }

    /// <summary>
    /// One scheduled list activation. Either one day flag is set or Date holds the single day;
    /// Time holds the time of day.
    /// </summary>
    public class Scheduler
    {
        public string Imeliste = "";
        public int List;
        public int Method;
        public DateTime Date;
        public DateTime Time;
        public bool Everyday;
        public bool Workdays;
        public bool Weekends;
        public bool Mondays;
        public bool Tuesdays;
        public bool Wednesdays;
        public bool Thursdays;
        public bool Fridays;
        public bool Saturdays;
        public bool Sundays;
    }
}
