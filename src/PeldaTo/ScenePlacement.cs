/*
 * Placement subclass that also runs in edit mode and serializes hidden arrays of entity, spline,
 * spline kit and spline composition data.
 */
using PeldaTo.Data;
using UnityEngine;

namespace PeldaTo
{
    [ExecuteAlways]
    public class ScenePlacement : Placement
    {
        [SerializeField] [HideInInspector] private EntityData[] m_entities;
        [SerializeField] [HideInInspector] private SplineData[] m_splines;
        [SerializeField] [HideInInspector] private SplineKitData[] m_splineKits;
        [SerializeField] [HideInInspector] private SplineCompositionData[] m_splineCompositions;
    }
}
