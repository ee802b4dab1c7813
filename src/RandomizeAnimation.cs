/*
 * Picks a random integer from 0 up to maxRange, exclusive, at start and hands it to the Animator's
 * RandAnim parameter.
 */
using UnityEngine;

public class RandomizeAnimation : MonoBehaviour {

    public int maxRange;
    int startOrder;

    void Start () {
        startOrder = Random.Range(0, maxRange);
        gameObject.GetComponent<Animator>().SetInteger("RandAnim", startOrder);
	}
}
