/*
 * Plain data for one amendment: a linked _LawData, order and default values, a list of countries,
 * a Size array and integer modifiers such as Budget and Happiness.
 */
using System.Collections.Generic;

namespace Politics
{
    public class _AmendmentData : _DataOld
    {
        public _LawData Law;
        public int Order;
        public int Default;
        public List<_CountryData> Countries;
        public int[] Size;
        public int Democracy;
        public int Budget;
        public int Happiness;
        public int Research;
        public int Population;
        public int Job;
    }
}
