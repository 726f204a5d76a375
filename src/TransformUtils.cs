using UnityEngine;

public static class TransformUtils
{
    public static void RemoveAllChildren(Transform transform)
    {
        foreach (Transform child in transform) {
            Object.Destroy(child.gameObject);
        }
    }
}
