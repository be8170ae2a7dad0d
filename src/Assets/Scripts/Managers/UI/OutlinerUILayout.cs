/*
 * Lays property widgets out in a grid under a scroll view. Each row is a rowPrefab instance
 * stretched across the view and anchored rowPadding below the previous row. Each property fills
 * the next empty slot of currentRow, and a new row starts when usedColumns reaches columns.
 * CreatePropertyUI builds a new widget from data, RecreatePropertyUI places an existing one again,
 * and RearrangeUI clears all rows and places a whole list in order. rows, currentRow and
 * usedColumns carry this placement state between calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class OutlinerUILayout : MonoBehaviour
{
    public PropertyUIRow currentRow;
    public GameObject rowPrefab;
    public GameObject propertyPrefab;
    public int rowPadding = 50;

    private List<PropertyUIRow> rows = new List<PropertyUIRow>();
    
    private int usedColumns = 0;
    public int columns = 3;

    public void RearrangeUI(UIScrollView scrollView, List<PropertyUI> properties)
    {
        // Object.Destroy takes effect at the end of the frame, so the existing property widgets
        // are moved under new rows here before their old rows are removed.
        Cleanup();
        for (int i = 0; i < properties.Count; i++)
        {
            RecreatePropertyUI(scrollView, properties[i]);
        }
    }

    public void RecreatePropertyUI(UIScrollView scrollView, PropertyUI ui)
    {
        // Example with columns 3: calls one to three fill the first row (usedColumns 1, 2, 3), and
        // the fourth resets the count to 0 and creates a second row.
        if (usedColumns == columns)
        {
            usedColumns = 0;
        }

        if (usedColumns == 0)
        {
            currentRow = CreateNewRow(scrollView);
        }

        GameObject obj = ui.gameObject;
        UIWidget emptyWidget = currentRow.UseEmptyWidget();
        usedColumns++;

        UIWidget widget = obj.GetComponent<UIWidget>();
        widget.topAnchor.target = emptyWidget.transform;
        widget.bottomAnchor.target = emptyWidget.transform;
        widget.leftAnchor.target = emptyWidget.transform;
        widget.rightAnchor.target = emptyWidget.transform;
        obj.transform.parent = emptyWidget.transform;
        obj.layer = rowPrefab.layer;

        widget.enabled = false;
        widget.enabled = true;
    }

    public PropertyUIRow CreateNewRow(UIScrollView scrollView)
    {
        GameObject obj = Instantiate(rowPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        PropertyUIRow row = obj.GetComponent<PropertyUIRow>();
        UIWidget widget = row.transform.GetComponent<UIWidget>();

        // Setting parent keeps the world transform, so local position and scale are reset to place
        // the row at the scroll view's origin at unit scale.
        obj.transform.parent = scrollView.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;

        UIRect.AnchorPoint leftAnchor = new UIRect.AnchorPoint();
        leftAnchor.target = scrollView.transform;
        widget.leftAnchor = leftAnchor;

        UIRect.AnchorPoint rightAnchor = new UIRect.AnchorPoint();
        UIPanel panel = scrollView.GetComponent<UIPanel>();
        rightAnchor.target = scrollView.transform;
        // The right edge is offset by the panel's view width so the row spans the visible area.
        rightAnchor.absolute = (int)panel.GetViewSize().x;
        widget.rightAnchor = rightAnchor;

        // currentRow still holds the previous row here, since the caller assigns the new one after
        // this returns. The first row after Cleanup has none, so it gets no top anchor.
        if (currentRow != null)
        {
            UIRect.AnchorPoint topAnchor = new UIRect.AnchorPoint();
            topAnchor.target = currentRow.GetComponent<UIWidget>().transform;

            topAnchor.absolute = -rowPadding;

            widget.topAnchor = topAnchor;
        }

        rows.Add(row);
        return row;
    }

    public PropertyUI CreatePropertyUI(UIScrollView scrollView, ImportedProperty data)
    {
        if (usedColumns == columns)
        {
            usedColumns = 0;
        }

        if (usedColumns == 0)
        {
            currentRow = CreateNewRow(scrollView);
        }

        GameObject obj = Instantiate(propertyPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        UIWidget emptyWidget = currentRow.UseEmptyWidget();
        usedColumns++;

        UIWidget widget = obj.GetComponent<UIWidget>();
        widget.topAnchor.target = emptyWidget.transform;
        widget.bottomAnchor.target = emptyWidget.transform;
        widget.leftAnchor.target = emptyWidget.transform;
        widget.rightAnchor.target = emptyWidget.transform;
        obj.transform.parent = emptyWidget.transform;
        obj.layer = rowPrefab.layer;

        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;

        PropertyUI ui = obj.GetComponent<PropertyUI>();
        ui.UpdateUI(data);
        // The data keeps a link to its widget.
        data.ui = ui;

        return ui;
    }

    /// <summary>
    /// Destroying a row also destroys every property widget still parented under its slots.
    /// </summary>
    public void Cleanup()
    {
        for (int i = 0; i < rows.Count; i++)
        {
            Destroy(rows[i].gameObject);
        }

        rows.Clear();
        usedColumns = 0;
        currentRow = null;
    }
}
