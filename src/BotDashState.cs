using UnityEngine;

/// <summary>
/// 대시 공격 상태
/// </summary>
public sealed class BotDashState : BotState
{
    public float duration = 2f; // seconds
    private float endTime;
    private SteeringWander wander;

    public override void OnInit()
    {
        wander = BumperObject.GetComponent<SteeringWander>();
    }

    public override void OnEnter()
    {
        // Stays about 1.8 to 2.2 seconds with the default duration, after which the bot returns to
        // the default state.
        endTime = Time.time + Random.Range(0.9f, 1.1f) * duration;
        // 대시를 시도하고 성공하면 오래동안 대시가 충전되지 않기 때문에,
        // 대시해서 짧은시간 시간이 지나면 DefautState로 전환
        BumperObject.Dash();
        // Wander is paused so it doesn't steer the bot away mid-dash; OnExit must always undo
        // this.
        wander.sleep = true;
    }

    public override void OnExit()
    {
        wander.sleep = false;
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
