/*
 * Fills the inherited args with this row's property and the row itself, then forwards its event to
 * the manager.
 */
using UnityEngine;


public class SelectPropertyUIButton : OutlinerUIButton {

    public PropertyUI propertyUI;

    public override void OnClick()
    {
        args.property = propertyUI.associatedProperty;
        args.attachedUI = propertyUI;
        outlinerUIManager.HandleEvent(uiEvent, args);
    }
}
