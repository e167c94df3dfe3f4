/*
 * Runs a parliamentary election when its calendar entry opens. routine_begin snapshots turnout,
 * applies the vote threshold and any first-party bonus set by constitutional amendments, and
 * shares the plenary's seats among active parties, treating each party's voters as a percentage of
 * a 100 total. The seat counts go into Data; routine_run then animates the results frame by frame,
 * and routine_end seats the lawmakers, records each party's election baselines and autosaves.
 * Opening also schedules the next election and a _VotePerson entry. While the election runs, the
 * parliament's currentRoutine points at it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

namespace Politics
{
    [Serializable]
    public class _Election : _Element
    {
        internal int Population;
        internal int Suffrage;
        internal int Turnout;
        internal int Blank;

        internal int Seats;
        internal List<_Data> Data;
        [NonSerialized] internal List<float> displayVotes;
        [NonSerialized] internal float displayTurnout;
        [NonSerialized] internal float displayBlank;
        [NonSerialized] internal int displayStatus;

        internal bool votersPaid;
        internal int votersCost
        {
            get
            {
                return 70;
            }
        }

        public _Election(int mode = 0)
        {
            Icon = new _Icon(16, 2);
        }

        [System.Runtime.Serialization.OnDeserializing]
        private void SetCountryRegionDefault(System.Runtime.Serialization.StreamingContext sc)
        {

        }

        internal override void Open(int id)
        {
            switch (id)
            {
                // Opening with id 2 runs the election at once, then books the next election
                // nextTurn turns ahead and a _VotePerson entry two turns after that, both in Shift
                // mode.
                case 2:
                    Checked = true;
                    routine_begin();

                    int nextTurn = 0;
                    // The result of amendment 3 sets the gap between elections: 25 turns by
                    // default and for results 5, 7 and 8, rising to 60 for result 51.
                    switch (Instance.Country.CheckAmendment(3))
                    {
                        case 5:
                        case 7:
                        case 8:
                            nextTurn = 25;
                            break;
                        case 6:
                            nextTurn = 30;
                            break;
                        case 9:
                            nextTurn = 35;
                            break;
                        case 19:
                            nextTurn = 40;
                            break;
                        case 44:
                            nextTurn = 45;
                            break;
                        case 45:
                            nextTurn = 50;
                            break;
                        case 46:
                            nextTurn = 55;
                            break;
                        case 51:
                            nextTurn = 60;
                            break;
                        default:
                            nextTurn = 25;
                            break;
                    }
                    Instance.Country.Calendar.Add(new _Election(), Instance.Turn + nextTurn, _Calendar.Mode.Shift);
                    Instance.Country.Calendar.Add(new _VotePerson(), Instance.Turn + nextTurn + 2, _Calendar.Mode.Shift);
                    break;
                case 4:
                    // Id 4 shows the final turnout and blank figures directly instead of the
                    // animated values.
                    displayTurnout = Turnout;
                    displayBlank = Blank;
                    break;
            }
        }



        internal override void routine_begin()
        {
            if (votersPaid)
            {
                // Paying for voters adds a random 0.8 to 1.5 to the player's voters, and
                // RemoveVotersQueue receives a third of that gain in each of its last three
                // arguments.
                float voters = _Random.Range(0.8f, 1.5f);
                Instance.Party.AddVoters(voters);
                Instance.Party.RemoveVotersQueue(0.5f, 0, voters / 3, voters / 3, voters / 3);
            }

            Instance.Country.Parliament.currentRoutine = this;

            // The plenary is rebuilt only when the first amendment of constitution entry 1 differs
            // from the stored AmendmentSeats, so the SeatNumber read below reflects the current
            // setting.
            if (Instance.Country.AmendmentSeats != Instance.Country.Constitution.Find(x => x.ID == 1).Amendments[0])
            {
                Instance.Country.AmendmentSeats = Instance.Country.Constitution.Find(x => x.ID == 1).Amendments[0];
                Instance.Country.Parliament.Plenary.ReCreate();
            }
            
            Population = Instance.Country.Population;
            Suffrage = Instance.Country.SuffrageCitizens.Count;
            Turnout = Instance.Country.TurnoutElectionCitizens.Count;
            Data = new List<_Data>();

            int threshold = 0;
            // Amendment 77 sets the threshold in vote percent, from 3 to 10; any other result
            // means no threshold.
            switch (Instance.Country.CheckAmendment(77))
            {
                case 21:
                    threshold = 3;
                    break;
                case 22:
                    threshold = 4;
                    break;
                case 23:
                    threshold = 5;
                    break;
                case 24:
                    threshold = 6;
                    break;
                case 25:
                    threshold = 7;
                    break;
                case 26:
                    threshold = 8;
                    break;
                case 27:
                    threshold = 10;
                    break;
                default:
                    threshold = 0;
                    break;
            }

            List<_Party> PartiesSort = Instance.Country.PartiesActive;
            PartiesSort = PartiesSort.OrderByDescending(x => x.Voters).ToList();
            // Each results row is [party ID, voters, seats], with seats starting at 0 and rows in
            // descending voter order; IDs are stored as floats and matched with ==.
            List < List<float> > results = new List<List<float>>();
            foreach (_Party p in PartiesSort)
            {
                results.Add(new List<float>() { p.ID, p.Voters, 0});
            }

            List<_Party> PartiesAbove = PartiesSort.FindAll(x => x.Voters >= threshold);
            List<_Party> PartiesBelow = PartiesSort.FindAll(x => x.Voters < threshold);
            _Party firstParty = PartiesSort.OrderByDescending(x => x.Voters).ToArray()[0];

            Seats = Instance.Country.Parliament.Plenary.SeatNumber;
            int seatsNumber = Seats;
            int bonusFirstPass = 0;
            int remainingSeats = seatsNumber;
            float totalPercentage = 100;
            bool bonusPassed = false;

            //Bonus Check
            if (PartiesSort.Count(x => x.Voters >= threshold) == 0)
            {
                // When no party reaches the threshold, every party takes part and totalPercentage
                // stays 100.
                PartiesAbove = PartiesSort;
            }
            else
            {
                // Otherwise the votes of parties below the threshold are dropped from the total,
                // so seats are shared over qualifying votes only.
                totalPercentage -= PartiesBelow.Sum(x => x.Voters);
            }

            switch (Instance.Country.CheckAmendment(123))
            {
                case 53:
                    // Under result 53, a first party with at least half the votes gets a plain
                    // proportional share but is still kept out of the remainder round below.
                    if (firstParty.Voters >= 50)
                    {
                        foreach (_Party p in PartiesAbove)
                        {
                            int seat = _Math.RoundDown((remainingSeats / totalPercentage) * p.Voters);
                            results.First(x => x[0] == p.ID)[2] += seat;
                        }
                        bonusPassed = true;
                        break;
                    }
                    // A first party short of a majority is given half the seats rounded up, e.g.
                    // 101 seats gives 51; the rest are shared among the other parties above the
                    // threshold, by their share of the votes left without the first party's.
                    bonusFirstPass = _Math.RoundUp(seatsNumber * 0.5f);
                    remainingSeats = seatsNumber - bonusFirstPass;
                    foreach (_Party p in PartiesAbove)
                    {
                        if (p.ID == firstParty.ID)
                        {
                            results.First(x => x[0] == p.ID)[2] += bonusFirstPass;
                        }
                        else
                        {
                            int seat = _Math.RoundDown((remainingSeats / (totalPercentage - firstParty.Voters)) * p.Voters);
                            results.First(x => x[0] == p.ID)[2] += seat;
                        }
                    }
                    bonusPassed = true;
                    // The first party's votes are deducted here too, so oneSeat used for rounding
                    // matches the shares above.
                    totalPercentage = totalPercentage-firstParty.Voters;
                    break;

                case 54:
                    // Result 54 gives the first party 5 extra seats on top of its proportional
                    // share of the remaining seats; bonusPassed stays false, so it can still take
                    // remainder seats.
                    bonusFirstPass = 5;
                    remainingSeats = seatsNumber - bonusFirstPass;
                    foreach (_Party p in PartiesAbove)
                    {
                        int seat = _Math.RoundDown((remainingSeats / totalPercentage) * p.Voters);
                        results.First(x => x[0] == p.ID)[2] += seat;
                    }
                    results.First(x => x[0] == firstParty.ID)[2] += bonusFirstPass;
                    break;

                default:
                    // Without a bonus, each qualifying party gets floor(seats / total × voters);
                    // for example, 100 seats, a total of 90 and a party at 30 give floor(33.33) =
                    // 33.
                    foreach (_Party p in PartiesAbove)
                    {
                        int seat = _Math.RoundDown((remainingSeats / totalPercentage) * p.Voters);
                        results.First(x => x[0] == p.ID)[2] += seat;
                    }
                    break;
            }

            // Seats short of or beyond seatsNumber after rounding down are settled by the remainders.
            int restSeats = seatsNumber - _Math.Round(results.Sum(x => x[2]));
            // oneSeat is the vote points one seat costs; 90 points over 100 seats give 0.9, so
            // voters 30 leave 30 % 0.9 = 0.3 as the remainder that ranks the party.
            float oneSeat = totalPercentage / remainingSeats;
            List<List<float>> resultsDifference = new List<List<float>>();

            if (restSeats > 0)
            {

                // Missing seats go first to qualifying parties with the largest remainders, ties
                // to more voters; a first party that took its bonus is left out.
                resultsDifference = results.Where(x => x[1] >= threshold).OrderByDescending(x => x[1] % oneSeat).ThenByDescending(x => x[1]).ToList();
                if (bonusPassed == true)
                {
                    resultsDifference.RemoveAll(x => x[0] == firstParty.ID);
                }
                // The for loop walks the list in order and the while loop starts it again, so when
                // more seats are missing than there are parties, some parties get more than one;
                // the Count check ends the loop if no party qualifies.
                while (restSeats > 0 && resultsDifference.Count > 0)
                {
                    for (int i = 0; i < resultsDifference.Count; i++)
                    {
                        results.First(x => x[0] == resultsDifference[i][0])[2] += 1;
                        restSeats--;
                        if (restSeats <= 0)
                        {
                            break;
                        }
                    }
                }
            }

            else if (restSeats < 0)
            {
                restSeats = Mathf.Abs(restSeats);
                // Surplus seats are taken back from the smallest remainders first, ties from fewer
                // voters, cycling the same way.
                resultsDifference = results.Where(x => x[1] >= threshold).OrderBy(x => x[1] % oneSeat).ThenBy(x => x[1]).ToList();
                if (bonusPassed == true)
                {
                    resultsDifference.RemoveAll(x => x[0] == firstParty.ID);
                }
                while (restSeats > 0 && resultsDifference.Count > 0)
                {
                    for (int i = 0; i < resultsDifference.Count; i++)
                    {
                        results.First(x => x[0] == resultsDifference[i][0])[2] -= 1;
                        restSeats--;
                        if (restSeats <= 0)
                        {
                            break;
                        }
                    }
                }
            }

            foreach (_Party p in PartiesSort)
            {
                // Data holds a row for every active party, seated or not, and is then sorted by
                // acronym for display.
                _Data data = new _Data(p);
                data.Lawmakers = (int)results.First(x => x[0] == p.ID)[2];
                Data.Add(data);
            }
            Data = Data.OrderBy(x => x.Party.Acronym).ToList();

            Instance.Game.Refresh();
            // Keeping the enumerator in routine_data lets routine_stop halt the animation.
            Main.Engine.StartCoroutine(routine_data = routine_run());
        }

        protected override IEnumerator routine_run()
        {
            // max is the highest vote share in Data and sets how long the animation runs.
            float max = Data.OrderByDescending(x => x.Percent).FirstOrDefault().Percent;
            Blank = routine_blank();

            displayTurnout = 0;
            displayBlank = 0;

            displayVotes = new List<float>();
            for (int i = 0; i < Data.Count; i++) displayVotes.Add(0);

            float uiSpeed;
            float count = 0;
            yield return _Routine.Wait01;

            while (count < max)
            {
                // uiSpeed is max/6 per second, so count reaches max in about six seconds whatever
                // the shares; a bar that passes its share is clamped to it on the next frame. With
                // max 0 the loop is skipped.
                uiSpeed = Time.deltaTime * ((max * 5) / 30);
                for (int i = 0; i < Data.Count; i++)
                {
                    if (Data[i].Percent > displayVotes[i])
                    {
                        displayVotes[i] += uiSpeed;
                    }
                    else
                    {
                        displayVotes[i] = Data[i].Percent;
                    }
                }

                // Turnout and blank counts rise in step with count/max; routine_end sets their
                // exact final values.
                displayTurnout = (count / max) * Turnout;
                displayBlank = (count / max) * Blank;

                count += uiSpeed;

                Instance.Game.Calendar.currentWindow.currentPage.Refresh();

                yield return null;
            }
            routine_end();
        }
        /// <summary>
        /// Empties the plenary, seats each party's won lawmakers, and stores voters, lawmakers and
        /// activists as the party's election baselines, which the next election's _Data reads as
        /// PercentPast.
        /// </summary>
        protected override void routine_end()
        {
            Instance.Country.Parliament.Plenary.Empty(false);

            foreach (_Data v in Data)
            {
                for (int i = 0; i < v.Lawmakers; i++) v.Party.AddLawmaker();
                v.Party.VotersElection = v.Party.Voters;
                v.Party.LawmakersElection = v.Party.Lawmakers.Count;
                v.Party.ActivistsElection = v.Party.Activists.Count;
            }
            Instance.Country.Parliament.Plenary.Refresh();

            displayStatus = 1;
            displayTurnout = Turnout;
            displayBlank = Blank;

            Instance.Game.Calendar.currentWindow.currentPage.Refresh();

            // Clearing currentRoutine and routine_data marks the election as finished before the
            // mission check and the autosave.
            Instance.Country.Parliament.currentRoutine = null;
            routine_data = null;

            _Mission.OnElection();
            Instance.Save(Instance._Type.Auto);
        }

        /// <summary>
        /// Blank votes are Corruption × 0.0005 plus 1% per point of negative Happiness, taken of
        /// Turnout with ±10% noise. Corruption 40, Happiness −10 and Turnout 1000 give 0.02 + 0.10
        /// = 0.12, so a maximum of 120 and a result between 108 and 132.
        /// </summary>
        internal int routine_blank()
        {
            float percent = Instance.Country.Corruption * 0.0005f;
            if (Instance.Country.Happiness < 0) percent += 0.01f * _Math.Absolute(Instance.Country.Happiness);
            int max = _Math.Round(Turnout * percent);
            return _Math.Round(_Random.Range(max * 0.9f, max * 1.1f));
        }

        /// <summary>
        /// Stores the party ID and looks the party up in World.Parties on each access; Percent is
        /// the party's voters at this election, PercentPast those recorded at the previous one.
        /// </summary>
        [Serializable]
        internal class _Data
        {
            internal int partyID;
            internal int Lawmakers;
            internal float Percent, PercentPast;
            internal _Party Party
            {
                get
                {
                    return Instance.World.Parties.Find(x => x.ID == partyID);
                }
            }

            internal _Data(_Party party)
            {
                partyID = party.ID;
                Percent = party.Voters;
                PercentPast = party.VotersElection;
            }
        }
    }
}
