/*
 * Base window that handles opening, closing, a stack of child windows and desktop dragging.
 * Open(parent) registers the window under its parent, then Open(mode) sets layout by UI.Mode and
 * Type, runs RefreshStart once, RefreshAlways every time, and the language and font refreshes only
 * when those settings changed. It then places a draggable window and either activates the object
 * or, for popups, starts a slide-in coroutine. Close stops that coroutine, closes children newest
 * first, leaves the parent's list, and destroys popups or deactivates the rest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Politics {
public class UIWindow : MonoBehaviour {
	/// <summary>
	/// Child windows in open order; Root follows the last entry and CloseWindows closes them from
	/// the end.
	/// </summary>
	internal List<UIWindow> Windows = new List<UIWindow>();
	public _Type Type;
	public RectTransform Transform;
	internal RectTransform TransformAnimation;
	[NonSerialized] public UIWindow Parent;
	internal int Mode;
	internal bool RefreshStarted;
	protected bool Opening;
	private int loadedLanguage;
	protected int loadedFonts;
	public _FontMode FontMode;
	public _ScaleMode ScaleMode;
	public _AlignMode AlignMode;
	public float AlignPivot;
	public Image Background;
	public Image Border;
	public GameObject Drag;
	internal Vector2 OffsetNavigation;

	/// <summary>
	/// If A has children [B, C] and C has [D], Root of A is D; a window without children is its own
	/// Root.
	/// </summary>
	internal UIWindow Root {
		get {
			var window = this;
			while (window.Windows.Count > 0) window = window.Windows.Last();
			return window;
		}
	}

	internal bool isOpen => gameObject.activeSelf;

	public enum _AlignMode {
		None,
		Down
	}

	public enum _FontMode {
		Auto,
		Manual
	}

	public enum _OpenMode {
		Animation,
		Immediate
	}

	public enum _ScaleMode {
		None,
		Small
	}

	public enum _Type {
		None,
		Menu,
		Game,
		Popup
	}

	internal virtual void RefreshStart() {}
	internal virtual void RefreshAlways() {}

	/// <summary>
	/// Skips RefreshAlways while the object is inactive.
	/// </summary>
	internal void RefreshFocused() {
		if (isOpen) RefreshAlways();
	}

	internal virtual void RefreshDesktop() {}
	internal virtual void RefreshMobile() {}
	internal virtual void RefreshLanguage() {}
	internal virtual void RefreshFonts() {}
	internal virtual void RefreshUI() {}

	/// <summary>
	/// With no parent, Parent and every child list stay untouched, so no other window's
	/// CloseWindows will close this one.
	/// </summary>
	internal virtual void Open(UIWindow parent = null) {
		if (parent) {
			Parent = parent;
			Parent.Windows.Add(this);
		}

		Open(_OpenMode.Animation);
	}

	/// <summary>
	/// With a threshold of 1, Background takes clicks only on fully opaque pixels.
	/// </summary>
	private const float alphaHitTestMinimumThreshold = 1f;

	protected void Open(_OpenMode mode) {
		Opening = true;
		if (UI.Mode == _Mode.Desktop)
			switch (ScaleMode) {
				case _ScaleMode.None: break;
				case _ScaleMode.Small:
					Transform.localScale = new Vector3(UI.sizeSmall, UI.sizeSmall, UI.sizeSmall);
					break;
			}

		// RefreshStart runs once until Reset clears the flag; that first open also recentres
		// SavedPosition.
		if (!RefreshStarted) {
			RefreshStart();
			RefreshStarted = true;
			SavedPosition = OriginPosition;
		}

		// Dropping the oldest entry when the count exceeds 100 keeps the history at most 101 long.
		if (UI.Navigation.Series.Count > 100) UI.Navigation.Series.RemoveAt(0);
		UI.Navigation.Series.Add(this);

		switch (UI.Mode) {
			case _Mode.Mobile:
				switch (Type) {
					case _Type.None: break;
					case _Type.Menu:
						Transform.anchorMin = new Vector2(0.5f, 0f);
						Transform.anchorMax = new Vector2(0.5f, 1f);
						break;
					case _Type.Game: break;
					case _Type.Popup: Background.alphaHitTestMinimumThreshold = alphaHitTestMinimumThreshold; break;
				}

				RefreshMobile();
				break;
			case _Mode.Desktop:
				switch (Type) {
					case _Type.None: break;
					case _Type.Menu:
						Transform.anchorMin = new Vector2(0.5f, 0.5f);
						Transform.anchorMax = new Vector2(0.5f, 0.5f);
						break;
					case _Type.Game: Background.alphaHitTestMinimumThreshold = alphaHitTestMinimumThreshold; break;
					case _Type.Popup: Background.alphaHitTestMinimumThreshold = alphaHitTestMinimumThreshold; break;
				}

				RefreshDesktop();
				break;
		}

		RefreshAlways();

		// Compared with the last value seen, so RefreshLanguage runs only after the setting
		// changes.
		if (loadedLanguage != Settings.Data.Language) {
			RefreshLanguage();
			loadedLanguage = Settings.Data.Language;
		}

		// Same test for fonts, keyed on the current script ID; Auto swaps bold fonts, Manual
		// defers to the subclass.
		if (loadedFonts != Language.Current.Script.ID) {
			switch (FontMode) {
				case _FontMode.Auto: RefreshFontsAuto(); break;
				case _FontMode.Manual: RefreshFonts(); break;
			}

			loadedFonts = Language.Current.Script.ID;
		}

		// If the handle's x or the window's y lies outside the screen size, the window goes back
		// to the centre before restoring.
		if (UI.Drag && Drag) {
			if (Drag.transform.position.x < 0 ||
			    Drag.transform.position.x > UI.width ||
			    Transform.position.y < 0 ||
			    Transform.position.y > UI.height)
				SavedPosition = OriginPosition;

			Transform.position = SavedPosition;

			// Each step moves the window 20 right and 20 down and saves it, until no other handle
			// is within 10 of this handle on either axis.
			var all = (from x in Lib.UI.Game.Windows where x != this && x.Drag != null select x.Drag.transform).ToList();
			const float range = 10;
			while (all.Any(x => Math.Abs(x.position.x - Drag.transform.position.x) < range ||
			                    Math.Abs(x.position.y - Drag.transform.position.y) < range)) {
				Transform.position = new Vector2(Transform.position.x + 20, Transform.position.y - 20);
				SavedPosition = Transform.position;
			}

			Drag.SetActive(true);
			// Brings the placed window forward in sibling order.
			OnClickDown();
		}

		// Popups are not activated here; an open routine already running is not restarted, and
		// TransformAnimation falls back to Transform.
		switch (Type) {
			case _Type.None:
			case _Type.Menu:
			case _Type.Game:
				gameObject.SetActive(true);
				break;
			case _Type.Popup:
				if (openRoutine == null) {
					if (TransformAnimation == null) TransformAnimation = Transform;
					Main.Engine.StartCoroutine(openRoutine = OpenRoutine(mode));
				}

				break;
		}
	}

	private IEnumerator openRoutine;
	private const float speed = 6f;

	/// <summary>
	/// Animation starts at (0, -640) and eases to openEnd, while Immediate skips to the final snap;
	/// both end by clearing openRoutine and Opening, which Close also does when it stops the
	/// routine early.
	/// </summary>
	private IEnumerator OpenRoutine(_OpenMode mode) {
		switch (mode) {
			case _OpenMode.Animation:
				progress = 0f;
				openStart = new Vector2(0, -640);
				TransformAnimation.anchoredPosition = openStart;

				if (UI.Drag && Drag) {
					var all = (from x in Lib.UI.Game.GetComponentsInChildren<UIWindow>()
						where x != this && x.Drag != null
						select x.Drag.GetComponent<RectTransform>()).ToList();

					const float range = 20;
					// Each step adds the same (20, 20) to the current position and to openEnd, so
					// the slide ends offset as well.
					while (all.Any(x => Math.Abs(x.position.x - Drag.transform.position.x + openStart.x) < range ||
					                    Math.Abs(x.position.y - Drag.transform.position.y + openStart.y) < range)) {
						TransformAnimation.anchoredPosition += new Vector2(range, range);
						openEnd += new Vector2(range, range);
					}
				}

				// Pins the window to the bottom centre, with AlignPivot setting where it sits
				// vertically.
				if (UI.Mode == _Mode.Mobile && AlignMode == _AlignMode.Down) {
					Transform.anchorMin = new Vector2(0.5f, 0f);
					Transform.anchorMax = new Vector2(0.5f, 0f);
					Transform.pivot = new Vector2(Transform.pivot.x, AlignPivot);
				}

				var start = TransformAnimation.anchoredPosition;
				// At 60 fps smoothDeltaTime is about 0.0167, so progress gains 0.1 a frame and
				// ends after about 10 frames; Lerp clamps the curve value to the range 0 to 1.
				while (progress < 1f) {
					yield return null;
					progress += Time.smoothDeltaTime * speed;
					var curve = UI.Function(progress);
					TransformAnimation.anchoredPosition = Vector2.Lerp(start, openEnd, curve);
				}

				break;
			case _OpenMode.Immediate: break;
		}

		// Snaps to the exact end, since the last step can overshoot progress past 1.
		TransformAnimation.anchoredPosition = openEnd;
		openRoutine = null;
		Opening = false;
	}

	/// <summary>
	/// Swaps the font of each active child Text that uses a BoldFonts entry for Language.Bold.
	/// </summary>
	internal void RefreshFontsAuto() {
		foreach (var t in GetComponentsInChildren<Text>()) if (Language.BoldFonts.Any(x => x == t.font)) t.font = Language.Bold;
	}

	internal Vector2 openStart;
	internal Vector2 openEnd;
	protected float progress;

	/// <summary>
	/// Screen centre: a 1920 by 1080 UI gives (960, 540).
	/// </summary>
	internal virtual Vector2 OriginPosition => new Vector2(UI.width * 0.5f, UI.height * 0.5f);

	private float offsetX;
	private float offsetY;
	private float distanceY;
	internal Vector2 SavedPosition;
	private float savedY;
	private float savedY2;
	private Vector2 mousePos;

	/// <summary>
	/// Records the grab offset and the handle's height above the window; a press outside the screen
	/// leaves the old values.
	/// </summary>
	public void DragBegin() {
		if (UnityEngine.Input.mousePosition.x.Inside(0, Screen.width) &&
		    UnityEngine.Input.mousePosition.y.Inside(0, Screen.height)) {
			offsetX = Transform.position.x - UnityEngine.Input.mousePosition.x;
			offsetY = Transform.position.y - UnityEngine.Input.mousePosition.y;
			distanceY = Drag.transform.position.y - Transform.position.y;
		}
	}

	/// <summary>
	/// Follows the pointer, keeping the handle (window y plus distanceY) between the header's lower
	/// edge and half a handle above the calendar's last element. With pointer-based y 900,
	/// distanceY 50 and header limit 920, the handle would sit at 950, so the window goes to 870.
	/// </summary>
	public void DragActive(BaseEventData data) {
		if (UnityEngine.Input.mousePosition.x.Inside(0, Screen.width) &&
		    UnityEngine.Input.mousePosition.y.Inside(0, Screen.height)) {
			var headerRect = Lib.UI.Game.HeaderTransform.GetComponent<RectTransform>().ToScreenSpace();
			var headerMaxY = headerRect.position.y - headerRect.height;
			Vector2 mousePos = new Vector3(offsetX + UnityEngine.Input.mousePosition.x, offsetY + UnityEngine.Input.mousePosition.y);
			var realMousePos = new Vector2(mousePos.x, mousePos.y + distanceY);
			var calendarRect = Lib.UI.Game.Calendar.Simple.Elements.Last().GetComponent<RectTransform>().ToScreenSpace();
			var calendarMinY = calendarRect.position.y + calendarRect.height +
			                        Drag.GetComponent<RectTransform>().ToScreenSpace().height / 2f;
			if (realMousePos.y > headerMaxY) Transform.position = new Vector2(mousePos.x, headerMaxY - distanceY);
			else if (realMousePos.y < calendarMinY)
				Transform.position = new Vector2(mousePos.x, calendarMinY - distanceY);
			else Transform.position = mousePos;
			// Stored so the next Open puts the window back here.
			SavedPosition = Transform.position;
		}
	}

	public void EndDrag() {}

	public void DragReset() {
		SavedPosition = OriginPosition;
		Transform.position = SavedPosition;
	}

	public void ResizeBegin() {}

	public IEnumerator ResizeRoutine() {
		yield break;
	}

	public void ResizeEnd() {}

	/// <summary>
	/// Sets the window's sibling index to 3, which sets where it draws among its siblings.
	/// </summary>
	public void OnClickDown() {
		Transform.SetSiblingIndex(3);
	}

	internal virtual void ReOpen() {
		Log.WARNING("Every class has to implement it's own reopen function :(");
	}

	/// <summary>
	/// Clearing the flag makes the next Open run RefreshStart and recentre the window again.
	/// </summary>
	internal virtual void Reset() {
		Close();
		RefreshStarted = false;
	}

	/// <summary>
	/// Stops a running slide-in first so it cannot touch a closed or destroyed object.
	/// </summary>
	public virtual void Close() {
		if (openRoutine != null) {
			Main.Engine.StopCoroutine(openRoutine);
			openRoutine = null;
			Opening = false;
		}

		CloseWindows();

		// Children are closed before this window leaves its parent's list.
		if (Parent) Parent.Windows.Remove(this);

		switch (Type) {
			case _Type.Popup:
				// Popups are destroyed, while other types are only hidden and keep their state for
				// the next Open.
				Destroy(gameObject);
				break;
			default:
				gameObject.SetActive(false);
				break;
		}
	}

	internal void CloseWindows() {
		if (Windows.Count > 0) {
			// Going backwards keeps indices valid as each child's Close removes itself from this
			// list; Clear then empties the list even if a child did not.
			for (var i = Windows.Count - 1; i >= 0; i--) Windows[i].Close();
			Windows.Clear();
		}
	}
}
}
