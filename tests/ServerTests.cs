/*
 * Starts RankingServer on a fresh loopback port with fixed ad rates and points both halls at it;
 * Dispose stops it after each test. The tests cover the hall lookup and first ranking, falling
 * back to the secondary hall, scores sent and answered by record, name registration, and the
 * promotion link.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The jobs that talk to the ranking server stand-in, started on a free port.</summary>
public class ServerTests : Play, IDisposable {
	RankingServer server;
	string root;

	void Serve(bool maintenance = false) {
		root = "http://127.0.0.1:" + FreePort() + "/";
		// The rate string becomes ISrate values 7, 8 and 9, and its PR entry of 0 turns PrOnOff
		// off, as checked below.
		server = new RankingServer(new Uri(root).Port, maintenance, "[Nend,7][GameFeat,8][Admob,9][PR,0]");
		Halls(root);
	}

	public void Dispose() {
		server?.Stop();
	}

	[Fact]
	public void ConnectTakesTheHallAndTheRanking() {
		Serve();
		// Seeds a score before the game starts. The auth is the SHA-256 of the sha256 value, the
		// score and "Auth" joined, here "a12.50Auth", which puts "ann" first at 12.5.
		WWW seed = new WWW(root + "api?operation=score&name=ann&sha256=a&score=12.50&auth=" + MakeGUID.MakeSha256("a12.50Auth"));
		Until(() => seed.isDone);
		Start(2);
		Until(() => UnityEngine.Object.FindObjectOfType<FirstConnectCanvasManager>());
		FirstConnectCanvasManager first = UnityEngine.Object.FindObjectOfType<FirstConnectCanvasManager>();
		Until(() => CanvasManager.Ins.CurrentCanvas == Canvases.TitleCanvas);
		// The first-connect canvas's el stays between 5 and 10.
		Assert.InRange(first.el, 5, 10);
		Assert.Equal(root + "api", ConnectManager2.Ins.ServerAdress);
		Assert.Equal(root + "promotion?", ConnectManager2.Ins.PromotionAdress);
		Assert.Equal(new[] { 7, 8, 9 }, new[] { AdsManager.Ins.ISrate["Nend"], AdsManager.Ins.ISrate["GameFeat"], AdsManager.Ins.ISrate["Admob"] });
		Assert.False(AdsManager.Ins.PrOnOff);
		Assert.Equal("ann", ConnectManager2.Ins.LatestRanking[1].Name);
		Assert.Equal(12.5f, ConnectManager2.Ins.LatestRanking[1].Score);
		// Posting to the primary hall returns text holding the <serveradress> tag.
		WWW posted = myWWW.Ins.POST(Setting.Primary_Hall, new Dictionary<string, string> { ["name"] = "ann" });
		Until(() => posted.isDone);
		Assert.Contains("<serveradress>", posted.text);
	}

	[Fact]
	public void TheSecondaryHallIsAskedAfterThePrimaryFailsAndMaintenanceIsReported() {
		Serve(true);
		// The primary points at a path the server does not serve, so the address only comes from
		// the secondary, after Time.time passes 30; the maintenance flag is then reported.
		Setting.Primary_Hall = root + "missing";
		Start(10);
		Until(() => ConnectManager2.Ins.ServerAdress != string.Empty, 40);
		Assert.True(Time.time > 30);
		Until(() => Message == "Server is under maintenance. Please try after some time.");
	}

	[Fact]
	public void ScoresAreSentOnceAndAnsweredByRecord() {
		Serve();
		Start(10);
		Press("wait 0", Canvases.TitleCanvas);
		Press("scene MainScene", Canvases.MainCanvas);
		Root.Ins.speed = 2;
		// Console lines are collected across the result, the ranking and the return, so the single
		// operation=score proves the score is sent once.
		string sent = Output(() => {
			Press("tap 60", Canvases.MainCanvas);
			Until(() => CanvasManager.Ins.CurrentCanvas == Canvases.ResultCanvas);
			Until(() => Text("InfoText") == "Sended score. and Updated best score!");
			Press("canvas RankingCanvas", Canvases.RankingCanvas);
			Until(() => Text("RankingText").Contains(DataManager.saveData.MyName));
			Press("canvas ResultCanvas", Canvases.ResultCanvas);
			Until(() => Message.StartsWith("Might be different order"));
		});
		Assert.Single(Regex.Matches(sent, "operation=score"));
		// The best score is taken from rank 1, the only score this player has sent; the slower
		// second round scores less and is answered with that best.
		string best = ConnectManager2.Ins.LatestRanking[1].Score.ToString("0.00");

		Root.Ins.speed = 10;
		Press("scene MainScene", Canvases.MainCanvas);
		Until(() => CanvasManager.Ins.CurrentCanvas == Canvases.ResultCanvas);
		Until(() => Text("InfoText") == "Sended score. my best is " + best);

		// The name is kept across a new Guid, so it now belongs to another Guid and the server
		// answers with an auth error.
		string held = DataManager.saveData.MyName;
		Press("scene TitleScene", Canvases.TitleCanvas);
		Press("guid", Canvases.TitleCanvas);
		DataManager.saveData.MyName = held;
		Press("scene MainScene", Canvases.MainCanvas);
		Until(() => CanvasManager.Ins.CurrentCanvas == Canvases.ResultCanvas);
		Until(() => Text("InfoText") == "An error on Auth. Please create a new name.");
	}

	[Fact]
	public void NamesAreRegisteredUnlessAnotherPlayerHoldsThem() {
		Serve();
		Start(10);
		Press("wait 0", Canvases.TitleCanvas);
		Press("name alice", Canvases.TitleCanvas);
		Until(() => Message == "Registered new name.");
		Assert.Equal("alice", DataManager.LoadObject<SaveData>("Game002").MyName);
		// After the new Guid, "alice" belongs to the earlier one, so registering it is refused and
		// the current name stays.
		Press("guid", Canvases.TitleCanvas);
		string mine = DataManager.saveData.MyName;
		Press("name alice", Canvases.TitleCanvas);
		Until(() => Message == "Already exists name.");
		Assert.Equal(mine, DataManager.saveData.MyName);
	}

	[Fact]
	public void ThePromotionButtonSlidesInAndOpensThePageForThisPlayer() {
		Serve();
		Start(10);
		Press("wait 0", Canvases.TitleCanvas);
		RectTransform button = Button("PromotionButton");
		Until(() => Math.Abs(button.offsetMin.x + 150) < 1 && button.offsetMin.y == -50);
		// The page URL is PromotionAdress followed by PlatForm=android, GameID=002 and Lang=en.
		Assert.Contains("OpenURL " + root + "promotion?PlatForm=android&GameID=002&Lang=en", Output(() => Press("promo", Canvases.TitleCanvas)));
	}
}
