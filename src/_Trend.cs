/*
 * Holds a trend ID with a cooldown; EndWeek lowers Cooldown by one each week, never below zero,
 * and returns true once it reaches zero.
 */
using System;

namespace Politics
{
    [Serializable]
    public class _Trend
    {
        internal int ID;
        internal int Cooldown;

        public _Trend(int id)
        {
            ID = id;
        }

        internal bool EndWeek()
        {
            if (Cooldown > 0)
                Cooldown--;

            if (Cooldown == 0)
                return true;

            return false;
        }
    }
}
