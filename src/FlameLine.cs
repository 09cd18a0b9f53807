/*
 * A thrown flame carrier: pushed forward once, it drops a flame at its ignition point every 0.1
 * seconds until one second passes or it collides, and removes itself after three seconds.
 */
using UnityEngine;

public class FlameLine : MonoBehaviour {
	
	public GameObject flame;
	public Transform ignitionPoint;
	private float timer;
	private float targetTime = 1.0f;
	
	void Start () {
		// Force of 200 along local z, applied once and relative to the object's facing; it needs a
		// Rigidbody on this object.
		rigidbody.AddRelativeForce(new Vector3(0, 0, 200));
		InvokeRepeating("SpawnFlames", 0.0f, 0.1f);
		
		Invoke("SelfDestruct", 3.0f);
	}
	
	void Update () {
		timer += Time.deltaTime;
		
		if(timer > targetTime) 
		{
			CancelInvoke("SpawnFlames");
		}
	}
	
	void SpawnFlames()
	{
		Instantiate(flame, ignitionPoint.position, Quaternion.identity);
	}
	
	void OnCollisionEnter() 
	{
		CancelInvoke("SpawnFlames");
	}
	
	void SelfDestruct() 
	{
		Destroy(gameObject);
	}
}
