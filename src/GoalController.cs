using UnityEngine;
using System.Collections.Generic;

//This class is for shooting and defending goals. It chooses the direction and the movement animations.
public class GoalController : MonoBehaviour
{
		public GameObject Pl1ShootDirections;
		public GameObject Pl2ShootDirections;

		public GameObject Pl1GoalColliders;
		public GameObject Pl2GoalColliders;

		public Transform Pl1DefendingPos;
		public Transform Pl2DefendingPos;
		public Transform Pl1DefendingEndPosLeft;
		public Transform Pl1DefendingEndPosRight;
		public Transform Pl2DefendingEndPosLeft;
		public Transform Pl2DefendingEndPosRight;

		public List<Transform> Pl1ShootingBlind;
		public List<Transform> Pl2ShootingBlind;

		private Pawn defendingPawn;

		[HideInInspector] public Pawn shootingPawn;
		private List<Transform> ActiveShootDirections;

		private Transform defendDirection;
		private Transform shootDirection;

		// For saving title scripts
		private GameController gameController;
		private Tutorial tutorial;
		private SoundManager soundManager;

		void Start ()
		{
				gameController = GetComponent<GameController> ();
				tutorial = GetComponent<Tutorial> ();
				soundManager = GetComponent<SoundManager> ();
		}

		//Activate appropriate components for shooting and defending.
		public void InitializeShoot (Pawn shtngPawn)
		{
				shootingPawn = shtngPawn;

				if (shtngPawn.transform.tag == "Player1") {
						Pl2ShootDirections.SetActive (true);
						ActiveShootDirections = new List<Transform> ();
						foreach (Transform child in Pl2ShootDirections.transform) {
								ActiveShootDirections.Add (child);
						}
						// The keeper comes from the opponent of the shooter: the Player2 pawn
						// closest to the goal at z = +10, since Player1 shoots at Player2's goal.
						defendingPawn = getDefendingPawn (gameController.Player2, new Vector3 (0, 0, 10));
				} else {
						Pl1ShootDirections.SetActive (true);
						ActiveShootDirections = new List<Transform> ();
						foreach (Transform child in Pl1ShootDirections.transform) {
								ActiveShootDirections.Add (child);
						}
						defendingPawn = getDefendingPawn (gameController.Player1, new Vector3 (0, 0, -10));
				}

				if (defendingPawn.IsRolling) {
						defendingPawn.StandUp ();
				}

				setupPawnsPositions ();

				// Both directions are cleared after placement so a leftover choice from the
				// previous shot cannot end this one straight away.
				shootDirection = null;
				defendDirection = null;

				// In multiplayer the directions come later from MultyAiShootOrDefendGoal or the
				// cheat delay rather than from here; the cheat delay runs only in the local
				// player's turn, so an idle local keeper gets its dive after seven seconds.
				if (gameController.IsMultyplayerGame) {
						Invoke ("MultyAiShootOrDefendGoal", Random.Range (0f, 2f));
						if (gameController.playerTurn != gameController.MyPlayer) {
								Invoke ("CheatDelayShootOrDefendGoal", 7);
						}
						return;
				}

				if (shootingPawn.IsAI) {
						shootDirection = ActiveShootDirections [Random.Range (0, ActiveShootDirections.Count)];

				} else if (defendingPawn.IsAI) {
						defendDirection = ActiveShootDirections [Random.Range (0, ActiveShootDirections.Count)];
				}

				// Tutorial 9 shows the blinking targets only while a human still has to shoot;
				// tutorial 10 shows them whatever the AI has picked.
				if (tutorial.IsTut9Step1Active && shootDirection == null) {
						GameObject directions;
						if (shootingPawn.tag == "Player1") {
								directions = Pl2ShootDirections;
						} else {
								directions = Pl1ShootDirections;
						}

						List<Transform> tras = new List<Transform> ();
						foreach (Transform child in directions.transform) {
								tras.Add (child);
						}
						tutorial.AddBlinkigtras (tras);

						tutorial.Tut9Step1 ();
				} else if (tutorial.IsTut10Step1Active) {
						GameObject directions;
						if (shootingPawn.tag == "Player1") {
								directions = Pl2ShootDirections;
						} else {
								directions = Pl1ShootDirections;
						}

						List<Transform> tras = new List<Transform> ();
						foreach (Transform child in directions.transform) {
								tras.Add (child);
						}
						tutorial.AddBlinkigtras (tras);

						tutorial.Tut10Step1 ();
				}
		}

		//Choses the shoot and defend direction. After this activates animation for the selected direction.
		public void ChoseDirection (Transform direction)
		{
				soundManager.PlaySound (soundManager.Message);

				if (direction != null) {
						// The first direction picked is the shot and the second is the dive, so in
						// hot-seat play the shooter must choose first.
						if (shootDirection == null) {
								shootDirection = direction;

								if (tutorial.IsTut10Step1Active && !defendingPawn.IsAI) {
										GameObject directions;
										if (shootingPawn.tag == "Player1") {
												directions = Pl2ShootDirections;
										} else {
												directions = Pl1ShootDirections;
										}

										List<Transform> tras = new List<Transform> ();
										foreach (Transform child in directions.transform) {
												tras.Add (child);
										}
										tutorial.AddBlinkigtras (tras);

										tutorial.Tut10Step1 ();
								}
						} else if (defendDirection == null) {
								defendDirection = direction;
						}
				}

				// The save or goal branch runs only once both directions are set; a save happens
				// when the keeper picked the very same Transform the shot went to.
				if (shootDirection != null && defendDirection != null && shootDirection == defendDirection) {
						doShootOnGoal ();

						//Put goalies arms down
						StartCoroutine (defendingPawn.Defend (defendDirection.name, transform.GetComponent<BallController> ().BallAnim.GetComponent<Animation> () ["ShootOnGoal"].length, true));

						float flightTime;
						if (defendDirection.name == "DefendUpLeft" || defendDirection.name == "DefendUpRight") {
								// The ball's flight to the keeper takes 2/3 s for high dives and
								// 11/30 s for low ones.
								flightTime = 2f / 3f;
						} else {
								flightTime = 11f / 30f;
						}

						Vector3 position;
						// The ball stops 1.2 units short of the direction marker, toward the field
						// centre, so it rests in front of the keeper instead of on the line.
						if (defendDirection.position.z > 0) {
								position = new Vector3 (defendDirection.position.x, defendDirection.position.y, defendDirection.position.z - 1.2f);
						} else {
								position = new Vector3 (defendDirection.position.x, defendDirection.position.y, defendDirection.position.z + 1.2f);
						}

						StartCoroutine (transform.GetComponent<BallController> ().Defend (position, flightTime, defendingPawn.MovementAnim));

				} else if (shootDirection != null && defendDirection != null && shootDirection != defendDirection) {
						doShootOnGoal ();

						//Put goalies arms down
						StartCoroutine (defendingPawn.Defend (defendDirection.name, transform.GetComponent<BallController> ().BallAnim.GetComponent<Animation> () ["ShootOnGoal"].length, false));

						// The goal target sits 0.5 units above the marker.
						StartCoroutine (transform.GetComponent<BallController> ().Goal (new Vector3 (shootDirection.position.x, shootDirection.position.y + 0.5f, shootDirection.position.z)));
				}
		}

		//Start the ball and pawn shooting animation on goal.
		private void doShootOnGoal ()
		{
				shootingPawn.PawnAnimation.BackToNormal ();

				// Both directions are picked, so taps wait for the next step.
				gameController.IsGameInAnimation = true;
				gameController.isTouchReady = false;

				if (defendingPawn.tag == "Player1") {
						Pl1ShootDirections.SetActive (false);
						Pl1GoalColliders.SetActive (true);

						//Put goalie on the right position in the goal.
						if (defendDirection.name == "DefendUpLeft" || defendDirection.name == "DefendDownLeft") {
								// The keeper is reparented to the left or right end position
								// according to the side in the dive direction's name, so the dive
								// animation plays from that side.
								defendingPawn.transform.parent = Pl1DefendingEndPosLeft;
						} else {
								defendingPawn.transform.parent = Pl1DefendingEndPosRight;
						}
				} else {
						Pl2ShootDirections.SetActive (false);
						Pl2GoalColliders.SetActive (true);

						//Put goalie on the right position in the goal.
						if (defendDirection.name == "DefendUpLeft" || defendDirection.name == "DefendDownLeft") {
								defendingPawn.transform.parent = Pl2DefendingEndPosLeft;
						} else {
								defendingPawn.transform.parent = Pl2DefendingEndPosRight;
						}
				}

				// The shooter lets go of the ball before the kick animation starts.
				shootingPawn.ballIsMine = false;

				shootingPawn.MovementAnim.GetComponent<Animation> () ["ShootOnGoal"].speed = 1;
				shootingPawn.MovementAnim.GetComponent<Animation> ().Play ("ShootOnGoal");
		}

		//Return pawn that is closer to the goal.
		private Pawn getDefendingPawn (Transform[] pawns, Vector3 goal)
		{
				Pawn defendingPawn = null;

				// Only pawns nearer than 100 units count; if none is, this returns null and the
				// callers will throw on it.
				float distance = 100;

				foreach (Transform pawn in pawns) {
						float dist = Vector3.Distance (pawn.position, goal);
						if (dist < distance) {
								distance = dist;
								defendingPawn = pawn.GetComponent<Pawn> ();
						}
				}

				return defendingPawn;
		}

		//Put imvolved pawns in boject position for shooting or defending goal.
		private void setupPawnsPositions ()
		{
				if (defendingPawn.tag == "Player1") {
						// Any pawn already on the defending field is pushed one row along (-1
						// toward Player1's goal side, +1 for Player2) so two pawns never share a
						// field.
						if (Pl1DefendingPos.transform.childCount > 0) {
								findNewField (Pl1DefendingPos.transform.GetChild (0), Pl1DefendingPos.name, -1);
						}

						defendingPawn.transform.parent = Pl1DefendingPos;
						defendingPawn.transform.localPosition = Vector3.zero;

						// The Player1 keeper faces 0 degrees and the Player2 keeper 180, before
						// both LookAt calls below turn the two pawns to face each other.
						defendingPawn.transform.rotation = Quaternion.Euler (0, 0, 0);

						// A shooter standing on a blind field is moved one row too, so the keeper
						// is not hidden behind it.
						if (Pl1ShootingBlind.Contains (shootingPawn.transform.parent)) {
								findNewField (shootingPawn.transform, shootingPawn.transform.parent.name, -1);
						}

				} else {
						if (Pl2DefendingPos.transform.childCount > 0) {
								findNewField (Pl2DefendingPos.transform.GetChild (0), Pl2DefendingPos.name, 1);
						}

						defendingPawn.transform.parent = Pl2DefendingPos;
						defendingPawn.transform.localPosition = Vector3.zero;

						defendingPawn.transform.rotation = Quaternion.Euler (0, 180, 0);

						if (Pl2ShootingBlind.Contains (shootingPawn.transform.parent)) {
								findNewField (shootingPawn.transform, shootingPawn.transform.parent.name, 1);
						}
				}

				shootingPawn.transform.LookAt (defendingPawn.transform);
				defendingPawn.transform.LookAt (shootingPawn.transform);
		}

		//Find new field if problem (same fields).
		private void findNewField (Transform problem, string field, int rowStep)
		{
				// Field names read "row.column"; for example "5.3" with rowStep = -1 becomes "4.3".
				string[] tmp = field.Split ('.');
				string fieldMoved = (int.Parse (tmp [0]) + rowStep).ToString () + "." + tmp [1];

				Transform newField = Board.Fields [fieldMoved];
				Transform pawnOnNewField = null;
				if (newField.childCount > 0) {
						pawnOnNewField = newField.GetChild (0);
				}

				problem.parent = newField;
				problem.localPosition = Vector3.zero;

				// If the new field was taken, its old pawn is moved on in the same direction,
				// chaining until a free field is found; a name missing from Board.Fields throws.
				if (pawnOnNewField != null) {
						findNewField (pawnOnNewField, newField.name, rowStep);
				}
		}

		//For AI, find shoot direction by name.
		private void choseShootDirection (string traName)
		{
				shootDirection = findDirectionByName (traName);

				// Only one side gets a random pick here; a human side still has to choose through
				// ChoseDirection.
				if (defendingPawn.IsAI) {
						defendDirection = ActiveShootDirections [Random.Range (0, ActiveShootDirections.Count)];
				}
				ChoseDirection (null);
		}

		//For AI, find defend direction by name.
		private void choseDefendDirection (string traName)
		{
				defendDirection = findDirectionByName (traName);

				if (shootingPawn.IsAI) {
						shootDirection = ActiveShootDirections [Random.Range (0, ActiveShootDirections.Count)];
				}
				ChoseDirection (null);
		}

		//F this cheat delay
		public void CheatDelayShootOrDefendGoal ()
		{
				// Once both directions are set the shot is on its way, and a late call picks nothing.
				if (shootDirection != null && defendDirection != null) {
						return;
				}
				if (gameController.playerTurn == gameController.MyPlayer) {
						// When the local player has the turn the shot gets a random direction,
						// otherwise the dive does.
						shootDirection = ActiveShootDirections [Random.Range (0, ActiveShootDirections.Count)];

				} else {
						defendDirection = ActiveShootDirections [Random.Range (0, ActiveShootDirections.Count)];
				}

				ChoseDirection (null);
		}

		//Choose direction for AI for shoot and defend goal.
		public void MultyAiShootOrDefendGoal ()
		{
				if (shootingPawn.IsAI) {
						shootDirection = ActiveShootDirections [Random.Range (0, ActiveShootDirections.Count)];

				} else if (defendingPawn.IsAI) {
						defendDirection = ActiveShootDirections [Random.Range (0, ActiveShootDirections.Count)];
				}

				ChoseDirection (null);
		}

		//Get direction by name.
		private Transform findDirectionByName (string traName)
		{
				// The search uses whichever goal's direction set is active; if neither holds the
				// name it returns null and nothing is chosen.
				if (Pl1ShootDirections.activeSelf) {
						foreach (Transform direction in Pl1ShootDirections.transform) {
								if (direction.name == traName) {
										return direction;
								}
						}
				} else {
						foreach (Transform direction in Pl2ShootDirections.transform) {
								if (direction.name == traName) {
										return direction;
								}
						}
				}

				return null;
		}
}
