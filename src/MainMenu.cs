/*
 * Drives a 3D main menu made of scene objects. Buttons slide in and out along world Z, the menu
 * ball spins when dragged, and tapping a button calls the method with the same name. On mouse
 * input, Update starts drag rotation and then coasting, and on release raycasts into checkButton,
 * whose Invoke reaches the button handlers; those chain BtnAnimation coroutines and set
 * GameController options. The goal-count handlers run flipTheCoin, which hands over to
 * CallStartGame to fly the ball into play, and CallMenu makes the reverse trip. BtnAnimation
 * maintains ListOfActiveButtons and the shared isInAnim flag, which resetButtons and the start and
 * menu coroutines wait on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainMenu : MonoBehaviour {

	public Camera CameraMenu;
	public Transform BallMenu;
	public Transform Rotor;
	public Transform GamePosition;
	public LayerMask LayerMainMenu;
	/// <summary>
	/// Degrees of rotor turn per unit of drag, where one unit is one percent of screen height moved
	/// in a frame.
	/// </summary>
	public float Sensitivity;
	/// <summary>
	/// World units per second a button slides; since a slide lasts about one second, this is also
	/// roughly the slide distance.
	/// </summary>
	public float BtnSpeed;
	/// <summary>
	/// Amount removed per second from each coasting axis in finishRotation.
	/// </summary>
	public float Drag;

	public BallSound ballSound;
	public WorldCup worldCup;

	public Transform BtnNewGame;
	public Transform BtnHUvsHU;
	public Transform BtnHUvsAI;
	public Transform BtnAIvsHU;	
	public Transform BtnCredits;
	public Transform BtnQuit;
	public Transform BtnMoreGames;
	public Transform BtnYes;
	public Transform BtnNo;
	public Transform BtnGameDesign;
	public Transform BtnProgramming;
	public Transform BtnGraphics;
	public Transform BtnCalronia;
	public Transform BtnVoiceActing;
	public Transform BtnDalnotra;
	/// <summary>
	/// Goal-count buttons, shown together after a mode is picked; resetButtons reads only the first
	/// entry to tell whether the set is showing.
	/// </summary>
	public Transform[] BtnWiningGoals;
	public Transform FlipingCoin;

	/// <summary>
	/// Buttons whose show slide has finished. BtnAnimation adds a button at the end of a show and
	/// removes it at the end of a hide; flipTheCoin and BackToGame hide everything in it.
	/// </summary>
	List<Transform> ListOfActiveButtons;

	bool isTouchMoved;

	/// <summary>
	/// When false, Update ignores all mouse input, so there is no ball dragging and no button taps.
	/// In this class it is set false by WorldCup, flipTheCoin and BackToGame, and set true again
	/// only at the end of CallMenu for non-world-cup games.
	/// </summary>
	public bool isTouchReady = true;

	public MyAdMob MyAdMob;

	Vector2 mouseOldPos;
	Vector2 mouseDeltaPos;
	[HideInInspector]
	public float x;
	[HideInInspector]
	public float y;

	GameController gameController;
	CameraText cameraText;
	SoundManager soundManager;

	/// <summary>
	/// Shared by all BtnAnimation coroutines: each one sets it true while sliding and clears it
	/// when it ends.
	/// </summary>
	bool isInAnim;

	#region Unity Methods
	/// <summary>
	/// Creates the active list before any slide can add to it, caches sibling components, then
	/// slides in the four top-level buttons.
	/// </summary>
	void Start () {
		ListOfActiveButtons = new List<Transform> ();
		gameController = GetComponent<GameController> ();
		cameraText = GetComponent<CameraText> ();
		soundManager = GetComponent<SoundManager> ();
		//show menu
		StartCoroutine (BtnAnimation (BtnNewGame, true));
		StartCoroutine (BtnAnimation (BtnMoreGames, true));
		StartCoroutine (BtnAnimation (BtnCredits, true));
		StartCoroutine (BtnAnimation (BtnQuit, true));
	}

	void Update () {

		if (!isTouchReady) {
			return;
		}
		// Press: parent the ball to Rotor so turning the rotor spins it, cancel any coasting, then
		// start drag rotation. These coroutines are started by name so they can also be stopped by
		// name.
		if(Input.GetMouseButtonDown(0)){
			mouseOldPos = Input.mousePosition;
			BallMenu.parent = Rotor;
			StopCoroutine ("finishRotation");
			StartCoroutine ("BallMenuRotating");

		}else if(Input.GetMouseButtonUp(0)){
			// Release: stop dragging, coast with the last delta, and treat the release point as a
			// tap on whatever button lies under it.
			StopCoroutine ("BallMenuRotating");
			StartCoroutine ("finishRotation");
			checkButton (CameraMenu.ScreenPointToRay (Input.mousePosition));
		}
	}
	#endregion

	void checkButton(Ray ray){
		RaycastHit hit;
		// Only colliders on LayerMainMenu within 100 units count, and button colliders are off
		// while sliding, so a moving button cannot be tapped.
		if (Physics.Raycast (ray, out hit, 100f, LayerMainMenu)) {
			// The menu ball can be hit as well but has no handler, so it is skipped.
			if (hit.transform.name != "BestBall") {
				// Calls the method of this component whose name matches the hit object exactly, so
				// button objects must carry handler names such as NewGame, Goals3 or Yes.
				Invoke (hit.transform.name, 0);
				//sound
				soundManager.PlaySoundClickExtend(soundManager.ClickExtend);
			}
		}
	}
		
	#region All Button functions
	/// <summary>
	/// Turns world cup mode off, returns any open submenu to the top level, then swaps the NewGame
	/// button for the three mode buttons.
	/// </summary>
	void NewGame(){
		gameController.IsWorldCupGame = false;
		StartCoroutine (resetButtons ());
		StartCoroutine (BtnAnimation (BtnNewGame, false));
		StartCoroutine (BtnAnimation (BtnHUvsHU, true));
		StartCoroutine (BtnAnimation (BtnHUvsAI, true));
		StartCoroutine (BtnAnimation (BtnAIvsHU, true));
	}
	/// <summary>
	/// Sets both AI flags as shown and replaces the mode buttons with the goal-count buttons;
	/// HUvsAI and AIvsHU below differ only in the two flags.
	/// </summary>
	void HUvsHU(){
		gameController.isPlayer1AI = false;
		gameController.isPlayer2AI = false;
		StartCoroutine (BtnAnimation (BtnHUvsHU, false));
		StartCoroutine (BtnAnimation (BtnHUvsAI, false));
		StartCoroutine (BtnAnimation (BtnAIvsHU, false));

		foreach (Transform t in BtnWiningGoals) {
			StartCoroutine (BtnAnimation (t, true));
		}
	}
	void HUvsAI(){
		gameController.isPlayer1AI = false;
		gameController.isPlayer2AI = true;
		StartCoroutine (BtnAnimation (BtnHUvsHU, false));
		StartCoroutine (BtnAnimation (BtnHUvsAI, false));
		StartCoroutine (BtnAnimation (BtnAIvsHU, false));

		foreach (Transform t in BtnWiningGoals) {
			StartCoroutine (BtnAnimation (t, true));
		}
	}
	void AIvsHU(){
		gameController.isPlayer1AI = true;
		gameController.isPlayer2AI = false;
		StartCoroutine (BtnAnimation (BtnHUvsHU, false));
		StartCoroutine (BtnAnimation (BtnHUvsAI, false));
		StartCoroutine (BtnAnimation (BtnAIvsHU, false));

		foreach (Transform t in BtnWiningGoals) {
			StartCoroutine (BtnAnimation (t, true));
		}
	}

	/// <summary>
	/// Swaps the Credits button for the looping credits display; showCredits is started by name so
	/// that resetButtons can stop it.
	/// </summary>
	void Credits(){
		StartCoroutine (resetButtons ());
		StartCoroutine (BtnAnimation (BtnCredits, false));
		StartCoroutine ("showCredits");
	}

	void Quit(){
		StartCoroutine (resetButtons ());
		StartCoroutine (BtnAnimation (BtnQuit, false));
		StartCoroutine (BtnAnimation (BtnYes, true));
		StartCoroutine (BtnAnimation (BtnNo, true));
	}
	/// <summary>
	/// Application.Quit has no effect inside the editor.
	/// </summary>
	void Yes(){
		Application.Quit();
	}
	void No(){
		StartCoroutine (resetButtons ());
	}

	/// <summary>
	/// Closes any open submenu and asks MyAdMob for a video ad, which appears only if one has
	/// finished loading.
	/// </summary>
	void MoreGames(){
		StartCoroutine(resetButtons());
		MyAdMob.ShowVideoAd ();
	}

	void WorldCup(){
		// Input stays locked here, and the world cup screen coroutine takes over the flow.
		isTouchReady = false;
		StartCoroutine (worldCup.ShowWordCupScreen ());
	}

	void Goals(){
		StartCoroutine (resetButtons ());
	}

	/// <summary>
	/// Each GoalsN stores N as the winning goal count and flips a fair coin: Random.Range with int
	/// bounds excludes 2, so it returns 0 or 1 with equal chance.
	/// </summary>
	void Goals1(){
		gameController.WiningGoals = 1;
		StartCoroutine(flipTheCoin (Random.Range (0, 2) == 0));
	}
	void Goals2(){
		gameController.WiningGoals = 2;
		StartCoroutine (flipTheCoin (Random.Range (0, 2) == 0));
	}
	void Goals3(){
		gameController.WiningGoals = 3;
		StartCoroutine (flipTheCoin (Random.Range (0, 2) == 0));
	}
	void Goals4(){
		gameController.WiningGoals = 4;
		StartCoroutine (flipTheCoin (Random.Range (0, 2) == 0));
	}
	void Goals5(){
		gameController.WiningGoals = 5;
		StartCoroutine (flipTheCoin (Random.Range (0, 2) == 0));
	}
	#endregion

	/// <summary>
	/// Returns the menu to its top level by undoing whichever submenu is open, but first waits for
	/// any running slide to end.
	/// </summary>
	IEnumerator resetButtons(){
		//if anim running, wait
		while (isInAnim) {
			yield return null;
		}
		if (!BtnNewGame.gameObject.activeSelf) {
			StartCoroutine (BtnAnimation (BtnNewGame, true));
		}
		// BtnAnimation activates a button only after the end of the frame, so BtnNewGame still
		// reads inactive here. This test therefore sees the state from before the reset: if mode
		// buttons are showing, NewGame had been swapped out for them.
		if (BtnHUvsHU.gameObject.activeSelf && !BtnNewGame.gameObject.activeSelf) {
			StartCoroutine (BtnAnimation (BtnHUvsHU, false));
			StartCoroutine (BtnAnimation (BtnHUvsAI, false));
			StartCoroutine (BtnAnimation (BtnAIvsHU, false));
		}


		// A hidden Credits button means the credits loop is running. The loop is stopped first so
		// it cannot slide a group back in, and then whichever group is showing gets hidden.
		if (!BtnCredits.gameObject.activeSelf) {
			StopCoroutine ("showCredits");
			StartCoroutine (BtnAnimation (BtnCredits, true));
			if (BtnCalronia.gameObject.activeSelf) {
				StartCoroutine (BtnAnimation (BtnCalronia, false));
				StartCoroutine (BtnAnimation (BtnGameDesign, false));
				StartCoroutine (BtnAnimation (BtnProgramming, false));
				StartCoroutine (BtnAnimation (BtnGraphics, false));
			}
			if (BtnDalnotra.gameObject.activeSelf) {
				StartCoroutine (BtnAnimation (BtnDalnotra, false));
				StartCoroutine (BtnAnimation (BtnVoiceActing, false));
			}
		}
		// A hidden Quit button means the Yes/No confirmation is up.
		if (!BtnQuit.gameObject.activeSelf) {
			StartCoroutine (BtnAnimation (BtnQuit, true));
			StartCoroutine (BtnAnimation (BtnYes, false));
			StartCoroutine (BtnAnimation (BtnNo, false));
		}

		if (BtnWiningGoals [0].gameObject.activeSelf) {
			foreach (Transform t in BtnWiningGoals) {
				StartCoroutine (BtnAnimation (t, false));
			}
		}
	}

	/// <summary>
	/// Flies the menu ball to GamePosition and starts play. isNewGame is true after a coin flip and
	/// false when resuming from BackToGame. The first second lets the hide slides and the coin
	/// animation finish.
	/// </summary>
	IEnumerator CallStartGame(bool isNewGame){
		
		yield return new WaitForSeconds (1f);
		//hide Coin
		FlipingCoin.gameObject.SetActive(false);
		//ball from menu to game
		ballSound.BallFlyOut ();

		// The menu camera takes the main camera's rotation before it is switched off.
		CameraMenu.transform.rotation = Camera.main.transform.rotation;

		CameraMenu.enabled = false;
		// Layer 0 is Unity's Default layer; CallMenu puts the ball back on layer 12.
		BallMenu.Find ("BestBall").gameObject.layer = 0;
		Transform tra  = BallMenu;
		Vector3 startPos = tra.position;
		Vector3 endPos = GamePosition.position;
		Quaternion startRot = tra.rotation;
		Quaternion endRot = GamePosition.rotation;
		float time = 1f;
		float step = 0f;

		// step grows by deltaTime over a one-second trip (about 60 frames at 60 fps). The last
		// pass can overshoot 1, which Lerp clamps, and the snap below removes any remaining
		// offset.
		while (step <= 1f) {
			step += Time.deltaTime / time;
			tra.position = Vector3.Lerp (startPos, endPos, step);
			tra.rotation = Quaternion.Lerp (startRot, endRot, step);
			yield return null;
		}
		// Parenting to GamePosition makes the ball follow it from now on.
		tra.parent = GamePosition;
		tra.localPosition = Vector3.zero;
		tra.rotation = GamePosition.rotation;	

		gameController.StartGame (isNewGame);
		// The referee sound and pause HUD wait for button slides to finish.
		while (isInAnim) {
			yield return null;
		}
		soundManager.PlaySound (soundManager.RefereeStart);
		cameraText.GamePauseActive (true, false);
	}

	/// <summary>
	/// Reverse trip: brings the ball from play back to the rotor and rebuilds the menu, but only
	/// once the game has no animation running.
	/// </summary>
	public IEnumerator CallMenu(){

		while (gameController.IsGameInAnimation) {
			yield return null;
		}

		// Stops the game from reacting while the ball flies back.
		gameController.isReadyToRoll = false;
		gameController.isTouchReady = false;
		ballSound.BallFlyIn ();

		Transform tra = BallMenu;
		// With the ball parented to Rotor, the lerp works in local space toward the rotor origin,
		// so the path ends at the rotor.
		tra.parent = Rotor;

		Vector3 startPos = tra.localPosition;
		Vector3 endPos = Vector3.zero;
		Quaternion startRot = tra.rotation;
		Quaternion endRot = Quaternion.identity;
		float time = 1f;
		float step = 0f;
		while (step <= 1f) {
			step += Time.deltaTime / time;
			tra.localPosition = Vector3.Lerp (startPos, endPos, step);
			tra.rotation = Quaternion.Lerp (startRot, endRot, step);
			yield return null;
		}
		//enable menu camera
		CameraMenu.transform.rotation = Quaternion.Euler(0f,-90f,0f);
		CameraMenu.enabled = true;
		// Undoes CallStartGame's layer change and the collider disabling from flipTheCoin or
		// BackToGame, so the ball can be raycast again.
		BallMenu.Find ("BestBall").gameObject.layer = 12;
		BallMenu.Find ("BestBall").GetComponent<Collider>().enabled = true;
		//restore ball position and rotation
		tra.position = Rotor.position;
		tra.rotation = Quaternion.identity;
		//menu buttons animation on
		StartCoroutine (BtnAnimation (BtnNewGame, true));
		StartCoroutine (BtnAnimation (BtnMoreGames, true));
		StartCoroutine (BtnAnimation (BtnCredits, true));
		StartCoroutine (BtnAnimation (BtnQuit, true));



		//WorldCup stuff
		if(gameController.IsWorldCupGame){
			// In a world cup game the world cup screen returns too, and the check below leaves
			// touch input off, as WorldCup does.
			StartCoroutine(worldCup.ShowWordCupScreen ());
		}

		while (isInAnim) {
			yield return null;
		}
		if (!gameController.IsWorldCupGame) {
			isTouchReady = true;
		}


		if (gameController.IsGameInProgress) {
			// The second flag passed to GamePauseActive is whether a match is still in progress.
			cameraText.GamePauseActive (false, true);
		} else {
			cameraText.GamePauseActive (false, false);
		}
	}

	/// <summary>
	/// Starts a new match. It locks menu input, clears the menu, shows the coin flip, picks who
	/// gets the ball, then calls CallStartGame(true). When isBallRightPlayer is true, Player2 gets
	/// the ball and the FlipCoin1 clip plays.
	/// </summary>
	public IEnumerator flipTheCoin(bool isBallRightPlayer){
		isTouchReady = false;
		//no more ball clicking
		BallMenu.Find ("BestBall").GetComponent<Collider>().enabled = false;
		//hide active buttons
		foreach (Transform t in ListOfActiveButtons) {
			// The foreach finishes before the list changes, because BtnAnimation first yields to
			// the end of the frame and edits the list only when its slide ends.
			StartCoroutine (BtnAnimation (t, false));
		}
		// One second matches a button slide, so the menu is cleared before the coin appears.
		yield return new WaitForSeconds (1f);
		StartCoroutine (ballSound.ThrowCoin ());
		//fipCoind
		FlipingCoin.gameObject.SetActive(true);
		if (isBallRightPlayer) {
			FlipingCoin.GetComponent<Animation> ().Play ("FlipCoin1");
			gameController.isPlayer1Ball = false;

			// SetupBall receives element 1 of the chosen player's array; the same index is used
			// for either player.
			GetComponent<BallController> ().SetupBall (gameController.Player2 [1]);
		} else {
			FlipingCoin.GetComponent<Animation> ().Play ("FlipCoin2");
			gameController.isPlayer1Ball = true;
			GetComponent<BallController> ().SetupBall (gameController.Player1 [1]);
		}
		// Two seconds for the coin clip before the ball flies.
		yield return new WaitForSeconds (2f);
		StartCoroutine (CallStartGame (true));
	}

	/// <summary>
	/// Resumes an existing match with the same input lock and menu clearing as flipTheCoin, but
	/// without a coin flip; CallStartGame(false) passes false on to StartGame.
	/// </summary>
	public void BackToGame(){
		isTouchReady = false;
		//no more ball clicking
		BallMenu.Find ("BestBall").GetComponent<Collider>().enabled = false;
		//hide active buttons
		foreach (Transform t in ListOfActiveButtons) {
			StartCoroutine (BtnAnimation (t, false));
		}

		//End current WorldCup Game
		if(gameController.IsWorldCupGame){
			StartCoroutine (worldCup.HideWorldCupScreen());
		}
		StartCoroutine (CallStartGame (false));
	}

	/// <summary>
	/// Endless four-step cycle: the first group shows for 2 s and is hidden for 1.1 s, then the
	/// second group does the same. The 1.1 s pauses outlast the roughly one-second hide slide, so
	/// the groups never overlap. Step 4 resets step to 0 so the increment brings it back to 1. It
	/// runs until resetButtons stops it by name.
	/// </summary>
	IEnumerator showCredits(){
		int step = 1;
		float wait = 0;
		while (true) {		
			if (step == 1) {
				StartCoroutine (BtnAnimation (BtnCalronia, true));
				StartCoroutine (BtnAnimation (BtnGameDesign, true));
				StartCoroutine (BtnAnimation (BtnProgramming, true));
				StartCoroutine (BtnAnimation (BtnGraphics, true));
				wait = 2f;
			} else if (step == 2) {
				StartCoroutine (BtnAnimation (BtnCalronia, false));
				StartCoroutine (BtnAnimation (BtnGameDesign, false));
				StartCoroutine (BtnAnimation (BtnProgramming, false));
				StartCoroutine (BtnAnimation (BtnGraphics, false));
				wait = 1f+0.1f;
			} else if (step == 3) {
				StartCoroutine (BtnAnimation (BtnDalnotra, true));
				StartCoroutine (BtnAnimation (BtnVoiceActing, true));
				wait = 2f;
			} else if (step == 4) {
				StartCoroutine (BtnAnimation (BtnDalnotra, false));
				StartCoroutine (BtnAnimation (BtnVoiceActing, false));
				step = 0;
				wait = 1f+0.1f;
			}
			step++;
			yield return new WaitForSeconds (wait);
		}
	}

	/// <summary>
	/// Slides a button along world Z for about one second, toward -Z when showing and +Z when
	/// hiding, so a hide moves it back roughly as far as the show moved it. Example: with BtnSpeed
	/// 5 it moves about 5 units. Its collider is off during the slide; afterwards the active state,
	/// collider and list membership match isVisible.
	/// </summary>
	IEnumerator BtnAnimation(Transform button, bool isVisible){
		// This end-of-frame wait delays every visible change, which resetButtons and flipTheCoin
		// rely on.
		yield return new WaitForEndOfFrame ();
		isInAnim = true;
		if (isVisible) {
			// A button being shown must be active while it slides in; a button being hidden stays
			// active until its slide ends.
			button.gameObject.SetActive (true);
		}
		if (button.GetComponent<Collider> ()) {
			button.GetComponent<Collider> ().enabled = false;
		}
		float step = 0f;
		while (step < 1f) {
			step += Time.deltaTime;
			if (isVisible) {
				button.Translate ((-Vector3.forward) * Time.deltaTime * BtnSpeed, Space.World);
			} else {
				button.Translate (Vector3.forward * Time.deltaTime * BtnSpeed, Space.World);
			}
			yield return null;
		}
		isInAnim = false;
		button.gameObject.SetActive (isVisible);
		if (button.GetComponent<Collider> ()) {
			button.GetComponent<Collider> ().enabled = isVisible;
		}

		//add or remove button from active list
		if (isVisible) {
			ListOfActiveButtons.Add (button);
		} else {
			ListOfActiveButtons.Remove (button);
		}
	}

	#region Ball rotating
	/// <summary>
	/// Each frame, the mouse movement since the last frame is scaled to percent of screen height
	/// (54 px on a 1080 px screen gives 5). Rotor then turns by -x times Sensitivity about Y and y
	/// times Sensitivity about Z. Runs until the release stops it.
	/// </summary>
	IEnumerator BallMenuRotating(){
		while (true) {
			mouseDeltaPos = new Vector2 ((Input.mousePosition.x - mouseOldPos.x) / Screen.height * 100, (Input.mousePosition.y - mouseOldPos.y) / Screen.height * 100);
			Rotor.Rotate (0, -mouseDeltaPos.x * Sensitivity, mouseDeltaPos.y * Sensitivity);
			mouseOldPos = Input.mousePosition;
			x = mouseDeltaPos.x;
			y = mouseDeltaPos.y;

			yield return null;
		}
	}
		
	/// <summary>
	/// Coasting after release: keeps turning with the last frame's delta and moves each axis toward
	/// zero by Drag per second; an axis stops once it changes sign. Example: x = 2 with Drag 4
	/// coasts for about 0.5 s. A zero delta takes the second branch, turns slightly positive after
	/// one frame, then stops.
	/// </summary>
	IEnumerator finishRotation(){
		x = mouseDeltaPos.x;
		y = mouseDeltaPos.y;

		bool xFinish = false;
		bool yFinish = false;
		while (!xFinish || !yFinish) {
			Rotor.Rotate (0, -x * Sensitivity, y * Sensitivity);


			if (mouseDeltaPos.x > 0) {
				if (x >= 0) {
					x -= Time.deltaTime * Drag;
				} else {
					xFinish = true;
				}
			} else if (x <= 0) {
				x += Time.deltaTime * Drag;
			} else {
				xFinish = true;
			}

			if (mouseDeltaPos.y > 0) {
				if (y >= 0) {
					y -= Time.deltaTime * Drag;
				} else {
					yFinish = true;
				}
			} else if (y <= 0) {
				y += Time.deltaTime * Drag;
			} else {
				yFinish = true;
			}
				
			yield return null;
		}

		// Detaching the ball before resetting Rotor keeps its spun world orientation while the
		// rotor returns to its parent's rotation for the next drag.
		BallMenu.parent = Rotor.parent;
		Rotor.rotation = Rotor.parent.rotation;
	}
	#endregion
}
