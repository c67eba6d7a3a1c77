/*
 * Runs the tutorial hints as chains of callbacks. Each public step shows a text over a fading
 * frame and waits for a click in showTutTxt, then blinks some transforms with blink, then either
 * runs the next private step or hands input back to GameController. The public flags mark which
 * hints are still due. Finished hints write 0 to PlayerPrefs, so TutorialOn loads them as false on
 * later runs. SetPawn must be called, and for hints 5 to 10 listOfBlinkingTras must be filled,
 * before the steps that read them run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tutorial : MonoBehaviour {
	public TextMesh TutorialTxt;
	public GameObject FadeFrame;

	/// <summary>
	/// While true, the basic hints 1 to 3 are still due. Tut1Step1 clears the field at once, but
	/// the saved key stays 1 until Tut3Step3.
	/// </summary>
	public bool IS_TUTORIAL_ACTIVE = false;
	public bool IsTut1Step2Active = false;
	public bool IsTut2Step1Active = false;
	public bool IsTut3Step1Active = false;
	public bool IsTut4Step1Active = false;
	public bool IsTut5Step1Active = false;
	public bool IsTut6Step1Active = false;
	public bool IsTut7Step1Active = false;
	public bool IsTut8Step1Active = false;
	public bool IsTut9Step1Active = false;
	public bool IsTut10Step1Active = false;

	/// <summary>
	/// Filled by AddBlinkigtras or by tut4Step5. The steps for hints 5 to 10 blink it, so a null
	/// list throws in blink's loop.
	/// </summary>
	List<Transform> listOfBlinkingTras;
	Pawn pawn;
	/// <summary>
	/// Set by showTutTxt once the fade-in ends and cleared by Update on the next left click, which
	/// lets that coroutine go on to the fade-out.
	/// </summary>
	bool isTouchReady = false;

	GameController gameController;
	SoundManager soundManager;

	private string Tut1Txt = " the die number indicates\nhow many fields\nthe figure moves";
	private string Tut2Txt = "to move the figure\nclick on any of\nthe highlighted blue fields";
	private string Tut3Txt = "to select a different figure\njust click on it";
	private string Tut4Txt1 = "to pass the ball\n1:\nselect the figure\nwith the ball";
	private string Tut4Txt2 = "2:\nclick the figure again";
	private string Tut4Txt3 = " the ball range is 6 fields\nClick the figure\nto pass the ball to it\nif it is inside\n the ball’s range";
	private string Tut4Txt4 = "You can pass the ball\ntwice in one turn\nand you can’t pass the ball\nafter the figure\nhas already been moved";
	private string Tut5Txt = "You can’t move\nover another figure";
	private string Tut6Txt1 = "If you jump\non the opponents figure\nthat figure skips one turn";
	private string Tut7Txt1 = "To steal the ball\njump on the figure\nthat has the ball";
	private string Tut8Txt1 = "Click on this field\nto shoot the goal";
	private string Tut9Txt1 = "chose shooting direction";
	private string Tut10Txt1 = "chose defending direction";
	/// <summary>
	/// Counts calls to Tut1Step4, starting at 1. See Tut1Step4 for the trace.
	/// </summary>
	int pawnsToGo = 1;

	void Start () {
		gameController = GetComponent<GameController> ();
		soundManager = GetComponent<SoundManager> ();
	}

	void Update () {
		if (isTouchReady) {
			if (Input.GetMouseButtonDown (0)) {
				isTouchReady = false;
			}
		}
	}

	/// <summary>
	/// When a key is missing it is written as 1. The basic tutorial starts with it; hints 4 to 8
	/// keep their current value for this run, as Tut3Step3 arms them once the basic hints are done.
	/// </summary>
	public void TutorialOn(){
		if (!PlayerPrefs.HasKey ("IS_TUTORIAL_ACTIVE")) {
			PlayerPrefs.SetInt ("IS_TUTORIAL_ACTIVE", 1);
			IS_TUTORIAL_ACTIVE = true;
		} else {
			IS_TUTORIAL_ACTIVE = (PlayerPrefs.GetInt ("IS_TUTORIAL_ACTIVE") == 1);
		}

		if (!PlayerPrefs.HasKey ("IsTut4Step1Active")) {
			PlayerPrefs.SetInt ("IsTut4Step1Active", 1);
		} else {
			IsTut4Step1Active = (PlayerPrefs.GetInt ("IsTut4Step1Active") == 1);
		}
		if (!PlayerPrefs.HasKey ("IsTut5Step1Active")) {
			PlayerPrefs.SetInt ("IsTut5Step1Active", 1);
		} else {
			IsTut5Step1Active = (PlayerPrefs.GetInt ("IsTut5Step1Active") == 1);
		}
		if (!PlayerPrefs.HasKey ("IsTut6Step1Active")) {
			PlayerPrefs.SetInt ("IsTut6Step1Active", 1);
		} else {
			IsTut6Step1Active = (PlayerPrefs.GetInt ("IsTut6Step1Active") == 1);
		}
		if (!PlayerPrefs.HasKey ("IsTut7Step1Active")) {
			PlayerPrefs.SetInt ("IsTut7Step1Active", 1);
		} else {
			IsTut7Step1Active = (PlayerPrefs.GetInt ("IsTut7Step1Active") == 1);
		}
		if (!PlayerPrefs.HasKey ("IsTut8Step1Active")) {
			PlayerPrefs.SetInt ("IsTut8Step1Active", 1);
		} else {
			IsTut8Step1Active = (PlayerPrefs.GetInt ("IsTut8Step1Active") == 1);
		}
	}

	/// <summary>
	/// Clears only the in-memory flags. PlayerPrefs is left as it is, so a later TutorialOn
	/// restores the saved state.
	/// </summary>
	public void TutorialOff(){
		IS_TUTORIAL_ACTIVE = false;
		IsTut4Step1Active = false;
		IsTut5Step1Active = false;
		IsTut6Step1Active = false;
		IsTut7Step1Active = false;
		IsTut8Step1Active = false;
	}

	/// <summary>
	/// Clears IS_TUTORIAL_ACTIVE first so this hint is not started again, then shows the text and
	/// goes on to blink the die.
	/// </summary>
	public void Tut1Step1(){
		IS_TUTORIAL_ACTIVE = false;
		IsTut1Step2Active = true;
		TutorialTxt.text = Tut1Txt;
		StartCoroutine (showTutTxt (Tut1Step2));
	}
	public void Tut1Step2(){
		List<Transform> gos = new List<Transform> ();
		gos.Add (pawn.DiceModel);
		StartCoroutine (blink (gos, tut1Step3));
	}
	void tut1Step3(){
		// Slows the game to a fifth of normal speed while the roll fields are shown. Tut1Step4
		// sets it back to 1, because blink's waits and showTutTxt's fades all run in scaled time.
		Time.timeScale = 0.2f;
		StartCoroutine (pawn.InitializeRollFields ());
	}
	public void Tut1Step4(){
		Time.timeScale = 1f;
		// Trace: on the first call pawnsToGo is 1, so nothing is cleared and it becomes 2. The
		// second call leaves it at 3. On the third call it equals 3, so IsTut1Step2Active is
		// cleared and the count becomes 4.
		if (pawnsToGo == 3) {
			IsTut1Step2Active = false;
		}
		pawnsToGo++;
		StartCoroutine (blink (pawn.AiFields.MoveFields, gameController.RollDiceForPawn));
		IsTut2Step1Active = true;
	}

	public void Tut2Step1(){
		// Locks game input and the own team's pawn colliders, so the only thing to do is dismiss
		// the text. Tut2Step4 re-enables the colliders once the player has moved.
		gameController.IsGameInAnimation = true;
		playersCollidersSetActive (false);
		TutorialTxt.text = Tut2Txt;
		StartCoroutine (showTutTxt(tut2Step2));
	}
	void tut2Step2(){
		List<Transform> gos = new List<Transform> ();
		gos.Add (pawn.transform);
		StartCoroutine (blink (gos, tut2Step3));
	}
	void tut2Step3(){
		StartCoroutine (blink (pawn.AiFields.MoveFields, allowPlayerToClick));
	}
	public void Tut2Step4(){
		playersCollidersSetActive (true);
		IsTut2Step1Active = false;
		IsTut3Step1Active = true;
	}


	public void Tut3Step1(){
		gameController.IsGameInAnimation = true;
		TutorialTxt.text = Tut3Txt;
		StartCoroutine (showTutTxt(tut3Step2));
	}
	void tut3Step2(){
		playersCollidersSetActive (false);
		// Only the chosen pawn's collider stays on. The move-field colliders of activePawns[0] are
		// turned off, so the only valid click is on the pawn.
		pawn.PawnCollider.GetComponent<Collider> ().enabled = true;
		foreach (Transform t in gameController.activePawns[0].AiFields.MoveFields) {
			t.GetComponent<Collider> ().enabled = false;
		}
		List<Transform> gos = new List<Transform> ();
		gos.Add (pawn.transform);
		StartCoroutine (blink (gos, allowPlayerToClick));
	}
	public void Tut3Step3(){
		playersCollidersSetActive (true);
		IsTut3Step1Active = false;
		// Saves 0 so the basic hints do not run on later launches, and arms hints 4 to 8 for this
		// run.
		PlayerPrefs.SetInt ("IS_TUTORIAL_ACTIVE", 0);
		IsTut4Step1Active = true;
		IsTut5Step1Active = true;
		IsTut6Step1Active = true;
		IsTut7Step1Active = true;
		IsTut8Step1Active = true;
	}


	public void Tut4Step1(){
		gameController.IsGameInAnimation = true;
		TutorialTxt.text = Tut4Txt1;
		StartCoroutine (showTutTxt(tut4Step11));
	}
	void tut4Step11(){
		playersCollidersSetActive (false);
		pawn.PawnCollider.GetComponent<Collider> ().enabled = true;
		foreach (Transform t in pawn.AiFields.MoveFields) {
			t.GetComponent<Collider> ().enabled = false;
		}
		List<Transform> gos = new List<Transform> ();
		gos.Add (pawn.transform);

		StartCoroutine (blink (gos, tut4Step2));
	}
	void tut4Step2(){
		TutorialTxt.text = Tut4Txt2;
		StartCoroutine (showTutTxt(tut4Step3));
	}
	void tut4Step3(){
		List<Transform> gos = new List<Transform> ();
		gos.Add (pawn.transform);
		StartCoroutine (blink (gos, allowPlayerToClick));
	}
	/// <summary>
	/// Runs after the player has clicked the pawn a second time. It locks all input again before
	/// showing the range text.
	/// </summary>
	public void Tut4Step4(){
		playersCollidersSetActive (false);
		gameController.isTouchReady = false;
		gameController.IsGameInAnimation = true;
		TutorialTxt.text = Tut4Txt3;
		StartCoroutine (showTutTxt (tut4Step5));
	}
	void tut4Step5(){
		listOfBlinkingTras = new List<Transform> ();
		foreach (Transform t in pawn.AiFields.PassFields) {
			// Each pass field's first child must carry a Pawn. Turning on its collider makes it a
			// pass target; a field with no child throws in GetChild.
			t.GetChild (0).GetComponent<Pawn> ().PawnCollider.GetComponent<Collider> ().enabled = true;
			listOfBlinkingTras.Add (t.GetChild (0));
		}
		StartCoroutine (blink (listOfBlinkingTras, allowPlayerToClick));
	}
	public void Tut4Step6(){
		playersCollidersSetActive (true);
		IsTut4Step1Active = false;
		gameController.isTouchReady = false;
		gameController.IsGameInAnimation = true;
		// Invoke finds the method by its name, so renaming tut4Step7 stops the call with no
		// compile error. The 0.7 second delay is in scaled time.
		Invoke ("tut4Step7", 0.7f);
	}
	void tut4Step7(){
		TutorialTxt.text = Tut4Txt4;
		StartCoroutine (showTutTxt(allowPlayerToClick));
		// Written when the text appears, not when it is dismissed, so quitting during the text
		// still marks this hint as done.
		PlayerPrefs.SetInt ("IsTut4Step1Active", 0);
	}


	public void Tut5Step1(){
		IsTut5Step1Active = false;
		// forbitPlayerToClick waits for the end of the frame before locking input, so it overrides
		// any unlock other code makes later in the same frame.
		StartCoroutine (forbitPlayerToClick ());
		TutorialTxt.text = Tut5Txt;
		StartCoroutine (showTutTxt (tut5Step2));
	}
	void tut5Step2(){
		StartCoroutine (blink (listOfBlinkingTras, tut5Step3));
	}
	void tut5Step3(){
		// The blink has already ended each transform in its starting state. Here every transform
		// is forced active with its renderer hidden, which keeps the objects in the scene but not
		// visible.
		foreach (Transform t in listOfBlinkingTras) {
			t.GetComponent<Renderer> ().enabled = false;
			t.gameObject.SetActive (true);
		}
		allowPlayerToClick ();
		PlayerPrefs.SetInt ("IsTut5Step1Active", 0);
	}

	public void Tut6Step1(){
		IsTut6Step1Active = false;
		StartCoroutine (forbitPlayerToClick ());
		TutorialTxt.text = Tut6Txt1;
		StartCoroutine (showTutTxt (tut6Step2));
	}
	void tut6Step2(){
		StartCoroutine (blink (listOfBlinkingTras, allowPlayerToClick));
		PlayerPrefs.SetInt ("IsTut6Step1Active", 0);
	}
	public void Tut7Step1(){
		IsTut7Step1Active = false;
		StartCoroutine (forbitPlayerToClick ());
		TutorialTxt.text = Tut7Txt1;
		StartCoroutine (showTutTxt (tut7Step2));		
	}
	void tut7Step2(){
		StartCoroutine (blink (listOfBlinkingTras, allowPlayerToClick));
		PlayerPrefs.SetInt ("IsTut7Step1Active", 0);
	}
	public void Tut8Step1(){
		IsTut8Step1Active = false;
		StartCoroutine (forbitPlayerToClick ());
		TutorialTxt.text = Tut8Txt1;
		StartCoroutine (showTutTxt (tut8Step2));		
	}
	void tut8Step2(){
		StartCoroutine (blink (listOfBlinkingTras, allowPlayerToClick));
		PlayerPrefs.SetInt ("IsTut8Step1Active", 0);
	}
	/// <summary>
	/// Hints 9 and 10 clear no flag and save nothing, so they play every time they are called.
	/// </summary>
	public void Tut9Step1(){
		StartCoroutine (forbitPlayerToClick ());
		TutorialTxt.text = Tut9Txt1;
		StartCoroutine (showTutTxt (tut9Step2));		
	}
	void tut9Step2(){
		StartCoroutine (blink (listOfBlinkingTras, allowPlayerToClick));
	}
	public void Tut10Step1(){
		StartCoroutine (forbitPlayerToClick ());
		TutorialTxt.text = Tut10Txt1;
		StartCoroutine (showTutTxt (tut10Step2));		
	}
	void tut10Step2(){
		StartCoroutine (blink (listOfBlinkingTras, allowPlayerToClick));
	}


	public void AddBlinkigtras(List<Transform> tras){
		// Copies the list, so later changes to the caller's list do not change what blinks.
		listOfBlinkingTras = new List<Transform> (tras);
	}


	public void SetPawn(Pawn p){
		pawn = p;
	}

	/// <summary>
	/// Hands input back to GameController. Every chain ends here unless it goes on to another step.
	/// </summary>
	void allowPlayerToClick(){
		gameController.isTouchReady = true;
		gameController.IsGameInAnimation = false;
	}
	IEnumerator forbitPlayerToClick(){
		yield return new WaitForEndOfFrame ();
		gameController.isTouchReady = false;
		gameController.IsGameInAnimation = true;
	}
	/// <summary>
	/// A pawn with any tag other than "Player1" selects the Player2 list.
	/// </summary>
	void playersCollidersSetActive(bool isON){
		List<Transform> listOfTras;
		if (pawn.tag == "Player1") {
			listOfTras = new List<Transform> (gameController.Player1);
		} else {
			listOfTras = new List<Transform>(gameController.Player2);
		}
		foreach (Transform t in listOfTras) {
			t.GetComponent<Pawn> ().PawnCollider.GetComponent<Collider> ().enabled = isON;
		}
	}

	/// <summary>
	/// Trace: six toggles 0.25 seconds apart take 1.5 seconds of scaled time. An even count leaves
	/// each object in the same active state it started in. Objects active at the start are hidden
	/// three times and end visible. The action runs after the last wait.
	/// </summary>
	IEnumerator blink(List<Transform> gos, System.Action action){
		int step = 0;
		while (step < 6) {
			foreach (Transform t in gos) {
				if (t.gameObject.activeSelf) {
					t.gameObject.SetActive (false);
				} else {
					t.gameObject.SetActive (true);
				}
			}
			step++;
			yield return new WaitForSeconds(0.25f);
		}
		if (action != null) {
			action ();
		}
	}

	/// <summary>
	/// Each fade adds Time.deltaTime until step reaches 1, so it takes about one scaled second. At
	/// a time scale of 0.2, as during hint 1, it takes about five real seconds. The frame's alpha
	/// goes to 0.7 and the text's to 1. The loop stops before step reaches 1, so the last alpha set
	/// is slightly below the end value.
	/// </summary>
	IEnumerator showTutTxt(System.Action nextAction){
		FadeFrame.SetActive (true);
		TutorialTxt.gameObject.SetActive (true);

		// The Renderer's material is read once here and its colour is written back each frame with
		// only the alpha changed.
		Color fadeCol = FadeFrame.GetComponent<Renderer> ().material.color;
		float fadeColStart = 0f;
		float fadeColEnd = 0.7f;

		Color txtCol = TutorialTxt.color;
		float txtColStart = 0f;
		float txtColEnd = 1f;

		float step = 0;
		while (step < 1) {
			fadeCol.a = Mathf.Lerp (fadeColStart, fadeColEnd, step);
			FadeFrame.GetComponent<Renderer> ().material.color = fadeCol;
			txtCol.a = Mathf.Lerp (txtColStart, txtColEnd, step);
			TutorialTxt.color = txtCol;
			step += Time.deltaTime;
			yield return null;
		}
		// Holds here until Update sees a click, then plays the click sound and fades out.
		isTouchReady = true;
		while (isTouchReady) {
			yield return null;
		}
		soundManager.PlaySound (soundManager.Click);
		step = 0;
		while (step < 1) {
			fadeCol.a = Mathf.Lerp (fadeColEnd, fadeColStart, step);
			FadeFrame.GetComponent<Renderer> ().material.color = fadeCol;
			txtCol.a = Mathf.Lerp (txtColEnd, txtColStart, step);
			TutorialTxt.color = txtCol;
			step += Time.deltaTime;
			yield return null;
		}
		FadeFrame.SetActive (false);
		TutorialTxt.gameObject.SetActive (false);
		// The next action runs only after both objects are hidden again, so a chained showTutTxt
		// starts from an inactive frame.
		if (nextAction != null) {
			nextAction ();
		}
	}
}
