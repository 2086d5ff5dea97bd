/*
 * Pairs a world centre with a per-side cell reach for GridSystem.SetBarrier.
 */
using UnityEngine;

public struct Zone
{
    public Vector3 Center;
    public Vector2Int Size;
    public Zone(Vector3 pos, Vector2Int size) { Center = pos; Size = size; }
}
