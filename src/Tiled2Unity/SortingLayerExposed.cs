using UnityEngine;

namespace Tiled2Unity
{
    // We use this component to expose the sorting layers at design time
    public class SortingLayerExposed : MonoBehaviour
    {
    }
}
