/*
 * Holds the world state (countries, organisations, yearbooks, the history of main ideologies and
 * the trend timers) and drives each weekly turn. Initialize builds this state for a new game,
 * while Load repairs state that was restored from a save. EndWeek checks for pending calendar
 * choices and for the end of the game, then starts WeekRoutine as a coroutine. The handle of that
 * coroutine, kept in Instance.RTurn, blocks further turns until it is cleared. Rankings are
 * recomputed on every read, using live values for the player's country and AI values for all
 * others.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System;
using System.Runtime.Serialization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.CrashReportHandler;

namespace Politics {
	[Serializable]
	public class _World {
		internal List<_Country> Countries;
		internal List<_Yearbook> Yearbooks;
		internal List<_Organisation> Organizations;
		/// <summary>
		/// One ideology ID is appended each year, and mainIdeologyID reads the newest entry.
		/// </summary>
		internal List<int> MainIdeology;
		/// <summary>
		/// Parameter ranked this year. RankParametersValue indexes RankParameters with parameterID
		/// - 1, so the player's Parameters list must be ordered by ID starting at 1.
		/// </summary>
		internal int parameterID;
		internal _Trends Trends;

		internal int mainIdeologyID => MainIdeology.Last();
		internal int maxParameter => Instance.Country.AvailableLawsParameter(parameterID);
		internal int Population => Instance.Country.Population + Instance.Country.Competitors.Sum(x => x.AI.Population);
		/// <summary>
		/// Ties on points are broken by population.
		/// </summary>
		internal List<_Country> RankPoints => Countries.OrderByDescending(x => x.Points).ThenByDescending(x => Instance.Country == x ? x.Population : x.AI.Population).ToList();
		internal List<_Country> RankPopulation => Countries.OrderByDescending(x => Instance.Country == x ? x.Population : x.AI.Population).ToList();
		/// <summary>
		/// Growth is measured against the last yearbook entry, so YearbookPopulation must not be
		/// empty or Last throws.
		/// </summary>
		internal List<_Country> RankPopulationChange => Countries.OrderByDescending(x => Instance.Country == x ? x.Population - x.YearbookPopulation.Last() : x.AI.Population - x.YearbookPopulation.Last()).ToList();
		internal List<_Country> RankHappiness => Countries.OrderByDescending(x => Instance.Country == x ? x.Happiness : x.AI.Happiness).ToList();
		/// <summary>
		/// Gives one ranking per parameter of the player's country, in that order. AI parameters
		/// are int arrays of ID and value, while the player's are objects with a Supply. Each read
		/// sorts every country once per parameter.
		/// </summary>
		internal List<List<_Country>> RankParameters { get {
				var result = new List<List<_Country>>();
				foreach (var parameter in Instance.Country.Parameters)
					result.Add(Countries.OrderByDescending(x => Instance.Country != x ? x.AI.Parameters.First(y => y[0] == parameter.ID)[1] : x.Parameters.First(y => y.ID == parameter.ID).Supply).ToList());
				return result;
		} }
		internal List<int> RankParametersValue { get {
				var result = new List<int>();
				// Values in the same order as the current parameter's ranking, so index i matches
				// RankParameters[parameterID - 1][i].
				foreach (var country in RankParameters[parameterID - 1])
					result.Add(country == Instance.Country ? country.Parameters.First(x => x.ID == parameterID).Supply : country.AI.Parameters.First(x => x[0] == parameterID)[1]);
				return result;
		} }
		
		/// <summary>
		/// Builds a new flattened list on each read.
		/// </summary>
		internal List<_Party> Parties {
			get {
				var result = new List<_Party>();
				foreach (var country in Countries)
					result.AddRange(country.Parties);
				return result;
			}
		}
		internal List<_Party> PartiesActive {
			get {
				var result = new List<_Party>();
				foreach (var country in Countries)
					result.AddRange(country.PartiesActive);
				return result;
			}
		}

		internal void Initialize() {
			// Refreshing stays off while the world is built and is turned back on before
			// Game.Initialize.
			Instance.Game.refreshActive = false;
			MainIdeology = new List<int>() { Lib.Ideologies.Random().ID };
			Organizations = new List<_Organisation>();
			foreach (var organisation in Lib.Organizations)
				Organizations.Add(new _Organisation(organisation));

			var countriesData = new List<_CountryData>();
			foreach (var data in Lib.Countries.Values) {
				// Regions are included only when one is the player's chosen country.
				if (data.Type == _CountryData._Type.Country)
					countriesData.Add(data);
				else if (data.Type == _CountryData._Type.Region && Instance.Data.CountryID == data.ID)
					countriesData.Add(data);
			}

			Countries = new List<_Country>();
			foreach (var data in countriesData) {
				var country = new _Country(data);
				// The country is added before its Initialize runs, so the list already contains it
				// at that point.
				Countries.Add(country);
				country.Initialize();
			}

			parameterID = Instance.Country.ParametersActive.RandomOrDefault().ID;
			// Instance.Year counts from 1, so Year-1 indexes the current year.
			Yearbooks = new List<_Yearbook>() { new _Yearbook(Instance.Country.Calendar.Years[Instance.Year-1]) };
			Trends = new _Trends(this);
			Instance.Game.refreshActive = true;
			Instance.Game.Initialize();
			CrashReportHandler.SetUserMetadata("savegame_buildorigin", Instance.Data.BuildOrigin.ToString());
		}
		internal void Load() {
			// Restores World and the delegate table, which are not serialized.
			Trends.Initialize(this);
			foreach (var country in Countries)
				country.Load();
			foreach (var organisation in Organizations) {
				// Null Like and Dislike arrays become empty so that later code can iterate over
				// them.
				if (organisation.Like == null)
					organisation.Like = new int[] { };
				if (organisation.Dislike == null)
					organisation.Dislike = new int[] { };
			}
			CrashReportHandler.SetUserMetadata("savegame_buildorigin", Instance.Data.BuildOrigin.ToString());
		}
		internal void EndWeek() {
			// While a turn coroutine is running, repeated presses do nothing.
			if (Instance.RTurn != null)
				return;
			if (UIDebug.Record)
				Log.Start();
			// Once the game has an outcome and the player has not chosen to continue, the turn
			// button leads to the end of the game instead.
			if (Instance.Data.StatusID > 0 && !Instance.Data.Continue) {
				Instance.Game.ButtonEnd();
				return;
			}
			// A pending calendar selection takes the turn's place. It is confirmed only if its
			// requirements are met, and the week does not advance either way.
			if (Instance.Game.Calendar.SelectedConfirm != null) {
				if (Instance.Game.Calendar.SelectedRequirements())
					Instance.Game.Calendar.SelectedConfirm();
				return;
			}
			if (Instance.Country.Calendar.Week.Element != null) {
				if (!Instance.Country.Calendar.Week.Element.Checked) {
					Instance.Game.Calendar.Open(Instance.Country.Calendar.Week);
					return;
				}
				Instance.Country.Calendar.Week.Element.Checked = true;
			}
			Instance.Game.refreshActive = false;
			if (Instance.Game.Calendar.currentWindow != null)
				Instance.Game.Calendar.currentWindow.Close();
			switch (Instance.Data.Mode) {
				case Instance._Mode.Standard:
				case Instance._Mode.Advanced:
				case Instance._Mode.Random:
					// A countdown for the rating prompt in release builds. For example, Rate 3
					// shows the prompt on the third eligible turn, and the save stores the 0 so
					// the prompt is not shown again.
					if (Main.Build.Status == _Status.Release && Main.rate && Settings.Data.Rate > 0) {
						Settings.Data.Rate--;
						if (Settings.Data.Rate == 0) {
							Instance.Game.ButtonRate();
							Settings.Save();
						}
					}
				break;
			}
			// RTurn is assigned before the coroutine body runs. Everything up to the first yield
			// runs inside this StartCoroutine call.
			Main.Mono.StartCoroutine(Instance.RTurn = WeekRoutine());
		}
		IEnumerator WeekRoutine() {
			Instance.Data.Turn++;
			Instance.Game.TurnImage.color = UI.ColorDisabled;
			Instance.Game.TurnButton.interactable = false;

			Trends.EndWeek();
			foreach (var country in Countries)
				country.EndWeek();
			// After the countries' EndWeek, week 1 means a new year has begun.
			if (Instance.Week == 1)
				EndYear();

			Instance.Game.Alerts.RemoveAll();
			if (Instance.Turn == 2 && Instance.Data.Mode != Instance._Mode.Tutorial && !Instance.Data.hardcore)
				_Mission.Add(1, true);

			// Defeat comes from projected money. For example, Money 10 and MoneyBalance -15 give
			// -5.
			if (Instance.Party.Money + Instance.Party.MoneyBalance < 0)
				Instance.Data.Complete(Instance._Status.Defeat, 1, new int[] { Instance.Country.ID, 1 });

			if (Instance.Country.Budget < _Country.minimumBudget)
				Instance.Data.Complete(Instance._Status.Defeat, 2, new int[] { Instance.Country.ID, 0 });

			// Both threads run alongside the rest of the routine and are never joined.
			TEndWeekSystem.Start();
			TEndWeekStatistics.Start();

			if (Instance.Data.Achievements) {
				if (Instance.Country.Happiness <= -7)
					_Achievement.Complete(4);

				if(Instance.Country.Democracy<= 35)
					_Achievement.Complete(8);

				if(Instance.Country.Democracy >= 90)
					_Achievement.Complete(10);

				if (Instance.Country.Corruption >= 85)
					_Achievement.Complete(11);

				if (Instance.Turn >= 10000)
					_Achievement.Complete(9);

				var hostile = 0;
				// Counts competitors whose relation with the player's party is below -15.
				for (int i = 0; i < Instance.Party.Competitors.Count; i++)
					if (Instance.Country.RelationsParties.Value(Instance.Party, Instance.Party.Competitors[i]) < -15)
						hostile++;
				// With no competitors, hostile and Count are both 0 and the achievement completes.
				if (hostile == Instance.Party.Competitors.Count)
					_Achievement.Complete(15);

				if (Instance.Country.LifeExpectancy >= 85)
					_Achievement.Complete(16);

				if (Instance.Party.Age >= 75)
					_Achievement.Complete(7);
			}

			if (UIDebug.Record) {
				Engine.BenchmarkTurn = Log.Stop();
				// The newest timing goes first, and the oldest is dropped once there are more than
				// 45.
				Engine.Benchmark.Insert(0, Engine.BenchmarkTurn.Milliseconds);
				if (Engine.Benchmark.Count > 45) 
					Engine.Benchmark.RemoveAt(Engine.Benchmark.Count - 1);
			}

			Audio.Play(Lib.Audio.Turn, Lib.Audio.Game);
			Main.Mono.StartCoroutine(Instance.RCalendar = Instance.Game.Calendar.Simple.NextWeek());
			// The routine always yields at least one frame, then polls each frame until RCalendar
			// becomes null.
			yield return null;
			while (Instance.RCalendar != null)
				yield return null;

			// The autosave happens only after the calendar's week change has finished.
			Instance.Save(Instance._Type.Auto);

			Instance.Game.refreshActive = true;
			Instance.Game.Refresh();
			Instance.Country.Parliament.RefreshPanel();

			Instance.Game.TurnImage.color = Color.white;
			Instance.Game.TurnButton.interactable = true;
			// RTurn is cleared before the auto-turn check so that the chained EndWeek call passes
			// its guard.
			Instance.RTurn = null;

			// Holding the turn control chains straight into the next turn, unless a tutorial is
			// open or navigation is locked.
			if (Settings.Controls.Turn.Active()) {
				if (_Tutorial.isActive)
					Lib.UI.Tutorial.Close();
				else if (!UI.Navigation.Locked)
					Instance.World.EndWeek();
			}
		}
		/// <summary>
		/// Each access creates a new Thread, so Start can be called on it every week.
		/// </summary>
		Thread TEndWeekSystem => new Thread(EndWeekSystem);
		Thread TEndWeekStatistics => new Thread(EndWeekStatistics);
		void EndWeekSystem() {
			_Random.Value = new System.Random();
		}
		void EndWeekStatistics() {
			Statistics.Data.Turns++;
			// Every 20th turn adds one to the current country's favourite count.
			if (Instance.Turn % 20 == 0)
				Statistics.Data.FavouriteCountry.Add(Instance.Data.CountryID, 1);

			if (Instance.Turn > Statistics.Data.MaxTurns) Statistics.Data.MaxTurns = Instance.Turn;
			if (Instance.Country.Points > Statistics.Data.MaxPoints) Statistics.Data.MaxPoints = Instance.Country.Points;
			if (Instance.Country.Population > Statistics.Data.MaxPopulation) Statistics.Data.MaxPopulation = Instance.Country.Population;
			if (Instance.Country.Happiness > Statistics.Data.MaxHappiness) Statistics.Data.MaxHappiness = Instance.Country.Happiness;
			if (Instance.Country.Budget > Statistics.Data.MaxBudget) Statistics.Data.MaxBudget = Instance.Country.Budget;
			if (Instance.Party.Voters > Statistics.Data.MaxVoters) Statistics.Data.MaxVoters = Instance.Party.Voters;
			Statistics.Save();
		}

		void EndYear() {
			foreach (var country in Countries)
				country.EndYear();

			// The new main ideology always differs from the previous one.
			MainIdeology.Add(Lib.Ideologies.Where(x => x.ID != MainIdeology.Last()).RandomOrDefault().ID);
			parameterID = Instance.Country.ParametersActive.RandomOrDefault().ID;
			EndYearPoints();
			EndYearYearbook();

			// Both ad flags are reset once a year.
			Settings.Data.Ad1 = false;
			Settings.Data.Ad2 = false;
			Settings.Save();

			// The year's statistics are in before the week's statistics thread saves them.
			EndYearStatistics();
		}
		void EndYearPoints() {
			// The top population grower gets one point here and another in the loop. With 7
			// countries, half rounds down to 3, so first place gains 2 points and second and third
			// gain 1 each.
			RankPopulationChange[0].Points++;
			var half = Countries.Count / 2f;
			half = _Math.RoundDown(half);
			for (int i = 0; i < half; i++)
				RankPopulationChange[i].Points++;

			// Every country tied with the top value for this year's parameter gains a point.
			var top = RankParametersValue[0];
			for (int i = 0; i < Countries.Count; i++)
				if (RankParametersValue[i] == top) RankParameters[parameterID - 1][i].Points++;
		}
		void EndYearYearbook() {
			Instance.Country.AddYearbook();
			foreach (var competitor in Instance.Country.Competitors)
				competitor.AddYearbookAI();

			// Closes the finished year's yearbook and opens one for the year now starting.
			Yearbooks.Last().Release();
			Yearbooks.Add(new _Yearbook(Instance.Country.Calendar.Years[Instance.Year-1]));
		}
		void EndYearStatistics() {
			_Analytics.Add("game_years");
			switch (Instance.Year) {
				// Runs after the year has rolled over, so Year 2 marks the end of the first year.
				case 2:	_Analytics.Add("game_year1"); break;
				case 4:	_Analytics.Add("game_year3");	break;
				case 6:	_Analytics.Add("game_year5"); break;
				case 11: _Analytics.Add("game_year10"); break;
				case 21: _Analytics.Add("game_year20"); break;
				case 31: _Analytics.Add("game_year30"); break;
				case 51: _Analytics.Add("game_year50"); break;
				case 71: _Analytics.Add("game_year70"); break;
			}
			switch (Instance.Data.Mode) {
				case Instance._Mode.Standard:
				case Instance._Mode.Random:
					// Difficulty is recorded each year in Standard and Random modes only.
					Statistics.Data.Difficulties.Add(Instance.Data.Difficulty.Value);
					break;
			}
		}

		internal int PopulationIDs = 1;

		[OnDeserializing]
		void SetCountryRegionDefault(StreamingContext sc) {

		}
		
		[Serializable]
		public class _Trends {
			[NonSerialized] internal _World World;
			[NonSerialized] internal Dictionary<int, _TrendFunc> List;

			internal Dictionary<int, _Trend> Elements;

			public _Trends(_World world) {
				Initialize(world);
				Elements = new Dictionary<int, _Trend>();
				foreach(var entry in List)
					Elements.Add(entry.Key, new _Trend(entry.Key));
				// Timer 1 starts with a random cooldown drawn between 30 and 80.
				Elements[1].Cooldown = _Random.Range(30, 80);
			}
			internal void Initialize(_World world) {
				World = world;
				List = new Dictionary<int, _TrendFunc>() { { 1,set_hints } };
			}
			internal void EndWeek() {
				foreach(var entry in Elements) {
					// A timer whose EndWeek returns true runs its handler.
					if (entry.Value.EndWeek()) {
						Set(entry.Key);
					}
				}
			}
			internal void Set(int id) {
				List[id](Elements[id]);
			}
			void set_hints(_Trend trend) {
				// Each firing has a 10% chance to show a hint the player has not seen yet. If the
				// roll fails or no hints are left, the cooldown is not reset. Otherwise it is
				// reset to 50-150 with 80% chance, or to 30-60.
				if(_Random.Probability(0.1f)) {
					List<_Hint> hints = Lib.Hints.Where(x => !Settings.Data.Hints.Any(y => y == x.Key)).Select(x => x.Value).ToList();
					if (hints.Count > 0) {
						_Hint.Add(hints.Random().ID);
						if (_Random.Probability(0.8f))
							trend.Cooldown = _Random.Range(50, 150);
						else
							trend.Cooldown = _Random.Range(30, 60);
					}
				}
			}
		}
	}
}
