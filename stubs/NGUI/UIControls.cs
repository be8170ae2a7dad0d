// Replacement for NGUI (a small working replacement written for this project): slider, input field, popup list and button.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = value < 0f ? 0f : (value > 1f ? 1f : value); }
	}
}

public class UIInput : MonoBehaviour
{
	public string value = "";
}

public class UIPopupList : MonoBehaviour
{
	// The popup list whose onChange is running.
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	string mValue;

	// Setting a different value runs onChange.
	public string value
	{
		get { return mValue; }
		set
		{
			if (mValue == value)
			{
				return;
			}
			mValue = value;

			UIPopupList old = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = old;
		}
	}
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	// A click runs the methods listed on onClick.
	void OnClick()
	{
		EventDelegate.Execute(onClick);
	}
}
