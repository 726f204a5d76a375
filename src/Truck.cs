using UnityEngine;

/// <summary>
/// The visible truck, a child of the bumper.
/// </summary>
public sealed class Truck : MonoBehaviour
{
    public Renderer body;
    public GameObject crown; // hidden until ShowCrown

    private ParticlePool particlePool;

    public Color BodyColor
    {
        get { return body.material.color; }
    }

    private void Awake()
    {
        particlePool = ServiceLocator.GetService<ParticlePool>();
        crown.SetActive(false);
    }

    public void SetBodyColor(Color color)
    {
        body.material.color = color;
    }

    public void PlayLevelUpEffect()
    {
        particlePool.PlayAsChild("LevelUp", transform, Vector3.zero);
    }

    public void ShowCrown()
    {
        crown.SetActive(true);
    }
}
