/*
 * Each late frame, fits this camera's viewport to the screen area between two world markers as
 * seen by a source camera. The camera is turned off while the top-left marker is inactive.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera		sourceCamera;		// カメラ
	public Transform	topLeft;			// 上の位置
	public Transform	bottomRight;		// 下の位置
	public float		fullSize = 1f;		// 大きさ
	private Camera	mCam;					// tmpカメラ参照

	void Start() 
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null)
			sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			if (topLeft.gameObject.activeInHierarchy)
			{
				Vector3 ul = sourceCamera.WorldToScreenPoint(topLeft.position);
				Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
				// The values are fractions of the screen, for example ul (100,500) and br
				// (300,200) on 800x600 give x 0.125, y 0.333, width 0.25 and height 0.5.
				Rect border = new Rect(ul.x / Screen.width, br.y / Screen.height, (br.x - ul.x) / Screen.width, (ul.y - br.y) / Screen.height);
				float size = fullSize * border.height;
				
				if (border != mCam.rect) mCam.rect = border;
				if (mCam.orthographicSize != size) mCam.orthographicSize = size;
				
				mCam.enabled = true;
			}
			else
			{
				mCam.enabled = false;
			}
		}
	}
}
