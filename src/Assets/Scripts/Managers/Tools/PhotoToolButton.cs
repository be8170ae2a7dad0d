/*
 * Sends its ePhotoEvent to the PhotoTool on the "PhotoTool" object. TOGGLE becomes DISABLE when
 * the tool's state is ENABLED and ENABLE otherwise. Every other event carries photoIndex, which
 * only SWITCH reads.
 */
using UnityEngine;

public class PhotoToolButton : MonoBehaviour
{

    public ePhotoEvent eventType;
    private ApplicationManager applicationManager;
    private PhotoTool photoTool;
    /// <summary>
    /// Photo shown when this button sends SWITCH.
    /// </summary>
    public int photoIndex = 0;

    // Use this for initialization
    void Start()
    {
        applicationManager = GameObject.FindGameObjectWithTag("ApplicationManager").GetComponent<ApplicationManager>();
        photoTool = GameObject.Find("PhotoTool").GetComponent<PhotoTool>(); 
    }

    public void OnClick()
    {
        if (eventType == ePhotoEvent.TOGGLE)
        {
            if (photoTool.eToolState == ePhotoToolState.ENABLED)
            {
                photoTool.HandlePhotoEvent(ePhotoEvent.DISABLE);
            }
            else
            {
                photoTool.HandlePhotoEvent(ePhotoEvent.ENABLE);
            }
        }
        else
        {
            photoTool.HandlePhotoEvent(eventType, photoIndex);
        }

    }
}
