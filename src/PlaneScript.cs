/*
 * Sends a plane along its hoMove path after a 1 s delay. On player contact it reports the hit
 * once, turns on gravity, makes the collider solid and pushes the plane away from the player with
 * force 150 for 2 s. After 5 s, Reset puts back the start position, rotation, trigger and hit
 * guard, and starts the path again.
 */
using UnityEngine;
using System.Collections;

public class PlaneScript : MonoBehaviour {
	/// <summary>
	/// Cleared on the first player contact and turned back on only by Reset.
	/// </summary>
	private bool canCheckForHit = true;
	private bool isBeingHit;
	private bool isExploding;
	private Vector3 explosionPosition;
	private Vector3 startingPosition;
	private float force;
	
	// Use this for initialization
	void Start () {
		startingPosition = transform.position;
		StartCoroutine(StartPlane(1.0f));
	}
	
	void FixedUpdate () {
		if (isExploding && rigidbody){
			rigidbody.AddExplosionForce(force,explosionPosition,10);
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.gameObject.CompareTag("Player") && canCheckForHit) 
		{
			
			
			canCheckForHit = false;
			
			GoatController.SharedController().Hit(gameObject, false);
			// Stops the delayed StartPlane from starting the path if the hit comes within the
			// first second.
			isBeingHit = true;
			
			if (gameObject.GetComponent<hoMove>()) {
				gameObject.GetComponent<hoMove>().Stop();
				rigidbody.useGravity = true;
				collider.isTrigger = false;
			}
			
			// The explosion is centred on the player's position, so the plane is pushed away from
			// the player.
			AddExplosionForce(other.transform.position);
			StartCoroutine(Reset());
		}
	}
	
	IEnumerator StartPlane (float delay) {
		yield return new WaitForSeconds(delay);
		
		if (!isBeingHit && gameObject.GetComponent<hoMove>()) {
			gameObject.GetComponent<hoMove>().StartMove();
		}
	}
	
	public void PlaySound(){
		if (gameObject.GetComponent<AudioSource>()) {
			gameObject.GetComponent<AudioSource>().Play();
		}
	}
	
	void AddExplosionForce(Vector3 pos)
	{
		force = 150;
		isExploding = true;
		explosionPosition = pos;
		StartCoroutine(ToggleExplosion());
	}
	
	IEnumerator Reset() {
		yield return new WaitForSeconds(5.0f);
		// Zeroing velocity before moving back keeps the plane from carrying the hit's motion into
		// the restarted path.
		rigidbody.velocity = Vector3.zero;
		transform.position = startingPosition;
		isBeingHit = false;
		canCheckForHit = true;
		isExploding = false;
		rigidbody.useGravity = false;
		collider.isTrigger = true;
		transform.eulerAngles = new Vector3(0, 0, 0);
		
		if (!isBeingHit) {
			gameObject.GetComponent<hoMove>().StartMove();
		}
	}
	
	IEnumerator ToggleExplosion()
	{
		yield return new WaitForSeconds(2.0f);
		isExploding = false;
	}
	
	IEnumerator ToggleHit()
	{
		yield return new WaitForSeconds(1.0f);
		canCheckForHit = true;
	}
}
