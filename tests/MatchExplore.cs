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
        Play p = new Play(seed: 3).StartMatch("HUvsAI", 2);
        for (int i = 0; i < 6000 && !p.Game.IsWin; i++) { p.HumanStep(); var g = p.Game; if (i % 500 == 0) log.WriteLine($"{Time.time:F1} {g.GameState} turn={g.playerTurn} touch={g.isTouchReady} roll={g.isReadyToRoll} anim={g.IsGameInAnimation} sel={GameController.selectedPawn?.name} act={g.activePawns?.Count}"); }
        foreach (var go in Engine.Objects) if (go.name == "DefendUpLeft") log.WriteLine(go.transform.parent.name + " " + go.activeInHierarchy + " " + go.layer + " " + go.transform.parent.parent?.name + " " + go.transform.parent.gameObject.activeSelf+ " " + go.transform.parent.parent?.gameObject.activeSelf);
        log.WriteLine("win " + p.Game.IsWin + " " + p.Game.Pl1Score.text + ":" + p.Game.Pl2Score.text + " t=" + Time.time);
        log.WriteLine(p.Output.ToString().Substring(Math.Max(0, p.Output.ToString().Length - 3000)));
    }
}
