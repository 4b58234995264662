/*
 * Looks up the HomeCtrl object at start and keeps its component, and each of three ad event
 * handlers logs its own name followed by the string it receives.
 */
using UnityEngine;

public class AdgenerationCtrl : MonoBehaviour {

	private HomeCtrl homeCtrl;		// 家のコントロールスクリプト
	
	void Start()
	{
		GameObject	tmp = GameObject.Find("HomeCtrl");
		// If no object named HomeCtrl exists, homeCtrl stays null.
		if(tmp != null){
			homeCtrl = tmp.GetComponent<HomeCtrl>();
		}
	}

	// Update is called once per frame
	void Update () {
	}

	private void ADGReceiveAd(string msg) {
		Debug.Log("ADGReceiveAd" + msg);
	}

	private void ADGFailedToReceiveAd(string msg) {
		Debug.Log("ADGFailedToReceiveAd" + msg);		
	}
	
	private void ADGInterstitialClose(string msg) {
		Debug.Log("ADGInterstitialClose" + msg);
	}

}
