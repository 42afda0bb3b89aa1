/*
 * Fires a projectile in one of two ways. A normal shot is pushed forward once and lasts one
 * second. A parachute shot arcs toward the Player-tagged object and lasts two seconds. Hitting the
 * Player spawns an effect and subtracts damageValue from health, and hitting Ground spawns a
 * ground effect. Either hit destroys the projectile.
 */
using UnityEngine;
using System.Collections;

public class EnemyBulletScript : MonoBehaviour {
	public int damageValue;
	public GameObject PlayerHitEffect;
	public GameObject GroundHitEffect;
	private Transform targetPos;
	public bool isParachute;

	// Use this for initialization
	void Start () {
		if (isParachute) {
			targetPos = GameObject.FindGameObjectWithTag("Player").transform;
			StartCoroutine ("FireBazooka");
			Destroy (gameObject, 2f);
		} else {
						GetComponent<Rigidbody> ().AddForce (transform.forward * 1000);
						Destroy (gameObject, 1f);
				}
	}

	void OnTriggerEnter(Collider other){
		if(other.tag == "Player"){
			Instantiate(PlayerHitEffect, other.transform.position , other.transform.rotation);
			PlayerController.instance.health -= damageValue;
			Destroy(gameObject);
		}

		if (other.tag == "Ground") {
			Instantiate(GroundHitEffect, transform.position , transform.rotation);
			Destroy(gameObject);
		}
	}

	IEnumerator FireBazooka(){
		yield return new WaitForSeconds(0);
		Vector3 startPos = transform.position;
		Vector3 endPos = targetPos.position;

		float timer = 0;
		float time = 1;

		while(timer <= 1){
			// Sin(PI*timer) is 0 at both ends and peaks at timer 0.5, giving a lift of 0.5
			// mid-flight.
			float height = Mathf.Sin (Mathf.PI * timer) * 0.5f;
			transform.position = Vector3.Lerp(startPos, endPos, timer) + Vector3.up * height;
			transform.rotation = Quaternion.Euler(new Vector3(0, 240 + (57.29F * height), 0));

			timer += Time.deltaTime / time;

			yield return null;
		}
	}

}
