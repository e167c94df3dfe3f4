/*
 * Base for groups tied to a country through countryID, holding a list of ideologies with ranked
 * and sign-filtered views.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Politics
{
    [Serializable]
    public abstract class _Group : _Data
    {
        internal int countryID;
        internal List<_Ideology> Ideologies;

        internal _Country Country
        {
            get
            {
                return Instance.World.Countries.Find(x => x.ID == countryID);
            }
        }

        internal List<_Ideology> RankIdeologies
        {
            get
            {
                // Each view builds a new list on every access.
                return Ideologies.OrderByDescending(x => x.Number).ToList();
            }
        }

        internal List<_Ideology> RankIdeologiesPositive
        {
            get
            {
                // The positive and negative views keep list order instead of sorting, and
                // ideologies with Number 0 appear in neither.
                return Ideologies.Where(x => x.Number > 0).ToList();
            }
        }

        internal List<_Ideology> RankIdeologiesNegative
        {
            get
            {
                return Ideologies.Where(x => x.Number < 0).ToList();
            }
        }
    }
}
