/*
 * Finds a named descendant, and sets one world position or Euler-angle component of a transform
 * while keeping the other two.
 */
using UnityEngine;

public static class TransformExtensions {
	/// <summary>
	/// The object of that name anywhere below, or null.
	/// </summary>
	public static GameObject FindDeep(this Transform self, string name, bool includeInactive = false) {
		foreach (Transform child in self.GetComponentsInChildren<Transform>(includeInactive)) {
			// The search includes the transform itself, so it is skipped, and the first match in
			// search order wins.
			if (child != self && child.name == name) {
				return child.gameObject;
			}
		}
		return null;
	}

	public static void SetPositionX(this Transform self, float x) {
		Vector3 position = self.position;
		position.x = x;
		self.position = position;
	}

	public static void SetPositionY(this Transform self, float y) {
		Vector3 position = self.position;
		position.y = y;
		self.position = position;
	}

	public static void SetEulerAnglesX(this Transform self, float x) {
		Vector3 angles = self.eulerAngles;
		angles.x = x;
		self.eulerAngles = angles;
	}
}
