/*
 * Turns each left-click or tap into an action on HomeCtrl. A tap first closes an open still image
 * and passes true to adDraw, unless SetWaitStillDraw has started a one-second guard. While a
 * still, the tutorial or the manual is showing, the tap does nothing else. Otherwise effects are
 * cleared and the 2D collider under the cursor is matched by GameObject name. The cat and the TV
 * are checked first. After that, visitor, cleaning, menu and blackout states can stop the tap
 * before it reaches dust, telephone, customers and other props.
 */
using UnityEngine;

public class HomeClick : MonoBehaviour {

	private HomeCtrl	homeCtrl;		// ホームコントロールスクリプト
	private float		waitStillDraw;	// StillDraw直後に押してしまった場合の抑止

	// Use this for initialization
	void Start () {
		GameObject	tmp = GameObject.Find("HomeCtrl");
		// The scene must contain an object named HomeCtrl, because the result is used here without
		// a null check.
		homeCtrl = tmp.GetComponent<HomeCtrl>();
	}

	/// <summary>
	/// Called after a still is drawn, so taps in the next second cannot close it.
	/// </summary>
	public void SetWaitStillDraw()
	{
		waitStillDraw = 1.0f;
	}

	// Update is called once per frame
	void Update () {
		if(waitStillDraw > 0.0f){
			waitStillDraw -= Time.deltaTime;
		}

		//タッチ感知
		if(Input.GetMouseButtonDown(0))
		{
			// A tap during the wait neither closes the still nor reaches the checks below.
			if(homeCtrl.GetDrawStillID() >= 0 && waitStillDraw <= 0.0f)
			{
				homeCtrl.SetDrawStillID(-1);
				Singleton<SystemCtrl>.instance.adDraw(true);
				return;
			}
			else if(homeCtrl.GetDrawStillID() >= 0 || homeCtrl.GetTutorial() >= 1)
			{
				return;
			}
			else if(homeCtrl.GetManualEnable())
			{	// 説明画面中クリーニング不可
				return;
			}

			// エフェクト消去
			homeCtrl.CleanCheck();
			
			Vector3 mousePosition = Input.mousePosition;
			
			Vector3 wp = Camera.main.ScreenToWorldPoint(mousePosition);
			// OverlapPoint takes a Vector2, so the z from the conversion is dropped, and coll is
			// null when no 2D collider covers the point.
			Collider2D coll = Physics2D.OverlapPoint(wp);
			//カーソルの位置にあるものを取得

			// 猫判定
			if (coll && !homeCtrl.GetBlackCat())
			{
				// クリックしたゲームオブジェクトを取得
				GameObject clickedGameObject = coll.transform.gameObject;

				// 猫クリック
				if (clickedGameObject.name == "Judge_Cat")
				{
					homeCtrl.TapCat();
					return;						// ほかイベント手前で終了
				}
				else if (clickedGameObject.name == "Judge_TV")
				{
					homeCtrl.PressTV();
					return;						// ほかイベント手前で終了

				}
			}
			// 動画訪問判定
			if(homeCtrl.GetEnableResponseVisitor()){
				return;
			}
			// クリーニングエフェクト確認
			if(homeCtrl.GetTimeClean() > 0){
				return;
			}
			// メニュー確認
			if(homeCtrl.GetMenuEnable()){
				return;
			}

			if(homeCtrl.GetBlackEnable()){
				return;
			}
			// クリックしたゲームオブジェクトを取得
			if (coll)
			{
				// クリックしたゲームオブジェクトを取得
				GameObject clickedGameObject = coll.transform.gameObject;
				
				// Any of the three dust objects starts the same cleaning.
				if (clickedGameObject.name == "Dust1" || clickedGameObject.name == "Dust2" || clickedGameObject.name == "Dust3")
				{
					homeCtrl.Cleaning();
				}
				else if(clickedGameObject.name == "Judge_Telephone")
				{
					homeCtrl.PressTelephone();
				}
				else if(clickedGameObject.name == "Judge_Customer1")
				{
					homeCtrl.PressCustomer1();
				}
				else if(clickedGameObject.name == "Judge_Customer2")
				{
					homeCtrl.PressCustomer2();
				}
				else if(clickedGameObject.name == "Judge_Lure")
				{
					homeCtrl.PressLure();
				}
				else if(clickedGameObject.name == "Judge_Obje")
				{
					homeCtrl.PressObje();
				}
				else if(clickedGameObject.name == "Judge_Floor")
				{
					homeCtrl.PressFloor();
				}
				else if(clickedGameObject.name == "Judge_Table")
				{
					homeCtrl.PressTable();
				}
				else if(clickedGameObject.name == "Judge_Wall")
				{
					homeCtrl.PressWall();
				}
				else if(clickedGameObject.name == "Judge_Counter")
				{
					homeCtrl.PressCounter();
				}
				else if(clickedGameObject.name == "Judge_Stand")
				{
					Debug.Log("PressStand");
				}
				else if(clickedGameObject.name == "RawImageTwitter")
				{
					Debug.Log("RawImageTwitter!");
                }
			}
		}
	}

	public void PressCheat()
	{
	}

	public void PressCheat2()
	{
	}
}
