using UnityEngine;

public class PlayerDie : MonoBehaviour {

    float f;
    // Update is called once per frame
    void Update() {
        f++;
        if (f * Time.deltaTime > 0.8f) {
            if (transform.parent.tag == "Player") {

                GameManager.instance.IsGameOver = true;
                gameObject.SetActive(false);
            }
            transform.parent.gameObject.SetActive(false);

        }
    }
}
