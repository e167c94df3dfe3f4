/*
 * Shows the engine's benchmark results and leaves the benchmark. On desktop, leaving restores the
 * menu canvases and their drawing order, hides the game and tutorial overlays, and resets the
 * instance; on mobile it only goes back to the main window and resets.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    /// <summary>
    /// Read-only results window; it only displays values computed by Engine.
    /// </summary>
    public class UIBenchmark : UIWindow
    {
        public Text BenchmarkName;

        public Text TimeAverage;
        public Text TimeMax;
        public Text TimeMin;
        public Text Score;

        public Text ExitName;
        // ---------------

        // RECT SIZE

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


        internal override void RefreshAlways()
        {
            // The average keeps one decimal, so 12.34 shows as "12.3 ms"; min and max are rounded
            // to whole milliseconds.
            TimeAverage.text = Engine.BenchmarkAverage.ToString("0.0") + " ms";
            TimeMin.text = Engine.BenchmarkMin.ToString("0") + " ms";
            TimeMax.text = Engine.BenchmarkMax.ToString("0") + " ms";
            // The score is shown with default number formatting.
            Score.text = Engine.BenchmarkScore.ToString();
        }

        internal override void RefreshLanguage()
        {
            BenchmarkName.text = Language.System.Benchmark;
            ExitName.text = Language.System.Exit.ToUpper();
        }

        public void Exit()
        {
            // Each UI mode has its own way back; a mode other than Mobile or Desktop does nothing.
            switch (UI.Mode)
            {
                case _Mode.Mobile:
                {
                    UI.Navigation.Move(this, UI.Direction.BACK, Lib.UI.Main, () =>
                    {
                        // Resets the instance once the window has moved back to the main window.
                        Instance.Reset();
                    });

                    break;
                }
                case _Mode.Desktop:
                {
                    // On desktop, several windows return together: Main, System and Overlay.
                    UI.Navigation.Move(new UIWindow[] { this }, UI.Direction.BACK, new UIWindow[] { Lib.UI.Main, Lib.UI.System, Lib.UI.Overlay }, () =>
                    {
                        // SETTING CANVASES ORDER
                        Lib.UI.Overlay.Transform.SetSiblingIndex(5);
                        // Sibling index sets draw order within the parent, so Overlay, placed
                        // later, is drawn over System.
                        Lib.UI.System.Transform.SetSiblingIndex(2);

                        // ENABLE DESKTOP
                        Lib.UI.Desktop.gameObject.SetActive(true);

                        // UNLOCK NAVIGATION
                        UI.Navigation.Unlock();
                    }, () =>
                    {
                        // SETTING CANVASES ORDER
                        Lib.UI.System.Transform.SetSiblingIndex(0);

                        // DISABLE GAME UI
                        Lib.UI.Game.gameObject.SetActive(false);
                        // Hides the game's lock object along with the game canvas.
                        Lib.UI.Game.Lock.gameObject.SetActive(false);

                        // DISABLE TUTORIAL
                        Lib.UI.Tutorial.Lock.gameObject.SetActive(false);
                        // Moves the tutorial back to a fixed position in the canvas order.
                        Lib.UI.Tutorial.Transform.SetSiblingIndex(3);

                        // Resets the instance after the canvases have been rearranged.
                        Instance.Reset();
                    });

                    break;
                }
            }
        }
    }
}
