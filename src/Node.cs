using UnityEngine;

/// <summary>
/// Grid cell shared by all searches; the costs and parent are scratch data overwritten by each
/// FindPath.
/// </summary>
public class Node
{
    public bool walkable; // Indicates whether the node is walkable.
    public Vector3 worldPosition; // The node's position in world space.
    public int gridX, gridY; // The node's coordinates in the grid.
    public int gCost; // The cost from the start node to this node.
    public int hCost; // The estimated cost from this node to the target node (heuristic).
    public Node parent;  // The previous node in the path leading to this one.
    /// <summary>
    /// Used to choose which open node to expand; hCost breaks ties.
    /// </summary>
    public int fCost => gCost + hCost; // Total cost of the node.

    public Node(bool walkable, Vector3 worldPosition, int gridX, int gridY) => 
        (this.walkable, this.worldPosition, this.gridX, this.gridY) = (walkable, worldPosition, gridX, gridY);
}
