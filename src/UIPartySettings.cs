/*
 * Edits one party's name, acronym, ideology weights, size and founding year, writing every change
 * straight into the shared Party object. RefreshAlways rebuilds the ideology rows from
 * Lib.Ideologies and, the first time a party is opened, fills its missing Time and Size from its
 * data or from defaults. The input callbacks clean up and store each edit. Revert restores the
 * data or default values and redraws through RefreshAlways. Remove drops the party from both party
 * lists, moves any settings that pointed at it, and then runs Ok, which goes back and saves
 * parties and settings in the navigation callback.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
namespace Politics {
	public class UIPartySettings : UIWindow {
		internal _Party Party;
		
		public Text Description;
		public Text BackName;
		
		public Image Image;
		public Text NameText;
		public Text AcronymText;
		public Text ColorText;
		public Text IdeologiesText;
		public InputField InputName;
		public InputField InputAcronym;
		public Transform IdeologiesDirectory;
		public List<UIIdeology> Ideologies;
		public UIIdeology Ideology;
		public Text SizeName;
		public Text SizeValue;
		public Text FoundedName;
		public InputField FoundedInput;
		public Text ResetName;
		public GameObject RemoveButton;
		
		public UIColor[] Colors;
		
		
		
		#region Refresh
		/// <summary>
		/// Tints each colour swatch with its data colour. Only swatches from index 5 onward get
		/// their lock hidden, so the first five keep whatever lock state they already had.
		/// </summary>
		internal override void RefreshStart () {
			for (int i = 0; i < Colors.Length; i++) {
				Colors[i].Image.color = Colors[i].Data.Color;
				if (i >= 5) {
					Colors[i].Lock.SetActive(false);
				}
			}
		}
		internal override void RefreshDesktop () {
			Background.gameObject.SetActive(true);
			Border.gameObject.SetActive(true);
		}
		internal override void RefreshMobile () {
			Background.gameObject.SetActive(false);
			Border.gameObject.SetActive(false);
		}
		internal override void RefreshAlways () {
			// Real parties show the remove button only when more than two parties in the list
			// share their country: three parties of one country give a count of 3 > 2, so the
			// button is shown. Custom parties can always be removed. The size and year written
			// here are replaced further down by the party's own Size and Time.
			switch (Party.Type) {
				case _Party._Type.Real :
					RemoveButton.SetActive(false);
					SizeValue.text = Party.Data.Size.ToString();
					FoundedInput.text = Party.Data.Time.startYear.ToString();
					if (Parties.Data.Parties.FindAll(x => x.Data.Country.ID == Party.Data.Country.ID).Count > 2) {
						RemoveButton.SetActive(true);
					}
				break;
				case _Party._Type.Custom :
					RemoveButton.SetActive(true);
				break;
			}
			InputName.text		= Party.Name;
			InputAcronym.text	= Party.Acronym;
			// Old rows are destroyed before new ones are made, so repeated refreshes (Revert calls
			// this method too) don't stack duplicate rows.
			if (Ideologies != null) {
				foreach (UIIdeology element in Ideologies) {
					Destroy(element.gameObject);
				}
			}
			Ideologies = new List<UIIdeology>();
			foreach (_IdeologyData element in Lib.Ideologies) {
				// Ideology is the template row; each clone is activated, given one library
				// ideology and kept in Ideologies.
				UIIdeology row	= Instantiate(Ideology, IdeologiesDirectory, false);
				row.gameObject.SetActive(true);
				row.Data			= element;
				row.Initialize();
				Ideologies.Add(row);
			}
			// A party with no ideology list gets one entry per library ideology, each built with
			// 0, so the matching below finds every row.
			if (Party.Ideologies == null || Party.Ideologies.Count == 0) {
				List<_Ideology> list = new List<_Ideology>();
				foreach (_IdeologyData element in Lib.Ideologies) {
					list.Add(new _Ideology(0, element));
				}
				Party.Ideologies = list.ToList();
			}
			foreach (UIIdeology element in Ideologies) {
				// Rows with no matching party ideology keep their existing Ideology; Insert is
				// still called for every row.
				if (Party.Ideologies.Any(x => x.ID == element.Data.ID)) {
					element.Ideology = Party.Ideologies.First(x => x.ID == element.Data.ID);
				}
				element.Insert();
			}
			// A null Time marks a party whose editable values were never set. Real parties take
			// Time through DeepCloneSerialization of their data's Time and take Size from their
			// data; custom parties start at the current year with size 1.
			if (Party.Time == null) {
				switch (Party.Type) {
					case _Party._Type.Real :
						Party.Time	= Party.Data.Time.DeepCloneSerialization();
						Party.Size	= Party.Data.Size;
						break;
					case _Party._Type.Custom :
						Party.Time	= new _Time(Engine.currentYear);
						Party.Size	= 1;
						break;	
				}
			}
			SizeValue.text		= Party.Size.ToString();
			FoundedInput.text	= Party.Time.startYear.ToString();
			Refresh();
		}
		/// <summary>
		/// Shows the sprite of the party's current colour data; RefreshAlways ends by calling this.
		/// </summary>
		internal void Refresh () {
			Image.sprite = Party.ColorData.Party;
		}
		#endregion
		
		
		
		#region Language
		internal override void RefreshLanguage () {
			Description.text	= Language.Description.CustomizeParty;
			NameText.text		= Language.System.Name;
			AcronymText.text	= Language.System.Acronym;
			ColorText.text		= Language.System.Color;
			IdeologiesText.text	= Language.System.Ideologies;
			SizeName.text		= Language.System.Size;
			FoundedName.text	= Language.System.Founded;
			ResetName.text		= Language.System.Reset.ToUpper();
			BackName.text		= Language.System.Back.ToUpper();
		}
		#endregion
		
		
		
		#region Callback
		/// <summary>
		/// Each Replace is a single pass, so four spaces become two rather than one, and newlines
		/// are dropped. The text goes to the original-language name when the current language is
		/// the party's country language, and to the international name otherwise.
		/// </summary>
		public void NameCorrection () {
			InputName.text = InputName.text.Replace("  ", " ").Replace("\n", "");
			if (Language.Current.ID	== Party.Data.Country.Language.ID) Party.NameOriginal = InputName.text; else Party.NameInternational = InputName.text;
		}
		public void AcronymCorrection () {
			InputAcronym.text = InputAcronym.text.Replace("  ", " ").Replace("\n", "");
			if (Language.Current.ID	== Party.Data.Country.Language.ID) Party.AcronymOriginal = InputAcronym.text; else Party.AcronymInternational = InputAcronym.text;
		}
		/// <summary>
		/// AddSize and RemoveSize together keep Size within 1 to 5.
		/// </summary>
		public void AddSize () {
			if (Party.Size < 5) {
				Party.Size++;
				SizeValue.text = Party.Size.ToString();
			}
		}
		public void RemoveSize () {
			if (Party.Size > 1) {
				Party.Size--;
				SizeValue.text = Party.Size.ToString();
			}
		}
		public void EditFounded () {
			FoundedInput.textComponent.text = FoundedInput.text;
		}
		/// <summary>
		/// Non-numeric text and years below 1850 become 1850, and years above Instance.maxYear
		/// become maxYear; for example "abc" gives 1850 and "1700" gives 1850. The field is then
		/// rewritten with the clamped year.
		/// </summary>
		public void EditFoundedEnd () {
			if (!int.TryParse(FoundedInput.text, out _)) {	
				Party.Time.startYear = 1850;
			}
			else if (int.Parse(FoundedInput.text) < 1850) {
				Party.Time.startYear = 1850;
			}
			else if (int.Parse(FoundedInput.text) > Instance.maxYear) {
				Party.Time.startYear = Instance.maxYear;
			}
			else {
				Party.Time.startYear = int.Parse(FoundedInput.text);
			}
			FoundedInput.text				= Party.Time.startYear.ToString();
			FoundedInput.textComponent.text	= FoundedInput.text;
		}
		/// <summary>
		/// Real parties take every value back from Party.Data, and each ideology number is looked
		/// up by ID, which First requires to exist in Data.Ideologies. Custom parties get the
		/// default name and acronym, colour 1, zero ideology numbers, size 1 and the current year,
		/// and their international names are left as they are. Party.Ideologies must be non-null
		/// here, which RefreshAlways ensures.
		/// </summary>
		public void Revert () {
			switch (Party.Type) {
				case _Party._Type.Real :
					Party.NameOriginal			= Party.Data.Name;
					Party.NameInternational		= Party.Data.NameInternational;
					Party.AcronymOriginal		= Party.Data.Acronym;
					Party.AcronymInternational	= Party.Data.AcronymInternational;
					Party.ColorID				= Party.Data.Color.ID;
					foreach (_Ideology element in Party.Ideologies) {
						element.Number = Party.Data.Ideologies.First(x => x.ID == element.ID).Number;
					}
					Party.Size					= Party.Data.Size;
					Party.Time					= Party.Data.Time.DeepCloneSerialization();
					break;	
				case _Party._Type.Custom :
					Party.NameOriginal			= Parties.DefaultName;
					Party.AcronymOriginal		= Parties.DefaultAcronym;
					Party.ColorID				= 1;
					foreach (_Ideology element in Party.Ideologies) {
						element.Number = 0;
					}
					Party.Size					= 1;
					Party.Time					= new _Time(Engine.currentYear);
					break;
			}
			RefreshAlways();
		}
		/// <summary>
		/// The party is removed from both the Parties and Custom lists. If the standard or advanced
		/// settings pointed at it, they are moved to the first party in the parties window.
		/// </summary>
		public void Remove () {
			Parties.Data.Parties.Remove(Party);
			Parties.Data.Custom.Remove(Party);
			if (Settings.Data.Standard.PartyID == Party.ID) {
				Settings.Data.Standard.PartyID = Lib.UI.Parties.Parties[0].ID;
			}
			if (Settings.Data.Advanced.PartyID == Party.ID) {
				Settings.Data.Advanced.PartyID = Lib.UI.Parties.Parties[0].ID;
			}
			Ok();
		}
		public void Ok () {
			// An empty or single-space field is replaced with the default name or acronym before
			// leaving.
			if (InputName.text == "" 		|| InputName.text == " ")		InputName.text		= Parties.DefaultName;
			if (InputAcronym.text == "" 	|| InputAcronym.text == " ")	InputAcronym.text	= Parties.DefaultAcronym;
			// Saving and refreshing both party lists happen in the Move callback, and the parties
			// window takes this window's Mode.
			UI.Navigation.Move(this, UI.Direction.BACK, Lib.UI.Parties,	() => {
				Parties.Save();
				Settings.Save();
				Lib.UI.Parties.RefreshCountryParties();
				Lib.UI.Parties.RefreshCustomParties();
				Lib.UI.Parties.Mode = Mode;
			});
		}
		public void Help () {
			_Tutorial.Open(55, _Tutorial._Type.Information, _Tutorial._Option.Normal, this);
		}
		#endregion
	}
}
