/*
 * Shows one message at a time on a banner image that flips about X. SendMessage picks the text by
 * Root's Language, optionally copies it to a MessageReceiver, and queues it. Update starts
 * showInfo whenever nothing is showing. showInfo keeps Showing true until the banner has flipped
 * back out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class MessageManager : SingletonMonoBehaviour<MessageManager> {
	public Image MessageImage;
	public Text MessageText;
	public Queue<string> InfoQueue = new Queue<string>();
	public bool Showing;
	// Use this for initialization
	void Start () {
		MessageImage = transform.FindDeep("MessageImage").GetComponent<Image>();
		MessageText = transform.FindDeep("MessageText").GetComponent<Text>();
		// Starting at 90 degrees keeps the banner edge-on, and so hidden, until the first message.
		MessageImage.transform.SetEulerAnglesX(90);
	}
	
	// Update is called once per frame
	void Update () {
		if (!Showing && InfoQueue.Count > 0) {
			StartCoroutine(showInfo( InfoQueue.Dequeue()));
		}
	}

	public void SendMessage(string messageJp, string messageEn = "", bool infoFlag = false) {
		string message = string.Empty;
		// When the English text is empty, the Japanese text is used whatever the language setting.
		if (messageEn == string.Empty) {
			message = messageJp;
		} else {
			message = Root.Ins.Language == SystemLanguage.Japanese ? messageJp : messageEn;
		}

		if (infoFlag && FindObjectsOfType<MessageReceiver>().Count() > 0) {
			MessageReceiver mr = FindObjectOfType<MessageReceiver>();
			mr.AddMessage(message);
		}
		Ins.setInfo(message);
	}

	void setInfo(string info) {
		InfoQueue.Enqueue(info);
	}

	IEnumerator showInfo(string info) {
		Showing = true;
		MessageText.text = info;
		// f grows by five times deltaTime per frame, so each flip takes about 0.2 seconds, or
		// around 12 frames at 60 frames per second.
		for (float f =  0f; f < 1f; f += Time.deltaTime * 5) {
			yield return 0;	
			MessageImage.transform.SetEulerAnglesX(90 - f * 90);
		}
		MessageImage.transform.SetEulerAnglesX(0);
		// Holds the message for up to one second (10 × 0.1), but ends early as soon as another
		// message is queued, so a backlog moves faster.
		for (int i = 0; i < 10; i++) {
			if (InfoQueue.Count != 0) break;
			yield return new WaitForSeconds(0.1f);
		}
		for (float f =  0; f < 1f; f += Time.deltaTime*5) {
			yield return 0;	
			MessageImage.transform.SetEulerAnglesX(f * 90);
		}
		MessageImage.transform.SetEulerAnglesX(90);
		Showing = false;
	}
}
