/*
 * Drives a pallet in one of two modes. A fixed pallet turns the helicopter on when the player
 * steps on and off when the player leaves. A moving pallet climbs 0.1 per frame after Elevate
 * until StopElevate. Once the player leaves, it drops 0.6 per frame and is clamped at 0: y=1.0
 * goes to 0.4, then -0.2, which is clamped to 0.
 */
using UnityEngine;

public class PalletScript : MonoBehaviour {

	public bool movingPallet;
	public Huey heli;
	
	private bool shouldMove;
	private bool moveUp;
	private float standTime;

	// Use this for initialization
	void Start () {
		standTime = 0;
		
		shouldMove = false;
		moveUp = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (!movingPallet) {
			return;
		}
		
		if (shouldMove) {
			if (moveUp) {
				transform.position = new Vector3(transform.position.x, transform.position.y + .1f, transform.position.z);
			}
		} else {
			if (transform.position.y>0) {
				transform.position = new Vector3(transform.position.x, transform.position.y - .6f, transform.position.z);
				if (transform.position.y<0) {
					transform.position = new Vector3(transform.position.x, 0, transform.position.z);
				}
			}
		}
	}
	
	void OnCollisionEnter(Collision other) {
		if (other.gameObject.tag == "Player") {
			if (!movingPallet) {
				heli.Activate();
			}
		}
	}
	
	void OnCollisionExit(Collision other) {
		if (other.gameObject.tag == "Player") {
			if (movingPallet) {
				shouldMove = false;
				moveUp = false;
				standTime = 0;
			} else {
				heli.Deactivate();
			}
		}
	}
	
	public void Elevate() {
		// Elevate is ignored while shouldMove is set, which lasts until the player steps off.
		if (!shouldMove) {
			shouldMove = true;
			moveUp = true;
		}
	}
	
	public void StopElevate() {
		moveUp = false;
	}
}
