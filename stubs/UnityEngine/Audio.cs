// Stand-in for the Unity engine (not the real engine): AudioSource and AudioClip as data, no sound.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }

		// Makes a blank clip of lengthSamples / frequency seconds.
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
			=> new AudioClip { name = name, length = (float)lengthSamples / frequency };
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, mute;
		float start = -1f;

		// Playing from Play until Stop, or until a non-loop clip's length has passed in unscaled time.
		public bool isPlaying => start >= 0f && clip != null && (loop || Time.realtimeSinceStartup - start < clip.length);
		public void Play() => start = Time.realtimeSinceStartup;
		public void Stop() => start = -1f;
	}
}
