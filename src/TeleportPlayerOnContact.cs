/*
 * Moves any collider tagged with playerTag that enters this trigger to a randomly chosen
 * Exit-tagged position. The positions are gathered once in Start.
 */
using UnityEngine;

public class TeleportPlayerOnContact : MonoBehaviour {
    public string playerTag = "PlayerTag"; // Player ХТБзЗЮ МГСЄ
    public string exitTag = "Exit"; // Exit ХТБзЗЮ МГСЄ
    private Transform[] exitPoints;       // Exit РЇФЁ ИЎНКЦЎ

    private void Start() {
        // "Exit" ХТБзИІ ЙоРК И№Еч РЇФЁИІ ЙшП­ЗЮ ЙоОЦПШ
        GameObject[] exitObjects = GameObject.FindGameObjectsWithTag(exitTag);
        exitPoints = new Transform[exitObjects.Length];

        for (int i = 0; i < exitObjects.Length; i++) {
            exitPoints[i] = exitObjects[i].transform;
        }

        if (exitPoints.Length == 0) {
            Debug.LogWarning("No exit points found in the scene. Teleport will not work.");
        }
    }

    private void OnTriggerEnter2D(Collider2D other) {
        // PlayerПЭ СЂУЫ НУ
        if (other.CompareTag(playerTag)) {
            TeleportPlayer(other.gameObject);
        }
    }

    private void TeleportPlayer(GameObject player) {
        // With no exits found, contact does nothing.
        if (exitPoints == null || exitPoints.Length == 0) return;

        // ЗЃД§ РЇФЁ МБХУ
        int randomIndex = Random.Range(0, exitPoints.Length);
        player.transform.position = exitPoints[randomIndex].position;

        Debug.Log($"Player teleported to: {exitPoints[randomIndex].name} at position {exitPoints[randomIndex].position}");
    }
}
