using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Reveal : MonoBehaviour
{
	public GameObject[] boxes;

    /// <summary>
    /// Gathers the bodies standing in this area again: the GameObjects of its transform's children.
    /// </summary>
    public virtual void RefreshBoxes()
    {
        var found = new List<GameObject>();
        foreach(Transform child in transform)
        {
            found.Add(child.gameObject);
        }
        boxes = found.ToArray();
    }
}
