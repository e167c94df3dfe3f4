/*
 * Holds the running game and the list of saved games on disk. A new game builds an _Data for a
 * mode, and Initialize fills in the world and missions and then saves; Complete records the
 * outcome. Save stores Instance.Data through a single in-flight coroutine: it writes a temp file
 * in work handed to _Thread.Run, then copies that file over the save. Load reads every .locgame
 * file into Saves as a background step and signals that it is done by clearing RLoad. The static
 * properties all read through Data, so Data must be set before they are used; Reset tears down the
 * in-game UI and the turn and calendar coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace Politics
{
    public static class Instance
    {
        #region DATA
        internal static int minYear = 1990;
        internal static int maxYear = 2040;
        /// <summary>
        /// Filled by Load, which clears it first, and extended by Update; GetID scans it for IDs
        /// already in use.
        /// </summary>
        internal static List<_Data> Saves = new List<_Data>();
        internal enum _Mode { Random, Standard, Advanced, Tutorial, Benchmark }
        /// <summary>
        /// Save checks only for Auto, which it skips while the auto-save setting is off; the chosen
        /// value is stored in _Data.Type.
        /// </summary>
        internal enum _Type { Auto, Manual, Quick, Internal }
        internal enum _Status { Victory, Defeat, Failure }

        /// <summary>
        /// One game session, serialized field by field through GetObjectData and the matching
        /// constructor. A new field needs a key in both places, and its read should be guarded by a
        /// Build check so that older files still load.
        /// </summary>
        [Serializable]
        public class _Data : ISerializable
        {
            internal int ID;
            internal int Version;
            internal int Build;
            internal int BuildOrigin;
            internal _Type Type;
            internal _Distribution Distribution;
            /// <summary>
            /// Not written to the stream. On load it comes from the file path (or is rebuilt from
            /// ID for builds up to 4000), and SaveRoutine also sets it.
            /// </summary>
            [NonSerialized]
            internal string Directory;
            internal _Mode Mode;
            internal DateTime Date;
            internal DateTime DateOrigin;
            internal int[] Missions;
            internal int Turn;
            /// <summary>
            /// Turns count weeks from 1, with 52 weeks per year: turn 52 gives year 1, week 52;
            /// turn 53 gives year 1 + 52/52 = 2, week 53 - 52 = 1.
            /// </summary>
            internal int Year { get { return 1 + (Turn - 1) / 52; } }
            internal int Week { get { return Turn - (Year - 1) * 52; } }
            internal _Difficulty Difficulty;
            internal int Speed;
            internal int startYear;
            internal int CountryID;
            internal int PartyID;
            internal _World World;
            internal enum _VotersMode { Auto, Custom }
            internal _VotersMode VotersMode;
            internal int Voters;
            internal bool allResearches;
            internal bool sandbox;
            internal bool disableEvents;
            /// <summary>
            /// Achievements count only while the global setting allows them and the game is not a
            /// sandbox.
            /// </summary>
            internal bool Achievements { get { if (!Settings.Data.Achievements) return false; if (sandbox) return false; return true; } }
            internal bool hardcore;
            internal _Status Status;
            internal int StatusID;
            internal int[] StatusData;
            internal bool Continue;

            #region CONSTRUCT & INITIALIZE
            /// <summary>
            /// Sets defaults only; ID, Version, the world and mission state come from Initialize.
            /// Standard and Advanced start with country and party ID 1. Random picks any country,
            /// then a random party whose country matches. Tutorial and Benchmark take the country
            /// stored under key 1 of the dictionary and the first party in the array. Every mode
            /// gets mission 12.
            /// </summary>
            internal _Data(_Mode mode)
            {
                Build = Main.Build.Version;
                BuildOrigin = Main.Build.Version;
                Mode = mode;
                startYear = Engine.currentYear;
                Difficulty = new _Difficulty(_Difficulty._Main.M3);
                VotersMode = _VotersMode.Auto;
                Voters = 8;
                Speed = 1;
                StatusData = new int[] { };

                switch (mode)
                {
                    case _Mode.Standard: startYear = Engine.currentYear; CountryID = 1; PartyID = 1; break;
                    case _Mode.Advanced: startYear = Engine.currentYear; CountryID = 1; PartyID = 1; break;
                    case _Mode.Random: startYear = Engine.currentYear; CountryID = Lib.Countries.Random().ID; PartyID = Lib.Parties.Where(x => x.Country.ID == CountryID).RandomOrDefault().ID; break;
                    case _Mode.Tutorial: startYear = Engine.currentYear; CountryID = Lib.Countries[1].ID; PartyID = Lib.Parties[0].ID; break;
                    case _Mode.Benchmark: startYear = Engine.currentYear; CountryID = Lib.Countries[1].ID; PartyID = Lib.Parties[0].ID; break;
                }
                switch (mode)
                {
                    case _Mode.Tutorial: Missions = new int[] { 12 }; break;
                    case _Mode.Standard: Missions = new int[] { 12 }; break;
                    case _Mode.Advanced: Missions = new int[] { 12 }; break;
                    case _Mode.Random: Missions = new int[] { 12 }; break;
                    case _Mode.Benchmark: Missions = new int[] { 12 }; break;
                }
            }
            /// <summary>
            /// Starts a new game, and the order of steps matters: the world must exist before
            /// missions are added. The closing Save() resolves to the static Instance.Save, which
            /// writes Instance.Data rather than this object, and Instance.Party below also reads
            /// Data, so Data is expected to point at this object already.
            /// </summary>
            internal void Initialize()
            {
                ID = GetID();
                Version = Main.savegameVersion;
                DateOrigin = Engine.currentTime;
                Turn = 1;
                switch (Mode)
                {
                    // Advanced always uses custom voters; every other mode is forced back to auto,
                    // overriding any value set after construction.
                    case _Mode.Standard: default: VotersMode = _VotersMode.Auto; break;
                    case _Mode.Advanced: VotersMode = _VotersMode.Custom; break;
                }
                World = new _World();
                World.Initialize();
                for (int j = 0; j < Missions.Length; j++)
                    _Mission.Add(Missions[j], false);
                Statistics.Data.Games++;
                switch (Mode)
                {
                    case Instance._Mode.Random:
                    case Instance._Mode.Standard:
                    case Instance._Mode.Advanced:
                        // Random games count as played games but leave FavouriteCountry unchanged.
                        if (Mode != Instance._Mode.Random)
                            Statistics.Data.FavouriteCountry.Add(CountryID, 8);
                        // The tutorial choice is offered only while the tutorial setting is off.
                        if (!Settings.Data.Tutorial)
                        {
                            Lib.UI.Tutorial.OpenChoice();
                        }
                        break;

                    case Instance._Mode.Tutorial:
                        _Tutorial.Open(2, _Tutorial._Type.Tutorial, _Tutorial._Option.Fix, null);
                        break;
                    case Instance._Mode.Benchmark:
                        // Benchmark games restart the benchmark counter and switch the debug UI
                        // into automatic benchmark play.
                        _Random.BenchmarkCounter = 0;
                        Lib.UI.Debug.SwitchAuto(UIDebug._AutoType.Benchmark);
                        break;
                }
                switch (Mode)
                {
                    case Instance._Mode.Standard:
                    case Instance._Mode.Advanced:
                        // Difficulty and language analytics are sent only for Standard and
                        // Advanced games.
                        _Analytics.Add("game_difficulty", new Dictionary<string, object> { { "Start", Difficulty.Value } });
                        // First throws if no language has the ID stored in Settings.Data.Language.
                        _Analytics.Add("language_" + Lib.Languages.First(x => x.ID == Settings.Data.Language).Name.ToLower());
                        break;
                }
                // Keeps the party's Time.startYear at the earlier of the two years: a stored 2030
                // and a start year of 2025 leave 2025.
                if (Instance.Party.Time != null)
                    if (Instance.Party.Time.startYear > startYear)
                        Instance.Party.Time.startYear = startYear;

                Save();
            }

            /// <summary>
            /// Records the outcome. Victory and Failure are ignored once a status ID is set, while
            /// Defeat always overwrites it. The method updates statistics and analytics and stores
            /// the data, then saves the statistics and, through Instance.Save, Instance.Data.
            /// </summary>
            internal void Complete(_Status type, int id, params int[] data)
            {
                switch (type)
                {
                    case _Status.Victory:
                    case _Status.Failure:
                        if (StatusID > 0) return;
                        break;
                }
                StatusID = id;
                Status = type;
                switch (type)
                {
                    case _Status.Victory: Statistics.Data.GamesWon++; _Analytics.Add("game_victory"); break;
                    case _Status.Defeat: Statistics.Data.GameFail++; _Analytics.Add("game_defeat"); break;
                    case _Status.Failure: Statistics.Data.GameFail++; _Analytics.Add("game_failure"); break;
                }
                StatusData = data;
                Statistics.Save();
                Save();
            }
            #endregion
            #region SERIALIZATION
            [OnDeserializing]
            private void SetCountryRegionDefault(StreamingContext sc)
            {

            }
            /// <summary>
            /// Writes every persisted field under its own name, leaving Directory out; the keys
            /// must match those read by the deserializing constructor.
            /// </summary>
            public void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                info.AddValue("ID", ID);
                info.AddValue("Version", Version);
                info.AddValue("Build", Build);
                info.AddValue("BuildOrigin", BuildOrigin);
                info.AddValue("Type", Type);
                info.AddValue("Distribution", Distribution);
                info.AddValue("Mode", Mode);
                info.AddValue("Date", Date);
                info.AddValue("DateOrigin", DateOrigin);
                info.AddValue("Missions", Missions);
                info.AddValue("Turn", Turn);
                info.AddValue("Difficulty", Difficulty);
                info.AddValue("Speed", Speed);
                info.AddValue("startYear", startYear);
                info.AddValue("CountryID", CountryID);
                info.AddValue("PartyID", PartyID);
                info.AddValue("World", World);
                info.AddValue("VotersMode", VotersMode);
                info.AddValue("Voters", Voters);
                info.AddValue("allResearches", allResearches);
                info.AddValue("sandbox", sandbox);
                info.AddValue("disableEvents", disableEvents);
                info.AddValue("hardcore", hardcore);
                info.AddValue("Status", Status);
                info.AddValue("StatusID", StatusID);
                info.AddValue("StatusData", StatusData);
                info.AddValue("Continue", Continue);
            }
            /// <summary>
            /// Reads fields according to the build that wrote the file. Builds up to 4000 use the
            /// older date keys. Later builds also read BuildOrigin, Distribution, voter settings,
            /// hardcore, status and Continue. StatusData is read only past build 4700, so a
            /// build-4500 save leaves it null, since nothing else here sets it. An empty info
            /// leaves every field at its default.
            /// </summary>
            public _Data(SerializationInfo info, StreamingContext context)
            {
                if (info.MemberCount == 0) return;

                ID = info.GetInt32("ID");
                Version = info.GetInt32("Version");
                Build = info.GetInt32("Build");
                Type = (_Type)info.GetValue("Type", typeof(_Type));
                Mode = (_Mode)info.GetValue("Mode", typeof(_Mode));
                Missions = (int[])info.GetValue("Missions", typeof(int[]));
                Turn = info.GetInt32("Turn");
                Difficulty = (_Difficulty)info.GetValue("Difficulty", typeof(_Difficulty));
                Speed = info.GetInt32("Speed");
                startYear = info.GetInt32("startYear");
                CountryID = info.GetInt32("CountryID");
                PartyID = info.GetInt32("PartyID");
                World = (_World)info.GetValue("World", typeof(_World));
                allResearches = info.GetBoolean("allResearches");
                sandbox = info.GetBoolean("sandbox");
                disableEvents = info.GetBoolean("disableEvents");
                //old
                if (Build <= 4000)
                {
                    Date = (DateTime)info.GetValue("LastDateTime", typeof(DateTime));
                    DateOrigin = (DateTime)info.GetValue("StartDateTime", typeof(DateTime));
                    // Load later overwrites Directory with the file's actual path.
                    Directory = Instance.Path + ID + ".locgame";
                }
                if (Build > 4000)
                {
                    BuildOrigin = info.GetInt32("BuildOrigin");
                    Date = (DateTime)info.GetValue("Date", typeof(DateTime));
                    DateOrigin = (DateTime)info.GetValue("DateOrigin", typeof(DateTime));
                    Distribution = (_Distribution)info.GetValue("Distribution", typeof(_Distribution));
                    hardcore = info.GetBoolean("hardcore");
                    VotersMode = (_VotersMode)info.GetValue("VotersMode", typeof(_VotersMode));
                    Voters = info.GetInt32("Voters");
                    Status = (_Status)info.GetValue("Status", typeof(_Status));
                    StatusID = info.GetInt32("StatusID");
                    Continue = info.GetBoolean("Continue");
                }
                if (Build > 4700)
                {
                    StatusData = (int[])info.GetValue("StatusData", typeof(int[]));
                }
            }
            #endregion
        }
        #endregion
        #region PROPERTIES
        /// <summary>
        /// The game being played; every static property below dereferences it.
        /// </summary>
        internal static Instance._Data Data;
        internal static int Turn { get { return Data.Turn; } }
        internal static int Year { get { return Data.Year; } }
        internal static int Week { get { return Data.Week; } }
        internal static _Difficulty Difficulty { get { return Data.Difficulty; } }
        internal static _World World { get { return Data.World; } }
        /// <summary>
        /// Country and Party search the world's lists by the IDs in Data on every access.
        /// </summary>
        internal static _Country Country { get { return World.Countries.Find(x => x.ID == Data.CountryID); } }
        internal static _Party Party { get { return World.Parties.Find(x => x.ID == Data.PartyID); } }
        internal static UIGame Game { get { return Lib.UI.Game; } }

        /// <summary>
        /// Clears the in-game UI: it restores the game screen defaults, destroys the plenary and
        /// government children and each country's directory object, and resets the tutorial UI.
        /// World must still be set because it walks World.Countries. It stops any running turn or
        /// calendar coroutine and re-enables the turn button when a turn coroutine was running.
        /// </summary>
        internal static void Reset()
        {
            Game.Default(1);
            foreach (Transform t in Lib.UI.Game.PlenaryDirectory)
                UnityEngine.Object.Destroy(t.gameObject);
            foreach (Transform t in Lib.UI.Game.GovernmentDirectory)
                UnityEngine.Object.Destroy(t.gameObject);
            Lib.UI.Tutorial.Default();

            foreach (var c in World.Countries)
            {
                UnityEngine.Object.Destroy(c.Directory.gameObject);
            }
            if (RTurn != null)
            {
                Lib.UI.Game.TurnButton.interactable = true;
                Main.Mono.StopCoroutine(RTurn);
                RTurn = null;
            }
            if (RCalendar != null)
            {
                Main.Mono.StopCoroutine(RCalendar);
                RCalendar = null;
            }
        }
        #endregion
        #region INTERNAL MECHANISMS
        internal static string Path { get { return Main.PersistentPath + "/Saves/"; } }
        internal static string PathTemp { get { return Main.PersistentPath + "/Temp/"; } }

        /// <summary>
        /// Returns the smallest positive ID that no entry in Saves uses: with IDs 1, 2 and 4
        /// present it returns 3.
        /// </summary>
        internal static int GetID()
        {
            int id = 1;
            while (Saves.Any(x => x.ID == id))
                id++;
            return id;
        }
        #endregion
        #region SAVE & LOAD

        internal static void Save(_Type type = _Type.Auto)
        {
            Save(Data, type);
        }

        /// <summary>
        /// Skips Benchmark and Tutorial games, and skips automatic saves while auto-save is off.
        /// Only one save runs at a time: while RSave is set, further requests return without
        /// saving. Before starting, it stamps type, version, build, date and distribution on the
        /// data.
        /// </summary>
        internal static void Save(_Data data, _Type type = _Type.Auto)
        {
            if (data.Mode == _Mode.Benchmark ||
            data.Mode == _Mode.Tutorial) return;

            if (!Settings.Data.AutoSave && type == _Type.Auto)
                return;

            if (RSave == null)
            {
                if (data.World == null)
                {
                    Log.ERROR(11, "Game has not been saved");
                    return;
                }
                data.Type = type;
                data.Version = Main.savegameVersion;
                data.Build = Main.Build.Version;
                data.Date = Engine.currentTime;
                data.Distribution = _Distribution.Full;
                Main.Mono.StartCoroutine(RSave = SaveRoutine(data));
            }
            return;
        }

        /// <summary>
        /// Hands the file work to _Thread.Run and ends at once. RSave stays set until the delegate
        /// clears it at its end, which is what lets the next Save through.
        /// </summary>
        private static IEnumerator SaveRoutine(_Data data)
        {
            #region Save

            _Thread.Run(delegate
            {
                #region Save thread
                if (!Directory.Exists(Path))
                    Directory.CreateDirectory(Path);
                // Serializes to a temp file first and copies it over the save only after the
                // stream has closed, so a throw during writing leaves the previous save file in
                // place.
                string savePath = Path + data.ID + ".locgame";
                string savePathTemp = PathTemp + data.ID + ".locgame";
                data.Directory = savePath;

                try
                {
                    bool complete = false;
                    using (FileStream stream = File.Open(savePathTemp, FileMode.Create))
                    {
                        new BinaryFormatter().Serialize(stream, data);
                        // A file under 5000 bytes is logged as corruption but is still copied.
                        if (new FileInfo(savePathTemp).Length < 5000)
                        {
                            Log.ERROR(12, "SAVE CORRUPTION: " + new FileInfo(savePathTemp).Length);
                        }
                        complete = true;
                    }
                    if (complete)
                    {
                        // Attributes are reset to Normal so that the copy can overwrite the target
                        // even if either file had been marked read-only.
                        File.SetAttributes(savePathTemp, FileAttributes.Normal);
                        if (File.Exists(savePath))
                            File.SetAttributes(savePath, FileAttributes.Normal);
                        File.Copy(savePathTemp, savePath, true);
                    }
                }
                catch (Exception e)
                {
                    // Any IO or serialization error is logged, and RSave is still cleared
                    // afterwards.
                    Log.WARNING("SAVEGAME SERIALIZATION", e);
                }
                #endregion

                RSave = null;
            });

            yield break;
            #endregion
        }

        #region LOAD
        /// <summary>
        /// Rebuilds Saves from all .locgame files under Path, subfolders included, unless a load is
        /// already running or the folder is missing. RLoad stays set until the second delegate
        /// clears it, and Loading polls that flag. Files whose Version is below the current
        /// savegame version are deleted, and unreadable files are logged and skipped.
        /// </summary>
        internal static void Load()
        {
            if (!RLoad)
                if (Directory.Exists(Path))
                {
                    RLoad = true;
                    Log.Start();

                    // Counts saves already pushed to the load screen, so that the third delegate
                    // refreshes only when Saves has grown past it.
                    int savesShown = 0;
                    _Thread.Run(() =>
                    {
                        Saves.Clear();
                        string[] files = Directory.GetFiles(Path, "*.locgame", SearchOption.AllDirectories);
                        // Loading uses this file count as the denominator of its progress bar.
                        SavesNumber = files.Length;
                        for (int i = files.Length - 1; i >= 0; i--)
                        {
                            if (new FileInfo(files[i]).Length < 5000)
                            {
                                Log.ERROR(13, "LOAD CORRUPTION: " + new FileInfo(files[i]).Length);                                
                            }
                            using (FileStream stream = File.OpenRead(files[i]))
                            {
                                try
                                {
                                    // The binder from Statistics decides which types the formatter
                                    // may bind while reading.
                                    _Data data = (_Data)new BinaryFormatter { Binder = new Statistics.AllowedTypesBinder() }.Deserialize(stream);
                                    if (data.Version < Main.savegameVersion)
                                    {
                                        Log.WARNING("SAVEGAME MANUAL RESET");
                                        File.Delete(files[i]);
                                    }
                                    else
                                    {
                                        data.Directory = files[i];
                                        Saves.Add(data);
                                    }
                                }
                                catch (Exception e)
                                {
                                    Log.WARNING("SAVEGAME INCOMPATIBLE | " + files[i], e);                                    
                                }
                            }
                        }
                    }, () =>
                    {
                        // Unity's object test is false when the UI is unset or destroyed.
                        if (Lib.UI)
                        {
                            Lib.UI.Main.RefreshAlways();
                            if (Lib.UI.Loadgame.RefreshStarted)
                            {
                                Lib.UI.Loadgame.RefreshStart();
                                Lib.UI.Loadgame.RefreshAlways();
                            }
                        }
                        RLoad = false;
                    }, () =>
                    {
                        if (Saves.Count > savesShown && Lib.UI)
                        {
                            if (Lib.UI.Loadgame.RefreshStarted)
                            {
                                Lib.UI.Loadgame.RefreshStart();
                                Lib.UI.Loadgame.RefreshAlways();
                            }
                            savesShown = Saves.Count;
                        }
                    });
                }
        }
        internal static int SavesNumber;
        #endregion

        /// <summary>
        /// If a save with the same ID is already listed, only its UI element is refreshed and the
        /// existing entry in Saves is kept; otherwise d is added and a new element is created.
        /// </summary>
        internal static void Update(_Data d)
        {
            if (Saves.Any(x => x.ID == d.ID))
            {
                Lib.UI.Loadgame.RefreshElement(d);
                return;
            }
            else
            {
                Saves.Add(d);
                Lib.UI.Loadgame.Create(d);
            }
        }
        #region DELETE & QUALITY

        /// <summary>
        /// Deletes the file at d.Directory when it exists, then removes d from Saves by reference.
        /// </summary>
        public static void Delete(_Data d)
        {
            if (Directory.Exists(Path))
                if (File.Exists(d.Directory))
                    File.Delete(d.Directory);
            Saves.Remove(d);
        }

        /// <summary>
        /// Deletes the whole save folder recursively; the in-memory Saves list is left as it is.
        /// </summary>
        public static void DeleteAll()
        {
            if (Directory.Exists(Path))
                Directory.Delete(Path, true);
        }
        #endregion

        /// <summary>
        /// Save uses RSave as its one-at-a-time gate; Reset stops RTurn and RCalendar; RLoad is set
        /// while Load runs.
        /// </summary>
        private static IEnumerator RSave;
        internal static IEnumerator RTurn;
        internal static bool RLoad;
        internal static IEnumerator RCalendar;
    }
    #endregion
}
