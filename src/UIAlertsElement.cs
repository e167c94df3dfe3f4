/*
 * Drives one alert icon. Initialize picks a sprite for the alert's concrete type (message, mission
 * by status, research, hint, yearbook, achievement) and builds Action, which opens the matching
 * popup under Instance.Game.PopupsDirectory. Open runs that Action on click and requests an
 * automatic save. It then asks Instance.Game.Alerts to remove the alert unless it is an active
 * mission. UIAlerts creates these elements and calls Initialize again through Refresh.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UIAlertsElement : MonoBehaviour
    {
        /// <summary>
        /// The alert the icon was last initialised with; UIAlerts matches icons to alerts by this
        /// reference.
        /// </summary>
        [NonSerialized]
        internal _Alert Alert;

        /// <summary>
        /// Built by Initialize; when it is null, Open skips the popup and the save but still
        /// removes the alert.
        /// </summary>
        [NonSerialized]
        internal Action Action;

        public Button Button;
        public Image Icon;

        /// <summary>
        /// Sprite and Action are replaced only by a matching case; an alert of another type, or a
        /// mission with an unlisted status, keeps whatever the element held before.
        /// </summary>
        internal void Initialize(_Alert alert)
        {
            Alert = alert;

            switch(alert)
            {
                case _Message message:
                    Icon.sprite = UI.Sprite(3, 1);

                    // A message already marked Red gets no new Action here, so on a fresh element
                    // clicking it only dismisses the alert.
                    if(!message.Red)
                    {
                        Action = new Action(delegate(){
                            // Marking the message Red inside the action means a later Initialize
                            // of the same message builds no Action.
                            message.Red = true;
                            UIMessage Window = Instantiate(Lib.Prefab.Message, Instance.Game.PopupsDirectory, false);
                            Window.Message = message;
                            Window.Open(Instance.Game);
                            Window.Mode = 1;
                        });
                    }
                    break;
                case _Mission mission:
                    // Missions differ only in icon: every status case opens the same UIMission
                    // popup.
                    switch(mission.Status)
                    {
                        case _Mission._Status.Proposal:
                            Icon.sprite = UI.Sprite(6, 8);
                            Action = new Action(delegate(){
                                UIMission Window = Instantiate(Lib.Prefab.Mission, Instance.Game.PopupsDirectory, false);
                                Window.Mission = mission;
                                Window.Open(Instance.Game);
                                Window.Mode = 1;
                            });
                        break;
                        case _Mission._Status.Active:
                            // Active victory missions get their own icon, while all other active
                            // missions share sprite (6,1).
                            if(mission.Data.Type == _Mission._Type.Victory)
                            {
                                Icon.sprite = UI.Sprite(6, 4);
                                Action = new Action(delegate(){
                                    UIMission Window = Instantiate(Lib.Prefab.Mission, Instance.Game.PopupsDirectory, false);
                                    Window.Mission = mission;
                                    Window.Open(Instance.Game);
                                    Window.Mode = 1;
                                });
                            } 
                            else
                            {
                                Icon.sprite = UI.Sprite(6,1);
                                Action = new Action(delegate(){
                                    UIMission Window = Instantiate(Lib.Prefab.Mission, Instance.Game.PopupsDirectory, false);
                                    Window.Mission = mission;
                                    Window.Open(Instance.Game);
                                    Window.Mode = 1;
                                });
                            }
                        break;
                        case _Mission._Status.Completed:
                            Icon.sprite = UI.Sprite(6,2);
                            Action = new Action(delegate(){
                                UIMission Window = Instantiate(Lib.Prefab.Mission, Instance.Game.PopupsDirectory, false);
                                Window.Mission = mission;
                                Window.Open(Instance.Game);
                                Window.Mode = 1;
                            });
                        break;
                        case _Mission._Status.Failed:
                            Icon.sprite = UI.Sprite(6,3);
                            Action = new Action(delegate(){
                                UIMission Window = Instantiate(Lib.Prefab.Mission, Instance.Game.PopupsDirectory, false);
                                Window.Mission = mission;
                                Window.Open(Instance.Game);
                                Window.Mode = 1;
                            });
                        break;
                    }
                break;
                case _Research research:
                    Icon.sprite = UI.Sprite(18,1);
                    Action = new Action(delegate(){
                        UIResearch Window = Instantiate(Lib.Prefab.Research, Instance.Game.PopupsDirectory, false);
                        Window.Research = research;
                        Window.Open(Instance.Game);
                        Window.Mode = 1;
                    });
                break;
                case _Hint hint:
                    Icon.sprite = Lib.Sprite.Hint;
                    Action = new Action(delegate(){
                        UIHint Window = Instantiate(Lib.Prefab.Hint, Instance.Game.PopupsDirectory, false);
                        Window.Hint = hint;
                        Window.Open(Instance.Game);
                        Window.Mode = 1;
                    });
                break;
                case _Yearbook yearbook:
                    Icon.sprite = UI.Sprite(19,2);
                    Action = new Action(delegate(){
                        UIYearbook Window = Instantiate(Lib.Prefab.Yearbook, Instance.Game.PopupsDirectory, false);
                        Window.Yearbook = yearbook;
                        Window.Open(Instance.Game);
                        Window.Mode = 1;
                    });
                break;
                case _Achievement achievement:
                    Icon.sprite = UI.Sprite(20,2);
                    // Unlike the other popups, the achievement window is opened without setting
                    // Mode.
                    Action = new Action(delegate(){
                        UIAchievement Window = Instantiate(Lib.Prefab.Achievement, Instance.Game.PopupsDirectory, false);
                        Window.Achievement = achievement;
                        Window.Open(Instance.Game);
                    });
                break;
            }
        }

        /// <summary>
        /// On Mobile a click is ignored while any game window is open, so the alert stays until
        /// those windows close.
        /// </summary>
        public void Open()
        {
            if(UI.Mode == _Mode.Mobile)
                if(Instance.Game.Windows.Count > 0)
                    return;
            
            if(Action != null)
            {
                Action();
                // The save is requested after the action, so changes it makes, such as
                // message.Red, are included.
                Instance.Save(Instance._Type.Auto);
            }
            
            // Active missions stay in the alert list after being opened; any other alert,
            // including one with no Action, is removed.
            if(Alert is _Mission && (Alert as _Mission).Status == _Mission._Status.Active)
            {
            } else
                Instance.Game.Alerts.Remove(Alert);
        }
    }
}
