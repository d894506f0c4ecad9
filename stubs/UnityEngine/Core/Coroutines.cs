// Stand-in for UnityEngine's YieldInstruction, Coroutine, WaitForSeconds, WaitForFixedUpdate and AsyncOperation (engine not rebuilt)
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;                // set when started by name (StopCoroutine(string))
        internal object wait;                      // what it yielded last
        internal int yieldSlot;                    // frame * 10 + phase of that yield
        internal double resumeAt;                  // WaitForSeconds: scaled time to go on at
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get { return isDone ? 1f : 0f; } }

        internal void Finish() { isDone = true; }
    }
}
