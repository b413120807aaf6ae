// Stand-in of the Unity engine (not the engine): sound, animation, particles, colliders and
// canvases, with only the members that the scripts and the example host call. Nothing is drawn
// or heard: each keeps the state that the scripts read.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class AudioClip : Object { }

	/// <summary>Plays until stopped.</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	/// <summary>Each clip plays for its length of game time.</summary>
	public class Animation : Behaviour {
		Dictionary<string, float> lengths = new Dictionary<string, float>();
		string playing;
		float end;

		public void AddClip(string name, float length) { lengths[name] = length; }

		public bool Play(string name) {
			if (!lengths.ContainsKey(name)) return false;
			playing = name;
			end = Time.time + lengths[name];
			return true;
		}

		public bool IsPlaying(string name) { return playing == name && Time.time < end; }

		public void Stop() { playing = null; }

		internal override Component Copy() {
			Animation copy = (Animation)base.Copy();
			copy.lengths = new Dictionary<string, float>(lengths);
			return copy;
		}
	}

	public class ParticleSystem : Component {
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
	}

	public class Collider : Component { }

	public class SphereCollider : Collider {
		public float radius = 0.5f;
	}

	public struct RaycastHit {
		public Collider collider;
		public Vector3 point;
	}

	public static class Physics {
		/// <summary>The nearest sphere collider of an active object that the ray enters within maxDistance.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			float nearest = maxDistance;
			Vector3 d = direction.normalized;
			foreach (SphereCollider sphere in Engine.Active().Select(o => o.GetComponent<SphereCollider>()).Where(c => c != null)) {
				Vector3 toCenter = sphere.transform.position - origin;
				float along = Vector3.Dot(toCenter, d);
				float across = Vector3.Dot(toCenter, toCenter) - along * along;
				if (across > sphere.radius * sphere.radius) continue;
				float enter = along - (float)System.Math.Sqrt(sphere.radius * sphere.radius - across);
				if (enter < 0 || enter > nearest) continue;
				nearest = enter;
				hitInfo = new RaycastHit { collider = sphere, point = origin + d * enter };
			}
			return hitInfo.collider != null;
		}
	}

	public class Canvas : Behaviour { }
}
