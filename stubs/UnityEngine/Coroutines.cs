// Stand-in for Unity's coroutine scheduler and yield instructions (no Unity here): null, WaitForSeconds, WaitForEndOfFrame, WaitForFixedUpdate, nested coroutines and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// Derives from YieldInstruction here, while Unity's WaitForSecondsRealtime derives from
    /// CustomYieldInstruction, so it has no keepWaiting and tests for CustomYieldInstruction see it
    /// differently.
    /// </summary>
    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        public bool isDone { get { return done; } }
        /// <summary>
        /// Progress here is only 0 before Finish and 1 after it, unlike Unity, which reports
        /// fractions while loading, such as a scene load that holds near 0.9 while
        /// allowSceneActivation is false.
        /// </summary>
        public float progress { get { return done ? 1f : 0f; } }
        public bool allowSceneActivation { get; set; }
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;
        internal void Finish()
        {
            done = true;
            if (completed != null) completed(this);
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal object waitFor;
        internal float resumeAt;
        internal int steppedFrame = -1;
        internal Coroutines.Phase phase;
    }

    internal static class Coroutines
    {
        internal enum Phase { FixedUpdate, Update, EndOfFrame }

        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static void Clear() { running.Clear(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            running.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.steppedFrame = Time.frameCount;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e)
            {
                Engine.ReportException(e);
                more = false;
            }
            if (!more || c.done)
            {
                c.done = true;
                running.Remove(c);
                return;
            }
            object y = c.routine.Current;
            c.waitFor = y;
            c.phase = Phase.Update;
            if (y is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
            else if (y is WaitForSecondsRealtime) c.resumeAt = Time.realtimeSinceStartup + ((WaitForSecondsRealtime)y).seconds;
            else if (y is WaitForEndOfFrame) c.phase = Phase.EndOfFrame;
            else if (y is WaitForFixedUpdate) c.phase = Phase.FixedUpdate;
            else if (y is IEnumerator && !(y is CustomYieldInstruction)) c.waitFor = Start(c.owner, (IEnumerator)y);
        }

        static bool Ready(Coroutine c)
        {
            object y = c.waitFor;
            if (y is WaitForSeconds) return Time.time >= c.resumeAt;
            if (y is WaitForSecondsRealtime) return Time.realtimeSinceStartup >= c.resumeAt;
            if (y is Coroutine) return ((Coroutine)y).done;
            if (y is AsyncOperation) return ((AsyncOperation)y).isDone;
            if (y is CustomYieldInstruction) return !((CustomYieldInstruction)y).keepWaiting;
            return true;
        }

        internal static void Run(Phase phase)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.done || c.phase != phase) continue;
                if (phase == Phase.Update && c.steppedFrame == Time.frameCount) continue;
                if (!Ready(c)) continue;
                Step(c);
            }
        }

        internal static void Stop(Coroutine c)
        {
            if (c == null) return;
            c.done = true;
            running.Remove(c);
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in running.ToArray())
                if (ReferenceEquals(c.owner, owner) && c.routine == routine) Stop(c);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in running.ToArray())
                if (ReferenceEquals(c.owner, owner)) Stop(c);
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
}
