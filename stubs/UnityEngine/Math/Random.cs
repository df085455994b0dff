// Stand-in of the Unity engine: Random (one global xorshift128 stream; fixed start seed so runs repeat,
// and setting Random.seed restarts the stream).
using System;

namespace UnityEngine
{
    public static class Random
    {
        static int s_seed;
        static uint s_x, s_y, s_z, s_w;

        static Random() { Init(0); }

        static void Init(int seed)
        {
            s_seed = seed;
            s_x = (uint)seed;
            s_y = s_x * 1812433253u + 1u;
            s_z = s_y * 1812433253u + 1u;
            s_w = s_z * 1812433253u + 1u;
        }

        static uint NextUInt()
        {
            uint t = s_x ^ (s_x << 11);
            s_x = s_y;
            s_y = s_z;
            s_z = s_w;
            s_w = s_w ^ (s_w >> 19) ^ t ^ (t >> 8);
            return s_w;
        }

        // The seed last set (setting it restarts the stream).
        public static int seed
        {
            get => s_seed;
            set => Init(value);
        }

        // 0..1, both ends included.
        public static float value => (NextUInt() & 0x7FFFFFu) / (float)0x7FFFFF;

        // min..max, both ends included.
        public static float Range(float min, float max) => min + (max - min) * value;

        // min included, max excluded (returns min when they are equal).
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            long span = (long)max - min;
            if (span > 0) return (int)(min + (long)(NextUInt() % (ulong)span));
            return (int)(min - (long)(NextUInt() % (ulong)(-span)));
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (p.sqrMagnitude <= 1f) return p;
                }
            }
        }
    }
}
