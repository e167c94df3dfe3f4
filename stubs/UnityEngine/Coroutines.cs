// Stand-in for Unity's engine (YieldInstruction, Coroutine, WaitForSeconds, AsyncOperation): a plain headless replacement, not Unity itself.
using System;

namespace UnityEngine
{
    public class YieldInstruction { }

    /// <summary>Handle of a started coroutine; yielding it waits until it ends.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal bool done;
    }

    /// <summary>Waits this many seconds of simulated time (Host.FrameTime per frame).</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Yielding it waits until isDone.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        internal float progressValue;
        internal Action tick;
        public bool isDone { get { return done; } }
        public float progress { get { return progressValue; } }
        public bool allowSceneActivation { get; set; } = true;
    }
}
