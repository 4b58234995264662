// The engine's part: builds the objects each scene of the game holds, with their components and inspector fields.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// This is the generic AddComponent&lt;T&gt; definition. It is closed with MakeGenericMethod
	/// for each Type, so components listed as Type values can be added at run time.
	/// </summary>
	static readonly MethodInfo addComponent = typeof(GameObject).GetMethods().First(m => m.Name == "AddComponent" && m.IsGenericMethod);

	/// <summary>
	/// Each scene name is paired with a builder delegate instead of being built now. The sound
	/// clips and particle resources below are created once, here, for every scene.
	/// </summary>
	public static void RegisterAll()
	{
		Player.RegisterScene("First", () => Each(typeof(FirstCtrl)));
		Player.RegisterScene("NCMB", () => Each(typeof(NCMBCtrl), typeof(NCMBTest)));
		Player.RegisterScene("Title", BuildTitle);
		Player.RegisterScene("Home", BuildHome);
		Player.RegisterScene("Sample", BuildSample);

		// Resources: the sound clips (loaded by their names) and the cursor particle.
		for (int i = 1; i <= 3; i++) Clip("cl03_bgm0" + i);
		// Names use a zero-padded count. The effects loop gives cl03_se01 to cl03_se07, the names
		// HomeCtrl passes to playSound. The voice loop formats with "00", so 0 to 11 gives
		// cl03_voice00 to cl03_voice11.
		for (int i = 1; i <= 7; i++) Clip("cl03_se0" + i);
		for (int i = 0; i <= 11; i++) Clip("cl03_voice" + i.ToString("00"));
		// The prefab holds a ParticleSystem itself and also gets an active child named Particle.
		// It is registered under the path Prefabs/CursorParticle.
		GameObject particle = Prefab("CursorParticle", typeof(ParticleSystem));
		Obj("Particle", particle, true, typeof(ParticleSystem));
		Player.RegisterResource("Prefabs/CursorParticle", particle);
	}

	/// <summary>
	/// The title scene holds a camera and a UI root with its plain children. It adds one dialog
	/// panel for each of YesNo and Ok, with its base inside, then the controller scripts and the
	/// shared loading controller.
	/// </summary>
	static void BuildTitle()
	{
		Obj("Main Camera", null, true, typeof(Camera));
		GameObject ui = Obj("UI Root", null, true, typeof(UIPanel));
		Objs(ui, true, "Bg White Text Repair");
		foreach (string k in new[] { "YesNo", "Ok" })
			Obj("Base_Dialog_" + k, Obj("Panel_Dialog_" + k, ui, true, typeof(UIPanel)), true);
		// The label prefab goes into the TitleCtrl field after the component exists, the way an
		// inspector value would be set.
		Obj("TitleCtrl", null, true, typeof(TitleCtrl)).GetComponent<TitleCtrl>().PrefabLabelMsg = Prefab("PrefabLabelMsg", typeof(UILabel));
		Obj("SceneMove", null, true, typeof(SceneMove));
		Loading();
	}

	static void BuildHome()
	{
		Obj("Main Camera", null, true, typeof(Camera));
		// SetUp fills HomeCtrl's fields right after the component is added, before any later
		// object of this scene exists.
		SetUp(Obj("HomeCtrl", null, true, typeof(HomeCtrl)).GetComponent<HomeCtrl>());
		Obj("InputManager", null, true, typeof(InputManager)).GetComponent<InputManager>().prefabEffectCursor = CursorPrefab();
		Each(typeof(HomeClick), typeof(WebViewAmoad), typeof(IMobileCtrl), typeof(AdgenerationCtrl), typeof(MemoryCheck));
		Loading();

		// The room: sprites, Live2D canvases and the tap targets (each collider at its own point; Dust1 shows when HomeCtrl finds the room due for cleaning).
		Objs(null, true, "BackGround BgFrame StandResponse Chair Lure Furniture_Table Furniture_Floor Furniture_Obje Furniture_Wall Furniture_Counter Customer1", typeof(SpriteRenderer));
		Objs(null, true, "Goods_Table Goods_Wall Goods_Floor Goods_Counter Goods_Obje");
		Objs(null, true, "Live2D_Canvas_Stand Live2D_Canvas_Cat Live2D_Canvas_Stand_Ai", typeof(LAppModelProxy), typeof(Renderer), typeof(RenderFrontThanNGUI));
		// Each tap target sits at its own x, 100 + 10 * i. Judge_Cat is at 100, Judge_TV at 110,
		// and Dust1, the fourteenth, at 230.
		string[] judges = "Judge_Cat Judge_TV Judge_Telephone Judge_Customer1 Judge_Customer2 Judge_Lure Judge_Obje Judge_Floor Judge_Table Judge_Wall Judge_Counter Judge_Stand RawImageTwitter Dust1".Split(' ');
		GameObject judge = null;
		for (int i = 0; i < judges.Length; i++)
		{
			// Every target except Dust1 starts active.
			judge = Obj(judges[i], null, judges[i] != "Dust1", typeof(Collider2D));
			judge.transform.localPosition = new Vector3(100 + 10 * i, 0, 0);
		}
		// After the loop, judge still holds Dust1. Dust2 and Dust3 therefore become its children
		// at local y 20 and 30, and they are inactive in the hierarchy while Dust1 is.
		for (int i = 2; i <= 3; i++)
			Obj("Dust" + i, judge, true, typeof(Collider2D)).transform.localPosition = new Vector3(0, 10 * i, 0);

		GameObject ui = Obj("UI Root", null, true, typeof(UIPanel));
		Objs(ui, true, "Panel_Cursor HeaderTwitter BeltTop ButtonFast");
		Obj("HeaderBanner", ui, true, typeof(UITexture), typeof(ImageDownLoader));
		Objs(ui, true, "Announce LabelFast", typeof(UILabel));
		Obj("LabelMenu", Obj("ButtonMenu", ui, true, typeof(UISprite), typeof(UIButton)), true, typeof(UILabel));
		Obj("TalkMsg", Obj("Talk", ui, true, typeof(UISprite)), true, typeof(UILabel));
		Obj("TalkMsg_Left", Obj("Talk_Left", ui, false), true, typeof(UILabel));
		Obj("TalkMsg_Cat", Obj("Talk_Cat", ui, false), true, typeof(UILabel));
		Objs(ui, true, "SpriteCleanAi SpriteCleanAkari SpriteVisitor SpriteStandVisitResponse SpriteFurnitureTable SpriteFurnitureObje SpriteFurnitureFloor SpriteFurnitureWall SpriteFurnitureFrame SpriteLure SpriteBackground SpriteBackgroundFrame", typeof(UISprite));
		// GameObject.Find only returns active objects, which these two are. Their alpha starts at
		// 0, so both sprites begin invisible.
		GameObject.Find("SpriteCleanAi").GetComponent<UISprite>().alpha = 0;
		GameObject.Find("SpriteCleanAkari").GetComponent<UISprite>().alpha = 0;
		Obj("SpriteBaloonStand", Obj("Stand_VisitResponse_Baloon", ui, true), true, typeof(UISprite));
		Obj("SpriteBaloonCustomer", Obj("Customer1_Baloon", ui, true), true, typeof(UISprite));
		// These start inactive, so GameObject.Find cannot reach them until something activates
		// them.
		Objs(ui, false, "SpriteTVMark Telephone_Mark TV_Hologram Black BlackBeforeStand BlackBeforeCat BlackBefore");
		Obj("BlackCurtain", ui, false, typeof(UISprite));

		// The menu panel starts closed. Its six buttons below match the six labels PressMenu
		// builds.
		GameObject menu = Obj("Panel_Menu", ui, false);
		Objs(menu, true, "ButtonShop ButtonMakeover ButtonChange ButtonAlbum ButtonAdvice ButtonConfig", typeof(UIButton));

		GameObject list = Obj("Panel_ScrollView", ui, false);
		Obj("Title_ScrollView", list, true, typeof(UISprite));
		// This list's scroll view carries both UIScrollView and UIPanel, so "drag ScrollView DX"
		// finds the component Program requires.
		Obj("ScrollView", list, true, typeof(UIScrollView), typeof(UIPanel));
		Obj("Base", list, true, typeof(UISprite), typeof(UIButton));
		Objs(list, false, "BaseLong Supply CategoryBase CategoryPop CategorySupplyEmpty Arrow_L Arrow_R");
		Objs(list, true, "SupplyName SupplyCountRight SupplyImage");
		Obj("FurniturePowerSum", list, false, typeof(UISprite));
		GameObject supply = Obj("CategorySupply", list, false, typeof(UISprite), typeof(UIButton));
		Obj("CategorySupplyImage", supply, true, typeof(UISprite));
		Obj("CategorySupplyName", supply, true);
		foreach (string k in new[] { "Table", "Wall", "Floor", "Counter", "Obje" })
		{
			GameObject button = Obj("Makeover" + k, list, false, typeof(UISprite), typeof(UIButton));
			Obj("MakeoverImage" + k, button, true, typeof(UISprite));
			Obj("MakeoverName" + k, button, true);
		}
		Obj("PtValue_ScrollView", Obj("Pt_ScrollView", list, true), true, typeof(UILabel));
		// The viewport corners are two empty transforms under the list: top-left at (20, 1000) and
		// bottom-right at (620, 200). That is a 600 by 800 area in those local units.
		Transform topLeft = Obj("TopLeft", list, true).transform, bottomRight = Obj("BottomRight", list, true).transform;
		topLeft.localPosition = new Vector3(20, 1000, 0);
		bottomRight.localPosition = new Vector3(620, 200, 0);
		UIViewport viewport = Obj("Camera_ScrollView", null, true, typeof(Camera), typeof(UIViewport)).GetComponent<UIViewport>();
		viewport.topLeft = topLeft;
		viewport.bottomRight = bottomRight;

		GameObject tv = Obj("Panel_Dialog_TV", ui, false);
		Objs(tv, true, "Image_TV MsgFooter");
		Objs(tv, false, "Image_CM MsgRequestReview MsgRequestResist MsgFooterReview MsgFooterResist");
		Obj("MsgHead_Dialog_TV", tv, true, typeof(UILabel));
		Obj("PresentIcon", Obj("PresentWindow", tv, false), true, typeof(UISprite));

		// Each dialog kind gets an inactive panel with a black backing, a message object and a
		// base. For Basic the base is named Base_Dialog_Basic_Msg; for YesNo and Ok it is
		// Base_Dialog_YesNo and Base_Dialog_Ok.
		foreach (string k in new[] { "YesNo", "Ok", "Basic" })
		{
			GameObject panel = Obj("Panel_Dialog_" + k, ui, false, typeof(UIPanel));
			Objs(panel, true, "Black_Dialog_" + k + " Dialog_" + k + "_Msg " + (k == "Basic" ? "Base_Dialog_Basic_Msg" : "Base_Dialog_" + k));
		}

		GameObject config = Obj("Panel_Config", ui, false);
		Objs(config, true, "ButtonManual ButtonSocial ButtonOfficialWebSite ButtonReview");
		Obj("LabelBtnConfigAdvice", Obj("ButtonConfigAdvice", config, true, typeof(UIButton)), true, typeof(UILabel));
		Obj("LabelBtnConfigSupport", Obj("ButtonSupport", config, true), true, typeof(UILabel));

		GameObject gift = Obj("Panel_Gift", ui, false);
		Obj("ScrollView_Gift", gift, true, typeof(UIScrollView), typeof(UIPanel));
		Obj("Base_Gift", gift, true, typeof(UISprite));
		Obj("PtValue_Gift", gift, true, typeof(UILabel));
		Objs(gift, false, "Button_GiftGet Arrow_U Arrow_D");

		GameObject manual = Obj("Panel_Manual", ui, false);
		// The four page sides hang inactive under the manual's scroll view, while ManualPage0 to
		// ManualPage6 sit active beside it.
		Objs(Obj("ScrollView_Manual", manual, true, typeof(UIScrollView)), false, "Manual2_L Manual3_L Manual3_R Manual4_L");
		for (int i = 0; i < 7; i++)
			Obj("ManualPage" + i, manual, true, typeof(UISprite));
		// The first page's text is the label's own in the scene (HomeCtrl writes it only when paging back to it).
		Obj("ManualOption_Msg", Obj("Panel_ManualOption", ui, false), true, typeof(UILabel)).GetComponent<UILabel>().text =
			"ARIAカンパニーへようこそ。\n" + "お部屋をきれいにかざってお客さんをもてなしましょう。\n" + "（絵の部分を左にスワイプすると進めます）";

		// What SystemCtrl.SetDialog / SetError look for.
		Obj("DialogLabel", Obj("Dialog", ui, false), true, typeof(UILabel));
		Obj("ErrorLabel", Obj("Error", ui, false), true, typeof(UILabel));
		Obj("DialogCollider", ui, false);
	}

	// HomeCtrl's inspector fields: prefabs, placeholder sprites and atlases, and the five tables from Data/.
	static void SetUp(HomeCtrl h)
	{
		// The item prefab carries a BoxCollider and a UIButton so copies of it can be clicked. Its
		// TweenScale is switched off so no scale tween runs until it is enabled.
		h.PrefabItem = Prefab("PrefabItem", typeof(UIDragScrollView), typeof(UISprite), typeof(BoxCollider), typeof(UIButton), typeof(TweenScale));
		h.PrefabItem.GetComponent<TweenScale>().enabled = false;
		h.PrefabItemImage = Prefab("PrefabItemImage", typeof(UIDragScrollView), typeof(UISprite));
		h.PrefabItemLabel = Prefab("PrefabItemLabel", typeof(UIDragScrollView), typeof(UILabel));
		h.PrefabItemStar = Prefab("PrefabItemStar", typeof(UIDragScrollView), typeof(UISprite));
		h.PrefabItemStarEmpty = Prefab("PrefabItemStarEmpty", typeof(UIDragScrollView), typeof(UISprite));
		h.PrefabItemGiftIcon = Prefab("PrefabItemGiftIcon", typeof(UIDragScrollView), typeof(UISprite), typeof(BoxCollider));
		h.PrefabItemGiftDetail = Prefab("PrefabItemGiftDetail", typeof(UIDragScrollView), typeof(UISprite), typeof(BoxCollider));
		h.PrefabLabelMenu = Prefab("PrefabLabelMenu", typeof(UILabel));
		h.PrefabLabelMsg = Prefab("PrefabLabelMsg", typeof(UILabel));
		h.PrefabHomeStandIcons = Prefab("HomeStandIcons", typeof(UIAtlas));
		h.PrefabHomeAlbumIcons = Prefab("HomeAlbumIcons", typeof(UIAtlas));
		h.uiAtlasVisitItemIcons = Prefab("VisitItemIcons", typeof(UIAtlas)).GetComponent<UIAtlas>();
		h.uiAtlasFurnitureIcons = Prefab("FurnitureIcons", typeof(UIAtlas)).GetComponent<UIAtlas>();

		// Sprites gives 51 entries, Furniture_00 to Furniture_50. That matches the 0 to 50 range
		// PressItem checks before indexing PutItemSprite.
		h.PutItemSprite = Sprites("Furniture_", 51);
		h.PutVisitItemSprite = Sprites("visititem", 51);
		h.VisitorResponseStand = Sprites("VisitorResponseStand", 2);
		h.VisitorSprite = Sprites("Visitor", 26);
		h.SpriteFrameMorning = new Sprite { name = "FrameMorning" };
		h.SpriteFrameDay = new Sprite { name = "FrameDay" };
		h.SpriteFrameSunset = new Sprite { name = "FrameSunset" };
		h.SpriteFrameNight = new Sprite { name = "FrameNight" };
		h.SpriteBgSunrise = new Sprite { name = "BgSunrise" };
		h.SpriteBgDay = new Sprite { name = "BgDay" };
		h.SpriteBgSunset = new Sprite { name = "BgSunset" };
		h.SpriteBgNight = new Sprite { name = "BgNight" };

		// Each table is read from Data/NAME.csv next to the running program. A missing file throws
		// here, while the scene is being built.
		h.DataStand = Csv("Stand");
		h.DataVisitor = Csv("Visitor");
		h.DataFurniture = Csv("Furniture");
		h.DataVisitItem = Csv("VisitItem");
		h.DataAlbum = Csv("Album");
	}

	static void BuildSample()
	{
		// The sample scene is six scripts as root objects, plus a placeholder photo on disk.
		Each(typeof(DownLoad), typeof(MoviePlay), typeof(center), typeof(UnityAdsScript), typeof(WebviewSample), typeof(ControlMovie));
		// The photo center.SetTexture reads from the device: a blank 1x1 JPEG placeholder.
		string photo = Path.Combine(Application.persistentDataPath, "akagi10.jpg");
		// The file is written only when it is absent, so a file already in persistentDataPath is
		// kept across loads.
		if (!File.Exists(photo))
			File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 0xFF, 0xC0, 0, 11, 8, 0, 1, 0, 1, 1, 1, 0x11, 0, 0xFF, 0xD9 });
	}

	// LoadingCtrl with its "now loading" prefab (a sprite with the string sprite as a child).
	static void Loading()
	{
		// Only the prefab is handed to LoadingCtrl. Its NowLoading_String child belongs to that
		// prefab, so copies of the prefab include it.
		GameObject prefab = Prefab("NowLoading", typeof(UISprite));
		Obj("NowLoading_String", prefab, true, typeof(UISprite));
		Obj("LoadingCtrl", null, true, typeof(LoadingCtrl)).GetComponent<LoadingCtrl>().PrefabNowLoading = prefab;
	}

	static GameObject CursorPrefab()
	{
		// This prefab has no components of its own; its active Particle child holds the
		// ParticleSystem.
		GameObject prefab = Prefab("Cursor");
		Obj("Particle", prefab, true, typeof(ParticleSystem));
		return prefab;
	}

	/// <summary>
	/// The parent is set before components are added, and SetActive comes last. Every component is
	/// therefore attached while the new object is still active, and an inactive object gets its
	/// components before it is switched off.
	/// </summary>
	static GameObject Obj(string name, GameObject parent, bool active, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		foreach (Type t in components)
			addComponent.MakeGenericMethod(t).Invoke(go, null);
		go.SetActive(active);
		return go;
	}

	// Several objects from space-separated names, each with the same components.
	static void Objs(GameObject parent, bool active, string names, params Type[] components)
	{
		// A name containing a space cannot be built this way; such names need Obj.
		foreach (string n in names.Split(' '))
			Obj(n, parent, active, components);
	}

	// Active root objects, each named after its one MonoBehaviour.
	static void Each(params Type[] scripts)
	{
		// Names come from Type.Name, so GameObject.Find("HomeClick") in HomeCtrl finds the object
		// built here.
		foreach (Type t in scripts)
			Obj(t.Name, null, true, t);
	}

	/// <summary>
	/// Unlike Obj, a prefab comes from Player.NewPrefab, has no parent and is never passed to
	/// SetActive here.
	/// </summary>
	static GameObject Prefab(string name, params Type[] components)
	{
		GameObject go = Player.NewPrefab(name);
		foreach (Type t in components)
			addComponent.MakeGenericMethod(t).Invoke(go, null);
		return go;
	}

	static Sprite[] Sprites(string prefix, int count)
	{
		// The index is formatted with "00", so i = 7 gives the suffix 07; from 100 on it would be
		// three digits.
		return Enumerable.Range(0, count).Select(i => new Sprite { name = prefix + i.ToString("00") }).ToArray();
	}

	static void Clip(string name)
	{
		// Each clip is a bare AudioClip whose name equals the key it is registered under.
		Player.RegisterResource(name, new AudioClip { name = name });
	}

	static TextAsset Csv(string name)
	{
		return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", name + ".csv"))) { name = name };
	}
}
