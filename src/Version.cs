using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Politics;
using UnityEngine;
using UnityEngine.CrashReportHandler;

namespace Politics {
public class Version {
	public static _Data Data;

	public static void Load() {
		CrashReportHandler.SetUserMetadata("game_build", Main.Build.Version.ToString());
		CrashReportHandler.SetUserMetadata("game_distribution", Main.Build.Distribution.ToString());
		CrashReportHandler.SetUserMetadata("game_status", Main.Build.Status.ToString());
		CrashReportHandler.SetUserMetadata("game_store", Main.Build.Store.ToString());

	#if UNITY_STANDALONE
		if (!Directory.Exists(Main.PersistentPath + "/Temp/")) Directory.CreateDirectory(Main.PersistentPath + "/Temp/");
	#endif

		if (File.Exists(Path))
			using (var file = File.Open(Path, FileMode.Open)) {
				try {
					Data = (_Data)new BinaryFormatter {Binder = new _DataBinder()}.Deserialize(file);

					if (Main.gameVersion > Data.Game) {
						Log.WARNING("COMPLETE TRIGGERED WIPE");
						Wipe();
					}
				} catch (Exception exception) {
					Log.WARNING("COMPLETE EXCEPTION WIPE | " + exception);
					Wipe();
				}
			}
		else {
			try {
				if (Main.Build.Platform == _Platform.Windows) {
					var from = Application.persistentDataPath.Replace("Lawgivers", "Laws of Civilization");
					var to = Application.persistentDataPath;
					if (Directory.Exists(from)) {
						foreach (
							var dirPath in Directory.GetDirectories(
								from,
								"*",
								SearchOption.AllDirectories)
						) Directory.CreateDirectory(dirPath.Replace(from, to));

						foreach (
							var filePath in Directory.GetFiles(
								from,
								"*.*",
								SearchOption.AllDirectories)
						) File.Copy(filePath, filePath.Replace(from, to), true);
					}
				}
			} catch (Exception e) {
				Log.ERROR(1, "Transfer files failed: " + e);
			}
		}

		Save();
	}

	public static void Save() {
		Data = new _Data {Game = Main.gameVersion};
		using (var file = File.Open(Path, FileMode.OpenOrCreate))
			new BinaryFormatter().Serialize(file, Data);
	}

	public static void Wipe() {
		Settings.Delete();
		Statistics.Delete();
		Parties.Delete();
		Instance.DeleteAll();
	}

	internal static string Path => $"{Main.PersistentPath}/version.locv";

	private class _DataBinder : SerializationBinder {
		public override Type BindToType(string assemblyName, string typeName) {
			if (typeName == typeof(_Data).FullName) return typeof(_Data);
			throw new SerializationException("Unexpected type in version file: " + typeName);
		}
	}

	[Serializable]
	public class _Data : ISerializable {
		public int Game;

		public _Data() {}

		public _Data(SerializationInfo info, StreamingContext context) {
			var iterator = info.GetEnumerator();
			while (iterator.MoveNext()) {
				var entry = iterator.Current;
				if (entry.Name == "ID") {
					Game = info.GetInt32("ID");
					Settings.Delete();
					return;
				}
			}

			Game = info.GetInt32("Game");
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context) {
			info.AddValue("Game", Game);
		}
	}
}
}
