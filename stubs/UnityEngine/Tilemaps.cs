// A stand-in for the Unity engine, which can't be had here: the tilemap that src/ calls, with
// cells of size 1 at the origin.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Tilemaps
{
    public class TileBase : ScriptableObject
    {
    }

    public class Tile : TileBase
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Tilemap : Component
    {
        private readonly Dictionary<Vector3Int, TileBase> tiles = new Dictionary<Vector3Int, TileBase>();

        /// <summary>
        /// The smallest box that holds every painted cell.
        /// </summary>
        public BoundsInt cellBounds
        {
            get
            {
                if (tiles.Count == 0)
                {
                    return new BoundsInt();
                }
                var min = new Vector3Int(tiles.Keys.Min(p => p.x), tiles.Keys.Min(p => p.y), tiles.Keys.Min(p => p.z));
                var max = new Vector3Int(tiles.Keys.Max(p => p.x), tiles.Keys.Max(p => p.y), tiles.Keys.Max(p => p.z));
                return new BoundsInt { position = min, size = new Vector3Int(max.x - min.x + 1, max.y - min.y + 1, max.z - min.z + 1) };
            }
        }

        public Vector3Int WorldToCell(Vector3 position) => new Vector3Int((int)MathF.Floor(position.x), (int)MathF.Floor(position.y), 0);

        public TileBase GetTile(Vector3Int position) => tiles.GetValueOrDefault(position);

        public void SetTile(Vector3Int position, TileBase tile)
        {
            tiles[position] = tile;
        }
    }
}
