/*
 * Bootstraps and serves the game scene as a MonoBehaviour that registers itself in Main during
 * Awake, loads settings, saves, statistics, parties and language, then sets up ads, UI and the
 * screen safe area. Start configures the user reporting client and enables the EventSystem after a
 * short wait. The class also starts and loads games with timing, drives spinning icons tracked in
 * SavedTransforms, and switches between keyboard and gamepad input. Feedback goes out as a mail
 * link, by SMTP, or as a user report. The static fields reportSending, SentText and SentFile are
 * shared between the send paths and Update, which pumps the reporting updater while a report is in
 * flight.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Linq;
using System.Reflection;


using Unity.Cloud.UserReporting.Plugin;
using Random = UnityEngine.Random;
using Unity.Cloud.UserReporting.Client;
using UnityEngine.Advertisements;
using Unity.Cloud.UserReporting;

namespace Politics
{
    public class Engine : MonoBehaviour
    {

        /// <summary>
        /// Local time is preferred; if reading DateTime.Now throws, the getter falls back to UTC
        /// time.
        /// </summary>
        internal static DateTime currentTime
        {
            get
            {
                try
                {
                    return DateTime.Now;
                }
                catch
                {
                }

                return DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Day of month parsed from the two-digit "dd" text of currentTime, so "07" gives 7; the
        /// range is 1 to 31.
        /// </summary>
        internal static int currentDay
        {
            get
            {
                return int.Parse(currentTime.ToString("dd"));
            }
        }
        /// <summary>
        /// Four-digit year parsed from the "yyyy" text of currentTime.
        /// </summary>
        internal static int currentYear
        {
            get
            {
                return int.Parse(currentTime.ToString("yyyy"));
            }
        }
        /// <summary>
        /// Elapsed time between Log.Start and Log.Stop around the world setup in NewGame or
        /// LoadGame.
        /// </summary>
        internal static TimeSpan BenchmarkTurn;
        /// <summary>
        /// Samples read by the derived properties below; the list is replaced with an empty one on
        /// every Awake, and an empty list makes BenchmarkAverage a float 0/0, which is NaN.
        /// </summary>
        internal static List<float> Benchmark;
        internal static float BenchmarkAverage { get { return Benchmark.Sum() / Benchmark.Count; } }
        /// <summary>
        /// Mean of the five largest samples, always divided by 5 even with fewer samples, so
        /// samples 9, 6 and 3 give 18 / 5 = 3.6.
        /// </summary>
        internal static float BenchmarkMax { get { return Benchmark.OrderByDescending(x => x).Take(5).Sum(x => x) / 5; } }
        /// <summary>
        /// Mean of the five smallest samples, with the same fixed divisor of 5 as BenchmarkMax.
        /// </summary>
        internal static float BenchmarkMin { get { return Benchmark.OrderBy(x => x).Take(5).Sum(x => x) / 5; } }
        internal static float BenchmarkMedian { get { return Benchmark.Median(); } }
        /// <summary>
        /// Blends median and mean, then subtracts twice the blend from 1000 and rounds with
        /// _Math.RoundUp; a median of 20 and a mean of 30 give a blend of 25 and a score of 950.
        /// </summary>
        internal static int BenchmarkScore { get { var blend = (BenchmarkMedian + BenchmarkAverage) / 2; return _Math.RoundUp(1000 - blend * 2); } }

        public Build Build;
        public TextAsset Changelog;
        public TextAsset PrivacyFull;
        public TextAsset PrivacyLite;
        public Texture2D Cursor;
        public Texture2D CursorClick;
        /// <summary>
        /// Software cursor shown only in gamepad mode by SetInput.
        /// </summary>
        public RectTransform CursorTransform;
        public Transform CountryDirectory;
        public Lib Lib;
        Vector2 saveMousePosition;
        public Canvas Canvas;
        public UnityEngine.EventSystems.EventSystem EventSystem;
        public UnityEngine.EventSystems.StandaloneInputModule Standalone;
        public GamepadInputModule Gamepad;
        public GraphicRaycaster GraphicRaycaster;

        /// <summary>
        /// Created and initialized on every Awake.
        /// </summary>
        internal _Ads Ads;

        /// <summary>
        /// Main.Mono and Main.Engine are set first so the loaders and UI setup called later in this
        /// method can reach this instance.
        /// </summary>
        private void Awake()
        {
            Main.Mono = this;
            Main.Engine = this;

            Resources.UnloadUnusedAssets();

            // Benchmark samples start empty in each scene.
            Benchmark = new List<float>();

            Lib.Load();

            // An empty previousScene marks the first scene of the session: only then are the
            // random source, build, persistent path, version, settings and saved instance set up;
            // on later scenes only the news search is refreshed.
            if (Main.previousScene == "")
            {
                _Random.Value = new System.Random();
                Main.Build = Build;
                Main.PersistentPath = Application.persistentDataPath;

                Version.Load();
                Settings.Load();
                Instance.Load();
            }
            else
            {
                Politics.Lib.UI.News.SearchRefresh();
            }

            // Statistics, parties and language are loaded in every scene, after the first-scene
            // settings so they can read them.
            Statistics.Load();
            Parties.Load();
            Language.Load();

            Ads = new _Ads();
            Ads.Initialize();

            // UI setup runs after all loaders above so it can use their data.
            UI.Initialize(this);

            // Safe-area anchors are applied once here; SetSafeArea is internal so it can be called
            // again.
            SetSafeArea();
        }

        /// <summary>
        /// Panels whose anchors SetSafeArea fits to the device's safe area.
        /// </summary>
        public RectTransform[] SafeAreas;

        /// <summary>
        /// Enables the EventSystem only after the _Routine.Wait01 yield.
        /// </summary>
        IEnumerator LateAwake()
        {
            yield return _Routine.Wait01;
            EventSystem.enabled = true;
        }

        void Start()
        {
            // The reporting client is configured before the delayed EventSystem enable starts.
            InitalizeReports();
            StartCoroutine(LateAwake());
        }

        /// <summary>
        /// Turns the pixel safe area into normalized anchors: on a 1000x2000 screen with a safe
        /// area at (0,100) sized 1000x1800, anchorMin is (0, 0.05) and anchorMax is (1, 0.95).
        /// </summary>
        internal void SetSafeArea()
        {
            var safeArea = UnityEngine.Screen.safeArea;
            var pos = safeArea.position;
            var area = safeArea.position + safeArea.size;
            pos.x /= Screen.width;
            pos.y /= Screen.height;

            area.x /= Screen.width;
            area.y /= Screen.height;

            foreach (var areaTransform in SafeAreas)
            {
                areaTransform.anchorMin = pos;
                areaTransform.anchorMax = area;
            }
        }




        internal static void Vibrate()
        {
        }



        /// <summary>
        /// Works on a serialization deep clone so Initialize never changes the template data passed
        /// in; the setup time lands in BenchmarkTurn.
        /// </summary>
        internal void NewGame(Instance._Data data)
        {
            Log.Start();
            Instance.Data = data.DeepCloneSerialization();
            Instance.Data.Initialize();
            BenchmarkTurn = Log.Stop();

            // In desktop mode the desktop panel is hidden and the overlay is moved to sibling
            // index 1 so it draws in that order among its siblings.
            if (UI.Mode == _Mode.Desktop)
            {
                Politics.Lib.UI.Desktop.gameObject.SetActive(false);
                Politics.Lib.UI.Overlay.Transform.SetSiblingIndex(1);
            }
        }

        /// <summary>
        /// Unlike NewGame, the passed data is used as is, without cloning, before the world is
        /// rebuilt from it.
        /// </summary>
        internal void LoadGame(Instance._Data data)
        {
            Log.Start();
            Instance.Data = data;
            Instance.World.Load();

            BenchmarkTurn = Log.Stop();

            if (UI.Mode == _Mode.Desktop)
            {
                Politics.Lib.UI.Desktop.gameObject.SetActive(false);
                Politics.Lib.UI.Overlay.Transform.SetSiblingIndex(1);
            }
        }

        /// <summary>
        /// A duration of 0 keeps the icon spinning until StopAnimation is called for the same
        /// transform.
        /// </summary>
        internal void StartAnimation(RectTransform rt, _Animation animation)
        {
            StartAnimation(rt, animation, 0);
        }

        /// <summary>
        /// Records a Data handle in SavedTransforms so StopAnimation can later find and end this
        /// coroutine.
        /// </summary>
        internal void StartAnimation(RectTransform rt, _Animation animation, int totalDuration)
        {
            var data = new Data();
            data.Run = true;
            data.rt = rt;

            StartCoroutine(AnimationRotate(data, totalDuration));
            SavedTransforms.Add(data);
        }

        /// <summary>
        /// Spins the transform 500 degrees per second about the z axis until Run is cleared or the
        /// time runs out, then resets its rotation to identity. With totalDuration 0 the duration
        /// never grows, so only Run ends the loop; with 2, the loop ends once more than about 2
        /// seconds have passed.
        /// </summary>
        static IEnumerator AnimationRotate(Data data, int totalDuration)
        {
            float duration = 0;
            while (data.Run == true && duration <= totalDuration)
            {
                data.rt.Rotate(new Vector3(0, 0, -Time.deltaTime * 500));
                if (totalDuration > 0)
                    duration += Time.deltaTime;
                yield return null;
            }

            data.rt.rotation = Quaternion.identity;
        }

        /// <summary>
        /// Clears Run on every handle for this transform, and each coroutine ends on its next
        /// frame; the handles are then removed from the list.
        /// </summary>
        internal void StopAnimation(RectTransform rt)
        {
            if (SavedTransforms.Any(x => x.rt == rt))
            {
                foreach (var data in SavedTransforms.FindAll(x => x.rt == rt))
                    data.Run = false;
                SavedTransforms.RemoveAll(x => x.rt == rt);
            }
        }

        /// <summary>
        /// Stores the choice in Settings.Data.Controls as its integer value. Keyboard mode shows
        /// the system cursor and activates the standalone module. Gamepad mode hides the system
        /// cursor, activates the gamepad module and places the software cursor at the current mouse
        /// position. Any other value changes nothing beyond the log line.
        /// </summary>
        public void SetInput(Settings._Input input)
        {
            Log.ENGINE("Input: " + input);
            switch (input)
            {
                case Settings._Input.Keyboard:
                    Settings.Data.Controls = (int)Settings._Input.Keyboard;
                    UnityEngine.Cursor.visible = true;
                    UnityEngine.Cursor.lockState = CursorLockMode.None;
                    Standalone.enabled = true;
                    Standalone.forceModuleActive = true;
                    Gamepad.enabled = false;
                    Gamepad.forceModuleActive = false;

                    CursorTransform.gameObject.SetActive(false);
                    break;
                case Settings._Input.Gamepad:
                    Settings.Data.Controls = (int)Settings._Input.Gamepad;
                    UnityEngine.Cursor.visible = false;
                    UnityEngine.Cursor.lockState = CursorLockMode.None;
                    Standalone.enabled = false;
                    Standalone.forceModuleActive = false;
                    Gamepad.enabled = true;
                    Gamepad.forceModuleActive = true;


                    CursorTransform.gameObject.SetActive(true);
                    CursorTransform.position = Input.mousePosition;
                    break;
            }
        }


        /// <summary>
        /// Looks up the async reporting platform type by reflection in the running assembly and
        /// configures the client with it when it exists and implements IUserReportingPlatform;
        /// otherwise the default configuration is used. It then sends a ping with empty callbacks,
        /// turns off self reporting and analytics events, and creates the updater that Update
        /// pumps.
        /// </summary>
        public void InitalizeReports()
        {
            bool latest = false;
            Type type = Assembly.GetExecutingAssembly().GetType("Unity.Cloud.UserReporting.Plugin.Version2018_3.AsyncUnityUserReportingPlatform");
            if (type != null)
            {
                var platform = Activator.CreateInstance(type) as IUserReportingPlatform;
                if(platform!=null)
                {
                    UnityUserReporting.Configure(platform, new UserReportingClientConfiguration());
                    latest = true;
                }
            }

            if (!latest)
            {
                UnityUserReporting.Configure(new UserReportingClientConfiguration());
            }

            // The ping endpoint is built from the configured client's project identifier.
            string url = string.Format("https://userreporting.cloud.unity3d.com/api/userreporting/projects/{0}/ping", UnityUserReporting.CurrentClient.ProjectIdentifier);

            UnityUserReporting.CurrentClient.Platform.Post(url, "application/json", System.Text.Encoding.UTF8.GetBytes("\"Ping\""), (upload, download) =>
            {
            }, (result, bytes) =>
            {
            });

            UnityUserReporting.CurrentClient.IsSelfReporting = false;
            UnityUserReporting.CurrentClient.SendEventsToAnalytics = false;

            unityUserReportingUpdater = new UnityUserReportingUpdater();
        }

        /// <summary>
        /// Text and first file of the last successful send; the send methods compare against them
        /// to skip repeats.
        /// </summary>
        private static string SentText;
        private static string SentFile;

        /// <summary>
        /// Builds a mail body of version, device, OS, resolution, language, turn count and the
        /// user's text, escaping each part, and hands the link to the system mail handler.
        /// </summary>
        public static void Feedback(string text)
        {
            string body = Uri.EscapeDataString("Lawgivers " + Main.FullVersion + "\n");
            body += Uri.EscapeDataString(SystemInfo.deviceModel + " " + SystemInfo.operatingSystem + " " + Screen.width + "x" + Screen.height + "  " + Language.Current.Name + "\n");
            body += Uri.EscapeDataString("Turns: " + Statistics.Data.Turns + "\n\n");
            body += Uri.EscapeDataString(text);
            Application.OpenURL("mailto:support@gamestudio.example?subject=Feedback&body=" + body);
        }

        /// <summary>
        /// Starts the spinner and fires the SMTP send without waiting; the result is shown later
        /// through the feedback sprite.
        /// </summary>
        [Obsolete("Use ReportComplete")]
        public static void FeedbackComplete(string text, params string[] files)
        {
            // files[0] is read, so at least one path is required; any call whose first file
            // matches the last sent file returns, whatever its text.
            if (SentText == text && SentFile == files[0])
                return;
            if (SentFile == files[0])
                return;

            Main.Engine.StartAnimation(Politics.Lib.UI.Feedback.SendImage.rectTransform, _Animation.Rotate);
            Politics.Lib.UI.Feedback.SendImage.sprite = Politics.Lib.UI.Feedback.RefreshSprite;
            FeedbackRoutine(text, files);
        }

        /// <summary>
        /// Sends the feedback over SMTP on port 587 with SSL. On success it records the sent text
        /// and first file and shows the complete sprite. Any exception, including an unreadable
        /// attachment, is logged, stops the spinner and shows the error sprite.
        /// </summary>
        private async static void FeedbackRoutine(string text, params string[] files)
        {
            try
            {
                string message = "Lawgivers " + Main.FullVersion + "\n";
                message += SystemInfo.deviceModel + " " + SystemInfo.operatingSystem + " " + Screen.width + "x" + Screen.height + "  " + Language.Current.Name + "\n";
                message += "Turns: " + Statistics.Data.Turns + "\n\n";
                message += text;

                string login = "feedback@gamestudio.example", password = "<SMTP_PASSWORD>";

                using System.Net.Mail.MailMessage mail = new System.Net.Mail.MailMessage();
                using System.Net.Mail.SmtpClient SmtpServer = new System.Net.Mail.SmtpClient("smtp.gmail.com");

                mail.From = new System.Net.Mail.MailAddress(login);
                mail.To.Add(login);
                mail.Subject = "Feedback";
                mail.Body = message;

                // Files are attached by path; a missing file throws here and ends in the catch
                // block.
                foreach (var file in files)
                {
                    System.Net.Mail.Attachment attachment = new System.Net.Mail.Attachment(file);
                    mail.Attachments.Add(attachment);
                }

                SmtpServer.Port = 587;
                SmtpServer.DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.Network;
                SmtpServer.UseDefaultCredentials = false;
                SmtpServer.EnableSsl = true;
                // Milliseconds, so 20 seconds.
                SmtpServer.Timeout = 20000;
                SmtpServer.Credentials = new System.Net.NetworkCredential(login, password);
                mail.DeliveryNotificationOptions = System.Net.Mail.DeliveryNotificationOptions.OnFailure;
                await SmtpServer.SendMailAsync(mail);

                // Recorded only after the send finished, so a failed send can be retried with the
                // same text and file.
                SentText = text;
                SentFile = files[0];
            }
            catch (Exception e)
            {
                Log.EDITOR(e);
                Main.Engine.StopAnimation(Politics.Lib.UI.Feedback.SendImage.rectTransform);
                Politics.Lib.UI.Feedback.SendImage.sprite = Politics.Lib.UI.Feedback.ErrorSprite;
                return;
            }

            Main.Engine.StopAnimation(Politics.Lib.UI.Feedback.SendImage.rectTransform);
            Politics.Lib.UI.Feedback.SendImage.sprite = Politics.Lib.UI.Feedback.CompleteSprite;
        }

        internal static void ReportComplete(string text, params string[] files)
        {
            // Only one report is in flight at a time; the flag is cleared when the report can't be
            // made, and in the send callback, both on success and failure.
            if (reportSending)
                return;

            // The same duplicate check as FeedbackComplete; the second test alone returns whenever
            // the first file was already sent.
            if (SentText == text && SentFile == files[0])
                return;
            if (SentFile == files[0])
                return;


            Main.Engine.StartAnimation(Politics.Lib.UI.Feedback.SendImage.rectTransform, _Animation.Rotate);
            Politics.Lib.UI.Feedback.SendImage.sprite = Politics.Lib.UI.Feedback.RefreshSprite;

            // Set before the report is created; the catch block and the send callback clear it
            // again.
            reportSending = true;
            UnityUserReporting.CurrentClient.CreateUserReport((report) =>
            {
                try
                {
                    foreach (var file in files)
                    {
                        // The attachment name is taken from the file name and the content is read
                        // whole into memory; a missing file fails the report.
                        report.Attachments.Add(new UserReportAttachment(Path.GetFileName(file), Path.GetFileName(file), Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file)));
                    }

                    // Build, platform and language values are added both as dimensions and as
                    // fields; First throws if no language has the saved ID, which ends in the
                    // catch block.
                    report.Dimensions.Add(new UserReportNamedValue("game_build", Main.Build.Version.ToString()));
                    report.Dimensions.Add(new UserReportNamedValue("game_distribution", Main.Build.Distribution.ToString()));
                    report.Dimensions.Add(new UserReportNamedValue("game_status", Main.Build.Status.ToString()));
                    report.Dimensions.Add(new UserReportNamedValue("game_store", Main.Build.Store.ToString()));
                    report.Dimensions.Add(new UserReportNamedValue("game_platform", Application.platform.ToString()));
                    report.Dimensions.Add(new UserReportNamedValue("settings_language", Politics.Lib.Languages.First(x => x.ID == Settings.Data.Language).Name.ToString()));

                    report.Fields.Add(new UserReportNamedValue("Version", Main.FullVersion.ToString()));
                    report.Fields.Add(new UserReportNamedValue("Distribution", Main.Build.Distribution.ToString()));
                    report.Fields.Add(new UserReportNamedValue("Status", Main.Build.Status.ToString()));
                    report.Fields.Add(new UserReportNamedValue("Store", Main.Build.Store.ToString()));
                    report.Fields.Add(new UserReportNamedValue("Language", Politics.Lib.Languages.First(x => x.ID == Settings.Data.Language).Name.ToString()));

                    report.Fields.Add(new UserReportNamedValue("Description", text));
                }
                catch (Exception e)
                {
                    Log.EDITOR(e.Message);
                    reportSending = false;
                    Main.Engine.StopAnimation(Politics.Lib.UI.Feedback.SendImage.rectTransform);
                    Politics.Lib.UI.Feedback.SendImage.sprite = Politics.Lib.UI.Feedback.ErrorSprite;
                    return;
                }


                // The progress callback only logs; the completion callback clears reportSending
                // before the outcome is checked, so a failure allows a new attempt.
                UnityUserReporting.CurrentClient.SendUserReport(report, (uploadProgress, downloadProgress) =>
                {
                    Log.EDITOR("wait...");
                }, (success, sentReport) =>
                {
                    reportSending = false;
                    if (success)
                    {
                        SentText = text;
                        SentFile = files[0];
                        Main.Engine.StopAnimation(Politics.Lib.UI.Feedback.SendImage.rectTransform);
                        Politics.Lib.UI.Feedback.SendImage.sprite = Politics.Lib.UI.Feedback.CompleteSprite;
                        Log.EDITOR("sending success!");
                    }
                    else
                    {
                        Main.Engine.StopAnimation(Politics.Lib.UI.Feedback.SendImage.rectTransform);
                        Politics.Lib.UI.Feedback.SendImage.sprite = Politics.Lib.UI.Feedback.ErrorSprite;
                        Log.EDITOR("sending failure!");
                    }
                });

            });
        }




        /// <summary>
        /// Guards against a second report while one is in flight, and makes Update pump the
        /// reporting updater.
        /// </summary>
        internal static bool reportSending;
        /// <summary>
        /// Created in InitalizeReports; until Start has run it is null.
        /// </summary>
        private UnityUserReportingUpdater unityUserReportingUpdater;

        /// <summary>
        /// Handles of spinners that are running, added by StartAnimation and removed by
        /// StopAnimation.
        /// </summary>
        internal List<Data> SavedTransforms = new List<Data>();
        /// <summary>
        /// Shared between an AnimationRotate coroutine and StopAnimation; clearing Run ends that
        /// coroutine.
        /// </summary>
        internal class Data
        {
            internal bool Run;
            internal RectTransform rt;
        }

        /// <summary>
        /// Each frame while a report is sending, the updater is reset and run again as a coroutine.
        /// F12 toggles the debug panel when it is available, and F8 starts the auto test only in
        /// developer debug mode. The UI is rescaled whenever its saved size differs from the
        /// current one.
        /// </summary>
        void Update()
        {
            if (reportSending)
            {
                unityUserReportingUpdater.Reset();
                StartCoroutine(unityUserReportingUpdater);
            }

            if (Input.GetKeyDown(KeyCode.F12))
                if (UIDebug.Available)
                    Politics.Lib.UI.Debug.Switch();

            if (Input.GetKeyDown(KeyCode.F8))
                if (Politics.Lib.UI.Debug.Mode == UIDebug._DebugMode.Developer)
                {
                    Politics.Lib.UI.Debug.SwitchAuto(UIDebug._AutoType.Test);
                }

            if (UI.savedWidth != UI.width || UI.savedHeight != UI.height)
                UI.Scale();
        }

        /// <summary>
        /// Saves the next numbered JPEG in the Screenshot folder under the data path: files 1.jpg,
        /// 2.jpg and 7.jpg give 8.jpg, and an empty folder gives 1.jpg. The capture uses a size
        /// multiplier of 3, and a file name that is not an integer makes int.Parse throw.
        /// </summary>
        public static void Screenshot()
        {
            if (!Application.isPlaying)
                return;

            var files = Directory.GetFiles(Application.dataPath + "/Screenshot/", "*.jpg");
            var fileName = 1;
            if (files.Length > 0)
            {
                var numbers = new int[files.Length];
                for (int i = 0; i < files.Length; i++)
                {
                    Log.ENGINE(Path.GetFileNameWithoutExtension(files[i]));
                    numbers[i] = int.Parse(Path.GetFileNameWithoutExtension(files[i]));
                }


                fileName = numbers.OrderByDescending(x => x).FirstOrDefault() + 1;
            }

            ScreenCapture.CaptureScreenshot(Application.dataPath + "/Screenshot/" + fileName + ".jpg", 3);
            Log.EDITOR("Screenshot");
        }


        /// <summary>
        /// Kinds of animation that StartAnimation accepts.
        /// </summary>
        public enum _Animation
        {
            Rotate = 0,
            UpDown = 1,
            LargeSmall = 2
        }
    }
}
