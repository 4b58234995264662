/*
 * Handles the home screen's menu, list and dialog buttons. Most Press methods play a sound effect,
 * toggle panels and the objBlack overlays, and call setScrollView with the list to show: 0 from
 * PressAlbum, 1 from PressSupply, 3 from PressChange, 4 from SetMakeoverCategory and 5 from
 * PressTelephone. Game state is read from and written to the SystemCtrl singleton, and server data
 * comes from Communicate. When a handler calls another handler that plays its own sound, the inner
 * call sits between SetSoundSkip(true) and SetSoundSkip(false). PressItem learns which list entry
 * was clicked from UIButton.current and the number after the underscore in its name.
 */
using UnityEngine;
using System.Collections;
using System;


public partial class HomeCtrl : MonoBehaviour
{
	/// <summary>
	/// Shows the entry at announceIndex and then advances it. With three entries the index runs 0,
	/// 1, 2 and back to 0. With none, GetAnnounce returns an empty string and the index goes from 0
	/// to 1 and straight back to 0.
	/// </summary>
	private void SetAnnounce()
	{
		GameObject objAnnounce = GameObject.Find("Announce");
		UILabel uiLabelAnnounce = objAnnounce.GetComponent<UILabel>();

		uiLabelAnnounce.text = Singleton<Communicate>.instance.GetAnnounce(announceIndex);
		announceIndex++;
		if (announceIndex >= Singleton<Communicate>.instance.GetAnnounceListLength())
		{
			announceIndex = 0;
		}
		// An empty entry after the first also restarts the cycle at entry 0.
		if (announceIndex >= 1 && Singleton<Communicate>.instance.GetAnnounce(announceIndex) == string.Empty)
		{
			announceIndex = 0;
		}
	}

	/// <summary>
	/// Each tier bound is an inclusive upper limit on gifts already received from that visitor. 10
	/// gives 1.0, 11 gives 1.1, 40 gives 1.2, 280 gives 1.8, and anything above 1000 gives 3.0.
	/// </summary>
	public float getGiftCountFactor(int visitorID)
	{
		float factor = 1.0f;

		int recieved = Singleton<SystemCtrl>.instance.GetGiftRecord(visitorID);
		if (recieved <= 10)
		{
			factor = 1.0f;
		}
		else if (recieved <= 20)
		{
			factor = 1.1f;
		}
		else if (recieved <= 40)
		{
			factor = 1.2f;
		}
		else if (recieved <= 80)
		{
			factor = 1.5f;
		}
		else if (recieved <= 160)
		{
			factor = 1.7f;
		}
		else if (recieved <= 280)
		{
			factor = 1.8f;
		}
		else if (recieved <= 1000)
		{
			factor = 2.0f;
		}
		else
		{
			factor = 3.0f;
		}

		return factor;
	}

	public void PressGiftGet()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se04");

		int additionalPt = 0;

		// Each pending gift is worth its visitor's pt times that visitor's factor, truncated per
		// gift before summing. For example, pt 15 at factor 1.1 adds 16, not 16.5.
		for (int i = 0; i < Singleton<SystemCtrl>.instance.GetGiftCount(); i++)
		{
			float pt = visitor[Singleton<SystemCtrl>.instance.GetGiftVisitorID(i)].pt;
			pt *= getGiftCountFactor(Singleton<SystemCtrl>.instance.GetGiftVisitorID(i));

			additionalPt += (int)pt;
		}

		// Points are added before the gifts are deleted, and the label then shows the new total.
		Singleton<SystemCtrl>.instance.AddPt(additionalPt);
		Singleton<SystemCtrl>.instance.DelGift();

		uiLabelPtValueGift.text = Singleton<SystemCtrl>.instance.GetPt() + " pt";

		// Every loaded object whose name contains "item" is destroyed. That includes the list
		// entries PressItem parses, such as itemShop_2.
		foreach (GameObject obj in Resources.FindObjectsOfTypeAll<GameObject>())
		{
			if (obj.name.Contains("item"))
			{
				Destroy(obj);
			}
		}

		// The button is found by name, so Button_GiftGet has to be active here. PressTelephone
		// activates it only when at least one gift is pending.
		GameObject.Find("Button_GiftGet").SetActive(false);
		objTelephoneMark.SetActive(false);
		objArrowU.SetActive(false);
		objArrowD.SetActive(false);

		Singleton<SoundPlayerSE>.instance.SetSoundSkip(true);
		PressGiftClose();
		Singleton<SoundPlayerSE>.instance.SetSoundSkip(false);
		// The OK dialog reports the total just added, for example "16pt" on its first line.
		DialogOkOpen(additionalPt + "pt\n受け取りました");
	}

	/// <summary>
	/// Turning fast mode on sets the visitor wait to 6, calls SetVisiter(0), sets visit and
	/// cooldown times to now and the cooldown seconds to 0. Turning it off recomputes the visitor
	/// factor and restores the wait held by SystemCtrl.
	/// </summary>
	public void PressFast()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		GameObject obj = GameObject.Find("LabelFast");
		UILabel label = obj.GetComponent<UILabel>();

		if (!fastMode)
		{
			fastMode = true;
			label.text = "On";
			waitTimeVisitor = 6;
			Singleton<SystemCtrl>.instance.SetVisiter(0);
			Singleton<SystemCtrl>.instance.SetVisitTime(DateTime.Now);
			Singleton<SystemCtrl>.instance.SetCoolDownTime(DateTime.Now);
			Singleton<SystemCtrl>.instance.SetCoolDownSec(0);
		}
		else
		{
			fastMode = false;
			label.text = "Off";
			setVisitFactor();
			waitTimeVisitor = Singleton<SystemCtrl>.instance.GetWaitTimeVisitor();
		}
	}

	/// <summary>
	/// When checkLure() is true, the visitor factor is the power of the visit item put out;
	/// otherwise it is 100.
	/// </summary>
	private void setVisitFactor()
	{
		if (checkLure())
		{
			Singleton<SystemCtrl>.instance.SetVisitorFactor(visitItem[Singleton<SystemCtrl>.instance.GetPutVisitItem()].power);
		}
		else
		{
			Singleton<SystemCtrl>.instance.SetVisitorFactor(100);
		}
	}
	
	public void PressSupplyNow()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");

		setSupplyID = Singleton<SystemCtrl>.instance.GetPutVisitItem();
		// Only IDs 0 to 50 go on. Any other ID returns after the sound has played, with no dialog.
		if (setSupplyID < 0 || setSupplyID >= 51)
		{
			return;
		}

		string text = visitItem[setSupplyID].name;
		text += "\nを新しくしますか？";
		// Dialog kind 3 is the supply confirmation, the same kind the itemSupply branch of
		// PressItem opens; shop purchases use kind 1.
		DialogYesNoOpen(text, 3);
	}

	public void PressItem()
	{
		// List entries are ignored while a still picture is up (drawStillID 0 or more), before any
		// sound plays.
		if (drawStillID >= 0)
		{
			return;
		}

		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");

		GameObject obj = UIButton.current.gameObject;

		// Entry names end in _N, where N is the row in the matching sorted array. For
		// "itemFurnitureTable_3" the underscore is at index 18, Substring(19) is "3", and
		// sortedFurnitureTable[3] gives the furniture ID.
		int nIndex = obj.name.IndexOf("_");

		string text = string.Empty;

		if (obj.name.Contains("itemFurniture"))
		{
			if (obj.name.Contains("itemFurnitureTable"))
			{
				setFurnitureID = sortedFurnitureTable[int.Parse(obj.name.Substring(nIndex + 1))];
			}
			else if (obj.name.Contains("itemFurnitureWall"))
			{
				setFurnitureID = sortedFurnitureWall[int.Parse(obj.name.Substring(nIndex + 1))];
			}
			else if (obj.name.Contains("itemFurnitureFloor"))
			{
				setFurnitureID = sortedFurnitureFloor[int.Parse(obj.name.Substring(nIndex + 1))];
			}
			else if (obj.name.Contains("itemFurnitureCounter"))
			{
				setFurnitureID = sortedFurnitureCounter[int.Parse(obj.name.Substring(nIndex + 1))];
			}
			else if (obj.name.Contains("itemFurnitureObje"))
			{
				setFurnitureID = sortedFurnitureObje[int.Parse(obj.name.Substring(nIndex + 1))];
			}

			// These checks guard the lookups below. The ID must lie in 0 to 50, as PutItemSprite
			// has 51 sprites, and point must name one of the five slots, 0 to 4.
			if (setFurnitureID < 0 || setFurnitureID >= 51)
			{
				return;
			}

			if (furniture[setFurnitureID].point < 0 || furniture[setFurnitureID].point >= 5)
			{
				return;
			}

			Singleton<SystemCtrl>.instance.SetPutItem(furniture[setFurnitureID].point, setFurnitureID);

			// After the slot is set, all five slot powers are copied again from the furniture
			// table, so each matches the item now in its slot.
			for (int i = 0; i < 5; i++)
			{
				Singleton<SystemCtrl>.instance.SetPutItemPower(i, furniture[Singleton<SystemCtrl>.instance.GetPutItem(i)].power);
			}

			// point 0 is the table, 1 the wall, 2 the floor, 3 the counter and 4 the Obje slot,
			// each with its own SpriteRenderer.
			switch (furniture[setFurnitureID].point)
			{
			case 0:
				spriteRendererFurnitureTable.sprite = PutItemSprite[setFurnitureID];
				break;
			case 1:
				spriteRendererFurnitureWall.sprite = PutItemSprite[setFurnitureID];
				break;
			case 2:
				spriteRendererFurnitureFloor.sprite = PutItemSprite[setFurnitureID];
				break;
			case 3:
				spriteRendererFurnitureCounter.sprite = PutItemSprite[setFurnitureID];
				break;
			case 4:
				spriteRendererFurnitureObje.sprite = PutItemSprite[setFurnitureID];
				break;
			}

			skipScrollViewPos = true;
			setScrollView(4);
		}
		else if (obj.name.Contains("itemStand"))
		{
			// A second stand tap is dropped while the model is loading, or until
			// waitPressItemStand has run down from the 0.4 s set here. Both are set on each
			// accepted tap and must be cleared before the next tap can act.
			if (loadingLive2DModel || waitPressItemStand > 0)
			{
				return;
			}
			loadingLive2DModel = true;
			waitPressItemStand = 0.4f;
			Singleton<SystemCtrl>.instance.SetStand(int.Parse(obj.name.Substring(nIndex + 1)));
			ChangeStand();
			SetTalkMsg(string.Empty);
			objTalk.SetActive(false);
			Singleton<SoundPlayerVoiceStand>.instance.stopSound();
		}
		else if (obj.name.Contains("itemAlbum"))
		{
			// Album entry 0 (or below) plays the movie. A higher number first tells HomeClick to
			// wait for the still and then draws still N.
			if(int.Parse(obj.name.Substring(nIndex + 1))<= 0) {
				PlayMovie();
			}else{
				GameObject objClick = GameObject.Find("HomeClick");
				HomeClick homeClick = objClick.GetComponent<HomeClick>();
				homeClick.SetWaitStillDraw();
				SetStill(int.Parse(obj.name.Substring(nIndex + 1)));
			}
		}
		else if (obj.name.Contains("itemSupply"))
		{
			// sortedVisitItem maps the row to a visit item ID. If the player holds 0 or fewer of
			// that item, the OK dialog opens instead of the confirmation.
			if (Singleton<SystemCtrl>.instance.GetHaveVisitItem(sortedVisitItem[int.Parse(obj.name.Substring(nIndex + 1))]) <= 0)
			{
				DialogOkOpen("品物がありません。\nアリア社長に\nおつかいをお願いしましょう。");
				return;
			}

			setSupplyID = sortedVisitItem[int.Parse(obj.name.Substring(nIndex + 1))];

			text = visitItem[sortedVisitItem[int.Parse(obj.name.Substring(nIndex + 1))]].name;
			// The question differs when the chosen item is the one already put out, matching the
			// text PressSupplyNow uses.
			if (setSupplyID == Singleton<SystemCtrl>.instance.GetPutVisitItem())
			{
				text += "\nを新しくしますか？";
			}
			else
			{
				text += "\nに変更しますか？";
			}
			DialogYesNoOpen(text, 3);
		}
		else if (obj.name.Contains("itemShop"))
		{
			int price = 0;
			// Shop IDs below 10000 are visit items; from 10000 up they are furniture with ID =
			// value % 10000, so 10021 is furniture 21. Until furniture 21 is owned, only entry
			// 10021 can be chosen and every other entry shows strBuyForcePlant.
			if (Singleton<SystemCtrl>.instance.GetHaveFurniture(21) <= 0 && sortedShopItem[int.Parse(obj.name.Substring(nIndex + 1))] != 10021)
			{
				SetTalkMsg(strBuyForcePlant);
				return;
			}
			if (sortedShopItem[int.Parse(obj.name.Substring(nIndex + 1))] < 10000)
			{
				price = visitItem[sortedShopItem[int.Parse(obj.name.Substring(nIndex + 1))]].price;
				text = visitItem[sortedShopItem[int.Parse(obj.name.Substring(nIndex + 1))]].name;
			}
			else
			{
				// Furniture already owned returns with no dialog, while visit items can be bought
				// again.
				if (Singleton<SystemCtrl>.instance.GetHaveFurniture(sortedShopItem[int.Parse(obj.name.Substring(nIndex + 1))] % 10000) >= 1)
				{
					return;
				}
				price = furniture[sortedShopItem[int.Parse(obj.name.Substring(nIndex + 1))] % 10000].price;
				text = furniture[sortedShopItem[int.Parse(obj.name.Substring(nIndex + 1))] % 10000].name;
			}
			// The chosen ID and price are kept for whatever handles the Yes answer of dialog kind
			// 1.
			buyShopItemID = sortedShopItem[int.Parse(obj.name.Substring(nIndex + 1))];
			buyShopItemPrice = price;

			// Equal points are enough, so 300 pt buys a 300 pt item.
			if (price <= Singleton<SystemCtrl>.instance.GetPt())
			{
				text += "\nを購入しますか？";
				DialogYesNoOpen(text, 1);
			}
			else
			{
				DialogOkOpen("おつかいポイントが\n足りないみたいです。");
			}
		}

		if (obj.name.Contains("itemFurniture"))
		{
			skipScrollViewPos = true;
			setScrollView(4);
		}
	}

	/// <summary>
	/// Stand 1 selects the ai_R model path. Every other value, 0 included, falls to the default
	/// path, and UpdateModel then reloads the model.
	/// </summary>
	private void ChangeStand()
	{
		GameObject obj = GameObject.Find("Live2D_Canvas_Stand");
		if (obj != null)
		{
			Debug.Log("objStand enable");
		}
		LAppModelProxy modelProxy = obj.GetComponent<LAppModelProxy>();
		if (modelProxy != null)
		{
			Debug.Log("lAppModelProxy enable");
		}
		int nStand = Singleton<SystemCtrl>.instance.GetStand();
		switch (nStand)
		{
		default:
			modelProxy.path = "live2d/akari/akari.model.json";
			break;
		case 1:
			modelProxy.path = "live2d/ai_R/ai_R.model.json";
			break;
		}
		LAppLive2DManager.Instance.UpdateModel();
	}

	public bool GetPanelMenuEnable()
	{
		if (objPanelMenu.activeInHierarchy)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// During tutorial step 1 the list cannot be closed; the talk line repeats instead. Otherwise
	/// closing resets the scroll position and disables the spring, so the next list opens from the
	/// reset position.
	/// </summary>
	public void PressCloseScrollView()
	{
		if (tutorial == 1)
		{
			SetTalkMsg(strBuyForcePlant);
			return;
		}

		setMenuImage(0);
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se02");
		disableStand = false;
		objPanelScrollView.SetActive(false);
		skipScrollViewPos = false;
		objBlack.SetActive(false);
		objBlackBeforeStand.SetActive(false);

		UIScrollView scrollView = objScrollView.GetComponent<UIScrollView>();
		scrollView.ResetPosition();
		scrollView.DisableSpring();
	}

	/// <summary>
	/// Nothing happens during the tutorial, while a still is up, while a visitor response or
	/// cleaning runs, or while the first TV message shows.
	/// </summary>
	public void PressMenu()
	{
		if (tutorial > 0)
		{
			return;
		}

		if (drawStillID >= 0)
		{
			return;
		}

		if (enableResponseVisitor || timeClean > 0)
		{
			return;
		}

		if (tvFirstMsg)
		{
			return;
		}

		// Any open TV, list, gift or config panel is closed first, with its close sound skipped,
		// so the press leads straight to the menu.
		Singleton<SoundPlayerSE>.instance.SetSoundSkip(true);

		if (objPanelDialogTV.activeInHierarchy)
		{
			PressTVClose();
		}
		if (objPanelScrollView.activeInHierarchy)
		{
			PressCloseScrollView();
		}
		if (objPanelGift.activeInHierarchy)
		{
			PressGiftClose();
		}
		if (objPanelConfig.activeInHierarchy)
		{
			PressConfigClose();
		}

		Singleton<SoundPlayerSE>.instance.SetSoundSkip(false);

		if (!objPanelMenu.activeInHierarchy)
		{
			webViewAmoad.VisibilityEnable();
			
			setMenuImage(1);

			// Labels from an earlier opening, and from PressConfig, are destroyed by name before
			// six new ones are made, so they never pile up.
			foreach (GameObject obj in Resources.FindObjectsOfTypeAll<GameObject>())
			{
				if (obj.name.Contains("LabelButton"))
				{
					Destroy(obj);
				}
			}

			for (int i = 0; i < 6; i++)
			{
				GameObject objLabelMenu = (GameObject)Instantiate(PrefabLabelMenu);
				UILabel label = objLabelMenu.GetComponent<UILabel>();
				label.depth = 3;

				switch (i)
				{
				case 0:
					label.text = "おつかい";
					objLabelMenu.transform.parent = objButtonShop.transform;
					break;
				case 1:
					label.text = "模様替え";
					objLabelMenu.transform.parent = objButtonMakeover.transform;
					break;
				case 2:
					label.text = "交代";
					objLabelMenu.transform.parent = objButtonChange.transform;
					break;
				case 3:
					label.text = "アルバム";
					objLabelMenu.transform.parent = objButtonAlbum.transform;
					break;
				case 4:
					label.text = "おすすめ";
					objLabelMenu.transform.parent = objButtonAdvice.transform;
					break;
				case 5:
					label.text = "その他";
					objLabelMenu.transform.parent = objButtonConfig.transform;
					break;
				default:
					label.text = string.Empty;
					break;
				}
				// Setting transform.parent keeps the world position, so the local position (-4,
				// -62) and unit scale are set afterwards.
				objLabelMenu.transform.localPosition = new Vector3(-4, -62);
				objLabelMenu.transform.localScale = new Vector3(1.0f, 1.0f);
				objLabelMenu.name = "LabelButton" + i;
			}

			objButtonAdvice.GetComponent<UIButton>().isEnabled = true;

			Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
			objPanelMenu.SetActive(true);
			objBlack.SetActive(true);
		}
		else
		{
			PressMenuClose();
		}
	}

	/// <summary>
	/// Waits 0.1 s, clears the sound skip, then toggles the menu like PressMenu, but without its
	/// guards and without rebuilding the labels.
	/// </summary>
	public IEnumerator PressMenuCoroutine()
	{
		yield return new WaitForSeconds(0.1f);
		Singleton<SoundPlayerSE>.instance.SetSoundSkip(false);
		
		if (!objPanelMenu.activeInHierarchy)
		{
			Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
			objPanelMenu.SetActive(true);
			objBlack.SetActive(true);
		}
		else
		{
			PressMenuClose();
		}
	}

	public void PressMenuClose()
	{
		webViewAmoad.VisibilityDisable();

		// The flag is one-shot: PressCategorySupply sets it so this close keeps the menu image,
		// and every close clears it.
		if (!skipPressMenuCloseIconDefault)
		{
			setMenuImage(0);
		}
		skipPressMenuCloseIconDefault = false;
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se02");
		objPanelMenu.SetActive(false);
		objBlack.SetActive(false);
	}

	public void PressAlbum()
	{
		webViewAmoad.VisibilityDisable();

		setMenuImage(1);
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		objPanelMenu.SetActive(false);
		setScrollView(0);
		objPanelScrollView.SetActive(true);
		objBlack.SetActive(true);
	}

	public void PressSupply()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		Singleton<SoundPlayerSE>.instance.SetSoundSkip(true);
		PressMenuClose();
		Singleton<SoundPlayerSE>.instance.SetSoundSkip(false);

		setScrollView(1);
		objPanelScrollView.SetActive(true);
		objBlackBeforeStand.SetActive(true);
	}

	/// <summary>
	/// category -1 is the supply tab and 0 to 4 are the furniture slots. The scroll position is
	/// reset before the list is redrawn. The chosen tab gets makeover_cat1 in all four button
	/// states and every other tab gets makeover_cat2, so category 2 marks only the floor tab.
	/// </summary>
	public void SetMakeoverCategory(int category)
	{
		selectPoint = category;

		// リセットスクロールポジション
		UIScrollView scrollView = objScrollView.GetComponent<UIScrollView>();
		scrollView.ResetPosition();

		// スクロールビュー表示を更新
		setScrollView(4);

		string strSprite = string.Empty;

		if (category == -1)
		{
			strSprite = "makeover_cat1";
		}
		else
		{
			strSprite = "makeover_cat2";
		}
		uiSpriteCategorySupply.spriteName = strSprite;
		uiButtonCategorySupply.normalSprite = strSprite;
		uiButtonCategorySupply.hoverSprite = strSprite;
		uiButtonCategorySupply.pressedSprite = strSprite;
		uiButtonCategorySupply.disabledSprite = strSprite;

		if (category == 0)
		{
			strSprite = "makeover_cat1";
		}
		else
		{
			strSprite = "makeover_cat2";
		}
		uiSpriteMakeoverTable.spriteName = strSprite;
		uiButtonMakeoverTable.normalSprite = strSprite;
		uiButtonMakeoverTable.hoverSprite = strSprite;
		uiButtonMakeoverTable.pressedSprite = strSprite;
		uiButtonMakeoverTable.disabledSprite = strSprite;

		if (category == 1)
		{
			strSprite = "makeover_cat1";
		}
		else
		{
			strSprite = "makeover_cat2";
		}
		uiSpriteMakeoverWall.spriteName = strSprite;
		uiButtonMakeoverWall.normalSprite = strSprite;
		uiButtonMakeoverWall.hoverSprite = strSprite;
		uiButtonMakeoverWall.pressedSprite = strSprite;
		uiButtonMakeoverWall.disabledSprite = strSprite;

		if (category == 2)
		{
			strSprite = "makeover_cat1";
		}
		else
		{
			strSprite = "makeover_cat2";
		}
		uiSpriteMakeoverFloor.spriteName = strSprite;
		uiButtonMakeoverFloor.normalSprite = strSprite;
		uiButtonMakeoverFloor.hoverSprite = strSprite;
		uiButtonMakeoverFloor.pressedSprite = strSprite;
		uiButtonMakeoverFloor.disabledSprite = strSprite;

		if (category == 3)
		{
			strSprite = "makeover_cat1";
		}
		else
		{
			strSprite = "makeover_cat2";
		}
		uiSpriteMakeoverCounter.spriteName = strSprite;
		uiButtonMakeoverCounter.normalSprite = strSprite;
		uiButtonMakeoverCounter.hoverSprite = strSprite;
		uiButtonMakeoverCounter.pressedSprite = strSprite;
		uiButtonMakeoverCounter.disabledSprite = strSprite;

		if (category == 4)
		{
			strSprite = "makeover_cat1";
		}
		else
		{
			strSprite = "makeover_cat2";
		}
		uiSpriteMakeoverObje.spriteName = strSprite;
		uiButtonMakeoverObje.normalSprite = strSprite;
		uiButtonMakeoverObje.hoverSprite = strSprite;
		uiButtonMakeoverObje.pressedSprite = strSprite;
		uiButtonMakeoverObje.disabledSprite = strSprite;

		objPanelScrollView.SetActive(true);
		objBlackBeforeStand.SetActive(true);
	}

	public void PressShop()
	{
		Resources.UnloadUnusedAssets();

		Singleton<SoundPlayerSE>.instance.SetSoundSkip(true);
		PressMenuClose();
		Singleton<SoundPlayerSE>.instance.SetSoundSkip(false);

		setMenuImage(1);
		CallShop();
	}

	public void PressCategorySupply()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");

		// The flag is set before PressMenuClose so that close leaves the menu image alone.
		// setMenuImage(1) follows once the supply tab is shown.
		skipPressMenuCloseIconDefault = true;
		Singleton<SoundPlayerSE>.instance.SetSoundSkip(true);
		PressMenuClose();
		Singleton<SoundPlayerSE>.instance.SetSoundSkip(false);

		SetMakeoverCategory(-1);

		setMenuImage(1);
	}

	public void PressMakeover()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		Singleton<SoundPlayerSE>.instance.SetSoundSkip(true);
		PressMenuClose();
		Singleton<SoundPlayerSE>.instance.SetSoundSkip(false);

		// The makeover list always opens on the table tab, category 0.
		SetMakeoverCategory(0);
		
		setMenuImage(1);
	}

	public void PressMakeoverWall()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		SetMakeoverCategory(1);
	}

	public void PressMakeoverFloor()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		SetMakeoverCategory(2);
	}

	public void PressMakeoverCounter()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		SetMakeoverCategory(3);
	}

	public void PressMakeoverObje()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		SetMakeoverCategory(4);
	}

	public void PressChange()
	{
		webViewAmoad.VisibilityDisable();

		Resources.UnloadUnusedAssets();

		setMenuImage(1);
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		objPanelMenu.SetActive(false);
		setScrollView(3);
		objPanelScrollView.SetActive(true);
	}

	public void PressAdvice()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");

		// When canCallADG() is true an interstitial ad is shown. Otherwise the banner link opens,
		// with PressBanner's own sound skipped.
		if (ADGUnitySDK_i.canCallADG())
		{
			Singleton<SystemCtrl>.instance.adInterstitialShow();
		}
		else
		{
			Singleton<SoundPlayerSE>.instance.SetSoundSkip(true);
			PressBanner();
			Singleton<SoundPlayerSE>.instance.SetSoundSkip(false);
		}
	}

	public void PressConfig()
	{
		webViewAmoad.VisibilityDisable();

		setMenuImage(1);
		objButtonConfigAdvice.GetComponent<UIButton>().isEnabled = true;
		uiLabelBtnConfigAdvice.color = new Color(1, 1, 1, 1);
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		objPanelMenu.SetActive(false);

		objPanelConfig.SetActive(true);


		// The same destroy pass as in PressMenu also removes the main menu's labels. The six new
		// ones are centred on the config buttons, black, with no effect and 320 wide.
		foreach (GameObject obj in Resources.FindObjectsOfTypeAll<GameObject>())
		{
			if (obj.name.Contains("LabelButton"))
			{
				Destroy(obj);
			}
		}

		for (int i = 0; i < 6; i++)
		{
			GameObject objLabelMenu = (GameObject)Instantiate(PrefabLabelMenu);
			UILabel label = objLabelMenu.GetComponent<UILabel>();
			label.depth = 3;

			switch (i)
			{
			case 0:
				label.text = "あそびかた";
				objLabelMenu.transform.parent = objButtonConfigManual.transform;
				break;
			case 1:
				label.text = "友達に教える";
				objLabelMenu.transform.parent = objButtonConfigSocial.transform;
				break;
			case 2:
				label.text = "映画公式サイト";
				objLabelMenu.transform.parent = objButtonConfigOfficialWebSite.transform;
				break;
			case 3:
				label.text = "レビューを書く";
				objLabelMenu.transform.parent = objButtonConfigReview.transform;
				break;
			case 4:
				label.text = "おすすめアプリ";
				objLabelMenu.transform.parent = objButtonConfigAdvice.transform;
				break;
			case 5:
				label.text = "サポート";
				objLabelMenu.transform.parent = objButtonConfigSupport.transform;
				break;
			default:
				label.text = string.Empty;
				break;
			}
			objLabelMenu.transform.localPosition = new Vector3(0, 0);
			objLabelMenu.transform.localScale = new Vector3(1.0f, 1.0f);
			label.color = new Color(0, 0, 0);
			label.effectStyle = UILabel.Effect.None;
			label.width = 320;
			objLabelMenu.name = "LabelButton" + i;
		}
	}

	public void PressConfigClose()
	{
		setMenuImage(0);
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se02");
		objBlack.SetActive(false);
		objPanelConfig.SetActive(false);
	}

	public bool GetManualEnable()
	{
		if (objPanelManual.activeInHierarchy)
		{
			return true;
		}
		if (objPanelManualOption.activeInHierarchy)
		{
			return true;
		}
		return false;
	}

	public void PressManual()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		objButtonMenu.SetActive(false);
		objPanelManual.SetActive(true);
		objPanelManualOption.SetActive(true);
		Singleton<SoundPlayerSE>.instance.SetSoundSkip(true);
		// Config is closed silently, and PressConfigClose also turns objBlack off while the manual
		// is shown.
		PressConfigClose();
		Singleton<SoundPlayerSE>.instance.SetSoundSkip(false);

		SetTalkMsg(string.Empty);
		objTalk.SetActive(false);
	}

	public void PressManualClose()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se02");
		objPanelManual.SetActive(false);
		objPanelManualOption.SetActive(false);
		objButtonMenu.SetActive(true);
		// objBlack is turned back on here because PressConfig, reopened just below with its sound
		// skipped, does not set it.
		objBlack.SetActive(true);
		Singleton<SoundPlayerSE>.instance.SetSoundSkip(true);
		PressConfig();
		Singleton<SoundPlayerSE>.instance.SetSoundSkip(false);
	}

	public void PressSocial()
    {
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		// The count request starts before the share opens, and SetTapCount waits a frame before
		// sending it.
		StartCoroutine(SetTapCount("share"));
		SocialConnector.Share("「ARIA The AVVENIRE」のアプリをやってるよ！ @example_official #ariaapp", "http://official-site.example", null);
	}

	public void PressOfficialWebSite()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		StartCoroutine(SetTapCount("official"));
		Application.OpenURL("http://official-site.example");

		setBanner();
	}

	public void PressBanner()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		string link = Singleton<Communicate>.instance.GetBannerLink();
		// GetBannerLink stays empty until Gamehome succeeds with a banner_link string, so the
		// official site opens instead.
		if(link == string.Empty) {
			link="http://official-site.example";
		}
		Application.OpenURL( link );
	}

	public void PressTwitter()
	{
		Debug.Log("PressTwitter");
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		StartCoroutine(SetTapCount("twitter"));
		Application.OpenURL("http://twitter.com/intent/tweet?text=" + WWW.EscapeURL("「ARIA The AVVENIRE」のアプリをやってるよ！ @example_official #ariaapp"));
    }

	public void PressReview()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		StartCoroutine(SetTapCount("review"));
		Application.OpenURL("https://play.google.com/store/apps/details?id=jp.example.ariatheavvenire&hl=ja");
	}

	/// <summary>
	/// Waits one frame, then sends one counter request chosen by type; any type not listed counts
	/// as a review. The WWW is disposed once the request ends, with or without an error.
	/// </summary>
	public IEnumerator SetTapCount(string type)
	{
		yield return null;
		WWW www;
		if (type == "share")
		{
			www = new WWW("http://game-support.example/count.php?share=1");
		}
		else if (type == "official")
		{
			www = new WWW("http://game-support.example/count.php?official=1");
		}
		else if (type == "twitter")
		{
			www = new WWW("http://game-support.example/count.php?twitter=1");
		}
		else if (type == "movie")
		{
			www = new WWW("http://game-support.example/count.php?movie=1");
		}
		else
		{
			www = new WWW("http://game-support.example/count.php?review=1");
		}
		yield return www;
		www.Dispose();
	}

	public void PressSupport()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		Application.OpenURL("http://game-support.example/support.html");
	}

	public void PressTelephone()
	{
		if (tutorial > 0)
		{
			return;
		}

		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		setScrollView(5);
		objBlack.SetActive(true);
		objPanelGift.SetActive(true);
		// The collect button appears only when at least one gift is pending, which PressGiftGet
		// relies on to find it by name.
		if (Singleton<SystemCtrl>.instance.GetGiftCount() >= 1)
		{
			objButtonGiftGet.SetActive(true);
		}
		else
		{
			objButtonGiftGet.SetActive(false);
		}
		setMenuImage(1);
	}

	public bool GetEnableResponseVisitor()
	{
		return enableResponseVisitor;
	}
}
