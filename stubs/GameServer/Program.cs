// Stands in for the game's HTTP server: starts the in-memory stand-in and runs until killed.
using System;
using System.IO;
using System.Threading;

public static class Program
{
	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 18080;
		GameServerHost.Start(port, Path.Combine(AppContext.BaseDirectory, "giftcodes.txt"));
		Console.WriteLine("GameServer listening on http://127.0.0.1:" + port);
		Thread.Sleep(Timeout.Infinite);
	}
}
