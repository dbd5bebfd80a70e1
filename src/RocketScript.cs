/*
 * Launches a rocket once: Activate shows the particle object, makes the body dynamic with only
 * vertical movement and plays any sound. FixedUpdate then pushes it up by 1400 each physics step,
 * and Update destroys it above y 100.
 */
using UnityEngine;

public class RocketScript : MonoBehaviour {

	public GameObject particle;
	
	bool isActivated;

	// Use this for initialization
	void Start () {
		isActivated = false;
	}
	
	void FixedUpdate() {
		if (isActivated) {
			rigidbody.AddForce(Vector3.up * 1400);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (isActivated) {
			if (transform.position.y > 100) {
				Destroy(gameObject);
			}
		}
	}
	
	public void Activate() {
		// Repeated calls do nothing, so the sound and setup run only once.
		if (!isActivated) {
			isActivated = true;
			particle.SetActive(true);
			
			rigidbody.isKinematic = false;
			rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
			
			if (gameObject.GetComponent<AudioSource>()) {
				gameObject.GetComponent<AudioSource>().Play();
			}
		}
	}
}
