/*
 * Holds the game's static user-interface state: screen and canvas measures, palette colours, the
 * display mode and the scaling of desktop layouts. Initialize must run first, because it stores
 * the Engine whose coroutines and EventSystem later calls use; it then applies desktop mode
 * through SetMode, which in turn calls Scale. Navigation swaps one set of windows for another
 * through one coroutine at a time. Move records Last, Current and Next, runs the before callback
 * and starts MoveRoutine, which slides and fades the windows frame by frame and finally promotes
 * Next to Current. Lock and Unlock switch raycast blocking on the game, menu and tutorial
 * canvases.
 */
using System.IO;
using System.Linq;
using System.Threading;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

using Politics;
using _Math = Politics._Math;

namespace Politics
{
	public class UI
	{
		/// <summary>
		/// Host object. Move starts its coroutines on it and SetMode sets the drag threshold of its
		/// EventSystem, so it must be assigned before either runs.
		/// </summary>
		internal static Engine Engine;

		/// <summary>
		/// Set to Desktop by Initialize. Scale lays anything out only while it is Desktop, and
		/// SetMode applies the mobile resolution only when it is Desktop.
		/// </summary>
		internal static _Mode ModeReference;
		/// <summary>
		/// Screen size in pixels as of the last Scale call.
		/// </summary>
		internal static float savedWidth;
		internal static float savedHeight;
		/// <summary>
		/// Layout scale factors written by Scale: 1 in mobile mode, and derived from screen height
		/// and the zoom setting in desktop mode.
		/// </summary>
		internal static float sizeSmall;
		internal static float sizeNormal;
		/// <summary>
		/// Edge of a square alert cell in canvas units. Scale recomputes it on desktop and resets
		/// it to 70 on mobile.
		/// </summary>
		internal static float sizeAlerts = 70f;

		/// <summary>
		/// Portrait reference size. refWidth is also the slide distance of the fading animations
		/// and a bound in the alert and header formulas, and refHeight is the base of the vertical
		/// shift in Scale.
		/// </summary>
		internal const float refWidth = 720f;
		internal const float refHeight = 1280f;

		/// <summary>
		/// Text colour pairs for normal, positive, neutral and negative values, each a fill with
		/// its outline; the normal outline has alpha 0 and so draws nothing.
		/// </summary>
		internal static Color ColorNormal = new Color32(255, 255, 255, 255);
		internal static Color ColorNormalOutline = new Color32(255, 255, 255, 0);
		internal static Color ColorPositive = new Color32(74, 255, 0, 255);
		internal static Color ColorPositiveOutline = new Color32(0, 125, 31, 128);
		internal static Color ColorNeutral = new Color32(255, 217, 59, 255);
		internal static Color ColorNeutralOutline = new Color32(195, 109, 0, 255);
		internal static Color ColorNegative = new Color32(255, 28, 28, 255);
		internal static Color ColorNegativeOutline = new Color32(162, 0, 0, 200);
		/// <summary>
		/// Mostly transparent, with alpha 70 of 255.
		/// </summary>
		internal static Color ColorDisabled = new Color32(200, 100, 0, 70);

		/// <summary>
		/// Default transition for the Move overloads that take none: Shift on mobile and ShiftAlpha
		/// on desktop, as chosen by SetMode.
		/// </summary>
		internal static _Animation Animation;

		/// <summary>
		/// Set true by desktop mode and false by mobile mode.
		/// </summary>
		internal static bool Drag;

		/// <summary>
		/// Anchored positions of the ShiftScale elements, captured on the first desktop Scale, so
		/// later calls offset from the originals instead of piling shifts on top of each other.
		/// </summary>
		private static List<Vector2> rememberScale;

		/// <summary>
		/// Smootherstep easing, 6t^5 - 15t^4 + 10t^3. It maps 0 to 0, 0.5 to 0.5 and 1 to 1 with
		/// zero slope at both ends, and 0.25 to about 0.10, so slides start and stop gently.
		/// </summary>
		public static float Function(float t)
		{
			return t * t * t * (t * (6f * t - 15f) + 10f);
		}

		public class Navigation
		{
			internal static List<UIWindow> Series = new List<UIWindow>();

			/// <summary>
			/// Set by Lock and cleared by Unlock; Unlock does nothing while this is false.
			/// </summary>
			internal static bool Locked;

			internal static int LockedMode;

			/// <summary>
			/// Move sets Last and Current both to the first current window; MoveRoutine then
			/// replaces Current with Next at the end.
			/// </summary>
			internal static UIWindow Last;

			internal static UIWindow Current;

			internal static UIWindow Next;

			/// <summary>
			/// The running transition, or null when idle; while it is set, further Move calls
			/// return at once.
			/// </summary>
			private static IEnumerator Routine;

			/// <summary>
			/// Off-screen start and end points, one width to either side of the centre, shared by
			/// every branch of MoveRoutine.
			/// </summary>
			private static UnityEngine.Vector2 left;
			private static UnityEngine.Vector2 right;
			private static float width;

			/// <summary>
			/// Progress per second: a slide lasts about 1/3.5, roughly 0.29 s, or about 18 frames
			/// at 60 fps.
			/// </summary>
			private const float speed = 3.5f;

			/// <summary>
			/// Fade speed relative to progress. At 1.1 the fade completes when progress reaches
			/// about 0.91, and Mathf.Lerp clamps it after that.
			/// </summary>
			private static float alphaRate;

			private static float progress;
			private static float curve;

			/// <summary>
			/// Scratch buffers for the windows being moved and their start points, reused across
			/// moves; a move can take at most five windows per side.
			/// </summary>
			private static RectTransform[] _current = new RectTransform[5];
			private static RectTransform[] _next = new RectTransform[5];
			private static Vector2[] _currentStart = new Vector2[5];
			private static Vector2[] _nextStart = new Vector2[5];

			/// <summary>
			/// True while the game window is showing or is the target of the running move.
			/// </summary>
			internal static bool inGame
			{
				get
				{
					if (Current == Lib.UI.Game || Next == Lib.UI.Game)
					{
						return true;
					}

					return false;
				}
			}

			/// <summary>
			/// Overloads wrap single windows into arrays, and those without an animation argument
			/// use UI.Animation.
			/// </summary>
			internal static void Move(UIWindow current,
									  _Animation animation,
									  Direction direction,
									  UIWindow next,
									  Action before = null,
									  Action after = null)
			{
				Move(new UIWindow[] { current }, animation, direction, new UIWindow[] { next }, before, after);
			}

			internal static void Move(UIWindow current,
									  Direction direction,
									  UIWindow next,
									  Action before = null,
									  Action after = null)
			{
				Move(new UIWindow[] { current }, Animation, direction, new UIWindow[] { next }, before, after);
			}

			internal static void Move(UIWindow[] current,
									  Direction direction,
									  UIWindow[] next,
									  Action before = null,
									  Action after = null)
			{
				Move(current, Animation, direction, next, before, after);
			}

			/// <summary>
			/// Every overload ends here.
			/// </summary>
			internal static void Move(UIWindow[] current,
									  _Animation animation,
									  Direction direction,
									  UIWindow[] next,
									  Action before = null,
									  Action after = null)
			{
				// A transition is already running, so the call is dropped and neither before nor
				// after is invoked.
				if (Routine != null) { return; }

				if (Mode == _Mode.Desktop) { Audio.Play(Lib.Audio.Click, Lib.Audio.Menu); }

				// Only the first window of each array is recorded as Last, Current and Next.
				Last = current[0];
				Current = current[0];
				Next = next[0];

				if (before != null) { before(); }

				// Routine is assigned before StartCoroutine runs the first step, so a routine that
				// finishes without yielding can still clear it at its end.
				Engine.StartCoroutine(Routine = MoveRoutine(current, animation, direction, next, after));
			}

			private static Vector2 middle = new Vector2(0f, 0f);

			/// <summary>
			/// Every branch leaves next windows at the centre plus their OffsetNavigation and
			/// deactivates current windows. Animation None, or UP and DOWN directions, skip the
			/// loop and snap straight to that end state, opening the next windows there.
			/// </summary>
			private static IEnumerator MoveRoutine(UIWindow[] current, _Animation animation, Direction direction, UIWindow[] next, Action after)
			{
				for (int i = 0; i < current.Length; ++i)
					_current[i] = current[i].Transform;

				for (int i = 0; i < next.Length; ++i)
					_next[i] = next[i].Transform;

				// Progress stays 0 in branches that have no loop, and the final placement relies
				// on that.
				progress = 0f;

				switch (animation)
				{
					// Shift slides by the real canvas width at full opacity. FORWARD brings the
					// next windows in from the right while the current ones leave to the left, and
					// BACK mirrors that.
					case _Animation.Shift: 
						width = canvasWidth;
						left = new Vector2(-width, 0f);
						right = new Vector2(width, 0f);

						switch (direction)
						{
							case Direction.FORWARD:

								for (int i = 0; i < next.Length; ++i)
								{
									next[i].Open(null);
									next[i].gameObject.SetActive(true);
									// Shift starts next windows at the bare edge point; their
									// OffsetNavigation is added only to the target.
									_next[i].localPosition = right;
									_nextStart[i] = right;
								}
								
								for (int i = 0; i < current.Length; ++i)
									_currentStart[i] = _current[i].localPosition;

								// Each frame adds progress and eases it; the loop ends on the
								// first frame where progress reaches 1 or more.
								while (progress < 1f)
								{
									yield return null;
									progress = progress + UnityEngine.Time.smoothDeltaTime * speed;

									curve = Function(progress);

									for (int i = 0; i < current.Length; ++i)
										_current[i].localPosition = Vector2.Lerp(_currentStart[i], left + current[i].OffsetNavigation, curve);
									
									for (int i = 0; i < next.Length; ++i)
										_next[i].localPosition = Vector2.Lerp(_nextStart[i], middle + next[i].OffsetNavigation, curve);
								}

								break;
							case Direction.BACK: 

								for (int i = 0; i < next.Length; ++i)
								{
									next[i].Open(null);
									next[i].gameObject.SetActive(true);
									_next[i].localPosition = left;
									_nextStart[i] = left;
								}

								for (int i = 0; i < current.Length; ++i)
									_currentStart[i] = _current[i].localPosition;

								while (progress < 1f)
								{
									yield return null;
									progress = progress + UnityEngine.Time.smoothDeltaTime * speed;

									curve = Function(progress);

									for (int i = 0; i < current.Length; ++i)
										_current[i].localPosition = Vector2.Lerp(_currentStart[i], right + current[i].OffsetNavigation, curve);

									for (int i = 0; i < next.Length; ++i)
										_next[i].localPosition = Vector2.Lerp(_nextStart[i], middle + next[i].OffsetNavigation, curve);
								}

								break;
						}
						break;
					// ShiftAlpha slides by the fixed 720 reference width and crossfades: current
					// windows go from alpha 1 to 0 and next ones from 0 to 1.
					case _Animation.ShiftAlpha: 
						width = refWidth;
						left = new Vector2(-width, 0f);
						right = new Vector2(width, 0f);
						alphaRate = 1.1f;

						for (int i = 0; i < current.Length; ++i)
						{
							// A CanvasGroup is added where missing so the alpha can be driven.
							if (current[i].GetComponent<CanvasGroup>() == null) { current[i].gameObject.AddComponent<CanvasGroup>(); }
							current[i].gameObject.GetComponent<CanvasGroup>().alpha = 1f;
						}

						for (int i = 0; i < next.Length; ++i)
						{
							if (next[i].GetComponent<CanvasGroup>() == null) { next[i].gameObject.AddComponent<CanvasGroup>(); }
							next[i].gameObject.GetComponent<CanvasGroup>().alpha = 0f;
						}

						switch (direction)
						{
							case Direction.FORWARD:

								for (int i = 0; i < next.Length; ++i)
								{
									next[i].Open(null);
									next[i].gameObject.SetActive(true);
									// Unlike Shift, the start point here includes
									// OffsetNavigation, so the window slides a full width to its
									// own resting place.
									_next[i].localPosition = right + next[i].OffsetNavigation;
									_nextStart[i] = _next[i].localPosition;
								}

								for (int i = 0; i < current.Length; ++i)
									_currentStart[i] = _current[i].localPosition;

								while (progress < 1f)
								{
									yield return null;
									progress = progress + UnityEngine.Time.smoothDeltaTime * speed;

									curve = Function(progress);

									for (int i = 0; i < current.Length; ++i)
									{
										_current[i].localPosition = Vector2.Lerp(_currentStart[i], left + current[i].OffsetNavigation, curve);
										// The fade follows raw progress, not the eased curve, so
										// it changes at a steady rate.
										_current[i].gameObject.GetComponent<CanvasGroup>().alpha = UnityEngine.Mathf.Lerp(1f, 0f, progress * alphaRate);
									}

									for (int i = 0; i < next.Length; ++i)
									{
										_next[i].localPosition = Vector2.Lerp(_nextStart[i], middle + next[i].OffsetNavigation, curve);
										_next[i].gameObject.GetComponent<CanvasGroup>().alpha = UnityEngine.Mathf.Lerp(0f, 1f, progress * alphaRate);
									}
								}

								break;
							case Direction.BACK:

								for (int i = 0; i < next.Length; ++i)
								{
									next[i].Open(null);
									next[i].gameObject.SetActive(true);
									_next[i].localPosition = left + next[i].OffsetNavigation;
									_nextStart[i] = _next[i].localPosition;
								}

								for (int i = 0; i < current.Length; ++i)
									_currentStart[i] = _current[i].localPosition;

								while (progress < 1f)
								{
									yield return null;
									progress = progress + UnityEngine.Time.smoothDeltaTime * speed;

									curve = Function(progress);

									for (int i = 0; i < current.Length; ++i)
									{
										_current[i].localPosition = Vector2.Lerp(_currentStart[i], right + current[i].OffsetNavigation, curve);
										_current[i].gameObject.GetComponent<CanvasGroup>().alpha = UnityEngine.Mathf.Lerp(1f, 0f, progress * alphaRate);
									}

									for (int i = 0; i < next.Length; ++i)
									{
										_next[i].localPosition = Vector2.Lerp(_nextStart[i], middle + next[i].OffsetNavigation, curve);
										_next[i].gameObject.GetComponent<CanvasGroup>().alpha = UnityEngine.Mathf.Lerp(0f, 1f, progress * alphaRate);
									}
								}

								break;
						}
						break;
					// ShiftAlphaNext animates only one side. FORWARD slides and fades the next
					// windows in from the right over the still current ones; BACK slides and fades
					// the current ones out to the right.
					case _Animation.ShiftAlphaNext:

						width = refWidth;
						right = new Vector2(width, 0f);
						alphaRate = 1.1f;

						switch (direction)
						{
							case Direction.FORWARD:

								for (int i = 0; i < next.Length; ++i)
								{
									if (next[i].GetComponent<CanvasGroup>() == null) { next[i].gameObject.AddComponent<CanvasGroup>(); }
									next[i].gameObject.GetComponent<CanvasGroup>().alpha = 0f;

									next[i].Open(null);
									next[i].gameObject.SetActive(true);
									_next[i].localPosition = right;
									_nextStart[i] = right;
								}

								while (progress < 1f)
								{
									yield return null;
									progress = progress + UnityEngine.Time.smoothDeltaTime * speed;

									curve = Function(progress);

									for (int i = 0; i < next.Length; ++i)
									{
										_next[i].localPosition = Vector2.Lerp(_nextStart[i], middle + next[i].OffsetNavigation, curve);
										_next[i].gameObject.GetComponent<CanvasGroup>().alpha = UnityEngine.Mathf.Lerp(0f, 1f, progress * alphaRate);
									}
								}

								break;
							// In BACK the next windows are not opened or activated here; the final
							// loop only positions them, since progress is no longer 0.
							case Direction.BACK:

								for (int i = 0; i < current.Length; ++i)
									_currentStart[i] = _current[i].localPosition;

								while (progress < 1f)
								{
									yield return null;
									progress = progress + UnityEngine.Time.smoothDeltaTime * speed;

									curve = Function(progress);

									for (int i = 0; i < current.Length; ++i)
									{
										_current[i].localPosition = Vector2.Lerp(_currentStart[i], right + current[i].OffsetNavigation, curve);
										_current[i].gameObject.GetComponent<CanvasGroup>().alpha = UnityEngine.Mathf.Lerp(1f, 0f, progress * alphaRate);
									}
								}

								break;
						}
						break;
				}

				// End state for every branch: current windows are hidden and parked at their
				// resting place, so a later move can start from there.
				for (int i = 0; i < current.Length; ++i)
				{
					current[i].gameObject.SetActive(false);
					_current[i].localPosition = middle + current[i].OffsetNavigation;
				}

				for (int i = 0; i < next.Length; ++i)
				{
					// A move that skipped the slide (progress still 0) opens the next windows here.
					if (progress == 0f) { next[i].Open(null); next[i].gameObject.SetActive(true); }
					_next[i].localPosition = middle + next[i].OffsetNavigation;
				}

				// Current becomes the first next window.
				Current = Next;
				Next = null;

				// after runs while Routine is still set, so a Move called from inside it is
				// dropped.
				if (after != null) { after(); }

				// Clearing Routine last lets the next Move through.
				Routine = null;
			}

			/// <summary>
			/// Mode 0 stops the game canvas from taking clicks, 1 also stops the menu canvas, and 2
			/// also stops the tutorial canvas; any other value only marks the state as locked.
			/// </summary>
			internal static void Lock(int mode)
			{
				Locked = true;
				LockedMode = mode;

				switch (mode)
				{
					case 0: Lib.UI.GameCanvas.blocksRaycasts = false; break;
					case 1: 
						Lib.UI.GameCanvas.blocksRaycasts = false; 
						Lib.UI.MenuCanvas.blocksRaycasts = false; 
						break;
					case 2:
						Lib.UI.GameCanvas.blocksRaycasts = false;
						Lib.UI.TutorialCanvas.blocksRaycasts = false;
						break;
				}
			}

			/// <summary>
			/// Restores raycasts on all three canvases, whichever mode locked them.
			/// </summary>
			internal static void Unlock()
			{
				if (Locked)
				{
					Lib.UI.GameCanvas.blocksRaycasts = true;
					Lib.UI.MenuCanvas.blocksRaycasts = true;
					Lib.UI.TutorialCanvas.blocksRaycasts = true;
					Locked = false;
				}
			}
		}

		public enum Direction
		{
			FORWARD,
			BACK,
			UP,
			DOWN
		}

		public enum _Animation
		{
			None,
			Shift,
			ShiftAlpha,
			ShiftAlphaNext
		}

		/// <summary>
		/// Current display mode, read from the saved settings.
		/// </summary>
		internal static _Mode Mode
		{
			get
			{
				return Settings.Data.Mode;
			}
		}

		/// <summary>
		/// Screen size in pixels, unlike the canvas sizes below, which are in canvas units.
		/// </summary>
		internal static float width
		{
			get
			{
				return Screen.width;
			}
		}

		internal static float height
		{
			get
			{
				return Screen.height;
			}
		}

		internal static float ratio
		{
			get
			{
				return width / height;
			}
		}

		internal static float longest
		{
			get
			{
				if (width >= height) { return width; }
				return height;
			}
		}

		/// <summary>
		/// Screen diagonal in pixels; for example, 1920 by 1080 gives about 2203.
		/// </summary>
		internal static float hypotenuse
		{
			get
			{
				return Mathf.Sqrt(Mathf.Pow(width, 2) + Mathf.Pow(height, 2));
			}
		}

		internal static float safeWidth
		{
			get
			{
				return Screen.safeArea.width;
			}
		}

		internal static float safeHeight
		{
			get
			{
				return Screen.safeArea.height;
			}
		}

		/// <summary>
		/// Mirror of sizeSmall around 1: 0.6 gives 1.4.
		/// </summary>
		internal static float sizeSmallInverted
		{
			get
			{
				return 1f + (1f - sizeSmall);
			}
		}

		/// <summary>
		/// Size of the root canvas rect; Shift uses the width as its slide distance.
		/// </summary>
		internal static float canvasWidth
		{
			get
			{
				return Lib.UI.CanvasTransform.rect.width;
			}
		}

		internal static float canvasHeight
		{
			get
			{
				return Lib.UI.CanvasTransform.rect.height;
			}
		}

		internal static float canvasRatio
		{
			get
			{
				return canvasWidth / canvasHeight;
			}
		}

		/// <summary>
		/// Engine must be stored before SetMode, which reads its EventSystem.
		/// </summary>
		internal static void Initialize(Engine engine)
		{
			Engine = engine;

			ModeReference = _Mode.Desktop;
			SetMode(_Mode.Desktop);

			UnityEngine.Cursor.visible = true;
			UnityEngine.Cursor.SetCursor(Engine.Cursor, new Vector2(0f, 0f), CursorMode.Auto);

			Lib.UI.Loadgame.Initialize();

			// When Language.Selection is set, the language picker opens instead of the main menu
			// and the main window is hidden.
			if (Language.Selection)
			{
				Lib.UI.Languages.Open();
				Lib.UI.Languages.gameObject.SetActive(true);
				Lib.UI.Main.gameObject.SetActive(false);
			}
			else
			{
				Lib.UI.Main.Open();
				Lib.UI.Main.gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// Saves the mode, swaps the layouts between mobile and desktop, refreshes the windows and
		/// rescales.
		/// </summary>
		internal static void SetMode(_Mode mode)
		{
			Settings.Data.Mode = mode;

			switch (mode)
			{
				case _Mode.Mobile:

					Animation = _Animation.Shift;
					Drag = false;

					if (ModeReference == _Mode.Desktop) { Settings.SetResolutionMobile(); }

					// The drag threshold scales with the screen at 2.5% of the longest side, so
					// 1920 gives 48 pixels.
					Engine.EventSystem.pixelDragThreshold = (int)(0.025f * UI.longest);

					// The version label and language button move into the main window on mobile
					// and into the desktop container on desktop.
					Lib.UI.Main.Version.transform.SetParent(Lib.UI.Main.transform, false);
					Lib.UI.Main.LanguageButton.transform.SetParent(Lib.UI.Main.transform, false);
					Lib.UI.Main.AchievementsButton.SetActive(true);
					Lib.UI.System.AchievementsButton.SetActive(false);
					Lib.UI.System.Logo.SetActive(false);
					Lib.UI.System.Social.SetActive(false);
					Lib.UI.System.News.SetActive(false);
					Lib.UI.Game.AlertsGrid.cellSize = new Vector2(70f, 70f);

					break;
				case _Mode.Desktop:

					Animation = _Animation.ShiftAlpha;
					Drag = true;

					// A saved resolution that is not in the supported list falls back to the last
					// list entry; Last throws if the list is empty.
					if (Settings.Resolutions.Count(x => x.width == Settings.Data.ResolutionWidth && x.height == Settings.Data.ResolutionHeight) == 0)
						Settings.SetResolution(Settings.Resolutions.Last().width, Settings.Resolutions.Last().height, Settings.Resolutions.Last().refreshRate);

					// Desktop uses a fixed threshold of 5 pixels.
					Engine.EventSystem.pixelDragThreshold = 5;

					Lib.UI.Main.Version.transform.SetParent(Lib.UI.Desktop.transform, false);
					Lib.UI.Main.LanguageButton.transform.SetParent(Lib.UI.Desktop.transform, false);
					Lib.UI.Main.AchievementsButton.SetActive(false);
					Lib.UI.System.AchievementsButton.SetActive(true);
					Lib.UI.News.Directory = Lib.UI.System.NewsDirectory;
					Lib.UI.System.Logo.SetActive(true);
					Lib.UI.System.Social.SetActive(true);
					Lib.UI.System.News.SetActive(true);
					Lib.UI.News.SearchRefresh();

					break;
			}

			// Reparenting with worldPositionStays false keeps local scale, so scale is reset to 1
			// here.
			Lib.UI.Main.Version.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			Lib.UI.Main.LanguageButton.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

			// Refreshes every active window (FindObjectsOfType skips inactive objects) before
			// Scale recomputes the sizes.
			foreach (var window in UnityEngine.Object.FindObjectsOfType<UIWindow>())
			{
				window.RefreshAlways();
			}

			Scale();
		}

		/// <summary>
		/// Recomputes layout sizes. On desktop they follow screen height and zoom; on mobile they
		/// are 1.
		/// </summary>
		internal static void Scale()
		{
			savedWidth = width;
			savedHeight = height;

			if (Navigation.inGame) { Lib.UI.Game.Calendar.Simple.Initialize(); }

			// Everything below runs only while ModeReference is Desktop.
			if (ModeReference == _Mode.Desktop)
			{
				switch (Mode)
				{
					case _Mode.Mobile:

						sizeSmall = 1f;
						sizeNormal = 1f;
						sizeAlerts = 70f;

						// Mobile resets the scales to 1; the shared code below then applies
						// sizeSmall and sizeNormal, which are both 1.
						foreach (RectTransform scale in Lib.UI.Desktop.MainScale)
						{
							scale.localScale = new Vector2(1f, 1f);
						}

						foreach (RectTransform scale in Lib.UI.Desktop.BigScale)
						{
							scale.localScale = new Vector2(1f, 1f);
						}

						break;
					case _Mode.Desktop:

						// Linear receives the height with the bounds 768 and 2160 and the factors
						// 0.43 and 0.7, and the result is multiplied by the zoom setting.
						sizeSmall = _Math.Linear(height, 768f, 2160f, 0.43f, 0.7f, true) * Settings.Data.Zoom;
						sizeNormal = _Math.Linear(height, 768f, 2160f, 0.53f, 0.7f, true) * Settings.Data.Zoom;
						// The alert cell size comes from the width, is rounded down and is applied
						// to the alerts grid.
						sizeAlerts = _Math.RoundDown(_Math.Linear(width, refWidth, 2160f, 70f, 50f));
						Lib.UI.Game.AlertsGrid.cellSize = new Vector2(sizeAlerts, sizeAlerts);
						Lib.UI.Game.Alerts.GetComponent<RectTransform>().anchoredPosition = new Vector2(Lib.UI.Game.Alerts.GetComponent<RectTransform>().anchoredPosition.x, _Math.Linear(height, refWidth, 2160f, 640f, 500f));

						foreach (UIWindow window in Lib.UI.Game.Windows)
						{
							window.RefreshUI();
						}

						break;
				}

				// Header height shrinks with sizeSmall, from 100 at 1 to 50 at 0.5; the bottom bar
				// scales only vertically.
				Lib.UI.Game.HeaderTransform.sizeDelta = new Vector2(Lib.UI.Game.HeaderTransform.sizeDelta.x, 100f * sizeSmall);
				Lib.UI.Game.HeaderRepeatTransform.sizeDelta = new Vector2(Lib.UI.Game.HeaderRepeatTransform.sizeDelta.x, _Math.Linear(height, refWidth, 2160f, 70f, 55f));

				Lib.UI.Game.BottomTransform.localScale = new Vector3(1f, sizeSmall);

				foreach (RectTransform scale in Lib.UI.Desktop.MainScale)
				{
					scale.localScale = new Vector2(sizeSmall, sizeSmall);
				}

				foreach (RectTransform scale in Lib.UI.Desktop.BigScale)
				{
					scale.localScale = new Vector2(sizeNormal, sizeNormal);
				}

				// The ShiftScale elements move down as they shrink: sizeSmall 0.5 gives (1 - 0.5)
				// * 1280 * 0.1 = 64, applied as 64 * 0.9 = 57.6 below the remembered position.
				float shift = (1f - sizeSmall) * refHeight * 0.1f;

				if (rememberScale == null)
				{
					rememberScale = new List<Vector2>();

					for (int i = 0; i < Lib.UI.Desktop.ShiftScale.Length; ++i)
					{
						rememberScale.Add(Lib.UI.Desktop.ShiftScale[i].anchoredPosition);
					}
				}

				for (int i = 0; i < Lib.UI.Desktop.ShiftScale.Length; ++i)
				{
					Lib.UI.Desktop.ShiftScale[i].anchoredPosition = new Vector2(rememberScale[i].x, rememberScale[i].y - shift * 0.9f);
				}

				// The game window area sits 110 * sizeSmall below the top and 130 * zoom *
				// sizeNormal above the bottom, e.g. 78 at zoom 1 and sizeNormal 0.6.
				Lib.UI.Game.WindowsDirectory.offsetMax = new Vector2(Lib.UI.Game.HeaderTransform.offsetMax.x, -110f * sizeSmall);
				Lib.UI.Game.WindowsDirectory.offsetMin = new Vector2(Lib.UI.Game.HeaderTransform.offsetMin.x, 130f * Settings.Data.Zoom * sizeNormal);

				// The calendar is rebuilt after the layout changes, and also when the desktop
				// settings window was reached from the pause window.
				if (Navigation.inGame || (Navigation.Current == Lib.UI.SettingsDesktop && Lib.UI.SettingsDesktop.BackWindow == Lib.UI.Pause))
				{
					Instance.Game.Calendar.Simple.Initialize();
				}
			}
		}

		/// <summary>
		/// Sets the same font on every given Text; with no texts it does nothing.
		/// </summary>
		public static void Font(Font font, params Text[] text)
		{
			for (int i = 0; i < text.Length; ++i)
			{
				text[i].font = font;
			}
		}

		/// <summary>
		/// Returns the sprite for an icon and sprite index, falling back to the first sprite of the
		/// first icon when either index is too high; only the upper bounds are checked.
		/// </summary>
		internal static Sprite Sprite(int icon, int sprite)
		{
			if (Lib.Icons.Length <= icon) { return Lib.Icons[0].Sprites[0]; }

			if (Lib.Icons[icon].Sprites.Count <= sprite) { return Lib.Icons[0].Sprites[0]; }

			return Lib.Icons[icon].Sprites[sprite];
		}
	}
}
