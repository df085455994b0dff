// Stand-in of the Unity engine: RuntimeAnimatorController (name, its clips) and AnimatorOverrideController
// (a base controller with some of its clips replaced), plain holders.
using System.Collections.Generic;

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
