/*
 * Owns the round's bumpers. ClearAll resets the lists and child objects and recomputes spawn
 * points. GeneratePlayerBumper and GenerateEnemyBumpers then spawn stopped bumpers at unused
 * points, and ResumeAllBumpers starts them and the enemy bots. A kill removes the bumper from
 * AliveBumpers, and the last one left is frozen. Spawning depends on ClearAll having filled the
 * spawn list.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class BumperManager : MonoBehaviour
{
    public GameObject playerPrefab;
    public GameObject enemyPrefab;
    public GameObject debugPlayer;
    public List<Bumper> AliveBumpers { get { return aliveBumpers; } }
    public Bumper PlayerBumper { get { return playerBumper; } }

    private Bumper playerBumper;
    private List<Vector3> nextSpawnPositions = new List<Vector3>();
    private List<Bumper> aliveBumpers = new List<Bumper>();
    private List<Enemy> enemies = new List<Enemy>();

    private void Awake()
    {
        // 디버그 플레이어가 있을 경우 추가해준다.
        if (debugPlayer) {
            // The debug player becomes PlayerBumper but is not added to aliveBumpers here.
            playerBumper = debugPlayer.GetComponent<Bumper>();
        }
    }

    public void ClearAll()
    {
        foreach (Bumper bumper in aliveBumpers)
            bumper.OnKilled -= OnBumperKilled;

        aliveBumpers.Clear();
        enemies.Clear();
        TransformUtils.RemoveAllChildren(transform);
        // Each spawn removes one point, so the number of bumpers per round is limited by how many
        // points this returns.
        nextSpawnPositions = SpawnCalculator.FindSpawnablePositions();
    }

    public void GeneratePlayerBumper()
    {
        var spawnPos = ConsumeSpawnPos();
        // 유저 생성
        playerBumper = CreateBumper(playerPrefab, spawnPos, Random.Range(0, 360));
        aliveBumpers.Add(playerBumper);
    }

    public void GenerateEnemyBumpers(int enemyCount, float minForce, float maxForce, float angleVelocity)
    {
        // 적을 생성
        for (int i = 0; i < enemyCount; i++) {
            var spawnPos = ConsumeSpawnPos();
            var enemyBumper = CreateBumper(enemyPrefab, spawnPos, Random.Range(0, 360));
            aliveBumpers.Add(enemyBumper);
            var enemy = enemyBumper.GetComponent<Enemy>();
            // Stays paused until ResumeAllBumpers calls StartBot.
            enemy.PauseBot(); // 적은 실행되지 않게
            enemy.SetSteeringForce(Random.Range(minForce, maxForce), angleVelocity);
            enemies.Add(enemy);
        }
    }

    private Vector3 ConsumeSpawnPos()
    {
        // 아직 사용하지 않은 스폰 포인트 하나를 받아온다.
        int index = Random.Range(0, nextSpawnPositions.Count);
        var spawnPos = nextSpawnPositions[index];
        nextSpawnPositions.RemoveAt(index);
        return spawnPos;
    }

    public void ResumeAllBumpers()
    {
        foreach (var bumper in aliveBumpers) {
            // Unity's bool conversion skips bumpers that have already been destroyed.
            if (bumper) {
                bumper.Resume();
            }
        }

        foreach (var enemy in enemies) {
            if (enemy) {
                enemy.StartBot();
            }
        }
    }

    Bumper CreateBumper(GameObject prefab, Vector3 position, float direction)
    {
        var bumperObject = Instantiate(prefab, position, Quaternion.identity) as GameObject;
        bumperObject.transform.SetParent(transform, true);

        var bumper = bumperObject.GetComponent<Bumper>();
        var vehicle = bumperObject.GetComponent<Vehicle>();
        // Each bumper gets a random heading from 0 to 360.
        vehicle.SetDirectionAndUpdateRotation(direction);
        // Every bumper starts at speed 0 with dash disabled until ResumeAllBumpers resumes it.
        bumper.Stop();
        bumper.OnKilled += OnBumperKilled;
        return bumper;
    }

    void OnBumperKilled(Bumper bumper)
    {
        bumper.OnKilled -= OnBumperKilled;
        aliveBumpers.Remove(bumper);

        // Freezing the single survivor stops it at speed 0 and zeroes its dash charge.
        if (aliveBumpers.Count == 1) {
            var last = aliveBumpers[0];
            last.Freeze();
        }
    }

    public int GetBumperCount()
    {
        var count = 0;

        if (aliveBumpers == null) {
            return count;
        }

        foreach (var aliveBumper in aliveBumpers) {
            // Counts only entries that have not been destroyed, using Unity's overloaded null
            // check.
            if (aliveBumper != null)
                count++;
        }

        return count;
    }
}
