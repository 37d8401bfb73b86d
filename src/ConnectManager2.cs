/*
 * Sends the game's HTTP GET requests through one URL queue, which a coroutine works through one
 * request at a time. Start queues the primary hall URL. A hall reply fills ServerAdress,
 * PromotionAdress and the ad settings, then queues a ranking fetch. Until ServerAdress is set,
 * Update keeps queueing the secondary hall; after that it queues a ranking fetch on each
 * ISRankingUpdate tick. Other replies are routed by the head tag that GetRes extracts, and each
 * outcome is reported through MessageManager.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
public class ConnectManager2 : SingletonMonoBehaviour<ConnectManager2> {
	/// <summary>
	/// True from the moment a URL is dequeued until its response has been fully handled. While it
	/// is set, UrlQueueProcessing leaves the rest of the queue waiting.
	/// </summary>
	public bool Connecting;
	/// <summary>
	/// WaitResponse compares these against the reply's head tag. Each one holds its own name as
	/// text.
	/// </summary>
	public static string AlreadyExistsName = "AlreadyExistsName";
	public static string NewRecord = "NewRecord";
	public static string NotNewRecord = "NotNewRecord";
	public static string RegisteredName = "RegisteredName";
	public static string AuthError = "AuthError";
	public static string Error = "Error";
	public static string Maintenance = "Maintenance";

	/// <summary>
	/// Empty until a hall reply is parsed. Update and SetAddQueue treat an empty value as "no
	/// server yet".
	/// </summary>
	public string ServerAdress { get; set; } = string.Empty;
	public string PromotionAdress { get; set; } = string.Empty;
	IntervalSystem ISServerAdress = new IntervalSystem(0, 30);
	IntervalSystem ISRankingUpdate = new IntervalSystem(0, 30);
	/// <summary>
	/// Keyed by rank. RankingResponseProcess replaces the whole dictionary on each update instead
	/// of editing it.
	/// </summary>
	public Dictionary<int, Ranking> LatestRanking = new Dictionary<int, Ranking>();
	public Queue<string> UrlQueue = new Queue<string>();
	public bool gotRanking;
	
	// Use this for initialization
	void Start () {
		// The first lookup goes to the primary hall. If that fails, Update keeps adding the
		// secondary hall until an address arrives.
		UrlQueue.Enqueue(Setting.Primary_Hall);
		StartCoroutine(UrlQueueProcessing());
	}
	
	// Update is called once per frame
	void Update () {
		if (ServerAdress == string.Empty) {
			if(ISServerAdress.Increment(Time.deltaTime)) {
				UrlQueue.Enqueue(Setting.Secondary_Hall);
			}
		} else {
			if (ISRankingUpdate.Increment(Time.deltaTime)) {
				UrlQueue.Enqueue(ServerAdress + HttpQuery.Ins.getRanking());
			}
		}
	}

	/// <summary>
	/// Returns true only if Url was queued. With no server address yet, Url is dropped and a
	/// secondary hall lookup is queued instead, so the caller must retry later.
	/// </summary>
	public bool SetAddQueue(string Url) {
		if (ServerAdress != string.Empty) {
			UrlQueue.Enqueue(Url);
			return true;
		} else {
			UrlQueue.Enqueue(Setting.Secondary_Hall);
			return false;
		}
	}

	/// <summary>
	/// Polls every 0.2 seconds and waits for WaitResponse to finish before clearing Connecting. At
	/// most one request is pending at a time, and replies are handled in queue order.
	/// </summary>
	IEnumerator UrlQueueProcessing() {
		while (true) {
			yield return new WaitForSeconds(0.2f);
			if (Connecting) continue;
			if (UrlQueue.Count < 1) continue;
			Connecting = true;
			WWW www = myWWW.Ins.GET(UrlQueue.Dequeue());
			yield return StartCoroutine(WaitResponse(www));
			Connecting = false;
		}
	}
	IEnumerator WaitResponse(WWW www) {
		Debug.Log(www.url);
		float requestTime = Time.time;
		while (!www.isDone) {
			// Time.time follows Time.timeScale, which Root sets from speed each frame, so this
			// limit is 10 seconds of game time. For example, a request sent at 3.0 stops being
			// waited on once Time.time reaches 13.0.
			if (Time.time - requestTime < 10) {
				yield return null;
			} else {
				Debug.LogWarning("TimeOut");
				break;
			}
		}
		// The raw error is always shown. The bilingual notice and el = 10 are skipped when the
		// failed URL is the primary hall, because Update will fall back to the secondary hall on
		// its own.
		if (www.error != null) {
			MessageManager.Ins.SendMessage(www.error, string.Empty, true);
			Debug.Log(www.error);
			if (www.url != Setting.Primary_Hall) {
				string messageJp = "通信上のエラーが発生しました。時間を置いてからお試しください。";
				string messageEn = "An error on connect has occurred. Please try after some time.";
				MessageManager.Ins.SendMessage(messageJp, messageEn, true);
				if (FindObjectsOfType<FirstConnectCanvasManager>().Count() > 0) {
					FirstConnectCanvasManager fccm = FindObjectOfType<FirstConnectCanvasManager>();
					fccm.el = 10;
				}
			}
		} else {
			Res res = GetRes(www.text);
			// Hall replies are recognised by an exact URL match, so they are never routed by head
			// even though GetRes has already run.
			if (www.url == Setting.Primary_Hall || www.url == Setting.Secondary_Hall) {
				RegexOptions ro = RegexOptions.Singleline;
				// Singleline lets the dot cross line breaks, and the lazy group stops at the first
				// closing tag. If a tag is missing, the group value is empty, which leaves
				// ServerAdress empty so Update keeps retrying the secondary hall.
				Regex reg = new Regex("<serveradress>(.*?)</serveradress>", ro);
				Match m = reg.Match(www.text);
				ServerAdress = m.Groups[1].Value.Replace("\r", string.Empty).Replace("\n", string.Empty);
				reg = new Regex("<prurl>(.*?)</prurl>", ro);
				m = reg.Match(www.text);
				PromotionAdress = m.Groups[1].Value.Replace("\r", string.Empty).Replace("\n", string.Empty);
				reg = new Regex("<ads>(.*?)</ads>", ro);
				m = reg.Match(www.text);
				string adStr = m.Groups[1].Value.Replace("\r", string.Empty).Replace("\n", string.Empty);
				PromotionResponseProcess(adStr);

				// The ranking is fetched at once, and the interval is reset so the periodic fetch
				// does not repeat it straight away.
				UrlQueue.Enqueue(ServerAdress + HttpQuery.Ins.getRanking());
				ISRankingUpdate.Elapse= 0;
				string messageJp = "サーバーアドレスを取得しました。";
				string messageEn = "You got the server url.";
				MessageManager.Ins.SendMessage(messageJp, messageEn, false);
				if (FindObjectsOfType<FirstConnectCanvasManager>().Count() > 0) {
					FirstConnectCanvasManager fccm = FindObjectOfType<FirstConnectCanvasManager>();
					
					fccm.el = 5;
				}
			} else if (res.head == "ranking") {
				gotRanking = true;
				string messageJp = "ランキングデータを更新しました。";
				string messageEn = "Updated the ranking data.";
				RankingResponseProcess(res.content);
				MessageManager.Ins.SendMessage(messageJp, messageEn, false);
			} else if(res.head == RegisteredName) {
				string newName = res.content;
				// The name returned by the server is what gets saved, not the name that was sent.
				DataManager.saveData.MyName = newName;
				DataManager.Save();
				string messageJp = "名前を登録しました。";
				string messageEn = "Registered new name.";
				MessageManager.Ins.SendMessage(messageJp, messageEn, true);
			} else if(res.head == AlreadyExistsName) {
				string messageJp = "その名前は既に登録されています。";
				string messageEn = "Already exists name.";
				MessageManager.Ins.SendMessage(messageJp, messageEn, true);
			} else if (res.head == NewRecord) {
				string messageJp = "スコアを送信しました。マイベスト更新！";
				string messageEn = "Sended score. and Updated best score!";
				MessageManager.Ins.SendMessage(messageJp, messageEn, true);

				// A new best may change the table, so the ranking is refreshed and the interval
				// restarted.
				UrlQueue.Enqueue(ServerAdress + HttpQuery.Ins.getRanking());
				ISRankingUpdate.Elapse= 0;

				if(MainSceneManager.Ins) {
					MainSceneManager.Ins.ScoreSended = true;
				}
			} else if(res.head == NotNewRecord) {
				string myBest = res.content;
				string messageJp = "スコアを送信しました。マイベストは、"+myBest+"です。";
				string messageEn = "Sended score. my best is " + myBest;
				MessageManager.Ins.SendMessage(messageJp, messageEn, true);
				if(MainSceneManager.Ins) {
					MainSceneManager.Ins.ScoreSended = true;
				}
			} else if (res.head == AuthError) {
				string messageJp = "認証エラーです。新しく名前を登録してください。";
				string messageEn = "An error on Auth. Please create a new name.";
				MessageManager.Ins.SendMessage(messageJp, messageEn, true);
			} else if(res.head == Maintenance) {
				string messageJp = "サーバーンテナンス中です。時間を置いてからお試しください。";
				string messageEn = "Server is under maintenance. Please try after some time.";
				MessageManager.Ins.SendMessage(messageJp, messageEn, true);
			}
		}
	}

	/// <summary>
	/// Reads bracketed "key,value" entries. For example, "[k,20]" sets ISrate[k] to 20 when ISrate
	/// has key k, and "[PR,1]" turns PrOnOff on. The PR branch runs only when the first test fails,
	/// and any value other than "1" turns PrOnOff off. Entries with fewer than two fields are
	/// skipped, and extra fields are ignored.
	/// </summary>
	public void PromotionResponseProcess(string response) {
		string pattern = @"\[(.*?)\]";
		Regex reg = new Regex(pattern, RegexOptions.Singleline);

		foreach (Match m in reg.Matches(response)) {
			string content = m.Groups[1].Value;
			string[] ss = content.Split(',');
			if (ss.Count() < 2) continue;
			string key = ss[0];
			int value = 0;
			if (int.TryParse(ss[1], out value) && AdsManager.Ins.ISrate.ContainsKey(key)) {
				AdsManager.Ins.ISrate[key] = value;
			} else if (key == "PR") {
				if (ss[1] == "1") {
					AdsManager.Ins.PrOnOff = true;
				} else {
					AdsManager.Ins.PrOnOff = false;
				}
			}
		}
	}

	/// <summary>
	/// Reads bracketed "rank,name,score" entries. For example, "[1,name,120.5]" becomes
	/// LatestRanking[1] with Score 120.5. An entry whose rank or score does not parse is skipped. A
	/// repeated rank keeps the last entry, and a name containing a comma shifts the score field so
	/// that entry is dropped.
	/// </summary>
	public void RankingResponseProcess(string response) {
		Dictionary<int, Ranking> ranking = new Dictionary<int, Ranking>();
		string pattern = @"\[(.*?)\]";
		Regex reg = new Regex(pattern, RegexOptions.Singleline);

		foreach (Match m in reg.Matches(response)) {
			string content = m.Groups[1].Value;
			string[] ss = content.Split(',');
			if (ss.Count() < 3) continue;
			int rank = 0;
			float score = 0;
			string name = ss[1];
			if (int.TryParse(ss[0], out rank) && float.TryParse(ss[2], out score)) {
				ranking[rank] = new Ranking {Rank = rank, Score = score, Name = name};
			}
		}
		// Assigning a new dictionary leaves any dictionary handed to RankingManager earlier
		// unchanged.
		LatestRanking = new Dictionary<int, Ranking>(ranking);
		ranking = null;

		if(FindObjectOfType<RankingManager>()) {
			FindObjectOfType<RankingManager>().SetRanking(LatestRanking);
		}
	}

	/// <summary>
	/// Missing tags give empty strings, never null, with carriage returns and newlines removed.
	/// Both values are therefore always safe to compare.
	/// </summary>
	public Res GetRes(string result) {
		Res res = new Res();
		RegexOptions ro = RegexOptions.Singleline;
		Regex reg = new Regex("<head>(.*?)</head>", ro);
		Match m = reg.Match(result);
		res.head = m.Groups[1].Value.Replace("\r", string.Empty).Replace("\n", string.Empty);
		reg = new Regex("<content>(.*?)</content>", ro);
		m = reg.Match(result);
		res.content = m.Groups[1].Value.Replace("\r", string.Empty).Replace("\n", string.Empty);
		
		return res;
	}
}
