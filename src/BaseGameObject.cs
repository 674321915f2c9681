using UnityEngine;

/// <summary>
/// Base of the game's scene objects; the map objects (BaseMapObject) derive from it.
/// </summary>
public class BaseGameObject : MonoBehaviour
{
}
