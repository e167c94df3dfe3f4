/*
 * Holds the static values of one law, which _Law reads through its ID.
 */
using System.Collections.Generic;

namespace Politics
{
    public class _LawData : _DataOld
    {
        public string Description;
        /// <summary>
        /// These defaults apply when a law's data gives no cost or duration.
        /// </summary>
        public int MoneyCost = 10;
        public int BudgetCost = 10, Turn = 1;
        public _ResearchData Science;
        public _Law._Type Type;
        public _Law._Plan Plan;
        public _Law._Change Change;
        public int Budget, Money, Black, Happiness, Research, Democracy;
        public List<_CountryData> Countries, Exclusive;
        public _Ideology[] Ideologies;
        public _Parameter[] Parameters;
        public int[] Person;
        public List<_CountryData> Like, Dislike;
    }
}
