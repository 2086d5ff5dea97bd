using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty scene; the play scene is the example's.</summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Engine.Reset();
        Random.InitState(1);
    }

    protected static GameManager Manager => GameManager.Instance;
    protected static GameObject Hero => GameObject.FindGameObjectsWithTag("PlayerTag").First(p => p.name == "Hero");

    /// <summary>The play scene after its first frame: grid built, one mummy spawned.</summary>
    protected static void Sample()
    {
        Scenes.Sample();
        Engine.Step();
    }

    /// <summary>Drags the hero onto the right exit at (11.5, 0).</summary>
    protected static GameObject PlaceHero()
    {
        Hand.Drag(Hero, new Vector3(10.5f, -1));
        return Hero;
    }

    /// <summary>A mummy touching the placed hero from above, clear of the exit's trigger.</summary>
    protected static GameObject SpawnAtHero() => Spawn(Hero.transform.position + new Vector3(0, 0.8f));

    protected static GameObject Spawn(Vector3 position) => Object.Instantiate(Manager.mummyPrefab, position, Quaternion.identity);
}
