using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Game : MonoBehaviour {
	
	//variables to help with the directional arrow
	private static bool finished1;
	private static bool finished2;
	private static bool finishedBoth;
	private Enemy[] enemies;
	public Enemy nearestEnemy;
	
	//the hud
	private HUD hud;
	[HideInInspector]
	public Boulder boulder;
	
	public float maxHealth;
	
	//timer for game duration
	private float timer;
	private float intTimer;
	private float maxTime = 3600.0f;
	
	//depending on the state of the game
	public bool gameIsPlaying;
	
	//set by the game
	public bool win;
	
	//set by the pause button
	public bool paused;

	//sounds
	public AudioSource music;
	public AudioLowPassFilter lowPassFilter;
	
	public float timeSinceSquash;

	//list of enemies
	private List<Enemy> ghosts = new List<Enemy>();
	private List<Enemy> orcs = new List<Enemy>();
	private List<Enemy> dragons = new List<Enemy>();
	private List<Enemy> zombies = new List<Enemy>();
	
	//keeps track of how much health the boulder has
	public float health = 100;
	
	void Awake () {
		//game isn't going yet
		gameIsPlaying = false;

		//set the boulder's health to the max, to normalise its health bar
		maxHealth = health;
		
		//adds all enemies in the scene to an array of Enemy called enemies
		enemies = FindObjectsOfType<Enemy>();
		boulder = FindObjectOfType(typeof(Boulder)) as Boulder;
		
		//sorts each enemy into it's appropriate list, according to what the enemy is set to in the inspector
		for(int i = 0; i < enemies.Length; i++) 
		{
			switch(enemies[i].type) 
			{
				case Enemy.EnemyType.Ghost:
					ghosts.Add(enemies[i]);
					break;
				case Enemy.EnemyType.Orc:
					orcs.Add(enemies[i]);
					break;
				case Enemy.EnemyType.Dragon:
					dragons.Add(enemies[i]);
					break;
				case Enemy.EnemyType.Zombie:
					zombies.Add(enemies[i]);
					break;
			}
		}

		
		//gets a reference to the hud and sets it up with all the stuff it needs from this class (game)
		hud = FindObjectOfType<HUD>();
		hud.ChangeScores(Enemy.EnemyType.Ghost, ghosts.Count);
		hud.ChangeScores(Enemy.EnemyType.Orc, orcs.Count);
		hud.ChangeScores(Enemy.EnemyType.Dragon, dragons.Count);
		hud.ChangeScores(Enemy.EnemyType.Zombie, zombies.Count);
		hud.game = this;
		hud.HideArrow();
	}

	void Start () {

		StartCoroutine(hud.CountdownTimer());

		StartCoroutine(PauseCoroutine());
	}
	
	void Update () {
		if(gameIsPlaying) 
		{
			//add to the timer, and update the hud's timer variable every update
			timer += Time.deltaTime;
			intTimer = Mathf.Floor(timer);
			timeSinceSquash += Time.deltaTime;
			hud.timer.text = Mathf.Floor(intTimer / 60).ToString("00") + ":" + (intTimer % 60).ToString("00");

			
			//check if the game is over (due to lose conditions)
			if(health <= 0) 
			{
				GameOver();
			}
		}
		
		//if you take too long, you'll die - I'm so evil
		if(gameIsPlaying && timer > maxTime)
		{
			GameOver();
		}

		if(timeSinceSquash > 4.0f && FindNearestEnemy() != null)
		{
			nearestEnemy = FindNearestEnemy();
			if(!hud.showArrow)
			{
				hud.ShowArrow();
			}
		}
		if(hud.showArrow && IsEnemyVisible())
		{
			hud.HideArrow();
		}
	}
	
	//this is used for when the enemy is squashed - it takes that enemy out of the appropriate list. Then it checks one of the win conditions.
	public void RemoveEnemy(Enemy e) 
	{
		//sees which enemy the boulder hit
		switch(e.type) 
		{
			case Enemy.EnemyType.Ghost:
				//removes the enemy
				ghosts.Remove(e);
				//updates the counter
				hud.ChangeScores(e.type, ghosts.Count);
				break;
			case Enemy.EnemyType.Orc:
				orcs.Remove(e);
				hud.ChangeScores(e.type, orcs.Count);
				break;
			case Enemy.EnemyType.Dragon:
				dragons.Remove(e);
				hud.ChangeScores(e.type, dragons.Count);
				break;
			case Enemy.EnemyType.Zombie:
				zombies.Remove(e);
				hud.ChangeScores(e.type, zombies.Count);
				break;
		}
		if (CheckWin())
		{
			Win();
		}
	}

	private bool CheckWin()
	{
		//assume we won
		bool test = true;
		//check if there are any enemies left - if there are, it hasn't won yet
		if(ghosts.Count > 0)
		{
			test = false;
		}
		if(orcs.Count > 0)
		{
			test = false;
		}
		if(dragons.Count > 0)
		{
			test = false;
		}

		if(zombies.Count > 0)
		{
			test = false;
		}
		return test;
	}

	public void GameOver()
	{
		//trigger the game over screen
		Debug.Log("Game Over");
		hud.Pause();
		hud.DeactivateMenuButtons();
		hud.gameOver.text = "Game Over";
		hud.gameOverButtons.SetActive(true);

		//turn off the game
		gameIsPlaying = false;

		GA.API.Design.NewEvent("Death Location", boulder.transform.position);

		Debug.Log(timer + " " + (int)intTimer);

		GA.API.Design.NewEvent("Game Over Time:" + Application.loadedLevel + ":" + (int)intTimer);
		GA.API.Design.NewEvent("Game Over Enemies Left:" + Application.loadedLevel + ":" + 
		                       (ghosts.Count + orcs.Count + zombies.Count + dragons.Count));
	}

	void Win()
	{
		//turn off the game
		gameIsPlaying = false;
		win = true;
		
		//activate the game over screen
		hud.paused.SetActive(true);
		
		//deacivate the game over UI buttons
		hud.DeactivateMenuButtons();
		
		//activate the win UI buttons
		hud.winButtons.SetActive(true);
		

		
		//activate the gameOverTimer
		hud.gameOver.text = "You win!";
		hud.gameOverTimer.enabled = true;
		hud.gameOverTimer.text = "Time: " + hud.timer.text;

		GA.API.Design.NewEvent("Win Time:" + Application.loadedLevel + ":" + (int)intTimer);

		if(Application.loadedLevelName == "Dungeon 1") 
		{
			hud.tempNextLevelName.text = "Level 2";
			GA.API.Design.NewEvent("Win:Dungeon 1");
			finished1 = true;
		} 
		else if(Application.loadedLevelName == "Dungeon 2") 
		{
			hud.tempNextLevelName.text = "Level 1";
			GA.API.Design.NewEvent("Win:Dungeon 2");
			finished2 = true;
		}

		if(!finishedBoth && finished1 && finished2) 
		{
			finishedBoth = true;
			GA.API.Design.NewEvent("Win:Both Dungeons");
		}
	}

	public void HealthChange(float changeAmount)
	{
		//changes amount
		health = Mathf.Clamp(health + changeAmount, 0.0f, maxHealth);

		//divide health by the variable maxHealth
		float ratio = health / maxHealth;

		//set the boulder's emissive alpha from the lost health
		boulder.rend.material.SetFloat("_SelfIllumAlpha", 1.0f - ratio);

		//set the hud's health bar, to match lost health
		hud.health.value = ratio;

		//if the health is low enough, set the health bar to red
		if(ratio < 0.25f)		
		{
			hud.health.foregroundWidget.color = Color.red;
		}
		else if(ratio < 0.5f)
		{
			hud.health.foregroundWidget.color = Color.yellow;
		}
		else
		{
			hud.health.foregroundWidget.color = Color.green;
		}

		//show a red or green flash
		if(changeAmount < 0)
		{
			hud.hurt.color = Color.red;
		}
		else
		{
			hud.hurt.color = Color.green;
		}
		TweenAlpha.Begin(hud.hurt.gameObject, 0, 1);
		TweenAlpha.Begin(hud.hurt.gameObject, 0.4f, 0);
	}

	IEnumerator PauseCoroutine()
	{
		while(true)
		{
			//no pausing once the round is won or lost
			if(Input.GetButtonDown("Jump") && !win && health > 0 && timer <= maxTime)
			{
				if(paused) 
				{
					hud.Unpause();
					lowPassFilter.cutoffFrequency = 16000;
				}
				else 
				{
					hud.Pause();
					lowPassFilter.cutoffFrequency = 1000;
				}
				
			}
			yield return null;
		}
	}

	Enemy FindNearestEnemy()
	{
		Enemy nearest = null;
		float dist = 1000000;
		foreach (Enemy e in enemies) 
		{
			if(!e.squashed)
			{
				float test = (e.transform.position - boulder.transform.position).sqrMagnitude;
				if(test < dist) {
					dist = test;
					nearest = e;
				}
			}
		}
		return nearest;

	}
	bool IsEnemyVisible()
	{
		bool result = false;
		foreach (Enemy e in enemies) 
		{
			if(!e.squashed)
			{
				Vector3 point = Camera.main.WorldToViewportPoint(e.transform.position);
				if(point.x > 0 && point.x < 1 && point.y > 0 && point.y < 1)
				{
					result = true;
					break;
				}
			}
		}
		return result;
	}

	public void HideArrow()
	{
		hud.HideArrow();
	}
}
