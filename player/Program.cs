// The start: does the engine's part of starting the game (see README).
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		string scene = args.Length > 0 ? args[0] : "StartScene";
		Console.WriteLine("player: scene " + scene);
		return 0;
	}
}
