/*
 * Stops any object tagged checkTag that enters this trigger or collides with it, by calling
 * Stop(1) on its VehicleScript.
 */
using UnityEngine;

public class TrainEndScript : MonoBehaviour
{
	public string checkTag;
	// Use this for initialization
	void Start ()
	{	
	}
	
	void OnTriggerEnter (Collider other)
	{
		if(other.gameObject.CompareTag(checkTag))
		{
			other.gameObject.GetComponent<VehicleScript>().Stop(1);	
		}
	}
	
	void OnCollisionEnter(Collision other)
	{
		if(other.gameObject.CompareTag(checkTag))
		{
			other.gameObject.GetComponent<VehicleScript>().Stop(1);
		}	
	}
}
