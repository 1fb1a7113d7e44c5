using UnityEngine;

namespace Tiled2Unity
{
    // We use this class for any mesh object we may want to add colliders to
    // We also use this class to help convert Tiled Object locations to Unity locations
    public class TileObject : MonoBehaviour
    {
        /// <summary>
        /// Only holds tile size; no behaviour runs here.
        /// </summary>
        public float TileWidth;
        public float TileHeight;
    }
}
