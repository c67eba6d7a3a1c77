/*
 * Moves one camera transform between framing positions with timed lerps: following a pawn, cutting
 * to one of four shooting views, or orbiting a target after a win. The pawn and shooting moves are
 * started and stopped by name, so each new request cancels whichever move is in progress. The win
 * orbit parents the camera to a spinning pivot, and StopWinCamera undoes that and returns to the
 * default view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MyCamera : MonoBehaviour {

	public Transform MyCameraTra;
	/// <summary>
	/// Duration of each move in seconds, since the lerp timer grows by deltaTime divided by this
	/// value.
	/// </summary>
	public float MyCameraSpeed;
	public Transform DefaultPlace;
	public Transform Pl1ShootCamera1;
	public Transform Pl1ShootCamera2;
	public Transform Pl2ShootCamera1;
	public Transform Pl2ShootCamera2;
	public Transform Ball;
	public float OffsetX;

	public Transform WinCameraPlace;
	public float WinCamSpeed;

	// Use this for initialization
	void Start () {
		
	}

	public void MoveCamera(Vector3 pawnPos){
		StopCoroutine ("cameraAnim");
		StopCoroutine ("cameraAnimGoal");
		StartCoroutine("cameraAnim", pawnPos);
	}

	IEnumerator cameraAnim(Vector3 pawnPos){
		yield return new WaitForSeconds (0.1f);
		Vector3 fromPos = MyCameraTra.position;
		//calculate camera Z from pawn Z
		float offsetZ = pawnPos.z * 0.5f;
		//calculate camera X
		float offsetX = (pawnPos.x + 7f) / 14 * 7 + OffsetX;
		// Camera X maps pawn x from -7..7 onto 0..7 and adds OffsetX, and camera Z is half the
		// pawn's z. Example: pawn (3.5, 0, 4) with OffsetX 0 gives X 5.25 and Z 2, at
		// DefaultPlace's height.
		Vector3 endPos;
		// Passing DefaultPlace.position, as StopWinCamera does, returns the camera to the exact
		// default spot.
		if (pawnPos != DefaultPlace.position) {
			endPos = new Vector3 (offsetX, DefaultPlace.position.y, offsetZ);
		} else {
			endPos = DefaultPlace.position;
		}
		Quaternion startRot = MyCameraTra.rotation;
		Quaternion endRot = DefaultPlace.rotation;
		float timer = 0f;

		while (timer <= 1f) {
			timer += Time.deltaTime / MyCameraSpeed;
			MyCameraTra.position = Vector3.Lerp (fromPos, endPos, timer);
			MyCameraTra.rotation = Quaternion.Lerp (startRot, endRot, timer);	
			yield return null;
		}
		// Snap to the target, since the last lerp step can fall short of or pass 1.
		MyCameraTra.position = endPos;
		MyCameraTra.rotation = endRot;
	}

	public void MoveCameraGoal(Transform shootingPawn){
		StopCoroutine ("cameraAnim");
		StopCoroutine ("cameraAnimGoal");
		StartCoroutine ("cameraAnimGoal", shootingPawn);
	}

	IEnumerator cameraAnimGoal(Transform shootingPawn){
		yield return new WaitForSeconds (0.1f);
		Vector3 fromPos = MyCameraTra.position;
		Quaternion fromRot = MyCameraTra.rotation;
		Vector3 endPos;
		Quaternion endRot;
		// Pawns tagged Player1 use the Pl1 views and all others use the Pl2 views; x above 0 picks
		// view 2, and x at or below 0 picks view 1.
		if (shootingPawn.tag == "Player1") {
			if (shootingPawn.position.x > 0) {
				endPos = Pl1ShootCamera2.position;
				endRot = Pl1ShootCamera2.rotation;

			} else {
				endPos = Pl1ShootCamera1.position;
				endRot = Pl1ShootCamera1.rotation;
			}
		} else {
			if (shootingPawn.position.x > 0) {
				endPos = Pl2ShootCamera2.position;
				endRot = Pl2ShootCamera2.rotation;

			} else {
				endPos = Pl2ShootCamera1.position;
				endRot = Pl2ShootCamera1.rotation;
			}
		}

		float timer = 0f;

		while (timer <= 1f) {
			timer += Time.deltaTime / MyCameraSpeed;
			MyCameraTra.position = Vector3.Lerp (fromPos, endPos, timer);
			MyCameraTra.rotation = Quaternion.Lerp (fromRot, endRot, timer);	
			yield return null;
		}
		MyCameraTra.position = endPos;
		MyCameraTra.rotation = endRot;
	}

	#region Win Camera rotation
	/// <summary>
	/// Moves the pivot to the target and parents the camera to it, so spinning the pivot about Y
	/// orbits the camera around the target at its current distance.
	/// </summary>
	public void StartWinCamera(Transform target){
		WinCameraPlace.position = target.position;
		MyCameraTra.parent = WinCameraPlace;
		StartCoroutine ("winCamera");
	}
	public void StopWinCamera(){
		// Unparents the camera, stops the orbit and lerps back to the default view.
		MyCameraTra.parent = null;
		StopCoroutine ("winCamera");
		MoveCamera (DefaultPlace.position);
	}
	public IEnumerator winCamera(){
		while (true) {
			WinCameraPlace.Rotate (Vector3.up * Time.deltaTime * WinCamSpeed);
			yield return null;
		}
	}
	#endregion
}
