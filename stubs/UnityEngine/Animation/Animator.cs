// Stand-in of the Unity engine: Animator. Keeps its parameters (by name or hash), layers and weights, and the
// state each layer was last put in by Play / CrossFadeInFixedTime, whose normalized time advances with the
// game time; no animation is evaluated and there are no transitions. StateMachineBehaviours added with
// StandInAddBehaviour get OnStateExit / OnStateEnter when a layer changes state, and OnStateUpdate every
// frame (its Update, called by the player loop) while the base layer is in a state.
using System;
using System.Collections.Generic;
using System.Text;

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
        [NonSerialized] List<StateMachineBehaviour> m_Behaviours;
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

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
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
        // the default (negative infinity) restarts only a different state.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            int index = layer < 0 ? 0 : layer;
            if (!ValidLayer(index) || string.IsNullOrEmpty(stateName)) return;
            Layer l = Layers[index];
            int dot = stateName.LastIndexOf('.');
            string shortName = dot >= 0 ? stateName.Substring(dot + 1) : stateName;
            string fullName = dot >= 0 ? stateName : l.name + "." + stateName;
            int shortHash = StringToHash(shortName);
            bool same = l.state != null && l.shortHash == shortHash;
            if (same && float.IsNegativeInfinity(normalizedTime)) return;

            AnimatorStateInfo old = Info(l);
            l.state = shortName;
            l.shortHash = shortHash;
            l.fullHash = StringToHash(fullName);
            l.startTime = Time.time;
            l.startNormalized = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
            if (!same) Notify(old, Info(l), index);
        }

        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f)
        {
            Play(stateName, layer, 0f);
            int index = layer < 0 ? 0 : layer;
            if (ValidLayer(index)) Layers[index].startNormalized = fixedTimeOffset / Length(Layers[index]);
        }

        // Steps the animator by deltaTime on top of the game time: every layer's state moves on.
        public void Update(float deltaTime)
        {
            foreach (Layer l in Layers)
                if (l.state != null) l.startNormalized += deltaTime * m_Speed / Length(l);
        }

        // Back to no state in every layer and every parameter at its default.
        public void Rebind()
        {
            foreach (Layer l in Layers) { l.state = null; l.shortHash = 0; l.fullHash = 0; }
            foreach (Param p in Params) { p.f = p.info.defaultFloat; p.i = p.info.defaultInt; p.b = p.info.defaultBool; }
        }

        // ---- state machine behaviours ----

        /// <summary>Stand-in control: attaches a StateMachineBehaviour that gets the state messages.</summary>
        public void StandInAddBehaviour(StateMachineBehaviour behaviour)
        {
            if (m_Behaviours == null) m_Behaviours = new List<StateMachineBehaviour>();
            m_Behaviours.Add(behaviour);
        }

        // Player loop message: the behaviours' OnStateUpdate for the base layer's state.
        void Update()
        {
            if (m_Behaviours == null || Layers[0].state == null) return;
            foreach (StateMachineBehaviour b in m_Behaviours.ToArray())
            {
                try
                {
                    b.OnStateUpdate(this, Info(Layers[0]), 0);
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                }
            }
        }

        void Notify(AnimatorStateInfo old, AnimatorStateInfo now, int layer)
        {
            if (m_Behaviours == null) return;
            foreach (StateMachineBehaviour b in m_Behaviours.ToArray())
            {
                try
                {
                    if (old.shortNameHash != 0) b.OnStateExit(this, old, layer);
                    b.OnStateEnter(this, now, layer);
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                }
            }
        }
    }
}
