using UnityEngine;

/// <summary>
/// Pulls toward the target while one is set.
/// </summary>
[RequireComponent(typeof(Vehicle))]
public sealed class SteeringSeek : MonoBehaviour
{
    public Transform target;

    private Vehicle vehicle;

    private void Awake()
    {
        vehicle = GetComponent<Vehicle>();
    }

    private void FixedUpdate()
    {
        if (target == null)
            return;

        var toTarget = target.position - transform.position;
        toTarget.y = 0;
        vehicle.AddSteering(toTarget.normalized * vehicle.speed);
    }
}
