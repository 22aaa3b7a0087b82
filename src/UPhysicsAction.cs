/*
 * Emulates a trigger without physics: each frame it checks every unit the UnitManager lists and
 * fires OnTriggerEnterAction once when a live, collidable unit comes within the radius. It tracks
 * which units are inside, so a unit fires again only after it has left.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    // a trigger zone: calls OnTriggerEnterAction when a unit's collider comes within the zone's radius
    public class UPhysicsAction : MonoBehaviour
    {
        public Action<Collider, Transform> OnTriggerEnterAction;
        private List<Unit> mInside = new List<Unit>();

        /// <summary>
        /// Read on every call; with no SphereCollider on the object, a radius of 2 is used.
        /// </summary>
        private float Radius
        {
            get
            {
                SphereCollider sphere = GetComponent<SphereCollider>();
                return sphere != null ? sphere.radius : 2f;
            }
        }

        private void Update()
        {
            float r = Radius;
            foreach (Unit unit in Singleton<UnitManager>.Instance.UnitList)
            {
                // A unit that dies or turns collision off counts as outside, so it is dropped from
                // mInside and can fire again when it re-enters.
                bool inside = unit.UCollider != null && unit.EnableCollision && !unit.IsDead && Helper.DistanceSqr(transform.position, unit.Position) <= r * r;
                if (inside && !mInside.Contains(unit))
                {
                    mInside.Add(unit);
                    OnTriggerEnter(unit.UCollider);
                }
                else if (!inside)
                    mInside.Remove(unit);
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if (OnTriggerEnterAction != null)
                OnTriggerEnterAction(other, transform);
        }
    }
}
