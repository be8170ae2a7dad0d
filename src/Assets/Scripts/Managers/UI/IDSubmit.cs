/*
 * On click, puts inputField's current text into IDSceneEventArgs as propertyID and sends
 * LOADPROPERTYFROMID to the IDSceneManager on the tagged ApplicationManager. An empty input is
 * passed unchanged.
 */
using UnityEngine;

public class IDSubmit : MonoBehaviour {

    private IDSceneManager applicationManager;

    public UIInput inputField;


    void Awake() {
        applicationManager = GameObject.FindGameObjectWithTag("ApplicationManager").GetComponent<IDSceneManager>();
    }

	// Update is called once per frame
	void Update () {
	
	}

    public void OnClick() {
        IDSceneEventArgs args = new IDSceneEventArgs();
        args.propertyID = inputField.value;
        applicationManager.HandleEvent(IDSceneEvent.LOADPROPERTYFROMID, args);
    }
}
