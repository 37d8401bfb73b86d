// The engine's part: the buttons of the prefabs, pressed by typed commands.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Program calls Holding after every frame and passes a line to Run only while Holding is false, so
/// a tap series or a wait delays every later command.
/// </summary>
public class Commands {
	int taps;
	/// <summary>
	/// Wall-clock time, so Time.timeScale does not stretch a wait.
	/// </summary>
	DateTime holdUntil;

	/// <summary>
	/// One frame's part of a tap series or a wait; true while they hold the commands after them.
	/// </summary>
	public bool Holding() {
		// Each frame spends one tap: tap 3 taps on three frames, and the fourth call falls
		// through.
		if (taps > 0 && MainSceneManager.Ins) {
			taps--;
			MainSceneManager.Ins.Tap();
			return true;
		}
		// This also drops any leftover taps once MainSceneManager.Ins is gone.
		taps = 0;
		return DateTime.Now < holdUntil;
	}

	public void Run(string line) {
		// Splitting into at most two parts keeps spaces in the argument, so name a b gives arg a
		// b; a blank line gives the empty command.
		string[] words = line.Trim().Split(' ', 2);
		string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
		switch (words[0]) {
		case "canvas":
			Press<ChangeCanvas>(b => b.SetNextCanvas(arg));
			break;
		case "scene":
			Press<ChangeCanvas>(b => b.SetNextScene(arg));
			break;
		case "gf":
			Press<ChangeCanvas>(b => b.showGF());
			break;
		case "tap":
			if (CanvasManager.Ins.CurrentCanvas == Canvases.MainCanvas) {
				// A non-numeric count throws from int.Parse, and zero or a negative count taps
				// nothing.
				taps = arg == string.Empty ? 1 : int.Parse(arg);
			} else {
				Console.WriteLine(CanvasManager.Ins.CurrentCanvas + " has no tap button");
			}
			break;
		case "lang":
			Press<TitleCanvasManager>(b => {
				b.GetComponentsInChildren<Toggle>()[0].isOn = arg == "en";
				b.SetLanguage(arg == "en");
			});
			break;
		case "guid":
			Press<TitleCanvasManager>(b => b.GuidClear());
			break;
		case "promo":
			Press<Promotion>(b => b.OpenPromotion());
			break;
		case "scroll":
			// The invariant culture reads 0.5 the same under any system locale.
			Press<Scrollbar>(b => b.value = float.Parse(arg, CultureInfo.InvariantCulture));
			break;
		case "name":
			// This works on any canvas, because it goes to ConnectManager2 directly rather than
			// through a button.
			ConnectManager2.Ins.SetAddQueue(ConnectManager2.Ins.ServerAdress + HttpQuery.Ins.registerName(arg));
			break;
		case "wait":
			holdUntil = DateTime.Now.AddSeconds(double.Parse(arg, CultureInfo.InvariantCulture));
			break;
		case "show":
			Show();
			break;
		case "":
			break;
		default:
			Console.WriteLine("unknown command: " + line);
			break;
		}
	}

	/// <summary>Presses a button of the current canvas, where it has one.</summary>
	static void Press<T>(Action<T> press) {
		// Only the current canvas object and its children are searched, so a button on another
		// canvas counts as missing.
		T button = CanvasManager.Ins.CurrentCanvasObject.GetComponentsInChildren<T>().FirstOrDefault();
		if (button == null) {
			Console.WriteLine(CanvasManager.Ins.CurrentCanvas + " has no " + typeof(T).Name + " button");
		} else {
			press(button);
		}
	}

	static void Show() {
		Console.WriteLine("scene " + SceneManager.Ins.CurrentScene + ", canvas " + CanvasManager.Ins.CurrentCanvas);
		foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>()) {
			Console.WriteLine("  " + text.name + ": " + text.text);
		}
		if (MainSceneManager.Ins) {
			MainSceneManager game = MainSceneManager.Ins;
			Console.WriteLine("  height " + game.ManPosY.ToString("0.00") + ", power " + game.power.ToString("0.00") + ", score " + game.Score.ToString("0.00"));
		}
	}
}
