/// <summary>
/// 랭크를 관리하기 위한 모델 클래스
/// </summary>
[System.Serializable]
public sealed class RankingStepData
{
    /// <summary>
    /// Steps are built in rising minPoint order, which GetRankingStepIndex relies on.
    /// </summary>
    public int minPoint; // 이 단계에서 필요한 포인트
    public RankingClass clazz;
    public int level; // 5 ~ 1레벨

    public RankingStepData(int minPoint, RankingClass clazz, int level)
    {
        this.minPoint = minPoint;
        this.clazz = clazz;
        this.level = level;
    }
}
