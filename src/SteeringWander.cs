using UnityEngine;

/// <summary>
/// Pulls in a slowly changing random direction, maxVelocity strong, unless asleep.
/// </summary>
[RequireComponent(typeof(Vehicle))]
public sealed class SteeringWander : MonoBehaviour
{
    public float maxVelocity = 10;
    public bool sleep;

    private Vehicle vehicle;
    private float wanderAngle;

    private void Awake()
    {
        vehicle = GetComponent<Vehicle>();
        wanderAngle = Random.Range(0f, 360f);
    }

    private void FixedUpdate()
    {
        if (sleep)
            return;

        wanderAngle += Random.Range(-5f, 5f);
        vehicle.AddSteering(Quaternion.Euler(0, wanderAngle, 0) * Vector3.right * maxVelocity);
    }
}
