// The engine's part for a console: runs frames 60 a second and turns typed commands, one a line,
// into the button presses that the prefabs would wire. It holds no game logic.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

public static class Program {
	public static void Main(string[] args) {
		if (args.Length > 0) {
			Application.platform = Enum.Parse<RuntimePlatform>(args[0], true);
		}
		Scene.Build();
		BlockingCollection<string> lines = new BlockingCollection<string>();
		new Thread(() => {
			for (string line; (line = Console.ReadLine()) != null;) {
				lines.Add(line);
			}
			lines.CompleteAdding();
		}) { IsBackground = true }.Start();

		Commands commands = new Commands();
		while (true) {
			Engine.RunFrame();
			if (commands.Holding()) {
				continue;
			}
			if (lines.TryTake(out string command)) {
				commands.Run(command);
			} else if (lines.IsCompleted) {
				break;
			}
		}
	}
}
