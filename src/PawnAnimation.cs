/*
 * Plays named clips on the attached Animation component for each pawn state. Selecting runs the
 * Selected clip forward from time 0, and deselecting runs the same clip backward from its end.
 * WinAnim restarts a loop that, every 2.1 to 5.1 seconds, plays a random win sound and one of the
 * clips Win0 to Win2 until StopWinAnim is called.
 */
using UnityEngine;
using System.Collections;

public class PawnAnimation : MonoBehaviour {

	public SoundManager soundManager;

	public void Playable(){
		GetComponent<Animation>().Play("Playable");
	}
	public void Selected(){
		GetComponent<Animation>()["Selected"].time = 0f;
		GetComponent<Animation>()["Selected"].speed = 1f;
		GetComponent<Animation>().Play("Selected");
	}
	public void DeSelected(){
		GetComponent<Animation>()["Selected"].time = GetComponent<Animation>()["Selected"].length;
		GetComponent<Animation>()["Selected"].speed = -1f;
		GetComponent<Animation>().Play("Selected");
	}
	public void BackToNormal(){
		GetComponent<Animation>().Play("Back to normal");
	}	
	public void Kick(){
		GetComponent<Animation>().Play("Kick");
	}
	public void WinAnim(){
		StopCoroutine ("winAnim");
		StartCoroutine ("winAnim");
	}
	IEnumerator winAnim(){
		while (true) {
			yield return new WaitForSeconds (Random.Range (2.1f, 5.1f));
			soundManager.PlaySound (soundManager.Win, Random.Range (0.2f, 1f));
			GetComponent<Animation>().Play ("Win" + Random.Range (0, 3).ToString ());
		}
	}
	public void StopWinAnim(){
		StopCoroutine ("winAnim");
	}
}
