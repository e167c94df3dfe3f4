/*
 * Base class for UI parts owned by a window. Initialize stores the window and then calls the
 * overridable RefreshStart hook; the other virtual hooks do nothing by default. RefreshFonts
 * replaces the font of any child Text whose font is listed in Language.BoldFonts with
 * Language.Bold.
 */
using System.Linq;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
namespace Politics {
public abstract class UIElement : MonoBehaviour {
    internal bool Allow = true;
    [System.NonSerialized]
	internal UIWindow Window;
	[System.NonSerialized]
	protected bool RefreshStarted;
	protected IEnumerator RRefresh;
	internal void Initialize(UIWindow window) {
		Window = window;
		RefreshStart();
    }
    internal virtual void RefreshStart() { }
    internal virtual void RefreshReset() {
        
    }
	internal virtual void Refresh() {
		
    }
    internal virtual void RefreshLanguage() {
		
    }
	protected virtual IEnumerator RefreshRoutine() {
		yield break;
    }
    internal void RefreshFonts() {
        foreach (Text t in GetComponentsInChildren<Text>()) {
            if(Language.BoldFonts.Any(x => x == t.font)) {
                t.font = Language.Bold;
            }
        }
    }
	internal virtual void Focus() {

	}
	internal virtual void Unfocus() {

	}
	/// <summary>
	/// Only clears RefreshStarted; it doesn't stop RRefresh.
	/// </summary>
	internal void Reset() {
		RefreshStarted = false;
	}
}
}
