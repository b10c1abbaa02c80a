// Stand-in for the Unity engine (not available here): the Animator. It plays the states of its
// controller (the game's own data files, loaded by RuntimeAnimatorController.Load): a trigger
// moves to the state its transition names, and as the state's clip time passes an animation
// event's time the event's method is called with SendMessage on the same GameObject.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }

    public class RuntimeAnimatorController : Object
    {
        public sealed class State
        {
            public string name;
            public float length;
            /// <summary>The clip starts over when it ends.</summary>
            public bool loop;
            /// <summary>The clip moves its object out of view (a closed panel).</summary>
            public bool offscreen;
            /// <summary>The clip ends by switching its object off.</summary>
            public bool deactivate;
            public readonly List<(float time, string method)> events = new List<(float, string)>();
        }

        internal readonly Dictionary<string, State> states = new Dictionary<string, State>();
        internal readonly List<(string trigger, string from, string to)> transitions = new List<(string, string, string)>();
        internal State defaultState;

        /// <summary>
        /// Reads a controller file: "state NAME LENGTH [loop] [offscreen] [deactivate]", "event TIME
        /// METHOD" (for the state above), "on TRIGGER [from STATE] to STATE", "default STATE";
        /// '#' starts a comment.
        /// </summary>
        public static RuntimeAnimatorController Load(string path)
        {
            var controller = new RuntimeAnimatorController { name = Path.GetFileNameWithoutExtension(path) };
            State last = null;
            string defaultName = null;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Split('#')[0].Trim();
                if (line.Length == 0) continue;
                string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                switch (w[0])
                {
                    case "state":
                        last = new State { name = w[1], length = float.Parse(w[2], CultureInfo.InvariantCulture) };
                        last.loop = w.Contains("loop");
                        last.offscreen = w.Contains("offscreen");
                        last.deactivate = w.Contains("deactivate");
                        controller.states[last.name] = last;
                        if (controller.defaultState == null) controller.defaultState = last;
                        break;
                    case "event":
                        last.events.Add((float.Parse(w[1], CultureInfo.InvariantCulture), w[2]));
                        break;
                    case "on":
                        bool from = w[2] == "from";
                        controller.transitions.Add((w[1], from ? w[3] : null, w[from ? 5 : 3]));
                        break;
                    case "default":
                        defaultName = w[1];
                        break;
                    default:
                        Debug.LogError(path + ": not understood: " + raw);
                        break;
                }
            }
            if (defaultName != null) controller.defaultState = controller.states[defaultName];
            return controller;
        }
    }

    public struct AnimatorStateInfo
    {
        internal RuntimeAnimatorController.State state;
        internal float time;
        public bool IsName(string name) { return state != null && state.name == name; }
        public float normalizedTime { get { return state == null || state.length == 0 ? 1 : time / state.length; } }
        public bool loop { get { return state != null && state.loop; } }
    }

    public class Animator : Behaviour
    {
        RuntimeAnimatorController.State current;
        float stateTime;
        bool justEntered, finished;
        readonly List<string> pending = new List<string>();

        public AnimatorCullingMode cullingMode { get; set; }
        /// <summary>Whether the state playing has moved its object out of view (a closed panel).</summary>
        public bool offscreen { get { return current != null && current.offscreen; } }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void SetTrigger(string name)
        {
            if (isActiveAndEnabled) pending.Add(name);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { state = current, time = stateTime };
        }

        /// <summary>Back to the default state, as when the object is switched on.</summary>
        public void Rebind()
        {
            pending.Clear();
            Enter(runtimeAnimatorController?.defaultState);
        }

        void Enter(RuntimeAnimatorController.State state)
        {
            current = state;
            stateTime = 0;
            justEntered = true;
            finished = false;
        }

        internal void Advance(float deltaTime)
        {
            RuntimeAnimatorController controller = runtimeAnimatorController;
            if (controller == null) return;
            foreach (string trigger in pending.ToList())
            {
                var t = controller.transitions.FirstOrDefault(x => x.trigger == trigger && (x.from == null || x.from == current?.name));
                if (t.to != null) Enter(controller.states[t.to]);
            }
            pending.Clear();
            RuntimeAnimatorController.State state = current;
            if (state == null || finished) return;
            float from = stateTime, to = stateTime + deltaTime;
            bool inclusiveStart = justEntered;
            justEntered = false;
            stateTime = to;
            if (state.loop && state.length > 0)
            {
                for (float start = 0; start <= to; start += state.length)
                    if (!Fire(state, from - start, to - start, inclusiveStart && start == 0)) return;
                stateTime = to % state.length;
                return;
            }
            if (!Fire(state, from, to, inclusiveStart)) return;
            if (to >= state.length)
            {
                finished = true;
                if (state.deactivate) gameObject.SetActive(false);
            }
        }

        /// <summary>Sends the events whose time lies in the window; false once an event changed the state.</summary>
        bool Fire(RuntimeAnimatorController.State state, float from, float to, bool inclusiveStart)
        {
            foreach (var e in state.events)
            {
                bool after = inclusiveStart ? e.time >= from : e.time > from;
                if (!after || e.time > to) continue;
                SendMessage(e.method, null);
                if (current != state || !isActiveAndEnabled) return false;
            }
            return true;
        }
    }
}
