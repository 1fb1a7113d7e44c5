/*
 * Keeps a static list of enabled canvases so that RTCameraManager can refresh them all. Each
 * canvas enables its CanvasScaler only when no render texture target is set, and it refreshes
 * itself whenever it is enabled.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasScaler))]
public class RTCanvas : MonoBehaviour
{
    public static List<RTCanvas> instances = new List<RTCanvas>();

    public static void RefreshAll() {
        for (int i = 0; i < instances.Count; i++) {
            instances[i].Refresh();
        }
    }

    CanvasScaler scaler;

    void Awake()
    {
        scaler = GetComponent<CanvasScaler>();
    }

    void OnEnable()
    {
        instances.Add(this);
        Refresh();
    }

    void OnDisable()
    {
        instances.Remove(this);
    }

    [ContextMenu("Refresh")]
    protected void Refresh() {
        scaler.enabled = RTCameraManager.currentTarget == null;
    }
}
