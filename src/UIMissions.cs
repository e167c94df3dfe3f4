using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    /// <summary>
    /// Victory condition picker of the advanced setup: one box per victory mission; choosing one
    /// makes it the game's only starting mission (Settings.Data.Advanced.Missions).
    /// </summary>
    public class UIMissions : UIWindow
    {
        internal List<UIMissionBox> Elements;

        public Text Description;
        public RectTransform Directory;
        public Text BackName;


        internal override void RefreshStart()
        {
            Elements = new List<UIMissionBox>();

            foreach (_MissionData d in Lib.Missions.Values.Where(x => x.Type == _Mission._Type.Victory).OrderBy(x => x.Order))
            {
                // The box is filled here, not by its RefreshStart, which reads the running game.
                UIMissionBox m = Instantiate(Lib.Prefab.MissionBox, Directory, false);
                m.Mission = new _Mission(d, false);
                m.Icon.sprite = UIMission.Sprite(m.Mission);
                m.Action = () => { Select(d); };
                Elements.Add(m);
            }
        }

        internal override void RefreshDesktop()
        {
            Background.gameObject.SetActive(true);
            Border.gameObject.SetActive(true);
        }

        internal override void RefreshMobile()
        {
            Background.gameObject.SetActive(false);
            Border.gameObject.SetActive(false);
        }

        internal override void RefreshAlways()
        {
            // Some names depend on the chosen country.
            foreach (UIMissionBox m in Elements)
            {
                m.Format.Set(m.Mission.GetName(Settings.Data.Advanced.CountryID));
            }
        }

        internal override void RefreshLanguage()
        {
            Description.text = Language.Description.SelectVictoryCondition;
            BackName.text = Language.System.Back.ToUpper();
        }


        void Select(_MissionData d)
        {
            UI.Navigation.Move(this, UI.Direction.BACK, Lib.UI.Advanced, () =>
            {
                Settings.Data.Advanced.Missions = new int[] { d.ID };
                Settings.Save();
            });
        }

        public void Back()
        {
            UI.Navigation.Move(this, UI.Direction.BACK, Lib.UI.Advanced);
        }
    }
}
