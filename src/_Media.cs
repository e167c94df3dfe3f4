/*
 * Tracks one media outlet's popularity and ideology, with fixed details from _MediaData. Its cost
 * and reach are computed on each read.
 */
using System;

namespace Politics
{
    [Serializable]
    public class _Media
    {
        internal float Popularity;
        internal int Ideology,
            ID;

        public _Media(_MediaData d)
        {
            ID = d.ID;
            Popularity = 1;
        }

        internal int Money
        {
            get
            {
                int cost = Data.Popularity switch
                {
                    _MediaData._Popularity.Local => 20,
                    _MediaData._Popularity.Regional => 40,
                    _MediaData._Popularity.National => 60,
                    _MediaData._Popularity.International => 80,
                    _ => 20,
                };
                // At Activeness 50 the multiplier is 1.0, so a National outlet costs 60; at 0 it
                // is 0.5, so a Local outlet costs 10.
                float multiplier = 0.5f + (Instance.Country.Activeness * 0.01f);

                return _Math.RoundUp(cost * multiplier);
            }
        }
		
        internal float Followers
        {
            get
            {
                float followers = Data.Popularity switch
                {
                    _MediaData._Popularity.Local => 0.1f,
                    _MediaData._Popularity.Regional => 0.2f,
                    _MediaData._Popularity.National => 0.3f,
                    _MediaData._Popularity.International => 0.4f,
                    _ => 0.1f,
                };

                // An Ideology of 0 gives no bonus.
                if (Ideology > 0)
                {
                    // The party's top-ranked ideology adds 0.2 and its second adds 0.1; any other
                    // index, including -1 when not found, adds nothing.
                    switch (Instance.Party.RankIdeologies.FindIndex(x => x.ID == Ideology))
                    {
                        case 0:
                            followers += 0.2f;
                            break;
                        case 1:
                            followers += 0.1f;
                            break;
                    }
                }

                return followers * Popularity;
            }
        }

        /// <summary>
        /// Lib.Media is indexed from zero, so media IDs start at 1.
        /// </summary>
        internal _MediaData Data => Lib.Media[ID - 1];
    }
}
