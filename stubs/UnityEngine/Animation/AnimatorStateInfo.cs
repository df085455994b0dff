// Stand-in of the Unity engine: AnimatorStateInfo (the state a layer is in: hashes, normalized time,
// length), AnimatorTransitionInfo and AnimatorClipInfo, plain holders.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(int shortNameHash, int fullPathHash, float normalizedTime, float length)
        {
            this.shortNameHash = shortNameHash;
            this.fullPathHash = fullPathHash;
            this.normalizedTime = normalizedTime;
            this.length = length;
        }

        public int shortNameHash { get; }
        public int fullPathHash { get; }
        public float normalizedTime { get; }
        public float length { get; }

        // True when the name (a short name or a "Layer.State" path) is this state's.
        public bool IsName(string name)
        {
            int h = Animator.StringToHash(name);
            return h != 0 && (h == shortNameHash || h == fullPathHash);
        }
    }

    // Transitions are taken at once, so a transition info is always the empty one.
    public struct AnimatorTransitionInfo
    {
        public float normalizedTime { get; }
    }

    public struct AnimatorClipInfo
    {
        internal AnimatorClipInfo(AnimationClip clip, float weight)
        {
            this.clip = clip;
            this.weight = weight;
        }

        public AnimationClip clip { get; }
        public float weight { get; }
    }
}
