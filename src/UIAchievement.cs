/*
 * Shows one achievement in a detail window: its localized name and description are looked up by
 * ID, with a completion sprite and a completed/uncompleted counter. Closing removes the window
 * from the game's window list before the base close runs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UIAchievement : UIWindow
    {
        [NonSerialized]
        public _Achievement Achievement;
        public Text Number;
        public Image Sprite;
        public Text Name;
        public UIFormat Format;

        internal override void RefreshStart()
        {
            Name.text = Language.Achievements[Achievement.ID].Elements[0];
            Name.font = Language.Bold;
            // Sprites are indexed from zero while the language table is indexed by the ID itself,
            // so achievement ID 1 uses sprite 0.
            Sprite.sprite = Lib.Sprite.AchievementsComplete[Achievement.ID - 1];
            Number.text = _Achievement.CompletedNumber + "/" + _Achievement.UncompletedNumber;
            Number.font = Language.Bold;
            Format.Set(Language.Achievements[Achievement.ID].Elements[1], "");
        }

        public override void Close()
        {
            Lib.UI.Game.Windows.Remove(this);
            base.Close();
        }
    }
}
