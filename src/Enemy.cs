using UnityEngine;
using System.Collections;

public class Enemy : MonoBehaviour {

	//enum of EnemyState which is used to tell what the enemy is currently doing
	private enum EnemyState {
		Idle,
		Walking,
		Fleeing,
		MeleeAttack,
		RangedAttack,
		Squashed,
		Stunned
		}
	//decalres a variable of type EnemyState called state
	private EnemyState state;

	//enum of EnemyType which is used to tell what kind of enemy it is - set in the inspector
	public enum EnemyType {None, Ghost, Orc, Dragon, Zombie}

	//declares a variable of type EnemyType called type
	public EnemyType type;

	//different clips for the different animation states
	public AnimationClip idle;
	public AnimationClip dizzy;
	public AnimationClip die;
	public AnimationClip attack;
	public AnimationClip scared;

	//set the name of the mesh in the inspector
	public Transform mesh;

	//used to notify the attack that it has hit
	private Boulder boulder;

	//the game manager - used to notify the game that game over or win has happened
	private Game game;

	//nav mesh agent to steer the enemy
	private NavMeshAgent agent;

	//a collider that is used to see if the boulder is hitting the enemy
	private BoxCollider col;

	//distance from the boulder - computed once per update for speed
	private float squaredDistanceFromBoulder;

	//how fast the boulder needs to be moving to kill them
	public float speedToSquash;
	public float speedToStun;

	//how long the enemy stays idle between actions
	public float idleTime = 2.0f;

	//how long the enemy is stunned
	public float stunTime = 4.0f;
	private float stunTimer;

	public float stunHeight = 0.5f;
	private GameObject stunPrefab;
	private GameObject stunObject;

	//the destination that the enemy is heading towards
	private Vector3 destination;

	public bool rangedAttacker;
	public GameObject projectile;
	public float minAttackRange;
	public float maxAttackRange;
	public float fleeRange;
	public bool rotateOnSquash;
	public AudioClip attackSound;
	public AudioClip dieSound;
	public AudioClip fleeSound;

	public float attackDamage = 1.0f;

	[HideInInspector]
	public bool squashed;

	public BoxCollider squashCollider;
	private SquashTrigger squashTrigger;

	//sets everything up
	void Awake () {
		//sets the variables
		agent = gameObject.GetComponent<NavMeshAgent>();
		boulder = FindObjectOfType<Boulder>();
		col = gameObject.GetComponent<BoxCollider>();
		game = FindObjectOfType<Game>();

		stunPrefab = Resources.Load("Stun Particles") as GameObject;
		stunObject = Instantiate(stunPrefab) as GameObject;
		stunObject.transform.parent = transform;
		stunObject.transform.localPosition = new Vector3(0, stunHeight, 0);
		stunObject.SetActive(false);

		//start the enemy off idling
		IdleState();
	}

	void Start () {
		//turn the enemy's collider off for some bs in the beginning
		col.enabled = false;

		//start the enemy's brain
		StartCoroutine(IdleBrain());

		//create the squash collider
		GameObject squash = new GameObject();
		squash.transform.parent = transform;
		squash.transform.position = transform.position;
		squash.transform.localRotation = Quaternion.identity;
		squash.name = "Squash Trigger";
		squash.tag = "Squash Trigger";

		squashCollider = squash.AddComponent<BoxCollider>();
		squashCollider.isTrigger = true;
		squashCollider.size = col.size;
		squashCollider.size += new Vector3(0.3f, 0.3f, 0.3f);
		squashCollider.center = col.center;


		squashTrigger = squash.AddComponent<SquashTrigger>();
		squashTrigger.enemy = this;

		Rigidbody rb = squash.AddComponent<Rigidbody>();
		rb.isKinematic = true;
		rb.useGravity = false;
	}
	
	void Update () {
		//make sure the game is on
		if (game.gameIsPlaying)
		{
			//refresh the distance variable only if we aren't squashed
			if (!squashed)
			{
				squaredDistanceFromBoulder = (boulder.transform.position - transform.position).sqrMagnitude;
			}
			
			//act depending on the current enemy state
			switch (state)
			{
				//just standing around
				case EnemyState.Idle:
					if (squaredDistanceFromBoulder > minAttackRange && squaredDistanceFromBoulder < maxAttackRange)
					{
						if(rangedAttacker)
						{
							StartCoroutine("RangedAttack");
						}
						else 
						{
							StartCoroutine("MeleeAttack");
						}
					}
					else if(fleeRange > 0 && squaredDistanceFromBoulder < fleeRange)
					{
						StartCoroutine("Flee");
					}
					break;
				//walking around
				case EnemyState.Walking:
					//check that the enemy has reached the destination - if it has, do the idle state
					if (agent.velocity.sqrMagnitude < 0.1f)
					{
						IdleState();
					}
					break;
				//they hit the enemy but didn't squash them - so now they are stunned
				case EnemyState.Stunned:

					stunTimer += Time.deltaTime;

					StopCoroutine("MeleeAttack");
					StopCoroutine("RangedAttack");
					StopCoroutine("Flee");

					stunObject.SetActive(true);

					mesh.animation.Play(dizzy.name);

					//check that the $$** - I mean stunTime has elapsed - if it has then do the idle state
					if (stunTimer > stunTime)
					{
						IdleState();
						stunObject.SetActive(false);
						stunTimer = 0;
					}
					break;
				//stop shooting once the boulder is out of range
				case EnemyState.RangedAttack:
					if (squaredDistanceFromBoulder < minAttackRange || squaredDistanceFromBoulder > maxAttackRange)
					{
						StopCoroutine("RangedAttack");
						StopCoroutine("Flee");
						IdleState();
					}
					break;
				//stop attacking once the boulder is out of range
				case EnemyState.MeleeAttack:
					if (squaredDistanceFromBoulder < minAttackRange || squaredDistanceFromBoulder > maxAttackRange)
					{
						StopCoroutine("MeleeAttack");
						StopCoroutine("Flee");
						IdleState();
					}
					break;
			}
		}
	}

	//choose a random point around the enemy and go there
	void ChooseRandomDestination() 
	{
		destination = transform.position + 
			new Vector3(Random.Range(-1.5f, 1.5f), 0, Random.Range(-1.5f, 1.5f));
		//pass that info to the nav mesh
		agent.SetDestination(destination);
		//tally up how much of a choice we had
		destination = agent.destination;
		//tell the enemy it has to walk around now
		state = EnemyState.Walking;
	}

	//this happens when the sphere hits the enemy - a moderate speed stuns
	public void Hit(Vector3 hitVelocity)
	{
		//declares and assigns a float to be the magnitude of the hitVelocity
		float hitMagnitude = hitVelocity.magnitude;

		//if the speed is above the squash speed nothing happens here - otherwise stun if fast enough
		if (hitMagnitude > speedToSquash)
		{
		}
		else if (hitMagnitude > speedToStun)
		{
			agent.Stop();
			Debug.Log("Stunned");
			state = EnemyState.Stunned;
			audio.clip = dieSound;
			audio.Play();
		}
		else 
		{
		}
		Debug.Log(hitMagnitude);
	}
	
	//make the brain!
	IEnumerator IdleBrain() 
	{
		while(true)
		{
			yield return null;
			if(state == EnemyState.Idle) 
			{
				yield return new WaitForSeconds(Random.Range(0.5f, idleTime));
			}
			
			if(state == EnemyState.Idle) 
			{
				ChooseRandomDestination();
			}
		}
	}
	
	void IdleState() 
	{
		//set the enemy's tate to idle
		state = EnemyState.Idle;
		
		//set the enemy's animation to idle
		mesh.animation.Play(idle.name);
	}
	
	public IEnumerator Flee() 
	{
		//I HAS A STATE
		state = EnemyState.Fleeing;
		
		//set the enemy's animation to scared
		mesh.animation.Play(scared.name);
		
		audio.clip = fleeSound;
		audio.pitch = Random.Range(0.98f, 1.02f);
		audio.Play();
		
		while(true)
		{
			//making a vector between the enemy and the boulder - doesn't matter what direction it's pointing though
			Vector3 direction = boulder.transform.position - transform.position;
			
			//set the new destination using the old destination and the direction vector calculated above
			destination = transform.position - direction;
			
		    agent.SetDestination(destination);
			
			//check to see if you are far away enough from the boulder
			yield return new WaitForSeconds(1.2f);
			if (squaredDistanceFromBoulder > fleeRange)
			{
				IdleState();
				yield break;
			}
	 	}
	}
	
	public IEnumerator MeleeAttack()
	{
		state = EnemyState.MeleeAttack;
		
		while(true)
		{
			audio.clip = attackSound;
			audio.Play();
			agent.SetDestination(Vector3.Lerp(transform.position, boulder.transform.position, 0.6f));
			mesh.animation.Play(attack.name);
			
			
			//special case for Orc attack - since the anim has two attacks in quick succession
			if(attack.name == "orc_attack_repeatedly") 
			{
				yield return new WaitForSeconds(0.166666666666667f);
				MeleeAttackDamage(attackDamage);
				yield return new WaitForSeconds(0.583333333333333f);
				MeleeAttackDamage(attackDamage);
				yield return new WaitForSeconds(0.625f);
				MeleeAttackDamage(attackDamage);
				yield return new WaitForSeconds(0.583333333333333f);
			}
			//special case for Zombie bite - same as above
			else if(attack.name == "zombie_bite")
			{
				yield return new WaitForSeconds(0.833333333333333f);
				MeleeAttackDamage(attackDamage);
				yield return new WaitForSeconds(0.083333333333333f);
				MeleeAttackDamage(attackDamage);
			}
			yield return new WaitForSeconds(attack.length + 0.5f);
		}
	}
	
	void MeleeAttackDamage(float f) 
	{
		Debug.Log(squaredDistanceFromBoulder + " Melee Attack");
		if(squaredDistanceFromBoulder < 3.0f) 
		{
			game.HealthChange(-f);
			boulder.TakeDamage();
		}
	}
	
	// for dragon only
	public IEnumerator RangedAttack()
	{
		state = EnemyState.RangedAttack;
		
		while(true)
		{
			agent.SetDestination(Vector3.Lerp(transform.position, boulder.transform.position, 0.1f));
			mesh.animation.Play(attack.name);
			
			if(attack.name == "dragon_laugh") 
			{
				Debug.Log("Thing " + Time.time);
				yield return new WaitForSeconds(0.375f);
				Instantiate(projectile, transform.position, transform.rotation);
				yield return new WaitForSeconds(1.0f);
			}
			
		    agent.SetDestination(Vector3.Lerp(transform.position, boulder.transform.position, 0.1f));
			yield return new WaitForSeconds(attack.length + 1.0f);
		}
	}
	
	public void Squash()
	{
		//kill the nav mesh agent
		agent.enabled = false;

		StopCoroutine("MeleeAttack");
		StopCoroutine("RangedAttack");
		StopCoroutine("Flee");

		if (rotateOnSquash)
		{
			mesh.Rotate(new Vector3(-90.0f, 0.0f, 0.0f));
			mesh.localScale = new Vector3(0.7f, 0.7f, 0.1f);
			mesh.localPosition += new Vector3(0, 0.12f, 0.25f);
		}
		else 
		{
			mesh.localScale = new Vector3(0.7f, 0.1f, 0.7f);
			mesh.localPosition += new Vector3(0, 0.12f, 0);
		}

		state = EnemyState.Squashed;
		
		//turn off the collider
		col.enabled = false;
		
		//play the dying animation
		mesh.animation.Play(die.name);
		
		stunObject.SetActive(false);
		
		game.RemoveEnemy(this);
		
		audio.clip = dieSound;
		audio.pitch = Random.Range(0.6f, 1.1f);
		audio.Play();

		squashed = true;
		game.HideArrow();
		game.timeSinceSquash = 0f;
	}

	public void ColliderEnabled(bool b)
	{
		col.enabled = b;
	}
}
