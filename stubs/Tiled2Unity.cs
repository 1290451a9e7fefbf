// Stands in for the Tiled2Unity importer's TiledMap component (namespace Tiled2Unity): the size of
// an imported tile map, set by whoever builds the level.
using UnityEngine;

namespace Tiled2Unity
{
    public class TiledMap : MonoBehaviour
    {
        public float MapWidthInPixels;
        public float MapHeightInPixels;
    }
}
