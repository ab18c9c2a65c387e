/*
 * Holds one ambience player reachable through static setters. Awake registers the latest instance
 * and its AudioSource, and the static clip and pause setters do nothing until an instance exists.
 */
using UnityEngine;

public class AmbientSound : MonoBehaviour {
	
	public enum Clip {
		Underwater,
		Surface
	};
	
	public AudioClip[] clips;
	private static AmbientSound ambientSound;
	private AudioSource audioSource;
	
	public static Clip clip {
		set {
			if (ambientSound != null) {
				ambientSound.play(value);
			}
		}
	}
	
	public static bool pause {
		set {
			if (ambientSound != null)	{
				if (value) {
					ambientSound.source.Pause();
				}
				else 
				{
					ambientSound.source.Play();
				}
			}
		}
	}
	
	public AudioSource source {
		get {
			return audioSource;
		}
	}
	
	void Awake() {
		ambientSound = this;
		audioSource = (AudioSource)gameObject.GetComponent(typeof(AudioSource));
	}
	
	public void play(Clip clip) {
		// The enum value indexes clips, so clips must list Underwater then Surface; an index past
		// the array's end is ignored.
		int index = (int)clip;
		if (index < clips.Length) {
			audioSource.clip = clips[index];
			audioSource.Play();
		}
	}
}
