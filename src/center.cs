/*
 * Draws a full-screen texture in OnGUI. SetTexture fills it with akagi10.jpg read from the
 * persistent data path.
 */
using System.IO;
using UnityEngine;

public class center : MonoBehaviour
{
	Texture2D background;
	
	private void Start()
	{
		background = new Texture2D(Screen.width, Screen.height);
	}
	
	private void OnGUI()
	{
		if (background != null)
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), background);
	}

	public void SetTexture()
	{
		string path = Application.persistentDataPath+"/akagi10.jpg";
		Debug.Log("path:"+path);
		
		byte[] bytes = File.ReadAllBytes(path);
		// LoadImage resizes the texture to the image's own dimensions.
		background.LoadImage(bytes);
	}
}
