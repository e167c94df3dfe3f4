/*
 * Edits the video settings. Each handler changes one field of Settings.Data, applies it to the
 * engine, updates its label and saves. RefreshAlways reloads every widget from Settings.Data. The
 * plus and minus buttons step through fixed lists: resolutions by index in Settings.Resolutions,
 * quality Low, Medium and High, antialiasing 0, 2, 4 and 8, and zoom from 0.8 to 1.2 in steps of
 * 0.05.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UIVideo : UIWindow
    {
        public Text Description;
        public Text ModeName;
        public Text ModeValue;
        public Text ResolutionName;
        public Text ResolutionValue;
        public GameObject ResolutionArrowLeft;
        public GameObject ResolutionArrowRight;
        public Text VSyncName;
        public Toggle VSyncToggle;
        public Text QualityName;
        public Text QualityValue;
        public Text FullscreenName;
        public Toggle FullscreenToggle;
        public Text AntiAliasingName;
        public Text AntialiasingValue;
        public Text ScaleName;
        public Text ScaleValue;

        internal override void RefreshAlways()
        {
            FullscreenToggle.isOn = Settings.Data.Fullscreen;
            VSyncToggle.isOn = Settings.Data.VSync;

            ModeValue.text = Settings.Data.Mode.ToString();

            ResolutionValue.text = Settings.Data.ResolutionWidth + " x " + Settings.Data.ResolutionHeight;

            QualityValue.text = Settings.Data.Quality.ToString();
            AntialiasingValue.text = Settings.Data.Antialiasing + "x";

            // Zoom is shown as a whole percentage, so 1.05 becomes "105%".
            ScaleValue.text = (Settings.Data.Zoom * 100).ToString("0") + "%";
        }

        internal override void RefreshLanguage()
        {
            Description.text = Language.System.Video;

            ResolutionName.text = Language.System.Resolution;

            AntiAliasingName.Format(Language.System.Antialiasing);

            QualityName.text = Language.System.Quality;

            FullscreenName.text = Language.System.Fullscreen;

            ScaleName.text = Language.System.Zoom;

            VSyncName.text = Language.System.VSync;
        }

        public void ChangeMode()
        {
            // Any mode other than Mobile switches to Mobile. This panel relayouts itself first,
            // then UI.SetMode applies the mode to the whole interface, and RefreshAlways reloads
            // the values.
            if (Settings.Data.Mode == _Mode.Mobile)
            {
                Settings.Data.Mode = _Mode.Desktop;
                RefreshDesktop();
            }
            else
            {
                Settings.Data.Mode = _Mode.Mobile;
                RefreshMobile();
            }
            UI.SetMode(Settings.Data.Mode);
            ModeValue.text = Settings.Data.Mode.ToString();
            RefreshAlways();
            Settings.Save();
        }

        public void AddResolution()
        {
            // Matches on width and height only. If the current size is not in the list, the index
            // is -1: Add then picks entry 0 and Remove does nothing.
            int index = Settings.Resolutions.FindIndex(x => x.width == Settings.Data.ResolutionWidth && x.height == Settings.Data.ResolutionHeight);
            if (index < Settings.Resolutions.Count - 1)
            {
                Resolution resolution = Settings.Resolutions[index + 1];
                Settings.SetResolution(resolution.width, resolution.height, resolution.refreshRate);
                // The label reads Settings.Data after SetResolution, so it shows the size that
                // call stored.
                ResolutionValue.text = Settings.Data.ResolutionWidth + " x " + Settings.Data.ResolutionHeight;
                Settings.Save();
            }
        }

        public void RemoveResolution()
        {
            // Index 0 is the lower end of the list, so Remove stops there.
            int index = Settings.Resolutions.FindIndex(x => x.width == Settings.Data.ResolutionWidth && x.height == Settings.Data.ResolutionHeight);
            if (index > 0)
            {
                Resolution resolution = Settings.Resolutions[index - 1];
                Settings.SetResolution(resolution.width, resolution.height, resolution.refreshRate);
                ResolutionValue.text = Settings.Data.ResolutionWidth + " x " + Settings.Data.ResolutionHeight;
                Settings.Save();
            }
        }

        public void Fullscreen(Toggle t)
        {
            // The comparison turns a repeat call with an unchanged toggle into a no-op, such as
            // when RefreshAlways writes isOn and the toggle raises its change event.
            if (Settings.Data.Fullscreen != t.isOn)
            {
                Settings.Data.Fullscreen = t.isOn;

                if (Settings.Data.Fullscreen)
                {
                    Screen.SetResolution(Settings.Data.ResolutionWidth, Settings.Data.ResolutionHeight, true);
                }
                else
                {
                    // Leaving fullscreen in mobile mode uses the mobile resolution helper. In
                    // desktop mode it keeps the stored size in windowed mode.
                    switch (UI.Mode)
                    {
                        case _Mode.Mobile:
                            Settings.SetResolutionMobile();
                            break;
                        case _Mode.Desktop:
                            Screen.SetResolution(Settings.Data.ResolutionWidth, Settings.Data.ResolutionHeight, false);
                            break;
                    }
                }

                Settings.Save();
            }
        }

        public void VSync(Toggle t)
        {
            if (Settings.Data.VSync != t.isOn)
            {
                Settings.Data.VSync = t.isOn;
                Settings.SetVSync();
                Settings.Save();
            }
        }

        public void AddQuality()
        {
            // High has no case, so it stays High, but the label, the apply step and the save still
            // run.
            switch (Settings.Data.Quality)
            {
                case Settings._Quality.Low:
                    Settings.Data.Quality = Settings._Quality.Medium;
                    break;
                case Settings._Quality.Medium:
                    Settings.Data.Quality = Settings._Quality.High;
                    break;
            }
            QualityValue.text = Settings.Data.Quality.ToString();
            Settings.SetQuality();
            Settings.Save();
        }

        public void RemoveQuality()
        {
            switch (Settings.Data.Quality)
            {
                case Settings._Quality.Medium:
                    Settings.Data.Quality = Settings._Quality.Low;
                    break;
                case Settings._Quality.High:
                    Settings.Data.Quality = Settings._Quality.Medium;
                    break;
            }
            QualityValue.text = Settings.Data.Quality.ToString();
            Settings.SetQuality();
            Settings.Save();
        }

        public void AddAntialiasing()
        {
            // Antialiasing steps through 0, 2, 4 and 8 samples. At 8, or at any value outside the
            // list, it stays unchanged before being applied to QualitySettings.
            switch (Settings.Data.Antialiasing)
            {
                case 0:
                    Settings.Data.Antialiasing = 2;
                    break;
                case 2:
                    Settings.Data.Antialiasing = 4;
                    break;
                case 4:
                    Settings.Data.Antialiasing = 8;
                    break;
            }
            AntialiasingValue.text = Settings.Data.Antialiasing + "x";
            QualitySettings.antiAliasing = Settings.Data.Antialiasing;
            Settings.Save();
        }

        public void RemoveAntialising()
        {
            // The reverse of AddAntialiasing: 0 and values outside the list stay as they are.
            switch (Settings.Data.Antialiasing)
            {
                case 2:
                    Settings.Data.Antialiasing = 0;
                    break;
                case 4:
                    Settings.Data.Antialiasing = 2;
                    break;
                case 8:
                    Settings.Data.Antialiasing = 4;
                    break;
            }
            AntialiasingValue.text = Settings.Data.Antialiasing + "x";
            QualitySettings.antiAliasing = Settings.Data.Antialiasing;
            Settings.Save();
        }

        public void AddScale()
        {
            // Steps up by 5 percent and clamps at 1.2. For example, 1.2 becomes 1.25 and is set
            // back to 1.2, and float drift near the top is absorbed the same way.
            Settings.Data.Zoom += 0.05f;
            if (Settings.Data.Zoom > 1.2f)
            {
                Settings.Data.Zoom = 1.2f;
            }
            // The new zoom is applied before the label is rewritten.
            UI.Scale();
            ScaleValue.text = (Settings.Data.Zoom * 100).ToString("0") + "%";
            Settings.Save();
        }

        public void RemoveScale()
        {
            // Steps down by 5 percent and clamps at 0.8, so 0.8 stays at "80%".
            Settings.Data.Zoom -= 0.05f;
            if (Settings.Data.Zoom < 0.8f)
            {
                Settings.Data.Zoom = 0.8f;
            }
            UI.Scale();
            ScaleValue.text = (Settings.Data.Zoom * 100).ToString("0") + "%";
            Settings.Save();
        }
    }
}
