/*
 * Gathers inspector-assigned assets, UI screens, prefabs, object pools and game data tables on
 * scene components and exposes them through static fields. Lib.Load copies each instance field
 * into its static counterpart, so the statics stay null until it runs. Countries, laws, missions,
 * researches, hints and achievements become dictionaries keyed by ID; the other tables remain
 * arrays. Pool keeps idle GameObjects for reuse and creates new ones from its prefab only when
 * none are idle, and LibPool groups one pool per kind of list.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Politics
{
    /// <summary>
    /// Editor-facing holder: these fields are assigned in the inspector and published to the
    /// statics by Load.
    /// </summary>
    public class Lib : MonoBehaviour
    {
        public LibSprites LibSprites;
        public LibAudio LibAudio;
        public LibPrefabs LibPrefab;
        public LibPool LibPool;
        public LibUI LibUI;

        public _CountryData[] LibCountries;
        public _LawData[] LibLaws;
        public _AmendmentData[] LibAmendments;
        public _EventData[] LibEvents;
        public _PartyData[] LibParties;
        public _MediaData[] LibMedia;
        public _PollData[] LibPolls;
        public _Organisation[] LibOrganizations;
        public _ResearchData[] LibResearches;
        public _BankData[] LibBanks;
        public _MissionData[] LibMissions;
        public _IdeologyData[] LibIdeologies;
        public _ParameterData[] LibParameters;
        public _ColorData[] LibColors;
        public _Hint[] LibHints;
        public _TutorialData[] LibTutorials;
        public _IconData[] LibIcons;
        public _LanguageData[] LibLanguages;
        public _Achievement[] LibAchievements;

        public static LibSprites Sprite;
        public static LibAudio Audio;
        public static LibPrefabs Prefab;
        public static LibPool Pool;
        public static LibUI UI;

        /// <summary>
        /// Dictionaries are indexed by ID, so Countries[1] is the country whose ID is 1, while
        /// arrays such as Parties are indexed by position.
        /// </summary>
        public static Dictionary<int, _CountryData> Countries;
        public static Dictionary<int, _LawData> Laws;
        public static _AmendmentData[] Amendments;
        public static _EventData[] Events;
        public static _PartyData[] Parties;
        public static _MediaData[] Media;
        public static _PollData[] Polls;
        public static _Organisation[] Organizations;
        public static Dictionary<int, _ResearchData> Researches;
        public static _BankData[] Banks;
        public static Dictionary<int, _MissionData> Missions;
        public static _IdeologyData[] Ideologies;
        public static _ParameterData[] Parameters;
        public static _ColorData[] Colors;
        public static Dictionary<int, _Hint> Hints;
        public static _TutorialData[] Tutorials;
        public static _IconData[] Icons;
        public static _LanguageData[] Languages;
        public static Dictionary<int, _Achievement> Achievements;

        /// <summary>
        /// Array fields are assigned by reference, so the statics and the inspector fields share
        /// the same arrays. ToDictionary throws on a duplicate key, so IDs must be unique within
        /// each table converted here.
        /// </summary>
        internal void Load()
        {
            Sprite= LibSprites;
            Audio=LibAudio;
            Prefab = LibPrefab;
            Pool=LibPool;
            UI=LibUI;

            Amendments =LibAmendments;
            Events = LibEvents;
            Parties =LibParties;
            Media = LibMedia;
            Polls = LibPolls;
            Organizations = LibOrganizations;
            Banks =LibBanks;
            Ideologies = LibIdeologies;
            Parameters = LibParameters;
            Colors = LibColors;
            Hints =LibHints.ToDictionary(x => x.ID);
            Tutorials =LibTutorials;
            Icons = LibIcons;
            Languages = LibLanguages;
            Achievements= LibAchievements.ToDictionary(x => x.ID);

            Countries = LibCountries.ToDictionary(x => x.ID);
            Laws =LibLaws.ToDictionary(x => x.ID);
            Missions = LibMissions.ToDictionary(x => x.ID);
            Researches = LibResearches.ToDictionary(x => x.ID);
        }
    }
    public class LibSprites : MonoBehaviour
    {
        public Sprite[] Achievements;
        public Sprite[] AchievementsComplete;
        public Sprite Hint;
        public Sprite Bottom;
        public Sprite Exit;
        public Sprite ExitMenu;
        public Sprite Forward;
        public Sprite ActionMove;
    }
    public class LibAudio : MonoBehaviour
    {
        public AudioClip Turn;
        public AudioClip Click;
        public AudioSource Menu;
        public AudioSource Game;
        public AudioMixer Mixer;
    }
    /// <summary>
    /// Elements holds only idle objects; an object handed out by Take leaves the list until the
    /// caller passes it back through Return.
    /// </summary>
    public class Pool : MonoBehaviour
    {
        public GameObject Element;
        public Transform Directory;
        [HideInInspector]
        public List<GameObject> Elements;
        [HideInInspector]
        public int ElementsCount;

        /// <summary>
        /// Scratch reference reused by Take.
        /// </summary>
        GameObject go;
        /// <summary>
        /// Reuses the first idle object, reparenting it without keeping its world position and
        /// activating it. When none is idle, it instantiates Element under parent and increments
        /// ElementsCount, which therefore counts objects created rather than objects in use.
        /// </summary>
        internal GameObject Take(Transform parent)
        {
            if (Elements.Count > 0)
            {
                go = Elements[0];
                go.transform.SetParent(parent, false);
                go.SetActive(true);
                Elements.RemoveAt(0);
                return go;
            }
            else
            {
                ElementsCount++;
                return Instantiate(Element, parent);
            }
        }

        /// <summary>
        /// Resets the element's displayed state before deactivating it and parking it under
        /// Directory.
        /// </summary>
        internal void Return(UIElement e)
        {
            e.RefreshReset();
            e.gameObject.SetActive(false);
            e.transform.SetParent(Directory, false);
            Elements.Add(e.gameObject);
        }
        /// <summary>
        /// Same as above for plain objects, with no reset step.
        /// </summary>
        internal void Return(GameObject o)
        {
            o.SetActive(false);
            o.transform.SetParent(Directory, false);
            Elements.Add(o);
        }
    }
    public class LibPool : MonoBehaviour
    {
        public Pool Rank;        
        public Pool Yearbook;
        public Pool Laws;
        public Pool Researches;
        public Pool Persons;
        public Pool Containers;
        public Pool Relations;
        public Pool Missions;
        public Pool Messages;
    }
    public class LibUI : MonoBehaviour
    {
        public UIMain Main;
        public UISettings Settings;
        public UISettingsDesktop SettingsDesktop;
        public UICredits Credits;
        public UIStatistics Statistics;
        public UIUnlock Unlock;
        public UIGenuine Genuine;
        public UIRate Rate;
        public UINewgame Newgame;
        public UILoadgame Loadgame;
        public UIStandard Standard;
        public UIAdvanced Advanced;
        public UINews News;
        public UIPause Pause;
        public UIFeedback Feedback;
        public UIContributors Contributors;
        public UIGame Game;
        public UIParties Parties;
        public UICountries Countries;
        public UIMissions Missions;
        public UIPartySettings PartySettings;
        public UICountrySettings CountrySettings;
        public UIEditor Editor;
        public UIEnd End;
        public UILanguages Languages;
        public UIAchievements Achievements;
        public UIControls Controls;
        public UIGeneral General;
        public UIVideo Video;
        public UIAudio Audio;
        public UITutorial Tutorial;
        public UIDebug Debug;
        public UIBenchmark Benchmark;
        public UIBenchmarking Benchmarking;
        public UISystem System;
        public UIOverlay Overlay;
        public UIDesktop Desktop;

        public Canvas Canvas;
        public CanvasScaler CanvasScaler;
        public RectTransform CanvasTransform;
        public CanvasGroup MenuCanvas;
        public CanvasGroup GameCanvas;
        public CanvasGroup TutorialCanvas;
    }
    public class LibPrefabs : MonoBehaviour
    {
        public UIMessage Message;
        public UIAchievement Achievement;
        public UIHint Hint;
        public UIMission Mission;
        public UILaw Law;
        public UIResearch Research;
        public UIPerson Person;
        public UICalendarWindow CalendarWindow;
        public UIList List;
        public UIYearbook Yearbook;
        public UIPersonBox PersonBox;
        public UIEventBox EventBox;
        public UIResearchBox ResearchBox;
        public UIMissionBox MissionBox;
        public UIMessageBox MessageBox;
        public UIMediaBox MediaBox;
        public UIAmendmentBox AmendmentBox;
        public UIPartyBox PartyBox;
        public UIPollBox PollBox;
        public UILawBox LawBox;
        public UIIdeologyBox IdeologyBox;
        public UIYearbookBox YearBookBox;
        public UIBankElement BankElement;
        public UIModel1 Model1;
        public UIContainer Container;
    }
}
