using UnityEngine;

/// <summary>
/// No behaviour of its own; used as the element type of FlythroughTool.flyNodes.
/// </summary>
public class FlythroughNode : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
