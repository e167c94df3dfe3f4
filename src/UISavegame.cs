/*
 * One row in the load-game list, bound to a saved game's data. It shows the country, party,
 * in-game date, save time, difficulty and a completion icon, and offers loading and a two-step
 * delete. RefreshParent ranks the row by save date among all rows in Lib.UI.Loadgame.Elements.
 * Delete swaps Mode1 for the Mode2 confirmation view. DeleteConfirm removes the row and the save,
 * destroys the row, refreshes the list and returns to the main menu once no saves remain.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
namespace Politics {
	public class UISavegame : MonoBehaviour {
		internal Instance._Data Data;
		
		public Image Flag;
		public Text Country;
		public Text Turns;
		public Image PartyIcon;
		public Text PartyName;
		public Text Rank;
		public Text Date;
		public Text DifficultyName;
		public Text DifficultyValue;
		public Image Complete;
		public Text DeleteName;
		
		public GameObject Mode1;
		public GameObject Mode2;
		
		
		
		internal void RefreshParent () {
			Mode1.SetActive(true);
			Mode2.SetActive(false);
			Flag.sprite			= Lib.Countries[Data.CountryID].Flag;
			Country.text		= Language.Countries[Data.CountryID];
			// Year counts from 1, so the shown year is startYear + Year - 1: startYear 2000 and
			// Year 3 show 2002, under the week number.
			Turns.text			= Data.Week + "\n" + (Data.startYear + Data.Year - 1);
			// The saved world must contain a party with PartyID; Find returns null otherwise.
			PartyIcon.sprite	= Data.World.Parties.Find(x => x.ID == Data.PartyID).ColorData.Party;
			PartyName.text		= Data.World.Parties.Find(x => x.ID == Data.PartyID).Acronym;
			// Rank is the 1-based position in ascending save-date order, so the oldest save shows
			// "1." and the second oldest of three shows "2.".
			Rank.text			= (1 + Lib.UI.Loadgame.Elements.OrderBy(x => x.Data.Date).ToList().FindIndex(x => x.Data.ID == Data.ID)) + ".";
			Date.text			= Data.Date.ToString("dd/MM/yyyy   HH:mm");
			DifficultyValue.text= Data.Difficulty.Value.ToString();
			// A StatusID above 0 marks a finished game; won and lost outcomes get different
			// icons.
			if (Data.StatusID > 0) {
				Complete.gameObject.SetActive(true);
				switch (Data.Status) {
					case Instance._Status.Victory :
						Complete.sprite = UI.Sprite(19, 1);
						break;
					case Instance._Status.Defeat :
					case Instance._Status.Failure :
						Complete.sprite = UI.Sprite(20, 1);
						break;
				}
			}
		}
		internal void RefreshLanguage () {
			DifficultyName.text			= Language.System.Difficulty + ":";
			DifficultyName.font			= Language.Bold;
			PartyName.text				= Data.World.Parties.Find(x => x.ID == Data.PartyID).Acronym;
			Country.text				= Language.Countries[Data.CountryID];
			Country.font				= Language.Bold;
			DeleteName.text				= Language.System.Delete.ToUpper();
			PartyName.font				= Language.Bold;
		}
		public void Delete () {
			Lib.UI.Loadgame.Order();
			Mode1.SetActive(false);
			Mode2.SetActive(true);
		}
		public void DeleteCancel () {
			Mode1.SetActive(true);
			Mode2.SetActive(false);
		}
		/// <summary>
		/// The row leaves Elements before the list refresh, so the refresh no longer includes it;
		/// the navigation back happens only when Instance.Saves is empty.
		/// </summary>
		public void DeleteConfirm () {
			Lib.UI.Loadgame.Elements.RemoveAll(x => x.Data.ID == Data.ID);
			Instance.Delete(Data);
			Destroy(gameObject);
			Lib.UI.Loadgame.RefreshAlways();
			if (Instance.Saves.Count == 0) {
				UI.Navigation.Move(Lib.UI.Loadgame, UI.Direction.BACK, Lib.UI.Main);
			}
		}
		public void Load () {
			UI.Navigation.Move(Lib.UI.Loadgame, UI.Direction.FORWARD, Lib.UI.Game, () => {
				UI.Engine.LoadGame(Data);
			}, () => {
				Lib.UI.MenuCanvas.gameObject.SetActive(false);
			});
		}
	}
}
