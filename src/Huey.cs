using UnityEngine;

/// <summary>
/// The helicopter that a pad calls: Activate starts its path and its sound, Deactivate stops them.
/// </summary>
public class Huey : MonoBehaviour {

	private bool isActive;

	public void Activate() {
		if (!isActive) {
			isActive = true;
			if (gameObject.GetComponent<hoMove>()) {
				gameObject.GetComponent<hoMove>().StartMove();
			}
			if (audio) {
				audio.Play();
			}
		}
	}

	public void Deactivate() {
		if (isActive) {
			isActive = false;
			if (gameObject.GetComponent<hoMove>()) {
				gameObject.GetComponent<hoMove>().Stop();
			}
			if (audio) {
				audio.Stop();
			}
		}
	}
}
