/*
 * Schedules game events such as elections, votes, fundraisers and polls onto a fixed grid of 100
 * years of 52 weeks, each week holding at most one element. Turns are 1-based and map to weeks as
 * (year - 1) * 52 + week. The calendar builds the grid and then plans events from the current game
 * mode, and every insertion goes through Add. Add checks the turn, resolves a clash according to a
 * Mode, and then refreshes the calendar display. Weeks and years find the current position through
 * Instance rather than through stored references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Politics
{
    [Serializable]
    public class _Calendar
    {
        /// <summary>
        /// Controls what Add does when the target week already has an element. Force and Replace
        /// behave the same in Add.
        /// </summary>
        internal enum Mode
        {
            Force, // just add the element even if there's one already, replacing it
            Replace, // just add the element even if there's one already, replacing it
            /// <summary>
            /// Add returns false when the week is occupied.
            /// </summary>
            Eventually, // do not replace once set
            /// <summary>
            /// Add fails only when no empty week exists from the requested turn to the end of the
            /// calendar.
            /// </summary>
            Shift, // if the element is already in, then put it to the next available week
        }

        internal List<_Year> Years;

        /// <summary>
        /// Instance.Year is 1-based, so year 1 is index 0.
        /// </summary>
        internal _Year Year => Years[Instance.Year - 1];

        internal _Week Week => Year.Weeks[Instance.Week - 1];

        /// <summary>
        /// The grid must be filled before Plan runs, because Add looks weeks up through Years and
        /// the current Year.
        /// </summary>
        public _Calendar()
        {
            Years = new List<_Year>();
            for (int y = 0; y < 100; y++)
                Years.Add(new _Year(this, y + 1));
            Plan();
        }

        /// <summary>
        /// Benchmark and Tutorial use fixed turns. The other modes add opening events only in year
        /// 1, then random yearly events.
        /// </summary>
        internal void Plan()
        {
            switch (Instance.Data.Mode)
            {
                case Instance._Mode.Random:
                case Instance._Mode.Standard:
                case Instance._Mode.Advanced:
                    if (Instance.Year == 1) PlanStart();
                    PlanYear();
                    break;

                case Instance._Mode.Benchmark:
                    Add(new _Election(0), 10, Mode.Force);
                    Add(new _VotePerson(), 12, Mode.Force);
                    Add(new _VoteResearch(), 20, Mode.Force);
                    break;

                case Instance._Mode.Tutorial:
                    Add(new _Election(0), 6, Mode.Force);
                    Add(new _VotePerson(), 12, Mode.Force);
                    Add(new _VoteResearch(), 20, Mode.Force);
                    break;
            }
        }

        /// <summary>
        /// Amendment 3's value picks the turns for the election and the person vote. The research
        /// vote is added only if a research is available.
        /// </summary>
        internal void PlanStart()
        {
            switch (Instance.Country.CheckAmendment(3))
            {
                case 5:
                    Add(new _Election(0), 8, Mode.Force);
                    Add(new _VotePerson(), 10, Mode.Force);
                    if (Instance.Country.ResearchesAvailable.Count > 0)
                        Add(new _VoteResearch(), 18, Mode.Force);
                    break;
                case 6:
                    Add(new _Election(0), 10, Mode.Force);
                    Add(new _VotePerson(), 12, Mode.Force);
                    if (Instance.Country.ResearchesAvailable.Count > 0)
                        Add(new _VoteResearch(), 20, Mode.Force);
                    break;
                case 9:
                    Add(new _Election(0), 12, Mode.Force);
                    Add(new _VotePerson(), 14, Mode.Force);
                    if (Instance.Country.ResearchesAvailable.Count > 0)
                        Add(new _VoteResearch(), 22, Mode.Force);
                    break;
                default:
                    Add(new _Election(0), 15, Mode.Force);
                    Add(new _VotePerson(), 17, Mode.Force);
                    if (Instance.Country.ResearchesAvailable.Count > 0)
                        Add(new _VoteResearch(), 20, Mode.Force);
                    break;
            }
        }

        /// <summary>
        /// startTurn is the last turn of the previous year, so random offsets land inside the
        /// current year. In year 1 startTurn is 0, and an offset of 5 gives turn 5. In year 2 it is
        /// 52, and the same offset gives 57.
        /// </summary>
        internal void PlanYear()
        {
            int startTurn = (Year.ID - 1) * _Year.WeekNumber;
            if (_Random.Probability(0.8f)) Add(new _Fundraise(), startTurn + _Random.Range(2, 10), Mode.Shift);
            else
            {
                Add(new _Fundraise(), startTurn + _Random.Range(2, 25), Mode.Shift);
                if (_Random.Probability(0.1f)) Add(new _Fundraise(), startTurn + _Random.Range(26, 52), Mode.Shift);
            }

            if (_Random.Probability(0.7f))
                Add(new _Poll(Instance.Country.Polls.Random()), startTurn + _Random.Range(3, 52), Mode.Shift);
        }

        /// <summary>
        /// Returns false, without placing anything, when the turn is in the past, is beyond 5200
        /// (100 × 52), or when the mode forbids placement.
        /// </summary>
        internal bool Add(_Element e, int turn, Mode mode = Mode.Force)
        {
            if (turn < Instance.Turn)
            {
                Log.ERROR(4, "insert element in the past not allowed: " + turn, e.GetType().Name, mode);
                return false;
            }
            if (turn > Years.Count * _Year.WeekNumber)
            {
                Log.ERROR(5, "insert element is exceeding possible time: " + turn);
                return false;
            }

            // The candidates are the weeks from the current year onward whose turn is at least the
            // requested one, in calendar order. So the first candidate is the week for that turn.
            var candidates = GetNextWeeks(turn);
            var chosen = candidates[0];

            switch (mode)
            {
                // When the week is occupied, Eventually skips this case and ends in the default
                // case, which returns false.
                case Mode.Eventually when chosen.Element == null:
                case Mode.Force:
                case Mode.Replace:
                    chosen.Element = e;
                    chosen.Element.Turn = turn;
                    break;

                case Mode.Shift when candidates.Any(x => x.Element == null):
                    // The element goes into the first empty week at or after the requested turn.
                    // The element's Turn still records the requested turn, not the week it landed
                    // in.
                    chosen = candidates.Find(x => x.Element == null);
                    chosen.Element = e;
                    chosen.Element.Turn = turn;
                    break;

                default:
                    return false;
            }

            // The refresh is passed the week's number within its year, from 1 to 52, not the
            // absolute turn.
            Instance.Game.Calendar.Simple.Refresh(chosen.ID);
            Instance.Game.Calendar.RefreshFocused();

            return true;
        }

        /// <summary>
        /// Walks backward within the start week's year only. Because IDs are 1-based, index
        /// start.ID - 1 is the start week itself, so that week is included. Results come newest
        /// first and stop after count matches.
        /// </summary>
        internal List<_Element> FindLastElements<T>(_Week start, int count)
        {
            var found = new List<_Element>();
            for (int w = start.ID - 1; w >= 0; w--)
                if (start.Year.Weeks[w].Element is T)
                {
                    found.Add(start.Year.Weeks[w].Element);
                    if (found.Count >= count) return found;
                }

            return found;
        }

        internal void RemoveAll()
        {
            foreach (var year in Years)
            foreach (var week in year.Weeks)
                week.Element = null;

            Instance.Game.Calendar.Simple.RefreshAll();
        }

        /// <summary>
        /// Returns the current year and all later years, or only the first number of them when
        /// number is positive.
        /// </summary>
        internal List<_Year> Next(int number = 0)
        {
            var start = Instance.Year - 1;

            if (number <= 0)
                return Years.GetRange(start, Years.Count - start);
            return Years.GetRange(start, Years.Count - start).Take(number).ToList();
        }

        /// <summary>
        /// Returns the years before the current one. With a positive number, it returns only that
        /// many, most recent first.
        /// </summary>
        internal List<_Year> Past(int number = 0)
        {
            if (number <= 0)
                return Years.GetRange(0, Instance.Year - 1);
            return Years.GetRange(0, Instance.Year - 1).OrderByDescending(x => x.ID).Take(number).ToList();
        }

        /// <summary>
        /// Example: turn 53 gives y = 52 / 52 = 1 and w = 53 - 52 - 1 = 0, which is the first week
        /// of the second year.
        /// </summary>
        internal _Week GetWeek(int turn)
        {
            if (turn <= 0)
            {
                Log.ERROR(8, "turn parameter can't be less or equal to 0: " + turn);
                return null;
            }
            var y = (turn - 1) / _Year.WeekNumber;
            var w = turn - y * _Year.WeekNumber - 1;

            return Years[y].Weeks[w];
        }

        List<_Week> GetWeeks(int minTurn, int maxTurn)
        {
            // The range excludes minTurn and includes maxTurn.
            return Years.SelectMany(x => x.Weeks).Where(x => x.Turn <= maxTurn && x.Turn > minTurn).ToList();
        }

        internal List<T> GetElements<T>(int minTurn, int maxTurn)
        {
            var elements = new List<T>();
            foreach (var week in GetWeeks(minTurn, maxTurn))
                if (week.Element != null && week.Element is T)
                    elements.Add((T) Convert.ChangeType(week.Element, typeof(T)));
            return elements;
        }

        /// <summary>
        /// Scans weeks up to the given turn within years no later than the current one. Matches
        /// come latest first.
        /// </summary>
        internal List<T> GetPastElements<T>(int turn)
        {
            var elements = new List<T>();
            foreach (var week in GetPastWeeks(turn).OrderByDescending(x => x.Turn))
                if (week.Element != null && week.Element is T)
                    elements.Add((T) Convert.ChangeType(week.Element, typeof(T)));
            return elements;
        }

        List<_Week> GetPastWeeks(int turn)
        {
            return Years.FindAll(x => x.ID <= Year.ID).SelectMany(x => x.Weeks).ToList().FindAll(x => x.Turn <= turn);
        }

        internal List<_Week> GetNextWeeks() => GetNextWeeks(Instance.Turn);

        internal List<_Week> GetNextWeeks(int turn)
        {
            var next = Years.FindAll(x => x.ID >= Year.ID).SelectMany(x => x.Weeks).ToList();
            next = next.FindAll(x => x.Turn >= turn);
            return next;
        }
    }

    [Serializable]
    public class _Week
    {
        internal int ID, yearID;
        internal _Element Element;

        /// <summary>
        /// The week of the current turn is not past. Only weeks with an earlier turn are.
        /// </summary>
        internal bool isPast
        {
            get
            {
                if (Turn >= Instance.Turn) return false;
                return true;
            }
        }

        internal _Year Year => Instance.Country.Calendar.Years[yearID - 1];
        /// <summary>
        /// Example: yearID 2 and ID 1 give 52 + 1 = 53.
        /// </summary>
        internal int Turn => (yearID - 1) * _Year.WeekNumber + ID; // starts from 1

        public _Week(_Year year, int number)
        {
            yearID = year.ID;
            ID = number;
        }

        internal void AddElement()
        {
        }

        internal void RemoveElement()
        {
        }

        /// <summary>
        /// The distance is measured in turns, so it spans year boundaries, and the order of the
        /// arguments does not matter.
        /// </summary>
        internal static int Distance(_Week w1, _Week w2)
        {
            return Mathf.Abs(w1.Turn - w2.Turn);
        }
    }

    [Serializable]
    public class _Year
    {
        internal int ID;
        internal const int WeekNumber = 52;

        /// <summary>
        /// Year ID 1 is the configured start year.
        /// </summary>
        internal int Date => Instance.Data.startYear + ID - 1;

        /// <summary>
        /// This field is excluded from serialization, so it is not restored from saved data.
        /// </summary>
        [NonSerialized] internal _Calendar Calendar;
        internal List<_Week> Weeks;

        /// <summary>
        /// Starts at the current week's index, so the current week is included.
        /// </summary>
        internal List<_Week> Next(int number = 0)
        {
            var start = Instance.Week - 1;

            if (number <= 0)
                return Weeks.GetRange(start, Weeks.Count - start);
            return Weeks.GetRange(start, Weeks.Count - start).Take(number).ToList();
        }

        /// <summary>
        /// Returns the weeks before the current week. With a positive number, it returns only that
        /// many, latest first.
        /// </summary>
        internal List<_Week> Past(int number = 0)
        {
            if (number <= 0)
                return Weeks.GetRange(0, Instance.Week - 1);
            return Weeks.GetRange(0, Instance.Week - 1).OrderByDescending(x => x.Turn).Take(number).ToList();
        }

        public _Year(_Calendar calendar, int number)
        {
            Calendar = calendar;
            ID = number;
            Weeks = new List<_Week>();
            for (int w = 0; w < WeekNumber; w++)
                Weeks.Add(new _Week(this, w + 1));
        }

        internal List<_Week> FindElements<T>()
        {
            return Weeks.Where(x => x.Element is T).ToList();
        }
    }
}
