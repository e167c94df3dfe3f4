/*
 * Holds a color, party and person sprites, and an invert flag as one data entry.
 */
using UnityEngine;

namespace Politics
{
    public class _ColorData : _DataOld
    {
        public Color Color;
        public Sprite Party;
        public Sprite Man;
        public Sprite Woman;
        public Sprite ManLawmaker;
        public Sprite WomanLawmaker;
        public bool Invert = false;
    }
}
