// Stand-in for the Unity engine: coroutines, the yield instructions and AsyncOperation.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitFor;
        internal double resumeAt;
        internal int lastStepFrame = -1;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    /// <summary>
    /// A coroutine that yields this object resumes on the next frame, whereas Unity waits until the
    /// load completes.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal float progressValue;

        public float progress { get { return progressValue; } }

        internal void Complete() { progressValue = 1f; }
    }
}
