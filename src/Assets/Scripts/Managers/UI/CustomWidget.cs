/*
 * A panel that rolls out or in through rolloutTween and coordinates its childrenWidgets, so that
 * RollOutChild leaves at most the requested child rolled out.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomWidget : MonoBehaviour
{
    private UIManager uiManager;
    public UIPlayTween rolloutTween;
    public bool bActivated;

    public List<CustomChildWidget> childrenWidgets = new List<CustomChildWidget>();

    void Awake()
    {
        uiManager = GameObject.FindGameObjectWithTag("ApplicationManager").GetComponent<UIManager>();
    }

    public void RollOut()
    {
        if (rolloutTween != null)
        {
            rolloutTween.Play(true);
        }
    }

    public void RollIn()
    {
        if (rolloutTween != null)
        {
            rolloutTween.Play(false);
        }
    }

    public void RollInChild(CustomChildWidget a_child)
    {
        a_child.RollIn();
    }
    /// <summary>
    /// Each listed child except a_child is rolled in. a_child rolls out only if it is in
    /// childrenWidgets; if it is not listed, every child rolls in. Example with children A, B, C
    /// and a_child B: A and C roll in and B rolls out.
    /// </summary>
    public void RollOutChild(CustomChildWidget a_child)
    {
        for (int i = 0; i < childrenWidgets.Count; i++ )
        {
            if (a_child == childrenWidgets[i])
            {
                a_child.RollOut();
            }
            else
            {
                childrenWidgets[i].RollIn();
            }
        }
    }

    public bool IsActive()
    {
        return bActivated;
    }
}
