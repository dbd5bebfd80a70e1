using UnityEngine;

/// <summary>
/// The placed bomb: Set arms it with a count of 3 and StartCount, invoked each second, counts down.
/// At 0 it blows up, hits every prop or person in the blast radius and lets the next bomb be placed.
/// </summary>
public class GoatBombScript : MonoBehaviour {

	public float blastRadius = 10;

	private int count;

	public void Set() {
		count = 3;
	}

	void StartCount() {
		count--;
		if (count <= 0) {
			CancelInvoke("StartCount");
			Explode();
		}
	}

	void Explode() {
		GameController.SharedController().PlayExplosion(gameObject);
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, blastRadius);
		for (int i = 0; i < hitColliders.Length; i++) {
			GameObject obj = hitColliders[i].gameObject;
			if (obj.GetComponent<ObjectScript>() || obj.GetComponent<HumanScript>()) {
				obj.SendMessage("AddExplosionForce", transform.position, SendMessageOptions.DontRequireReceiver);
				GoatController.SharedController().Hit(obj, true);
			}
		}
		GameController.SharedController().TogglePlaceBomb();
	}
}
