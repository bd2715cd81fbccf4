using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The menu's map screen; listView holds the views opened over it.
/// </summary>
public class MapController : MonoBehaviour
{
    public static MapController instance;
    public List<GameObject> listView = new List<GameObject>();

    void Awake()
    {
        instance = this;
    }
}
