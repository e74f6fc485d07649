// Stands in for the game's PHP server: starts the plain stand-in until stdin closes or Ctrl+C.
using System;

namespace GameServer {
	public static class Program {
		public static void Main(string[] args) {
			Server server = new Server();
			Console.WriteLine(server.Start(args.Length > 0 ? int.Parse(args[0]) : 8090));
			Console.In.ReadToEnd();
			server.Stop();
		}
	}
}
