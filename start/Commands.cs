using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

namespace Politics.Start
{
	/// <summary>
	/// The host's commands, one a line: a KeyCode name presses it for one frame; hold KEY / release KEY;
	/// type TEXT types the text into the input field that has the focus;
	/// call Type[.index][.Field].Method [args] does what a click on a button wired to it does; show prints the open
	/// windows with their visible texts; wait [seconds] lets the game run before the next command; quit ends.
	/// </summary>
	public static class Commands
	{
		/// <summary>
		/// Frames to run before the next command is read (set by wait).
		/// </summary>
		public static int Wait;

		/// <summary>
		/// Loads scene 0 and runs the player loop at about 60 frames a second; standard input is read on a
		/// background thread and one command runs between two frames, until quit or the end of the input.
		/// </summary>
		public static void Loop()
		{
			var input = new BlockingCollection<string>();
			new Thread(() => {
				string line;
				while ((line = Console.ReadLine()) != null) input.Add(line);
				input.CompleteAdding();
			}) { IsBackground = true }.Start();

			Host.LoadScene(0);
			var clock = Stopwatch.StartNew();
			var waited = 0;
			for (long frame = 1; ; frame++)
			{
				if (Wait > 0) Wait--;
				else if (Ready() || ++waited > 300)
				{
					waited = 0;
					if (input.TryTake(out var line)) { if (!Run(line)) return; }
					else if (input.IsCompleted) return;
				}
				try { Host.Frame(); } catch (Exception e) { Host.Output(e.ToString()); }
				var ahead = frame * Host.FrameTime * 1000 - clock.ElapsedMilliseconds;
				if (ahead > 0) Thread.Sleep((int)ahead);
			}
		}

		static readonly FieldInfo moving = typeof(UI.Navigation).GetField("Routine", BindingFlags.NonPublic | BindingFlags.Static);

		/// <summary>
		/// The player can act: the main scene takes input (its EventSystem is on, Engine.LateAwake) and no
		/// window move runs (UI.Navigation.Move drops clicks meanwhile); after 5 s the next command runs anyway.
		/// </summary>
		public static bool Ready()
		{
			var engine = UnityEngine.Object.FindObjectsOfType<Engine>().FirstOrDefault();
			return engine != null && engine.EventSystem.enabled && moving.GetValue(null) == null;
		}

		/// <summary>
		/// Runs one command line; false for quit.
		/// </summary>
		public static bool Run(string line)
		{
			var words = Regex.Matches(line, "\"([^\"]*)\"|\\S+").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
			if (words.Length == 0) return true;
			try
			{
				switch (words[0])
				{
					case "quit": return false;
					case "show": Show(); break;
					case "call": Call(words[1], words.Skip(2).ToArray()); break;
					case "hold": Host.Hold(Key(words[1]), true); break;
					case "release": Host.Hold(Key(words[1]), false); break;
					case "type": (UnityEngine.EventSystems.EventSystem.current?.currentSelectedGameObject?.GetComponent<InputField>() ?? throw new ArgumentException("No input field has the focus")).text = line.Substring(line.IndexOf(' ') + 1); break;
					case "wait": Wait = (int)Math.Round((words.Length > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : 1f) / Host.FrameTime); break;
					default: Host.Press(Key(words[0])); break;
				}
			}
			catch (TargetInvocationException e) { Host.Output(e.InnerException.ToString()); }
			catch (Exception e) { Host.Output(e.Message); }
			return true;
		}

		static KeyCode Key(string name)
		{
			if (char.IsLetter(name[0]) && Enum.TryParse(name, true, out KeyCode key)) return key;
			throw new ArgumentException("Unknown command or key: " + name);
		}

		/// <summary>
		/// Calls a public (or static) method of the index-th active component of the type, with the arguments converted to
		/// its parameters (numbers, strings, bools, enum names, a component field's name); an object parameter
		/// left out is the component's own field of that type, as a button wired with it passes. Like a click, it takes
		/// the focus off the field that had it, and it goes through the button wired to the method where there is one.
		/// </summary>
		static void Call(string target, string[] args)
		{
			var parts = target.Split('.');
			var type = typeof(Engine).Assembly.GetTypes().FirstOrDefault(t => t.Name == parts[0] && typeof(Component).IsAssignableFrom(t))
				?? throw new ArgumentException("No component type " + parts[0]);
			var index = parts.Length > 2 && int.TryParse(parts[1], out var n) ? n : 0;
			var component = Active(type).Skip(index).FirstOrDefault() ?? throw new ArgumentException("No active " + parts[0] + (index > 0 ? "." + index : ""));
			// Type[.index].Field.Method acts on the control in that field of the window (TimeSlider.set_value 2005 drags
			// the slider, TimeInput.Select puts the focus on the field).
			if (parts.Length > 3 || parts.Length == 3 && !int.TryParse(parts[1], out _)) type = (component = (Component)type.GetField(parts[parts.Length - 2]).GetValue(component)).GetType();
			// A field holding the control's transform acts on the control (UIFeedback.InputField.Select).
			if (component is Transform && component.GetComponent<Selectable>() is Selectable control) type = (component = control).GetType();
			var name = parts[parts.Length - 1];
			// The click takes the focus off the field that had it; a field's own Select gives it back.
			UnityEngine.EventSystems.EventSystem.current?.SetSelectedGameObject(null);
			// A click on a button that is off or hidden does nothing: the button wired to the method, found by its name
			// (ButtonFire: Fire, Watch: WatchButton, Button: ButtonObject, a list box's Select: its Button).
			var bare = name.StartsWith("Button") && name.Length > 6 ? name.Substring(6) : name;
			var wired = new[] { name, name + "Button", name + "Object", bare, bare + "Button", name == "Select" ? "Button" : name }.Select(n => type.GetField(n)).FirstOrDefault(f => f?.FieldType == typeof(Button));
			// Or the hidden object holding the button (Accept: AcceptObject).
			var holder = type.GetField(name + "Object");
			var hidden = wired == null && holder?.GetValue(component) is GameObject held && !held.activeInHierarchy;
			if (hidden || wired?.GetValue(component) is Button button && !On(button))
			{
				Host.Output(type.Name + "." + (wired ?? holder).Name + " is off: the click does nothing");
				return;
			}
			foreach (var method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).Where(m => m.Name == name && m.GetParameters().Length >= args.Length))
			{
				object[] values;
				try { values = method.GetParameters().Select((p, i) => Value(component, p, i < args.Length ? args[i] : null)).ToArray(); }
				catch (Exception) { continue; }
				// Where the scene wires buttons to the method, the click goes through the one passing these arguments.
				var buttons = Buttons(component.transform).Where(b => Host.Wired(b.onClick, component, name)).ToList();
				if (buttons.Count == 0) method.Invoke(component, values);
				else if (!(buttons.FirstOrDefault(b => Host.Wired(b.onClick, component, name, values)) is Button click)) throw new ArgumentException("No button clicks " + target + " " + string.Join(" ", args));
				else if (On(click)) click.onClick.Invoke();
				else Host.Output(click.name + " (" + type.Name + "." + name + ") is off: the click does nothing");
				return;
			}
			throw new ArgumentException("No public method " + type.Name + "." + name + " taking " + string.Join(" ", args));
		}

		/// <summary>
		/// A button takes a click while it is on and shown, its image too (a chair without a person hides its icon).
		/// </summary>
		static bool On(Button b)
		{
			return b.interactable && b.isActiveAndEnabled && (b.targetGraphic == null || b.targetGraphic.isActiveAndEnabled);
		}

		/// <summary>
		/// The buttons in the object and under it, shown or not.
		/// </summary>
		static IEnumerable<Button> Buttons(Transform t)
		{
			return new[] { t.GetComponent<Button>() }.Where(b => b != null).Concat(t.Cast<Transform>().SelectMany(Buttons));
		}

		static object Value(Component owner, ParameterInfo p, string arg)
		{
			var t = p.ParameterType;
			if (arg == null)
			{
				if (p.HasDefaultValue) return p.DefaultValue;
				var f = owner.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).First(x => t.IsAssignableFrom(x.FieldType));
				return f.GetValue(owner);
			}
			if (t.IsEnum) return Enum.Parse(t, arg, true);
			// An object parameter given by name is the component's field of that name (a tab button wired with its page).
			if (typeof(Component).IsAssignableFrom(t)) return owner.GetType().GetField(arg).GetValue(owner);
			return Convert.ChangeType(arg, t, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Prints each open window (and the desktop frame around the menus, the debug panel) with the texts active in it, in
		/// hierarchy order; an index follows the type when several are open, as call takes it.
		/// </summary>
		static void Show()
		{
			var windows = Active(typeof(MonoBehaviour)).Where(m => m is UIWindow || m is UIDesktop || m is UIDebug).ToList();
			foreach (var window in windows)
			{
				var same = windows.Where(x => x.GetType() == window.GetType()).ToList();
				Host.Output(window.GetType().Name + (same.Count > 1 ? "." + same.IndexOf(window) : ""));
				foreach (var text in window.GetComponentsInChildren<Text>().Where(x => x.enabled && x.text != "" && Owner(x) == window))
					Host.Output("  " + text.text.Replace("\n", "\n  "));
			}
		}

		static Component Owner(Component c)
		{
			for (var t = c.transform; t != null; t = t.parent)
			{
				var owner = (Component)t.GetComponent<UIWindow>() ?? (Component)t.GetComponent<UIDesktop>() ?? t.GetComponent<UIDebug>();
				if (owner != null) return owner;
			}
			return null;
		}

		/// <summary>
		/// The active components of a type, in hierarchy order.
		/// </summary>
		static IEnumerable<Component> Active(Type type)
		{
			var get = typeof(GameObject).GetMethod("GetComponentsInChildren").MakeGenericMethod(type);
			return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)
				.SelectMany(t => ((Array)get.Invoke(t.gameObject, null)).Cast<Component>());
		}
	}
}
