using UnityEngine;

/// <summary>
/// The start: builds the scene, plays a round until one truck is left or two minutes have passed,
/// and prints each knock-out and the winner. The first argument, if any, seeds Random.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Random.InitState(args.Length > 0 ? int.Parse(args[0]) : 1);
        ExampleScene.Build().SetActive(true);
        Engine.Step(); // GameManager.Start starts the round

        var bumperManager = ServiceLocator.GetService<BumperManager>();
        Bumper credited = null;

        for (int i = 0; i < bumperManager.AliveBumpers.Count; i++) {
            var bumper = bumperManager.AliveBumpers[i];
            bumper.SetNickname(i == 0 ? "Player" : "Bot " + i);
            bumper.OnSizeUp += (exp, victim) => credited = bumper;
            bumper.OnKilled += victim => {
                var credit = credited == null ? "nobody" : credited.Nickname + ", now level " + credited.Level;
                System.Console.WriteLine("{0,6:F2}s  {1} is knocked out; credit: {2}", Time.time, victim.Nickname, credit);
                credited = null;
            };
        }

        while (bumperManager.GetBumperCount() > 1 && Time.time < 120)
            Engine.Step();

        Engine.Step(); // GameManager crowns the last one
        var winner = bumperManager.AliveBumpers.Find(bumper => bumper != null);
        System.Console.WriteLine(bumperManager.GetBumperCount() == 1
            ? string.Format("Winner: {0} at level {1}", winner.Nickname, winner.Level)
            : string.Format("Time is up with {0} trucks left", bumperManager.GetBumperCount()));
    }
}
