using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

/// <summary>
/// Reads the results that GameManager stored in PlayerPrefs before loading this scene.
/// </summary>
public class EndSceneController : MonoBehaviour
{
    public TextMeshProUGUI timeUsedText; // Text object for displaying time used
    public TextMeshProUGUI mummiesCaughtText; // Text object for displaying mummies caught

    // Called at the start of the Scene or Prefab
    private void Start()
    {
        // Retrieve final time and mummies caught from PlayerPrefs
        float finalTime = PlayerPrefs.GetFloat("FinalTime", 0f); // Default to 0 if not set
        // Keys must match those written by GameManager.GameOver and EndGame; a missing key shows
        // 0.
        int totalMummiesCaught = PlayerPrefs.GetInt("TotalMummiesCaught", 0); // Default to 0 if not set

        // Display the retrieved values
        timeUsedText.text = $"Time Used: {finalTime:F2} seconds";
        mummiesCaughtText.text = $"Mummies Caught: {totalMummiesCaught}";
    }

    // Restart the game
    public void RestartGame()
    {
        // Load the game scene
        SceneManager.LoadScene("SampleScene");
    }

    /// <summary>
    /// Application.Quit has no effect in the editor, hence the log line.
    /// </summary>
    public void QuitGame()
    {
        Debug.Log("Game closed");
        Application.Quit(); // Closes the application
    }
}
