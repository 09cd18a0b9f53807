/*
 * Spike trap run by trigger callbacks: entering starts an attack cycle, and while the player stays
 * inside, a new cycle starts once the previous one completes. Each cycle raises the Attack
 * animator flag, then opens a 0.42 second window in which canHurt lets OnTriggerStay deal 8
 * damage. Leaving clears isAttacking, so no new cycle starts, but a running one finishes.
 */
using UnityEngine;
using System.Collections;

public class Spikes : MonoBehaviour {

	private Game game;
	private Boulder boulder;
	public Animator spikeAnimator;
	public Renderer renderer;
	private bool isAttacking;
	private bool startAttack;
	private bool attackCycleComplete;
	private bool canHurt;



	void Awake () {
		game = FindObjectOfType<Game>();
		boulder = FindObjectOfType<Boulder>();
	}

	void OnTriggerEnter (Collider other) 
	{
		if(other.tag == "Player")
		{
			startAttack = true;
			isAttacking = true;
		}
	}
	
	void OnTriggerExit (Collider other) 
	{
		if(other.tag == "Player")
		{
			isAttacking = false;
		}
	}
	
	void OnTriggerStay (Collider other) 
	{
		if(other.tag == "Player")
		{
			if(isAttacking) 
			{
				if(attackCycleComplete)
				{
					startAttack = true;
					attackCycleComplete = false;
				}
				if(startAttack)
				{
					startAttack = false;
					StartCoroutine(SpikeAttack());
				}
			}
			if(canHurt)
			{
				// Cleared before the damage because OnTriggerStay runs every physics step; this
				// limits each window to one hit.
				canHurt = false;
				game.HealthChange(-8.0f);
				boulder.TakeDamage();
			}
		}
	}
	
	IEnumerator SpikeAttack() {
		if(game.gameIsPlaying) 
		{
			spikeAnimator.SetBool("Attack", true);
			Debug.Log(Time.time, gameObject);
			canHurt = false;
			yield return new WaitForSeconds(0.6f);
			audio.Play();
			spikeAnimator.SetBool("Attack", false);
			canHurt = true;
			yield return new WaitForSeconds(0.42f);
			canHurt = false;
			yield return new WaitForSeconds(0.1f);
		}
		// Set even when the game is not playing, so a later stay can retry the attack.
		attackCycleComplete = true;
	}
}
