/*
 * Thin wrappers over Resources.Load. Sounds are read from the Sound folder, and the as-cast gives
 * null if the asset is not an AudioClip.
 */
using UnityEngine;

public class Loader {

	public static Object Load(string name) {
		return Resources.Load(name);
	}

	public static AudioClip LoadSound(string name) {
		return Resources.Load("Sound/"+ name) as AudioClip;
	}

}
