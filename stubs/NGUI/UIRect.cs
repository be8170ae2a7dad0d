// Replacement for NGUI (a small working replacement written for this project): the anchored rectangle base of widgets and panels.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public int absolute;
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint();
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint();

	public bool isAnchored
	{
		get
		{
			return leftAnchor.target != null || rightAnchor.target != null ||
				bottomAnchor.target != null || topAnchor.target != null;
		}
	}

	// The UIRect of the nearest ancestor, or null.
	public UIRect parent
	{
		get
		{
			Transform t = transform.parent;
			while (t != null)
			{
				UIRect rect = t.GetComponent<UIRect>();
				if (rect != null)
				{
					return rect;
				}
				t = t.parent;
			}
			return null;
		}
	}
}
