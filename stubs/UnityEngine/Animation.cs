// Stand-in for the Unity engine: legacy animation with named clips whose states run on game time.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationState
	{
		public string name { get; internal set; }
		public float time, length, speed = 1;
		public bool enabled;
	}

	public class Animation : Behaviour
	{
		List<AnimationState> states = new List<AnimationState>();

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
		public bool isPlaying { get { return states.Exists(s => s.enabled); } }

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		public void AddClip(string name, float length)
		{
			AnimationState s = this[name];
			if (s == null) states.Add(s = new AnimationState { name = name });
			s.length = length;
		}

		/// <summary>
		/// Plays the first added clip in this stub; Unity plays the default clip set on the
		/// component.
		/// </summary>
		public bool Play() { return states.Count > 0 && Play(states[0].name); }

		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null)
			{
				Debug.LogError("The animation state " + name + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState other in states) other.enabled = false;
			s.time = 0;
			s.enabled = true;
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in states) Stop(s);
		}

		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s != null) Stop(s);
		}

		static void Stop(AnimationState s)
		{
			s.enabled = false;
			s.time = 0;
		}

		/// <summary>
		/// Every clip stops at its end in this stub; Unity's wrap mode can loop it.
		/// </summary>
		internal override void Tick(float dt)
		{
			if (!enabled) return;
			foreach (AnimationState s in states)
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				if (s.time < s.length) continue;
				s.time = s.length;
				s.enabled = false;
			}
		}

		internal override void AfterClone()
		{
			states = states.ConvertAll(s => new AnimationState { name = s.name, time = s.time, length = s.length, speed = s.speed, enabled = s.enabled });
		}
	}
}
