/*
 * Times the flee behaviour: entering sets a randomized deadline, and each fixed step switches back
 * to BotDefaultState once that deadline passes. The SteeringFlee component is looked up once in
 * OnInit.
 */
using UnityEngine;

/// <summary>
/// 겁쟁이 (가까이 오는 사이포드를 피해서 도망친다.)
/// </summary>
public sealed class BotFleeState : BotState
{
    public float duration = 5f; // seconds
    public float fleeDistance = 12f;
    private float endTime;
    private SteeringFlee flee;

    public override void OnInit()
    {
        flee = BumperObject.GetComponent<SteeringFlee>();
    }

    public override void OnEnter()
    {
        // With duration 5 the deadline falls between 4.5 and 5.5 seconds after entry, so different
        // bots leave this state at different moments.
        endTime = Time.time + Random.Range(0.9f, 1.1f) * duration;
    }

    public override void OnExit()
    {
    }

    public override void OnFixedUpdate()
    {
        // 일정시간 지나면 탈출
        if (Time.time >= endTime) {
            BotController.SetState<BotDefaultState>();
            return;
        }
    }
}
