using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Singleton that spawns mummies, tracks lives, time and catches, and raises difficulty over time.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance { get; private set; }

    // Enemies and player setup
    public GameObject[] ghosts;
    /// <summary>
    /// The player is instantiated at (1000, 1000), far outside the play area, so the scene's own
    /// player object is the one used in play.
    /// </summary>
    public GameObject playerPrefab;
    private GameObject player;
    public GameObject mummyPrefab; // Prefab for mummies
    /// <summary>
    /// Must hold at least one entry, since spawning and round resets index into it at random.
    /// </summary>
    public List<Transform> listPos; // Spawn positions

    // Game state variables
    public int lives { get; private set; }
    /// <summary>
    /// Destroyed mummies are removed only when caught through HandleMummyCaught; entries can become
    /// null otherwise, which NewRound allows for.
    /// </summary>
    private List<GameObject> activeMummies = new List<GameObject>(); // Track mummies

    // Spawn control
    public float spawnInterval = 5f;
    public int maxActiveMummies = 10;
    private float spawnTimer = 0f;

    // Difficulty control
    private float difficultyTimer = 0f; // Timer to increase difficulty every 30 seconds

    // Timer and mummies caught tracking
    public GameUIController gameUIController; // UI controller reference
    public int totalMummies;
    public int mummiesCaught = 0; // Track mummies caught
    public float elapsedTime = 0f; // Elapsed time
    public bool isPlayerWinner = false; // Determine if the player won
    private bool isDragging = false; // Whether an item is being dragged

    // Singleton initialization
    private void Awake()
    {
        // A later duplicate destroys itself, so Instance always keeps the first manager.
        if (Instance == null)
        {
            Instance = this; // Set this instance as the singleton
        }
        else
        {
            Debug.LogWarning("Multiple instances of GameManager found! Destroying duplicate.");
            Destroy(gameObject);
        }
    }

    // Initialize the game
    private void Start()
    {
        // Set the playerPrefab to an off-screen position to avoid conflict with GameplayManager
        if (playerPrefab != null)
        {
            // The same off-screen position is used again by NewRound.
            player = Instantiate(playerPrefab, new Vector3(1000, 1000, 0), Quaternion.identity);
            Debug.Log("New Player Position After: " + player.transform.position.ToString());

            // Ensure the reference to the GameUIController is assigned
            if (gameUIController == null)
            {
                Debug.LogError("GameUIController is not assigned in GameManager.");
            }
        }
        else
        {
            Debug.LogError("Player prefab is not assigned.");
        }

        NewGame(); // Start a new game
    }

    // Set up a new game
    private void NewGame()
    {
        SetLives(3); // Initialize lives
        SpawnMummy(); // Start spawning mummies
    }

    // Spawn a mummy at a random position
    private void SpawnMummy()
    {
        // The cap is checked before spawning, so at most maxActiveMummies are tracked at once.
        if (activeMummies.Count >= maxActiveMummies) return; // Limit max mummies in scene

        int spawnIndex = Random.Range(0, listPos.Count);
        GameObject newMummy = Instantiate(mummyPrefab, listPos[spawnIndex].position, Quaternion.identity);
        // Time.time makes names differ for mummies spawned at different moments.
        newMummy.name = $"Mummy_{Time.time}";

        activeMummies.Add(newMummy); // Add mummy to active list
        Debug.Log($"Spawned a new mummy at {listPos[spawnIndex].position}. Active mummies: {activeMummies.Count}");
    }

    // Set the number of lives
    private void SetLives(int lives)
    {
        this.lives = lives;
    }

    // End the game and show final results on the End Scene
    public void GameOver()
    {
        Debug.Log("Game Over! Displaying final stats...");

        // Display the final time and mummies caught in the console
        if (gameUIController != null)
        {
            Debug.Log($"Final Time: {elapsedTime:F2}");
            Debug.Log($"Total Mummies Caught: {mummiesCaught}");
        }

        // Save final time and mummies caught in PlayerPrefs
        PlayerPrefs.SetFloat("FinalTime", elapsedTime);
        PlayerPrefs.SetInt("TotalMummiesCaught", mummiesCaught);

        // Load the End Scene
        SceneManager.LoadScene("EndScene");
    }


    // Handle ghost escaping
    public void GhostEscape(Ghost ghost)
    {
        // Without a player, escapes do not cost lives.
        if (player == null) return;

        SetLives(lives - 1);
        player.SetActive(false);

        // At zero lives the game ends; otherwise positions are reset.
        if (lives <= 0)
        {
            GameOver();
        }
        else
        {
            NewRound();
        }
    }

    // Start a new round by repositioning the player and ghosts
    public void NewRound()
    {
        if (player == null)
        {
            Debug.LogError("Player reference is null. Cannot start a new round.");
            return;
        }

        // Reposition the player only (since GameplayManager handles its own positioning)
        player.transform.position = new Vector3(1000, 1000, 1);
        player.SetActive(true);

        // Reset ghosts
        foreach (GameObject ghost in ghosts)
        {
            ghost.SetActive(true);
            ghost.transform.position = Vector3.zero;
        }

        // Reset mummies to random spawn positions
        foreach (GameObject mummy in activeMummies)
        {
            if (mummy != null)
            {
                mummy.SetActive(true);
                mummy.transform.position = listPos[Random.Range(0, listPos.Count)].position;
            }
        }
    }


    /// <summary>
    /// Set by whoever drags items; while true, catches are ignored.
    /// </summary>
    public void SetDraggingState(bool dragging)
    {
        isDragging = dragging;
    }


    // Handle mummy caught by the player
    public void HandleMummyCaught(GameObject mummy)
    {
        if (isDragging)
        {
            Debug.LogWarning("Cannot catch mummies while dragging!");
            return; // Skip catching if the game is in dragging mode
        }

        // Counted separately from GameUIController, which keeps its own tally for display.
        mummiesCaught++;
        Debug.Log($"Mummies caught: {mummiesCaught}");

        // Update UI
        if (gameUIController != null)
        {
            gameUIController.AddMummyCaught();
        }

        // Remove mummy and trigger A* recalculation
        if (activeMummies.Contains(mummy))
        {
            activeMummies.Remove(mummy);
        }
        // Destroyed even if the mummy was not in the list.
        Destroy(mummy);

        // Lets the remaining mummies re-plan routes once this one is gone.
        GridSystem.Api.OnMapChange?.Invoke(); // Trigger A* path recalculation
    }


    /// <summary>
    /// Adds mummies created elsewhere to the cap count, skipping duplicates.
    /// </summary>
    public void RegisterMummy(GameObject mummy)
    {
        if (!activeMummies.Contains(mummy))
        {
            activeMummies.Add(mummy);
        }
    }

    // End the game and transition to the End Scene
    public void EndGame(bool playerWon)
    {
        isPlayerWinner = playerWon;

        // FinalTime and TotalMummiesCaught are the keys the end scene reads.
        PlayerPrefs.SetFloat("TimeUsed", elapsedTime);
        PlayerPrefs.SetString("GameResult", playerWon ? "You Win!" : "You Lost!");
        PlayerPrefs.SetFloat("FinalTime", elapsedTime);
        PlayerPrefs.SetInt("TotalMummiesCaught", mummiesCaught);

        SceneManager.LoadScene("EndScene");
    }
    /// <summary>
    /// Called every 30 seconds: the interval drops by 0.5 while above 1, so from 5 it reaches 1
    /// after 8 steps, and the cap grows by 2 each time with no limit.
    /// </summary>
    private void IncreaseDifficulty()
    {
        // Example adjustments:
        if (spawnInterval > 1f) // Prevent spawn interval from being too rapid
        {
            spawnInterval -= 0.5f; // Spawn mummies faster
        }
        maxActiveMummies += 2; // Allow more mummies on screen

        Debug.Log($"Increased difficulty! Spawn interval: {spawnInterval}, Max mummies: {maxActiveMummies}");
    }
    private void Update()
    {
        elapsedTime += Time.deltaTime;

        // Spawn mummies over time
        spawnTimer += Time.deltaTime;

        // The timer resets to zero rather than subtracting, so the time over the interval is
        // dropped.
        if (spawnTimer >= spawnInterval)
        {
            spawnTimer = 0; // Reset timer
            SpawnMummy();
        }

        // Increment difficulty over time
        difficultyTimer += Time.deltaTime;
        if (difficultyTimer >= 30f) // Every 30 seconds
        {
            difficultyTimer = 0f; // Reset timer
            IncreaseDifficulty();
        }
    }
}
