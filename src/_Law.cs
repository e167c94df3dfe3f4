/*
 * Wraps one law, found by ID in Lib.Laws, as a runtime object with its own timer, lawmaker and
 * amendments. Its numbers and costs are read from that data. The constructor picks one amendment
 * for the law, skipping the one the country already holds if the law is in its constitution.
 * GetName picks one segment of a '|'-split localized name for two law IDs. The cost properties
 * apply amendment 66 and the lawmaker's organization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Politics
{
    [Serializable]
    public class _Law : IChanges
    {
        public enum _Change
        {
            Minimal,
            Moderate,
            Substantial,
            Fundamental,
            Radical,
            Impossible
        }

        public enum _Mode
        {
            Write,
            Remove,
            Change
        }

        public enum _Plan
        {
            All,
            Player,
            Parties,
            System
        }

        public enum _Type
        {
            SERVICE,
            CONSTITUTIONAL,
            TAX
        }

        internal int Time, TurnApproved;
        internal _Person Lawmaker;
        internal List<_Amendment> Amendments;
        internal readonly int ID;

        /// <summary>
        /// Sorted by Number from highest to lowest; the filtered lists below keep the same order,
        /// so the negative list starts with the value closest to zero.
        /// </summary>
        internal List<_Ideology> RankIdeologies => Data.Ideologies.OrderByDescending(x => x.Number).ToList();

        internal List<_Ideology> RankIdeologiesPositive => Data.Ideologies.Where(x => x.Number > 0).OrderByDescending(x => x.Number).ToList();

        internal List<_Ideology> RankIdeologiesNegative => Data.Ideologies.Where(x => x.Number < 0).OrderByDescending(x => x.Number).ToList();

        public _Law(_LawData d)
        {
            ID = d.ID;
            Amendments = new List<_Amendment>();

            // Laws with no amendments in Lib keep an empty Amendments list.
            if (Lib.Amendments.Count(x => x.Law.ID == ID) > 0)
            {
                var amendments = Lib.Amendments.Where(x => x.Law.ID == ID).OrderBy(x => x.Order).ToList();

                // The owned amendment is only excluded when the law has more than one, so at least
                // one other candidate remains.
                if (Instance.Country.Constitution.Any(x => x.ID == ID) && Lib.Amendments.Count(x => x.Law.ID == ID) > 1)
                {
                    int alreadyAmendment = Instance.Country.CheckAmendment(d.ID);
                    amendments.RemoveAll(x => x.ID == alreadyAmendment);
                }

                Amendments.Add(new _Amendment(amendments.RandomOrDefault()));
            }
        }

        internal string GetName(int countryID)
        {
            // Only laws 65 and 107 have per-country name variants; all other names are returned
            // whole.
            if (Language.Laws[ID].Name.Contains('|') && ID is 65 or 107)
            {
                string[] splitName = Language.Laws[ID].Name.Split('|');
                // Country 1 takes segment 2; countries 2, 4 to 7, 9, 13 and 15 take segment 0;
                // country 18 and all others take segment 1.
                string name = splitName[countryID switch
                {
                    1 => 2,

                    13
                    or 15 => 0,

                    18 => 1,

                    2
                    or 4
                    or 5
                    or 6
                    or 7
                    or 9 => 0,

                    _ => 1,
                }];

                // Strips one space on each side left by the spacing around the '|' separators.
                if (name[0] == ' ')
                {
                    name = name.Remove(0, 1);
                }

                if (name.Last() == ' ')
                {
                    name = name.Remove(name.Count() - 1, 1);
                }

                return name;
            }

            return Language.Laws[ID].Name;
        }

        internal void Suspend()
        {
            // Time starts at the suspend cost, so the same value sets both the budget removed and
            // the timer.
            Time = CostSuspend;
            Instance.Country.RemoveBudget(CostSuspend);
            Instance.Country.RemoveDemocracy(1);
        }

        internal _LawData Data => Lib.Laws[ID];
        public int budget => Data.Budget;
        public _Parameter[] parameters => Data.Parameters;
        public int happiness => Data.Happiness;
        public int research => Data.Research;
        public int money => Data.Money;
        public int black => Data.Black;
        /// <summary>
        /// 20 when the lawmaker belongs to organization 1; 10 otherwise, including when there is no
        /// lawmaker.
        /// </summary>
        internal int CostSuspend => (Lawmaker?.organizationID == 1) ? 20 : 10;
        /// <summary>
        /// With amendment 17 on law 66, a cost of 10 becomes (int)8.0 = 8 and 15 becomes 12, since
        /// the cast truncates.
        /// </summary>
        internal int CostBudget => Instance.Country.CheckAmendment(66) == 17 ? (int)(Data.BudgetCost * 0.8f) : Data.BudgetCost;
        /// <summary>
        /// The same amendment that lowers the budget cost adds one turn.
        /// </summary>
        internal int CostTurns => Instance.Country.CheckAmendment(66) == 17 ? (Data.Turn + 1) : Data.Turn;
    }
}
