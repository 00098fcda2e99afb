// Stand-in for the game engine's (4.x API) legacy animation: clips have a length and may have an end
// event; nothing is moved by them.
using System.Collections.Generic;

namespace UnityEngine {
	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

	public class AnimationClip : Object {
		public float length = 1;
		// The method sent to the animation's object when a pass ends.
		internal string endEvent;
	}

	public class AnimationState {
		public float speed = 1;
		internal string name;
		internal AnimationClip clip;
		internal float time;
	}

	public class Animation : Component {
		private List<AnimationState> states = new List<AnimationState>();
		private List<string> queued = new List<string>();
		private AnimationState playing;
		public WrapMode wrapMode;

		public AnimationState this[string name] {
			get { return states.Find(s => s.name == name); }
		}

		public bool isPlaying { get { return playing != null; } }

		public void AddClip(AnimationClip clip, string newName) {
			AnimationState state = new AnimationState();
			state.name = newName;
			state.clip = clip;
			int at = states.FindIndex(s => s.name == newName);
			if (at < 0) states.Add(state); else states[at] = state;
		}

		public bool Play() { return states.Count > 0 && Play(states[0].name); }

		public bool Play(string animation) {
			AnimationState state = this[animation];
			if (state == null) return false;
			queued.Clear();
			state.time = 0;
			playing = state;
			return true;
		}

		public AnimationState PlayQueued(string animation) {
			if (playing == null) Play(animation); else queued.Add(animation);
			return this[animation];
		}

		internal void Step(float deltaTime) {
			AnimationState state = playing;
			if (state == null) return;
			state.time += deltaTime * state.speed;
			if (state.time < state.clip.length) return;
			// Each clip has a single end event, sent by name with no argument when a pass reaches
			// the clip length. Unity's AnimationEvent can instead sit at any time in the clip and
			// carry a parameter.
			if (state.clip.endEvent != null) gameObject.SendMessage(state.clip.endEvent);
			if (playing != state) return;
			if (wrapMode == WrapMode.Loop) { state.time -= state.clip.length; return; }
			playing = null;
			if (queued.Count > 0) {
				string next = queued[0];
				queued.RemoveAt(0);
				List<string> rest = new List<string>(queued);
				Play(next);
				queued.AddRange(rest);
			}
		}

		internal override Component CloneTo(GameObject owner) {
			Animation a = (Animation)base.CloneTo(owner);
			a.states = new List<AnimationState>();
			foreach (AnimationState s in states) a.AddClip(s.clip, s.name);
			a.queued = new List<string>();
			a.playing = null;
			return a;
		}
	}
}
