using UnityEngine;

/// <summary>
/// The bot of an enemy truck.
/// </summary>
[RequireComponent(typeof(BotController))]
public sealed class Enemy : MonoBehaviour
{
    private BotController botController;
    private Vehicle vehicle;

    private void Awake()
    {
        botController = GetComponent<BotController>();
        vehicle = GetComponent<Vehicle>();
    }

    // The current state is left as it is.
    public void PauseBot()
    {
        botController.enabled = false;
    }

    public void StartBot()
    {
        botController.enabled = true;
        botController.SetState<BotDefaultState>();
    }

    public void SetSteeringForce(float force, float angleVelocity)
    {
        vehicle.steeringForce = force;
        vehicle.angleVelocity = angleVelocity;
    }
}
