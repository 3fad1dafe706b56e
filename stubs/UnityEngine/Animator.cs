// Stand-in for UnityEngine.Animator (no Unity here): Play/CrossFade set the current state, whose normalizedTime runs by deltaTime * speed over the state's length from the prefab data; parameters are stored.
// The controller and clip assets are data too: a state's exit transition (next), its clips' animation events, and parameter transitions.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    [Serializable]
    public class AnimatorState
    {
        public string name;
        public float length = 1f;
        public bool loop;
        // The state entered when this one has played once (an exit-time transition); none when empty.
        public string next;
        public AnimationEvent[] events;
    }

    // A clip's animation event: at `time` seconds into the state, the method named `functionName` is called
    // on the scripts of the Animator's object, with the parameter when it takes one.
    [Serializable]
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
        public int intParameter;
        public float floatParameter;
    }

    // A transition from a state (or any state when `from` is empty) to `to` while every int parameter condition holds.
    [Serializable]
    public class AnimatorTransition
    {
        public string from;
        public string to;
        public AnimatorCondition[] conditions;
    }

    [Serializable]
    public class AnimatorCondition
    {
        public string parameter;
        public int equals;
    }

    // The controller asset an Animator plays (shared by the prefabs that use it): its states, default state and transitions.
    public class RuntimeAnimatorController : Object
    {
        public AnimatorState[] states;
        public string defaultState;
        public AnimatorTransition[] transitions;
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        internal float time, len, spd;
        internal bool looping;

        public bool IsName(string stateName)
        {
            return !string.IsNullOrEmpty(name) && (stateName == name || stateName == "Base Layer." + name);
        }

        public bool IsTag(string tag) { return false; }
        public float normalizedTime { get { return time; } }
        public float length { get { return len; } }
        public float speed { get { return spd; } }
        public float speedMultiplier { get { return 1f; } }
        public bool loop { get { return looping; } }
        public int shortNameHash { get { return Animator.StringToHash(name ?? ""); } }
        public int fullPathHash { get { return Animator.StringToHash("Base Layer." + name); } }
        public int nameHash { get { return fullPathHash; } }
        public int tagHash { get { return 0; } }
    }

    public class Animator : Behaviour
    {
        // Set by prefab data: each state's length in seconds (1 s when not listed) and the state the animator starts in.
        public AnimatorState[] states;
        public string defaultState;
        public AnimatorTransition[] transitions;

        // Run-time state; readonly, so a copy made by Instantiate starts fresh.
        sealed class Runtime
        {
            public string state;
            public float time;
            public int lastTick = int.MinValue;
            public bool played;
            public readonly Dictionary<string, int> ints = new Dictionary<string, int>();
            public readonly Dictionary<string, float> floats = new Dictionary<string, float>();
            public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        }

        readonly Runtime rt = new Runtime();
        static bool hooked;

        public Animator()
        {
            if (hooked) return;
            hooked = true;
            Engine.AfterUpdate += Tick;
        }

        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool applyRootMotion { get; set; }
        public bool keepAnimatorStateOnDisable { get; set; }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }

        // NegativeInfinity keeps the time of a state already playing, else starts it from 0, as in Unity.
        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (float.IsNegativeInfinity(normalizedTime)) normalizedTime = stateName == rt.state ? rt.time : 0f;
            rt.state = stateName;
            rt.time = normalizedTime;
            if (isActiveAndEnabled) rt.played = true;
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration) { Play(stateName, -1, float.NegativeInfinity); }
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer) { Play(stateName, layer, float.NegativeInfinity); }
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset) { Play(stateName, layer, normalizedTimeOffset); }

        public void SetInteger(string name, int value) { rt.ints[name] = value; }
        public int GetInteger(string name) { int v; return rt.ints.TryGetValue(name, out v) ? v : 0; }
        public void SetFloat(string name, float value) { rt.floats[name] = value; }
        public float GetFloat(string name) { float v; return rt.floats.TryGetValue(name, out v) ? v : 0f; }
        public void SetBool(string name, bool value) { rt.bools[name] = value; }
        public bool GetBool(string name) { bool v; return rt.bools.TryGetValue(name, out v) && v; }
        public void SetTrigger(string name) { rt.bools[name] = true; }
        public void ResetTrigger(string name) { rt.bools[name] = false; }

        // The animator's own data, else its controller's.
        AnimatorState[] States { get { return states != null && states.Length > 0 || runtimeAnimatorController == null ? states : runtimeAnimatorController.states; } }
        string DefaultState { get { return !string.IsNullOrEmpty(defaultState) || runtimeAnimatorController == null ? defaultState : runtimeAnimatorController.defaultState; } }
        AnimatorTransition[] Transitions { get { return transitions != null && transitions.Length > 0 || runtimeAnimatorController == null ? transitions : runtimeAnimatorController.transitions; } }

        AnimatorState Find(string stateName)
        {
            if (States != null && stateName != null)
                foreach (AnimatorState s in States)
                    if (s != null && s.name == stateName) return s;
            return null;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorState s = Find(rt.state);
            return new AnimatorStateInfo { name = rt.state, time = rt.time, len = s == null ? 1f : s.length, looping = s != null && s.loop, spd = speed };
        }

        public bool IsInTransition(int layerIndex) { return false; }

        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            return (int)~crc;
        }

        // After Update: an animator that was not running last frame starts again in its default state
        // (unless a script played a state since it came on); then the current state's time advances.
        static void Tick()
        {
            int frame = Time.frameCount;
            foreach (Animator a in Engine.Live<Animator>())
            {
                if (!a.enabledFlag) continue;
                Runtime rt = a.rt;
                if (rt.lastTick != frame - 1 && !rt.played && (!a.keepAnimatorStateOnDisable || rt.lastTick == int.MinValue))
                {
                    rt.state = string.IsNullOrEmpty(a.DefaultState) ? null : a.DefaultState;
                    rt.time = 0f;
                }
                rt.lastTick = frame;
                rt.played = false;
                a.Transit();
                AnimatorState s = a.Find(rt.state);
                float len = s == null ? 1f : s.length;
                float before = rt.time;
                rt.time += len > 0f ? Time.deltaTime * a.speed / len : 1f;
                if (s == null) continue;
                string current = rt.state;
                a.FireEvents(s, before, rt.time, len);
                if (rt.state == current && !s.loop && rt.time >= 1f && !string.IsNullOrEmpty(s.next)) a.Play(s.next, -1, 0f);
            }
        }

        void Transit()
        {
            if (Transitions == null) return;
            foreach (AnimatorTransition t in Transitions)
            {
                if (t == null || t.to == rt.state || !string.IsNullOrEmpty(t.from) && t.from != rt.state) continue;
                bool holds = true;
                if (t.conditions != null)
                    foreach (AnimatorCondition c in t.conditions)
                        if (GetInteger(c.parameter) != c.equals) holds = false;
                if (!holds) continue;
                Play(t.to, -1, 0f);
                return;
            }
        }

        // Events whose time the state passed this frame, on every loop it went round.
        void FireEvents(AnimatorState s, float from, float to, float len)
        {
            if (s.events == null || len <= 0f) return;
            string current = rt.state;
            foreach (AnimationEvent e in s.events)
            {
                float at = e.time / len;
                for (float k = s.loop ? (float)Math.Floor(from) : 0f; k <= (s.loop ? Math.Floor(to) : 0f); k++)
                {
                    float t = at + k;
                    if (!(from < t && t <= to || from == 0f && t == 0f)) continue;
                    foreach (Component c in go.components.ToArray())
                    {
                        if (!(c is MonoBehaviour) || c.destroyed || !Engine.HasMessage(c, e.functionName)) continue;
                        Engine.Call(c, e.functionName, EventArgument(c, e));
                    }
                    if (rt.state != current) return;
                }
            }
        }

        static object EventArgument(Component c, AnimationEvent e)
        {
            Type p = Engine.MessageParameter(c, e.functionName);
            if (p == typeof(int)) return e.intParameter;
            if (p == typeof(float)) return e.floatParameter;
            if (p == typeof(string)) return e.stringParameter;
            if (p == typeof(AnimationEvent)) return e;
            return null;
        }
    }
}
