using UnityEngine;

public class PlayerController : MonoBehaviour {

	public static PlayerController instance;
	// 0 to 100: the health bar shows it and the level fails at 0.
	public float health = 100;

	void Awake () {
		instance = this;
	}

	public void Attack () {
		GetComponent<Animator>().SetTrigger("Attack");
		// The attack starts the hunt: from now on the people look for the dinosaur and flee.
		AIRescueManager.isFindDino = true;
	}
}
