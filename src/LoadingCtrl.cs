/*
 * Builds a "now loading" overlay from PrefabNowLoading under the object named UI Root and animates
 * it while it is active. Start creates, parents and hides the overlay and raises the root
 * UIPanel's depth. Other scripts show or hide it with SetNowLoading, and Update cycles a
 * four-frame runner sprite and a three-frame text sprite on separate counters.
 */
using UnityEngine;

public class LoadingCtrl : MonoBehaviour {
	private const int FRAME_UNIT = 8;
	private int frame;
	private int frameString;

	public GameObject PrefabNowLoading;
	private GameObject objNowLoading;
	private UISprite uiSpriteNowLoading;
	private UISprite uiSpriteNowLoadingString;

	/// <summary>
	/// Must only be called after Start has run, because objNowLoading is null until then.
	/// </summary>
	public void SetNowLoading(bool value) {
		objNowLoading.SetActive (value);
	}

	// Use this for initialization
	void Start () {
		Debug.Log ("LoadingCtrl Start");

		objNowLoading = null;
		uiSpriteNowLoading = null;

		GameObject objRoot = null;

		// FindObjectsOfTypeAll also returns inactive objects; if several are named UI Root, the
		// last one found is used.
		GameObject[] objs = Resources.FindObjectsOfTypeAll<GameObject>();
		foreach(GameObject obj in objs) {
			if (obj.name == "UI Root") {
				objRoot = obj;
			}
		}
		
		objNowLoading = Instantiate(PrefabNowLoading) as GameObject;

		uiSpriteNowLoading = objNowLoading.GetComponent<UISprite>();
		// The high depth makes the overlay draw above other sprites on the same panel.
		uiSpriteNowLoading.depth = 300000;

		GameObject objNowLoadingString = objNowLoading.transform.FindChild("NowLoading_String").gameObject;
		uiSpriteNowLoadingString = objNowLoadingString.GetComponent<UISprite>();

		objNowLoading.transform.parent = objRoot.transform;	
		objNowLoading.transform.localScale = new Vector3 (2, 2);
		objNowLoading.transform.localPosition = new Vector3 (0, 0);

		objNowLoading.SetActive (false);		
			
		frame = 0;
		frameString = 0;
		Debug.Log ("LoadingCtrl Start End");

		UIPanel panel = objRoot.GetComponent<UIPanel>();
		panel.depth = 20000;

	}
	
	// Update is called once per frame
	void Update () {
		if (objNowLoading.activeInHierarchy) {
			if(frame == 0) {
				uiSpriteNowLoading.spriteName = "aria_run_small_00013";
			}
			// frame runs from 0 to 31 and the sprite changes at 0, 8, 16 and 24, so each pose
			// lasts 8 Update calls.
			if(frame == FRAME_UNIT) {
				uiSpriteNowLoading.spriteName = "aria_run_small_00014";
			}
			if(frame == FRAME_UNIT*2) {
				uiSpriteNowLoading.spriteName = "aria_run_small_00015";
			}
			if(frame == FRAME_UNIT*3) {
				uiSpriteNowLoading.spriteName = "aria_run_small_00016";
			}
			frame++;
			if (frame >= FRAME_UNIT*4) {
				frame = 0;
			}

			// String
			if(frameString == 0) {
				uiSpriteNowLoadingString.spriteName = "nowloading_1";
			}
			// The int is compared with the float 12.0, so the text changes at counts 0, 12 and 24
			// and resets at 36, giving 12 updates per step.
			if(frameString == FRAME_UNIT*1.5f) {
				uiSpriteNowLoadingString.spriteName = "nowloading_2";
			}
			if(frameString == FRAME_UNIT*3) {
				uiSpriteNowLoadingString.spriteName = "nowloading_3";
			}
			frameString++;
			if (frameString >= FRAME_UNIT*4.5f) {
				frameString = 0;
			}
		}
	}
}
