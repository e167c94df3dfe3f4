/*
 * Runs a fundraising round. routine_begin rolls an amount for each active party from its voters,
 * the player's money, the difficulty and an optional paid wash. routine_run animates the bars, and
 * routine_end credits the player's party and autosaves. While the round runs, the parliament's
 * currentRoutine points at it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

namespace Politics
{
    [Serializable]
    public class _Fundraise : _Element
    {
        internal List<_Data> Data;
        [NonSerialized] internal List<float> displayMoney;
        [NonSerialized] internal int displayStatus;

        internal bool washPaid;
        internal int washCost
        {
            get
            {
                return 50;
            }
        }

        public _Fundraise()
        {
            Icon = new _Icon(16, 5);
        }

        internal override void Open(int id)
        {
            switch (id)
            {
                case 2:
                    Checked = true;
                    routine_begin();
                    break;
            }
        }

        internal override void routine_begin()
        {
            Data = new List<_Data>();
            float rollMax;
            // Difficulty values 4 to 7 lower the range rollMax is drawn from; rollMax is the top
            // per-voter multiplier.
            switch (Instance.Data.Difficulty.Value)
            {
                default:
                    rollMax = _Random.Range(7.5f, 9);
                    break;
                case 4:
                case 5:
                    rollMax = _Random.Range(7, 8.8f);
                    break;
                case 6:
                case 7:
                    rollMax = _Random.Range(6.5f, 8.6f);
                    break;
            }

            foreach (_Party p in Instance.Country.PartiesActive)
            {
                // _Data reads MoneyFundraise as ValuePast before the new amount overwrites it, so
                // this order keeps last round's figure.
                _Data d = new _Data(p);
                // _Math.Linear is given the party's voters against the points (5, rollMax) and
                // (100, 0.45 × rollMax), then against the player's money between (200, 1.0) and
                // (500, 0.5); the result is shifted by a random amount from −7 to 7.
                float roll = p.Voters * _Math.Linear(p.Voters, 5, 100, rollMax, rollMax * 0.45f);
                roll *= _Math.Linear(Instance.Party.Money, 200, 500, 1.0f, 0.5f);
                roll += _Random.Range(-7, 7);
                // Paying the wash adds 25 to 40, half to 0.8 of washCost, to the player's roll.
                if (p == Instance.Party && washPaid) { roll += _Random.Range(washCost * 0.5f, washCost * 0.8f); }
                // The amount never falls below a random floor of 30 to 60, and the float roll is
                // truncated.
                d.Value = (int)Math.Max(_Random.Range(30, 60), roll);
                p.MoneyFundraise = d.Value;
                Data.Add(d);
            }
            Instance.Country.Parliament.currentRoutine = this;
            Main.Engine.StartCoroutine(routine_data = routine_run());
        }

        protected override IEnumerator routine_run()
        {
            yield return _Routine.Wait01;

            displayMoney = new List<float>();
            for (int i = 0; i < Data.Count; i++) displayMoney.Add(0);

            float uiSpeed;
            float count = 0;
            int max = Data.ToList().OrderByDescending(x => x.Value).ToList()[0].Value;

            while (count < max)
            {
                // uiSpeed is 0.3 × max per second, so the tallest bar fills in about 3.3 seconds,
                // and shorter bars stop at their value.
                uiSpeed = Time.deltaTime * 30 * max / 100;
                for (int i = 0; i < Data.Count; i++)
                {
                    if (Data[i].Value > displayMoney[i])
                    {
                        displayMoney[i] += uiSpeed;
                    }
                    else
                    {
                        displayMoney[i] = Data[i].Value;
                    }
                }

                count += uiSpeed;
                Instance.Game.Calendar.currentWindow.currentPage.Refresh();

                yield return null;
            }

            displayStatus = 1;
            Instance.Game.Calendar.currentWindow.currentPage.Refresh();

            routine_end();
        }
        protected override void routine_end()
        {
            Instance.Country.Parliament.currentRoutine = null;
            routine_data = null;
            // Only the player's party is paid here; the other parties' amounts are just recorded
            // in MoneyFundraise.
            Instance.Party.AddMoney(Data.Find(x => x.partyID == Instance.Party.ID).Value);
            Instance.Save(Instance._Type.Auto);
        }

        [Serializable]
        internal class _Data
        {
            internal int partyID;
            internal int Value;
            internal int ValuePast;
            internal _Party Party
            {
                get
                {
                    return Instance.World.Parties.Find(x => x.ID == partyID);
                }
            }

            internal _Data(_Party party)
            {
                partyID = party.ID;
                ValuePast = party.MoneyFundraise;
            }
        }
    }
}
