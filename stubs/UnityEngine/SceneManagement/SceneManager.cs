// Stand-in for Unity's engine (SceneManager, Scene): a plain headless replacement, not Unity itself.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    /// <summary>Runs the builders the host registered (Host.RegisterScene).</summary>
    public static class SceneManager
    {
        internal static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        internal static Scene active = new Scene { name = "", buildIndex = -1 };

        public static Scene GetActiveScene() { return active; }

        /// <summary>Progress climbs to 0.9 over three frames; with allowSceneActivation the scene then replaces the current one.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation();
            op.tick = () =>
            {
                if (op.progressValue < 0.9f) op.progressValue = Math.Min(0.9f, op.progressValue + 0.3f);
                else if (op.allowSceneActivation) { op.progressValue = 1; op.done = true; Load(sceneBuildIndex); }
            };
            Loop.operations.Add(op);
            return op;
        }

        internal static void Load(int index)
        {
            var scene = scenes[index];
            foreach (var go in Loop.objects.ToArray()) if ((object)go.tr.parent == null) Loop.DestroyNow(go);
            active = new Scene { name = scene.Key, buildIndex = index };
            Loop.Build(scene.Value);
        }
    }
}
