// Stand-in of the Unity engine: Animator. Keeps its parameters (by name or hash), layers and weights, and the
// state each layer is in, whose normalized time advances with the game time and the animator's speed; no
// animation is evaluated. With a controller (RuntimeAnimatorController, read from its data file) the base
// layer runs it as the engine does, in its plainest form, once a frame after the scripts' Update: it starts
// in the controller's first state; takes the first transition whose conditions hold (from any state first,
// then from the current one; a trigger is consumed by the transition that uses it; an exit time waits for the
// state's normalized time), at once with no blending, at most one a frame; sends the object's scripts the
// events of the state's clip whose time has come (the function by name, with the AnimationEvent if it takes
// one); and calls OnStateEnter / OnStateUpdate / OnStateExit of the behaviours that sit on the current
// state, each animator with its own instances. Play / CrossFadeInFixedTime put a layer in a state by name
// (with a controller, a state that it has).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // ---- hashes ----

        static readonly Dictionary<int, string> s_HashNames = new Dictionary<int, string>();
        static uint[] s_Crc;

        // The CRC-32 of the name's UTF-8 bytes: stable across runs and machines.
        public static int StringToHash(string name)
        {
            if (s_Crc == null)
            {
                uint[] table = new uint[256];
                for (uint i = 0; i < 256; i++)
                {
                    uint c = i;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    table[i] = c;
                }
                s_Crc = table;
            }
            if (string.IsNullOrEmpty(name)) return 0;
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name)) crc = s_Crc[(crc ^ b) & 0xFF] ^ (crc >> 8);
            int hash = (int)(crc ^ 0xFFFFFFFFu);
            lock (s_HashNames) s_HashNames[hash] = name;
            return hash;
        }

        static string NameOf(int hash)
        {
            string name;
            lock (s_HashNames) return s_HashNames.TryGetValue(hash, out name) ? name : "";
        }

        // ---- state ----

        sealed class Layer
        {
            public string name;
            public float weight;
            public string state;      // short name of the current state, or null
            public int shortHash, fullHash;
            public float startTime, startNormalized;
            public float eventsFrom;  // the normalized time from which the clip's events are due
        }

        sealed class Param
        {
            public AnimatorControllerParameter info;
            public float f;
            public int i;
            public bool b;
        }

        [NonSerialized] List<Layer> m_Layers;
        [NonSerialized] List<Param> m_Params;
        // The behaviours made for the controller's states, and the animator they were made for: a copy made
        // by Instantiate makes its own and starts over in the first state, as a new animator does.
        [NonSerialized] Dictionary<RuntimeAnimatorController.State, StateMachineBehaviour[]> m_StateBehaviours;
        [NonSerialized] int m_StateBehavioursOf;
        RuntimeAnimatorController m_Controller;
        float m_Speed = 1f;

        List<Layer> Layers
        {
            get
            {
                if (m_Layers == null) m_Layers = new List<Layer> { new Layer { name = "Base Layer", weight = 1f } };
                return m_Layers;
            }
        }

        List<Param> Params { get { return m_Params ?? (m_Params = new List<Param>()); } }

        // Another controller starts over in its first state.
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set
            {
                if (ReferenceEquals(m_Controller, value)) return;
                m_Controller = value;
                m_StateBehaviours = null;
                Layers[0].state = null;
            }
        }

        public Avatar avatar { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public bool logWarnings { get; set; } = true;

        // Changing the speed keeps every layer's normalized time where it is.
        public float speed
        {
            get { return m_Speed; }
            set
            {
                foreach (Layer l in Layers)
                {
                    l.startNormalized = NormalizedTime(l);
                    l.startTime = Time.time;
                }
                m_Speed = value;
            }
        }

        // No root motion: the root stays at the transform and does not move.
        public Vector3 deltaPosition { get { return Vector3.zero; } }
        public Vector3 rootPosition { get { return transform.position; } }

        // ---- layers ----

        /// <summary>Stand-in control: names the layers of this animator (the first is the base layer).</summary>
        public void StandInSetLayers(params string[] names)
        {
            m_Layers = new List<Layer>();
            foreach (string n in names) m_Layers.Add(new Layer { name = n, weight = m_Layers.Count == 0 ? 1f : 0f });
        }

        public int layerCount { get { return Layers.Count; } }

        public string GetLayerName(int layerIndex)
        {
            return ValidLayer(layerIndex) ? Layers[layerIndex].name : "";
        }

        public int GetLayerIndex(string layerName)
        {
            for (int i = 0; i < Layers.Count; i++)
                if (Layers[i].name == layerName) return i;
            return -1;
        }

        public float GetLayerWeight(int layerIndex)
        {
            return ValidLayer(layerIndex) ? Layers[layerIndex].weight : 0f;
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            if (ValidLayer(layerIndex)) Layers[layerIndex].weight = weight;
        }

        bool ValidLayer(int i) { return i >= 0 && i < Layers.Count; }

        // ---- parameters ----

        Param Find(int hash)
        {
            foreach (Param p in Params)
                if (p.info.nameHash == hash) return p;
            return null;
        }

        Param Get(int hash, AnimatorControllerParameterType type)
        {
            Param p = Find(hash);
            if (p == null)
            {
                p = new Param { info = new AnimatorControllerParameter { name = NameOf(hash), type = type, m_NameHash = hash } };
                Params.Add(p);
            }
            return p;
        }

        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
        public void SetFloat(int id, float value) { Get(id, AnimatorControllerParameterType.Float).f = value; }

        // The damped form sets the value at once: no damping is simulated.
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(name, value); }

        public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
        public void SetInteger(int id, int value) { Get(id, AnimatorControllerParameterType.Int).i = value; }

        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value) { Get(id, AnimatorControllerParameterType.Bool).b = value; }

        // A trigger stays set until reset (no transition consumes it).
        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void SetTrigger(int id) { Get(id, AnimatorControllerParameterType.Trigger).b = true; }

        public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
        public void ResetTrigger(int id) { Get(id, AnimatorControllerParameterType.Trigger).b = false; }

        public float GetFloat(string name)
        {
            Param p = Find(StringToHash(name));
            return p != null ? p.f : 0f;
        }

        public bool GetBool(int id)
        {
            Param p = Find(id);
            return p != null && p.b;
        }

        public AnimatorControllerParameter[] parameters
        {
            get
            {
                AnimatorControllerParameter[] r = new AnimatorControllerParameter[Params.Count];
                for (int i = 0; i < r.Length; i++) r[i] = Params[i].info;
                return r;
            }
        }

        public int parameterCount { get { return Params.Count; } }

        public AnimatorControllerParameter GetParameter(int index) { return Params[index].info; }

        // ---- states ----

        float Length(Layer l)
        {
            AnimationClip clip = ClipOf(l);
            return clip != null && clip.length > 0f ? clip.length : 1f;
        }

        float NormalizedTime(Layer l)
        {
            if (l.state == null) return 0f;
            return l.startNormalized + (Time.time - l.startTime) * m_Speed / Length(l);
        }

        // The controller's clip named as the layer's state, if any.
        AnimationClip ClipOf(Layer l)
        {
            if (l.state == null || runtimeAnimatorController == null) return null;
            foreach (AnimationClip c in runtimeAnimatorController.animationClips)
                if (c != null && c.name == l.state) return c;
            return null;
        }

        AnimatorStateInfo Info(Layer l)
        {
            return new AnimatorStateInfo(l.shortHash, l.fullHash, NormalizedTime(l), Length(l));
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return ValidLayer(layerIndex) ? Info(Layers[layerIndex]) : default(AnimatorStateInfo);
        }

        // Transitions are taken at once, so there is never a next state.
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return default(AnimatorStateInfo); }

        public bool IsInTransition(int layerIndex) { return false; }

        public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex) { return default(AnimatorTransitionInfo); }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            AnimationClip clip = ValidLayer(layerIndex) ? ClipOf(Layers[layerIndex]) : null;
            return clip != null ? new AnimatorClipInfo[] { new AnimatorClipInfo(clip, 1f) } : new AnimatorClipInfo[0];
        }

        public AnimatorClipInfo[] GetNextAnimatorClipInfo(int layerIndex) { return new AnimatorClipInfo[0]; }

        // Puts the layer (-1: the base layer) in the named state ("State" or "Layer.State") at normalizedTime;
        // the default (negative infinity) restarts only a different state. With a controller, the base layer
        // goes only to a state of the controller (another name is ignored, as the engine does).
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            int index = layer < 0 ? 0 : layer;
            if (!ValidLayer(index) || string.IsNullOrEmpty(stateName)) return;
            Layer l = Layers[index];
            int dot = stateName.LastIndexOf('.');
            string shortName = dot >= 0 ? stateName.Substring(dot + 1) : stateName;
            if (index == 0 && m_Controller != null)
            {
                if (m_Controller.FindState(shortName) == null) return;
                OwnBehaviours();
            }
            bool same = l.state != null && l.shortHash == StringToHash(shortName);
            if (same && float.IsNegativeInfinity(normalizedTime)) return;
            float start = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
            if (same)
            {
                l.startTime = Time.time;
                l.startNormalized = l.eventsFrom = start;
                return;
            }
            Switch(index, shortName, dot >= 0 ? stateName : l.name + "." + stateName, start);
        }

        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f)
        {
            Play(stateName, layer, 0f);
            int index = layer < 0 ? 0 : layer;
            if (ValidLayer(index)) Layers[index].startNormalized = Layers[index].eventsFrom = fixedTimeOffset / Length(Layers[index]);
        }

        // Steps the animator by deltaTime on top of the game time: every layer's state moves on.
        public void Update(float deltaTime)
        {
            foreach (Layer l in Layers)
                if (l.state != null) l.startNormalized += deltaTime * m_Speed / Length(l);
        }

        // Back to no state in every layer (a controller starts over in its first state) and every parameter
        // at its default.
        public void Rebind()
        {
            foreach (Layer l in Layers) { l.state = null; l.shortHash = 0; l.fullHash = 0; }
            foreach (Param p in Params) { p.f = p.info.defaultFloat; p.i = p.info.defaultInt; p.b = p.info.defaultBool; }
        }

        // ---- the controller ----

        RuntimeAnimatorController.State StateOf(Layer l)
        {
            return l.state != null && m_Controller != null ? m_Controller.FindState(l.state) : null;
        }

        // Behaviours of this animator's own (see m_StateBehaviours).
        void OwnBehaviours()
        {
            if (m_StateBehaviours != null && m_StateBehavioursOf == GetInstanceID()) return;
            if (m_StateBehaviours != null) Layers[0].state = null;
            m_StateBehaviours = new Dictionary<RuntimeAnimatorController.State, StateMachineBehaviour[]>();
            m_StateBehavioursOf = GetInstanceID();
        }

        static readonly MethodInfo s_CreateInstance = typeof(ScriptableObject).GetMethod("CreateInstance", Type.EmptyTypes);

        // The state's behaviours, made (as ScriptableObject.CreateInstance makes them) when it is first entered.
        StateMachineBehaviour[] BehavioursOf(RuntimeAnimatorController.State s)
        {
            if (s == null) return new StateMachineBehaviour[0];
            StateMachineBehaviour[] made;
            if (!m_StateBehaviours.TryGetValue(s, out made))
            {
                made = new StateMachineBehaviour[s.behaviours.Length];
                for (int i = 0; i < made.Length; i++)
                    made[i] = (StateMachineBehaviour)s_CreateInstance.MakeGenericMethod(s.behaviours[i]).Invoke(null, null);
                m_StateBehaviours[s] = made;
            }
            return made;
        }

        // Puts the layer in the state; the base layer's behaviours of a controller are told: the old state's
        // OnStateExit, then the new one's OnStateEnter.
        void Switch(int index, string shortName, string fullName, float normalizedTime)
        {
            Layer l = Layers[index];
            AnimatorStateInfo old = Info(l);
            RuntimeAnimatorController.State from = index == 0 ? StateOf(l) : null;
            l.state = shortName;
            l.shortHash = StringToHash(shortName);
            l.fullHash = StringToHash(fullName);
            l.startTime = Time.time;
            l.startNormalized = l.eventsFrom = normalizedTime;
            RuntimeAnimatorController.State to = index == 0 ? StateOf(l) : null;
            if (to == null) return;
            AnimatorStateInfo now = Info(l);
            foreach (StateMachineBehaviour b in BehavioursOf(from)) Safely(() => b.OnStateExit(this, old, 0));
            foreach (StateMachineBehaviour b in BehavioursOf(to)) Safely(() => b.OnStateEnter(this, now, 0));
        }

        // Player loop message, after the scripts' Update: the controller's step on the base layer.
        void LateUpdate()
        {
            if (m_Controller == null || m_Controller.m_States.Count == 0) return;
            OwnBehaviours();
            Layer l = Layers[0];
            RuntimeAnimatorController.State current = StateOf(l);
            if (current == null)
            {
                Switch(0, m_Controller.m_States[0].name, l.name + "." + m_Controller.m_States[0].name, 0f);
                return;
            }
            float now = NormalizedTime(l);
            SendEvents(l, current, now);
            if (StateOf(l) != current) return;
            RuntimeAnimatorController.Transition next = NextTransition(current, now);
            if (next != null)
            {
                foreach (RuntimeAnimatorController.Condition c in next.when)
                {
                    Param p = Find(c.parameter);
                    if (p != null && p.info.type == AnimatorControllerParameterType.Trigger) p.b = false;
                }
                Switch(0, next.to.name, l.name + "." + next.to.name, 0f);
                return;
            }
            AnimatorStateInfo info = Info(l);
            foreach (StateMachineBehaviour b in BehavioursOf(current))
            {
                if (StateOf(l) != current) break;
                Safely(() => b.OnStateUpdate(this, info, 0));
            }
        }

        RuntimeAnimatorController.Transition NextTransition(RuntimeAnimatorController.State current, float now)
        {
            foreach (RuntimeAnimatorController.Transition t in m_Controller.m_Transitions)
                if (t.from == null && Holds(t, now)) return t;
            foreach (RuntimeAnimatorController.Transition t in m_Controller.m_Transitions)
                if (t.from != null && t.from.Contains(current) && Holds(t, now)) return t;
            return null;
        }

        bool Holds(RuntimeAnimatorController.Transition t, float now)
        {
            if (t.to == null || (t.exit >= 0f && now < t.exit)) return false;
            foreach (RuntimeAnimatorController.Condition c in t.when)
            {
                Param p = Find(c.parameter);
                if (c.op == "" || c.op == "!")
                {
                    if ((p != null && p.b) != (c.op == "")) return false;
                    continue;
                }
                float v = p == null ? 0f : p.info.type == AnimatorControllerParameterType.Int ? p.i : p.f;
                bool holds = c.op == ">" ? v > c.value : c.op == "<" ? v < c.value : c.op == "==" ? v == c.value : v != c.value;
                if (!holds) return false;
            }
            return true;
        }

        // The events of the state's clip from the last frame's time up to now.
        void SendEvents(Layer l, RuntimeAnimatorController.State s, float now)
        {
            float from = l.eventsFrom;
            l.eventsFrom = now;
            foreach (AnimationEvent e in s.clip.events)
            {
                float at = e.time / Length(l);
                if (at < from || at >= now) continue;
                Send(new AnimationEvent {
                    time = e.time, functionName = e.functionName, stringParameter = e.stringParameter,
                    intParameter = e.intParameter, floatParameter = e.floatParameter, animatorStateInfo = Info(l) });
                if (StateOf(l) != s) return;
            }
        }

        // Calls the event's function on every script of the object that has it, with the event if it takes one.
        void Send(AnimationEvent e)
        {
            bool received = false;
            foreach (Component c in gameObject.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                MethodInfo m = Messages.FindMethod(mb.GetType(), e.functionName, 1);
                object[] args = { e };
                if (m == null || m.GetParameters()[0].ParameterType != typeof(AnimationEvent))
                {
                    m = Messages.FindMethod(mb.GetType(), e.functionName, 0);
                    args = null;
                }
                if (m == null) continue;
                received = true;
                Messages.Call(mb, m, args);
            }
            if (!received) Debug.LogError("AnimationEvent '" + e.functionName + "' on " + name + " has no receiver!");
        }

        static void Safely(Action call)
        {
            try
            {
                call();
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }
        }
    }
}
