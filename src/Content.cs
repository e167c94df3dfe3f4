/*
 * Keeps the game's content data (parties, countries and laws, stamped with a content version and
 * build) in one static _Data object and stores it as a binary file under Main.PersistentPath. Load
 * reads that file and resets to empty lists through Create when the file is missing, cannot be
 * read or is older than Main.contentVersion. Otherwise it appends any party from Lib.Parties whose
 * ID is not stored yet. Every path then writes the result back with Save.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

using System.Runtime.Serialization.Formatters.Binary;

namespace Politics
{
	public static class Content
	{
		[Serializable] public class _Data
		{
			public int Version;
			public int Build;
			internal List<_Party> Parties;
			internal List<_Country> Countries;
			internal List<_Law> Laws;
		}

		internal static _Data Data;

		internal static string Path
		{
			get { return Main.PersistentPath + "/content.locmod"; }
		}
		internal static void Save()
		{
			_Thread.Run(() => {
			using(var stream = File.Open(Path, FileMode.Create))
			{
				new BinaryFormatter().Serialize(stream, Data);
			}
			});
		}
		internal static void Load()
		{
			if(File.Exists(Path))
			{
				using(var stream = File.Open(Path, FileMode.Open))
				{
					try
					{
						Data = (_Data)new BinaryFormatter { Binder = new Statistics.AllowedTypesBinder() }.Deserialize(stream);

						// An older stored version is not migrated: everything is discarded and
						// rebuilt empty.
						if(Data.Version < Main.contentVersion)
						{
							Log.WARNING("PARTIES MANUAL RESET");
							Create();
						}
						else
						{
							foreach(var party in Lib.Parties)
							{
								// Matching is by ID only, so saved parties keep their stored
								// state; only new parties are added, each tied to its country's
								// ID.
								if(!Data.Parties.Any(x => x.ID == party.ID))
									Data.Parties.Add(new _Party(party, party.Country.ID));
							}
						}
					}
					catch(Exception e)
					{
						Log.WARNING("PARTIES RESET | " + e);
						Create();
					}
				}
			}
			else
			{
				Create();
			}
			// Runs after fresh, reset and merged loads alike, so the file always matches Data
			// right after loading.
			Save();
		}
		internal static void Create()
		{
			Data = new _Data();
			Data.Version   = Main.contentVersion;
			Data.Build     = Main.Build.Version;
			Data.Parties   = new List<_Party>();
			Data.Countries = new List<_Country>();
			Data.Laws      = new List<_Law>();
		}
		public static void Delete()
		{
			if(File.Exists(Path))
				File.Delete(Path);
		}
	}
}
