using UnityEngine;

using UnityEngine.Tilemaps;

/// <summary>
/// Logs the grid cell and mapped tile type under the mouse on each left click.
/// </summary>
public class TileChecker : MonoBehaviour

{

    public TileTypeManager tileTypeManager; // Reference to the TileTypeManager

    public Tilemap tilemap;             // Reference to the Tilemap component

    void Update()

    {

        // Check if the mouse button was clicked

        if (Input.GetMouseButtonDown(0))

        {

            // The camera is assumed to be orthographic, so the z of the converted point does not
            // affect the cell lookup.
            Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            Vector3Int cellPosition = tilemap.WorldToCell(mousePosition);

            // Empty cells or unmapped tiles are logged with an empty type, since GetTileType
            // returns null for them.
            CheckTile(cellPosition);

        }

    }

    void CheckTile(Vector3Int position)

    {

        // Get the tile at the clicked position

        TileBase tile = tilemap.GetTile(position);




        // Get the type of the tile using the TileTypeManager

        TileType tileType = tileTypeManager.GetTileType(tile);




        // Debug log the position and type of the tile

        Debug.Log($"Tile at {position} is of type {tileType}");

    }
}
