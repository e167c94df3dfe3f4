/*
 * Shows a horizontal strip of week elements around the current week and animates it forward one
 * week at a time. Initialize rebuilds the strip for the current week. NextWeek is a coroutine that
 * either slides the strip left while recycling one spare element kept under Pool, or, once the
 * strip has reached the end of the year, only changes which element is enlarged. Element counts
 * and sizes come from static properties that read the screen mode, width, canvas ratio and zoom on
 * each access, and NextWeek clears Instance.RCalendar on every path when it finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;
using System.Collections;

namespace Politics
{
    public class UICalendarSimple : UIWindow
    {
        public UICalendar Calendar;
        public RectTransform Directory;
        public Transform Pool;
        public UICalendarElement Element;
        public List<UICalendarElement> Elements;
        private UICalendarElement poolElement;
        private Vector2 left;
        internal _Week FirstWeek
        {
            get
            {
                return Elements[0].Week;
            }
        }
        internal _Week LastWeek
        {
            get
            {
                return Elements.Last().Week;
            }
        }
        internal static List<_Week> Weeks
        {
            get
            {
                // ToList builds a new list on every access.
                return Instance.Country.Calendar.Year.Weeks.ToList();
            }
        }
        internal static int elementNumbers
        {
            get
            {
                // Mobile shows at least six elements, more on taller canvases. Desktop derives the
                // count from UI.width through _Math.Linear and divides it by zoom, so a higher
                // zoom shows fewer elements.
                switch (UI.Mode)
                {
                    default:
                    case _Mode.Mobile:
                        return Mathf.Max(6, _Math.RoundDown(UI.canvasRatio * 11f));
                    case _Mode.Desktop:
                        return _Math.RoundDown(_Math.Linear(UI.width, 1024f, 3840f, 20f, 38f, false) / Settings.Data.Zoom);
                }
            }
        }
        private static int elementFontSize
        {
            get
            {
                switch (UI.Mode)
                {
                    default:
                    case _Mode.Mobile:
                        return 30;
                    case _Mode.Desktop:
                        // Font size is multiplied by zoom, the reverse of how the element count
                        // uses it.
                        return _Math.RoundDown(_Math.Linear(UI.width, 1024f, 3840f, 28f, 18f, false) * Settings.Data.Zoom);
                }
            }
        }
        private static float referenceSize
        {
            get
            {
                return Mathf.Max(720f, UI.canvasRatio * 1280f);
            }
        }
        internal static float normalSize
        {
            get
            {
                // Equals referenceSize/(n-1)·(1-1.3/n), so n-1 normal elements plus one big
                // element add up to referenceSize. With 720 and n = 6, normal is about 112.8 and
                // big is 156, and 5·112.8 + 156 = 720.
                return referenceSize / (elementNumbers - 1) - (referenceSize / (elementNumbers - 1)) * 1.3f / elementNumbers;
            }
        }
        internal static float bigSize
        {
            get
            {
                return (referenceSize / elementNumbers) * 1.3f;
            }
        }
        internal void Initialize()
        {
            if (Elements != null)
            {
                foreach (UICalendarElement element in Elements)
                {
                    DestroyImmediate(element.gameObject);
                }
            }
            Elements = new List<UICalendarElement>();
            // Weeks is indexed from zero, so the current week sits at index Week-1.
            int first = Instance.Week - 1;
            // If n weeks starting at the current one fit in the year, the strip starts at the
            // current week; otherwise it shows the last n weeks. For example, with n = 6 and a
            // year of 52 weeks, week 50 takes the else branch and shows indices 46 to 51.
            if (Instance.Week + elementNumbers - 1 <= _Year.WeekNumber)
            {
                for (int end = Instance.Week + elementNumbers - 1, index = first; index < end; index++)
                {
                    UICalendarElement element = Instantiate(Element, Directory, false);
                    element.Week = Weeks[index];
                    element.Size(normalSize, elementFontSize);
                    element.Initialize();
                    Elements.Add(element);
                }
            }
            else
            {
                for (int index = _Year.WeekNumber - elementNumbers, end = _Year.WeekNumber; index < end; index++)
                {
                    UICalendarElement element = Instantiate(Element, Directory, false);
                    element.Week = Weeks[index];
                    element.Size(normalSize, elementFontSize);
                    element.Initialize();
                    Elements.Add(element);
                }
            }
            // Only the current week's element is enlarged, and Find expects it to be among the
            // elements just built.
            Elements.Find(x => x.Week.ID == Instance.Week).Size(bigSize, elementFontSize);
            if (poolElement == null)
            {
                // The spare element is created once and kept under Pool, so NextWeek can reuse it
                // instead of instantiating a new one.
                poolElement = Instantiate(Element, Pool, false);
            }
        }
        internal void Refresh(int id)
        {
            if (Elements.Any(x => x.Week.ID == id))
            {
                Elements.Find(x => x.Week.ID == id).Initialize();
            }
        }
        internal void RefreshAll()
        {
            foreach (UICalendarElement element in Elements)
            {
                element.Initialize();
            }
        }
        internal IEnumerator NextWeek()
        {
            float speed = 2.5f;
            // Week 1 means a new year has started: the calendar is planned, a year with the next
            // ID is appended, and the strip is rebuilt from scratch without animating.
            if (Instance.Week == 1)
            {
                Instance.Country.Calendar.Plan();
                Instance.Country.Calendar.Years.Add(new _Year(Instance.Country.Calendar, Instance.Country.Calendar.Years.Last().ID + 1));
                Calendar.SelectedYear = Instance.Country.Calendar.Year;
                Initialize();
                Instance.RCalendar = null;
                yield break;
            }
            progress = 0f;
            float startHeight;
            if (Instance.Week + elementNumbers - 1 <= _Year.WeekNumber)
            {
                // Sliding case: the first element still holds the previous week, so it is
                // refreshed. The spare element is appended for the week that comes into view at
                // the right end.
                Elements[0].Refresh();
                poolElement.transform.SetParent(Directory);
                poolElement.Week = Weeks[Instance.Week + elementNumbers - 2];
                poolElement.Size(normalSize, elementFontSize);
                poolElement.Initialize();
                Elements.Add(poolElement);
                left = new Vector2(-bigSize, 0);
                Vector2 startPosition = Directory.anchoredPosition;
                // Elements[1] is the new current week. It grows to bigSize while the directory
                // slides left by bigSize, following the eased progress.
                startHeight = Elements[1].Layout.preferredHeight;
                while (progress < 1f)
                {
                    yield return null;
                    progress += Time.smoothDeltaTime * speed;
                    float t = UI.Function(progress);
                    Elements[1].Size(Mathf.Lerp(startHeight, bigSize, t), elementFontSize);
                    Directory.anchoredPosition = Vector2.Lerp(startPosition, left, t);
                }
                // The previous week now sits off-screen at index 0, so it becomes the new spare
                // and the directory snaps back to zero. This leaves the strip at n elements again.
                poolElement = Elements[0];
                Elements.Remove(poolElement);
                poolElement.transform.SetParent(Pool);
                Elements[0].Size(bigSize, elementFontSize);
                Directory.anchoredPosition = Vector2.zero;
                Instance.RCalendar = null;
                yield break;
            }
            // End-of-year case: the strip shows the last n weeks, so pos is the current week's
            // index in it. With n = 6 and 52 weeks the strip holds weeks 47 to 52, and week 50
            // lands at pos 3.
            int pos = Instance.Week - (_Year.WeekNumber - elementNumbers + 1);
            Elements[pos - 1].Refresh();
            startHeight = Elements[pos].Layout.preferredHeight;
            float previousStartHeight = Elements[pos - 1].Layout.preferredHeight;
            while (progress < 1f)
            {
                yield return null;
                progress += Time.smoothDeltaTime * speed;
                float t = UI.Function(progress);
                Elements[pos].Size(Mathf.Lerp(startHeight, bigSize, t), elementFontSize);
                Elements[pos - 1].Size(Mathf.Lerp(previousStartHeight, normalSize, t), elementFontSize);
            }
            // Final sizes are set exactly, since the eased loop stops wherever progress crosses 1.
            Elements[pos].Size(bigSize, elementFontSize);
            Elements[pos - 1].Size(normalSize, elementFontSize);
            Instance.RCalendar = null;
        }
    }
}
