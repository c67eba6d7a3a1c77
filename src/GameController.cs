/*
 * Runs a match's turn cycle: it resets pawns and ball, rolls three dice, gives each die to a pawn,
 * and lets a human or the AI move, pass or shoot before handing the turn over. Update tests taps
 * on the menu text first, and only otherwise casts rays at pawns and board fields. GameState and
 * the flags isReadyToRoll, isTouchReady, IsGameInAnimation and IsMenuCalled gate input, and
 * StartGame resumes from GameState after the menu closes. activePawns is the shared queue:
 * RollDiceForPawn consumes it one die at a time, and autoselectPawn and isPlayerFinishedTurn pop
 * it in the move phase until it is empty and changePlayerTurn runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameController : MonoBehaviour
{
    public Transform[] Player1;
    public Transform[] Player2;
    public bool isPlayer1AI;
    public bool isPlayer2AI;
    public bool isPlayer1Ball;
    public int WiningGoals;
    private int player1Score;
    private int player2Score;
    public TextMesh Pl1Score;
    public TextMesh Pl2Score;
    public Camera CameraText;
    public GameObject BtnRollDices;

    private BallController ball;
    private MyCamera myCamera;
    private GoalController goalController;
    private MainMenu mainMenu;
    private Tutorial tutorial;
    private SoundManager soundManager;
    private RaycastHit hit;
    private Ray ray;

    /// <summary>
    /// In the dice phase the ball holder sits at the end of this queue. The move phase reverses it
    /// so the ball holder comes first.
    /// </summary>
    public List<Pawn> activePawns;
    /// <summary>
    /// Holds the three rolled values, consumed from the front in step with activePawns.
    /// </summary>
    List<int> diceNumbers;
    /// <summary>
    /// Static, so the selected pawn is one value shared by every instance.
    /// </summary>
    public static Pawn selectedPawn;
    public enum Players { Player1, Player2}
    public Players playerTurn;
    public Players MyPlayer;
    public LayerMask PawnLayer, BoardField, MenuText;
    public Camera MenuCamera;
    public WorldCup worldCup;
    public int AnimationSpeed;
    public bool IsGameInProgress, isTouchReady, isReadyToRoll, IsMenuCalled, IsGameInAnimation, IsWin, IsWorldCupGame, IsMultyplayerGame;
    public enum State { ReadyToRoll, RollingDices, MovingPawns, ShootOnGoal};
    public State GameState;
    public MyAdMob MyAdMob;
    /// <summary>
    /// Restart resets this to 0 and waits for it to equal 6 and then 7. This class never raises it.
    /// </summary>
    public int Done;

    void Start()
    {
        // Keeps the screen from dimming while the game runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        ball = GetComponent<BallController>();
        myCamera = GetComponent<MyCamera>();
        goalController = GetComponent<GoalController>();
        mainMenu = GetComponent<MainMenu>();
        tutorial = GetComponent<Tutorial>();
        soundManager = GetComponent<SoundManager>();

        // The other components are fetched from this same GameObject, so they must sit beside it.
        GameState = State.ReadyToRoll;
    }

    public void StartGame(bool isNewGame)
    {
        IsMenuCalled = false;

        // A resumed shot keeps the pawn colliders off, as DoShootOnGoal left them.
        foreach (var pwn in Player1)
        {
            pwn.GetComponent<Pawn>().PawnCollider.GetComponent<Collider>().enabled = isNewGame || GameState != State.ShootOnGoal;
        }
        foreach (var pwn in Player2)
        {
            pwn.GetComponent<Pawn>().PawnCollider.GetComponent<Collider>().enabled = isNewGame || GameState != State.ShootOnGoal;
        }

        

        // A new game sets AI control and attack role per side, gives the first turn to the side
        // holding the ball, zeroes both scores, and enables the tutorial only outside multiplayer.
        if (isNewGame)
        {
            IsGameInProgress = true;
            goalController.Pl1ShootDirections.SetActive(false);
            goalController.Pl2ShootDirections.SetActive(false);
            goalController.Pl1GoalColliders.SetActive(false);
            goalController.Pl2GoalColliders.SetActive(false);

            foreach (var pwn in Player1)
            {
                pwn.GetComponent<Pawn>().IsAI = isPlayer1AI;
                pwn.GetComponent<Pawn>().IsAtacking = isPlayer1Ball;
            }
            foreach (var pwn in Player2)
            {
                pwn.GetComponent<Pawn>().IsAI = isPlayer2AI;
                pwn.GetComponent<Pawn>().IsAtacking = !isPlayer1Ball;
            }

            if (isPlayer1Ball)
            {
                playerTurn = Players.Player1;
            }
            else
            {
                playerTurn = Players.Player2;
            }

            player1Score = 0;
            Pl1Score.text = player1Score.ToString();
            player2Score = 0;
            Pl2Score.text = player2Score.ToString();

            if(IsMultyplayerGame)
            {
                tutorial.TutorialOff();
            }
            else
            {
                tutorial.TutorialOn();
            }
            StartCoroutine(Restart());
        }
        else if (GameState == State.ReadyToRoll)
        {
            isReadyToRoll = true;
            isTouchReady = false;
        }
        else if (GameState == State.RollingDices)
        {
            isReadyToRoll = false;
            isTouchReady = false;
            RollDiceForPawn();
        }
        else if (GameState == State.MovingPawns)
        {
            // An AI pawn interrupted mid-move is replayed at once. A human simply gets touch input
            // back.
            if (selectedPawn && selectedPawn.IsAI)
            {
                IsGameInAnimation = true;
                if (selectedPawn.IsAtacking)
                {
                    AIPlayAtack();
                }
                else
                {
                    AIPlayDefend();
                }
            }
            else
            {
                isReadyToRoll = false;
                isTouchReady = true;
            }
        }
        else if (GameState == State.ShootOnGoal)
        {
            isTouchReady = true;
        }

    }

    void RollDices(int dNumber1, int dNumber2, int dNumber3)
    {
        // A new list is built on every roll, so dice left over from an earlier roll never carry
        // over.
        diceNumbers = new List<int>();
        diceNumbers.Add(dNumber1);
        diceNumbers.Add(dNumber2);
        diceNumbers.Add(dNumber3);

        isReadyToRoll = false;
        BtnRollDices.SetActive(false);
        // The pass count restarts with every roll.
        ball.numberOfPases = 0;

        if (playerTurn == Players.Player1)
        {
            // isForDice true leaves unplayable pawns out and does not reset them.
            getPawns(Player1, true);
        }
        else
        {
            getPawns(Player2, true);
        }
        RollDiceForPawn();
    }


    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            ray = MenuCamera.ScreenPointToRay(Input.mousePosition);
            // The menu ray is limited to 10 units on the MenuText mask. A tap that hits menu text
            // never reaches the board.
            if (Physics.Raycast(ray, out hit, 10, MenuText))
            {
                if (hit.transform.name == "CallMenu")
                {
                    BtnRollDices.SetActive(false);
                    // After a win, the CallMenu tap ends the match: it stops the win animations
                    // and camera, reports scores to the world cup, and shows a video ad.
                    if(IsWin)
                    {
                        IsWin = false;
                        IsGameInProgress = false;
                        IsGameInAnimation = false;

                        foreach (var p in Player1)
                        {
                            p.GetComponent<Pawn>().PawnAnimation.StopWinAnim();
                        }
                        foreach (var p in Player2)
                        {
                            p.GetComponent<Pawn>().PawnAnimation.StopWinAnim();
                        }
                        myCamera.StopWinCamera();
                        if (IsWorldCupGame)
                        {
                            // When player 1 is AI the arguments are swapped, so the non-AI side's
                            // score always comes first.
                            if (isPlayer1AI)
                            {
                                worldCup.ReturnFromMatch(player2Score, player1Score);
                            }
                            else
                            {
                                worldCup.ReturnFromMatch(player1Score, player2Score);
                            }
                        }

                        MyAdMob.ShowVideoAd();
                    }
                    StartCoroutine(mainMenu.CallMenu());
                    IsMenuCalled = true;
                }
                else if (hit.transform.name == "GameContinue" && !IsWin)
                {
                    mainMenu.BackToGame();
                    IsMenuCalled = false;
                }
                // Any menu-text hit also folds the pause panel back to its hidden rotation.
                GetComponent<CameraText>().GamePauseActive(false, false);
            }
            else
            {
                if (isTouchReady)
                {
                    Transform selectedPawn = null;
                    Transform selectedField = null;
                    ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    // Only pawns whose parent tag equals the name of the side to play, "Player1"
                    // or "Player2", can be picked.
                    if (Physics.Raycast(ray, out hit, 100, PawnLayer) && hit.transform.parent.tag == playerTurn.ToString())
                    {
                        selectedPawn = hit.transform.parent;                  
                    }
                    
                    // The same ray is cast again on the board mask. A shoot-direction hit is
                    // passed straight to the goal controller.
                    if (Physics.Raycast(ray, out hit, 100, BoardField))
                    {
                        if (hit.collider.tag == "BoardField")
                        {
                            selectedField = hit.transform;
                        }
                        else if (hit.collider.tag == "ShootDirections")
                        {
                            goalController.ChoseDirection(hit.transform);
                        }
                    }
                    // A pawn hit takes priority over a field hit on the same tap.
                    if (selectedPawn != null)
                    {
                            // This is a pass only while the ball is selected, the target's parent
                            // shows the PassBall material, and the ball is playable. Otherwise the
                            // tap switches the selected pawn.
                            if (ball.isSellected && selectedPawn.parent.GetComponent<Renderer>().sharedMaterial == transform.GetComponent<Prefabs>().PassBall && ball.isPlayable())
                            {
                                PassTheBall(selectedPawn.name);
                            }
                            else
                            {
                                SwitchPawn(selectedPawn.name);
                            }
                    }
                    else if (selectedField != null)
                    {
                        Material fieldMaterial = selectedField.GetComponent<Renderer>().sharedMaterial;
                        // Field materials act as markers: Playable or Kick moves the pawn there,
                        // and GoalPlayable starts a shot.
                        if (fieldMaterial == transform.GetComponent<Prefabs>().Playable || fieldMaterial == transform.GetComponent<Prefabs>().Kick)
                        {
                            MovePawn(selectedField.name);
                        }
                        else if (fieldMaterial == transform.GetComponent<Prefabs>().GoalPlayable)
                        {
                            ShootOnGoal();
                        }
                    }
                }
                else if (isReadyToRoll)
                {
                    // Random.Range with int bounds excludes the maximum, so each die is 1 to 6.
                    RollDices(UnityEngine.Random.Range(1, 7), UnityEngine.Random.Range(1, 7), UnityEngine.Random.Range(1, 7));
                }
            }
        }
        else if (isReadyToRoll && !IsMenuCalled)
        {
            BtnRollDices.SetActive(true);
            if (playerTurn == Players.Player1 && isPlayer1AI || playerTurn == Players.Player2 && isPlayer2AI)
            {
                RollDices(UnityEngine.Random.Range(1, 7), UnityEngine.Random.Range(1, 7), UnityEngine.Random.Range(1, 7));
            }
        }
    }

    public void MovePawn(string to)
    {
            doMovePawn(to);
    }

    private void doMovePawn(string to)
    {
        if (tutorial.IsTut2Step1Active)
        {
            tutorial.Tut2Step4();
        }
        // Touch is blocked and the animation flag set before Move, so taps cannot arrive during
        // the walk.
        isTouchReady = false;
        IsGameInAnimation = true;
        selectedPawn.Move(to);
    }

    public void PassTheBall(string traName)
    {
            DoPassTheBall(traName);
    }

    private void DoPassTheBall(string traName)
    {
        // The receiver is looked up by name across both teams.
        var newPawn = findTraByName(traName);
        selectedPawn.ballIsMine = false;
        ball.DeInitialiseBallFields();
        selectedPawn.InitialiseFields(true);
        selectedPawn.transform.LookAt(newPawn);
        newPawn.LookAt(selectedPawn.transform);
        selectedPawn.MovementAnim.GetComponent<Animation>().Play("PassTheBall");
        // The sound delays are timed against the pass animation: the kick at 0.33 s, matching the
        // receive delay, and jumps at 0.25 s and 0.75 s.
        Invoke("playShootSound", 0.33f);
        Invoke("playJumpSound", 0.25f);
        Invoke("playJumpSound", 0.75f);
        StartCoroutine(newPawn.GetComponent<Pawn>().ReceiveTheBall(0.33f));
        newPawn.GetComponent<Pawn>().ballIsMine = true;
        newPawn.GetComponent<Pawn>().DiceModel.parent.gameObject.SetActive(false);
        ball.numberOfPases++;
        // The ball is reparented to the receiver before it moves.
        ball.Ball.parent = newPawn;
        ball.Move();
        if (selectedPawn.IsAI)
        {
            // selectedPawn stays the passer, so continuePlaying calls AIatack on it once the pass
            // animation has finished.
            Invoke("continuePlaying", selectedPawn.MovementAnim.GetComponent<Animation>()["PassTheBall"].length);
        }
        if (tutorial.IsTut4Step1Active && !selectedPawn.IsAI)
        {
            tutorial.Tut4Step6();

        }
    }

    void playShootSound()
    {
        soundManager.PlaySound(soundManager.BallKick, 0.5f);
    }
    void playJumpSound()
    {
        soundManager.PlaySound(soundManager.Jumping, UnityEngine.Random.Range(0.2f, 1f));
    }
    void continuePlaying()
    {
        selectedPawn.AIatack();
    }

    public void ShootOnGoal()
    {
        // The state is set first so that a menu resume lands in the ShootOnGoal branch of
        // StartGame.
        GameState = State.ShootOnGoal;
        DoShootOnGoal();
    }

    private void DoShootOnGoal()
    {
        IsGameInAnimation = false;
        isTouchReady = true;
        // Every pawn collider is turned off, so pawn taps stop registering during the shot.
        // StartGame keeps them off when resuming a shot.
        foreach (var pwn in Player1)
        {
            pwn.GetComponent<Pawn>().DiceModel.parent.gameObject.SetActive(false);
            pwn.GetComponent<Pawn>().PawnCollider.GetComponent<Collider>().enabled = false;
        }
        foreach (var pwn in Player2)
        {
            pwn.GetComponent<Pawn>().DiceModel.parent.gameObject.SetActive(false);
            pwn.GetComponent<Pawn>().PawnCollider.GetComponent<Collider>().enabled = false;
        }
        selectedPawn.RemoveFields();
        myCamera.MoveCameraGoal(selectedPawn.transform);
        goalController.InitializeShoot(selectedPawn);
    }

    void getPawns(Transform[] player, bool isForDice)
    {
        // The list is rebuilt on each call. For example, with playable pawns A, B (holding the
        // ball) and C in that order, the result is [C, A, B].
        activePawns = new List<Pawn>();
        foreach (var tra in player)
        {
            Pawn p = tra.GetComponent<Pawn>();
            if (p.isPlayable)
            {
                if (p.ballIsMine)
                {
                    activePawns.Add(p);
                }
                else
                {
                    activePawns.Insert(0, p);
                }
            }
            else
            {
                // In the move phase an unplayable pawn is made playable for later turns but is not
                // queued now.
                if (!isForDice)
                {
                    p.isPlayable = true;
                }
            }
        }
    }

    public void RollDiceForPawn()
    {
        IsGameInAnimation = false;
        // Each call gives the front die to the front pawn and removes both. The caller repeats the
        // call until the queue is empty.
        if (activePawns.Count > 0)
        {
            GameState = State.RollingDices;
            // The state is recorded before this return, so StartGame can resume the same die.
            if (IsMenuCalled)
            {
                return;
            }
            IsGameInAnimation = true;
            activePawns[0].DiceModel.parent.gameObject.SetActive(true);
            activePawns[0].Initialise(diceNumbers[0]);
            diceNumbers.RemoveAt(0);
            activePawns.RemoveAt(0);
        }
        else
        {
            // With all dice handed out, the same side is requeued with the ball holder first. The
            // first pawn is then auto-selected with its die still shown until removeDice runs 0.7
            // s later.
            GameState = State.MovingPawns;
            if (playerTurn == Players.Player1)
            {
                getPawns(Player1, false);
                activePawns.Reverse();
                autoselectPawn(true);
            }
            else
            {
                getPawns(Player2,false);
                activePawns.Reverse();
                autoselectPawn(true);
            }
            Invoke("removeDice", 0.7f);
        }
    }
    void removeDice()
    {
        // The turn may have passed already, leaving no pawn queued.
        if (activePawns.Count > 0)
        {
            activePawns[0].DiceModel.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// If both teams have a pawn with this name, the Player2 match wins. The result is null when no
    /// pawn matches.
    /// </summary>
    Transform findTraByName(string traName)
    {
        Transform selectedTra = null;
        foreach (var tra in Player1)
        {
            if (tra.name == traName)
            {
                selectedTra = tra;
                break;
            }
        }
        foreach (var tra in Player2)
        {
            if (tra.name == traName)
            {
                selectedTra = tra;
                break;
            }
        }
        return selectedTra;
    }

    private void SwitchPawn(string traName)
    {
            doSwitchPawn(traName);
    }

    private void doSwitchPawn(string traName)
    {
        Transform trans = findTraByName(traName);

        // Pawns with no selectable fields ignore the tap.
        if (trans.GetComponent<Pawn>().SelectedFields.Count == 0)
        {
            return;
        }

        Pawn newPawn = trans.GetComponent<Pawn>();
        // Tapping the current ball holder again toggles ball selection: on shows the ball fields
        // with range 6, off restores the pawn's own fields.
        if (selectedPawn == newPawn && selectedPawn.ballIsMine)
        {
            if (ball.isSellected)
            {
                ball.isSellected = false;
                ball.DeInitialiseBallFields();
                selectedPawn.InitialiseFields(true);
            }
            else
            {
                if (ball.isPlayable())
                {
                    if (tutorial.IsTut4Step1Active)
                    {
                        tutorial.Tut4Step4();
                    }
                    selectedPawn.InitialiseFields(false);
                    ball.isSellected = true;
                    ball.InitializeBall(6);
                }
            }
        }
        else
        {
            // Switching to another pawn clears any ball selection and hides the old pawn's fields
            // before showing the new pawn's fields.
            myCamera.MoveCamera(trans.position);
            if (tutorial.IsTut3Step1Active)
            {
                tutorial.Tut3Step3();
            }
            if (ball.isSellected)
            {
                ball.isSellected = false;
                ball.DeInitialiseBallFields();
            }

            if (selectedPawn != null)
            {
                selectedPawn.InitialiseFields(false);
            }
            selectedPawn = newPawn;
            selectedPawn.DiceModel.parent.gameObject.SetActive(false);
            selectedPawn.InitialiseFields(true);
        }
    }

    public void isPlayerFinishedTurn()
    {
        // Once the queue is empty, the camera returns to its default place and the other side's
        // turn starts.
        activePawns.Remove(selectedPawn);
        if (activePawns.Count > 0)
        {
            if (playerTurn == Players.Player1)
            {
                autoselectPawn(false);
            }
            else
            {
                autoselectPawn(false);
            }
        }
        else
        {
            myCamera.MoveCamera(myCamera.DefaultPlace.position);
            if (playerTurn == Players.Player1)
            {
                StartCoroutine(changePlayerTurn(Player2));
            }
            else
            {
                StartCoroutine(changePlayerTurn(Player1));
            }
        }
    }

    /// <summary>
    /// Picks the first queued pawn. A pawn with no moves goes to the back of the queue, or ends the
    /// turn when it is the last one or every queued pawn has been skipped in turn.
    /// </summary>
    public void autoselectPawn(bool diceOnOff, int skipped = 0)
    {
        selectedPawn = activePawns[0];
        if (!diceOnOff)
        {
            selectedPawn.DiceModel.parent.gameObject.SetActive(false);
        }
        selectedPawn.InitialiseFields(true);
        // No move fields means this pawn cannot act this turn.
        if (selectedPawn.AiFields.MoveFields.Count == 0)
        {
            // For example, with queue [A, B, C] and no pawn able to move, the queue rotates twice
            // and C is reached with skipped at 2, which equals Count - 1. So each pawn is checked
            // exactly once, and a single pawn ends the turn at once.
            if (skipped == activePawns.Count - 1)
            {
                foreach (Pawn p in activePawns)
                {
                    p.RemoveFields();
                }
                // The queue is cleared first, so the Remove inside isPlayerFinishedTurn leaves it
                // empty and the turn passes.
                activePawns.Clear();
                isPlayerFinishedTurn();
            }
            else
            {
                activePawns.RemoveAt(0);
                activePawns.Add(selectedPawn);
                autoselectPawn(false, skipped + 1);
            }
        }
        else
        {
            myCamera.MoveCamera(selectedPawn.transform.position);
            if (selectedPawn.IsAI)
            {
                isTouchReady = false;
                // With the menu open, the AI pawn stays selected without playing. StartGame's
                // MovingPawns branch restarts it later.
                if (IsMenuCalled)
                {
                    IsGameInAnimation = false;
                    return;
                }
                else
                {
                    IsGameInAnimation = true;
                    if (selectedPawn.IsAtacking)
                    {
                        if (IsMultyplayerGame)
                        {
                            // The AI waits MyCameraSpeed seconds, plus a random 0 to 2 seconds in
                            // multiplayer.
                            Invoke("AIPlayAtack", myCamera.MyCameraSpeed + UnityEngine.Random.Range(0f, 2f));
                        }
                        else
                        {
                            Invoke("AIPlayAtack", myCamera.MyCameraSpeed);
                        }
                    }
                    else
                    {
                        if (IsMultyplayerGame)
                        {
                            Invoke("AIPlayDefend", myCamera.MyCameraSpeed + UnityEngine.Random.Range(0f, 2f));
                        }
                        else
                        {
                            Invoke("AIPlayDefend", myCamera.MyCameraSpeed);
                        }
                    }
                }
            }
            else if (tutorial.IsTut2Step1Active)
            {
                tutorial.SetPawn(selectedPawn);
                tutorial.Tut2Step1();
            }
            else if (tutorial.IsTut3Step1Active && activePawns.Count > 1)
            {
                // The tutorial points at the second queued pawn; with none, the hint waits for a
                // later turn.
                tutorial.SetPawn(activePawns[1]);
                tutorial.Tut3Step1();
            }
            else if (tutorial.IsTut4Step1Active && selectedPawn.ballIsMine)
            {
                // The ball is initialised only to count the pass fields, then both sets of fields
                // are restored.
                ball.InitializeBall(6);
                int pasesCount = selectedPawn.AiFields.PassFields.Count;
                ball.DeInitialiseBallFields();
                selectedPawn.InitialiseFields(true);

                if (pasesCount > 0)
                {
                    tutorial.SetPawn(selectedPawn);
                    tutorial.Tut4Step1();
                }
                else
                {
                    isTouchReady = true;
                    IsGameInAnimation = false;
                }
            }
            else if (IsMultyplayerGame)
            {
                // In multiplayer, touch opens only on the local player's turn.
                if(playerTurn == MyPlayer)
                {
                    isTouchReady = true;
                    IsGameInAnimation = false;
                }
            }
            else
            {
                isTouchReady = true;
                IsGameInAnimation = false;
            }
        }


    }

    void multyAiRollDice()
    {
        RollDices(UnityEngine.Random.Range(1, 7), UnityEngine.Random.Range(1, 7), UnityEngine.Random.Range(1, 7));
    }

    private void AIPlayAtack()
    {
        selectedPawn.AIatack();
    }
    private void AIPlayDefend()
    {
        selectedPawn.AIdefend();
    }

    IEnumerator changePlayerTurn(Transform[] player)
    {
        // selectedPawn is cleared so no earlier pawn carries into the new turn.
        IsGameInAnimation = false;
        selectedPawn = null;
        int actPawns = 0;

        foreach (var tra in player)
        {
            Pawn p = tra.GetComponent<Pawn>();
            if (p.isPlayable)
            {
                actPawns++;
                // Each rolling pawn stands up and the coroutine waits 0.8 s for it before its die
                // is shown.
                if (p.IsRolling)
                {
                    p.StandUp();
                    yield return new WaitForSeconds(0.8f);
                }
                p.DiceModel.parent.gameObject.SetActive(true);
            }
        }

        // If the incoming side has no playable pawn, its pawns are made playable again and the
        // turn skips straight back to the other side.
        if (actPawns == 0)
        {

            if (player == Player1)
            {
                getPawns(Player1, false);
                StartCoroutine(changePlayerTurn(Player2));
            }
            else
            {
                getPawns(Player2, false);
                StartCoroutine(changePlayerTurn(Player1));
            }
        }
        else
        {

            if (player == Player1)
            {
                playerTurn = Players.Player1;
            }
            else
            {
                playerTurn = Players.Player2;
            }

            if (IsMultyplayerGame)
            {
                // In multiplayer the idle timer runs only on the local player's turn. An AI
                // opponent rolls after a random 0 to 2 seconds.
                if (playerTurn == MyPlayer)
                {
                    isReadyToRoll = true;
                    StartCoroutine("cheatDelay");
                    print("cheat on");
                }
                else
                {
                    StopCoroutine("cheatDelay");
                    print("cheat off");
                    if (isPlayer1AI || isPlayer2AI)
                    {
                        Invoke("multyAiRollDice", UnityEngine.Random.Range(0f, 2f));
                    }
                }
            }
            else
            {
                isReadyToRoll = true;
            }

            GameState = State.ReadyToRoll;
        }
    }

    public void GoalIsScored()
    {
        // The side on turn is the side that scored. The other side gets the ball and the next
        // turn.
        if (playerTurn == Players.Player1)
        {
            playerTurn = Players.Player2;
            isPlayer1Ball = false;
            player1Score++;
            Pl1Score.text = player1Score.ToString();
        }
        else
        {
            playerTurn = Players.Player1;
            isPlayer1Ball = true;
            player2Score++;
            Pl2Score.text = player2Score.ToString();
        }

        // For example, with WiningGoals set to 3, the third goal sets IsWin and plays the win
        // animations. Earlier goals restart the field.
        if (player1Score == WiningGoals)
        {
            IsWin = true;
            StopCoroutine("cheatDelay");
            print("cheat off");
            foreach (var p in Player1)
            {
                Pawn pawn = p.GetComponent<Pawn>();
                if (pawn.IsRolling)
                {
                    pawn.StandUp();
                }
                pawn.PawnAnimation.WinAnim();
            }
            soundManager.PlaySound(soundManager.RefereeEnd);
            myCamera.StartWinCamera(goalController.shootingPawn.transform);
        }
        else if (player2Score == WiningGoals)
        {
            IsWin = true;
            foreach (var p in Player2)
            {
                Pawn pawn = p.GetComponent<Pawn>();
                if (pawn.IsRolling)
                {
                    pawn.StandUp();
                }
                pawn.PawnAnimation.WinAnim();
            }
            soundManager.PlaySound(soundManager.RefereeEnd);
            myCamera.StartWinCamera(goalController.shootingPawn.transform);
        }
        else
        {
            soundManager.PlaySound(soundManager.RefereeStart);
            StartCoroutine(Restart());
        }
    }

    public IEnumerator Restart()
    {
        // IsGameInAnimation stays true while pawns and ball walk back, which keeps rolling locked.
        GameState = State.ReadyToRoll;

        IsGameInAnimation = true;
        Done = 0;
        myCamera.MoveCamera(myCamera.DefaultPlace.position);
        restartPlayer(Player1);
        restartPlayer(Player2);
        StopCoroutine("cheatDelay");
        print("cheatOff");

        // A jump sound plays every 0.25 s until Done reaches 6. The ball is then placed and the
        // coroutine waits for 7.
        while (Done != 6)
        {
            soundManager.PlaySound(soundManager.Jumping, UnityEngine.Random.Range(0.2f, 1f));
            yield return new WaitForSeconds(0.25f);
        }
        restartBall();
        while (Done != 7)
        {
            yield return null;
        }
        IsGameInAnimation = false;
        if (IsMultyplayerGame)
        {
            if (playerTurn == MyPlayer)
            {
                isTouchReady = false;
                isReadyToRoll = true;
                StartCoroutine("cheatDelay");
                print("cheat on");
            }
            // With an AI side in multiplayer, rolling is enabled whichever side is on turn.
            if (isPlayer1AI || isPlayer2AI)
            {
                isReadyToRoll = true;
            }
        }
        else
        {
            isTouchReady = false;
            isReadyToRoll = true;
        }
    }

    void restartPlayer(Transform[] player)
    {
        foreach (var tra in player)
        {
            Pawn p = tra.GetComponent<Pawn>();
            p.RemoveFields();
            p.DiceModel.parent.gameObject.SetActive(false);
            StartCoroutine(p.moveToStart());
        }
    }
    void restartBall()
    {
        foreach (var tra in Player1)
        {
            // Ball ownership is cleared on every pawn, so exactly one holder exists after the
            // reset.
            tra.GetComponent<Pawn>().ballIsMine = false;
        }
        foreach (var tra in Player2)
        {
            tra.GetComponent<Pawn>().ballIsMine = false;
        }
        if (isPlayer1Ball)
        {
            // The pawn at index 1 of the side with the ball always starts holding it.
            Player1[1].GetComponent<Pawn>().ballIsMine = true;
            Player1[1].GetComponent<Pawn>().SetUpAIBehavior();
            StartCoroutine(ball.MoveBallToStart(Player1[1]));
        }
        else
        {
            Player2[1].GetComponent<Pawn>().ballIsMine = true;
            Player2[1].GetComponent<Pawn>().SetUpAIBehavior();
            StartCoroutine(ball.MoveBallToStart(Player2[1]));
        }
    }



    /// <summary>
    /// Counts the actions taken by cheatDelay. This class never reads it.
    /// </summary>
    int aiPlay;
    /// <summary>
    /// In multiplayer, ten seconds with no tap shows the roll button, and seven seconds idle in the
    /// move phase plays the pawn by AI, or in a shot picks the direction. Each such action counts in
    /// aiPlay.
    /// </summary>
    IEnumerator cheatDelay()
    {
        float deadTime = Time.time + 10;
        while (!IsWin)
        {
            // Any tap pushes the deadline back to ten seconds.
            if (Input.GetMouseButtonDown(0))
            {
                deadTime = Time.time + 10;
            }
            if (Time.time > deadTime)
            {
                if (GameState == State.ReadyToRoll)
                {
                    BtnRollDices.SetActive(true);
                    deadTime = Time.time + 10;
                    aiPlay++;
                }
                else if (GameState == State.MovingPawns)
                {
                    if (selectedPawn.IsAtacking)
                    {
                        AIPlayAtack();
                    }
                    else
                    {
                        AIPlayDefend();
                    }
                    deadTime = Time.time + 7;
                    aiPlay++;
                }
                else if (GameState == State.ShootOnGoal)
                {
                    goalController.CheatDelayShootOrDefendGoal();
                    deadTime = Time.time + 7;
                    aiPlay++;
                }

            }
            // The loop ends on a win, or when StopCoroutine is called with its name.
            yield return null;
        }
    }
}
