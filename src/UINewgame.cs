/*
 * Game mode window: desktop shows its background and border and mobile hides them, a language
 * change rewrites the description and the upper-cased labels, and each button either moves forward
 * to a setup window or starts a game. The three quick modes all go through NewGame, which builds
 * an Instance._Data for the mode and hands it to UI.Engine.NewGame while moving forward to
 * Lib.UI.Game.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    /// <summary>
    /// Game mode choice: Standard and Advanced open their setup windows, Random, Tutorial and
    /// Benchmark start at once with the defaults of Instance._Data for that mode.
    /// </summary>
    public class UINewgame : UIWindow
    {
        public Text Description;
        public Text StandardName;
        public Text AdvancedName;
        public Text RandomName;
        public Text TutorialName;
        public Text BenchmarkName;
        public Text BackName;


        internal override void RefreshDesktop()
        {
            Background.gameObject.SetActive(true);
            Border.gameObject.SetActive(true);
        }

        internal override void RefreshMobile()
        {
            Background.gameObject.SetActive(false);
            Border.gameObject.SetActive(false);
        }

        internal override void RefreshLanguage()
        {
            Description.text = Language.System.NewGame;
            StandardName.text = Language.System.Standard.ToUpper();
            AdvancedName.text = Language.System.Advanced.ToUpper();
            RandomName.text = Language.System.Random.ToUpper();
            TutorialName.text = Language.System.Tutorial.ToUpper();
            BenchmarkName.text = Language.System.Benchmark.ToUpper();
            BackName.text = Language.System.Back.ToUpper();
        }


        public void ButtonStandard()
        {
            UI.Navigation.Move(this, UI.Direction.FORWARD, Lib.UI.Standard);
        }

        public void ButtonAdvanced()
        {
            UI.Navigation.Move(this, UI.Direction.FORWARD, Lib.UI.Advanced);
        }

        /// <summary>
        /// Random, Tutorial and Benchmark differ only in the mode they pass on, and none of them
        /// opens a setup window first.
        /// </summary>
        public void ButtonRandom()
        {
            NewGame(Instance._Mode.Random);
        }

        public void ButtonTutorial()
        {
            NewGame(Instance._Mode.Tutorial);
        }

        public void ButtonBenchmark()
        {
            NewGame(Instance._Mode.Benchmark);
        }

        /// <summary>
        /// The mode is the only input this window gives the new game data; no setup settings are
        /// passed here.
        /// </summary>
        void NewGame(Instance._Mode mode)
        {
            // As UIStandard.ButtonStart: the game starts in the first callback, the menu canvas is
            // hidden in the second.
            UI.Navigation.Move(this, UI.Direction.FORWARD, Lib.UI.Game, () => { UI.Engine.NewGame(new Instance._Data(mode)); }, () => { Lib.UI.MenuCanvas.gameObject.SetActive(false); });
        }

        /// <summary>
        /// Goes back to Lib.UI.Main, whose ButtonNewgame opened this window.
        /// </summary>
        public void Back()
        {
            UI.Navigation.Move(this, UI.Direction.BACK, Lib.UI.Main);
        }
    }
}
