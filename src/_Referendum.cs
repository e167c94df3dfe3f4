/*
 * Runs a referendum on one law. routine_begin fixes the result at once from the country's
 * ideologies, trends, preferences and the law's data. routine_run then animates the tallies over
 * about three seconds, refreshing the calendar page. routine_end applies the law change if the
 * vote passed, then autosaves. While it runs, the referendum is the parliament's currentRoutine,
 * and the display fields hold only animation state, so they are not serialized.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Politics
{
    [Serializable]
    public class _Referendum : _Element
    {
        internal _Law._Mode Mode;
        internal _Law Law;
        internal _Person Person;

        internal int Population;
        internal int Turnout;
        internal int Suffrage;

        internal int Yes;
        internal int No;

        [NonSerialized]
        internal List<float> displayVotes;
        [NonSerialized]
        internal float displayTurnout;
        [NonSerialized]
        internal int displayStatus;


        /// <summary>
        /// Once routine_begin has run, Yes plus No equals Turnout in both of its outcomes, so the
        /// two percentages sum to 100.
        /// </summary>
        internal float YesPercentage { get { return ((float)Yes / Turnout) * 100.0F; } }
        internal float NoPercentage { get { return 100.0F - YesPercentage; } }

        internal int votersCost { get { return 100; } }


        public _Referendum(_Law._Mode mode, _Law law, _Person person)
        {
            Mode = mode;
            Law = law;
            Person = person;

            // Change mode falls under default and shares the Write icon.
            switch (Mode)
            {
                case _Law._Mode.Write:
                default:
                    Icon = new _Icon(10, 1);
                    break;
                case _Law._Mode.Remove:
                    Icon = new _Icon(10, 2);
                    break;
            }
        }

        /* -- Methods -- */

        [System.Runtime.Serialization.OnDeserializing]
        void SetCountryRegionDefault(System.Runtime.Serialization.StreamingContext sc)
        {

        }

        internal override void Open(int id)
        {
            // Id 2 marks the element checked and runs the vote; id 4 only resets the displayed
            // turnout.
            switch (id)
            {
                case 2:
                    Checked = true;

                    routine_begin();
                    break;
                case 4:

                    displayTurnout = Turnout;
                    break;
            }
        }

        internal override void routine_begin()
        {
            Instance.Country.Parliament.currentRoutine = this;

            Population = Instance.Country.Population;

            Turnout = Instance.Country.TurnoutReferendumCitizens.Count;
            Suffrage = Instance.Country.SuffrageCitizens.Count;

            // 78% of turnout vote by the weights below; the rest are split by coin flip. Example:
            // a turnout of 1000 gives 780 weighted voters and 220 undecided.
            int voters = (int)(Turnout * 0.78F);
            int undecided = Turnout - voters;

            // yes starts at 1 and every addition is non-negative, so yes + no is never 0 in the
            // division below.
            int yes = 1;
            int no = 0;

            // The country's four largest ideologies are looked up in the law's ideology scores, so
            // the country needs at least four ideologies. Scores run from -3 to 3, and rank sets
            // the weight. For the first, a magnitude of 1, 2 or 3 adds 2, 3 or 4. For the second,
            // it adds 1, 2 or 3. The third counts only magnitudes 2 and 3, and the fourth only 3.
            // The world's main ideology weighs like the second.
            List<_Ideology> countryIdeologies = Instance.Country.Ideologies.OrderByDescending(x => x.Number).ToList();

            int CountryFirst = Law.Data.Ideologies.FirstOrDefault(x => x.ID == countryIdeologies[0].ID).Number;
            int CountrySecond = Law.Data.Ideologies.FirstOrDefault(x => x.ID == countryIdeologies[1].ID).Number;
            int CountryThird = Law.Data.Ideologies.FirstOrDefault(x => x.ID == countryIdeologies[2].ID).Number;
            int CountryFourth = Law.Data.Ideologies.FirstOrDefault(x => x.ID == countryIdeologies[3].ID).Number;
            int CountryMain = Law.Data.Ideologies.FirstOrDefault(x => x.ID == Instance.World.mainIdeologyID).Number;

            switch (CountryFirst)
            {
                case -3:
                    no += 4;
                    break;
                case -2:
                    no += 3;
                    break;
                case -1:
                    no += 2;
                    break;
                case 1:
                    yes += 2;
                    break;
                case 2:
                    yes += 3;
                    break;
                case 3:
                    yes += 4;
                    break;
            }

            switch (CountrySecond)
            {
                case -3:
                    no += 3;
                    break;
                case -2:
                    no += 2;
                    break;
                case -1:
                    no += 1;
                    break;
                case 1:
                    yes += 1;
                    break;
                case 2:
                    yes += 2;
                    break;
                case 3:
                    yes += 3;
                    break;
            }

            switch (CountryThird)
            {
                case -3:
                    no += 2;
                    break;
                case -2:
                    no += 1;
                    break;
                case 2:
                    yes += 1;
                    break;
                case 3:
                    yes += 2;
                    break;
            }

            switch (CountryFourth)
            {
                case -3:
                    no += 1;
                    break;
                case 3:
                    yes += 1;
                    break;
            }

            switch (CountryMain)
            {
                case -3:
                    no += 3;
                    break;
                case -2:
                    no += 2;
                    break;
                case -1:
                    no += 1;
                    break;
                case 1:
                    yes += 1;
                    break;
                case 2:
                    yes += 2;
                    break;
                case 3:
                    yes += 3;
                    break;
            }

            // Each trend list adds 3 to yes or to no in both Write and Remove modes; Change adds
            // nothing here.
            if (Instance.Country.Trends.lawsApprove.Any(x => x == Law.ID))
            {
                switch (Mode)
                {
                    case _Law._Mode.Write:
                        yes += 3;
                        break;
                    case _Law._Mode.Remove:
                        yes += 3;
                        break;
                }
            }

            if (Instance.Country.Trends.lawsRemove.Any(x => x == Law.ID))
            {
                switch (Mode)
                {
                    case _Law._Mode.Write:
                        no += 3;
                        break;
                    case _Law._Mode.Remove:
                        no += 3;
                        break;
                }
            }

            if (Law.Data.Like.Any(x => x.ID == Instance.Country.ID))
            {
                yes += 5;
            }

            // PopulationLaws entries pair a law ID with a value. A positive value adds to yes, a
            // negative one adds its size to no, and 0 adds nothing.
            if (Instance.Country.PopulationLaws.Any(x => x[0] == Law.ID))
            {
                int populationValue = Instance.Country.PopulationLaws.Find(x => x[0] == Law.ID)[1];

                if (populationValue > 0)
                    yes += populationValue;
                else
                    no += Math.Abs(populationValue);
            }

            int PersonValue = Law.Data.Person[0];

            switch (PersonValue)
            {
                case -3:
                    no += 3;
                    break;
                case -2:
                    no += 2;
                    break;
                case -1:
                    no += 1;
                    break;
                case 1:
                    yes += 1;
                    break;
                case 2:
                    yes += 2;
                    break;
                case 3:
                    yes += 3;
                    break;
            }

            int max = yes + no;

            // In Remove mode the weight against the law becomes the Yes share, since a Yes vote
            // removes it. Change falls to default and counts like Write. Example: 780 voters with
            // yes 7 and no 3 give Yes 546 and No 234 for Write, and Yes 234 and No 546 for Remove.
            switch (Mode)
            {
                case _Law._Mode.Write:
                default:
                    Yes = _Math.RoundUp((float)voters / max * yes);
                    break;
                case _Law._Mode.Remove:
                    Yes = _Math.RoundUp((float)voters / max * no);
                    break;
            }

            No = voters - Yes;

            for (int i = 0; i < undecided; i++)
            {
                if (_Random.Bool())
                    Yes++;
                else
                    No++;
            }

            // If either tally exceeds twice the turnout, the inputs are logged and the vote is
            // recorded as rejected, with every voter on No.
            if (Math.Abs(Yes) > Turnout * 2 || Math.Abs(No) > Turnout * 2)
            {
                Log.ERROR(39, voters, undecided, Yes, No, Turnout, yes, no);

                Yes = 0;
                No = Turnout;
            }

            // The running coroutine is kept in routine_data until routine_end clears it.
            Main.Engine.StartCoroutine(routine_data = routine_run());
        }

        override protected IEnumerator routine_run()
        {
            // Each frame advances by max/3 per second, so the larger tally fills in about three
            // seconds whatever its size. Each bar grows until count passes its own total, then
            // holds that total exactly.
            float max = Yes >= No ? Yes : No;

            displayTurnout = Turnout;
            displayVotes = new List<float>();

            for (int i = 0; i < 2; i++)
                displayVotes.Add(0.0F);

            float count = 0.0F;

            yield return _Routine.Wait01;

            float value;

            while (count < max)
            {
                value = Time.deltaTime * ((max * 10.0F) / 30.0F);

                if (Yes > count)
                    displayVotes[0] += value;
                else
                    displayVotes[0] = Yes;

                if (No > count)
                    displayVotes[1] += value;
                else
                    displayVotes[1] = No;

                displayTurnout = (count / max) * Turnout;
                count += value;

                Instance.Game.Calendar.currentWindow.currentPage.Refresh();

                yield return null;
            }

            // Exact totals replace the accumulated floats, which can overshoot by up to one
            // frame's step.
            displayVotes[0] = Yes;
            displayVotes[1] = No;

            displayStatus = 1;

            displayTurnout = Turnout;

            Instance.Game.Calendar.currentWindow.currentPage.Refresh();

            routine_end();
        }

        override protected void routine_end()
        {
            // A tie is a rejection: Yes must strictly exceed No.
            if (Yes > No)
            {
                Law.TurnApproved = Instance.Turn;

                // Change is told apart only here, where it replaces the law; the vote count
                // treated it like Write.
                switch (Mode)
                {
                    case _Law._Mode.Write:
                        Instance.Country.AddLaw(Law);
                        break;
                    case _Law._Mode.Remove:
                        Instance.Country.RemoveLaw(Law);
                        break;
                    case _Law._Mode.Change:
                        Instance.Country.ReplaceLaw(Law);
                        break;
                }

                Mark = new _Icon(17, 2);
            }
            else
            {
                Mark = new _Icon(17, 3);
            }

            Instance.Game.Calendar.Simple.Refresh(Instance.Week);

            // The parliament's routine and the coroutine reference are cleared before the
            // autosave, so neither points at this finished referendum when Instance.Save runs.
            Instance.Country.Parliament.currentRoutine = null;
            routine_data = null;

            Instance.Save(Instance._Type.Auto);
        }

        protected void Sprite()
        {

        }

    }
}
