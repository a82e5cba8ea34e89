// The start: dotnet run --project host [-- SEED]. Builds the assets, registers the scenes, loads
// scene 0 and runs the typed commands, one a line, until quit or the end of the input.
using System;

public static class Program
{
    public static void Start(int seed)
    {
        UnityEngine.Engine.Reset();
        UnityEngine.Random.InitState(seed);
        Assets.Create();
        Scenes.Register();
        UnityEngine.Engine.Load(0);
        UnityEngine.Engine.Frame();
    }

    public static int Main(string[] args)
    {
        int seed = args.Length > 0 ? int.Parse(args[0]) : Environment.TickCount & 0xffff;
        Console.WriteLine("seed " + seed);
        Start(seed);
        string line;
        while (!UnityEngine.Engine.Quitting && (line = Console.ReadLine()) != null)
        {
            if (!Commands.Run(line)) break;
        }
        return 0;
    }
}
