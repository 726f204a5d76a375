using UnityEngine;

/// <summary>
/// Drives a truck through its Rigidbody: along Forward at speed, plus the knocks, turning toward
/// what the steering components ask.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public sealed class Vehicle : MonoBehaviour
{
    public float speed;
    public float steeringForce = 50; // degrees per second at angleVelocity 1
    public float angleVelocity = 1;
    public float bounceDrag = 2; // how fast a knock dies away, per second

    private Rigidbody body;
    private float direction; // degrees around the y axis
    private Vector3 bounce;
    private Vector3 steering;

    public Vector3 Forward
    {
        get { return Quaternion.Euler(0, direction, 0) * Vector3.right; }
    }

    private void Awake()
    {
        body = GetComponent<Rigidbody>();
    }

    public void SetDirectionAndUpdateRotation(float degrees)
    {
        direction = degrees;
        transform.rotation = Quaternion.Euler(0, direction, 0);
    }

    // Knocks are impulses on the body's mass.
    public void AddBounce(Vector3 force)
    {
        bounce += force / body.mass;
    }

    public void ResetForce()
    {
        bounce = Vector3.zero;
    }

    public Vector3 GetPhysicsVelocity()
    {
        return body.velocity;
    }

    // Each steering component adds the way it pulls, once a physics step.
    public void AddSteering(Vector3 pull)
    {
        steering += pull;
    }

    private void FixedUpdate()
    {
        steering.y = 0;

        if (steering.sqrMagnitude > 0.0001f) {
            var goal = Mathf.Atan2(-steering.z, steering.x) * Mathf.Rad2Deg;
            var maxTurn = steeringForce * angleVelocity * Time.deltaTime;
            SetDirectionAndUpdateRotation(Mathf.MoveTowardsAngle(direction, goal, maxTurn));
        }

        steering = Vector3.zero;
        bounce = bounce * Mathf.Clamp01(1 - bounceDrag * Time.deltaTime);
        bounce.y = 0;
        var velocity = Forward * speed + bounce;
        velocity.y = body.velocity.y;
        body.velocity = velocity;
    }
}
