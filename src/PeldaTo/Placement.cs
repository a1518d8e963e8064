/*
 * Restores a set of GameObjects to recorded local poses and rebuilds their physics bodies so
 * simulation restarts from rest. The public ResetPlacement walks every serialized group, then the
 * generated group, and hands each to the static per-group reset. That reset writes position,
 * rotation and scale per instance, syncs physics transforms, then replaces each Rigidbody with a
 * fresh one carrying copied settings.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PeldaTo
{
    public abstract class Placement : MonoBehaviour
    {
        [SerializeField] private bool m_lowEndMode;
        [SerializeField] private bool m_dontLoadExtras;
        /// <summary>
        /// Hidden from the inspector, so these groups are filled by code rather than by hand; a
        /// null array is tolerated by ResetPlacement.
        /// </summary>
        [SerializeField] [HideInInspector] private PlacementGroup[] m_placementGroups;
        [SerializeField] [HideInInspector] private PlacementGroup m_generatedPlacementGroup;
        [SerializeField] private string[] m_removeComponentTypesOnBuild = new string[0];
        [SerializeField] private PlacementBakedStorage m_placementBakedStorage;
        [SerializeField] private GameObject m_placementBakedObject;
        [SerializeField] private bool m_useParentTransform;

        public PlacementGroup[] placementGroups => m_placementGroups;
        public string[] removeComponentTypesOnBuild => m_removeComponentTypesOnBuild;

        private readonly Dictionary<uint, Material> m_sharedMaterialMap = new Dictionary<uint, Material>();

        /// <summary>
        /// The listed groups are reset before the generated group; either may be null and is then
        /// skipped.
        /// </summary>
        public void ResetPlacement()
        {
            if (m_placementGroups != null)
            {
                for (var i = 0; i < m_placementGroups.Length; ++i)
                {
                    ResetPlacement(m_placementGroups[i]);
                }
            }

            if (m_generatedPlacementGroup != null)
            {
                ResetPlacement(m_generatedPlacementGroup);
            }
        }

        /// <summary>
        /// Precondition: positions, rotations and scales must each hold at least as many entries as
        /// instances, since all four are read with the same index; a null instance slot is skipped
        /// but keeps its index.
        /// </summary>
        private static void ResetPlacement(PlacementGroup group)
        {
            if (group == null)
                return;
            for (var i = 0; i < group.instances.Length; ++i)
            {
                var obj = group.instances[i];
                if (obj != null)
                {
                    var tf = obj.transform;
                    tf.localPosition = group.positions[i];
                    tf.localRotation = group.rotations[i];
                    tf.localScale = group.scales[i];
                }
            }

            // Pushes the new transforms into the physics scene before the bodies are rebuilt, so
            // the new Rigidbodies start from the restored poses.
            Physics.SyncTransforms();

            // Recreating RB to sync Transform/Rb values
            for (var i = 0; i < group.instances.Length; ++i)
            {
                var obj = group.instances[i];
                if (obj != null)
                {
                    var rb = obj.GetComponent<Rigidbody>();
                    if (rb != null)
                    {
                        var drag = rb.drag;
                        var angularDrag = rb.angularDrag;
                        var mass = rb.mass;
                        var freezeRotation = rb.freezeRotation;
                        var constraints = rb.constraints;
                        var collisionDetectionMode = rb.collisionDetectionMode;
                        var centerOfMass = rb.centerOfMass;
                        var interpolation = rb.interpolation;
                        var maxAngularVelocity = rb.maxAngularVelocity;
                        var isKinematic = rb.isKinematic;
                        var useGravity = rb.useGravity;
                        // DestroyImmediate removes the old body at once, so the AddComponent on
                        // the next line does not meet an existing Rigidbody on the same object.
                        DestroyImmediate(rb);
                        // Only the eleven settings copied above carry over; velocity and any other
                        // Rigidbody setting start from the new component's defaults.
                        rb = obj.AddComponent<Rigidbody>();
                        rb.drag = drag;
                        rb.angularDrag = angularDrag;
                        rb.mass = mass;
                        rb.freezeRotation = freezeRotation;
                        rb.constraints = constraints;
                        rb.collisionDetectionMode = collisionDetectionMode;
                        rb.centerOfMass = centerOfMass;
                        rb.interpolation = interpolation;
                        rb.maxAngularVelocity = maxAngularVelocity;
                        rb.isKinematic = isKinematic;
                        rb.useGravity = useGravity;
                        // Puts the new body to sleep so it stays at rest until something wakes it.
                        rb.Sleep();
                    }
                }
            }
        }

        /// <summary>
        /// Serializable so Unity stores the four arrays, which are parallel and indexed per
        /// instance.
        /// </summary>
        [System.Serializable]
        public class PlacementGroup
        {
            public GameObject[] instances = new GameObject[0];
            public Vector3[] positions = new Vector3[0];
            public Quaternion[] rotations = new Quaternion[0];
            public Vector3[] scales = new Vector3[0];
        }
    }
}
