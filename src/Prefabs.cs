/*
 * Holds eight Material references set in the editor, with no logic of its own.
 */
using UnityEngine;

public class Prefabs : MonoBehaviour {

	public Material Range;
	public Material Surround;
	public Material Playable;
	public Material KickPlayeble;
	public Material GoalPlayable;
	public Material Kick;
	public Material PassBall;
	public Material BallRange;
}
