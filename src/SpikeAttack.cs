/*
 * Each Player-tagged entry into this trigger calls the boulder's TakeDamage and lowers game health
 * by 6.
 */
using UnityEngine;

public class SpikeAttack : MonoBehaviour {

	private Game game;

	void Awake () {
		game = FindObjectOfType<Game>();
	}

	void OnTriggerEnter (Collider other) 
	{
		if(other.tag == "Player")
		{
			Boulder b = other.gameObject.GetComponent<Boulder>();
			b.TakeDamage();
			game.HealthChange(-6);
		}
	}
	
	
}
