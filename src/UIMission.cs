/*
 * Shows the detail window for one mission: its icon and name, for mission 6 a law box, the
 * remaining turns and the rewards. While the mission is a proposal, Accept and Decline buttons are
 * shown as well. Accept makes the mission active and adds 5 corruption. Decline removes 2
 * corruption and drops the mission from the party. Both remove the mission from the alerts and
 * close the window, which refreshes the focused party panel. The static Sprite method chooses the
 * icon and is also used by UIMissionBox.
 */
namespace Politics
{
    using UnityEngine;
    using UnityEngine.UI;

    public class UIMission : UIWindow
    {
        /// <summary>
        /// Set by UIMissionBox.Open before the window is opened.
        /// </summary>
        [System.NonSerialized]
        public _Mission Mission;

        public Image Icon;

        public UIFormat Format;

        public GameObject Reward;
        public Text RewardName;

        public GameObject RewardTextObject;
        public Text RewardText;

        public GameObject RewardMoney;
        public Text RewardMoneyValue;

        public GameObject RewardBlack;
        public Text RewardBlackValue;

        public GameObject Time;
        public Text TimeName;
        public Text TimeValue;

        public GameObject AcceptObject;
        public GameObject DeclineObject;

        public Transform LawDirectory;

        internal override void RefreshStart()
        {
            Icon.sprite = Sprite(Mission);

            #region Name
            // Missions 3 and 4 use element 1 of their language entry as a template and pass in
            // Settings.Value; for example, a value of 10 is passed as the string "10".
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
            #endregion

            // Mission 6 shows the law it refers to: intData[0] is used as an index into Lib.Laws,
            // and a new _Law is built from that entry.
            switch (Mission.ID)
            {
                case 6:

                    UILawBox lawBox = Instantiate(Lib.Prefab.LawBox, LawDirectory, false);

                    lawBox.Law = new _Law(Lib.Laws[Mission.intData[0]]);
                    lawBox.Initialize(this);

                    break;
            }

            // Only proposals get the Accept and Decline buttons; for any other status they are
            // left as the prefab has them.
            switch (Mission.Status)
            {
                case _Mission._Status.Proposal:

                    AcceptObject.SetActive(true);
                    DeclineObject.SetActive(true);

                    break;
            }

            #region Time
            if (Mission.Turns > 0)
            {
                Time.SetActive(true);
                TimeName.text = Language.System.Time;
                TimeName.font = Language.Bold;
                TimeValue.text = Mission.Turns.ToString();
            }
            else
            {
                Time.SetActive(false);
            }
            #endregion

            #region Reward
            // The reward header appears if either amount is positive.
            if (Mission.Money > 0 || Mission.Black > 0)
            {
                Reward.SetActive(true);
                RewardName.text = Language.System.Reward;
                RewardName.font = Language.Bold;
            }
            else
            {
                Reward.SetActive(false);
            }

            // Money takes precedence: with Money 20 and Black 15, only the money row is shown.
            if (Mission.Money > 0)
            {
                RewardMoney.SetActive(true);
                RewardMoneyValue.text = Mission.Money.ToString();
            }
            else if (Mission.Black > 0)
            {
                RewardBlack.SetActive(true);
                RewardBlackValue.text = Mission.Black.ToString();
            }

            // Victory missions always show the reward section with the victory text, even when
            // both amounts are zero.
            if (Mission.Data.Type == _Mission._Type.Victory)
            {
                Reward.SetActive(true);
                RewardName.text = Language.System.Reward;
                RewardName.font = Language.Bold;

                RewardTextObject.SetActive(true);
                RewardText.text = Language.System.Victory;
                RewardText.font = Language.Bold;
            }
            #endregion
        }

        /// <summary>
        /// Every path returns a sprite from row 6. Statement missions always get column 5. Victory
        /// missions get their own columns for completed, failed and other states. All other types
        /// use columns 2, 3 and 1. Proposals of any type except Statement share column 8.
        /// </summary>
        internal static Sprite Sprite(_Mission mission)
        {
            switch (mission.Data.Type)
            {
                case _Mission._Type.Statement:

                    return UI.Sprite(6, 5);

                case _Mission._Type.Victory:

                    switch (mission.Status)
                    {
                        case _Mission._Status.Proposal:

                            return UI.Sprite(6, 8);

                        case _Mission._Status.Completed:

                            return UI.Sprite(6, 6);

                        case _Mission._Status.Failed:

                            return UI.Sprite(6, 7);

                        default:

                            return UI.Sprite(6, 4);
                    }
            }

            // Reached only by types other than Statement and Victory, because both of those cases
            // return from every branch.
            switch (mission.Status)
            {
                case _Mission._Status.Proposal:

                    return UI.Sprite(6, 8);

                case _Mission._Status.Completed:

                    return UI.Sprite(6, 2);

                case _Mission._Status.Failed:

                    return UI.Sprite(6, 3);

                default:

                    return UI.Sprite(6, 1);
            }
        }

        public void Accept()
        {
            // Accepting makes the mission active and costs 5 corruption; the mission stays in the
            // party's mission list.
            Mission.Status = _Mission._Status.Active;
            Instance.Country.AddCorruption(5);

            Instance.Game.Alerts.Remove(Mission);

            Close();
        }

        public void Decline()
        {
            // Declining lowers corruption by 2 and removes the mission from the party altogether.
            Instance.Country.RemoveCorruption(2);
            Instance.Game.Alerts.Remove(Mission);

            Instance.Party.Missions.Remove(Mission);

            Close();
        }

        public override void Close()
        {
            // The window is unregistered and the party panel refreshed before the base close, so
            // the mission list reflects the new status or the removal.
            Lib.UI.Game.Windows.Remove(this);

            Instance.Game.Party.RefreshFocused();

            base.Close();
        }
    }
}
