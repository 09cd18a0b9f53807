using UnityEngine;

// Rotates the particle halo to create the illusion of stars swirling around the enemy stunState

public class StunParticles : MonoBehaviour {
	public float rotateSpeed = 45f;

	void Start () {
	
	}

	void Update () {
		transform.Rotate (new Vector3(0, rotateSpeed, 0) * Time.deltaTime);
	}
}
