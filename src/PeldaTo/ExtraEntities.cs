using System;
using PeldaTo.Data;
using UnityEngine;

namespace PeldaTo
{
    /// <summary>
    /// Extra entities is used for large amount of entities and mainly mesh entities without component data.
    /// </summary>
    [ExecuteAlways]
    public class ExtraEntities : MonoBehaviour
    {
        public EntityData[] entities;

        /// <summary>
        /// Runtime only, never serialized; the arrays are read index by index alongside each other,
        /// so keep them the same length.
        /// </summary>
        [NonSerialized] [HideInInspector] public GameObject[] instances;
        [NonSerialized] [HideInInspector] public Vector3[] positions;
        [NonSerialized] [HideInInspector] public Quaternion[] rotations;
        [NonSerialized] [HideInInspector] public Vector3[] scales;
    }
}
