/*
 * Sets up one full-screen ad spot through IMobileSdkAdsUnityPlugin at Start and keeps HomeCtrl's
 * interstitial flag in step with the spot's events. The imobileSdkAds... methods set the flag on
 * when the spot is ready, and off after a click, a close or a failure; the show event is only
 * logged. InterstitialShow asks the plugin to display the spot.
 */
using UnityEngine;
using System;

public class IMobileCtrl : MonoBehaviour {
	private HomeCtrl homeCtrl = null;

	void Start () {
		Debug.Log("Start");
		IMobileSdkAdsUnityPlugin.registerFullScreen(
			"YOUR_PUBLISHER_ID",		//publisherId
			"YOUR_MEDIA_ID",		//mediaID
			"YOUR_SPOT_ID"		//spotID
		);
		// The plugin is given this GameObject's name, not a reference, so renaming the object
		// changes what it registers.
		IMobileSdkAdsUnityPlugin.addObserver(this.gameObject.name);
		IMobileSdkAdsUnityPlugin.start("YOUR_SPOT_ID");

		// Looked up only once; homeCtrl stays null when no object named HomeCtrl exists at Start.
		GameObject home = GameObject.Find ("HomeCtrl");
		if (home != null) {
			homeCtrl = home.GetComponent<HomeCtrl>();
		}
	}

	public void	InterstitialShow() {
		Debug.Log("InterstitialShow");
		IMobileSdkAdsUnityPlugin.show("YOUR_SPOT_ID");
	}

	private void imobileSdkAdsSpotDidReady(String value) {
		Debug.Log("imobileSdkAdsSpotDidReady:" + value);
		homeCtrl.SetEnableInterstatial(true);
	}

	private void imobileSdkAdsSpotDidShow(String value) {
		Debug.Log("imobileSdkAdsSpotDidShow:" + value);
	}

	private void imobileSdkAdsSpotDidClick(String value) {
		Debug.Log("imobileSdkAdsSpotDidClick:" + value);
		homeCtrl.SetEnableInterstatial(false);
	}

	private void imobileSdkAdsSpotDidClose(String value) {
		Debug.Log("imobileSdkAdsSpotDidClose:" + value);
		homeCtrl.SetEnableInterstatial(false);
	}

	private void imobileSdkAdsSpotDidFail(String spotIdAndFailReason) {
		Debug.Log("imobileSdkAdsSpotDidFail:" + spotIdAndFailReason);
		homeCtrl.SetEnableInterstatial(false);
	}
}
