/*
 * Explosion effect: sets its sound to the shared sound volume and destroys itself 0.7 seconds
 * later.
 */
using UnityEngine;

public class BangController : MonoBehaviour {

	public static float bangVolume;

	// Use this for initialization
	void Start () {
		gameObject.GetComponent<AudioSource>().volume = InGameManager.soundVolume;
		Destroy (gameObject, 0.7f);
	}

}
