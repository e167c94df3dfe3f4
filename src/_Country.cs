/*
 * Holds one country's simulation state and advances it turn by turn in a game of parties, laws and
 * citizens. The constructor creates containers and a scene object, and then either Initialize
 * builds a fresh country or Load relinks a deserialized one. The country equal to Instance.Country
 * gets the full model: citizens, ideologies, parameters, laws, research, a parliament, a calendar
 * and parties. Every other country hands its weekly step to the nested _AI, which keeps a few
 * rough totals. Each week EndWeek runs budget, population, corruption, democracy, relations,
 * research, laws, voters, parties, parameters and then events, in that order, and EndYear ages the
 * population. Derived values such as Happiness, Corruption and Democracy are recomputed from laws,
 * events and parameters each time they are read, and the nested _Trends runs keyed cooldown timers
 * that schedule events, votes, referendums and new parties into the calendar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using UnityEngine;
using UnityEngine.UI;
namespace Politics
{
    /// <summary>
    /// Saved with .NET binary-style serialization. Fields marked NonSerialized here and in the
    /// nested classes are not saved, so Load must rebuild Directory, the AI back-link and the trend
    /// function table before the country is used.
    /// </summary>
    [Serializable]
    public class _Country
    {
        /// <summary>
        /// Not saved. After a load it is null until Load creates a new GameObject named after
        /// Data.Name and parents it under Main.Engine.CountryDirectory, which is also what the
        /// constructor does.
        /// </summary>
        [NonSerialized]
        internal Transform Directory;
        internal _Calendar Calendar;
        internal _Parliament Parliament;
        internal List<_Party> Parties;
        internal List<_Media> Media;
        /// <summary>
        /// Set in Initialize to the first amendment of constitutional law 1, so that law must be
        /// present in Laws with at least one amendment before this line runs.
        /// </summary>
        internal _Amendment AmendmentSeats;
        /// <summary>
        /// Raised by one in ResearchCheck each time a research whose ID is not positive completes.
        /// It is stored in YearbookPoints each year and compared across countries through Rank.
        /// </summary>
        internal int Points;
        /// <summary>
        /// Readonly and copied from _CountryData.ID. Data indexes Lib.Countries with it, and the
        /// Rank properties, party filters and research filters all match on it.
        /// </summary>
        internal readonly int ID;
        internal _AI AI;
        /// <summary>
        /// Handle of the coroutine started by StartAnimation. Null means no routine is running, and
        /// StartAnimation relies on that to avoid starting a second one.
        /// </summary>
        private IEnumerator RRoutine;
        /// <summary>
        /// Changed through AddBudget and RemoveBudget, which both do nothing in sandbox games.
        /// Initialize and the end of event 20 assign it directly, so those paths bypass the sandbox
        /// guard.
        /// </summary>
        internal int Budget;
        /// <summary>
        /// Each _Bank entry keeps an outstanding Debt. EndWeekBudget lowers it by Data.Cost every
        /// week and drops the entry once it reaches zero, while BudgetCredit charges the same cost
        /// against the weekly balance.
        /// </summary>
        internal List<_Bank> Credits;
        /// <summary>
        /// Signed offset added to the base of 30 in Corruption. AddCorruption and RemoveCorruption
        /// move it, and EndWeekCorruption lets it drift randomly back toward zero.
        /// </summary>
        private float CorruptionActions;
        /// <summary>
        /// Signed offset that both widens the bounds of Democracy and shifts its score. It is
        /// changed through AddDemocracy and RemoveDemocracy and decays toward zero in
        /// EndWeekDemocracy.
        /// </summary>
        internal int DemocracyAction;
        internal List<_Event> Events;
        internal List<_Law> Laws;
        /// <summary>
        /// Each entry is [lawID, weeksLeft]. EndWeekLaws counts the second value down and removes
        /// the entry at zero, and while an entry exists the law is left out of AvailableLawsWrite
        /// and AvailableLawsRemove.
        /// </summary>
        internal List<List<int>> VotesCooldown;
        internal List<_Parameter> Parameters;
        /// <summary>
        /// Population must be above this for unhappiness to remove citizens in
        /// EndWeekPopulationHappiness. RemoveCitizens has its own separate floor of 30.
        /// </summary>
        private const int minPopulation = 70;
        /// <summary>
        /// Random state passed to PopulationBalance.Probability in EndWeekPopulationHappiness. It
        /// is created in the constructor and saved with the country.
        /// </summary>
        internal _Random._Data PopulationBalance;
        internal List<_Citizen> Citizens;
        /// <summary>
        /// Refilled once at Initialize and again at each EndYear by AddAvailableCitizens, which
        /// clears the list before adding new people.
        /// </summary>
        internal List<_Person> AvailableCitizens;
        internal List<_Ideology> Ideologies;
        /// <summary>
        /// Starts at Data.Turnout. AddTurnout caps it at maxTurnout and RemoveTurnout floors it at
        /// minTurnout, so it stays within 20..100 as long as only those two methods change it.
        /// </summary>
        internal float TurnoutTrend;
        /// <summary>
        /// Upper bound for TurnoutTrend and for the clamped referendum and person turnouts. The
        /// amendment-37 case of TurnoutBase also draws its value up to this.
        /// </summary>
        private const float maxTurnout = 100f;
        private const float minTurnout = 20f;
        internal List<float> LifeExpectancyValues;
        /// <summary>
        /// Starts at Data.Life. In 3% of weeks it moves 0.1 toward LifeExpectancyTarget, and
        /// AddCitizenRandom uses it as the upper bound for a new citizen's age. Load treats a saved
        /// 0 as missing and resets it to Data.Life.
        /// </summary>
        internal float LifeExpectancy;
        /// <summary>
        /// These person timer lists hold entries of the form [personID, weeksLeft]. The matching
        /// EndWeekPopulation methods walk them backward once a week, count the second value down
        /// and act when it reaches zero.
        /// </summary>
        internal List<List<int>> PersonsMission;
        internal List<List<int>> PersonsAbsence;
        internal List<List<int>> PersonsAssassination;
        /// <summary>
        /// Unlike the other timer lists, only index 0 is read. The entries Load rebuilds hold just
        /// the person ID, and each listed person is processed in the next EndWeekPopulationDeath.
        /// </summary>
        internal List<List<int>> PersonsDeath;
        internal List<List<int>> PersonsPrison;
        internal List<List<int>> PersonsScandal;
        internal List<List<int>> PersonsFlyer;
        /// <summary>
        /// Entries are lists whose index 1 is a signed counter. EndWeekPopulationLaws moves a
        /// random entry's counter one step toward zero and removes the entry when it gets there.
        /// </summary>
        internal List<List<int>> PopulationLaws;
        internal _Relations RelationsParties;
        /// <summary>
        /// The research that weekly progress goes into. It is null while no research is under way,
        /// in which case EndWeekResearch skips. ResearchCheck clears it on completion and either
        /// schedules a research vote or starts a fresh point-earning _Research.
        /// </summary>
        internal _Research ResearchCurrent;
        internal List<_Research> Researches;
        internal _Trends Trends;
        /// <summary>
        /// The five yearbook lists gain one entry per AddYearbook or AddYearbookAI call, starting
        /// with one at Initialize. The Change methods index them by year ID, so entry n belongs to
        /// year n.
        /// </summary>
        internal List<int> YearbookPoints;
        internal List<int> YearbookPopulation;
        internal List<int> YearbookBudget;
        internal List<float> YearbookCorruption;
        internal List<int> YearbookHappiness;
        /// <summary>
        /// Budget floor used by the victory check in AddBudget and by the Load check for low save
        /// builds. With StatusID 2, a budget at or above -300 turns the game status into Victory.
        /// </summary>
        internal static int minimumBudget = -300;
    /// <summary>
    /// 1-based position of this country in World.RankPoints, matched by ID. If the country is
    /// missing from that list, FindIndex returns -1 and the result is 0.
    /// </summary>
    internal int Rank
        {
            get
            {
                return Instance.World.RankPoints.FindIndex(x => x.ID == this.ID) + 1;
            }
        }
    /// <summary>
    /// Same 1-based lookup as Rank, but in World.RankPopulation. RankHappiness below does the same
    /// with World.RankHappiness, and both return 0 when this country is not listed.
    /// </summary>
    internal int RankPopulation
        {
            get
            {
                return Instance.World.RankPopulation.FindIndex(x => x.ID == this.ID) + 1;
            }
        }
    internal int RankHappiness
        {
            get
            {
                return Instance.World.RankHappiness.FindIndex(x => x.ID == this.ID) + 1;
            }
        }
    /// <summary>
    /// Builds a new sorted list on every read, with the most voters first. LINQ ordering is stable,
    /// so parties with equal voters keep their order from Parties.
    /// </summary>
    internal List<_Party> RankPartiesVoters
        {
            get
            {
                return PartiesActive.OrderByDescending(x => x.Voters).ToList();
            }
        }
    /// <summary>
    /// EndWeekVoters takes the first entry of this list, meaning the active party with the most
    /// lawmakers; ties keep their order from Parties.
    /// </summary>
    internal List<_Party> RankPartiesLawmakers
        {
            get
            {
                return PartiesActive.OrderByDescending(x => x.Lawmakers.Count).ToList();
            }
        }
    /// <summary>
    /// Counts live citizens per ideology and returns new _Ideology objects carrying those counts,
    /// most followers first. Ideologies with no citizens are left out, so with A=3, B=0 and C=5 the
    /// result is [C:5, A:3].
    /// </summary>
    internal List<_Ideology> RankIdeologies
        {
            get
            {
                List<_Ideology> list = new List<_Ideology>();
                foreach (_Ideology i in Ideologies)
                {
                    if (Citizens.Any(x => x.ideologyID == i.ID))
                    {
                        list.Add(new _Ideology(Citizens.Count(x => x.ideologyID == i.ID), i.Data));
                    }
                }
                return list.OrderByDescending(x => x.Number).ToList();
            }
        }
    /// <summary>
    /// Every other country in the world, compared by reference and returned as a new array on each
    /// read.
    /// </summary>
    internal _Country[] Competitors
        {
            get
            {
                return Instance.World.Countries.FindAll((_Country x) => x != this).ToArray();
            }
        }
    internal List<_Party> PartiesActive
        {
            get
            {
                return Parties.FindAll(x => x.Status == _Party._Status.Active);
            }
        }
    internal List<_Party> PartiesInactive
        {
            get
            {
                return Parties.FindAll(x => x.Status == _Party._Status.Inactive);
            }
        }
    /// <summary>
    /// Catalogue polls whose Research is among this country's completed researches, rebuilt on each
    /// read.
    /// </summary>
    public List<_PollData> Polls
        {
            get
            {
                return Lib.Polls.Where(x => Researches.Any(y => y.ID == x.Research.ID)).ToList();
            }
        }
    /// <summary>
    /// Creates only the scene object and empty containers that every country needs, AI countries
    /// included. Ideologies, Parameters, VotesCooldown, AvailableCitizens and the yearbook lists
    /// come later from Initialize, so Initialize or Load must run before the country is used.
    /// </summary>
    public _Country(_CountryData d)
        {
            ID = d.ID;
            Directory = new GameObject(d.Name).transform;
            Directory.parent = Main.Engine.CountryDirectory;
            Citizens = new List<_Citizen>();
            Parties = new List<_Party>();
            Laws = new List<_Law>();
            Researches = new List<_Research>();
            Events = new List<_Event>();
            Credits = new List<_Bank>();
            Media = new List<_Media>();
            PersonsMission = new List<List<int>>();
            PersonsAbsence = new List<List<int>>();
            PersonsAssassination = new List<List<int>>();
            PersonsDeath = new List<List<int>>();
            PersonsPrison = new List<List<int>>();
            PersonsScandal = new List<List<int>>();
            PersonsFlyer = new List<List<int>>();
            PopulationBalance = new _Random._Data();
            PopulationLaws = new List<List<int>>();
        }
    /// <summary>
    /// The player's country adds up the values of its active parameters, law happiness, event
    /// happiness and the difficulty bonus. Any other country returns AI.Happiness, which is rolled
    /// again every week. Example: parameters 3 and -1, laws +2, events -1, difficulty M1 (+2) gives
    /// 5.
    /// </summary>
    internal int Happiness
        {
            get
            {
                switch(this == Instance.Country)
                {
                    case true:
                        {
                            int happiness = 0;
                            foreach (_Parameter p in ParametersActive)
                            {
                                happiness += p.Value;
                            }
                            happiness += HappinessLaws;
                            happiness += HappinessEvents;
                            happiness += HappinessDifficulty;
                            return happiness;
                        }

                    default:
                        {
                            return AI.Happiness;
                        }
                }
            }
        }
    internal int HappinessLaws
        {
            get
            {
                return this.LawsActive.Sum(x => x.happiness);
            }
        }
    /// <summary>
    /// Sums every entry in Events, not just EventsActive. EndWeekEvents removes events once
    /// TurnsLeft reaches zero, so in practice this is the ongoing events.
    /// </summary>
    internal int HappinessEvents
        {
            get
            {
                return this.Events.Sum(x => x.happiness);
            }
        }
    /// <summary>
    /// Happiness bonus by difficulty: M1 gives 2, M2 to M4 give 1, and M5, M7 and any other value
    /// give 0.
    /// </summary>
    internal int HappinessDifficulty
        {
            get
            {
                switch (Instance.Difficulty.Main)
                {
                    case _Difficulty._Main.M1:
                        return 2;
                    case _Difficulty._Main.M2:
                        return 1;
                    case _Difficulty._Main.M3:
                        return 1;
                    case _Difficulty._Main.M4:
                        return 1;
                    case _Difficulty._Main.M5:
                        return 0;
                    case _Difficulty._Main.M6:
                        return 0;
                    case _Difficulty._Main.M7:
                        return 0;
                    default:
                        return 0;
                }
            }
        }
    /// <summary>
    /// Must run once, after the constructor. The player's country builds its party pool, citizens,
    /// parameters, laws, amendments, research, demands, parliament, calendar and parties, then
    /// trends and the first yearbook row. Other countries only create and initialize their _AI.
    /// Trends and the yearbook come last because they read parties, citizens and budget.
    /// </summary>
    internal void Initialize()
        {
            InitializeYearbook();
            RelationsParties = new _Relations();
            switch (this == Instance.Country)
            {
                case true:
                    {
                        TurnoutTrend = Data.Turnout;
                        AvailableCitizens = new List<_Person>();
                        AddAvailableCitizens();
                        List<_Party> candidates = new List<_Party>();
                        // The candidate pool is the catalogue parties of this country plus custom
                        // parties whose countryID is 0 (any country) or this country's ID.
                        candidates.AddRange(Politics.Parties.Data.Parties.FindAll(x => x.Data.Country.ID == this.ID));
                        candidates.AddRange(Politics.Parties.Data.Custom.FindAll(x => x.countryID == 0 || x.countryID == this.ID));
                        foreach (_Party p in candidates)
                        {
                            // A party without Time is given one built from Engine.currentYear, so
                            // the start-year filter below can read Time on every candidate.
                            if (p.Time == null)
                            {
                                p.Time = new _Time(Engine.currentYear);
                            }
                            // A Size of 0 is replaced by the Size of the Lib.Parties entry with
                            // the same ID, when one exists and its Size differs. This changes the
                            // candidate objects themselves.
                            if (p.Size == 0 && Lib.Parties.Any(x => x.ID == p.ID) && Lib.Parties.First(x => x.ID == p.ID).Size != p.Size)
                            {
                                p.Size = Lib.Parties.First(x => x.ID == p.ID).Size;
                            }
                        }
                        // Keeps parties that started by the game's start year and either end in or
                        // after it, or have endYear 0 (no end). With start year 2000, a 1990–2005
                        // party is kept and a 1990–1995 party is dropped.
                        candidates = candidates.Where(x => x.Time.startYear <= Instance.Data.startYear).Where(x => x.Time.endYear >= Instance.Data.startYear || x.Time.endYear == 0).ToList();
                        // When the year filter leaves one party or none, the whole pool is used
                        // again with no year filter, so the opponent list below is not left nearly
                        // empty.
                        if (candidates.Count <= 1)
                        {
                            candidates = new List<_Party>();
                            candidates.AddRange(Politics.Parties.Data.Parties.FindAll(x => x.Data.Country.ID == this.ID));
                            candidates.AddRange(Politics.Parties.Data.Custom.FindAll(x => x.countryID == 0 || x.countryID == this.ID));
                        }
                        // Column 0 holds each library ideology's ID, and column 1 sums that
                        // ideology's positive Number across all candidate parties.
                        int[,] ideologyNumbers = new int[Lib.Ideologies.Length, 2];
                        Ideologies = new List<_Ideology>();
                        int population = Data.Population;
                        int i;
                        for (i = 0; i < Lib.Ideologies.Length; i++)
                        {
                            ideologyNumbers[i, 0] = Lib.Ideologies[i].ID;
                            foreach (_Party p in candidates)
                            {
                                // A candidate with no ideology data gets a zero-count entry for
                                // every library ideology. This changes the candidate object, and
                                // the check after it then adds nothing for that party.
                                if (p.Ideologies == null || p.Ideologies.Count == 0)
                                {
                                    p.Ideologies = new List<_Ideology>();
                                    foreach (_IdeologyData d in Lib.Ideologies)
                                    {
                                        p.Ideologies.Add(new _Ideology(0, d));
                                    }
                                }
                                if (p.Ideologies.Any(x => x.ID == Lib.Ideologies[i].ID) && p.Ideologies.First(x => x.ID == Lib.Ideologies[i].ID).Number > 0)
                                {
                                    ideologyNumbers[i, 1] += p.Ideologies.First(x => x.ID == Lib.Ideologies[i].ID).Number;
                                }
                            }
                            // Every library ideology enters the country with Number 0. SetDemands
                            // recounts Number from citizens later.
                            Ideologies.Add(new _Ideology(0, Lib.Ideologies[i]));
                        }
                        foreach (_Ideology ideology in Ideologies)
                        {
                            // Each ideology's share of the starting population is population * Number /
                            // count of ideologies, rounded down. Number was set to 0 when each ideology
                            // was added above, so this loop adds nobody as written, and the random fill
                            // below then assigns every citizen.
                            for (int j = 0; j < _Math.RoundDown(population * ideology.Number / (float)Lib.Ideologies.Length); j++)
                            {
                                Citizens.Add(new _Citizen(0, ideology.ID));
                            }
                        }
                        // i is reused as the number of citizens still missing. Each of them gets
                        // an ideology chosen at random, so the mix is spread evenly in
                        // expectation.
                        i = population - Citizens.Count;
                        for (int j = 0; j < i; j++)
                        {
                            Citizens.Add(new _Citizen(0, Ideologies.Random().ID));
                        }
                        // Shuffling with random sort keys makes sure the age spread below is not
                        // tied to the order in which ideologies were filled.
                        Citizens = Citizens.OrderBy(x => _Random.Value.Next()).ToList();
                        // Ages are spread linearly from 0 toward 75 across the shuffled citizens.
                        // With a population of 300 the step is 0.25, so citizen 4 is 1 and the
                        // last, 299, is 74 after truncation.
                        float ageStep = 75f / population;
                        for (int j = 0; j < Citizens.Count; j++)
                        {
                            Citizens[j].Age = (int)(j * ageStep);
                        }
                        LifeExpectancy = Data.Life;
                        Parameters = new List<_Parameter>();
                        foreach (_ParameterData p in Lib.Parameters)
                        {
                            Parameters.Add(new _Parameter(p, this));
                        }
                        // A sandbox game starts with 2000. Because AddBudget and RemoveBudget
                        // return early in sandbox mode, this value normally stays fixed.
                        if (Instance.Data.sandbox)
                        {
                            Budget = 2000;
                        }
                        else
                        {
                            Budget = Data.Budget;
                        }
                        VotesCooldown = new List<List<int>>();
                        // Only laws whose data lists this country are added, each as a new _Law.
                        foreach (_LawData l in Lib.Laws.Values.Where(x => x.Countries.Contains(Data)))
                        {
                            Laws.Add(new _Law(l));
                        }
                        // For every amendment that lists this country, the matching law's
                        // amendments are replaced by that one amendment. If several amendments
                        // match the same law, the last one in Lib.Amendments wins.
                        foreach (_AmendmentData a in Lib.Amendments.Where(x => x.Countries.Contains(Data)))
                        {
                            foreach (_Law law in Laws)
                            {
                                if (law.ID == a.Law.ID)
                                {
                                    law.Amendments.Clear();
                                    law.Amendments.Add(new _Amendment(a));
                                }
                            }
                        }
                        AmendmentSeats = Constitution.Find(x => x.ID == 1).Amendments[0];
                        // With allResearches, every library research is added and ResearchCurrent
                        // starts as a fresh _Research. Otherwise only researches that list this
                        // country are added, and ResearchCurrent is not set here.
                        switch (Instance.Data.allResearches)
                        {
                            case true:
                                {
                                    foreach (_ResearchData r in Lib.Researches.Values)
                                    {
                                        _Research.Add(new _Research(r), _Research.AddMode.Start);
                                    }
                                    ResearchCurrent = new _Research();
                                    break;
                                }

                            case false:
                                {
                                    foreach (_ResearchData r in Lib.Researches.Values.Where(x => x.Countries.Any(y => y.ID == this.ID)))
                                    {
                                        _Research.Add(new _Research(r), _Research.AddMode.Start);
                                    }
                                    break;
                                }
                        }
                        // SetDemands is passed to _Thread.Run instead of being called inline. It
                        // reads Ideologies and Citizens, which are complete by this point.
                        _Thread.Run(() => SetDemands());
                        // Country is assigned before Initialize and Create so the parliament can
                        // reach this country while it builds itself.
                        Parliament = new _Parliament();
                        Parliament.Country = this;
                        Parliament.Initialize();
                        Parliament.Create();
                        Calendar = new _Calendar();
                        // The player's party is the object DeepCloneSerialization returns for the
                        // catalogue party with Instance.Data.PartyID. That object is what gets
                        // added to Parties at the end.
                        _Party party = Politics.Parties.All.Find(x => x.ID == Instance.Data.PartyID).DeepCloneSerialization();
                        Instance._Data._VotersMode mode = Instance._Data._VotersMode.Auto;
                        // A party ID of 100000 or more always uses Custom voter mode. Other
                        // parties use Custom only when Instance.Data.VotersMode is Custom, and
                        // Auto otherwise.
                        switch (party.ID >= 100000)
                        {
                            case true:
                                mode = Instance._Data._VotersMode.Custom;
                                break;

                            case false:
                                switch (Instance.Data.VotersMode)
                                {
                                    case Instance._Data._VotersMode.Custom:
                                        mode = Instance._Data._VotersMode.Custom;
                                        break;
                                }
                                break;
                        }
                        float playerVoters = 0f;
                        // In Auto mode the base share comes from party Size: 0 gives 1, 2 gives 5,
                        // 3 gives 7.5, 4 gives 10, 5 gives 12, and any other size, 1 included,
                        // gives 2.
                        switch (mode)
                        {
                            case Instance._Data._VotersMode.Auto:
                                switch (party.Size)
                                {
                                    case 0:
                                        playerVoters = 1f;
                                        break;
                                    default:
                                        playerVoters = 2f;
                                        break;
                                    case 2:
                                        playerVoters = 5f;
                                        break;
                                    case 3:
                                        playerVoters = 7.5f;
                                        break;
                                    case 4:
                                        playerVoters = 10f;
                                        break;
                                    case 5:
                                        playerVoters = 12f;
                                        break;
                                }
                                // Jitters the base share by ±20%. For a Size 3 party, 7.5 becomes
                                // a value between 6 and 9.
                                playerVoters = _Random.Range(playerVoters * 0.8f, playerVoters * 1.2f);
                                break;

                            // Custom mode uses the configured voter share exactly, with no jitter.
                            case Instance._Data._VotersMode.Custom:
                                playerVoters = Instance.Data.Voters;
                                break;
                        }
                        List<_Party> parties = new List<_Party>();
                        try
                        {
                            // Every candidate except the player's party is cloned. An exception is
                            // logged with code 35, and whatever had been cloned before it is kept.
                            foreach (_Party p in candidates.Where((_Party x) => x.ID != party.ID))
                            {
                                parties.Add(p.DeepCloneSerialization());
                            }
                            // At most nine opponents are kept, the first nine in candidate order.
                            // Clones after those are dropped.
                            parties = parties.Take(9).ToList();
                        }
                        catch (Exception e)
                        {
                            Log.ERROR(35, e);
                        }
                        // Each opponent gets a random weight from its Size band, with larger sizes
                        // drawing from higher ranges and unlisted sizes from the lowest. Each
                        // weight is then scaled by a random factor between 0.8 and 1.2.
                        float[] weights = new float[parties.Count];
                        for (i = 0; i < parties.Count; i++)
                        {
                            switch (parties[i].Size)
                            {
                                default:
                                    weights[i] = _Random.Range(0, 2);
                                    break;
                                case 1:
                                    weights[i] = _Random.Range(2, 5);
                                    break;
                                case 2:
                                    weights[i] = _Random.Range(5, 7);
                                    break;
                                case 3:
                                    weights[i] = _Random.Range(7, 9);
                                    break;
                                case 4:
                                    weights[i] = _Random.Range(9, 12);
                                    break;
                                case 5:
                                    weights[i] = _Random.Range(12, 16);
                                    break;
                            }
                            weights[i] *= _Random.Range(0.8f, 1.2f);
                        }
                        // An opponent's start share is its weight's part of what the player does
                        // not hold. With the player at 10 and weights 6 and 3, the sum is 9, so
                        // the shares are 6·90/9 = 60 and 3·90/9 = 30, which brings the total to
                        // 100.
                        float weightSum = weights.Sum();
                        for (i = 0; i < parties.Count; i++)
                        {
                            // Each opponent is added through AddParty before receiving voters, so
                            // its Initialize, colour, activists and yearbook are in place first.
                            AddParty(parties[i]);
                            parties[i].AddVotersStart((weights[i] * (100f - playerVoters)) / weightSum);
                        }
                        // The player's party is added last, so every opponent already exists when
                        // its colour clash check in AddParty runs.
                        AddParty(party);
                        party.AddVotersStart(playerVoters);
                        // Trends are created after all parties exist, because the constructor
                        // immediately runs the ideology, president, organisation and media
                        // setters, which read citizens, media and parties.
                        Trends = new _Trends(this);
                        // Records the first yearbook row (index 0), which the Change methods use
                        // as the base for year 1.
                        AddYearbook();
                        break;
                    }

                case false:
                    {
                        // A non-player country only builds its AI, which creates its own parties
                        // and population figure, and then records an AI yearbook row.
                        AI = new _AI();
                        AI.Initialize(this);
                        AddYearbookAI();
                        break;
                    }
            }
        }
    /// <summary>
    /// The player's country runs its weekly steps in a fixed order: the budget is settled before
    /// population and voters react, and parties act before parameters and events. Other countries
    /// only step their AI.
    /// </summary>
    internal void EndWeek()
        {
            switch (this == Instance.Country)
            {
                case true:
                    {
                        EndWeekBudget();
                        EndWeekPopulation();
                        EndWeekCorruption();
                        EndWeekDemocracy();
                        EndWeekRelations();
                        EndWeekResearch();
                        EndWeekLaws();
                        EndWeekVoters();
                        foreach (_Party p in PartiesActive)
                        {
                            p.EndWeek();
                        }
                        EndWeekParameters();
                        // Events run last and inside their own try block. A failure is logged with
                        // code 53 and does not undo the steps already taken this week.
                        try
                        {
                            EndWeekEvents();
                        }
                        catch (Exception e)
                        {
                            Log.ERROR(53, e);
                        }
                        break;
                    }

                default:
                    {
                        AI.EndWeek();
                        break;
                    }
            }
        }
    /// <summary>
    /// Only the player's country has yearly work. AI countries do nothing at year end.
    /// </summary>
    internal void EndYear()
        {
            switch (this == Instance.Country)
            {
                case true:
                    {
                        EndYearPopulation();
                        // The president trend (key 5) is rolled again every year on top of its own
                        // cooldown.
                        Trends.Set(5);
                        AddAvailableCitizens();
                        foreach (_Party p in Parties)
                        {
                            p.EndYear();
                        }
                        break;
                    }
            }
        }
    /// <summary>
    /// Adds the party, initializes it for this country, sets starting funds or fixes colour
    /// clashes, gives activists and random member boosts by Size, and starts its yearbook. It
    /// returns the same party so callers can chain further setup.
    /// </summary>
    internal _Party AddParty(_Party party)
        {
            Parties.Add(party);
            party.Initialize(this);
            // The player's party gets starting funds by mode. Sandbox only matters in modes other
            // than Standard and Random.
            switch (Instance.Party == party)
            {
                case true:
                    {
                        switch (Instance.Data.Mode)
                        {
                            case Instance._Mode.Standard:
                                party.Money = 250;
                                party.Black = 100;
                                break;

                            case Instance._Mode.Random:
                                party.Money = 250;
                                party.Black = 100;
                                break;

                            default:
                                if (Instance.Data.sandbox)
                                {
                                    party.Money = 1000;
                                    party.Black = 1000;
                                }
                                else
                                {
                                    party.Money = 100;
                                    party.Black = 50;
                                }
                                break;
                        }
                        break;
                    }

                default:
                    {
                        // A non-player party is recoloured when any competitor already uses its
                        // colour, or when it shares the colour of the catalogue party picked as
                        // the player's.
                        bool recolour = false;
                        switch (party.Competitors.Any(x => x.ColorID == party.ColorID))
                        {
                            case true:
                                recolour = true;
                                break;
                        }
                        switch (Politics.Parties.All.Any(x => x.ID == Instance.Data.PartyID))
                        {
                            case true:
                                switch (party.ColorID == Politics.Parties.All.Find(x => x.ID == Instance.Data.PartyID).ColorID)
                                {
                                    case true:
                                        recolour = true;
                                        break;
                                }
                                break;
                        }
                        switch (recolour)
                        {
                            case true:
                                // Tries library colours in random order and takes the first one no
                                // party in this country uses. If every colour is taken, the party
                                // keeps its clashing colour.
                                foreach (_ColorData colorData in Lib.Colors.OrderRandom())
                                {
                                    if (!this.Parties.Any(x => x.ColorID == colorData.ID))
                                    {
                                        party.ColorID = colorData.ID;
                                        break;
                                    }
                                }
                                break;
                        }
                        break;
                    }
            }
            // Sizes 2 to 5 get that many activists. Size 0, size 1 and any other value get one.
            switch (party.Size)
            {
                case 2:
                    party.AddActivists(2, 1);
                    break;
                case 3:
                    party.AddActivists(3, 1);
                    break;
                case 4:
                    party.AddActivists(4, 1);
                    break;
                case 5:
                    party.AddActivists(5, 1);
                    break;
                default:
                    party.AddActivists(1, 1);
                    break;
            }
            // Runs once per Size point. Each pass picks three members independently, so one member
            // can receive several boosts, later boosts overwrite earlier ones, and Size 0 gives no
            // boosts.
            int i = 0;
            int size = party.Size;
            while (i < size)
            {
                party.Members.Random().Loyalty.Value = _Random.Range(2, 4);
                party.Members.Random().Popularity.Value = _Random.Range(1, 3);
                party.Members.Random().Experience.Value = _Random.Range(1, 2);
                i++;
            }
            party.InitializeYearbook();
            return party;
        }
    /// <summary>
    /// Looked up by ID in Lib.Countries on every read and never stored, so the saved country holds
    /// only its ID.
    /// </summary>
    internal _CountryData Data
        {
            get
            {
                return Lib.Countries[ID];
            }
        }
    /// <summary>
    /// Runs after deserialization. The player's country relinks parameters, parties, parliament,
    /// trends and the game view, fills fields that a save may hold as null, and applies one-time
    /// changes to saves whose Build is below set values. AI countries only relink their AI.
    /// </summary>
    internal void Load()
        {
            Directory = new GameObject(Data.Name).transform;
            Directory.parent = Main.Engine.CountryDirectory;
            switch (this == Instance.Country)
            {
                case true:
                    {
                        // Parameter back-links are not kept across a save, so each parameter is
                        // pointed back to this country before anything reads it.
                        foreach (_Parameter p in Parameters)
                        {
                            p.Country = this;
                        }
                        foreach (_Party p in Parties)
                        {
                            p.Load();
                        }
                        // Parliament is relinked, created and then loaded, in that order.
                        // Trends.Initialize then rebuilds the trend function table, which is not
                        // saved.
                        Parliament.Country = this;
                        Parliament.Create();
                        Parliament.Load();
                        Trends.Initialize(this);
                        Instance.Game.Initialize();
                        switch (LifeExpectancy == 0)
                        {
                            case true:
                                LifeExpectancy = Data.Life;
                                break;
                        }
                        // A save without Media gets the library media that list the player's
                        // country and whose research is done. Trend 14 is added so media
                        // popularity starts updating, which requires Elements to have no key 14
                        // yet.
                        switch (Media == null)
                        {
                            case true:
                                Media = new List<_Media>();
                                foreach (_MediaData d in Lib.Media)
                                {
                                    switch (d.Countries.Any(x => x.ID == Instance.Country.ID))
                                    {
                                        case true:
                                            switch (Researches.Any(x => x.ID == d.Research.ID))
                                            {
                                                case true:
                                                    Media.Add(new _Media(d));
                                                    break;
                                            }
                                            break;
                                    }
                                }
                                Trends.Elements.Add(14, new _Trend(14));
                                break;
                        }
                        // When PersonsDeath is missing, it is rebuilt from members whose status is
                        // Dead, one entry each holding just the ID. The next weekly death pass
                        // then moves those people to FormerMembers.
                        switch (PersonsDeath == null)
                        {
                            case true:
                                PersonsDeath = new List<List<int>>();
                                foreach (_Person p in PersonsActive.Where(x => x.Status == _Person._Status.Dead))
                                {
                                    switch (PersonsDeath.Any(x => x[0] == p.ID))
                                    {
                                        case false:
                                            PersonsDeath.Add(new List<int> { p.ID });
                                            break;
                                    }
                                }
                                break;
                        }
                        switch (VotesCooldown == null)
                        {
                            case true:
                                VotesCooldown = new List<List<int>>();
                                break;
                                case false:
                                // Null entries left by older saves are removed from the back.
                                for (int i = Instance.Country.VotesCooldown.Count - 1; i >= 0; i--)
                                {
                                    switch (Instance.Country.VotesCooldown[i] == null)
                                    {
                                        case true:
                                            Instance.Country.VotesCooldown.RemoveAt(i);
                                            break;
                                    }
                                }
                                break;
                        }
                        switch (PopulationLaws == null)
                        {
                            case true:
                                PopulationLaws = new List<List<int>>();
                                break;
                        }
                        switch (PersonsPrison == null)
                        {
                            case true:
                                PersonsPrison = new List<List<int>>();
                                break;
                        }
                        switch (PersonsFlyer == null)
                        {
                            case true:
                                PersonsFlyer = new List<List<int>>();
                                break;
                        }
                        switch (PersonsScandal == null)
                        {
                            case true:
                                PersonsScandal = new List<List<int>>();
                                break;
                        }
                        // Null citizens and null missions are removed before any weekly pass walks
                        // these lists.
                        Instance.Country.Citizens.RemoveAll(x => x == null);
                        Instance.Party.Missions.RemoveAll((_Mission x) => x == null);
                        // With one party or none, a random catalogue party other than the player's
                        // is added so the player has an opponent.
                        switch (this.Parties.Count <= 1)
                        {
                            case true:
                                AddParty(Politics.Parties.All.Where(x => x.ID != Instance.Party.ID).RandomOrDefault().DeepCloneSerialization());
                                break;
                        }
                        // When all parties together hold 90 voters or fewer, the gap to 100 is
                        // split evenly. At 80 voters over 4 parties, each gets +5, for a total of
                        // 100.
                        switch (Instance.Country.Parties.Sum(x => x.Voters) <= 90)
                        {
                            case true:
                                float missing = 100f - Instance.Country.Parties.Sum(x => x.Voters);
                                for (int i = 0; i < this.Parties.Count; i++)
                                {
                                    this.Parties[i].AddVotersStart(missing / this.Parties.Count);
                                }
                                break;
                        }
                        // Saves below build 4750 re-run the budget victory check from AddBudget,
                        // and former members still marked Active are switched to Retired.
                        switch (Instance.Data.Build < 4750)
                        {
                            case true:
                                switch (Instance.Data.StatusID == 2)
                                {
                                    case true:
                                        switch (Instance.Data.StatusData != null)
                                        {
                                            case true:
                                                switch (Instance.Data.StatusData.Length > 1)
                                                {
                                                    case true:
                                                        switch (Instance.Data.StatusData[1] == 0)
                                                        {
                                                            case true:
                                                                switch (Budget >= minimumBudget)
                                                                {
                                                                    case true:
                                                                        Instance.Data.StatusID = 0;
                                                                        Instance.Data.StatusData = new int[0];
                                                                        Instance.Data.Status = Instance._Status.Victory;
                                                                        Instance.Game.RefreshTurn();
                                                                        break;
                                                                }
                                                                break;
                                                        }
                                                        break;
                                                }
                                                break;
                                        }
                                        break;
                                }
                                List<_Person> retireds = new List<_Person>();
                                foreach (_Party p in Parties)
                                {
                                    retireds.AddRange(p.FormerMembers);
                                }
                                foreach (_Person p in retireds)
                                {
                                    switch (p.Status)
                                    {
                                        case _Person._Status.Active:
                                            p.Status = _Person._Status.Retired;
                                            break;
                                    }
                                }
                                break;
                        }
                        // Saves below build 4805 get calendar years added until the calendar runs
                        // 100 years past the current one. With the last year ID 20 and the current
                        // year ID 5, years 21 through 105 are added.
                        switch (Instance.Data.Build < 4805)
                        {
                            case true:
                                for (int i = Instance.Country.Calendar.Years.Last().ID; i < Instance.Country.Calendar.Year.ID + 100; i++)
                                {
                                    Instance.Country.Calendar.Years.Add(new _Year(Instance.Country.Calendar, i + 1));
                                }
                                break;
                        }
                        // Saves below build 5095 unlock player party members with Locked 1 who
                        // have no prison, assassination or death entry.
                        switch (Instance.Data.Build < 5095)
                        {
                            case true:
                                foreach (_Person p in Instance.Party.Members)
                                {
                                    switch (p.Locked == 1)
                                    {
                                        case true:
                                            switch (!PersonsPrison.Any(x => x[0] == p.ID))
                                            {
                                                case true:
                                                    switch (!PersonsAssassination.Any(x => x[0] == p.ID))
                                                    {
                                                        case true:
                                                            switch (!PersonsDeath.Any(x => x[0] == p.ID))
                                                            {
                                                                case true:
                                                                    p.Locked = 0;
                                                                    break;
                                                            }
                                                            break;
                                                    }
                                                    break;
                                            }
                                            break;
                                    }
                                }
                                break;
                        }
                        // Saves below build 5090 gain constitutional laws 1 and 3 when they are
                        // missing. AddLaw charges their CostBudget and sets their Time, as it does
                        // for any new law.
                        switch (Instance.Data.Build < 5090)
                        {
                            case true:
                                switch (!Instance.Country.Constitution.Any(x => x.ID == 1))
                                {
                                    case true:
                                        AddLaw(new _Law(Lib.Laws.Values.First(x => x.ID == 1)));
                                        break;
                                }
                                switch (!Instance.Country.Constitution.Any(x => x.ID == 3))
                                {
                                    case true:
                                        AddLaw(new _Law(Lib.Laws.Values.First(x => x.ID == 3)));
                                        break;
                                }
                                break;
                        }
                        break;
                    }

                // A non-player country only relinks its AI, whose Country field is not saved.
                case false:
                    {
                        AI.Country = this;
                        break;
                    }
            }
        }
    [OnDeserializing]
    private void SetCountryRegionDefault(StreamingContext sc)
        {
        }
    /// <summary>
    /// Starts the routine only while the handle is null, so repeated calls do not stack coroutines
    /// on Main.Engine.
    /// </summary>
    internal void StartAnimation()
        {
            switch (RRoutine == null)
            {
                case true:
                    Main.Engine.StartCoroutine(RRoutine = Routine());
                    break;
            }
        }
    private IEnumerator Routine()
        {
            while (true)
            {
                yield return _Routine.Wait05;
            }
        }
    internal void StopAnimation()
        {
            // RRoutine is reset, so StartAnimation starts the routine again after a stop.
            Main.Engine.StopCoroutine(RRoutine);
            RRoutine = null;
        }
    /// <summary>
    /// The weekly budget change applied by EndWeekBudget. Example: laws +3, events -2, difficulty
    /// M3 (+2), corruption -1 and credits costing 2 give 3 - 2 + 2 - 1 - 2 = 0.
    /// </summary>
    internal int BudgetBalance
        {
            get
            {
                return BudgetLaws + BudgetEvents + BudgetDifficulty + BudgetCorruption + BudgetCredit;
            }
        }
    /// <summary>
    /// Only laws with Time 0 count, so a law still counting down its CostTurns does not yet change
    /// the budget.
    /// </summary>
    internal int BudgetLaws
        {
            get
            {
                return LawsActive.Sum(x => x.budget);
            }
        }
    internal int BudgetLawsPositive
        {
            get
            {
                return LawsActive.FindAll(x => x.budget > 0).Sum(x => x.budget);
            }
        }
    internal int BudgetLawsNegative
        {
            get
            {
                return LawsActive.FindAll(x => x.budget < 0).Sum(x => x.budget);
            }
        }
    /// <summary>
    /// Unlike BudgetLaws, these two read Constitution, which also includes constitutional laws
    /// whose Time has not yet reached 0.
    /// </summary>
    internal int BudgetConstitutionPositive
        {
            get
            {
                return Constitution.FindAll(x => x.budget > 0).Sum(x => x.budget);
            }
        }
    internal int BudgetConstitutionNegative
        {
            get
            {
                return Constitution.FindAll(x => x.budget < 0).Sum(x => x.budget);
            }
        }
    internal int BudgetEvents
        {
            get
            {
                return Events.Sum(x => x.budget);
            }
        }
    internal int BudgetEventsPositive
        {
            get
            {
                return Events.FindAll(x => x.budget > 0).Sum(x => x.budget);
            }
        }
    internal int BudgetEventsNegative
        {
            get
            {
                return Events.FindAll(x => x.budget < 0).Sum(x => x.budget);
            }
        }
    /// <summary>
    /// Each credit's Data.Cost counts against the balance while the credit is held. The payoff in
    /// EndWeekBudget only lowers Debt and does not touch Budget a second time.
    /// </summary>
    internal int BudgetCredit
        {
            get
            {
                return Credits.Sum(x => -x.Data.Cost);
            }
        }
    /// <summary>
    /// Budget bonus by difficulty: M1 gives 4, M2 gives 3, M3 and M4 give 2, M5 and M6 give 1, and
    /// M7 or any other value gives 0.
    /// </summary>
    internal int BudgetDifficulty
        {
            get
            {
                switch (Instance.Difficulty.Main)
                {
                    case _Difficulty._Main.M1:
                        return 4;
                    case _Difficulty._Main.M2:
                        return 3;
                    case _Difficulty._Main.M3:
                        return 2;
                    case _Difficulty._Main.M4:
                        return 2;
                    case _Difficulty._Main.M5:
                        return 1;
                    case _Difficulty._Main.M6:
                        return 1;
                    case _Difficulty._Main.M7:
                    default:
                        return 0;
                }
            }
        }
    /// <summary>
    /// The bucket index _Math.Switch returns for Corruption against the thresholds 50, 60, 70, 80
    /// and 90 becomes a weekly penalty from 0 down to -5. Any index outside 0..5 gives 0.
    /// </summary>
    internal int BudgetCorruption
        {
            get
            {
                switch (_Math.Switch(Corruption, 50, 60, 70, 80, 90))
                {
                    case 0:
                        return 0;
                    case 1:
                        return -1;
                    case 2:
                        return -2;
                    case 3:
                        return -3;
                    case 4:
                        return -4;
                    case 5:
                        return -5;
                    default:
                        return 0;
                }
            }
        }
    /// <summary>
    /// The balance is applied first, and only then is each credit's debt reduced. Walking backward
    /// keeps the indexes valid when a paid-off credit is removed. Debt 10 at cost 4 goes to 6, then
    /// 2, then -2, and the credit is removed in the third week.
    /// </summary>
    internal void EndWeekBudget()
        {
            this.AddBudget(this.BudgetBalance);
            for (int i = Credits.Count - 1; i >= 0; i--)
            {
                this.Credits[i].Debt -= this.Credits[i].Data.Cost;
                switch (this.Credits[i].Debt <= 0)
                {
                    case true:
                        this.Credits.Remove(this.Credits[i]);
                        break;
                }
            }
        }
    /// <summary>
    /// In sandbox mode the method returns before the budget, the achievement or the victory check
    /// is touched. Otherwise the achievement and victory checks run on every call, including calls
    /// with a negative amount.
    /// </summary>
    internal void AddBudget(int amount)
        {
            switch (Instance.Data.sandbox)
            {
                case true:
                    return;
            }
            Budget += amount;
            switch (Instance.Data.Achievements)
            {
                case true:
                    // Achievement 2 is granted whenever the budget is 600 or more after the
                    // change.
                    switch (Budget >= 600)
                    {
                        case true:
                            _Achievement.Complete(2);
                            break;
                    }
                    break;
            }
            // With StatusID 2, a StatusData whose index 1 is 0, and a budget at or above
            // minimumBudget, the game is marked as a victory, the status data is cleared and the
            // turn display is refreshed.
            switch (Instance.Data.StatusID == 2)
            {
                case true:
                    switch (Instance.Data.StatusData != null)
                    {
                        case true:
                            switch (Instance.Data.StatusData.Length > 1)
                            {
                                case true:
                                    switch (Instance.Data.StatusData[1] == 0)
                                    {
                                        case true:
                                            switch (Budget >= minimumBudget)
                                            {
                                                case true:
                                                    Instance.Data.StatusID = 0;
                                                    Instance.Data.StatusData = new int[0];
                                                    Instance.Data.Status = Instance._Status.Victory;
                                                    Instance.Game.RefreshTurn();
                                                    break;
                                            }
                                            break;
                                    }
                                    break;
                            }
                            break;
                    }
                    break;
            }
        }
    /// <summary>
    /// Like AddBudget this does nothing in sandbox mode, but it has no floor and runs no
    /// achievement or status checks.
    /// </summary>
    internal void RemoveBudget(int amount)
        {
            switch (Instance.Data.sandbox)
            {
                case true:
                    return;
            }
            Budget -= amount;
        }
    /// <summary>
    /// A bank is offered when it lists this country and its research is completed. The list is
    /// rebuilt on each read.
    /// </summary>
    internal List<_BankData> Banks
        {
            get
            {
                List<_BankData> list = new List<_BankData>();
                foreach (_BankData b in Lib.Banks)
                {
                    switch (b.Countries.Any(x => x.ID == this.ID) && this.Researches.Any(x => x.ID == b.Research.ID))
                    {
                        case true:
                            list.Add(b);
                            break;
                    }
                }
                return list;
            }
        }
    /// <summary>
    /// Example of the formula below: CorruptionActions 5, a law modifier of -10 and 40
    /// parliamentary scandals give 30 + 5 - 10 + 4 = 29.
    /// </summary>
    internal float Corruption
        {
            get
            {
                // Corruption is 30 plus the action offset, the law modifiers and a tenth of
                // parliamentary scandals, clamped to 0..100.
                return Mathf.Min(Mathf.Max(30f + this.CorruptionActions + this.CorruptionLaws + (this.Parliament.Scandals * 0.1f), 0f), 100f);
            }
        }
    /// <summary>
    /// The checks do not add up; the first match wins. Amendment 18 on law 43 gives -10, otherwise
    /// amendment 55 on law 124 gives -5, and neither gives 0. The laws are read only while active.
    /// </summary>
    internal float CorruptionLaws
        {
            get
            {
                switch (this.CheckAmendment(43) == 18)
                {
                    case true:
                        return -10f;
                }
                switch (this.CheckAmendment(124) == 55)
                {
                    case true:
                        return -5f;
                }
                return 0;
            }
        }
    /// <summary>
    /// The guard only checks the clamped result, so the offset can rise well past the point where
    /// Corruption reaches 100. At Corruption 98, adding 10 raises the offset by 10 and the result
    /// clamps to 100, after which further adds are refused.
    /// </summary>
    internal void AddCorruption(int amount)
        {
            if (Corruption < 100f)
            {
                this.CorruptionActions += amount;
            }
        }
    /// <summary>
    /// Mirrors AddCorruption. At Corruption 2, removing 10 lowers the offset by 10 and the result
    /// clamps to 0, and later removals are refused while it stays at 0.
    /// </summary>
    internal void RemoveCorruption(int amount)
        {
            if (Corruption > 0)
            {
                this.CorruptionActions -= amount;
            }
        }
    /// <summary>
    /// The offset is pulled toward zero: when it is non-zero it moves back one step in 5% of weeks
    /// and away one step in about 2.85% (the 3% roll only happens when the 5% roll fails). At zero
    /// it moves one step either way in 5% of weeks.
    /// </summary>
    private void EndWeekCorruption()
        {
            switch (CorruptionActions > 0)
            {
                case true:
                    switch (_Random.Probability(0.05f))
                    {
                        case true:
                            CorruptionActions--;
                            break;
                        default:
                            switch (_Random.Probability(0.03f))
                            {
                                case true:
                                    CorruptionActions++;
                                    break;
                            }
                            break;
                    }
                    break;
                default:
                    switch (CorruptionActions < 0)
                    {
                        case true:
                            switch (_Random.Probability(0.05f))
                            {
                                case true:
                                    CorruptionActions++;
                                    break;
                                default:
                                    switch (_Random.Probability(0.03f))
                                    {
                                        case true:
                                            CorruptionActions--;
                                            break;
                                    }
                                    break;
                            }
                            break;
                        default:
                            switch (_Random.Probability(0.05f))
                            {
                                case true:
                                    switch (_Random.Bool())
                                    {
                                        case true:
                                            CorruptionActions++;
                                            break;
                                        default:
                                            CorruptionActions--;
                                            break;
                                    }
                                    break;
                            }
                            break;
                    }
                    break;
            }
        }
    /// <summary>
    /// Read straight from the country's catalogue data. set_parties_laws uses it to scale how often
    /// opponents propose laws.
    /// </summary>
    internal float Activeness
        {
            get
            {
                return Data.Activeness;
            }
        }
    internal int Democracy
        {
            get
            {
                float maxScore = 0f;
                float minScore = 0f;
                float score = 0f;
                // Every constitutional law in the library widens the bounds, not just the ones
                // this country has. A law's own Democracy value goes into the bound with the same
                // sign, together with its highest positive and lowest negative amendment.
                foreach (_LawData l in Lib.Laws.Values.Where(x => x.Type == _Law._Type.CONSTITUTIONAL))
                {
                    List<_AmendmentData> amendments = Lib.Amendments.Where(x => x.Law.ID == l.ID).ToList();
                    if (l.Democracy > 0)
                    {
                        maxScore += l.Democracy;
                    }
                    else if (l.Democracy < 0)
                    {
                        minScore += l.Democracy;
                    }
                    if (amendments.Count(x => x.Democracy > 0) > 0)
                    {
                        maxScore += amendments.Where(x => x.Democracy > 0).OrderByDescending(x => x.Democracy).First().Democracy;
                    }
                    if (amendments.Count(x => x.Democracy < 0) > 0)
                    {
                        minScore += amendments.Where(x => x.Democracy < 0).OrderBy(x => x.Democracy).First().Democracy;
                    }
                }
                // The player's action bonus widens the bound on its own side and also shifts the
                // current total by the same amount below. Pushing it positive therefore
                // moves the result toward 100 without going past it.
                if (DemocracyAction > 0)
                {
                    maxScore += DemocracyAction;
                }
                if (DemocracyAction < 0)
                {
                    minScore += DemocracyAction;
                }
                // The current score counts only amendments of laws in this country's constitution,
                // including laws still counting down. The laws' own Democracy values widen the
                // bounds but are never added to the score.
                foreach (_Law l in Constitution.Where(x => x.Amendments.Count > 0))
                {
                    score += l.Amendments.Sum(x => x.Data.Democracy);
                }
                score += DemocracyAction;
                // Democracy is the current constitutional score mapped onto the range from the
                // worst possible score to the best, as a percentage. maxScore sums the best
                // positive value per constitutional law, and minScore sums the worst negative
                // value per law. Example: up 40, down -20, current 10 gives (10 + 20) / (40 + 20)
                // * 100 = 50.
                return _Math.RoundUp((score + Mathf.Abs(minScore)) / (maxScore + Mathf.Abs(minScore)) * 100f);
            }
        }
    /// <summary>
    /// No bounds are applied here. Democracy absorbs any offset into both its bounds and its score,
    /// and EndWeekDemocracy lets the offset decay.
    /// </summary>
    internal void AddDemocracy(int amount)
        {
            DemocracyAction += amount;
        }
    internal void RemoveDemocracy(int amount)
        {
            DemocracyAction -= amount;
        }
    internal void EndWeekDemocracy()
        {
            // In 5% of weeks the action offset moves one step toward zero. At zero it stays put.
            switch (_Random.Probability(0.05f))
            {
                case true:
                    switch (DemocracyAction < 0)
                    {
                        case true:
                            DemocracyAction++;
                            break;
                    }
                    switch (DemocracyAction > 0)
                    {
                        case true:
                            DemocracyAction--;
                            break;
                    }
                    break;
            }
        }
    /// <summary>
    /// Events whose TurnsLeft is still positive. EndWeekEvents removes the others at the end of
    /// their last week.
    /// </summary>
    internal List<_Event> EventsActive
        {
            get
            {
                return Events.FindAll(x => x.TurnsLeft > 0);
            }
        }
    /// <summary>
    /// Starts at 10, adds a tenth of Corruption, subtracts 5% of Democracy and the value of
    /// parameter 2, and subtracts 3 while law 84 is active, then clamps to 0..100. Example:
    /// corruption 40, democracy 60, parameter 2 at 1, law 84 inactive gives 10 + 4 - 3 - 1 = 10.
    /// </summary>
    internal int ChanceCoup
        {
            get
            {
                float chance = 10;
                chance += Corruption * 0.1f;
                chance -= Democracy * 0.05f;
                chance -= Parameters.Find(x => x.ID == 2).Value;
                switch (LawsActive.Any(x => x.ID == 84))
                {
                    case true:
                        chance -= 3f;
                        break;
                }
                return Mathf.Clamp(_Math.RoundUp(chance), 0, 100);
            }
        }
    /// <summary>
    /// Starts at 15, adds 5% of Corruption, subtracts a tenth of Democracy and adds penalties for
    /// party dominance, laws 112, 84 and 49, unhappiness, debt and parameter 6, then subtracts
    /// parameter 5. Example: corruption 40, democracy 50, happiness -2, no listed laws, budget not
    /// negative, parameter 6 positive and parameter 5 at 1 gives 15 + 2 - 5 + 4 - 1 = 15.
    /// </summary>
    internal int ChanceRevolution
        {
            get
            {
                float chance = 15;
                chance += Corruption * 0.05f;
                chance -= Democracy * 0.1f;
                // The extra term comes from _Math.Linear over the player's party Voters and is
                // added only when that party holds more than 70.
                switch (Instance.Party.Voters > 70)
                {
                    case true:
                        chance += _Math.Linear(Instance.Party.Voters, 60, 100f, 0f, 30f);
                        break;
                }
                switch (LawsActive.Any(x => x.ID == 112))
                {
                    case true:
                        chance += 5f;
                        break;
                }
                switch (LawsActive.Any(x => x.ID == 84))
                {
                    case true:
                        chance += 5f;
                        break;
                }
                switch (LawsActive.Any(x => x.ID == 49))
                {
                    case true:
                        chance += 5f;
                        break;
                }
                // Each point of negative happiness adds 2 to the chance.
                switch (Happiness < 0)
                {
                    case true:
                        chance += Mathf.Abs(Happiness) * 2;
                        break;
                }
                switch (Budget < 0)
                {
                    case true:
                        chance += Mathf.Abs(_Math.RoundUp(Budget / 50f));
                        break;
                }
                switch (Parameters.Find(x => x.ID == 6).Value <= 0)
                {
                    case true:
                        chance += 2;
                        break;
                }
                chance -= Parameters.Find(x => x.ID == 5).Value;
                return Mathf.Clamp(_Math.RoundUp(chance), 0, 100);
            }
        }
    /// <summary>
    /// Trends run first, and then the list is walked backward so that removing an ended event keeps
    /// the remaining indexes valid. TurnsLeft is reduced before the per-event effect, and the
    /// calendar week's element fires after all events.
    /// </summary>
    internal void EndWeekEvents()
        {
            Trends.EndWeek();
            for (int i = Events.Count - 1; i >= 0; i--)
            {
                Events[i].TurnsLeft--;
                // Events 1 and 8 give the subject's party a small voter gain each week while they
                // last. The gain is largest when the party has no lawmakers, medium when it has no
                // president, and smallest otherwise.
                switch (Events[i].ID)
                {
                    case 1:
                        switch (Events[i].Person.Party.Lawmakers.Count == 0)
                        {
                            case true:
                                Events[i].Person.Party.AddVoters(_Random.Range(0.1f, 0.4f));
                                break;

                            case false:
                                switch (Events[i].Person.Party.President == null)
                                {
                                    case true:
                                        Events[i].Person.Party.AddVoters(_Random.Range(0.1f, 0.3f));
                                        // Only event 1 gets a second roll of the same size while
                                        // law 112 is active, and only in the case where the party
                                        // has no president.
                                        switch (LawsActive.Any(x => x.ID == 112))
                                        {
                                            case true:
                                                Events[i].Person.Party.AddVoters(_Random.Range(0.1f, 0.3f));
                                                break;
                                        }
                                        break;
                                    default:
                                        Events[i].Person.Party.AddVoters(_Random.Range(0.05f, 0.1f));
                                        break;
                                }
                                break;
                        }
                        break;
                    case 8:
                        switch (Events[i].Person.Party.Lawmakers.Count == 0)
                        {
                            case true:
                                Events[i].Person.Party.AddVoters(_Random.Range(0.1f, 0.4f));
                                break;

                            case false:
                                switch (Events[i].Person.Party.President == null)
                                {
                                    case true:
                                        Events[i].Person.Party.AddVoters(_Random.Range(0.1f, 0.3f));
                                        break;
                                    default:
                                        Events[i].Person.Party.AddVoters(_Random.Range(0.05f, 0.1f));
                                        break;
                                }
                                break;
                        }
                        break;
                }
                // When an event's time runs out, events 9 and 20 roll Settings.Value as a
                // percentage to decide between two outcomes. Every ended event is removed,
                // whatever its ID.
                switch (Events[i].TurnsLeft <= 0)
                {
                    case true:
                        switch (Events[i].ID)
                        {
                            case 9:
                                // Settings.Value was set when set_parties_events scheduled the
                                // event, as ChanceCoup plus a random bonus, so a value of 15 means
                                // a 15% chance of the first outcome here.
                                switch (_Random.Probability(Events[i].Settings.Value * 0.01f))
                                {
                                    case true:
                                        _Party coupParty = Events[i].Person.Party;
                                        Instance.Country.Parliament.Government.AddPresident(coupParty.Leader);
                                        Instance.Country.RemoveDemocracy(10);
                                        Instance.Country.AddCorruption(10);
                                        // Runs once per half seat of the plenary: 100 seats give
                                        // 50 passes and 101 give 51. Each pass picks a random
                                        // competitor and moves one lawmaker from it, and passes
                                        // that pick a competitor with no lawmakers move nothing.
                                        for (int j = 0; j < Instance.Country.Parliament.Plenary.SeatNumber / 2f; j++)
                                        {
                                            _Party p = coupParty.Competitors.Random();
                                            switch (p.Lawmakers.Count > 0)
                                            {
                                                case true:
                                                    p.RemoveLawmaker();
                                                    coupParty.AddLawmaker();
                                                    break;
                                            }
                                        }
                                        Instance.Country.Parliament.Plenary.Refresh();
                                        Instance.Game.RefreshParty();
                                        _Message.Add(17);
                                        break;

                                    // On the other outcome, the subject's party loses half its
                                    // voters and the subject is imprisoned.
                                    default:
                                        Events[i].Person.Party.RemoveVoters(Events[i].Person.Party.Voters / 2f);
                                        Events[i].Person.Prison(80);
                                        _Message.Add(18);
                                        break;
                                }
                                break;

                            case 20:
                                // Event 20 also rolls its stored Settings.Value as a percentage, a
                                // value that set_parties_events based on ChanceRevolution.
                                switch (_Random.Probability(Events[i].Settings.Value * 0.01f))
                                {
                                    case true:
                                        // On success, both chambers are emptied and democracy and
                                        // corruption change by 10. Laws 84, 112 and 49 are removed
                                        // when present, which for law 84 also reschedules an
                                        // election and a person vote through RemoveLaw.
                                        Instance.Country.Parliament.Plenary.Empty(true);
                                        Instance.Country.Parliament.Government.Empty(true);
                                        Instance.Country.RemoveDemocracy(10);
                                        Instance.Country.AddCorruption(10);
                                        switch (Instance.Country.Laws.Any(x => x.ID == 84))
                                        {
                                            case true:
                                                Instance.Country.RemoveLaw(Instance.Country.Laws.Find(x => x.ID == 84));
                                                break;
                                        }
                                        switch (Instance.Country.Laws.Any(x => x.ID == 112))
                                        {
                                            case true:
                                                Instance.Country.RemoveLaw(Instance.Country.Laws.Find(x => x.ID == 112));
                                                break;
                                        }
                                        switch (Instance.Country.Laws.Any(x => x.ID == 49))
                                        {
                                            case true:
                                                Instance.Country.RemoveLaw(Instance.Country.Laws.Find(x => x.ID == 49));
                                                break;
                                        }
                                        List<_Ideology> ideologies = Instance.Country.Ideologies;
                                        // The first 20 citizens in list order, not a random 20,
                                        // get random ideologies, and demands are recomputed at
                                        // once so the parameters match the new mix.
                                        Instance.Country.Citizens.Take(20).ToList().ForEach(x => x.ideologyID = ideologies.Random().ID);
                                        Instance.Country.SetDemands();
                                        Instance.Game.Country.RefreshFocused();
                                        Instance.Country.Parties.OrderByDescending(x => x.President).ToArray()[0].RemoveVoters(5f);
                                        // The budget is set directly, so this reset also applies
                                        // in sandbox mode, where AddBudget and RemoveBudget do
                                        // nothing.
                                        Instance.Country.Budget = 0;
                                        // Each party independently gains or loses 2 to 10 voters
                                        // on a coin flip.
                                        foreach (_Party party in Instance.Country.Parties)
                                        {
                                            switch (_Random.Probability(0.5f))
                                            {
                                                case true:
                                                    party.AddVoters(_Random.Range(2f, 10f));
                                                    break;

                                                default:
                                                    party.RemoveVoters(_Random.Range(2f, 10f));
                                                    break;
                                            }
                                        }
                                        switch (Instance.Data.Achievements)
                                        {
                                            case true:
                                                _Achievement.Complete(5);
                                                break;
                                        }
                                        _Message.Add(15);
                                        break;

                                    // On failure, about half the subject's party members are
                                    // imprisoned, taking the most loyal first, and the party loses
                                    // half its voters.
                                    default:
                                        int number = _Math.RoundUp(Events[i].Person.Party.Members.Count / 2f);
                                        List<_Person> members = Events[i].Person.Party.Members.OrderByDescending(x => x.Loyalty.Value).ToList();
                                        for (int j = 0; j < number; j++)
                                        {
                                            members[j].Prison(100);
                                        }
                                        Events[i].Person.Party.RemoveVoters(Events[i].Person.Party.Voters / 2f);
                                        _Message.Add(16);
                                        break;
                                }
                                break;
                        }
                        Events.Remove(Events[i]);
                        break;
                }
            }
            // Runs the current calendar week's element, if there is one, after every event has
            // been processed for the week.
            switch (Calendar.Week.Element != null)
            {
                case true:
                    Calendar.Week.Element.OnWeek();
                    break;
            }
        }
    /// <summary>
    /// System events that list this country and whose Science research is done.
    /// AvailableEventsParty below applies the same filter to party events.
    /// </summary>
    internal List<_EventData> AvailableEvents
        {
            get
            {
                return Lib.Events.Where(x => x.Type == _Event._Type.System && x.Countries.Any(y => y.ID == this.ID) && Researches.Any(y => y.ID == x.Science.ID)).ToList();
            }
        }
    internal List<_EventData> AvailableEventsParty
        {
            get
            {
                return Lib.Events.Where(x => x.Type == _Event._Type.Party && x.Countries.Any(y => y.ID == this.ID) && this.Researches.Any(y => y.ID == x.Science.ID)).ToList();
            }
        }
    /// <summary>
    /// A law is in force once its Time reaches 0. AddLaw sets Time to CostTurns and EndWeekLaws
    /// counts it down, so a law with CostTurns 3 is active after the third weekly pass.
    /// </summary>
    internal List<_Law> LawsActive
        {
            get
            {
                return this.Laws.FindAll(x => x.Time == 0);
            }
        }
    /// <summary>
    /// All constitutional laws, including ones still counting down. ConstitutionActive keeps only
    /// those with Time 0.
    /// </summary>
    internal List<_Law> Constitution
        {
            get
            {
                return this.Laws.FindAll(x => x.Data.Type == _Law._Type.CONSTITUTIONAL);
            }
        }
    internal List<_Law> ConstitutionActive
        {
            get
            {
                return this.Constitution.FindAll(x => x.Time == 0);
            }
        }
    internal List<_Law> Ordinary
        {
            get
            {
                return this.Laws.FindAll(x => x.Data.Type != _Law._Type.CONSTITUTIONAL);
            }
        }
    internal List<_Law> OrdinaryActive
        {
            get
            {
                return this.Ordinary.FindAll(x => x.Time == 0);
            }
        }
    /// <summary>
    /// A law whose ID is already present is routed to ReplaceLaw, which removes it and calls this
    /// method again, so cost and countdown start over. A new law starts with Time set to CostTurns
    /// and charges CostBudget through RemoveBudget.
    /// </summary>
    internal void AddLaw(_Law law)
        {
            switch (this.Laws.Any(x => x.ID == law.ID))
            {
                case true:
                    Instance.Country.ReplaceLaw(law);
                    return;
            }
            law.Time = law.CostTurns;
            this.RemoveBudget(law.CostBudget);
            this.Laws.Add(law);
            // Adding law 84 clears every election and person vote from upcoming calendar weeks and
            // grants achievement 21.
            switch (law.ID)
            {
                case 84:
                    foreach (_Week b in this.Calendar.GetNextWeeks().FindAll(x => x.Element is _Election || x.Element is _VotePerson))
                    {
                        b.Element = null;
                    }
                    _Achievement.Complete(21);
                    break;
            }
        }
    /// <summary>
    /// Removes every entry with the law's ID. Removing law 84 puts an election 8 turns ahead and a
    /// person vote 10 turns ahead in the calendar, forced in.
    /// </summary>
    internal void RemoveLaw(_Law law)
        {
            switch (this.Laws.Any(x => x.ID == law.ID))
            {
                case true:
                    this.Laws.RemoveAll(x => x.ID == law.ID);
                    switch (law.ID)
                    {
                        case 84:
                            this.Calendar.Add(new _Election(0), Instance.Turn + 8, _Calendar.Mode.Force);
                            this.Calendar.Add(new _VotePerson(), Instance.Turn + 10, _Calendar.Mode.Force);
                            break;
                    }
                    break;
            }
        }
    /// <summary>
    /// ReplaceLaw is reached from AddLaw through Instance.Country, so for the player's country the
    /// removal always comes first and the following AddLaw call finds no duplicate.
    /// </summary>
    internal void ReplaceLaw(_Law law)
        {
            this.RemoveLaw(law);
            this.AddLaw(law);
        }
    /// <summary>
    /// Counts every pending law's Time down by one. Then vote cooldowns are counted down and
    /// removed when they reach 0, so an entry at 1 is gone after this pass. An error is logged with
    /// code 23 and ends the pass early.
    /// </summary>
    internal void EndWeekLaws()
        {
            try
            {
                for (int i = 0; i < this.Laws.Count; i++)
                {
                    switch (this.Laws[i].Time > 0)
                    {
                        case true:
                            this.Laws[i].Time--;
                            break;
                    }
                }
                // Walking backward keeps the indexes valid while finished entries are removed.
                for (int i = this.VotesCooldown.Count - 1; i >= 0; i--)
                {
                    switch (this.VotesCooldown[i][1] > 0)
                    {
                        case true:
                            this.VotesCooldown[i][1]--;
                            break;
                    }
                    switch (this.VotesCooldown[i][1] <= 0)
                    {
                        case true:
                            this.VotesCooldown.RemoveAt(i);
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                Log.ERROR(23, e);
            }
        }
    /// <summary>
    /// One new _Law per law of each completed research. A law held by two researches appears twice.
    /// </summary>
    internal List<_Law> AvailableLaws
        {
            get
            {
                List<_Law> list = new List<_Law>();
                foreach (_Research r in Researches)
                {
                    foreach (_Law l in r.Laws)
                    {
                        list.Add(new _Law(l.Data));
                    }
                }
                return list;
            }
        }
    /// <summary>
    /// Lists research laws the country does not have, plus constitutional laws that have more than
    /// one amendment in the library, so a held constitutional law can be offered again for a change
    /// of amendment.
    /// </summary>
    internal List<_Law> AvailableLawsWriteUI
        {
            get
            {
                List<_Law> list = new List<_Law>();
                foreach (_Research r in Researches)
                {
                    foreach (_Law l in r.Laws)
                    {
                        switch (!Laws.Any(x => x.ID == l.ID))
                        {
                            case true:
                                list.Add(new _Law(l.Data));
                                break;
                        }
                    }
                }
                foreach (_Law l in Constitution)
                {
                    switch (AvailableAmendments(l).Count > 1 && !list.Any(x => x.ID == l.ID))
                    {
                        case true:
                            list.Add(new _Law(l.Data));
                            break;
                    }
                }
                return list;
            }
        }
    /// <summary>
    /// Removes from the write list any law that is cooling down after a vote or already has a vote
    /// scheduled in NextVotes.
    /// </summary>
    internal List<_Law> AvailableLawsWrite
        {
            get
            {
                List<_Law> list = new List<_Law>();
                foreach (_Law l in this.AvailableLawsWriteUI)
                {
                    switch (!this.VotesCooldown.Any(x => x[0] == l.ID) && !this.NextVotes.Any(x => x.ID == l.ID))
                    {
                        case true:
                            list.Add(new _Law(l.Data));
                            break;
                    }
                }
                return list;
            }
        }
    /// <summary>
    /// Active laws whose plan is not System, except laws 80 and 94, which can never be offered for
    /// removal. These are the country's own _Law objects, not new ones.
    /// </summary>
    internal List<_Law> AvailableLawsRemoveUI
        {
            get
            {
                List<_Law> list = new List<_Law>();
                foreach (_Law l in this.LawsActive.Where(x => x.Data.Plan != _Law._Plan.System))
                {
                    switch (l.ID)
                    {
                        case 80:
                            continue;
                        case 94:
                            continue;
                    }
                    list.Add(l);
                }
                return list;
            }
        }
    /// <summary>
    /// Same filter as AvailableLawsWrite. Because the entries are the live law objects, a caller
    /// that sets Lawmaker on one changes the law held in Laws.
    /// </summary>
    internal List<_Law> AvailableLawsRemove
        {
            get
            {
                List<_Law> list = new List<_Law>();
                foreach (_Law l in this.AvailableLawsRemoveUI)
                {
                    switch (!this.VotesCooldown.Any(x => x[0] == l.ID) && !this.NextVotes.Any(x => x.ID == l.ID))
                    {
                        case true:
                            list.Add(l);
                            break;
                    }
                }
                return list;
            }
        }
    /// <summary>
    /// Adds up the positive Number that every available law gives parameter id. set_events compares
    /// a parameter's Supply against this total.
    /// </summary>
    internal int AvailableLawsParameter(int id)
        {
            return Instance.Country.AvailableLaws.Where(x => x.Data.Parameters.FirstOrDefault(y => y.ID == id).Number > 0).Sum(x => x.Data.Parameters.FirstOrDefault(y => y.ID == id).Number);
        }
    /// <summary>
    /// Returns the ID of the first amendment of the active law with this data ID, or 0 when the law
    /// is not active or has no amendments. VoteAge and TurnoutBase switch on this value.
    /// </summary>
    internal int CheckAmendment(int lawID)
        {
            switch (this.LawsActive.Any(x => x.Data.ID == lawID) && this.LawsActive.Find(x => x.Data.ID == lawID).Amendments.Count > 0)
            {
                case true:
                    return this.LawsActive.Find(x => x.Data.ID == lawID).Amendments[0].Data.ID;
            }
            return 0;
        }
    /// <summary>
    /// Searches amendments of every constitutional law, including laws still counting down, and
    /// returns the first one whose ID is in the list, taking laws in Laws order, or null.
    /// </summary>
    internal _Amendment ActiveAmendment(params int[] idList)
        {
            return this.Constitution.SelectMany(l => l.Amendments).Where(a => idList.Contains(a.ID)).FirstOrDefault();
        }
    internal List<_Amendment> AvailableAmendments(_Law l)
        {
            List<_Amendment> list = new List<_Amendment>();
            foreach (_AmendmentData a in Lib.Amendments.Where(x => x.Law.ID == l.ID))
            {
                list.Add(new _Amendment(a));
            }
            return list;
        }
    /// <summary>
    /// Law votes in the weeks that Calendar.Year.Next() returns. Being listed here keeps a law out
    /// of the write and remove lists.
    /// </summary>
    internal List<_Law> NextVotes
        {
            get
            {
                List<_Law> list = new List<_Law>();
                foreach (_Week w in this.Calendar.Year.Next().Where(x => x.Element is _VoteLaw))
                {
                    list.Add(((_VoteLaw)w.Element).Law);
                }
                return list;
            }
        }
    /// <summary>
    /// Law votes among the weeks that Calendar.Year.Past(18) returns.
    /// </summary>
    internal List<_Law> PastVotes
        {
            get
            {
                List<_Law> list = new List<_Law>();
                foreach (_Week w in this.Calendar.Year.Past(18).Where(x => x.Element is _VoteLaw))
                {
                    list.Add(((_VoteLaw)w.Element).Law);
                }
                return list;
            }
        }
    /// <summary>
    /// Only parameters whose research is done count toward Happiness.
    /// </summary>
    internal List<_Parameter> ParametersActive
        {
            get
            {
                return Parameters.Where(x => this.Researches.Any(y => y.ID == x.Data.Research.ID)).ToList();
            }
        }
    /// <summary>
    /// The number of demand slots SetDemands hands out: one per completed research, and never fewer
    /// than 2.
    /// </summary>
    internal float Demands
        {
            get
            {
                return Mathf.Max(this.Researches.Count, 2);
            }
        }
    internal void EndWeekParameters()
        {
            SetDemands();
        }
    /// <summary>
    /// Recounts each ideology's citizens and gives it a share of the demand slots in proportion to
    /// its Percent. Leftover slots go one at a time to the ideologies with the highest Percent, and
    /// DistributeDemands then turns the slot counts into parameter IDs. Example with 4 slots:
    /// percent is 25, so Percent values 50, 25 and 0 get 2, 1 and 0, and the one slot left goes to
    /// the first.
    /// </summary>
    internal void SetDemands()
        {
            List<List<int>> demands = new List<List<int>>();
            foreach (_Ideology i in this.Ideologies)
            {
                i.Demands = new List<int>();
                _Citizen[] citizens = this.Citizens.ToArray();
                i.Number = 0;
                // Counts citizens whose ideologyID matches, one by one over an array copy of
                // Citizens.
                for (int j = citizens.Length, n = 0; n < j; n++) i.Number += citizens[n].ideologyID == i.ID ? 1 : 0;
                demands.Add(new List<int>{i.ID, 0});
            }
            float slotsLeft = this.Demands;
            float percent = _Math.RoundUp(100f / this.Demands);
            foreach (_Ideology i in this.Ideologies)
            {
                int add = _Math.RoundDown(i.Percent / percent);
                demands.First(x => x[0] == i.ID)[1] += add;
                slotsLeft -= add;
            }
            // The loop ends only when slots run out, which needs at least one ideology with
            // citizens. Each pass hands out at most one slot per ideology, in order of Percent.
            while (slotsLeft > 0)
            {
                foreach (_Ideology i in this.Ideologies.Where(x => x.Number > 0).OrderByDescending(x => x.Percent))
                {
                    if (slotsLeft <= 0) break;
                    demands.First(x => x[0] == i.ID)[1]++;
                    slotsLeft--;
                }
            }
            DistributeDemands(demands);
        }
    /// <summary>
    /// Each ideology first takes its researched demand parameters in catalogue order. Any slots
    /// beyond those are filled by alternating 9 and 8, and the alternation carries over from one
    /// ideology to the next. Example: 3 slots with one researched parameter 12 gives 12, 9, 8,
    /// sorted to 8, 9, 12.
    /// </summary>
    private void DistributeDemands(List<List<int>> demands)
        {
            bool leisureNext = false;
            foreach (List<int> d in demands)
            {
                List<_ParameterData> researched = new List<_ParameterData>();
                _Ideology ideology = this.Ideologies.Find(x => x.ID == d[0]);
                foreach (_ParameterData parameter in ideology.Data.Demands)
                {
                    switch (parameter.Research && this.Researches.Any(x => x.ID == parameter.Research.ID))
                    {
                        case true:
                            researched.Add(parameter);
                            break;
                    }
                }
                // c counts the slots left and n indexes the researched list, so researched demands
                // run out before fillers start.
                for (int c = d[1], n = 0; c > 0; c--)
                {
                    switch (researched.Count > n)
                    {
                        case true:
                            ideology.Demands.Add(researched[n].ID);
                            n++;
                            break;
                        default:
                            switch (leisureNext)
                            {
                                case true:
                                    ideology.Demands.Add(8);
                                    break;
                                default:
                                    ideology.Demands.Add(9);
                                    break;
                            }
                            leisureNext = !leisureNext;
                            break;
                    }
                }
                // Sorting makes the demand order independent of how the slots were filled. The
                // list must start empty, which SetDemands makes sure of before calling this.
                ideology.Demands = ideology.Demands.OrderBy(x => x).ToList();
            }
        }
    internal int Population
        {
            get
            {
                return Citizens.Count;
            }
        }
    /// <summary>
    /// A fraction between 0 and 1, unlike AdultsPercentage and ChildrenPercentage, which run from 0
    /// to 100.
    /// </summary>
    internal float Suffrage
        {
            get
            {
                return (float)this.SuffrageCitizens.Count / this.Citizens.Count;
            }
        }
    internal List<_Citizen> SuffrageCitizens
        {
            get
            {
                return Citizens.FindAll(x => x.Age >= this.VoteAge);
            }
        }
    /// <summary>
    /// Amendments 29 to 32 on law 80 set voting ages of 15, 16, 18 and 21. Any other amendment, or
    /// an inactive law, gives 18.
    /// </summary>
    internal int VoteAge
        {
            get
            {
                switch (this.CheckAmendment(80))
                {
                    case 29:
                        return 15;
                    case 30:
                        return 16;
                    case 31:
                        return 18;
                    case 32:
                        return 21;
                }
                return 18;
            }
        }
    internal List<_Citizen> Adults
        {
            get
            {
                return Citizens.FindAll(x => x.Age >= 18);
            }
        }
    /// <summary>
    /// Adults and children are always split at 18, whatever VoteAge is.
    /// </summary>
    internal float AdultsPercentage
        {
            get
            {
                return ((float)Adults.Count / this.Population) * 100;
            }
        }
    internal List<_Citizen> Children
        {
            get
            {
                return Citizens.FindAll(x => x.Age < 18);
            }
        }
    internal float ChildrenPercentage
        {
            get
            {
                return ((float)Children.Count / this.Population) * 100;
            }
        }
    /// <summary>
    /// Each corruption point lowers turnout by 0.2, so corruption 40 costs 8 points.
    /// </summary>
    internal float TurnoutCorruption
        {
            get
            {
                return -(Corruption) * 0.2f;
            }
        }
    internal float TurnoutHappiness
        {
            get
            {
                return Happiness;
            }
        }
    /// <summary>
    /// With amendment 37 on law 94, turnout is a fresh random value between 95 and 100 on every
    /// read. Otherwise it is trend plus the corruption and happiness terms, with no clamp. Example:
    /// trend 60, corruption 40, happiness 3 gives 55.
    /// </summary>
    private float TurnoutBase
        {
            get
            {
                switch (CheckAmendment(94))
                {
                    case 36:
                        return TurnoutTrend + TurnoutCorruption + TurnoutHappiness;
                    case 37:
                        return _Random.Range(95f, maxTurnout);
                }
                return TurnoutTrend + TurnoutCorruption + TurnoutHappiness;
            }
        }
    internal _Person MajorityLeader
        {
            get
            {
                return null;
            }
        }
    internal _Person OppositionLeader
        {
            get
            {
                return null;
            }
        }
    internal float TurnoutElection
        {
            get
            {
                return TurnoutBase;
            }
        }
    /// <summary>
    /// The referendum and person turnouts shift the base by 5 and clamp to 0..100. The election and
    /// interview values use the base unclamped.
    /// </summary>
    internal float TurnoutReferendum
        {
            get
            {
                return Mathf.Clamp(TurnoutBase - 5, 0, maxTurnout);
            }
        }
    internal float TurnoutPerson
        {
            get
            {
                return Mathf.Clamp(TurnoutBase + 5, 0, maxTurnout);
            }
        }
    internal float TurnoutInterview
        {
            get
            {
                return TurnoutBase;
            }
        }
    /// <summary>
    /// Shuffles eligible citizens with random GUIDs and takes the turnout share, truncated. With
    /// 200 eligible and turnout 55 that is 110. Every read reshuffles, and under amendment 37 it
    /// also rolls the turnout again. A negative turnout gives an empty list.
    /// </summary>
    internal List<_Citizen> TurnoutElectionCitizens
        {
            get
            {
                return SuffrageCitizens.OrderBy(x => Guid.NewGuid()).Take((int)(SuffrageCitizens.Count * TurnoutElection * 0.01f)).ToList();
            }
        }
    internal List<_Citizen> TurnoutPersonCitizens
        {
            get
            {
                return SuffrageCitizens.OrderBy(x => Guid.NewGuid()).Take((int)(SuffrageCitizens.Count * TurnoutPerson * 0.01f)).ToList();
            }
        }
    internal List<_Citizen> TurnoutReferendumCitizens
        {
            get
            {
                return SuffrageCitizens.OrderBy(x => Guid.NewGuid()).Take((int)(SuffrageCitizens.Count * TurnoutReferendum * 0.01f)).ToList();
            }
        }
    internal List<_Citizen> TurnoutInterviewCitizens
        {
            get
            {
                return SuffrageCitizens.OrderBy(x => Guid.NewGuid()).Take((int)(SuffrageCitizens.Count * TurnoutInterview * 0.01f)).ToList();
            }
        }
    /// <summary>
    /// Eligible citizens whose partyID is 0.
    /// </summary>
    internal List<_Citizen> Undecided
        {
            get
            {
                return SuffrageCitizens.FindAll(x => x.partyID == 0);
            }
        }
    /// <summary>
    /// A fraction from 0 to 1, taken over eligible citizens only.
    /// </summary>
    internal float UndecidedPercentage
        {
            get
            {
                return (float)this.Undecided.Count / this.SuffrageCitizens.Count;
            }
        }
    /// <summary>
    /// Happiness adds 0.05 per point, parameter 1 adds 0.1 per point and parameter 8 adds 0.05 per
    /// point. Example: Life 78, happiness 4, parameter 1 at 5 and parameter 8 at 2 gives 78 + 0.2 +
    /// 0.5 + 0.1 = 78.8.
    /// </summary>
    internal float LifeExpectancyTarget
        {
            get
            {
                return Data.Life + (this.Happiness * 0.05f) + (this.Parameters.First(x => x.ID == 1).Value * 0.1f) + (this.Parameters.First(x => x.ID == 8).Value * 0.05f);
            }
        }
    /// <summary>
    /// Current and former members of every party. The person timers look people up here so that
    /// former members can still be found.
    /// </summary>
    internal List<_Person> Persons
        {
            get
            {
                List<_Person> list = new List<_Person>();
                foreach (_Party p in Parties)
                {
                    list.AddRange(p.Members);
                    list.AddRange(p.FormerMembers);
                }
                return list;
            }
        }
    /// <summary>
    /// Current members only, whatever their status, so a dead person still appears here until
    /// EndWeekPopulationDeath moves them out.
    /// </summary>
    internal List<_Person> PersonsActive
        {
            get
            {
                List<_Person> list = new List<_Person>();
                foreach (_Party p in Parties)
                {
                    list.AddRange(p.Members);
                }
                return list;
            }
        }
    /// <summary>
    /// The age is a random value between 1 and LifeExpectancy rounded by _Math.RoundUp.
    /// </summary>
    internal void AddCitizenRandom()
        {
            this.AddCitizen(_Random.Range(1, _Math.RoundUp(LifeExpectancy)));
        }
    /// <summary>
    /// For the player's country, a budget below -50 gives a 20% chance of an ideology from the pair
    /// 1 and 3, and a budget above 250 gives a 20% chance of one from 4 and 6. Failing those, 40%
    /// take the world's main ideology and the rest pick at random.
    /// </summary>
    internal void AddCitizen(int age)
        {
            switch (this == Instance.Country)
            {
                case true:
                    switch (this.Budget < -50 && _Random.Probability(0.2f))
                    {
                        case true:
                            Citizens.Add(new _Citizen(age, _Random.Choice(1, 3)));
                            return;
                    }
                    switch (this.Budget > 250 && _Random.Probability(0.2f))
                    {
                        case true:
                            Citizens.Add(new _Citizen(age, _Random.Choice(4, 6)));
                            return;
                    }
                    switch (_Random.Probability(0.4f))
                    {
                        case true:
                            Citizens.Add(new _Citizen(age, Instance.World.mainIdeologyID));
                            return;
                    }
                    Citizens.Add(new _Citizen(age, Ideologies.Random().ID));
                    return;
                // Other countries use a single 20% roll for the world's main ideology, and
                // otherwise pick at random from their own Ideologies.
                default:
                    switch (_Random.Probability(0.2f))
                    {
                        case true:
                            Citizens.Add(new _Citizen(age, Instance.World.mainIdeologyID));
                            break;
                        default:
                            Citizens.Add(new _Citizen(age, this.Ideologies.Random().ID));
                            break;
                    }
                    break;
            }
        }
    /// <summary>
    /// Clears the old pool, then adds new people built from this country's data with no degree.
    /// </summary>
    internal void AddAvailableCitizens()
        {
            this.AvailableCitizens.Clear();
            for (int i = _Random.Range(2, 3), n = 0; n < i; n++)
            {
                _Person person = new _Person(null, Data);
                person.Degree = _Person._Degree.None;
                person.Initialize(0);
                this.AvailableCitizens.Add(person);
            }
        }
    /// <summary>
    /// Only the upper bound is enforced here. The lower bound is left to RemoveTurnout.
    /// </summary>
    internal void AddTurnout(float amount)
        {
            TurnoutTrend += amount;
            switch (TurnoutTrend > maxTurnout)
            {
                case true:
                    TurnoutTrend = maxTurnout;
                    break;
            }
        }
    /// <summary>
    /// Stops as soon as 30 citizens or fewer remain, so asking for 5 at 32 removes only 2. Each
    /// removal has a 20% chance of lowering turnout by 0.5.
    /// </summary>
    internal void RemoveCitizens(int number)
        {
            for (int i = 0; i < number; i++)
            {
                switch (Citizens.Count > 30)
                {
                    case true:
                        Citizens.RemoveAt(Citizens.RandomIndex());
                        switch (_Random.Probability(0.2f))
                        {
                            case true:
                                this.RemoveTurnout(0.5f);
                                break;
                        }
                        break;
                    default:
                        return;
                }
            }
        }
    /// <summary>
    /// Only the lower bound is enforced here, mirroring AddTurnout.
    /// </summary>
    internal void RemoveTurnout(float amount)
        {
            TurnoutTrend -= amount;
            switch (TurnoutTrend < minTurnout)
            {
                case true:
                    TurnoutTrend = minTurnout;
                    break;
            }
        }
    /// <summary>
    /// In 3% of weeks life expectancy moves 0.1 toward its target. Then the ideology drift, births
    /// and losses, turnout drift and person timers run, in this order.
    /// </summary>
    private void EndWeekPopulation()
        {
            switch (_Random.Probability(0.03f))
            {
                case true:
                    switch (LifeExpectancy < this.LifeExpectancyTarget)
                    {
                        case true:
                            LifeExpectancy += 0.1f;
                            break;
                        default:
                            switch (LifeExpectancy > this.LifeExpectancyTarget)
                            {
                                case true:
                                    LifeExpectancy -= 0.1f;
                                    break;
                            }
                            break;
                    }
                    break;
            }
            EndWeekPopulationIdeology();
            EndWeekPopulationHappiness();
            EndWeekPopulationTurnout();
            EndWeekPopulationMission();
            EndWeekPopulationAbsence();
            EndWeekPopulationDeath();
            EndWeekPopulationAssassination();
            EndWeekPopulationLaws();
            EndWeekPopulationFlyer();
            EndWeekPopulationPrison();
            EndWeekPopulationScandal();
        }
    /// <summary>
    /// In 3.5% of weeks a random entry moves one step toward zero and is removed once it reaches
    /// zero. An entry already at zero is removed the first time it is picked.
    /// </summary>
    internal void EndWeekPopulationLaws()
        {
            switch (PopulationLaws.Count > 0)
            {
                case true:
                    switch (_Random.Probability(0.035f))
                    {
                        case true:
                            int index = PopulationLaws.RandomIndex();
                            switch (PopulationLaws[index][1] > 0)
                            {
                                case true:
                                    PopulationLaws[index][1]--;
                                    break;
                            }
                            switch (PopulationLaws[index][1] < 0)
                            {
                                case true:
                                    PopulationLaws[index][1]++;
                                    break;
                            }
                            switch (PopulationLaws[index][1] == 0)
                            {
                                case true:
                                    PopulationLaws.RemoveAt(index);
                                    break;
                            }
                            break;
                    }
                    break;
            }
        }
    /// <summary>
    /// In 20% of weeks one citizen is converted to the trend's leading ideology, and half of those
    /// weeks have a 20% chance of a second conversion. The citizen chosen is the first in list
    /// order who does not yet follow that ideology. Errors are logged with code 20.
    /// </summary>
    internal void EndWeekPopulationIdeology()
        {
            try
            {
                switch (_Random.Probability(0.2f))
                {
                    case true:
                        Instance.Country.Citizens.Where(x => x.ideologyID != this.Trends.Ideologies[0]).Take(1).ToList().ForEach(x => x.ideologyID = this.Trends.Ideologies[0]);
                        switch (_Random.Probability(0.2f))
                        {
                            case true:
                                Instance.Country.Citizens.Where(x => x.ideologyID != this.Trends.Ideologies[0]).Take(1).ToList().ForEach(x => x.ideologyID = this.Trends.Ideologies[0]);
                                break;
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                Log.ERROR(20, e);
            }
        }
    /// <summary>
    /// Positive happiness rolls for births and negative happiness rolls for losses. Losses only
    /// happen above minPopulation, and nothing happens at exactly zero.
    /// </summary>
    private void EndWeekPopulationHappiness()
        {
            switch (Happiness > 0)
            {
                case true:
                    // The loop makes one roll per whole or partial point of chance, with chance
                    // going down by 1 after each roll. Happiness 25 gives 2.5, so three rolls are
                    // passed 2.5, 1.5 and 0.5.
                    for (float chance = 0.1f * Happiness; chance > 0; chance--)
                    {
                        switch (PopulationBalance.Probability(chance, 0.2f))
                        {
                            case true:
                                this.AddCitizenRandom();
                                break;
                        }
                    }
                    break;

                // Losses use 0.08 per point of unhappiness, so happiness -10 gives 0.8 and a
                // single roll.
                default:
                    switch (Happiness < 0 && Population > minPopulation)
                    {
                        case true:
                            for (float chance = 0.08f * Mathf.Abs(Happiness); chance > 0; chance--)
                            {
                                switch (PopulationBalance.Probability(chance, 0.2f))
                                {
                                    case true:
                                        Instance.Country.RemoveCitizens(1);
                                        break;
                                }
                            }
                            break;
                    }
                    break;
            }
        }
    /// <summary>
    /// Pulls turnout back toward the country's base turnout. When the base is more than 3 above it,
    /// turnout drops in 15% of weeks and otherwise rises in 10% of weeks; below the band this is
    /// mirrored. Within the band it moves a random step in 20% of weeks. The base tested includes
    /// corruption and happiness, not just the trend.
    /// </summary>
    private void EndWeekPopulationTurnout()
        {
            switch (TurnoutBase > Data.Turnout + 3)
            {
                case true:
                    switch (_Random.Probability(0.15f))
                    {
                        case true:
                            this.RemoveTurnout(_Random.Range(0, 0.5f));
                            break;
                        default:
                            switch (_Random.Probability(0.1f))
                            {
                                case true:
                                    this.AddTurnout(_Random.Range(0, 0.5f));
                                    break;
                            }
                            break;
                    }
                    break;
                default:
                    switch (TurnoutBase < Data.Turnout - 3)
                    {
                        case true:
                            switch (_Random.Probability(0.15f))
                            {
                                case true:
                                    this.AddTurnout(_Random.Range(0, 0.5f));
                                    break;
                                default:
                                    switch (_Random.Probability(0.1f))
                                    {
                                        case true:
                                            this.RemoveTurnout(_Random.Range(0, 0.5f));
                                            break;
                                    }
                                    break;
                            }
                            break;
                        default:
                            switch (_Random.Probability(0.2f))
                            {
                                case true:
                                    switch (_Random.Bool())
                                    {
                                        case true:
                                            this.AddTurnout(_Random.Range(0, 0.5f));
                                            break;
                                        default:
                                            this.RemoveTurnout(_Random.Range(0, 0.5f));
                                            break;
                                    }
                                    break;
                            }
                            break;
                    }
                    break;
            }
        }
    /// <summary>
    /// Null entries are dropped first, then each timer counts down and EndMission runs on the
    /// person once it reaches zero. Errors are logged with code 54.
    /// </summary>
    private void EndWeekPopulationMission()
        {
            try
            {
                this.PersonsMission.RemoveAll(x => x == null);
                for (int index = this.PersonsMission.Count - 1; index >= 0; index--)
                {
                    // This check is repeated on every pass so that an index beyond the end is
                    // skipped if the list got shorter during the walk.
                    switch (this.PersonsMission.Count > index)
                    {
                        case true:
                            this.PersonsMission[index][1] -= 1;
                            switch (this.PersonsMission[index][1] <= 0)
                            {
                                case true:
                                    this.Persons.Find(x => x.ID == this.PersonsMission[index][0]).EndMission();
                                    break;
                            }
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                Log.ERROR(54, e);
            }
        }
    /// <summary>
    /// Each week an absent person either ends the absence, once their timer reaches zero, or has
    /// their Absence counter raised by one. Entries whose person cannot be found are only counted
    /// down.
    /// </summary>
    private void EndWeekPopulationAbsence()
        {
            try
            {
                this.PersonsAbsence.RemoveAll(x => x == null);
                for (int index = this.PersonsAbsence.Count - 1; index >= 0; index--)
                {
                    switch (this.PersonsAbsence.Count > index)
                    {
                        case true:
                            this.PersonsAbsence[index][1] -= 1;
                            switch (this.Persons.Any(x => x.ID == this.PersonsAbsence[index][0]))
                            {
                                case true:
                                    _Person p = this.Persons.Find(x => x.ID == this.PersonsAbsence[index][0]);
                                    switch (this.PersonsAbsence[index][1] <= 0)
                                    {
                                        case true:
                                            p.EndAbsence();
                                            break;
                                        default:
                                            p.Absence++;
                                            break;
                                    }
                                    break;
                            }
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                Log.ERROR(32, e);
            }
        }
    /// <summary>
    /// Each person who can be found has all their death entries removed, any open person window
    /// closed and their seat handled. Then they are moved from Members to FormerMembers and the
    /// party chooses a new leader. Entries whose person cannot be found stay in the list.
    /// </summary>
    private void EndWeekPopulationDeath()
        {
            for (int n = PersonsDeath.Count - 1; n >= 0; n--)
            {
                switch (PersonsDeath.Count > n)
                {
                    case true:
                        try
                        {
                            _Person person = Persons.Find(x => x.ID == PersonsDeath[n][0]);
                            switch (person != null)
                            {
                                case true:
                                    PersonsDeath.RemoveAll(x => x[0] == person.ID);
                                    Instance.Game.Windows.Where(x => x is UIPerson).Select(x => (UIPerson)x).FirstOrDefault(x => x.Person == person)?.Close();
                                    // A lawmaker's seat goes to a new lawmaker from the same
                                    // party, a president's seat is emptied, and an activist's seat
                                    // is left as it is. The seat and its chair are then refreshed.
                                    if (person.Seat != null)
                                    {
                                        _Seat seat = person.Seat;
                                        switch (person.Degree)
                                        {
                                            case _Person._Degree.Lawmaker:
                                                seat.Person = person.Party.AddLawmaker();
                                                break;
                                            case _Person._Degree.President:
                                                person.Seat.Person = null;
                                                break;
                                            case _Person._Degree.Activist:

                                                break;
                                        }
                                        seat.Refresh();
                                        seat.Chair.Refresh();
                                    }
                                    // Moving the person to FormerMembers keeps them in Persons, so
                                    // later lookups by ID still find them.
                                    person.Party.Members.Remove(person);
                                    person.Party.FormerMembers.Add(person);
                                    person.Party.ChooseLeader();
                                    break;
                            }
                        }
                        catch (Exception e)
                        {
                            Log.ERROR(21, e);
                        }
                        break;
                }
            }
        }
    /// <summary>
    /// When the timer runs out, the target, looked up among current members only, dies, corruption
    /// rises by 5, and achievement 2 is not involved; a dead president grants achievement 18 when
    /// achievements are on.
    /// </summary>
    private void EndWeekPopulationAssassination()
        {
            for (int index = this.PersonsAssassination.Count - 1; index >= 0; index--)
            {
                switch (this.PersonsAssassination.Count > index)
                {
                    case true:
                        this.PersonsAssassination[index][1] -= 1;
                        switch (this.PersonsAssassination[index][1] <= 0)
                        {
                            case true:
                                _Person person = this.PersonsActive.Find(x => x.ID == this.PersonsAssassination[index][0]);
                                person.Die(_Person._DeathType.Assassination);
                                Instance.Country.AddCorruption(5);
                                switch (person.Degree == _Person._Degree.President && Instance.Data.Achievements)
                                {
                                    case true:
                                        _Achievement.Complete(18);
                                        break;
                                }
                                break;
                        }
                        break;
                }
            }
        }
    /// <summary>
    /// Each week of a flyer task adds a random number of voters between 0 and a cap. The cap is
    /// based on the party's position, leadership, popularity and the country's Naivety. When the
    /// timer runs out, the person gains 2 experience points, is freed and loses the entry.
    /// </summary>
    internal void EndWeekPopulationFlyer()
        {
            for (int n = PersonsFlyer.Count - 1; n >= 0; n--)
            {
                switch (PersonsFlyer.Count > n)
                {
                    case true:
                        PersonsFlyer[n][1] -= 1;
                        _Person person = Persons.Find(x => x.ID == PersonsFlyer[n][0]);
                        // Example cap: a party with lawmakers but no president (0.025), law 112
                        // inactive, a leader (+0.02), popularity 4 (+0.02) and Naivety 50 (+0.01)
                        // gives 0.075 voters at most per week.
                        float chance = 0;
                        switch (person.Party.Lawmakers.Count == 0)
                        {
                            case true:
                                chance = 0.03f;
                                break;
                            default:
                                switch (person.Party.President == null)
                                {
                                    case true:
                                        chance = 0.025f;
                                        switch (LawsActive.Any(x => x.ID == 112))
                                        {
                                            case true:
                                                chance += 0.05f;
                                                break;
                                        }
                                        break;
                                    default:
                                        chance = 0.01f;
                                        break;
                                }
                                break;
                        }
                        switch (person.Leader)
                        {
                            case true:
                                chance += 0.02f;
                                break;
                        }
                        chance += person.Popularity.Value * 0.005f;
                        float naivety = Instance.Country.Data.Naivety * 0.0002f;
                        person.Party.AddVoters(_Random.Range(0, chance + naivety));
                        switch (PersonsFlyer[n][1] <= 0)
                        {
                            case true:
                                person.Experience.AddPoints(2);
                                person.Busy = 0;
                                PersonsFlyer.RemoveAll(x => x[0] == person.ID);
                                break;
                        }
                        break;
                }
            }
        }
    /// <summary>
    /// Null entries are dropped first. Each week the timer and the person's BusyWeeks go down by
    /// one, and at zero the person is unlocked, freed and loses the entry.
    /// </summary>
    internal void EndWeekPopulationPrison()
        {
            this.PersonsPrison.RemoveAll(x => x == null);
            for (int index = this.PersonsPrison.Count - 1; index >= 0; index--)
            {
                switch (this.PersonsPrison.Count > index)
                {
                    case true:
                        this.PersonsPrison[index][1] -= 1;
                        _Person person = this.Persons.Find(x => x.ID == this.PersonsPrison[index][0]);
                        person.BusyWeeks--;
                        switch (this.PersonsPrison[index][1] <= 0)
                        {
                            case true:
                                person.Busy = 0;
                                person.Locked = 0;
                                this.PersonsPrison.RemoveAll(x => x[0] == person.ID);
                                break;
                        }
                        break;
                }
            }
        }
    /// <summary>
    /// Each timer counts down, and when it runs out, the scandal outcome applies, and the entry is
    /// removed.
    /// </summary>
    internal void EndWeekPopulationScandal()
        {
            for (int index = this.PersonsScandal.Count - 1; index >= 0; index--)
            {
                switch (this.PersonsScandal.Count > index)
                {
                    case true:
                        this.PersonsScandal[index][1] -= 1;
                        _Person person = this.Persons.Find(x => x.ID == this.PersonsScandal[index][0]);
                        switch (this.PersonsScandal[index][1] <= 0)
                        {
                            case true:
                                // The scandal outcome applies only to people still in Active
                                // status. The entry is removed either way.
                                switch (person.Status)
                                {
                                    case _Person._Status.Active:
                                        person.ScandalOutcome();
                                        person.createScandal = false;
                                        break;
                                }
                                this.PersonsScandal.RemoveAll(x => x[0] == person.ID);
                                break;
                        }
                        break;
                }
            }
        }
    /// <summary>
    /// One shared chance comes from a happiness bucket plus a budget-balance bucket, and both
    /// penalty rolls below use it. Bucket indexes outside the listed cases add nothing. Example:
    /// happiness bucket 1 (0.2) plus balance bucket 2 (0.15) gives 0.35.
    /// </summary>
    private void EndWeekVoters()
        {
            float chance = 0;
            switch (_Math.Switch(Happiness, -6, -4, -2, 0))
            {
                case 0:
                    chance = 0.25f;
                    break;
                case 1:
                    chance = 0.2f;
                    break;
                case 2:
                    chance = 0.15f;
                    break;
                case 3:
                    chance = 0.1f;
                    break;
            }
            switch (_Math.Switch(this.BudgetBalance, -14, -4, -2, 0))
            {
                case 0:
                    chance += 0.3f;
                    break;
                case 1:
                    chance += 0.2f;
                    break;
                case 2:
                    chance += 0.15f;
                    break;
                case 3:
                    chance += 0.1f;
                    break;
                case 4:
                    chance += 0.05f;
                    break;
            }
            // The president's party and the party with the most lawmakers roll separately, so when
            // they are the same party it can lose voters twice in one week.
            switch (this.Parliament.Government.President != null && _Random.Probability(chance))
            {
                case true:
                    this.Parliament.Government.President.Party.RemoveVoters(_Random.Range(0.1f, 0.6f));
                    break;
            }
            switch (_Random.Probability(chance))
            {
                case true:
                    this.RankPartiesLawmakers.First().RemoveVoters(_Random.Range(0.1f, 0.5f));
                    break;
            }
            // On top of the penalties, in 5% of weeks a random active party gets queued voter
            // gains, and in 5% of weeks a random active party loses some voters.
            switch (_Random.Probability(0.05f))
            {
                case true:
                    this.PartiesActive.Random().AddVotersQueue(0.7f, _Random.Range(0.2f, 0.5f), _Random.Range(0.2f, 0.5f), _Random.Range(0.2f, 0.5f), _Random.Range(0.2f, 0.5f));
                    break;
            }
            switch (_Random.Probability(0.05f))
            {
                case true:
                    this.PartiesActive.Random().RemoveVoters(_Random.Range(0.1f, 0.8f));
                    break;
            }
        }
    /// <summary>
    /// Ages every citizen by one year and then rolls for death by age band. Every citizen who dies
    /// is replaced through AddCitizen with a young age, so the yearly pass keeps the population the
    /// same.
    /// </summary>
    internal void EndYearPopulation()
        {
            List<_Citizen> dying = new List<_Citizen>();
            _Citizen[] citizens = this.Citizens.ToArray();
            for (int j = citizens.Length, n = 0; n < j; n++)
            {
                citizens[n].Age++;
                int age = citizens[n].Age;
                // Under 65 the death chance is 2%. It rises through 5%, 8%, 13%, 18%, 25%, 30% and
                // 35% for each five-year band from 65 to 99, and at 100 or older death is certain.
                // Ages are raised first, so a citizen who was 64 is judged at 65.
                switch (age < 65)
                {
                    case true:
                        switch (_Random.ProbabilityUnsafe(0.02f))
                        {
                            case true:
                                dying.Add(citizens[n]);
                                break;
                        }
                        continue;
                }
                switch (age < 70)
                {
                    case true:
                        switch (_Random.ProbabilityUnsafe(0.05f))
                        {
                            case true:
                                dying.Add(citizens[n]);
                                break;
                        }
                        break;
                    default:
                        switch (age < 75)
                        {
                            case true:
                                switch (_Random.ProbabilityUnsafe(0.08f))
                                {
                                    case true:
                                        dying.Add(citizens[n]);
                                        break;
                                }
                                break;
                            default:
                                switch (age < 80)
                                {
                                    case true:
                                        switch (_Random.ProbabilityUnsafe(0.13f))
                                        {
                                            case true:
                                                dying.Add(citizens[n]);
                                                break;
                                        }
                                        break;
                                    default:
                                        switch (age < 85)
                                        {
                                            case true:
                                                switch (_Random.ProbabilityUnsafe(0.18f))
                                                {
                                                    case true:
                                                        dying.Add(citizens[n]);
                                                        break;
                                                }
                                                break;
                                            default:
                                                switch (age < 90)
                                                {
                                                    case true:
                                                        switch (_Random.ProbabilityUnsafe(0.25f))
                                                        {
                                                            case true:
                                                                dying.Add(citizens[n]);
                                                                break;
                                                        }
                                                        break;
                                                    default:
                                                        switch (age < 95)
                                                        {
                                                            case true:
                                                                switch (_Random.ProbabilityUnsafe(0.30f))
                                                                {
                                                                    case true:
                                                                        dying.Add(citizens[n]);
                                                                        break;
                                                                }
                                                                break;
                                                            default:
                                                                switch (age < 100)
                                                                {
                                                                    case true:
                                                                        switch (_Random.ProbabilityUnsafe(0.35f))
                                                                        {
                                                                            case true:
                                                                                dying.Add(citizens[n]);
                                                                                break;
                                                                        }
                                                                        break;
                                                                    default:
                                                                        dying.Add(citizens[n]);
                                                                        break;
                                                                }
                                                                break;
                                                        }
                                                        break;
                                                }
                                                break;
                                        }
                                        break;
                                }
                                break;
                        }
                        break;
                }
            }
            // The removals wait until the loop over the array copy has finished, so replacement
            // citizens added here are not aged or rolled this year.
            foreach (_Citizen c in dying)
            {
                this.Citizens.Remove(c);
                this.AddCitizen(_Random.Range(0, 5));
            }
        }
    /// <summary>
    /// When any party pairs exist, one random pair's relation moves a step toward zero with a
    /// chance of 0.1 on difficulties M4 to M7 and 0.08 otherwise. Errors, including an empty
    /// IdeologyCompetitors list, are logged with code 37.
    /// </summary>
    private void EndWeekRelations()
        {
            try
            {
                float chance = 0f;
                switch (RelationsParties.Elements.Count > 0)
                {
                    case true:
                        {
                            switch (Instance.Difficulty.Main)
                            {
                                case _Difficulty._Main.M4:
                                case _Difficulty._Main.M5:
                                case _Difficulty._Main.M6:
                                case _Difficulty._Main.M7:
                                    chance = 0.1f;
                                    break;
                                default:
                                    chance = 0.08f;
                                    break;
                            }
                            switch (_Random.Probability(chance))
                            {
                                case true:
                                    int pair = RelationsParties.Elements.RandomIndex();
                                    switch (RelationsParties.Elements[pair][2] > 0)
                                    {
                                        case true:
                                            RelationsParties.Elements[pair][2]--;
                                            break;
                                        default:
                                            switch (RelationsParties.Elements[pair][2] < 0)
                                            {
                                                case true:
                                                    RelationsParties.Elements[pair][2]++;
                                                    break;
                                            }
                                            break;
                                    }
                                    break;
                            }
                            break;
                        }
                }
                // With a chance of 0.02 on M4 to M7 and 0.01 otherwise, the relation between the
                // player's party and the last of its ideology competitors worsens by 1.
                switch (Instance.Difficulty.Main)
                {
                    case _Difficulty._Main.M4:
                    case _Difficulty._Main.M5:
                    case _Difficulty._Main.M6:
                    case _Difficulty._Main.M7:
                        chance = 0.02f;
                        break;
                    default:
                        chance = 0.01f;
                        break;
                }
                switch (_Random.Probability(chance))
                {
                    case true:
                        RelationsParties.Set(Instance.Party, Instance.Party.IdeologyCompetitors.Last(), -1);
                        break;
                }
            }
            catch (Exception e)
            {
                Log.ERROR(37, e);
            }
        }
    /// <summary>
    /// Never negative. Laws +2, events -4 and the happiness bonus +1 give max(0, -1) = 0.
    /// </summary>
    internal int ResearchBalance
        {
            get
            {
                return Mathf.Max(0, this.ResearchLaws + this.ResearchEvents + ResearchHappiness);
            }
        }
    internal int ResearchLaws
        {
            get
            {
                return LawsActive.Sum(x => x.Data.Research);
            }
        }
    internal int ResearchEvents
        {
            get
            {
                return Events.Sum(x => x.research);
            }
        }
    /// <summary>
    /// Happiness of 3 or more adds one point of research per week.
    /// </summary>
    internal int ResearchHappiness
        {
            get
            {
                switch (Happiness < 3)
                {
                    case true:
                        return 0;
                }
                return 1;
            }
        }
    internal List<_ResearchData> ResearchesLeft
        {
            get
            {
                return Lib.Researches.Values.Where(x => !Researches.Any(i => i.ID == x.ID)).ToList();
            }
        }
    /// <summary>
    /// Researches not yet done whose parent research is done, which makes research a tree that
    /// unlocks outward from completed nodes.
    /// </summary>
    internal List<_ResearchData> ResearchesAvailable
        {
            get
            {
                return Lib.Researches.Values.Where(x => !this.Researches.Any(i => i.ID == x.ID) && this.Researches.Any(i => i.ID == x.Parent.ID)).ToList();
            }
        }
    /// <summary>
    /// Does nothing while ResearchCurrent is null, so progress stops between finishing one research
    /// and the research vote picking the next.
    /// </summary>
    private void EndWeekResearch()
        {
            switch (ResearchCurrent != null)
            {
                case true:
                    ResearchCurrent.Progress += this.ResearchBalance;
                    this.ResearchCheck();
                    break;
            }
        }
    /// <summary>
    /// Once progress reaches Time, a research with a positive ID is added to the country, while any
    /// other research earns a point. The current research is then cleared.
    /// </summary>
    internal void ResearchCheck()
        {
            switch (ResearchCurrent.Progress >= ResearchCurrent.Time)
            {
                case true:
                    switch (ResearchCurrent.ID > 0)
                    {
                        case true:
                            _Research.Add(ResearchCurrent, _Research.AddMode.Game);
                            break;
                        default:
                            Points++;
                            break;
                    }
                    ResearchCurrent = null;
                    // The library count is compared with the completed count. While researches
                    // remain, a research vote is placed 10 turns ahead and the current research is
                    // left null. Once all are done, a fresh _Research starts, which earns points
                    // from then on.
                    switch (Lib.Researches.Count > Researches.Count)
                    {
                        case true:
                            Calendar.Add(new _VoteResearch(), Instance.Turn + 10, _Calendar.Mode.Shift);
                            return;
                    }
                    ResearchCurrent = new _Research();
                    break;
            }
        }
    /// <summary>
    /// Needs a yearbook entry for both year.ID and year.ID - 1, so year IDs start at 1. With 120
    /// points recorded for year 3 and 100 for year 2, year 3's change is 20.
    /// </summary>
    internal int YearbookPointsChange(_Year year)
        {
            return this.YearbookPoints[year.ID] - this.YearbookPoints[year.ID - 1];
        }
    internal int YearbookPopulationChange(_Year year)
        {
            return this.YearbookPopulation[year.ID] - this.YearbookPopulation[year.ID - 1];
        }
    internal int YearbookBudgetChange(_Year year)
        {
            return YearbookBudget[year.ID] - YearbookBudget[year.ID - 1];
        }
    internal float YearbookCorruptionChange(_Year year)
        {
            return YearbookCorruption[year.ID] - YearbookCorruption[year.ID - 1];
        }
    internal int YearbookHappinessChange(_Year year)
        {
            return YearbookHappiness[year.ID] - YearbookHappiness[year.ID - 1];
        }
    /// <summary>
    /// Replaces all five lists with empty ones. AddYearbook must run afterward before any Change
    /// method reads them.
    /// </summary>
    internal void InitializeYearbook()
        {
            this.YearbookPoints = new List<int>();
            this.YearbookPopulation = new List<int>();
            this.YearbookBudget = new List<int>();
            this.YearbookCorruption = new List<float>();
            this.YearbookHappiness = new List<int>();
        }
    internal void AddYearbook()
        {
            this.YearbookPoints.Add(Points);
            this.YearbookPopulation.Add(Population);
            this.YearbookBudget.Add(Budget);
            this.YearbookCorruption.Add(Corruption);
            this.YearbookHappiness.Add(Happiness);
            // From year 2 on, a population gain of 50 or more over the previous entry grants
            // achievement 6.
            switch (Instance.Data.Achievements)
            {
                case true:
                    switch (Instance.Year > 1)
                    {
                        case true:
                            switch (Population - this.YearbookPopulation[this.YearbookPopulation.Count - 2] >= 50)
                            {
                                case true:
                                    _Achievement.Complete(6);
                                    break;
                            }
                            break;
                    }
                    break;
            }
        }
    /// <summary>
    /// AI rows take population, budget, corruption and happiness from the AI's own totals. The
    /// Points entry uses this country's Points field.
    /// </summary>
    internal void AddYearbookAI()
        {
            this.YearbookPoints.Add(Points);
            this.YearbookPopulation.Add(AI.Population);
            this.YearbookBudget.Add(AI.Budget);
            this.YearbookCorruption.Add(AI.Corruption);
            this.YearbookHappiness.Add(AI.Happiness);
        }
        [Serializable]
        public class _AI
        {
            /// <summary>
            /// Not saved. Load sets it again before the AI is used.
            /// </summary>
            [NonSerialized]
            internal _Country Country;
            internal int Population;
            internal int Happiness;
            internal int Budget;
            internal int Corruption;
            /// <summary>
            /// One entry [parameterID, level] per library parameter. EndWeekParameters keeps each
            /// level between 0 and World.maxParameter.
            /// </summary>
            internal List<List<int>> Parameters;
            internal int BehaviourID;
        internal _Behaviour Behaviour
            {
                get
                {
                    return new _Behaviour(BehaviourID);
                }
            }
        /// <summary>
        /// The AI's parties are added directly to Parties, bypassing AddParty, so they get no
        /// recolouring, activists, member boosts or yearbook. The population starts from the
        /// catalogue figure.
        /// </summary>
        internal void Initialize(_Country c)
            {
                Country = c;
                // AI countries take real parties active in the start year. As for the player's
                // country, an end year of 0 means the party never ends.
                foreach (_Party p in Politics.Parties.All.Where(x => x.Data.Country.ID == Country.ID && x.Type == _Party._Type.Real && x.Data.Time.startYear <= Instance.Data.startYear && (x.Data.Time.endYear >= Instance.Data.startYear || x.Data.Time.endYear == 0)).ToList().DeepCloneReflection())
                {
                    Country.Parties.Add(p);
                    p.Initialize(Country);
                }
                this.Population = this.Country.Data.Population;
                this.Parameters = new List<List<int>>();
                foreach (_ParameterData p in Lib.Parameters)
                {
                    Parameters.Add(new List<int>
                    {
                        p.ID, 0
                    });
                }
                // Stored as an ID. The Behaviour property builds a new _Behaviour from it on every
                // read.
                this.BehaviourID = _Random.Range(0, 3);
            }
        /// <summary>
        /// Population and parameters update first. Budget and corruption are then set to fixed
        /// values every week.
        /// </summary>
        internal void EndWeek()
            {
                this.EndWeekPopulation();
                this.EndWeekParameters();
                Budget = 100;
                Corruption = 50;
            }
        /// <summary>
        /// Makes one roll per week to add a single citizen. The base chance of 0.38 is scaled by
        /// the player's population rank and points rank (from year 2 on), then by difficulty, then
        /// by the player's happiness. Example in year 1 on M2 with happiness bucket 3: 0.38 × 1.02
        /// × 1 = 0.3876.
        /// </summary>
        internal void EndWeekPopulation()
            {
            float chance = 0.38f;
                // Both rank adjustments read the player's country, not this AI country, so all AI
                // countries grow faster while the player ranks well.
                switch (Instance.Year > 1)
            {
                    case true:
                        switch (_Math.Switch(Instance.Country.RankPopulation, 2, 4, 6, 8, 10, 12, 14))
                        {
                            case 0:
                            chance *= 1.2f;
                            break;
                        case 1:
                            chance *= 1.15f;
                            break;
                        case 2:
                            chance *= 1.1f;
                            break;
                        case 3:
                            chance *= 1.05f;
                            break;
                        case 4:
                            chance *= 0.95f;
                            break;
                        case 5:
                            chance *= 0.9f;
                            break;
                        case 6:
                            chance *= 0.85f;
                            break;
                        case 7:
                            chance *= 0.8f;
                            break;
                    }
                    switch (_Math.Switch(Instance.Country.Rank, 2, 4, 6, 8, 10))
                    {
                        case 0:
                            chance *= 1.2f;
                            break;
                        case 1:
                            chance *= 1.1f;
                            break;
                        case 2:
                            chance *= 1.05f;
                            break;
                        case 3:
                            chance *= 0.95f;
                            break;
                        case 4:
                            chance *= 0.9f;
                            break;
                        case 5:
                            chance *= 0.85f;
                            break;
                    }
                    break;
            }
                // Harder difficulties scale the chance up, from ×1 on M1 to ×1.08 on M7.
                switch (Instance.Difficulty.Main)
                {
                    case _Difficulty._Main.M1:
                    chance *= 1;
                        break;
                    case _Difficulty._Main.M2:
                    chance *= 1.02f;
                        break;
                    case _Difficulty._Main.M3:
                    chance *= 1.04f;
                        break;
                    case _Difficulty._Main.M4:
                    chance *= 1.05f;
                        break;
                    case _Difficulty._Main.M5:
                    chance *= 1.06f;
                        break;
                    case _Difficulty._Main.M6:
                    chance *= 1.07f;
                        break;
                    case _Difficulty._Main.M7:
                    chance *= 1.08f;
                        break;
                }
                // The player's happiness bucket scales the chance from ×0.7 up to ×1.25, and other
                // bucket indexes leave it as it is.
                switch (_Math.Switch(Instance.Country.Happiness, -2, -1, 0, 2, 4, 6, 8))
                {
                    case 0:
                    chance *= 0.7f;
                        break;
                    case 1:
                    chance *= 0.8f;
                        break;
                    case 2:
                    chance *= 0.9f;
                        break;
                    case 3:
                    chance *= 1;
                        break;
                    case 4:
                    chance *= 1.1f;
                        break;
                    case 5:
                    chance *= 1.15f;
                        break;
                    case 6:
                    chance *= 1.2f;
                        break;
                    case 7:
                    chance *= 1.25f;
                        break;
                }
                switch (_Random.Probability(chance))
                {
                    case true:
                        Population++;
                        break;
                }
            }
        /// <summary>
        /// Happiness is rolled fresh every week. Each parameter has a 32% chance to move one step:
        /// up with a base chance of 0.5, otherwise down, clamped to 0..World.maxParameter.
        /// </summary>
        internal void EndWeekParameters()
            {
                Happiness = _Random.Range(-5, 5);
                for (int i = 0; i < Parameters.Count; i++)
                {
                    switch (_Random.Probability(0.32f))
                    {
                        case true:
                            float chance = 0.5f;
                            // From year 2 on, and only while the player's value for
                            // World.parameterID is positive, the player's points rank shifts the
                            // upward chance, from +0.1 when ranked highest down to -0.08.
                            switch (Instance.Year > 1)
                            {
                                case true:
                                    switch (Instance.Country.Parameters.First(x => x.ID == Instance.World.parameterID).Value > 0)
                                    {
                                        case true:
                                            switch (_Math.Switch(Instance.Country.Rank, 2, 4, 6, 8, 10))
                                            {
                                                case 0:
                                                    chance += 0.1f;
                                                    break;
                                                case 1:
                                                    chance += 0.06f;
                                                    break;
                                                case 2:
                                                    chance += 0.04f;
                                                    break;
                                                case 3:
                                                    chance -= 0.02f;
                                                    break;
                                                case 4:
                                                    chance -= 0.04f;
                                                    break;
                                                case 5:
                                                    chance -= 0.08f;
                                                    break;
                                            }
                                            break;
                                    }
                                    break;
                            }
                            switch (_Random.Probability(chance))
                            {
                                case true:
                                    Parameters[i][1]++;
                                    switch (Parameters[i][1] > Instance.World.maxParameter)
                                    {
                                        case true:
                                            Parameters[i][1] = Instance.World.maxParameter;
                                            break;
                                    }
                                    break;
                                default:
                                    Parameters[i][1]--;
                                    switch (Parameters[i][1] < 0)
                                    {
                                        case true:
                                            Parameters[i][1] = 0;
                                            break;
                                    }
                                    break;
                            }
                            break;
                    }
                }
            }
        [OnDeserializing]
        private void SetCountryRegionDefault(StreamingContext sc)
            {
            }
        public class _Behaviour
            {
                internal const int Length = 3;
                public _Behaviour(int mode)
                {
                    switch (mode)
                    {
                        case 1:
                            break;
                        case 2:
                            break;
                        case 3:
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Keeps one signed relation value for each unordered pair of parties, within ±20.
        /// </summary>
        [Serializable]
        internal class _Relations
        {
            /// <summary>
            /// Party IDs in the order they were added. Add pairs each new party with all earlier
            /// ones.
            /// </summary>
            internal List<int> Parties;
            /// <summary>
            /// Each entry is [firstID, secondID, value]. Set and Value match a pair in either
            /// order.
            /// </summary>
            internal List<List<int>> Elements;
            private const int maxRelation = 20;
            internal _Relations()
            {
                this.Parties = new List<int>();
                this.Elements = new List<List<int>>();
            }
            /// <summary>
            /// A new party is paired with every earlier party at value 0 before it joins the list.
            /// Adding a third party therefore creates 2 new pairs, for 3 in total.
            /// </summary>
            internal void Add(_Party p)
            {
                switch (this.Parties.Count > 0)
                {
                    case true:
                        foreach (int id in this.Parties)
                        {
                            this.Elements.Add(new List<int> { id, p.ID, 0 });
                        }
                        break;
                }
                this.Parties.Add(p.ID);
            }
            /// <summary>
            /// Finds the pair in either order, adds the change and clamps to ±20. Both parties must
            /// already have been added through Add, and with no pairs at all the call does nothing.
            /// </summary>
            internal void Set(_Party a, _Party b, int change)
            {
                switch (this.Elements.Count > 0)
                {
                    case true:
                        this.Elements.Find(x => (x[0] == a.ID || x[1] == a.ID) && (x[0] == b.ID || x[1] == b.ID))[2] += change;
                        switch (this.Elements.Find(x => (x[0] == a.ID || x[1] == a.ID) && (x[0] == b.ID || x[1] == b.ID))[2] > maxRelation)
                        {
                            case true:
                                this.Elements.Find(x => (x[0] == a.ID || x[1] == a.ID) && (x[0] == b.ID || x[1] == b.ID))[2] = maxRelation;
                                break;
                            default:
                                switch (this.Elements.Find(x => (x[0] == a.ID || x[1] == a.ID) && (x[0] == b.ID || x[1] == b.ID))[2] < -maxRelation)
                                {
                                    case true:
                                        this.Elements.Find(x => (x[0] == a.ID || x[1] == a.ID) && (x[0] == b.ID || x[1] == b.ID))[2] = -maxRelation;
                                        break;
                                }
                                break;
                        }
                        break;
                }
            }
            /// <summary>
            /// Returns 0 when no pairs exist. Otherwise the pair must exist.
            /// </summary>
            internal int Value(_Party a, _Party b)
            {
                switch (this.Elements.Count > 0)
                {
                    case true:
                        return this.Elements.Find(x => (x[0] == a.ID || x[1] == a.ID) && (x[0] == b.ID || x[1] == b.ID))[2];
                }
                return 0;
            }
        }
        /// <summary>
        /// Each trend is a keyed timer. Elements stores the saved cooldown state per key, and List
        /// maps each key to the setter that runs when its timer fires. Setters usually set a new
        /// cooldown, and many return early without doing so.
        /// </summary>
        [Serializable]
        public class _Trends
        {
            [NonSerialized]
            internal _Country Country;
            /// <summary>
            /// Delegates are not saved, so Initialize rebuilds this table both at creation and when
            /// Load calls it.
            /// </summary>
            [NonSerialized]
            internal Dictionary<int, _TrendFunc> List;
            internal Dictionary<int, _Trend> Elements;
            /// <summary>
            /// Two ideology IDs picked at random by set_ideologies. EndWeekPopulationIdeology
            /// converts citizens toward the first one.
            /// </summary>
            internal List<int> Ideologies;
            /// <summary>
            /// Share, in percent, of simulated coin flips that came out as man in set_president.
            /// presidentSex turns it into a sex at the 50 mark.
            /// </summary>
            internal float presidentMan;
            internal int presidentAge;
        internal _Person._Sex presidentSex
            {
                get
                {
                    switch (presidentMan >= 50)
                    {
                        case true:
                            return _Person._Sex.Man;
                    }
                    return _Person._Sex.Woman;
                }
            }
        internal float presidentWoman
            {
                get
                {
                    return 100f - this.presidentMan;
                }
            }
        /// <summary>
        /// The gap between the two shares, from 0 for an even split to 100 for a unanimous one.
        /// </summary>
        internal float presidentSexDistance
            {
                get
                {
                    return Mathf.Abs(this.presidentMan - this.presidentWoman);
                }
            }
            internal List<int> lawsApprove;
            internal List<int> lawsRemove;
        [OnDeserializing]
        private void SetCountryRegionDefault(StreamingContext sc)
            {
            }
        /// <summary>
        /// Initialize must run first, because the loop below builds one _Trend per key in List.
        /// Some trends then get random starting cooldowns, and the ideology, president,
        /// organisation and media setters run at once so their state exists from week one.
        /// </summary>
        public _Trends(_Country c)
            {
                Initialize(c);
                Elements = new Dictionary<int, _Trend>();
                foreach (KeyValuePair<int, _TrendFunc> t in List)
                {
                    Elements.Add(t.Key, new _Trend(t.Key));
                }
                Elements[1].Cooldown = _Random.Range(60, 200);
                Elements[3].Cooldown = _Random.Range(5, 30);
                Elements[9].Cooldown = _Random.Range(50, 200);
                Elements[10].Cooldown = _Random.Range(50, 200);
                Elements[12].Cooldown = _Random.Range(30, 150);
                Elements[13].Cooldown = _Random.Range(10, 150);
                Set(4);
                Set(5);
                Set(6);
                Set(14);
            }
            /// <summary>
            /// Called from the constructor and from Load. It also resets lawsApprove and
            /// lawsRemove, so the poll law picks are empty after a load until set_poll_laws runs
            /// again.
            /// </summary>
            internal void Initialize(_Country c)
            {
                Country = c;
                List = new Dictionary<int, _TrendFunc>
                {
                { 1, set_events },
                { 2, set_parties_laws },
                { 3, set_parties_events },
                { 4, set_ideologies },
                { 5, set_president },
                { 6, set_europeanUnion },
                { 7, set_messageBudget },
                { 8, set_unknownSupporter },
                { 9, set_parties_new },
                { 10, set_mission_new },
                { 11, set_poll_laws },
                { 12, set_citizens_laws },
                { 13, set_parties_voters },
                { 14, set_media }
            };
                this.lawsApprove = new List<int>();
                this.lawsRemove = new List<int>();
            }
            /// <summary>
            /// Each trend's EndWeek is asked whether the trend fires this week, and when it returns
            /// true the key's setter runs with that trend so the setter can set its next cooldown.
            /// </summary>
            internal void EndWeek()
            {
                foreach (KeyValuePair<int, _Trend> t in Elements)
                {
                    switch (t.Value.EndWeek())
                    {
                        case true:
                            Set(t.Key);
                            break;
                    }
                }
            }
            /// <summary>
            /// The key must exist in both List and Elements.
            /// </summary>
            internal void Set(int id)
            {
                List[id](Elements[id]);
            }
            /// <summary>
            /// Walks available system events in random order. Only events with a Prevention
            /// parameter get a non-zero chance, which is raised or lowered by whether that
            /// parameter's supply covers what the available laws offer. The first event that fires
            /// is added and gets a long cooldown. Each miss sets a short one, so after a full pass
            /// with no hit the last miss's cooldown stands.
            /// </summary>
            private void set_events(_Trend trend)
            {
                switch (Instance.Data.disableEvents)
                {
                    case true:
                        return;
                }
                foreach (_EventData e in Country.AvailableEvents.OrderRandom())
                {
                    float chance = 0f;
                    // Positive events start at 0.4. Negative events start at 0.3 on M1 and M2, 0.4
                    // on M3 to M5 and 0.45 on M6 and M7.
                    switch (e.Prevention != null)
                    {
                        case true:
                            switch (e.Effect)
                            {
                                case _Event._Effect.Positive:
                                    chance = 0.4f;
                                    break;
                                case _Event._Effect.Negative:
                                    switch (Instance.Difficulty.Main)
                                    {
                                        case _Difficulty._Main.M1:
                                        case _Difficulty._Main.M2:
                                            chance = 0.3f;
                                            break;
                                        case _Difficulty._Main.M3:
                                        case _Difficulty._Main.M4:
                                        case _Difficulty._Main.M5:
                                            chance = 0.4f;
                                            break;
                                        case _Difficulty._Main.M6:
                                        case _Difficulty._Main.M7:
                                            chance = 0.45f;
                                            break;
                                    }
                                    break;
                            }
                            // When supply is at least the total the available laws could give,
                            // positive events double and negative events halve, so a negative
                            // event on M3 drops from 0.4 to 0.2.
                            switch (Country.Parameters.First(x => x.ID == e.Prevention.ID).Supply >= Country.AvailableLawsParameter(e.Prevention.ID))
                            {
                                case true:
                                    switch (e.Effect)
                                    {
                                        case _Event._Effect.Positive:
                                            chance *= 2f;
                                            break;
                                        case _Event._Effect.Negative:
                                            chance *= 0.5f;
                                            break;
                                    }
                                    break;
                            }
                            break;
                    }
                    switch (_Random.Probability(chance))
                    {
                        case true:
                            _Event.Add(e, e.Elements.RandomIndex());
                            // After an event fires, 80% of the time the cooldown is 20 to 80 weeks
                            // and otherwise it is 1 to 40.
                            switch (_Random.Probability(0.8f))
                            {
                                case true:
                                    trend.Cooldown = _Random.Range(20, 80);
                                    return;
                                default:
                                    trend.Cooldown = _Random.Range(1, 40);
                                    return;
                            }
                        default:
                            trend.Cooldown = _Random.Range(1, 10);
                            break;
                    }
                }
            }
            /// <summary>
            /// Lets opposition parties in parliament propose law votes. Several random gates depend
            /// on activeness, budget and the number of available laws. Then up to three proposals
            /// are made, each choosing write or remove, budget-driven candidates, a ranked law, a
            /// lawmaker and a week in the current year. An empty candidate list or a lack of idle
            /// lawmakers ends the whole batch.
            /// </summary>
            private void set_parties_laws(_Trend trend)
            {
                switch (Instance.Party.CompetitorsParliament.Count > 0)
                {
                    case true:
                        List<_Party> possibles = Instance.Party.CompetitorsParliament.ToList();
                        switch (possibles != null)
                        {
                            case true:
                                {
                                    float chance = 0f;
                                    // The first gate uses a higher probability band from
                                    // _Math.Linear over the country's Activeness when the player's
                                    // party has lawmakers, and a lower one when it has none.
                                    switch (_Random.Probability(Instance.Party.Lawmakers.Count > 0 ? _Math.Linear(Country.Data.Activeness, 30, 90, 0.7f, 0.85f) : _Math.Linear(Country.Data.Activeness, 30, 90, 0.5f, 0.65f)))
                                    {
                                        case true:
                                            // The budget bucket sets the second gate from 0.7 to
                                            // 1.0, with index 3 and above always passing.
                                            switch (_Math.Switch(Country.Budget, -50, 0, 50))
                                            {
                                                case 0:
                                                    chance = 0.7f;
                                                    break;
                                                case 1:
                                                    chance = 0.8f;
                                                    break;
                                                case 2:
                                                    chance = 0.9f;
                                                    break;
                                                case 3:
                                                default:
                                                    chance = 1f;
                                                    break;
                                            }
                                            switch (_Random.Probability(chance))
                                            {
                                                case true:
                                                    // More available laws make a proposal slightly more
                                                    // likely.
                                                    switch (_Math.Switch(Country.AvailableLaws.Count, 20, 40, 70))
                                                    {
                                                        case 0:
                                                            chance = 0.6f;
                                                            break;
                                                        case 1:
                                                            chance = 0.65f;
                                                            break;
                                                        case 2:
                                                            chance = 0.68f;
                                                            break;
                                                        case 3:
                                                        default:
                                                            chance = 0.7f;
                                                            break;
                                                    }
                                                    switch (_Random.Probability(chance))
                                                    {
                                                        case true:
                                                            int limit = 0;
                                                            // One proposal 90% of the time, two 9% of the time
                                                            // and three 1% of the time. Larger batches also get
                                                            // longer cooldowns.
                                                            switch (_Random.Probability(0.9f))
                                                            {
                                                                case true:
                                                                    limit = 1;
                                                                    trend.Cooldown = _Random.Range(1, 3);
                                                                    break;
                                                                default:
                                                                    switch (_Random.Probability(0.9f))
                                                                    {
                                                                        case true:
                                                                            limit = 2;
                                                                            trend.Cooldown = _Random.Range(1, 4);
                                                                            break;
                                                                        default:
                                                                            limit = 3;
                                                                            trend.Cooldown = _Random.Range(2, 7);
                                                                            break;
                                                                    }
                                                                    break;
                                                            }
                                                            List<_Law> write;
                                                            List<_Law> delete;
                                                            // Half the time only ordinary laws are considered.
                                                            // Otherwise constitutional laws are included as
                                                            // well, minus those already in the constitution that
                                                            // have at most one amendment in the library and so
                                                            // have nothing to change to.
                                                            switch (_Random.Probability(0.5f))
                                                            {
                                                                case true:
                                                                    write = Country.AvailableLawsWrite.FindAll(x => x.Data.Type != _Law._Type.CONSTITUTIONAL);
                                                                    delete = Country.AvailableLawsRemove.FindAll(x => x.Data.Type != _Law._Type.CONSTITUTIONAL);
                                                                    break;
                                                                default:
                                                                    write = Country.AvailableLawsWrite;
                                                                    write.RemoveAll(x => Instance.Country.Constitution.Any(y => y.ID == x.ID) && Lib.Amendments.Count(y => y.Law.ID == x.ID) <= 1);
                                                                    delete = Country.AvailableLawsRemove;
                                                                    break;
                                                            }
                                                            for (int i = 0; i < limit; i++)
                                                            {
                                                                // Each proposal needs a party with at least one
                                                                // lawmaker whose Busy is 0. If none is left, the
                                                                // remaining proposals are dropped.
                                                                _Party p = possibles.Where(x => x.Lawmakers.Count(y => y.Busy == 0) > 0).RandomOrDefault();
                                                                switch (p == null)
                                                                {
                                                                    case true:
                                                                        return;
                                                                }
                                                                List<_Law> candidates = null;
                                                                int change = _Random.Sequence(0.5f, 0.4f, 0.3f, 0.2f, 0.1f, 0.05f);
                                                                _Law._Mode mode;
                                                                // A proposal writes a law 55% of the time and
                                                                // removes one otherwise. In both cases the budget
                                                                // can steer the pick before the fallback filter by
                                                                // the Change value rolled above.
                                                                switch (_Random.Probability(0.55f))
                                                                {
                                                                    case true:
                                                                        mode = _Law._Mode.Write;
                                                                        switch (Country.Budget < 0)
                                                                        {
                                                                            case true:
                                                                                chance = 0.3f;
                                                                                switch (Country.BudgetBalance < 0)
                                                                                {
                                                                                    case true:
                                                                                        chance += 0.15f;
                                                                                        break;
                                                                                }
                                                                                switch (_Random.Probability(chance))
                                                                                {
                                                                                    case true:
                                                                                        candidates = write.FindAll(x => x.budget > 0);
                                                                                        break;
                                                                                }
                                                                                break;
                                                                        }
                                                                        // Budget below 0 and above 200 cannot both hold, so
                                                                        // at most one budget filter applies. A rich country
                                                                        // may favour laws that cost money, and a poor one
                                                                        // laws that earn it.
                                                                        switch (Country.Budget > 200)
                                                                        {
                                                                            case true:
                                                                                chance = 0.3f;
                                                                                switch (Country.BudgetBalance > 0)
                                                                                {
                                                                                    case true:
                                                                                        chance += 0.1f;
                                                                                        break;
                                                                                }
                                                                                switch (_Random.Probability(chance))
                                                                                {
                                                                                    case true:
                                                                                        candidates = write.FindAll(x => x.budget < 0);
                                                                                        break;
                                                                                }
                                                                                break;
                                                                        }
                                                                        // When no budget filter fired, the candidates are
                                                                        // laws whose Change equals the value from
                                                                        // _Random.Sequence.
                                                                        switch (candidates == null)
                                                                        {
                                                                            case true:
                                                                                candidates = write.FindAll(x => (int)x.Data.Change == change);
                                                                                break;
                                                                        }
                                                                        break;
                                                                    default:
                                                                        mode = _Law._Mode.Remove;
                                                                        switch (Country.Budget < 0)
                                                                        {
                                                                            case true:
                                                                                chance = 0.35f;
                                                                                switch (Country.BudgetBalance < 0)
                                                                                {
                                                                                    case true:
                                                                                        chance += 0.1f;
                                                                                        break;
                                                                                }
                                                                                switch (_Random.Probability(chance))
                                                                                {
                                                                                    case true:
                                                                                        candidates = delete.FindAll(x => x.budget < 0);
                                                                                        break;
                                                                                }
                                                                                break;
                                                                        }
                                                                        switch (Country.Budget > 250)
                                                                        {
                                                                            case true:
                                                                                chance = 0.3f;
                                                                                switch (Country.BudgetBalance > 0)
                                                                                {
                                                                                    case true:
                                                                                        chance += 0.1f;
                                                                                        break;
                                                                                }
                                                                                switch (_Random.Probability(chance))
                                                                                {
                                                                                    case true:
                                                                                        candidates = delete.FindAll(x => x.budget > 0);
                                                                                        break;
                                                                                }
                                                                                break;
                                                                        }
                                                                        switch (candidates == null)
                                                                        {
                                                                            case true:
                                                                                candidates = delete.FindAll(x => (int)x.Data.Change == change);
                                                                                break;
                                                                        }
                                                                        break;
                                                                }
                                                                // Returns instead of continuing, so one empty
                                                                // candidate list cancels every proposal still left
                                                                // in this batch.
                                                                switch (candidates.Count == 0)
                                                                {
                                                                    case true:
                                                                        return;
                                                                }
                                                                _Person lawmaker = p.Lawmakers.Where(x => x.Busy == 0).RandomOrDefault();
                                                                _Law law = null;
                                                                // Candidates are reordered by the proposing party's
                                                                // RankLaws, and the pick below favours the front of
                                                                // that order.
                                                                candidates = p.RankLaws(candidates);
                                                                switch (mode)
                                                                {
                                                                    case _Law._Mode.Write:
                                                                        {
                                                                            // chance is reset to 1 each pass, so every candidate
                                                                            // is taken with probability 0.9 and the first
                                                                            // candidate is taken nine times in ten.
                                                                            for (int c = 0; law == null && c < candidates.Count; c++)
                                                                            {
                                                                                chance = 1;
                                                                                switch (_Random.Probability(chance *= 0.9f))
                                                                                {
                                                                                    case true:
                                                                                        law = candidates[c];
                                                                                        law.Lawmaker = lawmaker;
                                                                                        break;
                                                                                }
                                                                            }
                                                                            break;
                                                                        }
                                                                    // The ranked list is reversed, so removals target
                                                                    // the least favoured laws first, and here chance
                                                                    // keeps shrinking: 0.9, 0.81, 0.729 and so on. The
                                                                    // candidates are live law objects from Laws, so
                                                                    // setting Lawmaker changes the country's own law.
                                                                    case _Law._Mode.Remove:
                                                                        {
                                                                            candidates.Reverse();
                                                                            chance = 1;
                                                                            for (int c = 0; law == null && c < candidates.Count; c++)
                                                                            {
                                                                                switch (_Random.Probability(chance *= 0.9f))
                                                                                {
                                                                                    case true:
                                                                                        law = candidates[c];
                                                                                        law.Lawmaker = lawmaker;
                                                                                        break;
                                                                                }
                                                                            }
                                                                            break;
                                                                        }
                                                                }
                                                                // When no candidate was picked, a random one is
                                                                // used. It cannot be null because the list was
                                                                // checked as non-empty, and its Lawmaker is set only
                                                                // for writes.
                                                                switch (law == null)
                                                                {
                                                                    case true:
                                                                        law = candidates.RandomOrDefault();
                                                                        switch (mode != _Law._Mode.Remove)
                                                                        {
                                                                            case true:
                                                                                law.Lawmaker = lawmaker;
                                                                                break;
                                                                        }
                                                                        break;
                                                                }
                                                                _VoteLaw vote = new _VoteLaw(mode, law, lawmaker);
                                                                int week = Instance.Turn;
                                                                // Half of proposals land 2 to 8 weeks ahead, a
                                                                // quarter 1 to 12 weeks ahead and a quarter 3 to 40
                                                                // weeks ahead.
                                                                switch (_Random.Probability(0.5f))
                                                                {
                                                                    case true:
                                                                        week += _Random.Range(2, 8);
                                                                        break;
                                                                    default:
                                                                        switch (_Random.Probability(0.5f))
                                                                        {
                                                                            case true:
                                                                                week += _Random.Range(1, 12);
                                                                                break;
                                                                            default:
                                                                                week += _Random.Range(3, 40);
                                                                                break;
                                                                        }
                                                                        break;
                                                                }
                                                                // A vote is kept only if its week is no later than
                                                                // Instance.Year × 52 and the calendar accepts it.
                                                                // Only then is the lawmaker marked busy, with 2 for
                                                                // writes and 3 for removals.
                                                                switch (week <= Instance.Year * 52 && Country.Calendar.Add(vote, week, _Calendar.Mode.Shift))
                                                                {
                                                                    case true:
                                                                        switch (mode)
                                                                        {
                                                                            case _Law._Mode.Write:
                                                                            case _Law._Mode.Change:
                                                                                lawmaker.Busy = 2;
                                                                                break;
                                                                            case _Law._Mode.Remove:
                                                                                lawmaker.Busy = 3;
                                                                                break;
                                                                        }
                                                                        break;
                                                                }
                                                            }
                                                            break;
                                                    }
                                                    break;
                                            }
                                            break;
                                    }
                                    break;
                                }
                        }
                        break;
                }
            }
            /// <summary>
            /// Lets a small competitor start a party event. Nothing happens while law 49 is active,
            /// and the outer gates pass only 1% of the time. The cooldown changes only when a
            /// coup-style or revolution-style roll fails or the event is placed in the calendar.
            /// </summary>
            private void set_parties_events(_Trend trend)
            {
                switch (Country.LawsActive.Any(x => x.ID == 49))
                {
                    case true:
                        return;
                }
                // Mode 0 sets a short retry of 2 to 10 weeks. Mode 1 sets 30 to 150 weeks 70% of
                // the time and 10 to 60 otherwise.
                Action<int> CoolDown = delegate (int mode)
                {
                    switch (mode)
                    {
                        case 0:
                            trend.Cooldown = _Random.Range(2, 10);
                            break;
                        case 1:
                            switch (_Random.Probability(0.7f))
                            {
                                case true:
                                    trend.Cooldown = _Random.Range(30, 150);
                                    break;
                                default:
                                    trend.Cooldown = _Random.Range(10, 60);
                                    break;
                            }
                            break;
                    }
                };
                switch (_Random.Probability(0.1f))
                {
                    case true:
                        try
                        {
                            switch (_Random.Probability(0.1f))
                            {
                                case true:
                                    // Only competitors with 15 voters or fewer qualify, and there
                                    // must be at least two of them.
                                    List<_Party> possibles = Instance.Party.Competitors;
                                    possibles = possibles.FindAll(x => x.Voters <= 15);
                                    switch (possibles.Count > 1)
                                    {
                                        case true:
                                            {
                                                List<_EventData> events = Country.AvailableEventsParty;
                                                switch (events.Count > 0)
                                                {
                                                    case true:
                                                        {
                                                            _Event e = new _Event(events.Random());
                                                            // The event's subject is a random member of a random
                                                            // qualifying party.
                                                            e.personID = possibles.Random().Members.Random().ID;
                                                            e.Settings = new _ElementSettings();
                                                            float chance = 0f;
                                                            switch (e.ID)
                                                            {
                                                                // Event 9 can only happen while the player's party
                                                                // has a president, because otherwise chance stays 0.
                                                                // The roll is ChanceCoup × chance, so ChanceCoup 10
                                                                // × 0.005 gives 0.05. On success the event lasts one
                                                                // turn and stores ChanceCoup plus a random bonus as
                                                                // its success percentage.
                                                                case 9:
                                                                    switch (Instance.Party.President != null)
                                                                    {
                                                                        case true:
                                                                            chance = 0.005f;
                                                                            switch (Instance.Party.President.ID == Instance.Party.ID)
                                                                            {
                                                                                case true:
                                                                                    chance += _Math.Linear(Instance.Party.Voters, 20f, 100f, 0.001f, 0.01f);
                                                                                    break;
                                                                            }
                                                                            break;
                                                                    }
                                                                    switch (_Random.Probability(Instance.Country.ChanceCoup * chance))
                                                                    {
                                                                        case true:
                                                                            e.Turns = 1;
                                                                            e.Settings.Value = Instance.Country.ChanceCoup + _Random.Range(0, 10);
                                                                            break;
                                                                        default:
                                                                            CoolDown(0);
                                                                            return;
                                                                    }
                                                                    break;
                                                                // Event 20 starts from a chance of 0 and gains a
                                                                // term only under the condition checked below. When
                                                                // it passes, the event lasts 10 to 30 turns and
                                                                // stores ChanceRevolution plus a random bonus for
                                                                // the end-of-event roll.
                                                                case 20:
                                                                    switch (Instance.Party.President != null && Instance.Party.President.ID == Instance.Party.ID)
                                                                    {
                                                                        case true:
                                                                            chance += _Math.Linear(Instance.Party.Voters, 20f, 100f, 0.001f, 0.01f);
                                                                            break;
                                                                    }
                                                                    switch (_Random.Probability(Instance.Country.ChanceRevolution * chance))
                                                                    {
                                                                        case true:
                                                                            e.Turns = _Random.Range(10, 30);
                                                                            e.Settings.Value = Instance.Country.ChanceRevolution + _Random.Range(0, 10);
                                                                            break;
                                                                        default:
                                                                            CoolDown(0);
                                                                            return;
                                                                    }
                                                                    break;
                                                                default:
                                                                    e.Turns = _Random.Range(2, 7);
                                                                    break;
                                                            }
                                                            // Other party events last 2 to 7 turns. TurnsLeft
                                                            // starts at the full duration for every type.
                                                            e.TurnsLeft = e.Turns;
                                                            switch (Country.Calendar.Add(e, Instance.Turn, _Calendar.Mode.Eventually))
                                                            {
                                                                case true:
                                                                    CoolDown(1);
                                                                    break;
                                                            }
                                                            break;
                                                        }
                                                }
                                                break;
                                            }
                                    }
                                    break;
                            }
                        }
                        catch (Exception e)
                        {
                            Log.ERROR(22, e);
                        }
                        break;
                }
            }
            /// <summary>
            /// Picks two ideology IDs at random, possibly the same one twice. All media are reset
            /// to no ideology and one random media outlet takes the first pick. The next pick comes
            /// 15 to 45 weeks later.
            /// </summary>
            private void set_ideologies(_Trend trend)
            {
                Ideologies = new List<int>();
                for (int i = 0; i < 2; i++)
                    Ideologies.Add(Country.Ideologies.Random().ID);
                foreach (_Media m in Country.Media)
                    m.Ideology = 0;
                Country.Media.Random().Ideology = Ideologies[0];
                trend.Cooldown = _Random.Range(15, 45);
            }
            /// <summary>
            /// Flips a coin once per eligible voter and stores the share of flips that came out as
            /// man, plus a random president age of 30 to 60. Example: 200 voters and 104 man flips
            /// give 52, so presidentSex is Man. With no eligible voters the share is NaN, and
            /// presidentSex then gives Woman.
            /// </summary>
            private void set_president(_Trend trend)
            {
                float voters = Country.SuffrageCitizens.Count;
                float man = 0f, woman = 0f;
                for (int i = 0; i < voters; i++)
                {
                    switch (_Random.Bool())
                    {
                        case true:
                            man++;
                            break;
                        default:
                            woman++;
                            break;
                    }
                }
                presidentMan = man / voters * 100;
                presidentAge = _Random.Range(30, 60);
                trend.Cooldown = 100;
            }
            /// <summary>
            /// Runs only while law 71 is in the constitution, active or pending. Half the time
            /// organisation 1 proposes writing a law it does not dislike, and otherwise removing a
            /// law it does not like. A new _Law is built from the chosen law's data, so the
            /// country's own law objects are not changed.
            /// </summary>
            private void set_europeanUnion(_Trend trend)
            {
                switch (Country.Constitution.Any(x => x.ID == 71))
                {
                    case true:
                        {
                            _Organisation organisation = Instance.World.Organizations.Find(x => x.ID == 1);
                            switch (_Random.Probability(0.5f))
                            {
                                case true:
                                    {
                                        List<_Law> laws = Country.AvailableLawsWrite.Where(x => !organisation.Dislike.Any(y => y == x.ID)).ToList();
                                        switch (laws.Count > 0)
                                        {
                                            case true:
                                                {
                                                    _Law._Mode mode = _Law._Mode.Write;
                                                    _Law law = laws.Random();
                                                    law = new _Law(law.Data);
                                                    law.Lawmaker = organisation.Persons.Random();
                                                    _VoteLaw vote = new _VoteLaw(mode, law, law.Lawmaker);
                                                    // The vote week falls from week 15 or the current
                                                    // turn, whichever is later, up to Instance.Year ×
                                                    // 52. The cooldown is set only when a law was found,
                                                    // so an empty list retries next week.
                                                    int time = _Random.Range(Mathf.Max(15, Instance.Turn), Instance.Year * 52);
                                                    Country.Calendar.Add(vote, time, _Calendar.Mode.Shift);
                                                    trend.Cooldown = _Random.Range(70, 120);
                                                    break;
                                                }
                                        }
                                        break;
                                    }
                                default:
                                    {
                                        _Law._Mode mode = _Law._Mode.Remove;
                                        List<_Law> laws = Country.AvailableLawsRemove.Where(x => !organisation.Like.Any(y => y == x.ID)).ToList();
                                        switch (laws.Count > 0)
                                        {
                                            case true:
                                                {
                                                    mode = _Law._Mode.Remove;
                                                    _Law law = laws.RandomOrDefault();
                                                    law = new _Law(law.Data);
                                                    law.Lawmaker = organisation.Persons.Random();
                                                    _VoteLaw vote = new _VoteLaw(mode, law, law.Lawmaker);
                                                    int time = _Random.Range(Mathf.Max(15, Instance.Turn), Instance.Year * 52);
                                                    Country.Calendar.Add(vote, time, _Calendar.Mode.Shift);
                                                    trend.Cooldown = _Random.Range(70, 120);
                                                    break;
                                                }
                                        }
                                        break;
                                    }
                            }
                            break;
                        }
                }
            }
            /// <summary>
            /// Shows budget message 5 every 30 weeks while the budget is below -50. Otherwise the
            /// cooldown is left as it is and the check runs again at the next firing.
            /// </summary>
            private void set_messageBudget(_Trend trend)
            {
                switch (Country.Budget < -50)
                {
                    case true:
                        _Message.Add(5);
                        trend.Cooldown = 30;
                        break;
                }
            }
            /// <summary>
            /// While the player's party has less than 75 money, each firing has a 2% chance of
            /// granting 30, 40 or 50 money with a message.
            /// </summary>
            private void set_unknownSupporter(_Trend trend)
            {
                switch (Instance.Party.Money < 75 && _Random.Probability(0.02f))
                {
                    case true:
                        int money = _Random.Choice(30, 40, 50);
                        Instance.Party.AddMoney(money);
                        _Message.Add(6, money);
                        trend.Cooldown = _Random.Range(30, 70);
                        break;
                }
            }
            /// <summary>
            /// While fewer than 10 parties are active, adds at most one catalogue party of this
            /// country that has started by the calendar year and is not yet present. It then queues
            /// voter gains for that party. The cooldown of 20 to 100 weeks is set whether or not a
            /// party was added.
            /// </summary>
            private void set_parties_new(_Trend trend)
            {
                switch (Country.PartiesActive.Count < 10)
                {
                    case true:
                        {
                            List<_Party> possibles = Politics.Parties.All.Where(x => x.countryID == Country.ID).Where(x => Country.Calendar.Year.Date >= x.Time.startYear).ToList();
                            List<_Party> create = new List<_Party>();
                            // Take runs before OrderBy, so only the first five eligible parties in
                            // catalogue order are considered, and they are then tried in ID order.
                            foreach (_Party p in possibles.Take(5).OrderBy(x => x.ID))
                            {
                                if (!Country.Parties.Any(x => x.ID == p.ID) && _Random.Probability(1f))
                                {
                                    create.Add(p.DeepCloneSerialization());
                                    break;
                                }
                            }
                            foreach (_Party p in create)
                            {
                                Country.AddParty(p);
                                _Message.Add(11, p.ID);
                                p.AddVotersQueue(0.7f, _Math.Values(_Random.Range(0.1f, 0.3f), _Random.Range(10, 50)));
                            }
                            break;
                        }
                }
                trend.Cooldown = _Random.Range(20, 100);
            }
            /// <summary>
            /// A 30% chance to add mission 6. The next cooldown comes from two _Math.Linear values
            /// over Corruption between 20 and 80, a lower bound from 25 to 80 and an upper bound
            /// from 50 to 300. A miss leaves the cooldown as it is.
            /// </summary>
            private void set_mission_new(_Trend trend)
            {
                switch (_Random.Probability(0.3f))
                {
                    case true:
                        _Mission.Add(6, true);
                        int min = _Math.RoundUp(_Math.Linear(Country.Corruption, 20, 80, 25, 80, true));
                        int max = _Math.RoundUp(_Math.Linear(Country.Corruption, 20, 80, 50, 300, true));
                        trend.Cooldown = _Random.Range(min, max);
                        break;
                }
            }
            /// <summary>
            /// Replaces the poll's law picks with at most one writable non-tax law whose Person[0]
            /// is not negative and one removable law whose Person[0] is not positive.
            /// </summary>
            private void set_poll_laws(_Trend trend)
            {
                this.lawsApprove.Clear();
                switch (Country.AvailableLawsWrite.Where(x => x.Data.Type != _Law._Type.TAX && x.Data.Person[0] >= 0).Count() > 0)
                {
                    case true:
                        this.lawsApprove.Add(Country.AvailableLawsWrite.Where(x => x.Data.Type != _Law._Type.TAX && x.Data.Person[0] >= 0).RandomOrDefault().ID);
                        break;
                }
                this.lawsRemove.Clear();
                switch (Country.AvailableLawsRemove.Where(x => x.Data.Person[0] <= 0).Count() > 0)
                {
                    case true:
                        this.lawsRemove.Add(Country.AvailableLawsRemove.Where(x => x.Data.Person[0] <= 0).RandomOrDefault().ID);
                        break;
                }
            }
            /// <summary>
            /// Runs only while law 81 is held, active or pending, and then only 20% of the time.
            /// Amendment 33 on law 81 allows both writes and removals on a coin flip, and otherwise
            /// only removals are made. The chosen law is rebuilt as a new _Law, given a lawmaker
            /// from organisation 2 and put to a referendum.
            /// </summary>
            private void set_citizens_laws(_Trend trend)
            {
                switch (Instance.Country.Laws.Any(x => x.ID == 81))
                {
                    case true:
                        switch (_Random.Probability(0.2f))
                        {
                            case true:
                                _Law law;
                                _Law._Mode mode = _Law._Mode.Remove;
                                switch (Country.CheckAmendment(81))
                                {
                                    case 33:
                                        mode = _Random.Probability(0.5f) ? _Law._Mode.Write : _Law._Mode.Remove;
                                        break;
                                    case 34:
                                        break;
                                }
                                switch (mode)
                                {
                                    case _Law._Mode.Write:
                                        switch (Country.AvailableLawsWrite.Count > 0)
                                        {
                                            case true:
                                                mode = _Law._Mode.Write;
                                                law = Country.AvailableLawsWrite.Random();
                                                break;
                                            default:
                                                return;
                                        }
                                        break;
                                    case _Law._Mode.Remove:
                                        switch (Country.AvailableLawsRemove.Count > 0)
                                        {
                                            case true:
                                                mode = _Law._Mode.Remove;
                                                law = Country.AvailableLawsRemove.Random();
                                                break;
                                            default:
                                                return;
                                        }
                                        break;
                                    default:
                                        return;
                                }
                                law = new _Law(law.Data);
                                law.Lawmaker = Instance.World.Organizations.Find(x => x.ID == 2).Persons.Random();
                                _Referendum referendum = new _Referendum(mode, law, law.Lawmaker);
                                // The referendum week falls from week 15 or the current turn,
                                // whichever is later, up to Instance.Year × 52, followed by a
                                // cooldown of 25 to 100 weeks.
                                int time = _Random.Range(Mathf.Max(15, Instance.Turn), Instance.Year * 52);
                                Country.Calendar.Add(referendum, time, _Calendar.Mode.Shift);
                                trend.Cooldown = _Random.Range(25, 100);
                                break;
                        }
                        break;
                }
            }
            /// <summary>
            /// Half the time a random competitor of the player's party gets queued voter gains. The
            /// next firing is 10 to 140 weeks away either way.
            /// </summary>
            private void set_parties_voters(_Trend trend)
            {
                switch (_Random.Probability(0.5f))
                {
                    case true:
                        Instance.Party.Competitors.RandomOrDefault().AddVotersQueue(0.5f, _Math.Values(_Random.Range(0.1f, 0.3f), _Random.Range(3, 15)));
                        break;
                }
                trend.Cooldown = _Random.Range(10, 140);
            }
            /// <summary>
            /// Every media outlet gets a new popularity between 0.7 and 1.3, once every 52 weeks.
            /// </summary>
            private void set_media(_Trend trend)
            {
                foreach (_Media m in Country.Media)
                {
                    m.Popularity = _Random.Range(0.7f, 1.3f);
                }
                trend.Cooldown = 52;
            }
        }
    }
}
