using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>A started program driven through the example's commands, with a look at its objects.</summary>
public sealed class Play
{
    public readonly StringWriter Output = new StringWriter();
    public readonly Host Host;
    public readonly string PrefsFile;

    // Seeds for HUvsAI. With 2 and 4 the coin gives Player1, the human side, the ball: with seed 2 Blue1,
    // Blue2 and Blue3 roll 1, 6 and 3; with seed 4 they roll 4, 3 and 6. With seed 1 the AI side has the ball
    // and Blue2's first roll reaches its carrier; with seed 3 the AI side has the ball and passes it. With seed 42
    // Blue1 and Blue3 roll 1 when Blue2 does not roll.
    public const int Blue2Rolls6 = 2, Blue3Rolls6 = 4, Blue2Rolls3 = 4, Blue2CanTackleTheCarrier = 1, AiPassesFirst = 3, Blue1AndBlue3Roll1 = 42;

    public const string TutorialDone = "IS_TUTORIAL_ACTIVE 0\nIsTut4Step1Active 0\nIsTut5Step1Active 0\nIsTut6Step1Active 0\nIsTut7Step1Active 0\nIsTut8Step1Active 0\n";

    /// <summary>Starts the program with the given saved preferences, or with an existing preferences file.</summary>
    public Play(int seed = 1, bool multiplayer = false, string prefs = TutorialDone, string prefsFile = null)
    {
        PrefsFile = prefsFile ?? Path.GetTempFileName();
        if (prefsFile == null) File.WriteAllText(PrefsFile, prefs);
        PlayerPrefs.FilePath = PrefsFile;
        Host = new Host(Output, seed, multiplayer);
    }

    public GameObject Scripts => Host.Scene.Scripts;
    public GameController Game => Scripts.GetComponent<GameController>();
    public T Get<T>() where T : class => Scripts.GetComponent<T>();
    public Transform Find(string name) => Engine.Objects.First(o => o.name == name).transform;
    public Transform Ball => Get<BallController>().Ball;
    public Pawn Pawn(string name) => Find(name).GetComponent<Pawn>();

    public Play Do(params string[] commands)
    {
        foreach (string c in commands) Host.Execute(c);
        return this;
    }

    /// <summary>Waits in steps of a tenth of a second until the condition holds; false when time runs out.</summary>
    public bool WaitFor(Func<bool> condition, float seconds = 30)
    {
        for (float t = 0; t < seconds; t += 0.1f)
        {
            if (condition()) return true;
            Host.Execute("wait 0.1");
        }
        return condition();
    }

    /// <summary>From the main menu to the start of a match: a mode, then the goals to win.</summary>
    public Play StartMatch(string mode = "HUvsAI", int goals = 1)
    {
        Do("wait 1.5", "tap NewGame", "wait 1.5", "tap " + mode, "wait 1.5", "tap Goals" + goals);
        if (!WaitFor(() => Game.IsGameInProgress && !Game.IsGameInAnimation, 20)) throw new Exception("the match did not start\n" + Output);
        return this;
    }

    readonly System.Random pick = new System.Random(0);

    public bool HumanTurn => Game.playerTurn == GameController.Players.Player1 ? !Game.isPlayer1AI : !Game.isPlayer2AI;

    /// <summary>Plays the human side for one step: rolls, moves to the first lit field, shoots, or picks a direction.</summary>
    public void HumanStep()
    {
        GameController game = Game;
        if (Get<Tutorial>().TutorialTxt.gameObject.activeInHierarchy) Do("tap TutorialText", "wait 0.1");
        else if (game.GameState == GameController.State.ShootOnGoal && game.isTouchReady)
        {
            GoalController goals = Get<GoalController>();
            GameObject set = goals.Pl1ShootDirections.activeSelf ? goals.Pl1ShootDirections : goals.Pl2ShootDirections;
            Do(set.activeSelf ? "tap " + set.transform.GetChild(pick.Next(4)).name : "wait 0.1");
        }
        else if (!HumanTurn) Do("wait 0.1");
        else if (game.isReadyToRoll && game.BtnRollDices.activeSelf) Do("tap RollDices");
        else if (game.isTouchReady && GameController.selectedPawn != null && game.GameState == GameController.State.MovingPawns)
        {
            Pawn.playableFields f = GameController.selectedPawn.AiFields;
            Transform target = f.GoalField ?? f.MoveFields.FirstOrDefault() ?? f.KickFields.FirstOrDefault();
            Do(target != null ? "tap " + target.name : "wait 0.1");
        }
        else Do("wait 0.1");
    }

    public bool Errors => Output.ToString().Contains("Exception");
}

public static class PlayExtensions
{
    /// <summary>Puts a pawn on a field, as a board position to play from.</summary>
    public static Play Place(this Play p, string pawn, string field)
    {
        Transform t = p.Find(pawn);
        t.parent = Board.Fields[field];
        t.localPosition = Vector3.zero;
        return p;
    }

    /// <summary>Rolls for the side on turn and waits for its move phase.</summary>
    public static Play Roll(this Play p)
    {
        p.Do("tap RollDices");
        if (!p.WaitFor(() => p.Game.GameState == GameController.State.MovingPawns && p.Game.isTouchReady, 20)) throw new System.Exception("no move phase\n" + p.Output);
        return p;
    }

    public static string Material(this Play p, string field) => Board.Fields[field].GetComponent<Renderer>().enabled ? Board.Fields[field].GetComponent<Renderer>().material.name : "hidden";
}
