using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds paths over the nodes of the assigned GridSystem; costs are written into the shared Node
/// objects, so each call overwrites gCost, hCost and parent left by the previous search.
/// </summary>
public class AStarPathfinding : MonoBehaviour
{
    public GridSystem grid; // Reference to the grid

    // Finds a path from startPos to targetPos using A* algorithm
    public List<Node> FindPath(Vector3 startPos, Vector3 targetPos)
    {
    // Positions outside the grid are clamped onto the nearest edge node, so a start or target off
    // the map still maps to a node.
    Node startNode = grid.NodeFromWorldPoint(startPos);
    Node targetNode = grid.NodeFromWorldPoint(targetPos);
    
    // Check if the start and target nodes are walkable
    if (!startNode.walkable || !targetNode.walkable)
    {
        Debug.LogWarning("Start or Target Node is not walkable.");
        return null; // Return null if either node is not walkable
    }

        // The open set is a plain list scanned linearly each step, so each pick costs time
        // proportional to its size.
        List<Node> openSet = new List<Node>();
        HashSet<Node> closedSet = new HashSet<Node>();

        openSet.Add(startNode); // Start by adding the start node to the open set

        // Process nodes in the open set until the target is found or set is empty
        while (openSet.Count > 0)
        {
            Node currentNode = openSet[0]; // Start with the first node in the open set
            for (int i = 1; i < openSet.Count; i++)
            {
                // Ties on fCost go to the node with the smaller hCost, that is, the one estimated
                // to be closer to the target.
                if (openSet[i].fCost < currentNode.fCost || (openSet[i].fCost == currentNode.fCost && openSet[i].hCost < currentNode.hCost))
                {
                    currentNode = openSet[i]; // Select the node with the lowest fCost (or hCost if tied)
                }
            }

            openSet.Remove(currentNode); // Move current node to closed set
            closedSet.Add(currentNode);

            // If we reached the target, return the path
            if (currentNode == targetNode)
            {
                // The target is checked when it leaves the open set, not when it is first reached,
                // so its gCost is final.
                return RetracePath(startNode, targetNode);
            }

            // Evaluate all neighbours of the current node
            foreach (Node neighbour in grid.GetNeighbours(currentNode))
            {
                if (!neighbour.walkable || closedSet.Contains(neighbour)) continue;

                int newMovementCostToNeighbour = currentNode.gCost + GetDistance(currentNode, neighbour);
                // A node not yet in the open set may still hold a stale gCost from an earlier
                // search, so membership is checked as well as cost.
                if (newMovementCostToNeighbour < neighbour.gCost || !openSet.Contains(neighbour))
                {
                    neighbour.gCost = newMovementCostToNeighbour;
                    neighbour.hCost = GetDistance(neighbour, targetNode);
                    neighbour.parent = currentNode;

                    if (!openSet.Contains(neighbour))
                        openSet.Add(neighbour); // Add neighbour to the open set if not already in it
                }
            }
        }

        // Null means no walkable route; an empty list instead means the start and target are the
        // same node.
        return null; // Return null if no path is found
    }

    // Reconstructs the path from end node to start node
    private List<Node> RetracePath(Node startNode, Node endNode)
    {
        List<Node> path = new List<Node>();
        Node currentNode = endNode;

        // Relies on every parent chain leading back to startNode; the start node itself is never
        // added, so the path begins at the first step.
        while (currentNode != startNode)
        {
            path.Add(currentNode); // Add each node in the path to the list
            currentNode = currentNode.parent; // Move back along the path
        }

        path.Reverse(); // Reverse the path to get it from start to end
        return path;
    }

    // Calculates the distance between two nodes (diagonal and straight combined)
    private int GetDistance(Node nodeA, Node nodeB)
    {
        // Octile distance with 10 per straight step and 14 per diagonal, for example dx 3 and dy 1
        // gives 14*1 + 10*2 = 34.
        int dstX = Mathf.Abs(nodeA.gridX - nodeB.gridX);
        int dstY = Mathf.Abs(nodeA.gridY - nodeB.gridY);

        if (dstX > dstY)
            return 14 * dstY + 10 * (dstX - dstY); // Diagonal distance calculation
        return 14 * dstX + 10 * (dstY - dstX);
    }
}
