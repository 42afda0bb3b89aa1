// Stand-in for iTween, an outside tweening package: only Hash and MoveTo. The move runs frame by
// frame with Host.Step; "islocal" and "easeType" are accepted and not used.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	Hashtable args;

	public static Hashtable Hash(params object[] args) {
		var hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) {
		var tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.StartCoroutine("Move");
	}

	float Get(string key, float missing) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : missing; }

	IEnumerator Move() {
		yield return new WaitForSeconds(Get("delay", 0));
		Vector3 from = transform.position;
		var to = new Vector3(Get("x", from.x), Get("y", from.y), Get("z", from.z));
		for (float t = 0; t < 1; ) {
			t += Time.deltaTime / Get("time", 1);
			transform.position = Vector3.Lerp(from, to, t);
			yield return null;
		}
	}
}
