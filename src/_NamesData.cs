/*
 * Holds a country's name pools; Men and Women store pairs where each even index holds the original
 * spelling and the next odd index its international form, which the getters split apart.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Politics
{
    public class _NamesData : MonoBehaviour
    {
        public List<string> Men;
        public List<string> Women;
        public string Surenames;
        public string SurenamesInternational;
        /// <summary>
        /// Men then Women, with both spellings and empty entries included; this and every getter
        /// below build a new list on each access.
        /// </summary>
        public List<string> AllNames { get { var names = new List<string>(); names.AddRange(Men); names.AddRange(Women); return names; } }
        public List<string> MenOriginal
        {
            get
            {
                var names = new List<string>();
                for (var i = 0; i < Men.Count; i++)
                {
                    // Even entries are kept even when empty, e.g. Men ["A", "A2", "B", ""] gives
                    // MenOriginal ["A", "B"].
                    if (i % 2 == 0)
                        names.Add(Men[i]);
                }
                return names;
            }
        }
        public List<string> MenInternational
        {
            get
            {
                var names = new List<string>();
                for (var i = 0; i < Men.Count; i++)
                {
                    // Odd entries are skipped when empty, so the same list gives MenInternational
                    // ["A2"], which can be shorter than MenOriginal.
                    if (i % 2 == 1 && Men[i] != "")
                        names.Add(Men[i]);
                }
                return names;
            }
        }
        public List<string> WomenOriginal
        {
            get
            {
                var names = new List<string>();
                for (var i = 0; i < Women.Count; i++)
                {
                    if (i % 2 == 0)
                        names.Add(Women[i]);
                }
                return names;
            }
        }
        public List<string> WomenInternational
        {
            get
            {
                var names = new List<string>();
                for (var i = 0; i < Women.Count; i++)
                {
                    if (i % 2 == 1 && Women[i] != "")
                        names.Add(Women[i]);
                }
                return names;
            }
        }
    }
}
