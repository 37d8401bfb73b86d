// The engine's part, not game logic: builds in code the start scene and the prefabs that the
// scripts look up, as Unity would load them; art is left blank.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Prefabs are only registered in Resources under their paths and stay out of the world until a
/// script instantiates them.
/// </summary>
public static class Scene {
	public const float ScreenWidth = 640, ScreenHeight = 1136;

	/// <summary>Empties the world, registers the prefabs and loads the start scene.</summary>
	public static void Build() {
		Engine.Clear();
		Prefab("Scene/TitleScene", typeof(TitleSceneManager));
		BuildMainScene();
		// The first Canvases value gets no prefab, and every other value gets one under Canvas/
		// followed by its name.
		foreach (Canvases name in Enum.GetValues(typeof(Canvases)).Cast<Canvases>().Skip(1)) {
			BuildCanvas(name);
		}

		// Loading wakes Root's components now, so Ins finds the managers from the first frame.
		Engine.Load(new GameObject("Root", typeof(Root), typeof(SceneManager), typeof(CanvasManager), typeof(GameFeatObserverA),
			typeof(GoogleMobileAdsDemoScript), typeof(AdsManager), typeof(ConnectManager2), typeof(HttpQuery), typeof(myWWW)));
		GameObject messages = new GameObject("MessageCanvas", typeof(RectTransform), typeof(Canvas), typeof(MessageManager));
		Child(Child(messages, "MessageImage", typeof(Image)), "MessageText", typeof(Text));
		Engine.Load(messages);
		// This must follow the prefab loop, because Resources.Load finds only registered paths and
		// gives null for any other.
		UnityEngine.Object.Instantiate(Resources.Load("Canvas/VoidCanvas"));
	}

	static void BuildMainScene() {
		GameObject scene = Prefab("Scene/MainScene", typeof(MainSceneManager), typeof(AudioSource));
		Child(Child(scene, "Man", typeof(ManManager)), "ManMesh", typeof(Animator));
		Child(scene, "Spray", typeof(ParticleSystem));
		// The parent sits at the origin, so this world position is also CameraPos's local offset
		// and travels with each copy.
		Child(Child(scene, "CameraCenter"), "CameraPos").transform.position = new Vector3(0, 2, -10);
		Child(scene, "CameraLook");
		Child(scene, "Camera", typeof(CameraRotate));
		GameObject pool = Child(scene, "Pool", typeof(MeshCombiner));
		// Instantiate copies public asset fields by reference, so every copy of the scene shares
		// this material, and the meshes below are shared the same way.
		pool.GetComponent<MeshCombiner>().targetMaterial = new Material();
		for (int i = 0; i < 2; i++) {
			GameObject part = Child(pool, "PoolPart" + i, typeof(MeshFilter));
			part.transform.position = new Vector3(i * 10, 0, 0);
			part.GetComponent<MeshFilter>().sharedMesh = new Mesh {
				vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 0, 1) },
				triangles = new[] { 0, 1, 2 },
			};
		}
	}

	static void BuildCanvas(Canvases name) {
		GameObject canvas = Prefab("Canvas/" + name, typeof(RectTransform), typeof(Canvas), typeof(ChangeCanvas));
		canvas.tag = "Canvas";
		canvas.transform.position = new Vector3(ScreenWidth / 2, ScreenHeight / 2, 0);
		Child(canvas, "MainPanel", typeof(Image));
		switch (name) {
		case Canvases.TitleCanvas:
			// The prefab is not live, so the scripts added here are not woken; Awake runs when a
			// copy is loaded.
			canvas.AddComponent<TitleCanvasManager>();
			Child(canvas, "ToggleLanguage", typeof(Toggle));
			Button(canvas, "PromotionButton", typeof(Promotion));
			Button(canvas, "GameFeatButton", typeof(OnlyAndroid));
			LocalizeText title = Child(canvas, "TitleText", typeof(Text), typeof(LocalizeText)).GetComponent<LocalizeText>();
			title.EnStr = "Keep swimming!";
			title.JpStr = "泳ぎ続けろ！";
			break;
		case Canvases.MainCanvas:
			canvas.AddComponent<RankingManager>();
			Child(Child(canvas, "RankTextBgImage", typeof(Image)), "RankText", typeof(Text));
			break;
		case Canvases.ResultCanvas:
			canvas.AddComponent<ResultCanvasManager>();
			foreach (string text in new[] { "InfoText", "ScoreText", "ScoreTextA", "ScoreTextB", "ScoreTextC", "ScoreTextD", "RankText" }) {
				Child(canvas, text, typeof(Text));
			}
			canvas.transform.FindDeep("InfoText").AddComponent<MessageReceiver>();
			break;
		case Canvases.RankingCanvas:
			canvas.AddComponent<RankingCanvasManager>();
			Child(canvas, "RankingText", typeof(Text));
			Child(canvas, "Scrollbar", typeof(Scrollbar));
			break;
		case Canvases.FirstConnectCanvas:
			canvas.AddComponent<FirstConnectCanvasManager>();
			break;
		}
	}

	static GameObject Prefab(string path, params Type[] components) {
		// The object takes the last path segment as its name: Canvas/ResultCanvas gives
		// ResultCanvas.
		return Resources.Add(path, new GameObject(path.Split('/').Last(), components));
	}

	static GameObject Child(GameObject parent, string name, params Type[] components) {
		// Children of a RectTransform parent get one too, so a whole canvas stays UI, and with
		// worldPositionStays false the child's local matrix stays identity.
		GameObject child = new GameObject(name, parent.transform is RectTransform ? components.Append(typeof(RectTransform)).ToArray() : components);
		child.transform.SetParent(parent.transform, false);
		return child;
	}

	/// <summary>A 300 by 100 button at the centre.</summary>
	static void Button(GameObject parent, string name, Type script) {
		GameObject button = Child(parent, name);
		// The cast holds because every caller passes a canvas, whose children get a RectTransform
		// from Child.
		RectTransform rect = (RectTransform)button.transform;
		rect.offsetMin = new Vector2(-150, -50);
		rect.offsetMax = new Vector2(150, 50);
		button.AddComponent(script);
	}
}
