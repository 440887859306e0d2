using UnityEngine;

public class Rotator : MonoBehaviour {
	public float amount = 10;
	// Update is called once per frame
	void Update () {
		transform.Rotate(new Vector3(0, 0, amount * Time.deltaTime));
	}
}
