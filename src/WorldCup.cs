/*
 * Runs the world-cup menu screen. It scales itself open over the menu camera's view and waits for
 * taps on a team row, Start or Menu. After a team is picked it plays a group stage of up to three
 * rounds against the other teams of that group: playGame hands each match to GameController and
 * MainMenu, and ReturnFromMatch records the result and a simulated second pairing. The next
 * ShowWordCupScreen then re-sorts the standings. The selectTeam input loop is started and stopped
 * by name, both here and from WorldCupGroup.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WorldCup : MonoBehaviour
{
    public Camera MenuCamera;

    public GameObject Scripts;

    public TextMesh TeamLeft;
    public TextMesh TeamRight;
    public TextMesh WiningGoals;

    public LayerMask MenuText;
    /// <summary>
    /// Every group other than the picked one fades out in moveToGroupFaze.
    /// </summary>
    public List<WorldCupGroup> WorldCupGroups;

    public Sprite MyTeamSprite;

    public GameObject Title;
    public Transform StartGame;

    public GameObject Menu;

    /// <summary>
    /// Null until a team row is tapped; while it is null, ShowWordCupScreen keeps Start hidden.
    /// </summary>
    WorldCupGroup myGroup;
    /// <summary>
    /// The picked group's other teams, in GroupTeams order; groupRound indexes it, so round 0 meets
    /// the first of them.
    /// </summary>
    List<Team> opponentTeams;


    /// <summary>
    /// Counts finished group matches. Only ReturnFromMatch advances it, and once it reaches 3
    /// playGame starts no match.
    /// </summary>
    int groupRound = 0;

    /// <summary>
    /// Full size of the menu camera's view in world units. orthographicSize is half the view
    /// height, so size 5 on a 1920x1080 screen gives a height of 10 and a width of about 17.78.
    /// </summary>
    float height;
    float width;

    /// <summary>
    /// Set by ReturnFromMatch and cleared by the next ShowWordCupScreen, which then re-sorts the
    /// standings instead of starting input itself.
    /// </summary>
    bool isReturnFromMatch = false;

    MainMenu mainMenu;
    GameController gameController;

    private void Awake()
    {
        mainMenu = Scripts.GetComponent<MainMenu>();
        gameController = Scripts.GetComponent<GameController>();
        height = MenuCamera.orthographicSize * 2;
        width = height * Screen.width / Screen.height;

        transform.localScale = new Vector3(width, height, 1);
    }

    /// <summary>
    /// Grows the screen from 0.1 to full size over about one second, because step rises by each
    /// frame's time until it reaches 1.
    /// </summary>
    public IEnumerator ShowWordCupScreen()
    {
        gameObject.SetActive(true);

        // Start is shown only once a group has been picked and while a group round is left to
        // play, and it stays hidden while a world-cup game is still in progress unless we are
        // returning from it.
        if (!gameController.IsWorldCupGame || isReturnFromMatch)
        {
            if (myGroup != null && groupRound < 3) 
            {
                StartGame.gameObject.SetActive(true);
            }
            else
            {
                StartGame.gameObject.SetActive(false);
            }
        }
        else
            StartGame.gameObject.SetActive(false);

        Vector3 start = new Vector3(0.1f, 0.1f, 1);
        Vector3 end = new Vector3(width, height, 1);
        float step = 0;
        while (step < 1)
        {
            step += Time.deltaTime;
            transform.localScale = Vector3.Lerp(start, end, step);
            yield return null;
        }

        // Waits until the frame has rendered at final scale before input or sorting begins.
        yield return new WaitForEndOfFrame();

        // selectTeam is not started on this path, because the last row's sortAnim restarts it
        // once the standings have moved.
        if (isReturnFromMatch)
        {
            print("ovde");
            isReturnFromMatch = false;
            myGroup.SortTeams();
        }
        else
            StartCoroutine("selectTeam");
    }

    /// <summary>
    /// Input stops first, so taps during the shrink are ignored; the object is deactivated only
    /// after the scale reaches 0.1.
    /// </summary>
    public IEnumerator HideWorldCupScreen()
    {
        StopCoroutine("selectTeam");

        Vector3 start = transform.localScale;
        Vector3 end = new Vector3(0.1f, 0.1f, 1);
        float step = 0;
        while (step < 1)
        {
            step += Time.deltaTime;
            transform.localScale = Vector3.Lerp(start, end, step);
            yield return null;
        }

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Polls every frame for a left click or tap and raycasts up to 10 units against the MenuText
    /// layers only. After handling any hit the loop stops itself, so the branch that ran decides
    /// whether input resumes.
    /// </summary>
    IEnumerator selectTeam()
    {
        print("start st");
        while (true)
        {
            if (Input.GetMouseButtonDown(0))
            {
                RaycastHit hit;
                Ray ray = MenuCamera.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit, 10, MenuText))
                {
                    if (hit.transform== StartGame)
                    {
                        playGame();
                    }
                    else if(hit.transform == Menu.transform)
                    {
                        StartCoroutine(HideWorldCupScreen());
                        // Hands touch input back to the main menu and leaves world-cup mode.
                        mainMenu.isTouchReady = true;
                        gameController.IsWorldCupGame = false;
                    }
                    else
                    {
                        // Any other hit is treated as a team row: its sprite is swapped, its
                        // parent must carry WorldCupGroup, and First throws if no team in
                        // GroupTeams uses that transform.
                        hit.transform.GetComponent<SpriteRenderer>().sprite = MyTeamSprite;
                        myGroup = hit.transform.parent.GetComponent<WorldCupGroup>();
                        myGroup.MyTeam = myGroup.GroupTeams.First(o => o.Trans == hit.transform);

                        opponentTeams = new List<Team>();
                        foreach (var tim in myGroup.GroupTeams)
                        {
                            if(tim != myGroup.MyTeam)
                                opponentTeams.Add(tim);
                        }

                        StartCoroutine(moveToGroupFaze());
                    }

                    StopCoroutine("selectTeam");
                }
            }
            print("running");
            yield return null;
        }
    }

    /// <summary>
    /// Shows Start, Title and Menu and fades in each one's sprite and its first child's text over
    /// about one second, while the picked group moves into place and the others fade; input
    /// restarts only after the fade ends.
    /// </summary>
    IEnumerator moveToGroupFaze()
    {
        StartGame.gameObject.SetActive(true);

        Title.SetActive(true);
        Menu.SetActive(true);
        List<SpriteRenderer> srsFadeIn = new List<SpriteRenderer>();
        List<TextMesh> tmsFadeIn = new List<TextMesh>();

        srsFadeIn.Add(StartGame.GetComponent<SpriteRenderer>());
        tmsFadeIn.Add(StartGame.GetChild(0).GetComponent<TextMesh>());

        srsFadeIn.Add(Title.GetComponent<SpriteRenderer>());
        tmsFadeIn.Add(Title.transform.GetChild(0).GetComponent<TextMesh>());

        srsFadeIn.Add(Menu.GetComponent<SpriteRenderer>());
        tmsFadeIn.Add(Menu.transform.GetChild(0).GetComponent<TextMesh>());

        foreach (var gr in WorldCupGroups)
        {
            if(gr == myGroup)
                StartCoroutine(gr.MoveToGroupFaze());
            else
                StartCoroutine(gr.FadeOut());
        }

        float step = 0;
        while (step < 1)
        {
            step += Time.deltaTime;
            foreach (var sr in srsFadeIn)
            {
                setSpriteRendererVisibility(sr, Mathf.Lerp(0, 1, step));
            }

            foreach (var tm in tmsFadeIn)
            {
                setTextMeshVisibility(tm, Mathf.Lerp(0, 1, step));
            }
            yield return null;
        }

        StartCoroutine("selectTeam");
    }

    /// <summary>
    /// Only alpha changes; the colour's other channels are kept.
    /// </summary>
    void setSpriteRendererVisibility(SpriteRenderer sr, float alpha)
    {
        Color tmp = sr.color;
        tmp.a = alpha;
        sr.color = tmp;
    }

    void setTextMeshVisibility(TextMesh tm, float alpha)
    {
        Color tmp = tm.color;
        tmp.a = alpha;
        tm.color = tmp;
    }

    /// <summary>
    /// Marks a world-cup match won at one goal and picks at random which player slot the human
    /// controls. The human's team name is written on the left when player 1 is human and on the
    /// right when player 2 is.
    /// </summary>
    void playGame()
    {
        gameController.IsWorldCupGame = true;
        if (groupRound < 3)
        {
            gameController.WiningGoals = 1;
            WiningGoals.gameObject.SetActive(true);
            WiningGoals.text = "GOALS 1";
        }
        else
        {
            print("go to final 16 faze");
            return;
        }

        if (Random.Range(0, 2) == 0)
        {
            gameController.isPlayer1AI = false;
            gameController.isPlayer2AI = true;
            writeTeamName(myGroup.MyTeam.Name, opponentTeams[groupRound].Name);
        }
        else
        {
            gameController.isPlayer1AI = true;
            gameController.isPlayer2AI = false;
            writeTeamName(opponentTeams[groupRound].Name, myGroup.MyTeam.Name);
        }
        
        // The team names and the goal label are hidden 10 seconds later.
        Invoke("disableTeamNames", 10);
        StartCoroutine(HideWorldCupScreen());
        // The coin flip receives its own random true or false.
        mainMenu.StartCoroutine(mainMenu.flipTheCoin(Random.Range(0, 2) == 0));

    }

    /// <summary>
    /// Only a win scores for my team; any other result, a draw included, gives the opponent 3
    /// points. For example, a 1-1 result adds 3 to the opponent.
    /// </summary>
    public void ReturnFromMatch(int myScore, int opponentScore)
    {

        isReturnFromMatch = true;
        if(myScore> opponentScore)
        {
            myGroup.MyTeam.Points += 3;
        }
        else
        {
            opponentTeams[groupRound].Points += 3;
        }

        // Collects the teams not in this match. The code indexes others[0] and others[1], so the
        // group needs at least two such teams, and any beyond two get no result.
        List<Team> others = new List<Team>();
        foreach (var t in myGroup.GroupTeams)
        {
            if (t == myGroup.MyTeam)
            {
                t.GoalsPlus += myScore;
                t.GoalsMinus += opponentScore;
            } 
            else if (t == opponentTeams[groupRound])
            {
                t.GoalsPlus += opponentScore;
                t.GoalsMinus += myScore;
            }
            else
                others.Add(t);
        }

        // Simulates the other pairing. The winner scores 2 and the loser scores loserGoals, which
        // is 0 or 1 (exclusive max), so the result is 2-0 or 2-1.
        int loserGoals = Random.Range(0, 2);
        if (Random.Range(0, 2) == 0)
        {
            others[0].Points += 3;
            others[0].GoalsPlus += 2;
            others[0].GoalsMinus += loserGoals;
            others[1].GoalsPlus += loserGoals;
            others[1].GoalsMinus += 2;
        }
        else
        {
            others[1].Points += 3;
            others[1].GoalsPlus += 2;
            others[1].GoalsMinus += loserGoals;
            others[0].GoalsPlus += loserGoals;
            others[0].GoalsMinus += 2;
        }
        // Advanced last, so opponentTeams[groupRound] above still referred to the opponent just
        // played.
        groupRound++;


    }

    void writeTeamName(string teamLeft, string teamRight)
    {
        TeamLeft.gameObject.SetActive(true);
        TeamLeft.text = teamLeft;

        TeamRight.gameObject.SetActive(true);
        TeamRight.text = teamRight;
    }

    void disableTeamNames()
    {
        TeamLeft.gameObject.SetActive(false);
        TeamRight.gameObject.SetActive(false);
        WiningGoals.gameObject.SetActive(false);
    }
}

/// <summary>
/// One row of a group table. Each count setter stores the value and rewrites its label, so the
/// three count TextMesh fields must be assigned before WorldCupGroup.Start sets them.
/// </summary>
[System.Serializable]
public class Team{
    /// <summary>
    /// Filled by WorldCupGroup.Start from the text of TextMeshName.
    /// </summary>
    public string Name { get; set; }
    public Transform Trans;
    public TextMesh TextMeshName;
    public TextMesh TextMeshPoints;
    public TextMesh TextMeshGoalsPlus;
    public TextMesh TextMeshGoalsMinus;

    int points;
    int goalsPlus;
    int goalsMinus;

    public int Points
    {
        get => points;
        set 
        { 
            points = value;
            TextMeshPoints.text = points.ToString();
        }
    }

    public int GoalsPlus
    {
        get => goalsPlus;
        set 
        { 
            goalsPlus = value;
            TextMeshGoalsPlus.text = goalsPlus.ToString();
        }
    }

    public int GoalsMinus
    {
        get => goalsMinus;
        set 
        { 
            goalsMinus = value;
            TextMeshGoalsMinus.text = goalsMinus.ToString();
        }
    }
}
