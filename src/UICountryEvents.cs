/*
 * Shows one event box per country event on the events tab, in the order of Window.Country.Events.
 * Each Refresh destroys the previous boxes and instantiates new EventBox prefabs in Mode 2, each
 * initialized with the window. The first focus goes through RefreshStart, which only calls
 * Refresh, and later focuses call Refresh directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UICountryEvents : UIElement
    {
        public UICountry Window;

        public Button Button;
        public Image Icon;
        public Text Name;
        public Transform EventDirectory;

        /// <summary>
        /// Null until the first Refresh; holds the boxes currently shown.
        /// </summary>
        [NonSerialized] List<UIEventBox> Events;

        internal override void RefreshStart()
        {
            Refresh();
        }
        internal override void Refresh()
        {
            if (Events != null)
            {
                foreach (UIEventBox item in Events)
                {
                    Destroy(item.gameObject);
                }
            }
            // Every event gets a box, with no filtering, unlike the budget and happiness tabs.
            Events = new List<UIEventBox>();
            foreach (_Event data in Window.Country.Events)
            {
                UIEventBox box = Instantiate(Lib.Prefab.EventBox, EventDirectory, false);
                box.Mode = 2;
                box.Event = data;
                box.Initialize(Window);

                Events.Add(box);
            }
        }
        internal override void RefreshLanguage()
        {
            Name.text = Language.System.Events;
            Name.font = Language.Bold;
            // Boxes exist only after the first Refresh, so an earlier language change skips them.
            if (Events != null)
            {
                foreach (UIEventBox item in Events)
                {
                    item.RefreshLanguage();
                }
            }
        }
        internal override void Focus()
        {
            Window.SetHelp(10);
            // Button is a Button here, so its size and sprite are set through its image, using the
            // same 80/95 widths as the other tabs.
            Button.image.rectTransform.sizeDelta = new Vector3(95, 0, 0);
            Button.image.sprite = Window.Selected;
            if (!RefreshStarted)
            {
                RefreshStart();
            }
            else
            {
                Refresh();
            }
        }
        internal override void Unfocus()
        {
            Button.image.rectTransform.sizeDelta = new Vector3(80, 0, 0);
            Button.image.sprite = Window.Normal;
        }
    }
}
