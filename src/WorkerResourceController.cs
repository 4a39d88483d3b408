/*
 * Generates candidate workspots around every WorkTarget that allows more than one workspace,
 * creates a Workspace at each distinct position, and removes those whose point overlaps a
 * collider.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorkerResourceController : MonoBehaviour {

	List<Workspace> workspots = new List<Workspace>();

	void Start () {
		GenerateAndPrune();
	}
	
	[petal.ExposeMethod]
	public void GenerateAndPrune() {
		// A HashSet keeps positions shared by neighbouring resources from producing duplicate
		// workspots.
		var locations = new HashSet<Vector3>();
		var resources = GameObject.FindObjectsOfType<WorkTarget>();
		foreach (var res in resources) {
			if (res.singleWorkspace) continue;
			foreach (Vector3 loc in res.GenerateWorkspaceLocations()) {
				locations.Add(loc);
			}
		}

		foreach (var loc in locations) {
			workspots.Add(CreateWorkspace(loc));
		}

		Prune();
	}

	[petal.ExposeMethod]
	public void Cleanup() {
		foreach (var ws in workspots) {
			DestroyImmediate(ws.gameObject);
		}
		workspots.Clear();
	}

	void Prune() {
		// Iterating backwards keeps RemoveAt from shifting entries not yet checked.
		for (int i = workspots.Count-1; i >= 0; --i) {
			var ws = workspots[i];
			var collision = Physics2D.OverlapPoint(ws.transform.position);
			if (collision != null) {
				DestroyImmediate(ws.gameObject);
				workspots.RemoveAt(i);
			}
		}
	}

	public static Workspace CreateWorkspace(Vector3 position) {
		GameObject wp = new GameObject("Workspot");
		wp.transform.position = position;
		return wp.AddComponent<Workspace>();
	}
}
