/*
 * Tests of HUvsAI matches started with multiplayer on. The human side is played through Play,
 * either by HumanStep or by single taps. Each test waits with WaitFor until the AI side or the
 * timer has acted, then checks pawn positions, the score or who holds the ball, and that no
 * exception text reached the output.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MultiplayerTests
{

    [Fact]
    public void AiSideRollsAndMovesAfterTheLocalPlayer()
    {
        Play p = new Play(Play.Blue2Rolls6, multiplayer: true).StartMatch().Roll();
        // Records the field each Player2 pawn stands on, so the later check can show that the AI
        // side moved at least one of them.
        string[] before = p.Game.Player2.Select(t => t.parent.name).ToArray();
        // Plays the human side until the turn leaves Player1. The cap of 600 steps stops a stalled
        // turn from looping forever.
        for (int i = 0; i < 600 && p.Game.playerTurn == GameController.Players.Player1; i++) p.HumanStep();
        Assert.True(p.WaitFor(() => p.Game.playerTurn == GameController.Players.Player1 && p.Game.isReadyToRoll, 40));
        Assert.NotEqual(before, p.Game.Player2.Select(t => t.parent.name));
        Assert.DoesNotContain("couldn't be called", p.Output.ToString());
        Assert.False(p.Errors);
    }

    static Play Shot(bool tapDirection)
    {
        // Seed 4 gives Blue2 a roll of 3 and this puts it on field 3.7. Tapping 0.7 then starts
        // the shot. The wait ends on a Player1 goal or on Red1 holding the ball.
        Play p = new Play(Play.Blue2Rolls3, multiplayer: true).StartMatch("HUvsAI", 2).Place("Blue2", "3.7").Roll();
        p.Do("tap 0.7", "wait 1");
        if (tapDirection) p.Do("tap DefendDownLeft");
        Assert.True(p.WaitFor(() => p.Game.Pl1Score.text == "1" || p.Pawn("Red1").ballIsMine, 15));
        return p;
    }

    [Fact]
    public void ShotAgainstTheAiKeeperEndsInASaveOrAGoal()
    {
        Assert.False(Shot(true).Errors);
    }

    [Fact]
    public void IdleShooterGetsADirectionFromTheTimer()
    {
        Play p = Shot(false);
        // No direction was tapped, so the shot only ends through the timer, and more than 10
        // seconds of game time must have passed.
        Assert.True(Time.time > 10);
        Assert.False(p.Errors);
    }

    [Fact]
    public void IdleKeeperGetsADiveFromTheTimer()
    {
        Play p = new Play(Play.AiPassesFirst, multiplayer: true).StartMatch();
        // The local player only rolls; the timer plays its pawns until the AI side shoots.
        Assert.True(p.WaitFor(() =>
        {
            if (p.HumanTurn && p.Game.isReadyToRoll && p.Game.BtnRollDices.activeSelf) p.Do("tap RollDices");
            return p.Game.GameState == GameController.State.ShootOnGoal && !p.HumanTurn;
        }, 120));
        // Once the AI side shoots, either Player2 scores or a Player1 pawn ends up holding the
        // ball.
        Assert.True(p.WaitFor(() => p.Game.Pl2Score.text == "1" || p.Game.Player1.Any(t => t.GetComponent<Pawn>().ballIsMine), 10));
        Assert.False(p.Errors);
    }
}
