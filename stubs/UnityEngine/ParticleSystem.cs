// Stand-in for UnityEngine.ParticleSystem (engine outside code): a state holder with no
// simulation. It plays in game time for its duration (forever when it loops), and its last
// particles live startLifetime longer; Stop ends the emission, Clear the particles. The particles
// are only those given by SetParticles.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position;
			public Vector3 velocity;
			public float size;
			public Color color;
			public float remainingLifetime;
		}

		readonly List<Particle> particles = new List<Particle>();
		bool started;
		bool stopped;
		float startedAt;
		float stoppedAt;
		float clearedAt = float.NegativeInfinity;

		public float duration = 5f;
		public bool loop = true;
		public bool playOnAwake = true;
		public float startLifetime = 5f;
		public float startSize = 1f;
		public Color startColor = new Color(1f, 1f, 1f, 1f);

		float EmissionEnd
		{
			get
			{
				float end = loop ? float.PositiveInfinity : startedAt + duration;
				return stopped ? Math.Min(end, stoppedAt) : end;
			}
		}

		/// <summary>Until its last particle dies, also after Stop, as in Unity.</summary>
		public bool isPlaying
		{
			get
			{
				float end = EmissionEnd;
				return started && Time.time < (clearedAt >= end ? clearedAt : end + startLifetime);
			}
		}

		IEnumerable<ParticleSystem> Systems(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
		}

		/// <summary>Starts again unless it is already emitting.</summary>
		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem system in Systems(withChildren).Where(s => !s.started || s.stopped || Time.time >= s.EmissionEnd))
			{
				system.started = true;
				system.stopped = false;
				system.startedAt = Time.time;
			}
		}

		public void Stop(bool withChildren = true)
		{
			foreach (ParticleSystem system in Systems(withChildren).Where(s => s.started && !s.stopped))
			{
				system.stopped = true;
				system.stoppedAt = Time.time;
			}
		}

		public void Clear(bool withChildren = true)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				system.particles.Clear();
				system.clearedAt = Time.time;
			}
		}

		/// <summary>Copies the live particles into the array; returns how many it copied.</summary>
		public int GetParticles(Particle[] buffer)
		{
			int count = Math.Min(buffer.Length, particles.Count);
			particles.CopyTo(0, buffer, 0, count);
			return count;
		}

		public void SetParticles(Particle[] buffer, int size)
		{
			particles.Clear();
			particles.AddRange(buffer.Take(size));
		}

		internal override void ObjectActivated()
		{
			if (playOnAwake)
			{
				Play(false);
			}
		}

		internal override void ObjectDeactivated()
		{
			started = false;
			particles.Clear();
		}
	}
}
