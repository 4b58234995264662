// Stand-in for the Live2D plug-in's manager and model proxy: only the members this game's scripts call.
using UnityEngine;

public class LAppLive2DManager
{
	public static LAppLive2DManager Instance { get; } = new LAppLive2DManager();

	public void SetMotion(string canvasName, string group, int no, int priority)
	{
		Debug.Log("[live2d] motion " + canvasName + " " + group + " " + no + " " + priority);
	}

	public void SetExpression(string canvasName, string expression)
	{
		Debug.Log("[live2d] expression " + canvasName + " " + expression);
	}

	// Reloads every model in the scene, then tells HomeCtrl the load finished.
	public void UpdateModel()
	{
		foreach (GameObject go in Resources.FindObjectsOfTypeAll<GameObject>())
		{
			LAppModelProxy proxy = go.GetComponent<LAppModelProxy>();
			if (proxy != null)
				Debug.Log("[live2d] load " + proxy.path);
		}
		GameObject home = GameObject.Find("HomeCtrl");
		if (home != null)
			home.SendMessage("SetLoadLive2DModelFinish");
	}
}

public class LAppModelProxy : MonoBehaviour
{
	public string path;
}
