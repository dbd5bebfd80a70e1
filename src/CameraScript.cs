using UnityEngine;

/// <summary>
/// Follows the player's model. After Init it makes its opening turn round the model, and
/// startingRotation stays true (input is refused) until the turn ends; then it keeps a fixed offset
/// behind and above the model.
/// </summary>
public class CameraScript : MonoBehaviour {

	[HideInInspector]
	public bool startingRotation;

	public Vector3 offset = new Vector3(0, 3, -7);
	public float turnSpeed = 180;

	private Transform target;
	private float turned;

	public void Init(Transform model) {
		target = model;
		turned = 0;
		startingRotation = true;
	}

	void Update() {
		if (!target) {
			return;
		}
		float yaw = target.eulerAngles.y;
		if (startingRotation) {
			turned += turnSpeed * Time.deltaTime;
			if (turned >= 360) {
				turned = 360;
				startingRotation = false;
			}
			yaw += turned;
		}
		transform.position = target.position + Quaternion.Euler(0, yaw, 0) * offset;
		transform.eulerAngles = new Vector3(20, yaw, 0);
	}
}
