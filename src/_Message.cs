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
        /// Stores the message in the party's message list and also raises it as an alert.
        /// </summary>
        internal static void Add(int id, params int[] idData)
        {
            var _ = new _Message(id) { Data = new List<int>(idData) };
            Instance.Party.Messages.Add(_);
            _Alert.Add(_);
        }
    }
}
