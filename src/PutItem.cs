/*
 * Lets the mouse drag an object, with a static flag allowing only one drag at a time. On release,
 * a player object snaps to the nearest Exit-tagged object once and sets isPlaced, which
 * PlayerController waits for before allowing movement. Any other object snaps to the center of a
 * walkable grid node. SetBarrier is then called again on its previous zone before a 5x5 barrier is
 * set at the new spot. The exits are collected once in Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class PutItem : MonoBehaviour {
    public bool IsPlayer;
    /// <summary>
    /// Static, so every instance sees the same flag and a second object cannot start dragging
    /// during a drag.
    /// </summary>
    public static bool IsGlobalDragging { get; private set; }  // ЕхЗЁБз Сп ФГИЏХЭ ЛѓХТ РќПЊ РњРх ;

    bool isDragging;
    Vector3 offset;
    /// <summary>
    /// A Size of zero is treated as no barrier set yet for this object.
    /// </summary>
    Zone lastZone;

    List<Transform> exits;

    // ФГИЏХЭ ЙшФЁ ПЯЗс ПЉКЮ ЧУЗЁБз
    public bool isPlaced = false;

    private void Start() {
        exits = new List<Transform>();
        foreach (var exit in GameObject.FindGameObjectsWithTag("Exit")) {
            exits.Add(exit.transform);
        }
    }

    private void OnMouseDown() {        
        // ДйИЅ ПРКъСЇЦЎ ЕхЗЁБз СпРЬИщ mouse down ЙЋНУ;
        // ЧУЗЙРЬОюАЁ ФГИЏХЭ ЙшФЁИІ ЧЯСі ОЪОвРЛЖЇ;
        // ЙшФЁЕЧОњРЛ ЖЇ;
        if (IsGlobalDragging || (IsPlayer && isPlaced)) return;

        // The grab offset keeps the point under the cursor fixed. It uses the same depth of 10 as
        // Update, so the object does not jump when the drag starts.
        offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10f));
        isDragging = true;
        IsGlobalDragging = true;
        GameManager.Instance.SetDraggingState(true); // catches wait until the drop
    }

    private void OnMouseUp() {  
        isDragging = false;
        IsGlobalDragging = false;
        GameManager.Instance.SetDraggingState(false);

        // ФГИЏХЭРЯ ЖЇ
        if (IsPlayer) {
            if (isPlaced) {
                // РЬЙЬ ЙшФЁЕЧОњРИИщ АЁИИШї РжБтПЁ return
                Debug.LogWarning("Player has already been placed. Cannot move again!");
                return; 
            }

            // The nearest exit is chosen by straight-line distance; it is null only when no
            // Exit-tagged objects were found in Start.
            Transform closestExit = GetClosestExit(transform.position);

            if (closestExit != null) {
                transform.position = closestExit.position;
                // ФГИЏХЭ ЙшФЁ ПЯЗс ЧУЗЁБз МГСЄ
                isPlaced = true;
                Debug.Log("Player placed at exit: " + closestExit.name);
            } else {
                Debug.LogWarning("Player must be placed at an exit, leaving at previous position.");
            }
        }
        // ЙйГЊГЊ АЁФЁ НУ
        else { 
            Node node = GridSystem.Api.NodeFromWorldPoint(transform.position);
            // A drop on a non-walkable node leaves the object where it was released, with no
            // barrier change.
            if (node.walkable) {
                transform.position = node.worldPosition;

                if(lastZone.Size != Vector2Int.zero)
                    GridSystem.Api.SetBarrier(lastZone.Center, lastZone.Size);

                lastZone = GridSystem.Api.SetBarrier(transform.position, new Vector2Int(5, 5));
            }
        }
    }

    // ЙшФЁЧв УтБИ ТЪРИЗЮ СЁ РЬЕПНУХА ЛъУт;
    private Transform GetClosestExit(Vector3 currentPosition) {
        Transform closest = null;
        float closestDistance = float.MaxValue;

        foreach (Transform exit in exits) {
            float distance = Vector3.Distance(currentPosition, exit.position);
            if (distance < closestDistance) {
                closestDistance = distance;
                closest = exit;
            }
        }

        return closest;
    }

    // Item Сп ФГИЏХЭ ЕхЗЁБз;
    void Update() {
        if (isDragging) {
            var mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10f);
            transform.position = Camera.main.ScreenToWorldPoint(mousePos) + offset;
        }
    }
}
