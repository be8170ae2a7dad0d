using UnityEngine;

public class DebugProperty : MonoBehaviour {

    Property property;

    void Awake()
    {
        property = GetComponent<Property>();
        // Gives the sibling Property an empty ImportedProperty so it has data without an import. A
        // Property component is required on the same object.
        property.data = new ImportedProperty();

    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
