// Stand-in for the native web view plug-in's WebViewObject: only the members this game's scripts call.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	string url;
	bool visibility;

	public void LoadURL(string url)
	{
		this.url = url;
		Debug.Log("[webview] load " + this.url);
	}

	public void SetVisibility(bool v)
	{
		if (v != visibility)
			Debug.Log("[webview] visible " + v);
		visibility = v;
	}
}
