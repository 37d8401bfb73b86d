/*
 * Holds the game's static data: the player's SaveData, and tab-separated tables loaded from
 * Resources into dictionaries keyed by id. SaveData is stored in PlayerPrefs as Base64
 * BinaryFormatter output, under a key built from Root.GameID. Initialize must run before Load or
 * Save, because it builds that key. When nothing is stored yet, it creates a SaveData with
 * generated MyName and Guid and saves it immediately.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System;

public class DataManager {
	public static SaveData saveData;
	public  static Dictionary<int, Dictionary<string, string>> EnemyData;
	public static Dictionary<int, Dictionary<string, string>> ItemData;

	static string saveKey = string.Empty;
	public static bool Initialized;
	public static void Initialize() {
		saveKey = "Game" + Root.GameID;
		// This is set before the first Load so that deserialization runs with it in effect.
		System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
		Load();
		if (saveData == null) {
			saveData = new SaveData();
			// MyName and Guid each come from their own MakeGUID.Make call. MyName has its dashes
			// stripped.
			saveData.MyName = MakeGUID.Make().guid.Replace("-", string.Empty);
			saveData.Guid = MakeGUID.Make().guid;
			Save();
		}

		Initialized = true;
	}

	/// <summary>
	/// Splits on tabs. The first non-empty line gives the column names, and each later line is
	/// keyed by its first column parsed as an int. For example, the header "ID\tName" and the row
	/// "3\tSlime" give dic[3] = {ID:"3", Name:"Slime"}. A repeated id replaces the earlier row. A
	/// non-integer id, or a row with more fields than headers, throws.
	/// </summary>
	public static Dictionary<int, Dictionary<string, string>> ReadCsvToDic(string path) {
		Dictionary<int, Dictionary<string, string>> dic = new Dictionary<int, Dictionary<string, string>>();
		List<string> heads = new List<string>();

		TextAsset csv = Resources.Load("TextData/" + path) as TextAsset;
		string csvStr = csv.text.Replace("\r", string.Empty);
		Resources.UnloadAsset(csv);
		csv = null;
		bool first = true;
		foreach (string line in csvStr.Split('\n')) {
			if (line == string.Empty) continue;
			if (first) {
				foreach (string word in line.Split('\t')) {
					heads.Add(word);
				}

				first = false;
			} else {
				int index = 0;
				int id = int.Parse(line.Split('\t')[0]);
				dic[id] = new Dictionary<string, string>();
				foreach (string word in line.Split('\t')) {
					dic[id][heads[index]] = word;
					index++;
				}
			}
		}

		return dic;
	}

	public static void Load() {
		saveData = LoadObject<SaveData>(saveKey);
	}

	public static void Save() {
		SaveObject<SaveData>(saveKey, saveData);
		// PlayerPrefs.Save writes the string to disk now instead of waiting for the application to
		// quit.
		PlayerPrefs.Save();
	}

	public static void SaveObject<T>(string prefKey, T serializableObject) {
		MemoryStream memoryStream = new MemoryStream();
		BinaryFormatter formatter = new BinaryFormatter();
		formatter.Serialize(memoryStream, serializableObject);
		string base64 = System.Convert.ToBase64String(memoryStream.ToArray());
		PlayerPrefs.SetString(prefKey, base64);
	}

	public static T LoadObject<T>(string prefKey) {
		// With no stored key it returns default(T), which is null for SaveData. Initialize relies
		// on that to create new data.
		if (!PlayerPrefs.HasKey(prefKey)) return default(T);
		BinaryFormatter formatter = new BinaryFormatter();
		string base64 = PlayerPrefs.GetString(prefKey);
		MemoryStream memoryStream = new MemoryStream(System.Convert.FromBase64String(base64));
		T obj = (T)formatter.Deserialize(memoryStream);
		return obj;
	}
}
