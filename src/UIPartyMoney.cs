/*
 * Shows the party's money breakdown: lines for lawmakers, laws and loans, one bank row per
 * party-type bank, and one row per country event that changes money. RefreshStart destroys and
 * rebuilds the bank and event rows. Refresh updates the three money lines, refreshes the bank rows
 * and appends rows for party banks that appeared since. A rewarded ad grants money and then
 * disables its button.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Politics
{
	public class UIPartyMoney : UIElement
	{
		public UIParty Window;
		public Text Name;
		public Image Button;
		public Text ActivistsDescription;
		public Image ActivistsIcon;
		public Text ActivistsValue;
		public Image ActivistsImage;
		public Text LawsDescription;
		public Text LawsValue;
		public Image LawsImage;
		public Text LoansDescription;
		public Text LoansValue;
		public Image LoansImage;
		public GameObject WatchObject;
		public Button WatchButton;
		public Text WatchName;
		public Transform BankDirectory;
		[System.NonSerialized] private List<UIBankElement> Banks;
		public UIModel2 Model2;
		public Transform EventDirectory;
		[System.NonSerialized] private List<UIModel2> Events;

		internal override void RefreshStart()
		{
			if (Banks != null)
			{
				foreach (UIBankElement Bank in Banks)
				{
					Object.Destroy(Bank.gameObject);
				}
			}

			Banks = new List<UIBankElement>();

			foreach (_BankData bankData in Instance.Country.Banks.Where(x => x.Type == _BankData._Type.Party))
			{
				// A bank the party already has a credit with shows that credit; any other bank
				// gets a fresh _Bank built from its data.
				if (Window.Party.Credits.Any(x => x.ID == bankData.ID))
					Add(Window.Party.Credits.Find(x => x.ID == bankData.ID));
				else
					Add(new _Bank(bankData));
			}

			ActivistsIcon.sprite = Window.Party.ColorData.Man;

			if (Events != null)
			{
				foreach (UIModel2 row in Events)
				{
					Object.Destroy(row.gameObject);
				}
			}

			Events = new List<UIModel2>();
			foreach (_Event moneyEvent in Window.Party.Country.Events.FindAll(x => x.money != 0))
			{
				UIModel2 row = Object.Instantiate(Model2, EventDirectory, false);
				row.Image.sprite = UI.Sprite(16, 1);
				row.Name.text = Language.Events[moneyEvent.ID].Name;
				// The amount is shown unsigned, and its sign chooses the icon.
				row.Value.text = Mathf.Abs(moneyEvent.money).ToString();
				row.Icon.sprite = _Icon.Money(moneyEvent.money);
				// Each row is inserted at index 2, which pushes earlier rows down, so the last
				// matching event ends up first.
				row.transform.SetSiblingIndex(2);
				Events.Add(row);
			}

			Refresh();
		}

		internal override void Refresh()
		{
			// Once the ad reward has been taken, Ad2 stays set and the watch button stays
			// disabled.
			if (Settings.Data.Ad2) WatchButton.interactable = false; else WatchButton.interactable = true;

			// A zero amount hides both the value and the image. Only the laws line switches its
			// icon by sign.
			if (Window.Party.MoneyLawmakers == 0)
			{
				ActivistsValue.text = "";
				ActivistsImage.enabled = false;
			}
			else
			{
				ActivistsValue.text = Mathf.Abs(Window.Party.MoneyLawmakers).ToString();
				ActivistsImage.enabled = true;
			}

			if (Window.Party.MoneyLaws == 0)
			{
				LawsValue.text = "";
				LawsImage.enabled = false;
			}
			else
			{
				LawsValue.text = Mathf.Abs(Window.Party.MoneyLaws).ToString();
				LawsImage.sprite = _Icon.Money(Window.Party.MoneyLaws);
				LawsImage.enabled = true;
			}

			if (Window.Party.MoneyCredit == 0)
			{
				LoansValue.text = "";
				LoansImage.enabled = false;
			}
			else
			{
				LoansValue.text = Mathf.Abs(Window.Party.MoneyCredit).ToString();
				LoansImage.enabled = true;
			}

			foreach (UIBankElement Bank in Banks)
			{
				Bank.Refresh();
			}

			foreach (_BankData bankData in Instance.Country.Banks.Where(x => x.Type == _BankData._Type.Party))
			{
				// Adds rows only for party banks whose ID has no row yet, so repeated refreshes do
				// not duplicate banks.
				if (!Banks.Any(x => x.Bank.ID == bankData.ID)) Add(new _Bank(bankData));
			}
		}

		internal override void RefreshLanguage()
		{
			Name.text = Language.System.Money;
			Name.font = Language.Bold;
			ActivistsDescription.text = Language.System.Lawmakers;
			LawsDescription.text = Language.System.Laws;
			LoansDescription.text = Language.System.Loans;
			WatchName.text = Language.Description.Watch;

			if (Banks != null)
			{
				foreach (UIBankElement Bank in Banks)
				{
					Bank.RefreshLanguage();
				}
			}
			
		}

		public void Watch()
		{
			_Ads.Show("rewardedVideo2", () =>
			{
				// The reward callback adds 40 money, sets Ad2, saves the settings and refreshes,
				// which disables the button.
				Instance.Party.AddMoney(40);
				Settings.Data.Ad2 = true;
				Settings.Save();
				Refresh();
			});
		}

		internal void Add(_Bank bank)
		{
			UIBankElement box = Object.Instantiate(Lib.Prefab.BankElement, BankDirectory, false).GetComponent<UIBankElement>();
			box.Mode = 0;
			box.Bank = bank;
			box.RefreshStart();
			Banks.Add(box);
		}

		internal override void Focus()
		{
			Window.SetHelp(22);
			Button.rectTransform.sizeDelta = new Vector3(UIParty.buttonSizeMax, 0, 0);
			Button.sprite = Window.Selected;
			// The first focus builds the bank and event rows through RefreshStart; later focuses
			// only update the values.
			if (!RefreshStarted) RefreshStart(); else Refresh();
		}

		internal override void Unfocus()
		{
			Button.rectTransform.sizeDelta = new Vector3(UIParty.buttonSizeMin, 0, 0);
			Button.sprite = Window.Normal;
		}
	}
}
