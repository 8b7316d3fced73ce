// Stand-in for Unity's coroutines and yield instructions, resumed by the frame loop (EngineLoop).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A Coroutine keeps a stack of enumerators. Step advances the top one, pushing any nested
    /// IEnumerator it yields and popping each one that ends, until some other value is yielded. The
    /// coroutine stops when the stack empties or a MoveNext throws, and the exception is reported.
    /// A WaitForSeconds gets its deadline from game time at the moment it is yielded. Ready then
    /// tells the loop whether the awaited instruction is done, polling custom waits through
    /// keepWaiting.
    /// </summary>
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool finished;
        internal string methodName;
        object waitingOn;
        bool endOfFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

        internal bool Runs(IEnumerator routine) => stack.Contains(routine);
        internal bool WaitsForEndOfFrame => endOfFrame && !finished;
        internal void Stop() { finished = true; owner.coroutines.Remove(this); }

        internal bool Ready()
        {
            switch (waitingOn)
            {
                case null: return true;
                case WaitForSeconds w: return Time.time >= w.until;
                case WaitForSecondsRealtime r: return !r.keepWaiting;
                case CustomYieldInstruction c: return !c.keepWaiting;
                case Coroutine co: return co.finished;
                case AsyncOperation op: return op.isDone;
                case WaitForFixedUpdate _: return true;
                default: return true;
            }
        }

        // Runs the routine up to its next yield.
        internal void Step()
        {
            endOfFrame = false;
            waitingOn = null;
            while (!finished && stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { EngineLoop.Report(e, owner); Stop(); return; }
                if (!more) { stack.Pop(); continue; }
                object y = top.Current;
                switch (y)
                {
                    case IEnumerator nested: stack.Push(nested); continue;
                    case WaitForSeconds w: w.until = Time.time + w.seconds; break;
                    case WaitForEndOfFrame _: endOfFrame = true; break;
                }
                waitingOn = y;
                return;
            }
            if (stack.Count == 0) Stop();
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        internal float until;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float until = -1f;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0f) until = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < until) return true;
                until = -1f;
                return false;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Func<bool> done = () => true;
        internal Func<float> progressOf;
        public bool isDone => done();
        public float progress => progressOf != null ? progressOf() : (isDone ? 1f : 0f);
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;
        internal void Complete() => completed?.Invoke(this);
    }
}
