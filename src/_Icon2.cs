/*
 * Stores an icon reference as a "$"-prefixed string whose first dot-separated part is a category
 * number.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Politics
{
    [Serializable]
    public class _Icon2
    {
        public string Name;

        public Sprite Sprite { get { return null; } }

        public _Icon2()
        {
            // ToString("D") writes the enum's number, so the default Name is "$0".
            Name = "$" + _Category.None.ToString("D");
        }

        public enum _Category { None, Achievements }
        public enum _Type { Internal, External }

        public int GetCategory()
        {
            var parts = new List<string>();
            var name = Name.Replace("$", "");
            parts.AddRange(name.Split('.'));
            // E.g. "$1.3" becomes "1.3", splits into "1" and "3", and returns 1; a non-numeric
            // first part makes int.Parse throw FormatException.
            return int.Parse(parts[0]);
        }

        public void Set()
        {
        }
    }

    public class _IconData : _DataOld
    {
        public List<Sprite> Sprites;
    }
}
