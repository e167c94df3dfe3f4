/*
 * Tracks how many citizens follow one ideology, their demand IDs and their share of the
 * population, with definitions looked up in Lib.Ideologies by one-based ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Politics
{
    [Serializable]
    public class _Ideology
    {
        public int Number;
        internal List<int> Demands;
        /// <summary>
        /// The float cast avoids integer division: 250 followers out of 1000 give 25; a population
        /// of 0 gives infinity or NaN rather than an exception.
        /// </summary>
        internal float Percent { get { return (float)Number / Instance.Country.Population * 100; } }
        public int ID;

        public _Ideology(int number, _IdeologyData data)
        {
            ID = data.ID;
            Number = number;
            Demands = new List<int>();
        }

        internal _IdeologyData Data { get { return Lib.Ideologies[ID - 1]; } }
    }

    public class _IdeologyData : _DataOld
    {
        public Sprite Sprite;
        public List<_MissionData> Missions;
        public _ParameterData[] Demands;
        public int Order;
        public _Time Time;
    }
}
