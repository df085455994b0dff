// Stand-in of the AssetBundleManager library: the bundle itself (in the engine an AssetBundle),
// here the Resources folder named after the bundle.
using System;

namespace AssetBundles
{
    public class ResourceFolderBundle
    {
        readonly string m_folder;

        public ResourceFolderBundle(string folder)
        {
            m_folder = folder;
        }

        public T LoadAsset<T>(string name) where T : UnityEngine.Object
        {
            return LoadAsset(name, typeof(T)) as T;
        }

        internal UnityEngine.Object LoadAsset(string name, Type type)
        {
            return UnityEngine.Resources.Load(m_folder + "/" + name, type);
        }
    }
}
