using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// Maps tile assets to a type through Inspector entries, for the checker and the debug view.
/// </summary>
public class TileTypeManager : MonoBehaviour
{
    public Tilemap tilemap; // Reference to the Tilemap component

    [System.Serializable]
    public class TileTypeMapping
    {
        public Tile tile;
        public TileType type;
    }

    public TileTypeMapping[] tileMappings; // Array to map tiles to their types in the inspector
    private Dictionary<TileBase, TileType> tileTypes = new Dictionary<TileBase, TileType>();

    void Start()
    {
        // Initialize the dictionary with the tile mappings defined in the inspector
        foreach (var mapping in tileMappings)
        {
            // Only the first mapping of a duplicate tile is kept. A null tile entry throws here,
            // because a Dictionary key cannot be null.
            if (!tileTypes.ContainsKey(mapping.tile))
            {
                tileTypes.Add(mapping.tile, mapping.type);
            }
        }
    }

    public TileType GetTileType(TileBase tile)
    {
        TileType type;
        // The plain object cast skips Unity's overloaded null check, so only a real null reference
        // is rejected before the lookup.
        if ((object)tile != null && tileTypes.TryGetValue(tile, out type))
        {
            return type;
        }
        return null; // Return null if tile type is not found
    }
}
