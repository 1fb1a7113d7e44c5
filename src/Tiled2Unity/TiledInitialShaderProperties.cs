using UnityEngine;

namespace Tiled2Unity
{
    // We set the shader properles to what they should be when they wake up
    public class TiledInitialShaderProperties : MonoBehaviour
    {
        [Range(0,1)]
        public float InitialOpacity = 1f;

        // Use this for initialization
        void Awake()
        {
            MeshRenderer renderer = this.gameObject.GetComponent<MeshRenderer>();
            // Requires a MeshRenderer on this object. Setting renderer.material gives this
            // renderer its own material instance. Full opacity is left untouched.
            if(this.InitialOpacity != 1f && renderer.material.HasProperty("_Color"))
            { 
                // A white tint leaves the colour unchanged and alters only the alpha.
                renderer.material.SetColor("_Color", new Color(1f, 1f, 1f, this.InitialOpacity));
            }
        }
    }
}
