/*
 * An alert that carries a list of integer data values and a Red flag.
 */
using System.Collections.Generic;

namespace Politics
{
    [System.Serializable]
    public class _Message : _Alert
    {
        internal bool Red;
        internal List<int> Data;

        public _Message(int id)
        {
            ID = id;
        }

        /// <summary>
        /// Each message goes both into the party's message list and into the shared alert handling.
        /// </summary>
        internal static void Add(int id, params int[] idData)
        {
            var message = new _Message(id) { Data = new List<int>(idData) };
            Instance.Party.Messages.Add(message);
            _Alert.Add(message);
        }
    }
}
