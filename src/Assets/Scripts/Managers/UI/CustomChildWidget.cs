/*
 * One child panel of a CustomWidget. It rolls out or in by playing rolloutTween forward or
 * backward, and bRolledOut records the last request even when no tween is assigned.
 */
using UnityEngine;

public class CustomChildWidget : MonoBehaviour
{
    private UIManager uiManager;
    public CustomWidget parentWidget;
    public UIPlayTween rolloutTween;
    public bool bRolledOut;

    void Awake()
    {
        uiManager = GameObject.FindGameObjectWithTag("ApplicationManager").GetComponent<UIManager>();
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void RollOut()
    {
        Debug.Log("rolling out!");
        if (rolloutTween != null)
        {
            rolloutTween.Play(true);
        }
        bRolledOut = true;
    }

    public void RollIn()
    {
        if (rolloutTween != null)
        {
            rolloutTween.Play(false);
        }
        bRolledOut = false;
    }
}
