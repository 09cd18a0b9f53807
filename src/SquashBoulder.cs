/*
 * Exposes an inspector-set Boulder field; its start, update and trigger callbacks are empty.
 */
using UnityEngine;

public class SquashBoulder : MonoBehaviour {

	public Boulder boulder;

	void Start () {
	
	}
	
	void Update () {
	
	}

	void OnTriggerEnter() 
	{
	}

}
