using System.Collections;
using UnityEngine;

/// <summary>
/// 얌전 (자유롭게 돌아다니다가 근처에 적이 들어오면 흉폭 or 겁쟁이로 변함)
/// </summary>
public sealed class BotDefaultState : BotState
{
    public float attackDistance = 70; // 흉폭하게 크기가 작은 적에게 돌진하기 시작하는 거리
    public float fleeDistance = 5; // 흉폭하게 큰 적이 가까워져서 도망치는 거리

    private Coroutine transitCoroutine;

    public override void OnEnter()
    {
        // 적을 인지하면 다른 상태로 전환한다.
        transitCoroutine = StartCoroutine(Transit());
    }

    public override void OnExit()
    {
        if (transitCoroutine != null) {
            StopCoroutine(transitCoroutine);
        }
    }

    IEnumerator Transit()
    {
        // One look a frame, unless the bot zones out.
        while (true) {
            // 랜덤하게 멍때리기
            if (Random.value <= 0.1f) {   //10%
                yield return new WaitForSeconds(3);
            }

            // 흉폭 상태로 전환하기
            var smaller = BumperFinder.FindNearBumpers(BumperObject, attackDistance, BumperFindOption.Smaller);

            // Smaller targets are checked first, so attacking wins over fleeing when both kinds
            // are in range.
            if (smaller.Count > 0) {
                BotController.SetState<BotAttackState>();
                yield break;
            }

            // 겁쟁이 상태로 전환하기
            var bigger = BumperFinder.FindNearBumpers(BumperObject, fleeDistance, BumperFindOption.Bigger);

            if (bigger.Count > 0) {
                BotController.SetState<BotFleeState>();
                yield break;
            }

            yield return null;
        }
    }
}
