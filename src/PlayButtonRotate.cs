using UnityEngine;

public class PlayButtonRotate : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
		// Turns 1 degree per frame around -z, so the spin speed depends on frame rate.
		transform.Rotate(Vector3.back);
	}
}
