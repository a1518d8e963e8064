/*
 * ScriptableObject asset, created from the editor menu, exposing a hidden serialized GameObject
 * through a read-only property.
 */
using UnityEngine;

namespace PeldaTo
{
    [CreateAssetMenu(fileName = "asset_reference", menuName = "PeldaTo/Asset Reference")]
    public class ReferenceObject : ScriptableObject
    {
	    [SerializeField] private string m_name;
	    [SerializeField] [HideInInspector]
	    private GameObject m_obj;

	    public GameObject obj => m_obj;
    }
}
