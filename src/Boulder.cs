/*
 * Drives a player-controlled rolling body. Each physics step reads horizontal and vertical input,
 * pushes the rigidbody while the game is playing, adds up the distance moved for analytics, and
 * sets the looping roll sound's volume from speed. Collisions are routed by the other collider's
 * tag to enemy hits and squashes, floor landing effects, wall impact sounds and health pickups.
 * Start must run first, because it caches the rigidbody and the Game and adds the two extra
 * AudioSources used for wall hits and damage.
 */
using UnityEngine;

public class Boulder : MonoBehaviour {
	private	Rigidbody rb;
	private Enemy mostRecentEnemy;
	public Renderer rend;
	public Vector3 velocity;
	private Vector3 normalizedVelocity;
	private Vector3 hitNormal;
	private Vector3 oldInputDirection;
	private Vector3 oldPosition;
	private float distanceTravelled;
	private bool sentDistanceAnalytics;
	private float accelerationTime;
	private float velocityMagnitude;

	private Game game;
	//   public vars
	public AudioClip rollSound;
	public AudioClip smallHit;
	public AudioClip medHit;
	public AudioClip floorDrop;
	public AudioClip damaged;
	public AudioClip firstFall;

	private AudioSource wallCollisionAudio;
	private AudioSource damageAudio;
	// Use this for initialization
	void Start () {
		GA.API.Design.NewEvent("Boulder Travelled:0 Meters");
		rb = gameObject.GetComponent<Rigidbody>();
		game = FindObjectOfType<Game>();
		oldPosition = transform.position;
		audio.volume = 1;
		wallCollisionAudio = gameObject.AddComponent<AudioSource>();
		damageAudio = gameObject.AddComponent<AudioSource>();
	}
	
	// Called once per physics step
	void FixedUpdate() {
		Vector3 inputDirection = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
		velocity = rb.velocity;

		velocityMagnitude = velocity.magnitude;
		if (velocityMagnitude > 0) {
			if (oldInputDirection == inputDirection) {
				accelerationTime+=Time.fixedDeltaTime;
			} else {
				// Changing input drains the timer five times faster than holding it builds it, and
				// the result is kept between 1 and 30; for example, 2.0 with a 0.02 step becomes
				// 1.9.
				accelerationTime = Mathf.Clamp(accelerationTime - Time.fixedDeltaTime * 5, 1, 30);
			}
		}
		oldInputDirection = inputDirection;
		if (game.gameIsPlaying) {
			// The force is applied one input-length off the centre, so it can add torque as well
			// as push; zero input adds no force.
			rb.AddForceAtPosition(inputDirection * 10000, transform.position + inputDirection);
		}
		// ANALYTICS
		if (oldPosition != transform.position) { // ball is moving, record the distance travelled
			// Step lengths are summed, so this is path length rather than straight-line
			// displacement.
			distanceTravelled+= (oldPosition-transform.position).magnitude;
			oldPosition = transform.position;
		}
		if (!sentDistanceAnalytics && distanceTravelled > 30) {
			GA.API.Design.NewEvent("Boulder Travelled:30 Meters");
			sentDistanceAnalytics = true;
		}
		// Rolling is audible only near the ground, at speed divided by 5, capped at 0.4; speed 1.5
		// gives 0.3.
		if (transform.position.y < 0.6f) {
			audio.volume = Mathf.Clamp(velocity.magnitude / 5, 0, 0.4f);
		} else {
			audio.volume = 0;
		}
		
	}

	void OnCollisionEnter(Collision collision) {
		if (collision.collider.tag == "Enemy") {
			mostRecentEnemy = collision.gameObject.GetComponent<Enemy>();
			mostRecentEnemy.Hit(collision.relativeVelocity);
		} else if (collision.collider.tag == "Squash Trigger") {
			Debug.Log("Squash Trigger");
			SquashTrigger trigger = collision.collider.gameObject.GetComponent<SquashTrigger>();
			if (collision.relativeVelocity.magnitude > trigger.enemy.speedToSquash) {
				trigger.enemy.Squash();
			}
		} else if (collision.collider.tag == "Floor") {
			audio.clip = rollSound;
			audio.loop = true;
			audio.Play ();
			if (rb.velocity.y > 1) {
				iTween.ShakePosition(Camera.main.gameObject, new Vector3(0.2f, 0, 0.15f), 0.4f);
			}
		} else if (collision.collider.tag == "Wall Collider") {
			Debug.Log(collision.relativeVelocity + " Wall");
			hitNormal = collision.contacts[0].normal;
			Debug.Log(Vector3.Dot(velocity.normalized, hitNormal));
			if (collision.relativeVelocity.magnitude > 3) {
				// A head-on hit gives a dot product near -1, so at or below -0.8 counts as direct
				// and gets the heavier sound and a camera punch. The velocity used here is the one
				// cached in the last FixedUpdate.
				if (Vector3.Dot(velocity.normalized, hitNormal) > -0.8f) {
					wallCollisionAudio.clip = smallHit;
				} else {
					wallCollisionAudio.clip = medHit;
					iTween.PunchPosition(Camera.main.gameObject, new Vector3(0.1f, 0.1f, 0.1f), 0.2f);
				}
			} else {
				wallCollisionAudio.clip = smallHit;
			}
			wallCollisionAudio.Play();
			// Uses the speed cached in FixedUpdate, so speed 2 gives volume 0.5.
			wallCollisionAudio.volume = Mathf.Clamp01(velocityMagnitude / 4f);
			wallCollisionAudio.pitch = Random.Range(0.85f, 1.15f);
		}
		if (collision.collider.tag == "Health") {
			game.HealthChange(20f);
			collision.gameObject.SendMessage("Heal");

		}
	}

	public void TakeDamage() {
		damageAudio.pitch = Random.Range(0.9f, 1.1f);
		damageAudio.clip = damaged;
		damageAudio.Play();
		iTween.PunchPosition(Camera.main.gameObject, iTween.Hash("islocal", true, "z", .5f, "time", 0.2f));
	}
}
