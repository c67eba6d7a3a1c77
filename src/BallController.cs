/*
 * Drives the ball a pawn carries, from the child of the Ball's parent and the SoundManager, Board,
 * Prefabs and GameController on the same object. InitializeBall finds the holder's collider and
 * board rings, then highlights fields that are pass targets or within range, remembering their
 * materials so DeInitialiseBallFields can restore them. Move, Goal and Defend each play a BallAnim
 * clip, wait until it stops, then move Ball: sliding it back under its parent, launching it with
 * physics, or lerping it to a goalkeeper. MoveBallToStart and SetupBall attach the ball to a pawn
 * again in its rest pose.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BallController : MonoBehaviour
{

    public bool					isSellected;
    public Transform				Ball;
    public Transform				BallAnim;
    public int						numberOfPases;
    public LayerMask				PawnLayer;
    private Transform				PawnCollider;
    /// <summary>
    /// Read as distance rings keyed 0 upward; InitialiseFields reads keys 0 up to the capped dice
    /// value minus one.
    /// </summary>
    private Dictionary<int, List<Transform>>	SelectedFields;
    /// <summary>
    /// Each highlighted field mapped to the material it had before highlighting; its keys are also
    /// the fields DeInitialiseBallFields resets.
    /// </summary>
    private Dictionary<Transform, Material>	rememberMaterial = new Dictionary<Transform, Material>();
    private Board					board;
    private Prefabs					prefabs;
    private SoundManager			soundManager;
	public float					speed = 0.5f;

    void Start()
    {
		board = GetComponent<Board>();
        prefabs = GetComponent<Prefabs>();
        soundManager = GetComponent<SoundManager>();

        // set animation speed
        foreach (AnimationState state in BallAnim.GetComponent<Animation>() )
        {
            // Every clip on BallAnim uses the GameController's AnimationSpeed.
            state.speed = transform.GetComponent<GameController>().AnimationSpeed;
        }
    }

    public void		InitializeBall(int dice)
    {
        // The holder's collider is the origin of the sphere casts in isBlocked, so InitializeBall
        // must run before isBlocked.
        PawnCollider = Ball.parent.Find("Collider");
        SelectedFields = board.GetFields(Ball.parent.parent, 6);
        InitialiseFields(dice);
    }
    
    private void	InitialiseFields(int dice)
    {
        // With no rings nothing is highlighted and rememberMaterial keeps its previous contents.
        if(SelectedFields.Count == 0) { return; }

        rememberMaterial = new Dictionary<Transform, Material>();
		// Dice 3 becomes 4 rings (keys 0 to 3); dice 6 stays at 6, the ring count asked of
		// GetFields.
		if (dice + 1 <= 6)
		{ dice++; }

        // dice + 1 it's for the ball moving in the same direction as the pawn
        for (int j = 0; j < dice; j++)
        {
            foreach (Transform i in SelectedFields[j])
            {
                // Goal fields are never highlighted.
                if (board.Player2Goal.Contains(i) == true || board.Player1Goal.Contains(i) == true)
                { continue; }
                
                // if there is a pawn on field and we don't have have a pawn on the way we can pass the ball
                if (i.childCount > 0 && i.GetChild(0).tag == Ball.parent.tag && isBlocked(i, 1) == false && i.GetChild(0).GetComponent<Pawn>().IsRolling == false)
                {
                    rememberMaterial.Add(i, i.GetComponent<Renderer>().material);
                    i.GetComponent<Collider>().enabled = true;
                    i.GetComponent<Renderer>().material = prefabs.PassBall;
                    i.GetComponent<Renderer>().enabled = true;
                    Ball.parent.GetComponent<Pawn>().AiFields.PassFields.Add(i);
                    continue;
                }

                // Used for deinitialise the field
                if (isBlocked(i, 0.2f) == false)
                {
                    rememberMaterial.Add(i, i.GetComponent<Renderer>().material);
                    i.GetComponent<Renderer>().material = prefabs.BallRange;
                    i.GetComponent<Renderer>().enabled = true;
                }
            }
        }
    }

    public void 		DeInitialiseBallFields()
    {
        foreach (Transform t in rememberMaterial.Keys)
        {
            Material mat = rememberMaterial[t];
            // A saved material with no main texture means the field's renderer is hidden again
            // before the material goes back.
            if (mat.mainTexture == null)
            { t.GetComponent<Renderer>().enabled = false; }
            t.GetComponent<Renderer>().material = mat;
            // Colliders are disabled for every remembered field, range-only fields included.
            t.GetComponent<Collider>().enabled = false;
        }
        // Cleared so a second call does nothing.
        rememberMaterial = new Dictionary<Transform, Material>();
    }

    public bool		isPlayable()
    {
        // True while fewer than two passes are counted; this class never changes numberOfPases.
        if (numberOfPases < 2)
        { return true; }
        return false;
    }

    public void Move()
    {
        BallAnim.GetComponent<Animation>().Play("PassTheBall");
        StartCoroutine(moveAnimation());
    }

    IEnumerator moveAnimation()
    {
        while (BallAnim.GetComponent<Animation>().isPlaying)
        { yield return null; }
        
        // BallAnim rests 1.25 above the ball, so the ball lands under where the clip ended;
        // BallAnim is then reset so the next play starts from rest.
        Ball.position = new Vector3(BallAnim.position.x, BallAnim.position.y - 1.25f, BallAnim.position.z);
        Ball.localRotation = Quaternion.identity;
        BallAnim.localRotation = Quaternion.Euler(270, 0, 0);
        BallAnim.localPosition = new Vector3(0, 1.25f, 0);
        
		// Step starts at 0 and grows by deltaTime times speed each frame, so the ball speeds up as
		// it slides; at speed 0.5 and 60 fps step gains about 0.008 per frame, and MoveTowards
		// lands exactly on zero, ending the loop.
		float step = 0;
        while (Ball.localPosition != Vector3.zero)
        {
            Ball.localPosition = Vector3.MoveTowards(Ball.localPosition, Vector3.zero, step);
            yield return null;
            step += Time.deltaTime * speed;
        }
        Ball.localPosition = Vector3.zero;
        Ball.localRotation = Quaternion.identity;
    }

    // minusDistance it's because the cast it's begin too close and it's hit itself
    private bool		isBlocked(Transform tra, float minusDistance)
    {
        bool blocked = false;

        // The target is raised to collider height so the 0.3 radius cast runs level; LookAt turns
        // PawnCollider itself, leaving it facing the last checked field.
        Vector3 pos = new Vector3(tra.position.x, PawnCollider.position.y, tra.position.z);
        PawnCollider.LookAt(pos);
        RaycastHit blockedField;
        if (Physics.SphereCast(PawnCollider.position, 0.3f, PawnCollider.forward, out blockedField, Vector3.Distance(PawnCollider.position, tra.position) - minusDistance, PawnLayer))
        {
            blocked = true;
        }
        return blocked;
    }

    public IEnumerator Goal(Vector3 target)
    {
        //animation
        BallAnim.GetComponent<Animation>()["ShootOnGoal"].speed = 1;
        BallAnim.GetComponent<Animation>().Play("ShootOnGoal");
        soundManager.PlaySound(soundManager.BallKick, 0.1f);
        soundManager.PlaySound(soundManager.Jumping, Random.Range(0.2f,1));

        // Each Invoke runs on its own timer (kick at 0.66 s, jumps at 0.5, 1.5 and 3 s),
        // independent of this coroutine.
        Invoke("playShootSound",0.66f);
        Invoke("playJumpSound",0.5f);
        Invoke("playJumpSound",1.5f);
        Invoke("playJumpSound",3f);
        

        while (BallAnim.GetComponent<Animation>().isPlaying)
        { yield return null; }

        soundManager.PlaySound(soundManager.BallKick, Random.Range(0.7f,1));
        // especial effect with ball
        Ball.parent = null;
        Ball.position = BallAnim.position;
        BallAnim.localPosition = Vector3.zero;
        BallAnim.GetComponent<Collider>().enabled = true;
        Ball.LookAt(target);

        Ball.GetComponent<Rigidbody>().isKinematic = false;
        Ball.GetComponent<Rigidbody>().AddForce(Ball.forward * Vector3.Distance(Ball.position, target) * 150);
    }

    public IEnumerator Defend(Vector3 endPos, float flightTime, Transform goalKeeper)
    {
        //animation
        BallAnim.GetComponent<Animation>()["ShootOnGoal"].speed = 1;
        BallAnim.GetComponent<Animation>().Play("ShootOnGoal");
        soundManager.PlaySound(soundManager.BallKick, 0.1f);
        soundManager.PlaySound(soundManager.Jumping, Random.Range(0.2f,1));

        Invoke("playShootSound",0.66f);
        Invoke("playJumpSound",0.5f);
        Invoke("playJumpSound",1.5f);
        Invoke("playJumpSound",3f);

        while (BallAnim.GetComponent<Animation>().isPlaying)
        { yield return null; }
        
        soundManager.PlaySound(soundManager.BallKick,Random.Range(0.7f,1));
        
        // especial effect with ball 
        Ball.position = BallAnim.position;
        BallAnim.localPosition = Vector3.zero;

        // Step gains deltaTime over flightTime, so a 0.5 s flight at 60 fps takes about 30 frames;
        // the final snap to endPos covers the last frame stopping short of 1.
        float step = 0;
        Vector3 startPos = Ball.position;
        while (step <= 1)
        {
            Ball.position = Vector3.Lerp(startPos, endPos,step);
            step += Time.deltaTime / flightTime;
            yield return null;
        }

        soundManager.PlaySound(soundManager.BallKick, 0.2f);

        Ball.position = endPos;
        // Parented to the goalkeeper so it follows that transform.
        Ball.parent = goalKeeper;
        Ball.rotation = Quaternion.identity;
    }

    // used after goal
    public IEnumerator MoveBallToStart(Transform pawn)
    {
        // Undoes Goal's physics state, then slides the ball at 10 units per second to the BallAnim
        // rest height before SetupBall snaps it into place.
        Ball.GetComponent<Rigidbody>().isKinematic = true;
        BallAnim.GetComponent<Collider>().enabled = false;
        Ball.parent = pawn;
        Ball.position = BallAnim.position;
        BallAnim.localPosition = Vector3.zero;
        Vector3 endPos = new Vector3(0, 1.25f, 0);
        while (Ball.localPosition != endPos)
        {
            Ball.localPosition = Vector3.MoveTowards(Ball.localPosition, endPos, Time.deltaTime * 10);
            yield return null;
        }
        SetupBall(pawn);
        // Done is incremented on the GameController once the ball is back.
        transform.GetComponent<GameController>().Done++;
    }

    /// <summary>
    /// Attaches the ball to the pawn with Ball at local zero and BallAnim 1.25 above it, both
    /// unrotated.
    /// </summary>
    public void SetupBall(Transform pawn)
    {
        Ball.parent = pawn;
        Ball.localPosition = Vector3.zero;
        Ball.localRotation = Quaternion.identity;
        BallAnim.localPosition = new Vector3(0, 1.25f, 0);
        BallAnim.localRotation = Quaternion.identity;
    }

    private void playShootSound()
    { soundManager.PlaySound(soundManager.BallKick,0.5f); }

    private void playJumpSound()
    { soundManager.PlaySound(soundManager.Jumping, Random.Range(0.2f, 1)); }
}
