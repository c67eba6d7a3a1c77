using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class MatchExplore
{
    readonly ITestOutputHelper log;
    public MatchExplore(ITestOutputHelper log) { this.log = log; }

    [Fact]
    public void Explore()
    {
        for (int seed = 1; seed <= 8; seed++)
        {
            Play p = new Play(seed).StartMatch("HUvsAI", 1);
            string s = seed + " p1ball=" + p.Game.isPlayer1Ball;
            if (p.Game.isPlayer1Ball)
            {
                p.Do("tap RollDices");
                p.WaitFor(() => p.Game.GameState == GameController.State.MovingPawns && p.Game.isTouchReady, 20);
                foreach (var t in p.Game.Player1) s += " " + t.name + "=" + t.GetComponent<Pawn>().diceNumber + "/" + t.GetComponent<Pawn>().AiFields.MoveFields.Count + "k" + t.GetComponent<Pawn>().AiFields.KickFields.Count;
                s += " sel=" + GameController.selectedPawn.name;
            }
            log.WriteLine(s);
        }
    }
}
