/*
 * Initializes Unity Ads at Start. When PressUnityAds is invoked and an ad is ready, it shows the
 * rewardedVideoZone placement with the game paused, then logs whether the ad finished, was skipped
 * or failed.
 */
using UnityEngine;
using UnityEngine.Advertisements;


public class UnityAdsScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Advertisement.Initialize ("YOUR_GAME_ID");
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void PressUnityAds() {
		// When no ad is ready, the press does nothing and logs nothing.
		if (Advertisement.isReady())
		{
			var options = new ShowOptions { 
				pause = true,
				
				resultCallback = result => {
					switch (result) {
					case ShowResult.Finished:
						Debug.Log ("The ad was successfully shown.");
						break;
					case ShowResult.Skipped:
						Debug.Log ("The ad was skipped before reaching the end.");
						break;
					case ShowResult.Failed:
						Debug.LogError ("The ad failed to be shown.");
						break;
					}
				}
			};
			Advertisement.Show("rewardedVideoZone", options);
		}
	}
}
