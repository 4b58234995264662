/*
 * Handles the start button. It removes the Bg, White and Repair objects, shows the loading
 * overlay, then either starts a movie download through Communicate or goes straight to Home. While
 * a download is pending, Update waits for GetContentsFinish, then plays the movie and loads Home.
 */
using System;
using UnityEngine;

public class SceneMove : MonoBehaviour {
	private bool	checkMovie;

	// Use this for initialization
	void Start () {
		checkMovie = false;
	}

	// Update is called once per frame
	void Update () {
		if (checkMovie) {
			if( Singleton<Communicate>.instance.GetContentsFinish ) {
				Singleton<SystemCtrl>.instance.PlayMovie();
				Application.LoadLevel("Home");
			}
		}
	}

	public void PressStart () {

		DestroyObject(GameObject.Find("Bg"));
		DestroyObject(GameObject.Find("White"));
		DestroyObject(GameObject.Find("Repair"));
		Resources.UnloadUnusedAssets();

		// nowロード
		GameObject objLoading = GameObject.Find("LoadingCtrl");
		LoadingCtrl ctrlLoading = objLoading.GetComponent<LoadingCtrl>();
		ctrlLoading.SetNowLoading(true);

		Debug.Log("PressStart");

		// The file name comes from Communicate, so the URL, which is also the PlayerPrefs key,
		// changes with it.
		string url = "http://203.0.113.1/cdn/" + Singleton<Communicate>.instance.GetMovieFileName();

		bool sound = false;

		// GetInt returns 0 for a key that is missing, so any URL without a stored value above 0 is
		// downloaded; sound is always false here.
		if (PlayerPrefs.GetInt (url) <= 0 && !sound) {
			Singleton<Communicate>.instance.GetContentsFinish = false;
			checkMovie = true;
			StartCoroutine(Singleton<Communicate>.instance.GetContents(url));
		} else {
			Application.LoadLevel("Home");
		}
	}
}
