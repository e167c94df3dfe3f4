/*
 * Holds the game's parties in one static _Data object: custom parties the player makes, and
 * parties copied from Lib.Parties. The object is stored with BinaryFormatter. Load reads the file
 * or falls back to Create, and then always calls Save, so a reset or an upgraded list is written
 * back at once. Save writes a hidden temporary file first and copies it over the real file only
 * after that write completes.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;

namespace Politics
{
    public static class Parties
    {
        [System.Serializable]
        public class _Data
        {
            public int Version;
            public int Build;

            internal List<_Party> Custom;
            internal List<_Party> Parties;
        }


        internal static _Data Data;

        internal const int maxAllowed = 10;
        internal const int offsetID = 100000;
        internal const int maxCustom = 3;

        /// <summary>
        /// Custom parties come first, then library parties. Each call builds a new list, so editing
        /// the result leaves Data unchanged. Data starts null, so Load or Create must run first.
        /// </summary>
        internal static List<_Party> All { get { return Data.Custom.Concat(Data.Parties).ToList<_Party>(); } }

        internal static string DefaultName { get { return Language.Description.CustomParty; } }
        internal static string DefaultAcronym { get { return Language.Description.CustomPartyAcronym; } }


        internal static void Save()
        {
            Data.Version = 7;
            Data.Build = Main.Build.Version;

            Data.Parties.RemoveAll(x => x == null);
            Data.Custom.RemoveAll(x => x == null);

            _Thread.Run(delegate
            {
                // written turns true only after Serialize returns. If it throws, the copy is
                // skipped and the existing save file stays as it was.
                bool written = false;

                // A hidden file can't be opened with Create nor overwritten by a copy on Windows.
                if (File.Exists(PathTemp))
                    File.SetAttributes(PathTemp, FileAttributes.Normal);

                using (FileStream stream = File.Open(PathTemp, FileMode.Create))
                {
                    new BinaryFormatter().Serialize(stream, Data);

                    written = true;
                }

                if (written)
                {
                    File.SetAttributes(PathTemp, FileAttributes.Hidden);

                    if (File.Exists(Path))
                        File.SetAttributes(Path, FileAttributes.Normal);

                    File.Copy(PathTemp, Path, true);
                }
            });
        }


        internal static void Load()
        {
            if (File.Exists(Path))
            {
                using (FileStream stream = File.Open(Path, FileMode.Open))
                {
                    try
                    {
                        Data = (_Data)new BinaryFormatter { Binder = new Statistics.AllowedTypesBinder() }.Deserialize(stream);

                        // Saves older than format 7 are thrown away and rebuilt from the library,
                        // not migrated.
                        if (7 > Data.Version)
                        {
                            Log.WARNING("PARTIES MANUAL RESET");

                            Create();
                        }
                        else
                        {
                            // Only for saves from builds before 4696, library parties whose ID is
                            // missing are appended; saved entries are kept as they are.
                            if (Data.Build < 4696)
                            {
                                foreach (var party in Lib.Parties)
                                {
                                    if (!Data.Parties.Any(x => x.ID == party.ID))
                                        Data.Parties.Add(new _Party(party, party.Country.ID));
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Any read failure, including a refused type or a failed cast, resets to
                        // defaults instead of stopping the load.
                        Log.WARNING("PARTIES RESET | " + e);

                        Create();
                    }
                }
            }
            else
            {
                Create();
            }

            // Runs after the read stream is closed, and persists whichever state was chosen above.
            Save();
        }


        internal static void Create()
        {
            // Replaces Data entirely: Custom starts empty, so custom parties are lost, and each
            // library party is copied with its country's ID.
            Data = new _Data();

            Data.Version = 7;
            Data.Build = Main.Build.Version;
            Data.Custom = new List<_Party>();
            Data.Parties = new List<_Party>();

            foreach (var party in Lib.Parties)
            {
                Data.Parties.Add(new _Party(party, party.Country.ID));
            }
        }


        public static void Delete()
        {
            // Only the main file is removed; the temporary copy is left in place.
            if (File.Exists(Path))
                File.Delete(Path);
        }


        internal static string Path { get { return Main.PersistentPath + "/parties.locparty"; } }
        internal static string PathTemp { get { return Main.PersistentPath + "/Temp//parties.locparty"; } }
    }
}
