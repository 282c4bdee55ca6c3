/*
 * Loads a fixed set of sound clips at Start and plays them by name. The clips come from the Sound
 * resource folder through Loader and go into a dictionary. Play looks a clip up by its name and
 * plays it once on this object's AudioSource, so Play can only be used after Start has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {

	private AudioSource audioSource;

	/// <summary>
	/// Keys are the plain clip names used by the Play callers, such as al3_se_needle, al3_se_switch
	/// and al3_se_gear.
	/// </summary>
	private Dictionary<string, AudioClip> audioSet = new Dictionary<string, AudioClip>();
	
	private void Start() {
		preload();
		audioSource = GetComponent<AudioSource>();
	}

	public void Play(string name) {
		AudioClip clip;
		// An unknown name leaves clip as null before PlayOneShot is called.
		audioSet.TryGetValue(name, out clip);
		audioSource.PlayOneShot(clip);
	}

	private void preload() {
		load("al3_se_block");
		load("al3_se_box");
		load("al3_se_cancel");
		load("al3_se_clear");
		load("al3_se_clock");
		load("al3_se_clockshort");
		load("al3_se_coinfit");
		load("al3_se_coinget");
		load("al3_se_failed");
		load("al3_se_gear");
		load("al3_se_goal");
		load("al3_se_gravity");
		load("al3_se_key");
		load("al3_se_ladder");
		load("al3_se_land");
		load("al3_se_lever");
		load("al3_se_move");
		load("al3_se_select");
		load("al3_se_start");
		load("al3_se_switch");
		load("al3_se_walk");
		load("al3_se_zoomin");
		load("al3_se_zoomout");
		load("al3_se_cardget");
		load("al3_se_cardreverse");
		load("al3_se_jump");
		load("al3_se_mushroom");
		load("al3_se_needle");
		load("al3_se_umbrella");
		load("al3_se_wing");
	}

	private void load(string name) {
		AudioClip clip = Loader.LoadSound(name);
		// Dictionary.Add throws on a name that is already present, so each name can be loaded only
		// once; the preload list has no repeats.
		audioSet.Add(name, clip);
	}

}
