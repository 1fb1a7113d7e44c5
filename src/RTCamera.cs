/*
 * Each enabled camera registers itself in a static list and takes its render texture and viewport
 * rect from RTCameraManager. RefreshAll reapplies these settings to every registered camera.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class RTCamera : MonoBehaviour {
    public static List<RTCamera> instances = new List<RTCamera>();
    public static void RefreshAll() {
        for(int i = 0; i < instances.Count; i++) {
            instances[i].Refresh();
        }
    }

    Camera camera;
    void Awake() {
        camera = GetComponent<Camera>();
    }
    void OnEnable() {
        instances.Add(this);

        // Applies the current target at once on enable.
        Refresh();
    }
    void OnDisable() {
        instances.Remove(this);
    }
    [ContextMenu("Refresh")]
    protected void Refresh() {
        camera.targetTexture = RTCameraManager.currentTarget;
        camera.rect = RTCameraManager.cameraRect;
    }
}
