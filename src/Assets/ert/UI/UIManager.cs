/*
 * Colours mode buttons and keeps an ordered list of rollout widgets. Activating a widget rolls out
 * it and every widget after it, and rolls in those before it. It also shows overlays for a minimum
 * time: a hide request that arrives too early is postponed, and Update finishes it once the time
 * has passed.
 */
using UnityEngine;


using System.Collections.Generic;

public class UIManager : MonoBehaviour {

    public GameObject uiObject;
    public UILabel propertyName;

    public GameObject modeBtnDollhouse;
    public GameObject modeBtnWalkIn;
    public GameObject modeBtnFloorplan;

    public GameObject btnMeasureLine;
    public GameObject btnMeasureArea;
    public GameObject btnMeasureBox;

    public GameObject btnGyroscope;



    public GameObject bannerOverlay;

    public BoxCollider toolCollider;


    float lastOverlayTime;
    /// <summary>
    /// Minimum seconds an overlay stays visible; ActivateOverlay replaces it with each call.
    /// </summary>
    float overlayDelay = 5f; // in seconds

    /// <summary>
    /// Set when a hide request came too early; Update then hides the banner overlay once the delay
    /// expires.
    /// </summary>
    public bool delayPostponed;

    public List<CustomWidget> orderedWidgets = new List<CustomWidget>();

    ApplicationManager applicationManager;

    public Color activatedColor = Color.red;
    public Color deactivatedColor = Color.red;

    public void ActivateButton(GameObject a_btn)
    {
        a_btn.GetComponent<UISprite>().color = activatedColor;
    }


    public void DeactivateButton(GameObject a_btn)
    {
        a_btn.GetComponent<UISprite>().color = deactivatedColor;
    }
    void Start()
    {
        lastOverlayTime = Time.time;
        applicationManager = GameObject.FindGameObjectWithTag("ApplicationManager").GetComponent<ApplicationManager>();

        if (propertyName != null && applicationManager.dataManager.selectedProperty != null)
        {
            propertyName.text = applicationManager.dataManager.selectedProperty.propertyInfo.Find("address"); 
        }

    }


    void Update()
    {
        if (delayPostponed)
        {
            if (Time.time > lastOverlayTime + overlayDelay)
            {
                DeactivateOverlay(bannerOverlay);
            }
        }
    }

    public void ActivateWidget(CustomWidget a_widget)
    {
        // A widget that is already active is left alone.
        if (a_widget.bActivated)
        {
            return;
        }

        int index = 0;

        a_widget.bActivated = true;
        // Clears and rolls in every other widget, and records the position of the activated one.
        for (int i = 0; i < orderedWidgets.Count; i++)
        {
            if (orderedWidgets[i] == a_widget)
            {
                index = i;
            }
            else
            {
                orderedWidgets[i].RollIn();
                orderedWidgets[i].bActivated = false;

            }
        }

        // E.g. with 4 widgets and the one at index 1 activated, widgets 3, 2 and 1 roll out and
        // widget 0 rolls in; a widget not in the list leaves index at 0, so all roll out.
        for (int i = orderedWidgets.Count - 1; i >= 0; i--)
        {
            if (i >= index)
            {
                orderedWidgets[i].RollOut();
            }
            else
            {
                orderedWidgets[i].RollIn();
            }
        }
    }


    /// <summary>
    /// Every widget is rolled in, but only the given widget's flag is cleared.
    /// </summary>
    public void DeactivateWidget(CustomWidget a_widget)
    {
        a_widget.bActivated = false;

        for ( int i = orderedWidgets.Count-1; i >= 0; i--)
        {
            orderedWidgets[i].RollIn();
        }
    }


    public void ActivateOverlay(GameObject uxOverlay, float delay = 5f)
    {
        // The banner overlay is hidden first and the parent is activated, since a child cannot
        // show under an inactive parent.
        DeactivateOverlay(bannerOverlay);
        uxOverlay.transform.parent.gameObject.SetActive(true);
        uxOverlay.SetActive(true);
        lastOverlayTime = Time.time;
        overlayDelay = delay;

    }

    /// <summary>
    /// E.g. with an overlay shown at t=10 and a delay of 5, a call at t=12 is postponed, and Update
    /// hides the banner after t=15.
    /// </summary>
    public void DeactivateWhenFinished(GameObject uxOverlay)
    {
        if (Time.time < lastOverlayTime + overlayDelay)
        {
            delayPostponed = true;
            return;
        }

        DeactivateOverlay(uxOverlay);
    }

    /// <summary>
    /// Hides the children, sets the sprite alpha to 0, then rewinds and enables TweenAlpha so the
    /// next activation fades in from the start; the overlay needs both a UISprite and a TweenAlpha.
    /// </summary>
    public void DeactivateOverlay (GameObject uxOverlay)
    {
        for (int i = 0; i < uxOverlay.transform.childCount; i++)
        {
            uxOverlay.transform.GetChild(i).gameObject.SetActive(false);
        }

        Color col = uxOverlay.GetComponent<UISprite>().color;
        col.a = 0.0f;
        uxOverlay.GetComponent<UISprite>().color = col;
        uxOverlay.GetComponent<TweenAlpha>().ResetToBeginning();
        uxOverlay.GetComponent<TweenAlpha>().enabled = true;


        uxOverlay.SetActive(false);
        
        delayPostponed = false;
    }
}
