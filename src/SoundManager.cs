/*
 * Plays the game's sound effects as one-shot clips at the manager's position, through a single
 * instance that survives scene loads and is reached via current.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	
	public static SoundManager current = null;

	public AudioClip ClickSound;
	public AudioClip CoconutSound;
	public AudioClip MonkeyLaugh;
	public AudioClip SnakeAttack;
	public AudioClip CoinSound;
	public AudioClip ArrowShoot;
	public AudioClip PauseSound;
	public AudioClip LevelClearedSound;
	public AudioClip StarSound;
	public AudioClip LevelUnlockSound;
	public AudioClip FlapSound;
	public AudioClip HitSound;

	void Awake(){
		current = this;		
		DontDestroyOnLoad(this);
	}

	public void PlayClickSound(){
		PlaySound(ClickSound);
	}

	public void PlaySnakeAttackSound(){
		PlaySound(SnakeAttack);
	}

	public void PlayMonkeyLaugh(){
		PlaySound(MonkeyLaugh);
	}

	public void PlayCoconutSound(){
		PlaySound(CoconutSound);
	}

	public void PlayCoinSound(){
		PlaySound(CoinSound);
	}

	public void PlayArrowShoot(){
		PlaySound(ArrowShoot);
	}

	public void PlayPauseSound(){
		PlaySound(PauseSound);
	}

	public void PlayLevelClearedSound(){
		PlaySound(LevelClearedSound);
	}

	public void PlayStarSound(){
		PlaySound(StarSound);
	}

	public void PlayLevelUnlockSound(){
		PlaySound(LevelUnlockSound);
	}

	public void PlayFlapSound(){
		PlaySound(FlapSound);
	}

	public void PlayHitSound(){
		PlaySound(HitSound);
	}

	public void PlaySound(AudioClip Sound){
		// Util.SoundVolume is divided by 100 to give the 0–1 volume PlayClipAtPoint takes, so a
		// setting of 50 plays at half volume.
		AudioSource.PlayClipAtPoint(Sound, transform.position, Util.SoundVolume/100f);
	}
}
