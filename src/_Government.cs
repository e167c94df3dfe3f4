/*
 * Manages the single president seat of a parliament. Initialize creates the seat list, and Create
 * builds the background images, chair and panel under Directory. AddPresident changes who holds
 * the office and updates ranks, loyalty and achievements. The president is not stored here: the
 * President property finds the party member whose Degree is President, and Refresh copies that
 * person into the seat. Parliament and Directory are not serialized and must be set before Create
 * or Refresh.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UEM = UnityEngine.Object;

namespace Politics
{
	[System.Serializable]
	public class _Government
	{
		[System.NonSerialized]
		internal _Parliament Parliament;
		[System.NonSerialized]
		internal Transform Directory;

		internal List<_Seat> Seats;

		/// <summary>
		/// Rescanned on every access; returns the first President found in party order, or null if
		/// there is none.
		/// </summary>
		internal _Person President{

			get{

				foreach( var party in Parliament.Country.Parties )
				{
					if( party.Members.Any( x => x.Degree == _Person._Degree.President ) )
					{
						return party.Members.Find( x => x.Degree == _Person._Degree.President );
					}
				}

				return null;
			}
		}

		internal _Seat SeatPresident{

			// Finds the seat whose Type Create set to President; it is null before Create runs.
			get{ return Seats.Find( x => x.Type == _Seat._Type.President ); }
		}

		internal void Initialize()
		{
			Seats = new List<_Seat>();

			for( var i = 0; i < 1; i++ )
			{
				Seats.Add( new _Seat() );
			}
		}

		internal void Create()
		{

			GameObject back = new GameObject( "Back" );

			back.AddComponent<UnityEngine.UI.Image>().sprite = Parliament.Country.Data.Parliament.PresidentBack;
			back.AddComponent<UnityEngine.UI.Outline>().effectColor = _Color.ToColor( "C39773" );

			back.transform.SetParent( Directory, false );
			back.GetComponent<UnityEngine.UI.Image>().raycastTarget = false;
			back.transform.SetAsLastSibling();
			back.GetComponent<RectTransform>().sizeDelta = new Vector2( 150, 150 );
			back.GetComponent<RectTransform>().localPosition = new Vector3( 0, -200, 0 );

			GameObject front = new GameObject( "Front" );

			front.AddComponent<UnityEngine.UI.Image>().sprite = Parliament.Country.Data.Parliament.PresidentFront;
			front.AddComponent<UnityEngine.UI.Outline>().effectColor = _Color.ToColor( "C39C7D" );
			front.transform.SetParent( Directory, false );
			front.GetComponent<UnityEngine.UI.Image>().raycastTarget = false;
			// Front becomes the first child and Back the last, then the chair is put at index 1,
			// so the order of these sibling calls decides the stacking.
			front.transform.SetAsFirstSibling();
			front.GetComponent<RectTransform>().sizeDelta = new Vector2( 150, 150 );
			front.GetComponent<RectTransform>().localPosition = new Vector3( 0, -200, 0 );

			Seats[0].Parliament = Parliament;
			Seats[0].Type = _Seat._Type.President;
			Seats[0].Chair = UEM.Instantiate( Instance.Game.Seat, Directory, false );
			Seats[0].Chair.Seat = Seats[0];

			Seats[0].Chair.GetComponent<RectTransform>().localPosition = new Vector3( 0, -180, 0 );
			Seats[0].Chair.transform.SetSiblingIndex( 1 );

			Seats[0].Panel = UEM.Instantiate( Instance.Game.Panel, Directory, false );
			Seats[0].Panel.Vote.gameObject.SetActive(false);
			Seats[0].Panel.transform.localPosition = new Vector3( 0, -222, 0 );
			Seats[0].Panel.transform.SetParent( Directory, false );
			Seats[0].Panel.transform.SetAsLastSibling();
		}

		internal void AddPresident( _Person p )
		{
			// The outgoing president is demoted first; re-appointing the same person only adds 2
			// loyalty here.
			if( President != null )
			{
				if( President == p )
				{
					p.Loyalty.AddPoints( 2 );
				}

				else if( President.Party.Lawmakers.Count > 0 )
				{
					// The smallest Instance.Turn - StartLawmaker picks the latest lawmaker. For
					// example, at turn 20, starts of 5 and 18 give 15 and 2, so the turn-18
					// lawmaker becomes Activist and the old president takes the Lawmaker place.
					var newest = President.Party.Lawmakers.OrderBy( x => Instance.Turn - x.StartLawmaker ).FirstOrDefault();
					newest.Degree = _Person._Degree.Activist;
					President.Degree = _Person._Degree.Lawmaker;
				}

				else
				{
					President.Degree = _Person._Degree.Activist;
				}
			}

			switch( p.Degree )
			{
				// Only a promoted lawmaker triggers the party's AddLawmaker call.
				case _Person._Degree.Lawmaker:
					p.Degree = _Person._Degree.President;
					p.Party.AddLawmaker();
					break;

				default:
					p.Degree = _Person._Degree.President;
					break;
			}

			p.AddRecord( 3 );
			// A re-appointed president gets 5 more here, for 7 in total.
			p.Loyalty.AddPoints( 5 );

			Parliament.Plenary.Refresh();
			Refresh();

			// Achievement 1 needs a president from the player's party; achievement 17 also needs
			// at least 10 presidential terms.
			if( Instance.Data.Achievements )
			{
				if( p.partyID == Instance.Party.ID )
				{
					_Achievement.Complete( 1 );
				}

				if( p.TermsPresident >= 10 && p.partyID == Instance.Party.ID )
				{
					_Achievement.Complete( 17 );
				}
			}

			Instance.Game.Refresh();
		}

		internal void Refresh()
		{
			if( President != null )
			{
				SeatPresident.Person = President;

				// Uses the chair's own Image, separate from its icon, to show a party-colored
				// sprite chosen by sex.
				President.Seat.Chair.GetComponent<UnityEngine.UI.Image>().enabled = true;

				switch( President.Sex )
				{
					case _Person._Sex.Man:
						President.Seat.Chair.GetComponent<UnityEngine.UI.Image>().sprite = President.Party.ColorData.Man;
						break;

					case _Person._Sex.Woman:
						President.Seat.Chair.GetComponent<UnityEngine.UI.Image>().sprite = President.Party.ColorData.Woman;
						break;
				}
			}

			else
			{
				SeatPresident.Person = null;

				SeatPresident.Chair.GetComponent<UnityEngine.UI.Image>().enabled = false;
			}

			SeatPresident.Chair.Refresh();
			SeatPresident.Refresh();
		}

		/// <summary>
		/// With refresh set to false, this clears the seat without redrawing and leaves the redraw
		/// to the caller.
		/// </summary>
		internal void Empty( bool refresh )
		{
			if( SeatPresident.Person != null )
			{
				SeatPresident.Person.Degree = _Person._Degree.Activist;
				SeatPresident.Person = null;

				if( refresh )
				{
					SeatPresident.Chair.Refresh();
					SeatPresident.Refresh();
				}
			}
		}

		internal void Load()
		{
			foreach( var seat in Seats )
			{
				seat.Chair.Refresh();
				seat.Refresh();
			}
		}
	}
}
