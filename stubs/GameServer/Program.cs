// Stand-in for the game's server, as a program: starts GameServer on 127.0.0.1 (--port N, default
// 8080) and runs until killed.
using System;
using System.Globalization;
using System.Threading;

static class Program
{
	static void Main(string[] args)
	{
		int port = 8080;
		for (int i = 0; i + 1 < args.Length; i++) {
			if (args[i] == "--port") port = int.Parse(args[i + 1], CultureInfo.InvariantCulture);
		}
		GameServer server = new GameServer(port);
		server.Start();
		Console.WriteLine("Game server stand-in on " + server.Url + ", asset bundles under " + server.Url + "asset/");
		Thread.Sleep(Timeout.Infinite);
	}
}
