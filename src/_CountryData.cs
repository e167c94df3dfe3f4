/*
 * Definition record for a country or region, holding its parliament, demographic and political
 * figures, name pools and language, plus a derived list of media outlets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Politics
{
    public class _CountryData : _DataOld
    {
        public _Type Type;
        public string Acronym;
        public int Year;
        public Sprite Flag;
        public Sprite Territory;
        public int Region;
        public _ParliamentData Parliament;
        public int Population;
        public int Budget;
        public int Turnout;
        public int Corruption;
        public int Naivety;
        public int Activeness;
        public int Life;
        public List<_ParameterData> Demands;
        public int MenActivists;
        public _NamesData Names;
        public _LanguageData Language;
        public enum _Type { Country, Region }
        /// <summary>
        /// Recomputed on every read by scanning Lib.Media for entries whose Countries include this
        /// ID, so each call returns a fresh list that follows Lib.Media.
        /// </summary>
        public List<_MediaData> Media { get { return Lib.Media.Where(x => x.Countries.Any(y => y.ID == ID)).ToList(); } }
    }
}
