/*
 * Bobs a prop while it exists. Every 0.2 seconds it moves by 0.05 units, alternately up and back
 * toward its start position, so it swings between the start and 0.05 above it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Prop : MonoBehaviour {

    public propType type;
    float f;
    bool isUp;
    Vector3 startPos;

    // Start is called before the first frame update
    void Start() {
        startPos = transform.position;
        StartCoroutine(PropMove());

    }
    IEnumerator PropMove() {
        while (true) {
            // isUp starts false, so the first step moves toward the start position and changes
            // nothing.
            if (isUp) {
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, transform.position.y + 0.3f, transform.position.z), 0.05f);
                isUp = false;
            }
            else {
                transform.position = Vector3.MoveTowards(transform.position, startPos, 0.05f);
                isUp = true;

            }
            yield return new WaitForSeconds(0.2f);
        }

    }


}
