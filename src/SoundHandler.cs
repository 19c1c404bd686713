/*
 * Plays the game's sound effects through one AudioSource per clip, all added to this object, which
 * Update moves to the main camera. The source lists are static, so playClip, playChatter and the
 * pause calls work without a reference. The lists stay empty until doAddClips runs, either from
 * Update once a main camera exists or from the first playClip after Start has set self.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundHandler : MonoBehaviour {

	public static SoundHandler self;
	private static List<AudioSource> sources;
	private static List<AudioSource> chatterSources;
	
	public AudioClip clip_crash;
	public AudioClip clip_crash_2;
	public AudioClip clip_button;
	public AudioClip clip_typewriter;
	public AudioClip clip_gear_up;
	public AudioClip clip_gear_down;
	public AudioClip clip_stall;
	public AudioClip clip_touch;
	public AudioClip clip_pop;
	public AudioClip clip_water_external;
	public AudioClip clip_spotlight;
	public AudioClip clip_thunder;
	public AudioClip clip_bing;
	
	public AudioClip[] chatterClips;
	
	private bool addedClips = false;
	
	/// <summary>
	/// The addedClips guard makes this run once per instance; chatter sources go in their own list
	/// so that playChatter can pick among them at random.
	/// </summary>
	private void doAddClips() {
		if (!addedClips) {
			addedClips = true;
			foreach (AudioClip clip in chatterClips) {
				addChatter(clip);
			}
			addSource(clip_crash);
			addSource(clip_crash_2);
			addSource(clip_button);
			addSource(clip_typewriter);
			addSource(clip_gear_up);
			addSource(clip_gear_down);
			addSource(clip_stall);
			addSource(clip_touch);
			addSource(clip_pop);
			addSource(clip_spotlight);
			addSource(clip_thunder);
			addSource(clip_bing);
		}
	}
	
	/// <summary>
	/// Freezes every source by setting its pitch to 0, and unPauseAll restores pitch 1; both need
	/// doAddClips to have created the lists first.
	/// </summary>
	public static void pauseAll() {
		foreach(AudioSource source in sources) {
			source.pitch = 0;
		}
		foreach(AudioSource source in chatterSources) {
			source.pitch = 0;
		}
	}
	
	public static void unPauseAll() {
		foreach(AudioSource source in sources) {
			source.pitch = 1;
		}
		foreach(AudioSource source in chatterSources) {
			source.pitch = 1;
		}
	}
	
	void Update () {
		if (Camera.main != null) {
			transform.position = Camera.main.transform.position;
			doAddClips();
		}
	}
	
	void Start () {
		self = this;
	}
	
	/// <summary>
	/// Finds sources by clip reference, so a clip that is not among the named fields plays nothing;
	/// the volume is set after Play starts.
	/// </summary>
	public static void playClip(AudioClip inClip, bool doPlay = true, float volumeOverride = 1) {
		if (sources == null && self != null)
			self.doAddClips();
		if (sources != null) {
			foreach(AudioSource s in sources) {
				if (s != null && inClip != null && s.clip == inClip) {
					if (doPlay){
						s.Play();
						s.volume = volumeOverride;
					}
					else{
						s.Stop();
					}
				}
			}
		}
	}
	
	public static void playChatter() {
		if (chatterSources != null) {
			int id = Random.Range(0, chatterSources.Count);
			if (chatterSources[id] != null) {
				chatterSources[id].Play();
			}
		}
	}

	void addChatter(AudioClip inClip) {
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.rolloffMode = AudioRolloffMode.Linear;
		source.playOnAwake = false;
		source.clip = inClip;
		if (chatterSources == null) { chatterSources = new List<AudioSource>(); }
		chatterSources.Add(source);
	}
	
	void addSource(AudioClip inClip) {
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.rolloffMode = AudioRolloffMode.Linear;
		source.playOnAwake = false;
		source.clip = inClip;
		if (sources == null) { sources = new List<AudioSource>(); }
		sources.Add(source);
		
	}
}
