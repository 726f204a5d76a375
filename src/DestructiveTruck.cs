using UnityEngine;

/// <summary>
/// The debris of a destroyed truck: each child is a piece with a Rigidbody and a Renderer.
/// </summary>
public sealed class DestructiveTruck : MonoBehaviour
{
    public float force = 10; // speed the pieces fly apart at

    public void DestroyTruck(Color color)
    {
        foreach (Transform piece in transform) {
            piece.GetComponent<Renderer>().material.color = color;
            var direction = (piece.position - transform.position).normalized;
            piece.GetComponent<Rigidbody>().velocity = direction * force;
        }
    }
}
