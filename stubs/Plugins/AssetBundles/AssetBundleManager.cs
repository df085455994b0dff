// Stand-in of the AssetBundleManager library: asset bundles are served from the engine's Resources,
// a bundle being the Resources folder named after it (asset "x" of bundle "b" is Resources "b/x").
// A bundle counts as loaded once an asset was found in it, until UnloadAssetBundle.
using System;
using System.Collections.Generic;

namespace AssetBundles
{
    public static class AssetBundleManager
    {
        static readonly Dictionary<string, LoadedAssetBundle> s_loaded = new Dictionary<string, LoadedAssetBundle>();

        public static bool Initialized { get; private set; }

        public static void InitializeSync()
        {
            Initialized = true;
        }

        /// <summary>The loaded bundle of that name, or null (error stays null: nothing failed).</summary>
        public static LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName, out string error)
        {
            error = null;
            LoadedAssetBundle bundle;
            return assetBundleName != null && s_loaded.TryGetValue(assetBundleName, out bundle) ? bundle : null;
        }

        public static T LoadAssetSync<T>(string assetBundleName, string assetName) where T : UnityEngine.Object
        {
            return LoadAsset(assetBundleName, assetName, typeof(T)) as T;
        }

        /// <summary>The operation is complete when returned (the asset is read at once).</summary>
        public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, Type type)
        {
            return new AssetBundleLoadAssetOperation(LoadAsset(assetBundleName, assetName, type));
        }

        public static void UnloadAssetBundle(string assetBundleName)
        {
            if (assetBundleName != null)
            {
                s_loaded.Remove(assetBundleName);
            }
        }

        static UnityEngine.Object LoadAsset(string assetBundleName, string assetName, Type type)
        {
            if (assetBundleName == null || assetName == null)
            {
                return null;
            }
            ResourceFolderBundle folder = new ResourceFolderBundle(assetBundleName);
            UnityEngine.Object asset = folder.LoadAsset(assetName, type);
            if (asset != null && !s_loaded.ContainsKey(assetBundleName))
            {
                s_loaded[assetBundleName] = new LoadedAssetBundle(folder);
            }
            return asset;
        }
    }
}
