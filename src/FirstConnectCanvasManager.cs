using UnityEngine;

/// <summary>
/// Leaves for the title canvas once the ranking has arrived or el, the seconds shown, reaches 10.
/// </summary>
public class FirstConnectCanvasManager : MonoBehaviour {
	public float el;
	bool left;

	void Update () {
		el += Time.deltaTime;
		if (!left && (ConnectManager2.Ins.gotRanking || el >= 10)) {
			left = true;
			CanvasManager.Ins.SetNextCanvas(Canvases.TitleCanvas);
		}
	}
}
