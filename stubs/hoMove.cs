// Stand-in for hoMove, the path walker of an outside waypoint package: it walks no path, and Stop
// disables it.
using UnityEngine;

public class hoMove : MonoBehaviour {
	public void Stop() { enabled = false; }
}
