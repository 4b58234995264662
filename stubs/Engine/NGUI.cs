// Stand-in for the NGUI widget library: only the members this game's scripts call.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { Top, TopRight }

	public int depth;
	public int width = 100;
	public int height = 100;
	public float alpha = 1f;
	public Color color;
	public Pivot pivot;
}

public class UISprite : UIWidget
{
	public string spriteName;
	public UIAtlas atlas;
}

public class UILabel : UIWidget
{
	public enum Effect { None, Outline }

	public string text = "";
	public int fontSize;
	public int spacingX;
	public Color gradientTop;
	public Color gradientBottom;
	public Effect effectStyle;
	public Color effectColor;
}

public class UITexture : UIWidget
{
	public Texture2D mainTexture;
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	public int depth;
	public Vector2 clipOffset;
	public float width = 600f;
	public float height = 800f;
}

public class UIButton : MonoBehaviour
{
	public static UIButton current;

	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public bool isEnabled = true;
}

public class UIScrollView : MonoBehaviour
{
	// The box around the active widgets under this object, in this object's space.
	public Bounds bounds
	{
		get
		{
			float[] box = { float.MaxValue, float.MaxValue, float.MinValue, float.MinValue };
			Collect(transform, new Vector3(0f, 0f, 0f), box);
			if (box[0] > box[2])
				return new Bounds(new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f));
			return new Bounds(new Vector3((box[0] + box[2]) / 2f, (box[1] + box[3]) / 2f, 0f),
				new Vector3(box[2] - box[0], box[3] - box[1], 0f));
		}
	}

	static void Collect(Transform parent, Vector3 offset, float[] box)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			Vector3 p = offset + child.localPosition;
			UIWidget w = child.GetComponent<UIWidget>();
			if (w != null && w.enabled && child.gameObject.activeInHierarchy)
			{
				// Treats each widget as centred on its position and ignores pivot and scale; NGUI
				// measures each widget's actual corners.
				box[0] = Math.Min(box[0], p.x - w.width / 2f);
				box[1] = Math.Min(box[1], p.y - w.height / 2f);
				box[2] = Math.Max(box[2], p.x + w.width / 2f);
				box[3] = Math.Max(box[3], p.y + w.height / 2f);
			}
			Collect(child, p, box);
		}
	}

	/// <summary>
	/// Both do nothing here; NGUI's ResetPosition moves the view back to its start and
	/// DisableSpring stops its spring motion.
	/// </summary>
	public void ResetPosition() { }

	public void DisableSpring() { }
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

public class UIAtlas : MonoBehaviour
{
}

public class TweenScale : MonoBehaviour
{
	public Vector3 to;
	public float duration = 1f;
}

public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	// Calls target's parameterless method methodName (public or private).
	public void Execute()
	{
		MethodInfo m = target.GetType().GetMethod(methodName,
			BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
		m.Invoke(target, null);
	}
}
