/*
 * Builds and drives the calendar page for a research vote. Initialize sizes the window from the
 * research count, then lays out one research box per entry in the mode that the hosting window
 * stored in ID. Refresh and Vote then update the vote widgets for each research. The Researches,
 * ResearchesObject and Votes arrays are indexed in step by research position, so each needs at
 * least as many entries as Element.Researches.
 */
using UnityEngine.UI;
using UnityEngine;

namespace Politics
{
    public class UICalendarResearch : UICalendarPage
    {
        [System.NonSerialized]
        public _VoteResearch Element;
        public GameObject Research;
        public Text ResearchName;
        public RectTransform ResearchesDirectory;
        public GameObject[] ResearchesObject;
        public UIResearchBox[] Researches;
        public UIVote[] Votes;

        internal void Initialize(_VoteResearch element)
        {
            Element = element;
            // Window height by research count: two give -450 and three give -400, while zero or
            // four or more fall to -500. A single research keeps whatever openEnd the window
            // already had.
            switch (Element.Researches.Count)
            {
                case 1:
                    break;
                case 2:
                    Window.openEnd = new Vector2(0f, -450f);
                    break;
                case 3:
                    Window.openEnd = new Vector2(0f, -400f);
                    break;
                default:
                    Window.openEnd = new Vector2(0f, -500f);
                    break;
            }
            Window.SetTutorial(34);
            // ID carries the mode the calendar window chose when it opened this page: 2 for the
            // current week before voting, 4 once checked, and 3 for another week that is not yet
            // checked.
            switch (ID)
            {
                case 1:
                    break;
                case 2:
                case 4:
                    // Once checked, each vote slot swaps its icon for the number of lawmakers
                    // recorded in Data at the same index.
                    if(Element.Checked)
                    {
                        for (int i = 0; i < Element.Researches.Count; i++)
                        {
                            Votes[i].Count.text = Element.Data[i].Lawmakers.Count.ToString();
                            Votes[i].Icon.gameObject.SetActive(false);
                            Votes[i].Count.gameObject.SetActive(true);
                        }
                    }
                    // With no research to vote on there is nothing to wait for, so the element is
                    // marked checked straight away.
                    if (Element.Researches.Count == 0)
                    {
                        Element.Checked = true;
                    }
                    for (int i = 0; i < Element.Researches.Count; i++)
                    {
                        ResearchesObject[i].SetActive(true);
                        Researches[i].Research = Element.Researches[i];
                        Researches[i].Mode = 1;
                        Researches[i].Initialize(Window);
                        // Button colours by slot: the first is green, the second is 70% of the way
                        // from white to blue, and the third 70% toward red. Any slot past the
                        // third keeps its prefab colour.
                        switch (i)
                        {
                            case 0:
                                Votes[i].Button.image.color = Color.green;
                                break;
                            case 1:
                                Votes[i].Button.image.color = Color.Lerp(Color.white, Color.blue, 0.7f);
                                break;
                            case 2:
                                Votes[i].Button.image.color = Color.Lerp(Color.white, Color.red, 0.7f);
                                break;
                        }
                        Votes[i].gameObject.SetActive(true);
                    }
                    break;
                case 3:
                    Research.SetActive(true);
                    // View-only layout: the header is shown and openEnd grows by 100, so two
                    // researches end at -350 instead of -450. The boxes move down 150 to make
                    // room, and the voting buttons stay hidden.
                    Window.openEnd += new Vector2(0f, 100f);
                    ResearchesDirectory.anchoredPosition += new Vector2(0f, -150f);
                    for (int i = 0; i < Element.Researches.Count; i++)
                    {
                        ResearchesObject[i].SetActive(true);
                        Researches[i].Research = Element.Researches[i];
                        Researches[i].Mode = 1;
                        Researches[i].Initialize(Window);
                        Votes[i].gameObject.SetActive(false);
                    }
                    break;
            }
            RefreshLanguage();
            RefreshFonts();
        }
        internal override void Refresh()
        {
            for (int i = 0; i < Element.Researches.Count; i++)
            {
                // Copies Element.displayValues into the count labels, one for each research.
                Votes[i].Count.text = Element.displayValues[i].ToString();
            }
        }
        internal override void RefreshLanguage()
        {
            ResearchName.text = Language.System.Research;
        }
        public override void Vote(int n)
        {
            // Voting is ignored once the element is checked or when n is past the last research.
            // Otherwise every widget in Votes, used or not, switches from icon to count.
            if (!Element.Checked && Element.Researches.Count > n)
            {
                Element.vote_begin(n);
                foreach (UIVote vote in Votes)
                {
                    vote.Icon.gameObject.SetActive(false);
                    vote.Count.gameObject.SetActive(true);
                }
            }
        }
    }
}
