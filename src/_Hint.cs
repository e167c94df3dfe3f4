/*
 * Queues help hints as alerts and records closed ones in Settings.Data.Hints, which Add checks
 * before queueing.
 */
using System;
using System.Linq;

namespace Politics
{
    [Serializable]
    public class _Hint : _Alert
    {
        internal static void Add(int id)
        {
            // Add does nothing unless help is on, the ID exists in Lib.Hints, it was never closed,
            // and the party has no open hint with that ID.
            if (Settings.Data.Help)
            {
                if (Lib.Hints.ContainsKey(id))
                {
                    if (!Settings.Data.Hints.Any(x => x == id))
                    {
                        if (!Instance.Party.Alerts.Where(x => x is _Hint).Any(x => ((_Hint)x).ID == id))
                            _Alert.Add(Lib.Hints[id]);
                    }
                }
            }
        }

        internal void Close()
        {
            Settings.Data.Hints.Add(ID);
        }
    }
}
