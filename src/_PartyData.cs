/*
 * Holds a party's data and derives an uppercase acronym from the inherited Name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Politics {
    public class _PartyData : _DataOld {
        public string Acronym;
        public _Time Time;
        public _PartyData Merge;

        public string NameInternational;
        public string AcronymInternational;

        public int Size;
        public int Behaviour;
        public _ColorData Color;
        public _CountryData Country;
        public _Ideology[] Ideologies;

        public List<_LawData> PositiveLaws;
        public List<_LawData> NegativeLaws;

        /// <summary>
        /// For example, "Green Party 2" yields "GP": the digit is lost because a three-word name
        /// skips the first character of each word without capitals.
        /// </summary>
        public string GenerateAcronym() {
            var acronym = "";
            var words = Regex.Split(Name, @"\s");

            foreach (var word in words) {
                // This runs only before each word, so a single word can push the acronym past four
                // characters.
                if (acronym.Length >= 4)
                    return acronym.ToUpper();

                // Consecutive whitespace makes Split return empty strings, which are skipped here.
                if (word.Length <= 0)
                    continue;

                // A word with any capital adds all its capitals and digits, so "NewDemocrats" adds
                // "ND".
                if (word.Any(x => char.IsUpper(x))) {
                    for (var i = 0; i < word.Length; i++) {
                        if (char.IsUpper(word[i]))
                            acronym += word[i];
                        else if (char.IsNumber(word[i]))
                            acronym += word[i];
                    }

                    continue;
                }

                // Words without capitals add their first letter only in names of at most two
                // words.
                if (words.Length <= 2)
                    acronym += word[0];

                for (var i = 1; i < word.Length; i++) {
                    if (char.IsNumber(word[i]))
                        acronym += word[i];
                }
            }

            return acronym.ToUpper();
        }

        public enum _Size : int {
            S1,
            S2,
            S3,
            S4,
            S5
        }
    }
}
