using UnityEngine;
using System.Collections;

public class HUD : MonoBehaviour {
	
	//the 3d UI camera
	public UICamera uiCamera;
	//the number in the bottom-left hand corner
	public UILabel ghostScore;
	public UILabel orcScore;
	public UILabel dragonScore;
	public UILabel zombieScore;
	public UIProgressBar health;
	public UILabel timer;
	public UILabel gameOver;
	public UILabel countdownTimer;
	public UILabel gameOverTimer;
	public GameObject paused;
	public AudioClip countdownSound;
	public AudioClip airHorn;
	public UILabel tempNextLevelName;
	public GameObject gameOverButtons;
	public GameObject pausedButtons;
	public GameObject winButtons;
	public UISprite hurt;
	public UISprite arrow;
	public Transform arrowRotation;
	public bool showArrow;

	
	[HideInInspector]
	public Game game;

	void Start () {
		timer.enabled = false;
		gameOverTimer.enabled = false;
		countdownTimer.enabled = false;
		paused.SetActive(false);
		TweenAlpha.Begin(arrow.gameObject, 0, 0);
	}
	
	void Update () {
		if(showArrow) 
		{
			//thanks https://stackoverflow.com/questions/2049616/find-angle-between-two-vectors-with-c-sharp
			//- completely rewritten for this implementation
			Vector3 a = Vector3.forward;
			Vector3 b = Vector3.Cross(Vector3.up, a);
			//my sadness is immeasurable and my day is ruined - must remember to do it this way each time
			Vector3 dVector = game.boulder.transform.position - game.nearestEnemy.transform.position;
			dVector = new Vector3(dVector.x, 0, -dVector.z);
			//find the angle
			float angle = Vector3.Angle(dVector, a);
			//thanks vector/vex maths \o/ - used to points the arrow in the correct direction
			float sign = Mathf.Sign(Vector3.Dot(dVector, b));
			float signedAngle = sign * angle;
			arrowRotation.rotation = Quaternion.identity;
			arrowRotation.Rotate(0f,0f, signedAngle);
		}



	}

	public void ChangeScores(Enemy.EnemyType e, int quantity)
	{
		switch(e)
		{
			case Enemy.EnemyType.Ghost:
				ghostScore.text = quantity.ToString();
				break;
			case Enemy.EnemyType.Orc:
				orcScore.text = quantity.ToString();
				break;
			case Enemy.EnemyType.Dragon:
				dragonScore.text = quantity.ToString();
				break;
			case Enemy.EnemyType.Zombie:
				zombieScore.text = quantity.ToString();
				break;
		}
	}

	//this shows a "3, 2, 1, GO!" countdown sequence before the game starts
	public IEnumerator CountdownTimer()
	{
		

		yield return new WaitForSeconds(1.4f);

		countdownTimer.enabled = true;
		
		countdownTimer.text = "3";
		audio.clip = countdownSound;
		audio.Play();
		TweenAlpha.Begin(countdownTimer.gameObject, 0, 1);
		TweenAlpha.Begin(countdownTimer.gameObject, 1, 0.4f);
		yield return new WaitForSeconds(1.0f);



		countdownTimer.text = "2";
		audio.Stop();
		audio.Play();
		TweenAlpha.Begin(countdownTimer.gameObject, 0, 1);
		TweenAlpha.Begin(countdownTimer.gameObject, 1, 0.4f);
		yield return new WaitForSeconds(1.0f);



		countdownTimer.text = "1";
		audio.Stop();
		audio.Play();
		TweenAlpha.Begin(countdownTimer.gameObject, 0, 1);
		TweenAlpha.Begin(countdownTimer.gameObject, 1, 0.4f);

		yield return new WaitForSeconds(1.0f);
		timer.enabled = true;
		audio.Stop();
		audio.clip = airHorn;
		audio.Play();
		countdownTimer.text = "GO!";
		TweenAlpha.Begin(countdownTimer.gameObject, 0, 1);
		TweenAlpha.Begin(countdownTimer.gameObject, 1.5f, 0);
		game.gameIsPlaying = true;

	}

	public void DeactivateMenuButtons()
	{
		gameOverButtons.SetActive(false);
		pausedButtons.SetActive(false);
		winButtons.SetActive(false);
	}

	public void Unpause()
	{
		Time.timeScale = 1;
		game.paused = false;
		paused.SetActive(false);

	}

	//turns the pause screen on
	public void Pause()
	{
		GA.API.Design.NewEvent("Buttons:Pause");

		Time.timeScale = 0;
		game.paused = true;
		paused.SetActive(true);
		DeactivateMenuButtons();
		pausedButtons.SetActive(true);
	}
	
	//the gameOver menu button
	public void ToTitleScreen()
	{
		GA.API.Design.NewEvent("Buttons:To Title Screen");
		Application.LoadLevel("Level Select");
		Time.timeScale = 1;
	}

	//the gameOver Retry button
	public void Retry()
	{
		GA.API.Design.NewEvent("Buttons:Retry");

		Application.LoadLevel(Application.loadedLevel);
		Time.timeScale = 1;
	}

	//depending on the next level, starts (or restarts) a game in another level
	public void NewLevel()
	{
		if(Application.loadedLevelName == "Dungeon 1")
		{
			GA.API.Design.NewEvent("Buttons:Dungeon Start:Dungeon 2");
			Application.LoadLevel("Dungeon 2");
		}
		else 
		{
			GA.API.Design.NewEvent("Buttons:Dungeon Start:Dungeon 1");
			Application.LoadLevel("Dungeon 1");
		}
		Time.timeScale = 1;
	}
	public void ShowArrow()
	{
		showArrow = true;
		TweenAlpha.Begin(arrow.gameObject, 1f, 1f);
		
	}

	public void HideArrow()
	{
		showArrow = false;
		TweenAlpha.Begin(arrow.gameObject, 0.1f, 0f);
	}



}
