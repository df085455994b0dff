using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// As a Drawable, this requires a MeshCollider, and GetSizeOfMesh works only after the inherited
/// Start has cached the MeshFilter.
/// </summary>
[AddComponentMenu("LorvoZa/Mesh Paint")]
public class MeshPaint : Drawable
{
    public Texture2D specular1;     //!< keep public for dynamic switch between uniform / alpha textures generation
    public Texture2D specular2;     //!< keep public for dynamic switch between uniform / alpha textures generation
    public Texture2D specular3;     //!< keep public for dynamic switch between uniform / alpha textures generation
    public Texture2D specular4;     //!< keep public for dynamic switch between uniform / alpha textures generation

    [HideInInspector]
    public int currentLayerShader;
    [HideInInspector]
    public List<Shader> layerShaders = new List<Shader>();

    void OnDrawGizmos()
    {
    }
}
