// Stand-in for the Unity engine, not the engine itself: time, logging, assets, saved preferences,
// the web request and the platform, with only the members that src/ uses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	public static class Random {
		static readonly System.Random random = new System.Random();
		/// <summary>
		/// NextDouble never gives 1, while Unity's Random.value can return both 0 and 1.
		/// </summary>
		public static float value => (float)random.NextDouble();
	}

	public static class Mathf {
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
		public static float Abs(float f) => Math.Abs(f);
	}

	public static class Resources {
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		public static Object Load(string path) => assets.TryGetValue(path, out Object asset) ? asset : null;
		/// <summary>
		/// This does nothing here, while Unity frees the asset's memory.
		/// </summary>
		public static void UnloadAsset(Object asset) { }

		/// <summary>Stand-in only: the engine's part registers an asset (a prefab, a text) under its path.</summary>
		public static T Add<T>(string path, T asset) where T : Object {
			assets[path] = asset;
			return asset;
		}
	}

	public class TextAsset : Object {
		public TextAsset(string text) => this.text = text;
		public string text { get; }
	}

	/// <summary>Save writes every value to one file, read back on first use in a later run.</summary>
	public static class PlayerPrefs {
		public static string path = "PlayerPrefs.json";
		internal static Dictionary<string, string> values;

		static Dictionary<string, string> Values => values ??= File.Exists(path)
			? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
			: new Dictionary<string, string>();

		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static string GetString(string key) => Values.TryGetValue(key, out string value) ? value : string.Empty;
		public static void SetString(string key, string value) => Values[key] = value;
		/// <summary>
		/// Values that are never saved are lost at exit, whereas Unity also writes preferences when
		/// the application quits.
		/// </summary>
		public static void Save() => File.WriteAllText(path, JsonSerializer.Serialize(Values));
	}

	public class WWWForm {
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
	}

	/// <summary>A real GET, or a POST of a form, started when constructed.</summary>
	public class WWW {
		static readonly HttpClient client = new HttpClient();
		readonly Task request;
		public string url { get; }
		public string error { get; private set; }
		public string text { get; private set; } = string.Empty;
		public bool isDone => request.IsCompleted;

		public WWW(string url, WWWForm form = null) {
			this.url = url;
			request = Send(form);
		}

		async Task Send(WWWForm form) {
			try {
				HttpResponseMessage response = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				string body = await response.Content.ReadAsStringAsync();
				if (response.IsSuccessStatusCode) text = body;
				else error = (int)response.StatusCode + " " + response.ReasonPhrase;
			} catch (Exception e) {
				error = e.Message;
			}
		}

		/// <summary>
		/// Spaces become %20 and hex digits are uppercase, while Unity's EscapeURL writes + for
		/// spaces and lowercase hex.
		/// </summary>
		public static string EscapeURL(string s) => Uri.EscapeDataString(s);
	}

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

	public enum SystemLanguage { English, Japanese }

	public static class Application {
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		/// <summary>
		/// Every culture but Japanese maps to English, unlike Unity, which reports many more
		/// languages.
		/// </summary>
		public static SystemLanguage systemLanguage => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ja" ? SystemLanguage.Japanese : SystemLanguage.English;

		/// <summary>There is no browser: the URL is printed.</summary>
		public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
	}
}
