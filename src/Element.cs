/*
 * Shared base for calendar items that open on a turn and may run a Unity coroutine, plus a
 * settings record. The election and fundraiser subclasses start routine_run from routine_begin on
 * Main.Engine, keep it in routine_data, and finish in routine_end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace Politics
{
    [Serializable]
    public abstract class _Element
    {
        protected bool Openend;

        internal bool Checked;
        internal int Turn;
        internal _Icon Icon;
        internal _Icon Mark;
        /// <summary>
        /// Not serialized, since a running coroutine cannot be saved; after loading it stays null
        /// until a routine starts again.
        /// </summary>
        [NonSerialized] protected IEnumerator routine_data;
        internal int Expenditure;
        internal int ExpenditureBlack;
        internal _Week Week { get { return Instance.Country.Calendar.GetWeek(Turn); } }

        internal abstract void Open(int id);

        internal virtual void OnWeek() { }
        internal virtual void routine_begin() { }
        protected virtual IEnumerator routine_run() { yield break; }
        protected virtual void routine_end() { }

        /// <summary>
        /// The refund grows with the distance between this item's Turn and the current turn, in
        /// either direction: 0 on the same turn, 30% at one turn, up to 70% at five or more,
        /// truncated. Expenditure 125 two turns away gives 50.
        /// </summary>
        internal virtual int Refund()
        {
            switch (Math.Abs(Turn - Instance.Turn))
            {
                case 0:
                    return 0;
                case 1:
                    return (int)(Expenditure * 0.3f);
                case 2:
                    return (int)(Expenditure * 0.4f);
                case 3:
                    return (int)(Expenditure * 0.5f); 
                case 4:
                    return (int)(Expenditure * 0.6f);
                default:
                    return (int)(Expenditure * 0.7f); 
            }
        }

        /// <summary>
        /// routine_end runs even when no coroutine is active, so the subclass's closing effects
        /// still apply when a routine is cut short.
        /// </summary>
        internal void routine_stop()
        {
            if (routine_data != null) Main.Engine.StopCoroutine(routine_data);
            routine_end();
        }
    }
    [Serializable]
    public class _ElementSettings
    {
        public _Icon Icon;
        public int Value;
        public int Offset;
        public int Step;
        public int Min;
        public int Max;
        public List<float> Data;

        public _ElementSettings()
        {
            Data = new List<float>();
        } 

        internal int Difference
        {
            get
            {
                return Value - Offset;
            }
        }
    }
}
