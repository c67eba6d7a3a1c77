using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests
{
    // Seeds whose coin gives Player1, the human side in HUvsAI, the ball: with seed 2 Blue1, Blue2 and
    // Blue3 roll 1, 6 and 3; with seed 4 they roll 4, 3 and 6.
    const int Blue2Rolls6 = 2, Blue3Rolls6 = 4;

    static Transform Ball(Play p) => p.Get<BallController>().Ball;

    [Fact]
    public void NewMatchStartsFromTheCoinToss()
    {
        Play p = new Play(Blue2Rolls6).StartMatch("HUvsAI", 3);
        Assert.Equal(3, p.Game.WiningGoals);
        Assert.True(p.Game.isPlayer2AI && !p.Game.isPlayer1AI);
        Assert.Equal(new[] { "0", "0" }, new[] { p.Game.Pl1Score.text, p.Game.Pl2Score.text });
        Assert.Equal(new[] { "11.4", "9.7", "11.10", "5.4", "6.7", "5.10" }, p.Game.Player1.Concat(p.Game.Player2).Select(t => t.parent.name));
        Assert.Same(p.Game.isPlayer1Ball ? p.Game.Player1[1] : p.Game.Player2[1], Ball(p).parent);
        Assert.Same(p.Find("GamePosition"), p.Find("BallMenu").parent);
        p.Do("wait 1.5");
        Assert.True(p.Find("CallMenu").GetComponent<Collider>().enabled);
        Assert.True(Quaternion.Angle(Quaternion.identity, p.Find("GamePause").rotation) < 0.1f);
        Assert.False(p.Errors);
    }

    [Fact]
    public void DiceGiveEachPawnARollAndLightTheFields()
    {
        Play p = new Play(Blue2Rolls6).StartMatch();
        Assert.True(p.Game.isReadyToRoll);
        p.Roll();
        Dice dice = p.Get<Dice>();
        foreach (Transform t in p.Game.Player1)
        {
            Pawn pawn = t.GetComponent<Pawn>();
            Assert.InRange(pawn.diceNumber, 1, 6);
            Assert.True(Quaternion.Angle(pawn.DiceModel.localRotation, Quaternion.Euler(dice.numberRot[pawn.diceNumber - 1])) < 0.5f);
            Assert.Equal(pawn.diceNumber, pawn.SelectedFields.Count);
        }
        Assert.Equal(new[] { 1, 6, 3 }, p.Game.Player1.Select(t => t.GetComponent<Pawn>().diceNumber));
        Pawn selected = GameController.selectedPawn;
        Assert.Equal("Blue2", selected.name);
        Assert.All(selected.AiFields.MoveFields, f => Assert.Equal("Playable", p.Material(f.name)));
        Assert.Equal(selected.SelectedFields[5].Count(f => !selected.isBlocked(f, 0) && !p.Get<Board>().Player1Goal.Contains(f) && !p.Get<Board>().Player2Goal.Contains(f)), selected.AiFields.MoveFields.Count);
    }

    [Fact]
    public void MovesPassTheTurnAndIgnoreUnlitFieldsAndTheOtherSide()
    {
        Play p = new Play(Blue2Rolls6).StartMatch().Roll();
        Pawn blue2 = p.Pawn("Blue2");
        p.Do("tap 8.7", "tap Red2", "wait 1");
        Assert.Equal("9.7", blue2.transform.parent.name);
        Assert.Same(blue2, GameController.selectedPawn);
        string target = blue2.AiFields.MoveFields[0].name;
        p.Do("tap " + target);
        Assert.True(p.WaitFor(() => GameController.selectedPawn != blue2, 5));
        Assert.Equal(target, blue2.transform.parent.name);
        Assert.Equal("hidden", p.Material(target));
        while (p.Game.playerTurn == GameController.Players.Player1 && p.Game.GameState == GameController.State.MovingPawns)
        {
            Pawn next = GameController.selectedPawn;
            Assert.True(p.WaitFor(() => p.Game.isTouchReady, 5));
            p.Do("tap " + next.AiFields.MoveFields.Last().name);
            p.WaitFor(() => GameController.selectedPawn != next, 5);
        }
        Assert.Equal(GameController.Players.Player2, p.Game.playerTurn);
        Assert.False(p.Errors);
    }

    [Fact]
    public void SwitchSelectsAnotherPawnWithMovesOnly()
    {
        Play p = new Play(Blue2Rolls6).StartMatch().Roll();
        p.Do("tap Blue3", "wait 0.5");
        Assert.Equal("Blue3", GameController.selectedPawn.name);
        Assert.Equal("Range", p.Material(p.Pawn("Blue2").AiFields.MoveFields[0].name));
        p.Do("tap " + p.Pawn("Blue3").AiFields.MoveFields[0].name);
        Assert.True(p.WaitFor(() => p.Game.isTouchReady, 5));
        Pawn after = GameController.selectedPawn;
        Assert.NotEqual("Blue3", after.name);
        p.Do("tap Blue3", "wait 0.5");
        Assert.Same(after, GameController.selectedPawn);
    }

    [Fact]
    public void TackleKnocksThePawnThreeRingsAwayAndItSkipsARoll()
    {
        Play p = new Play(Blue3Rolls6).StartMatch().Roll();
        p.Do("tap Blue3", "wait 0.5");
        Transform kick = p.Pawn("Blue3").AiFields.KickFields.First();
        Pawn victim = kick.GetChild(0).GetComponent<Pawn>();
        Assert.Equal("Kick", p.Material(kick.name));
        p.Do("tap " + kick.name, "wait 3");
        Assert.Equal(kick.name, p.Find("Blue3").parent.name);
        Assert.False(victim.isPlayable);
        Assert.True(victim.IsRolling);
        Assert.Equal(0, victim.transform.parent.childCount - 1);
        Assert.Contains(victim.transform.parent, p.Get<Board>().dice3(int.Parse(kick.name.Split('.')[0]), int.Parse(kick.name.Split('.')[1])));
        Assert.False(p.Errors);
    }
}
