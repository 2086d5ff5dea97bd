/*
 * Checks the grid and its pathfinding: walls make nodes unwalkable, neighbours are clipped at the
 * grid edge, and world points map through the grid's own position and clamp to edge nodes. Paths
 * detour around walls with straight steps costing 10 and diagonals 14, and SetBarrier rereads one
 * zone and raises OnMapChange. Walled builds a grid whose wall leaves a one-node gap at the top.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PathTests : SceneTest
{
    // A 10 x 10 grid of unit nodes (centres -4.5 to 4.5) with a wall at x = 0.5 from y = -5 to 3.
    static GridSystem Walled()
    {
        var grid = Scenes.Grid(new Vector2(10, 10), (new Vector3(0.5f, -1), new Vector2(1, 8)));
        // One step builds the grid, which reads the wall created just before it.
        Engine.Step();
        return grid;
    }

    [Fact]
    public void FindPathGoesAroundAWall()
    {
        Walled();

        var path = GridSystem.Api.pathfinding.FindPath(new Vector3(-2.5f, -2.5f), new Vector3(2.5f, -2.5f));

        Assert.NotNull(path);
        Assert.Equal(new Vector3(2.5f, -2.5f), path.Last().worldPosition);
        Assert.All(path, node => Assert.True(node.walkable));
        // The only gap is the node (0.5, 3.5) above the wall's top at y = 3, so any path across
        // must pass through it.
        Assert.Contains(path, node => node.worldPosition.y == 3.5f && node.worldPosition.x == 0.5f);
        Assert.Equal(12, path.Count); // 6 steps up to the gap over the wall, 6 down
        Assert.Equal(72 + 68, path.Last().gCost); // 3 diagonals and 3 straight up, 2 and 4 down
    }

    [Fact]
    public void GridBlocksNodesUnderWallsAndFindsNeighbours()
    {
        var grid = Walled();

        var wallNode = grid.NodeFromWorldPoint(new Vector3(0.5f, 0.5f));
        Assert.False(wallNode.walkable);
        Assert.True(grid.NodeFromWorldPoint(new Vector3(0.5f, 3.5f)).walkable);
        Assert.True(grid.NodeFromWorldPoint(new Vector3(-0.5f, 0.5f)).walkable);
        // Neighbours are counted whether walkable or not: the wall node still has all 8, while the
        // corner node (-4.5, -4.5) has only 3.
        Assert.Equal(8, grid.GetNeighbours(wallNode).Count);
        Assert.Equal(3, grid.GetNeighbours(grid.NodeFromWorldPoint(new Vector3(-4.5f, -4.5f))).Count);
        // From (0.3, 0.5) the free node at x = -0.5 is 0.8 away, nearer than the one at 1.5, which
        // is 1.2 away.
        Assert.Equal(new Vector3(-0.5f, 0.5f), grid.GetNearestWalkableNode(new Vector3(0.3f, 0.5f)).worldPosition);
    }

    [Fact]
    public void PointsMapFromTheGridsOwnPositionAndOffTheGridToEdgeNodes()
    {
        var grid = Scenes.Grid(new Vector2(10, 10), (new Vector3(20.5f, -1), new Vector2(1, 8)));
        // The grid is moved before the first step, so it is built around (20, 0) and covers x from
        // 15 to 25.
        grid.transform.position = new Vector3(20, 0);
        Engine.Step();

        Assert.False(grid.NodeFromWorldPoint(new Vector3(20.5f, 0.5f)).walkable);
        Assert.Equal(new Vector3(15.5f, -4.5f), grid.NodeFromWorldPoint(new Vector3(15.5f, -4.5f)).worldPosition);
        var node = grid.NodeFromWorldPoint(new Vector3(50, -50));
        // (50, -50) clamps to the last column and the first row, so row 0 is the bottom row.
        Assert.Equal((9, 0), (node.gridX, node.gridY));
    }

    [Fact]
    public void NoPathWhenTheTargetIsBlockedOrUnreachable()
    {
        // This wall spans the full height of the grid and leaves no gap.
        var grid = Scenes.Grid(new Vector2(10, 10), (new Vector3(0.5f, 0), new Vector2(1, 10)));
        Engine.Step();

        Assert.Null(grid.pathfinding.FindPath(new Vector3(-2.5f, 0), new Vector3(0.5f, 0.5f)));
        Assert.Null(grid.pathfinding.FindPath(new Vector3(-2.5f, 0), new Vector3(2.5f, 0)));
    }

    [Fact]
    public void SetBarrierRereadsItsZoneAndAnnouncesTheChange()
    {
        var grid = Walled();
        int changes = 0;
        grid.OnMapChange += () => changes++;
        var spot = new Vector3(-2.5f, -2.5f);
        var crate = Scenes.Wall(spot, Vector2.one);
        var node = grid.NodeFromWorldPoint(spot);
        Assert.True(node.walkable); // not read again yet

        grid.SetBarrier(new Zone(spot, new Vector2Int(1, 1)));
        Assert.False(node.walkable);
        // The crate covers only its own node, so the node to its right stays walkable after the
        // reread.
        Assert.True(grid.NodeFromWorldPoint(spot + Vector3.right).walkable);

        Object.Destroy(crate);
        // The step lets the destroyed crate leave the scene before the zone is read again.
        Engine.Step();
        grid.SetBarrier(spot, new Vector2Int(1, 1));
        Assert.True(node.walkable);
        // One change is announced for each SetBarrier call, through either overload.
        Assert.Equal(2, changes);
    }
}
