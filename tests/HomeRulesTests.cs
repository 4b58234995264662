// Rule tests of the Home scene: gift factor steps, visitor still conditions, the shop's rules, dust keeping visitors away.
using System;
using UnityEngine;
using Xunit;

public class HomeRulesTests
{
	[Fact]
	public void GiftFactorStepsWithEachVisitorsRecordAndScaleCollectedGifts()
	{
		int[] records = { 0, 10, 11, 20, 21, 40, 41, 80, 81, 160, 161, 280, 281, 1000, 1001 };
		float[] factors = { 1f, 1f, 1.1f, 1.1f, 1.2f, 1.2f, 1.5f, 1.5f, 1.7f, 1.7f, 1.8f, 1.8f, 2f, 2f, 3f };
		using (Game game = new Game())
		{
			HomeTests.Home(game, s =>
			{
				for (int i = 0; i < records.Length; i++)
					PlayerPrefs.SetInt("giftRecord" + (i + 1), records[i]);
				s.AddGift(7);
				s.AddGift(14);
				s.AddGift(15);
			});
			HomeCtrl home = Game.Find<HomeCtrl>("HomeCtrl");
			for (int i = 0; i < records.Length; i++)
				Assert.True(factors[i] == home.getGiftCountFactor(i + 1), "record " + records[i]);

			game.Do("tap Judge_Telephone");
			Assert.Equal("60pt", Game.Find<UILabel>("itemPoint0").text);
			Assert.Equal("160pt", Game.Find<UILabel>("itemPoint1").text);
			Assert.Equal("240pt", Game.Find<UILabel>("itemPoint2").text);
			Assert.Equal("1002回目", Game.Find<UILabel>("itemVisitCount2").text);
			game.Do("send HomeCtrl PressGiftGet");
			Assert.Equal(460, Singleton<SystemCtrl>.instance.GetPt());
			Assert.Equal(3f, home.getGiftCountFactor(14));
			game.NoError();
		}
	}

	// Visitor 7 gives still 5 once its gift total reaches its condition 3 and still 6 at 8, else points.
	[Fact]
	public void VisitorGivesAStillWhenItsGiftCountConditionIsMet()
	{
		using (Game game = new Game())
		{
			HomeTests.Home(game, s => { s.SetVisiter(7); s.AddGift(7); });
			SystemCtrl sys = Singleton<SystemCtrl>.instance;
			Assert.Equal("ご近所のおばあさんから\n40ptをもらいました。", Visit(game, 0));
			Assert.Equal(0, sys.GetHaveStill(5));
			Assert.Equal("ご近所のおばあさんから\n40ptをもらいました。", Visit(game, 1));
			Assert.Equal(0, sys.GetHaveStill(5));

			Assert.Equal("アルバムに写真が追加されました。", Visit(game, 1));
			Assert.Equal(1, sys.GetHaveStill(5));
			Assert.Equal(0, sys.GetHaveStill(6));
			Assert.Equal(80, sys.GetPt());

			Assert.Equal("アルバムに写真が追加されました。", Visit(game, 5));
			Assert.Equal(1, sys.GetHaveStill(6));

			Assert.Equal("ご近所のおばあさんから\n40ptをもらいました。", Visit(game, 0));
			Assert.Equal(120, sys.GetPt());
			game.NoError();
		}
	}

	[Fact]
	public void ShopWantsThePlantFirstEnoughPointsAndSellsFurnitureOnce()
	{
		using (Game game = new Game())
		{
			game.Launch();
			Singleton<SystemCtrl>.instance.SetTutorial();
			Singleton<SystemCtrl>.instance.AddPt(300);
			game.Launch("Home");
			SystemCtrl sys = Singleton<SystemCtrl>.instance;
			game.Do("send HomeCtrl PressMenu", "send HomeCtrl PressShop");
			int plant = HomeTests.Entry("鉢植え");
			foreach (string other in new[] { "ガラスのテーブル", "焼きたてクッキー" })
			{
				game.Do("click itemShop_" + HomeTests.Entry(other), "wait 2");
				Assert.Equal("（鉢植えを買ってみようかな……）", Game.Find<UILabel>("TalkMsg").text);
				Assert.Null(GameObject.Find("Panel_Dialog_YesNo"));
			}

			game.Do("click itemShop_" + plant);
			Assert.Equal("おつかいポイントが\n足りないみたいです。", Game.Find<UILabel>("LabelMsgForDialog").text);
			Assert.Null(GameObject.Find("Panel_Dialog_YesNo"));
			Assert.Equal(300, sys.GetPt());

			sys.AddPt(300);
			game.Do("send HomeCtrl DialogOkButton", "click itemShop_" + plant, "send HomeCtrl DialogYesNoSelectYes");
			Assert.Equal(1, sys.GetHaveFurniture(21));
			Assert.Equal(100, sys.GetPt());
			Assert.Null(GameObject.Find("Panel_ScrollView"));
			game.Do("send HomeCtrl PressMenu", "send HomeCtrl PressShop");
			Assert.Equal("shop_button_sold", Game.Find<UISprite>("itemShop_" + plant).spriteName);
			Assert.Null(GameObject.Find("itemPrice" + plant));
			game.Do("click itemShop_" + plant);
			Assert.Null(GameObject.Find("Panel_Dialog_YesNo"));
			Assert.Null(GameObject.Find("Panel_Dialog_Ok"));
			Assert.Equal(100, sys.GetPt());
			game.NoError();
		}
	}

	// Seven hours after the last cleaning the dust is out and no visitor comes until it is cleaned, also right after a launch.
	[Fact]
	public void DustKeepsVisitorsAwayUntilCleaned()
	{
		using (Game game = new Game())
		{
			HomeTests.Home(game, HomeTests.DirtyRoom);
			SystemCtrl sys = Singleton<SystemCtrl>.instance;
			Assert.NotNull(GameObject.Find("Dust1"));
			Arrive(sys);
			game.Do("wait 2");
			Assert.Equal(0, sys.GetGiftCount());
			Assert.Equal(0, sys.GetVisiter());

			game.Do("tap Dust1", "wait 7");
			Assert.Null(GameObject.Find("Dust1"));
			Arrive(sys);
			game.Do("wait 2");
			Assert.Equal(1, sys.GetGiftCount());
			Assert.Equal(7, sys.GetVisiter());
			game.NoError();
		}
	}

	// The visit and the cool-down set back, so the next check lets a visitor in.
	static void Arrive(SystemCtrl sys)
	{
		sys.SetVisitTime(DateTime.Now.AddHours(-1));
		sys.SetCoolDownTime(DateTime.Now.AddSeconds(-10));
		sys.SetCoolDownSec(0);
	}

	// Visitor 7 comes back with more pending gifts; a tap on it, and the message it leaves.
	static string Visit(Game game, int gifts)
	{
		SystemCtrl sys = Singleton<SystemCtrl>.instance;
		sys.SetPressVisitor(0);
		for (int i = 0; i < gifts; i++)
			sys.AddGift(7);
		game.Do("send HomeCtrl DialogOkButton", "wait 1", "tap Judge_Customer1", "wait 16");
		return Game.Find<UILabel>("LabelMsgForDialog").text;
	}
}
