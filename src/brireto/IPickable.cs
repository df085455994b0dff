/*
 * Lets an object supply a hit point from a given transform, an inner sphere size, extra targetable
 * spheres, its collider and its game object.
 */
using UnityEngine;

namespace brireto
{
    public interface IPickable
    {
        Vector3 GetHitPoint(Transform from);


        float GetInnerSphere();


        System.Collections.Generic.List<CullingSphere> GetExtraTargettables();


        Collider GetCollider();


        GameObject GetGameObject();
    }
}
