/*
 * Boot-scene script that sets global references and paths, loads version and settings, and then
 * preloads scene 1 while reading the saves. It fills Bar across both stages and activates the
 * scene only once Instance.Load has finished.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Politics
{
    public class Loading : MonoBehaviour
    {
        public Image Bar;
        public Build Build;
        AsyncOperation Async;
        public RectTransform Logo;
        public Text Debug;

        /// <summary>
        /// Main.Mono and Main.PersistentPath must be set here before Instance.Load relies on them
        /// in Load.
        /// </summary>
        void Awake()
        {
            Main.Build = Build;
            Main.Mono = this;
            Main.PersistentPath = Application.persistentDataPath;
            Main.previousScene = SceneManager.GetActiveScene().name;
            Logo.localScale = new Vector2(0.8f, 0.8f);
            _Random.Value = new System.Random();

            Version.Load();
            Settings.Load();
        }
        void Start()
        {
            Application.backgroundLoadingPriority = ThreadPriority.High;
            StartCoroutine(Load());
        }

        IEnumerator Load()
        {
            Async = SceneManager.LoadSceneAsync(1);
            Async.allowSceneActivation = false;
            // With scene activation held back, Unity stops progress at 0.9, so this stage fills
            // the bar from 0 to 0.45.
            while (Async.progress < 0.9f)
            {              
                Bar.fillAmount = Async.progress * 0.5f;
                yield return null;
            }
            Instance.Load();
            while (Instance.RLoad)
            {
                // With 10 of 20 saves read, the bar is 0.45 + 0.5 × 0.55 = 0.725. If the save
                // folder is missing, RLoad is never set and this loop is skipped.
                Bar.fillAmount = 0.45f + (float)Instance.Saves.Count / Instance.SavesNumber * 0.55f;
                yield return null;
            }
            Bar.fillAmount = 1;
            yield return null;
            Async.allowSceneActivation = true;
        }
    }
}
