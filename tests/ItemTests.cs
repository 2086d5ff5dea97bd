using UnityEngine;
using Xunit;

public class ItemTests : SceneTest
{
    [Fact]
    public void CatchesWaitWhileAnItemIsDragged()
    {
        Sample();
        var hero = PlaceHero();
        var barrel = Object.Instantiate(hero.GetComponent<PlayerController>().barrelPrefab, new Vector3(0, -2), Quaternion.identity);
        Input.mousePosition = Camera.main.WorldToScreenPoint(barrel.transform.position);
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
