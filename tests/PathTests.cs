using System.Linq;
using UnityEngine;
using Xunit;

public class PathTests : SceneTest
{
    [Fact]
    public void FindPathGoesAroundAWall()
    {
        // A 10 x 10 grid of unit nodes with a wall across x = 0 from y = -5 to 3: the way from
        // left to right leads over its top.
        var level = new GameObject("Grid");
        var pathfinding = level.AddComponent<AStarPathfinding>();
        var grid = level.AddComponent<GridSystem>();
        (grid.gridWorldSize, grid.nodeRadius, grid.unwalkableMask, pathfinding.grid) = (new Vector2(10, 10), 0.5f, 1 << 8, grid);
        var wall = new GameObject("Wall") { layer = 8 };
        wall.transform.position = new Vector3(0.5f, -1);
        wall.AddComponent<BoxCollider2D>().size = new Vector2(1, 8);
        Engine.Step();

        var path = GridSystem.Api.pathfinding.FindPath(new Vector3(-2.5f, -2.5f), new Vector3(2.5f, -2.5f));

        Assert.NotNull(path);
        Assert.Equal(new Vector3(2.5f, -2.5f), path.Last().worldPosition);
        Assert.All(path, node => Assert.True(node.walkable));
        Assert.Contains(path, node => node.worldPosition.y == 3.5f && node.worldPosition.x == 0.5f);
        Assert.Equal(12, path.Count); // 6 steps up to the gap over the wall, 6 down
    }
}
