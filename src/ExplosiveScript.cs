/*
 * When a Player-tagged object hits this one, plays an explosion at this object and reports the hit
 * to the goat controller.
 */
using UnityEngine;

public class ExplosiveScript : MonoBehaviour {

    void Start () {
    }
    void OnCollisionEnter(Collision other) {
        if (other.gameObject.CompareTag("Player")) {
            GameController.SharedController().PlayExplosion(gameObject);
            GoatController.SharedController().Hit(gameObject, false);
        }
    }
}
