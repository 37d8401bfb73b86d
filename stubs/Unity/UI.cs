// Stand-in for Unity's UI (UnityEngine.UI), not the library itself: the widgets' values, nothing drawn.
namespace UnityEngine.UI {
	public class Text : Component {
		public string text = string.Empty;
		public int fontSize = 14;
		public RectTransform rectTransform => (RectTransform)transform;

		/// <summary>From the line count: a line is 1.2 times the font size.</summary>
		public float preferredHeight => text.Split('\n').Length * fontSize * 1.2f;
	}

	public class Image : Component {
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Scrollbar : Component {
		public float value;
	}

	public class Toggle : Component {
		public bool isOn;
	}
}
