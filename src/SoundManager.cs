/*
 * Keeps the scream AudioSource and exposes the last component to wake as a static instance.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public static SoundManager instance;
	public AudioSource screamSound;

	void Awake () {
		instance = this;
	}
}
