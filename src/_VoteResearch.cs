/*
 * Lets parliament pick the next research from the first two or three available ones. The
 * constructor builds the options, and Open(2) starts the vote at once only when the player's party
 * has no lawmakers. vote_lawmaker assigns each lawmaker an option with a loyalty-based chance of
 * switching. vote_results then makes the option with most lawmakers current or, on a tie,
 * schedules a new vote seven turns later. Citizens take no part.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;
namespace Politics
{
	[Serializable] public class _VoteResearch : _Vote
	{
		internal List<_Research> Researches;
		internal _Research Research;
		internal List<_Data> Data;

		public _VoteResearch()
		{
			Icon = new _Icon(18, 1);
			Researches = new List<_Research>();
			// Amendment 8 raises the options to three; amendment 7 or none leaves two, and fewer
			// available researches give fewer options.
			var amendment = Instance.Country.ActiveAmendment(7, 8);
            var choices = 2;
			if(amendment != null)
			{
				switch(amendment.ID)
				{
					case 7: choices = 2; break;
					case 8: choices = 3; break;
				}
			}
			for(var i = 0 ; i < choices ; i++)
			{
				if(Instance.Country.ResearchesAvailable.Count <= i)
					break;
				Researches.Add(new _Research(Instance.Country.ResearchesAvailable[i]));
			}
		}
		internal override void Open(int id)
		{
			switch(id)
			{
				case 2:
					// If the player's party has lawmakers, the vote waits for the player.
					if(Instance.Party.Lawmakers.Count == 0)
					{
						vote_begin(Researches.RandomIndex());
						break;
					}
					break;
				case 4: DisplayAll(); break;
			}
		}
		protected override bool vote_prepare() { return true; }
		protected override void vote_initialize()
		{
			Data = new List<_Data>();
            foreach(var research in Researches)
			{
				Data.Add(new _Data(research));
				displayValues.Add(0);
			}
		}
		protected override int vote_partyAI(_Party p) { return p.AI.VoteResearch(this); }
		protected override void vote_relations(_Party p, int choice)
		{
			Data[choice].Parties.Add(p.ID);
		}
		protected override void vote_lawmaker(_Person p, List<List<int>> partyChoices)
		{
			var choice = partyChoices.Find(x => x[0] == p.Party.ID)[1];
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
					// Here the lower chances go to lawmakers of the player's party: loyalty 0
					// gives 15% against 20% for others, and loyalty 5 never switches.
					if(p.Party.ID == Instance.Party.ID)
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
					// Switching needs another option to move to.
					if(Data.Count > 1)
					{
						if(change)
						{
							var other = Data.FindAll(x => Data.IndexOf(x) != choice).Random();
                            choice = Data.IndexOf(other);
						}
					}
				}
			}
			else choice = Data.RandomIndex();
			// A choice index past the last option falls back to the first one.
			if(Data.Count > choice)
				Data[choice].Lawmakers.Add(p.ID);
			else
				Data[0].Lawmakers.Add(p.ID);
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
			var research = Data.Find(x => x.Lawmakers.Any(y => y == p.ID)).Research;
			Display(p, Data.FindIndex(x => x.Research == research));
			displayValues[Data.FindIndex(x => x.Research == research)]++;
		}

		protected override void vote_routine_citizen(float time) {}
		protected override int vote_routine_value() { return 0; }
		protected override void vote_results()
		{
			// Ranked by lawmaker count, since this vote never fills any vote totals.
			var ranked =  Data.OrderByDescending(x => x.Lawmakers.Count).ToList();
			if(ranked.Count > 1)
			{
				if(ranked[0].Lawmakers.Count == ranked[1].Lawmakers.Count)
				{
					Mark = new _Icon(17, 3);
					// A tie discards this vote and adds a fresh one seven turns ahead in shift
					// mode.
					Instance.Country.Calendar.Add(new _VoteResearch(), Instance.Turn + 7, _Calendar.Mode.Shift);
					return;
				}
			}
			// The winning option's stored research ID is used as an index into Lib.Researches to
			// build the current research.
			Research = new _Research(Lib.Researches[ranked[0].Research]);
			Instance.Country.ResearchCurrent = Research;
            Mark = new _Icon(17, 2);
		}
		internal void Display(_Person p, int mode)
		{
			// Option 0 shows green, 1 a light blue and 2 a light red, each 70% of the way from
			// white.
			switch(mode)
			{
				case 0: p.Display(Color.green); break;
				case 1: p.Display(Color.Lerp(Color.white, Color.blue, 0.7f)); break;
				case 2: p.Display(Color.Lerp(Color.white, Color.red, 0.7f)); break;
			}
		}
		internal override void DisplayAll()
		{
			if(Data != null)
			{
				foreach(var data in Data)
				{
					foreach(var lawmaker in Instance.Country.Parliament.Plenary.Lawmakers)
						if(data.Lawmakers.Any(x => x == lawmaker.ID))
							Display(lawmaker, Data.FindIndex(x => x.Research == data.Research));
				}
			}
		}
		[Serializable] public class _Data
		{
			/// <summary>
			/// ID of the research behind this option, later used to index Lib.Researches.
			/// </summary>
			internal int Research;
			internal List<int> Lawmakers;
			internal List<int> Parties;

			public _Data(_Research research)
			{
				Research = research.ID;
				Lawmakers = new List<int>();
				Parties = new List<int>();
			}
		}
	}
}
