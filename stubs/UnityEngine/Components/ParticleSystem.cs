// Stand-in for the Unity engine's ParticleSystem: Emit(n) adds n particles that each live startLifetime
// seconds; particleCount drops as they end (in EngineUpdate, after every LateUpdate). Play and
// Clear keep the engine's states; emission by rate is not modelled (only Emit makes particles).
// A MonoBehaviour here (a Component in the engine) so that it hears OnEnable and plays on awake.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class ParticleSystem : MonoBehaviour
	{
		float lifetime = 5f;
		float duration = 5f;
		bool looping = true;
		bool playOnAwake = true;
		bool emissionEnabled = true;
		/// <summary>
		/// Each entry is one particle's remaining life in seconds; no position, velocity, size or
		/// colour is kept per particle, unlike Unity's particles.
		/// </summary>
		List<float> particles = new List<float>();
		bool active;
		bool emitting;

		public float time;

		public struct EmissionModule
		{
			internal ParticleSystem system;

			public bool enabled
			{
				get { return system.emissionEnabled; }
				set { system.emissionEnabled = value; }
			}
		}

		public struct MainModule
		{
			internal ParticleSystem system;

			public float duration
			{
				get { return system.duration; }
				set { system.duration = value; }
			}

			public bool loop
			{
				get { return system.looping; }
				set { system.looping = value; }
			}

			public float startLifetime
			{
				get { return system.lifetime; }
				set { system.lifetime = value; }
			}

			public bool playOnAwake
			{
				get { return system.playOnAwake; }
				set { system.playOnAwake = value; }
			}
		}

		public EmissionModule emission
		{
			get { return new EmissionModule { system = this }; }
		}

		public MainModule main
		{
			get { return new MainModule { system = this }; }
		}

		public int particleCount
		{
			get { return particles.Count; }
		}

		public bool isPlaying
		{
			get { return active; }
		}

		public bool isEmitting
		{
			get { return emitting && emissionEnabled; }
		}

		public bool isStopped
		{
			get { return !active; }
		}

		public void Emit(int count)
		{
			for (int i = 0; i < count; i++)
			{
				particles.Add(lifetime);
			}
		}

		public bool IsAlive(bool withChildren = true)
		{
			if (isEmitting || particles.Count > 0)
			{
				return true;
			}
			if (withChildren)
			{
				foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
				{
					if (child != this && child.IsAlive(false))
					{
						return true;
					}
				}
			}
			return false;
		}

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Family(withChildren))
			{
				if (!ps.active)
				{
					ps.time = 0f;
				}
				ps.active = true;
				ps.emitting = true;
			}
		}

		public void Clear(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Family(withChildren))
			{
				ps.particles.Clear();
			}
		}

		IEnumerable<ParticleSystem> Family(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
		}

		void OnEnable()
		{
			if (playOnAwake)
			{
				Play(false);
			}
		}

		internal override void EngineCloned()
		{
			base.EngineCloned();
			particles = new List<float>();
		}

		internal override void EngineUpdate()
		{
			float dt = Time.deltaTime;
			for (int i = particles.Count - 1; i >= 0; i--)
			{
				particles[i] -= dt;
				if (particles[i] <= 0f)
				{
					particles.RemoveAt(i);
				}
			}
			if (emitting)
			{
				time += dt;
				if (time >= duration)
				{
					if (looping)
					{
						time = duration > 0f ? time % duration : 0f;
					}
					else
					{
						time = duration;
						emitting = false;
					}
				}
			}
			if (!emitting && particles.Count == 0)
			{
				active = false;
			}
		}
	}
}
