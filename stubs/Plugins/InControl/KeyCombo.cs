// Stand-in of the InControl input library: KeyCombo, the keys of a keyboard binding (all held at once).
using System.Collections.Generic;

namespace InControl
{
    public struct KeyCombo
    {
        Key[] keys;

        /// <summary>
        /// This stub keeps any number of distinct keys in a combo, while InControl's KeyCombo holds
        /// at most eight.
        /// </summary>
        public KeyCombo(params Key[] keys)
        {
            List<Key> list = new List<Key>();
            if (keys != null)
            {
                foreach (Key key in keys)
                {
                    if (key != Key.None && !list.Contains(key))
                    {
                        list.Add(key);
                    }
                }
            }
            this.keys = list.ToArray();
        }

        public int Count
        {
            get { return keys == null ? 0 : keys.Length; }
        }

        public Key Get(int index)
        {
            return keys[index];
        }

        internal bool IsDown
        {
            get
            {
                if (Count == 0)
                {
                    return false;
                }
                foreach (Key key in keys)
                {
                    if (!KeyTable.IsDown(key))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        internal bool WasDown
        {
            get
            {
                if (Count == 0)
                {
                    return false;
                }
                foreach (Key key in keys)
                {
                    if (!KeyTable.WasDown(key))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>Same keys, in any order.</summary>
        internal bool SameKeys(KeyCombo other)
        {
            if (Count != other.Count)
            {
                return false;
            }
            for (int i = 0; i < Count; i++)
            {
                if (System.Array.IndexOf(other.keys, keys[i]) < 0)
                {
                    return false;
                }
            }
            return true;
        }

        internal int KeyHash()
        {
            int hash = 0;
            for (int i = 0; i < Count; i++)
            {
                hash ^= (int)keys[i] * 397;
            }
            return hash;
        }

        public override string ToString()
        {
            if (Count == 0)
            {
                return string.Empty;
            }
            string[] names = new string[keys.Length];
            for (int i = 0; i < keys.Length; i++)
            {
                names[i] = KeyTable.Name(keys[i]);
            }
            return string.Join(" + ", names);
        }
    }
}
