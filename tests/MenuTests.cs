/*
 * Exercises the main menu from a fresh Play with no match. Buttons take taps only after 1.5
 * seconds, dragging spins the menu ball, the credits alternate until another button is used, and
 * Quit asks for confirmation. Ad requests show up as text in Play.Output.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// A button counts as tappable only while it is active in the hierarchy and its collider is
    /// enabled.
    /// </summary>
    static bool Tappable(Play p, string name) => p.Find(name).gameObject.activeInHierarchy && p.Find(name).GetComponent<Collider>().enabled;

    [Fact]
    public void StartShowsTheMainButtonsAndTheBanner()
    {
        Play p = new Play();
        Assert.False(Tappable(p, "NewGame"));
        p.Do("wait 1.5");
        Assert.All(new[] { "NewGame", "MoreGames", "Credits", "Quit" }, b => Assert.True(Tappable(p, b)));
        Assert.False(p.Find("HUvsAI").gameObject.activeSelf);
        Assert.Contains("Ad: banner", p.Output.ToString());
    }

    [Fact]
    public void DragSpinsTheMenuBallWhichCoastsToAStop()
    {
        Play p = new Play().Do("wait 1.5");
        Transform rotor = p.Find("Rotor"), ball = p.Find("BallMenu");
        AudioSource sound = ball.GetComponent<AudioSource>();
        // A 300 by 0 drag hangs the ball under Rotor and turns it with sound. Five seconds later
        // the ball is back under Rotor's parent, Rotor rests at identity, the ball keeps its turn
        // and the volume is below 0.2.
        p.Do("drag 300 0");
        Assert.Same(rotor, ball.parent);
        Assert.True(Quaternion.Angle(Quaternion.identity, rotor.rotation) > 1f);
        Assert.True(sound.volume > 0f);
        p.Do("wait 5");
        Assert.Same(rotor.parent, ball.parent);
        Assert.True(Quaternion.Angle(Quaternion.identity, rotor.rotation) < 0.01f);
        Assert.True(Quaternion.Angle(Quaternion.identity, ball.rotation) > 1f);
        Assert.True(sound.volume < 0.2f);
    }

    [Fact]
    public void CreditsCycleUntilAnotherButton()
    {
        Play p = new Play().Do("wait 1.5", "tap Credits", "wait 1.5");
        Assert.True(p.Find("Calronia").gameObject.activeSelf);
        Assert.False(p.Find("Dalnotra").gameObject.activeSelf);
        // Three seconds later the second credit entry has replaced the first.
        p.Do("wait 3");
        Assert.True(p.Find("Dalnotra").gameObject.activeSelf);
        Assert.False(p.Find("Calronia").gameObject.activeSelf);
        // Eight seconds after NewGame both credit entries are hidden, and Credits and the HUvsAI
        // mode button take taps.
        p.Do("tap NewGame", "wait 8");
        Assert.False(p.Find("Calronia").gameObject.activeSelf || p.Find("Dalnotra").gameObject.activeSelf);
        Assert.True(Tappable(p, "Credits"));
        Assert.True(Tappable(p, "HUvsAI"));
    }

    [Fact]
    public void QuitAsksAndYesEndsTheProgram()
    {
        Play p = new Play().Do("wait 1.5", "tap Quit", "wait 1.5");
        Assert.True(Tappable(p, "Yes") && Tappable(p, "No"));
        Assert.False(p.Find("Quit").gameObject.activeSelf);
        p.Do("tap No", "wait 1.5");
        Assert.True(Tappable(p, "Quit"));
        Assert.False(p.Find("Yes").gameObject.activeSelf || p.Find("No").gameObject.activeSelf);
        p.Do("tap Quit", "wait 1.5", "tap Yes");
        Assert.True(p.Host.Quit);
    }

    [Fact]
    public void MoreGamesShowsTheVideoAd()
    {
        Play p = new Play().Do("wait 1.5", "tap MoreGames", "wait 1.5", "tap MoreGames", "wait 0.1");
        // Splitting on the marker gives one more piece than there are matches, so the two
        // MoreGames taps must log exactly two video ads.
        Assert.Equal(2, p.Output.ToString().Split("Ad: video").Length - 1);
    }
}
