/*
 * Counts its own play time and caught mummies, and rewrites both texts every frame.
 */
using TMPro;
using UnityEngine;

public class GameUIController : MonoBehaviour
{
    public TextMeshProUGUI timerText; // UI for timer
    public TextMeshProUGUI mummiesCaughtText; // UI for mummies caught

    private float elapsedTime = 0f;
    private int mummiesCaught = 0;

    private void Update()
    {
        elapsedTime += Time.deltaTime;

        // Update timer UI
        timerText.text = $"Time: {elapsedTime:F2}";

        // Because this redraw runs every frame, an AddMummyCaught call appears on the next frame.
        UpdateMummiesCaughtUI();
    }

    private void UpdateMummiesCaughtUI()
    {
        mummiesCaughtText.text = $"Mummies Caught: {mummiesCaught}";
    }

    public void AddMummyCaught()
    {
        mummiesCaught++;
    }
}
