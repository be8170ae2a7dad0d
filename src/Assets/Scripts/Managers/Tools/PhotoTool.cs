/*
 * Shows the photos of the selected property. ENABLE goes through SetState, which loads
 * currentProperty from SceneManager, opens photoUI and shows photo 0; DISABLE hides photoUI and
 * resets the index. SWITCH jumps to an index, and NEXTPHOTO and PREVIOUSPHOTO wrap currPhoto
 * around the photo count. currentProperty is set only when the tool is enabled, so the navigation
 * events need an earlier ENABLE to have succeeded.
 */
using System;
using System.Linq;
using UnityEngine;

public class PhotoTool : UserTool
{
    public ePhotoToolState eToolState;
    public GameObject photoHolder;
    public UITexture photoSprite;
    public GameObject photoUI;
    public SceneManager sceneManager;
    private ImportedProperty currentProperty;
    public GameObject infoIcon;
    public GameObject photoIcon;
    /// <summary>
    /// Index into currentProperty.photoTextures of the photo on screen.
    /// </summary>
    private int currPhoto = 0;

    // Use this for initialization
    void Start()
    {
        sceneManager = GameObject.FindGameObjectWithTag("ApplicationManager").GetComponent<SceneManager>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!bEnabled)
        {
            return;
        }
        if (eToolState == ePhotoToolState.ENABLED)
        {
        }
    }

    public override bool StartTool()
    {

        base.StartTool();
        bEnabled = true;
        return true;
    }
    public override bool EndTool()
    {
        base.EndTool();
        bEnabled = false;
        return true;
    }

    public void SetState(ePhotoToolState a_toolState)
    {
        eToolState = a_toolState;

        switch (eToolState)
        {
            case ePhotoToolState.NONE:
                break;
            case ePhotoToolState.ENABLED:

                currentProperty = sceneManager.GetSelectedProperty();
                // When no property is selected or it has no photos, the state becomes DISABLED and
                // photoUI is not touched.
                if (currentProperty == null || currentProperty.photoTextures.Count == 0)
                {
                    eToolState = ePhotoToolState.DISABLED;
                    break;
                }

                photoUI.gameObject.SetActive(true);
                SwitchPhoto(0);
                break;

            case ePhotoToolState.DISABLED:
                currPhoto = 0;
                photoUI.gameObject.SetActive(false);
                break;

        }
    }

    public override void HandleEvent(ViewerEvent a_event)
    {

        switch (a_event)
        {

        }
    }

    public override void HandleEvent(OutlinerEvent a_event)
    {

        switch (a_event)
        {

        }
    }

    public void HandlePhotoEvent(ePhotoEvent a_event, int index = 0)
    {
        switch (a_event)
        {
            case ePhotoEvent.ENABLE:
                if (eToolState != ePhotoToolState.ENABLED)
                {
                    SetState(ePhotoToolState.ENABLED);
                }
                break;
            case ePhotoEvent.DISABLE:
                if (eToolState != ePhotoToolState.DISABLED)
                {
                    SetState(ePhotoToolState.DISABLED);
                }
                break;

            // The index must lie in 0 to Count - 1, because SwitchPhoto indexes the list directly.
            case ePhotoEvent.SWITCH:
                currPhoto = index;
                SwitchPhoto(index);
                break;

            // Example with 3 photos: currPhoto 2 becomes 3, which equals Count, so it wraps to 0.
            case ePhotoEvent.NEXTPHOTO:
                currPhoto++;
                if (currPhoto < 0)
                {
                    currPhoto = currentProperty.photoTextures.Count - 1;
                }
                else if (currPhoto == currentProperty.photoTextures.Count)
                {
                    currPhoto = 0;
                }

                SwitchPhoto(currPhoto);
                break;

            // Example with 3 photos: currPhoto 0 becomes -1, so it wraps to Count - 1 = 2.
            case ePhotoEvent.PREVIOUSPHOTO:
                currPhoto--;
                if (currPhoto < 0)
                {
                    currPhoto = currentProperty.photoTextures.Count - 1;
                }
                else if (currPhoto == currentProperty.photoTextures.Count)
                {
                    currPhoto = 0;
                }

                SwitchPhoto(currPhoto);
                break;
        }
    }

    /// <summary>
    /// Only sets the texture; callers keep currPhoto in step.
    /// </summary>
    private void SwitchPhoto(int a_index)
    {
        photoSprite.mainTexture = currentProperty.photoTextures[a_index];
    }
}
