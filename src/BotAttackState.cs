using UnityEngine;

/// <summary>
/// 凶暴 (다가가서 공격하면서 본인보다 큰 적이 다가오면 도망간다. )
/// </summary>
public sealed class BotAttackState : BotState
{
    public float duration = 5f; // seconds
    public float fleeDistance = 7f;
    
    private Vehicle vehicle;
    private SteeringSeek seek; // 대상을 인지하면 쫓아감
    private SteeringWander wander; // 대상이 없으면 자유롭게 돌아다님
    private float endTime;
    private Bumper targetBumper;
    private float lastWanderVelocity;

    public override void OnInit()
    {
        vehicle = BumperObject.GetComponent<Vehicle>();
        seek = BumperObject.GetComponent<SteeringSeek>();
        wander = BumperObject.GetComponent<SteeringWander>();
    }

    public override void OnEnter()
    {
        // The 0.9 to 1.1 factor staggers bots so they don't all leave the state on the same tick;
        // with duration 5 the stay lasts 4.5 to 5.5 seconds.
        endTime = Time.time + Random.Range(0.9f, 1.1f) * duration;
        // 대상을 찾아서 Seek으로 따라간다.
        targetBumper = BumperFinder.FindNearestBumper(BumperObject, BumperFindOption.Smaller);

        // With no target, the steering fields below are left untouched, which is why OnExit
        // restores them only when a target was set.
        if (targetBumper == null) {
            BotController.SetState<BotDefaultState>();
            return;
        }

        // Saved so OnExit can put back the wander speed this state lowers to 5 while chasing.
        lastWanderVelocity = wander.maxVelocity;
        seek.target = targetBumper.transform;
        wander.maxVelocity = 5;
    }

    public override void OnExit()
    {
        // A destroyed target equals null, yet its chase must still be undone.
        if ((object)targetBumper != null) {
            seek.target = null;
            wander.maxVelocity = lastWanderVelocity;
        }
    }

    public override void OnFixedUpdate()
    {
        // 일정시간 지나면 탈출
        if (Time.time >= endTime) {
            BotController.SetState<BotDefaultState>();
            return;
        }

        // 범위안까지 다가온 적이 자신보다 크면 또 위험해졌기 때문에 탈출
        var bigger = BumperFinder.FindNearBumpers(BumperObject, fleeDistance, BumperFindOption.Bigger);

        // A bigger truck within fleeDistance outranks the chase and is checked before the target
        // checks.
        if (bigger.Count > 0) {
            BotController.SetState<BotFleeState>();
            return;
        }

        // 대상이 사라지면 디폴트 상태로 전환
        if (targetBumper == null) {
            BotController.SetState<BotDefaultState>();
            return;
        }

        // 맵 상에서 낙하된 유저인지 판단
        var enemyHeight = targetBumper.transform.position.y;

        // A target whose height is at or below 3 is treated as falling off the map, so the chase
        // is dropped.
        if (enemyHeight <= 3) {
            // 낙하 중일 때는 다시 기본 상태로 전환.
            BotController.SetState<BotDefaultState>();
            return;
        }

        // 돌진 충전이 완료되어있고 + 돌진 조건이 충족되면 돌진 상태로 전환
        var hasEnoughCharge = BumperObject.GetDashCharge() >= 1f;
        if (hasEnoughCharge) {
            var direction = targetBumper.transform.position - BumperObject.transform.position;
            direction.y = 0;
            // Dot of at least 0.7 means the target lies within roughly 45 degrees of the bot's
            // heading, and it must also be within 5 units before dashing.
            var dot = Vector3.Dot(vehicle.Forward, direction.normalized);
            var distance = direction.magnitude;
            var canDash = distance <= 5 && dot >= 0.7f;

            if (canDash) {
                BotController.SetState<BotDashState>();
                return;
            }
        }
    }
}
