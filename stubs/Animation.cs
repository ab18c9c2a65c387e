// Stand-in for the engine: Animation, AnimationState, AnimationClip and WrapMode. Nothing moves: an animation
// holds named states with a length, and Play switches the current one.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Once = 1,
		Loop = 2
	}

	// A blank clip: a name and a length.
	public class AnimationClip : Object
	{
		public AnimationClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public float length { get; private set; }
		/// <summary>
		/// Never set, so every clip gives the zero value, which names no member here; Unity lets
		/// this be set.
		/// </summary>
		public WrapMode wrapMode { get; }
	}

	public class AnimationState
	{
		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public float length { get { return clip.length; } }
		public WrapMode wrapMode { get; set; }
		public float speed { get; set; } = 1;
		public bool enabled { get; set; }
	}

	public class Animation : Behaviour
	{
		List<AnimationState> states = new List<AnimationState>();
		AnimationState current;
		float startTime;

		public AnimationClip clip { get; set; }
		public WrapMode wrapMode { get; set; }
		/// <summary>
		/// Always true in this stub; Unity lets it be set.
		/// </summary>
		public bool playAutomatically { get; } = true;

		public AnimationState this[string name]
		{
			get { return states.Find(s => s.name == name); }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { name = newName, clip = clip, wrapMode = clip.wrapMode });
			if (this.clip == null)
			{
				this.clip = clip;
			}
		}

		public bool Play()
		{
			AnimationState state = states.Find(s => s.clip == clip);
			return state != null && Play(state.name);
		}

		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				return false;
			}
			if (current != null)
			{
				current.enabled = false;
			}
			current = state;
			current.enabled = true;
			startTime = Time.time;
			return true;
		}

		internal override Component cloneState()
		{
			var a = (Animation)base.cloneState();
			a.states = states.ConvertAll(s => new AnimationState { name = s.name, clip = s.clip, wrapMode = s.wrapMode, speed = s.speed, enabled = s.enabled });
			a.current = current == null ? null : a[current.name];
			return a;
		}

		internal override void start()
		{
			if (playAutomatically && clip != null && current == null)
			{
				Play();
			}
		}
	}
}
