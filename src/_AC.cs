/*
 * Runs the game's audio as a singleton component. Awake builds two looping music sources, four
 * looping sound-loop sources and one one-shot source as child objects, then applies the saved
 * volumes. Each music change flips which music source is active and crossfades the two. Looped
 * sounds take slots in turn and are faded by a coroutine until their flag is cleared. A clamped
 * intensity counter is turned into an index that is bounded by the length of section1Music.
 */
using System.Collections;
using System.Collections.Generic;
using Rewired;
using UnityEngine;

public class _AC : MonoBehaviour
{
	[HideInInspector]
	public float masterVolume;

	[HideInInspector]
	public float SFXVolume;

	[HideInInspector]
	public int unlockAudioCount;

	[Header("Music")]
	public AudioClip titleTheme;

	public AudioClip creditsMusic;

	public AudioClip bossMusic;

	public AudioClip bossMusicCalm;

	public AudioClip[] section1Music;

	public AudioClip[] section2Music;

	public AudioClip[] section3Music;

	public AudioClip[] section4Music;

	public AudioClip[] bonusMusic;

	[Header("SFX")]
	public AudioClip[] bossHit;

	public AudioClip bossSpawn1;

	public AudioClip bossSpawn2;

	public AudioClip bossSpawn3;

	public AudioClip bossSpawn4;

	public AudioClip bossBeam;

	public AudioClip bossDie;

	public AudioClip bossStomp;

	public AudioClip bossWall;

	public AudioClip bossBonk;

	public AudioClip bossBounce;

	public AudioClip bossCrush;

	public AudioClip[] enemyDie;

	public AudioClip getCollectible;

	public AudioClip getKey;

	public AudioClip keyUnlock;

	public AudioClip levelStart;

	public AudioClip levelWin;

	public AudioClip menuSelect;

	public AudioClip menuConfirm;

	public AudioClip[] playerDie;

	public AudioClip playerJump;

	public AudioClip playerLand;

	public AudioClip playerRotate;

	public AudioClip playerBonk;

	public AudioClip turretTarget;

	public AudioClip turretFire;

	public AudioClip projectileExplode;

	public AudioClip portal;

	public AudioClip skipUse;

	public AudioClip skipFail;

	[Header("Wall SFX")]
	public AudioClip section1BlueWall;

	public AudioClip section1GreenWall;

	public AudioClip section1RedWall;

	public AudioClip section1YellowWall;

	public AudioClip section2BlueWall;

	public AudioClip section2GreenWall;

	public AudioClip section2RedWall;

	public AudioClip section2YellowWall;

	public AudioClip section3BlueWall;

	public AudioClip section3GreenWall;

	public AudioClip section3RedWall;

	public AudioClip section3YellowWall;

	public AudioClip section4BlueWall;

	public AudioClip section4GreenWall;

	public AudioClip section4RedWall;

	public AudioClip section4YellowWall;

	public AudioClip bonusBlueWall;

	public AudioClip bonusGreenWall;

	public AudioClip bonusRedWall;

	public AudioClip bonusYellowWall;

	[Header("Beam SFX")]
	public AudioClip section2BlueBeam;

	public AudioClip section2GreenBeam;

	public AudioClip section2RedBeam;

	public AudioClip section2YellowBeam;

	public AudioClip section3BlueBeam;

	public AudioClip section3GreenBeam;

	public AudioClip section3RedBeam;

	public AudioClip section3YellowBeam;

	public AudioClip section4BlueBeam;

	public AudioClip section4GreenBeam;

	public AudioClip section4RedBeam;

	public AudioClip section4YellowBeam;

	public AudioClip bonusBlueBeam;

	public AudioClip bonusGreenBeam;

	public AudioClip bonusRedBeam;

	public AudioClip bonusYellowBeam;

	private AudioSource[] musicSources;

	private AudioSource sfxSource;

	/// <summary>
	/// Is 0 or 1; the source at 1 minus this index is the one fading out or silent.
	/// </summary>
	private int activeMusicSourceIndex;

	/// <summary>
	/// True while AnimateMusicCrossfade runs; updateAudioVolume then leaves the source volumes to
	/// the coroutine, which reads masterVolume on every step.
	/// </summary>
	private bool musicCrossfadeActive;

	private AudioSource[] soundLoopSources;

	/// <summary>
	/// Per loop slot, 1 keeps playBeamLoop holding the sound and 0 lets it fade out and stop.
	/// </summary>
	private int[] soundLoopActive;

	/// <summary>
	/// Last slot handed out; it starts at 0, so the first playSoundLoop uses slot 1.
	/// </summary>
	private int activeBeamSourceIndex;

	/// <summary>
	/// Never negative; modifyIntensity lowers it by 35 whenever it passes 50.
	/// </summary>
	private int musicIntensity;

	public bool intensityStayedLow;

	public static _AC instance;

	private void Awake()
	{
		instance = this;
		unlockAudioCount = 0;
		musicIntensity = 0;
		intensityStayedLow = true;
		musicSources = new AudioSource[2];
		soundLoopSources = new AudioSource[4];
		soundLoopActive = new int[4];
		for (int i = 0; i < 2; i++)
		{
			GameObject musicSourceObject = new GameObject("MusicSource" + (i + 1));
			musicSources[i] = musicSourceObject.AddComponent<AudioSource>();
			musicSources[i].loop = true;
			musicSourceObject.transform.parent = transform;
		}
		for (int j = 0; j < 4; j++)
		{
			GameObject beamSourceObject = new GameObject("BeamAudioSource" + (j + 1));
			soundLoopSources[j] = beamSourceObject.AddComponent<AudioSource>();
			soundLoopSources[j].loop = true;
			beamSourceObject.transform.parent = transform;
		}
		GameObject sfxSourceObject = new GameObject("SFXSource");
		sfxSource = sfxSourceObject.AddComponent<AudioSource>();
		sfxSourceObject.transform.parent = transform;
		musicCrossfadeActive = false;
		// These calls must come after the sources exist, because updateAudioVolume writes to
		// musicSources.
		updateAudioVolume(GameOptionsManager.getAudioVolume());
		updateSFXVolume(GameOptionsManager.getSFXVolume());
	}

	private void FixedUpdate()
	{
		if (unlockAudioCount > 0)
		{
			unlockAudioCount--;
		}
	}

	public void updateAudioVolume(float volume)
	{
		// Squares the value scaled to 0–1, so a setting of 5 gives 0.25 and 10 gives 1.
		masterVolume = volume / 10f * (volume / 10f);
		if (!musicCrossfadeActive)
		{
			musicSources[activeMusicSourceIndex].volume = masterVolume;
			musicSources[1 - activeMusicSourceIndex].volume = 0f;
		}
		// Stored as an int, so any fractional part is dropped.
		GameOptionsManager.setAudioVolume((int)volume);
	}

	public void updateSFXVolume(float volume)
	{
		SFXVolume = volume / 10f * (volume / 10f);
		GameOptionsManager.setSFXVolume((int)volume);
	}

	public void playMusic(AudioClip clip, float fadeDuration = 1f, bool lockTime = false)
	{
		// Asking for the clip that is already active does nothing, so repeated calls don't restart
		// the track.
		if (musicSources[activeMusicSourceIndex].clip != clip)
		{
			// The old source keeps playing and is faded out by the crossfade.
			activeMusicSourceIndex = 1 - activeMusicSourceIndex;
			musicSources[activeMusicSourceIndex].clip = clip;
			if (lockTime)
			{
				// With lockTime the new clip continues at the old clip's position; if the new clip
				// is shorter than that point, it starts from the beginning.
				if (musicSources[activeMusicSourceIndex].clip.length < musicSources[1 - activeMusicSourceIndex].time)
				{
					musicSources[activeMusicSourceIndex].timeSamples = 0;
				}
				else
				{
					musicSources[activeMusicSourceIndex].timeSamples = musicSources[1 - activeMusicSourceIndex].timeSamples;
				}
			}
			else
			{
				musicSources[activeMusicSourceIndex].timeSamples = 0;
			}
			musicSources[activeMusicSourceIndex].Play();
			StartCoroutine(AnimateMusicCrossfade(fadeDuration));
		}
	}

	public AudioClip currentMusic()
	{
		return musicSources[activeMusicSourceIndex].clip;
	}

	public void playSound(AudioClip clip)
	{
		sfxSource.PlayOneShot(clip, SFXVolume);
	}

	public void playSound(AudioClip clip, float distance)
	{
		if (distance < 60f)
		{
			// Volume drops linearly with distance: at SFXVolume 1 and distance 30, 0.5 + 0.1 is
			// subtracted, giving 0.4; at 60 or more, or when the reduction reaches SFXVolume,
			// nothing plays.
			distance = distance / 60f + 0.1f;
			if (SFXVolume - distance > 0f)
			{
				sfxSource.PlayOneShot(clip, SFXVolume - distance);
			}
		}
	}

	/// <summary>
	/// Looped sounds are not cut off here; clearing their flags lets their coroutines fade them
	/// out.
	/// </summary>
	public void stopAllSounds()
	{
		sfxSource.Stop();
		for (int i = 0; i < 4; i++)
		{
			soundLoopActive[i] = 0;
		}
	}

	private IEnumerator AnimateMusicCrossfade(float duration)
	{
		float percent = 0f;
		musicCrossfadeActive = true;
		while (percent < 1f)
		{
			// With a duration of 1 the fade takes about one second of frame time; a duration of 0
			// gives infinity, and Lerp's clamping then finishes the fade in one step.
			percent += Time.deltaTime / duration;
			musicSources[activeMusicSourceIndex].volume = Mathf.Lerp(0f, masterVolume, percent);
			musicSources[1 - activeMusicSourceIndex].volume = Mathf.Lerp(masterVolume, 0f, percent);
			yield return new WaitForFixedUpdate();
		}
		musicCrossfadeActive = false;
	}

	public void playEnemyDie()
	{
		// Random.Range excludes the upper bound, so any element can be picked; the array must not
		// be empty.
		playSound(enemyDie[UnityEngine.Random.Range(0, enemyDie.Length)]);
	}

	public void playPlayerDie()
	{
		playSound(playerDie[UnityEngine.Random.Range(0, playerDie.Length)]);
	}

	public void playBossHit()
	{
		playSound(bossHit[UnityEngine.Random.Range(0, bossHit.Length)]);
	}

	/// <summary>
	/// Slots are used in turn, so a fifth loop replaces the clip of the oldest slot; the returned
	/// index is the handle for stopSoundLoop.
	/// </summary>
	public int playSoundLoop(AudioClip clip)
	{
		activeBeamSourceIndex++;
		if (activeBeamSourceIndex == 4)
		{
			activeBeamSourceIndex = 0;
		}
		soundLoopSources[activeBeamSourceIndex].clip = clip;
		soundLoopSources[activeBeamSourceIndex].volume = SFXVolume;
		soundLoopSources[activeBeamSourceIndex].Play();
		soundLoopActive[activeBeamSourceIndex] = 1;
		StartCoroutine("playBeamLoop", activeBeamSourceIndex);
		return activeBeamSourceIndex;
	}

	public void stopSoundLoop(int soundIndex)
	{
		soundLoopActive[soundIndex] = 0;
	}

	/// <summary>
	/// Fades from SFXVolume to half over 0.25 seconds (cut short if the loop is stopped), holds
	/// while the slot is active, then fades from half to zero over about one second and stops the
	/// source.
	/// </summary>
	private IEnumerator playBeamLoop(int beamSourceIndex)
	{
		float percent = 0f;
		while (percent < 1f && soundLoopActive[beamSourceIndex] == 1)
		{
			percent += Time.deltaTime / 0.25f;
			soundLoopSources[beamSourceIndex].volume = Mathf.Lerp(SFXVolume, SFXVolume / 2f, percent);
			yield return new WaitForFixedUpdate();
		}
		while (soundLoopActive[beamSourceIndex] == 1)
		{
			yield return new WaitForFixedUpdate();
		}
		percent = 0f;
		while (percent < 1f)
		{
			percent += Time.deltaTime;
			soundLoopSources[beamSourceIndex].volume = Mathf.Lerp(SFXVolume / 2f, 0f, percent);
			yield return new WaitForFixedUpdate();
		}
		soundLoopSources[beamSourceIndex].Stop();
	}

	public int musicIntensityIndex()
	{
		// Integer division first: 25 gives 2, 35 gives 3, reduced to 2, and 45 gives 3; so 20–39
		// share index 2.
		int intensityIndex = Mathf.Clamp(Mathf.FloorToInt(musicIntensity / 10), 0, section1Music.Length);
		if (intensityIndex > 2)
		{
			intensityIndex--;
		}
		if (intensityIndex > 0)
		{
			// Once any index above 0 is returned, the flag stays false.
			intensityStayedLow = false;
		}
		return intensityIndex;
	}

	public void modifyIntensity(int value)
	{
		musicIntensity += value;
		if (musicIntensity < 0)
		{
			musicIntensity = 0;
		}
		// For example, 45 plus 10 gives 55, which becomes 20.
		if (musicIntensity > 50)
		{
			musicIntensity -= 35;
		}
	}
}
