/*
 * Stores a citizen's age and ideology ID; the organization and party IDs stay zero after
 * construction.
 */
using System;

namespace Politics {
    [Serializable]
    public class _Citizen {
        internal int Age;
        internal int ideologyID;
        internal int organizationID;
        internal int partyID;

        internal _Citizen(int age, int ideologyID) {
            Age = age;
            this.ideologyID = ideologyID;
        }
    }
}
