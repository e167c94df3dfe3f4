/*
 * Runtime instance of an event, built from an _EventData entry and one of its Elements variants.
 * Add schedules it in the country's calendar, and Open with id 2 moves it into the country's
 * active Events list. Turn counts drive the donate and suppress costs, and the effect properties
 * read the chosen variant on each access instead of copying it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using UnityEngine;

namespace Politics
{
    [Serializable]
    public class _Event : _Element, IChanges
    {
        public enum _Effect { Positive, Negative }
        public enum _Type { System, Party }

        internal int Turns;
        internal int TurnsLeft;
        internal bool donated;
        internal int randomMoney;
        internal int randomBlack;
        internal int personID;
        internal _ElementSettings Settings;
        /// <summary>
        /// First throws InvalidOperationException when no person in the country has personID, so
        /// personID must name an existing person before this is read.
        /// </summary>
        internal _Person Person { get { return Instance.Country.Persons.First(x => x.ID == personID); } }

        internal int ID;
        internal int ChildID;

        /// <summary>
        /// Turns is drawn once from the variant's TurnsMin and TurnsMax through _Random.Range and
        /// copied into TurnsLeft, so both start equal.
        /// </summary>
        public _Event(_EventData data, int childID = 0)
        {
            ID = data.ID;
            ChildID = childID;

            var turns = _Random.Range(data.Elements[childID].TurnsMin, data.Elements[childID].TurnsMax);
            Turns = turns;
            TurnsLeft = turns;
            Icon = new _Icon(16, 1);
        }

        internal override void Open(int id)
        {
            if (id == 2)
            {
                Checked = true;
                Instance.Country.Events.Add(this);
                Instance.Game.Refresh();
            }
        }

        internal _EventData Data { get { return Lib.Events[ID - 1]; } }

        internal static _Event Add(_EventData d, int childID)
        {
            // An out-of-range childID is replaced by a random valid index, e.g. passing 5 for an
            // event with 3 variants picks 0, 1 or 2.
            if (childID >= d.Elements.Count)
                childID = d.Elements.RandomIndex();
            var e = new _Event(d, childID);
            // Vibration fires only when Calendar.Add reports true, but the new event is returned
            // either way.
            if (Instance.Country.Calendar.Add(e, Instance.Turn, _Calendar.Mode.Eventually))
                Engine.Vibrate();
            return e;
        }

        /// <summary>
        /// Donating scales with full duration and suppressing with remaining turns: Turns 4 and
        /// TurnsLeft 1 give CostDonate 20 and CostSupress 5.
        /// </summary>
        internal int CostDonate { get { return 5 * Turns; } }
        internal int CostSupress { get { return 5 * TurnsLeft; } }

        internal int PriceMoney()
        {
            return Turns * Data.CostMoney;
        }

        internal int PriceBlack()
        {
            return Turns * Data.CostBlack;
        }

        internal static bool Requirements(_EventData d)
        {
            // Only event ID 1 has a rule: it is allowed while no active law has ID 49, and every
            // other ID passes.
            switch (d.ID)
            {
                case 1:
                    if (!Instance.Country.LawsActive.Any(x => x.ID == 49))
                        return true;
                    return false;
            }
            return true;
        }

        public int budget { get { return Data.Elements[ChildID].Budget; } }
        public _Parameter[] parameters { get { return Data.Elements[ChildID].Parameters; } }
        public int happiness { get { return Data.Elements[ChildID].Happiness; } }
        public int research { get { return Data.Elements[ChildID].Research; } }
        public int money { get { return Data.Elements[ChildID].Money + randomMoney; } }
        public int black { get { return Data.Elements[ChildID].Black + randomBlack; } }

        internal static List<_EventData> GetAvailable()
        {
            var list = new List<_EventData>();
            // Party events qualify once the country has their Science research, and System events
            // are never returned.
            foreach (var e in Lib.Events.Where(x => x.Type == _Type.Party))
            {
                if (Instance.Country.Researches.Any(x => x.ID == e.Science.ID))
                    list.Add(e);
            }
            return list;
        }

        internal bool Listed()
        {
            // The event is not listed when the next calendar entries already hold an event with
            // this ID whose person is in the player's party, or when the country already has it
            // active.
            if (Instance.Country.Calendar.Year.Next(0).Any(x => x.Element is _Event && ((_Event)x.Element).ID == ID && ((_Event)x.Element).Person.Party == Instance.Party))
                return false;
            if (Instance.Country.Events.Any(x => x.ID == Data.ID))
                return false;
            return true;
        }

        [OnDeserializing]
        void SetCountryRegionDefault(StreamingContext sc)
        {

        }
    }
}
