/*
 * Models one political party in a country simulation: its names, members, party money and black
 * money, credits, missions, voter share and yearly records, plus nested classes for AI behaviour,
 * statistics and trends. A party comes from library data or Generate, and Initialize must then
 * build its lists, Stats, Trends and, for any party other than Instance.Party, an AI. Load
 * re-links the back-references that serialization skips. Each week EndWeek runs member events,
 * then either the money, mission and voter steps for Instance.Party or the AI routine, and may
 * apply one queued voter change. Voter share moves zero-sum against competitors, and AI votes come
 * from summed integer points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using UnityEngine;
namespace Politics
{
    [Serializable]
    public partial class _Party: _Group
    {
        /// <summary>
        /// Name and Acronym choose between the original and international pairs according to the
        /// current language. An empty string in one falls back to the other.
        /// </summary>
        public string NameOriginal;
        public string AcronymOriginal;
        public string NameInternational;
        public string AcronymInternational;
        /// <summary>
        /// Remove sets this to Inactive. A new party starts at Active, the enum's zero value.
        /// </summary>
        internal _Status Status;
        internal List<_Trait> Traits;
        internal _Type Type;
        /// <summary>
        /// The data constructor copies this from the data entry, and Generate sets it to 1.
        /// </summary>
        public int Size;
        public _Time Time;
        internal List<_Alert> Alerts;
        internal List<_Message> Messages;
        /// <summary>
        /// One-based index into Lib.Colors, since ColorData reads entry ColorID - 1. Generate sets
        /// 1, so 0 would read before the table's start.
        /// </summary>
        internal int ColorID;
        internal bool Include = true;
        /// <summary>
        /// Initialize creates this only when the party is not Instance.Party, so it stays null for
        /// that party. EndWeek and Load test the same condition before touching it.
        /// </summary>
        internal _AI AI;
        /// <summary>
        /// A second balance beside Money. AddBlack and RemoveBlack move it, and EndWeekMoney adds
        /// BlackBalance to it each week.
        /// </summary>
        internal int Black;
        /// <summary>
        /// Every person behind Leader, Lawmakers, Activists and the average properties.
        /// EndWeekMembers walks it backwards while its calls act on members.
        /// </summary>
        internal List<_Person> Members;
        internal List<_Person> FormerMembers;
        /// <summary>
        /// Holds a member's ID, not an index. Leader looks it up in Members, and RemoveLawmaker
        /// sets it to 0 before choosing a new leader.
        /// </summary>
        internal int LeaderID;
        internal int LawmakersElection;
        internal int ActivistsElection;
        internal List<_Mission> Missions;
        /// <summary>
        /// Party funds. For Instance.Party, EndWeekMoney adds MoneyBalance each week, but sets 0
        /// instead when the result would be negative.
        /// </summary>
        internal int Money;
        internal int MoneyFundraise;
        /// <summary>
        /// Open credits. Each week EndWeekMoney lowers a credit's Debt by its Data.Cost and drops
        /// the credit once Debt reaches 0, while MoneyCredit charges the same costs against income.
        /// </summary>
        internal List<_Bank> Credits;
        internal _Stats Stats;
        internal _Trends Trends;
        /// <summary>
        /// Share of the vote in percent. AddVoters and RemoveVoters keep it between 0 and 100 and
        /// move the same amount the other way across competitors.
        /// </summary>
        internal float Voters;
        /// <summary>
        /// Pending voter changes and each one's weekly chance, kept as parallel lists of equal
        /// length. EndWeek only looks at index 0 and removes an entry from both lists together.
        /// </summary>
        internal List<float> VotersQueue;
        internal List<float> VotersQueueProbabilty;
        internal float VotersAddRate = 1f;
        internal float VotersRemoveRate = 1f;
        internal float VotersElection;
        /// <summary>
        /// One value per year for Voters, Money and Black. Entry 0 comes from InitializeYearbook
        /// and each AddYearbook appends one, so entry n belongs to the year whose ID is n in the
        /// Yearbook*Change methods.
        /// </summary>
        internal List<float> YearbookVoters;
        internal List<int> YearbookMoney;
        internal List<int> YearbookBlack;





        /// <summary>
        /// When the current language matches the language of the country in this party's data
        /// entry, the original name wins and the international name is only a fallback for an empty
        /// string. For any other language the order is swapped. For example, with NameOriginal
        /// empty and the languages equal, NameInternational is returned. A null name does not equal
        /// "" and is returned as it is.
        /// </summary>
        internal string Name
        {
            get
            {
                if (Language.Current.ID == Data.Country.Language.ID)
                {
                    if (NameOriginal == "")
                    {
                        return NameInternational;
                    }
                    return NameOriginal;
                }
                else
                {
                    if (NameInternational == "")
                    {
                        return NameOriginal;
                    }
                    return NameInternational;
                }
            }
        }
        /// <summary>
        /// Applies the same language rule as Name to the acronym pair.
        /// </summary>
        internal string Acronym
        {
            get
            {
                if (Language.Current.ID == Data.Country.Language.ID)
                {
                    if (AcronymOriginal == "")
                    {
                        return AcronymInternational;
                    }
                    return AcronymOriginal;
                }
                else
                {
                    if (AcronymInternational == "")
                    {
                        return AcronymOriginal;
                    }
                    return AcronymInternational;
                }
            }
        }
        /// <summary>
        /// Joins the two: Name New Party and Acronym NP give New Party (NP).
        /// </summary>
        internal string Fullname
        {
            get
            {
                return Name + " (" + Acronym + ")";
            }
        }
        /// <summary>
        /// Builds a tag from the ID with a trailing space. ID 7 gives $p7 followed by a space.
        /// </summary>
        internal string Sprite
        {
            get
            {
                return "$p" + ID + " ";
            }
        }
        /// <summary>
        /// Every active party of the country except this one, matched by ID and rebuilt on each
        /// read. AddVoters and RemoveVoters split their transfers over this list, and
        /// EndWeekMembers picks defection targets from it.
        /// </summary>
        internal List<_Party> Competitors
        {
            get
            {
                return Country.PartiesActive.FindAll(x => x.ID != ID);
            }
        }
        /// <summary>
        /// Like Competitors, but drawn from the parties in the country's parliament.
        /// </summary>
        internal List<_Party> CompetitorsParliament
        {
            get
            {
                return Country.Parliament.Parties.FindAll(x => x.ID != ID);
            }
        }
        /// <summary>
        /// Orders competitors by their score on this party's top-ranked ideology, then on its
        /// second. This party needs at least two ranked ideologies, and every competitor must rank
        /// both IDs, or First throws.
        /// </summary>
        internal List<_Party> IdeologyCompetitors
        {
            get
            {
                return Competitors.OrderByDescending(x => x.RankIdeologies.First(y => y.ID == RankIdeologies[0].ID).Number).ThenByDescending(x => x.RankIdeologies.First(y => y.ID == RankIdeologies[1].ID).Number).ToList();
            }
        }

        /// <summary>
        /// Average member loyalty. With no members the float division 0/0 yields NaN rather than
        /// throwing. Popularity and Experience below follow the same rule.
        /// </summary>
        internal float Loyalty
        {
            get
            {
                return Members.Sum(x => x.Loyalty.Value) / (float)Members.Count;
            }
        }

        internal float Popularity
        {
            get
            {
                return Members.Sum(x => x.Popularity.Value) / (float)Members.Count;
            }
        }
        internal float Experience
        {
            get
            {
                return Members.Sum(x => x.Experience.Value) / (float)Members.Count;
            }
        }
        /// <summary>
        /// Total scandal count of all members, not an average.
        /// </summary>
        internal float Scandals
        {
            get
            {
                return Members.Sum(x => x.Scandals);
            }
        }
        /// <summary>
        /// Leaves every list null. Generate uses this constructor, and Initialize must run before
        /// the party takes part in a turn.
        /// </summary>
        public _Party()
        {

        }
        /// <summary>
        /// Builds a party from a library entry. IDs, colour and both name pairs come from the data,
        /// ideologies and time pass through DeepCloneSerialization, and Type keeps its default
        /// Real. Lists, Stats and AI stay unset until Initialize.
        /// </summary>
        public _Party(_PartyData data, int countryID)
        {
            ID = data.ID;
            ColorID = data.Color.ID;
            NameOriginal = data.Name;
            AcronymOriginal = data.Acronym;
            NameInternational = data.NameInternational;
            AcronymInternational = data.AcronymInternational;
            Ideologies = data.Ideologies.ToList().DeepCloneSerialization();
            Size = data.Size;
            Time = data.Time.DeepCloneSerialization();
            this.countryID = countryID;

        }
        /// <summary>
        /// Sets up all runtime state for country c. The lists are replaced, so calling this on a
        /// party that already has members leaves it holding empty lists. The AI check compares with
        /// Instance.Party as it stands when this runs. At the end the party is registered in
        /// c.RelationsParties.
        /// </summary>
        internal void Initialize(_Country c)
        {
            countryID = c.ID;
            Members = new List<_Person>();
            FormerMembers = new List<_Person>();
            Messages = new List<_Message>();
            Missions = new List<_Mission>();
            Credits = new List<_Bank>();
            Alerts = new List<_Alert>();
            VotersQueue = new List<float>();
            VotersQueueProbabilty = new List<float>();
            // Stats records the current turn as turnStart here, so Duration counts from
            // Initialize.
            Stats = new _Stats(this);
            Trends = new _Trends(this);
            Traits = new List<_Trait>();

            if (Instance.Party != this)
            {
                AI = new _AI(this);
            }
            // The data constructor or Generate may already have filled Ideologies. Only a null or
            // empty list gets one zero-valued entry per library ideology.
            if (Ideologies == null || Ideologies.Count == 0)
            {
                List<_Ideology> ideologies = new List<_Ideology>();
                foreach (_IdeologyData data in Lib.Ideologies)
                {
                    ideologies.Add(new _Ideology(0, data));
                }
                Ideologies = ideologies.ToList();
            }
            c.RelationsParties.Add(this);
        }
        /// <summary>
        /// Marks the party inactive and stamps Stats.turnEnd so that Stats.Duration covers its
        /// active span. It then posts message 8 with the party ID. This method itself takes nothing
        /// out of any list, including members.
        /// </summary>
        internal void Remove()
        {
            Status = _Status.Inactive;
            Stats.turnEnd = Instance.Turn;
            _Message.Add(8, ID);
        }
        /// <summary>
        /// Runs the party's weekly update in a fixed order: members first, then either the
        /// Instance.Party steps or the AI, then at most one queued voter change, and last the
        /// statistics refresh.
        /// </summary>
        internal void EndWeek()
        {
            // A failure inside EndWeekMembers is logged with the member count and whether any
            // member is null, so the remaining steps still run this week.
            try
            {
                EndWeekMembers();
            }
            catch (Exception e)
            {
                Log.ERROR(38, e, Members.Count, Members.Any(x => x == null));
            }
            if (Instance.Party == this)
            {
                EndWeekMoney();
                EndWeekMissions();
                EndWeekVoters();
            }
            else
            {
                AI.EndWeek();
            }
            // Only the head of the queue is tried. If its roll fails it stays for next week, and
            // later entries wait behind it. On success the value and its chance are removed
            // together so both lists stay aligned.
            if (VotersQueue.Count > 0)
            {
                if (_Random.Probability(VotersQueueProbabilty[0]))
                {
                    ChangeVoters(VotersQueue[0]);
                    VotersQueue.RemoveAt(0);
                    VotersQueueProbabilty.RemoveAt(0);
                }
            }
            Stats.EndWeek();
        }
        /// <summary>
        /// Ages every member by one year. Yearbook values are appended only for Instance.Party, so
        /// other parties never grow those lists here.
        /// </summary>
        internal void EndYear()
        {
            foreach (_Person member in Members)
            {
                member.Age++;
            }
            if (this == Instance.Party)
            {
                AddYearbook();
            }
        }
        /// <summary>
        /// Looks up the library entry for this party. If any entry has this ID, the entry at
        /// position ID - 1 is returned, which relies on library IDs being 1-based and in order.
        /// Otherwise the first entry is returned, so a custom party with ID 100000 that is absent
        /// from the library reads Lib.Parties[0].
        /// </summary>
        internal _PartyData Data
        {
            get
            {
                if (Lib.Parties.Any(x => x.ID == ID))
                {
                    return Lib.Parties[ID - 1];
                }
                return Lib.Parties[0];
            }
        }
        /// <summary>
        /// ColorID is one-based: ColorID 3 reads Lib.Colors[2].
        /// </summary>
        internal _ColorData ColorData
        {
            get
            {
                return Lib.Colors[ColorID - 1];
            }
        }
        /// <summary>
        /// Restores the Party back-reference of Stats and, for parties other than Instance.Party,
        /// of the AI. Both fields are NonSerialized and are null after loading.
        /// </summary>
        internal void Load()
        {
            Stats.Party = this;
            if (Instance.Party != this)
            {
                AI.Party = this;
            }

        }

        /// <summary>
        /// Creates a blank party of the given type. A Custom party takes the first free ID at or
        /// above 100000 among Parties.Data.Custom: if 100000 and 100001 are taken it gets 100002. A
        /// Random party gets New Party and NP as original names and the defaults as international
        /// names, while Real leaves the names unset. Every type gets one zero-valued entry per
        /// library ideology, colour 1, size 1 and a Time for the current year, but no lists, so
        /// Initialize must follow.
        /// </summary>
        internal static _Party Generate(_Type type, int countryID)
        {
            _Party party = new _Party();
            switch (type)
            {
                case _Type.Custom:
                    {
                        int id = 100000;
                        while (Parties.Data.Custom.Any(x => x.ID == id))
                        {
                            id++;
                        }
                        party.ID = id;
                        party.AcronymOriginal = Parties.DefaultAcronym;
                        party.AcronymInternational = Parties.DefaultAcronym;
                        party.NameOriginal = Parties.DefaultName;
                        party.NameInternational = Parties.DefaultName;
                        break;
                    }
                case _Type.Random:
                    {
                        party.AcronymOriginal = "NP";
                        party.AcronymInternational = Parties.DefaultAcronym;
                        party.NameOriginal = "New Party";
                        party.NameInternational = Parties.DefaultName;
                        break;
                    }
                default:
                    break;
            }

            List<_Ideology> ideologies = new List<_Ideology>();
            foreach (_IdeologyData data in Lib.Ideologies)
            {
                ideologies.Add(new _Ideology(0, data));
            }
            party.Ideologies = ideologies.ToList();


            party.countryID = countryID;
            party.ColorID = 1;
            party.Size = 1;
            party.Time = new _Time(Engine.currentYear);
            party.Type = type;

            return party;
        }
        /// <summary>
        /// Scores each law once with LawPoints, then sorts by score, highest first. The lookup goes
        /// through laws.IndexOf, so a law listed twice uses the score of its first position, which
        /// is the same value. OrderByDescending is stable, so laws with equal scores keep their
        /// input order.
        /// </summary>
        internal List<_Law> RankLaws(List<_Law> laws)
        {
            int[] scores = new int[laws.Count];
            for (int i = 0; i < laws.Count; i++)
            {
                scores[i] = LawPoints(laws[i]);
            }
            return laws.OrderByDescending(x => scores[laws.IndexOf(x)]).ToList();
        }
        /// <summary>
        /// Compares this party's top three positively ranked ideologies with the law's top three. A
        /// match between party rank i and law rank j earns weight - step * j. Weight starts at 9
        /// and step at 3, and both shrink after each party rank, so rank 0 pays 9, 6 or 3, rank 1
        /// pays 6, 4 or 2, and rank 2 pays 3, 2 or 1. Example: the party's first is the law's
        /// second (6) and its second is the law's first (6), giving 12. Shorter lists stop the
        /// loops early.
        /// </summary>
        private int LawPoints(_Law law)
        {
            int points = 0;
            int weight = 9;
            int step = 3;
            for (int i = 0; i < 3; i++)
            {
                if (RankIdeologiesPositive.Count <= i)
                {
                    break;
                }
                for (int j = 0; j < 3; j++)
                {
                    if (law.RankIdeologiesPositive.Count <= j)
                    {
                        break;
                    }
                    if (RankIdeologiesPositive[i].ID == law.RankIdeologiesPositive[j].ID)
                    {
                        points += weight - step * j;
                    }
                }
                weight -= 3;
                step--;
            }
            return points;
        }

         /// <summary>
         /// Real is the zero value, so a party built by the data constructor counts as Real unless
         /// Type is set.
         /// </summary>
         internal enum _Type
        {
            Real,
            Custom,
            Random,
        }
        internal enum _Status
        {
            Active,
            Inactive,
        }
        /// <summary>
        /// Weekly behaviour and voting decisions for a party other than Instance.Party. Party is
        /// NonSerialized, so _Party.Load must set it again after loading.
        /// </summary>
        [Serializable]
        public class _AI
        {
            [NonSerialized]
            internal _Party Party;
            /// <summary>
            /// Behaviour builds a new _Behaviour from this ID on every read, so nothing set on the
            /// returned object is kept.
            /// </summary>
            internal int BehaviourID;
            internal _Behaviour Behaviour
            {
                get
                {
                    return new _Behaviour(BehaviourID);
                }
            }

            internal _AI(_Party p)
            {
                Party = p;
            }
            /// <summary>
            /// Runs one AI week: small random gains for members and the leader, a possible
            /// dissolution of a weak party, and after turn 50 a voter gain for parties whose
            /// leading ideologies match the world's main ideology.
            /// </summary>
            internal void EndWeek()
            {
                // Each nested roll only happens after its outer roll succeeds. The leader's +3
                // popularity therefore has a 0.1 × 0.1 = 1% weekly chance, the leader's +3
                // experience 0.1 × 0.05 = 0.5%, and the leader's +3 loyalty 0.05 × 0.1 = 0.5%.
                if (Party.Members.Count > 0)
                {
                    if (_Random.Probability(0.1f))
                    {
                        Party.Members.Random().Popularity.AddPoints(1);
                        if (_Random.Probability(0.1f))
                        {
                            Party.Leader.Popularity.AddPoints(3);
                        }
                    }
                    if (_Random.Probability(0.1f))
                    {
                        Party.Members.Random().Experience.AddPoints(1);
                        if (_Random.Probability(0.05f))
                        {
                            Party.Leader.Experience.AddPoints(3);
                        }
                    }
                    if (_Random.Probability(0.05f))
                    {
                        Party.Members.Random().Loyalty.AddPoints(1);
                        if (_Random.Probability(0.1f))
                        {
                            Party.Leader.Loyalty.AddPoints(3);
                        }
                    }
                    // About 1.5% of weeks send a random member on a mission.
                    if (_Random.Probability(0.015f))
                    {
                        Party.Members.Random().StartMission();
                    }
                }
                // Dissolution needs more than two active parties, no lawmakers, under 1% of voters
                // and at least two years since Time.startYear. A missing Time is first filled from
                // the first calendar year. Each week that meets all of this has a 1% chance to
                // call Remove.
                if (Party.Country.PartiesActive.Count > 2 && Party.Lawmakers.Count == 0 && Party.Voters < 1)
                {
                    if (Party.Time == null)
                    {
                        Party.Time = new _Time(Instance.Country.Calendar.Years[0].Date);
                    }
                    if (Instance.Country.Calendar.Year.Date - Party.Time.startYear >= 2)
                    {
                        if (_Random.Probability(0.01f))
                        {
                            Party.Remove();
                        }
                    }
                }
                // From turn 51 the gain chance starts at 0.14. After turn 200 it grows by 0.03,
                // plus steps tied to Instance.Party's voter share rather than this party's: above
                // 20, 30, 40 and 50 percent add 0.02, 0.02, 0.02 and 0.01. Example: turn 250 with
                // Instance.Party at 35% gives 0.14 + 0.03 + 0.02 + 0.02 = 0.21, and the highest
                // possible chance is 0.24.
                if (Instance.Turn>50)
                {
                    float probability = 0.14f;
                    if (Instance.Turn>200)
                    {
                        probability += 0.03f;
                        if (Instance.Party.Voters>20)
                        {
                            probability += 0.02f;
                        }
                        if (Instance.Party.Voters > 30)
                        {
                            probability += 0.02f;
                        }
                        if (Instance.Party.Voters > 40)
                        {
                            probability += 0.02f;
                        }
                        if (Instance.Party.Voters > 50)
                        {
                            probability += 0.01f;
                        }
                    }
                    // A party whose top-ranked ideology is the world's main one may gain 0.1 to
                    // 0.4. If that ideology is only its second, the chance is halved and the gain
                    // range is 0 to 0.3. Since this party is not Instance.Party, AddVoters applies
                    // no difficulty scaling.
                    if (Party.RankIdeologies[0].ID==Instance.World.mainIdeologyID)
                    {
                        if (_Random.Probability(probability))
                        {
                            Party.AddVoters(_Random.Range(0.1f,0.4f));
                        }
                    }
                    else if (Party.RankIdeologies[1].ID == Instance.World.mainIdeologyID){
                        if (_Random.Probability(probability*0.5f))
                        {
                            Party.AddVoters(_Random.Range(0f, 0.3f));
                        }
                    }
                }
            }

            /// <summary>
            /// Extra penalty by how large a change the law makes: 0 for Minimal and Moderate, 1 for
            /// Substantial and Fundamental, 2 for Radical and Impossible. VoteLaw adds it only to
            /// negative ideology ratings, so bigger changes deepen opposition without raising
            /// support.
            /// </summary>
            internal int VoteLawChange(_Law._Change change)
            {
                switch (change)
                {
                    case _Law._Change.Minimal:
                        {
                            return 0;
                        }
                    case _Law._Change.Moderate:
                        {
                            return 0;
                        }
                    case _Law._Change.Substantial:
                        {
                            return 1;
                        }
                    case _Law._Change.Fundamental:
                        {
                            return 1;
                        }
                    case _Law._Change.Radical:
                        {
                            return 2;
                        }
                    case _Law._Change.Impossible:
                        {
                            return 2;
                        }
                    default:
                        {
                            return 0;
                        }
                }
            }
            /// <summary>
            /// Returns 0 (against) or 1 (for) as the party's choice, or 3 when the score falls
            /// within -4..4 or the party has no ideologies. The score is the party's liking for
            /// the law, so in Remove mode a high score votes against the removal.
            /// </summary>
            internal int VoteLaw(_VoteLaw vote)
            {
                // The scoring reads RankIdeologies[0] through [5] and finds each of those IDs in
                // the law's ideology ratings with First. It therefore needs six ranked ideologies
                // and a rating for each.
                if (Party.Ideologies.Count > 0)
                {

                    int points = 0;
                    // The top-ranked ideology first gives a capped bonus. Ratings of ±2 and ±3
                    // both count ±2, ±1 counts ±1, and any other rating counts nothing.
                    int rating = vote.Law.Data.Ideologies.First(x => x.ID == Party.RankIdeologies[0].ID).Number;

                    switch (rating)
                    {
                        case -3:
                            {
                                points -= 2;
                                break;
                            }
                        case -2:
                            {
                                points -= 2;
                                break;
                            }
                        case -1:
                            {
                                points -= 1;
                                break;
                            }
                        case 1:
                            {
                                points += 1;
                                break;
                            }
                        case 2:
                            {
                                points += 2;
                                break;
                            }
                        case 3:
                            {
                                points += 2;
                                break;
                            }
                        default:
                            break;
                    }
                    // The top six ranked ideologies then each weigh in with a base that falls by
                    // one per rank. A rating of ±3 counts 7 - i, ±2 counts 5 - i and ±1 counts 3 -
                    // i, never below 0, and negative ratings also add VoteLawChange. The top
                    // ideology thus counts twice. Example: rank 0 rated +3 gives 2 + 7 = 9, and
                    // rank 1 rated -2 on a Radical law gives -(4 + 2) = -6, for 3 so far.
                    for (int i = 0; i < 6; i++)
                    {
                        rating = vote.Law.Data.Ideologies.First(x => x.ID == Party.RankIdeologies[i].ID).Number;
                        switch (rating)
                        {
                            case -3:
                                {
                                    points -= Math.Max(0, 7 - i) + VoteLawChange(vote.Law.Data.Change);
                                    break;
                                }
                            case -2:
                                {
                                    points -= Math.Max(0, 5 - i) + VoteLawChange(vote.Law.Data.Change);
                                    break;
                                }
                            case -1:
                                {
                                    points -= Math.Max(0, 3 - i) + VoteLawChange(vote.Law.Data.Change);
                                    break;
                                }
                            case 1:
                                {
                                    points += Math.Max(0, 3 - i);
                                    break;
                                }
                            case 2:
                                {
                                    points += Math.Max(0, 5 - i);
                                    break;
                                }
                            case 3:
                                {
                                    points += Math.Max(0, 7 - i);
                                    break;
                                }
                            default:
                                break;
                        }
                    }
                    // A law with a known lawmaker earns +3 when that lawmaker belongs to this
                    // party. Otherwise, constitutional changes, this party's seat count and the
                    // relation value with the author's party all weigh in.
                    if (vote.Law.Lawmaker != null)
                    {
                        if (vote.Law.Lawmaker.Party == Party)
                        {
                            points += 3;
                        }
                        else
                        {
                            // For a constitutional law from another party, writing or changing
                            // costs 2, plus 2 more when the law's ID is already in the country's
                            // constitution. Removing costs 3.
                            if (vote.Law.Data.Type == _Law._Type.CONSTITUTIONAL)
                            {
                                switch (vote.Mode)
                                {
                                    case _Law._Mode.Write:
                                    case _Law._Mode.Change:
                                        {
                                            points -= 2;
                                            if (Instance.Country.Constitution.Any(x => x.ID == vote.Law.ID))
                                            {
                                                points -= 2;
                                            }
                                            break;
                                        }
                                    case _Law._Mode.Remove:
                                        {
                                            points -= 3;
                                            break;
                                        }
                                    default:
                                        break;
                                }
                            }
                            // In the fewest-lawmakers band of the thresholds 2 and 4 the party
                            // loses 2, in the middle band 1, and in the top band nothing.
                            switch (_Math.Switch(Party.Lawmakers.Count, 2, 4))
                            {
                                case 0:
                                    {
                                        points -= 2;
                                        break;
                                    }
                                case 1:
                                    {
                                        points -= 1;
                                        break;
                                    }
                                case 2:
                                    {
                                        break;
                                    }
                            }
                            // The relation value between this party and the author's party falls
                            // into ten bands split at -12 to 12 in steps of 3. The lowest four
                            // cost 8, 5, 3 and 1, the two middle bands count nothing, and the top
                            // four add 1 to 4, so bad relations weigh more than good ones.
                            if (vote.Law.Lawmaker.Party != null)
                            {
                                switch (_Math.Switch(Party.Country.RelationsParties.Value(Party, vote.Law.Lawmaker.Party), -12, -9, -6, -3, 0, 3, 6, 9, 12))
                                {
                                    case 0:
                                        {
                                            points -= 8;
                                            break;
                                        }
                                    case 1:
                                        {
                                            points -= 5;
                                            break;
                                        }
                                    case 2:
                                        {
                                            points -= 3;
                                            break;
                                        }
                                    case 3:
                                        {
                                            points -= 1;
                                            break;
                                        }
                                    case 6:
                                        {
                                            points += 1;
                                            break;
                                        }
                                    case 7:
                                        {
                                            points += 2;
                                            break;
                                        }
                                    case 8:
                                        {
                                            points += 3;
                                            break;
                                        }
                                    case 9:
                                        {
                                            points += 4;
                                            break;
                                        }
                                    default:
                                        break;
                                }
                            }
                        }
                    }
                    // The law's first Person value adds 1 for 2 and 2 for 3. A value of 1, 4 or
                    // anything else adds nothing.
                    switch (vote.Law.Data.Person[0])
                    {
                        case 1:
                            {
                                break;
                            }
                        case 2:
                            {
                                points += 1;
                                break;
                            }
                        case 3:
                            {
                                points += 2;
                                break;
                            }
                        case 4:
                            {
                                break;
                            }
                        default:
                            break;
                    }

                    // The law data's Like and Dislike lists are checked against Instance.Country's
                    // ID for +3 or -3. Both can apply and then cancel out.
                    if (vote.Law.Data.Like.Any(x => x.ID == Instance.Country.ID))
                    {
                        points += 3;
                    }
                    if (vote.Law.Data.Dislike.Any(x => x.ID == Instance.Country.ID))
                    {
                        points -= 3;
                    }
                    // A law whose TurnApproved is 0 gains 2, or 4 if it is constitutional.
                    if (vote.Law.TurnApproved == 0)
                    {
                        points += 2;
                        if (vote.Law.Data.Type == _Law._Type.CONSTITUTIONAL)
                        {
                            points += 2;
                        }
                    }
                    // Constitutional laws also answer to the country's corruption, in bands split
                    // at 40, 55 and 70: +1 in the lowest band, nothing in the next, then -1 and
                    // -2. A Naivety of 50 or less adds 1.
                    if (vote.Law.Data.Type == _Law._Type.CONSTITUTIONAL)
                    {
                        switch (_Math.Switch(Instance.Country.Corruption, 40, 55, 70))
                        {
                            case 0:
                                {
                                    points += 1;
                                    break;
                                }
                            case 2:
                                {
                                    points -= 1;
                                    break;
                                }
                            case 3:
                                {
                                    points -= 2;
                                    break;
                                }
                            default:
                                break;
                        }
                        if (Instance.Country.Data.Naivety <= 50)
                        {
                            points += 1;
                        }

                    }
                    // Inside this branch the budget is already negative, so the inner test holds
                    // too, and the two steps together take 3 points.
                    if (Party.Country.Budget < 0 && vote.Law.Data.Type == _Law._Type.CONSTITUTIONAL)
                    {
                        points -= 1;
                        if (Party.Country.Budget < 100)
                        {
                            points -= 2;
                        }
                    }
                    // The budget balance falls into seven bands split at -4, -2, -1, 0, 2 and 4,
                    // and the law's own budget into four bands split at -2, 0 and 2. In the lowest
                    // balance bands, laws in the two low budget bands lose points and laws in the
                    // two high bands gain. The swing narrows towards band 3, where only the outer
                    // budget bands count ±2. Band 4 counts nothing, and bands 5 and 6 reverse the
                    // signs. Example: balance band 0 with law budget band 3 adds 4.
                    switch (_Math.Switch(Party.Country.BudgetBalance, -4, -2, -1, 0, 2, 4))
                    {
                        case 0:
                            {
                                switch (_Math.Switch(vote.Law.budget, -2, 0, 2))
                                {
                                    case 0:
                                        {
                                            points -= 5;
                                            break;
                                        }
                                    case 1:
                                        {
                                            points -= 4;
                                            break;
                                        }
                                    case 2:
                                        {
                                            points += 3;
                                            break;
                                        }
                                    case 3:
                                        {
                                            points += 4;
                                            break;
                                        }
                                    default:
                                        break;
                                }
                                break;
                            }
                        case 1:
                            {
                                switch (_Math.Switch(vote.Law.budget, -2, 0, 2))
                                {
                                    case 0:
                                        {
                                            points -= 3;
                                            break;
                                        }
                                    case 1:
                                        {
                                            points -= 2;
                                            break;
                                        }
                                    case 2:
                                        {
                                            points += 2;
                                            break;
                                        }
                                    case 3:
                                        {
                                            points += 3;
                                            break;
                                        }
                                    default:
                                        break;
                                }
                                break;
                            }
                        case 2:
                            {
                                switch (_Math.Switch(vote.Law.budget, -2, 0, 2))
                                {
                                    case 0:
                                        {
                                            points -= 2;
                                            break;
                                        }
                                    case 1:
                                        {
                                            points -= 1;
                                            break;
                                        }
                                    case 2:
                                        {
                                            points += 1;
                                            break;
                                        }
                                    case 3:
                                        {
                                            points += 2;
                                            break;
                                        }
                                    default:
                                        break;
                                }
                                break;
                            }
                        case 3:
                            {
                                switch (_Math.Switch(vote.Law.budget, -2, 0, 2))
                                {
                                    case 0:
                                        {
                                            points -= 2;
                                            break;
                                        }
                                    case 3:
                                        {
                                            points += 2;
                                            break;
                                        }
                                    default:
                                        break;
                                }
                                break;
                            }
                        case 4:
                            {
                                switch (_Math.Switch(vote.Law.budget, -2, 0, 2))
                                {
                                    case 0:
                                        {
                                            break;
                                        }
                                    case 1:
                                        {
                                            break;
                                        }
                                    case 2:
                                        {
                                            break;
                                        }
                                    case 3:
                                        {
                                            break;
                                        }
                                    default:
                                        break;
                                }
                                break;
                            }
                        case 5:
                            {
                                switch (_Math.Switch(vote.Law.budget, -2, 0, 2))
                                {
                                    case 0:
                                        {
                                            points += 1;
                                            break;
                                        }
                                    case 1:
                                        {
                                            points += 1;
                                            break;
                                        }
                                    case 2:
                                        {
                                            points -= 1;
                                            break;
                                        }
                                    case 3:
                                        {
                                            points -= 2;
                                            break;
                                        }
                                    default:
                                        break;
                                }
                                break;
                            }
                        case 6:
                            {
                                switch (_Math.Switch(vote.Law.budget, -2, 0, 2))
                                {
                                    case 0:
                                        {
                                            points += 2;
                                            break;
                                        }
                                    case 1:
                                        {
                                            points += 1;
                                            break;
                                        }
                                    case 2:
                                        {
                                            points -= 1;
                                            break;
                                        }
                                    case 3:
                                        {
                                            points -= 2;
                                            break;
                                        }
                                    default:
                                        break;
                                }
                                break;
                            }
                        default:
                            break;
                    }
                    // When the law has research and the country's research balance is positive,
                    // the whole balance is taken off, so a balance of 3 costs 3 points.
                    if (vote.Law.research > 0 && Instance.Country.ResearchBalance > 0)
                    {
                        points -= Instance.Country.ResearchBalance;
                    }
                    // The country's budget, in five bands split at -50, 0, 100 and 300, weighs the
                    // law's budget band once more. Band 0 runs -5, -3, +2, +4 over the law's
                    // bands, and band 1 runs -3, -2, +2, +3. Band 2 only scores the law's bands 0
                    // and 2, as -1 and +1. Band 3 gives +1, +2, 0, -1, and band 4 gives +2, +2,
                    // -1, -3.
                    switch (_Math.Switch(Party.Country.Budget, -50, 0, 100, 300))
                    {
                        case 0:
                            {
                                switch (_Math.Switch(vote.Law.budget, -2, 0, 2))
                                {
                                    case 0:
                                        {
                                            points -= 5;
                                            break;
                                        }
                                    case 1:
                                        {
                                            points -= 3;
                                            break;
                                        }
                                    case 2:
                                        {
                                            points += 2;
                                            break;
                                        }
                                    case 3:
                                        {
                                            points += 4;
                                            break;
                                        }
                                    default:
                                        break;
                                }
                                break;
                            }
                        case 1:
                            {
                                switch (_Math.Switch(vote.Law.budget, -2, 0, 2))
                                {
                                    case 0:
                                        {
                                            points -= 3;
                                            break;
                                        }
                                    case 1:
                                        {
                                            points -= 2;
                                            break;
                                        }
                                    case 2:
                                        {
                                            points += 2;
                                            break;
                                        }
                                    case 3:
                                        {
                                            points += 3;
                                            break;
                                        }
                                    default:
                                        break;
                                }
                                break;
                            }
                        case 2:
                            {
                                switch (_Math.Switch(vote.Law.budget, -2, 0, 2))
                                {
                                    
                                    case 3:
                                        {
                                            break;
                                        }
                                   
                                    case 0:
                                        {
                                            points -= 1;
                                            break;
                                        }
                                    case 2:
                                        {
                                            points += 1;
                                            break;
                                        }
                                }
                                break;
                            }
                        case 3:
                            {
                                switch (_Math.Switch(vote.Law.budget, -2, 0, 2))
                                {
                                    case 0:
                                        {
                                             points += 1;
                                            break;
                                        }
                                    case 1:
                                        {
                                            points += 2;
                                            break;
                                        }
                                    case 3:
                                        {
                                            points -= 1;
                                            break;
                                        }
                                    default:
                                        break;
                                }
                                break;
                            }
                        case 4:
                            {
                                switch (_Math.Switch(vote.Law.budget, -2, 0, 2))
                                {
                                    case 0:
                                        {
                                            points += 2;
                                            break;
                                        }
                                    case 1:
                                        {
                                            points += 2;
                                            break;
                                        }
                                    case 2:
                                        {
                                            points -= 1;
                                            break;
                                        }
                                    case 3:
                                        {
                                            points -= 3;
                                            break;
                                        }
                                    default:
                                        break;
                                }
                                break;
                            }
                        default:
                            break;
                    }
                    // A negative country Happiness costs constitutional laws one more point.
                    if (Party.Country.Happiness<0 && vote.Law.Data.Type==_Law._Type.CONSTITUTIONAL)
                    {
                        points -= 1;
                    }
                    // Party data preferences score the law itself: a favoured law gains 3 and a
                    // disliked law loses 3, written or removed, as the result below already
                    // turns around for a removal.
                    switch (vote.Mode)
                    {
                        case _Law._Mode.Write:
                            {
                                if (Party.Data.PositiveLaws.Any(x => x.ID == vote.Law.ID))
                                {
                                    points += 3;
                                }
                                if (Party.Data.NegativeLaws.Any(x => x.ID == vote.Law.ID))
                                {
                                    points -= 3;
                                }
                                break;
                            }
                        case _Law._Mode.Remove:
                            {
                                if (Party.Data.PositiveLaws.Any(x => x.ID == vote.Law.ID))
                                {
                                    points += 3;
                                }
                                if (Party.Data.NegativeLaws.Any(x => x.ID == vote.Law.ID))
                                {
                                    points -= 3;
                                }
                                break;
                            }
                        default:
                            break;
                    }
                    // When the vote's person belongs to Instance.Party, this party's own voter
                    // share sets a penalty. In bands split at 10 to 80 in steps of 10 it takes off
                    // 1, 2, 3, 5, 7, 10, 15 or 20, so a party at 45% sits in band 4 and loses 5.
                    // Difficulty then shifts the score from +3 at M1 to -3 at M7, with M4
                    // unchanged.
                    if (vote.Person != null)
                    {
                        if (vote.Person.Party == Instance.Party)
                        {
                            switch (_Math.Switch(Party.Voters, 10, 20, 30, 40, 50, 60, 70, 80))
                            {
                                case 1:
                                    {
                                        points -= 1;
                                        break;
                                    }
                                case 2:
                                    {
                                        points -= 2;
                                        break;
                                    }
                                case 3:
                                    {
                                        points -= 3;
                                        break;
                                    }
                                case 4:
                                    {
                                        points -= 5;
                                        break;
                                    }
                                case 5:
                                    {
                                        points -= 7;
                                        break;
                                    }
                                case 6:
                                    {
                                        points -= 10;
                                        break;
                                    }
                                case 7:
                                    {
                                        points -= 15;
                                        break;
                                    }
                                case 8:
                                    {
                                        points -= 20;
                                        break;
                                    }
                                default:
                                    break;
                            }
                            switch (Instance.Difficulty.Main)
                            {
                                case _Difficulty._Main.M1:
                                    {
                                        points += 3;
                                        break;
                                    }
                                case _Difficulty._Main.M2:
                                    {
                                        points += 2;
                                        break;
                                    }
                                case _Difficulty._Main.M3:
                                    {
                                        points += 1;
                                        break;
                                    }
                                case _Difficulty._Main.M5:
                                    {
                                        points -= 1;
                                        break;
                                    }
                                case _Difficulty._Main.M6:
                                    {
                                        points -= 2;
                                        break;
                                    }
                                case _Difficulty._Main.M7:
                                    {
                                        points -= 3;
                                        break;
                                    }
                                default:
                                    break;
                            }
                        }
                    }


                    if (vote.Law.Amendments.Count > 0)
                    {
                        int seatBand = 0;
                        // The seat-share band picks the index into the amendment's Size array, so
                        // Size needs at least three entries. LawmakersPercent is a 0..1 fraction,
                        // taken in percent for the cut-offs at 7.5% and 15% of seats.
                        switch (_Math.Switch(Party.LawmakersPercent * 100, 7.5f, 15))
                        {
                            case 0:
                                {
                                    seatBand = 0;
                                    break;
                                }
                            case 1:
                                {
                                    seatBand = 1;
                                    break;
                                }
                            case 2:
                                {
                                    seatBand = 2;
                                    break;
                                }
                            default:
                                {
                                    seatBand = 1;
                                    break;
                                }
                        }
                        // Only the first amendment counts. Its Size entry for the seat band adds
                        // twice its value, from -6 for -3 to +6 for 3, and 0 or any other value
                        // adds nothing.
                        switch (vote.Law.Amendments[0].Data.Size[seatBand])
                        {
                            case -3:
                                {
                                    points -= 6;
                                    break;
                                }

                            case -2:
                                {
                                    points -= 4;
                                    break;
                                }
                            case -1:
                                {
                                    points -= 2;
                                    break;
                                }

                            case 1:
                                {
                                    points += 2;
                                    break;
                                }
                            case 2:
                                {
                                    points += 4;
                                    break;
                                }
                            case 3:
                                {
                                    points += 6;
                                    break;
                                }

                        }
                    }


                    if (points > 4)
                    {
                        if (vote.Mode != _Law._Mode.Remove)
                        {
                            return 1;
                        }
                        return 0;
                    }
                    if (points < -4)
                    {
                        if (vote.Mode != _Law._Mode.Remove)
                        {
                            return 0;
                        }
                        return 1;
                    }
                }

                return 3;
            }
            /// <summary>
            /// Picks a candidate index. Each row in points holds a candidate's index and running
            /// score. Sorting later reorders the rows, so the stored index is what gets returned.
            /// </summary>
            internal int VotePerson(_VotePerson vote)
            {

                List<List<int>> points = new List<List<int>>
                {
                };
                for (int i = 0; i < vote.Candidates.Count; i++)
                {
                    points.Add(new List<int>
                    {
                       i,
                       0,
                    });
                }
                if (Party.Ideologies.Count>0)
                {
                    // The cut-off is 20% of the citizens backing this party, truncated, so 37
                    // citizens give 7. For each of this party's ideologies above it, in list order
                    // rather than rank, every candidate whose party also holds that ideology above
                    // the cut-off gains 5 - i. Only the first five list positions can therefore
                    // score.
                    int limit = (int)(Party.VotersCitizen.Count * 0.2f);
                    for (int i = 0; i < Party.Ideologies.Count; i++)
                    {
                        if (Party.Ideologies[i].Number>limit)
                        {
                            for (int j = 0; j < vote.Candidates.Count; j++)
                            {
                                if (vote.Candidates[j].Party.Ideologies.Any(x=>x.ID==Party.Ideologies[i].ID))
                                {
                                    if (vote.Candidates[j].Party.Ideologies.Find(x=>x.ID==Party.Ideologies[i].ID).Number>limit)
                                    {
                                        points[j][1]+= Math.Max(0, 5 - i);
                                    }
                                }
                            }
                        }
                    }
                }
                // The first candidate from this party, in candidate order, wins at once. Otherwise
                // the relation value for the candidate's party and this party, in eight bands
                // split at -15 to 15 in steps of 5, adds -7, -5, -3, -1, +1, +3, +5 or +7.
                for (int i = 0; i < vote.Candidates.Count; i++)
                {
                    if (vote.Candidates[i].Party==Party)
                    {
                        return i;
                    }
                    switch (_Math.Switch(Party.Country.RelationsParties.Value(vote.Candidates[i].Party, Party), -15, -10, -5, 0, 5, 10, 15))
                    {
                        case 0:
                            {
                                points[i][1] -=7;
                                break;
                            }
                        case 1:
                            {
                                points[i][1] -= 5;
                                break;
                            }
                        case 2:
                            {
                                points[i][1] -= 3;
                                break;
                            }
                        case 3:
                            {
                                points[i][1] -= 1;
                                break;
                            }
                        case 4:
                            {
                                points[i][1] += 1;
                                break;
                            }
                        case 5:
                            {
                                points[i][1] += 3;
                                break;
                            }
                        case 6:
                            {
                                points[i][1] += 5;
                                break;
                            }
                        case 7:
                            {
                                points[i][1] += 7;
                                break;
                            }
                        default:
                            break;
                    }
                }
                // A candidate who is the government's president loses 2 while the country's budget
                // is negative.
                for (int i = 0; i < vote.Candidates.Count; i++)
                {
                    if (vote.Candidates[i]==Instance.Country.Parliament.Government.President && Instance.Country.Budget<0)
                    {
                        points[i][1] -= 2;
                    }
                }
                // Each scandal of a candidate costs 2.
                for (int i = 0; i < vote.Candidates.Count; i++)
                {
                    points[i][1] -= vote.Candidates[i].Scandals*2;
                }
                // Only a strictly higher top score decides. A tie at the top, or a single
                // candidate, leaves the choice to RandomIndex.
                if (points.Count > 1)
                {

                    points = points.OrderByDescending(x => x[1]).ToList();
                    if (points[0][1] > points[1][1])
                    {
                        return points[0][0];
                    }
                }
                return vote.Candidates.RandomIndex();
            }
            /// <summary>
            /// The choice is drawn with RandomIndex over the research options.
            /// </summary>
            internal int VoteResearch(_VoteResearch vote)
            {

                List<List<int>> points = new List<List<int>>
                {
                };
                for (int i = 0; i < vote.Researches.Count; i++)
                {
                    points.Add(new List<int>
                    {
                       i,
                       0,
                    });
                }
               
                return vote.Researches.RandomIndex();
            }
            public class _Behaviour
            {
                internal const int Length = 3;
                public _Behaviour(int mode)
                {
                    switch (mode)
                    {
                        case 1:
                            {
                                break;
                            }
                        case 2:
                            {
                                break;
                            }
                        case 3:
                            {
                                break;
                            }
                    }
                }
            }
        }
        /// <summary>
        /// Per-party counters. Party is NonSerialized, so _Party.Load sets it again after loading.
        /// </summary>
        [Serializable]
        internal class _Stats
        {
            [NonSerialized]
            internal _Party Party;
            /// <summary>
            /// turnStart is the turn of construction, which Initialize triggers. Only Remove writes
            /// turnEnd.
            /// </summary>
            internal int turnStart;
            internal int turnEnd;
            internal int interviews;
            internal int elections;
            /// <summary>
            /// Highest Voters value seen, raised by AddVoters and RemoveVoters.
            /// </summary>
            internal float percentageMax;
            /// <summary>
            /// Turns between start and removal: started at 10 and removed at 130 gives 120. Unless
            /// Remove has run, turnEnd keeps its default 0 and the result is zero or negative.
            /// </summary>
            internal int Duration
            {
                get
                {
                    return turnEnd - turnStart;
                }
            }
            internal _Stats(_Party p)
            {
                Party = p;
                turnStart = Instance.Turn;
            }
            /// <summary>
            /// Each week recounts the calendar interviews and elections already past at the current
            /// turn, replacing the earlier counts rather than adding to them.
            /// </summary>
            internal void EndWeek()
            {
                interviews = Party.Country.Calendar.GetPastElements<_Interview>(Instance.Turn).Count;
                elections = Party.Country.Calendar.GetPastElements<_Election>(Instance.Turn).Count;
            }
        }
        /// <summary>
        /// Trend records per party. List holds the functions and is rebuilt by Initialize instead
        /// of being saved, while Elements is serialized.
        /// </summary>
        [Serializable]
        public class _Trends
        {
            [NonSerialized]
            internal _Party Party;
            [NonSerialized]
            internal Dictionary<int, _TrendFunc> List;
            internal Dictionary<int, _Trend> Elements;
            /// <summary>
            /// Initialize has to run first because the loop reads List. Each key in List gets one
            /// _Trend created with that key.
            /// </summary>
            public _Trends(_Party p)
            {
                Initialize(p);
                Elements = new Dictionary<int, _Trend>();

                foreach (var item in List)
                {
                    Elements.Add(item.Key, new _Trend(item.Key));
                }
            }
            internal void Initialize(_Party p)
            {
                Party = p;
                List = new Dictionary<int, _TrendFunc>();
            }
        }

        #region Budget
        /// <summary>
        /// Sums the money of every event in the country, so all parties of the country get the same
        /// value.
        /// </summary>
        internal int MoneyEvents
        {
            get
            {
                return Country.Events.Sum(x=>x.money);
            }
        }
        /// <summary>
        /// Sums Data.Money over the country's active laws.
        /// </summary>
        internal int MoneyLaws
        {
            get
            {
                return Country.LawsActive.Sum(x => x.Data.Money);
            }
        }
        /// <summary>
        /// Credit costs count as negative income, so credits costing 3 and 5 give -8. EndWeekMoney
        /// separately lowers each credit's Debt.
        /// </summary>
        internal int MoneyCredit
        {
            get
            {
                return Credits.Sum(x => -x.Data.Cost);
            }
        }

        #endregion
        #region Corruption
        /// <summary>
        /// Weekly black income from active laws, corruption and events, added up by BlackBalance.
        /// </summary>
        internal int BlackLaws
        {
            get
            {
                return Country.LawsActive.Sum(x => x.Data.Black);
            }
        }
        /// <summary>
        /// Corruption in bands split at 35 and 55 gives 0, 1 or 2, so corruption 45 gives 1.
        /// </summary>
        internal int BlackCorruption
        {
            get
            {
                switch (_Math.Switch(Country.Corruption, 35, 55))
                {
                    case 1:
                        {
                            return 1;
                        }
                    case 2:
                        {
                            return 2;
                        }
                    case 3:
                        {
                            return 3;
                        }
                    default:
                        {
                            return 0;
                        }
                }
            }
        }
        internal int BlackEvents
        {
            get
            {
                return Country.Events.Sum(x => x.black);
            }
        }
        internal int BlackBalance
        {
            get
            {
                return BlackLaws + BlackCorruption + BlackEvents;
            }
        }
        #endregion
        #region Leader
        /// <summary>
        /// Reads the member whose ID equals LeaderID, or null when none matches, for example after
        /// RemoveLawmaker sets it to 0. Setting only stores the ID and does not check that the
        /// person is a member.
        /// </summary>
        internal _Person Leader
        {
            get
            {
                return Members.Find(x => x.ID == LeaderID);
            }
            set
            {
                LeaderID = value.ID;
            }
        }
        #endregion
        #region Members
        /// <summary>
        /// First member with the President degree, or null.
        /// </summary>
        internal _Person President
        {
            get
            {
                return Members.Find(x => x.Degree == _Person._Degree.President);
            }
        }
        /// <summary>
        /// Activists and Lawmakers both build a new filtered list on every read, so counting them
        /// inside loops repeats the scan.
        /// </summary>
        internal List<_Person> Activists
        {
            get
            {
                return Members.FindAll(x => x.Degree == _Person._Degree.Activist);
            }
        }
        internal List<_Person> Lawmakers
        {
            get
            {
                return Members.FindAll(x => x.Degree == _Person._Degree.Lawmaker);
            }
        }
        /// <summary>
        /// Fraction of parliament seats, from 0 to 1, so 12 lawmakers of 120 seats give 0.1.
        /// VoteLaw multiplies it by 100 for its seat bands.
        /// </summary>
        internal float LawmakersPercent
        {
            get
            {
                return (float)Lawmakers.Count / Country.Parliament.Seats.Count;
            }
        }
        /// <summary>
        /// Average member age. No members gives NaN.
        /// </summary>
        internal float Age
        {
            get
            {
                return (float)Members.Sum(x => x.Age) / Members.Count;
            }
        }
        /// <summary>
        /// Orders members by leader first, then president, then lawmakers, then popularity, loyalty
        /// and experience, highest first. In a descending order true sorts before false.
        /// ChooseLeader takes the first of this list and AvailableCandidates filters it.
        /// </summary>
        internal List<_Person> RankMembers
        {
            get
            {
                return Members.OrderByDescending(x => x.Leader).ThenByDescending(x => x.Degree==_Person._Degree.President).ThenByDescending(x => x.Degree==_Person._Degree.Lawmaker).ThenByDescending(x => x.Popularity.Value).ThenByDescending(x => x.Loyalty.Value).ThenByDescending(x => x.Experience.Value).ToList();
            }
        }

        /// <summary>
        /// Weekly events for each member: experience gains by office, old-age death, loyalty loss,
        /// absence, scandal or theft, and defection. One probability variable is reused across
        /// stages, so the switches below assign it before their roll, and the defection stage
        /// resets it to 0 first.
        /// </summary>
        internal void EndWeekMembers()
        {
            float probability = 0f;


            // Corruption in bands split at 20, 40, 60 and 80 gives 0.1, 0.05, 0.025, 0.01 or 0.005
            // for the check below.
            switch (_Math.Switch(Country.Corruption, 20, 40, 60, 80))
            {
                case 0:
                    {
                        probability = 0.1f;
                        break;
                    }
                case 1:
                    {
                        probability = 0.05f;
                        break;
                    }
                case 2:
                    {
                        probability = 0.025f;
                        break;
                    }
                case 3:
                    {
                        probability = 0.01f;
                        break;
                    }
                case 4:
                    {
                        probability = 0.005f;
                        break;
                    }
                default:
                    break;
            }
            // Members with a positive Behaviour.Scandal each roll with their own Scandal value as
            // the chance.
            if (_Random.Probability(probability))
            {
                foreach (_Person member in Members.FindAll(x => x.Behaviour.Scandal > 0))
                {
                    if (_Random.Probability(member.Behaviour.Scandal))
                    {
                        probability += 0.003f * member.Behaviour.Scandal;
                    }
                }
            }
            // The loop runs from the end so that, if any call below takes a person out of Members,
            // the members still to visit keep their indices.
            for (int i = Members.Count - 1; i >= 0; i--)
            {
                // A lawmaker has a 5% weekly chance of one experience point. A president has a 10%
                // chance of one experience point and one popularity point.
                switch (Members[i].Degree)
                {
                    case _Person._Degree.Lawmaker:
                        {
                            if (_Random.Probability(0.05f))
                            {
                                Members[i].Experience.AddPoints(1);
                            }
                            break;
                        }
                    case _Person._Degree.President:
                        {
                            if (_Random.Probability(0.1f))
                            {
                                Members[i].Experience.AddPoints(1);
                                Members[i].Popularity.AddPoints(1);
                            }
                            break;
                        }
                    default:
                        break;
                }
                // Members aged 65 or more face a weekly death chance by age band, split at 70, 75,
                // 80, 85, 90 and 95. That chance is scaled by the country's Life value as a
                // percentage and by a year factor that never drops below 0.5. Example: age 82
                // gives 0.0024, Life 80 makes it 0.00192, and Instance.Year 1000 gives a factor of
                // 0.9, so 0.001728 in all. The factor reaches its floor at year 5000.
                if (Members[i].Age >= 65)
                {
                    switch (_Math.Switch(Members[i].Age, 70, 75, 80, 85, 90, 95))
                    {
                        case 0:
                            {
                                probability = 0.0003f;
                                break;
                            }
                        case 1:
                            {
                                probability = 0.0008f;
                                break;
                            }
                        case 2:
                            {
                                probability = 0.0014f;
                                break;
                            }
                        case 3:
                            {
                                probability = 0.0024f;
                                break;
                            }
                        case 4:
                            {
                                probability = 0.0029f;
                                break;
                            }
                        case 5:
                            {
                                probability = 0.0048f;
                                break;
                            }
                        case 6:
                            {
                                probability = 0.0078f;
                                break;
                            }
                        default:
                            break;
                    }
                    probability *= Instance.Country.Data.Life*0.01f;
                    float mortalityMultiplier = Math.Max(1 - 0.0001f * Instance.Year, 0.5f);
                    probability *= mortalityMultiplier;

                    if (_Random.Probability(probability))
                    {
                        Members[i].Die(_Person._DeathType.Natural);
                        // A member who died skips every later stage this week.
                        continue;
                    }
                    else
                    {
                        // Survivors, like every member under 65, may lose loyalty, with their
                        // Behaviour.Loyality as the chance.
                        if (_Random.Probability(Members[i].Behaviour.Loyality))
                        {
                            Members[i].Loyalty.RemovePoints(_Random.Range(1, 3));
                        }
                    }
                }
                else
                {
                    if (_Random.Probability(Members[i].Behaviour.Loyality))
                    {
                        Members[i].Loyalty.RemovePoints(_Random.Range(1, 3));
                    }
                }
                // Absence, scandal and theft apply only when amendment 115 reads 0 and the member
                // is not an activist.
                if (Country.CheckAmendment(115)==0 && Members[i].Degree!=_Person._Degree.Activist)



                {
                    // A member whose Busy is 0 may start an absence. The lower the country's
                    // activeness, in bands split at 30, 45, 55 and 70, the higher the first
                    // chance, from 0.5 down to 0.1. Behaviour.Absence is the second chance.
                    if (Members[i].Busy == 0)
                    {
                        switch (_Math.Switch(Country.Activeness, 30, 45, 55, 70))
                        {
                            case 0:
                                {
                                    probability = 0.5f;
                                    break;
                                }
                            case 1:
                                {
                                    probability = 0.4f;
                                    break;
                                }
                            case 2:
                                {
                                    probability = 0.3f;
                                    break;
                                }
                            case 3:
                                {
                                    probability = 0.2f;
                                    break;
                                }
                            case 4:
                                {
                                    probability = 0.1f;
                                    break;
                                }
                            default:
                                break;
                        }
                        if (_Random.Probability(probability))
                        {
                            if (_Random.Probability(Members[i].Behaviour.Absence))
                            {
                                Members[i].StartAbsence();
                                continue;

                            }
                        }

                    }
                    // Corruption in bands split at 30, 50 and 70 gives 0, 0.01, 0.025 or 0.05, and
                    // Behaviour.Scandal is the second chance. After both rolls, 80% become
                    // Scandal(0) and 20% StealMoney. Example: corruption 60 and Scandal 0.4 give
                    // 0.025 × 0.4 × 0.8 = 0.008 per week for a scandal.
                    switch (_Math.Switch(Country.Corruption, 30, 50, 70))
                    {
                        case 0:
                            {
                                probability = 0;
                                break;
                            }
                        case 1:
                            {
                                probability = 0.01f;
                                break;
                            }
                        case 2:
                            {
                                probability = 0.025f;
                                break;
                            }
                        case 3:
                            {
                                probability = 0.05f;
                                break;
                            }
                        default:
                            break;
                    }
                    if (_Random.Probability(probability))
                    {
                        if (_Random.Probability(Members[i].Behaviour.Scandal))
                        {
                            if (_Random.Probability(0.8f))
                            {
                                Members[i].Scandal(0);
                                continue;
                            }
                            else
                            {
                                Members[i].StealMoney();
                                continue;

                            }

                        }
                    }
                   
                }
                // Defection needs more than one lawmaker in the party. _Math.Linear derives its
                // chance from corruption over 10..80 onto 0..0.3 for Instance.Party, and over
                // 20..80 onto 0..0.1 for other parties.
                probability = 0f;
                if (Lawmakers.Count > 1)
                {
                    if (Instance.Party == this)
                    {
                        probability = _Math.Linear(Country.Corruption, 10,80, 0f, 0.3f,false);
                    }
                    else
                    {
                        probability = _Math.Linear(Country.Corruption, 20, 80, 0f, 0.1f, false);
                    }
                }
                // Only unlocked members may defect. Loyalty 0 to 4 sets the next chance to 0.11,
                // 0.09, 0.06, 0.03 or 0.015, and 5 or more rules it out. Behaviour.Move is the
                // last roll.
                if (Members[i].Locked == 0)
                {
                    if (_Random.Probability(probability))
                    {
                        switch (Members[i].Loyalty.Value)
                        {
                            case 0:
                                {
                                    probability = 0.11f;
                                    break;
                                }
                            case 1:
                                {
                                    probability = 0.09f;
                                    break;
                                }
                            case 2:
                                {

                                    probability = 0.06f;
                                    break;
                                }
                            case 3:
                                {
                                    probability = 0.03f;
                                    break;
                                }
                            case 4:
                                {
                                    probability = 0.015f;
                                    break;
                                }
                            case 5:
                                {
                                    probability = 0;
                                    break;
                                }
                            default:
                                probability = 0;
                                break;
                        }
                        if (_Random.Probability(probability))
                        {
                            if (_Random.Probability(Members[i].Behaviour.Move))
                            {
                                // An activist leaves. A lawmaker moves to a random competitor or
                                // leaves, at even odds. Any other degree, presidents included,
                                // stays.
                                switch (Members[i].Degree)
                                {
                                    case _Person._Degree.Activist:
                                        {
                                            Members[i].Leave();
                                            break;
                                        }
                                    case _Person._Degree.Lawmaker:
                                        {
                                            if (_Random.Probability(0.5f))
                                            {
                                                Members[i].Move(Members[i].Party.Competitors.Random());
                                            }
                                            else
                                            {
                                                Members[i].Leave();
                                            }
                                            break;
                                        }
                                    default:
                                        break;

                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Promotes the first activist in member order, creating one with mode 2 when there are
        /// none. It then records entry 2 for that person and returns them.
        /// </summary>
        internal _Person AddLawmaker()
        {
            if (Activists.Count == 0)
            {
                AddActivist(2);
            }
            _Person p = Activists.First();
            p.AddRecord(2);
            p.Degree = _Person._Degree.Lawmaker;

            return p;
        }
        /// <summary>
        /// Demotes a random lawmaker back to activist after Break(1). When that person led the
        /// party, LeaderID is cleared and ChooseLeader picks the top of RankMembers. Nothing
        /// happens when there are no lawmakers.
        /// </summary>
        internal void RemoveLawmaker()
        {
            if (Lawmakers.Count > 0)
            {
                _Person p = Lawmakers.Random();
                p.Break(1);
                p.Degree = _Person._Degree.Activist;
                if (p.Leader)
                {
                    LeaderID = 0;
                    ChooseLeader();
                }
            }
        }
        /// <summary>
        /// A number of 0 or less adds nobody.
        /// </summary>
        internal void AddActivists(int number, int mode)
        {

            for (int i = 0; i < number; i++)
            {
                AddActivist(mode);
            }
        }
        /// <summary>
        /// Creates a person for this party from the country's data, makes them an activist,
        /// initializes them with the mode and adds them with record 1. The party's first member
        /// becomes leader at once through ChooseLeader.
        /// </summary>
        internal void AddActivist(int mode = 1)
        {

            _Person p = new _Person(this, Country.Data);
            p.Degree = _Person._Degree.Activist;
            p.Initialize(mode);

            Members.Add(p);
            p.AddRecord(1,p.partyID);
            if (Members.Count == 1)
            {
                ChooseLeader();
            }
        }
        /// <summary>
        /// Acts only when no member matches LeaderID and there is at least one member. It then
        /// makes the first of RankMembers leader via SetLeader.
        /// </summary>
        internal void ChooseLeader()
        {
            if (Leader == null)
            {
                if (Members.Count>0)
                {
                    RankMembers.FirstOrDefault().SetLeader();

                }
            }
        }
        internal void RemoveMember()
        {

        }
        /// <summary>
        /// Filters RankMembers by presidential terms according to the value of amendment 107. A
        /// value of 38 allows fewer than 2 terms, 39 fewer than 3 and 40 fewer than 4, and any
        /// other value lets every member stand. The ranking order is kept.
        /// </summary>
        internal List<_Person> AvailableCandidates()
        {
            switch (Instance.Country.CheckAmendment(107))
            {
                case 38:
                    {
                        return RankMembers.Where(x => x.TermsPresident < 2).ToList();
                    }
                case 39:
                    {
                        return RankMembers.Where(x => x.TermsPresident < 3).ToList();
                    }
                case 40:
                    {
                        return RankMembers.Where(x => x.TermsPresident < 4).ToList();
                    }
                default:
                    {
                        return RankMembers.ToList();
                    }
            }
        }
        #endregion

        #region Bank
        /// <summary>
        /// Adds any amount, negative included, with no lower bound. In sandbox mode the balance is
        /// left alone. It returns true in every case.
        /// </summary>
        internal bool AddBlack(int amount)
        {
            if (Instance.Data.sandbox)
            {
                return true;
            }
            Black += amount;
            Instance.Game.RefreshMoney();
            return true;
        }
        /// <summary>
        /// Spends without a follow-up action.
        /// </summary>
        internal void RemoveBlack(int amount)
        {
            RemoveBlack(amount, () => { });
        }
        /// <summary>
        /// Spends only when Black covers the amount. The spending is then counted in Statistics,
        /// onPaid runs and the money display refreshes. Without enough, nothing happens and onPaid
        /// does not run, so callers put the paid effect in onPaid. In sandbox mode onPaid runs and
        /// nothing is taken.
        /// </summary>
        internal void RemoveBlack(int amount, Action onPaid)
        {
            if (Instance.Data.sandbox)
            {
                onPaid.Invoke();
                return;
            }
            if (Black >= amount)
            {
                Black -= amount;
                Statistics.Data.BlackMoneySpent += amount;
                onPaid.Invoke();
                Instance.Game.RefreshMoney();

            }
        }
        #endregion
        #region Missions
        /// <summary>
        /// These three filter Missions by status on each read. EndWeekMissions drops proposals
        /// every week.
        /// </summary>
        internal List<_Mission> MissionsActive
        {
            get
            {
                return Missions.FindAll(x => x.Status == _Mission._Status.Active);
            }
        }
        internal List<_Mission> MissionsFailed
        {
            get
            {
                return Missions.FindAll(x => x.Status == _Mission._Status.Failed);
            }
        }
        internal List<_Mission> MissionsCompleted
        {
            get
            {
                return Missions.FindAll(x => x.Status == _Mission._Status.Completed);
            }
        }
        /// <summary>
        /// Calls _Mission.OnTurn first, then walks Missions from the end because proposals are
        /// removed inside the loop. Proposals are dropped, and missions neither proposed nor active
        /// are left alone. Active missions with Turns above 0 count down and fail on reaching 0, so
        /// a mission at 1 fails this week. An active mission whose Turns is already 0 or less is
        /// not counted down here.
        /// </summary>
        internal void EndWeekMissions()
        {
            _Mission.OnTurn();
            for (int i = Missions.Count - 1; i >= 0; i--)
            {
                switch (Missions[i].Status)
                {
                    case _Mission._Status.Proposal:
                        {
                            Missions.Remove(Missions[i]);
                            continue;
                        }
                    case _Mission._Status.Active:
                        break;
                    default:
                        continue;
                }
                if (Missions[i].Turns > 0)
                {
                    Missions[i].Turns--;
                    if (Missions[i].Turns <= 0)
                    {
                        _Mission.Failure(Missions[i]);
                    }
                }
            }
        }
        #endregion

        #region Money
        /// <summary>
        /// Weekly party income from seats, country events, active laws and credit costs.
        /// </summary>
        internal int MoneyBalance
        {
            get
            {
                return MoneyLawmakers + MoneyEvents + MoneyLaws + MoneyCredit;
            }
        }
        /// <summary>
        /// 1 when some member holds the President degree, else 0.
        /// </summary>
        internal int MoneyPresident
        {
            get
            {
                if (President == null)
                {
                    return 0;
                }
                return 1;
            }
        }
        /// <summary>
        /// One point for having any lawmaker, plus the band of the lawmakers' share of plenary
        /// seats, split at 20, 40, 60 and 80 percent. Example: 45 lawmakers of 150 seats are 30%,
        /// band 1, so 2 in all.
        /// </summary>
        internal int MoneyLawmakers
        {
            get
            {
                float seatNumber = Country.Parliament.Plenary.SeatNumber;
                float lawmakerPercent = (Lawmakers.Count * 100) / seatNumber;
                int money = 0;
                if (Lawmakers.Count > 0)
                {
                    money += 1;
                }

                money += _Math.Switch(lawmakerPercent, 20, 40, 60, 80);
                return money;
            }
        }
        /// <summary>
        /// EndWeek calls this only for Instance.Party. If Money plus MoneyBalance would be
        /// negative, Money becomes 0 instead. Money 3 with balance -5 gives 0, while Money 10 with
        /// -5 gives 5 through AddMoney. Black follows the same rule.
        /// </summary>
        internal void EndWeekMoney()
        {
            if (Money + MoneyBalance  < 0)
            {
                Money = 0;
            }
            else
            {
                AddMoney(MoneyBalance);
            }
            if (Black + BlackBalance  < 0)
            {
                Black = 0;
            }
            else
            {
                AddBlack(BlackBalance);
            }
            // Each credit's Debt drops by its cost. Once Debt is 0 or less, message 4 is posted
            // with the credit ID and the credit is removed, which is why the loop runs backwards.
            for (int i = Credits.Count - 1; i >= 0; i--)
            {
                Credits[i].Debt -= Credits[i].Data.Cost;
                if (Credits[i].Debt <= 0)
                {
                    _Message.Add(4, Credits[i].ID);
                    Credits.Remove(Credits[i]);
                }
            }
        }
        /// <summary>
        /// In sandbox mode the balance is left alone. Otherwise, when the instance status is 1,
        /// StatusData[1] is 1 and Money is now positive, the status switches to Victory. StatusID
        /// and StatusData are then cleared so the check cannot fire again.
        /// </summary>
        internal bool AddMoney(int amount)
        {
            if (Instance.Data.sandbox)
            {
                return true;
            }
            Money += amount;

            if (Instance.Data.StatusID == 1 && Instance.Data.StatusData != null && Instance.Data.StatusData.Length > 1 && Instance.Data.StatusData[1] == 1 && Money > 0)
            {
                Instance.Data.StatusID = 0;
                Instance.Data.StatusData = new int[] { };
                Instance.Data.Status = Instance._Status.Victory;
                Instance.Game.RefreshTurn();
            }
            Instance.Game.RefreshMoney();
            return true;
        }
        /// <summary>
        /// Spends without a follow-up action.
        /// </summary>
        internal void RemoveMoney(int amount)
        {
            RemoveMoney(amount, () => { });
        }
        /// <summary>
        /// Mirrors RemoveBlack for Money. Only a covered amount is taken and counted, and only then
        /// does onPaid run. In sandbox mode onPaid runs and nothing is taken.
        /// </summary>
        internal void RemoveMoney(int amount, Action onPaid)
        {
            if (Instance.Data.sandbox)
            {
                onPaid.Invoke();
                return;
            }
            if (Money >= amount)
            {
                Money -= amount;
                Statistics.Data.MoneySpent += amount;
                onPaid.Invoke();
                Instance.Game.RefreshMoney();
            }
        }
        #endregion

        #region Voters
        /// <summary>
        /// Voters as a fraction, so 35 gives 0.35.
        /// </summary>
        internal float VotersPercentage
        {
            get
            {
                return Voters / 100;
            }
        }
        /// <summary>
        /// Country citizens whose partyID matches this party. VotePerson uses their count for its
        /// ideology cut-off.
        /// </summary>
        internal List<_Citizen> VotersCitizen
        {
            get
            {
                return Country.Citizens.FindAll(x => x.partyID == ID);
            }
        }
        internal int Credibility
        {
            get
            {
                return 0;
            }
        }
        /// <summary>
        /// Weekly random drift of Instance.Party's share. With lawmakers, the chance of a loss of
        /// up to 0.38 rises with difficulty from 0.5 at M1 to 0.56 at M7; otherwise a gain of up to
        /// 0.35 follows. Without lawmakers, the chance of a gain of 0.05 to 0.3 is 0.51 in the
        /// lowest band split at 2 and 5, then 0.505 and 0.5; otherwise a loss of the same range.
        /// Gains then get AddVoters' difficulty and scandal scaling, losses only RemoveVoters' own
        /// rules.
        /// </summary>
        internal void EndWeekVoters()
        {
            float probability = 0;
            if (Lawmakers.Count>0)
            {
                switch (Instance.Difficulty.Main)
                {
                    case _Difficulty._Main.M1:
                        {
                            probability = 0.5f;
                            break;
                        }
                    case _Difficulty._Main.M2:
                        {
                            probability = 0.51f;
                            break;
                        }
                    case _Difficulty._Main.M3:
                        {
                            probability = 0.52f;
                            break;
                        }
                    case _Difficulty._Main.M4:
                        {
                            probability = 0.53f;
                            break;
                        }
                    case _Difficulty._Main.M5:
                        {
                            probability = 0.54f;
                            break;
                        }
                    case _Difficulty._Main.M6:
                        {
                            probability = 0.55f;
                            break;
                        }
                    case _Difficulty._Main.M7:
                        {
                            probability = 0.56f;
                            break;
                        }
                    default:
                        break;
                }
                if (_Random.Probability(probability))
                {
                    RemoveVoters(_Random.Range(0f, 0.38f));

                }
                else
                {
                    AddVoters(_Random.Range(0f, 0.35f));
                }
            }
            else
            {
                switch (_Math.Switch(Voters,2,5))
                {
                    case 0:
                        {
                            probability =0.51f;
                            break;
                        }
                    case 1:
                        {
                            probability = 0.505f;
                            break;
                        }
                    case 2:
                        {
                            probability = 0.5f;
                            break;
                        }
                    default:
                        break;
                }
                if (_Random.Probability(probability))
                {
                    AddVoters(_Random.Range(0.05f, 0.3f));
                }
                else
                {
                    RemoveVoters(_Random.Range(0.05f, 0.3f));
                }
            }
        }
        /// <summary>
        /// Positive amounts go to AddVoters. All others, zero included, go to RemoveVoters with the
        /// sign dropped.
        /// </summary>
        internal void ChangeVoters(float amount)
        {
            if (amount>0)
            {
                AddVoters(amount);

            }
            else
            {
                RemoveVoters(Math.Abs(amount));
            }
        }
        /// <summary>
        /// Moves voters by the country's top-ranked ideology as rated in the given list. A positive
        /// rating applies amount and a negative one applies -amount. A zero rating, a missing entry
        /// or a country without ideologies changes nothing. Example: amount 0.5 with a rating of -2
        /// removes 0.5.
        /// </summary>
        internal void ChangeVoters(float amount, List<_Ideology> ideologies)
        {
            if (Country.Ideologies.Count > 0)
            {
                if (ideologies.Any(x => x.ID == Country.RankIdeologies[0].ID))
                {
                    if (ideologies.Find(x => x.ID == Country.RankIdeologies[0].ID).Number > 0)
                    {
                        ChangeVoters(amount);

                    }
                    else if (ideologies.Find(x => x.ID == Country.RankIdeologies[0].ID).Number < 0)
                    {
                        ChangeVoters(-amount);
                    }

                }
            }
        }

        /// <summary>
        /// Applies the first percentage now and merges the rest into the queue slot by slot. An
        /// existing slot adds the value and averages its chance with the new one, and a missing
        /// slot is appended. Example: a queue of 0.2 at 0.4, called with probability 0.6 and 1,
        /// 0.5, 0.3, adds 1 now, makes slot 0 0.7 at 0.5 and appends 0.3 at 0.6. As EndWeek only
        /// tries the head, slot i can fire only after the i slots before it.
        /// </summary>
        internal void AddVotersQueue(float probability, params float[] percentages)
        {
            if (percentages.Length > 0)
            {
                AddVoters(percentages[0]);
                for (int i = 0; i < percentages.Length - 1; i++)
                {
                    if (VotersQueue.Count > i)
                    {
                        VotersQueue[i] += percentages[i + 1];
                        VotersQueueProbabilty[i] = (VotersQueueProbabilty[i] + probability) / 2f;
                    }
                    else
                    {
                        VotersQueue.Add(percentages[i + 1]);
                        VotersQueueProbabilty.Add(probability);
                    }
                }
            }
        }
        /// <summary>
        /// For Instance.Party the amount is scaled three times. Difficulty gives 1.2 at M1 down to
        /// 0.8 at M7, with M4 unchanged. Total lawmaker scandals, in bands split at 3, 6 and 9,
        /// give 1, 0.9, 0.8 or 0.7. Last comes a factor _Math.Linear derives from the current
        /// Voters over 5..100 onto 0.25..1.
        /// </summary>
        internal void AddVoters(float amount)
        {
            if (Instance.Party == this)
            {
                switch (Instance.Difficulty.Main)
                {
                    case _Difficulty._Main.M1:
                        {
                            amount *= 1.20f;
                            break;
                        }
                    case _Difficulty._Main.M2:
                        {
                            amount *= 1.15f;
                            break;
                        }
                    case _Difficulty._Main.M3:
                        {
                            amount *= 1.10f;
                            break;
                        }
                    case _Difficulty._Main.M5:
                        {
                            amount *= 0.9f;
                            break;
                        }
                    case _Difficulty._Main.M6:
                        {
                            amount *= 0.85f;
                            break;
                        }
                    case _Difficulty._Main.M7:
                        {
                            amount *= 0.8f;
                            break;
                        }
                    default:
                        break;
                }

                switch (_Math.Switch(Instance.Party.Lawmakers.Sum(x => x.Scandals),3,6,9))
                {
                    case 1:
                        {
                            amount *= 0.9f;
                            break;
                        }
                    case 2:
                        {
                            amount *= 0.8f;
                            break;
                        }
                    case 3:
                        {
                            amount *= 0.7f;
                            break;
                        }
                    default:
                        break;
                }
                amount *= _Math.Linear(Voters, 5f, 100f, 0.25f, 1f, true);
            }
            // The gain is capped so Voters never passes 100, then taken evenly from competitors. A
            // competitor that would drop below 0 is set to 0, and its shortfall is cut from this
            // party's gain, so the total stays unchanged. Example: a gain of 3 over competitors at
            // 10 and 0.5 takes 1.5 from each. The second would reach -1, so it stays at 0 and the
            // gain becomes 2.
            if (Voters + amount > 100f)
            {
                amount = 100f - Voters;
            }
            if (amount > 0)
            {
                float fragment = amount / Competitors.Count;
                float uncovered = 0;
                foreach (_Party p in Competitors)
                {
                    p.Voters -= fragment;
                    if (p.Voters < 0)
                    {
                        uncovered += Math.Abs(p.Voters);
                        p.Voters = 0;
                    }
                }
                amount -= uncovered;
            }

            Voters += amount;
            Instance.Game.RefreshParty();
            // Stats.percentageMax keeps the highest share reached.
            if (Stats.percentageMax < Voters)
            {
                Stats.percentageMax = Voters;
            }

        }
        /// <summary>
        /// Adds directly, with no scaling and no change to competitors, capped at 100. A negative
        /// amount only logs a warning.
        /// </summary>
        internal void AddVotersStart(float amount)
        {
            if (amount >= 0)
            {
                Voters += amount;
                if (Voters > 100)
                {
                    Voters = 100;
                }
                return;
            }
            Log.WARNING(amount + " is not possible to add to percent");
        }
        /// <summary>
        /// Mirror of AddVotersQueue. It removes the first percentage now and queues the rest as
        /// negative values, so ChangeVoters later routes them to RemoveVoters.
        /// </summary>
        internal void RemoveVotersQueue(float probability, params float[] percentages)
        {
            if (percentages.Length > 0)
            {
                RemoveVoters(percentages[0]);
                for (int i = 0; i < percentages.Length - 1; i++)
                {
                    if (VotersQueue.Count > i)
                    {
                        VotersQueue[i] -= percentages[i + 1];
                        VotersQueueProbabilty[i] = (VotersQueueProbabilty[i] + probability) / 2f;
                    }
                    else
                    {
                        VotersQueue.Add(-percentages[i + 1]);
                        VotersQueueProbabilty.Add(probability);
                    }
                }
            }
        }
        /// <summary>
        /// With active law 129 and this party first in RankPartiesVoters, the loss shrinks by 10%.
        /// It is then capped at the current share and handed out evenly to competitors, so losing 2
        /// with four competitors gives each 0.5.
        /// </summary>
        internal void RemoveVoters(float amount)
        {
            if (Instance.Country.LawsActive.Any(x=>x.ID==129) && ID==Instance.Country.RankPartiesVoters[0].ID)
            {
                amount *= 0.9f;

            }
            if (amount > Voters)
            {
                amount = Voters;
            }
            if (amount>0)
            {
                float fragment = amount / Competitors.Count;
                foreach (_Party p in Competitors)
                {
                    p.Voters += fragment;
                }
            }
            Voters -= amount;
            Instance.Game.RefreshParty();
            if (Stats.percentageMax < Voters)
            {
                Stats.percentageMax = Voters;
            }
        }
        /// <summary>
        /// Subtracts directly without touching competitors, stopping at 0. A negative amount only
        /// logs a warning.
        /// </summary>
        internal void RemoveVotersStart(float amount)
        {
            if (amount >= 0)
            {
                Voters -= amount;
                if (Voters < 0)
                {
                    Voters = 0;
                }
                return;
            }
            Log.WARNING(amount + " is not possible to add to percent");
        }
        #endregion
        #region Yearbook
        /// <summary>
        /// Change from the previous yearbook entry to the one for year.ID: entries of 12.5 then 14
        /// give 1.5. year.ID must be at least 1 and within the list. The Money and Black versions
        /// work the same way.
        /// </summary>
        internal float YearbookVotersChange(_Year year)
        {
            return YearbookVoters[year.ID] - YearbookVoters[year.ID - 1];
        }
        internal int YearbookMoneyChange(_Year year)
        {
            return YearbookMoney[year.ID] - YearbookMoney[year.ID - 1];
        }
        internal int YearbookBlackChange(_Year year)
        {
            return YearbookBlack[year.ID] - YearbookBlack[year.ID - 1];
        }

        /// <summary>
        /// Starts each yearbook with the current value as entry 0, which the Change methods use as
        /// the base for year 1.
        /// </summary>
        internal void InitializeYearbook()
        {
            YearbookVoters = new List<float>() { 
                Voters,
            };
            YearbookMoney = new List<int>() { 
                Money,
            };
            YearbookBlack = new List<int>() { 
                Black,
            };
        }
        /// <summary>
        /// Appends this year's values. With achievements on, a share of 15% or more completes
        /// achievement 13.
        /// </summary>
        internal void AddYearbook()
        {
            YearbookVoters.Add(Voters);
            YearbookMoney.Add(Money);
            YearbookBlack.Add(Black);
            if (Instance.Data.Achievements && Voters >= 15)
            {
                _Achievement.Complete(13);
            }
        }
        #endregion
        [OnDeserializing]
        private void SetCountryRegionDefault(StreamingContext sc)
        {
        }
    }
}
