/*
 * At startup, makes sure the device has a GUID, then finds or creates a matching record in the
 * AriaTheAvvenire NCMB class and loads the Title scene. Update works as a timeout and loads Title
 * after 6 seconds in any case.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NCMB;

public class NCMBCtrl : MonoBehaviour {
	float waitTime;

	// Use this for initialization
	void Start () {
		waitTime = 6.0f;
		this.StartCoroutine("ncmbResist");
	}
	
	// Update is called once per frame
	void Update () {
		waitTime -= Time.deltaTime;
		
		if( waitTime <= 0f ) {
			Application.LoadLevel("Title");
		}
	}

	IEnumerator ncmbResist()
	{
		// An empty GUID means the device has no registration yet. Resist must report result 1, or
		// the coroutine stops and only the timeout in Update leaves the scene.
		if( Singleton<SystemCtrl>.instance.GetGuid() == String.Empty ) {
			Coroutine fc = StartCoroutine(Singleton<Communicate>.instance.Resist());
			yield return fc;
			if( Singleton<Communicate>.instance.GetResult() != 1 ) {
				Debug.Log("Resist Error");
				yield break;
			}
			Singleton<SystemCtrl>.instance.SetGuid(Singleton<Communicate>.instance.GetGuid());
		}

		Debug.Log ("NCMB Process.");
		NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("AriaTheAvvenire");
		query.WhereEqualTo ("message", "Hello, Server! " + Singleton<SystemCtrl>.instance.GetGuid());
		
		// query.findAsync
		query.FindAsync ((List<NCMBObject> objectList ,NCMBException e) => {
			// If a record with this GUID's message exists, SetInitNcmb is called; if not, a new
			// record with the same message is saved.
			if(objectList.Count != 0){
				Debug.Log ("Find Resist Infomation !");
				NCMBObject obj = objectList[0];
				Debug.Log ("message : " + obj["message"]);
				Singleton<SystemCtrl>.instance.SetInitNcmb();
			} else{
				NCMBObject obj = new NCMBObject("AriaTheAvvenire");
				obj["message"] = "Hello, Server! " + Singleton<SystemCtrl>.instance.GetGuid();
				obj.SaveAsync();
			}
		});
		Application.LoadLevel("Title");
	}
}
