// Replacement for NGUI (a small working replacement written for this project): NGUITools and NGUIMath helpers.
using UnityEngine;

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null)
		{
			go.SetActive(state);
		}
	}
}

public static class NGUIMath
{
	// Moves the rect by whole units and its anchors with it.
	public static void MoveRect(UIRect rect, float x, float y)
	{
		int ix = Mathf.FloorToInt(x + 0.5f);
		int iy = Mathf.FloorToInt(y + 0.5f);

		Transform t = rect.transform;
		t.localPosition += new Vector3(ix, iy, 0f);

		if (rect.leftAnchor.target != null)
		{
			rect.leftAnchor.absolute += ix;
		}
		if (rect.rightAnchor.target != null)
		{
			rect.rightAnchor.absolute += ix;
		}
		if (rect.bottomAnchor.target != null)
		{
			rect.bottomAnchor.absolute += iy;
		}
		if (rect.topAnchor.target != null)
		{
			rect.topAnchor.absolute += iy;
		}
	}
}
