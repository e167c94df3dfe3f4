// Stand-in for Unity's engine (the host's handle on it: scenes, frames, input, serialized defaults): a plain headless replacement, not Unity itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public static string PersistentDataPath = Path.Combine(AppContext.BaseDirectory, "Persistent");
        public static string DataPath = Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory);
        /// <summary>Time.deltaTime: the fixed simulated step of one frame.</summary>
        public static float FrameTime = 1f / 60;
        /// <summary>Where Debug.Log and Application.OpenURL write.</summary>
        public static Action<string> Output = Console.WriteLine;

        /// <summary>The builder creates the scene's objects; they get Awake/OnEnable after it returns.</summary>
        public static void RegisterScene(int index, string name, Action build) { SceneManager.scenes[index] = new KeyValuePair<string, Action>(name, build); }
        /// <summary>Replaces the current scene at once.</summary>
        public static void LoadScene(int index) { SceneManager.Load(index); }
        /// <summary>One frame: scene loads, Start, Update, coroutines, then the frame's destroys.</summary>
        public static void Frame() { Loop.Frame(); }
        /// <summary>The key goes down in the next frame and up in the one after.</summary>
        public static void Press(KeyCode key) { Input.pressed.Add(key); }
        public static void Hold(KeyCode key, bool held) { if (held) Input.held.Add(key); else Input.held.Remove(key); }
        /// <summary>Leaves every unset serialized field in root's hierarchy as Unity's serializer would (see Serializer.Blank).</summary>
        public static void Fill(GameObject root) { Serializer.Fill(root); }
        /// <summary>Wires the event to the target's method with its argument (none, an int or an object), as the editor does in a scene or prefab.</summary>
        public static void Wire(UnityEvent e, Object target, string method, object argument = null) { e.persistent.Add(new PersistentCall { target = target, method = method, mode = argument is int ? 1 : argument is Object ? 2 : 0, intArgument = argument as int? ?? 0, objectArgument = argument as Object }); }
        /// <summary>Whether the event is wired to the target's method (with these arguments, unless null).</summary>
        public static bool Wired(UnityEvent e, Object target, string method, object[] arguments = null) { return e.persistent.Any(c => c.target == target && c.method == method && (arguments == null || c.Arguments.SequenceEqual(arguments))); }
        /// <summary>Destroys every object and forgets scenes, time and input.</summary>
        public static void Reset() { Loop.Reset(); }
    }
}
