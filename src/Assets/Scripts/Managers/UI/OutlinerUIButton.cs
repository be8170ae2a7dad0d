/*
 * Sends uiEvent to the outliner's UI manager, reached through the OutlinerManager on the tagged
 * ApplicationManager. One args object is made in Start and reused on every click, and OnClick is
 * virtual so subclasses can fill it first.
 */
using UnityEngine;

public class OutlinerUIButton : MonoBehaviour
{
    protected OutlinerUIManager outlinerUIManager;
    public OutlinerUIEvent uiEvent;
    protected OutlinerEventArgs args;

    // Use this for initialization
    void Start()
    {
        outlinerUIManager = GameObject.FindGameObjectWithTag("ApplicationManager").GetComponent<OutlinerManager>().uiManager;
        args = new OutlinerEventArgs();
    }

    public virtual void OnClick()
    {
        outlinerUIManager.HandleEvent(uiEvent, args);
    }
}
