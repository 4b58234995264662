// Rule tests: SystemCtrl's bounds and saved keys, Communicate's failure paths and GetContents' marks.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test writes values through the singletons, then relaunches to check what was saved, clamped
/// or reset.
/// </summary>
public class RulesTests
{
	// Runs one of Communicate's coroutines the way a scene script does.
	class Driver : MonoBehaviour
	{
	}

	/// <summary>
	/// These properties read the singleton again on each use, so after game.Launch they return
	/// whatever instance is current then.
	/// </summary>
	static SystemCtrl Sys { get { return Singleton<SystemCtrl>.instance; } }
	static Communicate Net { get { return Singleton<Communicate>.instance; } }

	/// <summary>
	/// Each call adds a new GameObject to run the coroutine and then advances 0.2 seconds, so the
	/// routine must finish within that time for callers' asserts to see its results.
	/// </summary>
	static void Drive(Game game, IEnumerator routine)
	{
		new GameObject("Driver").AddComponent<Driver>().StartCoroutine(routine);
		game.Do("wait 0.2");
	}

	[Fact]
	public void GiftQueueStopsAt128AndDelGiftMovesGiftsToRecords()
	{
		using (Game game = new Game())
		{
			for (int i = 0; i < 130; i++)
				Sys.AddGift(i % 2 == 0 ? 3 : 25);
			Assert.Equal(128, Sys.GetGiftCount());
			Assert.Equal(64, Sys.GetGiftRecordTotal(3));
			Assert.Equal(128, Sys.GetGiftRecordTotal());

			game.Launch();
			Assert.Equal(128, Sys.GetGiftCount());
			Assert.Equal(25, Sys.GetGiftVisitorID(127));
			// DelGift empties the queue and moves its gifts into GetGiftRecord. GetGiftRecordTotal
			// counts every accepted add: one more add of 3 makes it 65 and the overall total 129,
			// while GetGiftRecord(3) stays 64 until the next DelGift.
			Sys.DelGift();
			Assert.Equal(0, Sys.GetGiftCount());
			Assert.Equal(0, Sys.GetGiftVisitorID(0));
			Assert.Equal(64, Sys.GetGiftRecord(3));
			Assert.Equal(64, Sys.GetGiftRecordTotal(25));
			Sys.AddGift(3);

			game.Launch();
			Assert.Equal(1, Sys.GetGiftCount());
			Assert.Equal(64, Sys.GetGiftRecord(3));
			Assert.Equal(65, Sys.GetGiftRecordTotal(3));
			Assert.Equal(129, Sys.GetGiftRecordTotal());
		}
	}

	[Fact]
	public void IdsOutOfRangeReadAsNothingAndTheirWritesAreIgnored()
	{
		using (Game game = new Game())
		{
			// Each write here uses an id or slot that the asserts below show is ignored, except
			// SetHaveStill(50), which is kept.
			Sys.SetHaveFurniture(51);
			Sys.SetHaveFurniture(-1);
			Sys.AddHaveVisitItem(51, 3);
			Sys.SetHaveStill(0);
			Sys.SetViewStill(51);
			Sys.SetHaveStill(50);
			Sys.SetPutItem(5, 9);
			Sys.SetStand(2);

			game.Launch();
			Assert.Equal(0, Sys.GetHaveFurniture(51) + Sys.GetHaveFurniture(-1) + Sys.GetHaveVisitItem(51) + Sys.GetHaveVisitItem(-1));
			Assert.Equal(0, Sys.GetHaveStill(0) + Sys.GetViewStill(51) + Sys.GetViewStill(0));
			// Still 50 is accepted while 0 and 51 are not, so valid still ids in this test run
			// from 1 to 50.
			Assert.Equal(1, Sys.GetHaveStill(50));
			Assert.Equal(0, Sys.GetPutItem(5) + Sys.GetPutItem(-1));
			Assert.Equal(0, Sys.GetStand());
			// Gift visitor ids 0 and 26 and queue indices -1 and 128 all read 0, matching the
			// 128-slot queue and the 1..25 visitor range.
			Assert.Equal(0, Sys.GetGiftRecordTotal(0) + Sys.GetGiftRecordTotal(26));
			Assert.Equal(0, Sys.GetGiftVisitorID(-1) + Sys.GetGiftVisitorID(128));
			Assert.DoesNotContain("[error]", game.Log);
		}
	}

	[Fact]
	public void CatStaminaDropsToZeroSixHoursAfterFeeding()
	{
		using (Game game = new Game())
		{
			Sys.SetCatEatTime();
			Sys.SetCatStamina(7);
			// catEatTime is stored as DateTime.ToBinary text. Writing it directly moves the
			// feeding time back: one minute short of six hours keeps stamina at 7, and a full six
			// hours drops it to 0 and saves 0 under catStamina.
			PlayerPrefs.SetString("catEatTime", DateTime.Now.AddHours(-6).AddMinutes(1).ToBinary().ToString());
			game.Launch();
			Assert.Equal(7, Sys.GetCatStamina());

			PlayerPrefs.SetString("catEatTime", DateTime.Now.AddHours(-6).ToBinary().ToString());
			game.Launch();
			Assert.Equal(0, Sys.GetCatStamina());
			Assert.Equal(0, PlayerPrefs.GetInt("catStamina"));
		}
	}

	[Fact]
	public void FirstRunSeedsDefaultsOnceAndCountsStartups()
	{
		using (Game game = new Game())
		{
			// On fresh data, slots 0 to 4 hold furniture 1, 40, 10, 30 and 20. Those five plus
			// furniture 0 are the only owned pieces out of ids 0 to 50.
			int[] granted = { 0, 1, 10, 20, 30, 40 };
			Assert.Equal(new[] { 1, 40, 10, 30, 20 }, Enumerable.Range(0, 5).Select(Sys.GetPutItem));
			for (int id = 0; id < 51; id++)
				Assert.Equal(granted.Contains(id) ? 1 : 0, Sys.GetHaveFurniture(id));
			Assert.Equal(19, Sys.GetCatStamina());
			Assert.Equal(1, Sys.GetStartupCount());
			// The cool-down is set 10 to 16 seconds ahead, and the watch-CM time about 24 hours
			// back.
			Assert.InRange((Sys.GetCoolDownTime() - DateTime.Now).TotalSeconds, 10, 16);
			Assert.InRange((DateTime.Now - Sys.GetWatchCMTime()).TotalHours, 23.9, 24.1);
			Sys.SetPutItem(0, 7);

			// The second launch counts startup 2 and keeps slot 0 at 7, so the defaults are not
			// seeded again.
			game.Launch();
			Assert.Equal(2, Sys.GetStartupCount());
			Assert.Equal(new[] { 7, 40, 10, 30, 20 }, Enumerable.Range(0, 5).Select(Sys.GetPutItem));
		}
	}

	[Fact]
	public void VisitorWaitFollowsFactorAndPowerWithAOneMinuteFloor()
	{
		using (Game game = new Game())
		{
			// Base wait is 100. Factor 50 with slot 0 at power 10 gives 160, and power on slot 5
			// is ignored. Factor 100 with all five slots at 10 is clamped up to 60.
			Assert.Equal(100, Sys.GetWaitTimeVisitor());
			Sys.SetVisitorFactor(50);
			Sys.SetPutItemPower(0, 10);
			Sys.SetPutItemPower(5, 1000);
			Assert.Equal(160, Sys.GetWaitTimeVisitor());
			Sys.SetVisitorFactor(100);
			for (int i = 0; i < 5; i++)
				Sys.SetPutItemPower(i, 10);
			Assert.Equal(60, Sys.GetWaitTimeVisitor());

			game.Launch();
			// Slot powers are not saved: after relaunch their sum reads 0.
			Assert.Equal(0, Sys.GetPutItemPowerSum());
		}
	}

	[Fact]
	public void SavedValuesComeBackAfterRelaunch()
	{
		using (Game game = new Game())
		{
			DateTime t = new DateTime(2020, 1, 2, 3, 4, 5);
			Sys.AddPt(250);
			Sys.SetLureCount();
			Sys.SetPutVisitItem(4);
			// The two SetLureCount calls around SetPutVisitItem(4) leave a lure count of 1 after
			// relaunch.
			Sys.SetLureCount();
			Sys.SetCoolDownTime(t);
			Sys.SetCoolDownSec(30);
			Sys.SetVisitTime(t.AddHours(1));
			Sys.SetWatchCMTime(t.AddHours(2));
			Sys.SetCleanTime();
			Sys.SetVisiter(12);
			Sys.SetPressVisitor(3);
			Sys.SetTvTapCount();
			Sys.SetGoneReview();
			Sys.SetGoneResist();
			Sys.SetHaveStill(7);
			Sys.SetViewStill(8);
			Sys.AddHaveVisitItem(3, 2);
			// Two adds of 2 for item 3 accumulate to 4.
			Sys.AddHaveVisitItem(3, 2);
			Sys.SetStand(1);
			Sys.SetTutorial();
			Sys.SetInit();
			Sys.SetInitNcmb();
			Sys.SetGuid("guid-1");
			// The placement time is read before relaunch and must come back exactly equal, so the
			// DateTime survives saving without loss.
			DateTime placed = Sys.GetPutVisitItemTime();

			game.Launch();
			Assert.Equal(250, Sys.GetPt());
			Assert.Equal(1, Sys.GetLureCount());
			Assert.Equal(4, Sys.GetPutVisitItem());
			Assert.Equal(placed, Sys.GetPutVisitItemTime());
			Assert.Equal(t, Sys.GetCoolDownTime());
			Assert.Equal(30, Sys.GetCoolDownSec());
			Assert.Equal(t.AddHours(1), Sys.GetVisitTime());
			Assert.Equal(t.AddHours(2), Sys.GetWatchCMTime());
			Assert.InRange((DateTime.Now - Sys.GetCleanTime()).TotalSeconds, 0, 10);
			Assert.Equal(new[] { 12, 3, 1, 1, 1 }, new[] { Sys.GetVisiter(), Sys.GetPressVisitor(), Sys.GetTvTapCount(), Sys.GetGoneReview(), Sys.GetGoneResist() });
			Assert.Equal(new[] { 1, 1, 4, 1, 1, 1, 1 }, new[] { Sys.GetHaveStill(7), Sys.GetViewStill(8), Sys.GetHaveVisitItem(3), Sys.GetStand(), Sys.GetTutorial(), Sys.GetInit(), Sys.GetInitNcmb() });
			Assert.Equal("guid-1", Sys.GetGuid());
		}
	}

	[Fact]
	public void ServerDownFailsEachCallWithTheGamesOwnErrorLogs()
	{
		// In this Game the server calls fail. Registration logs Resist Error, stays on Title and
		// leaves the guid empty. Login logs Login Error and leaves the banner without a texture.
		// Gamehome leaves the announce list and banner URL empty without logging an error.
		using (Game game = new Game(false))
		{
			game.Launch();
			// The six-second wait gives the failing registration call time to report.
			game.Do("wait 6");
			Assert.Contains("Resist Error", game.Log);
			Assert.Equal("Title", Player.SceneName);
			Assert.Equal("", Sys.GetGuid());
			Assert.Equal(0, Net.GetResult());

			Sys.SetGuid("guid-offline");
			game.Launch("Home");
			Assert.Contains("Login Error", game.Log);
			Assert.Null(Game.Find<UITexture>("HeaderBanner").mainTexture);

			Drive(game, Net.Gamehome());
			Assert.Equal(0, Net.GetResult());
			Assert.Equal(0, Net.GetAnnounceListLength());
			Assert.Equal("", Net.GetBannerURL());
			Assert.DoesNotContain("[error]", game.Log);
		}
	}

	[Fact]
	public void ResultZeroFromTheServerStopsHomeAfterLogin()
	{
		using (Game game = new Game())
		{
			Sys.SetGuid("unregistered");
			game.Launch("Home");
			// A reply of result 0 from login logs Login Error and keeps Home from calling
			// gamehome. Driving Gamehome directly with another result 0 changes neither the
			// announce list nor the banner.
			Assert.Contains("GET /login.php?guid=unregistered -> 200 {\"result\":0}", game.Log);
			Assert.Contains("Login Error", game.Log);
			Assert.DoesNotContain("GET /gamehome.php", game.Log);
			Assert.Equal(0, Net.GetResult());

			Drive(game, Net.Gamehome());
			Assert.Contains("GET /gamehome.php?guid=unregistered -> 200 {\"result\":0", game.Log);
			Assert.Equal(0, Net.GetResult());
			Assert.Equal(0, Net.GetAnnounceListLength());
			Assert.Equal("", Net.GetBannerURL());
			Assert.Null(Game.Find<UITexture>("HeaderBanner").mainTexture);
			Assert.DoesNotContain("[error]", game.Log);
		}
	}

	[Fact]
	public void GetContentsSavesFileAndMarkOnlyWhenTheDownloadWorks()
	{
		using (Game game = new Game())
		{
			string missing = "http://203.0.113.10/missing/still_099.png";
			// A failed download still sets GetContentsFinish, but leaves the result at 0, writes
			// no file and stores no mark.
			Drive(game, Net.GetContents(missing));
			Assert.True(Net.GetContentsFinish);
			Assert.Equal(0, Net.GetResult());
			Assert.False(File.Exists(Path.Combine(game.DataPath, "still_099.png")));
			// The mark's PlayerPrefs key is the whole URL; 0 means no mark.
			Assert.Equal(0, PlayerPrefs.GetInt(missing));
			Assert.Contains("GetContents:" + missing, game.Log);

			string movie = "http://203.0.113.1/cdn/" + Net.GetMovieFileName();
			// The flag is cleared before the second download so that the next True comes from that
			// call.
			Net.GetContentsFinish = false;
			Drive(game, Net.GetContents(movie));
			Assert.True(Net.GetContentsFinish);
			Assert.Equal(1, Net.GetResult());
			Assert.True(File.Exists(Path.Combine(game.DataPath, Net.GetMovieFileName())));
			// On success the result is 1, the file is saved in DataPath under GetMovieFileName,
			// and 1 is stored under the movie's URL.
			Assert.Equal(1, PlayerPrefs.GetInt(movie));

			// With the mark saved, Start goes straight to Home without downloading or playing the movie again.
			game.Launch();
			int mark = game.Log.Length;
			game.Do("send SceneMove PressStart", "wait 1");
			Assert.Equal("Home", Player.SceneName);
			Assert.DoesNotContain("GET /cdn/" + Net.GetMovieFileName(), game.Log.Substring(mark));
			Assert.DoesNotContain("[movie]", game.Log.Substring(mark));
			Assert.DoesNotContain("[error]", game.Log);
		}
	}
}
