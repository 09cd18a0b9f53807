/*
 * A health pickup that adds 20 health on Player contact, then hides its mesh and disables its
 * collider so it works once.
 */
using UnityEngine;

public class HealthPlus : MonoBehaviour {

	public Renderer meshRenderer;
	private Game game;

	public void Awake () {
		game = FindObjectOfType<Game>();
	}

	public void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			Heal();
		}
	}

	public void Heal()
	{
		audio.Play();
		meshRenderer.enabled = false;
		collider.enabled = false;
		game.HealthChange(20);
	}

}
