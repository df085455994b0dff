/*
 * Removes this component when it starts and leaves its GameObject in place.
 */
using UnityEngine;

namespace MeshBrush
{
	public class SaveCombinedMesh : MonoBehaviour
	{
		void Start()
		{
			Destroy(this);
		}
	}
}
