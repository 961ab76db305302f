// The host example: starts the server stand-in (unless given a server address), boots the game and runs frames,
// reading commands from standard input or a file:
//   wait SECONDS | frames N | tap NAME | back | gps LAT LON [ACCURACY] | camera IMAGE | url URL | tree | quit
using System;
using System.Globalization;
using System.IO;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string server = null, script = null;
			bool guests = false;
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "--data": StandIn.Engine.DataPath = args[++i]; break;
					case "--server": server = args[++i]; break;
					case "--speed": Boot.Speed = float.Parse(args[++i], CultureInfo.InvariantCulture); break;
					case "--guests": guests = true; break;
					default: script = args[i]; break;
				}
			}
			GameServer.Server local = null;
			if (server == null)
			{
				local = new GameServer.Server { Guests = guests }.Start();
				server = local.Address;
				foreach (var host in GameServer.Server.Hosts) StandIn.Engine.HostMap[host] = server;
			}
			else StandIn.Engine.HostMap["*"] = new Uri(server).Authority;
			Console.WriteLine("server: " + server + ", data: " + StandIn.Engine.DataPath);

			Boot.Start();
			var input = script == null ? Console.In : new StreamReader(script);
			string line;
			while ((line = input.ReadLine()) != null)
			{
				var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0 || words[0].StartsWith("#")) continue;
				Console.WriteLine("> " + line.Trim());
				if (!Command(words)) break;
				if (StandIn.Engine.QuitRequested) { Console.WriteLine("(the game quit)"); break; }
			}
			StandIn.Engine.Quit();
			local?.Stop();
			return 0;
		}

		static bool Command(string[] words)
		{
			var inv = CultureInfo.InvariantCulture;
			switch (words[0])
			{
				case "wait": Boot.Run(float.Parse(words[1], inv)); break;
				case "frames": Boot.Frames(int.Parse(words[1], inv)); break;
				case "tap":
					var name = string.Join(" ", words, 1, words.Length - 1);
					var target = StandIn.Engine.FindTappable(name);
					if (target == null) Console.WriteLine(StandIn.Engine.InputOn ? "tap: nothing to tap named " + name : "tap: the game has locked the input; nothing tapped");
					else StandIn.Engine.Tap(target);
					Boot.Frames(1);
					break;
				case "back": StandIn.Engine.PressBack(); Boot.Frames(1); break;
				case "gps":
					StandIn.Engine.SetLocation(double.Parse(words[1], inv), double.Parse(words[2], inv), words.Length > 3 ? float.Parse(words[3], inv) : 10f);
					Boot.Frames(1);
					break;
				case "beacon":                                           // the phone is now near this beacon
					StandIn.Android.SetBeacon(words[1], int.Parse(words[2], inv), int.Parse(words[3], inv));
					Boot.Frames(1);
					break;
				case "camera": StandIn.DeviceCamera.ImagePath = words.Length > 1 ? words[1] : null; break;
				case "url":                                              // the phone opens a link to the game: it resumes the app
					StandIn.Android.UrlScheme = words[1];
					StandIn.Engine.Pause(true);
					StandIn.Engine.Pause(false);
					Boot.Frames(1);
					break;
				case "tree": Console.Write(StandIn.Engine.Tree()); break;
				case "quit": return false;
				default: Console.WriteLine("unknown command: " + words[0]); break;
			}
			return true;
		}
	}
}
