/*
 * On the first Activate call, plays the run animation, and from then on every physics step sets
 * the rigidbody's velocity to 10 units per second along its forward axis.
 */
using UnityEngine;

public class Gastaroid : MonoBehaviour {

	private bool shouldMove;
	// Use this for initialization
	void Start () {
		shouldMove = false;
	}

	void FixedUpdate()
	{
		if (shouldMove) {
			rigidbody.velocity = transform.forward * 10;
		}
	}

	public void Activate()
	{
		if (!shouldMove) {
			animation.Play("run");
			shouldMove = true;
		}
	}
}
