/*
 * Shows a person as a compact list entry: name, icon, popularity, experience and loyalty, plus
 * leader, degree and busy markers. RefreshStart fills every field inside a try block and logs any
 * exception together with the person. It also sets Action to Open, so Select, when Allow is true,
 * opens a UIPerson detail window under the parent window for this person.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Politics
{
    public class UIPersonBox : UIElement, IPointerDownHandler
    {
        [NonSerialized]
        internal _Person Person;
        [NonSerialized]
        internal Action Action;
        public Text Name;
        public Image Icon;
        public Button Button;
        public Text Popularity;
        public Text Experience;
        public Text Loyalty;
        public Image Leader;
        public Image Degree;
        public Image Busy;

        internal override void RefreshStart()
        {
            try
            {
                Name.text = Person.Name;
                // Action is reset to Open on every RefreshStart. A caller wanting another action
                // must assign it after this runs.
                Action = Open;
                Icon.sprite = Person.Sprite;
                // A size of zero or less keeps the icon's current scale, as in UIPerson.Refresh.
                if (Person.Size > 0f)
                {
                    Icon.rectTransform.localScale = new Vector3(1f, 1f, 1f) * Person.Size;
                }
                Popularity.text = Person.Popularity.Value.ToString();
                Experience.text = Person.Experience.Value.ToString();
                Loyalty.text = Person.Loyalty.Value.ToString();
                if (Person.Leader)
                {
                    Leader.enabled = true;
                }
                else
                {
                    Leader.enabled = false;
                }
                switch (Person.Degree)
                {
                    case _Person._Degree.Lawmaker:
                    case _Person._Degree.President:
                        Degree.enabled = true;
                        Degree.sprite = Person.SpriteDegree;
                        break;
                    default:
                        Degree.enabled = false;
                        break;
                }
                if (Person.Busy > 0)
                {
                    Busy.enabled = true;
                    Busy.sprite = Person.SpriteBusy;
                }
                else
                {
                    Busy.enabled = false;
                }
            }
            catch (Exception e)
            {
                // A failure partway through is logged rather than thrown. Fields after the failing
                // one keep their previous values.
                Log.ERROR(33, new object[] { e, Person });
            }
        }

        /// <summary>
        /// On mobile, no new detail window opens while another window is already open.
        /// </summary>
        public void Open()
        {
            if (UI.Mode == _Mode.Mobile && Window.Windows.Count > 0)
            {
                return;
            }
            // Person is assigned before window.Open because UIPerson.RefreshStart reads it as soon
            // as the window refreshes.
            UIPerson window = Instantiate(Lib.Prefab.Person, Window.Transform, false);
            window.Person = Person;
            window.Open(Window);
        }

        public void Select()
        {
            if (Allow)
            {
                Action();
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
        }

        public void ButtonUp()
        {

        }
    }
}
