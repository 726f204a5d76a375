using UnityEngine;

/// <summary>
/// Starts a round: the map of the stage, the trucks, and the win of the last one left.
/// </summary>
public sealed class GameManager : MonoBehaviour
{
    public MapSet mapSet;
    public int stageIndex;
    public float deadHeight = -5; // a truck below this height has fallen off the map

    private BumperManager bumperManager;
    private DataManager dataManager;
    private DestructionEffectManager destructionEffectManager;
    private bool winShown;

    private void Awake()
    {
        bumperManager = ServiceLocator.GetService<BumperManager>();
        dataManager = ServiceLocator.GetService<DataManager>();
        destructionEffectManager = ServiceLocator.GetService<DestructionEffectManager>();
    }

    private void Start()
    {
        StartRound();
    }

    public void StartRound()
    {
        var map = mapSet.maps[stageIndex];
        Instantiate(map, map.transform.position, map.transform.rotation);

        foreach (var ornament in mapSet.ornaments)
            Instantiate(ornament, ornament.transform.position, ornament.transform.rotation);

        CustomEventManager.SendStageIndex(mapSet.name, stageIndex);
        destructionEffectManager.ClearDestructions();
        bumperManager.ClearAll();
        bumperManager.GeneratePlayerBumper();
        var botSetup = dataManager.GetBotSetup();
        bumperManager.GenerateEnemyBumpers(botSetup.botCount, botSetup.minSteeringForce, botSetup.maxSteeringForce, botSetup.angleVelocity);
        bumperManager.ResumeAllBumpers();
        winShown = false;
    }

    private void FixedUpdate()
    {
        foreach (var bumper in bumperManager.AliveBumpers.ToArray()) {
            if (bumper != null && bumper.transform.position.y < deadHeight)
                bumper.Kill();
        }

        if (!winShown && bumperManager.GetBumperCount() == 1) {
            winShown = true;
            bumperManager.AliveBumpers.Find(bumper => bumper != null).ShowWin();
        }
    }
}
