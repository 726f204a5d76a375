using UnityEngine;

// 교차되는 rank 모델.
public struct Ranking
{
    public RankingClass clazz;
    public int level; // 5 ~ 1레벨
    public float progress; // 다음 레벨까지의 진행 비율

    public Ranking(RankingClass clazz, int level, float progress)
    {
        this.clazz = clazz;
        this.level = level;
        // Clamped so callers always get 0 to 1.
        this.progress = Mathf.Clamp01(progress);
    }
}
