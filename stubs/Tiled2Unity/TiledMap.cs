// Stand-in for the Tiled2Unity importer's map component, written from its callers (src/Level.cs).
using UnityEngine;

namespace Tiled2Unity {
	public class TiledMap : MonoBehaviour {
		public int NumTilesWide;
		public int NumTilesHigh;
	}
}
