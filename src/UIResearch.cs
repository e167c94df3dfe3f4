/*
 * Builds a research detail window listing everything the research is tied to. RefreshStart adds
 * one Model1 row, with an icon and centered text, under Model1Directory for the parameter if there
 * is one, then for each bank, media, mission, law, poll and event, in that order. It also fills
 * the date. RefreshLanguage sets only the title. Close unregisters the window from the game's
 * window list.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UIResearch : UIWindow
    {
        [NonSerialized]
        internal _Research Research;
        public Transform Model1Directory;
        public Text Name;
        public Text Date;

        internal override void RefreshStart()
        {
            // The parameter row comes first and is added only when the research has a parameter.
            if (Research.Data.Parameter)
            {
                UIModel1 model = Instantiate(Lib.Prefab.Model1, Model1Directory, false);
                model.Icon.sprite = Research.Data.Parameter.Sprite;
                model.Text.text = Language.Parameters[Research.Data.Parameter.ID];
                model.Text.alignment = TextAnchor.MiddleCenter;
            }
            foreach (var bank in Research.Banks)
            {
                UIModel1 model = Instantiate(Lib.Prefab.Model1, Model1Directory, false);
                model.Icon.sprite = UI.Sprite(9, 0);
                model.Text.text = Language.Banks[bank.ID];
                model.Text.alignment = TextAnchor.MiddleCenter;
            }
            foreach (var media in Research.Media)
            {
                UIModel1 model = Instantiate(Lib.Prefab.Model1, Model1Directory, false);
                model.Icon.sprite = media.Data.Sprite;
                model.Text.text = media.Data.Name;
                model.Text.alignment = TextAnchor.MiddleCenter;
            }
            foreach (var mission in Research.Missions)
            {
                UIModel1 model = Instantiate(Lib.Prefab.Model1, Model1Directory, false);
                model.Icon.sprite = UI.Sprite(6, 1);
                // Mission names pass through UIFormat.Remove before display. Law and poll names
                // are shown as GetName returns them.
                model.Text.text = UIFormat.Remove(mission.GetName(Instance.Country.ID));
                model.Text.alignment = TextAnchor.MiddleCenter;
            }
            // Laws are listed shortest data name first. OrderBy is stable, so laws with equal name
            // lengths keep their list order. For example, a 3-letter name comes before a 7-letter
            // one.
            foreach (var law in Research.Laws.OrderBy(x => x.Data.Name.Length))
            {
                UIModel1 model = Instantiate(Lib.Prefab.Model1, Model1Directory, false);
                model.Icon.sprite = UILaw.GetIcon(law);
                model.Text.text = law.GetName(Instance.Country.ID);
                model.Text.alignment = TextAnchor.MiddleCenter;
            }
            foreach (var poll in Research.Polls)
            {
                UIModel1 model = Instantiate(Lib.Prefab.Model1, Model1Directory, false);
                model.Icon.sprite = UI.Sprite(16, 4);
                model.Text.text = poll.GetName(Instance.Country.ID);
                model.Text.alignment = TextAnchor.MiddleCenter;
            }
            foreach (var ev in Research.Events)
            {
                UIModel1 model = Instantiate(Lib.Prefab.Model1, Model1Directory, false);
                model.Icon.sprite = UI.Sprite(16, 1);
                model.Text.text = Language.Events[ev.ID].Name;
                model.Text.alignment = TextAnchor.MiddleCenter;
            }
            // Only turns above 1 get a date, written as the week ID, a dot, then the year's Date.
            // For turns 0 or 1, Date keeps its existing text.
            if (Research.TurnResearched > 1)
            {
                _Week week = Instance.Country.Calendar.GetWeek(Research.TurnResearched);
                Date.text = week.ID + "." + week.Year.Date;
            }
        }

        /// <summary>
        /// Rows built in RefreshStart are not rewritten here. Only the title follows the current
        /// language.
        /// </summary>
        internal override void RefreshLanguage()
        {
            Name.text = Language.Researches[Research.ID];
            Name.font = Language.Bold;
        }

        public void Help()
        {

        }

        public override void Close()
        {
            Lib.UI.Game.Windows.Remove(this);
            base.Close();
        }
    }
}
