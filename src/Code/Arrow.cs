/*
 * On a 2D collision with an object tagged floor or trunk, zeroes this body's velocity and makes it
 * kinematic, so it stays stuck where it hit.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {



    void OnCollisionEnter2D(Collision2D collision) {
        if (collision.gameObject.tag == "floor" || collision.gameObject.tag == "trunk") {
            if (collision.gameObject.name != "Arrow" && collision.gameObject.name != "Spear" && collision.gameObject.tag != "hunter") {
                rigidbody2D.velocity = Vector2.zero;
                rigidbody2D.isKinematic = true;
            }
        }
    }
}
