using UnityEngine;

public class CenterBaseRotation : MonoBehaviour {
	
	public float f_RotationSpeed = 10.0f ;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		// Spins around the local Y axis at f_RotationSpeed degrees per second. At the default of
		// 10, a full turn takes 36 s.
		this.transform.localEulerAngles = new Vector3 (transform.localEulerAngles.x, transform.localEulerAngles.y + Time.deltaTime * f_RotationSpeed, transform.localEulerAngles.z);

	}
}
