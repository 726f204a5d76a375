using UnityEngine;

/// <summary>
/// Pulls away from the bigger trucks near it.
/// </summary>
[RequireComponent(typeof(Vehicle))]
public sealed class SteeringFlee : MonoBehaviour
{
    public float fleeDistance = 12;

    private Vehicle vehicle;
    private Bumper bumper;
    private BumperFinder bumperFinder;

    private void Awake()
    {
        vehicle = GetComponent<Vehicle>();
        bumper = GetComponent<Bumper>();
        bumperFinder = ServiceLocator.GetService<BumperFinder>();
    }

    private void FixedUpdate()
    {
        var away = Vector3.zero;

        foreach (var bigger in bumperFinder.FindNearBumpers(bumper, fleeDistance, BumperFindOption.Bigger)) {
            away += transform.position - bigger.transform.position;
        }

        away.y = 0;
        vehicle.AddSteering(away.normalized * vehicle.speed);
    }
}
