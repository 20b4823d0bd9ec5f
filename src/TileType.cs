/*
 * A MonoBehaviour that only declares a nested enum of three tile kinds.
 */
using UnityEngine;

public class TileType : MonoBehaviour
{
    public enum eTileType { Grass, Dirt, Occupied };
}
