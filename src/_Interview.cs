/*
 * Models a booked media interview. The constructor ties a party member to a media outlet and marks
 * them busy. Open draws, once, which share of the country's interview-eligible citizens become
 * followers. Price quotes the cost of booking for a given turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Politics
{
    [System.Serializable]
    public class _Interview : _Element
    {
        internal _Person Member;
        internal List<_Citizen> Followers;
        internal _Mission Mission;

        internal int ID;


        public _Interview(_Media m, _Person p)
        {
            // Only the media ID is kept; the Media property looks the outlet up on each access and
            // throws if no outlet has that ID.
            ID = m.ID;

            Member = p;
            p.Busy = 1;

            Followers = new List<_Citizen>();

            Icon = new _Icon(16, 0);
        }


        internal override void Open(int id)
        {
            if (id == 2)
            {
                // Openend guards the draw, so reopening never adds followers twice.
                if (!Openend)
                {
                    float share = Media.Followers;

                    share += 0.010F * Member.Party.Popularity;
                    share += 0.005F * Member.Party.Lawmakers.Count;

                    // A President adds a bonus from the party's popularity, not their own; other
                    // degrees add nothing here.
                    switch (Member.Degree)
                    {
                        case _Person._Degree.Activist:
                            share += 0.010F * Member.Popularity.Value;
                            break;
                        case _Person._Degree.Lawmaker:
                            share += 0.020F * Member.Popularity.Value;
                            break;
                        case _Person._Degree.President:
                            share += 0.03F * Member.Party.Popularity;
                            break;
                    }

                    List<_Week> elections = Instance.Country.Calendar.Year.FindElements<_Election>();

                    // Only the election nearest the current week counts. One week away adds 0.1,
                    // falling by 0.02 per week to 0.02 at five weeks. Zero or more than five weeks
                    // adds nothing.
                    if (elections.Count > 0)
                    switch (_Week.Distance(elections.OrderBy(x => _Week.Distance(x, Instance.Country.Calendar.Week)).First(), Instance.Country.Calendar.Week))
                    {
                        case 1:
                            share += 0.1F;
                            break;
                        case 2:
                            share += 0.08F;
                            break;
                        case 3:
                            share += 0.06F;
                            break;
                        case 4:
                            share += 0.04F;
                            break;
                        case 5:
                            share += 0.02F;
                            break;
                    }

                    // Clamping to 0..1 keeps max within the citizen count, so the loop stays
                    // inside the list.
                    share = Mathf.Clamp(share, 0.0F, 1.0F);

                    // Followers are the first max citizens of a shuffled list. Example: a base of
                    // 0.2, party popularity 10 (+0.1), 4 lawmakers (+0.02), a lawmaker with
                    // popularity 5 (+0.1) and an election two weeks off (+0.08) give 0.5, so 300
                    // citizens yield 150 followers.
                    List<_Citizen> citizens = Instance.Country.TurnoutInterviewCitizens.OrderRandom().ToList();

                    int max = _Math.RoundDown(Instance.Country.TurnoutInterviewCitizens.Count * share);

                    for (int i = 0; i < max; i++)
                    {
                        Followers.Add(citizens[i]);
                    }

                    Openend = true;
                }
            }
        }


        /// <summary>
        /// Base 7 plus the outlet's money, adjusted by turns away: +2 now, 0 at 1 to 2, minus 2 at
        /// 3 to 4, minus 4 at 5 to 6, minus 7 beyond. Then minus twice the member's popularity,
        /// times the outlet's popularity, floored at 5 and rounded up. Example: money 10, three
        /// turns away, popularity 2 and outlet popularity 1.5 give (7+8-4)×1.5 = 16.5, charged as
        /// 17.
        /// </summary>
        internal static int Price(_Media media, _Person p, int turn)
        {
            int distance = Math.Abs(turn - Instance.Turn);

            float price = 7.0F;

            switch (distance)
            {
                case 0:
                    price += media.Money + 2;
                    break;
                case 1:
                case 2:
                    price += media.Money;
                    break;
                case 3:
                case 4:
                    price += media.Money - 2;
                    break;
                case 5:
                case 6:
                    price += media.Money - 4;
                    break;
                default:
                    price += media.Money - 7;
                    break;
            }

            price -= p.Popularity.Value * 2;
            price *= media.Popularity;

            return _Math.RoundUp(Math.Max(5.0F, price));
        }


        internal _Media Media { get { return Instance.Country.Media.First(x => x.ID == ID); } }
    }
}
