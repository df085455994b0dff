// Stand-in of Unity's Standard Assets image effects: PostEffectsBase, the base of the game's camera
// effects (support check and material creation; nothing is rendered, so effects are supported).
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    [RequireComponent(typeof(Camera))]
    public class PostEffectsBase : MonoBehaviour
    {
        protected bool isSupported = true;

        /// <summary>A material using the shader: the given one if it already does, else a new one; null without a shader.</summary>
        protected Material CheckShaderAndCreateMaterial(Shader s, Material m2Create)
        {
            if (s == null)
            {
                return null;
            }
            if (m2Create != null && m2Create.shader == s)
            {
                return m2Create;
            }
            Material material = new Material(s);
            material.hideFlags = HideFlags.DontSave;
            return material;
        }

        public virtual bool CheckResources()
        {
            return isSupported;
        }

        protected void Start()
        {
            CheckResources();
        }

        protected bool CheckSupport(bool needDepth)
        {
            isSupported = true;
            return isSupported;
        }

        protected void ReportAutoDisable()
        {
            Debug.LogWarning("The image effect " + ToString() + " has been disabled as it's not supported on the current platform.");
        }
    }
}
