/*
 * Keeps lifetime player statistics in the shared Data record and stores them with BinaryFormatter
 * in a file under Main.PersistentPath. Load reads the file through AllowedTypesBinder. It falls
 * back to a fresh _Data when the file is missing, unreadable or from an older DataVersion, then
 * runs _Achievement.Initialize and Save. Save stamps version and build and serialises on a worker
 * thread into a temporary file, which is then copied over the main one. _Data writes and reads its
 * fields by name, and _Element counts amounts per ID to pick a favourite.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Politics
{
    public static class Statistics
    {
        /// <summary>
        /// Assigned by Load and Reset; Save stamps it and serialises it on a worker thread.
        /// </summary>
        internal static _Data Data;
        /// <summary>
        /// Set while a save is running; any Save call made meanwhile returns at once and is
        /// dropped, not queued.
        /// </summary>
        static bool RSave = false;
        /// <summary>
        /// Load discards files stored with a lower Version.
        /// </summary>
        const int DataVersion = Main.statisticsVersion;

        /// <summary>
        /// Data is set on every branch, then written straight back, so even a reset record reaches
        /// disk with the current version and build.
        /// </summary>
        internal static void Load()
        {
            if(File.Exists(Path))
            {
                using(FileStream file = File.Open(Path,FileMode.Open))
                {
                    try
                    {
                        // The binder throws SerializationException for any disallowed type, and
                        // the catch below turns that into a reset.
                        Data = (_Data) new BinaryFormatter { Binder = new AllowedTypesBinder() }.Deserialize(file);

                        if(Data.Version < DataVersion)
                        {
                            Log.WARNING("STATISTICS MANUAL RESET");
                            Data = new _Data();
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // Any read failure, such as a key missing in the _Data constructor, starts
                        // over with empty statistics.
                        Log.WARNING("STATISTICS RESET | " + ex);
                        Data = new _Data();
                    }
                }
            } else
            {
                Data = new _Data();
            }
            _Achievement.Initialize();
            Save();
        }

        /// <summary>
        /// The flag is set on the calling thread before the worker starts, so a second call made
        /// right after is already refused.
        /// </summary>
        internal static void Save()
        {
            if(RSave)
                return;
            
            RSave = true;
            // Stamped before serialising, so the file carries the current DataVersion and the
            // Build that the _Data constructor later tests.
            Data.Version = DataVersion;
            Data.Build = Main.Build.Version;

            _Thread.Run(() => {
                try
                {
                    bool success = false;
                    // The main file is overwritten only after serialisation into the temporary
                    // file has finished without throwing.
                    using(FileStream file = File.Open(PathTemp,FileMode.Create))
                    {
                        new BinaryFormatter().Serialize(file, Data);
                        success = true;
                    }
                    if(success)
                    {
                        // Clearing attributes such as read-only on both files lets the overwriting
                        // copy go ahead; the temporary file is left in place.
                        File.SetAttributes(PathTemp, FileAttributes.Normal);
                        if(File.Exists(Path))
                            File.SetAttributes(Path, FileAttributes.Normal);

                        File.Copy(PathTemp, Path, true);
                    }
                } catch (System.Exception ex)
                {
                    // Logged with code 42 and not rethrown.
                    Log.ERROR(42,ex);
                }
                finally
                {
                    // Cleared in finally so a failed save does not block later ones.
                    RSave = false;
                }
            });
        }

        internal static void Reset()
        {
            Data = new _Data();
            Save();
        }

        /// <summary>
        /// Removes only the main file; Data in memory is kept, so the next Save writes the file
        /// again.
        /// </summary>
        public static void Delete()
        {
            if(File.Exists(Path))
                File.Delete(Path);
        }

        internal static string Path { get { return Main.PersistentPath + "/statistics.locstatistics"; } }
        internal static string PathTemp { get { return Main.PersistentPath + "/Temp//statistics.locstatistics"; } }

        internal sealed class AllowedTypesBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Assembly.Load(assemblyName).GetType(typeName, true);
                if(!IsAllowed(type))
                    throw new SerializationException("Unexpected type in file: " + typeName);
                return type;
            }

            /// <summary>
            /// Arrays are judged by their element type and delegates are refused. A generic type
            /// needs its definition in this assembly or in System.Collections.Generic, and every
            /// type argument must be allowed; any other type must come from the assembly of
            /// Statistics. For example, List&lt;int&gt; passes, while List&lt;Action&gt; fails on
            /// Action.
            /// </summary>
            static bool IsAllowed(Type type)
            {
                if(type.IsArray)
                    return IsAllowed(type.GetElementType());
                if(type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime) || type == typeof(TimeSpan))
                    return true;
                if(typeof(Delegate).IsAssignableFrom(type))
                    return false;
                if(type.IsGenericType)
                {
                    Type definition = type.GetGenericTypeDefinition();
                    if(definition.Assembly != typeof(Statistics).Assembly && definition.Namespace != "System.Collections.Generic")
                        return false;
                    return type.GetGenericArguments().All(IsAllowed);
                }
                return type.Assembly == typeof(Statistics).Assembly;
            }
        }

        /// <summary>
        /// Fields go through GetObjectData and the SerializationInfo constructor by name, so a new
        /// field needs a matching write and read; reading a key that an older file lacks throws,
        /// and Load then resets.
        /// </summary>
        [Serializable]
        public class _Data : ISerializable
        {
            public int Version;
            public int Build;

            public long Turns;
            public long MaxTurns;
            public int Games;
            public int GamesWon;
            public int GameFail;
            public long LawsApproved;
            public long LawsRejected;
            public int MaxPoints;
            public int MaxPopulation;
            public int MaxHappiness;
            public int MaxBudget;
            public List<int> Difficulties;

            public _Element FavouriteCountry;
            public _Element FavouriteIdeology;
            public float MaxVoters;
            public long MoneySpent;
            public long BlackMoneySpent;
            public List<_Achievement> Achievements;

            /// <summary>
            /// Used for fresh records; Lib.Achievements must already be filled when it runs.
            /// </summary>
            public _Data()
            {
                FavouriteCountry = new _Element();
                FavouriteIdeology = new _Element();
                Difficulties = new List<int>();

                Achievements = new List<_Achievement>();
                // A new record holds its own copies of the achievements in Lib.Achievements.
                foreach(_Achievement achievement in Lib.Achievements.Values)
                    Achievements.Add(achievement.DeepCloneSerialization());
            }

            [OnDeserializing]
            private void SetCountryRegionDefault(StreamingContext sc)
            {
                
            }

            public void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                info.AddValue("Version", Version);
                info.AddValue("Build", Build);
                info.AddValue("Turns", Turns);
                info.AddValue("MaxTurns", MaxTurns);
                info.AddValue("Games", Games);
                info.AddValue("GamesWon", GamesWon);
                info.AddValue("GameFail", GameFail);
                info.AddValue("LawsApproved", LawsApproved);
                info.AddValue("LawsRejected", LawsRejected);
                info.AddValue("MaxPoints", MaxPoints);
                info.AddValue("MaxPopulation", MaxPopulation);
                info.AddValue("MaxHappiness", MaxHappiness);
                info.AddValue("MaxBudget", MaxBudget);
                info.AddValue("Difficulties", Difficulties);

                info.AddValue("FavouriteCountry", FavouriteCountry);
                info.AddValue("FavouriteIdeology", FavouriteIdeology);
                info.AddValue("MaxVoters", MaxVoters);
                info.AddValue("MoneySpent", MoneySpent);
                info.AddValue("BlackMoneySpent", BlackMoneySpent);
                info.AddValue("Achievements", Achievements);
            }

            public _Data(SerializationInfo info, StreamingContext context)
            {
                // An empty SerializationInfo leaves every field at its default, lists and _Element
                // references included.
                if(info.MemberCount == 0)
                    return;
                
                Version = info.GetInt32("Version");
                Build = info.GetInt32("Build");
                Turns = info.GetInt64("Turns");
                MaxTurns = info.GetInt64("MaxTurns");
                Games = info.GetInt32("Games");
                GamesWon = info.GetInt32("GamesWon");
                GameFail = info.GetInt32("GameFail");
                LawsApproved = info.GetInt64("LawsApproved");
                LawsRejected = info.GetInt64("LawsRejected");
                MaxPoints = info.GetInt32("MaxPoints");
                MaxPopulation = info.GetInt32("MaxPopulation");
                MaxHappiness = info.GetInt32("MaxHappiness");
                MaxBudget = info.GetInt32("MaxBudget");
                Difficulties = (List<int>) info.GetValue("Difficulties", typeof(List<int>));

                FavouriteCountry = (_Element) info.GetValue("FavouriteCountry", typeof(_Element));
                FavouriteIdeology = (_Element) info.GetValue("FavouriteIdeology", typeof(_Element));
                MaxVoters = (float) info.GetValue("MaxVoters", typeof(float));
                MoneySpent = info.GetInt64("MoneySpent");
                BlackMoneySpent = info.GetInt64("BlackMoneySpent");
                
                // With a stored Build above 4845 the saved list is used, and below 5155 any Lib
                // achievement whose ID is missing is appended as a fresh copy; at 4845 or below
                // the list is rebuilt from Lib. For example, Build 5000 keeps its saved entries
                // and gains the new ones, while Build 4000 keeps none.
                if(Build > 4845)
                {
                    Achievements = (List<_Achievement>) info.GetValue("Achievements", typeof(List<_Achievement>));
                    if(Build < 5155) 
                    {
                        foreach(_Achievement achievement in Lib.Achievements.Values)
                        {
                            if(!Achievements.Any(delegate(_Achievement a){ return a.ID == achievement.ID; }))
                                Achievements.Add(achievement.DeepCloneSerialization());
                        }
                    }
                } else
                {
                    Achievements = new List<_Achievement>();
                    foreach(_Achievement achievement in Lib.Achievements.Values)
                        Achievements.Add(achievement.DeepCloneSerialization());
                }
            }
        }

        /// <summary>
        /// Per-ID counters stored as two-element lists [id, count], kept in order of first
        /// appearance.
        /// </summary>
        [Serializable]
        public class _Element
        {
            List<List<int>> Elements;

            public _Element()
            {
                Elements = new List<List<int>>();
            }

            /// <summary>
            /// Add(3,2) then Add(3,5) leaves [3,7]; an unknown ID is appended with its first
            /// amount.
            /// </summary>
            internal void Add(int id, int add)
            {
                if(Elements.Any(delegate(List<int> x){ return x[0] == id; })) 
                {
                    Elements.Find(x => x[0] == id)[1] += add;
                } else
                    Elements.Add(new List<int>{ id, add});
            }

            /// <summary>
            /// A known count is lowered only while it is above zero, so 4 minus 1 gives 3 and 0
            /// stays 0; an unknown ID is added as [id, 0].
            /// </summary>
            internal void Remove(int id, int remove)
            {
                if(Elements.Any(delegate(List<int> x){ return x[0] == id; })) 
                {
                    if(Elements.Find(x => x[0] == id)[1] > 0)
                        Elements.Find(x => x[0] == id)[1] -= remove;
                }else
                    Elements.Add(new List<int>{ id, 0});
            }

            /// <summary>
            /// The highest count wins and an empty list gives 0; OrderByDescending is stable, so
            /// [3,7],[5,7],[1,2] gives 3.
            /// </summary>
            internal int First
            {
                get
                {
                    if(Elements.Count > 0)
                        return Elements.OrderByDescending(x => x[1]).FirstOrDefault()[0];
                    return 0;
                }
            }
        }
    }
}
