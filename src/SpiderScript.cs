using UnityEngine;
using System.Collections;

/// <summary>
/// Walks until it touches the player, attacks, pauses for 3 seconds, then walks again.
/// </summary>
public class SpiderScript : MonoBehaviour
{
	private bool isHit;
	// Use this for initialization
	void Start ()
	{
		isHit = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(!isHit)
		transform.Translate(-transform.forward * Time.deltaTime * 4, Space.World);
	}
	
	void OnCollisionEnter(Collision other)
	{
		if(other.gameObject.tag == "Player")
		{
			isHit = true;
			animation.Stop();
			animation.Play("attack");
			// Each new player contact restarts the attack and its 3 second timer.
			StopCoroutine("ToggleHit");
			StartCoroutine("ToggleHit");
			GoatController.SharedController().Hit(gameObject, false);
		}
	}
	
	IEnumerator ToggleHit()
	{
		yield return new WaitForSeconds(3);
		isHit = false;
		animation.Play("walk");
	}
}
