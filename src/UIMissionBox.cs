/*
 * Draws one mission row with an icon, a name and, where it applies, a turn counter. Mode 1 always
 * uses the mission's generic name. The default mode gives missions 3 and 4 the same templated name
 * as UIMission. When the turn counter is shown, the name field is narrowed from 500 to 400 width
 * to make room, and RefreshReset restores it. By default, selecting the row opens the mission
 * window.
 */
namespace Politics
{
    using UnityEngine;
    using UnityEngine.UI;

    public class UIMissionBox : UIElement
    {
        [System.NonSerialized]
        internal _Mission Mission;

        /// <summary>
        /// Mode 1 changes how the name is built and shows the turn count for any status; any other
        /// value uses the default naming.
        /// </summary>
        [System.NonSerialized]
        internal int Mode;

        [System.NonSerialized]
        internal System.Action Action;

        public Button Button;
        public Image Icon;
        public UIFormat Format;

        public GameObject Time;
        public Text TimeValue;

        internal override void RefreshStart()
        {
            // RefreshStart assigns Open here, so a different Action set before RefreshStart is
            // overwritten.
            Action = Open;

            // Outside mode 1 the turn counter appears only for active missions that have turns
            // left.
            if (Mission.Status == _Mission._Status.Active && Mission.Turns > 0)
            {
                Time.SetActive(true);
                TimeValue.text = Mission.Turns.ToString();
                Format.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 0);
            }

            if (Mode == 1)
            {
                if (Mission.Turns > 0)
                {
                    Time.SetActive(true);
                    TimeValue.text = Mission.Turns.ToString();
                    Format.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 0);
                }

                Format.Set(Mission.GetName(Instance.Country.ID));
            }
            else
            {
                switch (Mission.ID)
                {
                    case 3:
                    case 4:
                        Format.Set(Language.Missions[Mission.ID].Elements[1], Mission.Settings.Value.ToString());
                        break;

                    default:
                        Format.Set(Mission.GetName(Instance.Country.ID));
                        break;
                }
            }

            Icon.sprite = UIMission.Sprite(Mission);
        }

        /// <summary>
        /// Hides the counter and restores the 500 width so that a reused row does not keep an
        /// earlier layout.
        /// </summary>
        internal override void RefreshReset()
        {
            Time.SetActive(false);
            Format.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(500, 0);
        }

        internal void Open()
        {
            // Like the message row, this does nothing while the owning window has a child window
            // open.
            if (Window.Windows.Count > 0)
            {
                return;
            }

            UIMission missionWindow = Instantiate(Lib.Prefab.Mission, Window.Transform, false);
            missionWindow.Mission = Mission;
            missionWindow.Open(Window);

            Instance.Game.Alerts.Remove(Mission);

            Instance.Save(Instance._Type.Auto);
        }

        public void Select()
        {
            Action();
        }
    }
}
