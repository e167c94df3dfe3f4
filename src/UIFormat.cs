/*
 * Lays out a rich text string as rows of text and icon objects under Vertical. Set splits the
 * string on whitespace, turns '$' marker tokens into images or substituted text and other tokens
 * into text objects, then wraps them into new Line rows by measured width. Reset must run before
 * Set fills Elements, and Set calls it first. The static Remove and Split helpers work on the same
 * marker syntax without building any objects.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
namespace Politics {
public class UIFormat : MonoBehaviour {
	public RectTransform Vertical;
	public GameObject Line;
	public GameObject Text;
	public GameObject Image;
	public RectOffset LinePadding;
    public Text ExampleText;
    /// <summary>
    /// Created by Reset; null until the first Set.
    /// </summary>
    List<GameObject> Elements;
	internal void Set(string text, string replace = "") {
		Reset();
		List<float> widths = new List<float>();
		GameObject element = null;
		List<string> tokens = Regex.Split(text, @"\s").ToList();
		// For languages that subdivide, tokens are cut into chunks of at most 7 characters, e.g. a
		// 16-character token becomes 7, 7 and 2; '$' markers stay whole.
		if (Language.Current.Subdivide) {
			List<string> chunks = new List<string>();
			foreach(string token in tokens) {
				string rest = token;
				while(rest.Length > 7 && rest[0] != '$') {
					chunks.Add(rest.Substring(0, 7));
					rest = rest.Remove(0, 7);
				}
				chunks.Add(rest);
            }
			tokens = chunks;
		}
		foreach (string s in tokens) {
            // The second character of a '$' token picks the marker; a letter with no case below
            // falls through and is shown as plain text.
            if (s.Length > 1 && s[0] == '$') {
				int j = 2;
				string firstNumber = "";
				string secondNumber = "";
                switch (s[1]) {
					// '$i' reads two numbers separated by a dot, e.g. '$i3.12' gives UI.Sprite(3,
					// 12).
					case 'i':
						while (s.Length > j) {
							if (Char.IsDigit(s[j])) {
								firstNumber += s[j];
							} else {
								break;
							}
							j++;
						}
						if(s[j] == '.') {
							j++;
							while (s.Length > j) {
								if (Char.IsDigit(s[j])) {
									secondNumber += s[j];
								} else {
									break;
								}
								j++;
							}
						}
						element = GameObject.Instantiate(Image, Vertical, false);
						element.GetComponent<Image>().sprite = UI.Sprite(int.Parse(firstNumber), int.Parse(secondNumber));
						widths.Add(50);
						Elements.Add(element);
						continue;
					case 'c':
						element = GameObject.Instantiate(Image, Vertical, false);
						element.GetComponent<Image>().sprite = Instance.Country.Data.Territory;
						widths.Add(50);
						Elements.Add(element);
						continue;
					case 'm':
						element = GameObject.Instantiate(Image, Vertical, false);
						element.GetComponent<Image>().sprite = Instance.Party.Data.Color.Man;
						widths.Add(50);
						Elements.Add(element);
						continue;
					case 'w':
						element = GameObject.Instantiate(Image, Vertical, false);
						element.GetComponent<Image>().sprite = Instance.Party.Data.Color.Woman;
						widths.Add(50);
						Elements.Add(element);
						continue;
					// '$p' gathers every digit after the marker, skipping other characters, as a
					// party ID, e.g. '$p1a2' gives 12; an ID with no matching party in the country
					// shows UI.Sprite(0, 0).
					case 'p':
						while (s.Length > j) {
							if (char.IsDigit(s[j])) {
								secondNumber += s[j];
							}
							j++;
						}
						element = GameObject.Instantiate(Image, Vertical, false);
						if(Instance.Country.Parties.Any(x => x.ID == int.Parse(secondNumber))) {
							element.GetComponent<Image>().sprite = Instance.Country.Parties.Find(x => x.ID == int.Parse(secondNumber)).ColorData.Party;
						} else {
							element.GetComponent<Image>().sprite = UI.Sprite(0, 0);
						}
						widths.Add(80);
						Elements.Add(element);
						continue;
					// '$x' shows the replace argument in place of the token.
					case 'x':
						element = GameObject.Instantiate(Text, Vertical, false);
						element.GetComponent<Text>().text = replace;
						widths.Add(element.GetComponent<Text>().preferredWidth);
						Elements.Add(element);
						continue;
				}
			}
			element = GameObject.Instantiate(Text, Vertical, false);
			element.GetComponent<Text>().text = s;
			widths.Add(element.GetComponent<Text>().preferredWidth);
			Elements.Add(element);
		}
        // Text objects are restyled to match ExampleText and then measured again, because
        // preferred width depends on font and size.
        if (ExampleText != null) {
            for (int i = 0; i < Elements.Count; i++) {
                if (Elements[i].GetComponent<Text>()) {
                    Elements[i].GetComponent<Text>().font = ExampleText.font;
                    Elements[i].GetComponent<Text>().fontSize = ExampleText.fontSize;
                    Elements[i].GetComponent<Text>().color = ExampleText.color;
                    widths[i] = Elements[i].GetComponent<Text>().preferredWidth;
                }
            }
        }
        // Each element adds its width, the row spacing and 2 to a running total, and when the
        // total reaches the width of Vertical a new row is started and the element is moved to it.
        // E.g. with a width of 300, spacing 4 and widths 120, 120 and 80, the totals are 126, 252
        // and then 338, so the third element opens row two.
        float maxDistance = Vertical.sizeDelta.x;
		float distance = 0;
		RectTransform line = GameObject.Instantiate(Line, Vertical, false).GetComponent<RectTransform>();
		line.GetComponent<HorizontalLayoutGroup>().padding.top = LinePadding.top;
		line.GetComponent<HorizontalLayoutGroup>().padding.bottom = LinePadding.bottom;
		for (int i = 0; i < Elements.Count; i++) {
			Elements[i].transform.SetParent(line);
			distance += widths[i] + line.GetComponent<HorizontalLayoutGroup>().spacing + 2;
			if (distance >= maxDistance) {
				line = GameObject.Instantiate(Line, Vertical, false).GetComponent<RectTransform>();
				line.GetComponent<HorizontalLayoutGroup>().padding.top = LinePadding.top;
				line.GetComponent<HorizontalLayoutGroup>().padding.bottom = LinePadding.bottom;
				distance = 0;
				// An image brings the element before it onto the new row, keeping an icon beside
				// its word, and that element's width counts toward the new row.
				if (Elements[i].GetComponent<Image>() && i > 0) {
					Elements[i - 1].transform.SetParent(line);
					distance += widths[i - 1] + line.GetComponent<HorizontalLayoutGroup>().spacing + 2;
				}
				Elements[i].transform.SetParent(line);
				distance += widths[i] + line.GetComponent<HorizontalLayoutGroup>().spacing + 2;
            }
		}
	}
	/// <summary>
	/// Destroys every row under Vertical and starts a fresh Elements list.
	/// </summary>
	internal void Reset() {
		foreach (Transform t in Vertical) {
			Destroy(t.gameObject);
		}
		Elements = new List<GameObject>();
	}
	/// <summary>
	/// Returns plain text without markers: '$' tokens and empty tokens are dropped and each word
	/// gets a trailing space, e.g. 'Vote $p3 now' gives 'Vote now '.
	/// </summary>
	internal static string Remove(string text) {
		string[] split = Regex.Split(text, @"\s");
		string words = "";
		foreach(string word in split) {
			if(word.Length > 0 && word[0] != '$') {
				words += word + " ";
			}
		}
		return words;
	}
	/// <summary>
	/// Groups runs of plain words and keeps each marker as its own part, e.g. 'Join $p3 today'
	/// gives 'Join ', '$p3' and 'today '. An empty token from repeated whitespace adds a space to
	/// the current words.
	/// </summary>
	internal static string[] Split(string text) {
		string[] split = Regex.Split(text, @"\s");
		List<string> parts = new List<string>();
		string words = "";
		foreach (string s in split) {
			if(s.Length > 0 && s[0] == '$') {
				if(words != "") {
					parts.Add(words);
					words = "";
				}
				parts.Add(s);
			} else {
				words += s + " ";
			}
		}
		if (words != "")
			parts.Add(words);
		return parts.ToArray();
	}
}
}
