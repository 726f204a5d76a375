/*
 * Attached under a Bumper. When another bumper hits this one from behind, the button launches its
 * own parent bumper forward by 85 with no power scaling, plays the spring animation and attaches a
 * tail-fire particle. The last particle is returned to the pool on destroy.
 */
using UnityEngine;

public sealed class BumperButton : MonoBehaviour
{
    private Bumper parentBumper;
    private Vehicle vehicle;
    private ParticlePool particlePool;
    private ActionEngine.ActionInstance actionInstance = new ActionEngine.ActionInstance();
    private GameObject lastTailFire;
    public Animator springAnimator;

    private void Awake()
    {
        parentBumper = GetComponentInParent<Bumper>();
        vehicle = GetComponentInParent<Vehicle>();
        particlePool = ServiceLocator.GetService<ParticlePool>();
    }

    void OnDestroy()
    {
        actionInstance.Kill();

        if (lastTailFire) {
            particlePool.Return(lastTailFire);
            lastTailFire = null;
        }
    }

    public void PushButton()
    {
        // With divideByPower false, the launch is the same strength at every level. Bounce still
        // adds 0.1 dash charge and raises OnBounce.
        parentBumper.Bounce(vehicle.Forward * 85, false);
        PlayBumperAnimation();
        PlayParticle();
    }

    private void PlayParticle()
    {
        lastTailFire = particlePool.PlayAsChild("TailFire", transform, Vector3.zero);
    }

    public void PlayBumperAnimation()
    {
        springAnimator.Play("Spring");
    }
}
