/*
 * Starts an object running the first time the Player touches it. Activation plays its sound,
 * reports the hit, locks the rigidbody to one horizontal axis and cross-fades to the run
 * animation. After that, FixedUpdate forces a constant velocity. Other ObjectScript objects it
 * bumps are made kinematic, and their constraints are cleared if they were fully frozen.
 */
using UnityEngine;

public class FriendScript : MonoBehaviour {
    private bool canMove;
    public string runAnimName = "Run";
    public Vector3 forwardDirection = Vector3.right;

    void Start() {
        canMove = false;
    }
    
#region Messages
    void OnCollisionEnter(Collision other) {
        if (other.transform.tag.Equals("Player")) {
            Activate();
        } else if (other.gameObject.GetComponent<ObjectScript>()) {
            other.gameObject.GetComponent<ObjectScript>().ToggleKinematic(true);
            // Constraints are cleared only when they equal exactly all-position plus all-rotation
            // frozen; any other mix is left unchanged.
            if (other.gameObject.rigidbody.constraints == (RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation)) {
                other.gameObject.rigidbody.constraints = RigidbodyConstraints.None;
            }
        }
    }
    
    void FixedUpdate() {
        if (canMove) {
            // Setting velocity directly keeps the speed at 7.5 along forwardDirection after
            // collisions. With a horizontal direction, this also zeroes vertical speed each step.
            rigidbody.velocity = forwardDirection * 7.5f;
        }
    }
#endregion
    
#region Methods
    void Activate() {
        // The canMove guard makes activation happen only once; later Player contacts do nothing.
        if (!canMove) {
            if (audio) {
                audio.Play();
            }
            GoatController.SharedController().Hit(gameObject, false);
            canMove = true; 
            // Movement along X frees X and locks Z position; any other direction locks X. All
            // rotation is frozen either way.
            if (forwardDirection == Vector3.right || forwardDirection == Vector3.left) {
                rigidbody.constraints =
                    RigidbodyConstraints.FreezeRotationY
                    | RigidbodyConstraints.FreezePositionZ
                    | RigidbodyConstraints.FreezeRotationZ
                    | RigidbodyConstraints.FreezeRotationX;
            } else {
                rigidbody.constraints =
                    RigidbodyConstraints.FreezePositionX
                    | RigidbodyConstraints.FreezeRotationY
                    | RigidbodyConstraints.FreezeRotationZ
                    | RigidbodyConstraints.FreezeRotationX;
            }
            
            animation.CrossFade(runAnimName);
        } 
    }
    
#endregion
}
