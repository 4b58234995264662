/*
 * Handles taps in the room scene and the timed sequences they start. Tapping a visitor runs a
 * coroutine that fades the stand sprite in, alternates two speech balloons, fades both sprites
 * out, then grants either a still or points. Tapping furniture shows a comment for the current
 * stand, and the TV opens a dialog that leads to a one-time grant, a rewarded video ad or a movie.
 * Stills are drawn full-screen through OnGUI, downloaded first when not cached. Shared flags such
 * as enableResponseVisitor and tutorial block other taps while a sequence runs, and coroutines
 * wait on fixed delays or polled flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using System.IO;
using System;

public partial class HomeCtrl : MonoBehaviour {

	/// <summary>
	/// Runs as a coroutine started only by PressCustomer1, which sets enableResponseVisitor first
	/// so a second tap cannot start another run. The flag is cleared near the end, before the
	/// reward branch. Every exit after that point calls SetPressVisitor(1).
	/// </summary>
	IEnumerator responseVisitor(){
		// The stand value picks both the Live2D motion index and the opening line, and later
		// indexes VisitorResponseStand.
		int nStand = SystemCtrl.instance.GetStand ();
		if(nStand == 1){
			LAppLive2DManager.Instance.SetMotion ("Live2D_Canvas_Stand", "tap_body", 3, 2);
			SetTalkMsg ("あ お客様かな？");
		}else{
			LAppLive2DManager.Instance.SetMotion ("Live2D_Canvas_Stand", "tap_body", 5, 2);
			SetTalkMsg ("っと 誰か来たみたいですね");
		}
		yield return new WaitForSeconds (2.0f);
		SetTalkMsg (string.Empty);
		objTalk.SetActive (false);
		// disableStand stays true for the whole exchange and is cleared only after the stand
		// sprite has faded out again.
		disableStand = true;
		yield return new WaitForSeconds (1.0f);
		spriteRendererStand.sprite = VisitorResponseStand [SystemCtrl.instance.GetStand()];
		spriteRendererStand.color = new Color (1f, 1f, 1f, 0f);
		float alpha = 0;
		// Ten steps of 0.1 alpha, 0.04 s apart, fade the stand sprite from 0 to about 1 in roughly
		// 0.4 s.
		for (var i = 0; i < 10; i++) {
			alpha += 0.1f;
			spriteRendererStand.color = new Color (1f, 1f, 1f, alpha);
			yield return new WaitForSeconds (0.04f);
		}
		GameObject objSpriteBaloonStand = GameObject.Find ("SpriteBaloonStand");
		GameObject objSpriteBaloonCustomer = GameObject.Find ("SpriteBaloonCustomer");
		// A negative x scale mirrors the stand balloon horizontally.
		objSpriteBaloonStand.transform.localScale = new Vector3 (-1, 1, 1);
		UISprite uiSpriteBaloonStand = objSpriteBaloonStand.GetComponent <UISprite> ();
		UISprite uiSpriteBaloonCustomer = objSpriteBaloonCustomer.GetComponent <UISprite> ();
		uiSpriteBaloonStand.alpha = 1;
		uiSpriteBaloonCustomer.alpha = 0;
		int baloon = 0;
		// baloon toggles 0,1,0,1,0, so over five 0.2 s steps the sprite name goes f1, f2, f1, f2,
		// f1, about one second of animation. The blocks below repeat this, switching alpha to show
		// only the speaking side's balloon.
		for (var i = 0; i < 5; i++) {
			uiSpriteBaloonStand.spriteName = "f" + (baloon + 1);
			baloon += 1;
			if (baloon > 1) {
				baloon = 0;
			}
			yield return new WaitForSeconds (0.2f);
		}
		uiSpriteBaloonStand.alpha = 0;
		uiSpriteBaloonCustomer.alpha = 1;
		baloon = 0;
		for (var i = 0; i < 5; i++) {
			uiSpriteBaloonCustomer.spriteName = "f" + (baloon + 1);
			baloon += 1;
			if (baloon > 1) {
				baloon = 0;
			}
			yield return new WaitForSeconds (0.2f);
		}
		uiSpriteBaloonStand.alpha = 1;
		uiSpriteBaloonCustomer.alpha = 0;
		baloon = 0;
		for (var i = 0; i < 5; i++) {
			uiSpriteBaloonStand.spriteName = "f" + (baloon + 1);
			baloon += 1;
			if (baloon > 1) {
				baloon = 0;
			}
			yield return new WaitForSeconds (0.2f);
		}
		uiSpriteBaloonStand.alpha = 0;
		uiSpriteBaloonCustomer.alpha = 1;
		baloon = 0;
		for (var i = 0; i < 5; i++) {
			uiSpriteBaloonCustomer.spriteName = "f" + (baloon + 1);
			baloon += 1;
			if (baloon > 1) {
				baloon = 0;
			}
			yield return new WaitForSeconds (0.2f);
		}
		uiSpriteBaloonStand.alpha = 1;
		uiSpriteBaloonCustomer.alpha = 0;
		baloon = 0;
		for (var i = 0; i < 5; i++) {
			uiSpriteBaloonStand.spriteName = "f" + (baloon + 1);
			baloon += 1;
			if (baloon > 1) {
				baloon = 0;
			}
			yield return new WaitForSeconds (0.2f);
		}
		uiSpriteBaloonStand.alpha = 0;
		uiSpriteBaloonCustomer.alpha = 0;
		yield return new WaitForSeconds (1.0f);
		visitorAlpha = 1.0f;
		// Same 0.4 s fade as above in reverse, on the visitor sprite; visitorAlpha is a field
		// rather than a local, so the value left here is shared with the rest of the class.
		for (var i = 0; i < 10; i++) {//kieru
			visitorAlpha -= 0.1f;
			spriteRendererVisitor.color = new Color (1f, 1f, 1f, visitorAlpha);
			yield return new WaitForSeconds (0.04f);
		}
		uiSpriteBaloonStand.alpha = 1;
		uiSpriteBaloonCustomer.alpha = 0;
		baloon = 0;
		for (var i = 0; i < 5; i++) {
			uiSpriteBaloonStand.spriteName = "f" + (baloon + 1);
			baloon += 1;
			if (baloon > 1) {
				baloon = 0;
			}
			yield return new WaitForSeconds (0.2f);
		}
		uiSpriteBaloonStand.alpha = 0;
		uiSpriteBaloonCustomer.alpha = 0;
		yield return new WaitForSeconds (1.0f);
		alpha = 1.0f;
		for (var i = 0; i < 10; i++) {//kieru
			alpha -= 0.1f;
			spriteRendererStand.color = new Color (1f, 1f, 1f, alpha);
			yield return new WaitForSeconds (0.04f);
		}
		yield return new WaitForSeconds (1.0f);
		disableStand = false;
		yield return new WaitForSeconds (1.0f);
		enableResponseVisitor = false;
		// A positive result from checkVisitorCondition is taken as the still id to grant, and a
		// still replaces the point reward entirely for this visit.
		if (checkVisitorCondition () > 0) {
			Singleton<SoundPlayerSE>.instance.playSound("cl03_se05");
			SystemCtrl.instance.SetHaveStill(checkVisitorCondition ());
			DialogOkOpen ("アルバムに写真が追加されました。");
			Singleton<SystemCtrl>.instance.SetPressVisitor (1);
			yield break;
		}
		// The visitor index is used below to index visitor, so values outside 0 to 25 skip the
		// reward but still record the press.
		if(SystemCtrl.instance.GetVisiter()<0 || SystemCtrl.instance.GetVisiter()>=26){
			Singleton<SystemCtrl>.instance.SetPressVisitor (1);
			yield break;
		}
		string msg="";
		float fPoint=50;
		// The two branches compute the same reward and differ only in the shown name: the first
		// builds a fallback from a fixed prefix plus the visitor index when the name is "-".
		if (visitItem [visitor [SystemCtrl.instance.GetVisiter ()].visitorItem].name == "-") {
			string name = visitor [SystemCtrl.instance.GetVisiter ()].name;
			if (name == "-") {
				name = "観光客" + SystemCtrl.instance.GetVisiter ();
			}
			// Points are the visitor's base pt scaled by getGiftCountFactor, and the cast
			// truncates: pt 100 with a factor of 1.25 gives 125, while 99.9 becomes 99.
			fPoint = visitor [SystemCtrl.instance.GetVisiter ()].pt*getGiftCountFactor(SystemCtrl.instance.GetVisiter());
			msg = name + "から\n";
			msg += (int)fPoint + "ptをもらいました。";
			DialogOkOpen (msg);
			Singleton<SoundPlayerSE>.instance.playSound("cl03_se04");
			Singleton<SystemCtrl>.instance.AddPt ((int)fPoint);
			Singleton<SystemCtrl>.instance.SetPressVisitor (1);
			yield break;
		} else {
			fPoint = visitor [SystemCtrl.instance.GetVisiter ()].pt*getGiftCountFactor(SystemCtrl.instance.GetVisiter());
			msg = visitor [SystemCtrl.instance.GetVisiter ()].name + "から\n";
			msg += (int)fPoint + "ptをもらいました。";
			DialogOkOpen (msg);
			Singleton<SoundPlayerSE>.instance.playSound("cl03_se04");
			Singleton<SystemCtrl>.instance.AddPt ((int)fPoint);
			Singleton<SystemCtrl>.instance.SetPressVisitor (1);
		}
	}

	/// <summary>
	/// The tap sound plays even when a guard below ignores the tap.
	/// </summary>
	public void PressCustomer1(){
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		if (enableResponseVisitor) {
			return;
		}
		// Unlike responseVisitor's own check, index 0 is rejected here too, so it can never start
		// the sequence.
		if (SystemCtrl.instance.GetVisiter () <= 0 || SystemCtrl.instance.GetVisiter () >= 26) {
			return;
		}
		if (visitor [SystemCtrl.instance.GetVisiter ()].name == "-") {
			return;
		}
		GameObject objCustomer = GameObject.Find ("Customer1");
		if (objCustomer == null) {
			return;
		}
		if (!objCustomer.activeInHierarchy) {
			return;
		}
		SpriteRenderer spriteRenderer = objCustomer.GetComponent <SpriteRenderer>();
		// The visitor must be almost fully faded in (alpha at least 0.9), so taps during a fade
		// are ignored.
		if (spriteRenderer.color.a < 0.9f) {
			return;
		}
		// Set before StartCoroutine so the guard above blocks re-entry immediately.
		enableResponseVisitor = true;
		StartCoroutine (responseVisitor ());
	}
	public void PressCustomer2(){
		Debug.Log ("PressCustomer2");
	}
	public void PressObje(){
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		// Each furniture handler reads the item placed in one slot (here slot 4). When that slot
		// holds one specific item, Random.Range(0, 2) returns 0 or 1, so half the taps show a
		// fixed line instead of the item's comment.
		if(SystemCtrl.instance.GetPutItem(4) == 20){
			int b = UnityEngine.Random.Range(0, 2);
			if(b==0){
				SetTalkMsg ("模様替えしてみようかな");
				return;
			}
		}
		// comment is indexed by the stand value, so each furniture entry needs one comment per
		// stand.
		SetTalkMsg (furniture [SystemCtrl.instance.GetPutItem(4)].comment[SystemCtrl.instance.GetStand()]);
	}
	public void PressFloor(){
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		if(SystemCtrl.instance.GetPutItem(2) == 10){
			int b = UnityEngine.Random.Range(0, 2);
			if(b==0){
				SetTalkMsg ("模様替えしてみようかな");
				return;
			}
		}
		SetTalkMsg (furniture [SystemCtrl.instance.GetPutItem(2)].comment[SystemCtrl.instance.GetStand()]);
	}
	public void PressTable(){
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		if(SystemCtrl.instance.GetPutItem(0) == 0){
			int b = UnityEngine.Random.Range(0, 2);
			if(b==0){
				SetTalkMsg ("模様替えしてみようかな");
				return;
			}
		}
		SetTalkMsg (furniture [SystemCtrl.instance.GetPutItem(0)].comment[SystemCtrl.instance.GetStand()]);
	}
	public void PressWall(){
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		if(SystemCtrl.instance.GetPutItem(1) == 40){
			int b = UnityEngine.Random.Range(0, 2);
			if(b==0){
				SetTalkMsg ("模様替えしてみようかな");
				return;
			}
		}
		SetTalkMsg (furniture [SystemCtrl.instance.GetPutItem(1)].comment[SystemCtrl.instance.GetStand()]);
	}
	public void PressCounter(){
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		if(SystemCtrl.instance.GetPutItem(3) == 30){
			// The counter uses Range(0, 3), so only one tap in three shows the fixed line here.
			int b = UnityEngine.Random.Range(0, 3);
			if(b==0){
				SetTalkMsg ("模様替えしてみようかな");
				return;
			}
		}
		SetTalkMsg (furniture [SystemCtrl.instance.GetPutItem(3)].comment[SystemCtrl.instance.GetStand()]);
	}

	public void PressTV(){	
		// TV taps are ignored while a visitor response runs, while timeClean is above zero, or
		// during the tutorial.
		if (enableResponseVisitor || timeClean > 0.0f) {
			return;
		}
		if (tutorial > 0) {
			return;
		}
		// A tap while the dialog is already open acts as a close, making the TV a toggle.
		if (objPanelDialogTV.activeInHierarchy) {
			PressTVClose ();
			return;
		}
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		Singleton<SystemCtrl>.instance.SetTvTapCount ();
		// The counter is incremented before it is read, so the first tap only shows the
		// instruction dialog and sets tvFirstMsg; the dialog opens from the second tap on.
		if (Singleton<SystemCtrl>.instance.GetTvTapCount () <= 1) {//1 kai ha first msg
			DialogOkOpen ("トレーラーを見た後は×ボタンで戻れます\n（※CMによっては×ボタンが見えづらい場合があります）");
			tvFirstMsg = true;
			return;
		}
		objTVHologram.SetActive (true);
		// flagCM picks the ad layout, with present window and CM image, or the plain TV layout.
		if (!flagCM) {
			objMsgHead_DialogTV.GetComponent <UILabel> ().text = "テレビがはじまりそうです。";
			objPresentWindow.SetActive (false);
			objImageCM.SetActive (false);
			objImageTV.SetActive (true);
		} else {
			objMsgHead_DialogTV.GetComponent <UILabel> ().text = "CMがはじまりそうです。";
			objPresentWindow.SetActive (true);
			objImageCM.SetActive (true);
			objImageTV.SetActive (false);
		}
		objMsgHead_DialogTV.SetActive (true);
		objMsgFooter.SetActive (true);
		objMsgFooterReview.SetActive (false);
		objMsgRequestReview.SetActive (false);
		objMsgFooterResist.SetActive (false);
		objMsgRequestResist.SetActive (false);
		objPresentIcon.GetComponent <UISprite> ().spriteName = "visititem08";
		objBlackBeforeCat.SetActive (true);
		objPanelDialogTV.SetActive (true);
	}
	public void PressTVClose(){
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se02");
		objTVHologram.SetActive (false);
		objBlackBeforeCat.SetActive (false);
		objPanelDialogTV.SetActive (false);
	}
	public void PressTVYes(){
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se01");
		// Sound skip brackets the close call so its close sound does not play over the confirm
		// sound just started.
		Singleton<SoundPlayerSE>.instance.SetSoundSkip (true);
		PressTVClose ();
		Singleton<SoundPlayerSE>.instance.SetSoundSkip (false);
		Debug.Log ("firstRequest:"+firstRequest);
		// firstRequest is moved to firstGet and zeroed, and the grant is saved as gone, so each of
		// these grants happens only once.
		if (firstRequest == 1) {
			Debug.Log ("review");
			Singleton<SoundPlayerSE>.instance.SetSoundSkip (true);
			PressReview ();
			Singleton<SoundPlayerSE>.instance.SetSoundSkip (false);
			firstGet = firstRequest;
			firstRequest = 0;
			objTvCm.SetActive (false);
			SystemCtrl.instance.AddPt (20000);
			SystemCtrl.instance.SetGoneReview ();
			string msg = "おつかいポイントを20000pt入手しました";
			DialogOkOpen (msg);
			return;
		}
		if (firstRequest == 2) {
			Debug.Log ("resist");
			// The grant is applied without waiting for any result from the opened page.
			Application.OpenURL ("http://www.preregister.example/pre_regist/");

			firstGet = firstRequest;
			firstRequest = 0;
			objTvCm.SetActive (false);
			SystemCtrl.instance.SetHaveFurniture (7);
			SystemCtrl.instance.SetGoneResist ();
			sortFurniture (false);
			string msg = "秋のきのこセットを入手しました";
			DialogOkOpen (msg);
			return;
		}
		if (flagCM) {
			// When no ad is ready nothing happens and no message is shown.
			if (Advertisement.isReady ()) {
				string myPlacementId = "rewardedVideoZone";
				ShowOptions options = new ShowOptions();
				// pause asks the ad library to pause the game while the ad is shown.
				options.pause = true;
				options.resultCallback = result =>{
					switch (result) {
					// Only a finished view records the watch time, clears flagCM and grants one of
					// visit item 8; skipped or failed views leave flagCM set so the ad can be
					// offered again.
					case ShowResult.Finished:
						Debug.Log ("The ad was successfully shown.");
						SystemCtrl.instance.SetWatchCMTime (DateTime.Now);
						flagCM = false;
						objTvCm.SetActive (false);
						Singleton<SystemCtrl>.instance.AddHaveVisitItem(8,1);
						string msg = visitItem[8].name+"を１個入手しました。";
						DialogOkOpen (msg);
						break;
					case ShowResult.Skipped:
						Debug.Log ("The ad was skipped before reaching the end.");
						break;
					case ShowResult.Failed:
						Debug.LogError ("The ad failed to be shown.");
						break;
					}	
				};
				Advertisement.Show (myPlacementId, options);
			}
		} else {
			PlayMovie();
		}
	}
	/// <summary>
	/// Ads are hidden while the movie starts and shown again by DelayAdEnable five seconds later,
	/// independent of how long the movie runs.
	/// </summary>
	private void PlayMovie(){
		Singleton<SystemCtrl>.instance.adDraw (false);
		SetTalkMsg (string.Empty);
		objTalk.SetActive (false);
		Singleton<SoundPlayerVoiceStand>.instance.stopSound ();
		Singleton<SystemCtrl>.instance.PlayMovie ();
		StartCoroutine ("DelayAdEnable");
		StartCoroutine( SetTapCount("movie"));
	}
	private IEnumerator DelayAdEnable() {
		yield return new WaitForSeconds (5.0f);
		Singleton<SystemCtrl>.instance.adDraw (true);
	}

	/// <summary>
	/// setMenuImage(0) is called before the panels are hidden.
	/// </summary>
	public void PressGiftClose(){
		setMenuImage (0);
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se02");
		objBlack.SetActive (false);
		objPanelGift.SetActive (false);
	}

	/// <summary>
	/// Draws the still scaled to screen height at a 1920:1080 aspect ratio and centered
	/// horizontally. With a 2400x1080 screen the width is 1080*1920/1080 = 1920, drawn 1921 wide
	/// (one extra pixel), at x = (2400-1920)/2 = 240. The math is integer, and on screens narrower
	/// than 16:9 x goes negative and the sides are cropped.
	/// </summary>
	private void OnGUI(){
		if (still != null && drawStillID>=0) {//this fun auto call=OnGUI
			GUI.DrawTexture (new Rect ((Screen.width - Screen.height * 1920 / 1080) / 2, 0, Screen.height * 1920 / 1080 + 1, Screen.height), still);
		}
	}
	public void SetStill(int id){
		// Stills the player does not own are ignored before anything is loaded.
		if (Singleton<SystemCtrl>.instance.GetHaveStill (id) <= 0) {
			return;
		}
		string path = "";
		string file="";
		if (id == -1) {
			drawStillID = id;
			return;
		}
		// The id is zero-padded to three digits: 7 gives "/still_007.png", 42 gives
		// "/still_042.png" and 123 gives "/still_123.png".
		if (id < 10) {
			file = "/still_00" + id + ".png";
		} else if (id < 100) {
			file = "/still_0" + id + ".png";
		} else {
			file = "/still_" + id + ".png";
		}
		path = Application.persistentDataPath + file;
		string url = "http://203.0.113.1/cdn" + file;
		GameObject objLoadingCtrl = GameObject.Find ("LoadingCtrl");
		LoadingCtrl loadingCtrl = objLoadingCtrl.GetComponent<LoadingCtrl> ();
		// The PlayerPrefs entry keyed by the download URL decides whether the file is treated as
		// already in persistentDataPath; otherwise it is fetched first with the loading indicator
		// on.
		if (PlayerPrefs.GetInt (url) <= 0) {
			Singleton<Communicate>.instance.GetContentsFinish = false;
			loadingCtrl.SetNowLoading (true);
			StartCoroutine (GetContents(url,path,id));
		} else {
			drawStill (path,id);
		}
	}
	/// <summary>
	/// Waits for the Communicate download coroutine to finish, then reads the same local path, so
	/// the image must have been written there by then.
	/// </summary>
	private IEnumerator GetContents(string url,string path,int stillID){
		Coroutine coroutine = StartCoroutine (Singleton<Communicate>.instance.GetContents (url));
		yield return coroutine;
		drawStill (path,stillID);
	}
	private void drawStill(string path,int stillID){
		// ReadAllBytes throws if the file is absent, before any display state changes.
		byte[] file = System.IO.File.ReadAllBytes (path);
		Singleton<SystemCtrl>.instance.adDraw (false);
		// LoadImage replaces the contents of the still texture, which must already exist.
		still.LoadImage (file);
		// Setting drawStillID to a non-negative id is what makes OnGUI start drawing the still.
		drawStillID = stillID;
		objBlackBefore.SetActive (true);
		// The still is recorded as viewed only when GetViewStill returns zero or more.
		if (Singleton<SystemCtrl>.instance.GetViewStill (stillID) >= 0) {
			Singleton<SystemCtrl>.instance.SetViewStill (stillID);
		}
	}
	private void setBanner(){
	}

	public int GetTutorial(){
		return tutorial;
	}

	/// <summary>
	/// tutorial is set to 1 for the whole script, which makes PressTV ignore taps, and is reset to
	/// 0 only at the very end. Each line waits for its AutoTalk or AutoDialogBasic coroutine before
	/// the next starts.
	/// </summary>
	public IEnumerator Tutorial(){
		tutorial = 1;
		Singleton<SystemCtrl>.instance.SetTutorial ();
		yield return new WaitForSeconds (1.0f);
		LAppLive2DManager.Instance.SetMotion ( "Live2D_Canvas_Stand", "tap_body", 4 ,2);
		// The second AutoTalk argument picks the speaker balloon: 0 main, 1 left, 2 cat.
		Coroutine coroutineTalk = StartCoroutine (AutoTalk("なんかお店の中寂しくなったね～",0));
		yield return coroutineTalk;
		LAppLive2DManager.Instance.SetMotion ( "Live2D_Canvas_Stand_Ai", "tap_body", 0 ,2);
		LAppLive2DManager.Instance.SetExpression ("Live2D_Canvas_Stand_Ai", "ai_f002");
		coroutineTalk = StartCoroutine (AutoTalk ("ここの前のアクアアルタの後の大掃除\nはりきりすぎちゃいましたね……", 1));
		yield return coroutineTalk;
		LAppLive2DManager.Instance.SetExpression ("Live2D_Canvas_Stand_Ai", "ai_f001");
		LAppLive2DManager.Instance.SetMotion ( "Live2D_Canvas_Stand", "tap_body", 4 ,2);
		coroutineTalk = StartCoroutine (AutoTalk("時間あるときにお買い物行かないとだね",0));
		yield return coroutineTalk;
		coroutineTalk = StartCoroutine (AutoTalk ("ぷいぷいにゅっ！", 2));
		yield return coroutineTalk;
		LAppLive2DManager.Instance.SetMotion ( "Live2D_Canvas_Stand", "tap_body", 4 ,2);
		coroutineTalk = StartCoroutine (AutoTalk("えっ？ 買い物は任せろって……",0));
		yield return coroutineTalk;
		LAppLive2DManager.Instance.SetMotion ( "Live2D_Canvas_Stand", "tap_body", 4 ,2);
		coroutineTalk = StartCoroutine (AutoTalk("アリア社長が\nおつかいに行ってくれるんですか？",0));
		yield return coroutineTalk;
		coroutineTalk = StartCoroutine (AutoTalk ("ぷいにゅっ！", 2));
		yield return coroutineTalk;
		objTalkCat.SetActive(false);
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		DialogBasicOpen ("おつかいポイントがあれば\nアリア社長がお買い物に行ってくれます");
		Coroutine coroutineDialogBasic = StartCoroutine ("AutoDialogBasic");
		yield return coroutineDialogBasic;
		DialogBasicOpen ("おつかいポイントは\nお店に来るお客さんから\nもらうことができます。");
		coroutineDialogBasic= StartCoroutine ("AutoDialogBasic");
		yield return coroutineDialogBasic;
		DialogBasicOpen ("さっそくお買い物をお願いしてみましょう");
		coroutineDialogBasic = StartCoroutine ("AutoDialogBasic");
		yield return coroutineDialogBasic;
		DialogBasicClose ();
		SystemCtrl.instance.SetCatStamina (19);
		SystemCtrl.instance.SetCatEatTime ();
		PressShop ();
		// Polls every 0.1 s and continues only once the player owns furniture 21, bought through
		// the shop opened just above; there is no timeout.
		while (true) {
			if (SystemCtrl.instance.GetHaveFurniture(21)>=1) {
				break;
			}
			yield return new WaitForSeconds (0.1f);
		}
		yield return new WaitForSeconds (1.0f);
		LAppLive2DManager.Instance.SetMotion ("Live2D_Canvas_Stand_Ai", "tap_body", 0, 2);
		LAppLive2DManager.Instance.SetExpression ("Live2D_Canvas_Stand_Ai", "ai_f002");
		coroutineTalk = StartCoroutine (AutoTalk ("あの 灯里さん 鉢植えもいいんですけど 他にもっと必要なものがあるような……", 1));
		yield return coroutineTalk;
		LAppLive2DManager.Instance.SetMotion ("Live2D_Canvas_Stand", "tap_body", 4 ,2);
		LAppLive2DManager.Instance.SetExpression ("Live2D_Canvas_Stand", "AKARI_f002");
		coroutineTalk = StartCoroutine (AutoTalk("そ それもそうだね。\nなんでだろう。",0));
		yield return coroutineTalk;
		LAppLive2DManager.Instance.SetMotion ("Live2D_Canvas_Stand", "tap_body", 4 ,2);
		coroutineTalk = StartCoroutine (AutoTalk("なんか誘われるように\n選んじゃったけど……",0));
		yield return coroutineTalk;
		DialogBasicOpen ("こんな風にARIAカンパニーで働く\n彼女たちの選択に\nほんの少しだけ干渉して、");
		coroutineDialogBasic = StartCoroutine ("AutoDialogBasic");
		yield return coroutineDialogBasic;
		DialogBasicOpen ("家具を揃えたり、\nお客さん用のおもてなし品を\n設置したりしてみてください。");
		coroutineDialogBasic= StartCoroutine ("AutoDialogBasic");
		yield return coroutineDialogBasic;
		DialogBasicOpen ("特定のお客さんが\n何度も足を運んでくれれば、\n思い出の欠片を入手できるかもしれません");
		coroutineDialogBasic = StartCoroutine ("AutoDialogBasic");
		yield return coroutineDialogBasic;
		DialogBasicOpen ("くわしい遊びかたは\n右上のメニューボタンから\nいつでもご覧になれます");
		coroutineDialogBasic = StartCoroutine ("AutoDialogBasic");
		yield return coroutineDialogBasic;
		DialogBasicClose ();
		UISprite uiSpriteBlackCurtain = objBlackCurtain.GetComponent <UISprite> ();
		uiSpriteBlackCurtain.alpha = 0;
		objBlackCurtain.SetActive (true);
		// 100 steps of 0.01 alpha with 0.01 s waits fade the curtain in over at least one second.
		// The cat canvas is moved and the left character hidden while the screen is black, then
		// the curtain fades out the same way.
		for (var i = 0; i < 100; i++) {
			uiSpriteBlackCurtain.alpha += 0.01f;
			yield return new WaitForSeconds (0.01f);
		}
		LAppLive2DManager.Instance.SetExpression ("Live2D_Canvas_Stand", "AKARI_f001");
		objLive2DCanvasCat.transform.localPosition = new Vector3 (-8.57f, -2.3f, -1f);
		objLive2DCanvasCat.transform.localScale = new Vector3 (0.3f, 1.0f, 0.3f);
		objLive2DCanvasStandAi.SetActive (false);
		objTalk.SetActive (false);
		yield return new WaitForSeconds (1.0f);
		uiSpriteBlackCurtain.alpha = 1;
		for (var i = 0; i < 100; i++) {
			uiSpriteBlackCurtain.alpha -= 0.01f;
			yield return new WaitForSeconds (0.01f);
		}
		objBlackCurtain.SetActive (false);
		tutorial = 0;
	}

	/// <summary>
	/// Shows the message on the balloon chosen by point, then waits until that balloon's end flag
	/// is set or at most 40 x 0.1 s = 4 s, then waitTalkAfter more. A point outside 0 to 2 shows
	/// nothing and always waits the full 4 s.
	/// </summary>
	public IEnumerator AutoTalk(string msg, int point){
		switch (point) {
		case 0:
			SetTalkMsg (msg);
			break;
		case 1:
			SetTalkMsgLeft (msg);
			break;
		case 2:
			SetTalkMsgCat (msg);
			break;
		}
		for (int i = 0; i < 40; i++) {
			if (point == 0 && flugEndMsg) {
				break;
			}
			if (point == 1 && flugEndMsgLeft) {
				break;
			}
			if (point == 2 && flugEndMsgCat) {
				break;
			}
			yield return new WaitForSeconds (0.1f);
		}
		yield return new WaitForSeconds (waitTalkAfter);
	}

	/// <summary>
	/// Polls pressDialogBasic every 0.1 s with no timeout and does not clear it, so each wait ends
	/// at once if the flag is still true from an earlier press.
	/// </summary>
	public IEnumerator AutoDialogBasic(){
		while (true) {
			if (pressDialogBasic) {
				break;
			}
			yield return new WaitForSeconds (0.1f);
		}
	}

}
