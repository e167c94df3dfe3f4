/*
 * Base for parliament votes. vote_begin takes a snapshot of the plenary and the citizen counts,
 * records one choice per party (the player's for the player's party, AI choices for the rest),
 * applies relations and lawmaker votes, then starts the routine_data coroutine. The two coroutines
 * animate the count either one lawmaker at a time or as a gradual citizen tally. Both end in
 * routine_end, which tallies results, refreshes the panels, clears the running routine and
 * autosaves. Subclasses supply every vote_ hook.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    [Serializable]
    public abstract class _Vote : _Element
    {
        internal List<_Person> Present;
        internal List<_Person> Absent;
        internal int Population;
        internal int Suffrage;
        internal int Turnout;

        /// <summary>
        /// Display-only state is not serialized; vote_begin resets displayValues and
        /// displayTurnout.
        /// </summary>
        [NonSerialized]
        internal List<float> displayValues;
        [NonSerialized]
        internal float displayTurnout;
        [NonSerialized]
        internal int displayStatus;

        protected abstract bool vote_prepare();
        protected abstract void vote_initialize();
        protected abstract int vote_partyAI(_Party p);
        protected abstract void vote_relations(_Party p, int choice);
        protected abstract void vote_lawmaker(_Person p, List<List<int>> partyChoices);
        protected abstract void vote_citizens();

        protected abstract void vote_routine_prepare();
        protected abstract int vote_routine_value();
        protected abstract void vote_routine_lawmaker(_Person p);
        protected abstract void vote_routine_citizen(float time);
        protected abstract void vote_results();
        internal abstract void DisplayAll();

        internal void vote_begin(int playerChoice)
        {
            displayTurnout = 0;
            displayValues = new List<float>();
            Instance.Country.Parliament.currentRoutine = this;

            Checked = true;
            Present = Instance.Country.Parliament.Plenary.Present;
            Absent = Instance.Country.Parliament.Plenary.Absent;
            Population = Instance.Country.Population;
            Turnout = Instance.Country.TurnoutPersonCitizens.Count;
            Suffrage = Instance.Country.SuffrageCitizens.Count;

            vote_initialize();

            // Each row is [party ID, choice]; vote_relations and vote_lawmaker read choices from
            // these rows.
            List<List<int>> results = new List<List<int>>();
            foreach (var p in Instance.Country.Parliament.Parties)
            {
                if (p == Instance.Party)
                    results.Add(new List<int> { p.ID, playerChoice });
                else
                    results.Add(new List<int> { p.ID, vote_partyAI(p) });
            }

            foreach (var p in Instance.Country.Parliament.Parties)
                vote_relations(p, results.First(x => x[0] == p.ID)[1]);

            foreach (var lawmaker in Present)
                vote_lawmaker(lawmaker, results);

            Instance.Game.RefreshTurn();

            vote_routine_prepare();
            // Starts whatever coroutine routine_data holds after vote_routine_prepare.
            Main.Engine.StartCoroutine(routine_data);
        }

        protected IEnumerator vote_routine_lawmakers()
        {
            yield return _Routine.Wait01;
            int max = 5;

            // About five seconds in total, spread over the seats: with 100 seats each lawmaker
            // waits 0.05 s.
            float time = (float)max / Instance.Country.Parliament.Plenary.SeatNumber;
            var voteTimeRoutine = new WaitForSeconds(time);

            // Lawmakers vote in random order.
            List<_Person> randomLawmakers = Present.OrderBy(x => _Random.Value.Next()).ToList();

            foreach (var lawmaker in randomLawmakers)
            {
                vote_routine_lawmaker(lawmaker);
                Instance.Game.Calendar.currentWindow.currentPage.Refresh();
                yield return voteTimeRoutine;
            }

            routine_end();
        }

        protected IEnumerator vote_routine_citizens()
        {
            float max = vote_routine_value();
            float count = 0;

            yield return _Routine.Wait01;

            while (count < max)
            {
                // The step is a third of max per second, so the tally takes about three seconds:
                // max 900 at 60 fps gives 5 per frame.
                float step = (max * 10f / 30f) * Time.deltaTime;
                vote_routine_citizen(step);
                Instance.Game.Calendar.currentWindow.currentPage.Refresh();
                // This is computed before count grows, so it trails by one step; after the loop it
                // is set to the exact Turnout.
                displayTurnout = count / max * Turnout;
                count += step;
                yield return null;
            }

            displayStatus = 1;
            displayTurnout = Turnout;
            Instance.Game.Calendar.currentWindow.currentPage.Refresh();


            routine_end();
        }

        protected override void routine_end()
        {
            vote_results();
            Instance.Game.Calendar.Simple.Refresh(Instance.Week);
            Instance.Country.Parliament.RefreshPanel();
            // Cleared after results and refreshes, so the parliament no longer points at a
            // finished vote.
            Instance.Country.Parliament.currentRoutine = null;
            routine_data = null;
            Instance.Game.Refresh();
            Instance.Save(Instance._Type.Auto);
        }
    }
}
