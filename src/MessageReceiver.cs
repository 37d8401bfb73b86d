/*
 * Shows queued messages one at a time in the Text on this object. Each message turns the text
 * edge-on, swaps in the new string, then turns it back. MessageManager.SendMessage feeds it
 * through AddMessage when infoFlag is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MessageReceiver : MonoBehaviour {
	public bool showing;
	public Text infoText;
	public Queue<string> messages = new Queue<string>();
	// Use this for initialization
	void Awake () {
		infoText = GetComponent<Text>();
	}
	
	public void AddMessage(string message) {
		messages.Enqueue(message);
	}
	// Update is called once per frame
	void Update () {
		if ( messages.Count > 0 && showing == false) {
			// showing is set before the coroutine starts, so the next Update cannot start a second
			// one.
			showing = true;
			string message = messages.Dequeue();
			StartCoroutine(showInfo(message));
		}
	}

	IEnumerator showInfo(string info) {
		// Each half of the flip takes about one third of a second, since f grows by three times
		// deltaTime per frame.
		for (float f =  0; f < 1f; f += Time.deltaTime * 3) {
			yield return 0;
			infoText.transform.SetEulerAnglesX(f * 90);
		}
		infoText.transform.SetEulerAnglesX(90);
		infoText.text = info;
		for (float f =  0f; f < 1f; f += Time.deltaTime * 3) {
			yield return 0;
			infoText.transform.SetEulerAnglesX(90 - f * 90);
		}
		infoText.transform.SetEulerAnglesX(0);
		showing = false;
	}
}
