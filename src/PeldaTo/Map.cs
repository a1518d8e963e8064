using PeldaTo.Data;
using UnityEngine;

namespace PeldaTo
{
    /// <summary>
    /// Used to show multiple scenes on one map
    /// </summary>
    [ExecuteAlways]
    public class Map : Placement
    {
        /// <summary>
        /// Each entry is another scene's placement data shown on this same map.
        /// </summary>
        [SerializeField] private PlacementData[] m_maps;
    }
}
