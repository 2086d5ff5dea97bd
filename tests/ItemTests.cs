/*
 * Checks mouse dragging: the hero snaps onto the nearest exit and stays fixed there, a barrel
 * snaps to a grid node and blocks it, a drop on a blocked node leaves the barrel where it fell,
 * and mummy catches wait until the mouse is released.
 */
using UnityEngine;
using Xunit;

public class ItemTests : SceneTest
{
    static GameObject Barrel(Vector3 at) =>
        Object.Instantiate(Hero.GetComponent<PlayerController>().barrelPrefab, at, Quaternion.identity);

    [Fact]
    public void HeroSnapsToTheNearestExitAndABarrelBlocksTheNodeItIsDroppedOn()
    {
        Sample();
        var hero = PlaceHero();
        Assert.True(hero.GetComponent<PutItem>().isPlaced);
        Assert.Equal(new Vector3(11.5f, 0), hero.transform.position);

        var barrel = Barrel(new Vector3(0, -2));
        // The drop point (3.3, -2.2) snaps to the centre of its unit node, (3.5, -2.5).
        Hand.Drag(barrel, new Vector3(3.3f, -2.2f));
        Assert.Equal(new Vector3(3.5f, -2.5f), barrel.transform.position);
        var node = GridSystem.Api.NodeFromWorldPoint(barrel.transform.position);
        Assert.False(node.walkable);

        Hand.Drag(barrel, new Vector3(-2.5f, -2.5f));
        Assert.True(node.walkable); // its old zone is read again
    }

    [Fact]
    public void APlacedHeroStaysAndADropOnABlockedNodeLeavesTheItem()
    {
        Sample();
        var hero = PlaceHero();
        Hand.Drag(hero, Vector3.zero);
        Assert.Equal(new Vector3(11.5f, 0), hero.transform.position);

        var barrel = Barrel(new Vector3(0, -2));
        Hand.Drag(barrel, new Vector3(6.3f, 0.2f)); // onto the right wall
        // The three-decimal checks show the barrel keeps the raw drop point rather than a node
        // centre.
        Assert.Equal(6.3f, barrel.transform.position.x, 3);
        Assert.Equal(0.2f, barrel.transform.position.y, 3);
    }

    [Fact]
    public void CatchesWaitWhileAnItemIsDragged()
    {
        Sample();
        PlaceHero();
        var barrel = Barrel(new Vector3(0, -2));
        Input.mousePosition = Camera.main.WorldToScreenPoint(barrel.transform.position);
        // The mouse is pressed over the barrel, so a drag is in progress while the first mummy
        // touches the hero.
        Input.PressMouse();
        SpawnAtHero();
        Engine.Step();
        Assert.Equal(0, Manager.mummiesCaught);

        Input.ReleaseMouse();
        SpawnAtHero();
        Engine.Step();
        Assert.Equal(1, Manager.mummiesCaught);
    }
}
