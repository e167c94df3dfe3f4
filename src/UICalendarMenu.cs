/*
 * Sets which calendar menu actions are usable from country and party state. The election button
 * works only when the president belongs to Instance.Party and the constitution lacks law 84. The
 * election block shows whenever law 84 is in the constitution. Interview is blocked when law 112
 * is active and the party has no President.
 */
using System.Linq;
using UnityEngine.UI;

namespace Politics
{
    public class UICalendarMenu : UIElement
    {
        public Button ElectionButton;
        public UnityEngine.GameObject ElectionLock;
        public UnityEngine.GameObject ElectionBlock;

        public Button WriteButton;
        public Button RemoveButton;

        public Button InterviewButton;
        public UnityEngine.GameObject InterviewBlock;

        internal override void RefreshStart ()
        {
            ElectionLock.SetActive(false);
            if (Instance.Country.Parliament.Government.President != null && Instance.Country.Parliament.Government.President.partyID == Instance.Party.ID)
            {
                if (!Instance.Country.Constitution.Any(x => x.ID == 84))
                {
                    ElectionButton.interactable = true;
                }
                else
                {
                    ElectionButton.interactable = false;
                }
            }
            else
            {
                ElectionButton.interactable = false;
            }
            if (!Instance.Country.Constitution.Any(x => x.ID == 84))
            {
                ElectionBlock.SetActive(false);
            }
            else
            {
                ElectionBlock.SetActive(true);
            }

            // Writing and removing laws both need at least one lawmaker in the party, since the
            // preparation page picks one of them.
            RemoveButton.interactable = Instance.Party.Lawmakers.Count > 0;
            WriteButton.interactable = Instance.Party.Lawmakers.Count > 0;
            
            if (Instance.Country.LawsActive.Any(y => y.ID == 112) && Instance.Party.President == null)
            {
                InterviewButton.interactable = false;
                InterviewBlock.SetActive(true);
            }
            else
            {
                InterviewButton.interactable = true;
                InterviewBlock.SetActive(false);
            }
        }
    }
}
