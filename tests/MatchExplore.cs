using System;
using System.Linq;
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
        Play p = new Play(4).StartMatch("HUvsHU").Place("Blue2", "3.7").Roll();
        p.Do("tap 0.7", "wait 2", "tap TutorialText", "wait 3", "tap DefendUpLeft", "wait 2", "tap TutorialText", "wait 3", "tap DefendDownRight", "wait 5");
        for (int i = 0; i < 40; i++) {
        var g = p.Game; log.WriteLine($"{Time.time:F1} {g.GameState} turn={g.playerTurn} touch={g.isTouchReady} roll={g.isReadyToRoll} anim={g.IsGameInAnimation} done={g.Done} {g.Pl1Score.text}:{g.Pl2Score.text} " + string.Join(" ", g.Player1.Concat(g.Player2).Select(t => t.name + "@" + t.parent.name)));
        p.Do("wait 1"); }
        log.WriteLine(p.Output.ToString());
    }
}
