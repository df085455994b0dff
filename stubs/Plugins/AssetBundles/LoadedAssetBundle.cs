// Stand-in of the AssetBundleManager library: LoadedAssetBundle, a loaded bundle.
namespace AssetBundles
{
    public class LoadedAssetBundle
    {
        public ResourceFolderBundle m_AssetBundle;

        public LoadedAssetBundle(ResourceFolderBundle assetBundle)
        {
            m_AssetBundle = assetBundle;
        }
    }
}
