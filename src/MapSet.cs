using UnityEngine;

[CreateAssetMenu(menuName = "MapSet", fileName = "mapset")]
public sealed class MapSet : ScriptableObject
{
    /// <summary>
    /// A flat array is used instead of a 2D one so it is easier to edit.
    /// </summary>
    public GameObject[] maps; // 여기에 2차원 배열을 사용하지 않은 이유는 상호작용을 쉽게 하기 위해서.
    public GameObject[] ornaments; // 포인터 생성 기능이 없는 아름다움을 위한 장식들.
}
