// The host's start: the reward server is the first argument, else REWARD_SERVER, else this machine's port 5858.
// Then one command a line on standard input; the scene's state is printed after each.
using System;

string server = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable ("REWARD_SERVER") ?? "http://127.0.0.1:5858";
Scene scene = new Scene (server);
Console.WriteLine (scene.State ());
for (string line; (line = Console.ReadLine ()) != null && line.Trim () != "quit";) {
	scene.Do (line);
	Console.WriteLine (scene.State ());
}
