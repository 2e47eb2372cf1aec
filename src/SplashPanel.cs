/*
 * Loads the scene at build index 1 three seconds after this object wakes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashPanel : MonoBehaviour
{
    void Awake() {
        Invoke("Splash", 3f);
    }

    void  Splash() {
        SceneManager.LoadScene(1);
    }

}
