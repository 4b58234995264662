// Stand-in for UnityEngine.Transform: parent and children, local position/scale, world position as the sum up the chain.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

		public Transform parent
		{
			get { return parentT; }
			set
			{
				if (parentT != null)
					parentT.children.Remove(this);
				parentT = value;
				if (value != null)
					value.children.Add(this);
			}
		}

		public Vector3 position
		{
			get
			{
				Vector3 p = localPosition;
				for (Transform t = parentT; t != null; t = t.parentT)
					p = p + t.localPosition;
				return p;
			}
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Transform FindChild(string name)
		{
			foreach (Transform t in children)
				if (t.gameObject.name == name)
					return t;
			return null;
		}
	}
}
