/*
 * Holds the home screen's shared state and UI references, and the handlers that drive its dialogs,
 * speech balloons, cat taps, cleaning and time-of-day look, with player data read and written
 * through Singleton<SystemCtrl>. Every dialog opener removes any earlier label named
 * LabelMsgForDialog before creating a new one under that dialog's base. The yes/no dialog stores a
 * type code that DialogYesNoSelectYes later switches on to feed the cat, complete a shop purchase
 * or place a lure item. Several query methods report whether overlay panels or black curtains are
 * active, and CleanCheck reads them before acting. setTimeZone maps the current hour to
 * background, frame and music, changing each only when its zone changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class HomeCtrl : MonoBehaviour
{
	private const string strBuyForcePlant = "（鉢植えを買ってみようかな……）";
	private const float waitTalkAfter = 2.5f;

	public Sprite[] PutItemSprite;		// 配置された消耗品
	public Sprite[] PutVisitItemSprite;	// おびき寄せアイテム配置

	private UISprite uiSpriteCleanAi;		// アリア社長の周りのキラキラエフェクト
	private UISprite uiSpriteCleanAkari;	// 灯の周りのキラキラエフェクト
	private UISprite uiSpriteStandVisitResponse;
	private UISprite uiSpriteFurnitureTable;
	private UISprite uiSpriteFurnitureObje;
	private UISprite uiSpriteFurnitureFloor;
	private UISprite uiSpriteFurnitureWall;
	private UISprite uiSpriteFurnitureFrame;
	private UISprite uiSpriteLure;
	private UISprite uiSpriteBackground;		// 背景画像
	private UISprite uiSpriteBackgroundFrame;
	private UISprite uiSpriteVisitor;

	private UILabel uiLabelBtnConfigAdvice;

	// 取り扱い説明書
	private GameObject objManual2L;
	private GameObject objManual3L;
	private GameObject objManual3R;
	private GameObject objManual4L;

	// 背景
	private SpriteRenderer spriteRendererBg;
	private SpriteRenderer spriteRendererFrame;

	private bool fastMode;

	// 1：日の出
	// 2：日中
	// 3：夕方
	// 4：夕暮れ
	// 5：夜（18時～翌朝4時）
	private int timeZoneMars;    // 現在の時間帯
	/// <summary>
	/// Tracked apart from timeZoneMars because music uses its own values 1 to 3 on different hour
	/// bands.
	/// </summary>
	private int timeZoneMarsBgm; // 現在のBGM

	// UnityEditorで指定
	public GameObject PrefabItem;               // アイテム全般
	public GameObject PrefabItemImage;          // アイテム全般：画像
	public GameObject PrefabItemLabel;          // アイテム全般：ラベル（テキスト）
	public GameObject PrefabItemStar;           // 星アイテム
	public GameObject PrefabItemStarEmpty;      // 空洞星アイテム
	public GameObject PrefabItemGiftIcon;       // 贈り物アイコンアイテム
	public GameObject PrefabItemGiftDetail;     // 贈り物詳細アイテム
	public GameObject PrefabLabelMenu;          // コンフィグメニュー項目
	public GameObject PrefabLabelMsg;			// 吹き出しメッセージ項目

	private float timeTalk;				// 台詞更新頻度
	private float timeTalkLeft;			// 台詞更新頻度（左吹き出し）
	private float timeTalkCat;			// 台詞更新頻度（下吹き出し）
	private string strTalkMsg = string.Empty;
	private UILabel uiLabelTalkMsg;		// 吹き出し：メッセージ

	private int cmTweenDir = 1;			// CM用画像の上下移動方向
	private int telephoneTweenDir = 1;	// 滲み出る電話画像の透過方向

	private UILabel uiLabelAnnounce;	// お知らせ（上部流れるテキスト）
	private float initAnnounceX;		// お知らせ：初期位置
	private int announceIndex;			// お知らせ：更新位置

	private Camera worldCamera;			// カメラ：座標取得に使用
	private float visitorAlpha = 1.0f;	// 訪問者：透過度

	private int itemCount; // 左下訪問者吹き出し用

	private GameObject objPresentIcon;

	private GameObject objSpriteVisitor;

	private GameObject objButtonConfigManual;
	private GameObject objButtonConfigSocial;
	private GameObject objButtonConfigOfficialWebSite;
	private GameObject objButtonConfigReview;
	private GameObject objButtonConfigAdvice;
	private GameObject objButtonConfigSupport;
	private GameObject objButtonShop;
	private GameObject objButtonMakeover;
	private GameObject objButtonChange;
	private GameObject objButtonAlbum;
	private GameObject objButtonAdvice;
	private GameObject objButtonConfig;

	private GameObject objLabelBtnConfigAdvice;
	private GameObject objLabelBtnConfigSupport;

	private GameObject objLive2DCanvasCat;
	private GameObject objLive2DCanvasStandAi;
	private GameObject objTelephoneMark;
	private GameObject objImageCM;
	private GameObject objImageTV;
	private GameObject objTVHologram;
	private GameObject objScrollView;			// ショップなど
	private GameObject objScrollViewGift;
	private GameObject objPanelMenu;
	private GameObject objPanelScrollView;
	private GameObject objPanelDialogTV;
	private GameObject objPanelDialogYesNo;
	private GameObject objPanelDialogOk;
	private GameObject objPanelDialogBasic;
	private GameObject objPanelConfig;
	private GameObject objPanelGift;
	private GameObject objBase;
	private GameObject objBaseLong;
	private GameObject objBaseGift;
	private GameObject objCameraScrollView;
	private GameObject objBlack;
	private GameObject objBlackBeforeStand;
	private GameObject objBlackBeforeCat;
	private GameObject objTitleScrollView;
	private GameObject objSupply;				// おびき出しアイテム・消耗品
	private GameObject objCategorySupply;
	private GameObject objMakeoverTable;		// 家具：机上備品
	private GameObject objMakeoverWall;			// 家具：壁
	private GameObject objMakeoverFloor;		// 家具：床
	private GameObject objMakeoverCounter;		// 家具：カウンター
	private GameObject objMakeoverObje;			// 家具：旧所長の残骸
	private GameObject objDust1;				// 埃（机など）

	private GameObject objDialogYesNoMsg;		// 吹き出し
	private GameObject objDialogOkMsg;			// 吹き出し
	private GameObject objDialogBasicMsg;		// 吹き出し
	private GameObject objMsgHead_DialogTV;		// メッセージヘッダー

	private GameObject objTvCm;					// TV用の絵

	private GameObject objButtonGiftGet;

	private GameObject objBlackBefore;			// 暗転幕（アイテム購入時など）

	private GameObject objLure;					// おびき出しアイテム

	private GameObject objPresentWindow;		// プレゼント贈呈
	private GameObject objCustomer1Baloon;		// プレゼント贈呈
	private GameObject objStandVisitResponseBaloon;

	private GameObject objSupplyName;			// 名前
	private GameObject objSupplyCountRight;		// 残り◯個
	private GameObject objSupplyImage;			// おびき寄せアイテム：画像

	private GameObject objPtScrollView;			// PT残量（ショップ表示箇所）

	private GameObject objBlackDialogOk;
	private GameObject objBlackDialogYesNo;
	private GameObject objBlackDialogBasic;

	private GameObject objBlackCurtain;			// 黒布

	private GameObject objTalkLeft;				// 訪問者の吹き出し（左）
	private GameObject objTalkCat;				// アリア社長の吹き出し（下）

	private GameObject objCategorySupplyEmpty;	// 消耗品（空、初期化位置）
	private GameObject objFurniturePowerSum;	// 家具を購入して増える消耗品効率
	private GameObject objCategoryBase;			// ショップカテゴリ位置（初期化位置）
	private GameObject objCategoryPop;

	private UISprite uiSpriteCategorySupply;
	private UISprite uiSpriteMakeoverTable;
	private UISprite uiSpriteMakeoverWall;
	private UISprite uiSpriteMakeoverFloor;
	private UISprite uiSpriteMakeoverCounter;
	private UISprite uiSpriteMakeoverObje;
	private UISprite uiSpriteCategorySupplyImage;
	private UISprite uiSpriteMakeoverImageTable;
	private UISprite uiSpriteMakeoverImageWall;
	private UISprite uiSpriteMakeoverImageFloor;
	private UISprite uiSpriteMakeoverImageCounter;
	private UISprite uiSpriteMakeoverImageObje;

	private UIButton uiButtonCategorySupply;
	private UIButton uiButtonMakeoverTable;
	private UIButton uiButtonMakeoverWall;
	private UIButton uiButtonMakeoverFloor;
	private UIButton uiButtonMakeoverCounter;
	private UIButton uiButtonMakeoverObje;

	private bool flagCM;				// CM画像

	/// <summary>
	/// Cleaning sets this to true when it starts the sparkle effect.
	/// </summary>
	private bool disableStand;			// 台詞・見送り

	/// <summary>
	/// Written by DialogYesNoOpen and read by DialogYesNoSelectYes; only 0, 1, 3 and 5 have a case
	/// there, and any other value just closes the panel with the click sound.
	/// </summary>
	private int typeDialogYesNo;
	// 0：ごはん
	// 1：ショップ購入
	// 3：おびき寄せアイテム設置
	// 5：準備完了

	private int[] sortedVisitItem;
	private int[] sortedFurnitureTable;
	private int[] sortedFurnitureWall;
	private int[] sortedFurnitureFloor;
	private int[] sortedFurnitureCounter;
	private int[] sortedFurnitureObje;
	private int[] sortedShopItem;

	private int selectPoint;	// PT

	private UILabel uiLabelPtValueGift;
	private UILabel uiLabelPtValueScrollView;

	private int indexShop;
	private int[] indexRank;

	private int[] listRankE;
	private int[] listRankD;
	private int[] listRankC;
	private int[] listRankB;
	private int[] listRankA;
	private int[] listRankS;

	private string strTalkMsgLeft;
	private string strTalkMsgCat;

	private UILabel uiLabelTalkMsgLeft;
	private UILabel uiLabelTalkMsgCat;

	/// <summary>
	/// Each end flag is cleared by its matching SetTalkMsg method whenever a new message starts.
	/// </summary>
	private bool flugEndMsg;
	private bool flugEndMsgLeft;
	private bool flugEndMsgCat;

	private int firstRequest;

	private bool enableInterstatial;
	public void SetEnableInterstatial(bool value)
	{
		this.enableInterstatial = value;
	}

	private GameObject objBaseDialogYesNo;
	private GameObject objBaseDialogOk;
	private GameObject objBaseDialogBasic;
	/// <summary>
	/// Cleared by DialogBasicOpen and set by PressDialogBasic, so it stays true until the next
	/// basic dialog opens.
	/// </summary>
	private bool pressDialogBasic;

	private bool skipScrollViewPos;

	/// <summary>
	/// Codes below 10000 are visit-item IDs; codes of 10000 and up are furniture, whose index is
	/// the code modulo 10000.
	/// </summary>
	private int buyShopItemID;
	/// <summary>
	/// Subtracted from points when a type-1 dialog is confirmed.
	/// </summary>
	private int buyShopItemPrice;

	private int setFurnitureID;
	/// <summary>
	/// Visit item that a confirmed type-3 dialog puts out and removes one unit of from stock.
	/// </summary>
	private int setSupplyID;

	private float waitPressItemStand;

	private int tutorial;

	private bool skipPressMenuCloseIconDefault;

	private WebViewAmoad webViewAmoad;

	private GameObject objCategorySupplyName;
	private GameObject objMakeoverNameTable;
	private GameObject objMakeoverNameWall;
	private GameObject objMakeoverNameFloor;
	private GameObject objMakeoverNameCounter;
	private GameObject objMakeoverNameObje;

	private GameObject objButtonMenu;

	/// <summary>
	/// While true, TapCat always gives the normal reaction and CleanCheck returns without cleaning.
	/// </summary>
	private bool enableResponseVisitor;
	private bool tvFirstMsg;

	/// <summary>
	/// True when any covering panel is shown, checking the two manual panels first; unlike
	/// GetMenuEnable it also counts the basic dialog and the manuals.
	/// </summary>
	public bool GetDialogDrawing()
	{
		if (this.objPanelManualOption.activeInHierarchy) return true;
		if (this.objPanelManual.activeInHierarchy) return true;

		if (this.objPanelMenu.activeInHierarchy) return true;
		if (this.objPanelScrollView.activeInHierarchy) return true;
		if (this.objPanelDialogTV.activeInHierarchy) return true;
		if (this.objPanelDialogYesNo.activeInHierarchy) return true;
		if (this.objPanelDialogOk.activeInHierarchy) return true;
		if (this.objPanelDialogBasic.activeInHierarchy) return true;
		if (this.objPanelConfig.activeInHierarchy) return true;
		if (this.objPanelGift.activeInHierarchy) return true;
		return false;
	}

	private void setTimeZone()
	{
		DateTime dt = DateTime.Now;
		// Hours 9 to 16 give zone 3 with day art; hours 7 and 8 match no branch and fall to the
		// final else as zone 2.
		if (dt.Hour >= 9 && dt.Hour < 17)
		{
			// Each branch writes the sprites only when the zone actually changes, so repeated
			// calls within one zone leave them untouched.
			if (this.timeZoneMars != 3)
			{
				this.timeZoneMars = 3;
				this.spriteRendererBg.sprite = this.SpriteBgDay;
				this.spriteRendererFrame.sprite = this.SpriteFrameDay;
			}
		}
		else if (dt.Hour >= 17 && dt.Hour < 18)
		{
			if (this.timeZoneMars != 4)
			{
				this.timeZoneMars = 4;
				this.spriteRendererBg.sprite = this.SpriteBgSunset;
				this.spriteRendererFrame.sprite = this.SpriteFrameSunset;
			}
		}
		else if (dt.Hour >= 18 || dt.Hour < 4)
		{
			if (this.timeZoneMars != 5)
			{
				this.timeZoneMars = 5;
				this.spriteRendererBg.sprite = this.SpriteBgNight;
				this.spriteRendererFrame.sprite = this.SpriteFrameNight;
			}
		}
		else if (dt.Hour >= 4 && dt.Hour < 7)
		{
			if (this.timeZoneMars != 1)
			{
				this.timeZoneMars = 1;
				this.spriteRendererBg.sprite = this.SpriteBgSunrise;
				this.spriteRendererFrame.sprite = this.SpriteFrameMorning;
			}
		}
		else
		{
			if (this.timeZoneMars != 2)
			{
				this.timeZoneMars = 2;
				this.spriteRendererBg.sprite = this.SpriteBgDay;
				this.spriteRendererFrame.sprite = this.SpriteFrameMorning;
			}
		}

		// Music bands are 6 to 11, 12 to 17 and everything else, independent of the picture zones;
		// at 7:30, for example, the picture zone is 2 while the music zone is 1.
		if (dt.Hour >= 6 && dt.Hour < 12)
		{
			// Comparing with the stored music zone keeps playMusic from being called again on
			// every check within the same band.
			if (this.timeZoneMarsBgm != 1)
			{
				timeZoneMarsBgm = 1;
				Singleton<SoundPlayerBgm>.instance.playMusic("cl03_bgm01");
			}
		}
		else if (dt.Hour >= 12 && dt.Hour < 18)
		{
			if (this.timeZoneMarsBgm != 2)
			{
				timeZoneMarsBgm = 2;
				Singleton<SoundPlayerBgm>.instance.playMusic("cl03_bgm02");
			}
		}
		else
		{
			if (this.timeZoneMarsBgm != 3)
			{
				timeZoneMarsBgm = 3;
				Singleton<SoundPlayerBgm>.instance.playMusic("cl03_bgm03");
			}
		}
	}

	//“ショピング”を選んだらショップが開く
	public void CallShop()
	{
		Singleton<SoundPlayerVoiceCat>.instance.playSound("cl03_voice10");

		// Scroll view mode 2 is the list that DialogYesNoSelectYes rebuilds after a purchase;
		// objBlack is shown behind it.
		this.setScrollView(2);
		this.objPanelScrollView.SetActive(true);
		this.objBlack.SetActive(true);
	}

	// アリア社長のボタン行動を比較判定するのに使用
	private float timeClean;
	public float GetTimeClean()
	{
		return this.timeClean;
	}
	public void TapCat()
	{
		if (this.timeClean > 0.0f) return;

		// Stamina of 10 or more, or a visitor response in progress, gives a normal reaction;
		// otherwise the feeding question opens with type 0.
		if (Singleton<SystemCtrl>.instance.GetCatStamina() >= 10 || this.enableResponseVisitor)
		{
			// Int Random.Range excludes its upper bound, so voiceNo is 8 to 11; values below 10
			// get a leading zero, giving cl03_voice08, cl03_voice09, cl03_voice10 or cl03_voice11.
			int voiceNo = UnityEngine.Random.Range(8, 12);
			bool oneDigit = (voiceNo < 10);
			string str_id = "cl03_voice";
			if(oneDigit){
				str_id += "0";
			}
			Singleton<SoundPlayerVoiceCat>.instance.playSound(str_id + voiceNo);

			// The motion index is 0 to 4 by the same exclusive bound.
			LAppLive2DManager.Instance.SetMotion("Live2D_Canvas_Cat", "null", UnityEngine.Random.Range(0, 5), 2);
		}
		else
		{
			Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
			Singleton<SoundPlayerVoiceCat>.instance.playSound("cl03_voice07");

			this.DialogYesNoOpen("アリア社長にごはんをあげる？", 0);
		}
	}

	private int drawStillID;
	public void SetDrawStillID(int id)
	{
		// An id of -1 also schedules objBlackBefore to be hidden 0.2 seconds later; the id is
		// stored in every case.
		if (id == -1)
		{
			// Started by name, so this string must match the coroutine method name exactly.
			StartCoroutine("BlackBeforeDisableWait");
		}

		this.drawStillID = id;
	}

	IEnumerator BlackBeforeDisableWait()
	{
		yield return new WaitForSeconds(0.2f);
		this.objBlackBefore.SetActive(false);
	}

	public int GetDrawStillID()
	{
		return this.drawStillID;
	}

	public int GetFurniturePower(int id)
	{
		// No range check is done here; id must be a valid index into furniture.
		return this.furniture[id].power;
	}

	public void DialogYesNoOpen(string value, int type)
	{
		// FindObjectsOfTypeAll also returns inactive objects, so a label left under a hidden
		// dialog is still found; because all three openers use the same name, this clears
		// whichever label was made last.
		GameObject[] objs = UnityEngine.Resources.FindObjectsOfTypeAll<GameObject>();
		foreach (GameObject obj in objs)
		{
			if (obj.name.Contains("LabelMsgForDialog"))
			{
				Destroy(obj);
			}
		}

		GameObject objLabel = Instantiate(this.PrefabLabelMsg) as GameObject;
		UILabel uiLabel = objLabel.GetComponent<UILabel>();
		// Depth 21002 draws this message above the 11002 used by the OK and basic dialogs.
		uiLabel.depth = 21002;
		uiLabel.text = value;
		objLabel.transform.parent = this.objBaseDialogYesNo.transform;

		objLabel.transform.localPosition = new Vector3(0, -20.0f);
		objLabel.transform.localScale = new Vector3(1, 1);
		// The fixed name is what the cleanup loop in every dialog opener searches for.
		objLabel.name = "LabelMsgForDialog";

		// Must be stored before the panel shows, since the Yes handler branches on it.
		this.typeDialogYesNo = type;

		this.objPanelDialogYesNo.SetActive(true);
	}

	public void DialogYesNoClose()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se02");
		this.objPanelDialogYesNo.SetActive(false);
	}

	public void DialogYesNoSelectYes()
	{
		Debug.Log("DialogYesNoSelectYes");
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se01");
		// The panel closes first, so case 0 can open the OK dialog at once without the yes/no
		// panel still showing.
		this.objPanelDialogYesNo.SetActive(false);

		switch (this.typeDialogYesNo)
		{
			case 0: //社員の食事。
			{
				Singleton<SystemCtrl>.instance.SetCatEatTime();

				int pt = 500;
				string msg = string.Empty;
				// An even split: below 50 gives stamina 19 and 500 pt, otherwise stamina 29 and
				// 1000 pt.
				if (UnityEngine.Random.Range(0, 100) < 50)
				{
					Singleton<SoundPlayerVoiceCat>.instance.playSound("cl03_voice08");
					Singleton<SystemCtrl>.instance.SetCatStamina(19);
					msg = "アリア社長は満腹になりました。";
				}
				else
				{
					Singleton<SoundPlayerVoiceCat>.instance.playSound("cl03_voice09");
					Singleton<SystemCtrl>.instance.SetCatStamina(29);
					pt = 1000;
					msg = "アリア社長は超満腹になりました。";
				}

				// The amount is appended on its own line, e.g. 500 when the first branch was
				// taken.
				msg += "\nお礼に" + pt + "ptをもらいました。";
				DialogOkOpen(msg);
				// Points are credited after the OK dialog opens; the message already carries the
				// amount.
				Singleton<SystemCtrl>.instance.AddPt(pt);
			}
			break;
			case 1: //おびき寄せアイテム購入。
			{
				Debug.Log("ShopBuy!");
				Singleton<SoundPlayerVoiceCat>.instance.playSound("cl03_voice11");
				// A code under 10000 adds one unit of that visit item; a code such as 10021
				// instead marks furniture 21 as owned.
				if (this.buyShopItemID < 10000)
				{
					Debug.Log("p10");
					Singleton<SystemCtrl>.instance.AddHaveVisitItem(this.buyShopItemID, 1);
					Debug.Log("p20");
					Singleton<SystemCtrl>.instance.AddPt(-this.buyShopItemPrice);
				}
				else
				{
					Singleton<SystemCtrl>.instance.SetHaveFurniture(this.buyShopItemID % 10000);
					Singleton<SystemCtrl>.instance.AddPt(-this.buyShopItemPrice);
					// Called after the ownership change so the sort sees the newly owned
					// furniture.
					this.sortFurniture(false);

					// This furniture ends the purchase flow: a running tutorial moves to step 2,
					// the list closes and the method returns before the shop list is rebuilt.
					if (buyShopItemID == 10021) { //壊れたロッカー
						if (this.tutorial > 0)
						{
							this.tutorial = 2;
						}

						this.PressCloseScrollView(); //一覧を閉じる

						return; //処理を終了。
					}
				}

				// Flag read by setScrollView, raised first so the rebuilt shop list sees it.
				this.skipScrollViewPos = true;
				this.setScrollView(2);
			}
			break;

			case 5: //準備完了
			{
			}
			break;
			case 3: //おびき寄せアイテム設置。
			{
				// Records the placed item before spending one from stock; setLure then updates the
				// scene and list mode 4 is rebuilt.
				Singleton<SystemCtrl>.instance.SetPutVisitItem(this.setSupplyID);
				Singleton<SystemCtrl>.instance.AddHaveVisitItem(this.setSupplyID, -1);
				this.setLure();
				this.skipScrollViewPos = true;
				this.setScrollView(4);
			}
			break;
		}
	}

	/// <summary>
	/// Uses the same label replacement as the other openers, at depth 11002 under the basic
	/// dialog's base.
	/// </summary>
	public void DialogBasicOpen(string value)
	{
		this.pressDialogBasic = false;

		GameObject[] objs = UnityEngine.Resources.FindObjectsOfTypeAll<GameObject>();
		foreach (GameObject obj in objs)
		{
			if (obj.name.Contains("LabelMsgForDialog"))
			{
				Destroy(obj);
			}
		}

		GameObject objLabel = Instantiate(this.PrefabLabelMsg) as GameObject;
		UILabel uiLabel = objLabel.GetComponent<UILabel>();
		uiLabel.depth = 11002;
		uiLabel.text = value;
		objLabel.transform.parent = this.objBaseDialogBasic.transform;

		objLabel.transform.localPosition = new Vector3(0, -10.0f);
		objLabel.transform.localScale = new Vector3(1, 1);
		objLabel.name = "LabelMsgForDialog";

		this.objPanelDialogBasic.SetActive(true);
	}

	public void DialogBasicClose()
	{
		this.objPanelDialogBasic.SetActive(false);
	}

	public void PressDialogBasic()
	{
		this.pressDialogBasic = true;
	}

	/// <summary>
	/// Same label replacement as the other openers; the label sits slightly left of centre at (-25,
	/// -15).
	/// </summary>
	public void DialogOkOpen(string value)
	{
		Debug.Log("DialogOkOpen:" + value);
		GameObject[] objs = UnityEngine.Resources.FindObjectsOfTypeAll<GameObject>();
		foreach (GameObject obj in objs)
		{
			if (obj.name.Contains("LabelMsgForDialog"))
			{
				Destroy(obj);
			}
		}

		GameObject objLabel = Instantiate(this.PrefabLabelMsg) as GameObject;
		UILabel uiLabel = objLabel.GetComponent<UILabel>();
		uiLabel.depth = 11002;
		uiLabel.text = value;
		objLabel.transform.parent = this.objBaseDialogOk.transform;

		objLabel.transform.localPosition = new Vector3(-25.0f, -15.0f);
		objLabel.transform.localScale = new Vector3(1, 1);
		objLabel.name = "LabelMsgForDialog";

		this.objPanelDialogOk.SetActive(true);
		Debug.Log("DialogOkOpen End");
	}

	public void DialogOkClose()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se02");

		this.DialogOkCloseProcess();
	}

	/// <summary>
	/// Differs from DialogOkClose only in the sound played; both end in DialogOkCloseProcess.
	/// </summary>
	public void DialogOkButton()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se01");

		this.DialogOkCloseProcess();
	}

	private void DialogOkCloseProcess()
	{
		this.objPanelDialogOk.SetActive(false);
		
		// The flag is cleared before PressTV, so the TV follow-up runs once per flagged message.
		if(this.tvFirstMsg)
		{
			this.tvFirstMsg = false;
			PressTV();
		}
	}

	// アイテムホーム画面へ
	public void PressLure()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");

		// 表示するコメントを取得
		int put = Singleton<SystemCtrl>.instance.GetPutVisitItem();
		// IDs outside 0 to 50 fall back to entry 0, as does an item whose use count has reached
		// its durationCount; entry 0 then supplies the comment.
		if (put < 0 || put >= 51)
		{
			put = 0;
		}
		else if (Singleton<SystemCtrl>.instance.GetLureCount() >= this.visitItem[put].durationCount)
		{
			put = 0;
		}
		int stand = Singleton<SystemCtrl>.instance.GetStand();
		// Only stand 0 or 1 is kept because comment is indexed by it; stand 2, for example,
		// becomes 0.
		if (stand < 0 || stand >= 2)
		{
			stand = 0;
		}

		this.SetTalkMsg(this.visitItem[put].comment[stand]);
	}
		
	/// <summary>
	/// Cleaning runs only when no visitor response, menu, dialog or curtain is active and the dust
	/// is visible.
	/// </summary>
	public void CleanCheck()
	{
		if (this.enableResponseVisitor)
		{
			return;
		}

		if (this.GetMenuEnable())
		{
			return;
		}

		if (this.GetBlackEnable())
		{
			return;
		}

		if (this.objDust1.activeInHierarchy)
		{
			this.Cleaning();
		}
	}

	public void Cleaning()
	{
		// The clean time is recorded on every call, even with no dust shown; the effect below runs
		// only while dust is present.
		Singleton<SystemCtrl>.instance.SetCleanTime();

		if (this.objDust1.activeInHierarchy)
		{
            // Range(0, 2) yields 0 or 1, so each of the two sweep sounds has an even chance.
            if (UnityEngine.Random.Range(0, 2) < 1)
            {
                Singleton<SoundPlayerSE>.instance.playSound("cl03_se06");
            }
            else
            {
                Singleton<SoundPlayerSE>.instance.playSound("cl03_se07");
			}

			this.disableStand = true;

			this.uiSpriteCleanAi.alpha = 1.0f;
			this.uiSpriteCleanAkari.alpha = 1.0f;
			// Six seconds during which TapCat returns early.
			this.timeClean = 6.0f;

			// The furniture obje, chair and table become fully transparent and the cat canvas is
			// hidden while the sparkles show.
			this.spriteRendererFurnitureObje.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
			
			this.spriteRendererChair.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
			this.spriteRendererFurnitureTable.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);

			this.objLive2DCanvasCat.SetActive(false);
		}
	}

	/// <summary>
	/// Leaves out the basic dialog and the manual panels, which GetDialogDrawing counts.
	/// </summary>
	public bool GetMenuEnable()
	{
		if (this.objPanelMenu.activeInHierarchy) return true;
		if (this.objPanelScrollView.activeInHierarchy) return true;
		if (this.objPanelDialogTV.activeInHierarchy) return true;
		if (this.objPanelDialogYesNo.activeInHierarchy) return true;
		if (this.objPanelDialogOk.activeInHierarchy) return true;
		if (this.objPanelConfig.activeInHierarchy) return true;
		if (this.objPanelGift.activeInHierarchy) return true;

		return false;
	}

	/// <summary>
	/// Reports the stand curtain or any of the three dialogs; GetBlackCat adds objBlack, and
	/// GetBlackEnable further adds the cat curtain.
	/// </summary>
	public bool GetBlackStand()
	{
		if (this.objBlackBeforeStand.activeInHierarchy) return true;
		if (this.objPanelDialogOk.activeInHierarchy) return true;
		if (this.objPanelDialogYesNo.activeInHierarchy) return true;
		if (this.objPanelDialogBasic.activeInHierarchy) return true;

		return false;
		
	}
	public bool GetBlackCat()
	{
		if (this.objBlack.activeInHierarchy) return true;
		if (this.objBlackBeforeStand.activeInHierarchy) return true;
		if (this.objPanelDialogOk.activeInHierarchy) return true;
		if (this.objPanelDialogYesNo.activeInHierarchy) return true;
		if (this.objPanelDialogBasic.activeInHierarchy) return true;

		return false;
		
	}

	public bool GetBlackEnable()
	{
		if (this.objPanelDialogOk.activeInHierarchy) return true;
		if (this.objPanelDialogYesNo.activeInHierarchy) return true;
		if (this.objPanelDialogBasic.activeInHierarchy) return true;
		if (this.objBlack.activeInHierarchy) return true;
		if (this.objBlackBeforeCat.activeInHierarchy) return true;
		if (this.objBlackBeforeStand.activeInHierarchy) return true;


		return false;
	}

	public void initTalkMsg()
	{
		
		// GameObject.Find only returns active objects, so this succeeds only while TalkMsg is
		// active; SetTalkMsg calls it on first use.
		GameObject obj = GameObject.Find ("TalkMsg");
		uiLabelTalkMsg = obj.GetComponent<UILabel>();
	}

	/// <summary>
	/// Stops any playing stand voice, resets the balloon's timer and end flag, converts the text,
	/// sizes the font and leaves the main balloon as the only one visible.
	/// </summary>
	public void SetTalkMsg(string msg)
	{
        Singleton<SoundPlayerVoiceStand>.instance.stopSound();

		this.flugEndMsg = false;

		this.timeTalk = 0;

		strTalkMsg = string.Empty;
		// Each backslash and the one character after it become a newline, for at most 8 breaks; A,
		// B, backslash, n, C, D gives AB, a newline, then CD. Text after an eighth break is not
		// appended.
		for (int i = 0; i < 8; i++)
		{
			int index = msg.IndexOf('\\');
			if (index >= 0)
			{
				this.strTalkMsg += msg.Substring(0, index);
				this.strTalkMsg += "\n";
				msg = msg.Substring(index + 2, msg.Length - index - 2);
			}
			else
			{
				this.strTalkMsg += msg;
				break;
			}
		}

		if (uiLabelTalkMsg == null)
		{
			initTalkMsg();
		}
		
		// 文字が一定数入った場合、小さくして置く
		if (this.strTalkMsg.Length > 51)
		{
			this.uiLabelTalkMsg.fontSize = 30;
		}
		else
		{
			this.uiLabelTalkMsg.fontSize = 40;
		}

		this.objTalk.SetActive(true);
		this.objTalkLeft.SetActive(false);
		this.objTalkCat.SetActive(false);
	}
	/// <summary>
	/// Unlike SetTalkMsg the text is kept as given, with no backslash conversion, and its raw
	/// length picks the font size; only the left balloon stays visible.
	/// </summary>
	public void SetTalkMsgLeft(string msg)
	{
		this.flugEndMsgLeft = false;

		this.timeTalkLeft = 0;
		this.strTalkMsgLeft = msg;

		// 文字が一定数入った場合、小さくして置く
		if (msg.Length > 51)
		{
			this.uiLabelTalkMsgLeft.fontSize = 30;
		}
		else
		{
			this.uiLabelTalkMsgLeft.fontSize = 40;
		}

		this.objTalk.SetActive(false);
		this.objTalkLeft.SetActive(true);
		this.objTalkCat.SetActive(false);
	}
	/// <summary>
	/// The bottom balloon keeps its current font size; only its text, timer and end flag are reset.
	/// </summary>
	public void SetTalkMsgCat(string msg)
	{
		this.flugEndMsgCat = false;

		this.timeTalkCat = 0;
		this.strTalkMsgCat = msg;

		this.objTalk.SetActive(false);
		this.objTalkLeft.SetActive(false);
		this.objTalkCat.SetActive(true);
	}
	
	public TextAsset DataStand;
	public TextAsset DataVisitor;
	public TextAsset DataFurniture;
	public TextAsset DataVisitItem;
	public TextAsset DataAlbum;

	private Stand[] stand;
	private Visitor[] visitor;
	private Furniture[] furniture;
	/// <summary>
	/// Indexed by visit-item ID in PressLure, which relies on entry 0 existing as its fallback.
	/// </summary>
	private VisitItem[] visitItem;
	private Album[] album;

	/// <summary>
	/// setTimeZone pairs these with zones: morning frame for zones 1 and 2, day for 3, sunset for
	/// 4, night for 5.
	/// </summary>
	public Sprite SpriteFrameMorning;
	public Sprite SpriteFrameDay;
	public Sprite SpriteFrameSunset;
	public Sprite SpriteFrameNight;

	public Sprite SpriteBgSunrise;
	/// <summary>
	/// The day background serves both zone 2 and zone 3; only the frame tells them apart.
	/// </summary>
	public Sprite SpriteBgDay;
	public Sprite SpriteBgSunset;
	public Sprite SpriteBgNight;

	public GameObject PrefabHomeStandIcons;

	public GameObject PrefabHomeAlbumIcons; // アルバム一覧の内容

	private UIAtlas uiAtlasHomeAlbumIcons;

	public UIAtlas uiAtlasVisitItemIcons;
	public UIAtlas uiAtlasFurnitureIcons;

	private Texture2D still;
	private int bannerCount;

	public Sprite[] VisitorResponseStand;

	public Sprite[] VisitorSprite;

	private SpriteRenderer spriteRendererVisitor;	// スプライト化
	private SpriteRenderer spriteRendererLure;
	private SpriteRenderer spriteRendererFurnitureTable;
	private SpriteRenderer spriteRendererFurnitureFloor;
	private SpriteRenderer spriteRendererFurnitureWall;
	private SpriteRenderer spriteRendererFurnitureObje;
	private SpriteRenderer spriteRendererFurnitureCounter;
	private SpriteRenderer spriteRendererChair;
	private SpriteRenderer spriteRendererStand;
	
	private GameObject objGoodsTable;
	private GameObject objGoodsWall;
	private GameObject objGoodsFloor;
	private GameObject objGoodsCounter;
	private GameObject objGoodsObje;

	private int doTutorial;

	private bool beltInitialized;

	//フッター無し
	private GameObject objMsgRequestReview;
	private GameObject objMsgRequestResist;
	//フッター有り
	private GameObject objMsgFooter;
	private GameObject objMsgFooterReview;
	private GameObject objMsgFooterResist;

	private int firstGet;

	private float waitCleanCheck;
	private float waitCatStaminaCheck;
	private float waitCMCheck;
	private float waitCheckCustomer;
	private float waitCheckVisitorCondition;
	private System.TimeSpan timeSpanVisitor;
	private double waitTimeVisitor;
	private float waitCheckTimeZone;
	private float waitCheckArrow;
	private float waitCheckCatEnough;
	private float waitCheckCleanAi;
	private float waitCheckCleanAkari;
	
	private GameObject objStand;
	private Vector3 posStandInit;

	private GameObject objTalk;
	private UISprite uiSpriteTalk;

	private GameObject objArrowL;
	private GameObject objArrowR;
	private GameObject objArrowU;
	private GameObject objArrowD;

	private UIScrollView uiScrollView;
	private UIPanel uiPanel;
	private UIScrollView uiScrollViewGift;
	private UIPanel uiPanelGift;

	private int animAi;
	private int animAkari;

	private int pageManual;
	private GameObject objScrollViewManual;
	private UISprite[] uiSpriteManualPage;
	private UILabel uiLabelManualOptionMsg;
	private GameObject objPanelManual;
	private GameObject objPanelManualOption;

	private UISprite uiSpriteButtonMenu;
	private UIButton uiButtonMenu;
	private UILabel uiLabelMenu;
	private bool loadingLive2DModel;
}
