/*
 * Plays a looping two-phase pulse on four child sprites. Children 0 and 1 grow in steps while
 * visible, then children 2 and 3 take over and grow in turn, copying the first pair's sprites
 * every frame. OnEnable must run before Update so the cached children exist, and the cycle
 * restarts after roughly 1.3 seconds.
 */
using UnityEngine;

public class DefenseBg : MonoBehaviour
{
    float frames;

    bool isActive;
    GameObject child3;
    GameObject child4;

    Sprite sprite3;
    Sprite sprite4;
    void OnEnable() 
    {
         // Child indices 2 and 3 are cached here, so the object needs at least four children or
         // GetChild throws.
         child3 = transform.GetChild(2).gameObject;
         child4 = transform.GetChild(3).gameObject;
    }

    void Update()
    {
        // Sprites are copied every frame, so the second pair always shows whatever the first pair
        // currently displays.
        child3.GetComponent<SpriteRenderer>().sprite = transform.GetChild(0).GetComponent<SpriteRenderer>().sprite;
        child4.GetComponent<SpriteRenderer>().sprite = transform.GetChild(1).GetComponent<SpriteRenderer>().sprite;

        // The timer is the frame count times this frame's delta, so it tracks seconds only at a
        // steady frame rate; at 60 fps the 0.1 threshold is passed on frame 7.
        if (frames * Time.deltaTime > 0.1f)
        {
            child3.SetActive(false);
            child4.SetActive(false);
        }
        frames++;
        if (frames * Time.deltaTime > 0.1f)
        {
            transform.GetChild(0).gameObject.SetActive(true);
            transform.GetChild(1).gameObject.SetActive(true);
            transform.GetChild(0).transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
            transform.GetChild(1).transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        }
        if (frames * Time.deltaTime > 0.2f)
        {
            transform.GetChild(0).transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        }
        if (frames * Time.deltaTime > 0.4f)
        {
            transform.GetChild(1).transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        }
        if (frames * Time.deltaTime > 0.5f)
        {
            transform.GetChild(0).transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        }
        if (frames * Time.deltaTime > 0.6f)
        {
            transform.GetChild(1).transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        }

        // Later blocks override earlier ones in the same frame. After 0.7 the first pair ends
        // hidden at scale 1.1, and the second pair ends visible with its scale then raised by the
        // 0.8 to 1.1 steps.
        if (frames * Time.deltaTime > 0.7f)
        {
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(false);

            transform.GetChild(0).transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
            transform.GetChild(1).transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);

            child4.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);

            child3.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
            child3.SetActive(true);
            child4.SetActive(true);
        }

        if (frames * Time.deltaTime > 0.8f)
        {
            child3.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        }

        if (frames * Time.deltaTime > 0.9f)
        {
            child4.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        }

        if (frames * Time.deltaTime > 1f)
        {
            child3.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        }
        if (frames * Time.deltaTime > 1.1f)
        {
            child4.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        }

        if (frames * Time.deltaTime > 1.3f)
        {
            frames = 0;
        }

    }
}
