/*
 * A year span whose end defaults to 3000; Check is true when the given span starts at or after
 * this start and ends strictly before this end.
 */
using System;
using UnityEngine;

namespace Politics
{
    [Serializable]
    public class _Time
    {
        public int startYear;
        public int endYear;

        public _Time(int start)
        {
            startYear = start;
            endYear = 3000;
        }

        internal bool Check(_Time time)
        {
            if (time.startYear >= startYear && time.endYear < endYear)
                return true;

            return false;
        }
    }
}
