using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays particles by name; each goes back to the pool by itself after lifetime.
/// </summary>
public sealed class ParticlePool : MonoBehaviour
{
    public GameObject[] particles;
    public float lifetime = 2f; // seconds

    private List<GameObject> idleParticles = new List<GameObject>();
    private Dictionary<GameObject, float> returnTimes = new Dictionary<GameObject, float>();

    public GameObject Play(string name, Vector3 position)
    {
        return Play(name, position, Quaternion.identity);
    }

    public GameObject Play(string name, Vector3 position, Quaternion rotation)
    {
        var particle = Take(name);
        particle.transform.SetParent(null);
        particle.transform.position = position;
        particle.transform.rotation = rotation;
        particle.SetActive(true);
        return particle;
    }

    public GameObject PlayAsChild(string name, Transform parent, Vector3 localPosition)
    {
        var particle = Take(name);
        particle.transform.SetParent(parent, false);
        particle.transform.localPosition = localPosition;
        particle.transform.localRotation = Quaternion.identity;
        particle.SetActive(true);
        return particle;
    }

    GameObject Take(string name)
    {
        // One back in the pool is reused before a new one is made.
        var particle = idleParticles.Find(idle => idle && idle.name == name);

        if (particle == null) {
            var prefab = System.Array.Find(particles, candidate => candidate.name == name);
            particle = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
            particle.name = name;
        }

        idleParticles.Remove(particle);
        returnTimes[particle] = Time.time + lifetime;
        return particle;
    }

    public void Return(GameObject particle)
    {
        // One already back is left as it is.
        if (!returnTimes.Remove(particle) || particle == null)
            return;

        particle.SetActive(false);
        particle.transform.SetParent(transform, false);
        idleParticles.Add(particle);
    }

    public void ReturnParticleEarly(GameObject particle)
    {
        Return(particle);
    }

    private void FixedUpdate()
    {
        foreach (var pair in new List<KeyValuePair<GameObject, float>>(returnTimes)) {
            if (Time.time >= pair.Value)
                Return(pair.Key);
        }
    }
}
