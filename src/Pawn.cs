/*
 * Drives one pawn of a dice-based board football game: it rolls a number, marks the squares it can
 * reach, hops to a chosen square, tackles opponents and handles the ball it may carry. Initialise
 * asks the Board for the squares reachable at each step of the roll and stores them in
 * SelectedFields. InitialiseFields or InitializeRollFields then paint those squares and record the
 * pawn's options in AiFields, which Move, RemoveFields, AIdefend and AIatack read. Moving onto an
 * occupied square takes the ball if that pawn held it and calls Kick on it, which pushes it to a
 * free square found by findKickPos and leaves it rolling until StandUp. Turn progress goes back to
 * GameController through isPlayerFinishedTurn, GoalIsScored and the Done counter, and Start must
 * run first because it caches the shared components every other method uses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Pawn : MonoBehaviour {
    /// <summary>
    /// Object whose components Start caches: Prefabs, Dice, GameController, Board, Tutorial and
    /// SoundManager; AIatack also fetches BallController from it.
    /// </summary>
    public Transform scripts;

    /// <summary>
    /// isBlocked sphere-casts against this layer to find pawns in the way, while findKickPos casts
    /// against BoardLayer to hit squares.
    /// </summary>
    public LayerMask PawnLayer;
    public LayerMask BoardLayer;

    public Transform DiceModel;
    public Transform MovementAnim;
    public Transform PawnCollider;
    public Transform Ball;
    /// <summary>
    /// Set on the pawn carrying the ball. MoveAnimation moves it from a tackled pawn to the
    /// tackler, and Defend sets it on a keeper that saves.
    /// </summary>
    public bool ballIsMine;
    /// <summary>
    /// True while FoulRoll runs after a tackle and cleared by StandUp; InitialiseFields still
    /// highlights a rolling opponent but leaves it out of AiFields.KickFields.
    /// </summary>
    public bool IsRolling;

    public PawnAnimation PawnAnimation;
    public PawnShadow Shadow;
    /// <summary>
    /// Parent square captured in Start; moveToStart walks the pawn back here.
    /// </summary>
    Transform startingField;
    /// <summary>
    /// Kick clears this, so the next Initialise call only sets it back to true and returns with
    /// SelectedFields empty: a tackled pawn skips one roll.
    /// </summary>
    public bool isPlayable = true;
    public int diceNumber;
    /// <summary>
    /// Key is the step index from 0 to diceNumber - 1, as returned by board.GetFields; the last key
    /// holds the squares reachable with the full count, and earlier keys hold the squares passed on
    /// the way.
    /// </summary>
    public Dictionary<int, List<Transform>> SelectedFields;
    public bool IsAI;
    public bool IsAtacking;
    public Transform PawnToAtack;
    public Transform AIAtackGoal;
    /// <summary>
    /// Rebuilt from scratch by InitialiseFields and InitializeRollFields, so it only describes the
    /// latest roll.
    /// </summary>
    public playableFields AiFields;

    private Board board;
    private Prefabs prefabs;
    private Dice dice;
    private GameController gameController;
    private Tutorial tutorial;
    private SoundManager soundManager;

    /// <summary>
    /// Set by AIatack after a pass and cleared at the end of every call that does not pass.
    /// </summary>
    private bool isJustPassedTheBall;

    /// <summary>
    /// One roll's options: the goal square that can be entered, squares to move to, squares holding
    /// an opponent to tackle, and, for AIatack, squares whose first child is a teammate to pass to.
    /// </summary>
    public class playableFields {
        public Transform GoalField;
        public List<Transform> MoveFields = new List<Transform>();
        public List<Transform> KickFields = new List<Transform>();
        public List<Transform> PassFields = new List<Transform>();
    }

    void Start() {
        startingField = transform.parent;
        prefabs = scripts.GetComponent<Prefabs>();
        dice = scripts.GetComponent<Dice>();
        gameController = scripts.GetComponent<GameController>();
        board = scripts.GetComponent<Board>();
        tutorial = scripts.GetComponent<Tutorial>();
        soundManager = scripts.GetComponent<SoundManager>();
        SelectedFields = new Dictionary<int, List<Transform>>();
        // Scales the speed of every clip on MovementAnim, so the hop clips follow the global
        // animation speed.
        foreach (AnimationState item in MovementAnim.GetComponent<Animation>()) {
            item.speed = gameController.AnimationSpeed;
        }
    }

    /// <summary>
    /// Clearing SelectedFields first means a skipped roll leaves nothing for InitialiseFields or
    /// RemoveFields to paint or clear.
    /// </summary>
    public void Initialise(int dNumber) {
        SelectedFields = new Dictionary<int, List<Transform>>();
        if (isPlayable == false) {
            isPlayable = true;
            return;
        }
        diceNumber = dNumber;
        // Reachable squares are counted from the square the pawn is parented to, so the pawn must
        // sit as a child of its square.
        SelectedFields = board.GetFields(transform.parent, diceNumber);
        // The dice animation gets this pawn so it can report back once the roll has been shown.
        StartCoroutine(dice.rollDiceAnim(DiceModel, diceNumber, this));
        soundManager.PlaySound(soundManager.Dice, Random.Range(0.6f, 1f));
    }

    /// <summary>
    /// With isColliderOn true the pawn is shown as selected and target squares get enabled
    /// colliders so they can be clicked; with false the same squares are only shown as range and
    /// this pawn's own square loses its collider. Intermediate steps are tinted, and only the last
    /// step yields move, tackle or goal targets.
    /// </summary>
    public void InitialiseFields(bool isColliderOn) {
        if (SelectedFields.Count == 0) {
            return;
        }
        AiFields = new playableFields();
        if (isColliderOn) {
            PawnAnimation.Selected();
        }
        else {
            transform.parent.GetComponent<Collider>().enabled = false;
            PawnAnimation.DeSelected();
        }
        List<Transform> tutSteps = new List<Transform>();
        List<Transform> goalStep = new List<Transform>();
        for (int i = 0; i < diceNumber; i++) {
            foreach (Transform forEachTra in SelectedFields[i]) {
                // A full-length cast from the pawn to the square hits any pawn on the square or in
                // between, so an unblocked square is empty and reachable in a straight line.
                if (isBlocked(forEachTra, 0) == false) {

                    // Goal squares are handled apart: they are never move targets, only entries to
                    // the opponent's goal while carrying the ball.
                    if (board.Player2Goal.Contains(forEachTra) || board.Player1Goal.Contains(forEachTra)) {
                        if (ballIsMine && i == diceNumber - 1) {
                            // && binds tighter than ||, so this reads as Player1 entering
                            // Player2Goal or Player2 entering Player1Goal; a pawn can never step
                            // into its own goal.
                            if (tag == "Player1" && board.Player2Goal.Contains(forEachTra) || tag == "Player2" && board.Player1Goal.Contains(forEachTra)) {
                                forEachTra.GetComponent<Renderer>().enabled = true;
                                forEachTra.GetComponent<Renderer>().material = prefabs.GoalPlayable;
                                forEachTra.GetComponent<Collider>().enabled = isColliderOn;
                                AiFields.GoalField = forEachTra;
                                goalStep.Add(forEachTra);
                            }
                        }
                    }
                    else {
                        forEachTra.GetComponent<Renderer>().enabled = true;
                        // Only the last step becomes a target, coloured Playable when clickable or
                        // Range when only shown.
                        if (i == diceNumber - 1) {
                            if (isColliderOn) {
                                forEachTra.GetComponent<Renderer>().material = prefabs.Playable;
                            }
                            else {
                                forEachTra.GetComponent<Renderer>().material = prefabs.Range;
                            }
                            forEachTra.GetComponent<Collider>().enabled = isColliderOn;
                            AiFields.MoveFields.Add(forEachTra);
                        }
                        else if (forEachTra.GetComponent<Renderer>().material != prefabs.Range) {
                            forEachTra.GetComponent<Renderer>().material = prefabs.Surround;
                        }
                        else {
                            forEachTra.GetComponent<Collider>().enabled = false;
                        }
                    }
                }
                else if (i == diceNumber - 1 && forEachTra.childCount > 0) {
                    // Tackling needs an opponent (different tag), a pawn not carrying the ball,
                    // and a path that is clear when the cast stops one unit short, so only the
                    // pawn on the target counts and not one in between.
                    if (forEachTra.GetChild(0).tag != tag && ballIsMine == false && isBlocked(forEachTra, 1) == false) {
                        forEachTra.GetComponent<Renderer>().enabled = true;
                        if (isColliderOn) {
                            forEachTra.GetComponent<Renderer>().material = prefabs.Kick;
                        }
                        else {
                            forEachTra.GetComponent<Renderer>().material = prefabs.KickPlayeble;
                        }
                        forEachTra.GetComponent<Collider>().enabled = isColliderOn;
                        if (forEachTra.GetChild(0).GetComponent<Pawn>().IsRolling == false) {
                            AiFields.KickFields.Add(forEachTra);
                        }
                    }
                    else {
                        forEachTra.GetComponent<Renderer>().enabled = false;
                    }
                }
                else if (tutorial.IsTut5Step1Active && isColliderOn && i == diceNumber - 1 && forEachTra.childCount == 0 && IsAI == false) {
                    forEachTra.GetComponent<Renderer>().material = null;
                    forEachTra.GetComponent<Renderer>().enabled = true;
                    forEachTra.gameObject.SetActive(false);
                    tutSteps.Add(forEachTra);
                }
            }
        }
        // At most one tutorial prompt runs per call: tutorial 5 first, then the tackle prompts,
        // then the goal prompt.
        if (tutorial.IsTut5Step1Active && isColliderOn && IsAI == false && tutSteps.Count > 0) {
            tutorial.AddBlinkigtras(tutSteps);
            tutorial.Tut5Step1();
        }
        else if (IsAI == false && AiFields.KickFields.Count > 0) {
            bool check = false;
            // Tutorial 7 wants a tackle on the ball carrier, so it blinks only the first kick
            // square whose pawn holds the ball, and tutorial 6 then runs only if that was not
            // found.
            if (tutorial.IsTut7Step1Active) {
                foreach (Transform trans in AiFields.KickFields) {
                    if (trans.GetChild(0).GetComponent<Pawn>().ballIsMine) {
                        List<Transform> temp = new List<Transform>();
                        temp.Add(trans);
                        tutorial.AddBlinkigtras(temp);
                        tutorial.Tut7Step1();
                        check = true;
                        break;
                    }
                }
            }
            if (tutorial.IsTut6Step1Active && check == false) {
                tutorial.AddBlinkigtras(AiFields.KickFields);
                tutorial.Tut6Step1();
            }
        }
        else if (tutorial.IsTut8Step1Active && ballIsMine && IsAI == false && goalStep.Count > 0) {
            tutorial.AddBlinkigtras(goalStep);
            tutorial.Tut8Step1();
        }
    }

    /// <summary>
    /// Coroutine that sweeps the roll one step at a time, 0.1 s per step, lighting the squares of
    /// step i and restoring those of step i - 1 before moving on; a roll of 3 therefore takes three
    /// steps and 0.3 s. The last step's squares stay painted, AiFields is filled as in
    /// InitialiseFields but without colliders, and the turn then passes to the tutorial or to
    /// GameController.RollDiceForPawn.
    /// </summary>
    public IEnumerator InitializeRollFields() {
        Dictionary<Transform, Material> rememberMaterial = new Dictionary<Transform, Material>();
        AiFields = new playableFields();
        PawnAnimation.Playable();
        for (int i = 0; i < diceNumber; i++) {
            // Restores the previous step's squares. A remembered material without a main texture
            // turns the square off instead of leaving a blank material on it.
            if (i - 1 >= 0) {
                foreach (Transform forTra in rememberMaterial.Keys) {
                    Material forMat = rememberMaterial[forTra];
                    if (forMat != null && forMat.mainTexture != null ) {
                        forTra.GetComponent<Renderer>().material = rememberMaterial[forTra];
                    }
                    else {
                        forTra.GetComponent<Renderer>().material = null;
                        forTra.GetComponent<Renderer>().enabled = false;
                    }
                }
            }
            // Replaced each step, so only the squares of the step just painted are restored on the
            // next pass.
            rememberMaterial = new Dictionary<Transform, Material>();
            foreach (Transform forEachTra in SelectedFields[i]) {
                if (isBlocked(forEachTra, 0) == false) {
                    if (board.Player2Goal.Contains(forEachTra) || board.Player1Goal.Contains(forEachTra)) {
                        if (ballIsMine) {
                            if (tag == "Player1" && board.Player2Goal.Contains(forEachTra) || tag == "Player2" && board.Player1Goal.Contains(forEachTra)) {
                                if (i == diceNumber - 1) {
                                    forEachTra.GetComponent<Renderer>().enabled = true;
                                    forEachTra.GetComponent<Renderer>().material = prefabs.GoalPlayable;
                                    rememberMaterial.Add(forEachTra, prefabs.GoalPlayable);
                                    AiFields.GoalField = forEachTra;
                                }
                                else {
                                    rememberMaterial.Add(forEachTra, forEachTra.GetComponent<Renderer>().material);
                                    forEachTra.GetComponent<Renderer>().enabled = true;
                                    forEachTra.GetComponent<Renderer>().material = prefabs.GoalPlayable;
                                }
                            }
                        }
                    }
                    else {
                        // Remembers Surround for a square not already in Range, so once the sweep
                        // moves past it the square settles back to the Surround tint, or to Range
                        // if it had it.
                        if (forEachTra.GetComponent<Renderer>().material != prefabs.Range) {
                            rememberMaterial.Add(forEachTra, prefabs.Surround);
                        }
                        else {
                            rememberMaterial.Add(forEachTra, prefabs.Range);
                        }
                        forEachTra.GetComponent<Renderer>().material = prefabs.Range;
                        forEachTra.GetComponent<Renderer>().enabled = true;
                        if (i == diceNumber - 1) {
                            AiFields.MoveFields.Add(forEachTra);
                        }
                    }
                }
                else if (i == diceNumber - 1 && forEachTra.childCount > 0) {
                    // Same tackle test as in InitialiseFields: an opponent on the square, no ball
                    // held, and a path clear up to one unit short of it.
                    if (forEachTra.GetChild(0).tag != transform.tag && ballIsMine == false && isBlocked(forEachTra, 1) == false) {
                        forEachTra.GetComponent<Renderer>().enabled = true;
                        forEachTra.GetComponent<Renderer>().material = prefabs.KickPlayeble;
                        AiFields.KickFields.Add(forEachTra);
                    }
                    else {
                        forEachTra.GetComponent<Renderer>().enabled = false;
                    }
                }
            }
            // The pause between steps is what makes the highlight visibly travel outward.
            yield return new WaitForSeconds(0.1f);
        }
        if (tutorial.IsTut1Step2Active) {
            tutorial.Tut1Step4();
        }
        else {
            gameController.RollDiceForPawn();
        }
    }

    /// <summary>
    /// Aims PawnCollider at the square at its own height and sphere-casts with a 0.3 radius on
    /// PawnLayer over the distance to the square minus minusDistance; for a square 4 units away and
    /// minusDistance 1, the cast covers 3 units. PawnCollider is left pointing at the last square
    /// checked.
    /// </summary>
    public bool isBlocked(Transform tra, int minusDistance) {
        bool isBlocked = false;
        Vector3 point = new Vector3(tra.position.x, PawnCollider.position.y, tra.position.z);
        PawnCollider.LookAt(point);
        RaycastHit hit;
        if (Physics.SphereCast(PawnCollider.position, 0.3f, PawnCollider.forward, out hit, Vector3.Distance(transform.position, tra.position) - minusDistance, PawnLayer)) {
            isBlocked = true;
        }
        return isBlocked;
    }

    /// <summary>
    /// Bounds are exclusive: isBetween(2, 2, 5) is false and isBetween(3, 2, 5) is true.
    /// </summary>
    bool isBetween(float value, float min, float max) {
        if (value > min && value < max) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Hides the dice model, starts the hop clips, and slides the pawn over 0.25 s per point, so a
    /// roll of 4 takes 1 s; key names the target square in Board.Fields.
    /// </summary>
    public void Move(string key) {
        DiceModel.parent.gameObject.SetActive(false);
        prepareAnim(diceNumber);
        PawnAnimation.BackToNormal();

        StartCoroutine(MoveAnimation(key, 0.25f * diceNumber));
    }

    /// <summary>
    /// Splits diceNumber into random hops of 1 to 3 that add up to it exactly; a draw that would
    /// overshoot is thrown away and drawn again. For 5: 3 is kept, then 3 is rejected (6 &gt; 5),
    /// then 2 is kept, giving [3, 2]. A roll of 0 gives an empty list.
    /// </summary>
    void prepareAnim(int diceNumber) {
        List<int> nameOfAnim = new List<int>();
        int rememberedNumber = 0;
        while (rememberedNumber != diceNumber) {
            int jumpValue = Random.Range(1, 4);
            if (rememberedNumber + jumpValue <= diceNumber) {
                nameOfAnim.Add(jumpValue);
                rememberedNumber += jumpValue;
            }
        }
        // Started by name, so StopCoroutine with the same string can stop it.
        StartCoroutine("JumpAnimation", nameOfAnim);
    }

    /// <summary>
    /// Each entry names a clip "1", "2" or "3" and lasts 0.25 s per point, so the hops take the
    /// same total time as the slide in MoveAnimation. A pawn carrying the ball plays the matching
    /// clip on the ball as well.
    /// </summary>
    IEnumerator JumpAnimation(List<int> animName) {
        soundManager.PlaySound(soundManager.Jumping, Random.Range(0.2f, 1f));
        foreach (int name in animName) {
            if (MovementAnim.GetComponent<Animation>().isPlaying) {
                MovementAnim.GetComponent<Animation>().Stop();
            }
            if (ballIsMine) {
                if (Ball.GetComponent<Animation>().isPlaying) {
                    Ball.GetComponent<Animation>().Stop();
                }
            }
            MovementAnim.GetComponent<Animation>().Play(name.ToString());
            if (ballIsMine) {
                Ball.GetComponent<Animation>().Play(name.ToString());
                soundManager.PlaySound(soundManager.BallKick, Random.Range(0.1f, 0.3f));
            }
            yield return new WaitForSeconds(0.25f * name);
            soundManager.PlaySound(soundManager.Jumping, Random.Range(0.2f, 1f));
            if (ballIsMine) {
                soundManager.PlaySound(soundManager.BallKick, Random.Range(0.1f, 0.3f));
            }
        }
    }

    /// <summary>
    /// Slides the pawn to the target square, waits for the hop clips to finish, then resolves the
    /// landing: a tackle if the square held a pawn, or the end of the move if it was empty.
    /// </summary>
    IEnumerator MoveAnimation(string key, float time) {
        Transform endPos = Board.Fields[key];
        Vector3 from = transform.position;
        transform.LookAt(endPos);
        Pawn kickedPawn = null;

        // The pawn found here is the one being tackled; it turns to face the tackler.
        if (endPos.childCount > 0) {
            kickedPawn = endPos.GetChild(0).GetComponent<Pawn>();
            kickedPawn.transform.LookAt(transform);
            soundManager.PlaySound(soundManager.Smeh, Random.Range(0.6f, 1f));
        }

        float step = 0.0f;
        while (step <= 1.0f) {
            transform.position = Vector3.Lerp(from, endPos.position, step);
            // step grows by the fraction of time elapsed each frame, so the loop ends once step
            // passes 1, and position is snapped afterwards to remove the overshoot.
            step += Time.deltaTime / time;
            yield return null;
        }
        while (MovementAnim.GetComponent<Animation>().isPlaying) {
            yield return null;
        }
        transform.position = endPos.position;
        // Clears the highlights only after arrival, so they stay visible during the slide.
        RemoveFields();
        if (endPos.childCount > 0) {
            // This pawn is not yet a child of endPos, so GetChild(0) is still the tackled pawn.
            if (endPos.GetChild(0).GetComponent<Pawn>().ballIsMine) {
                endPos.GetChild(0).GetComponent<Pawn>().ballIsMine = false;
                ballIsMine = true;
                // Moves the ball's holder under this pawn and then recomputes which team attacks,
                // because possession has changed.
                Ball.parent.parent = transform;
                Ball.parent.localEulerAngles = Vector3.zero;
                SetUpAIBehavior();
            }
            transform.parent = endPos;
            kickedPawn.PawnAnimation.Kick();
            // The tackled pawn's kickAnimation ends the turn, so isPlayerFinishedTurn is not
            // called on this path.
            kickedPawn.Kick();
        }
        else {
            transform.parent = endPos;
            gameController.isPlayerFinishedTurn();
        }
    }

    /// <summary>
    /// Hides, disables and clears the material of every listed square, then empties SelectedFields
    /// so a second call returns at once.
    /// </summary>
    public void RemoveFields() {
        if (SelectedFields.Count == 0) {
            return;
        }
        foreach (int key in SelectedFields.Keys) {
            foreach (Transform tra in SelectedFields[key]) {
                tra.GetComponent<Renderer>().enabled = false;
                tra.GetComponent<Collider>().enabled = false;
                tra.GetComponent<Renderer>().material = null;
            }
        }
        SelectedFields = new Dictionary<int, List<Transform>>();
    }

    /// <summary>
    /// Marks the pawn to skip its next roll, then starts the knockback slide.
    /// </summary>
    public void Kick() {
        isPlayable = false;
        StartCoroutine(kickAnimation());
        soundManager.PlaySound(soundManager.Kick, Random.Range(0.6f, 1f));
    }

    IEnumerator kickAnimation() {
        Vector3 startPos = transform.position;
        // Knocked back to a free square in the 3-square ring around its current square, or in the
        // next ring out when that one has none.
        Transform endPos = findKickPos(transform.parent.name, 3);
        // Speed is reset to 1 because Defend and FoulRoll set clip speeds on the same Animation
        // component.
        MovementAnim.GetComponent<Animation>()["Foul"].speed = 1;
        MovementAnim.GetComponent<Animation>().Play("Foul");

        // The knockback slide always takes 0.75 s, whatever the distance.
        float step = 0.0f, animTime = 0.75f;
        while (step <= 1.0f) {
            transform.position = Vector3.Lerp(startPos, endPos.position, step);
            yield return null;
            step += Time.deltaTime / animTime;
        }

        transform.position = endPos.position;
        transform.parent = endPos;
        soundManager.PlaySound(soundManager.Kick, Random.Range(0.2f, 1f));
        // Stopping by name first keeps a single FoulRoll loop running on a pawn that is tackled
        // again while still rolling.
        StopCoroutine("FoulRoll");
        StartCoroutine("FoulRoll");

        gameController.isPlayerFinishedTurn();
    }

    /// <summary>
    /// Endless idle while knocked down: every 1 to 5 s it plays RollLeft or RollRight forward,
    /// waits another 1 to 5 s, then plays the same clip backwards from its end. Only
    /// StopCoroutine("FoulRoll") ends it.
    /// </summary>
    IEnumerator FoulRoll() {
        IsRolling = true;
        string anName = string.Empty;
        Animation an = MovementAnim.GetComponent<Animation>();
        while (true) {
            yield return new WaitForSeconds(Random.Range(1f, 5f));
            if (anName != string.Empty) {
                an.Stop();
            }
            // The integer overload of Random.Range excludes the upper bound, so rnd is 0 or 1 with
            // equal chance.
            int rnd = Random.Range(0, 2);
            if (rnd == 0) {
                anName = "RollLeft";
            }
            else {
                anName = "RollRight";
            }
            an[anName].speed = 1;
            an[anName].time = 0;
            an.Play(anName);
            yield return new WaitForSeconds(Random.Range(1f, 5f));            
            an.Stop();
            an[anName].speed = -1;
            an[anName].time = an[anName].length;
            an.Play(anName);
        }
    }

    /// <summary>
    /// key is the square name "row.col". Only ranges 3 to 6 select a ring; an empty ring, or one with
    /// no free square found, passes the search to the next ring, up to 6.
    /// </summary>
    Transform findKickPos(string key, int range) {
        Transform tra = null;
        // Square names are parsed as integers, so a name that is not two integers separated by a
        // dot throws here.
        string[] keys = key.Split('.');
        int row = int.Parse(keys[0]);
        int col = int.Parse(keys[1]);
        List<Transform> possibleKickFields = new List<Transform>();
        if (range == 3) {
            possibleKickFields = board.dice3(row, col);
        }
        else if (range == 4) {
            possibleKickFields = board.dice4(row, col);
        }
        else if (range == 5) {
            possibleKickFields = board.dice5(row, col);
        }
        else if (range == 6) {
            possibleKickFields = board.dice6(row, col);
        }
        // Empty rings are skipped before any collider is added.
        if (possibleKickFields.Count == 0 && range < 6) {
            return findKickPos(key, range + 1);
        }
        // Adds temporary 0.6-sized box colliders to the non-goal squares of the ring, so the casts
        // below can hit them; goal squares get none and are never picked through this step.
        foreach (Transform tr in possibleKickFields) {
            if (board.Player1Goal.Contains(tr) == false && board.Player2Goal.Contains(tr) == false) {
                BoxCollider bc = tr.gameObject.AddComponent<BoxCollider>();
                bc.size = new Vector3(0.6f, 0.6f, 0.6f);
            }
        }
        // isBlocked leaves PawnCollider turned toward its last target, so it is reset to face
        // along the pawn before searching.
        PawnCollider.localRotation = Quaternion.identity;
        float angle = 0f;
        int changeSide = 1;
        // Up to 18 casts backwards (-forward), looking for an empty square. Between casts the yaw
        // swings to alternate sides, widening each time: offsets -20, +20, -40, +40 and so on. If
        // nothing is found, the next ring is searched; after ring 6 the result is null.
        for (int i = 0; i < 18; i++) {
            RaycastHit hit;
            if (Physics.SphereCast(PawnCollider.position, 0.3f, -PawnCollider.forward, out hit, 10f, BoardLayer)) {
                // Only the first square hit in each direction is checked, so an occupied square
                // nearer on that line hides any free one behind it.
                if (hit.transform.childCount == 0) {
                    tra = hit.transform;
                    break;
                }
            }
            if (changeSide == 1) {
                changeSide = -1;
            }
            else {
                changeSide = 1;
            }
            angle += 20;
            // The yaw is changed on the pawn itself and relative to its current yaw, so the 18
            // casts land at 0, -20, +20, up to +160 and then -180 degrees: every 20 degrees around
            // a full turn.
            transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y + angle * changeSide, 0);
        }
        // The temporary colliders are removed before returning or recursing, so each ring starts
        // with only its own colliders.
        foreach (Transform tr in possibleKickFields) {
            Destroy(tr.GetComponent<BoxCollider>());
        }
        if (tra == null && range < 6) {
            return findKickPos(key, range + 1);
        }
        return tra;
    }

    /// <summary>
    /// Stops the rolling loop, plays the stand-up clip, and times the jump sound 0.66 s in through
    /// Invoke by method name.
    /// </summary>
    public void StandUp() {
        StopCoroutine("FoulRoll");
        IsRolling = false;
        MovementAnim.GetComponent<Animation>()["StandUp"].speed = 1;
        MovementAnim.GetComponent<Animation>().Play("StandUp");
        Invoke("playSound", 0.66f);
    }

    void playSound() {
        soundManager.PlaySound(soundManager.Jumping, Random.Range(0.2f, 1f));
    }

    /// <summary>
    /// Waits the given delay, plays the receive clip, waits at least 0.125 s and then until the
    /// clip has stopped, with a jump sound at the start and at the end.
    /// </summary>
    public IEnumerator ReceiveTheBall(float delay) {
        yield return new WaitForSeconds(delay);
        soundManager.PlaySound(soundManager.Jumping, Random.Range(0.2f, 1f));
        MovementAnim.GetComponent<Animation>().Play("ReceiveTheBall");
        yield return new WaitForSeconds(0.125f);
        while (MovementAnim.GetComponent<Animation>().isPlaying) {
            yield return null;
        }
        soundManager.PlaySound(soundManager.Jumping, Random.Range(0.2f, 1f));
    }

    /// <summary>
    /// Keeper action: turns to a fixed pose for its side, plays animationName, and slides the local
    /// z offset to 0 over the clip's length. Pawn colliders on both teams are turned back on
    /// afterwards, and isDefended decides between a save and a goal.
    /// </summary>
    public IEnumerator Defend(string animationName, float animationStartDelay, bool isDefended) {
        yield return new WaitForSeconds(animationStartDelay);
        if (tag == "Player1") {
            transform.localEulerAngles = new Vector3(90, 0, 0);
        }
        else {
            transform.localEulerAngles = new Vector3(270, 180, 0);
        }
        MovementAnim.GetComponent<Animation>()[animationName].speed = 1;
        MovementAnim.GetComponent<Animation>().Play(animationName);

        float animTime = MovementAnim.GetComponent<Animation>()[animationName].length;
        float step = 0f;
        float startPosZ = transform.localPosition.z;
        // Mathf.Lerp clamps its fraction to 1, so once step reaches 1 posZ is exactly 0 and the
        // loop ends.
        while (transform.localPosition.z != 0f) {
            step += Time.deltaTime / animTime;
            float posZ = Mathf.Lerp(startPosZ, 0, step);
            transform.localPosition = new Vector3(transform.localPosition.x, 0, posZ);
            yield return null;
        }
        Animation anim = MovementAnim.GetComponent<Animation>();
        while (anim.isPlaying) {
            yield return null;
        }
        soundManager.PlaySound(soundManager.BallKick, Random.Range(0.2f, 0.5f));
        transform.localPosition = Vector3.zero;
        // Restores the body's 0.5 height offset that the keeper clip may have moved.
        MovementAnim.localPosition = new Vector3(0f, 0.5f, 0);
        foreach (Transform item in gameController.Player1) {
            item.GetComponent<Pawn>().PawnCollider.GetComponent<Collider>().enabled = true;
        }
        foreach (Transform item in gameController.Player2) {
            item.GetComponent<Pawn>().PawnCollider.GetComponent<Collider>().enabled = true;
        }
        // A saved shot gives the keeper the ball and ends the shooter's move, and the side's move
        // phase goes on. Otherwise a goal is scored.
        if (isDefended) {           
            ballIsMine = true;
            Ball.parent.parent = transform;
            Ball.parent.localPosition = Vector3.zero;
            Ball.parent.localEulerAngles = Vector3.zero;
            Ball.localPosition = new Vector3(0f, 1.25f, 0f);
            Ball.localEulerAngles = new Vector3(270f, 0, 0);
            SetUpAIBehavior();
            gameController.GameState = GameController.State.MovingPawns;
            gameController.isPlayerFinishedTurn();
        }
        else {
            gameController.GoalIsScored();
        }
        
    }

    /// <summary>
    /// Walks the pawn back to its starting square at 3 units per second, replaying clip "1"
    /// whenever nothing plays, then faces it forward for its side. MoveTowards lands exactly on the
    /// target, so the equality test ends the loop.
    /// </summary>
    public IEnumerator moveToStart() {
        if (IsRolling) {
            StandUp();
        }
        transform.parent = startingField;
        transform.LookAt(startingField);
        while (transform.position != startingField.position) {
            transform.position = Vector3.MoveTowards(transform.position, startingField.position, Time.deltaTime * 3f);
            if (MovementAnim.GetComponent<Animation>().isPlaying == false) {
                MovementAnim.GetComponent<Animation>().Play("1");
            }
            yield return null;
        }
        if (transform.tag == "Player1") {
            transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        else {
            transform.rotation = Quaternion.Euler(0, 180, 0);
        }
        // Increments the shared Done counter once this pawn has arrived.
        gameController.Done += 1;
    }

    /// <summary>
    /// Computer defence. Tackle preference: 1 is the ball carrier (search stops there), 2 is
    /// PawnToAtack, 3 is the first other opponent, 4 is any later one. The lowest key is chosen.
    /// </summary>
    public void AIdefend() {
        // The ball carrier is looked up only to steer toward it when no tackle is available.
        Pawn atacker = pawnWithTheBall();
        if (AiFields.KickFields.Count > 0) {
            Dictionary<int, Transform> prefCount = new Dictionary<int, Transform>();
            foreach (Transform kickField in AiFields.KickFields) { 
                // A tackle on the ball carrier wins at once, so the loop stops there.
                if (kickField.GetChild(0).GetComponent<Pawn>().ballIsMine) {
                    prefCount.Add(1, kickField);
                    break;
                }
                if (kickField.GetChild(0) == PawnToAtack) {
                    prefCount.Add(2, kickField);
                }
                else if (prefCount.ContainsKey(3)) {
                    // Key 4 is overwritten, so it ends up holding the last of the later opponents.
                    prefCount[4] = kickField;
                }
                else {
                    prefCount.Add(3, kickField);
                }
            }
            List<int> keys = new List<int>(prefCount.Keys);
            // The lowest key is picked: squares [A, PawnToAtack's square] give keys {3, 2}, and
            // key 2 is chosen.
            gameController.MovePawn(prefCount[Mathf.Min(keys.ToArray())].name);
        }
        else if (Vector3.Distance(transform.position, atacker.AIAtackGoal.position) > Vector3.Distance(atacker.transform.position, atacker.AIAtackGoal.position)) {
            goAsCloseAsPosible(atacker.transform);
        }
        else {
            goAsCloseAsPosible(PawnToAtack);
        }
    }

    /// <summary>
    /// Computer attack. With the ball and no shot available, it passes to a teammate who has no
    /// tackle option and whose best next square is closer to goal than this pawn's own.
    /// ballCarrier is null if nobody has the ball.
    /// </summary>
    public void AIatack() {
        Pawn ballCarrier = pawnWithTheBall();
        if (ballIsMine && AiFields.GoalField == null) {
            BallController ballController = scripts.GetComponent<BallController>();
            ballController.InitializeBall(6);
            ballController.DeInitialiseBallFields();
            if (AiFields.PassFields.Count > 0) {
                Transform pawnField = null;
                // The starting bar is this pawn's own best next square, measured as its distance
                // to goal; a teammate must beat it strictly.
                float distance = Vector3.Distance(getAtackPlFields().MoveFields[0].position, AIAtackGoal.position);
                foreach (Transform passField in AiFields.PassFields) {
                    playableFields passFields = passField.GetChild(0).GetComponent<Pawn>().getAtackPlFields();
                    // Only teammates with no tackle option count. With an own distance of 5.0 and
                    // teammates at 4.2 and 3.1, the pass goes to the 3.1 one.
                    if (passFields.KickFields.Count == 0) {
                        float check = Vector3.Distance(passFields.MoveFields[0].position, AIAtackGoal.position);
                        if (check < distance) {
                            distance = check;
                            pawnField = passField.GetChild(0);
                        }
                    }
                }
                if (pawnField != null) {
                    gameController.PassTheBall(pawnField.name);
                    // Blocks the "go toward the ball carrier" branch on the next call. The flag is
                    // cleared at the end of every call that does not pass.
                    isJustPassedTheBall = true;
                    return;
                }
            }
        }
        // A reachable goal square means a shot, whether or not a pass was considered above.
        if (AiFields.GoalField != null) {
            gameController.ShootOnGoal();
        }
        else if (AiFields.KickFields.Count > 0) {
            // Same preference as in AIdefend without key 1, because the attacking side has no
            // opponent carrying the ball to target.
            Dictionary<int, Transform> prefCount = new Dictionary<int, Transform>();
            foreach (Transform kickField in AiFields.KickFields) {
                if (kickField.GetChild(0) == PawnToAtack) {
                    prefCount.Add(2, kickField);
                }
                else if (prefCount.ContainsKey(3)) {
                    prefCount[4] = kickField;
                }
                else {
                    prefCount.Add(3, kickField);
                }
            }
            List<int> keys = new List<int>(prefCount.Keys);
            gameController.MovePawn(prefCount[Mathf.Min(keys.ToArray())].name);
        }
        else if (Vector3.Distance(transform.position, AIAtackGoal.position) < Vector3.Distance(ballCarrier.transform.position, AIAtackGoal.position) && isJustPassedTheBall == false) {
            goAsCloseAsPosible(ballCarrier.transform);
        }
        else { goAsCloseAsPosible(AIAtackGoal); }
        isJustPassedTheBall = false;
    }

    /// <summary>
    /// Picks the move square nearest to target and hands its name to GameController.MovePawn. The
    /// comparison is strict, so the first of equally near squares wins, and distances of 1000 or
    /// more are never chosen.
    /// </summary>
    void goAsCloseAsPosible(Transform target) {
        float distance = 1000f, dis;
        Transform result = null;
        foreach (Transform field in AiFields.MoveFields) {
            dis = Vector3.Distance(field.position, target.position);
            if (dis < distance) {
                distance = dis;
                result = field;
            }
        }
        gameController.MovePawn(result.name);
    }

    /// <summary>
    /// Reduces AiFields to the single action AIatack would take: the goal square, else the
    /// preferred tackle square, else the move square closest to AIAtackGoal. Only one list or field
    /// is filled in the result.
    /// </summary>
    playableFields getAtackPlFields() {
        playableFields plFields = new playableFields();
        if (AiFields.GoalField != null) {
            plFields.GoalField = AiFields.GoalField;
        }
        else if (AiFields.KickFields.Count > 0) {
            Dictionary<int, Transform> prefCount = new Dictionary<int, Transform>();
            foreach (Transform kickField in AiFields.KickFields) {
                if (kickField.GetChild(0) == PawnToAtack) {
                    prefCount.Add(2, kickField);
                }
                else if (prefCount.ContainsKey(3)) {
                    prefCount[4] = kickField;
                }
                else {
                    prefCount.Add(3, kickField);
                }
            }
            List<int> keys = new List<int>(prefCount.Keys);
            plFields.KickFields.Add(prefCount[Mathf.Min(keys.ToArray())]);
        }
        else {
            float distance = 1000f, dis;
            Transform result = null;
            foreach (Transform field in AiFields.MoveFields) {
                dis = Vector3.Distance(field.position, AIAtackGoal.position);
                if (dis < distance) {
                    distance = dis;
                    result = field;
                }
            }
            plFields.MoveFields.Add(result);
        }
        return plFields;
    }

    /// <summary>
    /// Player1 is searched before Player2 and the first holder found is returned; null when no pawn
    /// holds the ball.
    /// </summary>
    Pawn pawnWithTheBall() {
        foreach (Transform item in gameController.Player1) {
            if (item.GetComponent<Pawn>().ballIsMine) {
                return item.GetComponent<Pawn>();
            }
        }
        foreach (Transform item in gameController.Player2) {
            if (item.GetComponent<Pawn>().ballIsMine) {
                return item.GetComponent<Pawn>();
            }
        }
        return null;
    }

    /// <summary>
    /// Flags whole teams rather than single pawns: if any Player1 pawn holds the ball, every
    /// Player1 pawn attacks and every Player2 pawn defends; otherwise, including when nobody holds
    /// the ball, Player2 attacks.
    /// </summary>
    public void SetUpAIBehavior() {
        bool ifPlayer1BallIsMine = false;
        foreach (Transform item in gameController.Player1) {
            if (item.GetComponent<Pawn>().ballIsMine) {
                ifPlayer1BallIsMine = true;
            }
        }
        if (ifPlayer1BallIsMine) {
            foreach (Transform item in gameController.Player1) {
                item.GetComponent<Pawn>().IsAtacking = true;
            }
            foreach (Transform item in gameController.Player2) {
                item.GetComponent<Pawn>().IsAtacking = false;
            }
        }
        else {
            foreach (Transform item in gameController.Player1) {
                item.GetComponent<Pawn>().IsAtacking = false;
            }
            foreach (Transform item in gameController.Player2) {
                item.GetComponent<Pawn>().IsAtacking = true;
            }
        }
    }    
}
