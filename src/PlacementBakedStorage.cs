using UnityEngine;
/// <summary>
/// Stores baked storage as scriptable object
/// Client and Editor only
/// </summary>
public class PlacementBakedStorage : ScriptableObject
{

}
