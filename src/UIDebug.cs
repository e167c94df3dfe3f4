/*
 * Runs an in-game debug panel. While it is shown, a coroutine rebuilds a text report of device,
 * screen, game and party state after every half-second wait, and a console field runs named
 * actions from UIGame.Keys. It also drives unattended runs that play the game without input: a
 * benchmark that ends turns and answers votes randomly until turn 52, and a test that mixes turn
 * ends with clicks on random visible buttons. SwitchAuto both starts and stops either run, and the
 * static Record flag is set when the panel opens or a run starts and cleared when either stops.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace Politics {
public class UIDebug : MonoBehaviour {
	internal enum _AutoType {
		Benchmark,
		Test
	}
	internal enum _DebugMode {
		User,
		Tester,
		Developer
	}
	/// <summary>
	/// Set by Activate and left set by Deactivate.
	/// </summary>
	internal static bool Available;
	internal _DebugMode Mode;
	internal static bool Record;
	/// <summary>
	/// Handle of the refresh loop started by Activate, kept so it can be stopped before a restart
	/// or on Deactivate.
	/// </summary>
	private IEnumerator RCalculate;
	/// <summary>
	/// Handle of the running auto routine; null means no run is active, which is how SwitchAuto
	/// decides whether to start or stop.
	/// </summary>
	private IEnumerator RAuto;
	public Text Text;
	public Text Output;
	public InputField InputConsole;
	[NonSerialized]
	private Settings._Data savedSettings;
	private string inputKey = "";
	private Button lastButton;
	/// <summary>
	/// Rebuilds the report from scratch on each call by clearing Text and appending lines. Game
	/// lines appear only in a game, and suffrage, research, party and sandbox money lines appear
	/// only in Tester or Developer mode.
	/// </summary>
	internal void Refresh() {
		Text.text = "";
		Insert("Mode: " + Mode);
		Space();
		Insert("Device: " + SystemInfo.deviceModel);
		Insert("OS: " + SystemInfo.operatingSystem + " " + Application.systemLanguage);
        Insert("UI: " + UI.Mode + "  " + Screen.width + "x" + Screen.height + " " + Screen.currentResolution.refreshRate + "Hz Safe: " + Screen.safeArea.width + "x" + Screen.safeArea.height + " (" + Screen.safeArea.x + ", " + Screen.safeArea.y + ")");
		Insert("Internet: " + Application.internetReachability);
		if (UI.Navigation.inGame) {
			Insert("Game: " + Instance.Data.Mode);
			Space();
			Insert("Turns: " + Instance.Turn + " | Year: " + Instance.Year + " Week: " + Instance.Week);
            Insert("Turn time: " + Engine.BenchmarkTurn.TotalMilliseconds.ToString("000") + "ms  | Average: " + Engine.BenchmarkAverage.ToString("000") + "ms");
            Space();

			if (Mode == _DebugMode.Tester || Mode == _DebugMode.Developer) {
				Insert("Suffrage: " + Instance.Country.SuffrageCitizens.Count + " (" + (Instance.Country.Suffrage * 100).ToString("F1") + "%) " + "Turnout: " + Instance.Country.TurnoutElectionCitizens.Count + " (" + Instance.Country.TurnoutElection.ToString("F1") + "%)");
				Insert("Researches: " + Instance.Country.Researches.Count + "  Available: " + Instance.Country.ResearchesAvailable.Count + "  Total: " + Lib.Researches.Count);
				Insert("Trend:   Ideologies: " + Instance.Country.Ideologies[0].Data.Name + "  Sex: " + Instance.Country.Trends.presidentSex);
				if (Instance.Data.disableEvents)
					Insert("Events: disabled");
				if (Lib.UI.Tutorial.Tutorial != null)
					Insert("Tutorial: " + Lib.UI.Tutorial.Tutorial.Data.ID);
				if (Instance.Data.sandbox) {
					Space();
					Insert("Budget: " + Instance.Country.Budget);
					Insert("Money: " + Instance.Party.Money);
					Insert("Black: " + Instance.Party.Black);
				}
				Space();
				// Parties are listed by voter share, largest first, and the Sum line that follows
				// lets the shares be checked against 100%.
				foreach (_Party party in Instance.Country.Parties.OrderByDescending(x => x.Voters)) {
					Insert(party.Name + " " + party.ID + ": " + party.Voters.ToString("F2") + "% (" + party.Activists.Count + ", " + party.Lawmakers.Count + ") Relation: " + Instance.Country.RelationsParties.Value(Instance.Party, party));
				}
				Insert("Sum: " + Instance.Country.Parties.Sum(x => x.Voters).ToString("F2") + "%");
				Space();
				Insert("Demands: " + Instance.Country.Demands);
				Space();
			}
			Insert("FileName: " + Path.GetFileName(Instance.Data.Directory) + " Build: " + Instance.Data.Build + "/" + Instance.Data.BuildOrigin);
			Space();
		}
		Insert("Version: " + Application.unityVersion + "." +  Main.FullVersion);
		Insert("Release: " + Main.Build.Platform + "." + Main.Build.Store + "." + Main.Build.Distribution + "." + Main.Build.Status);
		Insert("Directory: " + Application.persistentDataPath);
		// Frame rate comes from the smoothed frame time, e.g. 0.0167 s gives 60.
		Insert("FPS: " + (1 / Time.smoothDeltaTime).ToString("F0"));
		Output.text = Log.Output;
	}
	internal void Insert(string line) {
		Text.text += line + "\n";
	}
	internal void Space() {
		Text.text += "\n";
	}
	/// <summary>
	/// Quotes are stripped and the cleaned key is written back to the field, then the key is looked
	/// up in UIGame.Keys and its action invoked. An empty key does nothing, and an unknown one only
	/// logs an error.
	/// </summary>
	public void ConsoleConfirm() {
		if (inputKey.Length > 0) {
			inputKey = inputKey.Replace("\"", "");
			InputConsole.text = inputKey;
			if (UIGame.Keys.Keys.Contains(inputKey)) {
				UIGame.Keys[inputKey]();
				Log.EDITOR("CONSOLE: " + inputKey);
			} else {
				Log.EDITOR("CONSOLE ERROR: NO KEY");
			}
		}
	}
	public void ConsoleClear() {
		inputKey = "";
		InputConsole.text = "";
	}
	/// <summary>
	/// Copies the field's text into inputKey, which ConsoleConfirm reads.
	/// </summary>
	public void ConsoleInput() {
		inputKey = InputConsole.text;
	}
	/// <summary>
	/// Runs until Activate or Deactivate stops it; deactivating the GameObject also ends it.
	/// </summary>
	private IEnumerator Calculate() {
		while (true) {
			Refresh();
			yield return _Routine.Wait05;
		}
	}
	internal void Switch() {
		if (gameObject.activeSelf)
			Deactivate();
		else
			Activate();
	}
	internal void Activate() {
		Available = true;
		gameObject.SetActive(true);
		Record = true;
		InputConsole.Select();
		// Any earlier loop is stopped first, so only one refresh loop runs at a time.
		if (RCalculate != null) {
			StopCoroutine(RCalculate);
			RCalculate = null;
		}
		StartCoroutine(RCalculate = Calculate());
	}
	internal void Deactivate() {
		gameObject.SetActive(false);
		Record = false;
		if (RCalculate != null) {
			StopCoroutine(RCalculate);
			RCalculate = null;
		}
	}
	/// <summary>
	/// Starts a run of the given type when none is active, otherwise stops the active one. The stop
	/// branch restores state according to the type passed, so a stop must use the type that was
	/// started; otherwise the benchmark settings stay changed.
	/// </summary>
	internal void SwitchAuto(_AutoType type) {
		if (RAuto == null) {
			UI.Navigation.Lock(1);
            Engine.Benchmark.Clear();
			switch (type) {
				case _AutoType.Benchmark:
					// Settings are saved before vsync, frame cap, sound and screen sleep are
					// changed, so the stop branch can put them back; a sleepTimeout of -1 keeps
					// the screen awake.
					savedSettings = ExtensionMethods.DeepCloneSerialization(Settings.Data);
					QualitySettings.vSyncCount = 0;
					Application.targetFrameRate = 300;
					Settings.Data.Sound = false;
					_Random.Benchmark = true;
					Screen.sleepTimeout = -1;
					Lib.UI.Benchmarking.gameObject.SetActive(true);
					// The routines run on Main.Mono rather than on this component, so hiding the
					// debug panel doesn't halt them.
					Main.Mono.StartCoroutine(RAuto = BenchmarkRoutine());
					break;
				case _AutoType.Test:
					Log.EDITOR("AUTO TEST - Start");
					Main.Mono.StartCoroutine(RAuto = TestRoutine());
					break;
			}
			Record = true;
		} else {
			switch (type) {
				case _AutoType.Benchmark:
					Settings.Data = savedSettings;
					Settings.Initialize();
					_Random.Benchmark = false;
					// A value of -2 hands screen sleep back to the system setting.
					Screen.sleepTimeout = -2;
					Settings.Initialize();
					Lib.UI.Benchmarking.gameObject.SetActive(false);
					break;
				case _AutoType.Test:
					Log.EDITOR("AUTO TEST Stop");
					break;
			}
			UI.Navigation.Unlock();
			Main.Mono.StopCoroutine(RAuto);
			RAuto = null;
			Record = false;
		}
	}
	/// <summary>
	/// Plays turns back to back. Each pass ends the turn, and when the calendar shows page ID 2 it
	/// waits briefly and votes a random option, drawn from candidates, researches or two choices
	/// depending on the page type.
	/// </summary>
	private IEnumerator BenchmarkRoutine() {
		yield return _Routine.Wait05;
		while (true) {
			Instance.Game.ButtonTurn();
			if (Instance.Game.Calendar.currentWindow && Instance.Game.Calendar.currentWindow.currentPage && Instance.Game.Calendar.currentWindow.currentPage.ID == 2) {
				yield return _Routine.Wait02;
				if (Instance.Game.Calendar.currentWindow.currentPage is UICalendarPerson) {
					Instance.Game.Calendar.currentWindow.currentPage.Vote(_Random.Range(0, ((UICalendarPerson)Instance.Game.Calendar.currentWindow.currentPage).VotePerson.Candidates.Count - 1));
				} else if (Instance.Game.Calendar.currentWindow.currentPage is UICalendarResearch) {
					Instance.Game.Calendar.currentWindow.currentPage.Vote(_Random.Range(0, ((UICalendarResearch)Instance.Game.Calendar.currentWindow.currentPage).Element.Researches.Count - 1));
				} else {
					Instance.Game.Calendar.currentWindow.currentPage.Vote(_Random.Range(0, 2));
				}
			}
			yield return _Routine.Wait05;
			// At turn 52 the run stops itself through SwitchAuto, which restores settings and
			// stops this coroutine. The benchmark window is then opened in the style of the
			// current UI mode.
			if (Instance.Turn == 52) {
				SwitchAuto(_AutoType.Benchmark);
				Lib.UI.MenuCanvas.gameObject.SetActive(true);
				switch (UI.Mode) {
					case _Mode.Mobile:
                        UI.Navigation.Move(Lib.UI.Game, UI.Direction.FORWARD, Lib.UI.Benchmark, null, null);
                        break;
                    case _Mode.Desktop:
                        UI.Navigation.Move(new UIWindow[] { Lib.UI.Game }, UI._Animation.ShiftAlphaNext, UI.Direction.FORWARD, new UIWindow[] { Lib.UI.Benchmark },
						delegate () {
							UI.Navigation.Lock(2);
                            Lib.UI.Game.Lock.gameObject.SetActive(true);
                            Lib.UI.Tutorial.Transform.SetSiblingIndex(3);
                        },
						delegate () {
                            Lib.UI.Game.gameObject.SetActive(true);
                        });
						break;
				}
				yield break;
			}
			// A budget below -150 is raised by the absolute balance, e.g. -200 with a balance of
			// -30 becomes -170.
			if (Instance.Country.Budget < -150)
				Instance.Country.Budget += Math.Abs(Instance.Country.BudgetBalance);
		}
	}
	/// <summary>
	/// Each pass, a random draw either ends a turn, with the same voting as the benchmark, or
	/// clicks one button. A 0.9 probability draw decides whether the button comes from the game
	/// window or from the top open window in the navigation series.
	/// </summary>
	private IEnumerator TestRoutine() {
		while (true) {
			if (_Random.Probability(1)) {
				Instance.Game.ButtonTurn();
				if (Instance.Game.Calendar.currentWindow && Instance.Game.Calendar.currentWindow.currentPage && Instance.Game.Calendar.currentWindow.currentPage.ID == 2) {
					yield return _Routine.Wait02;
					if (Instance.Game.Calendar.currentWindow.currentPage is UICalendarPerson) {
						Instance.Game.Calendar.currentWindow.currentPage.Vote(_Random.Range(0, ((UICalendarPerson)Instance.Game.Calendar.currentWindow.currentPage).VotePerson.Candidates.Count - 1));
					} else if (Instance.Game.Calendar.currentWindow.currentPage is UICalendarResearch) {
						Instance.Game.Calendar.currentWindow.currentPage.Vote(_Random.Range(0, ((UICalendarResearch)Instance.Game.Calendar.currentWindow.currentPage).Element.Researches.Count - 1));
					} else {
						Instance.Game.Calendar.currentWindow.currentPage.Vote(_Random.Range(0, 2));
					}
				}
			} else {
				List<Button> buttons = Lib.UI.Game.GetComponentsInChildren<Button>().ToList();
				if (_Random.Probability(0.9f) && UI.Navigation.Series.Last() && UI.Navigation.Series.Last().isOpen) {
					buttons = UI.Navigation.Series.Last().GetComponentsInChildren<Button>().ToList();
				}
				// Buttons named Pause are dropped, as is any button that is hidden, disabled, not
				// interactable or not hit by raycasts, leaving only clickable ones.
				buttons.RemoveAll(x => x.name == "Pause");
				buttons.RemoveAll(x => !x.gameObject.activeInHierarchy);
				buttons.RemoveAll(x => !x.isActiveAndEnabled);
				buttons.RemoveAll(x => !x.interactable);
				buttons.RemoveAll(x => !x.targetGraphic.raycastTarget);
				buttons.RemoveAll(x => x.image != null && !x.image.enabled);
				buttons.RemoveAll(x => !x.gameObject.activeSelf);
				if (buttons.Count > 0) {
					Button button = buttons.Random();
					// One frame passes before the click, and lastButton keeps the last clicked
					// button.
					yield return null;
					button.onClick.Invoke();
					lastButton = button;
				}
			}
			yield return _Routine.Wait002;
			if (Instance.Country.Budget < -150)
				Instance.Country.Budget += Math.Abs(Instance.Country.BudgetBalance);
			// Party money under 100 is topped up by 100, along with 50 black money.
			if (Instance.Party.Money < 100) {
				Instance.Party.AddMoney(100);
				Instance.Party.AddBlack(50);
			}
		}
	}
}
}
