/*
 * Polls every 0.2 s in Update until Communicate reports a non-empty banner URL, then downloads
 * that image and puts it on this object's UITexture. finishSetImage is set after a download
 * attempt completes, whether it succeeded or failed, and that stops the polling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ImageDownLoader : MonoBehaviour
	{
	/// <summary>
	/// Starts at 0, so the first Update already drops it below zero and checks the URL on the first
	/// frame.
	/// </summary>
	float wait;

	bool	finishSetImage;

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
		if (!finishSetImage) {
			wait -= Time.deltaTime;
			if (wait < 0) {
				if( Singleton<Communicate>.instance.GetBannerURL() != string.Empty ) {
					StartCoroutine("GetImage");
				}
				wait = 0.2f;
			}
		}
	}

	IEnumerator GetImage () {
		// When offline this returns without setting finishSetImage, so Update keeps polling and
		// tries again later.
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			yield break;
		}
		string url = Singleton<Communicate>.instance.GetBannerURL();
		Debug.Log("GetImage:" + url);
		WWW www = new WWW(url);

		yield return www;

		if ( !string.IsNullOrEmpty(www.error) ) {
			Debug.Log(www.error);
		}
		else {
			UITexture uiTexture = GetComponent<UITexture>();
			uiTexture.mainTexture = www.textureNonReadable;
		}
		www.Dispose();
		finishSetImage = true;
	}
}
