/*
 * Gives a scene prop its reaction to the player. Start picks the Animation to use, decides whether
 * a death animation will play, freezes props by name, makes the body kinematic and attaches an
 * ObjectRenderer that is handed this script. Collision and trigger events go into Hit, which
 * reports the hit to GoatController and then runs a name-specific effect and the removal logic.
 * FixedUpdate pushes the body while isExploding is set; AddExplosionForce and SetupForFall set it,
 * and ToggleExplosion clears it 2 s later. ToggleKinematic and CheckToTurnOnKinematic let the body
 * move again and re-freeze it once it has nearly stopped.
 */
using UnityEngine;
using System.Collections;

public class ObjectScript : MonoBehaviour {
	public GameObject model;
	public string deathAnim;
	public bool fallingObject;
	
	/// <summary>
	/// Blocks repeated Hit handling; ToggleHit turns it back on 1 s after it is started.
	/// </summary>
	private bool canCheckForHit = true;
	/// <summary>
	/// Set only when a falling object touches a TerrainTag object on layer 9; it decides whether a
	/// player hit on a falling object returns early.
	/// </summary>
	private bool hitWater;
	private Renderer renderer;
	private bool isExploding;
	private bool bringDown;
	private Vector3 explosionPosition;
	private float force;
	private bool canBecomeKinematic;
	/// <summary>
	/// True when a deathAnim name is set, so removal waits for the death animation instead of
	/// happening at once.
	/// </summary>
	private bool canCheckForRemoval;
	/// <summary>
	/// Set once the death animation is cross-faded in; ToggleKinematic(false) then destroys the
	/// object.
	/// </summary>
	private bool canDestroy;
	/// <summary>
	/// `new` hides the inherited Component.animation member.
	/// </summary>
	private new Animation animation;
	
	// Use this for initialization
	void Start () {
		
		// Uses the Animation on the assigned model object if there is one, otherwise the one on
		// this object.
		if (model == null) {
			animation = GetComponent<Animation>();
		} else {
			animation = model.GetComponent<Animation>();
		}
		
		if (deathAnim.Equals(string.Empty) || deathAnim == null) {
			canCheckForRemoval = false;
		} else {
			canCheckForRemoval = true;
		}
		
		canDestroy = false;
		
		// The renderer field is filled only when an Animation exists and a child named "Audience"
		// is present.
		if (animation && transform.FindChild("Audience")) {
			renderer = transform.FindChild("Audience").renderer;
		}
		
		//remove gravity if moving
		if (gameObject.GetComponent<hoMove>()){
			// A hoMove component moves this object, so gravity is turned off to keep it from
			// falling while it moves.
			rigidbody.useGravity = false;
		}
		
		//freeze anything that shouldn't move
		if (transform.name.Contains("tree") || 
			transform.name.Contains("Tree") || 
			transform.name.Contains("fence") ||
			transform.name.Contains("wall") ||
			transform.name.Contains("Fence") ||
			transform.name.Contains("Fance") ||
			transform.name.Contains("Gas_Banner") ||
			transform.name.Contains("Male") ||
			transform.name.Contains("Female") ||
			transform.name.Contains("Signboard"))
		{
			
			if (rigidbody) {
				rigidbody.constraints = RigidbodyConstraints.FreezeAll;
			}
		}
		
		// This runs after the name checks above: "Metal_Fance1" contains "Fance" and
		// "Metal_Fence2" contains "Fence", so both were frozen and are released here.
		if (transform.name.Equals("Metal_Fance1") ||
			transform.name.Equals("Metal_Fence2"))
		{
			
			if (rigidbody) {
				rigidbody.constraints = RigidbodyConstraints.None;
			}
		}
		
		
		if (rigidbody) {
			// Every rigidbody starts kinematic; it only moves once ToggleKinematic(true) is called
			// or a hit releases it.
			rigidbody.isKinematic = true;
		}
		
		canBecomeKinematic = false;
		
		// Looks for the renderer on this object first, then on its children.
		Renderer r = null;
		if (gameObject.GetComponent<Renderer>()){
			r = gameObject.GetComponent<Renderer>();
		} else if (gameObject.GetComponentInChildren<Renderer>()){
			r = gameObject.GetComponentInChildren<Renderer>();
		} else if (gameObject.GetComponentsInChildren<Renderer>().Length>0){
			r = gameObject.GetComponentsInChildren<Renderer>()[0];
		}
		
		ObjectRenderer or = r.gameObject.AddComponent<ObjectRenderer>();
		or.Init(GetComponent<ObjectScript>());
		
		// Objects named "Ragdoll" start with all their child bodies kinematic until the player
		// touches the trigger.
		ToggleRagdollKinematics(true);
	}
	
	void FixedUpdate() {
		// Non-falling objects use the force field (3000 from AddExplosionForce) with radius 10;
		// falling objects use a fixed 5000 with radius 5, or a steady downward push of 1000 while
		// bringDown is set.
		if (isExploding && !fallingObject){
			if (rigidbody){
				rigidbody.AddExplosionForce(force,explosionPosition,10);
			}
		} else if (fallingObject) {
			if (isExploding){
				rigidbody.AddExplosionForce(5000,explosionPosition,5);
			} else if (bringDown) {
				rigidbody.AddForce(Vector3.down * 1000);
			}
		}
	}
	
	void OnCollisionEnter(Collision other) {
		Hit(other.gameObject);
	}

	void OnTriggerEnter(Collider other) {
		// A ragdoll touched by the player goes limp instead of being handled as a hit.
		if (transform.name.Contains("Ragdoll") && other.transform.tag.Equals("Player"))
		{
            ToggleRagdollKinematics(false);
		} 
        else{
			Hit(other.gameObject);
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		// Re-freezes the ragdoll only while its trigger box remains; once a hit removes that box,
		// the ragdoll stays limp.
		if (IsKinematicsCheckColliderPresent())
		{
			ToggleRagdollKinematics(true);
		}
	}
	
	/// <summary>
	/// Returns true if any BoxCollider on this object is a trigger.
	/// </summary>
	bool IsKinematicsCheckColliderPresent()
	{
		bool check = false;
		BoxCollider[] bc = gameObject.GetComponents<BoxCollider>();
		for (int i=0; i<bc.Length; i++)
		{
			if (bc[i].isTrigger)
			{
				check = true;
				break;
			}
		}
		
		return check;
	}
	
	/// <summary>
	/// Removes only the first trigger BoxCollider found.
	/// </summary>
	void DestroyKinematicCheckCollider()
	{
		BoxCollider bct = null;
		BoxCollider[] bc = gameObject.GetComponents<BoxCollider>();
		for (int i=0; i<bc.Length; i++)
		{
			if (bc[i].isTrigger)
			{
				bct = bc[i];
				break;
			}
		}
		
		if (bct != null)
		{
			Destroy(bct);
		}
	}
	
	void ToggleRagdollKinematics(bool isKinematic)
	{
		// Only objects whose name contains "Ragdoll" are changed; GetComponentsInChildren also
		// returns this object's own rigidbody.
		if (transform.name.Contains("Ragdoll"))
		{
			Rigidbody[] bodies = gameObject.GetComponentsInChildren<Rigidbody>();
			for (int i=0; i<bodies.Length; i++)
			{
				bodies[i].isKinematic = isKinematic;
			}
		}
	}
	
	/// <summary>
	/// Only the player counts, and only while the cooldown is off; a frozen body is released first
	/// so the hit can move it.
	/// </summary>
	void Hit(GameObject obj) {
		if (obj.CompareTag("Player") && canCheckForHit) {
            if (rigidbody && rigidbody.constraints == RigidbodyConstraints.FreezeAll){
				rigidbody.constraints = RigidbodyConstraints.None;
			}
			
			// A falling object hit before it touches water only starts the 1 s cooldown and
			// returns. After water, the Animation case goes on to full handling; the Animator case
			// starts the cooldown and goes on as well.
			if (fallingObject && rigidbody) {
				if (animation) {
					canCheckForHit = false;
					if (!hitWater) {
						StartCoroutine(ToggleHit());
						return;
					}
				} else if (gameObject.GetComponent<Animator>()){
					canCheckForHit = false;
					StartCoroutine(ToggleHit());
					if (!hitWater) {
						return;
					}
				}
			}
			
			canCheckForHit = false;
			
            // The hit is reported once here; canCheckForHit stays false unless a ToggleHit
            // coroutine later turns it back on.
            GoatController.SharedController().Hit(gameObject, false);
			
			// A moving object is stopped, gets gravity back, becomes solid and loses its mover, so
			// it falls like a normal body.
			if (gameObject.GetComponent<hoMove>()) 
			{
				gameObject.GetComponent<hoMove>().Stop();
				rigidbody.useGravity = true;
				collider.isTrigger = false;
				Destroy(gameObject.GetComponent<hoMove>());
			}
			
			// The Effect child is moved to the parent so it survives this object's destruction
			// 0.25 s later.
			if (transform.name.Contains("Monster Cat Bat")) {
				GameObject eff = transform.FindChild("Effect").gameObject;
				eff.SetActive(true);
				eff.transform.parent = transform.parent;
				canDestroy = false;
				Destroy(gameObject, .25f);
			} if (transform.name.Equals("Pumpkin2") ||
                    transform.name.Equals("Pumpkin3")) {
				transform.FindChild("Explosion").gameObject.SetActive(true);
				Destroy(gameObject, .3f);
			} else if (transform.name.Equals("Carrot1")) {
				transform.FindChild("Explosion").gameObject.SetActive(true);
				GameController.SharedController().IncreaseTime();
				Destroy(gameObject, .3f);
			} else if (transform.name.Equals("Hydrant") ||
				transform.name.Equals("Grill") ||
				transform.name.Equals("Pack") ||
				transform.name.Equals("Gas_bottle")) {
				
				// Appending "1" keeps the name check from matching again: "Hydrant" becomes
				// "Hydrant1", so a later hit does not replay the sound or effect. The first child
				// is shown and then destroyed by HideWater 3.5 s later.
				transform.name = transform.name+"1";
				if (gameObject.audio) {
					gameObject.audio.Play();
				}
				
				if (transform.GetChild(0))
				{
					transform.GetChild(0).gameObject.SetActive(true);
					StartCoroutine(HideWater(transform.GetChild(0).gameObject));
				}
				
			} else if (transform.name.Contains("Plane")) {
				// Loads the explosion prefab by name from a Resources folder and places it where
				// this object is.
				GameObject go = Instantiate(Resources.Load("explosion05")) as GameObject;
				go.transform.position = transform.position;
				Destroy(gameObject, 1);
			} else if (transform.name.Equals("football")) {
				Destroy(gameObject);
			} else if (transform.name == "Barrel6"){
				// Renaming to Barrel7 keeps this branch from running a second time.
				transform.name = "Barrel7";
				if (transform.GetChild(0)){
					transform.GetChild(0).gameObject.SetActive(true);
				}
			}
			
			// If the animation is playing or the object falls: a non-ragdoll cross-fades to
			// deathAnim and waits for ToggleKinematic(false) to remove it, or is destroyed at once
			// when no deathAnim is set. A ragdoll loses its trigger box and its animation stops.
			if (animation) {
				if (animation.isPlaying || fallingObject) {
					if (!name.Contains("Ragdoll")){
						if (canCheckForRemoval) {
							canDestroy = true;
							animation.CrossFade(deathAnim);
						} else {
							Destroy(gameObject);
						}
					} else {
						DestroyKinematicCheckCollider();
						animation.Stop();
					}
				}
			}  else if (transform.name.Contains("Shrooms")){
				Destroy(gameObject);
			} else if (gameObject.GetComponent<Animator>()){
				Animator a = gameObject.GetComponent<Animator>();
				if (a.runtimeAnimatorController != null || fallingObject){
					Destroy(gameObject);
				}
			} else {
				// An object with no animation gets its cooldown back after 1 s, so it can be hit
				// again.
				StartCoroutine(ToggleHit());
			}

            if (GetComponent<AudioSource>()) {
				GetComponent<AudioSource>().Play();
			}
		}
		else if (obj.CompareTag("TerrainTag") && obj.layer == 9 && fallingObject) {
			hitWater = true;
        }
	}
	
	IEnumerator HideWater(GameObject obj)
	{
		yield return new WaitForSeconds(3.5f);
		
		Destroy(obj);
	}
	
	/// <summary>
	/// Adds a gravity rigidbody only when the object has none.
	/// </summary>
	void AddRigidbody(Collision other)
	{
		if (!gameObject.GetComponent<Rigidbody>())
		{
			Rigidbody r = gameObject.AddComponent<Rigidbody>();
			r.useGravity = true;
		}
	}
	
	/// <summary>
	/// Removes an animated object that is playing, releases the mover and all constraints, then
	/// starts a 2 s push of force 3000 from pos.
	/// </summary>
	void AddExplosionForce(Vector3 pos)
	{
		if (animation) {
			if (animation.isPlaying) {
				Destroy(gameObject);
				animation.Stop();
			}
		} else if (gameObject.GetComponent<Animator>() && 
				   gameObject.GetComponent<Animator>().runtimeAnimatorController != null) {
			collider.isTrigger = true;
			Destroy(gameObject);
		}

		if (gameObject.GetComponent<hoMove>()) {
			Destroy(gameObject.GetComponent<hoMove>());
			rigidbody.useGravity = true;
		}
		
		if (rigidbody && rigidbody.constraints != RigidbodyConstraints.None){
			rigidbody.constraints = RigidbodyConstraints.None;
		}
		
		force = 3000;
		isExploding = true;
		explosionPosition = pos;
		StartCoroutine(ToggleExplosion());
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
	
	/// <summary>
	/// Only falling objects are set up. The code assumes the collider is a BoxCollider and thins
	/// its z size to 0.2. The push from pos then runs for 2 s in FixedUpdate at 5000 with radius 5.
	/// </summary>
	public void SetupForFall(Vector3 pos)
	{
		if (fallingObject)
		{
			explosionPosition = pos;
			
			gameObject.AddComponent<Rigidbody>();
			
			rigidbody.mass = 40;
			rigidbody.angularDrag = 1;
			rigidbody.drag = 1;
			
			BoxCollider box = collider as BoxCollider;
			box.size = new Vector3(box.size.x, box.size.y, .2f);
			
			isExploding = true;
			StartCoroutine(ToggleExplosion());
		}
	}
	
	IEnumerator ToggleBringDown()
	{
		yield return new WaitForSeconds(1);
		bringDown = true;
	}
	
	/// <summary>
	/// activate true makes the body dynamic (isKinematic = false). activate false starts polling to
	/// re-freeze it and destroys the object if its death animation has already started.
	/// </summary>
	public void ToggleKinematic(bool activate)
	{
		if (rigidbody)
		{
			// Cancels any earlier polling so repeated calls don't stack several repeating invokes.
			CancelInvoke("CheckToTurnOnKinematic");
			
			if (activate)
			{
				rigidbody.isKinematic = !activate;
				canBecomeKinematic = false;
			} 
			else
			{
				canBecomeKinematic = true;
				InvokeRepeating("CheckToTurnOnKinematic", .4f, .4f);
				
				if (canCheckForRemoval && canDestroy)
				{
					Destroy(gameObject);
				}
			}
		}
	}
	
	void CheckToTurnOnKinematic()
	{
		if (canBecomeKinematic)
		{
			// Re-freezes once speed is below 0.2; a body moving at 0.15 becomes kinematic and
			// polling stops.
			if (rigidbody.velocity.magnitude<.2f && !rigidbody.isKinematic)
			{
				rigidbody.isKinematic = true;
				canBecomeKinematic = false;
				CancelInvoke("CheckToTurnOnKinematic");
			}
		}
	}
}
