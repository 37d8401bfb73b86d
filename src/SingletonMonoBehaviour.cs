using UnityEngine;

/// <summary>
/// Ins is the live instance in the scene, kept while it lives, or null where there is none.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour {
	static T ins;

	public static T Ins {
		get {
			if (!ins) {
				ins = FindObjectOfType<T>();
			}
			return ins;
		}
	}
}
