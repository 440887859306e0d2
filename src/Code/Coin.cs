/*
 * Coins reset when enabled. An uncollected coin disables itself once the bird is 8 units past it.
 * On touching the bird, a coin reports its score once, hides, and shows a pooled sparkle for
 * SparkleTime before disabling. Disabling also turns off any sparkle it still holds.
 */
using UnityEngine;
using System.Collections;

public class Coin : MonoBehaviour {

    public float SparkleTime = 0.5f;
    int Score = 1;
    bool IsCollected;
    GameObject Sparkle;

    void OnEnable() {
        IsCollected = false;
        renderer.enabled = true;
    }

    void OnDisable() {
        if (Sparkle != null) {
            Sparkle.SetActive(false);
            Sparkle = null;
        }
    }

    void Update() {
        // The IsCollected check lets a collected coin finish its sparkle instead of being cut off
        // here.
        if (IsCollected == false && Bird.xPosition > transform.position.x + 8) {
            gameObject.SetActive(false);
        }
    }

    public void SetScore(int score) {
        Score = score;
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (IsCollected == false && other.GetComponent<Bird>() != null) {
            IsCollected = true;
            GameManager.getInstance().OnCoinCollect(Score);
            SoundManager.current.PlayCoinSound();
            StartCoroutine(Collect());
        }
    }

    IEnumerator Collect() {
        renderer.enabled = false;
        Sparkle = PoolManager.getInstance().GetPooledCoinSparkle();
        if (Sparkle != null) {
            Sparkle.transform.position = transform.position;
            Sparkle.SetActive(true);
        }
        yield return new WaitForSeconds(SparkleTime);
        gameObject.SetActive(false);
    }
}
