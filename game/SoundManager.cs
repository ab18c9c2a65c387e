/*
 * Plays effect sounds, each on a new GameObject with its own AudioSource, parented to the main
 * camera that Awake captured. playOnce destroys that object after the clip length, while playLoop
 * turns on looping and leaves destruction to the caller. Both static entry points return null
 * until an instance has woken.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	public enum Clip {
		Bite,
		Boost,
		Health,
		Oxygen,
		Scary,
		Shot,
		MaleHurt,
		Click
	};
	
	public AudioClip bite;
	public AudioClip boost;
	public AudioClip health;
	public AudioClip oxygen;
	public AudioClip scary;
	public AudioClip shot;
	public AudioClip maleHurt;
	
	/// <summary>
	/// Set to the last instance whose Awake ran; the static calls route through it.
	/// </summary>
	private static SoundManager soundManager;
	private static Transform mainCamera;
	
	void Awake() {
		soundManager = this;
		mainCamera = Camera.main.gameObject.transform;
	}
	
	public static AudioSource playOnce(Clip clip)	{
		if (soundManager != null) {
			AudioSource audio = soundManager.play(clip);
			// Destruction is delayed by the clip length, so the object lives for exactly one
			// playback.
			Destroy(audio.gameObject, audio.clip.length);
			return audio;
		}
		return null;
	}
	
	public static AudioSource playLoop(Clip clip) {
		if (soundManager != null) {
			AudioSource audio = soundManager.play(clip);
			audio.loop = true;
			return audio;
		}
		return null;
	}
	
	public AudioSource play(Clip clip) {
		AudioClip audioClip = getAudioClip(clip);
		if (audioClip != null) {
			GameObject obj = new GameObject("One shot audio");
			// Without a main camera the object stays at the world origin, unparented.
			if (mainCamera != null) {
				obj.transform.position = mainCamera.position;
				obj.transform.parent = mainCamera;
			} 
			AudioSource source = (AudioSource) obj.AddComponent(typeof(AudioSource));
        	source.clip = audioClip;
			source.Play();
			return source;
		}
		return null;
	}
	
	/// <summary>
	/// Reads the clips from the static instance rather than from this, so it depends on Awake
	/// having run.
	/// </summary>
	public AudioClip getAudioClip(Clip clip) {
		switch (clip) {
		case Clip.Bite:
			return soundManager.bite;
		case Clip.Boost:
			return soundManager.boost;
		case Clip.Health:
			return soundManager.health;
		case Clip.Oxygen:
			return soundManager.oxygen;
		case Clip.Scary:
			return soundManager.scary;
		case Clip.Shot:
			return soundManager.shot;
		case Clip.MaleHurt:
			return soundManager.maleHurt;
		case Clip.Click:
			return soundManager.health;
		default:
			return null;
		}
	}
}
