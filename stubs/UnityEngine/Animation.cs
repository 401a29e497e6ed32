// Stand-in for Unity's Animation: named clip states with no content; a play ends at once.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();

		/// The clip last played; null before any Play.
		public string lastPlayed;

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!_states.TryGetValue(name, out state))
				{
					state = new AnimationState();
					_states[name] = state;
				}
				return state;
			}
		}

		public bool Play()
		{
			return Play("Default");
		}

		public bool Play(string animation)
		{
			this[animation].time = 0f;
			lastPlayed = animation;
			return true;
		}

		public void Sample()
		{
		}
	}
}
