/*
 * Hands out child widget slots of a row one at a time and, every frame, sets the row's right
 * anchor offset to the width of the target panel's view.
 */
using System.Collections.Generic;
using UnityEngine;

public class PropertyUIRow : MonoBehaviour {


    public List<UIWidget> availableWidgets = new List<UIWidget>();
    int currWidgetIndex = 0;
    UIWidget rowWidget;

	// Use this for initialization
	public void Awake () {
        rowWidget = GetComponent<UIWidget>();
        // Children are read in reverse, so availableWidgets starts with the last child; each slot
        // is the first grandchild's UIWidget.
        for (var i = transform.childCount - 1; i >= 0; --i)  
        {
            availableWidgets.Add(transform.GetChild(i).transform.GetChild(0).GetComponent<UIWidget>());
        }
	}
	
	// Update is called once per frame
	public void Update () {
        // The right anchor target must have a UIPanel.
        rowWidget.rightAnchor.absolute = (int)rowWidget.rightAnchor.target.GetComponent<UIPanel>().GetViewSize().x;
	}

    /// <summary>
    /// Returns slots in list order and null once all are taken; with 3 slots, calls yield slots 0,
    /// 1 and 2, then null.
    /// </summary>
    public UIWidget UseEmptyWidget()
    {
        if (currWidgetIndex >= availableWidgets.Count)
            return null;

        currWidgetIndex++;
        return availableWidgets[currWidgetIndex-1];
    }
}
