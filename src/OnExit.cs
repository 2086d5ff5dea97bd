/*
 * Watches a trigger area: a collider tagged GhostTag ends the game through the assigned
 * GameManager, while one tagged PlayerTag is only logged.
 */
using UnityEngine;

public class OnExit : MonoBehaviour
{
    public GameObject ghost;
    public GameObject player;
    public GameManager gameManager;

    private void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log("Triggered by: " + other.gameObject.name);

        if (other.CompareTag("PlayerTag"))
        {
            Debug.Log("Player entered the trigger.");
        }
        else if (other.CompareTag("GhostTag"))
        {
            gameManager.GameOver();
            Debug.Log("Ghost has won the game!");
        }
    }
}
