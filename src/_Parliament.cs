/*
 * Ties a country to its plenary and its government and drives their setup. Initialize must come
 * before Create, which skins the game screen from the country's parliament data. Create then sets
 * each part's back reference and directory before calling that part's Create. Seats, Members and
 * Parties are rebuilt on every access, and Load restores the back references before refreshing.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace Politics
{
	[System.Serializable]
	public class _Parliament
	{
		[System.NonSerialized]
		internal _Country Country;

		internal _Plenary Plenary;
		internal _Government Government;

		[System.NonSerialized]
		internal _Element currentRoutine;

		/// <summary>
		/// Follows the order of Seats and keeps null for empty seats, which is why Scandals filters
		/// them out.
		/// </summary>
		internal List<_Person> Members{

			get{ return Seats.Select( x => x.Person ).ToList(); }
		}

		internal List<_Party> Parties{

			get{ return Country.PartiesActive.FindAll( x => x.Lawmakers.Count > 0 ); }
		}

		internal List<_Seat> Seats{

			get{

				// Builds a new list on each call, with plenary seats first and then the government
				// seat; adding to this list does not add seats.
				List<_Seat> seats = new List<_Seat>();
				seats.AddRange( Plenary.Seats );
				seats.AddRange( Government.Seats );

				return seats;
			}
		}

		internal int Scandals{

			get{ return Members.Where( x => x != null ).Sum( x => x.Scandals ); }
		}

		internal void Initialize()
		{
			Plenary = new _Plenary();
			Plenary.Initialize();

			Government = new _Government();
			Government.Initialize();
		}

		internal void Create()
		{
			Instance.Game.Background.sprite = Country.Data.Parliament.Parliament;
			Instance.Game.WallRight.sprite = Country.Data.Parliament.Right;
			Instance.Game.WallLeft.sprite = Country.Data.Parliament.Left;
			Instance.Game.Header.sprite = Country.Data.Parliament.Header;

			if( Country.Data.Parliament.HeaderSymbol != null )
			{
				Instance.Game.HeaderSymbol.gameObject.SetActive( true );
				Instance.Game.HeaderSymbol.sprite = Country.Data.Parliament.HeaderSymbol;

				Instance.Game.HeaderSymbol.rectTransform.anchoredPosition = new Vector2( Country.Data.Parliament.HeaderSymbolOffset, Instance.Game.HeaderSymbol.rectTransform.anchoredPosition.y );

				// Color.clear means no outline: a needed Outline is added once and reused, and an
				// unneeded one is removed.
				if( Country.Data.Parliament.HeaderSymbolOutline != Color.clear )
				{
					if( !Instance.Game.HeaderSymbol.gameObject.GetComponent<UnityEngine.UI.Outline>() )
					{
						Instance.Game.HeaderSymbol.gameObject.AddComponent<UnityEngine.UI.Outline>();
					}

					Instance.Game.HeaderSymbol.gameObject.GetComponent<UnityEngine.UI.Outline>().effectColor = Country.Data.Parliament.HeaderSymbolOutline;
				}

				else
				{
					if( Instance.Game.HeaderSymbol.gameObject.GetComponent<UnityEngine.UI.Outline>() )
					{
						GameObject.Destroy( Instance.Game.HeaderSymbol.gameObject.GetComponent<UnityEngine.UI.Outline>() );
					}
				}
			}

			else
			{
				Instance.Game.HeaderSymbol.gameObject.SetActive( false );
			}

			if( Country.Data.Parliament.HeaderRepeat != null )
			{
				Instance.Game.HeaderRepeat.gameObject.SetActive( true );
				Instance.Game.HeaderRepeat.sprite = Country.Data.Parliament.HeaderRepeat;
			}

			else
			{
				Instance.Game.HeaderRepeat.gameObject.SetActive( false );
			}

			Instance.Game.CountryValues.padding.left = (int)Country.Data.Parliament.CountryValuesOffset;

			Instance.Game.Bottom.sprite = Lib.Sprite.Bottom;

			Plenary.Parliament = this;
			Plenary.Directory = Instance.Game.PlenaryDirectory;
			Plenary.Create();

			Government.Parliament = this;
			Government.Directory = Lib.UI.Game.GovernmentDirectory;
			Government.Create();
		}

		internal void RefreshPanel()
		{
			// Does nothing while the game's refreshActive flag is off.
			if( !Instance.Game.refreshActive ) return;

			foreach( var seat in Seats )
			{
				seat.Refresh();
			}
		}

		internal void Reset()
		{
			if( currentRoutine != null )
			{
				// Stops any running routine first, then resets vote icons on plenary seats only;
				// the government panel's vote is hidden in Create.
				currentRoutine.routine_stop();
			}

			// Panels

			foreach( var seat in Plenary.Seats )
			{
				seat.Panel.Vote.sprite = Instance.Country.Data.Parliament.VoteDefault;
				seat.Panel.Vote.color = Color.white;
			}
		}

		internal void Load()
		{
			// Parliament is not serialized in _Government, so it must be reassigned before Load
			// refreshes.
			Plenary.Parliament = this;
			Plenary.Load();

			Government.Parliament = this;
			Government.Load();
		}
	}
}
