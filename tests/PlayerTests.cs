/*
 * Checks the hero's controls: until it is placed, the hero neither moves nor animates. Once
 * placed, it walks with the input axes and sets the animator's MoveX, MoveY and Speed. J drops a
 * banana peel and K drops a barrel ahead, both from limited stocks, and the hero stays inside the
 * camera view.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
    [Fact]
    public void PlacedHeroWalksWithTheAxesAndDropsItemsAhead()
    {
        Sample();
        var hero = PlaceHero();
        var controller = hero.GetComponent<PlayerController>();
        var animator = hero.GetComponent<Animator>();

        Input.SetAxis("Horizontal", -1);
        Input.PressKey(KeyCode.J);
        Engine.Step(11); // the axes are read in Update and move the hero from the next FixedUpdate

        // Ten moving frames carried the hero one unit, from 11.5 to 10.5.
        Assert.Equal(10.5f, hero.transform.position.x, 3);
        Assert.Equal((-1f, 0f, 1f), (animator.GetFloat("MoveX"), animator.GetFloat("MoveY"), animator.GetFloat("Speed")));
        Assert.Equal(new Vector3(10.5f, 0), Object.FindObjectOfType<BananaPeel>().transform.position);
        Assert.Equal(2, controller.GetRemainingBananas());

        Input.PressKey(KeyCode.K);
        Engine.Step();
        // Facing -x after walking left, the hero drops the barrel 1.1 ahead of its position at
        // 10.5.
        Assert.Equal(9.4f, Object.FindObjectOfType<Barrel>().transform.position.x, 3);
        Assert.Equal(2, controller.GetRemainingBarrels());
    }

    [Fact]
    public void HeroWaitsToBePlacedStaysInViewAndRunsOutOfPeels()
    {
        Sample();
        var hero = Hero;
        Input.SetAxis("Horizontal", 1);
        Engine.Step(10);
        // (9, -4) is where the unplaced hero waits; ten frames of input leave it there.
        Assert.Equal(new Vector3(9, -4), hero.transform.position);
        Assert.Equal(0, hero.GetComponent<Animator>().GetFloat("Speed"));

        PlaceHero();
        for (int i = 0; i < 30; i++)
        {
            Input.PressKey(KeyCode.J);
            Engine.Step();
        }
        Assert.InRange(hero.transform.position.x, 12.7f, 12.9f); // 5 inside the view's edge at 17.78

        Camera.main.orthographicSize = 5; // a view 10 tall keeps a quarter of it on each side
        Input.SetAxis("Vertical", 1);
        Engine.Step(60);
        // 2.5 is the top edge at 5 less a quarter of the height of 10.
        Assert.InRange(hero.transform.position.y, 2.4f, 2.6f);
        Assert.Equal(0, hero.GetComponent<PlayerController>().GetRemainingBananas());
        // Thirty presses dropped only three peels, the stock seen falling from 3 to 2 in the test
        // above.
        Assert.Equal(3, Object.FindObjectsOfType<BananaPeel>().Length);
    }
}
