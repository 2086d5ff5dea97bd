/*
 * Checks the game manager's rules in the sample play scene: timed mummy spawns onto spawn points,
 * a cap on active mummies that counts each registered mummy once, a difficulty raise near thirty
 * seconds, lives lost to ghost escapes, a single surviving manager, and the end-scene request with
 * its stored results. Most tests start from Sample, so one mummy already exists, and then set the
 * manager's public fields before stepping frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : SceneTest
{
    static MummyController[] Mummies => Object.FindObjectsOfType<MummyController>();

    static bool AtASpawnPoint(MummyController mummy) =>
        Manager.listPos.Any(spot => Vector3.Distance(spot.position, mummy.transform.position) < 0.1f);

    [Fact]
    public void ManagerSpawnsMummiesAndEndGameStoresTheResults()
    {
        Sample();
        Assert.True(AtASpawnPoint(Assert.Single(Mummies)));
        // With a one-second interval, the fifty frames below make one second at 0.02 s a frame,
        // the rate the timer test in ScreenTests also implies, so exactly one more mummy appears.
        Manager.spawnInterval = 1;

        Engine.Step(50);
        Assert.Equal(2, Mummies.Length);
        Assert.True(AtASpawnPoint(Mummies[1]));

        Manager.mummiesCaught = 4;
        Manager.EndGame(false);
        Assert.Equal("EndScene", Engine.RequestedScene);
        Assert.Equal(4, PlayerPrefs.GetInt("TotalMummiesCaught"));
        Assert.Equal(Manager.elapsedTime, PlayerPrefs.GetFloat("FinalTime"));
    }

    [Fact]
    public void TheCapCountsRegisteredMummiesOnce()
    {
        Sample();
        var stray = Spawn(new Vector3(-3, 4.5f));
        Manager.RegisterMummy(stray);
        Manager.RegisterMummy(stray);
        (Manager.maxActiveMummies, Manager.spawnInterval) = (3, 0.1f);

        Engine.Step(30);

        Assert.Equal(3, Mummies.Length);
    }

    [Fact]
    public void EveryThirtySecondsMummiesComeFasterAndMore()
    {
        Scenes.Sample();
        // Scenes.Sample without a step sets the cap to 0 before the first frame, which would
        // otherwise spawn a mummy.
        Manager.maxActiveMummies = 0;

        int frames = 0;
        // The loop stops on the first frame after the cap is raised, so frames is the count up to
        // that raise.
        for (; frames < 2000 && Manager.maxActiveMummies == 0; frames++) Engine.Step();

        Assert.Empty(Mummies); // none while the cap was 0
        Assert.InRange(frames, 1499, 1501);
        Assert.Equal((4.5f, 2), (Manager.spawnInterval, Manager.maxActiveMummies));
    }

    [Fact]
    public void AnEscapeCostsALifeAndResetsAndTheLastEndsTheGame()
    {
        Sample();
        var mummy = Mummies[0];
        mummy.transform.position = new Vector3(-3, 0);
        var ghost = GameObject.FindGameObjectsWithTag("GhostTag")[0];
        ghost.transform.position = new Vector3(3, 3);

        Manager.GhostEscape(ghost.GetComponent<Ghost>());
        Assert.Equal(2, Manager.lives);
        Assert.Equal(Vector3.zero, ghost.transform.position);
        Assert.True(AtASpawnPoint(mummy));

        Manager.GhostEscape(null);
        Assert.Null(Engine.RequestedScene);
        Manager.GhostEscape(null);
        Assert.Equal("EndScene", Engine.RequestedScene);
    }

    [Fact]
    public void ASecondManagerDestroysItself()
    {
        Sample();
        var first = Manager;

        var second = new GameObject("Second").AddComponent<GameManager>();
        Engine.Step();

        Assert.Same(first, GameManager.Instance);
        // A destroyed Unity object converts to false, so this asserts that the newer manager
        // removed itself during the step.
        Assert.False(second);
    }

    [Fact]
    public void AGhostAtAnExitEndsTheGame()
    {
        Sample();

        // The exit at x = -11.5 is on the opposite side from the right exit at 11.5; one frame
        // with the ghost there is enough to request the end scene.
        GameObject.FindGameObjectsWithTag("GhostTag")[0].transform.position = new Vector3(-11.5f, 0);
        Engine.Step();

        Assert.Equal("EndScene", Engine.RequestedScene);
    }

    [Fact]
    public void TheTrapSendsTheHeroToAnExit()
    {
        Sample();

        Hero.transform.position = Object.FindObjectOfType<TeleportPlayerOnContact>().transform.position;
        Engine.Step();

        Assert.Contains(Hero.transform.position, GameObject.FindGameObjectsWithTag("Exit").Select(exit => exit.transform.position));
    }
}
