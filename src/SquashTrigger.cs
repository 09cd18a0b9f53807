/*
 * While the player is inside, keeps the enemy's collider on below the boulder's squash speed and
 * squashes the enemy otherwise; the player leaving turns that collider off.
 */
using UnityEngine;

public class SquashTrigger : MonoBehaviour {
	public Enemy enemy;

	Boulder boulder;

	void Awake () {
		boulder = FindObjectOfType<Boulder> ();
	}

	void OnTriggerStay (Collider collider) {
		if(collider.tag == "Player") {
			// A boulder speed exactly equal to speedToSquash counts as fast enough to squash.
			if (boulder.velocity.magnitude < enemy.speedToSquash) {
				enemy.ColliderEnabled(true);
			} else {
				gameObject.collider.enabled = false; //No need to keep firing, just die
				enemy.Squash ();
				enemy.ColliderEnabled(false);
			}
		}
	}

	void OnTriggerExit (Collider collider) {
		if(collider.tag == "Player") {
			enemy.ColliderEnabled(false);
		}
	}
}
