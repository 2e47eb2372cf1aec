/*
 * About 0.8 seconds after it becomes active, counted by frames multiplied by deltaTime, hides its
 * parent. If the parent is tagged Player, it also ends the game and hides itself.
 */
using UnityEngine;

public class PlayerDie : MonoBehaviour {

    float frames;
    // Update is called once per frame
    void Update() {
        frames++;
        if (frames * Time.deltaTime > 0.8f) {
            if (transform.parent.tag == "Player") {

                GameManager.instance.IsGameOver = true;
                gameObject.SetActive(false);
            }
            transform.parent.gameObject.SetActive(false);

        }
    }
}
