using UnityEngine;

namespace NavMeshExtension
{
	/// <summary>
	/// Paths across portals, as pairs of points: warp to the first point of a pair, then walk to
	/// the second. The game places no portals, so a path is the one pair (start, destination).
	/// </summary>
	public static class PortalManager
	{
		public static Vector3[] GetPath(Vector3 from, Vector3 to)
		{
			return new Vector3[] { from, to };
		}
	}
}
