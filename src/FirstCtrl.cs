/*
 * Starts the advertisement service, waits about a second, then loads the Title scene, or the NCMB
 * scene when SystemCtrl's init value is below one.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class FirstCtrl : MonoBehaviour {

	private float waitTime;		// 移動までのウェイト時間

	void Start () {
		Advertisement.Initialize("YOUR_GAME_ID", false);
		// Update subtracts each frame's time from this.
		waitTime = 1.0f;
	}
	
	// Update is called once per frame
	void Update () {
		waitTime -= Time.deltaTime;

		if(waitTime < 0.0f)
		{
			int value = Singleton<SystemCtrl>.instance.GetInitNcmb();
			if(value >= 1){
				Application.LoadLevel("Title");
			}
			else{
				Application.LoadLevel("NCMB");
			}
		}
	}
}
