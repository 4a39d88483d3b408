using System;
using UnityEngine;

/// <summary>
/// Something a selectable can build: the prefab placed, what it costs and how its tooltip reads.
/// </summary>
[Serializable]
public class BuildAction {

	public GameObject prefab;
	public ResourceData cost = new ResourceData();
	public string titleOverride = "";
	public string description = "";
}
