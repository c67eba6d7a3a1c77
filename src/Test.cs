/*
 * Calls Kick on the assigned pawn once, one second after Start.
 */
using UnityEngine;
using System.Collections;

public class Test : MonoBehaviour {

	public Pawn pawn;

	void Start () {
		StartCoroutine (delayedKick ());
	}

	IEnumerator delayedKick(){
		yield return new WaitForSeconds (1f);
		pawn.Kick ();
	}
}
