// Replacement for NGUI (a small working replacement written for this project): widgets (UIWidget, UILabel, UISprite, UITexture).
using UnityEngine;

public class UIWidget : UIRect
{
	public Color color = new Color(1f, 1f, 1f, 1f);
	public bool autoResizeBoxCollider;

	// Only the box collider follows the size; the widget keeps none.
	public void SetDimensions(int w, int h)
	{
		if (autoResizeBoxCollider)
		{
			BoxCollider box = GetComponent<BoxCollider>();
			if (box != null)
			{
				box.size = new Vector3(w, h, box.size.z);
			}
		}
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}
