/*
 * Tests of the World Cup panel, opened from the main menu with seed 5. PickBrazil opens the panel
 * and picks Brazil. The tests then check the panel layout, closing it with Menu, the points and
 * table order after a round, and that Start is gone after three rounds. A round is played with
 * HumanStep until IsWin, and CallMenu then returns to the panel.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldCupTests
{
    static Play PickBrazil()
    {
        Play p = new Play(5).Do("wait 1.5", "tap WorldCup", "wait 1.5");
        Assert.True(p.Find("WorldCup").gameObject.activeSelf);
        // The main menu gives up touch while the panel is open.
        Assert.False(p.Get<MainMenu>().isTouchReady);
        p.Do("tap Brazil", "wait 1.5");
        return p;
    }

    [Fact]
    public void WorldCupButtonOpensThePanelAndATeamPickMovesItsGroup()
    {
        Play p = PickBrazil();
        WorldCup worldCup = p.Find("WorldCup").GetComponent<WorldCup>();
        Assert.Same(worldCup.MyTeamSprite, p.Find("Brazil").GetComponent<SpriteRenderer>().sprite);
        // Picking Brazil moves GroupA to this local position, checked within a tolerance of 0.001.
        Assert.True(Vector3.Distance(new Vector3(-0.156f, 0.25f, -1), p.Find("GroupA").localPosition) < 0.001f);
        Assert.False(p.Find("Spain").gameObject.activeSelf);
        Assert.True(worldCup.Title.activeSelf && worldCup.StartGame.gameObject.activeSelf && worldCup.Menu.activeSelf);
        Assert.False(p.Errors);
    }

    [Fact]
    public void MenuClosesThePanelAndGivesTouchBack()
    {
        Play p = PickBrazil().Do("tap Menu", "wait 1.5");
        Assert.False(p.Find("WorldCup").gameObject.activeSelf);
        Assert.True(p.Get<MainMenu>().isTouchReady);
        Assert.False(p.Game.IsWorldCupGame);
    }

    [Fact]
    public void RoundResultIsRecordedAndSorted()
    {
        Play p = PickBrazil().Do("tap StartGame", "wait 1");
        Assert.Equal("GOALS 1", p.Find("WiningGoals").GetComponent<TextMesh>().text);
        Assert.True(p.Find("TeamLeft").gameObject.activeSelf);
        Assert.True(p.WaitFor(() => p.Game.IsGameInProgress && !p.Game.IsGameInAnimation, 20));
        Assert.Equal(1, p.Game.WiningGoals);
        // Plays until someone wins. The 20000-step cap stops a stalled match from looping forever.
        for (int i = 0; i < 20000 && !p.Game.IsWin; i++) p.HumanStep();
        // Reads the score of whichever side is not the AI.
        bool humanWon = (p.Game.isPlayer1AI ? p.Game.Pl2Score : p.Game.Pl1Score).text == "1";
        // Notes how much output exists now, so the later count only looks at text printed after
        // CallMenu.
        int shown = p.Output.ToString().Length;
        p.Do("tap CallMenu", "wait 6");
        Assert.True(p.Find("WorldCup").gameObject.activeSelf);
        // Once the rows have moved, one input loop listens.
        Assert.Equal(1, p.Output.ToString().Substring(shown).Split("start st").Length - 1);
        Team[] teams = p.Find("GroupA").GetComponent<WorldCupGroup>().GroupTeams.ToArray();
        Team brazil = teams.First(t => t.Name == "Brazil"), mexico = teams.First(t => t.Name == "Mexico");
        // A win gives Brazil 3 points and Mexico 0, and a loss gives the reverse.
        Assert.Equal(humanWon ? 3 : 0, brazil.Points);
        Assert.Equal(humanWon ? 0 : 3, mexico.Points);
        Assert.Equal(humanWon ? "1" : "0", brazil.TextMeshGoalsPlus.text);
        // The group totals 6 points, so another 3 come from the group's other match.
        Assert.Equal(6, teams.Sum(t => t.Points));
        // Sorted by points, then goals scored, then fewest conceded, top row first.
        Assert.Equal(teams.OrderByDescending(t => t.Points).ThenByDescending(t => t.GoalsPlus).ThenBy(t => t.GoalsMinus).Select(t => t.Name),
            teams.OrderByDescending(t => t.Trans.localPosition.y).Select(t => t.Name));
        Assert.False(p.Errors);
    }

    [Fact]
    public void AfterThreeRoundsThePanelOffersMenuButNoStart()
    {
        Play p = PickBrazil();
        WorldCup worldCup = p.Find("WorldCup").GetComponent<WorldCup>();
        for (int round = 0; round < 3; round++)
        {
            // Start must be offered before each of the three rounds.
            Assert.True(worldCup.StartGame.gameObject.activeInHierarchy);
            p.Do("tap StartGame");
            Assert.True(p.WaitFor(() => p.Game.IsGameInProgress && !p.Game.IsGameInAnimation, 20));
            for (int i = 0; i < 20000 && !p.Game.IsWin; i++) p.HumanStep();
            p.Do("tap CallMenu", "wait 6");
        }
        // After the third round Start is no longer shown.
        Assert.False(worldCup.StartGame.gameObject.activeInHierarchy);
        p.Do("tap Menu", "wait 1.5");
        Assert.False(worldCup.gameObject.activeSelf);
        // Menu closes the panel, gives touch back to the main menu and shows NewGame.
        Assert.True(p.Get<MainMenu>().isTouchReady && p.Find("NewGame").gameObject.activeSelf);
        Assert.False(p.Errors);
    }
}
