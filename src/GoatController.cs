/*
 * Runs the player's animal character. It builds the character's model from a chosen number, moves
 * it through its rigidbody from stick input, and keeps a state machine of idle, walking, running,
 * jumping, throwing, exploding and dying states. Those states pick animation clips by index and
 * decide which actions are accepted. Collisions and an overlap sphere pass struck objects to Hit,
 * which turns each object's name into a score, label, sound and effect and reports them to
 * GameController. In missions, Hit also moves a progress counter forward through
 * IncreaseAchievementCount. Update clamps the position and handles lifting on pallets, FixedUpdate
 * sets velocity for the current state, and delayed transitions run as coroutines that check the
 * state again before acting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GoatController : MonoBehaviour {
    /// <summary>
    /// States checked by Run, Walk, BecomeIdle, Hit, FixedUpdate and the jump, throw and explode
    /// methods to decide which transitions are allowed. A method that refuses a state leaves both
    /// the state and the animation unchanged.
    /// </summary>
    public enum GoatState {
        kGoatStateIdle,
        kGoatStateWalking,
        kGoatStateRunning,
        kGoatStateDeath,
        kGoatStateTurnLeft,
        kGoatStateTurnRight,
        kGoatStateAttack,
        kGoatStateAngry,
        kGoatStateJumpingUp,
        kGoatStateJumpingDown,
        kGoatStateExploding,
        kGoatStateExplodingDown,
        kGoatStateHowl,
        kGoatStateDying,
        kGoatStateThrow
    };
    /// <summary>
    /// Replaced in SetupDino by a freshly instantiated prefab, so any value set in the Inspector is
    /// overwritten. GetAllAnimations and PlayAnimation read the Animation component of this
    /// replacement.
    /// </summary>
    public GameObject model;
    public GameObject shadow;
    /// <summary>
    /// Shows mission progress as "count/target". Start hides it outside missions mode, and
    /// IncreaseAchievementCount rewrites it after each counted hit.
    /// </summary>
    public UILabel coinLabel;
    public GameObject[] bloodEffects;
    /// <summary>
    /// Hit reads fixed slots from this array (0, 1, 2, 4 through 14), so it needs at least fifteen
    /// entries for every object name to find its effect.
    /// </summary>
    public GameObject[] cityEffects;
    public GameObject fireworks;
    public GameObject rainEffect;
    public GameObject fireRainEffect;
    public GameObject snowStormEffect;
    /// <summary>
    /// Switched on in Start only for GamePlayScene4. Hit also skips the container snow storm in
    /// that scene.
    /// </summary>
    public GameObject completeSnowEffect;
    public AudioClip eatingClip;
    /// <summary>
    /// The first instance to run Awake becomes the shared one, and later instances do not replace
    /// it. SharedController returns null until some Awake has run.
    /// </summary>
    private static GoatController sharedInstance;
    
    /// <summary>
    /// Clip names in the order the model's Animation component lists them. Every PlayAnimation
    /// index in this class (0, 1, 2, 5, 8, 9, 10, 11, 12) relies on this order.
    /// </summary>
    private List<string> animations;
    
    private GoatState state;
    
    private CapsuleCollider capsuleCollider;
    
    private float distToGround;
    /// <summary>
    /// x is a turn rate in degrees per second that FixedUpdate passes to Rotate. y is a forward
    /// speed that FixedUpdate scales by 1.5. Run and Walk store it after multiplying by 0.9.
    /// </summary>
    private Vector2 movingVec = Vector2.zero;
    private float prevYPos;
    /// <summary>
    /// Bounds that Update clamps x and z to whenever the character is not on a pallet. Start sets
    /// defaults and then overrides them for two scenes.
    /// </summary>
    private float xUpLimit;
    private float xDownLimit;
    private float zDownLimit;
    private float zUpLimit;
    private float maxLimit = 298.0f;
    private float yMin;
    private float yCheck;
    /// <summary>
    /// Set by CreateRagdoll and DieComplete. It blocks Attack and most animation changes, refuses
    /// further scoring in Hit, and switches FixedUpdate to its alternate steering rule.
    /// </summary>
    [HideInInspector] public bool hasDied;
    
    private int rayCastCount;
    private bool lastRaycastValue;
    /// <summary>
    /// Recomputed every Update from IsOnPallet. FixedUpdate zeroes the velocity while it is true,
    /// so physics does not fight the manual lift.
    /// </summary>
    [HideInInspector] public bool isElevating;
    /// <summary>
    /// True while the attack clip plays. Run, Walk and BecomeIdle still change the state during
    /// that time but leave the animation alone until GetToIdle clears this flag.
    /// </summary>
    private bool isAttackingAnim;
    private bool onPallet;
    #region Controller
    private int cointCount;
    #endregion
    /// <summary>
    /// Mission progress. It counts hits, or sums scores in "Points" missions, and is capped at the
    /// mission target.
    /// </summary>
    private int achCount;
    
    /// <summary>
    /// Makes the fireworks show at most once per instance, even if the completion check passes
    /// again.
    /// </summary>
    private bool isFireworksPlayed;
    /// <summary>
    /// Counted for human and knight names in Hit. Hit plays milestone sounds when it equals exactly
    /// 20 or 60.
    /// </summary>
    private int totalKillings;
    /// <summary>
    /// The raptor achievement is submitted when this reaches exactly 2.
    /// </summary>
    private int raptorCount;
    /// <summary>
    /// The snow storm starts when this reaches exactly 20, so later containers do not restart it.
    /// </summary>
    private int containersCount;
    /// <summary>
    /// Counted on each Jump2. Some missions end when it equals the mission target.
    /// </summary>
    private int tackleCount;
    private bool isBreathingFire;
    /// <summary>
    /// Set on entering and cleared on leaving contact with terrain-tagged colliders. Update uses it
    /// to build inAirTime.
    /// </summary>
    private bool isGrounded;
    
    /// <summary>
    /// Seconds spent off terrain. It is reset on landing, and FixedUpdate changes the vertical
    /// velocity once it passes one second.
    /// </summary>
    private float inAirTime;
    
    /// <summary>
    /// Count of plain Streetlight hits. The meteor event fires when it equals exactly 20.
    /// </summary>
    private int lightPosts;
    
    private AudioSource eatingSource;
    
    /// <summary>
    /// Runs before any Start, so other scripts can reach SharedController in their own Start.
    /// </summary>
    void Awake() {
        if (sharedInstance == null) {
            sharedInstance = this;
        }
        cointCount = 0;
        isFireworksPlayed = false;
    }

	/// <summary>
	/// Order matters here. The collider must be fetched before SetupDino reads its radius and
	/// center. The animation list must be created after SetupDino has replaced model and before
	/// GetAllAnimations fills it, and the clip speeds can only be set once it is filled.
	/// </summary>
	void Start () {
        capsuleCollider = gameObject.GetComponent<CapsuleCollider>();
        SetupDino();
        // The audio source is added at runtime and set to linear rolloff with eatingClip loaded.
        // It does not play on creation.
        eatingSource = gameObject.AddComponent<AudioSource>();
        eatingSource.clip = eatingClip;
        eatingSource.playOnAwake = false;
        eatingSource.rolloffMode = AudioRolloffMode.Linear;
        prevYPos = transform.position.y;
        animations = new List<string>();
		state = GoatState.kGoatStateIdle;
        // Half the height of the collider's world bounds, measured after SetupDino has resized the
        // capsule.
        distToGround = collider.bounds.extents.y;
        // Default play area. For example, in GamePlayScene6 the overrides clamp z to the range 3
        // to 299 and x to the range 1 to 497.
        xUpLimit = 498.0f;
        xDownLimit = 1.0f;
        zUpLimit = 498.0f;
        zDownLimit = 2.5f;

        yMin = 0.5277114f;
        yCheck = 0.5277114f;
        if (Application.loadedLevelName == "GamePlayScene2") {
            xUpLimit = 497.0f;
            xDownLimit = 2.0f;
            zUpLimit = 499.0f;
            zDownLimit = 3.0f;
        } else if (Application.loadedLevelName == "GamePlayScene6") {
            xUpLimit = 497.0f;
            xDownLimit = 1.0f;
            zUpLimit = 299.0f;
            zDownLimit = 3.0f;
        } else if(Application.loadedLevelName.Equals("GamePlayScene4")){
            completeSnowEffect.SetActive (true);
        }
        isAttackingAnim = false;
        GetAllAnimations();
        // Slots 2 and 8 are the clips Run and Walk play. Their playback speed is reset to normal
        // here.
        model.animation[animations[2]].speed = 1.0f;
        model.animation[animations[8]].speed = 1.0f;
        
        // Without a Controller, the label stays visible and the scale stays as set in the scene.
        if (Controller.SharedController()) {
            if (!Controller.SharedController().isMissions) {
                coinLabel.gameObject.SetActive(false);
            } else {
                coinLabel.text = "0/" + Controller.SharedController().GetMissionCount();
            }
            // Character size grows with level. Level 10 or below keeps 1.0, 11 to 15 gives 1.2, 16
            // to 20 gives 1.5, and 21 or above gives 1.8. For example, level 17 scales all axes to
            // 1.5.
            int lvl = Controller.SharedController().GetLevel();
            float size = 1.0f;
            if (lvl <= 10) {
                size = 1.0f;
            } else if (lvl <= 15) {
                size = 1.2f;
            } else if (lvl <= 20) {
                size = 1.5f;
            } else {
                size = 1.8f;
            }
            transform.localScale = new Vector3(size, size, size);
        }
        isGrounded = true;
        inAirTime = 0.0f;
        lightPosts = 0;
        containersCount = 0;
        tackleCount = 0;
        onPallet = false;
    }    

    /// <summary>
    /// Chooses the collider shape and the model's offset and scale from the selected number, which
    /// defaults to 1 when no Controller exists. Number 1 keeps the capsule's own radius and center
    /// and uses height 1.4. Numbers 2 to 4 set their own values. Any other number keeps the
    /// defaults and a zero scale vector.
    /// </summary>
    private void SetupDino() {
        int dinoNumber = 1;
        if (Controller.SharedController()) {
            dinoNumber = Controller.SharedController().dinoNumber;
        }
        Vector3 pos = Vector3.zero;
        Vector3 scale = Vector3.zero;
        Vector3 eulerAng = Vector3.zero;
        float height = 1.4f;
        float radius = capsuleCollider.radius;
        float center = capsuleCollider.center.y;
        pos = new Vector3(0f, -0.448f, 0f);   
        if (dinoNumber == 1) {
            scale = new Vector3(2.0f, 2.0f, 2.0f);
        } else if (dinoNumber == 2) {
            scale = new Vector3(3.0f, 3.0f, 3.0f);
            height = 2.2f;
            radius = 0.66f;
            center = 0.15f;
        } else if (dinoNumber == 3) {
            pos = new Vector3(0f, -0.495f, 0.0f);   
            scale = new Vector3(1.5f, 1.5f, 1.5f);     
            height = 2.5f;
            radius = 0.8f;
            center = 0.32f;
        } else if (dinoNumber == 4) {
            pos  = new Vector3(0f, -0.495f, 0.219f);     
            scale = new Vector3(1.0f, 1.0f,1.0f);     
            height = 2.5f;
            radius = 0.8f;
            center = 0.32f;
        }
        capsuleCollider.height = height;
        capsuleCollider.radius = radius;
        capsuleCollider.center = new Vector3(capsuleCollider.center.x, center, capsuleCollider.center.z);
        // Loads the prefab from Resources at "Cats/Cat_" plus the number, for example
        // "Cats/Cat_3". It is parented under this object so it moves with the rigidbody.
        GameObject newPrefab = Resources.Load("Cats/Cat_" + dinoNumber, typeof(GameObject)) as GameObject;
        model = Instantiate(newPrefab) as GameObject;
        model.transform.parent = transform;
        model.transform.localPosition = pos;
        model.transform.localEulerAngles = eulerAng;
        model.transform.localScale = scale;
        // Points the main camera's script at the new model. Main camera must be present and carry
        // a CameraScript.
        Camera.main.GetComponent<CameraScript>().Init(model.transform);
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 0.02f, transform.localPosition.z);
    }
    
    /// <summary>
    /// Waits for the length of the model's default clip, not the clip playing now, and then returns
    /// to the idle clip unless a throw has started in the meantime.
    /// </summary>
    private IEnumerator PlayIdleAnimation() {
        yield return new WaitForSeconds(model.animation.clip.length);   
        if (state != GoatState.kGoatStateThrow) {
            ShowSmokePuff(false);
            PlayAnimation(1);
        }
    }
    
    /// <summary>
    /// Landing from a jump picks the next state from impact speed. Below 3 units per second the
    /// character goes idle with drag 5 to brake. At or above it keeps running. For example,
    /// touching down at 2.5 gives idle, and at 4 gives running. Landing while ExplodingDown sets
    /// Death and schedules GetBackExplodeNormal.
    /// </summary>
    private void OnCollisionEnter(Collision other) {       
        if (other.gameObject.CompareTag("TerrainTag")) {
            if (state == GoatState.kGoatStateJumpingDown) {
                if (rigidbody.velocity.magnitude < 3.0f) {
                    state = GoatState.kGoatStateIdle;
                    PlayAnimation (1);
                    rigidbody.drag = 5;
                } else {
					state = GoatState.kGoatStateRunning;
					PlayAnimation (2);
				}
            } else if (state == GoatState.kGoatStateExplodingDown) {
                state = GoatState.kGoatStateDeath;
                StartCoroutine(GetBackExplodeNormal(2.0f));
            }
            isGrounded = true;
            inAirTime = 0.0f;
        } else if (other.gameObject.name == "Gas_Tank") {
            other.gameObject.name = "Gas_Tank2";
            SoundManager.SharedController().PlayExplosionSound();
            GameObject effect = Instantiate(GameController.SharedController().explosionEffect) as GameObject;        
            // The effect is parented to the character so it follows it, and is destroyed after six
            // seconds whatever happens to it.
            effect.transform.parent = transform;
            effect.transform.position = transform.position;
            effect.SetActive(true);
            Destroy(effect, 6.0f);
            StartCoroutine(StartExplosion());
        }
    }    
    
    private void OnCollisionExit(Collision other) {       
        if (other.gameObject.CompareTag("TerrainTag")) {
            isGrounded = false;
        }
    }    
    
    /// <summary>
    /// Gives the blast a one-second delay before damage, centered on the collider at that moment
    /// rather than at the moment of contact.
    /// </summary>
    private IEnumerator StartExplosion() {
        yield return new WaitForSeconds(1.0f);
        ExplosionDamage(collider.bounds.center, 20.0f);
    }
    
    /// <summary>
    /// Every collider within the radius, other than this object and terrain, that carries
    /// ObjectScript or HumanScript gets pushed and scored. Hit is called with shouldHide true, so
    /// these points appear without a label. The loop works per collider, so an object with several
    /// colliders in range is pushed and scored once for each.
    /// </summary>
    void ExplosionDamage(Vector3 center, float radius)
    {
        Collider[] hitColliders = Physics.OverlapSphere(center, radius);
        for (int i = 0; i < hitColliders.Length; i++) {
		        if (hitColliders[i].gameObject != gameObject && hitColliders[i].tag != "TerrainTag") {
                    if (hitColliders[i].gameObject.GetComponent<ObjectScript>() ||
                    hitColliders[i].gameObject.GetComponent<HumanScript>()) {
                        hitColliders[i].SendMessage("AddExplosionForce", transform.position,SendMessageOptions.DontRequireReceiver); 
                        Hit(hitColliders[i].gameObject, true);
                    }
                }
        }
    }
    
    /// <summary>
    /// There are three exclusive cases. While elevating, the character rises 0.1 per frame and
    /// nothing else runs. While standing on a pallet without rising, y is capped at 5.5. Only off
    /// pallets are x and z clamped, for example x 500 with a limit of 498 becomes 498. The two
    /// pallet branches return early, so inAirTime does not grow there.
    /// </summary>
    void Update() {
        isElevating = IsOnPallet();    
        if (isElevating) {
            transform.position = new Vector3(transform.position.x, 
            transform.position.y + 0.1f, transform.position.z);
            return;
        } else if (onPallet && !isElevating) {
            if (transform.position.y > 5.5f) {
                transform.position = new Vector3(transform.position.x, 5.5f, transform.position.z);
            }
            return;
        } else {
            if (transform.position.x > xUpLimit) {
                transform.position = new Vector3(xUpLimit, transform.position.y, transform.position.z);
            } else if (transform.position.x < xDownLimit) {
                transform.position = new Vector3(xDownLimit, transform.position.y, transform.position.z);
            }
            if (transform.position.z > zUpLimit) {
                transform.position = new Vector3(transform.position.x, transform.position.y, zUpLimit);
            } else if (transform.position.z < zDownLimit) {
                transform.position = new Vector3(transform.position.x, transform.position.y, zDownLimit);
            }
        }            
        if (!isGrounded) {
            inAirTime += Time.deltaTime;   
        }
    }
        
    /// <summary>
    /// A dying character gets no physics input at all. An elevating one is held still so the manual
    /// lift in Update is not undone.
    /// </summary>
    private void FixedUpdate() {
        if (state == GoatState.kGoatStateDying) {
            return;
        }
        if (isElevating) {
            rigidbody.velocity = Vector3.zero;
            return;
        }
        // Only the moving states drive velocity. Attack is included here and then zeroed further
        // down.
        if (state == GoatState.kGoatStateWalking || state == GoatState.kGoatStateRunning || state == GoatState.kGoatStateAttack) { 
            Vector3 direction = transform.TransformDirection(Vector3.forward);
            // After death, the facing's z is replaced by a rule on the stick's quadrant. A turn
            // rate between -30 and 30 gives 0. Opposite signs of x and y give 1, and matching
            // signs give -1. The result is flipped when the facing points toward negative x. For
            // example, (40, 5) gives -1, and it becomes 1 if direction.x is negative. With y at 0
            // and a turn of at least 30, z keeps its facing value.
            if (hasDied) {
                if (movingVec.x < 30 && movingVec.x > -30) {
                    direction.z = 0.0f;
                } else if (movingVec.x < 0.0f  && movingVec.y > 0 || movingVec.x > 0.0f && movingVec.y < 0) {
                    direction.z = 1;
                } else if (movingVec.x < 0.0f && movingVec.y < 0 || movingVec.x > 0.0f && movingVec.y > 0) {
                    direction.z = -1;
                }
                if (direction.z != 0.0f && direction.x < 0.0f) {
                    direction.z *= -1;
                }
            }   
            // Turning is applied before the rigidbody check, so the character still rotates even
            // when it has no rigidbody.
            transform.Rotate(0f, movingVec.x * Time.deltaTime, 0f);
            if(!rigidbody) return;
            // Speed along the facing is stick y times 1.5. For example, y = 4 gives 6 units per
            // second. This overwrites the vertical velocity too, until the airborne rule below
            // changes it.
            rigidbody.velocity = direction * movingVec.y * 1.5f;
            // After more than a second airborne, y velocity is set from the z component forced to
            // be non-positive. For example, z = 4 gives y = -4, and z = -3 gives y = -3.
            if (inAirTime > 1.0f) {
                float newY = rigidbody.velocity.z;
                if (newY > 0.0f) {
                    newY *= -1.0f;
                }
                rigidbody.velocity = new Vector3(rigidbody.velocity.x, newY, rigidbody.velocity.z);
            }
        } else if (state == GoatState.kGoatStateExploding) {       
            // Pushes the body every physics step for as long as the state stays Exploding, which
            // ExplodeDown ends after 1.5 seconds.
            rigidbody.AddExplosionForce(200.0f, transform.position, 10f);            
        }
        // Both falling states get a downward push of 50000 times the step time. At a 0.02 second
        // step that is 1000 per step.
        if (state == GoatState.kGoatStateJumpingDown && state != GoatState.kGoatStateExploding && 
        state != GoatState.kGoatStateExplodingDown) {
            rigidbody.AddForce(Vector3.down * Time.deltaTime * 50000);                        
        } else if (state == GoatState.kGoatStateExplodingDown) {
            rigidbody.AddForce(Vector3.down * Time.deltaTime * 50000);
        } else if (state == GoatState.kGoatStateAttack) {
            rigidbody.velocity = Vector3.zero;
        }
    }
    
    /// <summary>
    /// Returns null until some instance has run Awake.
    /// </summary>
    public static GoatController SharedController() {
        return sharedInstance;
    }
    
    public GoatState State {
        get {
            return state;
        }
    }
    
    /// <summary>
    /// Returns the stored forward value, which Run and Walk have already scaled by 0.9.
    /// </summary>
    public float Speed {
        get {
            return movingVec.y;
        }
    }
    
    private IEnumerator BecomeIdleAgain(float delay) {
        yield return new WaitForSeconds(delay);
        BecomeIdle();
    }
    
    /// <summary>
    /// The state is moved to JumpingDown first because BecomeIdle refuses the Throw state. Without
    /// this step, a throw or tackle would never return to idle.
    /// </summary>
    private IEnumerator BecomeIdleAgain2(float delay) {
        yield return new WaitForSeconds(delay);
        state = GoatState.kGoatStateJumpingDown;
        BecomeIdle();
    }
    
    /// <summary>
    /// Accepted only from idle, walking or running while alive. The state is not changed. Clip 10
    /// plays, and GetToIdle restores the clip matching the state when the attack ends.
    /// </summary>
    public void Attack() {
        if (!hasDied) {
            if (state == GoatState.kGoatStateIdle || state == GoatState.kGoatStateRunning || state == GoatState.kGoatStateWalking) {
                float animTime = PlayAnimation(10);
                isAttackingAnim = true;
                StartCoroutine(GetToIdle(animTime));
            }
        }
    }
    
    public void BreathFire() {
    }
    
    private IEnumerator ToggleBreathFire(float delay) {
        yield return new WaitForSeconds(delay);
        isBreathingFire = false;        
        BecomeIdle();
    }
    
    /// <summary>
    /// Restores the clip matching whatever state is current when the attack ends. If the character
    /// has died or started a throw, nothing runs and isAttackingAnim stays true. Later Run, Walk
    /// and BecomeIdle calls then keep leaving the animation unchanged.
    /// </summary>
    private IEnumerator GetToIdle(float delay) {
        yield return new WaitForSeconds(delay);
        if (!hasDied && state != GoatState.kGoatStateThrow) {
            if (state == GoatState.kGoatStateIdle) {
                ShowSmokePuff(false);
                PlayAnimation(1);
            } else if (state == GoatState.kGoatStateRunning) {
                ShowSmokePuff(true);
                PlayAnimation(2);
            } else if (state == GoatState.kGoatStateWalking) {
                ShowSmokePuff(true);
                PlayAnimation(8);
            } 
            isAttackingAnim = false;
        }
    }
    
    /// <summary>
    /// The stick vector is scaled by 0.9, so (50, 10) is stored as (45, 9). It is stored on every
    /// call, so steering updates while already running. The state changes to Running from any state
    /// not listed, with the move sound started. The run clip and zero drag apply only when alive
    /// and not attacking.
    /// </summary>
    public void Run(Vector2 moveVelocity) {
        moveVelocity *= 0.9f;
        movingVec = moveVelocity;
        if (state != GoatState.kGoatStateRunning && state != GoatState.kGoatStateJumpingUp && 
        state != GoatState.kGoatStateJumpingDown && state != GoatState.kGoatStateAttack &&
            state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown && state != GoatState.kGoatStateThrow) {
            state = GoatState.kGoatStateRunning;
            SoundManager.SharedController().PlayGoatMove();
            if (!hasDied && !isAttackingAnim) {
                PlayAnimation(2);
                ShowSmokePuff(true);
                rigidbody.drag = 0.0f;
            }
        }
    }

    /// <summary>
    /// Same flow as Run but for walking, with clip 8. The stored vector is updated on every call
    /// even when the state is left unchanged.
    /// </summary>
    public void Walk(Vector2 moveVelocity) {
        moveVelocity *= 0.9f;
        movingVec = moveVelocity;
        if (state != GoatState.kGoatStateWalking && state != GoatState.kGoatStateJumpingUp && 
        state != GoatState.kGoatStateJumpingDown && state != GoatState.kGoatStateAttack &&
            state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown && state != GoatState.kGoatStateThrow) {
            state = GoatState.kGoatStateWalking;
            SoundManager.SharedController().PlayGoatMove();
            if (!hasDied && !isAttackingAnim) {
                PlayAnimation(8);
                
                ShowSmokePuff(true);
                rigidbody.drag = 0.0f;
            }
        }
    }
    
    /// <summary>
    /// Refused while already idle, dying, dead or throwing. Otherwise it stops the move sound and,
    /// when alive and not attacking, plays idle and sets drag 5 so the body slows down.
    /// </summary>
    public void BecomeIdle() {
        if (state != GoatState.kGoatStateIdle && state != GoatState.kGoatStateDying && 
        state != GoatState.kGoatStateDeath && state != GoatState.kGoatStateThrow) {
            state = GoatState.kGoatStateIdle;
            SoundManager.SharedController().StopGoatMove();
            if (!hasDied && !isAttackingAnim) {
                PlayAnimation(1);
                
                ShowSmokePuff(false);
                rigidbody.drag = 5;
            }
        }
    }
    
    private void ShowSmokePuff(bool show) {
    }
    
    /// <summary>
    /// Scores one struck object. Branches match by substring in order, so the first match wins.
    /// "Carrot", "Cargo" and "Cart" are tested before "Car" because they contain "Car",
    /// "Road_Barrier" before "Bar", "StreetlightCopter" before "Streetlight", and "Metal_Fance"
    /// before the general "Fence".
    /// </summary>
    public void Hit(GameObject obj, bool shouldHide = false) {
        // Hits are ignored only once the character is dead, dying or has died. Exploding states
        // fall through and still score.
        if (state == GoatState.kGoatStateExploding || state == GoatState.kGoatStateExplodingDown ||
            state == GoatState.kGoatStateDeath || state == GoatState.kGoatStateDying || 
            hasDied) {
            // A bomb or explosive hits right after Explode, so only a dead character's hits are refused.
            if (state == GoatState.kGoatStateDeath || state == GoatState.kGoatStateDying || hasDied) {
                return;
            }
        } else if (state == GoatState.kGoatStateExploding && state == GoatState.kGoatStateExplodingDown) {
            return;
        }
        #region Controller
        string objName = obj.name;
        #endregion
        // These defaults mean a name matching no branch still reaches UpdateScore with 0 points
        // and an empty label, and still goes to IncreaseAchievementCount.
        int score = 0;
        string label = string.Empty;
        GameObject effect = null;
        int missionNumber = 0;
        int envNumber = 0;
        if (Controller.SharedController()) {
            missionNumber = Controller.SharedController().missionNumber;
            envNumber = Controller.SharedController().envNumber;
        }
        // "Barrel3" uses its own sound instead of the barrel clip. "Barrel6" adds a water sound on
        // top of the barrel clip. Every barrel scores 1.
        if (objName.Contains("Barrel")) {
            score = 1;
            if (objName.Contains("Barrel6")) {
                SoundManager.SharedController().PlayWaterSound();
            }
            if (objName.Contains("Barrel3")) {
                SoundManager.SharedController().PlayBarrel3Sound();
            } else {
                SoundManager.SharedController().PlayBarrelClip();
            }
            label = "Barrel";
        } else if (objName.Contains("Carrot")) {
            score = 1;
            label = "Carrot";
            SoundManager.SharedController().PlayPumpkinCarrotSound();
            effect = cityEffects[9];
        }
        
        else if (objName.Contains("Cargo")) {
            score = 2;
            label = "Cargo";
            SoundManager.SharedController().PlayWoodSound();
        } else if (objName.Contains("Cart")) {
            score = 2;
            label = "Cart";
            
            SoundManager.SharedController().PlayCartSound();
        }

        else if (objName.Contains("Car")) {
            score = 10;
            label = "Car";

            SoundManager.SharedController().PlayCarHitClip();
            effect = cityEffects[8];
        } 
        
        else if (objName.Contains("Bench")) {
            score = 1;
            label = "Bench";
            
            SoundManager.SharedController().PlayBenchClip();
        } else if (objName.Contains("Hammock")) {
            score = 1;
            label = "Hammock";
            
            SoundManager.SharedController().PlayWoodSound();
        } else if (objName.Contains("Crate")) {
            score = 1;
            label = "Crate";
            SoundManager.SharedController().PlayCrateSound();
        } else if (objName.Contains("Pack")) {
            score = 1;
            label = "Pack";
            SoundManager.SharedController().PlayPackSound();
        } 
        else if (objName.Contains("Gas_Tank2")) {
        score = 5;
        label = "Gas Tank";

        SoundManager.SharedController().PlayMetalSound();
        } 
        
        else if (objName.Contains("Ladder")) {
            score = 2;
            label = "Ladder";
            
            SoundManager.SharedController().PlayLadderSound();
        } else if (objName.Contains("football")) {
            score = 100;
            label = "Football";
            
            effect = cityEffects[13];
            SoundManager.SharedController().PlayWoodSound();
        }
        else if (objName.Contains("Chair") || objName.Contains("chair")) {
            score = 2;
            label = "Chair";
            
            SoundManager.SharedController().PlayWoodSound();
        }
        else if (objName.Contains("Evac")) {
            score = 5;
            label = "Stairs";
            
            SoundManager.SharedController().PlayEvacSound();
        }
        else if (objName.Contains("Mouse") || objName.Contains("Raccoon") ||
        objName.Contains("Skunk") || objName.Contains("Squirrel")) {
            score = 100;
            label = "Rodent";
            
            effect = cityEffects[14];
            GameController.SharedController().IncreaseKillings();
        }
        else if (objName.Contains("Tiger")) {
        	score = 100;
        	label = "Tiger";
        	GameController.SharedController().IncreaseKillings();
        }
        else if (objName.Contains("Dalmatian")) {
        	score = 100;
        	label = "Dalmatian";
            GameController.SharedController().IncreaseKillings();
        }
        else if (objName.Contains("Monster Cat Bat")) {
        	score = 100;
        	label = "Cat Bat";
            SoundManager.SharedController().PlayCatBatSound();
            GameController.SharedController().IncreaseKillings();
        } 

        else if (objName.Contains("Stool") || objName.Contains("stool")) {
            score = 2;
            label = "Stool";

            SoundManager.SharedController().PlayWoodSound();
        } else if (objName.Contains("Sofa") || objName.Contains("sofa")) {
            score = 2;
            label = "Sofa";
            
            SoundManager.SharedController().PlayWoodSound();
        } else if (objName.Contains("Road_Barrier")) {
            score = 5;
            label = "Road Barrier";
            
            SoundManager.SharedController().PlayRoadBarrierClip();
        } else if (objName.Contains("Bar") || objName.Contains("bar")) {
            score = 5;
            label = "Bar";

            SoundManager.SharedController().PlayWoodSound();
        } else if (objName.Contains("Bed") || objName.Contains("bed")) {
            score = 5;
            label = "Bed";
            
            SoundManager.SharedController().PlayWoodSound();
        } else if (objName.Contains("Screen") || objName.Contains("screen")) {
            score = 5;
            label = "Screen";
            
            SoundManager.SharedController().PlayWoodSound();
        } else if (objName.Contains("Shelf") || objName.Contains("shelf")) {
            score = 5;
            label = "Shelf";
            
            SoundManager.SharedController().PlayWoodSound();
        } else if (objName.Contains("Sink") || objName.Contains("sink")) {
            score = 5;
            label = "Sink";
            
            SoundManager.SharedController().PlayWoodSound();
        } 
        else if (objName.Contains("NightStand")) {
            score = 5;
            label = "Night Stand";
            
            SoundManager.SharedController().PlayWoodSound();
        } else if (objName.Contains("Plant")) {
            score = 5;
            label = "Plant";
            
            SoundManager.SharedController().PlayWoodSound();
        } else if (objName.Contains("FlowerPot")) {
            score = 5;
            label = "Flower Pot";
            
            SoundManager.SharedController().PlayWoodSound();
        } 
        else if (objName.Contains("Lamp")) {
            score = 2;
            label = "Lamp";

            SoundManager.SharedController().PlayMetalSound();
            SoundManager.SharedController().PlayBoltClip();
            effect = cityEffects[4];
        }
        else if (objName.Contains("Rope")) {
            score = 2;
            label = "Rope";
            
            SoundManager.SharedController().PlayWoodSound();
        }
        else if (objName.Contains("Table")) {
            score = 2;
            label = "Table";
            
            SoundManager.SharedController().PlayTableSound();
        }
        else if (objName.Contains("Wheel")) {
            score = 2;
            label = "Wheel";
            
            SoundManager.SharedController().PlayWoodSound();
        } else if (objName.Contains("Lumber")) {
            score = 4;
            label = "Lumber";
            
            SoundManager.SharedController().PlayWoodSound();
        } else if (objName.Contains("Pumpkin")) {
            score = 2;
            label = "Pumpkin";
            
            SoundManager.SharedController().PlayPumpkinCarrotSound();
            effect = cityEffects[9];
        } else if (objName.Contains("Watermelon")) {
            score = 2;
            label = "Watermelon";
            
            SoundManager.SharedController().PlayWoodSound();
        } else if (objName.Contains("Watertank")) {
            score = 2;
            label = "Water Tank";
            
            SoundManager.SharedController().PlayWoodSound();
        } 
        else if (objName.Contains("Well")) {
            score = 5;
            label = "Well";
            
            SoundManager.SharedController().PlayWoodSound();
        } else if (objName.Contains("Rock")) {
            score = 2;
            label = "Rock";
            
            SoundManager.SharedController().PlayWoodSound();
        } else if (objName.Contains("Trough")) {
            score = 4;
            label = "Trough";
            SoundManager.SharedController().PlayWoodSound();
        } 
        else if (objName.Contains("Straw")) {
            score = 4;
            label = "Straw";

            if (objName.Contains("Straw2")) {
                effect = cityEffects[6];
            }
            SoundManager.SharedController().PlayWoodSound();
        }
        else if (objName.Contains("Pallet")) {
            score = 1;
            label = "Pallet";
            SoundManager.SharedController().PlayPalletClip();
        } else if (objName.Contains("Box")) {
            score = 1;
            label = "Box";

            if (objName.Contains("Box2")) {
                SoundManager.SharedController().PlayArrowRainSound();
            } else if (objName.Contains("Box1")) {
                effect = cityEffects[7];
                SoundManager.SharedController().PlayWoodSound();
            } else {
                SoundManager.SharedController().PlayWoodSound();
            }
        } else if (objName.Contains("Pipe")) {
            score = 5;
            label = "Pipe";
           
            SoundManager.SharedController().PlayMetalSound();
        }
        else if (objName.Contains("Signboard")) {
            score = 3;
            label = "Signboard";
            
            SoundManager.SharedController().PlaySignboardClip();
        } else if (objName.Contains("Boat")) {
            score = 3;
            label = "Boat";
            SoundManager.SharedController().PlayWoodSound();
        } else if (objName.Contains("Brazier")) {
            score = 3;
            label = "Brazier";
            
            SoundManager.SharedController().PlayBrazierSound();
        }else if (objName.Contains("BusStop")) {
            score = 3;
            label = "Bus Stop";
            
            SoundManager.SharedController().PlayBusStopClip();
        } else if (objName.Contains("Bucket")) {
            score = 2;
            label = "Bucket";
            
            SoundManager.SharedController().PlayBucketSound();
        } else if (objName.Contains("StreetlightCopter")) {
            score = 3;
            label = "Streetlight";
            
            SoundManager.SharedController().PlayMetalSound();
        } else if (objName.Contains("Streetlight")) {
            score = 3;
            label = "Streetlight";
            effect = cityEffects[4];
            SoundManager.SharedController().PlayBoltSound();
            SoundManager.SharedController().PlayMetalSound();
            
            lightPosts++;
            // The test is equality, so the meteor event runs once. It submits an achievement,
            // switches lights outside GamePlayScene2, shows the fire rain for 30 seconds before
            // destroying it, and shows "Meteor Shower" for 2 seconds.
            if (lightPosts == 20) {
                KTGameCenter.SharedCenter().SubmitAchievement(100, "FIRE_RAIN_ACHIEVEMENT_ID", true);
                if (!Application.loadedLevelName.Equals("GamePlayScene2")) {
                    GameController.SharedController().SwitchLights();
                }
                fireRainEffect.SetActive(true);
                Destroy(fireRainEffect, 30.0f);
                GameController.SharedController().msgLabel.gameObject.SetActive(true);
                GameController.SharedController().msgLabel.text = "Meteor Shower";
                StartCoroutine(HideMsgLabel());
            }
        } else if (objName.Contains("Tire")) {
            score = 1;
            label = "Tire";
            
            SoundManager.SharedController().PlayTireClip();
        } else if (objName.Contains("Cabbage")) {
            score = 1;
            label = "Cabbage";
            SoundManager.SharedController().PlayWoodSound();
        } else if (objName.Contains("Trex")) {
            score = 50;
            label = "T Rex";
            
            ShowBloodEffect();
            // The achievement is submitted on every T Rex hit, not only the first.
            KTGameCenter.SharedCenter().SubmitAchievement(100, "TREX_ACHIEVEMENT_ID", true);
            
        } else if (objName.Contains("DobermannLP")) {
            score = 50;
            label = "Doberman";
        } else if (objName.Contains("WolfLP")) {
            score = 50;
            label = "GreyHound";
        } else if (objName.Contains("Raptor")) {
            score = 50;
            label = "Raptor";
            ShowBloodEffect();
            raptorCount++;
            if (raptorCount == 2) {
                KTGameCenter.SharedCenter().SubmitAchievement(100, 
                "RAPTORS_ACHIEVEMENT_ID", true);
            }
        } else if (objName.Contains("Cliff")) {
            score = 2;
            label = "Cliff";
            
            SoundManager.SharedController().PlayWoodSound();
        } else if (objName.Contains("Shroom")) {
            label = string.Empty;
            effect = cityEffects[5];
            SoundManager.SharedController().PlayShroomSound();
            GameController.SharedController().IncreaseTime();

        } else if (objName.Contains("Trash")) {
            score = 1;
            label = "TrashCan";
            SoundManager.SharedController().PlayTrashClip();
        } else if (objName.Contains("Tree")) {
            score = 10;
            label = "Tree";
            
            SoundManager.SharedController().PlayTreeSound();
            SoundManager.SharedController().PlayFallingLeavesClip();
            effect = cityEffects[0];
        } else if (objName.Contains("Umbrella")  || objName.Contains("Unmbrella")) {
            score = 3;
            label = "Umbrella";
            SoundManager.SharedController().PlayWoodSound();
        } else if (objName.Contains("Powrbox")) {
            score = 2;
            label = "Powerbox";
            SoundManager.SharedController().PlayPowerBoxSound();
            effect = cityEffects[12];
        } 
        else if (objName.Contains("Gas_Banner")) {
            score = 15;
            label = "Gas Banner";
            SoundManager.SharedController().PlayMetalSound();
        }
        else if (objName.Contains("Grill")) {
            score = 2;
            label = "Grill";
            SoundManager.SharedController().PlayGrillSound();
        }
        else if (objName.Contains("Gas_bottle")) {
            score = 2;
            label = "Gas Bottle";
            SoundManager.SharedController().PlayGasBottleSound();
        }
        else if (objName.Contains("Metal_Fance") || objName.Contains("Metal_Fence2")) {
            score = 5;
            label = "Metal Fence";
            SoundManager.SharedController().PlayMetalFence();
            // The gastroid is activated only when one exists and the fence object carries the
            // exact tag "MetalFence".
            if (GameController.SharedController().gastroid && obj.tag.Equals("MetalFence")) {
                GameController.SharedController().gastroid.Activate();
            }
        } else if (objName.Contains("Fence") || objName.Contains("fence")) {
            score = 2;
            label = "Fence";
            
            SoundManager.SharedController().PlayWoodenFenceSound();
            effect = cityEffects[1];
        } else if (objName.Contains("Hydrant")) {
            score = 2;
            label = "Hydrant";
            
            SoundManager.SharedController().PlayMetalSound();
            GameController.SharedController().IncreaseHydrants();
        } 
        
        else if (objName.Contains("Hydrant1")) {
            score = 2;
            label = "Hydrant";

            SoundManager.SharedController().PlayMetalSound();
        }
        
        else if (objName.Contains("Mailbox")) {
            score = 2;
            label = "Mailbox";
            
            SoundManager.SharedController().PlayMailboxSound();
            effect = cityEffects[11];
        }

        else if (objName.Contains("Fishnet")) {
            score = 2;
            label = "Fishnet";
            
            SoundManager.SharedController().PlayMetalSound();
        } else if (objName.Contains("BeachNet")) {
            score = 2;
            label = "Beach Net";
            
            SoundManager.SharedController().PlayMetalSound();
        } else if (objName.Contains("Flowers")) {
            score = 2;
            label = "Flowers";
            
            SoundManager.SharedController().PlayFlowerSound();
        } else if (objName.Contains("Food")) {
            score = 2;
            label = "Food";
            
            SoundManager.SharedController().PlayWoodSound();
        } else if (objName.Contains("Garbage")) {
            score = 2;
            label = "Garbage";
            SoundManager.SharedController().PlayWoodSound();
        } 
        
        else if (objName.Contains("Car")) {
            score = 10;
            label = "Car";
            
            SoundManager.SharedController().PlayMetalSound();
            SoundManager.SharedController().PlayCarHitClip();
            effect = cityEffects[8];
        } else if (objName.Contains("Train")) {
            score = 30;
            label = "Train";
            
            SoundManager.SharedController().PlayMetalSound();
            effect = cityEffects[8];
        } else if (objName.Contains("Tash")) {
            score = 3;
            label = "Trash";
            SoundManager.SharedController().PlayTrashClip();
            
        } else if (objName.Contains("Plane")) {
            score = 50;
            label = "Plane";
            
            SoundManager.SharedController().PlayMetalSound();
            effect = cityEffects[8];
        } else if (objName.Contains("Huey") || objName.Contains("Helicopter")) {
            score = 50;
            label = "Helicopter";
            
            SoundManager.SharedController().PlayMetalSound();
            effect = cityEffects[8];
        } else if (objName.Contains("Container")) {
            score = 5;
            label = "Container";
            SoundManager.SharedController().PlayContainerSound();
            effect = cityEffects[10];
            containersCount++;
            // The storm starts at exactly the twentieth container, except in GamePlayScene4, where
            // Start has already turned on the full snow effect. It is destroyed after 30 seconds.
            if (containersCount == 20 && !Application.loadedLevelName.Equals("GamePlayScene4")) {
                snowStormEffect.SetActive(true);
                Destroy(snowStormEffect, 30.0f);
                GameController.SharedController().msgLabel.gameObject.SetActive(true);
                GameController.SharedController().msgLabel.text = "Snow Game";
                StartCoroutine(HideMsgLabel());
            }
        } 
        else if (objName.Contains("wall") || objName.Contains("Wall")) {
            score = 2;
            label = "Wall";
            
            SoundManager.SharedController().PlayWallSound();
            effect = cityEffects[2];
        } else if (objName.Contains("Billboard")) {
            score = 5;
            label = "Billboard";
            
            SoundManager.SharedController().PlayMetalSound();
        } else if (objName.Contains("Angela") || objName.Contains("Jadine") || 
        objName.Contains("Female")) {
            score = 15;
            label = "Woman";
            if (!objName.Contains("Ragdoll")) {
                ShowBloodEffect();
            }
            SoundManager.SharedController().PlayFemaleSound();
            if (Application.loadedLevelName.Equals("GamePlayScene4") ||
            Application.loadedLevelName.Equals("GamePlayScene5"))
                GameController.SharedController().IncreaseKillings();
        }        
        
        else if (objName.Contains("hana") || objName.Contains("mimi") || 
        objName.Contains("nana")) {
            score = 15;
            label = "Girl";
            ShowBloodEffect();
            totalKillings++;
            SoundManager.SharedController().PlayFemaleSound();
        } 
        
        else if (objName.Contains("woman")) {
            score = 15;
            label = "woman";
            ShowBloodEffect();
            totalKillings++;
            SoundManager.SharedController().PlayFemaleSound();
        } 
        
        else if (objName.Contains("Audience") || objName.Contains("Man") || 
        objName.Contains("man") || 
        objName.Contains("Male") || objName.Contains("Marine")) {
            score = 15;
            label = "Man";
            
            SoundManager.SharedController().PlayAudienceSound();
            if (!objName.Contains("Ragdoll")) {
                ShowBloodEffect();
            }
            totalKillings++;
            if (Application.loadedLevelName.Equals("GamePlayScene4") ||
            Application.loadedLevelName.Equals("GamePlayScene5"))
                GameController.SharedController().IncreaseKillings();
        } else if (objName.Contains("Monster")) {
            score = 20;
            label = "Monster";
            
            SoundManager.SharedController().PlayMonsterSound();
            ShowBloodEffect();
        } else if (objName.Contains("medieval")) {
            score = 15;
            label = "Knight";
            
            SoundManager.SharedController().PlayAudienceSound();
            ShowBloodEffect();
            totalKillings++;
            
        } else if (objName.Contains("Cow")) {
            score = 5;
            label = "Cow";
            
            SoundManager.SharedController().PlayAnimalSound();
        } else if (objName.Contains("Grizzly") || objName.Contains("Bear")) {
            score = 5;
            label = "Bear";
            
            SoundManager.SharedController().PlayAnimalSound();
        } else if (objName.Contains("Deer")) {
            score = 5;
            label = "Deer";
            ShowBloodEffect();
            SoundManager.SharedController().PlayAnimalSound();
        } else if (objName.Contains("Chicken")) {
            score = 2;
            label = "Chicken";
            ShowBloodEffect();
        } else if (objName.Contains("Cock")) {
            score = 2;
            label = "Cock";
            ShowBloodEffect();
        } else if (objName.Contains("Horse")) {
            score = 5;
            label = "Horse";
            SoundManager.SharedController().PlayHorseSound();
            ShowBloodEffect();
        } else if (objName.Contains("Sheep")) {
            score = 5;
            label = "Sheep";
            SoundManager.SharedController().PlayAnimalSound();
        } else if (objName.Contains("Corn")) {
            score = 1;
            label = "Corn";
            SoundManager.SharedController().PlayWoodSound();
        } else if (objName.Contains("T-72")) {
            score = 20;
            label = "Tank";
            SoundManager.SharedController().PlayT72Sound();
        } else if (objName.Contains("Jeep")) {
            score = 5;
            label = "Jeep";
            SoundManager.SharedController().PlayMetalSound();
        }
        // Effects are shared scene objects that are switched on and reused. Some kinds have their
        // child or themselves sent "Reset" first, and all are hidden four seconds later. A repeat
        // hit within those four seconds starts another timer, but the earlier timer still hides
        // the effect at its own deadline.
        if (effect != null) {
            effect.SetActive(true);
            if (effect.name.Contains("arrowRainBase")) {
                effect.transform.GetChild(0).gameObject.
                SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
            } else if (effect.name.Contains("sacredGround")) {
                effect.transform.GetChild(0).gameObject.
                SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
            } else if (effect.name.Contains("zombieGrab")) {
                effect.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
            }
            StartCoroutine(HideEffect(4.0f, effect));
        }
        
        // Milestone sounds play when the running human count sits at exactly 20 or 60.
        if (totalKillings == 20) {
            SoundManager.SharedController().PlayAnimals20Sound();
        } else if (totalKillings == 60) {
            SoundManager.SharedController().PlayAnimals60Sound();
        }
        // The label is blanked only after all branches, so explosion hits still add their score
        // and sounds but show no name.
        if (shouldHide) {
            label = string.Empty;
        }
        GameController.SharedController().UpdateScore(score, label);
        IncreaseAchievementCount(obj, score);
    }

    /// <summary>
    /// Hides the shared message label after two seconds, whichever event showed it last.
    /// </summary>
    private IEnumerator HideMsgLabel() {
        yield return new WaitForSeconds(2.0f);
        GameController.SharedController().msgLabel.gameObject.SetActive(false);
    }

    private void ShowBloodEffect() {
    }

    /// <summary>
    /// Only works in missions mode. The object name is reduced to the word used in the mission
    /// text. The hit counts only if that text contains the word, "Any " or "Points". Outside
    /// "Points" missions, an object already moved to layer 15 is not counted again. For example,
    /// with a target of 10, a "Points" mission, a count of 8 and a score of 5, the count becomes 13
    /// and is capped at 10. The label then shows "10/10" and the mission ends.
    /// </summary>
    private void IncreaseAchievementCount(GameObject obj, int score) {
        if (!Controller.SharedController()) {
            return;
        }
        if (Controller.SharedController().isMissions) {            
            string info = Controller.SharedController().GetMissionInfo();
            string objName = obj.name;
            // Names are mapped to the words used in mission text. Order matters: "Carrot" and
            // "Car1A" (Truck) come before the general "Car", "Streetlight" before the "tree" it
            // holds, and a Marine in scene 1 is "Marine" but elsewhere "People".
            if (objName.Contains("Metal_Fance1") || objName.Contains("Metal_Fence2")) {
                objName = "Metal Fence";
            } else if (objName.Contains("Box1")) {
                objName = "Box";
            } else if (objName.Contains("Trex")) {
                objName = "T Rex";
            } else if (objName.Contains("Doberman")) {
                objName = "Doberman";
            } else if (objName.Contains("Raptor")) {
                objName = "Raptor";
            }else if (objName.Contains("Metal")) {
                objName = "Metal";
            }else if (objName.Contains("Fence") || objName.Contains("fence")) {
                objName = "Fence";
            }else if (objName.Contains("BusStop")) {
                objName = "Bus Stop";
            }else if (objName.Contains("Sign")) {
                objName = "Sign";
            }else if (objName.Contains("Bench")) {
                objName = "Bench";
            }else if (objName.Contains("Carrot") || objName.Contains("carrot")) {
                objName = "Carrot";
            }else if (objName.Contains("Car1A") || objName.Contains("Car1B")) {
                objName = "Truck";
            }else if (objName.Contains("Car7A")) {
                objName = "Tractor";
            }else if (objName.Contains("Car")) {
                objName = "Car";
            }else if (objName.Contains("football")) {
                objName = "Football";
            }else if (objName.Contains("Hydrant")) {
                objName = "Hydrant";
            } else if (objName.Contains("Wall") || objName.Contains("wall")) {
                objName = "Wall";
            } else if (objName.Contains("Gas_Tank")) {
                objName = "Gas";
            } else if (objName.Contains("Marine") && 
            Application.loadedLevelName.Equals("GamePlayScene1")) {
                objName = "Marine";
            } else if (objName.Contains("Male") || objName.Contains("male") || 
            objName.Contains("Marine")) {
                objName = "People";
            } else if (objName.Contains("Streetlight")) {
                objName = "Streetlight";
            } else if (objName.Contains("Tree") || objName.Contains("tree")) {
                objName = "Tree";
            } else if (objName.Contains("Container") || objName.Contains("container")) {
                objName = "Container";
            } else if (objName.Contains("Trash") || objName.Contains("trash")) {
                objName = "Trash";
            } else if (objName.Contains("barrel") || objName.Contains("Barrel")) {
                objName = "Barrel";
            } else if (objName.Contains("Helicopter")) {
                objName = "Helicopter";
            } else if (objName.Contains("Horse")) {
                objName = "Horse";
            } else if (objName.Contains("Pack")) {
                objName = "Pack";
            } else if (objName.Contains("Plane")) {
                objName = "Plane";
            } else if (objName.Contains("Train")) {
                objName = "Train";
            } else if (objName.Contains("Umbrella")) {
                objName = "Umbrella";
            } else if (objName.Contains("Powrbox")) {
                objName = "Powerbox";
            } else if (objName.Contains("Trash")) {
                objName = "Trash";
            } else if (objName.Contains("T-72")) {
                objName = "Tank";
            } else if (objName.Contains("Huey")) {
                objName = "Helicopter";
            }
            // Any tag containing "MetalFence" overrides the mapped name, so those fences count for
            // mission text naming "Gastaroid".
            if (obj.tag.Contains("MetalFence") || obj.tag.Contains("MetalFence2")) {
                objName = "Gastaroid";
            }
            print("firstB= " + info.Contains(objName) + " second= " + info.Contains("Any ") + 
            " objName= " + objName + "  info= " + info + " tag= " + obj.tag);
            // A hit is refused when the mission text names none of the mapped word, "Any " or
            // "Points". It is also refused when the object is already on layer 15, except in
            // "Points" missions, where every hit adds its score.
            if ((!info.Contains(objName) && !info.Contains("Any ") && 
            !info.Contains("Points")) || 
            (obj.layer == 15 && !info.Contains("Points"))) {
                return;
            }
            if (info.Contains("Points")) {
                achCount += score;
            } else {
                achCount++;
            }
            // Moving the object to layer 15 marks it as counted. It also changes which layer masks
            // and collision settings apply to it from now on.
            obj.layer = 15;
            if (achCount > Controller.SharedController().GetMissionCount()) {
                achCount = Controller.SharedController().GetMissionCount();
            }
            coinLabel.text = achCount + "/" +  Controller.SharedController().GetMissionCount();
            #region Controller
            print("achCount= " + achCount + " name= " + objName);
            #endregion
            // Reaching the target ends the mission each time the check passes. The fireworks are
            // shown only once and only if they are not already active, and they hide after four
            // seconds.
            if (achCount >= Controller.SharedController().GetMissionCount()) {
                GameController.SharedController().EndMissions(false);
                if (fireworks && !isFireworksPlayed && !fireworks.activeSelf) {
                    isFireworksPlayed = true;
                    fireworks.SetActive(true);
                    StartCoroutine(HideEffect(4.0f, fireworks));
                }
            }
        }
    }
    
    private IEnumerator HideEffect(float delay, GameObject effect) {
        yield return new WaitForSeconds(delay);
        effect.SetActive(false);
    }
    
    /// <summary>
    /// The public jump always uses clip 9, which is the only clip that schedules the switch to
    /// falling.
    /// </summary>
    public void Jump() {
        Jump(9);
    }
    
    /// <summary>
    /// A tackle stops the body, enters Throw and plays clip 12. BecomeIdleAgain2 returns the
    /// character to idle when the clip ends. Each tackle is counted for the missions checked below.
    /// </summary>
    public void Jump2() {
        if (state != GoatState.kGoatStateJumpingUp && state != GoatState.kGoatStateDeath 
        && state != GoatState.kGoatStateJumpingDown && state != GoatState.kGoatStateThrow) {
            rigidbody.velocity = Vector3.zero;
            state = GoatState.kGoatStateThrow;
            float time = PlayAnimation(12);
            tackleCount++;
            ShowSmokePuff(false);
            #region Controller
            if (Controller.SharedController() && Controller.SharedController().isMissions) {
                int missionNumber = Controller.SharedController().missionNumber;
                int envNumber = Controller.SharedController().envNumber;
                // Only these environment and mission pairs count tackles, for example environment
                // 4 with mission 8. The mission ends one second after the count equals the target,
                // and the equality means a later tackle does not end it again.
                if ((envNumber == 2 && missionNumber == 3) || (envNumber == 2 && missionNumber == 6)
                    || (envNumber == 4 && missionNumber == 3) ||
                    (envNumber == 4 && missionNumber == 8) ||
                    (envNumber == 6 && missionNumber == 3)) {
                    if (Controller.SharedController().GetMissionCount() == tackleCount) {
                        StartCoroutine(EndMissions());
                    }
                }
            }
            #endregion
            StopCoroutine("BecomeIdleAgain2");
            StartCoroutine(BecomeIdleAgain2(time));
        }
    }
    #region Controller
    private IEnumerator EndMissions() {
        yield return new WaitForSeconds(1.0f);
        GameController.SharedController().EndMissions(false);
    }
    #endregion
    /// <summary>
    /// Accepted unless already jumping, dead or throwing. It sets drag to 0 and applies a 500
    /// upward impulse. With clip 9, the state turns to JumpingDown at half the clip length, for
    /// example after 0.6 seconds for a 1.2-second clip. FixedUpdate then pulls the body down, and
    /// OnCollisionEnter handles the landing.
    /// </summary>
    private void Jump(int animNumber) {
        if (state != GoatState.kGoatStateJumpingUp && state != GoatState.kGoatStateDeath 
        && state != GoatState.kGoatStateJumpingDown && state != GoatState.kGoatStateThrow) {
            state = GoatState.kGoatStateJumpingUp;
            float time = PlayAnimation(animNumber);
            ShowSmokePuff(false);
            SoundManager.SharedController().PlayGoatJumpSound();
            rigidbody.drag = 0;
            rigidbody.AddForce(Vector3.up * 500, ForceMode.Impulse);
            if (animNumber == 9) {
                StartCoroutine(JumpDown(time * 0.5f));
            }
        }
    }
    
    /// <summary>
    /// Picks the running clip if the state is still Running, otherwise idle, unless a throw has
    /// begun.
    /// </summary>
    private IEnumerator ChangeToNormalAnim(float delay) {
        yield return new WaitForSeconds(delay);
        if (state == GoatState.kGoatStateRunning) {
            ShowSmokePuff(true);
            PlayAnimation(2);
        } else if (state != GoatState.kGoatStateThrow){
            ShowSmokePuff(false);
            PlayAnimation(1);
        }
    }
    
    /// <summary>
    /// Changes only a jump still rising, so a landing or another action in the meantime is left as
    /// it is.
    /// </summary>
    private IEnumerator JumpDown(float delay) {
        yield return new WaitForSeconds(delay);
        if (state == GoatState.kGoatStateJumpingUp) {
            state = GoatState.kGoatStateJumpingDown;
        }
    }
    
    /// <summary>
    /// Exploding plays clip 5 while FixedUpdate applies explosion force. After 1.5 seconds the
    /// state becomes ExplodingDown, which pushes the body down until terrain contact sets Death.
    /// Repeat calls are ignored while exploding or dead.
    /// </summary>
    public void Explode() {
        if (state != GoatState.kGoatStateDeath && state != GoatState.kGoatStateExploding
        && state != GoatState.kGoatStateExplodingDown) {
            state = GoatState.kGoatStateExploding;
            PlayAnimation(5);
            StartCoroutine(ExplodeDown(1.5f));
        }
    }
    
    private IEnumerator ExplodeDown(float delay) {
        yield return new WaitForSeconds(delay);
        if (state == GoatState.kGoatStateExploding) {
            state = GoatState.kGoatStateExplodingDown;
        }
    }
    
    /// <summary>
    /// Enumerates the model's Animation component. Its order defines the clip indices used
    /// throughout this class.
    /// </summary>
    private void GetAllAnimations() {
        foreach (AnimationState animState in model.animation) {
            animations.Add(animState.name);
        }
    }
    
    /// <summary>
    /// Stops the body, enters Throw and plays clip 11. The bomb is created at 45% of the clip, for
    /// example at 0.9 seconds of a 2-second clip. The character goes idle at the clip's end through
    /// BecomeIdleAgain2.
    /// </summary>
    public void Throw() {
        if (state != GoatState.kGoatStateJumpingUp && state != GoatState.kGoatStateDeath 
        && state != GoatState.kGoatStateJumpingDown && state != GoatState.kGoatStateThrow) {
            rigidbody.velocity = Vector3.zero;
            state = GoatState.kGoatStateThrow;
            float time = PlayAnimation(11);
            StopCoroutine("BecomeIdleAgain2");
            StartCoroutine(BecomeIdleAgain2(time));
            StartCoroutine(HideFootball(time * 0.45f));
            StartCoroutine(CreateBomb(time * 0.45f));
            ShowSmokePuff(false);
        }
    }
    
    private IEnumerator CreateBomb(float delay) {
        yield return new WaitForSeconds(delay);
        GameController.SharedController().InitalizeBomb();
    }
    
    private IEnumerator HideFootball(float delay) {
        yield return new WaitForSeconds(delay);
    }
    
    /// <summary>
    /// Stops every clip before crossfading, so the fade starts from a stopped state. The return
    /// value is the clip's length in seconds, which callers use as their timer. An index beyond the
    /// list throws an out-of-range exception.
    /// </summary>
    public float PlayAnimation(int index) {
        model.animation.Stop();   
        model.animation.CrossFade(animations[index]);
        return model.animation.GetClip(animations[index]).length;
    }
    
    /// <summary>
    /// From any state outside exploding, dying, dead or throwing, the state is set to Idle. With
    /// on-screen controls it then calls Run with a zero vector, which moves the state from Idle to
    /// Running at standstill. Otherwise it calls BecomeIdle, which returns at once because the
    /// state is already Idle.
    /// </summary>
    private IEnumerator GetBackToNormal(float delay) {
        yield return new WaitForSeconds(delay);
        if (state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown &&
        state != GoatState.kGoatStateDeath && state != GoatState.kGoatStateDying && state != GoatState.kGoatStateThrow) {
            state = GoatState.kGoatStateIdle;
            if (GameController.SharedController().isUsingControls) {
                Run(Vector2.zero);
            } else if (state != GoatState.kGoatStateThrow) {
                BecomeIdle();
            }
        }
    }
    
    /// <summary>
    /// Calls BecomeIdle after the delay unless throwing. BecomeIdle refuses the Death state set on
    /// an explosion landing.
    /// </summary>
    private IEnumerator GetBackExplodeNormal(float delay) {
        yield return new WaitForSeconds(delay);
        if (state != GoatState.kGoatStateThrow) {
            BecomeIdle();
        }
    }
    
    private void MakeAnimationLoopable(bool loopable) {
        if (loopable) {
            model.animation.wrapMode = WrapMode.Loop;
        } else {
            model.animation.wrapMode = WrapMode.Once;
        }
    }
    
    /// <summary>
    /// Raises the capsule's center to 1.5. The check skips the assignment when it already holds
    /// that value.
    /// </summary>
    private void SetOnSand() {
        if (capsuleCollider.center.y != 1.5f) {
            capsuleCollider.center = new Vector3(capsuleCollider.center.x, 1.5f, capsuleCollider.center.z);
        }
    }
    
    /// <summary>
    /// Raises the capsule's center to 2.3, again skipping the assignment when already set.
    /// </summary>
    private void SetOnWater() {
        if (capsuleCollider.center.y != 2.3f) {
            capsuleCollider.center = new Vector3(capsuleCollider.center.x, 2.3f, capsuleCollider.center.z);
        }
    }
    
    /// <summary>
    /// Marks the character as dead without changing its state, plays clip 0 and sets drag 5. It is
    /// refused while dead, dying or exploding.
    /// </summary>
    public void CreateRagdoll() {
        if (state != GoatState.kGoatStateDeath && state != GoatState.kGoatStateExploding &&
        state != GoatState.kGoatStateExplodingDown && state != GoatState.kGoatStateDying) {
            hasDied = true;
            PlayAnimation(0);
            ShowSmokePuff(false);
            rigidbody.drag = 5;
        }
    }
    
    /// <summary>
    /// Sets the final Death state after the delay. From then on Jump, Explode and CreateRagdoll
    /// refuse to act.
    /// </summary>
    private IEnumerator DieComplete(float delay) {
        yield return new WaitForSeconds(delay);
        state = GoatState.kGoatStateDeath;
        hasDied = true;
    }
    
    /// <summary>
    /// Compares against the position from the previous call and then stores the current one, so the
    /// result depends on how often it is called.
    /// </summary>
    private bool IsGoingDown() {
        if (transform.position.y < prevYPos) {
            prevYPos = transform.position.y;
            return true;
        } else {
            prevYPos = transform.position.y;
            return false;
        }
    }
    
    /// <summary>
    /// Casts a 1-unit ray down, hitting only layer 13. Over a PalletTag object below height 5.5, it
    /// asks the pallet to Elevate every frame and reports true. At or above 5.5 it asks it to
    /// StopElevate. For example, at y 5.45 it elevates, Update lifts the character to 5.55, the
    /// next check stops the pallet, and Update caps y at 5.5.
    /// </summary>
    private bool IsOnPallet() {
        RaycastHit hit;
        int layerMask = 1 << 13;
        if (Physics.Raycast(transform.position, Vector3.down, out hit, 1.0f, layerMask)) {
            if (hit.transform.tag == "PalletTag") {
                onPallet = true;
                if (transform.position.y < 5.5f) {
                    hit.transform.gameObject.GetComponent<PalletScript>().Elevate();
                    return true;
                } else {
                    hit.transform.gameObject.GetComponent<PalletScript>().StopElevate();
                    return false;
                }
            } else {
                onPallet = false;
                return false;
            }
        } else {
            onPallet = false;
            return false;
        }
    }
}
