using UnityEngine;

/// <summary>
/// A one-shot trap: the first mummy that enters the trigger is slowed and the peel is destroyed;
/// other colliders leave it in place.
/// </summary>
public class BananaPeel : MonoBehaviour
{
    public float slowDownDuration = 3f; // Duration for slowing down
    /// <summary>
    /// Multiplies the mummy's speed, so 0.5 halves it.
    /// </summary>
    public float slowDownFactor = 0.5f; // Movement speed reduction

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Debug.Log($"Triggered by: {collision.gameObject.name} on {gameObject.name}");

        MummyController mummy = collision.GetComponent<MummyController>();
        if (mummy != null)
        {
            // Apply slow-down effect
            mummy.SlowDown(slowDownFactor, slowDownDuration);

            // Destroy the peel after use
            Destroy(gameObject);
        }
    }
}
