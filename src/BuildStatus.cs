using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The panel's line that shows the progress of what the selected object is building.
/// </summary>
public class BuildStatus : MonoBehaviour {

	/// <summary>
	/// Steps done of the total; nothing is being built while total is 0.
	/// </summary>
	[Serializable]
	public class Info {

		public int done;
		public int total;

		public bool Active() {
			return done < total;
		}
	}

	public Text text;

	public void ShowBuildStatusInfo(Info info) {
		text.text = "Building " + info.done + "/" + info.total;
	}
}
