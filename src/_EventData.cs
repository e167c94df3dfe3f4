/*
 * Definition of an event: type, effect, donation and suppression flags with per-turn costs, and a
 * list of Elements variants from which an _Event picks one by ChildID.
 */
using System;
using System.Collections.Generic;

namespace Politics
{
    public class _EventData : _DataOld
    {
        public _Event._Type Type;
        public _Event._Effect Effect;
        public bool Donation;
        public bool Supression;
        public int CostMoney;
        public int CostBlack;
        public _ParameterData Prevention;
        public List<_CountryData> Countries;
        public _ResearchData Science;
        public List<_EventDataElement> Elements;
    }

    [Serializable]
    public class _EventDataElement
    {
        /// <summary>
        /// _Event passes TurnsMin and TurnsMax to _Random.Range to choose its duration.
        /// </summary>
        public int TurnsMin;
        public int TurnsMax;
        public int Happiness;
        public int Budget;
        public int Research;
        public int Money;
        public int Black;
        public _Parameter[] Parameters;
    }
}
