/*
 * Per-parameter data: three sprites and a linked research entry.
 */
using UnityEngine;

namespace Politics
{
    public class _ParameterData : _DataOld
    {
        public Sprite Sprite;
        public Sprite SpriteNegative;
        public Sprite SpritePoints;

        public _ResearchData Research;
    }
}
