using UnityEngine;

///<summary>
/// Carried by the DataManager object: the behaviour on which DataManager, WWWDataLoader and the scene managers start their coroutines.
///</summary>
public class CoroutineManager : MonoBehaviour
{
}
