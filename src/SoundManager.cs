/*
 * Plays the game's sounds through a few shared AudioSources, reached from a static instance. Awake
 * picks the background track from a value saved in PlayerPrefs and advances it, so successive
 * scene loads rotate the music. When a Controller exists, Start runs a delayed intro clip and then
 * a repeating ambient clip every 20 seconds, picking between two clips by the Controller's
 * dinoNumber. Most Play methods assign a clip to hitSource or effects2Source and restart it, so a
 * new sound on the same source cuts off the one before.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour
{
	/// <summary>
	/// hitSource serves the impact sounds and effects2Source the one-off effects. effectsSource
	/// carries the intro and ambient clips, countDownSource keeps its own clip, and
	/// backgroundSource carries the music.
	/// </summary>
	public AudioSource backgroundSource, musicSource, effectsSource, hitSource, countDownSource, effects2Source;
	public AudioClip[] goatSounds;
	public AudioClip goatJumpClip, metalCollisionClip, treeSound, cheerSound, fallingLeavesClip, horseClip;
	public AudioClip[] startingClips;
	public AudioClip missionCompleteSound, waterClip, boltClip, otherCollisionClip, barrelClip, barrel3Clip, benchClip, busStopClip, carClip, metalFenceClip, palletClip, roadBarrierClip, signboardClip, tireClip, trashClip, grillClip, pumpkinCarrotClip, containerClip, packClip, lightsOutClip, monsterClip, mailboxClip, powerboxClip, footballClip, evacClip, ladderClip, gasBottleClip, t72Clip, wallClip, woodenFenceClip, catBatClip;
	public AudioClip[] audienceSounds, femaleSounds, animalSounds, backgroundMusics;

    public AudioClip[] explosionSounds;

	/// <summary>
	/// Set by the first SoundManager to run Awake, and later instances leave it unchanged.
	/// SharedController returns null until some instance has woken.
	/// </summary>
	private static SoundManager sharedInstance;

	void Awake()
	{
		if(sharedInstance == null)          
			sharedInstance = this;

		hitSource.volume = 0.5f;

        // GetInt returns 0 when MusicKey was never saved, so the first run plays track 0.
        int trackIndex = PlayerPrefs.GetInt("MusicKey");

		backgroundSource.volume = 0.4f;
		backgroundSource.clip = backgroundMusics[trackIndex];
		backgroundSource.Play();

		// Advances the saved index for the next load and wraps after three tracks. A stored 2
		// plays track 2 and saves 0, so backgroundMusics needs at least three entries.
		++trackIndex;

        if( trackIndex == 3 )
            trackIndex = 0;

        PlayerPrefs.SetInt("MusicKey", trackIndex);
        PlayerPrefs.Save();
	}
	
	// Use this for initialization
	void Start ()
	{
        // Without a Controller no intro or ambient clip is scheduled, so PlayRandomSound, which
        // reads the Controller, never runs.
        if(Controller.SharedController())
            StartCoroutine(PlayStartingClip());
        else
            backgroundSource.volume = 0.4f;
	}
	
	IEnumerator PlayStartingClip()
	{
		yield return new WaitForSeconds(2);

        int index = 0;

        // A dinoNumber above 2 selects the second intro clip, and PlayRandomSound makes the same
        // choice in goatSounds.
        if( Controller.SharedController().dinoNumber > 2 )
            index = 1;

		effectsSource.clip = startingClips[index];
		effectsSource.Play();
		// The first ambient clip plays after 20 seconds and then every 20 seconds. It is invoked
		// by method name, so renaming PlayRandomSound silently stops it.
		InvokeRepeating("PlayRandomSound", 20, 20);
		StartCoroutine(IncreaseVolume());
	}
	
	IEnumerator IncreaseVolume()
	{
		// Waits for the intro clip's full length before setting the music volume.
		yield return new WaitForSeconds(effectsSource.clip.length);
		backgroundSource.volume = 0.4f;
	}
	
	public void PlayGoatMove()
	{
	}
	
	public void PlayWaterSound()
	{
		effects2Source.clip = waterClip;
		effects2Source.Play();
	}
	
	public void PlayBreathFireSound()
	{
		// Plays whatever clip effects2Source last received, such as the water clip after
		// PlayWaterSound, because no clip is assigned here.
		effects2Source.Play();
	}
	
	public void PlayBox1Sound()
	{
		// Replays the clip hitSource last received, because PlayBox1Sound and PlayStrawSound
		// assign none.
		hitSource.Play();
	}
	
	public void PlayStrawSound()
	{
		hitSource.Play();
	}
	
	public void PlayPackSound()
	{
		hitSource.clip = packClip;
		hitSource.Play();
	}
	
	public void PlayArrowRainSound()
	{
		effects2Source.Play();
	}
	
	public void PlayFallingLeavesClip()
	{
		effects2Source.clip = fallingLeavesClip;
		effects2Source.Play();
	}
	
	public void PlayShroomSound()
	{
		effects2Source.Play();
	}
	
	public void PlayPumpkinCarrotSound()
	{
		hitSource.clip = pumpkinCarrotClip;
		hitSource.Play();
	}
	
	public void PlayMetalSound()
	{
		hitSource.clip = metalCollisionClip;
		hitSource.Play();
	}
	
	public void PlayWoodSound()
	{
		hitSource.clip = otherCollisionClip;
		hitSource.Play();
	}
	
	public void PlayTreeSound()
	{
		hitSource.clip = treeSound;
		hitSource.Play();
	}
	
	public void PlayCheerSound()
	{
		hitSource.clip = cheerSound;
		hitSource.Play();
	}
	
	public void PlayExplosionSound()
	{
        // Random.Range with int bounds excludes the upper bound, so any index from 0 to Length-1
        // can come out. An empty array gives 0, and the indexing then fails.
        effects2Source.clip = explosionSounds[Random.Range(0, explosionSounds.Length)];
		effects2Source.Play();
	}
	
	public void PlayAudienceSound()
	{
		hitSource.clip = audienceSounds[Random.Range(0, audienceSounds.Length)];
		hitSource.Play();
	}
	
	public void PlayCountDownSound()
	{
		// countDownSource keeps the clip it was given in the scene, because nothing here assigns
		// one.
		countDownSource.Play();
	}
	
	public void PlayContainerSound()
	{
		hitSource.clip = containerClip;
		hitSource.Play();
	}
	
	public void StopGoatMove()
	{
	}
	
	public void PlayBoltClip()
	{
		
	}
	
	public void PlayTimeIncrementSound()
	{
		
	}
	
	public void PlayGrillSound()
	{
		hitSource.clip = grillClip;
		hitSource.Play();
	}
	
	void PlayRandomSound()
	{
		int num = 0;
		
		if(Controller.SharedController().dinoNumber > 2)
        {
            num = 1;
			// The volume is raised to 1 here and never lowered, so later clips on effectsSource
			// also play at 1.
			effectsSource.volume = 1;
        }
		
		effectsSource.clip = goatSounds[num];
		effectsSource.Play();			
	}
	
	public void PlayCowSound()
	{
		
	}
	
	public void PlayHorseSound()
	{
		hitSource.clip = horseClip;
		hitSource.Play();
	}
	
	public void PlayNeighSound()
	{
		
	}
	
	public void PlayBucketSound()
	{
		
	}
	
	public void PlayBrazierSound()
	{
		
	}
	
	public void PlayBarrel1Sound()
	{
		
	}
	
	public void PlayBarrel2Sound()
	{
		
	}
	
	public void PlayTableSound()
	{
		
	}
	
	public void PlayCrateSound()
	{
		
	}
	
	public void PlayCoinSound()
	{
		
	}
	
	public void PlayCartSound()
	{
		
	}
	
	public void PlayFlowerSound()
	{
		
	}
	
	public void PlayMissionCompleteSound()
	{
		effects2Source.clip = missionCompleteSound;
		effects2Source.Play();
	}
	
	public void PlayFemaleSound()
	{
		hitSource.clip = femaleSounds[Random.Range(0, femaleSounds.Length)];
		hitSource.Play();
	}
	
	public void PlayAnimalSound()
	{
		hitSource.clip = animalSounds[Random.Range(0, animalSounds.Length)];
		hitSource.Play();
	}
	
	public void PlayCarHitClip()
	{
		hitSource.clip = carClip;
		hitSource.Play();
	}
	
	public void PlaySharkSound()
	{
		
	}
	
	public void PlayAnimals20Sound()
	{
		
	}
	
	public void PlayAnimals60Sound()
	{
		
	}
	
	public void PlayGameOverSound()
	{
		
	}
	
	public void PlayHeartSound()
	{
		
	}
	
	public void PlayPoopSound()
	{
		
	}
	
	public void PlayBoltSound()
	{
		effects2Source.clip = boltClip;
		effects2Source.Play();
	}
	
	public void PlayBarrelClip()
	{
		hitSource.clip = barrelClip;
		hitSource.Play();
	}
	
	public void PlayBarrel3Sound()
	{
		hitSource.clip = barrel3Clip;
		hitSource.Play();
	}
	
	public void PlayBenchClip()
	{
		hitSource.clip = benchClip;
		hitSource.Play();
	}
	
	public void PlayBusStopClip()
	{
		hitSource.clip = busStopClip;
		hitSource.Play();
	}
	
	public void PlayMetalFence()
	{
		hitSource.clip = metalFenceClip;
		hitSource.Play();
	}
	
	public void PlayPalletClip()
	{
		hitSource.clip = palletClip;
		hitSource.Play();
	}
	
	public void PlayRoadBarrierClip()
	{
		hitSource.clip = roadBarrierClip;
		hitSource.Play();
	}
	
	public void PlaySignboardClip()
	{
		hitSource.clip = signboardClip;
		hitSource.Play();
	}
	
	public void PlayTireClip()
	{
		hitSource.clip = tireClip;
		hitSource.Play();
	}
	
	public void PlayTrashClip()
	{
		hitSource.clip = trashClip;
		hitSource.Play();
	}
	
	public void PlayGoatJumpSound()
	{
		effects2Source.clip = goatJumpClip;
		effects2Source.Play();
	}
	
	public void PlayMonsterSound()
	{
		hitSource.clip = monsterClip;
		hitSource.Play();
	}
	
	public void PlayMailboxSound()
	{
		hitSource.clip = mailboxClip;
		hitSource.Play();
	}
	
	public void PlayPowerBoxSound()
	{
		hitSource.clip = powerboxClip;
		hitSource.Play();
	}
	
	public void PlayEvacSound()
	{
		hitSource.clip = evacClip;
		hitSource.Play();
	}
	
	public void PlayFootballSound()
	{
		effects2Source.clip = footballClip;
		effects2Source.Play();
	}
	
	public void PlayLadderSound()
	{
		hitSource.clip = ladderClip;
		hitSource.Play();
	}
	
	public void PlayGasBottleSound()
	{
		hitSource.clip = gasBottleClip;
		hitSource.Play();
	}
	
	public void PlayT72Sound()
	{
		hitSource.clip = t72Clip;
		hitSource.Play();
	}
	
	public void PlayWallSound()
	{
		hitSource.clip = wallClip;
		hitSource.Play();
	}
	
	public void PlayWoodenFenceSound()
	{
		hitSource.clip = woodenFenceClip;
		hitSource.Play();
	}
	
	public void PlayCatBatSound()
	{
		hitSource.clip = catBatClip;
		hitSource.Play();
	}
	
	public static SoundManager SharedController()
	{
		return sharedInstance;
	}
}
