using UnityEngine;

/// <summary>
/// A structure in the world. Buildable prefabs are not operational: their placement preview isn't,
/// nor is the building while its build site stands; BuildSite makes it operational when done.
/// </summary>
public class Building : MonoBehaviour {

	public bool operational = true;
	// Workers deliver their loads to the nearest operational drop-off.
	public bool dropOff = false;

	public bool IsOperational() {
		return operational;
	}
}
