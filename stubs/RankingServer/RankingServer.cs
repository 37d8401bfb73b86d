// Stand-in for the game's ranking server, not the server itself: the two hall pages and the
// ranking API on 127.0.0.1, with every player kept in memory.
// Start: RankingServer [PORT] [--maintenance] [--ads "[Nend,N][GameFeat,N][Admob,N][PR,0|1]"]
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

public class RankingServer {
	class Player {
		public string Name;
		public float? Best;
	}

	readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
	readonly HttpListener listener = new HttpListener();
	readonly string root;
	readonly bool maintenance;
	readonly string ads;

	public static void Main(string[] args) {
		int port = args.Select(a => int.TryParse(a, out int p) ? p : 0).FirstOrDefault(p => p > 0, 8080);
		int adsAt = Array.IndexOf(args, "--ads");
		RankingServer server = new RankingServer(port, args.Contains("--maintenance"), adsAt >= 0 ? args[adsAt + 1] : "[Nend,20][GameFeat,20][Admob,20][PR,1]");
		Console.WriteLine("Ranking server stand-in on " + server.root);
		Thread.Sleep(Timeout.Infinite);
	}

	public RankingServer(int port, bool maintenance, string ads) {
		root = "http://127.0.0.1:" + port + "/";
		this.maintenance = maintenance;
		this.ads = ads;
		listener.Prefixes.Add(root);
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Stop() => listener.Close();

	void Serve() {
		while (listener.IsListening) {
			HttpListenerContext context;
			try {
				context = listener.GetContext();
			} catch (Exception) {
				return;
			}
			string answer = null;
			try {
				answer = Answer(context.Request.Url.AbsolutePath, context.Request.QueryString);
			} catch (Exception) {
				context.Response.StatusCode = 400;
			}
			if (answer == null && context.Response.StatusCode == 200) {
				context.Response.StatusCode = 404;
			}
			byte[] body = Encoding.UTF8.GetBytes(answer ?? string.Empty);
			context.Response.OutputStream.Write(body);
			context.Response.Close();
		}
	}

	string Answer(string path, NameValueCollection query) {
		if (path == "/hall/primary" || path == "/hall/secondary") {
			return "<serveradress>" + root + "api</serveradress><prurl>" + root + "promotion?</prurl><ads>" + ads + "</ads>";
		}
		if (path != "/api") {
			return null;
		}
		if (maintenance) {
			return "<head>Maintenance</head>";
		}
		string operation = query["operation"], name = query["name"], sha256 = query["sha256"] ?? string.Empty;
		if (operation == "ranking") {
			IEnumerable<string> lines = players.Values.Where(p => p.Best != null).OrderByDescending(p => p.Best)
				.Select((p, i) => "[" + (i + 1) + "," + p.Name + "," + Format(p.Best) + "]");
			return "<head>ranking</head><content>" + string.Concat(lines) + "</content>";
		}
		if (operation != "score" && operation != "name") {
			return null;
		}
		string score = operation == "name" ? "0" : query["score"];
		bool nameTaken = players.Any(p => p.Key != sha256 && p.Value.Name == name);
		if (query["auth"] != Sha256(sha256 + score + "Auth") || (operation == "score" && nameTaken)) {
			return "<head>AuthError</head>";
		}
		if (operation == "name" && nameTaken) {
			return "<head>AlreadyExistsName</head>";
		}
		if (!players.TryGetValue(sha256, out Player player)) {
			players[sha256] = player = new Player();
		}
		player.Name = name;
		if (operation == "name") {
			return "<head>RegisteredName</head><content>" + name + "</content>";
		}
		float value = float.Parse(score, CultureInfo.InvariantCulture);
		if (player.Best == null || value > player.Best) {
			player.Best = value;
			return "<head>NewRecord</head>";
		}
		return "<head>NotNewRecord</head><content>" + Format(player.Best) + "</content>";
	}

	static string Format(float? score) => score.Value.ToString("0.00", CultureInfo.InvariantCulture);

	static string Sha256(string s) => Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(s)));
}
