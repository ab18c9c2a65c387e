// Stand-in for the engine: AudioSource and AudioClip. Nothing is heard: each sound that starts is reported.
namespace UnityEngine
{
	// A blank clip: a name and a length in seconds.
	public class AudioClip : Object
	{
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public float length { get; private set; }
	}

	public class AudioSource : Behaviour
	{
		bool playing;
		float startTime;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }

		// Checked when the source wakes, as it is added: a clip set after AddComponent waits for Play.
		public bool playOnAwake { get; } = true;

		public void Play()
		{
			if (clip != null)
			{
				playing = true;
				startTime = Time.time;
				Engine.report("sound " + clip.name);
			}
		}

		public void Pause()
		{
			playing = false;
		}

		internal override void awake()
		{
			if (playOnAwake && !playing)
			{
				Play();
			}
		}

		internal override Component cloneState()
		{
			var a = (AudioSource)base.cloneState();
			a.playing = false;
			return a;
		}
	}
}
