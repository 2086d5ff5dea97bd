using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Divides a rectangle centred on this transform into square nodes and marks nodes overlapping
/// unwalkableMask colliders as blocked.
/// </summary>
[DefaultExecutionOrder(-1)] // Start builds the grid before the Start of scripts that query it
public class GridSystem : MonoBehaviour // Represents a grid-based system for navigation or pathfinding.
{
    public Vector2 gridWorldSize; // The size of the grid in world units.
    public float nodeRadius; // The radius of each node in the grid.
    public LayerMask unwalkableMask; // Layers considered as unwalkable obstacles.

    private Node[,] grid; // A 2D array representing the grid.
    private float nodeDiameter; // The diameter of each node, calculated from nodeRadius.
    private int gridSizeX, gridSizeY; // The number of nodes along the X and Y axes, calculated from gridWorldSize and nodeDiameter.
    public AStarPathfinding pathfinding;
    /// <summary>
    /// Set in Awake; other scripts reach the grid through it, so only one GridSystem is expected.
    /// </summary>
    public static GridSystem Api;
    public UnityAction OnMapChange;

    /// <summary>
    /// Pathfinding must sit on the same GameObject, otherwise this is null.
    /// </summary>
    private void Awake() => (Api, pathfinding) = (this, GetComponent<AStarPathfinding>()); // Store a reference to this instance and the AStarPathfinding component on the same GameObject.

    private void Start()
    {
        nodeDiameter = nodeRadius * 2;
        // Rounded, so sizes that are not a multiple of the diameter gain or lose part of a node;
        // for example 10 / 1.5 gives 7 columns.
        gridSizeX = Mathf.RoundToInt(gridWorldSize.x / nodeDiameter);
        gridSizeY = Mathf.RoundToInt(gridWorldSize.y / nodeDiameter);
        CreateGrid();
    }

    /// <summary>
    /// Built in Start, so callers must not query nodes before this runs.
    /// </summary>
    private void CreateGrid() // Initializes the grid with nodes, their positions, and walkability status.
    {
        grid = new Node[gridSizeX, gridSizeY];
        // The grid is centred on this transform's position.
        var worldBottomLeft = transform.position - Vector3.right * gridWorldSize.x / 2 - Vector3.up * gridWorldSize.y / 2;

        for (int x = 0; x < gridSizeX; x++)
        {
            for (int y = 0; y < gridSizeY; y++)
            {
                // Each node's centre is half a diameter inside its cell.
                Vector3 worldPoint = worldBottomLeft + Vector3.right * (x * nodeDiameter + nodeRadius) + Vector3.up * (y * nodeDiameter + nodeRadius);
                bool walkable = !Physics2D.OverlapCircle(worldPoint, nodeRadius, unwalkableMask);
                grid[x, y] = new Node(walkable, worldPoint, x, y);
            }
        }
    }

    /// <summary>
    /// Scans every node, so the cost grows with the grid area; returns null when none is walkable.
    /// </summary>
    public Node GetNearestWalkableNode(Vector3 worldPosition) // Finds the nearest walkable node to a given position in the grid.
    {
        Node nearestNode = null;
        float shortestDistance = float.MaxValue;
        foreach (Node node in grid)
        {
            if (node.walkable)
            {
                float distance = Vector3.Distance(worldPosition, node.worldPosition);
                if (distance < shortestDistance)
                {
                    shortestDistance = distance;
                    nearestNode = node;
                }
            }
        }
        if (nearestNode != null)
            Debug.Log($"Nearest walkable node found at: {nearestNode.worldPosition}");
        else
            Debug.LogWarning("No walkable nodes found in the grid.");
        return nearestNode;
    }

    /// <summary>
    /// Size is a half-extent in nodes on each axis; size (1, 1) re-checks a 3 by 3 block.
    /// </summary>
    public Zone SetBarrier(Vector3 worldPosition, Vector2Int size) // Re-checks walkability in a zone around a world position, triggers pathfinding recalculation, and fires an event signaling a map change. Returns the affected area as a Zone.
    {
        var node = NodeFromWorldPoint(worldPosition);
        UpdateBarrier(node.gridX, node.gridY, size);
        TriggerPathRecalculation();
        OnMapChange?.Invoke();
        return new Zone(worldPosition, size);
    }
    /// <summary>
    /// Unlike the position overload, this does not call TriggerPathRecalculation directly and
    /// relies on OnMapChange listeners.
    /// </summary>
    public Zone SetBarrier(Zone zone) // Re-checks walkability in the given zone and fires an event signaling a map change. Returns the zone.
    {
        var node = NodeFromWorldPoint(zone.Center);
        UpdateBarrier(node.gridX, node.gridY, zone.Size);
        OnMapChange?.Invoke();
        return zone;
    }
    /// <summary>
    /// Walkability is re-read from physics, so colliders must already be added or removed before
    /// this runs.
    /// </summary>
    private void UpdateBarrier(int centerX, int centerY, Vector2Int size)
    {
        // Iterate through the grid cells within the specified bounds
        for (int x = centerX - size.x; x <= centerX + size.x; x++)
        {
            for (int y = centerY - size.y; y <= centerY + size.y; y++)
            {
                // Check if the current (x, y) coordinates are within the grid bounds
                if (x >= 0 && x < gridSizeX && y >= 0 && y < gridSizeY)
                {
                    // Check if the node intersects with an obstacle or boundary
                    bool intersectsBoundary = Physics2D.OverlapCircle(grid[x, y].worldPosition, nodeRadius, unwalkableMask);

                    grid[x, y].walkable = !intersectsBoundary;

                    Debug.Log($"Node ({x}, {y}) walkable status updated: {grid[x, y].walkable}");
                }
            }
        }
    }

    /// <summary>
    /// Subscribed mummies already re-plan through OnMapChange, so SetBarrier(Vector3, Vector2Int)
    /// makes them search twice.
    /// </summary>
    public void TriggerPathRecalculation() // Triggers pathfinding recalculation for all MummyController scripts in the scene.
    {
        foreach (var mummy in FindObjectsOfType<MummyController>())
        {
            mummy.FindPathToExit();
        }
    }

    /// <summary>
    /// Measured from this transform's position, on which CreateGrid centres the grid.
    /// </summary>
    public Node NodeFromWorldPoint(Vector3 worldPosition) // Converts a world position to the corresponding node in the grid.
    {
        // Normalize the position within the range [0, 1]
        float percentX = Mathf.Clamp01((worldPosition.x - transform.position.x + gridWorldSize.x / 2) / gridWorldSize.x);
        float percentY = Mathf.Clamp01((worldPosition.y - transform.position.y + gridWorldSize.y / 2) / gridWorldSize.y);

        // Calculate grid indices
        int x = Mathf.RoundToInt((gridSizeX - 1) * percentX);
        int y = Mathf.RoundToInt((gridSizeY - 1) * percentY);

        // Debug to verify walkability
        Node node = grid[x, y];
        Debug.Log($"Node at ({x}, {y}) is walkable: {node.walkable}");

        return node;
    }

    public List<Node> GetNeighbours(Node node) // Retrieves the neighboring nodes of the specified node in the grid.
    {
        List<Node> neighbours = new List<Node>();

        for (int x = -1; x <= 1; x++)
        {
            for (int y = -1; y <= 1; y++)
            {
                // Eight neighbours, including diagonals, so paths may cut corners between blocked
                // nodes.
                if (x == 0 && y == 0) continue; // Skip the center node itself
                int checkX = node.gridX + x, checkY = node.gridY + y;
                if (checkX >= 0 && checkX < gridSizeX && checkY >= 0 && checkY < gridSizeY)
                    neighbours.Add(grid[checkX, checkY]);
            }
        }
        return neighbours;
    }

    private void OnDrawGizmos() // Draws a wireframe cube around the grid and gizmos for each node, indicating walkability (red for unwalkable, green for walkable) at each node's world position with a size slightly smaller than the node's diameter.
    {
        // Draw the grid boundary
        Gizmos.DrawWireCube(transform.position, new Vector3(gridWorldSize.x, gridWorldSize.y, 1));

        // Draw each node in the grid
        if (grid != null)
        {
            foreach (Node node in grid)
            {
              // Green indicates walkable, red indicates unwalkable
              Gizmos.color = node.walkable ? Color.green : Color.red;
              Gizmos.DrawCube(node.worldPosition, Vector3.one * (nodeDiameter - 0.1f));
            }
        }
    }
}
