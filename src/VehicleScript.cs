using UnityEngine;

/// <summary>
/// Drives its object forward at speed until stopped; Stop removes it that many seconds later.
/// </summary>
public class VehicleScript : MonoBehaviour {

	public float speed = 10;

	private bool stopped;

	void Update() {
		if (!stopped) {
			transform.Translate(Vector3.forward * speed * Time.deltaTime);
		}
	}

	public void Stop(float delay) {
		stopped = true;
		Destroy(gameObject, delay);
	}
}
