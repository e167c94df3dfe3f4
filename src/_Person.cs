/*
 * Models one politician: identity, party or organisation membership, skill levels, activity state
 * and the prices of every action taken on them. Party, Organization and Seat are looked up from
 * the shared Instance each time they are read, so changing partyID or a seat's Person changes what
 * these properties return. Action methods charge a party, change voters, corruption or relations,
 * add or remove this person's ID in the country's Persons* lists, then call Refresh and usually
 * Instance.Save. Break is the shared cleanup that cancels the current Busy activity before a move,
 * prison, firing, leaving or death. Initialize must run after the constructor, because History,
 * Traits and the three levels are only created there.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Politics {	
	[Serializable]
    public partial class _Person : _Citizen	{
		internal int ID;
		internal string Name;
		internal _Sex Sex;
		internal _Degree Degree;
		internal _Status Status;
		internal _Level Loyalty;
		internal _Level Experience;
		internal _Level Popularity;
		/// <summary>
		/// Activity code, read by SpriteBusy and Break: 4 absence, 5 mission, 6 dead lawmaker or
		/// president, 7 prison, 8 flyer, 0 idle.
		/// </summary>
		internal int Busy;
		/// <summary>
		/// Prison sets this to the sentence length; CostFree reads it and Break resets it to 0.
		/// </summary>
		internal int BusyWeeks;
		/// <summary>
		/// Set to 1 by Prison, Assassinate and Die.
		/// </summary>
		internal int Locked;
		internal bool createScandal = false;
		internal int Absence;
		internal int Changes;
		internal int Scandals;
		internal bool Commemorated;
		internal List<_Trait> Traits;
		/// <summary>
		/// Set by BuyVote and BuyPartyVote; Break resets it to 0.
		/// </summary>
		internal int nextVotePartyID;
		internal float Size;
		internal int BehaviourID;
		/// <summary>
		/// Each record is [turn, record id, extra values...], written by AddRecord; record id 2 is
		/// counted as a lawmaker term and 3 as a president term.
		/// </summary>
		internal List<List<int>> History;
		internal UIWindow Window {
			get {
				// Returns the open UIPerson window showing this person, or null when none is open.
				return Instance.Game.Windows.Where(x => x is UIPerson).Select(x => (UIPerson)x).FirstOrDefault(x => x.Person == this);
			}
		}
		internal _Party Party {
			get {
				// partyID 0 means no party, so this returns null and every member that
				// dereferences Party needs a party set first.
				if (partyID > 0)
					return Instance.World.Parties.Find(x => x.ID == partyID);
				else
					return null;
			}
		}
		internal _Organisation Organization {
			get {
				if (organizationID > 0)
					return Instance.World.Organizations.Find(x => x.ID == organizationID);
				else
					return null;
			}
		}
		internal _Seat Seat {
			get {
				// Found by reference, so after a seat's Person is cleared this returns null.
				return Instance.Country.Parliament.Seats.Find(x => x.Person == this);
			}
		}
		internal bool Leader {
			get {
				if (Party != null)
					if (Party.Leader == this)
						return true;
				return false;
			}
		}
		internal Sprite SpriteBusy {
			get {
				// Any code without a case, including 0, shows the same sprite as code 1.
				switch (Busy) {
					case 1:	return UI.Sprite(16, 0);
					case 2:	return UI.Sprite(8, 2);
					case 3:	return UI.Sprite(8, 3);
					case 4:	return UI.Sprite(19, 4);
					case 5:	return UI.Sprite(19, 3);
					case 6:	return UI.Sprite(19, 5);
					case 7:	return UI.Sprite(19, 6);
					case 8:	return UI.Sprite(19, 7);
				}
				return UI.Sprite(16, 0);
			}
		}
		internal Sprite SpriteDegree {
			get {
				switch (Degree) {
					case _Degree.Lawmaker: return UI.Sprite(16, 6);
					case _Degree.President:	return UI.Sprite(16, 3);
				}
				return UI.Sprite(16, 6);
			}
		}
		internal Sprite Sprite {
			get {
				// Degrees from Activist upward take their sprite from the party's color data, so
				// they need Party to be non-null; None uses fixed sprites.
				switch (Sex) {
					case _Sex.Man:
						switch (Degree) {
							case _Degree.None: return UI.Sprite(11, 2);
							case _Degree.Activist: return Party.ColorData.Man;
							case _Degree.Lawmaker: return Party.ColorData.ManLawmaker;
							case _Degree.Minister: return Party.ColorData.ManLawmaker;
							case _Degree.President: return Party.ColorData.ManLawmaker;
						}
						break;
					case _Sex.Woman:
						switch (Degree) {
							case _Degree.None: return UI.Sprite(11, 3);
							case _Degree.Activist: return Party.ColorData.Woman;
							case _Degree.Lawmaker: return Party.ColorData.WomanLawmaker;
							case _Degree.Minister: return Party.ColorData.WomanLawmaker;
							case _Degree.President: return Party.ColorData.WomanLawmaker;
						}
						return UI.Sprite(11, 3);
				}
				return UI.Sprite(11, 2);
			}
		}
		internal int CostBonus {
			get {
				// Base 8 plus the index from _Math.Switch (1 to 5 add that much), then scaled by
				// loyalty: index 2 and Loyalty 1 give (8+2)*2 = 20.
				var number = 8;
				switch (_Math.Switch(Instance.Party.Voters, 10, 20, 30, 40, 50)) {
					case 1: number += 1; break;
					case 2: number += 2; break;
					case 3: number += 3; break;
					case 4: number += 4; break;
					case 5: number += 5; break;
				}
				number *= 1+Loyalty.Value;
				return number;
			}
		}
		internal int CostHire {
			get {
				// Example: Age 40, Popularity 2, Loyalty 1, Experience 0 give 30 + 10 + 5 + 0 =
				// 45.
				return (int)((100f-Age) * 0.5f + (Popularity.Value*5f) + (Loyalty.Value*5f) + (Experience.Value*5f));
			}
		}
		internal int CostMission {
			get {
				return (int)(15f + (Popularity.Value*4f) + (Experience.Value*4f));
			}
		}
		internal int CostFlyer {
			get {
				return (int)(5f + (Popularity.Value*5f));
			}
		}
		internal int CostFree {
			get {
				// Example: BusyWeeks 30 gives 30/15*5 = 10, so the cost is 20.
				return 10 + Mathf.Max(0, (int)(BusyWeeks/15f*5f));
			}
		}
		internal int CostVote {
			get {
				// Weighted skills times the behaviour multiplier: Popularity 2, Loyalty 1,
				// Experience 1 and Cost 1.0 give 6 + 2 + 1 = 9.
				var number = 0f;
				number += Popularity.Value * 3f;
				number += Loyalty.Value * 2f;
				number += Experience.Value;
				number *= Behaviour.Cost;
				if (Instance.Country.Calendar.Week.Element is _VoteLaw) {
					// When this person is the proposer of this week's law, both checks hold and
					// the cost is multiplied by 6.
					if (((_VoteLaw)Instance.Country.Calendar.Week.Element).Person == this)
						number *= 3;
					if (((_VoteLaw)Instance.Country.Calendar.Week.Element).Person.Party == Party)
						number *= 2;
				}
				// A failure reading the party leader is logged and only the leader bonus is left
				// out; the rest of the price is still returned.
				try {
					number += Party.Leader.Popularity.Value * 3f;
					number += Party.Leader.Loyalty.Value * 1f;
				} catch(Exception e) {
					Log.ERROR(28, e);
				}
				if (Party.President != null)
					number *= 1.5f;
				// Adds the index _Math.Switch returns when it is 1 to 8; any other result adds
				// nothing.
				switch (_Math.Switch(Instance.Party.Voters, 5, 10, 15, 20, 25, 30, 35, 40)) {
					case 1: number += 1; break;
					case 2: number += 2; break;
					case 3: number += 3; break;
					case 4: number += 4; break;
					case 5: number += 5; break;
					case 6: number += 6; break;
					case 7: number += 7; break;
					case 8: number += 8; break;
				}
				return (int)number;
			}
		}
		internal int CostBuy {
			get {
				// Four times the vote price, then 1.5 times for a party leader and again for a
				// president: CostVote 10 gives 40, 60 or 90.
				var number = (float)CostVote;
				number *= 4;
				if (Party.Leader == this)
					number *= 1.5f;
				if (Degree == _Degree.President)
					number *= 1.5f;
				return (int)number;
			}
		}
		internal int CostPartyVote {
			get {
				var number = 0;
				// Only lawmakers with Busy 0 are priced; three at 10 each give 30 * 0.8 = 24.
				foreach (var lawmaker in Party.Lawmakers.Where(x => x.Busy == 0)) {
					number += lawmaker.CostVote;
				}
				return (int)(number * 0.8f);
			}
		}
		internal int CostResearch {
			get {
				return 30;
			}
		}
		internal int CostSteal {
			get {
				return 20;
			}
		}
		internal int CostAssassinate {
			get {
				// Three quarters of CostBuy; CostScandal below is 70% of this.
				return _Math.RoundDown(CostBuy * 0.75f);
			}
		}
		internal int CostCommemorate {
			get {
				return 10;
			}
		}
		internal int CostScandal {
			get {
				return _Math.RoundDown(CostAssassinate * 0.7f);
			}
		}

		/// <summary>
		/// The base receives a random value between 20 and 70 and the group's first ideology ID, or
		/// a random ideology when there is no group.
		/// </summary>
		public _Person(_Group group, _CountryData data):base(_Random.Range(20, 70), group != null ? group.Ideologies[0].ID : Lib.Ideologies.Random().ID) {
			// Takes the next value of the world-wide counter and advances it.
			ID = Instance.World.PopulationIDs++;
			var names = new List<string>();
			// MenActivists is treated as a percentage chance of creating a man.
			if (_Random.Probability(0.01f*data.MenActivists)) {
				Sex = _Sex.Man;
				Size = _Random.Range(0.93f, 1.13f);
				if (Language.Current.ID == data.Language.ID)
					names = data.Names.MenOriginal;
				else
					names = data.Names.MenInternational.Count >= 10 ? data.Names.MenInternational : data.Names.MenOriginal;
			} else {
				Sex = _Sex.Woman;
				Size = _Random.Range(0.87f, 1.07f);
				if (Language.Current.ID == data.Language.ID)
					names = data.Names.WomenOriginal;
				else
					names = data.Names.WomenInternational.Count >= 10 ? data.Names.WomenInternational : data.Names.WomenOriginal;
			}
			Name = names.Random();
			// A surname plus a dot is appended only when a matching list is non-empty; otherwise
			// the name stays a single name.
			if (Language.Current.ID == data.Language.ID) {
				if (data.Names.Surenames.Length > 0)
					Name += " " + data.Names.Surenames.Random() + ".";
			} else {
				if (data.Names.SurenamesInternational.Length > 0)
					Name += " " + data.Names.SurenamesInternational.Random() + ".";
				else if (data.Names.Surenames.Length > 0)
					Name += " " + data.Names.Surenames.Random() + ".";
			}
			// A group that is neither a party nor an organisation leaves both IDs unset.
			if (group != null) {
				if (group is _Party)
					partyID = ((_Party)group).ID;
				if (group is _Organisation)
					organizationID = ((_Organisation)group).ID;
			}
		}
		/// <summary>
		/// Mode 0 rolls random levels, modes 1 and 2 give fixed starting values; any other mode
		/// leaves all three levels at their starting value of 0.
		/// </summary>
		public void Initialize(int mode) {
			History = new List<List<int>>();
			Experience = new _Level(new int[] { 5, 10, 15, 20, 30 });
			Loyalty = new _Level(new int[] { 5, 10, 15, 20, 30 });
			Popularity = new _Level(new int[] { 5, 10, 15, 20, 30 });
			Traits = new List<_Trait>();
			switch (mode) {
				case 0:
					Experience.Value = _Random.Range(0, 2);
					Loyalty.Value = _Random.Range(0, 4);
					Popularity.Value = _Random.Range(0, 4);
					break;
				case 1:
					Experience.Value = 0;
					Loyalty.Value = 3;
					Popularity.Value = 0;
					break;
				case 2:
					Experience.Value = 0;
					Loyalty.Value = _Random.Range(1, 2);
					Popularity.Value = 0;
					break;
			}
			BehaviourID = _Random.Range(0, 8);
		}
		internal class _Behaviour {
			/// <summary>
			/// BehaviourID is rolled with _Random.Range(0, 8); modes with no case fall back to the
			/// same values as mode 0.
			/// </summary>
			internal const int Length = 8;
			internal float Loyality;
			internal float Absence;
			internal float Scandal;
			internal float Cost;
			internal float Move;
			public _Behaviour(int mode) {
				// Cost multiplies CostVote; it rises by 0.05 with each mode from 0.95 to 1.45.
				switch (mode) {
					case 0: {
						Cost = 0.95f;
						Loyality = 0.02f;
						Absence = 0.10f;
						Scandal = 0.20f;
						Move = 0.3f;
						break;
					}
					case 1: {
						Cost = 1.0f;
						Loyality = 0.02f;
						Absence = 0.12f;
						Scandal = 0f;
						Move = 0.4f;
						break;
					}
					case 2: {
						Cost = 1.05f;
						Loyality = 0.01f;
						Absence = 0.05f;
						Scandal = 0.1f;
						Move = 0.25f;
						break;
					}
					case 3: {
						Cost = 1.10f;
						Loyality = 0.045f;
						Absence = 0.02f;
						Scandal = 0f;
						Move = 0.1f;
						break;
					}
					case 4: {
						Cost = 1.15f;
						Loyality = 0.01f;
						Absence = 0.03f;
						Scandal = 0.05f;
						Move = 0.05f;
						break;
					}
					case 5: {
						Cost = 1.20f;
						Loyality = 0f;
						Absence = 0f;
						Scandal = 0.005f;
						Move = 0.1f;
						break;
					}
					case 6: {
						Cost = 1.25f;
						Loyality = 0f;
						Absence = 0.1f;
						Scandal = 0.001f;
						Move = 0f;
						break;
					}
					case 7: {
						Cost = 1.3f;
						Loyality = 0.01f;
						Absence = 0.03f;
						Scandal = 0.01f;
						Move = 0f;
						break;
					}
					case 8: {
						Cost = 1.35f;
						Loyality = 0.005f;
						Absence = 0f;
						Scandal = 0.003f;
						Move = 0f;
						break;
					}
					case 9: {
						Cost = 1.4f;
						Loyality = 0f;
						Absence = 0.001f;
						Scandal = 0.002f;
						Move = 0f;
						break;
					}
					case 10: {
						Cost = 1.45f;
						Loyality = 0f;
						Absence = 0.003f;
						Scandal = 0f;
						Move = 0f;
						break;
					}
					default: {
						Cost = 0.95f;
						Loyality = 0.02f;
						Absence = 0.10f;
						Scandal = 0.20f;
						Move = 0.3f;
						break;
					}
				}
			}
		}
		internal _Behaviour Behaviour {
			get {
				// A new object is built on every read, so values set on it are not kept.
				return new _Behaviour(BehaviourID);
			}
		}
#region Methods
		/// <summary>
		/// Stamps the current turn in front of the record id and values.
		/// </summary>
		internal void AddRecord(int id, params int[] values) {
			var items = new List<int>();
			items.Add(Instance.Turn);
			items.Add(id);
			items.AddRange(values);
			History.Add(items);
		}
		internal int StartLawmaker {
			get {
				// Turn of the first lawmaker record; a person with no such record has nothing to
				// index.
				return History.Find(x => x[1] == 2)[0];
			}
		}
		internal int TermsLawmaker {
			get {
				return History.Count(x => x[1] == 2);
			}
		}
		internal int TermsPresident {
			get {
				return History.Count(x => x[1] == 3);
			}
		}
		internal void SetLeader() {
			// The replaced leader loses 12 loyalty points and the party loses 2% of its voters per
			// point of that leader's popularity: 40 voters and popularity 2 remove 1.6.
			if (Party.Leader != null) {
				Party.Leader.Loyalty.RemovePoints(12);
				var voters = Party.Voters * 0.02f;
				Party.RemoveVoters(voters * Party.Leader.Popularity.Value);
			}
			Party.Leader = this;
			Loyalty.AddPoints(10);
			Popularity.AddPoints(15);
			// Refreshed after Party.Leader is reassigned so the panel shows the new leader.
			Instance.Country.Parliament.RefreshPanel();
		}
		internal void Research() {
			Party.Country.RemoveBudget(CostResearch);
			Party.Country.ResearchCurrent.Progress += 10;
			// Checked after adding progress so a finished research can be handled in the same
			// action.
			Party.Country.ResearchCheck();
			Instance.Game.RefreshCountry();
			Instance.Save();
		}
		internal void StealBudget() {
			Party.Country.RemoveBudget(CostSteal);
			Party.AddBlack(10);
			Instance.Country.AddCorruption(2);
			Instance.Game.RefreshCountry();
			Instance.Save();
		}
		internal void StealMoney() {
			var number = _Random.Choice(10, 20, 30);
			Party.RemoveMoney(number);
			Scandals++;
			_Message.Add(13, ID, number);
			Instance.Game.RefreshParty();
		}
		internal void Veto() {
			Party.Country.RemoveBudget(((_VoteLaw)Instance.Country.Calendar.Week.Element).CostVeto);
			((_VoteLaw)Instance.Country.Calendar.Week.Element).Veto();
			Instance.Game.RefreshCountry();
			Instance.Save();
		}
		/// <summary>
		/// Pays from and joins the player's party; the voter gain is random up to Popularity*0.2,
		/// so Popularity 3 gives up to 0.6.
		/// </summary>
		internal void Hire() {
			Degree = _Degree.Activist;
			partyID = Instance.Party.ID;
			Instance.Party.RemoveMoney(CostHire);
			var voters = Popularity.Value*2;
			Instance.Party.AddVoters(_Random.Range(0, voters * 0.1f));
			Instance.Party.Members.Add(this);
			Instance.Country.AvailableCitizens.Remove(this);
			Instance.Game.RefreshParty();
			Instance.Save();
		}
		internal void StartMission() {
			// Skipped when this ID is already on a mission, so the cost is never charged twice.
			if (!Party.Country.PersonsMission.Any(x => x[0] == ID)) {
				Busy = 5;
				Party.RemoveMoney(CostMission);
				Party.Country.PersonsMission.Add(new List<int> { ID, _Random.Range(8, 25) });
				Refresh();
				Instance.Save();
			}
		}
		internal void EndMission() {
			Busy = 0;
			Party.Country.PersonsMission.RemoveAll(x => x[0] == ID);
			Refresh();
			var popularity = 0;
			var experience = 0;
			// Always raises exactly one of the two levels, with a 5% chance of one more; the
			// message passes 1 or 0 flags, not totals.
			if (_Random.Probability(0.5f)) {
				popularity = 1;
				Popularity.Add();
			} else {
				experience = 1;
				Experience.Add();
			}
			if (_Random.Probability(0.05f)) {
				if (_Random.Probability(0.5f)) {
					popularity = 1;
					Popularity.Add();
				} else {
					experience = 1;
					Experience.Add();
				}
			}
			// Only missions of the player's own party produce a message.
			if (Instance.Party.ID == partyID)
				_Message.Add(9, ID, popularity, experience);
			Instance.Save();
		}
		internal void Flyer() {
			// Busy code 8 marks a flyer; the entry pairs the ID with 5.
			if (!Party.Country.PersonsFlyer.Any(x => x[0] == ID)) {
				Busy = 8;
				Party.RemoveMoney(CostFlyer);
				Party.Country.PersonsFlyer.Add(new List<int> {
					ID,
					5
				});
				Refresh();
				Instance.Save();
			}
		}
		internal void Prison(int turns) {
			if (!Party.Country.PersonsPrison.Any(x => x[0] == ID)) {
				// Mode 1 cancels the current activity but keeps prison and assassination entries,
				// then Busy becomes 7 with the sentence in BusyWeeks.
				Break(1);
				Locked = 1;
				Busy = 7;
				BusyWeeks = turns;
				Party.Country.PersonsPrison.Add(new List<int> { ID, turns });
				Refresh();
				Instance.Save();
			}
		}
		internal void Free() {
			// Only acts when the person is in the prison list; the player's party pays.
			if (Party.Country.PersonsPrison.Any(x => x[0] == ID)) {
				Instance.Party.RemoveMoney(CostFree);
				Busy = 0;
				Party.Country.PersonsPrison.RemoveAll(x => x[0] == ID);
				Refresh();
				Instance.Save();
			}
		}
		/// <summary>
		/// Unlike missions and flyers there is no duplicate check, and each call raises the Absence
		/// count that Fire subtracts.
		/// </summary>
		internal void StartAbsence() {
			Busy = 4;
			var weeks = _Random.Range(1, 2);
			Absence += 1;
			Party.Country.PersonsAbsence.Add(new List<int> { ID, weeks });
			Refresh();
			Instance.Save();
		}
		internal void EndAbsence() {
			Busy = 0;
			Party.Country.PersonsAbsence.RemoveAll(x => x[0] == ID);
			Refresh();
			Instance.Save();
		}
		internal void Bonus() {
			// At the maximum level nothing is charged.
			if (Loyalty.Value < Loyalty.Max)
				Party.RemoveMoney(CostBonus, () => {
					Loyalty.Add();
					Instance.Save();
				});
		}
		internal void Buy(_Party p) {
			// The effects are passed as a callback to RemoveBlack on the buying party.
			p.RemoveBlack(CostBuy, () => {
				Instance.Country.RelationsParties.Set(p, Party, -3);
				switch (Degree) {
					case _Degree.Lawmaker:
						Instance.Country.AddCorruption(2);
						// Voters are removed from the player's party, not from the buyer p.
						Instance.Party.RemoveVoters(1);
						break;
					case _Degree.President:
						Instance.Country.AddCorruption(7);
						Instance.Party.RemoveVoters(2);
						break;
				}
				Loyalty.Remove(1);
				// Moving last means the corruption and relation changes use the person's old
				// party.
				Move(p);
				if (Instance.Data.Achievements)
					_Achievement.Complete(3);
			});
		}
		internal void BuyVote(_Party p) {
			p.RemoveBlack(CostVote, () => {
				Instance.Country.AddCorruption(1);
				Loyalty.RemovePoints(1);
				// Only this person's next vote is redirected; Break clears it back to 0.
				nextVotePartyID = p.ID;
				Refresh();
				Instance.Save();
			});
		}
		internal void BuyPartyVote(_Party p) {
			p.RemoveBlack(CostPartyVote, () => {
				Loyalty.RemovePoints(2);
				Instance.Country.AddCorruption(3);
				// Every lawmaker of the party with Busy 0 is redirected, matching the set that
				// CostPartyVote prices.
				foreach (var lawmaker in Party.Lawmakers.Where(x => x.Busy == 0))
					lawmaker.nextVotePartyID = p.ID;
				Party.Country.Parliament.RefreshPanel();
				Instance.Save();
			});
		}
		internal void Assassinate() {
			Locked = 1;
			Instance.Party.RemoveBlack(CostAssassinate);
			// Queues the ID with a random value from 1 to 6; Locked is set at once.
			Instance.Country.PersonsAssassination.Add(new List<int>() { ID, _Random.Range(1, 6) });
			Instance.Save();
		}
		internal void Fire() {
			// A party is never left empty by firing.
			if (Party.Members.Count <=1)
				return;
			Break(0);
			Party.Members.Remove(this);
			Party.FormerMembers.Add(this);
			// Merit minus faults: Popularity 2, Experience 1, Loyalty 1, Absence 1, Scandals 1
			// give 6 - 4 = 2.
			var number = Popularity.Value * 2 + Experience.Value + Loyalty.Value;
			number -= Absence + Scandals * 3;
			var minVoters = 0.02f;
			var maxVoters = 0.05f;
			switch (Degree) {
				case _Degree.Lawmaker:
					minVoters = 0.03f;
					maxVoters = 0.07f;
					// A fired lawmaker's seat is given to a new lawmaker of the same party.
					if (Seat != null) {
						var lawmaker = Party.AddLawmaker();
						Seat.Person = lawmaker;
						lawmaker.Refresh();
					}
					break;
			}
			// A positive score costs voters scaled by 1+score (2 gives 3 times the roll); a zero
			// or negative score gains voters scaled by 1+|score|.
			if (number > 0)
				Party.RemoveVoters(_Random.Range(minVoters, maxVoters) * (1+number));
			else
				Party.AddVoters(_Random.Range(minVoters, maxVoters) * (1+Math.Abs(number)));
			Party.ChooseLeader();
			Party.Country.Parliament.Plenary.Refresh();
			Instance.Game.RefreshParty();
			Instance.Save();
		}
		internal void Move(_Party p) {
			Break(1);
			// Sent before partyID changes, so it carries the old party's ID.
			_Message.Add(2, ID, Party.ID);
			if (p == Party)
				Log.ERROR(14, "Same Party");
			// Kept because Party follows partyID and points at p after the switch.
			var last = Party;
			if (Leader)
				Loyalty.RemovePoints(12);
			Party.Members.Remove(this);
			p.Members.Add(this);
			partyID = p.ID;
			// Both parties re-elect, since this person may have led the old one and the new one
			// gained a member.
			last.ChooseLeader();
			Party.ChooseLeader();
			Changes += 1;
			switch (Degree) {
				case _Degree.Lawmaker:
					var open = false;
					// With this person's window open, the seat's chair is lowered before the
					// plenary refresh and raised after it.
					if (Window) {
						open = true;
						if (Seat != null)
							if (Seat.Chair != null)
								Seat.Chair.Down();
					}
					Party.Country.Parliament.Plenary.Refresh();
					if (open) {
						if (Seat != null)
							if (Seat.Chair != null)
								Seat.Chair.Up();
					}
					break;
				case _Degree.President:
					Party.Country.Parliament.Government.Refresh();
					break;
			}
			Instance.Game.RefreshWindows();
			Instance.Game.RefreshParty();
			Instance.Save();
		}
		internal void Scandal(int mode) {
			switch (mode) {
				case 0:
					ScandalOutcome(); break;
				case 1:
					// The player's party pays; the scandal is queued with a random value from 1 to
					// 5 and createScandal is set.
					Instance.Party.RemoveBlack(CostScandal, () => {
						Party.Country.PersonsScandal.Add(new List<int>() { ID, _Random.Range(1, 5) });
						createScandal = true;
					});
					break;
			}
		}
		internal void ScandalOutcome() {
			// Counted first, so the prison chance below includes this scandal.
			Scandals++;
			var number = 0f;
			// Bucket 0 of Naivety gives a base penalty of 3, down to 0 for bucket 3.
			switch (_Math.Switch(Instance.Country.Data.Naivety, 30, 50, 70)) {
				case 0: number = 3; break;
				case 1: number = 2; break;
				case 2: number = 1; break;
				case 3: number = 0; break;
			}
			if (Degree == _Degree.President)
				number++;
			if (Leader)
				number++;
			// 10% per scandal, capped at 1: a third scandal gives 30%. Prison adds one more to the
			// penalty.
			if (_Random.Probability(Mathf.Min(0.1f * Scandals, 1))) {
				number++;
				Prison(_Random.Range(20, 60));
				_Message.Add(14, ID);
			} else {
				_Message.Add(10, ID);
			}
			// Voter loss is random between half and all of the penalty: bucket 1 plus leader gives
			// 3, so 1.5 to 3.
			Party.RemoveVoters(_Random.Range(number * 0.5f, number));
		}
		internal void Commemorate() {
			Instance.Party.RemoveMoney(CostCommemorate);
			Commemorated = true;
			if (Party == Instance.Party) {
				// Two random picks, so the same member can gain twice.
				for (int i = 0; i < 2; i++)
					Instance.Party.Members.Random().Loyalty.Add();
			} else {
				Instance.Country.RelationsParties.Set(Instance.Party, Party, _Random.Range(1, 2));
				if (_Random.Probability(0.5f))
					Instance.Party.AddVoters(_Random.Range(0, 0.5f));
			}
			Instance.Save();
		}
		internal void Resign() {
			if (Seat != null) {
				// Saved first, because clearing Person makes Seat return null.
				var seat = Seat;
				// Only a president's seat is emptied; a lawmaker keeps the seat.
				switch (Degree) {
					case _Degree.President:
						Seat.Person = null;
						break;
				}
				Instance.Country.RemoveCorruption(Scandals);
				seat.Refresh();
				seat.Chair.Refresh();
			}
			Degree = _Degree.Activist;
		}
		internal void Leave() {
			Break(0);
			if(Window)
			    Window.Close();
			// Only activists and lawmakers leave the member list and get a seat replacement; every
			// degree ends Retired.
			switch (Degree) {
				case _Degree.Activist:
				case _Degree.Lawmaker:
					_Message.Add(1, ID, Party.ID);
					Party.Members.Remove(this);
					Party.FormerMembers.Add(this);
					if (Degree == _Degree.Lawmaker) {
						try {
							var lawmaker = Party.AddLawmaker();
							Seat.Person = lawmaker;
							lawmaker.Refresh();
						} catch (Exception e) {
							Log.ERROR(ID, Status, Degree, e);
						}
					}
					Party.ChooseLeader();
					break;
			}
			Status = _Status.Retired;
		}
		internal void Die(_DeathType type) {
			// A repeated call does nothing, so messages, voters and records are not added twice.
			if (Status == _Status.Dead)
				return;
			Break(0);
			switch (type) {
				case _DeathType.Natural:
					_Message.Add(7, ID, Age);
					break;
				case _DeathType.Assassination:
					_Message.Add(12, ID, Age);
					// An assassination adds 0.5 to 1.5 voters to the victim's party, twice for a
					// president.
					Party.AddVoters(_Random.Range(0.5f, 1.5f));
					if (Degree == _Degree.President)
						Party.AddVoters(_Random.Range(0.5f, 1.5f));
					break;
			}
			Status = _Status.Dead;
			Party.Country.PersonsDeath.Add(new List<int>() { ID });
			Locked = 1;
			switch (Degree) {
				case _Degree.Lawmaker:
				case _Degree.President:
					// Break has already set Busy to 0; the dead lawmaker or president now keeps
					// code 6.
					Busy = 6;
					break;
			}
			// Keeps the party from having no members.
			if (Party.Members.Count == 0)
				Party.AddActivist();
			AddRecord(4);
			Refresh();
			Instance.Game.RefreshWindows();
			Instance.Save();
		}
		internal void Break(int mode) {
			// Mode 0 also drops prison and assassination entries; mode 1 keeps them.
			if (mode == 0) {
				Party.Country.PersonsAssassination.RemoveAll(x => x[0] == ID);
				Party.Country.PersonsPrison.RemoveAll(x => x[0] == ID);
			}
			nextVotePartyID = 0;
			if (Busy > 0) {
				switch (Busy) {
					case 1:
						// Code 1 cancels this person's unchecked interviews in the coming weeks
						// and redraws their calendar slots.
						foreach (var week in Instance.Country.Calendar.GetNextWeeks().Where(x => x.Element is _Interview)) {
							if (!week.Element.Checked && ((_Interview)week.Element).Member.ID == ID) {
								var index = week.ID;
								week.Element = null;
								Instance.Game.Calendar.Simple.Refresh(index);
							}
						}
						break;
					case 2:
					case 3:
						foreach (var week in Instance.Country.Calendar.GetNextWeeks().Where(x => x.Element is _VoteLaw)) {
							// Only votes in future turns that this person proposes are removed.
							if (week.Turn > Instance.Turn)
								if (((_VoteLaw)week.Element).Person.ID == ID) {
									var index = week.ID;
									week.Element = null;
									Instance.Game.Calendar.Simple.Refresh(index);
								}
						}
						break;
					case 4:
						Party.Country.PersonsAbsence.RemoveAll(x => x[0] == ID);
						break;
					case 5:
						Party.Country.PersonsMission.RemoveAll(x => x[0] == ID);
						break;
					// Codes 6 and 7 have no list here; prison entries are removed only by mode 0.
					case 8:
						Party.Country.PersonsFlyer.RemoveAll(x => x[0] == ID);
						break;
				}
				Busy = 0;
				BusyWeeks = 0;
			}
		}
		internal void Refresh() {
			if (Seat != null) {
				Seat.Refresh();
			}
		}
		internal void Display(Color color) {
			// Only lawmakers with a seat show a vote mark.
			if (Degree == _Degree.Lawmaker) {
				if (Seat != null) {
					Seat.Panel.Vote.sprite = Instance.Country.Data.Parliament.Vote;
					Seat.Panel.Vote.color = color;
				}
			}
		}
#endregion
		[OnDeserializing]
		private void SetCountryRegionDefault(StreamingContext sc) {
		}
		[Serializable]
		public class _Level {
			public int Value;
			public int Points;
			public int[] Levels;
			public int Min;
			public int Max {
				get {
					return Levels.Length;
				}
			}
			internal int PointsNeeded {
				get {
					return Levels[Value];
				}
			}
			internal int PointsLeft {
				get {
					return Levels[Value] - Points;
				}
			}
			public _Level(int[] levels) {
				Value = Min;
				Points = 0;
				Levels = levels;
			}
			internal void Add() {
				// Gains a whole level and drops any points collected.
				if (Value < Max) {
					Points = 0;
					Value++;
				}
			}
			internal void AddPoints(int points) {
				if (Value < Max) {
					Points += points;
					// Needs strictly more than the threshold and carries no surplus: at Value 0
					// with threshold 5, adding 6 gives Value 1 with 0 points, adding 5 gives no
					// level.
					if (Points > Levels[Value]) {
						Points = 0;
						Value++;
					}
				}
			}
			internal void Remove(int amount) {
				// Drops exactly one level and its points, whatever amount is passed.
				if (Value > Min) {
					Points = 0;
					Value--;
				}
			}
			internal void RemovePoints(int points) {
				if (Value >= Min) {
					Points -= points;
					// Falls at most one level per call: Value 2, Points 3, minus 12 gives -9, then
					// Value 1 with -9 + 10 = 1. At Min, points clamp to 0.
					if (Points < 0) {
						if (Value <= Min) {
							Points = 0;
							return;
						}
						Value--;
						Points += Levels[Value];
					}
				}
			}
		}
		public enum _DeathType {
			Natural,
			Assassination
		}
		public enum _Degree {
			None,
			Activist,
			Lawmaker,
			Minister,
			President
		}
		public enum _Sex {
			Man,
			Woman
		}
		public enum _Status {
			Active,
			Dead,
			Retired
		}
	}
}
