/*
 * Checks mummy behaviour in the sample scene: each mummy plans a path to an exit, draws it in its
 * LineRenderer and walks it, and its arrival ends the game. Mummies replan around a blocked exit
 * and around new barriers, and the player's items and the placed hero slow, stop or catch them.
 * Drawn reads the planned path back as world points, with the target node centre as the last
 * entry.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MummyTests : SceneTest
{
    static MummyController FirstMummy => Object.FindObjectOfType<MummyController>();

    static Vector3[] Drawn(MummyController mummy)
    {
        var line = mummy.GetComponent<LineRenderer>();
        return Enumerable.Range(0, line.positionCount).Select(line.GetPosition).ToArray();
    }

    [Fact]
    public void MummyWalksToTheNearestExitAndEndsTheGame()
    {
        Sample();
        var mummy = FirstMummy; // spawned at (1.5, 4.5)
        // The path ends at the node centre (11.5, 0.5), not at the exit point (11.5, 0), which is
        // why the check below allows a distance of up to 1.
        Assert.Equal(new Vector3(11.5f, 0.5f), Drawn(mummy).Last());

        for (int i = 0; i < 400 && Engine.RequestedScene == null; i++) Engine.Step();

        Assert.Equal("EndScene", Engine.RequestedScene);
        Assert.True(Vector3.Distance(mummy.transform.position, new Vector3(11.5f, 0)) < 1);
    }

    [Fact]
    public void SceneMummyStartedBeforeTheGridStillPlans()
    {
        // Because it is instantiated before Sample, this mummy starts before any grid is built.
        var mummy = Object.Instantiate(Scenes.MummyPrefab(), new Vector3(8.5f, 2.5f), Quaternion.identity);
        Sample();

        Assert.Equal(new Vector3(11.5f, 0.5f), Drawn(mummy.GetComponent<MummyController>()).Last());
    }

    [Fact]
    public void MummyHeadsForAnotherExitWhenTheNearestIsBlocked()
    {
        Scenes.Sample();
        Scenes.Wall(new Vector3(11.5f, 0.5f), Vector2.one); // on the right exit's node
        // One step builds the grid with the wall already covering the right exit's node.
        Engine.Step();

        Assert.Equal(new Vector3(-11.5f, 0.5f), Drawn(FirstMummy).Last());
    }

    [Fact]
    public void MummiesReplanWhenABarrierIsSet()
    {
        Sample();
        // Index 2 is a node still ahead of the mummy after the first frame; walling it and calling
        // SetBarrier forces a replan that must detour yet keep the same exit.
        var next = Drawn(FirstMummy)[2];
        Scenes.Wall(next, Vector2.one);

        GridSystem.Api.SetBarrier(next, new Vector2Int(1, 1));
        Engine.Step();

        Assert.DoesNotContain(next, Drawn(FirstMummy));
        Assert.Equal(new Vector3(11.5f, 0.5f), Drawn(FirstMummy).Last());
    }

    [Fact]
    public void BananaPeelSlowsTheFirstMummyThatEntersIt()
    {
        Sample();
        var mummy = FirstMummy;
        var peel = Object.Instantiate(Hero.GetComponent<PlayerController>().bananaPeelPrefab, Hero.transform.position, Quaternion.identity);
        Engine.Step();
        Assert.True(peel); // the hero left it

        // Moving the peel onto the mummy triggers it on the next frame; a moveSpeed of 1.5 is half
        // of the 3 restored in the next test.
        peel.transform.position = mummy.transform.position;
        Engine.Step();

        Assert.False(peel);
        Assert.Equal(1.5f, mummy.moveSpeed);
    }

    [Fact]
    public void SlowsDoNotStackAndSpeedComesBack()
    {
        Sample();
        var mummy = FirstMummy;

        mummy.SlowDown(0.5f, 1);
        mummy.SlowDown(0.5f, 1);
        // A second slow while the first is active leaves 1.5 rather than 0.75.
        Assert.Equal(1.5f, mummy.moveSpeed);
        // 51 frames at 0.02 s a frame run just past the one-second slow.
        Engine.Step(51);
        Assert.Equal(3f, mummy.moveSpeed);

        mummy.StopMovement(1);
        var at = mummy.transform.position;
        Engine.Step(10);
        Assert.Equal(at, mummy.transform.position);
        // Together with the earlier 10, these 55 frames pass the one-second stop, so movement has
        // resumed.
        Engine.Step(45);
        Assert.NotEqual(at, mummy.transform.position);
    }

    [Fact]
    public void PlacedHeroCatchesAMummy()
    {
        Sample();
        PlaceHero();
        int replans = 0;
        // The handler is subscribed after the hero is placed, so only map changes caused by the
        // catch are counted.
        GridSystem.Api.OnMapChange += () => replans++;

        var mummy = SpawnAtHero();
        Engine.Step(2);

        Assert.False(mummy);
        Assert.Equal(1, Manager.mummiesCaught);
        Assert.Equal("Mummies Caught: 1", Scenes.Shown("Mummies Caught"));
        Assert.Equal(1, replans);
    }

    [Fact]
    public void AnUnplacedHeroCatchesNothing()
    {
        Sample();

        var mummy = SpawnAtHero();
        Engine.Step(2);

        Assert.True(mummy);
        Assert.Equal(0, Manager.mummiesCaught);
    }
}
