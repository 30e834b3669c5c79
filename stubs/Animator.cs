// Stand-in for Unity's Animator: parameters and a small state machine that the host fills as an
// animator controller would hold it (states with a length, looping or not; transitions from any
// state on parameter values; animation events; children or colliders switched on for a state's
// length; StateMachineBehaviours told of enter and exit). No clip is sampled.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ScriptableObject : Object { }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        public float length { get; internal set; }
        public float normalizedTime { get; internal set; }
        /// <summary>
        /// This stub only matches the bare state name, unlike Unity, which also accepts the
        /// layer-qualified name.
        /// </summary>
        public bool IsName(string name) { return stateName == name; }
    }

    /// <summary>Host: what an animator controller asset holds.</summary>
    public class AnimatorController
    {
        internal readonly List<AnimatorState> states = new List<AnimatorState>();
        internal string defaultState;

        public AnimatorController(string defaultState, float length = 1f)
        {
            this.defaultState = defaultState;
            State(defaultState, length);
        }

        public AnimatorState State(string name, float length = 1f, bool loop = true, string next = null)
        {
            var s = new AnimatorState { name = name, length = length, loop = loop, next = next };
            states.Add(s);
            return s;
        }

        public AnimatorState Find(string name) { return states.Find(s => s.name == name); }
    }

    public class AnimatorState
    {
        internal string name, next;
        internal float length;
        internal bool loop;
        internal readonly List<(string param, object value)> conditions = new List<(string, object)>();
        internal readonly List<(float time, string method)> events = new List<(float, string)>();
        internal readonly List<string> children = new List<string>();
        internal readonly List<string> colliders = new List<string>();
        internal readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();

        /// <summary>Entered from any state when the parameter has this value (true for a trigger).</summary>
        public AnimatorState When(string param, object value) { conditions.Add((param, value)); return this; }
        public AnimatorState Event(float time, string method) { events.Add((time, method)); return this; }
        public AnimatorState ShowChild(string child) { children.Add(child); return this; }
        public AnimatorState EnableCollider(string child) { colliders.Add(child); return this; }
        public AnimatorState Behaviour(StateMachineBehaviour b) { behaviours.Add(b); return this; }
    }

    public class Animator : Behaviour, ITicker
    {
        public AnimatorController runtimeAnimatorController;
        [NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        [NonSerialized] readonly HashSet<string> triggers = new HashSet<string>();
        [NonSerialized] AnimatorState current;
        [NonSerialized] float stateTime;

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) && v is float f ? f : 0f; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetTrigger(string name) { triggers.Add(name); }

        /// <summary>Host: the parameter values the scripts have set, as the Inspector lists them.</summary>
        public IEnumerable<KeyValuePair<string, object>> Parameters { get { return parameters; } }

        /// <summary>
        /// The state is entered at once and OnStateEnter runs during this call, unlike Unity, where
        /// Play takes effect at the animator's next update.
        /// </summary>
        public void Play(string stateName)
        {
            AnimatorState s = runtimeAnimatorController?.Find(stateName);
            if (s == null) { Debug.LogWarning("Animator.GotoState: State could not be found: " + stateName); return; }
            Enter(s);
        }

        // Playback of a recording is not modelled, so there is nothing to stop.
        public void StopPlayback() { }

        /// <summary>
        /// layerIndex is ignored here, and the one state machine answers for every layer, unlike
        /// Unity, which keeps state per layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (current == null) return new AnimatorStateInfo();
            // Unity's normalizedTime keeps growing past 1, with the integer part counting loops.
            // This stub keeps only the fraction for looping states and stops non-looping ones at
            // 1, so 2.5 lengths into a looping state reads 0.5.
            float t = current.length > 0 ? stateTime / current.length : 1f;
            return new AnimatorStateInfo
            {
                stateName = current.name,
                length = current.length,
                normalizedTime = current.loop ? t - (float)Math.Floor(t) : Math.Min(1f, t)
            };
        }

        void ITicker.Tick(float dt)
        {
            if (runtimeAnimatorController == null) return;
            if (current == null) Enter(runtimeAnimatorController.Find(runtimeAnimatorController.defaultState));
            // A non-looping state plays to its end; looping states take the first transition that holds.
            if (current.loop)
            {
                foreach (AnimatorState s in runtimeAnimatorController.states)
                {
                    if (s == current || s.conditions.Count == 0 || !s.conditions.TrueForAll(Holds)) continue;
                    foreach (var c in s.conditions) triggers.Remove(c.param);
                    Enter(s);
                    break;
                }
            }
            float before = stateTime;
            stateTime += dt;
            AnimatorState playing = current;
            foreach (var e in playing.events)
                if (e.time > before - 1e-6f && e.time <= stateTime + 1e-6f) Host.SendMessage(gameObject, e.method);
            if (current == playing && !playing.loop && stateTime >= playing.length - 1e-6f)
                Enter(runtimeAnimatorController.Find(playing.next ?? runtimeAnimatorController.defaultState));
        }

        bool Holds((string param, object value) c)
        {
            if (triggers.Contains(c.param)) return true;
            return parameters.TryGetValue(c.param, out object v) ? Equals(v, c.value) : c.value is bool b && !b;
        }

        void Enter(AnimatorState s)
        {
            if (current != null)
            {
                AnimatorStateInfo old = GetCurrentAnimatorStateInfo(0);
                Switch(current, false);
                foreach (StateMachineBehaviour b in current.behaviours) b.OnStateExit(this, old, 0);
            }
            current = s;
            stateTime = 0f;
            Switch(s, true);
            foreach (StateMachineBehaviour b in s.behaviours) b.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0);
        }

        void Switch(AnimatorState s, bool on)
        {
            foreach (string n in s.children) Descendant(n)?.gameObject.SetActive(on);
            foreach (string n in s.colliders)
            {
                Collider2D c = Descendant(n)?.gameObject.GetComponent<Collider2D>();
                if (c != null) c.enabled = on;
            }
        }

        Transform Descendant(string childName)
        {
            var stack = new Stack<Transform>();
            stack.Push(transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                if (t.name == childName) return t;
                foreach (Transform c in t.children) stack.Push(c);
            }
            return null;
        }
    }
}
