using System;
using System.Linq;

namespace Politics
{
	/// <summary>
	/// An achievement. The completed state lives in Statistics.Data.Achievements; completing one
	/// shows it as an alert that opens UIAchievement.
	/// </summary>
	[Serializable]
	public class _Achievement : _Alert
	{
		internal bool Completed;

		internal static int CompletedNumber => Statistics.Data.Achievements.Count(x => x.Completed);
		internal static int UncompletedNumber => Statistics.Data.Achievements.Count(x => !x.Completed);

		/// <summary>
		/// Brings the stored list in line with Lib: achievements new in Lib are added, ones no
		/// longer in Lib dropped, and the list is ordered by ID, as the windows read it by position.
		/// </summary>
		internal static void Initialize()
		{
			foreach (_Achievement x in Lib.Achievements.Values)
				if (!Statistics.Data.Achievements.Any(a => a.ID == x.ID))
					Statistics.Data.Achievements.Add(x.DeepCloneSerialization());
			Statistics.Data.Achievements = Statistics.Data.Achievements.Where(x => Lib.Achievements.ContainsKey(x.ID)).OrderBy(x => x.ID).ToList();
		}

		/// <summary>
		/// Completes the achievement once; nothing happens in sandbox or with achievements off.
		/// </summary>
		internal static void Complete(int id)
		{
			if (!Instance.Data.Achievements)
				return;
			_Achievement a = Statistics.Data.Achievements.Find(x => x.ID == id);
			if (a == null || a.Completed)
				return;
			a.Completed = true;
			Statistics.Save();
			_Alert.Add(a);
		}

		internal static void ClearAll()
		{
			foreach (_Achievement x in Statistics.Data.Achievements)
				x.Completed = false;
		}
	}
}
