/*
 * Runs a presidential vote among party candidates. Open(2) gathers candidates once and starts the
 * vote, and vote_initialize builds one _Data per candidate at the same index as in Candidates and
 * displayValues. Votes come either from vote_lawmaker or from vote_citizens, and vote_results
 * installs the winner. The result of amendment 65 picks the mode: 28 admits one candidate from
 * every party, 16 and 28 count citizen votes up front and animate them, and any other result lets
 * lawmakers decide.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Politics
{
	[Serializable] public class _VotePerson : _Vote
	{
		internal List<_Person> Candidates;
		internal List<_Data> Data;

		internal _VotePerson()
		{
			Candidates = new List<_Person>();
			Icon = new _Icon(16, 3);
		}
		public enum _Label { President, Minister }

		/// <summary>
		/// Base price 10 adjusted by how far the given turn lies from the current one: 0 gives 11,
		/// 1–2 give 10, 3–4 give 9, 5–6 give 8 and anything farther 7; e.g. turn 12 at current turn
		/// 8 is distance 4, price 9.
		/// </summary>
		internal static int Price(_Person p, int turn)
		{
			var distance = Math.Abs(turn - Instance.Turn);
			var price = 10;
			switch(distance)
			{
				case 0: price++; break;
				case 3:
				case 4: price--; break;
				case 5:
				case 6: price -= 2; break;
				case 1:
				case 2: break;
				default: price -= 3; break;
			}
			return price;
		}
		internal override void Open(int id)
		{
			switch(id)
			{
				case 2:
					// Keeps candidates from being gathered twice for the same vote.
					if(Openend)
						break;

					var parties = Instance.Country.Parliament.Parties;
					// Orders by election voters, then by name to break ties; the default branch
					// below relies on this order to take the two strongest parties.
					parties = parties.OrderByDescending(x => x.VotersElection).ThenBy(x => x.Name).ToList();

					switch(Instance.Country.CheckAmendment(65))
					{
						case 28:
							for(var i = 0 ; i < parties.Count ; i++)
							{
								// Each party contributes at most its first available candidate;
								// parties with none are skipped.
								if(parties[i].AvailableCandidates().Count > 0)
									Candidates.Add(parties[i].AvailableCandidates()[0]);
							}
							break;
						default:
							for(var i = 0 ; i < Math.Min(2, parties.Count) ; i++)
							{
								if(parties[i].AvailableCandidates().Count > 0)
									Candidates.Add(parties[i].AvailableCandidates()[0]);
							}
							break;
					}

					if(vote_prepare())
					{
						switch(Instance.Country.CheckAmendment(65))
						{
							case 16:
							// In citizen modes the vote starts at once, with a random candidate
							// index.
							case 28: vote_begin(Candidates.RandomIndex()); break;
							default:
								// When the player's party has lawmakers, the vote is not started
								// here but left to the player.
								if(Instance.Party.Lawmakers.Count != 0)
									break;
								vote_begin(Candidates.RandomIndex());
								break;
						}
					}
					Openend = true;
					break;
				case 4:
					switch(Instance.Country.CheckAmendment(65))
					{
						case 16:
						case 28:
							// Treats Turnout as a percentage of Suffrage, e.g. Turnout 60 shows
							// 60% of Suffrage.
							displayTurnout = Suffrage * Turnout * 0.01f;
							break;
						default: DisplayAll(); break;
					}
					break;
			}
		}
		protected override bool vote_prepare()
		{
			Data = new List<_Data>();
			// With no candidates the vote resolves immediately through vote_results, which marks
			// it checked, and false keeps it from starting.
			if(Candidates.Count == 0)
			{
				vote_results();
				return false;
			}
			return true;
		}
		protected override void vote_initialize()
		{
			foreach(var candidate in Candidates)
			{
				Data.Add(new _Data(candidate));
				displayValues.Add(0);
			}
			switch(Instance.Country.CheckAmendment(65))
			{
				// Adds trend bonuses to candidates' parties: a random amount up to 0.8 for
				// matching the trend sex when its distance exceeds 3, and another for an age
				// within five years of the trend age.
				case 15:
					var age = Instance.Country.Trends.presidentAge;
					foreach(var candidate in Candidates)
					{
						if(candidate.Sex == Instance.Country.Trends.presidentSex && Instance.Country.Trends.presidentSexDistance > 3f)
							candidate.Party.AddVoters(_Random.Range(0f, 0.8f));
						if(_Math.Inside(candidate.Age, age - 5, age + 5))
							candidate.Party.AddVoters(_Random.Range(0f, 0.8f));
					}
					break;
				case 16:
				case 28:
					// Citizen votes are computed here, before the display routine runs.
					vote_citizens();
					break;
			}
		}
		protected override int vote_partyAI(_Party p) { return p.AI.VotePerson(this); }
		protected override void vote_relations(_Party p, int choice)
		{
			// Records which parties picked this option; only the player's pick changes relations.
			Data[choice].Parties.Add(p.ID);
			if(Instance.Party == p)
			{
				for(var i = 0 ; i < Candidates.Count ; i++)
				{
					// The chosen candidate's party gets a value from _Random.Range(1, 3), every
					// other candidate's party one from _Random.Range(-2, 0).
					if(i == choice) Instance.Country.RelationsParties.Set(p, Candidates[i].Party, _Random.Range(1, 3));
					else			Instance.Country.RelationsParties.Set(p, Candidates[i].Party, _Random.Range(-2, 0));
				}
			}
		}
		protected override void vote_lawmaker(_Person p, List<List<int>> partyChoices)
		{
			// Each partyChoices row pairs a party ID with a choice index; the lawmaker starts from
			// their own party's choice.
			var choice = partyChoices.Find(x => x[0] == p.Party.ID)[1];
			// With a single candidate no one can switch, so the party choice stands.
			if(Data.Count > 1)
			{
				// A pending nextVotePartyID makes the lawmaker follow that party's choice once,
				// then it is cleared.
				if(p.nextVotePartyID != 0)
				{
					choice = partyChoices.Find(x => x[0] == p.nextVotePartyID)[1];
					p.nextVotePartyID = 0;
				}

				if(choice >=0)
				{
					if(!p.Leader)
					{
						var change = false;
						// Leaders never switch. For others the chance falls with loyalty and is
						// lower when their own party fields a candidate: loyalty 0 gives 15%
						// instead of 20%, and loyalty 5 never switches.
						if(Data.Any(x => x.Candidate.Party.ID == p.Party.ID))
						{
							switch(p.Loyalty.Value)
							{
								case 0: if (_Random.Probability(0.15f)) change = true; break;
								case 1: if (_Random.Probability(0.10f)) change = true; break;
								case 2: if (_Random.Probability(0.07f)) change = true; break;
								case 3: if (_Random.Probability(0.05f)) change = true; break;
								case 4: if (_Random.Probability(0.02f)) change = true; break;
								case 5: break;
							}
						}
						else
						{
							switch(p.Loyalty.Value)
							{
								case 0: if (_Random.Probability(0.2f))  change = true; break;
								case 1: if (_Random.Probability(0.15f)) change = true; break;
								case 2: if (_Random.Probability(0.1f))  change = true; break;
								case 3: if (_Random.Probability(0.08f)) change = true; break;
								case 4: if (_Random.Probability(0.04f)) change = true; break;
								case 5: break;
							}
						}
						if(change)
						{
							// A switching lawmaker picks at random among the other options.
							var other = Data.FindAll(x => Data.IndexOf(x) != choice).Random();
                            choice = Data.IndexOf(other);
						}
					}
				}
				else choice = Data.RandomIndex();
			}
            Data[choice].Lawmakers.Add(p.ID);
			switch(Instance.Country.CheckAmendment(65))
			{
				case 16:
				case 28: break;
				// Lawmakers become votes only in lawmaker modes; in citizen modes Votes was
				// already filled by vote_citizens.
				default: Data[choice].Votes++; break;
			}
		}
		protected override void vote_citizens()
		{
			// Scores each candidate, then splits 80% of Turnout (rounded down) in proportion to
			// the scores and hands out the rest one random vote at a time. E.g. Turnout 100 with
			// scores 6 and 10 gives 80 voters and factor 80/16 = 5, so 30 and 50 votes, then 20
			// random ones.
			var values = new List<int>();
			for(var i = 0 ; i < Data.Count ; i++) values.Add(0);
			for(var i = 0 ; i < Candidates.Count ; i++)
			{
				// Base score is loyalty plus twice experience, three times popularity and twice
				// the party's lawmaker count.
				values[i] += Candidates[i].Loyalty.Value;
				values[i] += Candidates[i].Experience.Value * 2;
				values[i] += Candidates[i].Popularity.Value * 3;
				values[i] += Candidates[i].Party.Lawmakers.Count * 2;
				// These bonuses go only to candidates outside the player's party; the
				// 10%-of-voters bonus counts only when more than two candidates run.
				if(Instance.Party != Candidates[i].Party)
				{
					values[i] += 2;
					if(Candidates.Count > 2)
						values[i] += _Math.RoundDown(Candidates[i].Party.Voters * 0.1f);

					if(Instance.Country.RankPartiesVoters[0].ID == Candidates[i].partyID)
						values[i] += 5;
					// The second-ranked party gets 4, plus a random extra when it also holds the
					// presidency.
					if(Instance.Country.RankPartiesVoters[1].ID == Candidates[i].partyID)
					{
						values[i] += 4;
						if(Instance.Country.Parliament.Government.President != null)
						{
							if(Candidates[i].partyID == Instance.Country.Parliament.Government.President.partyID)
								values[i] += _Random.Range(1, 3);
						}
					}
				}
				if(Candidates[i].Sex == Instance.Country.Trends.presidentSex)
				{
					// Matching the trend sex adds 1, 2 or 3, by the bucket _Math.Switch gives for
					// the trend distance against 3 and 6.
					switch(_Math.Switch(Instance.Country.Trends.presidentSexDistance, 3, 6))
					{
						case 0: values[i] += 1; break;
						case 1: values[i] += 2; break;
						case 2: values[i] += 3; break;
					}
				}
				var age = Instance.Country.Trends.presidentAge;
				// An age within five years of the trend age adds 2, and within three years 2 more,
				// 4 in total.
				if(_Math.Inside(Candidates[i].Age, age - 5, age + 5))
				{
					values[i] += 2;
					if(_Math.Inside(Candidates[i].Age, age - 3, age + 3))
						values[i] += 2;
				}
				// The sitting president is judged on the state of the country: minus 2 for a
				// negative budget, minus 1 for a negative balance, and minus or plus 1 by
				// happiness.
				if(Candidates[i] == Instance.Country.Parliament.Government.President)
				{
					if(Instance.Country.Budget < 0)
						values[i] -= 2;
					if(Instance.Country.BudgetBalance < 0)
						values[i] -= 1;
					if(Instance.Country.Happiness < 0)
						values[i] -= 1;
					else
						values[i] += 1;
				}
			}
			var voters = _Math.RoundDown(Turnout * 0.8f);
			var undecided = Turnout - voters;
            var factor = (float)voters / values.Sum();
			for(var i = 0 ; i < Candidates.Count ; i++)
			{
				// Each share is rounded on its own, so the total can differ slightly from voters.
				var votes = _Math.Round(values[i] * factor);
				Data[i].Votes += votes;
			}
			for(var i = 0 ; i < undecided ; i++)
				Data.Random().Votes++;
		}
		protected override void vote_routine_prepare()
		{
			switch(Instance.Country.CheckAmendment(65))
			{
				case 16:
				case 28: routine_data = vote_routine_citizens(); break;
				default: routine_data = vote_routine_lawmakers(); break;
			}
		}
		protected override void vote_routine_lawmaker(_Person p)
		{
			// Finds the candidate through the lawmaker ID stored by vote_lawmaker and advances
			// that candidate's display counter.
			var candidate = Data.Find(x => x.Lawmakers.Any(y => y == p.ID)).Candidate;
			Display(p, candidate);
			displayValues[Data.FindIndex(x => x.Candidate == candidate)]++;
		}
		protected override void vote_routine_citizen(float time)
		{
			for(var i = 0 ; i < Data.Count ; i++)
			{
				// Moves each shown count up by the time step until it reaches the real Votes, then
				// snaps to it.
				if(Data[i].Votes > displayValues[i])
					displayValues[i] = displayValues[i] + time;
				else
					displayValues[i] = Data[i].Votes;
			}
		}
		protected override int vote_routine_value() { return Data.OrderByDescending(x => x.Votes).FirstOrDefault().Votes; }
		protected override void vote_results()
		{
			Instance.Country.Trends.Set(4);
			_Person winner = null;
			_Person runnerUp = null;
			if(Data.Count > 1)
			{
				var ranked = Data.OrderByDescending(x => x.Votes).ToList();
				// A tie at the top leaves the presidency unchanged and marks the vote with icon
				// (17, 3), as an empty vote is.
				if(ranked[0].Votes == ranked[1].Votes)
				{
					Mark = new _Icon(17, 3);
					return;
				}
				var president = Instance.Country.Parliament.Government.President;
				winner = ranked[0].Candidate;
				runnerUp = ranked[1].Candidate;
				// Only a new winner gains voters and 15 popularity while the runner-up's party
				// loses voters; a re-elected president gets nothing extra.
				if(president != winner)
				{
					winner.Party.AddVoters(_Random.Range(1, 2.5f));
					runnerUp.Party.RemoveVoters(_Random.Range(0.5f, 1.5f));
					winner.Popularity.AddPoints(15);
				}
				Instance.Country.Parliament.Government.AddPresident(winner);
				Mark = new _Icon(17, 2);
			}
			else if(Data.Count == 1)
			{
				winner = Data[0].Candidate;
				Instance.Country.Parliament.Government.AddPresident(winner);
				Mark = new _Icon(17, 2);
			}
			else
			{
				// With no candidates the vote is marked checked and this week's calendar entry is
				// refreshed.
				Checked = true;
				Mark = new _Icon(17, 3);
				Instance.Game.Calendar.Simple.Refresh(Week.ID);
			}
		}
		internal void Display(_Person p, _Person candidate)
		{
			p.Display(candidate.Party.ColorData.Color);
		}
		internal override void DisplayAll()
		{
			foreach(var data in Data)
			{
				foreach(var lawmaker in Instance.Country.Parliament.Plenary.Lawmakers)
					if(data.Lawmakers.Any(x => x == lawmaker.ID))
						lawmaker.Display(data.Candidate.Party.ColorData.Color);
			}
		}
		[Serializable] public class _Data
		{
			internal _Person Candidate;
			/// <summary>
			/// IDs of lawmakers who picked this candidate. Votes counts those lawmakers in lawmaker
			/// modes and citizen votes otherwise.
			/// </summary>
			internal List<int> Lawmakers;
			internal List<int> Parties;
			internal int Votes;

			public _Data(_Person candidate)
			{
				Candidate = candidate;
				Lawmakers = new List<int>();
				Parties = new List<int>();
			}
		}
	}
}
