using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    /// <summary>
    /// News list: one text per line of the changelog, under Directory (on desktop UI.SetMode points
    /// it at the system window's news panel).
    /// </summary>
    public class UINews : UIWindow
    {
        public Text News;
        public RectTransform Directory;
        internal List<Text> Elements;


        /// <summary>
        /// Rebuilds the list, so calling it again (each SetMode, each scene load) does not repeat it.
        /// </summary>
        internal void SearchRefresh()
        {
            if (Elements != null)
            {
                foreach (Text t in Elements)
                {
                    Destroy(t.gameObject);
                }
            }

            Elements = new List<Text>();

            foreach (string row in Main.Engine.Changelog.text.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Text t = Instantiate(News, Directory, false);
                t.text = row;
                Elements.Add(t);
            }
        }
    }
}
