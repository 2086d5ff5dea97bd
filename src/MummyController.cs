using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Moves along an A* path to the nearest reachable exit and can be slowed, stopped or caught.
/// </summary>
public class MummyController : MonoBehaviour
{
    public float moveSpeed = 3f;
    private float originalSpeed;
    private Rigidbody2D rb;
    private Animator animator;
    private bool isSlowed = false;
    private bool isStopped = false;

    private AStarPathfinding pathfinding;
    private List<Node> path;
    private int targetIndex;
    private Vector3 EndPos;
    private LineRenderer line;

    private void Start()
    {
        line = GetComponent<LineRenderer>();
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        pathfinding = FindObjectOfType<AStarPathfinding>();

        if (rb == null)
        {
            Debug.LogError("Rigidbody2D component is missing!");
        }

        if (animator == null)
        {
            Debug.LogError("Animator component is missing!");
        }

        if (pathfinding == null)
        {
            Debug.LogError("AStarPathfinding system is not found in the scene!");
        }

        // Captured after any inspector value is applied; ResetSpeed and ResetMovement return to
        // it.
        originalSpeed = moveSpeed;

        // Subscribe to map change events
        GridSystem.Api.OnMapChange += FindPathToExit;

        // Initial pathfinding
        FindPathToExit();
    }

    private void OnDestroy()
    {
        // Unsubscribe from events to avoid memory leaks
        if (GridSystem.Api != null)
        {
            GridSystem.Api.OnMapChange -= FindPathToExit;
        }
    }

    /// <summary>
    /// Runs before Start on the first enable.
    /// </summary>
    private void OnEnable()
    {
        if (GridSystem.Api != null)
        {
            GridSystem.Api.OnMapChange += FindPathToExit;
        }
    }

    private void OnDisable()
    {
        if (GridSystem.Api != null)
        {
            GridSystem.Api.OnMapChange -= FindPathToExit;
        }
    }

    private void Update()
    {
        // Update animation based on movement
        if (animator != null && rb != null)
        {
            // Use the velocity of the Rigidbody2D to set animation parameters
            animator.SetFloat("MoveX", rb.velocity.x);
            animator.SetFloat("MoveY", rb.velocity.y);
            animator.SetFloat("Speed", rb.velocity.magnitude);
        }

        // Debug LineRenderer to visualize the path
        if (path != null)
        {
            // The LineRenderer is required once a path exists; without it this throws.
            line.loop = false;
            line.positionCount = path.Count;
            line.startWidth = 0.1f;
            line.endWidth = 0.1f;

            for (int i = 0; i < path.Count; i++)
            {
                line.SetPosition(i, path[i].worldPosition);
            }
        }
    }
    private void FixedUpdate()
    {
        // Follow the calculated path
        FollowPath();
    }


    public void FindPathToExit()  // Finds the path to the nearest reachable exit.
    {
        // Also fires through OnMapChange after destruction if a subscription remains; the Unity
        // null check stops that.
        if (this == null || gameObject == null)
        {
            return;
        }

        path?.Clear(); // Clear the current path

        // Get all exits.
        var exits = new List<GameObject>(GameObject.FindGameObjectsWithTag("Exit"));

        if (exits.Count == 0)
        {
            Debug.LogError("No exits found in the scene!");
            return;
        }

        // Sort exits by distance (optional for optimization)
        exits.Sort((x, y) => Vector3.Distance(transform.position, x.transform.position)
        .CompareTo(Vector3.Distance(transform.position, y.transform.position)));


        // Iterate through exits to find a valid path
                foreach (var exit in exits)
                {
                    // Check if both start and target destinations are walkable
                    var startNode = GridSystem.Api.NodeFromWorldPoint(transform.position);
                    var targetNode = GridSystem.Api.NodeFromWorldPoint(exit.transform.position);

                    if (!startNode.walkable || !targetNode.walkable)
                    {
                        Debug.LogWarning($"Either start node or target node for {gameObject.name} is not walkable. Skipping this exit.");
                        continue; // Skip this exit if either node is not walkable
                    }

                    path = GridSystem.Api.pathfinding.FindPath(transform.position, exit.transform.position);
                    if (path != null && path.Count > 0)
                    {
                        // Stored, but the route is followed from the path list alone.
                        EndPos = path[path.Count - 1].worldPosition; // Save destination
                        Debug.Log($"Path recalculated for {gameObject.name}. Path length: {path.Count}");
                        return; // Exit after finding the first valid path
                    }
                }

        Debug.LogWarning($"No valid path found for {gameObject.name}. It will remain stationary.");
    }
    private void FollowPath()
    {
        if (path == null || path.Count == 0)
        {
            // An empty path makes it search again every physics step, which is costly when no exit
            // can be reached.
            rb.velocity = Vector2.zero; // Stop if no path
            FindPathToExit(); // Try finding a new path if none exists
            return;
        }

        // Within 0.1 units a node counts as reached; the velocity is kept for this step.
        if (Vector3.Distance(transform.position, path[0].worldPosition) < 0.1f)
        {
            path.RemoveAt(0); // Remove reached node
        }
        else
        {
            Vector3 direction = (path[0].worldPosition - transform.position).normalized;
            rb.velocity = direction * moveSpeed; // Move toward the next node
        }
    }

    public void SlowDown(float factor, float duration)
    {
        // A second slow while one is active is ignored and does not extend the duration.
        if (isSlowed) return; // Prevent stacking slow-downs
        isSlowed = true;

        moveSpeed *= factor; // Reduce speed
        Debug.Log($"Mummy slowed to {moveSpeed} for {duration} seconds!");

        // Use Invoke to reset speed
        Invoke(nameof(ResetSpeed), duration);
    }

    public void StopMovement(float duration)
    {
        if (isStopped) return; // Prevent stacking stops
        isStopped = true;

        // Until ResetMovement, FollowPath multiplies by zero, so the mummy stays put.
        moveSpeed = 0; // Stop movement
        rb.velocity = Vector2.zero; // Stop Rigidbody movement
        Debug.Log($"Mummy stopped for {duration} seconds!");

        // Use Invoke to reset movement
        Invoke(nameof(ResetMovement), duration);
    }
    private void ResetSpeed()
    {
        // A stop still active keeps the speed at zero until ResetMovement.
        moveSpeed = isStopped ? 0 : originalSpeed; // Restore original speed
        isSlowed = false;
        Debug.Log("Mummy's speed restored!");
    }

    private void ResetMovement()
    {
        isStopped = false;
        moveSpeed = originalSpeed; // Restore original speed
        Debug.Log("Mummy's movement restored!");
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Check if the collider belongs to the player
        if (collision.CompareTag("PlayerTag"))
        {
            Debug.Log("Mummy triggered by player!");
            var player = collision.GetComponent<PutItem>();
                
            // A catch needs a PutItem marked as the player and placed.
            if (player != null && player.IsPlayer && player.isPlaced)
            {
                // Check if the mummy is placed on the ground
                Debug.Log("Player caught the mummy!");
                        
                // Notify the GameManager that the player caught a mummy
                GameManager.Instance.HandleMummyCaught(gameObject);
                    
                // Destroy the mummy after being caught
                Destroy(gameObject);
            }
        }
        else if (collision.CompareTag("Exit"))
        {
            // Notify GameManager the player lost
            Debug.Log("Mummy reached the exit!");
            GameManager.Instance.EndGame(false);
        }
    }
}
