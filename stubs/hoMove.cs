// Stand-in for the waypoint path mover: a small working mover. StartMove moves the object along its
// waypoints at its speed each frame, Stop halts it.
using UnityEngine;

public class hoMove : MonoBehaviour
{
	public Vector3[] waypoints = new Vector3[0];
	public float speed = 5;

	bool moving;
	int next;

	public void StartMove()
	{
		moving = true;
		next = 0;
	}

	public void Stop()
	{
		moving = false;
	}

	void Update()
	{
		if (!moving || next >= waypoints.Length)
			return;
		Vector3 to = waypoints[next] - transform.position;
		float step = speed * Time.deltaTime;
		if (to.magnitude <= step) {
			transform.position = waypoints[next];
			next++;
			if (next >= waypoints.Length)
				moving = false;
		} else {
			transform.position += to / to.magnitude * step;
		}
	}
}
