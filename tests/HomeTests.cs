// Job tests of the Home scene: tutorial, cat, TV, cleaning, visitors, telephone, menu, shop, makeover, costume, album, おすすめ, その他.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class HomeTests
{
	[Fact]
	public void TutorialGives600PtMakesThePlayerBuyThePlantAndIsSaved()
	{
		using (Game game = new Game())
		{
			game.Launch("Home");
			SystemCtrl sys = Singleton<SystemCtrl>.instance;
			HomeCtrl home = Game.Find<HomeCtrl>("HomeCtrl");
			Assert.Equal(600, sys.GetPt());
			Assert.Equal(1, home.GetTutorial());
			Dialogs(3);
			Assert.NotNull(GameObject.Find("Panel_ScrollView"));
			game.Do("click itemShop_" + Entry("鉢植え"));
			Assert.Equal("鉢植え\nを購入しますか？", Game.Find<UILabel>("LabelMsgForDialog").text);
			game.Do("send HomeCtrl DialogYesNoSelectYes");
			Assert.Equal(1, sys.GetHaveFurniture(21));
			Assert.Equal(100, sys.GetPt());
			Assert.Null(GameObject.Find("Panel_ScrollView"));
			Dialogs(4);
			Until(() => home.GetTutorial() == 0, 10);
			Assert.Null(GameObject.Find("BlackCurtain"));
			Assert.Contains("[live2d] expression Live2D_Canvas_Stand AKARI_f001", game.Log);

			game.Launch("Home");
			Assert.Equal(0, Game.Find<HomeCtrl>("HomeCtrl").GetTutorial());
			Assert.Null(GameObject.Find("Live2D_Canvas_Stand_Ai"));
			Assert.Equal(100, Singleton<SystemCtrl>.instance.GetPt());
			game.NoError();
		}
	}

	[Fact]
	public void CatTapPlaysVoiceAndMotionAndAHungryCatIsFed()
	{
		using (Game game = new Game())
		{
			Home(game);
			SystemCtrl sys = Singleton<SystemCtrl>.instance;
			game.Do("tap Judge_Cat");
			AudioClip voice = GameObject.Find("SoundPlayerVoiceCat").GetComponent<AudioSource>().clip;
			Assert.Contains(voice, new[] { "08", "09", "10", "11" }.Select(n => Resources.Load("cl03_voice" + n)));
			Assert.Equal(voice.name, Singleton<SoundPlayerVoiceCat>.instance.GetSoundName());
			Assert.Equal(GameObject.Find("SoundPlayerBgm").GetComponent<AudioSource>().clip.name, Singleton<SoundPlayerBgm>.instance.GetSoundName());
			Assert.Contains("[live2d] motion Live2D_Canvas_Cat null ", game.Log);
			Assert.Null(GameObject.Find("Panel_Dialog_YesNo"));

			sys.SetCatStamina(5);
			game.Do("tap Judge_Cat");
			Assert.Equal("アリア社長にごはんをあげる？", Game.Find<UILabel>("LabelMsgForDialog").text);
			game.Do("send HomeCtrl DialogYesNoSelectYes");
			bool full = sys.GetCatStamina() == 19;
			Assert.Equal(full ? 19 : 29, sys.GetCatStamina());
			Assert.Equal(full ? 500 : 1000, sys.GetPt());
			Assert.Equal((full ? "アリア社長は満腹になりました。" : "アリア社長は超満腹になりました。") + "\nお礼に" + sys.GetPt() + "ptをもらいました。", Game.Find<UILabel>("LabelMsgForDialog").text);
			game.NoError();
		}
	}

	[Fact]
	public void TvShowsHintThenRewardedAdThenTrailer()
	{
		using (Game game = new Game())
		{
			Home(game);
			SystemCtrl sys = Singleton<SystemCtrl>.instance;
			game.Do("tap Judge_TV");
			Assert.StartsWith("トレーラーを見た後は×ボタンで戻れます", Game.Find<UILabel>("LabelMsgForDialog").text);
			game.Do("send HomeCtrl DialogOkButton");
			Assert.Equal("CMがはじまりそうです。", Game.Find<UILabel>("MsgHead_Dialog_TV").text);
			game.Do("send HomeCtrl PressTVYes");
			Assert.Contains("[ad] unity rewardedVideoZone", game.Log);
			Assert.Equal(1, sys.GetHaveVisitItem(8));
			Assert.Equal(1, PlayerPrefs.GetInt("haveVisitItem8"));
			Assert.Equal("特製ジェラートを１個入手しました。", Game.Find<UILabel>("LabelMsgForDialog").text);
			Assert.Null(GameObject.Find("SpriteTVMark"));

			game.Do("send HomeCtrl DialogOkButton", "tap Judge_TV");
			Assert.Equal("テレビがはじまりそうです。", Game.Find<UILabel>("MsgHead_Dialog_TV").text);
			game.Do("send HomeCtrl PressTVYes", "wait 1");
			Assert.Contains("[movie] " + Path.Combine(game.DataPath, "waterfall-free-video2.mp4"), game.Log);
			Assert.Contains("GET /count.php?movie=1", game.Log);
			Assert.DoesNotContain("count.php?review=1", game.Log);
			Assert.Null(GameObject.Find("Panel_Dialog_TV"));
			game.NoError();
		}
	}

	// Every fifth launch offers the review (20000 pt) or the pre-registration gift; the review reward is given once and never offered again.
	[Fact]
	public void ReviewOfferOnFifthLaunchGives20000PtOnce()
	{
		using (Game game = new Game())
		{
			Home(game);
			bool review = false;
			for (int i = 0; i < 100 && !review; i++)
			{
				game.Launch("Home");
				bool fifth = Singleton<SystemCtrl>.instance.GetStartupCount() % 5 == 0;
				Assert.Equal(fifth, GameObject.Find("Panel_Dialog_TV") != null);
				review = GameObject.Find("MsgRequestReview") != null;
				if (fifth && !review)
				{
					Assert.NotNull(GameObject.Find("MsgRequestResist"));
					game.Do("send HomeCtrl PressTVClose");
				}
			}
			Assert.True(review);
			SystemCtrl sys = Singleton<SystemCtrl>.instance;
			int pt = sys.GetPt();
			game.Do("send HomeCtrl PressTVYes", "wait 1");
			Assert.Equal(pt + 20000, sys.GetPt());
			Assert.Equal("おつかいポイントを20000pt入手しました", Game.Find<UILabel>("LabelMsgForDialog").text);
			Assert.Contains("[url] https://play.google.com/store/apps/details?id=jp.example.ariatheavvenire", game.Log);
			Assert.Contains("GET /count.php?review=1", game.Log);

			for (int i = 0; i < 5; i++)
			{
				game.Launch("Home");
				Assert.Null(GameObject.Find("Panel_Dialog_TV"));
			}
			Assert.Equal(0, Singleton<SystemCtrl>.instance.GetStartupCount() % 5);
			Assert.Equal(pt + 20000, Singleton<SystemCtrl>.instance.GetPt());
			game.NoError();
		}
	}

	[Fact]
	public void DustIsCleanedByATap()
	{
		using (Game game = new Game())
		{
			Home(game, DirtyRoom);
			Assert.NotNull(GameObject.Find("Dust1"));
			game.Do("tap Dust2");
			Assert.Matches(@"\[sound\] oneshot cl03_se0(6|7)", game.Log);
			Assert.Equal(1f, Game.Find<UISprite>("SpriteCleanAi").alpha);
			Assert.Null(GameObject.Find("Live2D_Canvas_Cat"));
			Assert.True((DateTime.Now - Singleton<SystemCtrl>.instance.GetCleanTime()).TotalMinutes < 1);
			game.Do("wait 7");
			Assert.Null(GameObject.Find("Dust1"));
			Assert.NotNull(GameObject.Find("Live2D_Canvas_Cat"));
			Assert.Equal(0f, Game.Find<UISprite>("SpriteCleanAi").alpha);
			game.NoError();
		}
	}

	[Fact]
	public void VisitorArrivesAndGivesPointsWhenTapped()
	{
		using (Game game = new Game())
		{
			Home(game);
			SystemCtrl sys = Singleton<SystemCtrl>.instance;
			sys.SetVisitTime(DateTime.Now.AddHours(-1));
			sys.SetCoolDownTime(DateTime.Now.AddSeconds(-10));
			sys.SetCoolDownSec(0);
			game.Do("wait 2");
			Assert.Equal(7, sys.GetVisiter());
			Assert.Equal(1, sys.GetGiftCount());
			Assert.Equal(7, sys.GetGiftVisitorID(0));
			Assert.NotNull(GameObject.Find("Telephone_Mark"));
			Assert.Equal("Visitor07", GameObject.Find("Customer1").GetComponent<SpriteRenderer>().sprite.name);

			game.Do("tap Judge_Customer1", "wait 16");
			Assert.Equal("ご近所のおばあさんから\n40ptをもらいました。", Game.Find<UILabel>("LabelMsgForDialog").text);
			Assert.Equal(40, sys.GetPt());
			Assert.Equal(1, sys.GetPressVisitor());
			Assert.Contains("[live2d] motion Live2D_Canvas_Stand tap_body", game.Log);
			game.NoError();
		}
	}

	[Fact]
	public void TelephoneListsGiftsAndCollectsTheirPoints()
	{
		using (Game game = new Game())
		{
			Home(game, s => { s.AddGift(7); s.AddGift(19); });
			SystemCtrl sys = Singleton<SystemCtrl>.instance;
			Assert.NotNull(GameObject.Find("Telephone_Mark"));
			game.Do("tap Judge_Telephone");
			Assert.NotNull(GameObject.Find("Panel_Gift"));
			Assert.NotNull(GameObject.Find("Button_GiftGet"));
			Assert.Equal("ご近所のおばあさん", Game.Find<UILabel>("itemName0").text);
			Assert.Equal("100pt", Game.Find<UILabel>("itemPoint1").text);
			Assert.Equal("1回目", Game.Find<UILabel>("itemVisitCount1").text);

			game.Do("send HomeCtrl PressGiftGet");
			Assert.Equal(140, sys.GetPt());
			Assert.Equal(0, sys.GetGiftCount());
			Assert.Equal(1, sys.GetGiftRecord(19));
			Assert.Equal("140pt\n受け取りました", Game.Find<UILabel>("LabelMsgForDialog").text);
			Assert.Null(GameObject.Find("Panel_Gift"));
			Assert.Null(GameObject.Find("Telephone_Mark"));
			game.NoError();
		}
	}

	[Fact]
	public void MenuOpensWithSixButtonsAndCloses()
	{
		using (Game game = new Game())
		{
			Home(game);
			game.Do("send HomeCtrl PressMenu");
			Assert.NotNull(GameObject.Find("Panel_Menu"));
			Assert.Equal("BACK", Game.Find<UILabel>("LabelMenu").text);
			Assert.Equal("cl03_se03", Singleton<SoundPlayerSE>.instance.GetSoundName());
			Assert.Equal(new[] { "おつかい", "模様替え", "交代", "アルバム", "おすすめ", "その他" }, Enumerable.Range(0, 6).Select(i => Game.Find<UILabel>("LabelButton" + i).text));
			Assert.Contains("[webview] visible True", game.Log);
			game.Do("tap Judge_Cat");
			Assert.DoesNotContain("[live2d] motion Live2D_Canvas_Cat", game.Log);

			game.Do("send HomeCtrl PressMenu");
			Assert.Null(GameObject.Find("Panel_Menu"));
			Assert.Null(GameObject.Find("Black"));
			Assert.Equal("MENU", Game.Find<UILabel>("LabelMenu").text);
			game.NoError();
		}
	}

	[Fact]
	public void ShopSellsFurnitureForPoints()
	{
		using (Game game = new Game())
		{
			Home(game, s => s.AddPt(1000));
			SystemCtrl sys = Singleton<SystemCtrl>.instance;
			game.Do("send HomeCtrl PressMenu", "send HomeCtrl PressShop");
			Assert.Equal("1000 pt", Game.Find<UILabel>("PtValue_ScrollView").text);
			int n = Entry("ガラスのテーブル");
			Assert.Equal("800pt", Game.Find<UILabel>("itemPrice" + n).text);
			game.Do("click itemShop_" + n);
			Assert.Equal("ガラスのテーブル\nを購入しますか？", Game.Find<UILabel>("LabelMsgForDialog").text);
			game.Do("send HomeCtrl DialogYesNoSelectYes");
			Assert.Equal(200, sys.GetPt());
			Assert.Equal(1, sys.GetHaveFurniture(2));
			Assert.Equal("200 pt", Game.Find<UILabel>("PtValue_ScrollView").text);
			Assert.Equal("shop_button_sold", Game.Find<UISprite>("itemShop_" + n).spriteName);

			game.Do("send HomeCtrl PressCloseScrollView");
			Assert.Null(GameObject.Find("Panel_ScrollView"));
			game.NoError();
		}
	}

	[Fact]
	public void MakeoverListsOwnedPiecesPlacesOneAndSetsATreat()
	{
		using (Game game = new Game())
		{
			Home(game, s => { s.SetHaveFurniture(2); s.AddHaveVisitItem(1, 2); });
			SystemCtrl sys = Singleton<SystemCtrl>.instance;
			game.Do("send HomeCtrl PressMenu", "send HomeCtrl PressMakeover");
			Assert.Equal(new[] { "木のテーブル", "ガラスのテーブル" }, Names());
			game.Do("send HomeCtrl PressMakeoverWall");
			Assert.Equal(new[] { "古い掛け時計" }, Names());
			game.Do("send HomeCtrl PressMakeoverObje");
			Assert.Equal(new[] { "古い地球儀", "鉢植え" }, Names());
			game.Do("send HomeCtrl PressMakeoverFloor", "send HomeCtrl PressMakeoverCounter", "send HomeCtrl PressMakeover");
			int sum = sys.GetPutItemPowerSum();
			game.Do("click itemFurnitureTable_1");
			Assert.Equal(2, sys.GetPutItem(0));
			Assert.Equal(sum + 1, sys.GetPutItemPowerSum());
			Assert.Equal("Furniture_02", GameObject.Find("Furniture_Table").GetComponent<SpriteRenderer>().sprite.name);
			Assert.NotNull(GameObject.Find("itemSetting1"));

			game.Do("send HomeCtrl PressCategorySupply");
			int n = Entry("焼きたてクッキー");
			Assert.Equal("あと 2個", Game.Find<UILabel>("itemPrice" + n).text);
			game.Do("click itemSupply_" + n);
			Assert.Equal("焼きたてクッキー\nに変更しますか？", Game.Find<UILabel>("LabelMsgForDialog").text);
			game.Do("send HomeCtrl DialogYesNoSelectYes");
			Assert.Equal(1, sys.GetPutVisitItem());
			Assert.Equal(1, sys.GetHaveVisitItem(1));
			Assert.Equal("visititem01", GameObject.Find("Lure").GetComponent<SpriteRenderer>().sprite.name);
			Assert.Equal("visititem01", Game.Find<UISprite>("CategorySupplyImage").spriteName);

			// Lists follow the sort numbers, the first owned piece's too.
			HomeCtrl home = Game.Find<HomeCtrl>("HomeCtrl");
			((Furniture[])typeof(HomeCtrl).GetField("furniture", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(home))[1].sortNo = 3;
			home.sortFurniture(false);
			game.Do("send HomeCtrl PressMenu", "send HomeCtrl PressMakeover");
			Assert.Equal(new[] { "ガラスのテーブル", "木のテーブル" }, Names());
			game.NoError();
		}
	}

	[Fact]
	public void CostumeChangesTwiceInARow()
	{
		using (Game game = new Game())
		{
			Home(game);
			LAppModelProxy stand = Game.Find<LAppModelProxy>("Live2D_Canvas_Stand");
			Assert.Equal("live2d/akari/akari.model.json", stand.path);
			game.Do("send HomeCtrl PressMenu", "send HomeCtrl PressChange", "click itemStand_1");
			Assert.Equal("live2d/ai_R/ai_R.model.json", stand.path);
			Assert.Equal(1, Singleton<SystemCtrl>.instance.GetStand());
			Assert.Contains("[live2d] load live2d/ai_R/ai_R.model.json", game.Log);
			int mark = game.Log.Length;
			game.Do("wait 0.5", "click itemStand_0");
			Assert.Equal("live2d/akari/akari.model.json", stand.path);
			Assert.Equal(0, Singleton<SystemCtrl>.instance.GetStand());
			Assert.Contains("[live2d] load live2d/akari/akari.model.json", game.Log.Substring(mark));
			game.NoError();
		}
	}

	[Fact]
	public void AlbumStillIsDownloadedAndDrawn()
	{
		using (Game game = new Game())
		{
			Home(game, s => s.SetHaveStill(5));
			SystemCtrl sys = Singleton<SystemCtrl>.instance;
			game.Do("send HomeCtrl PressMenu", "send HomeCtrl PressAlbum");
			Assert.Equal("still_icon_005", Game.Find<UISprite>("itemAlbum_5").spriteName);
			Assert.Equal("still_icon_disable", Game.Find<UISprite>("itemAlbum_6").spriteName);
			Assert.Equal("NEW!", Game.Find<UILabel>("itemNew5").text);
			game.Do("click itemAlbum_5", "wait 0.5");
			Assert.Contains("GET /cdn/still_005.png -> 200", game.Log);
			Assert.True(File.Exists(Path.Combine(game.DataPath, "still_005.png")));
			Assert.Equal(5, Game.Find<HomeCtrl>("HomeCtrl").GetDrawStillID());
			Assert.Contains(Player.GuiDrawn, l => l.StartsWith("DrawTexture"));
			Assert.Equal(1, sys.GetViewStill(5));

			game.Do("wait 1", "tap Judge_Floor");
			Assert.Equal(-1, Game.Find<HomeCtrl>("HomeCtrl").GetDrawStillID());
			Assert.DoesNotContain(Player.GuiDrawn, l => l.StartsWith("DrawTexture"));
			game.NoError();
		}
	}

	[Fact]
	public void AdviceShowsTheInterstitial()
	{
		using (Game game = new Game())
		{
			Home(game);
			game.Do("send HomeCtrl PressMenu", "send HomeCtrl PressAdvice");
			Assert.Contains("[ad] adg interstitial", game.Log);
			game.NoError();
		}
	}

	[Fact]
	public void ConfigPagesTheManualSharesAndOpensLinks()
	{
		using (Game game = new Game())
		{
			Home(game);
			game.Do("send HomeCtrl PressMenu", "send HomeCtrl PressConfig");
			Assert.NotNull(GameObject.Find("Panel_Config"));
			Assert.Equal(new[] { "あそびかた", "友達に教える", "映画公式サイト", "レビューを書く", "おすすめアプリ", "サポート" }, Enumerable.Range(0, 6).Select(i => Game.Find<UILabel>("LabelButton" + i).text));
			game.Do("send HomeCtrl PressSocial", "send HomeCtrl PressOfficialWebSite", "send HomeCtrl PressReview", "send HomeCtrl PressSupport", "wait 0.5");
			Assert.Contains("[share] 「ARIA The AVVENIRE」のアプリをやってるよ！ @example_official #ariaapp http://official-site.example", game.Log);
			Assert.Contains("[url] http://official-site.example", game.Log);
			Assert.Contains("[url] http://game-support.example/support.html", game.Log);
			Assert.Contains("GET /count.php?share=1", game.Log);
			Assert.Contains("GET /count.php?official=1", game.Log);

			game.Do("send HomeCtrl PressManual");
			Assert.Null(GameObject.Find("Panel_Config"));
			Assert.NotNull(GameObject.Find("Panel_Manual"));
			Assert.StartsWith("ARIAカンパニーへようこそ。", Game.Find<UILabel>("ManualOption_Msg").text);
			game.Do("drag ScrollView_Manual -1684");
			Assert.StartsWith("おつかいで揃えた家具", Game.Find<UILabel>("ManualOption_Msg").text);
			Assert.Equal("page_enable", Game.Find<UISprite>("ManualPage2").spriteName);
			Assert.NotNull(GameObject.Find("Manual2_L"));
			game.Do("drag ScrollView_Manual -3368");
			Assert.Equal("この説明はメニューのその他からいつでも見ることができます。", Game.Find<UILabel>("ManualOption_Msg").text);
			Assert.Null(GameObject.Find("Manual2_L"));
			Assert.Equal("page_disable", Game.Find<UISprite>("ManualPage2").spriteName);
			game.Do("drag ScrollView_Manual 5052");
			Assert.StartsWith("ARIAカンパニーへようこそ。", Game.Find<UILabel>("ManualOption_Msg").text);
			Assert.Equal("page_enable", Game.Find<UISprite>("ManualPage0").spriteName);

			game.Do("send HomeCtrl PressManualClose");
			Assert.Null(GameObject.Find("Panel_Manual"));
			Assert.NotNull(GameObject.Find("Panel_Config"));
			game.Do("send HomeCtrl PressConfigClose");
			Assert.Null(GameObject.Find("Panel_Config"));
			game.NoError();
		}
	}

	// A launch into Home as a returning player: first a launch through First (which starts Unity Ads), then the tutorial marked
	// done with the plant it buys, then the arranged state, then Home.
	internal static void Home(Game game, Action<SystemCtrl> arrange = null)
	{
		game.Launch();
		SystemCtrl sys = Singleton<SystemCtrl>.instance;
		sys.SetTutorial();
		sys.SetHaveFurniture(21);
		if (arrange != null)
			arrange(sys);
		game.Launch("Home");
	}

	// The cleaning time the first launch saved, moved back 8 h: the dust is due.
	internal static void DirtyRoom(SystemCtrl sys)
	{
		string saved = PlayerPrefs.GetString("cleanTime");
		Assert.NotEqual("", saved);
		PlayerPrefs.SetString("cleanTime", DateTime.FromBinary(Convert.ToInt64(saved)).AddHours(-8).ToBinary().ToString());
	}

	// The list entry number of the scroll view item whose name label reads text.
	internal static int Entry(string text)
	{
		UILabel label = Resources.FindObjectsOfTypeAll<UILabel>().Single(l => l && l.gameObject.activeInHierarchy && l.name.StartsWith("itemName") && l.text == text);
		return int.Parse(label.name.Substring("itemName".Length));
	}

	static string[] Names()
	{
		return Resources.FindObjectsOfTypeAll<UILabel>().Where(l => l && l.name.StartsWith("itemPrice") && l.gameObject.activeInHierarchy)
			.OrderBy(l => int.Parse(l.name.Substring(9))).Select(l => l.text).ToArray();
	}

	internal static void Until(Func<bool> done, float seconds)
	{
		for (int i = 0; i < seconds * 30 && !done(); i++)
			Player.Frame();
		Assert.True(done());
	}

	// Waits for each of the tutorial's basic dialogs and presses it.
	static void Dialogs(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Until(() => GameObject.Find("Panel_Dialog_Basic") != null, 60);
			Program.Do("send HomeCtrl PressDialogBasic");
			Player.Run(0.2f);
		}
	}
}
