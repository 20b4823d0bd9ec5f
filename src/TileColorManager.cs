using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// Toggles a debug tile view by swapping tiles, then puts back the tiles it saved when toggled off.
/// </summary>
public class TileColorManager : MonoBehaviour
{
    public Tilemap tilemap;                  // The Tilemap component
    public TileTypeManager tileTypeManager;  // Reference to the TileTypeManager
    public KeyCode toggleKey = KeyCode.T;    // Key to toggle debug mode
    public TileTypeColor[] tileTypeColors;   // Array to set colors for each tile type

    private Dictionary<TileType, Color> typeColors = new Dictionary<TileType, Color>();
    private Dictionary<Vector3Int, TileBase> originalTiles = new Dictionary<Vector3Int, TileBase>();
    private bool debugModeActive = false;

    [System.Serializable]
    public class TileTypeColor
    {
        public TileType type;
        public Color color;
    }

    void Start()
    {
        // Initialize the Dictionary with the colors defined in the Inspector
        foreach (TileTypeColor typeColor in tileTypeColors)
        {
            // Duplicate types in the Inspector array are ignored; the first listed color is kept.
            if (!typeColors.ContainsKey(typeColor.type))
            {
                typeColors.Add(typeColor.type, typeColor.color);
            }
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(toggleKey))
        {
            debugModeActive = !debugModeActive;
            if (debugModeActive)
            {
                ApplyTileColors();
            }
            else
            {
                ResetTileColors();
            }
        }
    }

    void ApplyTileColors()
    {
        BoundsInt bounds = tilemap.cellBounds;
        // Saved tiles are reset on each activation, so only the tiles present at the latest
        // toggle-on are restored.
        originalTiles.Clear();

        // cellBounds can include empty cells, which the null check skips.
        foreach (var pos in bounds.allPositionsWithin)
        {
            var tile = tilemap.GetTile(pos);
            if (tile != null)
            {
                originalTiles[pos] = tile; // Save the original tile
                var tileType = tileTypeManager.GetTileType(tile);
                // Types with no configured color, and tiles with no mapped type, fall back to
                // white.
                Color color = tileType != null && typeColors.ContainsKey(tileType) ? typeColors[tileType] : Color.white;
                SetTileColor(pos, color);
            }
        }
    }

    void ResetTileColors()
    {
        foreach (var entry in originalTiles)
        {
            Destroy(tilemap.GetTile(entry.Key)); // The debug tile made for this cell
            tilemap.SetTile(entry.Key, entry.Value);
        }
    }

    void SetTileColor(Vector3Int position, Color color)
    {
        var tile = tilemap.GetTile(position);
        if (tile != null)
        {
            // Creates a new Tile in the given color each time the view is applied, which
            // ResetTileColors destroys, and reuses the original sprite; non-Tile tiles get no
            // sprite.
            var newTile = ScriptableObject.CreateInstance<Tile>();
            newTile.sprite = (tile as Tile)?.sprite;
            ApplyMaterialColor(newTile, color);
            tilemap.SetTile(position, newTile);
        }
    }

    void ApplyMaterialColor(Tile tile, Color color)
    {
        tile.color = color;
    }
}
