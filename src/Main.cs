/*
 * Holds the game's fixed identity data and the player's settings. Main supplies constant strings,
 * links chosen from Build.Store and Build.Status, version strings, and the pieces of file paths.
 * Settings keeps a single _Data instance that Load reads from a binary file, or creates fresh, and
 * then applies to resolution, anti-aliasing, quality, vsync and volume before writing it back.
 * Load needs Main.PersistentPath, Main.Build and Main.Mono to be set first, because it builds
 * paths from the first, stamps the build number from the second, and starts a download coroutine
 * on the third. Input bindings map each action to a key or an axis, and each binding keeps its own
 * edge state for axes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Politics
{
    /// <summary>
    /// Static holder for constants and references shared across the game. Settings reads Build,
    /// PersistentPath and Mono from here, so these must be assigned before Settings.Load runs.
    /// </summary>
    public static class Main
    {
        /// <summary>
        /// Behaviour that Settings.Load uses to start its coroutine; Load fails if this is still
        /// null.
        /// </summary>
        internal static MonoBehaviour Mono;
        internal static Engine Engine;

        public const string name = "Lawgivers";
        public const string release = "15.November.2018";

        public const string developer = "Jane Doe";
        public const string company = "Northwind Studio";
        public const string copyright = "Northwind Studio © 2019";
        public const string vat = "IT00000000000";

        public const string email = "support@northwind.example";
        public const string homepage = "www.northwind.example";

        public const string homepageUrl = "https://www.northwind.example";
        public const string twitterUrl = "https://twitter.com/example";
        public const string facebookUrl = "https://www.facebook.com/example";
        public const string discordUrl = "https://discord.gg/example";

        public const string blogUrl = "https://steamcommunity.com/games/lawsofcivilization/announcements/";
        public const string privacyFullUrl = "https://www.northwind.example/lawgivers/privacy/full.html";
        public const string privacyLiteUrl = "https://www.northwind.example/lawgivers/privacy/lite.html";
        /// <summary>
        /// A test build returns the test changelog whatever the store. Otherwise the two Android
        /// stores share one file, the App Store has its own, and every other store falls through to
        /// the default file.
        /// </summary>
        public static string changelogUrl
        {
            get
            {
                if (Build.Status == _Status.Test) return "https://www.northwind.example/lawgivers/Test.txt";
                switch (Build.Store)
                {
                    case _Store.Amazon:
                    case _Store.PlayStore:
                        return "https://www.northwind.example/lawgivers/android/Changelog.txt";
                    case _Store.AppStore:
                        return "https://www.northwind.example/lawgivers/ios/Changelog.txt";
                    default:
                        return "https://www.northwind.example/lawgivers/Changelog.txt";
                }
            }
        }

        public static string Version { get { return Application.version; } }
        /// <summary>
        /// Joins the player-facing application version and the build number with a dot.
        /// </summary>
        public static string FullVersion { get { return Application.version + "." + Build.Version; } }
        /// <summary>
        /// A fixed folder under the user's Documents folder. The trailing slash lets callers append
        /// a file name directly.
        /// </summary>
        public static string ProjectPath { get { return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/" + ("Po" + "lit" + "ics") + "/"; } }
        public static string AssetPath { get { return Application.streamingAssetsPath; } }

        /// <summary>
        /// These start with a slash so they can be appended to a root that has no trailing slash,
        /// as PathTemp does with PersistentPath.
        /// </summary>
        public const string saveDirectory = "/Saves/";
        public const string tempDirectory = "/Temp/";
        public const string languageDirectory = "/Languages/";

        public const string gameExtension = ".locgame";
        public const string settingsExtension = ".locsettings";
        public const string statisticsExtension = ".locstatistics";
        public const string partiesExtension = ".locparty";
        public const string modsExtension = ".locmod";
        public const string versionExtension = ".locv";

        /// <summary>
        /// Supplies the store and status used by changelogUrl, OpenFull and OpenLite, and the build
        /// number that Save stamps into the settings file.
        /// </summary>
        public static Build Build;
        /// <summary>
        /// Root folder for the settings file; Settings.Path and PathTemp are built from it.
        /// </summary>
        public static string PersistentPath;

        internal static string previousScene = "";
        internal static bool analytics = true;
        internal static bool rate = true;

        /// <summary>
        /// Load replaces any stored settings whose Version is lower than this with defaults, so
        /// raising it resets every player's settings on their next launch.
        /// </summary>
        public const int settingsVersion = 14;
        public const int statisticsVersion = 3;
        public const int contentVersion = 7;
        public const int savegameVersion = 7;
        public const int gameVersion = 20;

        /// <summary>
        /// Opens the store page for the store this build targets. Simulator, and any store value
        /// not listed here, open nothing.
        /// </summary>
        public static void OpenFull()
        {
            switch (Build.Store)
            {
                case _Store.Amazon:
                    Application.OpenURL("amzn://apps/android?p=com.janedoe.lawsofcivilization");
                    break;
                case _Store.Steam:
                    Application.OpenURL("https://store.steampowered.com/app/STEAM_APP_ID/Lawgivers/");
                    break;
                case _Store.PlayStore:
                case _Store.Generic:
                    Application.OpenURL("market://details?id=com.JaneDoe.LawsofCivilization");
                    break;
                case _Store.AppStore:
                    Application.OpenURL("itms-apps://itunes.apple.com/app/idAPP_STORE_ID_FULL?mt=8");
                    break;
                case _Store.Simulator:
                    break;
            }
        }

        /// <summary>
        /// Same store switch as OpenFull. The Amazon and Steam targets are identical to OpenFull;
        /// only the Play Store/Generic and App Store targets differ.
        /// </summary>
        public static void OpenLite()
        {
            switch (Build.Store)
            {
                case _Store.Amazon:
                    Application.OpenURL("amzn://apps/android?p=com.janedoe.lawsofcivilization");
                    break;
                case _Store.Steam:
                    Application.OpenURL("https://store.steampowered.com/app/STEAM_APP_ID/Lawgivers/");
                    break;
                case _Store.PlayStore:
                case _Store.Generic:
                    Application.OpenURL("market://details?id=com.Northwind.LawsofCivilization");
                    break;
                case _Store.AppStore:
                    Application.OpenURL("itms-apps://itunes.apple.com/app/idAPP_STORE_ID_LITE?mt=8");
                    break;
                case _Store.Simulator:
                    break;
            }
        }
    }

    public static class Settings
    {
        /// <summary>
        /// Serialized whole with BinaryFormatter, so field names and types make up the file format.
        /// Save stamps Version and Build, and Load checks them.
        /// </summary>
        [Serializable]
        public class _Data
        {
            public int Version;
            public int Build;

            public bool Help;
            public bool Sound;
            public bool Music;
            public bool Vibration;
            public bool AutoSave;
            public bool Content;
            public _Mode Mode;
            public int Language;
            public bool Debug;
            public Instance._Data Standard;
            public Instance._Data Advanced;

            public bool Tutorial;

            public int Rate;

            public List<int> Messages;
            public List<int> Hints;

            public string[] Links;
            public List<int> Ads;

            public List<string> Genuine;

            public int Controls; // 0 = Keyboard, 1 = Joypad
            public _ControlsData Keyboard;
            public _ControlsData Joypad;

            public int Volume;
            public int VolumeSound;
            public int VolumeMusic;

            public int ResolutionWidth;
            public int ResolutionHeight;
            public int ResolutionRefresh;

            public bool VSync;
            public bool Achievements;

            public bool Fullscreen;
            public float Zoom;
            public int Antialiasing;

            public _Quality Quality;

            public bool Ad1;
            public bool Ad2;

            /// <summary>
            /// Defaults used on a first run and after any reset in Load. Resolution comes from the
            /// screen size at the moment of construction. Fields not set here keep their type
            /// defaults, so Music, Content, Debug, Tutorial, Ad1 and Ad2 start false, while
            /// Language, VolumeSound and VolumeMusic start at 0.
            /// </summary>
            public _Data()
            {
                Help = true;
                Sound = true;
                Vibration = true;
                AutoSave = true;
                Volume = 10;
                Quality = _Quality.High;
                Zoom = 1f;
                Mode = _Mode.Desktop;
                Antialiasing = 4;
                ResolutionWidth = Screen.width;
                ResolutionHeight = Screen.height;
                ResolutionRefresh = 60;
                Fullscreen = true;
                VSync = false;
                Rate = 500;
                Links = new string[] { Main.discordUrl };
                Keyboard = new _ControlsData(_Input.Keyboard);
                Joypad = new _ControlsData(_Input.Gamepad);
                Standard = new Instance._Data(Instance._Mode.Standard);
                Advanced = new Instance._Data(Instance._Mode.Advanced);
                Messages = new List<int>();
                Hints = new List<int>();
                // The first entry is seeded from Engine.currentDay at construction time and the
                // second with zero.
                Ads = new List<int>() { Politics.Engine.currentDay, 0 };
                Genuine = new List<string>();
                Controls = 0;
                Achievements = true;
            }
        }

        /// <summary>
        /// One binding per game action. Settings keeps two of these, one for keyboard and one for
        /// joypad, and Controls picks between them.
        /// </summary>
        [Serializable]
        public class _ControlsData
        {
            public _InputData Forward;
            public _InputData Backward;
            public _InputData Scroll;

            public _InputData World;
            public _InputData Nation;
            public _InputData Party;
            public _InputData Calendar;

            public _InputData Choice1;
            public _InputData Choice2;
            public _InputData Choice3;

            public _InputData Alert;
            public _InputData Close;
            public _InputData Turn;
            public _InputData Pause;

            /// <summary>
            /// Builds a new list on every read, so adding to or removing from it leaves the
            /// bindings unchanged. The items are the binding objects themselves, though, so editing
            /// an item edits the binding.
            /// </summary>
            public List<_InputData> Data
            {
                get
                {
                    List<_InputData> data = new List<_InputData>();
                    data.Add(Forward);
                    data.Add(Backward);
                    data.Add(Scroll);
                    data.Add(World);
                    data.Add(Nation);
                    data.Add(Party);
                    data.Add(Calendar);
                    data.Add(Choice1);
                    data.Add(Choice2);
                    data.Add(Choice3);
                    data.Add(Alert);
                    data.Add(Close);
                    data.Add(Turn);
                    data.Add(Pause);

                    return data;
                }
            }
            /// <summary>
            /// The gamepad layout still binds Choice1–3 and Alert to keyboard keys and Backward to
            /// the right mouse button.
            /// </summary>
            public _ControlsData(_Input input)
            {
                switch (input)
                {
                    case _Input.Keyboard:
                        World = new _InputData(KeyCode.W);
                        Nation = new _InputData(KeyCode.N);
                        Party = new _InputData(KeyCode.P);
                        Calendar = new _InputData(KeyCode.C);
                        Choice1 = new _InputData(KeyCode.Alpha1);
                        Choice2 = new _InputData(KeyCode.Alpha2);
                        Choice3 = new _InputData(KeyCode.Alpha3);
                        Alert = new _InputData(KeyCode.LeftAlt);
                        Close = new _InputData(KeyCode.Space);
                        Turn = new _InputData(KeyCode.Return);
                        Pause = new _InputData(KeyCode.Escape);
                        Forward = new _InputData(KeyCode.Mouse0);
                        Backward = new _InputData(KeyCode.Mouse1);
                        // With AxisDirection.All, scrolling either way triggers the binding.
                        Scroll = new _InputData("Mouse Scroll", _InputData.AxisDirection.All);
                        break;
                    case _Input.Gamepad:
                        World = new _InputData(KeyCode.JoystickButton5);
                        Nation = new _InputData(KeyCode.JoystickButton3);
                        Party = new _InputData(KeyCode.JoystickButton6);
                        Calendar = new _InputData(KeyCode.JoystickButton4);
                        Choice1 = new _InputData(KeyCode.Alpha1);
                        Choice2 = new _InputData(KeyCode.Alpha2);
                        Choice3 = new _InputData(KeyCode.Alpha3);
                        Alert = new _InputData(KeyCode.LeftAlt);
                        Close = new _InputData(KeyCode.JoystickButton2);
                        Turn = new _InputData(KeyCode.JoystickButton1);
                        Pause = new _InputData(KeyCode.JoystickButton7);
                        Forward = new _InputData(KeyCode.JoystickButton0);
                        Backward = new _InputData(KeyCode.Mouse1);
                        Scroll = new _InputData("Gamepad 5", _InputData.AxisDirection.All);
                        break;
                }
            }
        }

        /// <summary>
        /// A binding is either a key or an axis. The key wins whenever it is not KeyCode.None, so
        /// an axis binding depends on key staying at its default, None.
        /// </summary>
        [Serializable]
        public class _InputData
        {
            public KeyCode key;
            public enum AxisDirection { All, Positive, Negative }
            public AxisDirection axisDir;
            /// <summary>
            /// The edge flags are not serialized, so they start false after every load and never
            /// carry stale state from a saved session.
            /// </summary>
            [NonSerialized]
            private bool axisDown;
            [NonSerialized]
            private bool axisUp;
            public string axis = "";
            public _InputData(KeyCode key)
            {
                this.key = key;
            }
            public _InputData(string axis, AxisDirection axisDir)
            {
                this.axis = axis;
                this.axisDir = axisDir;
            }

            /// <summary>
            /// Returns the key name, or the axis name with its direction; for example, axis
            /// "Gamepad 5" with Positive gives "Gamepad 5+".
            /// </summary>
            public string GetName
            {
                get
                {
                    if (key != KeyCode.None) return key.ToString();
                    switch (axisDir)
                    {
                        case AxisDirection.Positive:
                            return axis + "+";
                        case AxisDirection.Negative:
                            return axis + "-";
                        default:
                            return axis;
                    }
                }
            }
            /// <summary>
            /// Level check that is true on every frame the input is held. An axis only counts past
            /// detectionThreshold (0.95), so partial tilts are ignored.
            /// </summary>
            public bool Active()
            {
                if (key != KeyCode.None) return Input.GetKey(key);
                switch (axisDir)
                {
                    case AxisDirection.All:
                        if (Mathf.Abs(Input.GetAxis(axis)) > detectionThreshold) return true;
                        break;
                    case AxisDirection.Positive:
                        if (Input.GetAxis(axis) > detectionThreshold) return true;
                        break;
                    case AxisDirection.Negative:
                        if (Input.GetAxis(axis) < -detectionThreshold) return true;
                        break;
                }
                return false;
            }
            /// <summary>
            /// Emulates a key-down edge for an axis. It returns true once, on the first call after
            /// the axis crosses the threshold, and then false until a call sees it back inside the
            /// threshold, which clears axisDown. The state only changes when this is called, so it
            /// must be polled every frame. For example, readings of 0.2, 0.97, 0.99, 0.3 and 0.96
            /// return false, true, false, false, true.
            /// </summary>
            public bool Down()
            {
                if (key != KeyCode.None) return Input.GetKeyDown(key);
                switch (axisDir)
                {
                    case AxisDirection.All:
                        if (Mathf.Abs(Input.GetAxis(axis)) > detectionThreshold)
                        {
                            if (!axisDown)
                            {
                                axisDown = true;
                                return true;
                            }
                        }
                        else axisDown = false;
                        break;
                    case AxisDirection.Positive:
                        if (Input.GetAxis(axis) > detectionThreshold)
                        {
                            if (!axisDown)
                            {
                                axisDown = true;
                                return true;
                            }
                        }
                        else axisDown = false;
                        break;
                    case AxisDirection.Negative:
                        if (Input.GetAxis(axis) < -detectionThreshold)
                        {
                            Log.A();
                            if (!axisDown)
                            {
                                axisDown = true;
                                return true;
                            }
                        }
                        else axisDown = false;
                        break;
                }
                return false;
            }
            /// <summary>
            /// Emulates a key-up edge. axisUp is set while the axis is beyond the threshold, and
            /// the first call that sees it back inside returns true and clears the flag. For
            /// example, readings of 0.97, 0.98 and 0.1 return false, false, true. It shares no
            /// state with Down, so both can be polled in the same frame.
            /// </summary>
            public bool Up()
            {
                if (key != KeyCode.None) return Input.GetKeyUp(key);
                switch (axisDir)
                {
                    case AxisDirection.All:
                        if (Mathf.Abs(Input.GetAxis(axis)) > detectionThreshold) axisUp = true;
                        else if (axisUp)
                        {
                            axisUp = false;
                            return true;
                        }
                        break;
                    case AxisDirection.Positive:
                        if (Input.GetAxis(axis) > detectionThreshold) axisUp = true;
                        else if (axisUp)
                        {
                            axisUp = false;
                            return true;
                        }
                        break;
                    case AxisDirection.Negative:
                        if (Input.GetAxis(axis) < -detectionThreshold) axisUp = true;
                        else if (axisUp)
                        {
                            axisUp = false;
                            return true;
                        }
                        break;
                }
                return false;
            }
        }

        public enum _Quality { Low, Medium, High }

        public enum _Input { Keyboard, Gamepad }

        /// <summary>
        /// The single live settings object. It is null until Load runs, and Controls, Initialize
        /// and Save all dereference it.
        /// </summary>
        internal static _Data Data;

        /// <summary>
        /// Any Controls value other than 0 or 1 falls back to the keyboard bindings.
        /// </summary>
        internal static _ControlsData Controls
        {
            get
            {
                switch (Data.Controls)
                {
                    case 0:
                        return Data.Keyboard;
                    case 1:
                        return Data.Joypad;
                }
                return Data.Keyboard;
            }
        }

        /// <summary>
        /// Drops modes narrower than 1024 and keeps one entry per width and height, ignoring
        /// refresh rate. The first occurrence wins, so for 1920x1080 at 60 then at 144, only the 60
        /// Hz entry is listed.
        /// </summary>
        internal static List<Resolution> Resolutions
        {
            get
            {
                List<Resolution> results = new List<Resolution>();
                foreach (Resolution r in Screen.resolutions)
                {
                    if (r.width >= 1024 && results.Count(x => x.width == r.width && x.height == r.height) == 0) results.Add(r);
                }
                return results;
            }
        }

        /// <summary>
        /// Shared by the bindings and by GamepadPressed and KeyboardPressed, so an axis counts only
        /// when it is pushed almost to its end.
        /// </summary>
        internal const float detectionThreshold = 0.95f;
        /// <summary>
        /// These lists are used only by KeyboardPressed and GamepadPressed to tell which device the
        /// player last touched; they are separate from the rebindable controls.
        /// </summary>
        internal static string[] KeyboardAxis = new string[] { "Mouse X", "Mouse Y", "Mouse Scroll" };
        internal static KeyCode[] KeyboardKeys = new KeyCode[] { KeyCode.Space, KeyCode.Return, KeyCode.Escape, KeyCode.Mouse0, KeyCode.Mouse1 };
        internal static string[] GamepadAxis = new string[] { "Gamepad X", "Gamepad Y", "Gamepad 3", "Gamepad 4", "Gamepad 5" };
        internal static KeyCode[] GamepadKeys = new KeyCode[] { KeyCode.Joystick1Button0, KeyCode.Joystick1Button1, KeyCode.Joystick1Button2, KeyCode.Joystick1Button3, KeyCode.Joystick1Button4 };

        /// <summary>
        /// A file without a usable zoom deserializes Zoom as 0, which is corrected to 1 here. The
        /// failed genuine check only logs and lets the game continue. The stored settings are then
        /// applied, and Save writes any correction back to disk.
        /// </summary>
        internal static void Initialize()
        {
            if (Data.Zoom == 0f) Data.Zoom = 1f;
            QualitySettings.particleRaycastBudget = 0;
            QualitySettings.maxQueuedFrames = 2;
            Application.runInBackground = false;
            if (Application.genuineCheckAvailable && !Application.genuine)
            {
                Log.ERROR(31, "Application isn't genuine");
            }
            SetResolution(Data.ResolutionWidth, Data.ResolutionHeight, Data.ResolutionRefresh);
            SetAntialiasing();
            SetQuality();
            SetVSync();
            SetVolume();
            Save();
        }

        /// <summary>
        /// Sets the height to 70% of the screen and keeps a 720:1280 portrait ratio. A
        /// 1920-pixel-high screen gives a height of 1344 and a width of 720 × 1344 / 1280 = 756.
        /// Refresh 0 is passed and stored.
        /// </summary>
        internal static void SetResolutionMobile()
        {
            float targetHeight = Screen.currentResolution.height * 0.7f;
            SetResolution((int)(720f * targetHeight / 1280f), (int)targetHeight, 0);
        }
        /// <summary>
        /// Records the values in Data before applying them, so the next Save persists them. The
        /// fullscreen flag is read from Data, so set Data.Fullscreen before calling.
        /// </summary>
        internal static void SetResolution(int width, int height, int refreshRate)
        {
            Data.ResolutionWidth = width;
            Data.ResolutionHeight = height;
            Data.ResolutionRefresh = refreshRate;
            Screen.SetResolution(width, height, Data.Fullscreen, refreshRate);
        }

        /// <summary>
        /// Low renders textures at half size (masterTextureLimit 1) without anisotropic filtering.
        /// Medium uses full size with per-texture anisotropic filtering, and High forces it on for
        /// all textures.
        /// </summary>
        internal static void SetQuality()
        {
            switch (Data.Quality)
            {
                case _Quality.Low:
                    QualitySettings.masterTextureLimit = 1;
                    QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
                    break;
                case _Quality.Medium:
                    QualitySettings.masterTextureLimit = 0;
                    QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
                    break;
                case _Quality.High:
                    QualitySettings.masterTextureLimit = 0;
                    QualitySettings.anisotropicFiltering = AnisotropicFiltering.ForceEnable;
                    break;
            }
        }

        internal static void SetAntialiasing()
        {
            QualitySettings.antiAliasing = Data.Antialiasing;
        }

        /// <summary>
        /// With vsync on, the game waits one vblank per frame and targets 60 fps. With vsync off,
        /// vSyncCount and targetFrameRate are both set to 0.
        /// </summary>
        internal static void SetVSync()
        {
            if (Data.VSync)
            {
                QualitySettings.vSyncCount = 1;
                Application.targetFrameRate = 60;
            }
            else
            {
                QualitySettings.vSyncCount = 0;
                Application.targetFrameRate = 0;
            }
        }

        /// <summary>
        /// Maps the 0–10 setting to the listener's 0–1 range, so the default of 10 gives full
        /// volume and 5 gives 0.5.
        /// </summary>
        internal static void SetVolume()
        {
            AudioListener.volume = Data.Volume / 10f;
        }

        /// <summary>
        /// The settings file sits directly in PersistentPath; PathTemp is the staging copy in the
        /// Temp folder.
        /// </summary>
        internal static string Path { get { return Main.PersistentPath + "/settings" + Main.settingsExtension; } }
        internal static string PathTemp { get { return Main.PersistentPath + Main.tempDirectory + "/settings" + Main.settingsExtension; } }

        /// <summary>
        /// Set while a background write is running. A Save called during that time returns at once,
        /// so changes made then are only written by a later Save.
        /// </summary>
        static bool RSave = false;
        internal static void Save()
        {
            if (RSave) return;
            RSave = true;
            Data.Version = Main.settingsVersion;
            Data.Build = Main.Build.Version;
            // The file work runs through _Thread.Run, apart from the caller, and serializes the
            // shared Data object as it is at that moment.
            _Thread.Run(delegate ()
            {
                try
                {
                // written only becomes true if Serialize finishes. If it throws, the copy is
                // skipped, the existing settings file is left untouched, and finally still clears
                // RSave.
                bool written = false;
                using (var fs = System.IO.File.Open(PathTemp, System.IO.FileMode.Create))
                {
                    (new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter()).Serialize(fs, Data);
                    written = true;
                }
                if (written)
                {
                    // Both files are reset to Normal attributes first, because File.Copy with
                    // overwrite fails on a read-only destination.
                    System.IO.File.SetAttributes(PathTemp, System.IO.FileAttributes.Normal);
                    if (System.IO.File.Exists(Path))
                    {
                        System.IO.File.SetAttributes(Path, System.IO.FileAttributes.Normal);
                    }
                    System.IO.File.Copy(PathTemp, Path, true);
                }
                }
                finally
                {
                RSave = false;
                }
            });
        }

        /// <summary>
        /// A missing file, a stale Version or any exception during reading all fall back to
        /// defaults. Whichever path runs, Initialize then applies and saves the settings, and the
        /// list download starts.
        /// </summary>
        internal static void Load()
        {
            if (System.IO.File.Exists(Path))
            {
                using (var fs = System.IO.File.Open(Path, System.IO.FileMode.Open))
                {
                try
                {
                    // Deserializes through the binder defined in Statistics; a type it rejects
                    // throws into the catch below and resets the settings.
                    Data = (_Data)(new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter { Binder = new Statistics.AllowedTypesBinder() }).Deserialize(fs);

                    // These build-number patches run before the version check, so if the file's
                    // Version is also stale, the patched object is replaced with defaults anyway.
                    if (Data.Build < 5060) Data.Achievements = true;
                    if (Data.Build < 5064) Data.Controls = 0;

                    // For example, a file with Version 13 is reset when settingsVersion is 14,
                    // while a file with a higher Version than settingsVersion is kept.
                    if (Main.settingsVersion > Data.Version)
                    {
                        Log.WARNING("SETTINGS MANUAL RESET");
                        Data = new _Data();
                    }
                }
                catch (Exception e)
                {
                    Log.WARNING("SETTINGS EXCEPTION RESET | " + e);
                    Data = new _Data();
                }
                }
            }
            else
            {
                Data = new _Data();
            }
            Initialize();
            Main.Mono.StartCoroutine(Blacklist());
        }

        /// <summary>
        /// Removes only the main settings file; the temp copy and the in-memory Data stay as they
        /// are.
        /// </summary>
        public static void Delete()
        {
            if (System.IO.File.Exists(Path))
            {
                System.IO.File.Delete(Path);
            }
        }

        /// <summary>
        /// Downloads a line list. Each line with more than two characters is split into a leading
        /// command character and the remaining text. '+' adds the text to Data.Genuine unless it is
        /// already present, '-' removes every copy of it, and other prefixes are ignored. An empty
        /// body skips the Save.
        /// </summary>
        static IEnumerator Blacklist()
        {
            string url = "https://www.northwind.example/lawgivers/Blacklist.txt";
            UnityWebRequest request = UnityWebRequest.Get(url);
            yield return request.SendWebRequest();
            if (request.downloadHandler.text != "")
            {
                foreach (var row in request.downloadHandler.text.Split('\n'))
                {
                    if (row.Length > 2)
                    {
                        string store = row.Remove(0, 1);
                        switch (row[0])
                        {
                            case '+':
                                if (Data.Genuine.Any(x => x == store)) break;
                                Data.Genuine.Add(store);
                                break;
                            case '-':
                                if (Data.Genuine.Any(x => x == store)) Data.Genuine.RemoveAll(x => (x == store));
                                break;
                        }
                    }
                }
                Save();
            }
        }

        /// <summary>
        /// True if any listed gamepad button went down this frame, or any listed axis is past the
        /// threshold in either direction. Raw axis values are used, so smoothing adds no delay.
        /// </summary>
        public static bool GamepadPressed()
        {
            for (int i = 0; i < GamepadKeys.Length; i++)
            {
                if (Input.GetKeyDown(GamepadKeys[i])) return true;
            }
            for (int i = 0; i < GamepadAxis.Length; i++)
            {
                if (Input.GetAxisRaw(GamepadAxis[i]) > detectionThreshold || Input.GetAxisRaw(GamepadAxis[i]) < -detectionThreshold) return true;
            }
            return false;
        }

        /// <summary>
        /// The keyboard and mouse counterpart of GamepadPressed, checking the fixed keys and the
        /// mouse movement and scroll axes.
        /// </summary>
        public static bool KeyboardPressed()
        {
            for (int i = 0; i < KeyboardKeys.Length; i++)
            {
                if (Input.GetKeyDown(KeyboardKeys[i])) return true;
            }
            for (int i = 0; i < KeyboardAxis.Length; i++)
            {
                if (Input.GetAxisRaw(KeyboardAxis[i]) > detectionThreshold || Input.GetAxisRaw(KeyboardAxis[i]) < -detectionThreshold) return true;
            }
            return false;
        }
    }
}
