// Stand-in of the AssetBundleManager library: AssetBundleLoadAssetOperation, an asset load to yield
// on; the stand-in reads the asset at once, so it is already done.
using System.Collections;

namespace AssetBundles
{
    public class AssetBundleLoadAssetOperation : IEnumerator
    {
        readonly UnityEngine.Object m_asset;

        internal AssetBundleLoadAssetOperation(UnityEngine.Object asset)
        {
            m_asset = asset;
        }

        public T GetAsset<T>() where T : UnityEngine.Object
        {
            return m_asset as T;
        }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return false;
        }

        public void Reset()
        {
        }
    }
}
