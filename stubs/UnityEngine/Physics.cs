// Stand-in for Unity's physics, particles and audio. No physics engine: colliders are boxes in x/y,
// overlapping pairs get OnTriggerEnter/Stay/Exit each frame, and a CharacterController stands on the
// colliders of objects tagged "Ground".
using System;
using System.Collections.Generic;
using UnityEngine.Hosting;

namespace UnityEngine
{
	public class Collision { }

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		// World box: x, y of the lower left corner, then the width and height.
		internal virtual Rect Box() { return new Rect(transform.position.x, transform.position.y, 0, 0); }

		internal static Rect Around(Vector3 centre, float w, float h)
		{
			return new Rect(centre.x - Math.Abs(w) / 2, centre.y - Math.Abs(h) / 2, Math.Abs(w), Math.Abs(h));
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = new Vector3(1, 1, 1);

		internal override Rect Box()
		{
			Vector3 s = transform.lossyScale;
			return Around(transform.position, size.x * s.x, size.y * s.y);
		}
	}

	public sealed class CharacterController : Collider
	{
		public Vector3 center { get; set; }
		public float height { get; set; } = 2f;
		public float radius { get; set; } = 0.5f;
		public float slopeLimit { get; set; }
		public float stepOffset { get; set; }
		public bool isGrounded { get; private set; }

		internal override Rect Box()
		{
			Vector3 s = transform.lossyScale;
			Vector3 c = transform.position + new Vector3(center.x * s.x, center.y * s.y, 0);
			return Around(c, radius * 2 * s.x, Math.Max(height, radius * 2) * s.y);
		}

		/// <summary>
		/// The motion is always applied in full, and only downward moves are checked, against the
		/// tops of "Ground" colliders. Unity's controller is stopped by any collider in its way, so
		/// nothing here blocks sideways or upward motion, and slopeLimit and stepOffset go unused.
		/// </summary>
		public void Move(Vector3 motion)
		{
			transform.position = transform.position + motion;
			isGrounded = false;
			if (motion.y > 0) return;
			Rect me = Box();
			foreach (Component c in Engine.LiveComponents(typeof(Collider)))
			{
				Collider ground = (Collider)c;
				if (ground.gameObject.tag != "Ground" || !ground.enabled || ground == this) continue;
				Rect g = ground.Box();
				float top = g.y + g.height;
				bool across = me.x < g.x + g.width && me.x + me.width > g.x;
				if (across && me.y <= top + 0.01f && me.y - motion.y >= top - 0.01f)
				{
					transform.position = transform.position + new Vector3(0, top - me.y, 0);
					isGrounded = true;
					return;
				}
			}
		}
	}

	public sealed class Rigidbody : Component
	{
		public bool useGravity { get; set; } = true;
	}

	public static class Physics
	{
		internal static HashSet<(int, int)> s_Ignored = new HashSet<(int, int)>();
		internal static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();
		static List<(Collider, Collider)> s_TouchingOrder = new List<(Collider, Collider)>();

		public static Vector3 gravity { get { return new Vector3(0, -9.81f, 0); } }

		public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			(int, int) key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
			if (ignore) s_Ignored.Add(key); else s_Ignored.Remove(key);
		}

		static bool Overlap(Rect a, Rect b)
		{
			return a.x <= b.x + b.width && b.x <= a.x + a.width && a.y <= b.y + b.height && b.y <= a.y + a.height;
		}

		// Each frame: OnTriggerEnter for new overlaps, OnTriggerStay for lasting ones, OnTriggerExit for ended ones.
		internal static void Step()
		{
			List<Collider> colliders = new List<Collider>();
			foreach (Component c in Engine.LiveComponents(typeof(Collider)))
				if (((Collider)c).enabled) colliders.Add((Collider)c);
			// In the order found, so that every run of the same frames gives the same messages
			List<(Collider, Collider)> found = new List<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				Rect a = colliders[i].Box();
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider ci = colliders[i], cj = colliders[j];
					if (ci.gameObject == cj.gameObject) continue;
					int l1 = ci.gameObject.layer, l2 = cj.gameObject.layer;
					if (s_Ignored.Contains((Math.Min(l1, l2), Math.Max(l1, l2)))) continue;
					if (Overlap(a, cj.Box())) found.Add((ci, cj));
				}
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>(found);
			foreach ((Collider, Collider) pair in found)
			{
				string message = s_Touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
				Tell(pair.Item1, pair.Item2, message);
				Tell(pair.Item2, pair.Item1, message);
			}
			foreach ((Collider, Collider) pair in s_TouchingOrder)
				if (!now.Contains(pair) && pair.Item1 && pair.Item2)
				{
					Tell(pair.Item1, pair.Item2, "OnTriggerExit");
					Tell(pair.Item2, pair.Item1, "OnTriggerExit");
				}
			s_Touching = now;
			s_TouchingOrder = found;
		}

		static void Tell(Collider self, Collider other, string message)
		{
			if (!self || !other) return;
			foreach (Component c in self.gameObject.m_Components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_Destroyed) Engine.Send(mb, message, other);
		}
	}

	// Legacy particles: nothing is drawn; what was emitted is counted.
	public class ParticleEmitter : Component
	{
		internal int m_Emitted;
		public bool emit { get; set; } = true;
		public Vector3 localVelocity { get; set; }
		public Vector3 rndVelocity { get; set; }

		public void Emit() { m_Emitted++; }
		public void Emit(int count) { m_Emitted += count; }
	}

	public sealed class AudioClip : Object { }

	// Nothing is heard: a source keeps what it plays.
	public sealed class AudioSource : Behaviour
	{
		internal string m_LastOneShot;
		bool m_Playing;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public bool isPlaying { get { return m_Playing; } }

		public void Play() { m_Playing = clip != null; }
		public void Stop() { m_Playing = false; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { m_LastOneShot = clip == null ? null : clip.name; }
	}
}
