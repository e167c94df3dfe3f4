/*
 * Pairs a sprite sheet ID with a position resolved through UI.Sprite, and provides helpers that
 * pick a sprite by the sign of a value.
 */
using System;
using UnityEngine;

namespace Politics
{
    [Serializable]
    public class _Icon
    {
        public int ID;
        public int Position;
        public Sprite Sprite { get { return UI.Sprite(ID, Position); } }

        /// <summary>
        /// Only Happiness has a neutral case, where 0 picks position 1; the other helpers treat 0
        /// as non-negative, e.g. Budget(0) gives position 0.
        /// </summary>
        internal static Sprite Happiness(float value) { return value == 0 ? UI.Sprite(2, 1) : value > 0 ? UI.Sprite(2, 0) : UI.Sprite(2, 2); }
        internal static Sprite Budget(float value) { return value >= 0 ? UI.Sprite(1, 0) : UI.Sprite(1, 1); }
        internal static Sprite Research(float value) { return value >= 0 ? UI.Sprite(18, 1) : UI.Sprite(18, 2); }
        internal static Sprite Money(float value) { return value >= 0 ? UI.Sprite(14, 2) : UI.Sprite(14, 4); }

        public _Icon(int id, int position)
        {
            ID = id;
            Position = position;
        }
    }
}
