/*
 * Sets up the game on Start. It initializes DataManager first, then the scene and canvas managers,
 * and picks Japanese when the system language is Japanese, English otherwise. Each frame it copies
 * speed into Time.timeScale, so game speed has to be changed through speed.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Root : SingletonMonoBehaviour<Root> {
	/// <summary>
	/// Used in the save key and in every server query string.
	/// </summary>
	public const string GameID = "002";
	public SystemLanguage Language;
	public bool Pouse;
	public float speed = 1f;
	public Dictionary<string, string> GUIDs = new Dictionary<string, string>();
	public bool FirstConnected;

	void Start() {
		DataManager.Initialize();
		SceneManager.Ins.Initialize();
		CanvasManager.Ins.Initialize();
		if (Application.systemLanguage == SystemLanguage.Japanese) {
			Language = SystemLanguage.Japanese;
		} else {
			Language = SystemLanguage.English;
		}
	}

	void Update() {
		Time.timeScale = speed;
	}

	private void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus) {
			return;
		}
	}
}
