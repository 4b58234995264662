// Job tests: launch flow, NCMB test button, Title, Home start, the ad plug-ins, the Sample scripts and saved progress.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NCMB;
using UnityEngine;
using Xunit;

public class LaunchTests
{
	/// <summary>
	/// Three launches share one Game, and its log keeps growing across them. The first launch
	/// registers through /resist.php and leaves initNcmb at 0. The second finds the stored
	/// registration, logs the saved message with the same guid appended, and sets initNcmb to 1.
	/// The third only logs initNcmb:1, makes no NCMB call, and keeps the guid from the first
	/// launch.
	/// </summary>
	[Fact]
	public void LaunchFlowGoesThroughNcmbTwiceThenStraightToTitle()
	{
		using (Game game = new Game())
		{
			game.Launch();
			string guid = Singleton<SystemCtrl>.instance.GetGuid();
			Assert.Equal("Title", Player.SceneName);
			Assert.Contains("GET /resist.php", game.Log);
			Assert.Contains("NCMB Process.", game.Log);
			Assert.DoesNotContain("Find Resist Infomation !", game.Log);
			Assert.NotEqual("", guid);
			Assert.Equal(0, Singleton<SystemCtrl>.instance.GetInitNcmb());

			// mark is the log length before the next launch, so Substring(mark) holds only what
			// that launch wrote and earlier text cannot satisfy or break its checks.
			int mark = game.Log.Length;
			game.Launch();
			string second = game.Log.Substring(mark);
			Assert.Equal("Title", Player.SceneName);
			Assert.Contains("Find Resist Infomation !", second);
			Assert.Contains("message : Hello, Server! " + guid, second);
			Assert.DoesNotContain("/resist.php", second);
			Assert.Equal(1, Singleton<SystemCtrl>.instance.GetInitNcmb());

			mark = game.Log.Length;
			game.Launch();
			string third = game.Log.Substring(mark);
			Assert.Equal("Title", Player.SceneName);
			Assert.Contains("initNcmb:1", third);
			Assert.DoesNotContain("NCMB Process.", third);
			Assert.Equal(guid, Singleton<SystemCtrl>.instance.GetGuid());
			game.NoError();
		}
	}

	[Fact]
	public void NcmbTestButtonSavesHelloNcmb()
	{
		using (Game game = new Game())
		{
			Player.Load("NCMB");
			game.Do("send NCMBTest pressNCMBTest");
			List<NCMBObject> found = null;
			// found is set inside the callback, so the assertion expects FindAsync to have called
			// back before it runs; Assert.Single then requires exactly one stored row with that
			// message.
			new NCMBQuery<NCMBObject>("TestClass").WhereEqualTo("message", "Hello, NCMB!").FindAsync((list, e) => found = list);
			Assert.Single(found);
			// Unlike the second launch in the flow test, pressing the button stores the row but
			// logs no read-back.
			Assert.DoesNotContain("message : ", game.Log);
			game.NoError();
		}
	}

	/// <summary>
	/// Repair first shows a confirmation text. Answering yes and waiting 5 seconds must leave the
	/// movie and all forty stills in DataPath and replace the yes/no dialog with the completion
	/// message. Closing that and pressing Start then reaches Home.
	/// </summary>
	[Fact]
	public void TitleRepairDownloadsMovieAndStillsAndStartReachesHome()
	{
		using (Game game = new Game())
		{
			game.Launch();
			game.Do("send TitleCtrl PressRepair");
			Assert.Equal("リソース一括ダウンロードをします（Wifi推奨）。アルバム表示がうまくいかない場合等お試しください。（ゲームのプレイデータは消えません）", Game.Find<UILabel>("LabelMsgForDialog").text);
			game.Do("send TitleCtrl DialogYesNoSelectYes", "wait 5");
			Assert.True(File.Exists(Path.Combine(game.DataPath, "waterfall-free-video2.mp4")));
			for (int i = 1; i <= 40; i++)
				Assert.True(File.Exists(Path.Combine(game.DataPath, "still_" + i.ToString("000") + ".png")), "still " + i);
			Assert.Null(GameObject.Find("Panel_Dialog_YesNo"));
			Assert.Equal("リソースのダウンロードが完了しました。", Game.Find<UILabel>("LabelMsgForDialog").text);

			game.Do("send TitleCtrl DialogOkClose", "send SceneMove PressStart", "wait 2");
			Assert.Null(GameObject.Find("Panel_Dialog_Ok"));
			Assert.Equal("Home", Player.SceneName);
			// The "(exists)" suffix shows the movie was played from the downloaded file in
			// DataPath.
			Assert.Contains("[movie] " + Path.Combine(game.DataPath, "waterfall-free-video2.mp4") + " (exists)", game.Log);
			game.NoError();
		}
	}

	// A press typed right after a load reaches the scene only after its objects' Start has run.
	[Fact]
	public void StartPressedRightAfterLoadingTitleReachesHome()
	{
		using (Game game = new Game())
		{
			game.Launch();
			// The press follows the load inside one Do call with no wait between them.
			game.Do("load Title", "send SceneMove PressStart", "wait 5");
			Assert.Equal("Home", Player.SceneName);
			game.NoError();
		}
	}

	[Fact]
	public void HomeStartCallsTheServerAndShowsAnnounceAndBanner()
	{
		using (Game game = new Game())
		{
			game.Launch("Home");
			// Each of the five calls must appear in the log; Contains checks that it is there, not
			// the order.
			foreach (string call in new[] { "resist", "login", "gamehome", "album", "popup" })
				Assert.Contains("GET /" + call + ".php", game.Log);
			Assert.NotNull(Game.Find<UITexture>("HeaderBanner").mainTexture);
			// At least one TextArea draw containing "mono:" must have been recorded.
			Assert.Contains(Player.GuiDrawn, d => d.StartsWith("TextArea") && d.Contains("mono:"));

			// The expected ticker lines come from announce.txt beside the test binary, trimmed,
			// with blank lines dropped.
			string[] announce = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "announce.txt")).Select(l => l.Trim()).Where(l => l != "").ToArray();
			UILabel ticker = Game.Find<UILabel>("Announce");
			Assert.Equal("ARIAカンパニーへようこそ！", ticker.text);
			// The welcome text shows first. The loop advances at most 120 one-second steps until
			// the text changes, and the new text must then be one of the file's lines.
			for (int i = 0; i < 120 && ticker.text == "ARIAカンパニーへようこそ！"; i++)
				game.Do("wait 1");
			Assert.Contains(ticker.text, announce);
			game.NoError();
		}
	}

	[Fact]
	public void MenuShowsTheAmoadWebViewAndClosingHidesIt()
	{
		using (Game game = new Game())
		{
			Singleton<SystemCtrl>.instance.SetTutorial();
			game.Launch("Home");
			string html = File.ReadAllText(Path.Combine(game.DataPath, "amoad.html"));
			Assert.Contains("class='amoad_native'", html);
			// The ad page is written into DataPath and then loaded into the webview by its file
			// URL.
			Assert.Contains("[webview] load file://" + Path.Combine(game.DataPath, "amoad.html"), game.Log);

			int mark = game.Log.Length;
			// PressMenu toggles: the first press shows the webview, the second hides it and
			// removes Panel_Menu.
			game.Do("send HomeCtrl PressMenu");
			Assert.Contains("[webview] visible True", game.Log.Substring(mark));
			mark = game.Log.Length;
			game.Do("send HomeCtrl PressMenu");
			Assert.Contains("[webview] visible False", game.Log.Substring(mark));
			Assert.Null(GameObject.Find("Panel_Menu"));
			game.NoError();
		}
	}

	[Fact]
	public void IMobileInterstitialIsReadyAndShows()
	{
		using (Game game = new Game())
		{
			game.Launch("Home");
			// The ready callback is logged during Home's start, before anything asks for a show.
			Assert.Contains("imobileSdkAdsSpotDidReady:YOUR_SPOT_ID", game.Log);
			// The 0.1 second wait lets the show and close callbacks reach the log.
			game.Do("send IMobileCtrl InterstitialShow", "wait 0.1");
			Assert.Contains("[ad] imobile show YOUR_SPOT_ID", game.Log);
			Assert.Contains("imobileSdkAdsSpotDidShow:YOUR_SPOT_ID", game.Log);
			Assert.Contains("imobileSdkAdsSpotDidClose:YOUR_SPOT_ID", game.Log);
			game.NoError();
		}
	}

	[Fact]
	public void SampleScriptsDownloadPlayDrawAndShowAds()
	{
		using (Game game = new Game())
		{
			string assets = Path.Combine(game.DataPath, "StreamingAssets");
			// The streaming-assets path points into DataPath; the finally block clears it because
			// environment variables are process-wide and would otherwise reach later tests.
			Environment.SetEnvironmentVariable("UNITY_STREAMING_ASSETS_PATH", assets);
			try
			{
				game.Launch("Sample");
				Assert.True(File.Exists(Path.Combine(game.DataPath, "waterfall-free-video2.mp4")));
				// The movie goes into DataPath, not into the streaming-assets folder.
				Assert.False(File.Exists(Path.Combine(assets, "waterfall-free-video2.mp4")));
				game.Do("send MoviePlay pressPlayMovie", "send UnityAdsScript PressUnityAds");
				Assert.Contains("[movie] " + Path.Combine(game.DataPath, "waterfall-free-video2.mp4") + " (exists)", game.Log);
				Assert.Contains("[ad] unity rewardedVideoZone", game.Log);
				Assert.Contains("The ad was successfully shown.", game.Log);
				// Before SetTexture the sample draws a 640x1136 texture; after it, a 1x1 one.
				Assert.Contains(Player.GuiDrawn, d => d.StartsWith("DrawTexture") && d.EndsWith(" 640x1136"));
				game.Do("send center SetTexture");
				Assert.Contains(Player.GuiDrawn, d => d.StartsWith("DrawTexture") && d.EndsWith(" 1x1"));
				Assert.NotNull(GameObject.Find("WebviewSample"));
				Assert.NotNull(GameObject.Find("ControlMovie"));
				game.NoError();
			}
			finally
			{
				Environment.SetEnvironmentVariable("UNITY_STREAMING_ASSETS_PATH", null);
			}
		}
	}

	[Fact]
	public void ProgressSavedInOneLaunchIsThereInTheNext()
	{
		using (Game game = new Game())
		{
			game.Launch("Home");
			// 600 points after the first Home launch must still be 600 after two more launches.
			Assert.Equal(600, Singleton<SystemCtrl>.instance.GetPt());
			Singleton<SystemCtrl>.instance.SetHaveFurniture(5);
			Singleton<SystemCtrl>.instance.SetPutItem(0, 5);

			game.Launch();
			game.Launch("Home");
			Assert.Equal(600, Singleton<SystemCtrl>.instance.GetPt());
			// GetTutorial reads 1 although this test never calls SetTutorial.
			Assert.Equal(1, Singleton<SystemCtrl>.instance.GetTutorial());
			Assert.Equal(1, Singleton<SystemCtrl>.instance.GetHaveFurniture(5));
			// Furniture 5 placed in slot 0 comes back as the Furniture_05 sprite on the table.
			Assert.Equal("Furniture_05", GameObject.Find("Furniture_Table").GetComponent<SpriteRenderer>().sprite.name);
			Assert.Null(GameObject.Find("Live2D_Canvas_Stand_Ai"));
			game.NoError();
		}
	}
}
