using System;
using UnityEngine;

/// <summary>
/// Builds what Unity would load: the scene's objects under an inactive root, each with its fields
/// set, and the prefabs they use. Activating the root gives them Awake, as a scene load does.
/// </summary>
public static class ExampleScene
{
    public static GameObject Build()
    {
        var scene = new GameObject("Scene");
        scene.SetActive(false);

        Add<Camera>(scene, "Main Camera");
        Add<CameraDepthTexture>(scene, "Main Camera");

        var particlePool = Add<ParticlePool>(scene, "ParticlePool");
        particlePool.particles = Array.ConvertAll(new[] { "Explosion", "Spark", "DashFire", "TailFire", "LevelUp" }, Prefab);

        var debris = Prefab("DestructiveTruck");
        debris.AddComponent<DestructiveTruck>();
        foreach (var corner in new[] { new Vector3(0.5f, 0.5f, 0.5f), new Vector3(-0.5f, 0.5f, 0.5f), new Vector3(0.5f, 0.5f, -0.5f), new Vector3(-0.5f, 0.5f, -0.5f) }) {
            var piece = Child(debris, "Piece", corner);
            piece.AddComponent<Rigidbody>();
            piece.AddComponent<Renderer>();
        }
        Add<ObjectPool>(scene, "ObjectPool").prefabs = new[] { debris };

        Add<DestructionEffectManager>(scene, "DestructionEffectManager");
        Add<UserStateManager>(scene, "UserStateManager");

        var dataManager = Add<DataManager>(scene, "DataManager");
        dataManager.botSetups = new BotSetup[5];
        for (int i = 0; i < 5; i++) {
            // Higher classes steer harder.
            dataManager.botSetups[i] = new BotSetup { rankingClass = (RankingClass)i, minSteeringForce = 30 + i * 20, maxSteeringForce = 50 + i * 20, angleVelocity = 1.5f, botCount = 5 };
        }

        var bumperManager = Add<BumperManager>(scene, "Bumpers");
        bumperManager.playerPrefab = TruckPrefab("Player", false);
        bumperManager.enemyPrefab = TruckPrefab("Enemy", true);
        bumperManager.gameObject.AddComponent<BumperFinder>();

        var map = Prefab("Map");
        map.transform.localPosition = new Vector3(0, 4, 0);
        map.AddComponent<BoxCollider>().size = new Vector3(40, 2, 40); // its top at y 5
        var ornament = Prefab("Cloud");
        ornament.transform.localPosition = new Vector3(0, 12, 30);
        var mapSet = ScriptableObject.CreateInstance<MapSet>();
        mapSet.name = "Sky";
        mapSet.maps = new[] { map };
        mapSet.ornaments = new[] { ornament };
        Add<GameManager>(scene, "GameManager").mapSet = mapSet;
        return scene;
    }

    // A component on the scene object of that name, made on first use.
    static T Add<T>(GameObject scene, string name) where T : Component
    {
        foreach (Transform child in scene.transform) {
            if (child.name == name)
                return child.gameObject.AddComponent<T>();
        }

        return Child(scene, name, Vector3.zero).AddComponent<T>();
    }

    static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        var child = new GameObject(name);
        child.SetActive(false);
        child.transform.SetParent(parent.transform, false);
        child.transform.localPosition = localPosition;
        child.SetActive(true);
        return child;
    }

    // Prefabs are inactive, so only their clones get Awake.
    static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name);
        prefab.SetActive(false);
        return prefab;
    }

    static GameObject TruckPrefab(string name, bool enemy)
    {
        var root = Prefab(name);
        root.AddComponent<Rigidbody>().mass = 10;
        var sphere = root.AddComponent<SphereCollider>();
        sphere.center = new Vector3(0, 1, 0);
        sphere.radius = 1;
        root.AddComponent<Vehicle>();
        root.AddComponent<Bumper>();

        var truck = Child(root, "Truck", Vector3.zero).AddComponent<Truck>();
        truck.body = truck.gameObject.AddComponent<Renderer>();
        truck.crown = Child(truck.gameObject, "Crown", new Vector3(0, 2, 0));

        var button = Child(root, "BumperButton", new Vector3(-1, 0.5f, 0)); // at the rear
        button.AddComponent<BumperButton>().springAnimator = button.AddComponent<Animator>();

        if (enemy) {
            root.AddComponent<Enemy>();
            root.AddComponent<BotController>();
            root.AddComponent<BotDefaultState>();
            root.AddComponent<BotAttackState>();
            root.AddComponent<BotDashState>();
            root.AddComponent<BotFleeState>();
            root.AddComponent<SteeringSeek>();
            root.AddComponent<SteeringWander>();
            root.AddComponent<SteeringFlee>();
        }

        return root;
    }
}
