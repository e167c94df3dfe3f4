/*
 * Covers three things: polls that collect figures, what polls cost, and research items that take
 * time to finish and unlock content. A _Poll fills intData and floatData only when Open is called
 * with id 2, and its own ID picks what is gathered. Price starts from the base Money that
 * _PollData derives from its Cost tier and shifts it by how far the requested turn is from the
 * current one. A _Research works out its Time from the game speed and the number of researches
 * already held, then scales it by its data's Time tier. Add registers a research with the country
 * once, and the list properties build new element objects from Lib entries tied to this research's
 * ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using UnityEngine;

namespace Politics
{
    [Serializable]
    public class _Poll : _Element
    {
        /// <summary>
        /// Rows of integers whose meaning depends on ID: for poll 1 each row is a party ID followed
        /// by that party's ideology numbers sorted by ideology ID; for polls 3 to 7 each row holds
        /// a single value.
        /// </summary>
        internal List<List<int>> intData;
        /// <summary>
        /// For poll 3 this runs parallel to intData, so floatData[i] is the voter figure of the
        /// party in intData[i]; poll 2 stores one value.
        /// </summary>
        internal List<float> floatData;

        /// <summary>
        /// Picks the branch in Open and GetName; Data reads Lib.Polls[ID - 1], so poll IDs are
        /// 1-based.
        /// </summary>
        internal int ID;

        public _Poll(_PollData d)
        {
            ID = d.ID;
            intData = new List<List<int>>();
            floatData = new List<float>();
            Icon = new _Icon(16, 4);
        }

        /// <summary>
        /// Only id 2 gathers data and sets Checked; any other id leaves the poll untouched. The
        /// lists are not cleared first, so a second call with id 2 appends more rows.
        /// </summary>
        internal override void Open(int id)
        {
            if (id == 2)
            {
                switch (ID)
                {
                    case 1:
                        foreach (var p in Instance.Country.PartiesActive)
                        {
                            var row = new List<int>();
                            row.Add(p.ID);
                            foreach (var ideology in p.Ideologies.OrderBy(x => x.ID))
                                row.Add(ideology.Number);
                            intData.Add(row);
                        }
                        break;
                    case 2:
                        floatData.Add(Instance.Country.Trends.presidentMan);
                        break;
                    case 3:
                        // Sorted by voters, highest first, so index 0 of both lists is the leading
                        // party.
                        foreach (var p in Instance.Country.PartiesActive.OrderByDescending(x => x.Voters))
                        {
                            intData.Add(new List<int> { p.ID });
                            floatData.Add(p.Voters);
                        }
                        break;
                    case 4:
                        // With no laws available nothing is added and Trends.lawsApprove keeps its
                        // previous contents.
                        if (Instance.Country.AvailableLawsWrite.Count > 0)
                        {
                            // A coin flip picks one law or two; Trends.lawsApprove is then cleared
                            // and refilled so it lists exactly the laws this poll reports.
                            var laws = _Random.Probability(0.5f) ? Instance.Country.AvailableLawsWrite.Random(1) : Instance.Country.AvailableLawsWrite.Random(2);
                            Instance.Country.Trends.lawsApprove.Clear();
                            foreach (var law in laws)
                            {
                                Instance.Country.Trends.lawsApprove.Add(law.ID);
                                intData.Add(new List<int> { law.ID });
                            }
                        }
                        break;
                    case 5:
                        // Same pattern as poll 4, but draws from laws available for removal and
                        // writes to Trends.lawsRemove.
                        if (Instance.Country.AvailableLawsRemove.Count > 0)
                        {
                            var laws = _Random.Probability(0.5f) ? Instance.Country.AvailableLawsRemove.Random(1) : Instance.Country.AvailableLawsRemove.Random(2);
                            Instance.Country.Trends.lawsRemove.Clear();
                            foreach (var law in laws)
                            {
                                Instance.Country.Trends.lawsRemove.Add(law.ID);
                                intData.Add(new List<int> { law.ID });
                            }
                        }
                        break;
                    case 6:
                        intData.Add(new List<int> { Instance.Country.Trends.presidentAge });
                        break;
                    case 7:
                        intData.Add(new List<int> { Instance.World.mainIdeologyID });
                        break;
                }

                Checked = true;
            }
        }
        /// <summary>
        /// Example: a Normal poll (base 23) for a turn two away costs 23, for the current turn 25,
        /// and for a turn seven or more away 18. The result never goes below 5.
        /// </summary>
        internal static int Price(_PollData d, int turn)
        {
            // The absolute value prices past and future turns the same way.
            int distance = Math.Abs(turn - Instance.Turn);

            int money = d.Money;
            // A distance of 2 is neutral: nearer turns cost more and farther ones less, with the
            // discount capped at 5.
            switch (distance)
            {
                case 0: money += 2; break;
                case 1: money++; break;
                case 3: money--; break;
                case 4: money -= 2; break;
                case 5: money -= 3; break;
                case 6: money -= 4; break;
                case 2: break;
                default: money -= 5; break;
            }

            return Math.Max(5, money);
        }

        /// <summary>
        /// Polls 2 and 6 can hold several '|'-separated name variants, chosen by country. Example:
        /// for text "A | B | C" and country 2, variants[2] is " C", and the trimming gives "C".
        /// </summary>
        internal string GetName(int countryID)
        {
            if (Language.Polls[ID].Elements[0].Contains('|'))
            {
                switch (ID)
                {
                    case 2:
                    case 6:
                        string[] variants = Language.Polls[ID].Elements[0].Split('|');

                        string name;
                        // Countries 1, 6, 7, 16, 18 and 20 take the second variant, country 2 the
                        // third, and all others the first.
                        switch (countryID)
                        {
                            case 1:
                            case 6:
                            case 7:
                            case 16:
                            case 18:
                            case 20:
                                name = variants[1];
                                break;
                            case 2:
                                name = variants[2];
                                break;
                            default: name = variants[0]; break;

                        }

                        // Only one leading and one trailing space are removed, which covers the
                        // spaces around each '|'.
                        if (name[0] == ' ') name = name.Remove(0, 1);
                        if (name.Last() == ' ') name = name.Remove(name.Count() - 1, 1);
                        return name;
                }
            }

            // Other IDs, and text without '|', return the raw string, including any '|' it
            // contains.
            return Language.Polls[ID].Elements[0];

        }

        internal _PollData Data => Lib.Polls[ID - 1];
    }

    public class _PollData : _DataOld
    {
        public _ResearchData Research;
        public _Cost Cost;

        /// <summary>
        /// Base poll price for each tier; any value outside the four tiers falls back to the Cheap
        /// price.
        /// </summary>
        public int Money
        {
            get
            {
                switch (Cost)
                {
                    case _Cost.Cheap: return 15;
                    case _Cost.Normal: return 23;
                    case _Cost.Overpriced: return 32;
                    case _Cost.Expensive: return 40;
                    default: return 15;
                }
            }
        }

        public enum _Cost
        {
            Cheap,
            Normal,
            Overpriced,
            Expensive
        }
    }

    [Serializable]
    public class _Research : _Alert
    {
        internal int Progress;
        internal int Time;
        internal int TurnResearched;

        /// <summary>
        /// Example: Progress 45 with Time 300 gives 15.
        /// </summary>
        internal float Percent => (float)Progress / Time * 100f;

        /// <summary>
        /// Parameterless construction gives a default Time of 300.
        /// </summary>
        public _Research()
        {
            Time = 300;
        }
        /// <summary>
        /// Example: at speed 1 with 4 researches already held, Time = 15 + 4 * 8 = 47, and a Long
        /// research then scales this by 1.3 through _Math.Round.
        /// </summary>
        public _Research(_ResearchData data)
        {
            ID = data.ID;

            switch (Instance.Data.Speed)
            {
                case 0:
                // Speed 0 and any unknown speed share this case: the slowest base and the largest
                // cost per research already held.
                default: Time = 18; Time += Instance.Country.Researches.Count * 10; break;
                case 1: Time = 15; Time += Instance.Country.Researches.Count * 8; break;
                case 2: Time = 13; Time += (int)(Instance.Country.Researches.Count * 6.5f); break;
            }

            // Short leaves the speed-based Time unscaled.
            switch (data.Time)
            {
                case _Time.Medium: Time = _Math.Round(Time * 1.15f); break;
                case _Time.Long: Time = _Math.Round(Time * 1.3f); break;
                case _Time.Eternal: Time = _Math.Round(Time * 1.5f); break;
            }
        }

        public enum _Era
        {
            First,
            Second,
            Third
        }

        public enum _Time
        {
            Short,
            Medium,
            Long,
            Eternal
        }


        internal enum AddMode
        {
            Start,
            Game
        }


        /// <summary>
        /// A research whose ID the country already has is ignored. In Game mode the single-argument
        /// Add is also run and the game view refreshed; Start mode only records it.
        /// </summary>
        internal static void Add(_Research research, AddMode mode)
        {
            if (!Instance.Country.Researches.Any(x => x.ID == research.ID))
            {
                research.TurnResearched = Instance.Turn;
                Instance.Country.Researches.Add(research);
                // Media already filters by the current country and this research ID, so only
                // matching media reach the country.
                foreach (var m in research.Media)
                    Instance.Country.Media.Add(m);

                if (mode == AddMode.Game)
                {
                    Add(research);
                    Instance.Game.Refresh();
                }

                if (Instance.Data.Achievements)
                {
                    // Achievement 12 needs every research in Lib to be held and the game to be
                    // past turn 10.
                    if (Instance.Country.Researches.Count == Lib.Researches.Count && Instance.Turn > 10)
                        _Achievement.Complete(12);
                }
            }
        }

        /// <summary>
        /// Laws whose Science matches this research; a law with a non-empty Exclusive list is
        /// included only when the current country is on it.
        /// </summary>
        public List<_Law> Laws
        {
            get
            {
                List<_Law> list = new List<_Law>();
                foreach (var d in Lib.Laws.Values)
                {
                    if (d.Science.ID == ID)
                    {
                        if (d.Exclusive.Count > 0)
                        {
                            if (!d.Exclusive.Any(x => x.ID == Instance.Country.ID))
                                continue;
                        }

                        list.Add(new _Law(d));
                    }
                }
                return list;
            }
        }
        public List<_Mission> Missions
        {
            get
            {
                List<_Mission> list = new List<_Mission>();
                foreach (var d in Lib.Missions.Values)
                {
                    if (d.Research.ID == ID)
                        list.Add(new _Mission(d, false));
                }
                return list;
            }
        }
        /// <summary>
        /// Banks are included only if the current country is among their Countries and they belong
        /// to this research.
        /// </summary>
        public List<_Bank> Banks
        {
            get
            {
                List<_Bank> list = new List<_Bank>();
                foreach (var d in Lib.Banks)
                {
                    if (d.Countries.Any(x => x.ID == Instance.Country.ID) && d.Research.ID == ID)
                        list.Add(new _Bank(d));
                }
                return list;
            }
        }
        public List<_Poll> Polls
        {
            get
            {
                List<_Poll> list = new List<_Poll>();
                foreach (var d in Lib.Polls)
                {
                    if (d.Research.ID == ID)
                        list.Add(new _Poll(d));
                }
                return list;
            }
        }
        public List<_Event> Events
        {
            get
            {
                List<_Event> list = new List<_Event>();
                foreach (var d in Lib.Events)
                    if (d.Science.ID == ID)
                        list.Add(new _Event(d, 0));

                return list;
            }
        }
        public List<_Media> Media
        {
            get
            {
                List<_Media> list = new List<_Media>();
                foreach (var d in Lib.Media)
                {
                    if (d.Countries.Any(x => x.ID == Instance.Country.ID) && d.Research.ID == ID)
                        list.Add(new _Media(d));
                }
                return list;
            }
        }

        /// <summary>
        /// Indexed by ID directly, unlike polls and tutorials, which use ID - 1.
        /// </summary>
        internal _ResearchData Data => Lib.Researches[ID];

        [OnDeserializing]
        void SetCountryRegionDefault(StreamingContext sc)
        {
        }
    }

    public class _ResearchData : _DataOld
    {
        public _Research._Time Time;
        public _ResearchData Parent;
        public List<_CountryData> Countries;

        public _Ideology[] Ideologies;


        /// <summary>
        /// The first parameter tied to this research, or null when none is.
        /// </summary>
        public _ParameterData Parameter => Lib.Parameters.FirstOrDefault(x => x.Research.ID == ID);
        public _BankData[] Banks => Lib.Banks.Where(x => x.Research.ID == ID).ToArray();
    }
}
