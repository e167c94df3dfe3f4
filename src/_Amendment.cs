/*
 * Keeps just an amendment's ID and resolves its shared definition from Lib.Amendments at index ID
 * - 1.
 */
using System;

namespace Politics
{
    [Serializable]
    public class _Amendment
    {
        internal readonly int ID;
        internal _AmendmentData Data { get { return Lib.Amendments[ID - 1]; } }

        public _Amendment(_AmendmentData d)
        {
            ID = d.ID;
        }
    }
}
