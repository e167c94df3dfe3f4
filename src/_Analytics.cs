using System.Collections.Generic;
using System.Linq;

namespace Politics
{
	/// <summary>
	/// Game events; nothing is sent anywhere, each event is written to the log.
	/// </summary>
	public static class _Analytics
	{
		internal static void Add(string name, Dictionary<string, object> data = null)
		{
			if (data == null)
				Log.ENGINE("ANALYTICS " + name);
			else
				Log.ENGINE("ANALYTICS " + name + " " + string.Join(", ", data.Select(x => x.Key + "=" + x.Value)));
		}
	}
}
