using UnityEngine;

/// <summary>
/// The objects that each side of a widget is anchored to; a side without one is free.
/// </summary>
public class Targets
{
    public GameObject top;
    public GameObject bottom;
    public GameObject left;
    public GameObject right;
}
