using UnityEngine;

public class CharSelectPlayer : MonoBehaviour {
	private void Awake() {
		// Make sure the character isn't ragdoll. This is to save performance.
		foreach (Rigidbody rigidBody in GetComponentsInChildren<Rigidbody>(true)) {
			// Kinematic bodies ignore physics forces, so the character holds its animated pose and
			// costs no simulation time while shown.
			rigidBody.isKinematic = true;
		}
	}
}
