/*
 * Base of every test class. Its constructor gives each test a new save path, an emptied engine, a
 * desktop platform and halls on a free loopback port. Start builds the scene, Press runs a command
 * and waits for canvases and scenes to settle, and Until bounds every wait in game time. Text,
 * Button and Message read the current canvas, and Output captures console lines. Parallel runs are
 * off because the engine, Console and Setting are static.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world and a save file of its own, with the halls on a port
/// where nothing listens.
/// </summary>
public abstract class Play {
	protected readonly Commands commands = new Commands();

	protected Play() {
		// A new GUID file name keeps each test's saves apart.
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
		Engine.Clear();
		Application.platform = RuntimePlatform.LinuxPlayer;
		// FreePort releases the port before returning, so nothing listens there and hall requests
		// fail.
		Halls("http://127.0.0.1:" + FreePort() + "/");
	}

	protected static void Halls(string root) {
		Setting.Primary_Hall = root + "hall/primary";
		Setting.Secondary_Hall = root + "hall/secondary";
	}

	protected static int FreePort() {
		// Port 0 lets the system pick an unused port; it is read back from LocalEndpoint.
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	/// <summary>The example's scene with the game sped up.</summary>
	protected static void Start(float speed) {
		Scene.Build();
		Root.Ins.speed = speed;
	}

	/// <summary>Runs frames until done, failing after that many game seconds.</summary>
	protected static void Until(Func<bool> done, float seconds = 30) {
		float end = Time.time + seconds;
		while (!done()) {
			// Checked before each frame, so a condition that is never met fails after the given
			// seconds of Time.time instead of looping forever.
			Assert.True(Time.time < end, "timed out");
			Engine.RunFrame();
		}
	}

	protected void Press(string command, Canvases arrival) {
		commands.Run(command);
		// Commands such as wait or tap hold for a number of frames, and those frames run before
		// the settle check.
		while (commands.Holding()) {
			Engine.RunFrame();
		}
		Until(() => CanvasManager.Ins.CurrentCanvas == arrival && !CanvasManager.Ins.Changing && CanvasManager.Ins.QueueCanvas.Count == 0
			&& !SceneManager.Ins.Changing && SceneManager.Ins.NextScene == Scenes.None);
	}

	protected static string Text(string name) {
		return CanvasManager.Ins.CurrentCanvasObject.transform.FindDeep(name).GetComponent<Text>().text;
	}

	protected static RectTransform Button(string name) {
		return (RectTransform)CanvasManager.Ins.CurrentCanvasObject.transform.FindDeep(name).transform;
	}

	protected static string Message => MessageManager.Ins.MessageText.text;

	/// <summary>
	/// Restoring in finally puts Console.Out back even when run throws.
	/// </summary>
	protected static string Output(Action run) {
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try {
			run();
		} finally {
			Console.SetOut(console);
		}
		return output.ToString();
	}
}
