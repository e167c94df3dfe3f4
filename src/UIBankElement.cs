/*
 * Shows one bank as a list row that offers a loan or shows the debt owed to it, for the party's
 * money in Mode 0 or the country's budget in Mode 1. Refresh picks the icon and text by whether
 * the bank's ID is already among that holder's credits. Button toggles that state: it borrows
 * Data.Money and records Data.Total as the debt, or it repays the debt and drops the credit. Every
 * press ends with an auto save.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.Networking;
using UnityEngine.UI;
#pragma warning disable 618
namespace Politics
{
	public class UIBankElement : UIElement
	{
		[NonSerialized]
		internal _Bank Bank;
		/// <summary>
		/// Only 0 and 1 are handled; any other value makes Refresh do nothing and Button only save.
		/// </summary>
		[NonSerialized]
		internal int Mode;
		public Text Name;
		public Text Money;
		public Image MoneyIcon;
		public Button ButtonObject;
		internal override void RefreshStart ()
		{
			Refresh ();
			RefreshLanguage ();
		}
		internal override void Refresh ()
		{
			switch (Mode) {
				case 0:
					// A credit is matched by bank ID, not by reference.
					if (Instance.Party.Credits.Any (x => x.ID == Bank.ID)) {
						MoneyIcon.sprite = UI.Sprite (14, 4);
						Money.text = Bank.Debt.ToString ();
					} else {
						MoneyIcon.sprite = UI.Sprite (14, 2);
						Money.text = Bank.Data.Money + " (" + Bank.Data.Cost + ")";
					}
					break;
				case 1:
					if (Instance.Party.President != null) {
						ButtonObject.interactable = true;
					} else {
						ButtonObject.interactable = false;
					}
					if (Instance.Country.Credits.Any (x => x.ID == Bank.ID)) {
						MoneyIcon.sprite = UI.Sprite (1, 1);
						Money.text = Bank.Debt.ToString ();
					} else {
						MoneyIcon.sprite = UI.Sprite (1, 0);
						Money.text = Bank.Data.Money + " (" + Bank.Data.Cost + ")";
					}
					break;
			}
		}
		internal override void RefreshLanguage ()
		{
			Name.text = Language.Banks[Bank.ID];
		}
		public void Button ()
		{
			switch (Mode) {
				case 0:
					if (Instance.Party.Credits.Any (x => x.ID == Bank.ID)) {
						// The credit is removed and the view refreshed only inside the callback
						// given to RemoveMoney.
						Instance.Party.RemoveMoney (Bank.Debt, () => {
							Instance.Party.Credits.RemoveAll (x => x.ID == Bank.ID);
							Refresh ();
							Lib.UI.Game.Party.Money.Refresh ();
						});
					} else {
						Instance.Party.Credits.Add (Bank);
						Instance.Party.AddMoney (Bank.Data.Money);
						// The payout is Data.Money, but the debt owed is Data.Total.
						Bank.Debt = Bank.Data.Total;
						Refresh ();
						Lib.UI.Game.Party.Money.Refresh ();
					}
					break;
				case 1:
					if (Instance.Country.Credits.Any (x => x.ID == Bank.ID)) {
						// Repayment is allowed only if the budget stays above -200: budget 100
						// with debt 250 gives -150 and goes ahead, while debt 350 gives -250 and
						// changes nothing.
						if (Instance.Country.Budget - Bank.Debt > -200) {
							Instance.Country.RemoveBudget (Bank.Debt);
							Instance.Country.Credits.RemoveAll (x => x.ID == Bank.ID);
							Refresh ();
							Lib.UI.Game.RefreshCountry ();
							Lib.UI.Game.Country.Budget.Refresh ();
						}
					} else {
						Instance.Country.Credits.Add (Bank);
						Instance.Country.AddBudget (Bank.Data.Money);
						Bank.Debt = Bank.Data.Total;
						Refresh ();
						Lib.UI.Game.RefreshCountry ();
						Lib.UI.Game.Country.Budget.Refresh ();
					}
					break;
			}
			// This runs even when a country repayment was refused.
			Instance.Save (Instance._Type.Auto);
		}
	}
}
