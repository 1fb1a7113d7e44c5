using UnityEngine;

namespace Tiled2Unity
{
    // These temporary components are left behind in the scene after a procedural import
    // We should know to look for and remove them
    public class ImportBehaviour : MonoBehaviour
    {
        public string Tiled2UnityXmlPath = string.Empty;
        public string ExporterTiled2UnityVersion = "tiled2unity.version.not.set";

        /// <summary>
        /// Logs an error every frame while this object remains, naming the import XML path and the
        /// object to remove.
        /// </summary>
        void Update()
        {
            Debug.LogError(string.Format("ImportBehaviour based on '{0}' left in scene after importing." +
                    " Check if import was successful and remove this object from scene {1}",
                        Tiled2UnityXmlPath,
                        this.gameObject.name));
        }
    }
}
