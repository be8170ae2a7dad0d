/*
 * Component with no behaviour: Start and Update are empty.
 */
using UnityEngine;

public class InputManager : MonoBehaviour {

    void Start()
    {
    }

    void Update()
    {

    }

}
