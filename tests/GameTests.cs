/*
 * Drives the example's scene frame by frame through Play's helpers. The tests cover startup and
 * the first-connect canvas, canvas and scene changes typed as commands, a round of the swimmer,
 * the ranking banner and list, language and identity changes, ad choices on Android, and mesh
 * combining. The halls point at a port where nothing listens, so these tests follow the paths
 * taken when no hall answers.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The jobs through the example's scene, with no server.</summary>
public class GameTests : Play {
	[Fact]
	public void StartMakesThePlayerAndShowsFirstConnectThenTheTitle() {
		Start(10);
		Until(() => CanvasManager.Ins.CurrentCanvas == Canvases.FirstConnectCanvas);
		Assert.Equal(Scenes.TitleScene, SceneManager.Ins.CurrentScene);
		// The player made at startup can already be read back from the "Game002" key by the time
		// the first-connect canvas shows.
		Assert.Equal(DataManager.saveData.Guid, DataManager.LoadObject<SaveData>("Game002").Guid);
		float shown = Time.time;
		Until(() => CanvasManager.Ins.CurrentCanvas == Canvases.TitleCanvas);
		// The first-connect canvas stays up for between 9 and 12 seconds of Time.time before the
		// title canvas replaces it.
		Assert.InRange(Time.time - shown, 9, 12);
		Assert.Equal(Application.systemLanguage, Root.Ins.Language);
		// The buttons' offsets are read only after one more frame; with no server answering, both
		// buttons sit at an offsetMin.y of 1950.
		Engine.RunFrame();
		Assert.Equal(1950, Button("PromotionButton").offsetMin.y);
		Assert.Equal(1950, Button("GameFeatButton").offsetMin.y);
	}

	[Fact]
	public void CanvasesSlideInAndScenesChange() {
		Start(10);
		Press("wait 0", Canvases.TitleCanvas);
		// ResultCanvas is asked for while the title is up, and the title stays, so that change is
		// turned down there.
		Press("canvas ResultCanvas", Canvases.TitleCanvas);
		// Run without waiting, so the pause request follows at once; Press then waits for
		// PauseCanvas with an empty canvas queue.
		commands.Run("canvas RankingCanvas");
		Press("canvas PauseCanvas", Canvases.PauseCanvas);
		Assert.True(Root.Ins.Pouse);
		// Only one object tagged Canvas is left, so the canvas slid out is gone once the change
		// ends.
		Assert.Single(GameObject.FindGameObjectsWithTag("Canvas"));
		Press("canvas TitleCanvas", Canvases.TitleCanvas);
		Assert.False(Root.Ins.Pouse);

		Press("scene MainScene", Canvases.MainCanvas);
		Assert.Equal(Scenes.MainScene, SceneManager.Ins.CurrentScene);
		Assert.Null(GameObject.Find("TitleScene"));
		Press("scene TitleScene", Canvases.TitleCanvas);
		// Checked through the object's bool conversion, which is false once the manager is gone.
		Assert.False(MainSceneManager.Ins);
	}

	[Fact]
	public void TapsLiftTheSwimmerAndSinkingEndsTheRound() {
		Start(2);
		Press("wait 0", Canvases.TitleCanvas);
		Press("scene MainScene", Canvases.MainCanvas);
		MainSceneManager game = MainSceneManager.Ins;
		Press("tap 30", Canvases.MainCanvas);
		// After 30 taps the swimmer sits above the line -0.5 * Score + 0.5, so at a Score of 2 it
		// must be higher than -0.5.
		Assert.True(game.ManPosY > -0.5f * game.Score + 0.5f);
		Assert.Equal(game.power * 1500, GameObject.Find("Spray").GetComponent<ParticleSystem>().emissionRate);
		Assert.Equal(GameObject.Find("CameraPos").transform.position.x, GameObject.Find("Camera").transform.position.x, 3);
		// Resets height, power and fatigue, then runs 60 / speed frames: 60 frames at speed 1 and
		// 30 at speed 2. Both cover the same game time, so equal lifts within 0.01 show that the
		// climb scales with speed. One frame runs at the new speed before the reset.
		float Lifted(float speed) {
			Root.Ins.speed = speed;
			Engine.RunFrame();
			game.ManPosY = -1;
			game.power = 1;
			game.Fatigue = 0.008f;
			for (int frame = 0; frame < 60 / speed; frame++) {
				Engine.RunFrame();
			}
			return game.ManPosY;
		}
		Assert.InRange(Lifted(2) - Lifted(1), -0.01f, 0.01f);

		// With no more taps the swimmer sinks; the round ends with ManPosY below -2.2, the game
		// paused and the result canvas up.
		Until(() => CanvasManager.Ins.CurrentCanvas == Canvases.ResultCanvas);
		Assert.True(Root.Ins.Pouse);
		Assert.True(game.ManPosY < -2.2f);
		Assert.Equal(game.Score.ToString("0.00") + " sec", Text("ScoreText"));
		// No hall answers, so the rank line shows the network error text.
		Assert.Equal("Net work error", Text("RankText"));
		// The language is left at the system's, so the second text is the one shown in InfoText.
		MessageManager.Ins.SendMessage("情報", "Info", true);
		Until(() => Text("InfoText") == "Info");
	}

	[Fact]
	public void PassedRanksFlipUpAndTheResultAndTheListShowTheRanking() {
		Start(10);
		Press("wait 0", Canvases.TitleCanvas);
		Press("canvas RankingCanvas", Canvases.RankingCanvas);
		Assert.Equal("Could not get data.", Text("RankingText"));
		for (int rank = 1; rank <= 60; rank++) {
			// Scores fall from 99 at rank 1 to 42 at rank 58, then ranks 59 and 60 score 2 and 1.
			// A round scoring between 2 and 42 therefore ranks 59.
			ConnectManager2.Ins.LatestRanking[rank] = new Ranking { Rank = rank, Score = rank < 59 ? 100 - rank : 61 - rank, Name = "p" + rank };
		}
		Press("scene MainScene", Canvases.MainCanvas);
		RankingManager banner = UnityEngine.Object.FindObjectOfType<RankingManager>();
		// The banner must show 59 with its background's x angle back at 0, meaning the flip has
		// finished.
		Until(() => banner.rankText.text == "59" && banner.rankTextBgImage.transform.eulerAngles.x == 0);

		Until(() => CanvasManager.Ins.CurrentCanvas == Canvases.ResultCanvas);
		Assert.Equal("Rank 59", Text("RankText"));
		Press("canvas RankingCanvas", Canvases.RankingCanvas);
		Until(() => CanvasManager.Ins.CurrentCanvasObject.GetComponent<RankingCanvasManager>().Initialized);
		// Rows read "index| Rank n\tscore sec\tname"; the first view starts at rank 1 and does not
		// reach rank 60.
		Assert.Contains("0| Rank 1\t99.00sec\tp1\n", Text("RankingText"));
		Assert.DoesNotContain("p60", Text("RankingText"));
		// A scroll value of 0 shows the bottom of the list (row 59, rank 60) and drops rank 1; a
		// value of 1 brings the top back.
		Press("scroll 0", Canvases.RankingCanvas);
		Engine.RunFrame();
		Assert.Contains("59| Rank 60\t1.00sec\tp60\n", Text("RankingText"));
		Assert.DoesNotContain("p1\n", Text("RankingText"));
		Press("scroll 1", Canvases.RankingCanvas);
		Engine.RunFrame();
		Assert.Contains("0| Rank 1\t99.00sec\tp1\n", Text("RankingText"));
	}

	[Fact]
	public void LanguageNewIdentityAndMessagesFollowThePlayer() {
		Start(10);
		Press("wait 0", Canvases.TitleCanvas);
		// After switching to ja, both the ranking canvas and the title canvas show their Japanese
		// texts.
		Press("lang ja", Canvases.TitleCanvas);
		Press("canvas RankingCanvas", Canvases.RankingCanvas);
		Assert.Equal("取得できませんでした。", Text("RankingText"));
		Press("canvas TitleCanvas", Canvases.TitleCanvas);
		Assert.Equal("泳ぎ続けろ！", Text("TitleText"));

		string guid = DataManager.saveData.Guid;
		// "guid" makes a new Guid but keeps the name, saves them under "Game002" at once and posts
		// the new Guid as a message.
		Press("guid", Canvases.TitleCanvas);
		Assert.NotEqual(guid, DataManager.saveData.Guid);
		Assert.Equal(DataManager.saveData.MyName, DataManager.LoadObject<SaveData>("Game002").MyName);
		Until(() => Message == "New GUID : " + DataManager.saveData.Guid);
		// With ja set, the first text of each pair is shown. The second message waits until the
		// first has flipped fully in (x angle 0).
		MessageManager.Ins.SendMessage("一つ目", "first");
		MessageManager.Ins.SendMessage("二つ目", "second");
		Until(() => Message == "一つ目" && MessageManager.Ins.MessageImage.transform.eulerAngles.x == 0);
		Until(() => Message == "二つ目");
	}

	[Fact]
	public void AndroidAdsFollowTheRates() {
		// Set before Start so the scene is built for Android; the rates start at their built-in
		// values.
		Application.platform = RuntimePlatform.Android;
		Start(10);
		Assert.Equal(45, AdsManager.Ins.ISrate["Admob"]);
		Press("wait 0", Canvases.TitleCanvas);
		// On Android the ad button slides in to an x of about -150 and a y of -50.
		Until(() => Math.Abs(Button("GameFeatButton").offsetMin.x + 150) < 1 && Button("GameFeatButton").offsetMin.y == -50);
		Assert.Contains("Ad: GameFeat list", Output(() => Press("gf", Canvases.TitleCanvas)));

		// A rate of 100 for one key and 0 for another picks which interstitial runs, first at the
		// scene change and then at the round's end. Each ad only writes a line, which Output
		// captures.
		AdsManager.Ins.ISrate["Nend"] = 100;
		Assert.Contains("Ad: nend interstitial", Output(() => Press("scene MainScene", Canvases.MainCanvas)));
		AdsManager.Ins.ISrate["Nend"] = 0;
		AdsManager.Ins.ISrate["GameFeat"] = 100;
		Assert.Contains("Ad: GameFeat popup", Output(() => Until(() => CanvasManager.Ins.CurrentCanvas == Canvases.ResultCanvas)));
	}

	[Fact]
	public void ChildMeshesAreCombinedAndHidden() {
		Start(10);
		Press("wait 0", Canvases.TitleCanvas);
		Press("scene MainScene", Canvases.MainCanvas);
		GameObject pool = GameObject.Find("Pool");
		Mesh mesh = pool.GetComponent<MeshFilter>().mesh;
		// The pool's mesh holds both children's triangles as indices 0 to 5. Skip(1) drops the
		// pool's own filter, which comes first, so only the children's filters must be switched
		// off.
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, mesh.triangles);
		Assert.Equal(11, mesh.vertices[4].x);
		Assert.All(pool.transform.GetComponentsInChildren<MeshFilter>(true).Skip(1), f => Assert.False(f.gameObject.activeSelf));
		Assert.NotNull(pool.renderer.material);
	}
}
