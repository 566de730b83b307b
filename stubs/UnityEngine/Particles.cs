// Stand-in for the Unity engine (not the real engine): ParticleSystem and legacy particles as data, no simulation or drawing.
using System;

namespace UnityEngine
{
	public struct Particle
	{
		public Vector3 position;
		public float size;
	}

	public class ParticleEmitter : Behaviour
	{
		public float minEmission = 50f, maxEmission = 50f;
		Particle[] list = new Particle[0];

		public Particle[] particles
		{
			get { return (Particle[])list.Clone(); }
			set { list = (Particle[])value.Clone(); }
		}

		// New particles start at the emitter, size 1.
		public void Emit(int count)
		{
			int n = list.Length;
			Array.Resize(ref list, n + count);
			for (int i = n; i < list.Length; i++) list[i] = new Particle { position = transform.position, size = 1f };
		}
	}

	public class ParticleRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public float emissionRate = 10f;
		public bool enableEmission = true;
		public int maxParticles = 1000;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
	}
}
