/*
 * Moves an enemy sideways every frame, left or right depending on its type. When it touches a
 * Player-tagged object, it stops, plays an attack animation and reports the hit to the shared goat
 * controller. A timer coroutine then sets it walking again.
 */
using UnityEngine;
using System.Collections;
public class DinosourScript : MonoBehaviour {
    public enum DinosourType {
        kDinosour1, 
        kDinosour2,
    }
    public DinosourType type = DinosourType.kDinosour1;

    private bool isHit;

    // Use this for initialization
    void Start () {
        isHit = false;
    }
    
    // Update is called once per frame
    void Update () {
        if (!isHit) {
            // TransformDirection turns the local axis into world space, so a rotated model walks
            // along its own facing at 4 units per second.
            Vector3 dir = transform.TransformDirection(Vector3.left);
            if (type == DinosourType.kDinosour2) {
                dir = transform.TransformDirection(Vector3.right);
            }
            transform.Translate(dir * Time.deltaTime*4, Space.World);
        }
    }
    void OnCollisionEnter(Collision other) {
        if (other.gameObject.CompareTag("Player")) {
            // Stops walking during the attack. Each player contact restarts the three-second
            // timer to resume walking.
            isHit = true;
            animation.Stop();
            if (type == DinosourType.kDinosour2) {
                animation.Play("attack");
            } else {
                animation.Play("bite");
            }
            // StopCoroutine by name only stops coroutines that were started by name, so both calls
            // use the string form.
            StopCoroutine("ToggleHit");
            StartCoroutine("ToggleHit");
            GoatController.SharedController().Hit(gameObject, false);
        }
    }
    IEnumerator ToggleHit() {
        yield return new WaitForSeconds(3);
        isHit = false;
        // Play starts walk at once instead of cross-fading, so any attack clip still running is
        // cut off.
        animation.Play("walk");
    }
}
