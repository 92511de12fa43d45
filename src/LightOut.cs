/*
 * Shrinks this light's range and intensity every frame and destroys the object after lifetime
 * seconds.
 */
using UnityEngine;

public class LightOut : MonoBehaviour {

	public float lifetime = 4f;

	void Start () {
		Destroy(transform.gameObject, lifetime);
	}

	void Update () {
		light.range -= 0.2f/lifetime;
		light.intensity -= 0.2f/lifetime;
	}
}
