/*
 * A flame particle that lowers game health once when a Player-tagged collider enters it, and stops
 * emitting after three seconds or after that hit.
 */
using UnityEngine;

public class Flame : MonoBehaviour {
	
	private ParticleSystem ps;
	public float damage = 2.0f;
	
	private float maxTimer = 3.0f;
	private float timer;
	private Game game;

	void Start () {
		ps = gameObject.GetComponent<ParticleSystem>();
		game = FindObjectOfType<Game>();
	}
	
	void Update () {
		timer += Time.deltaTime;
		
		if(timer > maxTimer) 
		{
			EmitParticles(false);
		}
	}
	
	void OnTriggerEnter(Collider other) 
	{
		if(other.tag == "Player") 
		{
			EmitParticles(false);
			game.HealthChange(-damage);
		}
	}
	
	void EmitParticles(bool b) 
	{
		if(!b) 
		{
			// Zero emission stops new particles, and disabling the collider stops further trigger
			// entries, so each flame deals damage at most once.
			ps.emissionRate = 0;
			collider.enabled = false;
		}
	}
	
}
