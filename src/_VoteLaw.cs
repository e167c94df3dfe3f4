/*
 * Runs a parliamentary vote on writing or removing a law sponsored by one person. vote_initialize
 * creates four option buckets; vote_relations records each party's choice, and vote_lawmaker
 * places each lawmaker in one bucket, sometimes off the party line. The routine methods then
 * replay those buckets on screen. vote_results weighs bucket 1 against bucket 0 to settle the
 * outcome, adjusts the sponsor's standing, applies the law change and starts a cooldown for the
 * law. Withdraw and Veto end the vote early, and Price computes a law's money cost for a given
 * person and turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using UnityEngine;
using static Politics._Parliament;

namespace Politics
{
    [Serializable]
    public class _VoteLaw : _Vote
    {
        /// <summary>
        /// Whether a passing vote adds Law to the country or removes it; the constructor also picks
        /// the vote icon from it.
        /// </summary>
        internal _Law._Mode Mode;
        internal _Law Law;
        /// <summary>
        /// The sponsor: they are freed from Busy when the vote ends, and their party gains or loses
        /// from the result.
        /// </summary>
        internal _Person Person;
        /// <summary>
        /// One bucket per vote option, where the list index equals the bucket's Mode, so
        /// Data[choice] is valid for choices 0 to 3. It is rebuilt by vote_initialize and emptied
        /// by Veto.
        /// </summary>
        internal List<_Data> Data;
        internal int CostWithdraw
        {
            // The fee falls by 6 per week since the vote's Week, from 60 down to a floor of 15,
            // and the law's budget cost is added. For example, 3 weeks gives 60 - 18 = 42, while 8
            // weeks gives 60 - 48 = 12, which is raised to 15.
            get => Mathf.Max(15, 60 - _Week.Distance(Instance.Country.Calendar.Week, Week) * 6) + Lib.Laws[Law.ID].BudgetCost;
        }
        internal int CostVeto
        {
            get => 20;
        }

        public _VoteLaw(_Law._Mode mode, _Law law, _Person person)
        {
            Mode = mode;
            Law = law;
            Person = person;
            switch (Mode)
            {
                case _Law._Mode.Write:
                    Icon = new _Icon(8, 2);
                    break;
                case _Law._Mode.Remove:
                    Icon = new _Icon(8, 3);
                    break;
            }
        }

        internal override void OnWeek()
        {
        }

        /// <summary>
        /// Starts from the law's MoneyCost and shrinks it by 2% per turn away from the current
        /// turn. In non-sandbox games, a positive country budget or party money then adds to the
        /// factor, and each point of experience cuts it by another 5%. Example: cost 100, 2 turns
        /// away, budget 100, no money, experience 2 gives (0.9604 + 0.02) × 0.9025 ≈ 0.885, so
        /// about 88. The result is never below 5.
        /// </summary>
        internal static int Price(_Law law, _Person person, int turn)
        {
            int distance = Mathf.Abs(turn - Instance.Turn);
            int cost = law.Data.MoneyCost; float factor = 1;
            if (distance > 0)
            {
                factor *= (float)Math.Pow(0.98f, distance);
            }
            if (!Instance.Data.sandbox)
            {
                // Every 50 of budget adds one percent to the factor, and every 100 of party money
                // below adds one more; the experience discount is applied after these additions.
                if (Instance.Country.Budget > 0)
                {
                    factor += 0.01f * (Instance.Country.Budget / 50);
                }
                if (Instance.Party.Money > 0)
                {
                    factor += 0.01f * (Instance.Party.Money / 100);
                }
            }
            factor *= (float)Math.Pow(0.95f, person.Experience.Value);
            return Math.Max(_Math.Round(cost * factor), 5);
        }

        /// <summary>
        /// Id 2 prepares the vote. If the player's party has no lawmakers, it calls vote_begin(2)
        /// straight away and returns. Id 4 only redraws the seat colours.
        /// </summary>
        internal override void Open(int id)
        {
            switch (id)
            {
                case 2:
                    {
                        vote_prepare();
                        if (Instance.Party.Lawmakers.Count == 0)
                        {
                            vote_begin(2);
                            return;
                        }
                    }
                    break;
                case 4:
                    {
                        DisplayAll();
                    }
                    break;
            }
        }

        protected override bool vote_prepare()
        {
            // Clearing Busy and refreshing lets the sponsor appear free while the vote runs.
            Person.Busy = 0;
            Person.Refresh();
            return true;
        }

        protected override void vote_initialize()
        {
            Data = new List<_Data>();
            Data.Add(new _Data(0));
            Data.Add(new _Data(1));
            Data.Add(new _Data(2));
            Data.Add(new _Data(3));
            // One display counter per bucket, indexed by Mode, which vote_routine_lawmaker
            // increments.
            displayValues.AddRange(new float[4] { 0, 0, 0, 0 });
        }

        protected override int vote_partyAI(_Party p)
        {
            return p.AI.VoteLaw(this);
        }

        protected override void vote_relations(_Party p, int choice)
        {
            // Records the party in its chosen bucket. vote_results later looks here to see how the
            // player's party voted.
            Data[choice].Parties.Add(p.ID);

            if (p == Instance.Party)
            {
                // The player's party shifts voters along the law's ideologies whatever it chose.
                Instance.Party.ChangeVoters(_Random.Range(0.1f, 0.2f), Law.Data.Ideologies.ToList());
            }

            // Only another party's vote changes relations with the sponsor's party. Choice 0
            // lowers them by 1, choice 1 raises them by 1, and choices 2 and 3 have an even chance
            // of lowering them.
            if (Person.Party != null && Person.Party != p)
            {
                switch (choice)
                {
                    case 0:
                        Instance.Country.RelationsParties.Set(p, Person.Party, -1); break;
                    case 1:
                        Instance.Country.RelationsParties.Set(p, Person.Party, 1); break;
                    case 2:
                    case 3:
                        if (_Random.Probability(0.5f))
                        {
                            Instance.Country.RelationsParties.Set(p, Person.Party, -1);
                        }
                        break;
                }
            }
        }

        protected override void vote_lawmaker(_Person p, List<List<int>> partyChoices)
        {
            // partyChoices holds [partyID, choice] pairs, so [1] is the choice of the lawmaker's
            // own party.
            var choice = partyChoices.Find(x => x[0] == p.Party.ID)[1];

            // A pending nextVotePartyID makes the lawmaker follow that party's choice instead, if
            // that party voted. The ID is reset to 0 either way, so the override lasts for one
            // vote only.
            if (p.nextVotePartyID != 0)
            {
                if (partyChoices.Any(x => x[0] == p.nextVotePartyID))
                {
                    choice = partyChoices.Find(x => x[0] == p.nextVotePartyID)[1];
                }

                p.nextVotePartyID = 0;
            }

            switch (choice)
            {
                case 0:
                case 1:
                case 2:
                    // The law's lawmaker and party leaders always vote with the party choice.
                    if (p == Law.Lawmaker || p.Leader)
                    {
                        break;
                    }
                    var loyaltyChance = 0f;

                    // Lower loyalty means a higher chance to defect: 15% at loyalty 0 and 2% at
                    // loyalty 4. Loyalty 5, or any other value, leaves the chance at 0.
                    switch (p.Loyalty.Value)
                    {
                        case 0:
                            loyaltyChance = 0.15f;
                            break;
                        case 1:
                            loyaltyChance = 0.1f;
                            break;
                        case 2:
                            loyaltyChance = 0.07f;
                            break;
                        case 3:
                            loyaltyChance = 0.05f;
                            break;
                        case 4:
                            loyaltyChance = 0.02f;
                            break;
                        case 5:
                            break;
                    }

                    if (_Random.Probability(loyaltyChance))
                    {
                        // A defector moves to one of the other two options, picked at random.
                        switch (choice)
                        {
                            case 0:
                                choice = _Random.Choice(new int[] { 1, 2 });
                                break;
                            case 1:
                                choice = _Random.Choice(new int[] { 0, 2 });
                                break;
                            case 2:
                                choice = _Random.Choice(new int[] { 0, 1 });
                                break;
                        }
                    }
                    break;
                case 3:
                default:
                    // Choice 3, or any unknown choice, is replaced with a random option.
                    choice = _Random.Range(0, 2);
                    break;
            }

            // Each lawmaker is added to exactly one bucket. vote_routine_lawmaker depends on this
            // when it looks the lawmaker up.
            Data[choice].Lawmakers.Add(p.ID);
        }

        protected override void vote_citizens()
        {
        }

        protected override void vote_routine_prepare()
        {
            routine_data = vote_routine_lawmakers();
        }

        protected override void vote_routine_lawmaker(_Person p)
        {
            // Finds the bucket that vote_lawmaker put this lawmaker in, colours the seat, and
            // counts the vote in displayValues.
            var choice = Data.Find(x => x.Lawmakers.Any(y => y == p.ID)).Mode;
            Display(p, choice);
            displayValues[choice] += 1;
        }

        protected override void vote_routine_citizen(float time)
        {
        }

        protected override int vote_routine_value()
        {
            return 0;
        }

        protected override void vote_results()
        {
            // Only bucket 1 (for) and bucket 0 (against) are counted; lawmakers in buckets 2 and 3
            // do not affect the outcome.
            var result = false;
            var difference = 0;

            switch (Law.Data.Type)
            {
                case _Law._Type.SERVICE:
                case _Law._Type.TAX:

                    // Service and tax laws need a simple majority of for over against, so a tie
                    // fails.
                    if (Data[1].Lawmakers.Count > Data[0].Lawmakers.Count)
                    {
                        result = true;
                    }
                    difference = Mathf.Abs(Data[0].Lawmakers.Count - Data[1].Lawmakers.Count);
                    break;
                case _Law._Type.CONSTITUTIONAL:

                    var percentage = 0.51f;
                    // The constitutional threshold defaults to 51% of the for and against votes;
                    // some results of CheckAmendment(61) raise it.
                    switch (Instance.Country.CheckAmendment(61))
                    {
                        case 11:
                            percentage = 0.6f;
                            break;
                        case 12:
                            percentage = 0.66667f;
                            break;
                        case 13:
                            percentage = 0.75f;
                            break;
                        case 52:
                            percentage = 0.8f;
                            break;
                    }
                    // Example: 60 for and 40 against at 0.51 needs RoundUp(51) = 51, so the law
                    // passes. At 0.66667 it needs 67, so it fails.
                    var needed = _Math.RoundUp((Data[0].Lawmakers.Count + Data[1].Lawmakers.Count) * percentage);

                    // Requiring at least one vote for stops a vote with nobody for or against from
                    // passing with a need of 0.
                    if (Data[1].Lawmakers.Count > 0 && Data[1].Lawmakers.Count >= needed)
                    {
                        result = true;
                    }
                    difference = Mathf.Abs(Data[0].Lawmakers.Count - Data[1].Lawmakers.Count);

                    break;
            }

            _Mission.OnVoteLaw(this, result);

            if (result)
            {
                if (Person.Party != null)
                {
                    // The sponsor is rewarded according to the margin between for and against,
                    // compared with 20% and 40% of those present. In case 2, if the player's party
                    // voted against the law, it has a 25% chance to lose voters.
                    switch (_Math.Switch(difference, Present.Count * 0.2f, Present.Count * 0.4f))
                    {
                        case 0:
                            Person.Popularity.AddPoints(1); break;
                        case 1:
                            Person.Popularity.AddPoints(2); break;
                        case 2:
                            Person.Popularity.AddPoints(_Random.Range(2, 4));
                            if (Data.Any(x => x.Parties.Any(y => y == Instance.Party.ID)))
                            {
                                if (Data.Find(x => x.Parties.Any(y => y == Instance.Party.ID)).Mode == 0)
                                {
                                    if (_Random.Probability(0.25f))
                                    {
                                        Instance.Party.RemoveVoters(_Random.Range(0.05f, 0.15f));                     
                                    }
                                }
                            }
                            break;
                    }

                    // Experience grows by the law's Turn value, or by half of it when the vote
                    // fails.
                    Person.Experience.AddPoints(Law.Data.Turn);

                    // Voter changes for the sponsor's party follow the law's rating for the
                    // country's top-ranked ideology. A second pass on the same rating applies a
                    // further loss when it is negative, and a third pass uses the world's main
                    // ideology.
                    switch (Law.Data.Ideologies.First(x => x.ID == Instance.Country.RankIdeologies[0].ID).Number)
                    {
                        case 3:
                            Person.Party.AddVoters(_Random.Range(0.3f, 1)); break;
                        case 2:
                            Person.Party.AddVoters(_Random.Range(0, 0.8f)); break;
                        case 1:
                            Person.Party.AddVoters(_Random.Range(0, 0.5f)); break;
                        case -1:
                            Person.Party.RemoveVoters(_Random.Range(0, 0.5f)); break;
                        case -2:
                            Person.Party.RemoveVoters(_Random.Range(0f, 1f)); break;
                        case -3:
                            Person.Party.RemoveVoters(_Random.Range(0.5f, 1.5f)); break;
                    }

                    switch (Law.Data.Ideologies.First(x => x.ID == Instance.Country.RankIdeologies[0].ID).Number)
                    {
                        case -1:
                            Person.Party.RemoveVoters(_Random.Range(0, 0.5f)); break;
                        case -2:
                            Person.Party.RemoveVoters(_Random.Range(0f, 1f)); break;
                        case -3:
                            Person.Party.RemoveVoters(_Random.Range(0.5f, 1)); break;
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                            break;
                    }

                    switch (Law.Data.Ideologies.First(x => x.ID == Instance.World.mainIdeologyID).Number)
                    {
                        case 3:
                            Person.Party.AddVoters(_Random.Range(0, 0.8f)); break;
                        case 2:
                            Person.Party.AddVoters(_Random.Range(0, 0.4f)); break;
                        case -2:
                            Person.Party.RemoveVoters(_Random.Range(0, 0.4f)); break;
                        case -3:
                            Person.Party.RemoveVoters(_Random.Range(0, 0.8f)); break;
                    }

                    // A law listed in the approve or remove trend lists gives a bonus once, then
                    // all its entries are removed so the bonus does not repeat.
                    if (Instance.Country.Trends.lawsApprove.Any(x => x == Law.ID))
                    {
                        Person.Party.AddVoters(_Random.Range(0.5f, 1.5f));
                        Instance.Country.Trends.lawsApprove.RemoveAll(x => x == Law.ID);
                    }
                    if (Instance.Country.Trends.lawsRemove.Any(x => x == Law.ID))
                    {
                        Person.Party.AddVoters(_Random.Range(0.5f, 1.5f));
                        Instance.Country.Trends.lawsRemove.RemoveAll(x => x == Law.ID);
                    }
                }

                // The law is stamped with the current turn before Country adds or removes it,
                // depending on Mode.
                Law.TurnApproved = Instance.Turn;

                switch (Mode)
                {
                    case _Law._Mode.Write:
                        Instance.Country.AddLaw(Law);
                        break;
                    case _Law._Mode.Remove:
                        Instance.Country.RemoveLaw(Law);
                        break;
                }

                Mark = new _Icon(17, 2);
            }
            else
            {
                if (Person.Party != null)
                {
                    // After a failure, the sponsor's party loses voters, with larger ranges in the
                    // higher cases. Its law ratings for the party's own top ideology and for the
                    // world's main ideology can then take back or give voters.
                    switch (_Math.Switch(difference, Present.Count * 0.2f, Present.Count * 0.4f))
                    {
                        case 0:
                            Person.Party.RemoveVoters(_Random.Range(0.05f, 0.15f)); break;
                        case 1:
                            Person.Party.RemoveVoters(_Random.Range(0.1f, 0.2f)); break;
                        case 2:
                            Person.Party.RemoveVoters(_Random.Range(0.15f, 0.3f)); break;
                    }

                    Person.Experience.AddPoints((int)(Law.Data.Turn * .5f));

                    switch (Law.Data.Ideologies.First(x => x.ID == Person.Party.RankIdeologies[0].ID).Number)
                    {
                        case 3:
                            Person.Party.RemoveVoters(_Random.Range(0, 0.2f)); break;
                        case 2:
                            Person.Party.RemoveVoters(_Random.Range(0, 0.4f)); break;
                        case -2:
                            Person.Party.AddVoters(_Random.Range(0, 0.2f)); break;
                        case -3:
                            Person.Party.AddVoters(_Random.Range(0, 0.4f)); break;
                    }

                    switch (Law.Data.Ideologies.First(x => x.ID == Instance.World.mainIdeologyID).Number)
                    {
                        case 3:
                            Person.Party.RemoveVoters(_Random.Range(0, 0.2f)); break;
                        case 2:
                            Person.Party.RemoveVoters(_Random.Range(0, 0.4f)); break;
                        case -2:
                            Person.Party.AddVoters(_Random.Range(0, 0.2f)); break;
                        case -3:
                            Person.Party.AddVoters(_Random.Range(0, 0.4f)); break;
                    }
                }

                Mark = new _Icon(17, 3);
            }

            // The cooldown is 30 for service and tax laws and 52 for constitutional ones. It is
            // stored with the law ID as a pair, whether the vote passed or failed.
            var cooldown = 0;

            switch (Law.Data.Type)
            {
                case _Law._Type.SERVICE:
                case _Law._Type.TAX:
                    cooldown = 30;
                    break;
                case _Law._Type.CONSTITUTIONAL:
                    cooldown = 52;
                    break;
            }

            Instance.Country.VotesCooldown.Add(new List<int> { Law.ID, cooldown });
        }

        /// <summary>
        /// Colours the seat red for 0, green for 1 and yellow for 2, and returns that colour. For
        /// any other mode it returns white without recolouring the seat.
        /// </summary>
        internal Color Display(_Person p, int mode)
        {
            switch (mode)
            {
                case 0:

                    p.Display(Color.red);
                    return Color.red;
                case 1:

                    p.Display(Color.green);
                    return Color.green;
                case 2:

                    p.Display(Color.yellow);
                    return Color.yellow;
                default:
                    return Color.white;
            }
        }

        /// <summary>
        /// Repaints every plenary lawmaker found in any bucket. After Veto empties Data, no seat is
        /// repainted.
        /// </summary>
        internal override void DisplayAll()
        {
            foreach (var bucket in Data)
            {
                foreach (var p in Instance.Country.Parliament.Plenary.Lawmakers)
                {
                    if (bucket.Lawmakers.Any(x => x == p.ID))
                    {
                        Display(p, bucket.Mode);
                    }
                }
            }
        }

        /// <summary>
        /// Withdrawing adds 1 to 3 corruption, worsens relations between the player's party and the
        /// sponsor's party, and takes CostWithdraw from the player's party through RemoveBlack. It
        /// then frees the sponsor and refreshes the parliament panel.
        /// </summary>
        internal void Withdraw()
        {
            Instance.Country.AddCorruption(_Random.Range(1, 3));
            Instance.Country.RelationsParties.Set(Instance.Party, Person.Party, _Random.Range(-2, -1));

            Instance.Party.RemoveBlack(CostWithdraw);

            Person.Busy = 0;
            Instance.Country.Parliament.RefreshPanel();
        }

        /// <summary>
        /// Vetoing discards all the recorded votes and marks the vote checked with the same mark as
        /// a failed vote. It then frees the sponsor and refreshes the calendar and the turn.
        /// </summary>
        internal void Veto()
        {
            Data = new List<_Data>();
            Checked = true;
            Mark = new _Icon(17, 3);

            Person.Busy = 0;
            Person.Refresh();
            Instance.Game.Calendar.Simple.Refresh(Instance.Week);
            Instance.Game.RefreshTurn();
        }

        [OnDeserializing]
        private void SetCountryRegionDefault(StreamingContext sc)
        {

        }

        /// <summary>
        /// One option bucket, holding the IDs of the lawmakers and parties that chose it.
        /// </summary>
        [Serializable]
        public class _Data
        {
            internal int Mode;
            internal List<int> Lawmakers;
            internal List<int> Parties;
            public _Data(int mode)
            {
                Mode = mode;
                Lawmakers = new List<int>();
                Parties = new List<int>();
            }

        }
    }
}
