/*
 * Shows tutorial steps and messages. Open finds the entry by id. Tutorial ids 2 and 7 switch the
 * static isActive flag on and off and log analytics. Messages already recorded in settings are
 * skipped. Fix mode locks navigation. The new _Tutorial is then handed to the UI panel, opened and
 * refreshed.
 */
using System.Linq;
using UnityEngine;

namespace Politics
{
	public class _Tutorial
	{
        internal static bool isActive;

        readonly int ID;

        internal _Tutorial(_TutorialData d)
        {
            ID = d.ID;
        }

        public enum _Option
        {
            Normal,
            Fix
        }

        public enum _Position
        {
            Middle,
            Up,
            Down
        }

        public enum _Type
        {
            Tutorial,
            Message,
            Information
        }

        /// <summary>
        /// Tutorials are 1-based: entry N sits at index N - 1.
        /// </summary>
        internal _TutorialData Data => Lib.Tutorials[ID - 1];


        internal static void Open(int id, _Type type, _Option option, UIWindow window = null)
        {
            // The check is by ID, but the lookup uses index id - 1, so list position must match ID
            // - 1.
            if (Lib.Tutorials.Any(x => x.ID == id))
            {
                var tutData = Lib.Tutorials[id - 1];

                switch (type)
                {
                    case _Type.Tutorial:
                        if (id == 2)
                        {
                            isActive = true;
                            _Analytics.Add("tutorial_start");
                        }
                        if (id == 7)
                        {
                            isActive = false;
                            _Analytics.Add("tutorial_end");
                        }
                        break;
                    case _Type.Message:
                        // The return leaves before the UI is touched, so a message already
                        // recorded in settings is not shown again.
                        if (Settings.Data.Messages.Any(x => x == tutData.ID))
                            return; break;
                }

                if (option == _Option.Fix)
                    UI.Navigation.Lock(0);

                Lib.UI.Tutorial.Tutorial = new _Tutorial(tutData);
                // A null window falls back to the parameterless Open.
                if (window) Lib.UI.Tutorial.Open(window);
                else Lib.UI.Tutorial.Open();
                Lib.UI.Tutorial.Refresh();
            }
        }
	}

    public class _TutorialData : _DataOld
    {
        public string Description;
        public _Tutorial._Position Position;
        public int ObjectID;

        public _TutorialData Next;

        /// <summary>
        /// Each "$r" in the stored description becomes a line break.
        /// </summary>
        internal string Text => Description.Replace("$r", "\n");
    }
}
