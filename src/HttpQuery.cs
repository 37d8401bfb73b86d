/*
 * Builds the query strings that ConnectManager2 appends to ServerAdress, plus the promotion URL.
 * Name and score requests carry a SHA-256 of the saved Guid, and an auth hash over that hash, the
 * score text and a fixed suffix. DataManager.saveData must therefore be loaded before these are
 * called.
 */
using System;
using UnityEngine;

public class HttpQuery : SingletonMonoBehaviour<HttpQuery> {

	public string registerName(string name) {
		name = WWW.EscapeURL(name);
		string sha256 = MakeGUID.MakeSha256(DataManager.saveData.Guid);
		// The "0" in the hash matches the score=0 parameter sent with a name registration.
		string auth = MakeGUID.MakeSha256(sha256 + "0" + "Auth");
		return "?gameid="+Root.GameID+"&operation=name&name="+name+"&sha256="+sha256+"&score=0&auth="+auth;
	}

	public string sendScore(string name, string score) {
		name = WWW.EscapeURL(name);
		string sha256 = MakeGUID.MakeSha256(DataManager.saveData.Guid);
		string auth = MakeGUID.MakeSha256(sha256 + score + "Auth");
		return "?gameid="+Root.GameID+"&operation=score&name="+name+"&sha256="+sha256+"&score="+score.ToString()+"&auth="+auth;
	}

	public string getRanking() {
		return "?operation=ranking&gameid="+Root.GameID;
	}
	public string promosionUrl(string promotionUrlBase) {
		// The base URL is used exactly as given, so it must already end with the separator for
		// these parameters. Any platform other than iPhone gets the android form.
		string lang = Root.Ins.Language == SystemLanguage.Japanese ? "jp" : "en";
		string promotionUrl = string.Empty;
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			promotionUrl = promotionUrlBase + "PlatForm=ios&GameID="+Root.GameID+"&Lang="+lang;
		} else if (Application.platform == RuntimePlatform.Android) {
			promotionUrl = promotionUrlBase + "PlatForm=android&GameID="+Root.GameID+"&Lang="+lang;
		} else {
			promotionUrl = promotionUrlBase + "PlatForm=android&GameID="+Root.GameID+"&Lang="+lang;
		}
		return promotionUrl;
	}
}
