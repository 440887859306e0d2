/*
 * On each enable the projectile goes back to its held spot and is frozen. The shooter then waits
 * until the bird is close on the allowed side, fires once straight at the bird, and disables
 * itself once the bird is 20 units past it.
 */
using UnityEngine;
using System.Collections;

public class Shooter : MonoBehaviour {

	public GameObject Projectile;
	public float ShootDistance = 10;
	public float ProjectileSpeed = 9;
	private Vector3 ProjectilePosition;

	void Awake () {
		ProjectilePosition = Projectile.transform.localPosition;
	}

	void OnEnable () {
		Projectile.transform.localPosition = ProjectilePosition;
		Projectile.rigidbody2D.isKinematic = true;
		Projectile.rigidbody2D.velocity = Vector2.zero;
		StartCoroutine (Shoot());
	}

	IEnumerator Shoot () {
		//wait for the bird to come near on the side it faces
		while (Mathf.Abs(Bird.xPosition - transform.position.x) > ShootDistance || (Bird.xPosition - transform.position.x) * transform.localScale.x > 0) {
			yield return null;
		}
		//arrow or spear toward the bird
		Vector2 target = GameManager.getInstance().BirdRef.transform.position - Projectile.transform.position;
		SoundManager.current.PlayArrowShoot();
		Projectile.rigidbody2D.isKinematic = false;
		Projectile.rigidbody2D.velocity = target.normalized * ProjectileSpeed;

		while (Bird.xPosition < transform.position.x + 20) {
			yield return null;
		}
		gameObject.SetActive (false);
	}
}
