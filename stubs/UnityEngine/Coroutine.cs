// Stand-in for UnityEngine.Coroutine, YieldInstruction, WaitForSeconds and WaitForFixedUpdate (run by PlayerLoop).
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Routine;
        internal bool Done;
        internal int ResumeFrame;
        internal float ResumeTime;
        internal Coroutine WaitingFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Routine = routine;
        }
    }

    // Waits this many seconds of scaled game time.
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    // One fixed update runs per frame here, so this waits one frame.
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }
}
