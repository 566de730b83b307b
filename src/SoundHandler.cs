/*
 * Gives each assigned clip field its own AudioSource on this object, found by reflection in Awake.
 * Static calls then play, stop or change the volume of a clip by passing the clip itself. A clip
 * with no source in the map is silently ignored.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public class SoundHandler : MonoBehaviour {
	public static SoundHandler self;

	public AudioClip clip_alarm, clip_firealarm, clip_powercut, clip_pullup, clip_terrain, clip_scrapeground,
		clip_touch, clip_touchmetal, clip_gear_down, clip_gear_up, clip_thunder, clip_thunder2,
		clip_clearforlanding1, clip_clearforlanding2, clip_clearforlanding3, clip_clearforlanding4;

	private Dictionary<AudioClip, AudioSource> sources = new Dictionary<AudioClip, AudioSource>();

	/// <summary> One AudioSource for every clip_* field that is filled. </summary>
	void Awake() {
		self = this;
		// Only public fields are read; values that are not clips cast to null and are skipped, and
		// one clip set on two fields gets one source.
		foreach (FieldInfo field in GetType().GetFields()) {
			AudioClip clip = field.GetValue(this) as AudioClip;
			if (clip != null && !sources.ContainsKey(clip)) {
				AudioSource source = gameObject.AddComponent<AudioSource>();
				source.clip = clip;
				sources.Add(clip, source);
			}
		}
	}

	static AudioSource SourceOf(AudioClip clip) {
		AudioSource source;
		return clip != null && self.sources.TryGetValue(clip, out source) ? source : null;
	}

	public static void playClip(AudioClip clip, bool play = true, bool loop = false, float volume = 1f) {
		AudioSource source = SourceOf(clip);
		if (source == null) return;
		if (play) {
			source.loop = loop;
			source.volume = volume;
			// Mute is read from the sound setting at each play, so toggling sound does not affect
			// a clip already playing.
			source.mute = !Persistent.self.GetSoundState();
			source.Play();
		} else {
			source.Stop();
		}
	}

	public static void updateClip(AudioClip clip, float volume) {
		AudioSource source = SourceOf(clip);
		if (source != null) source.volume = volume;
	}

	public static void StopAllSounds() {
		foreach (AudioSource source in self.sources.Values) source.Stop();
	}
}
