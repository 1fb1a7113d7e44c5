/*
 * Blinks a tile's MeshRenderer on a loop: timer wraps by TotalAnimationTime, and the renderer
 * shows only while timer is in [StartTime, StartTime + Duration).
 */
using UnityEngine;

namespace Tiled2Unity
{
    public class TileAnimator : MonoBehaviour
    {
        public float StartTime = -1f;
        public float Duration = -1f;
        public float TotalAnimationTime = -1f;
        private float timer = 0;
        private MeshRenderer meshRenderer;

        void Awake()
        {
            this.meshRenderer = this.GetComponent<MeshRenderer>();
        }

        void Start()
        {
            this.timer = 0;
        }

        void Update()
        {
            this.timer += Time.deltaTime;
            // With total 1, start 0.25 and duration 0.25, the tile shows from 0.25 to just under
            // 0.5 of each cycle.
            while (this.timer > this.TotalAnimationTime)
            {
                this.timer -= this.TotalAnimationTime;
            }

            this.meshRenderer.enabled = this.timer >= this.StartTime && this.timer < (this.StartTime + this.Duration);
        }
    }
}
