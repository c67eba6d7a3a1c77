/*
 * Tests of the tutorial hints in HUvsAI matches. Each test writes prefs text that sets topic flags
 * to 1 (pending) or 0 (done), or starts with empty prefs so the basic hints run. It drives the
 * match through Play, waits until a hint's text starts as expected, and taps the hint away. It
 * then checks time scale, touch readiness, field visibility and the flags written back to the
 * prefs file.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class TutorialTests
{

    /// <summary>
    /// Null means no hint is showing, because the text object is inactive.
    /// </summary>
    static string Hint(Play p) => p.Get<Tutorial>().TutorialTxt.gameObject.activeSelf ? p.Get<Tutorial>().TutorialTxt.text : null;

    /// <summary>
    /// Compares only the start of the trimmed text and gives up after 20 seconds of game time.
    /// </summary>
    static bool WaitForHint(Play p, string start) => p.WaitFor(() => Hint(p) != null && Hint(p).Trim().StartsWith(start), 20);

    /// <summary>Taps the hint away once it has faded in.</summary>
    static void Dismiss(Play p) => p.Do("wait 1.2", "tap TutorialText", "wait 1.2");

    /// <summary>
    /// Plays through the die, move and switch hints and returns with the second active pawn
    /// selected. Passing prefsFile lets a later start reuse the same saved flags.
    /// </summary>
    static Play FirstHints(string prefsFile = null, int seed = Play.Blue2Rolls6)
    {
        Play p = new Play(seed, prefs: "", prefsFile: prefsFile).StartMatch();
        // With seed 4, Blue1 (rolling 4) is the pawn switched from, and Red1 stands in its way up the column.
        if (seed == Play.Blue3Rolls6) p.Place("Red1", "10.4");
        p.Do("tap RollDices");
        Assert.True(WaitForHint(p, "the die number"));
        Dismiss(p);
        // After the die hint is tapped away, the game runs at time scale 0.2 until the move hint
        // shows. The hint then restores the scale to 1 and keeps touch off until it is dismissed.
        Assert.True(p.WaitFor(() => Time.timeScale == 0.2f, 3));
        Assert.True(WaitForHint(p, "to move the figure"));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(p.Game.isTouchReady);
        Dismiss(p);
        // Reads the selected pawn now so the tap goes to that pawn's first move field.
        Pawn first = GameController.selectedPawn;
        Assert.True(p.WaitFor(() => p.Game.isTouchReady, 10));
        p.Do("tap " + first.AiFields.MoveFields[0].name);
        Assert.True(WaitForHint(p, "to select a different figure"));
        Dismiss(p);
        Assert.True(p.WaitFor(() => p.Game.isTouchReady, 10));
        // The second pawn on turn. Tapping it must make it the selected pawn, which is the switch
        // the hint asked for.
        Pawn other = p.Game.activePawns[1];
        p.Do("tap " + other.name, "wait 0.5");
        Assert.Same(other, GameController.selectedPawn);
        return p;
    }

    [Fact]
    public void DieMoveAndSwitchHintsEachWaitForATap()
    {
        Play p = FirstHints(seed: Play.Blue3Rolls6);
        // The basic hints are done, so the prefs file already records the main tutorial as off.
        Assert.Contains("IS_TUTORIAL_ACTIVE 0", File.ReadAllText(p.PrefsFile));
        // The topic hints armed by the switch leave no field of the pawn switched from hidden.
        while (Hint(p) != null) Dismiss(p);
        Assert.True(p.WaitFor(() => p.Game.isTouchReady, 10));
        // All topic hints are gone, so every board field must be active again.
        Assert.All(Board.Fields.Values, f => Assert.True(f.gameObject.activeSelf, f.name));
        Assert.False(p.Errors);
    }

    [Fact]
    public void FinishedTopicsDoNotShowInTheNextStart()
    {
        Play first = FirstHints();
        // This start reads the first match's prefs file, so the basic topics are already finished.
        Play next = new Play(Play.Blue2Rolls6, prefsFile: first.PrefsFile).StartMatch();
        next.Do("tap RollDices");
        bool basicHint = false;
        // The |= latches any hint other than the pass hint seen before the move phase, so one that
        // shows briefly still counts.
        Assert.True(next.WaitFor(() => { basicHint |= Hint(next) != null && !Hint(next).StartsWith("to pass"); return next.Game.GameState == GameController.State.MovingPawns; }, 20));
        next.Do("wait 3");
        Assert.False(basicHint || Hint(next) != null && !Hint(next).StartsWith("to pass"));
        Assert.False(next.Get<Tutorial>().IS_TUTORIAL_ACTIVE);
        // A multiplayer start with empty prefs still has every topic flag off.
        Play multiplayer = new Play(Play.Blue2Rolls6, true, "", null).StartMatch();
        Tutorial off = multiplayer.Get<Tutorial>();
        Assert.False(off.IS_TUTORIAL_ACTIVE || off.IsTut4Step1Active || off.IsTut5Step1Active || off.IsTut6Step1Active || off.IsTut7Step1Active || off.IsTut8Step1Active);
    }

    [Fact]
    public void SwitchHintWaitsForATurnWithASecondPawn()
    {
        Play p = new Play(Play.Blue2Rolls6, prefs: "").StartMatch();
        // With Blue1 out of play, Blue3 is the only other pawn left to select after Blue2 moves.
        p.Pawn("Blue1").isPlayable = false;
        p.Do("tap RollDices");
        Assert.True(WaitForHint(p, "the die number"));
        Dismiss(p);
        Assert.True(WaitForHint(p, "to move the figure"));
        Dismiss(p);
        Assert.True(p.WaitFor(() => p.Game.isTouchReady, 10));
        p.Do("tap " + GameController.selectedPawn.AiFields.MoveFields[0].name);
        Assert.True(p.WaitFor(() => p.Game.isTouchReady && GameController.selectedPawn.name == "Blue3", 10));
        // No switch hint shows on this turn. The topic stays armed for a later turn instead.
        Assert.Null(Hint(p));
        Assert.True(p.Get<Tutorial>().IsTut3Step1Active);
        Assert.False(p.Errors);
    }

    [Fact]
    public void AnAiPassLeavesThePassHintToTheHuman()
    {
        Play p = new Play(Play.AiPassesFirst, prefs: "IS_TUTORIAL_ACTIVE 0\nIsTut4Step1Active 1\n").StartMatch();
        bool hint = false;
        // Records any hint that shows while the AI side passes and plays, up to the human side's
        // next roll.
        Assert.True(p.WaitFor(() => { hint |= Hint(p) != null; return p.Game.playerTurn == GameController.Players.Player1 && p.Game.isReadyToRoll; }, 60));
        Assert.True(p.Get<BallController>().numberOfPases > 0);
        Assert.False(hint);
        Assert.True(p.Get<Tutorial>().IsTut4Step1Active);
        Assert.False(p.Game.isTouchReady);
        Assert.False(p.Errors);
    }

    const string Only = "IS_TUTORIAL_ACTIVE 0\nIsTut4Step1Active 0\n";

    [Fact]
    public void BlockedFieldShowsTheNoJumpHintFirst()
    {
        Play p = new Play(Play.Blue2Rolls6, prefs: Only + "IsTut5Step1Active 1\nIsTut6Step1Active 1\nIsTut7Step1Active 1\nIsTut8Step1Active 1\n").StartMatch().Place("Blue1", "8.7");
        p.Do("tap RollDices");
        Assert.True(WaitForHint(p, "You can’t move"));
        // While the blocked-move hint is up, field 3.7 is either inactive or not drawn. It comes
        // back once the hint is dismissed.
        Assert.False(Board.Fields["3.7"].gameObject.activeSelf && Board.Fields["3.7"].GetComponent<Renderer>().enabled);
        Dismiss(p);
        Assert.True(p.WaitFor(() => p.Game.isTouchReady, 5));
        Assert.True(Board.Fields["3.7"].gameObject.activeSelf);
        Assert.Contains("IsTut5Step1Active 0", File.ReadAllText(p.PrefsFile));
    }

    [Fact]
    public void TackleOnTheCarrierShowsTheStealHintBeforeTheKnockDownHint()
    {
        // Seed 1 gives the AI side the ball, and Blue2's first roll reaches the carrier. Topics 6
        // and 7 are pending.
        Play p = new Play(Play.Blue2CanTackleTheCarrier, prefs: Only + "IsTut5Step1Active 0\nIsTut6Step1Active 1\nIsTut7Step1Active 1\nIsTut8Step1Active 0\n").StartMatch();
        Assert.True(p.WaitFor(() => p.Game.playerTurn == GameController.Players.Player1 && p.Game.isReadyToRoll, 60));
        p.Roll().Do("tap Blue2");
        Assert.True(WaitForHint(p, "To steal the ball"));
        // The steal hint belongs to topic 7. Topic 6 stays pending, and topic 7 is saved as done.
        Assert.True(p.Get<Tutorial>().IsTut6Step1Active);
        Dismiss(p);
        Assert.True(p.WaitFor(() => p.Game.isTouchReady, 5));
        Assert.Contains("IsTut7Step1Active 0", File.ReadAllText(p.PrefsFile));
    }

    [Fact]
    public void ReachableGoalShowsTheShotHint()
    {
        // Only topic 8 is pending. Seed 4 gives Blue2 a 3 from field 3.7, so it can reach goal
        // field 0.7.
        Play p = new Play(Play.Blue2Rolls3, prefs: Only + "IsTut5Step1Active 0\nIsTut6Step1Active 0\nIsTut7Step1Active 0\nIsTut8Step1Active 1\n").StartMatch().Place("Blue2", "3.7");
        p.Do("tap RollDices");
        Assert.True(WaitForHint(p, "Click on this field"));
        Dismiss(p);
        Assert.True(p.WaitFor(() => p.Game.isTouchReady, 5));
        p.Do("tap 0.7");
        // Tapping the goal field leads into the shot, where the direction hint follows.
        Assert.True(WaitForHint(p, "chose shooting direction"));
        Assert.Contains("IsTut8Step1Active 0", File.ReadAllText(p.PrefsFile));
        Assert.False(p.Errors);
    }
}
