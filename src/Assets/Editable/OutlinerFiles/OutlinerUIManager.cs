/*
 * Routes UI events to either local sorting and layout changes or to OutlinerManager events. It
 * keeps the list of PropertyUI rows: RecreateUIFromList builds them from properties,
 * PropertySorter orders them and the current layout positions them in the scroll view. Awake must
 * run before any event, because it finds the OutlinerManager on the object tagged
 * ApplicationManager. Layout switches rebuild every row in the new layout and carry over each
 * row's highlight state.
 */
using UnityEngine;
using System.Collections.Generic;

public class OutlinerUIManager : MonoBehaviour {

    public UIScrollView uiScrollView;
    public PropertyUI propertyBar;
    public UILabel sortLabel;

    OutlinerManager outliner;
    PropertySorter sorter = new PropertySorter();
    /// <summary>
    /// Layout that creates and arranges rows; it starts as the medium layout and changes only
    /// through ResetLayout.
    /// </summary>
    OutlinerUILayout currentLayout;

    public OutlinerUILayout mediumLayout;
    public OutlinerUILayout smallLayout;

    public List<PropertyUI> propertyUIElements = new List<PropertyUI>();
    PropertySorter.SortType sortType;
    PropertySorter.SortDirection sortDirection;

    // Syncing
    public GameObject syncCloud;

    // Loading
    public GameObject loadingOverlay;

	public void Awake () {
        currentLayout = mediumLayout;
        outliner = GameObject.FindGameObjectWithTag("ApplicationManager").GetComponent<OutlinerManager>();
        // The initial SORT advances sortType one step and applies it to the row list.
        HandleEvent(OutlinerUIEvent.SORT, null);
	}

    public void HandleEvent(OutlinerUIEvent uiEvent, OutlinerEventArgs args)
    {
        switch(uiEvent)
        {
            case OutlinerUIEvent.NONE:
                break;
            case OutlinerUIEvent.SELECTPROPERTY:
                // args must be non-null and carry the property for this event.
                SelectProperty(args.property);
                break;
            case OutlinerUIEvent.SYNCHRONISE:
                outliner.HandleEvent(OutlinerEvent.SYNC, null);
                break;
            case OutlinerUIEvent.VIEWCURRENT:
                // The overlay is shown before forwarding, so it is already visible while the
                // outliner handles the request.
                loadingOverlay.SetActive(true);
                outliner.HandleEvent(OutlinerEvent.VIEWCURRENT, null);
                break;
            case OutlinerUIEvent.DOWNLOADCURRENT:
                outliner.HandleEvent(OutlinerEvent.DOWNLOADCURRENT, null);
                break;
            case OutlinerUIEvent.SORT:
                // Each SORT event moves to the next sort type and keeps the current direction.
                sortType = IncrementSort();
                SortUIElements(sortType, sortDirection);
                break;
            case OutlinerUIEvent.REVERSESORT:

                // Flips between FORWARD and REVERSE and re-sorts with the unchanged type.
                if (sortDirection == PropertySorter.SortDirection.REVERSE)
                {
                    sortDirection = PropertySorter.SortDirection.FORWARD;
                }
                else
                {
                    sortDirection = PropertySorter.SortDirection.REVERSE;
                }
                SortUIElements(sortType, sortDirection);
                break;
            case OutlinerUIEvent.ACTIVATESMALL:
                // Only a change of layout triggers a rebuild; the active layout is left alone.
                if (currentLayout != smallLayout)
                {
                    ResetLayout(smallLayout);
                }
                break;
            case OutlinerUIEvent.ACTIVATEMEDIUM:
                if (currentLayout != mediumLayout)
                {
                    ResetLayout(mediumLayout);
                }
                break;
            case OutlinerUIEvent.CLEARCACHE:
                outliner.HandleEvent(OutlinerEvent.CLEARCACHEDATA, null);
                break;
        }
    }

    /// <summary>
    /// Every listed row is deselected before the given one is selected, so at most one listed row
    /// stays highlighted.
    /// </summary>
    public void HighlightUI(PropertyUI ui)
    {
        for (int i = 0; i < propertyUIElements.Count; i++)
        {
            propertyUIElements[i].Deselect();
        }
        ui.Select();
    }

    public void Update()
    {
        if (outliner.loading)
        { 
        }
        else if (outliner.online)
        {
        }
    }

    /// <summary>
    /// Cleans up the old layout, then replaces each row in place with a new row for the same
    /// property. Clone copies the highlight state and the old row object is destroyed, so list
    /// order is kept.
    /// </summary>
    public void ResetLayout(OutlinerUILayout newLayout)
    {
        currentLayout.Cleanup();

        currentLayout = newLayout;

        int count = propertyUIElements.Count;

        for (int i = 0; i < count; i++)
        {
            PropertyUI p = currentLayout.CreatePropertyUI(uiScrollView, propertyUIElements[i].associatedProperty);
            p.Clone(propertyUIElements[i]);

            Destroy(propertyUIElements[i].gameObject);
            propertyUIElements[i] = p;
        }
    }

    /// <summary>
    /// Cycles PRICE to STATUS to SUBURB and back to PRICE, setting the label to describe the type
    /// returned. Any other value yields PRICE and leaves the label unchanged.
    /// </summary>
    public PropertySorter.SortType IncrementSort()
    {
        switch (sortType)
        {
            case PropertySorter.SortType.PRICE:
                sortLabel.text = "Sort by: Type";
                return PropertySorter.SortType.STATUS;

            case PropertySorter.SortType.STATUS:
                sortLabel.text = "Sort by: A-Z";
                return PropertySorter.SortType.SUBURB;

            case PropertySorter.SortType.SUBURB:
                sortLabel.text = "Sort by: Price";
                return PropertySorter.SortType.PRICE;
            default:
                return PropertySorter.SortType.PRICE;
        }
    }

    /// <summary>
    /// Sorts the row list with the chosen type and direction, then has the current layout rearrange
    /// the rows in the scroll view.
    /// </summary>
    private void SortUIElements(PropertySorter.SortType sortType, PropertySorter.SortDirection direction)
    {
        sorter.SortProperties(propertyUIElements, sortType, direction);
        currentLayout.RearrangeUI(uiScrollView, propertyUIElements);
    }

    /// <summary>
    /// Destroys every existing row, creates one per property, then calls ResetLayout with the same
    /// layout, which builds each row a second time and keeps highlight state.
    /// </summary>
    public void RecreateUIFromList(List<ImportedProperty> availableProperties)
    {
        currentLayout.Cleanup();

        for (int i = 0; i < propertyUIElements.Count; i++)
        {
            Destroy(propertyUIElements[i].gameObject);
        }
        
        propertyUIElements.Clear();

        for (int i = 0; i < availableProperties.Count; i++)
        {
            PropertyUI ui = currentLayout.CreatePropertyUI(uiScrollView, availableProperties[i]);
            propertyUIElements.Add(ui);
        }
        ResetLayout(currentLayout);
    }

    /// <summary>
    /// Fills the property bar and highlights the property's own row through property.ui, then
    /// passes the property on to the outliner.
    /// </summary>
    public void SelectProperty(ImportedProperty property)
    {
        propertyBar.UpdateUI(property);
        HighlightUI(property.ui);
        OutlinerEventArgs args = new OutlinerEventArgs();
        args.property = property;
        outliner.HandleEvent(OutlinerEvent.SELECTPROPERTY, args);
    }
}
