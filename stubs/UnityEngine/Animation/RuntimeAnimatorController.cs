// Stand-in of the Unity engine: RuntimeAnimatorController (name, its clips, and the states and transitions
// of its base layer that an Animator runs) and AnimatorOverrideController (a base controller with some of
// its clips replaced, a plain holder). A controller is a data file (Resources, extension .controller):
//   { "states": [ { "name": "attack_01",                 (the first state is the one the layer starts in)
//                   "behaviours": ["ai_attack"],         (StateMachineBehaviour types that sit on the state)
//                   "length": 1,                         (its clip's length in seconds; 1 if not given)
//                   "events": [ { "time": 0.5, "function": "OnFireEvent", "string": "", "int": 0, "float": 0 } ] } ],
//     "transitions": [ { "from": "idle" (a state, a list of states, or "any"), "to": "attack_01",
//                        "when": ["attack", "!summons", "attack_index == 0"] (trigger or bool set, bool
//                                 not set, int or float compared with >, <, == or !=; all must hold),
//                        "exit": 1 (taken only once the state's normalized time reaches it) } ] }
// Comments and trailing commas are allowed; the clips are named after their states.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        AnimationClip[] m_Clips = new AnimationClip[0];

        public virtual AnimationClip[] animationClips
        {
            get { return m_Clips; }
            set { m_Clips = value ?? new AnimationClip[0]; }
        }

        internal sealed class State
        {
            public string name;
            public int shortHash;
            public AnimationClip clip;
            public Type[] behaviours;
        }

        internal sealed class Condition
        {
            public int parameter;
            public string op;         // "" set, "!" not set, or a comparison
            public float value;
        }

        internal sealed class Transition
        {
            public List<State> from;  // null: from any state
            public State to;
            public Condition[] when;
            public float exit = -1f;  // no exit time
        }

        internal readonly List<State> m_States = new List<State>();
        internal readonly List<Transition> m_Transitions = new List<Transition>();

        internal State FindState(string name)
        {
            return m_States.Find(s => s.name == name);
        }

        internal static RuntimeAnimatorController StandInRead(string json)
        {
            RuntimeAnimatorController c = new RuntimeAnimatorController();
            using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
            {
                JsonElement root = doc.RootElement, v;
                foreach (JsonElement e in root.GetProperty("states").EnumerateArray())
                {
                    State s = new State { name = e.GetProperty("name").GetString() };
                    s.shortHash = Animator.StringToHash(s.name);
                    s.clip = new AnimationClip { name = s.name, length = e.TryGetProperty("length", out v) ? v.GetSingle() : 1f };
                    List<AnimationEvent> events = new List<AnimationEvent>();
                    if (e.TryGetProperty("events", out v))
                    {
                        foreach (JsonElement ev in v.EnumerateArray())
                        {
                            JsonElement p;
                            events.Add(new AnimationEvent {
                                time = ev.GetProperty("time").GetSingle(), functionName = ev.GetProperty("function").GetString(),
                                stringParameter = ev.TryGetProperty("string", out p) ? p.GetString() : "",
                                intParameter = ev.TryGetProperty("int", out p) ? p.GetInt32() : 0,
                                floatParameter = ev.TryGetProperty("float", out p) ? p.GetSingle() : 0f });
                        }
                    }
                    s.clip.events = events.ToArray();
                    List<Type> behaviours = new List<Type>();
                    if (e.TryGetProperty("behaviours", out v))
                    {
                        foreach (JsonElement b in v.EnumerateArray())
                        {
                            Type t = PrefabReader.FindType(b.GetString());
                            if (t == null || !typeof(StateMachineBehaviour).IsAssignableFrom(t))
                                Debug.LogError("Animator controller: no StateMachineBehaviour named " + b.GetString());
                            else
                                behaviours.Add(t);
                        }
                    }
                    s.behaviours = behaviours.ToArray();
                    c.m_States.Add(s);
                }
                if (root.TryGetProperty("transitions", out v))
                {
                    foreach (JsonElement e in v.EnumerateArray()) c.m_Transitions.Add(c.ReadTransition(e));
                }
            }
            List<AnimationClip> clips = new List<AnimationClip>();
            foreach (State s in c.m_States) clips.Add(s.clip);
            c.animationClips = clips.ToArray();
            return c;
        }

        Transition ReadTransition(JsonElement e)
        {
            JsonElement v;
            Transition t = new Transition { to = FindState(e.GetProperty("to").GetString()) };
            JsonElement from = e.GetProperty("from");
            if (from.ValueKind == JsonValueKind.Array)
            {
                t.from = new List<State>();
                foreach (JsonElement f in from.EnumerateArray()) t.from.Add(FindState(f.GetString()));
            }
            else if (from.GetString() != "any")
            {
                t.from = new List<State> { FindState(from.GetString()) };
            }
            if (e.TryGetProperty("exit", out v)) t.exit = v.GetSingle();
            List<Condition> when = new List<Condition>();
            if (e.TryGetProperty("when", out v))
            {
                foreach (JsonElement w in v.EnumerateArray())
                {
                    string[] parts = w.GetString().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    string name = parts[0].TrimStart('!');
                    when.Add(new Condition {
                        parameter = Animator.StringToHash(name),
                        op = parts.Length == 3 ? parts[1] : (parts[0].StartsWith("!") ? "!" : ""),
                        value = parts.Length == 3 ? float.Parse(parts[2], CultureInfo.InvariantCulture) : 0f });
                }
            }
            t.when = when.ToArray();
            if (t.to == null || (t.from != null && t.from.Contains(null)))
                Debug.LogError("Animator controller: a transition names a state it does not have: " + e.GetRawText());
            return t;
        }
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<AnimationClip, AnimationClip> m_Overrides = new Dictionary<AnimationClip, AnimationClip>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        AnimationClip[] BaseClips()
        {
            return runtimeAnimatorController != null ? runtimeAnimatorController.animationClips : new AnimationClip[0];
        }

        // The base controller's clips, each replaced by its override when it has one.
        public override AnimationClip[] animationClips
        {
            get
            {
                AnimationClip[] clips = BaseClips();
                AnimationClip[] r = new AnimationClip[clips.Length];
                for (int i = 0; i < clips.Length; i++) r[i] = this[clips[i]] ?? clips[i];
                return r;
            }
        }

        public AnimationClip this[AnimationClip original]
        {
            get
            {
                AnimationClip c;
                return original != null && m_Overrides.TryGetValue(original, out c) ? c : null;
            }
            set { if (original != null) m_Overrides[original] = value; }
        }

        public int overridesCount { get { return BaseClips().Length; } }

        public void GetOverrides(List<KeyValuePair<AnimationClip, AnimationClip>> overrides)
        {
            overrides.Clear();
            foreach (AnimationClip c in BaseClips()) overrides.Add(new KeyValuePair<AnimationClip, AnimationClip>(c, this[c]));
        }
    }
}
