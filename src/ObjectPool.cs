using UnityEngine;

/// <summary>
/// Makes a new object from the prefab of a name; the caller destroys it.
/// </summary>
public sealed class ObjectPool : MonoBehaviour
{
    public GameObject[] prefabs;

    public GameObject Pick(string name, bool active, Vector3 position, Quaternion rotation)
    {
        var prefab = System.Array.Find(prefabs, candidate => candidate.name == name);
        var picked = Instantiate(prefab, position, rotation) as GameObject;
        picked.SetActive(active);
        return picked;
    }
}
