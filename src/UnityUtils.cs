/*
 * Static helpers for vector and angle math, transform hierarchy searches, gizmo drawing, terrain
 * splat sampling, NavMesh point finding, layer and bitmask tests, shuffling and UI measurement.
 * Almost every method is self-contained, taking everything it needs as parameters and touching
 * only Unity's global services (Random, NavMesh, EventSystem, Gizmos). The few that call each
 * other form short chains, such as GetTerrainDominantTexture over GetTerrainTextureMix and
 * DrawColliderGizmos over the two transformed gizmo drawers. The gizmo helpers leave Gizmos.matrix
 * and Gizmos.color set, so later gizmo calls in the same draw inherit them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;


public static class UnityUtils {

	/// <summary>
	/// True when any one component is NaN or either infinity.
	/// </summary>
	public static bool NanOrInfinity(Vector3 vec) {
		return float.IsNaN(vec.x) || float.IsInfinity(vec.x) ||
			float.IsNaN(vec.y) || float.IsInfinity(vec.y) ||
			float.IsNaN(vec.z) || float.IsInfinity(vec.z);
	}

	//https://wiki.unity3d.com/index.php/Averaging_Quaternions_and_Vectors
	public static Quaternion Avarage(this Quaternion[] quaternions) {
		// Null or empty input gives identity and a single element is returned as is. Otherwise
		// each rotation is slerped 1/n of the way from identity and the results are multiplied
		// together, which approximates the mean; with two inputs, each contributes half its
		// rotation.
		if (quaternions == null || quaternions.Length < 1) {
			return Quaternion.identity;
		}
		if (quaternions.Length < 2) {
			return quaternions[0];
		}
		int cumulativeAmount = quaternions.Length;
		float weight = 1f / cumulativeAmount;
		Quaternion result = Quaternion.identity;
		for (int i = 0; i < cumulativeAmount; i++) {
			result *= Quaternion.Slerp(Quaternion.identity, quaternions[i], weight);
		}
		return result;
	}
	
	/// <summary>
	/// Checks go itself first and then walks up through its parents; returns null once the root is
	/// passed without a match.
	/// </summary>
	public static GameObject FindTagInParent(GameObject go, string tag) {
		if (go.tag == tag) {
			return go;
		}
		
		if (go.transform.parent == null) {
			return null;
		}
		
		return FindTagInParent(go.transform.parent.gameObject, tag);
	}
	
	/// <summary>
	/// The Vector2 arguments are widened to Vector3 with z = 0, so the cross product's z gives the
	/// turn direction. A negative z maps the angle into (180, 360), for example from (1,0) to
	/// (0,-1) gives 90 with cross z = -1, so 270.
	/// </summary>
	public static float PreciseAngle(Vector2 from, Vector2 to) {
		float angle = Vector2.Angle(from, to);
		var cross = Vector3.Cross(from, to);
		if (cross.z < 0.0) {
			angle = 360.0f - angle;
		}
		
		return angle;
	}

	/// <summary>
	/// Prefers the length of the first clip currently playing on the layer and falls back to the
	/// state's own length when no clip info is returned.
	/// </summary>
	public static float GetStateLength(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		AnimatorClipInfo[] animatorInfo = animator.GetCurrentAnimatorClipInfo(layerIndex);
		if (animatorInfo.Length > 0) {
			return animatorInfo[0].clip.length;
		}

		return stateInfo.length;
	}

	/// <summary>
	/// Zeroing y on the by-value copies flattens the vector onto the XZ plane without changing the
	/// caller's vectors.
	/// </summary>
	public static Vector3 DirectionXZ(Vector3 a, Vector3 b) {
		a.y = 0;
		b.y = 0;
		return (a - b);
	}

	public static float DistanceXZ(Vector3 a, Vector3 b) {
		// Returns the squared horizontal distance, so compare it against squared thresholds.
		return DirectionXZ(a, b).sqrMagnitude;
	}

	public static Vector3 Forward2D(Vector3 forward) {
		return Vector3.ProjectOnPlane(forward, Vector3.up);
	} 
	
	// https://math.stackexchange.com/questions/128991/how-to-calculate-the-area-of-a-3d-triangle
	public static float Area2D(Vector3 A, Vector3 B, Vector3 C) {
		// The y component of the cross product is twice the area of the triangle projected onto
		// XZ. For A=(0,0,0), B=(1,0,0), C=(0,0,1): cross y = -1, so the area is 0.5.
		return Mathf.Abs(Vector3.Cross((A-B),(A-C)).y)*0.5f;
	}
	
    public static Vector3 RandomPointInTriangle(Vector3 A, Vector3 B, Vector3 C, RandomGenerator randGen = null)
    {
        float r1 = RandomGenerator.Range(0f, 1f, randGen);
        float r2 = RandomGenerator.Range(0f, 1f, randGen);

        // Points with r1 + r2 > 1 fall in the other half of the unit square, so reflecting them
        // keeps the sample uniform inside the triangle; r1=0.7, r2=0.6 becomes 0.3, 0.4, leaving A
        // a weight of 0.3.
        if (r1 + r2 > 1)
        {
            r1 = 1 - r1;
            r2 = 1 - r2;
        }

        float A_s = 1 - r1 - r2;
        float B_s = r1;
        float C_s = r2;

        return (A_s * A) + (B_s * B) + (C_s * C);
    }
	
	public static Vector3 TriangleCenter(Vector3 A, Vector3 B, Vector3 C) {
		return (A+B+C)/3f;
	}

	public static Vector3 RandomForward() {
		// Rotates the left vector about the up axis by a random 0 to 360 degrees, so the result is
		// a unit vector in the XZ plane.
		return Quaternion.AngleAxis(UnityEngine.Random.Range(0f, 360f), Vector3.up)*Vector3.left;
	}

	public static void OpenSaveDataDirectory() {
		string openSavePath = StandaloneSerialization.SaveDirectoryName + "/";
		// explorer.exe is given a backslash path ending in a separator, which is why the slash is
		// appended before the swap.
		openSavePath = openSavePath.Replace('/', '\\');
        Process.Start("explorer.exe", openSavePath);
	}
	
	public static Bounds CalculateSceneBounds() {
		Renderer[] renders = GameObject.FindObjectsOfType<Renderer>();
		// Starting from a zero-size box at the origin means the origin is always inside the
		// result, even with no renderers.
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		foreach(var e in renders){
			b.Encapsulate(e.bounds);
		}
		return b;
	}
	
	public static Bounds CalculateBounds<T>(GameObject go, bool includeInactiveRenderers = false) where T : Renderer
	{
		// The box starts at the object's own position, so that point is always enclosed.
		Bounds retBounds = new Bounds(go.transform.position, Vector3.zero);

		T[] renders = go.GetComponentsInChildren<T>(includeInactiveRenderers);
		foreach (T render in renders)
		{
			// Skips near-empty renderers whose extents are shorter than 0.1 units, since 0.01 is
			// compared against the squared length.
			if (render.bounds.extents.sqrMagnitude < 0.01f) continue;
			retBounds.Encapsulate(render.bounds);
		}
		return retBounds;
	}

	public static void DrawTransformedCubeGizmo(Transform transform, Color color, bool selected, Vector3 center, Vector3 size)
	{
		// Draws in the transform's local space, so center and size are given as collider-local
		// values.
		var newMatrix = Matrix4x4.TRS( transform.position, transform.rotation, transform.lossyScale ) ;
		Gizmos.matrix = newMatrix;

		Gizmos.color = color;
		// Unselected shapes get a solid fill plus a half-alpha wire outline; selected ones get
		// only a full-color wire outline.
		if (!selected)
		{
			Gizmos.DrawCube(center, size);
			Gizmos.color = new Color(color.r,color.g,color.b,color.a * 0.5f);
		}
		Gizmos.DrawWireCube(center, size);
	}

	public static void DrawTransformedSphereGizmo(Transform transform, Color color, bool selected, Vector3 center, float size, float heigth = 0)
	{
		// The height stretches only the y scale, by a factor of 1 + heigth; a y scale of 1 with
		// heigth 2 becomes 3.
		var lossyScale = new Vector3(transform.lossyScale.x, transform.lossyScale.y + transform.lossyScale.y * heigth, transform.lossyScale.z);

		var newMatrix = Matrix4x4.TRS( transform.position, transform.rotation, lossyScale ) ;
		Gizmos.matrix = newMatrix;
		
		Gizmos.color = color;
		if (!selected)
		{
			Gizmos.DrawSphere(center, size);
			Gizmos.color = new Color(color.r,color.g,color.b,color.a * 0.5f);
		}
		Gizmos.DrawWireSphere(center, size);
	}

	public static void DrawColliderGizmos(Transform transform, Collider col, Color color, bool selected = false)
	{
		// Box is looked up on the collider's GameObject and sphere only when there is no box; a
		// capsule is tested separately through the cast and drawn as a sphere stretched by its
		// height.
		var bCol = col.GetComponent<BoxCollider>();
		if (bCol)
		{
			DrawTransformedCubeGizmo(transform, color, selected, bCol.center, bCol.size);
		}
		else
		{
			var sCol = col.GetComponent<SphereCollider>();
			if (sCol)
			{
				DrawTransformedSphereGizmo(transform, color, selected, sCol.center,
					sCol.radius);
			}
		}
		
		var cCol = col as CapsuleCollider;
		if (cCol)
		{
			DrawTransformedSphereGizmo(transform, color, selected, cCol.center, cCol.radius, cCol.height);
		}
	}
	
	public static void DrawNavMeshObstacleGizmos(Transform transform, UnityEngine.AI.NavMeshObstacle col, Color color, bool selected = false)
	{
		// Only Box and Capsule obstacles are drawn; any other shape draws nothing.
		switch (col.shape)
		{
		case UnityEngine.AI.NavMeshObstacleShape.Box:
			DrawTransformedCubeGizmo(transform, color, selected, col.center, col.size);
			break;
		case UnityEngine.AI.NavMeshObstacleShape.Capsule:
			DrawTransformedSphereGizmo(transform, color, selected, col.center, col.radius, col.height);
			break;
		}
	}

	public static Transform FindTransformRecursive(string name, Transform root)
	{
		// A depth-first, pre-order search that never matches root itself, so each subtree is fully
		// searched before the next sibling.
		for (int i = 0; i < root.childCount; i++)
		{
			var child = root.GetChild(i);
			if (child.name == name)
			{
				return child;
			}

			child = FindTransformRecursive(name, child);
			if (child != null)
			{
				return child;
			}
		}
		return null;
	}


	public static bool IsTransformChildRecursive(Transform t, Transform root)
	{
		// Returns false when t is root itself, because only descendants are compared.
		for (int i = 0; i < root.childCount; i++)
		{
			var child = root.GetChild(i);
			if (child == t)
			{
				return true;
			}

			bool isChild = IsTransformChildRecursive(t, child);
			if (isChild)
			{
				return true;
			}
		}
		return false;
	}
	
	public static Transform Search(this Transform target, string name, bool onlyActive = false)
	{
		// Unlike FindTransformRecursive, target itself can match and it is never filtered by
		// onlyActive.
		if (target.name == name)
		{
			return target;
		}
		
		for (int i = 0; i < target.childCount; ++i)
		{
			var child = target.GetChild(i);
			// Skipping an inactive child also skips its entire subtree, because activeSelf is
			// checked before recursing.
			if (onlyActive && !child.gameObject.activeSelf)
				continue;

			var result = Search(target.GetChild(i), name, onlyActive);
			if (result != null) 
				return result;
		}
		return null;

	}
	
	public static float[] GetTerrainTextureMix(Terrain terrain, Vector3 worldPos)
	{    
		TerrainData terrainData = terrain.terrainData;
		Vector3 terrainPos = terrain.transform.position;
    
		// Maps the world position to a fraction of the terrain size and then to an alphamap cell;
		// for size 100, alphamapWidth 512 and an offset of 50, mapX is 256.
		int mapX = (int) (((worldPos.x - terrainPos.x) / terrainData.size.x) * terrainData.alphamapWidth);
		int mapZ = (int) (((worldPos.z - terrainPos.z) / terrainData.size.z) * terrainData.alphamapHeight);
		// Positions outside the terrain return null instead of letting GetAlphamaps throw.
		if(mapX < 0 || mapZ < 0 || mapX + 1 > terrainData.alphamapWidth || mapZ + 1 > terrainData.alphamapHeight)
		{
			return null;
		}
		
		// Get a multi-dimensional array
		float[,,] splatmapData = terrainData.GetAlphamaps(mapX, mapZ, 1, 1);

		// This[0,0] is used as this example uses 1x1 alphamap points.
		// Extract the 3D array data to a 1D array:
		float[] cellMix = new float[splatmapData.GetUpperBound(2) + 1];
		// One weight per splat layer at that cell, copied out of the 1x1 sample.
		for(int n=0; n<cellMix.Length; ++n){
			cellMix[n] = splatmapData[0,0,n];
		}
		return cellMix; // Primary texture is the index with the highest float(0-1) value
	} 
	
	public static Vector2 MapToBounds(Bounds mapBounds, Vector3 terrainPosition, Vector3 worldPos, Vector3 refPos) {
		// The offset is measured from the minimum corner of the minimap controller's bounds,
		// divided by mapBounds' size and scaled by refPos. The result is not clamped, so points
		// outside give values below 0 or above refPos.
		float x = (worldPos.x - (MiniMapConroller.Instance.minimapBounds.center.x - MiniMapConroller.Instance.minimapBounds.extents.x)) / mapBounds.size.x * refPos.x;
		float z = (worldPos.z - (MiniMapConroller.Instance.minimapBounds.center.z - MiniMapConroller.Instance.minimapBounds.extents.z)) / mapBounds.size.z * refPos.y;
		return new Vector2(x, z);
	}
	
	public static bool IsInBoundsTopDown(Bounds bounds, Vector3 position) {
		// Inclusive on all edges and ignores y entirely.
		return position.x >= bounds.min.x && position.x <= bounds.max.x && position.z >= bounds.min.z && position.z <= bounds.max.z;
	}
	
	public static Vector2 MapToTerrain(Terrain terrain, Vector3 worldPos, Vector2 refPos)
	{    
		TerrainData terrainData = terrain.terrainData;
		Vector3 terrainPos = terrain.transform.position;
    
		// The terrain fraction is scaled by refPos; a terrain 100 wide at x=0 with worldPos.x=25
		// and refPos.x=200 gives 50.
		var x = (worldPos.x - terrainPos.x) / terrainData.size.x * refPos.x;
		var z = (worldPos.z - terrainPos.z) / terrainData.size.z * refPos.y;
		return new Vector2(x, z);
	} 

	public static int GetTerrainDominantTexture(Terrain terrain, Vector3 worldPos)
	{
		float[] textureMix = GetTerrainTextureMix(terrain, worldPos);
		// An off-terrain position gives index 0, the same as the first layer.
		if (textureMix == null)
		{
			return 0;
		}
		
		float maxMix = 0f;
		int maxMixIndex = 0;

		for (int n = 0; n < textureMix.Length; n++)
		{
			// The strict comparison keeps the lowest index on ties, and all-zero weights also
			// yield 0.
			if (textureMix[n] > maxMix)
			{
				maxMixIndex = n;
				maxMix = textureMix[n];
			}
		}

		return maxMixIndex;
    }

    public static Vector3 GetClosestPointOnNavMesh(Vector3 center, float minRange = 0.001f, float maxRange = 0.1f)
    {
        NavMeshHit closestHit;
        // Makes up to 30 random offsets between minRange and maxRange around center, each snapped
        // to the NavMesh within 1 unit; center is returned unchanged if none hits.
        for (int i = 0; i < 30; i++)
        {
            var rngRange = minRange + (maxRange - minRange) * Random.value;
            var rngRadius = UnityEngine.Random.Range(0f, 360f);
            var rngDirection = new Vector3(Mathf.Sin(rngRadius), 0, Mathf.Cos(rngRadius));
            var potentialPoint = center + rngDirection * rngRange;
            if (NavMesh.SamplePosition(potentialPoint, out closestHit, 1f, NavMesh.AllAreas))
            {
                return closestHit.position;
            }
        }

        return center;
    }

	public static Vector3 GetPointOnNavMeshOrEdge(Vector3 center, float minRange, float maxRange, int attempts = 5)
	{
		float from = UnityEngine.Random.Range(0f, 360f);
		// The attempts are spread evenly around a random start; attempts of 0 makes the loop skip
		// and returns center.
		float step = 360f / attempts;
		NavMeshHit closestHit;
		for (int i = 0; i < attempts; i++)
		{
			var rngRange = minRange + (maxRange - minRange) * Random.value;
			
			var rngDirection = new Vector3(Mathf.Sin(from), 0, Mathf.Cos(from));
			var potentialPoint = center + rngDirection * rngRange;
			if (NavMesh.SamplePosition(potentialPoint, out closestHit, 1f, NavMesh.AllAreas))
			{
				return closestHit.position;
			}

			// When sampling fails, the nearest NavMesh edge is used instead, so the first attempt
			// that reaches either one wins.
			if (NavMesh.FindClosestEdge(potentialPoint, out closestHit, NavMesh.AllAreas))
			{
				return closestHit.position;
			}

			from += step;
		}
 
		return center;
	}
	
	public static bool IsNavMeshPathClean(Transform source, Transform target, RPGSkill.CastPathRequirement castPathRequirement)
	{
		switch (castPathRequirement)
		{
		case RPGSkill.CastPathRequirement.RequireCleanRay:
		{
			NavMeshHit hit;
			// NavMesh.Raycast returns true when it hits a NavMesh edge before the target, which
			// counts as blocked.
			if (NavMesh.Raycast(source.position, target.position, out hit, NavMesh.AllAreas))
			{
				return false;
			}
			return true;
		}
		case RPGSkill.CastPathRequirement.RequireCleanPath:
		{
			var path = new NavMeshPath();
			// Only a complete path can succeed; partial or invalid paths and a failed calculation
			// return false.
			if (NavMesh.CalculatePath(source.position, target.position, NavMesh.AllAreas, path))
			{
				if(path.status == NavMeshPathStatus.PathComplete)
				{
					if (path.corners == null) 
						return false;
							
					float totaldist = 0f;
					for( int i = 1; i < path.corners.Length; i++ )
					{
						totaldist += Utils.DistanceSq( path.corners[i-1], path.corners[i] );
					}
					// Sums Utils.DistanceSq over consecutive corners and takes the root, so the
					// check only rejects paths of essentially zero length, such as source and
					// target at the same point.
					totaldist = Mathf.Sqrt(totaldist);
						
					return totaldist > 0.0001f;
				}
			}
			return false;
		}
		}
		// Any other requirement value returns false.
		return false;
	}

	public static Vector3 GetForwardPointOnNavMeshOrEdge(Vector3 center, Vector3 forward, float minRange, float maxRange)
	{
		var rngRange = minRange + (maxRange - minRange) * Random.value;
			
		// forward is not normalized here, so its length scales the distance.
		var potentialPoint = center + forward * rngRange;
		NavMeshHit closestHit;
		if (NavMesh.SamplePosition(potentialPoint, out closestHit, 1f, NavMesh.AllAreas))
		{
			return closestHit.position;
		}

		if (NavMesh.FindClosestEdge(potentialPoint, out closestHit, NavMesh.AllAreas))
		{
			return closestHit.position;
		}

		return center;
	}
	
	public static bool IsPointOnNavMesh(Vector3 point)
	{
		NavMeshHit closestHit;
		// Counts as on the NavMesh if any NavMesh point lies within 1 unit.
		if (NavMesh.SamplePosition(point , out closestHit, 1f, NavMesh.AllAreas))
		{
			return true;
		}
		return false;
	}
	
	public static Vector3 GetPointInCircleHorizontal(Vector3 center, float radius)
	{
		// The integer Range overload excludes its maximum, so the angle is a whole number from 0
		// to 360 degrees.
		var angle = Random.Range(0, 361);
		var x = center.x + radius * Mathf.Cos(angle*Mathf.Deg2Rad);
		var z = center.z + radius * Mathf.Sin(angle*Mathf.Deg2Rad);
      
		return new Vector3() { x = x, y = center.y, z = z };

	} 
	
	public static Vector3 GetPointInCircleSteppedHorizontal(Vector3 center, float radius, int maxCount, int thisCount)
	{
		// Integer division runs before the +1; maxCount 4 gives a step of 91, so thisCount 2 lands
		// at 183 degrees. A maxCount of 0 throws DivideByZeroException.
		int anglestep = 360 / maxCount + 1;
		var angle = anglestep * thisCount + 1;
		
		var x = center.x + radius * Mathf.Cos(angle*Mathf.Deg2Rad);
		var z = center.z + radius * Mathf.Sin(angle*Mathf.Deg2Rad);
      
		return new Vector3() { x = x, y = center.y, z = z };
	} 
	
	public static Vector3 GetStepPointInCircleHorizontal(Vector3 center, float radius, int projectilesCount, int projectileIndex)
	{
		// Uses the same formula as GetPointInCircleSteppedHorizontal: 8 projectiles give a step of
		// 46, so index 3 lands at 139 degrees.
		int anglestep = 360 / projectilesCount + 1;
		var angle = anglestep * projectileIndex + 1;
		
		var x = center.x + radius * Mathf.Cos(angle*Mathf.Deg2Rad);
		var z = center.z + radius * Mathf.Sin(angle*Mathf.Deg2Rad);
      
		return new Vector3() { x = x, y = center.y, z = z };
	} 
	

	public static void MailTo(string email, string subject, string body) {
		// Any exception from escaping or opening the URL is swallowed, so a failure gives no
		// feedback.
		try {
			string subjectEscaped = EscapeURL(subject);
			string bodyEscaped = EscapeURL(body);
			Application.OpenURL("mailto:" + email + "?subject=" + subjectEscaped + "&body=" + bodyEscaped);
		}
		catch (Exception) {
		}
	}
	
	public static string EscapeURL(string url)
	{
		return WWW.EscapeURL(url).Replace("+", "%20");
	}
	
	public static IList<GameObject> FindObjectsInLayers(GameObject root, LayerMask mask) {
		List<GameObject> retObjects = new List<GameObject>();
		UnityEngine.Object[] transforms;
		// A null root searches every active GameObject in the loaded scenes, while a given root
		// also includes its inactive children.
		if (root != null) {
			transforms = root.transform.GetComponentsInChildren(typeof(GameObject), true);
		}
		else
		{
			transforms = GameObject.FindObjectsOfType(typeof(GameObject));
		}
		foreach (UnityEngine.Object obj in transforms) {
			var t = obj is GameObject ? ((GameObject)obj).transform : ((Component)obj).transform;
			if (UnityUtils.IsInLayer(t.gameObject.layer, mask)) {
				retObjects.Add(t.gameObject);
			}
		}
		return retObjects;
	}
	
	public static int FindMaxSortOrder(GameObject root, LayerMask mask, string layer) {
		UnityEngine.Object[] transforms;
		if (root != null) {
			var comps = root.transform.GetComponentsInChildren(typeof(GameObject), true);
			transforms = new UnityEngine.Object[comps.Length];
			for (int i = 0; i < comps.Length; i++)
			{
				transforms[i] = comps[i].gameObject;
			}
		}
		else
		{
			transforms = GameObject.FindObjectsOfType(typeof(GameObject)) as UnityEngine.Object[];
		}

		// Starting at 0 means negative sorting orders are never returned; with no matching sprite
		// the result is 0.
		int maxSortOrder = 0;
		
		foreach (UnityEngine.Object obj in transforms) {
			var go = ((GameObject)obj);
			if (IsInLayer(go.layer, mask)) {
				SpriteRenderer renderer = go.GetComponent<SpriteRenderer>();
				if (renderer && renderer.sortingLayerName == layer) {
					maxSortOrder = Math.Max(maxSortOrder, renderer.sortingOrder);
				}
			}
		}
		return maxSortOrder;
	}
	
	public static int CompareBySortingLayer(GameObject g1, GameObject g2) {
		SpriteRenderer s1 = g1.GetComponent<SpriteRenderer>();
		SpriteRenderer s2 = g2.GetComponent<SpriteRenderer>();
		// Orders by sorting layer ID and then by sorting order; objects without a SpriteRenderer
		// sort before those with one.
		if(s1 && s2)
		{
			if (s1.sortingLayerID < s2.sortingLayerID) return -1;
			if (s1.sortingLayerID > s2.sortingLayerID) return  1;

			if (s1.sortingOrder < s2.sortingOrder) return -1;
			if (s1.sortingOrder > s2.sortingOrder) return  1;
			
			return 0;
		}
		if (s1) return  1;
		if (s2) return -1;
		return  0;
	}

	public static bool IsInLayer(int layer, LayerMask mask) {
		// Tests the layer's bit in the mask; layer 8 checks bit value 256.
		return ((1 << layer)&mask.value) != 0;
	}

	public static bool IsInNavArea(int area, int areaMask) {
		return ((1 << area)&areaMask) != 0;
	}

	// overlays mask on value and returns true if any area is in common
	public static bool Unmask(int value, int mask) {
		// Non-zero when value and mask share any set bit.
		return (value & mask) != 0;
	}
	
	public static bool Unmask(uint value, uint mask) {
		return (value & mask) != 0;
	}
	
	/// <summary>
	/// value must be a boxed uint, or the unboxing cast throws InvalidCastException.
	/// </summary>
	public static bool Unmask(object value, uint mask) {
		return ((uint)value & mask) != 0;
	}
	
	public static bool IsInUi(GameObject obj) {
		// Raycasts all UI at the current mouse position and reports whether obj is among the hits;
		// it needs EventSystem.current to exist.
		PointerEventData eventData = new PointerEventData(EventSystem.current);
		eventData.position = Input.mousePosition;
		List<RaycastResult> results = new List<RaycastResult>();
		
		EventSystem.current.RaycastAll(eventData, results);
		bool retVal = false;
		if (results.Count > 0) {
			foreach (var result in results) {
				if (result.gameObject.Equals(obj)) {
					retVal = true;
				}
			}
		}
		return retVal;
	}
	
	/// <summary>
	/// A marker attribute with no data.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public  class HiddenField : System.Attribute
	{
		public HiddenField()
		{
		}
	}
	
	public static void SetLayerRecursively(this GameObject obj, int layer, Func<Transform, bool> condition = null)
	{
		// The root always gets the layer. A child for which condition returns true is skipped
		// along with its entire subtree.
		obj.layer = layer;
		
		foreach (Transform child in obj.transform)
		{
			if (condition != null && condition(child))
			{
				continue;
			}
			child.gameObject.SetLayerRecursively(layer, condition);
		}
	}
	
	public static float SignedAngleBetween(Vector3 a, Vector3 b, Vector3 n) {
		 // angle in [0,180]
		float angle = Vector3.Angle(a, b);
		// The sign comes from which side of the plane with normal n the cross product lies on;
		// Mathf.Sign returns 1 for 0, so collinear vectors give a positive angle.
		float sign = Mathf.Sign(Vector3.Dot(n, Vector3.Cross(a, b)));
 
		// angle in [-179,180]
		float signed_angle = angle * sign;
		return signed_angle;
	}

	public static float ComputeSize (string text, Text textWindow, GUIStyle gui_style, Font forcedFont = null)
	{
		GUIContent gui_content = new GUIContent(text);
		// Overwrites the caller's gui_style font, size, style and wrapping as a side effect,
		// copying them from the UI Text so the measured height matches it.
		gui_style.font = forcedFont == null ? textWindow.font : forcedFont;
		gui_style.fontSize = textWindow.fontSize;
		gui_style.fontStyle = textWindow.fontStyle;
		gui_style.wordWrap = true;
		
		float height = 0;
        // The height is measured at the Text's current rect width, so it changes once layout
        // resizes the rect; one unit is added to the result.
        height = gui_style.CalcHeight (gui_content, textWindow.GetComponent<RectTransform> ().rect.width);

		return height + 1;
	}

	public static List<T> GetAllObjectsInScene<T>(bool bOnlyRoot = false) where T : MonoBehaviour
	{
		// FindObjectsOfTypeAll also returns prefab assets and hidden objects, so the loop filters
		// them.
		var allObjs = Resources.FindObjectsOfTypeAll<T>();
	 
		// Only want objects that are in the current scene, not prefabs
		var liveObjs = new List<T>();
		foreach (var go in allObjs)
		{
			if (bOnlyRoot && go.transform.parent != null) continue;

			
			// Only these exact flag values are excluded; an object with a combination of other
			// flags still passes.
			if (go.hideFlags == HideFlags.NotEditable || HideFlags.HideAndDontSave == go.hideFlags || HideFlags.HideInHierarchy == go.hideFlags)
			{
				continue;
			}
			
			
			liveObjs.Add(go);
		}

		return liveObjs;
	}
	
	
	public static List<UnityEngine.Object> GetAllGameObjectsInScene(bool bOnlyRoot) 
	{
		var allObjs = Resources.FindObjectsOfTypeAll<GameObject>();
	 
		// Only want objects that are in the current scene, not prefabs
		var liveObjs = new List<UnityEngine.Object>();
		foreach (var go in allObjs)
		{
			if (bOnlyRoot && go.transform.parent != null) continue;

			
			if (go.hideFlags == HideFlags.NotEditable || HideFlags.HideAndDontSave == go.hideFlags || HideFlags.HideInHierarchy == go.hideFlags)
			{
				continue;
			}
			
			
			liveObjs.Add(go);
		}

		return liveObjs;
	}

	public static float GetAnimatorSpeed(float spd)
	{
		// Keeps the speed above zero so animation never fully stops or runs backward; 0 or -1
		// becomes 0.0001.
		return Mathf.Max(spd, 0.0001f);
	}
	
	public static void Shuffle<T>(T[] array)
	{
		int n = array.Length;
		for (int i = 0; i < n; i++)
		{
			// A Fisher-Yates shuffle: the integer Range excludes n, so r is drawn from i to n-1
			// and every order is equally likely.
			int r = UnityEngine.Random.Range(i, n);
			T t = array[r];
			array[r] = array[i];
			array[i] = t;
		}
	}
	
		
	public static void Shuffle<T>(List<T> array)
	{
		int n = array.Count;
		for (int i = 0; i < n; i++)
		{
			int r = UnityEngine.Random.Range(i, n);
			T t = array[r];
			array[r] = array[i];
			array[i] = t;
		}
	}
	
	public static void Shuffle<T>(T[] array, RandomGenerator rg)
	{
		int n = array.Length;
		for (int i = 0; i < n; i++)
		{
			// Uses the given generator so the order can be reproduced from a seed.
			int r = RandomGenerator.Range(i, n, rg);
			T t = array[r];
			array[r] = array[i];
			array[i] = t;
		}
	}

	public static bool FastApproximately(float a, float b, float threshold)
	{
		// The absolute difference is compared inclusively, so a difference exactly equal to
		// threshold counts as equal.
		return ((a < b) ?
			(b - a) :
			(a - b)) <= threshold;
	}
	
	public static bool IsRunWithCommandLineArg(string argName)
	{
		string[] commandLine = System.Environment.GetCommandLineArgs();
		for (int i = 0; i < commandLine.Length; i++)
		{
			// An exact, case-sensitive match on a whole argument, and the first element may be the
			// program path.
			if (commandLine[i] == argName)
				return true;
		}
		return false;
	}

	public static Vector2 SmoothStep(Vector2 from, Vector2 to, float t)
	{
		// from is a by-value copy, so reusing it as the result leaves the caller's vector
		// unchanged.
		from.x = Mathf.SmoothStep(from.x, to.x, t);
		from.y = Mathf.SmoothStep(from.y, to.y, t);
		return from;
	}

	public static Vector3 SmoothStep(Vector3 from, Vector3 to, float t)
	{
		from.x = Mathf.SmoothStep(from.x, to.x, t);
		from.y = Mathf.SmoothStep(from.y, to.y, t);
		from.z = Mathf.SmoothStep(from.z, to.z, t);
		return from;
	}
}
