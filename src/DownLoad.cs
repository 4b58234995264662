/*
 * Downloads one fixed video file and saves it under Application.persistentDataPath, named after
 * the last segment of its URL. Start launches the GetContents coroutine, which gives up at once
 * when offline, prints the percentage each frame until done, then writes the bytes or prints the
 * error.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class DownLoad : MonoBehaviour {
	// Use this for initialization
	void Start () {
		StartCoroutine ("GetContents");
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	IEnumerator GetContents () {
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			yield break;
		}
		WWW www = new WWW("http://203.0.113.1/cdn/waterfall-free-video2.mp4");
		while (!www.isDone) {
			// progress runs from 0 to 1, so 0.423 prints 43 because of the ceiling.
			print (Mathf.CeilToInt (www.progress * 100));
			yield return null;
		}
		
		if (!String.IsNullOrEmpty (www.error)) {
			print (www.error);
		} else {
			File.WriteAllBytes (Application.persistentDataPath + "/" + System.IO.Path.GetFileName (www.url), www.bytes);
		}
		www.Dispose ();
	}
}
