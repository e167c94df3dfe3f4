/*
 * Loads the interface text for the selected language and exposes it through static accessors. Load
 * picks a language ID from settings, or from the system language when that entry's Percentage is
 * 100, or else 1 with Selection raised. It then deserializes that language's XML text asset into a
 * _Data tree that replaces the built-in English defaults. The nested _Data classes mirror the XML
 * layout, and their field initializers act as fallbacks because XmlSerializer leaves fields at
 * their initialized values when their elements are absent. The accessors read Data on every call,
 * so they reflect the latest Load, and Current supplies the fonts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Politics
{
    /// <summary>
    /// Static, so all text lookups share one Data instance and one Current language.
    /// </summary>
    public static class Language
    {
        /// <summary>
        /// Root element of a language file; XmlSerializer maps each public field to an XML element
        /// of the same name and builds the object through the parameterless constructor, so the
        /// initializers below run first.
        /// </summary>
        [Serializable]
        public class _Data
        {
            /// <summary>
            /// Metadata entries for a translation file; each string stays empty when its element is
            /// missing.
            /// </summary>
            [Serializable]
            public class _Version
            {
                public string Version = "";
                public string Date = "";
                public string Author = "";
                public string Email = "";
            }

            /// <summary>
            /// Version, Countries, Ideologies, Parameters, Researches, Banks, Amendments, Hints,
            /// Tutorials, Messages and Achievements have no initializer, so they are null unless
            /// the file provides them; Laws, Events, Polls and Missions start as empty arrays.
            /// </summary>
            public _Version[] Version;
            /// <summary>
            /// System and Description are created up front, so a file that omits either section, or
            /// only some of their elements, still yields the English strings for whatever is
            /// missing.
            /// </summary>
            public _System System = new _System();
            public _Description Description = new _Description();
            public string[] Countries;
            public Law[] Laws = new Law[0];
            public Ideology[] Ideologies;
            public string[] Parameters;
            public Event[] Events = new Event[0];
            public Poll[] Polls = new Poll[0];
            public string[] Researches;
            public string[] Banks;
            public Mission[] Missions = new Mission[0];
            public string[] Amendments;
            public string[] Hints;
            public string[] Tutorials;
            public Message[] Messages;
            public Achievement[] Achievements;

            /// <summary>
            /// One field per interface label; the field name is the XML element name, so renaming a
            /// field makes existing files' element for it unknown, it gets skipped, and the English
            /// default shows instead.
            /// </summary>
            [Serializable]
            public class _System
            {
                public string Absences = "Absences";
                public string Abolish = "Abolish";
                public string Acceptance = "Acceptance";
                public string Achievements = "Achievements";
                public string Acronym = "Acronym";
                public string Activists = "Activists";
                public string Action = "Action";
                public string Adults = "Adults";
                public string Advanced = "Advanced";
                public string Age = "Age";
                public string Alerts = "Alerts";
                public string Amendment = "Amendment";
                /// <summary>
                /// Field names need not match their text: Antialiasing holds "Anti-Aliasing" and
                /// News holds "What's new?", and translations are matched by name, not by text.
                /// </summary>
                public string Antialiasing = "Anti-Aliasing";
                public string Approve = "Approve";
                public string Assassinate = "Assassinate";
                public string Audio = "Audio";
                public string Back = "Back";
                public string Benchmark = "Benchmark";
                public string BlankVotes = "Blank votes";
                public string Black = "Black";
                public string Blog = "Blog";
                public string Bonus = "Bonus";
                public string Budget = "Budget";
                public string Buy = "Buy";
                public string BuyVote = "Buy vote";
                public string BuyPartyVote = "Buy party vote";
                public string Calendar = "Calendar";
                public string Cancel = "Cancel";
                public string Cantons = "Cantons";
                public string Chance = "Chance";
                public string Chancellor = "Chancellor";
                public string Change = "Change";
                public string Changes = "Changes";
                public string ChangeLaw = "Change law";
                public string Choice = "Choice";
                public string Children = "Children";
                public string Citizens = "Citizens";
                public string Close = "Close";
                public string Color = "Color";
                public string Commemorate = "Commemorate";
                public string Constitution = "Constitution";
                public string Controls = "Controls";
                public string Corruption = "Corruption";
                public string Cost = "Cost";
                public string Contributors = "Contributors";
                public string Credits = "Credits";
                public string Decline = "Decline";
                public string Delete = "Delete";
                public string Democracy = "Democracy";
                public string Difficulty = "Difficulty";
                public string Donate = "Donate";
                public string Duration = "Duration";
                public string Editor = "Editor";
                public string Elections = "Elections";
                public string EnterText = "Enter text...";
                public string Event = "Event";
                public string Events = "Events";
                public string Exit = "Exit";
                public string Experience = "Experience";
                public string Failure = "Failure";
                public string Fast = "Fast";
                public string Feedback = "Feedback";
                public string Fire = "Fire";
                public string Fix = "Fix";
                public string Followers = "Followers";
                public string Founded = "Founded";
                public string Free = "Free";
                public string Fullscreen = "Fullscreen";
                public string Fundraise = "Fundraise";
                public string Game = "Game";
                public string GameOver = "Game over";
                public string Gamepad = "Gamepad";
                public string General = "General";
                public string Happiness = "Happiness";
                public string High = "High";
                public string Hints = "Hints";
                public string Hire = "Hire";
                public string Ideology = "Ideology";
                public string Ideologies = "Ideologies";
                public string Interview = "Interview";
                public string Interviews = "Interviews";
                public string Keep = "Keep";
                public string Keyboard = "Keyboard";
                public string Language = "Language";
                public string Later = "Later";
                public string Lawmaker = "Lawmaker";
                public string Lawmakers = "Lawmakers";
                public string Law = "Law";
                public string Laws = "Laws";
                public string Leader = "Leader";
                public string LifeExpectancy = "Life expectancy";
                public string LoadGame = "Load Game";
                public string Loans = "Loans";
                public string Loyalty = "Loyalty";
                public string Low = "Low";
                public string Media = "Media";
                public string Medium = "Medium";
                public string Member = "Member";
                public string Members = "Members";
                public string Man = "Man";
                public string Messages = "Messages";
                public string Mission = "Mission";
                public string Missions = "Missions";
                public string Mods = "Mods";
                public string Money = "Money";
                public string Name = "Name";
                public string Nation = "Nation";
                public string Nations = "Nations";
                public string NewGame = "New Game";
                public string NewLaw = "New law";
                public string News = "What's new?";
                public string No = "No";
                public string Normal = "Normal";
                public string Party = "Party";
                public string Parties = "Parties";
                public string Pause = "Pause";
                public string Points = "Points";
                public string Poll = "Poll";
                public string Popularity = "Popularity";
                public string Population = "Population";
                public string President = "President";
                public string Prevention = "Prevention";
                public string PrimeMinister = "Prime Minister";
                public string Promises = "Promises";
                public string Quality = "Quality";
                public string Question = "Question";
                public string Random = "Random";
                public string Rank = "Rank";
                public string Referendum = "Referendum";
                public string Regions = "Regions";
                public string Relations = "Relations";
                public string RemoveLaw = "Remove law";
                public string Research = "Research";
                public string Researches = "Researches";
                public string Reset = "Reset";
                public string Resign = "Resign";
                public string Resolution = "Resolution";
                public string Resume = "Resume";
                public string Reward = "Reward";
                public string Sandbox = "Sandbox";
                public string Scandals = "Scandals";
                public string Seats = "Seats";
                public string Send = "Send";
                public string Settings = "Settings";
                public string Size = "Size";
                public string Slow = "Slow";
                public string Sort = "Sort";
                public string Sound = "Sound";
                public string Speed = "Speed";
                public string Standard = "Standard";
                public string Start = "Start";
                public string Statistics = "Statistics";
                public string States = "States";
                public string Steal = "Steal";
                public string Supress = "Supress";
                public string Suspend = "Suspend";
                public string Terms = "Terms";
                public string Threshold = "Threshold";
                public string Time = "Time";
                public string Turn = "Turn";
                public string Turnout = "Turnout";
                public string Tutorial = "Tutorial";
                public string Unlock = "Unlock";
                public string Update = "Update";
                public string Veto = "Veto";
                public string Vibration = "Vibration";
                public string Victory = "Victory";
                public string Video = "Video";
                public string View = "View";
                public string Volume = "Volume";
                public string Voters = "Voters";
                public string VSync = "VSync";
                public string Wash = "Wash";
                public string Withdraw = "Withdraw";
                public string Woman = "Woman";
                public string World = "World";
                public string Yearbook = "Yearbook";
                public string Yes = "Yes";
                public string Zoom = "Zoom";
            }

            /// <summary>
            /// Longer phrases and sentences, keyed by field name in the same way as _System.
            /// </summary>
            [Serializable]
            public class _Description
            {
                public string AllResearches = "All researches";
                public string FavouriteCountry = "Favourite country";
                public string FavouriteIdeology = "Favourite ideology";
                public string GamesPlayed = "Game played";
                public string GamesWon = "Games won";
                public string GamesLost = "Games lost";
                public string HighestBudget = "Highest budget";
                public string HighestHappiness = "Highest happiness";
                public string HighestPopulation = "Highest population";
                public string Highscore = "Highscore";
                public string AverageAge = "Average Age";
                public string AverageDifficulty = "Average difficulty";
                public string BlackMoneySpent = "Black money spent";
                public string MostVoters = "Most voters";
                public string MoneySpent = "Money spent";
                public string NewInterview = "New interview";
                public string NewEvent = "New event";
                public string NewPoll = "New poll";
                public string LongestGame = "Longest game";
                public string TotalTurns = "Total turns";
                /// <summary>
                /// GoalBudget, GoalCitizens and GoalPoints begin with a space and complete a
                /// sentence, unlike GoalMoney, which stands alone.
                /// </summary>
                public string GoalBudget = " decleared bankruptcy";
                public string GoalCitizens = " has not enough citizens anymore";
                public string GoalMoney = "Your party has no more money";
                public string GoalPoints = " won the game";
                public string Thanks = "Thanks to all friends out there for supporting development and making this political simulation game possible !!";
                public string PoliticalParties = "Political parties";
                /// <summary>
                /// When the element is present, XmlSerializer assigns a new array built from the
                /// file's items, so the default entries are replaced wholesale rather than merged.
                /// </summary>
                public string[] CorruptedFiles = new string[] { "Warning, some game files have been corrupted :(", "Please update to latest available version." };
                public string NoEligibleCandidate = "No eligible candidate";
                public string FlyerDistribution = "Flyer distribution";
                public string Unlock = "Unlock $i4.1 the premium edition to support development and new content updates";
                public string Watch = "Watch this ad to get";
                public string[] Features = new string[] { "Unlock all playable countries", "Unlock all parties and customizations", "Unlock all gameplay elements", "Remove annoying ads", "Help to fund our next game" };
                public string CreateScandal = "Create scandal";
                public string SelectCountry = "Select country";
                public string SelectParty = "Select party";
                public string CustomParty = "Custom party";
                public string CustomParties = "Custom parties";
                public string CustomPartyAcronym = "CP";
                public string CustomizeParty = "Customize party";
                public string SelectTime = "Select time";
                public string SelectLanguage = "Select language";
                public string SelectVictoryCondition = "Select victory condition";
                public string Feedback = "Report a bug or send us critics and suggestions to improve the game";
                public string IncludeSavegame = "Include savegame";
                public string Review = "If you are having a good time with our political simulation game, please consider to leave a review/rate on the store. Doing so, could potentially raise the popularity of such games and help us a lot. Would be great to gather enough resources to work on a sequel, possibly with ministers, world map, war and economic trade. Thank you for your time!!";
                public string LeaveAReview = "Leave a review";
                public string Rate = "Rate this game";
            }

            /// <summary>
            /// Name and description pair for one law; XmlSerializer uses the parameterless
            /// constructor, and the two-argument one serves code that builds entries directly.
            /// </summary>
            [Serializable]
            public class Law
            {
                public string Name;
                public string Description;

                public Law() { }

                public Law(string name, string description)
                {
                    Name = name;
                    Description = description;
                }
            }

            /// <summary>
            /// Shared shape for text groups stored as a string array; it has no Serializable
            /// attribute, which XmlSerializer does not require.
            /// </summary>
            public abstract class Base
            {
                public string[] Elements;
                protected Base() { }
            }

            /// <summary>
            /// Like Law, but with an array of descriptions instead of a single one.
            /// </summary>
            [Serializable]
            public class Event
            {
                public string Name;
                public string[] Descriptions;

                public Event() { }

                public Event(string name, string[] descriptions)
                {
                    Name = name;
                    Descriptions = descriptions;
                }
            }

            /// <summary>
            /// Each Base subclass declares its own size constant (Mission 2, Message 3, Poll 1,
            /// Ideology 2, Achievement 2); const fields are not serialized, so how many Elements
            /// are read depends only on the file.
            /// </summary>
            [Serializable]
            public class Mission : Base
            {
                public const int size = 2;
                public Mission() { }
            }

            [Serializable]
            public class Message : Base
            {
                public const int size = 3;
                public Message() { }
            }

            [Serializable]
            public class Poll : Base
            {
                public const int size = 1;
                public Poll() { }
            }

            [Serializable]
            public class Ideology : Base
            {
                public const int size = 2;
                public Ideology() { }
            }

            [Serializable]
            public class Achievement : Base
            {
                public const int size = 2;
                public Achievement() { }
            }
        }

        /// <summary>
        /// Set only at the end of Load, so until Load runs Bold dereferences null.
        /// </summary>
        internal static _LanguageData Current;

        internal static Font Bold { get { return Current.Script.Bold; } }

        /// <summary>
        /// Collects the bold font of every language, not only the current one, and builds a new
        /// array on each read.
        /// </summary>
        internal static Font[] BoldFonts
        {
            get
            {
                return Lib.Languages.Select(x => x.Script.Bold).ToArray();
            }
        }

        /// <summary>
        /// Starts as the English defaults from the initializers; Load replaces it only when the
        /// language file text is non-empty.
        /// </summary>
        static _Data Data = new _Data();
        /// <summary>
        /// Raised by Load when settings had no language and no entry for the system language with
        /// Percentage 100 was found, so the language fell back to ID 1.
        /// </summary>
        internal static bool Selection = false;

        /// <summary>
        /// These getters read Data each time, so text from a later Load appears without re-fetching
        /// them; they return the arrays held by Data itself.
        /// </summary>
        public static _Data._System System { get { return Data.System; } }
        public static _Data._Description Description { get { return Data.Description; } }
        public static string[] Countries { get { return Data.Countries; } }
        public static _Data.Law[] Laws { get { return Data.Laws; } }
        public static _Data.Ideology[] Ideologies { get { return Data.Ideologies; } }
        public static string[] Parameters { get { return Data.Parameters; } }
        public static _Data.Event[] Events { get { return Data.Events; } }
        public static _Data.Poll[] Polls { get { return Data.Polls; } }
        public static string[] Researches { get { return Data.Researches; } }
        public static string[] Banks { get { return Data.Banks; } }
        public static _Data.Mission[] Missions { get { return Data.Missions; } }
        public static string[] Amendments { get { return Data.Amendments; } }
        public static string[] Hints { get { return Data.Hints; } }
        public static string[] Tutorials { get { return Data.Tutorials; } }
        public static _Data.Message[] Messages { get { return Data.Messages; } }
        public static _Data.Achievement[] Achievements { get { return Data.Achievements; } }

        /// <summary>
        /// ToList creates a fresh list on each access, so every Languages call in Load rebuilds it.
        /// </summary>
        public static List<_LanguageData> Languages { get { return Lib.Languages.ToList(); } }

        /// <summary>
        /// Chooses the subdivision label by country ID: 2, 5 and 6 give States, 9 gives Cantons,
        /// and every other ID gives Regions.
        /// </summary>
        internal static string GetRegion(int countryID)
        { 
            switch(countryID)
            {
                case 2: case 5: case 6: return System.States;
                case 9: return System.Cantons;
                default: return System.Regions;
            }
        }

        /// <summary>
        /// Chooses the head-of-government label by country ID: 2 gives Chancellor; 1, 6, 7, 14, 16
        /// and 18 give PrimeMinister; others give President. Country 6 therefore pairs States with
        /// PrimeMinister.
        /// </summary>
        internal static string GetPresident(int countryID)
        {
            switch (countryID)
            {
                case 2: return System.Chancellor;
                case 1: case 6: case 7: case 14: case 16: case 18: return System.PrimeMinister;
                default: return System.President;
            }
        }

        /// <summary>
        /// Must run before Bold or Current is used; it reselects and reparses from the current
        /// Settings.Data.Language each time it is called.
        /// </summary>
        public static void Load()
        {
            // Zero means no language has been chosen yet, and only then is the system language
            // considered.
            if (Settings.Data.Language == 0)
            {
                if (Languages.Any(x => x.Code == Application.systemLanguage))
                {
                    // Auto-selection needs Percentage of exactly 100: a matching entry with 90
                    // leaves the setting at 0.
                    if(Languages.Find(x=>x.Code==Application.systemLanguage).Percentage==100)
                        Settings.Data.Language = Languages.Find(x => x.Code == Application.systemLanguage).ID;
                }

                // Falls back to ID 1 and raises Selection, e.g. when the system language has no
                // entry or its entry is below 100.
                if (Settings.Data.Language == 0)
                {
                    Selection = true;
                    Settings.Data.Language = 1;
                }
            }

            // Find returns null when no language has the stored ID, and the next line would then
            // throw, so the setting must name an existing language.
            var language = Languages.Find(x => x.ID == Settings.Data.Language);
            var text = language.File.text;

            // An empty file keeps whatever Data already holds: the defaults on first load, or the
            // previous language's text on a reload.
            if (text != "")
                Data = Deserialize(text) as _Data;
            // Current is updated even when the text was empty, so in that case fonts come from
            // this language while strings come from the earlier Data.
            Current = language;
            // Records the chosen language name in Unity crash reports; First throws if the ID is
            // absent, the same precondition as above.
            UnityEngine.CrashReportHandler.CrashReportHandler.SetUserMetadata("settings_language", Lib.Languages.First(x => x.ID == Settings.Data.Language).Name);

        }

        /// <summary>
        /// Malformed XML makes Deserialize throw InvalidOperationException, which Load does not
        /// catch; unknown elements are skipped and missing ones keep their defaults.
        /// </summary>
        public static object Deserialize(string xml)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(_Data));
            MemoryStream stream = new MemoryStream(StringToUTF8ByteArray(xml));
            return serializer.Deserialize(stream);
        }

        /// <summary>
        /// Encodes the whole string as UTF-8 bytes for the XML reader; GetBytes adds no byte-order
        /// mark.
        /// </summary>
        public static byte[] StringToUTF8ByteArray(string text)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            return encoding.GetBytes(text);
        }
    }

    /// <summary>
    /// Normal and bold fonts for one script; _LanguageData.Script points to one, and Language.Bold
    /// reads its Bold font.
    /// </summary>
    public class _FontData : _DataOld
    {
        public Font Normal;
        public Font Bold;
    }

    /// <summary>
    /// One selectable language: the Unity SystemLanguage it matches, a sprite, the XML text asset,
    /// fonts and a Percentage value.
    /// </summary>
    public class _LanguageData : _DataOld
    {
        public SystemLanguage Code;
        public Sprite Sprite;
        public TextAsset File;
        public _FontData Script;
        /// <summary>
        /// Load auto-selects a language only when this equals 100.
        /// </summary>
        public int Percentage;
        public bool Subdivide;
        public bool Reduce;
    }
}
