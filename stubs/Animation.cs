// Stand-in for Unity's Animation and Animator: no poses, only clip timing. A played clip runs one
// second divided by its speed, then stops with its time back at 0; an Animator keeps its state name.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationState
	{
		public float speed = 1f;

		public float time;
	}

	public class Animation : Behaviour
	{
		private readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();

		private AnimationState _playing;

		public AnimationState this[string name]
		{
			get
			{
				if (!_states.TryGetValue(name, out AnimationState state))
				{
					_states[name] = state = new AnimationState();
				}
				return state;
			}
		}

		public bool isPlaying
		{
			get { return _playing != null; }
		}

		public bool Play(string animation)
		{
			if (_playing != null)
			{
				_playing.time = 0f;
			}
			_playing = this[animation];
			_playing.time = 0f;
			return true;
		}

		internal void Step()
		{
			if (_playing == null)
			{
				return;
			}
			_playing.time += Time.deltaTime * _playing.speed;
			if (_playing.time >= 1f)
			{
				_playing.time = 0f;
				_playing = null;
			}
		}
	}

	public class Animator : Behaviour
	{
		internal string _state;

		public void Play(string stateName)
		{
			_state = stateName;
		}

		public void Play(string stateName, int layer, float normalizedTime)
		{
			_state = stateName;
		}

		public void StopPlayback()
		{
		}
	}
}
