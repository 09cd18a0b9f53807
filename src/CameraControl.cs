using UnityEngine;

public class CameraControl : MonoBehaviour {
	public Transform target;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The camera follows the target's x and z while height stays at 0.
		transform.position = new Vector3(target.position.x, 0, target.position.z);
	}
}
