using UnityEngine;

/// <summary>
/// Used only as a parameter type of GameManager.GhostEscape; it has no behaviour.
/// </summary>
public class Ghost : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
