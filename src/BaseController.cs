using UnityEngine;

/// <summary>
/// Base of the C* controllers: the components on the prefabs that the builders fill with SetInfo.
/// </summary>
public class BaseController : MonoBehaviour
{
}
