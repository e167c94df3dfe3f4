/*
 * Holds fixed data for a media outlet: its type, reach level, countries and ideologies. It also
 * picks the display name and the icon.
 */
using System.Linq;
using UnityEngine;

namespace Politics
{
    public class _MediaData : _DataOld
    {
        public enum _Popularity
        {
            Local,
            Regional,
            National,
            International
        }

        public enum _Type
        {
            Newspaper,
            Radio,
            Television,
            SocialNetwork
        }

        public string NameInternational;
        public _Type Type;
        public _Popularity Popularity;
        public _ResearchData Research;
        public System.Collections.Generic.List<_CountryData> Countries;
        public _Ideology[] Ideologies;

        public string NameDisplay
        {
            get
            {
                // Readers whose language matches the outlet's first country see the local Name,
                // falling back to NameInternational when Name is empty; other readers get the
                // reverse.
                if (Language.Current.ID == Countries.FirstOrDefault().Language.ID)
                {
                    return Name == "" ? NameInternational : Name;
                }
                else
                {
                    return NameInternational == "" ? Name : NameInternational;
                }
            }
        }

        /// <summary>
        /// All icons come from sheet 15; an unknown type uses the newspaper icon.
        /// </summary>
        internal Sprite Sprite => Type switch
        {
            _Type.Newspaper => UI.Sprite(15, 2),
            _Type.Radio => UI.Sprite(15, 1),
            _Type.Television => UI.Sprite(15, 0),
            _Type.SocialNetwork => UI.Sprite(15, 3),
            _ => UI.Sprite(15, 2),
        };
    }
}
