using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 가까운 사이포드나 타켓을 찾아주는 클래스.
/// BotController 에서 사용.
/// </summary>
[RequireComponent(typeof(BumperManager))]
public sealed class BumperFinder : MonoBehaviour
{
    private BumperManager bumperManager;
    /// <summary>
    /// One list is reused by every FindNearBumpers call, so a list already returned is overwritten
    /// by the next call. Callers must read it before querying again.
    /// </summary>
    private List<Bumper> nearBumpers = new List<Bumper>();

    private void Awake()
    {
        bumperManager = GetComponent<BumperManager>();
    }

    // 조건에 맞는 가장 가까운 Bumper
    public Bumper FindNearestBumper(Bumper me, BumperFindOption option = BumperFindOption.Any)
    {
        var bumpers = bumperManager.AliveBumpers;
        // Bumpers 9999 units or farther away can never be chosen.
        var closestDistance = 9999f;
        Bumper resolvedBumper = null;

        foreach (var bumper in bumpers) {
            // Unity's overloaded null check also skips bumpers that were destroyed but are still
            // in the list.
            if (bumper == me || bumper == null)
                continue;

            var dist = (bumper.transform.position - me.transform.position).magnitude;
            var comparableTarget = compareBumpers(me, bumper, option);

            if (comparableTarget && closestDistance > dist) {
                closestDistance = dist;
                resolvedBumper = bumper;
            }
        }

        return resolvedBumper;
    }

    // closeDistance : 가까운 거리 distance 이내에 있는 Bumper 리스트
    // mode : smaller, bigger, any (관계에 따른 필터링 기능 지원)
    public List<Bumper> FindNearBumpers(Bumper me, float closeDistance, BumperFindOption option = BumperFindOption.Any)
    {
        var bumpers = bumperManager.AliveBumpers;
        nearBumpers.Clear();

        foreach (var otherBumper in bumpers) {
            // 나이거나 null 이면 무시.
            if (otherBumper == me || otherBumper == null)
                continue;

            var dist = (otherBumper.transform.position - me.transform.position).magnitude;

            if (dist > closeDistance)
                continue;

            var conditioned = compareBumpers(me, otherBumper, option);

            if (conditioned)
                nearBumpers.Add(otherBumper);
        }

        return nearBumpers;
    }

    bool compareBumpers(Bumper me, Bumper other, BumperFindOption option)
    {
        switch (option) {
        case BumperFindOption.Bigger:
            // Bigger is strict and Smaller includes equal levels, so a level 3 caller treats
            // another level 3 as smaller. Every other bumper falls into exactly one of the two.
            return other.Level > me.Level;
        case BumperFindOption.Smaller:
            return other.Level <= me.Level;
        }

        // Any, or any other value, accepts every bumper.
        return true;
    }
}
