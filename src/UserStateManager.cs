using UnityEngine;

public sealed class UserStateManager : MonoBehaviour
{
    public int rankPoint;

    public int RankPoint
    {
        get { return rankPoint; }
    }
}
