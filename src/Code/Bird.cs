/*
 * The bird publishes its x and meters through statics that hazards, coins and the host read. It
 * idles in Ready until the first click starts Fly, then flies at a constant speed with a click
 * setting an upward speed. Floor contact ends the game, the first other hit makes it featherless
 * and a second ends the game. Entering the end flag clears the level.
 */
using UnityEngine;

public class Bird : MonoBehaviour {

    public static float xPosition;
    public static int Meters;
    public static float StayNoMoveTime;

    public float Speed = 3;
    public float FlapSpeed = 5.5f;
    public float CameraOffset = 3;
    public bool IsFeatherLess;

    Vector3 StartPosition;

    void Awake() {
        StartPosition = transform.position;
    }

    /// <summary>
    /// Returns the bird to its Awake position and clears every per-run value, including the statics
    /// shared with hazards.
    /// </summary>
    public void Init() {
        transform.position = StartPosition;
        rigidbody2D.velocity = Vector2.zero;
        IsFeatherLess = false;
        StayNoMoveTime = 0;
        xPosition = StartPosition.x;
        Meters = 0;
    }

    void Update() {
        if (GameManager.GameMode == GameManager.GameModes.Ready && Input.GetMouseButtonDown(0)) {
            GameManager.GameMode = GameManager.GameModes.Fly;
            GameManager.getInstance().PauseButton.SetActive(true);
        }
        // Outside Fly the bird is kinematic and held still, so it neither falls nor drifts.
        rigidbody2D.isKinematic = GameManager.GameMode != GameManager.GameModes.Fly;
        if (rigidbody2D.isKinematic) {
            rigidbody2D.velocity = Vector2.zero;
            return;
        }
        float speed = Speed;
        // While this timer is positive, forward speed is 0 and the timer counts down by frame
        // time.
        if (StayNoMoveTime > 0) {
            StayNoMoveTime -= Time.deltaTime;
            speed = 0;
        }
        rigidbody2D.velocity = new Vector2(speed, rigidbody2D.velocity.y);
        if (Input.GetMouseButtonDown(0)) {
            rigidbody2D.velocity = new Vector2(speed, FlapSpeed);
            SoundManager.current.PlayFlapSound();
        }
        xPosition = transform.position.x;
        // Meters is the whole distance from the start: an x of 12.7 from a start of 0 gives 12.
        Meters = Mathf.FloorToInt(xPosition - StartPosition.x);
    }

    /// <summary>
    /// The camera follows after Update has moved the bird, staying CameraOffset ahead on x only.
    /// </summary>
    void LateUpdate() {
        if (GameManager.GameMode == GameManager.GameModes.Ready || GameManager.GameMode == GameManager.GameModes.Fly) {
            Transform CameraTransform = Camera.main.transform;
            CameraTransform.position = new Vector3(transform.position.x + CameraOffset, CameraTransform.position.y, CameraTransform.position.z);
        }
    }

    void OnCollisionEnter2D(Collision2D collision) {
        // Collisions outside Fly, such as after game over, are ignored.
        if (GameManager.GameMode != GameManager.GameModes.Fly) {
            return;
        }
        SoundManager.current.PlayHitSound();
        if (collision.gameObject.tag == "floor") {
            Dust dust = PoolManager.getInstance().GetDustEffect();
            dust.transform.position = transform.position;
            dust.gameObject.SetActive(true);
            GameManager.getInstance().ShowGameOver();
        }
        else if (IsFeatherLess == false) {
            IsFeatherLess = true;
        }
        else {
            GameManager.getInstance().ShowGameOver();
        }
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (GameManager.GameMode == GameManager.GameModes.Fly && other.gameObject == Hazard.getInstance().EndFlagRef) {
            GameManager.getInstance().OnLevelCleared(IsFeatherLess);
        }
    }
}
