/*
 * Plays the game's example scene on the plain-C# engine and checks round start, bot states, bumps,
 * dashing, kills, ranking, analytics events, the camera and spawn positions. Engine,
 * ServiceLocator and the event lists are static, so the constructor resets the engine and seeds
 * Random before each test, and the assembly attribute keeps tests from running in parallel. Most
 * tests call Round, place trucks by hand with Put, and advance the game with Engine.Step or
 * Engine.Run before asserting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TapjoyUnity;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scene, seeded, on a fresh engine.
public sealed class GameTests
{
    /// <summary>
    /// Set by Round; stays null in tests that don't call it.
    /// </summary>
    BumperManager manager;

    public GameTests()
    {
        // xUnit builds a new instance for each test, so this runs before every test: Reset drops
        // the static engine state a previous test left, and seed 1 makes Random give the same
        // draws each run.
        Engine.Reset();
        UnityEngine.Random.InitState(1);
    }

    // Loads the scene with that many bots and starts the round.
    List<Bumper> Round(int bots)
    {
        // Activating the built root sends Awake through the scene (see GameObject.SetActive).
        ExampleScene.Build().SetActive(true);
        // Every setup gets the count, so it holds whichever setup the round picks.
        foreach (var setup in ServiceLocator.GetService<DataManager>().botSetups)
            setup.botCount = bots;
        Engine.Run(2);
        manager = ServiceLocator.GetService<BumperManager>();
        // A copy, so later kills don't change it; with n bots it holds n + 1 trucks, as the first
        // test checks.
        return manager.AliveBumpers.ToList();
    }

    // Puts a truck on the map (top at y 5); quiet turns its bot and steering off.
    static Bumper Put(Bumper bumper, float x, float z, float degrees, float speed, bool quiet = true)
    {
        // With quiet false every behaviour is enabled again, so a call can wake a truck that an
        // earlier call quieted.
        foreach (var behaviour in bumper.GetComponents<MonoBehaviour>())
            behaviour.enabled = !quiet || behaviour is Vehicle || behaviour is Bumper;
        bumper.transform.position = new Vector3(x, 5, z);
        var vehicle = bumper.GetComponent<Vehicle>();
        vehicle.SetDirectionAndUpdateRotation(degrees);
        vehicle.speed = speed;
        return bumper;
    }

    static Transform Child(Component parent, string name)
    {
        // Cast uses Transform's enumerator, so only direct children are searched; a child set
        // inactive counts as missing.
        return parent.transform.Cast<Transform>().FirstOrDefault(child => child.name == name && child.gameObject.activeSelf);
    }

    [Fact]
    public void RoundStartPutsTheMapAndDrivingTrucksOnDistinctGround()
    {
        var bumpers = Round(5);
        // Five bots plus the player's truck.
        Assert.Equal(6, bumpers.Count);
        Assert.Equal(6, bumpers.Select(bumper => bumper.transform.position).Distinct().Count());
        RaycastHit hit;
        foreach (var bumper in bumpers) {
            // A ray of length 16 straight down from each truck must meet ground whose top lies at
            // y 5, to three decimal places.
            Assert.True(Physics.Raycast(bumper.transform.position, Vector3.down, out hit, 16, -1, QueryTriggerInteraction.Ignore));
            Assert.Equal(5, hit.point.y, 3);
            Assert.True(bumper.GetComponent<Vehicle>().GetPhysicsVelocity().magnitude > 1);
        }
        Assert.Contains(AnalyticsEvent.sent, sent => sent.Key == "stageIndex" && (string)sent.Value["mapSet"] == "Sky");
    }

    [Fact]
    public void BotsAttackFleeDashAndDropFallingTargets()
    {
        var bumpers = Round(1);
        var player = Put(bumpers[0], 10, 0, 0, 0);
        var bot = Put(bumpers[1], 0, 0, 0, 0, false);
        var controller = bot.GetComponent<BotController>();
        var wander = bot.GetComponent<SteeringWander>();

        // A truck of its level in range: attack.
        Assert.IsType<BotAttackState>(controller.CurrentState);
        Assert.Equal(player.transform, bot.GetComponent<SteeringSeek>().target);
        // Attacking lowers the wander speed to 5; the last block checks that it goes back to 10.
        Assert.Equal(5, wander.maxVelocity);

        // A target at or below 3 is dropped; then the bot looks again each frame.
        Put(player, 50, 50, 0, 0).transform.position = new Vector3(50, 2, 50);
        Engine.Step();
        Assert.IsType<BotDefaultState>(controller.CurrentState);
        Assert.Null(bot.GetComponent<SteeringSeek>().target);
        Put(player, 4, 0, 0, 0);
        Engine.Step();
        Assert.IsType<BotAttackState>(controller.CurrentState);

        // A bigger truck within 5: flee, and the default state after its time.
        player.SizeUp(2, null);
        Put(player, 4, 0, 0, 0);
        Engine.Step();
        Assert.IsType<BotFleeState>(controller.CurrentState);
        Put(player, 15, 15, 0, 0);
        Engine.Run(276);
        Assert.IsType<BotDefaultState>(controller.CurrentState);

        // Attacking, charged and facing the target within 5: dash, then the default state after
        // its time.
        bot.SizeUp(4, null);
        Put(bot, 0, 0, 0, 0, false);
        Put(player, 4, 0, 0, 0);
        // StartBot and AddDashCharge(1) meet the dash conditions above: attacking and fully
        // charged.
        bot.GetComponent<Enemy>().StartBot();
        bot.AddDashCharge(1);
        Engine.Step();
        Assert.IsType<BotDashState>(controller.CurrentState);
        Assert.True(wander.sleep);
        Assert.NotNull(Child(bot, "DashFire"));
        player.SizeUp(3, null);
        Put(player, 15, 15, 0, 0);
        Engine.Run(111);
        Assert.IsType<BotDefaultState>(controller.CurrentState);
        Assert.False(wander.sleep);

        // A target knocked out mid-chase: the default state, with the wander speed back.
        bot.SizeUp(2, null);
        Put(player, 4, 0, 0, 0);
        bot.GetComponent<Enemy>().StartBot();
        Engine.Step();
        Assert.IsType<BotAttackState>(controller.CurrentState);
        // Kill knocks the target out while it is being chased; two frames later the bot has
        // dropped it.
        player.Kill();
        Engine.Run(2);
        Assert.IsType<BotDefaultState>(controller.CurrentState);
        Assert.Equal(10, wander.maxVelocity);
    }

    [Fact]
    public void RearHitsPushTheButtonAndOtherHitsBounce()
    {
        var bumpers = Round(4);
        // Heading 0 drives along +x, as the velocity checks below show: the hitter at speed 8 runs
        // into the rear of the still truck 3 units ahead.
        var hitter = Put(bumpers[0], 0, 0, 0, 8);
        var hit = Put(bumpers[1], 3, 0, 0, 0);
        var attacker = Put(bumpers[2], 0, 10, 0, 8);
        // This one faces back at 180 degrees, so it and the attacker meet head on.
        var attacked = Put(bumpers[3], 3, 10, 180, 1);
        // Far from both pairs, it gains charge only with time and is the baseline for the dash
        // charge.
        var idle = Put(bumpers[4], -10, -10, 0, 0);
        var bounces = 0;
        attacked.OnBounce += force => bounces++;
        Engine.Run(10);

        var button = hit.GetComponentInChildren<BumperButton>();
        Assert.True(hit.GetComponent<Vehicle>().GetPhysicsVelocity().x > 5);
        Assert.Equal("Spring", button.springAnimator.PlayedState);
        Assert.NotNull(Child(button, "TailFire"));

        Assert.True(attacked.GetComponent<Vehicle>().GetPhysicsVelocity().x > 1);
        Assert.NotNull(GameObject.Find("Spark"));
        Assert.True(bounces > 0);
        // Each bounce adds 0.1 charge on top of the time charge idle also got: with 2 bounces the
        // difference is 0.2, to four places.
        Assert.Equal(0.1f * bounces, attacked.GetDashCharge() - idle.GetDashCharge(), 4);
    }

    [Fact]
    public void DashNeedsAFullChargeThenPushesForward()
    {
        var bumpers = Round(1);
        Put(bumpers[1], -15, -15, 0, 0);
        var bumper = Put(bumpers[0], 0, 0, 0, 0);
        var vehicle = bumper.GetComponent<Vehicle>();
        Engine.Run(250);
        // 250 quiet steps give half a charge, to one decimal.
        Assert.Equal(0.5f, bumper.GetDashCharge(), 1);

        // At half charge Dash does nothing: the truck stays still and shows no DashFire.
        bumper.Dash();
        Engine.Step();
        Assert.Equal(0, vehicle.GetPhysicsVelocity().magnitude, 3);
        Assert.Null(Child(bumper, "DashFire"));

        Engine.Run(250);
        bumper.Dash();
        Engine.Step();
        Assert.True(vehicle.GetPhysicsVelocity().x > 5);
        Assert.NotNull(Child(bumper, "DashFire"));
        Assert.True(bumper.GetDashCharge() < 0.01f);
    }

    [Fact]
    public void AFallenTruckIsKilledAndItsLastContactGrows()
    {
        var bumpers = Round(2);
        bumpers[1].SizeUp(1, null);
        var killer = Put(bumpers[0], 0, 0, 0, 8);
        var victim = Put(bumpers[1], 3, 0, 180, 1);
        var color = victim.GetComponentInChildren<Truck>().BodyColor;
        Engine.Run(8);
        victim.transform.position = new Vector3(0, -6, 30);
        Engine.Step();

        // Object's == makes a destroyed truck equal null.
        Assert.True(victim == null);
        Assert.Equal((3, 5.6f, 9.5f), (killer.Level, killer.power, killer.GetComponent<Vehicle>().speed));
        Assert.NotNull(Child(killer.GetComponentInChildren<Truck>(), "LevelUp"));
        Assert.NotNull(GameObject.Find("Explosion"));
        var debris = GameObject.Find("DestructiveTruck(Clone)");
        Assert.All(debris.transform.Cast<Transform>(), piece => Assert.Equal(color, piece.GetComponent<Renderer>().material.color));

        // The last truck left is frozen and crowned; the size tween settles; the debris goes.
        Put(bumpers[2], 0, 20, 0, 0).transform.position = new Vector3(0, -6, 30);
        Engine.Step();
        Assert.Equal(0, killer.GetComponent<Vehicle>().speed);
        Assert.NotNull(Child(killer.GetComponentInChildren<Truck>(), "Crown"));
        Engine.Run(230);
        Assert.Equal(1.2f, killer.transform.localScale.x, 3);
        Assert.Null(GameObject.Find("DestructiveTruck(Clone)"));
    }

    [Fact]
    public void RankingStepsAndBotSetups()
    {
        ExampleScene.Build().SetActive(true);
        var dataManager = ServiceLocator.GetService<DataManager>();
        // No points: the lowest class and step, with no progress.
        var ranking = dataManager.GetRanking(0);
        Assert.Equal((RankingClass.Iron, 5, 0f), (ranking.clazz, ranking.level, ranking.progress));
        ranking = dataManager.GetRanking(250);
        Assert.Equal((RankingClass.Iron, 3, 0.5f), (ranking.clazz, ranking.level, ranking.progress));
        ranking = dataManager.GetRanking(2450);
        Assert.Equal((RankingClass.Diamond, 1, 1f), (ranking.clazz, ranking.level, ranking.progress));
        ranking = dataManager.GetRanking(-10);
        Assert.Equal((RankingClass.Iron, 5, 0f), (ranking.clazz, ranking.level, ranking.progress));

        // 1200 points pick the Silver setup; useDebugRanking makes it pick the Diamond one.
        ServiceLocator.GetService<UserStateManager>().rankPoint = 1200;
        Assert.Equal(RankingClass.Silver, dataManager.GetBotSetup().rankingClass);
        dataManager.useDebugRanking = true;
        Assert.Equal(RankingClass.Diamond, dataManager.GetBotSetup().rankingClass);
        // With no setups GetBotSetup falls back to fixed values instead of failing.
        dataManager.botSetups = new BotSetup[0];
        var fallback = dataManager.GetBotSetup();
        Assert.Equal((40f, 60f, 12), (fallback.minSteeringForce, fallback.maxSteeringForce, fallback.botCount));
    }

    [Fact]
    public void EventsReachUnityAnalyticsAndTapjoy()
    {
        // The lists are static and earlier tests fill them (round start sends stageIndex), so they
        // are cleared first.
        AnalyticsEvent.sent.Clear();
        Tapjoy.trackedEvents.Clear();
        CustomEventManager.SendRank(3);
        CustomEventManager.SendStageIndex("Sky", 2);
        CustomEventManager.SendRankPoint(1200);

        Assert.Equal(new[] { "rank", "stageIndex", "rankPoint" }, AnalyticsEvent.sent.Select(sent => sent.Key));
        // The stored value is boxed, so 3 matches only if it was stored as an int.
        Assert.Equal(3, AnalyticsEvent.sent[0].Value["rank"]);
        Assert.Equal(("Sky", 2), ((string)AnalyticsEvent.sent[1].Value["mapSet"], (int)AnalyticsEvent.sent[1].Value["stageIndex"]));
        Assert.Equal(1200, AnalyticsEvent.sent[2].Value["rankPoint"]);
        Assert.Equal(new[] { "rank 3", "stageIndex Sky 2", "rankPoint 1200" }, Tapjoy.trackedEvents);
    }

    [Fact]
    public void TheCameraRendersADepthTexture()
    {
        ExampleScene.Build().SetActive(true);
        Assert.Equal(DepthTextureMode.Depth, ServiceLocator.GetService<Camera>().depthTextureMode);
    }

    [Fact]
    public void SpawnPositionsLieOnTheGroundOnceEach()
    {
        // With no box collider there is no ground; Assert.Throws passes only for exactly
        // Exception, not a subclass.
        Assert.Throws<Exception>(() => SpawnCalculator.FindSpawnablePositions());

        // A small ground needs passes with smaller radii.
        new GameObject("Ground").AddComponent<BoxCollider>().size = new Vector3(12, 2, 12);
        var positions = SpawnCalculator.FindSpawnablePositions();
        Assert.Equal(positions.Count, positions.Distinct().Count());
        Assert.All(positions, position => Assert.True(position.y == 4 && Math.Abs(position.x) <= 6 && Math.Abs(position.z) <= 6));
    }
}
