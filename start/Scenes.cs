using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Politics.Start
{
	/// <summary>
	/// What Unity's editor and engine did at start: the two scenes' objects, the content and the build asset.
	/// </summary>
	public static class Scenes
	{
		static Build build;

		/// <summary>
		/// The box each pool's callers take from it (Lib.Pool.X.Take(...).GetComponent&lt;Box&gt;()).
		/// </summary>
		static readonly Dictionary<string, Type> boxes = new Dictionary<string, Type> {
			{ "Rank", typeof(UIWorldRankElement) }, { "Yearbook", typeof(UIYearbookBox) }, { "Laws", typeof(UILawBox) },
			{ "Researches", typeof(UIResearchBox) }, { "Persons", typeof(UIPersonBox) }, { "Containers", typeof(UIContainer) },
			{ "Relations", typeof(UIRelationElement) }, { "Missions", typeof(UIMissionBox) }, { "Messages", typeof(UIMessageBox) } };

		/// <summary>
		/// Arrays that the code indexes by number, with the size that it indexes.
		/// </summary>
		static readonly (Type type, string field, Func<Lib, int> size)[] sizes = {
			(typeof(LibSprites), "Achievements", l => l.LibAchievements.Length),
			(typeof(LibSprites), "AchievementsComplete", l => l.LibAchievements.Length),
			(typeof(UIControls), "Elements", l => 11),
			(typeof(UIStandard), "DifficultyImages", l => Enum.GetValues(typeof(_Difficulty._Main)).Length),
			(typeof(UIStandard), "DifficultyValues", l => Enum.GetValues(typeof(_Difficulty._Main)).Length),
			(typeof(UIPartySettings), "Colors", l => l.LibColors.Length),
			(typeof(UICalendar), "Elements", l => 52), // the weeks of a year
			(typeof(UICalendarLaw), "Votes", l => 3),
			(typeof(UICalendarResearch), "Votes", l => 3),
			(typeof(UICalendarResearch), "Researches", l => 3),
			(typeof(UICalendarResearch), "ResearchesObject", l => 3),
			(typeof(UICalendarEvent), "StealValue", l => 2),
			(typeof(UICalendarPollElement), "Values", l => l.LibIdeologies.Length),
			(typeof(UICalendarPollElement), "Sprites", l => l.LibIdeologies.Length),
			(typeof(UIPartyMain), "ideologyValues", l => l.LibIdeologies.Length),
			(typeof(UIPartyMain), "ideologyOutline", l => l.LibIdeologies.Length),
			(typeof(UIPartyMain), "ideologyIcon", l => l.LibIdeologies.Length),
			(typeof(UIRelationElement), "Ideology", l => 2),
			(typeof(UILaw), "Values", l => 4), (typeof(UILaw), "Sprites", l => 4) }; // a law's changes shown

		/// <summary>
		/// Components that the code gets from an element or template object with GetComponent (null: the object itself).
		/// </summary>
		static readonly (Type type, string field, Type component)[] companions = {
			(typeof(UICalendarElement), null, typeof(Button)),
			(typeof(UIAlertsElement), null, typeof(LayoutElement)),
			(typeof(UIChair), null, typeof(Image)),
			(typeof(UICountries), "Country", typeof(UICountriesElement)),
			(typeof(UIFormat), "Line", typeof(HorizontalLayoutGroup)),
			(typeof(UIFormat), "Text", typeof(Text)),
			(typeof(UIFormat), "Image", typeof(Image)) };

		/// <summary>
		/// Fields that the code copies with Instantiate: like prefabs they stay out of the scene.
		/// </summary>
		static readonly (Type type, string fields)[] templates = {
			(typeof(UIAchievements), "Element"), (typeof(UIAlerts), "Element"), (typeof(UICalendarSimple), "Element"),
			(typeof(UICountryHappiness), "Element Model2"), (typeof(UICountryPopulation), "Element"), (typeof(UICountryBudget), "Model2"),
			(typeof(UICountryResearch), "Model2"), (typeof(UIPartyMoney), "Model2"), (typeof(UICountries), "Country"),
			(typeof(UICalendarElection), "ElementPrefab"), (typeof(UICalendarFundraise), "ElementPrefab"), (typeof(UICalendarPoll), "ElementPrefab"),
			(typeof(UICalendarPerson), "PersonElement"), (typeof(UIFormat), "Line Text Image"), (typeof(UILanguages), "Language"),
			(typeof(UILaw), "UILawVote"), (typeof(UILoadgame), "Savegame"), (typeof(UINews), "News"), (typeof(UIPartySettings), "Ideology"),
			(typeof(UIGame), "Seat Panel"), (typeof(UICalendarWindow), "Election Event Law Person Research Interview Poll Referendum Fundraise") };

		/// <summary>
		/// Objects hidden at start: the lock of a country to choose, the covers of a paused game, the tutorial choice (OpenChoice shows it), the tabs' pages (Open shows one), the calendar pages' answers (Initialize/Refresh show those that apply).
		/// </summary>
		static readonly (Type type, string fields)[] hidden = { (typeof(UICountriesElement), "Lock"), (typeof(UIGame), "Lock"), (typeof(UITutorial), "Lock Selection"),
			(typeof(UICountry), "Main Constitution Laws Happiness Population Budget Research Events"), (typeof(UIWorld), "Main Rank Happiness Population Yearbook"), (typeof(UILaw), "Suspend Democracy Lawmaker ConfirmObject"),
			(typeof(UIParty), "Main Money Black Members Relations Missions Messages"),
			(typeof(UIPerson), "Free Flyer ScandalButton Commemorate Absence Scandal Terms TermsLawmaker TermsPresident"),
			(typeof(UIMission), "AcceptObject DeclineObject RewardTextObject RewardMoney RewardBlack"),
			(typeof(UICalendarLaw), "Withdraw LawObject Cost Amendment"), (typeof(UICalendarEvent), "DonateButton FixButton StealButton SupressButton"),
			(typeof(UICalendarInterview), "Media Cost Followers Mission Party Ideology Law Slider ViewPerson ViewMedia ViewMission") };

		/// <summary>
		/// Windows whose labels sit in the button or panel they are named after (BuyValue in Buy, TermsName in Terms).
		/// </summary>
		static readonly Type[] nested = { typeof(UIPerson), typeof(UILaw), typeof(UICalendarLaw), typeof(UICalendarInterview) };

		/// <summary>
		/// Sets the persistent data path and registers scene 0 (Loading) and scene 1 (the Engine, its Lib and the UI).
		/// </summary>
		public static void Register(string dataDir)
		{
			Host.PersistentDataPath = Directory.CreateDirectory(dataDir).FullName;
			// The project's folder that Engine.Screenshot writes into.
			Directory.CreateDirectory(Path.Combine(Host.DataPath, "Screenshot"));
			build = new Build { Version = 5065, Status = _Status.Release, Store = _Store.Generic, Platform = _Platform.Linux, Distribution = _Distribution.Demo };
			Host.RegisterScene(0, "Loading", () => {
				var root = new GameObject("Loading");
				root.AddComponent<Loading>().Build = build;
				Host.Fill(root);
			});
			Host.RegisterScene(1, "Main", BuildMain);
		}

		static void BuildMain()
		{
			var root = new GameObject("Engine");
			var engine = root.AddComponent<Engine>();
			var lib = engine.Lib = root.AddComponent<Lib>();
			foreach (var f in Fields(typeof(Lib), typeof(Component))) f.SetValue(lib, Add(root, f.FieldType));

			var data = Path.Combine(AppContext.BaseDirectory, "Data");
			JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(data, "content.json")), lib);
			lib.LibLanguages[0].File = new TextAsset(File.ReadAllText(Path.Combine(data, "Languages", "English.xml")));
			engine.Changelog = new TextAsset(File.ReadAllText(Path.Combine(data, "Changelog.txt")));
			engine.Build = build;
			// Input is taken once Engine.LateAwake turns the EventSystem on.
			engine.EventSystem = Child(root, "EventSystem").AddComponent<EventSystem>();
			engine.EventSystem.enabled = false;

			// The canvas: menu windows under MenuCanvas (hidden in game), the game's under GameCanvas, the tutorial under TutorialCanvas.
			var ui = lib.LibUI;
			var canvas = Child(root, "Canvas");
			engine.Canvas = ui.Canvas = canvas.AddComponent<Canvas>();
			ui.CanvasScaler = canvas.AddComponent<CanvasScaler>();
			engine.GraphicRaycaster = canvas.AddComponent<GraphicRaycaster>();
			ui.CanvasTransform = (RectTransform)canvas.transform;
			var menu = Child(canvas, "Menu");
			var game = Child(canvas, "Game");
			var tutorial = Child(canvas, "Tutorial");
			ui.MenuCanvas = menu.AddComponent<CanvasGroup>();
			ui.GameCanvas = game.AddComponent<CanvasGroup>();
			ui.TutorialCanvas = tutorial.AddComponent<CanvasGroup>();
			foreach (var f in Fields(typeof(LibUI), typeof(MonoBehaviour)).Where(f => f.FieldType.Namespace == "Politics"))
			{
				var parent = f.Name == "Tutorial" ? tutorial : new[] { "Game", "Genuine", "Benchmarking" }.Contains(f.Name) ? game : new[] { "Desktop", "Overlay", "Debug" }.Contains(f.Name) ? canvas : menu;
				var window = Child(parent, f.Name);
				// Open at start: the desktop frame and the windows around the menu; UI.Initialize opens the main menu.
				window.SetActive(new[] { "Desktop", "System", "Overlay" }.Contains(f.Name));
				f.SetValue(ui, Add(window, f.FieldType));
			}
			// The game's panels are closed game windows (Space closes them); the calendar strip is beside the calendar.
			foreach (var f in Fields(typeof(UIGame), typeof(UIWindow)).Where(f => f.DeclaringType == typeof(UIGame)))
			{
				var panel = Child(ui.Game.gameObject, f.Name);
				panel.SetActive(false);
				var window = (UIWindow)Add(panel, f.FieldType);
				window.Type = UIWindow._Type.Game;
				f.SetValue(ui.Game, window);
			}
			ui.Game.Calendar.Simple = Child(ui.Game.gameObject, "Simple").AddComponent<UICalendarSimple>();
			ui.Game.Calendar.Simple.Calendar = ui.Game.Calendar;

			// Prefabs sit under an inactive object: they never run, their copies are made active.
			var prefabs = Child(root, "Prefabs");
			prefabs.SetActive(false);
			foreach (var f in Fields(typeof(LibPrefabs), typeof(Component)))
			{
				var prefab = Add(Child(prefabs, f.Name), f.FieldType);
				if (prefab is UIWindow window) window.Type = UIWindow._Type.Popup;
				f.SetValue(lib.LibPrefab, prefab);
			}
			var pools = Child(root, "Pools");
			foreach (var f in Fields(typeof(LibPool), typeof(Pool)))
			{
				var pool = Child(pools, f.Name).AddComponent<Pool>();
				pool.Element = Child(prefabs, f.Name);
				Add(pool.Element, boxes[f.Name]);
				f.SetValue(lib.LibPool, pool);
			}

			// Fill, then size the arrays and add the companions of what Fill made, until Fill makes nothing new.
			for (int i = 0; i < 3; i++)
			{
				Host.Fill(root);
				Walk(root.transform, go => Complete(go, lib));
			}
			Host.Fill(root);
			Walk(root.transform, go => {
				// Only the game's panels and popups have a drag handle, in the part of the window that moves.
				if (Get(go, typeof(UIWindow)) is UIWindow window && window.Type != UIWindow._Type.Game && window.Type != UIWindow._Type.Popup) window.Drag = null;
				foreach (var o in Objects(go, hidden)) o.SetActive(false);
				Nest(go);
			});
			Walk(root.transform, go => { foreach (var template in Objects(go, templates)) template.transform.SetParent(prefabs.transform, false); });
			lib.LibPrefab.CalendarWindow.Drag.transform.SetParent(lib.LibPrefab.CalendarWindow.Animation, false);
			lib.LibPrefab.Person.ScandalMoney.transform.SetParent(lib.LibPrefab.Person.ScandalButton.transform, false);
			for (int i = 0; i < lib.LibColors.Length; i++) ui.PartySettings.Colors[i].Data = lib.LibColors[i];
			// The debug console reads what is typed into its field; the General tabs' Debug toggles report to their handler.
			// The desktop settings window has tabs of its own (Fill made them); Lib.UI's are the mobile settings' pages.
			var desktop = ui.SettingsDesktop;
			ui.Debug.InputConsole.onValueChanged.AddListener(_ => ui.Debug.ConsoleInput());
			foreach (var general in new[] { ui.General, desktop.General }) general.DebugToggle.onValueChanged.AddListener(_ => general.Debug(general.DebugToggle));
			// The setup's year slider spans the years a game may start in; it and the name fields report their changes.
			(ui.Standard.TimeSlider.minValue, ui.Standard.TimeSlider.maxValue) = (1990, 2040);
			ui.Standard.TimeSlider.onValueChanged.AddListener(_ => ui.Standard.RefreshSlider());
			ui.Standard.TimeInput.onValueChanged.AddListener(_ => ui.Standard.OnValueChanged());
			ui.PartySettings.InputName.onValueChanged.AddListener(_ => ui.PartySettings.NameCorrection());
			ui.PartySettings.InputAcronym.onValueChanged.AddListener(_ => ui.PartySettings.AcronymCorrection());
			// The tutorial choice's button names are on its buttons.
			foreach (var name in new[] { ui.Tutorial.StartName, ui.Tutorial.ResumeName }) name.transform.SetParent(ui.Tutorial.Selection.transform, false);
			// The end screen's button names are on its buttons (a victory hides View, a defeat Resume).
			ui.End.ViewName.transform.SetParent(ui.End.ViewButton.transform, false);
			ui.End.ResumeName.transform.SetParent(ui.End.ResumeButton.transform, false);
			// The settings' and the Advanced setup's toggles report their changes; the tabs' hints and sound go to the settings window's handlers.
			foreach (var (toggle, handler) in new (Toggle, Action<Toggle>)[] { (ui.General.HintsToggle, ui.Settings.Hint), (ui.Audio.SoundToggle, ui.Settings.Sound),
				(desktop.General.HintsToggle, ui.Settings.Hint), (desktop.Audio.SoundToggle, ui.Settings.Sound), (desktop.Video.FullscreenToggle, desktop.Video.Fullscreen), (desktop.Video.VSyncToggle, desktop.Video.VSync),
				(ui.Settings.HintToggle, ui.Settings.Hint), (ui.Settings.SoundToggle, ui.Settings.Sound), (ui.Settings.VibrationToggle, ui.Settings.Vibration),
				(ui.Video.FullscreenToggle, ui.Video.Fullscreen), (ui.Video.VSyncToggle, ui.Video.VSync), (ui.Advanced.EventsToggle, ui.Advanced.Events),
				(ui.Advanced.ResearchToggle, ui.Advanced.Research), (ui.Advanced.SandboxToggle, ui.Advanced.Sandbox), (ui.Advanced.HardcoreToggle, ui.Advanced.Hardcore) })
				toggle.onValueChanged.AddListener(_ => handler(toggle));
			// The feedback text is the text of its input field, as the editor makes it.
			var feedback = ui.Feedback.InputField.gameObject.AddComponent<InputField>();
			feedback.textComponent = ui.Feedback.InputText;
			ui.Feedback.InputText.transform.SetParent(feedback.transform, false);
			// Buttons carry their clicks as the prefabs wire them (the end screen's buttons and the chair's icon become buttons here).
			var calendar = lib.LibPrefab.CalendarWindow;
			var clicks = new List<(Component, Component, string, object)> {
				(calendar.Fundraise.Wash, calendar.Fundraise, "WashButton", null), (calendar.Election.Buy, calendar.Election, "BuyButton", null),
				(calendar.Menu.ElectionButton, calendar, "PrepareElection", 0), (calendar.Menu.WriteButton, calendar, "PrepareLaw", 0),
				(calendar.Menu.RemoveButton, calendar, "PrepareLaw", 1), (calendar.Menu.InterviewButton, calendar, "PrepareInterview", null),
				(ui.End.ResumeButton.transform, ui.End, "Continue", null), (ui.End.ViewButton.transform, ui.End, "View", null), (ui.Game.Seat.Icon, ui.Game.Seat, "Open", null) };
			// The party window has a tab button for each page (the page's Button where it has one).
			var party = ui.Game.Party;
			foreach (var page in new UIElement[] { party.Main, party.Money, party.Black, party.Members, party.Relations, party.Missions, party.Messages })
			{
				var tab = (page.GetType().GetField("Button")?.GetValue(page) as Button)?.gameObject ?? new GameObject();
				tab.name = page.name + "Button";
				tab.transform.SetParent(party.transform, false);
				clicks.Add((tab.transform, party, "Open", page));
			}
			foreach (var (button, target, method, argument) in clicks)
			{
				if (button.GetComponent<Button>() == null) Complete(button.gameObject.AddComponent<Button>().gameObject, lib);
				Host.Wire(button.GetComponent<Button>().onClick, target, method, argument);
			}
			// The chair starts as the game draws an empty one, its icon off: UIChair.Refresh turns it on when a person sits.
			ui.Game.Seat.Icon.enabled = false;
		}

		static void Complete(GameObject go, Lib lib)
		{
			foreach (var (type, field, size) in sizes)
			{
				var c = Get(go, type);
				var f = type.GetField(field);
				if (c != null && ((Array)f.GetValue(c)).Length < size(lib)) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), size(lib)));
			}
			foreach (var (type, field, component) in companions)
			{
				var c = Get(go, type);
				var target = c == null ? null : field == null ? c.gameObject : (GameObject)type.GetField(field).GetValue(c);
				if (target != null && Get(target, component) == null) Add(target, component);
			}
			// A button comes with its image as target graphic, as the editor makes it.
			if (Get(go, typeof(Button)) is Button button && !(button.targetGraphic is Image)) button.targetGraphic = (Image)(Get(go, typeof(Image)) ?? Add(go, typeof(Image)));
		}

		static void Nest(GameObject go)
		{
			foreach (var c in nested.Select(t => Get(go, t)).Where(c => c != null))
			{
				var fields = c.GetType().GetFields();
				var owners = fields.Where(f => f.FieldType == typeof(Button) || f.FieldType == typeof(GameObject)).ToList();
				foreach (var label in fields.Where(f => f.FieldType == typeof(Text)))
				{
					var owner = owners.Where(f => label.Name.StartsWith(f.Name)).OrderByDescending(f => f.Name.Length).FirstOrDefault();
					var o = owner?.GetValue(c);
					if (o != null) ((Text)label.GetValue(c)).transform.SetParent(((o as Component)?.gameObject ?? (GameObject)o).transform, false);
				}
			}
		}

		/// <summary>
		/// The objects held in the listed fields of the components on go.
		/// </summary>
		static List<GameObject> Objects(GameObject go, (Type type, string fields)[] list)
		{
			var result = new List<GameObject>();
			foreach (var (type, fields) in list)
				if (Get(go, type) is Component c)
					foreach (var field in fields.Split(' '))
					{
						var value = type.GetField(field).GetValue(c);
						result.Add((value as Component)?.gameObject ?? (GameObject)value);
					}
			return result;
		}

		static void Walk(Transform t, Action<GameObject> action)
		{
			action(t.gameObject);
			foreach (Transform child in t) Walk(child, action);
		}

		static Component Get(GameObject go, Type type)
		{
			return (Component)typeof(GameObject).GetMethod("GetComponent").MakeGenericMethod(type).Invoke(go, null);
		}

		static IEnumerable<FieldInfo> Fields(Type owner, Type type)
		{
			return owner.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => type.IsAssignableFrom(f.FieldType));
		}

		static Component Add(GameObject go, Type type)
		{
			return (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null);
		}

		static GameObject Child(GameObject parent, string name)
		{
			var go = new GameObject(name);
			go.transform.SetParent(parent.transform, false);
			return go;
		}
	}
}
