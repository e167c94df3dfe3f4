/*
 * Draws one seat's occupant as an icon and handles clicks on it. Refresh scales and fills the icon
 * from the seat's person, and Open toggles a person window for that occupant. Up and Down shift
 * the chair by a fixed offset, and RunAnimation plays one short icon wobble at a time. Seat must
 * be set before any of these run; _Government.Create assigns it right after instantiating the
 * chair.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections;

namespace Politics
{
	public class UIChair : MonoBehaviour
	{
		[System.NonSerialized]
		internal _Seat Seat;

		public RectTransform Transform;
		public Image Icon;

		/// <summary>
		/// Keeps Up and Down from applying their offset twice in a row.
		/// </summary>
		internal bool Standing;

		/// <summary>
		/// The wobble that is running; while this is non-null, RunAnimation starts nothing.
		/// </summary>
		IEnumerator RAnimation;

		internal void Refresh()
		{
			if( Seat.Person != null )
			{
				Icon.enabled = true;

				// A positive person Size multiplies this base, e.g. 0.8 × 1.25 = 1.0; a Size of
				// zero or less keeps the base.
				var size = Seat.Parliament.Plenary.Data.lawmakerSize;

				if( Seat.Person.Size > 0f )
				{
					size *= Seat.Person.Size;
				}

				Transform.localScale = new Vector2( size, size );

				Icon.sprite = Seat.Person.Sprite;
			}

			else
			{
				Icon.enabled = false;
			}

		}

		public void Open()
		{
			if( UI.Mode == _Mode.Mobile && Instance.Game.Windows.Count > 0 ) return;

			// If this person's window is already open, the click closes it instead, so the chair
			// acts as a toggle.
			foreach( var w in Instance.Game.Windows.Where( x => x is UIPerson ) )
			{
				if( ( w as UIPerson ).Person == Seat.Person )
				{
					( w as UIPerson ).Close();
					return;
				}
			}

			var window = Instantiate( Lib.Prefab.Person, Instance.Game.PopupsDirectory, false );
			window.Person = Seat.Person;
			window.Open( Instance.Game );
		}

		internal void Up()
		{
			if( !Standing )
			{
				// Down subtracts the same 7 units, so the two values must match.
				Transform.anchoredPosition = new Vector2( Transform.anchoredPosition.x, Transform.anchoredPosition.y + 7f );
				Standing = true;
			}
		}

		internal void Down()
		{
			if( Standing )
			{
				Transform.anchoredPosition = new Vector2( Transform.anchoredPosition.x, Transform.anchoredPosition.y - 7f );
				Standing = false;
			}
		}

		internal IEnumerator AnimationTouch()
		{
			yield break;
		}

		internal void RunAnimation()
		{
			if( RAnimation == null )
			{
				switch( _Random.Range( 0, 2 ) )
				{
					case 0:
						StartCoroutine( RAnimation = Animation() );
						break;

					case 1:
						StartCoroutine( RAnimation = Animation2() );
						break;

					case 2:
						StartCoroutine( RAnimation = Animation3() );
						break;
				}
			}
		}

		IEnumerator Animation()
		{
			var rect = Icon.rectTransform;
			var posx = rect.anchoredPosition.x;
			var posy = rect.anchoredPosition.y;
			var speed = 10f;

			// Rises 5 units at 10 units per second, about half a second each way; per-frame steps
			// may overshoot slightly.
			while( rect.anchoredPosition.y < posy + 5f )
			{
				rect.anchoredPosition = new Vector2( posx, rect.anchoredPosition.y + Time.deltaTime * speed );
				yield return null;
			}

			yield return _Routine.Wait005;

			while( rect.anchoredPosition.y > posy )
			{
				rect.anchoredPosition = new Vector2( posx, rect.anchoredPosition.y - Time.deltaTime * speed );
				yield return null;
			}

			// Clearing the guard lets RunAnimation start another wobble.
			RAnimation = null;
		}

		IEnumerator Animation2()
		{
			var rect = Icon.rectTransform;
			var posx = rect.anchoredPosition.x;
			var posy = rect.anchoredPosition.y;
			var speed = 10f;

			// Like Animation, but moves 3 units right and back; Animation3 moves left and back.
			while( rect.anchoredPosition.x < posx + 3f )
			{
				rect.anchoredPosition = new Vector2( rect.anchoredPosition.x + Time.deltaTime * speed, posy );
				yield return null;
			}

			yield return _Routine.Wait005;

			while( rect.anchoredPosition.x > posx )
			{
				rect.anchoredPosition = new Vector2( rect.anchoredPosition.x - Time.deltaTime * speed, posy );
				yield return null;
			}

			RAnimation = null;
		}

		IEnumerator Animation3()
		{
			var rect = Icon.rectTransform;
			var posx = rect.anchoredPosition.x;
			var posy = rect.anchoredPosition.y;
			var speed = 10f;

			while( rect.anchoredPosition.x > posx - 3f )
			{
				rect.anchoredPosition = new Vector2( rect.anchoredPosition.x - Time.deltaTime * speed, posy );
				yield return null;
			}

			yield return _Routine.Wait005;

			while( rect.anchoredPosition.x < posx )
			{
				rect.anchoredPosition = new Vector2( rect.anchoredPosition.x + Time.deltaTime * speed, posy );
				yield return null;
			}

			RAnimation = null;
		}
	}
}
