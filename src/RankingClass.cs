// Lowest first: DataManager.GenerateRankingSteps gives 0..4 rising points.
public enum RankingClass
{
    Iron,
    Bronze,
    Silver,
    Gold,
    Diamond
}
