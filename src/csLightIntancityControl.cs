/*
 * Once accumulated time passes Delay, fades the light's intensity by Down per second and clamps it
 * at zero.
 */
using UnityEngine;

public class csLightIntancityControl : MonoBehaviour {

public Light _light;
	private float _time;
	public float Delay=0.5f;
	public float Down=1;
	
	
	// Update is called once per frame
	void Update () {
	
		_time += Time.deltaTime;
		if(_time>Delay){
			if(_light.intensity>0){
				_light.intensity-=Time.deltaTime*Down;
			}
			if(_light.intensity<=0){
				_light.intensity=0;
			}
		}
		
	
	}
}
