/*
 * Destroys its GameObject six seconds after Start, waiting one extra frame before removing it.
 */
using UnityEngine;
using System.Collections;

public class BlinkDestroy : MonoBehaviour {
	private IEnumerator BlinkDeath()
	{
		yield return new WaitForSeconds(6);

		yield return 0;

		Destroy(gameObject);

	}

	// Use this for initialization
	void Start () {

		StartCoroutine(BlinkDeath());
	}

	
}
