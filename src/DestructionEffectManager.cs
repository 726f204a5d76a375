/*
 * Plays a truck's destruction: an explosion particle plus a pooled debris truck tinted with its
 * body colour. Debris destroys itself after objectLifetime seconds. Both kinds are tracked so
 * ClearDestructions can end them early, returning particles to the pool and destroying any debris
 * still alive.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class DestructionEffectManager : MonoBehaviour
{
    public float objectLifetime = 4.5f; // 생성된 오브젝트가 자동으로 파괴되는 시간.

    private ParticlePool particlePool;
    private ObjectPool objectPool;
    private List<GameObject> aliveParticleObjects = new List<GameObject>();
    private List<GameObject> aliveDestructiveTrucks = new List<GameObject>();

    private void Awake()
    {
        particlePool = ServiceLocator.GetService<ParticlePool>();
        objectPool = ServiceLocator.GetService<ObjectPool>();
    }

    public void PlayDestructionEffect(Truck truck)
    {
        var truckTransform = truck.transform;
        // 터지는 파티클을 출력한다.
        var particleObject = particlePool.Play("Explosion", truckTransform.position, Quaternion.Euler(-90, 0, 0));
        // 색 입지된 자동차 파편을 생성한다.
        var truckObject = objectPool.Pick("DestructiveTruck", true, truckTransform.position, truckTransform.rotation);
        // Copies the world scale, so debris matches the size the bumper's level gave it, for
        // example 1.4 at level 5.
        truckObject.transform.localScale = truckTransform.lossyScale;
        var truckDestroyer = truckObject.GetComponent<DestructiveTruck>();
        truckDestroyer.DestroyTruck(truck.BodyColor);

        // 트럭 파편은 자동으로 파괴된다.
        Destroy(truckObject, objectLifetime);

        // 나중에 정리할 수 있도록 목록에 추가한다.
        aliveParticleObjects.Add(particleObject);
        aliveDestructiveTrucks.Add(truckObject);
    }

    public void ClearDestructions()
    {
        foreach (var particleObject in aliveParticleObjects) {
            particlePool.ReturnParticleEarly(particleObject);
        }

        aliveParticleObjects.Clear();

        foreach (var truckObject in aliveDestructiveTrucks) {
            // Debris already removed by the timed Destroy tests false and is skipped.
            if (truckObject) {
                // DestroyImmediate removes the debris at once rather than at the end of the frame.
                DestroyImmediate(truckObject);
            }
        }

        aliveDestructiveTrucks.Clear();
    }
}
