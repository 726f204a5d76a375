using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public sealed class BotSetup
{
    public RankingClass rankingClass;
    public float minSteeringForce; // 이 파워의 범위 안에서 랜덤으로 하나가 정해져서 봇에게 적용.
    public float maxSteeringForce;
    public float angleVelocity = 1; // 직접 돌리는 방식이라 조절이 필요하다.
    /// <summary>
    /// The bot count used when a setup is built in code.
    /// </summary>
    public int botCount = 12;
}

/// <summary>
/// 전투력 범위에 맞춰서 Bot 의 능력치를 조정해준다.
/// </summary>
public sealed class DataManager : MonoBehaviour
{
    /// <summary>
    /// Looked up by rankingClass, so the array order doesn't affect the match.
    /// </summary>
    public BotSetup[] botSetups; // Diamond, Gold, Silver, Bronze, Iron 순서대로.

    public RankingClass debugRankingClass = RankingClass.Diamond;

    public bool useDebugRanking;

    public List<RankingStepData> rankingSteps = new List<RankingStepData>(); 

    private UserStateManager userStateManager;

    private void Awake()
    {
        GenerateRankingSteps();
        userStateManager = ServiceLocator.GetService<UserStateManager>();
    }

    /// <summary>
    /// 전투력에 맞는 25단계 랭킹을 생성한다.
    /// </summary>
    void GenerateRankingSteps()
    {
        rankingSteps.Clear();
        var levelCounter = 0; // 레벨에 맞는 포인트
        
        // 다이아, 블루, 금, 은, 동 / 5, 4, 3, 2, 1
        for (int clazzValue = 0; clazzValue < 5; clazzValue++) {
            RankingClass clazz = (RankingClass)clazzValue;

            for (int level = 5; level >= 1; level--) {
                var data = new RankingStepData(levelCounter, clazz, level);
                rankingSteps.Add(data);
                levelCounter += 100; // 5 레벨당 필요 점수가 500포인트
            }
        }
    }

    /// <summary>
    /// 전투력에 따른 계급 우선 랭킹을 계산한다.
    /// </summary>
    public Ranking GetRanking(int point)
    {
        var index = GetRankingStepIndex(point);
        var currentStep = rankingSteps[index];
        var nextIndex = index + 1;
        var nextStep = (rankingSteps.Count > nextIndex) ? rankingSteps[nextIndex] : null;
        // Progress within a step, e.g. 250 points is step 2 (200) with progress 0.5; the last step
        // always reports 1.
        var progress = nextStep == null ? 1 : (float)(point - currentStep.minPoint) / (nextStep.minPoint - currentStep.minPoint);
        return new Ranking(currentStep.clazz, currentStep.level, progress);
    }

    /// <summary>
    /// 전투력에 따른 레벨 순서인 인덱스 랭킹을 받아온다.
    /// </summary>
    int GetRankingStepIndex(int point)
    {
        for (int i = rankingSteps.Count - 1; i >= 0; i--) {
            var current = rankingSteps[i];

            // Searching from the top returns the highest step reached; negative points fall back
            // to step 0.
            if (point >= current.minPoint) {
                return i;
            }
        }

        return 0;
    }

    public BotSetup GetBotSetup()
    {
        // 각 전투력에 맞는 봇 정보를 가져온다.
        var rankingPoint = userStateManager.RankPoint;
        var ranking = GetRanking(rankingPoint);
        var myRankClass = ranking.clazz;
        var botSetup = botSetups.FirstOrDefault(setup =>
        {
            if (useDebugRanking)
                return setup.rankingClass == debugRankingClass;

            return setup.rankingClass == myRankClass;
        });

        // When no setup matches, steering forces of 40 to 60 are used with the other defaults.
        if (botSetup == null) {
            // 찾지 못했을 때도 비상으로 기본 파워 생성.
            botSetup = new BotSetup();
            botSetup.minSteeringForce = 40;
            botSetup.maxSteeringForce = 60;
        }

        return botSetup;
    }
}
