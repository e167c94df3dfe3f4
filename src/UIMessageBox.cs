/*
 * Draws one inbox row for a message: its subject, its date and an icon whose sprite depends on the
 * message's Red flag. Open shows the full UIMessage window, sets Red, drops the message from the
 * alerts and autosaves.
 */
namespace Politics
{
    using UnityEngine;
    using UnityEngine.UI;

    public class UIMessageBox : UIElement
    {
        [System.NonSerialized]
        internal _Message Message;

        public Image Icon;
        public Text Name;
        public UIFormat Format;
        public Text Date;

        internal override void RefreshStart()
        {
            Name.text = Language.Messages[Message.ID].Elements[0];

            _Week week = Instance.Country.Calendar.GetWeek(Message.Turn);
            Date.text = week.ID + "." + week.Year.Date;

            Refresh();
        }

        internal override void Refresh()
        {
            // Red chooses between the two sprites in UI sprite row 3.
            if (Message.Red)
            {
                Icon.sprite = UI.Sprite(3, 2);
            }
            else
            {
                Icon.sprite = UI.Sprite(3, 1);
            }
        }

        public void Open()
        {
            // Nothing opens while the owning window already has a child window open.
            if (Window.Windows.Count > 0)
            {
                return;
            }

            // Red is set before Refresh at the end of this method, so the row's icon changes right
            // away.
            Message.Red = true;

            UIMessage message = Instantiate(Lib.Prefab.Message, Window.Transform, false);
            message.Message = Message;
            message.Open(Window);

            Instance.Game.Alerts.Remove(Message);

            Refresh();

            Instance.Save(Instance._Type.Auto);
        }
    }
}
