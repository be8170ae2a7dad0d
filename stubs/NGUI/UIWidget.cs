// Replacement for NGUI (a small working replacement written for this project): widgets (UIWidget, UILabel, UISprite, UITexture).
using UnityEngine;

public class UIWidget : UIRect
{
	public Color color = new Color(1f, 1f, 1f, 1f);
	public bool autoResizeBoxCollider;

	int mWidth = 100;
	int mHeight = 100;

	public override float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	public int width
	{
		get { return mWidth; }
		set { SetDimensions(value, mHeight); }
	}

	public int height
	{
		get { return mHeight; }
		set { SetDimensions(mWidth, value); }
	}

	public void SetDimensions(int w, int h)
	{
		mWidth = w;
		mHeight = h;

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
