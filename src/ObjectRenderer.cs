using UnityEngine;

/// <summary>
/// Sits on a prop's renderer: a prop stays kinematic until it is seen.
/// </summary>
public class ObjectRenderer : MonoBehaviour {

	private ObjectScript objectScript;

	public void Init(ObjectScript script) {
		objectScript = script;
	}

	void OnBecameVisible() {
		if (objectScript) {
			objectScript.ToggleKinematic(true);
		}
	}

	void OnBecameInvisible() {
		if (objectScript) {
			objectScript.ToggleKinematic(false);
		}
	}
}
