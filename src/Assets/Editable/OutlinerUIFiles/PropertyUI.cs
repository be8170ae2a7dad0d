/*
 * Displays one ImportedProperty in whatever label, texture, slider and bar widgets are assigned.
 * Every field is null-checked, so the same component serves rows and bars with different widget
 * sets. Update repaints the widgets while the property is flagged dirty. Select and Deselect show
 * the highlight through the thumbnail alpha, and Clone copies that state from another row.
 */
using UnityEngine;

public class PropertyUI : MonoBehaviour
{
    public UITexture thumbnailUI;
    public UILabel suburb;
    public UILabel description;
    public UILabel title;
    public UILabel address;
    public UILabel price;
    public UILabel downloadPercent;
    public UISlider downloadSlider;
    public GameObject experienceBar;
    public GameObject startLoadBar;
    public GameObject loadingBar;
    public UILabel bannerText;
    public UISprite bannerColour;

    public bool IsHighlighted;
    public ImportedProperty associatedProperty;

    public void Update()
    {
        // Repaints on every frame in which the property's dirty flag is set; the flag is not
        // cleared here.
        if (associatedProperty != null && associatedProperty.dirty)
        {
            UpdateUI(associatedProperty);
        }
    }

    public void Select()
    {
        IsHighlighted = true;
        // Keeps the thumbnail colour and sets alpha to 1 to show the highlight.
        thumbnailUI.color = new Color(thumbnailUI.color.r, thumbnailUI.color.g, thumbnailUI.color.b, 1);
    }

    public void Deselect()
    {
        IsHighlighted = false;
        // Half alpha marks an unselected row.
        thumbnailUI.color = new Color(thumbnailUI.color.r, thumbnailUI.color.g, thumbnailUI.color.b, 0.5f);
    }

    public void Clone(PropertyUI uiToClone)
    {
        if (uiToClone.IsHighlighted)
        {
            Select();
        }
        else
        {
            Deselect();
        }
    }

    public void UpdateUI(ImportedProperty property)
    {

        associatedProperty = property;

        if (description != null)
        {
            description.text = property.propertyInfo.Find("description");
        }
        if (price != null)
        {
            // A char plus a string gives string concatenation, so a price of "500000" displays as
            // "$500000".
            price.text = '$' + property.propertyInfo.Find("price");
        }
        if (address != null)
        {
            address.text = property.propertyInfo.Find("address");
        }
        if (suburb != null)
        {
            suburb.text = property.propertyInfo.Find("suburb");
        }
        if (title != null)
        {
            title.text = property.propertyInfo.Find("tagline");
        }
        if (downloadPercent != null)
        {
            // Starting from string.Empty makes the + operators concatenate rather than add the int
            // and char numerically; 42.7 displays as "42%" because the cast truncates.
            downloadPercent.text = string.Empty + (int)property.downloadPercent + '%';
        }
        if (thumbnailUI != null)
        {
            thumbnailUI.mainTexture = property.propertyInfo.initialImage;
        }
        if (downloadSlider != null)
        {
            // The slider expects 0 to 1, so 42.7 percent becomes 0.427.
            downloadSlider.value = property.downloadPercent / 100f; // this number should be normalised, between 0 and 1
        }

        // All three bars must be assigned; each import state shows one bar or none.
        if (startLoadBar != null && experienceBar != null && loadingBar != null)
        {
            switch (property.importState)
            {
                case PropertyImportState.UNAVAILABLE:
                    startLoadBar.SetActive(false);
                    experienceBar.SetActive(false);
                    loadingBar.SetActive(false);
                    break;
                case PropertyImportState.AVAILABLE:
                    startLoadBar.SetActive(true);
                    experienceBar.SetActive(false);
                    loadingBar.SetActive(false);
                    break;
                case PropertyImportState.DOWNLOADING:
                    startLoadBar.SetActive(false);
                    experienceBar.SetActive(false);
                    loadingBar.SetActive(true);
                    break;
                case PropertyImportState.READYTOVIEW:
                    startLoadBar.SetActive(false);
                    experienceBar.SetActive(true);
                    loadingBar.SetActive(false);
                    break;
            }
        }

        if (bannerText != null && bannerColour != null)
        {
            switch (property.propertyInfo.Find("status"))
            {
                case "SOLD":
                    bannerText.text = "Sold";
                    bannerColour.color = Color.red;
                    break;
                case "FEATURED":
                    bannerText.text = "Featured";
                    bannerColour.color = Color.yellow;
                    break;
                case "NEW":
                    bannerText.text = "New";
                    bannerColour.color = Color.blue;
                    break;
                default:
                    // Any other status destroys the banner's grandparent object; once destroyed,
                    // Unity's null comparison makes later calls skip this block.
                    Destroy(bannerColour.parent.parent.gameObject);
                    break;
            }

        }

    }



}
