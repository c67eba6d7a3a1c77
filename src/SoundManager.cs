/*
 * Plays clips at the main camera's position. The array overload picks one clip at random at a
 * given volume, and the single-clip overload uses the default volume. PlaySoundClickExtend instead
 * reuses the main camera's AudioSource at a lowered pitch.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public AudioClip[] Kick;
	public AudioClip[] Win;
	public AudioClip[] Smeh;
	public AudioClip[] Dice;
	public AudioClip[] Jumping;
	public AudioClip[] BallKick;
	public AudioClip Click;
	public AudioClip ClickExtend;
	public AudioClip MenuCall;
	public AudioClip Message;
	public AudioClip RefereeStart;
	public AudioClip RefereeEnd;
	private AudioSource audioSource;

	void Start () {
		audioSource = Camera.main.GetComponent<AudioSource> ();
	}

	public void PlaySound(AudioClip[] clips, float volume){
		// The int overload of Random.Range excludes the maximum, so the index runs from 0 to
		// Length-1; an empty array throws here.
		AudioSource.PlayClipAtPoint (clips [Random.Range (0, clips.Length)], Camera.main.transform.position, volume);
	}
	public void PlaySound(AudioClip clip){
		AudioSource.PlayClipAtPoint (clip, Camera.main.transform.position);
	}
	/// <summary>
	/// Relies on audioSource, which Start sets, so this only works after Start has run.
	/// </summary>
	public void PlaySoundClickExtend(AudioClip clip){
		audioSource.clip = clip;
		audioSource.pitch = 0.6f;
		audioSource.Play ();
	}
}
