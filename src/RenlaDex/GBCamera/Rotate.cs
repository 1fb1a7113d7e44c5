using UnityEngine;

namespace RenlaDex.GBCamera
{
    /// <summary>
    /// Rotates a GameObject while the game is running.
    /// For demo purposes, does not intelligently conserve object rotation.
    /// </summary>
    public class Rotate : MonoBehaviour
    {
        /// <summary>
        /// Cached in Start so Update does not fetch the transform every frame.
        /// </summary>
        private Transform _transform;

        [Tooltip("Axis of rotation - use 0 or 1 only")]
        public Vector3 _rotationAxis = new Vector3(0, 1, 0);

        [Tooltip("Speed of rotation in degrees per second")]
        public float _rotationSpeed = 90f;

        // Use this for initialization
        void Start()
        {
            _transform = transform;
        }

        // Update is called once per frame
        void Update()
        {
            // Rotate takes Euler degrees. Scaling by deltaTime makes _rotationSpeed a per-second
            // rate whatever the frame rate.
            _transform.Rotate(_rotationAxis* _rotationSpeed * Time.deltaTime);
        }
    }
}
