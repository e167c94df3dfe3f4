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

		internal static int Price(_Person p, int turn)
		{
			var a = Math.Abs(turn - Instance.Turn);
			var b = 10;
			switch(a)
			{
				case 0: b++; break;
				case 3:
				case 4: b--; break;
				case 5:
				case 6: b -= 2; break;
				case 1:
				case 2: break;
				default: b -= 3; break;
			}
			return b;
		}
		internal override void Open(int id)
		{
			switch(id)
			{
				case 2:
					if(Openend)
						break;

					var a = Instance.Country.Parliament.Parties;
					a = a.OrderByDescending(x => x.VotersElection).ThenBy(x => x.Name).ToList();

					switch(Instance.Country.CheckAmendment(65))
					{
						case 28:
							for(var i = 0 ; i < a.Count ; i++)
							{
								if(a[i].AvailableCandidates().Count > 0)
									Candidates.Add(a[i].AvailableCandidates()[0]);
							}
							break;
						default:
							for(var i = 0 ; i < Math.Min(2, a.Count) ; i++)
							{
								if(a[i].AvailableCandidates().Count > 0)
									Candidates.Add(a[i].AvailableCandidates()[0]);
							}
							break;
					}

					if(vote_prepare())
					{
						switch(Instance.Country.CheckAmendment(65))
						{
							case 16:
							case 28: vote_begin(Candidates.RandomIndex()); break;
							default:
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
			if(Candidates.Count == 0)
			{
				vote_results();
				return false;
			}
			return true;
		}
		protected override void vote_initialize()
		{
			foreach(var i in Candidates)
			{
				Data.Add(new _Data(i));
				displayValues.Add(0);
			}
			switch(Instance.Country.CheckAmendment(65))
			{
				case 15:
					var age = Instance.Country.Trends.presidentAge;
					foreach(var c in Candidates)
					{
						if(c.Sex == Instance.Country.Trends.presidentSex && Instance.Country.Trends.presidentSexDistance > 3f)
							c.Party.AddVoters(_Random.Range(0f, 0.8f));
						if(_Math.Inside(c.Age, age - 5, age + 5))
							c.Party.AddVoters(_Random.Range(0f, 0.8f));
					}
					break;
				case 16:
				case 28:
					vote_citizens();
					break;
			}
		}
		protected override int vote_partyAI(_Party p) { return p.AI.VotePerson(this); }
		protected override void vote_relations(_Party p, int choice)
		{
			Data[choice].Parties.Add(p.ID);
			if(Instance.Party == p)
			{
				for(var i = 0 ; i < Candidates.Count ; i++)
				{
					if(i == choice) Instance.Country.RelationsParties.Set(p, Candidates[i].Party, _Random.Range(1, 3));
					else			Instance.Country.RelationsParties.Set(p, Candidates[i].Party, _Random.Range(-2, 0));
				}
			}
		}
		protected override void vote_lawmaker(_Person p, List<List<int>> partyChoices)
		{
			var choice = partyChoices.Find(x => x[0] == p.Party.ID)[1];
			if(Data.Count > 1)
			{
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
				default: Data[choice].Votes++; break;
			}
		}
		protected override void vote_citizens()
		{
			var values = new List<int>();
			for(var i = 0 ; i < Data.Count ; i++) values.Add(0);
			for(var i = 0 ; i < Candidates.Count ; i++)
			{
				values[i] += Candidates[i].Loyalty.Value;
				values[i] += Candidates[i].Experience.Value * 2;
				values[i] += Candidates[i].Popularity.Value * 3;
				values[i] += Candidates[i].Party.Lawmakers.Count * 2;
				if(Instance.Party != Candidates[i].Party)
				{
					values[i] += 2;
					if(Candidates.Count > 2)
						values[i] += _Math.RoundDown(Candidates[i].Party.Voters * 0.1f);

					if(Instance.Country.RankPartiesVoters[0].ID == Candidates[i].partyID)
						values[i] += 5;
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
					switch(_Math.Switch(Instance.Country.Trends.presidentSexDistance, 3, 6))
					{
						case 0: values[i] += 1; break;
						case 1: values[i] += 2; break;
						case 2: values[i] += 3; break;
					}
				}
				var a = Instance.Country.Trends.presidentAge;
				if(_Math.Inside(Candidates[i].Age, a - 5, a + 5))
				{
					values[i] += 2;
					if(_Math.Inside(Candidates[i].Age, a - 3, a + 3))
						values[i] += 2;
				}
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
			var votersA = _Math.RoundDown(Turnout * 0.8f);
			var votersB = Turnout - votersA;
            var factor = (float)votersA / (float)values.Sum();
			for(var i = 0 ; i < Candidates.Count ; i++)
			{
				var a = _Math.Round(values[i] * factor);
				Data[i].Votes += a;
			}
			for(var i = 0 ; i < votersB ; i++)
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
			var candidate = Data.Find(x => x.Lawmakers.Any(y => y == p.ID)).Candidate;
			Display(p, candidate);
			displayValues[Data.FindIndex(x => x.Candidate == candidate)]++;
		}
		protected override void vote_routine_citizen(float time)
		{
			for(var i = 0 ; i < Data.Count ; i++)
			{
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
			_Person p = null;
			_Person p2 = null;
			if(Data.Count > 1)
			{
				var a = Data.OrderByDescending(x => x.Votes).ToList();
				if(a[0].Votes == a[1].Votes)
				{
					Mark = new _Icon(17, 3);
					return;
				}
				var b = Instance.Country.Parliament.Government.President;
				p = a[0].Candidate;
				p2 = a[1].Candidate;
				if(b != p)
				{
					p.Party.AddVoters(_Random.Range(1, 2.5f));
					p2.Party.RemoveVoters(_Random.Range(0.5f, 1.5f));
					p.Popularity.AddPoints(15);
				}
				Instance.Country.Parliament.Government.AddPresident(p);
				Mark = new _Icon(17, 2);
			}
			else if(Data.Count == 1)
			{
				p = Data[0].Candidate;
				Instance.Country.Parliament.Government.AddPresident(p);
				Mark = new _Icon(17, 2);
			}
			else
			{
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
			foreach(var d in Data)
			{
				foreach(var l in Instance.Country.Parliament.Plenary.Lawmakers)
					if(d.Lawmakers.Any(x => x == l.ID))
						l.Display(d.Candidate.Party.ColorData.Color);
			}
		}
		[Serializable] public class _Data
		{
			internal _Person Candidate;
			internal List<int> Lawmakers;
			internal List<int> Parties;
			internal int Votes;

			public _Data(_Person p)
			{
				Candidate = p;
				Lawmakers = new List<int>();
				Parties = new List<int>();
			}
		}
	}
}
