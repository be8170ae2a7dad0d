// Replacement for NGUI (a small working replacement written for this project): panels, scroll views and grids.
using UnityEngine;

public class UIPanel : UIRect
{
	// The panel shows the whole screen.
	public Vector2 GetViewSize()
	{
		// This ignores clipping, unlike NGUI's clipped panels.
		return new Vector2(Screen.width, Screen.height);
	}
}

public class UIScrollView : MonoBehaviour
{
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;

	// Lays the active children out in a row, cellWidth apart.
	public void Reposition()
	{
		int x = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeSelf)
			{
				continue;
			}
			child.localPosition = new Vector3(x * cellWidth, 0f, child.localPosition.z);
			x++;
		}
	}
}
