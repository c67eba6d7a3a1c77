/*
 * Drives whole matches through the Play harness. Most tests build a Play from a fixed dice
 * scenario, start a match, place pawns on fields named "row.col", roll, and feed scripted taps and
 * waits through Do, polling with WaitFor where timing varies. Results are read from the scene: a
 * pawn's field is its parent's name, a lit field shows in its material name, and the selected pawn
 * is the static GameController.selectedPawn. Most tests end by asserting that Play.Errors is
 * false.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests
{

    [Fact]
    public void NewMatchStartsFromTheCoinToss()
    {
        // Human against AI, to three goals; the Blue2Rolls6 scenario gives the same blue dice here
        // and in the pause test.
        Play p = new Play(Play.Blue2Rolls6).StartMatch("HUvsAI", 3);
        Assert.Equal(3, p.Game.WiningGoals);
        Assert.True(p.Game.isPlayer2AI && !p.Game.isPlayer1AI);
        Assert.Equal(new[] { "0", "0" }, new[] { p.Game.Pl1Score.text, p.Game.Pl2Score.text });
        // Start fields in Player1-then-Player2 order: blue on rows 11, 9, 11 and red on rows 5, 6,
        // 5, in columns 4, 7 and 10 each.
        Assert.Equal(new[] { "11.4", "9.7", "11.10", "5.4", "6.7", "5.10" }, p.Game.Player1.Concat(p.Game.Player2).Select(t => t.parent.name));
        // Whichever side isPlayer1Ball names, its second pawn carries the ball.
        Assert.Same(p.Game.isPlayer1Ball ? p.Game.Player1[1] : p.Game.Player2[1], p.Ball.parent);
        // During a match the menu ball hangs under GamePosition; a pause moves it under Rotor
        // instead.
        Assert.Same(p.Find("GamePosition"), p.Find("BallMenu").parent);
        // After 1.5 seconds CallMenu takes taps and GamePause is back at identity, while a pause
        // turns it 180 degrees about x.
        p.Do("wait 1.5");
        Assert.True(p.Find("CallMenu").GetComponent<Collider>().enabled);
        Assert.True(Quaternion.Angle(Quaternion.identity, p.Find("GamePause").rotation) < 0.1f);
        Assert.False(p.Errors);
    }

    [Fact]
    public void DiceGiveEachPawnARollAndLightTheFields()
    {
        Play p = new Play(Play.Blue2Rolls6).StartMatch();
        Assert.True(p.Game.isReadyToRoll);
        // With this scenario the blue pawns roll 1, 6 and 3. Each dice model must show its face
        // through Dice.numberRot, and SelectedFields holds one list per step of the roll, so a 6
        // gives six rings.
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
        // The number of move fields equals the number of sixth-ring fields that isBlocked(f, 0)
        // does not reject and that are in neither goal.
        Assert.Equal(selected.SelectedFields[5].Count(f => !selected.isBlocked(f, 0) && !p.Get<Board>().Player1Goal.Contains(f) && !p.Get<Board>().Player2Goal.Contains(f)), selected.AiFields.MoveFields.Count);
    }

    [Fact]
    public void MovesPassTheTurnAndIgnoreUnlitFieldsAndTheOtherSide()
    {
        Play p = new Play(Play.Blue2Rolls6).StartMatch().Roll();
        Pawn blue2 = p.Pawn("Blue2");
        // 8.7 is not lit and Red2 belongs to the other side, so neither tap may move Blue2 off 9.7
        // or change the selection.
        p.Do("tap 8.7", "tap Red2", "wait 1");
        Assert.Equal("9.7", blue2.transform.parent.name);
        Assert.Same(blue2, GameController.selectedPawn);
        string target = blue2.AiFields.MoveFields[0].name;
        // Once it lands, the target field loses its light and another pawn is selected.
        p.Do("tap " + target);
        Assert.True(p.WaitFor(() => GameController.selectedPawn != blue2, 5));
        Assert.Equal(target, blue2.transform.parent.name);
        Assert.Equal("hidden", p.Material(target));
        // The rest of the blue turn sends each newly selected pawn to its last move field until
        // the turn or the state changes.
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
        Play p = new Play(Play.Blue2Rolls6).StartMatch().Roll();
        // Tapping another blue pawn that still has its roll switches the selection, and Blue2's
        // move fields drop from Playable to Range.
        p.Do("tap Blue3", "wait 0.5");
        Assert.Equal("Blue3", GameController.selectedPawn.name);
        Assert.Equal("Range", p.Material(p.Pawn("Blue2").AiFields.MoveFields[0].name));
        p.Do("tap " + p.Pawn("Blue3").AiFields.MoveFields[0].name);
        Assert.True(p.WaitFor(() => p.Game.isTouchReady, 5));
        Pawn after = GameController.selectedPawn;
        Assert.NotEqual("Blue3", after.name);
        // Blue3 has now moved, so tapping it again leaves the new selection in place.
        p.Do("tap Blue3", "wait 0.5");
        Assert.Same(after, GameController.selectedPawn);
    }

    [Fact]
    public void TackleKnocksThePawnThreeRingsAwayAndItSkipsARoll()
    {
        // With Blue3Rolls6 Blue3 has a kick field in reach, and that field's first child is the
        // opposing pawn.
        Play p = new Play(Play.Blue3Rolls6).StartMatch().Roll();
        p.Do("tap Blue3", "wait 0.5");
        Transform kick = p.Pawn("Blue3").AiFields.KickFields.First();
        Pawn victim = kick.GetChild(0).GetComponent<Pawn>();
        Assert.Equal("Kick", p.Material(kick.name));
        p.Do("tap " + kick.name, "wait 3");
        Assert.Equal(kick.name, p.Find("Blue3").parent.name);
        Assert.False(victim.isPlayable);
        Assert.True(victim.IsRolling);
        // A count of zero means the victim is the only child of its new field.
        Assert.Equal(0, victim.transform.parent.childCount - 1);
        // dice3 takes the tackle field's row and column parsed from its "row.col" name, and the
        // victim's new field must be one it returns.
        Assert.True(p.Get<Board>().dice3(int.Parse(kick.name.Split('.')[0]), int.Parse(kick.name.Split('.')[1])).Contains(victim.transform.parent));
        Assert.False(p.Errors);
    }
}

public class MatchPlayTests
{

    static void FinishHumanTurn(Play p)
    {
        // Steps the human side at most 600 times and stops once the turn leaves Player1 or the
        // match is won, so a stuck turn cannot hang the test.
        for (int i = 0; i < 600 && p.Game.playerTurn == GameController.Players.Player1 && !p.Game.IsWin; i++) p.HumanStep();
    }

    [Fact]
    public void TackleOnTheCarrierTakesTheBallAndTheVictimSkipsItsRoll()
    {
        Play p = new Play(Play.Blue2CanTackleTheCarrier).StartMatch();
        Assert.True(p.WaitFor(() => p.Game.playerTurn == GameController.Players.Player1 && p.Game.isReadyToRoll, 60));
        p.Roll().Do("tap Blue2", "wait 0.5");
        Pawn red2 = p.Pawn("Red2");
        Assert.True(red2.ballIsMine);
        Assert.Equal("Kick", p.Material(red2.transform.parent.name));
        p.Do("tap " + red2.transform.parent.name, "wait 3");
        // The tackle moves the ball to Blue2, and the attack flag turns on for every blue pawn and
        // off for every red one.
        Assert.True(p.Pawn("Blue2").ballIsMine && !red2.ballIsMine);
        Assert.Same(p.Find("Blue2"), p.Ball.parent);
        Assert.All(p.Game.Player1, t => Assert.True(t.GetComponent<Pawn>().IsAtacking));
        Assert.All(p.Game.Player2, t => Assert.False(t.GetComponent<Pawn>().IsAtacking));
        FinishHumanTurn(p);
        // In the red turn that follows, Red2 sits out: its dice are hidden, it is absent from
        // activePawns and it is still rolling.
        Assert.True(p.WaitFor(() => p.Game.GameState == GameController.State.MovingPawns, 30));
        Assert.False(red2.DiceModel.parent.gameObject.activeSelf);
        Assert.False(p.Game.activePawns.Contains(red2));
        Assert.True(red2.IsRolling);
        // After one more blue turn Red2 stops rolling within 5 seconds, so it loses exactly one
        // red roll.
        Assert.True(p.WaitFor(() => p.Game.playerTurn == GameController.Players.Player1, 60));
        FinishHumanTurn(p);
        Assert.True(p.WaitFor(() => !red2.IsRolling, 5));
        Assert.False(p.Errors);
    }

    [Fact]
    public void PassGoesToALitTeammateTwiceAtMost()
    {
        Play p = new Play(Play.Blue2Rolls6).StartMatch().Roll();
        BallController ball = p.Get<BallController>();
        p.Do("tap Blue2", "wait 0.2");
        // One tap on the carrier selects the ball and lights Blue1's start field 11.4 as a pass
        // target; a second tap drops the ball selection and relights Blue2's moves.
        Assert.True(ball.isSellected);
        Assert.Equal("PassBall", p.Material("11.4"));
        p.Do("tap Blue2", "wait 0.2");
        Assert.False(ball.isSellected);
        Assert.Equal("Playable", p.Material(p.Pawn("Blue2").AiFields.MoveFields[0].name));
        // As before, one tap on Blue2 selects the ball, and the tap on the lit Blue1 passes it.
        p.Do("tap Blue2", "tap Blue1", "wait 2");
        Assert.Same(p.Find("Blue1"), p.Ball.parent);
        Assert.True(p.Pawn("Blue1").ballIsMine && !p.Pawn("Blue2").ballIsMine);
        p.Do("tap Blue1", "tap Blue1", "tap Blue3", "wait 2");
        Assert.Same(p.Find("Blue3"), p.Ball.parent);
        // Tapping Blue3 twice after the second pass ends with the ball unselected and the pass
        // count still at 2.
        p.Do("tap Blue3", "tap Blue3", "wait 0.2");
        Assert.False(ball.isSellected);
        Assert.Equal(2, ball.numberOfPases);
        Assert.False(p.Errors);
    }

    [Fact]
    public void ShotOnALitGoalFieldEndsInASaveOrAGoal()
    {
        // From 3.7 a roll of 3 reaches goal field 0.7: column 7 is odd, so z1 = 3 - 3 = 0 and z2 =
        // 0 - 3 = -3, and with x = 0 the distance is (0 + 3 + 3) / 2 = 3.
        Play p = new Play(Play.Blue2Rolls3).StartMatch().Place("Blue2", "3.7").Roll();
        Assert.Equal("GoalPlayable", p.Material("0.7"));
        p.Do("tap 0.7", "wait 1");
        Assert.Equal(GameController.State.ShootOnGoal, p.Game.GameState);
        Assert.True(p.Get<GoalController>().Pl2ShootDirections.activeSelf);
        Assert.True(Vector3.Distance(p.Find("Main Camera").position, p.Find("Pl1ShootCamera1").position) < 0.01f);
        Assert.True(p.WaitFor(() => p.Get<Tutorial>().TutorialTxt.gameObject.activeSelf, 2));
        // Only the shot direction is scripted; the AI side makes the other pick, so a goal and a
        // keeper holding the ball both pass.
        p.Do("wait 1", "tap TutorialText", "wait 3", "tap DefendUpLeft", "wait 5");
        Pawn keeper = p.Pawn("Red1");
        Assert.True(p.Game.Pl1Score.text == "1" || keeper.ballIsMine);
        Assert.False(p.Errors);
    }

    static Play ShootInHumanMatch(string dive)
    {
        // In a human match both picks are scripted, each after a tutorial tap: the first
        // DefendUpLeft is the shot, and dive is the second pick.
        Play p = new Play(Play.Blue2Rolls3).StartMatch("HUvsHU", 2).Place("Blue2", "3.7").Roll();
        p.Do("tap 0.7", "wait 2", "tap TutorialText", "wait 3", "tap DefendUpLeft", "wait 2", "tap TutorialText", "wait 3", "tap " + dive, "wait 5");
        return p;
    }

    [Fact]
    public void TheSameDirectionIsASaveAnotherIsAGoal()
    {
        Play save = ShootInHumanMatch("DefendUpLeft");
        Assert.True(save.Pawn("Red1").ballIsMine);
        Assert.Equal("0", save.Game.Pl1Score.text);
        Assert.Same(save.Find("Red1"), save.Ball.parent);
        Assert.NotEqual("Blue2", GameController.selectedPawn.name);
        // After a save the side plays on; a pause there resumes its move phase.
        save.Do("tap CallMenu", "wait 4", "tap GameContinue");
        Assert.True(save.WaitFor(() => save.Game.isTouchReady, 10));
        // Different picks score. Blue2 then goes back to its start field 9.7, Red2 carries the
        // ball, and the dice become ready within 20 seconds.
        Play goal = ShootInHumanMatch("DefendDownRight");
        Assert.Equal("1", goal.Game.Pl1Score.text);
        Assert.True(goal.WaitFor(() => goal.Game.isReadyToRoll, 20));
        Assert.Equal("9.7", goal.Find("Blue2").parent.name);
        Assert.Same(goal.Find("Red2"), goal.Ball.parent);
        Assert.False(save.Errors || goal.Errors);
    }

    [Fact]
    public void AiWinsAtExactlyTheGoalsAndCallMenuEndsTheMatch()
    {
        Play p = new Play(3).StartMatch("HUvsAI", 2);
        // HumanStep plays the human side until the AI scores; at 1 of 2 goals the match must not
        // be won yet. Each loop stops after 20000 steps.
        for (int i = 0; i < 20000 && p.Game.Pl2Score.text == "0"; i++) p.HumanStep();
        Assert.Equal("1", p.Game.Pl2Score.text);
        Assert.False(p.Game.IsWin);
        for (int i = 0; i < 20000 && !p.Game.IsWin; i++) p.HumanStep();
        Assert.Equal("2", p.Game.Pl2Score.text);
        // On a win the main camera is parented to WinCameraPlace, which keeps turning during the
        // next six seconds while a red pawn's animation plays.
        Transform place = p.Find("WinCameraPlace");
        Assert.Same(place, p.Find("Main Camera").parent);
        Quaternion before = place.rotation;
        p.Do("wait 6");
        Assert.True(Quaternion.Angle(before, place.rotation) > 1f);
        Assert.True(p.WaitFor(() => p.Game.Player2.Any(t => t.GetComponentsInChildren<PawnAnimation>()[0].GetComponent<Animation>().isPlaying), 6));
        // CallMenu now ends the match: a video ad is logged to Output, the main menu takes taps
        // again and the camera is unparented.
        p.Do("tap CallMenu", "wait 4");
        Assert.False(p.Game.IsGameInProgress);
        Assert.Contains("Ad: video", p.Output.ToString());
        Assert.True(p.Find("NewGame").gameObject.activeSelf && p.Get<MainMenu>().isTouchReady);
        Assert.Null(p.Find("Main Camera").parent);
        Assert.False(p.Errors);
    }

    [Fact]
    public void PauseWaitsForTheDiceAndContinueResumesThem()
    {
        Play p = new Play(Play.Blue2Rolls6).StartMatch();
        // Pausing 0.2 seconds into the roll keeps the state at RollingDices, moves the menu ball
        // under Rotor and turns GamePause 180 degrees about x.
        p.Do("tap RollDices", "wait 0.2", "tap CallMenu", "wait 4");
        Assert.True(p.Game.IsMenuCalled);
        Assert.Equal(GameController.State.RollingDices, p.Game.GameState);
        Assert.Same(p.Find("Rotor"), p.Find("BallMenu").parent);
        Assert.True(p.Find("GameContinue").GetComponent<Collider>().enabled);
        Assert.True(Quaternion.Angle(Quaternion.Euler(180, 0, 0), p.Find("GamePause").rotation) < 0.1f);
        p.Do("tap GameContinue");
        // Continuing finishes the same roll: the blue dice still read 1, 6 and 3, as they do
        // without a pause.
        Assert.True(p.WaitFor(() => p.Game.GameState == GameController.State.MovingPawns && p.Game.isTouchReady, 20));
        Assert.Equal(new[] { 1, 6, 3 }, p.Game.Player1.Select(t => t.GetComponent<Pawn>().diceNumber));
        Assert.True(p.Find("CallMenu").GetComponent<Collider>().enabled);
        Assert.False(p.Errors);
    }

    [Fact]
    public void PauseDuringTheDirectionPickResumesTheShot()
    {
        Play p = new Play(Play.Blue2Rolls3).StartMatch().Place("Blue2", "3.7").Place("Blue3", "2.5").Roll();
        // The pause comes during the direction pick. Tapping Blue3 after resuming leaves the
        // shooting Blue2 selected, and the pick made afterwards still settles the shot.
        p.Do("tap 0.7", "wait 2", "tap TutorialText", "wait 3", "tap CallMenu", "wait 3", "tap GameContinue", "wait 3", "tap Blue3", "wait 1");
        Assert.Equal("Blue2", GameController.selectedPawn.name);
        p.Do("tap DefendUpLeft", "wait 5");
        Assert.True(p.Game.Pl1Score.text == "1" || p.Pawn("Red1").ballIsMine);
        Assert.False(p.Errors);
    }

    [Fact]
    public void CameraFollowsAndTheHudAndFiguresFaceTheViewer()
    {
        Play p = new Play(Play.Blue2Rolls6).StartMatch().Roll().Do("wait 1");
        Transform camera = p.Find("Main Camera"), blue2 = p.Find("Blue2");
        // The camera x is the pawn's x mapped from -7..7 onto -3.5..3.5, which halves it: x = 2
        // gives 9 / 14 * 7 - 3.5 = 1. Height is 20 and z is half the pawn's.
        Vector3 expected = new Vector3((blue2.position.x + 7) / 14 * 7 - 3.5f, 20, blue2.position.z * 0.5f);
        Assert.True(Vector3.Distance(expected, camera.position) < 0.01f);
        // The score labels sit at plus or minus (aspect * 5 - 0.2); at a 16:9 aspect that is 8.889
        // - 0.2 = 8.689.
        float edge = p.Host.Scene.HudCamera.aspect * 5 - 0.2f;
        Assert.Equal(-edge, p.Find("Pl1Score").localPosition.x, 3);
        Assert.Equal(edge, p.Find("Pl2Score").localPosition.x, 3);
        Transform figure = blue2.Find("MovementAnim").Find("Figure");
        Vector3 toCamera = camera.position - figure.position;
        // The figure only turns about the vertical, so the height difference is dropped; the
        // billboard must face the camera fully.
        toCamera.y = 0;
        Assert.True(Vector3.Dot(figure.forward, toCamera.normalized) > 0.999f);
        Transform billboard = blue2.Find("Billboard");
        Assert.True(Vector3.Dot(billboard.forward, (camera.position - billboard.position).normalized) > 0.999f);
        Transform shadow = blue2.GetComponent<Pawn>().Shadow.transform;
        // The shadow has no parent, yet its offset from Blue2 must survive a move, and it stays at
        // height 0.01.
        Assert.Null(shadow.parent);
        Vector3 offset = shadow.position - blue2.position;
        p.Do("tap " + blue2.GetComponent<Pawn>().AiFields.MoveFields[0].name, "wait 3");
        Assert.True(Vector3.Distance(offset, shadow.position - blue2.position) < 0.01f);
        Assert.True(Mathf.Abs(shadow.position.y - 0.01f) < 0.001f);
    }

    [Fact]
    public void TestComponentKnocksItsPawnDownAfterOneSecond()
    {
        Play p = new Play(Play.Blue2Rolls6).StartMatch().Roll();
        Pawn red1 = p.Pawn("Red1");
        Transform field = red1.transform.parent;
        // A Test component aimed at Red1 knocks it down between 0.9 and 1.9 seconds, and Red1
        // rolls off to another field.
        new GameObject("Test").AddComponent<Test>().pawn = red1;
        p.Do("wait 0.9");
        Assert.True(red1.isPlayable);
        p.Do("wait 1");
        Assert.False(red1.isPlayable);
        Assert.True(red1.IsRolling);
        Assert.NotSame(field, red1.transform.parent);
        Assert.False(p.Errors);
    }

    [Fact]
    public void NoMoveOverAnotherPawn()
    {
        // Blue1 on 8.7 stands in Blue2's column between 9.7 and 3.7. 3.7 is in the sixth ring but
        // is neither a move field nor lit, while Blue2 keeps other moves.
        Play p = new Play(Play.Blue2Rolls6).StartMatch().Place("Blue1", "8.7").Roll();
        Pawn blue2 = p.Pawn("Blue2");
        Assert.True(blue2.SelectedFields[5].Contains(Board.Fields["3.7"]));
        Assert.False(blue2.AiFields.MoveFields.Contains(Board.Fields["3.7"]));
        Assert.NotEqual("Playable", p.Material("3.7"));
        Assert.NotEmpty(blue2.AiFields.MoveFields);
    }

    [Fact]
    public void TurnPassesWhenNoRolledPawnCanMove()
    {
        // Blue1 rolls 1 in corner 0.0, whose only neighbours are 1.0 and 0.1 (0.0 to 1.1 is
        // distance 2). Both are taken and the other blue pawns are unplayable, so the turn passes
        // to Player2 with no tap.
        Play p = new Play(Play.Blue2Rolls6).StartMatch("HUvsHU").Place("Blue1", "0.0").Place("Red1", "1.0").Place("Red3", "0.1");
        p.Pawn("Blue2").isPlayable = p.Pawn("Blue3").isPlayable = false;
        p.Do("tap RollDices");
        Assert.True(p.WaitFor(() => p.Game.playerTurn == GameController.Players.Player2, 10));
        Assert.Empty(p.Pawn("Blue1").AiFields.MoveFields);
        p.Do("wait 2");
        Assert.False(p.Errors);

        // Two rolled pawns, each rolling 1 and walled in: each is tried once, then the turn passes.
        p = new Play(Play.Blue1AndBlue3Roll1).StartMatch("HUvsHU").Place("Blue1", "0.0").Place("Blue3", "1.0").Place("Red1", "0.1").Place("Red2", "2.0").Place("Red3", "1.1");
        // Blue3 on 1.0 has neighbours 0.0, 2.0, 1.1 and 0.1, all taken. Neither pawn can move, and
        // the red pawns' fields stay unlit.
        p.Pawn("Blue2").isPlayable = false;
        p.Do("tap RollDices");
        Assert.True(p.WaitFor(() => p.Game.playerTurn == GameController.Players.Player2, 10));
        Assert.Equal(new[] { 1, 1 }, new[] { p.Pawn("Blue1").diceNumber, p.Pawn("Blue3").diceNumber });
        Assert.Empty(p.Pawn("Blue3").AiFields.MoveFields);
        Assert.All(new[] { "0.1", "2.0", "1.1" }, f => Assert.Equal("hidden", p.Material(f)));
        Assert.False(p.Errors);
    }

    [Fact]
    public void TurnSkipsASideWithNoPlayablePawn()
    {
        Play p = new Play(Play.Blue2Rolls6).StartMatch().Roll();
        // With every red pawn unplayable, the red turn is skipped and blue rolls again; afterwards
        // every red pawn is playable again.
        foreach (Transform red in p.Game.Player2) red.GetComponent<Pawn>().isPlayable = false;
        FinishHumanTurn(p);
        Assert.True(p.WaitFor(() => p.Game.isReadyToRoll, 10));
        Assert.Equal(GameController.Players.Player1, p.Game.playerTurn);
        Assert.All(p.Game.Player2, t => Assert.True(t.GetComponent<Pawn>().isPlayable));
    }
}

public class SaveTests
{
    [Fact]
    public void SaveOfTheLastPawnsShotLetsTheOtherSideRoll()
    {
        // From 6.6 a 6 reaches goal field 0.7: z1 = 6 - 3 = 3, z2 = 0 - 3 = -3, x = -1 and z = 6,
        // so (1 + 6 + 5) / 2 = 6.
        Play p = new Play(Play.Blue3Rolls6, prefs: Play.TutorialDone).StartMatch("HUvsHU", 2).Place("Blue2", "6.6");
        // Blue1 and Blue3 are made unplayable, so the shot uses the only playable pawn's roll.
        p.Pawn("Blue1").isPlayable = p.Pawn("Blue3").isPlayable = false;
        p.Roll();
        Assert.Equal(6, p.Pawn("Blue2").diceNumber);
        p.Do("tap 0.7", "wait 2", "tap TutorialText", "wait 3", "tap DefendUpLeft", "wait 2", "tap TutorialText", "wait 3", "tap DefendUpLeft", "wait 5");
        Assert.True(p.Pawn("Red1").ballIsMine);
        // After the save, Player2 must be ready to roll within 5 seconds, and its roll then
        // starts.
        Assert.True(p.WaitFor(() => p.Game.playerTurn == GameController.Players.Player2 && p.Game.isReadyToRoll, 5));
        p.Do("tap RollDices", "wait 1");
        Assert.Equal(GameController.State.RollingDices, p.Game.GameState);
    }
}
