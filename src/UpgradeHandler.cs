using UnityEngine;

public class UpgradeHandler : MonoBehaviour {

	public static UpgradeHandler instance;
	// The not-enough-coins panel that GameManager slides in when a purchase fails.
	public GameObject NEC;

	void Awake () {
		instance = this;
	}
}
