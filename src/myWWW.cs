/*
 * Thin wrappers that start a Unity WWW request: a GET by URL, or a POST with each dictionary pair
 * as a form field. They return the pending request for the caller to wait on.
 */
using UnityEngine;
using System.Collections.Generic;

public class myWWW : SingletonMonoBehaviour<myWWW> {
	public WWW GET (string url) {
		WWW www = new WWW(url);
		return www;
	}

	public WWW POST (string url, Dictionary<string, string> post) {
		WWWForm form = new WWWForm();
		foreach(KeyValuePair<string, string> post_arg in post) {
			form.AddField(post_arg.Key, post_arg.Value);
		}
		WWW www = new WWW(url, form);
		return www;
	}
}
